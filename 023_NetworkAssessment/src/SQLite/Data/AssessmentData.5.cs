/*
 * Reads the assessment SQLite database and turns query rows into report collections: shares
 * grouped by computer or domain, installed applications per computer or domain, and password and
 * update results from the mbsas table. Each public method builds SQL text, fills a DataTable
 * through db.GetDataTable and reads columns by position with the GetStringFromDataRow and
 * GetIntFromDataRow row helpers. Most application methods follow one pipeline. The query filters
 * rows, ReplaceApplicationNameWithSpecialCase folds agent names, a KB-number regex drops update
 * entries, IndexOfSecond cuts versions to two parts, and a lowercase name-version key merges
 * groups that become equal. The Linux package methods instead drop names found in an embedded
 * manifest and collapse packages sharing a dash-separated stem. Many methods catch and discard
 * exceptions, so a failing query or row gives an empty or partial result instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using NetworkAssessment.Util;
using NetworkAssessment.Properties;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : System.IDisposable
    {

        #region public methods

       

        /// <summary>
        /// Lists the Linux shares of every computer in one domain, one inner list per share row,
        /// ordered by computer id and then directory. A domain with no matching rows gives an empty
        /// list.
        /// </summary>
        public List<List<string>> GetNetworkFileSystemShareLinuxByDomain(int domainId)
        {
            DataTable table = new DataTable();
            List<List<string>> rows = new List<List<string>>();
            // The inner join drops share rows whose computerId has no computers row, and the
            // domain filter is applied to the computer, not to the share.
            string sql = "select lns.computerId, lns.directory, c.name from linuxNetworkShares as lns join computers as c on lns.computerId = c.id where c.domainId = " + domainId.ToString() + " order by lns.computerId, directory";
            db.GetDataTable(sql, ref table);
            foreach (DataRow row in table.Rows)
            {
                string computerId = row.GetStringFromDataRow(0);
                string directory = row.GetStringFromDataRow(1);
                string computerName = row.GetStringFromDataRow(2);
                // The output order is id, name, directory, which differs from the column order of
                // the query (id, directory, name), so callers index by this order.
                rows.Add(new List<string> { computerId, computerName,directory });
            }
            return rows;
        }



        /// <summary>
        /// Groups every row of the shares table under its computer and each computer under a domain
        /// name. It relies on the query ordering rows by computerId, so all shares of one computer
        /// are contiguous and the computer is looked up only when the id changes. Any exception
        /// ends the loop and returns what was built so far.
        /// </summary>
        public SortedDictionary<string, List<SqlComputer>> GetNetworkShares(bool renameNoDomainToOther)
        {
            // Keys compare case-insensitively, so domain names such as "Corp" and "CORP" fall into
            // one bucket, and the sorted dictionary enumerates domains alphabetically.
            SortedDictionary<string, List<SqlComputer>> list = new SortedDictionary<string, List<SqlComputer>>(StringComparer.InvariantCultureIgnoreCase);

            try
            {
                DataTable table = new DataTable();
                db.GetDataTable("select computerId, name, type, path from shares order by computerId, name", ref table);

                // These carry state between loop rows: the id of the last computer looked up and
                // the SqlComputer that receives following share rows.
                string oldcomputerId = "";
                SqlComputer computer = null;
                string oldDomain = "";
                List<SqlComputer> computers = null;
                foreach (DataRow row in table.Rows)
                {
                    string computerId = row.GetStringFromDataRow(0);
                    // A new computerId means the previous computer's shares are finished, so the
                    // computer and its domain are looked up once for this block of rows.
                    if (oldcomputerId != computerId)
                    {
                        DataTable computersTable = new DataTable();
                        db.GetDataTable("select domainId, name, dnsEntries from computers where id = " + computerId, ref computersTable);
                        // A share whose computer row is missing is skipped. oldcomputerId is not
                        // updated here, so each further share row with that id repeats the lookup
                        // and is skipped too.
                        if (computersTable.Rows.Count < 1)
                            continue;
                        string domainId = computersTable.Rows[0].GetStringFromDataRow(0);
                        string name = computersTable.Rows[0].GetStringFromDataRow(1);
                        string dnsEntries = computersTable.Rows[0].GetStringFromDataRow(2);

                        // A domainId of "-1" marks a computer without a domain row, so its domain
                        // is worked out from its DNS entries by GetComputersDomain; otherwise
                        // GetDomainName resolves the id, passing the rename flag.
                        if (domainId == "-1")
                            oldDomain = GetComputersDomain(dnsEntries);
                        else
                            oldDomain = GetDomainName(domainId, renameNoDomainToOther);

                        // A new SqlComputer is made for each id change, so two different computers
                        // with the same name appear as two entries in the same domain list.
                        computer = new SqlComputer();
                        computer.name = name;

                        if (!list.ContainsKey(oldDomain))
                        {
                            computers = new List<SqlComputer>();
                            list.Add(oldDomain, computers);
                        }
                        list[oldDomain].Add(computer);

                        // Recorded only after the lookup succeeds, so the share rows that follow
                        // attach to this computer.
                        oldcomputerId = computerId;
                    }

                    SqlShare ni = new SqlShare();
                    ni.name = row.GetStringFromDataRow(1);
                    ni.type = row.GetStringFromDataRow(2);
                    ni.path = row.GetStringFromDataRow(3);
                    // Every share row, including the first of each block, is added to the computer
                    // found at the most recent id change.
                    computer.networkShares.Add(ni);
                }
            }
            catch
            { }

            return list;
        }

        /// <summary>
        /// Lists the non-component, non-update applications of one Windows computer. Entries are
        /// not deduplicated, so two rows with the same name give two list items. A row that throws
        /// is dropped, and a failing query gives an empty list.
        /// </summary>
        public List<Application> GetWindowsMajorAppsForComputer(int computerId, bool shortenVersion = false)
        {
            List<Application> applications = new List<Application>();

            try
            {
                DataTable table = new DataTable();
                // The filters run in SQLite. Rows with systemComponent equal to 1 are excluded,
                // and a NULL systemComponent also fails the comparison. LIKE here is
                // case-insensitive for ASCII, so "hotfix" is excluded as well as "Hotfix".
                string stats = db.GetDataTable("select a.name, a.version from apps as a where a.computerId=" + computerId + " and (a.systemComponent <> 1 )  AND a.name not like '%Hotfix%' AND a.name not like '%(KB%' AND a.name not like '%Security Update for Windows%' ", ref table);

                

                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name =ReplaceApplicationNameWithSpecialCase(app.Name);
                        // The pattern is unanchored, so any name containing KB followed by six
                        // digits is skipped, including longer numbers such as KB1234567. This
                        // catches update names the SQL filters miss, such as ones without the
                        // opening parenthesis.
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}",System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if(m.Success)
                        {
                            continue;
                        }


                        app.Version = row.GetStringFromDataRow(1);
                        // With shortenVersion, the text is cut before the second dot:
                        // "16.0.4266.1001" has its second dot at index 4 and becomes "16.0".
                        // Versions with fewer than two dots, such as "16" or "16.0", stay
                        // unchanged.
                        if (shortenVersion)
                        {
                            int index = IndexOfSecond(app.Version, ".");
                            if (index != -1)
                            {
                                app.Version = app.Version.Substring(0, index);
                            }
                        }
                        applications.Add(app);
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applications;
        }

        /// <summary>
        /// Buckets the filtered application rows of the apps table by computerId, with full, uncut
        /// versions. A computer appears only if at least one of its rows survives the filters, and
        /// its list keeps duplicate names.
        /// </summary>
        public Dictionary<int, List<Application>> GetDomainWindowsMajorAppsByComputer( int domainId)
        {
            
            Dictionary<int, List<Application>> applicationsByComputer = new Dictionary<int, List<Application>>();
            try
            {
                DataTable table = new DataTable();
                string stats = db.GetDataTable("select a.name, a.version,a.computerId from apps as a where (a.systemComponent <> 1 )  AND a.name not like '%Hotfix%' AND a.name not like '%(KB%' AND a.name not like '%Security Update for Windows%' ", ref table);
                
                
                
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }


                        app.Version = row.GetStringFromDataRow(1);
                        // The integer computer id from the third column is the dictionary key. A
                        // new list is created the first time an id is seen.
                        int computerId = row.GetIntFromDataRow(2);

                        if (!applicationsByComputer.ContainsKey(computerId))
                        {
                            applicationsByComputer[computerId] = new List<Application>();
                        }

                        applicationsByComputer[computerId].Add(app);
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsByComputer;
        }



        /// <summary>
        /// Builds one entry per macOS application and two-part version for a domain, with an
        /// install count and up to three sample computer names. SQLite groups rows by name and
        /// version case-insensitively; the groups are then merged again in C# after renaming and
        /// version cutting.
        /// </summary>
        public Dictionary<string, Application> GetMacOsMajorAppsForDomain(int domainId)
        {
            Dictionary<string, Application> applicationsDict = new Dictionary<string, Application>();
            try
            {
                DataTable table = new DataTable();
                // group_concat joins the computer names of each group with commas, and count(*)
                // counts rows in the group. A computer that has the same name and version twice
                // adds two to the count.
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from macOsApps as a join computers as b on (a.computerId = b.id AND domainId = " + domainId + ") group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table);
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }
                        app.Version = row.GetStringFromDataRow(1);
                        // The version is cut to its first two parts before it becomes part of the
                        // key. For example "10.0.1" and "10.0.2" both become "10.0".
                        int index = IndexOfSecond(app.Version, ".");
                        if (index != -1) app.Version = app.Version.Substring(0, index);

                        string computerList = row.GetStringFromDataRow(2);
                        // The names come back comma-joined, so they are split, sorted
                        // alphabetically and cut to the first three as a sample for the report.
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        if (app.computerList.Count > 3) app.computerList.RemoveRange(3, app.computerList.Count - 3);
                        app.count = row.GetIntFromDataRow(3);

                        // The key is built after renaming and version cutting. That can make
                        // different SQL groups equal, such as "10.0.1" and "10.0.2", or two Pridavex
                        // Agent entries, so they are merged.
                        string key = app.Name.ToLower() + "-" + app.Version.ToLower();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            // On a merge the counts are added, but the combined list is not sorted
                            // again. If the first group already holds three names, the trim keeps
                            // those three. For example, a group on A, B, C, D with count 4 merged
                            // with a group on E with count 1 gives count 5 and names A, B, C.
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                            if (applicationsDict[key].computerList.Count > 3)
                            {
                                applicationsDict[key].computerList.RemoveRange(3, applicationsDict[key].computerList.Count - 3);
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsDict;
        }


        /// <summary>
        /// Lists the distinct macOS applications of one computer by lowercase name and two-part
        /// version, keeping the first row read for each key. Count and computer list are not
        /// filled. Failures are logged through ReportLogger instead of being discarded.
        /// </summary>
        public List<Application> GetMacOsMajorAppsForComputer( int computerId)
        {
            Dictionary<string, Application> applicationsDict = new Dictionary<string, Application>();
            try
            {
                DataTable table = new DataTable();
                string stats = db.GetDataTable("select macOsApps.name, macOsApps.version from macOsApps where macOsApps.computerId = " + computerId.ToString() + " order by macOsApps.name", ref table);
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }
                        app.Version = row.GetStringFromDataRow(1);
                        int index = IndexOfSecond(app.Version, ".");
                        if (index != -1) app.Version = app.Version.Substring(0, index);

                        string key = app.Name.ToLower() + "-" + app.Version.ToLower();
                        // When two rows collapse to the same key, the later one is ignored. The
                        // query orders only by name, so which of two versions is kept is not fixed
                        // by the SQL.
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                    }
                    catch (Exception ex)
                    { 
                        ReportLogger.Log(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            // The list comes from the dictionary's enumeration, which is not guaranteed to follow
            // the query's name order.
            return applicationsDict.Values.ToList();
        }


        /// <summary>
        /// Collects the lowercase package names from the embedded manifest resource, which has one
        /// package per line with the name as the first whitespace-separated token. The set is
        /// rebuilt on every call.
        /// </summary>
        private HashSet<string> GetLinuxPreInstalledPackages()
        {
            HashSet<string> preInstalledPackages = new HashSet<string>();
            string ubuntuManifest = Properties.Resources.Ubuntu20_04_manifest;
            // Splitting on all three line-ending forms lets the resource load the same way
            // whatever line endings it was saved with, and empty lines are dropped.
            string[] split = ubuntuManifest.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in split)
            {
                string[] split2 = line.Split();
                if (split2.Length > 0)
                {
                    // Names are lowercased, and callers lowercase before lookup, so the match is
                    // case-insensitive.
                    preInstalledPackages.Add(split2[0].ToLower());
                }
            }
            return preInstalledPackages;
        }

        /// <summary>
        /// Merges a Linux package into the entry already stored under the same name. The name must
        /// already be a key, or the indexer throws KeyNotFoundException. Computer names are
        /// appended and counts summed.
        /// </summary>
        private void AddLinuxPackageForExisting(Dictionary<string, Application> apps, Application app)
        {
            Application oldApp = apps[app.Name];
            oldApp.computerList.AddRange(app.computerList);
            oldApp.count += app.count;

            // The new version is compared with the whole accumulated text, not with each earlier
            // value. "1.2" then "1.3" gives "1.2, 1.3", and another "1.2" after that is appended
            // again, giving "1.2, 1.3, 1.2".
            if (oldApp.Version != app.Version)
            {
                oldApp.Version = oldApp.Version + ", " + app.Version;
            }
            if (oldApp.OsType != app.OsType)
            {
                oldApp.OsType = oldApp.OsType + ", " + app.OsType;
            }
        }

        /// <summary>
        /// Returns a list of non-preinstalled linux packages for all linux machines in the domain
        /// </summary>
        /// <param name="domainId"></param>
        /// <returns></returns>
        public Dictionary<string, Application> GetLinuxOsMajorAppsForDomain(int domainId)
        {
            // Groups the domain's Linux package rows by name and version case-insensitively, with
            // comma-joined computer names and a row count. Ordering by name lets packages that
            // share a stem be handled in name order.
            string stats = "select linPkgs.name, linPkgs.version, group_concat(comp.name), count(*) from linuxPackages as linPkgs " +
                "Inner Join computers as comp On comp.id = linPkgs.computerId where comp.domainId = " + domainId.ToString() + " group by linPkgs.name Collate nocase" +
                ",linPkgs.version Collate NOCASE order by linPkgs.name ";

            DataTable table = new DataTable();
            string error = db.GetDataTable(stats, ref table);

            HashSet<string> preInstalledPackages = GetLinuxPreInstalledPackages();
            Dictionary<string, Application> addedLinuxPackages = new Dictionary<string, Application>();
            Dictionary<string, string> linuxPackagesList = new Dictionary<string, string>();
            foreach (DataRow row in table.Rows)
            {
                string name = row.GetStringFromDataRow(0);
                string version = row.GetStringFromDataRow(1);
                string computerList = row.GetStringFromDataRow(2);
                int count = row.GetIntFromDataRow(3);

                // Packages listed in the manifest are skipped before anything else, whatever their
                // case.
                if (preInstalledPackages.Contains(name.ToLower()))
                {
                    continue;
                }

                Application app = new Application();
                app.Name = name;

                // Unlike the Windows and macOS methods, names are trimmed, and the full list is
                // kept without sorting or a three-name cap.
                app.computerList = computerList.Split(',').Select(s => s.Trim()).ToList();
                app.OsType = "Linux";
                app.count = count;
                app.Version = version;


                // Packages whose name starts with "lib" are skipped. The check is case-sensitive,
                // so "Lib..." would be kept.
                if (name.StartsWith("lib"))
                {
                    continue;
                }

                // A dashed name is reduced to a stem by cutting at its last dash, so "python3-apt"
                // has the stem "python3". linuxPackagesList maps each stem to the first full name
                // stored for it, or to the marker "notFirst" once the stem has been collapsed.
                if (name.Contains("-"))
                {
                    string temp = name.Substring(0, name.LastIndexOf("-"));
                    if (linuxPackagesList.ContainsKey(temp))
                    {
                        // On the second distinct package with a stem, the first stored entry is
                        // moved to the key "stem-*" and renamed. For example, after "python3-apt",
                        // the arrival of "python3-yaml" turns the entry into "python3-*". The new
                        // package itself is not added or merged, so the wildcard entry keeps only
                        // the first package's version, count and computers.
                        if (linuxPackagesList[temp] != "notFirst")
                        {
                            string oldLinName = linuxPackagesList[temp];
                            Application oldLinApp = addedLinuxPackages[oldLinName];
                            addedLinuxPackages.Remove(oldLinName);
                            string newLinName = temp + "-*";
                            oldLinApp.Name = newLinName;
                            addedLinuxPackages.Add(newLinName, oldLinApp);
                            // After the marker is set, further packages with this stem fall
                            // through without any change.
                            linuxPackagesList[temp] = "notFirst";
                        }
                    }
                    else
                    {
                        linuxPackagesList.Add(temp, name);
                        addedLinuxPackages.Add(app.Name, app);
                    }
                }
                else
                {
                    // A dashless name seen again comes from another version group of the same
                    // package. It is merged, so "curl" 7.68 with count 3 and "curl" 7.81 with
                    // count 2 become one entry with version "7.68, 7.81" and count 5.
                    if (addedLinuxPackages.ContainsKey(app.Name))
                    {
                        AddLinuxPackageForExisting(addedLinuxPackages, app);
                    }
                    else
                    {
                        addedLinuxPackages.Add(app.Name, app);
                    }
                }
            }
            return addedLinuxPackages;
        }
        /// <summary>
        /// Runs the same Linux filtering and stem collapsing as the domain method on one computer's
        /// packages. No computer list or count is set, and the result comes from dictionary
        /// enumeration.
        /// </summary>
        public List<Application> GetLinuxOSMajorAppsForComputer(int computerId)
        {
            string stats = "select linPkgs.name, linPkgs.version from linuxPackages as linPkgs where linPkgs.computerId = " + computerId.ToString() + " order by linPkgs.name ";
            DataTable table = new DataTable();
            string error = db.GetDataTable(stats, ref table);

            HashSet<string> preInstalledPackages = GetLinuxPreInstalledPackages();
            Dictionary<string, Application> addedLinuxPackages = new Dictionary<string, Application>();
            Dictionary<string, string> linuxPackagesList = new Dictionary<string, string>();
            foreach (DataRow row in table.Rows)
            {
                string name = row.GetStringFromDataRow(0);
                string version = row.GetStringFromDataRow(1);

                if (preInstalledPackages.Contains(name.ToLower()))
                {
                    continue;
                }

                Application app = new Application();
                app.Name = name;

                app.OsType = "Linux";
                app.Version = version;


                if (name.StartsWith("lib"))
                {
                    continue;
                }

                if (name.Contains("-"))
                {
                    string temp = name.Substring(0, name.LastIndexOf("-"));
                    if (linuxPackagesList.ContainsKey(temp))
                    {
                        if (linuxPackagesList[temp] != "notFirst")
                        {
                            string oldLinName = linuxPackagesList[temp];
                            Application oldLinApp = addedLinuxPackages[oldLinName];
                            addedLinuxPackages.Remove(oldLinName);
                            string newLinName = temp + "-*";
                            oldLinApp.Name = newLinName;
                            addedLinuxPackages.Add(newLinName, oldLinApp);
                            linuxPackagesList[temp] = "notFirst";
                        }
                    }
                    else
                    {
                        linuxPackagesList.Add(temp, name);
                        addedLinuxPackages.Add(app.Name, app);
                    }
                }
                else
                {
                    if (addedLinuxPackages.ContainsKey(app.Name))
                    {
                        AddLinuxPackageForExisting(addedLinuxPackages, app);
                    }
                    else
                    {
                        addedLinuxPackages.Add(app.Name, app);
                    }
                }
            }
            return addedLinuxPackages.Values.ToList();
        }

        /// <summary>
        /// Builds the domain summary of Windows applications with the SQL update filters, two-part
        /// versions and a three-name sample per entry. Its merging rules match
        /// GetMacOsMajorAppsForDomain.
        /// </summary>
        public Dictionary<string, Application> GetWindowsMajorAppsForDomain(int domainId)
        {
            Dictionary<string, Application> applicationsDict = new Dictionary<string, Application>();
            try
            {
                DataTable table = new DataTable();
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from apps as a join computers as b on (a.computerId = b.id AND domainId = " + domainId + ") where (a.systemComponent <> 1 ) AND a.name not like '%Hotfix%' AND a.name not like '%(KB%' AND a.name not like '%Security Update for Windows%' group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table);
                
                
                
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if(m.Success)
                        {
                            continue;
                        }
                        app.Version = row.GetStringFromDataRow(1);
                        int index = IndexOfSecond(app.Version, ".");
                        if (index != -1) app.Version = app.Version.Substring(0, index);

                        string computerList = row.GetStringFromDataRow(2);
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        // The list is sorted before trimming, so the three kept names are the
                        // alphabetically first of this SQL group.
                        if (app.computerList.Count > 3) app.computerList.RemoveRange(3, app.computerList.Count - 3);
                        app.count = row.GetIntFromDataRow(3);

                        // The cut version and the Pridavex rename can make different SQL groups
                        // collide, so counts and computers are merged under one key.
                        string key = app.Name.ToLower() + "-" + app.Version.ToLower();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                            if (applicationsDict[key].computerList.Count > 3)
                            {
                                applicationsDict[key].computerList.RemoveRange(3, applicationsDict[key].computerList.Count - 3);
                            }
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsDict;
        }

        

        /// <summary>
        /// Maps each application name to the name used for grouping. Most names are returned
        /// unchanged.
        /// </summary>
        public string ReplaceApplicationNameWithSpecialCase(string origName)
        {
            // An agent installed for several organizations on one computer is listed
            // under a different name for each installation, so all Pridavex Agent entries
            // are combined under a single name.
            string toReturn = origName;

            // The prefix test is case-sensitive and uses the current culture, so any name
            // beginning with the agent prefix, whatever follows it, becomes the bare prefix.
            if (origName.StartsWith("Pridavex Agent"))
            {
                toReturn = "Pridavex Agent";
            }
            return toReturn;
        }


        /// <summary>
        /// Builds one dictionary across all computers: first Windows applications from apps, then
        /// macOS applications from macOsApps, keyed by lowercase name and numeric version. The same
        /// name and version on both platforms merge into one entry, with counts summed and computer
        /// lists concatenated. Each pass has its own try, so a failure in the first still lets the
        /// second run.
        /// </summary>
        public Dictionary<string, ApplicationAnyOs> GetMajorAppsAnyOs()
        {
            Dictionary<string, ApplicationAnyOs> applicationsDict = new Dictionary<string, ApplicationAnyOs>();

            try
            {
                DataTable table1 = new DataTable();
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from apps as a join computers as b on (a.computerId = b.id) where (a.systemComponent <> 1 ) AND a.name not like '%Hotfix%' AND a.name not like '%(KB%' AND a.name not like '%Security Update for Windows%' group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table1);
                foreach (DataRow row in table1.Rows)
                {
                    try
                    {
                        ApplicationAnyOs app = new ApplicationAnyOs();
                        app.Name = row.GetStringFromDataRow(0);

                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);

                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }

                        string versionstr = row.GetStringFromDataRow(1);
                        // The version is cut to two parts and parsed as a decimal, so "1.2.3"
                        // becomes 1.2M. decimal.Parse and ToString use the current culture's
                        // number format.
                        int index = IndexOfSecond(versionstr, ".");
                        if (index != -1) versionstr = versionstr.Substring(0, index);
                        try
                        {
                            app.Version = decimal.Parse(versionstr);
                        }
                        catch (Exception)
                        {
                            // Any version that fails to parse becomes -1, so all non-numeric
                            // versions of one application share the key "name--1".
                            app.Version = -1M;
                        }
                        string computerList = row.GetStringFromDataRow(2);
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        app.count = row.GetIntFromDataRow(3);

                        // The key uses the decimal's text, so "16" and "16.0" give different keys,
                        // "name-16" and "name-16.0", because the decimal keeps its trailing zero.
                        string key = app.Name.ToLower() + "-" + app.Version.ToString();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            // Here the merged computer list is neither sorted nor trimmed.
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }


            try
            {
                DataTable table1 = new DataTable();
                // The macOS pass has no component or update filters in SQL. Only the KB regex
                // below removes update-like names.
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from macOsApps as a join computers as b on (a.computerId = b.id) group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table1);
                foreach (DataRow row in table1.Rows)
                {
                    try
                    {
                        ApplicationAnyOs app = new ApplicationAnyOs();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }
                        string versionstr = row.GetStringFromDataRow(1);
                        int index = IndexOfSecond(versionstr, ".");
                        if (index != -1) versionstr = versionstr.Substring(0, index);
                        try
                        {
                            app.Version = decimal.Parse(versionstr);
                        }
                        catch (Exception)
                        {
                            app.Version = -1M;
                        }


                        string computerList = row.GetStringFromDataRow(2);
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        app.count = row.GetIntFromDataRow(3);

                        string key = app.Name.ToLower() + "-" + app.Version.ToString();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsDict;
        }


        /// <summary>
        /// Same grouping and key merging as GetMacOsMajorAppsForDomain, but every computer name is
        /// kept. The merged list is sorted again after each merge.
        /// </summary>
        public Dictionary<string, Application> GetMacOsMajorAppsForDomainAllComputers(int domainId)
        {
            Dictionary<string, Application> applicationsDict = new Dictionary<string, Application>();
            try
            {
                DataTable table = new DataTable();
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from macOsApps as a join computers as b on (a.computerId = b.id AND domainId = " + domainId + ") group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table);
                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }
                        app.Version = row.GetStringFromDataRow(1);
                        int index = IndexOfSecond(app.Version, ".");
                        if (index != -1) app.Version = app.Version.Substring(0, index);

                        string computerList = row.GetStringFromDataRow(2);
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        app.count = row.GetIntFromDataRow(3);

                        string key = app.Name.ToLower() + "-" + app.Version.ToLower();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                            // Sorting after AddRange keeps the full list alphabetical across
                            // merged groups.
                            applicationsDict[key].computerList.Sort();
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsDict;
        }
        /// <summary>
        /// Windows version of the full-list domain summary: the same SQL filters as
        /// GetWindowsMajorAppsForDomain, with no three-name cap, and lists sorted again after each
        /// merge.
        /// </summary>
        public Dictionary<string, Application> GetWindowsMajorAppsForDomainAllComputers(int domainId)
        {
            Dictionary<string, Application> applicationsDict = new Dictionary<string, Application>();
            try
            {
                DataTable table = new DataTable();
                string stats = db.GetDataTable("select a.name, a.version, group_concat(b.name), count(*) from apps as a join computers as b on (a.computerId = b.id AND domainId = " + domainId + ") where (a.systemComponent <> 1 ) AND a.name not like '%Hotfix%' AND a.name not like '%(KB%' AND a.name not like '%Security Update for Windows%' group by a.name COLLATE NOCASE, a.version COLLATE NOCASE", ref table);



                foreach (DataRow row in table.Rows)
                {
                    try
                    {
                        Application app = new Application();
                        app.Name = row.GetStringFromDataRow(0);
                        app.Name = ReplaceApplicationNameWithSpecialCase(app.Name);


                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[Kk][Bb][0-9]{6}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                        System.Text.RegularExpressions.Match m = r.Match(app.Name);
                        if (m.Success)
                        {
                            continue;
                        }


                        app.Version = row.GetStringFromDataRow(1);
                        int index = IndexOfSecond(app.Version, ".");
                        if (index != -1) app.Version = app.Version.Substring(0, index);

                        string computerList = row.GetStringFromDataRow(2);
                        string[] computerArray = computerList.Split(',');
                        app.computerList = new List<string>(computerArray);
                        app.computerList.Sort();
                        app.count = row.GetIntFromDataRow(3);

                        string key = app.Name.ToLower() + "-" + app.Version.ToLower();
                        if (!applicationsDict.ContainsKey(key))
                        {
                            applicationsDict.Add(key, app);
                        }
                        else
                        {
                            applicationsDict[key].count += app.count;
                            applicationsDict[key].computerList.AddRange(app.computerList);
                            applicationsDict[key].computerList.Sort();
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }

            return applicationsDict;
        }
        #endregion

        #region mbsa
        /// <summary>
        /// Returns the index of the second occurrence of toFind, or -1 when it occurs fewer than
        /// two times. For "10.0.1" and "." the first dot is at 2 and the second at 4. For "10.0"
        /// the second search fails and returns -1. A null theString throws.
        /// </summary>
        private static int IndexOfSecond(string theString, string toFind)
        {
            int index = theString.IndexOf(toFind);
            if (index == -1) return -1;
            return theString.IndexOf(toFind, index + 1);
        }

        /// <summary>
        /// Turns null into an empty string and doubles each single quote, so O'Brien becomes
        /// O''Brien inside a quoted SQL literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Lists each distinct forRange value in the mbsas table. The order is whatever SQLite
        /// returns, since the query has no ORDER BY.
        /// </summary>
        public List<string> GetMbsaRanges()
        {
            List<string> list = new List<string>();

            DataTable table = new DataTable();
            string stats = db.GetDataTable("select distinct forRange from mbsas", ref table);
            foreach (DataRow row in table.Rows)
                list.Add(row.GetStringFromDataRow(0));

            return list;
        }

        /// <summary>
        /// Builds one Msba per mbsas row of the given range. The row's ip is set directly and
        /// NetworkAssessmentParser fills the rest from the stored password text. The list is then
        /// sorted with MbsaComparerByIp.
        /// </summary>
        public List<Msba> GetMbsaPasswordOutputForRange(string range)
        {
            List<Msba> list = new List<Msba>();

            DataTable table = new DataTable();
            db.GetDataTable("select ip, passwordOutput from mbsas where forRange = '" + EscapeSqlText(range) + "'", ref table);
            foreach (DataRow row in table.Rows)
            {
                Msba msb = new Msba();
                msb.Ip = row.GetStringFromDataRow(0);
                NetworkAssessmentParser.ParseMbsaPasswordOutput(ref msb, row.GetStringFromDataRow(1));
                list.Add(msb);
            }

            MbsaComparerByIp comparer = new MbsaComparerByIp();
            list.Sort(comparer);

            return list;
        }

        /// <summary>
        /// Same as the range method but over every mbsas row, sorted by the same IP comparer.
        /// </summary>
        public List<Msba> GetMbsaPasswordOutput()
        {
            List<Msba> list = new List<Msba>();

            DataTable table = new DataTable();
            db.GetDataTable("select ip, passwordOutput from mbsas", ref table);
            foreach (DataRow row in table.Rows)
            {
                Msba msb = new Msba();
                msb.Ip = row.GetStringFromDataRow(0);
                NetworkAssessmentParser.ParseMbsaPasswordOutput(ref msb, row.GetStringFromDataRow(1));
                list.Add(msb);
            }

            MbsaComparerByIp comparer = new MbsaComparerByIp();
            list.Sort(comparer);

            return list;
        }

        /// <summary>
        /// Searches the computer's NICs in order and returns the parsed password result for the
        /// first address that has an mbsas row, or null if none matches. The returned Msba has no
        /// Ip set.
        /// </summary>
        public Msba GetMbsaPasswordOutputForComputer(Computer computer)
        {
            foreach (Nic nic in computer.Nics)
            {
                // IpAddresses may separate addresses with commas or semicolons. Each piece is
                // queried as it stands, and only the first matching row is used.
                string[] ips = nic.IpAddresses.Split(',' , ';' );
                foreach (string ip in ips)
                {
                    DataTable table = new DataTable();
                    db.GetDataTable("select passwordOutput from mbsas where ip = '" + EscapeSqlText(ip) + "'", ref table);
                    if (table.Rows.Count > 0)
                    {
                        Msba msb = new Msba();
                        NetworkAssessmentParser.ParseMbsaPasswordOutput(ref msb, table.Rows[0].GetStringFromDataRow(0));

                        return msb;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Parses the update text of each mbsas row in the range and sorts the results by IP.
        /// </summary>
        public List<Msba> GetMbsaUpdatesOutputForRange(string range)
        {
            List<Msba> list = new List<Msba>();

            DataTable table = new DataTable();
            db.GetDataTable("select ip, updatesOutput from mbsas where forRange = '" + EscapeSqlText(range) + "'", ref table);
            // This flag starts false and is passed by ref to every parse call, so a value set for
            // one row carries into later rows. Its final value is not returned.
            bool usedPatchSummary = false;
            foreach (DataRow row in table.Rows)
            {
                Msba msb = new Msba();
                msb.Ip = row.GetStringFromDataRow(0);
                NetworkAssessmentParser.ParseMbsaUpdatesOutput(ref msb, row.GetStringFromDataRow(1), ref usedPatchSummary);
                list.Add(msb);
            }

            MbsaComparerByIp comparer = new MbsaComparerByIp();
            list.Sort(comparer);

            return list;
        }

        /// <summary>
        /// Returns the list from GetMbsaUpdatesOutput followed by the entries from
        /// GetMbsaPatchSummaryFromWindowsUpdates called with -1. The two parts are concatenated and
        /// not sorted together.
        /// </summary>
        public List<Msba> GetMbsaWindowsUpdatesList()
        {
            List<Msba> t1 = GetMbsaUpdatesOutput();
            t1.AddRange(GetMbsaPatchSummaryFromWindowsUpdates(-1));
            return t1;
        }
        #endregion
    }
}
