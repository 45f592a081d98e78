/*
 * Generates the "Baseline Security Management Plan" through SecurityManagementPlan2, handing over
 * the current and previous scans, survey issues and exception worksheets as received, then the
 * fixed title and a literal true.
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
    public class BaselineSecurityManagementPlan2
    {


        /// <summary>
        /// The fifteen parameters exactly match those of the non-2 plan wrapper, so callers can
        /// switch between the two without changing their arguments.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // The arguments are positional and keep the declared order, so the callee's parameter
            // order must stay in step with this call.
            return Reports.SecurityAssessmentReports.SecurityManagementPlan2.GenerateAssessmentDocumentBytes(theme, reportStyle, data, reportParameterCollection, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, "Baseline Security Management Plan", true);
        }
    }
}
