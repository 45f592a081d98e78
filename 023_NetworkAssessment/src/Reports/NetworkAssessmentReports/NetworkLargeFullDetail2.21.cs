/*
 * Builds the VMware part of a Word assessment report for one domain: a Heading 3 title, then a
 * table of VMware hosts and their guest virtual machines. The caller passes the host list, the
 * report data and a PageChunkManager; the finished table and the manager go together to
 * OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns. The onlySummary flag on the data limits
 * how many hosts are written and adds a closing paragraph that counts the hosts left out. A host
 * with no guest rows gets one row, and a host with guest rows gets one row per guest. NumDots is a
 * separate helper that formats dotted section numbers.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using static NetworkAssessment.Survey.Model.Survey;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Writes one domain's host table into assessmentDoc. The list is sorted in place, so the
        /// caller sees the new order afterwards. The list must hold at least as many entries as the
        /// row limit returned by ComplianceHelper.GetMaxRows, because hosts are read by index up to
        /// that limit.
        /// </summary>
        public static void AddVMwareServerTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, string domainName,
            List<SqlVMwareServer> list, bool firstTable, PageChunkManager pcm)
        {
            // Every table after the first is set apart from the one before it by a blank
            // paragraph.
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            SqlVMwareServerComparer compare = new SqlVMwareServerComparer();
            list.Sort(compare);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, columnfactor: 10);

            // Width shares for the five body columns (host, guest name, state, OS, notes). They
            // add up to 25+22+7+21+25 = 100.
            int[] colWidthArray = { 25, 22, 7, 21, 25};

            Row headerRow1 = new Row();

            Cell cellName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S357", "Host"), HorizontalAlignmentType.Center, true, false, false, colWidthArray[0], "center");
            // The guest header covers the four guest columns, so it gets the remaining width (100
            // - 25 = 75) and a grid span of 4.
            Cell cellVersion = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S486", "VMware Guest Information"), HorizontalAlignmentType.Center, true, false, false, 100 - colWidthArray[0], "");
            cellVersion.GridSpan = 4;
            cellName.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cellVersion.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerRow1.Add(cellName);
            headerRow1.Add(cellVersion);

            Row headerRow2 = new Row();

            // The second header row leaves the host column blank and labels each of the four guest
            // columns underneath the spanning header.
            Cell blankCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, colWidthArray[0], "");
            Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, colWidthArray[1], "");
            Cell stateCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S360", "State"), HorizontalAlignmentType.Center, false, false, false, colWidthArray[2], "");
            Cell osCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Center, false, false, false, colWidthArray[3], "");
            Cell notesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S361", "Notes"), HorizontalAlignmentType.Center, false, false, false, colWidthArray[4], "");
            
            blankCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            nameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            stateCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            osCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            notesCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            headerRow2.Add(blankCell);
            headerRow2.Add(nameCell);
            headerRow2.Add(stateCell);
            headerRow2.Add(osCell);
            headerRow2.Add(notesCell);

            // The two header rows are added in order, so the spanning title sits above the
            // per-column labels.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow1, columnfactor: 10,
                borders: true, autoSizesizeAllColumns: true, addParagraphAligmentCenterCell:true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow2, columnfactor: 10,
                borders: true, autoSizesizeAllColumns: true, addParagraphAligmentCenterCell:true);
            
            // With onlySummary set, this value can be smaller than list.Count. The hosts left out
            // are counted again at the end of the method.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);

            // This counts hosts, not table rows, so shading alternates per host. For example, the
            // second host (rowCount 1) has every one of its guest rows shaded.
            int rowCount = 0;
            for (int i = 0; i < maxRows; i++)
            {
                SqlVMwareServer server = list[i];

                // A host with no guests still gets one row: its name in the first cell and a fixed
                // placeholder in the guest name column.
                if (server.vmwareGuestRows.Count == 0)
                {
                    Row row = new Row();

                    Cell[] cell = new Cell[colWidthArray.Length];
                    for (int v = 0; v < cell.Length; v++) cell[v] = new Cell();

                    cell[0].Add(OfficeWordAPIUtil.CreateParagraph(server.name, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                    // The version goes on its own line in parentheses below the host name, and
                    // only when the version is not empty.
                    if (server.version != "")
                    {
                        cell[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + server.version + ")", HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                    }
                    cell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    string name = "No VMs detected",
                        os = "",
                        notes = "",
                        state = "";

                    cell[1].Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                    cell[2].Add(OfficeWordAPIUtil.CreateParagraph(state, HorizontalAlignmentType.Center, false, false, false, styleID: "tabletext"));
                    cell[3].Add(OfficeWordAPIUtil.CreateParagraph(os, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                    cell[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));

                    for (int v = 0; v < cell.Length; v++)
                    {
                        if (rowCount % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(cell[v]);

                        row.Add(cell[v]);
                    }

                    table.Add(row);
                }
                else
                {
                    // One table row per guest. All the rows of one host share the same shading
                    // because rowCount only advances after the loop ends.
                    for (int x = 0; x < server.vmwareGuestRows.Count; x++)
                    {
                        DataRow dataRow = server.vmwareGuestRows[x];
                        Row row = new Row();
                        Cell[] cell = new Cell[colWidthArray.Length];
                        for (int v = 0; v < cell.Length; v++) cell[v] = new Cell();

                        // Only the first guest row shows the host name and version. This keeps the
                        // host from repeating down the column.
                        if (x==0)
                        {
                            cell[0].Add(OfficeWordAPIUtil.CreateParagraph(server.name, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                            if (server.version != "")
                            {
                                cell[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + server.version + ")", HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                            }
                            cell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            // Later guest rows get an empty paragraph in the host cell, with merge
                            // type None instead of Restart.
                            OfficeApiUtil.AddEmptyParagraph(cell[0]);
                            cell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                        // The guest fields are read by column name from the guest DataRow with
                        // SQLiteDatabase.GetStringFromDataRow.
                        string name = SQLiteDatabase.GetStringFromDataRow(dataRow, "name"),
                            os = SQLiteDatabase.GetStringFromDataRow(dataRow, "operatingSystem"),
                            notes = SQLiteDatabase.GetStringFromDataRow(dataRow, "notes"),
                            state = SQLiteDatabase.GetStringFromDataRow(dataRow, "state");

                        cell[1].Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                        cell[2].Add(OfficeWordAPIUtil.CreateParagraph(state, HorizontalAlignmentType.Center, false, false, false, styleID: "tabletext"));
                        cell[3].Add(OfficeWordAPIUtil.CreateParagraph(os, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));
                        cell[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Justified, false, false, false, styleID: "tabletext"));

                        for (int v = 0; v < cell.Length; v++)
                        {
                            if (rowCount % 2 == 1)
                                OfficeWordAPIUtil.SetCellShade(cell[v]);

                            row.Add(cell[v]);
                        }

                        ReportModernUtil.AddRowToTableReportModernization(table, row, columnfactor: 10);
                    }
                }
                rowCount++;
            }

            // The text size is set only after every row has been added, so it covers the header
            // and body cells alike.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // In summary mode, a note after the table states how many hosts were left out. For
            // example, 12 hosts with a limit of 5 gives "7 …" followed by the plural suffix from
            // ComplianceHelper.HasS.
            if (data.onlySummary)
            {
                int diff = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, diff.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S362", "additional Hyper-V Server")
                    + ComplianceHelper.HasS(diff, InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report.")
                    , HorizontalAlignmentType.Justified, false, true, false);
            }
        }
        
        /// <summary>
        /// Builds a section number followed by " - ". Each optional part is added only when it is
        /// zero or more, and each part is checked on its own. NumDots(3, 2) gives "3.2 - ",
        /// NumDots(1) gives "1 - ", and NumDots(1, -1, 4) gives "1.4 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string str = count.ToString() ?? "";
            if (count2 > -1)
            {
                str += "." + count2.ToString();
            }
            if (count3 > -1)
            {
                str += "." + count3.ToString();
            }
            // The trailing separator is always added, so the result is ready to have a title
            // appended.
            str += " - ";

            return str;
        }
    }
}
