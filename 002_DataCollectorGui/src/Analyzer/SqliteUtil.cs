/*
 * Writes rows into SQLite tables through SQLiteDatabase.InsertRow, first turning single values,
 * dictionaries, integer lists or an object's simple fields into a column-name-to-value dictionary.
 * Every insert goes through FieldsToDatabase, which retries and reports the outcome as a string,
 * where an empty string means success. Passing a non-empty parentIdName adds a column holding
 * parentId to each row. ObjectToExistingDictionary reads fields by reflection and feeds the
 * ObjectToDatabase overloads.
 */
using Utility;
using SQLiteHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace DataCollectorGui.Analyzer
{
    public static class SqliteUtil
    {
        public static string FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string, string> data)
        {
            return FieldsToDatabase(db, table, data, "", -1);
        }

        /// <summary>
        /// The parent column is added to the caller's dictionary itself, so a key already present
        /// there throws. The exception is caught and returned as text.
        /// </summary>
        public static string FieldsToDatabase(SQLiteDatabase db, string table, Dictionary<string, string> data, string parentIdName, int parentId)
        {
            string rv = "Failed";
            try
            {
                if (parentIdName != "")
                {
                    data.Add(parentIdName, parentId.ToString());
                }
                int LID = -1;
                // This check runs after the parent column is added, so a dictionary holding only
                // the parent id still produces an insert.
                if (data.Count < 1) return "no data specified";

                int maxRetry = 5;
                // There are at most five attempts, with a one-second sleep after each failure,
                // including the last. A failure that persists blocks for about five seconds and
                // returns the final InsertRow message.
                for (int retry = 1; retry <= maxRetry; retry++)
                {
                    rv = db.InsertRow(table, data, ref LID);
                    if (rv == "") return "";
                    System.Threading.Thread.Sleep(1000);
                }
            }
            catch (Exception e1)
            {
                return "FieldsToDatabase(): " +  e1.ToString();
            }
            return rv;
        }//end FieldsToDatabase()

        /// <summary>
        /// The parent column is added here, and FieldsToDatabase is called without parent
        /// arguments, so it is not added twice.
        /// </summary>
        public static string StringToDatabase(SQLiteDatabase db, string table, string fieldName, string fieldValue, string parentIdName, int parentId)
        {
            try {
            Dictionary<string, string> d = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(fieldName)) return "fieldName not specified";
            d.Add(fieldName, fieldValue);
            if (parentIdName != "") d.Add(parentIdName, parentId.ToString());
            return FieldsToDatabase(db, table, d);
            } catch (Exception e1)
            {
                return e1.ToString();
            }
        }//end StringToDatabase()

        /// <summary>
        /// Inserts one row per entry, with the key in column f1 and the value in column f2. For
        /// example, d={"x":"1"} with f1="name" and f2="value" gives the row name=x, value=1. The
        /// result of each insert is ignored.
        /// </summary>
        public static void DictionaryToDatabase(SQLiteDatabase db, string table, Dictionary<string, string> d, string f1, string f2, string parentIdName, int parentId)
        {
            Dictionary<string, string> r = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> kvp in d)
            {
                // The row dictionary is reused across iterations, so it must be emptied before
                // each entry or Add would throw on the repeated column names.
                r.Clear();
                r.Add(f1, kvp.Key);
                r.Add(f2, kvp.Value);
                if (parentIdName != "") r.Add(parentIdName, parentId.ToString());
                FieldsToDatabase(db, table, r);
            }

            return;
        }

        /// <summary>
        /// Inserts one row per integer, stored as text in column f1. The result of each insert is
        /// ignored.
        /// </summary>
        public static void ListToDatabase(SQLiteDatabase db, string table, List<int> d, string f1, string parentIdName, int parentId)
        {
            Dictionary<string, string> r = new Dictionary<string, string>();

            foreach (int i in d)
            {
                r.Clear();
                r.Add(f1, i.ToString());
                if (parentIdName != "") r.Add(parentIdName, parentId.ToString());
                FieldsToDatabase(db, table, r);
            }

            return;
        }

        public static Dictionary<string, string> ObjectToDictionary(object o)
        {
            return ObjectToDictionary(o, null);
        }

        public static Dictionary<string, string> ObjectToDictionary(object o, List<string> exlcudeList)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            ObjectToExistingDictionary(o, data, exlcudeList);
            return data;
        }

        /// <summary>
        /// Returns "" on success or the exception text on failure. Fields added before the failure
        /// stay in data.
        /// </summary>
        public static string ObjectToExistingDictionary(object o, Dictionary<string, string> data, List<string> exlcudeList)
        {
            try
            {
                BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
                foreach (FieldInfo fi in o.GetType().GetFields(bf))
                {
                    // The match is on the type's short name only, so other field types, such as
                    // double or DateTime, are not copied.
                    if ((fi.FieldType.Name == "String") || 
                        (fi.FieldType.Name == "Integer") ||
                        (fi.FieldType.Name == "Int32") ||
                        (fi.FieldType.Name == "Int64") ||
                        fi.FieldType.Name == "Boolean")
                    {
                        // Underscores are removed before MyUtility.LowercaseFirst runs. Two fields
                        // that differ only by underscores collide here, and data.Add then throws.
                        string name = fi.Name.Replace("_","");
                        name = MyUtility.LowercaseFirst(name);
                        if (exlcudeList != null)
                        {
                            // The exclude check lowercases the whole name, so list entries must be
                            // entirely lowercase to match.
                            if (exlcudeList.Contains(name.ToLower()))
                            {
                                continue;
                            }
                        }

                        Object obj = fi.GetValue(o);
                        // Fields holding null are left out rather than stored as empty strings.
                        if (obj != null) data.Add(name, obj.ToString());
                    }
                }//foreach field
            }
            catch (Exception e1)
            {
                return e1.ToString();
            }
            return "";
        }//end ObjectToExistingDictionary()


        public static void ObjectToDatabase(SQLiteDatabase db, string table, object o, string parentIdName, int parentId)
        {
            SqliteUtil.ObjectToDatabase(db, table, o, parentIdName, parentId, null);
        }


        public static void ObjectToDatabase(SQLiteDatabase db, string table, object o)
        {
            SqliteUtil.ObjectToDatabase(db, table, o, "", -1, null);
        }

        public static void ObjectToDatabase(SQLiteDatabase db, string table, object o, string parentIdName, int parentId, Dictionary<string,string> extraList)
        {
            try
            {
                Dictionary<string, string> data = ObjectToDictionary(o);
                // An object with no matching fields inserts nothing, even when a parent id or
                // extra columns are supplied.
                if (data.Count < 1) return;

                if (parentIdName != "") data.Add(parentIdName, parentId.ToString());

                if (extraList != null)
                {
                    // A duplicate key from extraList throws here, and the empty catch below
                    // swallows it silently.
                    foreach (KeyValuePair<string,string> kvp in extraList) data.Add(kvp.Key, kvp.Value);
                }

                FieldsToDatabase(db, table, data);
                return;
            }
            catch (Exception)
            {
            }
        }//end ObjectToDatabase()

    }
}
