/*
 * Streams one image stored in a database column to the HTTP response, chosen by a column name and
 * row key from the request, and ends the response whether or not bytes were written.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;

using System.IO;

namespace ProEdit2.Util
{
	internal class DBImage
	{
		
		
		private static byte[] GetFile(string filePath)
		{
			FileStream fs = new FileStream(filePath,
				FileMode.Open, FileAccess.Read);

			BinaryReader br = new BinaryReader(fs);
			Byte [] bytes = br.ReadBytes((Int32)fs.Length);
			br.Close();
			fs.Close();

			return bytes;
		}
		internal static void Render(Editor editor)
		{
			System.Web.UI.Page page = editor.Page;

			string ColumnName = page.Request["NfDBImgColumnName"];
			string NfDBImgImageID = page.Request["NfDBImgImageID"];

			page.Response.Clear(); 
			page.Response.AppendHeader("cache-control", "private");

			// The column may hold only word characters and spaces and the key only an optional
			// minus and digits, since both are pasted into the SQL text; otherwise the reply is
			// empty.
			if(ColumnName==null || NfDBImgImageID==null
				|| !Regex.IsMatch(ColumnName,@"^[\w ]+$")
				|| !Regex.IsMatch(NfDBImgImageID,@"^-?\d+$"))
			{
				page.Response.End();
				return;
			}
		
			byte[] imgbytes=null;

			DBConnectionTypes conType = editor.DBConnectionType;

			string top="TOP 1";
			string limit="";
			// Example with column Photo and key 42: the default text is "SELECT TOP 1 [Photo] FROM
			// [T] WHERE [Id] = 42", while MySql drops the brackets, quotes the column with
			// backticks and appends LIMIT 1.
			if(conType==DBConnectionTypes.MySql)
			{
				top="";
				limit="LIMIT 1";

			}

			string column = "[" + ColumnName + "]";
			string rest = " FROM [" + editor.Table + "] ";
			rest+="WHERE [" + editor.DefaultTable.ColumnsSettings.GetPrimarykeysNames() + "] = "+NfDBImgImageID + " "+limit;
			if(conType==DBConnectionTypes.MySql)
			{
				rest=rest.Replace("[","").Replace("]","");
				column = "`" + ColumnName + "`";
			}

			string sql = "SELECT " + top + " " + column + rest;
			
			Query query = Query.ExecuteReader(sql,editor.RealConnectionString);
			try
			{
				if(query.Read())
				{
					// A NULL value is replaced by noimage.gif from the folder mapped from
					// ImagePath; no matching row leaves an empty reply.
					if(query.IsDBNull(0))
					{

						imgbytes=GetFile(page.Server.MapPath(editor.ImagePath) +"//noimage.gif");
					}
					else
						imgbytes=(byte[])query[0];


				}
			}
			finally
			{
				query.Close();
			}

			if(imgbytes!=null)
				page.Response.BinaryWrite(imgbytes);


			page.Response.End();
		}
	}
}
