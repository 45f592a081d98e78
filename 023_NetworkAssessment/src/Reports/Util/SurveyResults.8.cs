/*
 * Turns a survey Topic whose style is a table into an Independentsoft Word Table for a report, in
 * two variants that share the same layout steps. Each variant sizes the columns, writes a bold
 * header row, then walks the rows building one bordered cell per column from the stored response,
 * a blank, or a default false for checkbox columns. When any cell holds a checkbox value, the
 * table switches to fixed widths and font sizes for two, three or four columns, and an optional
 * rowVerifier callback can add runs to non-checkbox cells. The NIST variant also splits cell text
 * at a colon and colors every cell of a row whose first cell is not true, using a second color and
 * an asterisk for codes listed as mitigated; the CL variant does neither.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util
{
    public partial class SurveyResults
    {

        /// <summary>
        /// This method creates a Nist Table with Red Text for unchecked items.
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="populateResponses"></param>
        /// <param name="surveyName"></param>
        /// <returns></returns>
        public static Table NistTopicGetInformTableRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(Topic topic, bool populateResponses, String surveyName, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null, List<string> mitigatedIfUncheckedItems = null)
        {
            // Output depends on two gates: unless the topic's style is Table and no cellFormatter
            // is passed, the BasicTable is returned with no rows added. cellFormatter is only
            // tested for null here and is never invoked, so passing one yields an empty table.
            Table table = OfficeWordAPIUtil.BasicTable();

            if (topic.Style == SurveyHelper.TopicStyle.Table && cellFormatter == null)
            {
                Paragraph[] tableHeaders;                
                int columnCount = topic.Table.Columns.Count;
                int rowCount = topic.Table.Rows.Count;

                //Without responses, editable tables get blank rows to fill in...
                if (topic.Table.Permissions != SurveyHelper.TablePermissions.None && !populateResponses)
                {
                    // Editable tables rendered without responses get exactly five rows of blank
                    // cells, regardless of how many rows the topic stores; with responses the
                    // stored row count is kept.
                    rowCount = 5;
                }

                //prepare column widths
                int[] cellWidths = new int[columnCount];
                int totalWidth = 0;
                // Wider tables get smaller text: 12 columns use 15, 11 columns use 17, and every
                // other count uses 18; the same size is applied to the headers and, outside
                // checkbox layout, to the body cells.
                int fontSizeToUse = 18;
                if (columnCount == 12)
                {
                    fontSizeToUse = 15;
                }
                else if (columnCount == 11)
                {
                    fontSizeToUse = 17;
                }
                for (int col = 0; col < columnCount; col++)
                {
                    // Even split by integer division, with the last column taking the remainder so
                    // the widths sum to 100 percent; for 3 columns each step adds 33, so the last
                    // gets 100 - 66 = 34, giving 33, 33, 34. With zero columns the loop never
                    // runs, so no division by zero occurs.
                    cellWidths[col] = 100 / columnCount;
                    if (col == columnCount - 1)
                    {
                        cellWidths[col] = 100 - totalWidth;
                    }
                    totalWidth += 100 / columnCount;
                }

                if (topic != null)
                {
                    if (!String.IsNullOrEmpty(topic.Name))
                    {
                        // Validation tables with six columns get a wide first column, 40 plus five
                        // columns of 12, replacing the even split; this still totals 100.
                        if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                        {
                            if (columnCount == 6)
                            {
                                cellWidths = new int[6] { 40, 12, 12, 12, 12, 12 };
                            }
                        }
                    }
                }

                tableHeaders = new Paragraph[columnCount];

                for (int col = 0; col < columnCount; col++)
                {
                    if (col == 0)
                    {
                        // Headers are passed through Translations with the survey name and made
                        // bold; the first header is left aligned and the rest are centered, then
                        // each is resized to the table's font size.
                        tableHeaders[col] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[col].Header), HorizontalAlignmentType.Left,
                            bold: true);
                    }
                    else
                    {
                        tableHeaders[col] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[col].Header), HorizontalAlignmentType.Center,
                            bold: true);
                    }
                    tableHeaders[col] = OfficeWordAPIUtil.ChangeParagraphFontSize(tableHeaders[col], fontSizeToUse);
                }

                // Counts every cell whose value IsCellACheckbox accepts, not columns; only whether
                // the count is above zero is used later, and that switches the whole table into
                // checkbox layout.
                int NumberOfCheckBoxColumnsInColumn = 0;
                for (int row = 0; row < rowCount; row++)
                {
                    for (int col = 0; col < columnCount; col++)
                    {
                        // Any exception while reading a cell is swallowed, so one unreadable cell
                        // does not stop the count and is simply not counted.
                        try
                        {
                            object cellValue = topic.Table.Rows[row].Cells[col].Value;
                            if (IsCellACheckbox(cellValue))
                            {
                                NumberOfCheckBoxColumnsInColumn++;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // In checkbox layout these widths only feed the header row; body cells later pick
                // their own width from whether their own value is a checkbox. For three or four
                // columns the first stored row decides which column is narrow, and if both cell 0
                // and cell 1 hold checkboxes the cell 1 layout wins because it is assigned last.
                // Other column counts keep the even or validation widths.
                if (NumberOfCheckBoxColumnsInColumn > 0)
                {
                    if (columnCount == 2)
                    {
                        cellWidths = new int[2] { 10, 90 };
                    }
                    if (columnCount == 3)
                    {
                        if (rowCount > 0)
                        {

                            //Check the First Row to See If It Is A CheckBox...
                            object value1 = topic.Table.Rows[0].Cells[0].Value;
                            if (IsCellACheckbox(value1))
                            {
                                cellWidths = new int[3] { 26, 37, 37 };
                            }

                            //Check the First Row to See If It Is A CheckBox...
                            object value2 = topic.Table.Rows[0].Cells[1].Value;
                            if (IsCellACheckbox(value2))
                            {
                                cellWidths = new int[3] { 37, 26, 37 };
                            }

                        }
                    }
                    if (columnCount == 4)
                    {
                        if (rowCount > 0)
                        {

                            //Check the First Row to See If It Is A CheckBox...
                            object value1 = topic.Table.Rows[0].Cells[0].Value;
                            if (IsCellACheckbox(value1))
                            {
                                cellWidths = new int[4] { 22, 26, 26, 26 };
                            }

                            //Check the First Row to See If It Is A CheckBox...
                            object value2 = topic.Table.Rows[0].Cells[1].Value;
                            if (IsCellACheckbox(value2))
                            {
                                cellWidths = new int[4] { 26, 22, 26, 26 };
                            }

                        }
                    }
                }

                // The header is built from the header paragraphs and the widths decided above,
                // before any body row is added.
                OfficeWordAPIUtil.CreateHeaderRowSmaller(tableHeaders, cellWidths, "", table);


                for (int row = 0; row < rowCount; row++)
                {
                    Row tableRow = new Row();
                    for (int col = 0; col < columnCount; col++)
                    {
                        // Each cell starts as a single space so that a blank cell still gets a
                        // run; only populateResponses copies the stored value, which can be null.
                        object cellValue = " ";

                        //Tasks & Cyber Essentials have a value we should populate
                        if (populateResponses)
                        {
                            cellValue = topic.Table.Rows[row].Cells[col].Value;
                        }

                        //If the cell has no permission or sortable the checkbox should be false. For first time GDPR surveys null should display a blank cell.
                        if (!populateResponses && (topic.Table.Permissions == SurveyHelper.TablePermissions.None))
                        {
                            // Reached only for tables without edit permissions rendered without
                            // responses: checkbox columns show an unchecked false, read-only
                            // columns keep the stored value, and every other column is blanked.
                            // Editable tables without responses skip this and stay blank.
                            if (topic.Table.Columns[col].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                            {
                                // GDPR Compliance booleans may have a value of null and be doubled-negated.
                                cellValue = false;
                            }
                            else
                            {
                                if (topic.Table.Columns[col].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                {
                                    //Take the Row Data for this instead of "off"...                                 
                                    cellValue = topic.Table.Rows[row].Cells[col].Value;
                                }
                                else
                                {
                                    //This doesn't work for things if you need to default it false...
                                    cellValue = " ";

                                }
                            }
                        }

                        Cell c = new Cell();

                        Paragraph Par = new Paragraph();
                        Run r = new Run();

                        // A null stored value becomes a space so that the ToString calls below
                        // cannot fail.
                        if (cellValue == null)
                            cellValue = " ";

                        // Multi-line values, detected by a CRLF pair, are handed whole to
                        // GetGDPRDataPar, whose returned cell replaces c; Par is not added to that
                        // cell.
                        if (cellValue.ToString().Contains("\r\n"))
                        {
                            string cellValData = Translations(surveyName, cellValue.ToString());
                            c = GetGDPRDataPar(cellValData);
                        }
                        else
                        {
                            string cellValData = Translations(surveyName, cellValue.ToString());

                            // Text containing a colon is split into separate runs. Split removes
                            // every colon and only the first is put back, so "Code:Name:Extra"
                            // becomes the runs "Code:", "Name", "Extra".
                            if (cellValData.ToString().Contains(":"))
                            {
                                string[] splitValues = cellValData.ToString().Split(':');
                                List<Run> runs = new List<Run>();

                                if (splitValues.Length > 1)
                                {
                                    //put the colon back to preserve it.
                                    splitValues[0] += ":";
                                    for (int i = 0; i < splitValues.Length; i++)
                                    {
                                        Run localRun = GetRunFromObject(splitValues[i]);
                                        if (i == 0)
                                        {
                                            // Only the run up to and including the first colon is
                                            // forced to non-bold; the later runs keep whatever
                                            // GetRunFromObject produced.
                                            localRun.Bold = Independentsoft.Office.ExtendedBoolean.False;
                                        }
                                        runs.Add(localRun);
                                    }

                                    foreach (Run r4 in runs)
                                    {
                                        Par.Add(r4);
                                    }
                                    c.Add(Par);
                                }
                                else
                                {
                                    r = GetRunFromObject(cellValData);
                                    Par.Add(r);
                                    c.Add(Par);
                                }
                            }
                            else
                            {
                                r = GetRunFromObject(cellValData);
                                Par.Add(r);
                                c.Add(Par);
                            }
                        }

                        // Alignment is set on every cell pass but the value never changes; in
                        // checkbox layout the table width is also fixed at 95 percent.
                        table.Alignment = HorizontalAlignmentType.Center;
                        if (NumberOfCheckBoxColumnsInColumn > 0)
                        {
                            table.Width = new Width(TableWidthUnit.Pct, 95);

                            if (columnCount == 2)
                            {
                                // Two-column checkbox layout: a checkbox cell is centered at 10
                                // percent with size 22 text, and any other cell is 90 percent with
                                // size 18 text after rowVerifier has had a chance to append runs.
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 10);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        // rowVerifier gets the topic, the first cell of this row
                                        // unboxed to bool, and this cell's text; the unboxing
                                        // requires that first cell to hold a bool, and a null or
                                        // any other type throws. A null result adds nothing.
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 90);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }
                            // Three and four columns follow the same pattern, with 26/37 and 22/26
                            // percent widths; for any other column count in checkbox layout the
                            // cell gets no width or font size here.
                            if (columnCount == 3)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 26);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 37);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }
                            if (columnCount == 4)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 22);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 26);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }

                            //The CheckBox Boolean has to be true or the Requirement is "False"
                            //If   the Requirement is "False"  Then the Text is Red. And there is an Asterisk after the Requirement Text.

                            string checkBoxValue = topic.Table.Rows[row].Cells[0].Value?.ToString() ?? "";
                            // Cell 0 decides the color and cell 1 is the code looked up in the
                            // mitigated list; a row with a single cell uses a fixed default string
                            // as its code, and null values become empty strings.
                            string codeValue = "pelmevanDefaultCellString";
                            if (topic.Table.Rows[row].Cells.Count > 1)
                            {
                                codeValue = topic.Table.Rows[row].Cells[1].Value?.ToString() ?? "";
                            }
                            // Case-insensitive match on the text of cell 0: a boxed true gives
                            // "True", upper-cased to "TRUE", so the row keeps its normal color,
                            // while false, null or any other text colors it. The check runs for
                            // each cell, so every cell of an unchecked row is colored, whether or
                            // not responses are populated.
                            if (checkBoxValue.ToUpper().Equals("TRUE"))
                            {
                                //WE DON'T WANT TO CHANGE TEXT if the value is true...
                            }
                            else
                            {
                                // Red is applied first; a code found in mitigatedIfUncheckedItems
                                // then recolors the same paragraph with the ccw color, so
                                // mitigated rows end up in that color instead of red.
                                OfficeWordAPIUtil.ChangeParagraphTextColor(Par, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                                if (mitigatedIfUncheckedItems != null)
                                {
                                    if (mitigatedIfUncheckedItems.Contains(codeValue))
                                    {
                                        // The asterisk is appended to every cell of a mitigated
                                        // row except the one in column 0.
                                        if (col > 0)
                                        {
                                            Run extraRun = new Run(" *");
                                            Par.Add(extraRun);
                                        }
                                        OfficeWordAPIUtil.ChangeParagraphTextColor(Par, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without any checkbox value, widths come from cellWidths (the even
                            // split or the validation override) and text uses the size chosen from
                            // the column count.
                            c.Width = new Width(TableWidthUnit.Pct, cellWidths[col]);
                            Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, fontSizeToUse);
                        }

                        OfficeWordAPIUtil.CellAlignment(c, "");
                        // Every body cell gets a dotted border on all four sides, whichever layout
                        // branch ran.
                        c.LeftBorder = new LeftBorder(StandardBorderStyle.Dotted);
                        c.BottomBorder = new BottomBorder(StandardBorderStyle.Dotted);
                        c.TopBorder = new TopBorder(StandardBorderStyle.Dotted);
                        c.RightBorder = new RightBorder(StandardBorderStyle.Dotted);

                        tableRow.Add(c);
                    }
                    // Each row is added once all of its cells are built, so the rows appear in
                    // topic order.
                    OfficeWordAPIUtil.AddRowToTable(table, tableRow);
                }

                //if GDPR and row 0, then add Non So No...
                if (rowCount == 0)
                {
                    // Only a table left with zero rows gets the no-entries row; editable tables
                    // without responses never reach this because their row count was set to five.
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, fontSizeToUse);
                }
            }
            // A topic that failed the style or formatter gate returns here with no rows added.
            return table;
        }

        /// <summary>
        /// Builds the same table as the NIST variant, with identical widths, headers, default
        /// values and checkbox layout, but writes each cell's text as a single run, never splits at
        /// colons and never recolors unchecked rows; it takes no mitigated list. Only table-style
        /// topics with no cellFormatter get rows.
        /// </summary>
        public static Table CLTopicGetInformTable(Topic topic, bool populateResponses, String surveyName, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            if (topic.Style == SurveyHelper.TopicStyle.Table && cellFormatter == null)
            {
                Paragraph[] tableHeaders;
                int columnCount = topic.Table.Columns.Count;
                int rowCount = topic.Table.Rows.Count;

                //Without responses, editable tables get blank rows to fill in...
                if (topic.Table.Permissions != SurveyHelper.TablePermissions.None && !populateResponses)
                {
                    // Editable tables without responses again get five blank rows.
                    rowCount = 5;
                }

                //prepare column widths
                int[] cellWidths = new int[columnCount];
                int totalWidth = 0;
                int fontSizeToUse = 18;
                if (columnCount == 12)
                {
                    fontSizeToUse = 15;
                }
                else if (columnCount == 11)
                {
                    fontSizeToUse = 17;
                }
                // Same even split as above: with 4 columns each gets 25 and the last gets 100 - 75
                // = 25.
                for (int col = 0; col < columnCount; col++)
                {
                    cellWidths[col] = 100 / columnCount;
                    if (col == columnCount - 1)
                    {
                        cellWidths[col] = 100 - totalWidth;
                    }
                    totalWidth += 100 / columnCount;
                }

                if (topic != null)
                {
                    if (!String.IsNullOrEmpty(topic.Name))
                    {
                        // Six-column validation tables use 40 followed by five columns of 12.
                        if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                        {
                            if (columnCount == 6)
                            {
                                cellWidths = new int[6] { 40, 12, 12, 12, 12, 12 };
                            }
                        }
                    }
                }

                tableHeaders = new Paragraph[columnCount];

                for (int col = 0; col < columnCount; col++)
                {
                    if (col == 0)
                    {
                        tableHeaders[col] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[col].Header), HorizontalAlignmentType.Left,
                            bold: true);
                    }
                    else
                    {
                        tableHeaders[col] = OfficeWordAPIUtil.CreateParagraph(Translations(surveyName, topic.Table.Columns[col].Header), HorizontalAlignmentType.Center,
                            bold: true);
                    }
                    tableHeaders[col] = OfficeWordAPIUtil.ChangeParagraphFontSize(tableHeaders[col], fontSizeToUse);
                }

                // Counts checkbox cells across all rows, ignoring read failures; a nonzero count
                // selects checkbox layout for the header widths and for every body cell.
                int NumberOfCheckBoxColumnsInColumn = 0;
                for (int row = 0; row < rowCount; row++)
                {
                    for (int col = 0; col < columnCount; col++)
                    {
                        try
                        {
                            object cellValue = topic.Table.Rows[row].Cells[col].Value;
                            if (IsCellACheckbox(cellValue))
                            {
                                NumberOfCheckBoxColumnsInColumn++;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }

                // Narrow checkbox column widths for the header, decided from the first stored row
                // when there are three or four columns; a checkbox in cell 1 overrides one in cell
                // 0.
                if (NumberOfCheckBoxColumnsInColumn > 0)
                {
                    if (columnCount == 2)
                    {
                        cellWidths = new int[2] { 10, 90 };
                    }
                    if (columnCount == 3)
                    {
                        if (rowCount > 0)
                        {

                            //Check the First Row to See If It Is A CheckBox...
                            object value1 = topic.Table.Rows[0].Cells[0].Value;
                            if (IsCellACheckbox(value1))
                            {
                                cellWidths = new int[3] { 26, 37, 37 };
                            }

                            //Check the First Row to See If It Is A CheckBox...
                            object value2 = topic.Table.Rows[0].Cells[1].Value;
                            if (IsCellACheckbox(value2))
                            {
                                cellWidths = new int[3] { 37, 26, 37 };
                            }

                        }
                    }
                    if (columnCount == 4)
                    {
                        if (rowCount > 0)
                        {

                            //Check the First Row to See If It Is A CheckBox...
                            object value1 = topic.Table.Rows[0].Cells[0].Value;
                            if (IsCellACheckbox(value1))
                            {
                                cellWidths = new int[4] { 22, 26, 26, 26 };
                            }

                            //Check the First Row to See If It Is A CheckBox...
                            object value2 = topic.Table.Rows[0].Cells[1].Value;
                            if (IsCellACheckbox(value2))
                            {
                                cellWidths = new int[4] { 26, 22, 26, 26 };
                            }

                        }
                    }
                }

                // The header row is built from the header paragraphs and the widths settled above,
                // before the body loop runs.
                OfficeWordAPIUtil.CreateHeaderRowSmaller(tableHeaders, cellWidths, "", table);


                for (int row = 0; row < rowCount; row++)
                {
                    Row tableRow = new Row();
                    for (int col = 0; col < columnCount; col++)
                    {
                        // Cell values are chosen as in the NIST variant: the stored value with
                        // responses; for tables without edit permissions and no responses, false
                        // for checkbox columns or the stored value for read-only columns;
                        // otherwise a space.
                        object cellValue = " ";

                        //Tasks & Cyber Essentials have a value we should populate
                        if (populateResponses)
                        {
                            cellValue = topic.Table.Rows[row].Cells[col].Value;
                        }

                        //If the cell has no permission or sortable the checkbox should be false. For first time GDPR surveys null should display a blank cell.
                        if (!populateResponses && (topic.Table.Permissions == SurveyHelper.TablePermissions.None))
                        {
                            if (topic.Table.Columns[col].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                            {
                                // GDPR Compliance booleans may have a value of null and be doubled-negated.
                                cellValue = false;
                            }
                            else
                            {
                                if (topic.Table.Columns[col].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                {
                                    //Take the Row Data for this instead of "off"...                                 
                                    cellValue = topic.Table.Rows[row].Cells[col].Value;
                                }
                                else
                                {
                                    //This doesn't work for things if you need to default it false...
                                    cellValue = " ";

                                }
                            }
                        }

                        Cell c = new Cell();

                        Paragraph Par = new Paragraph();
                        Run r = new Run();

                        // A null value becomes a space so the ToString calls below cannot fail.
                        if (cellValue == null)
                            cellValue = " ";

                        // CRLF text goes to GetGDPRDataPar as one cell; any other text, colons
                        // included, becomes one run in one paragraph.
                        if (cellValue.ToString().Contains("\r\n"))
                        {
                            string cellValData = Translations(surveyName, cellValue.ToString());
                            c = GetGDPRDataPar(cellValData);
                        }
                        else
                        {
                            string cellValData = Translations(surveyName, cellValue.ToString());

                            r = GetRunFromObject(cellValData);
                            Par.Add(r);
                            c.Add(Par);
                        }

                        table.Alignment = HorizontalAlignmentType.Center;
                        if (NumberOfCheckBoxColumnsInColumn > 0)
                        {
                            // Checkbox layout: the table is 95 percent wide, checkbox cells are
                            // centered at size 22, and other cells use size 18 with rowVerifier
                            // runs appended; widths are 10/90, 26/37 or 22/26 for two, three or
                            // four columns.
                            table.Width = new Width(TableWidthUnit.Pct, 95);

                            if (columnCount == 2)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 10);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        // As above, rowVerifier needs cell 0 of every row to hold
                                        // a bool; its runs are added after the cell text.
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 90);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }
                            if (columnCount == 3)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 26);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 37);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }
                            if (columnCount == 4)
                            {
                                if (IsCellACheckbox(cellValue))
                                {
                                    Par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                    c.Width = new Width(TableWidthUnit.Pct, 22);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 22);
                                }
                                else
                                {
                                    if (rowVerifier != null)
                                    {
                                        List<Run> rowExtras = rowVerifier((topic), (bool)topic.Table.Rows[row].Cells[0].Value, cellValue.ToString());
                                        if (rowExtras != null)
                                        {
                                            foreach (Run run in rowExtras)
                                            {
                                                Par.Add(run);
                                            }
                                        }
                                    }
                                    c.Width = new Width(TableWidthUnit.Pct, 26);
                                    Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, 18);
                                }
                            }
                        }
                        else
                        {
                            // With no checkbox anywhere, widths and font size come from the values
                            // computed before the header.
                            c.Width = new Width(TableWidthUnit.Pct, cellWidths[col]);
                            Par = OfficeWordAPIUtil.ChangeParagraphFontSize(Par, fontSizeToUse);
                        }

                        OfficeWordAPIUtil.CellAlignment(c, "");
                        c.LeftBorder = new LeftBorder(StandardBorderStyle.Dotted);
                        c.BottomBorder = new BottomBorder(StandardBorderStyle.Dotted);
                        c.TopBorder = new TopBorder(StandardBorderStyle.Dotted);
                        // Dotted borders on all four sides for each body cell, whichever branch
                        // ran.
                        c.RightBorder = new RightBorder(StandardBorderStyle.Dotted);

                        tableRow.Add(c);
                    }
                    // Rows are appended in order, one per loop pass.
                    OfficeWordAPIUtil.AddRowToTable(table, tableRow);
                }

                //if GDPR and row 0, then add Non So No...
                if (rowCount == 0)
                {
                    // Zero rows leaves only the header, so a no-entries row is added at the
                    // table's font size.
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, fontSizeToUse);
                }
            }
            // Returned as built; no rows are added when the gate at the top is not met.
            return table;
        }


    }
}
