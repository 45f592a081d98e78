/*
 * Produces the baseline risk report by forwarding every input to
 * ExchangeClientRiskReport2.GenerateDocumentBytes, along with a fixed title, a true flag and an
 * optional custom template, and returns the generated bytes.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System.Collections.Generic;
using NetworkAssessment.Reports.Util;

using NetworkAssessment.Util.CustomReports;

using static NetworkAssessment.Util.ReportLogger;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class BaselineExchangeClientRiskReport2
    {
        /// <summary>
        /// The template defaults to null and is handed on as is, so callers without a custom
        /// template get whatever the shared generator does for null.
        /// </summary>
        public static byte[] GenerateDocumentBytes(
            Issue.ReportParameterCollection reportParameterCollection,
            ReportTheme theme,
            IReportStyle reportStyle,
            ExchangeAssessment2 data,
            List<IssueDetail> surveyIssues,
            Survey.Model.Survey issueExceptionWorksheet,
            ExchangeAssessment2 oldData,
            List<IssueDetail> oldSurveyIssues,
            Survey.Model.Survey oldIssueExceptionWorksheet,
            CustomReportTemplate finalCustomReportTemplate = null)
        {
            // The current and old data sets, issue lists and worksheets go through by position, so
            // their order must match the callee's parameters.
            return ExchangeClientRiskReport2.GenerateDocumentBytes(
                reportParameterCollection,
                theme,
                reportStyle,
                data,
                surveyIssues,
                issueExceptionWorksheet,
                oldData,
                oldSurveyIssues,
                oldIssueExceptionWorksheet,
                "Baseline Risk Report",
                true,
                finalCustomReportTemplate);
        }
    }
}
