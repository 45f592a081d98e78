/*
 * Works out from a compensating-control worksheet survey which GDPR or ISO 27001 findings count as
 * mitigated, and turns them into report entries. The two is...Mitigated methods run three steps in
 * order. They first call SetIssueDetectedAndMitigatedEntries to record worksheet-mitigated names,
 * then ask Issue.HasIssue whether the finding exists, then apply the worksheet again to decide
 * whether the detected finding is cleared. MakeCCWResolvedList merges open and mitigated items
 * into one list, reading each explanation from the same worksheet topic keyed by issue code.
 * checkFollowUp searches answered follow-up topics, and CCWFootNote builds the starred footnote
 * paragraph that points readers to the worksheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.UKGDPR;

public partial class UKGDPREvidenceOfCompliance2
{
    private static IReportStyle _reportStyle = null;

    /// <summary>
    /// Shared static runs and formatting objects, created once when the class is first used;
    /// redRun's text comes from the localization lookup with "RED" as its default.
    /// </summary>
    public static RunContentColor redRunContentColor = new RunContentColor();
    public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
    public static Run periodRun = new Run(".");
    public static Run periodRedBoldRun = new Run(".");
    public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S190", "RED"), false, false, false, "red");

    /// <summary>
    /// Depth-first search that descends only into the follow-ups of the choice whose label equals
    /// the topic's current response, so unanswered branches are skipped. It returns the first topic
    /// whose Id matches topicId, or null when none is reachable.
    /// </summary>
    public static Topic checkFollowUp(Topic topic, string topicId)
    {
        var strChoice = topic.Response;
        Topic retTopic = null;

        foreach (var c_loopVariable in topic.Choices)
        {
            var choice = c_loopVariable;
            if (strChoice == choice.Label && choice.FollowUpTopics.Count > 0)
            {
                foreach (var topic2 in choice.FollowUpTopics)
                {
                    if (topic2.Id.Equals(topicId))
                    {
                        retTopic = topic2;
                        break;
                    }
                    else
                    {
                        // A follow-up that does not match is searched recursively before its later
                        // siblings are tried.
                        var found = checkFollowUp(topic2, topicId);
                        if (found != null)
                        {
                            retTopic = found;
                            break;
                        }
                    }
                }
            }

        }
        return retTopic;
    }

    /// <summary>
    /// Returns true only when HasIssue reports the finding and the worksheet then marks it as a
    /// false positive, as compensated, or as fully handled entry by entry. An absent finding, a
    /// finding still open or an empty issue id gives false. Both item lists are filled in along the
    /// way.
    /// </summary>
    public static bool isUKGDPRIssueMitigated(string _sIssueId, ref UKGDPRIssueDetail ukid, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, String[] savedServices, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, UKGDPRIssueDetail oldIssueDetail = null)
    {
        var retVal = false;
        if (!String.IsNullOrEmpty(_sIssueId))
        {
            bool issueDetected = false;

            Survey.Model.Survey compensatingWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();
            // This pass fills mitigatedItemsDetails from the worksheet before HasIssue, which
            // receives that list.
            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref issueDetected, mitigatedItemsDetails, false);

            var hasIssue = Issue.HasIssue(ref ukid, sa, ad, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, savedServices, reportStyle, externalScanList, internalScanList, oldIssueDetail, true, false);

            // The worksheet answer is applied on top of the detection result, so the next call can
            // only turn true into false.
            issueDetected = hasIssue;

            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref issueDetected, mitigatedItemsDetails, false);

            // Reaching true here means detected, then cleared by the worksheet.
            if (hasIssue == true)
            {
                if (issueDetected == false)
                {
                    retVal = true;
                }
            }
        }
        return retVal;
    }

    /// <summary>
    /// Same three-step sequence as isUKGDPRIssueMitigated, but filling an ISO 27001 issue detail.
    /// </summary>
    public static bool isISO27001IssueMitigated(string _sIssueId, ref ISO27001IssueDetail isoid, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, String[] savedServices, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ISO27001IssueDetail oldIssueDetail = null)
    {
        var retVal = false;
        if (!String.IsNullOrEmpty(_sIssueId))
        {
            bool issueDetected = false;

            Survey.Model.Survey compensatingWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();
            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref issueDetected, mitigatedItemsDetails, false);

            var hasIssue = Issue.HasIssue(ref isoid, sa, ad, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, savedServices, reportStyle, externalScanList, internalScanList, oldIssueDetail, true, false);

            issueDetected = hasIssue;

            SetIssueDetectedAndMitigatedEntries(compensatingWorksheet, _sIssueId, ref issueDetected, mitigatedItemsDetails, false);

            if (hasIssue == true)
            {
                if (issueDetected == false)
                {
                    retVal = true;
                }
            }
        }
        return retVal;
    }





    /// <summary>
    /// Builds report rows: each open item becomes an unresolved row, then each mitigated item
    /// becomes a resolved row carrying the worksheet's explanation. With usernames set, only the
    /// text before the first '/' is kept, so "alice/CORP" becomes "alice"; an item without '/'
    /// stays whole.
    /// </summary>
    public static List<CCWResolved> MakeCCWResolvedList(List<string> BadItemsDetailsWithoutMitigated, List<string> MitigatedItemsDetails, List<Survey.Model.Survey> surveys, string issueCodeId, bool usernames = false)
    {

        var ccwResolvedList = new List<CCWResolved>();

        foreach (var BadItem in BadItemsDetailsWithoutMitigated)
        {
            var ccwResolved = new CCWResolved();

            if (usernames)
            {
                var username = BadItem;
                if (BadItem.Contains("/"))
                {
                    var appendedUsername = BadItem.Split('/');
                    if (appendedUsername.Length != 0)
                    {
                        username = appendedUsername[0];
                    }

                }
                ccwResolved.issueText = username;
            }
            else
            {
                ccwResolved.issueText = BadItem;
            }

            ccwResolved.resolved = false;
            ccwResolvedList.Add(ccwResolved);
        }

        Survey.Model.Survey compensatingWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();

        foreach (var MitigatedItem in MitigatedItemsDetails)
        {
            var ccwResolved = new CCWResolved();

            // Every mitigated item reads the same worksheet topic for issueCodeId; only the
            // sub-entry chosen below depends on the item.
            var topic = SurveyHelper.GetTopicWithId(compensatingWorksheet, issueCodeId).FirstOrDefault();

            if (usernames)
            {
                var username = MitigatedItem;
                if (MitigatedItem.Contains("/"))
                {
                    var appendedUsername = MitigatedItem.Split('/');
                    if (appendedUsername.Length != 0)
                    {
                        username = appendedUsername[0];
                    }
                }
                ccwResolved.issueText = username;
            }
            else
            {
                ccwResolved.issueText = MitigatedItem;
            }

            ccwResolved.resolved = true;

            // For a per-entry review, the sub-entry whose Name equals the item supplies the
            // explanation; if none matches, mitigation stays unset.
            if (topic.Response == "Review Individual Entries")
            {
                var choice = topic.Choices.Find(x => x.Label == "Review Individual Entries");
                var subTopicList = choice.FollowUpTopics;

                foreach (var subTopic in subTopicList)
                {
                    if (subTopic.Name == MitigatedItem)
                    {
                        if (subTopic.Name == MitigatedItem && subTopic.Response == "Mitigated through Compensating Control")
                        {
                            var ind_choice = subTopic.Choices.Find(x => x.Label == "Mitigated through Compensating Control");
                            var ind_subTopicList = ind_choice.FollowUpTopics;
                            // For a compensating control, the explanation is the response of the
                            // choice's first follow-up topic, not the choice label.
                            ccwResolved.mitigation = ind_subTopicList[0].Response;

                        }
                        else
                        {
                            // Any other answer, such as False Positive, becomes the mitigation
                            // text as it stands.
                            ccwResolved.mitigation = subTopic.Response;

                        }

                        break;
                    }
                }

            }
            else
            {
                // A topic-level answer applies to every mitigated item of this issue.
                if (topic.Response == "Mitigated through Compensating Control")
                {
                    var choice = topic.Choices.Find(x => x.Label == "Mitigated through Compensating Control");
                    var subTopicList = choice.FollowUpTopics;
                    ccwResolved.mitigation = subTopicList[0].Response;
                }
                else
                {
                    ccwResolved.mitigation = topic.Response;
                }
            }

            ccwResolvedList.Add(ccwResolved);
        }
        return ccwResolvedList;
    }


    /// <summary>
    /// Reads the worksheet topic for issueCodeId and records what it marks as handled; nothing
    /// changes when the worksheet or the topic is missing. Each name is added at most once.
    /// dontMitigate leaves issueDetected untouched and, for topic-level answers, also stops names
    /// from being added; individual entries are listed either way.
    /// </summary>
    public static void SetIssueDetectedAndMitigatedEntries(Survey.Model.Survey compensatingWorksheet, string issueCodeId,
                                                           ref bool issueDetected, List<string> mitigatedItemsDetails, bool dontMitigate)
    {
        if (compensatingWorksheet == null)
            return;
        Topic topic = SurveyHelper.GetTopicWithId(compensatingWorksheet, issueCodeId).FirstOrDefault();
        if (topic == null)
            return;
        // A whole-issue answer of False Positive or compensating control clears the finding and
        // lists the topic's own name.
        if (topic.Response == "False Positive")
        {
            if (!dontMitigate)
            {
                issueDetected = false;
                if (!mitigatedItemsDetails.Contains(topic.Name))
                    mitigatedItemsDetails.Add(topic.Name);
            }
        }
        else if (topic.Response == "Mitigated through Compensating Control")
        {
            if (!dontMitigate)
            {
                issueDetected = false;
                if (!mitigatedItemsDetails.Contains(topic.Name))
                    mitigatedItemsDetails.Add(topic.Name);
            }
        }
        else if (topic.Response == "Review Individual Entries")
        {
            // For a per-entry review, each sub-entry answered False Positive or compensating
            // control adds its name; other answers leave that entry open.
            var choice = topic.Choices.Find(x => x.Label == "Review Individual Entries");
            var subTopicList = choice.FollowUpTopics;
            foreach (var subTopic in subTopicList)
            {
                if (subTopic.Response == "Mitigated through Compensating Control")
                {
                    if (!mitigatedItemsDetails.Contains(subTopic.Name))
                        mitigatedItemsDetails.Add(subTopic.Name);
                }
                else if (subTopic.Response == "False Positive")
                {
                    if (!mitigatedItemsDetails.Contains(subTopic.Name))
                        mitigatedItemsDetails.Add(subTopic.Name);
                }
            }
            // The finding clears only when the list size equals the number of sub-entries. For
            // example, 3 sub-entries, an empty list on entry and all 3 handled give 3 == 3. Names
            // already in the list on entry count toward this total.
            if (subTopicList.Count == mitigatedItemsDetails.Count)
            {
                if (!dontMitigate)
                    issueDetected = false;
            }
        }
    }

    /// <summary>
    /// Builds a footnote such as "** See the Compensating Control Worksheet section 4.2.", where
    /// starCount sets how many superscript stars lead it; zero or a negative count gives no stars.
    /// </summary>
    public static Paragraph CCWFootNote(int starCount, string section)
    {
        Paragraph footNoteParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
        Run starRun = new Run();
        for (var i = 0; i < starCount; ++i)
        {
            starRun.AddText("*");
        }
        starRun.VerticalAlignment = VerticalAlignment.Superscript;
        Run seeRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S341", " See the "), false, false, false);
        Run ccwRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S342", "Compensating Control Worksheet"), false, false, true);
        Run sectionRun = OfficeWordAPIUtil.CreateRun(" section " + section, false, false, false);
        Run moreRun = OfficeWordAPIUtil.CreateRun(".", false, false, false);

        footNoteParagraph.Add(starRun);
        footNoteParagraph.Add(seeRun);
        footNoteParagraph.Add(ccwRun);
        footNoteParagraph.Add(sectionRun);
        footNoteParagraph.Add(moreRun);

        return footNoteParagraph;
    }
}
