/*
 * Builds raw HTML strings for links, images and input buttons that post back to an editor control,
 * and wraps them in LiteralControl objects for adding to a control tree. The postback argument is
 * the event name followed by each parameter, joined with the character of code 8, so the receiving
 * control must split on that character to recover them. The many overloads all end in Anchor,
 * Image(string, string) or Button, filling unset options with null or an empty string.
 */
using System.Web.UI;

namespace ProEdit2
{
	internal class Buttons
	{
		internal static string Anchor(Control editor, string Text,string Event, string[] Params,string ConfirmText,string alternativeText,string css)
		{
			// Example: Event "Delete" with Params {"7","x"} posts "Delete", code 8, "7", code 8,
			// "x"; an empty Params array still leaves one trailing separator after the event name,
			// and a null array makes string.Join throw ArgumentNullException.
			string arguments = string.Join(((char)8).ToString(),Params);

			string postback="";
			postback = editor.Page.GetPostBackClientEvent(editor,Event +((char)8) + arguments);

			string alt = "";

			// A null alternativeText or css leaves its attribute out, while an empty string still
			// writes an empty attribute.
			if(alternativeText!=null)
				alt ="Alt=\""+alternativeText+"\"";
			else
				alt="";

			//a class
			if(css==null)
				css="";
			else
				css="class=\"" + css + "\"";

			string LinkText = "<a " + alt + " " + css + " href=\"#\" OnClick=\"";
			// The postback runs only if the user confirms. The text is placed inside single quotes
			// in the script, encoded for the script and then for the attribute.
			if(ConfirmText!=null)
				LinkText+="if (confirm('"+System.Web.HttpUtility.HtmlAttributeEncode(System.Web.HttpUtility.JavaScriptStringEncode(ConfirmText))+"')) ";

			LinkText+= postback;

			// Returning false stops the browser from following href="#", so the page does not jump
			// to the top when the link is clicked.
			LinkText+=";return false;\">"+Text+"</a>";	
			return LinkText;
		}

		internal static string Anchor(Control editor, string Text,string Event, string[] Params,string ConfirmText)
		{
			return Anchor(editor,Text,Event,Params,ConfirmText,null,null);
		}

		internal static string Anchor(Control editor, string text,string Event, string[] Params)
		{
			return Anchor(editor,text,Event,Params,null,null,null);
		}

		internal static string TextButton(Control editor, string Text, string Event, string[] Params)
		{
			return Anchor(editor,Text,Event,Params);
		}
		internal static Control TextButtonControl(Control editor, string Text, string Event, string[] Params)
		{
			return new LiteralControl(Anchor(editor,Text,Event,Params));
		}

		/// <summary>
		/// The Alt attribute is always written, empty when alternativeText is empty.
		/// </summary>
		internal static string Image(string ImageName, string alternativeText)
		{
			return "<img Alt=\""+alternativeText+"\" src=\""+ImageName+"\" border=0>";
		}
		internal static LiteralControl ImageControl(Control editor, string ImageName)
		{
			return new LiteralControl(Image(ImageName,""));
		}

		internal static string Image(Control editor, string ImageName, string Event, string[] Params,string confirmText,string alternativeText)
		{
			return Anchor(editor,Image(ImageName,alternativeText),Event,Params,confirmText);
		}
		internal static string Image(Control editor, string ImageName, string Event, string[] Params,string alternativeText)
		{
			return Image(editor,ImageName,Event,Params,null,alternativeText);
		}
		internal static Control ImageControl(Control editor, string ImageName, string Event, string[] Params,string confirmText)
		{
			return ImageControl(editor,ImageName,Event,Params,confirmText,"");
		}
		internal static Control ImageControl(Control editor, string ImageName, string Event, string[] Params,string confirmText,string alternativeText)
		{
			return new LiteralControl(Image(editor,ImageName,Event,Params,confirmText,alternativeText));
		}
		internal static Control ImageControl(Control editor, string ImageName, string Event, string[] Params)
		{
			return ImageControl(editor,ImageName,Event,Params,null);
		}


		internal static Control ImageControl(Control editor, string ImageName,string alternativeText)
		{
			return new LiteralControl(Image(ImageName,alternativeText));
		}

		internal static string Button(Control editor, string ButtonValue, string Event, string[] Params)
		{
			string arguments = string.Join(((char)8).ToString(),Params);

			string ButtonText="";


			ButtonText="<input type=\"button\" value=\""+ButtonValue+"\"";

			// There is no confirm step and no return false here; an input of type button does not
			// submit the form by itself, so only the postback script acts.
			ButtonText += " OnClick=\"" + editor.Page.GetPostBackClientEvent(editor,Event+((char)8)+arguments) + ";\"";


			ButtonText+=">";

			return ButtonText;
		}
		internal static Control ButtonControl(Control editor, string ButtonValue, string Event, string[] Params)
		{
			return new LiteralControl(Button(editor,ButtonValue,Event,Params));
		}

	}
}
