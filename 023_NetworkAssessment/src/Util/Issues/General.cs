/*
 * Static checks that turn collected assessment data into report findings. The findings cover
 * endpoint protection gaps (antivirus, antispyware, backup), local password and lockout policy
 * values, stale or never-expiring accounts, the share of domain admins, screen locking, insecure
 * listening ports, and survey answers that disagree with scan results. The endpoint checks share
 * one path: build the service detection list, then for each computer id load its base details,
 * skip it when Include(data.runDate) is false, fetch the four SecurityCenter lists through
 * GetEndpointSoftware, and judge it only when its wmiWorks column reads true. The policy checks
 * rebuild a per-computer dictionary of PolicySettingRow lists from the password and lockout
 * policies, then match setting names in upper case. The survey checks only look at scan data once
 * a survey answer to one of the listed topics is yes, and most methods return display strings or
 * ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkDetectiveHelper;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Util.Issues
{
    /// <summary>
    /// Holds no fields and only static members, so each check reads its inputs afresh and the
    /// checks can be called in any order.
    /// </summary>
    public class General
    {
        /// <summary>Report name on the cover of the CMMC reports, as their siblings title them.</summary>
        public static string GetReportName() => "CMMC Assessment";

        /// <summary>
        /// Computers with no antivirus installed.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate AVs.</param>
        /// <param name="badComputerIds">List of computer ids to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiVirusNotInstalled(AssessmentData data, List<int> computerList, string[] savedServices, ref List<int> badComputerIds)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);
            List<string> antiVirusNotInstalledDetails = new List<string>();
            // Timestamped trace lines go to Issue.LogIssueOutput at the start and end of the whole
            // pass and around the two per-computer lookups, so a slow machine shows up in the log.
            // They do not change the result.
            Issue.LogIssueOutput("AntiVirusNotInstalled FUNCTION START " + DateTime.Now.ToString() + "\n");
            foreach (int i in computerList)
            {
                Issue.LogIssueOutput(i.ToString() + " COMPUTER ID of " + computerList.Count.ToString()+ " START GetComputerDetails " + DateTime.Now.ToString() + "\n");
                // Only the Base part of the computer is loaded. Name and Id are all the findings
                // use, and Include decides whether the machine counts for this run date.
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                Issue.LogIssueOutput(i.ToString() + " COMPUTER ID END GetComputerDetails " + DateTime.Now.ToString() + "\n");

                bool isIncluded = item.Include(data.runDate);

                // An excluded computer is skipped before any endpoint software is queried, so it
                // adds nothing to the findings or to badComputerIds.
                if (!isIncluded)
                {
                    continue;
                }

                // All four lists start empty for every computer and are filled through ref by
                // GetEndpointSoftware. Only avList is read here; the antispyware, firewall and
                // backup lists are there because the call needs all four.
                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                Issue.LogIssueOutput(i.ToString() + " COMPUTER ID START data.GetEndpointSoftware " + DateTime.Now.ToString() + "\n");
                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);
                Issue.LogIssueOutput(i.ToString() + " COMPUTER ID END data.GetEndpointSoftware " + DateTime.Now.ToString() + "\n");

                string wmi = "";
                // wmiWorks is read as text from the computer's row. If the lookup leaves wmi as
                // the empty string, the test below fails and the computer is not reported.
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // A computer is reported only when WMI collection worked and no antivirus was
                // found, so a machine whose data could not be gathered is not mistaken for one
                // with nothing installed. Example: wmiWorks "True" and an empty avList give one
                // entry, "Computer: name", a newline, then "IP Address: ip".
                if ((wmi.ToLower() == "true") && (avList.Count == 0))
                {
                    antiVirusNotInstalledDetails.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name));
                    // A null badComputerIds is tolerated; only the text findings are then
                    // produced.
                    if (badComputerIds != null)
                    {
                        badComputerIds.Add(item.Id);
                    }
                }
            }

            Issue.LogIssueOutput("AntiVirusNotInstalled FUNCTION END " + DateTime.Now.ToString() + "\n");
            // Holds one entry per reported computer, in the order of computerList; the list is
            // empty when every computer is excluded or covered.
            return antiVirusNotInstalledDetails;
        }

        /// <summary>
        /// A host with antivirus that is not enabled.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate AVs.</param>
        /// <param name="badComputerIds">List of computer ids to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiVirusNotEnabled(AssessmentData data, List<int> computerList, string[] savedServices, ref List<int> badComputerIds)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> antiVirusNotEnabledList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);
                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);
                // Computers with no antivirus at all fall outside this check and are left to
                // AntiVirusNotInstalled. This check needs at least one detected product.
                if ((wmi.ToLower() == "true") && (avList.Count > 0))
                {
                    // One product that is both enabled and up to date clears the computer, even if
                    // other products on it are switched off.
                    if (ComputerHasElementEnabledAndUpToDate(avList))
                    {
                        continue;
                    }

                    // A product detected outside the security center, meaning its from field is
                    // anything other than "sc", also clears the computer when it reports enabled.
                    if (ComputerHasNonSecurityCenterElementEnabled(avList))
                    {
                        continue;
                    }

                    // Each product whose IsEnabled reads "false" gives its own entry and its own
                    // id append. Example: two security center products, both disabled and neither
                    // current, give two entries and put the computer id twice in badComputerIds. A
                    // value that is neither "true" nor "false" is never reported.
                    foreach (var av in avList)
                    {
                        if (av.IsEnabled.ToLower() == "false")
                        {
                            antiVirusNotEnabledList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + av.Name);
                            if (badComputerIds != null)
                            {
                                badComputerIds.Add(item.Id);
                            }
                        }
                    }
                }
            }
            return antiVirusNotEnabledList;
        }

        /// <summary>
        /// A host with AV that is out of date
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate AVs.</param>
        /// <param name="badComputerIds">List of computer ids to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiVirusNotUpToDate(AssessmentData data, List<int> computerList, string[] savedServices, ref List<int> badComputerIds)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> antiVirusNotUpToDateDetails = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // As in the enabled check, a computer with no detected antivirus is not judged
                // here.
                if ((wmi.ToLower() == "true") && (avList.Count > 0))
                {
                    if (ComputerHasElementEnabledAndUpToDate(avList))
                    {
                        continue;
                    }

                    // Any product other than Windows Defender whose UpToDate reads "n/a" makes the
                    // whole computer skip this check, even when another product on it reports
                    // "false".
                    if (ComputerHasAtLeastOneElementNotDefenderAndUpdateStatusUnknown(avList))
                    {
                        continue;
                    }

                    // Example: Defender with UpToDate "false" plus a second product that is
                    // current but disabled. The first guard fails because nothing is both enabled
                    // and current, the second fails because nothing reads "n/a", and one entry is
                    // produced that names Defender.
                    foreach (var av in avList)
                    {
                        if (av.UpToDate.ToLower() == "false")
                        {
                            antiVirusNotUpToDateDetails.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + av.Name);
                            if (badComputerIds != null)
                            {
                                badComputerIds.Add(item.Id);
                            }
                        }
                    }
                }
            }

            return antiVirusNotUpToDateDetails;
        }

        /// <summary>
        /// Computer has at least one AV that is enabled and up to date.
        /// </summary>
        /// <param name="avListOrAsList"></param>
        /// <returns></returns>
        public static bool ComputerHasElementEnabledAndUpToDate(List<SecurityCenter> avListOrAsList)
        {
            // Both fields must read "true", ignoring case, on the same entry, so UpToDate and
            // IsEnabled must be non-null strings. An empty list returns false.
            foreach (var item in avListOrAsList)
            {
                if (item.UpToDate.ToLower() == "true" && item.IsEnabled.ToLower() == "true")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computer has at least one AV that isn't from the security center and is enabled.
        /// </summary>
        /// <param name="avListOrAsList"></param>
        /// <returns></returns>
        public static bool ComputerHasNonSecurityCenterElementEnabled(List<SecurityCenter> avListOrAsList)
        {
            foreach (var item in avListOrAsList)
            {
                // from is compared case-sensitively with "sc", so only that exact value counts as
                // the security center source. IsEnabled is compared without regard to case.
                if (!item.from.Equals("sc") && item.IsEnabled.ToLower() == "true")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// We have a computer with a few AV programs and at least one of which
        /// is windows defender and updated states NA. Since Windows Defender is
        /// usually disabled when another AV program is active, we'll ignore it. 
        /// </summary>
        /// <param name="avOrAsList"></param>
        /// <returns></returns>
        public static bool ComputerHasAtLeastOneElementNotDefenderAndUpdateStatusUnknown(List<SecurityCenter> avOrAsList)
        {
            foreach (var item in avOrAsList)
            {
                // Defender is recognised only by the exact name "windows defender" after lowering,
                // so a product with any other name counts as another vendor. An empty list returns
                // false.
                if (item.Name.ToLower() != "windows defender" && item.UpToDate.ToLower() == "n/a")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For computers in the computerList, are they missing antispyware.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate ASs.</param>
        /// <param name="badComputers">List of computer to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiSpywareNotInstalled(AssessmentData data, List<int> computerList, string[] savedServices, ref List<Computer> badComputers)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> antiSpywareNotInstalledList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // Same rule as AntiVirusNotInstalled, applied to asList: working WMI and no
                // antispyware product gives one entry.
                if ((wmi.ToLower() == "true") && (asList.Count == 0))
                {
                    antiSpywareNotInstalledList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name));
                    // badComputers receives the Computer object itself, not its id, and is used
                    // without a null check, so callers must pass an existing list.
                    badComputers.Add(item);
                }
            }

            return antiSpywareNotInstalledList;
        }

        /// <summary>
        /// Are the found anti-spyware software install but not turned on/active.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate ASs.</param>
        /// <param name="badComputers">List of computers to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiSpywareNotEnabled(AssessmentData data, List<int> computerList, string[] savedServices, ref List<Computer> badComputers)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> antiSpywareNotEnabledList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // Only computers with at least one antispyware product are judged. The two guards
                // below mirror AntiVirusNotEnabled, applied to asList.
                if ((wmi.ToLower() == "true") && (asList.Count > 0))
                {
                    if (ComputerHasElementEnabledAndUpToDate(asList))
                    {
                        continue;
                    }

                    if (ComputerHasNonSecurityCenterElementEnabled(asList))
                    {
                        continue;
                    }

                    foreach (var asItem in asList)
                    {
                        // Each antispyware entry whose IsEnabled reads "false" adds a finding and
                        // appends the same Computer again, so one machine can appear several times
                        // in badComputers.
                        if (asItem.IsEnabled.ToLower() == "false")
                        {
                            antiSpywareNotEnabledList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + asItem.Name);
                            badComputers.Add(item);
                        }
                    }
                }
            }

            return antiSpywareNotEnabledList;
        }

        /// <summary>
        /// Are the computers’ AntiSpyware respectively up to date?
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate ASs.</param>
        /// <param name="badComputers">List of computers to be updated.</param>
        /// <returns></returns>
        public static List<string> AntiSpywareNotUpToDate(AssessmentData data, List<int> computerList, string[] savedServices, ref List<Computer> badComputers)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> antiSpywareNotUpToDateList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                if ((wmi.ToLower() == "true") && (asList.Count > 0))
                {
                    if (ComputerHasElementEnabledAndUpToDate(asList))
                    {
                        continue;
                    }

                    // A non-Defender antispyware entry whose update state reads "n/a" excuses the
                    // computer, just as in the antivirus version.
                    if (ComputerHasAtLeastOneElementNotDefenderAndUpdateStatusUnknown(asList))
                    {
                        continue;
                    }

                    foreach (var asItem in asList)
                    {
                        // Only an exact "false", in any case, counts as out of date; every such
                        // entry is listed under its own name.
                        if (asItem.UpToDate.ToLower() == "false")
                        {
                            antiSpywareNotUpToDateList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + asItem.Name);
                            badComputers.Add(item);
                        }
                    }
                }
            }

            return antiSpywareNotUpToDateList;
        }

        /// <summary>
        /// Finds computers with working WMI and an empty backup list. badComputerIds is an ordinary
        /// optional parameter here, not ref, and ids are added to the caller's list in place when
        /// one is given.
        /// </summary>
        public static List<string> BackupNotInstalled(AssessmentData data, List<int> computerList, string[] savedServices, List<int> badComputerIds = null)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> backupNotInstalledDetails = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // ebList holds the backup products from GetEndpointSoftware. When it is empty on a
                // computer whose WMI worked, one entry is produced with the name and IPv4 address.
                if ((wmi.ToLower() == "true") && (ebList.Count == 0))
                {
                    backupNotInstalledDetails.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name));
                    if (badComputerIds != null)
                    {
                        badComputerIds.Add(item.Id);
                    }

                }
            }

            return backupNotInstalledDetails;
        }

        /// <summary>
        /// Lists backup products that report disabled, on computers whose WMI worked. No product is
        /// excused by another one being healthy.
        /// </summary>
        public static List<string> BackupNotEnabled(AssessmentData data, List<int> computerList, string[] savedServices, List<int> badComputerIds = null)
        {
            //Avast SecureLine's service isn't detected by Microsoft's Get-ItemProperty
            //Check to see if getSoftwareService returns the right value. If not do so by hand
            data.BuildDetectByServiceList(savedServices);

            List<string> backupNotEnabledList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                // Unlike the antivirus and antispyware checks, this one has no enabled-and-current
                // guard and no non-security-center guard, so a disabled backup product is reported
                // even when a second backup product is running.
                if ((wmi.ToLower() == "true") && ebList.Count > 0)
                {
                    // fw here walks ebList, the backup list, and each disabled entry adds a
                    // finding and an id.
                    foreach (var fw in ebList)
                    {
                        if (fw.IsEnabled.ToLower() == "false")
                        {
                            backupNotEnabledList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + fw.Name);
                            if (badComputerIds != null)
                            {
                                badComputerIds.Add(item.Id);
                            }
                        }
                    }
                }
            }

            return backupNotEnabledList;
        }


        /// <summary>
        /// Is their backup not up to date.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="computerList">The computers to assess.</param>
        /// <param name="savedServices">A list of services to help evaluate backups.</param>
        /// <param name="badComputerIds">List of computer ids to be updated.</param>
        /// <returns></returns>
        public static List<string> BackupNotUpToDate(AssessmentData data, List<int> computerList, string[] savedServices, List<int> badComputerIds = null)
        {
            // Unlike the other endpoint checks in this class, no BuildDetectByServiceList call
            // comes before the loop; savedServices reaches only GetEndpointSoftware.
            List<string> backupNotUpToDateList = new List<string>();
            foreach (int i in computerList)
            {
                Computer item = data.GetComputerDetails(i, AssessmentData.ComputerParts.Base);
                bool isIncluded = item.Include(data.runDate);

                if (!isIncluded)
                {
                    continue;
                }

                var avList = new List<SecurityCenter>();
                var asList = new List<SecurityCenter>();
                var fwList = new List<SecurityCenter>();
                var ebList = new List<SecurityCenter>();

                // Antivirus
                // Antispyware
                // Firewall
                // Backup
                data.GetEndpointSoftware(i, ref avList, ref asList, ref fwList, ref ebList, savedServices);

                string wmi = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + i.ToString(), ref wmi);

                if ((wmi.ToLower() == "true") && ebList.Count > 0)
                {
                    foreach (var backup in ebList)
                    {
                        // Only "false", in any case, is reported. "n/a" and other values are
                        // passed over, and no entry is excused by a sibling product that is
                        // current.
                        if (backup.UpToDate.ToLower() == "false")
                        {
                            backupNotUpToDateList.Add("Computer: " + item.Name + Environment.NewLine + "IP Address: " + data.GetV4IpFromComputer(item.Name) + Environment.NewLine + "Security Center: " + backup.Name);
                            if (badComputerIds != null)
                            {
                                badComputerIds.Add(item.Id);
                            }
                        }
                    }
                }
            }

            return backupNotUpToDateList;
        }

        /// <summary>
        /// We don’t want the password settings to vary, so 100 means uniformity in the implementation:
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static bool InconsistentPassword(SecurityAssessment sa)
        {
            bool isInconsistentPassword = false;

            // GetPolicyConsistency maps policy names to a uniformity score. The Dictionary indexer
            // below throws KeyNotFoundException when "Password Policy" is absent.
            Dictionary<string, int> policyConsistency = sa.GetPolicyConsistency();
            int passwordPolicy = policyConsistency["Password Policy"];

            // Any score other than exactly 100 counts as inconsistent. Example: 80 returns true,
            // and 100 returns false.
            if (passwordPolicy != 100)
            {
                isInconsistentPassword = true;
            }

            return isInconsistentPassword;
        }

        /// <summary>
        /// Find and list any useers who have not logged in for 30 or more days.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<string> UserNotLoggedIn30Days(AssessmentData data)
        {
            List<string> results = new List<string>();
            // The cutoff is measured back from the assessment's run date, not from the current
            // clock, so reruns over the same data give the same list.
            DateTime oldestDate = data.runDate.AddDays(-30);
            // The cutoff is built as year-month-day joined by hyphens, with month and day padded
            // to two digits (a month of 3 becomes "03"), so it can be compared as text with the
            // stored logon values.
            string oldestDateString = string.Empty + oldestDate.Year + "-" + oldestDate.Month.ToString().PadLeft(2, '0') + "-" + oldestDate.Day.ToString().PadLeft(2, '0');

            // The subquery collects users seen after the cutoff by either logon column, plus
            // accounts whose access is 'disabled'. Every other user is returned, including one
            // whose logon columns are both null, because a null comparison never places the row in
            // the subquery.
            string replacement = "id not in ( select id from  users where lastLogon > '" + oldestDateString + "' or lastLogonTimestamp > '" + oldestDateString + "' or access='disabled')";
            string sql = "select * from users where " + replacement;
            DataTable users = new DataTable();
            // The query fills the DataTable through ref. Each row gives its name and displayname
            // columns.
            data.db.GetDataTable(sql, ref users);
            foreach (DataRow userRow in users.Rows)
            {
                var username = SQLiteDatabase.GetStringFromDataRow(userRow, "name");
                var displayName = SQLiteDatabase.GetStringFromDataRow(userRow, "displayname");

                // Names that NdHelper.IsSystemUser accepts are left out, so built-in service
                // accounts do not appear.
                if (NdHelper.IsSystemUser(username, string.Empty))
                {
                    continue;
                }

                // Each entry has the form "name \ displayname", with spaces around the backslash.
                results.Add(username + " \\ " + displayName);
            }
            return results;
        }

        /// <summary>
        /// Find and list any useers who have not logged in for 90 or more days.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static List<string> UserNotLoggedIn90Days(AssessmentData data)
        {
            List<string> results = new List<string>();
            // Same query and filtering as the 30-day check; only the cutoff moves, to 90 days
            // before data.runDate.
            DateTime oldestDate = data.runDate.AddDays(-90);
            string oldestDateString = string.Empty + oldestDate.Year + "-" + oldestDate.Month.ToString().PadLeft(2, '0') + "-" + oldestDate.Day.ToString().PadLeft(2, '0');

            string replacement = "id not in ( select id from  users where lastLogon > '" + oldestDateString + "' or lastLogonTimestamp > '" + oldestDateString + "' or access='disabled')";
            string sql = "select * from users where " + replacement;
            DataTable users = new DataTable();
            data.db.GetDataTable(sql, ref users);
            foreach (DataRow userRow in users.Rows)
            {
                var username = SQLiteDatabase.GetStringFromDataRow(userRow, "name");
                var displayName = SQLiteDatabase.GetStringFromDataRow(userRow, "displayname");
                if (NdHelper.IsSystemUser(username, string.Empty))
                {
                    continue;
                }

                results.Add(username + " \\ " + displayName);
            }
            return results;
        }

        /// <summary>
        /// This issue flags users where the password expires property is set to false.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="skipList"></param>
        /// <returns></returns>
        public static List<string> PasswordSetToNeverExpire(AssessmentData data, List<int> skipList)
        {
            var PwdSetToNeverExpireDetails = new List<string>();
            // Walks every domain from GetDomains and only the users that GetEnabledUsersForDomain
            // returns for it, so disabled accounts are not considered.
            foreach (var domain in data.GetDomains())
            {
                string domainName = domain.name;
                foreach (var user in data.GetEnabledUsersForDomain(domain.id))
                {
                    // Users whose Id appears in skipList are excluded before their password flag
                    // is read.
                    if (skipList.Contains(user.Id))
                    {
                        continue;
                    }

                    // Only a PwdExpires of "FALSE", in any case, is flagged. "TRUE", "N/A" and
                    // other values are not.
                    if (user.PwdExpires.ToUpper() == "FALSE")
                    {
                        PwdSetToNeverExpireDetails.Add("Domain: " + domainName + Environment.NewLine + "Username: " + user.UserName + Environment.NewLine + "Displayname: " + user.DisplayName);
                    }
                }
            }
            return PwdSetToNeverExpireDetails;
        }

        /// <summary>
        /// This issue flags users where the password expires property is set to false.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="renameNoDomainToOther"></param>
        /// <returns></returns>
        public static List<User> GetAdAccountsWithNoPasswordExpiration(AssessmentData data, bool renameNoDomainToOther)
        {
            List<User> userList = new List<User>();
            // Records whether any password settings exist at all. Without them, no user whose
            // password does expire is ever added below.
            bool maxPwdAgeSet = data.GetPasswordSettingsCount() > 0;
            foreach (var domain in data.domains)
            {
                // For each domain, users whose passwords do expire are also reported when password
                // settings exist and the domain's maxPwdAge is below TimeSpan.Zero.
                bool maxPwdAgeOver180 = maxPwdAgeSet && (domain.maxPwdAge < TimeSpan.Zero);
                string domainName = data.GetDomainName(domain.id.ToString(), renameNoDomainToOther);
                List<User> enabledUsers = new List<User>();
                List<User> disabledUsers = new List<User>();
                // Both the enabled and disabled lists are filled for the run date, and then
                // merged.
                data.GetSortedUsersForDomain(domain.id, ref enabledUsers, ref disabledUsers, data.runDate, false);

                // After the union, machine accounts (names ending in "$") are dropped, only users
                // whose Enabled reads "enabled" are kept, and users whose PwdExpires is "N/A" are
                // removed.
                var users = enabledUsers.Union(disabledUsers).Where(u => !u.UserName.EndsWith("$")).Where(u => (u.Enabled.EqualsIgnoreCase("enabled"))).Where(u => !u.PwdExpires.EqualsIgnoreCase("N/A"));
                foreach (User user in users)
                {
                    user.UserName = domainName + @"\" + user.UserName;
                    // Example: when maxPwdAgeOver180 is false, a user with PwdExpires "true" is
                    // skipped, while one with "false" is added by the else branch below.
                    if (user.PwdExpires != null && user.PwdExpires.EqualsIgnoreCase("true"))
                    {
                        if (maxPwdAgeOver180)
                        {
                            userList.Add(user);
                        }
                    }
                    else
                    {
                        // Every user whose PwdExpires is not "true" reaches this branch and is
                        // always included, whatever the domain settings are.
                        userList.Add(user);
                    }
                }
            }
            return userList;
        }

        /// <summary>
        /// Is policy for enforcing password history not defined?
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> EnforcePasswordHistory(SecurityAssessment sa)
        {
            List<string> enforcePasswordHistory = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                // A fresh dictionary for each computer keeps one machine's settings from leaking
                // into the next. Both policy calls add to the same map.
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        // Setting names are matched in upper case. Keys for other settings are
                        // skipped, and so are their rows.
                        if (key.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // Only the literal text "NOT DEFINED", in any case, is flagged. A
                            // computer name is added once for each matching row.
                            if (moreInfo.setting.ToUpper() == "NOT DEFINED")
                            {
                                enforcePasswordHistory.Add(csa.computerName);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }

            return enforcePasswordHistory;
        }

        /// <summary>
        /// Password History
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> PasswordHistory(SecurityAssessment sa, int maxHistory)
        {
            List<string> passwordHistory = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "ENFORCE PASSWORD HISTORY")
                        {
                            // The setting's first space-separated token is taken as the count.
                            // Example: with the text "24 passwords remembered" and maxHistory 24,
                            // the value is 24, 24 < 24 is false, and the computer is not listed,
                            // while "10 passwords remembered" is listed.
                            string[] setting = moreInfo.setting.Split(' ');
                            if (setting.Length > 0)
                            {
                                try
                                {
                                    // A first token that is not a number, such as "None", makes
                                    // Convert throw. The catch below then drops only that row.
                                    int passwordAge = Convert.ToInt32(setting[0]);
                                    if (passwordAge < maxHistory)
                                    {
                                        passwordHistory.Add(csa.computerName);
                                    }
                                }
                                catch
                                {
                                    // Don't worry if somehow there is a parsing error. Just ignore
                                    // that computer and continue
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }

            return passwordHistory;
        }

        /// <summary>
        /// Minimum password length
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> MinimunPasswordLength(SecurityAssessment sa, int maxLenght)
        {
            List<string> minimumLength = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {

                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "MINIMUM PASSWORD LENGTH")
                        {
                            string[] setting = moreInfo.setting.Split(' ');
                            if (setting.Length > 0)
                            {
                                try
                                {
                                    // Example: "8 characters" parses to 8. With maxLenght 12, 8 <
                                    // 12, so the computer is listed; a setting of "14 characters"
                                    // is not.
                                    int minLength = Convert.ToInt32(setting[0]);
                                    if (minLength < maxLenght)
                                    {
                                        minimumLength.Add(csa.computerName);
                                    }
                                }
                                catch
                                {
                                    // Don't worry if somehow there is a parsing error. Just ignore
                                    // that computer and continue
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }

            return minimumLength;

        }

        /// <summary>
        /// Maximum password age
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> MaximunPasswordAge(SecurityAssessment sa, int maxNumber)
        {
            List<string> maximumLength = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "MAXIMUM PASSWORD AGE")
                        {
                            string[] setting = moreInfo.setting.Split(' ');
                            if (setting.Length > 0)
                            {
                                try
                                {
                                    int maxPasswordAge = Convert.ToInt32(setting[0]);
                                    // A value above maxNumber is flagged, and so is 0. Example
                                    // with maxNumber 60: "90 days" and "0" are listed, while "42
                                    // days" is not. A value that does not parse is skipped.
                                    if ((maxPasswordAge > (maxNumber) || (maxPasswordAge == 0)))
                                    {
                                        maximumLength.Add(csa.computerName);
                                    }
                                }
                                catch
                                {
                                    // Don't worry if somehow there is a parsing error. Just ignore
                                    // that computer and continue
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return maximumLength;
        }

        /// <summary>
        /// Password complexity
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> PasswordComplexity(SecurityAssessment sa)
        {
            List<string> passwordComplexity = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                        {
                            // Only the text "DISABLED", in any case, is flagged; "Enabled" or any
                            // other wording passes.
                            if (moreInfo.setting.ToUpper() == "DISABLED")
                            {
                                passwordComplexity.Add(csa.computerName);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return passwordComplexity;
        }

        /// <summary>
        /// Account lockout disabled
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> AccountLockoutDisabled(SecurityAssessment sa)
        {
            List<string> accountLockoutDisabled = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        // Any of the three lockout settings can flag the computer. The
                        // non-short-circuit | just evaluates all three comparisons.
                        if ((key.ToUpper() == "ACCOUNT LOCKOUT DURATION" | key.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD" | key.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER"))
                        {
                            if ((moreInfo.setting.ToUpper() == "DISABLED" || moreInfo.setting.ToUpper() == "NOT APPLICABLE"))
                            {
                                // The Contains test keeps one entry per computer, even when all
                                // three settings read disabled.
                                if (!accountLockoutDisabled.Contains(csa.computerName))
                                {
                                    accountLockoutDisabled.Add(csa.computerName);
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return accountLockoutDisabled;
        }

        /// <summary>
        /// Account lockout duration is unset or more than maxTime minutes.
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> AccountLockoutDuration(SecurityAssessment sa, int maxTime)
        {
            List<string> duration = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "ACCOUNT LOCKOUT DURATION")
                        {
                            string[] setting = moreInfo.setting.Split(' ');
                            // durVal starts at 0, and a first token that does not parse leaves it
                            // there. Text such as "Not Applicable" therefore falls into the unset
                            // case below.
                            int durVal = 0;

                            if (setting.Length > 0)
                            {
                                try
                                {
                                    durVal = Convert.ToInt32(setting[0]);
                                }
                                catch
                                {
                                    // ignore
                                }
                                // Example with maxTime 15: "30 minutes" gives 30, which is over
                                // 15, and "Not Applicable" gives 0; both are listed. "10 minutes"
                                // is not.
                                try
                                {
                                    //Account lockout is unset or more than maxTime minutes.
                                    if ((durVal > maxTime) ||  durVal == 0)
                                    {
                                        duration.Add(csa.computerName);
                                    }
                                }
                                catch
                                {
                                    // Don't worry if somehow there is a parsing error. Just ignore
                                    // that computer and continue
                                }
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return duration;
        }

        /// <summary>
        /// Account lockout policy threshold disabled, not applicable or 0.
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> AccountLockoutThreshold(SecurityAssessment sa)
        {
            List<string> threshold = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "ACCOUNT LOCKOUT THRESHOLD")
                        {
                            // The text "DISABLED" or "NOT APPLICABLE" is matched in any case. The
                            // number must be exactly "0", so text after the zero does not match.
                            if ((moreInfo.setting.ToUpper() == "DISABLED" || moreInfo.setting.ToUpper() == "NOT APPLICABLE") || moreInfo.setting=="0")
                            {
                                threshold.Add(csa.computerName);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return threshold;
        }

        /// <summary>
        /// Reset account lockout counter is disabled, not applicable or 0.
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> ResetLockoutCounter(SecurityAssessment sa)
        {
            List<string> lockout = new List<string>();
            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                Dictionary<string, List<PolicySettingRow>> policySettings = new Dictionary<string, List<PolicySettingRow>>();
                sa.GetPolicySettingRows(csa.computerName, csa.passwordPolicy, ref policySettings);
                sa.GetPolicySettingRows(csa.computerName, csa.accountLockoutPolicy, ref policySettings);
                foreach (string key in policySettings.Keys)
                {
                    List<PolicySettingRow> psNameValues = policySettings[key];
                    foreach (PolicySettingRow moreInfo in psNameValues)
                    {
                        if (key.ToUpper() == "RESET ACCOUNT LOCKOUT COUNTER AFTER")
                        {
                            // Same matching rule as the threshold check, applied to the reset
                            // counter setting.
                            if (moreInfo.setting.ToUpper() == "DISABLED" || moreInfo.setting.ToUpper() == "NOT APPLICABLE" || moreInfo.setting=="0")
                            {
                                lockout.Add(csa.computerName);
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                }
            }
            return lockout;
        }

        /// <summary>
        /// Get computers with screen lockout turned off
        /// </summary>
        /// <param name="sa"></param>
        /// <returns></returns>
        public static List<string> GetComputerWithScreenLockoutTurnedOff(SecurityAssessment sa)
        {
            List<string> computersWithScreenLockoutTurnedOff = new List<string>();
            List<ComputerSecurityAssessment> lockouts = new List<ComputerSecurityAssessment>();

            foreach (ComputerSecurityAssessment csa in sa.ComputerList)
            {
                // Only computers that have a screensaver and report it as not secure are
                // collected. A computer with no screensaver is not listed here.
                if (csa.screensaver)
                {
                    if (!csa.isScreenSaverSecure)
                    {
                        lockouts.Add(csa);
                    }
                }
            }

            if (lockouts.Count > 0)
            {
                foreach (ComputerSecurityAssessment csa in lockouts)
                {
                    // Each entry joins the computer name, its ipAddresses value and its os with
                    // backslashes.
                    string s = csa.computerName + "\\" + csa.ipAddresses + "\\" + csa.os;
                    computersWithScreenLockoutTurnedOff.Add(s);
                }
            }

            return computersWithScreenLockoutTurnedOff;
        }

        /// <summary>
        /// An organizations numer of domain admins.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="countOfAdmins"></param>
        /// <param name="percentageOfNetwork"></param>
        /// <param name="returnFormatMode">0 = (domain)\(displayname), 1 = (domain) / (displayname), other = (displayname)</param>
        /// <returns></returns>
        public static List<string> TooManyDomainAdmins(AssessmentData data, int countOfAdmins, int percentageOfNetwork, int returnFormatMode = 0)
        {
            List<string> result = new List<string>();
            int numberOfDomainAdmins = 0;
            int numberOfUsers = 0;

            // Counts every users row with an id of 0 or more, across all domains. This count is
            // the denominator of the percentage below.
            data.db.GetCountFromTable("users", "id >= 0 ", ref numberOfUsers);

            // Tuple has value equality, so the same member in the same domain is counted once,
            // even when it sits in several matching groups.
            HashSet<Tuple<int, string>> allDomainAdmins = new HashSet<Tuple<int, string>>();
            foreach (var domain in data.domains)
            {
                // Any group whose lower-cased name contains "domain admin" counts, so names that
                // extend that phrase match as well.
                IEnumerable<CachedGroup> groups = data.GetGroupsAndMembersTooManyAdminsIssue(domain.id).Where(g => g.name.ToLower().Contains("domain admin"));
                foreach (CachedGroup group in groups)
                {
                    foreach (string member in group.memberList)
                    {
                        allDomainAdmins.Add(new Tuple<int, string>(domain.id, member));
                    }
                }
            }
            numberOfDomainAdmins = allDomainAdmins.Count();

            // The percentage test only runs once the user count exceeds countOfAdmins. At or below
            // it, the result stays empty.
            if (numberOfUsers > countOfAdmins)
            {
                try
                {
                    if (numberOfUsers > 0 && numberOfDomainAdmins > 0)
                    {
                        // Example: 8 admins among 200 users gives 8 / 200 × 100 = 4. With
                        // percentageOfNetwork 3, 4 > 3 and every admin is listed; with 5, none
                        // are.
                        decimal percentage = (Convert.ToDecimal(numberOfDomainAdmins) / Convert.ToDecimal(numberOfUsers)) * 100;
                        if (percentage > percentageOfNetwork)
                        {
                            List<string> admins = new List<string>();
                            foreach (Tuple<int, string> admin in allDomainAdmins)
                            {
                                string fullName = admin.Item2;
                                string domainName = "";
                                //Apostrophe cause SQLite to error out so escape it for the query
                                string escapedName = fullName;
                                // A display name is put into the SQL string literal, so each
                                // apostrophe is doubled, the way SQLite escapes a quote inside a
                                // literal.
                                if (escapedName.Contains("'"))
                                {
                                    escapedName = fullName.Replace("'", "''");
                                }
                                // The users.name value for the matching display name and domain is
                                // stored in domainName. It stays empty when no row matches.
                                data.db.GetStringFromDatabase("users", "name", string.Format("displayname = '{0}' AND domainID = {1}", escapedName, admin.Item1), ref domainName);

                                // Format mode 0 gives "domainName\fullName", mode 1 gives
                                // "domainName / fullName", and any other mode gives the display
                                // name alone.
                                string output = fullName;
                                //(domain)\(displayname)
                                if (returnFormatMode == 0)
                                {
                                    output = domainName + "\\" + fullName;
                                }
                                //(domain) / (displayname)
                                else if (returnFormatMode == 1)
                                {
                                    output = domainName + " / " + fullName;
                                }
                                result.Add(output);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the domains table has no rows at all, and false otherwise.
        /// </summary>
        public static bool isWorkgroup(AssessmentData data)
        {
            bool anyComputersMissingAntiSpyware = false;
            int numberDomains = 0;
            data.db.GetCountFromTable("domains", "", ref numberDomains);
            if (numberDomains == 0)
            {
                anyComputersMissingAntiSpyware = true;
            }
            return anyComputersMissingAntiSpyware;
        }

        /// <summary>
        /// Where the survey claims terminated users are handled, list the users marked as former employees in the user review.
        /// </summary>
        /// <param name="surveys"></param>
        /// <returns></returns>
        public static List<string> CLVerifiedIncorrectTerminatedUsersFound(List<Survey.Model.Survey> surveys)
        {
            // Both survey lookups take the first survey with the given title. The topic reads that
            // follow are inside the try, so any exception they raise is logged through
            // ReportLogger, and the users found so far are still sorted and returned.
            Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
            Survey.Model.Survey uvq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET).FirstOrDefault();
            List<string> users = new List<string>();
            try
            {
                Survey.Model.Topic combined_email_inactive_users_disabled = clq.GetTopicWithId("CLQ-040").FirstOrDefault();
                Survey.Model.Topic user_group_change_controls_change = clq.GetTopicWithId("CLQ-041").FirstOrDefault();
                Survey.Model.Topic identify_terminated_users_are_removed = clq.GetTopicWithId("CLQ-042").FirstOrDefault();
                // A topic counts as yes only when it exists and its Response is "yes", ignoring
                // case. A missing topic reads as no.
                bool bcombined_email_inactive_users_disabled = combined_email_inactive_users_disabled != null && combined_email_inactive_users_disabled.Response.ToLower() == "yes";
                bool buser_group_change_controls_change = user_group_change_controls_change != null && user_group_change_controls_change.Response.ToLower() == "yes";
                bool bidentify_terminated_users_are_removeds = identify_terminated_users_are_removed != null && identify_terminated_users_are_removed.Response.ToLower() == "yes";

                // Any one of the three yes answers starts the scan of the user review tables. With
                // none, the result is empty.
                if (bcombined_email_inactive_users_disabled || buser_group_change_controls_change || bidentify_terminated_users_are_removeds)
                {
                    List<Survey.Model.Topic> tables = uvq.GetTopicsWithStyle(Survey.Util.SurveyHelper.TopicStyle.Table);
                    foreach (var table in tables)
                    {
                        if (table.Table != null && table.Table.Rows != null)
                        {
                            foreach (InformTableRow row in table.Table.Rows)
                            {
                                // A row needs at least five cells. Cell 4 holds the user type and
                                // cell 0 the user, and a type of "FORMER EMPLOYEE", in any case,
                                // lists the user.
                                if (row.Cells != null && row.Cells.Count > 4)
                                {
                                    string type = row.Cells[4].Value.ToString();
                                    if (!string.IsNullOrEmpty(type) && type.ToUpper() == "FORMER EMPLOYEE")
                                    {
                                        string user = row.Cells[0].Value.ToString();
                                        // Duplicates across rows and tables are removed with an
                                        // exact, case-sensitive match.
                                        if (!users.Contains(user))
                                        {
                                            users.Add(user);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            // Sorting runs even after a logged exception, so callers always get an ordered list.
            users.Sort();
            return users;
        }

        /// <summary>
        /// Lists computers with critical patch findings more than 30 days old, but only when the
        /// survey says patching is handled.
        /// </summary>
        public static List<string> CLVerifiedIncorrectTimelyPatches(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
            List<string> computer = new List<string>();
            try
            {
                Survey.Model.Topic echidna_isGood = clq.GetTopicWithId("CLQ-076").FirstOrDefault();
                Survey.Model.Topic patching_process = clq.GetTopicWithId("CLQ-062").FirstOrDefault();
                Survey.Model.Topic timeliness_of_patches = clq.GetTopicWithId("CLQ-064").FirstOrDefault();

                bool becham_isGood = echidna_isGood != null && echidna_isGood.Response.ToLower() == "yes";
                bool bpatching_process = patching_process != null && patching_process.Response.ToLower() == "yes";
                bool btimeliness_of_patches = timeliness_of_patches != null && timeliness_of_patches.Response.ToLower() == "yes";

                // The patch summary is fetched with -1 before the answers are checked, so it is
                // loaded even when no answer is yes.
                var patches = ad.GetMbsaPatchSummaryFromWindowsUpdates(-1);
                if (becham_isGood || bpatching_process || btimeliness_of_patches)
                {
                    foreach (var p in patches)
                    {
                        foreach (var issue in p.IssueList)
                        {
                            // An issue counts when its Score contains "critical" but not
                            // "non-critical", its PublishDate is set (above DateTime.MinValue),
                            // and it was published more than 30 days before runDate. Example: an
                            // issue published 45 days before the run gives PublishDate + 30, which
                            // is 15 days before the run, so it counts.
                            bool b = (issue.Score != null && issue.Score.ToLower().Contains("critical") && !issue.Score.ToLower().Contains("non-critical") &&
                               (issue.PublishDate > DateTime.MinValue) && (issue.PublishDate.AddDays(30) < ad.runDate));

                            // Computer names are kept unique with a case-insensitive comparison
                            // under the current culture.
                            if (b && !computer.Contains(p.Computer, StringComparer.CurrentCultureIgnoreCase))
                            {
                                computer.Add(p.Computer);
                            }
                        }
                    }
                    computer.Sort();
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return computer;
        }

        /// <summary>
        /// Returns endpoint ids from the antivirus verification worksheet whose status is anything
        /// but verified present. The check runs only when one of six survey topics is answered yes.
        /// </summary>
        public static List<int> CLVerifiedIncorrectUpdatedAV(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            List<int> computerids = new List<int>();
            try
            {
                Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
                Survey.Model.Survey av = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET).FirstOrDefault();

                Survey.Model.Topic expected_vendor_solution = clq.GetTopicWithId("CLQ-045").FirstOrDefault();
                Survey.Model.Topic updates_present = clq.GetTopicWithId("CLQ-059").FirstOrDefault();
                Survey.Model.Topic updates_current = clq.GetTopicWithId("CLQ-060").FirstOrDefault();
                Survey.Model.Topic echidna_isGood = clq.GetTopicWithId("CLQ-076").FirstOrDefault();
                Survey.Model.Topic av_ep_protection = clq.GetTopicWithId("CLQ-058").FirstOrDefault();
                Survey.Model.Topic av_ep_inventory = clq.GetTopicWithId("CLQ-044").FirstOrDefault();

                bool bexpected_vendor_solution = expected_vendor_solution != null && expected_vendor_solution.Response.ToLower() == "yes";
                bool bupdates_present = updates_present != null && updates_present.Response.ToLower() == "yes";
                bool bupdates_current = updates_current != null && updates_current.Response.ToLower() == "yes";
                bool becham_isGood = echidna_isGood != null && echidna_isGood.Response.ToLower() == "yes";

                bool bav_ep_protection = av_ep_protection != null && av_ep_protection.Response.ToLower() == "yes";
                bool bav_ep_inventory = av_ep_inventory != null && av_ep_inventory.Response.ToLower() == "yes";

                // Any single yes among the six topics is enough to check the worksheet tables.
                if (bexpected_vendor_solution || bupdates_present || bupdates_current || becham_isGood || bav_ep_protection || bav_ep_inventory)
                {
                    List<Survey.Model.Topic> tables = av.GetTopicsWithStyle(Survey.Util.SurveyHelper.TopicStyle.Table);
                    foreach (var table in tables)
                    {
                        if (table.Table != null && table.Table.Rows != null)
                        {
                            foreach (InformTableRow row in table.Table.Rows)
                            {
                                int endpoint_id = -1;
                                // The first tag on a row is taken as the endpoint id. A row with
                                // no tags keeps -1 and is never added, and a tag that does not
                                // convert throws, which the outer catch logs, ending the whole
                                // scan.
                                if (row.Tags != null && row.Tags.Count > 0)
                                {
                                    endpoint_id = Convert.ToInt32(row.Tags[0]);
                                }

                                if (row.Cells != null && row.Cells.Count > 4)
                                {
                                    string status = row.Cells[4].Value.ToString();
                                    // Status is cell 4. An empty status is ignored, and any other
                                    // text except "VERIFIED PRESENT" (in any case) flags the
                                    // endpoint, which is added once.
                                    if (!string.IsNullOrEmpty(status) && (status.ToUpper() != "VERIFIED PRESENT"))
                                    {
                                        if (endpoint_id >= 0 && !computerids.Contains(endpoint_id))
                                        {
                                            computerids.Add(endpoint_id);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return computerids;
        }

        /// <summary>
        /// Same worksheet scan as CLVerifiedIncorrectUpdatedAV, gated on only two topics, CLQ-076
        /// and CLQ-058.
        /// </summary>
        public static List<int> CLVerifiedIncorrectAVNotFound(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            List<int> computerids = new List<int>();
            try
            {
                Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
                Survey.Model.Survey av = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET).FirstOrDefault();

                Survey.Model.Topic echidna_isGood = clq.GetTopicWithId("CLQ-076").FirstOrDefault();
                Survey.Model.Topic av_ep_protection = clq.GetTopicWithId("CLQ-058").FirstOrDefault();

                bool becham_isGood = echidna_isGood != null && echidna_isGood.Response.ToLower() == "yes";
                bool bav_ep_protection = av_ep_protection != null && av_ep_protection.Response.ToLower() == "yes";

                if (becham_isGood || bav_ep_protection)
                {
                    List<Survey.Model.Topic> tables = av.GetTopicsWithStyle(Survey.Util.SurveyHelper.TopicStyle.Table);
                    foreach (var table in tables)
                    {
                        if (table.Table != null && table.Table.Rows != null)
                        {
                            foreach (InformTableRow row in table.Table.Rows)
                            {
                                int endpoint_id = -1;
                                if (row.Tags != null && row.Tags.Count > 0)
                                {
                                    endpoint_id = Convert.ToInt32(row.Tags[0]);
                                }

                                if (row.Cells != null && row.Cells.Count > 4)
                                {
                                    string status = row.Cells[4].Value.ToString();
                                    if (!string.IsNullOrEmpty(status) && (status.ToUpper() != "VERIFIED PRESENT"))
                                    {
                                        if (endpoint_id >= 0 && !computerids.Contains(endpoint_id))
                                        {
                                            computerids.Add(endpoint_id);
                                        }
                                        // The break leaves the current table's row loop after the
                                        // first row whose status is not verified present, whether
                                        // or not that row had a usable id. Each table therefore
                                        // adds at most one id.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return computerids;
        }

        /// <summary>
        /// When CLQ-061 is answered yes, lists every computer that GetUnsupportedOsComputers
        /// returns, described with its OS version.
        /// </summary>
        public static List<string> CLVerifiedIncorrectUnsupportedOS(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            List<string> computers = new List<string>();
            try
            {
                Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
                Survey.Model.Topic unsupported_operating_systems = clq.GetTopicWithId("CLQ-061").FirstOrDefault();
                bool bunsupported_operating_systems = unsupported_operating_systems != null && unsupported_operating_systems.Response.ToLower() == "yes";
                if (bunsupported_operating_systems)
                {
                    List<Computer> compts = ad.GetUnsupportedOsComputers();
                    foreach (var c in compts)
                    {
                        // Each computer is turned into its descriptive string first. The
                        // case-insensitive Contains then removes duplicate strings rather than
                        // duplicate ids.
                        string s = Issue.GetComputerExtraInformationStringWithOsVersion(ad, c.Id);
                        if (!computers.Contains(s, StringComparer.CurrentCultureIgnoreCase))
                        {
                            computers.Add(s);
                        }
                    }
                    computers.Sort();
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log(e);
            }
            return computers;
        }

        /// <summary>
        /// When CLQ-075 is answered yes, lists the hosts whose default-password test failed, as
        /// "hostname \ ip".
        /// </summary>
        public static List<string> CLVerifiedIncorrectDefaultSettingsChange(List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            List<string> computers = new List<string>();
            try
            {
                Survey.Model.Survey clq = surveys.GetSurveysWithTitle(Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET).FirstOrDefault();
                Survey.Model.Topic known_password_attack = clq.GetTopicWithId("CLQ-075").FirstOrDefault();
                bool bknown_password_attack = known_password_attack != null && known_password_attack.Response.ToLower() == "yes";
                if (bknown_password_attack)
                {
                    // The join gives one row for each failed test, so a host with several failed
                    // tests appears several times.
                    string sql = "select scanRecords.id, scanRecords.ip, scanRecords.hostname from scanRecords join defaultPwdTests on ( scanRecords.id = defaultPwdTests.scanRecordId) where defaultPwdTests.result = 'failed' ";
                    System.Data.DataTable items = new System.Data.DataTable();
                    ad.db.GetDataTable(sql, ref items);
                    foreach (System.Data.DataRow row in items.Rows)
                    {
                        var ip = SQLite.Data.SqliteHelper.GetStringFromDataRow(row, "ip");
                        var hostname = SQLite.Data.SqliteHelper.GetStringFromDataRow(row, "hostname");
                        // A hostname containing two consecutive NUL characters is blanked, so the
                        // entry begins directly with " \ ".
                        if(hostname.Contains("\0\0"))
                        {
                            hostname = string.Empty;
                        }
                        computers.Add(hostname + " \\ " + ip);
                    }
                }
            }
            catch(Exception)
            {

            }
            // The catch block is empty, so any exception returns the entries gathered so far,
            // without logging.
            return computers;
        }

        /// <summary>
        /// Builds one message naming each missing input. It returns the empty string when all four
        /// are present.
        /// </summary>
        public static string GetMissingSurveyAdSaOvbErrorMsg(List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            string msg = "";

            bool missingsurvey = false;
            // A null surveys list and an empty one are treated alike; each adds "Missing Surveys.
            // " once.
            if(surveys == null)
            {
                missingsurvey = true;
            }
            else if(surveys.Count == 0)
            {
                missingsurvey = true;
            }
            if(missingsurvey)
            {
                msg += "Missing Surveys. ";
            }

            if(ad == null)
            {
                msg += "Missing Network Data. ";
            }

            if(sa == null)
            {
                msg += "Missing Security Data. ";
            }
            
            if(ovb == null)
            {
                msg += "Missing OpenVas Data.";
            }

            // Example: surveys empty and sa null give "Missing Surveys. Missing Security Data. ",
            // with the trailing space kept.
            return msg;
        }

        /// <summary>
        /// Adds at most one line to details, and only when some port in ports is in the insecure
        /// set. The caller's list is changed in place.
        /// </summary>
        public static void AddInsecureListeningPortDetailsIfAny(List<string> details, string hostname, string ip, IEnumerable<string> ports)
        {
            // Ports are matched as exact strings, so a value with spaces or a protocol suffix does
            // not match any of the four entries.
            HashSet<string> insecureListeningPorts = new HashSet<string>() { "21", "23", "5900", "3870" };
            // Matching ports keep the order they had in ports, and a port repeated in the input is
            // listed twice.
            List<string> portsInSet = ports.Where((port) => insecureListeningPorts.Contains(port)).ToList();

            if (portsInSet.Count > 0)
            {
                // An empty or null hostname is replaced by a localised text from IL8NHelper. The
                // line reads "name (ip) - " followed by the localised label and the matching ports
                // joined with ", ".
                string deviceName = string.IsNullOrEmpty(hostname) ? IL8NHelper._getstring("Issue", "S34301", "Unknown Device Name") : hostname;
                string insecurePorts = IL8NHelper._getstring("Issue", "S34300", "Listening ports: ") + string.Join(", ", portsInSet);
                string detail = $"{deviceName} ({ip}) - {insecurePorts}";
                details.Add(detail);
            }
        }

        /// <summary>
        /// Remove few common usernames and username where the first and last names match.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="displayName"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <returns></returns>
        public static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool generic = false;
            // A null or empty name or display name returns false at once, without any other test.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(displayName))
            {
                return generic;
            }

            //Handle built in widows admin/admin accounts.
            if (name.ToUpper() == "ADMINISTRATOR")
            {
                generic = true;
            }
            else if (name.ToUpper() == "ADMIN")
            {
                generic = true;
            }
            else
            {
                // The display name is split on single spaces. One token, or a first token equal to
                // the second, marks the account as generic.
                string[] splitName = displayName.Split(' ');
                if (splitName.Length < 2)
                {
                    //If there are less than 2 name tokens its generic!
                    generic = true;
                }
                //If the second and first first names are the same, its generic!
                else if (splitName[0] == splitName[1])
                {
                    generic = true;
                }
            }

            //If the above didnt work check to see if firstname is the same as last name
            if (generic && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                generic = firstName == lastName;
            }

            return generic;
        }
    }
}
