using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2.Columns
{
	public class Bit : Column
	{

		internal void RenderEdit(bool enabled, ProEdit2.Design.HtmlTextWriter writer)
		{
			string strValue = Value;
			// Null, empty, "false" and "true" in any case become "0" or "1"; any other value that
			// is not "0" renders checked.
			if (strValue==null || strValue=="") strValue="0";
			if (strValue.ToUpper()=="FALSE") strValue="0";
			if (strValue.ToUpper()=="TRUE") strValue="1";

			string strRet="";
			string strDisabled = "";
			if (strValue!="0") strRet = "CHECKED ";
			if (!enabled) strDisabled = "DISABLED OnFocus=\"blur();\" ";
			string strOut = "<input type=\"CheckBox\" " + strRet + strDisabled + "name=\"" + FormElementName + "\" value=\"1\">";
			writer.Write(strOut);
		}
		internal override void RenderEdit(ProEdit2.Design.HtmlTextWriter writer)
		{
			if (!AllowEdit)
			{
				RenderList(writer);
				return;
			}
			// Bit writes its own checkbox markup, and the column is marked as not a form element
			// even when editable.
			this._IsFormElement=false;
			RenderEdit(true, writer);
		}
		internal override void RenderList(ProEdit2.Design.HtmlTextWriter writer)
		{
			_IsFormElement=false;
			RenderEdit(false, writer);
		}
		internal override void GetPostBackData()
		{
			if (!Editor.Page.IsPostBack) return;
			base.GetPostBackData();
			// A box the edit view rendered editable is not posted when unchecked.
			if (Editor.LastMode==Modes.Edit && AllowEdit && ShouldShow() && Editor.Page.Request.Form[FormElementName]==null) Value = "0";
			// After reading the post, Value is always exactly "0" or "1"; any other value becomes
			// "0".
			if (Value==null) Value = "0";
			if (Value=="") Value = "0";
			if (Value!="0" && Value!="1") Value = "0";
		}
		internal override Column Duplicate()
		{
			Bit column = new Bit(Name, Editor);
			CopyTo(column);
			return column;
		}
		internal override Column CreateColumn()
		{
			return new Bit(Name, Editor);
		}
		public Bit()
		{
			// An unchecked box is a valid "0", so a Bit column is never required.
			AddApostroph=false;
			Required = false;
		}
		public Bit(string columnName, Editor editor) : base(columnName, editor)
		{
			Editor=editor;
			Name = columnName;
			AddApostroph=false;
			Required = false;
		}

		

	}
}
