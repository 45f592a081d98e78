/*
 * Holds an organizational unit's name, gplink and distinguished name as strings. The parameterless
 * constructor leaves all three empty; the DataRow constructor reads the columns of the same names
 * through SQLiteDatabase.GetStringFromDataRow and leaves them empty when the row is null.
 */
using System.Data;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlOu
    {        
        public string name = "";        
        public string gplink = "";        
        public string distinguishedname = "";

        public SqlOu()
        {
        }
        
        public SqlOu(DataRow dr)
        {
            if (dr == null)
                return;

            name = SQLiteDatabase.GetStringFromDataRow(dr, "name");            
            gplink = SQLiteDatabase.GetStringFromDataRow(dr, "gplink");
            distinguishedname = SQLiteDatabase.GetStringFromDataRow(dr, "distinguishedname");
            
        }
    }
}
