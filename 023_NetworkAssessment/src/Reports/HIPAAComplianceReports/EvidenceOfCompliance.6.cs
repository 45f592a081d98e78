/*
 * Builds two Word tables for the HIPAA evidence report: one of share-level permissions per trustee
 * and one of file-system permissions per identity. Both methods look up each listed share name
 * through AssessmentData, skip system users, and add one row per remaining entry. Vertical cell
 * merges make a share's name and type appear once at the top of its group of rows. The share table
 * colors risky trustees red, turns each access mask into Full Control, Change and Read marks, and
 * flags shares covered by a security exception (CCW) with an asterisk and a footnote. The
 * file-system table relabels numeric rights as Special and colors each entry by its type.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using Utility;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes the share permission table into assessmentDoc. Trustees named Everyone, or found
        /// in usersWithoutEphi or groupsWithUsersWithoutEphis, are shown in red, and ccwIssue may
        /// mark shares as covered by an exception.
        /// </summary>
        private static void AddSharePermissionsTable(WordDocument assessmentDoc, AssessmentData ad, List<string> shareNames, List<string> usersWithoutEphi, List<string> groupsWithUsersWithoutEphis, List<HIPAACCW> ccwIssue)
        {
            // CheckCCW
            bool isShareCcw = false;
            // A null ccwIssue leaves isShareCcw false, so the later Find on ccwIssue is never
            // reached with a null list.
            if (ccwIssue != null)
                isShareCcw = ccwIssue.Exists(x => x.issueCodeId == "UnrestrictedNetworkShareWithEphi");
            // A superscript "* " run that is appended after the name of each share marked as an
            // exception; the same Run object is added to every such paragraph.
            Run run = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            run.VerticalAlignment = VerticalAlignment.Superscript;

            //Share Permission Table
            Table sharePermissionsTable = OfficeWordAPIUtil.BasicTable();
            int[] cellWidths = new int[] { 23, 10, 10, 30, 9, 9, 9 };
            Row headerRow = new Row();
            // The first header row restarts vertical merges on the four left columns so they span
            // both header rows, while "Share Permissions" spans the three permission sub-columns
            // through GridSpan = 3.
            Cell shareName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S157", "Share"), HorizontalAlignmentType.Center, true, false, false, 23, "center");
            Cell shareEphi = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S158", "ePHI"), HorizontalAlignmentType.Center, true, false, false, 10, "center");
            Cell shareType = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S159", "Share Type"), HorizontalAlignmentType.Center, true, false, false, 10, "center");
            Cell userGroup = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S160", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 30, "center");
            Cell sharePermission = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S161", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 27, "");
            sharePermission.GridSpan = 3;
            shareName.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            shareEphi.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            shareType.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            userGroup.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            sharePermission.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            headerRow.Add(shareName);
            headerRow.Add(shareEphi);
            headerRow.Add(shareType);
            headerRow.Add(userGroup);
            headerRow.Add(sharePermission);
            // The second header row continues the four left merges and supplies the Full Control,
            // Change and Read sub-headers, which gives seven columns in total.
            Row secondaryHeaderRow = new Row();
            Cell shareName2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 23, "");
            Cell shareEphi2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 10, "");
            Cell shareType2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 10, "");
            Cell userGroup2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 30, "");
            Cell shareFullControl = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S162", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            Cell shareChange = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S163", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            Cell shareRead = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S164", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            shareName2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            shareEphi2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            shareType2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            userGroup2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            shareFullControl.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            shareChange.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            shareRead.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            secondaryHeaderRow.Add(shareName2);
            secondaryHeaderRow.Add(shareEphi2);
            secondaryHeaderRow.Add(shareType2);
            secondaryHeaderRow.Add(userGroup2);
            secondaryHeaderRow.Add(shareFullControl);
            secondaryHeaderRow.Add(shareChange);
            secondaryHeaderRow.Add(shareRead);
            // Both rows are added as header rows in this order, so the sub-headers sit under the
            // spanning title.
            OfficeWordAPIUtil.AddHeaderRowToTable(sharePermissionsTable, headerRow, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(sharePermissionsTable, secondaryHeaderRow, 0);

            // rowCount counts shares that pass the filters, and zero triggers the placeholder row
            // at the end. hasCCW records whether any share was marked as an exception. isAlt flips
            // once per share, so all rows of one share get the same shading.
            int rowCount = 0;
            bool hasCCW = false;
            bool isAlt = false;

            foreach (string s in shareNames)
            {
                // Shares that can't be found, that have no type, or whose type contains "special"
                // in any case are skipped before they are counted or shaded.
                Share share = ad.GetShareForSharename(s);
                List<Independentsoft.Office.Word.Tables.Row> rowList = new List<Independentsoft.Office.Word.Tables.Row>();
                if (share == null || share.Type == null)
                    continue;
                if (share.Type.ToLower().Contains("special"))
                    continue;
                rowCount++;
                isAlt = !isAlt;

                // A share with no trustees still gets one row, holding its name, its path and its
                // mapped type, with the other columns left blank.
                if (share.TrusteeList.Count == 0)
                {
                    Row row = new Row();
                    Cell[] cells = new Cell[7];

                    for (int i = 0; i < cells.Length; i++)
                    {
                        cells[i] = new Cell();
                    }

                    for (int i = 0; i < cells.Length; i++)
                    {
                        row.Add(cells[i]);
                    }
                    OfficeWordAPIUtil.AddRowToTable(sharePermissionsTable, row, 1);

                    // MapDiskType turns the raw share type into the text shown in the Share Type
                    // column.
                    string type = EvidenceOfCompliance2.MapDiskType(share.Type);

                    //set values
                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center, false, false, false));
                    // The path is shown in parentheses under the name only when it is not an empty
                    // string.
                    if (share.Path != "")
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }

                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false, false));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                }

                for (int i = 0; i < share.TrusteeList.Count; i++)
                {
                    Trustee trustee = share.TrusteeList[i];
                    // Skip system users
                    if (NdHelper.IsSystemUser(trustee.Name, "")) { continue; }

                    Row row = new Row();
                    Cell[] cells = new Cell[7];

                    for (int j = 0; j < cells.Length; j++)
                    {
                        cells[j] = new Cell();
                    }

                    for (int j = 0; j < cells.Length; j++)
                    {
                        row.Add(cells[j]);
                    }

                    // The row is attached to the table before its cells are filled; the cells are
                    // filled afterwards through the same references.
                    OfficeWordAPIUtil.AddRowToTable(sharePermissionsTable, row, 1);

                    // Only the row for the first trustee carries the share name, ePHI and type.
                    // Rows for later trustees get blank cells marked Continue, so those columns
                    // show as one block.
                    if (i == 0)
                    {
                        // All trustees are scanned, not only the current one. For example,
                        // trustees Everyone and Users make the name bold and red. A trustee listed
                        // only in usersWithoutEphi makes the name red but not bold.
                        bool doesEveryoneExist = false;

                        // Check to see if user/group is meant to be there.
                        bool userGroupShouldExist = false;
                        foreach (Trustee tr in share.TrusteeList)
                        {
                            if (tr.Name.ToUpper() == "EVERYONE")
                                doesEveryoneExist = true;
                            if (usersWithoutEphi.Contains(tr.Name))
                                userGroupShouldExist = true;
                            if (groupsWithUsersWithoutEphis.Contains(tr.Name))
                                userGroupShouldExist = true;
                        }

                        string type = EvidenceOfCompliance2.MapDiskType(share.Type);

                        //set values
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center, doesEveryoneExist, false, false, doesEveryoneExist || userGroupShouldExist ? "red" : "tabletext"));
                        if (share.Path != "")
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, doesEveryoneExist, false, false, doesEveryoneExist || userGroupShouldExist ? "red" : "tabletext"));
                        }
                        // In rows with trustees the ePHI column always reads "Has ePHI" in bold
                        // red, while the trustee-less branch above leaves it blank.
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S165", "Has ePHI"), HorizontalAlignmentType.Center, true, false, false, "red"));

                        cells[2].Add(OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                        //check CCW issue
                        if (isShareCcw == true)
                        {
                            //set blanket text color to CCW
                            HIPAACCW issue = ccwIssue.Find(x => x.issueCodeId == "UnrestrictedNetworkShareWithEphi");
                            bool shareDisplayText = issue.subItems.Exists(x => x.subItem.Contains(share.Name));
                            // The mitigation is the first sub-item whose text contains the share
                            // name as a substring, so a share named "Data" also matches a sub-item
                            // that mentions "Data2".
                            HIPAAMitigates mitigate = issue.subItems.Find(x => x.subItem.Contains(share.Name));
                            bool issueConditionMet = false;
                            // A resolved issue or one with blanket text marks every share that has
                            // trustees. Otherwise a share is marked only when its own mitigation
                            // has text.
                            if (issue.resolved || issue.blanketText != null)
                            {
                                issueConditionMet = true;
                                hasCCW = true;
                            }
                            else
                            {
                                if (mitigate.mitigatesText != null)
                                {
                                    issueConditionMet = true;
                                    hasCCW = true;
                                }
                            }
                            if (issueConditionMet)
                            {
                                // The first paragraph of the name cell is replaced by the bold
                                // share name followed by the asterisk run. The path paragraph
                                // stays, and the whole cell is then recolored with the "ccw"
                                // style.
                                Paragraph par = new Paragraph();
                                Run runs = OfficeWordAPIUtil.CreateRun(share.Name, true, false, false);
                                par.Add(runs);
                                par.Add(run);
                                cells[0].Content[0] = par;
                                OfficeWordAPIUtil.SetCellTextColor(cells[0], "ccw");
                            }
                        }
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // The trustee cell is red for Everyone or a listed user or group, and only
                    // Everyone is also bold.
                    string trusteeColor = "tabletext";
                    bool highlight = false;
                    if (trustee.Name.ToUpper() == "EVERYONE") { trusteeColor = "red"; highlight = true; }
                    if (groupsWithUsersWithoutEphis.Contains(trustee.Name)) { trusteeColor = "red"; }
                    if (usersWithoutEphi.Contains(trustee.Name)) { trusteeColor = "red"; }
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(trustee.Name, HorizontalAlignmentType.Center, highlight, false, false, trusteeColor));

                    // If AccessMask is not a valid unsigned integer, TryParse leaves accessMask at
                    // 0.
                    uint accessMask = 0;
                    uint.TryParse(trustee.AccessMask, out accessMask);
                    // Formatting with "g" on the Mask enum produces a comma-separated list of the
                    // flag names set in the mask.
                    string permMask = Enum.Format(typeof(EvidenceOfCompliance2.Mask), accessMask, "g");
                    // Spaces are stripped and the list is split into names. For example,
                    // "FileReadData, FileWriteData" becomes two entries, so Full Control shows n/a
                    // while Change and Read get marks. Full Control needs exactly 14 names, and
                    // then shows a true mark for AceType "0" and a false mark for any other ACE
                    // type.
                    List<string> perms = permMask.Replace(" ", string.Empty).Split(',').ToList<string>();

                    // Share NTFS FullControl
                    if (perms.Count == 14)
                    {
                        if (trustee.AceType == "0")
                            cells[4].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[4].Add(OfficeWordAPIUtil.GetMark("false"));
                    }
                    else
                    {
                        cells[4].Add(OfficeWordAPIUtil.GetMark("n/a"));
                    }

                    // Share NTFS Change
                    if (perms.Contains("FileWriteData"))
                    {
                        // The Change column is filled only when FileWriteData is among the names;
                        // otherwise it shows n/a.
                        if (trustee.AceType == "0")
                            cells[5].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[5].Add(OfficeWordAPIUtil.GetMark("false"));
                    }
                    else
                    {
                        cells[5].Add(OfficeWordAPIUtil.GetMark("n/a"));
                    }

                    // Share NTFS Read
                    if (perms.Contains("FileReadData"))
                    {
                        // The Read column follows the same rule for FileReadData.
                        if (trustee.AceType == "0")
                            cells[6].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[6].Add(OfficeWordAPIUtil.GetMark("false"));
                    }
                    else
                    {
                        cells[6].Add(OfficeWordAPIUtil.GetMark("n/a"));
                    }

                    // rowList holds only trustee rows, and it is used below to shade one share's
                    // rows together.
                    rowList.Add(row);
                }

                // Shares alternate between the "altrow" and "mainrow" shading as isAlt flips.
                if (isAlt)
                {
                    foreach (Independentsoft.Office.Word.Tables.Row r in rowList)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(r, "altrow");
                    }
                }
                else
                {
                    foreach (Independentsoft.Office.Word.Tables.Row r in rowList)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(r, "mainrow");
                    }
                }
            }

            // When no share passed the filters, a single italic message row spanning all seven
            // columns is added directly to the table.
            if (rowCount == 0)
            {
                Cell cell = new Cell();
                Row row = new Row();
                cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S166", "No shares containing user/group permissions"), HorizontalAlignmentType.Center, false, true, false, "tabletext"));
                cell.GridSpan = 7;
                row.Add(cell);
                sharePermissionsTable.Add(row);
            }

            // The table text is sized after all rows exist, and then the table is appended to the
            // document body.
            OfficeWordAPIUtil.TableTextSize(sharePermissionsTable);
            assessmentDoc.Body.Add(sharePermissionsTable);

            //change code for additional ccw info
            if (hasCCW)
            {
                // The footnote explaining the asterisk is written, framed by empty paragraphs,
                // only when at least one share was marked.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
        }

        /// <summary>
        /// Writes the file-system permission table: one row per non-system FolderSecurity entry of
        /// each listed share, showing the share, its type, the identity, the rights and the entry
        /// type.
        /// </summary>
        private static void AddShareFileSystemPermissionsTable(WordDocument assessmentDoc, AssessmentData ad, List<string> shareNames)
        {
            //Share File System Permission Table
            Table fileSytemPermissionsTable = OfficeWordAPIUtil.BasicTable();
            int[] cellWidths = new int[] { 30, 15, 22, 24, 8 };
            // A single header row of five columns. Unlike the share table, it has no sub-headers
            // and no merges.
            Cell folderName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S167", "Share"), HorizontalAlignmentType.Center, true, false, false, 30, "");
            Cell folderType = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S168", "Share Type"), HorizontalAlignmentType.Center, true, false, false, 13, "");
            Cell folderUserGroup = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S169", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 24, "");
            Cell folderPermission = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S170", "File System Permissions"), HorizontalAlignmentType.Center, true, false, false, 24, "");
            Cell folder = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S171", "Type"), HorizontalAlignmentType.Center, true, false, false, 8, "");
            Row hrow = new Row();
            hrow.Add(folderName);
            hrow.Add(folderType);
            hrow.Add(folderUserGroup);
            hrow.Add(folderPermission);
            hrow.Add(folder);
            OfficeWordAPIUtil.AddHeaderRowToTable(fileSytemPermissionsTable, hrow, 0);

            int totalCount = 0;
            foreach (string s in shareNames)
            {
                Share share = ad.GetShareForSharename(s);
                // Shares that can't be found or that have no folder security list are skipped.
                // Shares of a "special" type are not filtered out here.
                if (share == null || share.FolderSecurityList == null)
                {
                    continue;
                }
                totalCount++;

                for (int i = 0; i < share.FolderSecurityList.Count; i++)
                {
                    FolderSecurity fs = share.FolderSecurityList[i];

                    // Skip system users
                    if (NdHelper.IsSystemUser(fs.Identity, "")) { continue; }

                    Row srow = new Row();
                    Cell[] cells = new Cell[5];

                    for (int j = 0; j < cells.Length; j++)
                    {
                        cells[j] = new Cell();
                    }

                    for (int j = 0; j < cells.Length; j++)
                    {
                        srow.Add(cells[j]);
                    }

                    OfficeWordAPIUtil.AddRowToTable(fileSytemPermissionsTable, srow, 1);

                    // The first entry's row shows the share name, path and type and restarts the
                    // vertical merge. Later rows continue it with blank cells, so each share's
                    // first two columns form one block.
                    if (i == 0)
                    {
                        string type = EvidenceOfCompliance2.MapDiskType(share.Type);

                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        if (share.Path != "")
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(type, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(fs.Identity, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    // Rights that begin with a minus sign or a digit are treated as a raw number
                    // and wrapped. For example, "12345" becomes "Special (12345)". An empty string
                    // is left as it is.
                    string rights = fs.Rights;
                    if (rights != "")
                    {
                        string first = rights.Substring(0, 1);
                        int num = 0;
                        if (first == "-" || int.TryParse(first, out num))
                            rights = "Special (" + fs.Rights + ")";
                    }

                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(rights, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    // An entry type that begins with "d" in any case is shown in red; any other
                    // type is shown in green.
                    if (fs.Type.ToLower().StartsWith("d"))
                    { cells[4].Add(OfficeWordAPIUtil.CreateParagraph(fs.Type, HorizontalAlignmentType.Center, false, false, false, "red")); }
                    else
                    { cells[4].Add(OfficeWordAPIUtil.CreateParagraph(fs.Type, HorizontalAlignmentType.Center, false, false, false, "green")); }
                    // The table style is applied again after each added row, counting from row 1
                    // past the header.
                    OfficeWordAPIUtil.ApplyTableStyle(fileSytemPermissionsTable, 1, true, 0);
                }
            }
            OfficeWordAPIUtil.TableTextSize(fileSytemPermissionsTable);
            // The finished table is passed to CheckForEmptyTable with the HIPAA module before it
            // is added to the document body.
            ComplianceHelper.CheckForEmptyTable(fileSytemPermissionsTable, Survey.Model.Survey.InFormModule.HIPAA);
            assessmentDoc.Body.Add(fileSytemPermissionsTable);
        }
    }
}
