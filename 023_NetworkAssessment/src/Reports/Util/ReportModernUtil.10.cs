/*
 * Writes one survey topic into a Word document: a bookmark, the recommendation text, the
 * instructions, then either a data table or a single bordered response box, followed by the
 * respondent, notes and attachments. DisplayGDPRTopicsReportModernization is the entry point. It
 * calls OutputTopicRecommendationToDisplayGDPRTopicsReportModernization and then
 * GDPRTopicDetailsReportModernization, and both branches of that method end in
 * GDPRTopicDetailsAddRespondentsNotesAttachmentsReportModernization. Every method appends to
 * doc.Body as it goes, so the order of the calls is the order of the content in the document. The
 * last method builds a modernized table only when OfficeWordAPIUtil.ReportModernizationEnabled is
 * true, and otherwise hands the whole job to SurveyResults.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Writes a whole topic section in a fixed order: bookmark, recommendation, instructions,
        /// details. A topic whose Enabled is false adds nothing to the document.
        /// </summary>
        public static void DisplayGDPRTopicsReportModernization(IReportStyle passedReportStyle, WordDocument doc, Topic topic,
            bool isFollowUpTopic, bool populateResponses, string surveyName)
        {
            if (topic.Enabled)
            {
                string topicParentTopicId = SurveyResults.GetTopicParentTopicId(topic);
                // The bookmark id is built from the concatenation of the topic id, category id,
                // parent topic id, tags and translated name, and GetBookmarkId then turns that
                // string into the id used in the document.
                string topicId = SurveyResults.GetBookmarkId(topic.Id + topic.CategoryId + topicParentTopicId +
                                             SurveyResults.GetTagsAsString(topic) +
                                             SurveyResults.Translations(surveyName, topic.Name));
                // For topics matched by this check, the id is built only from category id, name
                // and instructions, replacing the id computed above.
                if (SurveyResults.IsHipaaNetworkShareIdentificationSurveyShareTopic(topic))
                {
                    topicId = SurveyResults.GetBookmarkId(topic.CategoryId + topic.Name + topic.Instructions);
                }

                // The bookmark is added only when IsTopicNameNotEmpty returns true, so topics
                // without a name can still be rendered but cannot be linked to.
                if (SurveyResults.IsTopicNameNotEmpty(topic))
                {
                    OfficeWordAPIUtil.AddBookmark(topicId, doc, null, null);
                }

                // The recommendation is written before the instructions, so moving this call
                // changes the order of the two blocks in the report.
                OutputTopicRecommendationToDisplayGDPRTopicsReportModernization(doc, topic, isFollowUpTopic);

                if (!String.IsNullOrEmpty(topic.Instructions))
                {
                    // The instructions block is written only when the translated text is
                    // non-empty; otherwise no instruction paragraphs and no trailing spacer are
                    // added.
                    if (!String.IsNullOrEmpty(SurveyResults.Translations(surveyName, SurveyResults.Translations(surveyName, topic.Instructions))))
                    {
                        String instructions = SurveyResults.Translations(surveyName, topic.Instructions);
                        // Splitting on both CR and LF and dropping empty entries means
                        // "a\r\n\r\nb" yields just "a" and "b", so blank lines in the source text
                        // produce no empty paragraphs.
                        String[] output = instructions.Split(
                            new[] { '\n', '\r' },
                            StringSplitOptions.RemoveEmptyEntries);

                        foreach (var outputString in output)
                        {
                            // Follow-up topics pass 576 instead of 288 as the last two arguments,
                            // which doubles those values for nested content.
                            if (isFollowUpTopic)
                            {
                                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, outputString,
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                    false, false, false, 576, 576);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, outputString,
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                                    false, false, false, 288, 288);
                            }
                        }

                        // A single blank paragraph after all instruction lines separates the
                        // instructions from the details that follow.
                        OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "",
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            false, false, false);
                    }
                }

                // The details are rendered for every enabled topic, whether or not it has
                // instructions or a recommendation.
                GDPRTopicDetailsReportModernization(passedReportStyle, doc, topic, isFollowUpTopic, populateResponses, surveyName);
            }
        }

        /// <summary>
        /// Writes the recommendation one paragraph per line, using the same 576/288 split for
        /// follow-up topics as the instructions, and ends with a blank spacer paragraph. An empty
        /// or null recommendation adds nothing at all. The text is written without translation.
        /// </summary>
        public static void OutputTopicRecommendationToDisplayGDPRTopicsReportModernization(WordDocument doc, Topic topic, bool isFollowUpTopic)
        {
            if (!String.IsNullOrEmpty(topic.Recommendation))
            {
                var recommendation = topic.Recommendation;

                String[] output = recommendation.Split(
                    new[] { '\n', '\r' },
                    StringSplitOptions.RemoveEmptyEntries);

                foreach (var outputString in output)
                {
                    if (isFollowUpTopic)
                    {
                        OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, outputString,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            false, false, false, 576, 576);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, outputString,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            false, false, false, 288, 288);
                    }
                }

                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "",
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    false, false, false);
            }
        }

        /// <summary>
        /// Renders the topic body: a Word table when Style is Table, otherwise a one-cell bordered
        /// box holding the response. In both cases the respondent, notes and attachments follow.
        /// When reportTable is true the finished table gets the survey table style.
        /// </summary>
        public static void GDPRTopicDetailsReportModernization(IReportStyle passedReportStyle, WordDocument doc, Topic topic,
            bool isFollowUpTopic, bool populateResponses, string surveyName, bool reportTable = false)
        {
            /******************** START TABLE *********************/
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {
                Table table;
                // The scan system selection worksheet uses the plain basic table; every other
                // survey uses the modernized table type.
                if ((surveyName.Equals(GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET)))
                {
                    table = OfficeWordAPIUtil.BasicTable();
                }
                else
                {
                    table = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                }
                int columnCount = topic.Table.Columns.Count;
                // The rows are taken without blank rows added, and their count normally decides
                // how many rows are rendered.
                var rows = SurveyResults.GetRowsWithoutBlanksAdded(topic.Table);

                int rowCount = rows.Count;
                // When the table is not fully editable and responses are not being filled in, the
                // table is drawn as a form with exactly 5 rows, whatever the stored row count is.
                if (topic.Table.Permissions != SurveyHelper.TablePermissions.FullEdit && !populateResponses)
                {
                    rowCount = 5;
                }

                // Column widths are percentages. Every column gets 100 / columnCount, and the last
                // one takes whatever remains so the total is 100. For 3 columns: 33, then 33, then
                // 100 - 66 = 34.
                var columnWidths = new int[columnCount]; // equal column widths
                var widthLeftOver = 0;

                for (int i = 0; i < columnCount; i++)
                {
                    columnWidths[i] = 100 / columnCount;
                    if (i == columnCount - 1)
                    {
                        columnWidths[i] = 100 - widthLeftOver;
                    }

                    widthLeftOver = widthLeftOver + (100 / columnCount);
                }

                // Wide tables get smaller text: 12 columns use 15 and 11 columns use 17. Every
                // other column count keeps 18.
                var fontsize = 18;
                if (columnCount == 12)
                {
                    fontsize = 15;
                }
                else if (columnCount == 11)
                {
                    fontsize = 17;
                }

                // Six-column tables whose id starts with PD_VALIDATION_TABLE_ give the first
                // column 40 percent and the other five 12 each, which totals 100. This needs a
                // non-empty name as well as the id prefix.
                if (topic != null)
                {
                    if (!string.IsNullOrEmpty(topic.Name))
                    {
                        if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                        {
                            if (columnCount == 6)
                            {
                                columnWidths = new[] { 40, 12, 12, 12, 12, 12, };
                            }
                        }
                    }
                }

                if (topic != null)
                {
                    if (!string.IsNullOrEmpty(topic.Name))
                    {
                        // Five-column tables whose id starts with USERIDENTIFICATION use the fixed
                        // split 20, 20, 21, 19, 20, which totals 100.
                        if (topic.Id.StartsWith("USERIDENTIFICATION"))
                        {
                            if (columnCount == 5)
                            {
                                columnWidths = new[] { 20, 20, 21, 19, 20 };
                            }
                        }
                    }
                }

                // Header paragraphs are the translated column headers. The first header is
                // left-aligned and the rest are centred. The worksheet survey forces their size to
                // 12; other surveys use the computed fontsize.
                var cellParagraphHeaders = new Paragraph[columnCount];
                for (int i = 0; i < columnCount; i++)
                {
                    if (i == 0)
                    {
                        cellParagraphHeaders[i] = OfficeWordAPIUtil.CreateParagraph(
                            SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true);
                    }
                    else
                    {
                        cellParagraphHeaders[i] = OfficeWordAPIUtil.CreateParagraph(
                            SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true);
                    }

                    if (surveyName.Equals(GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET))
                    {
                        cellParagraphHeaders[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(cellParagraphHeaders[i], 12);
                    }
                    else
                    {
                        cellParagraphHeaders[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(cellParagraphHeaders[i], fontsize);
                    }
                }

                //check if there are any checkboxes:
                uint checkboxCount = 0;
                // This first pass only counts checkbox cells, because the count later changes the
                // table width and the cell widths.
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                    {
                        // A row with fewer cells than there are columns throws here. The exception
                        // is swallowed so the count can continue over the remaining cells.
                        try
                        {
                            var cellValue = rows[rowIndex].Cells[columnIndex].Value;

                            if (SurveyResults.IsCellACheckbox(cellValue))
                            {
                                checkboxCount++;
                            }
                        }
                        catch (Exception)
                        {
                            //sometimes we don't have the right cell count - anyway, keep iterating.
                        }
                    }
                }

                //if there are checkboxes, put them in a small column (for 2 columns only)
                if (checkboxCount > 0)
                {
                    // A two-column table that contains any checkbox switches to a 10/90 split, so
                    // the checkbox sits in a narrow left column.
                    if (columnCount == 2)
                    {
                        columnWidths = new[] { 10, 90 };
                    }
                }

                // isFirstRow is passed into CreateHeaderRowReportModernization and is false only
                // for the scan system selection worksheet.
                bool isFirstRow = true;
                if (surveyName.Equals(GdprConstants.TITLE_PERSONALDATASCANSYSTEMSELECTIONWORKSHEET))
                {
                    isFirstRow = false;
                }

                CreateHeaderRowReportModernization(cellParagraphHeaders, columnWidths, "", table, isFirstRow, false, OfficeWordAPIUtil.ReportModernizationTableType);
                for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
                {
                    Row row = new Row();
                    for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
                    {
                        // Cells start as a single space, and the stored values are read only when
                        // populateResponses is true.
                        object cellValue = " ";
                        if (populateResponses)
                        {
                            cellValue = rows[rowIndex].Cells[columnIndex].Value;
                        }

                        // For a read-only-permission table drawn as a blank form, checkbox columns
                        // get false, read-only columns keep their stored value, and every other
                        // column is blank. In this case the row is read even though
                        // populateResponses is false.
                        if (!populateResponses && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                        {
                            if (topic.Table.Columns[columnIndex].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                            {
                                cellValue = false;
                            }
                            else if (topic.Table.Columns[columnIndex].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                            {
                                cellValue = rows[rowIndex].Cells[columnIndex].Value;
                            }
                            else
                            {
                                cellValue = " ";
                            }
                        }

                        Cell cell = new Cell();
                        Paragraph cellPara = new Paragraph();
                        Run run = new Run();
                        
                        // A null value is replaced by a space, so the ToString calls below never
                        // see null.
                        if (cellValue == null) cellValue = " ";

                        // A value containing CRLF is turned into a complete cell by
                        // GetGDPRDataPar. Other values become one run in one paragraph, built from
                        // the translated text.
                        if (cellValue.ToString().Contains("\r\n"))
                        {
                            var translatedParagraph = SurveyResults.Translations(surveyName, cellValue.ToString());
                            cell = SurveyResults.GetGDPRDataPar(translatedParagraph);
                        }
                        else
                        {
                            var translatedCell = SurveyResults.Translations(surveyName, cellValue.ToString());
                            run = SurveyResults.GetRunFromObject(translatedCell);

                            cellPara.Add(run);
                            // In these two surveys, specific column indexes are centred: 2 and 5
                            // in the validation worksheet, and 1, 2 and 5 in the scan system
                            // selection worksheet.
                            if (surveyName == "EPHI Validation Worksheet" && (columnIndex == 2 || columnIndex == 5))
                            {
                                cellPara.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                            }
                            if (surveyName == "EPHI Scan System Selection Worksheet" && (columnIndex == 1 || columnIndex == 2 || columnIndex == 5))
                            {
                                cellPara.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                            }
                            cell.Add(cellPara);
                        }

                        table.Alignment = HorizontalAlignmentType.Center;
                        // When checkboxes are present the table is 95 percent wide. Only
                        // two-column tables then set cell widths, giving checkbox cells 10 percent
                        // and size 22 and the other cells 90 percent and size 18. Wider tables
                        // with checkboxes set neither a cell width nor a font size here.
                        if (checkboxCount > 0)
                        {
                            table.Width = new Width(TableWidthUnit.Percentage, 95);
                            if (columnCount == 2)
                            {
                                if (SurveyResults.IsCellACheckbox(cellValue))
                                {
                                    cellPara.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                                    cell.Width = new Width(TableWidthUnit.Percentage, 10);
                                    cellPara = OfficeWordAPIUtil.ChangeParagraphFontSize(cellPara, 22);
                                }
                                else
                                {
                                    cell.Width = new Width(TableWidthUnit.Percentage, 90);
                                    cellPara = OfficeWordAPIUtil.ChangeParagraphFontSize(cellPara, 18);
                                }
                            }
                        }
                        else
                        {
                            // Without checkboxes, each cell gets its percentage width from
                            // columnWidths, which may be the equal split or one of the fixed
                            // overrides above.
                            cell.Width = new Width(TableWidthUnit.Percentage, columnWidths[columnIndex]);
                            cellPara = OfficeWordAPIUtil.ChangeParagraphFontSize(cellPara, fontsize);
                        }

                        row.Add(cell);

                    }
                    // Each finished row is appended in order, after the header row created before
                    // the loop.
                    AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }

                // When there are no rows at all, only the header would appear, so a placeholder
                // row is added at the current fontsize.
                if (rowCount == 0)
                {
                    GDPRAddRowToTableNoEntriesReportModernization(table, fontsize);
                }

                if (reportTable) table = OfficeWordAPIUtil.ApplyTableStyleToSurveyTable(table);

                // The table is added to the body before the respondent, notes and attachments,
                // which therefore always come after it.
                doc.Body.Add(table);

                GDPRTopicDetailsAddRespondentsNotesAttachmentsReportModernization(doc, topic);
            }
            /******************** END TABLE *********************/
            /******************** START FREETEXT *********************/
            else
            {
                // 95 / 95 is integer division and equals 1, so the factor is 1.0 and every width
                // below is used unchanged. For example, 634 / 1.0 rounds to 634.
                const double WIDTH_PERCENTAGE_ADJ_FACTOR = 95 / 95;
                Table table = OfficeWordAPIUtil.BasicTable();
                // When responses are not being populated, the box shows a single space, so the
                // result is an empty form field.
                string response = populateResponses? topic.Response : " ";

                var translatedResponse = SurveyResults.Translations(surveyName, response);
                Cell cell = OfficeWordAPIUtil.CreateCell(translatedResponse,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 100);
                // A double border on all four sides marks the response box as a single framed
                // field.
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Double);
                cell.RightBorder = new RightBorder(StandardBorderStyle.Double);
                cell.TopBorder = new TopBorder(StandardBorderStyle.Double);
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
                Row row = new Row();
                row.Add(cell);
                OfficeWordAPIUtil.AddRowToTable(table, row);
                
                table.Alignment = HorizontalAlignmentType.Left;
                Width sumWidth = new Width();
                // Follow-up topics are indented 634 points and are 93 percent wide, or 95 in
                // landscape. Other topics are indented 346 points and are 96 percent wide, or 97
                // in landscape.
                if (isFollowUpTopic)
                {
                    sumWidth = new Width(TableWidthUnit.Points, (int)Math.Round(634 / WIDTH_PERCENTAGE_ADJ_FACTOR));
                    table.Width = new Width(TableWidthUnit.Percentage, (int)Math.Round(93 * WIDTH_PERCENTAGE_ADJ_FACTOR));

                    if (passedReportStyle.IsLandscape)
                    {
                        table.Width = new Width(TableWidthUnit.Percentage, (int)Math.Round(95 * WIDTH_PERCENTAGE_ADJ_FACTOR));
                    }
                }
                else
                {
                    sumWidth = new Width(TableWidthUnit.Points, (int)Math.Round(346 / WIDTH_PERCENTAGE_ADJ_FACTOR));
                    table.Width = new Width(TableWidthUnit.Percentage, (int)Math.Round(96 * WIDTH_PERCENTAGE_ADJ_FACTOR));

                    if (passedReportStyle.IsLandscape)
                    {
                        table.Width = new Width(TableWidthUnit.Percentage, (int)Math.Round(97 * WIDTH_PERCENTAGE_ADJ_FACTOR));
                    }
                }
                   
                table.Indent = sumWidth;
                doc.Body.Add(table);

                
                // The mitigation check receives the untranslated response, so it compares against
                // the stored label, not the displayed text.
                AddMitigatedFollowupEmptyTextToGDPRTopicDetailsReportModernization(ref doc, response, topic);
                
                GDPRTopicDetailsAddRespondentsNotesAttachmentsReportModernization(doc, topic);
            }
            /******************** END FREETEXT *********************/
        }

        /// <summary>
        /// Acts only when the response equals this exact label text. It then looks for the choice
        /// with the same label and checks that choice's follow-up topics. The first follow-up topic
        /// with an empty response stops both loops and triggers a localized warning after one empty
        /// paragraph. Any other response adds nothing.
        /// </summary>
        private static void AddMitigatedFollowupEmptyTextToGDPRTopicDetailsReportModernization(ref WordDocument doc, string _sResponse, Topic topic)
        {
            if (_sResponse == "Mitigated through Compensating Control")
            {
                bool bIssue = false;
                foreach (Choice C in topic.Choices)
                {
                    if (_sResponse == C.Label)
                    {
                        if (C.FollowUpTopics.Count > 0)
                        {
                            foreach (Topic T in C.FollowUpTopics)
                            {
                                if (string.IsNullOrEmpty(T.Response))
                                {
                                    bIssue = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (bIssue)
                    {
                        break;
                    }
                }

                if (bIssue == true)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The warning text is looked up under key S70 in the category resources, and
                    // the English sentence given here is the fallback. It uses size 10 and the
                    // same 288 values as the non-follow-up paragraphs.
                    OfficeWordAPIUtil.AddParagraph(10, "", "FFFFFF", doc, IL8NHelper._getstring(SurveyResults.categoryResx, "S70", "The issue's mitigation or compensating control for this issue's entry is not documented."),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 288, 288);
                }
            }
        }

        /// <summary>
        /// Appends up to three optional blocks in a fixed order: respondent, notes and attachments.
        /// Each block starts with a blank size-8 spacer paragraph. A block is written only when its
        /// data is present, so a topic with none of them adds nothing here.
        /// </summary>
        public static void GDPRTopicDetailsAddRespondentsNotesAttachmentsReportModernization(WordDocument doc, Topic topic)
        {
            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

            if (!String.IsNullOrEmpty(topic.Respondent))
            {
                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

                Paragraph respondedBy = new Paragraph();
                // The respondent line is a plain "Responded By: " run followed by the name, at
                // size 16 on white shading.
                Run run = new Run("Responded By: ");
                run.Italic = false.ToExtendedBoolean();
                Run runSecond = new Run(topic.Respondent);
                respondedBy.Add(run);
                respondedBy.Add(runSecond);
                respondedBy = OfficeWordAPIUtil.ChangeParagraphFontSize(respondedBy, 16);
                respondedBy = OfficeWordAPIUtil.ChangeParagraphShadingColor(respondedBy, "FFFFFF");
                doc.Body.Add(respondedBy);
            }

            if (!String.IsNullOrEmpty(topic.Note))
            {
                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                // The notes block is an underlined size-16 "Additional Notes" heading, a spacer,
                // and then the note text in a single size-14 paragraph.
                Paragraph note = new Paragraph();
                Run run1 = new Run("Additional Notes");
                run1.Italic = false.ToExtendedBoolean();
                run1.Underline = new Underline(UnderlinePattern.Single);

                note.Add(run1);
                note = OfficeWordAPIUtil.ChangeParagraphFontSize(note, 16);
                note = OfficeWordAPIUtil.ChangeParagraphShadingColor(note, "FFFFFF");
                doc.Body.Add(note);

                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                Paragraph note1 = new Paragraph();
                Run run = new Run(topic.Note);
                note1.Add(run);
                note1 = OfficeWordAPIUtil.ChangeParagraphFontSize(note1, 14);
                note1 = OfficeWordAPIUtil.ChangeParagraphShadingColor(note1, "FFFFFF");
                doc.Body.Add(note1);
            }

            if (topic.Attachments.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(8, "", "FFFFFF", doc, "", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                Paragraph attachments = new Paragraph();
                Run run1 = new Run("Attachments");
                run1.Italic = false.ToExtendedBoolean();
                run1.Underline = new Underline(UnderlinePattern.Single);

                attachments.Add(run1);
                attachments = OfficeWordAPIUtil.ChangeParagraphFontSize(attachments, 16);
                attachments = OfficeWordAPIUtil.ChangeParagraphShadingColor(attachments, "FFFFFF");
                doc.Body.Add(attachments);

                // The display name is the file name part of FilePath, for example "scan.pdf" from
                // a full path. When that is empty, the attachment's Name is used. When Id starts
                // with "https" in any case, the label becomes the Name with the Id in brackets,
                // replacing the file name.
                List<string> AttachmentNames = new List<string>();
                foreach (Attachment a in topic.Attachments)
                {
                    var attachmentName = Path.GetFileName(a.FilePath);
                    if (string.IsNullOrEmpty(attachmentName))
                    {
                        attachmentName = a.Name;
                    }
                    if (!string.IsNullOrWhiteSpace(a.Id) && a.Id.ToLower().StartsWith("https"))
                    {
                        attachmentName = string.Format("{0} (IT Glue - {1})", a.Name, a.Id);
                    }
                    AttachmentNames.Add(attachmentName);
                }
                // Each attachment is written as its own size-14 paragraph, prefixed with a hyphen,
                // in the order of topic.Attachments.
                foreach (var name in AttachmentNames)
                {
                    Paragraph attachmentsList = new Paragraph();
                    Run runAttachment = new Run("-" + name);
                    attachmentsList.Add(runAttachment);
                    attachmentsList = OfficeWordAPIUtil.ChangeParagraphFontSize(attachmentsList, 14);
                    attachmentsList = OfficeWordAPIUtil.ChangeParagraphShadingColor(attachmentsList, "FFFFFF");
                    doc.Body.Add(attachmentsList);
                }
                // The image paragraph is added after the attachment list, and only when the topic
                // has at least one attachment.
                SurveyResults.GetOneImageParagraph(topic, doc);
            }
        }

        /// <summary>
        /// With modernization enabled, a table is built only for Table-style topics, using
        /// formStyleIssueDetails set to true and an empty point of contact. A non-null table is
        /// added to the body and returned, while other topic styles return null. With modernization
        /// disabled, the call is passed through to the SurveyResults version with the same
        /// arguments.
        /// </summary>
        public static Table NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(
            WordDocument doc,
            Topic topic, 
            Func<Topic, List<Paragraph>> cellFormatter = null,
            Func<Topic, bool, string, List<Run>> rowVerifier = null,
            List<string> mitigatedIfUncheckedItems = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                bool formStyleIssueDetails = true;
                string pointOfContactForRemediation = "";
                Table table = null;
                if (topic.Style == SurveyHelper.TopicStyle.Table)
                {
                    table = NistTopicGetInformTableRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(topic, formStyleIssueDetails, pointOfContactForRemediation,
                        cellFormatter,
                        rowVerifier,
                        mitigatedIfUncheckedItems );

                    if (table != null)
                    {
                        doc.Body.Add(table);
                    }
                }

                return table;
            }
            return SurveyResults.NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(doc, topic, cellFormatter, rowVerifier, mitigatedIfUncheckedItems);
        }
    }
}
