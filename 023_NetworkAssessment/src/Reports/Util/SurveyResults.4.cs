/*
 * Writes two parts of a Word report from a survey model: a numbered table of contents and the body
 * with category headings, topic headings, answers and the follow-up topics that each answer
 * selects. TableOfContents walks enabled categories and topics and numbers them "c - " and "c.t -
 * ". Each entry is either a hyperlink to a bookmark id or, when the survey calls for it and
 * nothing was answered, plain text. DisplayCategories bookmarks each shown category with
 * GetBookmarkId(category.Id), the same id the contents links to. Running TableOfContents first
 * fills in missing category ids, so those bookmarks match the links.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Util;
using SurveyModel = NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Mutates the model as it goes: it assigns missing category ids and replaces null topic
        /// ids with an empty string. Topic links are added only when the topic has a name. A
        /// category whose topics are all Table style gets topic links only in NIST and HIPAA
        /// surveys or the CyberLiability file scan worksheet.
        /// </summary>
        public static void TableOfContents(WordDocument doc, SurveyModel.Survey survey)
        {
            // Counts enabled categories only, so disabled ones leave no gap in the numbering. With
            // categories [enabled, disabled, enabled], the entries are "1 - " and "2 - ", and
            // missing default ids become "category1" and "category2".
            int categoryCount = 1;
            foreach (SurveyModel.Category category in survey.Categories)
            {
                if (category.Enabled)
                {
                    // The generated id is stored on the category, so later calls such as
                    // DisplayCategories bookmark the same id.
                    if (category.Id == null)
                        category.Id = "category" + categoryCount.ToString();

                    // Plain text is used only when the survey asks for it and the category has no
                    // filled topic. Otherwise the entry is a link, even if the category is empty.
                    bool plainText = false;
                    if (SurveyRequiresTableOfContentsPlainTextInsteadOfLinkIfResponseNotFilled(survey))
                    {
                        if (!CategoryHasFilledTopic(category))
                        {
                            plainText = true;
                        }
                    }

                    if (plainText)
                    {
                        // The last argument is the level: 0 for category entries and 1 for topic
                        // entries.
                        OfficeWordAPIUtil.AddPlaintextNoHyperlinkToBookmark(Translations(survey.Name, category.Name, true) + SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, categoryCount.ToString() + " - ", doc, 0);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(GetBookmarkId(category.Id), Translations(survey.Name, category.Name, true), categoryCount.ToString() + " - ", doc);
                    }

                    // Restarts at 1 for each category. It advances only for topics with a
                    // non-empty name, so unnamed topics take no number. With topics [named,
                    // unnamed, named], the entries are 1.1 and 1.2.
                    int topicCount = 1;
                    // Runs before any topic's CategoryId is read for the bookmark ids below.
                    PopulateTopicCategoryIds(category);
                    foreach (SurveyModel.Topic topic in category.Topics)
                    {
                        if (!topic.Enabled)
                            continue;

                        // In this mode an unfilled topic is listed as plain text. The counter is
                        // advanced here and `continue` skips the increment at the end of the loop,
                        // so the topic is counted only once.
                        if (SurveyRequiresTableOfContentsPlainTextInsteadOfLinkIfResponseNotFilled(survey))
                        {
                            if (!HasFilledTopic(topic))
                            {
                                if (IsTopicNameNotEmpty(topic))
                                {
                                    OfficeWordAPIUtil.AddPlaintextNoHyperlinkToBookmark(Translations(survey.Name, topic.Name, true) + SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered, categoryCount.ToString() + "." + topicCount.ToString() + " - ", doc, 1);
                                    topicCount++;
                                }
                                continue;
                            }
                        }

                        // CategoryOnlyHasTables looks at every topic, enabled or not, and returns
                        // true for a category with no topics. Such a category takes the table-only
                        // branch.
                        if (!CategoryOnlyHasTables(category))
                        {
                            // The empty string is written back to the topic. Later id checks, such
                            // as the "SHARE" comparison, then see "" instead of null.
                            if (topic.Id == null)
                            {
                                topic.Id = "";
                            }
                            string parentTopicId = GetTopicParentTopicId(topic);
                            // The id joins the topic id, category id, parent topic id, tags and
                            // translated name. For example, Id "T1", CategoryId "C2", an empty
                            // parent, no tags and the name "Firewall" give
                            // GetBookmarkId("T1C2Firewall").
                            string bookmarkId = GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + GetTagsAsString(topic) + Translations(survey.Name, topic.Name, true));
                            // For SHARE topics the id is rebuilt from category id, name and
                            // instructions, so the topic's id, parent and tags do not affect it.
                            if (IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
                            {
                                bookmarkId = GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                            }
                            if (IsTopicNameNotEmpty(topic))
                            {
                                OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, Translations(survey.Name, topic.Name, true), categoryCount.ToString() + "." + topicCount.ToString() + " - ", doc, 1);
                            }
                        }
                        else
                        {
                            // Table-only categories are linked only in these modules. In any other
                            // module their topics get no contents line, although named topics
                            // still advance the counter below.
                            bool tableModule = survey.Module == SurveyModel.Survey.InFormModule.NIST || survey.Module == SurveyModel.Survey.InFormModule.HIPAA;
                            bool fileScanWorksheet = survey.Module == SurveyModel.Survey.InFormModule.CyberLiability && survey.Name == CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET;
                            if (tableModule || fileScanWorksheet)
                            {
                                if (topic.Style == SurveyHelper.TopicStyle.Table)
                                {
                                    if (topic.Id == null)
                                    {
                                        topic.Id = "";
                                    }
                                    string parentTopicId = GetTopicParentTopicId(topic);
                                    string bookmarkId = GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + GetTagsAsString(topic) + Translations(survey.Name, topic.Name, true));
                                    if (IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
                                    {
                                        bookmarkId = GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                                    }
                                    if (IsTopicNameNotEmpty(topic))
                                    {
                                        OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, Translations(survey.Name, topic.Name, true), categoryCount.ToString() + "." + topicCount.ToString() + " - ", doc, 1);
                                    }
                                }
                            }
                        }

                        // Shared by both link branches, so a named topic takes a number even when
                        // no link was written for it.
                        if (IsTopicNameNotEmpty(topic))
                        {
                            topicCount++;
                        }
                    }
                    categoryCount++;
                }
            }
        }

        /// <summary>
        /// Returns true only when Id equals "SHARE" exactly, case-sensitive. A null Id throws
        /// inside the try, and the empty catch turns that into false.
        /// </summary>
        public static bool IsHipaaNetworkShareIdentificationSurveyShareTopic(SurveyModel.Topic topic)
        {
            try
            {
                if (topic.Id.Equals("SHARE"))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// The bookmark id is derived from the category name, not from a category id, so a link
        /// must use GetBookmarkId of the same name. The bookmark is added before the Heading 1
        /// paragraph, and three empty paragraphs follow it.
        /// </summary>
        public static void AddCategoryStringH1AndBookmark(WordDocument doc, string categoryName)
        {
            OfficeWordAPIUtil.AddBookmark(GetBookmarkId(categoryName), doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, categoryName, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
        }

        /// <summary>
        /// Uses the raw topic Id and the untranslated Name, unlike the composite id and translated
        /// text that TableOfContents builds.
        /// </summary>
        public static void AddSingleTableOfContentLineTopic(WordDocument doc, SurveyModel.Topic topic, int categoryCount, int topicCount)
        {
            OfficeWordAPIUtil.AddHyperlinkToBookmark(GetBookmarkId(topic.Id), topic.Name, categoryCount.ToString() + "." + topicCount.ToString() + " - ", doc, 1);
        }

        /// <summary>
        /// Only the first topic or follow-up found with topicId is written. With no match nothing
        /// is added and topicCount stays the same, so the caller's numbering has no gap.
        /// </summary>
        public static void AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(WordDocument doc, SurveyModel.Survey sourceSurvey, string topicId, int categoryCount, ref int topicCount)
        {
            List<SurveyModel.Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
            if (topics.Count > 0)
            {
                AddSingleTableOfContentLineTopic(doc, topics[0], categoryCount, topicCount);
                topicCount++;
            }
        }

        /// <summary>
        /// Recursively writes the name of every follow-up topic that the topic's answer selects, at
        /// any depth. The ref counters are only passed down and are never changed here. Styles
        /// other than FreeForm, CheckList and MultipleChoice add nothing.
        /// </summary>
        public static void GetFollowup(SurveyModel.Topic topic, WordDocument doc, ref int categoryCount, ref int topicCount, ref int followupCount, ref int lvl)
        {
            if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
            {
                // An empty or null Response selects the blank-response list, and any text selects
                // the other one. The two conditions exclude each other, so at most one list is
                // walked.
                if (string.IsNullOrEmpty(topic.Response) && topic.BlankResponseFollowUpTopics != null)
                {
                    foreach (SurveyModel.Topic followUp in topic.BlankResponseFollowUpTopics)
                    {
                        if (IsTopicNameNotEmpty(followUp))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                        }
                        GetFollowup(followUp, doc, ref categoryCount, ref topicCount, ref followupCount, ref lvl);
                    }
                }
                if (!string.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null)
                {
                    foreach (SurveyModel.Topic followUp in topic.NotBlankResponseFollowUpTopics)
                    {
                        if (IsTopicNameNotEmpty(followUp))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                        }
                        GetFollowup(followUp, doc, ref categoryCount, ref topicCount, ref followupCount, ref lvl);
                    }
                }
            }
            else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
            {
                // The Checked flag alone picks between the checked and unchecked lists, and only
                // one is walked.
                if (topic.Checked && topic.CheckedFollowUpTopics != null)
                {
                    foreach (SurveyModel.Topic followUp in topic.CheckedFollowUpTopics)
                    {
                        if (IsTopicNameNotEmpty(followUp))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                        }
                        GetFollowup(followUp, doc, ref categoryCount, ref topicCount, ref followupCount, ref lvl);
                    }
                }
                if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (SurveyModel.Topic followUp in topic.UncheckedFollowUpTopics)
                    {
                        if (IsTopicNameNotEmpty(followUp))
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                        }
                        GetFollowup(followUp, doc, ref categoryCount, ref topicCount, ref followupCount, ref lvl);
                    }
                }
            }
            else if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
            {
                // Response is compared with each choice Label using case-sensitive string
                // equality. Only the first matching choice is used, because of the break, even if
                // no follow-up list is attached to it.
                if (topic.Choices != null)
                {
                    foreach (SurveyModel.Choice choice in topic.Choices)
                    {
                        if (topic.Response == choice.Label)
                        {
                            if (choice.FollowUpTopics != null)
                            {
                                foreach (SurveyModel.Topic followUp in choice.FollowUpTopics)
                                {
                                    if (IsTopicNameNotEmpty(followUp))
                                    {
                                        OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                    }
                                    GetFollowup(followUp, doc, ref categoryCount, ref topicCount, ref followupCount, ref lvl);
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false at the first topic that is not Table style. An empty topic list gives
        /// true.
        /// </summary>
        public static bool CategoryOnlyHasTables(SurveyModel.Category cat)
        {
            foreach (SurveyModel.Topic topic in cat.Topics)
            {
                if (topic.Style != SurveyHelper.TopicStyle.Table)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each enabled category with content gets a bookmark and, where shown, a page-breaking
        /// Heading 1 with its instructions. Its enabled, filled topics then get Heading 2 titles,
        /// their content through DisplayTopics, and the follow-ups chosen by their answers.
        /// </summary>
        public static void DisplayCategories(WordDocument doc, SurveyModel.Survey survey)
        {
            bool showSectionNumbers = survey.ShowSectionNumbers;
            // Only tells whether the first heading has been written, since it never goes past 1.
            int headingCount = 0;
            foreach (SurveyModel.Category category in survey.Categories)
            {
                // A category counts as having content when it has at least one filled topic. In
                // NIST and HIPAA surveys, table-only categories count as having content even when
                // empty.
                bool hasContent = GetFilledTopicsCount(category) > 0;
                bool tableModule = survey.Module == SurveyModel.Survey.InFormModule.NIST || survey.Module == SurveyModel.Survey.InFormModule.HIPAA;
                if (tableModule && CategoryOnlyHasTables(category))
                {
                    hasContent = true;
                }

                if (category.Enabled && hasContent)
                {
                    OfficeWordAPIUtil.AddBookmark(GetBookmarkId(category.Id), doc, null, null);
                    // Table-only categories get a bookmark but no heading, except in NIST and
                    // HIPAA surveys where the heading is forced on.
                    bool showHeading = !CategoryOnlyHasTables(category);
                    if (tableModule && CategoryOnlyHasTables(category))
                    {
                        showHeading = true;
                    }

                    if (showHeading)
                    {
                        // The section number is prefixed only when numbering is on and the number
                        // is not blank. For example, "2" and "Access Control" give "2 Access
                        // Control", and a whitespace-only number leaves just the name.
                        string categoryTitle = (showSectionNumbers && !string.IsNullOrWhiteSpace(category.SectionNumber)) ? category.SectionNumber + " " + category.Name : category.Name;
                        // Trailing page breaks or newlines are removed only before the first
                        // heading, so the page break that AddPageBreakParagraphStyle adds does not
                        // leave an empty page at that point.
                        if (headingCount == 0)
                        {
                            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, categoryTitle, "Heading 1");
                            headingCount++;
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, categoryTitle, "Heading 1");
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        if (!string.IsNullOrEmpty(category.Instructions))
                        {
                            // Splitting on both CR and LF and dropping empty entries makes "\r\n"
                            // line ends and blank lines produce no empty paragraphs. Each
                            // remaining line becomes its own left-aligned paragraph.
                            string[] lines = category.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string line in lines)
                            {
                                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left, false, false, false);
                                doc.Body.Add(paragraph);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }

                // Runs for every category, including ones whose heading was skipped for lack of
                // content. The checks below decide per topic whether anything is written.
                foreach (SurveyModel.Topic topic in category.Topics)
                {
                    string topicTitle = (showSectionNumbers && !string.IsNullOrWhiteSpace(topic.SectionNumber)) ? topic.SectionNumber + " " + topic.Name : topic.Name;
                    if (!topic.Enabled || !category.Enabled)
                        continue;

                    // The Heading 2 is written only for named topics, but the topic's content is
                    // written for every filled topic.
                    if (HasFilledTopic(topic))
                    {
                        if (IsTopicNameNotEmpty(topic))
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, topicTitle, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        DisplayTopics(doc, topic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }

                    // Only filled follow-ups of the first choice matching the Response are shown.
                    // Unlike the FreeForm and CheckList branches, each one is also passed to
                    // checkForFollowUp after its content.
                    if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice && HasFilledTopic(topic))
                    {
                        if (topic.Choices != null)
                        {
                            foreach (SurveyModel.Choice choice in topic.Choices)
                            {
                                if (topic.Response == choice.Label)
                                {
                                    if (choice.FollowUpTopics != null)
                                    {
                                        foreach (SurveyModel.Topic followUp in choice.FollowUpTopics)
                                        {
                                            if (HasFilledTopic(followUp))
                                            {
                                                // With the default strings, follow-up "3.1a" under
                                                // topic "3.1" answered "Yes" reads "3.1a Follow-up
                                                // to 3.1 if you answered Yes above". The word "to"
                                                // is not translated.
                                                string parentTopicResponse = followUp.SectionNumber + " " + IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " to " + topic.SectionNumber + " " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above");
                                                OfficeWordAPIUtil.AddParagraph(doc, parentTopicResponse, HorizontalAlignmentType.Left, true, true, false);

                                                if (IsTopicNameNotEmpty(followUp))
                                                {
                                                    OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                                }
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                                DisplayTopics(doc, followUp);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                                checkForFollowUp(doc, followUp);
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else if (topic.Style == SurveyHelper.TopicStyle.FreeForm && HasFilledTopic(topic))
                    {
                        // Numbers the follow-ups 1, 2, 3 under this topic. Only one of the two
                        // lists below can apply, so the numbering comes from a single list.
                        int followUpNumber = 1;
                        if (string.IsNullOrEmpty(topic.Response) && topic.BlankResponseFollowUpTopics != null)
                        {
                            foreach (SurveyModel.Topic followUp in topic.BlankResponseFollowUpTopics)
                            {
                                // Follow-ups here are written whether or not they are filled
                                // themselves, and they are not passed to checkForFollowUp.
                                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + followUpNumber.ToString() + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false);

                                if (IsTopicNameNotEmpty(followUp))
                                {
                                    OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                }
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                followUpNumber++;
                                DisplayTopics(doc, followUp);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }
                        }
                        if (!string.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null)
                        {
                            foreach (SurveyModel.Topic followUp in topic.NotBlankResponseFollowUpTopics)
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + followUpNumber.ToString() + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false);

                                if (IsTopicNameNotEmpty(followUp))
                                {
                                    OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                }
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                followUpNumber++;
                                DisplayTopics(doc, followUp);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }
                        }
                    }
                    else if (topic.Style == SurveyHelper.TopicStyle.CheckList && HasFilledTopic(topic))
                    {
                        // The list is chosen by the Checked flag, but the label text shows
                        // topic.Response. Numbering works as in the FreeForm branch.
                        int followUpNumber = 1;
                        if (topic.Checked && topic.CheckedFollowUpTopics != null)
                        {
                            foreach (SurveyModel.Topic followUp in topic.CheckedFollowUpTopics)
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + followUpNumber.ToString() + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false);

                                if (IsTopicNameNotEmpty(followUp))
                                {
                                    OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                }
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                followUpNumber++;
                                DisplayTopics(doc, followUp);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }
                        }
                        if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                        {
                            foreach (SurveyModel.Topic followUp in topic.UncheckedFollowUpTopics)
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + " " + followUpNumber.ToString() + ": " + IL8NHelper._getstring(categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8NHelper._getstring(categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false);

                                if (IsTopicNameNotEmpty(followUp))
                                {
                                    OfficeWordAPIUtil.AddParagraph(doc, followUp.Name, HorizontalAlignmentType.Left, true, false, false);
                                }
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                followUpNumber++;
                                DisplayTopics(doc, followUp);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }
                        }
                    }
                }
            }
        }
    }
}
