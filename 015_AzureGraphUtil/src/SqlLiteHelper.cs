/*
 * Builds an in-memory SQLite database whose tables are derived by reflection from Microsoft Graph
 * model types, fills it by walking object graphs, and packs it as a zipped, password-protected
 * file. GetS3dbWithSchema turns each listed type into a ReflectedTable tree via GetReflectedTable
 * and emits CREATE TABLE statements through CreateTable. The SaveObject overloads then walk
 * collections, objects, dictionaries and strings, inserting one row per item and recursing into
 * child tables linked by ParentId. Table naming (root renames, the AlertsV2_ prefix, an underscore
 * for reserved words) is applied identically in both paths so inserts reach the tables the schema
 * created. GetAdfBytes copies the filled database into the returned archive.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Graph.Models;

namespace AzureGraphUtil
{
    public class SqlLiteHelper
    {
        /// <summary>
        /// Optional sink for status text; SaveObject reports through it at most once every three
        /// seconds while saving a collection.
        /// </summary>
        public IProgress<string> Progress { get; set; }

        /// <summary>
        /// Maps a root type to a table name that replaces its class name. Both
        /// Microsoft.Graph.Models.Alert and Microsoft.Graph.Models.Security.Alert are in the schema
        /// list and share the class name Alert, so the security variant gets AlertsV2. That name
        /// also becomes the prefix GetTablePrefix detects.
        /// </summary>
        static readonly Dictionary<Type, string> _rootTableNames = new()
        {
            [typeof(Microsoft.Graph.Models.Security.Alert)] = "AlertsV2"
        };

        /// <summary>
        /// Lower-case names that collide with SQL keywords; matching table and column names get a
        /// leading underscore, so Group becomes _Group.
        /// </summary>
        private List<string> _lReservedTerms = new List<string> { "group" };

        /// <summary>
        /// Per-type result of Type.GetProperties, filled lazily by GetCachedProperties and shared
        /// by schema building and saving.
        /// </summary>
        public Dictionary<Type, PropertyInfo[]> typePropertiesCache = new();

        /// <summary>
        /// Table names already reflected, compared case-insensitively. GetReflectedTable consults
        /// it before descending into a property's type, so a type reachable through several paths,
        /// or through itself, is reflected only once for the life of this helper.
        /// </summary>
        HashSet<string> existingReflectedTableNames = new(StringComparer.OrdinalIgnoreCase);


        /// <summary>
        /// Returns the root name plus underscore when the table is a root table or one of its
        /// children, else an empty string. Example: "AlertsV2" and "AlertsV2_Evidence" both yield
        /// "AlertsV2_", while "User" yields "".
        /// </summary>
        private string GetTablePrefix(string tableName)
        {
            foreach (var rootTableName in _rootTableNames.Values)
            {
                if (tableName.Equals(rootTableName, StringComparison.OrdinalIgnoreCase) || tableName.StartsWith(rootTableName + "_", StringComparison.OrdinalIgnoreCase))
                {
                    return rootTableName + "_";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Derived-type lists keyed by base type, so the assembly scan in GetDerivedTypes runs once
        /// per type.
        /// </summary>
        private readonly Dictionary<Type, List<Type>> _derivedTypesCache = new();

        /// <summary>
        /// Finds every class in the Graph models assembly that inherits from the given type,
        /// directly or indirectly. Types outside that assembly, and non-classes, get an empty list,
        /// which is still cached.
        /// </summary>
        private List<Type> GetDerivedTypes(Type type)
        {
            if (!_derivedTypesCache.TryGetValue(type, out var derivedTypes))
            {
                derivedTypes = new List<Type>();

                if (type.IsClass && type.Assembly == typeof(Microsoft.Graph.Models.Security.Alert).Assembly)
                {
                    derivedTypes.AddRange(type.Assembly.GetTypes().Where(x => x.IsClass && x.IsSubclassOf(type)));
                }

                _derivedTypesCache[type] = derivedTypes;
            }

            return derivedTypes;
        }
        /// <summary>
        /// Lists the columns a table needs. Unprefixed tables use only the type's own properties.
        /// Tables under a root prefix also gain each property declared only on a subclass, so rows
        /// for derived instances have somewhere to store their extra values.
        /// </summary>
        private List<PropertyInfo> GetSchemaProperties(Type type, string tablePrefix)
        {
            // Retrieve all properties defined on the actual type.
            var sourceProperties = GetCachedProperties(type);
            var list = new List<PropertyInfo>(sourceProperties);

            if (tablePrefix.Length == 0)
            {
                return list;
            }

            // Get all property names from the base type for comparison.
            var allBasePropertyNames = new HashSet<string>(sourceProperties.Select(p => p.Name), StringComparer.OrdinalIgnoreCase);

            // Loop through derived types and add properties that don't exist on the base type.
            foreach (var derivedType in GetDerivedTypes(type))
            {
                // The first property seen with a given name wins; HashSet.Add returns false for a
                // name already taken, case-insensitively, so later duplicates from other
                // subclasses are dropped.
                var derivedProperties = GetCachedProperties(derivedType);
                foreach (var derivedProp in derivedProperties)
                {
                    if (allBasePropertyNames.Add(derivedProp.Name))
                    {
                        list.Add(derivedProp);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Memoizes Type.GetProperties, which returns public instance properties, including
        /// inherited ones.
        /// </summary>
        private PropertyInfo[] GetCachedProperties(Type type)
        {
            if (typePropertiesCache.ContainsKey(type))
            {
                return typePropertiesCache[type];
            }
            else
            {
                var properties = type.GetProperties();
                typePropertiesCache[type] = properties;
                return properties;
            }
        }


        /// <summary>
        /// Emits one CREATE TABLE IF NOT EXISTS for the table, then recurses into its
        /// RelatedTables, so a whole ReflectedTable tree is created by one call. Every table
        /// carries Label and ParentId; errors from ExecuteNonQuery are swallowed there, so a bad
        /// statement leaves that table missing without stopping the rest.
        /// </summary>
        public void CreateTable(SQLiteConnection db, ReflectedTable rt, ReflectedTable parentRt)
        {

            if (rt == null)
                return;

            var sb = new System.Text.StringBuilder("CREATE TABLE IF NOT EXISTS ")
                .Append(rt.Name)
                .Append(" (");
            sb.Append("Label TEXT NOT NULL,");

            // A model with its own Id stores it as text. Otherwise Id becomes an INTEGER PRIMARY
            // KEY, an alias of the rowid, which SaveObject reads back through last_insert_rowid to
            // link child rows.
            if (rt.Columns.Contains("Id"))
            {
                sb.Append("Id TEXT NOT NULL,");

            }
            else
            {
                sb.Append("Id INTEGER PRIMARY KEY,");

            }
            sb.Append("ParentId TEXT NOT NULL,");

            foreach (var x in rt.Columns)
            {
                // Id was already emitted above with its chosen type, so it is not repeated among
                // the columns.
                if (x == "Id")
                {
                    continue;
                }
                else if (rt.Name.Equals("User") && x.Equals("SignInActivity"))
                    sb.Append(x).Append(" TEXT DEFAULT '' NOT NULL,");
                else if (GetTablePrefix(rt.Name).Length > 0)
                {
                    // Prefixed tables merge columns from several derived types; the '' default
                    // lets a row from one subtype insert without values for another subtype's
                    // columns, despite NOT NULL.
                    sb.Append(x).Append(" TEXT DEFAULT '' NOT NULL,");
                    continue;
                }
                else
                    sb.Append(_lReservedTerms.Contains(x.ToLower()) ? "_" : "").Append(x).Append(" TEXT NOT NULL,");
            }

            // Drops the trailing comma left by the last column. Example: a Reports table with Name
            // and Data becomes "CREATE TABLE IF NOT EXISTS Reports (Label TEXT NOT NULL,Id INTEGER
            // PRIMARY KEY,ParentId TEXT NOT NULL,Name TEXT NOT NULL,Data TEXT NOT NULL); ".
            sb.Length -= 1;
            sb.Append("); ");

            var ret = ExecuteNonQuery(db, sb.ToString());

            foreach (var rt2 in rt.RelatedTables)
            {
                CreateTable(db, rt2, rt);
            }
        }

        /// <summary>
        /// Opens a new in-memory connection, creates the reflected tables plus three fixed utility
        /// tables, and returns the connection still open; the caller owns and must dispose it.
        /// Because the in-memory database lives only as long as this connection, closing it
        /// discards all data.
        /// </summary>
        public SQLiteConnection GetS3dbWithSchema()
        {
            var connString = "Data Source=:memory:";
            var db = new SQLiteConnection(connString);
            db.Open();
            try
            {
                // enumerate part of the object model
                var listTypes = new List<System.Type>
                {
                    // Microsoft Graph user + photo types
                    typeof(Microsoft.Graph.Models.User),
                    typeof(Microsoft.Graph.Models.ProfilePhoto),
                    // Microsoft Graph teams types
                    typeof(Microsoft.Graph.Models.Group),
                    typeof(Microsoft.Graph.Models.Team),

                    typeof(Microsoft.Graph.Models.Device),

                    typeof(Microsoft.Graph.Models.Domain),
                   typeof(Microsoft.Graph.Models.Organization),
                    typeof(Microsoft.Graph.Models.OrgContact),
                    typeof(Microsoft.Graph.Models.SubscribedSku),

                    typeof(Microsoft.Graph.Models.Contract),


                    typeof(Microsoft.Graph.Models.Application),

                   typeof(Microsoft.Graph.Models.DirectoryRole),

                     typeof(Microsoft.Graph.Models.IdentityProvider),
                      typeof(Microsoft.Graph.Models.DirectoryAudit),
                      typeof(Microsoft.Graph.Models.SignIn),
                      typeof(Microsoft.Graph.Models.SecureScore),
                      typeof(Microsoft.Graph.Models.SecureScoreControlProfile),
                      typeof(Microsoft.Graph.Models.Alert),
                       typeof(Microsoft.Graph.Models.Security.Alert),

                        //SharePoint Types
                        typeof(Microsoft.Graph.Models.List),
                      typeof(Microsoft.Graph.Models.Site),

                      typeof(Microsoft.Graph.Models.Drive),
                   typeof(Microsoft.Graph.Models.Channel),
                      typeof(Microsoft.Graph.Models.TeamsTab),
                           typeof(Microsoft.Graph.Models.Notebook),
                   typeof(Microsoft.Graph.Models.UserRegistrationDetails),
                   typeof(Microsoft.Graph.Models.Identity),
                   typeof(Microsoft.Graph.Models.Permission),
                   typeof(Microsoft.Graph.Models.SharePointIdentitySet),
                   typeof(Microsoft.Graph.Models.AadUserConversationMember),
                };

                // Each root type is reflected with no property name, so its table takes the class
                // name or the _rootTableNames override.
                foreach (var t in listTypes)
                {
                    var rt = GetReflectedTable(t);
                    CreateTable(db, rt, null);
                }
                // The fixed tables have no Id column, so they get an INTEGER PRIMARY KEY Id plus
                // Label and ParentId, which SaveReport, SaveDebugLog and SaveCollectionDetail fill
                // with constants.
                CreateTable(db, new ReflectedTable { Name = "Reports", Columns = new List<string> { "Name", "Data" }, }, null);
                CreateTable(db, new ReflectedTable { Name = "DebugLog", Columns = new List<string> { "DetailTime,Detail" }, }, null);
                CreateTable(db, new ReflectedTable { Name = "CollectionDetails", Columns = new List<string> { "Name", "Data" }, }, null);
            }
            catch (Exception)
            {
            }

            return db;
        }
        /// <summary>
        /// Copies the database to a temporary file named from the current tick count, sets a
        /// password on the copy, zips it in memory and returns the zip bytes. The temporary file is
        /// deleted in the finally block whether or not copying succeeds, and any other exception
        /// still propagates to the caller.
        /// </summary>
        public byte[] GetAdfBytes(SQLiteConnection db, string baseDir)
        {
            byte[] data = null;
            var realAdfName = $"cloud-{DateTime.Now.Ticks}.s3db";
            // baseDir is concatenated directly, so it must already end with a path separator.
            var s3dbTempPath = $"{baseDir}{realAdfName}";

            var pwd = "<s3db-password>";

            try
            {
                var connString = $"Data Source={s3dbTempPath};";
                var db2 = new SQLiteConnection(connString);
                db2.Open();
                //  Source
                db.BackupDatabase(db2, "main", "main", -1, null, 0); // To
                // The password is applied to the file copy only; the in-memory source is left
                // unchanged.
                db2.ChangePassword(pwd);
                // Closing releases the file so ReadAllBytes and the later Delete can access it.
                db2.Close();

                using (var fs = new MemoryStream(System.IO.File.ReadAllBytes(s3dbTempPath)))
                {
                    var zfs = new MemoryStream();
                    using (var zipStream = new ZipOutputStream(zfs))
                    {
                        zipStream.SetLevel(3);
                        var newEntry = new ZipEntry(realAdfName) { DateTime = DateTime.Now };
                        zipStream.PutNextEntry(newEntry);

                        StreamUtils.Copy(fs, zipStream, new byte[4096]);
                        zipStream.CloseEntry();

                        // Keeps zfs open when the using block disposes the zip stream; disposing
                        // is what writes the archive's central directory, so the bytes are read
                        // only afterwards.
                        zipStream.IsStreamOwner = false; // False stops the Close also Closing the underlying stream.
                    }
                    zfs.Position = 0;
                    data = zfs.ToArray();

                }
            }
            finally
            {
                try
                {
                    System.IO.File.Delete(s3dbTempPath);
                }
                catch (Exception)
                {
                }
            }


            return data;
        }

        /// <summary>
        /// Saves each element of a collection by dispatching it back into the SaveObject overloads.
        /// The cast to dynamic picks the overload at run time from the element's actual type:
        /// strings go to the string overload, IDictionary&lt;string, object&gt; to the dictionary
        /// one, nested sequences of reference types back here, and other objects to the reflective
        /// overload.
        /// </summary>
        public void SaveObject(SQLiteTransaction transaction, StringBuilder sbReusedClearAtStart, SQLiteConnection db, IEnumerable<object>? o, string? label, string? parentId = null, string? propertyName = null)
        {
            // The nested SaveObject calls lock the same transaction again; Monitor locks are
            // re-entrant on one thread, so recursion does not block.
            lock (transaction)
            {
                var counter = 0;
                var totalCount = 0;
                if (o != null)
                {
                    totalCount = o.Count();
                }
                var lastReportTime = DateTime.Now;

                foreach (object o2 in o)
                {
                    try
                    {
                        var statusStartTime = DateTime.Now.Ticks;

                        // Example: counter 3 of totalCount 12 gives 25.00%. The division only runs
                        // inside the loop, so an empty collection never reaches it.
                        var percentage = (decimal.Divide(counter, totalCount) * 100);
                        var percentageString = percentage.ToString("0.00") + "%";

                        var statusWithEstimateString = "Saving " + (propertyName != null ? propertyName : "") + " " + counter.ToString() + "/" + totalCount.ToString() + " " + percentageString;

                        var statusWithEstimateString_end = DateTime.Now.Ticks;

                        TimeSpan elapsedspan_statusWithEstimateString = new TimeSpan(statusWithEstimateString_end - statusStartTime);
                        AzureGraphHelper.LogOutputSaveObject("statusWithEstimateString calculation: " + elapsedspan_statusWithEstimateString.TotalMilliseconds.ToString() + "\n");

                        // Ensure not too chatty
                        if (Progress != null && DateTime.Now - lastReportTime > TimeSpan.FromSeconds(3))
                        {
                            Progress?.Report(statusWithEstimateString);
                            lastReportTime = DateTime.Now;
                        }

                        var progress_end = DateTime.Now.Ticks;

                        TimeSpan elapsedspan_progress = new TimeSpan(progress_end - statusWithEstimateString_end); ;

                        // A failing element is caught below and skipped; counter is not
                        // incremented for it, so the displayed count can trail the real position.
                        SaveObject(transaction, sbReusedClearAtStart, db, (dynamic)o2, label, parentId, propertyName);

                        var end = DateTime.Now.Ticks;
                        TimeSpan elapsedspan = new TimeSpan(end - progress_end);
                        AzureGraphHelper.LogOutputSaveObject("progress.Report statusWithEstimateString: " + elapsedspan_progress.TotalMilliseconds.ToString() + "\n");
                        AzureGraphHelper.LogOutput(statusWithEstimateString + " " + DateTime.Now.ToString() + "\n");
                        AzureGraphHelper.LogOutputSaveObject("SaveObject entire: " + elapsedspan.TotalMilliseconds.ToString() + "\n");
                        counter++;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one name/value row into CollectionDetails with Label "Detail". ParentId is a
        /// single space to satisfy its NOT NULL constraint; both texts are quote-escaped.
        /// </summary>
        public void SaveCollectionDetail(SQLiteTransaction transaction, SQLiteConnection db, string detailName, string? detailData)
        {
            lock (transaction)
            {
                var thesql =
                            "INSERT INTO " + "CollectionDetails"
                            + " (Name,Data,Label,ParentId)"
                            + " VALUES "
                            + " ('" + EscapeSqlLiteral(detailName) + "','" + EscapeSqlLiteral(detailData) + "'," + "'Detail'" + ",' ')"
                        ;
                this.SaveExecuteNonQuery(transaction, db, thesql);
            }
        }

        /// <summary>
        /// Inserts one report row; the data goes through CleanText, which doubles quotes and turns
        /// newlines into spaces, while the name is only quote-escaped.
        /// </summary>
        public void SaveReport(SQLiteTransaction transaction, SQLiteConnection db, string reportName, string? reportData)
        {
            lock (transaction)
            {
                reportData = this.CleanText(reportData);
                var thesql =
                            "INSERT INTO " + "Reports"
                            + " (Name,Data,Label,ParentId)"
                            + " VALUES "
                            + " ('" + EscapeSqlLiteral(reportName) + "','" + reportData + "'," + "'Report'" + ",' ')"
                        ;
                this.SaveExecuteNonQuery(transaction, db, thesql);
            }
        }
        /// <summary>
        /// Inserts a timestamped entry into DebugLog. The time is DateTime.Now formatted for the
        /// current culture, and the message is passed through CleanText.
        /// </summary>
        public void SaveDebugLog(SQLiteTransaction transaction, SQLiteConnection db, string error)
        {
            lock (transaction)
            {
                error = this.CleanText(error);
                var thesql =
                            "INSERT INTO " + "DebugLog"
                            + " (DetailTime,Detail,Label,ParentId)"
                            + " VALUES "
                            + " ('" + DateTime.Now.ToString() + "','" + error + "'," + "'DebugLog'" + ",' ')"
                        ;
                this.SaveExecuteNonQuery(transaction, db, thesql);
            }
        }

        /// <summary>
        /// Stores a dictionary as one Name/Value row per entry in the table named by propertyName,
        /// all sharing the same ParentId and Label. The INSERT statements are concatenated in the
        /// caller's reused StringBuilder and sent as one multi-statement command. Nothing is
        /// written when the dictionary or propertyName is null.
        /// </summary>
        protected void SaveObject(SQLiteTransaction transaction, StringBuilder _sbInsertSql, SQLiteConnection db, IDictionary<string, object> o, string label, string parentId, string? propertyName = null)
        {
            var start = DateTime.Now.Ticks;

            if (o != null && propertyName != null)
            {
                var fieldSql = "Name,Value,ParentId" + (label != null ? ",Label" : "");
                _sbInsertSql.Clear();

                var part1End = DateTime.Now.Ticks;

                TimeSpan elapsedspan = new TimeSpan(part1End - start);
                AzureGraphHelper.LogOutputSaveObject("SaveObject Part 1: " + elapsedspan.TotalMilliseconds.ToString() + "\n");
                foreach (var kvp in o)
                {
                    var value = kvp.Value;
                    // Keys are only quote-escaped; values go through CleanText, so a null value is
                    // stored as a single space.
                    var valueSql = "INSERT INTO " + propertyName + " (" + fieldSql + ") VALUES ('" + EscapeSqlLiteral(kvp.Key) + "' , '" + this.CleanText(value) + "' , '" + (parentId != null ? EscapeSqlLiteral(parentId) : " ") + "', ";

                    _sbInsertSql.Append(valueSql);

                    if (label != null)
                    {
                        _sbInsertSql.Append("'" + EscapeSqlLiteral(label) + "'");
                    }
                    _sbInsertSql.Append(");");
                    // When the accumulated text exceeds that length, the batch is executed and the
                    // builder cleared so it can keep growing for the remaining entries.
                    if (_sbInsertSql.Length > 715827882)
                    {
                        using (var ins = new SQLiteCommand(_sbInsertSql.ToString(), db, transaction))
                        {
                            ins.ExecuteNonQuery();
                        }
                        _sbInsertSql.Clear();
                    }
                }

                var part2end = DateTime.Now.Ticks;
                TimeSpan part2elapsedspan = new TimeSpan(part2end - part1End);
                AzureGraphHelper.LogOutputSaveObject("SaveObject Part 2: " + part2elapsedspan.TotalMilliseconds.ToString() + "\n");
                // Sends whatever remains after the loop, in the same transaction as the parent
                // row.
                using (var ins = new SQLiteCommand(_sbInsertSql.ToString(), db, transaction))
                {
                    ins.ExecuteNonQuery();
                }
                _sbInsertSql.Clear();
                var part3end = DateTime.Now.Ticks;
                TimeSpan part3elapsedspan = new TimeSpan(part3end - part2end);
                AzureGraphHelper.LogOutputSaveObject("SaveObject Part 3: " + part3elapsedspan.TotalMilliseconds.ToString() + "\n");
            }
            return;


        }

        /// <summary>
        /// Stores one string as a row in the table named propertyName, in a column of the same
        /// name. This matches the single-column tables GetReflectedTable creates for collections of
        /// non-relatable element types, so a string element of a property Tags becomes INSERT INTO
        /// Tags (Tags,ParentId,Label).
        /// </summary>
        public void SaveObject(SQLiteTransaction transaction, StringBuilder _sbInsertSql, SQLiteConnection db, string? o, string? label, string? parentId, string? propertyName = null)
        {
            lock (transaction)
            {
                if (o == null || propertyName == null)
                {
                    return;
                }
                var fields = new List<string> { propertyName };
                var values = new List<string> { "'" + this.CleanText(o) + "'" };

                fields.Add("ParentId");
                values.Add("'" + (parentId != null ? EscapeSqlLiteral(parentId) : " ") + "'");
                if (label != null)
                {
                    fields.Add("Label");
                    values.Add("'" + EscapeSqlLiteral(label) + "'");
                }
                var thesql =
                            "INSERT INTO " + propertyName
                            + " (" + string.Join(",", fields) + ")"
                            + " VALUES "
                            + " (" + string.Join(",", values) + ")"
                        ;
                this.SaveExecuteNonQuery(transaction, db, thesql);
            }
        }
        /// <summary>
        /// Reflectively stores one object as a row and then its relatable property values as child
        /// rows. The table name is resolved exactly as GetReflectedTable resolves it: the property
        /// name when given, else a root override, else the class name, and then an underscore for
        /// reserved words.
        /// </summary>
        public void SaveObject(SQLiteTransaction transaction, StringBuilder _sbInsertSql, SQLiteConnection db, dynamic? o, string? label, string? parentId, string? propertyName = null)
        {
            lock (transaction)
            {
                if (o == null)
                {
                    return;
                }

                Type t = o.GetType();
                string tname = t.Name;
                if (propertyName != null)
                {
                    tname = GetSafeTableName(propertyName, t);
                }
                else if (_rootTableNames.ContainsKey(t))
                {
                    tname = _rootTableNames[t];
                }

                if (_lReservedTerms.Contains(tname.ToLower()))
                {
                    tname = "_" + tname;
                }

                string tablePrefix = GetTablePrefix(tname);

                var fields = new List<string>();
                var values = new List<string>();
                List<KeyValuePair<string, object>> candidateForSaveObjects = new();

                DateTime forPropertyLoopStart = DateTime.Now;
                foreach (var p in GetCachedProperties(t))
                {
                    if (IsSkippable(p))
                    {
                        continue;
                    }

                    object? v = null;
                    try
                    {
                        // A getter that throws stores a single space rather than aborting the
                        // whole row.
                        v = p.GetValue(o);
                    }
                    catch (Exception)
                    {
                        v = " ";
                    }
                    var type = p.PropertyType;
                    // Nullable wrappers are unwrapped so int? or DateTimeOffset? are judged by
                    // their underlying type and stored inline.
                    if (Nullable.GetUnderlyingType(p.PropertyType) != null)
                    {
                        try
                        {
                            type = Nullable.GetUnderlyingType(p.PropertyType);
                        }
                        catch (Exception)
                        {
                        }

                    }
                    // A relatable value is not stored inline: the parent column gets the child's
                    // Id, or a single space when there is none, and the value itself is queued to
                    // be saved after the parent row exists.
                    if (IsRelatable(type))
                    {
                        fields.Add((_lReservedTerms.Contains(p.Name.ToLower()) ? "_" : "") + p.Name);
                        var idValue = " ";
                        if (v != null && v.GetType().GetProperty("Id") != null)
                        {
                            var idValueObject = v.GetType().GetProperty("Id").GetValue(v, null);
                            if (idValueObject != null)
                            {
                                idValue = idValueObject.ToString();
                            }
                        }

                        values.Add("'" + EscapeSqlLiteral(idValue) + "'");

                        var propertyNameValue = p.Name;
                        if (v != null)
                        {
                            candidateForSaveObjects.Add(new KeyValuePair<string, object>(propertyNameValue, v));
                        }
                    }
                    else //  Non-Relatable Properties are primitive
                    {
                        fields.Add((_lReservedTerms.Contains(p.Name.ToLower()) ? "_" : "") + p.Name);
                        try
                        {
                            values.Add("'" + this.CleanText(v) + "'");
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                DateTime forPropertyLoopEnd = DateTime.Now;

                TimeSpan forloopTime = forPropertyLoopEnd - forPropertyLoopStart;

                // Add the parent Id and Label after we established all fields in the actual class definition
                fields.Add("ParentId");
                values.Add("'" + (parentId != null ? EscapeSqlLiteral(parentId) : " ") + "'");
                if (label != null)
                {
                    fields.Add("Label");
                    values.Add("'" + EscapeSqlLiteral(label) + "'");
                }
                var thesql =
                            "INSERT INTO " + tname
                            + " (" + string.Join(",", fields) + ")"
                            + " VALUES "
                            + " (" + string.Join(",", values) + ")"
                        ;

                // Returns 0 on any SQL error, because SaveExecuteNonQuery swallows exceptions; in
                // that case the queued children are not saved either.
                var numrowsaffected = this.SaveExecuteNonQuery(transaction, db, thesql);
                if (numrowsaffected > 0)
                {
                    string parentIdString = null;
                    try
                    {
                        // Work around for things like DriveItem.Content
                        var idProperty = o.GetType().GetProperty("Id");
                        if (idProperty != null)
                        {
                            var parentIdValue = idProperty.GetValue(o);
                            if (parentIdValue != null)
                            {
                                parentIdString = parentIdValue.ToString();
                            }
                        }
                    }
                    catch
                    {

                    }
                    if (string.IsNullOrWhiteSpace(parentIdString))
                    {
                        // last_insert_rowid is read inside the same transaction and on the same
                        // connection, so it refers to the INSERT just executed.
                        parentIdString = this.ExecuteScalar(transaction, db, "select last_insert_rowid()").ToString();
                    }
                    foreach (var candidate in candidateForSaveObjects)
                    {
                        try
                        {
                            // Child tables are named with the parent's root prefix plus the
                            // property name, so a property X of an AlertsV2 row goes to
                            // AlertsV2_X; anything else goes to a table named just X. The dynamic
                            // cast re-selects the overload, so collections, dictionaries and
                            // strings each reach their matching method.
                            SaveObject(transaction, _sbInsertSql, db, (dynamic)candidate.Value, label, parentIdString, tablePrefix + candidate.Key);
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }

        }
        /// <summary>
        /// True for the exact IDictionary&lt;string, object&gt; interface or any closed
        /// Dictionary&lt;,&gt;; other dictionary types return false.
        /// </summary>
        bool isDictionary(Type t)
        {
            var ret = false;
            if (t == typeof(IDictionary<string, object>))
                ret = true;

            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                ret = true;

            return ret;
        }

        /// <summary>
        /// Decides whether a property's values go to a separate child table. Primitives, strings,
        /// decimal, DateTimeOffset, Guid, byte arrays and the listed Graph model types stay inline
        /// and are stored through CleanText; everything else, including collections, is relatable.
        /// </summary>
        private bool IsRelatable(Type t, string? declaringTypeFullName = null)
        {
            var ret = false;
            ret = !t.IsPrimitive && t != typeof(string) && t != typeof(decimal) && t != typeof(DateTimeOffset)
                  && t != typeof(Guid) && t != typeof(byte[]) && t != typeof(Identity) && t != typeof(Drive) && t != typeof(OperationResult) && t != typeof(List) && t != typeof(ListItem)
                  && t != typeof(DriveItem) && t != typeof(ItemAnalytics)
                  && !(t == typeof(IEnumerable<ColumnDefinition>) && declaringTypeFullName == "Microsoft.Graph.Models.Site");
            return ret;
        }

        private bool IsSkippable(PropertyInfo p)
        {
            var ret = false;
            // Properties named Comparer or BackingStore are skipped outright, both when building
            // columns and when saving.
            if (p.Name == "Comparer" || p.Name == "BackingStore")
            {
                return true;
            }

            var type = p.GetType();
            if (Nullable.GetUnderlyingType(type) != null)
            {
                type = Nullable.GetUnderlyingType(type);
            }
            if (typeof(System.Collections.IDictionary).IsAssignableFrom(type))
            {
                ret = true;
            }
            if (typeof(System.Collections.IEqualityComparer).IsAssignableFrom(type))
            {
                ret = true;
            }
            if (typeof(System.Collections.IEqualityComparer) == type)
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Applies the two type-specific renames, then the reserved-word underscore. The underscore
        /// check uses the incoming name, so a reserved name gets the underscore even after a
        /// rename.
        /// </summary>
        private string GetSafeTableName(string name, Type t)
        {
            var ret = name;
            if (t == typeof(UserIdentity) && name == "User")
            {
                ret = "UserIdentity";
            }
            if (t == typeof(PasswordCredentialConfiguration) && name == "PasswordCredentials")
            {
                ret = "PasswordCredentialConfiguration";
            }
            if (_lReservedTerms.Contains(name.ToLower()))
            {
                ret = "_" + name;
            }
            return ret;
        }

        /// <summary>
        /// Recursively describes the table for a type: its name, one column per property, and a
        /// RelatedTables entry for each property that needs its own table. Columns keep the bare
        /// property name, while child table names carry the root prefix, mirroring how SaveObject
        /// names child inserts.
        /// </summary>
        public ReflectedTable GetReflectedTable(System.Type t, string? propertyName = null)
        {
            var ret = new ReflectedTable()
            {
                Name = t.Name
            };
            if (propertyName != null)
            {
                ret.Name = GetSafeTableName(propertyName, t);
            }
            else if (_rootTableNames.ContainsKey(t))
            {
                ret.Name = _rootTableNames[t];
            }

            if (_lReservedTerms.Contains(ret.Name.ToLower()))
            {
                ret.Name = "_" + ret.Name;
            }

            // Registered before descending into properties, so a property that leads back to this
            // same table name is not reflected again.
            this.existingReflectedTableNames.Add(ret.Name);

            var tablePrefix = GetTablePrefix(ret.Name);

            foreach (var p in GetSchemaProperties(t, tablePrefix))
            {
                if (p.MemberType == MemberTypes.Property)
                {
                    if (IsSkippable(p))
                    {
                        continue;
                    }

                    var pname = tablePrefix + p.Name;
                    ret.Columns.Add(p.Name);

                    var type = p.PropertyType;
                    object? v = null;
                    if (IsRelatable(type))
                    {
                        try
                        {
                            // Instantiation only checks that the type has a usable parameterless
                            // constructor; if it fails, v stays null and no child table is created
                            // for this property.
                            v = Activator.CreateInstance(type);
                        }
                        catch (Exception)
                        {
                        }

                    }


                    if (Nullable.GetUnderlyingType(p.PropertyType) != null)
                    {
                        try
                        {
                            type = Nullable.GetUnderlyingType(p.PropertyType);
                        }
                        catch (Exception)
                        {
                        }

                    }
                    // Collections are handled by element type. Reflected element types recurse
                    // below; non-relatable element types get a value table here. Example:
                    // Dictionary<string, object> has string as its first generic argument, so it
                    // gets a table with Name and Value columns.
                    if (typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType) && IsRelatable(p.PropertyType) && !this.existingReflectedTableNames.Contains(pname))
                    {
                        try
                        {
                            // Non-generic sequences such as arrays have no generic arguments; the
                            // resulting exception is caught and the property gets no child table.
                            type = p.PropertyType.GetGenericArguments()[0];
                            if (IsRelatable(type))
                            {
                                v = Activator.CreateInstance(type);
                            }
                            else
                            {
                                v = null;
                                var reflectedTable = new ReflectedTable()
                                {
                                    Name = pname
                                };

                                if (isDictionary(p.PropertyType))
                                {
                                    reflectedTable.Columns.Add("Name");
                                    reflectedTable.Columns.Add("Value");
                                }
                                else
                                {
                                    reflectedTable.Columns.Add(pname);
                                }
                                ret.RelatedTables.Add(reflectedTable);

                            }

                        }
                        catch (Exception)
                        {
                        }
                    }

                    try
                    {
                        // type is the element type for collections and the property type
                        // otherwise, so nested objects and object collections both become child
                        // tables named pname.
                        if (IsRelatable(type) && v != null && !this.existingReflectedTableNames.Contains(pname))
                        {
                            ret.RelatedTables.Add(GetReflectedTable(type, pname));
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
            }


            return ret;
        }

        /// <summary>
        /// Turns any value into SQL literal text for single-quoted use: null becomes a single space
        /// so NOT NULL columns accept it, newlines become spaces, and quotes are doubled. Example:
        /// "O'Brien" then a newline then "X" becomes "O''Brien X". A ToString that throws also
        /// yields a single space.
        /// </summary>
        public string CleanText(object? o)
        {
            string s = " ";
            try
            {
                if (o != null)
                {
                    s = o.ToString();
                    s = s.Replace('\n', ' ');
                    s = s.Replace("\'", ("\'\'"));
                }
            }
            catch (Exception)
            {
            }

            return s;
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted literal; null stays null, which
        /// concatenates into an empty literal.
        /// </summary>
        private static string? EscapeSqlLiteral(string? s)
        {
            return s?.Replace("'", "''");
        }

        /// <summary>
        /// Runs a statement outside any transaction, used only for schema creation, and returns
        /// affected rows, or 0 if it throws.
        /// </summary>
        public int ExecuteNonQuery(SQLiteConnection db, string sql)
        {
            var ret = 0;
            try
            {
                var cmd = new SQLiteCommand(db);
                cmd.CommandText = sql;
                ret = cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }

            return ret;
        }


        /// <summary>
        /// Runs a single-value query in the transaction and casts the result to long; any failure,
        /// including a non-long result, returns 0.
        /// </summary>
        public long ExecuteScalar(SQLiteTransaction transaction, SQLiteConnection db, string sql)
        {
            long ret = 0;
            try
            {
                var cmd = new SQLiteCommand(db);
                cmd.CommandText = sql;
                cmd.Transaction = transaction;
                ret = (long)cmd.ExecuteScalar();
            }
            catch (Exception)
            {
            }

            return ret;
        }
        /// <summary>
        /// Runs a statement inside the caller's transaction; callers treat a return of 0 as nothing
        /// written, since errors are swallowed and also yield 0.
        /// </summary>
        public int SaveExecuteNonQuery(SQLiteTransaction transaction, SQLiteConnection db, string sql)
        {
            var ret = 0;
            try
            {
                var cmd = new SQLiteCommand(sql, db, transaction);
                ret = cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }

            return ret;
        }
    }
}
