/*
 * Builds two Word tables for the HIPAA evidence report, with one block of rows per named share
 * looked up in the assessment data. The share-permission table gives each trustee that is not a
 * system user a row, with Full Control, Change and Read marks derived from its parsed access mask.
 * It shows EVERYONE and names from the supplied no-ePHI user and group lists in red. Shares
 * covered by a resolved UnrestrictedNetworkShareWithEphi exception get an asterisk and a footnote.
 * The file-system table lists each folder-security identity's rights and allow/deny type. In both
 * tables the share-level cells are filled on a share's index-0 row and marked as a vertical merge
 * restart, and later rows leave them blank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Renders a seven-column table that reads as Share, ePHI, Share Type, User/Group, then
        /// Full Control, Change and Read under a spanning heading. Each cell is filled after its
        /// row is handed to the table. ccwIssue may be null, in which case no exception marking is
        /// done. usersWithoutEphi and groupsWithUsersWithoutEphis are matched against trustee names
        /// with exact, case-sensitive List.Contains.
        /// </summary>
        private static void AddSharePermissionsTable(WordDocument assessmentDoc, AssessmentData ad, List<string> shareNames, List<string> usersWithoutEphi, List<string> groupsWithUsersWithoutEphis, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // True when the exception list holds an UnrestrictedNetworkShareWithEphi issue. The
            // per-share lookup further down runs only when this is set, so ccwIssue is never
            // dereferenced when it is null.
            bool flag = false;

            if (ccwIssue != null)
            { 
                flag = ccwIssue.Exists(x => x.issueCodeId == "UnrestrictedNetworkShareWithEphi");
            }

            // This single superscript "* " run is created once and appended to the paragraph of
            // every share whose exception is resolved, so all of those paragraphs hold the same
            // Run instance.
            Run hyphen = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            hyphen.VerticalAlignment = VerticalAlignment.Superscript;
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            // Widths for the blank second-row cells under the first four headings. Only indexes 0
            // to 3 are read, and the three permission sub-headings set their own widths of 11, 10
            // and 8.
            int[] percents = new int[5] { 23, 10, 16, 22, 29 };
            Row row0 = new Row(), row1 = new Row();
            // cell5 spans three grid columns, so the first header row covers 4 + 3 = 7 columns,
            // matching the seven cells of the second header row and of every data row.
            Cell cell = new Cell(), cell1 = new Cell(), cell3 = new Cell(), cell4 = new Cell(), cell5 = new Cell { GridSpan = 3 };
            cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S157", "Share"), HorizontalAlignmentType.Center, true, false, false, "tabletext", 18));
            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S158", "ePHI"), HorizontalAlignmentType.Center, true, false, false, "tabletext", 18));
            cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S159", "Share Type"), HorizontalAlignmentType.Center, true, false, false, "tabletext", 18));
            cell4.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S160", "User/Group"), HorizontalAlignmentType.Center, true, false, false, "tabletext", 18));
            cell5.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S161", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, "tabletext", 18));
            cell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row0.Add(cell);
            row0.Add(cell1);
            row0.Add(cell3);
            row0.Add(cell4);
            row0.Add(cell5);

            // The second header row puts empty cells under Share, ePHI, Share Type and User/Group
            // and places the three permission names under the spanning Share Permissions heading.
            row1.Add(OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, percents[0], ""));
            row1.Add(OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, percents[1], ""));
            row1.Add(OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, percents[2], ""));
            row1.Add(OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, percents[3], ""));
            row1.Add(OfficeWordAPIUtil.CreateCell(14, IL8NHelper._getstring(_category, "S162", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 11));
            row1.Add(OfficeWordAPIUtil.CreateCell(14, IL8NHelper._getstring(_category, "S163", "Change"), HorizontalAlignmentType.Left, false, false, false, 10));
            row1.Add(OfficeWordAPIUtil.CreateCell(14, IL8NHelper._getstring(_category, "S164", "Read"), HorizontalAlignmentType.Left, false, false, false, 8));
            row1.Cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            row1.Cells[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            // Both rows are added as header rows in order: the spanning heading first, then the
            // sub-headings.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row0, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // shareCount counts shares that survive the filters below and decides whether the "no
            // shares" notice is shown. containsCCW turns on the footnote after the table. isRowAlt
            // flips once per counted share to pick the band colour.
            int shareCount = 0;
            bool containsCCW = false;
            bool isRowAlt = false;
            foreach (string sharename in shareNames)
            {
                Share share = ad.GetShareForSharename(sharename);
                List<Row> shareRows = new List<Row>();
                // A share missing from the assessment data, or one with no Type, produces no rows
                // and is not counted.
                if (share == null || share.Type == null)
                {
                    continue;
                }
                // Shares whose type contains "special" in any letter case are also left out of the
                // table and out of shareCount.
                if (share.Type.ToLower().Contains("special"))
                {
                    continue;
                }

                shareCount++;
                isRowAlt = !isRowAlt;
                // A share with no trustees at all gets one row. The name (with the path when it is
                // non-empty) goes in the first cell, MapDiskType's result in the second cell, and
                // the other five cells stay empty. This row is not added to shareRows, so the band
                // colouring below does not touch it.
                if (share.TrusteeList.Count == 0)
                {
                    Row row = new Row();
                    Cell[] dynamicCell = new Cell[7];
                    for (int i = 0; i < dynamicCell.Length; i++)
                        dynamicCell[i] = new Cell();
                    for (int j = 0; j < dynamicCell.Length; j++)
                        row.Add(dynamicCell[j]);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    var temptype = MapDiskType(share.Type);
                    dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center));
                    if (share.Path != "")
                    {
                        dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    dynamicCell[1].Add(OfficeWordAPIUtil.CreateParagraph(temptype, HorizontalAlignmentType.Center));
                    dynamicCell[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                    dynamicCell[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                    dynamicCell[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                    dynamicCell[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                    dynamicCell[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                }
                else
                {
                    for (int i = 0; i < share.TrusteeList.Count; i++)
                    {
                        Trustee trustee = share.TrusteeList[i];
                        // Trustees recognised as system users get no row. The index i still
                        // advances, so the share-level cells are written only if the trustee at
                        // index 0 is not skipped.
                        if (NetworkDetectiveHelper.NdHelper.IsSystemUser(trustee.Name))
                        {
                            continue;
                        }
                        Row row = new Row();
                        Cell[] dynamicCell = new Cell[7];
                        for (int j = 0; j < dynamicCell.Length; j++)
                            dynamicCell[j] = new Cell();
                        for (int k = 0; k < dynamicCell.Length; k++)
                            row.Add(dynamicCell[k]);
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        // The row for index 0 carries the share's name, path, ePHI label and type,
                        // and starts a vertical merge in those three columns.
                        if (i == 0)
                        {
                            bool hasEveryone = false;
                            bool isAccessingePHI = false;
                            // Scans every trustee of the share, system users included. EVERYONE is
                            // matched case-insensitively, while the two no-ePHI lists use exact
                            // name matching.
                            foreach (var item in share.TrusteeList)
                            {
                                if (item.Name.ToUpper() == "EVERYONE")
                                {
                                    hasEveryone = true;
                                }

                                if(usersWithoutEphi.Contains(item.Name))
                                {
                                    isAccessingePHI = true;
                                }

                                if (groupsWithUsersWithoutEphis.Contains(item.Name))
                                {
                                    isAccessingePHI = true;
                                }
                            }

                            string temptype = MapDiskType(share.Type);
                            // The share name is bold only when EVERYONE is present. It is red when
                            // EVERYONE or any listed user or group is present, and uses normal
                            // table text otherwise. The path line is styled the same way.
                            dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center, hasEveryone, false, false, hasEveryone || isAccessingePHI ? "red" : "tabletext"));
                            if (share.Path != "")
                            {
                                dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, hasEveryone, false, false, hasEveryone || isAccessingePHI ? "red" : "tabletext"));
                            }
                            dynamicCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                            // Every share that reaches this row is labelled "Has ePHI" in red,
                            // whatever its trustees are.
                            dynamicCell[1].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S165", "Has ePHI"), HorizontalAlignmentType.Center, true, false, false, "red"));
                            dynamicCell[2].Add(OfficeWordAPIUtil.CreateParagraph(temptype, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            dynamicCell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                            dynamicCell[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                            // The issue is looked up again for each share. Because flag was
                            // computed with the same predicate, Find returns a non-null issue
                            // here.
                            if (flag)
                            {
                                var currentCCW = ccwIssue.Find(x => x.issueCodeId == "UnrestrictedNetworkShareWithEphi");
                                // Sub-items are matched by substring: a share named "Data" also
                                // matches a sub-item whose text is "Data2". cb is the first such
                                // sub-item, and it is null when containsItem is false.
                                bool containsItem = currentCCW.subItems.Exists(x => x.subItem.Contains(share.Name));
                                HIPAAIssueUtil.HIPAAMitigates cb = currentCCW.subItems.Find(x => x.subItem.Contains(share.Name));
                                bool resolved = false;
                                // A share counts as resolved when the whole issue is resolved or
                                // has blanket text, or when the matching sub-item has mitigation
                                // text. The order matters, because cb is only dereferenced after
                                // containsItem confirms that it exists.
                                if (currentCCW.resolved || currentCCW.blanketText != null)
                                {
                                    resolved = true;
                                    containsCCW = true;
                                }
                                else if (containsItem && cb.mitigatesText != null)
                                {
                                    resolved = true;
                                    containsCCW = true;
                                }

                                // For a resolved share, the first paragraph of the name cell is
                                // replaced with a bold name followed by the superscript asterisk,
                                // and the cell is recoloured with the "ccw" style. Any path
                                // paragraph stays as the second paragraph of the cell.
                                if (resolved)
                                {
                                    Paragraph para = new Paragraph();
                                    Run run = OfficeWordAPIUtil.CreateRun(share.Name, true, false, false);

                                    para.Add(run);
                                    para.Add(hyphen);
                                    dynamicCell[0].Content[0] = para;

                                    dynamicCell[0].SetCellTextColor("ccw");
                                }
                            }   
                        }
                        else
                        {
                            // Rows after the first leave the three share-level cells empty with
                            // merge type None.
                            dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                            dynamicCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            dynamicCell[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                            dynamicCell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            dynamicCell[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center));
                            dynamicCell[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                        // The trustee name is red for EVERYONE or for any name in either no-ePHI
                        // list. Only EVERYONE is also shown in bold.
                        string pindicator = "tabletext";
                        bool boldup = false;
                        if (trustee.Name.ToUpper() == "EVERYONE")
                        {
                            pindicator = "red";
                            boldup = true;
                        }
                        if (groupsWithUsersWithoutEphis.Contains(trustee.Name))
                        {
                            pindicator = "red";
                        }
                        if (usersWithoutEphi.Contains(trustee.Name))
                        {
                            pindicator = "red";
                        }
                        dynamicCell[3].Add(OfficeWordAPIUtil.CreateParagraph(trustee.Name, HorizontalAlignmentType.Center, boldup, false, false, pindicator));

                        // A mask that fails to parse leaves accessMask at 0.
                        uint accessMask = 0;
                        uint.TryParse(trustee.AccessMask, out accessMask);
                        // The mask is formatted through the Mask enum with "g". Spaces are then
                        // removed and the text is split on commas, giving one list entry per name.
                        // For example, a mask of 0 becomes a one-entry list, so it fails the count
                        // test below and shows neither flag name here.
                        string maskEnumFormatted = Enum.Format(typeof(Mask), accessMask, "g");
                        var ___Dfflist = maskEnumFormatted.Replace(" ", string.Empty).Split(',').ToList();
                        // The Full Control column is filled only when the formatted mask yields
                        // exactly 14 entries. Any other count shows "n/a".
                        if (___Dfflist.Count == 14)
                        {
                            // For each of the three permission columns, an AceType of "0" gives
                            // the "true" mark and any other AceType gives the "false" mark. A
                            // column whose condition fails shows "n/a".
                            if (trustee.AceType == "0")
                                dynamicCell[4].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                dynamicCell[4].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            dynamicCell[4].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }

                        // The Change column depends on whether FileWriteData appears among the
                        // formatted names.
                        if (___Dfflist.Contains("FileWriteData"))
                        {

                            if (trustee.AceType == "0")
                                dynamicCell[5].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                dynamicCell[5].Add(OfficeWordAPIUtil.GetMark("false")); 
                        }
                        else
                        {
                            dynamicCell[5].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }

                        // The Read column depends on whether FileReadData appears among the
                        // formatted names.
                        if (___Dfflist.Contains("FileReadData"))
                        {
                            if (trustee.AceType == "0")
                                dynamicCell[6].Add(OfficeWordAPIUtil.GetMark("true"));
                            else
                                dynamicCell[6].Add(OfficeWordAPIUtil.GetMark("false"));
                        }
                        else
                        {
                            dynamicCell[6].Add(OfficeWordAPIUtil.GetMark("n/a"));
                        }
                        shareRows.Add(row);
                    }

                    // All rows of one share get the same band colour. The first counted share gets
                    // "altrow", so shares A, B and C alternate as altrow, mainrow, altrow.
                    if (isRowAlt)
                    {
                        foreach (Row shareRow in shareRows)
                        {
                            OfficeWordAPIUtil.ChangeRowColor(shareRow, "altrow");
                        }
                    }
                    else
                    {
                        foreach (Row shareRow in shareRows)
                        {
                            OfficeWordAPIUtil.ChangeRowColor(shareRow, "mainrow");
                        }
                    }
                }
            }

            // The notice is shown only when no share passed the filters. A counted share whose
            // trustees are all system users adds no rows but still suppresses the notice.
            if (shareCount == 0)
            {
                Cell notice = new Cell();
                Row noticeRow = new Row();
                notice.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S166", "No shares containing user/group permissions"), HorizontalAlignmentType.Center, false, true, false, "tabletext"));
                // The notice spans all seven grid columns of the table.
                notice.GridSpan = 7;
                noticeRow.Add(notice);
                ReportModernUtil.AddRowToTableReportModernization(table, noticeRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }

            OfficeWordAPIUtil.TableNonHeadersTextSize(table);
            assessmentDoc.Body.Add(table);

            // The footnote explaining the asterisk is emitted only if at least one share was
            // marked as resolved.
            if (containsCCW)
            {
                assessmentDoc.AddEmptyParagraph();
                assessmentDoc.AddParagraph(IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
                assessmentDoc.AddEmptyParagraph();
            }
        }

        /// <summary>
        /// Renders a five-column table of Share, Share Type, User/Group, File System Permissions
        /// and Type from each share's folder-security entries. Header widths are 30, 13, 24, 24 and
        /// 8. Unlike the share-permission table, shares whose type contains "special" are not
        /// filtered out here.
        /// </summary>
        private static void AddShareFileSystemPermissionsTable(WordDocument assessmentDoc, AssessmentData ad, List<string> shareNames)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S167", "Share"), HorizontalAlignmentType.Center, true, false, false, 30);
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S168", "Share Type"), HorizontalAlignmentType.Center, true, false, false, 13);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S169", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 24);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S170", "File System Permissions"), HorizontalAlignmentType.Center, true, false, false, 24);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S171", "Type"), HorizontalAlignmentType.Center, true, false, false, 8);

            Row row0 = new Row();
            row0.Add(cell);
            row0.Add(cell1);
            row0.Add(cell2);
            row0.Add(cell3);
            row0.Add(cell4);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row0, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            int sharecount = 0;
            foreach (string sharename in shareNames)
            {
                Share share = ad.GetShareForSharename(sharename);
                // Shares that cannot be found, or that have no folder-security list, are skipped.
                if (share == null || share.FolderSecurityList == null)
                {
                    continue;
                }

                sharecount++;
                for (int i = 0; i < share.FolderSecurityList.Count; i++)
                {
                    FolderSecurity fs = share.FolderSecurityList[i];
                    // Entries whose identity is a system user get no row.
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(fs.Identity))
                        continue;
                    Row row = new Row();
                    Cell[] dynamicCell = new Cell[5];
                    for (int j = 0; j < dynamicCell.Length; j++)
                        dynamicCell[j] = new Cell();
                    for (int k = 0; k < dynamicCell.Length; k++)
                        row.Add(dynamicCell[k]);
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // As in the share-permission table, the index-0 entry writes the name, path
                    // and mapped type and starts the vertical merge. Later entries leave those
                    // cells empty with merge type None.
                    if (i == 0)
                    {
                        string temptype = MapDiskType(share.Type);
                        dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        if (share.Path != "")
                        {
                            dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        dynamicCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        dynamicCell[1].Add(OfficeWordAPIUtil.CreateParagraph(temptype, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        dynamicCell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        dynamicCell[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        dynamicCell[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        dynamicCell[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        dynamicCell[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                    }
                    dynamicCell[2].Add(OfficeWordAPIUtil.CreateParagraph(fs.Identity, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    // Rights text that begins with "-" or a digit is shown wrapped, so "-1"
                    // becomes "Special (-1)" and "123" becomes "Special (123)". Other text passes
                    // through unchanged. An empty string skips the check, which keeps Substring
                    // from running on it.
                    string type = fs.Rights;
                    if (type != "")
                    {
                        string firstChar = type.Substring(0, 1);
                        int number = 0;
                        if (firstChar == "-" || int.TryParse(firstChar, out number))
                            type = "Special (" + fs.Rights + ")";
                    }
                    dynamicCell[3].Add(OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    // A Type starting with "d" or "D" is shown in red, and any other Type is shown
                    // in green.
                    if (fs.Type.ToLower().StartsWith("d"))
                    {
                        dynamicCell[4].Add(OfficeWordAPIUtil.CreateParagraph(fs.Type, HorizontalAlignmentType.Center, false, false, false, "red"));
                    }
                    else
                    {
                        dynamicCell[4].Add(OfficeWordAPIUtil.CreateParagraph(fs.Type, HorizontalAlignmentType.Center, false, false, false, "green"));
                    }

                    // The table style is reapplied after each data row is added.
                    OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);
            // CheckForEmptyTable is given the table and the HIPAA module after text sizing and
            // before the table is added to the document body.
            ComplianceHelper.CheckForEmptyTable(table, Survey.Model.Survey.InFormModule.HIPAA);
            assessmentDoc.Body.Add(table);
        }
    }
}
