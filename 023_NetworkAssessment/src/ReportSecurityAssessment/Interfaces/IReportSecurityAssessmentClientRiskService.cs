using System.Collections.Generic;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Util;

namespace NetworkAssessment.ReportSecurityAssessment.Interfaces
{
    public interface IReportSecurityAssessmentClientRiskService
    {
        List<IssueDetail> GetIssueDetails(SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, global::NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList);
    }
}
