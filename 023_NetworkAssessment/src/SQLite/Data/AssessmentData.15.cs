/*
 * Reads the scan database into report-ready objects for one assessment: network devices (switches
 * and routers built from scan records and their SNMP tables), operating-system and hostname
 * lookups, software and HIPAA file queries, coverage percentages and Linux or Mac database
 * listings. LoadAllScanRecords fills the shared scanRecords list by calling
 * GetAllMibValuesForDevice and then LoadExtraValuesForDiagram for each record. The static
 * GetSwitchesAndRouters overload then picks devices out of such a list using the isSwitch and
 * isRouter flags that GetAllMibValuesForDevice set. All queries go through the shared db
 * connection, which Dispose closes before it deletes any temporary database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Data;
using NetworkAssessment;
using NetworkAssessment.linux;
using NetworkAssessment.macos;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {


        /// <summary>
        /// Builds one NetworkDevice per non-AD scan record that has SNMP port-index rows, a
        /// non-empty system description and no matching computer or printer row, grouping each
        /// record with the other scan records that share its MAC address.
        /// </summary>
        public List<NetworkDevice> GetSwitchesAndRouters()
        {
            List<NetworkDevice> list = new List<NetworkDevice>();
            DataTable dt = new DataTable();
            // SQLite LIKE ignores ASCII case by default, so '%windows%' also drops descriptions
            // such as "Microsoft Windows". The two subqueries leave out records already identified
            // as printers or computers.
            db.GetDataTable("select distinct a.scanRecordId, b.* from mibPortToIndex as a join scanRecords as b on (a.scanRecordId = b.id) where nonAd = 'True' and sysDescr <> '' and sysDescr not like '%windows%' and sysDescr not like '%print server%' and (a.scanRecordId not in (select scanRecordId from printers where scanRecordId = a.scanRecordId)) and (a.scanRecordId not in (select scanRecordId from computers where scanRecordId = a.scanRecordId))", ref dt);
            // Holds only the extra addresses absorbed through a shared MAC, not each device's
            // primary IP.
            List<string> ipList = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                ScanRecord sr = new ScanRecord();
                sr.Ip = SQLiteDatabase.GetStringFromDataRow(row, "ip");
                // A row whose IP was already taken in as a sibling address of an earlier device is
                // skipped, so one physical box with two addresses gives one device rather than
                // two.
                if (ipList.Contains(sr.Ip))
                    continue;
                sr.id = SQLiteDatabase.GetIntFromDataRow(row, "scanRecordId");
                sr.Hostname = SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                sr.SysContact = SQLiteDatabase.GetStringFromDataRow(row, "sysContact");
                sr.SysDescr = SQLiteDatabase.GetStringFromDataRow(row, "sysDescr");
                sr.SysLocation = SQLiteDatabase.GetStringFromDataRow(row, "sysLocation");
                sr.SysName = SQLiteDatabase.GetStringFromDataRow(row, "sysName");
                sr.SysObjectId = SQLiteDatabase.GetStringFromDataRow(row, "sysObjectId");
                sr.SysServices = SQLiteDatabase.GetStringFromDataRow(row, "sysServices");
                sr.SysUpTime = SQLiteDatabase.GetStringFromDataRow(row, "sysUpTime");
                sr.macAddress = SQLiteDatabase.GetStringFromDataRow(row, "macAddress");
                // When no name was resolved the hostname holds the IP itself; it is blanked so the
                // address is not shown twice.
                if (sr.Ip == sr.Hostname) sr.Hostname = "";
                NetworkDevice nd = new NetworkDevice();
                nd.scanRecord = sr;
                nd.ipList.Add(sr.Ip);
                if (sr.macAddress.Trim() != "")
                {
                    List<string> otherIps = db.GetList("select ip from scanRecords where macAddress = '" + EscapeSqlText(sr.macAddress) + "' and ip <> '" + EscapeSqlText(sr.Ip) + "'");
                    if (otherIps.Count > 0)
                    {
                        foreach (var otherIp in otherIps)
                        {
                            nd.ipList.Add(otherIp);
                            ipList.Add(otherIp);
                        }
                    }
                }
                list.Add(nd);
            }
            return list;
        }

        /// <summary>
        /// Selects the switches and routers from already loaded records and merges records that
        /// look like the same hardware. Two records merge when their MibIndexToPortMac tables have
        /// the same size and agree on the port MAC for a chosen index; the later record's IPs are
        /// added to the earlier one and the later record is removed.
        /// </summary>
        public static List<NetworkDevice> GetSwitchesAndRouters(List<ScanRecord> scanRecords)
        {
            List<NetworkDevice> list = new List<NetworkDevice>();
            bool settingHide2 = false;
            foreach (ScanRecord sr in scanRecords)
            {
                // isSwitch and isRouter are set by GetAllMibValuesForDevice, so records that did
                // not go through it are not selected here.
                if (sr.isSwitch || sr.isRouter | settingHide2)
                {
                    NetworkDevice nd = new NetworkDevice();
                    nd.scanRecord = sr;
                    nd.ipList.Add(sr.Ip);
                    list.Add(nd);
                }
            }

            NetworkDeviceComparerByIp ipComp = new NetworkDeviceComparerByIp();
            // Sorting by IP makes the earliest address in comparer order the surviving record of
            // each merged group.
            list.Sort(ipComp);
            List<NetworkDevice> combineList = new List<NetworkDevice>();
            for (int i = 0; i < list.Count; i++)
            {
                try
                {
                    NetworkDevice nd = list[i];
                    // A device already absorbed into an earlier one is not used as a merge target,
                    // so each group keeps a single survivor.
                    if (combineList.Contains(nd))
                        continue;
                    for (int k = i + 1; k < list.Count; k++)
                    {
                        try
                        {
                            NetworkDevice nd2 = list[k];
                            // Tables of different sizes cannot belong to the same box, so the pair
                            // is skipped without comparing values.
                            if (nd.scanRecord.MibIndexToPortMac.Count != nd2.scanRecord.MibIndexToPortMac.Count)
                                continue;

                            string key = "";
                            // Picks the last index in enumeration order whose MAC is non-empty.
                            // For example, with {1:"", 2:"aa", 3:"bb"} the key is "3", and only
                            // that one port MAC is compared between the two records.
                            foreach (var pair in nd.scanRecord.MibIndexToPortMac)
                            {
                                if (pair.Value != "")
                                {
                                    key = pair.Key;
                                }
                            }
                            // A table with no non-empty MAC gives nothing to compare, so such a
                            // device is never merged.
                            if (key == "")
                                continue;
                            if (nd2.scanRecord.MibIndexToPortMac.ContainsKey(key))
                            {
                                if (nd.scanRecord.MibIndexToPortMac[key] == nd2.scanRecord.MibIndexToPortMac[key])
                                {
                                    // Empty IP strings are left out, and an address the survivor
                                    // already has is not added twice.
                                    foreach (string ip in nd2.ipList)
                                    {
                                        if (ip == "")
                                            continue;
                                        if (!nd.ipList.Contains(ip))
                                            nd.ipList.Add(ip);
                                    }
                                    combineList.Add(nd2);
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }

            }

            // Removal waits until both loops are done so that indexes into list stay valid while
            // the pairs are compared.
            foreach (NetworkDevice nd in combineList)
            {
                list.Remove(nd);
            }
            return list;
        }

        /// <summary>
        /// Attaches a Computer with its best OS value or an empty Printer to a scan record, for use
        /// when drawing the diagram. A computer row linked by scanRecordId is tried first, then an
        /// OS lookup by IP. Only when both give no OS is the printers table checked.
        /// </summary>
        public void LoadExtraValuesForDiagram(ScanRecord sr)
        {
            DataTable dt = new DataTable();
            db.GetDataTable("select id from computers where scanRecordId = " + sr.id, ref dt);
            if (dt.Rows.Count > 0)
            {
                try
                {
                    DataRow row = dt.Rows[0];
                    int id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    sr.WindowsComputer = new Computer();
                    // Any failure while reading the row or fetching the OS is swallowed, and the
                    // IP fallback below still runs.
                    sr.WindowsComputer.osBestValue = GetComputerOsById(id.ToString());
                }
                catch { }
            }
            // Also covers a computer row whose OS came back empty, so an IP match can still supply
            // the OS.
            if (sr.WindowsComputer == null || sr.WindowsComputer.osBestValue == "")
            {
                string os = GetComputerOsByIp(sr.Ip);
                if (os != "")
                {
                    sr.WindowsComputer = new Computer();
                    sr.WindowsComputer.osBestValue = os;
                }
            }
            if (sr.WindowsComputer == null || sr.WindowsComputer.osBestValue == "")
            {
                db.GetDataTable("select id from printers where scanRecordId = " + sr.id, ref dt);
                if (dt.Rows.Count > 0)
                {
                    // Only the presence of a printer row is recorded; no printer fields are
                    // filled.
                    sr.Printer = new Printer();
                }
            }

        }


        /// <summary>
        /// Loads a device's six SNMP tables and its LAG-to-port map into the scan record, then
        /// marks the device as a switch or a router. A non-empty MibIndexToName acts as the
        /// "already loaded" marker, so a device without name rows is queried again on every call.
        /// </summary>
        public void GetAllMibValuesForDevice(ScanRecord sr)
        {
            if (sr.MibIndexToName.Count > 0)
                return;
            sr.MibIndexToName = GetMibValuesForDeviceFromTable(sr.id, "mibIndexToName");
            sr.MibIndexToPortMac = GetMibValuesForDeviceFromTable(sr.id, "mibIndexToPortMac");
            sr.MibIndexToType = GetMibValuesForDeviceFromTable(sr.id, "mibIndexToType");
            sr.MibIpToMac = GetMibValuesForDeviceFromTable(sr.id, "mibIpToMac");
            sr.MibMacToPort = GetMibValuesForDeviceFromTable(sr.id, "mibMacToPort");
            // Port-to-index rows are read in indexNum order, unlike the other tables.
            sr.MibPortToIndex = GetMibValuesForDeviceFromTable(sr.id, "mibPortToIndex", "indexNum");
            try
            {
                DataTable lags = new DataTable();
                db.GetDataTable("select * from mibLagToPort where scanRecordId = " + sr.id, ref lags);
                foreach (DataRow row in lags.Rows)
                {
                    int lag = SQLiteDatabase.GetIntFromDataRow(row, "lag");
                    string port = SQLiteDatabase.GetStringFromDataRow(row, "port");
                    // Each LAG number maps to the port list that
                    // NetworkAssessmentParser.GetLagPortList parses from the stored text. A
                    // repeated LAG number makes Add throw, and the catch below then drops the
                    // remaining LAG rows.
                    sr.LagToPort.Add(lag.ToString(), NetworkAssessmentParser.GetLagPortList(port));
                }
            }
            catch { }
            if (sr.MibPortToIndex.Count > 0)
            {
                {
                    // In LoadAllScanRecords this runs before LoadExtraValuesForDiagram, so the
                    // WindowsComputer and Printer checks there see only what the record held
                    // before that call.
                    if (!sr.SysDescr.ToLower().Contains("windows") && !sr.SysDescr.ToLower().Contains("print server") && sr.WindowsComputer == null && sr.Printer == null)
                    {
                        // A device with MAC-to-port forwarding entries is taken as a switch; one
                        // with port indexes but no such entries is taken as a router.
                        if (sr.MibMacToPort.Count > 0)
                            sr.isSwitch = true;
                        else
                            sr.isRouter = true;
                    }
                }
            }

        }

        /// <summary>
        /// Reads a MIB table for one scan record with no ordering.
        /// </summary>
        public Dictionary<string, string> GetMibValuesForDeviceFromTable(int scanRecordId, string table)
        {
            return GetMibValuesForDeviceFromTable(scanRecordId, table, "");
        }

        /// <summary>
        /// Turns the rows of a MIB table for one scan record into a dictionary, reading the third
        /// column as the key and the fourth as the value by position. The table and orderBy strings
        /// go into the SQL text as given. A repeated key makes Dictionary.Add throw, and the
        /// exception reaches the caller.
        /// </summary>
        public Dictionary<string, string> GetMibValuesForDeviceFromTable(int scanRecordId, string table, string orderBy)
        {
            Dictionary<string, string> ht = new Dictionary<string, string>();
            DataTable dt = new DataTable();
            string sql = "select * from " + table + " where scanRecordId = " + scanRecordId;
            if (orderBy != "")
            {
                sql += " order by " + orderBy;
            }
            db.GetDataTable(sql, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                string index = SQLiteDatabase.GetStringFromDataRow(row, 2);
                string name = SQLiteDatabase.GetStringFromDataRow(row, 3);
                ht.Add(index, name);
            }
            return ht;
        }

        /// <summary>
        /// Replaces the shared scanRecords list with every row of scanRecords. For each record it
        /// loads the MIB tables first and the diagram values second, so each record costs several
        /// further queries.
        /// </summary>
        public void LoadAllScanRecords()
        {
            scanRecords = new List<ScanRecord>();
            DataTable dt = new DataTable();
            db.GetDataTable("select id, ip, hostname, macAddress, sysDescr, webServerType, sysObjectId from scanRecords", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                ScanRecord sr = new ScanRecord();
                sr.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sr.Ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sr.Hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                sr.macAddress = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sr.SysDescr = SQLiteDatabase.GetStringFromDataRow(row, 4);
                sr.WebServerType = SQLiteDatabase.GetStringFromDataRow(row, 5);
                sr.SysObjectId = SQLiteDatabase.GetStringFromDataRow(row, 6);
                GetAllMibValuesForDevice(sr);
                LoadExtraValuesForDiagram(sr);
                scanRecords.Add(sr);
            }
        }

        /// <summary>
        /// Describes what kind of system a scan record is by taking the first non-empty of these:
        /// the SNMP sysDescr, the OS of a computer matched by IP, the OS of a computer whose NIC
        /// list holds this IP or one of otherIps, the sysObjectId, and the web server type. If none
        /// of them is set it returns an empty string.
        /// </summary>
        public string GetGlobalSystemType(ScanRecord scanRecord, string otherIps)
        {
            if (!string.IsNullOrEmpty(scanRecord.SysDescr))
                return scanRecord.SysDescr;

            //windows computer?
            string output = GetComputerOsByIp(scanRecord.Ip);
            if (!string.IsNullOrEmpty(output))
                return output;

            //use ipwildcardbetween
            string wild = EscapeSqlText(GetIpWildcardInBetween(scanRecord.Ip));

            // The four LIKE patterns match the address as the whole list, as the last entry, as
            // the first entry, or in the middle of a comma-separated ipAddresses value.
            List<string> computers = db.GetList("select computerId from nics where ipAddresses like '" + wild + "' OR ipAddresses like '%," + wild + "' OR ipAddresses like '" + wild + ",%' OR ipAddresses like '%," + wild + ",%'");
            if (computers.Count < 1)
            {
                // otherIps is a comma-separated list. Blank entries are skipped, and the search
                // stops at the first address that matches any computer.
                string[] ips = otherIps.Split(',');
                foreach (string ip in ips)
                {
                    string trimmed = ip.Trim();
                    if (trimmed == "")
                        continue;

                    wild = EscapeSqlText(GetIpWildcardInBetween(trimmed));
                    // These patterns match entries separated by semicolons, not commas as in the
                    // first search.
                    computers = db.GetList("select computerId from nics where ipAddresses like '" + wild + "' OR ipAddresses like '%;" + wild + "' OR ipAddresses like '" + wild + ";%' OR ipAddresses like '%;" + wild + ";%'");
                    if (computers.Count > 0)
                        break;
                }
            }
            if (computers.Count > 0)
            {
                // When several computers match, only the first id returned is used.
                output = GetComputerOsById(computers[0]);
                if (!string.IsNullOrEmpty(output))
                    return output;
            }
            if (!string.IsNullOrEmpty(scanRecord.SysObjectId))
            {
                return scanRecord.SysObjectId;

            }
            if (!string.IsNullOrEmpty(scanRecord.WebServerType))
            {
                return scanRecord.WebServerType;
            }
            return "";
        }

        /// <summary>
        /// Returns only the IPv4 addresses stored for a computer name within one domain. An empty
        /// name, an empty domain id, "-1" or a non-numeric domain id returns an empty string
        /// without running a query.
        /// </summary>
        public string GetIpFromComputerInDomain(string computerName, string domainId)
        {
            if (computerName == "" || domainId == "" || domainId == "-1")
                return "";

            int domainIdValue;
            // Parsing to an int means only a number, never the raw domainId text, goes into the
            // SQL.
            if (!int.TryParse(domainId, out domainIdValue))
                return "";

            string ipAddresses = "";
            // LIKE without wildcards matches the whole name but ignores ASCII case.
            db.GetStringFromDatabase("computers", "ipAddresses", "name like '" + EscapeSqlText(computerName) + "' and domainId = " + domainIdValue, ref ipAddresses);
            ipAddresses = GetOnlyIpV4Addresses(ipAddresses);
            return ipAddresses;
        }


        /// <summary>
        /// Runs the disposal once and stops the finalizer from running it again.
        /// </summary>
        public void Dispose() // Implement IDisposable.
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the database and deletes the temporary database file if one was used. The
        /// disposed flag makes any later call do nothing. Every failure is swallowed, so disposal
        /// never throws from here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                try
                {
                    if (db != null)
                    {
                        db.Close();
                    }
                }
                catch
                {
                }
                // The forced collection and the one-second pause come before File.Delete, giving
                // released connection objects time to let go of the file; if the delete still
                // fails, the file stays on disk.
                GC.Collect();
                if (tempDbFilePath != null)
                {
                    try
                    {
                        Thread.Sleep(1000);
                        File.Delete(tempDbFilePath);
                    }
                    catch (Exception)
                    {

                    }
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Returns the distinct ids of computers that have an installed application whose name
        /// contains any of the given strings, or a service whose name or display name does. A null
        /// or empty list returns an empty list without a query, because the SQL built below would
        /// otherwise be left with a bare "where".
        /// </summary>
        public List<int> GetComputerIdsWithApplicationOrService(List<string> softwareNameList)
        {
            List<int> computerIds = new List<int>();
            if (softwareNameList == null || softwareNameList.Count == 0)
            {
                return computerIds;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("select DISTINCT computerId , name  from apps where ");
            foreach (string softwareName in softwareNameList)
            {
                // For the list ["sql","backup"] this appends " ( name like '%sql%' ) or  ( name
                // like '%backup%' ) or ", and cutting three characters removes the trailing "or "
                // before the union.
                sb.Append(" ( name like '%" + EscapeSqlText(softwareName) + "%' ) or ");
            }
            //Remove the last " or ".
            sb.Length -= 3;
            sb.Append(" union ");
            sb.Append("select DISTINCT computerId , name  from services where ");
            foreach (string softwareName in softwareNameList)
            {
                sb.Append(" ( name like '%" + EscapeSqlText(softwareName) + "%' ) or (displayName like '%" + EscapeSqlText(softwareName) + "%') or ");
            }
            //Remove the last " or ".
            sb.Length -= 3;
            DataTable dt = new DataTable();

            this.db.GetDataTable(sb.ToString(), ref dt);
            // The union returns one row per distinct computer and name pair, so a computer with
            // several matches is collapsed to one id here, keeping first-seen order.
            foreach (DataRow row in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                if (!computerIds.Contains(computerId))
                {
                    computerIds.Add(computerId);
                }
            }
            return computerIds;
        }

        /// <summary>
        /// Maps computer ids to names for computers with an application, or a service by name or
        /// display name, containing the given text. Null returns an empty map; an empty string
        /// gives '%%', which matches every row. When a computer has several matching rows, the
        /// first one read sets its entry.
        /// </summary>
        public Dictionary<int, string> GetComputersWithApplication(string softwareName)
        {
            Dictionary<int, string> computerIdsAndNames = new Dictionary<int, string>();
            if (softwareName == null)
            {
                return computerIdsAndNames;
            }

            string escapedName = EscapeSqlText(softwareName);
            StringBuilder sb = new StringBuilder();
            sb.Append("select DISTINCT computerId , name  from apps where ");
            sb.Append("( name like '%" + escapedName + "%' )");
            sb.Append(" union ");
            sb.Append("select DISTINCT computerId , name  from services where ");
            sb.Append("( name like '%" + escapedName + "%' ) or (displayName like '%" + escapedName + "%' )");
            DataTable dt = new DataTable();

            this.db.GetDataTable(sb.ToString(), ref dt);
            foreach (DataRow row in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                if (!computerIdsAndNames.ContainsKey(computerId))
                {
                    computerIdsAndNames.Add(computerId, computerName);
                }
            }
            return computerIdsAndNames;
        }



        /// <summary>
        /// Returns the version of a software present on a computer. 
        /// 
        /// The first few digits of the version denote the major version number.
        /// </summary>
        /// <param name="computerId"></param>
        /// <param name="softwareName"></param>
        /// <returns></returns>
        public string GetAppVersionFromComputerId(int computerId, string softwareName)
        {
            // Only the empty string is short-circuited; each other value is used as a substring
            // pattern.
            if (softwareName == "")
            {
                return "";
            }
            try
            {
                DataTable dt = new DataTable();

                string sql = this.db.GetDataTable("select a.name, a.version from apps as a where a.computerId=" + computerId + " AND a.name like '%" + EscapeSqlText(softwareName) + "%'", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    try
                    {
                        Application output = new Application();
                        output.Name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                        output.Name = ReplaceApplicationNameWithSpecialCase(output.Name);

                        // Skips rows whose name holds "KB" followed by six digits, such as "Update
                        // for KB123456", so Windows update entries are not read as the product
                        // version.
                        Regex r = new Regex(@"[Kk][Bb][0-9]{6}", RegexOptions.IgnoreCase);
                        Match m = r.Match(output.Name);
                        if (m.Success)
                        {
                            continue;
                        }

                        output.Version = SQLiteDatabase.GetStringFromDataRow(row, 1);

                        // Keeps the text before the second dot that IndexOfSecond finds, so
                        // "16.0.4266.1001" becomes "16.0". A version with fewer than two dots is
                        // returned whole.
                        int temp = IndexOfSecond(output.Version, ".");
                        if (temp != -1)
                            output.Version = output.Version.Substring(0, temp);
                        // Returns the version of the first usable row; any failure on a row skips
                        // to the next row, and nothing usable gives "".
                        return output.Version;
                    }
                    catch { }
                }
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Works out the share of computers logged in within the last 30 days that do not need an
        /// endpoint security install, as a percentage with two decimals. For example, 50 recent
        /// computers with 5 needing protection gives 45/50 = 0.9, which becomes 90.00.
        /// </summary>
        public decimal GetAntiVirusCoveragePercentage(string[] savedServices)
        {
            decimal percentageMalwareProtected = 0;

            bool endpointSecurityProductIsCurrent = false;
            bool endpointSecurityIsInstalled = false;
            int endpointSecurityInstancesNeededCount = 0;

            this.GetEndpointSecurityValues(ref endpointSecurityIsInstalled, ref endpointSecurityProductIsCurrent, ref endpointSecurityInstancesNeededCount, savedServices);

            SummaryInformation summaryInformation = GetSummaryInformation();
            int total = summaryInformation.computersLoginWithinLast30Days;

            try
            {
                // With no recent logins the decimal division throws, the exception is swallowed
                // and the result stays 0.
                percentageMalwareProtected = ((decimal)(total - endpointSecurityInstancesNeededCount) / (decimal)total);
            }
            catch (Exception)
            {
            }
            percentageMalwareProtected = Math.Round(percentageMalwareProtected * 100, 2);
            // Clamping keeps the result between 0 and 100 even when the needed count is more than
            // the total.
            percentageMalwareProtected = Math.Min(100, percentageMalwareProtected);
            percentageMalwareProtected = Math.Max(0, percentageMalwareProtected);
            return percentageMalwareProtected;
        }

        /// <summary>
        /// Works out the percentage of the last-30-day total that has at least one backup product
        /// reported. For example, 12 protected computers out of 40 gives 30.00. A total of zero
        /// gives 0.
        /// </summary>
        public decimal GetBackupCoveragePercentage()
        {
            decimal percentageProtected = 0;
            SummaryInformation summaryInformation = GetSummaryInformation();
            int total = summaryInformation.computersLoginWithinLast30Days;

            int protectedComputers = 0;
            List<SqlDomain> domains = GetDomains();
            foreach (SqlDomain sd in domains)
            {
                List<Computer> computers = GetComputerDetailsByDomain(sd.id);
                foreach (Computer comp in computers)
                {
                    // The per-computer login test uses runDate, while the denominator comes from
                    // the summary count, so the two can differ; the clamp below keeps the result
                    // within 0 to 100.
                    if (!comp.IsLoggedWithinThirtyDaysCount(runDate))
                        continue;
                    List<SecurityCenter> antivirus = new List<SecurityCenter>();
                    List<SecurityCenter> antispyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> backup = new List<SecurityCenter>();
                    GetEndpointSoftware(comp.Id, ref antivirus, ref antispyware, ref firewall, ref backup, null);
                    if (backup != null && backup.Count > 0)
                    {
                        protectedComputers += 1;
                    }
                }
            }

            try
            {
                percentageProtected = ((decimal)protectedComputers / (decimal)total);
            }
            catch (Exception)
            {
            }
            percentageProtected = Math.Round(percentageProtected * 100, 2);
            percentageProtected = Math.Min(100, percentageProtected);
            percentageProtected = Math.Max(0, percentageProtected);
            return percentageProtected;
        }


        /// <summary>
        /// Works out the percentage of recently logged-in computers that are not missing critical
        /// patches. For example, 8 missing out of 40 gives 32/40 = 0.8, which becomes 80.00, and a
        /// total of zero gives 0.
        /// </summary>
        public decimal GetPatchCoveragePercentage()
        {
            decimal percentageUpdated = 0;

            int managed = GetComputerCountMissingCriticalPatches();

            SummaryInformation summaryInformation = GetSummaryInformation();
            int total = summaryInformation.computersLoginWithinLast30Days;

            try
            {
                percentageUpdated = ((decimal)(total - managed) / (decimal)total);
            }
            catch (Exception)
            {
            }
            percentageUpdated = Math.Round(percentageUpdated * 100, 2);
            percentageUpdated = Math.Min(100, percentageUpdated);
            percentageUpdated = Math.Max(0, percentageUpdated);
            return percentageUpdated;
        }

        /// <summary>
        /// Appends to the caller's list the lowercased DNS A-record hostnames of each address in a
        /// list separated by semicolons, spaces or commas. Names already in the list are not added
        /// again, and an empty string adds nothing. The caller must pass a non-null list.
        /// </summary>
        public void GetHostnamesFromIp(string ipAddresses, ref List<string> list)
        {
            if (ipAddresses != "")
            {
                //get all the valid names associated with this computer
                ipAddresses = ipAddresses.Replace(";", ",");
                ipAddresses = ipAddresses.Replace(" ", ",");
                string[] ips = ipAddresses.Split(',');

                foreach (string ip in ips)
                {
                    if (ip.Trim() == "")
                        continue;
                    DataTable dtIp = new DataTable();
                    this.db.GetDataTable("select hostname from dnsArecords where ip = '" + EscapeSqlText(ip.Trim()) + "'", ref dtIp);
                    foreach (DataRow row in dtIp.Rows)
                    {
                        string name = SQLiteDatabase.GetStringFromDataRow(row, 0).ToLower();
                        if ( !list.Contains(name)) list.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// Maps computer ids to names for one domain's computers that have entries in either HIPAA
        /// medical file table. The plain table is read first, and deep-scan computers are added
        /// only if not already present, so each id keeps the name from its first appearance.
        /// </summary>
        public Dictionary<int, string> GetComputersWithHipaaMedicalFiles(int domainId)
        {
            Dictionary<int, string> computerIds = new Dictionary<int, string>();

            DataTable dt = new DataTable();
            db.GetDataTable("select DISTINCT a.computerId , b.name as cname from hipaaMedicalFiles as a join computers as b on (a.computerId = b.id) where b.domainId = " + domainId + " order by cname COLLATE NOCASE", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "cname");
                computerIds.Add(computerId, computerName);
            }
            //Add computers with Deep Hipaa
            dt.Clear();
            db.GetDataTable("select DISTINCT a.computerId , b.name as cname from hipaaDeepMedicalFiles as a join computers as b on (a.computerId = b.id) where b.domainId = " + domainId + " order by cname COLLATE NOCASE", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "cname");
                if (!computerIds.ContainsKey(computerId))
                    computerIds.Add(computerId, computerName);
            }
            return computerIds;
        }

        /// <summary>
        /// Returns one HipaaDeepDataItem per deep-scan file row for a computer. ComputerId is taken
        /// from the argument, not from the selected column.
        /// </summary>
        public List<HipaaDeepDataItem> GetHipaaDeepItemsForComputer(int computerId)
        {
            List<HipaaDeepDataItem> hipaaDeepDataItems = new List<HipaaDeepDataItem>();
            DataTable dt = new DataTable();
            db.GetDataTable($"select id, computerid, filename, matchingExtension, matchingTriggers, contentWordsCount, termWordsCount from hipaaDeepMedicalFiles where computerId = {computerId}", ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var hipaaDeepId = SQLiteDatabase.GetIntFromDataRow(row, "id");
                var filename = SQLiteDatabase.GetStringFromDataRow(row, "filename");
                var matchingExtension = SQLiteDatabase.GetStringFromDataRow(row, "matchingExtension");
                var matchingTriggers = SQLiteDatabase.GetStringFromDataRow(row, "matchingTriggers");
                var contentWordsCount = SQLiteDatabase.GetIntFromDataRow(row, "contentWordsCount");
                var termWordsCount = SQLiteDatabase.GetIntFromDataRow(row, "termWordsCount");

                var hipaaDeepDataItem = new HipaaDeepDataItem
                {
                    Id = hipaaDeepId,
                    ComputerId = computerId,
                    MatchingExtension = matchingExtension,
                    Filename = filename,
                    ContentWordsCount = contentWordsCount,
                    TermWordsCount = termWordsCount,
                    MatchingTriggers = matchingTriggers
                };
                hipaaDeepDataItems.Add(hipaaDeepDataItem);
            }

            return hipaaDeepDataItems;
        }

        /// <summary>
        /// Return a list of computers that were run using pii (there are no results here)
        /// </summary>
        /// <returns></returns>
        public List<string> GetPiiScans()
        {
            try
            {
                var output = new List<string>();

                DataTable dt = new DataTable();
                // Names are filtered for empty values and repeats in code, and any failure returns
                // an empty list instead of throwing.
                db.GetDataTable("SELECT name FROM computers WHERE piirun = 'True'", ref dt);
                foreach (DataRow row in dt.Rows)
                {
                    var name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    if (!string.IsNullOrEmpty(name) && !output.Contains(name))
                    {
                        output.Add(name);
                    }
                }

                return output;
            }
            catch
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Given a dbfile (it can be a path including \\ paths) attempt to open it using both password types in case header rol problem db
        /// </summary>
        /// <param name="dbfile"></param>
        /// <returns></returns>
        public virtual SQLiteDatabase OpenDatabase(string dbfile)
        {
            // A path that starts with two backslashes gets two more in front before it goes into
            // the Data Source value.
            try
            {
                if (dbfile.StartsWith("\\\\"))
                {
                    dbfile = "\\\\" + dbfile;
                }

                string connString = "Data Source=" + dbfile + ";" + AssessmentData.extraDbParams;

                SQLiteDatabase agent = new SQLiteDatabase(connString);

                // Open and TestConnection report failure by returning a message; an empty string
                // means success, so the connection is returned only when both calls succeed.
                string exc = agent.Open();

                if (exc == "")
                {
                    exc = agent.TestConnection();
                }
                if (exc == "")
                {
                    return agent;
                }

                // When the first parameter set fails, the connection is closed and the file is
                // opened again with the no-password parameters.
                agent.Close();

                string connStringNoPwd = "Data Source=" + dbfile + ";" + AssessmentData.extraDbParamsNoPwd;
                SQLiteDatabase agentnopwd = new SQLiteDatabase(connStringNoPwd);

                string excmacUpdated = agentnopwd.Open();

                if (excmacUpdated == "")
                {
                    excmacUpdated = agentnopwd.TestConnection();
                }
                if (excmacUpdated == "")
                {
                    return agentnopwd;
                }

                agentnopwd.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            // Returns null when both attempts fail or any exception is thrown, so callers must
            // check for null.
            return null;
        }


        /// <summary>
        /// Reports whether the database has the Mac tables, judged by the presence of macBgProcs.
        /// The answer is cached in hasMacTables after the first call, so the table list is read
        /// only once per instance.
        /// </summary>
        public bool HasMacDataTables()
        {
            if (hasMacTables != null)
                return (bool)hasMacTables;

            var names = new List<string>();
            db.GetAllTableNames(ref names);

            if (names.Contains("macBgProcs")) hasMacTables = true;
            else hasMacTables = false;

            return (bool)hasMacTables;
        }

        /// <summary>
        /// True when linuxDatabases has at least one row; an empty result set also gives false.
        /// </summary>
        public bool HasLinuxDatabases()
        {
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select count(*) from linuxDatabases", ref dt);

                var hasLinuxDbs = 0;
                foreach (DataRow row in dt.Rows)
                {
                    hasLinuxDbs = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    break;
                }
                var output = hasLinuxDbs > 0;
                return output;
            }
        }

        /// <summary>
        /// Groups Linux database entries by the name of their computer's domain. The left join
        /// keeps computers without a domain, which go under NO_DOMAIN_KEY, while the inner join on
        /// computers drops entries with no matching computer.
        /// </summary>
        public Dictionary<string, List<LinuxDatabase>> GetLinuxDatabasesByDomain()
        {
            var dict = new Dictionary<string, List<LinuxDatabase>>();

            var query = $@"select db.databaseName, db.isActive, db.version, c.Name, c.ipAddresses, d.name from linuxDatabases as db join computers as c on db.computerId = c.id left join domains as d on c.domainId = d.id";

            DataTable dt = new DataTable();
            this.db.GetDataTable(query, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new LinuxDatabase();
                item.DatabaseName = SQLiteDatabase.GetStringFromDataRow(row, 0);
                item.IsActive = SQLiteDatabase.GetStringFromDataRow(row, 1)?.ToLower() == "true";
                item.Version = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.ComputerName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, 4);
                // Only the first address of the comma-separated list is kept, trimmed; the
                // null-conditional chain turns a null list into a null address instead of an
                // exception.
                item.IpAddress = ipAddresses?.Split(',')?.FirstOrDefault()?.Trim();
                var domainName = SQLiteDatabase.GetStringFromDataRow(row, 5);
                if (string.IsNullOrEmpty(domainName))
                {
                    domainName = NO_DOMAIN_KEY;
                }
                if (!dict.ContainsKey(domainName))
                {
                    dict.Add(domainName, new List<LinuxDatabase>());
                }
                dict[domainName].Add(item);
            }

            return dict;
        }

        /// <summary>
        /// Groups Linux mail server entries by domain name in the same way as the database
        /// grouping, but reads the columns by their aliases instead of by position.
        /// </summary>
        public Dictionary<string, List<LinuxMailServer>> GetLinuxMailServersByDomain()
        {
            var dict = new Dictionary<string, List<LinuxMailServer>>();

            var query = $@"select db.mailServerName, db.isActive, c.Name as computerName, c.ipAddresses, d.name as domainName from linuxMailServer as db join computers as c on db.computerId = c.id left join domains as d on c.domainId = d.id";

            DataTable dt = new DataTable();
            this.db.GetDataTable(query, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new LinuxMailServer();
                item.MailServerName = SQLiteDatabase.GetStringFromDataRow(row, "mailServerName");
                item.IsActive = SQLiteDatabase.GetStringFromDataRow(row, "isActive")?.ToLower() == "true";
                item.ComputerName = SQLiteDatabase.GetStringFromDataRow(row, "computerName");
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
                item.IpAddress = ipAddresses?.Split(',')?.FirstOrDefault()?.Trim();
                var domainName = SQLiteDatabase.GetStringFromDataRow(row, "domainName");
                if (string.IsNullOrEmpty(domainName))
                {
                    domainName = NO_DOMAIN_KEY;
                }
                if (!dict.ContainsKey(domainName))
                {
                    dict.Add(domainName, new List<LinuxMailServer>());
                }
                dict[domainName].Add(item);
            }

            return dict;
        }

        /// <summary>
        /// Lists Mac database entries with their computer's name and first IP address. The default
        /// of -1 returns every computer's entries; any other value adds a filter for that computer
        /// id.
        /// </summary>
        public List<MacDatabase> GetMacDatabases(int computerId = -1)
        {
            var result = new List<MacDatabase>();

            var query = $@"select db.databaseName, db.isActive, db.version, c.Name, c.ipAddresses from macDatabases as db join computers as c on db.computerId = c.id";

            if (computerId != -1)
            {
                query += $" where computerId = {computerId}";
            }
            DataTable dt = new DataTable();
            this.db.GetDataTable(query, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new MacDatabase();
                item.Name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                item.IsActive = SQLiteDatabase.GetStringFromDataRow(row, 1)?.ToLower() == "true";
                item.Version = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.ComputerName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, 4);
                item.IpAddress = ipAddresses?.Split(',')?.FirstOrDefault()?.Trim();
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Groups Mac database entries by their computer's domain name, with computers that have no
        /// domain placed under NO_DOMAIN_KEY.
        /// </summary>
        public Dictionary<string, List<MacDatabase>> GetMacDatabasesByDomain()
        {
            var dict = new Dictionary<string, List<MacDatabase>>();

            var query = $@"select db.databaseName, db.isActive, db.version, c.Name, c.ipAddresses, d.name from macDatabases as db join computers as c on db.computerId = c.id left join domains as d on c.domainId = d.id";

            DataTable dt = new DataTable();
            this.db.GetDataTable(query, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                var item = new MacDatabase();
                item.Name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                item.IsActive = SQLiteDatabase.GetStringFromDataRow(row, 1)?.ToLower() == "true";
                item.Version = SQLiteDatabase.GetStringFromDataRow(row, 2);
                item.ComputerName = SQLiteDatabase.GetStringFromDataRow(row, 3);
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, 4);
                item.IpAddress = ipAddresses?.Split(',')?.FirstOrDefault()?.Trim();
                var domainName = SQLiteDatabase.GetStringFromDataRow(row, 5);
                if (string.IsNullOrEmpty(domainName))
                {
                    domainName = NO_DOMAIN_KEY;
                }
                if (!dict.ContainsKey(domainName))
                {
                    dict.Add(domainName, new List<MacDatabase>());
                }
                dict[domainName].Add(item);
            }

            return dict;
        }
    }

}
