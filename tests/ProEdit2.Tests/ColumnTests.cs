using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static ProEdit2.Tests.Browser;

namespace ProEdit2.Tests
{
	/// <summary>The column types in edit mode: foreign key, many-to-many, date, HTML, encrypted and image.</summary>
	public class ColumnTests
	{
		public ColumnTests()
		{
			// xUnit builds a new instance for every test, so each test starts from freshly created
			// example rows.
			Db.Reset();
		}

		static int Count(string text, string part)
		{
			// The part is escaped so characters like '(' or '.' count literally.
			return Regex.Matches(text, Regex.Escape(part)).Count;
		}

		[Fact]
		public void ForeignKeyIsASelectBoxOrRadioButtonsInTreeOrder()
		{
			string fields = Open("Default.aspx", "Books", "1").Behind("Books");
			Assert.Contains("<select class=\"nfEditField\" name=\"Books_1_author_id\"><option value=\"\"><option SELECTED value=\"1\">Ada Lovelace<option value=\"2\">Alan Turing<option value=\"3\">Grace Hopper</select>", fields);

			Site.Get().Write("Radio.aspx", Pages.Books("<foreignkey Name=\"author_id\" ValueColumn=\"name\" Type=\"Radiobuttons\"/>"));
			fields = Open("Radio.aspx", "Books", "2").Behind("Books");
			Assert.Contains("<input type=\"radio\" id=\"rb_Books_2_author_id_2\" name=\"Books_2_author_id\" CHECKED value=\"2\">", fields);
			Assert.Equal(3, Count(fields, "type=\"radio\""));

			// Only the table changes to categories; the editor keeps the name Books, so
			// Behind("Books") still finds it.
			Site.Get().Write("TreeKey.aspx", Pages.Books("<foreignkey Name=\"parent_id\" TableName=\"categories\" ValueColumn=\"name\" TreeParentID=\"parent_id\"/>").Replace("Table=\"books\"", "Table=\"categories\""));
			fields = Open("TreeKey.aspx", "Books", "5").Behind("Books");
			// Each tree level indents by 30 characters of &nbsp;, so 60 characters give depth 2
			// ("2Quantum"). The \d limits this to single-digit ids.
			string[] options = Regex.Matches(fields, "<option (?:SELECTED )?value=\"\\d\">((?:&nbsp;)*)(\\w+)").Cast<Match>().Select(m => m.Groups[1].Length / 30 + m.Groups[2].Value).ToArray();
			Assert.Equal(new[] { "0Fiction", "1Crime", "0Science", "1Biology", "1Physics", "2Quantum" }, options);
			Assert.Contains("<option SELECTED value=\"3\">", fields);
		}

		[Fact]
		public void ManyToManyIsCheckedFromTheMiddleTable()
		{
			string fields = Open("Tags.aspx", "BookTags", "1").Behind("BookTags");
			Assert.Contains("name=\"BookTags_1_tags\" value=\"1\" CHECKED >", fields);
			Assert.Contains("name=\"BookTags_1_tags\" value=\"2\" CHECKED >", fields);
			Assert.Contains("name=\"BookTags_1_tags\" value=\"3\" >", fields);

			// The copy in the site folder is read, and the copy gets the Multiselect type.
			Site.Get().Write("TagSelect.aspx", File.ReadAllText(Path.Combine(Site.Get().Dir, "Tags.aspx")).Replace("MiddleFK=\"tag_id\"", "MiddleFK=\"tag_id\" Type=\"Multiselect\""));
			fields = Open("TagSelect.aspx", "BookTags", "2").Behind("BookTags");
			Assert.Contains("<select size=5 multiple class=\"nfEditField\" name=\"BookTags_2_tags\"><option value=\"1\">classic<option value=\"2\">math<option SELECTED value=\"3\">history</select>", fields);
		}

		[Fact]
		public void ForeignTextWithMarkupIsEncoded()
		{
			// Markup stored in foreign names must come out HTML-encoded in options, radio labels
			// and checkbox labels.
			Db.Exec("UPDATE authors SET name = '<b>Alan</b>' WHERE id = 2; UPDATE tags SET name = '<b>math</b>' WHERE id = 2");
			Assert.Contains("<option SELECTED value=\"2\">&lt;b&gt;Alan&lt;/b&gt;<option", Open("Default.aspx", "Books", "2").Behind("Books"));
			Site.Get().Write("Radio.aspx", Pages.Books("<foreignkey Name=\"author_id\" ValueColumn=\"name\" Type=\"Radiobuttons\"/>"));
			Assert.Contains("return false;\">&lt;b&gt;Alan&lt;/b&gt;</a>", Open("Radio.aspx", "Books", "2").Behind("Books"));
			Assert.Contains("return false;\">&lt;b&gt;math&lt;/b&gt;</a>", Open("Tags.aspx", "BookTags", "1").Behind("BookTags"));

			// The misspelled middle table forces a database error. The page must show the generic
			// message and no query text.
			Site.Get().Write("TagError.aspx", File.ReadAllText(Path.Combine(Site.Get().Dir, "Tags.aspx")).Replace("MiddleTable=\"book_tags\"", "MiddleTable=\"book_tag\""));
			Browser b = Open("TagError.aspx", "BookTags", "1");
			Assert.DoesNotContain(" FROM ", b.Html);
			// "\b" (char 8) separates the event from its arguments.
			Assert.Contains("Error retrieving data from server.", b.Post("BookTags", "RecordUpdateClick\b1", "BookTags_1_tags", "1"));
		}

		[Fact]
		public void DateHasTriggerAndCalendarAndSavesThePickedDate()
		{
			Browser b = Open("Default.aspx", "Books", "1");
			Assert.Contains("value=\"2001-01-15\" Name=\"Books_1_published\"> <img src=\"/images/date.gif\" id=\"Books_1_published_trigger\" border=0>", b.Behind("Books"));
			Assert.Contains("inputField     :    \"Books_1_published\"", b.Html);
			Assert.Contains("button         :    \"Books_1_published_trigger\"", b.Html);
			b.Post("Books", "RecordUpdateClick\b1", "Books_1_published", "2023-12-24");
			// A picked date is saved with a zero time of day.
			Assert.Equal("2023-12-24 00:00:00", ((System.DateTime)Db.Scalar("SELECT published FROM books WHERE id = 1")).ToString("yyyy-MM-dd HH:mm:ss"));

			Site.Get().Write("TwoDates.aspx", Pages.Books("<datetime Name=\"published\"/><column Name=\"price\" ColumnType=\"datetime\"/>"));
			b = Open("TwoDates.aspx", "Books", "1");
			// Two date fields each get a Calendar.setup call, while the calendar script itself is
			// included once.
			Assert.Equal(2, Count(b.Html, "Calendar.setup("));
			Assert.Equal(1, Count(b.Html, "var Calendar = {"));
		}

		[Fact]
		public void HtmlColumnIsAnEditingAreaAndSavesThePostedHtml()
		{
			Browser b = Open("Default.aspx", "Books", "1");
			string fields = b.Behind("Books");
			Assert.Contains("contenteditable=\"true\"", fields);
			Assert.Contains("<b>First</b> book</div>", fields);
			Assert.Contains("name=\"Books_1_description\"", fields);
			b.Post("Books", "RecordUpdateClick\b1", "Books_1_description", "<p>New <i>html</i></p>");
			Assert.Equal("<p>New <i>html</i></p>", Db.Scalar("SELECT description FROM books WHERE id = 1"));
		}

		[Fact]
		public void EncryptedColumnIsStoredEncryptedAndShownDecrypted()
		{
			Browser b = Open("Default.aspx", "Books", "2");
			b.Post("Books", "RecordUpdateClick\b2", "Books_2_secret", "top secret");
			string stored = (string)Db.Scalar("SELECT secret FROM books WHERE id = 2");
			Assert.False(string.IsNullOrEmpty(stored));
			Assert.DoesNotContain("top secret", stored);
			// Reopening the row shows the value decrypted again.
			Assert.Contains("value=\"top secret\" Name=\"Books_2_secret\"", Open("Default.aspx", "Books", "2").Behind("Books"));

			Site.Get().Write("OtherKey.aspx", Pages.Books("<varchar Name=\"secret\" EncryptionKey=\"another-key\"/>"));
			// Under a different EncryptionKey the stored text must not come back as the plain
			// value.
			Assert.DoesNotContain("top secret", Open("OtherKey.aspx", "Books", "2").Behind("Books"));
		}

		/// <summary>
		/// A solid red PNG of the given size, used as an upload.
		/// </summary>
		static byte[] Png(int width, int height)
		{
			using(Bitmap bitmap = new Bitmap(width, height))
			using(MemoryStream stream = new MemoryStream())
			{
				Graphics.FromImage(bitmap).Clear(Color.Red);
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				return stream.ToArray();
			}
		}

		[Fact]
		public void ImageIsStoredInTheDatabaseAndServed()
		{
			Browser b = Open("Default.aspx", "Books", "1");
			// Row 1's cover is shown through the NfDBImg query at 60px, above the file input.
			Assert.Contains("<img src=\"?NfDBImgEditorID=Books&NfDBImgImageID=1&NfDBImgColumnName=cover\" Width=60px border=0><br><input type=\"file\"", b.Behind("Books"));
			b.Post("Books", "RecordUpdateClick\b1", "Books_1_cover", Png(20, 10));
			Assert.NotNull(Db.Scalar("SELECT cover FROM books WHERE id = 1"));

			Reply image = b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=1&NfDBImgColumnName=cover");
			using(Image served = Image.FromStream(new MemoryStream(image.Body)))
				Assert.Equal(new Size(20, 10), served.Size);
			// Row 2 has no cover, so the site's noimage.gif is served byte for byte.
			Assert.Equal(File.ReadAllBytes(Path.Combine(Site.Example, "images", "noimage.gif")), b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=2&NfDBImgColumnName=cover").Body);
			// An id or column name carrying extra SQL text gets an empty body.
			Assert.Empty(b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=1&NfDBImgColumnName=cover;drop").Body);
			Assert.Empty(b.Fetch("NfDBImgEditorID=Books&NfDBImgImageID=1 or 1&NfDBImgColumnName=cover").Body);
		}

		[Fact]
		public void CancelDropsTheTemporaryUpload()
		{
			Browser b = Open("Default.aspx", "Books", "3");
			// Validation fails on the empty title while a file is uploaded, so the upload is held
			// temporarily.
			b.Post("Books", "RecordUpdateClick\b3", "Books_3_title", "", "Books_3_cover", Png(5, 5));
			Assert.Contains("Please fill in 'Title'.", b.Html);
			b.Event("Books", "RecordCancelClick", "3");
			b.Event("Books", "RecordClick", "", "3");
			// After cancel and reopen, saving another field must not store the earlier upload.
			b.Post("Books", "RecordUpdateClick\b3", "Books_3_pages", "1");
			Assert.Null(Db.Scalar("SELECT cover FROM books WHERE id = 3"));
		}

		[Fact]
		public void ImageInFileModeIsWrittenWithItsSizesNamedByTheKey()
		{
			Site site = Site.Get();
			Directory.CreateDirectory(Path.Combine(site.Dir, "upload"));
			// Page_Load adds a second size: prefix small_, exactly 8 by 4.
			site.Write("Files.aspx", Pages.Books("<image Name=\"cover\" FileTemporaryMode=\"File\" FileDirectory=\"/upload/\"/>") +
				"<script runat=\"server\">protected void Page_Load(object s, System.EventArgs e) { ((ProEdit2.Columns.Image)Books[\"cover\"]).Size = new ProEdit2.ImageSize { Prefix = \"small_\", Width = 8, Height = 4, ResizeMode = ProEdit2.ResizeModes.Absolute }; }</script>");
			Browser b = Open("Files.aspx", "Books", "4");
			b.Post("Books", "RecordUpdateClick\b4", "Books_4_cover", Png(40, 20));
			// The original keeps the uploaded file name (Browser.FileName). The resized copy is
			// named prefix plus key 4, keeping the extension.
			Assert.Equal(new Size(40, 20), Image.FromFile(Path.Combine(site.Dir, "upload", "upload.png")).Size);
			Assert.Equal(new Size(8, 4), Image.FromFile(Path.Combine(site.Dir, "upload", "small_4.png")).Size);
			// No .petmp temporary files may remain after saving.
			Assert.Empty(Directory.GetFiles(Path.Combine(site.Dir, "upload"), "*.petmp"));
			b = Open("Files.aspx", "Books", "4");
			b.Post("Books", "RecordUpdateClick\b4", "Books_4_pages", "44");
			Assert.Equal(44, Db.Scalar("SELECT pages FROM books WHERE id = 4"));
			b = Open("Files.aspx", "Books", "4");
			// A .txt file name is refused and nothing is written under that name.
			b.FileName = "upload.txt";
			b.Post("Books", "RecordUpdateClick\b4", "Books_4_cover", Png(40, 20));
			Assert.Contains("Cannot save file: upload.txt!", b.Html);
			Assert.False(File.Exists(Path.Combine(site.Dir, "upload", "upload.txt")));

			// The form sits inside a PlaceHolder. With no file stored, the img src is the
			// FileDirectory alone.
			site.Write("Nested.aspx", Pages.Books("<image Name=\"secret\" FileTemporaryMode=\"File\" FileDirectory=\"/upload/\"/>").Replace("<form", "<asp:PlaceHolder runat=\"server\"><form").Replace("</form>", "</form></asp:PlaceHolder>"));
			Assert.Contains("<img src=\"/upload/\" name=\"Books_1_secret_imgbox\"  border=0><br><input type=\"file\"", Open("Nested.aspx", "Books", "1").Behind("Books"));
		}
	}
}
