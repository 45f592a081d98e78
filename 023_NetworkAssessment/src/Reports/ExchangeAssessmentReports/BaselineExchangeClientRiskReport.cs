/*
 * Builds the baseline client risk report as a byte array by passing every argument unchanged to
 * ExchangeClientRiskReport.GenerateDocumentBytes. It adds the fixed title "Baseline Risk Report"
 * and the flag value true. The current and old assessment data, survey issues and exception
 * worksheets travel as pairs.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class BaselineExchangeClientRiskReport
    {
        /// <summary>
        /// The custom report template defaults to null, and that null is handed on as is when a
        /// caller leaves it out.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data, List<NetworkAssessment.Util.IssueDetail> surveyIssues,
                                                   Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<NetworkAssessment.Util.IssueDetail> oldSurveyIssues,
                                                   Survey.Model.Survey oldIssueExceptionWorksheet, CustomReportTemplate finalCustomReportTemplate = null)
        {
            return ExchangeClientRiskReport.GenerateDocumentBytes(theme, reportStyle, 
                data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet,
                "Baseline Risk Report", true, finalCustomReportTemplate);
        }
    }
}
