/*
 * Defines four editor column types: a chart column that draws bars, pies or other charts from the
 * editor's default table, a date/time column that reformats stored values and converts form input
 * back to a fixed timestamp text, a numeric column that normalises and character-checks floats,
 * and a foreign key column that offers rows of a lookup table as a select list or radio buttons.
 * They override Column's hooks: RenderList and RenderEdit write HTML, GetPostBackData reads the
 * form, Validate adds messages to Editor.Errors, and OnUpdateInsert fills
 * ColumnUpdateInsertEventArgs with the value to store and whether it is quoted. Duplicate,
 * CreateColumn, CopyTo and CopyFrom clone per-type settings on top of the base copy.
 */
#region Using directives

using System;
using System.Collections;
using System.Data;
using System.Drawing;
using ProEdit2.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.ComponentModel;
using ProEdit2.Util;
using System.Drawing.Drawing2D;
using System.Globalization;

#endregion

namespace ProEdit2.Columns
{
	#region class Chart
	/// <summary>
	/// Display-only column: IsInDB is false and OnUpdateInsert always sets Ignore, so it is never
	/// stored; its data comes from other columns named by ValueColumn and NameColumn.
	/// </summary>
	public class Chart : Column
	{
		#region Declarations
		/// <summary>
		/// Names of columns in Editor.DefaultTable read per row: ValueColumn supplies the numbers
		/// and NameColumn the labels for pie and other charts.
		/// </summary>
		public string ValueColumn = null;
		public string NameColumn = null;
		public string BackgroundImage = null;
		/// <summary>
		/// When set, a horizontal bar is drawn as this image stretched to BarWidth instead of as a
		/// table cell.
		/// </summary>
		public string Image = null;
		public string StartImage = null;
		public string EndImage = null;

		/// <summary>
		/// Undefined marks "not set"; the ChartType getter reports HorisontalBar for it, while
		/// CopyTo and CopyFrom copy the raw field so an unset type stays unset.
		/// </summary>
		private ChartTypes _ChartType =  ChartTypes.Undefined;
		/// <summary>
		/// Numeric value for the current row, scaled by BarWidth.
		/// </summary>
		internal int iValue = 0;
		#endregion

		#region Constructors
		/// <summary>
		/// Defaults give a 150 by 15 pixel bar that cannot be searched or sorted.
		/// </summary>
		public Chart()
		{
			Searchable = false;
			Sortable = false;
			IsInDB = false;
			Width = Unit.Pixel(150);
			Height = Unit.Pixel(15);
			AddApostroph = false;
		}
		public Chart(string columnName, Editor editor) : base(columnName, editor)
		{  
			AddApostroph = false;
			this.Editor = editor;
			this.Name = columnName;
			this.Searchable = false;
			this.Sortable = false;
			IsInDB = false;
			this.Width = Unit.Pixel(150);
			this.Height = Unit.Pixel(15);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Setting HorisontalBar clears AllRows and any other type sets it, so the setter must be
		/// used rather than the field when the type changes.
		/// </summary>
		public ChartTypes ChartType
		{
			get
			{
				if (_ChartType == ChartTypes.Undefined)
					return ChartTypes.HorisontalBar;
				return _ChartType;
			}
			set
			{
				_ChartType = value;
				if (value == ChartTypes.HorisontalBar)
					this.AllRows = false;
				else
					AllRows = true;
			}
		}

		#region BarWidth
		/// <summary>
		/// Scales iValue to the pixel Width relative to MaxSize: iValue 30, Width 150, MaxSize 60
		/// gives 30*150/60 = 75. Both zero checks return 0, avoiding a division by zero, and the
		/// cast truncates fractions.
		/// </summary>
		internal int BarWidth
		{
			get
			{
				if (MaxSize == 0)
					return 0;
				else if (iValue == 0)
					return 0;
				else
				{
					float n = (iValue * (float)Width.Value/MaxSize);
					return (int)n;
				}
			}
		}
		#endregion

		#endregion

		#region SetupEditField
		/// <summary>
		/// Charts have no editor, so edit mode writes only a fixed notice.
		/// </summary>
		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			string sText="Not implemented in editmode.";

			writer.Write(sText);
		}
		#endregion
		
		#region RenderList
		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			#region HorisontalBars
			if (ChartType == ChartTypes.HorisontalBar)
			{

				if (this.Image == null)
				{
					string sBackground = "";
					if (BackgroundImage != null)
						sBackground = " background=\"" + BackgroundImage + "\"";
					string sChart = "";
					// A one-row table with a red background whose middle cell is BarWidth pixels
					// wide forms the bar; optional start and end images act as caps.
					sChart += "<table cellspacing=0 cellpadding=0  height=\"" + Height.ToString() + "\" bgcolor=\"#FF0000\" border=0 cellspacing=0 cellpadding=0>";
					if (StartImage != null)
						sChart += "<td><img src=\"" + StartImage + "\" border=0 Height=" + Height.ToString() + "></td>";
					sChart += "<td width=\"" + BarWidth + "\" " + sBackground + "></td>";
					if (EndImage != null)
						sChart += "<td><img src=\"" + EndImage + "\" border=0 Height=" + Height.ToString() + "></td>";
					sChart += "</table>";
					writer.Write(sChart);
				}
				else
				{
					string sChart = "";
					if (StartImage != null)
						sChart += "<img src=\"" + StartImage + "\" border=0 Height=" + Height.ToString() + ">";
					sChart += "<img src=\"" + this.Image + "\" border=0 Height=" + Height.ToString() + " Width=" + BarWidth + ">";
					if (EndImage != null)
						sChart += "<img src=\"" + EndImage  + "\" border=0 Height=" + Height.ToString()+">";
					writer.Write(sChart);
				}
				// Returning here keeps a bar chart from also reaching the pie and other chart
				// branches.
				return;
			}
			#endregion

			#region PieChart
			// Builds comma-separated, URL-encoded name and value lists over every row, then writes
			// an img whose src points back at the current page with NfPieChart set to
			// FormElementName and the lists, width, as query parameters.
			if (ChartType == ChartTypes.PieChart)
			{
				string sValues = "";
				string sNames = "";

				Table table = this.Editor.DefaultTable;
				for (int i = 0; i < table.Rows.Count; i++)
				{
					// A separator goes before every item after the first, so the Nth name and Nth
					// value stay paired.
					if (sNames != "")
						sNames += ",";
					if (sValues != "")
						sValues += ",";

					sNames += this.Editor.Page.Server.UrlEncode(table.Rows[i].Columns[this.NameColumn].Value);
					
					try
					{
						// Commas become dots so a decimal comma does not split the list, e.g.
						// "3,5" becomes "3.5". If the lookup or Replace throws, for instance on a
						// null Value, "0" is appended instead so the lists stay aligned.
						sValues += this.Editor.Page.Server.UrlEncode(table.Rows[i].Columns[this.ValueColumn].Value.Replace(",", "."));
					}
					catch
					{
						sValues += "0";
					}
				}

				// Falls back to 150 when no Width is set.
				string sWidth = "150";
				if(! Width.IsEmpty)
					sWidth = Width.Value.ToString();

				string sPie = "<img src=\"?NfPieChart=" + FormElementName + "&values=" + sValues + "&names=" + sNames + "&width=" + sWidth + "\">";
				writer.Write(sPie);
				return;
			}
			#endregion

			#region OtherCharts
			// Other chart types collect one ChartValue per row; a value float.Parse cannot read
			// counts as 0 and a missing or null name becomes "".
			ArrayList chartValues = new ArrayList();
			Table values = this.Editor.DefaultTable;
			for (int i = 0; i < values.Rows.Count; i++)
			{
				float Value = 0;
				try
				{
					Value = float.Parse(values.Rows[i].Columns[this.ValueColumn].Value);
				}
				catch {}

				string Name = "";
				try
				{
					Name = values.Rows[i].Columns[this.NameColumn].Value;
					if (Name == null)
						Name = "";
				}
				catch {}

				ChartValue cv = new ChartValue(Name, Value);
				chartValues.Add(cv);
			}
			// Sizes under 16 pixels are replaced: with the default 15 pixel Height the chart is
			// drawn 200 high, and a Width under 16 becomes 150.
			int iWidth = (int)Width.Value;
			if (iWidth < 16) iWidth = 150;

			int iHeight = (int)Height.Value;
			if (iHeight < 16) iHeight = 200;

			ProEdit2.Util.Chart chart = new ProEdit2.Util.Chart(this.ChartType, iWidth, iHeight);
			if (BackgroundImage != null)
			{
				if (!BackgroundImage.ToUpper().StartsWith("HTTP://"))
					BackgroundImage = this.Editor.Page.Server.MapPath(this.BackgroundImage);
				chart.chartBackground = new ChartBackground(BackgroundImage);
			}

			chart.ShowPieValues = false;
			chart.chartHeadline.Headline = this.Title;
			chart.AddDataArray(chartValues);

			chart.RenderLabelBoard = false;

			// The rendered chart is kept in Session under "<EditorID>_<FormElementName>_img", and
			// the img src asks for the same key through NfChart, so the two key texts must match.
			this.Editor.Page.Session[this.Editor.ID + "_" + FormElementName + "_img"] = chart.Render();
			string sChartImage = "<img src=\"?NfChart=" + this.Editor.ID + "_" + FormElementName + "_img\">";
			writer.Write(sChartImage);
			#endregion

		}
		#endregion

		#region OnGetPostbackData
		internal override void GetPostBackData()
		{
		}
		#endregion

		#region Validate
		internal override bool Validate()
		{
			return true;
		}
		#endregion

		#region OnUpdateInsert
		/// <summary>
		/// Setting Ignore keeps this column out of every update and insert.
		/// </summary>
		internal override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			ea.Ignore = true;
		}
		#endregion
		
		#region Duplicate
		/// <summary>
		/// Builds through the two-argument constructor so defaults are applied, then overlays this
		/// column's settings with CopyTo.
		/// </summary>
		internal override Column Duplicate()
		{
			Chart n = new Chart(this.Name, this.Editor);
			this.CopyTo(n);
			return n;
		}
		internal override Column CreateColumn()
		{
			return new Chart(this.Name, this.Editor);
		}
		#endregion

		#region CopyTo
		/// <summary>
		/// For a Chart target the base copy is cast back and the chart fields are added on top; any
		/// other target receives only the base copy.
		/// </summary>
		internal override Column CopyTo(Column column)
		{
			if (column is Chart)
			{
				Chart n = (Chart)base.CopyTo(column);
				n.ValueColumn = this.ValueColumn;
				n.NameColumn = this.NameColumn;
				n.iValue = this.iValue; 
				n._ChartType = this._ChartType;
				n.BackgroundImage = this.BackgroundImage;
				n.Image = this.Image;
				n.StartImage = this.StartImage;
				n.EndImage = this.EndImage;
				return n;
			}
			else
				return base.CopyTo(column);
		}
		/// <summary>
		/// Mirror of CopyTo: base settings first, then chart fields only when the source is a
		/// Chart.
		/// </summary>
		internal override void CopyFrom(Column column)
		{
			base.CopyFrom(column);
			if (column is Chart)
			{
				Chart n = (Chart)column;
				this.ValueColumn = n.ValueColumn;
				this.NameColumn = n.NameColumn;
				this.iValue = n.iValue; 
				this._ChartType = n._ChartType;
				this.BackgroundImage = n.BackgroundImage;
				this.Image = n.Image;
				this.StartImage = n.StartImage;
				this.EndImage = n.EndImage;
			}
		}
		#endregion
	}
	#endregion

	#region class Datetime
	/// <summary>
	/// Date column; values are shown with Format and written back as "yyyy-MM-dd HH:mm:ss".
	/// </summary>
	public class DateTime : Column
	{
		#region Declarations

		/// <summary>
		/// When true, RenderEdit adds a calendar trigger image beside the input.
		/// </summary>
		private bool _DatePicker = true;
		private string _Format = null;
		#endregion

		#region Constructors
		public DateTime()
		{
		}
		public DateTime(string columnName, Editor editor) : base(columnName, editor)
		{  
			this.Editor = editor;
			this.Name = columnName;
		}
		#endregion

		#region Properties

		#region DatePicker
		public bool DatePicker
		{
			get {return _DatePicker;}
			set {_DatePicker = value;}
		}
		#endregion

		#region Format
		/// <summary>
		/// An empty format is filled from Editor.DateTimeFormat on first read and kept, so later
		/// changes to the editor format do not reach this column, and CopyTo then copies the cached
		/// value.
		/// </summary>
		public string Format
		{
			get
			{
				if (_Format == null || _Format == "")
					_Format = this.Editor.DateTimeFormat;
				return _Format;
			}
			set{_Format = value;}
		}
		#endregion

		#endregion

		#region OnLoadFromDatabase
		/// <summary>
		/// Tries three ways in order: splitting "year-month-day hour:minute:second" by hand, then
		/// DateTime.Parse with the current culture, then returning the text unchanged. Any
		/// exception, such as no space, a missing part or an out-of-range number, moves to the next
		/// way; a null input ends up returned as null.
		/// </summary>
		internal override string OnLoadFromDatabase(string databaseValue)
		{
			try
			{
				string d = databaseValue.Split(' ')[0];
				string t = databaseValue.Split(' ')[1];

				int year = int.Parse(d.Split('-')[0]);
				int month = int.Parse(d.Split('-')[1]);
				int day = int.Parse(d.Split('-')[2]);

				int hour = int.Parse(t.Split(':')[0]);
				int min = int.Parse(t.Split(':')[1]);
				int sec = int.Parse(t.Split(':')[2]);

				System.DateTime dt = new System.DateTime(year, month, day, hour, min, sec);
				return dt.ToString(Format, CultureInfo.InvariantCulture);
			}
			catch
			{
			}
			
			try
			{
				System.DateTime d = System.DateTime.Parse(databaseValue);
				return d.ToString(Format, CultureInfo.InvariantCulture);
			}
			catch
			{
			}

			return databaseValue; // return unformatted default value.
		}
		#endregion

		#region Validate
		/// <summary>
		/// Read-only columns always pass. An empty value passes only with AllowNull; otherwise it
		/// reaches DateTime.Parse, which throws on empty or null text, so Err_Date is reported.
		/// </summary>
		internal override bool Validate()
		{
			if (! AllowEdit)
				return true;
			if (! base.Validate())
				return false;
			if ((Value == null || Value == "")) 
				if (AllowNull == true)
					return true;
			
			// Any value containing GETDATE(), in any letter case, is accepted as the current date.
			if (Value != null && Value.ToUpper().IndexOf("GETDATE()") >= 0)
			{
				// getdate() = current date
				return true;
			}
			else
			{
				try
				{
					System.DateTime.Parse(this.Value);
				}
				catch
				{
					this.Editor.Errors.Add(string.Format(this.Editor.GetSentence("Err_Date"), this.Title));
					return false;
				}
			}

			return true;
		}
		#endregion
		
		#region OnUpdateInsert
		/// <summary>
		/// Empty input is stored as unquoted NULL. Other input is parsed exactly with Format under
		/// the invariant culture and rewritten as "yyyy-MM-dd HH:mm:ss"; if that parse fails the
		/// text is passed on unchanged.
		/// </summary>
		internal override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			base.OnUpdateInsert(ea);
			if (ea.Ignore)	return;
			if (ea.Value == null || ea.Value.Trim() == "")
			{
				ea.Value = "NULL";
				ea.AddApostroph = false;
			}

			if (ea.Value != "NULL")
			{
				try
				{
					IFormatProvider culture = new CultureInfo("", true);
					ea.Value = System.DateTime.ParseExact(ea.Value, this.Format, culture).ToString("yyyy-MM-dd HH:mm:ss");
				}
				catch
				{
				}
			}

			// Only the exact lowercase text getdate() loses its apostrophes so it is sent as a
			// function call.
			if (ea.Value == "getdate()")
				ea.AddApostroph = false;
		}
		#endregion

		#region SetupCalendar
		/// <summary>
		/// The calendar is tied to the input by FormElementName and to the trigger image by
		/// FormElementName + "_trigger", the id RenderEdit gives the image.
		/// </summary>
		private void SetupCalendar(ProEdit2.Design.HtmlTextWriter writer)
		{
			ProEdit2.Calendar cal = new ProEdit2.Calendar(this.FormElementName, this.FormElementName + "_trigger");
			writer.Write(cal);
		}
		#endregion

		#region SetupEditField
		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			// The getdate() placeholder is replaced by the current time in the default text form
			// before the field is drawn.
			if (this.Value != null && this.Value.ToLower() == "getdate()")
				Value = System.DateTime.Now.ToString();
			if (! this.AllowEdit)
				this.RenderList(writer);
			else
			{
				base.RenderEdit(writer);
				if (this.DatePicker)
				{
					string html = "";
					html += " <img src=\"" + this.Editor.ImagePath + "date.gif\" id=\"" + this.FormElementName + "_trigger\" border=0>";
					writer.Write(html);
					SetupCalendar(writer);
				}
			}
		}
		#endregion

		#region RenderList
		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			base.RenderList(writer);
		}
		#endregion

		#region Duplicate
		internal override Column Duplicate()
		{
			DateTime n = new DateTime(this.Name, this.Editor);
			this.CopyTo(n);
			return n;
		}
		#endregion

		#region CopyTo
		internal override Column CopyTo(Column column)
		{
			if (column is DateTime)
			{
				DateTime n = (DateTime)base.CopyTo(column);
				n._Format = this._Format;
				n.DatePicker = this.DatePicker;
				return n;
			}
			else
				return base.CopyTo(column);
		}
		internal override void CopyFrom(Column column)
		{
			base.CopyFrom(column);
			if (column is DateTime)
			{
				DateTime n = (DateTime)column;				
				this._Format = n._Format;
				this.DatePicker = n.DatePicker;
			}
		}

		internal override Column CreateColumn()
		{
			return new DateTime(this.Name, this.Editor);
		}

		#endregion
	}	
	#endregion

	#region class Float
	/// <summary>
	/// Numeric column: values are never quoted and list cells are right-aligned.
	/// </summary>
	public class Float : Column
	{
		#region RenderList
		/// <summary>
		/// Round-trips the text through float to normalise it; where the current culture uses a dot
		/// separator, "007.50" becomes "7.5". Text that does not parse is shown as it is. Value
		/// itself is overwritten.
		/// </summary>
		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			try
			{
				float n = float.Parse(this.Value);
				this.Value = n.ToString();
			}
			catch
			{
			}
			base.RenderList(writer);
		}
		#endregion

		#region SetupEditField
		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			
			if (! this.AllowEdit)
				this.RenderList(writer);
			else
			{
				try
				{
					float n = float.Parse(this.Value);
					this.Value = n.ToString();
				}
				catch
				{
				}
				base.RenderEdit(writer);
			}
		}
		#endregion

		#region OnGetPostbackData
		internal override void GetPostBackData()
		{
			base.GetPostBackData ();
		}
		#endregion

		#region Validate
		/// <summary>
		/// Read-only columns and columns not in the database always pass. Empty values need
		/// AllowNull or report Err_Required.
		/// </summary>
		internal override bool Validate()
		{
			if (! this.AllowEdit)
				return true;
			bool retval = true;
			if (! this.IsInDB)
				return true;
			if ((Value == null || Value == "")) 
				if (AllowNull == true)
					return true;
				else
				{
					this.Editor.Errors.Add(string.Format(this.Editor.GetSentence("Err_Required"), this.Title));
					return false;
				}
				
			// Spaces are removed from Value itself, then each remaining character must be a digit,
			// sign, comma, dot, E or e; only the characters are checked, not their order.
			Value = Value.Replace(" ", "");
			for (int i = 0 ; i < Value.Length ; i++)
			{
				switch (Value[i])
				{
					case '0': break;
					case '1': break;
					case '2': break;
					case '3': break;
					case '4': break;
					case '5': break;
					case '6': break;
					case '7': break;
					case '8': break;
					case '9': break;
					case '+': break;
					case '-': break;
					case ',': break;
					case '.': break;
					case 'E': break;
					case 'e': break;
					default: 
						this.Editor.Errors.Add(string.Format(this.Editor.GetSentence("Err_Dec"), this.Title));
						return false;
				}
			}
			
			return retval;
		}
		#endregion

		#region OnUpdateInsert
		/// <summary>
		/// Empty input becomes unquoted NULL, unless the column's Value is null, in which case the
		/// column is left out of the statement. Commas become dots, so "3,14" is stored as "3.14".
		/// </summary>
		internal override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			base.OnUpdateInsert(ea);
			if (ea.Ignore)	return;
			
			ea.AddApostroph = false;
			if (ea.Value == null || ea.Value.Trim() == "")
				if (Value == null)
					ea.Ignore = true;
				else
					ea.Value = "NULL";
			if (ea.Value != null)
				ea.Value = ea.Value.Replace(",", ".");
		}
		#endregion

		#region Duplicate
		internal override Column Duplicate()
		{
			Float cntrl = new Float(this.Name, this.Editor);
			this.CopyTo(cntrl);
			return cntrl;
		}
		#endregion

		#region CreateColumn
		internal override Column CreateColumn()
		{
			return new Float(this.Name, this.Editor);
		}

		/// <summary>
		/// Called from both constructors so every instance right-aligns in lists.
		/// </summary>
		internal void Init()
		{
			ListAlign = HorisontalPositions.Right;
		}
		#endregion

		#region constructors
		public Float()
		{
			AddApostroph = false;
			Init();
		}
		public Float(string columnName, Editor editor) : base(columnName, editor)
		{  
			AddApostroph = false;
			this.Editor = editor;
			this.Name = columnName;
			Init();
		}
		#endregion
	}
	#endregion

	#region class Foreignkey
	/// <summary>
	/// Stores the primary key of a row chosen from a lookup table: ValueID holds the chosen key,
	/// while list view shows Value.
	/// </summary>
	public class Foreignkey : Column
	{
		#region Declarations
		/// <summary>
		/// Lookup table, configured on first read of Table.
		/// </summary>
		internal Table _Table;
		/// <summary>
		/// Once set, Table is not reconfigured, so TableName, Where, ConnectionString or OrderBy
		/// changed after the first access no longer reach the table.
		/// </summary>
		private bool TableSetup = false;
		/// <summary>
		/// Key as it was before editing; OnUpdateInsert compares ValueID against it to skip
		/// unchanged values on update.
		/// </summary>
		internal string _OldValueID;
		public string ValueID;
		public bool UseIframe = false;
		public ForeignkeyTypes Type;
		private string _ValueColumn = null;
		private string _TableName;
		private string _ConnectionString;
		private string _Where = "";
		/// <summary>
		/// When set, names the lookup column holding each row's parent key, and the select list is
		/// drawn as an indented tree.
		/// </summary>
		private string _TreeParentID = null;
		private string _OrderBy = "";
		#endregion

		#region Constructors
		public Foreignkey(string columnName, Editor editor) : base(columnName, editor)
		{
			AddApostroph = false;
			this.Editor = editor;
			this._Searchable = true;
			this.Name = columnName;
			SaveValueToViewState = true;
		}
		public Foreignkey()
		{
			AddApostroph = false;
			this._Searchable = true;
			SaveValueToViewState = true;
		}
		#endregion

		#region Properties

		#region Table
		/// <summary>
		/// Creates the table if needed and copies this column's settings into it, logging an error
		/// when TableName is empty. TableSetup is set before OrderBy falls back to ValueColumn,
		/// which itself reads Table; without that order the getter would recurse. The setter does
		/// not reset TableSetup.
		/// </summary>
		public Table Table
		{
			get
			{
				if (! TableSetup)
				{
					if (_Table == null)
						_Table = new Table(this.Editor);
					_Table.ConnectionString = this.ConnectionString;
					_Table.Where = this.Where;
					_Table.TableName = this.TableName;
					if (this.TableName == null || this.TableName == "")
						this.Editor.Errors.Add("Foreignkey tablename not specified.");
					_Table.GetForeignKeys = false;
					_Table.ParentEditor = this.Editor;
					TableSetup = true;
					_Table.OrderBy = OrderBy;
					if (OrderBy == "")
					{
						OrderBy = ValueColumn;
						_Table.OrderBy = OrderBy;
					}
				}
				return _Table;
			}
			set
			{
				_Table = value;
			}
		}
		#endregion

		#region OldID
		public string OldValueID
		{
			get{	return _OldValueID;		}
		}
		#endregion

		#region ValueColumn
		/// <summary>
		/// Without an explicit value, scans ColumnsSettings from last to first: the first visited
		/// is taken, then every column that is not a Foreignkey, ManyToMany, Int, Bit or DateTime
		/// overwrites it. For [Int id, Int code, text name, text note] the result is "name"; if all
		/// are excluded types, the last column wins. The result is cached.
		/// </summary>
		public string ValueColumn
		{
			get
			{
				if (_ValueColumn != null)
					return _ValueColumn;
				_ValueColumn = null;
				for (int i= Table.ColumnsSettings.Count-1; i >= 0; i --)
				{
					if (_ValueColumn == null
						|| ! (Table.ColumnsSettings[i] is Foreignkey) 
						&& ! (Table.ColumnsSettings[i] is ManyToMany)
						&& ! (Table.ColumnsSettings[i] is Int)
						&& ! (Table.ColumnsSettings[i] is Bit)
						&& ! (Table.ColumnsSettings[i] is DateTime))
						_ValueColumn = Table.ColumnsSettings[i].Name;
				}
				return _ValueColumn;
			}
			set{_ValueColumn = value;}
		}
		#endregion

		#region TableName
		public string TableName
		{
			get{return _TableName;}
			set{_TableName = value;}
		}

		#endregion

		#region ConnectionString
		public string ConnectionString
		{
			get
			{
				if (_ConnectionString == null)
					return this.Editor.ConnectionString;
				return _ConnectionString;
			}
			set
			{
				_ConnectionString = value;
			}
		}
		#endregion

		#region Where
		public string Where
		{
			get{return _Where;}
			set{_Where = value;}
		}
		#endregion

		#region TreeParentID
		public string TreeParentID
		{
			get{return _TreeParentID;}
			set{_TreeParentID = value;}
		}
		#endregion

		#region OrderBy
		public string OrderBy
		{
			get{return _OrderBy;}
			set{_OrderBy = value;}
		}
		#endregion

		#endregion

		#region CreateSelectRows
		/// <summary>
		/// Builds option tags keyed by each row's primary key values, marking the one equal to
		/// strValue. In tree mode only rows whose parent column equals parentID are taken, starting
		/// with null for the roots, and each row recurses with its own key one level deeper; level
		/// 2 prefixes ten &amp;nbsp;.
		/// </summary>
		private string CreateSelectRows(string strValue, bool tree, string parentID, int level)
		{
			string sValues = "";
			
			for (int i = 0; i < this.Table.Rows.Count ; i++)
			{
				if (tree && this.Table.Rows[i].Columns[this.TreeParentID].Value != parentID)
				{
					continue;
				}
					
				string sSelected = "";
				if (strValue == this.Table.Rows[i].GetPrimarykeysInitialValues())
					sSelected = "SELECTED ";
				string sValue = this.Table.Rows[i].GetPrimarykeysInitialValues();
				string sText = "";
				if (level > 0)
				{
					for (int j = 0; j < level; j++)
						sText += "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";
				}

				sText += this.Editor.Page.Server.HtmlEncode(this.Table.Rows[i].Columns[this.ValueColumn].Value);
				sValues += "<option " + sSelected + "value=\"" + sValue + "\">" + sText;
				if (tree)
					sValues += this.CreateSelectRows(strValue, true, sValue, level + 1);
			}
			return sValues;
		}
		#endregion

		#region SetupEditField
		/// <summary>
		/// Loads the lookup rows, then writes either a select list, with an optional null option
		/// and a postback on change when AutoPostback is set, or one radio button per row whose
		/// text link checks it. An empty lookup table reports ERR_NOFOREIGNKEYS and draws nothing.
		/// </summary>
		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			if (!this.AllowEdit)
				this.RenderList(writer);
			else if (this.ValueColumn == null || this.ValueColumn == "")
			{
				this.Editor.Errors.Add("ValueColumn not specified for foreignkey (" + this.Name + ")");
				writer.Write("&nbsp;");
			}
			else
			{
				this.Table.GetData(false);
				string sHtml = "";

				if (this.Table.Rows.Count == 0)
					this.Table.ParentEditor.Errors.Add(this.Table.ParentEditor.GetSentence("ERR_NOFOREIGNKEYS"), true);
				else
				{
					string strValue = this.ValueID;
					if (Type == ForeignkeyTypes.Select)
					{
						string sOnSelect = "";
						// The postback argument carries the event name and column name separated
						// by a backspace character.
						if (this.AutoPostback)
							sOnSelect = " onChange=\"" + 
								this.Editor.Page.GetPostBackClientEvent(this.Editor,"ElementPostBack" + '\b' + this.Name) + "\" ";

						sHtml += "<select class=\"nfEditField\" name=\"" + this.FormElementName + "\"" + sOnSelect + ">";
						if (this.AllowNull)
							sHtml += "<option value=\"\">" + this.NullText;

						bool tree = (this.TreeParentID != null);
						sHtml += this.CreateSelectRows(strValue, tree, null, 0);
						sHtml += "</select>&nbsp;";
					}
					else
					{
						this._IsFormElement = false;
						sHtml += "<span class=\"nfEditField\">";
						for (int i = 0; i < this.Table.Rows.Count; i ++)
						{
							string sSelected = "";
							if (strValue == this.Table.Rows[i].GetPrimarykeysInitialValues())
								sSelected = "CHECKED ";
							if (i != 0)
								sHtml += "<br>";
							sHtml += "<input type=\"radio\" id=\"rb_" + this.FormElementName + "_" + this.Table.Rows[i].GetPrimarykeysInitialValues() + "\" name=\"" + FormElementName + "\" " + sSelected + "value=\"" + this.Table.Rows[i].GetPrimarykeysInitialValues() + "\">";
							sHtml += "<a href=\"#\" class=\"nfEditField\" style=\"text-decoration:none;\" onClick=\"document.all.rb_" + this.FormElementName + "_" + this.Table.Rows[i].GetPrimarykeysInitialValues() + ".checked=true;return false;\">";
							sHtml += this.Editor.Page.Server.HtmlEncode(this.Table.Rows[i].Columns[ValueColumn].Value);
							sHtml += "</a>";
						}
						sHtml += "</span>";
					}
					writer.Write(sHtml);
				}

			}
		}
		#endregion

		#region RenderList
		/// <summary>
		/// Shows Value, not ValueID; null becomes "". In list mode with LinkField the text links to
		/// a postback carrying "RecordClick", the column name and the row's key values, separated
		/// by backspace characters.
		/// </summary>
		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			string strValue = "";
			if (this.Value == null)
				this.Value = "";
			strValue = (HtmlEncode) ? this.Editor.Page.Server.HtmlEncode(this.Value) : this.Value;

			if (this.Editor.Mode == Modes.List && LinkField)
			{
				string d = this.Editor.Page.GetPostBackClientEvent(this.Editor, "RecordClick" + '\b' + this.Name + '\b' + this.Row.GetPrimarykeysInitialValues());
				strValue = "<a href=\"#\" onClick=\"" + d + ";return false;\">" + strValue + "</a>";
			}
			writer.Write(strValue);
			return;
		}
		#endregion

		#region OnGetPostbackData
		/// <summary>
		/// GotPostBackData makes repeated calls read the form only once. ValueID is replaced only
		/// when the field is posted, so an unposted radio group keeps the earlier key; an empty
		/// posted value becomes null.
		/// </summary>
		internal override void GetPostBackData()
		{
			if (GotPostBackData) // Is already called.
				return;
			GotPostBackData = true;

			string formElementName = this.FormElementName;
			if (this.Editor.Page.Request.Form[formElementName] != null)
				this.ValueID = this.Editor.Page.Request.Form[formElementName];
			if (this.ValueID == "")
				this.ValueID = null;
		}
		#endregion

		#region Validate
		internal override bool Validate()
		{
			return true;
		}
		#endregion

		#region Duplicate
		internal override Column Duplicate()
		{
			Foreignkey n = new Foreignkey(this.Name, this.Editor);
			this.CopyTo(n);
			return n;
		}
		#endregion

		#region OnUpdateInsert
		/// <summary>
		/// On update an unchanged key sets Ignore; inserts always write. A null key becomes
		/// unquoted NULL and any other key is quoted.
		/// </summary>
		internal override void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			ea.AddApostroph = true;
			// default
			string strValue = this.ValueID;

			if (! ea.Insert && strValue == this._OldValueID)
			{
				// Not added(nu är värdet samma i databasen och i formuläret).
				ea.Ignore = true;
				return;
			}
			if (strValue == null)
			{
				 strValue = "NULL";
				ea.AddApostroph = false;
			}

			ea.Value = strValue;
		}
		#endregion

		#region CreateColumn
		internal override Column CreateColumn()
		{
			return new Foreignkey(this.Name, this.Editor);
		}
		#endregion

		#region CopyTo
		/// <summary>
		/// The target shares the same Table object. ConnectionString is copied through the
		/// property, so an unset source hands the editor's connection string to the target as an
		/// explicit value. TableSetup is not copied, so the target reapplies its settings to the
		/// shared table on first access.
		/// </summary>
		internal override Column CopyTo(Column column)
		{
			if (column is Foreignkey)
			{
				Foreignkey n = (Foreignkey)base.CopyTo(column);
				n._Table = this._Table;
				n.ConnectionString = this.ConnectionString;
				n.TableName = this.TableName;
				n._OldValueID = this._OldValueID;
				n.ValueID = this.ValueID;
				n._ValueColumn = this._ValueColumn;
				n.Type = this.Type;
				n.Where = this.Where;
				n.UseIframe = this.UseIframe;
				n.TreeParentID = this.TreeParentID;
				n.OrderBy = this.OrderBy;

				return n;
			}
			else
				return base.CopyTo(column);
		}
		/// <summary>
		/// From any other column type, that column's Value is taken as the selected key.
		/// </summary>
		internal override void CopyFrom(Column column)
		{
			base.CopyFrom(column);
			if (column is Foreignkey)
			{
				Foreignkey n = (Foreignkey)column;
				this._Table = n._Table;
				this._OldValueID = n._OldValueID;
				this.ValueID = n.ValueID;
				this._ValueColumn = n._ValueColumn;

				this.ConnectionString = n.ConnectionString;
				this.TableName = n.TableName;
				this.Type = n.Type;
				this.Where = n.Where;
				this.UseIframe = n.UseIframe;
				this.TreeParentID = n.TreeParentID;
				this.OrderBy = n.OrderBy;
			}
			else
				this.ValueID = column.Value;
		}
		#endregion
	}
	#endregion

}
