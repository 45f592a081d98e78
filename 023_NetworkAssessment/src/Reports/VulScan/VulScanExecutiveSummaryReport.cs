/*
 * Holds the figures for a vulnerability-scan executive summary: device counts and percentages,
 * per-severity totals, weekly and monthly chart series, top-five issue tables and lists of recent
 * internal and external scans. Callers fill every value through public setters. The only
 * computation is summing one scan's four severity counts, which GetHighestTotalVulnerabilities
 * then uses to find the largest sum across both recent-scan lists.
 */
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.VulScan
{
    /// <summary>
    /// A property bag for one report. List properties start as null unless a caller assigns them,
    /// so code reading them has to handle null, as GetHighestTotalVulnerabilities does.
    /// </summary>
    public class VulScanExecutiveSummaryReportVariables
    {
        public string CreatedOnDateString { get; set; }
        public string SiteString { get; set; }
        public string DevicesString { get; set; }
        public string MonthToMonthString { get; set; }

        //Devices Scanned
        public int DevicesScanned { get; set; }
        public int VulnerableDevices { get; set; }
        public int SecureDevices { get; set; }
        /// <summary>
        /// The percentages are stored as whole numbers set by the caller. Nothing here derives them
        /// from DevicesScanned or checks that the two add up to 100.
        /// </summary>
        public int VulnerablePercent { get; set; }
        public int SecurePercent { get; set; }

        //Vulnerability Scanning
        public int Low { get; set; }
        public int Medium { get; set; }
        public int High { get; set; }
        public int Critical { get; set; }
        /// <summary>
        /// Each new instance fills this default through IL8NHelper._getstring. It keeps that text
        /// until a caller replaces it, whatever value Severity holds.
        /// </summary>
        public string SeverityText { get; set; } = IL8NHelper._getstring("VulScan Executive Summary Report", "S32", "Low");
        /// <summary>
        /// Nothing in this class keeps Severity and SeverityText in step, so a caller that changes
        /// one must update the other itself.
        /// </summary>
        public VulScanExecutiveSummaryReport.Severity Severity { get; set; }
        public string VulnerableDevicesCountAndPercentString { get; set; }
        public string SecureDevicesCountAndPercentString { get; set; }

        //Next Section (Report Table)
        public int Scans { get; set; }
        public int InternalScans { get; set; }
        public int ExternalScans { get; set; }
        public int VulnerabilitiesResolved { get; set; }
        public int KnownExploitedVulnerabilities { get; set; }

        //Critical Section
        public int TotalCriticalVulnerabilities { get; set; }
        public int KnownExploitedCriticalVulnerabilities { get; set; }
        public int DevicesAffectedCritical { get; set; }
        public int ResolvedVulnerabilitiesCritical { get; set; }
        public int InternalCritical { get; set; }
        public int ExternalCritical { get; set; }
        public int AgentsCritical { get; set; }

        //High Section
        public int TotalHighVulnerabilities { get; set; }
        public int KnownExploitedHighVulnerabilities { get; set; }
        public int DevicesAffectedHigh { get; set; }
        public int ResolvedVulnerabilitiesHigh { get; set; }
        public int InternalHigh { get; set; }
        public int ExternalHigh { get; set; }
        public int AgentsHigh { get; set; }


        //Medium Section
        public int TotalMediumVulnerabilities { get; set; }
        public int KnownExploitedMediumVulnerabilities { get; set; }
        public int DevicesAffectedMedium { get; set; }
        public int ResolvedVulnerabilitiesMedium { get; set; }
        public int InternalMedium { get; set; }
        public int ExternalMedium { get; set; }
        public int AgentsMedium { get; set; }

        //Low Section
        public int TotalLowVulnerabilities { get; set; }
        public int KnownExploitedLowVulnerabilities { get; set; }
        public int DevicesAffectedLow { get; set; }
        public int ResolvedVulnerabilitiesLow { get; set; }
        public int InternalLow { get; set; }
        public int ExternalLow { get; set; }
        public int AgentsLow { get; set; }

        //Vulnerabilities Over Time
        public List<DateTime> VulnerabilitiesOverTimeWeeklyDates { get; set; }
        public List<int> VulnerabilitiesOverTimeCriticalWeeklyList { get; set; }
        public List<int> VulnerabilitiesOverTimeHighWeeklyList { get; set; }
        public List<int> VulnerabilitiesOverTimeMediumWeeklyList { get; set; }
        public List<int> VulnerabilitiesOverTimeLowWeeklyList { get; set; }
        public List<DateTime> NewVsResolvedWeeklyDates { get; set; }
        public List<int> NewVsResolvedNewWeeklyList { get; set; }
        public List<int> NewVsResolvedResolvedWeeklyList { get; set; }
        public List<DateTime> VulnerabilitiesOverTimeMonthlyDates { get; set; }
        public List<int> VulnerabilitiesOverTimeCriticalMonthlyList { get; set; }
        public List<int> VulnerabilitiesOverTimeHighMonthlyList { get; set; }
        public List<int> VulnerabilitiesOverTimeMediumMonthlyList { get; set; }
        public List<int> VulnerabilitiesOverTimeLowMonthlyList { get; set; }
        public List<DateTime> NewVsResolvedMonthlyDates { get; set; }
        public List<int> NewVsResolvedNewMonthlyList { get; set; }
        public List<int> NewVsResolvedResolvedMonthlyList { get; set; }


        //Top Five Vulnerabilities (Table)
        public List<SeverityIssueDevicesAffected> TopFiveVulnerabilities { get; set; }
        public List<SeverityIssueDevicesAffected> TopFiveKnownExploitedVulnerabilities { get; set; }

        //Recent Scans (Table)
        public List<VulScanExecutiveSummaryScan> MostRecentInternalScans { get; set; }
        public List<VulScanExecutiveSummaryScan> MostRecentExternalScans { get; set; }

        /// <summary>
        /// Starts from 0, so null or empty scan lists give 0, and a scan whose total is not above 0
        /// never changes the result. Example: internal totals 12 and 30 with an external total of
        /// 25 give 30. Only the count is returned, not the scan it came from.
        /// </summary>
        public int GetHighestTotalVulnerabilities()
        {
            var highest = 0;

            if (MostRecentInternalScans != null)
            {
                foreach (var scan in MostRecentInternalScans)
                {
                    var totalVuln = scan.GetTotalVulnerabilities();
                    if (totalVuln > highest)
                    {
                        highest = totalVuln;
                    }
                }
            }

          

            // The external pass compares against the maximum left by the internal pass rather than
            // starting again from 0, so the result covers both lists together.
            if (MostRecentExternalScans != null)
            {
                foreach (var scan in MostRecentExternalScans)
                {
                    var totalVuln = scan.GetTotalVulnerabilities();
                    if (totalVuln > highest)
                    {
                        highest = totalVuln;
                    }
                }
            }

                return highest;
        }


    }

    /// <summary>
    /// One row of a top-five table: a severity, the issue text and how many devices it affects.
    /// </summary>
    public class SeverityIssueDevicesAffected
    {
        public VulScanExecutiveSummaryReport.Severity Severity { get; set; }
        public int DevicesAffected { get; set; }
        public string Issue { get; set; } = string.Empty;

        /// <summary>
        /// Assigns the issue exactly as passed, so a null argument replaces the empty-string
        /// default.
        /// </summary>
        public SeverityIssueDevicesAffected(VulScanExecutiveSummaryReport.Severity severity, string issue, int devicesAffected)
        {
            Severity = severity;
            Issue = issue;
            DevicesAffected = devicesAffected;
        }

        /// <summary>
        /// Leaves Severity at its type's default value, DevicesAffected at 0 and Issue as an empty
        /// string.
        /// </summary>
        public SeverityIssueDevicesAffected()
        { }
    }

    /// <summary>
    /// One recent scan: when it ran, how many devices it covered, and its count for each of the
    /// four severities.
    /// </summary>
    public class VulScanExecutiveSummaryScan
    {
        public DateTime ScannedTime { get; set; }
       public int ScannedDevices { get; set; }
        public int Critical { get; set; }
        public int High { get; set; }
        public int Medium { get; set; }
        public int Low { get; set; }

        public VulScanExecutiveSummaryScan(DateTime scannedTime, int scannedDevices, int critical, int high, int medium, int low)
        {
            ScannedTime = scannedTime;
            ScannedDevices = scannedDevices;
            Critical = critical;
            High = high;
            Medium = medium;
            Low = low;
        }

        /// <summary>
        /// Adds the four severity counts and ignores ScannedDevices. Example: 2 critical, 5 high,
        /// 10 medium and 3 low give 20.
        /// </summary>
        public int GetTotalVulnerabilities()
        {
            return Critical + High + Medium + Low;
        }
    }
}
