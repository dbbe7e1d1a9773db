using System;
using System.Configuration;
using System.Security.Principal;

namespace ProEdit2
{
	class Config
	{
		/// <summary>
		/// Reads appSettings; a missing key gives the default.
		/// </summary>
		internal static string Get(string configName, string defaultValue)
		{
			if (ConfigurationSettings.AppSettings[configName]==null)
				return defaultValue;
			return ConfigurationSettings.AppSettings[configName];
		}
		internal static bool Get(string configName, bool defaultValue)
		{
			if (ConfigurationSettings.AppSettings[configName]==null)
				return defaultValue;
			// Only "true" in any case counts as true; any other value present gives false, not the
			// default.
			return (ConfigurationSettings.AppSettings[configName].ToUpper()=="TRUE");
		}
		internal static int Get(string configName, int defaultValue)
		{
			if (ConfigurationSettings.AppSettings[configName]==null)
				return defaultValue;
			// A value that does not parse as an integer falls back to the default.
			try
			{ 
				return int.Parse(ConfigurationSettings.AppSettings[configName]);  
			}
			catch {	return defaultValue; }
		}
	}
}
