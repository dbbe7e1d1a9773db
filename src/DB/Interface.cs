using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using ProEdit2.Columns;

namespace ProEdit2.DB
{
	/// <summary>
	/// Abstract class that defines the interface that is implemented in classes that are used to
	/// access data.
	/// </summary>
	public abstract class Interface
	{
		/// <summary>
		/// This method should return the coplete schema for a table
		/// </summary>
		/// <param name="table">Table requesting the schema</param>
		public abstract void GetSchema(ProEdit2.Table table, bool getForeignKeys);
		/// <summary>
		/// This method should return the complete data for a table, data is limited by Table.Filter
		/// </summary>
		/// <param name="table">Table requesting the data</param>
		public abstract void GetData(ProEdit2.Table table);
		/// <summary>
		/// This method should return a single record with defult values, or no value if it is 
		/// an update
		/// </summary>
		/// <param name="table">Table requesting the data</param>
		public abstract void GetEmptyData(ProEdit2.Table table);
		/// <summary>
		/// This method should udpdate the table to include all the data defined in the row
		/// </summary>
		/// <param name="columnID">Column being updated</param>
		/// <param name="row">Row Updating</param>
		public abstract bool InsertColumn(ref string columnID, ProEdit2.Row row);
		/// <summary>
		/// This method should udpdate the data source to include changes in the row
		/// </summary>
		/// <param name="columnID">Column being updated</param>
		/// <param name="row">Row Updating</param>
		public abstract bool UpdateColumn(ref string columnID, ProEdit2.Row row);
		/// <summary>
		/// This method should remove the column from the data source
		/// </summary>
		/// <param name="columnID">Column to remove</param>
		public abstract void DeleteColumn(ProEdit2.Table table, string columnID);
		/// <summary>
		/// Return the number of records in a table
		/// </summary>
		/// <param name="table">Table to count</param>
		/// <returns>Count of all records</returns>
		public abstract int RecordCount(ProEdit2.Table table);

		/// <summary>
		/// Chooses the backend from the kind of connection string. An unrecognised type returns
		/// null, so callers must check the result.
		/// </summary>
		internal static object GetInterface(string connStr)
		{
			DBConnectionTypes	type	= ConnectionType.FindConnectionType(connStr);
			if (type == DBConnectionTypes.Access)
				return new Access();
			else if (type == DBConnectionTypes.MSSql)
				return new MSSQL2000();
			else if (type == DBConnectionTypes.MySql)
				return new MySQL();
			return null;
		}

		/// <summary>
		/// A value that a column leaves unquoted (a number) goes into the command as the
		/// parameter name, and the name stands in the statement; the SQL words NULL and getdate()
		/// that the columns give, and quoted values, stay in it as sql gives them.
		/// </summary>
		internal static string ValueOrParameter(IDbCommand command, string name, ColumnUpdateInsertEventArgs e, string sql)
		{
			if(e.AddApostroph || e.Value == "NULL" || e.Value == "getdate()")
				return sql;
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = e.Value;
			command.Parameters.Add(parameter);
			return name;
		}

		/// <summary>
		/// Repeatedly strips one matching outer pair of parentheses or single quotes, trimming
		/// after each strip. For example, "(('abc'))" becomes "abc".
		/// </summary>
		internal string RemoveParanthesis(string s)
		{
			// The loop stops as soon as the outer characters no longer form a pair, so "(a)(b)" is
			// stripped to "a)(b".
			while ((s.StartsWith("(") && s.EndsWith(")"))
				|| (s.StartsWith("'") && s.EndsWith("'")) )
			{
				s = s.Substring(1,s.Length-2).Trim();
			}
			return s;
		}

	}
}
