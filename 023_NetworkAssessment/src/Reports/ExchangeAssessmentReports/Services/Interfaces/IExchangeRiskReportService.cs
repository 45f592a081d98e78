using NetworkAssessment.Util;
using System.Collections.Generic;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports.Services.Interfaces
{
    public interface IExchangeRiskReportService
    {
        List<IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, Issue.ReportParameterCollection reportParameterCollection);
    }
}
