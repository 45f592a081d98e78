/*
 * Builds the patch-status table for the HIPAA evidence report and appends it to the Word document.
 * It merges update findings from two data sources. Each computer whose IP wildcard-matches known
 * computers gets one row per issue, with its IP and name cells merged down the group and the group
 * shaded as a unit. A second pass over the finished table compares each row's first-cell text with
 * the sub-items of the LotsSecurityPatches and FewSecurityPatches HIPAACCW entries. It marks
 * matches with a bold, coloured, superscript star.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{

    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes the table into assessmentDoc's body. ccwIssue may be null, in which case rows are
        /// built but no star marking happens.
        /// </summary>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, AssessmentData data, List<HIPAACCW> ccwIssue)
        {
            // These flags are only set when ccwIssue is non-null, so the later Find calls on
            // ccwIssue run only when the list exists.
            bool lotsIssue = false;
            bool noIssue = false;
            if (ccwIssue != null)
            {
                lotsIssue = ccwIssue.Exists(x => x.issueCodeId == "LotsSecurityPatches");
                noIssue = ccwIssue.Exists(x => x.issueCodeId == "FewSecurityPatches");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The second source is appended to the first list in place, so entries from both
            // appear in one loop and one shading sequence.
            List<Msba> mbsaList = data.GetMbsaUpdatesOutput();
            mbsaList.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates());
            Table patchRangesTable = OfficeWordAPIUtil.BasicTable();

            // Column widths in percent for the five header columns; they sum to 100.
            int[] percantages = { 16, 15, 25, 22, 22 };
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S236", "IP Address"), HorizontalAlignmentType.Center, true, false, false, percantages[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S237", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, percantages[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S238", "Issue"), HorizontalAlignmentType.Center, true, false, false, percantages[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S239", "Score"), HorizontalAlignmentType.Center, true, false, false, percantages[3]);
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S240", "Assessment"), HorizontalAlignmentType.Center, true, false, false, percantages[4]);
            Row titleRow = new Row();
            titleRow.Add(cell1);
            titleRow.Add(cell2);
            titleRow.Add(cell3);
            titleRow.Add(cell4);
            titleRow.Add(cell5);
            OfficeWordAPIUtil.AddHeaderRowToTable(patchRangesTable, titleRow);

            // One shared superscript " *" run is reused for every starred cell in the marking
            // pass.
            Run addNewMarkedText = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            addNewMarkedText.VerticalAlignment = VerticalAlignment.Superscript;

            int numberOfIssues = 0;
            bool alternateRow = false;
            int issuesCount, tempCounter, matchingComputerIdsCount;
            foreach (var row in mbsaList)
            {
                numberOfIssues += row.IssueList.Count;
            }
            issuesCount = numberOfIssues;
            tempCounter = 0;
            matchingComputerIdsCount = 0;
            foreach (Msba U in mbsaList)
            {
                // Computers with no issues would add no rows, so they are skipped before any
                // shading toggle.
                if (U.IssueList.Count < 1)
                {
                    continue;
                }
                // An entry is listed only if its IP matches at least one computer in the data, so
                // unmatched hosts are dropped entirely.
                List<int> matchingComputerIds = data.GetComputerIdsMatchingIpWildcardInBetween(U.Ip);
                if (matchingComputerIds.Count == 0) continue;
                // The worst severity over all of this computer's issues is passed to the first
                // row, where the IP and name are written.
                int overallWorst = NetworkFullDetail.GetOverallCritical(U.IssueList);
                // Toggled once per listed computer, so all rows of a computer share a colour; with
                // three computers the groups come out altrow, mainrow, altrow.
                alternateRow = !alternateRow;
                List<Row> issueSet = new List<Row>();
                for (int x = 0; x < U.IssueList.Count; x++)
                {
                    MbsaIssue mbsaIssue = U.IssueList[x];
                    Row row = new Row();
                    Cell ipCell = new Cell();
                    Cell computerNameCell = new Cell();
                    Cell issueCell = new Cell();
                    Cell scoreCell = new Cell();
                    Cell assessmentCell = new Cell();
                    row.Add(ipCell);
                    row.Add(computerNameCell);
                    row.Add(issueCell);
                    row.Add(scoreCell);
                    row.Add(assessmentCell);
                    OfficeWordAPIUtil.AddRowToTable(patchRangesTable, row);
                    RightBorder rb = new RightBorder();
                    rb.Style = StandardBorderStyle.Single;
                    rb.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                    ipCell.RightBorder = rb;
                    bool normalFill = true;
                    // Only the first issue row carries the IP and computer name; later rows of the
                    // same computer continue a vertical merge from it.
                    if (x == 0)
                    {
                        EvidenceOfCompliance2.PatchRangesTableSetComputerIpText(ref ipCell, ref computerNameCell, overallWorst, U);
                    }
                    else
                    {
                        normalFill = false;
                        // Merged continuation cells still get an empty paragraph, because a Word
                        // table cell must contain at least one paragraph.
                        computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        ipCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    if (!normalFill)
                    {
                        computerNameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        ipCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                    // Case-insensitive check, so "Failed", "FAILED" or any score containing
                    // "failed" goes through the special failed-score formatting.
                    if (mbsaIssue.Score.ToLower().IndexOf("failed") >= 0)
                    {
                        bool specialWorkaround = false;
                        EvidenceOfCompliance2.PatchRangesTableSetFailedIssueScoreResultText(ref issueCell, ref scoreCell, ref assessmentCell, ref specialWorkaround, mbsaIssue);
                    }
                    else
                    {
                        issueCell.Add(OfficeWordAPIUtil.CreateParagraph(mbsaIssue.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        scoreCell.Add(OfficeWordAPIUtil.CreateParagraph(mbsaIssue.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        assessmentCell.Add(OfficeWordAPIUtil.CreateParagraph(mbsaIssue.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    issueSet.Add(row);
                    tempCounter++;
                }
                if (alternateRow)
                {
                    foreach (Row row in issueSet)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(row, "altrow");
                    }
                }
                else
                {
                    foreach (Row row in issueSet)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(row, "mainrow");
                    }
                }
                matchingComputerIdsCount++;
            }

            bool MarkNewStars = false;
            // The marking pass reads only the first paragraph's first run of each row's first
            // cell. That cell is the IP column of the header.
            foreach (Row tableRow in patchRangesTable.Content)
            {
                Cell cell = (Cell)tableRow.Content[0];
                Paragraph para = (Paragraph)cell.Content[0];
                Run run = (Run)para.Content[0];
                // Reset per row so a star from one row never carries into the next.
                MarkNewStars = false;
                foreach (IContentElement element in run.GetContentElements())
                {
                    string typeToCheck = element.GetType().ToString();
                    if (element is Text)
                    {
                        Text tableText = (Text)element;
                        string cellText = tableText.Value;
                        // Skips the header row and the blank cells of merged continuation rows, so
                        // only rows that show an IP are matched.
                        if (cellText == "IP Address" || cellText == "") continue;
                        bool appliesLotsPatches = false;
                        bool appliesNoPatches = false;
                        if (lotsIssue)
                        {
                            HIPAACCW issue = ccwIssue.Find(x => x.issueCodeId == "LotsSecurityPatches");
                            appliesLotsPatches = issue.subItems.Exists(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)) && x.mitigatesText != null);
                            var patchItem = issue.subItems.Find(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)));
                            // A star is set when the whole entry is resolved or has blanket text
                            // and a matching sub-item exists, or when the matching sub-item has
                            // its own mitigation text.
                            if ((issue.resolved || issue.blanketText != null) && patchItem.subItem != null)
                            {
                                MarkNewStars = true;
                                appliesLotsPatches = true;
                            }
                            else if (patchItem.mitigatesText != null)
                            {
                                MarkNewStars = true;
                                appliesLotsPatches = true;
                            }
                            else if (patchItem.mitigatesText == null)
                            {
                                appliesLotsPatches = false;
                            }

                        }
                        // Checked independently of the first entry, so either entry alone can star
                        // a row; a later false here never clears a star already set.
                        if (noIssue)
                        {
                            HIPAACCW issue = ccwIssue.Find(x => x.issueCodeId == "FewSecurityPatches");
                            appliesNoPatches = issue.subItems.Exists(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)) && x.mitigatesText != null);
                            var patchItem = issue.subItems.Find(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)));
                            if ((issue.resolved || issue.blanketText != null) && patchItem.subItem != null)
                            {
                                MarkNewStars = true;
                                appliesNoPatches = true;
                            }
                            else if (patchItem.mitigatesText != null)
                            {
                                MarkNewStars = true;
                                appliesNoPatches = true;
                            }
                            else if (patchItem.mitigatesText == null)
                            {
                                appliesNoPatches = false;
                            }
                        }
                        if (MarkNewStars)
                        {

                            // The cell's first paragraph is replaced by a bold copy of its text at
                            // the default table font size, followed by the superscript star.
                            Paragraph shapeNumberPara = new Paragraph();
                            Run firstNumberRun = OfficeWordAPIUtil.CreateRun(cellText, true, false, false);
                            firstNumberRun.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
                            shapeNumberPara.Add(firstNumberRun);
                            shapeNumberPara.Add(addNewMarkedText);
                            cell.Content[0] = shapeNumberPara;
                            // The starred cell then gets the "ccw" text colour to set it apart
                            // from unmarked rows.
                            OfficeWordAPIUtil.SetCellTextColor((Cell)tableRow.Content[0], "ccw");
                        }
                    }
                }
            }
            // Font size is applied to the whole table only after all rows and stars exist, then
            // the table is added at the end of the body.
            OfficeWordAPIUtil.TableTextSize(patchRangesTable);
            assessmentDoc.Body.Add(patchRangesTable);
        }
    }
}
