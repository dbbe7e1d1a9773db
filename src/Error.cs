/*
 * Holds one message with its target control, critical flag and style, and renders it as a literal
 * control placed according to the style. UserFriendly and Debug are only stored here. QueryDebug
 * separately dumps the request's server variables, session values and cookies as an HTML table
 * string.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2
{
	/// <summary>
	/// Summary description for Error.
	/// </summary>
	public class Error
	{
		private bool _Critical=false;
		private ErrorStyles _ErrorStyle = ErrorStyles.ProEdit;
		private bool _UserFriendly=true;
		private bool _Debug=false;
		internal Control Parent;
		internal string Message;

		public bool Critical
		{
			get
			{
				return _Critical;
			}
			set
			{
				_Critical = value;
			}
		}
		
		public ErrorStyles ErrorStyle
		{
			get
			{
				return _ErrorStyle;
			}
			set
			{
				_ErrorStyle = value;
			}
		}
		
		public bool UserFriendly
		{
			get
			{
				return _UserFriendly;
			}
			set
			{
				_UserFriendly = value;
			}
		}
		
		public bool Debug
		{
			get
			{
				return _Debug;
			}
			set
			{
				_Debug = value;
			}
		}
	
		internal void Render()
		{
			LiteralControl msg = new LiteralControl();
			// The message goes into the markup as given, followed by a line break tag; a style
			// matching none of the branches adds nothing, and a null Parent throws.
			msg.Text = "" + Message + "<br>";

			// ColumnLeft and ColumnTop insert at index 0, so when several are rendered the last
			// one ends up first; ProEdit, the default style, adds the message at the end.
			if(ErrorStyle==ErrorStyles.ProEdit)
				Parent.Controls.Add(msg);
			else if(ErrorStyles.ColumnLeft==this.ErrorStyle)
				Parent.Controls.AddAt(0,msg);
			else if(ErrorStyles.ColumnRight==this.ErrorStyle)
				Parent.Controls.Add(msg);
			else if(ErrorStyles.ColumnTop==this.ErrorStyle)
			{
				// ColumnTop adds a trailing break and ColumnBottom a leading one, separating the
				// message from its neighbours.
				msg.Text+="<br>";
				Parent.Controls.AddAt(0,msg);
			}
			else if(ErrorStyles.ColumnBottom==this.ErrorStyle)
			{
				msg.Text = "<br>" + msg.Text;
				Parent.Controls.Add(msg);
			}
		}

		/// <summary>
		/// Builds an HTML table of every server variable, session value and cookie for the request,
		/// each HTML-encoded; a null session value shows as an empty cell.
		/// </summary>
		internal static string QueryDebug(System.Web.UI.Page Page)
		{
			// The string is built by repeated concatenation, one row per item, each row ending in
			// CRLF.
			string Debug = "<table cellspacing=0 cellpadding=0  width=400>";

			Debug+="<tr><td colspan=2><b>Server variables</b></td>\r\n";
			
			foreach(string e in Page.Request.ServerVariables)
			{
				Debug = Debug + "<tr><td width=200>" + HttpUtility.HtmlEncode(e) + "</td>";
				Debug = Debug + "<td>" + HttpUtility.HtmlEncode(Page.Request.ServerVariables[e].ToString()) + "</td></tr>\r\n";
			}

			// Reading Page.Session throws when session state is not enabled for the page, so this
			// needs a session.
			Debug+="<tr><td colspan=2><b>Server sessions (There are "+Page.Session.Contents.Count+" Session variables)</b></td>\r\n";

			foreach(string e in Page.Session.Contents)
			{
				Debug = Debug + "<tr><td width=200>" + HttpUtility.HtmlEncode(e) + "</td>";
				Debug = Debug + "<td>" + HttpUtility.HtmlEncode(System.Convert.ToString(Page.Session[e])) + "</td></tr>\r\n";
			}
			
			Debug+="<tr><td colspan=2><b>Cookies (There are "+Page.Request.Cookies.Count+" cookies)</b></td>\r\n";

			foreach(string e in Page.Request.Cookies.Keys)
			{
				// The name column also shows the cookie object converted to a string in
				// parentheses; the value column HTML-encodes the cookie's Value.
				Debug = Debug + "<tr><td width=200>" + HttpUtility.HtmlEncode(e) +"(" + HttpUtility.HtmlEncode(System.Convert.ToString(Page.Request.Cookies[e]))+ ")</td>";
				Debug = Debug + "<td>" + HttpUtility.HtmlEncode(Page.Request.Cookies[e].Value.ToString()) + "</td></tr>\r\n";
			}

			return Debug;
		}
		
		private void AddError(Control parent, string errorMessage, bool critical,  ErrorStyles errorStyle)
		{
			// Both constructors route through here; the overload without a critical argument
			// passes false.
			Parent = parent;
			Message = errorMessage;
			Critical = critical;
			ErrorStyle = errorStyle;
		}

		public Error(Control parent, string errorMessage,  ErrorStyles errorStyle)
		{
			AddError(parent, errorMessage, false, errorStyle);
		}

		public Error(Control parent, string errorMessage, bool critical,  ErrorStyles errorStyle)
		{
			AddError(parent, errorMessage, critical, errorStyle);
		}
	}
}
