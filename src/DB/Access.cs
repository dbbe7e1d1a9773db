/*
 * Maps a table editor onto a database reached through OLE DB, using bracketed identifiers, TOP,
 * @@IDENTITY and parenthesised joins. GetSchema reads the provider's schema rowsets to create or
 * update column settings and foreign keys. GetData, RecordCount and the write methods rely on
 * those settings, so the schema has to be loaded first. Reads and deletes take their filter from
 * BuildWhere and BuildPKWhere, which return SQL with ? marks and append the matching values to a
 * list in the same order. Failures are usually recorded in ParentEditor.Errors, and each statement
 * is appended to DebugString.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using System.Collections.Specialized;
using System.Security.Cryptography;
using ProEdit2;
using ProEdit2.Collections;
using ProEdit2.Columns;
using System.Data.OleDb;
using System.IO;

namespace ProEdit2.DB
{
	public class Access : DB.Interface
	{
		#region Update/Insert/Delete

		/// <summary>The key values go into values, in the order of the ? marks.</summary>
		private string BuildPKWhere(Table table, string columnIDs, System.Collections.ArrayList values)
		{

			try
			{
                // Composite keys arrive comma-separated, and a literal comma inside a key value is
                // written as ",,". That pair is parked as a backspace so Split keeps it inside one
                // value, then restored. Example: "a,,b,7" becomes "a\bb,7", then ["a\bb","7"],
                // giving the values "a,b" and "7".
                columnIDs = columnIDs.Replace(",,", "\b");
				// IndexOf below 1 means there is no comma, or the first comma is at index 0.
				// Either way the string is treated as one key value, unsplit, and matched against
				// the single primary key.
				if(columnIDs.IndexOf(",") < 1)
				{
					values.Add(columnIDs.Replace("\b" , ","));
					return "[" + table.TableName + "].[" + table.ColumnsSettings.GetPrimarykey().Name + "] = ?";
				}
				else
				{
					string[] columns = columnIDs.Split(',');
					ColumnCollection pks = table.ColumnsSettings.GetPrimarykeys();
					string where = "";
					// One condition is built per primary key, in key order, so parts beyond the
					// key count are ignored. If there are fewer parts than keys, the indexer
					// throws and the catch below takes over. The marker "[emptystring]" stands for
					// an empty key value, and only this branch translates it.
					for(int i=0;i<pks.Count;i++)
					{
						if(where != "")
							where += " AND ";

						values.Add(columns[i].Replace("\b" , ",").Replace("[emptystring]" , ""));
						where += "[" + pks[i].Name + "] = ?";
					}
					return where;
				}
			}
			catch(Exception ex)
			{
				// On failure the details go to DebugString, and "???" is returned in place of a
				// condition. The calling statement then carries that text in its WHERE.
				string Message = "";
				Message += ex.ToString() + "   -   ";
				Message += ex.Message + "   -   ";
				Message += columnIDs + "   -   ";
				Message += table.ColumnsSettings.GetPrimarykeys().Count.ToString() + "   -   ";
				table.ParentEditor.DebugString += "Failed to build primary key where statement: " + Message + "<br>";
				return "???";
			}

		}

		/// <summary>
		/// ColumnID is the current key string on entry and the key after the update on exit. Each
		/// column first gets its own OnUpdateInsert hook. Columns not in the database, and identity
		/// columns, are marked Ignore. Resume turns true once any column remains to be written.
		/// </summary>
		public override bool UpdateColumn(ref string ColumnID, Row row)
		{
			OleDbConnection conn = new OleDbConnection(row.ParentTable.ConnectionString);

			OleDbCommand command = new OleDbCommand();
			command.Connection = conn;

			bool isIdentity = false;
			ColumnUpdateInsertEventArgsCollection eColumns = new ColumnUpdateInsertEventArgsCollection();
			eColumns._Update = true;
			eColumns.CurrentID = ColumnID;
			for(int i=0;i<row.Columns.Count;i++)
			{

				ColumnUpdateInsertEventArgs e = new ColumnUpdateInsertEventArgs();
				e.Name 		= row.Columns[i].Name;
				e.Update 	= true;
				e.Column 	= row.Columns[i];
				e.Value 	= row.Columns[i].Value;
				e.OldValue 	= row.Columns[i].OldValue;
				
				row.Columns[i].OnUpdateInsert(e);

				if(!row.Columns[i].IsInDB)
					e.Ignore	= true;

				if(row.Columns[i].Identity)
				{
					e.Ignore	= true;
					isIdentity = true;
				}

				if(!e.Ignore)
					eColumns.Resume	= true;

				eColumns.Add(e);
			}

			// The editor hook may change Value, Ignore or Resume on these arguments. The SQL loop
			// below reads them back by column name, so its changes take effect, and a false Resume
			// cancels with a false result.
			row.ParentTable.ParentEditor.BeforeUpdateInsert(eColumns);

			if(!eColumns.Resume)
				return false;

            String strSQL = "";
			try
			{
				System.Collections.ArrayList keys = new System.Collections.ArrayList();
                // BuildPKWhere only collects the key values here. They are bound after the SET
                // parameters because OLE DB binds parameters by position, and the WHERE ? marks
                // come last in the text.
                strSQL = "UPDATE [" + row.ParentTable.TableName + "] SET {0} WHERE " + this.BuildPKWhere(row.ParentTable, ColumnID, keys);
				System.Text.StringBuilder columnsSQL = new StringBuilder();
				for(int i=0;i<row.Columns.Count;i++)
				{
					ColumnUpdateInsertEventArgs e = eColumns[row.Columns[i].Name];

					if(e.Ignore)
						continue;

					string addApostroph;

					// A non-null Value wins over Parameter. Parameter is only used for binary
					// content, read from a BinaryReader.
					if(e.Value != null)
					{
						addApostroph = "'";
						if(!e.AddApostroph)
							addApostroph = "";
						// Single quotes are doubled, and the value is wrapped in apostrophes
						// unless AddApostroph is false. ValueOrParameter receives both the ?
						// placeholder and this literal, and what it returns becomes the right-hand
						// side of the assignment.
						columnsSQL.Append("[" + row.Columns[i].Name + "] = " + ValueOrParameter(command, "?", e, addApostroph + e.Value.Replace("'" , "''") + addApostroph));
						columnsSQL.Append(",");
					}
					else if(e.Parameter != null)
					{
						columnsSQL.Append("[" + row.Columns[i].Name + "] = @image" + i.ToString());
						columnsSQL.Append(",");
						// The parameter is added at the same point as its placeholder appears in
						// the text, keeping positional binding in step. The whole stream is read,
						// using Length cast to int.
						command.Parameters.Add("@image" + i.ToString(), SqlDbType.Image);
						BinaryReader image = (BinaryReader)e.Parameter;
						command.Parameters["@image" + i.ToString()].Value = image.ReadBytes((int)image.BaseStream.Length);
					}
				}
				// When every column was skipped, no statement runs. The key is still recomputed
				// and success is reported.
				if(columnsSQL.Length == 0)
				{
					ColumnID = row.GetPrimarykeysUpdateValues();
					return true;
				}
				// Removes the trailing comma left by the loop.
				columnsSQL.Length -= 1;
				foreach(object key in keys)
					command.Parameters.AddWithValue("?", key);
				strSQL = String.Format(strSQL , columnsSQL);

				row.ParentTable.ParentEditor.DebugString += "<b>Access.UpdateColumn</b> - " + strSQL + "<br>";

				command.CommandText = strSQL;
				command.Connection.Open();
				command.ExecuteNonQuery();
				command.Connection.Close();
			}
			catch(Exception ex)
			{
				command.Connection.Close();
				row.ParentTable.ParentEditor.Errors.Add(ex.Message, true);
				return false;
			}

			// Identity keys cannot be edited, so the passed-in key stays. Otherwise the key is
			// rebuilt from the row's updated values, so a caller sees an edited key.
			if(!isIdentity)
				ColumnID = row.GetPrimarykeysUpdateValues();
			return true;
		}

		/// <summary>
		/// Follows the same event steps as UpdateColumn, with CurrentID set to null. On success
		/// columnID receives the new key, either the generated identity value or one rebuilt from
		/// the row.
		/// </summary>
		public override bool InsertColumn(ref string columnID, Row row)
		{
		
			OleDbCommand command = new OleDbCommand();
			command.CommandType	= CommandType.Text;
			command.Parameters.Clear();

			bool isIdentity = false;

			ColumnUpdateInsertEventArgsCollection eColumns = new ColumnUpdateInsertEventArgsCollection();
			eColumns._Insert = true;
			eColumns.CurrentID = null;
			for(int i=0;i<row.Columns.Count;i++)
			{

				ColumnUpdateInsertEventArgs e = new ColumnUpdateInsertEventArgs();
				e.Name 		= row.Columns[i].Name;
				e.Insert 	= true;
				e.Column 	= row.Columns[i];
				e.Value 	= row.Columns[i].Value;
				e.OldValue 	= row.Columns[i].OldValue;
				
				row.Columns[i].OnUpdateInsert(e);

				if(!row.Columns[i].IsInDB)
					e.Ignore	= true;

				if(row.Columns[i].Identity)
				{
					e.Ignore	= true;
					isIdentity = true;
				}


				eColumns.Add(e);

				if(!e.Ignore)
					eColumns.Resume	= true;
			}

			row.ParentTable.ParentEditor.BeforeUpdateInsert(eColumns);

			if(!eColumns.Resume)
				return false;
			
			string strSQL 	= "";

			StringBuilder strColumns	= new StringBuilder();
			StringBuilder strValues		= new StringBuilder();



			for(int i=0;i<row.Columns.Count;i++)
			{
				ColumnUpdateInsertEventArgs e = eColumns[row.Columns[i].Name];

				if(e.Ignore)
					continue;
				
				if(e.Value != null)
				{
					string addApostroph = "'";
					if(!e.AddApostroph)
						addApostroph = "";

					strColumns.Append("[" + row.Columns[i].Name  + "]");
					strColumns.Append(",");
					strValues.Append(ValueOrParameter(command, "?", e, addApostroph + e.Value.Replace("'" , "''") + addApostroph));
					strValues.Append(",");
				}
				else if(e.Parameter != null)
				{

					strColumns.Append("[" + row.Columns[i].Name  + "]");
					strColumns.Append(",");
					strValues.Append("@image" + i.ToString());
					strValues.Append(",");
					command.Parameters.Add("@image" + i.ToString(), SqlDbType.Image);
					BinaryReader image = (BinaryReader)e.Parameter;
					command.Parameters["@image" + i.ToString()].Value = image.ReadBytes((int)image.BaseStream.Length);
				}
			}

			// Trailing commas are trimmed only when at least one column was written.
			if(strColumns.Length > 0)
			{
				strColumns.Length -= 1;
				strValues.Length -= 1; 
			}

			strSQL += "INSERT INTO [" + row.ParentTable.TableName + "]({0}) VALUES({1})";

			// "0" is what columnID receives if an identity insert gets no other value.
			string newID = "0";
			strSQL = string.Format(strSQL , strColumns.ToString(), strValues.ToString());

			row.ParentTable.ParentEditor.DebugString += "<b>Access.InsertColumn</b> - " + strSQL + "<br>";

			try
			{
				OleDbConnection conn = new OleDbConnection(row.ParentTable.ConnectionString);
				command.Connection = conn;
				command.CommandText = strSQL;
				command.Connection.Open();

				command.ExecuteNonQuery();

				if(isIdentity)
				{
					// @@IDENTITY is read on the same still-open connection, right after the
					// insert, which is where the counter value generated by that insert is
					// visible.
					command = new OleDbCommand("SELECT @@IDENTITY", conn);
					newID = command.ExecuteScalar().ToString();
				}
				command.Connection.Close();
			}
			catch(Exception ex)
			{
				// Connection is still null if creating the connection threw, for example on a bad
				// connection string.
				if(command.Connection != null)
					command.Connection.Close();
				row.ParentTable.ParentEditor.Errors.Add(ex.Message, true);
				return false;
			}
			
			if(!isIdentity)
				newID = row.GetPrimarykeysUpdateValues();
			
			columnID = newID;
			return true;
		}
		
		/// <summary>
		/// Uses the same key parsing as UpdateColumn. Errors are recorded with false as the second
		/// argument, where the other methods pass true.
		/// </summary>
		public override void DeleteColumn(Table table, string columnID)
		{
 		
			System.Collections.ArrayList keys = new System.Collections.ArrayList();
			string strSQL	= "DELETE FROM [" + table.TableName + "] WHERE " + this.BuildPKWhere(table, columnID, keys);

			table.ParentEditor.DebugString += "<b>Access.DeleteColumn</b> - " + strSQL + "<br>";

			try
			{
				AccessQuery.ExecuteNonQuery(strSQL, table.ConnectionString, keys.ToArray());
			}
			catch(Exception ex)
			{
				table.ParentEditor.Errors.Add(ex.Message, false);
			}

		}

		#endregion

		#region GetSchema & RecordCount

		public override void GetSchema(Table table, bool getForeignKeys)
		{
			table.ParentEditor.Page.Trace.Warn("GetSchema(\"" + table.TableName + "\")");

			// Columns must be loaded first, because LoadForeignKeys converts existing column
			// settings into foreign keys and looks up the primary keys.
			LoadColumns(table);
			if(getForeignKeys)
				LoadForeignKeys(table);
		}

		/// <summary>
		/// Shares BuildWhere with GetData, so the count matches the rows a full load would filter.
		/// On failure it returns 0 and records an error.
		/// </summary>
		public override int RecordCount(Table table)
		{		
			System.Collections.ArrayList values = new System.Collections.ArrayList();
			string strWhere 	= this.BuildWhere(table, values);
			string strSQL 		= "SELECT COUNT(1) FROM [" + table.TableName + "]" + strWhere;

			table.ParentEditor.DebugString += "<b>Access.RecordCount</b> - " + strSQL + "<br>";

			int recordCount = 0;
			try
			{
				recordCount = int.Parse(AccessQuery.ExecuteScalar(strSQL, table.ConnectionString, values.ToArray()).ToString());
			}
			catch
			{
				table.ParentEditor.Errors.Add("Failed to retrieve number of records from the database.", true);
				table.ParentEditor.DebugString += "Failed to get recordcount: " + strSQL + "<br>";
			}

			return recordCount;
		}
		#endregion

		#region Loaders

		private void LoadForeignKeys(Table table)
		{
			table.ParentEditor.Page.Trace.Warn("LoadForeignKeys()");

			OleDbConnection conn = new OleDbConnection( table.ConnectionString );
			conn.Open();

			DataTable objTbl;
			try
			{
				// With all restrictions null, the rowset lists every foreign key in the database.
				// The loop keeps those whose FK_TABLE_NAME equals this table, ignoring case. The
				// connection closes first, because the DataTable stays usable without it.
				objTbl = conn.GetOleDbSchemaTable(
					OleDbSchemaGuid.Foreign_Keys, 
					new Object[] {null, null, null, null} );
			}
			finally
			{
				conn.Close();
			}

			table.ParentEditor.DebugString += "<b>Access.LoadForeignKeys</b><br>";
			for(int i=0;i<objTbl.Rows.Count;i++)
			{
				if(objTbl.Rows[i]["FK_TABLE_NAME"].ToString().ToUpper() != table.TableName.ToUpper())
					continue;

				Columns.Foreignkey fk = new ProEdit2.Columns.Foreignkey(objTbl.Rows[i]["FK_COLUMN_NAME"].ToString(), table.ParentEditor);

				// An already configured column is copied into a Foreignkey, so its settings
				// survive. It becomes searchable and sortable unless those flags were set
				// explicitly.
				if(table.ColumnsSettings.GetIndex(objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()) >= 0)
				{
					Columns.Column fkCol = table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()];
					table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()] = fkCol.CopyTo(fk);

					if(!table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()]._SearchableSet)
						table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()]._Searchable = true;
					if(!table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()]._SortableSet)
						table.ColumnsSettings[objTbl.Rows[i]["FK_COLUMN_NAME"].ToString()]._Sortable = true;
				}
				else
				{
					table.ColumnsSettings.Add(fk);
					fk.Name	= objTbl.Rows[i]["FK_COLUMN_NAME"].ToString();
				}

				if(fk._Table == null)
					fk.Table = new Table(table.ParentEditor);

				fk.ConnectionString	= table.ConnectionString;
				// The referenced table gets the same connection string and takes its name from
				// PK_TABLE_NAME. Its schema is not loaded here.
				fk.TableName		= objTbl.Rows[i]["PK_TABLE_NAME"].ToString();

				fk.SaveValueToViewState = true;
			}
		}

		/// <summary>
		/// Fills ColumnsSettings from the Columns rowset, restricted to this table, and the
		/// Primary_Keys rowset, which is unrestricted. Settings already present are kept, and only
		/// new columns are created from their type.
		/// </summary>
		private void LoadColumns(Table table)
		{
			if(table.TableName == null || table.TableName == "")
				table.ParentEditor.Errors.Add("Tablename not specified.");
			else
			{
				table.ParentEditor.Page.Trace.Warn("LoadColumns()");

				OleDbConnection conn;
				try
				{
					conn = new OleDbConnection( table.ConnectionString );
					conn.Open();
				}
				catch(Exception ex)
				{
					table.ParentEditor.Errors.Add(ex.Message, true);
					return;
				}

				// Priority follows rowset order in steps of 10: 10, 20, 30 and so on.
				int priority = 10;

				table.ParentEditor.DebugString += "<b>Access.LoadColumns</b><br>";

				DataTable objTbl, objPkTbl;
				try
				{
					objTbl =	conn.GetOleDbSchemaTable(
						OleDbSchemaGuid.Columns, 
						new Object[] {null, null, table.TableName, null} );

					objPkTbl = conn.GetOleDbSchemaTable(
						OleDbSchemaGuid.Primary_Keys, 
						new Object[] { null } );
				}
				finally
				{
					conn.Close();
				}

				string[] DataTypes = new string[objTbl.Rows.Count];
				for(int i=0;i<objTbl.Rows.Count;i++)
				{
					DataBaseColumnInformation dbci = new DataBaseColumnInformation();
					dbci.ColumnName		= objTbl.Rows[i]["COLUMN_NAME"].ToString();
					// Turns the numeric provider type into its OleDbType name, for example
					// OleDbType.Integer into "Integer". Lowercased, that name selects the column
					// class below.
					dbci.DataType		= ((OleDbType)(int)objTbl.Rows[i]["DATA_TYPE"]).ToString(); // get text from number
					
					dbci.IsInDB			= true;
					// For non-text columns this field is DBNull, and ToString gives "".
					dbci.MaxSize		= objTbl.Rows[i]["CHARACTER_MAXIMUM_LENGTH"].ToString();
					dbci.CanNull		= (objTbl.Rows[i]["IS_NULLABLE"].ToString().ToUpper()=="YES" || objTbl.Rows[i]["IS_NULLABLE"].ToString().ToUpper()=="TRUE");
					dbci.Priority		= priority;
					priority += 10;
					dbci.DefaultValue	= this.RemoveParanthesis(objTbl.Rows[i]["COLUMN_DEFAULT"].ToString());
					dbci.Title			= dbci.ColumnName;

					bool primarykey = false;
					int counter = 0;

					for(int j=0;j<objPkTbl.Rows.Count;j++)
					{
						try
						{
							// Indices 2 and 3 of the Primary_Keys rowset are TABLE_NAME and
							// COLUMN_NAME. Both are compared case-insensitively. Rows that fail to
							// read are skipped.
							if(objPkTbl.Rows[j][2].ToString().ToUpper() != table.TableName.ToUpper())
								continue;

							if(objPkTbl.Rows[j][3].ToString().ToUpper() != dbci.ColumnName.ToUpper())
								continue;

							primarykey = true;
							counter ++;
						}
						catch
						{
						}
					}

					dbci.Primarykey		= primarykey;
					// A column counts as identity when it matches exactly one primary key row and
					// is at ordinal position 1. A first column named ID that is the key qualifies,
					// and a key in any later position does not.
					dbci.Identity		= ( (counter==1) && objTbl.Rows[i]["ORDINAL_POSITION"].ToString() == "1");

					// For Norwegian, the display title turns letter pairs into the native letters,
					// e.g. "Kaaroe" becomes "Kårø".
					if(table.ParentEditor.Language == LanguageType.Norwegian)
						dbci.Title = dbci.Title.Replace("oe","ø").Replace("aa","å").Replace("ae","æ");

					if(table.ColumnsSettings.GetIndex(dbci.ColumnName) < 0)
					{
						string dataType = dbci.DataType.ToLower();
						Columns.Column newColumn = Columns.Column.CreateColumnFromType(dataType, dbci.ColumnName, table.ParentEditor);
						table.ColumnsSettings.Add(newColumn);
					}

					table.ColumnsSettings[dbci.ColumnName].LoadDataBaseColumnInformation(dbci);
				}
			}
		}

		#endregion

		#region Wheres

		/// <summary>
		/// ORs a LIKE '%term%' test over columns that are in the database, searchable, shown in
		/// lists and not encrypted, since encrypted text holds cipher text. A foreign key column is
		/// matched through its referenced table's ValueColumn. Example for Name and City with o'k:
		/// ( T.[Name] LIKE '%o''k%' OR T.[City] LIKE '%o''k%' ).
		/// </summary>
		private string BuildSearchString(string Search, Table table)
		{
			if(Search == null || Search == "")
				return "";
			else
			{
				bool isFirst = true;

				string where = "";
				for(int i=0; i<table.ColumnsSettings.Count; i++)
				{
					Columns.Column col = table.ColumnsSettings[i];
					if(col == null)
						continue;

					if(!col.IsInDB)
						continue;

					if(!col.Searchable)
						continue;

					if(col is ProEdit2.Columns.Varchar && ((ProEdit2.Columns.Varchar)col).EncryptionKey != null)
						continue;

					if(col.Visible == Visibility.Edit || col.Visible == Visibility.None)
						continue;

					if(isFirst)
					{
						where += "(";
						isFirst = false;
					}
					else
						where += " OR ";

					if(col is ProEdit2.Columns.Foreignkey)
					{
						ProEdit2.Columns.Foreignkey fk = (ProEdit2.Columns.Foreignkey)col;
						where += "(" + table.TableName + ".[" + fk.Name + "] IN (SELECT " + fk.Table.ColumnsSettings.GetPrimarykey().Name + " FROM " + fk.Table.TableName + " WHERE [" + fk.ValueColumn + "] LIKE '%" + Search.Replace("'" , "''") + "%') )";
					}
					else
						where += " " + table.TableName + ".[" + col.Name + "] LIKE '%" + Search.Replace("'" , "''") + "%' ";
				}
				where += isFirst ? " 1=0 " : " ) ";

				return where;
			}
		}

		/// <summary>The key values go into values, in the order of the ? marks.</summary>
		private string BuildWhere(Table table, System.Collections.ArrayList values)
		{
			// Conditions are AND-ed in insertion order. When the editor's default table has a
			// CurrentID, only the key condition applies and the list filters are skipped.
			System.Collections.Specialized.NameValueCollection whereClause = new System.Collections.Specialized.NameValueCollection();

			if(table == table.ParentEditor.DefaultTable)
			{
				if(table.ParentEditor.CurrentID != null)
				{
					whereClause.Add("GETCURRENT",	this.BuildPKWhere(table , table.ParentEditor.CurrentID, values));
				}
				else
				{
					string search 		= table.Search;
					if(search != null && search != "")
						whereClause.Add("SEARCHSTRING" ,	this.BuildSearchString(search, table));

					if(table.ParentEditor.Where != "")
						whereClause.Add("EDITORWHERE" ,	"(" + table.ParentEditor.Where + ")");

					// For a child editor, this finds the first foreign key column that points to
					// the required editor's table. Rows are then limited to its current ID, bound
					// as a parameter. The search and where strings are inlined text, so values
					// matches the ? marks.
					if(table.ParentEditor.RequiredProEdit != null)
					{
						string keyColumn = null;
						for(int i=0;i<table.ColumnsSettings.Count;i++)
						{
							if(keyColumn != null)
								continue;
							if(!(table.ColumnsSettings[i] is ProEdit2.Columns.Foreignkey))
								continue;
							if(((ProEdit2.Columns.Foreignkey)table.ColumnsSettings[i]).Table.TableName.ToUpper() != table.ParentEditor.RequiredProEdit.DefaultTable.TableName.ToUpper())
								continue;
							keyColumn = table.ColumnsSettings[i].Name;
						}
						if(keyColumn == null)
							table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NorequiredEditor"),true);

						values.Add(table.ParentEditor.RequiredProEdit.CurrentID);
						whereClause.Add("REQUIREDEDITOR" ,	"[" + table.TableName + "].[" + keyColumn + "] = ?");
					}

				}
			}

			// The table's own Where applies to every table except the default table while it is
			// loading one record.
			if(table.Where != "" && (table != table.ParentEditor.DefaultTable || table.ParentEditor.CurrentID == null))
				whereClause.Add("TABLEWHERE" ,	"(" + table.Where + ")");

			string strWhere = "";
			if(whereClause.Count != 0)
			{
				strWhere = " WHERE ";
				
				for(int i=0;i<whereClause.Count;i++)
				{
					if(i != 0)
						strWhere += " AND ";

					strWhere +=  whereClause[i];
				}
			}

			return strWhere;
		}

		#endregion

		#region Data Retrevial

		/// <summary>
		/// Adds a single blank row. Each column starts at its configured value or else the database
		/// default, with OldValue set equal, so the row starts unchanged.
		/// </summary>
		public override void GetEmptyData(Table table)
		{
			Row row 			= new Row(table);
			
			for(int i=0;i<table.ColumnsSettings.Count;i++)
			{
				Columns.Column col = table.ColumnsSettings[i].CreateColumn();
				table.ColumnsSettings[i].CopyTo(col);
				col.Row	= row;

				if(col.Value != null)
					col._OldValue = col.Value;
				else
				{
					col._OldValue = col.DBDefaultValue;
					col.Value = col.DBDefaultValue;
				}
				row.Columns.Add(col);								
			}

			table.Rows.Add(row);

			// A new child row is linked to the parent editor's current record through
			// RequiredEditorLinkColumn.
			if(table.ParentEditor.RequiredProEdit != null)
				((ProEdit2.Columns.Foreignkey)row.Columns[table.ParentEditor.RequiredEditorLinkColumn]).ValueID = table.ParentEditor.RequiredProEdit.CurrentID;
		}


		public override void GetData(Table table)
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();
			string strWhere = this.BuildWhere(table, values);

			string Select = "";
			if(table.ParentEditor.PageLength != 0)
				if(table.ParentEditor.TreeParentID == null || table != table.ParentEditor.DefaultTable)
				{
					// Paging fetches TOP PageLength*PageNumber rows and later skips the earlier
					// pages on the client. With PageLength 20 and PageNumber 3, TOP 60 is selected
					// and 40 rows are skipped, leaving rows 41–60. No TOP is used for page 0 or
					// for a single-record load.
					int numberOfRecords = table.ParentEditor.PageLength * table.ParentEditor.PageNumber;
					if(table.ParentEditor.CurrentID == null && table == table.ParentEditor.DefaultTable && table.ParentEditor.PageNumber != 0)
						Select = " TOP " + numberOfRecords + " ";
				}

			string selectJoins 		= "";
			string selectLefts 		= "";
			int numOfLeftJoins		= 0;
			if(table == table.ParentEditor.DefaultTable)
			{
				for(int i=0;i<table.ColumnsSettings.Count;i++)
				{

					if(!(table.ColumnsSettings[i] is ProEdit2.Columns.Foreignkey))
						continue;
				
					ProEdit2.Columns.Foreignkey fk = (ProEdit2.Columns.Foreignkey)table.ColumnsSettings[i];

					if(fk.Table == null)
						table.ParentEditor.Errors.Add("Foreignkey parameters missing or incorrect.");
					else
						if(fk.Table.ColumnsSettings.GetPrimarykey() == null)
							table.ParentEditor.Errors.Add("Foreignkey table (" + fk.TableName + ") does not contain any primarykeys.");
						else
					{
						try
						{
							// The referenced table's display column is selected under the alias
							// _fk_<name>_text and read back below as the foreign key's text.
							selectLefts			+= ", [" + fk.Table.TableName + "].[" + fk.ValueColumn + "] AS [_fk_" + fk.Name + "_text] ";
							selectJoins			+= " LEFT OUTER JOIN ";
							selectJoins			+= "["  + fk.Table.TableName + "] ";
							selectJoins			+= "ON [" + table.TableName + "].[" + fk.Name + "] = " ;
							selectJoins			+= "[" + fk.Table.TableName + "].[";
							selectJoins			+= fk.Table.ColumnsSettings.GetPrimarykey().Name + "])";
						}
						catch
						{
							throw new Exception(fk.Table.ColumnsSettings.GetPrimarykey().Name);
						}
						numOfLeftJoins ++;
					}
				}
			}

			string columnsSQL		= "";

			for(int i=0;i<table.ColumnsSettings.Count;i++)
			{
				if(!table.ColumnsSettings[i].IsInDB)
					continue;

				// Primary keys are always selected. Other columns are selected only if LoadFromDB
				// is set and ShouldShow is true, unless the editor loads all columns.
				if(!table.ParentEditor.LoadAllColumnsFromDB && !table.ColumnsSettings[i].Primarykey )
				{
					if(!table.ColumnsSettings[i].LoadFromDB)
						continue;
					if(table.ColumnsSettings[i].LoadFromDB && (!table.ColumnsSettings[i].ShouldShow()))
						continue;
				}

				string column = "[" + table.TableName + "].[" + table.ColumnsSettings[i].Name + "]";
				if(columnsSQL != "")
					columnsSQL += ", ";
				columnsSQL	+= column;
			}

			// One "(" is prepended per join, and each join ends with ")". This gives FROM ((T LEFT
			// OUTER JOIN A ON …) LEFT OUTER JOIN B ON …), the nesting Access SQL requires for more
			// than one join.
			string selectStatement = "SELECT " + Select + " " + columnsSQL + " " + selectLefts + " FROM " + "".PadLeft(numOfLeftJoins, '(') + "[" + table.TableName + "] " + selectJoins;			
			selectStatement += " " + strWhere;
			if(table != table.ParentEditor.DefaultTable || table.ParentEditor.CurrentID == null)
				if(table.OrderBy != null)
					if(table.OrderBy != "")
							selectStatement 	+= " ORDER BY " + table.OrderBy;
	
			table.ParentEditor.DebugString += "<b>Access.GetData</b> - " + selectStatement + "<br>";

			Query myReader;
			try
			{
				myReader = AccessQuery.ExecuteReader(selectStatement, table.ConnectionString, values.ToArray());
			}
			catch
			{
				// On failure the SQL text itself is recorded as the error and no rows are added.
				table.ParentEditor.Errors.Add(selectStatement, true);
				return;
			}

			if(table.ParentEditor.TreeParentID == null)
				if(table == table.ParentEditor.DefaultTable)
					if(table.ParentEditor.PageLength > 0)
						if(table.ParentEditor.PageNumber > 1)
							if(table.ParentEditor.Mode == Modes.List)
								for(int i=0;i<(table.ParentEditor.PageNumber-1)*table.ParentEditor.PageLength;i++)
									myReader.Read();

			while(myReader.Read())
			{
				Row row = new Row(table);

				for(int i=0;i<table.ColumnsSettings.Count;i++)
				{
					// Each row gets its own copy of every setting. Columns not in the database are
					// added but never read.
					Columns.Column col = table.ColumnsSettings[i].Duplicate();
					table.ColumnsSettings[i].CopyTo(col);
					col.Row	= row;
					
					if(col.Value != null)
						col._OldValue = col.Value;
					else
					{
						col._OldValue = null; 
						col.Value = null; 
					}

					row.Columns.Add(col);

					if(!table.ColumnsSettings[i].IsInDB)
						continue;

					try
					{
						if(!myReader.IsDBNull(table.ColumnsSettings[i].Name)) 
						{
							// Values pass through the column's OnLoadFromDatabase hook and are
							// trimmed. Encrypted varchars are then decrypted.
							col._OldValue = col.OnLoadFromDatabase(myReader[table.ColumnsSettings[i].Name].ToString()).Trim();
							col.Value = col._OldValue;

							if(col is ProEdit2.Columns.Varchar && ((ProEdit2.Columns.Varchar)col).EncryptionKey != null)
							{
								col._OldValue	= Security.Decrypt(col._OldValue, ((ProEdit2.Columns.Varchar)col).EncryptionKey);
								col.Value		= col._OldValue;
							}

							if(col is ProEdit2.Columns.Foreignkey)
							{
								((ProEdit2.Columns.Foreignkey)col)._OldValueID		= myReader[table.ColumnsSettings[i].Name].ToString();
								((ProEdit2.Columns.Foreignkey)col).ValueID			= myReader[table.ColumnsSettings[i].Name].ToString();

								// For a foreign key, ValueID keeps the raw key while Value and
								// OldValue show the joined display text.
								col._OldValue	= myReader["_fk_" + col.Name + "_text"].ToString();
								col.Value		= col.OldValue;
							}
						}
					}
					catch (Exception ex)
					{
						table.ParentEditor.Errors.Add(ex.Message, true);
					}
				}

				table.Rows.Add(row);
			}

			// A missing record in Edit mode produces the localized not-found message.
			if(table.Rows.Count == 0)
				if(table == table.ParentEditor.DefaultTable)
					if(table.ParentEditor.Mode == Modes.Edit)
						table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NoRecord"));

			myReader.Close();
		}

		#endregion
	}
	
	/// <summary>
	/// Carries one schema row's facts from LoadColumns into a column's
	/// LoadDataBaseColumnInformation. MaxSize and DefaultValue stay as text taken from the rowset.
	/// </summary>
	internal class DataBaseColumnInformation
	{
		internal string		DataType;
		internal string		ColumnName;
		internal string		Title;
		internal bool		IsInDB			= true;
		internal int		Priority;
		internal string		MaxSize;
		internal bool		CanNull			= false;
		internal string		DefaultValue;
		internal bool		Primarykey		= false;
		internal bool		Identity		= false;
	}
}
