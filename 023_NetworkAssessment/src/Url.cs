using System.Collections.Generic;

namespace NetworkAssessment {
	// This is the class for storing URL info
	public class Url {
		public string location = "";
		/// <summary>
		/// Default category used when none is assigned.
		/// </summary>
		public string category = "EN";

		public bool gotConnected = false;
		public List<string> endPointList = new List<string>();
		public string commonName = "";
		public string requestDomain = "";
		public string responseDomain = "";

		public string page = "";
	}
}
