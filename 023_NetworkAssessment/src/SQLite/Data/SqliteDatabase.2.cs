/*
 * Wraps a single SQLite connection behind string-returning helpers that run queries, build
 * parameterised insert and update statements, read scalar counts and sums, evolve a schema and
 * turn DataRow cells into typed values. Every instance method works through the shared conn field,
 * and most call Open first when the connection state is Closed, so callers can skip opening it
 * themselves. Failures are caught and returned as the exception message, and an empty string
 * stands for success, so callers must check the returned string instead of catching exceptions.
 * The static DataRow readers swallow errors and fall back to defaults such as -1, an empty string,
 * false or a zero TimeSpan.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NetworkAssessment.SQLite.Data.Interfaces;
using Utility.Profiling;

namespace NetworkAssessment.SQLite.Data {
    /// <summary>
    /// Holds one connection for its whole life, and every command it builds is bound to it. Close
    /// disposes that connection, so the instance is not reopened afterwards.
    /// </summary>
    public class SQLiteDatabase : ISQLiteDatabase {
        /// <summary>
        /// Keeps the connection string built by the first two constructors; the constructor that
        /// takes a ready connection leaves it null.
        /// </summary>
        public string dbConnection;
        public SQLiteConnection conn;
        /// <summary>
        /// Used by Open only when it is not empty, to key the connection before it opens.
        /// </summary>
        public string password = "";
        /// <summary>
        /// Used only by CommitTransaction as its attempt count.
        /// </summary>
        readonly int insertRetries = 5;
        /// <summary>
        /// Statements reach this logger through Conn_Trace, and only while IsEnabled is true when
        /// the handler would be hooked.
        /// </summary>
        public readonly ProfilerLogger profiler = new ProfilerLogger(false, @"C:\temp\queries.txt");
        
        /// <summary>
        /// The connection is created but not opened; the first Open, or any auto-opening method,
        /// opens it.
        /// </summary>
        public SQLiteDatabase(string connStr) {
            dbConnection = connStr;
            conn = new SQLiteConnection(dbConnection);
        }

        void Conn_Trace(object sender, TraceEventArgs e)
        {
            profiler.Trace(e.Statement);
        }

        /// <summary>
        /// Joins the pairs as "key=value; " in dictionary order. For {Data Source: x.db, Version:
        /// 3}, str is "Data Source=x.db; Version=3; ". Trim drops the last space, and Substring
        /// then keeps the whole trimmed text, so the trailing semicolon stays. An empty dictionary
        /// gives Substring a length of -1, and that throws.
        /// </summary>
        public SQLiteDatabase(Dictionary<string, string> connectionOpts) {
            String str = "";
            foreach (KeyValuePair<String, String> row in connectionOpts) {
                str += string.Format("{0}={1}; ", row.Key, row.Value);
            }
            str = str.Trim().Substring(0, str.Length - 1);
            dbConnection = str;
            conn = new SQLiteConnection(dbConnection);
        }

        public SQLiteDatabase(SQLiteConnection connection) {
            conn = connection;
            // Open returns early on an open connection, so for a connection passed in already
            // open, this is the only place where tracing gets hooked.
            if (profiler.IsEnabled && conn.State == ConnectionState.Open)
            {
                conn.Trace += new SQLiteTraceEventHandler(Conn_Trace);
            }
        }

        /// <summary>
        /// Returns an empty string if the connection is already open. Most callers discard this
        /// result, so a failed open shows up later as the message of the command that follows.
        /// </summary>
        public string Open() {
            try {
                if (conn.State == ConnectionState.Open) return "";

                // The key has to be set before Open so that an encrypted file can be read when the
                // connection opens.
                if (!string.IsNullOrEmpty(password)) conn.SetPassword(password);
                conn.Open();
                // Some queries quote text in double quotes, which SQLite reads as text only with this on (the bundled
                // SQLite3MC build has it off).
                conn.SetConfigurationOption(SQLiteConfigDbOpsEnum.SQLITE_DBCONFIG_DQS_DML, true);

                if (profiler.IsEnabled)
                {
                    conn.Trace += new SQLiteTraceEventHandler(Conn_Trace);
                }
                // In seconds, and it covers commands created on this connection after this point.
                conn.DefaultTimeout = 120;
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Clears the pools and forces a full collection after disposing, so that pooled or
        /// unreferenced connection objects that still hold the file get released.
        /// </summary>
        public string Close() {
            try {
                conn.Close();
                conn.Dispose();
                SQLiteConnection.ClearAllPools();
                GC.Collect();
                GC.WaitForFullGCComplete();
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Re-keys the open database, but leaves the password field as it was.
        /// </summary>
        public string SetPassword(string password) {
            try {
                conn.ChangePassword(password);
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Runs the query with an empty parameter array.
        /// </summary>
        public string GetDataTable(String sql, ref DataTable retVal) {
            return GetDataTable(sql, ref retVal, new SQLiteParameter[] { });
        }

        /// <summary>
        /// retVal is replaced with a new table before anything can fail, so on error the caller
        /// gets an empty table plus the message. Open runs only when the state is exactly Closed.
        /// </summary>
        public string GetDataTable(String sql, ref DataTable retVal, params SQLiteParameter[] parameters) {
            try {
                retVal = new DataTable();
                if (conn.State == ConnectionState.Closed) {
                    Open();
                }

                using (SQLiteCommand mycommand = new SQLiteCommand(conn)) {
                    mycommand.CommandText = sql;
                    // A params argument can still be an explicit null, so the check keeps AddRange
                    // from receiving one.
                    if (parameters != null)
                    {
                        mycommand.Parameters.AddRange(parameters);
                    }

                    using (SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(mycommand)) {
                        myAdapter.Fill(retVal);
                    }
                }
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// The command must already be bound to conn. On failure rowsUpdated keeps the value the
        /// caller passed in.
        /// </summary>
        public string ExecuteNonQueryCommand(SQLiteCommand mycommand, ref int rowsUpdated) {
            try {
                if (conn.State == ConnectionState.Closed) Open();
                rowsUpdated = mycommand.ExecuteNonQuery();
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Runs one attempt with no delay.
        /// </summary>
        public string ExecuteNonQuery(String sql, ref int rowsUpdated) {
            return ExecuteNonQuery(sql, ref rowsUpdated, 1, 0);
        }

        /// <summary>
        /// Builds a command on the shared connection and hands it to ExecuteNonQueryCommand, which
        /// reports errors as a returned message.
        /// </summary>
        public string ExecuteNonQuery(String sql, ref int rowsUpdated, int tries, int sleepMs) {
            string ret = "";
            for (int i = 0; i < tries; i++) {
                try {
                    SQLiteCommand mycommand = new SQLiteCommand(conn);
                    mycommand.CommandText = sql;
                    return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
                } catch (Exception e) {
                    ret = e.Message;
                }
            }
            return ret;
        }

        /// <summary>
        /// This does not auto-open, because last_insert_rowid is tracked per connection; a freshly
        /// opened connection would have no insert to report.
        /// </summary>
        public string GetLastInsertedRowId(ref int rowId) {
            try {
                if (conn.State == ConnectionState.Closed) return "Database not open";

                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select last_insert_rowid()";

                Int64 LastRowID64 = (Int64)mycommand.ExecuteScalar();
                // SQLite row ids are 64-bit. In an unchecked context, an id above int.MaxValue
                // loses its upper bits here.
                rowId = (int) LastRowID64;
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// retVal becomes an empty string when there is no row. A NULL value also gives an empty
        /// string, because DBNull converts to one.
        /// </summary>
        public string ExecuteScalar(String sql, ref String retVal) {
            try {
                if (conn.State == ConnectionState.Closed) Open();
                retVal = "";
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = sql;

                object val = mycommand.ExecuteScalar();
                if (val != null) retVal = val.ToString();
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Values are bound as parameters, but the table name, the column names and the where text
        /// go into the SQL as they are.
        /// </summary>
        public string UpdateRows(string tableName, Dictionary<string, string> data, string where, ref int rowsUpdated) {
            try {
                string vals = "";
                rowsUpdated = 0;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                // With {name: a, os: b}, the SQL becomes "update t set  name = @updateVal0, os =
                // @updateVal1 where id=3;". With an empty dictionary the set list is empty, SQLite
                // rejects the statement, and its message is returned.
                if (data.Count >= 1) {
                    int paramIndex = 0;
                    foreach (KeyValuePair<string, string> val in data) {
                        string paramName = "@updateVal" + paramIndex++;
                        vals += String.Format(" {0} = {1},", val.Key.ToString(), paramName);
                        // A null value throws here on ToString, and the catch below turns that
                        // into the returned message.
                        mycommand.Parameters.Add(new SQLiteParameter(paramName, val.Value.ToString()));
                    }
                    vals = vals.Substring(0, vals.Length - 1);
                }
                mycommand.CommandText = String.Format("update {0} set {1} where {2};", tableName, vals, where);
                return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
            } catch (Exception e) {
                return e.Message;
            }
        }

        /// <summary>
        /// Runs one attempt. The where text is required, because the format always emits a where
        /// keyword.
        /// </summary>
        public string DeleteRows(string tableName, string where, ref int rowsUpdated) {
            try {
                return ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where), ref rowsUpdated);
            } catch (Exception e) {
                return e.Message;
            }
        }

        public string InsertRow(string tableName, Dictionary<string, string> data, ref int rowsUpdated) {
            try {
                rowsUpdated = 0;
                String columns = "";
                String values = "";
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                foreach (KeyValuePair<string, string> val in data) {
                    var key = val.Key.ToString();
                    columns += String.Format(" {0},", key);
                    values += String.Format(" @{0},", key);
                    
                    mycommand.Parameters.Add(new SQLiteParameter("@" + key, val.Value));
                }
                // An empty dictionary makes these Substring calls throw, and the method then
                // returns that message.
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);
                mycommand.CommandText = String.Format("insert into {0}({1}) values({2});", tableName, columns, values);

                return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
            } catch (Exception e) {
                return e.Message;
            }
        }

        /// <summary>
        /// Deletes every row in every table listed in SQLITE_MASTER but keeps the schema. The
        /// results of the table listing and of each ClearTable are ignored, so it returns an empty
        /// string even when some deletes fail.
        /// </summary>
        public string ClearDatabase() {
            try {
                DataTable dt = new DataTable();
                GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref dt);
                foreach (DataRow row in dt.Rows) {
                    ClearTable(row["NAME"].ToString());
                }
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        public string ClearTable(String table) {
            try {
                int rowsUpdated = 0;
                return ExecuteNonQuery(String.Format("delete from {0};", table), ref rowsUpdated);
            } catch (Exception e) {
                return e.Message;
            }
        }

        /// <summary>
        /// count is -1 whenever the query or the parse fails. The column, the table and the where
        /// text are concatenated into the SQL unchanged.
        /// </summary>
        public string GetDistinctCountFromTable(string table, string column,
                string whereClause, ref int count) {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    Open();
                }

                count = -1;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select count(DISTINCT " + column + ") from " + table;
                if (!String.IsNullOrEmpty(whereClause))
                    mycommand.CommandText += " where " + whereClause;

                // ExecuteScalar returns a boxed Int64 count, and appending an empty string turns
                // it into text for int.Parse.
                string val = mycommand.ExecuteScalar() + "";
                count = int.Parse(val);
            } catch (Exception e){
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Counts the non-null values of an id column, so the table must have a column named id, or
        /// the error message is returned and count stays -1.
        /// </summary>
        public string GetCountFromTable(string table, string whereClause, ref int count) {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    Open();
                }

                count = -1;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select count(id) from " + table;
                if (!String.IsNullOrEmpty(whereClause))
                    mycommand.CommandText += " where " + whereClause;

                string val = mycommand.ExecuteScalar() + "";
                count = int.Parse(val);
            } catch (Exception e){
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// When no row matches, sum() yields NULL, which becomes an empty string; int.Parse then
        /// throws, so the message is returned and count stays 0. A fractional sum such as 2.5 fails
        /// the same way.
        /// </summary>
        public string GetSumFromTable(string table, string column, string whereClause, ref int count) {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    Open();
                }

                count = 0;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select sum(" + column + ") from " + table;
                if (!String.IsNullOrEmpty(whereClause))
                    mycommand.CommandText += " where " + whereClause;

                string val = mycommand.ExecuteScalar() + "";
                count = int.Parse(val);
            } catch (Exception e){
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Drops every character found in the set and keeps all others, including letters, digits,
        /// dots, brackets and double quotes. The set contains the underscore, so my_table becomes
        /// mytable.
        /// </summary>
        public string Sanitize(string dirtyString) {
            HashSet<char> legalComputerNameCharacters = new HashSet<char>(" ?&^$#@!()+-,:;<>’\'-_*");
            StringBuilder sb = new StringBuilder(dirtyString.Length);
            foreach (char c in dirtyString) {
                if (!legalComputerNameCharacters.Contains(c)) {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Column and table pass through Sanitize, but the where text is appended unchanged. Only
        /// the first column of the first row is read.
        /// </summary>
        public string GetStringFromDatabase(string table, string column,
            string whereClause, ref string retVal) {
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    Open();
                }

                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select " + Sanitize(column) + " from " + Sanitize(table);
                if (!String.IsNullOrEmpty(whereClause))
                    mycommand.CommandText += " where " + whereClause;

                object value = mycommand.ExecuteScalar();
                retVal = value != null ? value.ToString() : "";
            } catch (Exception e){
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// Returns an empty string for a bad index, a missing value or any exception, so failure
        /// looks the same as a blank cell.
        /// </summary>
        public static string GetStringFromDataRow(DataRow row, int columnNum) {
            string retVal = "";
            try {
                retVal = Convert.ToString(row[columnNum]);
                retVal = OfficeApiUtil.CleanUpString(retVal);
            } catch {}
            return retVal;
        }

        /// <summary>
        /// A column that does not exist gives an empty string instead of throwing.
        /// </summary>
        public static string GetStringFromDataRow(DataRow row, string columnName) {
            string retVal = "";
            try {
                if (row.Table.Columns.Contains(columnName)) {
                    retVal = Convert.ToString(row[columnName]);
                    retVal = OfficeApiUtil.CleanUpString(retVal);
                }
            } catch {}
            return retVal;
        }

        /// <summary>
        /// -1 is returned for a bad index, a null or an empty cell, or text that is not an integer,
        /// such as "3.0", so it cannot be told apart from a stored -1.
        /// </summary>
        public static int GetIntFromDataRow(DataRow row, int columnNum) {
            int retVal = -1;
            try {
                retVal = int.Parse(Convert.ToString(row[columnNum]));
            } catch {}
            return retVal;
        }

        /// <summary>
        /// Same -1 fallback as the index overload; a missing column also gives -1.
        /// </summary>
        public static int GetIntFromDataRow(DataRow row, string columnName) {
            int retVal = -1;
            try {
                if (row.Table.Columns.Contains(columnName)) {
                    retVal = int.Parse(Convert.ToString(row[columnName]));
                }
            } catch {}
            return retVal;
        }

        /// <summary>
        /// Same -1 fallback as GetIntFromDataRow, for 64-bit values.
        /// </summary>
        public static Int64 GetLongFromDataRow(DataRow row, string columnName) {
            Int64 retVal = -1;
            try {
                if (row.Table.Columns.Contains(columnName)) {
                    retVal = Int64.Parse(Convert.ToString(row[columnName]));
                }
            } catch { }
            return retVal;
        }

        /// <summary>
        /// The invariant culture is tried only when the current-culture parse throws. A missing
        /// column skips both attempts and returns -1.
        /// </summary>
        public static double GetDoubleFromDataRow(DataRow row, string columnName) {
            double retVal = -1;
            if (row.Table.Columns.Contains(columnName)) {
                try {
                    retVal = double.Parse(Convert.ToString(row[columnName]),
                        System.Globalization.CultureInfo.CurrentCulture);
                } catch {
                    try {
                        retVal = double.Parse(Convert.ToString(row[columnName]),
                        System.Globalization.CultureInfo.InvariantCulture);
                    } catch { }
                }
            }
            return retVal;
        }

        /// <summary>
        /// A blank cell returns a zero TimeSpan before any parsing. TryParse sets the result to
        /// zero when it fails, so "01:30:00" gives 1h30m and bad text gives zero.
        /// </summary>
        public static TimeSpan GetTimeSpanFromDataRow(DataRow row, int columnNum)
        {
            TimeSpan retVal = new TimeSpan();
            try
            {
                string s = Convert.ToString(row[columnNum]);
                if (string.IsNullOrWhiteSpace(s)) return retVal;

                TimeSpan.TryParse(s, out retVal);
                
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// The "s" format writes yyyy-MM-ddTHH:mm:ss, with no fractional seconds and no offset.
        /// </summary>
        public static string SQLiteDateTime(DateTime datetime) {
            return datetime.ToString("s");
        }

        /// <summary>
        /// Reads only the first column of each row, through GetStringFromDataRow. Any error ends in
        /// the list as built so far, often an empty one.
        /// </summary>
        public List<String> GetList(String sql) {
            List<String> strings = new List<string>();
            try {
                if (conn.State == ConnectionState.Closed) Open();
                DataTable dt = new DataTable();
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = sql;
                SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(mycommand);
                myAdapter.Fill(dt);
                myAdapter.Dispose();
                foreach (DataRow row in dt.Rows) strings.Add(GetStringFromDataRow(row, 0));
            } catch { }
            return strings;
        }
 
        /// <summary>
        /// Single quotes are doubled inside each literal, so a'b.db becomes 'a''b.db'. The result
        /// of the attach is discarded.
        /// </summary>
        public void AttachDatabase(string dbFileName, string dbName) {
            int rowsUpdated = 0;
            string safeFileName = (dbFileName ?? "").Replace("'", "''");
            string safeDbName = (dbName ?? "").Replace("'", "''");
            ExecuteNonQuery("ATTACH DATABASE '" + safeFileName + "' as '" + safeDbName + "';", ref rowsUpdated);
        }

        /// <summary>
        /// Returns an empty string as soon as the domain query works. The CollectionDetails query
        /// runs only if the first one fails, and its result is returned.
        /// </summary>
        public string TestCloudConnection() {
            DataTable dt = new DataTable();
            String val = GetDataTable("select id from domain limit 1", ref dt);
            if(val == "") return "";
            return GetDataTable("select id from CollectionDetails limit 1", ref dt);
        }

        /// <summary>
        /// One probe query; its error message, or an empty string, is returned unchanged.
        /// </summary>
        public string TestAzureConnection()
        {
            DataTable dt = new DataTable();
            string val = GetDataTable("select id from azureSubscription limit 1", ref dt);
            if (val == "") return "";
            return val;
        }

        /// <summary>
        /// One probe query, just as TestAzureConnection.
        /// </summary>
        public string TestAwsConnection()
        {
            DataTable dt = new DataTable();
            string val = GetDataTable("select FullName from AccountInfoPELMEVAN limit 1", ref dt);
            if (val == "") return "";
            return val;
        }

        /// <summary>
        /// Succeeds if either the computers table or the details table can be read; the details
        /// query runs only when the computers query fails.
        /// </summary>
        public string TestConnection() {
            DataTable dt = new DataTable();
            String val = GetDataTable("select id from computers limit 1", ref dt);
            if(val == "") return "";
            return GetDataTable("select id from details limit 1", ref dt);
        }

        /// <summary>
        /// Same two-step probe, starting with rsopComputer.
        /// </summary>
        public String TestRSOPConnection() {
            DataTable dt = new DataTable();
            String val = GetDataTable("select id from rsopComputer limit 1", ref dt);
            if (val == "") return "";
            return GetDataTable("select id from details limit 1", ref dt);
        }

        /// <summary>
        /// Only the text "true" in any letter case counts as true, which covers a boolean cell
        /// whose text is "True". Values such as 1 or yes give false.
        /// </summary>
        public static Boolean GetBoolFromDataRow(DataRow row, int columnNum) {
            try {
                string val = Convert.ToString(row[columnNum]);
                if (val.ToLower() == "true") return true;
            } catch {}
            return false;
        }

        /// <summary>
        /// A missing column gives false.
        /// </summary>
        public static Boolean GetBoolFromDataRow(DataRow row, string columnName) {
            try {
                if (row.Table.Columns.Contains(columnName)) {
                    String val = Convert.ToString(row[columnName]);
                    if (val.ToLower() == "true") return true;
                }
            } catch {}
            return false;
        }

        /// <summary>
        /// Each row's first column is converted by SqliteHelper.GetIntFromDataRow. Any error
        /// returns the list as built so far.
        /// </summary>
        public List<int> GetIntList(String sql) {
            List<int> ints = new List<int>();
            try {
                if (conn.State == ConnectionState.Closed) Open();
                DataTable dt = new DataTable();
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = sql;
                SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(mycommand);
                myAdapter.Fill(dt);
                myAdapter.Dispose();
                foreach (DataRow row in dt.Rows) ints.Add(SqliteHelper.GetIntFromDataRow(row, 0));
            } catch { }
            return ints;
        }

        /// <summary>
        /// Column names are matched with List.Contains, so the match is case-sensitive. A table
        /// whose columns cannot be read is skipped.
        /// </summary>
        public string GetTableNamesWithColumnName(
                ref List<String> tableNames,
                string columnName) {
            tableNames = new List<string>();

            try {
                DataTable schemaTable = new DataTable();
                GetDataTable(
                    "select NAME from SQLITE_MASTER where type='table' order by NAME;",
                    ref schemaTable);
                foreach (DataRow row in schemaTable.Rows) {
                    try {
                        String name = row["NAME"].ToString();
                        List<String> columnNames = GetColumnNamesForTable(name);
                        if (columnNames.Contains(columnName)) {
                            tableNames.Add(name);
                        }
                    } catch { }
                }
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        public List<String> GetColumnNamesForTable(String tableName) {
            List<String> cols = new List<string>();
            DataTable tableSchema = new DataTable();
            GetDataTable("PRAGMA table_info(" + tableName + ");", ref tableSchema);
            for (int i = 0; i < tableSchema.Rows.Count; i++)
                cols.Add(tableSchema.Rows[i]["name"].ToString());
            return cols;
        }

        /// <summary>
        /// Opens the connection if it is closed. The caller owns the returned command and must
        /// dispose it.
        /// </summary>
        public SQLiteCommand GetCommand() {
            if (conn.State == ConnectionState.Closed) Open();
            return new SQLiteCommand(conn);
        }

        /// <summary>
        /// The connection is not opened here, so it has to be open already.
        /// </summary>
        public SQLiteTransaction GetTransaction() {
            return conn.BeginTransaction();
        }

        /// <summary>
        /// Builds the same SQL as the other InsertRow overload but runs it on the caller's command,
        /// such as one tied to a transaction. Parameters are added without clearing the ones cmd
        /// already holds.
        /// </summary>
        public string InsertRow(string tableName, Dictionary<string, string> data,
                SQLiteCommand cmd) {
            try {
                String columns = "";
                String values = "";
                foreach (KeyValuePair<string, string> val in data) {
                    var key = val.Key.ToString();
                    columns += String.Format(" {0},", key);
                    values += String.Format(" @{0},", key);
                    
                    cmd.Parameters.Add(new SQLiteParameter("@" + key, val.Value));
                }
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);
                cmd.CommandText =
                    String.Format("insert into {0}({1}) values({2});",
                        tableName, columns, values);

                cmd.ExecuteNonQuery();

                return "";
            } catch (Exception e) {
                return e.Message;
            }
        }

        /// <summary>
        /// Makes at most insertRetries (5) attempts and sleeps one second after each failure, so
        /// five failures cost about five seconds. It then returns the last message.
        /// </summary>
        public string CommitTransaction(SQLiteTransaction transaction) {
            string retVal = "";
            for (int i = 0; i < insertRetries; i++) {
                try {
                    transaction.Commit();
                    return "";
                } catch (Exception e) {
                    retVal = e.Message;
                    System.Threading.Thread.Sleep(1000);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Any row that fails to read is skipped, so the list can be shorter than the table count.
        /// </summary>
        public string GetAllTableNames(
                ref List<String> tableNames) {
            tableNames = new List<string>();

            try {
                DataTable schemaTable = new DataTable();
                GetDataTable(
                    "select NAME from Sqlite_MASTER where type='table' order by NAME;",
                    ref schemaTable);
                foreach (DataRow row in schemaTable.Rows) {
                    try {
                        tableNames.Add(row["NAME"].ToString());
                    } catch { }
                }
            } catch (Exception e) {
                return e.Message;
            }
            return "";
        }

        /// <summary>
        /// The keys are table names, and each inner dictionary maps a column name to its type
        /// declaration. For {computers: {name: TEXT}} on an empty file, this runs "create table
        /// computers (id INTEGER PRIMARY KEY NOT NULL)" and then "alter table computers add column
        /// name TEXT". Errors from each statement are discarded.
        /// </summary>
        public void UpdateDatabase(Dictionary<String, Dictionary<String, String>> tables) {
            try {

                // Create tables if they don't exist
                List<String> existingTables = new List<string>();
                GetAllTableNames(ref existingTables);
                int affected = 0;
                foreach (KeyValuePair<String, Dictionary<String, String>> kvp in tables) {
                    var tableName = kvp.Key;
                    // A new table gets only the id column here; the column loop below adds all the
                    // others.
                    if (!existingTables.Contains(tableName)) {
                        String sql =
                            "create table " + tableName + " (id INTEGER PRIMARY KEY NOT NULL)";
                        ExecuteNonQuery(sql, ref affected);
                    }

                    // Update columns if necessary
                    var existingCols = GetColumnNamesForTable(tableName);
                    foreach (KeyValuePair<string, string> col in kvp.Value) {
                        var colName = col.Key;
                        if (!existingCols.Contains(colName)) {
                            String sql = "alter table " + tableName +
                                " add column " + colName + " " + col.Value;
                            ExecuteNonQuery(sql, ref affected);
                        }
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Copies from conn, which must be open, into destination. Following SQLite backup
        /// stepping, a negative page count copies all pages at once.
        /// </summary>
        public void BackupDatabase(
                SQLiteConnection destination,
                string destinationName,
                string sourceName,
                int pages,
                SQLiteBackupCallback callback,
                int retryMilliseconds) {
            conn.BackupDatabase(destination, destinationName, sourceName, pages, callback, retryMilliseconds);
        }

        /// <summary>
        /// Only an input that contains an underscore gets escaping and the ESCAPE clause. a_b
        /// becomes LIKE 'a\_b' ESCAPE '\'. Percent signs are never escaped.
        /// </summary>
        public static string GetLikeStatementEscapeUnderscores(string likeString) {
            bool escapeUnderscores = likeString.Contains('_');
            if (escapeUnderscores) {
                //echoing back our escape character breaks things, while adding more escape characters works. Weird, but this way LIKE statements work correctly
                likeString = likeString.Replace(@"\", @"\\");

                likeString = likeString.Replace("_", @"\_");
            }
            // Quotes are doubled in every case, so it's becomes LIKE 'it''s'.
            likeString = likeString.Replace("'", "''");
            string likeStatementString = "LIKE '" + likeString + "'";
            if (escapeUnderscores) {
                likeStatementString += @" ESCAPE '\'";
            }
            return likeStatementString;
        }
    }
}
