using System;
using System.Web.UI;

namespace ProEdit2.Util
{
	/// <summary>
	/// Keeps the window's scroll position across postbacks, for each mode on its own: a hidden
	/// field a mode, the current mode's field follows the scrolling and is scrolled back to on load,
	/// the others carry their posted values on. Rendered once a page.
	/// </summary>
	internal class BrowserPosition : Control
	{
		private string Mode;

		public BrowserPosition(string mode)
		{
			Mode = mode;
		}

		private int Position(string mode)
		{
			try
			{
				return int.Parse(Page.Request.Form["NfBrowserPosition_" + mode].Split(',')[0]);
			}
			catch
			{
				return 0;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if(Page.Items["NfBrowserPosition"] != null)
				return;
			Page.Items["NfBrowserPosition"] = Mode;

			foreach(string mode in Enum.GetNames(typeof(Modes)))
				writer.Write("<input type=\"hidden\" id=\"NfBrowserPosition_" + mode + "\" name=\"NfBrowserPosition_" + mode + "\" value=\"" + Position(mode) + "\">");
			writer.Write("<script type=\"text/javascript\">\r\n" +
				"(function()\r\n{\r\n" +
				"\tvar field = document.getElementById('NfBrowserPosition_" + Mode + "');\r\n" +
				"\twindow.addEventListener('load', function() { window.scrollTo(0, parseInt(field.value, 10) || 0); });\r\n" +
				"\twindow.addEventListener('scroll', function() { field.value = Math.round(window.pageYOffset || document.documentElement.scrollTop); });\r\n" +
				"})();\r\n</script>");
		}
	}
}
