/*
 * Static helpers around SQLiteDatabase: opening a database file with or without a password,
 * swapping or extracting the .s3db database inside a zip archive, reading typed values from
 * DataRow cells with fallback defaults, and turning an object's fields into a column-to-value
 * dictionary inserted as one row. The write path runs ObjectToDatabase, ObjectToDictionary,
 * ObjectToExistingDictionary, FieldsToDatabase and then SQLiteDatabase.InsertRow, and failures
 * along it are swallowed without a result. The cell readers return "", -1, false or a zero
 * TimeSpan instead of throwing.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Ionic.Zip;
using System.Threading;


namespace SecurityDetective
{
    public class SqliteHelper
    {
        public static string dbpwd = "DB_PASSWORD_PLACEHOLDER";
        public static string databaseConnectionString = "Data Source=ndf.s3db;";
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        /// <summary>
        /// Same options as extraDbParamsNoPwd with a Password entry appended; OpenDatabase tries
        /// this string first.
        /// </summary>
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd;
        static object dbLock = new object();


        /// <summary>
        /// Removes the first entry ending in ".s3db" (any case) and stops, because removing while
        /// the foreach keeps enumerating would fail; then adds s3dbFile under the archive directory
        /// "." and saves in place. With no .s3db entry the file is simply added.
        /// </summary>
        public static void ReplaceS3dbFile(string zipFile, string s3dbFile)
        {
                using (ZipFile zip = new ZipFile(zipFile))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        try
                        {
                            if (entry.FileName.ToLower().EndsWith(".s3db"))
                            {
                                // remove it, but ONLY do it here, or we get collection changed errors
                                zip.RemoveEntry(entry);
                                break;
                            }
                        }
                        catch { }
                    }
                    zip.AddFile(s3dbFile, ".");
                    zip.Save();
                }
        }

        /// <summary>
        /// Extracts each .s3db entry whose target lies under outdir, overwriting existing files.
        /// s3dbFile gets the entry's name within the archive before extraction, so it holds the
        /// last matching entry even if that extraction fails; with no match it keeps the caller's
        /// value. Per-entry errors are swallowed.
        /// </summary>
        public static void ExtractS3DB(string ziparchive, string outdir, ref string s3dbFile)
        {
            using (ZipFile zip = ZipFile.Read(ziparchive))
            {
                foreach (ZipEntry entry in zip)
                {
                    try
                    {
                        if (entry.FileName.ToLower().EndsWith(".s3db"))
                        {
                            if (!IsInsideFolder(outdir, entry.FileName))
                                continue;
                            s3dbFile = entry.FileName;
                            entry.Extract(outdir, ExtractExistingFileAction.OverwriteSilently);          
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks that the target starts with the base
        /// folder. The separator appended to root stops "data2" from counting as inside "data", and
        /// "../x.s3db" resolves outside root and returns false. An empty baseDir means the current
        /// directory; case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string entryName)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tries the password string, then the same options without a password, returning the first
        /// instance that opens and passes TestConnection; each failed attempt is closed first.
        /// Returns null when both fail or an exception escapes, which is written to the console.
        /// </summary>
        public static SQLiteDatabase OpenDatabase(string dbfile)
        {
            try
            {
                string dbConnectionString = "Data Source=" + dbfile + ";" + extraDbParams;
                SQLiteDatabase db = new SQLiteDatabase(dbConnectionString);
                string errStr = db.Open();
                if (errStr == "")
                {
                    errStr = db.TestConnection();
                    if (errStr == "")
                    {
                        return db;
                    }
                }
                db.Close();

                    string dbConnectionStringNoPwd = "Data Source=" + dbfile + ";" + extraDbParamsNoPwd;
                    SQLiteDatabase db1 = new SQLiteDatabase(dbConnectionStringNoPwd);
                    string errStr1 = db1.Open();
                    if (errStr1 == "")
                    {
                        errStr1 = db1.TestConnection();
                        if (errStr1 == "")
                        {
                            return db1;
                        }
                    }
                    db1.Close();
            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Each Get...FromDataRow reader swallows errors such as a bad index, unknown column name
        /// or unparsable text and returns a default; a NULL cell converts to "" through
        /// Convert.ToString.
        /// </summary>
        public static string GetStringFromDataRow(DataRow row, int columnNum)
        {
            string val = "";
            try
            {
                val = Convert.ToString(row[columnNum]);
            }
            catch { }
            return val;
        }
        public static string GetStringFromDataRow(DataRow row, string columnName)
        {
            string val = "";
            try
            {
                val = Convert.ToString(row[columnName]);
            }
            catch { }
            return val;
        }
        /// <summary>
        /// -1 comes back on any failure, so a stored -1 and a missing or non-numeric value look the
        /// same.
        /// </summary>
        public static int GetIntFromDataRow(DataRow row, int columnNum)
        {
            int val = -1;
            try
            {
                val = Int32.Parse(Convert.ToString(row[columnNum]));
            }
            catch { }
            return val;
        }
        public static int GetIntFromDataRow(DataRow row, string columnName)
        {
            int val = -1;
            try
            {
                val = Int32.Parse(Convert.ToString(row[columnName]));
            }
            catch { }
            return val;
        }
        public static double GetDoubleFromDataRow(DataRow row, string columnName)
        {
            double val = -1;
            try
            {
                // Double.Parse uses the current culture, so the expected decimal separator follows
                // machine settings.
                val = Double.Parse(Convert.ToString(row[columnName]));
            }
            catch { }
            return val;
        }
        /// <summary>
        /// Only text equal to "true" in any case gives true; "1", "yes" or NULL give false.
        /// Booleans written by ObjectToExistingDictionary are stored as "True"/"False", which this
        /// matches.
        /// </summary>
        public static Boolean GetBoolFromDataRow(DataRow row, int columnNum)
        {
            try
            {
                string val = Convert.ToString(row[columnNum]);
                if (val.ToLower() == "true")
                    return true;
            }
            catch { }
            return false;
        }
        public static Boolean GetBoolFromDataRow(DataRow row, string columnName)
        {
            try
            {
                string val = Convert.ToString(row[columnName]);
                if (val.ToLower() == "true")
                    return true;
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Text like "01:30:00" gives 90 minutes; NULL or unparsable text gives TimeSpan.Zero.
        /// </summary>
        public static TimeSpan GetTimeSpanFromDataRow(DataRow row, int columnNum)
        {
            TimeSpan val = new TimeSpan();
            try
            {
                string sval = Convert.ToString(row[columnNum]);
                val = TimeSpan.Parse(sval);
            }
            catch { }
            return val;
        }
        /// <summary>
        /// Format "s" gives sortable yyyy-MM-ddTHH:mm:ss text with no fractional seconds and no
        /// time-zone offset.
        /// </summary>
        public static string SQLiteDateTime(DateTime datetime)
        {
            return datetime.ToString("s");
        }

        public static void ObjectToDatabase(SQLiteDatabase db, string table, object e, string parentIdName, int parentId)
        {
            ObjectToDatabase(db, table, e, parentIdName, parentId, null);
        }

        /// <summary>
        /// An empty parentIdName with -1 means no parent-id column is added.
        /// </summary>
        static public void ObjectToDatabase(SQLiteDatabase db, string table, object e)
        {
            ObjectToDatabase(db, table, e, "", -1, null);
        }


        /// <summary>
        /// Adds parentIdName = parentId when a name is given, then the extra pairs, and inserts one
        /// row. A duplicate key makes Dictionary.Add throw and the swallowed exception means no row
        /// is written; an object with no qualifying fields also writes nothing.
        /// </summary>
        public static void ObjectToDatabase(SQLiteDatabase db, string table, object e, string parentIdName, int parentId, Dictionary<string, string> extraList)
        {
            try
            {
                Dictionary<string, string> fields = ObjectToDictionary(e);
                if (fields.Count < 1)
                    return;

                if (parentIdName != "")
                    fields.Add(parentIdName, parentId.ToString() ?? "");

                if (extraList != null)
                {
                    foreach (KeyValuePair<string, string> pair in extraList)
                        fields.Add(pair.Key, pair.Value);
                }

                FieldsToDatabase(db, table, fields);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Calls InsertRow up to five times until it returns ""; each call runs SQLiteDatabase's
        /// own retry loop, so with insertRetries at 20 a failing insert may run up to 100 times.
        /// The outcome is not reported.
        /// </summary>
        public static void FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string, string> data)
        {
            try
            {
                int rows = -1;
                if (data.Count < 1)
                    return;
                int retries = 5;
                for (int i = 1; i <= retries; i++)
                {
                    string ret = db.InsertRow(table, data, ref rows);
                    if (ret == "") // sucessful
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes a one-column row, plus the parent id when parentIdName is non-empty; an empty or
        /// null fieldName writes nothing.
        /// </summary>
        public static void StringToDatabase(SQLiteDatabase db, string table, string fieldName, string fieldValue, string parentIdName, int parentId)
        {
            try
            {
                Dictionary<string, string> fields = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(fieldName))
                    return;
                fields.Add(fieldName, fieldValue);
                if (parentIdName != "")
                    fields.Add(parentIdName, parentId.ToString() ?? "");

                FieldsToDatabase(db, table, fields);
            }
            catch (Exception ex)
            {
            }
        }

        
        public static Dictionary<string, string> ObjectToDictionary(object e)
        {
            return ObjectToDictionary(e, null);
        }
        public static Dictionary<string, string> ObjectToDictionary(object e, List<string> exlcudeList)
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            ObjectToExistingDictionary(e, retval, exlcudeList);
            return retval;
        }

       public static string LowercaseFirst(string s)
       {
           // Check for empty string.
           if (string.IsNullOrEmpty(s))
           {
               return string.Empty;
           }
           // Return char and concat substring.
           return char.ToLower(s[0]) + s.Substring(1);
       }
       public static string UppercaseFirst(string s)
       {
           // Check for empty string.
           if (string.IsNullOrEmpty(s))
           {
               return string.Empty;
           }
           // Return char and concat substring.
           return char.ToUpper(s[0]) + s.Substring(1);
       }
       /// <summary>
       /// Puts a space before every upper-case letter except the first character: "ComputerName"
       /// becomes "Computer Name", "ABC" becomes "A B C".
       /// </summary>
       public static string SplitStringOnUppercase (string s)
       {
           StringBuilder stringBuilder = new StringBuilder();
           foreach (char character in s)
           {
               if (Char.IsUpper(character) && stringBuilder.Length > 0)
                   stringBuilder.Append(' ');
               stringBuilder.Append(character);
           }
           return stringBuilder.ToString();
       }
        
       /// <summary>
       /// Copies instance fields of the runtime type whose type is string, Int32, Int64 or Boolean.
       /// Names lose underscores and get a lower-case first letter, so "_ComputerName" becomes
       /// "computerName". Exclusion compares the lower-cased name, so exlcudeList entries must be
       /// all lower-case, e.g. "computername". Null values are skipped; a duplicate name or a null
       /// object throws inside the try and stops copying, keeping the entries added so far.
       /// </summary>
       public static void ObjectToExistingDictionary(object e, Dictionary<string, string> data, List<string> exlcudeList)
        {
            try
            {
                var flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
                foreach (FieldInfo field in e.GetType().GetFields(flags))
                {
                    if(field.FieldType.Name == "String" || field.FieldType.Name == "Integer" || field.FieldType.Name == "Int32" || field.FieldType.Name == "Int64" ||
                        field.FieldType.Name == "Boolean"){
                        string name = field.Name.Replace("_", "");
                        name = LowercaseFirst(name);
                        if (exlcudeList != null && exlcudeList.Contains(name.ToLower()))
                        {
                            continue;
                        }
                        object value = field.GetValue(e);
                        if(value != null)
                            data.Add(name, value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
