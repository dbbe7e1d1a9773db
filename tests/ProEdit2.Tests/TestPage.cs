using System;
using System.Linq;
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
		string Log = "";

		/// <summary>The editors on the form, taken as an array, so the form can be added to meanwhile.</summary>
		Editor[] Editors
		{
			get { return Form.Controls.OfType<Editor>().ToArray(); }
		}

		/// <summary>
		/// With ?events=1 each editor's events are logged into &lt;!--EVENTS ...--&gt;; with
		/// ?cancel=NAME the handler of that event sets Resume false.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if(Request.QueryString["events"] == null)
				return;
			string cancel = Request.QueryString["cancel"];
			foreach(Editor editor in Editors)
			{
				editor.onNewRecordClick += (s, a) => { Log += "NewRecordClick,"; a.Resume = cancel != "NewRecordClick"; };
				editor.onBeforeValidate += (s, a) => { Log += "BeforeValidate,"; };
				editor.onBeforeUpdateInsert += (s, a) => { Log += "BeforeUpdateInsert:" + string.Join("+", a.Cast<ColumnUpdateInsertEventArgs>().Where(c => !c.Ignore).Select(c => c.Name)) + ","; };
				editor.onAfterUpdateInsert += (s, a) => { Log += "AfterUpdateInsert:" + a.CurrentID + ","; };
				editor.onBeforeDelete += (s, a) => { Log += "BeforeDelete:" + a.CurrentID + ","; a.Resume = cancel != "BeforeDelete"; };
				editor.onAfterDelete += (s, a) => { Log += "AfterDelete:" + a.CurrentID + ","; };
				editor.onExcelExportClick += (s, a) => { Log += "ExcelExportClick,"; a.Resume = cancel != "ExcelExportClick"; };
				editor.onSearchChanged += (s, a) => { Log += "SearchChanged,"; a.SearchString = a.SearchString.Trim(); };
			}
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			base.Render(writer);
			writer.Write("<!--EVENTS " + Log + "-->");
			foreach(Editor editor in Editors)
				if(editor.SelectableRows)
					writer.Write("<!--SELECTED " + editor.ID + ":" + string.Join(",", editor.GetSelectedRows() ?? new string[0]) + "-->");
		}

		protected override void OnPreRenderComplete(EventArgs e)
		{
			base.OnPreRenderComplete(e);
			foreach(Editor editor in Editors)
			{
				if(!editor.Visible || editor.Errors.CriticalCount != 0)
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
