/*
 * Builds the Word tables for the network-shares, MBSA account and patch parts of the full detail
 * report, and writes each one into assessmentDoc. Every table method follows the same order:
 * heading paragraphs, a modernized table with a localized header row, data rows, then
 * TableTextSize and AddTableMultiOrSingleCountingColumns with the PageChunkManager. In summary
 * mode (data.onlySummary), a centered note after the table gives the count of rows left for the
 * full report. AddPatchRangesSection gathers patch data from MBSA, Windows Updates, Linux and
 * macOS sources and passes each non-empty list to AddPatchRangesTable. AddPatchRangesTable uses
 * GetOverallCritical to pick the styling of each computer's merged IP and name cells.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using Utility.Profiling;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {

        /// <summary>
        /// Adds a heading with domainName and a two-column table with one row per computer: its
        /// name, then all its share names joined with ", ". When firstTable is false, an extra
        /// blank paragraph goes before the heading so the table stands apart from the previous one.
        /// </summary>
        public static void AddNetworkSharesTable(ref WordDocument assessmentDoc, AssessmentData data, String domainName, List<SqlComputer> list, bool firstTable, PageChunkManager pcm)
        {
            // Sorting happens in place, so the caller's list keeps the comparer's order after this
            // returns, and the rows appear in that order.
            SqlComputerComparer scc = new SqlComputerComparer();
            list.Sort(scc);

            if (firstTable != true)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table reportAccessibilityTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // One width per header paragraph; the two values must stay paired with the two header
            // cells and the two cells added to each row.
            int[] inches = { 26, 64 };
            Paragraph[] pph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S377", "Hosted By"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S378", "Share UNC"), HorizontalAlignmentType.Center, true, false, false) };

            ReportModernUtil.CreateHeaderRowReportModernization(pph, inches, "", reportAccessibilityTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // ct starts at 1 and is checked before a row is built, so exactly maxRows rows are
            // added. For example, with maxRows 10, rows for ix 0 to 9 are written and the loop
            // breaks at ix 10 when ct is 11.
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int ct = 1;
            for (int ix = 0; ix < list.Count; ix++)
            {
                if (ct > maxRows)
                {
                    break;
                }

                SqlComputer sc = list[ix];

                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell cell5 = new Independentsoft.Office.Word.Tables.Cell();

                Paragraph paragraph = new Paragraph();
                paragraph.Add(new Run(sc.name));
                cell1.Add(paragraph);

                // The first share name is assigned with no separator and each later one is
                // prefixed with ", ", so shares "C$", "Data" give "C$, Data". A computer with no
                // shares still gets a row with an empty second cell.
                String shareNames = "";

                foreach (SqlShare sh in sc.networkShares)
                {
                    if (shareNames == "")
                        shareNames = sh.name;

                    else
                        shareNames = shareNames + ", " + sh.name;
                }

                Paragraph paragraph5 = new Paragraph();
                Run run5 = new Run(shareNames);
                paragraph5.Add(run5);
                cell5.Add(paragraph5);

                row.Add(cell1);
                row.Add(cell5);

                ReportModernUtil.AddRowToTableReportModernization(reportAccessibilityTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                ct++;
            }

            // Text sizing runs after the loop so it reaches every row; only then is the finished
            // table handed to the page chunk manager for placement.
            OfficeWordAPIUtil.TableTextSize(reportAccessibilityTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, reportAccessibilityTable);
            if (data.onlySummary)
            {
                // For example, 25 computers with maxRows 10 give "15 additional Network Share",
                // then whatever suffix HasS returns for 15, then " with Full Report.".
                int additional = list.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, additional + " " + IL8NHelper._getstring("Full Detail Report", "S379", "additional Network Share") + ComplianceHelper.HasS(additional) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Adds the MBSA heading and a table with one row per Msba entry: IP, computer name, and an
        /// assessment cell. Flagged account details for that computer are appended inside the
        /// assessment cell.
        /// </summary>
        public static void AddMsbaRangesTable(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            List<Msba> list = data.GetMbsaPasswordOutput();

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table reportAccessibilityTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Three widths for the three header columns. Cell1 to cell3 below receive IP, computer
            // name and assessment in that same order.
            int[] inchLs = { 33, 16, 51 };

            Paragraph[] pph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false) };

            ReportModernUtil.CreateHeaderRowReportModernization(pph, inchLs, "", reportAccessibilityTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int count = 0;
            int ct = 0;
            foreach (Msba ms in list)
            {
                String assessment = ms.Assessment;

                // For each admin account, this gathers the WeakPassword, LockedOut and Disabled
                // values, skipping any that are null, empty, or "-" after trimming. Each kept
                // value is appended untrimmed with ", " after it. Accounts with nothing kept add
                // no entry.
                List<string> StrongPasswordIssuers = new();
                foreach (MbsaAccount acct in ms.Admin.AccountList)
                {
                    System.Text.StringBuilder sbAccounWeakPasswordDetails = new();
                    if (!String.IsNullOrEmpty(acct.WeakPassword) && acct.WeakPassword.Trim() != "-")
                    {
                        sbAccounWeakPasswordDetails.Append(acct.WeakPassword).Append(", ");
                    }
                    if (!String.IsNullOrEmpty(acct.LockedOut) && acct.LockedOut.Trim() != "-")
                    {
                        sbAccounWeakPasswordDetails.Append(acct.LockedOut).Append(", ");
                    }
                    if (!String.IsNullOrEmpty(acct.Disabled) && acct.Disabled.Trim() != "-")
                    {
                        sbAccounWeakPasswordDetails.Append(acct.Disabled).Append(", ");
                    }
                    if(sbAccounWeakPasswordDetails.Length > 0)
                    {
                        // Length is at least 2 here, because every append ends with ", ". For
                        // example, "Weak, Disabled, " becomes "Weak, Disabled", and the entry
                        // reads "user - Weak, Disabled".
                        sbAccounWeakPasswordDetails.Length = sbAccounWeakPasswordDetails.Length - 2;// removing last comma
                        StrongPasswordIssuers.Add(acct.User + " - " + sbAccounWeakPasswordDetails);
                    }
                }

                // The row goes into the table while its three cells are still empty. The
                // paragraphs built below are added to these same cell variables afterwards.
                Independentsoft.Office.Word.Tables.Row row = new();

                Independentsoft.Office.Word.Tables.Cell cell1 = new();
                Independentsoft.Office.Word.Tables.Cell cell2 = new();
                Independentsoft.Office.Word.Tables.Cell cell3 = new();

                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);


                ReportModernUtil.AddRowToTableReportModernization(reportAccessibilityTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                Paragraph pCompuname = new();
                Paragraph pIP = new();
                Paragraph pLastAssess = new();

                Run runCompuname = new();
                Run runIP = new();
                Run runLastAssess = new();
                // The match is case-insensitive on the assessment text. For a SEVERE result, IP,
                // name and assessment are all written as "red" runs. A run holding a space and a
                // Break follows the assessment, so any account entries start on the next line.
                if (ms.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                {
                    Run run2 = OfficeWordAPIUtil.CreateRun(" ", false, false, false);
                    run2.Add(new Independentsoft.Office.Word.Break());

                    runCompuname = OfficeWordAPIUtil.CreateRunColor(ms.Computer, false, false, false, "red");
                    pCompuname = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pCompuname.Add(runCompuname);

                    runIP = OfficeWordAPIUtil.CreateRunColor(ms.Ip, false, false, false, "red");
                    pIP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pIP.Add(runIP);

                    runLastAssess = OfficeWordAPIUtil.CreateRunColor(ms.Assessment, false, false, false, "red");
                    pLastAssess = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pLastAssess.Add(runLastAssess);
                    pLastAssess.Add(run2);
                    ct++;
                }
                else if (ms.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                {
                    Run run2 = OfficeWordAPIUtil.CreateRun(" ", false, false, false);
                    run2.Add(new Independentsoft.Office.Word.Break());

                    runCompuname = OfficeWordAPIUtil.CreateRunColor(ms.Computer, false, false, false, "red");
                    pCompuname = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pCompuname.Add(runCompuname);

                    runIP = OfficeWordAPIUtil.CreateRunColor(ms.Ip, false, false, false, "red");
                    pIP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pIP.Add(runIP);

                    runLastAssess = OfficeWordAPIUtil.CreateRunColor(ms.Assessment, false, false, false, "red");
                    pLastAssess = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    pLastAssess.Add(runLastAssess);
                    pLastAssess.Add(run2);
                    ct++;

                }
                else
                {
                    // Other assessments use the plain "tabletext" style and have no line break. A
                    // non-empty assessment gets a trailing space so that appended account entries
                    // do not touch its last word.
                    pCompuname = OfficeWordAPIUtil.CreateParagraph(ms.Computer, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    pIP = OfficeWordAPIUtil.CreateParagraph(ms.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext");

                    if (!String.IsNullOrEmpty(ms.Assessment))
                    {
                        pLastAssess = OfficeWordAPIUtil.CreateParagraph(ms.Assessment + " ", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    }
                    else
                        pLastAssess = OfficeWordAPIUtil.CreateParagraph(ms.Assessment, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                }

                cell1.Add(pIP);
                cell2.Add(pCompuname);
                cell3.Add(pLastAssess);

                // Account entries are appended in account order to whichever assessment paragraph
                // the branch above built.
                foreach (String ss in StrongPasswordIssuers)
                {
                    Run runStrongIssuers = new Run();
                    Run run2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    run2.Add(new Independentsoft.Office.Word.Break());

                    // The case-sensitive "Disabled" test looks at the whole entry, user name
                    // included. Matching entries use a default run followed by a line break. Other
                    // entries are red with no break, so a following entry continues directly after
                    // them.
                    if (ss.Contains("Disabled"))
                    {
                        runStrongIssuers.AddText(ss);
                        pLastAssess.Add(runStrongIssuers);
                        pLastAssess.Add(run2);
                    }
                    else
                    {
                        runStrongIssuers = OfficeWordAPIUtil.CreateRunColor(ss, false, false, false, "red");
                        pLastAssess.Add(runStrongIssuers);
                    }
                }

                count++;
            }
            OfficeWordAPIUtil.TableTextSize(reportAccessibilityTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, reportAccessibilityTable);
            if (data.onlySummary)
            {
                // In summary mode, the note subtracts maxRows from the number of Msba entries. For
                // example, 12 entries with maxRows 5 report 7.
                int additional = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additional + " " + IL8NHelper._getstring("Full Detail Report", "S199", "additional MBSA row") + ComplianceHelper.HasS(additional) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
            // Marks the end of this table's work for the profiler.
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes up to four patch tables, one per source, and each gets its own heading. A source
        /// with no entries adds neither heading nor table. Linux and macOS data are read only when
        /// their tables exist. Their adapters convert them to Msba lists, so one renderer serves
        /// every source.
        /// </summary>
        public static void AddPatchRangesSection(ref WordDocument assessmentDoc, AssessmentData data, bool isHipaa, PageChunkManager pcm)
        {
            bool hasSection = false;
            List<Msba> list = data.GetMbsaUpdatesOutput();
            if (list.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                AddPatchRangesTable(ref assessmentDoc, data, list, isHipaa, pcm);
                hasSection = true;
            }
            // hasSection records only whether the MBSA updates table was written. It adds one more
            // blank paragraph before the Windows Updates heading, to separate the two tables.
            list = data.GetMbsaPatchSummaryFromWindowsUpdates();
            if (list.Count > 0)
            {
                if (hasSection)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S455", "Windows Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc); 
                AddPatchRangesTable(ref assessmentDoc, data, list, isHipaa, pcm);
            }
            if (data.HasLinuxDataTables())
            {
                List<linux.LinuxCompPkgPatchData> linuxPatches = data.GetLinuxPatches();
                List<Msba> list2 = linux.LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxPatches);
                if (list2.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S599", "Linux Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddPatchRangesTable(ref assessmentDoc, data, list2, isHipaa, pcm);
                }
            }
            if (data.HasMacDataTables())
            {
                List<macos.MacPatch> macPatches = data.GetMacPatches();
                List<Msba> list2 = macos.MacPatchDataAdapter.ToMsbaCollection(macPatches);
                if (list2.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S611", "MacOS Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddPatchRangesTable(ref assessmentDoc, data, list2, isHipaa, pcm);
                }
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Builds a five-column table with one row per issue that has a score. The IP and
        /// computer-name cells are merged vertically across a computer's rows. Failed issues are
        /// highlighted unless isHipaa is set.
        /// </summary>
        public static void AddPatchRangesTable(ref WordDocument assessmentDoc, AssessmentData data, List<Msba> list, bool isHipaa, PageChunkManager pcm)
        {
            Table reportAccessibilityTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Five widths for the five header columns. They sum to 100, and each row adds exactly
            // five cells in the same order.
            int[] inches = { 10, 15, 25, 25, 25 };

            Paragraph[] pph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S387", "Issue"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S331", "Result"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false) };

            ReportModernUtil.CreateHeaderRowReportModernization(pph, inches, "", reportAccessibilityTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // The row cap comes from the total issue count across all computers, including issues
            // whose Score is null and that are later skipped.
            Int32 totalMbsaIssues = 0;
            foreach (Msba mpa in list)
                totalMbsaIssues += mpa.IssueList.Count;

            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, totalMbsaIssues);
            Int32 rowCount = 0;
            Int32 compRowCount = 0;
            foreach (Msba mpa in list)
            {
                // A computer with an empty IssueList adds no rows, so its name and IP never
                // appear.
                if (mpa.IssueList.Count < 1)
                    continue;

                // Computed once from all of the computer's issues, before any row is built. It
                // only affects the merged first-row IP and name cells.
                Int32 cState = GetOverallCritical(mpa.IssueList);

                for (Int32 ix = 0; ix < mpa.IssueList.Count; ix++)
                {
                    MbsaIssue mIss = mpa.IssueList[ix];
                    // Issues without a score produce no row and are not counted toward rowCount.
                    if (mIss.Score == null)
                        continue;
                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell cellIP = new();
                    Independentsoft.Office.Word.Tables.Cell cellComputer = new();

                    Independentsoft.Office.Word.Tables.Cell cellIssue = new();
                    Independentsoft.Office.Word.Tables.Cell cellScore = new();
                    Independentsoft.Office.Word.Tables.Cell cellResult = new();

                    row.Add(cellIP);
                    row.Add(cellComputer);
                    row.Add(cellIssue);
                    row.Add(cellScore);
                    row.Add(cellResult);

                    // Only index 0 starts the vertical merge (Restart). Later issues for the same
                    // computer add empty paragraphs marked Continue, so the name and IP show once
                    // and span the group.
                    bool isFirst = (ix == 0);

                    if (isFirst)
                    {
                        // cState 1 means at least one failure and all failures non-critical. It
                        // passes false for the third CreateParagraph flag. cState 2 (a critical
                        // failure) and the no-failure case pass true. The "red" style is used only
                        // when a failure exists and isHipaa is false.
                        if (cState == 1)
                        {
                            if (isHipaa)
                            {
                                cellComputer.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                                cellIP.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                cellComputer.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "red"));
                                cellIP.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Ip, HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                        }

                        else if (cState == 2)
                        {
                            if (isHipaa)
                            {
                                cellComputer.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                                cellIP.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            }
                            else
                            {
                                cellComputer.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "red"));
                                cellIP.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Ip, HorizontalAlignmentType.Center, true, false, false, "red"));
                            }
                        }
                        else
                        {
                            cellComputer.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            cellIP.Add(OfficeWordAPIUtil.CreateParagraph(mpa.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                        }
                    }
                    else
                    {
                        isFirst = false;
                        cellComputer.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cellIP.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    }
                    cellComputer.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(isFirst == true ? Independentsoft.Office.Word.Tables.MergeCellType.Restart : Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                    cellIP.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell(isFirst == true ? Independentsoft.Office.Word.Tables.MergeCellType.Restart : Independentsoft.Office.Word.Tables.MergeCellType.Continue);

                    // This test is case-sensitive, unlike GetOverallCritical, which lowercases.
                    // "Failed (non-critical)" gives crit false, and any other text containing
                    // "Failed" gives crit true. Under isHipaa, crit is forced to false and
                    // "tabletext" is used, so failed rows look like the rest.
                    if (mIss.Score.IndexOf("Failed") >= 0)
                    {
                        bool crit = false;

                        if (mIss.Score.IndexOf("non-critical") < 0)
                            crit = true;

                        if (isHipaa)
                        {
                            crit = false;
                            cellIssue.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Issue, HorizontalAlignmentType.Center, crit, false, false, "tabletext"));
                            cellScore.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Score, HorizontalAlignmentType.Center, crit, false, false, "tabletext"));
                            cellResult.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Result, HorizontalAlignmentType.Center, crit, false, false, "tabletext"));
                        }
                        else
                        {
                            cellIssue.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Issue, HorizontalAlignmentType.Center, crit, false, false, "red"));
                            cellScore.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Score, HorizontalAlignmentType.Center, crit, false, false, "red"));
                            cellResult.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Result, HorizontalAlignmentType.Center, crit, false, false, "red"));
                        }
                    }

                    else
                    {
                        // Issues whose score does not contain "Failed" always use plain
                        // "tabletext" with the flag false.
                        cellIssue.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cellScore.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cellResult.Add(OfficeWordAPIUtil.CreateParagraph(mIss.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }

                    // The count rises before the check, so with maxRows 10 the eleventh built row
                    // is dropped and the inner loop stops. Each later computer then builds its
                    // first row and drops it as well, so no more rows are added.
                    rowCount++;
                    if (rowCount > maxRows)
                    {
                        break;
                    }
                    else
                    {
                        ReportModernUtil.AddRowToTableReportModernization(reportAccessibilityTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                    }
                }
                compRowCount++;
            }

            // The extra table style is applied only for this table type, or when report
            // modernization is off.
            if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(reportAccessibilityTable, 1);
            }

            OfficeWordAPIUtil.TableTextSize(reportAccessibilityTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, reportAccessibilityTable);
            if (data.onlySummary)
            {
                // Here list.Count counts Msba entries, while maxRows came from the issue total.
                // For example, 6 computers with maxRows 4 report 2.
                int additional = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additional + " " + IL8NHelper._getstring("Full Detail Report", "S389", "additional Patch row") + ComplianceHelper.HasS(additional) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        /// <summary>
        /// Returns 2 as soon as any score contains "failed" without "non-critical", ignoring case.
        /// It returns 1 if at least one score failed and every failed score so far is non-critical.
        /// Otherwise it returns 0, which also covers an empty list and null scores. For example,
        /// "Failed (non-critical)" followed by "Failed" returns 2 at the second issue.
        /// </summary>
        public static Int32 GetOverallCritical(List<MbsaIssue> list)
        {
            Int32 res = 0;

            foreach (MbsaIssue mIss in list)
            {
                if (mIss.Score != null && mIss.Score.ToLower().IndexOf("failed") >= 0)
                {
                    if (mIss.Score.ToLower().IndexOf("non-critical") >= 0)
                        res = 1;
                    else
                        return 2;
                }
            }

            return res;
        }
    }
}
