using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NLog;
using NLog.Time;
using NLog.Layouts;
using NetworkAssessment.IL8N;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        public static void GDPRTopicDetails(WordDocument doc, Topic topic, bool isFollowUpTopic, bool populateResponses, string surveyName, bool reportTable = false)
        {
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {
                var newtable = OfficeWordAPIUtil.BasicTable();
                var qColumns = topic.Table.Columns.Count;
                var dataRows = GetRowsWithoutBlanksAdded(topic.Table);
                var dataRowLen = dataRows.Count;
                // With responses withheld, a table that lets users add rows is printed as a blank
                // form of exactly five rows, however many rows were stored.
                if (topic.Table.Permissions != SurveyHelper.TablePermissions.None && !populateResponses)
                {
                    dataRowLen = 5;
                }

                var columnWidths = new int[qColumns];
                var columnValue = 0;
                var fontSize = 18;
                // Wider tables get a smaller font so that 11- and 12-column tables still fit
                // across the page.
                if (qColumns == 12)
                {
                    fontSize = 15;
                }
                else if (qColumns == 11)
                {
                    fontSize = 17;
                }
                // Every column gets the integer share and the last one takes the remainder, so the
                // widths always add up to 100 percent. For 7 columns that gives six columns of 14
                // and a last column of 100 - 84 = 16.
                for (int i = 0; i < qColumns; i++)
                {
                    columnWidths[i] = 100 / qColumns;
                    if (i == qColumns - 1)
                    {
                        columnWidths[i] = 100 - columnValue;
                    }
                    columnValue += 100 / qColumns;
                }

                if (topic != null)
                {
                    if (!string.IsNullOrEmpty(topic.Name))
                    {
                        if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                        {
                            if (qColumns == 6)
                            {
                                // Six-column validation tables widen the first, descriptive column
                                // to 40 and split the rest evenly; the values still sum to 100.
                                columnWidths = new int[] { 40, 12, 12, 12, 12, 12 };
                            }
                        }
                    }
                }

                Independentsoft.Office.Word.Paragraph[] headings = new Independentsoft.Office.Word.Paragraph[qColumns];
                for (var i = 0; i < qColumns; i++)
                {
                    if (i == 0)
                    {
                        headings[i] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[i].Header, true), HorizontalAlignmentType.Left, true, false, false);
                    }
                    else
                    {
                        headings[i] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[i].Header, true), HorizontalAlignmentType.Center, true, false, false);
                    }
                    headings[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(headings[i], fontSize);
                }
                var numValuesCheckbox = 0;
                for (int r = 0; r < dataRowLen; r++)
                {
                    var columnIndex = 0;
                    while (columnIndex < qColumns)
                    {
                        // When the row count was forced to five, fewer filtered rows may exist
                        // than are indexed here. The catch absorbs those out-of-range reads and
                        // any row with fewer cells than columns, so such a row simply adds no
                        // checkbox count.
                        try
                        {
                            {
                                var textCell = dataRows[r].Cells[columnIndex].Value;
                                if (IsCellACheckbox(textCell))
                                {
                                    numValuesCheckbox++;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        columnIndex++;
                    }
                }

                // A single checkbox anywhere switches a two-column table to a narrow 10 percent
                // tick column and a 90 percent text column. This replaces the even 50/50 split.
                if (numValuesCheckbox > 0)
                {
                    if (qColumns == 2)
                    {
                        columnWidths = new int[] { 10, 90 };
                    }
                }

                OfficeWordAPIUtil.CreateHeaderRowSmaller(headings, columnWidths, "", newtable);
                for (int r = 0; r < dataRowLen; r++)
                {
                    var tr = new Independentsoft.Office.Word.Tables.Row();

                    for (var c = 0; c < qColumns; c++)
                    {
                        // The cell stays blank unless responses are populated or one of the rules
                        // below fills it in.
                        Object cellValue = " ";
                        if (populateResponses)
                        {
                            cellValue = dataRows[r].Cells[c].Value;
                        }
                        // A blank form for a fixed table still needs its structure. Checkbox
                        // columns print as unchecked, read-only columns keep their preset text,
                        // and every other column is left empty.
                        if (!populateResponses && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                        {
                            if (topic.Table.Columns[c].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                            {
                                cellValue = false;
                            }
                            else if (topic.Table.Columns[c].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                            {
                                cellValue = dataRows[r].Cells[c].Value;
                            }
                            else
                            {
                                cellValue = " ";
                            }
                        }
                        Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();

                        Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                        Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
                        // Null values become a single space so that ToString and translation below
                        // never receive null.
                        if (cellValue == null)
                        {
                            cellValue = " ";
                        }
                        // Values with Windows line breaks are handed whole to GetGDPRDataPar,
                        // which builds the entire cell. The single-run path below applies only to
                        // one-line values.
                        if (cellValue.ToString().Contains("\r\n"))
                        {
                            string trans = Translations(surveyName, cellValue.ToString(), true);
                            cell = GetGDPRDataPar(trans);
                        }
                        else
                        {
                            string trans = Translations(surveyName, cellValue.ToString(), true);
                            run = GetRunFromObject(trans);
                            paragraph.Add(run);
                            cell.Add(paragraph);
                        }
                        newtable.Alignment = HorizontalAlignmentType.Center;
                        // Once any checkbox was counted, the table is fixed at 95 percent width.
                        // Per-cell widths are then set only for two-column tables; other column
                        // counts keep the header row's widths.
                        if (numValuesCheckbox > 0)
                        {
                            newtable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 95);
                            if (qColumns == 2)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    paragraph.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                                    cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 10);
                                    paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                }
                                else
                                {
                                    cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 90);
                                    paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                }
                            }
                        }
                        else
                        {
                            cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, columnWidths[c]);
                            paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, fontSize);
                        }
                        OfficeWordAPIUtil.CellAlignment(cell,"");
                        cell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
                        cell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
                        cell.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
                        cell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                        tr.Add(cell);

                    }

                    OfficeWordAPIUtil.AddRowToTable(newtable, tr);
                }
                // A table with no data rows still gets one placeholder row, so the header never
                // stands alone.
                if (dataRowLen == 0)
                {
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(newtable, fontSize);
                }

                // The report table style is applied only on request, after all rows exist, because
                // it replaces the table reference.
                if(reportTable) newtable = OfficeWordAPIUtil.ApplyTableStyleToSurveyTable(newtable);

                doc.Body.Add(newtable);
                // Respondent, notes and attachments follow the table in both branches, so they
                // always come after the answer.
                GDPRTopicDetailsAddRespondentsNotesAttachments(doc, topic);
            }
            else
            {
                var responseTable = OfficeWordAPIUtil.BasicTable();
                // A blank form prints a single space instead of the stored answer, so the box
                // still renders with one empty line.
                string response = populateResponses ? topic.Response : " ";
                string translatedResponse = Translations(surveyName, response, true);
                Independentsoft.Office.Word.Tables.Cell responseCell = new Independentsoft.Office.Word.Tables.Cell();
                responseCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
                // All three line-break forms are split, and StringSplitOptions.None keeps empty
                // lines. Blank lines in the answer therefore survive as empty paragraphs.
                string[] responseLines = translatedResponse.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None);
                foreach (var line in responseLines)
                {
                    var lineParagraph = OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Left, false, false, false);
                    responseCell.Add(lineParagraph);
                }
                responseCell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
                responseCell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                responseCell.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
                responseCell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
                var responseRow = new Independentsoft.Office.Word.Tables.Row();
                responseRow.Add(responseCell);
                OfficeWordAPIUtil.AddRowToTable(responseTable, responseRow);
                responseTable.Alignment = HorizontalAlignmentType.Left;
                Independentsoft.Office.Word.Tables.Width indent;
                // Follow-up topics sit deeper in the outline, so their box gets a larger left
                // indent and a slightly narrower width. Landscape pages allow a little more width
                // in both cases.
                if (isFollowUpTopic)
                {
                    // Dxa units are twentieths of a point: 634 is about 0.44 inch and 346 is about
                    // 0.24 inch.
                    indent = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 634);
                    responseTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 93);
                    if (_reportStyle.IsLandscape)
                    {
                        responseTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 95);
                    }
                }
                else
                {
                    indent = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 346);
                    responseTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 96);
                    if (_reportStyle.IsLandscape)
                    {
                        responseTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 97);
                    }
                }
                responseTable.Indent = indent;
                doc.Body.Add(responseTable);
                GDPRTopicDetailsAddRespondentsNotesAttachments(doc, topic);
            }
        }

        /// <summary>
        /// Removes rows in which every cell is null or empty, but only for tables whose permissions
        /// let users add rows; those blank rows are padding rather than answers. For tables with
        /// permissions of None the stored list itself is returned unfiltered.
        /// </summary>
        public static List<InformTableRow> GetRowsWithoutBlanksAdded(InformTable table)
        {
            var dataRows = table.Rows;
            if (table.Permissions != SurveyHelper.TablePermissions.None)
            {
                dataRows = dataRows.Where(r => r.Cells.Any(c => !string.IsNullOrEmpty(c.Value?.ToString()))).ToList();
            }
            return dataRows;
        }

        /// <summary>
        /// Writes up to three shaded blocks after a topic: who answered, the notes and the
        /// attachments. A block is skipped when its source is empty, and each block starts with a
        /// shaded spacer paragraph.
        /// </summary>
        public static void GDPRTopicDetailsAddRespondentsNotesAttachments(WordDocument doc, Topic topic)
        {
            var emptyParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false,false,false);

            if (!string.IsNullOrEmpty(topic.Respondent))
            {
                OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Paragraph respondedParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run styledMessageRun = new Independentsoft.Office.Word.Run("Responded By: ");
                styledMessageRun.Italic = ExtendedBoolean.False;
                Independentsoft.Office.Word.Run borderRun = new Independentsoft.Office.Word.Run(topic.Respondent);
                respondedParagraph.Add(styledMessageRun);
                respondedParagraph.Add(borderRun);

                

                respondedParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(respondedParagraph, 16);
                respondedParagraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(respondedParagraph, lightBlueBGColorString);
                doc.Body.Add(respondedParagraph);
            }
            if (!string.IsNullOrEmpty(topic.Note))
            {

                OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Paragraph annotationParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run annotationMessageRun = new Independentsoft.Office.Word.Run("Additional Notes");
                annotationMessageRun.Italic = ExtendedBoolean.False;
                annotationMessageRun.Underline = new Underline(UnderlinePattern.Single);
                annotationParagraph.Add(annotationMessageRun);



                annotationParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(annotationParagraph, 16);
                annotationParagraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(annotationParagraph, lightBlueBGColorString);
                doc.Body.Add(annotationParagraph);
                OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Paragraph annotationTextParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run annotationTextRun = new Independentsoft.Office.Word.Run(topic.Note);
                annotationTextParagraph.Add(annotationTextRun);

                annotationTextParagraph = OfficeWordAPIUtil.ChangeParagraphFontSize(annotationTextParagraph, 14);
                annotationTextParagraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(annotationTextParagraph, lightBlueBGColorString);
                doc.Body.Add(annotationTextParagraph);

            }
            if (topic.Attachments.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(8, "", lightBlueBGColorString, doc, "", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Paragraph attachmentangraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run attachmentRun = new Independentsoft.Office.Word.Run("Attachments");
                attachmentRun.Italic = ExtendedBoolean.False;
                attachmentRun.Underline = new Underline(UnderlinePattern.Single);
                attachmentangraph.Add(attachmentRun);


                attachmentangraph = OfficeWordAPIUtil.ChangeParagraphFontSize(attachmentangraph, 16);
                attachmentangraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(attachmentangraph, lightBlueBGColorString);
                doc.Body.Add(attachmentangraph);

                var filepaths = new List<string>();
                foreach (var attach in topic.Attachments)
                {
                    // The displayed name is the file-name part of the stored path, and falls back
                    // to the attachment name when the path has none.
                    var fileString = System.IO.Path.GetFileName(attach.FilePath);
                    if (string.IsNullOrEmpty(fileString))
                    {
                        fileString = attach.Name;
                    }
                    // An Id beginning with "https", in any letter case, marks a linked document
                    // rather than a file. The entry then shows the attachment name with the Id in
                    // brackets and overrides the file-name label.
                    if (!string.IsNullOrWhiteSpace(attach.Id) && attach.Id.ToLower().StartsWith("https"))
                    {
                        fileString = $"{attach.Name} (IT Glue - {attach.Id})";
                    }
                    filepaths.Add(fileString);
                }

                foreach (var f in filepaths)
                {
                    Independentsoft.Office.Word.Paragraph attachmentTextAngraph = new Independentsoft.Office.Word.Paragraph();
                    Independentsoft.Office.Word.Run attachmentTextRun = new Independentsoft.Office.Word.Run("-" + f);
                    attachmentTextAngraph.Add(attachmentTextRun);

                    attachmentTextAngraph = OfficeWordAPIUtil.ChangeParagraphFontSize(attachmentTextAngraph, 14);
                    attachmentTextAngraph = OfficeWordAPIUtil.ChangeParagraphShadingColor(attachmentTextAngraph, lightBlueBGColorString);
                    doc.Body.Add(attachmentTextAngraph);
                }
                // Images are written after the list of attachment names, still inside the
                // attachment block.
                GetOneImageParagraph(topic, doc);
            }
        }

        /// <summary>
        /// Writes a two-row summary table with the answer, who answered, and the notes plus
        /// attachments. Table-style topics print their answer table first, and a note about
        /// undocumented mitigation may follow.
        /// </summary>
        public static void TopicDetails(WordDocument doc, Topic topic)
        {

            var newtable = OfficeWordAPIUtil.BasicTable();
            var columnWidths = new int[2];
            columnWidths[0] = 60;
            columnWidths[1] = 40;
            var row = new Independentsoft.Office.Word.Tables.Row();
            var cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx, "S3", "Response"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "");
            if (!string.IsNullOrEmpty(topic.Response))
            {
                // RemoveEmptyEntries drops blank lines, so "\r\n" does not create an empty
                // paragraph between lines. A trailing empty paragraph is added instead for
                // spacing.
                var responseParts = topic.Response.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var r in responseParts)
                {
                    var paragraph = OfficeWordAPIUtil.CreateParagraph(r, HorizontalAlignmentType.Left, false, false, false);
                    cell.Add(paragraph);
                }
                var paragraphToInsert = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false,false);
               
                cell.Add(paragraphToInsert);
            }
            else
            {
                var paragraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                cell.Add(paragraph2);
            }
            cell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
            cell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
            cell.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
            cell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);


            var cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx, "S4", "Responded by"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "");

            if (!string.IsNullOrEmpty(topic.Respondent))
            {
                Independentsoft.Office.Word.Paragraph paragraphResponse = OfficeWordAPIUtil.CreateParagraph(topic.Respondent, HorizontalAlignmentType.Left, false, false, false);
                cell2.Add(paragraphResponse);
            }
            else
            {
                var par2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                cell2.Add(par2);
            }
            cell2.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
            cell2.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
            cell2.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
            cell2.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
            // A table-style topic's answer lives in its own table, so the response cell is left
            // out and the respondent cell spans the full width.
            if (!(topic.Style == SurveyHelper.TopicStyle.Table))
            {
                row.Add(cell);
            }
            else
            {
                cell2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);
            }
            row.Add(cell2);
            // add the row to the table for this table
            OfficeWordAPIUtil.AddRowToTable(newtable, row);
            OfficeWordAPIUtil.SetRowColor(row, "white", "black");
            var row2 = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell notesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(categoryResx, "S46", "Additional Notes"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "");
            // The notes cell spans both columns of the first row.
            notesCell.GridSpan = 2;
            row2.Add(notesCell);
            if (!string.IsNullOrEmpty(topic.Note))
            {
                var responseParts = topic.Note.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var r in responseParts)
                {
                    var paragraph = OfficeWordAPIUtil.CreateParagraph(r, HorizontalAlignmentType.Left, false, false,false);
                    notesCell.Add(paragraph);
                }
                var paragraphToInsert = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

                notesCell.Add(paragraphToInsert);
            }

            // Each attachment paragraph is followed by an empty paragraph to keep entries visually
            // apart.
            if (topic.Attachments.Count > 0)
            {
                List<Independentsoft.Office.Word.Paragraph> filesListPars = GetFiles(topic);
                foreach (var par in filesListPars)
                {
                    notesCell.Add(par);
                    var filevalueparagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    notesCell.Add(filevalueparagraph);
                }
            }
            notesCell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
            notesCell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
            notesCell.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
            notesCell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);

            OfficeWordAPIUtil.AddRowToTable(newtable, row2);
            OfficeWordAPIUtil.SetRowColor(row2, "white", "black");

            // This answer table is added to the document before the summary table built above,
            // with an empty paragraph between them.
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {

                var newtable2 = OfficeWordAPIUtil.BasicTable();
                var qColumns = topic.Table.Columns.Count;
                var fontSize = 18;
                if (qColumns == 12)
                {
                    fontSize = 15;
                }
                else if (qColumns == 11)
                {
                    fontSize = 17;
                }
                var rows = topic.Table.Rows.Count;
                var columnWidths2 = new int[qColumns];
                var columnValue = 0;
                for (int i = 0; i < qColumns; i++)
                {
                    columnWidths2[i] = 100 / qColumns;
                    if (i == qColumns - 1)
                    {
                        columnWidths2[i] = 100 - columnValue;
                    }
                    columnValue += 100 / qColumns;
                }

                var numValuesCheckbox = 0;
                // Unlike the GDPR variant, these reads have no guard: every row must have at least
                // as many cells as there are columns.
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < qColumns; c++)
                    {
                        var textCell = topic.Table.Rows[r].Cells[c].Value;
                        if (IsCellACheckbox(textCell))
                        {
                            numValuesCheckbox++;
                        }
                    }
                }

                if (numValuesCheckbox > 0)
                {
                    if (qColumns == 2)
                    {
                        columnWidths2 = new int[] { 10, 90 };
                    }
                }

                Independentsoft.Office.Word.Paragraph[] headings = new Independentsoft.Office.Word.Paragraph[qColumns];
                for (var i = 0; i < qColumns; i++)
                {
                    if (i == 0)
                    {
                        headings[i] = OfficeWordAPIUtil.CreateParagraph(topic.Table.Columns[i].Header, HorizontalAlignmentType.Left, true, false, false);
                    }
                    else
                    {
                        headings[i] = OfficeWordAPIUtil.CreateParagraph(topic.Table.Columns[i].Header, HorizontalAlignmentType.Center, true, false, false);
                    }
                }
                OfficeWordAPIUtil.CreateHeaderRowSmaller(headings, columnWidths2, "",newtable2);
                for (int r = 0; r < rows; r++)
                {
                    var tr = new Independentsoft.Office.Word.Tables.Row();

                    for (var c = 0; c < qColumns; c++)
                    {
                        var textCell = topic.Table.Rows[r].Cells[c].Value;
                        Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();

                        Independentsoft.Office.Word.Run run = GetRunFromObject(textCell);

                        // This reuses the cell variable from the summary table, which has already
                        // been placed in its row, so the new cell object is assigned here.
                        cell = new Independentsoft.Office.Word.Tables.Cell();
                        p.Add(run);
                        newtable2.Alignment = HorizontalAlignmentType.Center;
                        if (numValuesCheckbox > 0)
                        {
                            newtable2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 95);
                            if (qColumns == 2)
                            {
                                if (IsCellACheckbox(textCell))
                                {
                                    p.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                                    cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 10);
                                    p = OfficeWordAPIUtil.ChangeParagraphFontSize(p, 22);
                                }
                                else
                                {
                                    cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 90);
                                    p = OfficeWordAPIUtil.ChangeParagraphFontSize(p, 18);
                                }
                            }
                        }
                        else
                        {
                            cell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, columnWidths2[c]);
                            p = OfficeWordAPIUtil.ChangeParagraphFontSize(p, fontSize);
                        }
                        cell.Add(p);
                        OfficeWordAPIUtil.CellAlignment(cell, "");
                        cell.LeftBorder = new Independentsoft.Office.Word.LeftBorder(StandardBorderStyle.Single);
                        cell.BottomBorder = new Independentsoft.Office.Word.BottomBorder(StandardBorderStyle.Single);
                        cell.TopBorder = new Independentsoft.Office.Word.TopBorder(StandardBorderStyle.Single);
                        cell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                        tr.Add(cell);

                    }

                    OfficeWordAPIUtil.AddRowToTable(newtable2, tr);
                }

                // The font size is applied again over the whole table after it is built, which
                // also covers the header row.
                OfficeWordAPIUtil.TableTextSize(newtable2, fontSize);
                doc.Body.Add(newtable2);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            doc.Body.Add(newtable);

            // Runs after the summary table so that the undocumented-mitigation note appears below
            // it.
            AddMitigatedFollowupEmptyTextToTopicDetails(ref doc, topic);
        }
        /// <summary>
        /// This function adds 
        /// *the mitigation or compensating control 
        /// for this entry is not documented.
        /// *if the mitigated item didnt have any values for it's choice to document
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="topic"></param>
        private static void AddMitigatedFollowupEmptyTextToTopicDetails(ref WordDocument doc, Topic topic)
        {
            // The comparison is exact and case-sensitive against this untranslated label; any
            // other wording of the answer never produces the note.
            if (topic.Response == "Mitigated through Compensating Control")
            {
                bool addFollowupText = false;
                foreach (var choice in topic.Choices)
                {
                    // Only the follow-ups of the chosen answer are checked. One follow-up with an
                    // empty response is enough to add the note.
                    if (topic.Response == choice.Label) // Check Response
                    {
                        if (choice.FollowUpTopics.Count > 0)
                        {
                            foreach (Topic followupTopic in choice.FollowUpTopics)
                            {
                                if (string.IsNullOrEmpty(followupTopic.Response))
                                {
                                    addFollowupText = true;
                                    // This break leaves only the follow-up loop; other choices are
                                    // still scanned, but the flag cannot be reset once set.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (addFollowupText)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddPara(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(categoryResx, "S70", "The issue's mitigation or compensating control for this issue's entry is not documented."));
                }
            }
        }

        /// <summary>
        /// Create Topic Details with its inform table and exhibits table
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="topic"></param>
        public static Independentsoft.Office.Word.Tables.Table CLTopicDetails(WordDocument doc, Topic topic, Func<Topic, List<Independentsoft.Office.Word.Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> rowVerifier = null)
        {
            bool addColumnFormatting = true;
            string responseToUse = "";
            // Included exhibits table
            Independentsoft.Office.Word.Tables.Table newexhibitTable = CLTopicGetResponseToExhibitsTable(topic, cellFormatter);

            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {
                var newtable = CLTopicGetInformTable(topic, addColumnFormatting, responseToUse, cellFormatter, rowVerifier);
                doc.Body.Add(newtable);
                // A spacer is added only when an inform table and a non-empty exhibits table both
                // appear, to keep the two apart.
                if (newexhibitTable != null)
                {
                    if (newexhibitTable.Content.Count > 0)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }

            if (newexhibitTable != null)
            {
                if (newexhibitTable.Content.Count > 0)
                {
                    doc.Body.Add(newexhibitTable);
                }
            }
            // The exhibits table is returned even when it is null or empty and therefore not added
            // to the document, so callers must check both cases.
            return newexhibitTable;
        }

        public static Independentsoft.Office.Word.Tables.Table CLTopicDetailsInformTableOnly(WordDocument doc, Topic topic, Func<Topic, List<Independentsoft.Office.Word.Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> rowVerifier = null)
        {
            bool addColumnFormatting = true;
            string responseToUse = "";
            Independentsoft.Office.Word.Tables.Table newtable = null;

            // Non-table topics add nothing and return null.
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {
                newtable = CLTopicGetInformTable(topic, addColumnFormatting, responseToUse, cellFormatter, rowVerifier);
                if (newtable != null)
                {
                    doc.Body.Add(newtable);
                }
            }
            return newtable;
        }

        public static Independentsoft.Office.Word.Tables.Table NistTopicDetailsInformTableOnlyRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(WordDocument doc, Topic topic, Func<Topic, List<Independentsoft.Office.Word.Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Independentsoft.Office.Word.Run>> rowVerifier = null, List<string> mitigatedIfUncheckedItems = null)
        {
            bool addColumnFormatting = true;
            string responseToUse = "";
            Independentsoft.Office.Word.Tables.Table newtable = null;

            // Only table-style topics produce output; any other style returns null and leaves the
            // document unchanged.
            if (topic.Style == SurveyHelper.TopicStyle.Table)
            {

                newtable = NistTopicGetInformTableRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(topic, addColumnFormatting, responseToUse, cellFormatter, rowVerifier, mitigatedIfUncheckedItems);
                if (newtable != null)
                {
                    doc.Body.Add(newtable);
                }
            }
            return newtable;
        }

    }

}
