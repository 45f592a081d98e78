/*
 * Produces the baseline client health report by passing every input unchanged to
 * ExchangeClientHealthReport2, together with a fixed title and a true flag, and returns the
 * resulting document bytes.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System.Collections.Generic;


using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;

using NetworkAssessment.Exchange2.Data;

using NetworkAssessment.Util.CustomReports;

using static NetworkAssessment.Util.ReportLogger;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Holds no state of its own, so any instance works.
    /// </summary>
    public class BaselineExchangeClientHealthReport2
    {
        public byte[] GenerateDocumentBytes(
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
            // A new generator is created for each call. The current and old inputs are passed by
            // position, so their order must match the generator's parameter list.
            return new ExchangeClientHealthReport2().GenerateAssessmentDocumentBytes(
                reportParameterCollection,
                theme,
                reportStyle,
                data,
                surveyIssues,
                issueExceptionWorksheet,
                oldData,
                oldSurveyIssues,
                oldIssueExceptionWorksheet,
                "Baseline Health Report",
                true);
        }
    }
}
