using NetworkAssessment.CommonCore.Discovery.Computer;
using NetworkAssessment.Logging;
using NetworkAssessment.Output.Csv.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Word;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper.Common;
using NetworkDetectiveHelper.Common.Win32API.AccountInformation;
using System.Collections.Generic;
using MindFusion.Charting;
using NetworkAssessment.Charting.Util;
using NetworkAssessment.Output.Visio.Util;
using NetworkAssessment.RMM.Agents;
using NetworkAssessment.RMM.Agents.Util;
using static NetworkAssessment.CommonCore.Util.ListUtil;
using NetworkAssessment.CommonCore.Util;
using NetworkAssessment.Reports.HipaaRemediationPlan;
using MindFusion.Common;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Copyright;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Baseline management plan built on NetworkManagementPlan2.
    /// </summary>
    public class BaselineNetworkManagementPlan2
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionSurvey,
                   AssessmentData oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionSurvey, string[] savedServices,
                   Issue.ReportParameterCollection reportParameterCollection)
        {
            // Only the title and true are added; all other arguments pass through unchanged in the
            // same order as the first edition.
            return NetworkManagementPlan2.GenerateAssessmentDocumentBytes(theme, reportStyle, data, surveyIssues, issueExceptionSurvey, oldData,
                 oldSurveyIssues, oldIssueExceptionSurvey, savedServices, reportParameterCollection, "Baseline Network Management Plan",true);
        }
    }
}
