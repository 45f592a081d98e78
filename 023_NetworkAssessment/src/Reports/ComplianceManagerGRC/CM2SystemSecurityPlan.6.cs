/*
 * Appends nine two-column summary tables to a Word document, in this order: domain, users, local
 * accounts, security groups, Active Directory computers, non-A/D computers, each of those two
 * computer groups by OS, and a miscellaneous list. Most counts come from one SummaryInformation
 * object taken from AssessmentData; the two per-OS tables query the data separately. Every table
 * is built the same way: create the table, add a header row, add label/value rows with
 * indentation, set the text size, then insert it through docBodyAddTableMultiOrSingle with the
 * shared PageChunkManager and follow it with an empty paragraph. The isHipaa flag decides whether
 * each "Last Login Older Than 30 Days" row is plain or coloured red. Seven of the tables are
 * inserted only when AtLeastOneAboveZero accepts the counts they display.
 */
#nullable disable
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        /// <summary>
        /// Writes the tables straight into doc and returns nothing. doc is passed by ref because
        /// each insert goes through docBodyAddTableMultiOrSingle, which also takes it by ref. Any
        /// document reference that call assigns therefore flows back through this method to the
        /// caller's variable, and the later AddEmptyParagraph calls act on the current reference.
        /// isHipaa changes only the six "older than 30 days" rows. pcm is handed unchanged to every
        /// table insert.
        /// </summary>
        public static void AddAssessmentSummaryTablesCmmcPre20937(ref WordDocument doc, AssessmentData data, OpenVasBuilder openVasBuilder, bool isHipaa, PageChunkManager pcm)
        {
            // Fetched once at the start. The Domain, Users, Local Accounts, Security Groups, both
            // computer-type tables and Miscellaneous all read from this one object.
            SummaryInformation info = data.GetSummaryInformation();

            // This single two-entry array is shared by every table in the method: one entry for
            // the label column and one for the value column. Every row built below holds exactly
            // two paragraphs, one per entry.
            int[] widths = { 50, 50 };
            // Each table is built completely in memory before any insert. Building a table does
            // not place it in the document, so a table whose count check fails is simply never
            // inserted, and nothing needs to be undone.
            Table summaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Each header row has the section title in the left cell and an empty right cell, so
            // headers carry no value. Every label is looked up with a section name, a key and an
            // English text. The same key is reused wherever the same label appears in several
            // tables, for example the login-age rows.
            Paragraph[] headerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S7", "Domain"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, widths, "", summaryTable);

            Paragraph[] domainControllerRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.domainControllers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            // Indentation is applied to the label cell only, and the value stays right-aligned.
            // Level 1 marks a top-level count under the header. Level 2 is used only for the
            // login-age rows beneath a count.
            OfficeWordAPIUtil.ParagraphIndentation(domainControllerRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(domainControllerRow, widths, summaryTable);

            Paragraph[] organizationalUnitsRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S252", "Number of Organizational Units"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.organizationalUnits.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(organizationalUnitsRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(organizationalUnitsRow, widths, summaryTable);
         
            // The text size is set after the last row is added and before the table is inserted.
            // Every table below follows this same order.
            OfficeWordAPIUtil.TableTextSize(summaryTable);
            // The Domain table and its trailing empty paragraph are added only if
            // AtLeastOneAboveZero accepts the two counts shown in the rows. Otherwise the Users
            // table follows with nothing in between. The list must name the same fields the rows
            // display, or the gate and the visible content drift apart.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { info.domainControllers, info.organizationalUnits })) {
                // The trailing argument is 1 for every insert in this method. The empty paragraph
                // sits inside the gate, so a skipped table leaves no stray blank line.
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, summaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }


            // The Users table has a header plus six rows in two groups: a "# Enabled" count and
            // its two login-age rows, then a "# Disabled" count and its two login-age rows.
            Table usersSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] usersHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S17", "Users"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(usersHeaderRow, widths, "", usersSummaryTable);

            // The "# " prefix is joined outside the string lookup, so it is not part of the
            // translated text and appears the same in every language.
            Paragraph[] usersEnabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S253", "Enabled"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.usersEnabled.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(usersEnabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(usersEnabledRow, widths, usersSummaryTable);

            Paragraph[] usersEnabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.usersEnabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(usersEnabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(usersEnabledLoginWithinLast30DaysRow, widths, usersSummaryTable);

            // The array is declared empty so both isHipaa branches fill the same two slots. The
            // label cell is identical in both branches; only the value cell and the row colouring
            // differ.
            Paragraph[] usersEnabledLoginOlderThan30DaysRow = new Paragraph[2];
            // With isHipaa true the row is added plain, like its neighbours. Otherwise the value
            // paragraph is created with the extra "red" argument, and the row is coloured red as
            // well.
            if (isHipaa)
            {
                usersEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(usersEnabledLoginOlderThan30DaysRow[0], 2);
                usersEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.usersEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(usersEnabledLoginOlderThan30DaysRow, widths, usersSummaryTable);
            } else
            {
                usersEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(usersEnabledLoginOlderThan30DaysRow[0], 2);
                usersEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.usersEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false, "red");
                // CreateRowReportModernization returns the row it just added, and that row is
                // passed straight to SetRowCellColor. The row is added only once, and cell index
                // 1, the value column, is set to "red".
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(usersEnabledLoginOlderThan30DaysRow, widths, usersSummaryTable), 1, "red");
            }

            Paragraph[] usersDisabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S256", "Disabled"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.usersDisabled.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(usersDisabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(usersDisabledRow, widths, usersSummaryTable);

            Paragraph[] usersDisabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.usersDisabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(usersDisabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(usersDisabledLoginWithinLast30DaysRow, widths, usersSummaryTable);

            // The isHipaa switch works as for the enabled row above, but the red value is built
            // differently here. An empty right-aligned paragraph receives a separately created run
            // that carries the "red" colour. The other red rows in this method are built the same
            // way, except the enabled users and enabled local accounts rows, which pass "red" to
            // CreateParagraph instead.
            Paragraph[] usersDisabledLoginOlderThan30DaysRow = new Paragraph[2];
            if (isHipaa)
            {
                usersDisabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(usersDisabledLoginOlderThan30DaysRow[0], 2);
                usersDisabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.usersDisabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(usersDisabledLoginOlderThan30DaysRow, widths, usersSummaryTable);
            } else
            {
                usersDisabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(usersDisabledLoginOlderThan30DaysRow[0], 2);
                // The run holds the count text. The paragraph it is added to was created with
                // empty text, so the count appears only through this run.
                Run oldLoginUsers = OfficeWordAPIUtil.CreateRunColor(info.usersDisabledLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph oldLoginUsersPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                oldLoginUsersPara.Add(oldLoginUsers);
                usersDisabledLoginOlderThan30DaysRow[1] = oldLoginUsersPara;
                // As in the enabled branch, the returned row is coloured at cell index 1
                // immediately after it is added.
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(usersDisabledLoginOlderThan30DaysRow, widths, usersSummaryTable), 1, "red");
            }
            
            OfficeWordAPIUtil.TableTextSize(usersSummaryTable);
            // All six user counts go into the check. The table is inserted or dropped as a whole,
            // and single rows are never removed. A table that passes shows every row, including
            // rows whose count is 0.
            if(AssessmentData.AtLeastOneAboveZero(new List<int> { info.usersEnabled, info.usersEnabledLoginWithinLast30Days, info.usersEnabledLoginOlderThanLast30Days, info.usersDisabled, info.usersDisabledLoginWithinLast30Days, info.usersDisabledLoginOlderThanLast30Days})) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, usersSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The Local Accounts table repeats the Users layout row for row but reads the
            // localAccounts fields. Its header label comes from a different string section than
            // the other headers in this method.
            Table localUsersSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] localUsersHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(localUsersHeaderRow, widths, "", localUsersSummaryTable);

            // The two "# " count rows reuse the same keys as the Users table, so both tables carry
            // identical labels.
            Paragraph[] localUsersEnabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S253", "Enabled"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.localAccountsEnabled.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(localUsersEnabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(localUsersEnabledRow, widths, localUsersSummaryTable);

            Paragraph[] localUsersEnabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.localAccountsEnabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(localUsersEnabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(localUsersEnabledLoginWithinLast30DaysRow, widths, localUsersSummaryTable);

            // Same HIPAA switch as the enabled users row: with isHipaa false, the colour is passed
            // directly to CreateParagraph.
            Paragraph[] localUsersEnabledLoginOlderThan30DaysRow = new Paragraph[2];
            if (isHipaa)
            {
                localUsersEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localUsersEnabledLoginOlderThan30DaysRow[0], 2);
                localUsersEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.localAccountsEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(localUsersEnabledLoginOlderThan30DaysRow, widths, localUsersSummaryTable);
            } else
            {
                localUsersEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localUsersEnabledLoginOlderThan30DaysRow[0], 2);
                localUsersEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.localAccountsEnabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false, "red");
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(localUsersEnabledLoginOlderThan30DaysRow, widths, localUsersSummaryTable), 1, "red");
            }
            

            Paragraph[] localUsersDisabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S256", "Disabled"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.localAccountsDisabled.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(localUsersDisabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(localUsersDisabledRow, widths, localUsersSummaryTable);


            Paragraph[] localUsersDisabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.localAccountsDisabledLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(localUsersDisabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(localUsersDisabledLoginWithinLast30DaysRow, widths, localUsersSummaryTable);

            // With isHipaa false, the disabled local accounts row uses the run-based red value,
            // like the disabled users row.
            Paragraph[] localUsersDisabledLoginOlderThan30DaysRow = new Paragraph[2];
            if (isHipaa)
            {
                localUsersDisabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localUsersDisabledLoginOlderThan30DaysRow[0], 2);
                localUsersDisabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.localAccountsDisabledLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(localUsersDisabledLoginOlderThan30DaysRow, widths, localUsersSummaryTable);
            } else
            {
                localUsersDisabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(localUsersDisabledLoginOlderThan30DaysRow[0], 2);
                Run oldLoginUsers = OfficeWordAPIUtil.CreateRunColor(info.localAccountsDisabledLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph oldLoginUsersPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                oldLoginUsersPara.Add(oldLoginUsers);
                localUsersDisabledLoginOlderThan30DaysRow[1] = oldLoginUsersPara;
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(localUsersDisabledLoginOlderThan30DaysRow, widths, localUsersSummaryTable), 1, "red");
            }
           
            OfficeWordAPIUtil.TableTextSize(localUsersSummaryTable);
            // The check covers all six local account counts, in the same order as the rows, so the
            // table is inserted or skipped as one unit.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { info.localAccountsEnabled, info.localAccountsEnabledLoginWithinLast30Days, info.localAccountsEnabledLoginOlderThanLast30Days, info.localAccountsDisabled, info.localAccountsDisabledLoginWithinLast30Days, info.localAccountsDisabledLoginOlderThanLast30Days })) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, localUsersSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The Security Groups table has two level-1 rows: "Groups with Users"
            // (groupsWithUsers) and "# Total Groups" (groupsTotal). The row variables carry
            // Enabled and Login names but hold these group counts.
            Table softwareGroupsSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] softwareGroupsHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S248", "Security Groups"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(softwareGroupsHeaderRow, widths, "", softwareGroupsSummaryTable);

            Paragraph[] softwareGroupsEnabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S258", "Groups with Users"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.groupsWithUsers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(softwareGroupsEnabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(softwareGroupsEnabledRow, widths, softwareGroupsSummaryTable);

            Paragraph[] softwareGroupsEnabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S259", "Total Groups"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.groupsTotal.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(softwareGroupsEnabledLoginWithinLast30DaysRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(softwareGroupsEnabledLoginWithinLast30DaysRow, widths, softwareGroupsSummaryTable);

            OfficeWordAPIUtil.TableTextSize(softwareGroupsSummaryTable);
            // This table has no count check. It is always inserted with its empty paragraph, even
            // when both group counts are zero.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, softwareGroupsSummaryTable, 1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The Active Directory Computers table shows computersTotal at level 1, then the two
            // login-age rows at level 2. It has no enabled/disabled split, so it has three data
            // rows instead of six.
            Table computersByTypeSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] computersByTypeHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(computersByTypeHeaderRow, widths, "", computersByTypeSummaryTable);

            Paragraph[] computersByTypeEnabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S260", "Total Computers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.computersTotal.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(computersByTypeEnabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(computersByTypeEnabledRow, widths, computersByTypeSummaryTable);

            Paragraph[] computersByTypeEnabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.computersLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(computersByTypeEnabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(computersByTypeEnabledLoginWithinLast30DaysRow, widths, computersByTypeSummaryTable);

            // With isHipaa false, the red value is built from a separate run, as for the disabled
            // account rows.
            Paragraph[] computersByTypeEnabledLoginOlderThan30DaysRow = new Paragraph[2];
            if (isHipaa)
            {
                computersByTypeEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(computersByTypeEnabledLoginOlderThan30DaysRow[0], 2);
                computersByTypeEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.computersLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(computersByTypeEnabledLoginOlderThan30DaysRow, widths, computersByTypeSummaryTable);
            } else
            {
                computersByTypeEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(computersByTypeEnabledLoginOlderThan30DaysRow[0], 2);
                Run oldLoginUsers = OfficeWordAPIUtil.CreateRunColor(info.computersLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph oldLoginUsersPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                oldLoginUsersPara.Add(oldLoginUsers);
                computersByTypeEnabledLoginOlderThan30DaysRow[1] = oldLoginUsersPara;
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(computersByTypeEnabledLoginOlderThan30DaysRow, widths, computersByTypeSummaryTable), 1, "red");
            }
            
            OfficeWordAPIUtil.TableTextSize(computersByTypeSummaryTable);
            // The table is inserted only if AtLeastOneAboveZero accepts the total and its two
            // login-age counts.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { info.computersTotal, info.computersLoginWithinLast30Days, info.computersLoginOlderThanLast30Days })) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, computersByTypeSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            
            // The Non-A/D Computers table mirrors the Active Directory Computers table row for row
            // but reads the nonAdComputers fields.
            Table nonADComputersByTypeSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] nonADComputersByTypeHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S495", "Non-A/D Computers"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(nonADComputersByTypeHeaderRow, widths, "", nonADComputersByTypeSummaryTable);

            Paragraph[] nonADComputersByTypeEnabledRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S260", "Total Computers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.nonAdComputersTotal.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(nonADComputersByTypeEnabledRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(nonADComputersByTypeEnabledRow, widths, nonADComputersByTypeSummaryTable);

            Paragraph[] nonADComputersByTypeEnabledLoginWithinLast30DaysRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S254", "Last Login Within 30 Days"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.nonAdComputersLoginWithinLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(nonADComputersByTypeEnabledLoginWithinLast30DaysRow[0], 2);
            ReportModernUtil.CreateRowReportModernization(nonADComputersByTypeEnabledLoginWithinLast30DaysRow, widths, nonADComputersByTypeSummaryTable);

            // Same switch as the AD computers row: plain when isHipaa is true, and a red run plus
            // red cell index 1 otherwise.
            Paragraph[] nonADComputersByTypeEnabledLoginOlderThan30DaysRow = new Paragraph[2];
            if (isHipaa)
            {
                nonADComputersByTypeEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(nonADComputersByTypeEnabledLoginOlderThan30DaysRow[0], 2);
                nonADComputersByTypeEnabledLoginOlderThan30DaysRow[1] = OfficeWordAPIUtil.CreateParagraph(info.nonAdComputersLoginOlderThanLast30Days.ToString(), HorizontalAlignmentType.Right, false, false, false);
                ReportModernUtil.CreateRowReportModernization(nonADComputersByTypeEnabledLoginOlderThan30DaysRow, widths, nonADComputersByTypeSummaryTable);
            }
            else
            {
                nonADComputersByTypeEnabledLoginOlderThan30DaysRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S255", "Last Login Older Than 30 Days"), HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.ParagraphIndentation(nonADComputersByTypeEnabledLoginOlderThan30DaysRow[0], 2);
                Run oldLoginUsers = OfficeWordAPIUtil.CreateRunColor(info.nonAdComputersLoginOlderThanLast30Days.ToString(), false, false, false, "red");
                Paragraph oldLoginUsersPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false);
                oldLoginUsersPara.Add(oldLoginUsers);
                nonADComputersByTypeEnabledLoginOlderThan30DaysRow[1] = oldLoginUsersPara;
                OfficeWordAPIUtil.SetRowCellColor(ReportModernUtil.CreateRowReportModernization(nonADComputersByTypeEnabledLoginOlderThan30DaysRow, widths, nonADComputersByTypeSummaryTable), 1, "red");
            }
           
            OfficeWordAPIUtil.TableTextSize(nonADComputersByTypeSummaryTable);
            // The check covers the three non-A/D computer counts shown in the table.
            if (AssessmentData.AtLeastOneAboveZero(new List<int> { info.nonAdComputersTotal, info.nonAdComputersLoginWithinLast30Days, info.nonAdComputersLoginOlderThanLast30Days })) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, nonADComputersByTypeSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // In the per-OS tables the rows come from a dictionary rather than from fixed fields,
            // so the number of rows depends on the data: one row per distinct key, below the
            // header.
            Table computersByOSSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] computersByOSHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S496", "Active Directory Computers by OS"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(computersByOSHeaderRow, widths, "", computersByOSSummaryTable);

            // Argument 2 is passed here and 1 for the non-A/D table below; the two calls differ
            // only in this argument. A SortedDictionary returns its keys in sorted order under the
            // default string comparer, so the rows come out ordered by OS name.
            SortedDictionary<string, int> adCountByOsList = data.GetOsAndCountFromActiveComputers(2);
            foreach (var kv in adCountByOsList)
            {
                string osString = kv.Key;
                // A blank or whitespace-only OS name is shown as "Other". SortedDictionary keys
                // cannot be null, so Trim is always safe to call here. Keys are never merged. For
                // example, {"": 4, "Windows 10": 7} gives "Other" 4 first, because the empty key
                // sorts first, and then "Windows 10" 7. Two different blank keys would give two
                // "Other" rows.
                if (osString.Trim().Length == 0)
                {
                    osString = IL8NHelper._getstring("Full Detail Report", "S261", "Other");
                }
                Paragraph[] computersByOSEnabledRow = new Paragraph[]{
                    OfficeWordAPIUtil.CreateParagraph(osString, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(kv.Value.ToString(), HorizontalAlignmentType.Right, false, false, false)
                };
                // All OS rows sit at level 1. The per-OS tables have no breakdown level and no
                // isHipaa colouring.
                OfficeWordAPIUtil.ParagraphIndentation(computersByOSEnabledRow[0], 1);
                ReportModernUtil.CreateRowReportModernization(computersByOSEnabledRow, widths, computersByOSSummaryTable);
            }

            OfficeWordAPIUtil.TableTextSize(computersByOSSummaryTable);
            // The check uses the dictionary's values, so the table is inserted or dropped based on
            // the per-OS counts rather than on info.
            if (AssessmentData.AtLeastOneAboveZero(adCountByOsList.Values.ToList())) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, computersByOSSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table nonADComputersByOSSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] nonADComputersByOSHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S497", "Non-A/D Computers by OS"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(nonADComputersByOSHeaderRow, widths, "", nonADComputersByOSSummaryTable);


            // Same query as above, with argument 1. Its keys and counts feed the non-A/D per-OS
            // table independently of the non-A/D totals in info.
            SortedDictionary<string, int> nonADCountByOsList = data.GetOsAndCountFromActiveComputers(1);
            foreach (var kv in nonADCountByOsList)
            {
                string osString = kv.Key;
                // The same blank-name rule applies: whitespace-only keys are labelled "Other", and
                // each one keeps its own row and count.
                if (osString.Trim().Length == 0)
                {
                    osString = IL8NHelper._getstring("Full Detail Report", "S261", "Other");
                }
                Paragraph[] nonADComputersByOSEnabledRow = new Paragraph[]{
                    OfficeWordAPIUtil.CreateParagraph(osString, HorizontalAlignmentType.Left, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph(kv.Value.ToString(), HorizontalAlignmentType.Right, false, false, false)
                };
                OfficeWordAPIUtil.ParagraphIndentation(nonADComputersByOSEnabledRow[0], 1);
                ReportModernUtil.CreateRowReportModernization(nonADComputersByOSEnabledRow, widths, nonADComputersByOSSummaryTable);
            }
            OfficeWordAPIUtil.TableTextSize(nonADComputersByOSSummaryTable);
            // As with the AD per-OS table, the table and its empty paragraph are inserted only if
            // AtLeastOneAboveZero accepts this dictionary's values.
            if (AssessmentData.AtLeastOneAboveZero(nonADCountByOsList.Values.ToList())) {
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, nonADComputersByOSSummaryTable, 1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The Miscellaneous table lists eight level-1 counts from info, from non-A/D systems
            // through installed applications. It has no breakdown rows and no isHipaa colouring,
            // giving a header plus eight data rows.
            Table miscSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] miscSummaryHeaderRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S250", "Miscellaneous"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(miscSummaryHeaderRow, widths, "", miscSummaryTable);

            // nonAdSystems is a separate field from nonAdComputersTotal. The two are read
            // independently, and nothing here links or compares them.
            Paragraph[] miscNonADSystemsRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S262", "Non-A/D Systems"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.nonAdSystems.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(miscNonADSystemsRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(miscNonADSystemsRow, widths, miscSummaryTable);

            Paragraph[] miscMxRecordsRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S263", "MX Records"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.mxRecords.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(miscMxRecordsRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(miscMxRecordsRow, widths, miscSummaryTable);

            // The labels for these server, printer, share and application rows come from keys in
            // the same string section as the other labels. Only their order here decides where
            // they appear.
            Paragraph[] mssqlServersRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.msSqlServers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(mssqlServersRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(mssqlServersRow, widths, miscSummaryTable);

            Paragraph[] webServersRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.webServers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(webServersRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(webServersRow, widths, miscSummaryTable);

            Paragraph[] printersRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.printers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(printersRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(printersRow, widths, miscSummaryTable);

            Paragraph[] exchangeServersRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.exchangeServers.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(exchangeServersRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(exchangeServersRow, widths, miscSummaryTable);

            Paragraph[] networkSharesRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.networkShares.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(networkSharesRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(networkSharesRow, widths, miscSummaryTable);

            Paragraph[] installedApplicationsRow = new Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S105", "Installed Applications"), HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(info.installedApps.ToString(), HorizontalAlignmentType.Right, false, false, false)
            };
            OfficeWordAPIUtil.ParagraphIndentation(installedApplicationsRow[0], 1);
            ReportModernUtil.CreateRowReportModernization(installedApplicationsRow, widths, miscSummaryTable);

            // Text size is set once all eight rows exist, following the same build order as every
            // earlier table.
            OfficeWordAPIUtil.TableTextSize(miscSummaryTable);
            // This table is inserted without a count check, like the Security Groups table, so it
            // is always the last content this method adds. The final empty paragraph separates it
            // from whatever the caller appends next.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, miscSummaryTable, 1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
    }
}
