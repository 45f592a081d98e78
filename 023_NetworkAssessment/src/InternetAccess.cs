/*
 * Holds internet check results as strings: millisecond figures to Google and Yahoo, a traceroute,
 * and download and upload speeds with their minimums. A success flag starts false. Instances can
 * be filled from a SQLite row.
 */
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment {
	public class InternetAccess : Diffable {
		private string msToGoogle;
		private string msToYahoo;
		private string tracerouteToGoogle;
		private string downloadSpeed;
		private string uploadSpeed;
		private string downloadSpeedMin;
		private string uploadSpeedMin;

		public bool ndtServerSuccess = false;

		public string MsToGoogle {
			get {
				return msToGoogle;
			}
			set {
				msToGoogle = value;
			}
		}

		public string MsToYahoo {
			get {
				return msToYahoo;
			}
			set {
				msToYahoo = value;
			}
		}

		public string TracerouteToGoogle {
			get {
				return tracerouteToGoogle;
			}
			set {
				tracerouteToGoogle = value;
			}
		}

		public string DownloadSpeed {
			get {
				return downloadSpeed;
			}
			set {
				downloadSpeed = value;
			}
		}

		public string UploadSpeed {
			get {
				return uploadSpeed;
			}
			set {
				uploadSpeed = value;
			}
		}
		public string DownloadSpeedMin {
			get {
				return downloadSpeedMin;
			}
			set {
				downloadSpeedMin = value;
			}
		}

		public string UploadSpeedMin {
			get {
				return uploadSpeedMin;
			}
			set {
				uploadSpeedMin = value;
			}
		}

		//Default constructor required for serialization
		public InternetAccess() {
		}

		/// <summary>
		/// Only the two latency columns and the traceroute are read; the speeds and
		/// ndtServerSuccess keep their defaults. The traceroute is replaced with
		/// Utility.DecodeFrom64's result, and if that throws, the value read from the row stays.
		/// </summary>
		public InternetAccess(DataRow row) {
			msToGoogle = SQLiteDatabase.GetStringFromDataRow(row, "msToGoogle");
			msToYahoo = SQLiteDatabase.GetStringFromDataRow(row, "msToYahoo");
			TracerouteToGoogle = SQLiteDatabase.GetStringFromDataRow(row, "tracerouteToGoogle");
			try {
				tracerouteToGoogle = Utility.DecodeFrom64(TracerouteToGoogle);
			} catch {
			}
		}
	}

}
