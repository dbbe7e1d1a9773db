using System.IO;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace ProEdit2.Tests
{
	/// <summary>The example database, reached with the connection string of example/web.config.</summary>
	public static class Db
	{
		/// <summary>
		/// The part after the "MySql;" provider prefix of NfConnectionString.
		/// </summary>
		public static readonly string ConnectionString = Regex.Match(File.ReadAllText(Path.Combine(Site.Example, "web.config")), "key=\"NfConnectionString\" value=\"MySql;([^\"]*)\"").Groups[1].Value;

		/// <summary>Creates the example tables and rows anew.</summary>
		public static void Reset()
		{
			// Everything runs as one batch, and USE comes before the schema so the tables land in
			// proedit2.
			Exec("DROP DATABASE proedit2; CREATE DATABASE proedit2; USE proedit2; " + File.ReadAllText(Path.Combine(Site.Example, "schema.sql")));
		}

		public static void Exec(string sql)
		{
			using(MySqlConnection connection = new MySqlConnection(ConnectionString))
			{
				connection.Open();
				// The command text may hold several statements separated by ';', as tests pass
				// them.
				new MySqlCommand(sql, connection).ExecuteNonQuery();
			}
		}

		public static object Scalar(string sql)
		{
			using(MySqlConnection connection = new MySqlConnection(ConnectionString))
			{
				connection.Open();
				object value = new MySqlCommand(sql, connection).ExecuteScalar();
				// DBNull becomes null so tests can use Assert.Null on empty columns.
				return value is System.DBNull ? null : value;
			}
		}
	}
}
