/*
 * Builds the dashboard model for a data-explore report from assessment data. DisplayDomains fills
 * explore.Domain with string-formatted totals, taken from the summary counts and from collections
 * already attached to the dashboard, so those collections must be set before it runs for their
 * totals to appear. ApplyDomainComputerCounts and ProcessOsCounts combine domain, workgroup and
 * other computer counts into one per-OS table. DisplayComputers walks every domain and computer
 * and builds each computer's record through GetDomainComputerData and SetCpuDetail, which calls
 * one builder per detail section. Patch lists come from the _windowsPatchDataByComputer cache,
 * which the first call fills and later calls on the same instance reuse.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Portal.DataExplore;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Utility;

namespace NetworkAssessment.Reports.Portal
{
    public partial class DataExploreReport
    {
        /// <summary>
        /// Static, so it reads no instance state; it writes its result only through explore.Domain,
        /// which is assigned at the very end, after every part of the summary has been filled. A
        /// null data returns early and leaves explore untouched, while summaryInfo and explore are
        /// dereferenced without checks.
        /// </summary>
        public static void DisplayDomains(AssessmentData data, NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder, DataExplore.Dashboard explore, ReportTheme theme, NewSummaryInformation summaryInfo)
        {
            if (data == null) return;
            // The full domain list is fetched only to collect the names; the counts below come
            // from summaryInfo rather than from these rows.
            List<SqlDomain> domainsOrNoDomain = GetDomainsOrNoDomain(data);
            List<string> domainNames = new List<string>();
            DataExplore.Details details = new DataExplore.Details();
            DataExplore.Summary summary = new DataExplore.Summary();
            DataExplore.DomainDetails domainDetails = new DataExplore.DomainDetails();
            DataExplore.UsersSummary usersSummary = new DataExplore.UsersSummary();
            // A second UsersSummary instance holds local-account figures, reusing the same shape
            // as the domain user figures.
            DataExplore.UsersSummary userSummary = new DataExplore.UsersSummary();
            DataExplore.SecurityGroup securityGroup = new DataExplore.SecurityGroup();
            DataExplore.ComputerInDomain computerInDomain = new DataExplore.ComputerInDomain();
            DataExplore.Miscellaneous miscellaneous = new DataExplore.Miscellaneous();
            // The child objects are attached to the summary before they are filled; the later
            // assignments write into these same instances, so the summary sees them.
            summary.DomainDetails = domainDetails;
            summary.Users = usersSummary;
            summary.LocalAccounts = userSummary;
            summary.SecurityGroup = securityGroup;
            summary.ComputerInDomain = computerInDomain;
            summary.Miscellaneous = miscellaneous;
            summary.WorkstationAging = GetWorkstationAgeSummary(data);
            summary.SensitiveData = DataBreachLiabilityUtil.GetSensitiveData(data);
            summary.PotentialLiability = DataBreachLiabilityUtil.GetPotentialLiability(data, theme);
            foreach (SqlDomain sqlDomain in domainsOrNoDomain)
            {
                // Domains with a null or empty name are left out of the names list, and so also
                // out of the "No Domain" check below.
                if(!string.IsNullOrEmpty(sqlDomain.name))
                    domainNames.Add(sqlDomain.name);
            }
            
            // When the domain total is zero, Computers keeps whatever default the Details type
            // gives it, unless the "No Domain" case below sets it.
            if(summaryInfo.DomainComputersIsWorkgroupFalseTotal != 0)
            {
                details.Computers = summaryInfo.DomainComputersIsWorkgroupFalseTotal.ToString();
            }
            
            // When a domain named "No Domain" is listed and there are workgroup or other
            // computers, the total is widened to all three groups. For example, 10 domain, 3
            // workgroup and 2 other computers give "15". This rule matches the one in
            // ApplyDomainComputerCounts, so the two totals agree.
            if(domainNames.Contains("No Domain") && (summaryInfo.WorkgroupComputersTotal > 0 || summaryInfo.OtherComputersTotal > 0))
            {
                details.Computers = (summaryInfo.DomainComputersIsWorkgroupFalseTotal + summaryInfo.WorkgroupComputersTotal + summaryInfo.OtherComputersTotal).ToString();
            }

            // Unlike Computers and Databases, Users is always set, falling back to "0" when
            // enabled plus disabled is zero.
            if(summaryInfo.usersDisabled+summaryInfo.usersEnabled != 0)
            {
                details.Users = (summaryInfo.usersDisabled + summaryInfo.usersEnabled).ToString();
            } else
            {
                details.Users = "0";
            }
            
            
            // Local accounts follow the same rule as users: the string holds the enabled plus
            // disabled sum, or "0".
            if(summaryInfo.localAccountsDisabled+summaryInfo.localAccountsEnabled != 0)
            {
                details.LocalAccounts = (summaryInfo.localAccountsDisabled + summaryInfo.localAccountsEnabled).ToString();
            } else
            {
                details.LocalAccounts = "0";
            }
            
            if(summaryInfo.msSqlServers != 0)
            {
                details.Databases = summaryInfo.msSqlServers.ToString();
            }
            
            // The per-platform application totals are counts of lists already attached to the
            // dashboard; a null list leaves the matching total unset rather than "0".
            if (explore.Applications != null)
            {
                details.ApplicationsTotal = explore.Applications.Count.ToString();
            }

            if (explore.MacOSApplications != null)
            {
                details.MacOSApplicationsTotal = explore.MacOSApplications.Count.ToString();
            }

            if (explore.LinuxApplications != null)
            {
                details.LinuxApplicationsTotal = explore.LinuxApplications.Count.ToString();
            }

            // The printer total sums TotalPrinters over the WMI, SNMP and shared groups. For
            // example, groups holding 4, 2 and 1 printers give "7".
            if (explore.Printers != null)
            {
                int total = 0;
                foreach (DataExplore.DataDetails.DomainWMIPrinters printer in explore.Printers.WMI)
                {
                    total += printer.TotalPrinters;
                }

                foreach (DataExplore.DataDetails.DomainSNMPPrinters printer in explore.Printers.SNMP)
                {
                    total += printer.TotalPrinters;
                }

                foreach (DataExplore.DataDetails.DomainSharedPrinters printer in explore.Printers.Shared)
                {
                    total += printer.TotalPrinters;
                }

                details.PrintersTotal = total.ToString();
            }

            if (explore.NonADDetails != null)
            {
                details.NonADTotal = explore.NonADDetails.Count.ToString();
            }

            if (explore.SecurityGroupDetails != null)
            {
                details.SecurityGroupsTotal = explore.SecurityGroupDetails.Count.ToString();
            }

            if (explore.DNSDetails != null)
            {
                details.DNSTotal = explore.DNSDetails.Count.ToString();
            }

            if (explore.SSIDs != null)
            {
                details.SSIDCount = explore.SSIDs.Count.ToString();
            }

            // All the figures below come straight from summaryInfo and are rendered as strings
            // whether zero or not.
            domainDetails.DomainControllers = summaryInfo.domainControllers.ToString();
            domainDetails.NumberOfOrgUnits = summaryInfo.organizationalUnits.ToString();

            usersSummary.TotalEnabled = summaryInfo.usersEnabled.ToString();
            usersSummary.LastLoginWithin30Enabled = summaryInfo.usersEnabledLoginWithinLast30Days.ToString();
            usersSummary.LastLoginOlderThan30Enabled = summaryInfo.usersEnabledLoginOlderThanLast30Days.ToString();


            usersSummary.TotalDisabled = summaryInfo.usersDisabled.ToString();
            usersSummary.LastLoginWithin30Disabled = summaryInfo.usersDisabledLoginWithinLast30Days.ToString();
            usersSummary.LastLoginOlderThan30Disabled = summaryInfo.usersDisabledLoginOlderThanLast30Days.ToString();

            // Local-account figures go into the second UsersSummary instance, which the summary
            // exposes as LocalAccounts.
            userSummary.TotalEnabled = summaryInfo.localAccountsEnabled.ToString();
            userSummary.LastLoginWithin30Enabled = summaryInfo.localAccountsEnabledLoginWithinLast30Days.ToString();
            userSummary.LastLoginOlderThan30Enabled = summaryInfo.localAccountsEnabledLoginOlderThanLast30Days.ToString();


            userSummary.TotalDisabled = summaryInfo.localAccountsDisabled.ToString();
            userSummary.LastLoginWithin30Disabled = summaryInfo.localAccountsDisabledLoginWithinLast30Days.ToString();
            userSummary.LastLoginOlderThan30Disabled = summaryInfo.localAccountsDisabledLoginOlderThanLast30Days.ToString();

            securityGroup.GroupsWithUsers = summaryInfo.groupsWithUsers.ToString();
            securityGroup.TotalGroups = summaryInfo.groupsTotal.ToString();

            // The summary's ComputerInDomain is replaced here by the object built from the counts
            // and domain names, with the OS breakdown included.
            summary.ComputerInDomain = ApplyDomainComputerCounts(summaryInfo, domainNames);


            miscellaneous.NonAD = summaryInfo.NewNonAdSystems.ToString();
            miscellaneous.MXRecords = summaryInfo.mxRecords.ToString();
            miscellaneous.MSSQL = summaryInfo.msSqlServers.ToString();
            miscellaneous.WebServers = summaryInfo.webServers.ToString();
            miscellaneous.Printers = summaryInfo.printers.ToString();
            miscellaneous.ExchangeServers = summaryInfo.exchangeServers.ToString();
            miscellaneous.NetworkShares = summaryInfo.networkShares.ToString();
            miscellaneous.InstalledApp = summaryInfo.installedApps.ToString();

            // The assembled names, details and summary are attached in one step, so explore.Domain
            // is only assigned once everything above has run without throwing.
            DataExplore.Domain domain = new DataExplore.Domain();
            domain.Names = domainNames;
            domain.Details = details;
            domain.Summary = summary;
            explore.Domain = domain;
        }

        /// <summary>
        /// Builds a fresh object from summaryInfo and does not modify its inputs. With no "No
        /// Domain" entry, or with no workgroup or other computers, only the non-workgroup domain
        /// computers are counted. Otherwise totals, login buckets and OS counts add up all three
        /// groups.
        /// </summary>
        public static DataExplore.ComputerInDomain ApplyDomainComputerCounts(NewSummaryInformation summaryInfo, List<String> domainNames)
        {
            DataExplore.ComputerInDomain computerInDomain = new DataExplore.ComputerInDomain();

            computerInDomain.TotalComputers = summaryInfo.DomainComputersIsWorkgroupFalseTotal.ToString();
            computerInDomain.LastLoginWithin30 = summaryInfo.DomainComputersIsWorkgroupFalseLoginWithinLast30Days.ToString();
            computerInDomain.LastLoginOlderThan30 = summaryInfo.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days.ToString();

            Dictionary<string, string> osDictionary = new Dictionary<string, string>();
            // The OS table starts from the domain computers; the extra groups are merged into the
            // same dictionary below, so matching OS names add up instead of appearing twice.
            ProcessOsCounts(ref osDictionary, summaryInfo.DomainComputersIsWorkgroupFalseOsCounts);
       
            if (domainNames.Contains("No Domain") && (summaryInfo.WorkgroupComputersTotal > 0 || summaryInfo.OtherComputersTotal > 0))
            {
                computerInDomain.TotalComputers = (summaryInfo.DomainComputersIsWorkgroupFalseTotal + summaryInfo.WorkgroupComputersTotal + summaryInfo.OtherComputersTotal).ToString();

                // Each 30-day login bucket is summed across the three groups in the same way as
                // the total, so the buckets keep matching the total they split.
                computerInDomain.LastLoginWithin30 = (summaryInfo.DomainComputersIsWorkgroupFalseLoginWithinLast30Days + summaryInfo.WorkgroupComputersLoginWithinLast30Days + summaryInfo.OtherComputersLoginWithinLast30Days).ToString();
                computerInDomain.LastLoginOlderThan30 = (summaryInfo.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days + summaryInfo.WorkgroupComputersLoginOlderThanLast30Days + summaryInfo.OtherComputersLoginOlderThanLast30Days).ToString();

                ProcessOsCounts(ref osDictionary, summaryInfo.WorkgroupComputersOsCounts);
                ProcessOsCounts(ref osDictionary, summaryInfo.OtherComputersOsCounts);


                
            }
            computerInDomain.Os = osDictionary;
            return computerInDomain;
        }
        /// <summary>
        /// Merges osCounts into a dictionary whose values are counts stored as strings, parsing and
        /// re-formatting on each merge. Blank or whitespace keys are folded into "Other". For
        /// example, {"": 2, " ": 3} adds up to Other = "5". Existing values must parse as ints,
        /// which holds when the dictionary is only filled through this method.
        /// </summary>
        public static void ProcessOsCounts(ref Dictionary<string, string> OsDictionary, SortedDictionary<string, int> osCounts)
        {
            foreach (var pair in osCounts)
            {
                var key = pair.Key;
                if (key.Trim().Length == 0)
                {
                    key = "Other";

                }
                if (OsDictionary.ContainsKey(key))
                {
                    OsDictionary[key] =
                        (int.Parse(OsDictionary[key]) +
                         pair.Value).ToString();
                }
                else
                {
                    OsDictionary.Add(key, pair.Value.ToString());
                }
            }
        } 

        /// <summary>
        /// Errors are caught at three levels. A failing computer is logged and skipped, a failing
        /// domain is logged and left out of the list, and any other failure is logged and leaves
        /// explore.Computers as it was. No exception leaves this method.
        /// </summary>
        private void DisplayComputers(NetworkAssessment.SQLite.Data.AssessmentData data, DataExplore.Dashboard explore, 
            string[] savedServices)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                List<SqlDomain> domainsOrNoDomain = GetDomainsOrNoDomain(data);
                List<DomainComputer> domains = new List<DomainComputer>();

                // A null domain list throws here; the outer catch logs it, so explore.Computers is
                // not assigned.
                if (domainsOrNoDomain == null) throw new System.Exception("No domains found in DataExplorer report");

                // The MBSA summary and the update history are fetched once and passed to every
                // computer's record, rather than queried per computer.
                List<Msba> mbsalist = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);
                var windowsUpdateHistory = data.GetWindowsUpdatesHistory();

                foreach (SqlDomain sqlDomain in domainsOrNoDomain)
                {
                    try
                    {
                        // The returned pairs carry the computer id in Value, which is what
                        // GetComputerDetails is called with; Key is not used here.
                        var computers = data.GetSortedComputersForDomain(sqlDomain.id);
                        DomainComputer domainComputer = new DomainComputer();
                        domainComputer.DomainName = sqlDomain.Name;
                        List<DataExplore.Computers> liComputers = new List<DataExplore.Computers>();
                        if (computers != null)
                        {
                            foreach (KeyValuePair<string, int> pair in computers)
                            {
                                try
                                {
                                    // ComputerParts.All requests every detail section, since
                                    // SetCpuDetail reads disks, memory banks and other parts of
                                    // the computer.
                                    Computer computer = data.GetComputerDetails(pair.Value, NetworkAssessment.SQLite.Data.AssessmentData.ComputerParts.All);
                                    DataExplore.Computers computerInformation = GetDomainComputerData(computer, data, mbsalist, windowsUpdateHistory, savedServices);
                                    // The domain is stamped on each record after it is built,
                                    // because GetDomainComputerData does not receive the domain.
                                    computerInformation.Domain = sqlDomain.Name;
                                    liComputers.Add(computerInformation);
                                }
                                catch (System.Exception e)
                                {
                                    ReportLogger.Log("Error getting computer details : " + pair.Value + " : " + e);
                                }
                            }
                        }
                        // The domain entry is added even when it has no computers, or when every
                        // computer failed, so empty domains still show.
                        domainComputer.DomainComputers = liComputers;
                        domains.Add(domainComputer);
                    }
                    catch (System.Exception e)
                    {
                        ReportLogger.Log("Error getting domain details : " + e);
                    }
                }
                explore.Computers = domains;
            }
            catch (System.Exception ex)
            {
                ReportLogger.Log("Error getting all computer details : " + ex);
            }
        }

        /// <summary>
        /// Copies the summary fields, then attaches the full detail tree from SetCpuDetail. The run
        /// date sets the reference point for the 30-day activity count.
        /// </summary>
        public DataExplore.Computers GetDomainComputerData(Computer computer, AssessmentData data, List<Msba> mbsalist, Dictionary<string, Dictionary<string, WindowsUpdateHistory>> windowsUpdateHistory, string[] savedServices)
        {
            DataExplore.Computers computerInformation = new DataExplore.Computers();
            DateTime run = data.runDate;
            // A run date before the year 2000 is treated as unset and replaced with the current
            // time, so the 30-day activity count has a usable reference date.
            if (run.Year < 2000) run = DateTime.Now;
            if (!string.IsNullOrEmpty(computer.Name.ToString()))
            {
                computerInformation.Name = computer.Name.ToString();
            }
            if (!string.IsNullOrEmpty(computer.IpAddresses.ToString()))
            {
                computerInformation.IPAddress = computer.IpAddresses;
            }
            // OS is copied only when osBestValue is non-null, leaving the record's default
            // otherwise.
            if (computer.osBestValue != null)
            {
                computerInformation.OS = computer.osBestValue;
            }
            if (!string.IsNullOrEmpty(run.ToString()))
            {
                // Active holds the result of IsLoggedWithinThirtyDaysCount for the run date,
                // rendered as a string.
                computerInformation.Active = computer.IsLoggedWithinThirtyDaysCount(run).ToString();
            }
            if (!string.IsNullOrEmpty(computer.LastLogin.ToString()))
            {
                computerInformation.LastLogin = computer.LastLogin;
            }
            computerInformation.ComputerDetail = SetCpuDetail(computer, data, mbsalist, windowsUpdateHistory, savedServices);
            computerInformation.HasEnabledAccess = computer.HasEnabledAccess;
            return computerInformation;
        }

        /// <summary>
        /// Keyed by the computer id as a string. On the first call the patch list for every
        /// computer is built once and grouped by computerId; later calls reuse that cache and
        /// ignore the data and history arguments. A computer with no patches gets a new empty list
        /// rather than null.
        /// </summary>
        public List<NetworkAssessment.Reports.NetworkAssessmentReports.WindowsPatchReport2.PatchStruct> GetWindowsPatchDataByComputer(AssessmentData data, string computerid, Dictionary<string, Dictionary<string, WindowsUpdateHistory>> windowsUpdateHistory)
        {

            if (_windowsPatchDataByComputer == null)
            {
                _windowsPatchDataByComputer = new
                    Dictionary<string, List<NetworkAssessment.
                    Reports.NetworkAssessmentReports.
                    WindowsPatchReport2.
                    PatchStruct>>();
                // The dictionary is rebuilt from PatchListForAllComputers grouped by computerId,
                // so each key maps to the full list of that computer's patches.
                _windowsPatchDataByComputer = NetworkAssessment
                    .Reports.NetworkAssessmentReports.
                    WindowsPatchReport2.PatchListForAllComputers(data,windowsUpdateHistory)
                    .GroupBy(patch => patch.computerId)
                    .ToDictionary(g => g.Key, g => g.ToList());
            }
            if (_windowsPatchDataByComputer.ContainsKey(computerid))
            {
                return _windowsPatchDataByComputer[computerid];
            }
            else
            {
                return new List<NetworkAssessment.Reports.NetworkAssessmentReports.WindowsPatchReport2.PatchStruct>();
            }
        }

        /// <summary>
        /// Calls each section builder in turn and attaches the results. Any exception from a
        /// builder ends the method and reaches the per-computer catch in DisplayComputers, which
        /// skips that computer.
        /// </summary>
        private ComputerDetail SetCpuDetail(Computer computer, AssessmentData data, List<Msba> mbsalist, Dictionary<string, Dictionary<string, WindowsUpdateHistory>> windowsUpdateHistory, string[] savedServices)
        {
            ComputerDetail computerCpuDetail = new ComputerDetail();

            //Set the System Element
            computerCpuDetail.System = SetComputerSystem(computer);

            // Set the Disk element
            computerCpuDetail.Disk = SetComputerDisk(computer, data);

            // Set the End Point Securty element
            computerCpuDetail.EndpointSecurity = SetComputerEndpointSecurity(computer, data, savedServices);

            // Set the Patch Status Element
            computerCpuDetail.PatchStatus = SetComputerPatchStatus(computer, data, mbsalist);

            //Set the License Keys Element
            computerCpuDetail.LicenseKeys = SetComputerLicenseKeys(computer, data);

            //Set the Shared/Connected element
            computerCpuDetail.SharedConnected = SetComputerShares(computer, data);

            // Set the Connected Printers Element
            computerCpuDetail.ConnectedPrinters = SetComputerConnectedPrinters(computer, data);

            // Set the Applications Element
            computerCpuDetail.Apps = SetComputerComputerApplication(computer, data);

            //Set the Listening Ports Element
            computerCpuDetail.ListeningPorts = SetComputerComputerListeningPorts(computer, data);

            //Set the Users Element
            computerCpuDetail.Users = SetComputerUsers(computer, data);

            //Set the Patch Element
            computerCpuDetail.Patch = GetWindowsPatchDataByComputer(data, computer.Id.ToString(), windowsUpdateHistory);

            // The patch list here comes from the shared cache, so for every computer after the
            // first no new patch query runs.
            return computerCpuDetail;
        }

        #region System Section to Form

        /// <summary>
        /// Combines the network block and the hardware profile, both read only from the computer
        /// object.
        /// </summary>
        private static ComputerSystem SetComputerSystem(Computer computer)
        {
            ComputerSystem computerSystem = new ComputerSystem();
            // Populate the Network information of the computer
            computerSystem.Info = SetNetworkInformation(computer);

            //Populate the System Profile
            computerSystem.Profile = SetSystemProfile(computer);

            return computerSystem;
        }

        /// <summary>
        /// LastADChecking always takes the last login. DNS name and IP address are copied only when
        /// both are non-empty; otherwise neither is set and NoneDetected becomes "True". Boolean
        /// ToString yields "True" or "False".
        /// </summary>
        private static NetworkInformation SetNetworkInformation(Computer computer)
        {
            NetworkInformation networkInformation = new NetworkInformation();
            networkInformation.LastADChecking = computer.LastLogin;

            if (!string.IsNullOrEmpty(computer.DnsEntries) && !string.IsNullOrEmpty(computer.IpAddresses))
            {
                networkInformation.DNSName = computer.DnsEntries;
                networkInformation.IPAddress = computer.IpAddresses;
                networkInformation.NoneDetected = false.ToString();
            }
            else
            {
                networkInformation.NoneDetected = true.ToString();
            }
            
            return networkInformation;
        }

        /// <summary>
        /// Besides the scalar fields, builds two label-to-value tables, one for memory banks and
        /// one for disk sizes.
        /// </summary>
        private static SystemProfile SetSystemProfile(Computer computer)
        {
            SystemProfile profile = new SystemProfile();
            profile.OS = computer.osBestValue;
            profile.WindowsKey = computer.WindowsKey;
            profile.Manufacturer = computer.MakeModel;
            profile.ServiceTag = computer.ServiceTag;
            profile.CPU = RemoveExtraSpaces(computer.Cpu);
            profile.RAM = computer.Ram;
            Dictionary<string, string> memoryBanks = new Dictionary<string, string>();
            foreach (MemoryBank memoryBank in computer.MemoryBanks)
            {
                // Size and speed are joined as "size, speed", for example "8 GB, 2400". When both
                // are empty the result is exactly ", ", which is blanked out below.
                string memoryFormat = memoryBank.Size + ", " + memoryBank.Speed;
                if (memoryFormat == ", ")
                {
                    memoryFormat = string.Empty;
                }
                // Available must hold a Boolean string; otherwise Boolean.Parse throws here,
                // outside the try below, and the exception leaves the method.
                string memoryname = "Memory Bank: " + memoryBank.Name + " (" + (Boolean.Parse(memoryBank.Available) ? "Available" : "In Use") + ")";
                try
                {
                    // Dictionary.Add throws on a repeated label; the catch keeps the first bank
                    // with that label and drops the later one.
                    memoryBanks.Add(memoryname, memoryFormat);
                }
                catch (Exception e)
                {
                    string message = e.ToString();
                }
            }
            Dictionary<string, string> disk = new Dictionary<string, string>();
            // The counter numbers drives reported as "/" so each gets its own label: the first is
            // "Disk (Unknown 1) Size", the next "Disk (Unknown 2) Size".
            int total = 1;
            foreach (Disk disks in computer.Disks)
            {
                string driveName = "";
                if (disks.Drive == "/")
                {
                    driveName = "Disk (Unknown " + total.ToString() + ") Size";
                    total++;
                }
                else
                {
                    driveName = "Disk (" + disks.Drive + ") Size";
                }
                string driveSize = (disks.Total + " GB");
                // Other repeated drive names keep only their first size.
                if (!disk.ContainsKey(driveName))
                {
                    disk.Add(driveName, driveSize);
                }
            }

            profile.ComputerMemoryBank = memoryBanks;
            profile.ComputerDisk = disk;
            return profile;
        }

        #endregion

        #region Disk Element to Form
        /// <summary>
        /// Builds one row per disk. Avail and Total must parse as doubles, or double.Parse throws
        /// and the exception leaves the method. For example, Total 500 and Avail 125 give Used
        /// "375.00 " with a trailing space, PercentUsed "75.00%" and PercentAvailable "25.00%".
        /// </summary>
        private static ComputerDisk SetComputerDisk(Computer computer, AssessmentData data)
        {
            ComputerDisk computerDisk = new ComputerDisk();
            
            List<ComputerDriver> drives = new List<ComputerDriver>();
            foreach (Disk disks in computer.Disks)
            {
                ComputerDriver computerDrivers = new ComputerDriver();
                double available = double.Parse(disks.Avail);
                double capacity = double.Parse(disks.Total);

                string model = "";
                string serial = "";
                string modelName = string.Empty;
                string serialNumber = string.Empty;
                // The drive letter is trimmed to match the stored row; model and serial number are
                // read from the first returned row only, and stay empty when the table is null or
                // has no rows.
                using (DataTable dt = data.GetPhysicalDiskRowFromDriveLetter(computer.Id, disks.Drive.Trim(), ref model, ref serial))
                {
                    if (dt != null)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            modelName = SQLiteDatabase.GetStringFromDataRow(row, "model");
                            serialNumber = SQLiteDatabase.GetStringFromDataRow(row, "serialNumber");
                            break;
                        }
                    }
                }
                // Capacity and Available are copied as the raw strings, while Used and the
                // percentages are derived from the parsed values.
                computerDrivers.DriveName = disks.Drive.Trim();
                computerDrivers.Model = modelName;
                computerDrivers.SerialNumber = serialNumber;
                computerDrivers.Capacity = disks.Total;
                computerDrivers.Used = string.Format("{0:0.00} ", capacity - available);
                computerDrivers.PercentUsed = String.Format("{0:0.00}", ((1 - (available / capacity)) * 100)) + "%";
                computerDrivers.Available = disks.Avail;
                computerDrivers.PercentAvailable = String.Format("{0:0.00}", ((available / capacity) * 100)) + "%";
                drives.Add(computerDrivers);
            }
            computerDisk.Drives = drives;
            return computerDisk;
        }
        #endregion

        #region Endpoint Security Element to Form
        /// <summary>
        /// GetEndpointSoftware fills the four lists through ref parameters, filtered by
        /// savedServices. Each list is then converted in the same way into SecurityDetail entries
        /// holding name, enabled state and up-to-date state.
        /// </summary>
        private static EndpointSecurity SetComputerEndpointSecurity(Computer computer, AssessmentData data, string[] savedServices)
        {
            EndpointSecurity endpoint = new EndpointSecurity();

            List<SecurityCenter> antiVirusList = new List<SecurityCenter>();
            List<SecurityCenter> antiSpywareList = new List<SecurityCenter>();
            List<SecurityCenter> firewallList = new List<SecurityCenter>();
            List<SecurityCenter> backupList = new List<SecurityCenter>();

            data.GetEndpointSoftware(computer.Id, ref antiVirusList, ref antiSpywareList, ref firewallList,
                ref backupList, savedServices);

            List<SecurityDetail> anti = new List<SecurityDetail>();
            foreach (SecurityCenter antiVirus in antiVirusList)
            {
                SecurityDetail security = new SecurityDetail();
                security.Name = antiVirus.Name;
                security.On = antiVirus.IsEnabled;
                security.Current = antiVirus.UpToDate;
                anti.Add(security);
            }

            List<SecurityDetail> anSpy = new List<SecurityDetail>();
            foreach (SecurityCenter spyware in antiSpywareList)
            {
                SecurityDetail security = new SecurityDetail();
                security.Name = spyware.Name;
                security.On = spyware.IsEnabled;
                security.Current = spyware.UpToDate;
                anSpy.Add(security);
            }

            List<SecurityDetail> secDeta = new List<SecurityDetail>();
            foreach (SecurityCenter firewall in firewallList)
            {
                SecurityDetail security = new SecurityDetail();
                security.Name = firewall.Name;
                security.On = firewall.IsEnabled;
                security.Current = firewall.UpToDate;
                secDeta.Add(security);
            }

            List<SecurityDetail> backUp = new List<SecurityDetail>();
            foreach (SecurityCenter backup in backupList)
            {
                SecurityDetail security = new SecurityDetail();
                security.Name = backup.Name;
                security.On = backup.IsEnabled;
                security.Current = backup.UpToDate;
                backUp.Add(security);
            }

            endpoint.AntiVirus = anti;
            endpoint.AntiSpyware = anSpy;
            endpoint.Firewall = secDeta;
            endpoint.BackUp = backUp;
            return endpoint;
        }
        #endregion

        #region Patch Element to Form

        /// <summary>
        /// Builds two issue lists, one from the MBSA output and one from the Windows Update summary
        /// for this computer. A null source leaves its list empty rather than null.
        /// </summary>
        private static PatchStatus SetComputerPatchStatus(Computer computer, AssessmentData data, List<Msba> mbsalist)
        {
            PatchStatus status = new PatchStatus();
            var mbsaOutput = data.GetMbsaUpdatesOutputForComputer(computer);
            // The shared mbsalist is passed so that the per-computer summary can be found in it.
            var wu = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer, mbsalist);
            List<PatchIssue> mbsScanResult = new List<PatchIssue>();
            List<PatchIssue> windowsUpdateResult = new List<PatchIssue>();
            if (mbsaOutput != null)
            {
                foreach (MbsaIssue issue in mbsaOutput.IssueList)
                {
                    PatchIssue patch = new PatchIssue();
                    patch.Score = issue.Score;
                    patch.Issue = issue.Issue;
                    patch.Assessment = issue.Result;
                    mbsScanResult.Add(patch);
                }
            }
            if (wu != null)
            {
                foreach (MbsaIssue issue in wu.IssueList)
                {
                    PatchIssue patch = new PatchIssue();
                    patch.Score = issue.Score;
                    patch.Issue = issue.Issue;
                    patch.Assessment = issue.Result;
                    windowsUpdateResult.Add(patch);
                }
            }
            status.MicrosoftBaselineSecurityAnalyzer = mbsScanResult;
            status.WindowsUpdates = windowsUpdateResult;
            return status;
        }
        #endregion

        #region License Key Element to Form

        /// <summary>
        /// One entry per stored product key. The license text is the serial, followed by the key in
        /// parentheses when the key is not empty: serial "ABC" with key "Office" gives "ABC
        /// (Office)".
        /// </summary>
        private static LicenseKeys SetComputerLicenseKeys(Computer computer, AssessmentData data)
        {
            LicenseKeys license = new LicenseKeys();
            List<ProductSerialKey> productKeys = data.GetProductSerialKeysForComputer(computer.Id);
            List<DetectedApps> apps = new List<DetectedApps>();
            foreach (ProductSerialKey productKey in productKeys)
            {
                DetectedApps app = new DetectedApps();
                string licenseKey = productKey.serial;
                if (productKey.key != "")
                    licenseKey = licenseKey + " (" + productKey.key + ")";
                app.ApplicationName = productKey.productName;
                app.LicenseKey = licenseKey;
                apps.Add(app);
            }
            license.Applications = apps;

            return license;
        }

        #endregion
    }
}
