/*
 * Supplies the issue list for the client risk report by handing the assessment data, exception
 * worksheet, earlier issues and report parameters to NetworkIssueUtil and returning its result
 * directly.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using static NetworkAssessment.Issue;
#pragma warning disable IDE0011 // Add braces
#pragma warning disable IDE0018 // Inline variable declaration
#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS1570 // XML comment has badly formed XML
#pragma warning disable CS1572 // XML comment has a param tag, but there is no parameter by that name
#pragma warning disable CS1573 // Parameter has no matching param tag in the XML comment (but other parameters do)
#pragma warning disable CS1587 // XML comment is not placed on a valid language element
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
#pragma warning disable CS1712 // Type parameter has no matching typeparam tag in the XML comment on type
namespace NetworkAssessment.Reports.NetworkAssessmentReports.Services
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of calls without carrying anything
    /// between them.
    /// </summary>
    public class NetworkClientRiskReportService : INetworkClientRiskReportService
    {

        public List<IssueDetail> GetIssueDetails(AssessmentData data, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList, IReportStyle reportStyle, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            // The helper returns issues in NetworkIssueType order with no compensating-worksheet
            // pass and no sorting, unlike NetworkIssueUtil.GetIssueDetails; a null worksheet or
            // null oldIssueList only yields empty lookups there.
            return NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionWorksheet, oldIssueList, savedServices, reportParameterCollection);
        }
    }
}
