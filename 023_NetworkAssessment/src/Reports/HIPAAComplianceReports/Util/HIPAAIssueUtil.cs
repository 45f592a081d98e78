/*
 * Builds the ordered list of HIPAA findings for a report. It also decides which findings stay
 * unmitigated once security exception worksheet answers are applied. GetIssueDetails runs every
 * HipaaIssueType check and adds issues from HIPAA-module surveys and, outside snapshot reports,
 * the AG issue details. It then turns the security exception worksheet into HIPAACCW entries and
 * lets HIPAAIssueConsolidation mark excepted details and strike excepted names before sorting; if
 * that stage throws, BackwardCompatibility builds the entries from fixed category and topic names
 * instead. The public helpers split a finished detail list into HIPAA and AG details and judge, by
 * type or title, whether any detail lacks a mitigation reason and still has unmitigated worksheet
 * names. Every method is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Util;
using System.Reflection;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Openvas;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office;
using NetworkAssessment.Survey.Model.Hipaa;

namespace NetworkAssessment.Reports.HIPAAComplianceReports.Util
{
    public class HIPAAIssueUtil
    {

        /// <summary>
        /// Gets the list of issues related to the HIPAA options.
        /// </summary>
        /// <param name="data">The complete dataset</param>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<WifiScan> wifiScans, List<IssueDetail> oldIssueList, List<Survey.Model.Survey> surveys, Survey.Model.Survey issueExceptionWorksheet, OpenVasBuilder openVasScan, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // issueDetails gathers results in a fixed order: the per-type checks first, then
            // issues from HIPAA-module surveys, then AG details. The consolidation and sort at the
            // end work on that combined list.
            List<IssueDetail> issueDetails = new List<IssueDetail>();
            List<IssueDetail> hipaaIssueDetails = new List<IssueDetail>();
            Dictionary<string, string> oldSettings = new Dictionary<string, string>();
            Survey.Model.Survey onSiteSurvey = null;
            Survey.Model.Survey securityExceptionWorksheet = null;
            Survey.Model.Survey userIdentificationWorksheet = null;
            Survey.Model.Survey networkShareSurvey = null;
            Survey.Model.Survey computerIdentificationWorksheet = null;
            Survey.Model.Survey inactiveComputerIdentificationWorksheet = null;
            Survey.Model.Survey ccw = null;
            // Each worksheet is found by its title, and one that is absent stays null and is
            // handed to the checks as null. If a lookup throws, the exception is only logged, and
            // the worksheets not yet assigned stay null.
            SetSurveys(ref onSiteSurvey, ref securityExceptionWorksheet, ref userIdentificationWorksheet,
                ref networkShareSurvey, ref computerIdentificationWorksheet, ref inactiveComputerIdentificationWorksheet, surveys);
            SetHIPAACCW(ref ccw, surveys);

            // Maps each HipaaIssueType to the first previous detail of that type. The ContainsKey
            // guard below makes later duplicates in oldIssueList be ignored, so Add never throws
            // on a repeated type. A null oldIssueList leaves the map empty, and every type then
            // takes the shorter HasIssue overload.
            Dictionary<Issue.HipaaIssueType, HipaaIssueDetail> oldHipaaIssueListTypeMitigationReason = new Dictionary<Issue.HipaaIssueType, HipaaIssueDetail>();
            if (oldIssueList != null)
            {
                foreach (IssueDetail detail in oldIssueList)
                {
                    // Non-HIPAA details in the old list, such as BrivoLor details, cannot supply
                    // a previous mitigation reason.
                    if (!(detail is HipaaIssueDetail)) continue;
                    var theIssueDetail = (HipaaIssueDetail)detail;
                    if (!oldHipaaIssueListTypeMitigationReason.ContainsKey(theIssueDetail.IssueType)) oldHipaaIssueListTypeMitigationReason.Add(theIssueDetail.IssueType, theIssueDetail);
                }
            }
            // Every value of HipaaIssueType gets a fresh detail and its own check, so this part of
            // the result holds at most one detail per type, in enum order.
            foreach (Issue.HipaaIssueType type in Enum.GetValues(typeof(Issue.HipaaIssueType)))
            {
                var hipaaIssueDetail = new HipaaIssueDetail();
                hipaaIssueDetail.IssueType = type;
                if (oldSettings.ContainsKey(hipaaIssueDetail.IssueType.ToString()))
                    hipaaIssueDetail.MitigationReason = oldSettings[hipaaIssueDetail.IssueType.ToString()];

                // get the old mitigation reason if it exists
                HipaaIssueDetail oldHipaaIssueDetail = null;
                if (oldHipaaIssueListTypeMitigationReason.ContainsKey(hipaaIssueDetail.IssueType))
                {
                    oldHipaaIssueDetail = oldHipaaIssueListTypeMitigationReason[hipaaIssueDetail.IssueType];
                }
                // With a previous detail of the same type, the HasIssue overload that also
                // receives it is used; without one, the overload without it runs. Either way
                // HasIssue fills the detail through ref, and the detail is kept only when it
                // returns true.
                if (oldHipaaIssueDetail != null)
                {
                    var hasIssue = Issue.HasIssue(ref hipaaIssueDetail, data, sa, onSiteSurvey, securityExceptionWorksheet, computerIdentificationWorksheet, inactiveComputerIdentificationWorksheet,
                        networkShareSurvey, userIdentificationWorksheet, wifiScans, openVasScan, oldHipaaIssueDetail, savedServices, forBrivolorSnapshotReport);

                    if (hasIssue)
                        issueDetails.Add(hipaaIssueDetail);
                }
                else
                {
                    var hasIssue = Issue.HasIssue(ref hipaaIssueDetail, data, sa, onSiteSurvey, securityExceptionWorksheet, computerIdentificationWorksheet, inactiveComputerIdentificationWorksheet,
                        networkShareSurvey, userIdentificationWorksheet, wifiScans, openVasScan, savedServices, forBrivolorSnapshotReport);

                    if (hasIssue)
                        issueDetails.Add(hipaaIssueDetail);
                }
            }

            var hipaaIssues = new List<IssueDetail>();
            // Issues from every survey whose Module is HIPAA are appended after the per-type
            // checks, in survey order. A null surveys list skips this step entirely.
            if (surveys != null)
            {
                foreach (Survey.Model.Survey survey in surveys)
                {
                    if (survey.Module == Survey.Model.Survey.InFormModule.HIPAA)
                        hipaaIssues.AddRange(SurveyHelper.GetSurveyIssues(survey).ToList());
                }
                issueDetails.AddRange(hipaaIssues);
            }

            // Everything from the AG details onward runs inside this try. Any exception here sends
            // control to the catch, which repeats the tail from the current issueDetails with
            // BackwardCompatibility as the source of exception entries.
            try
            {
                // add the BrivoLor surveys
                if (!forBrivolorSnapshotReport)
                {
                    // AG details come from the policy and procedure, privacy rule and breach
                    // notification surveys. A failure inside GetBrivoLorIssueDetais surfaces as an
                    // exception and so moves control to the catch below.
                    issueDetails.AddRange(GetBrivoLorIssueDetais(surveys));
                }

                // The third argument fills includeValid, so for a snapshot report the HIPAACCW
                // list also holds entries for categories answered Valid or left blank. The
                // method's own forBrivolorSnapshotReport parameter stays false on this call.
                var hipaaCCW = GetHIPAACCWIssues(surveys, issueDetails, forBrivolorSnapshotReport, false);

                // consolidate the HIPAA issues
                var _issue_list = new List<IssueDetail>();
                // Consolidation edits the details in place, setting the mitigation reason and
                // striking runs, and returns them in their input order.
                _issue_list = HIPAAIssueConsolidation(issueDetails, hipaaCCW, forBrivolorSnapshotReport);

                //sort the list here
                _issue_list.Sort(new IssueDetailComparer());
                // Sort orders the list ascending by IssueDetailComparer and Reverse flips it, so
                // the returned list runs from the comparer's greatest element to its least.
                _issue_list.Reverse();
                return _issue_list;
            }
            catch
            {
                // add the BrivoLor surveys
                if (!forBrivolorSnapshotReport)
                {
                    // BrivoLor issues are added here again, in the fallback path, unless this is
                    // a snapshot report. If GetBrivoLorIssueDetais throws here, the exception
                    // leaves this method, because nothing catches it.
                    issueDetails.AddRange(GetBrivoLorIssueDetais(surveys));
                }

                // In the fallback the entries come from BackwardCompatibility, which matches fixed
                // category and topic names instead of tags. Its securityExceptionWorksheet
                // argument is read without a null check, so a null worksheet makes this path throw
                // out of the method.
                var hipaaCCW = BackwardCompatibility(securityExceptionWorksheet, issueExceptionWorksheet, issueDetails);

                // consolidate the HIPAA issues
                var _issue_list = new List<IssueDetail>();
                // The consolidation and ordering match the main path; only the source of the
                // HIPAACCW entries differs.
                _issue_list = HIPAAIssueConsolidation(issueDetails, hipaaCCW, forBrivolorSnapshotReport);

                //sort the list here
                _issue_list.Sort(new IssueDetailComparer());
                _issue_list.Reverse();
                return _issue_list;
            }
        }

        /// <summary>
        /// This checks every BrivoLor issue type against each BrivoLor survey found. A failure
        /// anywhere, including a null survey list from GetBrivoLorSureys, surfaces as a single
        /// generic exception, and the original exception is not kept.
        /// </summary>
        public static List<IssueDetail> GetBrivoLorIssueDetais(List<Survey.Model.Survey> surveys)
        {

            try
            {
                // Each survey found is checked against every AG_HipaaIssueType value, so one type
                // can yield one detail per survey. For example, a type flagged in two of the three
                // surveys returns two details of that type.
                var agSurveys = GetBrivoLorSureys(surveys);
                var issueDetails = new List<IssueDetail>();
                foreach (Survey.Model.Survey survey in agSurveys)
                {
                    foreach (Issue.AG_HipaaIssueType type in Enum.GetValues(typeof(Issue.AG_HipaaIssueType)))
                    {
                        var agIssueDetail = new AGHIPAAIssueDetail();
                        agIssueDetail.IssueType = type;
                        // HasIssue fills the detail through ref, and the detail is kept only when
                        // the call returns true.
                        if (Issue.HasIssue(ref agIssueDetail, survey))
                        {
                            issueDetails.Add(agIssueDetail);
                        }
                    }
                }
                return issueDetails;
            }
            catch (Exception)
            {
                throw new Exception("Not all necessary surveys are available.");
            }
        }

        /// <summary>
        /// Turns the security exception worksheet into at most one HIPAACCW per category, keyed by
        /// the first tag of the category's first topic. Only that first topic is read: its Response
        /// selects blanket mitigation, per-entry answers or false positive, and any other non-empty
        /// answer adds no entry. An absent worksheet gives an empty list. Topics[0] and
        /// Tags.ElementAt(0) are read unchecked, so each category must have at least one topic, and
        /// that topic must have at least one tag.
        /// </summary>
        public static List<HIPAACCW> GetHIPAACCWIssues(List<Survey.Model.Survey> surveys, List<IssueDetail> hipaaIssueDetails, bool includeValid = false, bool forBrivolorSnapshotReport = false)
        {
            Survey.Model.Survey ccw = null;
            SetHIPAACCW(ref ccw, surveys);
            var ccwIssue = new List<HIPAACCW>();

            if (ccw is null)
            {
                return ccwIssue;
            }
            foreach (Category category in ccw.Categories)
            {
                // A null first topic skips the category, but an empty Topics list throws instead.
                if (category.Topics[0] != null)
                {
                    Topic topic1 = category.Topics[0];
                    // A Valid answer or no answer means nothing is excepted. Such categories are
                    // listed only when includeValid is set, and then every name is unmitigated and
                    // resolved is false.
                    if (topic1.Response == "Valid" || string.IsNullOrEmpty(topic1.Response))
                    {
                        if (!includeValid)
                            continue;

                        var ccwItem = new HIPAACCW();
                        ccwItem.issueCodeId = topic1.Tags.ElementAt(0);
                        ccwItem.issueTitle = category.Name;
                        var subList = new List<HIPAAMitigates>();
                        ccwItem.subItems = subList;

                        // The names are the follow-up topics of the individual-entries choice.
                        // They become subItem values with mitigatesText left null.
                        var otherStuff = topic1.Choices.Find(x => x.Label == "Review Individual Entries");
                        if (otherStuff != null)
                        {
                            var userList = otherStuff.FollowUpTopics;
                            foreach (var user in userList)
                            {
                                var otherUser = new HIPAAMitigates();
                                otherUser.subItem = user.Name;
                                otherUser.mitigatesText = null;
                                subList.Add(otherUser);
                            }
                        }
                        ccwItem.resolved = false;
                        ccwIssue.Add(ccwItem);
                    }
                    else
                    {
                        // Every other answer starts an entry that carries the code and the
                        // category name. Whether the entry is added depends on the branches below;
                        // an answer other than the three handled leaves it out.
                        var ccwItem = new HIPAACCW();
                        ccwItem.issueCodeId = topic1.Tags.ElementAt(0);
                        ccwItem.issueTitle = category.Name;
                        var subList = new List<HIPAAMitigates>();
                        ccwItem.subItems = subList;
                        // Blanket mitigation takes its text from the response to the first
                        // follow-up topic of the compensating-control choice. That choice must
                        // exist and have a follow-up, or Find returns null and the next access
                        // throws.
                        if (topic1.Response == "Mitigated through Compensating Control")
                        {
                            var MitigatedResults =
                            topic1.Choices.Find(x => x.Label == "Mitigated through Compensating Control");
                            var freeText = MitigatedResults.FollowUpTopics[0];
                            ccwItem.blanketText = freeText.Response;

                            // When an individual-entries choice also exists, the entry is added
                            // only if it lists at least one name. resolved stays false in that
                            // case, but blanketText is set, and HIPAAIssueConsolidation tests
                            // blanketText first.
                            var blanketResults = topic1.Choices.Exists(
                                x => x.Label == "Review Individual Entries");
                            if (blanketResults)
                            {
                                var individualUsers = topic1.Choices.Find(x => x.Label == "Review Individual Entries");
                                var userList = individualUsers.FollowUpTopics;
                                // An individual-entries choice with no follow-up topics adds
                                // nothing for this category, so no exception applies to its issue.
                                if (userList.Count > 0)
                                {
                                    foreach (var user in userList)
                                    {
                                        var otherUser = new HIPAAMitigates();
                                        otherUser.subItem = user.Name;
                                        subList.Add(otherUser);
                                    }
                                    ccwIssue.Add(ccwItem);
                                }
                            }
                            else
                            {
                                // Without that choice the entry is resolved and holds a single
                                // name that is an empty string, so GetAllStrings returns one
                                // string for it, not none.
                                ccwItem.resolved = true;
                                var otherUser = new HIPAAMitigates();
                                otherUser.subItem = "";
                                subList.Add(otherUser);
                                ccwIssue.Add(ccwItem);
                            }
                        }
                        else if (topic1.Response == "Review Individual Entries")
                        {
                            // Per-entry answers make each follow-up topic one name. A name is
                            // mitigated by its own compensating-control text, by a false positive,
                            // or not at all. The choice must exist, or the next line throws.
                            var individualUsers = topic1.Choices.Find(x => x.Label == "Review Individual Entries");
                            var userList = individualUsers.FollowUpTopics;
                            foreach (var user in userList)
                            {
                                var otherUser = new HIPAAMitigates();
                                otherUser.subItem = user.Name;
                                if (user.Response == "Mitigated through Compensating Control")
                                {
                                    // The text is the response to the first follow-up of that
                                    // entry, so an entry answered this way must have one.
                                    var freeText = SurveyHelper.GetFollowupTopics(user)[0];
                                    otherUser.mitigatesText = freeText.Response;
                                }
                                else if (user.Response == "False Positive")
                                {
                                    // The fixed sentence is non-empty, so the name counts as
                                    // mitigated in GetMitigatedStrings and GetUnmitigatedStrings.
                                    otherUser.mitigatesText = "This is a false positive";
                                }
                                else
                                {
                                    otherUser.mitigatesText = null;
                                }
                                subList.Add(otherUser);
                            }
                            // resolved holds only when every name has text. For example, two
                            // names, one a false positive and one unanswered, give resolved false.
                            // An empty name list gives resolved true, because Any finds nothing.
                            ccwItem.resolved = !subList.Any(x => x.mitigatesText == null);
                            ccwIssue.Add(ccwItem);
                        }
                        else if (topic1.Response == "False Positive")
                        {
                            // A false positive counts as a blanket answer, and the entry is
                            // resolved however its names are filled.
                            ccwItem.blanketText = "This is a false positive";

                            var falsePositveResults = topic1.Choices.Find(
                                x => x.Label == "Review Individual Entries");
                            // HIPAAMitigates is a struct, so each Add stores a copy. Reusing
                            // otherUser across iterations still leaves one distinct item per name.
                            var otherUser = new HIPAAMitigates();
                            if (falsePositveResults == null)
                            {
                                otherUser.subItem = topic1.Name;
                                otherUser.mitigatesText = "This is a false positive";
                            }
                            else
                            {
                                // Every follow-up name of the individual-entries choice is listed
                                // with the false-positive text.
                                var userList = falsePositveResults.FollowUpTopics;
                                foreach (var user in userList)
                                {
                                    otherUser.subItem = user.Name;
                                    otherUser.mitigatesText = "This is a false positive";
                                    subList.Add(otherUser);
                                }
                            }
                            ccwItem.resolved = true;
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
            }
            return ccwIssue;
        }

        /// <summary>
        /// Applies HIPAACCW entries to details by matching IssueCodeId, changing each detail in
        /// place and returning every input detail, in order, in a new list. An entry with blanket
        /// text or resolved set marks the whole detail with the exception text. Otherwise only
        /// names that carry mitigation text are struck. Details with no matching entry pass through
        /// unchanged.
        /// </summary>
        public static List<IssueDetail> HIPAAIssueConsolidation(List<IssueDetail> hipaaIssueDetails,
            List<HIPAACCW> hipaaCCW, bool forBrivolorSnapshotReport = false)
        {
            string exceptionName = "See Security Exception Worksheet";
            // NWA-496: add a asterik if the report in creation is an BrivoLor Snapshot Report
            if (forBrivolorSnapshotReport)
            {
                exceptionName = "* See Security Exception Worksheet from the last full assessment performed";
            }
            var issue_list = new List<IssueDetail>();
            foreach (IssueDetail issueDetail in hipaaIssueDetails)
            {
                // Exists and Find both use the first HIPAACCW with the same code. Because HIPAACCW
                // is a struct, afterMath is a copy, and it stays a default instance with null
                // blanketText, resolved false and null subItems when nothing matches.
                bool exceptionExists = hipaaCCW.Exists(x => x.issueCodeId == issueDetail.IssueCodeId);
                HIPAACCW afterMath = new HIPAACCW();
                if (exceptionExists)
                    afterMath = hipaaCCW.Find(x => x.issueCodeId == issueDetail.IssueCodeId);
                // Blanket text is checked before resolved, but both branches give the same result.
                if (exceptionExists && afterMath.blanketText != null)
                {
                    // A non-empty MitigationReason makes the HasUnmitigated checks pass over this
                    // detail later.
                    issueDetail.MitigationReason = exceptionName;

                    // The runs are taken in groups of three, and only the second run of each group
                    // is struck. The counter cycles 0, 1, 2 and back to 0, so runs at positions 1,
                    // 4, 7 and so on get SingleStrikethrough.
                    var i = 0;
                    foreach (var run in issueDetail.AdditionalInformationRuns)
                    {
                        if (i == 1)
                        {
                            run.SingleStrikethrough = ExtendedBoolean.True;
                            i++;
                        }
                        else if (i == 2)
                            i = 0;
                        else
                            i++;
                    }
                    issue_list.Add(issueDetail);
                }
                else if (exceptionExists && afterMath.resolved)
                {
                    issueDetail.MitigationReason = exceptionName;
                    var p = 0;
                    foreach (Run run in issueDetail.AdditionalInformationRuns)
                    {
                        if (p == 1)
                        {
                            run.SingleStrikethrough = ExtendedBoolean.True;
                            p++;
                        }
                        else if (p == 2)
                            p = 0;
                        else
                            p++;
                    }
                    issue_list.Add(issueDetail);
                }
                else if (exceptionExists && !afterMath.resolved)
                {
                    // When the entry is neither blanket nor resolved, MitigationReason is left as
                    // it was, and only second-position runs that match a mitigated name are
                    // struck. The copy lets a matched name be removed so it strikes at most one
                    // run, without changing the entry's own list.
                    var otherUsers = new List<HIPAAMitigates>(afterMath.subItems);
                    var j = 0;
                    foreach (var run in issueDetail.AdditionalInformationRuns)
                    {
                        if (j == 1)
                        {
                            // The run's text must equal subItem exactly, with an ordinal,
                            // case-sensitive comparison. For example, with u1 mitigated, u2
                            // unmitigated and second-position runs u1, u2, u1, only the first u1
                            // is struck: u2 has null text, and the u1 name is removed after its
                            // match.
                            var text = OfficeWordAPIUtil.TextFromRun(run);
                            var index =
                                otherUsers.FindIndex(x => x.subItem.Equals(text) && x.mitigatesText != null);
                            var found = (index >= 0);
                            if (found)
                            {
                                otherUsers.RemoveAt(index);
                                run.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            j++;
                        }
                        else if (j == 2)
                            j = 0;
                        else
                            j++;

                    }
                    // The detail is kept even when no run matched.
                    issue_list.Add(issueDetail);
                }
                else
                {
                    issue_list.Add(issueDetail);
                }
            }
            return issue_list;
        }
        /// <summary>
        /// Looks each worksheet up by title in a fixed order and writes it through the ref
        /// parameters. The first lookup that throws ends the sequence: the exception is logged, and
        /// that worksheet and the ones after it keep whatever the caller passed in.
        /// </summary>
        private static void SetSurveys(ref Survey.Model.Survey onSiteSurvey, ref Survey.Model.Survey securityExceptionWorksheet,
            ref Survey.Model.Survey userIdentificationWorksheet, ref Survey.Model.Survey networkShareSurvey,
            ref Survey.Model.Survey computerIdentificationWorksheet, ref Survey.Model.Survey inactiveComputerIdentificationWorksheet, List<Survey.Model.Survey> surveys)
        {
            try
            {
                onSiteSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_ONSITESURVEY);
                securityExceptionWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION);
                userIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_USERIDENTIFICATION);
                networkShareSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION);
                computerIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION);
                inactiveComputerIdentificationWorksheet =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION);
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }
        }

        /// <summary>
        /// Returns the policy and procedure, privacy rule and breach notification surveys in that
        /// order. Any survey that is not found is left out, so the list may be empty.
        /// </summary>
        private static List<Survey.Model.Survey> GetBrivoLorSureys(List<Survey.Model.Survey> surveys)
        {

            try
            {
                // The three lookups share one try, so an exception in any of them discards all
                // three and makes the method return null.
                var policySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION);
                var privacyRule = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_PRIVACYRULE);
                var breachNotificationRule = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_BREACHNOTIFICATIONRULE);
                // The capacity is only a starting size; the list grows to hold all three surveys.
                var returnList = new List<Survey.Model.Survey>(2);
                if (policySurvey != null) returnList.Add(policySurvey);
                if (privacyRule != null) returnList.Add(privacyRule);
                if (breachNotificationRule != null) returnList.Add(breachNotificationRule);
                return returnList;
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
                // A null return makes GetBrivoLorIssueDetais throw.
                return null;
            }
        }

        /// <summary>
        /// Searches by the same title as the security exception worksheet in SetSurveys, so both
        /// return the same survey. On an exception the error is logged and ccwSurvey keeps its
        /// incoming value, which is null at every call in this class.
        /// </summary>
        private static void SetHIPAACCW(ref Survey.Model.Survey ccwSurvey, List<Survey.Model.Survey> surveys)
        {
            try
            {
                ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, HipaaConstants.TITLE_SECURITYEXCEPTION);
            }
            catch (Exception exception)
            {
                ReportLogger.Log(exception);
            }
        }

        /// <summary>
        /// Builds HIPAACCW entries from fixed category names in the security exception worksheet
        /// and fixed topic names in the issue exception worksheet, each mapped to a hard-coded
        /// issue code. Most matches add a resolved entry with blanket text and no names. The
        /// generic accounts and object-level auditing categories instead list every topic as a name
        /// and are resolved only when every topic has a response.
        /// </summary>
        public static List<HIPAACCW> BackwardCompatibility(Survey.Model.Survey securityExceptionWorksheet, Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> issueDetail)
        {
            var ccwIssue = new List<HIPAACCW>();
            /*
	 * This worksheet is backward compatible with the old security exception worksheet
	 * and the NWA-191 child ticket for eFax exceptions
	 */

            foreach (Category category in securityExceptionWorksheet.Categories)
            {
                // Category names must match exactly. A category that matches none of the names
                // below adds nothing.
                if (category.Name == "Potential Generic Accounts")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "GenericLogins";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    // count starts at the number of topics and drops once for each answered topic,
                    // so it reaches zero only when every topic has a response. For example, three
                    // topics with two answered leave count at 1, and the entry is unresolved with
                    // the unanswered name's mitigatesText null. A category with no topics counts
                    // as resolved.
                    int count = category.Topics.Count;
                    foreach (var user in category.Topics)
                    {
                        var otherUsers = new HIPAAMitigates();
                        if (user.Response != null)
                        {
                            otherUsers.mitigatesText = user.Response;
                            otherUsers.subItem = user.Name;
                            count -= 1;
                        }
                        else
                        {
                            otherUsers.mitigatesText = user.Response;
                            otherUsers.subItem = user.Name;
                        }
                        ccwItem.subItems.Add(otherUsers);
                    }
                    if (count == 0)
                    {
                        ccwItem.resolved = true;
                        ccwItem.blanketText = "See Security Exception Worksheet";
                    }
                    else
                    {
                        ccwItem.resolved = false;
                    }
                    ccwIssue.Add(ccwItem);
                }
                // Categories like this one are excepted as a whole once they appear, whatever
                // their topics hold.
                if (category.Name == "Potential ePHI Access")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "PotentialEphiLogin";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Potential ePHI Share Access")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "PotentialEphiShare";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Computer with ePHI does not have object level auditing on")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "EphiComputerWithoutObjectLogging";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    // The counting is the same as for generic accounts, with one name per computer
                    // topic.
                    int count = category.Topics.Count;
                    foreach (var computer in category.Topics)
                    {
                        var otherComputers = new HIPAAMitigates();
                        if (computer.Response != null)
                        {
                            otherComputers.mitigatesText = computer.Response;
                            otherComputers.subItem = computer.Name;
                            count -= 1;
                        }
                        else
                        {
                            otherComputers.mitigatesText = computer.Response;
                            otherComputers.subItem = computer.Name;
                        }
                        ccwItem.subItems.Add(otherComputers);
                    }
                    if (count == 0)
                    {
                        ccwItem.resolved = true;
                        ccwItem.blanketText = "See Security Exception Worksheet";
                    }
                    else
                    {
                        ccwItem.resolved = false;
                    }
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Miscellaneous")
                {
                    // Inside grouped categories, only a specific topic name with a non-null
                    // response adds an entry.
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Name == "Use of Free Hosted Email" && topic.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "FreeHostedEmail";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
                if (category.Name == "Audit Controls")
                {
                    foreach (var topic in category.Topics)
                    {
                        if (topic.Name == "Activity Logging in Workgroup Environment" && topic.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AuditUserLogin";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Inconsistent Password Policy" && topic.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "InconsistentPasswordPolicy";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
                if (category.Name == "Potential Former Employee and Former Vendors with Enabled Accounts")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "UserNotLoggedIn30Days";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "User Accounts with Passwords Set to Never Expire")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "PasswordExpiration";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Data Center")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "DataCenterBA";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Remote Access Cloud Services")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "CloudServicesEphi";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Cloud-based Sync Folder Services")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "SyncFolderBA";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "External Firewall")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "FirewallMalwareFiltering";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Wireless")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "InsecureWifi";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                if (category.Name == "Fax")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "eFaxSendBA";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                // Topic names here are matched by substring. Each flag lets a code be added only
                // once per Endpoint Protection category, however many computer topics carry that
                // phrase.
                if (category.Name == "Endpoint Protection")
                {
                    var av = false;
                    var av2 = false;
                    var av3 = false;
                    var as1 = false;
                    var as2 = false;
                    var as3 = false;
                    foreach (var computer in category.Topics)
                    {
                        if (computer.Name.Contains("Anti-virus is not installed on this computer") && computer.Response != null)
                        {
                            // continue moves to the next topic, so the remaining phrase checks are
                            // skipped for this topic as well. A topic whose name holds a phrase
                            // already seen is therefore not checked for any later phrase.
                            if (av) continue;
                            av = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiVirusNotInstalled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (computer.Name.Contains("Anti-virus is not enabled on this computer") && computer.Response != null)
                        {
                            if (av2) continue;
                            av2 = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiVirusNotEnabled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (computer.Name.Contains("Anti-virus is not up-to-date on this computer") && computer.Response != null)
                        {
                            if (av3) continue;
                            av3 = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiVirusNotUpToDate";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (computer.Name.Contains("Anti-spyware is not installed on this computer") && computer.Response != null)
                        {
                            if (as1) continue;
                            as1 = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiSpywareNotInstalled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (computer.Name.Contains("Anti-spyware is not enabled on this computer") && computer.Response != null)
                        {
                            if (as2) continue;
                            as2 = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiSpywareNotEnabled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (computer.Name.Contains("Anti-spyware is not up-to-date on this computer") && computer.Response != null)
                        {
                            if (as3) continue;
                            as3 = true;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiSpywareNotUpToDate";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
                if (category.Name == "Potential Generic User Access to ePHI Share")
                {
                    var ccwItem = new HIPAACCW();
                    ccwItem.issueCodeId = "GenericLoginEphiShare";
                    ccwItem.subItems = new List<HIPAAMitigates>();
                    ccwItem.resolved = true;
                    ccwItem.blanketText = "See Security Exception Worksheet";
                    ccwIssue.Add(ccwItem);
                }
                // Each default-policy setting that has a response maps to its own password or
                // account lockout code.
                if (category.Name == "Group Policy Exceptions")
                {
                    foreach (var setting in category.Topics)
                    {
                        if (setting.Name == "Default Policy - Password Complexity Not Enabled" &&
                            setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordComplexityNotEnabled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (setting.Name == "Default Policy - Password History Not Enabled" &&
                            setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordHistoryNotEnforced";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (setting.Name == "Default Policy - Password History less than Six Passwords" &&
                            setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordHistorySixPasswords";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (setting.Name == "Default Policy - Password Length Too Short" && setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordLength";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (setting.Name == "Default Policy - Password Age Not Enforced" && setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordAge";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (setting.Name == "Default Policy - Account Lockout Not Enabled" && setting.Response != null)
                        {
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AccountLockoutDisabled";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
            }
            // The issue exception worksheet is optional. When it is present, each named topic that
            // has a response adds a resolved entry with blanket text for its code.
            if (issueExceptionWorksheet != null)
            {
                // NWA-191 - exceptions from the Issue Exception Worksheet
                foreach (Category category in issueExceptionWorksheet.Categories)
                {
                    // Topics are matched across every category of this worksheet; the category
                    // names play no part.
                    foreach (Topic topic in category.Topics)
                    {
                        if (topic.Name == "Business Associate won't sign agreement for eFax Receiving Service" &&
                            topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "eFaxReceiveBA");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "eFaxReceiveBA";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Business Associate won't sign agreement for eFax Sending Service" &&
                            topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "eFaxSendBA");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "eFaxSendBA";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Business Associate won't sign agreement for Cloud Service that could expose ePHI" &&
                            topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "CloudServiceBA");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "CloudServiceBA";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Business Associate won't sign agreement for Data Center that could expose ePHI" &&
                            topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "DataCenterBA");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "DataCenterBA";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Terminated employee account enabled" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "TerminatedEmployeeAccount");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "TerminatedEmployeeAccount";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Terminated vendor account enabled" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "TerminatedVendorAccount");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "TerminatedVendorAccount";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "No External Firewall" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "NoExternalFirewall");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "NoExternalFirewall";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Automatic screen lock not turned on." && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "ScreenLockoutTurnedOff");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "ScreenLockoutTurnedOff";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Lots of Security patches missing on computers with ePHI" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "LotsSecurityPatches");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "LotsSecurityPatches";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Anti-spyware not up to date" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "AntiSpywareNotUpToDate");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiSpywareNotUpToDate";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Anti-virus not up to date" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "AntiVirusNotUpToDate");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AntiVirusNotUpToDate";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Unrestricted network share with ePHI" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "UnrestrictedNetworkShareWithEphi");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "UnrestrictedNetworkShareWithEphi";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Workstations with ePHI not backed up" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "EphiNotBackedUp");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "EphiNotBackedUp";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Passwords less than 8 characters allowed" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "PasswordLength");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordLength";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Significantly high number of Domain Administrators" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "TooManyDomainAdmins");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "TooManyDomainAdmins";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "Audit user login in not turned on" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "AuditUserLogin");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "AuditUserLogin";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "User password set to never expire" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "PasswordExpiration");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "PasswordExpiration";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "User not logged in in 90 days (not terminated)" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "UserNotLoggedIn90Days");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "UserNotLoggedIn90Days";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                        if (topic.Name == "User has not logged in in 30 days" && topic.Response != null)
                        {
                            var alreadyAdded = ccwIssue.Exists(x => x.issueTitle == "UserNotLoggedIn30Days");
                            if (alreadyAdded) continue;
                            var ccwItem = new HIPAACCW();
                            ccwItem.issueCodeId = "UserNotLoggedIn30Days";
                            ccwItem.subItems = new List<HIPAAMitigates>();
                            ccwItem.resolved = true;
                            ccwItem.blanketText = "See Security Exception Worksheet";
                            ccwIssue.Add(ccwItem);
                        }
                    }
                }
            }
            // Entries keep the order in which they were added: security exception worksheet
            // categories first, then issue exception worksheet topics. Later lookups by code take
            // the first of any repeats.
            return ccwIssue;
        }

        /// <summary>
        /// Returns the names under the first HIPAACCW with the given code that count as mitigated.
        /// A name with non-empty mitigatesText always counts, and when the entry is resolved or has
        /// blanket text, every name counts. A null list or an absent code gives an empty list.
        /// </summary>
        public static List<String> GetMitigatedStrings(List<HIPAAIssueUtil.HIPAACCW> ccwIssue, string theIssueCodeId)
        {
            var badUsers = new List<string>();
            var CCWExists = false;
            if (ccwIssue != null)
            {
                CCWExists = ccwIssue.Exists(x => x.issueCodeId == theIssueCodeId);
            }
            if (CCWExists)
            {
                // Find runs only after Exists succeeded, so the copy it returns is the real entry
                // and not a default whose subItems are null.
                var ccwIssue_theIssueCodeId = ccwIssue.Find(x => x.issueCodeId == theIssueCodeId);
                foreach (var user in ccwIssue_theIssueCodeId.subItems)
                {
                    //if resolved and are mitigated, add every string
                    if (ccwIssue_theIssueCodeId.resolved && !string.IsNullOrEmpty(user.mitigatesText))
                    {
                        badUsers.Add(user.subItem);
                    }
                    //else, we need to check if the user is mitigated
                    else if (!string.IsNullOrEmpty(user.mitigatesText))
                    {
                        badUsers.Add(user.subItem);
                    }
                    // old issue exception worksheet
                    else if (ccwIssue_theIssueCodeId.resolved || ccwIssue_theIssueCodeId.blanketText != null)
                    {
                        badUsers.Add(user.subItem);
                    }
                }
            }
            return badUsers;
        }

        /// <summary>
        /// Lists every name under the first HIPAACCW with the code, mitigated or not. This includes
        /// the single empty name that a blanket compensating-control entry carries. An empty result
        /// means there is no entry for the code or the entry has no names.
        /// </summary>
        public static List<String> GetAllStrings(List<HIPAAIssueUtil.HIPAACCW> ccwIssue, string theIssueCodeId)
        {
            var badUsers = new List<string>();
            var CCWExists = false;
            if (ccwIssue != null)
            {
                CCWExists = ccwIssue.Exists(x => x.issueCodeId == theIssueCodeId);
            }
            if (CCWExists)
            {
                var ccwIssue_theIssueCodeId = ccwIssue.Find(x => x.issueCodeId == theIssueCodeId);
                foreach (var user in ccwIssue_theIssueCodeId.subItems)
                {
                    badUsers.Add(user.subItem);
                }
            }
            return badUsers;
        }

        /// <summary>
        /// Returns the names under the first HIPAACCW with the code whose mitigatesText is null or
        /// empty. A resolved entry, or one with blanket text, gives none. For an unresolved entry
        /// with names a (mitigated) and b (no text), the result is just b.
        /// </summary>
        public static List<String> GetUnmitigatedStrings(List<HIPAAIssueUtil.HIPAACCW> ccwIssue, string theIssueCodeId)
        {
            var badUsers = new List<string>();
            var CCWExists = false;
            if (ccwIssue != null)
            {
                CCWExists = ccwIssue.Exists(x => x.issueCodeId == theIssueCodeId);
            }
            if (CCWExists)
            {
                var ccwIssue_theIssueCodeId = ccwIssue.Find(x => x.issueCodeId == theIssueCodeId);
                // The resolved-or-blanket test looks at the entry, not at the name, so it either
                // empties the whole result or has no effect on it.
                foreach (var user in ccwIssue_theIssueCodeId.subItems)
                {
                    //if resolved or there is a blanket item, override
                    if (ccwIssue_theIssueCodeId.resolved || ccwIssue_theIssueCodeId.blanketText != null) continue;
                    //skip the entries that are mitigated
                    if (!string.IsNullOrEmpty(user.mitigatesText)) continue;

                    badUsers.Add(user.subItem);
                }
            }
            return badUsers;
        }

        /**
         * We passed in a list of strings from the HIPAAIssueUtil.GetMitigatedStrings function
         * above, we pass in an element of each string that was split by a delimiter
         * on the indexOfElement -- e.g. - "WKSTN01 is unencrypted" split on space
         * returns "WKSTN01", "is" and we need the WKSTN01 which is the 0th element
         */
        public static List<string> GetMitigatedElementsFromMitigatedStrings(List<string> ccwScreenLockoutTurnedOffMitigatedStrings, string separator, int indexOfElement = 0)
        {
            // Splits each string on the whole separator string, not on its characters, keeping
            // empty tokens, and takes the token at indexOfElement. For example, with separator " -
            // " and index 1, "PC1 - drive C" gives "drive C", while "PC1" alone has one token and
            // adds nothing.
            var computersWithoutScreenLockout = new List<string>();
            foreach (var lockoutTurnedOffMitigatedMachine in ccwScreenLockoutTurnedOffMitigatedStrings)
            {
                string[] tokens = lockoutTurnedOffMitigatedMachine.Split(new[] { separator }, StringSplitOptions.None);
                // Split always returns at least one token, so with the default index every string
                // yields one, which is the whole string when the separator does not occur.
                if (tokens.Length > indexOfElement)
                    computersWithoutScreenLockout.Add(tokens[indexOfElement]);
            }
            return computersWithoutScreenLockout;
        }

        /*
         * 3.15.2019 - convenience method for calling outside of this class on the
         * issueDetail list
         */
        public static bool HasUnmitigatedHIPAAIssueByTypeOrTitle(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Issue.HipaaIssueType type, string issueTitle)
        {
            // Only HIPAA details take part here; AG details in issueList are set aside. The type
            // check runs first, and the title check runs only when the type check finds nothing.
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            if (HasUnmitigatedHIPAAIssue(hipaaids, ccwIssue, type))
            {
                returnVal = true;
            }

            if (!returnVal)
            {
                if (HasUnmitigatedHIPAAIssue(hipaaids, ccwIssue, issueTitle))
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// A detail of the given type counts as unmitigated when its MitigationReason is empty and
        /// either its code has no HIPAACCW names or some of those names are still unmitigated. A
        /// detail with any MitigationReason is passed over, as is one whose names are all
        /// mitigated. Example: names u1 with text and u2 without, on an unresolved entry with no
        /// blanket text, make GetUnmitigatedStrings return u2, so the result is true.
        /// </summary>
        public static bool HasUnmitigatedHIPAAIssue(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Issue.HipaaIssueType type)
        {
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            // The list is split again here, so a caller may pass a mixed list of HIPAA and AG
            // details.
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            // The cast in the foreach holds because hipaaids contains only HipaaIssueDetail
            // instances.
            foreach (HipaaIssueDetail item in hipaaids)
            {
                if (item.IssueType == type)
                {
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        // An empty name list covers both an absent HIPAACCW and an entry with no
                        // names. Either way the detail stays unmitigated; the loop continues
                        // without breaking, but the result can no longer turn false.
                        var ignoreList = GetAllStrings(ccwIssue, item.IssueCodeId);
                        if (ignoreList.Count == 0)
                        {
                            returnVal = true;
                        }
                        else
                        {
                            // This is reached only when the code has names. An empty result means
                            // every name is mitigated, or the entry is resolved or has blanket
                            // text, and this detail then does not count.
                            var badUsers = GetUnmitigatedStrings(ccwIssue, item.IssueCodeId);
                            if (badUsers.Count > 0)
                            {
                                returnVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // do not anything, this is for a trust based eval
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// The rule matches the type overload, but HIPAA details are selected by an exact Title
        /// comparison instead.
        /// </summary>
        public static bool HasUnmitigatedHIPAAIssue(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, string issueTitle)
        {
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            foreach (HipaaIssueDetail item in hipaaids)
            {
                if (item.Title == issueTitle)
                {
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        var ignoreList = GetAllStrings(ccwIssue, item.IssueCodeId);
                        if (ignoreList.Count == 0)
                        {
                            returnVal = true;
                        }
                        else
                        {
                            var badUsers = GetUnmitigatedStrings(ccwIssue, item.IssueCodeId);
                            if (badUsers.Count > 0)
                            {
                                returnVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // do not do anything, this is for a trust based eval
                    }
                }
            }

            return returnVal;
        }

        /*
 * 3.15.2019 - convenience method for calling outside of this class on the
 * issueDetail list
 */
        public static bool HasUnmitigatedHIPAABrivolorIssueByTypeOrTitle(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Issue.AG_HipaaIssueType type, string issueTitle)
        {
            // This mirrors the HIPAA version for AG details: the type overload runs first, and the
            // title overload runs only if the type overload returns false.
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            if (HasUnmitigatedHIPAABrivolorIssue(agids, ccwIssue, type))
            {
                returnVal = true;
            }

            if (!returnVal)
            {
                if (HasUnmitigatedHIPAABrivolorIssue(agids, ccwIssue, issueTitle))
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }

        /// <summary>
        /// This uses the same rule as HasUnmitigatedHIPAAIssue, applied to BrivoLor details of
        /// the given type.
        /// </summary>
        public static bool HasUnmitigatedHIPAABrivolorIssue(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Issue.AG_HipaaIssueType type)
        {
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            // The cast holds because agids contains only AGHIPAAIssueDetail instances.
            foreach (AGHIPAAIssueDetail item in agids)
            {
                if (item.IssueType == type)
                {
                    // The names come from the HIPAACCW with the detail's IssueCodeId, so AG
                    // details are judged against the same worksheet entries as HIPAA details.
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        var ignoreList = GetAllStrings(ccwIssue, item.IssueCodeId);
                        if (ignoreList.Count == 0)
                        {
                            returnVal = true;
                        }
                        else
                        {
                            var badUsers = GetUnmitigatedStrings(ccwIssue, item.IssueCodeId);
                            if (badUsers.Count > 0)
                            {
                                returnVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // do nothing, this is confidence based
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// This uses the same rule as the BrivoLor type overload, matching on the detail's title.
        /// </summary>
        public static bool HasUnmitigatedHIPAABrivolorIssue(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, string issueTitle)
        {
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnVal = false;

            // Titles are compared with string ==, so an exact match is required, and a null title
            // matches a null issueTitle.
            foreach (AGHIPAAIssueDetail item in agids)
            {
                if (item.Title == issueTitle)
                {
                    if (string.IsNullOrEmpty(item.MitigationReason))
                    {
                        var ignoreList = GetAllStrings(ccwIssue, item.IssueCodeId);
                        if (ignoreList.Count == 0)
                        {
                            returnVal = true;
                        }
                        else
                        {
                            var badUsers = GetUnmitigatedStrings(ccwIssue, item.IssueCodeId);
                            if (badUsers.Count > 0)
                            {
                                returnVal = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // do nothing -- this is a confidence based issue
                    }
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Given the list of all the issues, checks if an specific issue is returned by 
        /// the analysis in list form. For use when dealing with issues that may have more 
        /// than one type. Returns true if ANY of the types are present -- use separate 
        /// method if you need it to check against ALL the types!
        /// </summary>
        public static bool HasAnyUnmitigatedIssueFromList(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, List<Issue.HipaaIssueType> badissuetypes)
        {
            // The result is true when any type in badissuetypes has an unmitigated HIPAA detail.
            // An empty type list, or a list with no HIPAA details, gives false. No early exit is
            // taken.
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            bool returnValue = false;

            foreach (HipaaIssueDetail issueDetail in hipaaids)
            {
                foreach (Issue.HipaaIssueType type in badissuetypes)
                {
                    if (HasUnmitigatedHIPAAIssue(hipaaids, ccwIssue, type))
                    {
                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Set separate list of HIPAA and AG issues
        /// </summary>
        public static void SetSeparateListsForHipaaAndAGissues(List<IssueDetail> issueList, ref List<IssueDetail> hipaaids, ref List<IssueDetail> agids)
        {
            // Both ref lists are replaced with new lists, so whatever the caller passed in is
            // discarded, not added to. Items are sorted by runtime type: null items and other
            // IssueDetail kinds go to neither list, and an item that passes both type tests goes
            // to both. A null issueList throws.
            hipaaids = new List<IssueDetail>();
            agids = new List<IssueDetail>();
            foreach (Object item in issueList)
            {
                if (item is HipaaIssueDetail)
                {
                    hipaaids.Add((IssueDetail)item);
                }
                if (item is AGHIPAAIssueDetail)
                {
                    agids.Add((IssueDetail)item);
                }
            }
        }

        // just a convenience method to say whether or not any of the issues unmitigated and are HIPAA or HIPAAAG
        public static bool HasAnyUnmitigatedHIPAAOrHIPAABrivolorIssue(List<IssueDetail> issueList, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // assume that no issue exists until proven otherwise
            bool returnValue = false;

            // sort the list
            List<IssueDetail> hipaaids = new List<IssueDetail>();
            // Every HipaaIssueType and every AG_HipaaIssueType is tested against the split lists.
            // There is no early exit, so each type is scanned even after an unmitigated one is
            // found.
            List<IssueDetail> agids = new List<IssueDetail>();
            SetSeparateListsForHipaaAndAGissues(issueList, ref hipaaids, ref agids);

            foreach (Issue.HipaaIssueType type in Enum.GetValues(typeof(Issue.HipaaIssueType)))
            {
                if (HasUnmitigatedHIPAAIssue(hipaaids, ccwIssue, type))
                {
                    returnValue = true;
                }
            }

            foreach (Issue.AG_HipaaIssueType type in Enum.GetValues(typeof(Issue.AG_HipaaIssueType)))
            {
                if (HasUnmitigatedHIPAABrivolorIssue(agids, ccwIssue, type))
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /* NWA-191 - For some of the issues with the HIPAA report, they will 
         * only stay unmitigated if they have been added to the Security 
         * Exception Worksheet
         */
        public static bool HasNewSEW(List<IssueDetail> issueList, Survey.Model.Survey securityExceptionWorksheet)
        {
            // Returns true when some category of the security exception worksheet has an Id equal
            // to the IssueCodeId of a detail in issueList. Null details and empty codes are
            // skipped, a null worksheet gives false, and a null issueList throws. Example: details
            // with codes A and B against categories with Ids C and B return true at category B.
            bool returnVal = false;

            List<string> ids = new List<string>();

            foreach (IssueDetail issue in issueList)
            {
                if (issue != null)
                {
                    if (!string.IsNullOrEmpty(issue.IssueCodeId))
                    {
                        ids.Add(issue.IssueCodeId);
                    }
                }
            }

            if (securityExceptionWorksheet != null)
            {
                foreach (Survey.Model.Category category in securityExceptionWorksheet.Categories)
                {
                    // Contains uses ordinal, case-sensitive string equality.
                    if (ids.Contains(category.Id))
                    {
                        returnVal = true;
                        break;
                    }
                }
            }

            return returnVal;
        }


        /// <summary>
        /// New string based class for CCW worksheet. 
        /// </summary>
        public struct HIPAACCW
        {
            /// <summary>
            /// HIPAACCW is a value type. List.Find returns a copy, so changing a found entry leaves
            /// the list unchanged, and a default instance has null strings, resolved false and null
            /// subItems.
            /// </summary>
            public string issueCodeId { get; set; }//code to find a specific type of issue.
            public bool resolved { get; set; }//bool value

            public string issueTitle { get; set; }//string of the Title from CCW worksheet category

            public string blanketText { get; set; }//string constructed from Blanket answer, if there is one(null if no Blanket answer)
            public List<HIPAAMitigates> subItems { get; set; }//list of user mitigation statements
        }

        /// <summary>
        /// HIPAAMitigates is also a value type, so each Add stores a copy. A default instance has
        /// both strings null, which GetUnmitigatedStrings counts as unmitigated.
        /// </summary>
        public struct HIPAAMitigates
        {
            public string subItem { get; set; }//user mitigated
            public string mitigatesText { get; set; }//text string about mitigation of user(null if not mitigated
        }
    }
}
