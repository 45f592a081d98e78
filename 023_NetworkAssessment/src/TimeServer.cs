/*
 * Represents a time server by name and IP address, built either empty or from a data row.
 */
using System;
using System.Data;

namespace NetworkAssessment {
	public class TimeServer : Diffable {
		private string name;
		private string ipaddress;

		public string Name { get { return name; } set { name = value; } }
		public string Ipaddress { get { return ipaddress; } set { ipaddress = value; } }

		public TimeServer() {
		}

		/// <summary>
		/// Reads columns by position, 1 for the name and 2 for the address, then shortens and
		/// upper-cases the name so names differing only in case become equal.
		/// </summary>
		public TimeServer( DataRow row ) {
			Name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, 1);
			Ipaddress = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, 2);

			Name = Utility.GetComputerShortName(Name).ToUpper();
		}
		public override string[] GetMatchProperties() {
			string[] val = { "Name", "Ipaddress" };
			return val;
		}
	}
}
