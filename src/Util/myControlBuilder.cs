/*
 * Makes the page parser build ProEdit2.Util.ChartValue for child tags named item, chartvalue or
 * value, in any case.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ProEdit2.Util
{
	internal class myControlBuilder : ControlBuilder
	{
		public override Type GetChildControlType(string TagName, IDictionary Attributes)
		{
			// Other tags get null, and GetType returns null rather than throwing when the type is
			// missing.
			if(TagName.ToLower() == "item" || TagName.ToLower() == "chartvalue" || TagName.ToLower() == "value")
				return Type.GetType("ProEdit2.Util.ChartValue",false,true);
				else
				return null;
		}
	}
}
