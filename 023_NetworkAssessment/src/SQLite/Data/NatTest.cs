/*
 * Holds a computer's NAT test result. The DataRow constructor copies the computerId and result
 * columns, and the parameterless one leaves both unset.
 */
using System.Data;

namespace NetworkAssessment.SQLite.Data
{
    public class NatTest
    {
        public int ComputerId { get; set; }
        public string Result { get; set; }

        public NatTest() { }
        public NatTest(DataRow row)
        {
            ComputerId = SQLiteDatabase.GetIntFromDataRow(row, @"computerId");
            Result = SQLiteDatabase.GetStringFromDataRow(row, "result");
        }
    }
}
