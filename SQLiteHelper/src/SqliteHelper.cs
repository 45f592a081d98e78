using System;
using System.Data;

namespace SQLiteHelper
{
    /// <summary>
    /// Reads typed values out of query results; a missing or null value gives "" or 0.
    /// </summary>
    public static class SqliteHelper
    {
        public static string GetStringFromDataRow(DataRow row, int columnNum, bool trim)
        {
            try
            {
                if (row[columnNum] == DBNull.Value) return "";
                string s = Convert.ToString(row[columnNum]);
                return trim ? s.Trim() : s;
            }
            catch
            {
                return "";
            }
        }

        public static string GetStringFromDataRow(DataRow row, string columnName, bool trim)
        {
            try
            {
                return GetStringFromDataRow(row, row.Table.Columns.IndexOf(columnName), trim);
            }
            catch
            {
                return "";
            }
        }

        public static int GetIntFromDataRow(DataRow row, string columnName)
        {
            try
            {
                return Convert.ToInt32(row[columnName]);
            }
            catch
            {
                return 0;
            }
        }
    }
}
