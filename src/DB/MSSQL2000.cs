/*
 * Reads and writes rows of a SQL Server table for an editor, building each SQL statement as text
 * from the table's column settings. GetSchema fills those settings from INFORMATION_SCHEMA and the
 * system foreign-key tables. GetData then builds its SELECT through CreateQueryList, BuildWhere,
 * BuildSearchString and BuildPKWhere, and turns each result row into a Row of copied columns.
 * UpdateColumn and InsertColumn first let every column and then the editor adjust or cancel the
 * write through shared event arguments. Each step appends its SQL to the editor's DebugString, and
 * schema, count and data loading stop once Errors.CriticalCount is nonzero.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using ProEdit2.Columns;
using System.Diagnostics;
using System.Text;
using System.Data.SqlClient;
using ProEdit2.Collections;

namespace ProEdit2.DB
{
	/// <summary>
	/// MSSQL2000
	/// </summary>
	public class MSSQL2000 : Interface
	{
		/// <summary>
		/// Turns a key string into a WHERE condition on the primary key. A doubled comma stands for
		/// a literal comma and is swapped for a backspace placeholder before splitting, so "a,,b,3"
		/// becomes the values "a,b" and "3" for the first and second key columns. A string with no
		/// comma, or one starting with a comma, is compared against the single key from
		/// GetPrimarykey. Otherwise the parts are matched by position to GetPrimarykeys and joined
		/// with AND, and "[emptystring]" stands for an empty value.
		/// </summary>
		private string BuildPKWhere(Table table, string columnIDs)
		{
			try
			{
				columnIDs = columnIDs.Replace(",,", "\b");
				if (columnIDs.IndexOf(",") < 1)
					return "[" + table.TableName + "].[" + table.ColumnsSettings.GetPrimarykey().Name + "] = '" + columnIDs.Replace("\b", ",").Replace("'", "''") + "'";
				string[] ids = columnIDs.Split(',');
				ColumnCollection pks = table.ColumnsSettings.GetPrimarykeys();
				string ret = "";
				for (int i = 0; i < pks.Count; i++)
				{
					if (ret != "")
						ret += " AND ";
					// Fewer parts than key columns makes ids[i] throw, which lands in the catch
					// below; extra parts are ignored.
					ret += "[" + pks[i].Name + "] = '" + ids[i].Replace("\b", ",").Replace("[emptystring]", "").Replace("'", "''") + "'";
				}
				return ret;
			}
			catch (Exception e)
			{
				// On any failure the details go to DebugString and "???" is returned, so the
				// statement that embeds it is rejected by the server.
				string err = "";
				err += e.ToString() + "   -   ";
				err += e.Message + "   -   ";
				err += columnIDs + "   -   ";
				err += table.ColumnsSettings.GetPrimarykeys().Count.ToString() + "   -   ";
				table.ParentEditor.DebugString += "Failed to build primary key where statement: " + err + "<br>";
				return "???";
			}
		}


		/// <summary>
		/// Writes a row back with an UPDATE keyed by ColumnID. When the row has no identity column,
		/// ColumnID is replaced on success by the row's current key values from
		/// GetPrimarykeysUpdateValues. Returns false when every column is ignored or cancelled, or
		/// when the statement fails.
		/// </summary>
		public override bool UpdateColumn(ref string ColumnID, Row row)
		{
			SqlConnection cn = new SqlConnection(row.ParentTable.ConnectionString);
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = cn;
			bool hasIdent = false;
			ColumnUpdateInsertEventArgsCollection upinargs = new ColumnUpdateInsertEventArgsCollection();
			upinargs._Update = true;
			upinargs.CurrentID = ColumnID;
			// Each column gets event arguments with its new and old value. OnUpdateInsert runs
			// before the IsInDB and Identity checks, so a handler cannot put a non-database or
			// identity column into the SET list. Resume becomes true once any column is still to
			// be written.
			for (int i = 0; i < row.Columns.Count; i++)
			{
				ColumnUpdateInsertEventArgs c = new ColumnUpdateInsertEventArgs();
				c.Name = row.Columns[i].Name;
				c.Update = true;
				c.Column = row.Columns[i];
				c.Value = row.Columns[i].Value;
				c.OldValue = row.Columns[i].OldValue;
				row.Columns[i].OnUpdateInsert(c);
				if (!row.Columns[i].IsInDB)
					c.Ignore = true;
				if (row.Columns[i].Identity)
				{
					c.Ignore = true;
					hasIdent = true;
				}
				if (!c.Ignore)
					upinargs.Resume = true;
				upinargs.Add(c);
			}
			// The editor sees all arguments together and may change values or clear Resume; a
			// false Resume ends the update before any connection is opened.
			row.ParentTable.ParentEditor.BeforeUpdateInsert(upinargs);
			if (!upinargs.Resume)
				return false;
			string query = "";
			try
			{
				// The key condition has its braces doubled because the whole string is later
				// passed to string.Format, and a brace inside a key value would otherwise be read
				// as format text.
				query = "UPDATE [" + row.ParentTable.TableName + "] SET {0} WHERE " + this.BuildPKWhere(row.ParentTable, ColumnID).Replace("{", "{{").Replace("}", "}}");
				System.Text.StringBuilder columnsSQL = new System.Text.StringBuilder();
				for (int i = 0; i < row.Columns.Count; i++)
				{
					ColumnUpdateInsertEventArgs c = upinargs[row.Columns[i].Name];
					if (c.Ignore)
						continue;
					// A textual value has its apostrophes doubled and is quoted, unless
					// AddApostroph is false. That literal is handed to ValueOrParameter together
					// with a parameter name indexed by column position, and whatever it returns
					// goes after the equals sign.
					if (c.Value != null)
					{
						string app = "'";
						if (!c.AddApostroph)
							app = "";
						columnsSQL.Append("[" + row.Columns[i].Name + "] = " + ValueOrParameter(cmd, "@value" + i.ToString(), c, app + c.Value.Replace("'","''") + app));
						columnsSQL.Append(",");
					}
					else if (c.Parameter != null)
					{
						// A null value with a Parameter is binary data: the BinaryReader is read
						// for as many bytes as its stream's length, and the result goes into an
						// Image parameter.
						columnsSQL.Append("[" + row.Columns[i].Name + "] = @image" + i.ToString());
						columnsSQL.Append(",");
						cmd.Parameters.Add("@image" + i.ToString(), SqlDbType.Image);
						BinaryReader br = (BinaryReader)c.Parameter;
						cmd.Parameters["@image" + i.ToString()].Value = br.ReadBytes((int)br.BaseStream.Length);
					}
				}
				// When nothing is left to set, no statement is run and the call still succeeds
				// with the refreshed key.
				if (columnsSQL.Length == 0)
				{
					ColumnID = row.GetPrimarykeysUpdateValues();
					return true;
				}
				// Drops the trailing comma left by the loop.
				columnsSQL.Length -= 1;
				query = string.Format(query, columnsSQL);
				row.ParentTable.ParentEditor.DebugString += "<b>MSSQL2000.UpdateColumn</b> - " + query + "<br>";
				cmd.CommandText = query;
				cmd.Connection.Open();
				cmd.ExecuteNonQuery();
				cmd.Connection.Close();
			}
			catch (Exception e)
			{
				// The failing query, key and exception go to the page trace, the connection is
				// closed and the error is added to Errors with the flag true; ColumnID keeps its
				// old value.
				row.ParentTable.ParentEditor.Page.Trace.Warn(query);
				row.ParentTable.ParentEditor.Page.Trace.Warn(ColumnID + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(row.Columns.Count.ToString() + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(e.ToString() + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(e.Message + "<hr>");
				row.ParentTable.ParentEditor.Page.Trace.Warn(e.Source + "<hr>");
				cn.Close();
				row.ParentTable.ParentEditor.Errors.Add(e.Message, true);
				return false;
			}
			// ColumnID is refreshed from the row only when there is no identity column; with one,
			// the caller's key is kept.
			if (!hasIdent)
			{
				ColumnID = row.GetPrimarykeysUpdateValues();
				return true;
			}
			return true;
		}

		/// <summary>
		/// Adds a row with an INSERT and on success sets columnID to the new key. That key is the
		/// SCOPE_IDENTITY value when an identity column exists, otherwise the row's primary key
		/// values. The event handling matches UpdateColumn, except that CurrentID is null and the
		/// arguments carry Insert instead of Update.
		/// </summary>
		public override bool InsertColumn(ref string columnID, Row row)
		{
			SqlCommand cmd = new SqlCommand();
			cmd.CommandType = CommandType.Text;
			cmd.Parameters.Clear();
			bool hasIdent = false;
			ColumnUpdateInsertEventArgsCollection upinargs = new ColumnUpdateInsertEventArgsCollection();
			upinargs._Insert = true;
			upinargs.CurrentID = null;
			for (int i = 0; i < row.Columns.Count; i++)
			{
				ColumnUpdateInsertEventArgs c = new ColumnUpdateInsertEventArgs();
				c.Name = row.Columns[i].Name;
				c.Insert = true;
				c.Column = row.Columns[i];
				c.Value = row.Columns[i].Value;
				c.OldValue = row.Columns[i].OldValue;
				row.Columns[i].OnUpdateInsert(c);
				if(!row.Columns[i].IsInDB)
					c.Ignore = true;
				if (row.Columns[i].Identity)
				{
					c.Ignore = true;
					hasIdent = true;
				}
				upinargs.Add(c);
				if (!c.Ignore)
					upinargs.Resume = true;
			}
			row.ParentTable.ParentEditor.BeforeUpdateInsert(upinargs);
			if (!upinargs.Resume)
				return false;
			string query = "";
			System.Text.StringBuilder colList = new System.Text.StringBuilder();
			System.Text.StringBuilder valList = new System.Text.StringBuilder();
			// Builds the column and value lists in step, so the nth name pairs with the nth value;
			// binary values use @image parameters as in UpdateColumn.
			for (int i = 0; i < row.Columns.Count; i++)
			{
				ColumnUpdateInsertEventArgs c = upinargs[row.Columns[i].Name];
				if (c.Ignore)
					continue;
				if (c.Value != null)
				{
					string app = "'";
					if (!c.AddApostroph)
						app = "";
					colList.Append("[" + row.Columns[i].Name + "]");
					colList.Append(",");
					valList.Append(ValueOrParameter(cmd, "@value" + i.ToString(), c, app + c.Value.Replace("'", "''") + app));
					valList.Append(",");
				}
				else if (c.Parameter != null)
				{
					colList.Append("[" + row.Columns[i].Name + "]");
					colList.Append(",");
					valList.Append("@image" + i.ToString());
					valList.Append(",");
					cmd.Parameters.Add("@image" + i.ToString(), SqlDbType.Image);
					BinaryReader br = (BinaryReader)c.Parameter;
					cmd.Parameters["@image" + i.ToString()].Value = br.ReadBytes((int)br.BaseStream.Length);
				}
			}
			// Trailing commas are removed only when something was appended, so empty builders are
			// never shortened below zero.
			if (colList.Length > 0)
			{
				colList.Length -= 1;
				valList.Length -= 1;
			}
			if(hasIdent)
				query += "SET NOCOUNT OFF ";
			// With an identity column, SELECT SCOPE_IDENTITY() runs in the same batch, so
			// ExecuteScalar returns the identity generated by this insert, e.g. "17", which
			// becomes columnID.
			query = "INSERT INTO [" + row.ParentTable.TableName + "]({0}) VALUES({1})";
			if(hasIdent)
				query += " SELECT SCOPE_IDENTITY() SET NOCOUNT ON";
			string ret = "0";
			query = string.Format(query, colList.ToString(), valList.ToString());
			row.ParentTable.ParentEditor.DebugString += "<b>MSSQL2000.InsertColumn</b> - " + query + "<br>";
			try
			{
				SqlConnection cn = new SqlConnection(row.ParentTable.ConnectionString);
				cmd.Connection = cn;
				cmd.CommandText = query;
				cmd.Connection.Open();
				if (hasIdent)
					ret = cmd.ExecuteScalar().ToString();
				else
					cmd.ExecuteNonQuery();
				cmd.Connection.Close();
			}
			catch (Exception e)
			{
				// On failure the connection is closed if one was set, the error is recorded with
				// the flag true, and columnID is left unchanged.
				if (cmd.Connection != null)
					cmd.Connection.Close();
				row.ParentTable.ParentEditor.Errors.Add(e.Message, true);
				return false;
			}
			if (!hasIdent)
				ret = row.GetPrimarykeysUpdateValues();
			columnID = ret;
			return true;
		}

		/// <summary>
		/// Deletes the rows matching the key string. A failure is only added to Errors with the
		/// flag false, and the method returns nothing either way.
		/// </summary>
		public override void DeleteColumn(Table table, string columnID)
		{
			string query = "DELETE [" + table.TableName + "] WHERE " + this.BuildPKWhere(table, columnID);
			table.ParentEditor.DebugString += "<b>MSSQL2000.DeleteColumn</b> - " + query + "<br>";
			try
			{
				MSSqlQuery.ExecuteNonQuery(query, table.ConnectionString);
			}
			catch (Exception e)
			{
				table.ParentEditor.Errors.Add(e.Message, false);
			}
		}

		/// <summary>
		/// A table with its own QueryList skips schema loading entirely. Foreign keys load only
		/// when the caller asks for them and Errors.CriticalCount is still zero after the columns
		/// load.
		/// </summary>
		public override void GetSchema(Table table, bool getForeignKeys)
		{
			if (table.QueryList != null)
				return;
			table.ParentEditor.Page.Trace.Warn("GetSchema(\"" + table.TableName + "\")") ;
			LoadColumns(table);
			if (table.ParentEditor.Errors.CriticalCount == 0)
			{
                if (getForeignKeys)
                    LoadForeignKeys(table);
			}
		}

		/// <summary>
		/// Counts the rows selected by BuildWhere, the same filter CreateQueryList uses. Returns 0
		/// when a critical error already exists or when the query fails.
		/// </summary>
		public override int RecordCount(Table table)
		{
			if (table.ParentEditor.Errors.CriticalCount != 0)
				return 0;
			string where = BuildWhere(table);
			string query = "SELECT COUNT(1) FROM [" + table.TableName + "]" + where;
			int ret = 0;
			try
			{
                ret = int.Parse(MSSqlQuery.ExecuteScalar(query, table.ConnectionString).ToString()) ;
				table.ParentEditor.DebugString += "<b>MSSQL2000.RecordCount</b> - " + query + "<br>";
			}
			catch
			{
				table.ParentEditor.Errors.Add("Failed to retrieve number of records from the database.", true);
				table.ParentEditor.DebugString += "Failed to get recordcount: " + query + "<br>";
			}
			return ret;
		}

		/// <summary>
		/// Lists each foreign-key column of the table together with the table it references, by
		/// joining sysforeignkeys to syscolumns and sysobjects on both sides of the key.
		/// </summary>
		private void LoadForeignKeys(Table table)
		{
			if (table.ParentEditor.Errors.CriticalCount != 0)
				return;
			table.ParentEditor.Page.Trace.Warn("LoadForeignKeys()");
			string query = @"";
			query += "SELECT SO1.name AS Tab,  ";
      			query += "       SC1.name AS Col,  ";
                                query += "       SO2.name AS RefTab,  ";
                                query += "       SC2.name AS RefCol,  ";
                                query += "       FO.name AS FKName ";
                                query += "FROM dbo.sysforeignkeys FK   ";     
                                query += "INNER JOIN dbo.syscolumns SC1 ON FK.fkeyid = SC1.id  ";
                                query += "                              AND FK.fkey = SC1.colid  ";
                                query += "INNER JOIN dbo.syscolumns SC2 ON FK.rkeyid = SC2.id  ";
                                query += "                              AND FK.rkey = SC2.colid  ";
                                query += "INNER JOIN dbo.sysobjects SO1 ON FK.fkeyid = SO1.id  ";
                                query += "INNER JOIN dbo.sysobjects SO2 ON FK.rkeyid = SO2.id  ";
                                query += "INNER JOIN dbo.sysobjects FO ON FK.constid = FO.id ";
                                query += "WHERE SO1.Name = '" + table.TableName + "'";
			table.ParentEditor.DebugString += "<b>MSSQL2000.LoadForeignKeys</b> - " + query + "<br>";
			Query q = MSSqlQuery.ExecuteReader(query, table.ConnectionString);
			while (q.Read())
			{
				// An existing setting for the column is replaced by a Foreignkey that copies it,
				// so configured options survive. Searchable and Sortable turn on unless they were
				// set explicitly. A column with no setting is added as a new Foreignkey.
				Foreignkey c = new Foreignkey(q["Col"].ToString(), table.ParentEditor);
				if (table.ColumnsSettings.GetIndex(q["Col"].ToString()) != -1)
				{
					Column c2 = table.ColumnsSettings[q["Col"].ToString()];
					table.ColumnsSettings[q["Col"].ToString()] = c2.CopyTo(c);
					if (!table.ColumnsSettings[q["Col"].ToString()]._SearchableSet)
						table.ColumnsSettings[q["Col"].ToString()]._Searchable = true;
					if (!table.ColumnsSettings[q["Col"].ToString()]._SortableSet)
						table.ColumnsSettings[q["Col"].ToString()]._Sortable = true;
				}
				else
				{
					table.ColumnsSettings.Add(c);
					c.Name = q["Col"].ToString();
				}
				// A fresh Table is created only when the key has none; the column's TableName is
				// set to the referenced table on the same connection string, and its value is kept
				// in view state.
				if(c._Table == null)
					c.Table = new Table(table.ParentEditor);
				c.ConnectionString = table.ConnectionString;
				c.TableName = q["reftab"].ToString();
				c.SaveValueToViewState = true;
			}
			q.Close();
		}
		/// <summary>
		/// Reads each column's type, nullability, length, default, primary-key flag and identity
		/// flag from INFORMATION_SCHEMA.columns in ordinal order.
		/// </summary>
		private void LoadColumns(Table table)
		{
			table.ParentEditor.Page.Trace.Warn("LoadColumns()");
			string query = @"";

			query += "SELECT COLUMN_NAME,DATA_TYPE,IS_NULLABLE,CHARACTER_MAXIMUM_LENGTH,TABLE_NAME, COLUMN_DEFAULT, ";
			query += "( ";
			// The PK subquery counts index key entries for this column under the status conditions
			// shown; a count of exactly 1 marks the column as a primary key.
			query += "select count(syscolumns.name) from syscolumns,sysindexkeys, sysindexes where ";
			query += "sysindexkeys.id = (select top 1 id from sysobjects where name = INFORMATION_SCHEMA.columns.TABLE_NAME) ";
			query += "and syscolumns.id = sysindexkeys.id  ";
			query += "and sysindexkeys.id = sysindexes.id ";
			query += "and sysindexkeys.indid = sysindexes.indid  ";
			query += "and (sysindexes.status & (64 | 8388608)) = 0 ";
			query += "and sysindexkeys.colid = syscolumns.colid ";
			query += "and convert(bit,(sysindexes.status & 0x800)/0x800) = 1 ";
			query += "and syscolumns.name=INFORMATION_SCHEMA.columns.COLUMN_NAME ";
			query += ") as PK, ";
			query += "(SELECT COLUMNPROPERTY( OBJECT_ID('" + table.TableName + "'),COLUMN_NAME,'IsIdentity')) as Ident ";
			query += "FROM INFORMATION_SCHEMA.columns ";
			query += "WHERE TABLE_NAME = '" + table.TableName + "' ";
			query += "ORDER BY Ordinal_Position ";
			// Priorities step by ten, so the columns get 10, 20, 30 in table order.
			int priority = 10;
			table.ParentEditor.DebugString += "<b>MSSQL2000.LoadColumns</b> - " + query + "<br>";
			Query dr = null;
			try
			{
				dr = MSSqlQuery.ExecuteReader(query, table.ConnectionString);
				while (dr.Read())
				{
					DataBaseColumnInformation info = new DataBaseColumnInformation();

					info.ColumnName = dr["COLUMN_NAME"].ToString();
					info.DataType = dr["DATA_TYPE"].ToString().ToLower();
					info.IsInDB = true;
					info.MaxSize = dr["CHARACTER_MAXIMUM_LENGTH"].ToString();
					info.CanNull = (dr["IS_NULLABLE"].ToString() == "YES");
					info.Priority = priority;
					priority += 10;
					info.DefaultValue = RemoveParanthesis(dr["COLUMN_DEFAULT"].ToString());
					info.Title = info.ColumnName;
					info.Primarykey = (dr["PK"].ToString() == "1");
					info.Identity = (dr["Ident"].ToString() == "1");
					// For Norwegian, letter pairs in the title become Norwegian letters, so a
					// column named "aapen" is titled "åpen"; the column name itself is unchanged.
					if (table.ParentEditor.Language == LanguageType.Norwegian)
						info.Title = info.Title.Replace("oe", "ø").Replace("aa", "å").Replace("ae", "æ");
					// A column with no existing setting gets one created from its lower-cased data
					// type. Every column, new or configured, then receives the database
					// information.
					if (table.ColumnsSettings.GetIndex(info.ColumnName) == -1)
					{
						string datatyp = info.DataType.ToLower();
						Column col = Column.CreateColumnFromType(datatyp, info.ColumnName, table.ParentEditor);
						table.ColumnsSettings.Add(col);
					}
					table.ColumnsSettings[info.ColumnName].LoadDataBaseColumnInformation(info);
				}
			}
			catch(Exception e)
			{
				// Any failure adds one critical error and stops reading; the reader is closed
				// afterwards if it was opened.
				table.ParentEditor.Errors.Add("Could not load table schema.", true);
				table.ParentEditor.DebugString += "Could not load table schema: " + e.ToString() + "<br>";
			}
			if (dr != null)
				dr.Close();
		}
		/// <summary>
		/// Builds an OR of LIKE '%text%' tests over columns that are in the database, searchable,
		/// not encrypted, and whose Visible is neither Edit nor None. Apostrophes in the text are
		/// doubled first, so "O'Neil" is searched as "O''Neil".
		/// </summary>
		private string BuildSearchString(string Search, Table table)
		{
			if (Search == null || Search == "")
				return "";
			Search = Search.Replace("'", "''");
			bool first = true;
			string where = "";
			for (int i = 0; i < table.ColumnsSettings.Count; i++)
			{	
				ProEdit2.Columns.Column c = table.ColumnsSettings[i];
				if (c == null)
					continue;
				if (!c.IsInDB)
					continue;
				if (!c.Searchable)
					continue;
				if (c is ProEdit2.Columns.Varchar)
					if (((Varchar)c).EncryptionKey != null)
						continue;
				if (c.Visible != Visibility.Edit && c.Visible != Visibility.None)
				{
					if (first)
					{
						where += "(";
						first = false;
					}
					else
						where += " OR ";
					// A foreign key is matched through its display text: its value must be among
					// the primary keys of referenced rows whose ValueColumn matches the search.
					if (c is ProEdit2.Columns.Foreignkey)
					{
						Foreignkey fk = (Foreignkey)c;
						where += @"(" + table.TableName + ".[" + fk.Name + "] IN (SELECT " + fk.Table.ColumnsSettings.GetPrimarykey().Name + " FROM " + fk.Table.TableName + " WHERE [" + fk.ValueColumn + "] LIKE '%" + Search + "%') )";
					}
					else
						where += @" " + table.TableName + ".[" + c.Name + "] LIKE '%" + Search + "%' ";
				}
			}
			where += first ? " 1=0 " : " ) ";
			// With no qualifying column the text is " 1=0 ", so the search matches no rows rather
			// than every row.
			return where;
		}
		/// <summary>
		/// Collects the conditions for a table and joins them with AND after " WHERE ", or returns
		/// an empty string when there are none. On the editor's default table, a CurrentID limits
		/// the query to that record and replaces the search, editor Where and required-editor
		/// conditions, as well as the table's own Where.
		/// </summary>
		private string BuildWhere(Table table)
		{
			System.Collections.Specialized.NameValueCollection wheres = new System.Collections.Specialized.NameValueCollection();
			bool getCurrent = false;
			if (table == table.ParentEditor.DefaultTable)
			{
				if (table.ParentEditor.CurrentID != null)
				{
					wheres.Add("GETCURRENT", BuildPKWhere(table, table.ParentEditor.CurrentID));
					getCurrent = true;
				}
				else
				{
					string search = table.Search;
					if (search != null && search != "")
						wheres.Add("SEARCHSTRING", BuildSearchString(search, table));
					if (table.ParentEditor.Where != "")
						wheres.Add("EDITORWHERE", "(" + table.ParentEditor.Where + ")");
					// When a required editor is linked, the first foreign key pointing at its
					// default table (names compared case-insensitively) restricts rows to that
					// editor's current record. The continue on a found columnid keeps the first
					// match, and an error is recorded when no such column exists.
					if (table.ParentEditor.RequiredProEdit != null)
					{
						string columnid = null;
						for (int i = 0; i < table.ColumnsSettings.Count; i++)
						{
							if (columnid != null)
								continue;
							if (!(table.ColumnsSettings[i] is Foreignkey))
								continue;
							if (((Foreignkey)table.ColumnsSettings[i]).Table.TableName.ToUpper() != table.ParentEditor.RequiredProEdit.DefaultTable.TableName.ToUpper())
								continue;
							columnid = table.ColumnsSettings[i].Name;
						}
						if (columnid == null)
							table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NorequiredEditor"), true);
						string requiredID = table.ParentEditor.RequiredProEdit.CurrentID;
						if (requiredID != null)
							requiredID = requiredID.Replace("'", "''");
						wheres.Add("REQUIREDEDITOR", "[" + table.TableName + "].[" + columnid + "] = '" + requiredID + "'");
					}
				}
			}
			// The table's own Where is added in every case except a current-record lookup.
			if (!getCurrent && table.Where != "")
				wheres.Add("TABLEWHERE", "(" + table.Where + ")");
			string w = "";
			if (wheres.Count != 0)
			{
				w = " WHERE ";
				for (int i = 0; i < wheres.Count; i++)
				{
					if (i != 0)
						w += " AND ";
					w += wheres[i];
				}
			}
			return w;
		}

		/// <summary>
		/// Adds one row built from copies of the column settings. A column without a preset value
		/// takes its database default as both value and old value. With a required editor, the link
		/// column's ValueID is set to that editor's current record.
		/// </summary>
		public override void GetEmptyData(Table table)
		{
			Row r = new Row(table);
			for (int i = 0; i < table.ColumnsSettings.Count; i++)
			{
				Column c = table.ColumnsSettings[i].CreateColumn();
				table.ColumnsSettings[i].CopyTo(c);

				c.Row = r;
				if (c.Value != null)
					c._OldValue = c.Value;
				else
				{
					c._OldValue = c.DBDefaultValue;
					c.Value = c.DBDefaultValue;
				}
				r.Columns.Add(c);
			}
			table.Rows.Add(r);
			if (table.ParentEditor.RequiredProEdit != null)
				((Foreignkey)r.Columns[table.ParentEditor.RequiredEditorLinkColumn]).ValueID = table.ParentEditor.RequiredProEdit.CurrentID;
		}

		/// <summary>
		/// Builds the SELECT for GetData from the chosen columns, one joined display column per
		/// foreign key, the BuildWhere filter and the table's ORDER BY.
		/// </summary>
		internal string CreateQueryList(Table table)
		{
			string where = BuildWhere(table);
			string top = "";
			int amount = 0;
			// Paging fetches every row up to the end of the requested page, and GetData skips the
			// earlier ones. With PageLength 20 and PageNumber 3, TOP 60 is selected and the first
			// 40 rows are read past. TOP is added only on the default table without a current
			// record and with a nonzero PageNumber.
			if (table.ParentEditor.PageLength != 0)
				if (table.ParentEditor.TreeParentID == null || table != table.ParentEditor.DefaultTable)
				{
					amount = table.ParentEditor.PageLength * table.ParentEditor.PageNumber;
					if (table.ParentEditor.CurrentID == null && table == table.ParentEditor.DefaultTable && table.ParentEditor.PageNumber != 0)
						top = " TOP " + amount + " ";
				}
			string fks = "";
			string fksql = "";
			// Each foreign key on the default table is left-joined to its table under an alias
			// carrying the loop index, so two keys to the same table get separate aliases. Its
			// ValueColumn comes back as _fk_NAME_text, which GetData reads as the display text.
			if (table == table.ParentEditor.DefaultTable)
			{
				int count = 0;
				for (int i = 0; i < table.ColumnsSettings.Count; i++)
				{
					if (!(table.ColumnsSettings[i] is Foreignkey))
						continue;
					Foreignkey fk = ((Foreignkey)table.ColumnsSettings[i]);
					// A referenced table without a primary key gets no join, only a debug note,
					// and is not counted.
					if (fk.Table.ColumnsSettings.GetPrimarykey() == null)
						table.ParentEditor.DebugString += "MSSQL2000.GetData() : Could not find primarykey for table.<br>";
					else
					{
						try
						{
								fks += ", [_pk" + i + "_" + fk.Table.TableName + "].[" + fk.ValueColumn + "] AS [_fk_" + fk.Name + "_text] ";
								fksql += " LEFT OUTER JOIN " + "[" + fk.Table.TableName + "] as [_pk" + i + "_" + fk.Table.TableName + "] ";
								fksql += "ON [" + table.TableName + "].";
								fksql += "[" + fk.Name + "] = [_pk" + i + "_" + fk.Table.TableName + "].[";
								fksql += fk.Table.ColumnsSettings.GetPrimarykey().Name + "]";
						}
						catch (Exception e)
						{
							table.ParentEditor.Errors.Add(e.Message, true);
							table.ParentEditor.DebugString += "Could not create query list " + fk.Table.ColumnsSettings.GetPrimarykey().Name + "<br>";
						}
						count++;
					}
				}
				table.ParentEditor.Page.Trace.Warn("ForeignKeys=" + count );
			}
			string colList = "";
			
			// Unless LoadAllColumnsFromDB is set, a non-key column is selected only if LoadFromDB
			// is set and ShouldShow returns true. Primary-key columns that are in the database are
			// always selected.
			for (int i = 0; i < table.ColumnsSettings.Count; i++)
			{
                if (!table.ColumnsSettings[i].IsInDB)
                    continue;
				if (!table.ParentEditor.LoadAllColumnsFromDB && !table.ColumnsSettings[i].Primarykey)
				{
					if (!table.ColumnsSettings[i].LoadFromDB)
						continue;
					if (table.ColumnsSettings[i].LoadFromDB && !table.ColumnsSettings[i].ShouldShow())
						continue;
				}
				string columnOne = "[" + table.TableName + "].[" + table.ColumnsSettings[i].Name + "]";
				// Date columns come back as text via CONVERT style 120 under their own name, so
				// GetData can still read them by column name.
				if (table.ColumnsSettings[i] is ProEdit2.Columns.DateTime)
					columnOne = "CONVERT(varchar," + columnOne + ",120) as [" + table.ColumnsSettings[i].Name + "]";
				if (colList != "")
					colList += ", ";
				colList += columnOne;
			}
			string query = "SELECT " + top + " " + colList + " " + fks + " FROM [" + table.TableName + "] " + fksql;
			query += " " + where;
            // A single-record lookup on the default table is not ordered.
            if (table != table.ParentEditor.DefaultTable || table.ParentEditor.CurrentID == null)
                if (table.OrderBy != null && table.OrderBy != "")
					query += " ORDER BY " + table.OrderBy;
			return query;
		}
		/// <summary>
		/// Fills table.Rows from a custom QueryList when one is set, otherwise from
		/// CreateQueryList. A failed query adds a critical error and returns before any rows are
		/// added.
		/// </summary>
		public override void GetData(Table table)
		{
			if (table.ParentEditor.Errors.CriticalCount != 0)
				return;

			string query = table.QueryList;
			table.ParentEditor.Page.Trace.Warn("Start CreateQueryList();");
			if (query == null)
				query = this.CreateQueryList(table);
			table.ParentEditor.Page.Trace.Warn("Finish CreateQueryList();");
			table.ParentEditor.DebugString += "<b>MSSQL2000.GetData</b> - " + query + "<br>";
			Query dr = null;
			try
			{
				dr = MSSqlQuery.ExecuteReader(query, table.ConnectionString);
			}
			catch
			{
				table.ParentEditor.Errors.Add("Failed to retrieve data from server.", true);
				table.ParentEditor.DebugString += "Failed to retrieve data: " + query + "<br>";
				return;
			}
			// Reads past the earlier pages' rows that CreateQueryList's TOP still included. This
			// happens only on the default table in List mode without a tree parent, when
			// PageLength is positive and PageNumber is above 1.
			if (table.ParentEditor.TreeParentID == null && table == table.ParentEditor.DefaultTable)
			{
				if (table.ParentEditor.PageLength > 0 && table.ParentEditor.PageNumber > 1 && table.ParentEditor.Mode == Modes.List)
				{
					for (int i = 0; i < (table.ParentEditor.PageNumber - 1) * table.ParentEditor.PageLength; i++)
						dr.Read();
				}
			}
			while(dr.Read())
			{
				Row r = new Row(table);
				// Every column setting is duplicated for each row and starts from the setting's
				// configured value. Only columns in the database are then read, and a database
				// NULL leaves the configured value in place.
				for (int i = 0; i < table.ColumnsSettings.Count; i++)
				{
					Column c = table.ColumnsSettings[i].Duplicate();
					table.ColumnsSettings[i].CopyTo(c);
					c.Row = r;
					if (c.Value != null)
						c._OldValue = c.Value;
					else
					{
						c._OldValue = null;
						c.Value = null;
					}
					r.Columns.Add(c);
					if (!table.ColumnsSettings[i].IsInDB)
						continue;
					try
					{
						if (dr.IsDBNull(table.ColumnsSettings[i].Name))
							continue;

                            // A value passes through the column's OnLoadFromDatabase and is
                            // trimmed. It is then decrypted when the column is a Varchar with an
                            // EncryptionKey, and the value and old value are set equal.
                            c._OldValue = c.OnLoadFromDatabase(dr[table.ColumnsSettings[i].Name].ToString()).Trim();
                            c.Value = c._OldValue;
						if (c is Varchar)
							if (((Varchar)c).EncryptionKey != null)
							{
								c._OldValue = ProEdit2.Security.Decrypt(c._OldValue, ((Varchar)c).EncryptionKey);
								c.Value = c._OldValue;
							}
 						// For a foreign key, the raw key goes into ValueID and _OldValueID, while
 						// Value shows the text from the _fk_NAME_text join column.
 						if(!(c is Foreignkey))
							continue;
                        ((Foreignkey)c)._OldValueID = dr[table.ColumnsSettings[i].Name].ToString();
                        ((Foreignkey)c).ValueID = dr[table.ColumnsSettings[i].Name].ToString();
                        c._OldValue = dr["_fk_" + c.Name + "_text"].ToString();
						c.Value = c.OldValue;
					}
					catch(Exception e)
					{
						// A failing cell adds an error and the loop moves on to the next column,
						// so one bad value does not stop the row.
						table.ParentEditor.Errors.Add("Fail: " + e.ToString(), true);
					}
				}
				table.Rows.Add(r);
			}
			// An empty result on the default table in Edit mode is reported with the Err_NoRecord
			// sentence.
			if (table.Rows.Count == 0)
				if (table == table.ParentEditor.DefaultTable)
					if (table.ParentEditor.Mode == Modes.Edit)
						table.ParentEditor.Errors.Add(table.ParentEditor.GetSentence("Err_NoRecord"));
			dr.Close();
		}
	}
}
