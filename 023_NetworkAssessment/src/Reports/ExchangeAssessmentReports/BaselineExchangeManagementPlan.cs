/*
 * Builds the baseline Exchange management plan as a byte array by delegating to
 * ExchangeManagementPlan2.GenerateAssessmentDocumentBytes. It adds the fixed title "Baseline
 * Exchange Management Plan" and the flag value true, and passes current and old data, issues and
 * worksheets through unchanged.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class BaselineExchangeManagementPlan
    {
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data, List<NetworkAssessment.Util.IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<NetworkAssessment.Util.IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // The first argument is always null here, and callers of this wrapper have no way to
            // supply a value for it.
            return ExchangeManagementPlan2.GenerateAssessmentDocumentBytes(null, theme, reportStyle, 
                data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet, 
                "Baseline Exchange Management Plan", true);
        }        
    }
}
