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

        /// <summary>Row count of the table (where clause optional); "" on success or the error message.</summary>
        public string GetCountFromTable(string table, string whereClause, ref int count)
        {
            count = -1;
            DataTable t = new DataTable();
            string err = GetDataTable("select count(*) from " + table + (string.IsNullOrEmpty(whereClause) ? "" : " where " + whereClause), ref t);
            if (err == "") count = Convert.ToInt32(t.Rows[0][0]);
            return err;
        }

        /// <summary>The column's value in the first matching row ("" when there is none).</summary>
        public string GetStringFromDatabase(string table, string column, string whereClause, ref string retVal)
        {
            DataTable t = new DataTable();
            string err = GetDataTable("select " + column + " from " + table + (string.IsNullOrEmpty(whereClause) ? "" : " where " + whereClause), ref t);
            if (err == "") retVal = t.Rows.Count > 0 ? Convert.ToString(t.Rows[0][0]) : "";
            return err;
        }

        /// <summary>Creates missing tables (with an id key) and adds missing columns: table → column → type.</summary>
        public void UpdateDatabase(Dictionary<string, Dictionary<string, string>> tables)
        {
            int affected = 0;
            foreach (KeyValuePair<string, Dictionary<string, string>> table in tables)
            {
                DataTable cols = new DataTable();
                if (GetDataTable("pragma table_info(" + table.Key + ")", ref cols) != "" || cols.Rows.Count == 0)
                {
                    ExecuteNonQuery("create table if not exists " + table.Key + " (id INTEGER PRIMARY KEY NOT NULL)", ref affected);
                    cols = new DataTable();
                    GetDataTable("pragma table_info(" + table.Key + ")", ref cols);
                }
                List<string> existing = new List<string>();
                foreach (DataRow r in cols.Rows) existing.Add(Convert.ToString(r["name"]));
                foreach (KeyValuePair<string, string> col in table.Value)
                {
                    if (!existing.Contains(col.Key)) ExecuteNonQuery("alter table " + table.Key + " add column " + col.Key + " " + col.Value, ref affected);
                }
            }
        }
    }
}
