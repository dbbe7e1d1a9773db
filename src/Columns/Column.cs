using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using ProEdit2.DB;
using System.Resources;

namespace ProEdit2.Columns
{
	/// <summary>
	/// Base of all column kinds: it holds settings, the current and old value, and list or edit
	/// HTML rendering.
	/// </summary>
	public abstract class Column
	{
		/// <summary>
		/// Both constructors set this to the column itself; LoadDataBaseColumnInformation sets it
		/// again.
		/// </summary>
		internal Column SettingsColumn;
		internal Row Row;
		internal Editor Editor;
		internal string DBDefaultValue;
		private string _ColumnType;
		internal bool AllRows = false;
		internal bool SaveValueToViewState = false;

		internal bool LoadedFromASP = false;
		public Unit Width;
		public Unit Height;
		internal bool AddApostroph = true;
		internal bool AllowClick = false;
		internal bool GotPostBackData = false;
		private string _Name = null;
		public string Name { get { return _Name;} set { _Name = value;} }
		/// <summary>
		/// The value as first loaded. OnUpdateInsert leaves a column out of an update while Value
		/// still equals it.
		/// </summary>
		internal string _OldValue = null;
		public string OldValue { get { return _OldValue;}}
		private string _Value = null;
		public string Value { get { return _Value;} set { _Value = value;} }
		private int _Colspan = 1;	// Antaal kollonner som denne kollonnen spaenner over, nar den vises i list
		public int Colspan { get { return _Colspan;} set { _Colspan = value;} }
		
		private int _Rowspan = 1;	// Antal rader som denne kollonnen spenner over, nar det vises i list
		public int Rowspan { get { return _Rowspan;} set { _Rowspan = value;} }
		
		private string _Class = "";// Class for this tdc
		public string Class { get { return _Class;} set { _Class = value;} }
		
		private TristateBool _NonBreaking = TristateBool.Undefined;
		public bool NonBreaking 
		{
			get
			{
				// Undefined is resolved once from Editor.NonBreakingColumns and cached, so later
				// editor changes are not seen.
				if (_NonBreaking==TristateBool.Undefined) _NonBreaking = TristateBoolType.Parse(Editor.NonBreakingColumns);
				return TristateBoolType.ToBool(_NonBreaking, false);
			} 
			set
			{
				_NonBreaking = TristateBoolType.Parse(value);
			}
		}

		internal bool _IsFormElement=true;
		public string FormElementName
		{ 
			get
			{
				// The name is built from the editor ID, the row's initial key values with commas
				// as "__", and the column name. Editor "ed", keys "5, 7" and column "Qty" give
				// "ed_5__ 7_Qty".
				string strRet = Editor.ID + "_";
				if (Row!=null) strRet += Row.GetPrimarykeysInitialValues().Replace(",", "__");
				strRet += "_";
				strRet += Name;
				strRet = strRet.Replace("[emptystring]", "__");
				return strRet; 
			}
		}
		public bool IsFormElement{ get { return _IsFormElement;}}
		
		private bool _LoadFromDB=true;
		public bool LoadFromDB{ get { return _LoadFromDB;} set { _LoadFromDB = value;} }
		public bool LinkField=false;
		public bool AutoPostback=false;
		public bool IsInDB=false;
		/// <summary>
		/// This value marks Priority and MaxSize as unset. LoadDataBaseColumnInformation replaces
		/// only values still equal to it.
		/// </summary>
		public int Priority=390165148;
		public int MaxSize=390165148;
		public bool AllowNull=true;
		internal bool _AllowEdit=true;

		internal int _TreeLevel=0;
		public int TreeLevel { get {return _TreeLevel;} }
		private string _TreeIndentText="";
		public string TreeIndentText { get {return _TreeIndentText;} set {_TreeIndentText = value;} }
		public string ColumnType{ get { return _ColumnType;} set { _ColumnType = value;} }
		private TristateBool _HtmlEncode = TristateBool.Undefined;
		/// <summary>
		/// When left undefined, every column is encoded except a Varchar with HTML set.
		/// </summary>
		public bool HtmlEncode { get { return TristateBoolType.ToBool(_HtmlEncode, !(this is Varchar && ((Varchar)this).HTML));} set { _HtmlEncode = TristateBoolType.Parse(value);} }
		public bool Required=false;

		internal abstract Column Duplicate();

		private bool _Primarykey=false;
		public bool Primarykey
		{ 
			get 
			{ 
				return _Primarykey;
			} 
			set 
			{ 
				_Primarykey = value;
			}
		}
		private bool _Identity=false;
		public bool Identity
		{ 
			get 
			{ 
				return _Identity;
			} 
			set 
			{ 
				// An identity column is hidden by default unless a visibility was set explicitly.
				if (value && _Visible==Visibility.Undefined) Visible = Visibility.None;
				_Identity = value;
			}
		}
		public bool AllowEdit
		{
			get 
			{ 
				// Once Editor.AllowEdit reads false, _AllowEdit stays false even if the editor
				// later allows editing.
				if (_AllowEdit) _AllowEdit = Editor.AllowEdit;
				return _AllowEdit;
			}
			set 
			{ 
				_AllowEdit = value;
			}
		}

		public HorisontalPositions EditAlign = HorisontalPositions.Undefined;
		public VerticalPositions EditVAlign = VerticalPositions.Top;
		public HorisontalPositions ListAlign = HorisontalPositions.Undefined;
		public VerticalPositions ListVAlign = VerticalPositions.Undefined;
		public string NullText="";
		public bool Searchable
		{ 
			get 
			{ 
				return _Searchable;
			} 
			set
			{ 
				// The *Set flags record that a value was given explicitly.
				_SearchableSet = true;
				_Searchable = value;
			}
		}
		
		internal bool _SearchableSet = false;
		internal bool _Searchable=false;

		public bool Sortable
		{ 
			get 
			{ 
				return _Sortable;
			} 
			set
			{ 
				_SortableSet = true;
				_Sortable = value;
			}
		}
		internal bool _SortableSet = false;
		internal bool _Sortable = true;

		private int _MinSize=0;
		public int MinSize
		{ 
			get 
			{ 
				return _MinSize;
			} 
			set 
			{ 
				// A nonzero minimum makes the column required; setting it back to 0 does not clear
				// Required.
				if (value!=0 && !Required)
					Required = true;
				_MinSize = value;
			}
		}

		
		private string _Title=null;
		public string Title
		{ 
			get 
			{ 
				if (_Title==null)
					return Name;
				else
					return _Title;
			} 
			set 
			{ 
				_Title = value;
			}
		}
		private Visibility _Visible=Visibility.Undefined;
		public Visibility Visible
		{ 
			get 
			{ 
				// An undefined visibility takes the editor default on first read and keeps it.
				if (_Visible==Visibility.Undefined)
					_Visible = Editor.DefaultVisibility;
				return _Visible;
			} 
			set 
			{ 
				_Visible = value;
			}
		}

		/// <summary>
		/// ignoreMode is not read. Unlike ShouldShow(), this shows identity columns whose
		/// visibility is undefined.
		/// </summary>
		internal bool ShouldShow(bool ignoreMode)
		{
			Visibility vis = _Visible;
			if (vis==Visibility.Undefined) vis=Editor.DefaultVisibility;
			if (vis==Visibility.None) return false;
			return true;
		}

		internal bool ShouldShow()
		{
			Visibility vis = _Visible;
			// This reads _Visible, so the editor default is not cached. An identity column without
			// an explicit visibility stays hidden.
			if (Identity && vis==Visibility.Undefined) return false;
			if (vis==Visibility.Undefined) vis=Editor.DefaultVisibility;
			if (vis==Visibility.None) return false;
			if (vis==Visibility.Both) return true;
			if (Editor.Mode==Modes.Edit && vis==Visibility.Edit) return true;
			if (Editor.Mode==Modes.List && vis==Visibility.List) return true;
			return false;
		}
		#region "Virtual Methods"
		internal virtual string OnLoadFromDatabase(string databaseValue)
		{
			return databaseValue;
		}
		internal virtual void AfterUpdate(string currentID)
		{
		}
		internal virtual void AfterCancel()
		{
		}
		internal virtual void GetPostBackData()
		{
			// Post data is read once per column; a missing form field keeps the current Value.
			if (GotPostBackData) return;
			GotPostBackData=true;
			string strKey = FormElementName;
			if (Editor.Page.Request.Form[strKey]!=null) Value = Editor.Page.Request.Form[strKey];
		}
		internal virtual bool Validate()
		{
			bool isValid = true;
			// Columns that are read-only, outside the database, or not visible in edit mode always
			// pass.
			if (!AllowEdit) return true;
			if (!IsInDB) return true;
			if ((Visible==Visibility.List) || (Visible==Visibility.None))
				return true;
			if (Value==null || Value.Length<1) 
			{
				// Empty input passes only if nulls are allowed and the column is not required;
				// otherwise only the required error is added.
				if (AllowNull && !Required) return true;
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_Required"), Title));
				return false;
			}
			// A limit of 0 turns that length check off. With MaxSize 5, "abcdef" fails; both
			// length errors can be added together.
			if (MaxSize!=0 && Value.Length>MaxSize)
			{
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_MaxLength"), Title, MaxSize));
				isValid=false;
			}
			if (MinSize!=0 && Value.Length<MinSize)
			{
				Editor.Errors.Add(string.Format(Editor.GetSentence("Err_MinLength"), Title, MinSize));
				isValid=false;
			}
			return isValid;
		}
		internal virtual void OnUpdateInsert(ColumnUpdateInsertEventArgs ea)
		{
			ea.AddApostroph=true;
			string value = Value;
			// On update, an unchanged value, null to null included, sets Ignore so the column is
			// left out.
			if (!ea.Insert && value==_OldValue)
			{
				ea.Ignore=true;
				return;
			}
			// Null becomes "" when nulls are not allowed; otherwise it becomes the unquoted SQL
			// NULL literal.
			if (value==null && !AllowNull) value="";
			else if (value==null)
			{
				value="NULL";
				ea.AddApostroph=false;
			}
			ea.Value=value;
		}

		internal virtual void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			_IsFormElement = false;
			RenderList(Value, writer);
		}
		internal virtual void RenderList(string strValue, ProEdit2.Design.HtmlTextWriter writer)
		{
			string strTree = "";
			if (TreeLevel>0)
			{
				for (int x=0; x<TreeLevel; x++)
					strTree += TreeIndentText;
			}
			if (strValue==null) 
				writer.Write(NullText);
			else
			{
				// The tree indent is added outside the encoding, so TreeIndentText is written as
				// raw HTML.
				string strContent = strTree + ((HtmlEncode)?Row.ParentTable.ParentEditor.Page.Server.HtmlEncode(strValue):strValue);
				// The postback argument is "RecordClick", Name and the key values, separated by
				// char 8.
				string strClick = Editor.Page.GetPostBackClientEvent(Editor, "RecordClick" + (char)8 + Name + (char)8 +Row.GetPrimarykeysInitialValues());
				if (Editor.Mode==Modes.List && LinkField)
					strContent = "<a href=\"#\" onClick=\"" + strClick + ";return false;\">"+strContent+"</a>";
				writer.Write(strContent);
			}
		}
		internal virtual void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			if (Identity || !AllowEdit)
			{
				RenderList(writer);
				return;
			}
			string key = FormElementName;
			string strOut = "";
			string strVal = Value;
			// The edit box value is always HTML-encoded, whatever HtmlEncode says.
			strVal = Row.ParentTable.ParentEditor.Page.Server.HtmlEncode(strVal);

			string strStyle = "";
			if (Width!=Unit.Empty) strStyle += "width:" + Width + ";";
			if (Height!=Unit.Empty) strStyle += "height:" + Height + ";";

			strOut = "<input type=\"text\" class=\"nfEditField\" style=\"" + strStyle +"\" value=\"" + strVal + "\" Name=\"" + key + "\">";
			writer.Write(strOut);
		}

		internal void LoadDataBaseColumnInformation(DataBaseColumnInformation dbci)
		{
			ColumnType = dbci.DataType;
			IsInDB = dbci.IsInDB;
			// Database information only fills gaps: flags already true and values already set are
			// kept.
			if (!Primarykey) Primarykey = dbci.Primarykey;
			if (!Identity) Identity = dbci.Identity;
			if (Priority==390165148) Priority = dbci.Priority;
			if (MaxSize==390165148)
			{
				MaxSize=0;
				// MaxSize becomes 0, meaning no limit, when the database size is empty or not an
				// integer.
				try { if (dbci.MaxSize!="") MaxSize=int.Parse(dbci.MaxSize); } catch {}
			}
			if (_Title==null)
				Title = dbci.Title;
			// The database can only narrow AllowNull. Required follows a non-null column, except
			// for identity columns.
			if (AllowNull) AllowNull = dbci.CanNull;
			if (!Required && !Identity) Required = !dbci.CanNull;
			if (DBDefaultValue==null) DBDefaultValue = dbci.DefaultValue;
			SettingsColumn=this;
		}

		/// <summary>
		/// Maps a database type name, ignoring case, to a column class; null or unknown types give
		/// UnknownColumn. Long text types are not sortable, and binary types are not loaded from
		/// the database.
		/// </summary>
		internal static Column CreateColumnFromType(string dataType, string columnName, Editor editor)
		{
			if (dataType==null) dataType="";
			string type = dataType.ToLower();
			Column column;
			if (type=="varchar"||type=="nvarchar"||type=="char"||type=="nchar"||type=="text" || type=="ntext" || type=="longtext" || type=="wchar")
			{
				column = new Varchar(columnName, editor);
				if (type=="text" || type=="ntext" || type=="longtext") column._Sortable = false;
			}
			else if (type=="int"||type=="smallint"||type=="integer")
				column = new Int(columnName, editor);
			else if (type=="float"||type=="money"||type=="currency"||type=="single" || type=="decimal" || type=="real")
				column = new Float(columnName, editor);
			else if (type=="bit"||type=="boolean")
				column = new Bit(columnName, editor);
			else if (type=="datetime" || type=="date")
				column = new DateTime(columnName, editor);
			else if (type=="foreignkey")
				column = new Foreignkey(columnName, editor);
			else if (type=="manytomany" || type=="many2many")
				column = new ManyToMany(columnName, editor);
			else if (type=="chart")
				column = new Chart(columnName, editor);
			else if (type=="image" || type=="binary" || type=="blob" || type=="longblob")
			{
				column = new Image(columnName, editor);
				column.LoadFromDB = false;
			}
			else
				column = new UnknownColumn(columnName, editor);
			return column;
		}
		#endregion
		#region "Render"
		private void DesignRenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			string strTdc="<td";
			strTdc += " class=\"" + Class + "\" ";
			if (Colspan!=1) strTdc += " colspan=" + Colspan;
			if (Rowspan!=1) strTdc += " rowspan=" + Rowspan;
			if (ListAlign!=HorisontalPositions.Undefined) strTdc += " Align=\"" + ListAlign + "\"";
			if (ListVAlign!=VerticalPositions.Undefined) strTdc += " VAlign=\"" + ListVAlign + "\"";
			if (AllowClick && Row.GetPrimarykeysInitialValues()!=null)
			{
				// The empty first element leaves the column-name slot blank, keeping the same
				// argument layout as RenderList.
				string[] keys = new string[] {"", Row.GetPrimarykeysInitialValues()};
				string strKeys = string.Join("" + ((char)8), keys);
				string strClick = Editor.Page.GetPostBackClientEvent(Editor, "RecordClick" + (char)8 + strKeys);
				strTdc += " onClick=\"" + strClick + "\"";
				if (AllowClick)
					strTdc += " style=\"cursor:hand;}\"";
			}
			strTdc += ">";
			writer.Write(strTdc);
			if (NonBreaking) writer.Write("<nobr>");
			RenderList(writer);
			if (NonBreaking) writer.Write("</nobr>");
			writer.Write("</td>");
		}
		private void DesignRenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			string strTdc="<td";
			if (EditAlign!=HorisontalPositions.Undefined) strTdc += " Align=\"" + EditAlign + "\"";
			if (EditVAlign!=VerticalPositions.Undefined) strTdc += " VAlign=\"" + EditVAlign + "\"";
			strTdc += " class=\"" + Class + "\" ";
			if (Colspan!=1) strTdc += " colspan=" + Colspan;
			strTdc += ">";
			writer.Write(strTdc);
			RenderEdit(writer);
			writer.Write("</td>");
		}

		internal virtual void Render(ProEdit2.Design.HtmlTextWriter writer)
		{
			if (Editor.Mode==Modes.List) DesignRenderList(writer); else DesignRenderEdit(writer);
		}

		/// <summary>
		/// Copies settings and values into column and returns it. Duplicate uses it with a fresh
		/// instance.
		/// </summary>
		internal virtual Column CopyTo(Column column)	// Returns a copy of this object
		{
			column.Editor = Editor;
			column.Name = Name;
			column._OldValue = _OldValue;
			column._Value = _Value;
			column.ColumnType = ColumnType;
			// Title falls back to Name, so the copy gets an explicit title even when this one had
			// none.
			column.Title = Title;
			column.IsInDB = IsInDB;
			column.Priority = Priority;
			column.MaxSize = MaxSize;
			column.MinSize = MinSize;
			column.AllowNull = AllowNull;
			column.DBDefaultValue = DBDefaultValue;
			column.LinkField = LinkField;
			column._Visible = _Visible;
			column._Primarykey = _Primarykey;
			column._Identity = _Identity;
			column.Row = Row;
			column.Required = Required;
			column.Width = Width;
			column.Height = Height;
			column.EditAlign = EditAlign;
			column.EditVAlign = EditVAlign;
			column.ListAlign = ListAlign;
			column.ListVAlign = ListVAlign;
			column.AutoPostback = AutoPostback;
			column.SettingsColumn = SettingsColumn;
			column.TreeIndentText = TreeIndentText;
			column._TreeLevel = _TreeLevel;
			column.SaveValueToViewState = SaveValueToViewState;
			column._Searchable=_Searchable;
			column._Sortable=_Sortable;
			column.AllRows = AllRows;
			// This copies AllowEdit as read now, after any latching by the editor setting.
			column.AllowEdit = AllowEdit;
			column.LoadFromDB = LoadFromDB;
			column._HtmlEncode = _HtmlEncode;
			column.NullText = NullText;

			column.Class = Class;		// Class for this tdc
			column.Colspan = Colspan;	// Antaal kollonner som denne kollonnen spaenner over, nar den vises i list
			column.Rowspan = Rowspan;	// Antal rader som denne kollonnen spenner over, nar det vises i list

			column._NonBreaking = _NonBreaking;
			return column;
		}
		internal virtual Column CreateColumn()
		{
			return new UnknownColumn(Name, Editor);
		}
		/// <summary>
		/// Mirror of CopyTo; keep the two field lists in step.
		/// </summary>
		internal virtual void CopyFrom(Column column)
		{
			Editor = column.Editor;
			TreeIndentText = column.TreeIndentText;
			_TreeLevel = column._TreeLevel;
			Name = column.Name;
			_OldValue = column._OldValue;
			_Value = column._Value;
			ColumnType = column.ColumnType;
			Title = column.Title;
			IsInDB = column.IsInDB;
			Priority = column.Priority;
			MaxSize = column.MaxSize;
			MinSize = column.MinSize;
			AllowNull = column.AllowNull;
			DBDefaultValue = column.DBDefaultValue;
			LinkField = column.LinkField;
			_Visible = column._Visible;
			_Primarykey = column._Primarykey;
			_Identity = column._Identity;
			Row = column.Row;
			Required = column.Required;
			Width = column.Width;
			Height = column.Height;
			EditAlign = column.EditAlign;
			EditVAlign = column.EditVAlign;
			ListAlign = column.ListAlign;
			ListVAlign = column.ListVAlign;
			AutoPostback = column.AutoPostback;
			SettingsColumn = column.SettingsColumn;
			SaveValueToViewState = column.SaveValueToViewState;
			_Searchable=column._Searchable;
			_Sortable=column._Sortable;
			AllRows = column.AllRows;
			AllowEdit = column.AllowEdit;
			LoadFromDB = column.LoadFromDB;
			_HtmlEncode = column._HtmlEncode;
			NullText = column.NullText;

			Class = column.Class;		// Class for this tdc
			Colspan = column.Colspan;	// Antaal kollonner som denne kollonnen spaenner over, nar den vises i list
			Rowspan = column.Rowspan;	// Antal rader som denne kollonnen spenner over, nar det vises i list

			_NonBreaking = column._NonBreaking;
		}
		#endregion
		#region "Constructor"
		public Column()
		{
			SettingsColumn = this;
		}
		public Column(string columnName, Editor editor)
		{
			Editor=editor;
			Name = columnName;
			SettingsColumn=this;
		}
		#endregion
	}
}
