/*
 * Owns the process-wide SQLite connection that stores run metadata as property/value rows in a
 * collectionDetails table, plus the connection-string variants used elsewhere. Open recreates the
 * database file, opens databaseErrors.log beside it, connects with the password parameters and
 * creates the table; it must run before any insert, and Close releases both. StartDetailToDatabase
 * and FinishDetailToDatabase turn run facts into dictionaries. DictionaryToDatabase writes each
 * pair as its own row through FieldsToDatabase, which retries the insert and logs failures to the
 * error log.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading;
using Utility;

namespace MSCloudDataCollector
{
    public static class DBHelper
    {
        /// <summary>
        /// Shared password for the encrypted databases; built into extraDbParams and
        /// extraDbParamsNoFail and applied by ADFScanHelper to the ADF file.
        /// </summary>
        public static string dbpwd = "<DB_PASSWORD>";
        /// <summary>
        /// The four strings differ only in FailIfMissing, which refuses to create a missing file,
        /// and Password. The remaining settings pool connections, turn the journal off, use full
        /// synchronous writes and store text as UTF-16.
        /// </summary>
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd + "";
        public static string extraDbParamsNoFailNoPwd = "Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        public static string extraDbParamsNoFail = "Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd + "";
        public static object dbLock = new object();

        /// <summary>
        /// Single connection used by the short FieldsToDatabase overload; null before Open and
        /// after Close.
        /// </summary>
        private static SQLiteDatabase db = null;
        private static Log log = null;

        public static void Open(string dbPath)
        {
            try
            {
                // Any earlier file is deleted and a new empty one created, so each run starts
                // empty and FailIfMissing in extraDbParams is satisfied.
                if (File.Exists(dbPath))
                {
                    MyUtility.FileDelete(dbPath);
                }

                SQLiteConnection.CreateFile(dbPath);

                var fi = new FileInfo(dbPath);
                // Insert failures go to databaseErrors.log in the database's folder; both bundles
                // take that file from the work directory.
                log = new Log(System.IO.Path.Combine(fi.DirectoryName, "databaseErrors.log"));
                log.Open();

                string s3dbFile = "Data Source=" + dbPath + ";" + DBHelper.extraDbParams + "";

                db = new SQLiteDatabase(s3dbFile);
                db.Open();

                CreateTables();
            }
            catch (Exception e)
            {
                MSCloudDataCollector.Logger.Write("EXCEPTION - DBHelper(): " + e.ToString());
                // Any failure here ends the process, since nothing after it could be stored.
                Environment.Exit(0);
            }
        }

        public static void Close()
        {
            try
            {
                if (db != null)
                {
                    db.Close();
                    db = null;
                }

                if (log != null)
                {
                    log.Close();
                }
            }
            catch
            {
                // Do nothing
            }
        }

        /// <summary>
        /// The spec maps each table name to its column names and SQL types and is passed to
        /// UpdateDatabase. Returns the exception text, or an empty string on success; Open ignores
        /// the result.
        /// </summary>
        private static string CreateTables()
        {
            string errMsg = "";

            try
            {
                var tableRows = new Dictionary<string, Dictionary<string, string>>();

                string table = "collectionDetails";
                tableRows.Add(table, new Dictionary<string, string>());
                tableRows[table].Add("id", "INTEGER PRIMARY KEY NOT NULL");
                tableRows[table].Add("property", "TEXT");
                tableRows[table].Add("value", "TEXT");

                db.UpdateDatabase(tableRows);
            }
            catch (Exception ex)
            {
                errMsg = ex.ToString();
            }

            return errMsg;
        }

        public static void StartDetailToDatabase(AzureConfig config)
        {
            DateTime runDate = DateTime.Now;
            // Local and UTC times use the invariant culture and the yyyy-MM-dd HH:mm:ss pattern,
            // so the text is the same on any machine; runDate.ToString below uses the current
            // culture instead.
            string runDateFormatted = runDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            string runDateFormattedUtc = runDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            config.formattedDateUtc = runDateFormattedUtc;
            // scan-date.txt holds the UTC time and is packed into both bundles.
            File.WriteAllText(Path.Combine(config.workdir, "scan-date.txt"), runDateFormattedUtc);

            Dictionary<string, string> row = new Dictionary<string, string>();
            row.Add("dllVersion", Version.version);
            row.Add("runDate", runDate.ToString());
            row.Add("runDateFormatted", runDateFormatted);
            row.Add("runDateFormattedUtc", runDateFormattedUtc);
            row.Add("timezone", TimeZoneInfo.Local.Id);
            row.Add("culture", CultureInfo.CurrentCulture.Name);
            row.Add("guid", Guid.NewGuid().ToString());
            // The full argument list, one per line, including any options-file lines.
            row.Add("args", string.Join(Environment.NewLine, config.argList.ToArray()) ?? "");

            DictionaryToDatabase("collectionDetails", row, "property", "value", "", -1);
        }

        public static void FinishDetailToDatabase(AzureConfig config)
        {
            // Elapsed time since AzureConfig was constructed, with the fractional seconds cut off;
            // for example 00:12:34.5678901 becomes 00:12:34.
            string diff = (DateTime.UtcNow - config.startTimeUtc).ToString();
            if (diff.Contains("."))
            {
                diff = diff.Substring(0, diff.IndexOf("."));
            }

            Logger.Write("Total Scan Time: " + diff);

            Dictionary<string, string> row = new Dictionary<string, string>();
            row.Add("scanTime", diff);

            DictionaryToDatabase("collectionDetails", row, "property", "value", "", -1);
        }

        /// <summary>
        /// Each dictionary entry becomes a separate row: the key goes into column f1, the value
        /// into f2, and parentId into parentIdName when that name is not empty. One scratch
        /// dictionary is cleared and reused for every entry.
        /// </summary>
        public static void DictionaryToDatabase(string table, Dictionary<string, string> row, string f1, string f2, string parentIdName, int parentId)
        {
            Dictionary<string, string> newData = new Dictionary<string, string>();
            foreach (var keypair in row)
            {
                newData.Clear();
                newData.Add(f1, keypair.Key);
                newData.Add(f2, keypair.Value);
                if (parentIdName != "") newData.Add(parentIdName, parentId.ToString() ?? "");
                FieldsToDatabase(table, newData);
            }
        }

        public static void FieldsToDatabase(string table, Dictionary<string, string> data)
        {
            FieldsToDatabase(db, table, data, "", -1);
        }

        /// <summary>
        /// When parentIdName is given it is added to the caller's dictionary, so passing the same
        /// dictionary twice with a parent id makes Add throw on the duplicate key, which the
        /// handler below catches. An empty dictionary inserts nothing.
        /// </summary>
        public static void FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string, string> data, string parentIdName, int parentId)
        {
            try
            {
                if (parentIdName != "")
                {
                    data.Add(parentIdName, parentId.ToString() ?? "");
                }

                int newPrimaryId = -1;
                if (data.Count < 1) return;
                int loopCount = 5;
                // Up to five insert attempts are made; each reported error is written to
                // databaseErrors.log, and the attempt is followed by a one-second pause.
                for (int lc = 1; lc <= loopCount; lc++)
                {
                    string error = db.InsertRow(table, data, ref newPrimaryId);
                    if (error != "")
                        log.Write("FieldsToDatabase(try " + lc.ToString() + " of " + loopCount.ToString() + "): " + error);
                    else if (newPrimaryId == 1)
                        break;
                    else
                        log.Write("FieldsToDatabase(try " + lc.ToString() + " of " + loopCount.ToString() + "): Insert to database failed.");

                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged with the table name and every field, so the lost row can
                // be identified.
                log.Write("FieldsToDatabase(): " + e.ToString());
                string msg = "Table: " + table + Environment.NewLine;
                foreach (var keypair in data)
                    msg += keypair.Key + " --> " + keypair.Value;

                log.Write(msg);
            }
        }
    }
}
