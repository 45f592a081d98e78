using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml.Packaging;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.VulScan;
using NetworkAssessment.style;
using Xunit;
using Severity = NetworkAssessment.Reports.VulScan.VulScanExecutiveSummaryReport.Severity;

namespace NetworkAssessment.Tests
{
    // J023.29: the vulnerability scan executive summary is written from a month of scan figures, with its trend
    // charts, top findings and recent scans, and opens as a document naming the site and the top finding.
    public class SecVulScanReportTests
    {
        [Fact]
        public void ExecutiveSummaryIsWritten()
        {
            var weeks = new List<DateTime> { new DateTime(2024, 3, 4), new DateTime(2024, 3, 11) };
            var months = new List<DateTime> { new DateTime(2024, 2, 1), new DateTime(2024, 3, 1) };
            var vars = new VulScanExecutiveSummaryReportVariables
            {
                CreatedOnDateString = "2024-03-15", SiteString = "Head Office", MonthToMonthString = "Feb 2024 - Mar 2024",
                DevicesScanned = 4, VulnerableDevices = 3, SecureDevices = 1, VulnerablePercent = 75, SecurePercent = 25,
                Critical = 1, High = 2, Medium = 3, Low = 4, Severity = Severity.Critical, SeverityText = "Critical",
                VulnerableDevicesCountAndPercentString = VulScanExecutiveSummaryReport.GetVulnerableDevicesCountAndPercentString(3, 4),
                SecureDevicesCountAndPercentString = VulScanExecutiveSummaryReport.GetSecureDevicesCountAndPercentString(1, 4),
                Scans = 2, InternalScans = 1, ExternalScans = 1, TotalCriticalVulnerabilities = 1, InternalCritical = 1,
                DevicesAffectedCritical = 1, TotalHighVulnerabilities = 2, ExternalHigh = 2, DevicesAffectedHigh = 2,
                VulnerabilitiesOverTimeWeeklyDates = weeks, NewVsResolvedWeeklyDates = weeks,
                VulnerabilitiesOverTimeCriticalWeeklyList = new List<int> { 2, 1 }, VulnerabilitiesOverTimeHighWeeklyList = new List<int> { 3, 2 },
                VulnerabilitiesOverTimeMediumWeeklyList = new List<int> { 3, 3 }, VulnerabilitiesOverTimeLowWeeklyList = new List<int> { 5, 4 },
                NewVsResolvedNewWeeklyList = new List<int> { 4, 1 }, NewVsResolvedResolvedWeeklyList = new List<int> { 0, 3 },
                VulnerabilitiesOverTimeMonthlyDates = months, NewVsResolvedMonthlyDates = months,
                VulnerabilitiesOverTimeCriticalMonthlyList = new List<int> { 2, 1 }, VulnerabilitiesOverTimeHighMonthlyList = new List<int> { 3, 2 },
                VulnerabilitiesOverTimeMediumMonthlyList = new List<int> { 3, 3 }, VulnerabilitiesOverTimeLowMonthlyList = new List<int> { 5, 4 },
                NewVsResolvedNewMonthlyList = new List<int> { 6, 2 }, NewVsResolvedResolvedMonthlyList = new List<int> { 1, 4 },
                TopFiveVulnerabilities = new List<SeverityIssueDevicesAffected> { new SeverityIssueDevicesAffected(Severity.Critical, "OpenSSH Remote Code Execution", 1) },
                TopFiveKnownExploitedVulnerabilities = new List<SeverityIssueDevicesAffected>(),
                MostRecentInternalScans = new List<VulScanExecutiveSummaryScan> { new VulScanExecutiveSummaryScan(new DateTime(2024, 3, 12), 3, 1, 0, 3, 4) },
                MostRecentExternalScans = new List<VulScanExecutiveSummaryScan> { new VulScanExecutiveSummaryScan(new DateTime(2024, 3, 13), 1, 0, 2, 0, 0) },
            };

            using (var stream = new VulScanExecutiveSummaryReport().GenerateDocumentStream(DefaultTheme.Create(), new DefaultIndependentSoftStyle(), vars))
            using (var doc = WordprocessingDocument.Open(stream, false))
            {
                string text = doc.MainDocumentPart.Document.Body.InnerText;
                Assert.Contains("Head Office", text);
                Assert.Contains("OpenSSH Remote Code Execution", text);
            }
        }
    }
}
