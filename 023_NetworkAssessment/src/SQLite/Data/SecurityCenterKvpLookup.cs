/*
 * Maps security-center key names to display labels and lists which keys apply to antivirus and
 * which to antispyware. GetKvpKeyText returns the label, or the key itself when none is known.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
	public static class SecurityCenterKvpLookup
	{
		/// <summary>
		/// Keys are lowercase and the dictionary uses the default case-sensitive comparer, so
		/// "lastscanrun" maps to "Last Scan" but "LastScanRun" is returned unchanged.
		/// </summary>
		public static Dictionary<string, string> lookupTable = new Dictionary<string, string>() 
		{ 
			{"version", "Version" },
			{"engineversion", "Engine Version" },
			{"assignatureversion", "AS Definitions Version" },
			{"assignatureapplied", "AS Last Applied" },
			{"avsignatureversion", "AV Definitions Version" },
			{"avsignatureapplied", "AV Last Applied" },
			{"signatureslastchecked", "Definitions Last Checked" },
			{"signatureslastupdated", "Definitions Last Updated" },
			{"signatureupdatecount", "Definitions Update Count" },
			{"signatureupdateinterval", "Definitions Update Interval" },
			{"updatedwithingraceperiod", "Updated Within Grace Period" },
			{"lastscanrun", "Last Scan" },
			{"lastscantype", "Last Scan Type" },
			{"disablerealtimemonitoring", "Real-time Protection" }
		};

		/// <summary>
		/// The antivirus and antispyware lists share every key except the signature version and
		/// applied pair: av keys here, as keys in the next list.
		/// </summary>
		public static List<string> antivirusKvps = new List<string>() { "version", 
			"engineversion", "avsignatureversion", "avsignatureapplied", "signatureslastchecked", "signatureslastupdated", "signatureupdatecount", 
			"signatureupdateinterval", "updatedwithingraceperiod", "lastscanrun", "lastscantype", "disablerealtimemonitoring"};
		
		public static List<string> antispywareKvps = new List<string>() { "version", 
			"engineversion", "assignatureversion", "assignatureapplied", "signatureslastchecked", "signatureslastupdated", "signatureupdatecount", 
			"signatureupdateinterval", "updatedwithingraceperiod", "lastscanrun", "lastscantype", "disablerealtimemonitoring"};
			
		
		public static string GetKvpKeyText(string key)
		{
			if (lookupTable.ContainsKey(key))
			{
				return lookupTable[key];
			}
			return key;
		}
		
	}
}
