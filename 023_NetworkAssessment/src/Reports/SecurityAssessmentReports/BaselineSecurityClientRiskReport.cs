/*
 * Builds the risk report titled "Baseline Risk Report" by passing every input straight to
 * SecurityClientRiskReport.GenerateAssessmentDocumentBytes, adding only that title and a literal
 * true; the byte array returned is exactly what that call produces.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class BaselineSecurityClientRiskReport
    {


        /// <summary>
        /// Arguments are forwarded by position in their declared order, so adding or reordering a
        /// parameter here or in the callee must be mirrored in the call below.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, global::NetworkAssessment.SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, NetworkAssessment.Util.CustomReports.CustomReportTemplate finalCustomReportTemplate = null)
        {
            // When the caller omits finalCustomReportTemplate it stays null and is handed on as
            // null.
            return Reports.SecurityAssessmentReports.SecurityClientRiskReport.GenerateAssessmentDocumentBytes(theme, reportStyle, data, reportParameterCollection, makeReadOnly, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, "Baseline Risk Report", true, finalCustomReportTemplate);
        }
    }
}
