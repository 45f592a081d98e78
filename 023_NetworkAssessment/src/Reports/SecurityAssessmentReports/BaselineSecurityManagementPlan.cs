/*
 * Creates the "Baseline Security Management Plan" document by delegating to
 * SecurityManagementPlan.GenerateAssessmentDocumentBytes with every input passed through
 * unchanged, followed by that fixed title and a literal true.
 */
using Independentsoft.Office.Odf;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;
using static NetworkAssessment.Util.IssueDetail;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class BaselineSecurityManagementPlan
    {


        /// <summary>
        /// Unlike the risk report wrappers, this signature takes no makeReadOnly flag, scans array
        /// or custom template, so the callee receives only these fifteen inputs.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // Positional forwarding means that any parameter added or reordered in the callee must
            // be matched here.
            return Reports.SecurityAssessmentReports.SecurityManagementPlan.GenerateAssessmentDocumentBytes(theme, reportStyle, data, reportParameterCollection, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, "Baseline Security Management Plan", true);
        }
    }
}
