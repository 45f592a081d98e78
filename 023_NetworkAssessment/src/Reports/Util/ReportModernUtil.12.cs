/*
 * Writes one survey topic into a Word document as a heading, instructions and bordered tables. It
 * then writes the follow-up topics that the topic's answer unlocks.
 * OutputSingleCLTopicReportModernization is the entry point: it adds the heading and calls
 * DisplayCLTopicsReportModernization for the topic and for each chosen follow-up. That method
 * writes the instructions and calls CLTopicDetailsReportModernization, which gets its response,
 * respondent, notes and attachments rows from
 * CLTopicGetResponseToExhibitsTableReportModernization. Every method first reads
 * OfficeWordAPIUtil.ReportModernizationEnabled; when it is off, the call is passed with the same
 * arguments to the matching SurveyResults method.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;



namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Returns the table from the last DisplayCLTopicsReportModernization call it made: the
        /// main topic's table if no follow-up is rendered, otherwise the last rendered follow-up's
        /// table. It can be null when that topic is disabled. Output is appended to doc in call
        /// order, so a caller that emits several topics in turn builds the report top to bottom.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table OutputSingleCLTopicReportModernization(WordDocument doc, Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null, List<string> exceptFollowupTopicIds = null, int categoryCount = -1, int topicCount = -1)
        {
            // The flag is read on each call, so switching it changes the layout of every topic
            // written after that point.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Independentsoft.Office.Word.Tables.Table table = null;
                // This bookmark is keyed on the topic Id alone and is added even when the topic
                // has no name. DisplayCLTopicsReportModernization adds a second, composite-keyed
                // bookmark for named topics.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(topic.Id), doc, null, null);
                bool noneEmpty = true;
                // Numbering only applies to named topics. An unnamed topic gets neither a heading
                // nor its trailing empty paragraph.
                if (SurveyResults.IsTopicNameNotEmpty(topic))
                {
                    string name = topic.Name;

                    // Example: categoryCount 3 with topicCount 2 gives "3.2 - Backups",
                    // categoryCount 3 with topicCount -1 gives "3 - Backups", and categoryCount -1
                    // leaves the plain name whatever topicCount is.
                    if (categoryCount != -1)
                    {
                        if (topicCount != -1)
                        {
                            name = $"{categoryCount}.{topicCount} - {topic.Name}";
                        }
                        else
                        {
                            name = $"{categoryCount} - {topic.Name}";
                        }
                    }
                    OfficeWordAPIUtil.AddParagraphStyle(doc, name, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                // The caller's formatter and verifier apply only to the main topic. The follow-ups
                // below are displayed without them.
                table = DisplayCLTopicsReportModernization(doc, topic, cellFormatter, rowVerifier);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                // Which follow-ups are shown depends on the topic style. For multiple choice it is
                // the selected choice's list. For free form it depends on whether the response is
                // blank. For a checklist it depends on Checked.
                if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
                {
                    if (topic.Choices != null)
                    {
                        // Choices are searched in order for the one whose Label exactly equals the
                        // response text. The comparison is case-sensitive, and a response that
                        // matches no label shows no follow-ups.
                        foreach (Choice choice in topic.Choices)
                        {
                            if (topic.Response == choice.Label)
                            {
                                if (choice.FollowUpTopics != null)
                                {
                                    int localCount = 1;
                                    // Each follow-up gets a bold "Follow-up: <parent name>"
                                    // caption, its own Heading 2, and then its tables, in that
                                    // order.
                                    foreach (Topic ftopic in choice.FollowUpTopics)
                                    {
                                        bool localNoneEmpty = true;
                                        // Excluded ids are skipped at this level and are passed
                                        // down to the nested check. A topic excluded here is
                                        // therefore also excluded one level deeper.
                                        if (exceptFollowupTopicIds != null)
                                        {
                                            if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                            {
                                                continue;
                                            }
                                        }
                                        // The caption text comes from the localized resource
                                        // "S47", falling back to "Follow-up". With a parent named
                                        // "Backups" it reads "Follow-up: Backups".
                                        string followup_name = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                                        if (!string.IsNullOrEmpty(topic.Name))
                                        {
                                            OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                                        }
                                        // The heading is written even when the follow-up's name is
                                        // empty, unlike the main topic, whose heading depends on
                                        // IsTopicNameNotEmpty.
                                        OfficeWordAPIUtil.AddParagraphStyle(doc, ftopic.Name, "Heading 2");
                                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                        localCount++;

                                        table = DisplayCLTopicsReportModernization(doc, ftopic);
                                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                        // Only multiple-choice follow-ups get this extra pass,
                                        // which renders the follow-ups of the follow-up's own
                                        // selected choice. That method does not call itself, so
                                        // nesting stops two levels below the main topic.
                                        CLcheckForFollowUpReportModernization(doc, ftopic, exceptFollowupTopicIds);
                                    }
                                }
                                // Stops after the first matching label. If two choices share a
                                // label, only the first one's follow-ups appear here.
                                break;
                            }
                        }
                    }
                }
                else if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
                {
                    int localCount = 1;
                    // A null or empty response selects the blank-response list. Otherwise the
                    // not-blank list below is used, so at most one of the two lists is rendered.
                    if (String.IsNullOrEmpty(topic.Response) && topic.BlankResponseFollowUpTopics != null)
                    {
                        foreach (Topic ftopic in topic.BlankResponseFollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                {
                                    continue;
                                }
                            }
                            string followup_name = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            OfficeWordAPIUtil.AddParagraphStyle(doc, ftopic.Name, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            localCount++;
                            OfficeWordAPIUtil.AddParagraphStyle(doc, topic.Name, "Heading 2");

                            table = DisplayCLTopicsReportModernization(doc, ftopic);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                    // Free-form follow-ups are displayed without a nested follow-up pass.
                    if (!String.IsNullOrEmpty(topic.Response) && topic.NotBlankResponseFollowUpTopics != null)
                    {
                        foreach (Topic ftopic in topic.NotBlankResponseFollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                {
                                    continue;
                                }
                            }
                            string followup_name = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            OfficeWordAPIUtil.AddParagraphStyle(doc, ftopic.Name, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            localCount++;

                            table = DisplayCLTopicsReportModernization(doc, ftopic);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
                else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
                {
                    int localCount = 1;
                    // A checked checklist topic renders its checked list, and an unchecked one
                    // renders its unchecked list. Neither list gets a nested follow-up pass.
                    if (topic.Checked && topic.CheckedFollowUpTopics != null)
                    {
                        foreach (Topic ftopic in topic.CheckedFollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                {
                                    continue;
                                }
                            }
                            string followup_name = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            OfficeWordAPIUtil.AddParagraphStyle(doc, ftopic.Name, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            localCount++;

                            table = DisplayCLTopicsReportModernization(doc, ftopic);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                    if (!topic.Checked && topic.UncheckedFollowUpTopics != null)
                    {
                        foreach (Topic ftopic in topic.UncheckedFollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                {
                                    continue;
                                }
                            }
                            string followup_name =  IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            OfficeWordAPIUtil.AddParagraphStyle(doc, ftopic.Name, "Heading 2");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            localCount++;

                            table = DisplayCLTopicsReportModernization(doc, ftopic);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
                // This is the most recently assigned table, which may belong to a follow-up rather
                // than to the topic passed in.
                return table;
            }
            else
            {
                // The legacy path receives every argument unchanged, including the numbering
                // counters.
                return SurveyResults.OutputSingleCLTopic(doc, topic, cellFormatter, rowVerifier, exceptFollowupTopicIds, categoryCount, topicCount);
            }
        }

        /// <summary>
        /// Writes a bookmark, the instruction lines and the detail tables for one topic, and
        /// returns the response table. A disabled topic adds nothing to doc and returns null.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table DisplayCLTopicsReportModernization(WordDocument doc, Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Independentsoft.Office.Word.Tables.Table table = null;
                if (topic.Enabled)
                {
                    string topicParentId = SurveyResults.GetTopicParentTopicId(topic);
                    // The bookmark key joins the id, category id, parent topic id, tags and name.
                    // The same topic id reused under different parents or categories therefore
                    // still gets distinct bookmarks.
                    string bookmarkId = SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + topicParentId + SurveyResults.GetTagsAsString(topic) + topic.Name);
                    // Two cases replace the composite key. Network-share topics are keyed on
                    // category, name and instructions. Validation-table topics are keyed on the id
                    // with its prefix removed.
                    if (SurveyResults.IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
                    {
                        bookmarkId = SurveyResults.GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                    }
                    else if (topic.Id.StartsWith("CL_PD_VALIDATION_TABLE_"))
                    {
                        // Example: an id of "CL_PD_VALIDATION_TABLE_abc" is keyed as "abc".
                        // Replace removes every occurrence of the prefix, not only the leading
                        // one.
                        string validationTableIdFromGuid = topic.Id.Replace("CL_PD_VALIDATION_TABLE_", "");
                        bookmarkId = SurveyResults.GetBookmarkId(validationTableIdFromGuid);
                    }

                    // Unnamed topics get no bookmark, matching the rule that they also get no
                    // heading.
                    if (SurveyResults.IsTopicNameNotEmpty(topic))
                    {
                        OfficeWordAPIUtil.AddBookmark(bookmarkId, doc, null, null);
                    }
                    if (!string.IsNullOrEmpty(topic.Instructions))
                    {
                        // Splitting on both '\n' and '\r' with RemoveEmptyEntries turns
                        // "a\r\n\r\nb" into two paragraphs, "a" and "b". Blank lines in the
                        // instructions are dropped.
                        string[] array = topic.Instructions.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                        string[] array2 = array;
                        foreach (string textVal in array2)
                        {
                            Paragraph cellPara = OfficeWordAPIUtil.CreateParagraph(textVal, HorizontalAlignmentType.Both, false, false, false);
                            doc.Body.Add(cellPara);
                        }
                    }
                    // One spacer separates the instructions from the tables. No spacer is added
                    // when there are no instructions.
                    if (!string.IsNullOrEmpty(topic.Instructions)) OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The detail tables are added to doc inside this call. Only the response table
                    // is passed back.
                    table = CLTopicDetailsReportModernization(doc, topic, cellFormatter, rowVerifier);

                }
                return table;
            }
            else
            {
                return SurveyResults.DisplayCLTopics(doc, topic, cellFormatter, rowVerifier);
            }
        }


        /// <summary>
        /// Adds the topic's tables to doc and returns the response-and-exhibits table. That table
        /// is returned even when it had no content and was therefore not added to the document.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table CLTopicDetailsReportModernization(WordDocument doc, Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                bool noneEmpty = true;
                string result = "";
                //Response + Exhibit Table
                Independentsoft.Office.Word.Tables.Table responseToExhibitsTable = CLTopicGetResponseToExhibitsTableReportModernization(topic, cellFormatter);

                //Inform Table at the TOP
                if (topic.Style == SurveyHelper.TopicStyle.Table)
                {
                    // The table built here is added before the response table, so for Table-style
                    // topics it appears first. The two trailing arguments are a fresh true and an
                    // empty string, not a result from earlier work.
                    Independentsoft.Office.Word.Tables.Table informTable = CLTopicGetInformTableReportModernization(topic, noneEmpty, result, cellFormatter, rowVerifier);
                    doc.Body.Add(informTable);

                    // The spacer goes in only when a response table will follow, so a Table-style
                    // topic with nothing else leaves no blank line after its table.
                    if (responseToExhibitsTable != null)
                    {
                        if (responseToExhibitsTable.Content.Count > 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc); //add an empty space for design
                        }
                    }
                }

                //Response + Exhibit Table
                if (responseToExhibitsTable != null)
                {
                    // The response table is added only when it has content, which prevents an
                    // empty table appearing in the document.
                    if (responseToExhibitsTable.Content.Count > 0)
                    {
                        doc.Body.Add(responseToExhibitsTable);
                    }
                }

                // Callers get this table even when it was not added to doc, so they should check
                // Content before relying on it being in the document.
                return responseToExhibitsTable;
            }
            else
            {
                return SurveyResults.CLTopicDetails(doc, topic, cellFormatter, rowVerifier);
            }
        }


        //Response + Exhibit Table
        public static Independentsoft.Office.Word.Tables.Table CLTopicGetResponseToExhibitsTableReportModernization(Topic topic, Func<Topic, List<Paragraph>> cellFormatter = null)
        {
            // Builds, without adding anything to a document, a single-column table with up to five
            // kinds of rows. They are the response, respondent, additional notes, attached images
            // and attachment list rows, each present only when its data exists.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The header cell text of each row comes from a localized resource, with the
                // English default as the fallback.
                Independentsoft.Office.Word.Tables.Table table = BasicTableReportModernization("cyber insurance survey", -1, -1);
                int[] widths = { 100 };
                bool modified = true;
                Row row = new Row();
                // The response cell is always built, but it is added to the table only under the
                // style check further down.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(SurveyResults.categoryResx, "S3", "Response"), HorizontalAlignmentType.Both, true, false, false, widths[0], "");
            
                // Response
                if (cellFormatter == null)
                {
                    // Without a formatter, an empty response shows a red "No response provided."
                    // line. Topic ids listed in topicIdsSkipEmptyCheck bypass that warning and go
                    // to the line-splitting branch instead.
                    if (String.IsNullOrEmpty(topic.Response) && !CyberInsuranceUtil.topicIdsSkipEmptyCheck.Contains(topic.Id))
                    {
                        Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(SurveyResults.categoryResx, "S58", "No response provided."), HorizontalAlignmentType.Both, false, true, false);
                        OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "red");
                        cell.Add(paragraph);
                    }
                    else
                    {
                        // Each non-empty line of the response becomes its own paragraph. Blank
                        // lines are dropped, as with the instructions.
                        string[] source7 = topic.Response.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string textVal in source7)
                        {
                            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(textVal, HorizontalAlignmentType.Both, false, false, false);
                            cell.Add(paragraph);
                        }

                        // The white and black row colors are applied only to a real response. The
                        // red warning line keeps its own color.
                        OfficeWordAPIUtil.SetRowColor(row, "white", "black");
                    }
                }
                else
                {
                    // A supplied formatter fully replaces the default rendering. Its paragraphs
                    // are added in the order it returns them, and no empty-response warning is
                    // produced.
                    List<Paragraph> formattedRows = cellFormatter(topic);
                    foreach (var formattedRow in formattedRows)
                    {
                        cell.Add(formattedRow);
                    }
                }

                // All four borders are set on every cell this method builds.
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single);

                // For Table-style topics the response row is left out unless a formatter was
                // given. The respondent, notes and attachment rows below are still added.
                if (topic.Style != SurveyHelper.TopicStyle.Table || cellFormatter != null)
                {
                    row.Add(cell);
                    AddRowToTableReportModernization(table, row, 0, "cyber insurance survey", -1, -1, false, -1, "");
                }

                // Respondant Name
                if (!String.IsNullOrEmpty(topic.Respondent))
                {
                    // The respondent row holds the label, the name, and an empty paragraph as
                    // trailing space inside the cell.
                    Row informTableRow2 = new Row();
                    Cell informTableRow2Rc0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(SurveyResults.categoryResx, "S4", "Responded by"), HorizontalAlignmentType.Both, true, false, false, widths[0], "");
                    Paragraph cellPara2 = OfficeWordAPIUtil.CreateParagraph(topic.Respondent, HorizontalAlignmentType.Both, false, false, false);
                    informTableRow2Rc0.Add(cellPara2);
                    Paragraph cellPara3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Both, false, false, false);
                    informTableRow2Rc0.Add(cellPara3);

                    informTableRow2Rc0.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    informTableRow2Rc0.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    informTableRow2Rc0.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    informTableRow2Rc0.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    informTableRow2.Add(informTableRow2Rc0);
                    AddRowToTableReportModernization(table, informTableRow2, 0, "cyber insurance survey", -1, -1, false, -1, "");

                    // The row color is set after the row has been handed to the table helper, so
                    // it relies on the table holding this same row object.
                    OfficeWordAPIUtil.SetRowColor(informTableRow2, "white", "black");
                }

                // note
                if (!String.IsNullOrEmpty(topic.Note))
                {
                    // The notes header cell is set to span two grid columns.
                    Row informTableRow3 = new Row();
                    Cell informTableRow3Rc0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(SurveyResults.categoryResx, "S46", "Additional Notes"), HorizontalAlignmentType.Both, true, false, false, widths[0], "");
                    informTableRow3Rc0.GridSpan = 2;
                    informTableRow3.Add(informTableRow3Rc0);

                    // The note is split line by line like the response, so blank lines in it are
                    // dropped.
                    string[] score = topic.Note.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string textVal in score)
                    {
                        Paragraph cellPara = OfficeWordAPIUtil.CreateParagraph(textVal, HorizontalAlignmentType.Both, false, false, false);
                        informTableRow3Rc0.Add(cellPara);
                    }

                    // An empty centred paragraph closes the notes cell to give it bottom padding.
                    Paragraph cellPara4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    informTableRow3Rc0.Add(cellPara4);

                    informTableRow3Rc0.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    informTableRow3Rc0.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    informTableRow3Rc0.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    informTableRow3Rc0.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    AddRowToTableReportModernization(table, informTableRow3, 0, "cyber insurance survey", -1, -1, false, -1, "");
                    OfficeWordAPIUtil.SetRowColor(informTableRow3, "white", "black");
                }

                // Topic.Attachments is read directly here, so this method expects the collection
                // to exist even when it is empty.
                if (topic.Attachments.Count > 0)
                {
                    // The images row appears only when HasAttachedImages finds images. Attachments
                    // that are not images still appear in the list row that follows.
                    if (SurveyResults.HasAttachedImages(topic))
                    {
                        Row informTable5RC = new Row();
                        Cell informTable5RCI = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(SurveyResults.categoryResx, "S55", "Attached Images"), HorizontalAlignmentType.Both, true, false, false, widths[0], "");
                        informTable5RCI.GridSpan = 2;

                        // The attachments paragraph sits between two empty centred paragraphs,
                        // which pad it above and below within the cell.
                        Paragraph c = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        informTable5RCI.Add(c);
                
                        informTable5RC.Add(informTable5RCI);
                        informTable5RCI.Add(SurveyResults.CLGetAttachmentsPara(topic)); //attachments

                        Paragraph c2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        informTable5RCI.Add(c2);

                        
                        informTable5RCI.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                        informTable5RCI.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                        informTable5RCI.TopBorder = new TopBorder(StandardBorderStyle.Single);
                        informTable5RCI.RightBorder = new RightBorder(StandardBorderStyle.Single);
                        AddRowToTableReportModernization(table, informTable5RC, 0, "cyber insurance survey", -1, -1, false, -1, "");
                        OfficeWordAPIUtil.SetRowColor(informTable5RC, "white", "black");
                    }

                }

                //Attachement DO NOT Show Images
                if (topic.Attachments.Count > 0)
                {
                    // Every attachment, image or not, is listed here by name, so an image appears
                    // both in the images row and in this list.
                    Row informTableATTRow = new Row();
                    Cell informTableATTRowRc0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(SurveyResults.categoryResx, "S68", "Attachments"), HorizontalAlignmentType.Both, true, false, false, widths[0], "");
                    informTableATTRowRc0.GridSpan = 2;

                    Paragraph cellParaATT = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    informTableATTRow.Add(informTableATTRowRc0);

                    List<string> informTableRow4FileNames = new List<string>();

                    // Display names are collected first and turned into numbered paragraphs in a
                    // second loop.
                    foreach (Attachment attachment in topic.Attachments)
                    {
                        // The file name part of FilePath is preferred. For example, a path ending
                        // in "report.pdf" shows as "report.pdf". The attachment's Name is used
                        // when FilePath yields no file name.
                        string displayName = System.IO.Path.GetFileName(attachment.FilePath);
                        if (String.IsNullOrEmpty(displayName))
                        {
                            displayName = attachment.Name;
                        }
                        // An Id that begins with "https", in any letter case, replaces the
                        // file-name label with the attachment Name followed by a bracketed suffix
                        // that includes the Id.
                        if (!String.IsNullOrWhiteSpace(attachment.Id) && attachment.Id.ToLower().StartsWith("https"))
                        {
                            displayName = String.Format("{0} (IT Glue - {1})", attachment.Name, attachment.Id);
                        }
                        informTableRow4FileNames.Add(displayName);
                    }
                    
                    foreach (string text in informTableRow4FileNames)
                    {
                        // Each name is a list item at level 0 of numbering definition 1, so the
                        // names show as one list rather than loose lines.
                        Independentsoft.Office.Word.Numbering.NumberingReference numbering = new Independentsoft.Office.Word.Numbering.NumberingReference();
                        string infoId = "";
                        numbering.NumberingLevelID = 0;
                        numbering.NumberingID = 1;
                        Paragraph cellPara3 = null;
                        if (String.IsNullOrEmpty(infoId))
                            cellPara3 = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Both, false, true, false);
                        // Zero spacing after each item keeps the list lines tight inside the cell.
                        cellPara3.Spacing = new Independentsoft.Office.Word.Spacing { After = 0 };
                        cellPara3.NumberingReference = numbering;
                        informTableATTRowRc0.Add(cellPara3);
                    }
                    
                    
                    // The empty paragraph created before the loop is added last, so it pads the
                    // cell below the list.
                    informTableATTRowRc0.Add(cellParaATT);
                    informTableATTRowRc0.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                    informTableATTRowRc0.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    informTableATTRowRc0.TopBorder = new TopBorder(StandardBorderStyle.Single);
                    informTableATTRowRc0.RightBorder = new RightBorder(StandardBorderStyle.Single);
                    AddRowToTableReportModernization(table, informTableATTRow, 0, "cyber insurance survey", -1, -1, false, -1, "");
                    OfficeWordAPIUtil.SetRowColor(informTableATTRow, "white", "black");

                }


                // The table may have no rows at all, for example a Table-style topic without a
                // formatter, respondent, note or attachments.
                return table;
            }
            else
            {
                return SurveyResults.CLTopicGetResponseToExhibitsTable(topic, cellFormatter);
            }
        }

        /// <summary>
        /// Renders the follow-ups of the choice that matches the topic's response, each with a
        /// caption, heading and tables. It is called from OutputSingleCLTopicReportModernization
        /// for each multiple-choice follow-up.
        /// </summary>
        public static void CLcheckForFollowUpReportModernization(WordDocument doc, Topic topic, List<string> exceptFollowupTopicIds = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // topic.Choices is enumerated without a null check, so this method expects a topic
                // that has a Choices list.
                string response = topic.Response;
                foreach (Choice choice in topic.Choices)
                {
                    // Unlike the caller's loop, this one does not stop at the first match. Every
                    // choice whose label equals the response and that has follow-ups is rendered.
                    if (response == choice.Label && choice.FollowUpTopics.Count > 0)
                    {
                        foreach (Topic ftopic in choice.FollowUpTopics)
                        {
                            if (exceptFollowupTopicIds != null)
                            {
                                if (exceptFollowupTopicIds.Contains(ftopic.Id))
                                {
                                    continue;
                                }
                            }
                            // The caption names this method's topic, which is the caller's
                            // follow-up, as the parent.
                            string followup_name = IL8NHelper._getstring(SurveyResults.categoryResx, "S47", "Follow-up") + ": " + topic.Name;
                            if (!string.IsNullOrEmpty(topic.Name))
                            {
                                OfficeWordAPIUtil.AddParagraph(doc, followup_name, HorizontalAlignmentType.Both, true, true, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }
                            string name = ftopic.Name;
                            // The heading depends on IsTopicNameNotEmpty here, so unnamed nested
                            // follow-ups get no heading, unlike first-level follow-ups.
                            if (SurveyResults.IsTopicNameNotEmpty(ftopic))
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(doc, name, "Heading 2");
                                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            }

                            // The returned table is discarded and this call does not check for
                            // further follow-ups, so rendering stops at this depth.
                            DisplayCLTopicsReportModernization(doc, ftopic);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
            }
            else
            {
                SurveyResults.CLcheckForFollowUp(doc, topic, exceptFollowupTopicIds);
            }
        }
    }
}
