/*
 * Opens an assessment SQLite database from a file path, a byte array or a stream, and reads its
 * collection details into public fields such as culture, guid, protocol and runDate. The
 * byte-array route copies the database into an in-memory connection and deletes its temporary
 * file. The stream route writes a temporary file and opens it from disk, the same way the path
 * constructor does. Initialize runs only when the database opens without an error string, and
 * every query in these methods goes through db. The other methods turn collectionDetails run
 * options, table counts and MBSA output into flags and into the ordered list of discovery tasks
 * that reports show.
 */
using Independentsoft.Office.OpenPackagingConventions;
using Ionic.Zip;
using MindFusion.Diagramming.Export;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports;
using NetworkAssessment.Survey;
using NetworkAssessment.SQLite.Data.Helpers;
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Wrappers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Obvenia = NetworkAssessment.Obvenia;

using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.Obvenia;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        #region Field Setup

        /// <summary>
        /// The db setter rebuilds this on every assignment. The internal constructor sets it
        /// directly, without a db.
        /// </summary>
        private ISQLiteDatabaseHelper _databaseHelper;
        private SQLiteDatabase _db;
        public SQLiteDatabase db
        {
            get => _db;
            set
            {
                // The helper is built from the incoming value before the field is stored, so any
                // assignment to db replaces the earlier helper, including one passed to the
                // internal constructor.
                _databaseHelper = new SQLiteDatabaseHelper(value, new ReportLoggerWrapper());
                _db = value;
            }
        }

        private ISQLiteDatabase _queryDatabase;
        /// <summary>
        /// Uses _db when no separate query database was injected through the internal constructor.
        /// </summary>
        private ISQLiteDatabase QueryDatabase => _queryDatabase ?? _db;

        public OpenVasBuilder OpenVasBuilder { get; set; }
        public string TemporaryDirectory { get; set; }
        public string DatabaseFile { get; set; }
        

        private readonly IComputerCacheHelper _computerCacheHelper = new ComputerCacheHelper(new ReportLoggerWrapper());
        public style.IReportStyle reportStyle = new style.DefaultIndependentSoftStyle();

        /// <summary>
        /// Initialize overwrites these defaults from collectionDetails. They keep these values when
        /// the database fails to open or a row is missing or unparsable, and runDate then stays at
        /// the construction time.
        /// </summary>
        public string culture = "en-US";
        public string guid = "";
        public int protocol = -1;
        public DateTime runDate = DateTime.Now;
        public bool onlySummary = false;
        public List<SqlDomain> domains = new List<SqlDomain>();
        public List<SqlDetectByServiceEntry> detectByServiceList = new List<SqlDetectByServiceEntry>();
        
        public string uploadSpeed = "";
        public string downloadSpeed = "";
        public string uploadSpeedMin = "";
        public string downloadSpeedMin = "";

        public int fullDiagramElementsCreate = 0;

        public List<ScanRecord> scanRecords = new List<ScanRecord>();
        public List<MapDevice> mapDevices = new List<MapDevice>();

        private string tempDbFilePath = null;

        public CloudData cloudData = null;
        public AzureData azureData = null;

        public List<Survey.Model.Survey> surveys = new List<Survey.Model.Survey>();

        private bool disposed = false;
        private Dictionary<int, List<SecurityCenter>> computerIdcacheAvListDict = new Dictionary<int, List<SecurityCenter>>();
        private Dictionary<int, List<SecurityCenter>> computerIdcacheAsListDict = new Dictionary<int, List<SecurityCenter>>();
        private Dictionary<int, List<SecurityCenter>> computerIdcacheFwListDict = new Dictionary<int, List<SecurityCenter>>();
        private Dictionary<int, List<SecurityCenter>> computerIdcacheBuListDict = new Dictionary<int, List<SecurityCenter>>();
        private Dictionary<string, SortedDictionary<string, int>> GetOperatingSystemCountsActiveOnlyEmptyStringDict = new Dictionary<string, SortedDictionary<string, int>>();
        private Dictionary<int, List<Computer>> GetComputerDetailsByDomainDomainIdDict = new Dictionary<int, List<Computer>>();
        private Dictionary<int, List<Computer>> GetComputerDetailsBySqlDomainAddNegativeComputersToWorkgroupDict = new Dictionary<int, List<Computer>>();
        private Dictionary<string, SortedDictionary<string, int>> GetOperatingSystemCountsEmptyStringDict = new Dictionary<string, SortedDictionary<string, int>>();
        private Dictionary<int, int> ComputerIdCriticalPatchCountDictionary = new Dictionary<int, int>();
        private string cacheHasDwidTable = "";
        private List<DarkWebNA.DarkWebOutput> DarkWebOutputs = null;
        private string cacheHasDarkWebForTelbevanNoSubscriptionCollectionDetailsTable = "";
        private string cacheHasObveniaUnifiedContinuityTable = "";
        private string cacheHasComputersTable = "";
        private SummaryInformation CacheSummaryInformation = null;
        private List<SqlDomain> domainsCache = null;
        private bool? cacheHasDarkWebForTelbevanTableNonErrorValues = null;
        private NewSummaryInformation CacheNewSummaryInfo = null;
        private Dictionary<string, MacAddressMap> macAddressMapping = new Dictionary<string, MacAddressMap>();
        private Dictionary<string, MacAddressMap2> macAddressMapping2 = new Dictionary<string, MacAddressMap2>();
        private List<Obvenia.ObveniaDevice> cachedObveniaDevices = null;
        private List<Obvenia.ObveniaAgent> cachedObveniaAgents = null;
        #endregion

        public const int GetActiveComputersForAllInt0 = 0;
        public const int GetActiveComputersForNonAdOnlyInt1 = 1;
        public const int GetActiveComputersForDomainOnlyInt2 = 2;
        public const string NO_DOMAIN_KEY = "No Domain";
        public const string OTHER_KEY = "Other";
        /// <summary>
        /// The exact pattern for RUNDATEFORMATTED values: four-digit year, two-digit month and day,
        /// then 24-hour time. Initialize parses with the thread culture, while the other run-date
        /// helpers use the invariant culture.
        /// </summary>
        public const string FORMAT_RUNDATEFORMATTED = "yyyy-MM-dd HH:mm:ss";

        public const int USER_BEHAVIOR_ANALYSIS_USER_LIMIT = 5000;

        public const bool DEBUG_GetDarkWebCompromisedUserLines_ADD_FAKE_TEST1_USER = false;

        private Dictionary<int, SortedDictionary<string, ServiceProduct>> scServiceProductsCache;
        private Dictionary<int, HashSet<string>> EncryptionServicesCache;
        private bool? hasMacTables = null;
        private List<Obvenia.SaasDomain> cachedObveniaSaasDomains;
        bool? hasTelbevanScansCache = null;
        

        #region SQLiteData setup/Clean up
        /// <summary>
        /// Opens the file directly. If Open reports an error, the instance is left uninitialised,
        /// with the default culture, guid, protocol and runDate and an empty domains list.
        /// </summary>
        public AssessmentData(string dbFile)
        {
            InitializeFromFile(dbFile);
        }

        private void InitializeFromFile(string dbFile)
        {
            DatabaseFile = dbFile;
            // Assigning through the property also builds _databaseHelper for this database.
            db = OpenDatabase(dbFile);

            string err = db.Open();
            // Open reports failure as a non-empty message, not an exception. In that case
            // Initialize is skipped and no domains are loaded.
            if (err != "")
                return;

            Initialize();
        }

        /// <summary>
        /// Leaves db and the helper unset. A caller must assign db before using any query method
        /// here, because each one dereferences db.
        /// </summary>
        public AssessmentData()
        {
            
        }

        /// <summary>
        /// Injects both dependencies without opening anything or calling Initialize. db stays null,
        /// and QueryDatabase resolves to the injected query database.
        /// </summary>
        internal AssessmentData(ISQLiteDatabase queryDatabase, ISQLiteDatabaseHelper databaseHelper)
        {
            _queryDatabase = queryDatabase;
            _databaseHelper = databaseHelper;
        }

        public AssessmentData(byte[] dbBytes, string tempWorkingDirectory)
        {
            InitializeFromBytes(dbBytes, tempWorkingDirectory);
        }

        /// <summary>
        /// Copies the stream to a temporary file and opens it from disk, as InitializeFromStream
        /// describes.
        /// </summary>
        public AssessmentData(Stream data, string tempWorkingDirectory, long lengthEstimate)
        {
            InitializeFromStream(data, tempWorkingDirectory);
        }

        /// <summary>
        /// Helper method to initialize the database from bytes. Using this method ensures that
        /// the database is opened in memory and not from disk after the temp file has been deleted.
        /// </summary>
        /// <param name="dbBytes"></param> A byte array containing the database file.
        /// <param name="tempWorkingDirectory"></param> An existing temporary directory where the database temporarily exists.
        private void InitializeFromBytes(byte[] dbBytes, string tempWorkingDirectory)
        {
            // All three checks run before any file is written, so a bad argument leaves nothing on
            // disk.
            if (dbBytes == null || dbBytes.Length == 0)
            {
                throw new Exception("Byte[] data is not initialized");
            }

            if (string.IsNullOrWhiteSpace(tempWorkingDirectory))
            {
                throw new Exception("Temp working directory is not initialized");
            }

            if (!Directory.Exists(tempWorkingDirectory))
            {
                throw new Exception("Directory does not exist: " + tempWorkingDirectory);
            }

            // A fresh GUID name keeps loads that share the same working directory from overwriting
            // each other's temporary file.
            var fileName = $"{Guid.NewGuid()}.s3db";
            var databaseFileName = Path.Combine(tempWorkingDirectory, fileName);

            try
            {
                File.WriteAllBytes(databaseFileName, dbBytes);
                // Two connection strings are prepared. The plain one is tried first, and the one
                // carrying dbpwd is used only after the plain backup throws.
                string connectionString = "Data Source=" + databaseFileName + ";";
                string connStringWithPassword = "Data Source=" + databaseFileName + ";Password=" + dbpwd;
                string memConnectionString = "Data Source=:memory:";

                var diskDb = new SQLiteConnection(connectionString);
                var memDb = new SQLiteConnection(memConnectionString);

                diskDb.Open();
                memDb.Open();
                try
                {
                    // Copies the whole main database into the in-memory main database in one step.
                    // A page count of -1 means all remaining pages, with no progress callback and
                    // no retry delay.
                    diskDb.BackupDatabase(memDb, "main", "main", -1, null, 0);
                }
                catch (Exception ex)
                {
                    // On failure, the plain connection is replaced by a password connection and
                    // the copy is retried once. If that also throws, the exception reaches the
                    // outer handler and the finally block still removes the temporary file.
                    diskDb.Close();
                    diskDb = new SQLiteConnection(connStringWithPassword);
                    diskDb.Open();
                    diskDb.BackupDatabase(memDb, "main", "main", -1, null, 0);
                    diskDb.Close();
                }
                diskDb.Dispose();
                // Once the copy is in memory, the disk file is no longer needed, so it is deleted
                // before the wrapper is made. From here on the data lives only in memDb.
                File.Delete(databaseFileName);

                // Wraps the in-memory connection that is already open. Assigning db also rebuilds
                // the helper.
                db = new SQLiteDatabase(memDb);
                var err = db.Open();

                if (err != "")
                    return;

                Initialize();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Covers the exception paths where the earlier delete was never reached. On
                // success the file is already gone and nothing happens here.
                if (File.Exists(databaseFileName))
                {
                    File.Delete(databaseFileName);
                }
            }
        }

        /// <summary>
        /// Helper method to initialize the database from a file stream. A temporary file will be
        /// created using the stream data and then this object will be initialized by the new
        /// temp file.
        /// </summary>
        /// <param name="dbStream"></param> A file stream that can be processed as a byte array.
        /// <param name="tempWorkingDirectory"></param> An existing temporary directory where the database temporarily exists.
        private void InitializeFromStream(Stream dbStream, string tempWorkingDirectory)
        {
            if (dbStream == null)
            {
                throw new Exception("Stream data is not initialized");
            }

            if (string.IsNullOrWhiteSpace(tempWorkingDirectory))
            {
                throw new Exception("Temp working directory is not initialized");
            }

            if (!Directory.Exists(tempWorkingDirectory))
            {
                throw new Exception("Directory does not exist: " + tempWorkingDirectory);
            }

            var fileName = $"{Guid.NewGuid()}.s3db";
            // The path is kept in a field because, unlike the byte-array route, the database stays
            // open on this file. This method does not delete it.
            tempDbFilePath = Path.Combine(tempWorkingDirectory, fileName);

            // The using block closes the file before it is opened as a database, so SQLite sees
            // the complete copy.
            using (var fileStream = new FileStream(tempDbFilePath, FileMode.Create, FileAccess.Write))
            {
                dbStream.CopyTo(fileStream);
            }

            // From here the flow matches the path constructor, including skipping Initialize when
            // Open fails.
            InitializeFromFile(tempDbFilePath);
        }

        /// <summary>
        /// Reads collectionDetails into culture, protocol, guid and runDate, then loads domains.
        /// The thread culture captured on entry is restored in finally, so any culture change made
        /// while reading ends with the call, even when a query throws.
        /// </summary>
        protected virtual void Initialize()
        {
            // Needed since we access database with tostring which returns a representation based on current culture
            CultureInfo defaultCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                db.ExecuteScalar("SELECT value from collectionDetails where UPPER(property) = 'CULTURE'", ref culture);
                // A missing or empty CULTURE value falls back to en-US before SetCulture runs.
                if (culture == "") culture = "en-US";
                SetCulture(); //Initial set culture

                string runDateFormatted = "";

                var dt = new DataTable();
                // UPPER on property makes the key match case-insensitive. One query fetches all
                // four keys, and the loop routes each row by its upper-cased name.
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where UPPER(property) = 'RUNDATE' OR UPPER(property) = 'RUNDATEFORMATTED' OR UPPER(property) = 'GUID' OR UPPER(property) = 'PROTOCOL'", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    string val = Convert.ToString(row[1]);
                    // Each row is parsed in its own try. A bad PROTOCOL value leaves protocol at
                    // -1 without stopping the GUID or run-date rows.
                    try
                    {
                        if (property.ToUpper() == "PROTOCOL")
                        {
                            this.protocol = Convert.ToInt32(val);
                        }
                        else if (property.ToUpper() == "GUID")
                        {
                            this.guid = val;
                        }
                        else if (property.ToUpper() == "RUNDATE")
                        {
                            this.runDate = NetworkAssessmentParser.ParseDate(val);
                        }
                        else if (property.ToUpper() == "RUNDATEFORMATTED")
                        {
                            // Only stored here. It is applied after the loop, so it takes
                            // precedence over RUNDATE whatever order the rows come back in.
                            runDateFormatted = val.Trim();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                try
                {
                    // Example: when both RUNDATE and RUNDATEFORMATTED rows exist, runDate first
                    // takes the parsed RUNDATE value and the exact-format parse then replaces it.
                    // If this parse throws, the RUNDATE value stays.
                    if (runDateFormatted != "")
                    {
                        //2021-03-23 13:58:23
                        var dtTemp = DateTime.ParseExact(runDateFormatted, FORMAT_RUNDATEFORMATTED, Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                        this.runDate = dtTemp;
                    }
                }
                catch
                {
                }

                // Runs last, after culture and run date are set.
                domains = GetDomains();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = defaultCulture;
            }
        }

        /// <summary>
        /// These three checks only test whether cloudData or azureData have been assigned. Nothing
        /// in this code loads them.
        /// </summary>
        public bool HasCloudData()
        {
            return this.cloudData != null;
        }

        public bool HasAzureData()
        {
            return this.azureData != null;
        }

        public bool HasCloudOrAzureData()
        {
            return this.cloudData != null || this.azureData != null;
        }

        /// <summary>
        /// Parses with the invariant culture and the exact format. success is false when parsing
        /// throws or when the result equals the default DateTime, so the default value is never
        /// reported as a real run date.
        /// </summary>
        public static DateTime GetRunDateFormattedUtcFromString(ref bool success, string runDateFormattedUtcString)
        {
            DateTime dt = new DateTime();
            try
            {
                var dtTemp = DateTime.ParseExact(runDateFormattedUtcString, FORMAT_RUNDATEFORMATTED, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                dt = dtTemp;
            }
            catch
            {
            }

            success = dt != new DateTime();
            return dt;
        }

        /// <summary>
        /// This gets the run date associated with the NDF or AZDF
        /// </summary>
        /// <returns></returns>
        public DateTime GetRunDateFormattedNdfAzdf()
        {
            // Starts at the default DateTime, which is returned when the row is missing or blank
            // or does not match FORMAT_RUNDATEFORMATTED.
            var dt = new DateTime();
            try
            {
                string runDateFormatted = "";

                var dt1 = new DataTable();
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where UPPER(property) = 'RUNDATEFORMATTED'", ref dt1);
                foreach (DataRow row in dt1.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    string val = Convert.ToString(row[1]);
                    try
                    {
                        if (property.ToUpper() == "RUNDATEFORMATTED")
                        {
                            runDateFormatted = val.Trim();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                try
                {
                    // Unlike Initialize, this uses the invariant culture and ignores RUNDATE, so
                    // the result can differ from runDate.
                    if (runDateFormatted != "")
                    {
                        //2021-03-23 13:58:23
                        var dtTemp = DateTime.ParseExact(runDateFormatted, FORMAT_RUNDATEFORMATTED, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                        dt = dtTemp;
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return dt;
        }

        /// <summary>
        /// This checks whether a run date is associated with the NDF or AZDF
        /// </summary>
        /// <returns></returns>
        public bool HasRunDateFormattedNdfAzdf()
        {
            // Repeats the lookup and parse of GetRunDateFormattedNdfAzdf. It returns true only
            // when the exact-format parse succeeds, and false for a missing, blank or malformed
            // value.
            var dt = new DateTime();
            try
            {
                string runDateFormatted = "";

                var dt1 = new DataTable();
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where UPPER(property) = 'RUNDATEFORMATTED'", ref dt1);
                foreach (DataRow row in dt1.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    string val = Convert.ToString(row[1]);
                    try
                    {
                        if (property.ToUpper() == "RUNDATEFORMATTED")
                        {
                            runDateFormatted = val.Trim();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }

                try
                {
                    if (runDateFormatted != "")
                    {
                        //2021-03-23 13:58:23
                        var dtTemp = DateTime.ParseExact(runDateFormatted, FORMAT_RUNDATEFORMATTED, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                        dt = dtTemp;
                        return true;
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return false;
        }

        public bool DomainsTableIsEmpty()
        {
            // count(*) yields a single row, and only the first row is read.
            string s = ($@"select count(*) from domains");
            var table = new DataTable();
            var err = db.GetDataTable(s, ref table);

            // If no row comes back, iCount stays 0 and the method reports the table as empty.
            int iCount = 0;
            foreach (DataRow row in table.Rows)
            {
                iCount = SQLiteDatabase.GetIntFromDataRow(row, 0);
                break;
            }

            bool bb = iCount == 0;
            return bb;
        }

        /// <summary>
        /// Builds the list of discovery tasks shown in reports. condensed drops the
        /// detailed tasks. oldAssessment only affects whether local accounts are shown. Any error
        /// part-way returns the tasks gathered so far.
        /// </summary>
        public List<DiscoveryTask> GetDiscoveryTasks(bool condensed = false, AssessmentData oldAssessment = null, bool forCm2TechnicalAssessmentDocxOrAssetInventoryExcel = false)
        {
            // Tasks are appended in report order. The local-account and added/removed tasks are
            // placed at the end, after User Analysis when an AD row exists.
            var result = new List<DiscoveryTask>();

            // Special path: when the domains table is empty, a fixed list of seven tasks is
            // returned, all marked as run, without reading run options. If the emptiness check
            // throws, the error is swallowed and the general path below runs instead.
            if (forCm2TechnicalAssessmentDocxOrAssetInventoryExcel)
            {
                try
                {
                    if (DomainsTableIsEmpty())
                    {
                        // Detect Azure Environment
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S183", "Detect Azure Environment"),
                            _getstring(category, "S184", "Scan for Azure AD and infrastructure components."),
                            true));

                        // Detect Local Accounts
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S179", "Detect Local Accounts"),
                            _getstring(category, "S180", "Detects local accounts on computer endpoints."),
                            true));

                        // Discover Network Shares
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S147", "Discover Network Shares"),
                            _getstring(category, "S148", "Discovers the network shares by server."),
                            true));

                        // Detect Major Applications
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S149", "Detect Major Applications"),
                            _getstring(category, "S150", "Detects all major apps / versions and counts the number of installations."),
                            true));

                        // Web Server Discovery and Identification
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S151", "Web Server Discovery and Identification"),
                            _getstring(category, "S152", "Lists the web servers and type."),
                            true));

                        // SQL Server Analysis
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S159", "SQL Server Analysis"),
                            _getstring(category, "S160", "Lists the SQL Servers and associated database(s)."),
                            true));

                        // Missing Security Updates
                        if (WasMBSAUpdatesRunInEnglish())
                        {
                            // Both branches mark the task as run. Only the description key
                            // differs: S166 when the English MBSA check passes, S170 otherwise.
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S165", "Missing Security Updates."),
                                _getstring(category, "S166", "Identifies computers missing security updates."),
                                true));
                        }
                        else
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S165", "Missing Security Updates."),
                                _getstring(category, "S170", "Identifies computers missing security updates."),
                                true));
                        }


                        return result;
                    }
                }
                catch { }
            }

            try
            {
                // Stays -1 unless a runOptionAd row is seen. It then points at User Analysis,
                // which is always at index 1 or higher because Detect Domain Controllers is added
                // before it.
                int idxActiveDirectoryTask = -1;

                // The Azure task leads the list whenever either cloud source is attached.
                if (cloudData != null || azureData != null)
                {
                    result.Add(new DiscoveryTask(
                        _getstring(category, "S183", "Detect Azure Environment"),
                        _getstring(category, "S184", "Scan for Azure AD and infrastructure components."),
                        true));
                }

                var dt = new DataTable();
                // SQLite LIKE is case-insensitive for ASCII by default, but the branches below
                // compare property names exactly. A row with different casing is fetched but adds
                // nothing. Rows are handled in the order the query returns them.
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where property like 'runOption%';", ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    // Boolean.Parse accepts only true or false, ignoring case. Any other value,
                    // including null turned into an empty string, throws, and the outer catch
                    // returns the tasks gathered so far.
                    bool runOption = Boolean.Parse(row[1]?.ToString() ?? "");
                    //----------------------------------------------------------
                    if (property == "runOptionAd")
                    {
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S135", "Detect Domain Controllers"),
                            _getstring(category, "S136", "Identifies domain controllers and online status."),
                            runOption));

                        // condensed drops the FSMO, OU/group, mail server, time server, share and
                        // application tasks, but keeps Detect Domain Controllers and User
                        // Analysis.
                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S137", "FSMO Role Analysis"),
                                _getstring(category, "S138", "Enumerates FSMO roles at the site."),
                                runOption));

                            result.Add(new DiscoveryTask(
                                _getstring(category, "S139", "Enumerate Organization Units and Security Groups"),
                                _getstring(category, "S140", "Lists the organizational units and security groups (with members)."),
                                runOption));
                        }

                        result.Add(new DiscoveryTask(
                            _getstring(category, "S141", "User Analysis"),
                            _getstring(category, "S142", "Lists the users in AD, status, and last login/use, which helps identify potential security risks."),
                            runOption));

                        //For Local Accounts - Insert them after this discovery task
                        idxActiveDirectoryTask = result.Count - 1;

                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S143", "Detect Local Mail Servers"),
                                _getstring(category, "S144", "Detects mail server(s) on the network."),
                                runOption));

                            result.Add(new DiscoveryTask(
                                _getstring(category, "S145", "Detect Time Servers"),
                                _getstring(category, "S146", "Detects server(s) on the network."),
                                runOption));

                            // Shares are marked as run regardless of runOptionAd.
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S147", "Discover Network Shares"),
                                _getstring(category, "S148", "Discovers the network shares by server."),
                                true));

                            try
                            {
                                if (runOption)
                                {
                                    result.Add(new DiscoveryTask(
                                        _getstring(category, "S149", "Detect Major Applications"),
                                        _getstring(category, "S150", "Detects all major apps / versions and counts the number of installations."),
                                        runOption));
                                }
                                else
                                {
                                    // With AD collection off, the apps task is still marked as run
                                    // when the apps table has rows.
                                    var dt1 = new DataTable();
                                    var errorString1 = db.GetDataTable("SELECT count(*) FROM apps;", ref dt1);


                                    // count(*) returns one row when the query succeeds. If the
                                    // query fails and no row comes back, indexing throws and the
                                    // catch below handles it.
                                    if (Convert.ToInt32(dt1.Rows[0][0]) > 0)
                                    {
                                        result.Add(new DiscoveryTask(
                                            _getstring(category, "S149", "Detect Major Applications"),
                                            _getstring(category, "S150", "Detects all major apps / versions and counts the number of installations."),
                                            true));
                                    }
                                    else
                                    {
                                        // Without AD the apps table may be empty, but major app detection
                                        // still runs on "workgroup" computers, so show the task if any exist
                                        var dt2 = new DataTable();
                                        var errorString2 = db.GetDataTable("SELECT count(*) FROM computers WHERE domainid = -1;", ref dt2);


                                        bool bWorkGroupComputers = false;
                                        if (Convert.ToInt32(dt2.Rows[0][0]) > 0)
                                        {
                                            bWorkGroupComputers = true;

                                        }
                                        // Example: with an apps count of 0 and three computers at
                                        // domainid -1, the task is marked as run. With no such
                                        // computers it is listed as not run.
                                        result.Add(new DiscoveryTask(
                                            _getstring(category, "S149", "Detect Major Applications"),
                                            _getstring(category, "S150", "Detects all major apps / versions and counts the number of installations."),
                                            bWorkGroupComputers));
                                    }


                                }
                            }
                            catch (Exception ex)
                            {
                                // Only this apps block is guarded locally. Its errors are printed,
                                // and the rest of the list is still built.
                                Console.WriteLine(ex.Message);
                            }
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionNetwork")
                    {
                        // Non-A/D device discovery always appears for this row. The web server and
                        // speed-test tasks appear only when not condensed.
                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S151", "Web Server Discovery and Identification"),
                                _getstring(category, "S152", "Lists the web servers and type."),
                                runOption));
                        }

                        result.Add(new DiscoveryTask(
                            _getstring(category, "S157", "Network Discovery for Non-A/D Devices"),
                            _getstring(category, "S158", "Lists the non-Active Directory devices responding to network requests."),
                            runOption));

                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S167", "Internet Access and Speed Test"),
                                _getstring(category, "S168", "Tests Internet access and performance."),
                                runOption));
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionEventlogs")
                    {
                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S155", "Detailed Domain Controller Event Log Analysis"),
                                _getstring(category, "S156", "Lists the event log entries from the past 24 hours for the directory service, DNS server and file replication service event logs."),
                                runOption));
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionSql")
                    {
                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S159", "SQL Server Analysis"),
                                _getstring(category, "S160", "Lists the SQL Servers and associated database(s)."),
                                runOption));
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionWhois")
                    {
                        if (!condensed)
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S161", "Internet Domain Analysis"),
                                _getstring(category, "S162", "Queries company domain(s) via a WHOIS lookup."),
                                runOption));
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionMbsa")
                    {
                        if (this.WasMBSAPasswordsRunInEnglish())
                        {
                        }
                    }
                    //----------------------------------------------------------
                    else if (property == "runOptionMbsaUpdates")
                    {
                        // The runOption value is not consulted here. Either branch marks the task
                        // as run, and they differ only in the description key.
                        if (this.WasMBSAUpdatesRunInEnglish())
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S165", "Missing Security Updates."),
                                _getstring(category, "S166", "Identifies computers missing security updates."),
                                true));
                        }
                        else
                        {
                            result.Add(new DiscoveryTask(
                                _getstring(category, "S165", "Missing Security Updates."),
                                _getstring(category, "S170", "Identifies computers missing security updates."),
                                true));
                        }
                    }
                }

                if (!condensed)
                {
                    // Appended after all run-option tasks and always marked as run.
                    result.Add(new DiscoveryTask(
                        _getstring(category, "S153", "System by System Event Log Analysis"),
                        _getstring(category, "S154", "Discovers the file system and app event log errors for servers."),
                        true));
                }

                // Marked as run only when an OpenVasBuilder is attached and reports scans. A null
                // builder counts as not run.
                bool bSecurityVulnerabilitiesRan = this.OpenVasBuilder != null ? this.OpenVasBuilder.HasScans() : false;

                result.Add(new DiscoveryTask(
                    _getstring(category, "S129", "External Security Vulnerabilities"),
                    _getstring(category, "S169", "Lists the security holes and warnings from External Vulnerability Scan."),
                    bSecurityVulnerabilitiesRan));

                // Local accounts are shown if either this assessment or oldAssessment has any
                // enabled or disabled local accounts.
                bool bLocalAccounts = false;
                if (this.GetEnabledLocalAccountsCount() > 0 ||
                    this.GetDisabledLocalAccountsCount() > 0)
                {
                    bLocalAccounts = true;
                }

                if (oldAssessment != null)
                {
                    if (oldAssessment.GetEnabledLocalAccountsCount() > 0 ||
                        oldAssessment.GetDisabledLocalAccountsCount() > 0)
                    {
                        bLocalAccounts = true;
                    }
                }

                // Example: condensed with rows runOptionAd then runOptionNetwork gives Domain
                // Controllers, User Analysis, Non-A/D, External Vulnerabilities, with idx 1. With
                // local accounts, the inserts at 2 and 3 give Domain Controllers, User Analysis,
                // Local Accounts, Added/Removed, Non-A/D, External Vulnerabilities.
                if (idxActiveDirectoryTask > 0)
                {
                    if (bLocalAccounts)
                    {
                        // Insert order matters: the local-accounts task goes in first, so the
                        // added/removed task lands directly after it.
                        result.Insert(idxActiveDirectoryTask + 1, new DiscoveryTask(
                            _getstring(category, "S179", "Detect Local Accounts"),
                            _getstring(category, "S180", "Detects local accounts on computer endpoints."),
                            true));

                        result.Insert(idxActiveDirectoryTask + 2, new DiscoveryTask(
                            _getstring(category, "S181", "Detect Added or Removed Computers"),
                            _getstring(category, "S182", "Lists computers added or removed from the Network since the last assessment."),
                            true));
                    }
                    else
                    {
                        result.Insert(idxActiveDirectoryTask + 1, new DiscoveryTask(
                            _getstring(category, "S181", "Detect Added or Removed Computers"),
                            _getstring(category, "S182", "Lists computers added or removed from the Network since the last assessment."),
                            true));
                    }
                }
                else
                {
                    // Without an AD row, both tasks are appended at the end. Detect Added or
                    // Removed Computers is added on every path that reaches this point.
                    if (bLocalAccounts)
                    {
                        result.Add(new DiscoveryTask(
                            _getstring(category, "S179", "Detect Local Accounts"),
                            _getstring(category, "S180", "Detects local accounts on computer endpoints."),
                            true));
                    }

                    result.Add(new DiscoveryTask(
                        _getstring(category, "S181", "Detect Added or Removed Computers"),
                        _getstring(category, "S182", "Lists computers added or removed from the Network since the last assessment."),
                        true));
                }
            }
            catch { }

            // Any exception in the general path is swallowed above, so callers get a partial list
            // instead of an error.
            return result;
        }

        public bool MBSAPasswordsHasValues()
        {
            // Becomes true once any Msba in any range has a non-null Admin.Issue. The break exits
            // only the inner loop, so later ranges are still fetched, but they cannot reset the
            // result.
            bool retVal = false;

            List<string> ranges = this.GetMbsaRanges();
            foreach (string range in ranges)
            {
                List<Msba> mbsas = this.GetMbsaPasswordOutputForRange(range);
                foreach (Msba msba in mbsas)
                {
                    if (msba.Admin.Issue != null)
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        private bool? hasLinuxDataTables = null;
        public bool WasMBSAPasswordsRun()
        {
            // The English-output check must pass first. After that, the last runOptionMbsa row
            // decides. A missing row, an unparsable value or a query failure gives false.
            bool mbsaPasswordRun = false;
            try
            {
                if (!this.WasMBSAPasswordsRunInEnglish())
                {
                    return false;
                }

                var dt = new DataTable();
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where property like 'runOption%';", ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    bool runOption = Boolean.Parse(row[1]?.ToString() ?? "");
                    if (property == "runOptionMbsa")
                    {
                        mbsaPasswordRun = runOption;
                    }
                }
            }
            catch
            {
            }

            return mbsaPasswordRun;
        }

        public bool WasMBSAUpdatesRun()
        {
            // Same shape as WasMBSAPasswordsRun, but gated on WasMBSAUpdatesRunInEnglish and
            // reading runOptionMbsaUpdates.
            bool mbsaUpdatesRun = false;
            try
            {
                if (!this.WasMBSAUpdatesRunInEnglish())
                {
                    return false;
                }

                var dt = new DataTable();
                var errorString = db.GetDataTable("SELECT property, value from collectionDetails where property like 'runOption%';", ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    string property = Convert.ToString(row[0]);
                    bool runOption = Boolean.Parse(row[1]?.ToString() ?? "");
                    if (property == "runOptionMbsaUpdates")
                    {
                        mbsaUpdatesRun = runOption;
                    }
                }
            }
            catch
            {
            }

            return mbsaUpdatesRun;
        }

        //This was to handle for the foreign language issue
        public bool WasMBSAPasswordsRunInEnglish()
        {
            // Scans the mbsas rows for the English heading text and stops at the first match. With
            // no rows, or none containing it, the result is false. There is no try block here, so
            // exceptions from reading rows reach the caller.
            bool mbsaPasswordRun = false;
            var dt = new DataTable();
            var errorString = db.GetDataTable($@"select passwordOutput from mbsas", ref dt);


            foreach (DataRow row in dt.Rows)
            {
                string passwordOutput = SQLiteDatabase.GetStringFromDataRow(row, 0);
                if (passwordOutput.Contains("Operating System Scan Results"))
                {
                    mbsaPasswordRun = true;
                    break;
                }
            }


            return mbsaPasswordRun;
        }
        #endregion
    }
}
