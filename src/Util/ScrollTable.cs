/*
 * Turns an HTML table into one with a fixed header and a scrolling body by emitting client script.
 * MakeScrollAble registers the shared script block once per page and one startup call per table
 * id, and that call passes makeScrollableTable a fixed pixel height.
 */
using System;
using System.Web;
using System.Web.UI;

namespace ProEdit2.Util
{
	internal class ScrollTable
	{
		/// <summary>
		/// tableID must be the table's id attribute in the browser, and the table needs a tHead and
		/// at least one body row, because the script reads both without checks; new element ids are
		/// formed by adding Container, Header, Footer and Wrapper to it.
		/// </summary>
		internal static void MakeScrollAble(string tableID,Page page,int height)
		{
			// A table id already registered returns here, so calling twice for the same table
			// keeps the first height and never wraps the table twice.
			if(page.IsStartupScriptRegistered("peScrollTable_"+tableID))
				return;
			
			// The block is shared by every scrollable table on the page; its global container
			// array records each wrapped table in call order.
			if (!page.IsClientScriptBlockRegistered("peScrollTable"))
				page.RegisterClientScriptBlock("peScrollTable",js);

			// The height is always a number here, so the script's auto-resizing branch, which
			// needs the string auto, is never reached from this method; false keeps any tFoot
			// inside the scrolled table and puts a placeholder span one pixel high under it.
			string script="<script language=\"JavaScript\">makeScrollableTable(\""+tableID+"\",false,"+height.ToString()+");</script>";
			// Startup scripts are written at the end of the form, after the shared block and the
			// table markup, so both the function and the table exist when the call runs.
			page.RegisterStartupScript("peScrollTable_"+tableID,script);
		}

		/// <summary>
		/// makeScrollableTable freezes the measured widths of header cells, the first body row and
		/// footer cells, wrapping each cell's content in a span of that width so columns still line
		/// up once the header is split off. It puts the table in a span with overflow auto, as wide
		/// as the table plus borders plus the scrollbar, copies tHead into an empty clone of the
		/// table and hides the original, and stacks header, scrolling span and footer in a
		/// three-row wrapper table. printPage clears the overflow on every container while printing
		/// so all rows print, then sets it back to auto.
		/// </summary>
		private static string js=
@"<script language=javascript> 
//*****************************************************************************
// Filename: ScrollableTable.js
// Description: This javascript file can be applied to convert record tables
// in a HTML file to be scrollable.
// Version: 1.1
// Browser Compatibility: IE5.5+
//
// Change History:
// 12-09-2002:
//  o Release v1.0
// 12-12-2002:
//  o Fixed: tHead and tFoot attributes not properly set after changing parent node.
//  o Fixed: Tables with 'width' attribute not properly handled.
//  o Release v1.1
//
//*****************************************************************************
// ScrollableTable.js
//
// This script contains useful functions that can be used to convert ordinary
// tables into scrollable tables.
//
// Here is how one can do that. The following assumptions are required
// for the tables to be sorted.
//
// 1. The table header should be defined in a TBODY.
// 2. The table footer (if one exists) should be defined in a TFOOT.
// 3. TD's in TBODY should not contain the width attribute.
//
// To enable the sorting, simply include this javascript source file and
// add an onLoad event to the <body> like below:
//
// <body onLoad=""makeScrollableTable('table1',false,'auto');makeScrollableTable('table2',false,100); ..."">
//
// Parameters:
//      - Table ID
//      - Scroll Footer (true/false): Include footer in the scrollable area
//      - Scrollable Area Height (# of pixels or 'auto'): Only the first table called can be set to 'auto'.
//
// Note that all the tables that need to be scrolled MUST contain an ID tag.
// So, if they do not exist, you must create one for each table. Also, the
// table names/ids MUST BE UNIQUE.
//*****************************************************************************
// Global variables
var container = new Array();
var onResizeHandler;

function scrollbarWidth(){
    var w;

    if (! document.body.currentStyle)   document.body.currentStyle = document.body.style;

    if (document.body.currentStyle.overflowY == 'visible' || document.body.currentStyle.overflowY == 'scroll'){
        w = document.body.offsetWidth - document.body.clientLeft - document.body.clientWidth;
    }else{
        win = window.open(""about:blank"", ""_blank"", ""top=0,left=0,width=100,height=100,scrollbars=yes"");
        win.document.writeln('scrollbar');
        w = win.document.body.offsetWidth - win.document.body.clientLeft - win.document.body.clientWidth;
        win.close();
    }

    return w;
}

function getActualWidth(e){
    if (! e.currentStyle)   e.currentStyle = e.style;

    return  e.clientWidth - parseInt(e.currentStyle.paddingLeft) - parseInt(e.currentStyle.paddingRight);
}

function findRowWidth(r){
    for (var i=0; i < r.length; i++){
        r[i].actualWidth = getActualWidth(r[i]);
    }
}

function setRowWidth(r){
    for (var i=0; i < r.length; i++){
        r[i].width = r[i].actualWidth;
        r[i].innerHTML = '<span style=""width:' + r[i].actualWidth + ';"">' + r[i].innerHTML + '</span>';
    }
}

function fixTableWidth(tbl){
    for (var i=0; i < tbl.tHead.rows.length; i++)   findRowWidth(tbl.tHead.rows[i].cells);
    findRowWidth(tbl.tBodies[0].rows[0].cells);
    if (tbl.tFoot)  for (var i=0; i < tbl.tFoot.rows.length; i++)   findRowWidth(tbl.tFoot.rows[i].cells);

    //tbl.width = '';

    for (var i=0; i < tbl.tHead.rows.length; i++)   setRowWidth(tbl.tHead.rows[i].cells);
    setRowWidth(tbl.tBodies[0].rows[0].cells);
    if (tbl.tFoot)  for (var i=0; i < tbl.tFoot.rows.length; i++)   setRowWidth(tbl.tFoot.rows[i].cells);
}

function makeScrollableTable(tbl,scrollFooter,height){
    var c, pNode, hdr, ftr, wrapper, rect;

    if (typeof tbl == 'string') tbl = document.getElementById(tbl);

    pNode = tbl.parentNode;
    fixTableWidth(tbl);

    c = container.length;
    container[c] = document.createElement('<SPAN style=""height: 100; overflow: auto;"">');
    container[c].id = tbl.id + ""Container"";
    pNode.insertBefore(container[c], tbl);
    container[c].appendChild(tbl);
    container[c].style.width = tbl.clientWidth + 2 * tbl.clientLeft + scrollbarWidth();

    hdr = tbl.cloneNode(false);
    hdr.id += 'Header';
    hdr.appendChild(tbl.tHead.cloneNode(true));
    tbl.tHead.style.display = 'none';

    if (!scrollFooter || !tbl.tFoot){
        ftr = document.createElement('<SPAN style=""width:1;height:1;clip: rect(0 1 1 0);background-color:transparent;"">');
        ftr.id = tbl.id + 'Footer';
        ftr.style.border = tbl.style.border;
        ftr.style.width = getActualWidth(tbl) + 2 * tbl.clientLeft;
        ftr.style.borderBottom = ftr.style.borderLeft = ftr.style.borderRight = 'none';
    }else{
        ftr = tbl.cloneNode(false);
        ftr.id += 'Footer';
        ftr.appendChild(tbl.tFoot.cloneNode(true));
        ftr.style.borderTop = 'none';
        tbl.tFoot.style.display = 'none';
    }

    wrapper = document.createElement('<table border=0 cellspacing=0 cellpadding=0>');
    wrapper.id = tbl.id + 'Wrapper';
    pNode.insertBefore(wrapper, container[c]);

    wrapper.insertRow(0).insertCell(0).appendChild(hdr);
    wrapper.insertRow(1).insertCell(0).appendChild(container[c]);
    wrapper.insertRow(2).insertCell(0).appendChild(ftr);

    wrapper.align = tbl.align;
    tbl.align = hdr.align = ftr.align = 'left';
    hdr.style.borderBottom = 'none';
    tbl.style.borderTop = tbl.style.borderBottom = 'none';

    // adjust page size
    if (c == 0 && height == 'auto'){
        onResizeAdjustTable();
        onResizeHandler = window.onresize;
        window.onresize = onResizeAdjustTable;
    }else{
        container[c].style.height = height;
    }
}

function onResizeAdjustTable(){
    if (onResizeHandler) onResizeHandler();

    var rect = container[0].getClientRects()(0);
    var h = document.body.clientHeight - (rect.top + (document.body.scrollHeight - rect.bottom));
    container[0].style.height = (h > 0) ? h : 1;
}

function printPage(){
    var tbs = document.getElementsByTagName('TABLE');
    var e;

    for (var i=0; i < container.length; i++)    container[i].style.overflow = '';

    window.print();

    for (var i=0; i < container.length; i++)    container[i].style.overflow = 'auto';
}
</script>
";

	}
}
