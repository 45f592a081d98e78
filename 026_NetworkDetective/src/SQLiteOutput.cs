using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Threading;
using SQLiteHelper;

namespace NetworkDetective
{
    /// <summary>
    /// The SQLite database a collection writes (the .s3db that goes into the .ndf or .cdf). Rows
    /// are written from objects: each public field or property of type string, number or bool is
    /// a column, named as the member with a lower-case first letter. A table or column that the
    /// database does not have yet is added when the first row needs it, as TEXT (INTEGER for "id"
    /// and names ending in "Id"); the tables that are filled by plain SQL, the tables the reports count whether the
    /// collection found any rows or not, and the computers columns that the report library (023) reads but no
    /// collection here fills, are in the schema below.
    /// </summary>
    public class SQLiteOutput
    {
        private const string schema =
            "CREATE TABLE IF NOT EXISTS computers (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, domainId INTEGER, access TEXT, " +
            "lastLogon TEXT, lastLogonTimestamp TEXT, localDomain TEXT, localRun TEXT, osVersionFromRegistry TEXT, rrComputerName TEXT);" +
            "CREATE TABLE IF NOT EXISTS domains (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, shortName TEXT, isWorkgroup TEXT, maxPwdAge TEXT);" +
            "CREATE TABLE IF NOT EXISTS domainControllers (id INTEGER PRIMARY KEY AUTOINCREMENT);" +
            "CREATE TABLE IF NOT EXISTS ous (id INTEGER PRIMARY KEY AUTOINCREMENT, domainId INTEGER, isOU TEXT);" +
            "CREATE TABLE IF NOT EXISTS users (id INTEGER PRIMARY KEY AUTOINCREMENT, domainId INTEGER, name TEXT, access TEXT, lastLogon TEXT, lastLogonTimestamp TEXT);" +
            "CREATE TABLE IF NOT EXISTS groups (id INTEGER PRIMARY KEY AUTOINCREMENT, domainId INTEGER, members TEXT);" +
            "CREATE TABLE IF NOT EXISTS localaccounts (id INTEGER PRIMARY KEY AUTOINCREMENT, computerId INTEGER, name TEXT, Disabled TEXT, lastLogon TEXT);" +
            "CREATE TABLE IF NOT EXISTS mxRecords (id INTEGER PRIMARY KEY AUTOINCREMENT);" +
            "CREATE TABLE IF NOT EXISTS exchangeServers (id INTEGER PRIMARY KEY AUTOINCREMENT);" +
            "CREATE TABLE IF NOT EXISTS mbsas (id INTEGER PRIMARY KEY AUTOINCREMENT, computerId INTEGER, passwordOutput TEXT);" +
            "CREATE TABLE IF NOT EXISTS collectionDetails (id INTEGER PRIMARY KEY AUTOINCREMENT, property TEXT, value TEXT);" +
            "CREATE TABLE IF NOT EXISTS hipaaDeepMedicalFiles (id INTEGER PRIMARY KEY AUTOINCREMENT, computerId INTEGER, filename TEXT, " +
            "MatchingExtension TEXT, matchingTriggers TEXT, contentWordsCount INTEGER, termWordsCount INTEGER);" +
            "CREATE TABLE IF NOT EXISTS itGlueRunBookFiles (id INTEGER PRIMARY KEY AUTOINCREMENT, computerId INTEGER, file TEXT);";

        private static readonly Dictionary<string, HashSet<string>> knownColumns = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
        private readonly object writeLock = new object();

        public string dbFile = "";
        public string connectionString = "";

        public SQLiteOutput(string dbFileName)
        {
            dbFile = Path.GetFullPath(dbFileName);
            connectionString = "Data Source=" + dbFile + ";Version=3;Pooling=False;Default Timeout=120;";
            if (!File.Exists(dbFile)) SQLiteConnection.CreateFile(dbFile);
            lock (knownColumns)
            {
                List<string> stale = new List<string>();
                foreach (string key in knownColumns.Keys)
                {
                    if (key.StartsWith(dbFile + "|", StringComparison.OrdinalIgnoreCase)) stale.Add(key);
                }
                foreach (string key in stale) knownColumns.Remove(key);
            }
            ExecuteNonQuery(schema);
        }

        public SQLiteConnection GetSqlConnection()
        {
            SQLiteConnection conn = new SQLiteConnection(connectionString);
            conn.Open();
            return conn;
        }

        public SQLiteDatabase GetSQLiteDatabase()
        {
            SQLiteDatabase db = new SQLiteDatabase(connectionString);
            db.Open();
            return db;
        }

        public DataTable GetDataTable(string sql)
        {
            DataTable dt = new DataTable();
            using (SQLiteConnection conn = GetSqlConnection())
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                dt.Load(reader);
            }
            return dt;
        }

        public int ExecuteNonQuery(string sql)
        {
            lock (writeLock)
            {
                using (SQLiteConnection conn = GetSqlConnection())
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Writes a property/value row of the collectionDetails table.</summary>
        public void CollectionDetail(string property, string value)
        {
            Dictionary<string, string> row = new Dictionary<string, string>();
            row.Add("property", property);
            row.Add("value", value ?? "");
            int key = -1;
            FieldsToDatabase("collectionDetails", row, "", -1, ref key);
        }

        public void ObjectToDatabase(string table, object obj)
        {
            int key = -1;
            ObjectToDatabase(table, obj, "", -1, ref key);
        }

        /// <summary>Inserts the object as a row of the table; key gets the row's id (-1 on failure).</summary>
        public void ObjectToDatabase(string table, object obj, string parentIdName, int parentId, ref int key)
        {
            FieldsToDatabase(table, ObjectToDictionary(obj), parentIdName, parentId, ref key);
        }

        /// <summary>Inserts the values as a row of the table, with the parent's id when named; key gets the row's id (-1 on failure).</summary>
        public void FieldsToDatabase(string table, Dictionary<string, string> fields, string parentIdName, int parentId, ref int key)
        {
            key = -1;
            try
            {
                lock (writeLock)
                {
                    using (SQLiteConnection conn = GetSqlConnection())
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        FieldsToCommand(cmd, table, fields, parentIdName, parentId);
                        key = (int)conn.LastInsertRowId;
                    }
                }
            }
            catch (Exception e)
            {
                DataCollection.WriteToMainLog("SQLiteOutput: " + table + ": " + e.Message);
            }
        }

        /// <summary>
        /// Writes the computer as a row of the computers table, with the id of its domain, then every list or
        /// dictionary it holds into the table named as that member, each row with the computer's id.
        /// </summary>
        public int ComputerToDatabase(ComputerWorker computer)
        {
            int computerId = -1;
            ObjectToDatabase("computers", computer, "domainId", GetDomainId(computer), ref computerId);
            if (computerId < 0) return computerId;

            lock (writeLock)
            {
                try
                {
                    using (SQLiteConnection conn = GetSqlConnection())
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    using (SQLiteTransaction tr = conn.BeginTransaction())
                    {
                        foreach (MemberInfo member in computer.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        {
                            IEnumerable items = ((FieldInfo)member).GetValue(computer) as IEnumerable;
                            if (items == null || items is string) continue;
                            if (items is IDictionary) items = ((IDictionary)items).Values;
                            foreach (object item in items)
                            {
                                if (item == null || IsColumnType(item.GetType())) continue;
                                ObjectToCommand(cmd, member.Name, item, "computerId", computerId);
                            }
                        }
                        CommitTransaction(tr, 10);
                    }
                }
                catch (Exception e)
                {
                    DataCollection.WriteToMainLog("SQLiteOutput: computer " + computer.Name + ": " + e.Message);
                }
            }
            return computerId;
        }

        /// <summary>
        /// The id of the computer's row in the domains table: that of the Active Directory domain it was found in,
        /// else that of the domain or the workgroup (its name also its short name) WMI gave, added when new; -1 for none.
        /// </summary>
        private int GetDomainId(ComputerWorker computer)
        {
            if (computer.domainId >= 0) return computer.domainId;
            string name = computer.workgroup != "" ? computer.workgroup : computer.domain;
            if (name == "") return -1;
            bool isWorkgroup = computer.workgroup != "";
            lock (writeLock)
            {
                using (SQLiteConnection conn = GetSqlConnection())
                using (SQLiteCommand cmd = new SQLiteCommand("SELECT id FROM domains WHERE name = @name COLLATE NOCASE AND isWorkgroup = @isWorkgroup", conn))
                {
                    cmd.Parameters.AddWithValue("@name", name);
                    cmd.Parameters.AddWithValue("@isWorkgroup", isWorkgroup.ToString());
                    object id = cmd.ExecuteScalar();
                    if (id != null) return Convert.ToInt32(id);
                }
                Dictionary<string, string> row = new Dictionary<string, string>();
                row["name"] = name;
                row["shortName"] = isWorkgroup ? name : "";
                row["isWorkgroup"] = isWorkgroup.ToString();
                int key = -1;
                FieldsToDatabase("domains", row, "", -1, ref key);
                return key;
            }
        }

        public Dictionary<string, string> ObjectToDictionary(object obj)
        {
            return ToDictionary(obj);
        }

        private static Dictionary<string, string> ToDictionary(object obj)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (obj == null) return data;
            foreach (FieldInfo fi in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!IsColumnType(fi.FieldType)) continue;
                AddValue(data, fi.Name, fi.GetValue(obj));
            }
            foreach (PropertyInfo pi in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!IsColumnType(pi.PropertyType) || !pi.CanRead || pi.GetIndexParameters().Length > 0) continue;
                AddValue(data, pi.Name, pi.GetValue(obj, null));
            }
            return data;
        }

        private static void AddValue(Dictionary<string, string> data, string name, object val)
        {
            name = name.Replace("_", "");
            if (name == "") return;
            name = char.ToLower(name[0]) + name.Substring(1);
            if (val != null && !data.ContainsKey(name)) data.Add(name, Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture));
        }

        private static bool IsColumnType(Type t)
        {
            return t == typeof(string) || t == typeof(bool) || t == typeof(DateTime) || (t.IsPrimitive && t != typeof(IntPtr)) || t == typeof(decimal);
        }

        public static void ObjectToCommand(SQLiteCommand cmd, string table, object obj, string parentIdName, int parentId)
        {
            FieldsToCommand(cmd, table, ToDictionary(obj), parentIdName, parentId);
        }

        public static void FieldsToCommand(SQLiteCommand cmd, string table, Dictionary<string, string> fields, string parentIdName, int parentId)
        {
            if (parentIdName != "")
            {
                fields = new Dictionary<string, string>(fields);
                fields[parentIdName] = parentId.ToString();
            }
            FieldsToCommand(cmd, table, fields);
        }

        /// <summary>Inserts the values as a row of the table through the command's connection.</summary>
        public static void FieldsToCommand(SQLiteCommand cmd, string table, Dictionary<string, string> fields)
        {
            if (fields.Count == 0) return;
            EnsureColumns(cmd, table, fields.Keys);
            List<string> columns = new List<string>();
            List<string> names = new List<string>();
            cmd.Parameters.Clear();
            int n = 0;
            foreach (KeyValuePair<string, string> pair in fields)
            {
                columns.Add("\"" + pair.Key + "\"");
                names.Add("@p" + n);
                cmd.Parameters.AddWithValue("@p" + n, pair.Value);
                n++;
            }
            cmd.CommandText = "INSERT INTO \"" + table + "\" (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ");";
            cmd.ExecuteNonQuery();
        }

        private static void EnsureColumns(SQLiteCommand cmd, string table, IEnumerable<string> columns)
        {
            string key = cmd.Connection.FileName + "|" + table;
            lock (knownColumns)
            {
                HashSet<string> known;
                if (!knownColumns.TryGetValue(key, out known))
                {
                    known = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    using (SQLiteCommand ddl = new SQLiteCommand("PRAGMA table_info(\"" + table + "\");", cmd.Connection))
                    using (SQLiteDataReader reader = ddl.ExecuteReader())
                    {
                        while (reader.Read()) known.Add(reader["name"].ToString());
                    }
                    if (known.Count == 0)
                    {
                        using (SQLiteCommand ddl = new SQLiteCommand("CREATE TABLE IF NOT EXISTS \"" + table + "\" (id INTEGER PRIMARY KEY AUTOINCREMENT);", cmd.Connection))
                        {
                            ddl.ExecuteNonQuery();
                        }
                        known.Add("id");
                    }
                    knownColumns[key] = known;
                }
                foreach (string column in columns)
                {
                    if (known.Contains(column)) continue;
                    string type = (column == "id" || column.EndsWith("Id")) ? "INTEGER" : "TEXT";
                    using (SQLiteCommand ddl = new SQLiteCommand("ALTER TABLE \"" + table + "\" ADD COLUMN \"" + column + "\" " + type + ";", cmd.Connection))
                    {
                        ddl.ExecuteNonQuery();
                    }
                    known.Add(column);
                }
            }
        }

        public static void CommitTransaction(SQLiteTransaction transaction)
        {
            CommitTransaction(transaction, 1);
        }

        /// <summary>Commits, trying again a second later while the database is busy, up to tries times.</summary>
        public static void CommitTransaction(SQLiteTransaction transaction, int tries)
        {
            for (int i = 1; ; i++)
            {
                try
                {
                    transaction.Commit();
                    return;
                }
                catch (SQLiteException)
                {
                    if (i >= tries) throw;
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
