using System.Data;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>The DataRow readers of SQLiteDatabase, callable on the row itself (row.GetStringFromDataRow("name")).</summary>
    public static class DataRowExtensions
    {
        public static string GetStringFromDataRow(this DataRow row, int columnNum) => SQLiteDatabase.GetStringFromDataRow(row, columnNum);

        public static string GetStringFromDataRow(this DataRow row, string columnName) => SQLiteDatabase.GetStringFromDataRow(row, columnName);

        public static int GetIntFromDataRow(this DataRow row, int columnNum) => SQLiteDatabase.GetIntFromDataRow(row, columnNum);

        public static int GetIntFromDataRow(this DataRow row, string columnName) => SQLiteDatabase.GetIntFromDataRow(row, columnName);
    }
}
