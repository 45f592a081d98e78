/*
 * Supplies issue details for the client risk report by passing every input, unchanged and in the
 * same order, to one static helper in SecurityIssueUtil and returning that helper's list as is.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.ReportSecurityAssessment.Interfaces;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.ReportSecurityAssessment
{
    public class ReportSecurityAssessmentClientRiskService : IReportSecurityAssessmentClientRiskService
    {
        /// <summary>
        /// The class keeps no fields, so calls do not affect each other. Any checks on the
        /// arguments, null handling included, happen only inside the helper.
        /// </summary>
        public List<IssueDetail> GetIssueDetails(SecurityAssessment data,
            Issue.ReportParameterCollection reportParameterCollection,
            OpenVasBuilder openVasBuilder,
            List<OpenVas7Scan> internalScans,
            List<WifiScan> wifiScans,
            global::NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            List<IssueDetail> oldIssueList)
        {
            // Nothing here filters, sorts or copies the returned list, so callers get exactly what
            // the helper builds.
            return SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet, oldIssueList);
        }
    }
}
