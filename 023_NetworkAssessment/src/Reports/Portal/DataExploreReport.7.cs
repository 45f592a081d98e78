/*
 * Turns the assessment data behind AssessmentData into the data-explore report's detail sections:
 * security-group membership split by account access, non-AD devices with their listening ports,
 * printers grouped by discovery source, DNS A records, wireless SSIDs and a workstation
 * OS-install-age histogram. The static builders work independently of one another; all but
 * GetWorkstationAgeSummary return an empty result when given null, and their loops sit inside
 * catch-all handlers, so a failure in one domain, device or section leaves whatever was already
 * collected in the returned object. The Mask flags decode share access masks into printer
 * permissions, and the trailing fields and nested classes hold per-instance share, patch and
 * mitigation state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {
        /// <summary>
        /// Flag names for access-mask bits. GetPrintersDetails formats a trustee's numeric mask
        /// with this enum and tests the resulting names, so renaming a member, or changing how many
        /// members sit in the file-and-standard range, changes which share permissions are
        /// reported. The first 14 members (FileReadData through Synchronize) are the set whose
        /// complete presence counts as full control.
        /// </summary>
        [Flags]
        public enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,
            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000,
        }

        /// <summary>
        /// Builds one GroupDetails per cached group in every domain. Each member string is matched
        /// by display name to a domain user; blank and unmatched members are dropped. The rest go
        /// into enabled, disabled and other lists as "member / username" lines, chosen by the
        /// user's access value, or by the same-named computer's value when the user has none.
        /// </summary>
        private static List<DataExplore.DataDetails.GroupDetails> GetSecurityGroupDetails(AssessmentData data)
        {
            List<DataExplore.DataDetails.GroupDetails> GroupsList = new List<DataExplore.DataDetails.GroupDetails>();
            if (data == null) return new List<DataExplore.DataDetails.GroupDetails>();
            List<SqlDomain> domains = GetDomainsOrNoDomain(data);

            foreach (SqlDomain domain in domains)
            {
                // The catch below is per domain: an exception abandons only the remaining groups
                // of this domain, keeps the groups already added and moves on to the next domain.
                try
                {
                    // Grouping by DisplayName before ToDictionary keeps the first user for a
                    // repeated display name; without it the duplicate key would throw and lose the
                    // whole domain. Lookups against this map are exact, case-sensitive string
                    // matches.
                    Dictionary<string, User> domainUsers = data.GetUsersForDomain(domain.id).GroupBy(u => u.DisplayName).ToDictionary(u => u.Key, u => u.First());
                    List<CachedGroup> cachedGroups = data.GetGroupsAndMembers(domain.id);
                    foreach (CachedGroup group in cachedGroups)
                    {
                        DataExplore.DataDetails.GroupDetails groupDetails = new DataExplore.DataDetails.GroupDetails();
                        DataExplore.DataDetails.MemberList EnabledMemberList = new DataExplore.DataDetails.MemberList();
                        DataExplore.DataDetails.MemberList DisabledMemberList = new DataExplore.DataDetails.MemberList();
                        DataExplore.DataDetails.MemberList FilteredMemberList = new DataExplore.DataDetails.MemberList();

                        List<string> EnabledMembers = new List<string>();
                        List<string> DisabledMembers = new List<string>();
                        List<string> FilteredMembers = new List<string>();

                        groupDetails.Description = group.description;
                        groupDetails.GroupName = group.name;
                        // Path gives domain, OU and group name in parentheses; for example, domain
                        // corp, OU Sales and group Admins give (corp/Sales/Admins).
                        groupDetails.Path = "(" + domain.name + "/" + group.ou + "/" + group.name + ")";
                        foreach (string memberInString in group.memberList)
                        {
                            string memberStr = memberInString.Trim();
                            if (memberStr == "") continue;
                            string memberUpdatedStr = memberStr;
                            // Doubled quotes keep the name inside the quoted literal of the
                            // computers query below, so O'Brien becomes O''Brien. The unescaped
                            // memberStr is still used for the user lookup and for the output
                            // lines.
                            if (memberStr.Contains("'"))
                            {
                                memberUpdatedStr = memberStr.Replace("'", "''");
                            }
                            // A member with no user whose display name equals the trimmed string
                            // is skipped here, so it counts toward no list and no total.
                            User currUser = domainUsers.ContainsKey(memberStr) ? domainUsers[memberStr] : null;
                            if (currUser == null)
                            {
                                continue;
                            }

                            string userName = "";
                            if (currUser != null) userName = currUser.UserName;
                            
                            string access = currUser.Access;

                            // When the user record carries no access value, the computers row in
                            // this domain whose name matches the member is queried for it through
                            // the ref parameter.
                            if (string.IsNullOrEmpty(access))
                            {
                                data.db.GetStringFromDatabase("computers", "access", "domainId = " + domain.id.ToString() + " AND name like '" + memberUpdatedStr + "'", ref access);
                            }
                            
                            // The comparison is case-insensitive and exact, so only "enabled" and
                            // "disabled" select their own lists; any other value, such as an empty
                            // string, goes to the filtered list.
                            if (access.ToLower() == "disabled")
                                DisabledMembers.Add(memberStr + " / " + userName);
                            else if (access.ToLower() == "enabled")
                                EnabledMembers.Add(memberStr + " / " + userName);
                            else FilteredMembers.Add(memberStr + " / " + userName);

                        }

                        // Counts only members that matched a user, so the total can be smaller
                        // than group.memberList.Count.
                        int TotalMembers = EnabledMembers.Count + DisabledMembers.Count + FilteredMembers.Count;

                        #region Sorting and totalling
                        // Each list is sorted by its whole "member / username" line, which orders
                        // entries by member name first; Total is the count written as text.
                        EnabledMembers.Sort();
                        EnabledMemberList.Members = EnabledMembers;
                        EnabledMemberList.Total = EnabledMembers.Count.ToString();

                        DisabledMembers.Sort();
                        DisabledMemberList.Members = DisabledMembers;
                        DisabledMemberList.Total = DisabledMembers.Count.ToString();

                        FilteredMembers.Sort();
                        FilteredMemberList.Members = FilteredMembers;
                        FilteredMemberList.Total = FilteredMembers.Count.ToString();
                        #endregion

                        groupDetails.EnabledMembers = EnabledMemberList;
                        groupDetails.DisabledMembers = DisabledMemberList;
                        groupDetails.FilteredMembers = FilteredMemberList;
                        groupDetails.TotalMember = TotalMembers.ToString();

                        GroupsList.Add(groupDetails);
                    }
                }
                catch (Exception)
                {
                }
            }

            return GroupsList;
        }

        /// <summary>
        /// Lists scanned devices returned by
        /// GetDataExploreSortedDeviceSqlScanRecordsExcludingMatchingComputers, in the order of the
        /// returned records. Each entry carries its IP, host name, system type and a
        /// comma-separated description of its listening ports.
        /// </summary>
        private static List<DataExplore.DataDetails.ADDevices> GetNonADDetails(AssessmentData data, NewSummaryInformation summaryInfo)
        {
            List<DataExplore.DataDetails.ADDevices> DeviceList = new List<DataExplore.DataDetails.ADDevices>();
            if (data == null) return new List<DataExplore.DataDetails.ADDevices>();
            List<SqlDomain> domains = GetDomainsOrNoDomain(data);

            try
            {
                List<SqlScanRecord> computers = data.GetDataExploreSortedDeviceSqlScanRecordsExcludingMatchingComputers();
                foreach (SqlScanRecord computer in computers)
                {
                    DataExplore.DataDetails.ADDevices deviceElement = new DataExplore.DataDetails.ADDevices();
                    string ports = string.Empty;
                    // Per-device handler: if reading the ports or the type fails, that device is
                    // left out because the Add comes last, and the loop goes on with the next
                    // record. The outer handler covers the record query itself.
                    try
                    {
                        List<string> listenPorts = data.db.GetList("select port from listeningPorts where scanRecordId = " + computer.id);
                        for (int i = 0; i < listenPorts.Count; i++)
                        {
                            // Descriptions are joined with ", ". For example, ports 80 and 443
                            // give the description of 80, then ", ", then the description of 443.
                            string tmpPort = AssessmentData.GetPortDescription(listenPorts[i]);
                            if (ports == "")
                                ports = tmpPort;
                            else
                                ports = ports + ", " + tmpPort;
                        }
                        deviceElement.IpAddress = computer.ip;
                        deviceElement.ComputerName = computer.hostname;
                        deviceElement.Type = AssessmentData.GetGlobalSystemType(data, computer);
                        deviceElement.Port = ports;
                        DeviceList.Add(deviceElement);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return DeviceList;
        }

        /// <summary>
        /// Sorts printers into WMI, SNMP and shared groups, one group entry per source key. Keys
        /// are classified by their text in two separate checks: keys containing "(from WMI)" or
        /// "(from Active Directory)" become WMI groups, and keys containing "(from SNMP)" become
        /// SNMP groups. A key matching neither check is left out. Shared printers come from a
        /// separate query and carry per-trustee Full Control, Change and Read flags.
        /// </summary>
        public static DataExplore.DataDetails.Printers GetPrintersDetails(AssessmentData data)
        {
            if (data == null) return new DataExplore.DataDetails.Printers();
            DataExplore.DataDetails.Printers Printers = new DataExplore.DataDetails.Printers();
            List<DataExplore.DataDetails.DomainWMIPrinters> WMIList = new List<DataExplore.DataDetails.DomainWMIPrinters>();
            List<DataExplore.DataDetails.DomainSNMPPrinters> SNMPList = new List<DataExplore.DataDetails.DomainSNMPPrinters>();
            List<DataExplore.DataDetails.DomainSharedPrinters> SharedList = new List<DataExplore.DataDetails.DomainSharedPrinters>();
            
            // The three lists are attached before they are filled, so when the catch below
            // swallows an exception the caller still gets every group finished up to that point.
            Printers.WMI = WMIList; Printers.SNMP = SNMPList; Printers.Shared = SharedList;
            try
            {
                var wmiSnmpPrinterList = data.GetPrinters(true);
                var sharedPrinterList = data.GetSharedPrinters(true);

                foreach (var printersKeys in wmiSnmpPrinterList)
                {
                    // WMI printers
                    if (printersKeys.Key.Contains("(from WMI)") || printersKeys.Key.Contains("(from Active Directory)"))
                    {
                        DataExplore.DataDetails.DomainWMIPrinters wmiPrinters = new DataExplore.DataDetails.DomainWMIPrinters();
                        List<DataExplore.DataDetails.WMIPrinters> wmiPrintersList = new List<DataExplore.DataDetails.WMIPrinters>();
                        wmiPrinters.DomainName = printersKeys.Key;
                        wmiPrinters.WMI = wmiPrintersList;

                        foreach (var printer in printersKeys.Value)                        
                        {
                            if (wmiPrinters.WMI.Any(x => x.PrinterName == printer.name))
                            {
                                var wmiPrinter = wmiPrinters.WMI.Find(x => x.PrinterName == printer.name);
                                wmiPrinter.AccessPoints.Add(printer.accessedFrom);

                                var IpAddressSplit = printer.ip.Split(',').ToList();
                                foreach (var splitIp in IpAddressSplit)
                                {
                                    if (wmiPrinter.IpAddress.Contains(splitIp))
                                        continue;
                                    wmiPrinter.IpAddress.Add(splitIp);
                                }
                                continue;
                            }
                            DataExplore.DataDetails.WMIPrinters WMIObj = new DataExplore.DataDetails.WMIPrinters();
                            WMIObj.PrinterName = printer.name;
                            WMIObj.Location = printer.location;
                            WMIObj.DomainName = printersKeys.Key;
                            WMIObj.AccessPoints = new List<string> { printer.accessedFrom };                                                              
                            // The first sighting copies every comma-separated part as is; only
                            // later sightings skip IPs that are already present.
                            WMIObj.IpAddress = new List<string>();
                            var IpAddress = printer.ip.Split(',').ToList();
                            foreach (var ip in IpAddress)
                            {
                                WMIObj.IpAddress.Add(ip);
                            }
                            wmiPrintersList.Add(WMIObj);
                        }
                        // Set after merging, so it counts distinct printer names, whereas the SNMP
                        // total below counts raw entries.
                        wmiPrinters.TotalPrinters = wmiPrinters.WMI.Count;
                        WMIList.Add(wmiPrinters);
                    }
                    // SNMP printers
                    if (printersKeys.Key.Contains("(from SNMP)"))
                    {
                        DataExplore.DataDetails.DomainSNMPPrinters snmpPrinters = new DataExplore.DataDetails.DomainSNMPPrinters();
                        List<DataExplore.DataDetails.SNMPPrinters> snmpPrintersList = new List<DataExplore.DataDetails.SNMPPrinters>();
                        snmpPrinters.DomainName = printersKeys.Key;
                        // SNMP entries are not merged by name, so the total equals the number of
                        // records under the key.
                        snmpPrinters.TotalPrinters = printersKeys.Value.Count;
                        snmpPrinters.SNMP = snmpPrintersList;

                        foreach (SqlPrinter printer in printersKeys.Value)
                        {
                            DataExplore.DataDetails.SNMPPrinters snmpObj = new DataExplore.DataDetails.SNMPPrinters();
                            snmpObj.IpAddress = printer.ip;
                            snmpObj.PrinterName = printer.name;
                            snmpObj.HostName = printer.hostname;
                            snmpObj.DomainName = printersKeys.Key;
                            snmpPrintersList.Add(snmpObj);
                        }

                        SNMPList.Add(snmpPrinters);
                    }
                }

                foreach (var sharedPrintersKeys in sharedPrinterList)
                {
                    DataExplore.DataDetails.DomainSharedPrinters sharedPrinters = new DataExplore.DataDetails.DomainSharedPrinters();
                    List<DataExplore.DataDetails.SharedPrinters> sharedPrintersList = new List<DataExplore.DataDetails.SharedPrinters>();
                    sharedPrinters.DomainName = sharedPrintersKeys.Key;
                    sharedPrinters.TotalPrinters = sharedPrintersKeys.Value.Count;
                    sharedPrinters.Shared = sharedPrintersList;

                    // Sorts the list returned by GetSharedPrinters in place with SqlShareComparer,
                    // so the output follows that comparer's order.
                    SqlShareComparer printerComaprer = new SqlShareComparer();
                    sharedPrintersKeys.Value.Sort(printerComaprer);

                    foreach (var sharedValue in sharedPrintersKeys.Value)
                    {
                        DataExplore.DataDetails.SharedPrinters sharedObj = new DataExplore.DataDetails.SharedPrinters();
                        List<DataExplore.DataDetails.Premissions> usergroupPremissions = new List<DataExplore.DataDetails.Premissions>();
                        sharedObj.PrinterName = sharedValue.name;
                        sharedObj.Path = sharedValue.path;
                        sharedObj.UserGroupPermissions = usergroupPremissions;

                        foreach (var trustee in sharedValue.trusteeList)
                        {
                            DataExplore.DataDetails.Premissions permissions = new DataExplore.DataDetails.Premissions();
                            permissions.UserGroupName = trustee.Name;
                            // A mask that fails to parse stays 0. Enum.Format with "g" names the
                            // set flags when every set bit is a member of Mask; otherwise it
                            // prints the plain number, so a mask with any undefined bit yields no
                            // names and no rights, and 0 likewise gives "0". For example, 1179817
                            // (0x1200A9) gives six names including FileReadData but not
                            // FileWriteData, so only Read is set.
                            uint ace = 0;
                            uint.TryParse(trustee.AccessMask, out ace);
                            string role = Enum.Format(typeof(Mask), ace, "g");
                            List<string> roleList = role.Replace(" ", string.Empty).Split(',').ToList();
                            // Full control needs exactly 14 names, which happens when the mask is
                            // made of the 14 file and standard bits, for example 2032127
                            // (0x1F01FF). One extra generic bit makes 15 names and fails the
                            // check. AceType "0" sets a right true and any other AceType sets it
                            // false; rights whose bit is absent keep the Premissions default.
                            if (roleList.Count == 14) { if (trustee.AceType == "0") permissions.FullControl = true; else permissions.FullControl = false; }
                            if (roleList.Contains("FileWriteData")) { if (trustee.AceType == "0") permissions.Change = true; else permissions.Change = false; }
                            if (roleList.Contains("FileReadData")) { if (trustee.AceType == "0") permissions.Read = true; else permissions.Read = false; }
                            usergroupPremissions.Add(permissions);
                        }
                        sharedPrintersList.Add(sharedObj);
                    }
                    SharedList.Add(sharedPrinters);
                }
            }
            catch (Exception)
            {
            }
            return Printers;
        }

        /// <summary>
        /// Collects A records per domain. Each domain's records are sorted by IP with
        /// DnsRecordComparerByIp and then appended domain after domain, so the combined list is
        /// sorted only within each domain. An exception in one domain drops what remains of it and
        /// continues with the next.
        /// </summary>
        private static List<DataExplore.DataDetails.DNSDetails> GetDNSDetails(AssessmentData data)
        {
            List<DataExplore.DataDetails.DNSDetails> dnsRecordsList = new List<DataExplore.DataDetails.DNSDetails>();
            if (data == null) return new List<DataExplore.DataDetails.DNSDetails>();
            List<SqlDomain> domains = GetDomainsOrNoDomain(data);

            foreach (SqlDomain domain in domains)
            {
                try
                {
                    List<DnsRecord> dns = data.GetDnsARecordsForDomain(domain.id);
                    DnsRecordComparerByIp comparator = new DnsRecordComparerByIp();
                    dns.Sort(comparator);
                    foreach (var DNSValues in dns)
                    {
                        DataExplore.DataDetails.DNSDetails dnsObj = new DataExplore.DataDetails.DNSDetails();
                        dnsObj.Hostname = DNSValues.Hostname;
                        dnsObj.IpAddress = DNSValues.Ip;
                        dnsRecordsList.Add(dnsObj);
                    }
                }
                catch (Exception)
                {
                }
            }
            return dnsRecordsList;
        }

        /// <summary>
        /// Gathers distinct SSIDs across all scans and interfaces. Each interface pass adds its
        /// networks, with details, before the scan's event entries, which are added with empty
        /// encryption and security fields. The single handler stops collection at the first
        /// exception but still returns what was gathered.
        /// </summary>
        private static List<DataExplore.SmartTag.SSID> GetSSID(List<WifiScan> wifiScan)
        {
            List<DataExplore.SmartTag.SSID> ssidList = new List<DataExplore.SmartTag.SSID>();
            if (wifiScan == null) return ssidList;
            try
            {
                foreach (WifiScan scan in wifiScan)
                {
                    foreach (WifiInterface currWifiInterface in scan.interfaceList)
                    {
                        foreach (WifiNetwork network in currWifiInterface.networkList)
                        {
                            if (string.IsNullOrEmpty(network.ssid))
                                continue;
                            // Network names are deduplicated by exact, case-sensitive match, so
                            // the first sighting's encryption and security values are kept.
                            if (ssidList.Any(wn => wn.SSIDName == network.ssid)) continue;

                            DataExplore.SmartTag.SSID ssidObj = new DataExplore.SmartTag.SSID();
                            ssidObj.SSIDName = network.ssid;
                            ssidObj.EncryptionType = network.encryptionType;
                            ssidObj.SecurityEnabled = network.securityEnabled ? "Yes" : "No";
                            ssidList.Add(ssidObj);
                        }
                        // Event entries are read once per interface of the scan, and the name
                        // check keeps repeats out. The check compares each listed name in lower
                        // case with the key, so a listed "Office" blocks the key "office".
                        foreach (KeyValuePair<string, WifiEventEntry> ssidEvent in scan.ssidEventEntries)
                        {
                            if (string.IsNullOrEmpty(ssidEvent.Key))
                                continue;
                            if (ssidList.Any(wn => wn.SSIDName.ToLower() == ssidEvent.Key)) continue;
                            DataExplore.SmartTag.SSID ssidObj = new DataExplore.SmartTag.SSID();
                            ssidObj.SSIDName = ssidEvent.Key;
                            ssidObj.EncryptionType = "";
                            ssidObj.SecurityEnabled = "";
                            ssidList.Add(ssidObj);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return ssidList;
        }

        /// <summary>
        /// Counts included computers that have a recorded install date into six OS-install-age
        /// bands measured at data.runDate. Each computer is loaded with its Base parts only, and
        /// those whose Include returns false for the run date are not counted. Only the counts
        /// reach the summary, as strings.
        /// </summary>
        private static DataExplore.WorkstationAgeSummary GetWorkstationAgeSummary(AssessmentData data)
        {
            DataExplore.WorkstationAgeSummary ageSummary = new DataExplore.WorkstationAgeSummary();
            // The argument is a SQL condition with ordering appended; the result maps computer
            // name to id.
            Dictionary<string, int> computers = data.GetComputers("installDate != ''  order by installDate, name COLLATE NOCASE");

            List<Computer> DurationIsLessThen13Months = new List<Computer>();
            List<Computer> DurationIsLessThen24Months = new List<Computer>();
            List<Computer> DurationIsLessThen36Months = new List<Computer>();
            List<Computer> DurationIsLessThen48Months = new List<Computer>();
            List<Computer> DurationIsLessThen60Months = new List<Computer>();
            List<Computer> DurationIsMoreThen60Months = new List<Computer>();
            foreach (string computerName in computers.Keys)
            {
                int computerId = computers[computerName];
                // Get the computer details
                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                if (!computer.Include(data.runDate))
                    continue;
                // Get the install age
                int age = computer.GetOsInstallAgeInMonths(data.runDate);
                // Band edges in months are 0-12, 13-24, 25-36, 37-48, 49-59, then 60 and up. For
                // example, age 24 goes to LessThan24Months, 25 to LessThan36Months, 59 to
                // LessThan60Months and 60 to MoreThan60Months.
                if (age < 13)
                    DurationIsLessThen13Months.Add(computer);
                else if (age < 25)
                    DurationIsLessThen24Months.Add(computer);
                else if (age < 37)
                    DurationIsLessThen36Months.Add(computer);
                else if (age < 49)
                    DurationIsLessThen48Months.Add(computer);
                else if (age < 60)
                    DurationIsLessThen60Months.Add(computer);
                else
                    DurationIsMoreThen60Months.Add(computer);
            }
            ageSummary.LessThan13Months = DurationIsLessThen13Months.Count.ToString();
            ageSummary.LessThan24Months = DurationIsLessThen24Months.Count.ToString();
            ageSummary.LessThan36Months = DurationIsLessThen36Months.Count.ToString();
            ageSummary.LessThan48Months = DurationIsLessThen48Months.Count.ToString();
            ageSummary.LessThan60Months = DurationIsLessThen60Months.Count.ToString();
            ageSummary.MoreThan60Months = DurationIsMoreThen60Months.Count.ToString();
            return ageSummary;
        }

        /// <summary>
        /// Instance fields, unlike the static builders above, so each DataExploreReport keeps its
        /// own copies.
        /// </summary>
        private Dictionary<string, string> _issueMitigationReasons = new Dictionary<string, string>();
        /// <summary>
        /// Starts null rather than empty, so code reading it must handle the not-yet-filled case.
        /// </summary>
        private Dictionary<string, List<NetworkAssessmentReports.WindowsPatchReport2.PatchStruct>> _windowsPatchDataByComputer = null;
        // Key is the computer Id, value is a list of all the shares on this device.
        private Dictionary<int, List<Share>> _sharesByComputerId = null;
        public partial class IndexedShares
        {
            /// <summary>
            /// Share lists keyed by trustee name; everyOneShares keeps its own list apart from this
            /// map. Both properties start null, unlike the initialised collections in ShareWithACL.
            /// </summary>
            public Dictionary<string, List<ShareWithACL>> trusteeNameToDomainShares { get; set; }
            public List<ShareWithACL> everyOneShares { get; set; }
        }

        /// <summary>
        /// Pairs one Share with its computed rights. FinalRights is a set, so each right appears
        /// once however many folders grant it.
        /// </summary>
        public class ShareWithACL
        {
            public Share Share { get; set; }
            public HashSet<string> FinalRights { get; set; } = new HashSet<string>();

            // key is folder identity
            public Dictionary<string, List<string>> allowListByFolderIdentity { get; set; } = new Dictionary<string, List<string>>();
            /// <summary>
            /// Uses the same keys as the allow list above; specialByFolderIdentity holds one string
            /// per folder identity instead of a list.
            /// </summary>
            public Dictionary<string, List<string>> disallowListByFolderIdentity { get; set; } = new Dictionary<string, List<string>>();
            public Dictionary<string, string> specialByFolderIdentity { get; set; } = new Dictionary<string, string>();
        }
    }
}
