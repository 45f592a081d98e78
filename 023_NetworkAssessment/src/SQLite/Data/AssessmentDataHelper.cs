/*
 * Reads assessment results from the SQLite database and turns them into report-ready collections:
 * product serials and keys per computer and per domain, active and inactive user lists, Linux host
 * details, product names, hostname and IP lookups, security-center key/value pairs and group
 * members with access values. Many methods run queries through db.GetDataTable into a fresh
 * DataTable and read columns with the SQLiteDatabase or SqliteHelper row getters. Many of them
 * also swallow exceptions, so callers get whatever was built before a failure. Several methods
 * chain: the scan-record lookups depend on GetAllIpV4AddressesFromComputer, and the two
 * domain-grouping serial methods call GetProductSerialKeysForComputer for each computer. State
 * used across calls includes db, the domains list, the hasLinuxDataTables cache and the static
 * adapterTypeIds table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Loads every productSerialsAndKeys row in one query and groups the rows by computerId,
        /// filling in a missing publisher or product name from the row's registry path. Within one
        /// computer, a row is kept only if no earlier row matches its product name, serial and key
        /// ignoring case, so the first row's publisher wins. Each computer's list is then sorted in
        /// place with ProductSerialKeyComparerPublisher.
        /// </summary>
        public Dictionary<int,List<ProductSerialKey>> GetProductSerialKeysByComputer ()
        {
            Dictionary<int, List<ProductSerialKey>> serialsByComputer = new Dictionary<int, List<ProductSerialKey>>();

            // The try wraps the whole loop, so an exception on any row stops reading later rows.
            // The lists gathered up to that point are still sorted and returned.
            try
            {
                DataTable dt2 = new DataTable();
                // No domain or computer filter is applied; every serial row in the database is
                // read here.
                var sql = db.GetDataTable("select productName, serial, key, registryPath, publisher,computerId from productSerialsAndKeys", ref dt2);
                foreach (DataRow dr in dt2.Rows)
                {
                    var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                    string spn2 = SQLiteDatabase.GetStringFromDataRow(dr, "serial");
                    // A binary serial that comes back as the text System.Byte[], which is how a
                    // byte array prints, is shown as <binary> instead. The duplicate check below
                    // compares this replaced value.
                    if (spn2 == "System.Byte[]") spn2 = "<binary>";
                    var pnt = SQLiteDatabase.GetStringFromDataRow(dr, "productName");
                    var pk2 = SQLiteDatabase.GetStringFromDataRow(dr, "key");
                    var regPath = SQLiteDatabase.GetStringFromDataRow(dr, "registryPath");
                    var publisher = SQLiteDatabase.GetStringFromDataRow(dr, "publisher");
                    // Path-based naming runs only when a registry path is stored; with an empty
                    // path, the name and publisher are used exactly as read.
                    if (regPath != "")
                    {
                        // Segments are addressed by fixed index, so the branch for paths
                        // containing Wow6432Node (matched ignoring case) shifts each index by one.
                        // Example: Software\Wow6432Node\Vendor\Product\Registration splits into
                        // segments 0 to 4, giving publisher Vendor (index 2) and product Product
                        // (index 3).
                        var pn3 = regPath.Split('\\');
                        // A stored publisher always takes precedence; the path is consulted only
                        // when the publisher is empty.
                        if (publisher == "")
                        {
                            if (regPath.ToLower().Contains("wow6432node"))
                            {
                                publisher = pn3[2];
                            }
                            else
                            {
                                publisher = pn3[1];
                            }
                        }
                        // The same rule applies to the product name: only an empty stored name is
                        // rebuilt from the path.
                        if (pnt == "")
                        {
                            if (regPath.ToLower().Contains("wow6432node"))
                            {
                                pnt = pn3[3];
                                // For Registration paths long enough to hold an extra segment, the
                                // segment just before Registration is appended. With Wow6432Node
                                // this needs more than 5 segments, one more than the other branch.
                                if (pn3.Length > 5 && regPath.EndsWith("\\Registration"))
                                {
                                    pnt += (" " + pn3[pn3.Length - 2]);
                                }
                            }
                            else
                            {
                                pnt = pn3[2];
                                // Example: Software\Vendor\Product\Version\Registration has 5
                                // segments, which is more than 4, so the name becomes "Product
                                // Version".
                                if (pn3.Length > 4 && regPath.EndsWith("\\Registration"))
                                {
                                    pnt += (" " + pn3[pn3.Length - 2]);
                                }
                            }
                            // When the derived name is the generic shared segment, the name falls
                            // back to index 2. In the Wow6432Node branch that is the publisher
                            // segment; in the other branch it is the segment already used, so the
                            // name does not change.
                            if (pnt.ToLower() == "shared")
                            {
                                pnt = pn3[2];
                            }
                        }
                        // This step runs for every row with a path, including names read from the
                        // database. It removes the ten-character prefix tested here (the word plus
                        // its trailing space), so that prefix followed by "Tools" becomes "Tools".
                        if (pnt.StartsWith("Microsoft ")) pnt = pnt.Substring(10);
                        // When the second-to-last segment is InstalledProducts, the last segment
                        // is appended: ...\InstalledProducts\Extras turns "Suite" into "Suite
                        // Extras". A path with no backslash has one segment, so this index is -1
                        // and throws.
                        if (pn3[pn3.Length-2].Equals("InstalledProducts"))
                        {
                            pnt += (" " + pn3[pn3.Length - 1]);
                        }
                    }
                    ProductSerialKey psk = new ProductSerialKey();
                    psk.productName = pnt;
                    psk.serial = spn2;
                    psk.key = pk2;
                    psk.publisher = publisher;
                    // The list is created the first time a computerId is seen, so every key in the
                    // result has at least one entry.
                    if (!serialsByComputer.ContainsKey(computerId))
                    {
                        serialsByComputer[computerId] = new List<ProductSerialKey>();
                    }
                    // This is a linear scan of the computer's list. Publisher is not part of the
                    // match, so two rows that differ only in publisher produce one entry.
                    if (!serialsByComputer[computerId].Where(a => a.productName.EqualsIgnoreCase(pnt) && a.serial.EqualsIgnoreCase(spn2) && a.key.EqualsIgnoreCase(pk2)).Any())
                    {
                        serialsByComputer[computerId].Add(psk);
                    }
                }
            }
            catch
            {

            }
            // Sorting happens after all rows are read, including when the try above was cut short.
            var comparer = new ProductSerialKeyComparerPublisher();
            foreach (var key in serialsByComputer.Keys)
            {
                serialsByComputer[key].Sort(comparer);
            }
            return serialsByComputer;
        }

        /// <summary>
        /// Converts a caller-supplied table into a deduplicated list, using the same registry-path
        /// naming rules as GetProductSerialKeysByComputer. The table must provide the serial,
        /// productName, key, registryPath and publisher columns. Each row has its own try, so a
        /// failing row (for example one with a one-segment path) is skipped and later rows are
        /// still read. The result keeps table order and is not sorted.
        /// </summary>
        public List<ProductSerialKey> GetProductSerialListFromRows (DataTable dt)
        {
            List<ProductSerialKey> psks = new List<ProductSerialKey>();
            // Holds lowercased name-serial-key strings for rows already added, which gives a
            // case-insensitive duplicate check; Contains searches every earlier key.
            List<string> tracker = new List<string>();
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    var dbSerial = SQLiteDatabase.GetStringFromDataRow(dr, "serial");
                    if (dbSerial == "System.Byte[]") dbSerial = "<binary>";
                    var dbProductName = SQLiteDatabase.GetStringFromDataRow(dr, "productName");

                    var dbKey = SQLiteDatabase.GetStringFromDataRow(dr, "key");
                    var regPath = SQLiteDatabase.GetStringFromDataRow(dr, "registryPath");
                    var publisher = SQLiteDatabase.GetStringFromDataRow(dr, "publisher");
                    // The naming steps below use the same indexes and thresholds as the grouped
                    // method above.
                    if (regPath != "")
                    {
                        var arr = regPath.Split('\\');
                        if (publisher == "")
                        {
                            if (regPath.ToLower().Contains("wow6432node"))
                            {
                                publisher = arr[2];
                            }
                            else
                            {
                                publisher = arr[1];
                            }
                        }
                        if (dbProductName == "")
                        {
                            if (regPath.ToLower().Contains("wow6432node"))
                            {
                                dbProductName = arr[3];
                                if (arr.Length > 5 && regPath.EndsWith("\\Registration"))
                                {
                                    dbProductName += (" " + arr[arr.Length - 2]);
                                }
                            }
                            else
                            {
                                dbProductName = arr[2];
                                if (arr.Length > 4 && regPath.EndsWith("\\Registration"))
                                {
                                    dbProductName += (" " + arr[arr.Length - 2]);
                                }
                            }
                            if (dbProductName.ToLower()=="shared")
                            {
                                dbProductName = arr[2];
                            }
                        }
                        if (dbProductName.StartsWith("Microsoft ")) dbProductName = dbProductName.Substring(10);
                        if (arr[arr.Length-2].Equals("InstalledProducts"))
                        {
                            dbProductName += (" " + arr[arr.Length - 1]);
                        }
                    }
                    // Example: product "Suite", serial "AB-1" and an empty key give "suite-ab-1-".
                    // A later row that differs only in case or publisher produces the same string
                    // and is dropped.
                    var trackerKey = dbProductName + "-" + dbSerial + "-" + dbKey;
                    trackerKey = trackerKey.ToLower();
                    if (!tracker.Contains(trackerKey))
                    {
                        tracker.Add(trackerKey);
                        ProductSerialKey psk = new ProductSerialKey();
                        psk.productName = dbProductName;
                        psk.serial = dbSerial;
                        psk.key = dbKey;
                        psk.publisher = publisher;
                        psks.Add(psk);
                    }
                }
                catch
                {
                }
            }

            return psks;
        }

        /// <summary>
        /// Groups computers that have serial rows under their domain's name, for every entry in the
        /// domains field. One query per domain finds distinct computers joined to
        /// productSerialsAndKeys, ordered by name. A computer is added only when
        /// GetProductSerialKeysForComputer returns a non-empty list. Domains with no such computers
        /// get no key, and the SortedDictionary orders keys with the default string comparer.
        /// </summary>
        public SortedDictionary<string, List<SqlComputer>> GetProductSerialKeys()
        {
            SortedDictionary<string, List<SqlComputer>> psksByComputerByDomain = new SortedDictionary<string, List<SqlComputer>>();
            foreach (var domain in domains)
            {
                try
                {
                    DataTable dt = new DataTable();
                    // The where clause ties each serial row to its computer and restricts the rows
                    // to this domain. Distinct collapses a computer's many serial rows into one
                    // row.
                    var sql = db.GetDataTable("select distinct b.id, b.name FROM productSerialsAndKeys as a join computers as b where (a.computerId = b.id) and (b.domainId = " + domain.id + ") order by b.name", ref dt);
                    if (dt.Rows.Count < 1)
                    {
                        continue;
                    }
                    // Domains that share a name add their computers to the same list.
                    string domainName = domain.name;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // A failure for one computer skips only that computer, while the outer try
                        // skips the whole domain if its query fails.
                        try
                        {
                            // Column 0 is the id, the first column selected by the query.
                            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, 0 /* id */);
                            var psks = GetProductSerialKeysForComputer(computerId);
                            if (psks.Count > 0)
                            {
                                SqlComputer sc = new SqlComputer();
                                sc.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                                sc.productSerialKeys = psks;
                                if (!psksByComputerByDomain.ContainsKey(domainName))
                                {
                                    psksByComputerByDomain.Add(domainName, new List<SqlComputer>());
                                }
                                psksByComputerByDomain[domainName].Add(sc);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            return psksByComputerByDomain;
        }

        /// <summary>
        /// Performs the same grouping as GetProductSerialKeys, but over the caller's newDomains
        /// instead of the domains field. The foreach sits outside the try, so a null newDomains
        /// throws to the caller.
        /// </summary>
        public SortedDictionary<string, List<SqlComputer>> GetProductSerialKeysNoDomain(List<SqlDomain> newDomains)
        {
            SortedDictionary<string, List<SqlComputer>> psksByComputerByDomain = new SortedDictionary<string, List<SqlComputer>>();

            foreach (var domain in newDomains)
            {
                try
                {
                    DataTable dt = new DataTable();
                    var sql = db.GetDataTable("select distinct b.id, b.name FROM productSerialsAndKeys as a join computers as b where (a.computerId = b.id) and (b.domainId = " + domain.id + ") order by b.name", ref dt);
                    if (dt.Rows.Count < 1)
                    {
                        continue;
                    }
                    string domainName = domain.name;
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, 0 /* id */);
                            var psks = GetProductSerialKeysForComputer(computerId);
                            if (psks.Count > 0)
                            {
                                SqlComputer sc = new SqlComputer();
                                sc.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                                sc.productSerialKeys = psks;
                                if (!psksByComputerByDomain.ContainsKey(domainName))
                                {
                                    psksByComputerByDomain.Add(domainName, new List<SqlComputer>());
                                }
                                psksByComputerByDomain[domainName].Add(sc);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            return psksByComputerByDomain;
        }

        /// <summary>
        /// Replaces both caller lists with fresh ones and sorts a domain's accounts into them. Rows
        /// come from users, or from serviceAccounts when forServiceAccounts is true, ordered by
        /// name ignoring case. System users are skipped, and each remaining account is classed
        /// active or inactive by comparing its best login date with runDate.
        /// </summary>
        public void GetSortedUsersForDomain (int domainId, ref List<User> activeUsers, ref List<User> inactiveUsers, DateTime runDate, bool forServiceAccounts)
        {
            var tableName = "users";
            if (forServiceAccounts) tableName = "serviceAccounts";
            activeUsers = new List<User>();
            inactiveUsers = new List<User>();
            DataTable dt = new DataTable();
            var sql = db.GetDataTable("select * from " + tableName + " where domainId = " + domainId + " order by name COLLATE NOCASE", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    // An exception before classification, including one in the User constructor,
                    // reaches the outer catch and drops the row from both lists.
                    User u = new User(dr);
                    // Accounts that NdHelper.IsSystemUser reports (called with an empty second
                    // argument) appear in neither list.
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(u.UserName, ""))
                    {
                        continue;
                    }
                    u.IsServiceAccount = forServiceAccounts;
                    
                    // Both login fields are read before LastLogin is overwritten below.
                    var lastLogin = u.LastLogin;
                    var lastLoginTimestamp = u.LastLoginTimestamp;
                    u.PwdLastSet = GetDateStringWithFixes(u.PwdLastSet);
                    var outLastLogin = "";
                    // GetBestDateTime receives both login values. Its return value is what the
                    // 30-day test uses, and the text it writes to outLastLogin is normalized and
                    // stored back in LastLogin.
                    var bestDate = GetBestDateTime(lastLogin, lastLoginTimestamp, ref outLastLogin);
                    u.LastLogin = GetDateStringWithFixes(outLastLogin);
                    // An empty normalized login means no login is known. LastLogin is then filled
                    // from IL8NHelper._getstring with category, S178 and <never>, and the account
                    // is inactive whatever runDate is.
                    if (u.LastLogin == "")
                    {
                        u.LastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                        inactiveUsers.Add(u);
                    }
                    else
                    {
                        try
                        {

                            // A runDate before the year 2000 is treated as unset and replaced with
                            // the current time. Because runDate is the parameter itself, the
                            // replacement carries over to every later row.
                            if (runDate.Year < 2000)
                                runDate = DateTime.Now;
                            // An account is active only if its best date is within 30 days of
                            // runDate and it is not disabled. Example: a bestDate at day 0 gives a
                            // cutoff at day 30, so a runDate of day 31 is inactive while day 30
                            // exactly is still active. Enabled is compared upper-cased, so
                            // disabled matches in any casing.
                            if (runDate > bestDate.AddDays(30) || u.Enabled.ToUpper() == "DISABLED")
                            {
                                inactiveUsers.Add(u);
                            }
                            else
                            {
                                activeUsers.Add(u);
                            }
                        }
                        catch (Exception)
                        {
                            // If the test throws, for instance on a null Enabled, the account is
                            // counted inactive rather than dropped.
                            inactiveUsers.Add(u);
                            continue;
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Maps each computer that has terminal service user rows to its id, keyed by upper-cased
        /// computer name. The query returns one row per distinct computerId, ordered by name
        /// ignoring case. When two computers' names differ only in case, the first row's id is
        /// kept.
        /// </summary>
        public Dictionary<string, int> GetComputersWithTerminalServiceUsers () 
        {
            Dictionary<string, int> users = new Dictionary<string, int>();
            DataTable dt = new DataTable();
            var sql = db.GetDataTable("select DISTINCT a.computerId , b.name as cname from terminalServiceUsers as a join computers as b on (a.computerId = b.id) order by cname COLLATE NOCASE", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "cname").ToUpper();
                if (!users.ContainsKey(name))
                {
                    users.Add(name, computerId);
                }
            }
            return users;
        }

        /// <summary>
        /// Reports whether all three Linux tables named below exist. The answer is cached in
        /// hasLinuxDataTables after the first call, and later calls return the cached value without
        /// listing tables again.
        /// </summary>
        public bool HasLinuxDataTables ()
        {
            if (hasLinuxDataTables.HasValue)
            {
                return hasLinuxDataTables.Value;
            }
            List<string> tables = new List<string>();
            db.GetAllTableNames(ref tables);
            if (tables.Contains("linuxUsers") && tables.Contains("linuxNetworkShares") && tables.Contains("linuxPkgsPatches"))
            {
                hasLinuxDataTables = true;
                return true;
            }
            hasLinuxDataTables = false;
            return false;
        }

        /// <summary>
        /// Fills computer.linuxComputer from seven Linux tables keyed by computer.dbId: CPUs, last
        /// logins, memory banks, mount points, NICs, resolver settings and firewalls. The new
        /// object is assigned only after every query succeeds; any exception leaves
        /// computer.linuxComputer as it was.
        /// </summary>
        public void GetLinuxComputerDetails (Computer computer)
        {
            try
            {
                var lc = new linux.LinuxComputer();
                DataTable dt = new DataTable();
                var sql = db.GetDataTable("select * from linuxCpus where computerId = " + computer.dbId, ref dt);
                lc.cpus = new List<linux.LinuxCpu>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxCpu cpu = new linux.LinuxCpu();
                    cpu.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    cpu.tag = SQLiteDatabase.GetStringFromDataRow(dr, "tag");
                    cpu.mhz = SQLiteDatabase.GetStringFromDataRow(dr, "mhz");
                    cpu.cores = SQLiteDatabase.GetStringFromDataRow(dr, "cores");
                    lc.cpus.Add(cpu);
                }
                // Clear removes the previous query's rows before the same DataTable is filled for
                // the next table.
                dt.Clear();
                sql = db.GetDataTable("select * from linuxLastLogin where computerId = " + computer.dbId, ref dt);
                lc.lastLogins = new List<linux.LinuxLastLogin>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxLastLogin lli = new linux.LinuxLastLogin();
                    lli.user = SQLiteDatabase.GetStringFromDataRow(dr, "user");
                    lli.tty = SQLiteDatabase.GetStringFromDataRow(dr, "tty");
                    lli.date = SQLiteDatabase.GetStringFromDataRow(dr, "date");
                    lli.time = SQLiteDatabase.GetStringFromDataRow(dr, "time");
                    lli.loginFrom = SQLiteDatabase.GetStringFromDataRow(dr, "loginFrom");
                    lc.lastLogins.Add(lli);
                }
                dt.Clear();
                sql = db.GetDataTable("select * from linuxMemoryBanks where computerId = " + computer.dbId, ref dt);
                lc.memoryBanks = new List<linux.LinuxMemoryBank>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxMemoryBank mb = new linux.LinuxMemoryBank();
                    mb.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    mb.size = SQLiteDatabase.GetStringFromDataRow(dr, "size");
                    mb.speed = SQLiteDatabase.GetStringFromDataRow(dr, "speed");
                    mb.form = SQLiteDatabase.GetStringFromDataRow(dr, "form");
                    mb.detail = SQLiteDatabase.GetStringFromDataRow(dr, "detail");
                    var available = SQLiteDatabase.GetStringFromDataRow(dr, "available");
                    // The flag is only ever set to false here. A bank is unavailable when
                    // available reads False, its size is empty, or its size contains Not;
                    // otherwise it keeps the LinuxMemoryBank default.
                    if (available=="False" || mb.size=="" || mb.size.Contains("Not"))
                        mb.available = false;
                    lc.memoryBanks.Add(mb);
                }
                dt.Clear();
                sql = db.GetDataTable("select * from linuxMountPoints where computerId = " + computer.dbId, ref dt);
                lc.mountPoints = new List<linux.LinuxMountPoint>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxMountPoint mp = new linux.LinuxMountPoint();
                    mp.mountedOn = SQLiteDatabase.GetStringFromDataRow(dr, "mountedOn");
                    mp.filesystem = SQLiteDatabase.GetStringFromDataRow(dr, "filesystem");
                    mp.totalGb = SQLiteDatabase.GetStringFromDataRow(dr, "totalGb");
                    mp.availGb = SQLiteDatabase.GetStringFromDataRow(dr, "availGb");
                    mp.usedGb = SQLiteDatabase.GetStringFromDataRow(dr, "usedGb");
                    mp.capacity = SQLiteDatabase.GetStringFromDataRow(dr, "capacity");
                    lc.mountPoints.Add(mp);
                }
                dt.Clear();
                sql = db.GetDataTable("select * from linuxNics where computerId = " + computer.dbId, ref dt);
                lc.nics = new List<linux.LinuxNic>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxNic nic = new linux.LinuxNic();
                    nic.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    nic.ip = SQLiteDatabase.GetStringFromDataRow(dr, "ip");
                    nic.netmask = SQLiteDatabase.GetStringFromDataRow(dr, "netmask");
                    nic.macAddress = SQLiteDatabase.GetStringFromDataRow(dr, "macAddress");
                    lc.nics.Add(nic);
                }
                dt.Clear();
                sql = db.GetDataTable("select * from linuxResolvConf where computerId = " + computer.dbId, ref dt);
                lc.resolvConf = new linux.LinuxResolvConf();
                // Only the first resolver row is read; with no rows, resolvConf stays a freshly
                // constructed object.
                if (dt.Rows.Count>0)
                {
                    lc.resolvConf.domain = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "domain");
                    var dnss = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "dnsServers");
                    // dnsServers is stored as one comma-separated string, and each entry is
                    // trimmed with blanks dropped, so "a, b,," yields a and b.
                    foreach (var dns in dnss.Split(','))
                    {
                        var trimmedDns = dns.Trim();
                        if (trimmedDns == "")
                        {
                            continue;
                        }
                        lc.resolvConf.dnsServers.Add(trimmedDns);
                    }
                }
                dt.Clear();
                sql = db.GetDataTable("select * from linuxFirewalls where computerId = " + computer.dbId, ref dt);
                lc.firewalls = new List<linux.LinuxFirewall>();
                foreach (DataRow dr in dt.Rows)
                {
                    linux.LinuxFirewall fw = new linux.LinuxFirewall();
                    fw.name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    fw.version = SQLiteDatabase.GetStringFromDataRow(dr, "version");
                    fw.enabled = SQLiteDatabase.GetStringFromDataRow(dr, "enabled");
                    lc.firewalls.Add(fw);
                }
                computer.linuxComputer = lc;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Collects product names from computers whose wmiWorks column is 'True', across every
        /// domain that GetDomains returns. GetEndpointSoftware fills four lists per computer, but
        /// names are taken only from distinctProductsForAs. Names are deduplicated ignoring case,
        /// keeping the first spelling in the order found. Any exception ends the scan and returns
        /// the names found so far.
        /// </summary>
        public List<string> GetAllAntivirusProductNames(string[] savedServices)
        {
            List<string> names = new List<string>();
            List<string> trackNames = new List<string>();
            try
            {
                // This local shadows the domains field, so the list is fetched fresh through
                // GetDomains.
                var domains = GetDomains();
                foreach (var d in domains)
                {
                    // The argument is a where-clause fragment, and computers without working WMI
                    // are skipped.
                    var computersToGet = GetComputers("domainId = " + d.id + " and wmiWorks = 'True' ");
                    foreach (var c in computersToGet.Values)
                    {
                        List<SecurityCenter> distinctProductsForAv = new List<SecurityCenter>();
                        List<SecurityCenter> distinctProductsForFw = new List<SecurityCenter>();
                        List<SecurityCenter> distinctProductsForBackups = new List<SecurityCenter>();
                        List<SecurityCenter> distinctProductsForAs = new List<SecurityCenter>();
                        GetEndpointSoftware(c, ref distinctProductsForAs, ref distinctProductsForAv, ref distinctProductsForBackups, ref distinctProductsForFw, savedServices);
                        foreach (var i in distinctProductsForAs)
                        {
                            var lowerName = i.Name.ToLower();
                            if (!trackNames.Contains(lowerName))
                            {
                                trackNames.Add(lowerName);
                                names.Add(i.Name);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return names;
        }

        /// <summary>
        /// Resolves an IP to a host name by trying scanRecords, then dnsArecords, then the
        /// computers table. Single quotes are doubled so the value stays inside its SQL string
        /// literal. Names from the first two sources are cut with Utility.GetStringBefore at '.',
        /// while a computers match is returned as stored.
        /// </summary>
        public string GetGlobalHostnameByIp (String ip)
        {
            var computerName = "";
            var safeIp = (ip ?? "").Replace("'", "''");
            db.GetStringFromDatabase("scanRecords", "hostname", "ip = '" + safeIp + "'", ref computerName);
            if (computerName != "")
            {
                if (computerName.Contains("."))
                {
                    computerName = Utility.GetStringBefore(computerName, ".");
                }
                return computerName;
            }
            //Try DNS
            db.GetStringFromDatabase("dnsArecords", "hostname", "ip = '" + safeIp + "'", ref computerName);
            if (computerName != "")
            {
                if (computerName.Contains("."))
                {
                    computerName = Utility.GetStringBefore(computerName, ".");
                }
                return computerName;
            }
            else
            {
                //Try Computers -- last resort
                var wildcardIp = (GetIpWildcardInBetween(ip) ?? "").Replace("'", "''");
                // ipAddresses holds a comma-separated list, so the four patterns cover the address
                // being the whole value, the last item, the first item or a middle item. Example:
                // a stored "x,W,y" matches only the last pattern for a wildcard value W.
                db.GetStringFromDatabase("computers", "name", "ipAddresses like '" + wildcardIp + "' OR ipAddresses like '%," + wildcardIp + "' OR ipAddresses like '" + wildcardIp + ",%' OR ipAddresses like '%," + wildcardIp + ",%'", ref computerName);
                return computerName;
            }
        }

        /// <summary>
        /// Looks the host name up in scanRecords and then dnsArecords, returning the first
        /// non-empty ip found. Otherwise it returns the result of GetV4IpFromComputer, called with
        /// the original, unescaped hostname. The name is matched exactly as given, with no
        /// shortening.
        /// </summary>
        public string GetGlobalIpByHostname(String hostname)
        {
            var ip = "";
            var safeHostname = (hostname ?? "").Replace("'", "''");
            db.GetStringFromDatabase("scanRecords", "ip", "hostname = '" + safeHostname + "'", ref ip);
            if (ip != "")
            {
                return ip;
            }
            //Try DNS Records
            db.GetStringFromDatabase("dnsArecords", "ip", "hostname = '" + safeHostname + "'", ref ip);
            if (ip != "")
            {
                return ip;
            }
            else
            {
                //Try Computers -- last resort
                ip = GetV4IpFromComputer(hostname);
                return ip;
            }
        }

        /// <summary>
        /// Gathers a computer's IPv4 addresses, first from its computers row and then from its nics
        /// rows, dropping blanks and exact duplicates. computerId goes into the SQL unquoted, so it
        /// must be the numeric id text. Each source has its own try, so a failure in the first
        /// still lets the nics be read, and addresses added before a failure are kept.
        /// </summary>
        public List<string> GetAllIpV4AddressesFromComputer (string computerId)
        {
            List<string> ips = new List<string>();
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select ipAddresses from computers where id = " + computerId, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    var ipStr = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
                    var newIps = GetOnlyIpV4AddressesAsList(ipStr);
                    foreach (var newIp in newIps)
                    {
                        if (newIp.Trim()=="")
                        {
                            continue;
                        } else if (!ips.Contains(newIp))
                        {
                            ips.Add(newIp);
                        }
                    }
                }
            }
            catch
            {

            }
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select ipAddresses from nics where computerId = " + computerId, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    var ipStr = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
                    var newIps = GetOnlyIpV4AddressesAsList(ipStr);
                    foreach (var newIp in newIps)
                    {
                        if (newIp.Trim() == "")
                        {
                            continue;
                        }
                        else if (!ips.Contains(newIp))
                        {
                            ips.Add(newIp);
                        }
                    }
                }
            }
            catch
            {

            }
            return ips;
        }

        /// <summary>
        /// Returns the id of the first scanRecords row whose ip equals one of the computer's IPv4
        /// addresses, trying them in the order GetAllIpV4AddressesFromComputer gives. It returns -1
        /// when no address matches or the computer has none. A failing query for one address moves
        /// on to the next.
        /// </summary>
        public int GetScanRecordIdForComputerId(string computerId)
        {
            try
            {
                var allIpV4 = GetAllIpV4AddressesFromComputer(computerId);
                foreach (var ipv4 in allIpV4)
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        db.GetDataTable("select id from scanRecords where ip = '" + ipv4.Replace("'", "''") + "'", ref dt);
                        if (dt.Rows.Count > 0)
                        {
                            var scanId = SqliteHelper.GetIntFromDataRow(dt.Rows[0], "id");
                            return scanId;
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return -1;
        }

        /// <summary>
        /// Runs the same search as GetScanRecordIdForComputerId, but loads the match through
        /// GetScanRecordById and returns null when nothing matches. If GetScanRecordById throws,
        /// the inner catch continues with the next address.
        /// </summary>
        public SqlScanRecord GetScanRecordForComputerId(string computerId)
        {
            try
            {
                var allIpV4 = GetAllIpV4AddressesFromComputer(computerId);
                foreach (var ipv4 in allIpV4)
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        db.GetDataTable("select id from scanRecords where ip = '" + ipv4.Replace("'", "''") + "'", ref dt);
                        if (dt.Rows.Count > 0)
                        {
                            var scanId = SqliteHelper.GetIntFromDataRow(dt.Rows[0], "id");
                            return GetScanRecordById(scanId.ToString());
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Ids missing from the static adapterTypeIds map give "Unknown Type".
        /// </summary>
        public static string GetNetworkAdapterType (string id)
        {
            if (adapterTypeIds.ContainsKey(id))
            {
                return adapterTypeIds[id];
            }
            return "Unknown Type";
        }

        /// <summary>
        /// Normalizes a boolean-like string ignoring case: 1, true or yes give "Yes"; 0, false or
        /// no give "No"; anything else, such as "2" or "", gives an empty string. val must not be
        /// null, since ToLower is called on it.
        /// </summary>
        public static string GetYesOrNo(string val)
        {
            var sLower = val.ToLower();
            if (sLower == "1" || sLower == "true" || sLower == "yes")
            {
                return "Yes";
            }
            else if (sLower == "0" || sLower == "false" || sLower == "no")
            {
                return "No";
            }
            return "";
        }

        /// <summary>
        /// Reads the key and val rows for one product on one computer from the caller-named table,
        /// keyed by display text. A null or empty wantedKeys keeps every key; otherwise raw keys
        /// are filtered before translation, so wantedKeys must hold stored key names. The
        /// SortedDictionary orders entries by translated key, and when two raw keys translate to
        /// the same text the first value wins.
        /// </summary>
        public SortedDictionary<string, string> GetSecurityCenterProductKvps(string tableName, string computerId, string productId, List<string> wantedKeys)
        {
            SortedDictionary<string, string> kvps = new SortedDictionary<string, string>();
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select * from " + tableName + " where computerId = " + computerId + " and productId = " + productId, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    var key = SqliteHelper.GetStringFromDataRow(dr, "key");
                    if (wantedKeys != null && wantedKeys.Count > 0 && !wantedKeys.Contains(key))
                    {
                        continue;
                    }
                    var val = SqliteHelper.GetStringFromDataRow(dr, "val");
                    // This value is inverted for display: a stored False shows as On, and any
                    // other value, including an empty one, shows as Off.
                    if (key == "disablerealtimemonitoring")
                    {
                        if (val == "False")
                        {
                            val = "On";
                        }
                        else
                        {
                            val = "Off";
                        }
                    }
                    key = SecurityCenterKvpLookup.GetKvpKeyText(key);
                    if (!kvps.ContainsKey(key))
                    {
                        kvps.Add(key, val);
                    }
                }
            }
            catch
            {

            }
            return kvps;

        }

        /// <summary>
        /// Maps values starting with the case-sensitive prefixes "Fixed hard" or "External hard" to
        /// shorter labels and returns every other value unchanged; val must not be null.
        /// </summary>
        public string GetPhysicalDiskType (string val)
        {
            if (val.StartsWith ("Fixed hard"))
            {
                return "Hard Drive";
            } else if (val.StartsWith ("External hard"))
            {
                return "External Hard Drive";
            }
            return val;
        }

        //Group by domain, sorted by domain name
        public Dictionary<string, Dictionary<int,string>> GetPasswordSettingsObjects()
        {
            // Outer keys are upper-cased domain names, so domains that differ only in case share
            // one inner map. Inner keys are passwordSettings ids mapped to their names.
            Dictionary<string, Dictionary<int, string>> psosByDomainNameThenObjectId = new Dictionary<string, Dictionary<int, string>>();
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select b.name dname, a.id, a.name from passwordSettings as a join domains as b on (a.domainId = b.id) order by b.name", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    var dname = SQLiteDatabase.GetStringFromDataRow(dr, "dname").ToUpper();
                    // The name column here is the password settings object's own name (a.name),
                    // since the domain name comes back as dname.
                    var username = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                    var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                    if (!psosByDomainNameThenObjectId.ContainsKey(dname))
                    {
                        psosByDomainNameThenObjectId.Add(dname, new Dictionary<int, string>());
                    }
                    // Add throws on an id repeated within one domain, and the catch then ends the
                    // loop and returns what was gathered.
                    psosByDomainNameThenObjectId[dname].Add(id, username);
                }
            }
            catch
            {

            }
            return psosByDomainNameThenObjectId;
        }

        /// <summary>
        /// Translates status codes "1" to "7" into words; any other input, such as "8" or "", is
        /// returned unchanged.
        /// </summary>
        public static string MibOperStatusLookup (string status)
        {
            if (status == "1") return "up";
            else if (status == "2") return "down";
            else if (status == "3") return "testing";
            else if (status == "4") return "unknown";
            else if (status == "5") return "dormant";
            else if (status == "6") return "not present";
            else if (status == "7") return "lower layer down";
            return status;
        }

        /// <summary>
        /// Adds an access value to each member of every group from GetGroupsAndMembers. Two maps
        /// are built first, from the domain's users by trimmed display name and from its computers
        /// by trimmed name, keeping the first access value for a repeated name. Each member is
        /// trimmed and looked up case-sensitively, users first, and gets an empty access when
        /// neither map has it.
        /// </summary>
        public List<DTOs.CachedGroupWithData> GetGroupsWithMembersData(int domainId)
        {
            DataTable dt = new DataTable();
            db.GetDataTable("select displayname,access from users where domainId = " + domainId, ref dt);
            Dictionary<string, string> accessByDisplayName = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                var displayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayname").Trim();
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                if (!accessByDisplayName.ContainsKey(displayName))
                {
                    accessByDisplayName.Add(displayName, access);
                }
            }

            dt = new DataTable();
            db.GetDataTable("select name,access from computers where domainId = " + domainId, ref dt);
            Dictionary<string, string> accessByComputerName = new Dictionary<string, string>();
            foreach (DataRow dr in dt.Rows)
            {
                var computerName = SQLiteDatabase.GetStringFromDataRow(dr, "name").Trim();
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                if (!accessByComputerName.ContainsKey(computerName))
                {
                    accessByComputerName.Add(computerName, access);
                }
            }

            var groupsAndMembers = GetGroupsAndMembers(domainId);

            // The other fields are copied from each group as they are; only memberWithDataList is
            // new, built in memberList order.
            var combined = groupsAndMembers.Select(cg => new DTOs.CachedGroupWithData()
            {
                description = cg.description,
                groupList = cg.groupList,
                hasDescription = cg.hasDescription,
                id = cg.id,
                memberList = cg.memberList,
                memberWithDataList = cg.memberList.Select(dn =>
                {
                    var trimmedDn = dn.Trim();
                    var access = "";
                    // Because the user map is checked first, a user display name that equals a
                    // computer name resolves to the user's access.
                    if (accessByDisplayName.ContainsKey(trimmedDn))
                    {
                        access = accessByDisplayName[trimmedDn];
                    }
                    else if (accessByComputerName.ContainsKey(trimmedDn))
                    {
                        access = accessByComputerName[trimmedDn];
                    }
                    return new DTOs.MemberWithData()
                    {
                        DisplayName = trimmedDn,
                        Access = access
                    };

                }).ToList(),
                name = cg.name,
                ou = cg.ou
            }).ToList();
            return combined;
        }
    }
}
