/*
 * Gathers written text in a buffer and turns it into a literal control on the target whenever a
 * control is written, keeping text and controls in order; Close must be called to flush trailing
 * text.
 */
using System.Web.UI;
using System.Text;
using ProEdit2;
using ProEdit2.Design;

namespace ProEdit2.Design
{
	/// <summary>
	/// Summary description for HtmlTextWriter
	/// </summary>
	internal class HtmlTextWriter
	{
		private StringBuilder sb = new StringBuilder();
		private Control Parent;

		public void Write(string text)
		{
			sb.Append(text);
		}

		public void Write(Control control)
		{
			if(sb.Length!=0)
			{
				Parent.Controls.Add(new LiteralControl(sb.ToString()));
				sb = new StringBuilder();
			}

			Parent.Controls.Add(control);
		}

		public void Close()
		{
			if(sb.Length!=0)
			{
				Parent.Controls.Add(new LiteralControl(sb.ToString()));
				sb = new StringBuilder();
			}
		}

		
		public HtmlTextWriter(Control control)
		{
			Parent = control;
		}
	}
}
