/*
 * Writes the categories and topics of a survey into an Independentsoft Word document in the
 * modernized report style, and holds the colors and table-of-contents data types that go with that
 * style. DisplayCLCategoriesReportModernization walks categories in order. For each category it
 * adds a bookmark, then possibly a Heading 1 with instruction lines, then each enabled topic as a
 * Heading 2 with its body. It then renders the follow-up topics chosen by the topic's style and
 * answer. A local counter decides whether the first heading written gets a page break in front of
 * it. When the global modernization flag is off, all of this is skipped and
 * SurveyResults.DisplayCLCategories does the work instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using Word = Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util {
    public partial class ReportModernUtil {
        //What is below is for testing Word doc file html/report modernization
        #region

        //Color codes expressed as Independentsoft.Office.Word.Color objects
        public static Word.Color bottomBorderGray = new Word.Color("D2D3D5");
        /// <summary>
        /// These two rows mix color types: System.Drawing.Color values are parsed from HTML
        /// notation with a leading '#', while the Word.Color values take the bare six hex digits.
        /// </summary>
        public static Color TableAtlRowColorNewDarkerGray = ColorTranslator.FromHtml("#E7E7E8");
        public static Word.Color BlueWithNoSetting = new Word.Color("548DD4");
        public static Word.Color AcacacGray = new Word.Color("ACACAC");
        public static Word.Color graybcbcbc = new Word.Color("BCBCBC");
        //App5186 colors
        public static Color standardParagraphColor = ColorTranslator.FromHtml("#808284");
        public static Color tableRowTextColor = ColorTranslator.FromHtml("#221E1F");
        public static Word.Color h1TextColor = new Word.Color("6D6F71");
        public static Word.Color H2TextColor = new Word.Color("808284");
        public static Word.Color H2BottomBorderColor = new Word.Color("E7E7E8");
        public static Word.Color TEMPORARY_H1BottomBorderColorHardcoded = new Word.Color("FFC40C");
        public static Word.Color TEMPORARY_ToCLargeNumberColorHardcoded = new Word.Color("FFB986");

        //WELREDEX colors, Gray Family colors
        public static Word.Color BLACK_80_PERCENT_WELREDEX = new Word.Color("6D6E70");      //TOC Category number
        public static Word.Color BLACK_70_PERCENT_WELREDEX = new Word.Color("606062");      //TOC entry font txt
        public static Word.Color BLACK_60_PERCENT_WELREDEX = new Word.Color("818284");      //Paragraph Style font ** also TOC subsection font color
        public static Word.Color BLACK_50_PERCENT_WELREDEX = new Word.Color("9C9DA1");      //Paragraph Style font ** also TOC subsection number font color
        public static Word.Color BLACK_14_PERCENT_WELREDEX = new Word.Color("DDDEE0");      //24 pt Paragraph Style font

        #endregion //Temporary Report modernization testing related code

        /// <summary>
        /// Plain property bag pairing a bookmark id with hyperlink text and an otherfile value;
        /// nothing checks them, so any of them may be null.
        /// </summary>
        public class SubsectionData {
            public string bookmarkId { get; set; }
            public string otherfile { get; set; }
            public string hyperlinkText { get; set; }
        }

        /// <summary>
        /// One table-of-contents line: a bookmark target, its visible text, a number and a list of
        /// subsection id/text pairs. The field initializers make a parameterless instance start
        /// with empty strings, 0 and an empty list instead of nulls.
        /// </summary>
        public class ReportModernizationTableOfContentsEntry {
            public string bookmarkId = "";
            public string hyperlinkText = "";
            public int num = 0;
            public List<KeyValuePair<string, string>> subsectionsIdsAndTextKvps = new List<KeyValuePair<string, string>>();

            public ReportModernizationTableOfContentsEntry() { }

            public ReportModernizationTableOfContentsEntry(string passedbookmarkId, string passedhyperlinkText,
                int passednum, List<KeyValuePair<string, string>> passedsubsectionsIdsAndTextKvps) {
                this.bookmarkId = passedbookmarkId;
                this.hyperlinkText = passedhyperlinkText;
                this.num = passednum;
                // The list reference is stored as passed, so later changes the caller makes to
                // that list show up in this entry. Passing null replaces the empty default with
                // null.
                this.subsectionsIdsAndTextKvps = passedsubsectionsIdsAndTextKvps;
            }
        }

        //Version that has the Report Modernization enabled; falls back to the original rendering when it is disabled.
        public static void DisplayCLCategoriesReportModernization(Word.WordDocument doc, global::NetworkAssessment.Survey.Model.Survey survey) {
            // The whole modernized rendering is gated on this global flag; the else branch hands
            // the survey to the older renderer unchanged.
            if (OfficeWordAPIUtil.ReportModernizationEnabled == true) {
                bool showSectionNumbers = survey.ShowSectionNumbers;
                // Only ever goes from 0 to 1, and only at the two increments below. It records
                // whether any category or topic heading has been written yet, so that the very
                // first heading is the one preceded by the trailing-break cleanup or a page-broken
                // Heading 2.
                int currentCount = 0;
                foreach (global::NetworkAssessment.Survey.Model.Category category in survey.Categories) {
                    // The test is "count is not negative", so a category whose filled-topic count
                    // is 0 still passes and gets its bookmark and heading.
                    if (category.Enabled && !(SurveyResults.GetFilledTopicsCount(category) < 0)) {
                        // The bookmark is added before any heading and even when the heading is
                        // skipped below. A table-only category still has a target for links that
                        // point to it.
                        OfficeWordAPIUtil.AddBookmark(
                                        SurveyResults.GetBookmarkId(category.Id),
                                        doc, null, null);

                        //Categories holding only tables get no heading, except in the file scan validation worksheet
                        if (!SurveyResults.CategoryOnlyHasTables(category) ||
                            (survey.Module == Survey.Model.Survey.InFormModule.CyberLiability && survey.Name == CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET)) {
                            // Example: with section numbers shown, SectionNumber "3.1" and Name
                            // "Firewalls" give "3.1 Firewalls". A blank or whitespace
                            // SectionNumber, or section numbers turned off, gives just
                            // "Firewalls".
                            string heading = !showSectionNumbers ? category.Name : ((string.IsNullOrWhiteSpace(category.SectionNumber)) ? category.Name : category.SectionNumber + " " + category.Name);
                            if (currentCount == 0) {
                                // Runs only before the first heading, so the page break added next
                                // is not stacked on breaks or blank lines already at the end of
                                // the document.
                                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                                //Add the first Category title and instructions with a page break in front of it
                                OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, heading, "Heading 1");
                                // After this, later category headings take the else branch, which
                                // also starts with a page break. The counter then only changes how
                                // the first topic heading is written.
                                currentCount++;
                            } else {
                                //Add subsequent Category titles and instructions
                                OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, heading, "Heading 1");
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc); // Just adds a one-line spacing
                            if (!(String.IsNullOrEmpty(category.Instructions))) {
                                // Splitting on both '\r' and '\n' and dropping empty entries means
                                // "A\r\n\r\nB" yields just "A" and "B", so Windows line endings
                                // and blank lines never become empty paragraphs.
                                string[] instructionsLines = category.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string line in instructionsLines) {
                                    // Each instruction line becomes its own left-aligned
                                    // paragraph, appended straight to the document body in order.
                                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(line,
                                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false,
                                        false);
                                    doc.Body.Add(p);
                                }
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after the instructions.
                        }
                    }

                    // Topics are visited for every category, including disabled ones; the check
                    // below filters them. An enabled category that failed the filled-count test
                    // above still has its enabled topics rendered, just without a bookmark or
                    // heading.
                    foreach (Topic topic in category.Topics) {
                        // Same numbering rule as the category heading: the section number is
                        // prefixed only when numbers are shown and the topic has a non-blank one.
                        string topicHeading = !showSectionNumbers ? topic.Name : ((string.IsNullOrWhiteSpace(topic.SectionNumber)) ? topic.Name : topic.SectionNumber + " " + topic.Name);
                        if (topic.Enabled && category.Enabled) {
                            // A topic whose name check fails gets no heading, but its body and
                            // follow-ups below are still written.
                            if (SurveyResults.IsTopicNameNotEmpty(topic)) {
                                // Reached with a zero count only when no category heading has been
                                // written yet, such as when the first categories hold only tables.
                                // The first topic heading then carries the page break instead.
                                if (currentCount == 0) {
                                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, topicHeading, "Heading 2");
                                    currentCount++;
                                } else {
                                    OfficeWordAPIUtil.AddParagraphStyle(doc, topicHeading, "Heading 2");
                                }
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            // The body is written through DisplayCLTopicsReportModernization with
                            // both optional arguments null. The spacing after it is added whether
                            // or not a heading was written.
                            DisplayCLTopicsReportModernization(doc, topic, null, null);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.

                            // Only these three styles produce follow-up topics here; any other
                            // style renders just the topic itself.
                            switch (topic.Style)
                            {
                                case SurveyHelper.TopicStyle.MultipleChoice:
                                    {
                                        if (topic.Choices != null)
                                        {
                                            foreach (Choice choice in topic.Choices)
                                            {
                                                // Matches the stored response against each choice
                                                // label with ordinal, case-sensitive string
                                                // equality. The break below stops at the first
                                                // match, so if labels repeat only the first matching
                                                // choice's follow-ups are rendered.
                                                if (topic.Response == choice.Label)
                                                {
                                                    if (choice.FollowUpTopics != null)
                                                    {
                                                        foreach (Topic followUpTopic in choice.FollowUpTopics)
                                                        {
                                                            // The label is looked up under key "S47" in the
                                                            // category resources with "Follow-up" as the
                                                            // fallback text, and it is always followed by the
                                                            // parent topic's name, not the follow-up's.
                                                            string followUpHeading = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                            // The "Follow-up: parent" intro line is skipped when
                                                            // the parent has no name, but the follow-up's own
                                                            // Heading 2 is still written.
                                                            if (!string.IsNullOrEmpty(topic.Name)) {
                                                                OfficeWordAPIUtil.AddParagraph(doc, followUpHeading, Word.HorizontalAlignmentType.Left, true, true,
                                                                    false);
                                                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                                            }
                                                            OfficeWordAPIUtil.AddParagraphStyle(doc, followUpTopic.Name, "Heading 2");
                                                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); // Just adds a one-line spacing
                                                            DisplayCLTopicsReportModernization(doc, followUpTopic, null, null);
                                                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.
                                                            // Only the multiple-choice path passes each
                                                            // follow-up on to
                                                            // CLcheckForFollowUpReportModernization. The
                                                            // FreeForm and CheckList paths render a single level
                                                            // of follow-ups.
                                                            CLcheckForFollowUpReportModernization(doc, followUpTopic, null);
                                                        }
                                                    }
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    }
                                case SurveyHelper.TopicStyle.FreeForm:
                                    {
                                        // A null response counts as blank here, so the blank and
                                        // not-blank lists are mutually exclusive and at most one
                                        // of them is rendered for a topic.
                                        if (string.IsNullOrEmpty(topic.Response) && topic.BlankResponseFollowUpTopics != null)
                                        {
                                            foreach (Topic followUpTopic in topic.BlankResponseFollowUpTopics)
                                            {
                                                string followUpHeading = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                if (!string.IsNullOrEmpty(topic.Name))
                                                {
                                                    OfficeWordAPIUtil.AddParagraph(doc, followUpHeading, Word.HorizontalAlignmentType.Left, true, true,
                                                        false);
                                                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                                }
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, followUpTopic.Name, "Heading 2");
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); // Just adds a one-line spacing
                                                // In the blank-response path the parent topic's name
                                                // is written again as a Heading 2 after the
                                                // follow-up's heading and spacing, before the
                                                // follow-up body.
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, topic.Name, "Heading 2");
                                                DisplayCLTopicsReportModernization(doc, followUpTopic, null, null);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.
                                            }
                                        }
                                        if (!String.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null)
                                        {
                                            foreach (Topic followUpTopic in topic.NotBlankResponseFollowUpTopics)
                                            {
                                                string followUpHeading = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                if (!string.IsNullOrEmpty(topic.Name))
                                                {
                                                    OfficeWordAPIUtil.AddParagraph(doc, followUpHeading, Word.HorizontalAlignmentType.Left, true, true,
                                                        false);
                                                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                                }
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, followUpTopic.Name, "Heading 2");
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); // Just adds a one-line spacing
                                                DisplayCLTopicsReportModernization(doc, followUpTopic, null, null);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.
                                            }
                                        }
                                        break;
                                    }
                                case SurveyHelper.TopicStyle.CheckList:
                                    {
                                        // The checked state picks exactly one of the two follow-up
                                        // lists; a null list for that state means no follow-ups
                                        // are written.
                                        if (topic.Checked && topic.CheckedFollowUpTopics != null)
                                        {
                                            foreach (Topic followUpTopic in topic.CheckedFollowUpTopics)
                                            {
                                                string followUpHeading = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                if (!string.IsNullOrEmpty(topic.Name))
                                                {
                                                    OfficeWordAPIUtil.AddParagraph(doc, followUpHeading, Word.HorizontalAlignmentType.Left, true, true,
                                                        false);
                                                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                                }
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, followUpTopic.Name, "Heading 2");
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); // Just adds a one-line spacing
                                                DisplayCLTopicsReportModernization(doc, followUpTopic, null, null);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.
                                            }
                                        }
                                        // Mirrors the checked branch for unchecked topics, using
                                        // the same heading, spacing and body sequence.
                                        if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                                        {
                                            foreach (Topic followUpTopic in topic.UncheckedFollowUpTopics)
                                            {
                                                string followUpHeading = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                                if (!string.IsNullOrEmpty(topic.Name))
                                                {
                                                    OfficeWordAPIUtil.AddParagraph(doc, followUpHeading, Word.HorizontalAlignmentType.Left, true, true,
                                                        false);
                                                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                                }
                                                OfficeWordAPIUtil.AddParagraphStyle(doc, followUpTopic.Name, "Heading 2");
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1); // Just adds a one-line spacing
                                                DisplayCLTopicsReportModernization(doc, followUpTopic, null, null);
                                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); //Puts spacing after Topic header.
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                    }
                }
            } else {
                // With modernization off, nothing above runs and the older renderer builds the
                // whole section from the same document and survey.
                SurveyResults.DisplayCLCategories(doc, survey);
            }
        }
    }
}
