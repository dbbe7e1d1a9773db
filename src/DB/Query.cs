using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace ProEdit2
{
	/// <summary>
	/// An open reader over one query; Close closes the reader and its connection.
	/// </summary>
	public class Query
	{
		private IDbConnection Connection;
		private IDataReader Reader;

		internal Query(IDbConnection connection, string sql, params object[] values)
		{
			Connection = connection;
			IDbCommand command = Command(connection, sql, values);
			connection.Open();
			try
			{
				Reader = command.ExecuteReader();
			}
			catch
			{
				connection.Close();
				throw;
			}
		}

		public bool Read()
		{
			return Reader.Read();
		}

		public void Close()
		{
			Reader.Close();
			Connection.Close();
		}

		public object this[int index]
		{
			get { return Reader[index]; }
		}

		public object this[string name]
		{
			get { return Reader[name]; }
		}

		public bool IsDBNull(int index)
		{
			return Reader.IsDBNull(index);
		}

		public bool IsDBNull(string name)
		{
			return Reader.IsDBNull(Reader.GetOrdinal(name));
		}

		/// <summary>
		/// A command of the statement with the values as its parameters, in their order.
		/// </summary>
		private static IDbCommand Command(IDbConnection connection, string sql, object[] values)
		{
			IDbCommand command = connection.CreateCommand();
			command.CommandText = sql;
			foreach(object value in values)
			{
				IDbDataParameter parameter = command.CreateParameter();
				parameter.Value = value;
				command.Parameters.Add(parameter);
			}
			return command;
		}

		/// <summary>
		/// Runs a statement without a result set (scalar false) or returns its first value.
		/// </summary>
		internal static object Execute(IDbConnection connection, string sql, bool scalar, params object[] values)
		{
			IDbCommand command = Command(connection, sql, values);
			connection.Open();
			try
			{
				if(scalar)
					return command.ExecuteScalar();
				return command.ExecuteNonQuery();
			}
			finally
			{
				connection.Close();
			}
		}

		private static IDbConnection Connect(string connectionString)
		{
			DBConnectionTypes type = ConnectionType.FindConnectionType(connectionString);
			if(type == DBConnectionTypes.MySql)
				return MySqlQuery.Connect(connectionString);
			if(type == DBConnectionTypes.Access)
				return AccessQuery.Connect(connectionString);
			return MSSqlQuery.Connect(connectionString);
		}

		public static Query ExecuteReader(string sql, string connectionString)
		{
			return new Query(Connect(connectionString), sql);
		}

		public static int ExecuteNonQuery(string sql, string connectionString)
		{
			return (int)Execute(Connect(connectionString), sql, false);
		}
	}

	public class MySqlQuery
	{
		/// <summary>
		/// The leading "MySql;" mark that tells the backend, in any letter case as FindConnectionType
		/// takes it, is removed before connecting.
		/// </summary>
		internal static IDbConnection Connect(string connectionString)
		{
			return new MySqlConnection(Regex.Replace(connectionString, @"^\s*MySql;", "", RegexOptions.IgnoreCase));
		}

		public static Query ExecuteReader(string sql, string connectionString)
		{
			return new Query(Connect(connectionString), sql);
		}

		public static int ExecuteNonQuery(string sql, string connectionString)
		{
			return (int)Query.Execute(Connect(connectionString), sql, false);
		}

		public static object ExecuteScalar(string sql, string connectionString)
		{
			return Query.Execute(Connect(connectionString), sql, true);
		}
	}

	public class MSSqlQuery
	{
		internal static IDbConnection Connect(string connectionString)
		{
			return new SqlConnection(connectionString);
		}

		public static Query ExecuteReader(string sql, string connectionString)
		{
			return new Query(Connect(connectionString), sql);
		}

		public static int ExecuteNonQuery(string sql, string connectionString)
		{
			return (int)Query.Execute(Connect(connectionString), sql, false);
		}

		public static object ExecuteScalar(string sql, string connectionString)
		{
			return Query.Execute(Connect(connectionString), sql, true);
		}
	}

	public class AccessQuery
	{
		internal static IDbConnection Connect(string connectionString)
		{
			return new OleDbConnection(connectionString);
		}

		/// <summary>The values fill the statement's ? marks, in their order.</summary>
		public static Query ExecuteReader(string sql, string connectionString, params object[] values)
		{
			return new Query(Connect(connectionString), sql, values);
		}

		public static int ExecuteNonQuery(string sql, string connectionString, params object[] values)
		{
			return (int)Query.Execute(Connect(connectionString), sql, false, values);
		}

		public static object ExecuteScalar(string sql, string connectionString, params object[] values)
		{
			return Query.Execute(Connect(connectionString), sql, true, values);
		}
	}

	public class ConnectionType
	{
		/// <summary>
		/// A string marked with a leading "MySql;" is MySql, an OLE DB string (Provider=...) is
		/// Access, and any other string is MSSql.
		/// </summary>
		public static DBConnectionTypes FindConnectionType(string connectionString)
		{
			string s = ("" + connectionString).Trim().ToUpper();
			if(s.StartsWith("MYSQL;"))
				return DBConnectionTypes.MySql;
			if(s.StartsWith("PROVIDER=") || s.IndexOf(";PROVIDER=") >= 0)
				return DBConnectionTypes.Access;
			return DBConnectionTypes.MSSql;
		}
	}

	public class ConnectionString
	{
		/// <summary>
		/// A value that names an appSettings entry gives that entry's value; any other value is
		/// itself.
		/// </summary>
		public static string FindConnectionString(string value)
		{
			if(value == null)
				return null;
			return Config.Get(value, value);
		}
	}
}
