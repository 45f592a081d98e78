/*
 * Writes the evidence subsection for PCI DSS requirement 6.2 into a Word document: a heading, the
 * bordered requirement text, then patch tables built from MBSA update data and from Windows
 * Updates data, a summary of computers with missing or undetectable patches, and a statement on
 * whether patches were installed on time. Before any table is built, the compensating control
 * worksheet survey is read into a map from computer name to control text. That map decides whether
 * a failing issue is shown in red or marked with a superscript asterisk pointing to a footnote.
 * The caller's hasIssues and areMitigated flags are updated as failures are found. The
 * timely-installation verdict comes from the private helpers, which query the windowsUpdates table
 * one computer at a time.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.SQLite.Reports.PCI;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_6.Section6Sub
{
    /// <summary>
    /// Static-only builder for one report subsection; it keeps no state between calls apart from
    /// the two constant strings below.
    /// </summary>
    class Section6_2
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring call here, together with a per-string key
        /// and the English default text.
        /// </summary>
        static string category = "Section6_2";
        /// <summary>
        /// Passed to GetPCiDssRequirementParagraph when the bordered requirement block is built.
        /// </summary>
        static string Maincategory = "Evidence Report";
        /// <summary>
        /// Appends content to the end of doc.Body in document order, so it must be called where
        /// this subsection belongs. The ref flags must be initialized by the caller: this method
        /// sets hasIssues to true and areMitigated to false, and never resets them. Running several
        /// sections with the same pair of flags therefore combines their results.
        /// </summary>
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            //Adding section
            OfficeWordAPIUtil.AddBookmark("Section2.6.2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.6.2 - Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            //Adding Pci Requirements
            var pciReq = OfficeWordAPIUtil.GetPCiDssRequirementParagraph($" {IL8NHelper._getstring(category, "S2", "6.2")}", IL8NHelper._getstring(category, "S3", "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches. Install critical security patches within one month of release."), Maincategory);
            // The requirement paragraph is wrapped in a one-element list because
            // AddBorderedTextBlock takes a list of paragraphs.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { pciReq });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "This section contains the patching status of computers using Windows Updates to determine need. Computers with missing patches are highlighted in red."), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //Find Mbsa Updates
            var msbaList = data.GetMbsaUpdatesOutput();
            //Find All Compensating Controls within Compensating Control Worksheet 
            var ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            // Without a worksheet survey the method ends here, after the introductory text. No
            // MBSA or Windows Updates table, no summary and no timely-patch statement is written,
            // and the flags are left as the caller passed them.
            if (ccwSurvey == null) return;
            // Create these strings one time so we don't compare strings at every issue
            Dictionary<string, string> compentstingControlSummaryComputers = new Dictionary<string, string>();
            // Each CCW_6_2 topic can name one computer. Its first tag is the computer name and its
            // response is the compensating control text.
            var topics = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_6_2");
            foreach (var ccs in topics)
            {
                // Topics with fewer than two tags are ignored, even though only the first tag is
                // read.
                if ((ccs.Tags != null) && (ccs.Tags.Count > 1))
                {
                    // The tag is stored as written, but lookups below use
                    // machine.Computer.ToUpper(). A worksheet entry therefore matches only if its
                    // tag is already upper-case.
                    string id = ccs.Tags[0];
                    // If two topics name the same computer, the first one wins. A null response is
                    // stored as an empty string, which the table logic treats the same as having
                    // no control.
                    if (!compentstingControlSummaryComputers.ContainsKey(id))
                        compentstingControlSummaryComputers.Add(id, ((ccs.Response == null) ? "" : ccs.Response));
                }
            }
            // Shared by both tables, so the single footnote under the Windows Updates table covers
            // asterisks in either table.
            bool addedFootnote = false;
            // Upper-cased names of computers that are listed in the worksheet with an empty
            // response and have at least one failing issue. Because the list is shared by both
            // tables and checked before each add, a computer that fails in both tables is counted
            // once.
            List<string> computersWithMissingPatches = new List<string>();
            //MBSA Section
            if (data.WasMBSAUpdatesRun() || data.MbsaUpdateListHasValues())
            {
                // The MBSA table is built only when MBSA update scanning ran or its update list
                // has data. Otherwise this heading and table are left out entirely.
                var mbsaTable = OfficeWordAPIUtil.BasicTable();
                // Relative widths of the five columns: IP, computer, issue, result and assessment.
                var mbsaTableWidths = new int[] { 10, 15, 25, 25, 25 };
                var MbsaIpaddressHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "IP Address"),
                                HorizontalAlignmentType.Center, true, false, false, mbsaTableWidths[0], "center");
                var mbsaComputerHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Computer Name"),
                                HorizontalAlignmentType.Center, true, false, false, mbsaTableWidths[1], "center");
                var mbsaIssueHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Issue"),
                                HorizontalAlignmentType.Center, true, false, false, mbsaTableWidths[2], "center");
                var mbsaResultHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Result"),
                                HorizontalAlignmentType.Center, true, false, false, mbsaTableWidths[3], "center");
                var mbsaAssessmentHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Assessment"),
                                HorizontalAlignmentType.Center, true, false, false, mbsaTableWidths[3], "center");

                // The header row gets cell margins and is inserted as row 0. Data rows are added
                // with 1 below, and ApplyTableStyle is also given 1.
                Row mbsaTableHeader = new Row();
                mbsaTableHeader.Add(MbsaIpaddressHeader);
                mbsaTableHeader.Add(mbsaComputerHeader);
                mbsaTableHeader.Add(mbsaIssueHeader);
                mbsaTableHeader.Add(mbsaResultHeader);
                mbsaTableHeader.Add(mbsaAssessmentHeader);
                OfficeWordAPIUtil.RowAddMargin(mbsaTableHeader);
                OfficeWordAPIUtil.AddHeaderRowToTable(mbsaTable, mbsaTableHeader, 0);

                foreach (var machine in msbaList)
                {
                    // Machines with no issues produce no rows at all.
                    if (machine.IssueList.Count < 1)
                        continue;
                    int totCriticalIn = NetworkFullDetail.GetOverallCritical(machine.IssueList);
                    for (int i = 0; i < machine.IssueList.Count; i++)
                    {
                        var issue = machine.IssueList[i];
                        // Issues without a score are skipped. The score feeds every FAIL and
                        // (CRITICAL) test below, which call ToUpper on it.
                        if (issue.Score == null) continue;
                        Row newRow = new Row();
                        var ipaddressCell = new Cell();
                        var computerCell = new Cell();
                        var issueCell = new Cell();
                        var resultCell = new Cell();
                        var assessmentCell = new Cell();
                        newRow.Add(ipaddressCell);
                        newRow.Add(computerCell);
                        newRow.Add(issueCell);
                        newRow.Add(resultCell);
                        newRow.Add(assessmentCell);
                        OfficeWordAPIUtil.AddRowToTable(mbsaTable, newRow, 1);

                        bool isFirst = true;
                        // The first issue row of a machine restarts a vertical merge holding the
                        // name and IP. Later rows continue it with empty paragraphs. For a machine
                        // with three scored issues, row 1 is Restart and rows 2 and 3 are
                        // Continue, so Word shows the name and IP once, spanning all three rows.
                        if (i == 0)
                        {
                            computerCell.Add(OfficeWordAPIUtil.CreateParagraph(machine.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            ipaddressCell.Add(OfficeWordAPIUtil.CreateParagraph(machine.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        else
                        {
                            isFirst = false;
                            computerCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            ipaddressCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        computerCell.VerticallyMergedCell = new VerticallyMergedCell(isFirst ? MergeCellType.Restart : MergeCellType.Continue);
                        ipaddressCell.VerticallyMergedCell = new VerticallyMergedCell(isFirst ? MergeCellType.Restart : MergeCellType.Continue);

                        // Issue text goes in the issue column, the score in the result column, and
                        // issue.Result in the assessment column.
                        issueCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        resultCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        assessmentCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                        //Compensating Control Worksheet Check
                        bool ccFlag = false;
                        // There are three outcomes for a failing score. A computer not in the
                        // worksheet is shown red. A computer in the worksheet with an empty
                        // control is shown red and recorded in computersWithMissingPatches. A
                        // computer with a non-empty control gets an asterisk instead. For example,
                        // PC1 with control "Segmented VLAN" and score "Fail (Critical)" is
                        // starred, and it is neither red nor bold.
                        if (compentstingControlSummaryComputers.ContainsKey(machine.Computer.ToUpper()))
                        {
                            if (string.IsNullOrEmpty(compentstingControlSummaryComputers[machine.Computer.ToUpper()]))
                            {
                                // FAIL is matched as a substring of the upper-cased score, so any
                                // score containing fail in any case counts.
                                if (issue.Score.ToUpper().Contains("FAIL"))
                                {
                                    OfficeWordAPIUtil.ColorRowText(newRow, "red");
                                    if (!computersWithMissingPatches.Contains(machine.Computer.ToUpper()))
                                    {
                                        computersWithMissingPatches.Add(machine.Computer.ToUpper());
                                        hasIssues = true;
                                        areMitigated = false;
                                    }
                                }
                            }
                            else
                            {
                                if (issue.Score.ToUpper().Contains("FAIL"))
                                {
                                    addedFootnote = true;
                                    Run asterisk = OfficeWordAPIUtil.CreateRun("*");//Gives asterisk
                                    asterisk.VerticalAlignment = VerticalAlignment.Superscript;
                                    (resultCell.Content[0] as Paragraph).Add(asterisk);
                                    // ccFlag stops the generic red and bold steps below from also
                                    // styling a starred row.
                                    ccFlag = true;

                                    hasIssues = true;
                                    areMitigated = areMitigated; //Mitigated for mbsa only matters if there are no other issues.
                                }
                            }
                        }
                        // This applies to failing issues on computers with no worksheet entry or
                        // an empty control. For an empty control the row was already made red
                        // above, so this repeats the coloring and sets the flags again.
                        if ((issue.Score.ToUpper().Contains("FAIL")) && !ccFlag)
                        {
                            OfficeWordAPIUtil.ColorRowText(newRow, "red");
                            hasIssues = true;
                            areMitigated = false;
                        }
                        // Bold marks scores containing (CRITICAL), regardless of whether they also
                        // contain FAIL, unless the row was starred.
                        if ((issue.Score.ToUpper().Contains("(CRITICAL)")) && !ccFlag)
                        {
                            OfficeWordAPIUtil.BoldRowText(newRow);
                        }
                    }
                }
                // The table is fully built before the heading is written, so the heading lands in
                // the document directly above the table.
                OfficeWordAPIUtil.ApplyTableStyle(mbsaTable, 1, true);
                OfficeWordAPIUtil.AddParagraphStyle(doc,
                IL8NHelper._getstring(category, "S24", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(mbsaTable);
            }

            //Windows Updates Section
            List<Msba> windowsUpdates = data.GetMbsaPatchSummaryFromWindowsUpdates();
            // The Windows Updates table uses the same layout and per-issue rules as the MBSA
            // table. Unlike that table, it is always written, even when it holds only the header
            // row.
            var wuTable = OfficeWordAPIUtil.BasicTable();
            var wuTableWidths = new int[] { 10, 15, 25, 25, 25 };
            var wuIpaddressHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "IP Address"),
                            HorizontalAlignmentType.Center, true, false, false, wuTableWidths[0], "center");
            var wuComputerHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Computer Name"),
                            HorizontalAlignmentType.Center, true, false, false, wuTableWidths[1], "center");
            var wuIssueHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Issue"),
                            HorizontalAlignmentType.Center, true, false, false, wuTableWidths[2], "center");
            var wuResultHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Result"),
                            HorizontalAlignmentType.Center, true, false, false, wuTableWidths[3], "center");
            var wuAssessmentHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Assessment"),
                            HorizontalAlignmentType.Center, true, false, false, wuTableWidths[3], "center");

            Row wuTableHeader = new Row();
            wuTableHeader.Add(wuIpaddressHeader);
            wuTableHeader.Add(wuComputerHeader);
            wuTableHeader.Add(wuIssueHeader);
            wuTableHeader.Add(wuResultHeader);
            wuTableHeader.Add(wuAssessmentHeader);
            OfficeWordAPIUtil.RowAddMargin(wuTableHeader);
            OfficeWordAPIUtil.AddHeaderRowToTable(wuTable, wuTableHeader, 0);

            // A computer present in both data sources gets rows in both tables. It shares one
            // worksheet lookup and one entry in computersWithMissingPatches.
            foreach (var machine in windowsUpdates)
            {
                if (machine.IssueList.Count < 1)
                    continue;
                int totCriticalIn = NetworkFullDetail.GetOverallCritical(machine.IssueList);
                for (int i = 0; i < machine.IssueList.Count; i++)
                {
                    var issue = machine.IssueList[i];
                    if (issue.Score == null) continue;
                    Row newRow = new Row();
                    var ipaddressCell = new Cell();
                    var computerCell = new Cell();
                    var issueCell = new Cell();
                    var resultCell = new Cell();
                    var assessmentCell = new Cell();
                    newRow.Add(ipaddressCell);
                    newRow.Add(computerCell);
                    newRow.Add(issueCell);
                    newRow.Add(resultCell);
                    newRow.Add(assessmentCell);
                    OfficeWordAPIUtil.AddRowToTable(wuTable, newRow, 1);

                    bool isFirst = true;
                    if (i == 0)
                    {
                        computerCell.Add(OfficeWordAPIUtil.CreateParagraph(machine.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        ipaddressCell.Add(OfficeWordAPIUtil.CreateParagraph(machine.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    else
                    {
                        isFirst = false;
                        computerCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        ipaddressCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    // Same merge scheme as in the MBSA table: Restart on a machine's first issue
                    // row, Continue on the rest.
                    computerCell.VerticallyMergedCell = new VerticallyMergedCell(isFirst ? MergeCellType.Restart : MergeCellType.Continue);
                    ipaddressCell.VerticallyMergedCell = new VerticallyMergedCell(isFirst ? MergeCellType.Restart : MergeCellType.Continue);

                    issueCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    resultCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    assessmentCell.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    //Compensating Control Worksheet Check
                    bool ccFlag = false;
                    // Same three-way compensating control decision as in the MBSA loop, applied to
                    // the Windows Updates rows.
                    if (compentstingControlSummaryComputers.ContainsKey(machine.Computer.ToUpper()))
                    {
                        if (string.IsNullOrEmpty(compentstingControlSummaryComputers[machine.Computer.ToUpper()]))
                        {
                            if (issue.Score.ToUpper().Contains("FAIL"))
                            {
                                OfficeWordAPIUtil.ColorRowText(newRow, "red");
                                if (!computersWithMissingPatches.Contains(machine.Computer.ToUpper()))
                                {
                                    computersWithMissingPatches.Add(machine.Computer.ToUpper());
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                            }
                        }
                        else
                        {
                            if (issue.Score.ToUpper().Contains("FAIL"))
                            {
                                addedFootnote = true;
                                Run asterisk = OfficeWordAPIUtil.CreateRun("*");//Gives asterisk
                                asterisk.VerticalAlignment = VerticalAlignment.Superscript;
                                (resultCell.Content[0] as Paragraph).Add(asterisk);
                                ccFlag = true;

                                hasIssues = true;
                                areMitigated = areMitigated; //Mitigated for mbsa only matters if there are no other issues.
                            }
                        }
                    }
                    if ((issue.Score.ToUpper().Contains("FAIL")) && !ccFlag)
                    {
                        OfficeWordAPIUtil.ColorRowText(newRow, "red");
                        hasIssues = true;
                        areMitigated = false;
                    }
                    if ((issue.Score.ToUpper().Contains("(CRITICAL)")) && !ccFlag)
                    {
                        OfficeWordAPIUtil.BoldRowText(newRow);
                    }
                }
            }
            // Heading and table are appended after the MBSA block, so the Windows Updates section
            // always follows it.
            OfficeWordAPIUtil.ApplyTableStyle(wuTable, 1, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc,
                IL8NHelper._getstring(category, "S25", "Windows Updates"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(wuTable);

            // The footnote is written once, after both tables, if any row in either table received
            // an asterisk.
            if (addedFootnote)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Auto MBSA Report
            DataTable mbsaIssues = new DataTable();
            // MbsaCount stays 0 unless the English-language check passes. It is filled by
            // reference from the database count.
            int MbsaCount = 0;
            // Counts mbsas rows whose updatesOutput does not contain the English word Security;
            // SQLite LIKE ignores ASCII case. The filter depends on English output text, so the
            // count is taken only for English MBSA runs.
            if (data.WasMBSAUpdatesRunInEnglish())
                data.db.GetCountFromTable("mbsas", "updatesOutput not like '%Security%'", ref MbsaCount);

            if (computersWithMissingPatches.Count > 1 || MbsaCount > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "Security Patch Assessment"), HorizontalAlignmentType.Center, true, false, true);

                // The text is split into runs so the number and noun can be formatted differently
                // from the text around them. For example, a count of 1 reads "1 computer. The
                // computer should be investigated", while 3 reads "3 computers. The computers
                // should be investigated".
                if (MbsaCount > 0)
                {
                    Paragraph numMd = new Paragraph();
                    numMd.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S12", "Automated detection was unable to be completed on "), true, true, false, "red"));
                    if (MbsaCount == 1)
                    {
                        numMd.Add(OfficeWordAPIUtil.CreateRunColor(MbsaCount.ToString() + IL8NHelper._getstring(category, "S13", " computer"), true, true, true, "red"));
                        numMd.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S14", ".  The computer should be investigated to assure the latest patches have been applied."), true, true, false, "red"));
                    }
                    else
                    {
                        numMd.Add(OfficeWordAPIUtil.CreateRunColor(MbsaCount.ToString() + IL8NHelper._getstring(category, "S15", " computers"), true, true, true, "red"));
                        numMd.Add(OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S16", ". The computers should be investigated to assure the latest patches have been applied."), true, true, false, "red"));
                    }
                    doc.Body.Add(numMd);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Undetectable computers always count as unmitigated issues, whatever the
                    // worksheet says.
                    hasIssues = true;
                    areMitigated = false;
                }
                if (computersWithMissingPatches.Count > 1)
                {
                    Paragraph numPa = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Critical security patches are missing on ") + computersWithMissingPatches.Count.ToString() + IL8NHelper._getstring(category, "S18", " computers without Compensating Controls. These patches should be applied as soon as possible to prevent or restrict the spread of malicious software."), HorizontalAlignmentType.Center, true, false, false, "red");
                    doc.Body.Add(numPa);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    hasIssues = true;
                    areMitigated = false;
                }
            }



            //Timely Patch Installation
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "Timely Patch Installation"), HorizontalAlignmentType.Center, true, false, true);
            // The policy statement below is always written, once the worksheet survey was found.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Three runs make one paragraph. The middle run names the history report and is
            // created with different formatting arguments from the plain runs around it.
            Paragraph patchReportMd = new Paragraph();
            patchReportMd.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S20", "We have policies and procedures in place to install patches within 30 days for critical patches and 90 days for non-critical patches. Detailed patch history is available in the"), false));
            patchReportMd.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Security Patch Installation History Report"), false, false, true));
            patchReportMd.Add(OfficeWordAPIUtil.CreateRun(".", false));
            doc.Body.Add(patchReportMd);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The verdict comes from querying stored Windows Updates data per computer. A negative
            // verdict writes a red warning and marks the section as having unmitigated issues.
            if (PatchesInstalledTimely(data))
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "From our analysis, all relevant patches were installed in compliance with our prescribed policy."), HorizontalAlignmentType.Center, true, false, false);
            }
            else
            {
                Paragraph timelyMd = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Some patches were not installed in compliance with the prescribed policy. Action should be taken to ensure timely patch installation."), HorizontalAlignmentType.Center, true, true, false, "red");
                doc.Body.Add(timelyMd);
                hasIssues = true;
                areMitigated = false;
            }
        }


        /// <summary>
        /// Returns false at the first computer whose stored updates include a critical, security or
        /// mandatory entry. It returns true when every computer passes, including when
        /// GetComputersWithUpdates returns no computers. Dictionary keys are the computer ids used
        /// in the windowsUpdates query.
        /// </summary>
        private static bool PatchesInstalledTimely(AssessmentData data)
        {
            Dictionary<int, string> computers = SecurityPatchInstallationHistoryReport.GetComputersWithUpdates(data);
            foreach (var computer in computers)
            {
                // Report section with the most recent patches
                if (HaveMissingSecurityPatch(data, computer.Key))
                {
                    return false;
                }

                // Report section with the older patches
                if (HaveMissingSecurityPatch(data, computer.Key))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the non-hidden windowsUpdates rows for one computer, ordered by title. Returns
        /// true at the first row that is critical by severity or category, is categorized as a
        /// security update, or is mandatory. Returns false when no row matches or no rows come
        /// back.
        /// </summary>
        private static bool HaveMissingSecurityPatch(AssessmentData data, int computerId)
        {
            // computerId is an int, so only digits are concatenated into the SQL text. Rows whose
            // isHidden is the string True are excluded.
            var query = "select title, msrcSeverity, isMandatory, categories, rebootBehavior, lastDeploymentChangeTime " +
                "from windowsUpdates where isHidden <> 'True' and computerId = " + computerId + " order by title";

            DataTable table = new DataTable();
            string alerr = data.db.GetDataTable(query, ref table);
            foreach (DataRow row in table.Rows)
            {
                var severity = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                var isMandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                var categories = SQLiteDatabase.GetStringFromDataRow(row, "categories");
                // All tests compare lower-cased text. For example, severity Important with
                // categories "Security Updates" matches, because "security updates" contains
                // "security update". isMandatory must equal "true" exactly after lower-casing.
                if (severity.ToLower().Contains("critical") ||
                    categories.ToLower().Contains("security update") ||
                    categories.ToLower().Contains("critical") ||
                    isMandatory.ToLower() == "true")
                {
                    return true;
                }
            }
            return false;
        }
    }
}
