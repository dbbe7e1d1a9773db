using System;
using System.Collections;
using System.Web;

namespace ProEdit2.Util
{
	/// <summary>
	/// The row checkboxes of a list. Each is named by the editor's ID, "_select_" and the row key;
	/// the hidden field "&lt;ID&gt;checkboxes" lists the keys the page showed.
	/// </summary>
	internal class SelectableRows
	{
		internal static string JavaScript =
			"<script type=\"text/javascript\">\r\n" +
			"function NfMultiSelect(header, prefix)\r\n" +
			"{\r\n" +
			"\tvar elements = header.form.elements;\r\n" +
			"\tfor(var i = 0; i < elements.length; i++)\r\n" +
			"\t\tif(elements[i].type == 'checkbox' && elements[i] != header && elements[i].name.indexOf(prefix) == 0)\r\n" +
			"\t\t\telements[i].checked = header.checked;\r\n" +
			"}\r\n" +
			"</script>\r\n";

		private static string Name(Editor editor, string key)
		{
			return editor.ID + "_select_" + key;
		}

		private static bool IsSelected(Editor editor, string key)
		{
			return Array.IndexOf(("" + editor.GetState("SelectedRows")).Split('\b'), key) >= 0;
		}

		private static string Checkbox(Editor editor, string key, string attributes)
		{
			return "<input type=\"checkbox\" name=\"" + HttpUtility.HtmlAttributeEncode(Name(editor, key)) + "\" value=\"1\"" + (IsSelected(editor, key) ? " checked" : "") + attributes + ">";
		}

		internal static string GetHeaderCheckbox(Editor editor, string key)
		{
			return Checkbox(editor, key, " onclick=\"NfMultiSelect(this, '" + editor.ID + "_select_')\"");
		}

		internal static string GetItemCheckbox(Editor editor, string key)
		{
			return Checkbox(editor, key, "");
		}

		/// <summary>
		/// Keys of the posted page are kept when their checkbox was checked and dropped when not;
		/// keys of other pages stay as they were.
		/// </summary>
		internal static void GetSelectedRows(Editor editor)
		{
			string posted = editor.Page.Request.Form[editor.ID + "checkboxes"];
			if(posted == null)
				return;

			ArrayList selected = new ArrayList();
			foreach(string key in ("" + editor.GetState("SelectedRows")).Split('\b'))
				if(key != "")
					selected.Add(key);

			foreach(string key in posted.Split('\b'))
			{
				if(key == "")
					continue;
				selected.Remove(key);
				if(editor.Page.Request.Form[Name(editor, key)] != null)
					selected.Add(key);
			}
			editor.SetState("SelectedRows", String.Join("\b", (string[])selected.ToArray(typeof(string))));
		}
	}
}
