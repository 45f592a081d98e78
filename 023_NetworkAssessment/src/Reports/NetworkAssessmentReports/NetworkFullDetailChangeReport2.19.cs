/*
 * Builds the previous-versus-current summary of a change report as a series of Word tables:
 * domain, users, local accounts, security groups, Active Directory computers, workgroup computers,
 * other computers, and a miscellaneous block with external scan counts. Every table follows the
 * same sequence: create it, add a four-column header, add one row per metric by passing the old
 * and new values as strings to AddAssessmentSummaryRow, set the text size, then append it through
 * AddTableMultiOrSingleCountingColumns with the page chunk manager. Counts come either straight
 * from the two AssessmentData objects or from one NewSummaryInformation per assessment, shared by
 * all tables.
 */
using Independentsoft.Office.Word;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Appends the summary tables to assessmentDoc in a fixed order. oldNetworkAssessment fills
        /// the Previous column and networkAssessment fills Current. reportType 0 adds the security
        /// group table and the extra miscellaneous rows; any value is also passed to
        /// GetRenameNoDomainToOther for the other-computers heading. Scan figures come from
        /// vulnData and oldVulnData when vulnData has hosts, and otherwise from the two
        /// OpenVasBuilder arguments, either of which may be null. assessmentDoc is passed by ref,
        /// so the table-adding calls can replace the caller's document reference.
        /// </summary>
        public static void AddAssessmentSummaryTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData, PageChunkManager pcm, OpenVasBuilder openVasBuilder = null, int reportType = 0, OpenVasBuilder previousOpenVasBuilder = null)
        {
            // Paired with the "End" trace at the bottom. There is no finally block, so an
            // exception thrown in between skips the closing trace.
            Profiler.Trace("Start");
            // Each section gets its own table object from this call with the same table type
            // constant, because every table is appended on its own.
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Column widths in the order label, Previous, Current, Change. They add up to 100, and
            // this one array is reused for every header row below.
            int[] widths = { 55, 15, 15, 15 };

            //header
            var headerParagraphs = new Paragraph[4];
            // Headers are left-aligned for the label column and centred for the three number
            // columns. The labels are localized strings looked up through category with a key and
            // a default text.
            headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Domain"), HorizontalAlignmentType.Left, true);//55%
            headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);//15%
            headerParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);//15%
            headerParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);//15%


            // The header row pairs the four paragraphs with the four widths, so the header arrays
            // must stay the same length as widths.
            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, widths, "", table, true);

            // Both summaries are computed once here and reused by the domain, security group,
            // computer and miscellaneous tables. The old one feeds every Previous value and the
            // new one every Current value.
            NewSummaryInformation oldNewSummaryInformation = new NewSummaryInformation(oldNetworkAssessment);
            NewSummaryInformation newSummaryInformation = new NewSummaryInformation(networkAssessment);
            string empty = string.Empty;
            string s = string.Empty;
            // Values are turned into strings with + "" before the call. AddAssessmentSummaryRow
            // receives only the label, previous and current text, so nothing in this method
            // computes the Change column.
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S7", "Domain Controllers"), oldNetworkAssessment.GetControllersCount() + "", networkAssessment.GetControllersCount() + "");
            AddAssessmentSummaryRow(table, IL8NHelper._getstring(category, "S170", "Number of Organizational Units"), oldNewSummaryInformation.organizationalUnits + "", newSummaryInformation.organizationalUnits + "");

            // Text size is applied before the emptiness check, so the formatting is done even for
            // a table that is then dropped.
            OfficeWordAPIUtil.TableTextSize(table);
            // The domain table, followed by an empty paragraph for spacing, is appended only when
            // AtLeastOneAboveZero accepts these four counts, old and new. Otherwise the table that
            // was built is discarded and nothing is added to the document.
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNetworkAssessment.GetControllersCount(),
                networkAssessment.GetControllersCount(),
                oldNewSummaryInformation.organizationalUnits,
                newSummaryInformation.organizationalUnits
            }))
            {
                // assessmentDoc is passed by ref so the callee can reassign it. pcm is handed on
                // unchanged for every table in this method.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            // The users table repeats the domain table's pattern with a fresh header array.
            var table2 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var userHeaderParagraphs = new Paragraph[4];
            userHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Users"), HorizontalAlignmentType.Left, true);
            userHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            userHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            userHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(userHeaderParagraphs, widths, "", table2, true);
            // The enabled and disabled totals are each followed by a split into logins within 30
            // days and older than 30 days. The split rows pass 2 as an extra argument, as every
            // 30-day row in this method does.
            AddAssessmentSummaryRow(table2, "# " + IL8NHelper._getstring(category, "S46", "Enabled"), oldNetworkAssessment.GetEnabledUsersCount() + "", networkAssessment.GetEnabledUsersCount() + "");
            AddAssessmentSummaryRow(table2, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount() + "", networkAssessment.GetEnabledUsersWithinThirtyDaysCount() + "", 2);
            // The older-than-30-days value is derived rather than read: the total minus those
            // within 30 days, worked out separately for each assessment. For example, 40 enabled
            // users with 25 recent logins gives 15.
            AddAssessmentSummaryRow(table2, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetEnabledUsersCount() - oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount()) + "", (networkAssessment.GetEnabledUsersCount() - networkAssessment.GetEnabledUsersWithinThirtyDaysCount()) + "", 2);
            AddAssessmentSummaryRow(table2, "# " + IL8NHelper._getstring(category, "S70", "Disabled"), oldNetworkAssessment.GetDisabledUsersCount() + "", networkAssessment.GetDisabledUsersCount() + "");
            AddAssessmentSummaryRow(table2, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount() + "", networkAssessment.GetDisabledUsersWithinThirtyDaysCount() + "", 2);
            AddAssessmentSummaryRow(table2, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetDisabledUsersCount() - oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount()) + "", (networkAssessment.GetDisabledUsersCount() - networkAssessment.GetDisabledUsersWithinThirtyDaysCount()) + "", 2);

            OfficeWordAPIUtil.TableTextSize(table2);
            // All eight user counts feed the check, so the table appears if any one of them, old
            // or new, is accepted.
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNetworkAssessment.GetEnabledUsersCount(),
                networkAssessment.GetEnabledUsersCount(),
                oldNetworkAssessment.GetEnabledUsersWithinThirtyDaysCount(),
                networkAssessment.GetEnabledUsersWithinThirtyDaysCount(),
                oldNetworkAssessment.GetDisabledUsersCount(),
                networkAssessment.GetDisabledUsersCount(),
                oldNetworkAssessment.GetDisabledUsersWithinThirtyDaysCount(),
                networkAssessment.GetDisabledUsersWithinThirtyDaysCount()
            }))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table2);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            // Local accounts mirror the users table but read the local-account counts. Its label
            // comes from the "FullDetailExcelReport" string category instead of category.
            var localAccountsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var localAccountHeaderParagraphs = new Paragraph[4];
            localAccountHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), HorizontalAlignmentType.Left, true);
            localAccountHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            localAccountHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            localAccountHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(localAccountHeaderParagraphs, widths, "", localAccountsTable, true);
            AddAssessmentSummaryRow(localAccountsTable, "# " + IL8NHelper._getstring(category, "S46", "Enabled"), oldNetworkAssessment.GetEnabledLocalAccountsCount() + "", networkAssessment.GetEnabledLocalAccountsCount() + "");
            AddAssessmentSummaryRow(localAccountsTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount() + "", networkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount() + "", 2);
            // Same derivation as for users: 12 enabled local accounts with 4 recent logins gives 8
            // in this row.
            AddAssessmentSummaryRow(localAccountsTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetEnabledLocalAccountsCount() - oldNetworkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount()) + "", (networkAssessment.GetEnabledLocalAccountsCount() - networkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount()) + "", 2);
            AddAssessmentSummaryRow(localAccountsTable, "# " + IL8NHelper._getstring(category, "S70", "Disabled"), oldNetworkAssessment.GetDisabledLocalAccountsCount() + "", networkAssessment.GetDisabledLocalAccountsCount() + "");
            AddAssessmentSummaryRow(localAccountsTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNetworkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount() + "", networkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount() + "", 2);
            AddAssessmentSummaryRow(localAccountsTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), (oldNetworkAssessment.GetDisabledLocalAccountsCount() - oldNetworkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount()) + "", (networkAssessment.GetDisabledLocalAccountsCount() - networkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount()) + "", 2);

            OfficeWordAPIUtil.TableTextSize(localAccountsTable);
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNetworkAssessment.GetEnabledLocalAccountsCount(),
                networkAssessment.GetEnabledLocalAccountsCount(),
                oldNetworkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount(),
                networkAssessment.GetEnabledLocalAccountsWithinThirtyDaysCount(),
                oldNetworkAssessment.GetDisabledLocalAccountsCount(),
                networkAssessment.GetDisabledLocalAccountsCount(),
                oldNetworkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount(),
                networkAssessment.GetDisabledLocalAccountsWithinThirtyDaysCount()
            }))
            {
                // Appended with a trailing empty paragraph, as the users table is.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, localAccountsTable);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            // reportType 0 is the only value that adds the security group section.
            if (reportType == 0)
            {
                //security group
                var securityGroupTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                var securityGroupHeaderParagraphs = new Paragraph[4];
                securityGroupHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Security Group"), HorizontalAlignmentType.Left, true);
                securityGroupHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
                securityGroupHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
                securityGroupHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

                ReportModernUtil.CreateHeaderRowReportModernization(securityGroupHeaderParagraphs, widths, "", securityGroupTable, true);
                // Both security group rows come from NewSummaryInformation fields, not from
                // AssessmentData methods.
                AddAssessmentSummaryRow(securityGroupTable, IL8NHelper._getstring(category, "S174", "Groups with Users"), oldNewSummaryInformation.groupsWithUsers + "", newSummaryInformation.groupsWithUsers + "");
                AddAssessmentSummaryRow(securityGroupTable, "# " + IL8NHelper._getstring(category, "S175", "Total Groups"), oldNewSummaryInformation.groupsTotal + "", newSummaryInformation.groupsTotal + "");

                OfficeWordAPIUtil.TableTextSize(securityGroupTable);
                // Unlike most sections, this table is appended without an AtLeastOneAboveZero
                // check, so it appears even when all its counts are zero.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, securityGroupTable);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            var adComputersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var adComputersHeaderParagraphs = new Paragraph[4];
            adComputersHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Active Directory Computers"), HorizontalAlignmentType.Left, true);
            adComputersHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            adComputersHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            adComputersHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(adComputersHeaderParagraphs, widths, "", adComputersTable, true);
             
            // The three fixed rows read each summary's non-workgroup domain computer totals. The
            // per-OS rows added by the loop below follow them in the same table.
            AddAssessmentSummaryRow(adComputersTable, IL8NHelper._getstring(category, "S176", "Total Computers"), oldNewSummaryInformation.DomainComputersIsWorkgroupFalseTotal + "", newSummaryInformation.DomainComputersIsWorkgroupFalseTotal + "");
            AddAssessmentSummaryRow(adComputersTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNewSummaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days + "", newSummaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days + "", 2);
            AddAssessmentSummaryRow(adComputersTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), oldNewSummaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days + "", newSummaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days + "", 2);
            // The dictionary named previous is filled from networkAssessment and the one named
            // current from oldNetworkAssessment. The row call at the end of the loop passes them
            // in the order that puts the old count in the Previous column.
            var previousADComputerOses = NewSummaryInformation.GetOsAndCountForDomainComputersIsWorkgroupFalse(networkAssessment);
            var currentADComputerOses = NewSummaryInformation.GetOsAndCountForDomainComputersIsWorkgroupFalse(oldNetworkAssessment);

            List<string> currentADComputerOsesSorted = new List<string>(previousADComputerOses.Keys);
            currentADComputerOsesSorted.Sort();

            // The rows come from the union of OS keys from both assessments. An OS seen in only
            // one of them still gets a row, with 0 on the side where it is missing.
            List<string> union = new List<string>();
            union.AddRange(previousADComputerOses.Keys);
            // Enumerable.Union keeps first-seen order and drops duplicates using the default
            // string comparison, which is case-sensitive. Keys from networkAssessment come first,
            // then keys found only in oldNetworkAssessment.
            union = union.Union(currentADComputerOses.Keys).ToList();
            // Example: current {"OS A": 5, "": 2} and old {"OS A": 3, "OS B": 1} give rows OS A (3
            // then 5), Other (0 then 2) and OS B (1 then 0).
            foreach (string os in union)
            {
                // The ContainsKey check leaves the count at 0 for an OS absent from this
                // assessment instead of reading a missing key.
                int adCount = 0;
                if (previousADComputerOses.ContainsKey(os))
                {
                    adCount = previousADComputerOses[os];
                }

                int adCount2 = 0;
                if (currentADComputerOses.ContainsKey(os))
                {
                    adCount2 = currentADComputerOses[os];
                }

                string columnName = os;
                // An empty or whitespace-only OS name is shown under the localized "Other" label.
                // Two such keys, such as "" and " ", each produce their own "Other" row because
                // they are different keys.
                if (columnName.Trim().Length == 0)
                {
                    columnName = IL8NHelper._getstring(category, "S190", "Other");
                }

                // adCount2 comes from oldNetworkAssessment and adCount from networkAssessment, so
                // this order puts the old count under Previous and the new one under Current.
                AddAssessmentSummaryRow(adComputersTable, columnName, adCount2 + "", adCount + "");
            }
            
            OfficeWordAPIUtil.TableTextSize(adComputersTable);
            // Only the three fixed counts are checked. The per-OS rows do not affect whether the
            // table is appended.
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNewSummaryInformation.DomainComputersIsWorkgroupFalseTotal,
                oldNewSummaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days,
                oldNewSummaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days,
                newSummaryInformation.DomainComputersIsWorkgroupFalseTotal,
                newSummaryInformation.DomainComputersIsWorkgroupFalseLoginWithinLast30Days,
                newSummaryInformation.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days
            }))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, adComputersTable);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            //workgroupComputersTable


            var workgroupComputersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var workgroupComputersHeaderParagraphs = new Paragraph[4];
            // The workgroup heading comes from the "Full Detail Report" string category, not from
            // category.
            workgroupComputersHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S613", "Workgroup Computers"), HorizontalAlignmentType.Left, true);
            workgroupComputersHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            workgroupComputersHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            workgroupComputersHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(workgroupComputersHeaderParagraphs, widths, "", workgroupComputersTable, true);

            // Workgroup rows read the WorkgroupComputers fields of each summary. The fixed rows
            // come first, then the per-OS rows.
            AddAssessmentSummaryRow(workgroupComputersTable, IL8NHelper._getstring(category, "S176", "Total Computers"), oldNewSummaryInformation.WorkgroupComputersTotal + "", newSummaryInformation.WorkgroupComputersTotal + "");
            AddAssessmentSummaryRow(workgroupComputersTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNewSummaryInformation.WorkgroupComputersLoginWithinLast30Days + "", newSummaryInformation.WorkgroupComputersLoginWithinLast30Days + "", 2);
            AddAssessmentSummaryRow(workgroupComputersTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), oldNewSummaryInformation.WorkgroupComputersLoginOlderThanLast30Days + "", newSummaryInformation.WorkgroupComputersLoginOlderThanLast30Days + "", 2);

            // Same naming as in the AD section: previous is read from networkAssessment and
            // current from oldNetworkAssessment. The row call at the end of the loop orders the
            // counts old, then new.
            var previousWorkgroupComputerOses = NewSummaryInformation.GetOsAndCountForWorkgroupComputers(networkAssessment);
            var currentWorkgroupComputerOses = NewSummaryInformation.GetOsAndCountForWorkgroupComputers(oldNetworkAssessment);
            List<string> currentworkgroupComputerOsesSorted = new List<string>(previousWorkgroupComputerOses.Keys);
            currentworkgroupComputerOsesSorted.Sort();

            List<string> unionWorkgroup = new List<string>();
            unionWorkgroup.AddRange(previousWorkgroupComputerOses.Keys);
            // Union as above: networkAssessment's OS names first, then names seen only in
            // oldNetworkAssessment, each appearing once.
            unionWorkgroup = unionWorkgroup.Union(currentWorkgroupComputerOses.Keys).ToList();
            foreach (string os in unionWorkgroup)
            {
                int osCount = 0;
                if (previousWorkgroupComputerOses.ContainsKey(os))
                {
                    osCount = previousWorkgroupComputerOses[os];
                }

                int osCount2 = 0;
                if (currentWorkgroupComputerOses.ContainsKey(os))
                {
                    osCount2 = currentWorkgroupComputerOses[os];
                }

                string columnName = os;
                // Blank OS names are labelled with the localized "Other" text, as in the AD
                // computers loop.
                if (columnName.Trim().Length == 0)
                {
                    columnName = IL8NHelper._getstring(category, "S190", "Other");
                }

                // osCount2 is the old count and osCount the new one, matching the order of the
                // Previous and Current headers.
                AddAssessmentSummaryRow(workgroupComputersTable, columnName, osCount2 + "", osCount + "");
            }

            OfficeWordAPIUtil.TableTextSize(workgroupComputersTable);
            // Only the total and the two 30-day counts decide whether this table is appended.
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNewSummaryInformation.WorkgroupComputersTotal,
                oldNewSummaryInformation.WorkgroupComputersLoginWithinLast30Days,
                oldNewSummaryInformation.WorkgroupComputersLoginOlderThanLast30Days,
                newSummaryInformation.WorkgroupComputersTotal,
                newSummaryInformation.WorkgroupComputersLoginWithinLast30Days,
                newSummaryInformation.WorkgroupComputersLoginOlderThanLast30Days
            }))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, workgroupComputersTable);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            //otherComputerTable

            var otherComputerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var otherComputerHeaderParagraphs = new Paragraph[4];
            // The heading depends on reportType. GetRenameNoDomainToOther turns it into the
            // argument for NetworkLargeFullDetail2.GetOtherComputersOrNoDomainString, so this
            // section's title can vary by report type.
            otherComputerHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherComputersOrNoDomainString(GetRenameNoDomainToOther(reportType)), HorizontalAlignmentType.Left, true);
            otherComputerHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            otherComputerHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            otherComputerHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(otherComputerHeaderParagraphs, widths, "", otherComputerTable, true);

            // Other-computers rows read the OtherComputers fields of each summary.
            AddAssessmentSummaryRow(otherComputerTable, IL8NHelper._getstring(category, "S176", "Total Computers"), oldNewSummaryInformation.OtherComputersTotal + "", newSummaryInformation.OtherComputersTotal + "");
            AddAssessmentSummaryRow(otherComputerTable, IL8NHelper._getstring(category, "S171", "Last Login within 30 days"), oldNewSummaryInformation.OtherComputersLoginWithinLast30Days + "", newSummaryInformation.OtherComputersLoginWithinLast30Days + "", 2);
            AddAssessmentSummaryRow(otherComputerTable, IL8NHelper._getstring(category, "S172", "Last Login older than 30 days"), oldNewSummaryInformation.OtherComputersLoginOlderThanLast30Days + "", newSummaryInformation.OtherComputersLoginOlderThanLast30Days + "", 2);

            // As in the two sections above, the "previous" dictionary holds networkAssessment's
            // counts and the "current" one holds oldNetworkAssessment's.
            var previousOtherComputerOses = NewSummaryInformation.GetOsAndCountForOtherComputers(networkAssessment);
            var currentOtherComputerOses = NewSummaryInformation.GetOsAndCountForOtherComputers(oldNetworkAssessment);
            List<string> currentOtherComputerOsesSorted = new List<string>(previousOtherComputerOses.Keys);
            currentOtherComputerOsesSorted.Sort();

            List<string> unionOther = new List<string>();
            unionOther.AddRange(previousOtherComputerOses.Keys);
            // One row is produced per distinct OS name across both assessments, with
            // networkAssessment's names first.
            unionOther = unionOther.Union(currentOtherComputerOses.Keys).ToList();

            foreach (string os in unionOther)
            {
                int osCount= 0;
                if (previousOtherComputerOses.ContainsKey(os))
                {
                    osCount = previousOtherComputerOses[os];
                }

                int osCount2 = 0;
                if (currentOtherComputerOses.ContainsKey(os))
                {
                    osCount2 = currentOtherComputerOses[os];
                }

                string columnName = os;
                if (columnName.Trim().Length == 0)
                {
                    columnName = IL8NHelper._getstring(category, "S190", "Other");
                }

                // The old count, then the new count, so the values line up with the Previous and
                // Current headers.
                AddAssessmentSummaryRow(otherComputerTable, columnName, osCount2 + "", osCount + "");
            }

            OfficeWordAPIUtil.TableTextSize(otherComputerTable);
            // Only the fixed counts are checked; the OS rows are not part of it.
            if (AssessmentData.AtLeastOneAboveZero(new List<int>() {
                oldNewSummaryInformation.OtherComputersTotal,
                oldNewSummaryInformation.OtherComputersLoginWithinLast30Days,
                oldNewSummaryInformation.OtherComputersLoginOlderThanLast30Days,
                newSummaryInformation.OtherComputersTotal,
                newSummaryInformation.OtherComputersLoginWithinLast30Days,
                newSummaryInformation.OtherComputersLoginOlderThanLast30Days
            }))
            {
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, otherComputerTable);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }

            // The miscellaneous table is appended at the end whatever its values, with no
            // AtLeastOneAboveZero check.
            var miscTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var miscTableHeaderParagraphs = new Paragraph[4];
            miscTableHeaderParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S177", "Miscellaneous"), HorizontalAlignmentType.Left, true);
            miscTableHeaderParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Previous"), HorizontalAlignmentType.Center, true);
            miscTableHeaderParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Current"), HorizontalAlignmentType.Center, true);
            miscTableHeaderParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), HorizontalAlignmentType.Center, true);

            ReportModernUtil.CreateHeaderRowReportModernization(miscTableHeaderParagraphs, widths, "", miscTable, true);

            

            // The non-A/D systems row is present for every reportType. The rows in the next block
            // appear only for reportType 0.
            AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S178", "Non-A/D Systems"), oldNewSummaryInformation.NewNonAdSystems + "", newSummaryInformation.NewNonAdSystems + "");

            if (reportType == 0)
            {
                // Other report types therefore show a shorter miscellaneous table without these
                // server, share and application rows.
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S179", "MX Records"), oldNewSummaryInformation.mxRecords + "", newSummaryInformation.mxRecords + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S15", "MS SQL Servers"), oldNewSummaryInformation.msSqlServers + "", newSummaryInformation.msSqlServers + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S17", "Web Servers"), oldNewSummaryInformation.webServers + "", newSummaryInformation.webServers + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S18", "Printers"), oldNewSummaryInformation.printers + "", newSummaryInformation.printers + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S19", "Exchange Servers"), oldNewSummaryInformation.exchangeServers + "", newSummaryInformation.exchangeServers + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S20", "Network Shares"), oldNewSummaryInformation.networkShares + "", newSummaryInformation.networkShares + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S180", "Installed Applications"), oldNewSummaryInformation.installedApps + "", newSummaryInformation.installedApps + "");
                int cnt = oldNewSummaryInformation.listeningPortRisks;
                int cnt2 = newSummaryInformation.listeningPortRisks;
                if (cnt > 0)
                {
                    AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"), cnt2 + "", cnt + "");
                }
                else
                {
                    AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S182", "Potential Insecure Listening Ports"), cnt2 + "", cnt + "");
                }

            }

            // vulnData takes priority. If it is non-null and has at least one host, its
            // ScanDetails supply the current holes and warnings, and the OpenVAS builders are not
            // consulted.
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                int securityHoles = vulnData.ScanDetails.securityHoles;
                // The old values default to 0, so a missing oldVulnData still yields both rows,
                // with 0 in Previous.
                int oldSecurityHoles = 0;
                int oldSecurityWarnings = 0;
                if (oldVulnData != null)
                {
                    oldSecurityHoles = oldVulnData.ScanDetails.securityHoles;
                    oldSecurityWarnings = oldVulnData.ScanDetails.securityWarnings;
                }
                // In this branch the Previous value is 0 whenever oldVulnData is null, even if a
                // previousOpenVasBuilder was passed.
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S183", "External Network Security Holes"), oldSecurityHoles + "", securityHoles + "");
                int securityWarnings = vulnData.ScanDetails.securityWarnings;
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(category, "S184", "External Network Security Warnings"), oldSecurityWarnings + "", securityWarnings + "");
            } else
            {
                // Fallback path: all four counts start at 0 and are replaced only by a builder
                // that is non-null and reports scans. Either side can therefore be filled
                // independently of the other.
                int securityHoles = 0;
                int securityWarnings = 0;
                int oldSecurityHoles = 0;
                int oldSecurityWarnings = 0;
                if (openVasBuilder != null && openVasBuilder.HasScans())
                {
                    // The high-risk total fills the same row slot that security holes use in the
                    // other branch, and the medium-risk total fills the warnings slot.
                    securityHoles = openVasBuilder.GetTotalHighCount();
                    securityWarnings = openVasBuilder.GetTotalMediumCount();                    
                }

                if (previousOpenVasBuilder != null && previousOpenVasBuilder.HasScans())
                {
                    oldSecurityHoles = previousOpenVasBuilder.GetTotalHighCount();
                    oldSecurityWarnings = previousOpenVasBuilder.GetTotalMediumCount();
                }

                // These labels come from the "Full Detail Report" category and name risk levels,
                // so the two branches produce rows with different wording.
                string lang = "Full Detail Report";
                // Previous comes from previousOpenVasBuilder and Current from openVasBuilder.
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(lang, "S269", "External Network Security (High Risk)"), oldSecurityHoles + "", securityHoles + "");
                AddAssessmentSummaryRow(miscTable, IL8NHelper._getstring(lang, "S270", "External Network Security (Medium Risk)"), oldSecurityWarnings + "", securityWarnings + "");
            }

            OfficeWordAPIUtil.TableTextSize(miscTable);
            // No empty paragraph follows this last table, unlike the earlier sections.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, miscTable);
            // Reached only if no call above threw.
            Profiler.Trace("End");
        }  
    }
}
