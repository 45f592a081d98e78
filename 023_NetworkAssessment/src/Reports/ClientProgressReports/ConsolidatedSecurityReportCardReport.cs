/*
 * Summarises OpenVAS 7 scan results for external vulnerability reporting. ExtVulData totals issue
 * counts, hosts and open ports across every scan and sets a flag when any issue count is positive.
 * ExtVulSecurityIssue is a flat record of one scan result, and its static builder walks scans,
 * then NVTs, then results to produce one record per non-log result. Both cast the supplied builder
 * to OpenVas7Builder, so any other builder type throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    /// <summary>
    /// Aggregate counters filled once by the constructor; the fields are public and are not
    /// recalculated afterwards.
    /// </summary>
    public class ExtVulData
    {
        public int totalHigh = 0;
        public int totalMedium = 0;
        public int totalLow = 0;
        public int totalFalsePositive = 0;
        public int totalHosts = 0;
        public int totalOpenPorts = 0;
        public bool haveIssues = false;

        /// <summary>
        /// The builder must be a non-null OpenVas7Builder; a null or different builder fails at the
        /// cast or the GetScans call.
        /// </summary>
        public ExtVulData(
            OpenVasBuilder currentOpenVasBuilder
        )
        {
            var currentOpenvas = (OpenVas7Builder)currentOpenVasBuilder;
            var scans = currentOpenvas.GetScans().ToArray();
            foreach (var scan in scans)
            {
                totalHigh += scan.totalIssuesHigh;
                totalMedium += scan.totalIssuesMedium;
                totalLow += scan.totalIssuesLow;
                totalFalsePositive += scan.totalIssuesFalsePositive;
                // Hosts are counted as one per scan, not by distinct IP, so two scans of the same
                // address count as two hosts.
                totalHosts++;
                totalOpenPorts += scan.totalPorts;
            };

            // False positives count toward haveIssues, while open ports do not. For example,
            // totals of 0/0/0 issues with 12 ports give false, and a single false positive gives
            // true.
            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0)
            {
                haveIssues = true;
            }
            else
            {
                haveIssues = false;
            }
        }
    }

    /// <summary>
    /// One reportable finding: scan date and IP, the result's severity and CVSS score, and the NVT
    /// and result text fields copied unchanged.
    /// </summary>
    public class ExtVulSecurityIssue
    {
        public DateTime ScanRunDate = DateTime.MinValue;
        public string ScanIp = "";
        public string Severity = "";
        /// <summary>
        /// The -1 default is always replaced, because the constructor assigns CVSS from the result.
        /// </summary>
        public double CVSS = -1;

        public string NvtPortDisplay = "";
        public string NvtName = "";
        public string NvtOid = "";
        public string Summary = "";
        public string VulnerabilityDetectionResult = "";
        public string Impact = "";
        public string Solution = "";
        public string VulnerabilityInsight = "";
        public string VulnerabilityDetectionMethod = "";
        public string ProductDetectionResult = "";
        public string References = "";

        public ExtVulSecurityIssue(
            DateTime scanRunDate,
            string scanIp,
            string severity,
            double cVSS,
            string nvtPortDisplay,
            string nvtName,
            string nvtOid,
            string summary,
            string vulnerabilityDetectionResult,
            string impact,
            string solution,
            string vulnerabilityInsight,
            string vulnerabilityDetectionMethod,
            string productDetectionResult,
            string references
        )
        {
            ScanRunDate = scanRunDate;
            ScanIp = scanIp;
            Severity = severity;
            CVSS = cVSS;
            NvtPortDisplay = nvtPortDisplay;
            NvtName = nvtName;
            NvtOid = nvtOid;
            Summary = summary;
            VulnerabilityDetectionResult = vulnerabilityDetectionResult;
            Impact = impact;
            Solution = solution;
            VulnerabilityInsight = vulnerabilityInsight;
            VulnerabilityDetectionMethod = vulnerabilityDetectionMethod;
            ProductDetectionResult = productDetectionResult;
            References = references;
        }

        /// <summary>
        /// Returns a new list in scan order, then NVT order, then result order. Scans that report
        /// no wanted issues are skipped without looking at their NVTs.
        /// </summary>
        public static List<ExtVulSecurityIssue> GetExtVulSecurityIssues(
            OpenVasBuilder currentOpenVasBuilder
        )
        {
            var extVulSecurityIssues = new List<ExtVulSecurityIssue>();

            var currentOpenvas = (OpenVas7Builder)currentOpenVasBuilder;
            var scans = currentOpenvas.GetScans().ToArray();

            foreach (var scan in scans)
            {
                // A scan's NVTs are skipped whole when its totalWantedIssues is zero or negative,
                // even if some of its results have a severity other than "Log".
                if (scan.totalWantedIssues <= 0)
                {
                    continue;
                }

                foreach (OpenVas7Nvt nvtIssue in scan.nvtList)
                {
                    foreach (var result in nvtIssue.resultList)
                    {

                        // Results whose severity is exactly "Log" are dropped; the comparison is
                        // ordinal and case-sensitive, so "log" would be kept.
                        if (result.severity == "Log")
                        {
                            continue;
                        }
                        else
                        {

                            var scanRunDate = scan.runDate;
                            var scanIp = scan.ip;
                            var severity = result.severity;
                            var cVSS = result.cvss;

                            var nvtPortDisplay = "";
                            // The port text is filled only for a positive port number; port 0 or
                            // below gives an empty display string.
                            if (nvtIssue.port > 0)
                            {
                                nvtPortDisplay = nvtIssue.portDisplay;
                            }

                            var nvtName = nvtIssue.nvtName;
                            var nvtOid = nvtIssue.nvtOid;
                            var summary = result.summary;
                            var vulnerabilityDetectionResult = result.vulnerabilityDetectionResult;
                            var impact = result.impact;
                            var solution = result.solution;
                            var vulnerabilityInsight = result.vulnerabilityInsight;
                            var vulnerabilityDetectionMethod = result.vulnerabilityDetectionMethod;
                            var productDetectionResult = result.productDetectionResult;
                            var references = result.references;

                            var extVulSecurityIssue = new ExtVulSecurityIssue(
                                scanRunDate,
                                scanIp,
                                severity,
                                cVSS,
                                nvtPortDisplay,
                                nvtName,
                                nvtOid,
                                summary,
                                vulnerabilityDetectionResult,
                                impact,
                                solution,
                                vulnerabilityInsight,
                                vulnerabilityDetectionMethod,
                                productDetectionResult,
                                references
                            );

                            extVulSecurityIssues.Add(extVulSecurityIssue);
                        }
                    }
                }
            }

            return extVulSecurityIssues;
        }
    }
}
