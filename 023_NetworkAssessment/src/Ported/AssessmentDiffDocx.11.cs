/*
 * Turns two network assessments into Word tables that compare them. AddAssessmentSummaryTable
 * builds one four-column table with the columns label, previous, current and change. It passes
 * each metric through AddAssessmentSummaryRow, which works out the change, and it puts single-cell
 * section rows between the groups of metrics. AddPatchRangesTable writes a paragraph and a table
 * for each patch-scan range. Each table lists only issues whose diff status is not Unchanged,
 * colours the computer name using GetOverallCritical, and falls back to AddNoChangeRow when
 * nothing changed. The other helpers build paragraph styles and a bullet numbering definition, and
 * they replace the document's existing definitions. All methods share the static fields category,
 * _defaultFontName and _colorHeaderRowColor.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Independentsoft.Office;
namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx {
        #region Assessment Diff Summary Table (ported from Docx/AssessmentDocx)
        /// <summary>
        /// Appends one summary table to the document body, with rows in this order: header, domain
        /// rows, then the Users, Security Group, Computers (with a per-OS breakdown) and
        /// Miscellaneous sections, then optional vulnerability rows. Each metric row is given the
        /// old value first, then the new one, matching the Previous and Current columns. Both
        /// assessment models are called directly and must not be null; either vulnerability scan
        /// may be null.
        /// </summary>
        public static void AddAssessmentSummaryTable(WordDocument assessmentDoc,
            NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            // A single table holds every section, so each section header row below has to span the
            // same four grid columns.
            Table table = new Table(StandardBorderStyle.Single);

            // These widths apply only to the header row; data rows get their own widths from
            // AddAssessmentSummaryRow.
            int[] columnWidths = { 55, 15, 15, 15 };
            // The header row is the table's first row, index 0, which the SetRowColor call below
            // shades.
            Row row2 = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S6", "Domain"), IL8NHelper._getstring(category, "S108", "Previous"), IL8NHelper._getstring(category, "S107", "Current"), IL8NHelper._getstring(category, "S75", "Change") },
                HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, columnWidths, ShadingPattern.Clear);

            // Cell margins are in dxa (twentieths of a point), so 50 gives 2.5 pt of padding on
            // each side.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 50);
            // Shades row 0, which is the header row just added, because no data rows exist yet.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            AddTableHeadingRowRepeat(row2);

            string rowClass = string.Empty;
            string oldValue = string.Empty;

            // Counts are turned into strings here and parsed back into integers inside
            // AddAssessmentSummaryRow to work out the change column.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S7", "Domain Controllers"),
                oldNetworkAssessment.GetControllersCount().ToString() ?? "", networkAssessment.GetControllersCount().ToString() ?? "");

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S170", "Number of Organizational Units"),
                oldNetworkAssessment.GetOuCount().ToString() ?? "", networkAssessment.GetOuCount().ToString() ?? "");

            // Add headers
            // Users

            Cell usersHeaderCell = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };

            // The section header cell uses GridSpan 4 so it fills the full width of the
            // four-column table; changing the column count means changing this span too.
            OfficeApiUtil.SetCellShade(usersHeaderCell, _colorHeaderRowColor);
            usersHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Users"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));

            // Putting the spanning cell in a row of its own makes it a divider between the data
            // rows of two sections.
            Row usersHeaderRow = new Row();
            usersHeaderRow.Add(usersHeaderCell);
            table.Add(usersHeaderRow);

            // The "# " prefix marks the total row; the two rows after it split that total by last
            // login.
            AddAssessmentSummaryRow(table, "# " + IL8NHelper._getstring(category, "S46", "Enabled"),
                oldNetworkAssessment.GetEnabledUsersCount().ToString() ?? "", networkAssessment.GetEnabledUsersCount().ToString() ?? "");
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"),
                oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount().ToString() ?? "", networkAssessment.GetEnabledUsersWithinThirtyDaysCount().ToString() ?? "");
            // The older-than-30-days figure is not read from the model but derived by subtraction.
            // For example, 120 enabled users with 85 logging in within 30 days gives 35. This only
            // makes sense if the within-30-days count is a subset of the enabled count.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"),
                (oldNetworkAssessment.GetEnabledUsersCount() - oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount()).ToString() ?? "", (networkAssessment.GetEnabledUsersCount() - networkAssessment.GetEnabledUsersWithinThirtyDaysCount()).ToString() ?? "");

            // Disabled users get the same total-then-split pattern as enabled users.
            AddAssessmentSummaryRow(table, "# " + IL8NHelper._getstring(category, "S70", "Disabled"),
                oldNetworkAssessment.GetDisabledUsersCount().ToString() ?? "", networkAssessment.GetDisabledUsersCount().ToString() ?? "");
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"),
                oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount().ToString() ?? "", networkAssessment.GetDisabledUsersWithinThirtyDaysCount().ToString() ?? "");
            // Derived the same way: a disabled total of 10 with 2 recent logins shows 8 here.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"),
                (oldNetworkAssessment.GetDisabledUsersCount() - oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount()).ToString() ?? "", (networkAssessment.GetDisabledUsersCount() - networkAssessment.GetDisabledUsersWithinThirtyDaysCount()).ToString() ?? "");

            // Groups
            Cell groupsHeaderCell = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };

            OfficeApiUtil.SetCellShade(groupsHeaderCell, _colorHeaderRowColor);
            groupsHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Security Group"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));

            Row groupsHeaderRow = new Row();
            groupsHeaderRow.Add(groupsHeaderCell);
            table.Add(groupsHeaderRow);

            // The groups section shows groups that have members, then the total number of groups.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S174", "Groups with Users"),
                oldNetworkAssessment.GetGroupsWithUsersCount().ToString() ?? "", networkAssessment.GetGroupsWithUsersCount().ToString() ?? "");
            AddAssessmentSummaryRow(table, "# " + IL8NHelper._getstring(category, "S175", "Total Groups"),
                oldNetworkAssessment.GetGroupsCount().ToString() ?? "", networkAssessment.GetGroupsCount().ToString() ?? "");

            // Computers
            Cell compHeaderCell = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };

            OfficeApiUtil.SetCellShade(compHeaderCell, _colorHeaderRowColor);
            compHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Computers in Domain"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));

            Row compHeaderRow = new Row();
            compHeaderRow.Add(compHeaderCell);
            table.Add(compHeaderRow);

            // The computers section starts with the total; the two rows after it split that total
            // by last login, as for users.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S176", "Total Computers"),
                oldNetworkAssessment.GetComputersCount().ToString() ?? "", networkAssessment.GetComputersCount().ToString() ?? "");
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"),
                oldNetworkAssessment.GetComputersWithinThirtyDaysCount().ToString() ?? "", networkAssessment.GetComputersWithinThirtyDaysCount().ToString() ?? "");
            // Same subtraction as for users: 50 computers with 42 recent logins gives 8 older than
            // 30 days.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"),
                (oldNetworkAssessment.GetComputersCount() - oldNetworkAssessment.GetComputersWithinThirtyDaysCount()).ToString() ?? "", (networkAssessment.GetComputersCount() - networkAssessment.GetComputersWithinThirtyDaysCount()).ToString() ?? "");

            // Both dictionaries map an OS name to the number of computers running it.
            Dictionary<string, int> currOsCounts = networkAssessment.GetOperatingSystemCounts();
            Dictionary<string, int> prevOsCounts = oldNetworkAssessment.GetOperatingSystemCounts();

            // Get list of OS names, sorted alphabetically
            List<string> osNames = new List<string>(currOsCounts.Keys);
            // Rows come only from the current assessment's keys, sorted alphabetically; an OS
            // found only in the previous assessment gets no row.
            osNames.Sort();

            foreach (string osName in osNames)
            {
                // current OS count
                int osCount = currOsCounts[osName];

                // find prev OS count
                int prevOsCount = 0;
                // An OS that is missing from the previous counts is shown as 0, so its change
                // equals its full current count. For example, 4 new machines give Previous 0,
                // Current 4, Change 4.
                if (prevOsCounts.ContainsKey(osName))
                {
                    prevOsCount = prevOsCounts[osName];
                }

                string displayName = osName;
                // A blank or whitespace-only OS name is shown as the localized "Other" label, but
                // the dictionary lookups above still use the original key.
                if (displayName.Trim().Length == 0)
                {
                    displayName = IL8NHelper._getstring(category, "S190", "Other");
                }
                AddAssessmentSummaryRow(table, displayName, prevOsCount.ToString() ?? "", osCount.ToString() ?? "");
            }

            // Totals for Miscellaneous Section
            Cell miscHeaderCell = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };
            // Opens the Miscellaneous section with the same spanning, shaded header cell used for
            // the earlier sections.
            OfficeApiUtil.SetCellShade(miscHeaderCell, _colorHeaderRowColor);
            miscHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S177", "Miscellaneous"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));

            Row miscHeaderRow = new Row();
            miscHeaderRow.Add(miscHeaderCell);
            table.Add(miscHeaderRow);

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S178", "Non-A/D Systems"),
                oldNetworkAssessment.GetNonAdServerCount().ToString() ?? "", networkAssessment.GetNonAdServerCount().ToString() ?? "");

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S179", "MX Records"),
                oldNetworkAssessment.GetMxRecordCount().ToString() ?? "", networkAssessment.GetMxRecordCount().ToString() ?? "");

            // The SQL server figure comes straight from the collection's Count rather than from a
            // getter method.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S15", "MS SQL Servers"),
                oldNetworkAssessment.SqlServers.Count.ToString() ?? "", networkAssessment.SqlServers.Count.ToString() ?? "");

            // The web servers row appears only when the current assessment's Protocol is above 1;
            // the old assessment's Protocol is not checked.
            if (networkAssessment.Protocol > 1)
            {
                AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S17", "Web Servers"),
                    oldNetworkAssessment.GetWebPortsCount().ToString() ?? "", networkAssessment.GetWebPortsCount().ToString() ?? "");
            }

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S18", "Printers"),
                oldNetworkAssessment.GetPrinterCount().ToString() ?? "", networkAssessment.GetPrinterCount().ToString() ?? "");

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S19", "Exchange Servers"),
                oldNetworkAssessment.GetExchangeServerCount().ToString() ?? "", networkAssessment.GetExchangeServerCount().ToString() ?? "");

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S20", "Network Shares"),
                oldNetworkAssessment.GetNetworkSharesCount().ToString() ?? "", networkAssessment.GetNetworkSharesCount().ToString() ?? "");

            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S180", "Installed Applications"),
                oldNetworkAssessment.GetApplicationsCount().ToString() ?? "", networkAssessment.GetApplicationsCount().ToString() ?? "");

            // Both counts are computed once and reused. The row is added in either branch, so it
            // appears even when the current count is zero.
            int listeningPortCount = networkAssessment.GetInsecurePortCount();
            int oldListeningPortCount = oldNetworkAssessment.GetInsecurePortCount();
            if (listeningPortCount > 0)
            {
                AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"),
                    oldListeningPortCount.ToString() ?? "", listeningPortCount.ToString() ?? "");
            }
            else
            {
                AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"),
                    oldListeningPortCount.ToString() ?? "", listeningPortCount.ToString() ?? "");
            }

            // Vulnerability rows appear only when a current scan exists and has at least one host.
            // Without one, the table ends after the Miscellaneous rows.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                int vulnHoles = vulnData.ScanDetails.securityHoles;

                // Old scan
                int oldHolesCount = 0;
                int oldWarningCount = 0;
                // When no old scan exists, both old figures stay at 0, so the change column equals
                // the current figures.
                if (oldVulnData != null)
                {
                    oldHolesCount = oldVulnData.ScanDetails.securityHoles;
                    oldWarningCount = oldVulnData.ScanDetails.securityWarnings;
                }

                // Each scan row passes the old figure first, then the current one, like all the
                // other rows.
                AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S183", "External Network Security Holes"),
                    oldHolesCount.ToString() ?? "", vulnHoles.ToString() ?? "");

                int vulnWarnings = vulnData.ScanDetails.securityWarnings;
                AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S184", "External Network Security Warnings"),
                    oldWarningCount.ToString() ?? "", vulnWarnings.ToString() ?? "");
            }

            // The table is added to the body only after every row is built, so an exception
            // part-way through leaves the document without this table.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Adds one data row with four cells: label, old value, new value and change. The change is
        /// new minus old, parsed as Int32 values, so "12" and "15" give "3", and "15" and "12" give
        /// "-3" with no plus sign. If either string cannot be parsed, for example an empty string,
        /// the exception is caught and the change shows 0.
        /// </summary>
        private static void AddAssessmentSummaryRow(Table table, string header, string oldVal, string newVal)
        {
            // These widths are for the data rows: 60 for the label column and 15 for each of the
            // three number columns.
            int headerColumnWidth = 60;
            int valueColumnWidth = 15;

            int oldColumnWidth = 15;
            int newColumnWidth = 15;

            int diff = 0;
            try
            {
                // Convert.ToInt32 turns a null string into 0, but it throws on empty or
                // non-numeric text, which the empty catch turns into a change of 0.
                diff = Convert.ToInt32(newVal) - Convert.ToInt32(oldVal);
            }
            catch (Exception)
            {

            }

            // The label cell is left-aligned and the three numbers are centered; data rows are not
            // bold, unlike the header row.
            OfficeApiUtil.AddRowToTable(table,
                new string[] { header, oldVal, newVal, diff.ToString() ?? "" },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 22, false, false,
                new int[] { headerColumnWidth, oldColumnWidth, newColumnWidth, valueColumnWidth },
                ShadingPattern.Clear);
        }

        /// <summary>
        /// Returns how many rows to show. When onlySummary is false, the full rowCount is returned;
        /// when it is true, the count is capped at defaultCount. For example, rowCount 12 with
        /// default 5 gives 5, and rowCount 3 gives 3.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int maxRows = rowCount;

            if (onlySummary)
            {
                // A rowCount equal to defaultCount takes the first branch, but both branches give
                // the same value, so the cap is only applied when rowCount is larger.
                maxRows = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }

            return maxRows;
        }

        /// <summary>
        /// Returns the plural suffix for a count. Only a count of exactly 1 gets an empty string;
        /// 0, negative numbers and counts above 1 all get "s".
        /// </summary>
        private static string HasS(int count)
        {
            string s = "s";
            if (count == 1)
            {
                s = "";
            }

            return s;
        }
        #endregion Assessment Diff Summary Table (ported from Docx/AssessmentDocx)

        #region Section 7 Patch Ranges (ported from Formatters/Docx/AssessmentDocx.cs)

        /// <summary>
        /// Loops over the current assessment's patch ranges. For each one it writes a paragraph
        /// naming the range, then a four-column table with one row per issue whose DiffStatus is
        /// not Unchanged. Computers are grouped by a vertically merged first cell. The previous
        /// assessment is not read in this body; the diff state comes from each issue's DiffStatus.
        /// </summary>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment)
        {
            foreach (MsbaRange msbaRange in networkAssessment.MsbaRanges)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S185", "IP Range for Patch scan") + ": " + msbaRange.Range,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                // Each range gets its own table, so the header setup, hasChange flag and no-change
                // fallback are all done per range.
                Table table = new Table(StandardBorderStyle.Single);

                // All four columns get an equal width of 25.
                int[] columnWidths = { 25, 25, 25, 25 };
                Row row = OfficeApiUtil.AddRowToTable(table,
                    new string[] { IL8NHelper._getstring(category, "S101", "Computer"), IL8NHelper._getstring(category, "S186", "Issue"), IL8NHelper._getstring(category, "S187", "Score"), IL8NHelper._getstring(category, "S102", "Assessment") },
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWidths, ShadingPattern.Clear);

                table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
                table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                table.Width = new Width(TableWidthUnit.Pct, 100);

                // The header row is passed to AddTableHeadingRowRepeat and shaded before any data
                // rows exist, so SetRowColor index 0 is the header.
                AddTableHeadingRowRepeat(row);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

                // hasChange records whether any changed-issue row was added for this range, across
                // all of its computers; it decides between the no-change row and the column
                // colouring below.
                bool hasChange = false;

                for (int mbsaIndex = 0; mbsaIndex < msbaRange.Msbas.Count; mbsaIndex++)
                {
                    Msba msba = msbaRange.Msbas[mbsaIndex];

                    // Computers with no issues add nothing to the table, not even a name row.
                    if (msba.IssueList.Count < 1) { continue; }

                    // Determine the highest critical level for issues within this MSBA result
                    int criticalVal = GetOverallCritical(msba.IssueList);

                    // The criticality worked out just above covers the computer's whole issue
                    // list, unchanged issues included. firstChangedRow stays true until this
                    // computer's first changed issue is written, so the name goes on the first
                    // changed row, not necessarily on the first issue.
                    bool firstChangedRow = true;

                    for (int issueIndex = 0; issueIndex < msba.IssueList.Count; issueIndex++)
                    {
                        MbsaIssue issue = msba.IssueList[issueIndex];

                        // Unchanged issues are skipped before any cells are built, so they never
                        // take up a row.
                        if (issue.DiffStatus == Diffable.DiffStatusOptions.Unchanged) { continue; }

                        Row trRow = new Row();

                        Cell tdCell = new Cell();
                        Cell issueCell = new Cell();
                        Cell scoreCell = new Cell();
                        Cell assessmentCell = new Cell();

                        bool groupItem = true;

                        #region Computer Cell
                        // Colour of the computer name by criticality: 0 gives normal black, 1
                        // gives red, and 2 gives bold red.
                        if (firstChangedRow)
                        {
                            // first row of issue, use computer name
                            Color computerStringColor = new Color("Black");

                            bool bold = false;
                            if (criticalVal == 1)
                            {
                                computerStringColor = new Independentsoft.Office.Word.Color("Red");
                            }
                            else if (criticalVal == 2)
                            {
                                computerStringColor = new Independentsoft.Office.Word.Color("Red");
                                bold = true;
                            }

                            tdCell.Add(OfficeApiUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, computerStringColor));
                        }
                        else
                        {
                            // second+ row of issue, use empty string
                            groupItem = false;
                            // Later rows for the same computer get an empty paragraph in the first
                            // cell, which is then merged into the cell above.
                            tdCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false));
                        }

                        // formatting to make sure we are grouping the first row of multiple, but splitting up the second+ rows
                        if (groupItem)
                        {
                            // In Word's vertical merge, Restart begins a merged region and
                            // Continue joins a cell to the one above it. The computer name
                            // therefore looks like a single cell spanning all of that computer's
                            // changed rows.
                            tdCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            tdCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }

                        #endregion Computer Cell

                        Independentsoft.Office.Word.Color issueStringColor = new Independentsoft.Office.Word.Color("Black");
                        bool issueBold = false;
                        // A score containing "failed" (checked without regard to case) turns the
                        // issue red. It is also bold unless the score contains "non-critical", a
                        // check that is case-sensitive. For example, "Check failed (non-critical)"
                        // is red but not bold.
                        if (issue.Score.ToLower().IndexOf("failed") >= 0)
                        {
                            issueStringColor = new Independentsoft.Office.Word.Color("Red");
                            // only make text bold if the failure was required
                            if (issue.Score.IndexOf("non-critical") < 0 )
                            {
                                issueBold = true;
                            }
                        }

                        // The issue text has the DiffStatus enum name appended in parentheses, so
                        // a reader can see what kind of change the row shows.
                        issueCell.Add(OfficeApiUtil.CreateParagraph(issue.Issue + " (" + issue.DiffStatus.ToString() + ")", HorizontalAlignmentType.Left, _defaultFontName, 22, issueBold, false, issueStringColor));
                        // The score and result cells use the same colour and boldness as the issue
                        // cell, so the whole row is styled together.
                        scoreCell.Add(OfficeApiUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, _defaultFontName, 22, issueBold, false, issueStringColor));
                        assessmentCell.Add(OfficeApiUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, _defaultFontName, 22, issueBold, false, issueStringColor));

                        trRow.Add(tdCell);
                        trRow.Add(issueCell);
                        trRow.Add(scoreCell);
                        trRow.Add(assessmentCell);

                        // These flags are set only after a row is fully built, so the next changed
                        // issue for this computer gets an empty, merged first cell.
                        hasChange = true;
                        firstChangedRow = false;

                        table.Add(trRow);
                    }
                }

                // The no-change row spans all four columns to match this table's layout.
                if (!hasChange)
                {
                    AddNoChangeRow(table, 4);
                }
                else
                {
                    // Column 0 is coloured yellow first; the header row is shaded again
                    // afterwards, so any yellow put on the header's first cell is replaced by the
                    // header colour.
                    OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                    OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
                }

                // Each range's table is added right after its own paragraph, keeping each
                // paragraph and its table together in the body.
                assessmentDoc.Body.Add(table);
            }
        }

        /// <summary>
        /// Determine the overall criticality of the List
        /// </summary>
        /// <param name="list">List of MbsaIssue items</param>
        /// <returns>indicator for criticality - 0 = normal, 1 = critical need update, 2=critical no update option</returns>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            // Scans the issues in order. The first failed score without "non-critical" returns 2
            // at once; non-critical failures set 1 and the scan continues. For example, [passed,
            // failed non-critical, failed] gives 1 and then returns 2. An empty list, or one with
            // no failures, returns 0.
            int criticalVal = 0;

            foreach (MbsaIssue mbsaIssue in list)
            {
                if (mbsaIssue.Score.ToLower().IndexOf("failed") >= 0)
                {
                    if (mbsaIssue.Score.IndexOf("non-critical") >= 0)
                        criticalVal = 1;
                    else
                        return 2;
                }
            }

            return criticalVal;
        }


        /// <summary>
        /// Return the DomainUser object matching the provided display name
        /// </summary>
        /// <param name="domain">Domain to pull users from</param>
        /// <param name="displayName">DisplayName to match on</param>
        /// <returns>matching DomainUser object, null if no match</returns>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            // Returns the first user whose DisplayName is exactly equal to the argument, using the
            // case-sensitive == comparison. When several users share the name, the first one in
            // enumeration order wins; when none match, null is returned.
            User foundUser = null;

            foreach (User user in domain.Users)
            {
                if (user.DisplayName == displayName)
                {
                    foundUser = user;
                    break;
                }
            }

            return foundUser;
        }

        /// <summary>
        /// Collapses text in two passes. Runs of two or more spaces become one space; tabs are not
        /// matched. Then runs of two or more characters from the bracketed set, which includes \r
        /// and \n, become one Environment.NewLine. So "a\r\n\r\nb" turns into "a", a newline and
        /// "b". A single "\r\n" is two characters, so it is also replaced by Environment.NewLine.
        /// </summary>
        public static string CleanUpString(string inStr)
        {
            string cleanedUpString = "";

            try
            {
                // Only the space character is matched, so mixed runs such as a space followed by a
                // tab are left alone.
                Regex whiteSpaceRegex = new Regex("[ ]{2,}", RegexOptions.None);
                cleanedUpString = whiteSpaceRegex.Replace(inStr, " ");

                // clean up all extra carriage returns, no empty rows allowed
                cleanedUpString = Regex.Replace(cleanedUpString, "([\\r\\n|\\n]{2,})", Environment.NewLine);
            }
            catch
            {
                // If a Replace call throws, as Regex.Replace does on null input, the input is
                // returned unchanged, so a null argument comes back as null.
                cleanedUpString = inStr;
            }

            return cleanedUpString;
        }

        /// <summary>
        /// Appends one full-width row with the localized "No Change" text; AddPatchRangesTable uses
        /// it when a range has no changed issues.
        /// </summary>
        public static void AddNoChangeRow(Table table, int colSpan)
        {
            Row trRow = new Row();

            // The cell spans colSpan grid columns, so colSpan must match the table's column count
            // for the row to fill it.
            Cell tdCell = new Cell() { GridSpan = colSpan };
            // The text is left-aligned and not bold, like the data rows around it.
            tdCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "No Change"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false));
            trRow.Add(tdCell);

            table.Add(trRow);
        }
        #endregion Section 7 Patch Ranges (ported from Formatters/Docx/AssessmentDocx.cs)

        #region Local methods and classes
        /// <summary>
        /// Builds a new StyleDefinitions and assigns it to the document, replacing any styles it
        /// had. It holds three paragraph styles with the IDs Heading11, Heading21 and Heading31,
        /// plus document-wide run and paragraph defaults. Paragraphs that refer to these style IDs
        /// rely on this method having run.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            // never thought I would have to be a programmer to create styles...
            StyleDefinitions styleDefinitions = new StyleDefinitions();

            // Report TItle
            Style myStyle1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            // The first two styles use CreateStyleWithBackground for a light gray shaded band; the
            // third, added next, uses CreateStyle for a bottom border instead.
            styleDefinitions.Styles.Add(myStyle1);

            // Section header
            Style myStyle2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
            styleDefinitions.Styles.Add(myStyle2);

            // css_major, css_title, css_chapter
            Style myStyle4 = CreateStyle("Heading31", 16, _black);
            styleDefinitions.Styles.Add(myStyle4);

            // body text / document defaults
            styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            // Default body text is gray65 at size 20 in the default font, unless a style or run
            // overrides it.
            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            // Default paragraphs have no space after them; the heading styles set their own
            // spacing of 200.
            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };

            // Assigning a new StyleDefinitions discards any styles the document already had.
            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Creates a paragraph style with a single bottom border drawn in the text colour, exact
        /// line spacing and the major theme fonts. AsciiFont is then set explicitly to the default
        /// font.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Color runColor)
        {
            Style myStyle = new Style();

            myStyle.ID = name;
            myStyle.Name = name;
            myStyle.Type = StyleType.Paragraph;
            myStyle.Primary = ExtendedBoolean.False;
            myStyle.UserInterfacePriority = 9;

            // The border uses runColor, so the rule under the heading matches the heading text
            // colour.
            BottomBorder bottomBorder1 = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder1.Space = 2;
            bottomBorder1.Width = 4;
            bottomBorder1.Color = runColor;

            myStyle.ParagraphProperties.BottomBorder = bottomBorder1;
            myStyle.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            // With the Exact rule, each line is fixed at 240 twentieths of a point, which is 12
            // pt, whatever the font size.
            spacing1.LineRule = LineSpacingRule.Exact;

            myStyle.ParagraphProperties.Spacing = spacing1;
            myStyle.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            myStyle.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            myStyle.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            myStyle.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            myStyle.RunProperties.Spacing = 5;
            // Font kerning is set to 28 and character spacing to 5, the same values
            // CreateStyleWithBackground uses.
            myStyle.RunProperties.FontKern = 28;
            myStyle.RunProperties.FontSize = fontSize;
            myStyle.RunProperties.ComplexScriptFontSize = fontSize;
            myStyle.RunProperties.Bold = ExtendedBoolean.False;
            myStyle.RunProperties.Color = new RunContentColor(runColor);
            // Setting AsciiFont after the theme fonts gives ASCII text an explicit font alongside
            // the theme setting.
            myStyle.RunProperties.Fonts.AsciiFont = _defaultFontName;

            return myStyle;
        }

        /// <summary>
        /// Creates the same style as CreateStyle, except that a paragraph shading fill takes the
        /// place of the bottom border and no explicit AsciiFont is set.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Color runColor, System.Drawing.Color backgroundColor)
        {
            Style myStyle = new Style();

            myStyle.ID = name;
            myStyle.Name = name;
            myStyle.Type = StyleType.Paragraph;
            myStyle.Primary = ExtendedBoolean.False;
            myStyle.UserInterfacePriority = 9;

            // A Clear shading pattern with a background colour fills the paragraph's area with
            // backgroundColor and lays no pattern on top.
            myStyle.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(backgroundColor) };
            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            // Spacing matches CreateStyle: 200 after the paragraph and lines fixed at exactly 240.
            spacing1.LineRule = LineSpacingRule.Exact;

            myStyle.ParagraphProperties.Spacing = spacing1;
            myStyle.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            myStyle.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            myStyle.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            myStyle.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            myStyle.RunProperties.Spacing = 5;
            myStyle.RunProperties.FontKern = 28;
            myStyle.RunProperties.FontSize = fontSize;
            myStyle.RunProperties.ComplexScriptFontSize = fontSize;
            myStyle.RunProperties.Bold = ExtendedBoolean.False;
            myStyle.RunProperties.Color = new RunContentColor(runColor);

            return myStyle;
        }

        /// <summary>
        /// Replaces the document's numbering definitions with a single bullet list. Numbering
        /// instance ID 1 points to abstract numbering ID 1, which defines six levels, 0 to 5. A
        /// list paragraph has to refer to numbering ID 1 for these bullets to apply.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection numberingCollection = doc.NumberingDefinitions.Numberings;

            //the first number of the list
            NumberingDefinitionInstance numbering = new NumberingDefinitionInstance() { AbstractNumberingID = 1, ID = 1 };

            // Each level's left indent is 720 more than the one before: level 0 is at 720, level 1
            // at 1440, and so on up to 4320 at level 5.
            int currentIndentationValue = 720;
            int incremenetIndentationValue = 720;

            //level 0
            NumberingLevel herarchyLevel0 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 0 };
            herarchyLevel0.Text = new NumberingLevelText("\u25CF");
            // A hanging indent of 360 places the bullet 360 to the left of the level's text
            // indent, so at level 0 the bullet sits at 360.
            herarchyLevel0.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };
            currentIndentationValue += incremenetIndentationValue;

            //level 1
            NumberingLevel herarchyLevel1 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 1 };
            // Level 0 has its own bullet glyph; levels 1 to 5 all use the letter "o" and differ
            // only in indent.
            herarchyLevel1.Text = new NumberingLevelText("o");
            herarchyLevel1.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };
            currentIndentationValue += incremenetIndentationValue;

            //level 2
            NumberingLevel herarchyLevel2 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 2 };
            herarchyLevel2.Text = new NumberingLevelText("o");
            herarchyLevel2.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };
            currentIndentationValue += incremenetIndentationValue;

            //level 3
            NumberingLevel herarchyLevel3 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 3 };
            herarchyLevel3.Text = new NumberingLevelText("o");
            herarchyLevel3.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };
            currentIndentationValue += incremenetIndentationValue;

            //level 4
            NumberingLevel herarchyLevel4 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 4 };
            herarchyLevel4.Text = new NumberingLevelText("o");
            herarchyLevel4.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };
            currentIndentationValue += incremenetIndentationValue;

            //level 5
            NumberingLevel herarchyLevel5 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 5 };
            herarchyLevel5.Text = new NumberingLevelText("o");
            herarchyLevel5.ParagraphProperties.Indentation = new Indentation() { Left = currentIndentationValue, Hanging = 360 };


            //create and add a new style for the list
            AbstractNumbering abstractNumbering = new AbstractNumbering();

            //add all levels(up to 9)
            abstractNumbering.Levels.Add(herarchyLevel0);
            abstractNumbering.Levels.Add(herarchyLevel1);
            abstractNumbering.Levels.Add(herarchyLevel2);
            abstractNumbering.Levels.Add(herarchyLevel3);
            abstractNumbering.Levels.Add(herarchyLevel4);
            abstractNumbering.Levels.Add(herarchyLevel5);
            // This ID must equal the instance's AbstractNumberingID of 1, or the instance would
            // not resolve to these levels.
            abstractNumbering.ID = 1;

            //add the first numbering
            doc.NumberingDefinitions.Numberings.Add(numbering);
            // The instance and its abstract definition are both registered on the document's fresh
            // NumberingDefinitions.
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
        }

        /// <summary>
        /// Overload that adds no highlight: it forwards every argument to the six-argument overload
        /// with HighlightColor.None.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            AddListParagraph(text, paragraphLevel, bold, color, HighlightColor.None, document);
        }
        #endregion
    }
}
