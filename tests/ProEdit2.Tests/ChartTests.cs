using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace ProEdit2.Tests
{
	/// <summary>Chart columns and the Pie control.</summary>
	public class ChartTests
	{
		public ChartTests()
		{
			// xUnit builds a new instance for every test, so each test starts from freshly created
			// example rows.
			Db.Reset();
		}

		/// <summary>The image a page's img URL answers with in the same session.</summary>
		static Bitmap Fetch(Browser b, string src)
		{
			// The src comes from an HTML attribute, so entities such as &amp; are decoded first;
			// Fetch takes the query without its leading '?'.
			Reply reply = b.Fetch(HttpUtility.HtmlDecode(src).TrimStart('?'));
			// The chart is served as JPEG, which is lossy, so Area matches colours loosely.
			Assert.Equal("image/jpeg", reply.ContentType);
			return new Bitmap(new MemoryStream(reply.Body));
		}

		/// <summary>Pixels near the given pure colour.</summary>
		static int Area(Bitmap image, Color colour)
		{
			int count = 0;
			for(int x = 0; x < image.Width; x++)
				for(int y = 0; y < image.Height; y++)
				{
					Color c = image.GetPixel(x, y);
					// Each channel must lie within 60 of the pure colour, so JPEG-shifted and
					// blended edge pixels still count.
					if(System.Math.Abs(c.R - colour.R) < 60 && System.Math.Abs(c.G - colour.G) < 60 && System.Math.Abs(c.B - colour.B) < 60)
						count++;
				}
			return count;
		}

		[Fact]
		public void HorisontalBarsScaleToTheLargestValue()
		{
			Browser b = new Browser();
			b.Get();
			string rows = b.Behind("Books");
			Assert.Contains("<td width=\"150\" ></td>", rows);
			Assert.Contains("<td width=\"82\" ></td>", rows);
		}

		[Fact]
		public void ChartTypesDrawImagesFollowingTheRows()
		{
			foreach(string type in new[] { "VerticalBarChart", "VerticalBarChart3D", "LineChart", "AreaChart", "PieChart3D" })
			{
				// The first row (110 pages) is expected in red and the second (350) in blue.
				// 110/350 is about 0.31, so red must stay under half of blue.
				Site.Get().Write(type + ".aspx", Pages.Books("<chart Name=\"c\" Title=\"Pages\" ValueColumn=\"pages\" NameColumn=\"title\" ChartType=\"" + type + "\" Width=\"300\" Height=\"200\"/>", "Where=\"books.id IN (1, 25)\""));
				Browser b = new Browser(type + ".aspx");
				b.Get();
				MatchCollection images = Regex.Matches(b.Behind("Books"), "<img src=\"(\\?NfChart=[^\"]*)\">");
				Assert.Single(images);
				using(Bitmap chart = Fetch(b, images[0].Groups[1].Value))
				{
					Assert.Equal(new Size(300, 200), chart.Size);
					// Line and area charts get only the size check.
					if(type != "LineChart" && type != "AreaChart")
						Assert.True(Area(chart, Color.Red) * 2 < Area(chart, Color.Blue), type + ": 110 pages drawn no smaller than 350");
				}
			}
		}

		[Fact]
		public void PieChartColumnAndPieControlDrawPiesOfTheRows()
		{
			Site.Get().Write("PieColumn.aspx", Pages.Books("<chart Name=\"c\" ValueColumn=\"pages\" NameColumn=\"title\" ChartType=\"PieChart\" Width=\"160\"/>", "Where=\"books.id IN (1, 25)\""));
			Browser b = new Browser("PieColumn.aspx");
			b.Get();
			string src = Regex.Match(b.Behind("Books"), "<img src=\"(\\?NfPieChart=[^\"]*)\">").Groups[1].Value;
			// Values and names travel comma-separated in the image URL, with spaces in names
			// encoded as '+'.
			Assert.Contains("&values=110,350&names=Book+01,Book+25", src);
			using(Bitmap pie = Fetch(b, src))
			{
				Assert.Equal(160, pie.Width);
				Assert.True(Area(pie, Color.Red) * 2 < Area(pie, Color.Blue));
			}

			// A comma inside a name must arrive as %2c so the comma-separated names list is not
			// split there.
			Db.Exec("UPDATE books SET title = 'Book, 01' WHERE id = 1");
			b = new Browser();
			string html = b.Get();
			src = Regex.Match(html, "<img src=\"(\\?NfPieChart=PagesPie[^\"]*)\">").Groups[1].Value;
			Assert.Contains("&values=110,120,130,140,150,160,170,180,190,200&names=Book%2c+01,Book+02", src);
			using(Bitmap pie = Fetch(b, src))
				Assert.Equal(200, pie.Width);
		}

		[Fact]
		public void PieDrawsRowsOfOneNameAndZeroValuesInABoundedWidth()
		{
			// Two rows of the same name must still draw two wedges.
			Db.Exec("UPDATE books SET title = 'Same' WHERE id IN (1, 25)");
			Site.Get().Write("PieSame.aspx", Pages.Books("<chart Name=\"c\" ValueColumn=\"pages\" NameColumn=\"title\" ChartType=\"PieChart\"/>", "Where=\"books.id IN (1, 25)\""));
			Browser b = new Browser("PieSame.aspx");
			b.Get();
			string src = Regex.Match(b.Behind("Books"), "<img src=\"(\\?NfPieChart=[^\"]*)\">").Groups[1].Value;
			using(Bitmap pie = Fetch(b, src))
				Assert.True(Area(pie, Color.Red) * 2 < Area(pie, Color.Blue));
			// The requested width is capped at 2000.
			using(Bitmap pie = Fetch(b, src.Replace("&width=150", "&width=100000")))
				Assert.Equal(2000, pie.Width);
			// A zero total draws no wedge, so red stays under 500 pixels.
			using(Bitmap pie = Fetch(b, src.Replace("values=110,350", "values=0,0")))
				Assert.True(Area(pie, Color.Red) < 500, "no wedge drawn of a zero total");
		}
	}
}
