/*
 * Builds Word tables that compare two network assessments: domain controllers, discovery tasks, a
 * summary of counts, and patch-scan issues per IP range. The comparison tables pass an old and a
 * new list through NetworkAssessmentDiffer.ApplyDifference, then read each item's DiffStatus to
 * decide which rows to write. When nothing qualifies, AddNoChangeRow fills the table; otherwise
 * column 0 is painted yellow. AddAssessmentSummaryRow writes the previous, current and change
 * figures for every summary line. The remaining static helpers cover row limits, plural suffixes,
 * user lookup by display name and whitespace cleanup.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Writes one table listing domain controllers that were removed since the old assessment
        /// or added in the new one. Controllers present in both are not listed. Each controller
        /// name is resolved to a Computer record, and the controller's status is copied onto that
        /// record before the two lists are compared.
        /// </summary>
        public static void AddDomainControllersTable(WordDocument assessmentDoc, NetworkAssessment.SQLite.Data.SqlDomain oldDomain, NetworkAssessment.SQLite.Data.SqlDomain newDomain, global::NetworkAssessment.SQLite.Data.AssessmentData oldData, global::NetworkAssessment.SQLite.Data.AssessmentData newData)
        {
            // Header row first, then one row per changed controller, or a single no-change row;
            // the table is appended to the document body only at the end.
            Table assessmentTable = new Table(StandardBorderStyle.ThickThinMediumGap_3Pt);

            int[] colPercentages = { 33, 33, 34 };

            // The heading row is kept so AddTableHeadingRowRepeat can mark it to repeat on each
            // page the table spans.
            var headingRow = assessmentTable.AddRowToTable(new string[] {
                IL8NHelper._getstring(category,"S58","Change Status"),IL8NHelper._getstring(category,"S53","Domain Controller") , IL8NHelper._getstring(category,"S132","Status")},
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, colPercentages);
            assessmentTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            assessmentTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            assessmentTable.Width = new Width(TableWidthUnit.Pct, 50);
            assessmentTable.SetRowColor(0, _colorHeaderRowColor);
            AddTableHeadingRowRepeat(headingRow);

            bool hasChange = false;
            // Each dictionary maps a controller's name to its status text; the status is what the
            // offline check further down compares against "offline".
            Dictionary<string, string> oldDomainControllers = oldData.GetDomainControllers(oldDomain.id);
            Dictionary<string, string> newDomainControllers = newData.GetDomainControllers(newDomain.id);

            // Keys are copied into lists so the loops can walk them by index and still use the
            // same key to read the status back out of the dictionary.
            List<string> oldDcKeys = new List<string>(oldDomainControllers.Keys);
            List<string> newDcKeys = new List<string>(newDomainControllers.Keys);

            List<Computer> oldDomainComputers = new List<Computer>();
            List<Computer> newDomainComputers = new List<Computer>();

            for (int index = 0; index < oldDcKeys.Count; index++)
            {
                // Lookup by DNS name comes first; if that finds nothing, the name is tried again
                // as a plain name within the local domain. A controller that matches neither
                // lookup is dropped and never appears in the report.
                Computer computer = oldData.GetComputerDetailsByDomainAndDnsName(oldDomain.id, oldDcKeys[index]);
                if (computer == null)
                {
                    computer = oldData.GetComputerDetailsByDomainAndNameAndLocalDomain(oldDomain.id, oldDcKeys[index]);
                }
                if (computer != null)
                {
                    // The Computer record carries no controller status of its own, so the status
                    // from the controller dictionary is written onto it before the comparison.
                    computer.Status = oldDomainControllers[oldDcKeys[index]];
                    oldDomainComputers.Add(computer);
                }
            }
            // Same resolution as the loop above, run against the new assessment and the new
            // domain's id.
            for (int index = 0; index < newDcKeys.Count; index++)
            {
                Computer computer = newData.GetComputerDetailsByDomainAndDnsName(newDomain.id, newDcKeys[index]);
                if (computer == null)
                {
                    computer = newData.GetComputerDetailsByDomainAndNameAndLocalDomain(newDomain.id, newDcKeys[index]);
                }
                if (computer != null)
                {
                    computer.Status = newDomainControllers[newDcKeys[index]];
                    newDomainComputers.Add(computer);
                }
            }

            // ApplyDifference takes its arguments as ref object, so the typed lists are boxed into
            // locals first. The loops below still use the original list variables and rely on the
            // DiffStatus values set on the items they hold.
            object oldRef = oldDomainComputers;
            object newRef = newDomainComputers;

            NetworkAssessmentDiffer.ApplyDifference(ref oldRef, ref newRef);

            // Only the old list can yield Deleted rows, and only the new list, in the next loop,
            // can yield Added rows. As a result, a controller that is merely present in both is
            // never listed.
            foreach (Computer computer in oldDomainComputers)
            {
                if (computer != null)
                {
                    if (computer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        // A status of exactly "offline" (case-sensitive) is shown in red, and any
                        // other status in black. For example, "Offline" with a capital letter
                        // stays black.
                        Independentsoft.Office.Word.Color statusColor = (computer.Status == "offline") ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");

                        Paragraph diffColPara = OfficeApiUtil.CreateParagraph(computer.DiffStatus.ToString(), HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                        Paragraph colParagraph = OfficeApiUtil.CreateParagraph(computer.Name ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                        Paragraph colLicensed = OfficeApiUtil.CreateParagraph(computer.Status ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, statusColor);

                        assessmentTable.AddRowToTable(new Paragraph[] {
                            diffColPara,colParagraph,colLicensed},
                            new HorizontalAlignmentType[] {
                                HorizontalAlignmentType.Center,HorizontalAlignmentType.Left,HorizontalAlignmentType.Left
                        }, _defaultFontName, 22, false, false, colPercentages);
                        // Set by either loop; it decides whether the table gets a no-change row or
                        // the changed-table styling.
                        hasChange = true;
                    }
                }
            }
            foreach (Computer computer in newDomainComputers)
            {
                if (computer != null)
                {
                    if (computer.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        Independentsoft.Office.Word.Color statusColor = (computer.Status == "offline") ? new Independentsoft.Office.Word.Color("Red") : new Independentsoft.Office.Word.Color("Black");

                        Paragraph diffColPara = OfficeApiUtil.CreateParagraph(computer.DiffStatus.ToString(), HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                        Paragraph colParagraph = OfficeApiUtil.CreateParagraph(computer.Name ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
                        Paragraph colLicensed = OfficeApiUtil.CreateParagraph(computer.Status ?? "", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, statusColor);

                        assessmentTable.AddRowToTable(new Paragraph[] {
                            diffColPara,colParagraph,colLicensed},
                            new HorizontalAlignmentType[] {
                                HorizontalAlignmentType.Center,HorizontalAlignmentType.Left,HorizontalAlignmentType.Left
                        }, _defaultFontName, 22, false, false, colPercentages);
                        hasChange = true;
                    }
                }
            }

            if (!hasChange)
            {
                // The 3 matches the table's three columns.
                AddNoChangeRow(assessmentTable, 3);
            }
            else
            {
                // Column 0 holds the change status and is highlighted yellow. The header colour is
                // set again afterwards so that the last colour applied to the heading row's first
                // cell is the header colour.
                assessmentTable.SetColumnColor(0, System.Drawing.Color.Yellow);
                assessmentTable.SetRowColor(0, _colorHeaderRowColor);
            }
            assessmentDoc.Body.Add(assessmentTable);
        }

        /// <summary>
        /// Lists every discovery task of the current assessment with a check marker for the tasks
        /// that were discovered. Unlike the other tables here, it makes no comparison with an older
        /// assessment.
        /// </summary>
        public static void AddDiscoveryTasksTable(WordDocument assessmentDoc, AssessmentData networkAssessment, VulnerabilityScan vulnData)
        {
            Table discoveryTaskTable = new Table(StandardBorderStyle.ThickThinMediumGap_3Pt);

            // Column widths: a narrow 5% column for the marker, then 35% for the task and 60% for
            // the description.
            int[] colPercentages = { 5, 35, 60 };

            var headingRow = discoveryTaskTable.AddRowToTable(new string[] {
                    "",IL8NHelper._getstring(category,"S133","Task") , IL8NHelper._getstring(category,"S134","Description") },
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, colPercentages);
            discoveryTaskTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            discoveryTaskTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            discoveryTaskTable.Width = new Width(TableWidthUnit.Pct, 80);            
            AddTableHeadingRowRepeat(headingRow);
            discoveryTaskTable.SetRowColor(0, _colorHeaderRowColor);
            // The false argument is passed unchanged to GetDiscoveryTasks; the order of rows
            // follows the order of the list it returns.
            List<DiscoveryTask> discoveryTasks = networkAssessment.GetDiscoveryTasks(false);
            foreach (DiscoveryTask discoveryTask in discoveryTasks)
            {
                // A discovered task gets the marker text in its first cell and an undiscovered
                // task gets an empty cell; body rows use font size 20, against 22 in the heading.
                discoveryTaskTable.AddRowToTable(new string[] {
                        (discoveryTask.discovered) ? "!!checkmark-True!!" : "",discoveryTask.task, discoveryTask.description},
                        new HorizontalAlignmentType[] {
                            HorizontalAlignmentType.Center,HorizontalAlignmentType.Left,HorizontalAlignmentType.Left
                }, _defaultFontName, 20, false, false, colPercentages);
            }
            // An external-vulnerability row is added only when a scan exists and has at least one
            // host, and it always carries the discovered marker. A scan with zero hosts adds
            // nothing.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                discoveryTaskTable.AddRowToTable(new string[] {
                        "!!checkmark-True!!",IL8NHelper._getstring(category,"S29","External Security Vulnerabilities"), IL8NHelper._getstring(category,"S169","List of Security Holes and Warnings from External Vulnerability Scan")},
                        new HorizontalAlignmentType[] {
                            HorizontalAlignmentType.Center,HorizontalAlignmentType.Left,HorizontalAlignmentType.Left
                }, _defaultFontName, 20, false, false, colPercentages);
            }

            assessmentDoc.Body.Add(discoveryTaskTable);
        }

        /// <summary>
        /// Writes the previous-versus-current summary table, grouped into sections for users,
        /// security groups, computers and miscellaneous items. Each figure row goes through
        /// AddAssessmentSummaryRow, which works out the change column.
        /// </summary>
        public static void AddAssessmentSummaryTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment,
            VulnerabilityScan vulnData, VulnerabilityScan oldVulnData)
        {
            Table assessmentTable = new Table(StandardBorderStyle.ThickThinMediumGap_3Pt);

            int[] colPercentages = { 55, 15, 15, 15 };

            var headingRow = assessmentTable.AddRowToTable(new string[] {
                IL8NHelper._getstring(category,"S6","Domain") , IL8NHelper._getstring(category,"S108","Previous"), IL8NHelper._getstring(category,"S107","Current"), IL8NHelper._getstring(category,"S75","Change") },
                HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, colPercentages);
            assessmentTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
            assessmentTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            assessmentTable.Width = new Width(TableWidthUnit.Pct, 50);
            assessmentTable.SetRowColor(0, _colorHeaderRowColor);

            AddTableHeadingRowRepeat(headingRow);



            // Summary snapshots are read once for each assessment, and many rows below use their
            // fields. Other rows call count methods on the assessments directly.
            SummaryInformation oldSummaryInformation = oldNetworkAssessment.GetSummaryInformation();
            SummaryInformation netSummaryInformation = networkAssessment.GetSummaryInformation();

            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S7", "Domain Controllers"), oldNetworkAssessment.GetControllersCount().ToString(), networkAssessment.GetControllersCount().ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S170", "Number of Organizational Units"), oldSummaryInformation.organizationalUnits.ToString(), netSummaryInformation.organizationalUnits.ToString());

            // A section header is a single shaded cell that spans all 4 grid columns, built as a
            // bare Row and Cell instead of through AddRowToTable. The same pattern repeats for the
            // groups, computers and miscellaneous sections.
            Cell usersCell = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };
            usersCell.SetCellShade(_colorHeaderRowColor);
            usersCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Users"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));
            Row usersRow = new Row();
            usersRow.Add(usersCell);
            assessmentTable.Add(usersRow);

            AddAssessmentSummaryRow(assessmentTable, "# " + IL8NHelper._getstring(category, "S46", "Enabled"), oldNetworkAssessment.GetEnabledUsersCount().ToString(), networkAssessment.GetEnabledUsersCount().ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount().ToString(), networkAssessment.GetEnabledUsersWithinThirtyDaysCount().ToString());
            // The "older than 30 days" figure is derived, not read: enabled minus
            // enabled-within-30-days. For example, 40 enabled users with 25 recent logins gives
            // 15.
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetEnabledUsersCount() - oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount()).ToString(), (networkAssessment.GetEnabledUsersCount() - networkAssessment.GetEnabledUsersWithinThirtyDaysCount()).ToString());
            AddAssessmentSummaryRow(assessmentTable, "# " + IL8NHelper._getstring(category, "S70", "Disabled"), oldNetworkAssessment.GetDisabledUsersCount().ToString(), networkAssessment.GetDisabledUsersCount().ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount().ToString() ?? "", networkAssessment.GetDisabledUsersWithinThirtyDaysCount().ToString());
            // Same subtraction for disabled users: for example, 10 disabled with 4 recent logins
            // gives 6.
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetDisabledUsersCount() - oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount()).ToString() ?? "", (networkAssessment.GetDisabledUsersCount() - networkAssessment.GetDisabledUsersWithinThirtyDaysCount()).ToString());

            Cell groupHeadCel = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };
            groupHeadCel.SetCellShade(_colorHeaderRowColor);
            groupHeadCel.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Security Group"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));
            Row groupHeadRow = new Row();
            groupHeadRow.Add(groupHeadCel);
            assessmentTable.Add(groupHeadRow);

            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S174", "Groups with Users"), oldSummaryInformation.groupsWithUsers.ToString(), netSummaryInformation.groupsWithUsers.ToString());
            AddAssessmentSummaryRow(assessmentTable, "# " + IL8NHelper._getstring(category, "S175", "Total Groups"), (oldSummaryInformation.groupsTotal).ToString(), netSummaryInformation.groupsTotal.ToString());

            Cell workstationCel = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };
            workstationCel.SetCellShade(_colorHeaderRowColor);
            workstationCel.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Computers in Domain"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));
            Row workstationRow = new Row();
            workstationRow.Add(workstationCel);
            assessmentTable.Add(workstationRow);

            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S176", "Total Computers"), oldSummaryInformation.computersTotal.ToString() ?? "", netSummaryInformation.computersTotal.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldSummaryInformation.computersLoginWithinLast30Days.ToString() ?? "", netSummaryInformation.computersLoginWithinLast30Days.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), oldSummaryInformation.computersLoginOlderThanLast30Days.ToString() ?? "", netSummaryInformation.computersLoginOlderThanLast30Days.ToString());

            // Both maps are keyed by operating-system name with a computer count as the value.
            // Rows are driven only by the current assessment's keys.
            SortedDictionary<string, int> osObjectList = networkAssessment.GetOsAndCountFromAllDomains(false);
            SortedDictionary<string, int> oldOsObjectList = oldNetworkAssessment.GetOsAndCountFromAllDomains(false);
            List<string> osList = new List<string>(osObjectList.Keys);
            osList.Sort();

            foreach (var key in osList)
            {
                // An operating system missing from the old map shows a previous count of 0. For
                // example, new 7 and absent in the old map gives change 7. A system found only in
                // the old map gets no row.
                int newValueInt = osObjectList[key];
                int oldValueInt = 0;
                if (oldOsObjectList.ContainsKey(key))
                {
                    oldValueInt = oldOsObjectList[key];
                }

                string nameTitle = key;
                // A key that is empty or whitespace-only is shown as "Other" instead of as a blank
                // label.
                if (nameTitle.Trim().Length == 0)
                {
                    nameTitle = IL8NHelper._getstring(category, "S190", "Other");
                }

                AddAssessmentSummaryRow(assessmentTable, nameTitle, oldValueInt.ToString(), newValueInt.ToString());
            }
            Cell miscCel = new Cell() { GridSpan = 4, Width = new Width(TableWidthUnit.Pct, 100) };
            miscCel.SetCellShade(_colorHeaderRowColor);
            miscCel.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S177", "Miscellaneous"), HorizontalAlignmentType.Center, _defaultFontName, 20, true, false));
            Row miscRow = new Row();
            miscRow.Add(miscCel);
            assessmentTable.Add(miscRow);

            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S178", "Non-A/D Systems"), oldSummaryInformation.nonAdSystems.ToString() ?? "", netSummaryInformation.nonAdSystems.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S179", "MX Records"), oldSummaryInformation.mxRecords.ToString() ?? "", netSummaryInformation.mxRecords.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S15", "MS SQL Servers"), oldSummaryInformation.msSqlServers.ToString() ?? "", netSummaryInformation.msSqlServers.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S17", "Web Servers"), oldSummaryInformation.webServers.ToString(), netSummaryInformation.webServers.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S18", "Printers"), oldSummaryInformation.printers.ToString(), netSummaryInformation.printers.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S19", "Exchange Servers"), oldSummaryInformation.exchangeServers.ToString(), netSummaryInformation.exchangeServers.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S20", "Network Shares"), oldSummaryInformation.networkShares.ToString(), netSummaryInformation.networkShares.ToString());
            AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S180", "Installed Applications"), oldSummaryInformation.installedApps.ToString(), netSummaryInformation.installedApps.ToString());
            
            // The listening-port risk row is written whether the old count is positive or not;
            // both branches pass the same values.
            int oldListeningRisk = oldSummaryInformation.listeningPortRisks;
            int newListeningRisk = netSummaryInformation.listeningPortRisks;
            if (oldListeningRisk > 0)
            {                
                AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"), oldListeningRisk.ToString(), newListeningRisk.ToString());                
            }
            else
            {                
                AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"), oldListeningRisk.ToString(), newListeningRisk.ToString());
            }

            // Vulnerability rows appear only when the current scan has hosts. Without an old scan,
            // the previous holes and warnings are taken as 0, so the change equals the current
            // count.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                int securityHolesCount = vulnData.ScanDetails.securityHoles;
                int oldSecurityHolesCount = 0;
                int oldSecurityWarningsCount = 0;

                if (oldVulnData != null)
                {
                    oldSecurityHolesCount = oldVulnData.ScanDetails.securityHoles;
                    oldSecurityWarningsCount = oldVulnData.ScanDetails.securityWarnings;
                }
                AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S183", "External Network Security Holes"), oldSecurityHolesCount.ToString() ?? "", securityHolesCount.ToString());

                int securityWarningsCount = vulnData.ScanDetails.securityWarnings;
                AddAssessmentSummaryRow(assessmentTable, IL8NHelper._getstring(category, "S184", "External Network Security Warnings"), oldSecurityWarningsCount.ToString() ?? "", securityWarningsCount.ToString());
            }

            assessmentDoc.Body.Add(assessmentTable);
        }

        /// <summary>
        /// Appends one row of label, previous value, current value and change. The change is the
        /// current value minus the previous one, both parsed as Int32. For example, "12" then "15"
        /// gives "3", and "15" then "12" gives "-3".
        /// </summary>
        private static void AddAssessmentSummaryRow(Table table, String header, String oldVal, String newVal)
        {
            int headerPercent = 60;
            int oldValPercent = 15;
            int newValPercent = 15;
            int changeValPercent = 15;

            int changeVal = 0;
            try
            {
                // Convert.ToInt32 throws on text that is not a number, such as "" or "n/a". The
                // catch then leaves the change at 0, so a row is still written instead of the
                // report failing.
                changeVal = Convert.ToInt32(newVal) - Convert.ToInt32(oldVal);
            }
            catch (Exception)
            { }

            // The cells are passed their own 60/15/15/15 width list, not the colPercentages array
            // of the calling table.
            table.AddRowToTable(new string[] { header, oldVal, newVal, changeVal.ToString() },
                                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                _defaultFontName, 22, false, false, new int[] { headerPercent, oldValPercent, newValPercent, changeValPercent });
        }

        /// <summary>
        /// Overload that uses a default cap of 2 rows.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount)
        {
            return GetMaxRows(onlySummary, rowCount, 2);
        }

        /// <summary>
        /// Returns rowCount unchanged unless onlySummary is set. In that case the result is capped
        /// at defaultCount: for example, 5 rows with a cap of 2 gives 2, and 1 row gives 1.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int maxRows = rowCount;
            if (onlySummary)
            {
                maxRows = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }
            return maxRows;
        }

        /// <summary>
        /// Returns the plural suffix for a count: "" only for exactly 1, and "s" for every other
        /// value, including 0 and negative counts. For example, 0 becomes "s" and 1 becomes "".
        /// </summary>
        private static string HasS(int count)
        {
            string hasS = "s";
            if (count == 1)
            {
                hasS = "";
            }
            return hasS;
        }

        /// <summary>
        /// Writes one captioned table per patch-scan IP range of the current assessment, listing
        /// only the issues whose DiffStatus is not Unchanged. The old assessment is queried for the
        /// same range string, so a range found only in the old data produces no table.
        /// </summary>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
        {
            List<string> patchRanges = networkAssessment.GetMbsaRanges();
            foreach (string ip_address_range in patchRanges)
            {
                assessmentDoc.AddParagraph($"{IL8NHelper._getstring(category, "S185", "IP Range for Patch scan")}: " + ip_address_range, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                // A new table is built for every range; each ends with either the changed rows or
                // a single no-change row.
                Table mbasTable = new Table(StandardBorderStyle.ThickThinMediumGap_3Pt);

                int[] colPercentages = { 25, 25, 25, 25 };

                var headingRow = mbasTable.AddRowToTable(new string[] {
                    IL8NHelper._getstring(category,"S101","Computer"), IL8NHelper._getstring(category,"S186","Issue"), IL8NHelper._getstring(category,"S187","Score"),IL8NHelper._getstring(category,"S102","Assessment")},
                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, colPercentages);
                mbasTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);
                mbasTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
                mbasTable.Width = new Width(TableWidthUnit.Pct, 100);
                AddTableHeadingRowRepeat(headingRow);
                mbasTable.SetRowColor(0, _colorHeaderRowColor);

                bool hasDiff = false;
                List<Msba> mbasInfo = networkAssessment.GetMbsaUpdatesOutputForRange(ip_address_range);
                List<Msba> oldMbasInfo = oldNetworkAssessment.GetMbsaUpdatesOutputForRange(ip_address_range);

                object oldRef = oldMbasInfo;
                object newRef = mbasInfo;

                // The lists are boxed for ApplyDifference's ref object parameters. The loop below
                // reads the DiffStatus of the issues inside the current list's items.
                NetworkAssessmentDiffer.ApplyDifference(ref oldRef, ref newRef);

                for (int index = 0; index < mbasInfo.Count; index++)
                {
                    Msba mbasItem = mbasInfo[index];
                    // A computer with no issues is skipped before GetOverallCritical runs, so the
                    // computer name is never written for it.
                    if (mbasItem.IssueList.Count < 1)
                        continue;

                    // The overall level (0, 1 or 2) is worked out from all of the computer's
                    // issues, including unchanged ones. It sets how the computer name is styled.
                    int overallCritical = GetOverallCritical(mbasItem.IssueList);
                    for (int issueIndex = 0; issueIndex < mbasItem.IssueList.Count; issueIndex++)
                    {
                        MbsaIssue issue = mbasItem.IssueList[issueIndex];
                        // Unchanged issues produce no row at all; only issues the diff marked
                        // otherwise are reported.
                        if (issue.DiffStatus == Diffable.DiffStatusOptions.Unchanged)
                            continue;
                        Row tableRow = new Row();

                        Cell computerCell = new Cell();
                        Cell issueCell = new Cell();
                        Cell scoreCell = new Cell();
                        Cell resultCell = new Cell();

                        bool displayComputer = true;
                        // Only the issue at list position 0 writes the computer name. The issues
                        // after it get an empty cell that continues the vertical merge, so the
                        // name spans the computer's rows.
                        if (issueIndex == 0)
                        {
                            Independentsoft.Office.Word.Color computerColor = new Independentsoft.Office.Word.Color("Black");
                            bool computerBold = false;
                            // Level 1 (only non-critical failures) gives a red name; level 2 (some
                            // other failure) gives a red, bold name; level 0 stays black and
                            // regular.
                            if (overallCritical == 1)
                            {
                                computerColor = new Independentsoft.Office.Word.Color("Red");
                            }
                            else if (overallCritical == 2)
                            {
                                computerColor = new Independentsoft.Office.Word.Color("Red");
                                computerBold = true;
                            }
                            computerCell.Add(OfficeApiUtil.CreateParagraph(mbasItem.Computer, HorizontalAlignmentType.Left, _defaultFontName, 22, computerBold, false, computerColor));
                        }
                        else
                        {
                            displayComputer = false;
                            computerCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false));
                        }

                        if (displayComputer)
                        {
                            // Restart opens a new vertically merged region for this computer, and
                            // Continue, in the other branch, joins the row to the region above it.
                            computerCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            computerCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }

                        Independentsoft.Office.Word.Color scoreColor = new Independentsoft.Office.Word.Color("Black");
                        bool bold = false;
                        // The "failed" test ignores case because the score is lower-cased first.
                        // The "non-critical" test is done on the score as written. For example,
                        // "Check failed (non-critical)" is shown red and not bold, while "Check
                        // failed" is red and bold.
                        if (issue.Score.ToLower().IndexOf("failed", StringComparison.CurrentCulture) >= 0)
                        {
                            scoreColor = new Independentsoft.Office.Word.Color("Red");
                            if (issue.Score.IndexOf("non-critical", StringComparison.CurrentCulture) < 0)
                            {
                                bold = true;
                            }
                        }

                        // The diff status is added to the issue text in brackets, for example
                        // "Missing update (Added)". The same colour and weight are used for the
                        // issue, score and result cells.
                        issueCell.Add(OfficeApiUtil.CreateParagraph(issue.Issue + " (" + issue.DiffStatus.ToString() + ")", HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, scoreColor));
                        scoreCell.Add(OfficeApiUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, scoreColor));
                        resultCell.Add(OfficeApiUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, scoreColor));

                        tableRow.Add(computerCell);
                        tableRow.Add(issueCell);
                        tableRow.Add(scoreCell);
                        tableRow.Add(resultCell);

                        // Set only once a row is actually added, so a range whose issues are all
                        // unchanged gets the no-change row instead.
                        hasDiff = true;
                        mbasTable.Add(tableRow);
                    }
                }
                if (!hasDiff)
                    AddNoChangeRow(mbasTable, 4);
                else
                {
                    // As in the controller table, the header colour is set again after the yellow
                    // fill of column 0.
                    mbasTable.SetColumnColor(0, System.Drawing.Color.Yellow);
                    mbasTable.SetRowColor(0, _colorHeaderRowColor);
                }
                assessmentDoc.Body.Add(mbasTable);
            }
        }

        /// <summary>
        /// Grades a list of issues as 0 (no score contains "failed", in any case), 1 (only failures
        /// containing "non-critical") or 2 (some other failure). It returns 2 at the first such
        /// failure without reading the rest. For example, scores "Passed", "Failed (non-critical)"
        /// and "Failed" give 2; without the last one they give 1.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int critical = 0;
            foreach (MbsaIssue issue in list)
            {
                if (issue.Score.ToLower().IndexOf("failed", StringComparison.CurrentCulture) >= 0)
                {
                    if (issue.Score.IndexOf("non-critical", StringComparison.CurrentCulture) >= 0)
                        critical = 1;
                    else
                        return 2;
                }
            }
            return critical;
        }

        /// <summary>
        /// Returns the first user of the domain whose DisplayName equals the given text exactly,
        /// case included, or null when none match or the domain has no users.
        /// </summary>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            User userToReturn = null;
            foreach (User user in domain.Users)
            {
                if (user.DisplayName == displayName)
                {
                    userToReturn = user;
                    break;
                }
            }
            return userToReturn;
        }

        /// <summary>
        /// Collapses any run of two or more spaces into one space. Then any run of two or more
        /// characters from the set carriage return, line feed and '|' becomes Environment.NewLine.
        /// For example, "a   b\r\n\r\nc" becomes "a b", a newline, then "c".
        /// </summary>
        public static string CleanUpString(string inStr)
        {
            string returnStr = "";
            try
            {
                // Only the space character is matched here; tabs and other whitespace are left as
                // they are.
                Regex regex = new Regex("[ ]{2,}", RegexOptions.None);
                returnStr = regex.Replace(inStr, " ");
                returnStr = System.Text.RegularExpressions.Regex.Replace(returnStr, @"([\r\n|\n]{2,})", Environment.NewLine);
            }
            catch
            {
                // If either replacement throws, for example because inStr is null, the input is
                // returned as given instead of a partly cleaned string.
                returnStr = inStr;
            }         
            return returnStr;
        }
    }
}
