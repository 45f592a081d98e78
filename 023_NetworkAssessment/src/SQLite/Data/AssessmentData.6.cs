/*
 * Reads assessment results from the SQLite store through db and turns the rows into model objects:
 * parsed MBSA update output per IP address, per-domain maps of computer names, and fully populated
 * Computer objects. The full loader first runs one joined query per hardware table (disks,
 * physical disks, CPUs, memory banks, slots, NICs), grouped by computer id. It then walks the
 * computers rows and attaches each list by id, using an empty list when a computer has none. The
 * cached variants keep each domain's result in _computerCacheHelper so later calls reuse one
 * build. Two splitters sort computers into active and inactive by whether the best last-logon time
 * lies within 30 days of a run date.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data.Interfaces;

#endregion

namespace NetworkAssessment.SQLite.Data;

public partial class AssessmentData : IDisposable
{
    /// <summary>
    /// True when at least one parsed row carries a non-empty IssueList. An empty table gives an
    /// empty list, and Any then returns false.
    /// </summary>
    public bool MbsaUpdateListHasValues()
    {
        var mbsaList = GetMbsaUpdatesOutput();
        return mbsaList.Any(mbsa => mbsa.IssueList.Count > 0);
    }

    public bool MbsaWindowsUpdateListHasValues()
    {
        var mbsaList = GetMbsaWindowsUpdatesList();
        return mbsaList.Any(mbsa => mbsa.IssueList.Count > 0);
    }

    /// <summary>
    /// Builds one Msba per mbsas row by handing the stored updatesOutput text to the parser, which
    /// fills the object passed by ref. The list is then ordered with MbsaComparerByIp.
    /// </summary>
    public List<Msba> GetMbsaUpdatesOutput()
    {
        var mbsaList = new List<Msba>();

        var dt = new DataTable();
        db.GetDataTable("select ip, updatesOutput from mbsas", ref dt);

        // One flag is shared by reference across every parse call in the loop, so the parser sees
        // the value left by earlier rows.
        var missingUpdates = false;

        foreach (DataRow dr in dt.Rows)
        {
            var mbsa = new Msba();
            mbsa.Ip = SQLiteDatabase.GetStringFromDataRow(dr, 0);
            var tmp = SQLiteDatabase.GetStringFromDataRow(dr, 1);
            // The Ip is set before parsing, so the parser receives an object that already knows
            // its address.
            NetworkAssessmentParser.ParseMbsaUpdatesOutput(ref mbsa, tmp, ref missingUpdates);
            mbsaList.Add(mbsa);
        }

        var comparerById = new MbsaComparerByIp();
        mbsaList.Sort(comparerById);
        return mbsaList;
    }

    /// <summary>
    /// Looks up the rows for one address. Single quotes are doubled before being placed in the
    /// literal, so o'b becomes 'o''b'.
    /// </summary>
    public Msba GetMbsaUpdatesOutput(string ip)
    {
        var mbsaOut = new Msba();

        var dt = new DataTable();
        db.GetDataTable("select ip, updatesOutput from mbsas where ip ='" + ip?.Replace("'", "''") + "'", ref dt);

        var missingUpdates = false;

        // All matching rows are parsed into this same object in turn, so later rows add to or
        // overwrite what earlier rows set. With no match, a freshly constructed Msba with no Ip is
        // returned rather than null.
        var mbsa = new Msba();

        foreach (DataRow dr in dt.Rows)
        {
            mbsa.Ip = SQLiteDatabase.GetStringFromDataRow(dr, 0);
            var tmp = SQLiteDatabase.GetStringFromDataRow(dr, 1);
            NetworkAssessmentParser.ParseMbsaUpdatesOutput(ref mbsa, tmp, ref missingUpdates);
        }

        return mbsa;
    }

    /// <summary>
    /// Tries every address of every NIC in order and returns the parsed output for the first
    /// address that has an mbsas row. Returns null when no address matches or the computer has no
    /// NICs.
    /// </summary>
    public Msba GetMbsaUpdatesOutputForComputer(Computer computer)
    {
        foreach (var nic in computer.Nics)
        {
            var ips = nic.IpAddresses.Split([',', ';']);
            foreach (var ip in ips)
            {
                var missingUpdates = false;

                var dt = new DataTable();
                db.GetDataTable("select updatesOutput from mbsas where ip = '" + ip.Replace("'", "''") + "'", ref dt);
                // Only the first returned row is parsed. Any further rows for the same address are
                // not read.
                if (dt.Rows.Count > 0)
                {
                    var mbsa = new Msba();
                    NetworkAssessmentParser.ParseMbsaUpdatesOutput(ref mbsa,
                        SQLiteDatabase.GetStringFromDataRow(dt.Rows[0], 0), ref missingUpdates);
                    return mbsa;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Maps each computer's best display name to its row id. Rows are read in query order, and when
    /// two rows resolve to the same best name the first id is kept.
    /// </summary>
    public SortedDictionary<string, int> GetSortedComputersForDomain(int domainId)
    {
        var computerNames = new SortedDictionary<string, int>();

        // Skip the "ServerAdmin" and "MediaAdmin" computers if the domain is a SBS domain.
        var sql = "select id, name, wmiComputerName, rrComputerName from computers where domainId = " +
                  domainId;
        // DomainIsServerEssentials decides which of the two queries is used. When it returns true,
        // the two named admin machines are left out of the result.
        if (DomainIsServerEssentials(domainId))
            sql = "select id, name, wmiComputerName, rrComputerName from computers where domainId = " +
                  domainId +
                  " and name <> 'MediaAdmin' and name <> 'ServerAdmin'";

        var dt = new DataTable();
        db.GetDataTable(
            sql,
            ref dt);

        // Any exception while reading a row drops only that row; the loop continues with the next
        // one.
        foreach (DataRow dr in dt.Rows)
            try
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                var name = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                var wmicn = SQLiteDatabase.GetStringFromDataRow(dr, 2);
                var rrcn = SQLiteDatabase.GetStringFromDataRow(dr, 3);
                // The best name is chosen from the stored name, the WMI-reported name and the
                // remote-registry name by GetBestComputerName.
                var bestMachineName = GetBestComputerName(name, wmicn, rrcn);

                if (!computerNames.ContainsKey(bestMachineName))
                    computerNames.Add(bestMachineName, id);
            }
            catch
            {
            }

        return computerNames;
    }

    /// <summary>
    /// Groups the disks rows of one domain by computerId. The join with computers is only there to
    /// filter by domainId. A computer with no disks gets no key at all, which callers turn into an
    /// empty list.
    /// </summary>
    public Dictionary<int, List<Disk>> GetDisksByComputer(int domainId)
    {
        var disksByComputer = new Dictionary<int, List<Disk>>();
        var dt = new DataTable();
        db.GetDataTable(
            $@"select * from disks d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            var disk = new Disk();
            disk.Drive = SQLiteDatabase.GetStringFromDataRow(dr, "drive");
            disk.Total = SQLiteDatabase.GetStringFromDataRow(dr, "totalGB");
            disk.Avail = SQLiteDatabase.GetStringFromDataRow(dr, "availGB");
            disk.VolumeSerialNumber = SQLiteDatabase.GetStringFromDataRow(dr, "volumeSerialNumber");
            disk.VolumeName = SQLiteDatabase.GetStringFromDataRow(dr, "volumeName");
            disk.DriveType = SQLiteDatabase.GetStringFromDataRow(dr, "driveType");
            disk.SubstPath = SQLiteDatabase.GetStringFromDataRow(dr, "substPath");
            disk.Filesystem = SQLiteDatabase.GetStringFromDataRow(dr, "filesystem");
            // Creates the list the first time a computerId is seen, so the Add below always has a
            // target.
            if (!disksByComputer.ContainsKey(computerId))
            {
                disksByComputer.Add(computerId, new List<Disk>());
            }

            disksByComputer[computerId].Add(disk);
        }

        dt.Clear();
        return disksByComputer;
    }

    /// <summary>
    /// Same grouping as the logical-disk loader, but each PhysicalDisk reads its own fields from
    /// the row (and from this instance) and supplies the ComputerId used as the key.
    /// </summary>
    public Dictionary<int, List<PhysicalDisk>> GetPhysicalDisksByComputer(int domainId)
    {
        var disksByComputer = new Dictionary<int, List<PhysicalDisk>>();
        var dt = new DataTable();
        db.GetDataTable(
            $@"select * from physicalDisks d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var disk = new PhysicalDisk(dr, this);

            if (!disksByComputer.ContainsKey(disk.ComputerId))
            {
                disksByComputer.Add(disk.ComputerId, new List<PhysicalDisk>());
            }

            disksByComputer[disk.ComputerId].Add(disk);
        }

        dt.Clear();
        return disksByComputer;
    }

    /// <summary>
    /// Groups CPU rows by computer. The select names d.name explicitly and uses aliases, so each
    /// column read below is unambiguous.
    /// </summary>
    public Dictionary<int, List<Cpu>> GetCPUsByComputer(int domainId)
    {
        var cpusByComputer = new Dictionary<int, List<Cpu>>();
        var dt = new DataTable();
        // The case expressions turn empty text into zero before the values reach the integer
        // readers. For example, extClock '' becomes eClock '0' and cacheSizeL2 '' becomes cs2 0,
        // while a stored 4 stays 4.
        var rc = db.GetDataTable(
            $@"select computerId,tag,cores,d.name,case when extClock<>'' then extClock else '0' end eClock,architecture,logicalProcessors, case when cacheSizeL2<>'' then cacheSizeL2 else 0 end cs2 ,case when cacheSizeL3<>'' then cacheSizeL3 else 0 end cs3
                               from cpus d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            var cpu = new Cpu();
            cpu.Tag = SQLiteDatabase.GetStringFromDataRow(dr, "tag");
            // Cores is stored as an integer but kept on Cpu as text. The full loader later parses
            // it back with TryParse.
            cpu.Cores = SQLiteDatabase.GetIntFromDataRow(dr, "cores").ToString() ?? "";
            cpu.Name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
            cpu.ExtClock = SQLiteDatabase.GetStringFromDataRow(dr, "eClock");
            cpu.Architecture = SQLiteDatabase.GetStringFromDataRow(dr, "architecture");
            cpu.LogicalProcessors = SQLiteDatabase.GetIntFromDataRow(dr, "logicalProcessors");
            cpu.CacheSizeL2 = SQLiteDatabase.GetIntFromDataRow(dr, "cs2");
            cpu.CacheSizeL3 = SQLiteDatabase.GetIntFromDataRow(dr, "cs3");

            if (!cpusByComputer.ContainsKey(computerId))
            {
                cpusByComputer.Add(computerId, new List<Cpu>());
            }

            cpusByComputer[computerId].Add(cpu);
        }

        dt.Clear();
        return cpusByComputer;
    }

    /// <summary>
    /// Groups memory bank rows per computer for the given domain. The banks are ordered later, in
    /// the full loader, with MemoryBankComparer.
    /// </summary>
    public Dictionary<int, List<MemoryBank>> GetMemoryBanksByComputer(int domainId)
    {
        var memoryBanksByComputer = new Dictionary<int, List<MemoryBank>>();
        var dt = new DataTable();
        var rc = db.GetDataTable(
            $@"select * from memoryBanks d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            var memoryBank = new MemoryBank();
            memoryBank.Speed = SQLiteDatabase.GetStringFromDataRow(dr, "speed");
            memoryBank.Form = SQLiteDatabase.GetStringFromDataRow(dr, "form");
            memoryBank.Detail = SQLiteDatabase.GetStringFromDataRow(dr, "detail");
            memoryBank.Size = SQLiteDatabase.GetStringFromDataRow(dr, "size");
            memoryBank.Name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
            memoryBank.Available = SQLiteDatabase.GetStringFromDataRow(dr, "available");
            memoryBank.Tag = SQLiteDatabase.GetStringFromDataRow(dr, "tag");
            memoryBank.SerialNumber = SQLiteDatabase.GetStringFromDataRow(dr, "serialNumber");
            if (!memoryBanksByComputer.ContainsKey(computerId))
            {
                memoryBanksByComputer.Add(computerId, new List<MemoryBank>());
            }

            memoryBanksByComputer[computerId].Add(memoryBank);
        }

        dt.Clear();
        return memoryBanksByComputer;
    }

    /// <summary>
    /// Groups expansion slot rows per computer, keeping slot, status, usage and name as text.
    /// </summary>
    public Dictionary<int, List<SystemSlot>> GetSlotsByComputer(int domainId)
    {
        var systemSlotsByComputer = new Dictionary<int, List<SystemSlot>>();
        var dt = new DataTable();
        var rc = db.GetDataTable(
            $@"select * from systemSlots d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            var systemSlot = new SystemSlot();
            systemSlot.Slot = SQLiteDatabase.GetStringFromDataRow(dr, "slot");
            systemSlot.Status = SQLiteDatabase.GetStringFromDataRow(dr, "status");
            systemSlot.Usage = SQLiteDatabase.GetStringFromDataRow(dr, "usage");
            systemSlot.Name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
            if (!systemSlotsByComputer.ContainsKey(computerId))
            {
                systemSlotsByComputer.Add(computerId, new List<SystemSlot>());
            }

            systemSlotsByComputer[computerId].Add(systemSlot);
        }

        dt.Clear();
        return systemSlotsByComputer;
    }

    /// <summary>
    /// Groups network adapter rows per computer. The ipAddresses text kept here is what
    /// GetMbsaUpdatesOutputForComputer later splits on commas and semicolons.
    /// </summary>
    public Dictionary<int, List<Nic>> GetNicsByComputer(int domainId)
    {
        var nicsByComputer = new Dictionary<int, List<Nic>>();
        var dt = new DataTable();
        var rc = db.GetDataTable(
            $@"select * from nics d 
                               inner join computers c on d.computerId = c.id
                               where domainId={domainId}",
            ref dt);
        foreach (DataRow dr in dt.Rows)
        {
            var computerId = SQLiteDatabase.GetIntFromDataRow(dr, "computerId");
            var nic = new Nic();
            nic.Caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
            nic.IpAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
            nic.ServiceName = SQLiteDatabase.GetStringFromDataRow(dr, "serviceName");
            nic.MacAddress = SQLiteDatabase.GetStringFromDataRow(dr, "macAddress");
            nic.Gateway = SQLiteDatabase.GetStringFromDataRow(dr, "gateway");
            nic.DhcpEnabled = SQLiteDatabase.GetStringFromDataRow(dr, "dhcpEnabled");
            nic.DhcpLeaseExpires = SQLiteDatabase.GetStringFromDataRow(dr, "dhcpLeaseExpires");
            nic.DhcpLeaseObtained = SQLiteDatabase.GetStringFromDataRow(dr, "dhcpLeaseObtained");
            nic.DhcpServer = SQLiteDatabase.GetStringFromDataRow(dr, "dhcpServer");
            nic.DnsDomain = SQLiteDatabase.GetStringFromDataRow(dr, "dnsDomain");
            nic.DnsServerSearchOrder = SQLiteDatabase.GetStringFromDataRow(dr, "dnsServerSearchOrder");
            nic.NetConnectionId = SQLiteDatabase.GetStringFromDataRow(dr, "netConnectionId");
            nic.Speed = SQLiteDatabase.GetStringFromDataRow(dr, "speed");
            nic.AdapterTypeId = SQLiteDatabase.GetStringFromDataRow(dr, "adapterTypeId");
            nic.Netmask = SQLiteDatabase.GetStringFromDataRow(dr, "netmask");
            if (!nicsByComputer.ContainsKey(computerId))
            {
                nicsByComputer.Add(computerId, new List<Nic>());
            }

            nicsByComputer[computerId].Add(nic);
        }

        dt.Clear();
        return nicsByComputer;
    }

    /// <summary>
    /// Runs the six hardware queries once for the whole domain, then builds one Computer per
    /// computers row and keys it by best name. This is cheaper than querying per computer. When two
    /// rows resolve to the same best name, only the first is kept. An exception outside the inner
    /// guards drops that row.
    /// </summary>
    public virtual SortedDictionary<string, Computer> GetSortedComputersDataForDomain(int domainId)
    {
        var disksByComputer = GetDisksByComputer(domainId);
        var physicalDisksByComputer = GetPhysicalDisksByComputer(domainId);
        var cpusByComputer = GetCPUsByComputer(domainId);
        var memoryBanksByComputer = GetMemoryBanksByComputer(domainId);
        var systemSlotsByComputer = GetSlotsByComputer(domainId);
        var nicsByComputer = GetNicsByComputer(domainId);

        var computersByName = new SortedDictionary<string, Computer>();

        // Skip the "ServerAdmin" and "MediaAdmin" computers if the domain is a SBS domain.
        var sql = "select * from computers where domainId = " + domainId;
        if (DomainIsServerEssentials(domainId))
            sql = "select * from computers where domainId = " + domainId +
                  " and name <> 'MediaAdmin' and name <> 'ServerAdmin'";

        var dt = new DataTable();
        db.GetDataTable(
            sql,
            ref dt);

        // Each row is processed inside its own try, so a failure on one computer does not stop the
        // others from loading.
        foreach (DataRow dr in dt.Rows)
        {
            try
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                // Description, osReleaseId and displayVersion are read inside their own guards. If
                // reading one of them throws, the empty default stays and the row still loads.
                var description = "";
                try
                {
                    description = SQLiteDatabase.GetStringFromDataRow(dr, "description");
                }
                catch (Exception)
                    // ignored
                {
                }

                var wmicn = SQLiteDatabase.GetStringFromDataRow(dr, "wmiComputerName");
                var rrcn = SQLiteDatabase.GetStringFromDataRow(dr, "rrComputerName");
                var bestMachineName = GetBestComputerName(name, wmicn, rrcn);
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
                var dnsEntries = SQLiteDatabase.GetStringFromDataRow(dr, "dnsEntries");
                var lastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogon");
                var lastLoginTimestamp = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogonTimestamp");
                var os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
                var osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
                var caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
                var serviceTag = SQLiteDatabase.GetStringFromDataRow(dr, "serviceTag");
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                var macAddress = "";
                // An empty access value is treated as "enabled", as the existing comment notes for
                // older scans.
                if (String.IsNullOrEmpty(access))
                {
                    //assume it's enabled for older scans
                    access = "enabled";
                }

                var osReleaseId = "";
                try
                {
                    osReleaseId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
                }
                catch (Exception)
                {
                }

                var displayVersion = "";
                try
                {
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
                }
                catch (Exception)
                {
                }

                if (!computersByName.ContainsKey(bestMachineName))
                {
                    var computer = new Computer
                    {
                        Id = id,
                        DomainId = domainId,
                        dbId = id,
                        Name = name,
                        Description = description,
                        IpAddresses = ipAddresses,
                        DnsEntries = dnsEntries,
                        LastLogin = lastLogin,
                        LastLoginTimestamp = lastLoginTimestamp,
                        osBestValue = GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion),
                        OsVersionFromRegistry = osVersionFromRegistry,
                        ServiceTag = serviceTag,
                        Access = access,
                        MacAddress = macAddress
                    };
                    // GetBestDateTime writes the chosen last-logon text into bestDateTime through
                    // ref. Both raw fields are then overwritten with that single value, so every
                    // consumer sees the same time.
                    var bestDateTime = "";
                    GetBestDateTime(computer.LastLogin, computer.LastLoginTimestamp, ref bestDateTime);

                    computer.BestLastLogin = bestDateTime;
                    computer.LastLogin = computer.BestLastLogin;
                    computer.LastLoginTimestamp = computer.BestLastLogin;

                    computer.Cpu = SQLiteDatabase.GetStringFromDataRow(dr, "cpu");
                    computer.CpuCount = SQLiteDatabase.GetStringFromDataRow(dr, "cpuCount");
                    computer.CpuCoreCount = SQLiteDatabase.GetStringFromDataRow(dr, "cpuCoreCount");
                    computer.WindowsKey = SQLiteDatabase.GetStringFromDataRow(dr, "windowsKey");
                    computer.MakeModel = SQLiteDatabase.GetStringFromDataRow(dr, "makeModel");
                    computer.ProcessorName = SQLiteDatabase.GetStringFromDataRow(dr, "processorName");
                    computer.Ram = SQLiteDatabase.GetStringFromDataRow(dr, "ram");
                    computer.SystemEventLog = SQLiteDatabase.GetStringFromDataRow(dr, "eventLogSystem");
                    computer.ApplicationEventLog = SQLiteDatabase.GetStringFromDataRow(dr, "eventLogApp");
                    computer.ScheduledTasks = SQLiteDatabase.GetStringFromDataRow(dr, "schedTasks");
                    computer.TimeZone = SQLiteDatabase.GetStringFromDataRow(dr, "timeZoneId");

                    // Each hardware list comes from the lookups built at the top of the method,
                    // keyed by the row id. A computer without entries gets a new empty list, never
                    // null.
                    computer.Disks = disksByComputer.ContainsKey(computer.Id)
                        ? disksByComputer[computer.Id]
                        : new List<Disk>();
                    computer.PhysicalDisks = physicalDisksByComputer.ContainsKey(computer.Id)
                        ? physicalDisksByComputer[computer.Id]
                        : new List<PhysicalDisk>();

                    // The macOS or Linux detail loaders run after disks are attached and before
                    // CPUs, memory, slots and NICs are assigned from the lookups. At most one of
                    // the two runs, depending on osBestValue.
                    if (computer.IsMacOs(computer.osBestValue))
                    {
                        GetMacOsComputerDetails(computer);
                    }
                    else if (computer.IsLinux(computer.osBestValue))
                    {
                        GetLinuxComputerDetails(computer);
                    }

                    computer.Cpus = cpusByComputer.ContainsKey(computer.Id)
                        ? cpusByComputer[computer.Id]
                        : new List<Cpu>();
                    // Adds up cores over all CPU rows and counts a value that cannot be parsed as
                    // 0. For example, two sockets with "4" and "4" give "8". When the sum is 0,
                    // the cpuCoreCount column value read earlier is kept.
                    var coreCount = computer.Cpus.Sum(c => int.TryParse(c.Cores, out var cores) ? cores : 0);
                    if (coreCount != 0)
                    {
                        computer.CpuCoreCount = coreCount.ToString() ?? "";
                    }

                    // The processor detail lines describe only the first CPU in the list.
                    // Architecture code "9" produces "64-bit ready", and any other value produces
                    // "Not 64-bit ready".
                    if (computer.Cpus.Count > 0)
                    {
                        if (computer.Cpus[0].Architecture == "9")
                            computer.processorDetails.Add("64-bit ready");
                        else
                            computer.processorDetails.Add("Not 64-bit ready");

                        // Example: Cores "4" with LogicalProcessors 8 adds "Multi-core (4 total)"
                        // and "Hyper-threaded (8 total)". Cores "1" with 1 logical processor adds
                        // "Single-core" and "Not hyper-threaded". Cores that are missing or not
                        // numeric skip both lines.
                        var totalCores = int.TryParse(computer.Cpus[0].Cores, out var cores) ? cores : 0;
                        if (totalCores > 0)
                        {
                            if (totalCores > 1)
                                computer.processorDetails.Add("Multi-core (" + totalCores + " total)");
                            else
                                computer.processorDetails.Add("Single-core");
                            if (computer.Cpus[0].LogicalProcessors > totalCores)
                                computer.processorDetails.Add("Hyper-threaded (" +
                                                              computer.Cpus[0].LogicalProcessors + " total)");
                            else
                                computer.processorDetails.Add("Not hyper-threaded");
                        }

                        // A cache size of 0 can come from the query's empty-to-zero mapping, and
                        // no cache line is added in that case.
                        if (computer.Cpus[0].CacheSizeL2 > 0)
                            computer.processorDetails.Add(computer.Cpus[0].CacheSizeL2 + " MB L2 Cache");
                        if (computer.Cpus[0].CacheSizeL3 > 0)
                            computer.processorDetails.Add(computer.Cpus[0].CacheSizeL3 + " MB L3 Cache");
                    }

                    computer.MemoryBanks = memoryBanksByComputer.ContainsKey(computer.Id)
                        ? memoryBanksByComputer[computer.Id]
                        : new List<MemoryBank>();
                    // The banks are sorted in place, which changes the order of the list held in
                    // the memory bank lookup as well.
                    var comparerBySpeed = new MemoryBankComparer();
                    computer.MemoryBanks.Sort(comparerBySpeed);

                    computer.SystemSlots = systemSlotsByComputer.ContainsKey(computer.Id)
                        ? systemSlotsByComputer[computer.Id]
                        : new List<SystemSlot>();
                    computer.Nics = nicsByComputer.ContainsKey(computer.Id)
                        ? nicsByComputer[computer.Id]
                        : new List<Nic>();

                    computer.Os = new OperatingSystem();
                    computer.Os.Dep = SQLiteDatabase.GetStringFromDataRow(dr, "dep");
                    computer.Os.Caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
                    // The stored install date text is passed through ConvertInstallDate before it
                    // is shown.
                    computer.Os.InstallDate = ConvertInstallDate(SQLiteDatabase.GetStringFromDataRow(dr, "installDate"));
                    computer.Os.Manufacturer = SQLiteDatabase.GetStringFromDataRow(dr, "manufacturer");
                    computer.Os.OsArchitecture = SQLiteDatabase.GetStringFromDataRow(dr, "osArchitecture");
                    computer.Os.OsVersion = SQLiteDatabase.GetStringFromDataRow(dr, "osVersion");
                    // Collapses the word " unknown " to a single space, so "10.0 unknown Build"
                    // becomes "10.0 Build".
                    if (computer.Os.OsVersion.Contains(" unknown "))
                        computer.Os.OsVersion = computer.Os.OsVersion.Replace(" unknown ", " ");
                    computer.Os.SystemDir = SQLiteDatabase.GetStringFromDataRow(dr, "systemDir");
                    computer.Os.VirtualMemory = SQLiteDatabase.GetStringFromDataRow(dr, "virtualMemory");
                    computer.Os.WindowsDir = SQLiteDatabase.GetStringFromDataRow(dr, "windowsDir");
                    computer.Os.PaeEnabled = SQLiteDatabase.GetStringFromDataRow(dr, "paeEnabled");

                    // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
                    // non-empty text throws, the catch ignores it, and the property keeps its
                    // default. The flags below follow the same pattern.
                    try
                    {
                        computer.WmiWorks = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dr, "wmiWorks"));
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        computer.CdfRun = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dr, "cdfrun"));
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        computer.PiiRun = Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dr, "piirun"));
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        computer.GdprScanType = SQLiteDatabase.GetStringFromDataRow(dr, "gdprScanType");
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        // HipaaScanType is filled from the hipaarun column, while the other two
                        // scan types use their *ScanType columns.
                        computer.HipaaScanType = SQLiteDatabase.GetStringFromDataRow(dr, "hipaarun");
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        computer.PciScanType = SQLiteDatabase.GetStringFromDataRow(dr, "pciScanType");
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        computer.RemoteRegistryWorks =
                            Convert.ToBoolean(SQLiteDatabase.GetStringFromDataRow(dr, "wmiRegistryWorks"));
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    try
                    {
                        //newer scans have an "access" column
                        if (dr.Table.Columns.IndexOf("access") >= 0)
                        {
                            var access1 = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                            computer.HasEnabledAccess = String.IsNullOrEmpty(access1) ||
                                                        (!String.IsNullOrEmpty(access1) &&
                                                         access1.ToUpper() == "ENABLED");
                        }
                        else
                        {
                            //just set up enabled if this column doesn't exist
                            computer.HasEnabledAccess = true;
                        }
                    }
                    catch (Exception)
                        // ignored
                    {
                    }

                    // Added only after every field is set, so the dictionary never holds a
                    // half-built computer from this loop.
                    computersByName.Add(bestMachineName, computer);
                }
            }
            catch
            {
            }
        }

        return computersByName;
    }

    /// <summary>
    /// Builds and caches the full computer map for each domain from GetDomains that has no cached
    /// entry yet. Domains already in the cache are not rebuilt.
    /// </summary>
    public void PreloadComputerCacheForAllDomains()
    {
        foreach (var domain in GetDomains())
        {
            if (_computerCacheHelper.IsComputerDataForDomainCached(domain.id))
            {
                // Data already cached
                continue;
            }

            _computerCacheHelper.CacheComputerDataForDomain(domain.id, GetSortedComputersDataForDomain(domain.id));
        }
    }

    /// <summary>
    /// Returns the cached map for the domain when one exists. Otherwise it builds the map with
    /// GetSortedComputersDataForDomain and stores it, so later calls for the same domain skip the
    /// database.
    /// </summary>
    public SortedDictionary<string, Computer> GetSortedComputersDataForDomainWithCache(int domainId)
    {
        if (!_computerCacheHelper.TryGetCachedDomainComputerData(domainId, out var cachedComputers))
        {
            // Did not find data in cache. Fetch it from the database and cache it.
            cachedComputers = GetSortedComputersDataForDomain(domainId);
            _computerCacheHelper.CacheComputerDataForDomain(domainId, cachedComputers);
        }

        return cachedComputers;
    }

    /// <summary>
    /// Splits the cached computers into active and inactive lists, replacing whatever lists the
    /// caller passed in. Because the source is a sorted dictionary, both lists come out in key
    /// order.
    /// </summary>
    public void GetSortedComputersDataWithCache(int domainId, ref List<Computer> activeComputers,
        ref List<Computer> inactiveComputers)
    {
        activeComputers = new List<Computer>();
        inactiveComputers = new List<Computer>();

        var allComputers = GetSortedComputersDataForDomainWithCache(domainId);

        foreach (var computer in allComputers.Values)
        {
            // A computer with no last-logon text at all always counts as inactive.
            if (String.IsNullOrEmpty(computer.BestLastLogin))
            {
                inactiveComputers.Add(computer);
            }
            else
            {
                try
                {
                    var bestLastLogin = DateTime.Parse(computer.BestLastLogin);
                    // A run date with a year before 2000 is treated as unset and is replaced by
                    // the current time. The new value is stored in the runDate field, so it stays
                    // in place for later calls.
                    if (runDate.Year < 2000)
                    {
                        runDate = DateTime.Now;
                    }

                    // A computer is inactive when its last logon plus 30 days is still earlier
                    // than the run date. For example, a logon 45 days before the run date is
                    // inactive, while one 10 days before is active. A logon exactly 30 days before
                    // is not earlier, so it counts as active.
                    if (bestLastLogin.AddDays(30) < runDate)
                        inactiveComputers.Add(computer);
                    else
                        activeComputers.Add(computer);
                }
                catch (Exception)
                    // ignored
                {
                    // Last-logon text that DateTime.Parse cannot read puts the computer in the
                    // inactive list.
                    inactiveComputers.Add(computer);
                }
            }
        }
    }

    /// <summary>
    /// Delegates directly to the name-to-id loader for the domain.
    /// </summary>
    public SortedDictionary<string, int> GetSortedComputersForDomainSectionBeforeNoDomainSection(
        int domainId)
    {
        return GetSortedComputersForDomain(domainId);
    }

    /// <summary>
    /// Asks db for the number of computers rows whose os contains "Essentials" and returns true
    /// when that count is above zero.
    /// </summary>
    public bool DomainIsServerEssentials(int domainId)
    {
        var count = 0;
        const string sql = "computers";

        db.GetCountFromTable($"{sql}", $@"os like '%Essentials%'", ref count);

        if (count <= 0) return false;

        return true;
    }

    /// <summary>
    /// Builds lightweight Computer objects without hardware lists and splits them into active and
    /// inactive using the runDate argument. Unlike the dictionary-based loaders, rows with the same
    /// best name are not merged here. A row that throws while being read is left out of both lists.
    /// </summary>
    public void GetSortedComputersForDomain(int domainId, ref List<Computer> activeComputers,
        ref List<Computer> inactiveComputers, DateTime runDate)
    {
        activeComputers = new List<Computer>();
        inactiveComputers = new List<Computer>();

        // Skip the "ServerAdmin" and "MediaAdmin" computers if the domain is a SBS domain.
        var sql = "select * from computers where domainId = " + domainId;
        if (DomainIsServerEssentials(domainId))
            sql = "select * from computers where domainId = " + domainId +
                  " and name <> 'MediaAdmin' and name <> 'ServerAdmin'";

        var dt = new DataTable();
        db.GetDataTable(
            sql,
            ref dt);

        foreach (DataRow dr in dt.Rows)
        {
            try
            {
                var id = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                var name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                var wmicn = SQLiteDatabase.GetStringFromDataRow(dr, "wmiComputerName");
                var rrcn = SQLiteDatabase.GetStringFromDataRow(dr, "rrComputerName");
                var ipAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
                var dnsEntries = SQLiteDatabase.GetStringFromDataRow(dr, "dnsEntries");
                var lastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogon");
                var lastLoginTimestamp = SQLiteDatabase.GetStringFromDataRow(dr, "lastLogonTimestamp");
                var os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
                var osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
                var caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
                var access = SQLiteDatabase.GetStringFromDataRow(dr, "access");
                var bestMachineName = GetBestComputerName(name, wmicn, rrcn);

                // Handle multiple DNS entries.
                var dnsList = GetAllDnsEntries(ipAddresses, dnsEntries);
                dnsEntries = string.Join(", ", dnsList.ToArray());

                var bestDateTimeValue = "";
                var bestDateTime = GetBestDateTime(lastLogin, lastLoginTimestamp, ref bestDateTimeValue);

                // Get the operating system.
                var osReleaseId = "";
                try
                {
                    osReleaseId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
                }
                catch (Exception)
                {
                    // ignored
                }

                var displayVersion = "";
                try
                {
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
                }
                catch (Exception)
                {
                    // ignored
                }

                var bestOsValue = GetBestComputerOs(os, osVersionFromRegistry, caption,
                    osReleaseId, displayVersion);

                // Create a computer object to hold the data.
                var theComputer = new Computer();
                theComputer.DomainId = domainId;
                // Here Name holds the chosen best name, whereas the full loader stores the raw
                // name column.
                theComputer.Name = bestMachineName;
                theComputer.IpAddresses = ipAddresses;
                theComputer.DnsEntries = dnsEntries;
                theComputer.osBestValue = bestOsValue;
                // Both OS forms are kept: the full best value and the form built without the
                // release id and display version.
                theComputer.osBestValueNoOsVersion = GetBestComputerOsOldFormat(os, osVersionFromRegistry, caption);
                theComputer.BestLastLogin = bestDateTimeValue;
                theComputer.LastLogin = theComputer.BestLastLogin;
                theComputer.LastLoginTimestamp = theComputer.BestLastLogin;
                theComputer.Id = id;
                // Only an access value equal to "disabled", in any case, clears Enabled. Any other
                // value leaves it at its default.
                if (access.ToLower() == "disabled")
                {
                    theComputer.Enabled = false;
                }

                // Add the computer to the table.
                if (String.IsNullOrEmpty(theComputer.BestLastLogin))
                {
                    // Computers that never logged on get the localized text for key S178, falling
                    // back to "<never>". That text is copied into all three login fields, and the
                    // computer is always placed in the inactive list.
                    theComputer.BestLastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                    theComputer.LastLogin = theComputer.BestLastLogin;
                    theComputer.LastLoginTimestamp = theComputer.BestLastLogin;
                    inactiveComputers.Add(theComputer);
                }
                else
                {
                    try
                    {
                        var bestLastLogin = DateTime.Parse(bestDateTimeValue);
                        // The year-before-2000 check replaces only this method's copy of runDate,
                        // so the caller's value is not changed.
                        if (runDate.Year < 2000)
                        {
                            runDate = DateTime.Now;
                        }

                        // The 30-day rule matches GetSortedComputersDataWithCache: a logon whose
                        // time plus 30 days is earlier than runDate is inactive, otherwise active.
                        if (bestLastLogin.AddDays(30) < runDate)
                            inactiveComputers.Add(theComputer);
                        else
                            activeComputers.Add(theComputer);
                    }
                    catch (Exception)
                        // ignored
                    {
                        inactiveComputers.Add(theComputer);
                    }
                }
            }
            catch
            {
            }

            // Both lists are re-sorted with ComputerComparerByName after each row is processed.
            var comparerByName = new ComputerComparerByName();
            activeComputers.Sort(comparerByName);
            inactiveComputers.Sort(comparerByName);
        }
    }
}
