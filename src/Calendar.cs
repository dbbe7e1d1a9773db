/*
 * Emits a client script that calls Calendar.setup to attach a single-click date picker, without
 * time selection, to the input field and trigger button named by InputField and ButtonName. It
 * also registers the shared calendar script and stylesheet once per page. Both ids must be set
 * before OnLoad, since the script is built there.
 */
using System;
using System.Diagnostics;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using ProEdit2.Util.Calendar;


namespace ProEdit2
{
	public class Calendar : Control
	{
		public Calendar()
		{
		}

		public Calendar(string inputField, string buttonName)
		{
			InputField = inputField;
			ButtonName = buttonName;
		}

		private string _InputField = null;
		public string InputField
		{
		get{ return _InputField; }
		set{ _InputField = value; }
		}

		private string _ButtonName = null;
		public string ButtonName
		{
		get{ return _ButtonName; }
		set{ _ButtonName = value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			Page.Trace.Warn("CALENDAR ONLOAD();");
			string buf = "";

			buf += "<script type=\"text/javascript\">\r\n";
			buf += "\t Calendar.setup(\r\n";
			buf += " {\r\n";
			buf += " inputField     :    \"" + InputField + "\",      // id of the input field\r\n";
			buf += " showsTime      :    false,            // will display a time selector\r\n";
			buf += " button         :    \"" + ButtonName + "\",   // trigger for the calendar (button ID)\r\n";
			buf += " singleClick    :    true            // double-click mode\r\n";
			buf += " })\r\n";
			buf += "</script>\r\n";

			// Keying by UniqueID gives each instance its own setup script, while the shared blocks
			// use fixed keys so a second calendar on the page skips them.
			Page.RegisterStartupScript(UniqueID + "_calendar_js", buf);
			if (!Page.IsClientScriptBlockRegistered("nfCalendarScript"))
				Page.RegisterClientScriptBlock("nfCalendarScript", JavaScript.JS);

			if (!Page.IsClientScriptBlockRegistered("nf_calendar_css"))
				Page.RegisterClientScriptBlock("nf_calendar_css", Blue.CSS);
		}
	}
}
