/*
 * Builds two parts of a Word assessment report through the Independentsoft Word API. The first is
 * a per-domain security table that lists each computer's endpoint protection products and shows
 * whether each one is on and current. The second is a listening-ports section that writes one
 * table per domain. The security table is built in chunks: each chunk starts a fresh table with
 * two heading rows, takes up to SPLIT_TABLE_AT_ROW_COUNT computers, and goes to the page chunk
 * manager before the next chunk begins. For each computer, AssessmentData supplies four lists of
 * product entries, and the computer gets as many rows as its longest list. The listening-ports
 * section writes the "No Domain" group last and adds a notice if the per-domain loop wrote
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment;
using System.Runtime.ConstrainedExecution;
using System.Security.Policy;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using Ionic.Zip;
using Independentsoft.Office.Word.Tables;
using Table = Independentsoft.Office.Word.Tables.Table;
using System.Web;
using Utility.Profiling;
using NetworkAssessment.IL8N;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using NetworkAssessment.Util;
using MindFusion.Charting;
using MindFusion.Drawing;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        /// Writes the security table for one domain and returns the last chunk table built. The
        /// result is null when no chunk ran, for example when the dictionary is empty or maxRows is
        /// zero. Earlier chunks are already in the document through pcm, so the return value is
        /// only the final one. Computers are taken in the dictionary's key order, which for a
        /// SortedDictionary is sorted by computer name.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddSecurityAndBackupTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, Computer> computerDict, bool firstTable, List<int> decommissionedComputerIds, bool isHipaa, string[] savedServices, PageChunkManager pcm)
        {
            // An extra spacer paragraph goes in only before the second and later domain tables, so
            // the first domain sits closer to whatever came before it.
            if (firstTable == false)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The dictionary is copied to a list so the shared index computerMax can pick entries
            // by position across both the chunk loop and the row loop.
            List<KeyValuePair<string, Computer>> computers = computerDict.ToList();
            // maxRows caps how many entries are consumed in total, and it depends on whether only
            // a summary is wanted. Decommissioned computers are skipped later, but they still use
            // up one of these slots.
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, computers.Count);

            // computerMax is the position of the next entry to consume. The outer and inner loops
            // both advance it, so the state carries over from one chunk to the next.
            int computerMax = 0;
            Table table = null;

            // Each pass builds one chunk table. The loop ends when the list runs out or the cap is
            // reached.
            while (computerMax < computers.Count)
            {
                // The condition computerMax + 1 > maxRows is the same as computerMax >= maxRows.
                // With maxRows 25, entries 0 to 24 are consumed and the loop stops when
                // computerMax reaches 25.
                if (computerMax + 1 > maxRows)
                {
                    break;
                }

                //This whole process for the table detail 
                table = OfficeWordAPIUtil.BasicTable();

                // bb and rb are shared border objects, styled single and white. They are attached
                // to several heading cells further down.
                Row securityCenterMain = new Row();
                BottomBorder bb = new BottomBorder();
                bb.Style = StandardBorderStyle.Single;
                bb.Color = OfficeWordAPIUtil.WhiteTextColor;
                RightBorder rb = new RightBorder();
                rb.Style = StandardBorderStyle.Single;
                rb.Color = OfficeWordAPIUtil.WhiteTextColor;

                // The first heading row spans 1 + 3 + 3 + 2 + 2 = 11 grid columns using GridSpan.
                // This matches the 11 cells in the sub-heading row and in every data row. The last
                // numeric argument and the "center" string are passed straight to CreateCell.
                Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 18, "center");
                cell0.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S390", "Anti-virus"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 24, "center");
                cell1.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                cell1.GridSpan = 3;
                Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S391", "Anti-spyware"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 24, "center");
                cell2.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                cell2.GridSpan = 3;
                Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S392", "Firewall"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 14, "center");
                cell3.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                cell3.GridSpan = 2;
                Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S393", "Backup"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 20, "center");
                cell4.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                cell4.GridSpan = 2;
                securityCenterMain.Add(cell0);
                securityCenterMain.Add(cell1);
                securityCenterMain.Add(cell2);
                securityCenterMain.Add(cell3);
                securityCenterMain.Add(cell4);

                Row securityCenterHeader = new Row();
                // Under the Computer Name title sits a blank cell with a None merge marker. The
                // code pairs Restart above with None below wherever a cell should continue the one
                // above it, and the data rows use the same pattern.
                Cell cellSC0 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 18, "");
                cellSC0.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);

                Cell cellSC1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 10, "");
                cellSC1.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 4, "");
                cellSC2.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 10, "");
                cellSC3.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                Cell cellSC5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 10, "");
                cellSC5.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 4, "");
                cellSC6.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 10, "");
                cellSC7.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                Cell cellSC9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 10, "");
                cellSC9.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S394", "On"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 4, "");
                cellSC6.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                Cell cellSC11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S395", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 10, "");
                cellSC7.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                Cell cellSC13 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 10, "");
                cellSC9.VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                securityCenterHeader.Add(cellSC0);
                securityCenterHeader.Add(cellSC1);
                securityCenterHeader.Add(cellSC2);
                securityCenterHeader.Add(cellSC3);
                securityCenterHeader.Add(cellSC5);
                securityCenterHeader.Add(cellSC6);
                securityCenterHeader.Add(cellSC7);
                securityCenterHeader.Add(cellSC9);
                securityCenterHeader.Add(cellSC10);
                securityCenterHeader.Add(cellSC13);
                securityCenterHeader.Add(cellSC11);

                // Both heading rows are inserted at index 0, with the title row first and the
                // sub-heading row second, before any data rows are added.
                OfficeWordAPIUtil.AddHeaderRowToTable(table, securityCenterMain, 0);
                OfficeWordAPIUtil.AddHeaderRowToTable(table, securityCenterHeader, 0);

                // Both heading rows are flagged as table heading rows. Because every chunk is its
                // own table, the flags are set again on each new pair of rows.
                OfficeWordAPIUtil.AddTableHeadingRowRepeat(securityCenterMain);
                OfficeWordAPIUtil.AddTableHeadingRowRepeat(securityCenterHeader);
                // The borders are attached after the rows have already been added to the table. A
                // white bottom border goes under each group title, and white right borders go on
                // some sub-heading cells.
                cell1.BottomBorder = bb;
                cell2.BottomBorder = bb;
                cell3.BottomBorder = bb;
                cell4.BottomBorder = bb;
                cellSC3.RightBorder = rb;
                cellSC7.RightBorder = rb;
                cellSC10.RightBorder = rb;

                // currentRow is counted up once per computer but is not read anywhere else in this
                // method.
                var currentRow = 1;
                int loopRuns = 0;

                // The inner loop fills one chunk. It also honours the maxRows cap, so a chunk can
                // end early either because the split size was reached or because the overall cap
                // was hit.
                while (computerMax < computers.Count && loopRuns < SPLIT_TABLE_AT_ROW_COUNT)
                {
                    if (computerMax + 1 > maxRows)
                    {
                        break;
                    }

                    // The index moves forward before the decommission check, so a skipped computer
                    // still counts against maxRows but does not count against the chunk size.
                    var entry = computers[computerMax];
                    computerMax++;
                    string cname = entry.Key;
                    int cid = entry.Value.Id;

                    // A null list means nothing is excluded. Listed ids are skipped before
                    // loopRuns is incremented, so they take no space in a chunk.
                    if ((decommissionedComputerIds != null) && (decommissionedComputerIds.Contains(cid)))
                        continue;

                    List<SecurityCenter> av = new List<SecurityCenter>();
                    List<SecurityCenter> fw = new List<SecurityCenter>();
                    List<SecurityCenter> edr = new List<SecurityCenter>();
                    List<SecurityCenter> spy = new List<SecurityCenter>();
                    // Fills the four lists with this computer's product entries. savedServices is
                    // passed through, and the lists arrive empty if nothing is found.
                    data.GetEndpointSoftware(cid, ref av, ref fw, ref edr, ref spy, savedServices);

                    // Every computer gets rows for its longest list, with at least one row.
                    // Example: 2 antivirus entries, 1 firewall entry and 0 of the other two give 3
                    // rows. The shorter columns are padded with blank cells.
                    int totalRows = Math.Max(fw.Count, av.Count);
                    totalRows = Math.Max(totalRows, edr.Count);
                    totalRows = Math.Max(totalRows, spy.Count);
                    totalRows = Math.Max(totalRows, 1);

                    if (totalRows > 0) currentRow++;

                    // By default, an empty product column stays blank on the computer's first row.
                    string wmiNote = "";
                    string wmiStyle = "tabletext";
                    string wmiBroken = "";
                    // Reads the computer's wmiWorks column into wmiBroken. The comparison ignores
                    // case. If the column reads "true", empty columns on the first row show the
                    // localized "None" note instead. That note is styled red unless the report is
                    // HIPAA, in which case it keeps the table text style.
                    data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + cid.ToString(), ref wmiBroken);
                    if (wmiBroken.ToLower() == "true")
                    {
                        wmiNote = IL8NHelper._getstring("Full Detail Report", "S94", "None");
                        if(isHipaa == false)
                            wmiStyle = "red";
                    }

                    // j is the row number within this computer's block. Row j shows the j-th entry
                    // of each list that is long enough.
                    for (int j = 0; j < totalRows; j++)
                    {
                        Row row = new Row();

                        // Each data row always has exactly 11 cells, matching the grid. Index 0 is
                        // the name; indices 1 to 3, 4 to 6, 7 and 8, and 9 and 10 are the four
                        // product groups.
                        Cell[] csc = new Cell[11];
                        for (int i = 0; i < csc.Length; i++)
                            csc[i] = new Cell();

                        for (int i = 0; i < csc.Length; i++)
                            row.Add(csc[i]);

                        // The row is added to the table before its cells are filled. Later
                        // additions go into the same cell objects.
                        OfficeWordAPIUtil.AddRowToTable(table, row);

                        SecurityCenter av_SecurityCenter = null;
                        SecurityCenter ss_SecurityCenter = null;
                        SecurityCenter fw_SecurityCenter = null;
                        SecurityCenter bu_SecurityCenter = null;
                        // The Count checks keep each lookup in range. Any exception is swallowed
                        // and leaves the variable null, which the code below treats as an empty
                        // column.
                        try
                        {
                            if (j < av.Count)
                                av_SecurityCenter = av[j];
                        }
                        catch { }

                        try
                        {
                            if (j < fw.Count)
                                ss_SecurityCenter = fw[j];
                        }
                        catch { }

                        try
                        {
                            if (j < edr.Count)
                                fw_SecurityCenter = edr[j];
                        }
                        catch { }

                        try
                        {
                            if (j < spy.Count)
                                bu_SecurityCenter = spy[j];
                        }catch { }


                        // Only the first row of a computer's block shows its name. Later rows get
                        // an empty paragraph and a None merge marker, the same pattern used under
                        // the Computer Name heading.
                        if(j == 0)
                        {
                            csc[0].Add(OfficeWordAPIUtil.CreateParagraph(cname, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        else
                        {
                            csc[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            csc[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                        }
                        // A single right border separates the name column from the product groups
                        // on every data row.
                        csc[0].RightBorder = new RightBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);

                        // Fresh logo drawing objects are created for each row. One of the two is
                        // placed before each product name, depending on where the entry came from.
                        DrawingObject secCenLogoDrawObj = OfficeWordAPIUtil.SecurityCenter_LogoDrawingObject();
                        DrawingObject inServLogoDrawObj = OfficeWordAPIUtil.InstalledServices_LogoDrawingObject();

                        #region Anti-Virus Logic  -- Ugly logic below here is mainly border and merge coloring...

                        //Area Below is the configuration for the Anti-Virus Software 
                        if (av_SecurityCenter == null)
                        {
                            // On row 0 an empty group shows the WMI note, which may be empty. On
                            // later rows the group's cells become blank and are marked with None
                            // so they continue the cells above.
                            if (j == 0)
                            {
                                Run run = OfficeWordAPIUtil.CreateRunColor(wmiNote, false, false, false, wmiStyle);
                                Paragraph nonePara = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                                nonePara.Add(run);
                                csc[1].Add(nonePara);

                                csc[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            }
                            else
                            {
                                csc[1].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[2].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[3].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                                csc[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[2].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[3].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            }

                        }
                        else
                        {
                            // Entries whose source field is not "sc" get the installed-services
                            // logo and are treated as custom. Entries from "sc" get the security
                            // center logo.
                            bool isCustom = false;
                            Run ssRun1 = new Run();
                            if (av_SecurityCenter.from != "sc")
                            {
                                ssRun1.Add(inServLogoDrawObj);
                                isCustom = true;
                            }
                            else
                            {
                                ssRun1.Add(secCenLogoDrawObj);
                            }
                            ssRun1.AddText(" " + av_SecurityCenter.Name);
                            Paragraph ssRun1Para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext");
                            ssRun1Para.Add(ssRun1);
                            OfficeWordAPIUtil.SetParagraphTextColor(ssRun1Para, "tabletext");
                            csc[1].Add(ssRun1Para);
                            // The On column is a mark built from IsEnabled. For custom entries the
                            // Current column shows the localized "N/A" instead of an UpToDate
                            // mark, because no up-to-date state is used for them.
                            csc[2].Add(OfficeWordAPIUtil.GetMark(av_SecurityCenter.IsEnabled));
                            if (isCustom)
                                csc[3].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S492", "N/A"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            else
                                csc[3].Add(OfficeWordAPIUtil.GetMark(av_SecurityCenter.UpToDate));
                        }
                        #endregion

                        #region Anti-Spyware Logic
                        //Area Below is the configuration for the SpyWare Software 
                        if (ss_SecurityCenter == null)
                        {
                            // Handles the second group the same way as the first, across cells 4
                            // to 6, including the WMI note on row 0 and None markers on later
                            // rows.
                            if (j == 0)
                            {
                                Run run = OfficeWordAPIUtil.CreateRunColor(wmiNote, false, false, false, wmiStyle);
                                Paragraph nonePara = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                                nonePara.Add(run);
                                csc[4].Add(nonePara);
                                csc[5].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[6].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                            }
                            else
                            {
                                csc[4].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[5].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[6].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                                csc[4].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[5].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[6].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            }

                        }
                        else
                        {
                            // As in the first group, a source other than "sc" means the
                            // installed-services logo and "N/A" for Current.
                            bool isCustom = false;
                            Run ssRun1 = new Run();
                            if (ss_SecurityCenter.from != "sc")
                            {
                                ssRun1.Add(inServLogoDrawObj);
                                isCustom = true;
                            }
                            else
                            {
                                ssRun1.Add(secCenLogoDrawObj);
                            }
                            ssRun1.AddText(" " + ss_SecurityCenter.Name);
                            Paragraph ssRun1Para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext");
                            ssRun1Para.Add(ssRun1);
                            OfficeWordAPIUtil.SetParagraphTextColor(ssRun1Para, "tabletext");
                            csc[4].Add(ssRun1Para);
                            csc[5].Add(OfficeWordAPIUtil.GetMark(ss_SecurityCenter.IsEnabled));
                            if (isCustom)
                                csc[6].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S492", "N/A"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            else
                                csc[6].Add(OfficeWordAPIUtil.GetMark(ss_SecurityCenter.UpToDate));
                        }
                        #endregion

                        #region Firewall Logic
                        //Area Below is the configuration for the firewall Software 
                        if (fw_SecurityCenter == null)
                        {
                            // This two-cell group has no Current column. When empty it has a note
                            // cell and a blank On cell, and later rows are merged with None
                            // markers.
                            if (j == 0)
                            {
                                Run run = OfficeWordAPIUtil.CreateRunColor(wmiNote, false, false, false, wmiStyle);
                                Paragraph nonePara = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                                nonePara.Add(run);
                                csc[7].Add(nonePara);
                                csc[8].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                csc[7].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[8].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                                csc[7].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[8].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            }
                        }
                        else
                        {
                            // The logo choice follows the same "sc" test as the other groups. Only
                            // the name and the IsEnabled mark are shown, because this group has no
                            // custom "N/A" handling.
                            Run new_Run_fw1 = new Run();
                            if (fw_SecurityCenter.from != "sc")
                            {
                                new_Run_fw1.Add(inServLogoDrawObj);
                            }
                            else
                            {
                                new_Run_fw1.Add(secCenLogoDrawObj);
                            }
                            new_Run_fw1.AddText(" " + fw_SecurityCenter.Name);
                            Paragraph new_Run_fw1_para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                            new_Run_fw1_para.Add(new_Run_fw1);
                            OfficeWordAPIUtil.SetParagraphTextColor(new_Run_fw1_para, "tabletext");
                            csc[7].Add(new_Run_fw1_para);
                            csc[8].Add(OfficeWordAPIUtil.GetMark(fw_SecurityCenter.IsEnabled));
                        }
                        #endregion

                        #region Edr Logic
                        // The last group fills cells 9 and 10. It uses the same empty and merge
                        // handling as the group before it.
                        if (bu_SecurityCenter == null)
                        {
                            if (j == 0)
                            {
                                Run run = OfficeWordAPIUtil.CreateRunColor(wmiNote, false, false, false, wmiStyle);
                                Paragraph nonePara = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext");
                                nonePara.Add(run);
                                csc[9].Add(nonePara);
                                csc[10].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                csc[9].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                                csc[10].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                                csc[9].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                                csc[10].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.None);
                            }
                        }
                        else
                        {
                            Run new_Run_edr1 = new Run();
                            if (bu_SecurityCenter.from != "sc")
                            {
                                new_Run_edr1.Add(inServLogoDrawObj);
                            }
                            else
                            {
                                new_Run_edr1.Add(secCenLogoDrawObj);
                            }
                            new_Run_edr1.AddText(" " + bu_SecurityCenter.Name);
                            Paragraph new_Run_edr1_para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "tabletext");
                            new_Run_edr1_para.Add(new_Run_edr1);
                            OfficeWordAPIUtil.SetParagraphTextColor(new_Run_edr1_para, "tabletext");
                            csc[9].Add(new_Run_edr1_para);
                            csc[10].Add(OfficeWordAPIUtil.GetMark(bu_SecurityCenter.IsEnabled));
                        }
                        #endregion

                        #region Last Login Logic
                        //Area Below is the configuration for the disabled color/styles 
                        var lastLoginDts = entry.Value.BestLastLogin;

                        // The last login is taken from LastLogin or LastLoginTimestamp through
                        // GetBestDateTime, which also receives BestLastLogin by reference.
                        DateTime lastLogin = AssessmentData.GetBestDateTime(entry.Value.LastLogin, entry.Value.LastLoginTimestamp, ref lastLoginDts);

                        try
                        {
                            DateTime ctime = data.runDate;
                            // A computer whose last login is more than 30 days before the report
                            // run date has every text run in the row restyled as "disabled".
                            // Example: a run 45 days after the last login greys the row, while 20
                            // days leaves it as it is. Any failure in this check is ignored.
                            if (ctime > lastLogin.AddDays(30))
                                OfficeWordAPIUtil.SetRowTextColor(row, "disabled");
                        }
                        catch { }

                        #endregion

                        // The table style is applied to the whole table again after each data row,
                        // so the styling includes the row just added.
                        OfficeWordAPIUtil.ApplyTableStyle(table, 2, true, 0);
                    }

                    // Only computers that produced rows are counted toward
                    // SPLIT_TABLE_AT_ROW_COUNT. The continue statement above bypasses this
                    // increment.
                    loopRuns++;
                }
                // Text size is set once per finished chunk. The chunk is then passed with pcm and
                // the value 40 to the helper, which decides how it is placed in the document body.
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, table, 40);

            }

            // In summary mode, a centered note follows the tables. Its count is computerMax minus
            // maxRows, followed by localized text that points to the full report.
            if (data.onlySummary)
            {
                int remaining = computerMax - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S396", "additional Security Center entries with Full Report."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
            }

            // Records the end of this method in the profiler trace.
            Profiler.Trace("End");
            return table;
        }

        /// <summary>
        /// Writes one listening-ports table per domain, as returned by GetAllListeningPorts, and
        /// adds a notice if the loop wrote no table. The networkLargeFullDetail2Variables object
        /// only controls how the group without a domain is labelled.
        /// </summary>
        public static void AddListeningPortsSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // listening is passed to AddListeningPortsTable as true only for the first table
            // written in the loop, and it is cleared after that. It is also reused below to decide
            // whether the notice is needed.
            bool listening = true;
                // The scan records are keyed by domain name. The literal key "No Domain" holds the
                // entries without a domain.
                Dictionary<string, List<NetworkAssessment.SQLite.Data.SqlScanRecord>> portsByDomain = data.GetAllListeningPorts();

                foreach (var dp in portsByDomain)
                {
                    string key = dp.Key;
                    // The no-domain group is skipped here so that it is always written after every
                    // named domain.
                    if (key == "No Domain") continue;

                    // Domain names are shown in upper case in the table heading. The raw key is
                    // only used for lookup.
                    AddListeningPortsTable(ref assessmentDoc, data, key.ToUpper(), dp.Value, listening, pcm);
                    listening = false;
                }

                // The label for the group without a domain comes from the NetworkLargeFullDetail2
                // helpers, driven by the variables object. The current value of listening is
                // passed along, so this table is treated as first if no named domain came before
                // it.
                if (portsByDomain.ContainsKey("No Domain"))
                    AddListeningPortsTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), portsByDomain["No Domain"], listening, pcm);

                // listening is still true here when the named-domain loop wrote no table.
                if (listening == true)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S397", "No listening ports were discovered."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                }
            // Records the end of this method in the profiler trace.
            Profiler.Trace("End");
        }

    }


}
