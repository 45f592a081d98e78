using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using NetworkDetectiveInspector.Threads.Reporter;
using ReportScansResolver.Model;
using Task = NetworkDetectiveInspector.Threads.Tasks.Task;

namespace NetworkDetectiveInspector
{
    /// <summary>
    /// The agent's audit database, audit.s3db beside the program: every task received (with its
    /// JSON, notes and finish time), the issues raised while running them, report runs and the
    /// reporter's file cache. The tables are created on first use.
    /// </summary>
    public static class Audit
    {
        public static string dbFile = "audit.s3db";
        static readonly object dbLock = new object();

        const string schema =
            "CREATE TABLE IF NOT EXISTS tasks (id TEXT PRIMARY KEY, name TEXT, site TEXT, utc TEXT, finished_utc TEXT, notes TEXT, task TEXT);" +
            "CREATE TABLE IF NOT EXISTS issues (id INTEGER PRIMARY KEY AUTOINCREMENT, task_id TEXT, name TEXT, issue TEXT, utc TEXT);" +
            "CREATE TABLE IF NOT EXISTS reports (id TEXT PRIMARY KEY, status TEXT, site TEXT, label TEXT, utc TEXT, finished_utc TEXT, notes TEXT);" +
            "CREATE TABLE IF NOT EXISTS file_cache (id INTEGER PRIMARY KEY AUTOINCREMENT, site TEXT, account TEXT, connector_id TEXT, name TEXT, size INTEGER, label TEXT, device_id TEXT, modified_utc TEXT, utc TEXT);";

        static string Now() => DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

        static SQLiteConnection Open()
        {
            string path = Path.IsPathRooted(dbFile) ? dbFile : Path.Combine(Program.applicationPath, dbFile);
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + path);
            conn.Open();
            using (SQLiteCommand c = new SQLiteCommand(schema, conn)) c.ExecuteNonQuery();
            return conn;
        }

        static int Execute(string sql, params object[] values)
        {
            lock (dbLock)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand c = new SQLiteCommand(sql, conn))
                {
                    for (int i = 0; i < values.Length; i++) c.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                    return c.ExecuteNonQuery();
                }
            }
        }

        public static void AddTask(Task task)
        {
            Execute("INSERT OR REPLACE INTO tasks (id, name, site, utc, notes, task) VALUES (@p0, @p1, @p2, @p3, '', @p4)",
                task.id.ToString(), task.name, task.siteName, Now(), JsonConvert.SerializeObject(task, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }));
        }

        public static void FinishTask(string id)
        {
            Execute("UPDATE tasks SET finished_utc = @p1 WHERE id = @p0", id, Now());
        }

        public static void UpdateTaskNotes(string id, string notes)
        {
            Execute("UPDATE tasks SET notes = @p1 WHERE id = @p0", id, notes);
        }

        public static void AddIssue(string taskId, string name, string issue)
        {
            Execute("INSERT INTO issues (task_id, name, issue, utc) VALUES (@p0, @p1, @p2, @p3)", taskId, name, issue, Now());
        }

        public static void StartReport(string id, string status, string site, string label)
        {
            Execute("INSERT OR REPLACE INTO reports (id, status, site, label, utc) VALUES (@p0, @p1, @p2, @p3, @p4)", id, status, site, label, Now());
        }

        public static void FinishReport(string id, string notes)
        {
            Execute("UPDATE reports SET status = 'Done', finished_utc = @p1, notes = @p2 WHERE id = @p0", id, Now(), notes);
        }

        /// <summary>The stored task with this id (as queued), or null.</summary>
        public static Task GetTask(string id)
        {
            lock (dbLock)
            {
                using (SQLiteConnection conn = Open())
                using (SQLiteCommand c = new SQLiteCommand("SELECT task FROM tasks WHERE id = @p0", conn))
                {
                    c.Parameters.AddWithValue("@p0", id);
                    object json = c.ExecuteScalar();
                    return json is string s ? JsonConvert.DeserializeObject<Task>(s) : null;
                }
            }
        }

        /// <summary>Deletes the rows of table whose column (a "yyyy-MM-dd HH:mm:ss" UTC time) is older than daysBack days.</summary>
        public static int CleanupTable(string table, string column, int daysBack)
        {
            if (table != "file_cache" && table != "issues" && table != "tasks" && table != "reports") return 0;
            if (column != "utc" && column != "finished_utc") return 0;
            return Execute("DELETE FROM " + table + " WHERE " + column + " < @p0", DateTime.UtcNow.AddDays(-daysBack).ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public static Dictionary<string, List<CacheFile>> ConvertScanFileMetaToCacheFile(Dictionary<string, List<ScanFileMetaData>> scanFiles)
        {
            Dictionary<string, List<CacheFile>> result = new Dictionary<string, List<CacheFile>>();
            foreach (KeyValuePair<string, List<ScanFileMetaData>> c in scanFiles) result[c.Key] = c.Value.ConvertAll(CacheFile.FromScanMeta);
            return result;
        }

        /// <summary>Deletes downloaded files of these connectors that their connector no longer holds.</summary>
        public static void CleanLocalCacheForConnectors(Dictionary<string, List<CacheFile>> cache, string folder)
        {
            if (!Directory.Exists(folder)) return;
            foreach (KeyValuePair<string, List<CacheFile>> c in cache)
            {
                HashSet<string> held = new HashSet<string>(c.Value.ConvertAll(f => f.DownloadName));
                foreach (string file in Directory.GetFiles(folder))
                {
                    string name = Path.GetFileName(file);
                    bool ofConnector = name.StartsWith(c.Key + "-") || name.StartsWith("label-" + c.Key + "-");
                    if (ofConnector && !held.Contains(name)) File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Drops from scanFiles the files already downloaded for this site and account: cached with
        /// the same size and time, and still in folder.
        /// </summary>
        public static void PreFilterOutByCache(ref Dictionary<string, List<ScanFileMetaData>> scanFiles, string site, string account, string folder, Utility.Log log)
        {
            lock (dbLock)
            {
                using (SQLiteConnection conn = Open())
                {
                    foreach (List<ScanFileMetaData> files in scanFiles.Values)
                    {
                        files.RemoveAll(f =>
                        {
                            using (SQLiteCommand c = new SQLiteCommand("SELECT count(*) FROM file_cache WHERE site = @p0 AND account = @p1 AND connector_id = @p2 AND name = @p3 AND size = @p4 AND modified_utc = @p5", conn))
                            {
                                c.Parameters.AddWithValue("@p0", site);
                                c.Parameters.AddWithValue("@p1", account);
                                c.Parameters.AddWithValue("@p2", f.ConnectorId);
                                c.Parameters.AddWithValue("@p3", f.Name);
                                c.Parameters.AddWithValue("@p4", f.Size);
                                c.Parameters.AddWithValue("@p5", f.LastModifiedUtc.ToString("yyyy-MM-dd HH:mm:ss"));
                                bool cached = Convert.ToInt32(c.ExecuteScalar()) > 0 && File.Exists(Path.Combine(folder, f.DownloadName));
                                if (cached) log.Write("  Cached: " + f.Name);
                                return cached;
                            }
                        });
                    }
                }
            }
        }

        public static void UpsertFileCacheFromMetaFiles(Dictionary<string, List<ScanFileMetaData>> files, string site, string account)
        {
            foreach (List<ScanFileMetaData> list in files.Values)
            {
                foreach (ScanFileMetaData f in list)
                {
                    Execute("DELETE FROM file_cache WHERE site = @p0 AND account = @p1 AND connector_id = @p2 AND name = @p3", site, account, f.ConnectorId, f.Name);
                    Execute("INSERT INTO file_cache (site, account, connector_id, name, size, label, device_id, modified_utc, utc) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                        site, account, f.ConnectorId, f.Name, f.Size, f.Label, f.DeviceId, f.LastModifiedUtc.ToString("yyyy-MM-dd HH:mm:ss"), Now());
                }
            }
        }

        public static int ClearFileCache()
        {
            return Execute("DELETE FROM file_cache");
        }

        /// <summary>
        /// Writes the audit record of task id to file: the task as received, its notes and times,
        /// then its issues.
        /// </summary>
        public static void Id2File(string id, string file)
        {
            StringBuilder sb = new StringBuilder();
            lock (dbLock)
            {
                using (SQLiteConnection conn = Open())
                {
                    using (SQLiteCommand c = new SQLiteCommand("SELECT name, site, utc, finished_utc, notes, task FROM tasks WHERE id = @p0", conn))
                    {
                        c.Parameters.AddWithValue("@p0", id);
                        using (SQLiteDataReader r = c.ExecuteReader())
                        {
                            if (!r.Read())
                            {
                                Console.WriteLine("No audit record for id " + id + ".");
                                return;
                            }
                            sb.AppendLine("Id: " + id);
                            sb.AppendLine("Name: " + r[0]);
                            sb.AppendLine("Site: " + r[1]);
                            sb.AppendLine("Received (UTC): " + r[2]);
                            sb.AppendLine("Finished (UTC): " + r[3]);
                            sb.AppendLine("Notes: " + r[4]);
                            sb.AppendLine("Task: " + r[5]);
                        }
                    }
                    using (SQLiteCommand c = new SQLiteCommand("SELECT utc, name, issue FROM issues WHERE task_id = @p0 ORDER BY id", conn))
                    {
                        c.Parameters.AddWithValue("@p0", id);
                        using (SQLiteDataReader r = c.ExecuteReader())
                        {
                            while (r.Read()) sb.AppendLine("Issue " + r[0] + " " + r[1] + ": " + r[2]);
                        }
                    }
                }
            }
            File.WriteAllText(file, sb.ToString());
            Console.WriteLine("Wrote " + file + ".");
        }
    }
}
