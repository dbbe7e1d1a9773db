/*
 * Renders an editor control as HTML tables, either as a list of records or as a form for one
 * record. DesignRender.Render writes the outer frame and the error panel, then hands off to
 * RenderList or RenderEdit, which build on the helpers in Properties. Both modes prepare in the
 * same order: they shorten ID titles, compute bar maxima, order the visible columns by Priority,
 * and then call CreateTitle. If CreateTitle returns false, because the trial has expired or no
 * valid key is present, the body is not written. List mode writes sortable header cells and then
 * rows through the recursive CreateRows, which collects checkbox keys in the checkboxlist field
 * for a hidden input.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Web.UI.WebControls;
using System.Web.UI;
using ProEdit2.Util;
using ProEdit2.Columns;
using System.Drawing.Design;

namespace ProEdit2.Design
{
	/// <summary>
	/// Helpers shared by the list and edit templates; each takes the Editor as an argument and
	/// keeps no state of its own.
	/// </summary>
	internal class Properties
	{
		/// <summary>
		/// Returns the ColumnsSettings indexes of the columns whose ShouldShow() is true, ordered
		/// by ascending Priority; the array length equals the visible column count.
		/// </summary>
		internal int[] SortColumns(Editor Editor)
		{	
			Editor.Page.Trace.Warn("Start SortColumns();");

			int[] sortedColumns;

			// First pass only counts visible columns, so the array can be sized exactly before it
			// is filled.
			int antalSyligaKolumner=0;

			for(int i=0;i<Editor.DefaultTable.ColumnsSettings.Count;i++)
				if(Editor.DefaultTable.ColumnsSettings[i].ShouldShow())
					antalSyligaKolumner ++;

			sortedColumns = new int[antalSyligaKolumner];
	

			int j = 0;
			for(int i=0;i<Editor.DefaultTable.ColumnsSettings.Count;i++)
				if(Editor.DefaultTable.ColumnsSettings[i].ShouldShow()){
					sortedColumns[j] = i;
					j++;
				}

			// Every pair (i, j2) is compared and swapped when entry i has the lower Priority,
			// which leaves the array ascending; e.g. priorities [2,1] become [1,2] when i=1, j2=0
			// swaps them.
			for(int i=0;i<sortedColumns.Length;i++)
				for(int j2=0;j2<sortedColumns.Length;j2++)
					if(Editor.DefaultTable.ColumnsSettings[sortedColumns[i]].Priority<Editor.DefaultTable.ColumnsSettings[sortedColumns[j2]].Priority)
					{
						int tmpInt = sortedColumns[i];
						sortedColumns[i] = sortedColumns[j2];
						sortedColumns[j2]=tmpInt;
					}
			Editor.Page.Trace.Warn("Finish SortColumns();");

			return sortedColumns;
		}
		

		/// <summary>
		/// Registers the named stylesheet once per page under the key "NfStyle"; the Editor's
		/// StyleName takes precedence over the configured NfStyle, and an empty name writes
		/// nothing.
		/// </summary>
		internal void CreateStyleSheet(Editor Editor) 
		{
            string NfStyle = Editor.StyleName;
            if (NfStyle == null)
            {
                NfStyle = Config.Get("NfStyle", "");
            }
			if(NfStyle == "") 
				return;

			// A second editor on the same page returns here, so the style block is emitted only
			// once.
			if(Editor.Page.IsClientScriptBlockRegistered("NfStyle")) 
				return;
			Editor.Page.Trace.Warn("CreateStyleSheet();");
			Editor.Page.RegisterClientScriptBlock("NfStyle","<div id=\"nfStyle\"><style type=\"text/css\">"+Style.GetStyle(NfStyle,Editor.ImagePath)+"</style></div>");
		}

		/// <summary>
		/// In list mode only, sets MaxSize on every cell of each horizontal-bar chart column to the
		/// largest integer value in that column, so bars can be scaled relative to it.
		/// </summary>
		internal void UpdateBars(Editor Editor) 
		{	
			if(Editor.Mode != Modes.List)
				return;

			for(int i=0;i<Editor.DefaultTable.ColumnsSettings.Count;i++){

				if(!(Editor.DefaultTable.ColumnsSettings[i] is Columns.Chart))
					continue;
				
				if(((Columns.Chart)Editor.DefaultTable.ColumnsSettings[i]).ChartType != ChartTypes.HorisontalBar)
					continue;
			
				int iMax = 0;

				for(int y=0;y<Editor.DefaultTable.Rows.Count;y++) {

					// Cells with a ValueColumn get iValue parsed from their own Value first, then
					// from the named value column of the same row, and 0 if both fail; the cast
					// truncates, so "3.7" gives 3.
					if(((Columns.Chart)Editor.DefaultTable.Rows[y].Columns[i]).ValueColumn != null) 
					{
						Columns.Chart ch = (Columns.Chart)Editor.DefaultTable.Rows[y].Columns[i];
						String valueColumn = ch.ValueColumn;

						try {
							ch.iValue = (int)Single.Parse(ch.Value);
						} catch{	
							try {
								ch.iValue = (int)Single.Parse(Editor.DefaultTable.Rows[y].Columns[valueColumn].Value);
							} catch {
								ch.iValue = 0;
							}
						}
					}
						
					// Cells without a ValueColumn still take part in the maximum with whatever
					// iValue they already hold.
					int iValue = ((Columns.Chart)Editor.DefaultTable.Rows[y].Columns[i]).iValue;
					if(iValue>iMax)
						iMax = iValue;
				}

				for(int y=0;y<Editor.DefaultTable.Rows.Count;y++)
					((Columns.Chart)Editor.DefaultTable.Rows[y].Columns[i]).MaxSize = iMax;
			}
		}

		/// <summary>
		/// When AutomaticallyRemoveID is set, columns whose Title still equals their Name and ends
		/// in "ID" in any case lose that suffix and one trailing underscore: "Customer_ID" becomes
		/// "Customer", "OrderId" becomes "Order".
		/// </summary>
		internal void AutoRemoveID(Editor Editor) 
		{
			if(Editor.AutomaticallyRemoveID) 
			{
				for(int i=0;i<Editor.DefaultTable.ColumnsSettings.Count;i++)
				{
					string s = Editor.DefaultTable.ColumnsSettings[i].Title;

					// A Title that differs from the Name was set explicitly and is left alone.
					if(s!=Editor.DefaultTable.ColumnsSettings[i].Name)
						continue;

					if(!s.ToUpper().EndsWith("ID"))
						continue;

					s = s.Substring(0,s.Length-2);
					if(s.ToUpper().EndsWith("_"))
						s = s.Substring(0,s.Length-1);

					Editor.DefaultTable.ColumnsSettings[i].Title = s;
				}
			}
		}


		/// <summary>
		/// Writes the title row with the caption and the icon links. It returns false after writing
		/// a notice when the trial has expired or no valid key is present, which tells RenderList
		/// and RenderEdit to skip their body.
		/// </summary>
		internal bool CreateTitle(Editor Editor, bool List, HtmlTextWriter writer, int[] SortedColumnID)
		{
			string tdclass = "nfList";
			if(!List)
				tdclass = "nfEdit";

			writer.Write("<tr>");

			bool showTitleLine = false;
			showTitleLine |= (Editor.Title!=null && Editor.Title!="");
			showTitleLine |= Editor.DoRemark;
			showTitleLine |= Editor.ShowHelp;
			showTitleLine |= Editor.ShowRefresh;
			showTitleLine |= Editor.ExcelExport && Editor.Mode == Modes.List;
			showTitleLine |= Editor.ShowPrint && Editor.Mode == Modes.List;			

			// Outside trial mode, the whole title line is hidden unless the key is valid.
			if(!Editor.DoRemark)
				showTitleLine &= Editor.IsValidkey();
			
			bool showTitleString = false;
			showTitleString |= (Editor.Title!=null && Editor.Title!="");
			showTitleString |= Editor.DoRemark;
			if(!Editor.DoRemark)
				showTitleString &= Editor.IsValidkey();

			bool showIcons = false;
			showIcons |= Editor.ShowHelp;
			showIcons |= Editor.ShowRefresh;
			showIcons |= Editor.ExcelExport && Editor.Mode == Modes.List;
			showIcons |= Editor.ShowPrint && Editor.Mode == Modes.List;

			if(showTitleLine) 
			{				
				writer.Write("<tr>");

				TD td = new TD();
				if(List)
					td.Colspan = SortedColumnID.Length + 2;
				else
					td.Colspan = 2+(Editor.ShowRequiredIcon?1:0);
				td.Class = tdclass + " nfTitle";

				td.RenderBeginTag(writer);			
			
				writer.Write("<table border=0 cellspacing=0 cellpadding=0 width=100%><tr>");
				
				if(showTitleString) {
					writer.Write("<td><span class=\"nfTitle\">");
					// The title text is written only while the trial has not expired, or when not
					// in trial mode at all.
					if(!Editor.DoRemark || Editor.TimeToLive>System.DateTime.Now) {
						if(Editor.Title!="")
							writer.Write(Editor.Title);
						if(Editor.Title!="" && Editor.DoRemark)
							writer.Write(" - ");
					}
					if(Editor.DoRemark) {
						writer.Write("<a href=\"http://vendor.example\" target=\"_blank\" style=\"text-decoration:none;\">ProEdit2 TRIAL VERSION</a>");
						writer.Write(" - Expires: "+Editor.TimeToLive.ToShortDateString());
					}
					writer.Write("</span></td>");
				}
			
				if(showIcons) {
					writer.Write("<td align=right>");
					
					if(Editor.ExcelExport && Editor.Mode == Modes.List)
						writer.Write(Buttons.ImageControl(
							Editor,Editor.ImagePath+"excel.gif","ExcelExportClick",new string[]{},null,Editor.GetSentence("Export to Excel")));

					if(Editor.ShowPrint && Editor.Mode == Modes.List)
					{
						PrintElement pe = new PrintElement(Editor,Editor.ImagePath+"print.gif");
						writer.Write("&nbsp;");
						writer.Write(pe);
					}					
					if(Editor.ShowRefresh) {
						// The refresh icon posts back to the Editor with the event argument
						// "refresh".
						string click = Editor.Page.GetPostBackClientEvent(Editor,"refresh");
						writer.Write("&nbsp;<a href=\"#\" onClick=\""+click+";return false;\"><img src=\""+Editor.ImagePath+"button_refresh.gif\" border=0 alt=\"Refresh page\"></a>");
					}
					if(Editor.ShowHelp)
						writer.Write("&nbsp;<a href=\"#\" onClick=\"window.open('?ShowHelp=true','_blank','width=475,height=425,menubar=no,scrollbars=yes');return false;\"><img src=\""+Editor.ImagePath+"button_help.gif\" border=0 alt=\"Help\"></a>");
					writer.Write("</td>");
				}			

				// An expired trial replaces the title with a notice and returns false, so no
				// records are written.
				if(Editor.DoRemark && Editor.TimeToLive<System.DateTime.Now) 
				{
					TD td2 = new TD();
					if(List)
						td2.Colspan = SortedColumnID.Length + 2;
					else
						td2.Colspan = 2+(Editor.ShowRequiredIcon?1:0);
					td2.Class = tdclass + " nfTitle";
					td2.RenderBeginTag(writer);

					
					writer.Write("This trial version of ProEdit2 has expired.<br>");
					writer.Write("<br>");
					writer.Write("Buy the full version at <a href=\"http://vendor.example\" target=\"_blank\">http://vendor.example</a><br> ");
					writer.Write("<br>");
					writer.Write("<br>");
					writer.Write("<br>");
					writer.Write("We hope you have enjoyed the trial period!");
					writer.Write("<br>");
					writer.Write("<br>");
					writer.Write("<div align=right>The ProEdit2 Team</div>");

					td2.RenderEndTag(writer);

					writer.Write("</tr>");
					return false;
				}
				
				writer.Write("</tr></table>");

				td.RenderEndTag(writer);

				writer.Write("</tr>");
			}
			
			// Without trial mode and without a valid key, showTitleLine is already false, so only
			// this notice is written, and false stops the body.
			if(!Editor.DoRemark && !Editor.IsValidkey()) 
			{
				TD td2 = new TD();
				if(List)
					td2.Colspan = SortedColumnID.Length + 2;
				else
					td2.Colspan = 2+(Editor.ShowRequiredIcon?1:0);
				td2.Class = tdclass + " nfTitle";
				td2.RenderBeginTag(writer);


				writer.Write("License not specified.<br>");
				writer.Write("<br>");
				writer.Write("Please buy the full version at <a href=\"http://vendor.example\" target=\"_blank\">http://vendor.example</a><br> ");
				writer.Write("<br>");
				writer.Write("<br>");
				writer.Write("<br>");
				writer.Write("Need help using the full version? Please read the documentation.");
				writer.Write("<br>");
				writer.Write("<br>");
				writer.Write("<div align=right>The ProEdit2 Team</div>");

				td2.RenderEndTag(writer);

				writer.Write("</tr>");
				return false;
			}
			
			
			writer.Write("</tr>");

			return true;
		}

		/// <summary>
		/// Writes the new-record button only when AllowNew is set, followed by a line break either
		/// way; RenderList calls it after it may have cleared AllowNew for tables without a primary
		/// key.
		/// </summary>
		internal void CreateNewPostButton(Editor Editor, HtmlTextWriter writer) 
		{
			if(Editor.AllowNew) {
				writer.Write(Buttons.TextButtonControl(
					Editor,Editor.GetSentence("NewRecord"),"NewRecordClick",
					new string[]{}));
				writer.Write("&nbsp;");
			}
			writer.Write("<br>");
		}

		internal void CreateSearchField(Editor Editor, HtmlTextWriter writer) 
		{
			string writestring;

			// The field name is the Editor's UniqueID plus "_search", and the current search text
			// is attribute-encoded back into it so it survives the round trip.
			writestring = "<input type=\"text\" size=7 name=\""+Editor.UniqueID+"_search\" value=\""+System.Web.HttpUtility.HtmlAttributeEncode(Editor.Search)+"\">";
			writer.Write(writestring);

			writer.Write(Buttons.ImageControl(
				Editor,Editor.ImagePath+"search.gif","SearchClick",new string[]{},null,Editor.GetSentence("Search")));
		}

		/// <summary>
		/// Writes the pager unless PagerType is None, passing RecordCount-1 together with the
		/// Editor's page number, length, width and type.
		/// </summary>
		internal void CreatePager(Editor Editor, HtmlTextWriter writer) 
		{
			if(Editor.PagerType == PagerTypes.None)
				return;

			Pager p = new Pager(Editor,Editor.DefaultTable.RecordCount-1,Editor.ImagePath);
			p.Page = Editor.Page;
			p.CurrentPage = Editor.PageNumber;
			p.PagerWidth = Editor.PagerWidth;
			p.PageLength = Editor.PageLength;
			p.PagerType = Editor.PagerType;
			writer.Write(p);
		}
	}

	/// <summary>
	/// Templates adds the list and edit layouts on top of the Properties helpers.
	/// </summary>
	internal class Templates : Properties 
	{

		/// <summary>
		/// Accumulates "\b"-separated checkbox keys across header and rows; it is written to a
		/// hidden field so the selection can be read on postback.
		/// </summary>
		string checkboxlist = "";

			/// <summary>
			/// Writes the record list: search box, a header row with sort links, the rows in tbody,
			/// a hidden input with the checkbox keys, and then the new-record button, search box
			/// and pager below.
			/// </summary>
			internal void RenderList(ref Editor Editor, ref HtmlTextWriter writer) {

				// The top search box is left out once a trial has expired.
				if(!Editor.DoRemark || Editor.TimeToLive>System.DateTime.Now) 
					if(Editor.SearchBox == Positions.Top)
						CreateSearchField(Editor,writer);

			String strWidth="";
			if(!Editor.Width.IsEmpty)
				strWidth=" Width=\""+Editor.Width.ToString()+"\"";

            writer.Write("<table id=\"peContent_" + Editor.UniqueID + "\" cellspacing=0 cellpadding=0 border=0" + strWidth + " class=\"nfMainList\">");            
            writer.Write("<thead>");
            if (Editor.PinHeaders)
            {
                // Pinned headers use the Editor's Height when one is set, or else 300 pixels, as
                // the height of the scrolling area.
                int Height = 300;
                if (!Editor.Height.IsEmpty)
                    Height = (int)Editor.Height.Value;

                ScrollTable.MakeScrollAble("peContent_" + Editor.UniqueID, Editor.Page, Height);
            }

			// Preparation must precede CreateTitle: title cleanup, bar maxima, then the column
			// order whose length sets the header colspan.
			AutoRemoveID(Editor);

            if (Editor.RememberBrowserPosition)
            {
                BrowserPosition bp = new BrowserPosition(Editor.Mode.ToString());

                Editor.Controls.Add(bp);
            }
			UpdateBars(Editor);
			int[] SortedColumnID = SortColumns(Editor);

			if(CreateTitle(Editor,true,writer,SortedColumnID)) 
			{

                //If the key can not be identified we will not allow edit, new and delete commands
                if (Editor.DefaultTable.ColumnsSettings.GetPrimarykey() == null)
                {
                    // These flags are cleared before any row or the new-record button is written,
                    // so no edit, delete or new controls appear.
                    Editor.AllowDelete = false;
                    Editor.AllowEdit = false;
                    Editor.AllowNew = false;

                }



				writer.Write("<tr>");

                TD td;

                if (Editor.SelectableRows)
                {
                    td = new TD();
                    td.Class = "nfList nfHeadding";
                    td.Align = HorisontalPositions.Left;
                    td.VAlign = VerticalPositions.Middle;

                    td.RenderBeginTag(writer);
                    writer.Write(SelectableRows.GetHeaderCheckbox(Editor, "heading;" + Editor.PageNumber));

                    // The header checkbox key is "heading;" plus the page number, appended to the
                    // same list as the row keys.
                    checkboxlist = checkboxlist + "heading;" + Editor.PageNumber + "\b";

                    td.RenderEndTag(writer);
                }
                else
                    TD.Render("&nbsp;", "nfList nfHeadding", writer);               

                TD td2 = new TD();

				for(int sortedColumnIDX=0;sortedColumnIDX<SortedColumnID.Length;sortedColumnIDX++) 
				{
					
					td2.Class = "nfList nfHeadding";
					td2.Align = HorisontalPositions.Left;
					td2.VAlign = VerticalPositions.Middle;
					
					td2.RenderBeginTag(writer);

					// Only database columns marked Sortable get a sort key; the key also looks up
					// the current sort state in OrderBySortList.
					if(Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].IsInDB && Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Sortable) 
					{

						string[] sorting_cols = new string[1];
						if(!(Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]] is Foreignkey))
							sorting_cols[0] = Editor.DefaultTable.TableName+"."+Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Name;
						else
						{
							Foreignkey fk = (Foreignkey)Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]];
							// Foreign key columns sort on the referenced value column under an
							// alias built from the column index and table name, e.g. index 3 on
							// table Customers with ValueColumn Name gives "[_pk3_Customers].Name".
							sorting_cols[0] = "[_pk"+SortedColumnID[sortedColumnIDX]+"_"+fk.Table.TableName+"]."+fk.ValueColumn;
						}

						string columnTitle;
						if(!Editor.AllowSort)
							columnTitle = Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Title;
						else
							columnTitle = Buttons.Anchor(Editor,Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Title,"ColumnTitleClick",sorting_cols);
						
						
						if(Editor.ShowSortIcons && Editor.DefaultTable.OrderBySortList[sorting_cols[0]]!=null){
						
							// The icon file name encodes the sort direction and whether the sort
							// is primary: a descending sort with Pri not 0 uses "sort-down2.gif",
							// and a primary ascending sort uses "sort-up.gif".
							string sortFile = "sort-";
						
							if(Editor.DefaultTable.OrderBySortList[sorting_cols[0]].Desc)
								sortFile += "down";
							else 
								sortFile += "up";
						
							if(Editor.DefaultTable.OrderBySortList[sorting_cols[0]].Pri!=0)
								sortFile += "2";
						
							sortFile += ".gif";
						
							columnTitle += "&nbsp;"+"<img src=\""+Editor.ImagePath+sortFile+"\" border=0>";
						}
					
						writer.Write("<strong>"+columnTitle+"</strong>");
						
					}
					else
					{
						writer.Write("<strong>"+Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Title+"</strong>");
					}
						
                    td2.RenderEndTag(writer);
				}	

                TD.Render("&nbsp;", "nfList nfHeadding", writer);

				writer.Write("</tr>");
                writer.Write("</thead>");



				bool isTree;
				// Tree mode is on whenever a TreeParentID column is named; rows are then nested
				// under their parents instead of being listed in table order.
				isTree = Editor.TreeParentID!=null;


                String nfStyle = Editor.StyleName;
                if (nfStyle == null)
                {
                    nfStyle = Config.Get("NfStyle", "");
                }

                // The style text is loaded with an empty image path only so the row style names
                // can be counted below.
                nfStyle = Style.GetStyle(nfStyle, "");

                // Counts the alternating row styles the stylesheet defines: nfRow, then nfRow2,
                // nfRow3, ... as long as the next name is present in the style text.
                int numberOfStyleRows=1;
                while (nfStyle.IndexOf("nfRow" + (numberOfStyleRows + 1)) > 0)
                {
                    numberOfStyleRows++;
                }

                writer.Write("<tbody>");

				
				//recursively create rows depending on TreeParentID
				CreateRows(Editor,isTree,null,0,writer,SortedColumnID,0,numberOfStyleRows);
                writer.Write("</tbody>");
			}

			// Each key in the list ends with "\b", so a postback can split the field value on that
			// character.
			writer.Write("<input type=hidden name='"+Editor.ID+"checkboxes' value='"+checkboxlist+"'/>");

			


			writer.Write("</tr>");

			writer.Write("</table>");
			

			// With the search box at the bottom, the new-record button and the search field share
			// one table row; otherwise only the button is written.
			if(Editor.SearchBox == Positions.Bottom)
			{

				writer.Write("<table cellspacing=0 cellpadding=0  width=100%>" +
					"<td>");
				CreateNewPostButton(Editor,writer);
				writer.Write("</td><td align=right>");
				CreateSearchField(Editor,writer);
				writer.Write("</td></table>");

			}else
				CreateNewPostButton(Editor,writer);
				
			CreatePager(Editor,writer);
		}


		/// <summary>
		/// Recursive method to create rows
		/// </summary>
		/// <param name="Editor">The Editor</param>
		/// <param name="tree">Is this a tree</param>
		/// <param name="parentID">TreeparentID</param>
		/// <param name="level">Level of the tree</param>
		/// <param name="writer">HtmlTextWriter</param>
		/// <param name="numberOfRowsDrawn">How many rows has ben drawn so far</param>
		/// <returns>How many rows has ben drawn so far, children included</returns>
		internal int CreateRows(Editor Editor, bool tree, string parentID, int level, HtmlTextWriter writer, int[] sortedColumnID, int numberOfRowsDrawn, int styleRows) {
			// Cycles through the style numbers, so with 3 row styles the rows get nfRow, nfRow2,
			// nfRow3, nfRow, and so on; the count restarts on each recursive call.
			int nfRowsstyle = 0;

			for(int i=0 ; i<Editor.DefaultTable.Rows.Count ; i++) 
			{
				// In tree mode, only rows whose parent column matches parentID belong at this
				// level.
				if (tree)
					if (Editor.DefaultTable.Rows[i].Columns[Editor.TreeParentID].Value != parentID)
						continue;

				numberOfRowsDrawn++;
				nfRowsstyle++;	

				string tdclass;

				if (nfRowsstyle == 1)
					tdclass = "nfList nfRow";
				else
					tdclass = "nfList nfRow" + nfRowsstyle;

				// Reset after the last style number, so with styleRows 1 every row gets nfRow.
				if (nfRowsstyle >= styleRows)
					nfRowsstyle = 0;

				bool drawRow = true;

				if (tree)
				{
					// Only tree mode pages here; if PageNumber or PageLength is 0, every row is
					// drawn.
					if(Editor.PageNumber != 0 && Editor.PageLength != 0 )
					{
						// Page 2 with PageLength 10 stops once the 21st row is reached and skips
						// rows 1 to 10. A child call returns its count, so the caller goes on
						// counting after the children.
						if (numberOfRowsDrawn > Editor.PageNumber * Editor.PageLength)
							return numberOfRowsDrawn;

						if (numberOfRowsDrawn <= (Editor.PageNumber-1) * Editor.PageLength)
							drawRow = false;
					}
				}

				if (drawRow)
				{
					string RowHighLight="";
					if(!Editor.RowHighLight.Equals(Color.Empty))
					{
						// The Editor's highlight colour is copied onto the row; the mouse handlers
						// save the current background in savecolor and restore it on mouse out.
						Editor.DefaultTable.Rows[i].RowHighLight = Editor.RowHighLight;
						if(!Editor.DefaultTable.Rows[i].RowHighLight.Equals(Color.Empty))
							RowHighLight += " onMouseOver=\"savecolor = this.style.backgroundColor;"+
								"this.style.backgroundColor='"+Editor.ColorToHtml(Editor.RowHighLight)+"';\" "+
								"onMouseOut=\"this.style.backgroundColor=savecolor;\"";
					}

					writer.Write("<tr"+RowHighLight+" class=\"" + tdclass + "\">");
                                

	                TD td;
	                td = new TD();
	                td.Class = tdclass;
	                td.Align = HorisontalPositions.Left;
	                td.VAlign = VerticalPositions.Middle;

	                td.RenderBeginTag(writer);

	                if (Editor.AllowEdit)
					{                    

	                    if (Editor.DefaultTable.Rows[i].SelectableRow == true)
	                    {
	                        // A row's primary key values serve as the checkbox key, the edit and
	                        // delete argument, and, in tree mode, the parentID of its children.
	                        writer.Write(SelectableRows.GetItemCheckbox(Editor, Editor.DefaultTable[i].GetPrimarykeysInitialValues()));
	                        checkboxlist = checkboxlist + Editor.DefaultTable[i].GetPrimarykeysInitialValues() + "\b";
	                    }

	                    writer.Write(Buttons.ImageControl(Editor, Editor.ImagePath + "button_modify.gif", "RecordClick", 
						new string[] {"",Editor.DefaultTable[i].GetPrimarykeysInitialValues() },null,Editor.GetSentence("EditRow")));
					}
	                else 
	                {

	                    if (Editor.DefaultTable.Rows[i].SelectableRow == true)
	                    {
	                        writer.Write(SelectableRows.GetItemCheckbox(Editor, Editor.DefaultTable[i].GetPrimarykeysInitialValues()));
	                        checkboxlist = checkboxlist + Editor.DefaultTable[i].GetPrimarykeysInitialValues() + "\b";
	                    }
	                    else
	                        writer.Write("&nbsp;");

	                }

	                td.RenderEndTag(writer);


					for(int sortedColumnIDX=0;sortedColumnIDX<sortedColumnID.Length;sortedColumnIDX++) 
					{
						// A column marked AllRows renders only once, on the first row drawn on the
						// page, with a rowspan over all rows; later rows leave that cell out.
						if(numberOfRowsDrawn != (tree && Editor.PageNumber != 0 ? (Editor.PageNumber-1) * Editor.PageLength : 0) + 1 && Editor.DefaultTable[i][sortedColumnID[sortedColumnIDX]].AllRows)
							continue;

						Editor.DefaultTable[i][sortedColumnID[sortedColumnIDX]].Editor=Editor;

	                    Column c = Editor.DefaultTable[i][sortedColumnID[sortedColumnIDX]];

						c._TreeLevel = level;
						c.Class = tdclass;
						// With highlighting on, cells are made clickable.
						if(!Editor.RowHighLight.Equals(Color.Empty))
							c.AllowClick = true;
						
						if(Editor.DefaultTable[i][sortedColumnID[sortedColumnIDX]].AllRows) {
							// The rowspan counts every row in DefaultTable, not only those drawn
							// on the page.
							c.Rowspan = Editor.DefaultTable.Rows.Count;
						}

						c.Render(writer);
					}


	                TD td2 = new TD();
	                td2.Class = tdclass;
	                td2.Align = HorisontalPositions.Right;
	                td2.VAlign = VerticalPositions.Middle;

	                td2.RenderBeginTag(writer);

					if(Editor.AllowDelete) {
						string confirmDelete = Editor.GetSentence("ConfirmDelete");

						writer.Write(
							Buttons.ImageControl(Editor,Editor.ImagePath+"button_delete.gif","RecordDeleteClick",
							new string[] { Editor.DefaultTable[i].GetPrimarykeysInitialValues() },confirmDelete,
							Editor.GetSentence("DeleteRow")));
					} 
					else 
					{
						writer.Write("&nbsp;");
					}

	                td2.RenderEndTag(writer);

					writer.Write("</tr>");
				}

				// Children are visited even when their parent row was skipped for paging, so
				// numberOfRowsDrawn stays correct across the page boundary.
				if(tree)
					numberOfRowsDrawn = CreateRows(Editor, true, Editor.DefaultTable.Rows[i].GetPrimarykeysInitialValues(), level + 1, writer, sortedColumnID, numberOfRowsDrawn, styleRows);
			}	
			return numberOfRowsDrawn;
		}	

		/// <summary>
		/// Writes a form for one record: a row per visible column with a label, an optional
		/// required icon and the column's own editor, then the update and cancel buttons.
		/// </summary>
		internal void RenderEdit(ref Editor Editor, ref HtmlTextWriter writer) {

			String strWidth="";
			if(!Editor.Width.IsEmpty)
				strWidth=" Width=\""+Editor.Width.ToString()+"\"";

			writer.Write("<table cellspacing=0 cellpadding=0 border=1"+strWidth+" class=\"nfEdit nfMainEdit\">");

			AutoRemoveID(Editor);


            if (Editor.RememberBrowserPosition)
            {
                BrowserPosition bp = new BrowserPosition(Editor.Mode.ToString());

                Editor.Controls.Add(bp);
            }

			UpdateBars(Editor);
			int[] SortedColumnID = SortColumns(Editor);

			if(CreateTitle(Editor,false,writer,SortedColumnID)) 
			{

				for(int sortedColumnIDX=0;sortedColumnIDX<SortedColumnID.Length;sortedColumnIDX++) 
				{
					writer.Write("<tr>");

					TD td = new TD();
					
					// Edit mode takes its cells from Rows[0], so the table must hold the record
					// being edited as its first row.
					td.VAlign = Editor.DefaultTable.Rows[0][SortedColumnID[sortedColumnIDX]].EditVAlign;

					td.RenderBeginTag(writer);			
					writer.Write(Editor.DefaultTable.ColumnsSettings[SortedColumnID[sortedColumnIDX]].Title);
                    td.RenderEndTag(writer);
					if(Editor.ShowRequiredIcon) 
					{
						TD td2 = new TD();
						td2.VAlign = VerticalPositions.Top;
						td2.RenderBeginTag(writer);	
						
						if(Editor.DefaultTable.Rows[0][SortedColumnID[sortedColumnIDX]].Required)
							writer.Write(
								Buttons.ImageControl(Editor,Editor.ImagePath+"required.gif",Editor.GetSentence("Required")));
						else 
							writer.Write("&nbsp;");

						td2.RenderEndTag(writer);
					}

					Editor.DefaultTable.Rows[0][SortedColumnID[sortedColumnIDX]].Render(writer);
					writer.Write("</tr>");	
				}

				writer.Write("<tr>");

				// The spacer covers the label cell and, when shown, the required-icon cell, so the
				// buttons line up under the inputs.
				TD spacerTd = new TD();
				spacerTd.Colspan = 1;
				if(Editor.ShowRequiredIcon) spacerTd.Colspan = 2;
				spacerTd.RenderBeginTag(writer);
				writer.Write("&nbsp;");
				spacerTd.RenderEndTag(writer);

				TD buttonTd = new TD();
				buttonTd.RenderBeginTag(writer);

				// The update button needs both AllowEdit and AllowUpdate; both buttons carry
				// CurrentID as their argument.
				if(Editor.AllowEdit && Editor.AllowUpdate) {
					writer.Write(Buttons.ButtonControl(
						Editor,Editor.GetSentence("Update"),"RecordUpdateClick",new string[] {Editor.CurrentID}));
				}

				if(Editor.AllowCancel) {
					writer.Write("&nbsp;");
					writer.Write(Buttons.ButtonControl(
						Editor,Editor.GetSentence("Cancel"),"RecordCancelClick",new string[] {Editor.CurrentID}));
				}

				buttonTd.RenderEndTag(writer);

				writer.Write("</tr>");
			}

			writer.Write("</table>");
		}

		
		
	}

	/// <summary>
	/// Entry point for rendering; it holds the Editor that all inherited template methods receive.
	/// </summary>
	internal class DesignRender : Templates {

		internal Editor Editor;

		public DesignRender(Editor editor)
		{
			this.Editor = editor;
		}

		internal void Render(WebControl errorPanel) 
		{
			Editor.Page.Trace.Warn("Start Render();");

			// One writer is shared by the frame and the chosen template and is closed after the
			// frame ends.
			HtmlTextWriter writer = new HtmlTextWriter(Editor);


			string strWidth="";
			if(!Editor.Width.IsEmpty)
				strWidth=" Width=\""+Editor.Width.ToString()+"\"";

			writer.Write("<table cellspacing=0 cellpadding=0  "+strWidth);
			writer.Write(" ID=\""+Editor.UniqueID+"\"");
			writer.Write("><tr><td>");
			

			// The error panel comes before the mode content inside the outer cell.
			writer.Write(errorPanel);
			if(Editor.Mode == Modes.List) {
                // The multi-select script is registered once per page, and only when the list
                // shows selectable rows.
                if (Editor.SelectableRows && !Editor.Page.IsClientScriptBlockRegistered("NfMultiSelect"))
                    Editor.Page.RegisterClientScriptBlock("NfMultiSelect", ProEdit2.Util.SelectableRows.JavaScript);

				RenderList(ref Editor, ref writer);
			}else 
			if(Editor.Mode == Modes.Edit) {
				RenderEdit(ref Editor, ref writer);
			}

			writer.Write("</td></table>");
			writer.Close();

			Editor.Page.Trace.Warn("Finish Render();");
		}
	}
}
