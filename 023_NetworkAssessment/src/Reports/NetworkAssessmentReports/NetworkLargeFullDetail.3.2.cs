/*
 * Writes the shared-printer permissions table. Shares are sorted, and a Heading 2 with the domain
 * opens the section. A two-row header places Full Control, Change and Read under one Share
 * Permissions heading. Each share yields one row per trustee: the first column holds the share
 * name and path, merged vertically down those rows, then comes the trustee name, then check or X
 * marks chosen from the decoded access mask and the ACE type. A share with no trustees gets one
 * row with empty cells. Every second share is shaded, and styling, mark size and alignment are
 * applied before the table is added through the page chunk manager and returned.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Utility.Profiling;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        public static Table AddSharedPrinterTable(ref WordDocument assessmentDoc, string domain,
                                                  List<SqlShare> list, bool firstTable, int headingFontSize,
                                                  int fontSize, PageChunkManager pcm)
        {
            // Passes the class-wide _colorHeaderRowColor as the heading colour for callers that
            // give none.
            return AddSharedPrinterTable(ref assessmentDoc, domain, list, firstTable, headingFontSize,
                                         fontSize, _colorHeaderRowColor, pcm);
        }

        public static Table AddSharedPrinterTable(ref WordDocument assessmentDoc, string domain,
                                                  List<SqlShare> list, bool firstTable, int headingFontSize,
                                                  int fontSize, Color headingRowColor, PageChunkManager pcm)
        {
            // Sorting is done in place on the caller's list, and the shares appear in the table in
            // the comparer's order.
            var comparer = new SqlShareComparer();
            list.Sort(comparer);

            #region table headers
            // Only tables after the first get a blank paragraph ahead of the heading.
            if(!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table basicTable = OfficeWordAPIUtil.BasicTable();

            // The first header row has three cells; the last one spans three grid columns so that
            // it sits above the three permission columns of the second row.
            var row1 = new Row();
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S371", "Shared Printer"),
                                                      HorizontalAlignmentType.Left, true, false, false, 38, "center");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S372", "User/Group"),
                                                      HorizontalAlignmentType.Left, true, false, false, 35, "center");
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S373", "Share Permissions"),
                                                      HorizontalAlignmentType.Center, true, false, false, 27, "bottom");

            // GridSpan 3 matches the three permission cells (Full Control, Change, Read) that the
            // second header row puts beneath this cell.
            cell3.GridSpan = 3;
            // Restart here, paired with Continue on the first two cells of the second row, merges
            // "Shared Printer" and "User/Group" down through both header rows.
            cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);

            // The second header row has two blank cells that continue the merges above and three
            // narrow permission labels, so that column counts line up with the five-cell data
            // rows.
            var row2 = new Row();
            Cell cell21 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30, "");
            Cell cell22 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30, "");
            Cell cell23 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S374", "Full Control"), HorizontalAlignmentType.Center,
                                                       false, false, false, 9, "");
            Cell cell24 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S375", "Change"), HorizontalAlignmentType.Center,
                                                       false, false, false, 9, "");
            Cell cell25 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring("Full Detail Report", "S376", "Read"), HorizontalAlignmentType.Center,
                                                       false, false, false, 9, "");

            cell21.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            cell22.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            cell23.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell24.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell25.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            row2.Add(cell21);
            row2.Add(cell22);
            row2.Add(cell23);
            row2.Add(cell24);
            row2.Add(cell25);

            // Both rows go in as header rows and are marked as repeating heading rows, which keeps
            // the two-row heading together.
            OfficeWordAPIUtil.AddHeaderRowToTable(basicTable, row1, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(basicTable, row2, 0);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row2);

            #endregion

            #region table content
            // printednums counts shares, not rows, and its parity decides shading further down;
            // shares without trustees still advance it.
            var printednums = 0;
            foreach(SqlShare sq in list)
            {
                ++printednums;
                // A share with no trustees still gets one row: name (and path) in the first
                // column, blanks elsewhere, added without row colour and never shaded.
                if(sq.trusteeList.Count == 0)
                {
                    var row = new Row();
                    var cells = new Cell[5];
                    for(int i = 0; i < cells.Length; ++i)
                        cells[i] = new Cell();
                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(sq.name,
                         HorizontalAlignmentType.Left, false, false, false));
                    // A non-empty path appears as a second paragraph in parentheses under the
                    // share name.
                    if(sq.path != "")
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + sq.path + ")",
                          HorizontalAlignmentType.Left, false, false, false));
                    }
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    for(int j = 0; j < cells.Length; ++j)
                    {
                        row.Add(cells[j]);
                    }
                    OfficeWordAPIUtil.AddRowToTable_NoColor(basicTable, row, 1);
                }
                else
                {
                    // One row is built per trustee, so a share with three trustees takes three
                    // table rows.
                    for(var j = 0; j < sq.trusteeList.Count; ++j)
                    {
                        Trustee t = sq.trusteeList[j];
                        var row = new Row();
                        var cells = new Cell[5];
                        for(var k = 0; k < cells.Length; ++k)
                            cells[k] = new Cell();
                        OfficeWordAPIUtil.AddRowToTable(basicTable, row, 1);

                        // Only the first trustee row carries the share name and starts a vertical
                        // merge; later rows continue it, so the name shows once across all of that
                        // share's rows.
                        if(j == 0)
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph(sq.name,
                                 HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            if(sq.path != "")
                            {
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + sq.path + ")",
                                  HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false,
                                                                           false, false, "tabletext"));
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }
                        cells[0].RightBorder = new RightBorder(StandardBorderStyle.Single); //rightBorderOfVerticallyMerged

                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(t.Name, HorizontalAlignmentType.Left, false,
                                                                       false, false, "tabletext"));

                        //decode mask
                        uint u = 0;
                        // If AccessMask does not parse as an unsigned integer, u is 0, and the
                        // permission columns are filled from the formatted value of 0.
                        uint.TryParse(t.AccessMask, out u);
                        // The "g" format lists the flag names set in the value, separated by
                        // commas; removing spaces and splitting gives one list entry per name. For
                        // example, a value with only FileReadData and FileWriteData set yields
                        // those two names.
                        string mask = Enum.Format(typeof(Mask), (Mask)u, "g");
                        var masks = mask.Replace(" ", string.Empty).Split(',').ToList();

                        // Full Control is marked only when the formatted mask splits into exactly
                        // 14 names; any other count leaves the cell blank.
                        if(masks.Count == 14)
                        {
                            // An AceType of "0" gives a check mark, and any other value gives an
                            // X. This rule is repeated for each permission column that has its
                            // flag.
                            if(t.AceType == "0")
                                cells[2].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[2].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false, false));
                        }

                        // The Change column depends only on the FileWriteData flag, whatever the
                        // Full Control result.
                        if(masks.Contains("FileWriteData"))
                        {
                            if(t.AceType == "0")
                                cells[3].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[3].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false, false));
                        }

                        // The Read column depends only on the FileReadData flag.
                        if(masks.Contains("FileReadData"))
                        {
                            if(t.AceType == "0")
                                cells[4].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[4].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false, false));
                        }

                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        for(var k = 0; k < cells.Length; ++k)
                        {
                            row.Add(cells[k]);
                            // Shading every cell when printednums is even shades all trustee rows
                            // of the 2nd, 4th, 6th… share. With shares A, B and C, only B's rows
                            // are shaded.
                            if(printednums % 2 == 0)
                                OfficeWordAPIUtil.SetCellShade(cells[k]);
                        }
                    }
                }
            }


            #endregion

            // Styling, row colour, text size, mark size and alignment run after all rows exist, so
            // each pass covers the whole table; check and X marks are resized to 28.
            OfficeWordAPIUtil.ApplyTableStyle(basicTable, 0, true, 0);
            OfficeWordAPIUtil.SetRowColor(basicTable, 1, "tablebackground", "tablecolor");
            OfficeWordAPIUtil.TableTextSize(basicTable);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(basicTable, 28);
            OfficeWordAPIUtil.TableAlignment(basicTable);
            // The table is added to the document through the page chunk manager, with 21 passed as
            // the extra argument.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, basicTable, 21);

            // Trace marker for the end of the table build.
            Profiler.Trace("End");
            return basicTable;
        }
    }
}
