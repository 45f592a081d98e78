using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace SQLiteHelper
{
    /// <summary>
    /// SQLite access for the collectors: each call returns "" on success or the error message.
    /// </summary>
    public class SQLiteDatabase
    {
        private string dbConnection = null;
        private SQLiteConnection conn;

        public SQLiteDatabase(string connStr)
        {
            dbConnection = connStr;
            conn = new SQLiteConnection(dbConnection);
        }

        public SQLiteConnection Connection
        {
            get { return conn; }
        }

        public string Open()
        {
            try
            {
                if (conn.State != ConnectionState.Open) conn.Open();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string Close()
        {
            try
            {
                conn.Close();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string GetDataTable(string sql, ref DataTable retVal)
        {
            try
            {
                if (retVal == null) retVal = new DataTable();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    retVal.Load(reader);
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string ExecuteNonQuery(string sql, ref int rowsUpdated)
        {
            try
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    rowsUpdated = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string InsertRow(string tableName, Dictionary<string, string> data, ref int rowsUpdated)
        {
            try
            {
                rowsUpdated = 0;
                List<string> columns = new List<string>();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    foreach (KeyValuePair<string, string> pair in data)
                    {
                        columns.Add(pair.Key);
                        cmd.Parameters.AddWithValue("@" + pair.Key, pair.Value);
                    }
                    cmd.CommandText = string.Format("insert into {0} ({1}) values (@{2});", tableName,
                        string.Join(", ", columns), string.Join(", @", columns));
                    rowsUpdated = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string UpdateRows(string tableName, Dictionary<string, string> data, string where, ref int rowsUpdated)
        {
            try
            {
                rowsUpdated = 0;
                List<string> sets = new List<string>();
                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    foreach (KeyValuePair<string, string> pair in data)
                    {
                        sets.Add(string.Format("{0} = @{0}", pair.Key));
                        cmd.Parameters.AddWithValue("@" + pair.Key, pair.Value);
                    }
                    cmd.CommandText = string.Format("update {0} set {1} where {2};", tableName, string.Join(", ", sets), where);
                    rowsUpdated = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string GetLastInsertedRowId(ref int rowId)
        {
            try
            {
                rowId = (int)conn.LastInsertRowId;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
    }
}
