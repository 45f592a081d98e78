/*
 * Writes the child-consent and special-categories sections of a UK GDPR compliance report into a
 * Word document, using answers from the UK compliance worksheet survey. Both methods follow one
 * path: find the worksheet, add a bookmark, a numbered heading and a bordered article caption,
 * copy one survey category's answers into a name-to-response dictionary, then branch on the first
 * two entries. A compliant answer yields a plain statement. A non-compliant one runs
 * isUKGDPRIssueMitigated, MakeCCWResolvedList and GDPR_Resovled, then writes either the statement
 * with an asterisk, the resolved mitigations and a footnote, or the statement in red. Headings
 * carry fixed numbers, text is appended in call order, and each section ends with a page break.
 */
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
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Appends section 6 (Article 8). The first dictionary entry answers whether data from
        /// children under 13 is collected, and the second whether parental consent is obtained.
        /// ElementAt throws if the category yields no entries, or only one while the first answer
        /// is neither empty nor No.
        /// </summary>
        public static void ChildConsent(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            // FirstOrDefault gives null when no survey has the worksheet title; when several have
            // it, only the first is used.
            Survey.Model.Survey complianceSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();
            OfficeWordAPIUtil.AddBookmark("ChildConsent", doc);
            // The section number is joined outside the translated text, so every language keeps
            // the number 6.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "6 - " + IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), "Heading 1");

            // CreateBorderParagraph takes a list of lines; only the article caption is passed
            // here.
            List<string> horizontalRuleText = new List<string>();
            horizontalRuleText.Add(IL8NHelper._getstring(category, "S36", "UK GDPR – Chapter 2 Article 8:  Conditions applicable to child's consent in relation to information society services"));
            doc.Body.Add(CreateBorderParagraph(horizontalRuleText));

            // Keys are topic names, so a topic and a follow-up that share a name make Add throw.
            // Entries are read back by position with ElementAt, not by key.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            var ukgdpr4 = SurveyHelper.GetCategoryWithId(complianceSurvey, "ukgdpr4");
            if (ukgdpr4.Count > 0)
            {
                var category = ukgdpr4[0];

                // Each topic adds its own response, then the response of the first follow-up under
                // its first choice, if there is one. For topics A (Yes, with follow-up B answered
                // No) and C, the entries are A, B, C, so position 1 is B; without B it would be C.
                foreach (var topic in category.Topics)
                {
                    dict.Add(topic.Name, topic.Response);
                    if (topic.Choices.Count > 0)
                    {
                        if (topic.Choices[0].FollowUpTopics.Count > 0)
                        {
                            var followTopic = topic.Choices[0].FollowUpTopics[0];
                            dict.Add(followTopic.Name, followTopic.Response);
                        }
                    }
                }
            }


            // The stored answer is translated and compared upper-cased with the localized No.
            // Empty or No means no data from children is collected; any other answer, such as Yes,
            // takes the collecting branch.
            if (dict.ElementAt(0).Value == "" || ComplianceHelper.TranslationsExteral(dict.ElementAt(0).Value, category).ToUpper() == IL8NHelper._getstring(category, "S338", "No").ToUpper())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "Our organisation does not collect data from children under the age of 13."), HorizontalAlignmentType.Justify);

            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "Our organisation collects data from children under the age of 13."), HorizontalAlignmentType.Justify);
                AddEmptyPara(doc);
                // Anything other than a translated Yes, including an empty answer, counts as
                // consent not always obtained and goes to the compensating-control check.
                if (ComplianceHelper.TranslationsExteral(dict.ElementAt(1).Value, category).ToUpper() != IL8NHelper._getstring(category, "S207", "Yes").ToUpper() || dict.ElementAt(1).Value == "")
                {
                    // The issue detail is passed by ref with its type set first. The two lists
                    // start empty and go to isUKGDPRIssueMitigated and then to
                    // MakeCCWResolvedList, so whatever the first adds to them reaches the second.
                    UKGDPRIssueDetail ukIssueDetailObj = new UKGDPRIssueDetail();
                    ukIssueDetailObj.IssueType = Issue.UKGDPRIssueDetailType.UKCollectionMinorsNo;
                    List<string> ExplanationOfResolution = new List<string>();
                    List<string> topicNames = new List<string>();

                    bool ccw = isUKGDPRIssueMitigated(Issue.UKGDPRIssueDetailType.UKCollectionMinorsNo.ToString(), ref ukIssueDetailObj, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, ExplanationOfResolution, topicNames, null);
                    List<CCWResolved> CCWResolvedList = MakeCCWResolvedList(ExplanationOfResolution, topicNames, surveys, Issue.UKGDPRIssueDetailType.UKCollectionMinorsNo.ToString(), false);
                    // GDPR_Resovled judges the whole list and picks between the asterisked
                    // statement with its controls and the red statement.
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList);
                    if (resolved)
                    {
                        // The statement and the asterisk are two runs in one paragraph, created
                        // with different flags. The asterisk links the statement to the footnote
                        // written after the controls.
                        Paragraph par = new Paragraph();

                        Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."), false, false, false);
                        Run r2 = OfficeWordAPIUtil.CreateRun("* ", true, false, false);

                        par.Add(r1);
                        par.Add(r2);
                        doc.Body.Add(par);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Heading for the list of mitigations that follows.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (CCWResolved resolvedObj in CCWResolvedList)
                        {


                            // Only entries marked resolved are printed; unresolved entries in the
                            // same list are skipped even when the issue as a whole counts as
                            // resolved.
                            if (resolvedObj.resolved)
                            {
                                Paragraph pr1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                                Run run1 = OfficeWordAPIUtil.CreateRun(resolvedObj.mitigation, false, false, false);
                                pr1.Add(run1);
                                doc.Body.Add(pr1);
                            }

                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote number is fixed at 1, so each section's note starts again
                        // at 1; its text names the issue the controls cover.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S415", "Parental Consent Not Provided for the Collection of Data from Minors")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);


                    }
                    else
                    {

                        // With no covering control, the same statement is written with
                        // AddParagraphRed so it stands out as uncovered.
                        OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Justify, true, false, false);
                    }
                }
                else
                {
                    // A translated Yes means parental consent is always obtained, and no
                    // mitigation lookup is made.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S39", "Consent is always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Justify);

                }
            }

            // Reached on every path, so the next section always starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        /// <summary>
        /// Appends section 7 (Article 9) with the same layout as ChildConsent, reading category
        /// ukgdpr5 into a local still named ukgdpr4. The same ElementAt exceptions apply when the
        /// dictionary holds fewer entries than the branch reads.
        /// </summary>
        public static void SpecialCategories(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices)
        {
            Survey.Model.Survey complianceSurvey = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_UKCOMPLIANCEWORKSHEET).FirstOrDefault();

            OfficeWordAPIUtil.AddBookmark("SpecialCategoriesOfPersonalData", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "7 - " + IL8NHelper._getstring(category, "S41", "SPECIAL CATEGORIES OF PERSONAL DATA"), "Heading 1");

            List<string> horizontalRuleText = new List<string>();
            horizontalRuleText.Add(IL8NHelper._getstring(category, "S42", "UK GDPR - Chapter 2 Article 9:  Processing of special categories of personal data"));
            doc.Body.Add(CreateBorderParagraph(horizontalRuleText));
            Dictionary<string, string> dict = new Dictionary<string, string>();
            var ukgdpr4 = SurveyHelper.GetCategoryWithId(complianceSurvey, "ukgdpr5");
            if (ukgdpr4.Count > 0)
            {
                var category = ukgdpr4[0];

                foreach (var topic in category.Topics)
                {
                    dict.Add(topic.Name, topic.Response);
                    if (topic.Choices.Count > 0)
                    {
                        if (topic.Choices[0].FollowUpTopics.Count > 0)
                        {
                            var followTopic = topic.Choices[0].FollowUpTopics[0];
                            dict.Add(followTopic.Name, followTopic.Response);
                        }
                    }
                }
            }

            // Empty or a translated No means no special-category data is collected.
            if (dict.ElementAt(0).Value == "" || ComplianceHelper.TranslationsExteral(dict.ElementAt(0).Value, category).ToUpper() == IL8NHelper._getstring(category, "S338", "No").ToUpper())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "Our organisation does not collect data that would reveal racial or ethnic origin, political opinions, religious or philosophical beliefs, or trade union membership, and the processing of genetic data, biometric data for the purpose of uniquely identifying a natural person, data concerning health or data concerning a natural person's sex life or sexual orientation."), HorizontalAlignmentType.Justify);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Our organisation collects data that would reveal the racial or ethnic origin, political opinions, religious or philosophical beliefs, trade union membership, genetic data, biometric data for the purpose of uniquely identifying a natural person, and/or data concerning health or a natural person's sex life or sexual orientation."), HorizontalAlignmentType.Justify);
                AddEmptyPara(doc);
                // Here an empty second answer counts the same as Yes and yields the
                // explicit-consent statement. Only a non-empty answer other than Yes reaches the
                // compensating-control check, the reverse of how ChildConsent treats an empty
                // answer.
                if (dict.ElementAt(1).Value == "" || ComplianceHelper.TranslationsExteral(dict.ElementAt(1).Value, category).ToUpper() == IL8NHelper._getstring(category, "S207", "Yes").ToUpper())
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S45", "Explicit consent is always acquired."), HorizontalAlignmentType.Justify);
                }
                else
                {
                    // Same mitigation flow as ChildConsent, keyed by UKSpecialPersonalDataExpCon
                    // in both the issue detail and the lookup string.
                    UKGDPRIssueDetail ukIssueDetailObj = new UKGDPRIssueDetail();
                    ukIssueDetailObj.IssueType = Issue.UKGDPRIssueDetailType.UKSpecialPersonalDataExpCon;
                    List<string> ExplanationOfResolution = new List<string>();
                    List<string> topicNames = new List<string>();
                    bool ccw = isUKGDPRIssueMitigated(Issue.UKGDPRIssueDetailType.UKSpecialPersonalDataExpCon.ToString(), ref ukIssueDetailObj, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, ExplanationOfResolution, topicNames, null);
                    List<CCWResolved> CCWResolvedList = MakeCCWResolvedList(ExplanationOfResolution, topicNames, surveys, Issue.UKGDPRIssueDetailType.UKSpecialPersonalDataExpCon.ToString(), false);
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList);
                    // When no control resolves the issue, the else branch after this block writes
                    // the explicit-consent statement in red instead.
                    if (resolved)
                    {
                        Paragraph par = new Paragraph();

                        Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Explicit consent is not always acquired."), false, false, false);
                        // Unlike the child-consent section, this asterisk has no trailing space.
                        Run r2 = OfficeWordAPIUtil.CreateRun("*", true, false, false);

                        par.Add(r1);
                        par.Add(r2);
                        doc.Body.Add(par);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justify, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (CCWResolved resolvedObj in CCWResolvedList)
                        {


                            if (resolvedObj.resolved)
                            {
                                Paragraph pr1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false, "black");
                                Run run1 = OfficeWordAPIUtil.CreateRun(resolvedObj.mitigation, false, false, false);
                                // Each mitigation run is set to black directly, on top of the
                                // black paragraph that holds it.
                                run1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                                pr1.Add(run1);
                                doc.Body.Add(pr1);
                            }

                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote text matches this section's issue type and follows the
                        // listed controls.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S416", "Consent Not Provided for the Collection of Special Categories of Personal Data")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                        OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S46", "Explicit consent is not always acquired."), HorizontalAlignmentType.Justify, true, false, false);

                }
            }

            // Reached on every path, so the next section starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
