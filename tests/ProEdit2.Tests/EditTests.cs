using System.Text.RegularExpressions;
using Xunit;

namespace ProEdit2.Tests
{
	/// <summary>New, validate, edit, delete and cancel on the example page.</summary>
	public class EditTests
	{
		public EditTests()
		{
			Db.Reset();
		}

		static string Events(string html)
		{
			// The events=1 query makes the page write its event trace as an HTML comment.
			return Regex.Match(html, "<!--EVENTS (.*?)-->").Groups[1].Value;
		}

		static string Errors(string html)
		{
			// The text of the System message cell; tests compare it with "" when no error is
			// expected.
			return Regex.Match(html, "System message</td></tr><tr><td class=\"nfEdit nfRow\">(.*?)</td>").Groups[1].Value;
		}

		[Fact]
		public void NewRecordIsInsertedWithItsEvents()
		{
			Browser b = new Browser();
			b.Get("events=1");
			Assert.Equal("NewRecordClick,", Events(b.Event("Books", "NewRecordClick")));
			Assert.Contains("Name=\"Books____title\"", b.Behind("Books"));
			string html = b.Post("Books", "RecordUpdateClick\b", "Books____title", "New book", "Books____author_id", "2", "Books____pages", "42",
				"Books____price", "3,5", "Books____published", "2024-03-05", "Books____available", "1");
			Assert.Equal("", Errors(html));
			// COUNT(*) comes back as a long, hence 26L. The example has 25 books, so the new row
			// is id 26.
			Assert.Equal(26L, Db.Scalar("SELECT COUNT(*) FROM books"));
			Assert.Equal("2 42 3.5 2024-03-05 1", Db.Scalar("SELECT CONCAT_WS(' ', author_id, pages, price, DATE(published), available) FROM books WHERE title = 'New book'"));
			// For a new record BeforeUpdateInsert lists every column, including description and
			// secret that were not posted.
			Assert.Equal("BeforeValidate,BeforeUpdateInsert:title+author_id+pages+price+published+available+description+secret,AfterUpdateInsert:26,", Events(html));
			Assert.Contains("New Record</a>", html);
		}

		[Fact]
		public void EditViewKeepsAPercentageWidth()
		{
			Site.Get().Write("Wide.aspx", Pages.Books("", "Width=\"50%\""));
			Assert.Contains("border=1 Width=\"50%\" class=\"nfEdit nfMainEdit\"", Browser.Open("Wide.aspx", "Books", "1").Html);
		}

		[Fact]
		public void NewRecordKeepsAFirstKeyThatIsNoIdentity()
		{
			// In book_tags the first key, book_id, is no identity, so the posted value must be
			// kept on insert.
			Site.Get().Write("BookTags.aspx", Pages.Books("").Replace("Table=\"books\"", "Table=\"book_tags\""));
			Browser b = new Browser("BookTags.aspx");
			b.Get();
			b.Event("Books", "NewRecordClick");
			b.Post("Books", "RecordUpdateClick\b", "Books________book_id", "3", "Books________tag_id", "1");
			Assert.Equal(1L, Db.Scalar("SELECT COUNT(*) FROM book_tags WHERE book_id = 3 AND tag_id = 1"));
		}

		[Fact]
		public void NewRecordWithEveryValueTakenAwayShowsTheDatabaseError()
		{
			// The handler clears every value, so the insert meets the database's own error, which
			// is shown as is.
			Site.Get().Write("NoValues.aspx", Pages.Books("<varchar Name=\"title\"/>", "OnonBeforeUpdateInsert=\"NoValues\"").Replace("<html>",
				"<script runat=\"server\">void NoValues(object s, ProEdit2.ColumnUpdateInsertEventArgsCollection a) { foreach(ProEdit2.ColumnUpdateInsertEventArgs c in a) c.Value = null; }</script><html>"));
			Browser b = new Browser("NoValues.aspx");
			b.Get();
			b.Event("Books", "NewRecordClick");
			Assert.Equal("Field 'title' doesn't have a default value<br>", Errors(b.Post("Books", "RecordUpdateClick\b", "Books____title", "Zed")));
		}

		[Fact]
		public void InvalidFieldsShowTheirMessageAndWriteNothing()
		{
			Browser b = new Browser();
			b.Get();
			b.Event("Books", "NewRecordClick");
			string[][] cases =
			{
				new[] { "Books____title", "", "Please fill in 'Title'." },
				new[] { "Books____title", "X", "'Title' must be at least 2 characters long." },
				new[] { "Books____title", new string('x', 41), "'Title' can not contain more than 40 characters." },
				new[] { "Books____pages", "many", "Integer value in 'Pages' is not valid." },
				new[] { "Books____price", "cheap", "Decimal value in 'Price' is not valid." },
				new[] { "Books____published", "someday", "Value in 'Published' is not a valid date." },
			};
			foreach(string[] c in cases)
			{
				// Post replaces same-named fields, so when c[0] is the title it overrides "Valid".
				// A failed post keeps the new-record form for the next case.
				string html = b.Post("Books", "RecordUpdateClick\b", "Books____title", "Valid", c[0], c[1]);
				Assert.Equal(c[2] + "<br>", Errors(html));
			}
			Assert.Equal(25L, Db.Scalar("SELECT COUNT(*) FROM books"));

			b = new Browser("Authors.aspx");
			b.Get();
			b.Event("Authors", "NewRecordClick");
			Assert.Equal("'E-mail' is not a valid email address.<br>", Errors(b.Post("Authors", "RecordUpdateClick\b", "Authors____name", "Ann", "Authors____email", "ann@")));
			Assert.Equal(3L, Db.Scalar("SELECT COUNT(*) FROM authors"));
		}

		[Fact]
		public void EditUpdatesOnlyTheChangedColumn()
		{
			Browser b = new Browser();
			b.Get("events=1");
			b.Event("Books", "RecordClick", "", "3");
			Assert.Contains("value=\"Book 03\" Name=\"Books_3_title\"", b.Behind("Books"));
			// A change made elsewhere to the title must survive, because only the changed columns
			// are updated.
			Db.Exec("UPDATE books SET title = 'Changed meanwhile' WHERE id = 3");
			// available is posted with its current value, so only pages appears in
			// BeforeUpdateInsert.
			string html = b.Post("Books", "RecordUpdateClick\b3", "Books_3_pages", "999", "Books_3_available", "1");
			Assert.Equal("Changed meanwhile 999", Db.Scalar("SELECT CONCAT_WS(' ', title, pages) FROM books WHERE id = 3"));
			Assert.Contains("BeforeUpdateInsert:pages,", Events(html));
			Assert.Contains("New Record</a>", html);

			b.Event("Books", "RecordClick", "", "1");
			Assert.Contains("<input type=\"CheckBox\" CHECKED name=\"Books_1_available\" value=\"1\">", b.Behind("Books"));
			// An unposted checkbox of a checked row is saved as 0.
			b.Post("Books", "RecordUpdateClick\b1", "Books_1_pages", "111");
			Assert.Equal("111 0", Db.Scalar("SELECT CONCAT_WS(' ', pages, available) FROM books WHERE id = 1"));

			b.Event("Books", "RecordClick", "", "2");
			// An empty price is stored as NULL.
			b.Post("Books", "RecordUpdateClick\b2", "Books_2_price", "");
			Assert.Null(Db.Scalar("SELECT price FROM books WHERE id = 2"));
		}

		[Fact]
		public void DeleteRemovesTheRowUnlessBeforeDeleteCancels()
		{
			Browser b = new Browser();
			b.Get("events=1");
			string html = b.Event("Books", "RecordDeleteClick", "5");
			Assert.Null(Db.Scalar("SELECT id FROM books WHERE id = 5"));
			Assert.Equal("BeforeDelete:5,AfterDelete:5,", Events(html));

			// cancel=BeforeDelete has the handler cancel, so AfterDelete never fires and row 6
			// stays. The id comes back as an int, not a long.
			b.Get("events=1&cancel=BeforeDelete");
			Assert.Equal("BeforeDelete:6,", Events(b.Event("Books", "RecordDeleteClick", "6")));
			Assert.Equal(6, Db.Scalar("SELECT id FROM books WHERE id = 6"));
		}

		[Fact]
		public void CancelGoesBackToTheList()
		{
			Browser b = Browser.Open("Default.aspx", "Books", "2");
			Assert.DoesNotContain("name=\"Books_search\"", b.Html);
			// The title posted with cancel must not be saved.
			string html = b.Post("Books", "RecordCancelClick\b2", "Books_2_title", "Not saved");
			Assert.Contains("name=\"Books_search\"", html);
			Assert.Contains(">Book 02</td>", b.Behind("Books"));
			Assert.Equal("Book 02", Db.Scalar("SELECT title FROM books WHERE id = 2"));
		}
	}
}
