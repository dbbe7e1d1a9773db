using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2.Util.HTML
{
	/// <summary>
	/// A simple HTML editor: a toolbar, an editable div and a hidden textarea named ID that
	/// carries the edited HTML back with the form.
	/// </summary>
	public class Editor : Control
	{
		private string _DefaultPath = null;
		private Unit _Width = Unit.Empty;
		private Unit _Height = Unit.Empty;
		private string _Text = null;

		/// <summary>
		///		Gets or sets the image folder path
		/// </summary>
		public string DefaultPath
		{
			get
			{
				return _DefaultPath;
			}
			set
			{
				_DefaultPath = value;
			}
		}
		/// <summary>
		///		Gets or sets the width of the editing area
		/// </summary>
		public Unit Width
		{
			get
			{
				return _Width;
			}
			set
			{
				_Width = value;
			}
		}
		/// <summary>
		///		Gets or sets the height of the editing area
		/// </summary>
		public Unit Height
		{
			get
			{
				return _Height;
			}
			set
			{
				_Height = value;
			}
		}
		/// <summary>
		///		Gets or sets the HTML being edited
		/// </summary>
		public string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				_Text = value;
			}
		}

		/// <summary>
		///		Writes the toolbar, the editable div and the hidden textarea. The field name is the
		///		plain ID, since the posted value is read back with Request.Form[ID].
		/// </summary>
		protected override void Render(HtmlTextWriter writer)
		{
			string area = ID + "_area";
			string value = ID + "_value";
			string text = (Text == null) ? "" : Text;
			// Copies the div's HTML into the textarea; __doPostBack submits without a submit event.
			string sync = "document.getElementById('" + value + "').value=document.getElementById('" + area + "').innerHTML;";

			string style = "border:1px solid #999;overflow:auto;";
			if (Width != Unit.Empty) style += "width:" + Width + ";";
			if (Height != Unit.Empty) style += "height:" + Height + ";";

			writer.Write("<div class=\"nfEditToolbar\">");
			WriteButton(writer, "<b>B</b>", "document.execCommand('bold',false,null);", sync);
			WriteButton(writer, "<i>I</i>", "document.execCommand('italic',false,null);", sync);
			WriteButton(writer, "<u>U</u>", "document.execCommand('underline',false,null);", sync);
			WriteButton(writer, "1.", "document.execCommand('insertOrderedList',false,null);", sync);
			WriteButton(writer, "&bull;", "document.execCommand('insertUnorderedList',false,null);", sync);
			WriteButton(writer, "Link", "var u=prompt('URL','http://');if(u)document.execCommand('createLink',false,u);", sync);
			writer.Write("</div>");
			writer.Write("<div id=\"" + area + "\" contenteditable=\"true\" class=\"nfEditField\" style=\"" + style + "\"" +
				" oninput=\"" + sync + "\" onblur=\"" + sync + "\">" + text + "</div>");
			writer.Write("<textarea id=\"" + value + "\" name=\"" + ID + "\" style=\"display:none\">" +
				HttpUtility.HtmlEncode(text) + "</textarea>");
		}

		private void WriteButton(HtmlTextWriter writer, string label, string command, string sync)
		{
			// Cancelling mousedown keeps the focus and selection in the editing area.
			writer.Write("<button type=\"button\" onmousedown=\"return false;\" onclick=\"" + command + sync + "\">" +
				label + "</button>");
		}
	}
}
