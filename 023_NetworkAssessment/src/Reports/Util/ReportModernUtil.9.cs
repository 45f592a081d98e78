/*
 * Builds the survey results part of a Word report in two passes that share the survey model. The
 * table-of-contents pass numbers enabled categories and their named topics and derives a bookmark
 * id for each. It writes the hyperlink entries only after every category has been visited, and it
 * fills in missing category and topic ids on the model itself. The body pass writes category
 * headings with bookmarks built from those same category ids and renders each topic through
 * DisplayGDPRTopicsReportModernization. It then appends the follow-up topics picked by the topic's
 * response, checked state or chosen choice, and checkForGDPRFollowUpReportModernization walks
 * multiple-choice follow-ups one level further.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Image = System.Drawing.Image;

namespace NetworkAssessment.Reports.Util {
    public partial class ReportModernUtil {
        /// <summary>
        /// Gathers one entry per enabled category, with a sub-entry per listed topic, then emits
        /// them all in order. Numbering counts only enabled categories and named topics. With
        /// categories A (disabled), B and C the entries are 1 and 2, and if B's first topic has an
        /// empty name its second is listed as 1.1. When the survey asks for plain text over links,
        /// unfilled categories and topics get an empty bookmark id and a suffix saying the report
        /// predates any responses.
        /// </summary>
        public static void SurveyResultsTableOfContentsReportModernization(WordDocument doc, Survey.Model.Survey survey) {
            OfficeWordAPIUtil.DisableGrammarCheckOnly(doc);
            int catCount = 1;
            List<ReportModernizationTableOfContentsEntry> tocEntryList = new List<ReportModernizationTableOfContentsEntry>();
            foreach (Category category in survey.Categories) {
                if (category.Enabled) {
                    ReportModernizationTableOfContentsEntry tocEntry = new ReportModernizationTableOfContentsEntry();
                    // The id is written back to the model, and the body pass builds the category
                    // bookmark from category.Id, so both sides see the same value when this runs
                    // first. The suffix follows catCount, so the first enabled category with no id
                    // becomes category1.
                    if (category.Id == null) category.Id = "category" + catCount;
                    bool skipHyperlink = false;
                    // Only surveys that require plain text for unfilled responses downgrade a
                    // category; otherwise every enabled category gets a bookmark id even if none
                    // of its topics is filled.
                    if (SurveyResults.SurveyRequiresTableOfContentsPlainTextInsteadOfLinkIfResponseNotFilled(survey)) {
                        bool topicFilled = SurveyResults.CategoryHasFilledTopic(category);
                        if (!topicFilled) {
                            skipHyperlink = true;
                        }
                    }
                    if (skipHyperlink) {
                        tocEntry.bookmarkId = "";
                        // No bookmark id is given for an unfilled category, but its number is
                        // still assigned, so later categories are numbered as in the linked case.
                        tocEntry.hyperlinkText = SurveyResults.Translations(survey.Name, category.Name) + SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered;
                        tocEntry.num = catCount;
                    } else {
                        tocEntry.bookmarkId = SurveyResults.GetBookmarkId(category.Id);
                        tocEntry.hyperlinkText = SurveyResults.Translations(survey.Name, category.Name);
                        tocEntry.num = catCount;
                    }
                    // Topic numbers restart at 1 in each category and rise only for topics with a
                    // non-empty name, through exactly one of the two increments below.
                    int topicCount = 1;
                    // Called before the topic loop, whose bookmark keys concatenate
                    // topic.CategoryId.
                    SurveyResults.PopulateTopicCategoryIds(category);
                    foreach (Topic topic in category.Topics) {
                        if (topic.Enabled) {
                            // do not generate Table of Content if topic is not filled.
                            if (SurveyResults.SurveyRequiresTableOfContentsPlainTextInsteadOfLinkIfResponseNotFilled(survey)) {
                                bool topicFilled = SurveyResults.HasFilledTopic(topic);
                                if (!topicFilled) {
                                    // An unfilled but named topic is still listed and counted, as
                                    // plain text with an empty key; an unnamed one is neither
                                    // listed nor counted.
                                    if (SurveyResults.IsTopicNameNotEmpty(topic)) {
                                        string text6 = catCount + "." + topicCount + " " + SurveyResults.Translations(survey.Name, topic.Name) + SurveyResults.SpaceTheReportWasGeneratedBeforeAnyResponsesWereEntered;
                                        tocEntry.subsectionsIdsAndTextKvps.Add(new KeyValuePair<string, string>("", text6));
                                        // add table of content section that topic name is not empty
                                        topicCount++;
                                    }
                                    // Skips the rest of the loop body, including the shared
                                    // increment at its end, so an unfilled named topic is counted
                                    // exactly once.
                                    continue;
                                }
                            }
                            // Categories that are not made only of tables list each named topic,
                            // with a key built from its id, category id, parent topic id, tags and
                            // translated name.
                            if (!SurveyResults.CategoryOnlyHasTables(category)) {
                                // A null id is replaced on the model itself, not just for this
                                // key, so later readers of topic.Id see an empty string.
                                if (topic.Id == null) {
                                    topic.Id = "";
                                }
                                // The parent topic id is part of the key, so the same id and name
                                // under a different parent produce a different bookmark id.
                                string parentTopicId = SurveyResults.GetTopicParentTopicId(topic);
                                // This copies what is done in SurveyResults so that the Table of Content matches the report

                                string IdName5 = SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + SurveyResults.GetTagsAsString(topic) + SurveyResults.Translations(survey.Name, topic.Name));
                                // HIPAA network share identification topics switch to a key made
                                // from category id, untranslated name and instructions, dropping
                                // id, parent and tags.
                                if (SurveyResults.IsHipaaNetworkShareIdentificationSurveyShareTopic(topic)) {
                                    IdName5 = SurveyResults.GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                                }
                                bool isTopicNameNotEmpty = SurveyResults.IsTopicNameNotEmpty(topic);
                                if (isTopicNameNotEmpty) {
                                    // add table of content section that topic name is not empty
                                    string IdName5temp = IdName5;
                                    string text3 = catCount + "." + topicCount + " " + SurveyResults.Translations(survey.Name, topic.Name);
                                    tocEntry.subsectionsIdsAndTextKvps.Add(new KeyValuePair<string, string>(IdName5temp, text3));
                                }
                            } else {
                                // GDPR tocEntry.subsectionsIdsAndTextKvps - Studies have more than one table with same table name, so the ID needs to also include Topic Id
                                if (!((survey.Module != Survey.Model.Survey.InFormModule.NIST) && (survey.Module != Survey.Model.Survey.InFormModule.HIPAA)) || ((survey.Module == Survey.Model.Survey.InFormModule.CyberLiability) && (survey.Name == NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET))) {
                                    // In categories made only of tables, entries are added only
                                    // for NIST or HIPAA surveys, or the CyberLiability file scan
                                    // validation worksheet, and only for table-style topics. Other
                                    // topics in such categories get no entry but are still counted
                                    // below when named.
                                    if (topic.Style == SurveyHelper.TopicStyle.Table) {
                                        if (topic.Id == null) {
                                            topic.Id = "";
                                        }
                                        string parentTopicId = SurveyResults.GetTopicParentTopicId(topic);
                                        string IdName89 = SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + parentTopicId + SurveyResults.GetTagsAsString(topic) + SurveyResults.Translations(survey.Name, topic.Name));
                                        if (SurveyResults.IsHipaaNetworkShareIdentificationSurveyShareTopic(topic)) {
                                            IdName89 = SurveyResults.GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                                        } else if (topic.Id.StartsWith("CL_PD_VALIDATION_TABLE_")) {
                                            // Validation table topics are keyed by their id with
                                            // the prefix removed, so an id of
                                            // CL_PD_VALIDATION_TABLE_X yields the bookmark id for
                                            // X alone, replacing the composite key.
                                            string newTopicId = topic.Id.Replace("CL_PD_VALIDATION_TABLE_", "");
                                            IdName89 = SurveyResults.GetBookmarkId(newTopicId);
                                        }
                                        bool isTopicNameNotEmpty = SurveyResults.IsTopicNameNotEmpty(topic);
                                        if (isTopicNameNotEmpty) {
                                            // add table of content section that topic name is not empty
                                            string textForBookmark11 = SurveyResults.GetBookmarkId(IdName89);
                                            string text9 = catCount + "." + topicCount + " " + SurveyResults.Translations(survey.Name, topic.Name);
                                            tocEntry.subsectionsIdsAndTextKvps.Add(new KeyValuePair<string, string>(textForBookmark11, text9));
                                        }
                                    }
                                }
                            }
                            // Shared increment for every enabled topic that got past the unfilled
                            // check: a named topic advances the number whether or not an entry was
                            // added for it.
                            bool isTopicNameNotEmptyCount = SurveyResults.IsTopicNameNotEmpty(topic);
                            if (isTopicNameNotEmptyCount) {
                                topicCount++;
                            }
                        }
                    }
                    // The entry is kept even when no topic produced a sub-entry, so every enabled
                    // category is listed.
                    tocEntryList.Add(tocEntry);
                    catCount++;
                }
            }
            // Writing happens only after all categories are processed, in the order collected.
            // Each call gets the category's link data and its list of id and text pairs for
            // topics.
            foreach (ReportModernizationTableOfContentsEntry tocEntry in tocEntryList) {
                AddHyperlinkToBookmarkReportModernization(tocEntry.bookmarkId, tocEntry.hyperlinkText, tocEntry.num, doc, tocEntry.subsectionsIdsAndTextKvps);
            }
        }

        /// <summary>
        /// Writes the result body category by category. Every module except PCI shows all enabled
        /// categories and topics; PCI keeps only categories with a filled topic and topics that are
        /// themselves filled. Each shown topic is rendered, then the follow-ups chosen by its style
        /// and answer are written beneath it with a lead-in line. These follow-ups are numbered for
        /// free-form and checklist topics.
        /// </summary>
        public static void DisplayGDPRCategoriesReportModernization(IReportStyle passedReportStyle, WordDocument doc, Survey.Model.Survey survey, bool populateResponses) {
            bool useSectionNumbers = survey.ShowSectionNumbers;
            SurveyHelper.TopicStyle style = SurveyHelper.TopicStyle.None;
            int categoryOrder = 0;
            bool showALl = !(survey.Module == Survey.Model.Survey.InFormModule.PCI);
            foreach (NetworkAssessment.Survey.Model.Category category in survey.Categories) {
                // For non-PCI surveys showALl short-circuits the test, so CategoryHasFilledTopic
                // is never called.
                bool topicFilled = showALl || SurveyResults.CategoryHasFilledTopic(category);
                if (category.Enabled && topicFilled) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // With section numbers on, a category with section number 3 and name Access
                    // reads 3 - Access; a blank section number falls back to the translated name
                    // alone.
                    string CategoryNameTranslated = useSectionNumbers && !string.IsNullOrWhiteSpace(category.SectionNumber)
                        ? category.SectionNumber + " - " + SurveyResults.Translations(survey.Name, category.Name)
                        : SurveyResults.Translations(survey.Name, category.Name);
                    // Only the first shown category trims trailing page breaks or newlines already
                    // in the document and gets the page-break heading. categoryOrder is raised
                    // only here, so every later category gets a heading without the page break.
                    if (categoryOrder == 0) {
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddPageBreakH2Real(doc, CategoryNameTranslated);
                        categoryOrder++;
                    } else {
                        OfficeWordAPIUtil.AddH2Real(doc, CategoryNameTranslated, null, null);
                    }
                    // The bookmark follows the heading and uses the same
                    // GetBookmarkId(category.Id) form the table of contents links to.
                    OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(category.Id), doc);

                    if (!string.IsNullOrEmpty(category.Instructions)) {
                        OfficeWordAPIUtil.AddParagraph(9, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                        string instructionsTranslated = SurveyResults.Translations(survey.Name, category.Instructions);
                        // Splitting on both carriage return and line feed with empty entries
                        // removed writes one paragraph per non-blank line. The text a, CR LF, CR
                        // LF, b gives two paragraphs, a and b, so blank lines in the instructions
                        // disappear.
                        string[] splitStrings = instructionsTranslated.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string str in splitStrings) {
                            OfficeWordAPIUtil.AddParagraph(9, "", "FFFFFF", doc, str, HorizontalAlignmentType.Left, false, false, false);
                        }
                        // An empty paragraph with a single bottom border and white shading closes
                        // the instructions block.
                        Paragraph para = new Paragraph();
                        para.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                        OfficeWordAPIUtil.ChangeParagraphShadingColor(para, "FFFFFF");
                        doc.Body.Add(para);
                    }
                }
                // Topics are walked for every category, not only shown ones. The check below
                // repeats category.Enabled, so disabled categories write nothing.
                foreach (Topic topic in category.Topics) {
                    style = topic.Style;
                    string TopicNameTranslated = useSectionNumbers && !string.IsNullOrWhiteSpace(topic.SectionNumber)
                        ? topic.SectionNumber + " - " + SurveyResults.Translations(survey.Name, topic.Name)
                        : SurveyResults.Translations(survey.Name, topic.Name);
                    if (topic.Enabled && category.Enabled) {
                        if (showALl || SurveyResults.HasFilledTopic(topic)) {
                            bool isTopicNamedNotEmpty = SurveyResults.IsTopicNameNotEmpty(topic);
                            if (isTopicNamedNotEmpty) {
                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                OfficeWordAPIUtil.AddH2(doc, TopicNameTranslated);
                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                            } else {
                                // An unnamed topic gets no heading; a single empty paragraph is
                                // added only when it has instructions.
                                if (!string.IsNullOrEmpty(topic.Instructions)) {
                                    OfficeWordAPIUtil.AddEmptyPara(doc);
                                }
                            }
                            // The fourth argument is false for top-level topics and true for every
                            // follow-up rendered below.
                            DisplayGDPRTopicsReportModernization(passedReportStyle, doc, topic, false, populateResponses, survey.Name);
                            // Follow-ups are only considered for topics that HasFilledTopic
                            // accepts, even when showALl is true.
                            if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice && SurveyResults.HasFilledTopic(topic)) {
                                if (topic.Choices != null) {
                                    foreach (Choice choice in topic.Choices) {
                                        // Only the first choice whose label equals the stored
                                        // response is used, and the break stops the scan. Each
                                        // filled follow-up of that choice is rendered, then
                                        // checked for its own choice follow-ups one level deeper.
                                        if (topic.Response == choice.Label) {
                                            if (choice.FollowUpTopics != null) {
                                                int followUpTopicCount = 1;
                                                foreach (Topic followUpTopic in choice.FollowUpTopics) {
                                                    if (SurveyResults.HasFilledTopic(followUpTopic)) {
                                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                                        // The lead-in names the parent's section number and
                                                        // response rather than a running count, built from
                                                        // resource strings S47, S48 and S49. Section 2.3
                                                        // answered Yes gives Follow-up to 2.3 if you
                                                        // answered Yes above.
                                                        string followUpLabel = IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " to " + topic.SectionNumber + " "
                                                             + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above");
                                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpLabel, HorizontalAlignmentType.Left, true, true, false, 288, 288);
                                                        string FollowUpTopicNameTranslated = SurveyResults.Translations(survey.Name, followUpTopic.Name);
                                                        bool isTopicNamedNotEmpty2 = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                                                        if (isTopicNamedNotEmpty2) {
                                                            // A named follow-up gets its section number and
                                                            // translated name on its own line; an unnamed one
                                                            // goes straight to its content.
                                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + FollowUpTopicNameTranslated, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                                                        }
                                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                                        followUpTopicCount++;
                                                        DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, survey.Name);
                                                        checkForGDPRFollowUpReportModernization(passedReportStyle, doc, followUpTopic, populateResponses, survey.Name);
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            // FreeForm
                            else if (topic.Style == SurveyHelper.TopicStyle.FreeForm && SurveyResults.HasFilledTopic(topic)) {
                                int followUpTopicCount = 1;
                                // A free-form topic uses BlankResponseFollowUpTopics when its
                                // response is null or empty and NotBlankResponseFollowUpTopics
                                // otherwise. The two tests exclude each other, so only one list
                                // runs. These follow-ups are not filtered by HasFilledTopic, are
                                // numbered from 1, and their names are written untranslated.
                                if (string.IsNullOrEmpty(topic.Response)) {
                                    if (topic.BlankResponseFollowUpTopics != null) {
                                        foreach (Topic followUpTopic in topic.BlankResponseFollowUpTopics) {
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            // This branch runs only for an empty response, so the
                                            // response placed in the lead-in is empty, giving
                                            // Follow-up 1: if you answered followed directly by
                                            // above.
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " " + followUpTopicCount +
                                                ": " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered") + " " + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);
                                            bool isTopicNamedNotEmpty2 = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                                            if (isTopicNamedNotEmpty2) {
                                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                                            }
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            followUpTopicCount++;
                                            DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, survey.Name);
                                        }
                                    }
                                }
                                // The count starts from 1 here as well, since the blank-response
                                // branch cannot have run for a non-empty response.
                                if (!string.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null) {
                                    foreach (Topic followUpTopic in topic.NotBlankResponseFollowUpTopics) {
                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " " + followUpTopicCount + ": " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered")
                                            + " " + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);
                                        bool isTopicNamedNotEmpty2 = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                                        if (isTopicNamedNotEmpty2) {
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                                        }
                                        OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                        followUpTopicCount++;
                                        DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, survey.Name);
                                    }
                                }
                            }
                            // CheckList
                            else if (topic.Style == SurveyHelper.TopicStyle.CheckList && SurveyResults.HasFilledTopic(topic)) {
                                int followUpTopicCount = 1;
                                // A checklist topic uses CheckedFollowUpTopics when Checked is
                                // true and UncheckedFollowUpTopics when it is false. The lead-in
                                // quotes topic.Response, not the checked state.
                                if (topic.Checked) {
                                    if (topic.CheckedFollowUpTopics != null) {
                                        foreach (Topic followUpTopic in topic.CheckedFollowUpTopics) {
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " " + followUpTopicCount + ": " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered")
                                                + " " + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);
                                            bool isTopicNamedNotEmpty2 = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                                            if (isTopicNamedNotEmpty2) {
                                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                                            }
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            followUpTopicCount++;
                                            DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, survey.Name);
                                        }
                                    }
                                }
                                // followUpTopicCount is still 1 on entry here, because the checked
                                // branch cannot have run.
                                if (!topic.Checked) {
                                    if (topic.UncheckedFollowUpTopics != null) {
                                        foreach (Topic followUpTopic in topic.UncheckedFollowUpTopics) {
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " " + followUpTopicCount + ": " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered") + " "
                                                + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above"), HorizontalAlignmentType.Left, true, true, false, 288, 288);
                                            bool isTopicNamedNotEmpty2 = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                                            if (isTopicNamedNotEmpty2) {
                                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + followUpTopic.Name, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                                            }
                                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                                            followUpTopicCount++;
                                            DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, survey.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the choice-based follow-ups of a follow-up topic, one level below the body pass.
        /// It does not call itself, so follow-ups nested deeper are not walked. The loop has no
        /// break, so every choice whose label equals the response contributes its follow-ups, not
        /// just the first.
        /// </summary>
        public static void checkForGDPRFollowUpReportModernization(IReportStyle passedReportStyle, WordDocument doc, Topic topic, bool populateResponses, string surveyName) {
            string response = topic.Response;
            int x = 0;
            foreach (Choice choice in topic.Choices) {
                if (response == choice.Label) {
                    // Follow-ups here are written whether or not they are filled, unlike the
                    // caller, which renders only filled ones.
                    if (choice.FollowUpTopics.Count > 0) {
                        foreach (Topic followUpTopic in choice.FollowUpTopics) {
                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                            string FUL = IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + " to " + topic.SectionNumber + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S48", "if you answered")
                                + " " + topic.Response + " " + IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S49", "above");
                            // The lead-in uses the same Follow-up to section wording as the
                            // caller's multiple-choice branch.
                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, FUL, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                            bool isTopicNamedNotEmpty = SurveyResults.IsTopicNameNotEmpty(followUpTopic);
                            if (isTopicNamedNotEmpty) {
                                string originalname = SurveyResults.Translations(surveyName, followUpTopic.Name);
                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, followUpTopic.SectionNumber + " - " + originalname, HorizontalAlignmentType.Left, true, false, false, 288, 288);
                            }
                            OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, "", HorizontalAlignmentType.Left, false, false, false);
                            // For the response Mitigated through Compensating Control, an
                            // unanswered follow-up is replaced by the fixed S70 sentence saying
                            // the mitigation is not documented. Any other response, or an answered
                            // follow-up, is rendered normally, and the comparison is against the
                            // raw stored response text.
                            if (response == "Mitigated through Compensating Control" && string.IsNullOrEmpty(followUpTopic.Response)) {
                                OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8N.IL8NHelper._getstring(SurveyResults.categoryResx, "S70", "The issue's mitigation or compensating control for this issue's entry is not documented."), HorizontalAlignmentType.Left, false, false, false, 288, 288);
                            } else {
                                DisplayGDPRTopicsReportModernization(passedReportStyle, doc, followUpTopic, true, populateResponses, surveyName);
                            }
                        }
                    }
                }
                x++;
            }
        }
    }
}
