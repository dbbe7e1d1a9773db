using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProEdit2.Tests
{
	/// <summary>The list view of the example page: rows, column settings, search, sort, paging, child editor and tree.</summary>
	public class ListTests
	{
		public ListTests()
		{
			Db.Reset();
		}

		/// <summary>The number of the page the pager's Last link goes to.</summary>
		public static int LastPage(string html)
		{
			return int.Parse(Regex.Match(html, "PagerClick\b(\\d+)'\\);return false;\"><img alt=\"Last\"").Groups[1].Value);
		}

		/// <summary>The titles of the books listed behind the trial check, in order.</summary>
		public static string[] Titles(string behind)
		{
			return Regex.Matches(behind, ">(Book [^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
		}

		[Fact]
		public void PageShowsTrialNoticeNewRecordSearchAndPager()
		{
			string html = new Browser().Get();
			Assert.Contains("This trial version of ProEdit2 has expired", html);
			Assert.Contains("NewRecordClick\b');return false;\">New Record</a>", html);
			Assert.Contains("name=\"Books_search\"", html);
			Assert.Equal(3, LastPage(html));
			Assert.Contains("<div id=\"nfStyle\"><style type=\"text/css\">.nfMainList{", html);
		}

		[Fact]
		public void RowsShowValuesByTypeAndForeignKeyText()
		{
			Browser b = new Browser();
			b.Get();
			string rows = b.Behind("Books");
			Assert.Equal(Enumerable.Range(1, 10).Select(i => "Book " + i.ToString("00")), Titles(rows));
			Assert.Contains(">Ada Lovelace</td>", rows);
			Assert.Contains(">2001-01-15</td>", rows);
			Assert.Contains("<input type=\"CheckBox\" CHECKED DISABLED OnFocus=\"blur();\" name=\"Books_1_available\" value=\"1\">", rows);
			Assert.Contains(">9.5</td>", rows);
			Assert.DoesNotContain("First</b> book", rows);
		}

		[Fact]
		public void TextIsEncodedUnlessHtmlAndNullTextIsShown()
		{
			Site.Get().Write("Plain.aspx", Pages.Books("<varchar Name=\"description\" NullText=\"(none)\"/>"));
			Site.Get().Write("Html.aspx", Pages.Books("<varchar Name=\"description\" HTML=\"true\"/>"));
			Db.Exec("UPDATE authors SET name = '<b>Ada</b>' WHERE id = 1");
			Browser b = new Browser("Plain.aspx");
			b.Get();
			string rows = b.Behind("Books");
			Assert.Contains(">&lt;b&gt;First&lt;/b&gt; book</td>", rows);
			Assert.Contains(">(none)</td>", rows);
			Assert.Contains(">&lt;b&gt;Ada&lt;/b&gt;</td>", rows);
			b = new Browser("Html.aspx");
			b.Get();
			Assert.Contains("><b>First</b> book</td>", b.Behind("Books"));
		}

		[Fact]
		public void EmailAndUrlAreLinks()
		{
			Browser b = new Browser("Authors.aspx");
			b.Get();
			Assert.Contains("><a href=\"mailto:ada@example.org\">ada@example.org</a></td>", b.Behind("Authors"));
			Site.Get().Write("Url.aspx", Pages.Books("<varchar Name=\"description\" IsURL=\"true\"/>"));
			b = Browser.Open("Url.aspx", "Books", "2");
			b.Post("Books", "RecordUpdateClick\b2", "Books_2_description", "https://example.org/");
			Assert.Equal("https://example.org/", Db.Scalar("SELECT description FROM books WHERE id = 2"));
			Assert.Contains("><a href=\"https://example.org/\" target=\"_blank\">https://example.org/</a></td>", b.Behind("Books"));
		}

		[Fact]
		public void MarkupWithUnknownAttributeOrWithoutNameShowsError()
		{
			Site site = Site.Get();
			site.Write("BadAttribute.aspx", Pages.Books("<varchar Name=\"title\" Colour=\"red\"/>"));
			site.Write("NoName.aspx", Pages.Books("<varchar Title=\"Nameless\"/>"));
			Assert.Contains("Propertyname not found: Colour", new Browser("BadAttribute.aspx").Get());
			Assert.Contains("Columns must have a name.", new Browser("NoName.aspx").Get());

			string cache = "<script runat=\"server\">void Page_PreInit(object s, EventArgs e) { Books.DefaultTable.CacheStructure = true; }</script>";
			site.Write("CacheA.aspx", Pages.Books("<varchar Name=\"title\" Title=\"Name A\"/>").Replace("<html>", cache + "<html>"));
			site.Write("CacheB.aspx", Pages.Books("").Replace("<html>", cache + "<html>"));
			Assert.Contains("name=\"Books_search\"", new Browser("CacheA.aspx").Get());
			Browser b = Browser.Open("CacheB.aspx", "Books", "1");
			Assert.DoesNotContain("Name A", b.Behind("Books"));
		}

		[Fact]
		public void SearchFiltersRowsIncludingForeignKeyText()
		{
			Browser b = new Browser();
			b.Get();
			string html = b.Post("", "", "Books_search", "Grace");
			Assert.Equal(1, LastPage(html));
			Assert.Equal(new[] { "Book 03", "Book 06", "Book 09", "Book 12", "Book 15", "Book 18", "Book 21", "Book 24" }, Titles(b.Behind("Books")));
			b.Post("", "", "Books_search", "Book 2");
			Assert.Equal(new[] { "Book 20", "Book 21", "Book 22", "Book 23", "Book 24", "Book 25" }, Titles(b.Behind("Books")));
			b.Get("events=1");
			html = b.Post("", "", "Books_search", " Grace ");
			Assert.Equal(8, Titles(b.Behind("Books")).Length);
			Assert.Contains("<!--EVENTS SearchChanged,-->", html);
		}

		[Fact]
		public void HeaderClickSortsAndAgainReverses()
		{
			Browser b = new Browser();
			b.Get();
			b.Event("Books", "ColumnTitleClick", "books.pages");
			Assert.Equal("Book 01", Titles(b.Behind("Books"))[0]);
			b.Event("Books", "ColumnTitleClick", "books.pages");
			Assert.Equal(new[] { "Book 25", "Book 24" }, Titles(b.Behind("Books")).Take(2));
			b.Event("Books", "ColumnTitleClick", "[_pk2_authors].name");
			Assert.Equal("Ada Lovelace", Regex.Match(b.Behind("Books"), "Align=\"Right\">([A-Z][a-z]+ [A-Z][a-z]+)</td>").Groups[1].Value);

			Site.Get().Write("Order.aspx", Pages.Books("", "OrderBy=\"books.available, books.author_id, books.title DESC, books.pages, books.price\""));
			b = new Browser("Order.aspx");
			b.Get();
			b.Event("Books", "ColumnTitleClick", "books.author_id");
			Assert.Equal("Book 25", Titles(b.Behind("Books"))[0]);
		}

		[Fact]
		public void PagerShowsPageNAndAll()
		{
			Browser b = new Browser();
			b.Get();
			b.Event("Books", "PagerClick", "2");
			Assert.Equal(Enumerable.Range(11, 10).Select(i => "Book " + i), Titles(b.Behind("Books")));
			b.Event("Books", "PagerClick", "3");
			Assert.Equal(Enumerable.Range(21, 5).Select(i => "Book " + i), Titles(b.Behind("Books")));
			b.Event("Books", "PagerClick", "ALL");
			Assert.Equal(25, Titles(b.Behind("Books")).Length);
		}

		[Fact]
		public void ChildEditorListsRowsOfTheOpenRecordAndLinksNewRows()
		{
			Browser b = new Browser();
			b.Get();
			Assert.Null(b.Behind("Chapters"));
			b.Event("Books", "RecordClick", "", "1");
			string chapters = b.Behind("Chapters");
			Assert.Contains(">Beginning</td>", chapters);
			Assert.Contains(">End</td>", chapters);
			Assert.DoesNotContain("Only chapter", chapters);

			b.Event("Chapters", "NewRecordClick");
			b.Post("Chapters", "RecordUpdateClick\b", "Chapters____title", "Epilogue");
			Assert.Equal(1, Db.Scalar("SELECT book_id FROM chapters WHERE title = 'Epilogue'"));
		}

		[Fact]
		public void TreeNestsRowsUnderTheirParents()
		{
			Browser b = new Browser("Tree.aspx");
			b.Get();
			string rows = b.Behind("Categories");
			string[] names = Regex.Matches(rows, "<td class=\"nfList nfRow2?\" >((?:&nbsp;)*)([A-Z][a-z]+)</td>").Cast<Match>()
				.Select(m => m.Groups[1].Value.Length / 24 + m.Groups[2].Value).ToArray();
			Assert.Equal(new[] { "0Science", "1Physics", "2Quantum", "1Biology", "0Fiction", "1Crime" }, names);
		}

		[Fact]
		public void TreePagesCountChildRowsAndShowTheSpanningCell()
		{
			Site site = Site.Get();
			site.Write("TreePaged.aspx", System.IO.File.ReadAllText(site.Dir + "/Tree.aspx").Replace("TreeParentID=", "PageLength=\"2\" TreeParentID=")
				.Replace("<int ", "<chart Name=\"c\" ValueColumn=\"id\" NameColumn=\"name\" ChartType=\"PieChart\"/><int "));
			Browser b = new Browser("TreePaged.aspx");
			b.Get();
			string[] pages = Enumerable.Range(1, 3).Select(n => { b.Event("Categories", "PagerClick", n.ToString()); return b.Behind("Categories"); }).ToArray();
			Assert.Equal(new[] { "Science,Physics", "Quantum,Biology", "Fiction,Crime" },
				pages.Select(rows => string.Join(",", Regex.Matches(rows, "nfRow2?\" >(?:&nbsp;)*([A-Z][a-z]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value))));
			Assert.All(pages, rows => Assert.Single(Regex.Matches(rows, "NfPieChart=")));
		}
	}
}
