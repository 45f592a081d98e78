/*
 * Groups a plan of action's issues by kind (technical, control, standards, vulnerability scan,
 * data security and Azure AD), with a completion flag for four of those kinds.
 * CMGRCIssueDetailUtil reads VulScanIssues from it and uses the entries marked Complete.
 */
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class POAM
    {
        public List<TechnicalIssue> TechnicalIssues { get; set; }   
        public List<ControlIssue> ControlIssues { get; set; }
        public List<StandardsIssue> StandardsIssues { get; set; }
        public List<VulScanIssue> VulScanIssues { get; set; }
        /// <summary>
        /// Data security and Azure AD issues reuse the TechnicalIssue shape and have no completion
        /// flag of their own.
        /// </summary>
        public List<TechnicalIssue> DataSecurityIssues { get; set; }
        public List<TechnicalIssue> AzureADIssues { get; set; }

        public bool TechnicalComplete { get; set; }
        public bool ControlComplete { get; set; }
        public bool StandardsComplete { get; set; }
        public bool VulScanComplete { get; set; }
    }
}
