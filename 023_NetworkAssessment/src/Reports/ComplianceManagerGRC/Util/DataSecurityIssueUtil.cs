/*
 * Builds the list of data security issues found in an assessment. For each DataSecurityIssueType
 * value, a fresh detail is passed to DataSecurityIssue.HasIssue together with the previous run's
 * detail of the same type, if there is one. The detail is kept only when HasIssue returns true.
 * The result is sorted with IssueDetailComparer and then reversed, giving the comparer's
 * descending order.
 */
using NetworkAssessment.IssueLogic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public static class DataSecurityIssueUtil
    {
        /// <summary>
        /// Overload without cloud data; passes null for cloudData.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(AssessmentData ad, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys,
            List<IssueDetail> oldIssueList, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            return GetIssueDetails(ad, sa, null, surveys, oldIssueList, savedServices, reportParameterCollection);
        }

        public static List<IssueDetail> GetIssueDetails(AssessmentData ad, SecurityAssessment sa, CloudData cloudData, List<NetworkAssessment.Survey.Model.Survey> surveys,
            List<IssueDetail> oldIssueList, string[] savedServices, ReportParameterCollection reportParameterCollection)
        {
            var issueList = new List<IssueDetail>();

            // Replaced with an empty assessment so HasIssue never receives a null one.
            if (sa == null)
            {
                sa = new SecurityAssessment();
            }

            Dictionary<Issue.DataSecurityIssueType, DataSecurityIssueDetail> oldDataSecurityIssuesByType;
            // Only DataSecurityIssueDetail items are kept, and there may be at most one per type,
            // since ToDictionary throws on a duplicate IssueType.
            if (oldIssueList != null)
                oldDataSecurityIssuesByType = oldIssueList.Select(id => id as DataSecurityIssueDetail).Where(dsid => dsid != null).ToDictionary(dsid => dsid.IssueType);
            else
                oldDataSecurityIssuesByType = new Dictionary<DataSecurityIssueType, DataSecurityIssueDetail>();

            foreach (DataSecurityIssueType issueType in Enum.GetValues(typeof(DataSecurityIssueType)))
            {
                DataSecurityIssueDetail issue = new DataSecurityIssueDetail();
                issue.IssueType = issueType;
                DataSecurityIssueDetail oldIssue = null;

                if (oldDataSecurityIssuesByType.ContainsKey(issueType))
                {
                    oldIssue = oldDataSecurityIssuesByType[issueType];
                }
                // The detail is passed by ref, so HasIssue may fill or replace it, and the
                // possibly new instance is the one added.
                bool result = DataSecurityIssue.HasIssue(ref issue, ad, sa, cloudData, surveys, oldIssue, savedServices, reportParameterCollection);
                if (result)
                {
                    issueList.Add(issue);
                }
            }

            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            return issueList;
        }
    }
}
