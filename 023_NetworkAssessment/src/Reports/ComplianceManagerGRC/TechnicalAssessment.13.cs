/*
 * Writes the MBSA password table and the patch-status sections of a Word assessment report, using
 * the Independentsoft Word object model. AddMsbaRangesTable turns each password-check entry and
 * its accounts into one three-column row, and colors severe or potential findings red.
 * AddPatchRangesSection writes its blocks in this order: MBSA update results, Windows Update
 * results, scanned macOS statuses, and then the Linux block through AddLinuxPatchSection. Each
 * block gets a heading only when its source has entries. The MBSA, Windows and Linux data all
 * arrive as Msba lists and go through AddPatchRangesTable, which emits one row per scored issue
 * and merges the machine's IP and name cells vertically. In summary-only reports, a closing line
 * gives a count measured against GetMaxRows.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        #region MSBA section

        /// <summary>
        /// Builds the MBSA password table from data.GetMbsaPasswordOutput(), one row per entry, and
        /// places it in assessmentDoc after its own heading. assessmentDoc is passed by ref, so the
        /// final placement call can work on the caller's reference. An empty list still produces
        /// the heading and a header-only table.
        /// </summary>
        public static void AddMsbaRangesTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // The Start and End traces bracket the whole method for the profiler.
            Profiler.Trace("Start");

            List<Msba> msbaList = data.GetMbsaPasswordOutput();

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // This MBSA heading is written unconditionally, unlike in AddPatchRangesSection, where
            // the same heading depends on having update entries.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S52", "MBSA"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Column widths are percentages of the table width. The three values sum to 100 and
            // line up with headerParaArr by index.
            int[] headerWidthPercent = { 33, 16, 51 };
            Paragraph[] headerParaArr = new Paragraph[3];
            headerParaArr[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerParaArr, headerWidthPercent, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // maxRows does not limit the rows below, and every entry still gets a row. The value
            // is used only for the summary-only count at the end.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, msbaList.Count);
            int weakPasswordCount = 0;
            int computerCount = 0;

            foreach (Msba msba in msbaList)
            {
                String assessment = msba.Assessment;
                // records holds one text line per account that has at least one flagged status.
                // Accounts with no flagged status contribute nothing.
                List<string> records = new List<string>();
                foreach (MbsaAccount acc in msba.Admin.AccountList)
                {
                    System.Text.StringBuilder str = new System.Text.StringBuilder();
                    // A status counts only when it is non-empty and, after trimming, is not a lone
                    // "-", so dash placeholders are skipped. Each kept status is followed by ", ".
                    if (acc.WeakPassword != null && !string.IsNullOrEmpty(acc.WeakPassword) && acc.WeakPassword.Trim() != "-")
                    {
                        str.Append(acc.WeakPassword).Append(", ");
                    }
                    if (acc.LockedOut != null && !string.IsNullOrEmpty(acc.LockedOut) && acc.LockedOut.Trim() != "-")
                    {
                        str.Append(acc.LockedOut).Append(", ");
                    }
                    if (acc.Disabled != null && !string.IsNullOrEmpty(acc.Disabled) && acc.Disabled.Trim() != "-")
                    {
                        str.Append(acc.Disabled).Append(", ");
                    }

                    if (str.Length > 0)
                    {
                        // Drops the trailing ", " left by the last append. For example,
                        // WeakPassword "Weak", LockedOut "-" and Disabled "Disabled" build "Weak,
                        // Disabled, ", which is cut to "Weak, Disabled" and stored as User + " -
                        // Weak, Disabled".
                        str.Length -= 2;
                        records.Add(acc.User + " - " + str);
                    }
                }
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                Cell ip = new Cell();
                Cell computer = new Cell();
                Cell item = new Cell();
                row.Add(ip);
                row.Add(computer);
                row.Add(item);

                // The row goes into the table before its cells receive content. The paragraphs are
                // attached to ip, computer and item further down.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph cell_computer = new Paragraph();
                Paragraph cell_ip = new Paragraph();
                Paragraph cell_assessment = new Paragraph();
                Independentsoft.Office.Word.Run runOne = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run runTwo = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run runThree = new Independentsoft.Office.Word.Run();

                // Matching is case-insensitive through ToUpper, so "Severe" or "severe" also
                // selects the red formatting. This branch and the POTENTIAL branch produce
                // identical output, and both increment weakPasswordCount.
                if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                {
                    // A space run carrying a Break closes the assessment text, so the account
                    // records appended below start on a new line.
                    Independentsoft.Office.Word.Run manualBreakRunForRow = OfficeWordAPIUtil.CreateRun(" ", false, false, false);
                    manualBreakRunForRow.Add(new Break());
                    runOne = OfficeWordAPIUtil.CreateRunColor(msba.Computer, false, false, false, "red");
                    cell_computer = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_computer.Add(runOne);
                    runTwo = OfficeWordAPIUtil.CreateRunColor(msba.Ip, false, false, false, "red");
                    cell_ip = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_ip.Add(runTwo);
                    runThree = OfficeWordAPIUtil.CreateRunColor(msba.Assessment, false, false, false, "red");
                    cell_assessment = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_assessment.Add(runThree);
                    cell_assessment.Add(manualBreakRunForRow);
                    weakPasswordCount++;
                }
                else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                {
                    Independentsoft.Office.Word.Run manualBreakRunForRow = OfficeWordAPIUtil.CreateRun(" ", false, false, false);
                    manualBreakRunForRow.Add(new Break());
                    runOne = OfficeWordAPIUtil.CreateRunColor(msba.Computer, false, false, false, "red");
                    cell_computer = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_computer.Add(runOne);
                    runTwo = OfficeWordAPIUtil.CreateRunColor(msba.Ip, false, false, false, "red");
                    cell_ip = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_ip.Add(runTwo);
                    runThree = OfficeWordAPIUtil.CreateRunColor(msba.Assessment, false, false, false, "red");
                    cell_assessment = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    cell_assessment.Add(runThree);
                    cell_assessment.Add(manualBreakRunForRow);
                    weakPasswordCount++;
                }
                else
                {
                    // Entries with neither keyword get plain "tabletext" paragraphs with no red
                    // and no trailing break, so the records follow the assessment text in the same
                    // paragraph.
                    cell_computer = OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell_ip = OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    // Non-empty assessment text gets a trailing space, so a following record does
                    // not run straight into it.
                    if (!string.IsNullOrEmpty(msba.Assessment))
                    {
                        cell_assessment = OfficeWordAPIUtil.CreateParagraph(msba.Assessment + " ", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    }
                    else
                    {
                        cell_assessment = OfficeWordAPIUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    }
                }
                ip.Add(cell_ip);
                computer.Add(cell_computer);
                item.Add(cell_assessment);

                // Each record is appended as an extra run in the assessment cell's paragraph,
                // after any break added above.
                foreach (string elem in records)
                {
                    Independentsoft.Office.Word.Run runRecord = new Run();
                    Independentsoft.Office.Word.Run manualBreakRand = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    manualBreakRand.Add(new Break());
                    // A record whose text contains "Disabled" (a case-sensitive check) is written
                    // in the default color and followed by a line break. Any other record is
                    // written red with no break after it, so the next record continues on the same
                    // line.
                    if (elem.Contains("Disabled"))
                    {
                        runRecord.AddText(elem);
                        cell_assessment.Add(runRecord);
                        cell_assessment.Add(manualBreakRand);
                    }
                    else
                    {
                        runRecord = OfficeWordAPIUtil.CreateRunColor(elem, false, false, false, "red");
                        cell_assessment.Add(runRecord);
                    }
                }

                computerCount++;
            }

            OfficeWordAPIUtil.TableTextSize(table);

            // Places the finished table in the document through the page chunk manager.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // The count in the summary note is the number of entries beyond maxRows. With 25
                // entries and a maxRows of 10, the note starts "15 additional MBSA row", adds the
                // HasS suffix, and ends with " with Full Report.".
                int additionalComputers = msbaList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalComputers + " " + IL8NHelper._getstring(category, "S199", "additional MBSA row") + ComplianceHelper.HasS(additionalComputers, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
            Profiler.Trace("End");
        }

        #endregion MSBA section

        #region General Patch Section

        /// <summary>
        /// Writes the patch blocks in a fixed order: MBSA update results, Windows Update results,
        /// macOS statuses, then Linux. Each block adds its heading and table only when its source
        /// has entries, so an assessment without any patch data gets nothing from this method.
        /// </summary>
        public static void AddPatchRangesSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, bool isHipaa, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // Records whether the MBSA table was written, so the Windows Updates block can add one
            // extra empty paragraph of spacing after it.
            bool msbaExists = false;

            List<Msba> elements = data.GetMbsaUpdatesOutput();
            if (elements.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S52", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                AddPatchRangesTable(ref assessmentDoc, data, elements, isHipaa, pcm);
                msbaExists = true;
            }

            // Reuses elements for the Windows Update summary. That result is also an Msba list, so
            // the same table builder serves both blocks.
            elements = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);
            if (elements.Count > 0)
            {
                if (msbaExists)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S455", "Windows Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                AddPatchRangesTable(ref assessmentDoc, data, elements, isHipaa, pcm);
            }

            // Adding MacOS Updates
            var macPatchesList = data.GetMacPatchStatuses(null).Where(status => status.WasScanned);
            // Where is deferred. Any() stops at the first scanned status, and AddMacOsPatchTable
            // enumerates the filtered sequence again. Machines that were not scanned never reach
            // the table.
            if (macPatchesList.Any())
            {
                // Unlike the MBSA and Windows blocks, the macOS and Linux blocks put an
                // explanatory paragraph before their heading.
                string macPatchesText = IL8NHelper._getstring(category, "S611", "This section contains the patching status of computers determined through MacOS Update. MacOS Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Critical updates are bolded. ");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, macPatchesText, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S612", "MacOS Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                AddMacOsPatchTable(ref assessmentDoc, macPatchesList, pcm);
            }

            // Adding Linux Updates
            AddLinuxPatchSection(ref assessmentDoc, data, isHipaa, pcm);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the Linux block only when data.HasLinuxDataTables() is true and the converted
        /// list is non-empty. LinuxCompPkgPatchDataAdapter.ToMsbaCollection reshapes the Linux
        /// package patch rows into Msba entries, so AddPatchRangesTable renders them the same way
        /// as the Windows data. AddPatchRangesSection calls this as its last step.
        /// </summary>
        public static void AddLinuxPatchSection(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, bool isHipaa, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // GetLinuxPatches is called only after the Linux data tables are confirmed present.
            if (data.HasLinuxDataTables())
            {
                List<LinuxCompPkgPatchData> linuxUpdates = data.GetLinuxPatches(-1);
                var linuxSection = LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxUpdates);

                if (linuxSection.Count > 0)
                {
                    string linuxPatchesText = IL8NHelper._getstring(category, "S638003", "This section contains the patching status of Linux computers. Missing updates in both areas are highlighted in red. Critical updates are bolded.");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, linuxPatchesText, HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S638002", "Linux Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    AddPatchRangesTable(ref assessmentDoc, data, linuxSection, isHipaa, pcm);
                }
            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Builds a five-column table with one row per issue whose Score is non-null, grouped by
        /// machine, and places it in assessmentDoc. Columns three to five hold issue.Issue,
        /// issue.Score and issue.Result, in that order. With isHipaa set, "tabletext" replaces red
        /// throughout and failed issues are never bold.
        /// </summary>
        public static void AddPatchRangesTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, List<Msba> list, bool isHipaa, PageChunkManager pcm)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Percent widths for the five columns. The values sum to 100.
            int[] headerWidthPercent = { 10, 15, 25, 25, 25 };
            Paragraph[] headerParaArr = new Paragraph[5];
            headerParaArr[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S387", "Issue"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S331", "Result"), HorizontalAlignmentType.Center, true, false, false);
            headerParaArr[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerParaArr, headerWidthPercent, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // total counts every issue, including issues later skipped for a null Score, and is
            // passed to GetMaxRows.
            int total = 0;
            foreach (Msba elem in list) total += elem.IssueList.Count;
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, total);
            // counter counts the rows actually built (scored issues) across all machines. It is
            // compared with maxRows to decide whether a row is inserted.
            int counter = 0;
            int computerCount = 0;

            foreach (Msba msba in list)
            {
                // Machines with an empty issue list get no row at all.
                if (msba.IssueList.Count < 1)
                {
                    continue;
                }
                // GetOverallCritical is computed once per machine from its whole issue list. Its
                // value only affects how the first row shows the name and IP.
                int critical = GetOverallCritical(msba.IssueList);
                for (int asIndex = 0; asIndex < msba.IssueList.Count; asIndex++)
                {
                    MbsaIssue issue = msba.IssueList[asIndex];
                    // Issues without a Score are skipped entirely and do not advance counter.
                    if (issue.Score == null)
                    {
                        continue;
                    }
                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                    Cell ip = new Cell();
                    Cell computer = new Cell();
                    Cell category = new Cell();
                    Cell score = new Cell();
                    Cell result = new Cell();
                    row.Add(ip);
                    row.Add(computer);
                    row.Add(category);
                    row.Add(score);
                    row.Add(result);

                    // Restart on a machine's first issue row and Continue on its later rows make
                    // Word merge the IP and name cells vertically into one cell spanning all of
                    // that machine's rows.
                    bool shouldMergeRows = true;

                    if (asIndex == 0)
                    {
                        // critical 1 gives non-bold text and critical 2 gives bold text, each red
                        // unless isHipaa. Any other value gives bold "tabletext". The computer
                        // name is upper-cased in every case.
                        if (critical == 1)
                        {
                            if (isHipaa)
                            {
                                computer.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                                ip.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                computer.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "red"));
                                ip.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                        }
                        else if (critical == 2)
                        {
                            if (isHipaa)
                            {
                                computer.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                                ip.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            }
                            else
                            {
                                computer.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "red"));
                                ip.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "red"));
                            }
                        }
                        else
                        {
                            computer.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            ip.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                        }
                    }
                    else
                    {
                        // Later rows get empty paragraphs and a Continue merge, so only the first
                        // row's name and IP show.
                        shouldMergeRows = false;
                        computer.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        ip.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    }

                    computer.VerticallyMergedCell = new VerticallyMergedCell(shouldMergeRows ? MergeCellType.Restart : MergeCellType.Continue);
                    ip.VerticallyMergedCell = new VerticallyMergedCell(shouldMergeRows ? MergeCellType.Restart : MergeCellType.Continue);

                    // The Score checks are case-sensitive substring tests. "Failed" marks the
                    // issue red, and bold unless the score also contains "non-critical". For
                    // example, "Failed (non-critical)" is red and not bold, while "Failed" alone
                    // is red and bold. isHipaa then clears the bold and uses "tabletext".
                    if (issue.Score.IndexOf("Failed") >= 0)
                    {
                        bool isBold = false;
                        if (issue.Score.IndexOf("non-critical") < 0)
                        {
                            isBold = true;
                        }
                        if (isHipaa)
                        {
                            isBold = false;
                            category.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                            score.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                            result.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, isBold, false, false, "tabletext"));
                        }
                        else
                        {
                            category.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                            score.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                            result.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, isBold, false, false, "red"));
                        }
                    }
                    else
                    {
                        category.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        score.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        result.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }

                    // Rows past maxRows are still built but skipped before insertion. With a
                    // maxRows of 10, the eleventh scored issue and every later one never reach the
                    // table, although the loops still run to the end.
                    counter++;
                    if (counter > maxRows)
                    {
                        continue;
                    }

                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                computerCount++;
            }

            // ApplyTableStyle runs only for the alternating-rows table type or when report
            // modernization is off. Other modernized table types get no call here.
            if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(table, (1));
            }

            OfficeWordAPIUtil.TableTextSize(table);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // list.Count counts machines, not issue rows, while maxRows was derived from the
                // issue total, and the note uses their difference as is. For example, 30 machines
                // and a maxRows of 10 give "20 additional Patch row" before the HasS suffix.
                int additionalComputers = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalComputers + " " + IL8NHelper._getstring(category, "S389", "additional Patch row") + ComplianceHelper.HasS(additionalComputers, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        #endregion General Patch Section
    }
}
