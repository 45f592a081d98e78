/*
 * Produces the baseline health report as a byte array. It passes every argument straight to a new
 * SecurityClientHealthReport2: first the current-assessment inputs, then their old-assessment
 * counterparts and the scan array. It also passes the fixed title "Baseline Health Report" and a
 * true final flag, and keeps no state between calls.
 */
using System.Collections.Generic;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Openvas;
using NetworkAssessment.style;
using static NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class BaselineSecurityClientHealthReport2
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, ReportParameterCollection reportParameterCollection, bool makeReadOnly, global::NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder, List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<global::NetworkAssessment.Util.IssueDetail> surveyIssues, global::NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, global::NetworkAssessment.Openvas.OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<global::NetworkAssessment.Util.IssueDetail> oldSurveyIssues, global::NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet, global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            // Argument order must match the callee's parameter list exactly. Several neighbouring
            // parameters share a type (two scan lists, two builders, two worksheets, two issue
            // lists), so swapping them would still compile while mixing current and old data.
            return new SecurityClientHealthReport2().GenerateAssessmentDocumentBytes(theme, reportStyle, data, reportParameterCollection, makeReadOnly, openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, "Baseline Health Report", true);
        }
    }
}
