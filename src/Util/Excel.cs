using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;

namespace ProEdit2.Util
{
	/// <summary>
	/// Exports the rows of an editor's table as an HTML table, the plainest form Excel opens.
	/// </summary>
	internal class Excel
	{
		/// <summary>
		/// The visible columns' titles and values of the current page, or of every row. The
		/// table's own rows are loaded again afterwards.
		/// </summary>
		internal static string ExcelFile(Table table, bool allRows)
		{
			Editor editor = table.ParentEditor;
			table.GetData(true, allRows);
			int[] columns = new ProEdit2.Design.Properties().SortColumns(editor);

			StringBuilder file = new StringBuilder();
			file.Append("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body><table border=1><tr>");
			foreach(int column in columns)
				file.Append("<th>" + HttpUtility.HtmlEncode(table.ColumnsSettings[column].Title) + "</th>");
			file.Append("</tr>");
			foreach(Row row in table.Rows)
			{
				file.Append("<tr>");
				foreach(int column in columns)
					file.Append("<td>" + HttpUtility.HtmlEncode(row[column].Value) + "</td>");
				file.Append("</tr>");
			}
			file.Append("</table></body></html>");

			if(allRows)
				table.GetData(true);
			return file.ToString();
		}

		/// <summary>
		/// Sends the file as an attachment and ends the response. Every row comes from the file
		/// the export click kept in Session["NfExcel"] when there is one.
		/// </summary>
		internal static void StreamToBrowser(Page page, Table table, bool allRows)
		{
			string file = null;
			if(allRows)
				file = (string)page.Session["NfExcel"];
			if(file == null)
				file = ExcelFile(table, allRows);

			string fileName = page.Request.QueryString["filename"];
			if(fileName == null || fileName == "")
				fileName = (table.ParentEditor.Mode == Modes.List ? Path.GetFileNameWithoutExtension(page.Request.FilePath) : "Export") + ".xls";

			page.Response.Clear();
			page.Response.ContentType = "application/vnd.ms-excel";
			page.Response.ContentEncoding = Encoding.UTF8;
			page.Response.AppendHeader("Content-Disposition", "attachment; filename=" + fileName);
			page.Response.Write(file);
			page.Response.End();
		}
	}
}
