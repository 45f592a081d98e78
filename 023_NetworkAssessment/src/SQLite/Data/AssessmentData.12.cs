/*
 * Answers the risk and inventory questions of an assessment report from the SQLite assessment
 * database: which computers run unsupported, extended-support, Home or Education operating
 * systems, which have missing critical patches or weak local passwords, which OUs are empty and
 * which shares, printers and encryption services exist. Most methods walk computer ids from
 * GetComputerIds or GetDomains, load each record with GetComputerDetails and keep only those
 * passing Include(runDate) before asking Risks to classify the OS text. Critical-patch tallies
 * merge MBSA and Windows Update results with Mac and Linux patch data into one
 * computer-id-to-count dictionary, cached in ComputerIdCriticalPatchCountDictionary once
 * GetComputersIdsMissingCriticalPatches has run. Encryption-service lookups are cached lazily in
 * EncryptionServicesCache on the first call, and other queries go straight to db as SQL text.
 */
using Microsoft.Win32;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.macos;
using NetworkAssessment.SQLite.Data.Interfaces;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Linq;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
        /// <summary>
        /// Returns true for an Office product whose name contains "OFFICE" (case-insensitive) and
        /// either an old release marker from the list, or "2016" when the computer is a Mac. For
        /// example "Microsoft Office Professional Plus 2010" gives true on either platform,
        /// "Microsoft Office 2016" gives true only when windows0Mac1Int equals ComputerIsMac.Mac,
        /// and a name without "OFFICE" is always false.
        /// </summary>
        public bool IsUnsupportedOffice(string appName, int windows0Mac1Int)
        {
            // Markers are matched as substrings of the upper-cased name, so "XP" is compared
            // against upper-case text and matches however the name was cased.
            List<string> unsupported = new List<string> { "2011", "2010", "2007", "2003", "XP", "2000", "97", "95" };
            if (appName.ToUpper().Contains("OFFICE"))
            {
                // The Mac rule is checked before the shared list because Office 2016 is treated as
                // unsupported only on Mac; on Windows it falls through to the list, which has no
                // "2016".
                if (windows0Mac1Int == (int)AssessmentData.ComputerIsMac.Mac)
                {
                    if(appName.ToUpper().Contains("2016"))
                    {
                        return true;
                    }
                }
                foreach (string unsupportedYear in unsupported)
                {
                    if (appName.ToUpper().Contains(unsupportedYear))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Collects every computer that passes Include(runDate) and whose best OS value Risks
        /// reports as unsupported as of the current clock time. Each id costs a separate
        /// GetComputerDetails call, so the work grows linearly with the computer table.
        /// </summary>
        public List<Computer> GetUnsupportedOsComputers()
        {
            List<Computer> computers = new List<Computer>();
            // The filter "id >= 0" is passed through as a where clause and selects every computer
            // row with a non-negative id.
            List<int> computerIdsAll = GetComputerIds("id >= 0");
            foreach (int computerId in computerIdsAll)
            {
                Computer computer = GetComputerDetails(computerId, ComputerParts.Base);
                if (computer.Include(runDate))
                {
                    if ((Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now)))
                    {
                        computers.Add(computer);
                    }
                }
            }
            return computers;
        }


        /// <summary>
        /// Lists computers whose OS text Risks classifies as Windows Home. Unlike the
        /// unsupported-OS list, no Include(runDate) filter is applied here, so computers outside
        /// the run-date window are also returned.
        /// </summary>
        public List<Computer> GetWindowsHomeComputers()
        {
            List<Computer> computers = new List<Computer>();
            List<int> computerIdsAll = GetComputerIds("id >= 0");
            foreach (int computerId in computerIdsAll)
            {
                Computer computer = GetComputerDetails(computerId, ComputerParts.Base);
                if ((Risks.IsOsWindowsHome(computer.osBestValue)))
                {
                    computers.Add(computer);
                }
            }
            return computers;
        }


        /// <summary>
        /// Same walk as the Windows Home list, keeping computers whose OS text Risks classifies as
        /// an Education edition, again without the Include(runDate) filter.
        /// </summary>
        public List<Computer> GetWindowsEducationComputers()
        {
            List<Computer> computers = new List<Computer>();
            List<int> computerIdsAll = GetComputerIds("id >= 0");
            foreach (int computerId in computerIdsAll)
            {
                Computer computer = GetComputerDetails(computerId, ComputerParts.Base);
                if ((Risks.IsOsWindowsEducation(computer.osBestValue)))
                {
                    computers.Add(computer);
                }
            }
            return computers;
        }

        /// <summary>
        /// Treats an OS string as unknown when it is null or empty, or when it contains none of the
        /// listed Windows, macOS, Linux-distribution or Hyper-V markers. Matching is ordinal and
        /// case-insensitive, so "Microsoft Windows 10 Pro" and "ubuntu 22.04" are known while
        /// "FreeBSD 13" is unknown.
        /// </summary>
        public static bool OperatingSystemIsUnknown(string osBestValue)
        {
            if (string.IsNullOrEmpty(osBestValue))
            {
                return true;
            }
            // "Mac " keeps its trailing space, so it matches "Mac OS" style text but not words
            // that merely begin with "Mac" followed directly by another letter.
            if (osBestValue.IndexOf("Windows", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("OS X", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("macOS", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Mac ", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Darwin", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("SLES", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Ubuntu", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Red Hat", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Linux", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("CentOS", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Debian", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("SUSE", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Fedora", 0, StringComparison.OrdinalIgnoreCase) == -1
                && osBestValue.IndexOf("Hyper-V", 0, StringComparison.OrdinalIgnoreCase) == -1
                )
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills four counters: unsupported, extended-support and supported counts come from
        /// classifying each included computer, domain by domain and then the computers with domain
        /// id -1, while the unknown count comes from the cached per-OS counts. Because the sources
        /// differ, the four numbers are not guaranteed to add up to the number of computers.
        /// </summary>
        public void GetOsSupportedCounts(ref int osSupportedCount, ref int osExtendedSupportedCount, ref int osNotSupportedCount, ref int osUnknownCount)
        {
            // All ref outputs are reset first, so the values passed in by the caller are ignored
            // and repeated calls do not accumulate.
            osExtendedSupportedCount = 0;
            osNotSupportedCount = 0;
            osSupportedCount = 0;
            osUnknownCount = 0;


            // use cached os operating counts
            SortedDictionary<string, int> osCountDictionary = GetOperatingSystemCountsActiveOnly("Unidentified OS");
            // Each OS name in the cached active-only counts carries how many computers report it;
            // only names that OperatingSystemIsUnknown rejects are summed. For example entries
            // {"FreeBSD": 2, "Windows 11 Pro": 7} add 2 to osUnknownCount.
            if (osCountDictionary.Count > 0)
            {
                foreach (var kvp in osCountDictionary)
                {
                    // https://support.microsoft.com/en-us/help/13853/windows-lifecycle-fact-sheet
                    if (OperatingSystemIsUnknown(kvp.Key))
                    {
                        osUnknownCount += kvp.Value;
                    }
                }
            }


            List<SqlDomain> domains = GetDomains();

            foreach (var domain in domains)
            {
                    // Computers come from the per-domain cache as a sorted dictionary; only the
                    // values are needed for classification.
                    List<Computer> computerIdsList = GetSortedComputersDataForDomainWithCache(domain.id).Values.ToList<Computer>();

                    foreach (var computer in computerIdsList)
                {
                    // Any exception while reading or classifying one computer skips only that
                    // computer; the remaining computers are still counted.
                    try
                    {
                        string type = "";
                        DateTime lastLoginDate = GetBestDateTime(computer.LastLogin, computer.LastLoginTimestamp, ref type);

                        if (!(computer.Include(runDate)))
                        {
                            continue;
                        }

                        // filters out bad data that gets stored as -6210038344399761408
                        if (runDate.Year<2000)
                        {
                            continue;
                        }

                        // https://support.microsoft.com/en-us/help/13853/windows-lifecycle-fact-sheet

                        if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
                        {
                            osNotSupportedCount++;
                        }
                        else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
                        {
                            osExtendedSupportedCount++;
                        }
                        else
                        {
                            // A computer with an empty best OS value is not counted as supported,
                            // so it appears in none of the three buckets of this loop.
                            if (computer.osBestValue != "")
                            {
                                osSupportedCount++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // cannot access computer - ignore
                    }
                }
            }


            // Domain id -1 holds the computers not covered by the domain loop above; they go
            // through the same include, date and classification steps so the totals cover both
            // groups.
            var computerIdsListRemaining = GetSortedComputersDataForDomainWithCache(-1).Values.ToList<Computer>();
            foreach (var computer in computerIdsListRemaining)
                {
                    try
                    {
                        string type = "";
                        DateTime lastLoginDate = GetBestDateTime(computer.LastLogin, computer.LastLoginTimestamp, ref type);

                        if (!(computer.Include(runDate)))
                        {
                            continue;
                        }

                        // filters out bad data that gets stored as -6210038344399761408
                        if (runDate.Year < 2000)
                        {
                            continue;
                        }

                        // https://support.microsoft.com/en-us/help/13853/windows-lifecycle-fact-sheet

                        if (Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now))
                        {
                            osNotSupportedCount++;
                        }
                        else if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
                        {
                            osExtendedSupportedCount++;
                        }
                        else
                        {
                            if (computer.osBestValue != "")
                            {
                                osSupportedCount++;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // cannot access computer - ignore
                    }
            }
        }

        /// <summary>
        /// Returns included computers that are not unsupported but are in extended support as of
        /// now, matching the extended bucket of GetOsSupportedCounts without the date-year check.
        /// </summary>
        public List<Computer> GetComputersWithOsExtendedSupport()
        {
            List<Computer> computers = new List<Computer>();
            List<int> computerIdsList = GetComputerIds("id >=0");
            foreach (var computerId in computerIdsList)
            {
                Computer computer = GetComputerDetails(computerId, ComputerParts.Base);
                if (!(computer.Include(runDate)))
                {
                    continue;
                }


                if ((Risks.IsOsUnsupported(computer.osBestValue, DateTime.Now)) == false)
                {
                    if (Risks.IsOsInExtendedSupport(computer.osBestValue, DateTime.Now))
                    {
                        computers.Add(computer);
                    }
                }
            }
            return computers;
        }
        /// <summary>
        /// Returns the number of rows in the dhcpServerEventLogs table; the null filter means no
        /// where clause, and the error text returned by GetCountFromTable is not inspected.
        /// </summary>
        public int GetDhcpErrorCount()
        {
            int count = 0;
            string errMsg = db.GetCountFromTable("dhcpServerEventLogs", null, ref count);
            return count;
        }

        public List<string> GetComputerAccountsWithPotentialPasswordRisk()
        {
            List<string> users = new List<string>();
            List<string> ranges = GetMbsaRanges();
            foreach (string range in ranges)
            {
                List<Msba> msbas = GetMbsaPasswordOutputForRange(range);
                foreach (Msba m in msbas)
                {
                    if (m.Assessment.ToUpper().IndexOf("POTENTIAL") < 0)
                    {
                        continue;
                    }
                    if (m.Admin != null && m.Admin.AccountList != null)
                    {
                        foreach (MbsaAccount a in m.Admin.AccountList)
                        {
                            if (a.WeakPassword.StartsWith("Does not meet"))
                            {
                                // Entries are not de-duplicated, so an account reported in two
                                // ranges appears twice.
                                users.Add(m.Computer + "\\" + a.User);
                            }
                        }
                    }
                }
            }
            return users;
        }
        /// <summary>
        /// Same as the potential-risk query but selects results whose assessment text contains
        /// "SEVERE"; an account is listed only if its WeakPassword text starts with "Does not
        /// meet".
        /// </summary>
        public List<string> GetComputerAccountsWithSeverePasswordRisk()
        {
            List<string> users = new List<string>();
            List<string> ranges = GetMbsaRanges();
            foreach (string range in ranges)
            {
                List<Msba> msbas = GetMbsaPasswordOutputForRange(range);
                foreach (Msba m in msbas)
                {
                    if (m.Assessment.ToUpper().IndexOf("SEVERE") < 0)
                    {
                        continue;
                    }
                    if (m.Admin != null && m.Admin.AccountList != null)
                    {
                        foreach (MbsaAccount a in m.Admin.AccountList)
                        {
                            if (a.WeakPassword.StartsWith("Does not meet"))
                            {
                                users.Add(m.Computer + "\\" + a.User);
                            }
                        }
                    }
                }
            }
            return users;
        }

        /// <summary>
        /// Counts MBSA update results, range by range, that contain at least one critical issue;
        /// the break after the first match means each result adds at most one, regardless of how
        /// many critical issues it lists.
        /// </summary>
        public int GetComputerCountMissingCriticalPatches()
        {
            int count = 0;
            List<string> ranges = GetMbsaRanges();
            foreach (string range in ranges)
            {
                List<Msba> msbas = GetMbsaUpdatesOutputForRange(range);
                foreach (Msba m in msbas)
                {
                    foreach (MbsaIssue i in m.IssueList)
                    {
                        // A score is critical when its lower-cased text contains "critical" but
                        // not "non-critical", so "Critical" counts and "Non-Critical" does not.
                        if (i.Score != null && i.Score.ToLower().Contains("critical") && !i.Score.ToLower().Contains("non-critical"))
                        {
                            count++;
                            break;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the critical-patch count for one computer. When the shared cache is filled, the
        /// answer comes from it, and an id missing from a non-empty cache means zero; otherwise the
        /// full tally for every computer is built from MBSA, Windows Update, Mac and Linux data and
        /// the entry for computerIdPassed is picked out. This method does not store its tally in
        /// ComputerIdCriticalPatchCountDictionary.
        /// </summary>
        public int GetMissingCriticalPatchesForComputerId(int computerIdPassed)
        {
            // already cached
            if (ComputerIdCriticalPatchCountDictionary.ContainsKey(computerIdPassed))
            {
                int cachedValueForComputerId = ComputerIdCriticalPatchCountDictionary[computerIdPassed];
                return cachedValueForComputerId;
            }

            if (ComputerIdCriticalPatchCountDictionary.Count > 0)
            {
                return 0;
            }

            // Windows Update summaries are requested for the passed computer id and appended to
            // the full MBSA update output before tallying.
            Dictionary<int, int> computerCriticalPatchCount = new Dictionary<int, int>();
            List<Msba> msbas = GetMbsaUpdatesOutput();
            msbas.AddRange(GetMbsaPatchSummaryFromWindowsUpdates(computerIdPassed));
            List<string> addedMbsaDomainComputerNames = new List<string>();

            var allComputers = GetAllComputerDetails(ComputerParts.Base);

            foreach (Msba m in msbas)
            {
                foreach (MbsaIssue i in m.IssueList)
                {
                    if (i.Score != null && i.Score.ToLower().Contains("critical") && !i.Score.ToLower().Contains("non-critical"))
                    {
                        // The issue's Result text is expected to start with a number; "3 security
                        // updates are missing" gives critCount 3. If the first token is not
                        // numeric the conversion throws and the default of 1 stays.
                        int critCount = 1;
                        try
                        {
                            string[] temp = i.Result.Split(new char[] { ' ' });
                            if (temp.Length > 0)
                            {
                                critCount = Convert.ToInt32(temp[0]);
                            }
                        }
                        catch (Exception ex)
                        {
                            // already set to one
                        }

                        // The MBSA result is tied to computers by IP: its address text becomes a
                        // LIKE pattern over the comma-separated ipAddresses column, and a result
                        // matching no computer is skipped.
                        var mbsaComputerIds = GetComputerIdsMatchingIpWildcardInBetween(m.Ip);
                        if (mbsaComputerIds.Count == 0)
                        {
                            continue;
                        }
                        // MBSA names may be "DOMAIN\NAME"; only the part after the first backslash
                        // is looked up, so "CORP\PC01" becomes "PC01".
                        string mbsaComputerName = m.Computer;
                        int indexOfBackSlash = mbsaComputerName.IndexOf('\\');
                        if (indexOfBackSlash >= 0)
                        {
                            mbsaComputerName = mbsaComputerName.Substring(indexOfBackSlash + 1);
                        }
                        // The result must also match a known computer by name and that computer
                        // must pass Include(runDate); otherwise the IP match alone is not trusted.
                        Computer computerFoundDataKnown = GetComputerByName(mbsaComputerName, allComputers);
                        if (computerFoundDataKnown == null)
                        {
                            continue;
                        }

                        if (!computerFoundDataKnown.Include(runDate))
                        {
                            continue;
                        }
                        if (m.IssueList.Count < 1)
                        {
                            continue;
                        }
                        // The full MBSA name is remembered so that every computer sharing the IP
                        // can be checked against the names accepted so far.
                        addedMbsaDomainComputerNames.Add(m.Computer);

                        foreach (int computerId  in mbsaComputerIds)
                        {
                            Computer computerFound = GetComputerDetails(computerId, ComputerParts.Base);
                            bool foundValidComputer = false;
                            foreach (string addedComputer in addedMbsaDomainComputerNames)
                            {
                                // A computer with a matching IP is credited only if some accepted
                                // MBSA name ends with its name, compared in lower case;
                                // "corp\pc01" accepts a computer named "PC01".
                                if (addedComputer.ToLower().EndsWith(computerFound.Name.ToLower()))
                                {
                                    foundValidComputer = true;
                                }
                            }

                            if (foundValidComputer)
                            {
                                if (computerFound.Include(runDate))
                                {
                                    if (!(computerCriticalPatchCount.ContainsKey(computerId)))
                                    {
                                        computerCriticalPatchCount.Add(computerId, 0);
                                    }
                                    // Counts accumulate per computer id, so several critical
                                    // issues, or several MBSA results for the same machine, add
                                    // up; two issues with results "2 ..." and "5 ..." give 7.
                                    computerCriticalPatchCount[computerId] += critCount;
                                }
                            }
                        }
                    }
                }
            }
            // Mac critical patches are added on top of existing counts; Linux counts are inserted
            // only for ids not already present, so an id with Windows or Mac data keeps that
            // value.
            MacSetComputerIdCriticalPatchCountDictionary(ref computerCriticalPatchCount);
            LinuxSetComputerIdCriticalPatchCountDictionary(ref computerCriticalPatchCount);

            int result = 0;
            foreach (int computerId in computerCriticalPatchCount.Keys)
            {
                if (computerId == computerIdPassed)
                {
                    result = computerCriticalPatchCount[computerId];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns ids of computers whose critical-patch count is above minPatches and at most
        /// maxPatches, building and caching the full tally the first time. With the defaults any
        /// count of 1 or more qualifies; with minPatches 2 and maxPatches 5, counts 3 to 5 qualify
        /// and a count of 2 does not.
        /// </summary>
        public List<int> GetComputersIdsMissingCriticalPatches(int minPatches = 0, int maxPatches = 2147483647)
        {
            List<int> computerIds = new List<int>();
            Dictionary<int, int> computerCriticalPatchCount = new Dictionary<int, int>();
            if (ComputerIdCriticalPatchCountDictionary.Count > 0)
            {
                // A filled cache is reused by reference, so the MBSA, Mac and Linux sources are
                // read only once per cache lifetime.
                computerCriticalPatchCount = ComputerIdCriticalPatchCountDictionary;
            }
            else
            {
                List<Msba> msbas = GetMbsaUpdatesOutput();
                // Passing -1 asks for Windows Update summaries without limiting them to one
                // computer, unlike the single-computer method that passes its own id.
                msbas.AddRange(GetMbsaPatchSummaryFromWindowsUpdates(-1));
                List<string> addedMbsaDomainComputerNames = new List<string>();

                var allComputers = GetAllComputerDetails(ComputerParts.Base);

                foreach (Msba m in msbas)
                {
                    foreach (MbsaIssue i in m.IssueList)
                    {
                        // Same critical test, result-number parsing, IP matching and name checks
                        // as the single-computer tally, so both methods give the same count for a
                        // computer.
                        if (i.Score != null && i.Score.ToLower().Contains("critical") && !i.Score.ToLower().Contains("non-critical"))
                        {
                            int critCount = 1;
                            try
                            {
                                string[] temp = i.Result.Split(new char[] { ' ' });
                                if (temp.Length > 0)
                                {
                                    critCount = Convert.ToInt32(temp[0]);
                                }
                            }
                            catch (Exception ex)
                            {
                                // already set to one
                            }

                            var mbsaComputerIds = GetComputerIdsMatchingIpWildcardInBetween(m.Ip);
                            if (mbsaComputerIds.Count == 0)
                            {
                                continue;
                            }
                            string mbsaComputerName = m.Computer;
                            int indexOfBackSlash = mbsaComputerName.IndexOf('\\');
                            if (indexOfBackSlash >= 0)
                            {
                                mbsaComputerName = mbsaComputerName.Substring(indexOfBackSlash + 1);
                            }
                            Computer computerFoundDataKnown = GetComputerByName(mbsaComputerName, allComputers);
                            if (computerFoundDataKnown == null)
                            {
                                continue;
                            }

                            if (!computerFoundDataKnown.Include(runDate))
                            {
                                continue;
                            }
                            if (m.IssueList.Count < 1)
                            {
                                continue;
                            }
                            addedMbsaDomainComputerNames.Add(m.Computer);

                            foreach (int computerId in mbsaComputerIds)
                            {
                                Computer computerFound = GetComputerDetails(computerId, ComputerParts.Base);
                                bool foundValidComputer = false;
                                foreach (string addedComputer in addedMbsaDomainComputerNames)
                                {
                                    if (addedComputer.ToLower().EndsWith(computerFound.Name.ToLower()))
                                    {
                                        foundValidComputer = true;
                                    }
                                }

                                if (foundValidComputer)
                                {
                                    if (computerFound.Include(runDate))
                                    {
                                        if (!(computerCriticalPatchCount.ContainsKey(computerId)))
                                        {
                                            computerCriticalPatchCount.Add(computerId, 0);
                                        }
                                        computerCriticalPatchCount[computerId] += critCount;
                                    }
                                }
                            }
                        }
                    }
                }
                MacSetComputerIdCriticalPatchCountDictionary(ref computerCriticalPatchCount);
                LinuxSetComputerIdCriticalPatchCountDictionary(ref computerCriticalPatchCount);
            }
            foreach (int computerId in computerCriticalPatchCount.Keys)
            {
                int count = computerCriticalPatchCount[computerId];
                // The lower bound is exclusive and the upper bound inclusive; computers absent
                // from the tally never qualify.
                if (count > minPatches && count <= maxPatches)
                {
                    if (!computerIds.Contains(computerId))
                    {
                        computerIds.Add(computerId);
                    }
                }
            }
            // The freshly built tally becomes the shared cache only when the cache was empty,
            // which also lets later GetMissingCriticalPatchesForComputerId calls answer from it.
            if (ComputerIdCriticalPatchCountDictionary.Count == 0)
            {
                ComputerIdCriticalPatchCountDictionary = computerCriticalPatchCount;
            }
            return computerIds;
        }

        public static string GetIpWildcardInBetween(string ipAddress)
        {
            if (string.IsNullOrEmpty(ipAddress))
            {
                return ipAddress;
            }
            return ipAddress.Replace(", ", "%");
        }
        public List<int> GetComputerIdsMatchingIpWildcardInBetween(string ipAddress)
        {
            // Single quotes are doubled so the text stays inside the SQL string literal it is
            // pasted into.
            string ipBitWithEmbeeded = GetIpWildcardInBetween(ipAddress)?.Replace("'", "''");
            List<int> computerIds = GetComputerIds("ipAddresses like '" + ipBitWithEmbeeded + "' or ipAddresses like '%" + ipBitWithEmbeeded + ",%' or ipAddresses like '%," + ipBitWithEmbeeded + ",%' or ipAddresses like '%," + ipBitWithEmbeeded + "'");
            return computerIds;
        }


        /// <summary>
        /// Counts critical Mac patches per computer id and adds them to the dictionary passed in,
        /// creating entries for computers not yet present; a computer with 2 MBSA criticals and 3
        /// critical Mac patches ends with 5.
        /// </summary>
        public void MacSetComputerIdCriticalPatchCountDictionary(ref Dictionary<int, int> computerIdCriticalPatchCountDictionary)
        {
            var macCriticalPatches = GetMacPatches(-1).Where(p => p.IsCriticalPatch());

            foreach (var patchGroup in macCriticalPatches.GroupBy(p => p.ComputerId))
            {
                int computerId = patchGroup.Key;
                int criticalPatchCount = patchGroup.Count();

                if (computerIdCriticalPatchCountDictionary.ContainsKey(computerId))
                {
                    computerIdCriticalPatchCountDictionary[computerId] += criticalPatchCount;
                }
                else
                {
                    computerIdCriticalPatchCountDictionary[computerId] = criticalPatchCount;
                }
            }
        }
        
        /// <summary>
        /// Counts Linux package updates whose updateType mentions security, critical, severe,
        /// Moderate/Sec. or Important/Sec., grouped by computer; LIKE in SQLite is case-insensitive
        /// for ASCII text by default, so "Security" also matches.
        /// </summary>
        public void LinuxSetComputerIdCriticalPatchCountDictionary(ref Dictionary<int, int> computerIdCriticalPatchCountDictionary)
        {
            DataTable dataTable = new DataTable();
            string select = "select computerId, count(*) from linuxpkgspatches where ((updateType like '%security%') or (updateType like '%critical%') or (updateType like '%severe%') or (updateType like '%Moderate/Sec.%') or (updateType like '%Important/Sec.%')) group by computerId";
            db.GetDataTable(select, ref dataTable);
            foreach (DataRow row in dataTable.Rows)
            {
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, 0);
                int criticalPatchCount = SQLiteDatabase.GetIntFromDataRow(row, 1);
                // Existing entries are left untouched, so Linux counts fill in only computers
                // without a count from other sources.
                if (!computerIdCriticalPatchCountDictionary.ContainsKey(computerId))
                {
                    computerIdCriticalPatchCountDictionary.Add(computerId, criticalPatchCount);
                }
            }
        }

        /// <summary>
        /// Walks every computer with wmiWorks set to 'True' in each domain and counts those lacking
        /// either an antivirus or an antispyware product according to GetEndpointSoftware. The
        /// flags then report whether some or all of the checked computers lack one; with 10
        /// computers checked and 10 missing, both flags are true, and with 10 checked and 3 missing
        /// only endpointSecurityMissingSome is true.
        /// </summary>
        public void GetEndpointSecurityValues(ref bool endpointSecurityMissingAll, ref bool endpointSecurityMissingSome, ref int endpointSecurityMissingCount, string[] savedServices)
        {
            int total = 0;
            endpointSecurityMissingCount = 0;
            endpointSecurityMissingAll = false;
            endpointSecurityMissingSome = false;
            List<SqlDomain> domains = GetDomains();
            foreach (SqlDomain d in domains)
            {
                var computers = GetComputers("domainId = " + d.id.ToString() + " and wmiWorks = 'True' ");
                // The values of the returned dictionary are used as computer ids for the endpoint
                // lookup.
                foreach (int id in computers.Values)
                {
                    total++;
                    List<SecurityCenter> antiVirus = new List<SecurityCenter>();
                    List<SecurityCenter> antiSpyware = new List<SecurityCenter>();
                    List<SecurityCenter> firewall = new List<SecurityCenter>();
                    List<SecurityCenter> bitlocker = new List<SecurityCenter>();

                    GetEndpointSoftware(id, ref antiSpyware, ref antiVirus, ref firewall, ref bitlocker, savedServices);

                    // Missing either product is enough; the firewall and BitLocker lists are
                    // filled but do not affect the count.
                    if (antiVirus.Count == 0 || antiSpyware.Count == 0)
                        endpointSecurityMissingCount = endpointSecurityMissingCount + 1;
                }
            }
            // Both flags stay false when no computers were checked, avoiding an "all missing"
            // result for an empty set.
            if (endpointSecurityMissingCount > 0 && total > 0)
            {
                endpointSecurityMissingSome = true;
                if (total == endpointSecurityMissingCount)
                    endpointSecurityMissingAll = true;
            }

        }


        /// <summary>
        /// Counts entries that are real OUs and hold at least one user, group, contact or computer
        /// across all domains; the empty if-body means fully empty OUs are skipped.
        /// </summary>
        public int GetPopulatedOuCount()
        {
            int populatedCount = 0;


            List<SqlDomain> domains = GetDomains();
            foreach (SqlDomain d in domains)
            {
                List<Ou> keys = GetOusForDomain(d.id);
                for (int i = 0; i < keys.Count; i++)
                {
                    Ou ou = keys[i];
                    if (!ou.isou)
                    {
                        continue;
                    }
                    if (ou.NumUsers <= 0 && ou.NumGroups <= 0 && ou.NumContacts <= 0 && ou.NumComputers <= 0)
                    { }
                    else populatedCount++;
                }
            }
            return populatedCount;
        }
        /// <summary>
        /// Returns the real OUs, across all domains, whose user, group, contact and computer counts
        /// are all zero or below, the complement of the populated count within each domain's OU
        /// list.
        /// </summary>
        public List<Ou> GetUnpopulatedOus()
        {
            List<Ou> unpopulatedOus = new List<Ou>();
            List<SqlDomain> domains = GetDomains();
            foreach (SqlDomain d in domains)
            {
                List<Ou> keys = GetOusForDomain(d.id);
                for (int i = 0; i < keys.Count; i++)
                {
                    Ou ou = keys[i];
                    if (!ou.isou)
                    {
                        continue;
                    }
                    if (!(ou.NumUsers <= 0 && ou.NumGroups <= 0 && ou.NumContacts <= 0 && ou.NumComputers <= 0))
                    {
                        continue;
                    }
                    unpopulatedOus.Add(ou);
                }
            }
            return unpopulatedOus;
        }

        /// <summary>
        /// Maps computer name to id for computers in one domain that have any detail rows (disks,
        /// DNS records, MBSA results, printers, shares, apps) or a non-empty ipAddresses value.
        /// When Linux tables exist, counts from each Linux detail table are added as further
        /// reasons to include a computer.
        /// </summary>
        public Dictionary<string, int> GetComputersWithAssetDetailData(int domainId)
        {
            Dictionary<string, int> namedComputers = new Dictionary<string, int>();

            // DNS and MBSA rows are related to a computer by using its ipAddresses text as a LIKE
            // pattern, while the other counts join on computerId.
            string select = "select id,name, ( select count(*) from disks where computerId = c.id ) as diskCount, ( select count(*) from dnsArecords where ip like c.ipAddresses  ) as dnsCount, (select count(*) from mbsas where ip like c.ipAddresses ) as mbsaCount, (select count(*) from printers where computerId = c.id) as printerCount, (select count(*) from shares where computerId = c.id) as sharesCount, (select count(*) from apps where computerId = c.id) as appsCount from computers as c where (domainId = " + domainId.ToString() + " and (diskCount > 0 OR dnsCount > 0 OR mbsaCount > 0 OR printerCount > 0 OR sharesCount > 0 OR appsCount > 0 OR c.ipAddresses <> '')) order by name";
            if (HasLinuxDataTables())
            {
                select = ("select id,name, ( select count(*) from disks where computerId = c.id ) as diskCount, ( select count(*) from dnsArecords where ip like c.ipAddresses  ) as dnsCount, " +
                       "(select count(*) from mbsas where ip like c.ipAddresses ) as mbsaCount, (select count(*) from printers where computerId = c.id) as printerCount, " +
                       "(select count(*) from shares where computerId = c.id) as sharesCount, (select count(*) from apps where computerId = c.id) as appsCount, " +
                       "( select count(*) from linuxActiveDirectory where computerId = c.id ) as lAD, " +
                    "( select count(*) from linuxCPUs where computerId = c.id ) as lCPUs, " +
                    "( select count(*) from linuxDatabases where computerId = c.id ) as lDBs, " +
                    "( select count(*) from linuxFirewalls where computerId = c.id ) as lFireWalls, " +
                    "( select count(*) from linuxMailServer where computerId = c.id ) as lMailServers, " +
                    "( select count(*) from linuxMemoryBanks where computerId = c.id ) as lMemory, " +
                "( select count(*) from linuxMountPoints where computerId = c.id ) as lMountPoints, " +
                "( select count(*) from linuxNetworkShares where computerId = c.id ) as lShares, " +
               "( select count(*) from linuxNics where computerId = c.id ) as lNics, " +
                    "( select count(*) from linuxPkgsPatches where computerId = c.id ) as lPatches, " +
                    "( select count(*) from linuxWebServers where computerId = c.id ) as lWebServers " +
                "from computers as c where (domainId = " + domainId.ToString() + " and (diskCount > 0 OR dnsCount > 0 OR mbsaCount > 0 OR printerCount > 0 OR sharesCount > 0 OR appsCount > 0 OR c.ipAddresses <> '' OR " +
                    "lAD > 0 OR lCPUs > 0 OR lDBs > 0 OR lFireWalls > 0 OR lMailServers > 0 OR lMemory > 0 OR lMountPoints > 0 OR lShares > 0 OR lNics > 0 OR lPatches > 0 OR lWebServers > 0" +
                    ")) order by name");
            }

            DataTable dt = new DataTable();
            string err = db.GetDataTable(select, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                int tempComputerId = SQLiteDatabase.GetIntFromDataRow(row, "id"); ;
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name"); ;
                // Rows come ordered by name, and only the first id seen for a name is kept, so
                // duplicate names map to one id.
                if (!(namedComputers.ContainsKey(name)))
                {
                    namedComputers.Add(name, tempComputerId);
                }
            }
            return namedComputers;
        }
        /// <summary>
        /// Same selection as GetComputersWithAssetDetailData without the Linux tables, further
        /// limited to computers whose os, caption or osVersionFromRegistry text contains "Windows".
        /// </summary>
        public Dictionary<string, int> GetWindowsComputersWithAssetDetailData(int domainId)
        {
            Dictionary<string, int> namedComputers = new Dictionary<string, int>();

            string select = "select id,name, ( select count(*) from disks where computerId = c.id ) as diskCount, ( select count(*) from dnsArecords where ip like c.ipAddresses  ) as dnsCount, (select count(*) from mbsas where ip like c.ipAddresses ) as mbsaCount, (select count(*) from printers where computerId = c.id) as printerCount, (select count(*) from shares where computerId = c.id) as sharesCount, (select count(*) from apps where computerId = c.id) as appsCount from computers as c where ((domainId = " + domainId.ToString() + " and (diskCount > 0 OR dnsCount > 0 OR mbsaCount > 0 OR printerCount > 0 OR sharesCount > 0 OR appsCount > 0 OR c.ipAddresses <> '')) and ((os like '%Windows%') or (caption like '%Windows%') or (osVersionFromRegistry like '%Windows%'))) order by name";

            DataTable dt = new DataTable();
            string err = db.GetDataTable(select, ref dt);
            foreach (DataRow row in dt.Rows)
            {
                int tempComputerId = SQLiteDatabase.GetIntFromDataRow(row, "id"); ;
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name"); ;
                if (!(namedComputers.ContainsKey(name)))
                {
                    namedComputers.Add(name, tempComputerId);
                }
            }
            return namedComputers;
        }

        /// <summary>
        /// Counts computer rows whose os, caption or osVersionFromRegistry contains "Windows"; the
        /// single count is read from the first column of the first row, and 0 is returned if no row
        /// comes back.
        /// </summary>
        public int GetWindowsComputersCount()
        {
            string select = "select count(*) from computers where ((os like '%Windows%') or (caption like '%Windows%') or (osVersionFromRegistry like '%Windows%'))";
            DataTable dt = new DataTable();
            string err = db.GetDataTable(select, ref dt);
            int count = 0;
            foreach (DataRow row in dt.Rows)
            {
                count = SQLiteDatabase.GetIntFromDataRow(row, 0);
                break;
            }
            return count;
        }
        /// <summary>
        /// Returns the computer's shares whose Type is "printer" in any letter case; the computer's
        /// Shares list must already be loaded.
        /// </summary>
        public List<Share> GetSharedPrinters(Computer computer)
        {
            List<Share> sharedPrinters = new List<Share>();
            foreach (Share share in computer.Shares)
            {
                if (share.Type.ToLower() != "printer")
                {
                    continue;
                }
                sharedPrinters.Add(share);
            }
            return sharedPrinters;
        }

        /// <summary>
        /// Loads all shares of the computers in one domain, sorted by name without regard to case,
        /// then attaches folder-security entries and trustees to each share in two follow-up
        /// queries. Indexes on the join columns are created first so that the subquery and the IN
        /// lookups do not scan whole tables.
        /// </summary>
        public List<Share> GetSharesForDomain(int domainId)
        {
            _databaseHelper.CreateIndexIfNotExists("computers", new[] { "domainId" });
            _databaseHelper.CreateIndexIfNotExists("shares", new[] { "computerId" });
            _databaseHelper.CreateIndexIfNotExists("sharesFolderSecurity", new[] { "shareId" });
            _databaseHelper.CreateIndexIfNotExists("sharesTrustees", new[] { "shareId" });

            // Step 1: Get basic share information for the domain
            var sharesDict = new Dictionary<int, Share>();
            DataTable shareTable = new DataTable();
            db.GetDataTable($"select id, name, type, path, computerId from shares where computerId in (select id from computers where domainId = {domainId}) order by name COLLATE NOCASE", ref shareTable);
            foreach (DataRow row in shareTable.Rows)
            {
                int id = SQLiteDatabase.GetIntFromDataRow(row, "id");
                int computerId = SQLiteDatabase.GetIntFromDataRow(row, "computerId");
                var share = new Share(row);
                share.ComputerId = computerId;
                // The dictionary keyed by share id is what the two follow-up queries use to attach
                // their rows to the right share.
                sharesDict.Add(id, share);
            }

            // Step 2: Fetch FolderSecurity for shares
            string shareIdsStr = "(" + string.Join(",", sharesDict.Keys) + ")";
            // The one DataTable is cleared and reused for each query; rows whose shareId is not in
            // the dictionary are ignored.
            shareTable.Clear();
            string folderSecurityQuery = $"SELECT shareId, identity, type, rights FROM sharesFolderSecurity WHERE shareId IN {shareIdsStr}";
            db.GetDataTable(folderSecurityQuery, ref shareTable);
            foreach (DataRow row in shareTable.Rows)
            {
                int shareId = SQLiteDatabase.GetIntFromDataRow(row, "shareId");
                if (sharesDict.TryGetValue(shareId, out Share share))
                {
                    var folderSecurity = new FolderSecurity();
                    folderSecurity.Identity = SQLiteDatabase.GetStringFromDataRow(row, "identity");
                    folderSecurity.Type = SQLiteDatabase.GetStringFromDataRow(row, "type");
                    folderSecurity.Rights = SQLiteDatabase.GetStringFromDataRow(row, "rights");
                    share.FolderSecurityList.Add(folderSecurity);
                }
            }

            // Step 3: Fetch Trustees for shares
            shareTable.Clear();
            string trusteeQuery = $"SELECT shareId, name, accessMask, aceType FROM sharesTrustees WHERE shareId IN {shareIdsStr}";
            db.GetDataTable(trusteeQuery, ref shareTable);
            foreach (DataRow row in shareTable.Rows)
            {
                int shareId = SQLiteDatabase.GetIntFromDataRow(row, "shareId");
                if (sharesDict.TryGetValue(shareId, out Share share))
                {
                    var trustee = new Trustee();
                    trustee.AccessMask = SQLiteDatabase.GetStringFromDataRow(row, "accessMask");
                    trustee.AceType = SQLiteDatabase.GetStringFromDataRow(row, "aceType");
                    trustee.Name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                    share.TrusteeList.Add(trustee);
                }
            }

            return sharesDict.Values.ToList();
        }

        /// <summary>
        /// Returns the localized "No Encryption Detected" text from the HIPAA drive encryption
        /// report strings, falling back to the English text given.
        /// </summary>
        public static string GetNoEncryptionDetectedString()
        {
            string noEncryption = IL8NHelper._getstring("HIPAADriveEncryptionReport", "S39", "No Encryption Detected");
            return noEncryption;
        }
        /// <summary>
        /// Returns the localized message used when encryption status cannot be determined, with the
        /// English text as fallback.
        /// </summary>
        public static string GetEncryptionCannotBeDeterminedString()
        {
            string result = IL8NHelper._getstring("HIPAADriveEncryptionReport", "S40", "Cannot determine encryption status. A local computer scan using either the HIPAA Data Collector or the Push Deploy Tool is not included in this assessment.");
            return result;
        }

        /// <summary>
        /// Returns the set of encryption product labels detected from the services recorded for a
        /// computer, or an empty set. The first call loads matching services for every computer in
        /// one query and fills EncryptionServicesCache, and later calls only read the cache.
        /// </summary>
        private HashSet<string> GetEncyptionByServices(int computerId)
        {
            if (EncryptionServicesCache == null)
            {
                EncryptionServicesCache = new Dictionary<int, HashSet<string>>();

                // Service display names map to a product label, so both McAfee services collapse
                // into "McAfee Endpoint" and the set holds it once.
                Dictionary<string, string> validServicesToNames = new Dictionary<string, string>()
                {
                    { "McAfee Endpoint Encryption Agent", "McAfee Endpoint" },   // match by displayName
                    { "McAfee EEGo", "McAfee Endpoint" },                        // match by displayName
                    { "BestCrypt Volume Encryption service", "BestCrypt" },      // match by displayName
                };

                // The IN list is built from the dictionary keys, so only exact display-name
                // matches are returned, and every returned name has a label to look up.
                string select = "SELECT computerId, displayName FROM services WHERE displayName IN ('" + string.Join("','", validServicesToNames.Keys) + "')";

                DataTable dt = new DataTable();
                db.GetDataTable(select, ref dt);

                foreach (DataRow row in dt.Rows)
                {
                    int thisComputerId = SQLiteDatabase.GetIntFromDataRow(row, 0);
                    string displayName = SQLiteDatabase.GetStringFromDataRow(row, 1);

                    if (!EncryptionServicesCache.ContainsKey(thisComputerId))
                    {
                        EncryptionServicesCache.Add(thisComputerId, new HashSet<string>());
                    }
                    EncryptionServicesCache[thisComputerId].Add(validServicesToNames[displayName]);
                }
            }

            // A computer without any matching service gets a new empty set rather than null.
            return EncryptionServicesCache.ContainsKey(computerId) ? EncryptionServicesCache[computerId] : new HashSet<string>();
        }



    }
}
