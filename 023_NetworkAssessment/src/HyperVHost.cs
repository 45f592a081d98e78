/*
 * Pairs a host name with its guest list, which starts empty and non-null.
 */
using System.Collections.Generic;

namespace NetworkAssessment {
	public class HyperVHost {

		public string hostName = "";

		public List<HyperVGuest> guestList = new List<HyperVGuest>();
	}
}
