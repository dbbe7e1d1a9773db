using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace ProEdit2.Tests
{
	/// <summary>Excel, selectable rows, print, refresh, help, languages, layout and settings.</summary>
	public class PageTests
	{
		public PageTests()
		{
			Db.Reset();
		}

		static int Rows(string text)
		{
			return Regex.Matches(text, "<tr>").Count;
		}

		[Fact]
		public void ExcelExportAnswersWithAFileOfTheRows()
		{
			Browser b = new Browser();
			b.Get();
			string html = b.Event("Books", "ExcelExportClick");
			Assert.Contains("<iframe src=\"?ExcelExport=Books&filename=&AllRows=1\"", html);
			Reply file = b.Fetch("ExcelExport=Books&filename=&AllRows=1");
			Assert.Equal("application/vnd.ms-excel", file.ContentType);
			Assert.Contains("Content-Disposition: attachment; filename=Default.xls", file.Headers);
			Assert.Equal(26, Rows(file.Text));
			Assert.Contains("<th>Title</th>", file.Text);
			Assert.Contains("<td>Book 25</td><td>Ada Lovelace</td>", file.Text);
			Assert.Equal(11, Rows(b.Fetch("ExcelExport=Books&filename=books.xls&AllRows=0").Text));

			b.Get("events=1&cancel=ExcelExportClick");
			Assert.DoesNotContain("<iframe", b.Event("Books", "ExcelExportClick"));
		}

		[Fact]
		public void SelectedRowsFollowTheCheckboxes()
		{
			Browser b = new Browser("Authors.aspx");
			b.Get();
			Assert.Contains("function NfMultiSelect", b.Html);
			Assert.Contains("<input type=\"checkbox\" name=\"Authors_select_2\" value=\"1\">", b.Behind("Authors"));
			string shown = "heading;1\b1\b2\b3\b";
			b.Post("", "", "Authorscheckboxes", shown, "Authors_select_1", "1", "Authors_select_3", "1");
			Assert.Contains("<!--SELECTED Authors:1,3-->", b.Html);
			Assert.Contains("<input type=\"checkbox\" name=\"Authors_select_3\" value=\"1\" checked>", b.Behind("Authors"));
			b.Post("", "", "Authorscheckboxes", shown, "Authors_select_3", "1");
			Assert.Contains("<!--SELECTED Authors:3-->", b.Html);
			b.Post("", "", "Authorscheckboxes", "heading;2\b");
			Assert.Contains("<!--SELECTED Authors:3-->", b.Html);
		}

		[Fact]
		public void PrintRefreshAndHelp()
		{
			Browser b = new Browser();
			string html = b.Get();
			Assert.Contains("<a href=\"javascript:void(Nfprint('Books'))\">", html);
			Assert.Contains("function Nfprint(element)", html);
			Assert.Contains("__doPostBack('Books','refresh')", html);
			Assert.Contains("name=\"Books_search\"", b.Event("Books", "refresh"));

			string help = b.Fetch("ShowHelp=true").Text;
			Assert.StartsWith("<html><head><title>ProEdit2 Help</title><style type=\"text/css\">.nfMainList{", help);
			Assert.Contains("Shows this page.", help);
		}

		[Fact]
		public void EachStyleGivesItsStylesheet()
		{
			string[] names = { "Professional", "Fancy", "Clumsy", "BlackAndWhite", "Shadow", "Blue", "Grad_Blue", "Grad_Cream", "Grad_Metal", "Grad_MSBlue", "Mark_3DFunky", "Mark_MarGreyCream", "Prof_GreenBlue", "prof_grey" };
			System.Collections.Generic.HashSet<string> sheets = new System.Collections.Generic.HashSet<string>();
			foreach(string name in names)
			{
				Site.Get().Write("Style" + name + ".aspx", Pages.Books("", "StyleName=\"" + name + "\""));
				string sheet = Regex.Match(new Browser("Style" + name + ".aspx").Get(), "<div id=\"nfStyle\"><style type=\"text/css\">(.*?)</style>", RegexOptions.Singleline).Groups[1].Value;
				Assert.Contains(".nfMainList", sheet);
				sheets.Add(sheet);
			}
			Assert.Equal(names.Length, sheets.Count);
		}

		[Fact]
		public void LanguagesAndLanguageFileGiveTheTexts()
		{
			Site site = Site.Get();
			string[][] cases =
			{
				new[] { "Language=\"Norwegian\"", "Vennligst fyll inn 'Tittel'." },
				new[] { "Language=\"Swedish\"", "Vänligen fyll i 'Tittel'." },
				new[] { "LanguageXML=\"texts.xml\"", "Tittel is missing" },
			};
			File.WriteAllText(Path.Combine(site.Dir, "texts.xml"), "<texts><Err_Required value=\"{0} is missing\"/></texts>");
			for(int i = 0; i < cases.Length; i++)
			{
				site.Write("Language" + i + ".aspx", Pages.Books("<varchar Name=\"title\" Title=\"Tittel\"/>", cases[i][0]));
				Browser b = new Browser("Language" + i + ".aspx");
				b.Get();
				b.Event("Books", "NewRecordClick");
				Assert.Contains(cases[i][1], b.Post("Books", "RecordUpdateClick\b", "Books____title", ""));
			}
		}

		[Fact]
		public void LayoutOptionsActAsTheirCodeSays()
		{
			Site.Get().Write("Layout.aspx", Pages.Books("", "PinHeaders=\"true\" RowHighLight=\"#FFFF00\" AutomaticallyRemoveID=\"true\" Debug=\"true\""));
			Browser b = new Browser("Layout.aspx");
			string html = b.Get();
			Assert.Contains("makeScrollableTable(\"peContent_Books\",false,300);", html);
			Assert.Contains("this.style.backgroundColor='#ffff00';", b.Behind("Books"));
			Assert.Contains("<td><b>ColumnName:</td>", html);
			Assert.Contains("<b>MySQL.GetData</b> - SELECT books.id, books.title, books.author_id", html);

			html = b.Post("", "", "NfBrowserPosition_List", "250");
			Assert.Contains("name=\"NfBrowserPosition_List\" value=\"250\"", html);
			b.Event("Books", "RecordClick", "", "1");
			Assert.Contains("<div>author:", b.Behind("Books"));
			Assert.Contains("name=\"NfBrowserPosition_List\" value=\"250\"", b.Html);
		}

		[Fact]
		public void AppSettingsGiveTheDefaults()
		{
			Site site = Site.Get("settings", dir => File.WriteAllText(Path.Combine(dir, "web.config"), File.ReadAllText(Path.Combine(dir, "web.config")).Replace("<add key=\"NfPageLength\" value=\"10\"/>",
				"<add key=\"NfPageLength\" value=\"5\"/><add key=\"NfPagerType\" value=\"DropDown\"/><add key=\"NfSearchBox\" value=\"Top\"/><add key=\"NfDefaultVisibility\" value=\"List\"/><add key=\"Books\" value=\"" + "mysql;" + Db.ConnectionString + "\"/>")));
			site.Write("Named.aspx", Pages.Books("", "ConnectionString=\"Books\""));
			Browser b = new Browser("Named.aspx", site);
			string html = b.Get();
			Assert.Equal(5, ListTests.Titles(b.Behind("Books")).Length);
			Assert.Contains("<OPTION SELECTED value=\"1\">1 / 5</OPTION>", html);
			Assert.True(html.IndexOf("name=\"Books_search\"") < html.IndexOf("id=\"peContent_Books\""));
			Db.Exec("UPDATE books SET cover = 'stored' WHERE id = 1");
			Assert.Equal("stored", b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=1&NfDBImgColumnName=cover").Text);
			Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Example, "images", "noimage.gif")), b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=2&NfDBImgColumnName=cover").Body);
			b.Event("Books", "RecordClick", "", "1");
			Assert.DoesNotContain("<div>", b.Behind("Books"));
		}
	}
}
