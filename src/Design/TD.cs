/*
 * Builds the opening td tag from its fields and writes it through the buffering writer; Render
 * wraps given content in a cell with only a class set.
 */
using System.Web.UI;
using ProEdit2;
using ProEdit2.Design;

namespace ProEdit2.Design
{
	/// <summary>
	/// Summary description for TD.
	/// </summary>
	internal class TD
	{
		public int Colspan = 1;
		public HorisontalPositions Align = HorisontalPositions.Undefined;
		public VerticalPositions VAlign = VerticalPositions.Top;
		public string Class = null;
		
		public void RenderBeginTag(HtmlTextWriter writer)
		{
			string data = "<td";
			if(Align!=HorisontalPositions.Undefined) data+=" Align=\""+Align.ToString()+"\"";
			// VAlign defaults to Top, so the attribute appears unless it is set to Undefined;
			// class is always written, and is empty when Class is null.
			if(VAlign!=VerticalPositions.Undefined) data+=" VAlign=\""+VAlign.ToString()+"\"";
			data+=" class=\""+Class+"\" ";
			if(Colspan!=1)data+=" colspan="+Colspan;
			data+=">";
			writer.Write(data);
		}
		public void RenderEndTag(HtmlTextWriter writer)
		{
			writer.Write("</td>");
		}

		public static void Render(string content, string Class,  HtmlTextWriter writer)
		{
			TD td = new TD();
			td.Class = Class;

			td.RenderBeginTag(writer);
			writer.Write(content);
			td.RenderEndTag(writer);
		}
	}
}
