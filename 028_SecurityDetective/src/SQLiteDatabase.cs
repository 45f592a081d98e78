/*
 * Wraps one System.Data.SQLite connection behind methods that report success as an empty string
 * and failure as the caught exception's message, with results handed back through ref parameters
 * or return values. Most query methods open the connection when it is closed, then build an
 * SQLiteCommand on that same connection, so all work shares one session, including
 * last_insert_rowid. Every write goes through ExecuteNonQueryCommand, which repeats failed
 * statements and pauses when SQLite reports a lock. InsertRow, UpdateRows, ClearDatabase and the
 * schema readers compose SQL text and delegate to these core execution paths.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using Ionic.Zip;
using System.Threading;

namespace SecurityDetective
{
    // SQLite Class
    public class SQLiteDatabase
    {
        /// <summary>
        /// Connection string kept as either constructor built it; the connection is created from it
        /// at construction but not opened.
        /// </summary>
        private string dbConnection = null;
        /// <summary>
        /// The single connection every method uses; it stays closed until Open or a query method's
        /// own open-if-closed check runs.
        /// </summary>
        private SQLiteConnection conn;
        public string pwd = "";
        /// <summary>
        /// Attempts ExecuteNonQueryCommand makes per statement; zero or less means the statement
        /// never runs and an empty string comes back as success.
        /// </summary>
        public int insertRetries = 20;

        public SQLiteDatabase(string connStr)
        {
            dbConnection = connStr;
            conn = new SQLiteConnection(dbConnection);
        }

        public SQLiteDatabase(Dictionary<string, string> connectionOpts)
        {
            string str = "";
            foreach (KeyValuePair<string, string> pair in connectionOpts)
            {
                str += string.Format("{0}={1}; ", pair.Key, pair.Value);
            }
            // Each pair was joined as "key=value; ". For {a:1, b:2} the loop yields "a=1; b=2; ",
            // trimming gives "a=1; b=2;" (9 chars), and the Substring length comes from the
            // untrimmed string minus one, also 9, so the final semicolon stays. An empty
            // dictionary makes that length -1 and Substring throws ArgumentOutOfRangeException out
            // of the constructor.
            str = str.Trim().Substring(0, str.Length - 1);
            dbConnection = str;
            conn = new SQLiteConnection(dbConnection);
        }
        
        public string Open()
        {
            return Open("");
        }
        
        /// <summary>
        /// Returns "" at once when already open, without applying the password or timeout again.
        /// The password is set before Open because System.Data.SQLite applies it when the file is
        /// opened; an empty password leaves whatever the connection string supplies.
        /// </summary>
        public string Open(string password)
        {
            try
            {
                if (conn.State == ConnectionState.Open)
                    return "";
                if (!string.IsNullOrEmpty(password))
                    conn.SetPassword(password);
                conn.Open();
                // Sets a 120-second timeout for commands created afterwards on this connection.
                conn.DefaultTimeout = 120;
            }
            catch (Exception exception)
            {
                // Open never throws; callers that ignore its result only see the failure when
                // their next command fails on the closed connection.
                return exception.Message;
            }
            return "";
        }

        public string Close()
        {
            try
            {
                conn.Close();
                GC.Collect();
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        /// <summary>
        /// Re-keys the database through the current connection with ChangePassword; an error such
        /// as a closed connection comes back as its message.
        /// </summary>
        public string SetPassword(string password)
        {
            try
            {
                conn.ChangePassword(password);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public string GetDataTable(string sql, ref DataTable retVal)
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                // retVal is replaced before the query runs, so after a failed query the caller
                // holds an empty table plus the error text, not its old contents.
                retVal = new DataTable();
                SQLiteCommand command = new SQLiteCommand(conn);
                command.CommandText = sql;
                SQLiteDataReader reader = command.ExecuteReader();
                // Load pulls every row and the column schema from the reader; closing the reader
                // afterwards frees the shared connection for the next command.
                retVal.Load(reader);
                reader.Close();
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }


        /// <summary>
        /// Runs the prepared command up to insertRetries times. Success returns "" at once with the
        /// affected row count; any exception is kept, and only a message containing "is locked"
        /// adds a two-second pause, other errors retry immediately. With the default 20 attempts a
        /// database that stays locked waits about 40 seconds before the last message is returned
        /// and rowsUpdated is left unchanged.
        /// </summary>
        public string ExecuteNonQueryCommand(SQLiteCommand mycommand, ref int rowsUpdated)
        {
            string message = "";
            int retries = 0;
            while (retries < insertRetries)
            {
                try
                {
                    // Checked on every attempt so a connection closed between tries is reopened.
                    if (conn.State == ConnectionState.Closed)
                        Open();
                    rowsUpdated = (int)mycommand.ExecuteNonQuery();
                    return "";
                }
                catch (Exception e)
                {
                    message = e.Message;
                }
                if (message.ToLower().Contains("is locked"))
                {
                    Thread.Sleep(2000);
                }
                retries++;
            }
            return message;
        }

        /// <summary>
        /// Wraps raw SQL in a command on the shared connection and passes it to the retry loop; the
        /// catch here only covers building the command.
        /// </summary>
        public string ExecuteNonQuery(string sql, ref int rowsUpdated)
        {
            try
            {
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = sql;
                return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }


        /// <summary>
        /// Does not open the connection: last_insert_rowid reports the latest insert on this
        /// connection, so it only means something right after an insert made through this same
        /// instance.
        /// </summary>
        public string GetLastInsertedRowId(ref int rowId)
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    return "Database not open";
                }
                SQLiteCommand command = new SQLiteCommand(conn);
                command.CommandText = "select last_insert_rowid()";
                long lastId = (long)command.ExecuteScalar();
				// rowId holds the id only while it fits in an int; larger rowids do not survive
				// the narrowing cast.
				rowId = (int)lastId;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public string ExecuteScalar(string sql, ref string retVal)
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                // Reset first; no row gives a null scalar and leaves "", a NULL cell is DBNull
                // whose ToString is also "", anything else is the first column of the first row as
                // text.
                retVal = "";
                SQLiteCommand command = new SQLiteCommand(conn);
                command.CommandText = sql;
                object obj2 = command.ExecuteScalar();
                if (obj2 != null)
                    retVal = obj2.ToString();
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public string UpdateRows(string tableName, Dictionary<string, string> data, string where, ref int rowsUpdated)
        {
            try
            {
                string values = "";
                rowsUpdated = 0;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                if (data.Count >= 1)
                {
                    foreach (KeyValuePair<string, string> pair in data)
                    {
                        values += string.Format(" {0} = @{0},", pair.Key.ToString());
                        mycommand.Parameters.Add(new SQLiteParameter("@" + pair.Key.ToString(), pair.Value));
                    }
                    values = values.Substring(0, values.Length - 1);
                }
                mycommand.CommandText = string.Format("update {0} set {1} where {2};", tableName, values, where);
                string retStr = ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
                return retStr;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        public string DeleteRows(string tableName, string where, ref int rowsUpdated)
        {
            try
            {
                // rowsUpdated receives the number of rows deleted, via ExecuteNonQuery's retries.
                return ExecuteNonQuery(string.Format("delete from {0} where {1};", tableName, where), ref rowsUpdated);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        public string InsertRow(string tableName, Dictionary<string, string> data, ref int rowsUpdated)
        {
            try
            {
                rowsUpdated = 0;
                
                string columns = "";
                string values = "";

                SQLiteCommand mycommand = new SQLiteCommand(conn);
                
                // Column names and placeholders are built in one pass so their orders match:
                // {name:"x", age:"3"} on table T gives "insert into T( name, age) values( @name,
                // @age);", each value bound as a string. An empty dictionary makes the Substring
                // length -1, which throws and comes back as the error message.
                foreach (KeyValuePair<string, string> pair in data)
                {
                    string columnName = pair.Key.ToString();
                    columns += string.Format(" {0},", columnName);
                    values += string.Format(" @{0},", columnName);
                    
                    string paramValue = pair.Value;
                    mycommand.Parameters.Add(new SQLiteParameter("@" + columnName, paramValue));
                }
                // remove the trailing comma
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);
                mycommand.CommandText = string.Format("insert into {0}({1}) values({2});", tableName, columns, values);
                string retstr = ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
                return retstr;
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }
        
        /// <summary>
        /// Empties every table listed in sqlite_master but keeps the tables. ClearTable's error
        /// text is not collected, so the result is "" unless something throws here, and a failed
        /// list query just yields no tables to clear.
        /// </summary>
        public string ClearDatabase()
        {
            try
            {
                DataTable dt = new DataTable();
                GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref dt);
                foreach(DataRow row in dt.Rows)
                {
                    ClearTable(row["NAME"].ToString());                    
                }
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public string ClearTable(string table)
        {
            try
            {
                int rowsUpdated = 0;
                return ExecuteNonQuery(String.Format("delete from {0};", table), ref rowsUpdated);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        /// <summary>
        /// Succeeds as soon as "computers" can be read; only if that fails is "details" tried, and
        /// its result returned. OpenDatabase uses this to judge whether a connection string works
        /// for the file.
        /// </summary>
        public string TestConnection()
        {
            DataTable dt = new DataTable();
            string message = GetDataTable("select id from computers limit 1",ref dt);
            if (message == "")
                return message;
            return GetDataTable("select id from details limit 1", ref dt);
        }

        /// <summary>
        /// Builds "select column from table [where clause]" and keeps the first column of the first
        /// row. No row gives a null scalar whose ToString throws, so the error message is returned
        /// and retVal keeps its old value.
        /// </summary>
        public string GetStringFromDatabase(string table, string column, string whereClause, ref string retVal)
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                SQLiteCommand command = new SQLiteCommand(conn);
                command.CommandText = "select " + column + " from " + table;
                if (!string.IsNullOrEmpty(whereClause))
                    command.CommandText = command.CommandText + " where " + whereClause;
                object obj2 = command.ExecuteScalar();
                retVal = obj2.ToString();
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public string GetCountFromTable(string table, string whereClause, ref int count)
        {
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                // Set before the query so any failure leaves -1 next to the error message.
                count = -1;
                SQLiteCommand command = new SQLiteCommand(conn);
                // count(id) counts only rows whose id is not NULL.
                command.CommandText = "select count(id) from " + table;
                if (!string.IsNullOrEmpty(whereClause))
                    command.CommandText = command.CommandText + " where " + whereClause;
                object obj2 = command.ExecuteScalar();
				// A null scalar would reach int.Parse(""), which throws FormatException and keeps
				// count at -1.
				count = int.Parse(obj2?.ToString() ?? "");
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        public List<string> GetColumnNamesForTable(string tableName)
        {
            List<string> columns = new List<string>();
            DataTable schema = new DataTable();
            GetDataTable("PRAGMA table_info(" + tableName + ");", ref schema);
            for (int i = 0; i < schema.Rows.Count; i++)
                columns.Add(schema.Rows[i]["name"].ToString());
            return columns;
        }

        /// <summary>
        /// Rebuilds a create statement from table_info: columns id INTEGER (key) and name TEXT (not
        /// null) give "create table T (id INTEGER PRIMARY KEY, name TEXT NOT NULL);". An unknown
        /// table gives "create table T ();".
        /// </summary>
        public string GetCreateTableCommandForCloning(string tableName)
        {
            DataTable schema = new DataTable();
            GetDataTable("PRAGMA table_info(" + tableName + ");", ref schema);
            string s = "create table " + tableName + " (";
			
            for (int i = 0; i < schema.Rows.Count; i++)
            {
                s += schema.Rows[i]["name"] + " " + schema.Rows[i]["type"];
                // table_info's pk holds the column's 1-based position in the primary key, so in a
                // composite key only its first column matches "1".
                if ((schema.Rows[i]["pk"]?.ToString() ?? "") == "1")
                    s += " PRIMARY KEY";
                if ((schema.Rows[i]["notnull"]?.ToString() ?? "") == "1")
                    s += " NOT NULL";
                if (i != schema.Rows.Count - 1)
                    s += ", ";
            }
            s += ");";
            return s;
        }

        public string GetAllTableNames(ref List<string> tableNames)
        {
            // Replaced before anything runs, so callers always receive a list, empty if the query
            // fails; the per-row catch skips a row whose NAME cannot be read.
            tableNames = new List<string>();
            try
            {
                DataTable dt = new DataTable();
                GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        tableNames.Add(row["NAME"].ToString());
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }
        
        /// <summary>
        /// Reads each table's columns through GetColumnNamesForTable; List.Contains is exact and
        /// case-sensitive, so "ID" does not match a column named "id".
        /// </summary>
        public string GetTableNamesWithColumnName(ref List<string> tableNames, string columnName)
        {
            tableNames = new List<string>();
            try
            {
                DataTable dt = new DataTable();
                GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        string tablename = row["NAME"].ToString();
                        List<string> columns = GetColumnNamesForTable(tablename);
                        if (columns.Contains(columnName))
                        {
                            tableNames.Add(tablename);
                        }
                    }
                    catch { }
                }
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
            return "";
        }

        /// <summary>
        /// Returns the first column of each row as text via GetStringFromDataRow; errors are
        /// swallowed, so a failed query and an empty result both give an empty list.
        /// </summary>
        public List<string> GetList(string sql)
        {
            List<string> retval = new List<string>();
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                DataTable result = new DataTable();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = sql;
                SQLiteDataReader reader = cmd.ExecuteReader();
                result.Load(reader);
                reader.Close();
                foreach (DataRow result_row in result.Rows)
                    retval.Add(SqliteHelper.GetStringFromDataRow(result_row, 0));

            }
            catch { }
            return retval;
        }

        /// <summary>
        /// Same as GetList, but each cell goes through GetIntFromDataRow, so NULL or non-numeric
        /// cells appear as -1.
        /// </summary>
        public List<int> GetIntList(string sql)
        {
            List<int> retval = new List<int>();
            try
            {
                if (conn.State == ConnectionState.Closed)
                    Open();
                DataTable result = new DataTable();
                SQLiteCommand cmd = new SQLiteCommand(conn);
                cmd.CommandText = sql;
                SQLiteDataReader reader = cmd.ExecuteReader();
                result.Load(reader);
                reader.Close();
                foreach (DataRow result_row in result.Rows)
                    retval.Add(SqliteHelper.GetIntFromDataRow(result_row, 0));

            }
            catch { }
            return retval;
        }


    }
}
