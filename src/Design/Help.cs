/*
 * Builds the static help table that lists each toolbar and grid icon beside a short description of
 * what it does. The HTML is a fixed template, and GenerateHelp only substitutes the image location
 * into it, so the returned markup depends on nothing but the path passed in.
 */
using System;

namespace ProEdit2.Design
{
	/// <summary>
	/// Summary description for Help.
	/// </summary>
	internal class Help
	{
		/// <summary>
		/// Returns the help table with every [PATH] token replaced by ImagePath. Each image source
		/// is written as [PATH]/name.gif, so the path should have no trailing slash: "/img" gives
		/// src="/img/excel.gif", while "/img/" gives a double slash. Pager's ImagePath works the
		/// other way, because there file names are appended directly.
		/// </summary>
		public static string GenerateHelp(string ImagePath)
		{
			// Verbatim string, so each doubled quote becomes one quote in the output, and line
			// breaks and indentation are kept as written. The classes nfMainList, nfList, nfTitle
			// and nfRow tie the table to the page's style sheet. Each row pairs one or two icons
			// with a description, so a new icon needs a new row that follows the same [PATH]/file
			// pattern.
			string sTemplate = @"
			<table cellspacing=0 cellpadding=0 >
				<TR>
					<TD>
						<table cellspacing=0 cellpadding=0  class=""nfMainList"">
							<TR>
								<TD class=""nfList nfTitle"" width=80>Icon</TD>
							    <TD class=""nfList nfTitle"">Description</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Help icon"" src=""[PATH]/button_help.gif""></TD>
								<TD class=""nfList nfRow"">Shows this page.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Excel icon"" src=""[PATH]/excel.gif""></TD>
								<TD class=""nfList nfRow"">Export parts or all the data in ProEdit to excel spredsheet.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""New record icon"" src=""[PATH]/new.gif""></TD>
								<TD class=""nfList nfRow"" >Create a new record in the datasource.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Edit record icon"" src=""[PATH]/button_modify.gif""></TD>
								<TD class=""nfList nfRow"" >Edit the current record in the datasource.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Delete record icon"" src=""[PATH]/button_delete.gif""></TD>
								<TD class=""nfList nfRow"">Delete a record from the datasource.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Calendar icon"" src=""[PATH]/date.gif""></TD>
								<TD class=""nfList nfRow"">Shows or hides a visual calendar.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Print icon"" src=""[PATH]/print.gif""></TD>
								<TD class=""nfList nfRow"">Opens a new window with this editor ready to print</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Refresh icon"" src=""[PATH]/button_refresh.gif""></TD>
								<TD class=""nfList nfRow"">Reloads (and updates cached) data from the datasource.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""First record icon"" src=""[PATH]/first.gif"">&nbsp;<IMG Alt=""Last record icon"" src=""[PATH]/last.gif""></TD>
								<TD class=""nfList nfRow"" >Navigate to first or last record in the recordset.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Previous record icon"" src=""[PATH]/button_previous.gif"">&nbsp;<IMG Alt=""Next record icon"" src=""[PATH]/button_next.gif""></TD>
								<TD class=""nfList nfRow"" >Navigate to previous or next page in the recordset.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Search icon"" src=""[PATH]/search.gif""></TD>
								<TD class=""nfList nfRow"" >Shows only the records that is relevante to the search string.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow""><IMG Alt=""Active sort descendingly icon"" src=""[PATH]/sort-down.gif"">&nbsp;<IMG Alt=""Sort descendingly icon"" src=""[PATH]/sort-down2.gif""></TD>
								<TD class=""nfList nfRow"" >Sorts the data descendingly based on the column you currently click on.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow"" ><IMG Alt=""Active sort ascendingly icon"" src=""[PATH]/sort-up.gif"">&nbsp;<IMG Alt=""Sort ascendingly icon"" src=""[PATH]/sort-up2.gif""></TD>
								<TD class=""nfList nfRow"" >Sorts the data ascendingly based on the column you currently click on.</TD>
							</TR>
							<TR>
								<TD class=""nfList nfRow"" ><IMG Alt=""Required field icon"" src=""[PATH]/required.gif""></TD>
								<TD class=""nfList nfRow"" >Indicates the column requires data.</TD>
							</TR>
						</TABLE>
						</TD>
					</TR>
				</TABLE>";
			// String.Replace swaps every occurrence, not only the first, so all image sources
			// share the one path. A null ImagePath removes the token, leaving sources such as
			// /excel.gif.
			return sTemplate.Replace("[PATH]",ImagePath);
		}
	}
}
