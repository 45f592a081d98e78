/*
 * Stores one group policy entry's attributes as strings, except the integer Flags, with a public
 * foundOu flag that starts false.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment {
	[Serializable]
	public class GroupPolicy : Diffable {
		private string displayName;
		private string adspath;
		private string whenCreated;
		private string gpcFilesysPath;
		private string enabled;
		private string guid;

		public string DisplayName {
			get {
				return displayName;
			}
			set {
				displayName = value;
			}
		}

		public string Adspath {
			get {
				return adspath;
			}
			set {
				adspath = value;
			}
		}

		public string DistinguishedName { get; set; }

		public string WhenCreated {
			get {
				return whenCreated;
			}
			set {
				whenCreated = value;
			}
		}

		public string WhenChanged { get; set; }

		public string GpcFilesysPath {
			get {
				return gpcFilesysPath;
			}
			set {
				gpcFilesysPath = value;
			}
		}

		public string Enabled {
			get {
				return enabled;
			}
			set {
				enabled = value;
			}
		}

		public int Flags { get; set; }

		public string Guid {
			get {
				return guid;
			}
			set {
				guid = value;
			}
		}

		public bool foundOu = false;

		/// <summary>
		/// DisplayName is the only property handed to the Diffable base; the GUID and paths are
		/// left out of it.
		/// </summary>
		public override string[] GetMatchProperties() {
			return new string[] { "DisplayName" };
		}
	}
}
