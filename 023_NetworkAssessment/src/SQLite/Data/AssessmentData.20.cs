/*
 * Reads assessment results from the SQLite store behind this partial class and turns them into
 * lists, dictionaries, flags and dates for reports. Most methods build a SQL string, fill a
 * DataTable through db.GetDataTable or db.GetStringFromDatabase, and copy columns out row by row
 * with the SQLiteDatabase row helpers. Optional data sets are gated first: the Obvenia methods
 * check HasObveniaUnifiedContinuityTable, and the TELBEVAN methods check HasTELBEVANScans, whose
 * answer is cached for the life of the object. Several lookups share
 * GetDomainNameUpperDomainIdDict to turn domain names into domain ids before querying computers or
 * users. The scan-record queries can append GetScanRecordsAndClauseExcludingMatchingComputers to
 * drop devices that already match a known computer.
 */
using System;
using System.Linq;
using System.Data;
using System.Threading;
using System.Globalization;

using System.Collections.Generic;

using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.Util;

using NetworkAssessment.Reports;

using MindFusion.Diagramming;

using NetworkAssessment.SQLite.Data.Interfaces;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns the agent list parsed from the jsonOrganizationAgents column and keeps it in
        /// cachedObveniaAgents, so only the first successful call reads and parses the JSON. Later
        /// calls get the same list instance back, so a caller that changes it changes what every
        /// later caller sees. A read or parse failure is logged and returns a new empty list
        /// without filling the cache, so the next call tries again. Without the table, a new empty
        /// list is returned each time.
        /// </summary>
        public List<Obvenia.ObveniaAgent> GetObveniaUnifiedContinuityAgents()
        {
            if (HasObveniaUnifiedContinuityTable())
            {
                if (this.cachedObveniaAgents == null)
                {
                    try
                    {
                        var jsonOrganizationAgentsString = "";
                        //grab the json from the database - specifically, the first row of that json
                        db.GetStringFromDatabase("obveniaUnifiedContinuity", "jsonOrganizationAgents", "", ref jsonOrganizationAgentsString);
                        // The column holds a JSON array of organization objects; only element 0 is
                        // used, and its "agents" property must itself be an array.
                        var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(jsonOrganizationAgentsString);
                        var jsonAgentsArray = jsonArray[0]["agents"] as Newtonsoft.Json.Linq.JArray;
                        this.cachedObveniaAgents = NetworkAssessment.Util.JsonHelper.GetObjectsFromArray(jsonAgentsArray, jtAgent => new Obvenia.ObveniaAgent(jtAgent)).ToList();
                    }
                    catch (Exception ex)
                    {
                        NetworkAssessment.Util.ReportLogger.Log(ex);
                        return new List<Obvenia.ObveniaAgent>();
                    }
                }
                return this.cachedObveniaAgents;
            }
            else
            {
                return new List<Obvenia.ObveniaAgent>();
            }
        }
        /// <summary>
        /// Works like the agents getter but caches in cachedObveniaSaasDomains. Here the stored
        /// JSON array is the domain list itself, with no wrapping organization object. A failure
        /// logs, returns an empty list and leaves the cache null so the next call retries.
        /// </summary>
        public List<Obvenia.SaasDomain> GetObveniaUnifiedContinuitySaasDomains()
        {
            if (HasObveniaUnifiedContinuityTable())
            {
                if (this.cachedObveniaSaasDomains == null)
                {
                    try
                    {
                        var jsonOrganizationSaasDomainsString = "";
                        //grab the json from the database - specifically, the first row of that json
                        db.GetStringFromDatabase("obveniaUnifiedContinuity", "jsonOrganizationSaasDomains", "", ref jsonOrganizationSaasDomainsString);
                        var jsonArray = Newtonsoft.Json.Linq.JArray.Parse(jsonOrganizationSaasDomainsString);
                        this.cachedObveniaSaasDomains = NetworkAssessment.Util.JsonHelper.GetObjectsFromArray(jsonArray, jtDomain => new Obvenia.SaasDomain(jtDomain)).ToList();
                    }
                    catch (Exception ex)
                    {
                        NetworkAssessment.Util.ReportLogger.Log(ex);
                        return new List<Obvenia.SaasDomain>();
                    }
                }
                return this.cachedObveniaSaasDomains;
            }
            else
            {
                return new List<Obvenia.SaasDomain>();
            }
        }
        /// <summary>
        /// Not cached: each call reads the organization column again. Returns "N/A" when the table
        /// is absent or the read throws. Otherwise it returns whatever string was read, which may
        /// be empty.
        /// </summary>
        public string GetObveniaUnifiedContinuityOrganizationName()
        {
            if (HasObveniaUnifiedContinuityTable())
            {
                try
                {
                    //grab the json from the database - specifically, the first row of that json
                    var organizationNameString = "";
                    db.GetStringFromDatabase("obveniaUnifiedContinuity", "organization", "", ref organizationNameString);
                    return organizationNameString;
                }
                catch (Exception ex)
                {
                    NetworkAssessment.Util.ReportLogger.Log(ex);
                    return "N/A";
                }
            }
            else
            {
                return "N/A";
            }
        }
        /// <summary>
        /// Parses runDateFormatted with the class constant FORMAT_RUNDATEFORMATTED under the
        /// invariant culture, so the result does not depend on the machine's locale.
        /// AllowWhiteSpaces lets leading and trailing blanks pass.
        /// </summary>
        public DateTime GetObveniaUCRunDateLocal()
        {
            if (HasObveniaUnifiedContinuityTable())
            {
                try
                {
                    var runDateFormattedString = "";
                    db.GetStringFromDatabase("obveniaUnifiedContinuity", "runDateFormatted", "", ref runDateFormattedString);
                    DateTime dtRunDateFormattedString = DateTime.ParseExact(runDateFormattedString, AssessmentData.FORMAT_RUNDATEFORMATTED, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
                    return dtRunDateFormattedString;
                }
                catch (Exception ex)
                {
                    NetworkAssessment.Util.ReportLogger.Log(ex);
                }
            }
            // DateTime.MinValue is the "no date" result for three cases: a missing table, a failed
            // read, or text that does not match the format (ParseExact throws and the exception is
            // logged).
            return DateTime.MinValue;
        }
        /// <summary>
        /// Falls back to this.culture only when the table is missing or the read throws. An empty
        /// stored value is returned as an empty string, not replaced by the fallback.
        /// </summary>
        public string GetObveniaUCRunCulture()
        {
            if (HasObveniaUnifiedContinuityTable())
            {
                try
                {
                    var obveniaUCCulture = "";
                    db.GetStringFromDatabase("obveniaUnifiedContinuity", "culture", "", ref obveniaUCCulture);
                    return obveniaUCCulture;
                }
                catch (Exception ex)
                {
                    NetworkAssessment.Util.ReportLogger.Log(ex);
                }
            }
            return this.culture;
        }

        /// <summary>
        /// Finds the first computer whose Name equals computerName with ordinal, case-sensitive
        /// comparison. If none matches, it returns "" without calling GetDomainNameForComputerId.
        /// </summary>
        public string GetDomainNameForComputerWithName(string computerName, List<Computer> computers)
        {
            Computer cc = computers.FirstOrDefault(c => c.Name == computerName);
            string sDomainName = (cc == null) ? "" : this.GetDomainNameForComputerId(cc.Id, false);
            return (sDomainName);
        }

        /// <summary>
        /// The presence of the windowsUpdatesConfiguration table is the marker for TELBEVAN scan
        /// data. The answer is stored in the nullable hasTelbevanScansCache, so the table list is
        /// fetched only once per instance. A table added later in the same session is not seen.
        /// </summary>
        public bool HasTELBEVANScans()
        {
            if (!hasTelbevanScansCache.HasValue)
            {

                var tablenames = new List<string>();
                db.GetAllTableNames(ref tablenames);
                hasTelbevanScansCache = tablenames.Contains("windowsUpdatesConfiguration");
            }
            return hasTelbevanScansCache.Value;
        }
        public bool HasTELBEVANScannedComputer()
        {
            bool hasTELBEVANScannedComputer = false;
            // cyberscanrun is stored as text, so the comparison is against the string 'True', not
            // a boolean.
            var sql = "select count(*) from computers where cyberscanrun = 'True'";
            var dataTable = new System.Data.DataTable();
            db.GetDataTable(sql, ref dataTable);
            // count(*) yields exactly one row; the loop reads it and breaks at once. An empty
            // table result leaves the answer false.
            foreach (DataRow row in dataTable.Rows)
            {
                var count = (int)SQLiteDatabase.GetIntFromDataRow(row, 0);
                hasTELBEVANScannedComputer = count > 0;
                break;
            }
            return hasTELBEVANScannedComputer;
        }

        /// <summary>
        /// Returns null in three cases: no TELBEVAN tables, an empty value for the computer, or a
        /// parse failure (which is logged). The filter argument restricts the read to the row for
        /// this computerId.
        /// </summary>
        public DateTime? GetLastWindowsUpdateCheckTimeTELBEVAN(int computerId)
        {
            if (!this.HasTELBEVANScans())
                return null;
            try
            {
                var lastWindowsUpdateCheckString = "";
                db.GetStringFromDatabase("windowsUpdatesConfiguration", "LastTimeUpdatesChecked", $"computerId={computerId}", ref lastWindowsUpdateCheckString);
                if (!string.IsNullOrEmpty(lastWindowsUpdateCheckString))
                {
                    // The pattern expects a date and time joined by a literal T with no fraction
                    // or offset. Unlike the Obvenia run date, it is parsed with the current thread
                    // culture, not the invariant one.
                    var lastWindowsUpdateCheckDT = DateTime.ParseExact(lastWindowsUpdateCheckString, "yyyy-MM-ddTHH:mm:ss", Thread.CurrentThread.CurrentCulture, DateTimeStyles.AllowWhiteSpaces);
                    return lastWindowsUpdateCheckDT;
                }
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log(ex);
            }
            return null;
        }

        /// <summary>
        /// Only drives whose protectionStatus is 1 count. The encryption type is upper-cased before
        /// comparison, so "BitLocker" and "BITLOCKER" both match. The method returns at the first
        /// match. Any exception is logged and reported as false.
        /// </summary>
        public bool GetComputerHasBitlockerAnyDrive(int computerId)
        {
            try
            {
                var sql = $"SELECT DISTINCT encryptionType FROM encryptedDrives WHERE computerId={computerId} AND protectionStatus=1";
                DataTable dt = new DataTable();
                this.db.GetDataTable(sql, ref dt);
                foreach (DataRow r in dt.Rows)
                {
                    var encryptionType = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    var isBitlocker = encryptionType.ToUpper() == "BITLOCKER";
                    if (isBitlocker)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log(ex);
                return false;
            }
        }
        /// <summary>
        /// Returns null, not an empty list, when there are no TELBEVAN tables, so callers must tell
        /// the two apart. Otherwise the result holds the Chromium user names followed by the
        /// Firefox ones, with empty names skipped. DISTINCT works within each query only, so a name
        /// found in both browsers appears twice.
        /// </summary>
        public List<string> GetCrackableBrowserUsernames(Int32 computerId = -1)
        {
            if (!this.HasTELBEVANScans())
                return null;
            var usernames = new List<string>();
            try
            {
                var sql = $"SELECT DISTINCT userName FROM chromiumUserCredentials";
                // A computerId of 0 or less, including the default -1, leaves the query unfiltered
                // and returns names from every computer.
                if (computerId > 0)
                {
                    sql += $" WHERE computderId={computerId}";
                }
                DataTable dt = new DataTable();
                this.db.GetDataTable(sql, ref dt);
                foreach (DataRow r in dt.Rows)
                {
                    var username = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    if (!String.IsNullOrEmpty(username))
                    {
                        usernames.Add(username);
                    }
                }

                // firefox
                sql = $"SELECT DISTINCT plainUserName FROM firefoxUserCredentials";
                if (computerId > 0)
                {
                    sql += $" WHERE computderId={computerId}";
                }
                // The same DataTable is reused for the Firefox query after its rows are cleared,
                // so Chromium rows are not read a second time. If the Firefox query throws, the
                // exception is logged and the Chromium names gathered so far are still returned.
                dt.Clear();
                this.db.GetDataTable(sql, ref dt);
                foreach (DataRow r in dt.Rows)
                {
                    var username = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    if (!String.IsNullOrEmpty(username))
                    {
                        usernames.Add(username);
                    }
                }
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log(ex);
            }
            return usernames;
        }

        /// <summary>
        /// Unlike the credential query, the filter is applied for any computerId above -1, so id 0
        /// is filtered rather than treated as "all". The inner join drops runbook rows whose
        /// computerId has no row in computers. An exception is logged and the rows read so far are
        /// returned.
        /// </summary>
        public List<ITGRunbookFile> GetDownloadedITGRunbooks(Int32 computerId = -1)
        {
            if (!this.HasTELBEVANScans())
                return new List<ITGRunbookFile>();
            var itgRunbookFiles = new List<ITGRunbookFile>();
            try
            {
                var sql = $"SELECT c.name, itg.computerId, itg.file FROM itGlueRunBookFiles itg JOIN computers c ON c.id = itg.computerId";
                if (computerId > -1)
                {
                    sql += $" WHERE c.id = {computerId}";
                }
                System.Data.DataTable dt = new System.Data.DataTable();
                this.db.GetDataTable(sql, ref dt);
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    var itgRBFile = new ITGRunbookFile();
                    itgRBFile.ComputerName = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    itgRBFile.ComputerId = SQLiteDatabase.GetIntFromDataRow(r, 1);
                    itgRBFile.File = SQLiteDatabase.GetStringFromDataRow(r, 2);
                    itgRunbookFiles.Add(itgRBFile);
                }
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log(ex);
            }
            return itgRunbookFiles;
        }
        /// <summary>
        /// Names come from an inner join, so a computer with more than one
        /// windowsUpdatesConfiguration row where NoAutoUpdate = 1 is listed once per such row.
        /// </summary>
        public List<string> GetComputersWithNoAutoUpdate()
        {
            if (!this.HasTELBEVANScans())
                return new List<string>();
            var computerNames = new List<string>();
            try
            {
                var sql = $"SELECT c.name FROM computers c JOIN windowsUpdatesConfiguration w ON w.computerId = c.id WHERE w.NoAutoUpdate = 1";
                System.Data.DataTable dt = new System.Data.DataTable();
                this.db.GetDataTable(sql, ref dt);
                foreach (System.Data.DataRow r in dt.Rows)
                {
                    var name = SQLiteDatabase.GetStringFromDataRow(r, 0);
                    computerNames.Add(name);
                }
            }
            catch (Exception ex)
            {
                NetworkAssessment.Util.ReportLogger.Log(ex);
            }
            return computerNames;
        }

        /// <summary>
        /// A computer is counted once when any one of the four flags marks a deep or PII scan, even
        /// if several of them do.
        /// </summary>
        public int GetComputersWithDeepscanCount()
        {
            var deepscanCount = 0;
            this.db.GetCountFromTable("computers", "hipaarun = 'deep' OR pciScanType = 'deep' OR piirun = 'True' OR gdprScanType = 'deep'", ref deepscanCount);
            return deepscanCount;
        }

        /// <summary>
        /// Each pair is (domain name, computer name), and both are compared case-insensitively.
        /// Pairs whose domain is not in the domain dictionary are skipped silently. The key "NO
        /// DOMAIN" maps to domainId -1. The index on computers.name is created first, if it does
        /// not exist, because the method runs one query per pair.
        /// </summary>
        public List<int> GetComputerIdsFromDomainNameComputerNameKvps(List<System.Collections.Generic.KeyValuePair<string, string>> domainNameComputerNameKvps)
        {
            _databaseHelper.CreateIndexIfNotExists("computers", "name");

            var computerIds = new List<int>();
            var domainNameUpperDomainIdDict = this.GetDomainNameUpperDomainIdDict();
            foreach (var domainNamecomputerNameKvp in domainNameComputerNameKvps)
            {
                var domainNameUpper = domainNamecomputerNameKvp.Key.ToUpper();
                if (domainNameUpperDomainIdDict.ContainsKey(domainNameUpper))
                {
                    var domainId = domainNameUpperDomainIdDict[domainNameUpper];
                    var computerNameUpper = domainNamecomputerNameKvp.Value.ToUpper();

                    // Single quotes are doubled so that the name stays inside the SQL literal; for
                    // example, O'NEIL becomes 'O''NEIL'. Every matching row is added, so duplicate
                    // pairs or duplicate computers yield repeated ids.
                    var computerSQL = "select id, name from computers where upper(name) = '" + computerNameUpper.Replace("'", "''") + "' and domainId = " + domainId.ToString();
                    DataTable computerDT = new DataTable();
                    var result = db.GetDataTable(computerSQL, ref computerDT);
                    foreach (System.Data.DataRow computerRow in computerDT.Rows)
                    {
                        var computerId = SQLiteDatabase.GetIntFromDataRow(computerRow, "id");
                        computerIds.Add(computerId);
                    }
                }
            }
            return computerIds;
        }

        /// <summary>
        /// Uses the same domain and name matching as the key-value version, taking the Domain and
        /// DeviceName of each worksheet row. The result maps each matched computer id to its row.
        /// When two worksheet rows resolve to the same computer, the later row overwrites the
        /// earlier one.
        /// </summary>
        public Dictionary<int, NetworkAssessment.Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> GetComputerIdsSDAWRowsDictFromSDAWRows(List<NetworkAssessment.Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow> passedRows)
        {
            var dict = new Dictionary<int, NetworkAssessment.Survey.Builders.CM2.SensitiveDataAssessmentWorksheetTableRow>();
            var domainNameUpperDomainIdDict = this.GetDomainNameUpperDomainIdDict();
            foreach (var sdawRow in passedRows)
            {
                var domainNameUpper = sdawRow.Domain.ToUpper();
                if (domainNameUpperDomainIdDict.ContainsKey(domainNameUpper))
                {
                    var domainId = domainNameUpperDomainIdDict[domainNameUpper];
                    var computerNameUpper = sdawRow.DeviceName.ToUpper();

                    var computerSQL = "select id, name from computers where upper(name) = '" + computerNameUpper.Replace("'", "''") + "' and domainId = " + domainId.ToString();
                    DataTable computerDT = new DataTable();
                    var result = db.GetDataTable(computerSQL, ref computerDT);
                    foreach (System.Data.DataRow computerRow in computerDT.Rows)
                    {
                        var computerId = SQLiteDatabase.GetIntFromDataRow(computerRow, "id");
                        dict[computerId] = sdawRow;
                    }
                }
            }
            return dict;
        }
        /// <summary>
        /// Maps each upper-cased domain name to its id. Names that differ only in case collapse to
        /// one key, and the last row read wins. For example, a row (3, "corp.local") becomes
        /// "CORP.LOCAL" -&gt; 3.
        /// </summary>
        public Dictionary<string, int> GetDomainNameUpperDomainIdDict()
        {
            var dict = new Dictionary<string, int>();

            var sql = "select distinct id, name from domains";
            DataTable dt = new DataTable();
            var result = db.GetDataTable(sql, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                var name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                var nameUpper = name.ToUpper();
                dict[nameUpper] = id;
            }
            // Added after the loop so that lookups on "NO DOMAIN" resolve to -1, the id used for
            // computers outside any domain. This also overrides any real domain stored under that
            // name.
            dict["NO DOMAIN"] = -1;
            return dict;
        }

        /// <summary>
        /// Same lookup scheme as the computer version but against the users table. Every user row
        /// whose upper-cased name and domainId match a pair adds its id.
        /// </summary>
        public List<int> GetUserIdsFromDomainNameUserNameKvps(List<System.Collections.Generic.KeyValuePair<string, string>> domainNameUserNameKvps)
        {
            var ids = new List<int>();
            var domainNameUpperDomainIdDict = this.GetDomainNameUpperDomainIdDict();
            foreach (var domainNameuserNameKvp in domainNameUserNameKvps)
            {
                var domainNameUpper = domainNameuserNameKvp.Key.ToUpper();
                if (domainNameUpperDomainIdDict.ContainsKey(domainNameUpper))
                {
                    var domainId = domainNameUpperDomainIdDict[domainNameUpper];
                    var usernameUpper = domainNameuserNameKvp.Value.ToUpper();

                    var computerSQL = "select id, name from users where upper(name) = '" + usernameUpper.Replace("'", "''") + "' and domainId = " + domainId.ToString();
                    DataTable computerDT = new DataTable();
                    var result = db.GetDataTable(computerSQL, ref computerDT);
                    foreach (System.Data.DataRow computerRow in computerDT.Rows)
                    {
                        var userId = SQLiteDatabase.GetIntFromDataRow(computerRow, "id");
                        ids.Add(userId);
                    }
                }
            }
            return ids;
        }

        /// <summary>
        /// Matches users the same way but keeps only rows whose access is 'enabled'. Each match is
        /// formatted as "name : displayname", so a disabled or unknown user contributes nothing.
        /// </summary>
        public List<string> GetUserNameColonDisplayNameStringsFromDomainNameUserNameKvps(List<System.Collections.Generic.KeyValuePair<string, string>> domainNameUserNameKvps)
        {
            var userNameColonDisplayNameStrings = new List<string>();
            var domainNameUpperDomainIdDict = this.GetDomainNameUpperDomainIdDict();
            foreach (var domainNameuserNameKvp in domainNameUserNameKvps)
            {
                var domainNameUpper = domainNameuserNameKvp.Key.ToUpper();
                if (domainNameUpperDomainIdDict.ContainsKey(domainNameUpper))
                {
                    var domainId = domainNameUpperDomainIdDict[domainNameUpper];
                    var usernameUpper = domainNameuserNameKvp.Value.ToUpper();

                    var computerSQL = "select name, displayname from users where upper(name) = '" + usernameUpper.Replace("'", "''") + "' and domainId = " + domainId.ToString() + " and access = 'enabled'";
                    DataTable computerDT = new DataTable();
                    var result = db.GetDataTable(computerSQL, ref computerDT);
                    foreach (System.Data.DataRow computerRow in computerDT.Rows)
                    {
                        var userName = SQLiteDatabase.GetStringFromDataRow(computerRow, "name");
                        var displayName = SQLiteDatabase.GetStringFromDataRow(computerRow, "displayname");
                        var userNameColonDisplayName = userName + " : " + displayName;
                        userNameColonDisplayNameStrings.Add(userNameColonDisplayName);
                    }
                }
            }
            return userNameColonDisplayNameStrings;
        }

        /// <summary>
        /// logonEventDictionary maps a user id to the computer ids that user logged on to. A user
        /// is listed once, as "UserName : DisplayName", if at least one of those ids returns a
        /// computer from GetComputers. Users with no entry in the dictionary are skipped. The
        /// string does not depend on which computer matched, and the Contains check keeps each user
        /// from being added twice.
        /// </summary>
        public List<string> GetUsersAndUserNamesSuccessfullyLoggedIntoLogonEventDict(Dictionary<int, List<int>> logonEventDictionary, List<int> userids)
        {
            var userNamePlusDisplayNameDomainNameStrings = new List<string>();
            foreach (var userid in userids)
            {
                var user = this.GetUserById(userid);
                var domainNameForUser = this.GetDomainNameForUserId(userid);
                var computerIds = new List<int>();
                if (logonEventDictionary.ContainsKey(userid))
                {
                    computerIds = logonEventDictionary[userid];
                }
                // done by logon event, so it means it was stored in the dictionary as a result
                // of successful logon - otherwise - not possible
                foreach (var computerid in computerIds)
                {
                    var computers = GetComputers("id = " + computerid.ToString());
                    foreach (var computerName in computers.Keys)
                    {
                        var computerDomainName = this.GetDomainNameForComputerId(computerid, false);
                        var userNamePlusDisplayNameDomainName = user.UserName + " : " + user.DisplayName;
                        if (!userNamePlusDisplayNameDomainNameStrings.Contains(userNamePlusDisplayNameDomainName))
                        {
                            userNamePlusDisplayNameDomainNameStrings.Add(userNamePlusDisplayNameDomainName);
                        }
                    }
                }
            }
            return userNamePlusDisplayNameDomainNameStrings;
        }

        /// <summary>
        /// The inner join drops computers whose domainId has no row in domains. For example,
        /// computers with domainId -1 are left out unless a domain row with id -1 exists. A
        /// computer id is stored only once, and if it repeated, the last short name read would win.
        /// </summary>
        public Dictionary<int, string> GetComputerIdsDomainShortNamesDict()
        {
            var dict = new Dictionary<int, string>();

            var sql = "select distinct a.id, b.shortName from computers as a join domains as b on (b.id = a.domainId) order by a.name";
            DataTable dt = new DataTable();
            var result = db.GetDataTable(sql, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                var shortName = SQLiteDatabase.GetStringFromDataRow(row, "shortname");
                dict[id] = shortName;
            }
            return dict;
        }
        /// <summary>
        /// All three conditions must hold on the same row. isWorkgroup is lower-cased and compared
        /// with 'true', so its stored case does not matter.
        /// </summary>
        public bool HasWorkgroupDomain()
        {
            var sql = "select count(*) from domains where LOWER(isWorkgroup) = 'true' and UPPER(name) = 'WORKGROUP' and UPPER(shortname) = 'WORKGROUP'";
            int count = 0;
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            // count(*) returns one row; the loop leaves count at 0 when no row comes back, which
            // reads as false.
            foreach (System.Data.DataRow row in dt.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }
            if (count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Detects computers that have no domain (domainId -1) but report WORKGROUP as both
        /// workgroup and localDomain, compared case-insensitively.
        /// </summary>
        public bool HasDomainIdNegativeWorkgroupComputers()
        {
            var sql = "select count(*) from computers where domainId = -1 and UPPER(workgroup) = 'WORKGROUP' and UPPER(localDomain) = 'WORKGROUP'";
            int count = 0;
            DataTable dt = new DataTable();
            db.GetDataTable(sql, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }
            if (count > 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Upper-cases names into a HashSet, so names that differ only in case are stored once. The
        /// set is the input HostnameStartsWithAComputerNamePeriodCaseInsensitive expects.
        /// </summary>
        public HashSet<string> GetComputerNamesToUpper()
        {
            var computerNamesUpper = new HashSet<string>();
            DataTable dt = new DataTable();
            db.GetDataTable("select distinct name from computers", ref dt);
            var records = new List<SqlScanRecord>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                computerNamesUpper.Add(name.ToUpper());
            }
            return computerNamesUpper;
        }
        /// <summary>
        /// computerNamesToUpper must already be upper-cased, for example from
        /// GetComputerNamesToUpper. A hostname with no period, or a null or empty one, returns
        /// false at once. For example, with the set {"PC01"}, the hostname "pc01.corp.local"
        /// becomes "PC01.CORP.LOCAL" and starts with "PC01.", so the result is true. The hostname
        /// "pc010.corp" does not match, because the period must come right after the name.
        /// </summary>
        public static bool HostnameStartsWithAComputerNamePeriodCaseInsensitive(HashSet<string> computerNamesToUpper, string hostname)
        {
            if (!String.IsNullOrEmpty(hostname) && hostname.Contains("."))
            {
                // perhaps it is a fully qualified domain name for a computer
                // which is already in the database?
                var hostnameUpper = hostname.ToUpper();
                foreach (var s in computerNamesToUpper)
                {
                    if (hostnameUpper.StartsWith(s + "."))
                    {
                        // there's a computer name followed by "." at the beginning of the host name
                        // in some of them (most)
                        // which is pretty much obvious that the host name is the name of a computer in the database
                        // with FQDN in scan
                        return true;
                    }
                }
            }
            return false;
        }

        public static string GetScanRecordsAndClauseExcludingMatchingComputers()
        {
            var andClause = " AND (CASE WHEN (hostname IS NOT NULL AND hostname <> '') THEN (NOT EXISTS (SELECT 1 FROM computers WHERE UPPER(dnsentries) = UPPER(hostname)) AND NOT EXISTS (SELECT 1 FROM computers WHERE UPPER(name) = UPPER(hostname)) AND NOT EXISTS (SELECT 1 FROM computers WHERE UPPER(hostname) LIKE UPPER(name || '.%')) AND NOT EXISTS (SELECT 1 FROM computers WHERE dnsentries = hostname OR dnsentries LIKE '%,' || hostname OR dnsentries LIKE hostname || ',%' OR dnsentries LIKE '%,' || hostname || ',%')) ELSE (NOT EXISTS (SELECT 1 FROM computers WHERE ipAddresses = ip OR ipAddresses LIKE '%,' || ip OR ipAddresses LIKE ip || ',%' OR ipAddresses LIKE '%,' || ip || ',%')) END)";

            return andClause;
        }
        /// <summary>
        /// Reads every scan record flagged nonAd = 'True' and orders the list with
        /// SqlScanRecordComparerByIp. This variant does not exclude devices that match computers.
        /// </summary>
        public List<SqlScanRecord> GetAssetDetailSortedDeviceSqlScanRecords()
        {
            var scanRecordsSql = "select id, ip, hostname, sysDescr from scanRecords where nonAd = 'True'";
            DataTable dt = new DataTable();
            var isSuccess = db.GetDataTable(scanRecordsSql, ref dt);
            var records = new List<SqlScanRecord>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var record = new SqlScanRecord();
                record.id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                record.ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                record.hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                record.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, "sysDescr");
               records.Add(record);
            }
            if (records.Count > 0)
            {
                var nonADSorter = new SqlScanRecordComparerByIp();
                records.Sort(nonADSorter);
            }
            return records;
        }
        /// <summary>
        /// Same columns and sort as GetAssetDetailSortedDeviceSqlScanRecords, but devices that
        /// resolve to a known computer by hostname, DNS entry or IP are removed in SQL before any
        /// rows are read.
        /// </summary>
        public List<SqlScanRecord> GetAssetDetailSortedDeviceSqlScanRecordsExcludingMatchingComputers()
        {
            // scan record hosts
            var scanRecordsSql = "select id, ip, hostname, sysDescr from scanRecords where nonAd = 'True'" + GetScanRecordsAndClauseExcludingMatchingComputers();
            DataTable dt = new DataTable();
            var isSuccess = db.GetDataTable(scanRecordsSql, ref dt);
            var records = new List<SqlScanRecord>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var record = new SqlScanRecord();
                record.hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                record.id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                record.ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                record.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, "sysDescr");
                records.Add(record);
            }
            if (records.Count > 0)
            {
                var nonADSorter = new SqlScanRecordComparerByIp();
                records.Sort(nonADSorter);
            }
            return records;
        }


        /// <summary>
        /// Adds sysObjectId and webServerType to the asset columns. Values are read by position, so
        /// the column order in the SELECT must stay in step with the indexes 0 to 5 below.
        /// </summary>
        public List<SqlScanRecord> GetDataExploreSortedDeviceSqlScanRecords()
        {
            var scanRecordsSql = "select id, ip, hostname, sysDescr, sysObjectId, webServerType from scanRecords where nonAd = 'True'";
            DataTable dt = new DataTable();
            var isSuccess = db.GetDataTable(scanRecordsSql, ref dt);
            var records = new List<SqlScanRecord>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var record = new SqlScanRecord();
                record.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                record.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                record.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                record.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                record.sysObjectId = SQLiteDatabase.GetStringFromDataRow(row, 4);
                record.webServerType = SQLiteDatabase.GetStringFromDataRow(row, 5);
                records.Add(record);
            }
            // Rows are cleared once they have been copied into records, since the records keep
            // their own values.
            dt.Clear();
            if (records.Count > 0)
            {
                var nonADSorter = new SqlScanRecordComparerByIp();
                records.Sort(nonADSorter);
            }
            return records;
        }

        /// <summary>
        /// Combines the data-explore columns with the matching-computer exclusion. The positional
        /// reads depend on the SELECT order, which is unchanged by the appended AND clause.
        /// </summary>
        public List<SqlScanRecord> GetDataExploreSortedDeviceSqlScanRecordsExcludingMatchingComputers()
        {
            var scanRecordsSql = "select id, ip, hostname, sysDescr, sysObjectId, webServerType from scanRecords where nonAd = 'True'" + GetScanRecordsAndClauseExcludingMatchingComputers();
            DataTable dt = new DataTable();
            var isSuccess = db.GetDataTable(scanRecordsSql, ref dt);
            var records = new List<SqlScanRecord>();
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var record = new SqlScanRecord();
                record.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                record.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                record.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                record.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                record.sysObjectId = SQLiteDatabase.GetStringFromDataRow(row, 4);
                record.webServerType = SQLiteDatabase.GetStringFromDataRow(row, 5);
                records.Add(record);
            }
            dt.Clear();
            if (records.Count > 0)
            {
                var nonADSorter = new SqlScanRecordComparerByIp();
                records.Sort(nonADSorter);
            }
            return records;
        }

        /// <summary>
        /// The Linux condition comes from MakeSearchTextForLinuxComputerList and is placed directly
        /// after WHERE, so it must be a complete boolean expression. DISTINCT already removes
        /// repeats, and the Contains check guards the list as well. The id -1 is included when
        /// domainless Linux computers exist.
        /// </summary>
        public List<int> GetDomainIdsWithLinuxComputers()
        {
            var domainIdsWithLinuxComputers = new List<int>();
            // grab all distinct domainIds which have linux computers
            var domainIdsSQL = "select distinct domainId from computers where " + NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();
            DataTable dt = new DataTable();
            var result = db.GetDataTable(domainIdsSQL, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var domainId = SQLiteDatabase.GetIntFromDataRow(row, "domainId");
                if (!domainIdsWithLinuxComputers.Contains(domainId))
                {
                    // make sure only pushing a certain domainId once to this
                    // result
                    domainIdsWithLinuxComputers.Add(domainId);
                }
            }
            return domainIdsWithLinuxComputers;
        }

        public Dictionary<int, SqlDomain> GetDomainIdsDomainsWithLinuxComputersDict(List<int> domainIdsWithLinuxComputers)
        {
            var domainIdsDomainsWithLinuxComputersDict = new Dictionary<int, SqlDomain>();
            var sqlDomainList = this.GetDomains();
            foreach (var sqlDomain in sqlDomainList)
            {
                if (domainIdsWithLinuxComputers.Contains(sqlDomain.id))
                {
                    domainIdsDomainsWithLinuxComputersDict.Add(sqlDomain.id, sqlDomain);
                }
            }
            // do the negative domainsIds like the non-ad domain
            if (domainIdsWithLinuxComputers.Contains(-1))
            {
                SqlDomain tempNonADDomain = new SqlDomain();
                tempNonADDomain.id = -1;
                tempNonADDomain.name = NO_DOMAIN_KEY;
                tempNonADDomain.ShortName = NO_DOMAIN_KEY;
                domainIdsDomainsWithLinuxComputersDict.Add(tempNonADDomain.id, tempNonADDomain);
            }
            return domainIdsDomainsWithLinuxComputersDict;
        }

        /// <summary>
        /// domainId is an integer, so it is concatenated without quoting. The Linux condition is
        /// the same one used by GetDomainIdsWithLinuxComputers, so ids found there give consistent
        /// results here.
        /// </summary>
        public List<int> GetLinuxComputerIdsForDomain(int domainId)
        {
            var linuxComputerIdsForDomain = new List<int>();
            // ignore case - not applicable here as the query is about which computers have a particular osPlatform
            var computerIdSQL = "select id from computers where domainId = " + domainId.ToString() + " AND " + NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.MakeSearchTextForLinuxComputerList();
            DataTable dt = new DataTable();
            var result = db.GetDataTable(computerIdSQL, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                if (!linuxComputerIdsForDomain.Contains(computerId))
                {
                    linuxComputerIdsForDomain.Add(computerId);
                }
            }
            return linuxComputerIdsForDomain;
        }


        /// <summary>
        /// Selects computers in the domain that have at least one linuxPackages row, whatever their
        /// OS fields say. DISTINCT with the join gives one row per computer even when it has many
        /// packages.
        /// </summary>
        public List<int> GetLinuxComputerIdsWithLinuxPackagesForDomain(int domainId)
        {
            var linuxComputerIdsForDomain = new List<int>();
            var computerIdSQL = "select distinct comp.id from linuxPackages as pkg join computers as comp on (pkg.computerId = comp.id) where domainId = " + domainId.ToString();
            DataTable dt = new DataTable();
            var result = db.GetDataTable(computerIdSQL, ref dt);
            foreach (System.Data.DataRow row in dt.Rows)
            {
                var computerId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                if (!linuxComputerIdsForDomain.Contains(computerId))
                {
                    linuxComputerIdsForDomain.Add(computerId);
                }
            }
            return linuxComputerIdsForDomain;
        }
    }
}
