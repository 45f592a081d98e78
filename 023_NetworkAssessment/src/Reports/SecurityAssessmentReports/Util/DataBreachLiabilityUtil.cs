/*
 * Turns the sensitive-data findings stored in an AssessmentData into counts per category and
 * monetary liability figures, and also offers helpers for computers, IPv4 addresses, missing
 * critical patches and antivirus or antispyware issues. GetSensitiveDataCounts is the hub: it
 * either uses a precomputed filename map or builds one by taking computer ids from GetComputerIps,
 * ordering them through GetSortedComputers and fetching each computer's sensitive data. It then
 * folds the data types into the nine SeriesLabels buckets. The liability methods multiply those
 * counts by the amount the theme returns for 233 and package the products as decimals or strings,
 * and the total methods add the nine decimals. Apart from the shared read-only label array, no
 * state is kept between calls.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Portal.DataExplore;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.SecurityAssessmentReports.Util
{
    /// <summary>
    /// All members are static, so callers use the class without creating an instance.
    /// </summary>
    public class DataBreachLiabilityUtil
    {
        /// <summary>
        /// Returns null when theme is null. Otherwise each field is that category's count times the
        /// per-record amount; for example, 4 SSN entries at an amount of 233 give SSN = 932. The
        /// string indexers below cannot throw, because GetSensitiveDataCounts seeds every
        /// SeriesLabels key with 0.
        /// </summary>
        public static PotentialLiabilityMonetaryValues GetPotentialLiabilityMonetaryValues(AssessmentData data, ReportTheme theme)
        {
            if (theme == null) return null;

            decimal liability = theme.GetConvertedCurrencyAmount(233);
            Dictionary<string, int> counts = GetSensitiveDataCounts(data);

            PotentialLiabilityMonetaryValues potentialLiabilityMonetaryValues = new PotentialLiabilityMonetaryValues();
            potentialLiabilityMonetaryValues.SSN = counts["SSN"] * liability;
            potentialLiabilityMonetaryValues.DL = counts["DL"] * liability;
            potentialLiabilityMonetaryValues.ACH = counts["ACH"] * liability;
            potentialLiabilityMonetaryValues.Visa = counts["Visa"] * liability;
            potentialLiabilityMonetaryValues.DiscoverCard = counts["Discover Card"] * liability;
            potentialLiabilityMonetaryValues.MasterCard = counts["MasterCard"] * liability;
            potentialLiabilityMonetaryValues.Amex = counts["Amex"] * liability;
            potentialLiabilityMonetaryValues.Diners = counts["Diners"] * liability;
            potentialLiabilityMonetaryValues.Other = counts["Other"] * liability;
            return potentialLiabilityMonetaryValues;
        }

        /// <summary>
        /// Chains the two overloads, so the sensitive data is reloaded on every call. A null theme
        /// produces null values and therefore a total of 0.
        /// </summary>
        public static decimal GetPotentialLiabilityTotalMonetaryValue(AssessmentData data, ReportTheme theme)
        {
            PotentialLiabilityMonetaryValues potentialLiabilityMonetaryValues = GetPotentialLiabilityMonetaryValues(data, theme);
            return GetPotentialLiabilityTotalMonetaryValue(potentialLiabilityMonetaryValues);
        }

        /// <summary>
        /// Adds the nine category amounts. A null input returns 0 rather than throwing, which is
        /// how the null-theme path of the other overload ends at 0.
        /// </summary>
        public static decimal GetPotentialLiabilityTotalMonetaryValue(PotentialLiabilityMonetaryValues p)
        {
            if (p == null) return 0;

            return p.SSN + p.DL + p.ACH + p.Visa + p.DiscoverCard + p.MasterCard + p.Amex + p.Diners + p.Other;
        }



        /// <summary>
        /// Uses the same per-record pricing as the other liability methods, but for one
        /// caller-supplied count: 10 records give 10 times the converted amount. A null theme gives
        /// 0, and a negative count gives a negative result because nothing clamps it.
        /// </summary>
        public static decimal ComputeLiability(int sensitiveDataCount, ReportTheme theme)
        {
            if (theme == null) return 0;

            decimal liability = theme.GetConvertedCurrencyAmount(233);
            return sensitiveDataCount * liability;
        }

        /// <summary>
        /// True when the id appears in either list. Both lists must be non-null, and each Contains
        /// call is a linear scan, so calling this once per computer repeats that scan every time.
        /// </summary>
        public static bool HasSensitiveDataFromPiiOrCard(int computerId, 
            List<int> computerIdsWithPiiExceptDOB, 
            List<int> computerIdsWithCardPanEntries)
        {
            return computerIdsWithPiiExceptDOB.Contains(computerId) || 
                computerIdsWithCardPanEntries.Contains(computerId);
        }

        /// <summary>
        /// Builds a map from display name to computer id, ordered by name, using only the keys of
        /// computerIps; the IP lists themselves are not read. When two computers produce the same
        /// display name, only the first one seen is kept, so later ids are absent from the result
        /// and from anything that iterates it, such as GetSensitiveDataCounts.
        /// </summary>
        public static SortedDictionary<string, int> GetSortedComputers(AssessmentData data, Dictionary<int, List<string>> computerIps)
        {
            SortedDictionary<string, int> computersLookup = new SortedDictionary<string, int>();
            // A cache that lasts for one call, so each DomainId is resolved through GetDomainName
            // once no matter how many computers share it.
            Dictionary<int, string> cachedDomainNames = new Dictionary<int, string>();

            foreach (int computerId in computerIps.Keys)
            {
                Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);

                string name = computer.Name;
                string domainName = string.Empty;
                if (computer.Domain != null && computer.Domain.Name != null)
                {
                    domainName = computer.Domain.Name;
                }

                // Falls back to the domain id only when the loaded Domain object gave no usable
                // name. Ids of 0 or less are treated as having no domain.
                if (string.IsNullOrWhiteSpace(domainName))
                {
                    if (computer.DomainId > 0)
                    {
                        if (!cachedDomainNames.ContainsKey(computer.DomainId))
                        {
                            // GetDomainName takes the id as a string, hence the concatenation with
                            // an empty string.
                            string computerDomainName = data.GetDomainName(computer.DomainId + "", true);
                            cachedDomainNames.Add(computer.DomainId, computerDomainName);
                        }
                        domainName = cachedDomainNames[computer.DomainId];
                    }
                }

                // For example, computer PC01 in domain CORP becomes CORP/PC01, and an empty domain
                // leaves PC01. A whitespace-only name returned by GetDomainName still passes this
                // IsNullOrEmpty check and is prefixed.
                if (!string.IsNullOrEmpty(domainName))
                {
                    name = domainName + "/" + name;
                }

                if(!computersLookup.ContainsKey(name))
                {
                    computersLookup.Add(name, computerId);
                }
            }

            return computersLookup;
        }

        /// <summary>
        /// Same null-theme rule and the same products as GetPotentialLiabilityMonetaryValues, but
        /// each amount is formatted with decimal.ToString, so the text follows the current culture.
        /// </summary>
        public static PotentialLiabilitySummary GetPotentialLiability(AssessmentData data, ReportTheme theme)
        {
            if (theme == null) return null;

            Dictionary<string, int> counts = GetSensitiveDataCounts(data);
            decimal cost = 233;
            decimal liability = theme.GetConvertedCurrencyAmount(cost);

            PotentialLiabilitySummary liabilitySummary = new PotentialLiabilitySummary();
            liabilitySummary.SSN = (counts["SSN"] * liability).ToString();
            liabilitySummary.DL = (counts["DL"] * liability).ToString();
            liabilitySummary.ACH = (counts["ACH"] * liability).ToString();
            liabilitySummary.Visa = (counts["Visa"] * liability).ToString();
            liabilitySummary.DiscoverCard = (counts["Discover Card"] * liability).ToString();
            liabilitySummary.MasterCard = (counts["MasterCard"] * liability).ToString();
            liabilitySummary.Amex = (counts["Amex"] * liability).ToString();
            liabilitySummary.Diners = (counts["Diners"] * liability).ToString();
            liabilitySummary.Other = (counts["Other"] * liability).ToString();

            return liabilitySummary;
        }

        /// <summary>
        /// Reports only the counts, as strings, with no theme involved; it reads the nine
        /// SeriesLabels keys.
        /// </summary>
        public static SensitiveDataSummary GetSensitiveData(AssessmentData data)
        {
            Dictionary<string, int> counts = GetSensitiveDataCounts(data);

            SensitiveDataSummary sensitiveDataSummary = new SensitiveDataSummary();
            sensitiveDataSummary.SSN = counts["SSN"].ToString();
            sensitiveDataSummary.DL = counts["DL"].ToString();
            sensitiveDataSummary.ACH = counts["ACH"].ToString();
            sensitiveDataSummary.Visa = counts["Visa"].ToString();
            sensitiveDataSummary.DiscoverCard = counts["Discover Card"].ToString();
            sensitiveDataSummary.MasterCard = counts["MasterCard"].ToString();
            sensitiveDataSummary.Amex = counts["Amex"].ToString();
            sensitiveDataSummary.Diners = counts["Diners"].ToString();
            sensitiveDataSummary.Other = counts["Other"].ToString();

            return sensitiveDataSummary;
        }

        /// <summary>
        /// Counts sensitive-data entries per report category. When precomputedFilenames is given it
        /// is used as is; each of its outer values maps a data type to its list of matched entries.
        /// Every SeriesLabels key is present in the result, starting at 0, so callers can index it
        /// directly.
        /// </summary>
        public static Dictionary<string, int> GetSensitiveDataCounts(AssessmentData data, SortedDictionary<string, SortedDictionary<string, List<string>>> precomputedFilenames = null)
        {
            Dictionary<string, int> liabilityStats = new Dictionary<string, int>();

            foreach (var label in SeriesLabels)
            {
                liabilityStats[label] = 0;
            }

            SortedDictionary<string, SortedDictionary<string, List<string>>> filenames;
            if (precomputedFilenames != null)
            {
                filenames = precomputedFilenames;
            }
            else
            {
                // Load from database if not precomputed
                Dictionary<int, List<string>> computerIps = GetComputerIps(data);
                SortedDictionary<string, int> sortedComputers = GetSortedComputers(data, computerIps);
                
                filenames = new SortedDictionary<string, SortedDictionary<string, List<string>>>();
                // Computers are visited in display-name order. A key returned for more than one
                // computer is overwritten, so the later computer's entries replace the earlier
                // ones.
                foreach (int computerId in sortedComputers.Values)
                {
                    SortedDictionary<string, SortedDictionary<string, List<string>>> computerData = data.GetSensitiveDataForComputerId(computerId);
                    foreach (var kvp in computerData)
                    {
                        filenames[kvp.Key] = kvp.Value;
                    }
                }
            }

            // Entries are gathered per data type before counting, so each count is the total
            // number of list items across all keys, duplicates included. DOB entries are skipped
            // entirely.
            var dataTypeCounts = new Dictionary<string, List<string>>();
            foreach (var fileData in filenames.Values)
            {
                foreach (var dataTypeEntry in fileData)
                {
                    var dataType = dataTypeEntry.Key;
                    if (dataType == "DOB") continue;

                    List<string> entries;
                    if (!dataTypeCounts.TryGetValue(dataType, out entries))
                    {
                        entries = new List<string>();
                        dataTypeCounts[dataType] = entries;
                    }
                    entries.AddRange(dataTypeEntry.Value);
                }
            }

            // Maps raw data type names to categories by substring, in this order. "Mastercard
            // Diners Club Alliance" therefore becomes MasterCard before the diners test is
            // reached, and "American Express" becomes Amex. Any other name must equal a label
            // exactly, since this dictionary compares case-sensitively, or it is counted as Other;
            // for example, "SSN" stays SSN while "Visa Electron" goes to Other.
            foreach (var kvp in dataTypeCounts)
            {
                var dataType = kvp.Key;
                if (dataType.ContainsIgnoreCase("mastercard")) dataType = "MasterCard";
                else if (dataType.ContainsIgnoreCase("express")) dataType = "Amex";
                else if (dataType.ContainsIgnoreCase("diners")) dataType = "Diners";
                else if (dataType.ContainsIgnoreCase("discover")) dataType = "Discover Card";

                if (!liabilityStats.ContainsKey(dataType))
                {
                    liabilityStats["Other"] += kvp.Value.Count;
                }
                else
                {
                    liabilityStats[dataType] += kvp.Value.Count;
                }
            }

            return liabilityStats;
        }

        /// <summary>
        /// Returns an entry for each id that GetComputerIds gives for the "id &gt;= 0" filter, with
        /// an empty list when a computer has no addresses. IpAddresses is read as a comma-separated
        /// string, and only the parts that parse as IPv4 are kept, so IPv6 entries are dropped.
        /// </summary>
        public static Dictionary<int, List<string>> GetComputerIps(AssessmentData data)
        {
            Dictionary<int, List<string>> computerIps = new Dictionary<int, List<string>>();

            List<int> computerIds = data.GetComputerIds("id >= 0");
            foreach (int computerId in computerIds)
            {
				Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Nics | AssessmentData.ComputerParts.Base);
                string ipAddresses = computer.IpAddresses;

                if(!computerIps.ContainsKey(computerId))
                {
                    computerIps.Add(computerId, new List<string>());
                }

                if(!string.IsNullOrWhiteSpace(ipAddresses))
                {
                    string[] ipAddress = ipAddresses.Split(',');
                    foreach (string ip in ipAddress)
                    {
                        if (IsIpv4Address(ip))
                        {
                            computerIps[computerId].Add(ip);
                        }
                    }
                }
                
            }

            return computerIps;
        }

        /// <summary>
        /// True only when IPAddress.TryParse succeeds and the address family is InterNetwork; IPv6
        /// text and unparsable input both give false.
        /// </summary>
        public static bool IsIpv4Address(string ipAddress)
        {
            bool isIpv4Address = false;
            System.Net.IPAddress newIp;
            if (System.Net.IPAddress.TryParse(ipAddress, out newIp))
            {
                if (newIp.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    isIpv4Address = true;
                }
            }
            return isIpv4Address;
        }

        /// <summary>
        /// Maps each Msba.Ip to its summed critical-patch count across both sources. The sources
        /// are concatenated, so an Ip present in both gets both contributions, and an Ip with no
        /// critical issues still appears with 0.
        /// </summary>
        public static Dictionary<string, int> GetMissingCriticalPatchesSummaryDictionary(AssessmentData data)
        {
            List<Msba> msbas = new List<Msba>();
            msbas.AddRange(data.GetMbsaUpdatesOutput());
            msbas.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates(-1));

            Dictionary<string, int> computerCriticalPatchCounts = new Dictionary<string, int>();
            foreach (Msba msba in msbas)
            {
                if (!computerCriticalPatchCounts.ContainsKey(msba.Ip))
                {
                    computerCriticalPatchCounts.Add(msba.Ip, 0);
                }

                foreach (MbsaIssue mbsaIssue in msba.IssueList)
                {
                    if (!string.IsNullOrEmpty(mbsaIssue.Score) && mbsaIssue.Score.ContainsIgnoreCase("(critical)"))
                    {
                        // The first space-separated token of Result is taken as the count, so a
                        // Result starting "3 " adds 3. If that token is not an integer, the
                        // exception is swallowed and the issue adds nothing.
                        string[] results = mbsaIssue.Result.Split(' ');
                        try
                        {
                            int count = Convert.ToInt32(results[0]);
                            computerCriticalPatchCounts[msba.Ip] += count;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            return computerCriticalPatchCounts;
        }


        /// <summary>
        /// Collects the ids of computers named by any NetworkIssueDetail of the six antivirus or
        /// antispyware issue types; other issue details are skipped. The HashSet drops repeats,
        /// while the list keeps the order in which ids are first seen.
        /// </summary>
        public static List<int> GetComputerIdsWithoutAntiVirusAndAntiSpyware(List<IssueDetail> issuesList)
        {
            List<int> antiVirusAndAntiSpywareIssemComputerIds = new List<int>();
            HashSet<int> set = new HashSet<int>();

            foreach (IssueDetail issueDetail in issuesList)
            {
                var nid = issueDetail as NetworkIssueDetail;
                if (nid == null) continue;

                if (nid.IssueType != Issue.NetworkIssueType.AntiSpywareNotInstalled &&
                   nid.IssueType != Issue.NetworkIssueType.AntiSpywareNotEnabled &&
                   nid.IssueType != Issue.NetworkIssueType.AntiSpywareNotUpToDate &&
                   nid.IssueType != Issue.NetworkIssueType.AntiVirusNotInstalled &&
                   nid.IssueType != Issue.NetworkIssueType.AntiVirusNotEnabled &&
                   nid.IssueType != Issue.NetworkIssueType.AntiVirusNotUpToDate) continue;

                foreach (int computerId in nid.ComputerIds)
                {
                    if (set.Add(computerId))
                    {
                        antiVirusAndAntiSpywareIssemComputerIds.Add(computerId);
                    }
                }
            }
            return antiVirusAndAntiSpywareIssemComputerIds;
        }


        public static string GetMaskedData(string s, string dataType)
        {
            return s;
        }

        /// <summary>
        /// Holds the nine category keys in report order. GetSensitiveDataCounts seeds its result
        /// from this array, and the other methods index those keys by name, so renaming or removing
        /// a label makes those lookups throw KeyNotFoundException.
        /// </summary>
        public static readonly string[] SeriesLabels = new[] { "SSN", "DL", "ACH", "Visa", "Discover Card", "MasterCard", "Amex", "Diners", "Other" };
    }

    /// <summary>
    /// Holds liability amounts per category as decimals. It is filled by
    /// GetPotentialLiabilityMonetaryValues and summed by GetPotentialLiabilityTotalMonetaryValue,
    /// and all nine values default to 0.
    /// </summary>
    public class PotentialLiabilityMonetaryValues
    {
        public decimal SSN { get; set; }
        public decimal DL { get; set; }
        public decimal ACH { get; set; }
        public decimal Visa { get; set; }
        public decimal DiscoverCard { get; set; }
        public decimal MasterCard { get; set; }
        public decimal Amex { get; set; }
        public decimal Diners { get; set; }
        public decimal Other { get; set; }
    }
}
