namespace ProEdit2.Tests
{
	/// <summary>Pages the tests add to a site beside the example's.</summary>
	public static class Pages
	{
		/// <summary>A page with one editor of the books table, its attributes and column tags as given.</summary>
		public static string Books(string columns, string attributes = "")
		{
			return "<%@ Page Language=\"C#\" Inherits=\"ProEdit2.Tests.TestPage\" %>\n<%@ Register TagPrefix=\"pe\" Namespace=\"ProEdit2\" Assembly=\"ProEdit2\" %>\n" +
				"<html><body><form id=\"Form1\" runat=\"server\">\n<pe:Editor id=\"Books\" runat=\"server\" Table=\"books\" AllowNew=\"true\" AllowEdit=\"true\" AllowUpdate=\"true\" AllowDelete=\"true\" AllowCancel=\"true\" " + attributes + ">\n" +
				columns + "\n</pe:Editor>\n</form></body></html>";
		}
	}
}
