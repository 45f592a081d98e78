/*
 * Holds one POAM entry for a technical issue: its name, description and affected items, with the
 * same free-text tracking fields used by the other POAM issue types. POAM also uses this shape for
 * its data security and Azure AD issues.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class TechnicalIssue
    {
        public string ImplementationStatus { get; set; }
        public string TechnicalIssueName { get; set; }
        public string TechnicalIssueDesc { get; set; }
        /// <summary>
        /// Typed as a list of object, so it can hold items of any type, and code that reads them
        /// has to check each item's type.
        /// </summary>
        public List<object> Affects { get; set; }
        public string ResponsibleOffice { get; set; }
        public string ResourceEstimate { get; set; }
        /// <summary>
        /// Nullable, so no completion date has to be planned.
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
