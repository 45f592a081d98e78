/*
 * Describes an Exchange server by name and version, loaded by column position from a DataRow and
 * matched on Name.
 */
using System;
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment {
    public class ExchangeServer : Diffable {
        private string name;
        public string Name {
            get { return name; }
            set { name = value; }
        }

        private string version;
        public string Version {
            get { return version; }
            set { version = value; }
        }

        public ExchangeServer() { }

        public ExchangeServer (DataRow row) {
            // Column 0 is skipped; the name comes from column 1 and the version from column 2.
            Name = SQLiteDatabase.GetStringFromDataRow(row, 1);
            Version = SQLiteDatabase.GetStringFromDataRow(row, 2);
            // The name is reduced to its short form and uppercased, so any match on Name compares
            // against that form.
            Name = Utility.GetComputerShortName(Name).ToUpper();
        }

        public override string[] GetMatchProperties() {
            return new string[] { "Name" };
        }
    }
}
