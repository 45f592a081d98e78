/*
 * Builds two sections of a PCI evidence Word document: per-user tables of interactive and remote
 * logons by former employees and third parties, and per-category counts of third-party accounts
 * from the user identification worksheet survey. Both methods append paragraphs and tables to the
 * body of the passed WordDocument in call order. Each visible string goes through
 * IL8NHelper._getstring with the method's section name, a key and a default text. Both report
 * findings through the shared ref flags hasIssues and areMitigated, which the caller carries
 * across sections.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Annotations;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using Utility;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.SQLite.Data.AssessmentData;
namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Writes a table for each former user who has nonzero logon counts, grouped by domain, or
        /// a "no issues" line if no user qualifies. Outputs nothing, and leaves both ref flags
        /// unchanged, when GetDomainUserDictionary returns no domains.
        /// </summary>
        private static void AddInteractiveLoginByFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> userIdentificationTopics, ref bool hasIssues, ref bool areMitigated)
        {
            // Section name passed to every string lookup in this method; the S15 to S29 keys
            // belong to it.
            var section = "Section8_1_2";
            // limitToFormerUsers restricts the dictionary to former users. Keys are domain ids and
            // values are that domain's user topics.
            Dictionary<int, List<Topic>> domainUserTopics = GetDomainUserDictionary(ad, userIdentificationTopics, limitToFormerUsers: true);
            System.Drawing.Color darkUserTopicColor = System.Drawing.Color.FromArgb(0x4F, 0x81, 0xBD);
            System.Drawing.Color lightUserTopicColor = System.Drawing.Color.FromArgb(0xB8, 0xCC, 0xE4);
            System.Drawing.Color userTopicBackgroundColor = System.Drawing.Color.FromArgb(0xDB, 0xE5, 0xF1);
            // An empty dictionary skips the whole block, including the flag assignments at the
            // end.
            if (domainUserTopics.Count > 0)
            {
                var p = new Independentsoft.Office.Word.Paragraph();
                // Section heading run in red text, written once before any per-user tables.
                var run = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(section, "S15", "Interactive Login by Former Employee and Former Third Parties"), true, true, true, "red");
                p.Add(run);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                var paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S16", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. Below represents the Local Interactive Logon and Remote Interactive Logon of former Employees and Third Parties."), HorizontalAlignmentType.Center, true, true, false, "red");
                doc.Body.Add(paragraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, count: 1);

                // Set once any user's table is written, in any domain. It decides the fallback
                // message and the values written to the ref flags.
                bool userTopicFill = false;
                foreach (int domainId in domainUserTopics.Keys)
                {
                    // GetDomainName takes a string key, so the integer id is converted by
                    // concatenating it with an empty string.
                    string domain = ad.GetDomainName(domainId + "");
                    List<Topic> topics = domainUserTopics[domainId];
                    if (topics.Count > 0)
                    {
                        foreach (Topic userTopic in topics)
                        {
                            // A topic with no tags gets no table and no trailing empty paragraph.
                            if (userTopic.Tags.Count > 0)
                            {
                                // Tags[0] holds the user id as text; Convert.ToInt32 throws
                                // FormatException if it is not numeric.
                                var userId = Convert.ToInt32(userTopic.Tags[0]);
                                User user = ad.GetUserById(userId);
                                // A user id with no matching user is skipped silently.
                                if (user == null)
                                {
                                    continue;
                                }
                                // Outer key is a computer id; the inner dictionary maps a logon
                                // type ("INTERACTIVE" or "REMOTE") to that computer's events.
                                Dictionary<int, Dictionary<string, List<LogonEvent>>> logonEventsByComputer = ad.GetLogonEventsForUser(userId, true);
                                // Becomes true as soon as any data row, interactive or remote, is
                                // added; only then does the table reach the document.
                                bool showUser = false;
                                // Column widths by position: 40 for the computer column and 10 for
                                // each of the six count columns. Each cell below passes the index
                                // of its own column.
                                var widthcheck = new[] {40, 10, 10, 10, 10, 10, 10};
                                var loginEventTable = OfficeWordAPIUtil.BasicTable();
                                // These four white borders are shared by several header cells.
                                // They draw visible separators between the merged period labels
                                // and the Success/Failure cells below them.
                                var bottomborder = new BottomBorder()
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor
                                };
                                var leftborder = new LeftBorder()
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor
                                };
                                var rightborder = new RightBorder()
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor
                                };
                                var topborder = new TopBorder()
                                {
                                    Style = StandardBorderStyle.Single,
                                    Color = OfficeWordAPIUtil.WhiteTextColor
                                };
                                //----Heading(7 clms)---------------------
                                var LoginHeadingCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S17", "Interactive Logon (logon at keyboard and screen of system)"), HorizontalAlignmentType.Center, false, true, false, 50);
                                // GridSpan 7 stretches the interactive-logon title across all
                                // seven columns.
                                LoginHeadingCell.GridSpan = 7;
                                Row DataRow2 = new Row();
                                DataRow2.Add(LoginHeadingCell);
                                OfficeWordAPIUtil.AddRowToTable(loginEventTable, DataRow2);

                                //----Computer(1 clm)-------------------
                                //----------Rowspan=2
                                Cell computerNamecell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S18", "Computer"), HorizontalAlignmentType.Center, true, false, false, widthcheck[0], "center");
                                OfficeWordAPIUtil.CellAlignment(computerNamecell, "center");

                                //----Past 24 hours(1 clm)
                                //---------Rowspan 1----colspan 2
                                Cell Passed24HoursCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S19", "Past 24 hours"), HorizontalAlignmentType.Left, true, false, false, widthcheck[1], "center");
                                // Empty companion cell that merges horizontally with the period
                                // label to its left, so "Past 24 hours" spans the Success and
                                // Failure columns.
                                Cell EmptyCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, widthcheck[2], "center");

                                //----past 7 days
                                Cell passedSeventhDayCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S20", "Past 7 days"), HorizontalAlignmentType.Left, true, false, false, widthcheck[3], "center");
                                Cell EmptyCell1 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, widthcheck[4], "center");

                                //----past 30 days
                                Cell passedThirtyDayCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S21", "Past 30 days"), HorizontalAlignmentType.Left, true, false, false, widthcheck[5], "center");
                                Cell EmptyCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, widthcheck[6], "center");

                                //-------------Rowspan=2
                                computerNamecell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

                                Row DataRow3 = new Row();
                                DataRow3.Add(computerNamecell);
                                //----------Rowspan 1----colspan 2
                                DataRow3.Add(Passed24HoursCell);
                                DataRow3.Add(EmptyCell);
                                DataRow3.Add(passedSeventhDayCell);
                                DataRow3.Add(EmptyCell1);
                                DataRow3.Add(passedThirtyDayCell);
                                DataRow3.Add(EmptyCell2);

                                // First header row: computer label and three period labels, each
                                // with its empty partner.
                                OfficeWordAPIUtil.AddHeaderRowToTable(loginEventTable, DataRow3);

                                OfficeWordAPIUtil.RowAddMargin(DataRow3);
                                int i = 0;
                                // Sets horizontal merge markers by position. Index 0 gets Start on
                                // its own, and the pairs (1,2), (3,4) and (5,6) each become one
                                // merged span. For example, index 4 (EmptyCell1) gets End and
                                // joins "Past 7 days" at index 3.
                                foreach (Cell cell in DataRow3.Content)
                                {
                                    switch (i)
                                    {
                                        case 0:
                                        case 1:
                                        case 3:
                                        case 5:
                                            cell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Start };
                                            break;
                                        default:
                                            cell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.End };
                                            break;
                                    }

                                    ++i;
                                }

                                //-----attempt----status----attempt---status----attempt---status
                                Cell LoginAttemptCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, widthcheck[0], "");
                                Cell SuccessCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S22", "Success"), HorizontalAlignmentType.Center, false, false, false, widthcheck[1], "");
                                Cell FailCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S23", "Failure"), HorizontalAlignmentType.Center, false, false, false, widthcheck[2], "");
                                Cell SuccessCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S24", "Success"), HorizontalAlignmentType.Center, false, false, false, widthcheck[3], "");
                                Cell FailCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S25", "Failure"), HorizontalAlignmentType.Center, false, false, false, widthcheck[4], "");
                                Cell SuccessCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S26", "Success"), HorizontalAlignmentType.Center, false, false, false, widthcheck[5], "");
                                Cell FailCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S27", "Failure"), HorizontalAlignmentType.Center, false, false, false, widthcheck[6], "");
                                //--------Vertical Merge
                                LoginAttemptCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);
                                Row DataRow4 = new Row();
                                DataRow4.Add(LoginAttemptCell);
                                DataRow4.Add(SuccessCell);
                                DataRow4.Add(FailCell);
                                DataRow4.Add(SuccessCell2);
                                DataRow4.Add(FailCell2);
                                DataRow4.Add(SuccessCell3);
                                DataRow4.Add(FailCell3);

                                // Second header row: a Success and a Failure column under each of
                                // the three periods.
                                OfficeWordAPIUtil.AddHeaderRowToTable(loginEventTable, DataRow4);

                                //visible rowspans
                                Passed24HoursCell.BottomBorder = bottomborder;
                                Passed24HoursCell.RightBorder = rightborder;
                                passedSeventhDayCell.BottomBorder = bottomborder;
                                passedSeventhDayCell.RightBorder = rightborder;
                                passedSeventhDayCell.LeftBorder = leftborder;
                                passedThirtyDayCell.BottomBorder = bottomborder;
                                passedThirtyDayCell.LeftBorder = leftborder;
                                SuccessCell.TopBorder = topborder;
                                FailCell.TopBorder = topborder;
                                FailCell.RightBorder = rightborder;
                                SuccessCell2.TopBorder = topborder;
                                SuccessCell2.LeftBorder = leftborder;
                                FailCell2.TopBorder = topborder;
                                FailCell2.RightBorder = rightborder;
                                SuccessCell3.TopBorder = topborder;
                                SuccessCell3.LeftBorder = leftborder;
                                FailCell3.TopBorder = topborder;

                                // Rows are bucketed by logon type so that every computer's
                                // interactive rows come before the remote heading, and all remote
                                // rows come after it.
                                var eventTypes01 = new Dictionary<string, List<Row>>();
                                var logonTypes = new List<string> { "INTERACTIVE", "REMOTE" };
                                eventTypes01.Add(logonTypes[0], new List<Row>());
                                eventTypes01.Add(logonTypes[1], new List<Row>());
                                foreach (int computerId in logonEventsByComputer.Keys)
                                {
                                    // add computer Name
                                    Computer c = ad.GetComputerDetails(computerId, ComputerParts.Base);

                                    // Each computer can contribute up to two rows: one to the
                                    // interactive bucket and one to the remote bucket.
                                    foreach (string logonType in logonTypes)
                                    {
                                        // add INTERACTIVE or REMOTE table for each computer
                                        int passedDay = 0;
                                        int failedDay = 0;

                                        int passedSeventhDay = 0;
                                        int failedSeventhDay = 0;

                                        int passedThirtyDay = 0;
                                        int failedThirtyDay = 0;
                                        //Calculate as per event for each comuter the failed or passwd count
                                        foreach (LogonEvent logonEvent in logonEventsByComputer[computerId][logonType])
                                        {
                                            // Failed and successful events are summed separately.
                                            // Count goes to the ...Day totals, countLastWeek to
                                            // the ...SeventhDay totals and countLastDay to the
                                            // ...ThirtyDay totals.
                                            if (logonEvent.failed)
                                            {
                                                failedDay += logonEvent.Count;
                                                failedSeventhDay += logonEvent.countLastWeek;
                                                failedThirtyDay += logonEvent.countLastDay;

                                            }
                                            else
                                            {
                                                passedDay += logonEvent.Count;
                                                passedSeventhDay += logonEvent.countLastWeek;
                                                passedThirtyDay += logonEvent.countLastDay;
                                            }
                                        }
                                        // A computer whose six totals for this logon type are all
                                        // zero gets no row. For example, a single event with Count
                                        // 0, countLastWeek 0 and countLastDay 0 is skipped, while
                                        // one with Count 2 produces a row.
                                        if (failedDay + passedDay + failedThirtyDay + failedSeventhDay + passedThirtyDay + passedSeventhDay == 0) //says if the count is cleared, shows none
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            // GetInteractiveLoginRow receives the computer name
                                            // and then the totals in the order ThirtyDay pair,
                                            // SeventhDay pair, Day pair, each as passed then
                                            // failed.
                                            Row cell2Row = GetInteractiveLoginRow(c.Name, passedThirtyDay, failedThirtyDay, passedSeventhDay, failedSeventhDay, passedDay, failedDay);//INTERACTIVE---REMOTE
                                            eventTypes01[logonType].Add(cell2Row);

                                        }

                                    }

                                }
                                int count = 1;

                                // Both keys were added just above, so this check and the one for
                                // remote rows always pass.
                                if (eventTypes01.ContainsKey(logonTypes[0]))
                                {
                                    foreach (Row row in eventTypes01[logonTypes[0]])
                                    {
                                        // Interactive rows go through AddRowToTable with 1 as the
                                        // extra argument, while remote rows below are appended
                                        // directly with loginEventTable.Add.
                                        OfficeWordAPIUtil.AddRowToTable(loginEventTable, row, 1);
                                        showUser = true;
                                        count++;
                                    }
                                }
                                // The remote heading row is appended even when the remote bucket
                                // is empty. The table only reaches the document if some
                                // interactive or remote row was added.
                                Cell LoginHeadingCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S28", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), HorizontalAlignmentType.Center, false, true, false, 50);
                                LoginHeadingCell1.GridSpan = 7;
                                Row DataRow01 = new Row();
                                DataRow01.Add(LoginHeadingCell1);
                                OfficeWordAPIUtil.AddRowToTable(loginEventTable, DataRow01);
                                count = 1;
                                if (eventTypes01.ContainsKey(logonTypes[1]))
                                {
                                    foreach (Row row in eventTypes01[logonTypes[1]])
                                    {
                                        loginEventTable.Add(row);
                                        showUser = true;
                                        count++;
                                    }
                                }

                                if (showUser)
                                {
                                    OfficeWordAPIUtil.AddParagraph(doc, domain + "\\" + user.UserName + " (" + user.DisplayName + ")", HorizontalAlignmentType.Center, true, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    doc.Body.Add(loginEventTable);
                                    userTopicFill = true;
                                }

                                // This spacing paragraph is added for every tagged user with a
                                // known id, whether or not that user's table was shown.
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            }


                        }
                    }
                }
                // No user in any domain had nonzero counts, so the section states that no
                // terminated-user issues were found.
                if (!userTopicFill)
                {
                                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(section, "S29", "No issues with terminated users detected."), HorizontalAlignmentType.Center, true, true, false);
                }
                // hasIssues is overwritten rather than combined with its earlier value.
                // areMitigated can only be cleared here, never set.
                hasIssues = userTopicFill;
                areMitigated = areMitigated && !userTopicFill;
            }
        }


        /// <summary>
        /// Summarizes third-party accounts from the first survey titled TITLE_USERIDWORKSHEET. For
        /// each category it writes a table of enabled and disabled counts for three kinds of third
        /// party. It raises the ref flags when a former third party still has an enabled account.
        /// </summary>
        private static void AddVendorSummarySection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            var section = "Section8_1_5";
            Survey.Model.Survey employeeSurvey = null;
            // Only the first survey with the matching title is used; the loop breaks right after
            // taking it.
            foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                employeeSurvey = survey;
                break;
            }
            // If no survey matches, or its Categories is null, nothing is written and the flags
            // stay unchanged.
            if (employeeSurvey != null)
            {
                if (employeeSurvey.Categories != null)
                {
                    foreach (Category category in employeeSurvey.Categories)
                    {
                        // Each category gets its own Heading 3, table and explanatory paragraphs,
                        // so several categories repeat the whole block.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, category.Name, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        // Relative widths: 60 for the row label and 20 each for the enabled and
                        // disabled columns.
                        int[] widths = { 60, 20, 20 };
                        Table t = OfficeWordAPIUtil.BasicTable();
                        Cell c0 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, widths[0]);
                        Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S1", "# Enabled Users"), HorizontalAlignmentType.Center, true, false, false, widths[1], "center");
                        Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S2", "# Disabled Users"), HorizontalAlignmentType.Center, true, false, false, widths[2], "center");

                        Row r0 = new Row();
                        r0.Add(c0); r0.Add(c1); r0.Add(c2);
                        OfficeWordAPIUtil.RowAddMargin(r0);
                        OfficeWordAPIUtil.AddHeaderRowToTable(t, r0, 0);
                        // Counters by response group: vendor... is "CDE access", nonVendor... is
                        // "no CDE access", vendorFormer... is "Former". EnableYes counts enabled
                        // accounts and NoEnableYes counts disabled ones.
                        int vendorEnableYes = 0;
                        int nonVendorEnableYes = 0;
                        int vendorFormerEnableYes = 0;
                        int vendorNoEnableYes = 0;
                        int nonVendorNoEnableYes = 0;
                        int vendorFormerNoEnableYes = 0;
                        if (category.Topics != null)
                        {
                            foreach (Topic vendorTopic in category.Topics)
                            {
                                // The body reads Tags[1], Tags[3] and Tags[4], so a topic that
                                // passes this check needs at least five tags; with two to four
                                // tags the indexer throws ArgumentOutOfRangeException.
                                if (vendorTopic.Tags != null && vendorTopic.Tags.Count > 1)
                                {
                                    // The status comparison ignores case through ToUpper, so
                                    // "Enabled" and "enabled" both count as enabled. Any other
                                    // value counts as disabled.
                                    bool isEnabled = vendorTopic.Tags[1].ToUpper() == "ENABLED";
                                    string userName = vendorTopic.Tags[3];
                                    string domainName = vendorTopic.Tags[4];
                                    // Accounts that NdHelper.IsSystemUser flags for this name and
                                    // domain are left out of every count.
                                    if (NdHelper.IsSystemUser(userName, domainName))
                                    {
                                        continue;
                                    }
                                    // Responses are matched as exact, case-sensitive strings.
                                    // Vendor and Third Party wordings share a counter, and any
                                    // response outside the six listed values is not counted.
                                    if (vendorTopic.Response == "Vendor - CDE access" || vendorTopic.Response == "Third Party - CDE access")
                                    {
                                        if (isEnabled)
                                        {
                                            vendorEnableYes++;
                                        }
                                        else
                                        {
                                            vendorNoEnableYes++;
                                        }
                                    }
                                    else if (vendorTopic.Response == "Vendor - no CDE access" || vendorTopic.Response == "Third Party - no CDE access")
                                    {
                                        if (isEnabled)
                                        {
                                            nonVendorEnableYes++;
                                        }
                                        else
                                        {
                                            nonVendorNoEnableYes++;
                                        }
                                    }
                                    else if (vendorTopic.Response == "Former Vendor" || vendorTopic.Response == "Former Third Party")
                                    {
                                        if (isEnabled)
                                        {
                                            vendorFormerEnableYes++;
                                        }
                                        else
                                        {
                                            vendorFormerNoEnableYes++;
                                        }
                                    }
                                }

                            }
                        }
                        // The three data rows are always written in this fixed order, even when
                        // all six counts are zero.
                        Cell cell0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S3", "Third Party - Cardholder Data Environment authorization"), HorizontalAlignmentType.Center, false, false, false, widths[0]);
                        Cell cell1 = OfficeWordAPIUtil.CreateCell(vendorEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[1]);
                        Cell cell2 = OfficeWordAPIUtil.CreateCell(vendorNoEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[2]);
                        Row r1 = new Row();
                        r1.Add(cell0); r1.Add(cell1); r1.Add(cell2);
                        OfficeWordAPIUtil.AddRowToTable(t, r1, 1);
                        Cell cella0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S4", "Third Party - No Cardholder Data Environment authorization"), HorizontalAlignmentType.Center, false, false, false, widths[0]);
                        Cell cella1 = OfficeWordAPIUtil.CreateCell(nonVendorEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[1]);
                        Cell cella2 = OfficeWordAPIUtil.CreateCell(nonVendorNoEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[2]);
                        Row rowa = new Row();
                        rowa.Add(cella0); rowa.Add(cella1); rowa.Add(cella2);
                        OfficeWordAPIUtil.AddRowToTable(t, rowa, 1);
                        Cell cellb0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S5", "Former Third Party"), HorizontalAlignmentType.Center, false, false, false, widths[0]);
                        Cell cellb1 = OfficeWordAPIUtil.CreateCell(vendorFormerEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[1]);
                        Cell cellb2 = OfficeWordAPIUtil.CreateCell(vendorFormerNoEnableYes + "", HorizontalAlignmentType.Center, false, false, false, widths[2]);
                        Row rowb = new Row();
                        rowb.Add(cellb0); rowb.Add(cellb1); rowb.Add(cellb2);
                        OfficeWordAPIUtil.AddRowToTable(t, rowb, 1);

                        // For example, one enabled "Former Vendor" and one disabled "Former Third
                        // Party" give 1 and 1 in the former row. Because the enabled count is
                        // above zero, the label and enabled cells are shown in red bold.
                        if (vendorFormerEnableYes > 0)
                        {
                            OfficeWordAPIUtil.ColorCellText(cellb0, "red");
                            OfficeWordAPIUtil.SetCellTextBoldness(rowb, 0, true);
                            OfficeWordAPIUtil.ColorCellText(cellb1, "red");
                            OfficeWordAPIUtil.SetCellTextBoldness(rowb, 1, true);
                            // The flags are only ever set here, never cleared, so one category
                            // with an enabled former third party marks the whole section.
                            hasIssues = true;
                            areMitigated = false;
                        }

                        // The table is added only after all counts and any highlighting are
                        // applied; explanatory text and spacing follow it.
                        doc.Body.Add(t);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(section, "S6", "As part our regular review of system activity, we validate the list of current users and identify former third parties who may still have access.  This review involves looking at audit logs, access reports, and reviewing security incident tracking reports.  "), HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // Sub-heading for the note that enabled third parties marked as not active
                        // are shown in red bold.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(section, "S7", "Current Third Party with Enabled Account"), HorizontalAlignmentType.Center, true, true, true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(section, "S8", "Third-party user accounts with access rights to the Cardholder Data Environment and/or system components must be disabled when not in use.  Enabled third parties that are marked as not active appear in RED BOLD in the table below."), HorizontalAlignmentType.Center, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }
                }

            }
        }

    }
}
