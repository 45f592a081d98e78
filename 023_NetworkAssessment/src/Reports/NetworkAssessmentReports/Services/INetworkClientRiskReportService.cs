using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using static NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.NetworkAssessmentReports.Services
{
    public interface INetworkClientRiskReportService
    {
        List<IssueDetail> GetIssueDetails(AssessmentData data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, IReportStyle reportStyle, string[] savedServices, ReportParameterCollection reportParameterCollection);
    }
}
