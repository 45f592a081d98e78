using System;
using System.Collections.Generic;
using System.IO;
using SQLiteHelper;

namespace NetworkDetective.Prescan
{
    /// <summary>
    /// The pre-scan (NDC with -prescan): what the analyzer needs before a full scan, the domains,
    /// users and computers of Active Directory and whether the internet is reached, written to
    /// prescan.s3db in the work folder with the problems found (issues table) and a summary in
    /// prescan.txt.
    /// </summary>
    public static class Prescan
    {
        public static SQLiteOutput sql = null;
        public static int numOfThreads = 10;
        public static bool cancel = false;
        private static readonly object dbLock = new object();

        public static void Run(string workdir)
        {
            cancel = false;
            string dbFile = Path.Combine(workdir, "prescan.s3db");
            Utility.MyUtility.FileDelete(dbFile);
            sql = new SQLiteOutput(dbFile);
            foreach (string table in new string[] { "domains", "ad_users", "ad_computers", "issues" })
            {
                sql.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS \"" + table + "\" (id INTEGER PRIMARY KEY AUTOINCREMENT);");
            }
            sql.ExecuteNonQuery("ALTER TABLE ad_computers ADD COLUMN name TEXT; ALTER TABLE ad_computers ADD COLUMN ips TEXT; ALTER TABLE ad_computers ADD COLUMN notes TEXT;");

            DataCollection.StatusWrapper("AD:Pre-scan of Active Directory...");
            ActiveDirectory.GetData();
            if (!cancel)
            {
                DataCollection.StatusWrapper("INTERNET:Pre-scan of internet access...");
                Internet.GetData();
            }

            List<string> summary = new List<string>();
            foreach (string table in new string[] { "domains", "ad_users", "ad_computers", "issues" })
            {
                summary.Add(table + ": " + sql.GetDataTable("SELECT COUNT(*) FROM \"" + table + "\"").Rows[0][0]);
            }
            File.WriteAllLines(Path.Combine(workdir, "prescan.txt"), summary.ToArray());
        }

        public static void InsertRowWrapper(SQLiteDatabase db, string table, Dictionary<string, string> values)
        {
            int rows = 0;
            string error;
            lock (dbLock)
            {
                AddColumns(table, values.Keys);
                error = db.InsertRow(table, values, ref rows);
            }
            if (error != "") DataCollection.WriteToMainLog("Prescan: " + table + ": " + error);
        }

        public static void UpdateRowsWrapper(SQLiteDatabase db, string table, Dictionary<string, string> values, string where)
        {
            int rows = 0;
            string error;
            lock (dbLock)
            {
                AddColumns(table, values.Keys);
                error = db.UpdateRows(table, values, where, ref rows);
            }
            if (error != "") DataCollection.WriteToMainLog("Prescan: " + table + ": " + error);
        }

        /// <summary>Notes a problem the pre-scan ran into (issues table).</summary>
        public static void AddIssue(string category, string message, string additionalInfo)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("category", category);
            values.Add("message", message);
            values.Add("additionalInfo", additionalInfo ?? "");
            SQLiteDatabase db = sql.GetSQLiteDatabase();
            InsertRowWrapper(db, "issues", values);
            db.Close();
        }

        private static void AddColumns(string table, IEnumerable<string> columns)
        {
            System.Data.DataTable info = sql.GetDataTable("PRAGMA table_info(\"" + table + "\")");
            List<string> known = new List<string>();
            foreach (System.Data.DataRow row in info.Rows) known.Add(row["name"].ToString().ToLower());
            foreach (string column in columns)
            {
                if (!known.Contains(column.ToLower())) sql.ExecuteNonQuery("ALTER TABLE \"" + table + "\" ADD COLUMN \"" + column + "\" TEXT;");
            }
        }
    }
}
