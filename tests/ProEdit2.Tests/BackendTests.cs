using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ProEdit2.Tests
{
	/// <summary>
	/// The SQL Server and Access backends, which can't run here: the SQL they build, without a
	/// server; the connection string's backend; the e-mail helpers.
	/// </summary>
	public class BackendTests
	{
		/// <summary>The list query that SqlPage builds with the given connection string and state.</summary>
		static string Sql(string connectionString, string state = "")
		{
			// Sql.aspx shows, instead of running it, the SQL that SqlPage builds, headed by the
			// backend's name.
			Site.Get().Write("Sql.aspx", "<%@ Page Language=\"C#\" Inherits=\"ProEdit2.Tests.SqlPage\" %>");
			// Collapsing whitespace makes the line breaks in the built SQL irrelevant.
			return Regex.Replace(new Browser("Sql.aspx").Get("cs=" + HttpUtility.UrlEncode(connectionString) + state), "\\s+", " ").Trim();
		}

		[Fact]
		public void SqlServerBuildsListSearchPageKeyLookupAndSaves()
		{
			// A .invalid name never resolves, so no server is reached.
			string server = "Server=sql.invalid;Database=shop;User Id=u;Password=p";
			Assert.Equal("MSSQL2000: SELECT TOP 10 [books].[id], [books].[title] FROM [books]", Sql(server));
			// TOP grows by 10 a page, so page 2 reads the first 20 rows. The apostrophe in the
			// search is doubled inside the literal.
			Assert.Equal("MSSQL2000: SELECT TOP 20 [books].[id], [books].[title] FROM [books] WHERE ( books.[title] LIKE '%O''Brien%' ) ORDER BY [books].[title] DESC",
				Sql(server, "&page=2&search=O'Brien&order=[books].[title] DESC"));
			Assert.Equal("MSSQL2000: SELECT [books].[id], [books].[title] FROM [books] WHERE [books].[id] = '5'", Sql(server, "&current=5"));
			server = "Server=127.0.0.1,9;Database=shop;User Id=u;Password=p";
			Assert.Equal("MSSQL2000: INSERT INTO [books]([title],[pages]) VALUES('Ann',@value2) SELECT SCOPE_IDENTITY() SET NOCOUNT ON", Sql(server, "&save=42"));
			Assert.Equal("MSSQL2000: UPDATE [books] SET [title] = 'Ann',[pages] = @value2 WHERE [books].[id] = '7'", Sql(server, "&save=42&current=7"));
		}

		[Fact]
		public void AccessBuildsListSearchPageKeyLookupAndChildRows()
		{
			string access = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=shop.mdb";
			Assert.Equal("Access: SELECT TOP 10 [books].[id], [books].[title] FROM [books]", Sql(access));
			Assert.Equal("Access: SELECT TOP 30 [books].[id], [books].[title] FROM [books] WHERE ( books.[title] LIKE '%x%' )", Sql(access, "&page=3&search=x"));
			// Access looks keys up through ? marks filled by position, where SQL Server writes the
			// key as a quoted literal.
			Assert.Equal("Access: SELECT [books].[id], [books].[title] FROM [books] WHERE [books].[id] = ?", Sql(access, "&current=7"));
			Assert.Equal("Access: SELECT COUNT(1) FROM [books] WHERE [books].[author_id] = ?", Sql(access, "&parent=3"));
		}

		[Fact]
		public void ConnectionStringPicksTheBackend()
		{
			Assert.Equal(DBConnectionTypes.MySql, ConnectionType.FindConnectionType("MySql;Server=127.0.0.1"));
			Assert.Equal(DBConnectionTypes.Access, ConnectionType.FindConnectionType("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=a.mdb"));
			// Provider needn't come first; ";Provider=" later in the string still means Access.
			Assert.Equal(DBConnectionTypes.Access, ConnectionType.FindConnectionType("Data Source=a.mdb;Provider=Microsoft.ACE.OLEDB.12.0"));
			Assert.Equal(DBConnectionTypes.MSSql, ConnectionType.FindConnectionType("Server=.;Database=a;Trusted_Connection=yes"));
			Assert.StartsWith("MySQL:", Sql("MySql;Server=127.0.0.1"));
		}

		[Fact]
		public void MailChecksAddressesByItsRules()
		{
			Assert.True(Mail.ValidEmail("ada.lovelace@math.example.org"));
			Assert.False(Mail.ValidEmail("ada@example"));
			// A six-letter top-level name is rejected here.
			Assert.False(Mail.ValidEmail("ada@example.museum"));
			Assert.True(Mail.ValidEmails("a@b.no; c@d.com,e@f.se"));
			// A trailing separator makes the whole list invalid. Both ; and , separate addresses.
			Assert.False(Mail.ValidEmails("a@b.no,"));
			Assert.False(Mail.ValidEmails("a@b.no,c@"));
		}
	}
}
