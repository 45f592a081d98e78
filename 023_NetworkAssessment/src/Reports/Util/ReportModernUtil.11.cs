/*
 * Builds Word tables in the modernized report layout for survey topics, using the Independentsoft
 * Word object model. Every public method except the subsection-entry helper first checks
 * OfficeWordAPIUtil.ReportModernizationEnabled. When that flag is off, the method hands the work
 * to an older SurveyResults or OfficeApiUtil routine. The two table builders read a topic's
 * columns and rows and size the columns by percentage. They add a translated header row, then emit
 * one cell per value, switching to special widths, font sizes and, in one builder, coloring when
 * any cell holds a checkbox. The remaining methods look up a topic by id, add a built table or a
 * bordered text block to the document body, or advance a topic counter passed by ref for numbered
 * headings and subsection entries.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using Autofac;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Security.Cryptography;
using NLog;
using static NetworkAssessment.Survey.Util.SurveyHelper;
using Independentsoft.Office.Word.CustomXmlParts;
using Independentsoft.Office.Word.Graphics;
using Independentsoft.Office.Word.Utility;
using MindFusion.Charting;
using Ionic.Zip;
using Ionic.Zlib;
using MindFusion.Diagramming;
using NetworkAssessment.Reports;
using Utility;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Builds the modernized inform table for a topic whose rows may start with a checkbox.
        /// Cells are filled from stored responses or blanks, and single-line text containing a
        /// colon is split into separate runs. When checkboxes are present, cells of a row whose
        /// first cell is not true are colored red, or colored "ccw" when the row's second cell is
        /// listed in mitigatedIfUncheckedItems. The table is returned without being added to any
        /// document.
        /// </summary>
        public static Table NistTopicGetInformTableRedTextIfUnCheckedBoldTextBeforeColonCCWSupportedReportModernization(Topic topic, bool populateResponses,
                string surveyName, Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null, List<string> mitigatedIfUncheckedItems = null)
        {

            // When modernization is off, the call goes to the older SurveyResults builder at the
            // end with the same arguments.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The table is created first, so a topic that is not a table, or a call that
                // supplies a cellFormatter, gets back this bare styled table with no rows.
                // cellFormatter itself is never invoked in this method.
                Table informTable = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                if (topic.Style == TopicStyle.Table && cellFormatter == null)
                {
                    int cellCount = topic.Table.Columns.Count;
                    int rowCount = topic.Table.Rows.Count;
                    // For a blank form of an editable table (permissions other than None and
                    // responses not populated), five rows are emitted however many rows the topic
                    // holds. The cell loop below leaves every one of those cells as a single
                    // space.
                    if (topic.Table.Permissions != TablePermissions.None && !populateResponses)
                    {
                        rowCount = 5;
                    }
                    int[] widths = new int[cellCount];
                    int total = 0;
                    // Default font size is 18; tables of 12 columns drop to 15 and tables of 11
                    // columns drop to 17, and the same size is used for headers and body cells.
                    int fontSize = 18;
                    if (cellCount == 12)
                        fontSize = 15;
                    if (cellCount == 11)
                        fontSize = 17;

                    // Splits 100 percent evenly by integer division and gives the last column
                    // whatever is left, so the widths total 100. With 3 columns they are 33, 33,
                    // 34; with 7 columns six get 14 and the last gets 16.
                    for (int i = 0; i < cellCount; i++)
                    {
                        widths[i] = 100 / cellCount;
                        if (i == cellCount - 1)
                        {
                            widths[i] = 100 - total;
                        }
                        total += 100 / cellCount;
                    }


                    if (topic != null)
                    {
                        if (!String.IsNullOrEmpty(topic.Name))
                        {
                            // Validation tables with exactly six columns replace the even split
                            // with a wide first column: 40 plus five columns of 12, again
                            // totalling 100.
                            if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                            {
                                if (cellCount == 6)
                                {
                                    widths = new int[] { 40, 12, 12, 12, 12, 12 };
                                }
                            }
                        }
                    }

                    // Header texts are translated for the survey, made bold and set to the table
                    // font size before they go to the header-row builder.
                    Paragraph[] headerParagraphs = new Paragraph[cellCount];
                    // First column is left justified, other columns are centered
                    for (int i = 0; i < cellCount; i++)
                    {
                        if (i == 0)
                        {
                            headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header),
                            HorizontalAlignmentType.Left, bold: true);
                        } else
                        {
                            headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header),
                            HorizontalAlignmentType.Center, bold: true);
                        }
                        headerParagraphs[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(headerParagraphs[i], fontSize);
                    }

                    // Identify checkbox topics - get checkbox row count)
                    int checkboxRowCount = 0;
                    // Counts checkbox cells, not rows, across every column of every emitted row.
                    // Only whether the count is above zero is used below, and that switches the
                    // table to the checkbox layout.
                    for (int rowNo = 0; rowNo < rowCount; rowNo++)
                    {
                        int colNo = 0;
                        while (colNo < cellCount)
                        {
                            // A read past the topic's real rows or cells, as with the five
                            // placeholder rows, throws and is swallowed here, so such a position
                            // counts as a non-checkbox.
                            try
                            {
                                object cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                                if (SurveyResults.IsCellACheckbox(cellValue))
                                {
                                    checkboxRowCount++;
                                }
                            }

                            catch (Exception)
                            {

                            }
                            colNo++;
                        }
                    }

                    // In the checkbox layout, two-column tables always use 10/90. Three- and
                    // four-column tables look only at the first row to decide which column holds
                    // the checkbox, and give that column the narrower share.
                    if (checkboxRowCount > 0)
                    {
                        if (cellCount == 2)
                        {
                            widths = new int[] { 10, 90 };
                        }

                        if (cellCount == 3)
                        {
                            if (rowCount > 0)
                            {
                                object firstCellCBXValue = topic.Table.Rows[0].Cells[0].Value;
                                if (SurveyResults.IsCellACheckbox(firstCellCBXValue))
                                {
                                    widths = new int[] { 26, 37, 37 };
                                }
                                // The second-cell test runs after the first, so if both leading
                                // cells of the first row are checkboxes, the second-column layout
                                // (37, 26, 37) wins.
                                object secondCellCBXValue = topic.Table.Rows[0].Cells[1].Value;
                                if (SurveyResults.IsCellACheckbox(secondCellCBXValue))
                                {
                                    widths = new int[] { 37, 26, 37 };
                                }
                            }
                        }
                        // Four columns follow the same rule: 22 percent for the checkbox column
                        // and 26 for each of the other three, totalling 100.
                        if (cellCount == 4)
                        {
                            if (rowCount > 0)
                            {
                                object firstCellCBXValue = topic.Table.Rows[0].Cells[0].Value;
                                if (SurveyResults.IsCellACheckbox(firstCellCBXValue))
                                {
                                    widths = new int[] { 22, 26, 26, 26 };
                                }
                                object secondCellCBXValue = topic.Table.Rows[0].Cells[1].Value;
                                if (SurveyResults.IsCellACheckbox(secondCellCBXValue))
                                {
                                    widths = new int[] { 26, 22, 26, 26 };
                                }
                            }
                        }
                    }

                    // The header row takes the computed widths. Content cells below reuse those
                    // widths only in the non-checkbox layout; the checkbox layout sets its own
                    // width on each cell from that cell's value.
                    CreateHeaderRowReportModernization(headerParagraphs, widths, "", informTable,
                                false, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    // Fill content rows
                    for (int rowNo = 0; rowNo < rowCount; rowNo++)
                    {
                        // Each row is filled with exactly cellCount cells before it is appended to
                        // the table.
                        Row row = new Row();
                        for (int colNo = 0; colNo < cellCount; colNo++)
                        {
                            // A value starts as a single space so a blank cell still produces a
                            // run; a populated call overwrites it with the stored response.
                            object cellValue = " ";
                            if (populateResponses)
                            {
                                cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                            }
                            // Blank form of a read-only table: checkbox columns show an unchecked
                            // box (false), read-only columns keep their fixed text and other
                            // columns stay blank. Blank forms of editable tables skip this block
                            // and keep the space.
                            if (!populateResponses && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                            {
                                if (topic.Table.Columns[colNo].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                                {
                                    cellValue = false;
                                }
                                else
                                {
                                    if (topic.Table.Columns[colNo].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                    {
                                        cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                                    }
                                    else
                                    {
                                        cellValue = " ";
                                    }
                                }
                            }
                            // A fresh cell, paragraph and run are made for each column. The
                            // paragraph is attached to the cell only in the single-line branches;
                            // later formatting of the paragraph therefore reaches the cell only
                            // there.
                            Cell cell = new Cell();
                            Paragraph paragraph = new Paragraph();
                            Run run = new Run();
                            // A null response becomes a space so the ToString calls below always
                            // have an object.
                            if (cellValue == null)
                            {
                                cellValue = " ";
                            }
                            // Multi-line values (containing CRLF) are translated and handed whole
                            // to GetGDPRDataPar, whose returned cell replaces the one created
                            // above. The colon splitting is not applied to them.
                            if (cellValue.ToString().Contains("\r\n"))
                            {
                                var substr = SurveyResults.Translations(surveyName, cellValue.ToString());
                                cell = SurveyResults.GetGDPRDataPar(substr);
                            }
                            else
                            {
                                var substr = SurveyResults.Translations(surveyName, cellValue.ToString());
                                // Single-line text containing a colon is split at the colons into
                                // separate runs, and the colon is put back on the first part only.
                                // For example, "Status: Open" yields the runs "Status:" and "
                                // Open".
                                if (substr.ToString().Contains(":"))
                                {
                                    string[] strSplitArr = substr.ToString().Split(':');
                                    List<Run> lstOfRuns = new List<Run>();
                                    if (strSplitArr.Length > 1)
                                    {
                                        strSplitArr[0] = strSplitArr[0] + ":";
                                        for (int idx = 0; idx < strSplitArr.Length; idx++)
                                        {
                                            Run currentRun = SurveyResults.GetRunFromObject(strSplitArr[idx]);
                                            if (idx == 0)
                                            {
                                                // Only the first run, the text up to the colon, has
                                                // Bold explicitly set to False. The later runs keep
                                                // whatever formatting GetRunFromObject gives them.
                                                currentRun.Bold = ExtendedBoolean.False;
                                            }
                                            lstOfRuns.Add(currentRun);
                                        }
                                        foreach (Run r in lstOfRuns)
                                        {
                                            paragraph.Add(r);
                                        }
                                        cell.Add(paragraph);
                                    }
                                    else
                                    {
                                        run = SurveyResults.GetRunFromObject(substr);
                                        paragraph.Add(run);
                                        cell.Add(paragraph);
                                    }
                                }
                                else
                                {
                                    run = SurveyResults.GetRunFromObject(substr);
                                    paragraph.Add(run);
                                    cell.Add(paragraph);
                                }

                            }
                            // Center alignment, and in the checkbox layout the 95 percent table
                            // width, are set again for every cell with the same values.
                            informTable.Alignment = HorizontalAlignmentType.Center;
                            if (checkboxRowCount > 0)
                            {
                                informTable.Width = new Width(TableWidthUnit.Percentage, 95);
                                // Two-column checkbox layout: a checkbox cell is centered at 10
                                // percent with font size 22, and a text cell takes 90 percent at
                                // 18.
                                if (cellCount == 2)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 10);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        // When a rowVerifier is supplied, it receives the topic,
                                        // the row's first cell as a bool and this cell's text. Any
                                        // runs it returns are appended after the cell's own text
                                        // in the same paragraph.
                                        if (rowVerifier != null)
                                        {
                                            // The unboxing cast requires the row's first cell to
                                            // hold a bool; a null or any other type throws here,
                                            // and nothing in this method catches it.
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 90);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                                // The three-column layout mirrors the two-column one, with 26
                                // percent for checkbox cells and 37 for text cells. Each cell's
                                // width follows its own value, not the column choice made from the
                                // first row.
                                if (cellCount == 3)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 26);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        if (rowVerifier != null)
                                        {
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 37);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                                // Four-column layout: 22 percent for checkbox cells and 26 for
                                // text cells. With checkboxes in a table of any other column
                                // count, content cells get no width or font size in this branch.
                                if (cellCount == 4)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 22);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        if (rowVerifier != null)
                                        {
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 26);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                                // The first cell's text decides the row's coloring; a null first
                                // cell reads as an empty string and so counts as unchecked.
                                var CellText = topic.Table.Rows[rowNo].Cells[0].Value?.ToString() ?? "";

                                // A row with a single cell uses this fixed placeholder as its
                                // title, so the mitigated-list lookup below compares the
                                // placeholder rather than a second cell.
                                var CellTopicTitle = "pelmevanDefaultCellString";
                                if (topic.Table.Rows[rowNo].Cells.Count > 1)
                                {
                                    CellTopicTitle = topic.Table.Rows[rowNo].Cells[1].Value?.ToString() ?? "";
                                }

                                // A checked box holds the bool true, whose text "True" upper-cases
                                // to "TRUE". Any other first-cell value, including false or plain
                                // text, marks the row as unchecked.
                                if (CellText.ToUpper().Equals("TRUE"))
                                {
                                    // Do nothing. The cell text is the checkbox text
                                }
                                else
                                {
                                    // Each cell's paragraph in an unchecked row is turned red, the
                                    // checkbox cell's own paragraph included.
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                                    // An unchecked row whose second-cell text is in
                                    // mitigatedIfUncheckedItems is recolored with "ccw",
                                    // overriding the red just applied. Each cell after the first
                                    // also gets a trailing " *" run before the recoloring.
                                    if (mitigatedIfUncheckedItems != null)
                                    {
                                        if (mitigatedIfUncheckedItems.Contains(CellTopicTitle))
                                        {
                                            if (colNo > 0) // The first cell was just checked to see if it was not in a state of true.
                                            {
                                                Run asteriskRun = new Run(" *");
                                                paragraph.Add(asteriskRun);
                                            }
                                            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Without checkboxes, each cell takes its column's precomputed
                                // width and the table font size.
                                cell.Width = new Width(TableWidthUnit.Percentage, widths[colNo]);
                                paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, fontSize);
                            }
                            // CellAlignment is applied to every cell, whichever layout produced
                            // it, before the cell joins the row.
                            OfficeWordAPIUtil.CellAlignment(cell);
                            row.Add(cell);
                        }
                        AddRowToTableReportModernization(informTable, row);
                    }

                    // A topic with no rows gets a single no-entries row at the table font size, so
                    // the table still has a row under its header.
                    if (rowCount == 0)
                    {
                        OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(informTable, fontSize);
                    }

                }
                return informTable;


            }
            else
                {
                return SurveyResults.NistTopicGetInformTableRedTextIfUnCheckedBoldTextBeforeColonCCWSupported(topic, populateResponses,
                    surveyName, cellFormatter, rowVerifier, mitigatedIfUncheckedItems);

            }
        }

        /// <summary>
        /// For a table-style topic, builds a CL inform table with responses populated and an empty
        /// survey name, appends it to the document body and returns it. Non-table topics add
        /// nothing and return null. The legacy path receives only the document and the topic, so
        /// cellFormatter and rowVerifier do not reach it.
        /// </summary>
        public static Table CLTopicDetailsInformTableOnlyReportModernization(WordDocument doc, Topic topic, 
            Func<Topic, List<Paragraph>> cellFormatter = null,
            Func<Topic, bool, string, List<Run>> rowVerifier = null)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                bool populateResponses = true;
                string surveyName = "";
                Table informTable = null;

                if (topic.Style == TopicStyle.Table)
                {
                    informTable = CLTopicGetInformTableReportModernization(topic, populateResponses, surveyName, cellFormatter, rowVerifier);
                    if (informTable != null) { doc.Body.Add(informTable); }

                }
                return informTable;
            }
            else
            {
                return SurveyResults.CLTopicDetailsInformTableOnly(doc, topic);

            }
        }
        /// <summary>
        /// Uses the same column, width, checkbox-detection and row logic as the NIST builder above,
        /// but without colon splitting or red and "ccw" coloring: each single-line value becomes
        /// one run. The header-row builder gets true as its first flag, where the NIST builder
        /// passes false. The table is returned and not added to any document.
        /// </summary>
        public static Table CLTopicGetInformTableReportModernization(Topic topic, bool populateResponses, string surveyName, Func<Topic, List<Paragraph>> cellFormatter = null, 
            Func<Topic, bool, string, List<Run>> rowVerifier = null)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Table informTable = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                if (topic.Style == TopicStyle.Table && cellFormatter == null)
                {
                    int cellCount = topic.Table.Columns.Count;
                    int rowCount = topic.Table.Rows.Count;
                    // Five placeholder rows for blank editable forms, as in the NIST builder.
                    if (topic.Table.Permissions != TablePermissions.None && !populateResponses)
                    {
                        rowCount = 5;
                    }
                    int[] widths = new int[cellCount];
                    int total = 0;
                    int fontSize = 18;
                    if (cellCount == 12)
                        fontSize = 15;
                    if (cellCount == 11)
                        fontSize = 17;

                    // Even split with the remainder on the last column. For example, 4 columns
                    // give 25 each, while 6 columns give five columns of 16 and a last column of
                    // 20.
                    for (int i = 0; i < cellCount; i++)
                    {
                        widths[i] = 100 / cellCount;
                        if (i == cellCount - 1)
                        {
                            widths[i] = 100 - total;
                        }
                        total += 100 / cellCount;
                    }


                    if (topic != null)
                    {
                        if (!String.IsNullOrEmpty(topic.Name))
                        {
                            // Six-column validation tables use 40 plus five columns of 12.
                            if (topic.Id.StartsWith("PD_VALIDATION_TABLE_"))
                            {
                                if (cellCount == 6)
                                {
                                    widths = new int[] { 40, 12, 12, 12, 12, 12 };
                                }
                            }
                        }
                    }

                    Paragraph[] headerParagraphs = new Paragraph[cellCount];
                    // First column is left justified, other columns are centered
                    for (int i = 0; i < cellCount; i++)
                    {
                        if (i == 0)
                        {
                            headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header),
                            HorizontalAlignmentType.Left, bold: true);
                        }
                        else
                        {
                            headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(SurveyResults.Translations(surveyName, topic.Table.Columns[i].Header),
                            HorizontalAlignmentType.Center, bold: true);
                        }
                        headerParagraphs[i] = OfficeWordAPIUtil.ChangeParagraphFontSize(headerParagraphs[i], fontSize);
                    }

                    // Identify checkbox topics - get checkbox row count)
                    int checkboxRowCount = 0;
                    // Checkbox cells are counted across the emitted rows. Out-of-range reads from
                    // placeholder rows are swallowed by the catch and count as non-checkboxes.
                    for (int rowNo = 0; rowNo < rowCount; rowNo++)
                    {
                        int colNo = 0;
                        while (colNo < cellCount)
                        {
                            try
                            {
                                object cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                                if (SurveyResults.IsCellACheckbox(cellValue))
                                {
                                    checkboxRowCount++;
                                }
                            }

                            catch (Exception)
                            {

                            }
                            colNo++;
                        }
                    }

                    // Checkbox-layout widths are chosen from the column count and the first row,
                    // with the same values and the same second-cell-wins order as the NIST
                    // builder.
                    if (checkboxRowCount > 0)
                    {
                        if (cellCount == 2)
                        {
                            widths = new int[] { 10, 90 };
                        }

                        if (cellCount == 3)
                        {
                            if (rowCount > 0)
                            {
                                object firstCellCBXValue = topic.Table.Rows[0].Cells[0].Value;
                                if (SurveyResults.IsCellACheckbox(firstCellCBXValue))
                                {
                                    widths = new int[] { 26, 37, 37 };
                                }
                                object secondCellCBXValue = topic.Table.Rows[0].Cells[1].Value;
                                if (SurveyResults.IsCellACheckbox(secondCellCBXValue))
                                {
                                    widths = new int[] { 37, 26, 37 };
                                }
                            }
                        }
                        if (cellCount == 4)
                        {
                            if (rowCount > 0)
                            {
                                object firstCellCBXValue = topic.Table.Rows[0].Cells[0].Value;
                                if (SurveyResults.IsCellACheckbox(firstCellCBXValue))
                                {
                                    widths = new int[] { 22, 26, 26, 26 };
                                }
                                object secondCellCBXValue = topic.Table.Rows[0].Cells[1].Value;
                                if (SurveyResults.IsCellACheckbox(secondCellCBXValue))
                                {
                                    widths = new int[] { 26, 22, 26, 26 };
                                }
                            }
                        }
                    }

                    // The first flag is true here and false in the NIST builder; the second flag
                    // is false in both.
                    CreateHeaderRowReportModernization(headerParagraphs, widths, "", informTable,
                                true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    // Fill content rows
                    for (int rowNo = 0; rowNo < rowCount; rowNo++)
                    {
                        Row row = new Row();
                        for (int colNo = 0; colNo < cellCount; colNo++)
                        {
                            object cellValue = " ";
                            if (populateResponses)
                            {
                                cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                            }
                            // Blank forms of read-only tables show unchecked boxes in checkbox
                            // columns, keep fixed text in read-only columns and leave other
                            // columns blank.
                            if (!populateResponses && topic.Table.Permissions == SurveyHelper.TablePermissions.None)
                            {
                                if (topic.Table.Columns[colNo].ColumnStyle == SurveyHelper.ColumnStyle.CheckBox)
                                {
                                    cellValue = false;
                                }
                                else
                                {
                                    if (topic.Table.Columns[colNo].ColumnStyle == SurveyHelper.ColumnStyle.ReadOnly)
                                    {
                                        cellValue = topic.Table.Rows[rowNo].Cells[colNo].Value;
                                    }
                                    else
                                    {
                                        cellValue = " ";
                                    }
                                }
                            }
                            Cell cell = new Cell();
                            Paragraph paragraph = new Paragraph();
                            Run run = new Run();
                            if (cellValue == null)
                            {
                                cellValue = " ";
                            }
                            // Multi-line values go to GetGDPRDataPar, whose returned cell replaces
                            // the new one. Everything else becomes a single translated run, with
                            // no colon handling.
                            if (cellValue.ToString().Contains("\r\n"))
                            {
                                var substr = SurveyResults.Translations(surveyName, cellValue.ToString());
                                cell = SurveyResults.GetGDPRDataPar(substr);
                            }
                            else
                            {
                                var substr = SurveyResults.Translations(surveyName, cellValue.ToString());
                                run = SurveyResults.GetRunFromObject(substr);
                                paragraph.Add(run);
                                cell.Add(paragraph);
                            }
                            informTable.Alignment = HorizontalAlignmentType.Center;
                            // Checkbox layout: the table width becomes 95 percent, checkbox cells
                            // are centered at font size 22, and text cells use 18 with any
                            // rowVerifier runs appended.
                            if (checkboxRowCount > 0)
                            {
                                informTable.Width = new Width(TableWidthUnit.Percentage, 95);
                                if (cellCount == 2)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 10);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        if (rowVerifier != null)
                                        {
                                            // As in the NIST builder, the row's first cell must
                                            // hold a bool for this cast to succeed.
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 90);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                                if (cellCount == 3)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 26);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        if (rowVerifier != null)
                                        {
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 37);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                                if (cellCount == 4)
                                {
                                    if (SurveyResults.IsCellACheckbox(cellValue))
                                    {
                                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                                        cell.Width = new Width(TableWidthUnit.Percentage, 22);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 22);
                                    }
                                    else
                                    {
                                        if (rowVerifier != null)
                                        {
                                            var rv = rowVerifier(topic, (bool)topic.Table.Rows[rowNo].Cells[0].Value, cellValue.ToString());
                                            if (rv != null)
                                            {
                                                foreach (var r in rv)
                                                {
                                                    paragraph.Add(r);
                                                }
                                            }
                                        }
                                        cell.Width = new Width(TableWidthUnit.Percentage, 26);
                                        paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 18);
                                    }
                                }
                            }
                            else
                            {
                                // Without checkboxes, each cell takes its precomputed column width
                                // and the table font size.
                                cell.Width = new Width(TableWidthUnit.Percentage, widths[colNo]);
                                paragraph = OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, fontSize);
                            }
                            OfficeWordAPIUtil.CellAlignment(cell);
                            row.Add(cell);
                        }
                        AddRowToTableReportModernization(informTable, row);
                    }

                    // An empty topic gets a no-entries row from this class's own helper, not the
                    // OfficeWordAPIUtil one used by the NIST builder.
                    if (rowCount == 0)
                    {
                        GDPRAddRowToTableNoEntriesReportModernization(informTable, fontSize);
                    }

                }
                return informTable;


            }
            else
            {
                return SurveyResults.CLTopicGetInformTable(topic, populateResponses, surveyName, cellFormatter, rowVerifier);

            }
        }
        /// <summary>
        /// Appends to the document body a one-row, one-cell table that holds the given paragraphs.
        /// The table has a 3D border of width 10 on all four sides, in the table header background
        /// color. The caller's paragraph objects are modified and placed in the cell as they are,
        /// and an empty list yields a table with one empty cell.
        /// </summary>
        public static void AddBorderedTextBlockNistReportModernization(WordDocument doc, List<Paragraph> paragraphs)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The string is passed to BasicTableReportModernization as the table type; the
                // four borders assigned below are set on the table it returns.
                Table table2 = BasicTableReportModernization("bordered text NIST");
                table2.BottomBorder = new BottomBorder(StandardBorderStyle.Threed)
                {
                    Width = 10,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };
                table2.TopBorder = new TopBorder(StandardBorderStyle.Threed)
                {
                    Width = 10,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };
                table2.LeftBorder = new LeftBorder(StandardBorderStyle.Threed)
                {
                    Width = 10,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };
                table2.RightBorder = new RightBorder(StandardBorderStyle.Threed)
                {
                    Width = 10,
                    Color = OfficeWordAPIUtil.TableHeaderBackgroundColor
                };
                Cell cell = new Cell();

                foreach (Paragraph paragraph in paragraphs)
                {

                    // Right-indent adjustment is switched off on each paragraph before it goes
                    // into the cell.
                    paragraph.AdjustRightIndent = ExtendedBoolean.False;
                    cell.Content.Add(paragraph);
                }

                Row row3 = new Row();
                row3.Content.Add(cell);

                table2.Content.Add(row3);

                doc.Body.Add(table2);


            }
            else
            {
                OfficeApiUtil.AddBorderedTextBlockNist(doc, paragraphs);

            }
        }

        /// <summary>
        /// Adds a bookmark id and a numbered subsection title for the first topic or follow-up
        /// matching topicId, then advances topicCount. With categoryCount 3, topicCount 2 and a
        /// matching topic, the text is "3.2 " followed by the translated topic name, and topicCount
        /// becomes 3. If nothing matches, no entry is added and the counter is unchanged. Unlike
        /// the other methods here, it does not check the modernization flag.
        /// </summary>
        public static void AddCLIModernResponseVerificationToCSubsectionKvP(List<KeyValuePair<string, string>> subsectionIdsAndTextKVPs, Survey.Model.Survey clws, string topicId, int categoryCount, ref int topicCount)
        {
            List<Topic> matchingTopicsAndFollowups = SurveyHelper.GetTopicOrFollowupTopicWithId(clws, topicId);
            if (matchingTopicsAndFollowups.Count > 0)
            {
                Topic topic = matchingTopicsAndFollowups[0];
                string bookmarkId = SurveyResults.GetBookmarkId(topic.Id);
                string subsectionText = categoryCount.ToString() + "." + topicCount.ToString() + " " + SurveyResults.Translations(clws.Name, topic.Name);
                subsectionIdsAndTextKVPs.Add(new KeyValuePair<string, string>(bookmarkId, subsectionText));
                topicCount++;
            }
        }
        /// <summary>
        /// Looks up topicId among the survey's topics and follow-ups and renders only the first
        /// match through OutputSingleCLTopicReportModernization. It returns null when nothing
        /// matches; otherwise it returns whatever that renderer returns.
        /// </summary>
        public static Table OutputSingleCLTopicIdReportModernization(WordDocument doc, Survey.Model.Survey sourceSurvey, string topicId, 
            Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null,
    List<string> exceptFollowupTopicIds = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Table informTable = null;
                List<Topic> matchingTopicsAndFollowups = SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
                if (matchingTopicsAndFollowups.Count > 0)
                {
                   
                    informTable = OutputSingleCLTopicReportModernization(doc, matchingTopicsAndFollowups[0], cellFormatter, rowVerifier, exceptFollowupTopicIds);
                }
                return informTable;
            } else
            {
                return SurveyResults.OutputSingleCLTopicId(doc, sourceSurvey, topicId, cellFormatter, rowVerifier, exceptFollowupTopicIds);
            }
        }
        /// <summary>
        /// Works like the method above, but passes category and the current topicCount for heading
        /// numbering, and increments topicCount only when a topic is found, so a miss leaves no gap
        /// in the numbering. On the legacy path the counter is passed by ref to SurveyResults, so
        /// that routine can update it.
        /// </summary>
        public static Table OutputSingleCLTopicIdWithHeadingNumberReportModernization(WordDocument doc, Survey.Model.Survey sourceSurvey, string topicId, int category, ref int topicCount,
            Func<Topic, List<Paragraph>> cellFormatter = null, Func<Topic, bool, string, List<Run>> rowVerifier = null,
            List<string> exceptFollowupTopicIds = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Table informTable = null;
                List<Topic> matchingTopicsAndFollowups = SurveyHelper.GetTopicOrFollowupTopicWithId(sourceSurvey, topicId);
                if (matchingTopicsAndFollowups.Count > 0)
                {

                    informTable = OutputSingleCLTopicReportModernization(doc, matchingTopicsAndFollowups[0], cellFormatter, rowVerifier, exceptFollowupTopicIds, category, topicCount);
                    // The increment comes after the call, so the renderer receives this topic's
                    // number. For example, with topicCount 4 the renderer gets 4 and the caller
                    // continues with 5.
                    topicCount++;
                }
                return informTable;

            } else
            {
                return SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, sourceSurvey, topicId, category, ref topicCount, cellFormatter, rowVerifier, exceptFollowupTopicIds);
            }

            
        }

    }
}
