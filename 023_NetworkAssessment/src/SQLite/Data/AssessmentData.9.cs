/*
 * Reads assessment results from the SQLite database into model objects and summary values.
 * GetComputerDetails builds one Computer from its computers row, then adds each ComputerParts
 * section that was requested from the child tables keyed by computerId, creating a computerId
 * index on each table before querying it. The lookup methods find matching ids through
 * GetComputers and then load each one through GetComputerDetails with every part. Per-domain
 * computer lists are memoized in GetComputerDetailsByDomainDomainIdDict, which both domain lookups
 * share. Most name and count queries log failures to the console and return zero or an empty
 * result, while a few let exceptions propagate to the caller.
 */
namespace NetworkAssessment.SQLite.Data
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Linq;
	using NetworkAssessment.SQLite.Data.Interfaces;

    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. O'Brien
        /// becomes O''Brien; a null input yields null through the null-conditional call.
        /// </summary>
        private static string EscapeSqlStringLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Returns a Computer built from the computers row with the given id, plus the child
        /// sections selected by computerParts. A cache hit, a missing row, an exception or a
        /// request without Base still returns an object, so callers get a non-null result that may
        /// hold only dbId.
        /// </summary>
        public Computer GetComputerDetails(int computerId, ComputerParts computerParts = ComputerParts.Base)
        {
            // A cache hit is returned as is, before computerParts is examined, so the sections it
            // carries are whatever the cached object already had.
            if (this._computerCacheHelper.TryGetCachedComputer(computerId, out var computerCached))
            {
                return computerCached;
            }


            // If any requested flag shares a bit with ComputerParts.All, the request is widened to
            // the eight sections listed below.
            if ((computerParts & ComputerParts.All) != 0)
            {
                computerParts = ComputerParts.Disks | ComputerParts.MacOSMountPoints | ComputerParts.MemoryBanks | ComputerParts.Cpus | ComputerParts.SystemSlots | ComputerParts.Nics | ComputerParts.Shares | ComputerParts.Base;
            }

            Computer computer = new Computer();
            // dbId is set before the query so that even an empty or failed load tells the caller
            // which id was asked for.
            computer.dbId = computerId;
            // Every section branch below is nested inside this Base block, so a request such as
            // Disks alone, without Base, returns a Computer with only dbId set.
            if ((computerParts & ComputerParts.Base) != 0)
            {
                try
                {
                    DataTable dataTable = new DataTable();
                    db.GetDataTable("select * from computers where id = " + computerId, ref dataTable);
                    // When no row matches, the object is returned with dbId set but Id left at its
                    // default, which lets callers tell a missing computer from a loaded one.
                    if (dataTable.Rows.Count < 1) return computer;
                    DataRow dataRow = dataTable.Rows[0];
                    computer.Id = computerId;
                    // Each optional column read is wrapped on its own, so a failure leaves only
                    // that property at its default and the load goes on.
                    try
                    {
                        computer.DomainId = SQLiteDatabase.GetIntFromDataRow(dataRow, "domainId");
                    }
                    catch (Exception ex)
                    {

                    }
                    computer.Name = SQLiteDatabase.GetStringFromDataRow(dataRow, "name");
                    computer.Ram = SQLiteDatabase.GetStringFromDataRow(dataRow, "ram");
                    computer.IpAddresses = SQLiteDatabase.GetStringFromDataRow(dataRow, "ipAddresses");
                    try
                    {
                        // Convert.ToBoolean on a string accepts only "True" or "False" in any
                        // letter case and gives false for null; any other text throws and the
                        // catch leaves CdfRun unchanged.
                        computer.CdfRun = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dataRow, "cdfrun"));
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        // RemoteRegistryWorks is read from the wmiRegistryWorks column, so the
                        // property and column names differ.
                        computer.RemoteRegistryWorks = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dataRow, "wmiRegistryWorks"));
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        computer.WmiWorks = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dataRow, "wmiWorks"));
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        computer.PiiRun = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dataRow, "piirun"));
                    }
                    catch (Exception ex)
                    {
                    }
                    try
                    {
                        computer.GdprScanType = SQLiteDatabase.GetStringFromDataRow(dataRow, "gdprScanType");
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        // HipaaScanType is taken from the hipaarun column, unlike the GDPR and PCI
                        // values, which come from columns named ...ScanType.
                        computer.HipaaScanType = SQLiteDatabase.GetStringFromDataRow(dataRow, "hipaarun");
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        computer.PciScanType = SQLiteDatabase.GetStringFromDataRow(dataRow, "pciScanType");
                    }
                    catch (Exception ex)
                    {

                    }
                    try
                    {
                        computer.DomainRole = SQLiteDatabase.GetStringFromDataRow(dataRow, "domainRole");
                        // An empty stored role is filled from the OS string that GetBestComputerOs
                        // finds for this computer id: any text containing "Server" becomes
                        // "Server", and everything else, including a workstation OS, becomes
                        // "Unable to Detect".
                        if (string.IsNullOrEmpty(computer.DomainRole))
                        {
                            string bestComputerOsX = GetBestComputerOs(this, computer.Id);
                            if (bestComputerOsX.Contains("Server"))
                            {
                                computer.DomainRole = "Server";
                            }
                            else
                            {
                                computer.DomainRole = "Unable to Detect";
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                    computer.DnsEntries = SQLiteDatabase.GetStringFromDataRow(dataRow, "dnsEntries");
                    computer.SystemEventLog = SQLiteDatabase.GetStringFromDataRow(dataRow, "eventLogSystem");
                    computer.ApplicationEventLog = SQLiteDatabase.GetStringFromDataRow(dataRow, "eventLogApp");
                    computer.ScheduledTasks = SQLiteDatabase.GetStringFromDataRow(dataRow, "schedTasks");
                    computer.Description = SQLiteDatabase.GetStringFromDataRow(dataRow, "description");
                    computer.ProcessorName = SQLiteDatabase.GetStringFromDataRow(dataRow, "processorName");
                    computer.Cpu = SQLiteDatabase.GetStringFromDataRow(dataRow, "cpu");
                    computer.ServiceTag = SQLiteDatabase.GetStringFromDataRow(dataRow, "serviceTag");
                    computer.CpuCoreCount = SQLiteDatabase.GetStringFromDataRow(dataRow, "cpuCoreCount");
                    computer.CpuCount = SQLiteDatabase.GetStringFromDataRow(dataRow, "cpuCount");
                    computer.WindowsKey = SQLiteDatabase.GetStringFromDataRow(dataRow, "windowsKey");
                    computer.MakeModel = SQLiteDatabase.GetStringFromDataRow(dataRow, "makeModel");
                    computer.Manufacturer = SQLiteDatabase.GetStringFromDataRow(dataRow, "manufacturer");
                    computer.LastLogin = SQLiteDatabase.GetStringFromDataRow(dataRow, "lastLogon");
                    computer.LastLoginTimestamp = SQLiteDatabase.GetStringFromDataRow(dataRow, "lastLogonTimestamp");
                    computer.LocalDomain = SQLiteDatabase.GetStringFromDataRow(dataRow, "localDomain");
                    computer.Workgroup = SQLiteDatabase.GetStringFromDataRow(dataRow, "workgroup");
                    computer.TimeZone = SQLiteDatabase.GetStringFromDataRow(dataRow, "timeZoneId");


                    // The processor name is always the first entry of processorDetails; the CPU
                    // section below appends its summary lines after it.
                    computer.processorDetails.Add(computer.ProcessorName);
                    try
                    {
                        // A database without an access column treats the computer as enabled. When
                        // the column exists, an empty value or "enabled" in any letter case gives
                        // true, and any other text, e.g. "Disabled", gives false.
                        if (dataRow.Table.Columns.IndexOf("access") >= 0)
                        {
                            var computerAccessString = SQLiteDatabase.GetStringFromDataRow(dataRow, "access");
                            computer.HasEnabledAccess = string.IsNullOrEmpty(computerAccessString)
                                || (!string.IsNullOrEmpty(computerAccessString) && computerAccessString.ToUpper() == "ENABLED");
                        }
                        else
                        {
                            computer.HasEnabledAccess = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        ;
                    }

                    // These raw OS strings are kept in locals because the best OS value is
                    // computed from them only after the child sections are loaded.
                    var os = SQLiteDatabase.GetStringFromDataRow(dataRow, "os");
                    var OsVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dataRow, "osVersionFromRegistry");
                    var caption = SQLiteDatabase.GetStringFromDataRow(dataRow, "caption");
                    // releaseId and displayVersion default to empty strings so that
                    // GetBestComputerOs still receives a value when reading either column fails.
                    var releaseId = "";
                    try
                    {
                        releaseId = SQLiteDatabase.GetStringFromDataRow(dataRow, "osReleaseId");
                    }
                    catch (Exception ex)
                    {
                    }

                    var displayVersion = "";
                    try
                    {
                        displayVersion = SQLiteDatabase.GetStringFromDataRow(dataRow, "displayVersion");
                    }
                    catch (Exception ex)
                    {
                    }

                    // The raw lastBootUpTime text is passed through ConvertLastBootDate before it
                    // is stored.
                    computer.LastBootTime = ConvertLastBootDate(SQLiteDatabase.GetStringFromDataRow(dataRow, "lastBootUpTime"));

                    // Disks loads both logical drive rows and physical disk rows. Each list is
                    // replaced with a new one, so an earlier value on the object is discarded.
                    if ((computerParts & ComputerParts.Disks) != 0)
                    {
                        // Both disk tables get a computerId index before they are queried, because
                        // each is filtered by that column.
                        _databaseHelper.CreateIndexIfNotExists("disks", new string[] { "computerId" });
                        _databaseHelper.CreateIndexIfNotExists("physicalDisks", new string[] { "computerId" });

                        DataTable dataTable2 = new DataTable();
                        db.GetDataTable("select * from disks where computerId = " + computerId, ref dataTable2);
                        computer.Disks = new List<Disk>();
                        foreach (DataRow item in dataTable2.Rows)
                        {
                            Disk o = new Disk();
                            o.Drive = SQLiteDatabase.GetStringFromDataRow(item, "drive");
                            o.Total = SQLiteDatabase.GetStringFromDataRow(item, "totalGB");
                            o.Avail = SQLiteDatabase.GetStringFromDataRow(item, "availGB");
                            o.VolumeSerialNumber = SQLiteDatabase.GetStringFromDataRow(item, "volumeSerialNumber");
                            o.VolumeName = SQLiteDatabase.GetStringFromDataRow(item, "volumeName");
                            o.DriveType = SQLiteDatabase.GetStringFromDataRow(item, "driveType");
                            o.SubstPath = SQLiteDatabase.GetStringFromDataRow(item, "substPath");
                            o.Filesystem = SQLiteDatabase.GetStringFromDataRow(item, "filesystem");
                            computer.Disks.Add(o);
                        }

                        // Clearing the table releases its rows before the variable is reused for
                        // the physical disk query.
                        dataTable2.Clear();

                        dataTable2 = new DataTable();
                        db.GetDataTable("select * from physicalDisks where computerId = " + computerId, ref dataTable2);
                        computer.PhysicalDisks = new List<PhysicalDisk>();
                        foreach (DataRow item2 in dataTable2.Rows)
                        {
                            // Each physical disk is built from its whole row, and this
                            // AssessmentData instance is passed along with it.
                            PhysicalDisk physicalDisk = new PhysicalDisk(item2, this);
                            computer.PhysicalDisks.Add(physicalDisk);
                        }

                        dataTable2.Clear();
                    }

                    // Mount point rows are appended to the same Disks list that the Disks section
                    // fills, so they follow the drive rows. Fields that have no mount point column
                    // are set to empty strings instead of being read.
                    if ((computerParts & ComputerParts.MacOSMountPoints) != 0)
                    {
                        _databaseHelper.CreateIndexIfNotExists("macOsMountPoints", new string[] { "computerId" });
                        DataTable mountPointsDT = new DataTable();
                        db.GetDataTable("select * from macOsMountPoints where computerId = " + computerId, ref mountPointsDT);
                        foreach (DataRow drMountPointRow in mountPointsDT.Rows)
                        {
                            Disk disk = new Disk();
                            disk.Drive = SQLiteDatabase.GetStringFromDataRow(drMountPointRow, "mountedOn");
                            disk.Total = SQLiteDatabase.GetStringFromDataRow(drMountPointRow, "totalGB");
                            disk.Avail = SQLiteDatabase.GetStringFromDataRow(drMountPointRow, "availGB");
                            disk.VolumeSerialNumber = string.Empty;
                            disk.VolumeName = string.Empty;
                            disk.DriveType = string.Empty;
                            disk.SubstPath = SQLiteDatabase.GetStringFromDataRow(drMountPointRow, "substPath");
                            disk.Filesystem = SQLiteDatabase.GetStringFromDataRow(drMountPointRow, "filesystem");
                            computer.Disks.Add(disk);
                        }

                        mountPointsDT.Clear();
                    }

                    if ((computerParts & ComputerParts.MemoryBanks) != 0)
                    {
                        _databaseHelper.CreateIndexIfNotExists("memoryBanks", new string[] { "computerId" });

                        DataTable dataTable3 = new DataTable();
                        db.GetDataTable("select * from memoryBanks where computerId = " + computerId, ref dataTable3);
                        computer.MemoryBanks = new List<MemoryBank>();
                        foreach (DataRow item3 in dataTable3.Rows)
                        {
                            MemoryBank memoryBank = new MemoryBank();
                            memoryBank.Speed = SQLiteDatabase.GetStringFromDataRow(item3, "speed");
                            memoryBank.Form = SQLiteDatabase.GetStringFromDataRow(item3, "form");
                            memoryBank.Detail = SQLiteDatabase.GetStringFromDataRow(item3, "detail");
                            memoryBank.Size = SQLiteDatabase.GetStringFromDataRow(item3, "size");
                            memoryBank.Name = SQLiteDatabase.GetStringFromDataRow(item3, "name");
                            memoryBank.Available = SQLiteDatabase.GetStringFromDataRow(item3, "available");
                            memoryBank.Tag = SQLiteDatabase.GetStringFromDataRow(item3, "tag");
                            memoryBank.SerialNumber = SQLiteDatabase.GetStringFromDataRow(item3, "serialNumber");
                            computer.MemoryBanks.Add(memoryBank);
                        }

                        // Memory banks are reordered with MemoryBankComparer after loading, so
                        // they are not kept in database row order.
                        MemoryBankComparer memoryBankComparer = new MemoryBankComparer();
                        computer.MemoryBanks.Sort(memoryBankComparer);
                        dataTable3.Clear();
                    }

                    if ((computerParts & ComputerParts.Cpus) != 0)
                    {
                        _databaseHelper.CreateIndexIfNotExists("cpus", new string[] { "computerId" });

                        DataTable dataTable4 = new DataTable();
                        // num adds up the cores column over every CPU row, e.g. two rows of 4
                        // cores give 8.
                        int num = 0;
                        db.GetDataTable("select * from cpus where computerId = " + computerId, ref dataTable4);
                        computer.Cpus = new List<Cpu>();
                        foreach (DataRow item4 in dataTable4.Rows)
                        {
                            int intFromDataRow = SQLiteDatabase.GetIntFromDataRow(item4, "cores");
                            num += intFromDataRow;
                            Cpu cpu = new Cpu();
                            cpu.Tag = SQLiteDatabase.GetStringFromDataRow(item4, "tag");
                            // Cores is stored as the integer converted back to text, so a column
                            // that GetIntFromDataRow reads as 0 shows as "0" rather than empty.
                            cpu.Cores = intFromDataRow.ToString() ?? "";
                            cpu.Name = SQLiteDatabase.GetStringFromDataRow(item4, "name");
                            cpu.ExtClock = SQLiteDatabase.GetStringFromDataRow(item4, "extClock");
                            computer.Cpus.Add(cpu);
                        }

                        // A non-zero total replaces the cpuCoreCount value read from the computers
                        // row; a total of 0 keeps the stored value.
                        if (num != 0)
                        {
                            computer.CpuCoreCount = num.ToString() ?? "";
                        }

                        // The summary lines describe only the first CPU row, even on machines with
                        // several rows.
                        if ((dataTable4.Rows.Count > 0))
                        {
                            var architecture = SQLiteDatabase.GetStringFromDataRow(dataTable4.Rows[0], "architecture");
                            // An architecture value of exactly "9" adds "64-bit ready"; any other
                            // value, including an empty one, adds "Not 64-bit ready".
                            if (architecture == "9")
                            {
                                computer.processorDetails.Add("64-bit ready");
                            }
                            else
                            {
                                computer.processorDetails.Add("Not 64-bit ready");
                            }

                            var numberOfCores = SQLiteDatabase.GetIntFromDataRow(dataTable4.Rows[0], "cores");
                            var numberOfLogicalCores = SQLiteDatabase.GetIntFromDataRow(dataTable4.Rows[0], "logicalProcessors");
                            // Core and threading lines are added only for a positive core count.
                            // For example, 4 cores and 8 logical processors give "Multi-core (4
                            // total)" and "Hyper-threaded (8 total)", while 1 core and 1 logical
                            // processor give "Single-core" and "Not hyper-threaded".
                            if (numberOfCores > 0)
                            {
                                if (numberOfCores > 1)
                                    computer.processorDetails.Add("Multi-core (" + numberOfCores + " total)");
                                else
                                    computer.processorDetails.Add("Single-core");

                                if (numberOfLogicalCores > numberOfCores)
                                    computer.processorDetails.Add("Hyper-threaded (" + numberOfLogicalCores + " total)");
                                else
                                    computer.processorDetails.Add("Not hyper-threaded");
                            }

                            var cacheSizeL2 = SQLiteDatabase.GetIntFromDataRow(dataTable4.Rows[0], "cacheSizeL2");
                            var cacheSizeL3 = SQLiteDatabase.GetIntFromDataRow(dataTable4.Rows[0], "cacheSizeL3");
                            // Cache lines appear only for positive sizes, and the stored integer
                            // is labelled MB as is, e.g. 6 becomes "6 MB L2 Cache".
                            if (cacheSizeL2 > 0)
                                computer.processorDetails.Add(cacheSizeL2.ToString() + " MB L2 Cache");
                            if (cacheSizeL3 > 0)
                                computer.processorDetails.Add(cacheSizeL3.ToString() + " MB L3 Cache");
                        }
                        dataTable4.Clear();
                    }


                    if ((computerParts & ComputerParts.SystemSlots) != 0)
                    {
                        _databaseHelper.CreateIndexIfNotExists("systemSlots", new string[] { "computerId" });

                        DataTable dataTable5 = new DataTable();
                        db.GetDataTable("select * from systemSlots where computerId = " + computerId, ref dataTable5);
                        computer.SystemSlots = new List<SystemSlot>();
                        foreach (DataRow item5 in dataTable5.Rows)
                        {
                            SystemSlot systemSlot = new SystemSlot();
                            systemSlot.Slot = SQLiteDatabase.GetStringFromDataRow(item5, "slot");
                            systemSlot.Status = SQLiteDatabase.GetStringFromDataRow(item5, "status");
                            systemSlot.Usage = SQLiteDatabase.GetStringFromDataRow(item5, "usage");
                            systemSlot.Name = SQLiteDatabase.GetStringFromDataRow(item5, "name");
                            computer.SystemSlots.Add(systemSlot);
                        }

                        dataTable5.Clear();
                    }

                    if ((computerParts & ComputerParts.Nics) != 0)
                    {
                        _databaseHelper.CreateIndexIfNotExists("nics", new string[] { "computerId" });

                        DataTable dataTable6 = new DataTable();
                        db.GetDataTable("select * from nics where computerId = " + computerId, ref dataTable6);
                        computer.Nics = new List<Nic>();
                        foreach (DataRow item6 in dataTable6.Rows)
                        {
                            Nic nic = new Nic();
                            nic.Caption = SQLiteDatabase.GetStringFromDataRow(item6, "caption");
                            nic.IpAddresses = SQLiteDatabase.GetStringFromDataRow(item6, "ipAddresses");
                            nic.ServiceName = SQLiteDatabase.GetStringFromDataRow(item6, "serviceName");
                            nic.MacAddress = SQLiteDatabase.GetStringFromDataRow(item6, "macAddress");
                            nic.Gateway = SQLiteDatabase.GetStringFromDataRow(item6, "gateway");
                            nic.DhcpEnabled = SQLiteDatabase.GetStringFromDataRow(item6, "dhcpEnabled");
                            nic.DhcpLeaseExpires = SQLiteDatabase.GetStringFromDataRow(item6, "dhcpLeaseExpires");
                            nic.DhcpLeaseObtained = SQLiteDatabase.GetStringFromDataRow(item6, "dhcpLeaseObtained");
                            nic.DhcpServer = SQLiteDatabase.GetStringFromDataRow(item6, "dhcpServer");
                            nic.DnsDomain = SQLiteDatabase.GetStringFromDataRow(item6, "dnsDomain");
                            nic.DnsServerSearchOrder = SQLiteDatabase.GetStringFromDataRow(item6, "dnsServerSearchOrder");
                            nic.NetConnectionId = SQLiteDatabase.GetStringFromDataRow(item6, "netConnectionId");
                            nic.Speed = SQLiteDatabase.GetStringFromDataRow(item6, "speed");
                            nic.AdapterTypeId = SQLiteDatabase.GetStringFromDataRow(item6, "adapterTypeId");
                            nic.Netmask = SQLiteDatabase.GetStringFromDataRow(item6, "netmask");
                            computer.Nics.Add(nic);
                        }

                        dataTable6.Clear();
                    }

                    // OS fields come from the computers row read at the start. This block runs for
                    // every Base load, whatever sections were requested.
                    computer.Os = new NetworkAssessment.OperatingSystem();
                    computer.Os.Dep = SQLiteDatabase.GetStringFromDataRow(dataRow, "dep");
                    computer.Os.Caption = SQLiteDatabase.GetStringFromDataRow(dataRow, "caption");
                    computer.Os.InstallDate = ConvertInstallDate(SQLiteDatabase.GetStringFromDataRow(dataRow, "installDate"));
                    computer.Os.Manufacturer = SQLiteDatabase.GetStringFromDataRow(dataRow, "manufacturer");
                    computer.Os.OsArchitecture = SQLiteDatabase.GetStringFromDataRow(dataRow, "osArchitecture");
                    computer.Os.OsVersion = SQLiteDatabase.GetStringFromDataRow(dataRow, "osVersion");
                    // The token " unknown " is collapsed to a single space, e.g. "6.1 unknown
                    // 7601" becomes "6.1 7601".
                    if (computer.Os.OsVersion.Contains(" unknown "))
                    {
                        computer.Os.OsVersion = computer.Os.OsVersion.Replace(" unknown ", " ");
                    }
                    computer.Os.SystemDir = SQLiteDatabase.GetStringFromDataRow(dataRow, "systemDir");
                    computer.Os.VirtualMemory = SQLiteDatabase.GetStringFromDataRow(dataRow, "virtualMemory");
                    computer.Os.WindowsDir = SQLiteDatabase.GetStringFromDataRow(dataRow, "windowsDir");
                    computer.Os.PaeEnabled = SQLiteDatabase.GetStringFromDataRow(dataRow, "paeEnabled");
                    try
                    {
                        computer.osReleaseId = SQLiteDatabase.GetStringFromDataRow(dataRow, "osReleaseId");
                    }
                    catch (Exception ex)
                    {
                    }

                    // Two best-guess OS strings are kept: one built from all five raw values, and
                    // an older format built only from os, registry version and caption.
                    computer.osBestValue = GetBestComputerOs(os, OsVersionFromRegistry, caption, releaseId, displayVersion);
                    computer.osBestValueNoOsVersion = GetBestComputerOsOldFormat(os, OsVersionFromRegistry, caption);
                    try
                    {
                        // osDetailedValue starts as the best OS string and gets suffixes appended,
                        // e.g. "Windows 10 Pro" with architecture "64-bit" becomes "Windows 10 Pro
                        // (x64)".
                        computer.osDetailedValue = computer.osBestValue;
                        var compArchitecture = computer.Os.OsArchitecture;
                        var compOsVersion = computer.Os.OsVersion;
                        // Any non-empty architecture that does not start with "64" is labelled
                        // x86.
                        if (compArchitecture != "")
                        {
                            if (compArchitecture.StartsWith("64"))
                            {
                                computer.osDetailedValue += " (x64)";
                            }
                            else
                            {
                                computer.osDetailedValue += " (x86)";
                            }
                        }

                        // A version with no space adds nothing. Otherwise the part that
                        // Utility.GetStringAfter returns for a space is appended after a space.
                        if (compOsVersion != "")
                        {
                            if (compOsVersion.Contains(" "))
                            {
                                computer.osDetailedValue += " " + Utility.GetStringAfter(compOsVersion, " ");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // Only the name, type and path columns are selected, so Share is constructed
                    // from a row with just those three fields. The index call comes before the
                    // query, as in the other sections.
                    if ((computerParts & ComputerParts.Shares) != 0)
                    {
                        DataTable dataTable7 = new DataTable();
                        _databaseHelper.CreateIndexIfNotExists("shares", new string[] { "computerId" });
                        db.GetDataTable("select name, type, path from shares where computerId = " + computerId, ref dataTable7);
                        computer.Shares = new List<Share>();
                        foreach (DataRow item7 in dataTable7.Rows)
                        {
                            Share share = new Share(item7);
                            computer.Shares.Add(share);
                        }
                    }


                    // GetBestDateTime chooses between the two login values, and then all three
                    // login properties are set to the chosen value, so the two raw column values
                    // are no longer on the object afterwards.
                    var bestLastLogin = "";
                    GetBestDateTime(computer.LastLogin, computer.LastLoginTimestamp, ref bestLastLogin);
                    computer.BestLastLogin = bestLastLogin;
                    computer.LastLogin = computer.BestLastLogin;
                    computer.LastLoginTimestamp = computer.BestLastLogin;


                    // Platform-specific details are loaded last because the macOS and Linux checks
                    // depend on osBestValue, which is set only a few steps above.
                    if (computer.IsMacOs(computer.osBestValue))
                    {
                        GetMacOsComputerDetails(computer);
                    }
                    else if (computer.IsLinux(computer.osBestValue))
                    {
                        GetLinuxComputerDetails(computer);
                    }
                }
                catch (Exception ex)
                {
                    // Any other exception is written to the console and the partly filled Computer
                    // is still returned, so fields not yet reached keep their defaults.
                    Console.WriteLine(ex.ToString());
                }
            }

            return computer;
        }

        /// <summary>
        /// Maps every computer id to its name, reading both by column position.
        /// </summary>
        public Dictionary<int, string> GetAllComputerNames()
        {
            try
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                DataTable dataTable = new DataTable();
                db.GetDataTable("SELECT id,name FROM computers", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    int intFromDataRow = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    string stringFromDataRow = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    // A repeated id would make Add throw, and the catch then returns a new empty
                    // dictionary instead of the rows already read.
                    dictionary.Add(intFromDataRow, stringFromDataRow);
                }

                return dictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new Dictionary<int, string>();
            }
        }

        /// <summary>
        /// Returns "domain\computer" strings sorted with the default string comparer.
        /// </summary>
        public List<string> GetAllDomainSlashComputerNames()
        {
            List<string> list = new List<string>();
            try
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                DataTable dataTable = new DataTable();
                // The inner join drops every computer whose domainId has no matching domains row,
                // so those names never appear in this list.
                db.GetDataTable("SELECT computers.name as computerName, domains.name as domainName FROM computers, domains WHERE computers.domainId = domains.id;", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    string stringFromDataRow = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string stringFromDataRow2 = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    // Column 0 is the computer and column 1 the domain, so the domain comes first,
                    // e.g. "CORP\PC01".
                    list.Add(stringFromDataRow2 + "\\" + stringFromDataRow);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            // Sorting happens after the try block, so rows read before a failure are still
            // returned in order.
            list.Sort();
            return list;
        }


        /// <summary>
        /// Counts the distinct values of one column in one table. Both names are placed into the
        /// SQL text unchanged and unquoted.
        /// </summary>
        public int GetDistinctCount(string distinctVariableName, string tableName)
        {
            int theValue = 0;
            try
            {
                string select = "select count (distinct " + distinctVariableName + ") from " + tableName;
                DataTable dataTable = new DataTable();
                db.GetDataTable(select, ref dataTable);
                // The loop keeps the value of the last row. An aggregate query gives one row, and
                // on any failure the result stays 0.
                foreach (DataRow row in dataTable.Rows)
                {
                    int intFromDataRow = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    theValue = intFromDataRow;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return theValue;
        }

        /// <summary>
        /// Returns the row count of passwordSettings, or 0 after any failure is logged.
        /// </summary>
        public int GetPasswordSettingsCount()
        {
            int theValue = 0;
            try
            {
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                DataTable dataTable = new DataTable();
                db.GetDataTable("select count(*) from passwordSettings", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    int intFromDataRow = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    theValue = intFromDataRow;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return theValue;
        }


        public int GetNoDomainComputerCount()
        {
            int theValue = 0;
            try
            {
                // The filter comes from GetWhereClauseDomainIdEqualsNegativeOne, so this count and
                // GetAllNoDomainSlashComputerNames select the same computers.
                string select = "select count(*) from computers where " + GetWhereClauseDomainIdEqualsNegativeOne();
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                DataTable dataTable = new DataTable();
                db.GetDataTable(select, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    int intFromDataRow = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    theValue = intFromDataRow;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            return theValue;
        }

        /// <summary>
        /// Lists computers with no domain, using the same filter as GetNoDomainComputerCount.
        /// </summary>
        public List<string> GetAllNoDomainSlashComputerNames()
        {
            List<string> list = new List<string>();
            try
            {
                string select = "SELECT name FROM computers WHERE " + GetWhereClauseDomainIdEqualsNegativeOne();
                Dictionary<int, string> dictionary = new Dictionary<int, string>();
                DataTable dataTable = new DataTable();
                db.GetDataTable(select, ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    string stringFromDataRow = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    // These computers are given the fixed prefix "Other\" in place of a domain
                    // name, matching the "domain\computer" format used by
                    // GetAllDomainSlashComputerNames.
                    list.Add("Other\\" + stringFromDataRow);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            list.Sort();
            return list;
        }

        /// <summary>
        /// Maps each computer name to a comma-separated list of the PII types found in its files.
        /// </summary>
        public Dictionary<string, string> GetAllComputerNamesAndPiitypesContained()
        {
            try
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                DataTable dataTable = new DataTable();
                // GROUP_CONCAT joins the distinct types with bare commas. Grouping by c.name gives
                // one row per name, so Add below does not meet a repeated name from this query.
                db.GetDataTable("SELECT distinct c.name, GROUP_CONCAT(distinct p.piiType) AS typeOfData FROM piiFiles AS p LEFT JOIN computers AS c ON (p.computerId = c.id) GROUP BY c.name ORDER BY c.name", ref dataTable);
                foreach (DataRow row in dataTable.Rows)
                {
                    string stringFromDataRow = SQLiteDatabase.GetStringFromDataRow(row, 0);
                    string stringFromDataRow2 = SQLiteDatabase.GetStringFromDataRow(row, 1);
                    // Lists with more than one type are sorted and joined again with ", ", e.g.
                    // "SSN,Email" becomes "Email, SSN". A single type is kept as returned.
                    var piiItems = stringFromDataRow2.Split(',').ToList();
                    if (piiItems.Count > 1)
                    {
                        piiItems.Sort();
                        stringFromDataRow2 = String.Join(", ", piiItems);
                    }

                    dictionary.Add(stringFromDataRow, stringFromDataRow2);
                }

                return dictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new Dictionary<string, string>();
            }
        }

        /// <summary>
        /// Returns a fully loaded Computer whose name matches exactly within the domain, or null
        /// when none matches.
        /// </summary>
        public Computer GetComputerDetailsByDomainAndComputerName(int domainId, string computerName)
        {
            Computer computer = null;
            // The name is escaped for the quoted literal. domainId is an int, so it is appended
            // without quotes.
            Dictionary<string, int> computers = GetComputers("name='" + EscapeSqlStringLiteral(computerName) + "' and domainId=" + domainId);
            // Only the first value enumerated is loaded; any further matches are ignored.
            foreach (int value in computers.Values)
            {
                computer = GetComputerDetails(value, ComputerParts.All);
                break;
            }

            return computer;
        }

        /// <summary>
        /// Splits a DNS name at its first dot into host and local domain, then looks up a computer
        /// in the given domain that matches both.
        /// </summary>
        public Computer GetComputerDetailsByDomainAndNameAndLocalDomain(int domainId, string dnsName)
        {
            Computer computer = null;
            // A null name or one with no dot cannot be split, so null is returned without
            // querying.
            if (dnsName == null || dnsName.IndexOf('.') < 0)
            {
                return computer;
            }

            int num = dnsName.IndexOf('.');
            string text = dnsName.Substring(0, num);
            string text2 = dnsName.Substring(num + 1, dnsName.Length - (num + 1));
            // The host is matched as a substring while the rest must match localDomain as a whole
            // LIKE pattern. For "pc01.corp.local" this searches name like '%pc01%' and localDomain
            // like 'corp.local', so a computer named "pc010" also matches.
            Dictionary<string, int> computers = GetComputers("name like '%" + EscapeSqlStringLiteral(text) + "%' and localDomain like '" + EscapeSqlStringLiteral(text2) + "' and domainId=" + domainId);
            foreach (int value in computers.Values)
            {
                computer = GetComputerDetails(value, ComputerParts.All);
                break;
            }

            return computer;
        }

        /// <summary>
        /// Finds the first computer in the domain whose stored dnsEntries text contains dnsName,
        /// and loads it with every part.
        /// </summary>
        public Computer GetComputerDetailsByDomainAndDnsName(int domainId, string dnsName)
        {
            Computer computer = null;
            Dictionary<string, int> computers = GetComputers("dnsEntries like '%" + EscapeSqlStringLiteral(dnsName) + "%' and domainId=" + domainId);
            foreach (int value in computers.Values)
            {
                computer = GetComputerDetails(value, ComputerParts.All);
                break;
            }

            return computer;
        }

        /// <summary>
        /// Loads every computer of a domain with all parts. The list is memoized per domain id, so
        /// later calls return the same list instance without reading the database again.
        /// </summary>
        public List<Computer> GetComputerDetailsByDomain(int domainId)
        {
            // A cached list is returned even when the data has changed since it was built, and
            // changes a caller makes to that list are seen by later callers.
            if (GetComputerDetailsByDomainDomainIdDict.ContainsKey(domainId))
            {
                return GetComputerDetailsByDomainDomainIdDict[domainId];
            }

            List<Computer> list = new List<Computer>();
            Dictionary<string, int> computers = GetComputers(" domainId=" + domainId);
            foreach (int value in computers.Values)
            {
                list.Add(GetComputerDetails(value, ComputerParts.All));
            }

            GetComputerDetailsByDomainDomainIdDict[domainId] = list;
            return list;
        }

        /// <summary>
        /// Same as GetComputerDetailsByDomain but keyed by domain.id. It shares the same memo
        /// dictionary, so a list built by either method is returned by both.
        /// </summary>
        public List<Computer> GetComputerDetailsBySqlDomain(SqlDomain domain)
        {
            if (GetComputerDetailsByDomainDomainIdDict.ContainsKey(domain.id))
            {
                return GetComputerDetailsByDomainDomainIdDict[domain.id];
            }

            List<Computer> list = new List<Computer>();
            string whereClause = " domainId=" + domain.id;
            Dictionary<string, int> computers = GetComputers(whereClause);
            foreach (int value in computers.Values)
            {
                list.Add(GetComputerDetails(value, ComputerParts.All));
            }

            GetComputerDetailsByDomainDomainIdDict[domain.id] = list;
            return list;
        }

        public List<SqlScanRecord> GetNonDomainDevices(bool forCm2 = false, bool filterNmapResults = true)
        {
            List<SqlScanRecord> list = new List<SqlScanRecord>();
            DataTable dataTable = new DataTable();
            // The columns are read by position below, so this select list and the filtered one
            // must keep id, ip, hostname, sysDescr, sysObjectId and webServerType in this order.
            string select = "select id, ip, hostname, sysDescr, sysObjectId, webServerType from scanRecords where nonAd = 'True'";
            // When forCm2 is false and filterNmapResults is true, scan records that match known computers are excluded.
            // Otherwise every non-AD record is returned. The results are then sorted by IP.
            if (!forCm2 && filterNmapResults)
            {
                select = "select id, ip, hostname, sysDescr, sysObjectId, webServerType from scanRecords where nonAd = 'True'" + GetScanRecordsAndClauseExcludingMatchingComputers();
            }

            db.GetDataTable(select, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                // Fields are assigned from column positions: 0 id, 1 ip, 2 hostname, 3 sysDescr, 4
                // sysObjectId, 5 webServerType.
                SqlScanRecord sqlScanRecord = new SqlScanRecord();
                sqlScanRecord.hostname = SQLiteDatabase.GetStringFromDataRow(row, 2);
                sqlScanRecord.id = SQLiteDatabase.GetIntFromDataRow(row, 0);
                sqlScanRecord.ip = SQLiteDatabase.GetStringFromDataRow(row, 1);
                sqlScanRecord.sysDescr = SQLiteDatabase.GetStringFromDataRow(row, 3);
                sqlScanRecord.sysObjectId = SQLiteDatabase.GetStringFromDataRow(row, 4);
                sqlScanRecord.webServerType = SQLiteDatabase.GetStringFromDataRow(row, 5);
                list.Add(sqlScanRecord);
            }

            // SqlScanRecordComparerByIp decides the final order, not the database row order.
            SqlScanRecordComparerByIp comparer = new SqlScanRecordComparerByIp();
            list.Sort(comparer);
            return list;
        }

        /// <summary>
        /// Returns the total number of computer rows. With no try block here, a query failure
        /// propagates to the caller instead of giving 0.
        /// </summary>
        public int GetComputerCount()
        {
            int result = 0;
            DataTable dataTable = new DataTable();
            db.GetDataTable("select count (*) from computers", ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                result = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

            return result;
        }

        /// <summary>
        /// Counts the computers in one domain. As in GetComputerCount, failures propagate to the
        /// caller.
        /// </summary>
        public int GetComputerCountByDomain(int domainId)
        {
            int result = 0;
            DataTable dataTable = new DataTable();
            db.GetDataTable("select count (*) from computers where domainId = " + domainId, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                result = SQLiteDatabase.GetIntFromDataRow(row, 0);
            }

            return result;
        }

        /// <summary>
        /// Returns the listening ports recorded for the scan record whose ip equals the given
        /// address, or an empty list when no id is found.
        /// </summary>
        public List<Port> GetListeningPortsForComputerByIp(string ip)
        {
            List<Port> list = new List<Port>();
            string value = "";
            // The scan record id comes back as a string, and an empty result means no match.
            db.GetStringFromDatabase("scanRecords", "id", "ip = '" + EscapeSqlStringLiteral(ip) + "'", ref value);
            if (value == "")
                return list;
            DataTable dataTable = new DataTable();
            // The id string is appended to the query as is, so it is used unquoted as a number.
            string dataTable2 = db.GetDataTable("select port from listeningPorts where scanRecordId = " + value, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                Port port = new Port();
                // Port numbers are kept as the text read from the first column rather than
                // converted to integers.
                port.Number = (SQLiteDatabase.GetStringFromDataRow(row, 0));
                list.Add(port);
            }

            return list;
        }
    }
}
