/*
 * Baseline form of the network client risk report: every argument is passed through to the static
 * NetworkClientRiskReport method, which also receives the title "Baseline Risk Report" and a true
 * flag.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class BaselineNetworkClientRiskReport
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, bool makeReadOnly, Survey.Model.Survey survey, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet,
          AssessmentData oldData, Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices,
             Issue.ReportParameterCollection reportParameterCollection, CustomReportTemplate finalCustomReportTemplate = null)
        {
            // The optional custom report template defaults to null and is forwarded as given, so
            // omitting it leaves template handling entirely to NetworkClientRiskReport.
            return NetworkClientRiskReport.GenerateAssessmentDocumentBytes(theme, reportStyle, data,  makeReadOnly, survey, surveyIssues, issueExceptionWorksheet, oldData, oldSurvey,
                oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, "Baseline Risk Report",true, finalCustomReportTemplate);
        }
    }
}
