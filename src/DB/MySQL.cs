/*
 * Builds MySQL statements as text for the editor's tables: it reads the table schema, counts and
 * loads rows, and writes updates, inserts and deletes. Rows are identified by a key string from
 * Row.GetPrimarykeysUpdateValues, which stores commas inside values as doubled commas;
 * BuildPKWhere turns that string back into a WHERE condition. BuildWhere merges the
 * current-record, search, editor, required-editor and table filters, and both RecordCount and
 * GetData use it, so the count matches the loaded rows. LoadColumns fills ColumnsSettings, and the
 * other methods then iterate it. Most failures go to the editor's Errors and DebugString and are
 * not thrown.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Collections.Specialized;
using ProEdit2;
using ProEdit2.Columns;
using ProEdit2.Util;
using ProEdit2.Collections;
using MySqlConnector;


namespace ProEdit2.DB
{
	/// <summary>
	/// Summary description for MySQL.
	/// </summary>
	public class MySQL : Interface
	{
		/// <summary>
		/// Doubles backslashes and then single quotes, so a value can sit inside a quoted literal.
		/// For example, a'b\c becomes a''b\\c. A null value is returned as null.
		/// </summary>
		private static string EscapeValue(string value)
		{
			if(value == null)
				return null;
			return value.Replace("\\","\\\\").Replace("'","''");
		}

		/// <summary>
		/// Numeric text and the word NULL (in any case) stay bare unless addApostroph is set;
		/// everything else is quoted and escaped. With addApostroph false, "42" gives 42 and "null"
		/// gives null; "abc" gives 'abc'. A null value gives '' because concatenating null adds
		/// nothing.
		/// </summary>
		private static string FormatKeyValue(string value, bool addApostroph)
		{
			if(!addApostroph && value != null && (IsNumeric(value) || value.ToUpper() == "NULL"))
				return value;
			return "'" + EscapeValue(value) + "'";
		}

		/// <summary>
		/// Accepts an optional leading minus followed by digits with at most one dot. "12.5" and
		/// "-7" pass. "1.2.3" fails at the second dot, and "" and "-" fail because no characters
		/// follow the start position.
		/// </summary>
		private static bool IsNumeric(string value)
		{
			int start = (value.Length > 0 && value[0] == '-') ? 1 : 0;
			if(start >= value.Length)
				return false;
			bool dot = false;
			for(int i = start; i < value.Length; i++)
			{
				char c = value[i];
				if(c == '.' && !dot)
				{
					dot = true;
					continue;
				}
				if(c < '0' || c > '9')
					return false;
			}
			return true;
		}

		/// <summary>
		/// Decodes a key string into a condition. A single value becomes a table-qualified equality
		/// on the one primary key. Several values are paired with the primary keys by position and
		/// joined with AND, without the table prefix.
		/// </summary>
		private string BuildPKWhere(Table table, string columnIDs)
		{
			string[] columnIDsArray;
			ColumnCollection pks;
			string tmp;
			int pkCounter;
			string pkValue;

			try
			{
				//Vi fjerner ",," med join før vi splitter opp i primærnøkler.
				columnIDs = columnIDs.Replace(",,","\b");
				// If no separating comma is left after the ",," pairs are masked, the string holds
				// one key. Example: "a,,b" becomes "a\bb", and restoring the comma yields the
				// literal 'a,b'.
				if(columnIDs.IndexOf(",") < 1)
				{
					return table.TableName + "." + table.ColumnsSettings.GetPrimarykey().Name + " = " + FormatKeyValue(columnIDs.Replace("\b",","), table.ColumnsSettings.GetPrimarykey().AddApostroph);
				}

				// Må finne ut av primærnøklene 
				columnIDsArray = columnIDs.Split(",".ToCharArray());
				pks = table.ColumnsSettings.GetPrimarykeys();
				tmp = "";

				// Only as many values as there are primary keys are used. With keys id and code
				// and the string "5,x", the result is id = 5 AND code = 'x'. Fewer values than
				// keys throws and lands in the catch below.
				for(pkCounter = 0; pkCounter < pks.Count; pkCounter++)
				{
					if(tmp != "")
						tmp += " AND ";

					// Restores the escaped commas and turns the [emptystring] marker from Row back
					// into an empty value before formatting.
					pkValue = FormatKeyValue(columnIDsArray[pkCounter].Replace("\b",",").Replace("[emptystring]",""), pks[pkCounter].AddApostroph);
					tmp += "" + pks[pkCounter].Name + " = " + pkValue;
				}

				return tmp;
			}
			catch(Exception ex)
			{
				// On failure the details go to DebugString and "???" is returned. That text is not
				// a valid condition, so the statement built around it fails when executed rather
				// than here.
				string debugStr = "";

				debugStr += ex.ToString() + "   -   ";
				debugStr += ex.Message + "   -   ";
				debugStr += columnIDs + "   -   ";
				debugStr += table.ColumnsSettings.GetPrimarykeys().Count.ToString() + "   -   ";

				table.ParentEditor.DebugString =  table.ParentEditor.DebugString + "Failed to build primary key where statement: " + debugStr + "<br>";

				return "???";
			}
		}


		/// <summary>
		/// Runs in two passes. First, each column gets event args that its own OnUpdateInsert and
		/// then the editor's BeforeUpdateInsert may change. Columns not stored in the database and
		/// identity columns are marked Ignore, and Resume is set if any column remains. Second, the
		/// SET list is built from the args that survive. On success ColumnID is refreshed so the
		/// caller can find the row again.
		/// </summary>
		public override bool UpdateColumn(ref string ColumnID, Row row)
		{
			MySqlConnection conn = (MySqlConnection)MySqlQuery.Connect(row.ParentTable.ConnectionString);
			MySqlCommand cmd = new MySqlCommand();
			cmd.Connection = conn;
			bool isIdentity = false;

			ColumnUpdateInsertEventArgsCollection columnUpdateInsertEventargs = new ColumnUpdateInsertEventArgsCollection();
			columnUpdateInsertEventargs._Update = true;
			columnUpdateInsertEventargs.CurrentID = ColumnID;
			for(int counter = 0; counter < row.Columns.Count; counter++)
			{
				ColumnUpdateInsertEventArgs columnUpdateInsertEventarg = new ColumnUpdateInsertEventArgs();
				columnUpdateInsertEventarg.Name = row.Columns[counter].Name;
				columnUpdateInsertEventarg.Update = true;
				columnUpdateInsertEventarg.Column = row.Columns[counter];
				columnUpdateInsertEventarg.Value = row.Columns[counter].Value;
				columnUpdateInsertEventarg.OldValue = row.Columns[counter].OldValue;
				row.Columns[counter].OnUpdateInsert(columnUpdateInsertEventarg);

				if(!row.Columns[counter].IsInDB)
					columnUpdateInsertEventarg.Ignore = true;
				if(row.Columns[counter].Identity)
				{
					columnUpdateInsertEventarg.Ignore = true;
					isIdentity = true;
				}

				if(!columnUpdateInsertEventarg.Ignore)
					columnUpdateInsertEventargs.Resume = true;

				columnUpdateInsertEventargs.Add(columnUpdateInsertEventarg);
			}
			row.ParentTable.ParentEditor.BeforeUpdateInsert(columnUpdateInsertEventargs);
			if(!columnUpdateInsertEventargs.Resume)
				return false;
			
			string sqlstring = "";

			try
			{
				// Braces in the key condition are doubled so that String.Format below leaves them
				// literal and fills only {0} with the SET list.
				sqlstring = "UPDATE " + row.ParentTable.TableName + " SET {0} WHERE " + this.BuildPKWhere(row.ParentTable, ColumnID).Replace("{","{{").Replace("}","}}");

				//BYTES
				StringBuilder tmp = new StringBuilder();
				for(int counter = 0; counter < row.Columns.Count; counter++)
				{
					// The args are looked up by column name, so this relies on each column name
					// being unique in the row.
					ColumnUpdateInsertEventArgs columnUpdateInsertEventarg = columnUpdateInsertEventargs[row.Columns[counter].Name];
					if(columnUpdateInsertEventarg.Ignore)
						continue;
				
					// A column with a null Value and no Parameter is skipped, so it keeps its
					// stored value. The counter makes each parameter name unique, for example
					// @value3 or @image3.
					if(columnUpdateInsertEventarg.Value != null)
					{
						string quote = "'";
						if(!columnUpdateInsertEventarg.AddApostroph)
							quote = "";
						tmp.Append("" + row.Columns[counter].Name + " = " + ValueOrParameter(cmd, "@value" + counter.ToString(), columnUpdateInsertEventarg, quote + EscapeValue(columnUpdateInsertEventarg.Value) + quote));
						tmp.Append(",");
					}
					else if(columnUpdateInsertEventarg.Parameter != null)
					{
						tmp.Append("" + row.Columns[counter].Name + " = @image" + counter.ToString());
						tmp.Append(",");
									
						cmd.Parameters.Add("@image" + counter.ToString(), MySqlDbType.Blob);
						System.IO.BinaryReader br = (System.IO.BinaryReader)columnUpdateInsertEventarg.Parameter;
						cmd.Parameters["@image" + counter.ToString()].Value = br.ReadBytes((int)br.BaseStream.Length);
					}
				}
				// If every column was skipped, no statement is run, yet the call reports success
				// with the current key values.
				if(tmp.Length == 0)
				{
					ColumnID = row.GetPrimarykeysUpdateValues();
					return true;
				}
				// Drops the trailing comma left by the loop.
				tmp.Length = tmp.Length - 1;
				sqlstring = String.Format(sqlstring, tmp);

				row.ParentTable.ParentEditor.DebugString += "<b>MySQL.UpdateColumn</b> - " + sqlstring + "<br>";
				cmd.CommandText = sqlstring;
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
			}
			catch(Exception ex)
			{
				// On failure the SQL, the key and the exception are traced, the connection is
				// closed and the error is recorded. The call returns false and ColumnID is left
				// unchanged.
				row.ParentTable.ParentEditor.Page.Trace.Warn(sqlstring);
				row.ParentTable.ParentEditor.Page.Trace.Warn(ColumnID + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(row.Columns.Count + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(ex.ToString() + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(ex.Message + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(ex.Source + "<hr>");
				
				conn.Close();
				row.ParentTable.ParentEditor.Errors.Add(ex.Message, true);
				return false;
			}

			// With an identity column the caller's ColumnID is kept, because identity columns
			// never enter the SET list. Otherwise the key is rebuilt from the current values, so
			// an edited key is followed.
			if(!isIdentity)
				ColumnID = row.GetPrimarykeysUpdateValues();

			return true;
		}

		/// <summary>
		/// Follows the same two-pass event scheme as UpdateColumn, with CurrentID null. The new
		/// row's key is returned through columnID: the generated identity value, or else the
		/// current key values.
		/// </summary>
		public override bool InsertColumn(ref string columnID, Row row)
		{
			MySqlCommand cmd = new MySqlCommand();
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();


			bool isIdentity = false;
			ColumnUpdateInsertEventArgsCollection columnUpdateInsertEventargs = new ColumnUpdateInsertEventArgsCollection();
			columnUpdateInsertEventargs._Insert = true;
			columnUpdateInsertEventargs.CurrentID = null;
			for(int counter = 0; counter < row.Columns.Count; counter++)
			{
				ColumnUpdateInsertEventArgs columnUpdateInsertEventarg = new ColumnUpdateInsertEventArgs();
				columnUpdateInsertEventarg.Name = row.Columns[counter].Name;
				columnUpdateInsertEventarg.Insert = true;
				columnUpdateInsertEventarg.Column = row.Columns[counter];
				columnUpdateInsertEventarg.Value = row.Columns[counter].Value;
				columnUpdateInsertEventarg.OldValue = row.Columns[counter].OldValue;
				row.Columns[counter].OnUpdateInsert(columnUpdateInsertEventarg);
				if(!row.Columns[counter].IsInDB)
					columnUpdateInsertEventarg.Ignore = true;
				if(row.Columns[counter].Identity)
				{
					columnUpdateInsertEventarg.Ignore = true;
					isIdentity = true;
				}
				columnUpdateInsertEventargs.Add(columnUpdateInsertEventarg);
				if(!columnUpdateInsertEventarg.Ignore)
					columnUpdateInsertEventargs.Resume = true;
			}
			
			row.ParentTable.ParentEditor.BeforeUpdateInsert(columnUpdateInsertEventargs);
			if(!columnUpdateInsertEventargs.Resume)
				return false;
			
			string sqlstring = "";


			StringBuilder columnName = new StringBuilder();
			StringBuilder value = new StringBuilder();

			for(int counter = 0; counter < row.Columns.Count; counter++)
			{
				ColumnUpdateInsertEventArgs columnUpdateInsertEventarg = columnUpdateInsertEventargs[row.Columns[counter].Name];
				if(columnUpdateInsertEventarg.Ignore)
					continue;
				if(columnUpdateInsertEventarg.Value != null)
				{
					string quote = "'";
					if(!columnUpdateInsertEventarg.AddApostroph)
						quote = "";
					columnName.Append("" + row.Columns[counter].Name + "");
					columnName.Append(",");
					value.Append(ValueOrParameter(cmd, "@value" + counter.ToString(), columnUpdateInsertEventarg, quote + EscapeValue(columnUpdateInsertEventarg.Value) + quote));
					value.Append(",");
				}
				else if(columnUpdateInsertEventarg.Parameter != null)
				{
					columnName.Append("" + row.Columns[counter].Name + "");
					columnName.Append(",");
					value.Append("@image" + counter.ToString());
					value.Append(",");

					cmd.Parameters.Add("@image" + counter.ToString(), MySqlDbType.Blob);
					System.IO.BinaryReader br = (System.IO.BinaryReader)columnUpdateInsertEventarg.Parameter;
					cmd.Parameters["@image" + counter.ToString()].Value = br.ReadBytes((int)br.BaseStream.Length);
				}
			}
			// The trailing commas are trimmed only when some column was added. With none, the
			// statement becomes INSERT INTO t() VALUES();.
			if(columnName.Length > 0)
			{
				columnName.Length = columnName.Length - 1;
				value.Length = value.Length - 1;
			}
			sqlstring = "INSERT INTO " + row.ParentTable.TableName + "({0}) VALUES({1});";
			string resultValue= "0";
			sqlstring = String.Format(sqlstring,columnName.ToString(),value.ToString());

            row.ParentTable.ParentEditor.DebugString += "<b>MySQL.InsertColumn</b> - " + sqlstring + "<br>";

			try
			{
				MySqlConnection conn = (MySqlConnection)MySqlQuery.Connect(row.ParentTable.ConnectionString);
				cmd.Connection = conn;
				cmd.CommandText = sqlstring;
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				// The identity is read on the same open connection right after the insert, because
				// MySQL tracks the last generated id per session.
				if(isIdentity)
				{
					cmd = new MySqlCommand("SELECT @@IDENTITY;", conn);
					resultValue = cmd.ExecuteScalar().ToString();
				}
				cmd.Connection.Close();
			}
			catch(Exception ex)
			{
				// The connection is null when Connect threw before it was assigned, hence the
				// check.
				if(cmd.Connection != null)
					cmd.Connection.Close();
				row.ParentTable.ParentEditor.Errors.Add(ex.Message, true);
				return false;
			}

			if(!isIdentity)
				resultValue = row.GetPrimarykeysUpdateValues();

			columnID = resultValue;
			
			return true;
		}

		/// <summary>
		/// Deletes by the decoded key; errors are recorded rather than thrown.
		/// </summary>
		public override void DeleteColumn(Table table, string columnID)
		{
			string querystring = "DELETE FROM " + table.TableName + " WHERE " + this.BuildPKWhere(table, columnID);

			table.ParentEditor.DebugString += "<b>MySQL.DeleteColumn</b> - " + querystring + "<br>";

			try
			{
				MySqlQuery.ExecuteNonQuery(querystring, table.ConnectionString);
			}
			catch(Exception ex)
			{
				table.ParentEditor.Errors.Add(ex.Message, false);
			}
		}


		public override void GetSchema(Table table, bool getForeignKeys)
		{
			table.ParentEditor.Page.Trace.Warn("GetSchema(\"" + table.TableName + "\")");
			// Columns are loaded first, because LoadForeignKeys converts already known columns
			// into foreign key columns.
			this.LoadColumns(table);
			if(getForeignKeys)
				this.LoadForeignKeys(table);
		}

		public override int RecordCount(Table table)
		{
			string        constraint = this.BuildWhere(table);
			// Uses the same filter as GetData without the joins; this works because foreign key
			// searches use subqueries instead of join aliases. On failure the count stays 0.
			string           tmpcmd = "SELECT COUNT(1) FROM " + table.TableName + "" + constraint;
			int                cnt  = 0;

			table.ParentEditor.DebugString += "<b>MySQL.RecordCount</b> - " + tmpcmd + "<br>";

		
			try
			{
				cnt = int.Parse(MySqlQuery.ExecuteScalar(tmpcmd, table.ConnectionString).ToString());
			}
			catch
			{
				table.ParentEditor.Errors.Add("Failed to retrieve number of records from the database.", true);
				table.ParentEditor.DebugString += "Failed to get recordcount: " + tmpcmd + "<br>";
			}

			return cnt;
		}

		/// <summary>
		/// Reads the table definition from the second field of SHOW CREATE TABLE and splits it on
		/// commas. Only pieces that start with CONSTRAINT and contain both FOREIGN KEY and
		/// REFERENCES are used.
		/// </summary>
		private void LoadForeignKeys(Table table)
		{
			table.ParentEditor.Page.Trace.Warn("LoadForeignKeys()");
			string querystring = "SHOW CREATE TABLE " + table.TableName;
			Query dr = MySqlQuery.ExecuteReader(querystring, table.ConnectionString);
			dr.Read();
			string constraint = dr[1].ToString();
			dr.Close();

			string [] constraints = constraint.Split(",".ToCharArray());
			foreach(string cstr in constraints)
			{
				string c = cstr.Trim();
				if(!c.StartsWith("CONSTRAINT") || c.IndexOf("FOREIGN KEY") < 1 || c.IndexOf("REFERENCES") < 1)
					continue;

				// Keeps the text after FOREIGN KEY, for example (`caseid`) REFERENCES `cases`
				// (`caseid`). Splitting on spaces then gives the local column, the keyword, the
				// foreign table and the foreign column; backticks and parentheses are stripped
				// from each.
				c = c.Substring(c.IndexOf("FOREIGN KEY") + ("FOREIGN KEY").Length).Trim();
				
				string [] temp = c.Split(" ".ToCharArray());
				//temp[0] = "caseid)"
				//temp[1] = "REFERENCES"
				//temp[2] = "cases("
				//temp[3] = "caseid)"
				string column = temp[0].Replace("`","").Replace(")","").Replace("(","");
				
				//temp[2] = "cases("
				string foreignTable = temp[2].Replace("`","").Replace(")","").Replace("(","");
				
				//temp[3] = "caseid)"
				string foreignColumn = temp[3].Replace("`","").Replace(")","").Replace("(","");
				
				ProEdit2.Columns.Foreignkey fk = new ProEdit2.Columns.Foreignkey(column, table.ParentEditor);
	
				// A column already known is replaced by a Foreignkey copy of itself. Searchable
				// and Sortable default to true unless they were set explicitly. An unknown column
				// is added as a new Foreignkey.
				if(table.ColumnsSettings.GetIndex(column) >= 0)
				{
					ProEdit2.Columns.Column currentColumn = table.ColumnsSettings[column];
					table.ColumnsSettings[column] = currentColumn.CopyTo(fk);
					if(!table.ColumnsSettings[column]._SearchableSet)
						table.ColumnsSettings[column]._Searchable = true;
					if(!table.ColumnsSettings[column]._SortableSet)
						table.ColumnsSettings[column]._Sortable = true;

				}
				else
				{
					table.ColumnsSettings.Add(fk);
					fk.Name = column;
				}

				// Points the foreign key at the referenced table, using this table's connection
				// string.
				if(fk._Table == null)
					fk.Table = new Table(table.ParentEditor);
				fk.ConnectionString = table.ConnectionString;
				fk.TableName = foreignTable;
				fk.SaveValueToViewState = true;
			}
		}

		/// <summary>
		/// Reads SHOW COLUMNS, whose fields are used by position: 0 name, 1 type, 2 null flag, 3
		/// key, 4 default, 5 extra.
		/// </summary>
		private void LoadColumns(Table table)
		{
			if(table.TableName == null || table.TableName == "")
			{
				table.ParentEditor.Errors.Add("Tablename not specified.");
				return;
			}

			table.ParentEditor.Page.Trace.Warn("LoadColumns()");
			
			int  priority = 10;

			table.ParentEditor.DebugString += "<b>MySQL.LoadColumns</b><br>";
			Query dr = MySqlQuery.ExecuteReader("SHOW Columns FROM " + table.TableName + ";", table.ConnectionString);
			
			while(dr.Read())
			{
				DataBaseColumnInformation DBCInfo = new DataBaseColumnInformation();
				DBCInfo.ColumnName = dr[0].ToString();
				// Splits the type at "(": varchar(255) gives varchar and 255, and int(11) unsigned
				// gives int and "11 unsigned". A type without parentheses, such as text, throws on
				// index 1; the empty catch leaves MaxSize unset.
				DBCInfo.DataType   = dr[1].ToString().Split("(".ToCharArray())[0];
				DBCInfo.IsInDB     = true;
				try
				{
					DBCInfo.MaxSize  = dr[1].ToString().Split("(".ToCharArray())[1].Replace(")","");
				}
				catch
				{
					;
				}

				DBCInfo.CanNull = dr[2].ToString().ToUpper() == "YES" || dr[2].ToString().ToUpper() == "TRUE";
				// Priorities follow column order in steps of ten: 10, 20, 30 and so on.
				DBCInfo.Priority = priority;

				priority += 10;
				DBCInfo.DefaultValue = this.RemoveParanthesis(dr[4].ToString());
				DBCInfo.Title     = DBCInfo.ColumnName;
				DBCInfo.Primarykey = dr[3].ToString().ToUpper() == "PRI";

				DBCInfo.Identity = dr[5].ToString().ToLower().IndexOf("auto_increment") >= 0;
				
				// For Norwegian, letter pairs in the title become the Norwegian letters; for
				// example, a column named foer gets the title før.
				if(table.ParentEditor.Language == LanguageType.Norwegian)
					DBCInfo.Title     = DBCInfo.Title.Replace("oe","ø").Replace("aa","å").Replace("ae","æ");

				// A column already configured keeps its settings object and only receives the
				// database information. An unknown column is created from its lower-cased type
				// name.
				if(table.ColumnsSettings.GetIndex(DBCInfo.ColumnName) == -1)
				{
					string dataType = DBCInfo.DataType.ToLower();
					Column column = Column.CreateColumnFromType(dataType, DBCInfo.ColumnName, table.ParentEditor);
					table.ColumnsSettings.Add(column);
				}

				table.ColumnsSettings[DBCInfo.ColumnName].LoadDataBaseColumnInformation(DBCInfo);
			}
			dr.Close();
		}

		/// <summary>
		/// Returns one parenthesised OR group of LIKE tests, one per qualifying column, using the
		/// escaped search term. Foreign keys are matched through a subquery on the referenced
		/// table's ValueColumn, so their display text is searched, not the stored id.
		/// </summary>
		private string BuildSearchString(string Search, Table table)
		{
			if(Search == null || Search=="")
				return "";
			Search = EscapeValue(Search);
			bool firstColumn = true;
			string result = "";

			for(int counter=0; counter < table.ColumnsSettings.Count; counter++)
			{
				ProEdit2.Columns.Column column = table.ColumnsSettings[counter];
				if(column == null)
					continue;

				//Hvis det ikke lagres info i kolonnen skal det ikke kunne søkes i det.
				if(!column.IsInDB)
					continue;

				//Hvis kolonnen ikke skal søkes i skal den ikke tas med.
				if(!column.Searchable)
					continue;

				//Søk på Varchar som er encryptet skal ikke gjøres.
				if(column is ProEdit2.Columns.Varchar && ((ProEdit2.Columns.Varchar)column).EncryptionKey != null)
					continue;

				//Hvis kolonnen ikke skal redigeres innebærer det som regel at detter er verdier som genereres på serversiden.
				//Skal ikke søkes i disse.
				if(column.Visible == Visibility.Edit || column.Visible == Visibility.None)
					continue;

				//Denne må sammenliknes på ID når select kjøres, og ikke på kolonnens reelle verdi.
				if(column is ProEdit2.Columns.Foreignkey)
				{
					ProEdit2.Columns.Foreignkey fk = (ProEdit2.Columns.Foreignkey)column;
					
					if(firstColumn)
					{
						result += "(";
						firstColumn = false;
					}
					else
						result += " OR ";

					result += "(" + table.TableName + "." + fk.Name + 
						" IN (SELECT " + fk.Table.ColumnsSettings.GetPrimarykey().Name + 
						" FROM " + fk.Table.TableName + 
						" WHERE " + fk.ValueColumn + 
						" LIKE '%" + Search + "%') )";
				}
				else
				{
					if(firstColumn)
					{
						result += "(";
						firstColumn = false;
					}
					else
						result += " OR ";

					result += " " + table.TableName + "." + column.Name + " LIKE '%" + Search + "%' ";
				}
			}
			// With no qualifying column the result is 1=0, so a search then matches no rows
			// instead of all of them.
			result += firstColumn ? " 1=0 " : " ) ";
			return result;
		}

		/// <summary>
		/// Collects conditions under distinct keys and joins them with AND in the order they were
		/// added. Each key is used once, so the collection never merges values.
		/// </summary>
		private string BuildWhere(Table table)
		{
			NameValueCollection result = new NameValueCollection();

			if(table == table.ParentEditor.DefaultTable)
			{
				// When a current record is set on the default table, its key is the only
				// condition. The table Where below is skipped in that case too.
				if(table.ParentEditor.CurrentID != null)
				{
					result.Add("GETCURRENT",BuildPKWhere(table, table.ParentEditor.CurrentID));
				}
				else
				{
					string search = table.Search;
					if(search != null && search != "")
						result.Add("SEARCHSTRING",this.BuildSearchString(search, table));

					if(table.ParentEditor.Where != "")
						result.Add("EDITORWHERE","(" + table.ParentEditor.Where + ")");

					if(table.ParentEditor.RequiredProEdit != null)
					{
						string colName = null;
						// Finds the first foreign key column whose referenced table has the same
						// name as the required editor's default table, ignoring case. Once a match
						// is found, the remaining iterations do nothing.
						for(int counter = 0; counter < table.ColumnsSettings.Count; counter++)
						{
							if(colName != null)
								continue;

							if(!(table.ColumnsSettings[counter] is Foreignkey))
								continue;

							if(((Foreignkey)table.ColumnsSettings[counter]).Table.TableName.ToUpper() != table.ParentEditor.RequiredProEdit.DefaultTable.TableName.ToUpper())
								continue;

							colName = table.ColumnsSettings[counter].Name;
						}
						if(colName == null)
							table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NorequiredEditor"), true);

						bool addApostroph = table.ParentEditor.RequiredProEdit.DefaultTable.ColumnsSettings.GetPrimarykey().AddApostroph;

						// Links rows to the required editor's current record. The key is formatted
						// according to that editor's primary key AddApostroph setting.
						result.Add("REQUIREDEDITOR",("" + table.TableName + "." + colName + " = " + FormatKeyValue(table.ParentEditor.RequiredProEdit.CurrentID, addApostroph)));
					}
				}
			}

			if(table.Where != "" && (table != table.ParentEditor.DefaultTable || table.ParentEditor.CurrentID == null))
				result.Add("TABLEWHERE","(" + table.Where + ")");

			string constraint = "";
			// Returns an empty string when there are no conditions, so callers can append the
			// result unchanged. Otherwise the result is " WHERE a AND b".
			if(result.Count != 0)
			{
				constraint = " WHERE ";
				for(int counter = 0; counter < result.Count;counter++)
				{
					if(counter != 0)
						constraint += " AND ";
					constraint += result[counter];
				}
			}
			return constraint;
		}

		/// <summary>
		/// Builds one blank row from the column settings. Columns without a preset value start at
		/// the database default, and both OldValue and Value are set so the row begins unchanged.
		/// </summary>
		public override void GetEmptyData(Table table)
		{
			Row row = new Row(table);

			//Må kopiere inn columns fra settings.
			for(int counter = 0; counter < table.ColumnsSettings.Count; counter++)
			{
				ProEdit2.Columns.Column column = table.ColumnsSettings[counter].CreateColumn();
				table.ColumnsSettings[counter].CopyTo(column);
				column.Row = row;
				if(column.Value != null)
					column._OldValue = column.Value;
				else
				{
					column._OldValue = column.DBDefaultValue;
					column.Value = column.DBDefaultValue;
				}
				row.Columns.Add(column);
			}

			table.Rows.Add(row);
			
			// In a child editor, the linking foreign key is pre-filled with the required editor's
			// CurrentID.
			if(table.ParentEditor.RequiredProEdit != null)
				((Foreignkey)row.Columns[table.ParentEditor.RequiredEditorLinkColumn]).ValueID = table.ParentEditor.RequiredProEdit.CurrentID;

			return;
		}

		public override void GetData(Table table)
		{
			string        constraint = this.BuildWhere(table);
			string        limit      = "";

			// LIMIT covers every row up to the end of the requested page. For example, page length
			// 20 on page 3 gives LIMIT 60. The first 40 of those rows are then read past below,
			// leaving rows 41 to 60.
			if(table.ParentEditor.PageLength != 0)
			if(table.ParentEditor.TreeParentID == null || table != table.ParentEditor.DefaultTable)
			{
				int Max = table.ParentEditor.PageLength * table.ParentEditor.PageNumber;
				if(table.ParentEditor.CurrentID == null && table == table.ParentEditor.DefaultTable && table.ParentEditor.PageNumber != 0)
					limit = " LIMIT " + Max + " ";//(Limit is like "Limit 10 offset 10"
			}
			string        foreignkeys = "";
			string        joins      = "";

			// For the default table, each foreign key gets a LEFT OUTER JOIN under an alias made
			// from its settings index and table name. Two keys that reference the same table
			// therefore get distinct aliases, and rows with a null or unmatched key are kept. The
			// joined display text is selected as _fk_<name>_text and read back further down. A
			// failure here is thrown, not recorded.
			if(table == table.ParentEditor.DefaultTable)
			{
				for(int counter = 0; counter < table.ColumnsSettings.Count; counter++)
				{
					if(!(table.ColumnsSettings[counter] is ProEdit2.Columns.Foreignkey))
						continue;
					ProEdit2.Columns.Foreignkey f = (ProEdit2.Columns.Foreignkey)table.ColumnsSettings[counter];
					try
					{
						foreignkeys += ", _pk" + counter + "_" + f.Table.TableName + "." + f.ValueColumn + " AS _fk_" + f.Name + "_text ";
						joins += " LEFT OUTER JOIN " + f.Table.TableName + " as _pk" + counter + "_" + f.Table.TableName + " "; 
						joins += "ON " + table.TableName + ".";
						joins += "" + f.Name + " = _pk" + counter + "_" + f.Table.TableName + ".";
						joins +=  "" + f.Table.ColumnsSettings.GetPrimarykey().Name + "";
					}
					catch
					{
						throw new Exception(f.Table.ColumnsSettings.GetPrimarykey().Name);
					}
				}
			}

			string columns = "";

			// Column names carry the table name because the joined tables may have the same column
			// names. Columns not stored in the database are skipped. Unless the editor loads all
			// columns, a non-key column must also be shown. LoadFromDB is required for every
			// column, keys included.
			for(int counter = 0; counter < table.ColumnsSettings.Count; counter++)
			{
				if(!table.ColumnsSettings[counter].IsInDB)
					continue;

				if(!table.ParentEditor.LoadAllColumnsFromDB && !table.ColumnsSettings[counter].Primarykey)
				{
					if(!table.ColumnsSettings[counter].LoadFromDB)
						continue;
					if(table.ColumnsSettings[counter].LoadFromDB && (!table.ColumnsSettings[counter].ShouldShow()))
						continue;
				}

				if(!table.ColumnsSettings[counter].LoadFromDB)
					continue;

				string name = "" + table.TableName + "." + table.ColumnsSettings[counter].Name + "";

				if(columns != "")
					columns += ", ";
				columns += name;
			}

			string cmdString = "SELECT " + columns + " " + foreignkeys + " FROM " + table.TableName + " " + joins;
			cmdString += " " + constraint;

			// ORDER BY is left out when a single current record is loaded. Square brackets are
			// stripped, so [name] DESC becomes name DESC.
			if(table != table.ParentEditor.DefaultTable || table.ParentEditor.CurrentID == null)
				if(table.OrderBy != null && table.OrderBy != "")
					cmdString += " ORDER BY " + table.OrderBy.Replace("[","").Replace("]","");

			cmdString += limit;
			
			table.ParentEditor.DebugString += "<b>MySQL.GetData</b> - " + cmdString + "<br>";
			cmdString = cmdString.Trim() + ";";

			// If the query fails, the SQL and the exception are recorded and the table gets no
			// rows.
			Query dr = null;
			try
			{
				dr = MySqlQuery.ExecuteReader(cmdString, table.ConnectionString);
			}
			catch(Exception ex)
			{
				table.ParentEditor.Errors.Add(cmdString, true);
				table.ParentEditor.Errors.Add(ex.ToString(), true);
				table.ParentEditor.Page.Trace.Warn("ERROR!!!");
				return;
			}
			
			if(table.ParentEditor.TreeParentID == null)
			if(table == table.ParentEditor.DefaultTable)
			if(table.ParentEditor.PageLength > 0)
			if(table.ParentEditor.PageNumber > 1)
			if(table.ParentEditor.Mode == Modes.List)
				for(int counter = 0; counter < (table.ParentEditor.PageNumber - 1) * table.ParentEditor.PageLength; counter++)
					dr.Read();

			// Every settings column is copied into each row, even the ones not loaded, so
			// row.Columns keeps the same order as ColumnsSettings. A preset value becomes both
			// OldValue and Value; otherwise both start as null. A database NULL leaves that
			// starting value in place.
			while(dr.Read())
			{
				Row row = new Row(table);

				for(int innerCounter = 0; innerCounter < table.ColumnsSettings.Count; innerCounter++)
				{
					ProEdit2.Columns.Column column = table.ColumnsSettings[innerCounter].Duplicate();
					table.ColumnsSettings[innerCounter].CopyTo(column);
					column.Row = row;
					if(column.Value != null)
						column._OldValue = column.Value;
					else
					{
						column._OldValue = null;
						column.Value = null;
					}
					
					row.Columns.Add(column);

					if(!(table.ColumnsSettings[innerCounter].LoadFromDB))
						continue;
					if(!(table.ColumnsSettings[innerCounter].IsInDB))
						continue;

					try
					{
						if(!(dr.IsDBNull(table.ColumnsSettings[innerCounter].Name)))
						{
							// The loaded text goes through the column's OnLoadFromDatabase and is
							// trimmed. Encrypted varchars are decrypted with their key. A foreign
							// key keeps the raw id in ValueID and _OldValueID and shows the joined
							// display text as its value.
							column._OldValue = column.OnLoadFromDatabase(dr[table.ColumnsSettings[innerCounter].Name].ToString()).Trim();
							column.Value = column._OldValue;
							if(column is ProEdit2.Columns.Varchar && ((ProEdit2.Columns.Varchar)column).EncryptionKey != null)
							{
								column._OldValue = Security.Decrypt(column._OldValue,((ProEdit2.Columns.Varchar)column).EncryptionKey);
								column.Value = column._OldValue;
							}
						
							if(column is ProEdit2.Columns.Foreignkey)
							{
								((ProEdit2.Columns.Foreignkey)column)._OldValueID = column.Value;
								((ProEdit2.Columns.Foreignkey)column).ValueID = column.Value;
								column._OldValue = dr["_fk_" + column.Name + "_text"].ToString(); 
								column.Value = column.OldValue;
							}
						}
					}
					catch(Exception ex)
					{
						table.ParentEditor.Errors.Add(ex.Message, true);

					}
				}

				table.Rows.Add(row);
			}

			// In edit mode, an empty result on the default table means the requested record was
			// not found, and an error is added.
			if(table.Rows.Count == 0 && table == table.ParentEditor.DefaultTable && table.ParentEditor.Mode == Modes.Edit)
			{
				table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NoRecord"));
			}
			dr.Close();
		}
	}
}
