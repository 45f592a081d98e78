/*
 * Reads assessment results back out of the SQLite store through this.db and turns them into report
 * objects: a Mac computer's inventory, physical disks and their volumes, Linux package patches,
 * Windows update summaries, update history, services and product serials. Most readers build SQL
 * text from a computer id, run it with GetDataTable into a DataTable, and copy columns row by row
 * with the SQLiteDatabase row helpers. Some readers swallow exceptions and return what they had
 * built so far, an empty list or null, while GetPhysicalDisks, GetLinuxPatches and
 * GetWindowsUpdatesHistory let exceptions propagate. The Windows update summary feeds the three
 * ForComputer lookups, which pick one computer's entry out of it by name.
 * LinuxCheckIfSecurityUpdate and EscapeSqlLiteral are private helpers used by the patch and disk
 * queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        /// <summary>
        /// Loads the macOs* table rows for computer.dbId into a new MacComputer, then derives the
        /// generic MemoryBanks, Nics and a single Cpu entry on computer from it. Tables read as
        /// lists (apps, memory banks, mount points, NICs) keep every row. The single-record tables
        /// (diagnostics, firewall, hardware, last login, resolv.conf, software) use only the first
        /// row and leave a freshly constructed object when there is none.
        /// </summary>
        public void GetMacOsComputerDetails(Computer computer)
        {
            // Any exception abandons the remaining steps silently. computer.macComputer is
            // assigned only as the very last step, so it keeps its earlier value when a step
            // throws, even though MemoryBanks, Cpus or Nics may already have been replaced.
            try
            {
                MacComputer macOs = new MacComputer();

                // One DataTable is shared by the ten queries and cleared after each one, so the
                // rows of one query are not left in the table handed to the next.
                DataTable dt = new DataTable();
                this.db.GetDataTable("select * from macOsApps where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                // Each list member is assigned a new list before its rows are read, so a computer
                // with no rows in a table ends up with an empty list rather than null.
                macOs.appList = new List<MacApp>();
                foreach (DataRow row in dt.Rows)
                {
                    MacApp app = new MacApp();
                    app.name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                    app.version = SQLiteDatabase.GetStringFromDataRow(row, "version");
                    app.location = SQLiteDatabase.GetStringFromDataRow(row, "location");
                    macOs.appList.Add(app);
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsDiagnostics where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.diagnostics = new MacDiagnostics();
                // Only row 0 is read; any further rows for the same computer are ignored.
                if (dt.Rows.Count > 0)
                {
                    macOs.diagnostics.lastRun = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "lastRun");
                    macOs.diagnostics.result = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "result");
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsFirewall where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.firewall = new MacFirewall();
                if (dt.Rows.Count > 0)
                {
                    macOs.firewall.firewallLogging = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "firewallLogging");
                    macOs.firewall.mode = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "mode");
                    macOs.firewall.stealthMode = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "stealthMode");
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsHardware where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.hardware = new MacHardware();
                if (dt.Rows.Count > 0)
                {
                    macOs.hardware.bootROMVersion = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "bootROMVersion");
                    macOs.hardware.busSpeed = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "busSpeed");
                    macOs.hardware.hardwareUUID = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "hardwareUUID");
                    macOs.hardware.l2Cach = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "l2Cach");
                    macOs.hardware.memory = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "memory");
                    macOs.hardware.modelIdentifier = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "modelIdentifier");
                    macOs.hardware.modelName = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "modelName");
                    macOs.hardware.numberOfProcessors = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "numberOfProcessors");
                    macOs.hardware.processorName = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "processorName");
                    macOs.hardware.processorSpeed = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "processorSpeed");
                    macOs.hardware.serialNumber = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "serialNumber");
                    macOs.hardware.smcVersion = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "smcVersion");
                    macOs.hardware.totalNumberOfCores = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "totalNumberOfCores");
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsLastLogin where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.lastLogin = new MacLastLogin();
                if (dt.Rows.Count > 0)
                {
                    macOs.lastLogin.date = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "date");
                    macOs.lastLogin.from = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "loginFrom");
                    macOs.lastLogin.user = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "user");
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsMemoryBanks where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.memoryBankList = new List<MacMemoryBank>();
                foreach (DataRow row in dt.Rows)
                {
                    MacMemoryBank memory = new MacMemoryBank();
                    memory.name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                    memory.manufacturer = SQLiteDatabase.GetStringFromDataRow(row, "manufacturer");
                    memory.partNumber = SQLiteDatabase.GetStringFromDataRow(row, "partNumber");
                    memory.serialNumber = SQLiteDatabase.GetStringFromDataRow(row, "serialNumber");
                    memory.size = SQLiteDatabase.GetStringFromDataRow(row, "size");
                    memory.speed = SQLiteDatabase.GetStringFromDataRow(row, "speed");
                    memory.status = SQLiteDatabase.GetStringFromDataRow(row, "status");
                    memory.type = SQLiteDatabase.GetStringFromDataRow(row, "type");
                    // A bank whose size column is empty is marked not available; a non-empty size
                    // leaves available at whatever the MacMemoryBank constructor set.
                    if (memory.size == "")
                        memory.available = false;

                    macOs.memoryBankList.Add(memory);
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsMountPoints where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.mountPointList = new List<MacMountPoint>();
                foreach (DataRow row in dt.Rows)
                {
                    MacMountPoint drive = new MacMountPoint();
                    drive.availGb = SQLiteDatabase.GetStringFromDataRow(row, "availGb");
                    drive.capacity = SQLiteDatabase.GetStringFromDataRow(row, "capacity");
                    drive.filesystem = SQLiteDatabase.GetStringFromDataRow(row, "filesystem");
                    drive.mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                    drive.totalGb = SQLiteDatabase.GetStringFromDataRow(row, "totalGb");
                    drive.usedGb = SQLiteDatabase.GetStringFromDataRow(row, "usedGb");
                    macOs.mountPointList.Add(drive);
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsNics where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.networkList = new List<MacNetwork>();
                foreach (DataRow row in dt.Rows)
                {
                    MacNetwork nic = new MacNetwork();
                    nic.bsdDeviceName = SQLiteDatabase.GetStringFromDataRow(row, "bsdDeviceName");
                    nic.ethernetMacAddress = SQLiteDatabase.GetStringFromDataRow(row, "ethernetMacAddress");
                    nic.hardware = SQLiteDatabase.GetStringFromDataRow(row, "hardware");
                    nic.hasIpAssigned = SQLiteDatabase.GetStringFromDataRow(row, "hasIpAssigned");
                    nic.ipV4Addresses = SQLiteDatabase.GetStringFromDataRow(row, "ipV4Addresses");
                    nic.ipV4ConfigurationMethod = SQLiteDatabase.GetStringFromDataRow(row, "ipV4ConfigurationMethod");
                    nic.ipV4InterfaceName = SQLiteDatabase.GetStringFromDataRow(row, "ipV4InterfaceName");
                    nic.ipV4Router = SQLiteDatabase.GetStringFromDataRow(row, "ipV4Router");
                    nic.ipV4SubnetMasks = SQLiteDatabase.GetStringFromDataRow(row, "ipV4SubnetMasks");
                    nic.type = SQLiteDatabase.GetStringFromDataRow(row, "type");
                    macOs.networkList.Add(nic);
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsResolvConf where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.resolvConf = new MacResolvConf();
                if (dt.Rows.Count > 0)
                {
                    macOs.resolvConf.domain = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "domain");
                    string servers = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "dnsServers");
                    string[] dnsServers = servers.Split(',');
                    foreach (string dnsServer in dnsServers)
                    {
                        string server = dnsServer.Trim();
                        if (server == "")
                            continue;
                        macOs.resolvConf.dnsServers.Add(server);
                    }
                }
                dt.Clear();

                this.db.GetDataTable("select * from macOsSoftware where computerId = "
                                     + computer.dbId.ToString(), ref dt);
                macOs.software = new MacSoftware();
                if (dt.Rows.Count > 0)
                {
                    macOs.software.bootMode = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "bootMode");
                    macOs.software.bootVolume = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "bootVolume");
                    macOs.software.computerName = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "computerName");
                    macOs.software.kernelVersion = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "kernelVersion");
                    macOs.software.secureVirtualMemory = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "secureVirtualMemory");
                    macOs.software.sixtyFourBitKernelAndExtensions = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "sixtyFourBitKernelAndExtensions");
                    macOs.software.systemVersion = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "systemVersion");
                    macOs.software.userName = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "userName");
                }

                // The generic lists are replaced, not appended to, so any inventory already on
                // computer is discarded once execution reaches here.
                computer.MemoryBanks = new List<MemoryBank>();
                computer.Cpus = new List<Cpu>();
                computer.Nics = new List<Nic>();

                foreach (MacMemoryBank macMem in macOs.memoryBankList)
                {
                    MemoryBank mb = new MemoryBank();
                    mb.Name = macMem.name;
                    mb.Detail = macMem.type;
                    mb.Size = macMem.size;
                    // Only the text "MHz" is cut, so "1600 MHz" becomes "1600 " with its trailing
                    // space kept.
                    mb.Speed = macMem.speed.Replace("MHz", "");
                    // Available is set to the string "False" for each converted bank;
                    // macMem.available is not consulted.
                    mb.Available = "False";
                    // Form is the text GetStringAfter returns for "/" in the bank name, trimmed,
                    // with digits and hyphens then stripped, so if that text is "DIMM0" Form
                    // becomes "DIMM".
                    mb.Form = NetworkAssessmentParser.GetStringAfter(macMem.name, "/").Trim();
                    mb.Form = RemoveNumbers(mb.Form);
                    computer.MemoryBanks.Add(mb);
                }

                foreach (MacNetwork mNic in macOs.networkList)
                {
                    // Interfaces with no BSD device name are skipped, so they stay in
                    // macComputer.networkList but do not appear in computer.Nics.
                    if (mNic.bsdDeviceName == "")
                        continue;

                    Nic nic = new Nic();
                    nic.MacAddress = mNic.ethernetMacAddress;
                    nic.ServiceName = mNic.hardware;
                    nic.IpAddresses = mNic.ipV4Addresses;
                    nic.Caption = mNic.bsdDeviceName;
                    nic.MacAddress = mNic.ethernetMacAddress;
                    // An empty MAC address is replaced by the literal "unknown", so each added Nic
                    // has a non-empty MacAddress.
                    if (nic.MacAddress == "")
                        nic.MacAddress = "unknown";
                    computer.Nics.Add(nic);
                }

                // Exactly one Cpu, tagged "CPU0", is produced, carrying the total core count and
                // processor name from the hardware record; with no hardware row these come from a
                // default-constructed MacHardware.
                Cpu cpu = new Cpu();
                cpu.Cores = macOs.hardware.totalNumberOfCores;
                cpu.Name = macOs.hardware.processorName;
                cpu.Tag = "CPU0";
                computer.Cpus.Add(cpu);

                computer.macComputer = macOs;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Strips every digit (any Unicode decimal digit, as \d matches in .NET) and every hyphen,
        /// so "SO-DIMM2" becomes "SODIMM". If Regex.Replace throws, as it does for a null input,
        /// the input is returned unchanged.
        /// </summary>
        public static string RemoveNumbers(string str)
        {
            try
            {
                return System.Text.RegularExpressions.Regex.Replace(str, @"[\d-]", string.Empty);
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Returns the first of the three candidates that is neither null nor empty, checked in the
        /// order name, wmiName, rrName; ("", "PC-7", "pc7.local") gives "PC-7". When all three are
        /// null or empty the result is "" rather than null.
        /// </summary>
        public static string GetBestComputerName(string name, string wmiName, string rrName)
        {
            if (!string.IsNullOrEmpty(name))
                return name;
            if (!string.IsNullOrEmpty(wmiName))
                return wmiName;
            if (!string.IsNullOrEmpty(rrName))
                return rrName;
            return "";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal,
        /// turning it's into it''s. Null is passed through as null, which string concatenation in
        /// the callers then renders as an empty string.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Maps a drive letter to its physical disk row in two lookups. It first finds the
        /// computer's logicalDiskToPartition rows whose dependent text contains the drive wrapped
        /// in double quotes. Only when exactly one row matches does it parse the antecedent and
        /// query physicalDisks by the parsed disk index. It returns that table, possibly with no
        /// rows, and null when zero or several mappings match or any step throws.
        /// </summary>
        public DataTable GetPhysicalDiskRowFromDriveLetter(int computerId, string diskDrive, ref string diskIndex, ref string partitionIndex)
        {
           
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select * from logicalDiskToPartition where computerId = "
                    + computerId.ToString() + " and dependent like '%\"" + EscapeSqlLiteral(diskDrive) + "\"%'", ref dt);
                // diskIndex and partitionIndex are written only on this path; when no single
                // mapping is found the caller's values are left as passed in.
                if (dt.Rows.Count == 1)
                {
                    string antecedent = SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], "antecedent");
                    string devidItem = Utility.GetStringBetween(antecedent, "\"", "\"").Trim();
                    // Disk and partition numbers are cut out of the antecedent by delimiters:
                    // diskIndex lies between "#" and ",", and partitionIndex between "Partition #"
                    // and the closing quote, so text such as "Disk #1, Partition #0" is meant to
                    // give 1 and 0.
                    diskIndex = Utility.GetStringBetween(antecedent, "#", ",").Trim();
                    partitionIndex = Utility.GetStringBetween(antecedent, "Partition #", "\"").Trim();
                    DataTable dt2 = new DataTable();
                    db.GetDataTable("select * from physicalDisks where computerId = "
                        + computerId.ToString() + " and diskIndex = " + diskIndex, ref dt2);
                    return dt2;
                }
            }
            catch 
            {
            }
            return null;
        }

        /// <summary>
        /// Reads physicalDisks across all computers, with no computerId filter, and wraps each row
        /// in a PhysicalDisk that also receives this data object. With onlyRemovable, rows are
        /// limited to a mediaType containing "removable"; SQLite's LIKE ignores ASCII case, so
        /// "Removable Media" matches. Exceptions from the query or the constructor are not caught.
        /// </summary>
        public List<PhysicalDisk> GetPhysicalDisks(bool onlyRemovable)
        {
            List<PhysicalDisk> drives = new List<PhysicalDisk>();

            string query = "select * from physicalDisks";
            if (onlyRemovable)
            {
                query += " where mediaType like '%removable%' ";
                
            }
            
            DataTable dt = new DataTable();
            db.GetDataTable(query, ref dt);
            
            foreach (DataRow row in dt.Rows)
            {
                PhysicalDisk drive = new PhysicalDisk(row, this);
                drives.Add(drive);
            }
            dt.Clear();
            
            return drives;
        }

        /// <summary>
        /// Lists the distinct volume names on one physical disk of one computer. A mapping row
        /// matches when its antecedent contains "#" + diskId + ","; the trailing comma keeps diskId
        /// "1" from also matching "#10,". The volume is the text between =" and the next quote in
        /// dependent. A failure returns the volumes collected so far, possibly none.
        /// </summary>
        public List<string> GetVolumesFromPhysicalDisk(int computerId, string diskId)
        {

            // Ensuring the computerId index first lets SQLite use it for the per-computer filter
            // in the query below.
            _databaseHelper.CreateIndexIfNotExists("logicalDiskToPartition", new string[] { "computerId" });

            var listVolumes = new List<string>();
            try
            {
                DataTable dt = new DataTable();
                db.GetDataTable("select distinct dependent from logicalDiskToPartition where computerId = "
                    + computerId.ToString() + " and antecedent like '%#" + EscapeSqlLiteral(diskId) + ",%'", ref dt);

                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        string dependent = SQLiteDatabase.GetStringFromDataRow(row, "dependent");
                        string vol = Utility.GetStringBetween(dependent, "=\"", "\"").Trim();
                        // Rows whose dependent yields no volume text are skipped.
                        if (vol != "")
                        {
                            // SQL distinct works on the whole dependent string, so two different
                            // dependents can still give the same volume; this check drops those
                            // repeats.
                            if (!listVolumes.Contains(vol))
                            {
                                listVolumes.Add(vol);
                            }
                        }
                    }
                }
            }
            catch 
            {
            }
            return listVolumes;
        }

        /// <summary>
        /// Classifies an update source or category string by the first test it matches, after
        /// lowercasing. Order decides overlaps: "x-security" is Security, "x-updates" is Update,
        /// and "important/sec." is Security. "security update" hits the plain "update" test before
        /// the plain "security" test and becomes Update. A string matching none of the tests is
        /// Other.
        /// </summary>
        private LinuxPatchLevels LinuxCheckIfSecurityUpdate(string updateType)
        {
            updateType = updateType.ToLower();
            if (updateType.Contains("-security"))
            {
                return LinuxPatchLevels.Security;
            }

            else if (updateType.Contains("-updates"))
            {
                return LinuxPatchLevels.Update;
            }

            else if (updateType.Contains("backports"))
            {
                return LinuxPatchLevels.Backport;
            }

            else if (updateType.Contains("critical/sec.") || updateType.Contains("important/sec.") || updateType.Contains("moderate/sec."))
            {
                return LinuxPatchLevels.Security;
            }

            else if (updateType.Contains("bugfix"))
            {
                return LinuxPatchLevels.Bugfix;
            }

            else if (updateType.Contains("enhancement"))
            {
                return LinuxPatchLevels.Update;
            }

            else if (updateType.Contains("update"))
            {
                return LinuxPatchLevels.Update;
            }

            else if (updateType.Contains("security"))
            {
                return LinuxPatchLevels.Security;
            }

            else
            {
                return LinuxPatchLevels.Other;
            }
        }

        /// <summary>
        /// Builds one LinuxCompPkgPatchData per computer that has linuxPkgsPatches rows, with its
        /// name and the addresses passed through GetOnlyIpV4Addresses, and adds each of its patch
        /// rows as an issue classified by LinuxCheckIfSecurityUpdate. computerId -1 means all
        /// computers; any other value restricts the first query to that id. Computers without patch
        /// rows are not returned, one extra query runs per computer, and exceptions are not caught.
        /// </summary>
        public List<linux.LinuxCompPkgPatchData> GetLinuxPatches(int computerId = -1)
        {
            List<linux.LinuxCompPkgPatchData> listLcp = new List<linux.LinuxCompPkgPatchData>();
            string query = "select distinct pkg.computerId, comp.name, comp.ipAddresses from linuxPkgsPatches as pkg join computers as comp on (pkg.computerId = comp.id)";

            if (computerId != -1)
            {
                query = "select distinct pkg.computerId, comp.name, comp.ipAddresses from linuxPkgsPatches as pkg join computers as comp on (pkg.computerId = comp.id) where computerId = " + computerId.ToString();
            }

            DataTable dt = new DataTable();
            this.db.GetDataTable(query, ref dt);

            foreach (DataRow row in dt.Rows)
            {
                string computerIdStr = SQLiteDatabase.GetStringFromDataRow(row, "computerId");
                string ip = GetOnlyIpV4Addresses(SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses"));
                string computerName = SQLiteDatabase.GetStringFromDataRow(row, "name");

                // SQLite column names are case-insensitive, so computerID matches the computerId
                // column.
                string linuxQuery = "select * from linuxPkgsPatches where computerID = " + computerIdStr;
                linux.LinuxCompPkgPatchData lcp = new linux.LinuxCompPkgPatchData(computerIdStr, ip, computerName);

                DataTable dt2 = new DataTable();
                this.db.GetDataTable(linuxQuery, ref dt2);

                foreach (DataRow row2 in dt2.Rows)
                {
                    string updateType = SQLiteDatabase.GetStringFromDataRow(row2, "updateType");
                    string package = SQLiteDatabase.GetStringFromDataRow(row2, "programName");
                    LinuxPatchLevels lvl = LinuxCheckIfSecurityUpdate(updateType);
                    lcp.AddIssue(package, lvl);
                }
                listLcp.Add(lcp);
            }

            return listLcp;
        }

        /// <summary>
        /// Produces one Msba summary per computer that has windowsUpdates rows, or only for
        /// computerId when it is not -1, with one MbsaIssue per distinct non-hidden title and
        /// category pair. Each issue gets a Score and a Result sentence from the rows of its
        /// category, and each computer's list is then sorted with MbsaIssueComparerByIssue. An
        /// exception is logged and the summaries built up to that point are returned.
        /// </summary>
        public List<Msba> GetMbsaPatchSummaryFromWindowsUpdates(int computerId = -1)
        {
            _databaseHelper.CreateIndexIfNotExists("windowsUpdates", new string[] { "computerId" });

            var mbsaList = new List<Msba>();
            try
            {
                string query = "select distinct a.computerId, b.name, b.ipAddresses from windowsUpdates as a join computers as b on (a.computerId = b.id)";
                if (computerId != -1)
                {
                    query = "select distinct a.computerId, b.name, b.ipAddresses from windowsUpdates as a join computers as b on (a.computerId = b.id) where computerId = " + computerId.ToString();
                }
                DataTable mbsaSummaryDataTable = new DataTable();
                string errStr = db.GetDataTable(query, ref mbsaSummaryDataTable);
                foreach (DataRow row in mbsaSummaryDataTable.Rows)
                {
                    Msba mbsa = new Msba();
                    mbsa.ComputerId = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    mbsa.Computer = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    mbsa.Ip = GetOnlyIpV4Addresses(SQLiteDatabase.GetStringFromDataRow(row, 2)); ;
                    mbsaList.Add(mbsa);

                    string q2 = "select distinct title,categories from windowsUpdates where isHidden <> 'True' and computerId = " + mbsa.ComputerId;
                    DataTable cat = new DataTable();
                    errStr = db.GetDataTable(q2, ref cat);

                    foreach (DataRow cr in cat.Rows)
                    {
                        string title = SQLiteDatabase.GetStringFromDataRow(cr, 0);
                        string tcat = SQLiteDatabase.GetStringFromDataRow(cr, 1);

                        // Driver issues carry their title so they stay distinct; other categories
                        // get a space after each comma, so "Security Updates,Windows 10" reads
                        // "Security Updates, Windows 10".
                        MbsaIssue issue = new MbsaIssue
                        {
                            Issue = tcat == "Drivers" ? "Drivers: " + title : tcat.Replace(",", ", "),
                            Title = title
                        };

                        // The issue is added before its fields are set; the list holds the object
                        // itself, so the changes below still show in the summary.
                        mbsa.IssueList.Add(issue);

                        // An empty category counts as nothing missing: Passed, with the Issue text
                        // replaced by "no issues".
                        if (tcat == "")
                        {
                            issue.Result = "No updates missing.";
                            issue.Score = "Passed";
                            issue.Issue = "no issues";
                        }
                        else
                        {
                            string updateStr = tcat.ToLower();
                            // Outside Drivers the count covers every non-hidden row of the whole
                            // category, so each title sharing a category reports the same number;
                            // for Drivers the title is matched as well, which gives a per-driver
                            // count.
                            string q3 = "select msrcSeverity, isMandatory, lastDeploymentChangeTime from windowsUpdates where isHidden <> 'True' and computerId = " + mbsa.ComputerId + " and categories = '" + EscapeSqlLiteral(tcat) + "'";

                            //this is to make Drivers issues unique in the report
                            if (tcat == "Drivers")
                            {
                                q3 = "select msrcSeverity, isMandatory, lastDeploymentChangeTime from windowsUpdates where isHidden <> 'True' and computerId = " + mbsa.ComputerId + " and title = '" + EscapeSqlLiteral(title) + "' and categories = '" + EscapeSqlLiteral(tcat) + "'";
                            }

                            bool securityUpdate = false;
                            DataTable iss = new DataTable();
                            errStr = db.GetDataTable(q3, ref iss);
                            // Score, PublishDate and IsMandatory are overwritten on each row, so
                            // the last row read decides them; a date or flag that fails to parse
                            // leaves the previous value in place.
                            foreach (DataRow ir in iss.Rows)
                            {
                                string severityStr = SQLiteDatabase.GetStringFromDataRow(ir, 0).ToLower();
                                string mandatoryStr = SQLiteDatabase.GetStringFromDataRow(ir, 1).ToLower();
                                string pdateStr = SQLiteDatabase.GetStringFromDataRow(ir, 2);
                                
                                try
                                {
                                    issue.PublishDate = DateTime.Parse(pdateStr);
                                }
                                catch (Exception) { }

                                try
                                {
                                    issue.IsMandatory = Convert.ToBoolean(mandatoryStr);
                                }
                                catch (Exception) { }

                                // A row counts as serious when its severity says critical, the
                                // category names a security update or critical, or the row is
                                // mandatory. Critical in the severity or the category gives
                                // "Failed (critical)"; anything else gives "Failed
                                // (non-critical)".
                                if (severityStr.Contains("critical") || updateStr.Contains("security update") || updateStr.Contains("critical") || mandatoryStr == "true")
                                {
                                    if (severityStr.Contains("critical") || updateStr.Contains("critical"))
                                    {
                                        issue.Score = "Failed (critical)";
                                    }
                                    else
                                    {
                                        issue.Score = "Failed (non-critical)";
                                    }

                                    //security update is not just critical, but it must be a security update
                                    if (updateStr.Contains("security update"))
                                    {
                                        securityUpdate = true;

                                    }
                                }
                                else
                                {
                                    issue.Score = "Failed (non-critical)";
                                }
                            }

                            // A "Security Updates" category with 3 rows of severity "Important"
                            // scores Failed (non-critical) and reads "3 security updates are
                            // missing."; with one row it reads "1 security update is missing.".
                            if (securityUpdate)
                            {
                                if (iss.Rows.Count == 1)
                                {
                                    issue.Result = iss.Rows.Count.ToString() + " security update is missing.";
                                }
                                else
                                {
                                    issue.Result = iss.Rows.Count.ToString() + " security updates are missing.";
                                }
                                securityUpdate = false;
                            }

                            else
                            {
                                // A null Score means the category query returned no rows; the text
                                // is first set to "0 updates are missing." and then replaced by
                                // Passed with "No updates missing.". Non-critical issues keep the
                                // plain "N updates are missing." wording.
                                if (issue.Score == null || issue.Score.Contains("non-critical"))
                                {
                                    if (iss.Rows.Count == 1)
                                    {
                                        issue.Result = iss.Rows.Count.ToString() + " update is missing.";
                                    }
                                    else
                                    {
                                        issue.Result = iss.Rows.Count.ToString() + " updates are missing.";
                                    }
                                    if (issue.Score == null)
                                    {
                                        if (iss.Rows.Count == 0)
                                        {
                                            issue.Score = "Passed";
                                            issue.Result = "No updates missing.";
                                        }
                                        else
                                        {
                                            issue.Score = "";
                                        }
                                    }
                                }
                                else
                                {
                                    // Only critical scores reach here, giving for example "2
                                    // critical updates are missing.".
                                    if (iss.Rows.Count == 1)
                                    {
                                        issue.Result = iss.Rows.Count.ToString() + " critical update is missing.";
                                    }
                                    else
                                    {
                                        issue.Result = iss.Rows.Count.ToString() + " critical updates are missing.";
                                    }
                                }
                            }
                        }
                    }

                    // Sorting runs once per computer, after all of its issues have their final
                    // Score and Result.
                    MbsaIssueComparerByIssue comparer = new MbsaIssueComparerByIssue();
                    mbsa.IssueList.Sort(comparer);
                }

            }
            catch (Exception ex)
            {
                Util.ReportLogger.Log("Error getting mbsa summary: " + ex);
            }

            return mbsaList;
        }

        /// <summary>
        /// Groups every row of services, across all computers, into lists keyed by computerId,
        /// reading columns by position in the order of the select list. A row that throws, for
        /// example when started is not text Convert.ToBoolean accepts such as "True" or "false", is
        /// skipped on its own. The key is added before the service is built, so a computer whose
        /// rows all fail on started still appears with an empty list.
        /// </summary>
        public Dictionary<int, List<WindowsService>> GetWindowsServicesByComputerId()
        {
            var dictServices = new Dictionary<int, List<WindowsService>>();
            DataTable dtWindowsServices = new DataTable();
            db.GetDataTable("select name, displayName, startName, startMode, started,computerId from services", ref dtWindowsServices);
            foreach (DataRow row in dtWindowsServices.Rows)
            {
                try
                {
                    string name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string displayName = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string startName = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    string startMode = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    string started = SQLiteDatabase.GetStringFromDataRow(row, 4);
                    int computerId = SQLiteDatabase.GetIntFromDataRow(row, 5);

                    if (!dictServices.ContainsKey(computerId))
                    {
                        dictServices.Add(computerId, new List<WindowsService>());
                    }

                    WindowsService wds = new WindowsService()
                    {
                        DisplayName = displayName,
                        Name = name,
                        StartName = startName,
                        StartMode = startMode,
                        Started = Convert.ToBoolean(started)
                    };

                    dictServices[computerId].Add(wds);
                }
                catch (Exception) { }
            }

            return dictServices;
        }

        /// <summary>
        /// Reads one computer's services the same way as GetWindowsServicesByComputerId; rows whose
        /// started value cannot be converted to a bool are left out, and no matching rows give an
        /// empty list.
        /// </summary>
        public List<WindowsService> GetWindowsServices(int computerId)
        {
            var listServices = new List<WindowsService>();

            DataTable dtWindowsServices = new DataTable();
            db.GetDataTable("select name, displayName, startName, startMode, started from services where computerId = " + computerId.ToString(), ref dtWindowsServices);
            foreach (DataRow row in dtWindowsServices.Rows)
            {

                try
                {
                    string name = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string displayName = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    string startName = SQLiteDatabase.GetStringFromDataRow(row, 2);
                    string startMode = SQLiteDatabase.GetStringFromDataRow(row, 3);
                    string started = SQLiteDatabase.GetStringFromDataRow(row, 4);
                    WindowsService ps = new WindowsService()
                    {
                        DisplayName = displayName,
                        Name = name,
                        StartName = startName,
                        StartMode = startMode,
                        Started = Convert.ToBoolean(started)
                    };


                    listServices.Add(ps);
                }
                catch (Exception) { }
            }

            return listServices;
        }



        /// <summary>
        /// Indexes windowsUpdatesHistory first by updateId, then by computerId, holding one
        /// WindowsUpdateHistory per pair. When several rows share an update and computer, only the
        /// first one the query returns is kept; the query has no ORDER BY, so which one that is
        /// follows SQLite's row order. An empty table gives an empty dictionary, and exceptions are
        /// not caught.
        /// </summary>
        public Dictionary<string, Dictionary<string, WindowsUpdateHistory>> GetWindowsUpdatesHistory()
        {
            var dictsUpdateHistory = new Dictionary<string, Dictionary<string, WindowsUpdateHistory>>();
            string q = "select computerId, operation, resultCode, installDate, updateId from windowsUpdatesHistory ";
            DataTable wuDataTable = new DataTable();
            string sqlError = db.GetDataTable(q, ref wuDataTable);
            if (wuDataTable.Rows.Count > 0)
            {
                foreach (DataRow row in wuDataTable.Rows)
                {
                    var wuh = new WindowsUpdateHistory();
                    wuh.ComputerId = SQLiteDatabase.GetStringFromDataRow(row, "computerId");
                    wuh.Op = SQLiteDatabase.GetStringFromDataRow(row, "operation");
                    wuh.InstaledResult = SQLiteDatabase.GetStringFromDataRow(row, "resultCode");
                    wuh.InstallDate = SQLiteDatabase.GetStringFromDataRow(row, "installDate");
                    wuh.UpdateId = SQLiteDatabase.GetStringFromDataRow(row, "updateId");
                    if (!dictsUpdateHistory.ContainsKey(wuh.UpdateId))
                    {
                        dictsUpdateHistory.Add(wuh.UpdateId, new Dictionary<string, WindowsUpdateHistory>());
                    }
                    if (!dictsUpdateHistory[wuh.UpdateId].ContainsKey(wuh.ComputerId))
                    {
                        dictsUpdateHistory[wuh.UpdateId].Add(wuh.ComputerId, wuh);
                    }

                }
            }
            return dictsUpdateHistory;
        }

        /// <summary>
        /// Returns the first summary whose Computer equals computer.Name, compared with
        /// string.Equals, which is ordinal and case-sensitive, or null when none matches. The list
        /// is searched as passed, so a caller can build it once and reuse it for many computers.
        /// </summary>
        public Msba GetMbsaPatchSummaryFromWindowsUpdatesForComputer(Computer computer, List<Msba> mbsalist)
        {
            foreach (var item in mbsalist)
            {
                if (item.Computer.Equals(computer.Name))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds summaries for all computers and then picks this one by name, so each call runs
        /// the full set of queries; the overload taking a list avoids that when one is already at
        /// hand.
        /// </summary>
        public Msba GetMbsaPatchSummaryFromWindowsUpdatesForComputer(Computer computer)
        {
            var itemlist = GetMbsaPatchSummaryFromWindowsUpdates();
            foreach (var item in itemlist)
            {
                if (item.Computer.Equals(computer.Name))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the summary only for computerId, then matches it against the name GetComputerName
        /// returns for that id; the result is null when the computer has no update rows or the name
        /// does not match.
        /// </summary>
        public Msba GetMbsaPatchSummaryFromWindowsUpdatesForComputer(int computerId)
        {
            long beginTicks = DateTime.Now.Ticks;
            var itemlist = GetMbsaPatchSummaryFromWindowsUpdates(computerId);
            long afterGetPatchSummaryTicks = DateTime.Now.Ticks;

            string computerName = GetComputerName(computerId);

            foreach (var item in itemlist)
            {
                if (item.Computer.Equals(computerName))
                {

                    return item;
                }
            }

            long returnTicks = DateTime.Now.Ticks;
            var patchSummaryFunctionTime = new TimeSpan(afterGetPatchSummaryTicks - beginTicks);
            var listCompareTime = new TimeSpan(returnTicks - afterGetPatchSummaryTicks);

            return null;
        }


        /// <summary>
        /// Reads one computer's productSerialsAndKeys rows, converts them with
        /// GetProductSerialListFromRows and sorts the result by ProductSerialKeyComparerPublisher.
        /// A failure in the query or the conversion leaves the empty list, which is still sorted
        /// and returned.
        /// </summary>
        public List<ProductSerialKey> GetProductSerialKeysForComputer(int computerId)
        {
            List<ProductSerialKey> productSerialList = new List<ProductSerialKey>();

            try
            {
                DataTable dt = new DataTable();
                string errstr = db.GetDataTable("select productName, serial, key, registryPath, publisher from productSerialsAndKeys where computerId = " + computerId.ToString(), ref dt);
                try
                {

                    productSerialList = GetProductSerialListFromRows(dt);
                }
                catch
                {
                }

            }
            catch
            {
            }

            var comparerPublisher = new ProductSerialKeyComparerPublisher();
            productSerialList.Sort(comparerPublisher);

            return productSerialList;
        }

    }
}
