/*
 * Writes subsection 2.6.2 of the PCI evidence report: the requirement 6.2 box, a table of Windows
 * update findings per computer, a patch assessment summary and a verdict on timely installation.
 * The findings come from two AssessmentData lists merged into one. Each computer's rows are
 * coloured or starred according to the CCW_6_2 answers in the compensating controls worksheet
 * survey. The timeliness verdict is worked out separately by PatchesInstalledTimely and its two
 * helpers, which query the windowsUpdates, windowsUpdatesInstalled and windowsUpdatesHistory
 * tables per computer. If no compensating controls worksheet survey exists, the section stops
 * after its introductory paragraph.
 */
namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;
    using NetworkAssessment.Reports.NetworkAssessmentReports;
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.Survey.Builders.PCI;
    using NetworkAssessment.Survey.Model;
    using NetworkAssessment.Survey.Util;
    using System;
    using System.Collections.Generic;
    using System.Data;

    public static class DssSection6_2
    {
        /// <summary>
        /// The output runs in this order: heading, requirement box, intro, table with an optional
        /// footnote, patch assessment alerts, then the timeliness verdict. Each step appends to
        /// doc.Body, so moving a call moves its text in the report.
        /// </summary>
        public static void AddReportSection(WordDocument doc, AssessmentData data, List<global::NetworkAssessment.Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.6.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.6.2 Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches", "Heading31", PciEvidence._defaultFontName);

            Paragraph paragraph = OfficeApiUtil.GetPCiDssRequirementParagraph("6.2", @"Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches. Install critical security patches within one month of release.", PciEvidence._defaultFontName);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { paragraph });
            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, "This section contains the patching status of computers using Windows Updates to determine need. Computers with missing patches are highlighted in red.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);

            // The Windows Update summaries are appended after the update-output entries, so their
            // computers follow the others in the table. A computer present in both sources gets
            // two separate groups of rows.
            List<Msba> allMbsas = data.GetMbsaUpdatesOutput();
            allMbsas.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates());

            global::NetworkAssessment.Survey.Model.Survey cwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            // Returning here skips the table, the alerts and the timeliness verdict, leaving only
            // the heading, the requirement box and the introductory paragraph.
            if (cwSurvey == null) { return; }

            Dictionary<string, string> computerNameToStatus = new Dictionary<string, string>();
            foreach (Topic topic in SurveyHelper.GetTopicWithId(cwSurvey, "CCW_6_2"))
            {
                // Only topics with at least two tags are used; the first tag is taken as the
                // computer name, and the response as its compensating control text.
                if (topic.Tags != null && topic.Tags.Count > 1)
                {
                    string computerName = topic.Tags[0];
                    // For duplicate names the first topic wins. A null response is stored as "",
                    // which later reads as no control.
                    if (!computerNameToStatus.ContainsKey(computerName)) { computerNameToStatus.Add(computerName, topic.Response == null ? "" : topic.Response); }
                }
            }

            Table t = new Table(Independentsoft.Office.Word.StandardBorderStyle.TableGrid1);
            // The header widths 10/15/25/25/25 add up to 100, and the table spans 100 percent
            // width with 50-point left and right cell margins. The data cells do not match the
            // header labels by name: the Score value sits under "Result" and the Result value
            // under "Assessment".
            int[] widths = { 10, 15, 25, 25, 25 };

            Row headingRow = OfficeApiUtil.AddRowToTable(t, new string[] { "IP Address", "Computer Name", "Issue", "Result", "Assessment" },
                HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22, false, false, widths);
            t.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            t.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            t.Width = new Width(TableWidthUnit.Percent, 100);

            // Marks the heading row to repeat at the top of each page when the table breaks across
            // pages.
            OfficeApiUtil.AddTableHeadingRowRepeat(headingRow);

            // Set when any failing finding is covered by a compensating control; it decides
            // whether the footnote appears below the table.
            bool hasAppliedCompensatingControl = false;

            // Holds the upper-cased names of computers whose worksheet answer is empty; the
            // Contains check keeps each name only once.
            List<string> computersWithMissingPatches = new List<string>();

            foreach (Msba m in allMbsas)
            {
                // Computers with no issues produce no rows at all.
                if (m.IssueList.Count < 1) { continue; }

                int overallIsCrit = NetworkFullDetail.GetOverallCritical(m.IssueList);

                for (int i = 0; i < m.IssueList.Count; i++)
                {
                    MbsaIssue issue = m.IssueList[i];
                    // Issues without a score are left out of the table.
                    if (issue.Score == null) { continue; }

                    Row row = new Row();
                    Cell cellIp = new Cell();
                    Cell cellCompName = new Cell();
                    Cell cellIssue = new Cell();
                    Cell cellScore = new Cell();
                    Cell cellResult = new Cell();

                    // The first issue row of a computer starts a vertical merge (Restart) holding
                    // the IP and name. Later rows carry empty text with Merge, so the IP and name
                    // show once, spanning all of that computer's rows. For example, three issues
                    // give one IP cell three rows tall.
                    bool mergeRows = true;
                    if (i == 0) { cellCompName.Add(OfficeApiUtil.CreateParagraph(m.Computer.ToUpper(), HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22)); cellIp.Add(OfficeApiUtil.CreateParagraph(m.Ip, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22)); }
                    else
                    {
                        mergeRows = false;
                        cellCompName.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22));
                        cellIp.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22));
                    }
                    cellCompName.VerticallyMergedCell = new VerticallyMergedCell(mergeRows ? MergeCellType.Restart : MergeCellType.Merge);
                    cellIp.VerticallyMergedCell = new VerticallyMergedCell(mergeRows ? MergeCellType.Restart : MergeCellType.Merge);

                    cellIssue.Add(OfficeApiUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22));
                    cellScore.Add(OfficeApiUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22));
                    cellResult.Add(OfficeApiUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Both, PciEvidence._defaultFontName, 22));
                    row.Add(cellIp);
                    row.Add(cellCompName);
                    row.Add(cellIssue);
                    row.Add(cellScore);
                    row.Add(cellResult);

                    // The lookup uses the upper-cased computer name with the dictionary's default
                    // case-sensitive comparer, so only worksheet tags written in upper case match.
                    // Computers not found keep the default colouring and get no asterisk.
                    if (computerNameToStatus.ContainsKey(m.Computer.ToUpper()))
                    {
                        // An empty answer means no compensating control. The whole row turns red
                        // and the computer counts toward the missing-patches summary, whatever the
                        // issue's score.
                        if (string.IsNullOrEmpty(computerNameToStatus[m.Computer.ToUpper()]))
                        {
                            OfficeApiUtil.SetRowTextColor(row, "red");
                            if (!computersWithMissingPatches.Contains(m.Computer.ToUpper()))
                                computersWithMissingPatches.Add(m.Computer.ToUpper());
                        }
                        else
                        {
                            // With a control recorded, only rows whose score contains "FAIL" in
                            // any case get the subscript asterisk. The asterisk is appended to the
                            // score cell's first paragraph, and Content[0] is the single paragraph
                            // added to that cell above.
                            if (issue.Score.ToUpper().Contains("FAIL"))
                            {
                                hasAppliedCompensatingControl = true;
                                Run r = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22, false, false);
                                r.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Subscript;
                                (cellScore.Content[0] as Paragraph).Add(r);
                            }
                        }
                    }
                        

                    t.Add(row);
                }
            }
            // Styling is applied after all rows are added so that it covers every row. The table
            // is added to the body even when it holds only the heading row.
            PciEvidence.ApplyBlueTableStyle(t);
            doc.Body.Add(t);
            if (hasAppliedCompensatingControl)
            {
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Both, PciEvidence._defaultFontName);
            }


            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            DataTable dt = new DataTable();
            int numComputersHaveMissingNotWindowsUpdateScanned = 0;
            // Counts the rows of the mbsas table whose updatesOutput does not contain "Security".
            // SQLite LIKE ignores ASCII case by default, so "security" matches too. Each counted
            // row is reported as a computer where automated detection did not complete.
            data.db.GetCountFromTable("mbsas", "updatesOutput not like '%Security%'", ref numComputersHaveMissingNotWindowsUpdateScanned);
            // The heading is written only when at least one of the two alerts below will follow,
            // because the alerts use the same two conditions.
            if (computersWithMissingPatches.Count > 1 || numComputersHaveMissingNotWindowsUpdateScanned > 0)
            {

                OfficeApiUtil.AddParagraph(doc, "Security Patch Assessment", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, underline: true);

                if (numComputersHaveMissingNotWindowsUpdateScanned > 0)
                {
                    Paragraph palert = new Paragraph();
                    palert.Add(OfficeApiUtil.CreateRun("Automated detection was unable to be completed on ", PciEvidence._defaultFontName, 22, true, true, false, OfficeApiUtil.redRunColor));
                    // A count of 1 gives "1 computer" and "The computer"; any higher count gives
                    // "N computers" and "The computers".
                    if (numComputersHaveMissingNotWindowsUpdateScanned == 1)
                    {
                        palert.Add(OfficeApiUtil.CreateRun(numComputersHaveMissingNotWindowsUpdateScanned.ToString() + " computer", PciEvidence._defaultFontName, 22, true, true, true, OfficeApiUtil.redRunColor));
                        palert.Add(OfficeApiUtil.CreateRun(".  The computer should be investigated to assure the latest patches have been applied.", PciEvidence._defaultFontName, 22, true, true, false, OfficeApiUtil.redRunColor));
                    }
                    else
                    {
                        palert.Add(OfficeApiUtil.CreateRun(numComputersHaveMissingNotWindowsUpdateScanned.ToString() + " computers", PciEvidence._defaultFontName, 22, true, true, true, OfficeApiUtil.redRunColor));
                        palert.Add(OfficeApiUtil.CreateRun(".  The computers should be investigated to assure the latest patches have been applied.", PciEvidence._defaultFontName, 22, true, true, false, OfficeApiUtil.redRunColor));
                    }
                    doc.Body.Add(palert);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }

                if (computersWithMissingPatches.Count > 1)
                {
                    OfficeApiUtil.AddParagraph(doc, "Critical security patches are missing on " + computersWithMissingPatches.Count.ToString() + " computers without Compensating Controls. These patches should be applied as soon as possible to prevent or restrict the spread of malicious software.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, color: new Independentsoft.Office.Word.Color("red"));
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
            }

            OfficeApiUtil.AddParagraph(doc, "Timely Patch Installation", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, underline: true);
            Paragraph p = new Paragraph();
            p.Add(OfficeApiUtil.CreateRun("We have policies and procedures in place to install patches within 30 days for critical patches and 90 days for non-critical patches. Detailed patch history is available in the ", PciEvidence._defaultFontName, 22, false, false, false));
            p.Add(OfficeApiUtil.CreateRun("Security Patch Installation History Report", PciEvidence._defaultFontName, 22, false, false, true));
            p.Add(OfficeApiUtil.CreateRun(".", PciEvidence._defaultFontName, 22, false, false, false));
            doc.Body.Add(p);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // Every run that gets this far writes the verdict paragraph, whatever the table above
            // contains.
            if (PatchesInstalledTimely(data))
            {
                OfficeApiUtil.AddParagraph(doc, "From our analysis, all relevant patches were installed in compliance with our prescribed policy.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, italics: false);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "Some patches were not installed in compliance with the prescribed policy. Action should be taken to ensure timely patch installation.", HorizontalAlignmentType.Both, PciEvidence._defaultFontName, bold: true, italics: true, color: OfficeApiUtil.redRunColor);
            }
        }


        /// <summary>
        /// Checks each computer returned by GetComputersWithUpdates, keyed by computer id, and
        /// stops at the first one with a pending qualifying update or a late installation. With no
        /// computers at all, the result is true.
        /// </summary>
        private static bool PatchesInstalledTimely(AssessmentData data)
        {
            Dictionary<int, string> computers = SecurityPatchInstallationHistoryReport.GetComputersWithUpdates(data);
            foreach (KeyValuePair<int, string> kvp in computers)
            {
                // computers with missing security patches
                if (HaveMissingSecurityPatch(data, kvp.Key)) { return false; }
                // computers with untimely installations of security patches
                if (HaveUntimelySecurityPatch(data, kvp.Key)) { return false; }
            }
            return true;
        }

        // returns true if the computer is missing any critical, security or mandatory update
        private static bool HaveMissingSecurityPatch(AssessmentData data, int computerId)
        {
            // Reads this computer's updates from windowsUpdates. isHidden is compared with the
            // text 'True', so any other stored value counts as visible.
            string query = $"select title, msrcSeverity, isMandatory, categories, rebootBehavior, lastDeploymentChangeTime from windowsUpdates where isHidden <> 'True' and computerId = {computerId} order by title";

            DataTable dt = new DataTable();
            string s = data.db.GetDataTable(query, ref dt);

            foreach (DataRow update in dt.Rows)
            {
                string severity = SQLiteDatabase.GetStringFromDataRow(update, "msrcSeverity");
                string isMandatory = SQLiteDatabase.GetStringFromDataRow(update, "isMandatory");
                string categories = SQLiteDatabase.GetStringFromDataRow(update, "categories");
                // The test ignores case: severity containing "critical", categories containing
                // "security update" or "critical", or isMandatory equal to "true". For example,
                // categories "Security Updates" lowercases to "security updates", which contains
                // "security update", so one such visible row makes the computer fail.
                if ((severity.ToLower().Contains("critical") || categories.ToLower().Contains("security update") || categories.ToLower().Contains("critical")) || isMandatory.ToLower() == "true")
                {
                    return true;
                }
            }
            return false;
        }

        // returns true if an installed critical, security or mandatory update was installed 90 or more days after release, or 30 or more days for critical severity
        private static bool HaveUntimelySecurityPatch(AssessmentData data, int computerId)
        {
            // Applies the same qualifying test as HaveMissingSecurityPatch, but over installed
            // updates, and then checks each one against its install date.
            string query = $"select msrcSeverity, isMandatory, categories, lastDeploymentChangeTime, updateId from windowsUpdatesInstalled where isHidden <> 'True' and computerId = {computerId} order by title";

            DataTable dt = new DataTable();
            string s = data.db.GetDataTable(query, ref dt);

            foreach (DataRow update in dt.Rows)
            {
                string severity = SQLiteDatabase.GetStringFromDataRow(update, "msrcSeverity");
                string isMandatory = SQLiteDatabase.GetStringFromDataRow(update, "isMandatory");
                string categories = SQLiteDatabase.GetStringFromDataRow(update, "categories");
                if ((severity.ToLower().Contains("critical") || categories.ToLower().Contains("security update") || categories.ToLower().Contains("critical")) || isMandatory.ToLower() == "true")
                {
                    string ldct = SQLiteDatabase.GetStringFromDataRow(update, "lastDeploymentChangeTime");
                    string updateId = SQLiteDatabase.GetStringFromDataRow(update, "updateId");

                    // updates without a deployment time are skipped
                    if (ldct == "") { continue; }

                    string insdt = "";
                    // Single quotes in the id are doubled so the value stays one SQL string
                    // literal; a null id becomes an empty string.
                    string q2 = $"select installDate from windowsUpdatesHistory where updateId= '{(updateId ?? "").Replace("'", "''")}'";
                    DataTable dt2 = new DataTable();
                    data.db.GetDataTable(q2, ref dt2);
                    // Only the first matching history row is used. Updates with no history row, or
                    // with an empty install date, are not counted as late.
                    if (dt2.Rows.Count > 0)
                    {
                        insdt = SQLiteDatabase.GetStringFromDataRow(dt2.Rows[0], "installDate");
                        if (ldct != "" && insdt != "")
                        {
                            DateTime dt1 = DateTime.Now;
                            DateTime.TryParse(ldct, out dt1);
                            DateTime dt3 = DateTime.Now;
                            DateTime.TryParse(insdt, out dt3);
                            // Gives the whole days from the deployment change time to the install
                            // time. TimeSpan.Days truncates, so 29 days 23 hours counts as 29, and
                            // an install before the deployment time gives a negative value that
                            // never triggers.
                            TimeSpan dt4 = dt3 - dt1;
                            
                            // Any qualifying update 90 or more days late fails. Between 30 and 89
                            // days it fails only when msrcSeverity is exactly "critical" after
                            // lowercasing, which is narrower than the contains test above. For
                            // example, 35 days with severity "Critical" is late, but with
                            // "Important" it is not.
                            if (dt4.Days >= 90)
                            {
                                return true;
                            }
                            else if (dt4.Days >= 30 && severity.ToLower() == "critical")
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

       
    }
}
