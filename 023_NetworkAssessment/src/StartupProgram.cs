/*
 * Holds one startup entry read from a data row and orders entries by name. The DataRow constructor
 * fills four properties from the columns startupItem, manufacturer, command and location through
 * SQLiteDatabase.GetStringFromDataRow.
 */
using System.Data;

using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment
{
    public class StartupProgram
    {
        public string StartupItem { get; set; }

        public string Manufacturer { get; set; }

        public string Command { get; set; }

        public string Location { get; set; }

        public StartupProgram()
        {
        }

        public StartupProgram(DataRow row)
        {
            StartupItem = SQLiteDatabase.GetStringFromDataRow(row, "startupItem");

            Manufacturer = SQLiteDatabase.GetStringFromDataRow(row, "manufacturer");

            Command = SQLiteDatabase.GetStringFromDataRow(row, "command");

            Location = SQLiteDatabase.GetStringFromDataRow(row, "location");
        }
    }

    class StartupProgramComparer : System.Collections.Generic.IComparer<StartupProgram>
    {
        /// <summary>
        /// Compares StartupItem with culture-sensitive string.Compare. Equal names give 0, and so
        /// does a null argument, because the access throws and the catch returns 0.
        /// </summary>
        public int Compare(StartupProgram x, StartupProgram y)
        {
            try
            {
                if (x.StartupItem != y.StartupItem)
                    return string.Compare(x.StartupItem, y.StartupItem);
            }
            catch
            {
                return 0;
            }
            return 0;
        }
    }
}
