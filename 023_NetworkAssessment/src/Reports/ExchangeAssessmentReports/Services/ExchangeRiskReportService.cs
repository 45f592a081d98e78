/*
 * Adapts ExchangeIssueUtil.GetIssueDetails to the risk-report service interface. The assessment,
 * exception worksheet, earlier issue list and report parameters pass through unchanged.
 */
using NetworkAssessment.Reports.ExchangeAssessmentReports.Services.Interfaces;
using NetworkAssessment.Util;
using System.Collections.Generic;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports.Services
{
    public class ExchangeRiskReportService : IExchangeRiskReportService
    {
        public List<IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, Issue.ReportParameterCollection reportParameterCollection)
        {
            // A null worksheet or a null earlier list is accepted downstream and treated as having
            // no exceptions or no earlier issues.
            return ExchangeIssueUtil.GetIssueDetails( data,  issueExceptionWorksheet,  oldIssueList, reportParameterCollection);
        }
    }
}
