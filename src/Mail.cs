/*
 * Validates e-mail addresses by one pattern: word characters, dots or hyphens, an @, dot-ended
 * domain labels, then a 2 to 4 letter ending.
 */
using System;
using System.Web;
using System.Web.Mail;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;

namespace ProEdit2
{
	public class Mail
	{
		public static bool ValidEmail(string emailAddress)
		{
			Regex objRegEx = new Regex(@"^[\w\.\-_]+@([\w\.\-_]+\.)+[A-Za-z]{2,4}$",RegexOptions.Compiled);
			return objRegEx.Match(emailAddress).Success;
		}

		public static bool ValidEmail(string[] emailAddresses)
		{
			for(int i=0;i<emailAddresses.Length;i++)
				if(!ValidEmail(emailAddresses[i]))
					return false;
			return true;
		}

		public static bool ValidEmails(string commaSeparatedEmailAddresses)
		{
			string Emails = commaSeparatedEmailAddresses.Replace(" ","").Replace(";",",");

			return ValidEmail(Emails.Split(','));
		}

	}
}
