/*
 * Renders a print link for one page element: the Nfprint script is registered once per page during
 * PreRender, and each instance writes a link that calls Nfprint with its ElementID around an image
 * whose alt text is Print.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Data.Common;
namespace ProEdit2.Util
{
	internal class PrintElement : Control 
	{

		private string _Image = null;
		private string _ElementID = null;

		protected override void OnPreRender(EventArgs e) 
		{
			if (!Page.IsClientScriptBlockRegistered("nfPrint"))
				Page.RegisterClientScriptBlock("nfPrint",javascript);
			base.OnPreRender(e);
		}

		protected override void Render(HtmlTextWriter writer) 
		{
			string html="";
			// ElementID is placed inside a single-quoted script string, and Nfprint looks it up
			// with getElementById, so it must match the element's id attribute in the browser.
			html+="<a href=\"javascript:void(Nfprint('" + ElementID + "'))\">";
			html+=Buttons.Image(Image,"Print");
			html+="</a>";
			writer.Write(html);
		}

		public string Image
		{
			set
			{
				_Image=value;
			}
			get
			{
				return _Image;
			}
		}
		public string ElementID
		{
			set
			{
				_ElementID=value;
			}
			get
			{
				return _ElementID;
			}
		}


		public PrintElement(Control control , string image)
		{
			ElementID=control.UniqueID;
			this.Image=image;
		}

		public PrintElement(string elementID , string image)
		{

			ElementID=elementID;
			this.Image=image;
		}

		
		/// <summary>
		/// Nfprint copies the page's head markup, the inner HTML of an element with id nfStyle if
		/// present and the target element's inner HTML into a new window, then prints it; a missing
		/// target shows an alert and prints nothing.
		/// </summary>
		private static string javascript=
			@"
		<script language=""JavaScript"">
		function Nfprint(element)
		{
			if (document.getElementById != null)
			{
				var html = '<HTML>\n<HEAD>\n';

				if (document.getElementsByTagName != null)
				{
					var headTags = document.getElementsByTagName(""head"");
					if (headTags.length > 0)
						html += headTags[0].innerHTML;
				}
		
				html += '\n</HE' + 'AD>\n<BODY>\n';

				var printReadyElem2 = document.getElementById(""nfStyle"");
				if (printReadyElem2 != null)
				{
					html += printReadyElem2.innerHTML;
				}
		
				var printReadyElem = document.getElementById(element);
				if (printReadyElem != null)
				{
					html += printReadyElem.innerHTML;
				}
				else
				{
					alert(""The print script for Privolio is not setup correctly."");
					return;
				}
			
				html += '\n</BO' + 'DY>\n</HT' + 'ML>';
		
				var printWin = window.open("""", ""_printwindow"" );
				printWin.document.open();
				printWin.document.write(html);
				printWin.document.close();
		
				printWin.print();
			}
			else
			{
				alert(""This feature requires internet explorer version 5 and later or netscape version 6 and later."");
			}
		}
		</script>
		";
    

	}
}
