/*
 * Fills a CmmcIssueDetail from survey answers. Each of the three methods looks up a topic or
 * follow-up topic by id, compares its response with one of the fixed answer strings below, and
 * decides whether the topic counts as answered badly. Probability, score and severity are copied
 * only when that flag ends up true or Issue.DEBUG is set, while title, issue and cfr are written
 * in every case. The two supplement methods act only when a scoring supplement worksheet is given
 * and maxlevel is 2, and they branch on substrings of the issue id. Exceptions are logged and
 * swallowed, so a detail can be left partly filled.
 */
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// These getters supply the answer texts that the methods below uppercase before comparing,
        /// so a response of "yes" or "YES" matches "Yes".
        /// </summary>
        public static string GetCMMCYesString()
        {
            return "Yes";
        }

        public static string GetCMMCNoString()
        {
            return "No";
        }

        public static string GetCMMCPlannedString()
        {
            return "Planned";
        }

        public static string GetCMMCNotApplicableString()
        {
            return "Not Applicable";
        }

        /// <summary>
        /// The compensating worksheet and mitigation arguments are used only by
        /// SetIssueDetectedAndMitigatedEntries, which takes the bad-answer flag by ref and so can
        /// decide whether risk values are applied.
        /// </summary>
        public static void CmmcDetailSetRiskIfBadAnswer(Survey.Model.Survey compensatingWorksheet, ref CmmcIssueDetail issueDetail, string _sIssueId, Survey.Model.Survey survey, string topicOrFollowupTopicId, string badAnswer, int probability, int score, int severity, string title, string issue, string recommendation, string cfr, List<string> mitigatedItemsDetails, bool dontMitigate = false)
        {
            try
            {
                issueDetail.IssueCodeId = _sIssueId;
                issueDetail.RelevantTopicId = topicOrFollowupTopicId;
                List<Survey.Model.Topic> localTopicsList;

                // Only the first matching topic is examined. A null or empty list leaves the flag
                // false and Planned and NotApplicable unchanged.
                localTopicsList = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, topicOrFollowupTopicId);

                bool bTopicWasAnsweredBad = false;

                if (localTopicsList != null)
                {
                    if (localTopicsList.Count > 0)
                    {
                        Survey.Model.Topic topic = localTopicsList[0];

                        if (topic.Response.ToUpper().Equals(badAnswer.ToUpper()))
                        {
                            bTopicWasAnsweredBad = true;
                        }

                        // Planned and NotApplicable are checked independently of badAnswer, so if
                        // badAnswer is "Planned", a Planned response sets both the flag and
                        // Planned.
                        if (topic.Response.ToUpper().Equals(GetCMMCPlannedString().ToUpper()))
                        {
                            issueDetail.Planned = true;
                        }

                        if (topic.Response.ToUpper().Equals(GetCMMCNotApplicableString().ToUpper()))
                        {
                            issueDetail.NotApplicable = true;
                        }
                    }
                }

                // This must run before the risk check below, because it may change
                // bTopicWasAnsweredBad through the ref parameter.
                SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref bTopicWasAnsweredBad, mitigatedItemsDetails, dontMitigate);

                // When the flag is false and DEBUG is off, Probability, Score and Severity keep
                // whatever values issueDetail already held.
                if (bTopicWasAnsweredBad || Issue.DEBUG)
                {
                    issueDetail.Probability = probability;
                    issueDetail.Score = score;
                    issueDetail.Severity = severity;
                }

                issueDetail.Title = title;
                issueDetail.Issue = issue;
                issueDetail.Recommendation = recommendation;
                issueDetail.Cfr = cfr;
            }
            catch (Exception exception)
            {
                // If Response is null, ToUpper throws and control lands here after IssueCodeId and
                // RelevantTopicId are already set, so the text fields stay unassigned.
                ReportLogger.Log(exception);
            }
        }

        /// <summary>
        /// Returns without touching issueDetail when there is no supplement worksheet or maxlevel
        /// is anything other than 2.
        /// </summary>
        public static void CmmcDetailSetSupplementRiskIfBadAnswer(int maxlevel, ref CmmcIssueDetail issueDetail, string _sIssueId, Survey.Model.Survey scoringSupplementWorksheet, string topicOrFollowupTopicId, int probability, int score, int severity, string title, string issue, string recommendation, string cfr, List<string> mitigatedItemsDetails, bool dontMitigate = false)
        {
            if (scoringSupplementWorksheet == null)
            {
                return;
            }

            if (maxlevel != 2)
            {
                return;
            }

            try
            {
                issueDetail.IssueCodeId = _sIssueId;
                issueDetail.RelevantTopicId = topicOrFollowupTopicId;
                List<Survey.Model.Topic> localTopicsList;

                localTopicsList = SurveyHelper.GetTopicOrFollowupTopicWithId(scoringSupplementWorksheet, topicOrFollowupTopicId);

                bool bTopicWasAnsweredBad = false;

                if (localTopicsList != null)
                {
                    if (localTopicsList.Count > 0)
                    {
                        Survey.Model.Topic topic = localTopicsList[0];

                        // The issue id selects the rule by substring. An id containing
                        // "NoCCWResponseIsPlanned" with a Planned response marks the detail
                        // Planned and also counts it as bad, while the NotApplicable check below
                        // applies to every id.
                        if (_sIssueId.Contains("NoCCWResponseIsNo"))
                        {
                            if (topic.Response.ToUpper().Equals(GetCMMCNoString().ToUpper()))
                            {
                                bTopicWasAnsweredBad = true;
                            }
                        }

                        if (_sIssueId.Contains("NoCCWResponseIsPlanned"))
                        {
                            if (topic.Response.ToUpper().Equals(GetCMMCPlannedString().ToUpper()))
                            {
                                issueDetail.Planned = true;
                                bTopicWasAnsweredBad = true;
                            }
                        }

                        if (topic.Response.ToUpper().Equals(GetCMMCNotApplicableString().ToUpper()))
                        {
                            issueDetail.NotApplicable = true;
                        }
                    }
                }

                if (bTopicWasAnsweredBad || Issue.DEBUG)
                {
                    issueDetail.Probability = probability;
                    issueDetail.Score = score;
                    issueDetail.Severity = severity;
                }

                issueDetail.Title = title;
                issueDetail.Issue = issue;

                // For planned ids the recommendation comes from the follow-up topic, not from the
                // recommendation argument. For example, topic "3.1" reads "3.1.B". If that
                // response is null or empty, Recommendation is not assigned at all and keeps its
                // prior value.
                if (_sIssueId.Contains("NoCCWResponseIsPlanned"))
                {
                    // If planned put additional information in the recommendation
                    string _sFollowUpTopicId = topicOrFollowupTopicId + ".B";
                    string _sFollowUpResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(scoringSupplementWorksheet, _sFollowUpTopicId);

                    if (!string.IsNullOrEmpty(_sFollowUpResponse))
                    {
                        issueDetail.Recommendation = _sFollowUpResponse;
                    }
                }
                else
                {
                    issueDetail.Recommendation = recommendation;
                }

                issueDetail.Cfr = cfr;
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }
        }

        /// <summary>
        /// Counts the topic as bad only when its response is Yes and its ".D" follow-up equals
        /// badFollowupAnswer. Unlike the other two methods, this one never sets Planned or
        /// NotApplicable.
        /// </summary>
        public static void CmmcDetailSetSupplementRiskIfYesAnswerBadFollowup(int maxlevel, ref CmmcIssueDetail issueDetail, string _sIssueId, Survey.Model.Survey scoringSupplementWorksheet, string topicOrFollowupTopicId, string badFollowupAnswer, int probability, int score, int severity, string title, string issue, string recommendation, string cfr, List<string> mitigatedItemsDetails, bool dontMitigate = false)
        {
            if (scoringSupplementWorksheet == null)
            {
                return;
            }

            if (maxlevel != 2)
            {
                return;
            }

            try
            {
                issueDetail.IssueCodeId = _sIssueId;
                issueDetail.RelevantTopicId = topicOrFollowupTopicId;
                List<Survey.Model.Topic> localTopicsList;

                localTopicsList = SurveyHelper.GetTopicOrFollowupTopicWithId(scoringSupplementWorksheet, topicOrFollowupTopicId);

                bool bTopicWasAnsweredBad = false;

                if (localTopicsList != null)
                {
                    if (localTopicsList.Count > 0)
                    {
                        Survey.Model.Topic topic = localTopicsList[0];

                        if (_sIssueId.Contains("NoCCWResponseIsYes"))
                        {
                            if (topic.Response.ToUpper().Equals(GetCMMCYesString().ToUpper()))
                            {
                                // For example, topic "5.2" answered Yes reads follow-up "5.2.D".
                                // The comparison uses plain Equals, so it is case-sensitive,
                                // unlike the uppercased top-level comparison.
                                string _sFollowUpTopicId = topicOrFollowupTopicId + ".D";
                                string _sFollowUpResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(scoringSupplementWorksheet, _sFollowUpTopicId);

                                if (!string.IsNullOrEmpty(_sFollowUpResponse))
                                {
                                    if (_sFollowUpResponse.Equals(badFollowupAnswer))
                                    {
                                        bTopicWasAnsweredBad = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // As in the other methods, a good answer without DEBUG leaves the existing risk
                // numbers on issueDetail untouched.
                if (bTopicWasAnsweredBad || Issue.DEBUG)
                {
                    issueDetail.Probability = probability;
                    issueDetail.Score = score;
                    issueDetail.Severity = severity;
                }

                issueDetail.Title = title;
                issueDetail.Issue = issue;
                // Here the recommendation argument is always used, regardless of the follow-up
                // answer.
                issueDetail.Recommendation = recommendation;
                issueDetail.Cfr = cfr;
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }
        }
    }
}
