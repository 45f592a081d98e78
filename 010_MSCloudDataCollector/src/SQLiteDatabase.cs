using System;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace MSCloudDataCollector
{
    public class SQLiteDatabase
    {
        /// <summary>
        /// Connection string as passed or as built from options; the constructor that takes an
        /// existing connection leaves it null.
        /// </summary>
        public string dbConnection;
        private SQLiteConnection conn;
        /// <summary>
        /// Matches runs of two or more spaces; shared by the static CleanUpString, which collapses
        /// each run to one space.
        /// </summary>
        static Regex regex = new Regex("[ ]{2,}", RegexOptions.None);
        
        public string password = "";
        /// <summary>
        /// Number of commit attempts in CommitTransaction, one second apart, so a commit that keeps
        /// failing gives up after about five seconds.
        /// </summary>
        private int insertRetries = 5;

        /// <summary>
        /// The connection is created here but not opened; Open, or any method that reopens a closed
        /// connection, does that.
        /// </summary>
        public SQLiteDatabase(string connStr)
        {
            dbConnection = connStr;
            conn = new SQLiteConnection(dbConnection);
        }
        /// <summary>
        /// Builds a connection string of key=value pairs, each followed by "; ".
        /// </summary>
        public SQLiteDatabase(Dictionary<string, string> connectionOpts)
        {
            String str = "";
            foreach (KeyValuePair<string, string> row in connectionOpts)
            {
                str += String.Format("{0}={1}; ", row.Key, row.Value);
            }
            // str.Length is taken before Trim, so the cut removes only the trailing space and
            // keeps the last semicolon: {Data Source=a.db} becomes "Data Source=a.db;". An empty
            // dictionary gives a length of -1, and Substring throws out of the constructor.
            str = str.Trim().Substring(0, str.Length - 1);
            dbConnection = str;
            conn = new SQLiteConnection(dbConnection);
        }
        /// <summary>
        /// Uses a caller's connection in whatever state it is in; dbConnection stays null.
        /// </summary>
        public SQLiteDatabase(SQLiteConnection connection)
        {
            conn = connection;
        }
        /// <summary>
        /// Returns "" when already open or on success, otherwise the exception message; the
        /// 120-second default command timeout is set only when this call opens the connection.
        /// </summary>
        public string Open()
        {
            try
            {
                if (conn.State == ConnectionState.Open) return "";
                conn.Open();
                conn.DefaultTimeout = 120;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Closes and disposes the connection, then clears every connection pool and forces a full
        /// garbage collection so that no pooled or unreleased connection keeps the database file
        /// open.
        /// </summary>
        public string Close()
        {
            try
            {
                conn.Close();
                conn.Dispose();
                SQLiteConnection.ClearAllPools();
                GC.Collect();
                GC.WaitForFullGCComplete();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// The parameter hides the password field, which this method leaves unchanged; the new
        /// password is applied to the connection itself.
        /// </summary>
        public string SetPassword(string password)
        {
            try
            {
                conn.ChangePassword(password);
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
                // retVal is replaced before the query runs, so on failure the caller gets an empty
                // or partly filled table, never its old contents.
                retVal = new DataTable();

                // Only the Closed state triggers a reopen, and Open's result is ignored, so an
                // open failure shows up as the exception from Fill.
                if (conn.State == ConnectionState.Closed) Open();

                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    cmd.CommandText = sql;
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    da.Fill(retVal);
                    da.Dispose();
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Runs a command the caller has already prepared; on failure rowsUpdated keeps whatever
        /// value it held before.
        /// </summary>
        public string ExecuteNonQueryCommand(SQLiteCommand mycommand, ref int rowsUpdated)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                rowsUpdated = mycommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        public string ExecuteNonQuery(string sql, ref int rowsUpdated)
        {
            // One attempt with no pause between attempts.
            return ExecuteNonQuery(sql, ref rowsUpdated, 1, 0);
        }
        public string ExecuteNonQuery(string sql, ref int rowsUpdated, int tries, int sleepMs)
        {
            string result = "";
            int x = 0;
            // When tries is zero or less the loop body never runs and "" is returned without
            // executing anything.
            while (x < tries)
            {
                try
                {
                    SQLiteCommand mycommand = new SQLiteCommand(conn);
                    mycommand.CommandText = sql;
                    return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
                }
                catch (Exception e)
                {
                    result = e.Message;
                }
                x++;
            }
            return result;
        }

        public string GetLastInsertedRowId(ref int rowId)
        {
            try
            {
                // Unlike the other query methods this does not reopen a closed connection; it
                // returns the fixed message "Database not open" instead.
                if (conn.State == ConnectionState.Closed) return "Database not open";

                SQLiteCommand mycommand = new SQLiteCommand(conn);
                // last_insert_rowid is kept per connection, so this reports the latest insert made
                // through this connection, including inserts made with commands from GetCommand.
                mycommand.CommandText = "select last_insert_rowid()";

                // The rowid comes back boxed as a long, is unboxed, and is then narrowed to int.
                long ans = (long)mycommand.ExecuteScalar();
                rowId = (int)ans;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public string ExecuteScalar(string sql, ref string retVal)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                retVal = "";
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = sql;

                object ans = mycommand.ExecuteScalar();
                // No result row gives null and an SQL NULL gives DBNull, whose text is empty, so
                // both leave retVal as "".
                if (ans != null) retVal = ans.ToString();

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
                string vals = "";
                rowsUpdated = 0;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                // With an empty dictionary vals stays empty, the statement reads "set  where",
                // SQLite rejects it, and the error message is returned.
                if (data.Count >= 1)
                {
                    foreach (KeyValuePair<string, string> val in data)
                    {
                        vals += String.Format(" {0} = @{0},", val.Key.ToString());
                        // Each value is converted with ToString, so a null value throws here and
                        // its message is returned.
                        mycommand.Parameters.Add(new SQLiteParameter("@" + val.Key.ToString(), val.Value.ToString()));
                    }
                    vals = vals.Substring(0, vals.Length - 1);
                }
                mycommand.CommandText = String.Format("update {0} set {1} where {2};", tableName, vals, where);
                return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public string DeleteRows(string tableName, string where, ref int rowsUpdated)
        {
            try
            {
                // The where clause is inserted verbatim; the command runs once through
                // ExecuteNonQuery.
                return this.ExecuteNonQuery(String.Format("delete from {0} where {1};", tableName, where), ref rowsUpdated);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        public string InsertRow(string tableName, Dictionary<string, string> data, ref int rowsUpdated)
        {
            try
            {
                // Reset before anything can fail, so the caller reads 0 when the insert never
                // runs.
                rowsUpdated = 0;
                String columns = "";
                String values = "";
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                foreach (KeyValuePair<string, string> val in data)
                {
                    string testCol = val.Key.ToString();
                    columns += String.Format(" {0},", testCol);
                    values += String.Format(" @{0},", testCol);
                    mycommand.Parameters.Add(new SQLiteParameter("@" + testCol, val.Value));
                }
                // Removes the trailing comma; an empty dictionary makes the length -1, Substring
                // throws, and its message is returned.
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);
                mycommand.CommandText = String.Format("insert into {0}({1}) values({2});", tableName, columns, values);
                return ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Empties every table in name order but keeps the schema. Results from ClearTable are
        /// discarded, and a failed table listing leaves an empty list, so this usually returns ""
        /// even when nothing was deleted.
        /// </summary>
        public string ClearDatabase()
        {
            try
            {
                DataTable tbls = new DataTable();
                GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref tbls);
                foreach (DataRow row in tbls.Rows)
                {
                    ClearTable(row["NAME"].ToString());
                }
            }
            catch (Exception e)
            {
                return e.Message;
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
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// count starts at -1 and stays there when the query fails. Example: column values a, a, b
        /// and NULL give 2, since count(DISTINCT) skips NULLs.
        /// </summary>
        public string GetDistinctCountFromTable( string table, string column, string whereClause, ref int count)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                count = -1;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select count(DISTINCT " + column + ") from " + table;
                if (!String.IsNullOrEmpty(whereClause)) mycommand.CommandText += " where " + whereClause;

                object ans = mycommand.ExecuteScalar();
                // A null result becomes "", which int.Parse rejects, so the parse error message is
                // returned and count stays -1.
                count = int.Parse(ans?.ToString() ?? "");
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Counts rows whose id is not NULL, so the table needs an id column; otherwise the error
        /// is returned and count stays -1.
        /// </summary>
        public string GetCountFromTable( string table, string whereClause, ref int count)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                count = -1;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select count(id) from " + table;
                if (!String.IsNullOrEmpty(whereClause)) mycommand.CommandText += " where " + whereClause;

                object ans = mycommand.ExecuteScalar();
                count = int.Parse(ans?.ToString() ?? "");
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        public string GetSumFromTable(string table, string column, string whereClause, ref int count)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                // count starts at 0 here rather than -1.
                count = 0;
                SQLiteCommand mycommand = new SQLiteCommand(conn);
                mycommand.CommandText = "select sum(" + column + ") from " + table;
                if (!String.IsNullOrEmpty(whereClause)) mycommand.CommandText += " where " + whereClause;

                object ans = mycommand.ExecuteScalar();
                // sum over no matching rows yields NULL, whose text is empty, so int.Parse throws
                // and the message is returned with count 0; a fractional sum such as 3.5 fails the
                // same way.
                count = int.Parse(ans?.ToString() ?? "");
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Removes every character in the set, including space and underscore, so "user_name"
        /// becomes "username"; any other character is kept. A null input throws at
        /// dirtyString.Length, which is not caught.
        /// </summary>
        public string Sanitize(string dirtyString)
        {
            HashSet<char> removeChars = new HashSet<char>(" ?&^$#@!()+-,:;<>’'-_*");
            StringBuilder result = new StringBuilder(dirtyString.Length);
            foreach (char c in dirtyString)
                if (!removeChars.Contains(c))
                    result.Append(c);

            return result.ToString();
        }
        public string GetStringFromDatabase(string table, string column, string whereClause, ref string retVal)
        {
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                SQLiteCommand mycommand = new SQLiteCommand(conn);
                // Only the column and table names are sanitized; the where clause is appended
                // unchanged.
                mycommand.CommandText = "select " + Sanitize(column) + " from " + Sanitize(table);
                if (!String.IsNullOrEmpty(whereClause)) mycommand.CommandText += " where " + whereClause;

                object ans = mycommand.ExecuteScalar();
                // Takes the first column of the first row; no row or a NULL value yields "".
                retVal = ans != null ? ans.ToString() : "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }
        /// <summary>
        /// Any failure, such as an index out of range, yields ""; a DBNull cell converts to "" and
        /// is then cleaned.
        /// </summary>
        public static string GetStringFromDataRow(DataRow row, int columnNum)
        {
            string retVal = "";
            try
            {
                retVal = Convert.ToString(row[columnNum]);
                retVal = CleanUpString(retVal);
            }
            catch { }
            return retVal;
        }
        public static string GetStringFromDataRow(DataRow row, string columnName)
        {
            string retVal = "";
            try
            {
                // A column that is missing from the row's table yields "" without raising an
                // error.
                if (row.Table.Columns.Contains(columnName))
                {
                    retVal = Convert.ToString(row[columnName]);
                    retVal = CleanUpString(retVal);
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Returns -1 for a bad index, a NULL or empty cell, or text that is not an integer, so a
        /// stored -1 can't be told apart from a failure.
        /// </summary>
        public static int GetIntFromDataRow(DataRow row, int columnNum)
        {
            int retVal = -1;
            try
            {
                retVal = int.Parse(Convert.ToString(row[columnNum]));
            }
            catch { }
            return retVal;
        }
        public static int GetIntFromDataRow(DataRow row, string columnName)
        {
            int retVal = -1;
            try
            {
                if (row.Table.Columns.Contains(columnName))
                {
                    retVal = int.Parse(Convert.ToString(row[columnName]));
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Same rules as GetIntFromDataRow, with -1 on any failure, but wide enough for 64-bit
        /// values such as rowids.
        /// </summary>
        public static long GetLongFromDataRow(DataRow row, string columnName)
        {
            long retVal = -1;
            try
            {
                if (row.Table.Columns.Contains(columnName))
                {
                    retVal = long.Parse(Convert.ToString(row[columnName]));
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// Parses with the current culture first and, if that throws, retries with the invariant
        /// culture; a missing column or two failed parses leave -1.
        /// </summary>
        public static double GetDoubleFromDataRow(DataRow row, string columnName)
        {
            double retVal = -1;
            if (row.Table.Columns.Contains(columnName))
            {
                try
                {
                    retVal = double.Parse(Convert.ToString(row[columnName]), System.Globalization.CultureInfo.CurrentCulture);
                }
                catch { try { retVal = double.Parse(Convert.ToString(row[columnName]), System.Globalization.CultureInfo.InvariantCulture); } catch { } }
            }
            return retVal;
        }
        /// <summary>
        /// An empty or whitespace cell yields TimeSpan.Zero, and a failed TryParse also leaves the
        /// default zero. Example: "01:30:00" gives one hour thirty minutes.
        /// </summary>
        public static TimeSpan GetTimeSpanFromDataRow(DataRow row, int columnNum)
        {
            TimeSpan retVal = default(TimeSpan);
            try
            {
                string value = Convert.ToString(row[columnNum]);
                if (string.IsNullOrWhiteSpace(value)) return retVal;

                TimeSpan.TryParse(value, out retVal);
            }
            catch { }
            return retVal;
        }
        public static string SQLiteDateTime(DateTime datetime)
        {
            //Ensure DateTime has correct format. Precision after second is ignored.
            return datetime.ToString("s");
        }
        /// <summary>
        /// Returns the first column of each row, cleaned with CleanUpString. Errors are swallowed,
        /// so a failed query and an empty result both give an empty list.
        /// </summary>
        public List<string> GetList(string sql)
        {
            List<string> retVal = new List<string>();
            try
            {
                if (conn.State == ConnectionState.Closed) Open();

                using (SQLiteCommand cmd = new SQLiteCommand(conn))
                {
                    cmd.CommandText = sql;
                    DataTable dt = new DataTable();
                    SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                    da.Fill(dt);
                    da.Dispose();
                    foreach (DataRow dr in dt.Rows)
                        retVal.Add(GetStringFromDataRow(dr, 0));
                }
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// File name and schema name are bound as parameters; the result and any error are
        /// discarded, so the caller can't tell whether the attach worked.
        /// </summary>
        public void AttachDatabase(string dbFileName, string dbName)
        {
            int rowsUpdated = 0;
            SQLiteCommand mycommand = new SQLiteCommand(conn);
            mycommand.CommandText = "ATTACH DATABASE @dbFileName as @dbName;";
            mycommand.Parameters.Add(new SQLiteParameter("@dbFileName", dbFileName));
            mycommand.Parameters.Add(new SQLiteParameter("@dbName", dbName));
            this.ExecuteNonQueryCommand(mycommand, ref rowsUpdated);
        }
        public string TestCloudConnection()
        {
            DataTable result = new DataTable();
            // Returns "" when domains can be read, and otherwise the result of reading
            // CollectionDetails, so either table being readable counts as success.
            string resp = this.GetDataTable("select id from domains limit 1", ref result);
            if (resp == "") return "";
            else return this.GetDataTable("select id from CollectionDetails limit 1", ref result);
        }
        public string TestAzureConnection()
        {
            DataTable result = new DataTable();
            // Both branches return the same message, so the result is simply whether
            // azureSubscription can be read.
            string resp = this.GetDataTable("select id from azureSubscription limit 1", ref result);
            if (resp != "") return resp;
            else return resp;
        }
        public string TestConnection()
        {
            DataTable result = new DataTable();
            // Returns "" when computers can be read, and otherwise the result of reading details.
            string resp = this.GetDataTable("select id from computers limit 1", ref result);
            if (resp == "") return "";
            else return this.GetDataTable("select id from details limit 1", ref result);
        }
        public string TestRSOPConnection()
        {
            DataTable result = new DataTable();
            // Returns "" when rsopComputer can be read, and otherwise the result of reading
            // details.
            string resp = this.GetDataTable("select id from rsopComputer limit 1", ref result);
            if (resp == "") return "";
            else return this.GetDataTable("select id from details limit 1", ref result);
        }
        /// <summary>
        /// Only text that lower-cases to "true" gives true: a stored boolean true converts to
        /// "True" and passes, while 1 converts to "1" and gives false.
        /// </summary>
        public static bool GetBoolFromDataRow(DataRow row, int columnNum)
        {
            bool retVal = false;
            try
            {
                string value = Convert.ToString(row[columnNum]);
                if (value.ToLower() == "true") return true;
            }
            catch { }
            return retVal;
        }
        /// <summary>
        /// A missing column or any failure gives false.
        /// </summary>
        public static bool GetBoolFromDataRow(DataRow row, string columnName)
        {
            bool retVal = false;
            try
            {
                if (row.Table.Columns.Contains(columnName))
                {
                    string value = Convert.ToString(row[columnName]);
                    if (value.ToLower() == "true") return true;
                }
            }
            catch { }
            return retVal;
        }

        public string GetTableNamesWithColumnName(ref List<string> tableNames, string columnName)
        {
            // The list is replaced before querying, so on failure the caller gets an empty or
            // partial list.
            tableNames = new List<string>();
            try
            {
                {
                    DataTable tbls = new DataTable();
                    this.GetDataTable("select NAME from SQLITE_MASTER where type='table' order by NAME;", ref tbls);
                    foreach (DataRow row in tbls.Rows)
                    {
                        try
                        {
                            string tableName = row["NAME"].ToString();
                            List<string> colName = this.GetColumnNamesForTable(tableName);
                            // Column names are matched with an ordinal, case-sensitive comparison,
                            // and a table whose column lookup throws is skipped.
                            if (colName.Contains(columnName))
                            {
                                tableNames.Add(tableName);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        public List<string> GetColumnNamesForTable(string tableName)
        {
            List<string> columns = new List<string>();
            DataTable dt = new DataTable();
            GetDataTable("PRAGMA table_info(" + tableName + ");", ref dt);
            for (int i = 0; i < dt.Rows.Count; i++)
                columns.Add(dt.Rows[i]["name"].ToString());
            return columns;
        }

        /// <summary>
        /// Reopens a closed connection so the returned command can run at once; the caller owns and
        /// disposes the command.
        /// </summary>
        public SQLiteCommand GetCommand()
        {
            if (conn.State == ConnectionState.Closed) Open();
            return new SQLiteCommand(conn);
        }
        /// <summary>
        /// Does not reopen the connection, so it must already be open; the returned transaction is
        /// committed with CommitTransaction.
        /// </summary>
        public SQLiteTransaction GetTransaction()
        {
            return conn.BeginTransaction();
        }
        /// <summary>
        /// Builds the same insert as the other overload, but on the caller's command, so it runs
        /// inside whatever transaction and connection the caller set on cmd. Success returns "" and
        /// does not report a row count.
        /// </summary>
        public string InsertRow(string tableName, Dictionary<string, string> data, SQLiteCommand cmd)
        {
            try
            {
                string columns = "";
                string values = "";
                foreach (KeyValuePair<string, string> val in data)
                {
                    string testCol = val.Key.ToString();
                    columns += String.Format(" {0},", testCol);
                    values += String.Format(" @{0},", testCol);
                    cmd.Parameters.Add(new SQLiteParameter("@" + testCol, val.Value));
                }
                columns = columns.Substring(0, columns.Length - 1);
                values = values.Substring(0, values.Length - 1);
                cmd.CommandText = String.Format("insert into {0}({1}) values({2});", tableName, columns, values);
                cmd.ExecuteNonQuery();

                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
        /// <summary>
        /// Tries the commit up to insertRetries times and sleeps one second after each failure,
        /// including the last. With the default of 5, a commit that keeps failing returns the last
        /// error message after about five seconds.
        /// </summary>
        public string CommitTransaction(SQLiteTransaction transaction)
        {
            string result = "";
            int x = 0;
            while (x < insertRetries)
            {
                try
                {
                    transaction.Commit();
                    return "";
                }
                catch (Exception e)
                {
                    result = e.Message;
                }
                Thread.Sleep(1000);
                x++;
            }
            return result;
        }

        public string GetAllTableNames(ref List<string> tableNames)
        {
            // Replaced before querying; a failed listing is ignored by GetDataTable, so the result
            // is an empty list with a "" return.
            tableNames = new List<string>();
            try
            {

                {
                    DataTable tbls = new DataTable();
                    this.GetDataTable("select NAME from Sqlite_MASTER where type='table' order by NAME;", ref tbls);
                    foreach (DataRow row in tbls.Rows)
                    {
                        try
                        {
                            tableNames.Add(row["NAME"].ToString());
                        }
                        catch { }
                    }
                }
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return "";
        }

        //This method takes a dictionary of table names, each table name contains a list of column names and data types. 
        //It will create the table if it doesn't exist and create columns if they don't exist.
        public void UpdateDatabase(Dictionary<string, Dictionary<string, string>> tables)
        {
            try
            {
                List<string> tableNames = new List<string>();
                GetAllTableNames(ref tableNames);
                int rowsUpdated = 0;

                foreach (KeyValuePair<string, Dictionary<string, string>> val in tables)
                {
                    //for each table, check if the table exists in the database, if not, create it
                    String tableName = val.Key;
                    if (!tableNames.Contains(tableName))
                    {
                        // New tables start with only an integer id primary key, which is the
                        // column GetCountFromTable counts.
                        string command = "create table " + tableName + " (id INTEGER PRIMARY KEY NOT NULL)";
                        ExecuteNonQuery(command, ref rowsUpdated);
                    }

                    //for each column, check if it exists in the table, if not, create it
                    List<string> colNames = GetColumnNamesForTable(tableName);

                    foreach (KeyValuePair<string, string> col in val.Value)
                    {
                        string colName = col.Key;
                        if (!colNames.Contains(colName))
                        {
                            // The dictionary value is appended as the column type, e.g. {"score":
                            // "REAL"} gives "alter table t add column score REAL". Each result is
                            // ignored and exceptions are swallowed, so the schema may end up only
                            // partly updated.
                            string command = "alter table " + tableName + " add column " + colName + " " + col.Value;
                            ExecuteNonQuery(command, ref rowsUpdated);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Collapses runs of spaces to one space, and runs of two or more line breaks to a single
        /// Environment.NewLine. It then drops control characters other than LF and CR, plus ™, ®
        /// and U+FFFF, trims the result, and strips characters that are invalid in XML. Example: "
        /// a   b\t" becomes "a b".
        /// </summary>
        public static string CleanUpString(string inStr)
        {
            string retVal = "";
            try
            {
                retVal = regex.Replace(inStr, " ");
                retVal = Regex.Replace(retVal, @"([\r\n|\n]{2,})", Environment.NewLine);
            }
            catch
            {
                // If a regex replacement throws, the raw input still goes through the character
                // filter below.
                retVal = inStr;
            }
            StringBuilder newVal = new StringBuilder(retVal.Length);
            foreach (char c in retVal)
            {
                // c <= '\t' removes code points 0 through 9, tab included, so of the control
                // characters only LF (10) and CR (13) survive.
                if (c <= '\t' || (c >= 14 && c <= 31) || c == '\u000B' || c == '\u000C' || c == '™' || c == '®' || c == '\uFFFF')
                    continue;
                newVal.Append(c);
            }
            newVal = newVal.Replace("\b", string.Empty);
            newVal = newVal.Replace("\f", string.Empty);
            retVal = newVal.ToString().Trim();
            return CleanInvalidXmlChars(retVal);
        }

        /// <summary>
        /// Deletes each character the class does not match, such as NUL, the other control
        /// characters outside tab, LF and CR, and U+FFFE and U+FFFF.
        /// </summary>
        public static string CleanInvalidXmlChars(string text)
        {
            string re = @"[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD\u10000-u10FFFF]";
            return Regex.Replace(text, re, "");
        }
    }
}
