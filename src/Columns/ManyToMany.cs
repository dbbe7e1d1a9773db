/*
 * Edits a many-to-many link. It lists a lookup table's rows as checkboxes or a multiple select,
 * and after the main record is saved it rewrites the middle-table rows that pair the record's key
 * (MiddlePK) with each chosen lookup key (MiddleFK). EnsureItems loads the lookup rows once per
 * instance, checking those already linked to Editor.CurrentID. GetPostBackData takes the posted
 * comma-joined IDs as Value, and AfterUpdate deletes the old links and inserts one per posted ID
 * found among the items. The column itself is marked as not stored in the main table.
 */
namespace ProEdit2.Columns
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;	

	/// <summary>
	///		Summary description for ManyToMany.
	/// </summary>
	public class ManyToMany : Column
	{
		public	string MiddleTable;
		public	string MiddlePK;
		public	string MiddleFK;
		public	ManyToManyTypes Type;
		/// <summary>
		/// Lookup table that Table and ConnectionString read and write through to; both
		/// constructors create it.
		/// </summary>
		internal	ProEdit2.Table _Table;
		public		string Table
		{
			get
			{
				return _Table.TableName;
			}
			set 
			{
				_Table.TableName = value;
			}
		}
		private	 string _ValueColumn;
		public		string ValueColumn
		{
			get
			{
				// Unless set, the first non-primary-key column in the lookup table's settings is
				// used and remembered. If there is none, "" is returned without being cached.
				if(_ValueColumn != null)  return _ValueColumn;
				for (int z=0; z < _Table.ColumnsSettings.Count; z++)
					if (_Table.ColumnsSettings[z].Primarykey ==  false)
				{
					_ValueColumn = _Table.ColumnsSettings[z].Name;
					return _ValueColumn;
				}
				return "";
			}
			set
			{
				_ValueColumn = value;
			}
		}
		public		string ConnectionString
		{
			get
			{
				return _Table.ConnectionString;
			}
			set 
			{
				_Table.ConnectionString = value;
			}
		}
		private ManyToManyItemCollection _Items = new ManyToManyItemCollection();
		public		ManyToManyItemCollection  Items
		{
			get
			{
				this.EnsureItems();
				return _Items;
			}
			set 
			{
				_Items = value ;
			}
		}
		private  bool EnsuredItems=false;
		internal void EnsureItems()
		{
			if (EnsuredItems==true) return;
			// The flag is set before loading because the loop adds through Items, whose getter
			// calls back into EnsureItems. It also means a failed load is not retried.
			EnsuredItems = true;
			this._Table.GetSchema();
			string SQL = "";
			// The query shape, for a current ID of 42, is: SELECT id,name ,(SELECT COUNT(*) FROM
			// link WHERE tagid = tags.id AND itemid = 42 ) FROM tags. Without a current ID the
			// count part is left out.
			SQL = "SELECT " + this._Table.ColumnsSettings.GetPrimarykey().Name + "," + this.ValueColumn +" ";
			if(this.Editor.CurrentID!=null)
			{
				SQL += ",(SELECT COUNT(*) FROM " + this.MiddleTable + " WHERE ";
				SQL += this.MiddleFK + " = " + this._Table.TableName + "." + this._Table.ColumnsSettings.GetPrimarykey().Name + " AND ";
				SQL += this.MiddlePK + " = " + this.Editor.CurrentID ;
				SQL += " ) ";
			}
			SQL+=" FROM " + this._Table.TableName ;

			
			Query Q = null;
			ManyToManyItem Item;
			try
			{
				Q = Query.ExecuteReader(SQL, this._Table.ConnectionString);
				while (Q.Read()==true)
				{
					Item = new ManyToManyItem();
					Item.ID = Q[0].ToString();
					Item.Value = Q[1].ToString();
					
					// A nonzero link count checks the item; without a current record nothing is
					// checked.
					if (Editor.CurrentID!=null) Item.Checked = Q[2].ToString()=="0" ? false : true; else Item.Checked = false;
					this.Items.Add(Item);		
				}
				Q.Close();
			}
			catch
			{
				// On any failure the reader is closed and a generic message is added to Errors.
				// Items read before the failure stay in the list.
				if (Q != null) Q.Close();
				this.Editor.Errors.Add("Error retrieving data from server.");
			}			
		}
		public		ManyToMany(string columnName, Editor editor): base(columnName, editor)
		{
			this.Editor = editor;
			Name = columnName;
			this.IsInDB =false;
			this.Type = ManyToManyTypes.Checkboxes;
			this._Table = new ProEdit2.Table(this.Editor);
			this.Editor.Tables.Add(this._Table);
		}
		public ManyToMany()
		{
			this.IsInDB = false;
			this.Type = ManyToManyTypes.Checkboxes;
			this._Table = new ProEdit2.Table();
			this._Table.GetForeignKeys = false;
			this._Table.ConnectionString = "";
		}
		internal	override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			string Heigth = "5";
			// The list height defaults to 5 rows; a set Height uses its numeric value whatever its
			// unit.
			if (this.Height  != Unit.Empty)  Heigth = this.Height.Value.ToString();
			string Html = "";
			if (this.Type == ManyToManyTypes.Multiselect )
			{
				Html+="<select size=" + Heigth + " multiple class=\"nfEditField\" name=\"" + this.FormElementName + "\">";
			}

			this.EnsureItems();
			int c;
			for (c=0; c<this.Items.Count; c++)
			{
				string Selected = "";
				if (this.Items[c].Checked == true)
					if (this.Type == ManyToManyTypes.Multiselect )
						Selected = "SELECTED ";
					else
						Selected = "CHECKED ";

				if (this.Type == ManyToManyTypes.Multiselect )
				{
					Html+="<option " + Selected + "value=\"" + Items[c].ID + "\">" + this.Editor.Page.Server.HtmlEncode(Items[c].Value);
				}
				else
				{
					if (c!=0) Html+="<br>";
					Html+="<input type=\"checkbox\" class=\"nfEditField\" id=\"cb_" + this.FormElementName + "_" + Items[c].ID + "\" name=\"" + this.FormElementName + "\" value=\"" + Items[c].ID + "\" " + Selected + ">&nbsp;";
					// The label link toggles its checkbox through document.all, using the id cb_ +
					// form name + "_" + item ID.
					Html+="<a href=\"#\" class=\"nfEditField\" style=\"text-decoration:none;\" onClick=\"document.all.cb_" + this.FormElementName + "_" + Items[c].ID +".checked = ! document.all.cb_" + this.FormElementName + "_" + Items[c].ID + ".checked;return false;\">";
					Html+=this.Editor.Page.Server.HtmlEncode(Items[c].Value);
					Html+="</a>";
				}
			}
			if (this.Type == ManyToManyTypes.Multiselect ) Html+="</select>";
			writer.Write(Html);
		}
		internal	override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			writer.Write("Not implemented in list mode.");
		}
		internal	override void GetPostBackData()
		{
			// The flag makes later calls return at once, so the form is read only one time.
			if (this.GotPostBackData==true) return;
			this.GotPostBackData =true;
			string ColumnName = this.FormElementName;
			this.EnsureItems();
			// Browsers send nothing when no box is checked and no option is selected, so Value
			// then keeps its earlier content. Several values arrive joined by commas.
			if (this.Editor.Page.Request.Form[ColumnName] != null)
				this.Value = this.Editor.Page.Request.Form[ColumnName];
						
		}
		internal	override void AfterUpdate(string currentID)
		{
			this.EnsureItems();
			string SQL;
			// All links for the record are deleted first, so the posted set replaces the old one;
			// with no Value the record is left without links.
			SQL = "DELETE " + this.MiddleTable + " WHERE " + this.MiddlePK + " = " + currentID ;
			Query.ExecuteNonQuery(SQL, this._Table.ConnectionString);
			if (this.Value ==null) return;
			string [] Values =this.Value.Split(",".ToCharArray()[0]);
			int z;
			for (z=0; z<Values.Length; z++)
			{
				// IDs not among the loaded items are skipped. For Value "3,7" and currentID 42,
				// the rows (42,3) and (42,7) are inserted.
				if (this.Items[Values[z]] == null) continue;
				SQL = "INSERT INTO " + this.MiddleTable + "(" + this.MiddlePK +"," + this.MiddleFK +") VALUES(" + currentID + "," +Values[z] + ");";
				Query.ExecuteNonQuery(SQL, this._Table.ConnectionString);
			}

		}
		internal	override Column Duplicate()
		{
			ProEdit2.Columns.ManyToMany retVal = new ProEdit2.Columns.ManyToMany(this.Name, this.Editor);
			this.CopyTo(retVal);
			return retVal;
		}
		internal	override Column CreateColumn()
		{
			return new ProEdit2.Columns.ManyToMany(this.Name, this.Editor);
		}
		internal	override Column CopyTo(Column column)
		{
			if (column is ProEdit2.Columns.ManyToMany)
			{
				// The copy shares the same lookup Table object rather than a new one, together
				// with the value column, type and middle-table names.
				ProEdit2.Columns.ManyToMany NewColumn = (ProEdit2.Columns.ManyToMany)base.CopyTo(column);              
				NewColumn._Table = this._Table;
				NewColumn.ValueColumn = this.ValueColumn;
				NewColumn.Type = this.Type;
				NewColumn.MiddleFK = this.MiddleFK;
				NewColumn.MiddlePK = this.MiddlePK;
				NewColumn.MiddleTable = this.MiddleTable;
				return NewColumn;
			}
			else  return base.CopyTo(column);
		}

		internal	override void CopyFrom(Column column)
		{
			// Takes the same fields as CopyTo from another ManyToMany; any other source gives only
			// the base settings.
			base.CopyFrom(column);
			if (column is ProEdit2.Columns.ManyToMany)
			{
				ProEdit2.Columns.ManyToMany ManyToMany = (ProEdit2.Columns.ManyToMany)column;				
				this._Table = ManyToMany._Table;
				this.ValueColumn = ManyToMany.ValueColumn;
				this.Type = ManyToMany.Type;
				this.MiddleFK = ManyToMany.MiddleFK;
				this.MiddlePK = ManyToMany.MiddlePK;
				this.MiddleTable = ManyToMany.MiddleTable;
			}
		}
	}
}
