/*
 * Baseline form of the network management plan: the static method hands all of its arguments to
 * NetworkManagementPlan, adding the title "Baseline Network Management Plan" and a true flag.
 */
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System.Collections.Generic;
using MindFusion.Charting;
using MindFusion.Common;
using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class BaselineNetworkManagementPlan
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionSurvey,
                   AssessmentData oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionSurvey, string[] savedServices,
                   Issue.ReportParameterCollection reportParameterCollection)
        {
            // Unlike the health and risk wrappers, no survey, old survey or read-only flag is
            // taken here; only the issue lists and exception surveys reach the plan.
            return NetworkManagementPlan.GenerateAssessmentDocumentBytes(theme, reportStyle, data, surveyIssues, issueExceptionSurvey, oldData,
                 oldSurveyIssues, oldIssueExceptionSurvey, savedServices, reportParameterCollection, "Baseline Network Management Plan",true);
        }
    }
}
