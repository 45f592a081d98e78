/*
 * Rolls per-host vulnerability scan results into one summary per host. GetHostIssueSummary walks
 * each host's list of AlridexScanResult records. It sorts each result into a band by its CVSS
 * score, tracks the highest score, gathers distinct port strings and counts results flagged as
 * known exploited vulnerabilities. It then stores the totals in a HostIssueSummary under the same
 * host key. The remaining types are plain data carriers for scan findings, device details, report
 * filters, severity counts and ticket references.
 */
using NetworkAssessment.KnownExploitedVulnerabilities.Models;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.VulScan.Util
{
    public class VulScanUtil
    {
        /// <summary>
        /// Each key of the input yields one entry in the result. Host on each summary is left
        /// unset, so the host is read from the dictionary key. A null result list for a host, a
        /// null Port, or a null KnownExploitedVulnerability on a result throws.
        /// </summary>
        public static Dictionary<string, HostIssueSummary> GetHostIssueSummary(Dictionary<string, List<AlridexScanResult>> keyValuePairs)
        {
            Dictionary<string, HostIssueSummary> summary = new Dictionary<string, HostIssueSummary>();
            foreach (string host in keyValuePairs.Keys)
            {
                if (summary.ContainsKey(host))
                    continue;

                int criticalSeverity = 0;
                int highSeverity = 0;
                int medSeverity = 0;
                int lowSeverity = 0;
                double highestCvss = 0;
                List<string> ports = new List<string>();
                bool isZenmerio = false;
                int kevCount = 0;

                foreach (AlridexScanResult r in keyValuePairs[host])
                {
                    #region Listing Issue Counts + Highest CVSS Rating
                    // The bands are tested from the top down, so each result lands in at most one.
                    // For example, 9.5 is critical, 7.0 is high, 6.9 is medium and 1.0 is low,
                    // while scores below 1.0, including 0, fall into no band.
                    if (r.Cvss >= 9.0)
                        criticalSeverity++;
                    else if (r.Cvss >= 7.0)
                        highSeverity++;
                    else if (r.Cvss >= 4.0)
                        medSeverity++;
                    else if (r.Cvss >= 1.0)
                        lowSeverity++;

                    // Because highestCvss starts at 0, a host whose results all score 0 or less,
                    // or that has no results, reports 0.
                    if (r.Cvss > highestCvss)
                        highestCvss = r.Cvss;
                    #endregion
                    #region Listing Open Ports
                    // Port may hold a comma-separated list, and each piece is kept once per host
                    // by exact string match. For example, "80,443" followed by "443" gives two
                    // ports. Pieces are not trimmed, so " 443" and "443" count as different.
                    string[] portsString = r.Port.Split(',');
                    foreach (string port in portsString)
                    {
                        if (!ports.Contains(port))
                        {
                            ports.Add(port);
                        }
                    }
                    // Becomes true once any result on the host is flagged, and later results never
                    // clear it.
                    if (r.IsZenmerio)
                    {
                        if (!isZenmerio)
                        {
                            isZenmerio = true;
                        }                       
                    }
                    // Counts every flagged result, so two results carrying the flag add 2 even
                    // when they describe the same issue.
                    if (r.KnownExploitedVulnerability.IsKnownExploitedVulnerability)
                        kevCount++;
                    #endregion
                }
                // OpenPorts is the number of distinct port strings gathered above, and Ports is
                // that same list.
                summary.Add(host, new HostIssueSummary { 
                    OpenPorts = ports.Count, CriticalSeverity = criticalSeverity, HighSeverity = highSeverity, MedSeverity = medSeverity, LowSeverity = lowSeverity, HighestCvss = highestCvss, 
                    Ports = ports, IsZenmerio = isZenmerio, KnownExploitedVulnerabilities = kevCount
                });
            }
            return summary;
        }
    }

    /// <summary>
    /// One scan finding with its location, score, descriptive text, affected nodes and linked
    /// tickets. GetHostIssueSummary reads only Cvss, Port, IsZenmerio and
    /// KnownExploitedVulnerability.
    /// </summary>
    public class AlridexScanResult
    {
        #region Info Properties
        public string Ip { get; set; }
        public string Hostname { get; set; }
        public string MacAddress { get; set; }
        public string Oid { get; set; }

        public string Device { get; set; }
        public double Cvss { get; set; }
        public string Cves { get; set; }
        public string Port { get; set; }
        public string Issue { get; set; }
        public string Severity { get; set; }
        public List<string> AffectedNodes { get; set; }
        public int AffectedNodesLength { get; set; }
        public List<string> AffectedNodesIvsFormatted { get; set; }
        public List<string> AffectedNodesEvsFormatted { get; set; }
        public List<DeviceInfo> DeviceInfoList { get; set; }
        public System.DateTime LastDetected { get; set; }
        public string LastDetectedFormatted { get; set; }
        public string NvtSummary { get; set; }
        public string NvtVulnerabilityDetectionResult { get; set; }
        public string NvtImpact { get; set; }
        public string NvtSolution { get; set; }
        public string NvtVulnerabilityInsight { get; set; }
        public string NvtVulnerabilityDetectionMethod { get; set; }
        public string NvtProductDetectionResult { get; set; }
        public string NvtReferences { get; set; }
        public List<string> Appliances { get; set; }
        public bool IsSelected { get; set; }
        public string ScanType { get; set; }

        public bool IsZenmerio { get; set; }
        /// <summary>
        /// Starts as an empty list, so tickets can be added without a null check. The other list
        /// properties start null.
        /// </summary>
        public List<AlridexTicket> PsaTickets { get; set; } = new List<AlridexTicket>();
        public KnownExploitedVulnerability KnownExploitedVulnerability { get; set; }
        #endregion
        #region Device Info
        /// <summary>
        /// As a struct, an element read from DeviceInfoList is a copy, and changing it leaves the
        /// stored element unchanged.
        /// </summary>
        public struct DeviceInfo
        {
            public string Ip { get; set; }
            public string Hostname { get; set; }
            public string MacAddress { get; set; }
            public string Identifier { get; set; }
            public bool IsInternal { get; set; }
            public bool IsZenmerio { get; set; }
            public bool IsDiscovery { get; set; }
        }
        #endregion
    }

    /// <summary>
    /// Dates are held as strings and are not parsed here.
    /// </summary>
    public class FilterSettings
    {
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public CvssFilters.CvssSeverityLevel[] CvssSeverityLevels { get; set; }
        public string[] ScanTypes { get; set; }
        /// <summary>
        /// Show only known exploited vulnerabilities
        /// </summary>
        public bool KnownExploitedVulnerabilities { get; set; }
    }

    public class Statistics
    {
        public string Severity { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// As a struct, a summary read from the dictionary is a copy, and changes to it are lost unless
    /// it is stored back. Ports still refers to the same list instance.
    /// </summary>
    public struct HostIssueSummary
    {
        public string Host { get; set; }
        public int OpenPorts { get; set; }
        public int CriticalSeverity { get; set; }
        public int HighSeverity { get; set; }
        public int MedSeverity { get; set; }
        public int LowSeverity { get; set; }
        public double HighestCvss { get; set; }
        public List<string> Ports { get; set; }
        public bool IsZenmerio { get; set; }
        public int KnownExploitedVulnerabilities { get; set; }
    }

    public class AlridexTicket
    {
        public long Id { get; set; }
        public string TicketNumber { get; set; }
        public string FullUrl { get; set; }
    }
}
