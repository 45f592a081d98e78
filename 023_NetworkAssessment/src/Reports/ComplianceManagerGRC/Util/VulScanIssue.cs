/*
 * Holds one POAM entry for a vulnerability scan finding: its severity, issue name, IP, host and
 * MAC address, scan date, and the shared tracking fields. CMGRCIssueDetailUtil reads IssueName, IP
 * and ImplementationStatus to decide which line items count as resolved.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class VulScanIssue
    {
        public string Severity { get; set; }
        /// <summary>
        /// Before the search, '&lt;' in IssueName becomes &amp;lt;, and the escaped name must be
        /// followed by " /" in a run's text.
        /// </summary>
        public string IssueName { get; set; }
        public string IP { get; set; }
        public string Host { get; set; }
        public string MACAddress { get; set; }
        /// <summary>
        /// ScanDate is always set, whereas ScheduledCompletionDate below can be null.
        /// </summary>
        public DateTime ScanDate { get; set; }
        public string ImplementationStatus { get; set; }
        public string ResponsibleOffice { get; set; }
        public string ResourceEstimate { get; set; }
        public DateTime? ScheduledCompletionDate { get; set; }
        public string Milestones { get; set; }
        public string ChangesToMilestones { get; set; }
        public string WeaknessIdentified { get; set; }
        public string Status { get; set; }
        public string RiskPriority { get; set; }
        public string RiskResponse { get; set; }
        public string Impact { get; set; }
        public string Likelihood { get; set; }
        public string Responsibility { get; set; }
    }
}
