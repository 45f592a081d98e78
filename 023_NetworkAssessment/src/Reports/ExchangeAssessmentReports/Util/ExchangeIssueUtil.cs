/*
 * Builds the Exchange issue list for a report. It first turns the exception worksheet into a map
 * from issue-type name to mitigation note, and the earlier issue list into a map from type to
 * detail. It then walks every ExchangeIssueType value in the order Enum.GetValues returns them.
 * For each value it fills a fresh detail from both maps, and HasIssue decides whether that detail
 * is kept.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Survey.Model;
using static NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports.Util
{
    public class ExchangeIssueUtil
    {
        public static List<NetworkAssessment.Util.IssueDetail> GetIssueDetails(ExchangeAssessment2 data, Survey.Model.Survey issueExceptionWorksheet, List<NetworkAssessment.Util.IssueDetail> oldIssueList, ReportParameterCollection reportParameterCollection)
        {
            List<NetworkAssessment.Util.IssueDetail> issueDetails = new List<NetworkAssessment.Util.IssueDetail>();

            var issuesWithExceptions = GetIssuesWithExceptionsDict(issueExceptionWorksheet);
            var oldIssuesDictionary = GetIssueTypeIssueDetailDict(oldIssueList);

            foreach (ExchangeIssueType ExchangeIssueType in System.Enum.GetValues(typeof(ExchangeIssueType)))
            {
                NetworkAssessment.Util.ExchangeIssueDetail eid = new NetworkAssessment.Util.ExchangeIssueDetail();
                NetworkAssessment.Util.ExchangeIssueDetail oldIssueDetail = null;

                // oldIssueDetail starts as null on each pass and stays null when the earlier list
                // has no detail of this type.
                SetExchangeIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref eid, ref oldIssueDetail, ExchangeIssueType, issuesWithExceptions, oldIssuesDictionary);
                // eid is passed by ref, so HasIssue can change or replace it before it is added.
                if (HasIssue(ref eid, data, oldIssueDetail, reportParameterCollection))
                {
                    issueDetails.Add(eid);
                }
            }
            return issueDetails;
        }

        /// <summary>
        /// Maps each topic's first tag to its note, taking topics only from categories named
        /// exactly Exchange Assessment (a case-sensitive ==). A null worksheet yields an empty map.
        /// </summary>
        public static Dictionary<string, string> GetIssuesWithExceptionsDict(Survey.Model.Survey issueExceptionWorksheet)
        {
            Dictionary<string, string> issuesWithExceptions = new Dictionary<string, string>();

            if (issueExceptionWorksheet != null)
            {
                foreach (var category in issueExceptionWorksheet.Categories)
                {
                    if (category.Name == "Exchange Assessment")
                    {
                        foreach (var topic in category.Topics)
                        {
                            // Topics with no tags, or with a null or empty note, are skipped and
                            // never set a mitigation reason.
                            if (topic.Tags.Count() > 0)
                            {
                                if (!string.IsNullOrEmpty(topic.GetNote()))
                                {
                                    string ExchangeIssueType = topic.Tags[0];
                                    // When two topics share a first tag, the first one met keeps
                                    // its note; this also avoids the exception Add throws on a
                                    // duplicate key.
                                    if (!issuesWithExceptions.ContainsKey(ExchangeIssueType))
                                    {
                                        issuesWithExceptions.Add(ExchangeIssueType, topic.GetNote());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return issuesWithExceptions;
        }

        /// <summary>
        /// Every item must be an ExchangeIssueDetail, because foreach casts each element and throws
        /// InvalidCastException otherwise. The first detail of each type wins, and a null list
        /// gives an empty map.
        /// </summary>
        public static Dictionary<ExchangeIssueType, NetworkAssessment.Util.ExchangeIssueDetail> GetIssueTypeIssueDetailDict(List<NetworkAssessment.Util.IssueDetail> issueList)
        {
            Dictionary<ExchangeIssueType, NetworkAssessment.Util.ExchangeIssueDetail> d = new Dictionary<ExchangeIssueType, NetworkAssessment.Util.ExchangeIssueDetail>();

            if (issueList != null)
            {
                foreach (NetworkAssessment.Util.ExchangeIssueDetail iss in issueList)
                {
                    if (!d.ContainsKey(iss.IssueType))
                    {
                        d.Add(iss.IssueType, iss);
                    }
                }
            }
            return d;
        }

        /// <summary>
        /// Worksheet tags are matched against the enum member's ToString name, so a tag must spell
        /// the member name exactly. Without a match, MitigationReason and oldIssueDetail keep the
        /// values they already had.
        /// </summary>
        public static void SetExchangeIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref NetworkAssessment.Util.ExchangeIssueDetail eid, ref NetworkAssessment.Util.ExchangeIssueDetail oldIssueDetail, ExchangeIssueType ExchangeIssueType, Dictionary<string, string> issuesWithExceptions, Dictionary<ExchangeIssueType, NetworkAssessment.Util.ExchangeIssueDetail> oldIssuesDictionary)
        {
            eid.IssueType = ExchangeIssueType;
            if (issuesWithExceptions.ContainsKey(eid.IssueType.ToString()))
            {
                eid.MitigationReason = issuesWithExceptions[eid.IssueType.ToString()];
            }

            if (oldIssuesDictionary.ContainsKey(eid.IssueType))
            {
                oldIssueDetail = oldIssuesDictionary[eid.IssueType];
            }
        }
    }
}
