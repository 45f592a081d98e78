/*
 * Turns survey answers, scan results and collected assessment data into report findings. The ISO
 * 27001 HasIssue runs the one check picked by issueDetail.IssueType, while the UK GDPR HasIssue
 * either runs every ISO 27001 check and merges the ones found, or renames its type to a GDPR type
 * and runs that check. Each ISO case gathers detail strings and sets hasIssue when the list is
 * non-empty. SetIssueDetectedAndMitigatedEntries then gets a chance to change hasIssue against the
 * compensating worksheet, and only after that are the localized texts, scores and control
 * reference written onto the detail. The detail passed by ref carries the IssueType in and the
 * finding out, and callers read the result from its Score; failures inside each case are logged,
 * not thrown.
 */
using Independentsoft.Office.Word;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.UKGDPR.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = System.Action;
using Font = System.Drawing.Font;

namespace NetworkAssessment
{
    public partial class Issue
    {
        /// <summary>
        /// Function to have all security issues
        /// </summary>
        public static bool HasIssue(
            ref ISO27001IssueDetail issueDetail,
            SecurityAssessment sData,
            AssessmentData ad,
            List<Survey.Model.Survey> surveys,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedItemsDetails,
            string[] savedServices,
            IReportStyle reportStyle,
            List<OpenVas7Scan> externalScanList,
            List<OpenVas7Scan> internalScanList,
            ISO27001IssueDetail oldIssueDetail = null,
            bool dontMitigate = false,
            bool forBrivolorSnapshotReport = false)
        {

            //run string/objects for additional information from OldIssueDetail
            //used for customizing reports
            var additionalInformation = new List<string>();
            
            // With no earlier detail the list stays empty, and every case below still passes that
            // empty list on to the shared helper.
            if (oldIssueDetail != null)
            {
                // The earlier detail's additional-information runs are read in order, so the
                // carried-over strings keep the order they had in that detail.
                foreach (var additionalInfo in oldIssueDetail.AdditionalInformationRuns)
                {
                    // A run holds mixed content, so only part of it becomes text here.
                    var runContent = additionalInfo.Content;
                    // Each content item is tested on its own; items of any other type are skipped,
                    // so only the words carry over and any formatting or non-text content in the
                    // run is dropped.
                    foreach (IRunContent content in runContent)
                    {
                        // Text is the run content type from the imported Word library; the test
                        // keeps only those items.
                        if (content is Text)
                        {
                            // The cast cannot fail here, because the type test on the line above
                            // has already matched.
                            var text = (Text)content;
                            // Each Text item becomes its own entry, so a run with three text
                            // pieces adds three strings rather than one joined string.
                            additionalInformation.Add(text.Value);
                        }

                    }

                }
            }

            // A null list is swapped for a fresh one so that the shared helper calls below have a
            // list to add to. The parameter is passed by value, so a caller who passed null does
            // not see what gets added; the UK GDPR method relies on this when it passes null for
            // its nested checks.
            if (badItemsDetailsWithoutMitigated == null)
            {
                // The new list is local to this call, so nothing added to it outlives the call.
                badItemsDetailsWithoutMitigated = new List<string>();
            }

            // Same replacement for the mitigated list, which is handed to
            // SetIssueDetectedAndMitigatedEntries and to the extra-information helper in every
            // case.
            if (mitigatedItemsDetails == null)
            {
                // As with the bad-items list, the caller's null is not replaced, so only the calls
                // made from here see this list.
                mitigatedItemsDetails = new List<string>();
            }


            //Some commonly shared surveys
            var ukComplianceWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET)
                .FirstOrDefault();
            // Each worksheet is found by its exact title, and only the first match is used.
            // FirstOrDefault yields null when no survey has that title, and that null is what the
            // cases using the worksheet receive; any failure it leads to is caught inside the
            // case.
            var iso27001UKComplianceQuestionnaireSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_ISO27001COMPLIANCEQUESTIONNAIRE)
                .FirstOrDefault();
            // The asset inventory worksheet feeds the unauthorised-asset and unowned-asset checks
            // through UKGDPRUtils.OutputAssetTable.
            var assetInventoryWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_ASSETINVENTORYWORKSHEET)
                .FirstOrDefault();
            // The user access review worksheet feeds the unauthorised-user, former-employee,
            // vendor and terminated-user checks.
            var userAccessReviewWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET)
                .FirstOrDefault();
            // The site walk-through checklist feeds only the walk-through case, through
            // UKGDPRUtils.Walkthrough_Checklist.
            var siteWalkThroughCheckListSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_SITEWALKTHROUGHCHECKLIST)
                .FirstOrDefault();
            // The external port use worksheet feeds the port-justification and security-features
            // checks, where each port entry becomes an "ip (Port: n)" line.
            var externalPortUseWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET)
                .FirstOrDefault();
            var personalDataScanSystemSelectionWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET)
                .FirstOrDefault();
            // Every case hands this worksheet to SetIssueDetectedAndMitigatedEntries together with
            // its own issue code string. An entry recorded there under that code can therefore
            // change hasIssue before the detail is filled.
            var compensatingWorksheetSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET)
                .FirstOrDefault();

            //Commonly used variables that come with local nuances
            bool isWorkGroup = UKGDPRUtils.IsWorkGroup(ad);

            //Determine which kind of check to execute depending on ISSUEDETAILTYPE
            switch (issueDetail.IssueType)
            {
                #region ISO27001PolicyLastReview
                // Reads the questionnaire category ISO27001_A5 and flags every topic whose answer
                // contains the phrase "More than a year ago". Each matching topic adds one copy of
                // the title, so two stale topics give two identical line items. A topic whose
                // Response is null throws here, and the catch logs it without filling the detail.
                case ISO27001IssueDetailType.ISO27001PolicyLastReview:
                    // Every case sits in its own try/catch, so a failing check leaves issueDetail
                    // as it came in and the method still returns by Score instead of throwing.
                    try
                    {
                        // The collected strings become the line items of the finding, and whether
                        // the list is empty is what decides if there is a finding at all.
                        var datas = new List<string>();


                        // GetCategoryWithId returns a list. Only its first element is used, and an
                        // empty list (category not present) leaves datas empty, so no issue is
                        // raised.
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A5");

                        // This guard is the only check on the category lookup; a missing category
                        // is read as nothing wrong rather than as unanswered.
                        if (f.Count > 0)
                        {
                            // If several categories share the id, the later ones are ignored.
                            var complianceCategory = f[0];

                            // Every topic in the category is checked, not just the first, so the
                            // count of line items equals the number of stale answers.
                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Contains is ordinal and case-sensitive, so the answer must hold
                                // the phrase with exactly this spelling and capitalization.
                                if (topic.Response.Contains("More than a year ago"))
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S12", "Policy Last Reviewed longer than one year ago"));
                            }

                        }

                        // The raw finding: any collected line means an issue before compensating
                        // controls are considered.
                        bool hasIssue = datas.Count > 0;
                        // This string is both the key matched in the compensating worksheet and
                        // the IssueCodeId stored on the detail, so changing it changes which
                        // compensating entry applies.
                        string issueCodeId = "ISO27001PolicyLastReview";
                        // The call comes before the detail is filled. hasIssue is passed by ref so
                        // this call can change it, and it also receives the mitigated list and the
                        // dontMitigate flag.
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        // DEMO_MODE fills the detail even when nothing was found or the finding
                        // was cleared. Otherwise a detail whose hasIssue ended false keeps the
                        // Score it had on entry, and the return value is read from that.
                        if (hasIssue || DEMO_MODE)
                        {
                            // The code is written first so that anything keyed on IssueCodeId
                            // further down, such as the category lookup in the malware cases, sees
                            // the new value.
                            issueDetail.IssueCodeId = issueCodeId;
                            // Title and line-item text come from the same GDPRIssueTitles entry,
                            // S12, so the item and the heading read alike.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S12", "Policy Last Reviewed longer than one year ago");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S726", "GDPR and ISO 27001 requires Security Policies and Procedures to be reviewed at regular intervals or when significant changes occur. Although not specifically stated, it is highly recommended that you review your policies at least once a year. The last review date was longer than one year ago.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S727", "Review the Information Security Policies and Procedures to ensure they are still suitable, adequate, and effective.");
                            // Probability, Severity and Score are fixed for each check. Score also
                            // decides the method's result, so a Score of zero here would make the
                            // finding report false.
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            // Cfr holds the localized ISO 27001 control reference that the finding
                            // cites.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S728", "ISO 27001-2013 (5.1.2) - Review of the policies for information security");

                            // Every case ends with this call after all fields are set. It gets the
                            // detail, the per-item lines, the assessment data, both running lists
                            // and the text carried over from the earlier detail.
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        // The exception is logged and swallowed. The switch then breaks, and the
                        // return below reports whatever Score the detail holds.
                        ReportLogger.Log(e);
                    }

                    // No case falls through, so exactly one check runs per call.
                    break;
                #endregion
                #region ISO27001ContactrAuthorities
                // Passes only when topic ISO27001_A6.1.3 in category ISO27001_A6 is answered yes,
                // in any letter case, and carries at least one attachment. A yes with no
                // attachment, any other answer, or the topic missing from a present category each
                // add the one missing-documentation line.
                case ISO27001IssueDetailType.ISO27001ContacrAuthorities:
                    try
                    {
                        var datas = new List<string>();


                        // The same ISO27001_A6 category is also read by the special-interest-group
                        // and project-management cases, each looking at a different topic id.
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A6");

                        if (f.Count > 0)
                        {
                            // Both loops below walk the topics of this one category.
                            var complianceCategory = f[0];

                            // Check if page has been run with Yes answer AND there is an attachment from the explanation
                            bool topicResponded = false;
                            // hasAttachment is set only inside a yes match, so it can never be
                            // true while topicResponded is false.
                            bool hasAttachment = false;
                            // The first loop only records whether the topic was answered yes, and
                            // it stops at the first such topic.
                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // ToUpper makes the yes test case-insensitive; a null Response on
                                // the matching topic would throw and end the case through the
                                // catch.
                                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper() == "YES")
                                {
                                    topicResponded = true;
                                    break;
                                }

                            }
                            // The second loop repeats the same match and looks at that topic's
                            // attachments. Because both loops stop at the same first match, they
                            // always examine the same topic.
                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // The same condition as the first loop, so the attachment count
                                // read below always belongs to the topic that set topicResponded.
                                if (topic.Id == "ISO27001_A6.1.3" && topic.Response.ToUpper() == "YES")
                                {
                                    // Any number of attachments above zero counts; their content
                                    // is not examined.
                                    if (topic.Attachments.Count > 0)
                                    {
                                        hasAttachment = true;
                                    }
                                    break;
                                }
                            }


                            // Worked cases: yes with 2 attachments gives true and true, so nothing
                            // is added; yes with 0 attachments gives true and false, so the line
                            // is added; "No" leaves both false and adds it.
                            if (!(topicResponded && hasAttachment))
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S13", "Documentation of contact with authorities not provided"));
                            }
                        }

                        // At most one line can be added here, so the finding is all-or-nothing.
                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001ContacrAuthorities";
                        // The compensating lookup uses the spelling "ISO27001ContacrAuthorities",
                        // the same spelling as the enum member.
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        // From here on the case follows the shared pattern, with its own texts and
                        // equal weights of 85.
                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S13", "Documentation of contact with authorities not provided");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S730", "ISO 27001 requires contacts with relevant authorities be maintained. The ISO 27001 Compliance Questionnaire indicates you either do not maintain documentation of contact with authorities or did not provide attached documentation.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S731", "Maintain documentation of when and which authorities to contact and how identified information security incidents should be reported in a timely manner.");
                            // All three figures are 85, the same as the policy-review and
                            // background-check findings.
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S732", "ISO 27001-2013 (6.1.3) - Contact with authorities");

                            // A single line item is passed in, so the detail lists just the one
                            // missing-documentation statement.
                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001SpecialInterestGroups
                // Checks topic ISO27001_A6.1.4. Any answer other than yes (in any case), including
                // an empty string, adds the line; if the topic is absent nothing is added, and a
                // null answer throws and is logged.
                case ISO27001IssueDetailType.ISO27001SpecialInterestGroups:
                    try
                    {
                        var datas = new List<string>();

                        // Found again by id rather than reused from another case, because each
                        // call runs only one case.
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A6");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Matched by topic id, not by position, so reordering the
                                // questionnaire does not affect this check.
                                if (topic.Id.Equals("ISO27001_A6.1.4"))
                                {
                                    // The loop does not stop after a match, so a duplicated topic
                                    // id could add the line twice.
                                    if (topic.Response.ToUpper() != "YES")
                                    {
                                        datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S14", "Contact with special interest groups not provided"));
                                    }

                                }
                            }

                        }

                        // Empty unless the one topic was answered with something other than yes.
                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001SpecialInterestGroups";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S14", "Contact with special interest groups not provided");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S734", "ISO 27001 suggests the maintenance of contacts with special interest groups and information security-related professional organisations to stay up to date with relevant security information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S735", "Maintain contact with special interest groups and document which individuals participate in the organisations.");
                            // Weighted lower than the other questionnaire findings, at 50 on every
                            // figure.
                            issueDetail.Probability = 50;
                            issueDetail.Severity = 50;
                            issueDetail.Score = 50;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S736", "ISO 27001-2013 (6.1.4) - Contact with special interest groups");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ProjectManagement
                // Checks topic ISO27001_A6.1.5 with the same yes-or-finding rule as the
                // special-interest-group case.
                case ISO27001IssueDetailType.ISO27001ProjectManagement:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A6");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Exact, case-sensitive id match through Equals.
                                if (topic.Id.Equals("ISO27001_A6.1.5"))
                                {
                                    // An empty answer is not "YES", so an unanswered question
                                    // counts as a finding.
                                    if (topic.Response.ToUpper() != "YES")
                                    {
                                        datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S15", "Information security not integrated into the project management process"));
                                    }

                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001ProjectManagement";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S15", "Information security not integrated into the project management process");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S738", "ISO 27001 requires that information security be integrated with project management methods to ensure risks are identified and addressed. The ISO 27001 Compliance Questionnaire indicates information security is not integrated into the project management process, regardless of type of project.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S739", "Integrate information security into the project management methodology to ensure risks are identified and addressed.");
                            // Weighted at 80 on every figure.
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S740", "ISO 27001-2013 (6.1.5) - Information security in project management");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001MDM
                // Reads the first topic of category ISO27001_A62 by position, so reordering the
                // questionnaire changes which question is read. An empty topic list throws, and
                // the case is logged without a finding.
                case ISO27001IssueDetailType.ISO27001MDM:
                    try
                    {
                        var datas = new List<string>();

                        // The same category is read by the teleworking case, which takes the
                        // second topic instead.
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A62");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 0 ties this case to the question order of the category.
                            var parentTopic1 = complianceCategory.Topics[0];
                            var parentTopic1Response = parentTopic1.Response;
                            // An empty or "No" answer is a finding outright. Any other answer,
                            // such as "Yes", falls through to the first follow-up topic, which
                            // must itself be yes. Example: parent "Yes" with follow-up "No" adds
                            // the line, while parent "Yes" with follow-up "yes" adds nothing.
                            if (string.IsNullOrEmpty(parentTopic1Response) || parentTopic1Response.ToUpper() == "NO")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S16", "Mobile Device Management (MDM) not employed"));
                            }
                            else
                            {
                                // Only the first follow-up is checked. An empty follow-up list
                                // makes the index throw, and the case is logged.
                                var followUpTopic = SurveyHelper.GetFollowupTopics(parentTopic1)[0];
                                // A null follow-up answer throws here; an empty one is simply a
                                // finding.
                                if (followUpTopic.Response.ToUpper() != "YES")
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S16", "Mobile Device Management (MDM) not employed"));
                                }
                            }



                        }

                        // Either branch adds the same single line, so the finding looks the same
                        // whether the parent or the follow-up failed.
                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001MDM";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S16", "Mobile Device Management (MDM) not employed");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S742", "ISO 27001 requires Mobile Device Management (MDM) be employed to manage the risks introduced by using mobile devices. The ISO 27001 Compliance Questionnaire indicates an MDM system is not employed in your environment.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S743", "Implement a Mobile Device Management (MDM) system to manage the risks introduced by using mobile devices.");
                            // One of the heavier questionnaire findings, at 92 on every figure.
                            issueDetail.Probability = 92;
                            issueDetail.Severity = 92;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S744", "ISO 27001-2013 (6.2.1) - Mobile device policy");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001Teleworking
                // Same two-step rule as the MDM case, applied to the second topic of ISO27001_A62.
                // A category with fewer than two topics throws and is logged.
                case ISO27001IssueDetailType.ISO27001Teleworking:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A62");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 1 is the second question of the category, whatever its id.
                            var parentTopic2 = complianceCategory.Topics[1];
                            var parentTopic2Response = parentTopic2.Response;
                            // Empty or "No" is an immediate finding, and any other answer defers
                            // to the first follow-up.
                            if (string.IsNullOrEmpty(parentTopic2Response) || parentTopic2Response.ToUpper() == "NO")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S17", "Secure remote access method for teleworking not employed"));
                            }
                            else
                            {
                                // The follow-up must read yes, case-insensitively, for the
                                // parent's answer to pass.
                                var followUpTopic = SurveyHelper.GetFollowupTopics(parentTopic2)[0];
                                if (followUpTopic.Response.ToUpper() != "YES")
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S17", "Secure remote access method for teleworking not employed"));
                                }
                            }



                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001Teleworking";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S17", "Secure remote access method for teleworking not employed");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S746", "ISO 27001 requires remote connectivity for teleworking to be secured. The ISO 27001 Compliance Questionnaire indicates that remote connectivity is not secured.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S747", "Implement a secure method of remote connectivity for teleworking.");
                            // Weighted at 92, the same as the MDM finding.
                            issueDetail.Probability = 92;
                            issueDetail.Severity = 92;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S748", "ISO 27001-2013 (6.2.2) - Teleworking");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001BackgroundCheck
                // Reads the first topic of category ISO27001_A7. Anything but yes is a finding,
                // and there is no follow-up step.
                case ISO27001IssueDetailType.ISO27001BackgroundCheck:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A7");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // The A7 category is shared with the employment-terms and training
                            // cases, which read topics 1 and 2.
                            var parentTopic3 = complianceCategory.Topics[0];
                            // A null answer throws on ToUpper and the catch leaves the detail
                            // unfilled; an empty answer is a finding.
                            if (parentTopic3.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S18", "Background checks not performed"));
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001BackgroundCheck";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S18", "Background checks not performed");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S750", "ISO 27001 requires that background checks be performed on all employees prior to employment. The ISO 27001 Compliance Questionnaire indicates that background checks are not performed on all employees.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S751", "Perform background checks on all employees prior to employment.");
                            // Weighted at 85 on every figure.
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;

                            issueDetail.Cfr = IL8NHelper._getstring(category, "S752", "ISO 27001-2013 (7.1.1) - Screening");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001InadequateTerm
                // Reads the second topic of ISO27001_A7 with a plain yes test and no follow-up.
                case ISO27001IssueDetailType.ISO27001InadequateTerm:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A7");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Position 1 of the same category the background-check case reads at
                            // position 0.
                            var parentTopic4 = complianceCategory.Topics[1];
                            // Any answer other than yes, in any letter case, adds the
                            // employment-terms line.
                            if (parentTopic4.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S19", "Inadequate terms and conditions of employment"));
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001InadequateTerm";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S19", "Inadequate terms and conditions of employment");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S754", "ISO 27001 requires the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements. The ISO 27001 Compliance Questionnaire indicates that requirements for the terms and conditions of employment are not reflected in contractual agreements with employees and contractors.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S755", "Ensure the contractual agreements with employees and contractors reflect the organisation's policies for information security, confidentiality, legal responsibilities, classification and management of information, responsibilities for handling information, and punitive action if the employee or contractor disregards these requirements.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S756", "ISO 27001-2013 (7.1.2) - Terms and conditions of employment");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackSecurityTranining
                // Reads the third topic of ISO27001_A7. A non-yes answer is a finding, and a yes
                // still needs a filled-in first follow-up.
                case ISO27001IssueDetailType.ISO27001LackSecurityTranining:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A7");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Position 2; a category with fewer than three topics throws and is
                            // logged.
                            var parentTopic5 = complianceCategory.Topics[2];
                            // Case-insensitive yes test; a null answer throws rather than counting
                            // as a finding.
                            if (parentTopic5.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S20", "Lack of information security awareness training"));
                            }
                            else
                            {
                                // Only the first follow-up topic of the parent is consulted.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic5)[0];
                                // The follow-up is a free-text field: any non-empty text passes,
                                // and only an empty or null answer counts. Example: "Yes" with
                                // follow-up "annual course" passes, while "Yes" with an empty
                                // follow-up adds the line.
                                if (f2.Response == "" || f2.Response == null)
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S20", "Lack of information security awareness training"));
                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackSecurityTranining";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S20", "Lack of information security awareness training");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S758", "ISO 27001 requires that all employees and contractors, if relevant, receive awareness education and training and regular updates of security policies and procedures. The ISO 27001 Compliance Questionnaire indicates that documentation that all employees have received information security awareness training is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S759", "Provide security awareness and training for employees and contractors, if relevant, and provide appropriate records and documentation.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S760", "ISO 27001-2013 (7.2.2) - Information security awareness training");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackOffBoarding
                // Off-boarding uses the first topic of category ISO27001_A73, with the same
                // yes-then-non-empty-follow-up rule as the training case.
                case ISO27001IssueDetailType.ISO27001LackOffBoarding:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A73");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Position 0 of the A73 category.
                            var parentTopic6 = complianceCategory.Topics[0];

                            // A non-yes answer adds the line without looking at the follow-up.
                            if (parentTopic6.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S21", "Lack of documented off-boarding for employees security responsibilities"));
                            }
                            else
                            {
                                // A yes answer is accepted only if the first follow-up has some
                                // text.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic6)[0];
                                if (f2.Response == "" || f2.Response == null)
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S21", "Lack of documented off-boarding for employees security responsibilities"));
                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackOffBoarding";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S21", "Lack of documented off-boarding for employees security responsibilities");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S762", "ISO 27001 requires a terminated employee's on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements, be communicated as part of a formal termination process. The ISO 27001 Compliance Questionnaire indicates that a documented off-boarding process is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S763", "Implement a documented off-boarding process that communicates to terminated employees their on-going information security requirements and legal responsibilities, including maintenance of confidentiality agreements.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S764", "ISO 27001-2013 (7.3.1) - Termination or change of employment responsibilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001UnauthorizedAsset
                // Scans the asset table built from the inventory worksheet. Only a classification
                // exactly equal to "Not Authorised" counts, so a different spelling or
                // capitalization passes silently.
                case ISO27001IssueDetailType.ISO27001UnauthorizedAsset:
                    try
                    {
                        var datas = new List<string>();

                        // OutputAssetTable turns the worksheet into GDPRAsset rows; with no
                        // inventory worksheet the lookup above gave null, and what this call makes
                        // of that is handled by the catch if it throws.
                        foreach (GDPRAsset gdprasset in UKGDPRUtils.OutputAssetTable(assetInventoryWorksheetSurvey))
                        {
                            // Ordinal string equality; the British spelling must match the value
                            // the worksheet stores.
                            if (gdprasset.DeviceClassification == "Not Authorised")
                            {
                                // Each asset becomes one line of the form device name, " : ", IP
                                // address, so two flagged assets give two lines.
                                datas.Add(gdprasset.DeviceName + " : " + gdprasset.Ip);
                            }
                        }

                        // One line per unauthorised asset, so the finding's item count equals the
                        // number of such assets.
                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001UnauthorizedAsset";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S22", "Unauthorised asset");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S767", "As part of reviewing the asset inventory, some assets were identified as unauthorised.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S768", "Investigate and remove all assets that are not authorised.");
                            // Asset and user findings carry the top weight of 100 on every figure.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S769", "ISO 27001-2013 (8.1.1) - Inventory of assets");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001UnownedAsset
                // Flags every asset with a null or empty Owner, whatever its classification, so an
                // asset can appear in both this finding and the unauthorised one.
                case ISO27001IssueDetailType.ISO27001UnownedAsset:
                    try
                    {
                        var datas = new List<string>();

                        // The same asset table as the unauthorised-asset case, rebuilt on this
                        // call.
                        foreach (GDPRAsset gdprasset in UKGDPRUtils.OutputAssetTable(assetInventoryWorksheetSurvey))
                        {
                            // A whitespace-only owner is not empty and therefore passes.
                            if (string.IsNullOrEmpty(gdprasset.Owner))
                            {
                                datas.Add(gdprasset.DeviceName + " : " + gdprasset.Ip);
                            }
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001UnownedAsset";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S23", "Unowned asset");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S771", "As part of reviewing the asset inventory, some assets were identified as not having an owner.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S772", "Assign an owner to all authorised assets.");
                            // Weighted at 100, like the unauthorised-asset finding.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S773", "ISO 27001-2013 (8.1.2) - Ownership of assets");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                #endregion
                #region ISO27001LackLabelingProcess
                // Reads the first topic of ISO27001_A8 with the yes-then-non-empty-follow-up rule
                // used for training and off-boarding.
                case ISO27001IssueDetailType.ISO27001LackLabelingProcess:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A8");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 0 of the A8 category.
                            var parentTopic7 = complianceCategory.Topics[0];

                            if (parentTopic7.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S24", "Lack of documented information labelling process"));
                            }
                            else
                            {
                                // Reached only on a yes; the first follow-up must carry text.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic7)[0];
                                if (f2.Response == "" || f2.Response == null)
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S24", "Lack of documented information labelling process"));
                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackLabelingProcess";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S24", "Lack of documented information labelling process");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S775", "ISO 27001 requires a documented information labelling process. The ISO 27001 Compliance Questionnaire indicates that a documented information labelling process is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S776", "Implement a documented information labelling process.");
                            // Weighted at 65 on every figure.
                            issueDetail.Probability = 65;
                            issueDetail.Severity = 65;
                            issueDetail.Score = 65;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S778", "ISO 27001-2013 (8.2.2) - Labelling of information");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                #endregion
                #region ISO27001LackBestPractices
                // Every topic in ISO27001_A83 carries a table. Each row's first cell is a checkbox
                // value and its second is the practice text, and each unchecked row adds its text,
                // so the line items name the practices not followed.
                case ISO27001IssueDetailType.ISO27001LackBestPractices:
                    try
                    {
                        var datas = new List<string>();

                        // Tables are read from every topic of the category, not just one.
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A83");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // A topic without a table would throw on Rows and end the case through
                            // the catch.
                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Each row is one practice; the row order becomes the order of the
                                // line items.
                                foreach (InformTableRow informTableRow in topic.Table.Rows)
                                {
                                    // The cast unboxes the cell to bool, so a null or non-bool
                                    // value throws and aborts the whole case through the catch.
                                    if (!(bool)informTableRow.Cells[0].Value)
                                    {
                                        // The second cell is cast to string and used as given; a
                                        // null there adds a null line item.
                                        datas.Add((string)informTableRow.Cells[1].Value);
                                    }
                                }
                            }
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackBestPractices";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S25", "Best practices not adhered to during physical media transfer");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S780", "ISO 27001 requires that media containing sensitive information be protected during transport. The ISO 27001 Compliance Questionnaire indicates that some best practices are not adhered to.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S781", "Adhere to the following best practices for physical media transfer.");
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S782", "ISO 27001-2013 (8.3.3) - Physical media transfer");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001UnauthorizedUser
                // Builds the user access table from the review worksheet, skips system users, and
                // flags every other user not marked authorised.
                case ISO27001IssueDetailType.ISO27001UnauthorizedUser:
                    try
                    {
                        var datas = new List<string>();

                        // Each UserAccess row is one reviewed account.
                        foreach (UserAccess gdpraccess in UKGDPRUtils.OutputUserAccessTable(userAccessReviewWorksheetSurvey))
                        {
                            //Handle system users
                            if (NdHelper.IsSystemUser(gdpraccess.UserName, ""))
                                continue;

                            // Exact, case-sensitive match: "yes", "No", empty or null all add the
                            // user.
                            if (gdpraccess.Authorised != "Yes")
                            {
                                // Each line reads user name, " : ", display name.
                                datas.Add(gdpraccess.UserName + " : " + gdpraccess.DisplayName);
                            }
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001UnauthorizedUser";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S26", "Unauthorised user");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S784", "As part of reviewing the user access, some users were identified as unauthorised.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S785", "Investigate and remove all users that are not authorised.");
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 100;
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S786", "ISO 27001-2013 (9.2.5) - Inventory of assets");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackBestPracticesSourceCode
                // Reads the third topic of ISO27001_A92. Unless it is answered no (in any case),
                // every follow-up topic is checked against its own expected answer.
                case ISO27001IssueDetailType.ISO27001LackBestPracticesSourceCode:
                    try
                    {
                        var datas = new List<string>();
                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A92");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Position 2 of the A92 category; the provisioning case reads the same
                            // category by id instead.
                            var parentTopic8 = complianceCategory.Topics[2];

                            // An empty answer is not "NO", so an unanswered parent also leads into
                            // the follow-up checks; a null answer throws.
                            if (parentTopic8.Response.ToUpper() != "NO")
                            {
                                // All follow-ups are examined, not only the first.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic8);
                                foreach (Topic topic in f2)
                                {
                                    if (topic.Id == "ISO27001_A9.4.5.1" || topic.Id == "ISO27001_A9.4.5.3")
                                    {
                                        if (topic.Response.ToUpper() == "YES")
                                        {
                                            datas.Add(topic.Name);
                                        }
                                    }
                                    else
                                    {
                                        // For the other follow-ups an empty answer also counts as
                                        // a finding.
                                        if (topic.Response.ToUpper() != "YES")
                                        {
                                            datas.Add(topic.Name);
                                        }
                                    }
                                }
                            }

                        }

                        // Line items are topic names, so the report lists the failing controls by
                        // question.
                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackBestPracticesSourceCode";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S27", "Best practices not adhered to regarding access to program source code");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S788", "ISO 27001 requires controls regarding access to program source code. The ISO 27001 Compliance Questionnaire indicates that some controls are not adhered to.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S789", "Adhere to the best practices regarding access control to program source code.");
                            issueDetail.Probability = 85;
                            issueDetail.Severity = 85;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S790", "ISO 27001-2013 (9.4.5) - Access control to program source code");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region  ISO27001Cryptographic
                // Reads the first topic of ISO27001_A10 with the yes-then-non-empty-follow-up
                // rule.
                case ISO27001IssueDetailType.ISO27001Cryptographic:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A10");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 0 of the A10 category.
                            var parentTopic9 = complianceCategory.Topics[0];

                            if (parentTopic9.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S28", "Documentation of cryptographic controls procedures not provided"));
                            }
                            else
                            {
                                // The first follow-up must hold some text; its content is not
                                // checked.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic9)[0];
                                if (f2.Response == "" || f2.Response == null)
                                {
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S28", "Documentation of cryptographic controls procedures not provided"));
                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001Cryptographic";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S28", "Documentation of cryptographic controls procedures not provided");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S792", "ISO 27001 requires a documented cryptographic control procedure which includes key management. The ISO 27001 Compliance Questionnaire indicates lack of a documented cryptographic control procedure.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S793", "Document cryptographic control procedures, including key management.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S794", "ISO 27001-2013 (10.1) - Cryptographic controls");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001WalkThrought
                // Walkthrough_Checklist gives key/value pairs from the site checklist. A pair
                // counts when its value prints as "True", which covers a boolean true as well as
                // the string "True", and the key's text becomes the line.
                case ISO27001IssueDetailType.ISO27001WalkThrought:
                    try
                    {
                        var checklistingIssues = new List<string>();

                        // With no checklist worksheet the argument is null, and any exception from
                        // that is logged by the catch.
                        var checklisting = UKGDPRUtils.Walkthrough_Checklist(siteWalkThroughCheckListSurvey);

                        // Each checklist entry is tested on its own; the list keeps the checklist
                        // order.
                        foreach (var check in checklisting)
                        {
                            // ToString on a null value would throw; "true" in lower case does not
                            // match.
                            if (check.Value.ToString() == "True")
                            {
                                // The key is the checklist item text shown in the finding.
                                checklistingIssues.Add(check.Key.ToString());
                            }
                        }

                        // The same non-empty test as elsewhere, over this case's own list.
                        bool hasIssue = checklistingIssues.Count > 0;
                        string issueCodeId = "ISO27001WalkThrought";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S29", "Issues found during walk-through of physical environment");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S796", "ISO 27001 defines several controls to protect the physical environment, media, and computing facilities from unauthorised physical access. Issues were found during the walk-through of the physical environment and documented in the Site Walkthrough Checklist.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S797", "Address the issues found during the walk-through of the physical environment.");
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            // Cfr holds three control references separated by semicolons in one
                            // string.
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S798", "ISO 27001 - 2013 (8.3.1) - Management of removable media;ISO 27001-2013 (8.3.2) - Disposal of media;ISO 27001-2013 (11) - Physical and environmental security");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, checklistingIssues, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackOperatingProcedures
                // Reads the first topic of ISO27001_A12 and accepts only the exact answer "Yes".
                case ISO27001IssueDetailType.ISO27001LackOperatingProcedures:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A12");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Position 0 of A12; the backup-policy case walks the same category by
                            // id.
                            var parentTopic10 = complianceCategory.Topics[0];
                            // Exact, case-sensitive comparison with no ToUpper: only "Yes" passes,
                            // and a null answer counts as a finding instead of throwing.
                            if (parentTopic10.Response != "Yes")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S30", "Lack of documented operating procedures"));
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackOperatingProcedures";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S30", "Lack of documented operating procedures");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S800", "ISO 27001 that requires operating procedures for information processing be documented and made available to all users who need them. The ISO 27001 Compliance Questionnaire indicates that documented operating procedures are not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S801", "Document operating procedures and make them available to all users who need them. See ISO 27001-2013 (12.1.1) for additional guidance.");
                            issueDetail.Probability = 90;
                            issueDetail.Severity = 90;
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S802", "ISO 27001-2013 (12.1.1) - Documented operating procedures");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackIncidentManagement
                // Reads the first topic of ISO27001_A16 with the yes-then-non-empty-follow-up
                // rule.
                case ISO27001IssueDetailType.ISO27001LackIncidentManagement:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A16");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 0 of the A16 category.
                            var parentTopic11 = complianceCategory.Topics[0];

                            if (parentTopic11.Response.ToUpper() != "YES")
                            {
                                // The line item is the localized control reference S806, the same
                                // text later put in Cfr, not the finding title.
                                datas.Add(IL8NHelper._getstring(category, "S806", "ISO 27001-2013 (16) - Information security incident management"));
                            }
                            else
                            {
                                // Reached only on a yes; an empty or null first follow-up still
                                // counts.
                                var f2 = SurveyHelper.GetFollowupTopics(parentTopic11)[0];
                                if (f2.Response == "" || f2.Response == null)
                                {
                                    datas.Add(IL8NHelper._getstring(category, "S806", "ISO 27001-2013 (16) - Information security incident management"));
                                }
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackIncidentManagement";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S31", "Lack of documented information security incident management");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S804", "ISO 27001 requires documented procedures for information security incident management, including procedures for incident response, escalation and reporting. The ISO 27001 Compliance Questionnaire indicates that documented procedures for information security incident management are not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S805", "Document information security incident management procedures. See ISO 27001-2013 (16) for additional guidance.");
                            issueDetail.Probability = 83;
                            issueDetail.Severity = 83;
                            issueDetail.Score = 83;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S806", "ISO 27001-2013 (16) - Information security incident management");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LaskContinuityPlan
                // Reads the first topic of ISO27001_A17; anything but yes is a finding, with no
                // follow-up step.
                case ISO27001IssueDetailType.ISO27001LaskContinuityPlan:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A17");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // The same category is read by the redundancy case at position 1.
                            var parentTopic12 = complianceCategory.Topics[0];

                            // A null answer throws and is logged, so that questionnaire state
                            // raises no finding.
                            if (parentTopic12.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S32", "Lack of documented information security continuity plan"));
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LaskContinuityPlan";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S32", "Lack of documented information security continuity plan");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S812", "ISO 27001 requires documented procedures for information security continuity be part of a documented business continuity process. A documented business continuity plan that includes information security continuity is not available.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S813", "Document information security continuity as part of the business continuity plan.");
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S814", "ISO 27001-2013 (17.1) - Information security continuity");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001InformationProcessingFacilities
                // Reads the second topic of ISO27001_A17 with a plain yes test.
                case ISO27001IssueDetailType.ISO27001InformationProcessingFacilities:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A17");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Index 1; a one-topic category throws and is logged.
                            var parentTopic13 = complianceCategory.Topics[1];

                            if (parentTopic13.Response.ToUpper() != "YES")
                            {
                                datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S33", "Inadequate redundancy in information processing facilities"));
                            }

                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001InformationProcessingFacilities";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S33", "Inadequate redundancy in information processing facilities");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S816", "ISO 27001 requires adequate redundancies in information processing facilities to meet availability requirements. The ISO 27001 Compliance Questionnaire indicates inadequate redundancies in information processing facilities.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S817", "Implement adequate redundancies in information processing facilities to meet availability requirements.");
                            // The lightest questionnaire finding, at 30 on every figure.
                            issueDetail.Probability = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Score = 30;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S818", "ISO 27001-2013 (17.2.1) - Availability of information processing facilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PasswordLockout
                // The list comes straight from UKGDPRUtils over the security assessment, and its
                // entries are passed on unchanged as line items.
                case ISO27001IssueDetailType.ISO27001PasswordLockout:
                    try
                    {
                        // Whatever strings the helper returns are both the finding test and the
                        // shown detail.
                        var datas = UKGDPRUtils.GDPR_PCI_PasswordLockout(sData);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PasswordLockout";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S34", "Password attempt lockout not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S602", "Limit repeated access attempts by locking out the user ID after not more than six attempts.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S603", "Ensure password lockout is enforced after more than six attempts.");
                            // Unlike the questionnaire checks, the three figures differ:
                            // Probability 80, Severity 60, Score 77.
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 77;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system.");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PasswordLockoutDuration
                // Lockout duration works the same way as the lockout case, with its own helper
                // over the security assessment.
                case ISO27001IssueDetailType.ISO27001PasswordLockoutDuration:
                    try
                    {
                        // A non-empty result is the finding.
                        var datas = UKGDPRUtils.GDPR_PCI_PasswordLockoutDuration(sData);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PasswordLockoutDuration";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S35", "Inadequate password lockout duration");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S606", "Account lockout duration not set to a minimum of 30 minutes or until an administrator enables the user ID.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S607", "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.");
                            // Probability 80, Severity 60, Score 74.
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 74;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001RequiredAuthentication
                // Authentication coverage is checked by a helper that takes no arguments, so the
                // result does not depend on the assessment data passed to this method.
                case ISO27001IssueDetailType.ISO27001RequiredAuthentication:
                    try
                    {
                        // The title is set from the GDPRIssueTitlesEN table before detection, so
                        // it stays on the detail even when no issue is found; when an issue is
                        // found it is overwritten with the GDPRIssueTitles text.
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S36", "Systems without required authentication");
                        // Each returned string is one system without required authentication.
                        var datas = UKGDPRUtils.GDPR_PCI_RequiredAuthentication();

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001RequiredAuthentication";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S36", "Systems without required authentication");
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S36", "Systems without required authentication");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S832", "Some systems are present that do not require authentication. These systems may pose a risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S611", "Implement authentication mechanisms for systems not requiring authentication or implement additional compensating controls.");
                            // Probability 80, Severity 60, Score 85.
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 85;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PasswordChangePolicy
                // Password change policy follows the lockout pattern, with the helper's strings
                // used directly.
                case ISO27001IssueDetailType.ISO27001PasswordChangePolicy:
                    try
                    {
                        // The result is the finding test and the line items.
                        var datas = UKGDPRUtils.GDPR_PCI_PasswordChangePolicy(sData);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PasswordChangePolicy";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S37", "Password change policy not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S618", "Passwords/phrases must be required to be changed at least every 90 days.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S619", "Enforce password changes at least every 90 days.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 82;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PasswordRepeatPolicy
                // Like the authentication case, this sets an English-table title before detection.
                case ISO27001IssueDetailType.ISO27001PasswordRepeatPolicy:
                    try
                    {
                        // This title stays on the detail when no issue is found, and the localized
                        // one replaces it otherwise.
                        issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitlesEN, "S38", "Password repeat policy not enforced");
                        // The helper reads the security assessment; an empty result means the
                        // repeat policy passed.
                        var datas = UKGDPRUtils.GDPR_PCI_PasswordRepeatPolicy(sData);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PasswordRepeatPolicy";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S38", "Password repeat policy not enforced");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S622", "Passwords/phrases must not be the same as the last four passwords/phrases.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S623", "Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 81;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S819", "ISO 27001-2013 (9.4.3) - Password management system");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AntiVirusNotEnabled
                // Computers are picked by GDPR_PCI_AntiVirusNotEnabled over the saved services and
                // the assessment data, and each becomes one line through
                // GetExtraInformationNoOsVersion.
                case ISO27001IssueDetailType.ISO27001AntiVirusNotEnabled:
                    try
                    {
                        // savedServices is passed through from the caller as it came; a null array
                        // reaches the helper unchanged.
                        var pciComputers = UKGDPRUtils.GDPR_PCI_AntiVirusNotEnabled(savedServices, ad);

                        var extraInformations = new List<string>();

                        // Each computer maps to exactly one line, so the item count equals the
                        // computer count.
                        foreach (Computer pciComputer in pciComputers)
                        {
                            // The "NoOsVersion" form of the line is used for every computer-based
                            // finding in this method.
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        // Any listed computer makes the finding.
                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AntiVirusNotEnabled";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S39", "Anti-virus not turned on");
                            // Categories is looked up from IssueCodeId, so it must follow the
                            // IssueCodeId assignment; placed above it, the lookup would use
                            // whatever code the detail held on entry.
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            // The snapshot-report flag swaps the recommendation for one that
                            // points at the specified computers instead of a section of the
                            // compliance report.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1007", "Ensure anti-virus programs on the specified computers are up-to-date.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S827", "Ensure anti-virus programs on the computers indicated in the Endpoint Security section of the Evidence of GDPR Compliance report are up-to-date.");
                            }

                            // Probability 100, Severity 99, Score 92.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AntiVirusNotUpToDate
                // Same shape as the not-enabled case, with computers chosen by
                // GDPR_PCI_AntiVirusNotUpToDate.
                case ISO27001IssueDetailType.ISO27001AntiVirusNotUpToDate:
                    try
                    {
                        // The helper uses the saved services and the assessment data to pick
                        // computers.
                        var pciComputers =
                            UKGDPRUtils.GDPR_PCI_AntiVirusNotUpToDate(savedServices, ad);

                        var extraInformations = new List<string>();

                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AntiVirusNotUpToDate";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S40", "Anti-virus not up to date");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S164", "Out-of-date definitions may not properly protect a computer from attacks by malicious software.");
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1007", "Ensure anti-virus programs on the specified computers are up-to-date.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S827", "Ensure anti-virus programs on the computers indicated in the Endpoint Security section of the Evidence of GDPR Compliance report are up-to-date.");
                            }
                            // Probability 100, Severity 99, Score 90.
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AntiSpywareNotEnabled
                // Anti-spyware enablement, built the same way from the computers the helper
                // returns.
                case ISO27001IssueDetailType.ISO27001AntiSpywareNotEnabled:
                    try
                    {
                        var pciComputers =
                            UKGDPRUtils.GDPR_PCI_AntiSpywareNotEnabled(savedServices, ad);

                        var extraInformations = new List<string>();

                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        // The finding is whether any computer was returned.
                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AntiSpywareNotEnabled";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S41", "Anti-spyware not turned on");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            // This shares the localized issue text S162 with the anti-virus
                            // not-enabled finding.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S162", "Malware protection is required but not identified as being enabled on computers in the network.");
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1006", "Enable anti-spyware programs on the specified computers.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S826", "Enable anti-spyware programs on the computers indicated in the Endpoint Security section of the Evidence of GDPR Compliance report.");
                            }
                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AntiSpywareNoteUpToDate
                // Anti-spyware definitions; unlike the other malware cases it sets no Categories
                // and its recommendation does not depend on the snapshot flag.
                case ISO27001IssueDetailType.ISO27001AntiSpywareNoteUpToDate:
                    try
                    {
                        var pciComputers =
                            UKGDPRUtils.GDPR_PCI_AntiSpywareNoteUpToDate(savedServices, ad);

                        var extraInformations = new List<string>();

                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        // Any returned computer makes the finding.
                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AntiSpywareNoteUpToDate";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            // The title comes from S42; the issue and recommendation texts are
                            // S538 and S539.
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S42", "Anti-spyware definitions not current");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S538", "Anti-spyware definitions are not up to date and may not protect against the latest threats.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S539", "Update anti-spyware definitions to ensure protection against the latest threats.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001FewSecurityPatches
                // GDPR_PCI_SecurityPatches returns the computers missing patches. The count tested
                // is the number of computers, and this case holds only when there are 1 to 3 of
                // them.
                case ISO27001IssueDetailType.ISO27001FewSecurityPatches:
                    try
                    {
                        // The Lots case below calls the same helper and splits on the same count.
                        var pciComputers =
                            UKGDPRUtils.GDPR_PCI_SecurityPatches(ad);

                        // One line per computer, so the list length is the value the bounds are
                        // tested against.
                        var extraInformations = new List<string>();
                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        //Only need 3 or less
                        bool hasIssue = extraInformations.Count > 0 && !(extraInformations.Count > 3);
                        // With these bounds, 0 computers gives no issue, 2 or 3 give this finding,
                        // and 4 goes to the Lots check instead. For the same list the two cases
                        // never both hold before mitigation.
                        string issueCodeId = "ISO27001FewSecurityPatches";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S43", "Few Security patches missing on computers");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S559", "Security patches are missing on computers. Maintaining proper security patch levels helps prevent unauthorized access and the spread of malicious software. Few is defined as missing 3 or less patches.");
                            // The snapshot-report flag picks the recommendation that also refers
                            // to the change summary report.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1008", "Address patching on computers missing 1-3 security patches. Refer to the Network Change Summary Update report for more details about patching.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S558", "Address patching on computers missing 1-3 security patches.");
                            }
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LotsSecurityPatches
                // Counterpart of the Few case: the same computer list, flagged only when it holds
                // more than 3 entries.
                case ISO27001IssueDetailType.ISO27001LotsSecurityPatches:
                    try
                    {
                        // Rebuilt on this call, since each call runs only one case.
                        var pciComputers =
                            UKGDPRUtils.GDPR_PCI_SecurityPatches(ad);

                        var extraInformations = new List<string>();
                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        // Example: 3 computers gives false here and true in the Few case; 4 gives
                        // true here and false there.
                        bool hasIssue = extraInformations.Count > 3;
                        string issueCodeId = "ISO27001LotsSecurityPatches";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S44", "Many security patches missing on computers");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S563", "Address patching on computers missing 4+ security patches.");
                            // The snapshot-report flag again chooses between two recommendation
                            // texts.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1009", "Security patches are missing on computers.\u00a0Maintaining proper security patch levels helps prevent unauthorised access and the spread of malicious software. Many is defined as missing three or more patches. Refer to the Network Change Summary Update report for more details about patching.");
                            }
                            else
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S835", "Security patches are missing on computers.\u00a0Maintaining proper security patch levels helps prevent unauthorised access and the spread of malicious software. Many is defined as missing three or more patches.");
                            }
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 90;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001OutboundCommunicationAllowed
                // Outbound traffic findings come from GDPR_PCI_OutboundCommunicationAllowed over
                // the security assessment, and its strings are used as line items.
                case ISO27001IssueDetailType.ISO27001OutboundCommunicationAllowed:
                    try
                    {
                        // The list is named list here, but it plays the same role as datas
                        // elsewhere.
                        var list = UKGDPRUtils.GDPR_PCI_OutboundCommunicationAllowed(sData);

                        bool hasIssue = list.Count > 0;
                        string issueCodeId = "ISO27001OutboundCommunicationAllowed";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S45", "Outbound communication allowed to unknown source");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S836", "Traffic from some end-points was allowed to unknown sources using system protocols typically not allowed for outbound communication.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S443", "Block all outbound system protocol traffic from all end points to unknown sources.");
                            // Probability 60, Severity 60, Score 65.
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 65;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, list, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001SystemControlledProtocols
                // System-controlled protocol findings come from a helper over the security
                // assessment, handled like the outbound case.
                case ISO27001IssueDetailType.ISO27001SystemControlledProtocols:
                    try
                    {
                        // A non-empty result is the finding.
                        var list = UKGDPRUtils.GDPR_PCI_SystemControlledProtocols(sData);

                        bool hasIssue = list.Count > 0;
                        string issueCodeId = "ISO27001SystemControlledProtocols";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S46", "System controlled protocols not limited");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S446", "Traffic is completely unrestricted for the protocols that should be restricted to centrally control access. \u00a0These protocols typically include DNS and other protocols that can be used maliciously if the end point communicates to an untrusted source.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S447", "Restrict controlled protocols to the minimum set necessary.");
                            // Probability 40, Severity 40, Score 55.
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 40;
                            issueDetail.Score = 55;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, list, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001UnrestrictedWebAccess
                // Each unrestricted URL returned by the helper adds its location as a line.
                case ISO27001IssueDetailType.ISO27001UnrestrictedWebAccess:
                    try
                    {
                        var extraInformations = new List<string>();

                        // The helper returns Url objects, and only their location is shown.
                        var urls = UKGDPRUtils.GDPR_PCI_UnrestrictedWebAccess(sData);
                        foreach (Url url in urls)
                        {
                            // A null location would be added as a null line.
                            extraInformations.Add(url.location);
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001UnrestrictedWebAccess";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S47", "Unrestricted web access from DPE");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S829", "Web access should be restricted to what is necessary. \u00a0Access to various sites were found to be unrestricted in the Data Processing Environment (DPE).");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S830", "Block web traffic to all sites not required by the DPE.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 87;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S823", "ISO 27001-2013 (13.1.1) - Network controls");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AdministrativeAccountAuditing
                // Administrative account auditing is a yes-or-no result: false adds the one title
                // line, and true leaves the list empty.
                case ISO27001IssueDetailType.ISO27001AdministrativeAccountAuditing:
                    try
                    {
                        var extraInformations = new List<string>();

                        // The helper decides from the security assessment alone.
                        bool administrativeAccountAuditing = UKGDPRUtils.GDPR_PCI_AdministrativeAccountAuditing(sData);
                        if (!administrativeAccountAuditing)
                        {
                            // The line item repeats the title S48, so the finding carries one
                            // line.
                            extraInformations.Add(IL8NHelper._getstring(GDPRIssueTitles, "S48", "Administrative account auditing not adequately enabled"));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AdministrativeAccountAuditing";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);


                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S48", "Administrative account auditing not adequately enabled");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S642", "Accounts with increased privileges, such as the \"administrator\" or \"root\" accounts, have the potential to greatly impact the security or operational functionality of a system. Without a log of the activities performed, an organisation is unable to trace any issues resulting from an administrative mistake or misuse of privilege back to the specific action and individual.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S643", "Enable auditing of all actions taken by any individual with root or administrative privileges.");
                            // Probability 60, Severity 80, Score 89.
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 89;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S824", "ISO 27001-2013 (12.4.3) - Administrator and operator log");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ExcessiveLoginFailures
                // Each logon event from GDPR_PCI_ExcessiveLoginFailures becomes a "Domain :… /
                // Account :…" line.
                case ISO27001IssueDetailType.ISO27001ExcessiveLoginFailures:
                    try
                    {
                        // The events come from the assessment data, not from the security
                        // assessment.
                        var events = UKGDPRUtils.GDPR_PCI_ExcessiveLoginFailures(ad);

                        var extraInformations = new List<string>();
                        foreach (LogonEvent logonEvent in events)
                        {
                            // One line per event, so an account with several qualifying events can
                            // appear several times.
                            extraInformations.Add("Domain :" + logonEvent.accountDomain + " / Account :" + logonEvent.AccountName);
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001ExcessiveLoginFailures";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);


                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S49", "Excessive login failures");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S646", "Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S647", "Investigate excessive login failures.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 77;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S825", "ISO 27001-2013 (12.4.1) - Event logging");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AccountChangeAuditing
                // Account change auditing is another yes-or-no helper; false adds its title as the
                // one line.
                case ISO27001IssueDetailType.ISO27001AccountChangeAuditing:
                    try
                    {
                        var extraInformations = new List<string>();

                        // Read from the security assessment.
                        bool accountChangeAuditing = UKGDPRUtils.GDPR_PCI_AccountChangeAuditing(sData);

                        if (!accountChangeAuditing)
                        {
                            // The S50 title doubles as the single line item.
                            extraInformations.Add(IL8NHelper._getstring(GDPRIssueTitles, "S50", "Auditing for account changes required"));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AccountChangeAuditing";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);


                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S50", "Auditing for account changes required");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S650", "Auditing use of and changes to identification and authentication mechanisms - including but not limited to creation of new accounts and elevation of privileges - and all changes, additions, or deletions to accounts with root or administrative privileges is required.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S651", "Enable auditing of changes to account identification and authentication mechanisms.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 69;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S824", "ISO 27001-2013 (12.4.3) - Administrator and operator log");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001MissingPortJustification
                // Ports lacking a business justification come from the external port worksheet,
                // one "ip (Port: n)" line each.
                case ISO27001IssueDetailType.ISO27001MissingPortJustification:
                    try
                    {
                        var extraInformations = new List<string>();

                        // With no worksheet the argument is null, and any exception from that is
                        // caught and logged.
                        var pciExternalPorts = UKGDPRUtils.GDPR_PCI_MissingPortJustificationDisplay(externalPortUseWorksheetSurvey);
                        foreach (ExternalPortClass externalPort in pciExternalPorts)
                        {
                            // Example of the format: a port entry for port 443 reads as its IP
                            // followed by " (Port: 443)".
                            extraInformations.Add(externalPort.Ip + " (Port: " + externalPort.PortNumber + ")");
                        }


                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001MissingPortJustification";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S51", "Business justification for external port missing");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S426", "A business justification is required for all external ports.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S427", "Close or unpublish external facing ports with no business justification.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 93;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S821", "ISO 27001-2013 (14.1.2) - Securing application services on public networks");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001SecurityFeaturesNotDocumented
                // Ports whose security features are not documented, taken from the same worksheet
                // and in the same line format as the justification check.
                case ISO27001IssueDetailType.ISO27001SecurityFeaturesNotDocumented:
                    try
                    {
                        var extraInformations = new List<string>();

                        // A separate helper from the justification case, so a port can appear in
                        // both findings.
                        var pciExternalPorts = UKGDPRUtils.GDPR_PCI_SecurityFeaturesNotDocumented(externalPortUseWorksheetSurvey);
                        foreach (ExternalPortClass externalPort in pciExternalPorts)
                        {
                            extraInformations.Add(externalPort.Ip + " (Port: " + externalPort.PortNumber + ")");
                        }


                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001SecurityFeaturesNotDocumented";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S52", "Security features not documented");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S430", "Security features for external ports using inherently unsecure protocols not documented.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S431", "Close or unpublish external facing ports using inherently unsecure protocols or provide additional security features and documentation.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            // Probability 80, Severity 80, Score 94.
                            issueDetail.Score = 94;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S821", "ISO 27001-2013 (14.1.2) - Securing application services on public networks");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PotentialGenericAccounts
                // Generic-account detection is the only case here that uses isWorkGroup, passed
                // with the assessment data.
                case ISO27001IssueDetailType.ISO27001PotentialGenericAccounts:
                    try
                    {
                        // Potential generic account loggin will flag a possible issue
                        var datas = UKGDPRUtils.GDPR_PCI_PotentialGenericAccounts(ad, isWorkGroup);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PotentialGenericAccounts";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S53", "Potential Generic Accounts found");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S837", "Generic account logins were used on one or more computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment (DPE).\u00a0If access is deemed inappropriate, further action should be taken to ensure the situation is remediated.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S575", "Investigate and either disable or note compensating controls to ensure these potential generic accounts are not used inappropriately.\u00a0Service accounts are excluded.");
                            // Probability 60, Severity 60, Score 70.
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001FormerEmployeeWithEnabledAccount
                // Former employees with enabled accounts are read from the user access review
                // worksheet, and the helper's strings are used directly.
                case ISO27001IssueDetailType.ISO27001FormerEmployeeWithEnabledAccount:
                    try
                    {
                        // A non-empty list is the finding.
                        var datas = UKGDPRUtils.GDPR_PCI_FormerEmployeeWithEnabledAccount(userAccessReviewWorksheetSurvey);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001FormerEmployeeWithEnabledAccount";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S54", "Former Employee\u00a0with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S838", "Terminated employees should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former employees were identified. These accounts should be disabled or removed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S846", "Disable or remove accounts for former employees.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 72;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PotentialFormerEmployeeWithEnabledAccount
                // Potential former employees are judged from the review worksheet together with
                // the assessment data; reportStyle is also passed to the helper.
                case ISO27001IssueDetailType.ISO27001PotentialFormerEmployeeWithEnabledAccount:
                    try
                    {
                        // The helper's strings are the line items.
                        var datas = UKGDPRUtils.GDPR_PCI_PotentialFormerEmployeeWithEnabledAccount(reportStyle,
                            userAccessReviewWorksheetSurvey, ad);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PotentialFormerEmployeeWithEnabledAccount";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S55", "Potential Former Employee and Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S582", "One or more user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S583", "Investigate and determine if the users are former employees or third parties. Disable the accounts if they are no longer necessary.");
                            // Probability 40, Severity 60, Score 62.
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 62;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001InteractiveLoginByFormerEmployeeOrVendor
                // Interactive logins by former employees or vendors: the helper returns a bool,
                // and a false result adds the one title line.
                case ISO27001IssueDetailType.ISO27001InteractiveLoginByFormerEmployeeOrVendor:
                    try
                    {
                        var datas = new List<string>();

                        // Only the review worksheet is consulted.
                        bool interactiveLogin = UKGDPRUtils.GDPR_PCI_InteractiveLoginByFormerEmployeeOrVendor(userAccessReviewWorksheetSurvey);
                        // The finding is raised when this flag is false.
                        if (!interactiveLogin)
                        {
                            datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S56", "Active Login by Former Employee and Former Third Parties"));
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001InteractiveLoginByFormerEmployeeOrVendor";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S56", "Active Login by Former Employee and Former Third Parties");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S839", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S587", "Investigate the attempted and successful logins by users marked as former employees or third parties.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            // Score 100, the highest in this group, with Probability and Severity
                            // at 80.
                            issueDetail.Score = 100;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001VendorNotInUse
                // Vendor accounts not in use come from the review worksheet as strings.
                case ISO27001IssueDetailType.ISO27001VendorNotInUse:
                    try
                    {
                        // A non-empty list is the finding.
                        var datas = UKGDPRUtils.GDPR_PCI_VendorNotInUse(userAccessReviewWorksheetSurvey);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001VendorNotInUse";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S57", "Third-party access should be disabled when not in use");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S841", "Third-party user accounts with access rights to the Data Processing Environment and/or system components must be disabled when not in use.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S591", "Disable third-party accounts when not in use.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 67;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001FormerVendorWithEnabledAccount
                // Former vendors with enabled accounts are read from the review worksheet.
                case ISO27001IssueDetailType.ISO27001FormerVendorWithEnabledAccount:
                    try
                    {
                        // The helper's strings become the line items.
                        var datas = UKGDPRUtils.GDPR_PCI_FormerVendorWithEnabledAccount(userAccessReviewWorksheetSurvey);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001FormerVendorWithEnabledAccount";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S58", "Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S840", "Terminated third parties should have their accounts disabled to prevent potential unauthorized access to Personal Data. The following active accounts designated as former third parties were identified. These accounts should be disabled or removed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S847", "Disable or remove accounts for third parties.");
                            issueDetail.Probability = 60;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 74;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PotentialFormerVendorWithEnabledAccount
                // Potential former vendors are judged from the assessment data and the review
                // worksheet, in that argument order.
                case ISO27001IssueDetailType.ISO27001PotentialFormerVendorWithEnabledAccount:
                    try
                    {
                        // A non-empty list is the finding.
                        var datas = UKGDPRUtils.GDPR_PCI_PotentialFormerVendorWithEnabledAccount(ad, userAccessReviewWorksheetSurvey);

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001PotentialFormerVendorWithEnabledAccount";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S59", "Potential Former Third Parties with Enabled Accounts");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S598", "The following user accounts had no activity in the past 30 days. This could be an indication that these accounts should be disabled.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S599", "Disable or remove accounts for former employees and third parties.");
                            issueDetail.Probability = 40;
                            issueDetail.Severity = 60;
                            issueDetail.Score = 62;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S822", "ISO 27001-2013 (9.4.1) - Information access restrictions");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ScreenLockoutTurnedOff
                // Screen-lock findings come from a helper over the security assessment, and its
                // strings are used as line items.
                case ISO27001IssueDetailType.ISO27001ScreenLockoutTurnedOff:
                    try
                    {
                        // A non-empty result is the finding.
                        var noScreenLockCheck = UKGDPRUtils.GDPR_HIPAA_ScreenLockoutTurnedOff(sData);

                        bool hasIssue = noScreenLockCheck.Count > 0;
                        string issueCodeId = "ISO27001ScreenLockoutTurnedOff";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S60", "Automatic screen lock not turned on");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S20", "Automatic screen lock prevents unauthorized access when users leave their computers. Having no screen lock enabled allows unauthorized access to network resources.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S19", "Enable automatic screen lock on the specified computers.");
                            issueDetail.Probability = 70;
                            // Probability 70, Severity 72, Score 70.
                            issueDetail.Severity = 72;
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S845", "ISO 27001-2013 (11.2.8) - Unattended user equipment;ISO 27001-2013 (11.2.9) - Clear desk and clear screen policy");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, noScreenLockCheck, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PasswordExpiration
                // Users whose password never expires come from UsersPasswordNever over the
                // assessment data, and each contributes its user name.
                case ISO27001IssueDetailType.ISO27001PasswordExpiration:
                    try
                    {
                        var pciListNames = new List<string>();

                        // The helper returns User objects.
                        var pciUsers = UKGDPRUtils.UsersPasswordNever(ad);
                        foreach (User pciUser in pciUsers)
                        {
                            // Only the user name is shown, so two users with the same name appear
                            // as identical lines.
                            pciListNames.Add(pciUser.UserName);
                        }

                        bool hasIssue = pciListNames.Count > 0;
                        string issueCodeId = "ISO27001PasswordExpiration";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S61", "User password set to never expire");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            // The issue text is three localized fragments joined with single
                            // spaces.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S65", "User accounts with passwords set to never expire present a risk of") + " " + IL8NHelper._getstring(category, "S66", "use by unauthorized users. They are more easily compromised than passwords that are") + " " + IL8NHelper._getstring(category, "S67", "routinely changed.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S68", "Investigate all accounts with passwords set to never expire and configure them to expire regularly.");
                            // Weighted at 30 on every figure.
                            issueDetail.Probability = 30;
                            issueDetail.Severity = 30;
                            issueDetail.Score = 30;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S848", "ISO 27001-2013 (9.4.3) - Password Management");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, pciListNames, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ExternalVulCritical
                // Critical vulnerabilities come from the external scan list, and the helper's
                // strings are used directly.
                case ISO27001IssueDetailType.ISO27001ExternalVulCritical:
                    try
                    {
                        // Only the external scans are passed here; internal scans feed the two
                        // internal cases.
                        var vuls = UKGDPRUtils.ExternalVulCritical(externalScanList);

                        bool hasIssue = vuls.Count > 0;
                        string issueCodeId = "ISO27001ExternalVulCritical";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S62", "Critical External Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S842", "Critical external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            // A period is appended after the localized text, so the translated
                            // string is expected to end without one.
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "We recommend assessing the risk of each vulnerability and remediating all external vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, vuls, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ExternalVulMedium
                // Medium external vulnerabilities, taken from the same scan list with a different
                // helper.
                case ISO27001IssueDetailType.ISO27001ExternalVulMedium:
                    try
                    {
                        var vuls = UKGDPRUtils.ExternalVulMedium(externalScanList);

                        bool hasIssue = vuls.Count > 0;
                        string issueCodeId = "ISO27001ExternalVulMedium";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S63", "Medium External Vulnerabilities Detected");
                            // A trailing space is appended to the localized issue text.
                            issueDetail.Issue = IL8NHelper._getstring(category, "S844", "Medium severity external vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. External vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S46", "Assess the risk of each vulnerability and remediate all external vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            issueDetail.Score = 75;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, vuls, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001InternalVulCritical
                // Critical internal vulnerabilities come from the internal scan list.
                case ISO27001IssueDetailType.ISO27001InternalVulCritical:
                    try
                    {
                        // A non-empty list is the finding.
                        var vuls = UKGDPRUtils.InternalVulCritical(internalScanList);

                        bool hasIssue = vuls.Count > 0;
                        string issueCodeId = "ISO27001InternalVulCritical";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S64", "Critical Internal Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S853", "Critical internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S854", "We recommend assessing the risk of each vulnerability and remediating all internal vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 95;
                            issueDetail.Severity = 95;
                            issueDetail.Score = 95;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, vuls, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001InternalVulMedium
                // Medium internal vulnerabilities come from the internal scan list.
                case ISO27001IssueDetailType.ISO27001InternalVulMedium:
                    try
                    {
                        var vuls = UKGDPRUtils.InternalVulMedium(internalScanList);

                        bool hasIssue = vuls.Count > 0;
                        string issueCodeId = "ISO27001InternalVulMedium";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S65", "Medium Internal Vulnerabilities Detected");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S851", "Medium severity internal vulnerabilities may potentially allow malicious attacks from outside your network and should be addressed as soon as possible. Internal vulnerabilities are considered potential security holes that can allow hackers access to your network and information.") + " ";
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S852", "Assess the risk of each vulnerability and remediate all internal vulnerabilities as prescribed") + ".";
                            issueDetail.Probability = 75;
                            issueDetail.Severity = 75;
                            // Score 70 while Probability and Severity are 75.
                            issueDetail.Score = 70;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S849", "ISO 27001-2013 (12.6.1) - Technical Vulnerabilities");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, vuls, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ThirdPartyManagementResponsibilitiesNotDefined
                // Third-party management responsibilities are checked by a helper over the ISO
                // 27001 questionnaire, whose strings are the line items.
                case ISO27001IssueDetailType.ISO27001ThirdPartyManagementResponsibilitiesNotDefined:
                    try
                    {
                        // A non-empty result is the finding.
                        var TPMR = UKGDPRUtils.InfoTransferMRIssueCheck(iso27001UKComplianceQuestionnaireSurvey);

                        bool hasIssue = TPMR.Count > 0;
                        string issueCodeId = "ISO27001ThirdPartyManagementResponsibilitiesNotDefined";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S66", "Third Party Management Responsibilities Not Defined");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S861", "Agreements should define the responsibilities for how information is transferred between the organisation and third parties");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S862", "Missing agreement defines management's responsibilities for ensuring information security.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S863", "ISO 27001-2013 (13.2.2) - Agreements on information transfer");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, TPMR, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001ThirdPartySecurityProceduresNotDefined
                // Third-party security procedures are checked by a separate questionnaire helper
                // in the same way.
                case ISO27001IssueDetailType.ISO27001ThirdPartySecurityProceduresNotDefined:
                    try
                    {
                        // A non-empty result is the finding.
                        var TSPR = UKGDPRUtils.InfoTransferPIssueCheck(iso27001UKComplianceQuestionnaireSurvey);

                        bool hasIssue = TSPR.Count > 0;
                        string issueCodeId = "ISO27001ThirdPartySecurityProceduresNotDefined";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S67", "Third Party Security Procedures Not Defined");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S865", "Agreements should define the responsibilities for how information is transferred between the organisation and third parties");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S866", "Missing agreement indicate whether the agreement details specific technical procedures to ensure security.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S867", "ISO 27001-2013 (13.2.2) - Agreements on information transfer");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, TSPR, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LackOfBackupPolicy
                // Walks the topics of ISO27001_A12 and checks only ISO27001_A12.1.1. Any answer
                // but yes is a finding, and each such topic adds one line.
                case ISO27001IssueDetailType.ISO27001LackOfBackupPolicy:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A12");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            // Matched by id, unlike the operating-procedures case, which reads the
                            // same category by position.
                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Topics with other ids are skipped.
                                if (topic.Id != "ISO27001_A12.1.1")
                                    continue;

                                // Case-insensitive yes test; a null answer throws and is logged.
                                if (topic.Response.ToUpper() != "YES")
                                    datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S68", "Lack Of Backup Policy"));
                            }
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001LackOfBackupPolicy";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S68", "Lack Of Backup Policy");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S869", "Your organisation is missing an information backup policy.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S870", "Attach documentation if applicable");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S871", "ISO 27001-2013 (12.3.1) - Information backup");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001MissingProvisionDeprovisionProcedure
                // Finds topic ISO27001_A9.2 in ISO27001_A92. Anything but exactly "Yes" is a
                // finding, and a "Yes" still needs a non-empty first follow-up.
                case ISO27001IssueDetailType.ISO27001MissingProvisionDeprovisionProcedure:
                    try
                    {
                        var datas = new List<string>();

                        var f = SurveyHelper.GetCategoryWithId(iso27001UKComplianceQuestionnaireSurvey, "ISO27001_A92");

                        if (f.Count > 0)
                        {
                            var complianceCategory = f[0];

                            foreach (Topic topic in complianceCategory.Topics)
                            {
                                // Exact id match; other topics of the category are ignored.
                                if (topic.Id == "ISO27001_A9.2")
                                {
                                    // Case-sensitive comparison, so "YES" or "yes" count as
                                    // findings here; a null answer is a finding, not an exception.
                                    if (topic.Response != "Yes")
                                    {
                                        datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S69", "Missing Provision Deprovision Procedure"));
                                    }
                                    else
                                    {
                                        // The follow-up is read straight from the first choice's
                                        // first follow-up topic, not through GetFollowupTopics; if
                                        // either list is empty, the index throws and the case is
                                        // logged.
                                        var followupTopic = topic.Choices[0].FollowUpTopics[0];

                                        // Any non-empty text passes.
                                        if (String.IsNullOrEmpty(followupTopic.Response))
                                        {
                                            datas.Add(IL8NHelper._getstring(GDPRIssueTitles, "S69", "Missing Provision Deprovision Procedure"));
                                        }
                                    }
                                }
                            }
                        }

                        bool hasIssue = datas.Count > 0;
                        string issueCodeId = "ISO27001MissingProvisionDeprovisionProcedure";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S69", "Missing Provision Deprovision Procedure");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S873", "Missing documented procedure for user registration and de-registration as well as provisioning user access privileges");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S874", "Attach documentation if applicable");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S875", "ISO 27001-2013 (9.2) - Documented user access procedures");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001LocalEndpoint
                // Computers missing endpoint backup come from GDPR_PCI_EndPointBackUp over the
                // saved services and the assessment data, one line each.
                case ISO27001IssueDetailType.ISO27001LocalEndpoint:
                    try
                    {
                        var info = new List<string>();
                        // The helper returns Computer objects, each formatted without its OS
                        // version.
                        var pciComputers = UKGDPRUtils.GDPR_PCI_EndPointBackUp(savedServices, ad);

                        foreach (Computer pciComputer in pciComputers)
                        {
                            info.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        bool hasIssue = info.Count > 0;
                        string issueCodeId = "ISO27001LocalEndpoint";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S70", "Missing backup endpoint");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S877", "Local machines missing backup endpoint");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S878", "Install endpoint backup on computers where backup utilities are not installed.");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S879", "ISO 27001 (12.3.1) - Information Backup");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, info, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001SecuringApplications
                // Application-security findings come from the ISO 27001 questionnaire; each
                // returned entry adds its URL.
                case ISO27001IssueDetailType.ISO27001SecuringApplications:
                    try
                    {
                        var info = new List<string>();

                        // The helper reads the questionnaire survey found at the top of the
                        // method.
                        var pciWeb = UKGDPRUtils.SecuringAppList(iso27001UKComplianceQuestionnaireSurvey);

                        foreach (SecuringApps securingApps in pciWeb)
                        {
                            // Only the URL is shown.
                            info.Add(securingApps.URL);
                        }

                        bool hasIssue = info.Count > 0;
                        string issueCodeId = "ISO27001SecuringApplications";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S71", "System Acquisition, Development And Maintenance");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S881", "Users must authenticate their identities");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S882", "Users must authenticate their identities on public network");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S883", "ISO 27001 (14.1.2) - Securing Applications on Public Networks");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, info, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001PotentialTerminatedUsers
                // Potential terminated users come from the review worksheet, one user name per
                // line.
                case ISO27001IssueDetailType.ISO27001PotentialTerminatedUsers:
                    try
                    {
                        var info = new List<string>();

                        // The helper returns UserAccess rows.
                        var pciUser = UKGDPRUtils.GDPR_PotentialTerminatedUsers(userAccessReviewWorksheetSurvey);

                        foreach (UserAccess userAccess in pciUser)
                        {
                            info.Add(userAccess.UserName);
                        }

                        bool hasIssue = info.Count > 0;
                        string issueCodeId = "ISO27001PotentialTerminatedUsers";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S72", "Potential Terminated Users");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S885", "Removal or adjust access rights of former users");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S886", "Removal or adjust access");
                            issueDetail.Probability = 80;
                            issueDetail.Severity = 80;
                            issueDetail.Score = 80;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S887", "ISO 27001 (9.2.6) - Removal or adjustment of access rights");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, info, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001UnsupportedOS
                // Unsupported operating systems come from the assessment data itself, one line per
                // computer.
                case ISO27001IssueDetailType.ISO27001UnsupportedOS:
                    try
                    {
                        var extraInformations = new List<string>();

                        var foundUnsupportedOsComputers = new List<Computer>();
                        // GetUnsupportedOsComputers on the assessment data supplies the computers,
                        // and its list is what the loop walks.
                        foundUnsupportedOsComputers =
                            ad.GetUnsupportedOsComputers();

                        // Each computer is formatted without its OS version, like the other
                        // computer findings.
                        foreach (var Computer in foundUnsupportedOsComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(Computer));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001UnsupportedOS";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            // The title comes from the category table (S55) rather than
                            // GDPRIssueTitles.
                            issueDetail.Title = IL8NHelper._getstring(category, "S55", "Unsupported Operating Systems");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Probability = 98;
                            issueDetail.Score = 97;
                            issueDetail.Severity = 95;
                            issueDetail.Issue = IL8NHelper._getstring(category, "S58", "Computers found using an operating system that is no longer supported. Unsupported operating systems no longer receive vital security patches and present an inherent risk.");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S59", "Upgrade or replace computers with operating systems that are no longer supported.");
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                    break;
                #endregion
                #region ISO27001OSExtendedSupport
                // Computers whose OS is in extended support come from the assessment data, with
                // the same line format.
                case ISO27001IssueDetailType.ISO27001OSExtendedSupport:
                    try
                    {
                        var extraInformations = new List<string>();
                        var computersWithOsInExtendedSupport = new List<Computer>();
                        // The helper's result is copied into a new list before use.
                        computersWithOsInExtendedSupport.AddRange(ad.GetComputersWithOsExtendedSupport());

                        foreach (var Computer in computersWithOsInExtendedSupport)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(Computer));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001OSExtendedSupport";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            // Title, recommendation and issue texts all come from the category
                            // table.
                            issueDetail.Title = IL8NHelper._getstring(category, "S116", "Operating system in Extended Support");
                            issueDetail.Recommendation = IL8NHelper._getstring(category, "S117", "Upgrade computers that have operating systems in Extended Support before end of life.");
                            issueDetail.Issue = IL8NHelper._getstring(category, "S118", "Computers are using an operating system that is in Extended Support. Extended Support is a warning period before an operating system is no longer supported by the manufacturer and will no longer receive support or patches.");
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");
                            // Weighted at 20 on every figure.
                            issueDetail.Probability = 20;
                            issueDetail.Score = 20;
                            issueDetail.Severity = 20;

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                 badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                #endregion
                #region ISO27001AntiVirusNotInstalled
                // Computers without anti-virus come from AntiVirusNotInstalled over the saved
                // services and the assessment data.
                case ISO27001IssueDetailType.ISO27001AntiVirusNotInstalled:
                    try
                    {
                        // One line is built per computer below.
                        var pciComputers = UKGDPRUtils.AntiVirusNotInstalled(savedServices, ad);

                        var extraInformations = new List<string>();

                        foreach (Computer pciComputer in pciComputers)
                        {
                            extraInformations.Add(GetExtraInformationNoOsVersion(pciComputer));
                        }

                        bool hasIssue = extraInformations.Count > 0;
                        string issueCodeId = "ISO27001AntiVirusNotInstalled";
                        SetIssueDetectedAndMitigatedEntries(compensatingWorksheetSurvey, issueCodeId, ref hasIssue,
                            mitigatedItemsDetails, dontMitigate);

                        if (hasIssue || DEMO_MODE)
                        {
                            issueDetail.IssueCodeId = issueCodeId;
                            issueDetail.Title = IL8NHelper._getstring(GDPRIssueTitles, "S76", "Anti-virus not installed");
                            issueDetail.Categories = IssueCategories.GetIssueCategoryByIssueCodeId(issueDetail.IssueCodeId);
                            issueDetail.Issue = IL8NHelper._getstring(category, "S1717", "Malware protection is required but not identified as being installed on computers in the network.");
                            // The snapshot-report flag again chooses the recommendation.
                            if (forBrivolorSnapshotReport)
                            {
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1718", "Ensure anti-virus programs on the specified computers is installed and up-to-date.");
                            }
                            else
                            {
                                // This recommendation refers to the UK GDPR compliance report.
                                issueDetail.Recommendation = IL8NHelper._getstring(category, "S1719", "Install a commercial grade anti-virus program on the computers indicated in the Endpoint Security section of the Evidence of UK GDPR Compliance report.");
                            }

                            issueDetail.Probability = 100;
                            issueDetail.Severity = 99;
                            issueDetail.Score = 92;
                            issueDetail.Cfr = IL8NHelper._getstring(category, "S820", "ISO 27001-2013 (12.2.1) - Controls against malware");

                            AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, extraInformations, ad,
                                badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
                        }

                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }

                    break;
                    #endregion
            }

            // The result is read from the detail, not from hasIssue. A positive Score means the
            // chosen case filled it (found and not cleared, or DEMO_MODE), or that the detail
            // already held a positive Score on entry.
            bool issueBool = false;
            // A zero or negative Score is reported as no issue.
            if (issueDetail.Score > 0)
            {
                issueBool = true;
            }
            // Callers that pass a fresh detail get true only for a filled finding.
            return issueBool;
        }

        /// <summary>
        /// For a summary: mitigated findings stay listed (the summary marks them itself), so nothing is mitigated here.
        /// </summary>
        public static bool HasIssue(ref ISO27001IssueDetail issueDetail, SecurityAssessment sData, AssessmentData ad, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, string[] savedServices, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, bool forSummary, bool forBrivolorSnapshotReport = false)
            => HasIssue(ref issueDetail, sData, ad, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, savedServices, reportStyle, externalScanList, internalScanList, null, forSummary, forBrivolorSnapshotReport);

        /// <summary>
        /// UK GDPR issues. Each questionnaire finding is the GDPR finding of the same name (UKDesignatedUKRep: DesignatedEURep)
        /// run over the UK GDPR Compliance Questionnaire; SecurityOfProcessing (Article 32) stands for the ISO 27001 findings,
        /// as in the UK auditor checklist. Compensating controls are read by IssueCodeId as in the ISO 27001 check.
        /// </summary>
        public static bool HasIssue(
            ref UKGDPRIssueDetail issueDetail,
            SecurityAssessment sData,
            AssessmentData ad,
            List<Survey.Model.Survey> surveys,
            List<string> badItemsDetailsWithoutMitigated,
            List<string> mitigatedItemsDetails,
            string[] savedServices,
            IReportStyle reportStyle,
            List<OpenVas7Scan> externalScanList,
            List<OpenVas7Scan> internalScanList,
            UKGDPRIssueDetail oldIssueDetail = null,
            bool dontMitigate = false,
            bool forBrivolorSnapshotReport = false,
            bool forSummary = false)
        {
            // A null list is replaced here as in the ISO method. The nested ISO calls below pass
            // null for both lists, so each works on lists of its own and their per-item entries
            // never reach these lists; only their titles are gathered.
            badItemsDetailsWithoutMitigated ??= new List<string>();
            // Same replacement for the mitigated list.
            mitigatedItemsDetails ??= new List<string>();
            // Keeps only the Text contents of the earlier detail's runs, in order, as the ISO
            // method does with its loop.
            var additionalInformation = oldIssueDetail == null ? new List<string>()
                : oldIssueDetail.AdditionalInformationRuns.SelectMany(r => r.Content.OfType<Text>()).Select(t => t.Value).ToList();
            // A summary run always skips mitigation, whatever dontMitigate was passed.
            dontMitigate |= forSummary;
            // found gathers the result for either path and is copied into issueDetail only at the
            // end, after the compensating check.
            var found = new GDPRIssueDetail();
            // datas holds the line items for the final detail: ISO titles on one path, GDPR line
            // items on the other.
            var datas = new List<string>();
            // One try covers both paths; an exception leaves found as far as it got, and its Score
            // still decides the result.
            try
            {
                // Security of processing has no check of its own; it runs every ISO 27001 check
                // and merges the ones found.
                if (issueDetail.IssueType == UKGDPRIssueDetailType.SecurityOfProcessing)
                {
                    // Enum.GetValues yields every declared ISO 27001 type, so a type added to that
                    // enum becomes part of this finding. A type with no case in the switch leaves
                    // its fresh detail unfilled.
                    foreach (ISO27001IssueDetailType isoType in Enum.GetValues(typeof(ISO27001IssueDetailType)))
                    {
                        // For the snapshot report, blacklisted ISO types are left out of the
                        // merge.
                        if (forBrivolorSnapshotReport && UKGDPRUtils.IsSnapshotBlacklisted(isoType))
                            continue;
                        // A fresh detail for each type, so no field carries over from one check to
                        // the next.
                        var iso = new ISO27001IssueDetail { IssueType = isoType };
                        // The nested call uses the same dontMitigate and snapshot flag, so a check
                        // cleared in the compensating worksheet under its own ISO code does not
                        // count here. It repeats the worksheet lookups on every iteration and
                        // passes no earlier detail.
                        if (!HasIssue(ref iso, sData, ad, surveys, null, null, savedServices, reportStyle, externalScanList, internalScanList, null, dontMitigate, forBrivolorSnapshotReport))
                            continue;
                        // Each found check adds its title as one line, in enum order.
                        datas.Add(iso.Title);
                        // Each figure is the maximum over the found checks, taken separately.
                        // Example: checks scored (100,99,92) and (98,95,97) leave found at
                        // Probability 100, Severity 99, Score 97, which matches neither check.
                        found.Probability = Math.Max(found.Probability, iso.Probability);
                        found.Severity = Math.Max(found.Severity, iso.Severity);
                        found.Score = Math.Max(found.Score, iso.Score);
                    }
                    // Title and texts are set even when no ISO check was found; whether they are
                    // used depends on found.Score alone.
                    found.Title = IL8NHelper._getstring(GDPRIssueTitles, "S77", "Security of processing not ensured");
                    found.Issue = IL8NHelper._getstring(category, "S1805", "UK GDPR requires technical and organisational measures that ensure a level of security appropriate to the risk. One or more ISO 27001 controls were found not to be in compliance.");
                    found.Recommendation = IL8NHelper._getstring(category, "S1806", "Remediate the ISO 27001 issues listed to ensure the security of processing.");
                    // The Cfr cites the UK GDPR article, not the ISO controls behind the merge.
                    found.Cfr = IL8NHelper._getstring(category, "S1807", "UK GDPR Article 32 - Security of processing");
                }
                else
                {
                    // The tolerant (snapshot) helper: a UK package holds no EU questionnaire. The UK one differs only by the "uk" prefix of its category ids.
                    var helper = new GDPRSurveyHelper(surveys, sData, ad, internalScanList, externalScanList, true);
                    // Only the first survey with the UK worksheet title is used.
                    var uk = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();
                    // Without a UK worksheet the helper's questionnaire stays as the constructor
                    // set it. Otherwise a new survey is built from the UK categories, each id
                    // losing a leading "uk": "ukX1" becomes "X1", while null ids and ids without
                    // the prefix are kept. Names and topics are taken as they are.
                    if (uk != null)
                        helper.GDPRComplianceQuestionnaire = new Survey.Model.Survey { Categories = uk.Categories.Select(c => new Survey.Model.Category { Id = c.Id != null && c.Id.StartsWith("uk") ? c.Id.Substring(2) : c.Id, Name = c.Name, Topics = c.Topics }).ToList() };
                    // The GDPR type is found by name. Example: "UKDesignatedUKRep" minus its first
                    // two characters is "DesignatedUKRep", and the Replace gives
                    // "DesignatedEURep". A name with no matching GDPR member makes Enum.Parse
                    // throw, and found stays empty.
                    found.IssueType = (GDPRIssueDetailType)Enum.Parse(typeof(GDPRIssueDetailType), issueDetail.IssueType.ToString().Substring(2).Replace("UKRep", "EURep"));
                    // The GDPR overload fills found by ref, using the prepared helper, also by
                    // ref.
                    HasIssue(ref found, ref helper, reportStyle, savedServices, forBrivolorSnapshotReport);
                    // Unresolved items come first, then resolved ones.
                    datas = found.LineItemsUnresolved.Concat(found.LineItemsResolved).ToList();
                }
            }
            catch (Exception e)
            {
                // Logged only; the code after the catch still runs with whatever found holds.
                ReportLogger.Log(e);
            }

            // For security of processing this is the highest Score among the found ISO checks;
            // otherwise it is whatever the GDPR check set.
            bool hasIssue = found.Score > 0;
            // The UK type's own name is the compensating key, such as "UKDesignatedUKRep", not the
            // GDPR name it was mapped to.
            string issueCodeId = issueDetail.IssueType.ToString();
            // The compensating worksheet is found here, since this method has no lookups of its
            // own at the top.
            SetIssueDetectedAndMitigatedEntries(SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault(), issueCodeId, ref hasIssue,
                mitigatedItemsDetails, dontMitigate);
            // This method has no DEMO_MODE branch of its own; only a surviving finding is copied.
            if (hasIssue)
            {
                // The issue code is written before the other fields, matching the order used in
                // the ISO cases.
                issueDetail.IssueCodeId = issueCodeId;
                issueDetail.Title = found.Title;
                issueDetail.Issue = found.Issue;
                issueDetail.Recommendation = found.Recommendation;
                issueDetail.Probability = found.Probability;
                issueDetail.Severity = found.Severity;
                issueDetail.Score = found.Score;
                issueDetail.Cfr = found.Cfr;
                // The merged or mapped lines go through the same helper as the ISO cases, with the
                // carried-over text.
                AddExtraInformationByStringsAndMitigatedIssueDetails(issueDetail, datas, ad, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, additionalInformation);
            }
            // As in the ISO method, the result comes from the detail's Score, so a finding cleared
            // by mitigation leaves whatever Score the detail held on entry.
            return issueDetail.Score > 0;
        }
    }
}
