/*
 * Writes scan data into a SQLite database as rows of string columns, and logs failures instead of
 * throwing them. The overloads that take a table name open their own SQLiteDatabase from
 * connectionString and close it in a finally block. The overloads that take a db use the caller's
 * open connection. Every insert path ends in FieldsToDatabase, which makes up to five insert
 * attempts. OpenLog must run before any method that logs, because log stays null until then.
 * startUtc is stamped when the object is built, and CollectionSdfStatsToDatabase measures elapsed
 * time from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

using Utility;

namespace SecurityDetective {
  public class SqliteOutput {
    private Log log = null;
    public String connectionString = "";

    public DateTime startUtc = DateTime.UtcNow;
    public DateTime endUtc = DateTime.UtcNow;

    public void OpenLog(String dir, String basename, String ext) {
      try {
        log = new Log(dir, basename, ext);
        log.LogsToKeep = 0;
        log.Open();
      } catch {}
    }

    public void CloseLog() {
      try {
        log.Close();
      } catch {}
    }

    /// <summary>
    /// Returns "" on success or the exception message on failure. The name gets ".s3db" appended
    /// unless it already ends in ".s3db" or ".ldf" in any case, so "scan" becomes "scan.s3db" and
    /// "Scan.LDF" is left as is. Without overwrite, File.Copy throws when the target exists, and
    /// that message is returned. The blank template is resolved against the current working
    /// directory.
    /// </summary>
    public string CopyBlankDatabase(string newDbFileName, bool overwrite) {
      try {
        if (!newDbFileName.ToLower().EndsWith(".s3db") && !newDbFileName.ToLower().EndsWith(".ldf")) newDbFileName += ".s3db";
        if (overwrite && File.Exists(newDbFileName)) File.Delete(newDbFileName);
        File.Copy("blank-sdf-database.s3db",newDbFileName);
      } catch (Exception e) {
        log.Write("CopyBlankDatabase(): " + e.ToString());
        return e.Message;
      }

      return "";
    }

    /// <summary>
    /// Adds one entry per instance field, public or non-public, whose type name is String, Int32,
    /// Int64, Boolean or "Integer". Values are formatted with string concatenation, and fields
    /// whose value is null are skipped. If data.Add meets a key that is already present, it throws;
    /// the catch logs it and the remaining fields are not added.
    /// </summary>
    public void ObjectToExistingDictionary(object obj, Dictionary<string,string> data, List<string> exlcudeList) {
      try {
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public;

        FieldInfo[] fields = obj.GetType().GetFields(flags);
        foreach (FieldInfo fi in fields) {
          // The test is on Type.Name, so for example Nullable<int> (named "Nullable`1") and double
          // fields are skipped.
          if (fi.FieldType.Name != "String" && fi.FieldType.Name != "Integer" && fi.FieldType.Name != "Int32" && fi.FieldType.Name != "Int64" && fi.FieldType.Name != "Boolean") continue;

          // The key is the field name with every underscore removed, then passed through
          // MyUtility.LowercaseFirst.
          String fieldName = fi.Name.Replace("_","");
          fieldName = MyUtility.LowercaseFirst(fieldName);

          // The key is lowercased before the lookup, so only lowercase entries in the exclusion
          // list can match.
          if (exlcudeList != null && exlcudeList.Contains(fieldName.ToLower())) {
            continue;
          }

          object val = fi.GetValue(obj);
          if (val != null) data.Add(fieldName, "" + val);
        }
      } catch (Exception e) {
        log.Write("ObjectToDictionary(): " + e.ToString());
      }
    }

    public Dictionary<String, String> ObjectToDictionary(object obj) {
      return ObjectToDictionary(obj,null);
    }

    public Dictionary<String, String> ObjectToDictionary(object obj, List<string> exlcudeList) {
      Dictionary<String, String> data = new Dictionary<String, String>();
      ObjectToExistingDictionary(obj, data, exlcudeList);
      return data;
    }

    /// <summary>
    /// Writes one row per pair, with the key in column f1 and the value in column f2, plus the
    /// parent id column when parentIdName is non-empty. The fields dictionary is cleared and reused
    /// for each row, and FieldsToDatabase is called without a parent name, so the id is not added
    /// twice.
    /// </summary>
    public void DictionaryToDatabase(SQLiteDatabase db, string table, Dictionary<String,String> rows, string f1, string f2, string parentIdName, int parentId) {
      Dictionary<String, String> fields = new Dictionary<String, String>();
      foreach (KeyValuePair<String, String> entrySet in rows) {
        fields.Clear();
        fields.Add(f1, entrySet.Key);
        fields.Add(f2, entrySet.Value);
        if (parentIdName != "") fields.Add(parentIdName,""+parentId);
        FieldsToDatabase(db,table,fields);
      }
    }

    /// <summary>
    /// Writes one row per integer, each with the same optional parent id column.
    /// </summary>
    public void ListToDatabase(SQLiteDatabase db, string table, List<int> rows, string f1, string parentIdName, int parentId) {
      Dictionary<String, String> fields = new Dictionary<String, String>();
      foreach (int data in rows) {
        fields.Clear();
        fields.Add(f1, ""+data);
        if (parentIdName != "") fields.Add(parentIdName,""+parentId);
        FieldsToDatabase(db,table,fields);
      }
    }

    public void ObjectToDatabase(string table, object obj) {
      ObjectToDatabase(table,obj,"",-1);
    }

    public void ObjectToDatabase(string table, object obj, string parentIdName, int parentId) {
        Dictionary<string,string> extraList = new Dictionary<string,string>();
        ObjectToDatabase(table,obj,parentIdName,parentId,extraList);
    }

    /// <summary>
    /// If Open returns a non-empty error string, the error is logged and nothing is written.
    /// </summary>
    public void ObjectToDatabase(string table, object obj, string parentIdName, int parentId, Dictionary<string,string> extraList) {
      SQLiteDatabase db = new SQLiteDatabase(connectionString);
      string error = db.Open();
      if (error != "") {
        log.Write("ObjectToDatabase(): " + error);
        return;
      }

      try {
        ObjectToDatabase(db,table, obj, parentIdName, parentId, extraList);
      } catch (Exception e) {
        log.Write("ComputerToDatabase(): " + e.ToString());
      } finally {
        db.Close();
      }
    }

    public void ObjectToDatabase(SQLiteDatabase db, string table, object obj, string parentIdName, int parentId) {
        ObjectToDatabase(db,table,obj,parentIdName,parentId,null);
    }

    public void ObjectToDatabase(SQLiteDatabase db, string table, object obj) {
        ObjectToDatabase(db,table,obj,"",-1,null);
    }

    /// <summary>
    /// If the object yields no qualifying fields, no row is written, even when a parent id or extra
    /// columns are given. The parent id and extra columns are added afterwards, and a key clash
    /// with a reflected field throws, which is logged and skips the insert.
    /// </summary>
    public void ObjectToDatabase(SQLiteDatabase db, string table, object obj, string parentIdName, int parentId, Dictionary<string,string> extraList) {
      try {
        Dictionary<string,string> fields = ObjectToDictionary(obj);
        if (fields.Count < 1) return;

        if (parentIdName != "") fields.Add(parentIdName,""+parentId);

        if (extraList != null) {
            foreach (KeyValuePair<string,string> item in extraList) fields.Add(item.Key, item.Value);
        }

        FieldsToDatabase(db,table,fields);
      } catch (Exception e) {
        log.Write("ObjectToDatabase(): " + e.ToString());
      }
    }

    public void FieldsToDatabase(string table, Dictionary<string,string> data) {
      SQLiteDatabase db = new SQLiteDatabase(connectionString);
      string error = db.Open();
      if (error != "") {
        log.Write("FieldsToDatabase(): " + error);
        return;
      }

      try {
        FieldsToDatabase(db,table,data);
      } catch (Exception e) {
        log.Write("FieldsToDatabase(): " + e.ToString());
      } finally {
        db.Close();
      }
    }

    public void FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string,string> data) {
        FieldsToDatabase(db,table,data,"",-1);
    }

    /// <summary>
    /// This mutates the caller's dictionary by adding the parent id column to it.
    /// </summary>
    public void FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string,string> data, string parentIdName, int parentId) {
      try {
        if (parentIdName != "") {
          data.Add(parentIdName,""+parentId);
        }

        int rowCount = -1;
        if (data.Count < 1) return;

        // An attempt succeeds only when InsertRow returns "" and reports exactly one affected row.
        // Each failed attempt is logged and followed by a one-second sleep, including after the
        // fifth attempt, so a complete failure takes about five seconds. The caller never learns
        // whether the insert failed.
        int tries = 5;
        for (int i = 1; i <= tries; i++) {
          string err = db.InsertRow(table,data,ref rowCount);
          if (err != "") log.Write("FieldsToDatabase(try " + i + " of " + tries + "): " + err);
          else if (rowCount != 1) log.Write("FieldsToDatabase(try " + i + " of " + tries + "): Insert to database failed.");
          else {
            break;
          }

          Thread.Sleep(1000);
        }
      } catch (Exception e) {
        log.Write("FieldsToDatabase(): " + e.ToString());
        // On an exception, the table name and every key/value pair are logged so that the rejected
        // row can be seen.
        String details = "Table: " + table + Environment.NewLine;
        foreach (KeyValuePair<string, string> entrySet in data) details += entrySet.Key + " --> " + entrySet.Value;
        log.Write(details);
      }
    }

    public void StringToDatabase(SQLiteDatabase db, string table, string fieldName, string fieldValue, string parentIdName, int parentId) {
      try {
        Dictionary<string,string> data = new Dictionary<string,string>();
        // A null or empty column name means no row is written. The value itself may be empty.
        if (String.IsNullOrEmpty(fieldName)) return;
        data.Add(fieldName, fieldValue);

        if (parentIdName != "") data.Add(parentIdName,""+parentId);

        FieldsToDatabase(db,table,data);
      } catch (Exception e) {
        log.Write("StringToDatabase(): " + e.ToString());
      }
    }

    /// <summary>
    /// Calls Open up to five times in a row with no delay. It returns "" on the first success, or
    /// the last error otherwise.
    /// </summary>
    private string OpenDatabase(SQLiteDatabase db) {
      string error = "";

      for (int i = 0; i < 5; i++) {
        error = db.Open();
        if (error == "") {
          return "";
        }
      }

      return error;
    }


    /// <summary>
    /// Same as the int overload above, except that the parent id is stored as the given string.
    /// </summary>
    public void DictionaryToDatabase(SQLiteDatabase db, string table, Dictionary<String,String> rows, string f1, string f2, string parentIdName, string parentId) {
      Dictionary<String, String> fields = new Dictionary<String, String>();
      foreach (KeyValuePair<String, String> entrySet in rows) {
        fields.Clear();
        fields.Add(f1, entrySet.Key);
        fields.Add(f2, entrySet.Value);
        if (parentIdName != "") fields.Add(parentIdName,parentId);
        FieldsToDatabase(db,table,fields);
      }
    }

    /// <summary>
    /// Formats one property of a WMI object as a trimmed string. A ushort[] becomes its elements
    /// separated by ", ", so {3,5} gives "3, 5" and an empty array gives "". A string[] is joined
    /// the same way, and any other value uses ToString. Any exception, such as a missing property
    /// or a null value, yields defaultVal instead.
    /// </summary>
    public static string GetProperty(System.Management.ManagementObject mo, string propertyName, string defaultVal) {
      string val = "";
      try {
        if (mo[propertyName] is ushort[]) {
            ushort[] arr = mo[propertyName] as ushort[];
            if (arr.Length > 0) {
                val += arr[0];
                for (int i = 1; i < arr.Length; i++) {
                  val += ", " + arr[i];
                }
            }
        } else if (mo[propertyName] is string[]) {
            string[] arr = mo[propertyName] as string[];
            val = String.Join(", ", arr);
        } else {
          val = mo[propertyName].ToString();
        }
      } catch {
       val = defaultVal;
      }

      return val.Trim();
    }

    /// <summary>
    /// Returns the caption of the first Win32_OperatingSystem instance. If the query finds none or
    /// fails, it returns "Unknown".
    /// </summary>
    public static string GetOs() {
      try {
        System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("SELECT caption FROM Win32_OperatingSystem");
        System.Management.ManagementObjectCollection moc = searcher.Get();
        foreach (System.Management.ManagementObject mo in moc) {
          return GetProperty(mo,"caption","Unknown");
        }
      } catch {}
      return "Unknown";
    }

    /// <summary>
    /// Uses the retrying OpenDatabase. It writes three property/value rows (scanType,
    /// elapsedSeconds, os) into scanStats, each tagged with DataCollection.guid.
    /// </summary>
    public void CollectionSdfStatsToDatabase() {
      SQLiteDatabase db = new SQLiteDatabase(connectionString);

      string error = OpenDatabase(db);
      if (error != "") {
        log.Write("CollectionSdfStatsToDatabase(): " + error);
        return;
      }

      try {
        // endUtc is overwritten here, so elapsed time runs from object construction to this call.
        // Math.Round rounds 92.6 to 93 and rounds midpoints to even, so 92.5 gives 92.
        endUtc = DateTime.UtcNow;
        TimeSpan ts = endUtc.Subtract(startUtc);

        Dictionary<String, String> data = new Dictionary<String, String>();
        data.Add("scanType", "cdf");
        data.Add("elapsedSeconds", ""+Math.Round(ts.TotalSeconds,0));
        data.Add("os", GetOs());
        DictionaryToDatabase(db,"scanStats",data,"property","value","guid",DataCollection.guid);
      } catch (Exception e) {
        log.Write("CollectionSdfStatsToDatabase(): " + e.ToString());
      } finally {
        db.Close();
      }
    }
  } //end of class

} //end of namespace
