/*
 * Converts between TristateBool and bool: Undefined yields the caller's default, True and False
 * map directly, and any other value gives false; Parse never returns Undefined.
 */
using System.Web.UI;

namespace ProEdit2
{
	/// <summary>
	/// Summary description for TristateBoolType.
	/// </summary>
	public class TristateBoolType
	{
		public static bool ToBool(TristateBool Value, bool DefaultValue)
		{
			if(Value==TristateBool.Undefined)
				return DefaultValue;
			else if(Value==TristateBool.True)
				return true;
			else if(Value==TristateBool.False)
				return false;
			else 
				return false;
		}

		public static TristateBool Parse(bool value)
		{
			if(value)
				return TristateBool.True;
			else
				return TristateBool.False;
		}
	}
}
