/*
 * Builds the network-share sections of a Word assessment report: a per-domain shared-printer
 * permission table, the network shares section that pairs Windows share tables with macOS
 * shared-folder tables per domain, and an NFS share table. AddNetworkSharesSection walks domains
 * in sorted key order and holds the "No Domain" group until the end. It passes a firstTable flag
 * to each table builder so that every table after the first gets a spacer paragraph. The macOS and
 * NFS builders cap their rows with ComplianceHelper.GetMaxRows, and in summary mode they close
 * with a paragraph giving the number of rows left out.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Utility.Profiling;
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Writes a domain heading and then a five-column table with Shared Printer, User/Group,
        /// Full Control, Change and Read columns. Each share gets one row per trustee, or one
        /// placeholder row if it has no trustees. The table is placed in the document through the
        /// PageChunkManager and also returned. The list is sorted in place, so the caller's list
        /// comes back reordered.
        /// </summary>
        public static Table AddSharedPrinterTable(ref WordDocument assessmentDoc, string domain, List<SqlShare> list, bool firstTable, int headingFontSize, int fontSize, System.Drawing.Color headingRowColor, PageChunkManager pcm)
        {
            Profiler.Trace( "Start");
            SqlShareComparer sqlShareComparer = new SqlShareComparer();
            // Sorting first makes row order follow SqlShareComparer rather than the order the
            // caller built the list in.
            list.Sort(sqlShareComparer);
            // Only tables after the first get a leading blank paragraph, so the first heading sits
            // directly after whatever came before it.
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            Row row0 = new Row();
            // Header row 0 has three cells with widths 38, 31 and 31. The third spans three grid
            // columns, so it sits above the three permission columns of row 1.
            Cell titleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S371", "Shared Printer"), HorizontalAlignmentType.Center, true, false, false, 38, "center");
            Cell titleCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S372", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 31, "center");
            Cell titleCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S373", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 31, "bottom");
            // Row 1's permission cells have widths 13 + 9 + 9 = 31, which matches this spanned
            // cell's width of 31.
            titleCell3.GridSpan = 3;
            titleCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            titleCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            titleCell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            row0.Add(titleCell);
            row0.Add(titleCell2);
            row0.Add(titleCell3);
            Row row1 = new Row();
            // The blank cells under the first two titles keep widths 38 and 31 so row 1 lines up
            // with row 0.
            Cell subTitleCell = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 38, "");
            Cell subTitleCell2 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 31, "");
            Cell subTitleCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S374", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 13, "");
            Cell subTitleCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S375", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            Cell subTitleCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S376", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "");

            subTitleCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            subTitleCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            subTitleCell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            subTitleCell4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            subTitleCell5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

            row1.Add(subTitleCell);
            row1.Add(subTitleCell2);
            row1.Add(subTitleCell3);
            row1.Add(subTitleCell4);
            row1.Add(subTitleCell5);
            // Both rows are registered as header rows with row index 0, so the styling helper
            // treats them as the header block and not as data.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row0, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            // Marking both rows as repeating headers carries the two-line header onto every page
            // the table runs across.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row0);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row1);
            int count = 0;
            foreach (var item in list)
            {
                count++;

                // A share with no trustees still gets a row, so it appears in the report with
                // empty permission cells.
                if (item.trusteeList.Count == 0)
                {
                    Row row = new Row();
                    Cell[] cells = new Cell[5];
                    for (int i = 0; i < cells.Length; i++)
                        cells[i] = new Cell();

                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(item.name, HorizontalAlignmentType.Center, false, false, false));
                    // A non-empty path is added as a second paragraph in parentheses under the
                    // name; an empty path leaves only the name.
                    if (item.path != "")
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + item.path + ")", HorizontalAlignmentType.Center, false, false, false));
                    }
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    // The four empty paragraphs fill every cell so the column positions of later
                    // check and X marks stay aligned.
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));//Give placeholder if trustee list is empty to keep correct order of checkmark and Xmark
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));

                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    for (int i = 0; i < cells.Length; i++)
                    {
                        row.Add(cells[i]);
                    }
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false, -1, "");
                }
                else
                {
                    // Each trustee entry becomes its own row. Only the first row of a share
                    // carries the name and path; later rows leave that cell blank.
                    for (int i = 0; i < item.trusteeList.Count; i++)
                    {
                        var ace = item.trusteeList[i];
                        Row row = new Row();
                        Cell[] cells = new Cell[5];
                        for (int j = 0; j < cells.Length; j++)
                            cells[j] = new Cell();

                        // Name, add path under name
                        if (i == 0)
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph(item.name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            if (item.path != "")
                            {
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + item.path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        }
                        else
                        {
                            // Rows after the first get an empty paragraph with MergeCellType.None
                            // in the name column, so the share name appears only once per group.
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                        // User/Group and Full Control
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(ace.Name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        // When AccessMask is null or not a valid unsigned number, TryParse leaves
                        // accessMask at 0 and the mask is formatted from zero.
                        uint accessMask = 0;
                        uint.TryParse(ace.AccessMask, out accessMask);
                        // Formatting the Mask enum with "g" gives its member names separated by ",
                        // ". Removing spaces and splitting on commas turns this into a list, so
                        // "FileReadData, FileWriteData" becomes two entries.
                        string accessMaskString = ((Mask)accessMask).ToString("g");
                        List<string> accessMaskList = accessMaskString.Replace(" ", string.Empty)
                            .Split(new char[] { ',' })
                            .ToList<string>();
                        // Full Control is marked only when the formatted mask yields exactly
                        // fourteen names; any other count leaves this cell empty.
                        if (accessMaskList.Count == 14)
                        {
                            // An AceType of "0" shows a check mark and any other value shows an X
                            // mark; the same rule is used in the Change and Read columns.
                            if (ace.AceType == "0")
                                cells[2].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[2].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        // Change
                        if (accessMaskList.Contains("FileWriteData"))
                        {
                            if (ace.AceType == "0")
                                cells[3].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[3].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        // Read
                        if (accessMaskList.Contains("FileReadData"))
                        {
                            if (ace.AceType == "0")
                                cells[4].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[4].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                        cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

                        for (int j = 0; j < cells.Length; j++)
                        {
                            row.Add(cells[j]);
                        }
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false, -1, "");
                    }
                }
            }
            // The explicit table style is applied only for the alternating-rows modernization type
            // or when modernization is off; other modernized types keep the styling the
            // ReportModernUtil helpers gave them.
            if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, 2, false, 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            // Check and X mark glyphs are resized to 28 after the general text sizing so the
            // general sizing does not override them.
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);

            if (Profiler.IsEnabled)     // avoids expensive ToString conversion, calling set iterators, etc.
            {
                Profiler.Trace(string.Format("adding table, rows={0} existing paragraph count={1}", 
                    table.Content.Count,
                    assessmentDoc.GetParagraphs().Count()
                    ));
            }
            // The finished table goes into the document body through the PageChunkManager with the
            // argument 21; it is not appended directly.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, table, 21);

            Profiler.Trace(("End"));
            return table;
        }

        /// <summary>
        /// Lists shares for every domain that has Windows shares, macOS shares or both. Named
        /// domains come first in sorted order, then the "No Domain" group under a heading from
        /// GetOtherOrNoDomainString. A fallback paragraph is written when no table was added at
        /// all.
        /// </summary>
        public static void AddNetworkSharesSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {

            // The result is a SortedDictionary, so the domain loop below visits keys in sorted
            // order.
            SortedDictionary<string, List<SqlComputer>> shares = data.GetNetworkShares(true);
            // Mac OS shares
            Dictionary<string, Dictionary<string, List<string>>> macShares;
            // When there are no Mac data tables, an empty dictionary stands in, so the ContainsKey
            // checks below all fail and only Windows tables are written.
            if (data.HasMacDataTables())
            {
                macShares = data.GetMacShareDataByDomain();
            }
            else
            {
                macShares = new Dictionary<string, Dictionary<string, List<string>>>();
            }

            // loop for domains that don't have shares
            var zeroCountDomains = macShares.Keys.Where(k => !shares.ContainsKey(k));
            foreach (string domain in zeroCountDomains)
            {
                shares.Add(domain, new List<SqlComputer>());
            }

            bool firstTable = true;
            foreach (KeyValuePair<string, List<SqlComputer>> kvp in shares)
            {
                string domain = kvp.Key;
                // "No Domain" is skipped here and handled after the loop, so it always comes after
                // every named domain.
                if (domain == "No Domain")
                {
                    continue;
                }
                List<SqlComputer> results = kvp.Value;
                bool showDomainHeading = true;
                // When Windows shares exist, their table carries the domain heading, and the macOS
                // table that follows is given an empty heading so the domain is not named twice.
                if (results.Count > 0)
                {
                    AddNetworkSharesTable(ref assessmentDoc, data, domain.ToUpper(), results, firstTable, pcm);
                    firstTable = false;
                    showDomainHeading = false;  // don't show the MacOS heading, it'll be included with the Network Shares
                }

                // Add MacOS shared folders
                if (macShares.ContainsKey(domain))
                {
                    // For a domain with no Windows shares, showDomainHeading stays true and the
                    // macOS table writes the upper-cased domain heading itself.
                    AddMacOsSharedFoldersTable(ref assessmentDoc, data, showDomainHeading ? domain.ToUpper() : "", macShares[domain], firstTable, pcm);
                    firstTable = false;
                }
            }

            bool showNoDomainHeading = true;
            // The "No Domain" group repeats the per-domain pattern: a Windows table first, then
            // the macOS table, which shows the heading only if no Windows table did.
            if (shares.ContainsKey("No Domain"))
            {
                AddNetworkSharesTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), shares["No Domain"], firstTable, pcm);
                firstTable = false;
                showNoDomainHeading = false;
            }
            if (macShares.ContainsKey("No Domain"))
            {
                AddMacOsSharedFoldersTable(ref assessmentDoc, data, showNoDomainHeading ? GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)) : "", macShares["No Domain"], firstTable, pcm);
                firstTable = false;
            }
            // firstTable is still true only when no table of either kind was written, and in that
            // case a single centered paragraph is added in place of any table.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S356", "No Hyper-V Servers were discovered."), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                Profiler.Trace(("End"));
            }
        }
        /// <summary>
        /// Writes an optional domain heading, a "MacOS Shared Folders" subheading and a two-column
        /// table with one row per host. Each row lists that host's share directories. In summary
        /// mode, rows are capped and a count of the omitted hosts follows the table.
        /// </summary>
        public static void AddMacOsSharedFoldersTable(ref WordDocument doc, AssessmentData data, string domainName, Dictionary<string, List<string>> domainShareData, bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // A null or empty domainName skips the domain heading, so the table appears under the
            // heading already written by the Windows share table.
            if (!string.IsNullOrEmpty(domainName))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainName, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Full Detail Report", "S608", "MacOS Shared Folders"), "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Set header row widths
            int[] columnWidths = new int[2] { 26, 64 };

            Paragraph[] headerRow = new Paragraph[2];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S377", "Hosted By"), HorizontalAlignmentType.Center, true, false, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S609", "Share Directory"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, columnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

            // GetMaxRows gets the summary flag and the host count, so the cap can depend on
            // whether only a summary is being produced.
            int numberOfRowsToProcess = ComplianceHelper.GetMaxRows(data.onlySummary, domainShareData.Count);
            // Starting at 1 makes the > test allow exactly numberOfRowsToProcess hosts. With a cap
            // of 10, hosts are written while rowsProcessed runs from 1 to 10, and the loop stops
            // when it reaches 11.
            int rowsProcessed = 1;  // skip header
            // Hosts are ordered with the default string comparer, so the rows are alphabetical no
            // matter how the dictionary was filled.
            foreach (string host in domainShareData.Keys.OrderBy(s => s))
            {
                if (rowsProcessed > numberOfRowsToProcess)
                {
                    // we've reached the max rows to report, we're done
                    break;
                }
                Row row = new Row();

                Cell hostnameCell = new Cell();
                Paragraph hostParagraph = new Paragraph();
                Run hostRun = new Run(host);
                hostParagraph.Add(hostRun);
                hostnameCell.Add(hostParagraph);

                // build share list
                string shares = string.Join(", ", domainShareData[host]);
                Cell shareNamesCell = new Cell();
                Paragraph shareParagraph = new Paragraph();
                Run shareRun = new Run(shares);
                shareParagraph.Add(shareRun);
                shareNamesCell.Add(shareParagraph);

                row.Add(hostnameCell);
                row.Add(shareNamesCell);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                rowsProcessed++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);
            if (data.onlySummary)
            {
                // Subtracting 1 undoes the header offset. With 25 hosts and a cap of 10,
                // rowsProcessed ends at 11 and the trailer reports 25 - 10 = 15 more.
                int remainingCount = domainShareData.Count - (rowsProcessed - 1);
                string outStr = remainingCount + " " + IL8NHelper._getstring("Full Detail Report", "S610", "additional macOS Shared folder") + ComplianceHelper.HasS(remainingCount) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report.");
                OfficeApiUtil.AddParagraph(doc, outStr, HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }
        /// <summary>
        /// Writes an "NFS Shares" heading and a two-column table built from rows of strings, capped
        /// by GetMaxRows in summary mode. In summary mode a trailer gives the number of rows not
        /// shown. Every row must hold at least three entries, because indexes 0, 1 and 2 are read.
        /// </summary>
        public static void AddNFSDataToDocument(List<List<string>> nfsRows, bool onlySummary, ref WordDocument doc, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Full Detail Report", "S594", "NFS Shares"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Set header row widths
            int[] columnWidths = new int[2] { 45, 55 };

            Paragraph[] headerRow = new Paragraph[2];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S597", "Hosted By"), HorizontalAlignmentType.Center, true, false, false);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S598", "Share Directory"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, columnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

            // This loop counts from 0 and stops when j reaches the cap; it does not use the header
            // offset that the macOS table uses.
            int numberOfRowsToProcess = ComplianceHelper.GetMaxRows(onlySummary, nfsRows.Count);
            int rowsProcessed = 0;
            for (int j = 0; j < nfsRows.Count; j++)
            {
                if (!(j < numberOfRowsToProcess))
                {
                    // we've reached the max rows to report, we're done
                    break;
                }
                List<string> result = nfsRows[j];
                // Positions 0, 1 and 2 of each row are read into local values. The first column's
                // run is built from result[1] and the second column's run from result[2].
                string hostname = result[0];
                string share = result[1];
                string directory = result[2];

                Row row = new Row();

                Cell hostnameCell = new Cell();
                Cell shareNameCell = new Cell();
                Paragraph hostParagraph = new Paragraph();
                Paragraph shareParagraph = new Paragraph();
                Run hostRun = new Run(share);
                Run shareRun = new Run(directory);
                hostParagraph.Add(hostRun);
                shareParagraph.Add(shareRun);
                hostnameCell.Add(hostParagraph);
                shareNameCell.Add(shareParagraph);
                row.Add(hostnameCell);
                row.Add(shareNameCell);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                ++rowsProcessed;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);
            if (onlySummary)
            {
                // rowsProcessed equals the number of rows written. With 30 NFS rows and a cap of
                // 20, the trailer reports 10 more.
                int remainingCount = nfsRows.Count - rowsProcessed;
                string outStr = remainingCount + " " + IL8NHelper._getstring("Full Detail Report", "S379", "additional Network Share") + ComplianceHelper.HasS(remainingCount) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report.");
                OfficeApiUtil.AddParagraph(doc, outStr, HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes only a centered message paragraph; no heading or table is added.
        /// </summary>
        static void AddNoNFSSharesToDocument(ref WordDocument doc, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Full Detail Report", "S601", "No NFS Shares were discovered."), HorizontalAlignmentType.Center, false, true, false);
        }



        /// <summary>
        /// Chooses between the NFS table and the "none discovered" message based on whether
        /// GetNetworkFileSystemShareLinux returned any rows.
        /// </summary>
        public static void AddNetworkFileSystemSectionToDocument(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            List<List<string>> nfsRows = data.GetNetworkFileSystemShareLinux();
            if (nfsRows.Count > 0)
            {
                AddNFSDataToDocument(nfsRows, data.onlySummary, ref doc, pcm);
            }
            else
            {
                AddNoNFSSharesToDocument(ref doc, pcm);
            }
        }
    }
}
