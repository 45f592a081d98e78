/*
 * Produces the "Baseline Risk Report" through SecurityClientRiskReport2 rather than
 * SecurityClientRiskReport, forwarding all current and previous assessment inputs unchanged and
 * appending the title plus a literal true flag.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class BaselineSecurityClientRiskReport2
    {


        /// <summary>
        /// The parameter list matches the other baseline risk wrapper, so switching callers between
        /// the two needs no change to the arguments passed.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, global::NetworkAssessment.SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, NetworkAssessment.Util.CustomReports.CustomReportTemplate finalCustomReportTemplate = null)
        {
            // The call is positional, so the order here must track the callee's signature exactly;
            // the optional template arrives as null when the caller leaves it out.
            return Reports.SecurityAssessmentReports.SecurityClientRiskReport2.GenerateAssessmentDocumentBytes(theme, reportStyle, data, reportParameterCollection, makeReadOnly, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, "Baseline Risk Report", true, finalCustomReportTemplate);
        }
    }
}
