/*
 * Holds one POAM entry for a control. It carries the control's text id, numeric id and
 * descriptions, followed by free-text tracking fields for the weakness, owner, estimate,
 * milestones, status, risk and responsibility.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class ControlIssue
    {
        /// <summary>
        /// A string here, unlike the long ControlId in ControlTechnicalIssueMapping and
        /// Requirement; the numeric key is Id.
        /// </summary>
        public string ControlId { get; set; }
        public long Id { get; set; }
        public string ControlShortDesc { get; set; }
        public string ControlLongDesc { get; set; }
        public string ImplementationStatus { get; set; }
        public string Weakness { get; set; }
        public string ResponsibleOffice { get; set; }
        public string ResourceEstimate { get; set; }
        /// <summary>
        /// Nullable, so an entry can be stored without a planned completion date.
        /// </summary>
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
