using System;
using System.Text.RegularExpressions;
using System.Web.UI;
using ProEdit2.Columns;

namespace ProEdit2.Tests
{
	/// <summary>
	/// Answers with the backend an editor of books(id, title) picks for ?cs= and the list query it
	/// builds for ?page=, ?search=, ?order= and ?current=; the schema is given, not loaded. With
	/// ?save=N it saves title Ann and pages N (id an identity) instead, a new record or ?current=;
	/// with ?parent=ID it counts the rows of the author ID, as a child of an authors editor.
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
			string sql = "", save = Request.QueryString["save"];
			if(save != null)
			{
				id.Identity = true;
				Int pages = new Int("pages", editor);
				pages.IsInDB = true;
				editor.DefaultTable.ColumnsSettings.Add(pages);
				editor.DefaultTable.GotData = true;
				backend.GetEmptyData(editor.DefaultTable);
				Row row = editor.DefaultTable.Rows[0];
				row.Columns["title"].Value = "Ann";
				row.Columns["pages"].Value = save;
				string current = editor.CurrentID;
				if(current == null)
					backend.InsertColumn(ref current, row);
				else
					backend.UpdateColumn(ref current, row);
			}
			else if(Request.QueryString["parent"] != null)
			{
				Editor authors = new Editor();
				authors.ID = "Authors";
				Controls.Add(authors);
				authors.ConnectionString = editor.ConnectionString;
				authors.Table = "authors";
				authors.DefaultTable.GotSchema = true;
				Int key = new Int("id", authors);
				key.IsInDB = key.Primarykey = true;
				authors.DefaultTable.ColumnsSettings.Add(key);
				authors.CurrentID = Request.QueryString["parent"];
				editor.RequiredEditor = "Authors";
				Foreignkey author = new Foreignkey("author_id", editor);
				author.IsInDB = true;
				author.TableName = "authors";
				author.Table.GotSchema = true;
				editor.DefaultTable.ColumnsSettings.Add(author);
				backend.RecordCount(editor.DefaultTable);
			}
			if(save != null || Request.QueryString["parent"] != null)
				sql = Regex.Match(editor.DebugString, "<b>\\w+\\.(InsertColumn|UpdateColumn|RecordCount)</b> - (.*?)<br>").Groups[2].Value;
			else if(backend is ProEdit2.DB.MSSQL2000)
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
