/*
 * Turns a collected SQLite database into a zipped .azdf archive, and reads Azure and cloud
 * inventory tables for a Word report. RawDbToAzdf first writes run metadata into the database and
 * releases its connections, so that RelocateDbAndLogToAzdf can zip and delete that file together
 * with any discovery logs beside it. The Get*Data and dictionary readers turn query rows into
 * lists of strings, and their column order must match the header lists built by the AzureAdDocx*
 * writers. The count readers return the caller's default unless a query yields a value. The
 * AzureAdDocx* writers pass one section counter by ref, in a fixed order.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    /// <summary>
    /// Every member is static, so the methods share nothing except the AzureData, CloudData,
    /// document and counter objects that callers pass in. Each reader queries the db object it is
    /// given and keeps nothing between calls.
    /// </summary>
    public class MicrosoftAzureReportHelperNA
    {
        public const bool DEBUG_OUTPUT_NO_DATA_INSTEAD_OF_OMIT_VALUES = false;

        /// <param name="dataRowsListOfListStrings"></param>
        public static void ReplaceEmptyValuesIfDebug(ref List<List<string>> dataRowsListOfListStrings)
        {
            bool success = false;
        }

        /// <summary>
        /// Prepares a value to be spliced between single quotes in SQL text by doubling every
        /// single quote, which is how SQL writes a literal quote. For example, team's lab becomes
        /// team''s lab, and the query then reads '...team''s lab...'. A null value becomes an empty
        /// string, which matches only rows whose column holds an empty string, not rows holding
        /// NULL.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Add the required identifying data required for providing databases to datahub
        /// Raw database will need to be renamed from *.db to *.azdb, zipped along with the log file
        /// and then renamed to *.azdf.
        /// see RelocateDbAndLogToAzdf method
        /// </summary>
        /// <param name="dbPath"></param>
        public static string AddCollectionDetailsAndPass(string dbPath)
        {
            // Collects the message of every exception caught below, joined with no separator, and
            // becomes the return value. It stays empty when every step succeeds. It also stays
            // empty when Open or TestAzureConnection returns text, because their result strings
            // are never copied into it.
            string status = "";
            //create database object
            string dbParams = "Data Source=" + dbPath + ";" + AssessmentData.extraDbParams;
            // The same connection string, the file path plus AssessmentData.extraDbParams, is
            // reused below for the plain SQLiteConnection. Both connections therefore open the
            // same file with the same options.
            SQLiteDatabase db = new SQLiteDatabase(dbParams);
            //open connection
            string result = db.Open();
            // An empty result string is the success signal here. Any other text skips the whole
            // metadata step and drops straight to the close and pool cleanup at the end.
            if (result == "")
            {
                // A second gate: the metadata table is written only when TestAzureConnection also
                // returns an empty string. A database that fails this check is opened and closed
                // but not otherwise changed.
                result = db.TestAzureConnection();
                if (result == "")
                { 
                    //close existing already open table
                    db.Close();

                    // The wrapper was closed just before this, so the inserts run on a connection
                    // this method owns. The using block disposes that connection even if something
                    // outside the inner try blocks throws.
                    using (SQLiteConnection dbConnection = new SQLiteConnection(dbParams))
                    {
                        // Nothing here catches an exception from Open. Such an exception leaves
                        // the method, and the close, GC and pool cleanup at the end do not run.
                        dbConnection.Open();

                        // The table stores plain property/value text pairs. CREATE TABLE IF NOT
                        // EXISTS lets the method run against a database that already has the table
                        // without raising an error.
                        string tableName = "collectionDetails";
                        StringBuilder sbCreateTable = new StringBuilder("CREATE TABLE IF NOT EXISTS ").Append(tableName).Append(" (");

                        // id is the integer primary key, so inserting an id that already exists
                        // fails. The fixed ids 1 to 6 used below therefore only go in cleanly when
                        // the table has no rows with those ids.
                        sbCreateTable.Append("id INTEGER PRIMARY KEY,");
                        sbCreateTable.Append("property TEXT NOT NULL,");
                        sbCreateTable.Append("value TEXT NOT NULL,");

                        // Drops the comma left after the last column definition. The builder ends
                        // in 'value TEXT NOT NULL,'. Shortening Length by one leaves 'value TEXT
                        // NOT NULL', and the next append closes the list with ');'. Any column
                        // added later must still end in a comma for this trim to keep working.
                        sbCreateTable.Length -= 1;
                        sbCreateTable.Append("); ");

                        // A failed CREATE only adds its message to status. The inserts below still
                        // run, and each one fails on its own if the table is missing.
                        try
                        {
                            using (SQLiteCommand dbCommand = new SQLiteCommand(dbConnection))
                            {
                                dbCommand.CommandText = sbCreateTable.ToString();
                                int cnt = dbCommand.ExecuteNonQuery();
                                dbCommand.Dispose();
                            }
                        }
                        catch (Exception ex)
                        {
                            status += ex.Message;
                        }

                        // Ids are given out as 1, 2, 3 and so on, in the order the dictionary is
                        // enumerated, and restart at 1 on every call. A second call against the
                        // same file meets ids that already exist, so each insert adds a constraint
                        // error message to status instead of adding a row.
                        int newId = 1;
                        // The clock is read once, so every stored form of the run time below
                        // describes the same instant.
                        DateTime runDate = DateTime.Now;
                        // A fixed pattern that does not depend on culture. HH is the 24-hour
                        // clock, so five past two in the afternoon is written as 14:05:00 on any
                        // machine.
                        var runDateFormatted = runDate.ToString("yyyy-MM-dd HH:mm:ss");
                        // runDate comes from DateTime.Now, so its Kind is Local, and
                        // ToUniversalTime shifts it by the machine's current offset. On a UTC+2
                        // machine, 14:05:00 is stored here as 12:05:00.
                        var runDateFormattedUtc = runDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                        // The id of the machine's local time zone, stored so that the local values
                        // above can be placed on a timeline later.
                        var timezone = TimeZoneInfo.Local.Id;
                        // The current culture name, e.g. en-US. It is recorded because the runDate
                        // entry below is written in that culture's default format.
                        var culture = CultureInfo.CurrentCulture.Name;
                        // Dictionary.Add throws on a repeated key, so every property name added
                        // here must stay distinct. The six entries below become six rows.
                        Dictionary<string,string> dEntries = new Dictionary<string, string>();
                        // runDate.ToString() uses the current culture's default date and time
                        // pattern, so the layout of this value differs between machines. The
                        // culture entry records which pattern was used.
                        dEntries.Add("runDate",runDate.ToString());
                        dEntries.Add("runDateFormatted",runDateFormatted);
                        dEntries.Add("runDateFormattedUtc",runDateFormattedUtc);
                        dEntries.Add("timezone",timezone);
                        dEntries.Add("culture",culture);
                        // A new GUID is made on every call, so each stamped database gets its own
                        // identifier even when two runs share the same timestamp.
                        dEntries.Add("guid", Guid.NewGuid().ToString());

                        // Each pair gets its own command and its own try block, so one failed
                        // insert does not stop the rest.
                        foreach (var entry in dEntries)
                        {
                            // rowId captures the id before newId is advanced. The first pair gets
                            // parameter value 1, the second gets 2, and so on up to 6.
                            int rowId = newId;
                            string key = entry.Key;
                            string value = entry.Value;

                            // The SQL text is the same on every pass; only the three parameter
                            // values change.
                            StringBuilder sbInsertRow = new StringBuilder("INSERT INTO " + tableName);
                            sbInsertRow.Append(" (id,property,value)");
                            sbInsertRow.Append(" VALUES ");
                            // Values are bound as parameters rather than spliced into the SQL
                            // text, so time zone or culture text that contains quotes needs no
                            // escaping.
                            sbInsertRow.Append(" (@id,@property,@value)");

                            // newId is advanced before the try, so an id is used up even when its
                            // insert fails, and the next pair still gets the next number.
                            newId++;
                            try
                            {
                                using (SQLiteCommand dbCommand = new SQLiteCommand(dbConnection))
                                {
                                    dbCommand.CommandText = sbInsertRow.ToString();
                                    dbCommand.Parameters.AddWithValue("@id", rowId);
                                    dbCommand.Parameters.AddWithValue("@property", key);
                                    dbCommand.Parameters.AddWithValue("@value", value);
                                    int cnt = dbCommand.ExecuteNonQuery();
                                    dbCommand.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                // An insert failure message is appended directly after any earlier
                                // message, with no separator, and the loop goes on to the next
                                // pair.
                                status += ex.Message;
                            }
                        }

                        // Closes the connection before the using block disposes it; disposing
                        // would also close it.
                        dbConnection.Close();
                    }
                }
            }

            //make sure to close table this time
            db.Close();

            //clean up dlls
            GC.Collect();
            // System.Data.SQLite pools connections, and objects waiting for finalizers can still
            // hold native handles, which keeps the database file open. Collecting, waiting for
            // finalizers and clearing every pool releases the file, so the zip step can read it
            // and later delete it. This cleanup also runs when the open or the connection test
            // failed.
            GC.WaitForPendingFinalizers();
            SQLiteConnection.ClearAllPools();

            // Empty means no exception was caught. It does not show whether the metadata step ran
            // at all.
            return status;
        }

        /// <summary>
        /// Zip the file and log together (and rename to *.azdf)
        /// </summary>
        /// <param name="dbPath"></param>
        public static string RelocateDbAndLogToAzdf(string dbPath)
        {
            // Stays empty unless the archive is written. An empty return means no .azdf was
            // produced and this method did not delete the source files.
            string azdfFilePath = "";

            // Logs are searched for in the same directory as the database, so a log stored
            // anywhere else is not included.
            string dir = Path.GetDirectoryName(dbPath);
            // Matches every file whose name contains azureDiscovery and ends in .log, e.g.
            // run1-azureDiscovery.log. The result can be empty, and then the archive holds only
            // the database.
            string[] logFiles = Directory.GetFiles(dir, "*azureDiscovery*.log");

            List<string> filenames = new List<string>();
            // The database goes in first and the logs follow, so the database is the first entry
            // in the zip. The same list later decides which files are deleted.
            filenames.Add(dbPath);
            filenames.AddRange(logFiles);

            //needed arabic fix
            CultureInfo oldCi = Thread.CurrentThread.CurrentCulture;
            // Formatting done inside the zip library now follows en-US rules. The previous culture
            // is saved so it can be put back after the try/catch.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                // The whole archive is built in memory before anything is written, so a failure
                // partway through leaves no partial .azdf on disk.
                MemoryStream memoryStream = new MemoryStream();
                // Disposing the ZipOutputStream at the end of this block finishes the archive and
                // writes the central directory that a reader needs.
                using (ICSharpCode.SharpZipLib.Zip.ZipOutputStream stream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(memoryStream))
                {
                    // Sets the compression level to 3 on SharpZipLib's 0 to 9 scale, a lower
                    // setting that gives up some file size for speed.
                    stream.SetLevel(3);

                    foreach (string filePath in filenames)
                    {
                        // Each file is read fully into memory first. A file that cannot be read,
                        // such as a log still held open, throws here, and the outer catch then
                        // drops the whole archive.
                        using (MemoryStream inputMemoryStream = new MemoryStream(File.ReadAllBytes(filePath)))
                        {
                            // NOTE: The ZipEntry name not using drive letter or leading "\"
                            var fileName = Path.GetFileName(filePath);
                            // The entry name is the bare file name, without directory or drive, so
                            // every file sits at the root of the archive.
                            var entry = new ICSharpCode.SharpZipLib.Zip.ZipEntry(fileName);
                            // Each entry is stamped with the time of zipping, not with the file's
                            // own modification time.
                            entry.DateTime = DateTime.Now; 
                            // PutNextEntry closes any entry that is still open before starting
                            // this one, so only the last entry needs the explicit CloseEntry after
                            // the loop.
                            stream.PutNextEntry(entry);
                            // Streams the file's bytes into the current entry through a 4096-byte
                            // buffer.
                            ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(inputMemoryStream, stream, new byte[4096]);
                        }
                    }

                    // Closes the last entry written by the loop before the stream is finished.
                    stream.CloseEntry();
                    // With IsStreamOwner set to false, disposing the zip stream leaves
                    // memoryStream open, so its bytes can still be taken after the using block.
                    stream.IsStreamOwner = false;
                }
                memoryStream.Position = 0;
                // ToArray copies the full contents of the stream, whatever its Position is.
                var zipBytes = memoryStream.ToArray();

                // The name uses the current UTC tick count; for example, a tick count of
                // 638000000000000000 gives Azure-638000000000000000.azdf. Ticks advance every 100
                // nanoseconds, so separate runs get different names, and the name of the .db file
                // is not carried over.
                var archiveFileName = string.Format("Azure-{0}.azdf", DateTime.UtcNow.Ticks);

                // The archive is written to the same directory as the database and logs.
                var archiveFilePath = Path.Combine(dir, archiveFileName);

                // WriteAllBytes replaces any existing file with the same name.
                File.WriteAllBytes(archiveFilePath, zipBytes);
                azdfFilePath = archiveFilePath;

                // Sources are deleted only after the archive exists. A failure before this point
                // leaves the database and logs in place.
                foreach (string deleteMe in filenames)
                {
                    // Each deletion is tried on its own. A file that cannot be deleted stays
                    // behind without stopping the others or changing the return value.
                    try
                    {
                        File.Delete(deleteMe);
                    }
                    catch (Exception)
                    {
                        //nothing
                    }
                }
            }
            catch (Exception)
            {
                //nothing
            }
            // Restored after the catch rather than in a finally, so it runs both when zipping
            // succeeded and when its exception was swallowed.
            Thread.CurrentThread.CurrentCulture = oldCi;

            // Full path of the new .azdf, or empty when any step before the deletions failed.
            return azdfFilePath;
        }

        /// <summary>
        /// Putting everything together and making sure dll resources are cleaned up
        /// </summary>
        /// <param name="dbPath"></param>
        public static string RawDbToAzdf(string dbPath)
        {
            // Stays empty if the zip step fails; it is the only result passed back.
            string azdfFilePath = "";

            //add dbparams first
            string addPass = AddCollectionDetailsAndPass(dbPath);

            //zip db and log together and rename to *.azdf
            azdfFilePath = RelocateDbAndLogToAzdf(dbPath);

            // The caller gets only the archive path; an empty string means no archive was written.
            return azdfFilePath;
        }

        /// <summary>
        /// Returns list/table of azure subscription stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureSubscriptionData(AzureData data, bool omitValuesforDocx = true)
        {
            // Starts empty and is returned empty when data is null or the table has no rows.
            List<List<string>> dataRowsOfList = new List<List<string>>();

            if (data != null)
            {
                DataTable dbDataTable = new DataTable();
                // No ORDER BY is given, so rows come in whatever order SQLite returns them, and
                // the table shows them in that order.
                string result = data.db.GetDataTable("select * from azureSubscription", ref dbDataTable);

                foreach (DataRow row in dbDataTable.Rows)
                {
                    List<string> dataRow = new List<string>();
                    // With omitValuesforDocx true, a row has four cells: SubscriptionId,
                    // DisplayName, UniqueKey and State. These match the four 25% headers in
                    // AzureAdDocxSubscriptions. With false, a row has six cells, with Id first and
                    // EntityType third.
                    if (!omitValuesforDocx)
                    {
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                    }
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                    if (!omitValuesforDocx)
                    {
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                    }
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "DisplayName"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "State"));
                    dataRowsOfList.Add(dataRow);
                }
            }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Maps each resource group id found in azureappservice to its name. The distinct query
        /// returns one row per id/name pair, so an id that appears with two names gives two rows,
        /// and the first one returned is kept.
        /// GetAzureAppServicesResourceGroupIdsSubscriptionIdsDict reads ids from the same table, so
        /// every id it returns is also a key here, which the App Services writer relies on.
        /// </summary>
        public static Dictionary<string, string> GetAzureAppServiceResourceGroupIdsAndDisplayNamesDict(AzureData data)
        {
            // Empty when data is null or no app services exist.
            Dictionary<string, string> dResourceGroupIdsAndDisplayNames = new Dictionary<string, string>();

            if (data != null)
            {//CONTINUE GET DATA
                DataTable dbDataTable = new DataTable();
                // distinct applies to the id/name pair, not to the id alone, which is why the
                // ContainsKey guard below is needed.
                string result = data.db.GetDataTable("select distinct resourcegroupid, resourcegroupname from azureappservice", ref dbDataTable);

                foreach (DataRow row in dbDataTable.Rows)
                {
                    string colResourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "resourcegroupid");
                    string colResourceGroupName = SQLiteDatabase.GetStringFromDataRow(row, "resourcegroupname");

                    // The guard keeps Add from throwing on a repeated id; later names for the same
                    // id are ignored.
                    if (!dResourceGroupIdsAndDisplayNames.ContainsKey(colResourceGroupId)){
                        dResourceGroupIdsAndDisplayNames.Add(colResourceGroupId, colResourceGroupName);
                    }
                }
            }

            return dResourceGroupIdsAndDisplayNames;
        }


        /// <summary>
        /// Maps resource group ids from azureresourcegroup to their names. The load balancer and
        /// virtual machine writers index this map directly when building titles, so every resource
        /// group id they use must be a key here.
        /// </summary>
        public static Dictionary<string, string> GetAzureResourceGroupIdsAndDisplayNamesDict(AzureData data)
        {
            //Resource Group Id/Name for Resource Groups
            Dictionary<string, string> dResourceGroupIds = new Dictionary<string, string>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // One row per distinct id/name pair; when an id repeats, the first name
                    // returned wins.
                    string result = data.db.GetDataTable("select distinct id, name from azureresourcegroup", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        string resourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "id");
                        string resourceGroupName = SQLiteDatabase.GetStringFromDataRow(row, "name");

                        // Only the first pair seen for an id is stored; any further pair with the
                        // same id is skipped.
                        if (!dResourceGroupIds.ContainsKey(resourceGroupId))
                        {
                            dResourceGroupIds.Add(resourceGroupId, resourceGroupName);
                        }
                    }
                }

            return dResourceGroupIds;
        }


        /// <summary>
        /// Maps each resource group id that has a load balancer to one subscription id. The key is
        /// the resource group id alone, so if an id appears with two subscription ids, the second
        /// pair is dropped and the writer never queries load balancers for it.
        /// </summary>
        public static Dictionary<string /*resource Group ID*/, string /*subscription ID*/> GetAzureLoadBalancerResourceGroupIdsSubscriptionIdsDict(AzureData data)
        {
            //Resource Group Id/Subscription Id for Load Balancers
            Dictionary<string, string> dResourceGroupIdsSubscriptionIds = new Dictionary<string, string>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // distinct applies to the pair, so the same resource group id can appear once
                    // per subscription id.
                    string result = data.db.GetDataTable("select distinct resourcegroupid, subscriptionid from azureloadbalancer", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        string resourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "resourcegroupid");
                        string subscriptionId = SQLiteDatabase.GetStringFromDataRow(row, "subscriptionid");

                        if (!dResourceGroupIdsSubscriptionIds.ContainsKey(resourceGroupId))
                        {
                           // The first subscription id returned for a resource group is the one
                           // its subsection will use.
                           dResourceGroupIdsSubscriptionIds.Add(resourceGroupId, subscriptionId);
                        }
                    }
                }

            return dResourceGroupIdsSubscriptionIds;
        }
        /// <summary>
        /// Same rule as the load balancer map, but over azurevirtualmachine. Its keys decide which
        /// resource groups get a Virtual Machines subsection.
        /// </summary>
        public static Dictionary<string /*resource Group ID*/, string /*subscription ID*/> GetAzureVirtualMachinesResourceGroupIdsSubscriptionIdsDict(AzureData data)
        {
            //Resource Group Id/Subscription Id for Virtual Machines
            Dictionary<string, string> dResourceGroupIdsSubscriptionIds = new Dictionary<string, string>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // distinct applies to the pair, so a resource group id listed under two
                    // subscriptions keeps only the first one.
                    string result = data.db.GetDataTable("select distinct resourcegroupid, subscriptionid from azurevirtualmachine", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        string resourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "resourcegroupid");
                        string subscriptionId = SQLiteDatabase.GetStringFromDataRow(row, "subscriptionid");

                        if (!dResourceGroupIdsSubscriptionIds.ContainsKey(resourceGroupId))
                        {
                           dResourceGroupIdsSubscriptionIds.Add(resourceGroupId, subscriptionId);
                        }
                    }
                }

            return dResourceGroupIdsSubscriptionIds;
        }
        /// <summary>
        /// Same rule again, over azureappservice. Its keys decide which resource groups get an App
        /// Services subsection.
        /// </summary>
        public static Dictionary<string /*resource Group ID*/, string /*subscription ID*/> GetAzureAppServicesResourceGroupIdsSubscriptionIdsDict(AzureData data)
        {
            //Resource Group Id/Subscription Id for App Services
            Dictionary<string, string> dResourceGroupIdsSubscriptionIds = new Dictionary<string, string>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Reads the same table as the app-service name map, so both maps hold the same
                    // set of resource group ids.
                    string result = data.db.GetDataTable("select distinct resourcegroupid, subscriptionid from azureappservice", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        string resourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "resourcegroupid");
                        string subscriptionId = SQLiteDatabase.GetStringFromDataRow(row, "subscriptionid");

                        if (!dResourceGroupIdsSubscriptionIds.ContainsKey(resourceGroupId))
                        {
                           dResourceGroupIdsSubscriptionIds.Add(resourceGroupId, subscriptionId);
                        }
                    }
                }

            return dResourceGroupIdsSubscriptionIds;
        }


        /// <summary>
        /// Returns list/table for docx azure resource group stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <param name="subscriptionId"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureResourceGroupDataDocxBySubscriptionId(AzureData data, string subscriptionId)
        {
            // Empty when data is null or the subscription has no resource groups.
            // AzureAdDocxResourceGroups uses that to decide whether any table is written.
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // The subscription id is escaped and placed between quotes. The comparison is
                    // exact, so an id that differs only in letter case does not match under
                    // SQLite's default collation.
                    string result = data.db.GetDataTable("select * from azureResourceGroup where subscriptionid = '" + EscapeSqlLiteral(subscriptionId) + "'", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        // Two cells per row, Name then Location, matching the two 50% headers
                        // built in AzureAdDocxResourceGroups.
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure resource group stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureResourceGroupData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();

            if (data != null)
            {//CONTINUE GET DATA
                DataTable dbDataTable = new DataTable();
                // Unfiltered: every resource group in every subscription, with seven cells per row
                // starting with Id.
                string result = data.db.GetDataTable("select * from azureResourceGroup", ref dbDataTable);

                foreach (DataRow row in dbDataTable.Rows)
                {
                    List<string> dataRow = new List<string>();
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                    dataRowsOfList.Add(dataRow);
                }
            }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }


        /// <summary>
        /// Returns list/table of azure load balancer docx stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureLoadBalancerDataDocxByResourceGroupIdSubscriptionId(AzureData data, string resourceGroupId, string subscriptionId)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();

            if (data != null)
            {
                DataTable dbDataTable = new DataTable();
                // Both ids are escaped and must match exactly, so rows for the same resource group
                // under a different subscription id are left out.
                string result = data.db.GetDataTable("select * from azureLoadBalancer where ResourceGroupId = '" + EscapeSqlLiteral(resourceGroupId) + "' and SubscriptionId = '" + EscapeSqlLiteral(subscriptionId) + "'", ref dbDataTable);

                foreach (DataRow row in dbDataTable.Rows)
                {
                    List<string> dataRow = new List<string>();
                    // These eight cells, in this order, match the eight headers built in
                    // AzureAdDocxLoadBalancers: Name, Type, Location, Public IP Address, Load
                    // Balancing Rule, Health Probe, Inbound NAT Rules and Backend Address Pools.
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "PublicIPAddress"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "LoadBalancingRule"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HealthProbe"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "InboundNATRules"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "BackendAddressPools"));
                    dataRowsOfList.Add(dataRow);
                }
            }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }
        /// <summary>
        /// Returns list/table of azure load balancer stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureLoadBalancerData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // The full form: fifteen cells per row, from Id to SubscriptionDisplayName,
                    // for every load balancer, with no filter.
                    string result = data.db.GetDataTable("select * from azureLoadBalancer", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "PublicIPAddress"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "LoadBalancingRule"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HealthProbe"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "InboundNATRules"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "BackendAddressPools"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        public static string GetStringAzureLoadBalancerDataIsNotAvailablePeriod()
        {
            // Looks up key S540 in the Full Detail Report group and falls back to the English
            // text. AzureAdDocxLoadBalancers reads the same key directly for its not-available
            // message.
            return IL8NHelper._getstring("Full Detail Report", "S540", "Azure Load Balancer Data is not available.");
        }

        /// <summary>
        /// Returns list/table of azure virtual machine docx stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureVirtualMachineDataDocxByResourceGroupIdSubscriptionId(AzureData data, string resourceGroupId, string subscriptionId)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();

            if (data != null)
            {
                DataTable dbDataTable = new DataTable();
                // Filtering by both resource group id and subscription id ties each table to a
                // single Subscription/Resource Group subsection.
                string result = data.db.GetDataTable("select * from azureVirtualMachine where ResourceGroupId = '" + EscapeSqlLiteral(resourceGroupId) + "' and SubscriptionId = '" + EscapeSqlLiteral(subscriptionId) + "'", ref dbDataTable);

                foreach (DataRow row in dbDataTable.Rows)
                {
                    List<string> dataRow = new List<string>();
                    // Ten cells, from ComputerName to PublicIPAddress, matching the ten 10%
                    // columns in AzureAdDocxVirtualMachines. vCPU and RAM are read as text through
                    // GetStringFromDataRow, like every other cell.
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ComputerName"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "OSType"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "OperatingSystem"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "vCPU"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "RAM"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HostGroup"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Host"));
                    dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "PublicIPAddress"));
                    dataRowsOfList.Add(dataRow);
                }
            }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);
        
            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure virtual machine stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureVirtualMachineData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // Unfiltered form with eighteen cells per row, covering ids, owning resource
                    // group and subscription, and the same hardware and host fields as the
                    // filtered form.
                    string result = data.db.GetDataTable("select * from azureVirtualMachine", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ComputerName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "OSType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "OperatingSystem"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "vCPU"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "RAM"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HostGroup"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Host"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "PublicIPAddress"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure app services docx stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <param name="resourceGroupId"></param>
        /// <param name="subscriptionId"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureAppServiceDataDocxByResourceGroupSubscriptionId(AzureData data, string resourceGroupId, string subscriptionId)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Same filter as the load balancer and virtual machine forms: both ids are
                    // escaped and must match exactly.
                    string result = data.db.GetDataTable("select * from azureAppService where ResourceGroupId = '" + EscapeSqlLiteral(resourceGroupId) + "' and SubscriptionId = '" + EscapeSqlLiteral(subscriptionId) + "'", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        // Eight cells, from Name to Status, matching the eight headers in
                        // AzureAdDocxAppServices, including the FTP and FTPS host names and the
                        // FTP user name.
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPHostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPUsername"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPSHostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure app services stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureAppServiceData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Unfiltered form with fifteen cells per row, ending with the resource group
                    // and subscription ids and names.
                    string result = data.db.GetDataTable("select * from azureAppService", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPHostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPUsername"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "FTPSHostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }


        /// <summary>
        /// Returns list/table of azure entity relationship stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>

        public static List<List<string>> GetAzureEntityRelationshipData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Reads every row of azureEntityRelationship, with no filter.
                    string result = data.db.GetDataTable("select * from azureEntityRelationship", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        // Five cells per row: the entity's Id and EntityType, its ParentId and
                        // ParentEntityType, and UniqueKey.
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ParentId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ParentEntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));                        
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }


        /// <summary>
        /// Returns list/table of azure database stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureDatabaseData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Every Azure database row, with no filter by server or resource group.
                    string result = data.db.GetDataTable("select * from azureDatabase", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        // Fourteen cells in the same order as the headers in AzureAdDocxDatabases,
                        // from Id to RestorePoint.
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SQLServerId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ElasticPoolName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "RestorePoint"));                        
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }


        /// <summary>
        /// Returns list/table of azure cloud service slot stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureCloudServiceSlotData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
           
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Every cloud service slot across all subscriptions, shown as one flat table.
                    string result = data.db.GetDataTable("select * from azureCloudServiceSlot", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "DeploymentId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "DeploymentName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Uri"));
                        // The last five cells are read into locals first and then added in the
                        // same order, so each row still lines up with the fifteen headers in
                        // AzureAdDocxCloudServiceSlots.
                        string colCloudServiceId = SQLiteDatabase.GetStringFromDataRow(row, "CloudServiceId");
                        string colResourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId");
                        string colResourceGroupName = SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName");
                        string colSubscriptionId = SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId");
                        string colSubscriptionDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName");
                        dataRow.Add(colCloudServiceId);
                        dataRow.Add(colResourceGroupId);
                        dataRow.Add(colResourceGroupName);
                        dataRow.Add(colSubscriptionId);
                        dataRow.Add(colSubscriptionDisplayName);
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure cloud service role stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureCloudServiceRoleData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Every cloud service role row, shown as one flat table.
                    string result = data.db.GetDataTable("select * from azureCloudServiceRole", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "DeploymentLabel"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "PublicIPAddress"));
                        string colCloudServiceId = SQLiteDatabase.GetStringFromDataRow(row, "CloudServiceId");
                        string colSlotId = SQLiteDatabase.GetStringFromDataRow(row, "SlotId");
                        string colResourceGroupId = SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId");
                        string colResourceGroupName = SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName");
                        string colSubscriptionId = SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId");
                        dataRow.Add(colCloudServiceId);
                        dataRow.Add(colSlotId);
                        dataRow.Add(colResourceGroupId);
                        dataRow.Add(colResourceGroupName);
                        // Read after the resource group cells are added but appended after
                        // colSubscriptionId, so the row ends with SubscriptionId then
                        // SubscriptionDisplayName, matching the last two headers of the role
                        // table.
                        string colSubscriptionDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName");
                        dataRow.Add(colSubscriptionId);
                        dataRow.Add(colSubscriptionDisplayName);
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure sql server stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureSQLServerData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Every SQL server row, shown as one flat table.
                    string result = data.db.GetDataTable("select * from azureSQLServer", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));                        
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        // SubscriptionDisplayName comes before SubscriptionId here, and the SQL
                        // Servers headers use the same order. Swapping only one side would
                        // misalign the two columns.
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "State"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ActiveDirectoryAdminLogin"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "AdministratorLogin"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Version"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }

        /// <summary>
        /// Returns list/table of azure cloud service stuff i don't need
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<List<string>> GetAzureCloudServiceData(AzureData data)
        {
            List<List<string>> dataRowsOfList = new List<List<string>>();
            
                if (data != null)
                {//CONTINUE GET DATA
                    DataTable dbDataTable = new DataTable();
                    // Fourteen cells per row, matching the fourteen headers in
                    // AzureAdDocxCloudServices, from Id to SubscriptionDisplayName.
                    string result = data.db.GetDataTable("select * from azureCloudService", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        List<string> dataRow = new List<string>();
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Id"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "EntityType"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Name"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Type"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Location"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "UniqueKey"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "HostName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Label"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ProvisioningState"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "Status"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "ResourceGroupName"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionId"));
                        dataRow.Add(SQLiteDatabase.GetStringFromDataRow(row, "SubscriptionDisplayName"));
                        dataRowsOfList.Add(dataRow);
                    }
                }

            ReplaceEmptyValuesIfDebug(ref dataRowsOfList);

            return dataRowsOfList;
        }


        /// <summary>
        /// Builds a multi-line summary: an English heading, a blank line, then one 'label: count'
        /// line per entity type. Every count starts as 'unable to scan' and is replaced only when
        /// its query runs without throwing and yields a number other than -1. When cloudDataOnly is
        /// set, the Virtual Machines, App Services and Cloud Services lines are left out.
        /// </summary>
        public static string GetAfterScanMessageBoxText(CloudData cloudData, AzureData azureData, bool cloudDataOnly)
        {
            // Fixed English text that is not passed through IL8NHelper, unlike the report strings.
            string messageHead = "The following is a summary of results from the cloud data collection. It is provided to quickly evaluate the quality of collection.  If the result is ‘unable to scan’, the data may not be available for your particular subscription or the proper required permissions to read the data was not granted to the Enterprise Application.";
            string message = "";
            message += messageHead;
            // Together with the NewLine that starts each entry line, this leaves one blank line
            // between the heading and the first count.
            message += Environment.NewLine;

            // Keys are display labels and must be unique, since Add throws on a repeat. The lines
            // follow the dictionary's enumeration, which for an add-only dictionary like this one
            // is insertion order in practice: Users, Devices, Virtual Machines, Applications, App
            // Services, Cloud Services, then the SharePoint lines and Teams.
            Dictionary<string, string> dEntityTypesAndCounts = new Dictionary<string, string>();
            // The value shown when a count could not be obtained: the data object was null, the
            // query threw, or no usable number came back.
            string unableToScan = "unable to scan";

            var mandatoryAzureAdUsersCount = true;
            var mandatoryAzureAdUsersEntityType = "Azure AD Users";
            string entityAzureAdUsersCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct id from user";
                    // Wrapping 'select distinct id from user' in count(*) counts unique user ids,
                    // so a user stored in several rows counts once; for example, rows with ids a,
                    // a and b give 2.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        // GetIntFromDataRow reads column 0. A value of -1 is treated as "no
                        // number" and keeps the placeholder.
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdUsersCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatoryAzureAdUsersEntityType, entityAzureAdUsersCount);

            var mandatoryAzureAdDevicesCount = true;
            var mandatoryAzureAdDevicesEntityType = "Azure AD Devices";
            string entityAzureAdDevicesCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    // Uses the CloudData object's own device count and shows the result as
                    // returned, without the -1 check the other entries apply.
                    entityAzureAdDevicesCount = cloudData.GetDevicesTableCount() + "";
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatoryAzureAdDevicesEntityType, entityAzureAdDevicesCount);

            // The Azure infrastructure count lines are added only when the scan covered more than
            // cloud data.
            if (!cloudDataOnly)
            {
                
                var mandatoryAzureVirtualMachinesCount = true;
                var mandatoryAzureVirtualMachinesEntityType = "Azure Virtual Machines";
                string entityAzureVirtualMachinesCount = unableToScan;
                try
                {
                    if (azureData != null)
                    {
                        DataTable dbDataTable = new DataTable();
                        string sql = "select count(*) from azureVirtualMachine";
                        // A plain row count of azureVirtualMachine, not a count of distinct ids.
                        string result = azureData.db.GetDataTable(sql, ref dbDataTable);

                        foreach (DataRow row in dbDataTable.Rows)
                        {
                            int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                            if (outInt != -1)
                            {
                                entityAzureVirtualMachinesCount = outInt + "";
                            }
                        }
                    }
                }
                catch (Exception)
                { 
                    //no data
                }
                dEntityTypesAndCounts.Add(mandatoryAzureVirtualMachinesEntityType, entityAzureVirtualMachinesCount);
            }
            
            var mandatoryAzureAdOAuthAppsCount = true;
            var mandatoryAzureAdOAuthAppsEntityType = "Azure AD Applications";
            string entityAzureAdOAuthAppsCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select a.Id as Id, a.DisplayName as DisplayName, a.AppId as AppId, a.CreatedDateTime as CreatedDateTime, a.SignInAudience as SignInAudience, a.IsFallbackPublicClient as IsFallbackPublicClient, a.PublicClient as PublicClient,ad.*  from application a  left join (select * from Info where Label='Applications') ad on a.Id=ad.ParentId  ";
                    // Counts the rows produced by the left join between application and the Info
                    // rows labelled Applications. An application with no such Info row still
                    // counts once; one matched by two Info rows counts twice.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdOAuthAppsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatoryAzureAdOAuthAppsEntityType, entityAzureAdOAuthAppsCount);

            // The second Azure-only block. The App Services and Cloud Services figures are plain
            // row counts of their tables.
            if (!cloudDataOnly)
            {
                var mandatoryAzureAppServicesCount = true;
                var mandatoryAzureAppServicesEntityType = "Azure App Services";
                string entityAzureAppServicesCount = unableToScan;
                try
                {
                    if (azureData != null)
                    {
                        DataTable dbDataTable = new DataTable();
                        string sql = "select count(*) from azureAppService";
                        string result = azureData.db.GetDataTable(sql, ref dbDataTable);

                        foreach (DataRow row in dbDataTable.Rows)
                        {
                            int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                            if (outInt != -1)
                            {
                                entityAzureAppServicesCount = outInt + "";
                            }
                        }
                    }
                }
                catch (Exception)
                { 
                    //no data
                }
                dEntityTypesAndCounts.Add(mandatoryAzureAppServicesEntityType, entityAzureAppServicesCount);

                var mandatoryAzureCloudServicesCount = true;
                var mandatoryAzureCloudServicesEntityType = "Azure Cloud Services";
                string entityAzureCloudServicesCount = unableToScan;
                try
                {
                    if (azureData != null)
                    {
                        DataTable dbDataTable = new DataTable();
                        string sql = "select count(*) from azureCloudService";
                        string result = azureData.db.GetDataTable(sql, ref dbDataTable);

                        foreach (DataRow row in dbDataTable.Rows)
                        {
                            int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                            if (outInt != -1)
                            {
                                entityAzureCloudServicesCount = outInt + "";
                            }
                        }
                    }
                }
                catch (Exception)
                { 
                    //no data
                }
                dEntityTypesAndCounts.Add(mandatoryAzureCloudServicesEntityType, entityAzureCloudServicesCount);
            }

            var mandatorySharePointSiteCollectionsCount = true;
            var mandatorySharePointSiteCollectionsEntityType = "SharePoint Site Collections";
            string entityMandatorySharePointSiteCollectionsCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct hostname from sitecollection";
                    // Counts distinct hostnames in sitecollection, so several collections that
                    // share one hostname count as one.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityMandatorySharePointSiteCollectionsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatorySharePointSiteCollectionsEntityType, entityMandatorySharePointSiteCollectionsCount);

            var mandatorySharePointWebUrlsCount = true;
            var mandatorySharePointWebUrlsEntityType = "SharePoint Web URLs";
            string entityMandatorySharePointWebUrlsCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct weburl from site";
                    // Counts distinct weburl values in site, so sites that share a URL count once.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityMandatorySharePointWebUrlsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatorySharePointWebUrlsEntityType, entityMandatorySharePointWebUrlsCount);

            var mandatoryTeamsCount = true;
            var mandatoryTeamsEntityType = "Teams";
            string entityTeamsCount = unableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct id from team";
                    // Counts distinct team ids, so a team stored in more than one row counts once.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityTeamsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }
            dEntityTypesAndCounts.Add(mandatoryTeamsEntityType, entityTeamsCount);

            // Each pair becomes one line, e.g. 'Teams: 12' or 'Teams: unable to scan'.
            foreach (KeyValuePair<string,string> kvpKeyValue in dEntityTypesAndCounts)
            {
                string key = kvpKeyValue.Key;
                string value = kvpKeyValue.Value;
                message += Environment.NewLine + key + ": " + value;
            }

            // Trim removes only leading and trailing whitespace; the blank line after the heading
            // is inside the string and stays.
            message = message.Trim();

            return message;
        }


        /// <summary>
        /// Returns the number of rows in the domain table as text. It returns the caller's
        /// COUNT_VALUE_DEFAULT when cloudData is null, the query throws, no row comes back, or the
        /// value read is -1. Most of the count-string methods below follow this same fallback rule
        /// and differ only in the table and filter they use.
        /// </summary>
        public static string GetAzureAdDomainsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdDomainsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // A count(*) query returns one row, so the loop body runs once and either sets
                    // the count or keeps the default.
                    string result = cloudData.db.GetDataTable("select count(*) from domain", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdDomainsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdDomainsCount;
        }
        
        /// <summary>
        /// Counts the keys that PopulateSupportedServicesTable puts into the dictionary passed by
        /// ref, one per key. cloudData is handed to that helper without a null check, and any
        /// exception the helper throws leaves COUNT_VALUE_DEFAULT in place.
        /// </summary>
        public static string GetAzureAdSupportedServicesCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdSupportedServicesCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, List<string>> dAzureSpServiceMorelInfoAndValues = new Dictionary<string, List<string>>();//column names and info values
                MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref dAzureSpServiceMorelInfoAndValues);

                // The count is set only after the helper returns, so a throw inside the helper
                // keeps the default rather than a partial count.
                entityAzureAdSupportedServicesCount = dAzureSpServiceMorelInfoAndValues.Count.ToString();
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdSupportedServicesCount;
        }

        /// <summary>
        /// Uses the same application/Info left join as the summary message, so the two figures
        /// agree.
        /// </summary>
        public static string GetAzureAdApplicationsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdApplicationsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select a.Id as Id, a.DisplayName as DisplayName, a.AppId as AppId, a.CreatedDateTime as CreatedDateTime, a.SignInAudience as SignInAudience, a.IsFallbackPublicClient as IsFallbackPublicClient, a.PublicClient as PublicClient,ad.*  from application a  left join (select * from Info where Label='Applications') ad on a.Id=ad.ParentId  ";
                    // The join is wrapped in count(*), so the figure is the number of joined rows,
                    // not the number of distinct applications.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdApplicationsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdApplicationsCount;
        }

           

        /// <summary>
        /// Counts the redirect URLs from the public-client map that also have a non-empty
        /// permission in at least one of the SPA, web or implicit-grant maps.
        /// </summary>
        public static string GetAzureAdWebUrlsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdWebUrlsCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, string> dPublicClientRedirectUrlsAndPermission = new Dictionary<string, string>();
                Dictionary<string, string> dSpaRedirectUrlsAndPermission = new Dictionary<string, string>();
                Dictionary<string, string> dWebRedirectUrlsAndPermission = new Dictionary<string, string>();
                Dictionary<string, string> dImplicitGrantSettingsRedirectUrlsAndPermission = new Dictionary<string, string>();

                // The helper fills all four maps by ref, and each map is keyed by redirect URL.
                MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref dPublicClientRedirectUrlsAndPermission, ref dSpaRedirectUrlsAndPermission, ref dWebRedirectUrlsAndPermission, ref dImplicitGrantSettingsRedirectUrlsAndPermission);
                
                // Running total of qualifying URLs. It stays 0 when the public-client map is
                // empty, which gives '0' rather than the default.
                int totalCombinded = 0;

                //Key is the url
                foreach (var redirectUrl in dPublicClientRedirectUrlsAndPermission.Keys)
                {
                    // The loop walks only the public-client keys, so a URL found only in the SPA,
                    // web or implicit-grant maps is never counted.
                    string publicClientPermission = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(redirectUrl, dPublicClientRedirectUrlsAndPermission);
                    string spaPermission = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(redirectUrl, dSpaRedirectUrlsAndPermission);
                    string webPermission = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(redirectUrl, dWebRedirectUrlsAndPermission);
                    string implicitGrantPermission = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(redirectUrl, dImplicitGrantSettingsRedirectUrlsAndPermission);

                    // Worked case: a URL with only a public-client permission has three empty
                    // lookups and is skipped. The same URL with a web permission as well is
                    // counted once, however many of the three lookups return a value.
                    if (string.IsNullOrEmpty(spaPermission) && string.IsNullOrEmpty(webPermission) && string.IsNullOrEmpty(implicitGrantPermission))
                    { }
                    else
                        totalCombinded ++;
                }

                // Replaces the default with the total, even when the total is 0.
                entityAzureAdWebUrlsCount = totalCombinded.ToString()??"";
            }
            catch (Exception)
            { 
                //no data
            }


            return entityAzureAdWebUrlsCount;
        }

        
        /// <summary>
        /// Row count of orgcontact, with the same fallback to COUNT_VALUE_DEFAULT.
        /// </summary>
        public static string GetAzureAdOrganizationContactsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdOrganizationContactsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = cloudData.db.GetDataTable("select count(*) from orgcontact", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdOrganizationContactsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdOrganizationContactsCount;
        }
        
        public static string GetAzureAdProxyAddressesCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdProxyAddressesCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // The left joins keep every proxyaddresses row and attach the org contact and
                    // the group whose id equals parentid, when there is one. distinct then merges
                    // rows that are identical in all eight selected columns.
                    string sql = @"SELECT distinct 
                                                proxyaddresses.label, 
                                                proxyaddresses.parentid, 
                                                proxyaddresses.proxyaddresses,
                                                orgcontact.displayname AS OrgDisplayName, 
                                                orgcontact.mail AS OrgMail, 
                                                _group.displayname AS GroupDisplayName, 
                                                _group.description,
                                                _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)";
                    // The outer count(*) counts the rows left after distinct, so two identical
                    // proxy address rows count as one.
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdProxyAddressesCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdProxyAddressesCount;
        }


        /// <summary>
        /// Counts the keys of the first map that PopulateServicePlansTable fills; the other two
        /// maps are filled but not counted.
        /// </summary>
        public static string GetAzureAdServicePlansCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdServicePlansCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, string> dSkuColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSpserviceplanInfoColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSawsserviceplanColAndValue = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateServicePlansTable(cloudData, ref dSkuColAndValue, ref dSpserviceplanInfoColAndValue, ref dSawsserviceplanColAndValue);

                // Taken after the helper returns; a throw from the helper keeps
                // COUNT_VALUE_DEFAULT.
                entityAzureAdServicePlansCount = dSkuColAndValue.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdServicePlansCount;
        }

        /// <summary>
        /// PopulateSubscribedSKUsTable needs all eight maps by ref, but only the entries of
        /// dSkuColAndValue are counted.
        /// </summary>
        public static string GetAzureAdSubscribedSKUsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdSubscribedSKUsCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, string> dSkuColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSubscriptionColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSpserviceplanColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSproductskuColAndValue = new Dictionary<string, string>();

                Dictionary<string, string> dSkuInfoAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSkuServicePlanInfoAndValue = new Dictionary<string, string>();
                Dictionary<string, List<string>> dSkusPrepaidUnitsInfoAndValue = new Dictionary<string, List<string>>();
                Dictionary<string, string> dServicePlanColAndValue = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(cloudData, ref dSkuColAndValue, ref dSubscriptionColAndValue, ref dSpserviceplanColAndValue, ref dSproductskuColAndValue, ref dSkuInfoAndValue, ref dSkuServicePlanInfoAndValue, ref dSkusPrepaidUnitsInfoAndValue, ref dServicePlanColAndValue);

                // One per key in the SKU map.
                entityAzureAdSubscribedSKUsCount = dSkuColAndValue.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdSubscribedSKUsCount;
        }

        /// <summary>
        /// Counts the entries of the first of the seven maps that PopulateGroupsCloudOnlyTable
        /// fills.
        /// </summary>
        public static string GetAzureAdGroupsCloudOnlyCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdGroupsCloudOnlyCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, string> dGroupColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic1ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic2ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic3ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dAllowedMembers1ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dAllowedMembers2ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBlockedMembersColAndValue = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref dGroupColAndValue, ref dBasic1ColAndValue, ref dBasic2ColAndValue, ref dBasic3ColAndValue, ref dAllowedMembers1ColAndValue, ref dAllowedMembers2ColAndValue, ref dBlockedMembersColAndValue);

                // The other six maps are filled only because the helper's signature requires them.
                entityAzureAdGroupsCloudOnlyCount = dGroupColAndValue.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdGroupsCloudOnlyCount;
        }

        
        /// <summary>
        /// Counts the entries of the first of the ten maps that PopulateGroupsOnPremiseSyncTable
        /// fills.
        /// </summary>
        public static string GetAzureAdGroupsOnPremiseSyncedCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdGroupsOnPremiseSyncedCount = COUNT_VALUE_DEFAULT;

            try
            {
                Dictionary<string, string> dGroupColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic1ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic2ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBasic3ColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dAllowedMembersColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dBlockedMembersColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dAcceptMessagesColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dRejectMessagesColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dGrantAccessColAndValue = new Dictionary<string, string>();
                Dictionary<string, string> dSendAsColAndValue = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref dGroupColAndValue, ref dBasic1ColAndValue, ref dBasic2ColAndValue, ref dBasic3ColAndValue, ref dAllowedMembersColAndValue, ref dBlockedMembersColAndValue, ref dAcceptMessagesColAndValue, ref dRejectMessagesColAndValue, ref dGrantAccessColAndValue, ref dSendAsColAndValue);

                // The other nine maps are filled but not counted.
                entityAzureAdGroupsOnPremiseSyncedCount = dGroupColAndValue.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdGroupsOnPremiseSyncedCount;
        }

        
        /// <summary>
        /// Same distinct-id count of users as the summary message, so both show the same figure.
        /// </summary>
        public static string GetAzureAdUsersCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdUsersCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct id from user";
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdUsersCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdUsersCount;
        }

        
        public static string GetAzureAdGuestUsersCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdGuestUsersCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select count(distinct id) from user where usertype = 'Guest'";
                    // count(distinct id) with an exact match on usertype 'Guest'. Under SQLite's
                    // default comparison, a value such as 'guest' would not match unless the
                    // column declares another collation.
                    string result = cloudData.db.GetDataTable(sql, ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdGuestUsersCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdGuestUsersCount;
        }
        
        public static string GetAzureAdMemberUsersCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdMemberUsersCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select count(distinct id) from user where usertype = 'Member'";
                    // The same distinct-id count, restricted to usertype 'Member'.
                    string result = cloudData.db.GetDataTable(sql, ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdMemberUsersCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdMemberUsersCount;
        }
        
        public static string GetAzureAdAllDevicesCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdAllDevicesCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // Counts distinct device ids. The value read is used without the -1 check, so
                    // whatever GetIntFromDataRow returns is shown.
                    string result = cloudData.db.GetDataTable("select count(*) from (select distinct id from device)", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        entityAzureAdAllDevicesCount = SQLiteDatabase.GetIntFromDataRow(row, 0) + "";
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdAllDevicesCount;
        }

        
        public static string GetAzureAdUserDevicesCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdUserDevicesCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    // Counts only devices whose Label is exactly 'User Registered Device', with
                    // the same handling of the value read as the all-devices count.
                    string result = cloudData.db.GetDataTable("select count(*) from (select distinct id from device where Label = 'User Registered Device')", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        entityAzureAdUserDevicesCount = SQLiteDatabase.GetIntFromDataRow(row, 0) + "";
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdUserDevicesCount;
        }

        
        public static string GetAzureAdSharePointSiteCollectionsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdSharePointSiteCollectionsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct hostname from sitecollection";
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdSharePointSiteCollectionsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdSharePointSiteCollectionsCount;
        }
        
        public static string GetAzureAdSharePointWebUrlsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdSharePointWebUrlsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct weburl from site";
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdSharePointWebUrlsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdSharePointWebUrlsCount;
        }

        
        /// <summary>
        /// Counts the entries that GetOneDriveDaysListData returns for the given dayCount, one per
        /// list element. An exception keeps COUNT_VALUE_DEFAULT.
        /// </summary>
        public static string GetAzureAdOneDriveUsersCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT, DayCount dayCount)
        {
            string entityAzureAdOneDriveUsersCount = COUNT_VALUE_DEFAULT;
            try
            {
                List<OneDriveUsageDetailValueSet> dDaysListData = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, dayCount);
                entityAzureAdOneDriveUsersCount = dDaysListData.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdOneDriveUsersCount;
        }

        
        /// <summary>
        /// Counts the entries that GetOutlookDaysListData returns for the given dayCount, with the
        /// same fallback as the OneDrive count.
        /// </summary>
        public static string GetAzureAdOutlookUsersCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT, DayCount dayCount)
        {
            string entityAzureAdOutlookUsersCount = COUNT_VALUE_DEFAULT;
            try
            {
                List<OutlookUserDetailValueSet> dDaysListData = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(cloudData, dayCount);
                entityAzureAdOutlookUsersCount = dDaysListData.Count.ToString() ?? "";
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdOutlookUsersCount;
        }

        public static string GetAzureAdTeamsCountString(CloudData cloudData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureAdTeamsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (cloudData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string sql = "select distinct id from team";
                    string result = cloudData.db.GetDataTable("select count(*) from (" + sql + ")", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureAdTeamsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureAdTeamsCount;
        }

        /// <summary>
        /// The Azure-side count strings start here. Each reads azureData's database with a plain
        /// count(*) of one table and falls back to COUNT_VALUE_DEFAULT in the same way as the
        /// cloud-side counts.
        /// </summary>
        public static string GetAzureCloudServicesCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureCloudServiceCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureCloudService", ref dbDataTable);

                    // A count(*) query returns a single row, so this loop runs once; a value of -1
                    // keeps the default.
                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureCloudServiceCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureCloudServiceCount;
        }

        public static string GetAzureCloudServiceRolesCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureCloudServiceRolesCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureCloudServiceRole", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureCloudServiceRolesCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureCloudServiceRolesCount;
        }

        public static string GetAzureCloudServiceSlotsCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureCloudServiceSlotsCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureCloudServiceSlot", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureCloudServiceSlotsCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureCloudServiceSlotsCount;
        }

        public static string GetAzureDatabasesCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureDatabaseCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureDatabase", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureDatabaseCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureDatabaseCount;
        }
        /// <summary>
        /// Counts rows of azureEntityRelationship, one per stored entity-parent link.
        /// </summary>
        public static string GetAzureEntityRelationshipsCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureEntityRelationshipCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureEntityRelationship", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureEntityRelationshipCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureEntityRelationshipCount;
        }

        public static string GetAzureLoadBalancersCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureLoadBalancerCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureLoadBalancer", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureLoadBalancerCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureLoadBalancerCount;
        }
        public static string GetAzureResourceGroupsCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureResourceGroupCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureResourceGroup", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureResourceGroupCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureResourceGroupCount;
        }

        public static string GetAzureSQLServersCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureSQLServerCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureSQLServer", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureSQLServerCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureSQLServerCount;
        }

        /// <summary>
        /// Counts rows of azureSubscription, the same rows that GetAzureSubscriptionData lists in
        /// the Subscriptions table.
        /// </summary>
        public static string GetAzureSubscriptionsCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureSubscriptionCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureSubscription", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureSubscriptionCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureSubscriptionCount;
        }
        public static string GetAzureVirtualMachinesCountString(AzureData azureData, string COUNT_VALUE_DEFAULT)
        {
            string entityAzureVirtualMachineCount = COUNT_VALUE_DEFAULT;
            try
            {
                if (azureData != null)
                {
                    DataTable dbDataTable = new DataTable();
                    string result = azureData.db.GetDataTable("select count(*) from azureVirtualMachine", ref dbDataTable);

                    foreach (DataRow row in dbDataTable.Rows)
                    {
                        int outInt = SQLiteDatabase.GetIntFromDataRow(row, 0);
                        if (outInt != -1)
                        {
                            entityAzureVirtualMachineCount = outInt + "";
                        }
                    }
                }
            }
            catch (Exception)
            { 
                //no data
            }

            return entityAzureVirtualMachineCount;
        }

        /// <summary>
        /// Groups devices under labels built from operating system and version, and counts each
        /// device once. Example: 'Windows' with '10.0.19045' makes 'Windows 10.0.19045', which is
        /// cut at the first dot to 'Windows 10'. A version that already starts with the OS name is
        /// used alone, so 'Windows' with 'Windows 11.2' gives 'Windows 11'. Labels that do not
        /// start with Windows keep their dots, e.g. 'iOS 17.1'.
        /// </summary>
        public static Dictionary<string,int> GetAzureAdDevicesOsAndVersionAndCounts(CloudData cloudData)
        {
            Dictionary<string,int> dAboutOsFromDevicesTable = new Dictionary<string, int>();
            
                if (cloudData != null)
                {
                    // All pairs are collected from the first query before any per-pair query runs.
                    // The list is not checked for repeats, because the first query already selects
                    // distinct pairs.
                    List<KeyValuePair<string, string>> lOsAndVersionCombinations = new List<KeyValuePair<string, string>>();
                    List<string> lDistinctIds = new List<string>();
                    bool bUniqueOsAndVersions = true;

                    DataTable dbDataTableDistinctOsAndVersion = new DataTable();
                    // Pairs come back sorted by system and then by version, which sets the order
                    // in which device ids are claimed below.
                    cloudData.db.GetDataTable("select distinct operatingsystem, operatingsystemversion from device order by operatingsystem, operatingsystemversion",ref dbDataTableDistinctOsAndVersion);

                    foreach (DataRow row in dbDataTableDistinctOsAndVersion.Rows)
                    {
                        string colOperatingSystem = SQLiteDatabase.GetStringFromDataRow(row, "operatingsystem");
                        string colOperatingSystemVersion = SQLiteDatabase.GetStringFromDataRow(row, "operatingsystemversion");
                        lOsAndVersionCombinations.Add(new KeyValuePair<string, string>(colOperatingSystem, colOperatingSystemVersion));
                    }

                    //check for duplicate data here then grab counts
                    foreach (KeyValuePair<string, string> kvpOsAndVersionCombination in lOsAndVersionCombinations)
                    {
                        string colOperatingSystem = kvpOsAndVersionCombination.Key;
                        string colOperatingSystemVersion = kvpOsAndVersionCombination.Value;

                        DataTable dbDataTableIds = new DataTable();
                        // One query per pair: the distinct device ids with exactly this system and
                        // version, both escaped before being quoted.
                        cloudData.db.GetDataTable("select distinct id from device where operatingsystem = '" + EscapeSqlLiteral(colOperatingSystem) + "' and operatingsystemversion = '" + EscapeSqlLiteral(colOperatingSystemVersion) + "'", ref dbDataTableIds);

                        foreach (DataRow row in dbDataTableIds.Rows)
                        {
                            string colDeviceId = SQLiteDatabase.GetStringFromDataRow(row, "id");
                            // Default label, e.g. 'Android 14', used unless one of the rules below
                            // changes it.
                            string entryText = colOperatingSystem + " " + colOperatingSystemVersion;

                            //double entry check
                            if (colOperatingSystemVersion.StartsWith(colOperatingSystem))
                            {
                                entryText = colOperatingSystemVersion;    
                            }
                            // ToUpper makes this test ignore case, so labels beginning with
                            // 'windows' or 'WINDOWS' are both shortened.
                            if (entryText.ToUpper().StartsWith("WINDOWS")) 
                            {
                                if (entryText.Contains("."))
                                {
                                    // Keeps the text before the first dot, e.g. 'Windows Server
                                    // 2019.1' becomes 'Windows Server 2019'.
                                    entryText = entryText.Substring(0, entryText.IndexOf('.'));
                                }
                            }

                            //first check the duplicate thing
                            if (!lDistinctIds.Contains(colDeviceId))
                            {//new distinct column data found

                                //add this new distinct column data then count this row
                                if (!dAboutOsFromDevicesTable.ContainsKey(entryText))
                                {
                                    // The first device with a given label starts that label's
                                    // count at 1. Labels from different pairs can become equal
                                    // after shortening: 'Windows 10.0.1' and 'Windows 10.0.2' both
                                    // give 'Windows 10' and then share one counter.
                                    dAboutOsFromDevicesTable.Add(entryText, 1);
                                }
                                else
                                {
                                    // A later device with the same label adds one to the existing
                                    // count.
                                    dAboutOsFromDevicesTable[entryText] += 1;
                                }
                                // The id is recorded after it is counted, so a later pair that
                                // lists the same device skips it. Each device therefore adds to
                                // exactly one label, the first one in sorted order.
                                lDistinctIds.Add(colDeviceId);

                            }
                        }
                    }

                }

            // Sorting rebuilds the dictionary from the keys in ascending order using the default
            // string comparer. With zero or one entry there is nothing to reorder.
            if (dAboutOsFromDevicesTable.Count > 1) //should be valid to sort
            {

                //Ascending sort operation
                dAboutOsFromDevicesTable = dAboutOsFromDevicesTable.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
            }

            return dAboutOsFromDevicesTable;
        }

        /// <summary>
        /// Counts virtual machines per distinct operatingsystem value, with no version trimming or
        /// label rules, running one count query per distinct value.
        /// </summary>
        public static Dictionary<string, int> GetAzureVirtualMachinesOsAndCounts(AzureData azureData)
        {
            Dictionary<string,int> dAboutOsFromVirtualMachinesTable = new Dictionary<string, int>();
            
                if (azureData != null)
                {
                    List<string> lOsAndVersionCombinations = new List<string>();
                    bool bUniqueOsAndVersions = true;

                    DataTable dbDataTableDistinctOsAndVersion = new DataTable();
                    azureData.db.GetDataTable("select distinct operatingsystem from azurevirtualmachine",ref dbDataTableDistinctOsAndVersion);

                    foreach (DataRow row in dbDataTableDistinctOsAndVersion.Rows)
                    {
                        string colOperatingSystem = SQLiteDatabase.GetStringFromDataRow(row, "operatingsystem");
                        lOsAndVersionCombinations.Add(colOperatingSystem);
                    }

                    //check for duplicate data here then grab counts
                    foreach (string sOsAndVersionCombination in lOsAndVersionCombinations)
                    {
                        string colOperatingSystem = sOsAndVersionCombination;

                        DataTable dbDataTableCount = new DataTable();
                        // A count(*) with an exact match on the escaped system name. The query
                        // returns one row, so Add runs once per distinct system.
                        azureData.db.GetDataTable("select count(*) from azurevirtualmachine where operatingsystem = '" + EscapeSqlLiteral(colOperatingSystem) + "'", ref dbDataTableCount);

                        foreach (DataRow row in dbDataTableCount.Rows)
                        {
                            // Used as returned, without the -1 check, so whatever
                            // GetIntFromDataRow yields becomes that system's count.
                            int count = SQLiteDatabase.GetIntFromDataRow(row, 0);                            

                            //count the rows that just matched the query
                            dAboutOsFromVirtualMachinesTable.Add(colOperatingSystem, count);

                        }
                    }

                }

            // Same ascending key sort as the device version, skipped when there are fewer than two
            // systems.
            if (dAboutOsFromVirtualMachinesTable.Count > 1) //should be valid to sort
            {

                //Ascending sort operation
                dAboutOsFromVirtualMachinesTable = dAboutOsFromVirtualMachinesTable.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
            }

            return dAboutOsFromVirtualMachinesTable;
        }

        /// <summary>
        /// Eight titles using the same localization keys, S503 to S510, as the H1 headings that the
        /// AzureAdDocx* writers add. They come in the same order that
        /// AzureAdDocxInfrastructureSectionsModernizedNonmodernizedSupported writes those headings.
        /// </summary>
        public static List<string> GetAzureInfrastructureSectionTitles()
        {
            List<string> sectionTitles = new List<string>();

            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S503", "Azure Subscriptions"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S504", "Azure Resource Groups"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S505", "Azure Load Balancers"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S506", "Azure Virtual Machines"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S507", "Azure App Services"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S508", "Azure SQL Servers"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S509", "Azure Databases"));
            sectionTitles.Add(IL8NHelper._getstring("Full Detail Report", "S510", "Azure Cloud Services"));

            return sectionTitles;
        }

        /// <summary>
        /// Writes the Subscriptions section: two empty paragraphs, a numbered H1, and one
        /// four-column table. The table and the not-available text are both passed to
        /// OutputTableOrNotAvailableMessageMultiOrSingle.
        /// </summary>
        public static void AzureAdDocxSubscriptions(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzAzSubTitle = IL8NHelper._getstring("Full Detail Report", "S503", "Azure Subscriptions");
            string AzAzSubText = "";
            string AzAzSubTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S529", "Azure Subscription Data is not available.");

            //Azure Subscriptions
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // The heading is NumDots(count, -1, -1) followed by the localized title. count is
            // passed by value here, so this call cannot change it.
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzAzSubTitle, bookmarkidAndTargetDict, pcm);
            // This table object is replaced a few lines below by the one the table builder
            // returns; only the headers and rows decide its content.
            Table AzAzSubTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            List<KeyValuePair<string, int>> AzAzSubTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S533", "Display Name"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 25),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S535", "State"), 25)
            };
            // true drops Id and EntityType, so each row has exactly the four cells these headers
            // expect.
            List<List<string>> AzAzSubTableRow1AndDataRowsOfList = GetAzureSubscriptionData(azureData, true);
            
            // ReportModernizationEnabled chooses between two table builders that receive the same
            // headers and rows.
            AzAzSubTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzAzSubTableHeadersAndPercentWidths, AzAzSubTableRow1AndDataRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzAzSubTableHeadersAndPercentWidths, AzAzSubTableRow1AndDataRowsOfList);

            // count is passed by ref, so any change the output helper makes carries over to the
            // next section.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzAzSubTitle, bookmarkidAndTargetDict, ref count, AzAzSubText, AzAzSubTable, AzAzSubTextIsNotAvailablePeriod, pcm);
        }
        
        /// <summary>
        /// Writes one Subscription subsection per entry of the subscription map, each a two-column
        /// Name/Location table of that subscription's resource groups. When no subscription has
        /// resource groups, it writes a single not-available message instead.
        /// </summary>
        public static void AzureAdDocxResourceGroups(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData, Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict)
        {
            string AzRgTitle = IL8NHelper._getstring("Full Detail Report", "S504", "Azure Resource Groups");
            string AzRgTxtIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S536", "Azure Resource Group Data is not available.");

            //Azure Resource Groups
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzRgTitle, bookmarkidAndTargetDict, pcm);
            Dictionary<string /*Subscription ID*/,List<List<string>>> AzRgSubIdRowsOfList = new Dictionary<string,List<List<string>>>();

            // Set once any subscription has rows. While it is set, a subscription with no rows
            // still gets its own subsection, with an empty table.
            bool bAtLeastOneNonEmptyTable = false;
            foreach (KeyValuePair<string, AzureSubscription> kvpKeyValue in azureSubscriptionIdsAndAzureSubscriptionsDict)
	        {
		        string subId = kvpKeyValue.Key;

                // These rows are used for the emptiness test and stored in the map; the table
                // below queries the database again.
                List<List<string>> AzRgRowsOfList = GetAzureResourceGroupDataDocxBySubscriptionId(azureData, subId);

                if (AzRgRowsOfList.Count > 0)
                {
                    bAtLeastOneNonEmptyTable = true;
                }

                // The keys come from a dictionary, so they are already unique; the guard only
                // protects Add.
                if (!AzRgSubIdRowsOfList.ContainsKey(subId))
                {
                    AzRgSubIdRowsOfList.Add(subId, AzRgRowsOfList);
                }
	        }
            
            if (bAtLeastOneNonEmptyTable)
	        {
                string sSubColLabel = IL8NHelper._getstring("Full Detail Report", "S586", "Subscription:");
                string sNameColLabel = IL8NHelper._getstring("Full Detail Report", "S537", "Name");
                string sLocationColLabel = IL8NHelper._getstring("Full Detail Report", "S539", "Location");

                foreach (KeyValuePair<string, List<List<string>>> kvpKeyValue in AzRgSubIdRowsOfList)
    	        {
    		        string subId = kvpKeyValue.Key;

                    // This lookup always finds the key, because subId came from the keys of this
                    // same map.
                    string subDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[subId].DisplayName;
                    
                    // For example, 'Subscription: Production' when the localized label is
                    // 'Subscription:' and the display name is Production.
                    string title = sSubColLabel+" "+subDisplayName;

                    Table AzRgTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    List<KeyValuePair<string, int>> AzRgTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(sNameColLabel, 50),
                        new KeyValuePair<string, int>(sLocationColLabel, 50)
                    };

                    //Azure Resource Groups
                    List<List<string>> AzRgTableRowsOfList = GetAzureResourceGroupDataDocxBySubscriptionId(azureData, subId);
                    
                    // Built from a second query with the same filter, so it holds the same rows
                    // that set the flag above.
                    AzRgTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzRgTableHeadersAndPercentWidths, AzRgTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzRgTableHeadersAndPercentWidths, AzRgTableRowsOfList);
        
                    // Passes the title and table to the chunking helper with no body text (null)
                    // and false; count is updated by ref.
                    OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, title, bookmarkidAndTargetDict, ref count, (string)null, AzRgTable, false);
	            }
            }
            else
	        {
                // Reached only when every subscription returned zero rows, or when the
                // subscription map is empty.
                MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, AzRgTitle, bookmarkidAndTargetDict, ref count, AzRgTxtIsNotAvailablePeriod, pcm);
	        }
        }
        
        /// <summary>
        /// Writes one subsection per resource group that has load balancers, titled
        /// 'Subscription/Resource Group: &lt;subscription name&gt;/&lt;group name&gt;'. Each
        /// resource group id must be a key of the resource group map, and its subscription id a key
        /// of the subscription map. Both are indexed directly, so a missing key throws
        /// KeyNotFoundException.
        /// </summary>
        public static void AzureAdDocxLoadBalancers(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData, Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict, Dictionary<string, string> resourceGroupIdsAndDisplayNamesDict)
        {
            string AzLbTitle = IL8NHelper._getstring("Full Detail Report", "S505", "Azure Load Balancers");
            string AzLbTxtIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S540", "Azure Load Balancer Data is not available.");

            //Azure Load Balancers
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzLbTitle, bookmarkidAndTargetDict, pcm);
            // Its keys decide the subsections, so only resource groups that have load balancers
            // appear.
            Dictionary<string /*Resource Group ID*/, string /*subscription ID*/> AzLbRgSubIds = GetAzureLoadBalancerResourceGroupIdsSubscriptionIdsDict(azureData);
            Dictionary<string /*Resource Group ID*/,List<List<string>>> AzRgSubIdRowsOfList = new Dictionary<string,List<List<string>>>();
            bool bAtLeastOneNonEmptyTable = false;
            foreach (KeyValuePair<string,string> kvpKeyValue in AzLbRgSubIds)
	        {
		        string subId = kvpKeyValue.Value;
                string resourceGroupId = kvpKeyValue.Key;

                // Rows are fetched once here and reused for the table, unlike in the resource
                // group section.
                List<List<string>> AzLbRowsOfList = GetAzureLoadBalancerDataDocxByResourceGroupIdSubscriptionId(azureData, resourceGroupId, subId);

                if (AzLbRowsOfList.Count > 0)
                {
                    bAtLeastOneNonEmptyTable = true;
                }

                // The keys come from AzLbRgSubIds, so they are already unique; the guard only
                // protects Add.
                if (!AzRgSubIdRowsOfList.ContainsKey(resourceGroupId))
                {
                    AzRgSubIdRowsOfList.Add(resourceGroupId, AzLbRowsOfList);
                }
	        }
            if (bAtLeastOneNonEmptyTable)
	        {
                string sSubColLabel = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:");
                string sNameColLabel = IL8NHelper._getstring("Full Detail Report", "S537", "Name");
                string sTypeColLabel = IL8NHelper._getstring("Full Detail Report", "S538", "Type");
                string sLocationColLabel = IL8NHelper._getstring("Full Detail Report", "S539", "Location");
                string sPublicIpAddressColLabel = IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address");
                string sLoadBalancingRuleColLabel = IL8NHelper._getstring("Full Detail Report", "S542", "Load Balancing Rule");
                string sHealthProbeColLabel = IL8NHelper._getstring("Full Detail Report", "S543", "Health Probe");
                string sInboundNatRulesColLabel = IL8NHelper._getstring("Full Detail Report", "S544", "Inbound NAT Rules");
                string sBackendAddressPoolsColLabel = IL8NHelper._getstring("Full Detail Report", "S545", "Backend Address Pools");

                foreach (KeyValuePair<string, List<List<string>>> kvpKeyValue in AzRgSubIdRowsOfList)
    	        {
                    string resourceGroupId = kvpKeyValue.Key;

    		        // The subscription id is read back from the same pair map used for the query,
    		        // so the title matches the rows shown.
    		        string subId = AzLbRgSubIds[resourceGroupId];

                    string subDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[subId].DisplayName;
                    // Names come from azureresourcegroup, so a load balancer's resource group must
                    // have a row there.
                    string resourceGroupDisplayName = resourceGroupIdsAndDisplayNamesDict[resourceGroupId];

                    // For example, 'Subscription/Resource Group: Production/web-rg'.
                    string title = sSubColLabel+" "+subDisplayName+"/"+resourceGroupDisplayName;
		                    
		            Table AzLbTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    // The eight widths, 13+13+12+13+13+12+12+12, add up to 100%, one per cell of
                    // the load balancer rows.
                    List<KeyValuePair<string, int>> AzLbTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(sNameColLabel, 13),
                        new KeyValuePair<string, int>(sTypeColLabel, 13),
                        new KeyValuePair<string, int>(sLocationColLabel, 12),
                        new KeyValuePair<string, int>(sPublicIpAddressColLabel, 13),
                        new KeyValuePair<string, int>(sLoadBalancingRuleColLabel, 13),
                        new KeyValuePair<string, int>(sHealthProbeColLabel, 12),
                        new KeyValuePair<string, int>(sInboundNatRulesColLabel, 12),
                        new KeyValuePair<string, int>(sBackendAddressPoolsColLabel, 12)
                    };
                    //Azure Load Balancers                   
                    List<List<string>> AzLbTableRowsOfList = AzRgSubIdRowsOfList[resourceGroupId];
                    // Uses the rows stored during the first pass instead of querying again.
                    AzLbTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzLbTableHeadersAndPercentWidths, AzLbTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzLbTableHeadersAndPercentWidths, AzLbTableRowsOfList);
        
                    OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, title, bookmarkidAndTargetDict, ref count, (string)null, AzLbTable, false);
	            }
            }
            else
	        {
                MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, AzLbTitle, bookmarkidAndTargetDict, ref count, AzLbTxtIsNotAvailablePeriod, pcm);
	        }
        }

        /// <summary>
        /// Same structure as the load balancer section, over azurevirtualmachine, with ten equal
        /// columns. Resource group names come from the azureresourcegroup map, and the same
        /// direct-indexing rule applies to both maps.
        /// </summary>
        public static void AzureAdDocxVirtualMachines(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData, Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict, Dictionary<string, string> resourceGroupIdsAndDisplayNamesDict)
        {
            string AzVmTitle = IL8NHelper._getstring("Full Detail Report", "S506", "Azure Virtual Machines");
            string AzVmTxtIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S549", "Azure Virtual Machine Data is not available.");

            //Azure Virtual Machines
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzVmTitle, bookmarkidAndTargetDict, pcm);
            // Its keys decide the subsections, so only resource groups that contain virtual
            // machines are listed.
            Dictionary<string /*Resource Group ID*/, string /*subscription ID*/> AzVmRgSubIds = GetAzureVirtualMachinesResourceGroupIdsSubscriptionIdsDict(azureData);
            Dictionary<string /*Resource Group ID*/,List<List<string>>> AzRgSubIdRowsOfList = new Dictionary<string,List<List<string>>>();
            bool bAtLeastOneNonEmptyTable = false;
            foreach (KeyValuePair<string,string> kvpKeyValue in AzVmRgSubIds)
	        {
		        string subId = kvpKeyValue.Value;
                string resourceGroupId = kvpKeyValue.Key;

                List<List<string>> AzVmRowsOfList = GetAzureVirtualMachineDataDocxByResourceGroupIdSubscriptionId(azureData, resourceGroupId, subId);

                if (AzVmRowsOfList.Count > 0)
                {
                    bAtLeastOneNonEmptyTable = true;
                }

                if (!AzRgSubIdRowsOfList.ContainsKey(resourceGroupId))
                {
                    AzRgSubIdRowsOfList.Add(resourceGroupId, AzVmRowsOfList);
                }
	        }
            if (bAtLeastOneNonEmptyTable)
	        {
                string sSubColLabel = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:");
                string sComputerNameColLabel = IL8NHelper._getstring("Full Detail Report", "S550", "Computer Name");
                string sLocationColLabel = IL8NHelper._getstring("Full Detail Report", "S539", "Location");
                string sStatusColLabel = IL8NHelper._getstring("Full Detail Report", "S551", "Status");
                string sOsTypeColLabel = IL8NHelper._getstring("Full Detail Report", "S552", "OS Type");
                string sOperatingSystemColLabel = IL8NHelper._getstring("Full Detail Report", "S553", "Operating System");
                string sVcpuColLabel = IL8NHelper._getstring("Full Detail Report", "S554", "vCPU");
                string sRamColLabel = IL8NHelper._getstring("Full Detail Report", "S555", "RAM");
                string sHostGroupColLabel = IL8NHelper._getstring("Full Detail Report", "S556", "Host Group");
                string sHostColLabel = IL8NHelper._getstring("Full Detail Report", "S557", "Host");
                string sPublicIpAddressColLabel = IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address");

                foreach (KeyValuePair<string, List<List<string>>> kvpKeyValue in AzRgSubIdRowsOfList)
    	        {
                    string resourceGroupId = kvpKeyValue.Key;

    		        // Read back from the pair map, so it is the subscription id used in the row
    		        // query.
    		        string subId = AzVmRgSubIds[resourceGroupId];

                    string subDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[subId].DisplayName;
                    string resourceGroupDisplayName = resourceGroupIdsAndDisplayNamesDict[resourceGroupId];

                    string title = sSubColLabel+" "+subDisplayName+"/"+resourceGroupDisplayName;
		                    
		            Table AzVmTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    // Ten columns at 10% each, matching the ten cells per row.
                    List<KeyValuePair<string, int>> AzVmTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(sComputerNameColLabel, 10),
                        new KeyValuePair<string, int>(sLocationColLabel, 10),
                        new KeyValuePair<string, int>(sStatusColLabel, 10),
                        new KeyValuePair<string, int>(sOsTypeColLabel, 10),
                        new KeyValuePair<string, int>(sOperatingSystemColLabel, 10),
                        new KeyValuePair<string, int>(sVcpuColLabel, 10),
                        new KeyValuePair<string, int>(sRamColLabel, 10),
                        new KeyValuePair<string, int>(sHostGroupColLabel, 10),
                        new KeyValuePair<string, int>(sHostColLabel, 10),
                        new KeyValuePair<string, int>(sPublicIpAddressColLabel, 10)
                    };
                    //Azure Virtual Machines
                    List<List<string>> AzVmTableRowsOfList = AzRgSubIdRowsOfList[resourceGroupId];
                    AzVmTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzVmTableHeadersAndPercentWidths, AzVmTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzVmTableHeadersAndPercentWidths, AzVmTableRowsOfList);
        
                    OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, title, bookmarkidAndTargetDict, ref count, (string)null, AzVmTable, false);
                    // Subtracts one from count after each subsection. Together with the single
                    // addition after the loop, n subsections change count by 1 − n on top of
                    // whatever the helper does; for example, three subsections give −2.
                    count = count - 1;
	            }
                // Runs once after all subsections, and only in the branch that wrote tables.
                count = count + 1;
            }
            else
	        {
                MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, AzVmTitle, bookmarkidAndTargetDict, ref count, AzVmTxtIsNotAvailablePeriod, pcm);
	        }
        }
        
        /// <summary>
        /// Same layout as the load balancer section, over azureappservice, with titles built from
        /// the app-service name map. Both maps come from the same table, so the name lookup finds
        /// every resource group id used here.
        /// </summary>
        public static void AzureAdDocxAppServices(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData, Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict, Dictionary<string, string> azureAppServiceResourceGroupIdsAndDisplayNamesDict)
        {
            string AzAsTitle = IL8NHelper._getstring("Full Detail Report", "S507", "Azure App Services");
            string AzAsText = "";
            string AzAsTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S558", "Azure App Service Data is not available.");

            //Azure App Services
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzAsTitle, bookmarkidAndTargetDict, pcm);
            // Its keys decide the subsections, so only resource groups that contain app services
            // are listed.
            Dictionary<string /*Resource Group ID*/, string /*subscription ID*/> AzAsRgSubIds = GetAzureAppServicesResourceGroupIdsSubscriptionIdsDict(azureData);

            Dictionary<string /*Resource Group ID*/,List<List<string>>> AzRgSubIdRowsOfList = new Dictionary<string,List<List<string>>>();
            bool bAtLeastOneNonEmptyTable = false;
            foreach (KeyValuePair<string,string> kvpKeyValue in AzAsRgSubIds)
	        {
		        string subId = kvpKeyValue.Value;
                string resourceGroupId = kvpKeyValue.Key;

                List<List<string>> AzAsRowsOfList = GetAzureAppServiceDataDocxByResourceGroupSubscriptionId(azureData, resourceGroupId, subId);

                if (AzAsRowsOfList.Count > 0)
                {
                    bAtLeastOneNonEmptyTable = true;
                }

                if (!AzRgSubIdRowsOfList.ContainsKey(resourceGroupId))
                {
                    AzRgSubIdRowsOfList.Add(resourceGroupId, AzAsRowsOfList);
                }
	        }
            if (bAtLeastOneNonEmptyTable)
	        {
                string sSubColLabel = IL8NHelper._getstring("Full Detail Report", "S587", "Subscription/Resource Group:");
                string sNameColLabel = IL8NHelper._getstring("Full Detail Report", "S537", "Name");
                string sTypeColLabel = IL8NHelper._getstring("Full Detail Report", "S538", "Type");
                string sLocationColLabel = IL8NHelper._getstring("Full Detail Report", "S539", "Location");
                string sFtpHostNameColLabel = IL8NHelper._getstring("Full Detail Report", "S559", "FTP Host Name");
                string sFtpUsernameColLabel = IL8NHelper._getstring("Full Detail Report", "S560", "FTP Username");
                string sFtpsHostNameColLabel = IL8NHelper._getstring("Full Detail Report", "S561", "FTPS Host Name");
                string sHostNameColLabel = IL8NHelper._getstring("Full Detail Report", "S562", "Host Name");
                string sStatusColLabel = IL8NHelper._getstring("Full Detail Report", "S551", "Status");

                foreach (KeyValuePair<string, List<List<string>>> kvpKeyValue in AzRgSubIdRowsOfList)
    	        {
                    string resourceGroupId = kvpKeyValue.Key;

    		        string subId = AzAsRgSubIds[resourceGroupId];

                    string subDisplayName = azureSubscriptionIdsAndAzureSubscriptionsDict[subId].DisplayName;
                    // Uses the app-service-derived map, not azureresourcegroup, so a name is found
                    // even for a resource group that has no row in azureresourcegroup.
                    string resourceGroupDisplayName = azureAppServiceResourceGroupIdsAndDisplayNamesDict[resourceGroupId];

                    string title = sSubColLabel+" "+subDisplayName+"/"+resourceGroupDisplayName;
		                    
		            Table AzAsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    // Four columns at 13% and four at 12% add up to 100%, one per cell of the app
                    // service rows.
                    List<KeyValuePair<string, int>> AzAsTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(sNameColLabel, 13),
                        new KeyValuePair<string, int>(sTypeColLabel, 13),
                        new KeyValuePair<string, int>(sLocationColLabel, 13),
                        new KeyValuePair<string, int>(sFtpHostNameColLabel, 13),
                        new KeyValuePair<string, int>(sFtpUsernameColLabel, 12),
                        new KeyValuePair<string, int>(sFtpsHostNameColLabel, 12),
                        new KeyValuePair<string, int>(sHostNameColLabel, 12),
                        new KeyValuePair<string, int>(sStatusColLabel, 12)
                    };
                    //Azure App Services
                    List<List<string>> AzAsTableRowsOfList = AzRgSubIdRowsOfList[resourceGroupId];
                    AzAsTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzAsTableHeadersAndPercentWidths, AzAsTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzAsTableHeadersAndPercentWidths, AzAsTableRowsOfList);
        
                    OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, title, bookmarkidAndTargetDict, ref count, (string)null, AzAsTable, false);
	            }
            }
            else
	        {
                MicrosoftCloudReportHelperNA.OutputNotAvailableMessage(ref doc, AzAsTitle, bookmarkidAndTargetDict, ref count, AzAsTextIsNotAvailablePeriod, pcm);
	        }
            // Unlike the virtual machine section, this subtraction applies once, whether tables or
            // the not-available message were written.
            count = count - 1;
        }
        
        /// <summary>
        /// Writes the Cloud Service Slots table without the empty paragraphs and AddH1 heading that
        /// the other sections add. The title goes to the output helper together with a
        /// fifteen-column table of all slots.
        /// </summary>
        public static void AzureAdDocxCloudServiceSlots(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzCssTitle = IL8NHelper._getstring("Full Detail Report", "S527", "Azure Cloud Service Slots");
            string AzCssText = "";
            string AzCssTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S563", "Azure Cloud Service Slot Data is not available.");

            //Azure Cloud Service Slot
            Table AzCssTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Five columns at 6% and ten at 7% add up to 100%, matching the fifteen cells per slot
            // row.
            List<KeyValuePair<string, int>> AzCssTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S564", "Deployment Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S565", "Deployment Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S566", "Uri"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S567", "Cloud Service Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 7)
            };
            List<List<string>> AzCssTableRowsOfList = GetAzureCloudServiceSlotData(azureData);
            AzCssTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzCssTableHeadersAndPercentWidths, AzCssTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzCssTableHeadersAndPercentWidths, AzCssTableRowsOfList);
            // Sets the header text size for this wide table; the value differs per table, with 13
            // here and 14 or 15 elsewhere.
            OfficeWordAPIUtil.TableHeadersTextSize(AzCssTable,13);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzCssTitle, bookmarkidAndTargetDict, ref count, AzCssText, AzCssTable, AzCssTextIsNotAvailablePeriod, pcm);
            // Subtracts one from count after the output helper has run.
            count = count - 1;
        }
        
        /// <summary>
        /// Same pattern as the slots section: no AddH1 heading of its own, and a fourteen-column
        /// table of every cloud service role.
        /// </summary>
        public static void AzureAdDocxCloudServiceRoles(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzCsrTitle = IL8NHelper._getstring("Full Detail Report", "S526", "Azure Cloud Service Roles");
            string AzCsrText = "";
            string AzCsrTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S568", "Azure Cloud Service Role Data is not available.");

            //Azure Cloud Service Role
            Table AzCsrTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Twelve columns at 7% plus the two subscription columns at 8% add up to 100%.
            List<KeyValuePair<string, int>> AzCsrTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S569", "Deployment Label"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S541", "Public IP Address"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S567", "Cloud Service Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S570", "Slot Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8)
            };
            List<List<string>> AzCsrTableRowsOfList = GetAzureCloudServiceRoleData(azureData);
            AzCsrTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzCsrTableHeadersAndPercentWidths, AzCsrTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzCsrTableHeadersAndPercentWidths, AzCsrTableRowsOfList);
            // Header size 14 for this fourteen-column table.
            OfficeWordAPIUtil.TableHeadersTextSize(AzCsrTable, 14);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzCsrTitle, bookmarkidAndTargetDict, ref count, AzCsrText, AzCsrTable, AzCsrTextIsNotAvailablePeriod, pcm);
            // Another subtraction; the caller adds one back before the SQL Servers section.
            count = count - 1;
        }

        /// <summary>
        /// A heading plus one table of every SQL server across all subscriptions, not split by
        /// resource group.
        /// </summary>
        public static void AzureAdDocxSqlServers(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzSsTitle = IL8NHelper._getstring("Full Detail Report", "S508", "Azure SQL Servers");
            string AzSsText = "";
            string AzSsTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S571", "Azure SQL Server Data is not available.");

            //Azure SQL Servers
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzSsTitle, bookmarkidAndTargetDict, pcm);
            Table AzSsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // One 6% column, ten 7% columns and three 8% columns add up to 100%, with Subscription
            // Display Name placed before Subscription Id to match the row order.
            List<KeyValuePair<string, int>> AzSsTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S535", "State"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S572", "Active Directory Admin Login"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S573", "Administrator Login"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S574", "Version"), 7)
            };
            List<List<string>> AzSsTableRowsOfList = GetAzureSQLServerData(azureData);
            AzSsTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzSsTableHeadersAndPercentWidths, AzSsTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzSsTableHeadersAndPercentWidths, AzSsTableRowsOfList);
            // Header size 13 for this fourteen-column table.
            OfficeWordAPIUtil.TableHeadersTextSize(AzSsTable,13);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzSsTitle, bookmarkidAndTargetDict, ref count, AzSsText, AzSsTable, AzSsTextIsNotAvailablePeriod, pcm);
        }

        /// <summary>
        /// A heading plus one table of every Azure database, not split by server or resource group.
        /// </summary>
        public static void AzureAdDocxDatabases(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzSdTitle = IL8NHelper._getstring("Full Detail Report", "S509", "Azure Databases");
            string AzSdText = "";
            string AzSdTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S575", "Azure Database Data is not available.");

            //Azure Databases
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzSdTitle, bookmarkidAndTargetDict, pcm);
            Table AzSdTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Twelve 7% columns plus two 8% subscription columns add up to 100%.
            List<KeyValuePair<string, int>> AzSdTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S576", "SQL Server Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S577", "Elastic Pool Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S578", "Restore Point"), 7)
            };
            List<List<string>> AzSdTableRowsOfList = GetAzureDatabaseData(azureData);
            AzSdTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzSdTableHeadersAndPercentWidths, AzSdTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzSdTableHeadersAndPercentWidths, AzSdTableRowsOfList);
            OfficeWordAPIUtil.TableHeadersTextSize(AzSdTable,15);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzSdTitle, bookmarkidAndTargetDict, ref count, AzSdText, AzSdTable, AzSdTextIsNotAvailablePeriod, pcm);
        }

        /// <summary>
        /// A heading plus one table of every cloud service, with its host name, label, provisioning
        /// state and status.
        /// </summary>
        public static void AzureAdDocxCloudServices(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            string AzSdTitle = IL8NHelper._getstring("Full Detail Report", "S510", "Azure Cloud Services");
            string AzSdText = "";
            string AzSdTextIsNotAvailablePeriod = IL8NHelper._getstring("Full Detail Report", "S579", "Azure Cloud Service Data is not available.");

            //Azure Cloud Services
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddH1(doc, NetworkLargeFullDetail2.NumDots(count, -1, -1) + AzSdTitle, bookmarkidAndTargetDict, pcm);
            Table AzSdTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // One 6% column, ten 7% columns and three 8% columns add up to 100%.
            List<KeyValuePair<string, int>> AzSdTableHeadersAndPercentWidths = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S530", "Id"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S532", "Entity Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S537", "Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S538", "Type"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S539", "Location"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S534", "Unique Key"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S562", "Host Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S580", "Label"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S581", "Provisioning State"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S551", "Status"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S546", "Resource Group Id"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S547", "Resource Group Name"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S531", "Subscription Id"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring("Full Detail Report", "S548", "Subscription Display Name"), 8)
            };
            List<List<string>> AzSdTableRowsOfList = GetAzureCloudServiceData(azureData);
            AzSdTable = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(AzSdTableHeadersAndPercentWidths, AzSdTableRowsOfList) : MicrosoftCloudReportHelperNA.GetFastTable(AzSdTableHeadersAndPercentWidths, AzSdTableRowsOfList);
            OfficeWordAPIUtil.TableHeadersTextSize(AzSdTable,14);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, AzSdTitle, bookmarkidAndTargetDict, ref count, AzSdText, AzSdTable, AzSdTextIsNotAvailablePeriod, pcm);
        }


        /// <summary>
        /// Writes the Azure infrastructure part of the report in a fixed order; nothing is written
        /// when azureData is null. The lookup maps are built once and shared, so every section that
        /// needs them sees the same names.
        /// </summary>
        public static void AzureAdDocxInfrastructureSectionsModernizedNonmodernizedSupported(ref WordDocument doc, IReportStyle reportStyle, PageChunkManager pcm, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, AzureData azureData)
        {
            if (azureData != null)
            {
                // Subscriptions come first and do not need the lookup maps.
                AzureAdDocxSubscriptions(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);

                // Keyed by subscription id. Every subscription id referenced by a load balancer,
                // virtual machine or app service must be a key here, because those sections index
                // it directly.
                Dictionary<string, AzureSubscription> azureSubscriptionIdsAndAzureSubscriptionsDict = AzureSubscription.GetAzureSubscriptionIdsAndAzureSubscriptionsDict(azureData);
                // Names from azureresourcegroup, used by the load balancer and virtual machine
                // sections.
                Dictionary<string, string> resourceGroupIdsAndDisplayNamesDict = MicrosoftAzureReportHelperNA.GetAzureResourceGroupIdsAndDisplayNamesDict(azureData);
                // Names taken from azureappservice itself, used only by the App Services section.
                Dictionary<string, string> azureAppServiceResourceGroupIdsAndDisplayNamesDict = MicrosoftAzureReportHelperNA.GetAzureAppServiceResourceGroupIdsAndDisplayNamesDict(azureData);

                AzureAdDocxResourceGroups(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData, azureSubscriptionIdsAndAzureSubscriptionsDict);
                AzureAdDocxLoadBalancers(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData, azureSubscriptionIdsAndAzureSubscriptionsDict, resourceGroupIdsAndDisplayNamesDict);
                AzureAdDocxVirtualMachines(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData, azureSubscriptionIdsAndAzureSubscriptionsDict, resourceGroupIdsAndDisplayNamesDict);
                AzureAdDocxAppServices(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData, azureSubscriptionIdsAndAzureSubscriptionsDict, azureAppServiceResourceGroupIdsAndDisplayNamesDict);
                // The slots and roles sections each subtract one from count after writing.
                AzureAdDocxCloudServiceSlots(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);
                AzureAdDocxCloudServiceRoles(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);
                // Adds one back before the SQL Servers heading is numbered.
                count = count + 1;
                AzureAdDocxSqlServers(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);
                AzureAdDocxDatabases(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);
                AzureAdDocxCloudServices(ref doc, reportStyle, pcm, bookmarkidAndTargetDict, ref count, azureData);
                // Adds one after the last section, so the caller's next section is numbered from
                // the updated value.
                count = count + 1;
            }
        }
    }
}
