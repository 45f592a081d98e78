/*
 * Reads the survey category returned for the id "CCW_" plus an issue title and turns its topics
 * into report results. GDPR_Issue and AddResolved build one CCWResolved per topic. Each entry is
 * marked resolved when the response has non-whitespace text and carries that response as the
 * mitigation. GDPR_Resovled then reduces such a list to one flag. The boolean check methods return
 * true when a topic in the first returned category has a non-empty response and a name equal to
 * the key at fixed positions of surveyPrintOut, so they depend on that dictionary's enumeration
 * order and size. Each call looks the category up afresh and no state is shared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.IO.Compression;
using LumenWorks.Framework.IO.Csv;
using NLog;
using System.Data.Common;
using NetworkAssessment.Reports.GDPR;

namespace NetworkAssessment.Reports.GDPR.Util
{
    public class GDPRCCWHelper
    {
        /// <summary>
        /// Builds one entry per topic of the first returned category, in topic order; an absent
        /// category gives an empty list, not null. A response of only spaces counts as unresolved
        /// here, while the check methods below use IsNullOrEmpty and would count it as answered.
        /// </summary>
        public static List<CCWResolved> GDPR_Issue(Survey.Model.Survey GDPR_CCW,string issueTitle)
        {
            List<CCWResolved> ccwIssue = new List<CCWResolved>();
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            // Only category[0] is used, so any further categories returned for the same id are
            // ignored, unlike in CCW_Privacy_PolicyCheck2CCWResolved.
            if (category.Count == 0)
            {
                return ccwIssue;
            }
            foreach (Topic topic in category[0].Topics)
            {
                CCWResolved topicResolved = new CCWResolved();
                topicResolved.issueText = topic.Name;
                if (!String.IsNullOrWhiteSpace(topic.Response))
                {
                    topicResolved.resolved = true;
                    topicResolved.mitigation = topic.Response;
                }
                else
                {
                    // mitigation is never assigned on this branch, so it stays null for unanswered
                    // topics.
                    topicResolved.resolved = false;
                }
                ccwIssue.Add(topicResolved);
            }   
            return ccwIssue;
        }
        /// <summary>
        /// Returns true as soon as any entry is resolved, not only when all are; an empty list
        /// gives false, and a null list makes Any throw ArgumentNullException.
        /// </summary>
        public static bool GDPR_Resovled(List<CCWResolved> ccwIssue)
        {
            bool ccwResolved = ccwIssue.Any(x => x.resolved == true);
            return ccwResolved;
        }
        /// <summary>
        /// Only the first topic of the first category decides the result, because both branches
        /// break after it. Topics [empty, "yes"] give false, topics ["yes", empty] give true, and
        /// no category or no topics give false.
        /// </summary>
        public static bool CCW_InPlace(Survey.Model.Survey GDPR_CCW, String issueTitle)
        {
            bool isExist = false;
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return isExist;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if(!String.IsNullOrWhiteSpace(topic.Response))
                {
                    isExist = true;
                    break;
                }
                isExist = false;
                break;
            }
            return isExist;
        }
        /// <summary>
        /// Returns true when some topic has a non-empty response and a name equal to the key at
        /// position 8, 9, 10 or 11 of surveyPrintOut. Example: topics A (no response) and B
        /// ("Yes"), with B the key at position 9, return true on the second pass. The name
        /// comparison runs before the response test, so ElementAt is evaluated even for unanswered
        /// topics. It throws ArgumentOutOfRangeException once the else-if chain reaches a position
        /// the dictionary lacks, although an earlier match can return first.
        /// </summary>
        public static bool CCW_Privacy_PolicyCheck1(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool privacyPolicyCheck = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return privacyPolicyCheck;
            }       
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(8).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    privacyPolicyCheck = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(9).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    privacyPolicyCheck = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(10).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    privacyPolicyCheck = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(11).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    privacyPolicyCheck = true;
                    break;
                }
                // This is reached only when the topic matched no key, since a match leaves the
                // loop, so the final value is true exactly when some topic matched.
                privacyPolicyCheck = false;
            }
            return privacyPolicyCheck;
        }

        /// <summary>
        /// Uses the same test as CCW_Privacy_PolicyCheck1 but against the single key at position
        /// 12, so once any topic is examined the dictionary needs at least 13 entries.
        /// </summary>
        public static bool CCW_Privacy_PolicyCheck2(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool privacyPolicyCheck = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return privacyPolicyCheck;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(12).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    privacyPolicyCheck = true;
                    break;
                }
                privacyPolicyCheck = false;
            }
            return privacyPolicyCheck;
        }
        /// <summary>
        /// Unlike the boolean checks, this walks every returned category, not just the first. It
        /// keeps both answered and unanswered topics whose name equals the key at position 12. No
        /// category gives an empty list, and a matching name repeated across categories yields one
        /// entry per occurrence.
        /// </summary>
        public static List<CCWResolved> CCW_Privacy_PolicyCheck2CCWResolved(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            var categoryList = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            List<CCWResolved> ccwResolved = new List<CCWResolved>();
            foreach (var category in categoryList)
            {
                 foreach (Topic topic in category.Topics)
                 {
                    // ElementAt is evaluated again for each topic and enumerates the dictionary
                    // from its start each time.
                    if (surveyPrintOut.ElementAt(12).Key == topic.Name)
                    {
                        // AddResolved changes ccwResolved in place, so its return value is not
                        // needed here.
                        AddResolved(ccwResolved, topic);
                    }
                }
            }
            return ccwResolved;
        }


        /// <summary>
        /// Checks only the key at position 0. A missing category returns before surveyPrintOut is
        /// touched, so an empty dictionary throws only when the category has topics.
        /// </summary>
        public static bool CCW_WalkThrough831(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(0).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Works like CCW_WalkThrough831 but for the key at position 1.
        /// </summary>
        public static bool CCW_WalkThrough832(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {

                if (surveyPrintOut.ElementAt(1).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// A match against any key from position 2 through 7 counts, and the first answered,
        /// matching topic ends the scan.
        /// </summary>
        public static bool CCW_WalkThrough1(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(2).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(3).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(4).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(5).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(6).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(7).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Covers positions 8 through 13, which include those tested by CCW_Privacy_PolicyCheck1 (8
        /// to 11) and CCW_Privacy_PolicyCheck2 (12). With the same inputs and a dictionary of at
        /// least 14 entries, a true from either of those means true here as well.
        /// </summary>
        public static bool CCW_WalkThrough2(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                 if (surveyPrintOut.ElementAt(8).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                 else if (surveyPrintOut.ElementAt(9).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                 else if (surveyPrintOut.ElementAt(10).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(11).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(12).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(13).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }               
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Covers positions 14 through 17.
        /// </summary>
        public static bool CCW_WalkThrough3(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(14).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)) )
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(15).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(16).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(17).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Covers positions 18 and 19.
        /// </summary>
        public static bool CCW_WalkThrough4(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(18).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)) )
                {
                    walkThrough = true;
                    break;
                }
                else if (surveyPrintOut.ElementAt(19).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Covers position 20 only.
        /// </summary>
        public static bool CCW_WalkThrough5(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(20).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }

        /// <summary>
        /// Position 21 is the highest index any method here reads, so running every check needs a
        /// dictionary of at least 22 entries.
        /// </summary>
        public static bool CCW_WalkThrough6(Survey.Model.Survey GDPR_CCW, Dictionary<string, string> surveyPrintOut, string issueTitle)
        {
            bool walkThrough = false;// Not inplace
            var category = SurveyHelper.GetCategoryWithId(GDPR_CCW, "CCW_" + issueTitle);
            if (category.Count == 0)
            {
                return walkThrough;
            }
            foreach (Topic topic in category[0].Topics)
            {
                if (surveyPrintOut.ElementAt(21).Key == topic.Name && (!String.IsNullOrEmpty(topic.Response)))
                {
                    walkThrough = true;
                    break;
                }
                walkThrough = false;
            }
            return walkThrough;
        }
        /// <summary>
        /// Appends one entry and returns the same list instance, so the caller's list changes
        /// whether or not the return value is used. It applies the same whitespace rule as
        /// GDPR_Issue.
        /// </summary>
        public static List<CCWResolved> AddResolved(List<CCWResolved> cwwResolvedList, Topic topic)
        {
            CCWResolved topicResolved = new CCWResolved();
            topicResolved.issueText = topic.Name;
            if (!String.IsNullOrWhiteSpace(topic.Response))
            {
                topicResolved.resolved = true;
                topicResolved.mitigation = topic.Response;
            }
            else
            {
                topicResolved.resolved = false;
            }
            cwwResolvedList.Add(topicResolved);
            return cwwResolvedList;
        }
    }
    /// <summary>
    /// Holds the result for one topic: issueText is the topic name, resolved records whether the
    /// response had non-whitespace text, and mitigation holds that response or stays null.
    /// </summary>
    public class CCWResolved
    {
        public string issueText { get; set; }
        public bool resolved { get; set; }
        public string mitigation { get; set; }
    }
}
