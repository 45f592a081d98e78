/*
 * Writes cyber liability survey content into a Word document, appending each heading, paragraph
 * and table at the end of the document body, so the order of calls sets the order in the report.
 * DisplayCLCategories walks a whole survey category by category. OutputSingleCLTopic writes one
 * topic, and the id-based wrappers find that topic first, optionally giving its heading a
 * category.topic number. Each topic's own block is written by DisplayCLTopics. The follow-up
 * topics that come after it are picked by the topic's style and its answer: the matching
 * multiple-choice option, a blank or filled free-form response, or a checked or unchecked
 * checklist box.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NLog;
using NLog.Targets;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        /// <summary>
        /// Adds one category of cyber liability survey to the specified document at the current cursor. Can handle primary and supplemental surveys
        /// </summary>
        public static void DisplayCLCategories(WordDocument doc, NetworkAssessment.Survey.Model.Survey survey)
        {
            bool showSectionNumbers = survey.ShowSectionNumbers;
            // Stays 0 until the first page-break heading has been written, then becomes 1.
            // Category headings and topic headings share it, so only the first heading in this
            // call clears the end of the document. Later category headings still start a new page,
            // and later topic headings do not.
            int firstCyberSurveyInDocument = 0;

            foreach (Category category in survey.Categories)
            {
                // Categories that are disabled or report a negative filled-topic count get no
                // bookmark, heading or instructions. Their topics are still visited by the loop
                // below, where the Enabled check drops disabled categories.
                if (category.Enabled && !(GetFilledTopicsCount(category) < 0))
                {
                    // The bookmark derived from the category id goes in at the cursor before the
                    // heading text, so it comes first whether or not a heading follows.
                    OfficeWordAPIUtil.AddBookmark(GetBookmarkId(category.Id), doc);
                    /*
                     PER HELP-4140
                     Added new flag "firstCyberSurveyInDocument" and changed IF statement to handle "first" 
                     Cyber Liability section around conditionals AND files as well.
                    */
                    // PER HELP-4952: Added Condition to check and add New Page
                    if (!CategoryOnlyHasTables(category) || (survey.Module == NetworkAssessment.Survey.Model.Survey.InFormModule.CyberLiability && survey.Name == CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET))
                    {
                        // For example, section number "2.1" and name "Access Control" give "2.1
                        // Access Control". If section numbers are switched off, or the number is
                        // blank or whitespace, only the name is used.
                        string categoryInfoBlock = !showSectionNumbers || string.IsNullOrWhiteSpace(category.SectionNumber) ?
                            category.Name
                            : category.SectionNumber + " " + category.Name;
                        if (firstCyberSurveyInDocument == 0)
                        {
                            // Trailing page breaks and newlines are removed before the first
                            // page-break heading, so that break is not stacked on breaks already
                            // at the end of the document.
                            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, categoryInfoBlock, "Heading 1");
                            firstCyberSurveyInDocument += 1;
                        } else
                        {
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, categoryInfoBlock, "Heading 1");
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        if (!string.IsNullOrEmpty(category.Instructions))
                        {
                            // Both CR and LF act as separators and empty entries are dropped, so
                            // "Step one\r\n\r\nStep two" becomes two paragraphs with no blank one
                            // between them.
                            string[] lines = category.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string paragraph in lines)
                            {
                                Paragraph para = OfficeWordAPIUtil.CreateParagraph(paragraph, HorizontalAlignmentType.Left, false, false, false);
                                doc.Body.Add(para);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }

                // The topic loop runs for every category, including those that got no heading
                // above.
                int topic_count = 1;
                foreach (Topic topic in category.Topics)
                {
                    string topicInfoBlock = !showSectionNumbers || string.IsNullOrWhiteSpace(topic.SectionNumber) ?
                        topic.Name
                        : topic.SectionNumber + " " + topic.Name;

                    // A topic is written only when both it and its category are enabled. Topics
                    // with an empty name skip the heading but still get their content and
                    // follow-ups.
                    if (topic.Enabled && category.Enabled)
                    {
                        bool issection = true;
                        if (IsTopicNameNotEmpty(topic))
                        {
                            topic_count++;
                            // A topic heading opens a new page only when no category heading has
                            // been written yet in this call, for example when the leading
                            // categories contain only tables.
                            if (firstCyberSurveyInDocument == 0)
                            {
                                OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, topicInfoBlock, "Heading 2");
                                firstCyberSurveyInDocument += 1;
                            } else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(doc, topicInfoBlock, "Heading 2");
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        // Writes the topic's own question and answer block; the follow-ups below
                        // are placed after it and its two spacer paragraphs.
                        DisplayCLTopics(doc, topic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        // Only one follow-up list is written per topic, chosen by style: the
                        // selected choice's list, the blank or non-blank response list, or the
                        // checked or unchecked list.
                        if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
                        {
                            if (topic.Choices != null)
                            {
                                foreach (Choice c in topic.Choices)
                                {
                                    // The stored response is matched against each choice label.
                                    // The break after the match means that only the first choice
                                    // with that label has its follow-ups written.
                                    if (topic.Response == c.Label)
                                    {
                                        if (c.FollowUpTopics != null)
                                        {
                                            int followuptopic_count = 1;
                                            foreach (Topic followuptopic in c.FollowUpTopics)
                                            {
                                                bool issectionfollowuptopic = true;
                                                // Each follow-up is introduced by the localized
                                                // label looked up under key S47, a colon and the
                                                // parent topic's name. That line is left out when
                                                // the parent has no name.
                                                string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);    
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                                followuptopic_count++;
                                                DisplayCLTopics(doc, followuptopic);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                                // Deeper follow-ups are handed to CLcheckForFollowUp
                                                // only in the multiple-choice path. Follow-ups
                                                // written by the free-form and checklist branches
                                                // are not passed on.
                                                CLcheckForFollowUp(doc, followuptopic);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            // MultipleChoice
                        } else if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
                        {
                            int followuptopic_count = 1;
                            // The blank and non-blank conditions are opposites, so at most one of
                            // these two lists is written for a free-form topic. A null or empty
                            // response counts as blank.
                            if (string.IsNullOrEmpty(topic.Response) &&
                                topic.BlankResponseFollowUpTopics != null)
                            {


                                foreach (Topic followuptopic in topic.BlankResponseFollowUpTopics)
                                {

                                    string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                    if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    followuptopic_count++;
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, topic.Name, "Heading 2");
                                    DisplayCLTopics(doc, followuptopic);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                            }
                            // Any non-empty response, even whitespace, selects the not-blank
                            // follow-ups.
                            if (!string.IsNullOrEmpty(topic.Response) &&
                                topic.NotBlankResponseFollowUpTopics != null)
                            {


                                foreach (Topic followuptopic in topic.NotBlankResponseFollowUpTopics)
                                {
                                    string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                    if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    followuptopic_count++;
                                    DisplayCLTopics(doc, followuptopic);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                            }

                        }
                        else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
                        {
                            int followuptopic_count = 1;
                            // Checked and unchecked are exclusive, so exactly one of these two
                            // follow-up lists can apply, and only when that list is not null.
                            if (topic.Checked &&
                                topic.CheckedFollowUpTopics != null)
                            {


                                foreach (Topic followuptopic in topic.CheckedFollowUpTopics)
                                {
                                    string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                    if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    followuptopic_count++;
                                    DisplayCLTopics(doc, followuptopic);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                            }
                            if (!topic.Checked &&
                                topic.UncheckedFollowUpTopics != null)
                            {


                                foreach (Topic followuptopic in topic.UncheckedFollowUpTopics)
                                {

                                    string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                    if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    followuptopic_count++;
                                    DisplayCLTopics(doc, followuptopic);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                            }
                        }
                    }
                }
            }// for each category
        }

        /// <summary>
        /// Handles print cell formatting for cyber liability survey questions when the print version of the survey doesn't match the CRUD version
        /// </summary>
        public static Table OutputSingleCLTopic(WordDocument doc, Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> getNoChangePrefix = null, List<string> exceptFollowupTopicIds = null, int categoryCount = -1, int topicCount = -1)
        {
            // Holds the most recent table returned by DisplayCLTopics. Each follow-up that gets
            // written replaces it.
            Table t = null;
            // The bookmark is placed even when the topic name is empty and no heading follows.
            OfficeWordAPIUtil.AddBookmark(GetBookmarkId(topic.Id), doc);

            bool issection = true;
            if (IsTopicNameNotEmpty(topic))
            {
                string topicLabel = topic.Name;
                // The numbering rules: categoryCount 3 and topicCount 2 give "3.2 - Name", and
                // categoryCount 3 with topicCount -1 gives "3 - Name". A categoryCount of -1
                // leaves the plain name even if topicCount is set.
                if (categoryCount != -1)
                {
                    if (topicCount != -1)
                    {
                        topicLabel = string.Format("{0}.{1} - {2}", categoryCount, topicCount, topic.Name);
                    }else
                    {
                        topicLabel = string.Format("{0} - {1}", categoryCount, topic.Name);
                    }
                }

                OfficeWordAPIUtil.AddParagraphStyle(doc, topicLabel, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Only the main topic's block gets the caller's cellFormatter and getNoChangePrefix.
            // Follow-ups below are written without them.
            t = DisplayCLTopics(doc, topic, cellFormatter, getNoChangePrefix);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
            {
                if (topic.Choices != null)
                {
                    foreach (Choice c in topic.Choices)
                    {
                        if (topic.Response == c.Label)
                        {
                            if (c.FollowUpTopics != null)
                            {
                                int followuptopic_count = 1;
                                foreach (Topic followuptopic in c.FollowUpTopics)
                                {
                                    bool issectionfollowuptopic = true;
                                    // Follow-up ids in the exclusion list are skipped completely,
                                    // with no prefix, heading or table, and they do not replace t.
                                    // A null list excludes nothing.
                                    if (exceptFollowupTopicIds != null)
                                    {
                                        //PER HELP-4952 49 : Print Presentation: Description is missing for follow up Questions - corrected exceptFollowupTopicIds
                                        if (exceptFollowupTopicIds.Contains(followuptopic.Id))
                                        {
                                            continue;
                                        }
                                    }
                                    string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                    if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    followuptopic_count++;
                                    // The result is replaced with each written follow-up's table,
                                    // so the method returns the last table it produced.
                                    t = DisplayCLTopics(doc, followuptopic);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                    // The same exclusion list is passed down so that deeper
                                    // follow-ups obey it too.
                                    CLcheckForFollowUp(doc, followuptopic, exceptFollowupTopicIds);
                                }
                            }
                            // Stops after the first choice whose label equals the response.
                            break;
                        }
                    }
                }
            } else if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
            {
                // The same exclusion rule applies in every style branch below. In these branches
                // the follow-ups' own follow-ups are not looked at.
                int followuptopic_count = 1;
                if (string.IsNullOrEmpty(topic.Response) &&
                    topic.BlankResponseFollowUpTopics != null)
                {
                    foreach (Topic followuptopic in topic.BlankResponseFollowUpTopics)
                    {
                        //PER HELP-4952 49 : Print Presentation: Description is missing for follow up Questions - corrected exceptFollowupTopicIds
                        if (exceptFollowupTopicIds != null)
                        {
                            if (exceptFollowupTopicIds.Contains(followuptopic.Id))
                            {
                                continue;
                            }
                        }
                        string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                        if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        followuptopic_count++;
                        OfficeWordAPIUtil.AddParagraphStyle(doc, topic.Name, "Heading 2");
                        t = DisplayCLTopics(doc, followuptopic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                if (!string.IsNullOrEmpty(topic.Response) &&
                    topic.NotBlankResponseFollowUpTopics != null)
                {
                    foreach (Topic followuptopic in topic.NotBlankResponseFollowUpTopics)
                    {
                        //PER HELP-4952 49 : Print Presentation: Description is missing for follow up Questions - corrected exceptFollowupTopicIds
                        if (exceptFollowupTopicIds != null)
                        {
                            if (exceptFollowupTopicIds.Contains(followuptopic.Id))
                            {
                                continue;
                            }
                        }
                        string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                        if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        followuptopic_count++;
                        t = DisplayCLTopics(doc, followuptopic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
            }
            else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
            {
                int followuptopic_count = 1;
                if (topic.Checked &&
                    topic.CheckedFollowUpTopics != null)
                {
                    foreach (Topic followuptopic in topic.CheckedFollowUpTopics)
                    {
                        //PER HELP-4952 49 : Print Presentation: Description is missing for follow up Questions - corrected exceptFollowupTopicIds
                        if (exceptFollowupTopicIds != null)
                        {
                            if (exceptFollowupTopicIds.Contains(followuptopic.Id))
                            {
                                continue;
                            }
                        }
                        string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                        if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        followuptopic_count++;
                        t = DisplayCLTopics(doc, followuptopic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                {
                    foreach (Topic followuptopic in topic.UncheckedFollowUpTopics)
                    {
                        //PER HELP-4952 49 : Print Presentation: Description is missing for follow up Questions - corrected exceptFollowupTopicIds
                        if (exceptFollowupTopicIds != null)
                        {
                            if (exceptFollowupTopicIds.Contains(followuptopic.Id))
                            {
                                continue;
                            }
                        }
                        string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                        if (!string.IsNullOrEmpty(topic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, followuptopic.Name, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        followuptopic_count++;
                        t = DisplayCLTopics(doc, followuptopic);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
            }
            // This is the main topic's table when no follow-up was written, or else the table of
            // the last follow-up written.
            return t;
        }

        /// <summary>
        /// Adds another small follow-up text to the report before the current follow up area question
        /// </summary>
        public static void AddSmallHeaderFollowupTopicText(WordDocument doc, NetworkAssessment.Survey.Model.Survey sourceSurvey, string parentTopicId)
        {
            // Looks up topics and follow-up topics in the source survey by id. Only the first
            // match is used.
            List<Topic> topicList = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, parentTopicId);
            // No matching topic means nothing is written.
            if (topicList.Count > 0)
            {
                Topic firstTopic = topicList[0];
                string followUpPrefix = IL8NHelper._getstring(categoryResx, "S47", "Follow-up") + ": " + firstTopic.Name;
                // Writes just the localized follow-up label and the parent topic's name, giving
                // context ahead of a follow-up that the caller writes next. A nameless parent
                // produces no line.
                if (!string.IsNullOrEmpty(firstTopic.Name)) OfficeWordAPIUtil.AddParagraph(doc, followUpPrefix, HorizontalAlignmentType.Left, true, true, false);
            }
        }

        /// <summary>
        /// Adds one cyber liabilty survey topic to the specified document
        /// </summary>
        public static Table OutputSingleCLTopicId(WordDocument doc, NetworkAssessment.Survey.Model.Survey sourceSurvey, string topicId, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> rowVerifier = null, List<string> exceptFollowupTopicIds = null)
        {
            Table t = null;
            // Takes the first topic or follow-up carrying this id from the source survey.
            List<Topic> topicList = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
            if (topicList.Count > 0)
            {
                // Numbering stays at its defaults, so the heading is the plain topic name. The
                // result is null when no topic matches.
                t = OutputSingleCLTopic(doc, topicList[0], cellFormatter, rowVerifier, exceptFollowupTopicIds);
            }
            return t;
        }

        /// <summary>
        /// Writes one topic looked up by id, with its heading numbered as category.topicCount, for
        /// example category 4 and topicCount 1 giving "4.1 - Name". The caller's topicCount is
        /// advanced after each topic written, so a series of calls numbers 4.1, 4.2, 4.3 and so on.
        /// </summary>
        public static Table OutputSingleCLTopicIdWithHeadingNumber(WordDocument doc, NetworkAssessment.Survey.Model.Survey sourceSurvey, string topicId, int category, ref int topicCount, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> rowVerifier = null, List<string> exceptFollowupTopicIds = null)
        {
            Table t = null;
            List<Topic> topicList = NetworkAssessment.Survey.Util.SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
            if (topicList.Count > 0)
            {
                // The current topicCount goes into the heading before it is advanced, so the
                // number shown is the value the caller passed in.
                t = OutputSingleCLTopic(doc, topicList[0], cellFormatter, rowVerifier, exceptFollowupTopicIds,category,topicCount);

                // The count moves on only when the id was found, so unknown ids leave no gap in
                // the numbering. A found topic with an empty name still uses up a number even
                // though no heading shows it.
                topicCount = topicCount + 1;
            }
            return t;
        }

    }
}
