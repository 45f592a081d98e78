/*
 * Builds an Excel workbook from a survey, with one worksheet per table-style topic, and saves it
 * to the given stream. For each such topic it writes a title, optional category and topic
 * instructions, respondent and note rows, and then a styled table of headers and answer cells. A
 * single row counter tracks position so that merged ranges, the header row and the table reference
 * line up. Worksheets are collected with their topics before any is added, so that sheet names can
 * take a section-number prefix when topic names repeat. SetExcelTopicInstructionRowHeight sizes
 * the topic instruction row from a measured line count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office;

using NetworkAssessment.style;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Color = System.Drawing.Color;

// This contains code that was extracted from SurveyGenerator (and other reports) to help with
// Surveyandassessment report generation.

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {
        #region New Generate Survey and Assessment Reports Methods
        /// <summary>
        /// New 2/2023 extracted from SurveyGenerator.cs and rewritten to accept populateResponses boolean for the Survey and Assessment.
        /// Write the inform forms with answers as an excel workbook to the given stream.
        /// </summary>
        public static void GenerateSurveyResultsExcelInformTables(IReportStyle reportStyle,
            Stream outStream, Survey.Model.Survey data, bool populateResponses = true, bool overrideGDPRFlag = false, bool addReviewPrompts = false)
        {
            // Setting the module here changes the caller's survey object, so the GDPR module stays
            // set after this method returns.
            if (overrideGDPRFlag) data.Module = Survey.Model.Survey.InFormModule.GDPR;
            try
            {
                var workbook = new Workbook();

                PageSetupSettings settings = new PageSetupSettings();
                string paperSize = reportStyle.GetReportPaperSize().ToString();
                PaperSize excelPaperSize = PaperSize.PaperLetter;

                // Only the string "A4" selects A4 paper; "Letter" and every other paper size fall
                // back to Letter.
                switch (paperSize)
                {
                    case "A4":
                        excelPaperSize = PaperSize.A4Paper;
                        break;
                    case "Letter":
                        excelPaperSize = PaperSize.PaperLetter;
                        break;
                    default:
                        excelPaperSize = PaperSize.PaperLetter;
                        break;
                }

                settings.PaperSize = excelPaperSize;

                // Each Excel table in a workbook gets its own ID, counted from 1 across all sheets
                // rather than per sheet.
                int tableNameCounter = 1;

                FormatInformTableCell formatInformTableCell;

                // The formatter is picked once per workbook by an exact match on the survey name
                // and then runs on every data cell. For any other survey it is a no-op, so cells
                // keep only the default wrap, border and fill styling.
                if (data.Name == "Sensitive Data Assessment Worksheet")
                {
                    // Column is the zero-based table column index, so 3 and 4 are columns D and E,
                    // and 5 through 8 are F through I.
                    formatInformTableCell = (cell, value, column) =>
                    {
                        if (column == 3 || column == 4)
                        {
                            if (value == "Yes")
                            {
                                // A new Font replaces whatever font the cell had, which is null at
                                // this point because the caller has just created a fresh
                                // CellFormat.
                                cell.Format.Font = new Font();
                                cell.Format.Font.Bold = true;
                            }
                        }
                        else if (column > 4 && column < 9)
                        {
                            if (value != "-")
                            {
                                cell.Format.Font = new Font();
                                cell.Format.Font.Bold = true;
                            }
                        }
                    };
                }
                else
                {
                    formatInformTableCell = (cell, value, column) =>
                    {
                    };
                }

                // Sheets are held with their topics and named later, because naming depends on
                // whether any topic name repeats across the whole survey.
                var createdWorksheets = new List<KeyValuePair<Worksheet, Survey.Model.Topic>>();
                if (data.Categories != null)
                {
                    foreach (var c in data.Categories)
                    {
                        foreach (var s in c.Topics)
                        {
                            // Topics in any other style produce no worksheet.
                            if (s.Style == Survey.Util.SurveyHelper.TopicStyle.Table)
                            {
                                // Each sheet is also given the workbook's Excel paper size on its
                                // page setup, so the per-sheet setting matches the reportStyle
                                // choice.
                                var sheet = new Worksheet();
                                var table = new Independentsoft.Office.Spreadsheet.Tables.Table();

                                //set the paper size of each sheet to match settings of the workbook.
                                sheet.PageSetupSettings.PaperSize = excelPaperSize;

                                // The variable r is the current sheet row; row 1 holds the
                                // category title in A1, and every later address is derived from r.
                                var r = 1;

                                sheet["A1"] = new Cell(Translations(data.Name, c.Name, true));
                                sheet["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                sheet["A1"].Format.Font = new Font();
                                sheet["A1"].Format.Font.Size = 20;
                                sheet["A1"].Format.Font.Bold = true;

                                if (!string.IsNullOrEmpty(c.Instructions))
                                {
                                    Cell instructions = new Cell(Translations(data.Name, c.Instructions, true));
                                    instructions.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    instructions.Format.Font = new Font();
                                    instructions.Format.Font.Size = 9;
                                    instructions.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    instructions.Format.Alignment.WrapText = true;
                                    Row instructionRow = new Row();
                                    sheet.Rows.Add(instructionRow);

                                    //Calculate how many characters should be shown in the instructions column
                                    var numberOfColumns = s.Table.Columns.Count();
                                    var lastColLetter = GetLastCol(numberOfColumns);

                                    // The row grows by 18 points per estimated line. For example,
                                    // if the max-chars helper returns 100 for this column count, a
                                    // 250-character text gives 18 * (250 / 100 + 1) = 54.
                                    if (c.Instructions.Length > GetInstructionsColMaxChars(numberOfColumns))
                                    {
                                        // Integer division truncates here, so the +1 adds a line
                                        // for the remainder.
                                        instructionRow.Height = 18 * ((c.Instructions.Length / GetInstructionsColMaxChars(numberOfColumns))+1);
                                    }

                                    instructionRow.HasCustomHeight = true;
                                    instructionRow.Cells.Add(instructions);

                                    // The merge spans row r+1, the row right below the current
                                    // one, from column A to the table's last column, so the
                                    // wrapped text uses the full table width.
                                    var mergedCell = new Independentsoft.Office.Spreadsheet.MergedCell("A" + (r + 1).ToString() + ":" + GetLastCol(numberOfColumns) + (r + 1).ToString());
                                    sheet.MergedCells.Add(mergedCell);

                                    // After category instructions r is 2, so the topic name below
                                    // lands in row 4 instead of row 3.
                                    r++;
                                }

                                // Without category instructions r goes from 1 to 3, leaving row 2
                                // empty above the topic name.
                                r += 2; // one blank line between table header and table

                                sheet["A" + r.ToString()] = new Cell(Translations(data.Name, s.Name, true));
                                sheet["A" + r.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                sheet["A" + r.ToString()].Format.Font = new Font();
                                sheet["A" + r.ToString()].Format.Font.Size = 12;
                                sheet["A" + r.ToString()].Format.Font.Bold = true;

                                
                                if (!string.IsNullOrEmpty(s.Instructions))
                                {
                                    var instructionsValue = Translations(data.Name, s.Instructions, true);
                                    Cell instructions = new Cell(instructionsValue);
                                    instructions.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    instructions.Format.Font = new Font();
                                    instructions.Format.Font.Size = 9;
                                    instructions.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    instructions.Format.Alignment.WrapText = true;
                                    Row instructionRow = new Row();
                                    sheet.Rows.Add(instructionRow);

                                    //Calculate how many characters should be shown in the instructions column
                                    var numberOfColumns = s.Table.Columns.Count();
                                    var lastColLetter = GetLastCol(numberOfColumns);

                                    // Unlike the category instructions, the topic instruction
                                    // height comes from a measured line count rather than a
                                    // character ratio.
                                    SetExcelTopicInstructionRowHeight(instructionRow, s);

                                    instructionRow.Cells.Add(instructions);

                                    var mergedCell = new Independentsoft.Office.Spreadsheet.MergedCell("A" + (r + 1).ToString() + ":" + GetLastCol(numberOfColumns) + (r + 1).ToString());
                                    sheet.MergedCells.Add(mergedCell);

                                    // When neither a respondent nor a note follows, r steps past
                                    // the instruction row here; otherwise the block below does
                                    // that step.
                                    if (string.IsNullOrEmpty(s.Respondent) && string.IsNullOrEmpty(s.Note))
                                    {
                                        r++;
                                    }
                                }

                                // This leaves one blank row before "Responded By". With no topic
                                // instructions r moves from 3 to 4 and the respondent row is 5;
                                // with instructions r moves from 3 to 5, skipping the instruction
                                // row 4, and the respondent row is 6.
                                if (!string.IsNullOrEmpty(s.Respondent) || !string.IsNullOrEmpty(s.Note))
                                {
                                    if (string.IsNullOrEmpty(s.Instructions))
                                        r++;
                                    else
                                        r += 2;
                                }
                                if (!string.IsNullOrEmpty(s.Respondent))
                                {
                                    r++;
                                    sheet["A" + r.ToString()] = new Cell("Responded By");
                                    sheet["A" + r.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    sheet["A" + r.ToString()].Format.Font = new Font();
                                    sheet["A" + r.ToString()].Format.Font.Size = 9;
                                    sheet["A" + r.ToString()].Format.Font.Italic = true;

                                    sheet["B" + r.ToString()] = new Cell(s.Respondent);
                                    sheet["B" + r.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    sheet["B" + r.ToString()].Format.Font = new Font();
                                    sheet["B" + r.ToString()].Format.Font.Size = 9;
                                }
                                // The note row merges from column B to the last column, so the
                                // "Additional Notes" label stays alone in A with top alignment.
                                if (!string.IsNullOrEmpty(s.Note))
                                {
                                    Cell noteHeader = new Cell("Additional Notes");
                                    noteHeader = new Cell("Additional Notes");
                                    noteHeader.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    noteHeader.Format.Font = new Font();
                                    noteHeader.Format.Font.Size = 9;
                                    noteHeader.Format.Font.Italic = true;
                                    noteHeader.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    noteHeader.Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;

                                    Cell note = new Cell(s.Note);
                                    note.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    note.Format.Font = new Font();
                                    note.Format.Font.Size = 9;
                                    note.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    note.Format.Alignment.WrapText = true;

                                    Row noteRow = new Row();
                                    sheet.Rows.Add(noteRow);

                                    //Calculate how many characters should be shown in the notes column
                                    var numberOfColumns = s.Table.Columns.Count();
                                    var lastColLetter = GetLastCol(numberOfColumns);

                                    // This uses the same sizing as the category instructions, but
                                    // with the notes-column character limit.
                                    if (s.Note.Length > GetNotesColMaxChars(numberOfColumns))
                                    {
                                        noteRow.Height = 18 * ((s.Note.Length / GetNotesColMaxChars(numberOfColumns))+1);
                                    }

                                    noteRow.HasCustomHeight = true;
                                    noteRow.Cells.Add(noteHeader);
                                    noteRow.Cells.Add(note);

                                    var mergedCell = new Independentsoft.Office.Spreadsheet.MergedCell("B" + (r + 1).ToString() + ":" + GetLastCol(numberOfColumns) + (r + 1).ToString());
                                    sheet.MergedCells.Add(mergedCell);

                                    r++;
                                }

                                // Three rows are skipped before the header row. For example, a
                                // topic with no instructions, respondent or note has its name in
                                // row 3 and its header in row 6.
                                r += 3;

                                var columnCount = s.Table.Columns.Count();
                                var lastColumn = "";

                                var firstDataRow = 0;
                                var lastDataRow = 0;

                                for (var i = 0; i < columnCount; i++)
                                {
                                    // The column letter is 'A' plus the index, so index 0 is A and
                                    // index 2 is C; a single character is used for each column.
                                    var columnLetter = ((char)('A' + i)).ToString();

                                    lastColumn = columnLetter;

                                    var value = Translations(data.Name, s.Table.Columns[i].Header, true);
                                    sheet[columnLetter + r.ToString()] = new Cell(value);
                                    sheet[columnLetter + r.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

                                    sheet[columnLetter + r.ToString()].Format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
                                    sheet[columnLetter + r.ToString()].Format.Border.Top = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Continuous);
                                    sheet[columnLetter + r.ToString()].Format.Border.Bottom = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Continuous);

                                    sheet[columnLetter + r.ToString()].Format.Font = new Font();
                                    // Header cells use white bold text on a solid blue fill, with
                                    // blue top and bottom borders.
                                    sheet[columnLetter + r.ToString()].Format.Font.Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.White);
                                    sheet[columnLetter + r.ToString()].Format.Font.Bold = true;

                                    sheet[columnLetter + r.ToString()].Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
                                    sheet[columnLetter + r.ToString()].Format.Fill.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
                                    sheet[columnLetter + r.ToString()].Format.Fill.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor(ColorTranslator.FromHtml(excelBlueHeaderBGColorString));
                                    sheet[columnLetter + r.ToString()].Format.Fill.Pattern.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
                                }

                                var rowCount = s.Table.Rows.Count();

                                // When a topic has no rows, a placeholder row is added to the
                                // topic's own table, so the survey data is changed. Its first cell
                                // holds the localized "No entries." text and the other cells are
                                // empty.
                                if (rowCount == 0)
                                {
                                    var row = new Survey.Model.InformTableRow();
                                    for (var i = 0; i < s.Table.Columns.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            var noText = IL8N.IL8NHelper._getstring(categoryResx, "S54", "No entries.");
                                            row.Cells.Add(new Survey.Model.InformTableCell { Value = noText });
                                        }
                                        else
                                            row.Cells.Add(new Survey.Model.InformTableCell { Value = string.Empty });
                                    }
                                    s.Table.Rows.Add(row);
                                    // The count is set by hand so that the loops below cover the
                                    // single placeholder row.
                                    rowCount = 1;
                                }

                                // The loops run column by column, with rows inside each column, so
                                // every cell is addressed by its letter plus row number rather
                                // than written in sheet order.
                                for (var i = 0; i < columnCount; i++)
                                {
                                    for (var j = 0; j < rowCount; j++)
                                    {
                                        var columnLetter = ((char)('A' + i)).ToString();

                                        lastColumn = columnLetter;
                                        var firstColumnValue = 65 + i;

                                        // Data rows start just below the header at row r. When the
                                        // inner loop ends, lastDataRow is r + rowCount, for
                                        // example 9 when r is 6 and there are 3 rows.
                                        var rowPlus = j + r + 1;

                                        firstDataRow = rowPlus;
                                        lastDataRow = rowPlus;
                                        // A null cell value reaches Translations as null through
                                        // the ?. operator.
                                        var value = Translations(data.Name, s.Table.Rows[j].Cells[i].Value?.ToString(), true);
                                        // When responses are left out, every column that is not a
                                        // Text column is blanked to a single space. Text columns
                                        // keep their values.
                                        if (!populateResponses && s.Table.Columns[i].ColumnStyle != Survey.Util.SurveyHelper.ColumnStyle.Text)
                                        {
                                            value = " ";
                                        }
                                        // A blank multiple-choice cell shows its choices for the reviewer to pick from.
                                        if (addReviewPrompts && string.IsNullOrWhiteSpace(value) && s.Table.Columns[i].ColumnStyle == Survey.Util.SurveyHelper.ColumnStyle.MultipleChoice && s.Table.Columns[i].Choices?.Count > 0)
                                        {
                                            value = string.Join(" / ", s.Table.Columns[i].Choices);
                                        }
                                        sheet[columnLetter + (rowPlus).ToString()] = new Cell(value);
                                        sheet[columnLetter + (rowPlus).ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                        sheet[columnLetter + (rowPlus).ToString()].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                        sheet[columnLetter + (rowPlus).ToString()].Format.Alignment.WrapText = true;

                                        // Here j is zero-based, so the first, third and fifth data
                                        // rows get the blue fill and borders, while the rows
                                        // between keep only the wrap alignment.
                                        if (j % 2 == 0) //even rows have a filled background
                                        {
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Border.Top = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Continuous);
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Border.Bottom = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Continuous);

                                            sheet[columnLetter + (rowPlus).ToString()].Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Fill.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Fill.Pattern.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
                                            sheet[columnLetter + (rowPlus).ToString()].Format.Fill.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor(ColorTranslator.FromHtml(excelBlueCellColorString));
                                        }

                                        // The delegate runs after the default styling, so bold set
                                        // by the Sensitive Data formatter sits on top of the fill
                                        // and borders.
                                        formatInformTableCell(sheet[columnLetter + (rowPlus).ToString()], value, i);
                                    }
                                }

                                table.ID = tableNameCounter;
                                tableNameCounter++;

                                // The table name joins the topic name and section number with a
                                // space. For example, "Network Devices" in section "2.1" becomes
                                // "Network Devices 2.1", and its display name becomes
                                // "NetworkDevices2.1".
                                table.Name = s.Name + " " + s.SectionNumber;
                                //table names can't have a space
                                table.DisplayName = table.Name.Replace(" ", "");
                                //table names can't have a hyphen
                                table.DisplayName = table.DisplayName.Replace("-", "");
                                // The reference runs from the header row through the last data
                                // row. For example, 3 columns with the header at row 6 and 2 data
                                // rows give A6:C8.
                                table.Reference = "A" + r.ToString() + ":" + lastColumn + lastDataRow.ToString();

                                var tableColumnCounter = 1;

                                for (var i = 0; i < columnCount; i++)
                                {
                                    var columnName = Translations(data.Name, s.Table.Columns[i].Header, true);
                                    var column = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(i + 1, columnName);
                                    table.Columns.Add(column);

                                    var col = new Independentsoft.Office.Spreadsheet.Column();

                                    col.FirstColumn = tableColumnCounter;
                                    col.LastColumn = tableColumnCounter;

                                    // The 242 units of width are shared evenly with integer
                                    // division, so 5 columns each get 48. A column whose
                                    // translated header contains the classification text is fixed
                                    // at 34 instead.
                                    col.Width = 242 / columnCount;

                                    if (columnName.Contains("Sensitive Information Classification"))
                                        col.Width = 34;

                                    sheet.Columns.Add(col);
                                    tableColumnCounter++;
                                }
                                sheet.Tables.Add(table);
                                createdWorksheets.Add(new KeyValuePair<Worksheet, Survey.Model.Topic>(sheet, s));
                            }
                        }
                    }
                }

                // This is true when any two created sheets share a topic name, since a group with
                // a second element has at least two members.
                bool hasManyGroupedTopics = createdWorksheets.GroupBy(s => s.Value.Name).Any(g => g.Skip(1).Any());

                // now write worksheets with unique names into workbook
                foreach (var entry in createdWorksheets)
                {
                    var worksheet = entry.Key;
                    var topic = entry.Value;

                    // When any name repeats, every sheet, not only the repeated ones, is prefixed
                    // with its section number. For example, two "Devices" topics become "2.1
                    // Devices" and "3.1 Devices".
                    var targetName = hasManyGroupedTopics ?
                        topic.SectionNumber + " " + topic.Name :
                        topic.Name;

                    // Excel limits sheet names to 31 characters, so the trimmed name is cut to
                    // that length.
                    worksheet.Name = Extend.Truncate(targetName.Trim(), 31);
                    workbook.Sheets.Add(worksheet);
                }

                // This runs on the whole workbook after all sheets are added and before saving;
                // the workbook is passed by reference.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);
                workbook.Save(outStream);

            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown, so the caller gets no
                // error. A failure before Save leaves outStream unwritten.
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Sets a custom height on the topic instruction row so that the wrapped instructions fit.
        /// It returns without touching the row when the topic is not a table, has no instructions,
        /// or has no table, and in those cases HasCustomHeight is not set either.
        /// </summary>
        private static void SetExcelTopicInstructionRowHeight(Row row, Survey.Model.Topic topic)
        {
            //only for table topics
            if (!(topic.Style == Survey.Util.SurveyHelper.TopicStyle.Table)) return;

            //only when there are topic instructions
            if (string.IsNullOrEmpty(topic.Instructions)) return;

            if (topic.Table == null) return;

            int numberOfColumns = topic.Table.Columns.Count;

            // This converts the A to last-column span into a column count, which scales the
            // per-column width below.
            int spreadsheetColumnsCount = OfficeExcelAPIUtil.GetColumnCountForRange("A", GetLastCol(numberOfColumns));

            //we have 242 total available width to be distributed across all columns
            //according to the spreadsheetColumnsCount 
            //a small variation due to table borders and paddings dictates what is the maximum available width
            //we calculate available width for purpose of wrapping the text correctly
            int lengthOfTableAvailableForText = (int)(242 / numberOfColumns) * spreadsheetColumnsCount;

            // The column width units are multiplied by 96 to give the width passed to the text
            // measurer. For example, with 4 columns 242 / 4 = 60, and if the range count is 4, the
            // total is 240 * 96 = 23040.
            int availableWidthForText = (lengthOfTableAvailableForText * 96);

            int calculatedTextLines = 1;
            // The measurer is created with Calibri at size 18 and the two flags off, and it is
            // disposed right after it counts how many lines the instructions wrap to at that
            // width.
            using (TextMeasurer m = new TextMeasurer("Calibri", 18, false, false))
            {
                calculatedTextLines = m.MeasureTextLines(topic.Instructions, availableWidthForText);
            }

            //Make sure the row height is set to a higher number depending on how many lines of instructions there are
            //2.5pt padding between instructions and text below
            double rowHeight = (calculatedTextLines * 12.5) + 2.5;
            // Each line adds 12.5 points plus 2.5 points of padding, so 3 measured lines give a
            // height of 40.
            row.Height = rowHeight;
            row.HasCustomHeight = true;
        }
        #endregion
    }
}
