/*
 * Holds a server's name, hostname and version together with the DataRows of its guests, and
 * supplies comparers that sort servers by name and guest rows by enabledState and then
 * elementName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlVMwareServer
    {
        public string name = "";
        public string hostname = "";
        public string version = "";

        public List<DataRow> vmwareGuestRows = new List<DataRow>();
    }

    class SqlVMwareServerComparer : IComparer<SqlVMwareServer>
    {
        public int Compare(SqlVMwareServer x, SqlVMwareServer y)
        {
            try
            {
                // Equal names, or an exception such as a null server, give 0.
                if (x.name != y.name)
                    return String.Compare(x.name, y.name);                
            }
            catch
            {
            }

            return 0;
        }
    }



    class SqlVMwareServerGuestComparer : IComparer<DataRow>
    {
        public int Compare(DataRow x, DataRow y)
        {
            try
            {                
                // Guest rows are ordered numerically by enabledState first; rows with the same
                // state are ordered by elementName ignoring case, since both sides are lowercased.
                int xi = SQLiteDatabase.GetIntFromDataRow(x, "enabledState");
                int yi = SQLiteDatabase.GetIntFromDataRow(y, "enabledState");
                if ( xi != yi )
                    return xi - yi;

                string xs = SQLiteDatabase.GetStringFromDataRow(x, "elementName").ToLower();
                string ys = SQLiteDatabase.GetStringFromDataRow(y, "elementName").ToLower();
                return String.Compare(xs, ys);
            }
            catch
            {
            }

            // Reached only after an exception, in which case the two rows compare as equal.
            return 0;
        }
    }


}
