/*
 * Writes two evidence sections of a PCI report into a Word document. The first takes the domain
 * users returned by GetDomainUserDictionary and reads each user's logon events. For each user it
 * builds one table with success and failure counts per computer over three periods, with local and
 * remote interactive logons in separate blocks. The second takes the first user ID worksheet
 * survey and, for each of its categories, counts third-party accounts by survey response and
 * enabled state into a three-row summary table. Both methods report through ref flags that change
 * only on the paths where the code assigns them, so callers must set them before the call.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Security.AccessControl;
using System;
using System.Linq;
using System.Windows.Forms;
using static NetworkAssessment.Survey.Builders.PCI.PciConstants;
using System.Data.Common;
using NetworkDetectiveHelper;
using Independentsoft.Office.Word;
using Independentsoft.Office;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        /// <summary>
        /// Writes the former-user logon section and updates the caller's flags. When the dictionary
        /// has no domains, nothing is written and both flags keep their incoming values. Otherwise
        /// a red heading and a red explanation are always written. They are followed by a table for
        /// each user that has at least one non-zero row, or by a single no-issues line when no user
        /// produced a table.
        /// </summary>
        private static void AddInteractiveLoginByFormerUsersSection(Independentsoft.Office.Word.WordDocument doc, AssessmentData ad, List<Topic> userIdentificationTopics, ref bool hasIssues, ref bool areMitigated)
        {
            // Every localized string in this section is looked up under this group name, with a
            // key such as S15 and the English text used as the fallback.
            string lang = "Section8_1_2";
            // Keyed by integer domain ID; each value is a list of topics whose first tag holds a
            // numeric user ID, as read further down.
            var fullDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);
            Color headerColor = System.Drawing.Color.FromArgb(79, 129, 189);
            Color subHeaderColor = System.Drawing.Color.FromArgb(184, 204, 228);
            Color subHeader2Color = System.Drawing.Color.FromArgb(219, 229, 241);

            // An empty dictionary skips the whole section, heading included, and leaves hasIssues
            // and areMitigated exactly as passed in.
            if (fullDictionary.Count > 0)
            {
                Independentsoft.Office.Word.Paragraph issuesParagraph = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run issuesRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(lang, "S15", "Interactive Login by Former Employee and Former Third Parties"), true, true, true, "red");
                issuesParagraph.Add(issuesRun);
                doc.Body.Add(issuesParagraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Independentsoft.Office.Word.Paragraph issuesExplanationParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(lang, "S16", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. Below represents the Local Interactive Logon and Remote Interactive Logon of former Employees and Third Parties."), HorizontalAlignmentType.Left, true, true, false, "red");
                doc.Body.Add(issuesExplanationParagraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Becomes true once any user table is written to the body. It decides whether the
                // no-issues line appears and what the two ref flags end up as.
                bool somethingAdded = false;
                foreach (int domainId in fullDictionary.Keys)
                {
                    // The domain name is resolved once per domain and only used in the bold
                    // heading line written above each user's table.
                    string domainName = ad.GetDomainName(domainId.ToString());
                    var userList = fullDictionary[domainId];
                    if (userList.Count > 0)
                    {
                        foreach (Topic topic in userList)
                        {
                            // Topics with no tags are passed over without writing anything, not
                            // even the spacer paragraph written after each processed user.
                            if (topic.Tags.Count > 0)
                            {
                                // The first tag is the user ID; a tag that is not a whole number
                                // makes Convert.ToInt32 throw, which ends the whole section.
                                int userId = Convert.ToInt32(topic.Tags[0]);
                                User user = ad.GetUserById(userId);
                                // An ID with no matching user is skipped before any table is
                                // built, so that user gets no spacer paragraph either.
                                if (user == null)
                                {
                                    continue;
                                }
                                // dictionary structure is computerId, <interactive, remote>, list
                                var interactiveLoginsByComputerId = ad.GetLogonEventsForUser(userId);
                                // Set only when a data row is appended. A user whose computers all
                                // sum to zero gets no heading line and no table.
                                bool shouldAddTable = false;
                                // Seven widths summing to 100: the computer column at 40 and six
                                // count columns at 10 each. They match the seven cells per row and
                                // the GridSpan of 7 on the title rows.
                                int[] columnWidths = { 40, 10, 10, 10, 10, 10, 10 };
                                Independentsoft.Office.Word.Tables.Table interactiveLoginsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                                // The four white single-line borders are shared by several header
                                // cells below, where they draw lines between the three period
                                // groups.
                                Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor,
                                };

                                Independentsoft.Office.Word.LeftBorder leftBorder = new Independentsoft.Office.Word.LeftBorder
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor,
                                };

                                Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor,
                                };

                                Independentsoft.Office.Word.TopBorder topBorder = new Independentsoft.Office.Word.TopBorder
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor,
                                };
                                // The first row of the table is one cell spanning all seven grid
                                // columns and titles the local logon block.
                                Independentsoft.Office.Word.Tables.Cell titleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S17", "Interactive Logon (logon at keyboard and screen of system)"), HorizontalAlignmentType.Left, false, true, false, 50, "");
                                titleCell.GridSpan = 7;
                                Independentsoft.Office.Word.Tables.Row titleRow = new Independentsoft.Office.Word.Tables.Row();
                                titleRow.Add(titleCell);
                                // The title row is added as an ordinary row with style argument 0;
                                // the two header rows come after it.
                                ReportModernUtil.AddRowToTableReportModernization(interactiveLoginsTable, titleRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                                // The first header row names the three periods. The second row,
                                // built further down, splits each period into Success and Failure.
                                Independentsoft.Office.Word.Tables.Cell computerColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S18", "Computer"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
                                OfficeWordAPIUtil.CellAlignment(computerColumn, "center");

                                Independentsoft.Office.Word.Tables.Cell past24HoursColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S19", "Past 24 hours"), HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "center");

                                // The empty cells at positions 2, 4 and 6 are merged into the cell
                                // to their left below, so each period label covers two count
                                // columns.
                                Independentsoft.Office.Word.Tables.Cell past24successColumn = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");

                                Independentsoft.Office.Word.Tables.Cell past7dayColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S20", "Past 7 days"), HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "center");

                                Independentsoft.Office.Word.Tables.Cell past7dayfailureColumn = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidths[4], "center");

                                Independentsoft.Office.Word.Tables.Cell past30dayColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S21", "Past 30 days"), HorizontalAlignmentType.Center, true, false, false, columnWidths[5], "center");

                                Independentsoft.Office.Word.Tables.Cell past30dayfailureColumn = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidths[6], "center");

                                // Starts a vertical merge that computerColumn2 continues in the
                                // second header row, so Computer spans both header rows.
                                computerColumn.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);


                                Independentsoft.Office.Word.Tables.Row subHeader1Row = new Independentsoft.Office.Word.Tables.Row();
                                subHeader1Row.Add(computerColumn);
                                subHeader1Row.Add(past24HoursColumn);
                                subHeader1Row.Add(past24successColumn);
                                subHeader1Row.Add(past7dayColumn);
                                subHeader1Row.Add(past7dayfailureColumn);
                                subHeader1Row.Add(past30dayColumn);
                                subHeader1Row.Add(past30dayfailureColumn);
                                ReportModernUtil.AddHeaderRowToTableReportModernization(interactiveLoginsTable, subHeader1Row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                                // Position of each cell within the first header row, used to pick
                                // its horizontal merge type.
                                int index = 0;

                                foreach (Independentsoft.Office.Word.Tables.Cell column in subHeader1Row.Content)
                                {
                                    // Positions 0, 1, 3 and 5 start a merge and 2, 4 and 6
                                    // continue the one before. Computer stands alone at 0, Past 24
                                    // hours covers 1–2, Past 7 days covers 3–4 and Past 30 days
                                    // covers 5–6. Changing the order of cells added to
                                    // subHeader1Row shifts these spans.
                                    switch (index)
                                    {
                                        case 0:
                                        case 1:
                                        case 3:
                                        case 5:
                                            column.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Start };
                                            break;
                                        default:
                                            column.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                                            break;
                                    }
                                    index++;
                                }

                                // Empty first cell of the second header row. Its Continue merge
                                // below closes the vertical merge started on computerColumn.
                                Independentsoft.Office.Word.Tables.Cell computerColumn2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                                // Each Success and Failure label takes the width of the column it
                                // sits in, so the labels line up under the merged period cells
                                // above.
                                Independentsoft.Office.Word.Tables.Cell Past24SuccessColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S22", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                                Independentsoft.Office.Word.Tables.Cell Past24FailureColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S23", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                                Independentsoft.Office.Word.Tables.Cell Past7DaysSuccessColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S24", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
                                Independentsoft.Office.Word.Tables.Cell Past7DaysFailureColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S25", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);
                                Independentsoft.Office.Word.Tables.Cell Past30DaysSuccessColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S26", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
                                Independentsoft.Office.Word.Tables.Cell Past30DaysFailureColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S27", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);
                                computerColumn2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);


                                Independentsoft.Office.Word.Tables.Row subHeader2Row = new Independentsoft.Office.Word.Tables.Row();
                                subHeader2Row.Add(computerColumn2);
                                subHeader2Row.Add(Past24SuccessColumn);
                                subHeader2Row.Add(Past24FailureColumn);
                                subHeader2Row.Add(Past7DaysSuccessColumn);
                                subHeader2Row.Add(Past7DaysFailureColumn);
                                subHeader2Row.Add(Past30DaysSuccessColumn);
                                subHeader2Row.Add(Past30DaysFailureColumn);
                                ReportModernUtil.AddHeaderRowToTableReportModernization(interactiveLoginsTable, subHeader2Row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                                // The period labels get a bottom border and borders on their inner
                                // sides. The second-row labels get a top border and borders facing
                                // the neighbouring group, outlining each pair in white.
                                past24HoursColumn.BottomBorder = bottomBorder;
                                past24HoursColumn.RightBorder = rightBorder;
                                past7dayColumn.BottomBorder = bottomBorder;
                                past7dayColumn.RightBorder = rightBorder;
                                past7dayColumn.LeftBorder = leftBorder;
                                past30dayColumn.BottomBorder = bottomBorder;
                                past30dayColumn.LeftBorder = leftBorder;
                                Past24SuccessColumn.TopBorder = topBorder;
                                Past24FailureColumn.TopBorder = topBorder;
                                Past24FailureColumn.RightBorder = rightBorder;
                                Past7DaysSuccessColumn.TopBorder = topBorder;
                                Past7DaysSuccessColumn.LeftBorder = leftBorder;
                                Past7DaysFailureColumn.TopBorder = topBorder;
                                Past7DaysFailureColumn.RightBorder = rightBorder;
                                Past30DaysSuccessColumn.TopBorder = topBorder;
                                Past30DaysSuccessColumn.LeftBorder = leftBorder;
                                Past30DaysFailureColumn.TopBorder = topBorder;

                                // interactive logon vs remote interactive
                                Dictionary<string, List<Independentsoft.Office.Word.Tables.Row>> loginsByType = new Dictionary<string, List<Independentsoft.Office.Word.Tables.Row>>();
                                // These two strings are both the keys of loginsByType and the keys
                                // used to read each computer's events, so they must match what
                                // GetLogonEventsForUser groups by.
                                var interactiveDictionary = new List<string> { "INTERACTIVE", "REMOTE" };
                                loginsByType.Add(interactiveDictionary[0], new List<Independentsoft.Office.Word.Tables.Row>());
                                loginsByType.Add(interactiveDictionary[1], new List<Independentsoft.Office.Word.Tables.Row>());

                                // GetComputerDetails supplies the computer whose Name fills the
                                // first cell of each row built for that computer.
                                foreach (int computerId in interactiveLoginsByComputerId.Keys)
                                {
                                    Computer computer = ad.GetComputerDetails(computerId);
                                    foreach (string loginType in interactiveDictionary)
                                    {
                                        // The six counters start at zero for each computer and
                                        // logon type. Each event's failed flag decides whether its
                                        // counts go into the failure set or the success set.
                                        int past24hourSuccess = 0;
                                        int past24hourFailure = 0;
                                        int past7dayFailure = 0;
                                        int past7daySuccess = 0;
                                        int past30dayFailure = 0;
                                        int past30daySuccess = 0;
                                        foreach (LogonEvent loginEvent in interactiveLoginsByComputerId[computerId][loginType])
                                        {
                                            if (loginEvent.failed)
                                            {
                                                past24hourFailure += loginEvent.Count;
                                                past7dayFailure += loginEvent.countLastWeek;
                                                past30dayFailure += loginEvent.countLastDay;
                                            }
                                            else
                                            {
                                                past24hourSuccess += loginEvent.Count;
                                                past7daySuccess += loginEvent.countLastWeek;
                                                past30daySuccess += loginEvent.countLastDay;
                                            }
                                        }
                                        // A computer and type whose six sums are all zero produce
                                        // no row. For example, if every remote event on a computer
                                        // has all counts at 0, that computer gets no remote row,
                                        // but it can still have an interactive row.
                                        if (past24hourFailure + past24hourSuccess + past7dayFailure + past7daySuccess + past30dayFailure + past30daySuccess == 0)
                                        {
                                            continue;
                                        }
                                        // GetInteractiveLoginRow receives the computer name and
                                        // then the totals in 30-day, 7-day and 24-hour order, with
                                        // success before failure for each.
                                        Independentsoft.Office.Word.Tables.Row interactiveLoginRow = GetInteractiveLoginRow(computer.Name, past30daySuccess, past30dayFailure, past7daySuccess, past7dayFailure, past24hourSuccess, past24hourFailure);
                                        {
                                            loginsByType[loginType].Add(interactiveLoginRow);
                                        }
                                    }
                                }
                                int subHeaderCount = 1;
                                if (loginsByType.ContainsKey("INTERACTIVE"))
                                {
                                    // Local rows are appended after the two header rows with style
                                    // argument 1. Any appended row marks the table for output.
                                    foreach (Independentsoft.Office.Word.Tables.Row interactiveLoginRow in loginsByType["INTERACTIVE"])
                                    {
                                        ReportModernUtil.AddRowToTableReportModernization(interactiveLoginsTable, interactiveLoginRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                                        shouldAddTable = true;
                                        subHeaderCount++;
                                    }
                                }

                                // The remote title row is added whether or not there are remote
                                // rows, so a table with only local rows still ends with this
                                // title.
                                Independentsoft.Office.Word.Tables.Cell remoteAssistanceTitleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S28", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), HorizontalAlignmentType.Left, false, true, false, 50, "");
                                remoteAssistanceTitleCell.GridSpan = 7;
                                Independentsoft.Office.Word.Tables.Row remoteAssistanceTitleRow = new Independentsoft.Office.Word.Tables.Row();
                                remoteAssistanceTitleRow.Add(remoteAssistanceTitleCell);
                                ReportModernUtil.AddRowToTableReportModernization(interactiveLoginsTable, remoteAssistanceTitleRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                                subHeaderCount = 1;
                                if (loginsByType.ContainsKey("REMOTE"))
                                {
                                    foreach (Independentsoft.Office.Word.Tables.Row remoteLoginRow in loginsByType["REMOTE"])
                                    {
                                        // Remote rows go in through the table's own Add call. As
                                        // with local rows, any remote row also marks the table for
                                        // output.
                                        interactiveLoginsTable.Add(remoteLoginRow);
                                        shouldAddTable = true;
                                        subHeaderCount++;
                                    }
                                }
                                if (shouldAddTable)
                                {                                  
                                    OfficeWordAPIUtil.AddParagraph(doc, domainName + "\\" + user.UserName + " (" + user.DisplayName + ")", HorizontalAlignmentType.Left, true);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    doc.Body.Add(interactiveLoginsTable);
                                    somethingAdded = true;
                                }
                                // This spacer is written for every tagged user that was found,
                                // whether or not a table was added for them.
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }
                        }
                    }
                }
                // Shown under the red heading when no user produced a table, for example when all
                // found users had only zero counts.
                if (!somethingAdded)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(lang, "S29", "No issues with terminated users detected."), HorizontalAlignmentType.Left, true, true);
                }
                // hasIssues is overwritten rather than combined, so a true passed in becomes false
                // when nothing was added. areMitigated can only drop from true to false: true with
                // a table added becomes false, and false stays false.
                hasIssues = somethingAdded;
                areMitigated = areMitigated && !somethingAdded;
            }
        }

        /// <summary>
        /// Writes a third-party account summary for each category of the first user ID worksheet
        /// survey. When any category has an enabled former third party, it sets hasIssues to true
        /// and areMitigated to false. Otherwise both flags keep their incoming values, and the
        /// method never sets hasIssues to false.
        /// </summary>
        private static void AddVendorSummarySection(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            string lang = "Section8_1_5";
            Survey.Model.Survey userIdWorksheet = null;
            // The loop stops after the first match, so only the first survey with this title is
            // used. With no match, nothing is written.
            foreach (Survey.Model.Survey innerSurvey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userIdWorksheet = innerSurvey;
                break;
            }
            if (userIdWorksheet != null)
            {
                // A worksheet with null categories writes nothing; there is no heading and no
                // message.
                if (userIdWorksheet.Categories != null)
                {
                    foreach (Category category in userIdWorksheet.Categories)
                    {
                        // Each category gets its own heading, table and explanation paragraphs,
                        // and its counters start again at zero.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, category.Name, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        int[] columnWidths = { 60, 20, 20 };
                        Independentsoft.Office.Word.Tables.Table vendorSummaryTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        // The header's first cell is empty above the row labels. The other two
                        // header cells title the enabled and disabled count columns.
                        Independentsoft.Office.Word.Tables.Cell titleCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                        Independentsoft.Office.Word.Tables.Cell cdeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S1", "# Enabled Users"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "center");
                        Independentsoft.Office.Word.Tables.Cell nonCdeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S2", "# Disabled Users"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");

                        Independentsoft.Office.Word.Tables.Row rowHeader = new Independentsoft.Office.Word.Tables.Row();
                        rowHeader.Add(titleCell);
                        rowHeader.Add(cdeCell);
                        rowHeader.Add(nonCdeCell);

                        ReportModernUtil.AddHeaderRowToTableReportModernization(vendorSummaryTable, rowHeader, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                        // Six counters: three response groups, each counted separately as enabled
                        // or disabled.
                        int enabledVendorCDEAccessCount = 0;
                        int enabledVendorCDENoAccessCount = 0;
                        int enabledFormerVendorCount = 0;
                        int disabledVendorCDEAccessCount = 0;
                        int disabledVendorCDENoAccessCount = 0;
                        int disabledFormerVendorCount = 0;
                        if (category.Topics != null)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                // Topics with fewer than two tags are skipped. The code reads the
                                // tags at indexes 1, 3 and 4, so index 1 holds the account state,
                                // 3 the user name and 4 the domain.
                                if (topic.Tags != null && topic.Tags.Count > 1)
                                {
                                    // ToUpper makes the check case-insensitive, so Enabled or
                                    // enabled both count as enabled; any other value counts as
                                    // disabled.
                                    bool isEnabled = topic.Tags[1].ToUpper() == "ENABLED";
                                    string userName = topic.Tags[3];
                                    string domain = topic.Tags[4];
                                    // Accounts that NdHelper treats as system users are left out
                                    // of every counter.
                                    if (NdHelper.IsSystemUser(userName, domain))
                                    {
                                        continue;
                                    }
                                    // Responses are compared exactly and with case. The Vendor and
                                    // Third Party wording of each group share one counter. A
                                    // response that matches none of the six strings is not counted
                                    // anywhere.
                                    if (topic.Response == "Vendor - CDE access" || topic.Response == "Third Party - CDE access")
                                    {
                                        if (isEnabled)
                                        {
                                            enabledVendorCDEAccessCount++;
                                        }
                                        else
                                        {
                                            disabledVendorCDEAccessCount++;
                                        }
                                    }
                                    else if (topic.Response == "Vendor - no CDE access" || topic.Response == "Third Party - no CDE access")
                                    {
                                        if (isEnabled)
                                        {
                                            enabledVendorCDENoAccessCount++;
                                        }
                                        else
                                        {
                                            disabledVendorCDENoAccessCount++;
                                        }
                                    }
                                    else if (topic.Response == "Former Vendor" || topic.Response == "Former Third Party")
                                    {
                                        if (isEnabled)
                                        {
                                            enabledFormerVendorCount++;
                                        }
                                        else
                                        {
                                            disabledFormerVendorCount++;
                                        }
                                    }
                                }
                            }
                        }
                        // Three data rows follow in fixed order: CDE access, no CDE access, then
                        // former. Each row shows the enabled count, then the disabled count, and
                        // rows with zero counts are still shown.
                        Independentsoft.Office.Word.Tables.Cell vendorCDEAccessTitleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S3", "Third Party - Cardholder Data Environment authorization"), HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Independentsoft.Office.Word.Tables.Cell vendorEnabledCDEAccessCell = OfficeWordAPIUtil.CreateCell(enabledVendorCDEAccessCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        Independentsoft.Office.Word.Tables.Cell vendorDisabledCDEAccessCell = OfficeWordAPIUtil.CreateCell(disabledVendorCDEAccessCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                        Independentsoft.Office.Word.Tables.Row row1 = new Independentsoft.Office.Word.Tables.Row();
                        row1.Add(vendorCDEAccessTitleCell);
                        row1.Add(vendorEnabledCDEAccessCell);
                        row1.Add(vendorDisabledCDEAccessCell);

                        ReportModernUtil.AddRowToTableReportModernization(vendorSummaryTable, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                        Independentsoft.Office.Word.Tables.Cell vendorCDENoAccessTitleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S4", "Third Party - No Cardholder Data Environment authorization"), HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Independentsoft.Office.Word.Tables.Cell vendorEnabledCDENoAccessCell = OfficeWordAPIUtil.CreateCell(enabledVendorCDENoAccessCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        Independentsoft.Office.Word.Tables.Cell vendorDisabledCDENoAccessCell = OfficeWordAPIUtil.CreateCell(disabledVendorCDENoAccessCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                        Independentsoft.Office.Word.Tables.Row row2 = new Independentsoft.Office.Word.Tables.Row();
                        row2.Add(vendorCDENoAccessTitleCell);
                        row2.Add(vendorEnabledCDENoAccessCell);
                        row2.Add(vendorDisabledCDENoAccessCell);

                        ReportModernUtil.AddRowToTableReportModernization(vendorSummaryTable, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                        Independentsoft.Office.Word.Tables.Cell formerVendorTitleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(lang, "S5", "Former Third Party"), HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Independentsoft.Office.Word.Tables.Cell formerVendorFoundEnabledCell = OfficeWordAPIUtil.CreateCell(enabledFormerVendorCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        Independentsoft.Office.Word.Tables.Cell formerVendorFoundDisabledCell = OfficeWordAPIUtil.CreateCell(disabledFormerVendorCount.ToString(), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                        Independentsoft.Office.Word.Tables.Row row3 = new Independentsoft.Office.Word.Tables.Row();
                        row3.Add(formerVendorTitleCell);
                        row3.Add(formerVendorFoundEnabledCell);
                        row3.Add(formerVendorFoundDisabledCell);

                        ReportModernUtil.AddRowToTableReportModernization(vendorSummaryTable, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                        // Only enabled former accounts flag an issue; disabled ones are counted
                        // but not flagged. For example, 2 enabled and 1 disabled former accounts
                        // give a row reading 2 and 1. The label and the 2 turn red and bold, and
                        // the flags are set.
                        if (enabledFormerVendorCount > 0)
                        {
                            OfficeWordAPIUtil.ColorCellText(formerVendorTitleCell, "red");
                            // Indexes 0 and 1 in row3 are the title cell and the enabled-count
                            // cell, the same two cells colored red.
                            OfficeWordAPIUtil.SetCellTextBoldness(row3, 0, true);
                            OfficeWordAPIUtil.ColorCellText(formerVendorFoundEnabledCell, "red");
                            OfficeWordAPIUtil.SetCellTextBoldness(row3, 1, true);
                            // These assignments only go one way. A later category with no enabled
                            // former accounts does not undo them, and neither does a caller's
                            // earlier value.
                            hasIssues = true;
                            areMitigated = false;
                        }

                        // The table is added to the body after its highlighting is applied. The
                        // same fixed explanation paragraphs follow it for every category.
                        doc.Body.Add(vendorSummaryTable);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(lang, "S6", "As part our regular review of system activity, we validate the list of current users and identify former third parties who may still have access.  This review involves looking at audit logs, access reports, and reviewing security incident tracking reports.  "), HorizontalAlignmentType.Left, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(lang, "S7", "Current Third Party with Enabled Account"), HorizontalAlignmentType.Left, true, true, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(lang, "S8", "Third-party user accounts with access rights to the Cardholder Data Environment and/or system components must be disabled when not in use.  Enabled third parties that are marked as not active appear in RED BOLD in the table below."), HorizontalAlignmentType.Left, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }
                }
            }
        }
    }
}
