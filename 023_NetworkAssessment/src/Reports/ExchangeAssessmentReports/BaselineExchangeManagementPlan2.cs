/*
 * Produces the baseline management plan by forwarding every input to
 * ExchangeManagementPlan2.GenerateAssessmentDocumentBytes, along with a fixed title and a true
 * flag, and returns the bytes it produces.
 */
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Collections.Generic;

using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;

using static NetworkAssessment.Util.ReportLogger;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class BaselineExchangeManagementPlan2
    {
        /// <summary>
        /// Static pass-through with no state. Only the title and the true flag are added here.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(
            Issue.ReportParameterCollection reportParameterCollection,
            ReportTheme theme,
            IReportStyle reportStyle,
            ExchangeAssessment2 data,
            List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet,
            ExchangeAssessment2 oldData,
            List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // Current and old inputs are passed by position, so their order must match the
            // callee's parameter list.
            return ExchangeManagementPlan2.GenerateAssessmentDocumentBytes(
                reportParameterCollection,
                theme,
                reportStyle,
                data,
                surveyIssues,
                issueExceptionWorksheet,
                oldData,
                oldSurveyIssues,
                oldIssueExceptionWorksheet,
                "Baseline Exchange Management Plan",
                true);
        }
    }
}
