/*
 * Holds one POAM entry for a standard's requirement. It carries the standard's name, variant and
 * id, the requirement's text id, numeric id and descriptions, and then the same tracking fields as
 * ControlIssue.
 */
using System;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class StandardsIssue
    {
        public string StandardName { get; set; }
        public string StandardVariant { get; set; }
        public long StandardId { get; set; }
        /// <summary>
        /// A text identifier, while StandardId and Id hold the numeric keys.
        /// </summary>
        public string RequirementId { get; set; }
        public long Id { get; set; }
        public string RequirementShortDesc { get; set; }
        public string RequirementLongDesc { get; set; }
        public string ImplementationStatus { get; set; }
        public string Weakness { get; set; }
        public string ResponsibleOffice { get; set; }
        public string ResourceEstimate { get; set; }
        /// <summary>
        /// Nullable, so an entry can be stored without a scheduled completion date, while the other
        /// tracking values are free text that may be empty.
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
