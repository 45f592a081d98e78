using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Ionic.Zip;
using SQLiteHelper;

namespace NetworkDetectiveHelper
{
    /// <summary>
    /// The scan databases (.s3db) inside scan archives: extract, open (with the stored-database
    /// password, else without one), write objects as rows, and put the database back.
    /// </summary>
    public static class SqliteHelper
    {
        public static string dbpwd = "DB_PASSWORD_PLACEHOLDER";
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";

        /// <summary>
        /// Extracts the archive's .s3db entries into outdir; s3dbFile gets the last one's name
        /// (relative to outdir). Returns the problems met, one message each.
        /// </summary>
        public static List<string> ExtractS3DB(string ziparchive, string outdir, ref string s3dbFile)
        {
            List<string> messages = new List<string>();
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(outdir) ? "." : outdir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipFile zip = ZipFile.Read(ziparchive))
            {
                foreach (ZipEntry e in zip)
                {
                    try
                    {
                        if (!e.FileName.ToLower().EndsWith(".s3db")) continue;
                        if (!Path.GetFullPath(Path.Combine(baseDir, e.FileName)).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                        {
                            messages.Add("Skipped entry outside the folder: " + e.FileName);
                            continue;
                        }
                        e.Extract(outdir, ExtractExistingFileAction.OverwriteSilently);
                        s3dbFile = e.FileName;
                    }
                    catch (Exception ex)
                    {
                        messages.Add("Failed to extract " + e.FileName + ": " + ex.Message);
                    }
                }
            }
            return messages;
        }

        public static SQLiteDatabase OpenDatabase(string dbfile)
        {
            return OpenDatabase(dbfile, "");
        }

        /// <summary>
        /// Opens dbfile with the password, else without; with a table name, only a database that
        /// holds that table. Null when none opens.
        /// </summary>
        public static SQLiteDatabase OpenDatabase(string dbfile, string table)
        {
            foreach (string parameters in new[] { extraDbParamsNoPwd + "Password=" + dbpwd, extraDbParamsNoPwd })
            {
                SQLiteDatabase db = new SQLiteDatabase("Data Source=" + dbfile + ";" + parameters);
                try
                {
                    if (db.Open() == "")
                    {
                        using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND (@table = '' OR name = @table)", db.Connection))
                        {
                            cmd.Parameters.AddWithValue("@table", table ?? "");
                            if (Convert.ToInt64(cmd.ExecuteScalar()) > 0 || string.IsNullOrEmpty(table)) return db;
                        }
                    }
                    db.Close();
                }
                catch { db.Close(); }
            }
            return null;
        }

        /// <summary>Puts s3dbFile in place of the archive's database entry.</summary>
        public static void ReplaceS3dbFile(string zipFile, string s3dbFile)
        {
            using (ZipFile zip = new ZipFile(zipFile))
            {
                foreach (ZipEntry entry in zip)
                {
                    if (entry.FileName.ToLower().EndsWith(".s3db"))
                    {
                        zip.RemoveEntry(entry);
                        break;
                    }
                }
                zip.AddFile(s3dbFile, ".");
                zip.Save();
            }
        }

        public static void ObjectToDatabase(SQLiteDatabase db, string table, object e)
        {
            ObjectToDatabase(db, table, e, "", -1);
        }

        /// <summary>The object's public fields of plain types as one row; the parent id column is added when named.</summary>
        public static void ObjectToDatabase(SQLiteDatabase db, string table, object e, string parentIdName, int parentId)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (FieldInfo f in e.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type t = f.FieldType;
                if (t.IsPrimitive || t == typeof(string) || t == typeof(DateTime) || t == typeof(decimal) || t.IsEnum)
                {
                    object v = f.GetValue(e);
                    data[f.Name] = v == null ? "" : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : v.ToString();
                }
            }
            if (data.Count < 1) return;
            if (parentIdName != "") data[parentIdName] = parentId.ToString();
            int rows = 0;
            db.InsertRow(table, data, ref rows);
        }

        // Typed values out of query results; a missing or null value gives "" or 0.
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

        public static string GetStringFromDataRow(DataRow row, int columnNum)
        {
            return GetStringFromDataRow(row, columnNum, false);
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

        public static int GetIntFromDataRow(DataRow row, int columnNum)
        {
            try
            {
                return Convert.ToInt32(row[columnNum]);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>1/0, true/false and yes/no as stored by the collectors; anything else is false.</summary>
        public static bool GetBoolFromDataRow(DataRow row, int columnNum)
        {
            string s = GetStringFromDataRow(row, columnNum, true).ToLower();
            return s == "1" || s == "true" || s == "yes";
        }
    }
}
