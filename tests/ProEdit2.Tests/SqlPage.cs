using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using ProEdit2.Columns;

namespace ProEdit2.Tests
{
	/// <summary>
	/// Answers with the backend an editor of books(id, title) picks for ?cs= and the list query it
	/// builds for ?page=, ?search=, ?order= and ?current=; the schema is given, not loaded.
	/// </summary>
	public class SqlPage : Page
	{
		protected override void OnLoad(EventArgs e)
		{
			Editor editor = new Editor();
			editor.ID = "Books";
			Controls.Add(editor);
			editor.ConnectionString = Request.QueryString["cs"];
			editor.Table = "books";
			editor.DefaultTable.GotSchema = true;
			Int id = new Int("id", editor);
			id.IsInDB = id.Primarykey = true;
			Varchar title = new Varchar("title", editor);
			title.IsInDB = true;
			editor.DefaultTable.ColumnsSettings.Add(id);
			editor.DefaultTable.ColumnsSettings.Add(title);
			editor.PageNumber = int.Parse(Request.QueryString["page"] ?? "1");
			editor.DefaultTable.Search = Request.QueryString["search"] ?? "";
			editor.OrderBy = Request.QueryString["order"] ?? "";
			editor.CurrentID = Request.QueryString["current"];

			ProEdit2.DB.Interface backend = editor.DefaultTable.DBInterface;
			string sql = "";
			if(backend is ProEdit2.DB.MSSQL2000)
				sql = ((ProEdit2.DB.MSSQL2000)backend).CreateQueryList(editor.DefaultTable);
			else if(backend is ProEdit2.DB.Access)
			{
				backend.GetData(editor.DefaultTable);
				sql = Regex.Match(editor.DebugString, "<b>Access.GetData</b> - (.*?)<br>").Groups[1].Value;
			}
			Response.Write(backend.GetType().Name + ": " + sql);
			Response.End();
		}
	}
}
