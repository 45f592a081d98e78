/*
 * Supplies the counts and lists behind summary statistics. These are row counts from single tables
 * through db.GetCountFromTable with an optional condition, and operating-system tallies over
 * computers. They also include the percentage of enabled users whose passwords never expire, and
 * the computers with unsupported Office installs. Activity is judged against the shared runDate
 * field: an active computer passes Include(runDate) and has a best login date no more than 30 days
 * before runDate. The two operating-system tallies keyed by an empty-OS label are cached in shared
 * dictionaries, so later calls with the same label return the stored result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.Interfaces;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        /// <summary>
        /// Counts domainControllers rows whose status equals the text 'offline'.
        /// </summary>
        public int GetOfflineDcCount()
        {
            int rValue = 0;
            string error = db.GetCountFromTable("domainControllers", "status = 'offline'", ref rValue);
            return rValue;
        }

        /// <summary>
        /// Counts mbsas rows where either the password output or the updates output contains
        /// 'Potential'. A row matching both is counted once, because the two tests are joined with
        /// OR in one condition.
        /// </summary>
        public int GetSecurityPotentialRiskCount()
        {
            int rValue = 0;
            string error = db.GetCountFromTable("mbsas", @"( (passwordOutput like '%Potential%') or (updatesOutput like '%Potential%')) ", ref rValue);
            return rValue;
        }

        /// <summary>
        /// Same as the potential-risk count but for 'Severe'. A row whose outputs contain both
        /// words is counted by both methods.
        /// </summary>
        public int GetSecuritySevereRiskCount()
        {
            int rValue = 0;
            string error = db.GetCountFromTable("mbsas", @"( (passwordOutput like '%Severe%') or (updatesOutput like '%Severe%')) ", ref rValue);
            return rValue;
        }
        /// <summary>
        /// Counts listeningPorts rows whose port is in the fixed list. Each row counts, so one host
        /// listening on several of these ports adds several.
        /// </summary>
        public int GetInsecurePortCount()
        {
            int rValue = 0;
            string error = db.GetCountFromTable("listeningPorts", @"( port in (21,23,5900,3870) ) ", ref rValue);
            return rValue;
        }
        /// <summary>
        /// Delegates entirely to GetCountWinMacLinuxWebServers.
        /// </summary>
        public int GetWebPortsCount()
        {
            int rValue = 0;
            rValue = GetCountWinMacLinuxWebServers();
            return rValue;
        }

        /// <summary>
        /// Passes null as the condition, the form used here for a whole-table count; the mxRecords
        /// and sqlServers counts below do the same.
        /// </summary>
        public int GetExchangeServerCount()
        {
            var rValue = 0;
            string error = db.GetCountFromTable("exchangeServers",null, ref rValue);
            return rValue;
        }

        public int GetMxRecordsCount()
        {
            var rValue = 0;
            string error = db.GetCountFromTable("mxRecords", null, ref rValue);
            return rValue;
        }

        public int GetSqlServersCount()
        {
            var rValue = 0;
            string error = db.GetCountFromTable("sqlServers", null, ref rValue);
            return rValue;
        }

        /// <summary>
        /// Counts ndts rows whose error text contains 'offline' anywhere. SQLite LIKE ignores ASCII
        /// case, so 'Offline' matches too.
        /// </summary>
        public int GetNdtErrorCount()
        {
            var rValue = 0;
            string error = db.GetCountFromTable("ndts", "error like '%offline%'", ref rValue);
            return rValue;
        }

        /// <summary>
        /// Loads every computer with id &gt;= 0 and counts those for which IsMacOs returns true on
        /// their osBestValue. No activity filter is applied.
        /// </summary>
        public int GetComputersMacOsCount()
        {
            int rValue = 0;
            var computers = GetComputerIdNameOsAndIpAddress("id >=0");
            foreach(var comp in computers)
            {
                if (comp.IsMacOs(comp.osBestValue)) rValue++;
            }
            return rValue;
        }

        /// <summary>
        /// Same scan as the macOS count, using IsLinux instead.
        /// </summary>
        public int GetComputersLinuxCount()
        {
            int rValue = 0;
            var computers = GetComputerIdNameOsAndIpAddress("id >=0");
            foreach (var comp in computers)
            {
                if (comp.IsLinux(comp.osBestValue)) rValue++;
            }
            return rValue;
        }

        /// <summary>
        /// Returns operating-system counts for active computers only, across every domain from
        /// GetDomains plus the computers fetched with domain id -1. Results are cached per
        /// emptyString, the label used for computers with no OS value. The cached SortedDictionary
        /// itself is returned, so a caller that changes it also changes what later calls see.
        /// </summary>
        public SortedDictionary<string,int> GetOperatingSystemCountsActiveOnly(string emptyString)
        {
            if (GetOperatingSystemCountsActiveOnlyEmptyStringDict.ContainsKey(emptyString))
            {
                return GetOperatingSystemCountsActiveOnlyEmptyStringDict[emptyString];
            }
            else
            {
                var countsByOs = new SortedDictionary<string, int>();
                var domainList = GetDomains();
                foreach (var domain in domainList)
                {
                    var computers = GetSortedComputersDataForDomainWithCache(domain.id).Values.ToList();
                    AddOperatingSystemCountsActiveOnlyToDict(computers, emptyString, ref countsByOs);
                }
                var computers2 = GetSortedComputersDataForDomainWithCache(-1).Values.ToList();
                AddOperatingSystemCountsActiveOnlyToDict(computers2, emptyString, ref countsByOs);

                // The result is stored only after every group is tallied, so a call that throws
                // before this point leaves nothing cached.
                GetOperatingSystemCountsActiveOnlyEmptyStringDict[emptyString] = countsByOs;

                return countsByOs;
            }
        }

        /// <summary>
        /// Adds one to rValue[os] for each computer that passes Include(runDate) and has a recent
        /// best login. An empty osBestValue is counted under emptyString. The dictionary is added
        /// to, never reset.
        /// </summary>
        public void AddOperatingSystemCountsActiveOnlyToDict(List<Computer> computers, string emptyString, ref SortedDictionary<string, int> rValue)
        {
            foreach (var comp in computers)
            {
                string lastLoginDataType = "";
                // GetBestDateTime chooses between LastLogin and LastLoginTimestamp to give the
                // date compared below.
                var bestLoginDate = GetBestDateTime(comp.LastLogin, comp.LastLoginTimestamp, ref lastLoginDataType);

                if (!comp.Include(runDate)) continue;

                // With a runDate before the year 2000, no computer is counted as active.
                if (runDate.Year < 2000) continue;

                // Example: a best login 20 days before runDate plus 30 days lands after runDate,
                // so the computer counts. A login 31 days before runDate plus 30 days falls short,
                // so it does not.
                if (runDate <= bestLoginDate.AddDays(30))
                {
                    var os = comp.osBestValue;
                    if (os == "") os = emptyString;
                    if (!rValue.ContainsKey(os))
                    {
                        rValue.Add(os, 0);
                    }
                    var val = rValue[os];
                    val++;
                    rValue[os] = val;
                }

            }
        }

        /// <summary>
        /// Counts every computer with id &gt;= 0 by osBestValue with no activity test, and caches
        /// the result per emptyString in a dictionary separate from the active-only cache. Example:
        /// three computers with OS A and one with an empty OS, called with "Unknown", give A:3 and
        /// Unknown:1.
        /// </summary>
        public SortedDictionary<string, int> GetOperatingSystemCounts(string emptyString)
        {
            if (GetOperatingSystemCountsEmptyStringDict.ContainsKey(emptyString))
            {
                return GetOperatingSystemCountsEmptyStringDict[emptyString];
            }
            else
            {

                var rValue = new SortedDictionary<string, int>();

                var computers = GetComputerIdNameOsAndIpAddress("id >=0");
                foreach (var comp in computers)
                {
                    var os = comp.osBestValue;
                    if (os == "") os = emptyString;
                    if (!rValue.ContainsKey(os))
                    {
                        rValue.Add(os, 0);
                    }
                    var val = rValue[os];
                    val++;
                    rValue[os] = val;
                }

                GetOperatingSystemCountsEmptyStringDict[emptyString] = rValue;

                return rValue;
            }
        }

        /// <summary>
        /// Fills caller-owned active and inactive dictionaries across every domain and the domain
        /// id -1 group. Entries are incremented, not reset, and nothing is cached, so two calls
        /// with the same dictionaries double the counts.
        /// </summary>
        public void GetOperatingSystemCountsForActiveAndInactive(ref SortedDictionary<string, int> active, ref SortedDictionary<string, int> inactive, string emptyString)
        {
            var domainList = GetDomains();
            foreach (var domain in domainList)
            {
                var computers = GetSortedComputersDataForDomainWithCache(domain.id).Values.ToList();
                AddOperatingSystemCountsForActiveAndInactiveToDicts(computers, ref active, ref inactive, emptyString);
            }
            var computersNodomain = GetSortedComputersDataForDomainWithCache(-1).Values.ToList();
            AddOperatingSystemCountsForActiveAndInactiveToDicts(computersNodomain, ref active, ref inactive, emptyString);
        }
        /// <summary>
        /// Puts each computer into one of the two dictionaries under its OS label, which is
        /// emptyString when osBestValue is null or empty. A computer is inactive when
        /// Include(runDate) is false, when runDate is before 2000, or when its best login is more
        /// than 30 days before runDate. It is also inactive when the try block throws; otherwise it
        /// is active.
        /// </summary>
        public void AddOperatingSystemCountsForActiveAndInactiveToDicts(List<Computer> computers, ref SortedDictionary<string, int> active, ref SortedDictionary<string, int> inactive, string emptyString)
        {
            foreach (var comp in computers)
            {
                try
                {

                    string lastLoginDataType = "";
                    var bestLoginDate = GetBestDateTime(comp.LastLogin, comp.LastLoginTimestamp, ref lastLoginDataType);

                    // Excluded computers still appear in the totals, under inactive, unlike the
                    // active-only tally, which drops them.
                    if (!comp.Include(runDate))
                    {
                        string osX = comp.osBestValue;
                        if (string.IsNullOrEmpty(comp.osBestValue)) osX = emptyString;
                        if (!inactive.ContainsKey(osX))
                        {
                            inactive.Add(osX, 0);
                        }
                        var valx = inactive[osX];
                        valx++;
                        inactive[osX] = valx;
                        continue;
                    }

                    if (runDate.Year < 2000)
                    {
                        string osY = comp.osBestValue;
                        if (string.IsNullOrEmpty(comp.osBestValue)) osY = emptyString;
                        if (!inactive.ContainsKey(osY))
                        {
                            inactive.Add(osY, 0);
                        }
                        var valy = inactive[osY];
                        valy++;
                        inactive[osY] = valy;
                        continue;
                    }

                    if (runDate <= bestLoginDate.AddDays(30))
                    {
                        string os = comp.osBestValue;
                        if (string.IsNullOrEmpty(comp.osBestValue)) os = emptyString;
                        if (!active.ContainsKey(os))
                        {
                            active.Add(os, 0);
                        }
                        var val = active[os];
                        val++;
                        active[os] = val;

                    }
                    else
                    {
                        string os = comp.osBestValue;
                        if (string.IsNullOrEmpty(comp.osBestValue)) os = emptyString;
                        if (!inactive.ContainsKey(os))
                        {
                            inactive.Add(os, 0);
                        }
                        var val = inactive[os];
                        val++;
                        inactive[os] = val;
                    }
                }
                catch (Exception)
                {
                    // A computer whose processing throws is tallied as inactive instead of being
                    // dropped.
                    string os = comp.osBestValue;
                    if (string.IsNullOrEmpty(comp.osBestValue)) os = emptyString;
                    if (!inactive.ContainsKey(os))
                    {
                        inactive.Add(os, 0);
                    }
                    var val = inactive[os];
                    val++;
                    inactive[os] = val;
                }

            }
        }

        /// <summary>
        /// Returns the percentage of enabled users whose pwdexpires is 'FALSE' and writes that user
        /// count to count. Example: 3 such users out of 12 enabled gives 25.0 and count 3. With no
        /// enabled users it returns -1.0, which callers can tell apart from a real 0%.
        /// </summary>
        public double GetPasswordPolicyPctSetToNeverExpire(ref int count)
        {
            var rValue = -1.0d;
            var total = 0;
            count = 0;
            string error = db.GetCountFromTable("users", @"( access = 'enabled' and pwdexpires='FALSE'  ) ", ref count);
            error = db.GetCountFromTable("users", @"access = 'enabled'", ref total);
            if (total > 0)
            {
                rValue = ((double)count / (double)total) * 100.0d;
            }
            return rValue;
        }

        /// <summary>
        /// Builds sorted "computer name / app name" lines for the Office installs
        /// IsUnsupportedOffice flags. Each affected computer id is appended once to the caller's
        /// unsupportedOfficeComputerIds, which is not cleared first. Only computers in
        /// computersToCheck produce results. With specificComputer set, both queries are narrowed
        /// to its id and run only if it passes Include(runDate); it must still be in
        /// computersToCheck.
        /// </summary>
        public List<string> GetUnsupportedOfficeIssueLineItems(ref List<int> unsupportedOfficeComputerIds, List<Computer> computersToCheck, Computer specificComputer = null)
        {
            // These two values are passed to IsUnsupportedOffice: 0 with rows from the Windows
            // apps table, 1 with rows from macOsApps.
            int x86 = 0;
            int x64 = 1;

            var lineItems = new List<string>();

            // The filters select apps whose name contains both 'Office' and 'Microsoft' and none
            // of the listed words; the macOS query also excludes 'OfficeJet'. Both strings end
            // inside a WHERE clause, which lets the per-computer branch append " and computerId =
            // ..." to them.
            var winList = "select * from apps where name like '%Office%' and name like '%Microsoft%' and name not like '%Update%' and name not like '%Runtime%' and name not like '%Service Pack%' and name not like '%Compatibility Pack%' and name not like '%MUI%' and name not like '%Components%' and name not like '%Proof%' and name not like '%Assemblies%' and name not like '%Disc%' and name not like '%Developer%' and name not like '%Tool%' and name not like '%Open%' and name not like '%XML%' and name not like '%SDK%' and name not like '%Outils%' and name not like '%Access%' and name not like '%database%' and name not like '%engine%' and name not like '%Configuration%' and name not like '%Analyzer%' and name not like '%Synergy%' and name not like '%Explorer%' and name not like '%Integration%'";
            var macList = "select * from macOsApps where name like '%Office%' and name like '%Microsoft%' and name not like '%Update%' and name not like '%Runtime%' and name not like '%Service Pack%' and name not like '%Compatibility Pack%' and name not like '%MUI%' and name not like '%Components%' and name not like '%Proof%' and name not like '%Assemblies%' and name not like '%Disc%' and name not like '%OfficeJet%' and name not like '%Developer%' and name not like '%Tool%' and name not like '%Open%' and name not like '%XML%' and name not like '%SDK%' and name not like '%Outils%' and name not like '%Access%' and name not like '%database%' and name not like '%engine%' and name not like '%Configuration%' and name not like '%Analyzer%' and name not like '%Synergy%' and name not like '%Explorer%' and name not like '%Integration%'";


            if (specificComputer == null)
            {

                #region Windows
                var dtWinApps = new DataTable();
                // A failure in the query or while reading rows ends this platform's pass. Lines
                // gathered so far are kept, and the macOS pass still runs.
                try
                {
                    db.GetDataTable(winList, ref dtWinApps);
                    foreach (DataRow drApp in dtWinApps.Rows)
                    {
                        var computerId = SQLiteDatabase.GetIntFromDataRow(drApp, "computerId");
                        var appName = SQLiteDatabase.GetStringFromDataRow(drApp, "name");

                        if (ComputersListContainsComputerId(computersToCheck, computerId))
                        {
                            if (IsUnsupportedOffice(appName, x86))
                            {
                                var computerName = ComputersListGetComputerName(computersToCheck, computerId);
                                var lineItem = computerName + " / " + appName;

                                // The same computer and app name pair can come from several rows
                                // but yields one line.
                                if (!lineItems.Contains(lineItem))
                                {
                                    lineItems.Add(lineItem);
                                }

                                if (!unsupportedOfficeComputerIds.Contains(computerId))
                                {
                                    unsupportedOfficeComputerIds.Add(computerId);
                                }
                            }
                        }

                    }
                }
                catch { }
                #endregion

                #region macOS
                var dtMacApps = new DataTable();
                try
                {
                    db.GetDataTable(macList, ref dtMacApps);
                    foreach (DataRow drApp in dtMacApps.Rows)
                    {
                        var computerId = SQLiteDatabase.GetIntFromDataRow(drApp, "computerId");
                        var appName = SQLiteDatabase.GetStringFromDataRow(drApp, "name");

                        if (ComputersListContainsComputerId(computersToCheck, computerId))
                        {
                            if (IsUnsupportedOffice(appName, x64))
                            {
                                var computerName = ComputersListGetComputerName(computersToCheck, computerId);
                                var lineItem = computerName + " / " + appName;

                                if (!lineItems.Contains(lineItem))
                                {
                                    lineItems.Add(lineItem);
                                }

                                if (!unsupportedOfficeComputerIds.Contains(computerId))
                                {
                                    unsupportedOfficeComputerIds.Add(computerId);
                                }
                            }
                        }
                    }
                }
                catch { }
                #endregion
            }
            else
            {
                if (specificComputer.Include(runDate))
                {
                    #region Windows
                    var dtWinApps = new DataTable();
                    try
                    {
                        // specificComputer.Id is appended as a number to the shared Windows
                        // filter.
                        db.GetDataTable(winList + " and computerId = " + specificComputer.Id, ref dtWinApps);
                        foreach (DataRow drApp in dtWinApps.Rows)
                        {
                            var computerId = SQLiteDatabase.GetIntFromDataRow(drApp, "computerId");
                            var appName = SQLiteDatabase.GetStringFromDataRow(drApp, "name");

                            if (ComputersListContainsComputerId(computersToCheck, computerId))
                            {
                                if (IsUnsupportedOffice(appName, x86))
                                {
                                    var computerName = ComputersListGetComputerName(computersToCheck, computerId);
                                    var lineItem = computerName + " / " + appName;

                                    if (!lineItems.Contains(lineItem))
                                    {
                                        lineItems.Add(lineItem);
                                    }
                                    if (!unsupportedOfficeComputerIds.Contains(computerId))
                                    {
                                        unsupportedOfficeComputerIds.Add(computerId);
                                    }
                                }
                            }

                        }
                    }
                    catch { }
                    #endregion

                    #region macOS
                    var dtMacApps = new DataTable();
                    try
                    {
                        // Same narrowing for the macOS table.
                        db.GetDataTable(macList + " and computerId = " + specificComputer.Id, ref dtMacApps);
                        foreach (DataRow drApp in dtMacApps.Rows)
                        {
                            var computerId = SQLiteDatabase.GetIntFromDataRow(drApp, "computerId");
                            var appName = SQLiteDatabase.GetStringFromDataRow(drApp, "name");

                            if (ComputersListContainsComputerId(computersToCheck, computerId))
                            {
                                if (IsUnsupportedOffice(appName, x64))
                                {
                                    var computerName = ComputersListGetComputerName(computersToCheck, computerId);
                                    var lineItem = computerName + " / " + appName;

                                    if (!lineItems.Contains(lineItem))
                                    {
                                        lineItems.Add(lineItem);
                                    }
                                    if (!unsupportedOfficeComputerIds.Contains(computerId))
                                    {
                                        unsupportedOfficeComputerIds.Add(computerId);
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    #endregion
                }
            }

            // Sorting makes the output order independent of the query row order.
            lineItems.Sort();
            return lineItems;
        }

        /// <summary>
        /// Loads the base details for each computer id &gt;= 0, one at a time, and keeps those
        /// passing Include(runDate); this costs one GetComputerDetails call per computer.
        /// </summary>
        public List<Computer> GetComputersIncludedByRunDatePartsBase()
        {
            var returnList = new List<Computer>();
            var listOfIds = GetComputerIds("id >= 0");
            foreach (var id in listOfIds)
            {
                Computer computer = GetComputerDetails(id, ComputerParts.Base);
                if (computer.Include(runDate))
                {
                    returnList.Add(computer);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Linear search by Id. It is called once per matching app row, so the cost grows with the
        /// number of rows times the list size.
        /// </summary>
        public bool ComputersListContainsComputerId(List<Computer> computers, int computerId)
        {
            foreach (var comp in computers)
            {
                if (comp.Id == computerId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the Name of the first computer with that Id, or an empty string when none
        /// matches. An empty name gives a line that starts with " / ".
        /// </summary>
        public string ComputersListGetComputerName(List<Computer> computers, int computerId)
        {
            foreach (var comp in computers)
            {
                if (comp.Id == computerId)
                {
                    return comp.Name;
                }
            }
            return "";
        }
    }
}
