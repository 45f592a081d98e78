/*
 * Implements IMicrosoftCloudIssueService by passing the cloud data, surveys, previous issue list
 * and report parameters unchanged to the static MicrosoftCloudIssueUtil.GetIssueDetails, so
 * callers can use the interface instead of the static helper.
 */
using System.Collections.Generic;

using static NetworkAssessment.Issue;

using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Services.Interfaces;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.Services
{

    public class MicrosoftCloudIssueService : IMicrosoftCloudIssueService
    {
        public List<IssueDetail> GetIssueDetails(CloudData data, List<NetworkAssessment.Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, ReportParameterCollection reportParameterCollection)
        {
            return MicrosoftCloudIssueUtil.GetIssueDetails(data, surveys, oldIssueList, reportParameterCollection);
        }
    }
}
