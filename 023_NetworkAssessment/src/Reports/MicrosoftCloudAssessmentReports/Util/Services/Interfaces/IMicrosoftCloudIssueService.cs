using System.Collections.Generic;
using static NetworkAssessment.Issue;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Services.Interfaces
{
    public interface IMicrosoftCloudIssueService
    {
        List<IssueDetail> GetIssueDetails(CloudData data, List<NetworkAssessment.Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, ReportParameterCollection reportParameterCollection);
    }
}
