using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using ProEdit2.Design;

namespace ProEdit2.Tests
{
	/// <summary>
	/// The example pages inherit this page in the tests. After the editors have rendered their
	/// views (the trial notice in place of rows and fields), it renders with the library's own
	/// code what the trial check hides: the list rows (Templates.CreateRows) or each field of the
	/// open record (Column.Render), between &lt;!--BEHIND id--&gt; and &lt;!--/BEHIND--&gt;.
	/// </summary>
	public class TestPage : Page
	{
		protected override void OnPreRenderComplete(EventArgs e)
		{
			base.OnPreRenderComplete(e);
			foreach(Control control in new System.Collections.ArrayList(Form.Controls))
			{
				Editor editor = control as Editor;
				if(editor == null || !editor.Visible || editor.Errors.CriticalCount != 0)
					continue;
				if(editor.RequiredProEdit != null && (editor.RequiredProEdit.Mode == Modes.List || editor.RequiredProEdit.CurrentID == null))
					continue;
				PlaceHolder holder = new PlaceHolder();
				Form.Controls.Add(holder);
				ProEdit2.Design.HtmlTextWriter writer = new ProEdit2.Design.HtmlTextWriter(holder);
				writer.Write("<!--BEHIND " + editor.ID + "-->");
				Templates templates = new Templates();
				int[] columns = templates.SortColumns(editor);
				if(editor.Mode == Modes.List)
					templates.CreateRows(editor, editor.TreeParentID != null, null, 0, writer, columns, 0, 2);
				else
					foreach(int column in columns)
					{
						writer.Write("<div>" + editor.DefaultTable.ColumnsSettings[column].Title + ":<table><tr>");
						editor.DefaultTable.Rows[0][column].Render(writer);
						writer.Write("</tr></table></div>");
					}
				writer.Write("<!--/BEHIND-->");
				writer.Close();
			}
		}
	}
}
