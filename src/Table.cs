/*
 * Represents one database table behind an editor: its column settings (schema), its loaded rows
 * and the queries and options used to read and write them. Schema and data are loaded lazily and
 * at most once per instance, guarded by the GotSchema, GotData and GotPostBackData flags, and
 * reading Rows or ColumnsSettings triggers that loading. For the editor's DefaultTable, several
 * settings (OrderBy, Search) defer to the parent editor, markup column settings are applied over
 * the database schema, and posted form values and stored state are merged into the first row.
 * Inserts and updates validate that first row, pass it to the database interface and then notify
 * each column.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


namespace ProEdit2
{
	/// <summary>
	/// Holds all the information pertaining to one table. e.g. all fields, rows and settings.
	/// </summary>
	public class Table
	{
		/// <summary>
		/// Set by the public constructor; almost every member dereferences it, so a Table built
		/// with the parameterless constructor must have it assigned before use.
		/// </summary>
		internal Editor ParentEditor;

		private string _Where = "";
		private string _OrderBy = "";
		private string _ConnectionString =null;
		private string _TableName;
		private string _QueryList = null;
		private string _QueryInsert = null;
		private string _QueryUpdate = null;
		private bool _IsInDB = false;
		private bool _CacheStructure = false;
		private string _Search = null;
		private bool _GetForeignKeys = true;
		/// <summary>
		/// -1 means the count has not been fetched yet; any other value is returned as is by
		/// RecordCount.
		/// </summary>
		private int _RecordCount = -1;

        private ProEdit2.DB.Interface _DBInterface = null;

		private ProEdit2.Collections.RowCollection _Rows;

		private bool LoadedASPXSettings = false;
		
		private ProEdit2.Collections.ColumnCollection _ColumnsSettings;

		internal bool GotData = false;
		internal bool ShouldLoadValueFromViewState = false;
		
		public ProEdit2.Collections.RowCollection Rows
		{
			// Reading Rows loads the data on first access via GetData(false); later reads return
			// the same collection without querying again.
			get 
			{
				GetData(false);
				return _Rows; 
			}
			set 
			{
				GetData(false);
				_Rows = value; 
			}
		}

		
		
		/// <summary>
		/// Gets Row Schema By Key Values 
		/// </summary>
		public Row this[string primarykeys]
		{
			// Compares each row's primary-key string with the argument and returns the first
			// match, or null when none matches; going through Rows loads the data first if needed.
			get 
			{ 
				foreach(Row row in Rows)
					if(row.GetPrimarykeysUpdateValues()== primarykeys)
						return row;
				return null;
			}
		}

		/// <summary>
		/// Gets Row Schema By Index
		/// </summary>
		public Row this[int index]
		{
			get 
			{ 
				GetData(false);
				return Rows[index];
			}
			set 
			{ 
				GetData(false);
				Rows[index] = value;
			}
		}
		
		public string TableName
		{
			get { return _TableName; }
			set {	_TableName =value; }
		}

		public string Where
		{
			get { return _Where; }
			set { _Where =value; }
		}

		public string OrderBy
		{
			// For the editor's default table the sort order lives on the editor, so reads and
			// writes go there and _OrderBy is used only by other tables.
			get 
			{ 
				if(this == ParentEditor.DefaultTable)
				{
					return ParentEditor.OrderBy;
				}
				else
				{
					return _OrderBy; 
				}
			}
			set 
			{ 
				if(this == ParentEditor.DefaultTable)
				{
					ParentEditor.OrderBy = value;
				}
				else
				{
					_OrderBy =value; 
				}
			}
		}

		/// <summary>
		/// Returns a new SortList parsed from the current order string each time, so changes to the
		/// returned list are not stored back.
		/// </summary>
		internal SortList OrderBySortList
		{
			get
			{
				if(this == ParentEditor.DefaultTable)
				{
					return new SortList(ParentEditor.OrderBy);
				}
				else
				{
					return new SortList(_OrderBy); 
				}
			}
		}

		public string OrderByAdd
		{
			// Parses the current order string into a SortList, adds the given value through it and
			// writes the list's string form back to the same place OrderBy uses.
			set 
			{
				if(this == ParentEditor.DefaultTable)
				{
					SortList Tmp = new SortList(ParentEditor.OrderBy);
					Tmp.Add(value);
					ParentEditor.OrderBy = Tmp.ToString();
				}
				else
				{
					SortList Tmp = new SortList(_OrderBy);
					Tmp.Add(value);
					_OrderBy = Tmp.ToString(); 
				}
			}
		}

		public string ConnectionString
		{
			// Falls back to the editor's connection string on first read and keeps it; if that
			// fallback is null, the next read asks the editor again.
			get 
			{ 
				if(_ConnectionString == null)
					_ConnectionString = ParentEditor.RealConnectionString;

				return _ConnectionString; 
			}
			set {	_ConnectionString =value; }	
		}

		public string QueryList
		{
			get { return _QueryList; }
			set { _QueryList =value; }
		}

		public bool IsInDB
		{
			get { return _IsInDB; }
			set { _IsInDB =value; }	
		}

		public bool CacheStructure
		{
			get { return _CacheStructure; }
			set { _CacheStructure =value; }	
		}

		public string Search
		{
			// Resolved once on first read: the default table copies the editor's Search, other
			// tables get an empty string, and later changes to the editor's Search are not picked
			// up.
			get
			{
				if(_Search == null)
					if(this == ParentEditor.DefaultTable)
						_Search = ParentEditor.Search;
					else
						_Search = "";

				return _Search;
			}
			set { _Search =value; }	
		}

		public bool GetForeignKeys
		{
			get { return _GetForeignKeys; }
			set { _GetForeignKeys =value; }	
		}

		public int RecordCount
		{
			get
			{
				// Queried from the database interface only on the first read; the result is kept
				// for the life of this instance.
				ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Table.RecordCount ("+TableName+")");
				if(_RecordCount!= -1)
				{
					return _RecordCount;
				}
				_RecordCount = DBInterface.RecordCount(this);
				return _RecordCount;
			}
		}

        public ProEdit2.DB.Interface DBInterface
        {
            // Picks an implementation from the editor's connection type on first use; any type
            // other than Access or MySql gets the MSSQL2000 one. A value set through the setter is
            // used instead.
            get
            {
                if (_DBInterface == null)
                {
                    // default
                    if (ParentEditor.DBConnectionType == DBConnectionTypes.MSSql)
                        _DBInterface = new ProEdit2.DB.MSSQL2000();
                    else if (ParentEditor.DBConnectionType == DBConnectionTypes.Access)
                        _DBInterface = new ProEdit2.DB.Access();
                    else if (ParentEditor.DBConnectionType == DBConnectionTypes.MySql)
                        _DBInterface = new ProEdit2.DB.MySQL();
                    else
                        _DBInterface = new ProEdit2.DB.MSSQL2000();
                }
                return _DBInterface;
            }
            set { _DBInterface = value; }
        }
		
		public ProEdit2.Collections.ColumnCollection ColumnsSettings
		{
			// Reading or assigning the column settings ensures the schema has been loaded first,
			// so an assigned collection is not overwritten by a later schema load.
			get
			{
				GetSchema();
				return _ColumnsSettings; 
			}
			set
			{ 
				GetSchema();
				_ColumnsSettings = value; 
			}
		}
		
		internal Table() : base()
		{
			_Rows = new ProEdit2.Collections.RowCollection(this);
			_ColumnsSettings = new ProEdit2.Collections.ColumnCollection(this);
		}


		public Table(Editor editor) : base()
		{
			ParentEditor = editor;
			_Rows = new ProEdit2.Collections.RowCollection(this);
			_ColumnsSettings = new ProEdit2.Collections.ColumnCollection(this);
		}

		/// <summary>
		/// Converts the text to the property's type by type name and assigns it; enum names are
		/// matched case-insensitively. Returns false for any other type or when parsing or
		/// assignment throws, e.g. an Int32 property given "12" gets 12, but "abc" returns false.
		/// </summary>
		private bool SetProperty(object obj, PropertyInfo prop, string strValue)
		{
			try
			{
				if(prop.PropertyType.IsEnum)
					prop.SetValue(obj, Enum.Parse(prop.PropertyType, strValue, true), null);
				else if (prop.PropertyType.Name.ToUpper() == "STRING")
					prop.SetValue(obj, strValue, null);
				else if (prop.PropertyType.Name.ToUpper() == "INT32")
					prop.SetValue(obj, int.Parse(strValue), null);
				else if (prop.PropertyType.Name.ToUpper() == "SINGLE")
					prop.SetValue(obj,float.Parse(strValue), null);
				else if (prop.PropertyType.Name.ToUpper() == "BOOLEAN")
					prop.SetValue(obj, bool.Parse(strValue), null);
				else if (prop.PropertyType.Name.ToUpper() == "UNIT")
					prop.SetValue(obj, System.Web.UI.WebControls.Unit.Parse(strValue), null);
				else
					return false;
				return true;
			}
			catch
			{}

			return false;
		}

		/// <summary>
		/// Same conversion rules as SetProperty, applied to a public field instead of a property.
		/// </summary>
		private bool SetField(object obj, FieldInfo field, string strValue)
		{
			try
			{
				if(field.FieldType.IsEnum)
					field.SetValue(obj, System.Enum.Parse(field.FieldType, strValue, true));
				else if (field.FieldType.Name.ToUpper() == "STRING")
					field.SetValue(obj, strValue);
				else if (field.FieldType.Name.ToUpper() == "INT32")
					field.SetValue(obj, int.Parse(strValue));
				else if (field.FieldType.Name.ToUpper() == "SINGLE")
					field.SetValue(obj,float.Parse(strValue));
				else if (field.FieldType.Name.ToUpper() == "BOOLEAN")
					field.SetValue(obj, bool.Parse(strValue));
				else if (field.FieldType.Name.ToUpper() == "UNIT")
					field.SetValue(obj, System.Web.UI.WebControls.Unit.Parse(strValue));
				else
					return false;
				return true;
			}
			catch
			{}

			return false;
		}

		/// <summary>
		/// Writes the parsed element tree to the response, one line per element, indenting three
		/// non-breaking spaces per nesting level and recursing into every child.
		/// </summary>
		private void Parse(ProEdit2.Util.HtmlParser.HtmlElement element, int level)
		{
			string tmp ="";
			for(int i=0; i<level; i++)
				tmp += "&nbsp;&nbsp;&nbsp;";

			if(element.Name != null)
			{
				ParentEditor.Page.Response.Write(tmp + "Elm: " + ParentEditor.Page.Server.HtmlEncode(element.Name));
				foreach(string key in element.Attributes)
					ParentEditor.Page.Response.Write(" --- " + key + "=" + element.Attributes[key]);
			}
			if(element.Literal != null)
				ParentEditor.Page.Response.Write(tmp + "Lit: "+ ParentEditor.Page.Server.HtmlEncode(element.Literal));
			ParentEditor.Page.Response.Write("<br>\r\n");

			for(int i=0; i<element.Count; i++)
				Parse(element[i], level+1);
		}

		/// <summary>
		/// Applies column declarations from the editor's literal markup to the default table's
		/// columns; runs at most once per instance and does nothing for other tables.
		/// </summary>
		private void LoadASPXSettings()
		{
			if(this != ParentEditor.DefaultTable) return;
			if(LoadedASPXSettings) return; else LoadedASPXSettings = true;
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start LoadASPXSettings();");
			// The flag was set before this point, and the ColumnsSettings reads below call
			// GetSchema, which returns at once because GotSchema is already set when called from
			// there.
			ProEdit2.Util.HtmlParser.Parser p = new ProEdit2.Util.HtmlParser.Parser(ParentEditor.LiteralContent);

			for(int i=0; i<p.Body.Count; i++)
			{
				string name = p.Body[i].Name;
				if(name == null)
					continue;

				// Only top-level elements with one of these tag names are treated as column
				// declarations; others are skipped.
				name = name.ToLower();
				if(	name != "column" && name != "varchar" && name != "text" && name != "int" && name != "integer" && name != "float" && name != "decimal" && name != "single" && name != "bit" &&
					name != "checkbox" && name != "boolean" && name != "datetime" && name != "date" && name != "image" && name != "chart" && name != "foreignkey" && name != "manytomany" && name != "many2many")
					continue;

				ProEdit2.Util.HtmlParser.HtmlElement element = p.Body[i];
				// A declaration without a Name stops the whole pass, leaving later elements
				// unapplied.
				if(element.Attributes["Name"] == null || element.Attributes["Name"].Trim() == "")
				{
					ParentEditor.Errors.Add("Columns must have a name.", true);
					return;
				}

				// A tag other than "column" names the column type, and a ColumnType attribute
				// overrides it, e.g. <int Name="Age" ColumnType="float"> yields type "float".
				string type = null;
				if(name != "column") type = name;
				if(element.Attributes["ColumnType"] != null) type = element.Attributes["ColumnType"];

				ProEdit2.Columns.Column curCol = null;
				if(ColumnsSettings.GetIndex(element.Attributes["Name"]) != -1)
				{
					// When the column already exists and the declared type maps to another column
					// class, a new column of that class copies the old settings and takes its
					// place at the same index.
					curCol = ColumnsSettings[element.Attributes["Name"]];
					if(type != null)
					{
						ProEdit2.Columns.Column newCol = ProEdit2.Columns.Column.CreateColumnFromType(type, element.Attributes["Name"], ParentEditor);
						if(!curCol.GetType().Equals(newCol.GetType()))
						{
							newCol.CopyFrom(curCol);
							ParentEditor.Page.Trace.Warn("Column changed: " + curCol.ToString() + " ---> " + newCol.ToString());
							curCol = newCol;
							ColumnsSettings[ColumnsSettings.GetIndex(element.Attributes["Name"])] = curCol;
						}
					}
				}
				else
				{
					if(type != null)
						curCol = ProEdit2.Columns.Column.CreateColumnFromType(type, element.Attributes["Name"], ParentEditor);
					else
						curCol = new ProEdit2.Columns.UnknownColumn(element.Attributes["Name"], ParentEditor);
					ColumnsSettings.Add(curCol);
				}

				// Each remaining attribute is matched case-insensitively against public properties
				// first and public fields second; the first name match wins.
				Type t = curCol.GetType();
				FieldInfo [] fields = t.GetFields(); // only public ones, you dont want to set a private option.
				PropertyInfo [] props = t.GetProperties(); // only public ones, you dont want to set a private option.
				foreach(string key in element.Attributes)
				{
					if(key.ToUpper() == "NAME")
						continue;
					ParentEditor.Page.Trace.Warn("Column: " + element.Attributes["name"] + " --> " + key + " = " + element.Attributes[key]);
					PropertyInfo matchedProperty = null;
					FieldInfo matchedField = null;
					for(int j=0; j<props.Length; j++)
					{
						if(matchedProperty != null) continue;
						if(props[j].Name.ToUpper() == key.ToUpper())
							matchedProperty = props[j];
					}
					if(matchedProperty == null)
						for(int j=0; j<fields.Length; j++)
						{
							if(matchedField != null) continue;
							if(fields[j].Name.ToUpper() == key.ToUpper())
								matchedField = fields[j];
						}

					if(matchedProperty != null)
					{
						// A value that cannot be converted adds an error but processing continues
						// with the next attribute.
						if(!SetProperty(curCol, matchedProperty, element.Attributes[key]))
							ParentEditor.Errors.Add("Error parsing: " + element.Attributes["Name"] + "." + matchedProperty.Name + " = " + element.Attributes[key] + " for " + t.ToString(), true);
					}
					else if(matchedField != null)
					{
						if(!SetField(curCol, matchedField, element.Attributes[key]))
							ParentEditor.Errors.Add("Error parsing: " + element.Attributes["Name"] + "." + matchedField.Name + " = " + element.Attributes[key] + " for " + t.ToString(), true);
					}
					else
					{
						// An attribute matching no property or field stops the whole pass, so
						// later attributes and elements are not applied.
						ParentEditor.Errors.Add("Propertyname not found: " + key, true);
						return;
					}
				}
			}
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish LoadASPXSettings();");
		}

	
		internal bool GotPostBackData = false;
		/// <summary>
		/// Reads posted form values into the first row at most once per instance; the flag is set
		/// before the mode check, so in List mode this also marks the read as done.
		/// </summary>
		private void GetPostBackData()
		{
		if(GotPostBackData) return;
			GotPostBackData = true;
			if(ParentEditor.Mode == Modes.List) return;

			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start GetPostBackData();");

			// Reading Rows here calls GetData(false), which returns immediately when data is
			// already loaded or loading, as it is when called from GetData.
			if(Rows.Count == 0) return;

			if(ParentEditor.Mode == Modes.Edit)
			{
				for(int i=0; i<Rows[0].Columns.Count; i++)
				{
					// set rows values
					Rows[0].Columns[i].GetPostBackData();
				}
			}
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish GetPostBackData();");
		}

		private void ClearPostBackData()
		{
			for(int i=0; i<Rows[0].Columns.Count; i++)
			{
				Rows[0].Columns[i].Value = null;
			}
		}

		/// <summary>
		/// With false, the read is marked as done without reading anything, so every later
		/// GetPostBackData call does nothing.
		/// </summary>
		private void GetPostBackData(bool reallyGetIt)
		{
			if(GotPostBackData) return;
			if(!reallyGetIt)
				GotPostBackData = true;
			else
				GetPostBackData();
		}
		

		/// <summary>
		/// For the default table the editor's BeforeDelete hook runs first and can cancel the
		/// delete by returning false; AfterDelete runs only after the database call.
		/// </summary>
		internal void Delete(string columnID)
		{
			if(this == ParentEditor.DefaultTable)
				if(!ParentEditor.BeforeDelete(columnID))
					return;

			DBInterface.DeleteColumn(this, columnID);

			if(this == ParentEditor.DefaultTable)
				ParentEditor.AfterDelete(columnID);
		}
		
		/// <summary>
		/// Builds a blank row, fills it from posted values, validates it and inserts it. Returns
		/// false only when the database insert fails; validation errors still return true, so
		/// callers check Errors.Count.
		/// </summary>
		internal bool Insert(ref string currentID)
		{
			// Marking data as loaded first stops the Rows accessors from querying the database for
			// an existing record during the insert.
			GotData = true;

			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start Insert()");
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start GetEmptyData();");
			DBInterface.GetEmptyData(this);

			// When this editor is linked to a parent editor, the link column of the new row is set
			// to the parent's current ID; the column found there must be a Foreignkey.
			if(ParentEditor.RequiredProEdit != null)
				((ProEdit2.Columns.Foreignkey)Rows[0].Columns[ParentEditor.RequiredEditorLinkColumn]).ValueID = ParentEditor.RequiredProEdit.CurrentID;

			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish GetEmptyData();");

			GetPostBackData();
			ValidateColumns();

			if(ParentEditor.Errors.Count == 0)
				if(!DBInterface.InsertColumn(ref currentID, Rows[0]))
					return false;

			// Columns are notified with the new record's ID only when no errors exist.
			if(ParentEditor.Errors.Count == 0)
				for(int i=0; i<Rows[0].Columns.Count; i++)
				{
					// set rows values
					Rows[0].Columns[i].AfterUpdate(currentID);
				}
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish Insert()");
			return true;
		}
		
		internal void Cancel()
		{
			for(int i=0; i<ColumnsSettings.Count; i++)
				ColumnsSettings[i].AfterCancel();
		}

		/// <summary>
		/// Validates and writes the first row using the editor's CurrentID; the database call may
		/// change that ID, and the result is copied to currentID unless the update fails.
		/// </summary>
		internal bool Update(ref string currentID)
		{
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start Update()");

			ValidateColumns();

			string prevCurID = ParentEditor.CurrentID;
			if(ParentEditor.Errors.Count == 0)
				if(!DBInterface.UpdateColumn(ref prevCurID, Rows[0]))
					return false;
			// Reached also when validation errors skipped the database call, in which case
			// currentID receives the editor's unchanged CurrentID.
			currentID = prevCurID;

			if(ParentEditor.Errors.Count == 0)
				for(int i=0; i<Rows[0].Columns.Count; i++)
				{
					// set rows values
					Rows[0].Columns[i].AfterUpdate(prevCurID);
				}
			ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish Update()");

			return true;
		}
		
		/// <summary>
		/// For the default table the editor's BeforeValidate hook sees the row first; identity
		/// columns and columns that do not allow editing are not validated.
		/// </summary>
		private void ValidateColumns()
		{
			if(this == ParentEditor.DefaultTable)
				ParentEditor.BeforeValidate(Rows[0]);

			for(int i=0; i<Rows[0].Columns.Count; i++)
			{
				if(Rows[0].Columns[i].Identity) continue;
				if(!Rows[0].Columns[i].AllowEdit) continue;

				Rows[0].Columns[i].Validate();
			}

		}

	
		/// <summary>
		/// A null CurrentID on the editor means a new record, so it is inserted; otherwise the
		/// current record is updated.
		/// </summary>
		internal bool InsertUpdate(ref string currentID)
		{
			if(ParentEditor.CurrentID == null)
				return Insert(ref currentID);
			else
				return Update(ref currentID);
		}
			
		internal bool GotSchema = false;
		/// <summary>
		/// Loads column settings at most once per instance, from the application cache when enabled
		/// and present, otherwise from the database, and then applies the markup settings.
		/// </summary>
		internal void GetSchema()
		{
			if(GotSchema) return;
			GotSchema = true;

			// The flag is already set, so a schema skipped here because of critical errors is not
			// loaded by later calls either.
			if(ParentEditor.Errors.CriticalCount != 0) return;

				if(this.ConnectionString == null || this.ConnectionString.Trim() == "")
				{
					ParentEditor.Errors.Add("No connectionstring.",true);
			}
			else
			{
				bool loadedFromCache = false;
				if(CacheStructure)
				{
					// The cache key combines the page's path, the editor's UniqueID and the
					// table name. For example, page "~/P.aspx", editor "E1" and table "Orders"
					// give "~/P.aspx_E1_Orders".
					if(ParentEditor.Page.Application[ParentEditor.Page.AppRelativeVirtualPath + "_" + ParentEditor.UniqueID + "_" + TableName] != null)
					{
						ProEdit2.Collections.ColumnCollection cached = (ProEdit2.Collections.ColumnCollection)ParentEditor.Page.Application[ParentEditor.Page.AppRelativeVirtualPath + "_" + ParentEditor.UniqueID + "_" + TableName];
						// The cached collection is shared through Application state, so this
						// request takes copies of its columns, each pointed at this request's
						// editor. Foreign-key lookup tables are made anew for this request, so
						// their rows are fetched again.
						for(int i=0; i<cached.Count; i++)
						{
							ColumnsSettings.Add(cached.NoDB(i).Duplicate());
							ColumnsSettings[i].Editor = ParentEditor;
							ColumnsSettings[i].SettingsColumn = ColumnsSettings[i];
							if(ColumnsSettings[i] is ProEdit2.Columns.Foreignkey)
								((ProEdit2.Columns.Foreignkey)ColumnsSettings[i])._Table = null;
						}
						ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Loaded cached GetSchema(); <-- From cache");
						LoadASPXSettings();
						loadedFromCache = true;
					}
				}

				if(!loadedFromCache)
				{
					ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start GetSchema();");
					DBInterface.GetSchema(this, GetForeignKeys);
					LoadASPXSettings();
				}

				// Every column is pointed at this request's editor and at itself as its settings
				// column, whichever source supplied it.
				for(int i=0; i<ColumnsSettings.Count; i++)
					ColumnsSettings[i].Editor = ParentEditor;

				for(int i=0; i<ColumnsSettings.Count; i++)
					ColumnsSettings[i].SettingsColumn = ColumnsSettings[i];

				// With caching on, the entry is rewritten on each load, including one that was
				// just read from the cache, so it holds this request's collection.
				if(CacheStructure)
					ParentEditor.Page.Application[ParentEditor.Page.AppRelativeVirtualPath + "_" + ParentEditor.UniqueID + "_" + TableName] = ColumnsSettings;

				ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish GetSchema();");
			}
		}

		internal void GetData(bool forceGetData)
		{
			GetData(forceGetData, false);
		}

		/// <summary>
		/// forceGetData discards the loaded state so the rows are queried again; getAllRows asks
		/// for the rows with the editor's PageNumber set to 0 for the duration of the query.
		/// </summary>
		internal void GetData(bool forceGetData, bool getAllRows)
		{
			if(forceGetData)
				GotData = false;


			if(GotData) return;

			if(ParentEditor.Errors.CriticalCount != 0) return;

			if(this.ConnectionString == null || this.ConnectionString.Trim() == "")
			{
				ParentEditor.Errors.Add("No connectionstring.",true);
			}
			else
			{	
				bool prevGotData = GotData;
				// GotData is set before any Rows access so that the Rows getter, which calls
				// GetData(false), returns immediately instead of loading again.
				GotData = true;

				Rows.Clear();

				// A new record in Edit mode on the default table starts from a blank row produced
				// by the database interface.
				if(ParentEditor.DefaultTable != null)
					if(this == ParentEditor.DefaultTable)
					{
						// if new
						if(ParentEditor.Mode == Modes.Edit)
							if(ParentEditor.CurrentID == null)
							{
								ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start GetEmptyData();");
								DBInterface.GetEmptyData(this);
								ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish GetEmptyData();");
							}
					}

				if(!prevGotData)
				{
					ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start GetData();");

					// The page number is restored after the query whether it succeeded or threw,
					// because the exception is caught and turned into an error message plus debug
					// text.
					int prevPage = ParentEditor.PageNumber;
					if(getAllRows)
						ParentEditor.PageNumber = 0;
					try
					{
						DBInterface.GetData(this);
					}
					catch(Exception Exc)
					{
						ParentEditor.Errors.Add("Error retrieving data from server.", true);
						ParentEditor.DebugString += "Table.GetData() : " + Exc.ToString() + "<br>" + Exc.Source + "<br>" + Exc.Message + "<br>";
					}
					ParentEditor.PageNumber = prevPage;


					ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish GetData();");

					// When Edit mode finds no record, an error is added and the editor switches to
					// a new record with a blank row by clearing CurrentID.
					if(this.Rows.Count == 0)
					{
						if(ParentEditor.Mode == Modes.Edit)
						{
							ParentEditor.Errors.Add(ParentEditor.GetSentence("Err_NoRecord"));
							ParentEditor.CurrentID = null;
							DBInterface.GetEmptyData(this);
						}
					}
				}

				if(ParentEditor.DefaultTable == this)
				{
					// if edit
					if(ParentEditor.LastMode == Modes.List && ParentEditor.Mode == Modes.Edit)
					{ // load state
						ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Start loadstate();");
						for(int i=0; i<Rows[0].Columns.Count; i++)
						{
							if(Rows[0].Columns[i].SaveValueToViewState == false)
								continue;

							if(Rows[0].Columns[i].Visible == Visibility.List || Rows[0].Columns[i].Visible == Visibility.None)
								continue;

							if(ParentEditor.GetState(Rows[0].Columns[i].Name + "_value") == null)
								continue;

							if(Rows[0].Columns[i].Value != null)
								continue;

							if(Rows[0].Columns[i].AllowNull)
								continue;

							Rows[0].Columns[i].Value = ParentEditor.GetState(Rows[0].Columns[i].Name + "_value").ToString();
						}
						ParentEditor.Page.Trace.Warn(ParentEditor.UniqueID + " : Finish loadstate();");
					}

					// Posted values are merged after the state restore, so a posted value replaces
					// a restored one.
					GetPostBackData();
					// if edit
					if(ParentEditor.Mode == Modes.Edit)
					{
						for(int i=0; i<Rows[0].Columns.Count; i++)
						{
							if(Rows[0].Columns[i].SaveValueToViewState == false)
								continue;
							if(Rows[0].Columns[i].Visible == Visibility.List || Rows[0].Columns[i].Visible == Visibility.None)
								continue;

							ParentEditor.SetState(Rows[0].Columns[i].Name + "_value", Rows[0].Columns[i].Value);
						}
					}
				}
			} // if connection string
		} // getdata

	}
}
