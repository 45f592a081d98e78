/*
 * Baseline form of the second network client health report: every argument is forwarded unchanged
 * to NetworkClientHealthReport2, adding the title "Baseline Health Report" and a true flag as the
 * two final arguments.
 */
using MindFusion.Diagramming.Export.Visio;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NIST;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO.Compression;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class BaselineNetworkClientHealthReport2
    {
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data,  bool makeReadOnly, Survey.Model.Survey survey, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet,AssessmentData oldData, Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // A new NetworkClientHealthReport2 is created on each call, so this wrapper keeps no
            // state between calls; the bytes returned are exactly what that report produces from
            // the forwarded inputs.
            return new NetworkClientHealthReport2().GenerateAssessmentDocumentBytes(theme, reportStyle, data,  makeReadOnly, survey, surveyIssues, issueExceptionWorksheet, oldData, oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, "Baseline Health Report",true);
        }
    }
}
