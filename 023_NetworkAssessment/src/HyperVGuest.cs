/*
 * Holds one guest's reported state as strings that default to empty rather than null, plus a
 * sorted key-value map. HyperVGuestComparer orders guests by their numeric state, then by name.
 */
using MindFusion.Gauges;
using System;
using System.Collections.Generic;

namespace NetworkAssessment {
	public class HyperVGuest {
		public string name = "";
		public string elementName = "";
		public string guestOperatingSystem = "";
		public string notes = "";
		public string enabledState = "";
		public string uptime = "";
		public string memoryUsage = "";
		public string memoryAvailable = "";
		public string processorLoad = "";
		public string creationTime = "";
		public string numberOfProcessors = "";
		public string heartbeat = "";
		public string processorLoadHistory = "";
		public string healthState = "";
		public string operationalStatus = "";
		public string statusDescriptions = "";
		public SortedDictionary<string, string> guestIntrinsicExchangeItems = new SortedDictionary<string, string>();

		public string ipAddress = "";

	}

	internal class HyperVGuestComparer : IComparer<HyperVGuest> {
		/// <summary>
		/// enabledState is parsed as an integer, and text that fails to parse counts as 0; lower
		/// states sort first, and equal states fall back to comparing lowercased elementName.
		/// States "2" and "3" give -1. An exception, such as a null elementName, returns 0.
		/// </summary>
		public int Compare(HyperVGuest x, HyperVGuest y) {
			try {

				int xx = 0;
				int yy = 0;

				int.TryParse(x.enabledState, out xx);
				int.TryParse(y.enabledState, out yy);

				if (xx != yy)
					return xx - yy;
				else 
					return string.Compare(x.elementName.ToLower(), y.elementName.ToLower());
			} catch {
			}
			return 0;

		}

	}
}
