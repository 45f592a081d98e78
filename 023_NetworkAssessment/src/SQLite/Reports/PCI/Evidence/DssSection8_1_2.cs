/*
 * Writes the termination-procedures evidence section of a PCI report into a Word document. It
 * covers accounts marked as former staff in a user-identification worksheet, accounts listed in a
 * compensating-control worksheet entry, and interactive and remote logon counts for the former
 * accounts. AddReportSection is the entry point: it writes the heading and requirement block,
 * finds both worksheets, and passes their topics to three section builders in a fixed order. Every
 * builder appends straight to doc.Body, so the call order is the order of content in the report.
 * GetDomainUserDictionary is shared by two builders to group topics by the user's domain through
 * AssessmentData lookups.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = System.Drawing.Color;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Holds only static members and no per-report state besides the shared font name. Every method
    /// writes into the WordDocument it is given.
    /// </summary>
    class DssSection8_1_2
    {
        /// <summary>
        /// Font applied to nearly every run, cell and paragraph built here. It is a public mutable
        /// static, so changing it affects every later report in the process.
        /// </summary>
        public static String _defaultFontName = "Calibri";

        /// <summary>
        /// Maps each user ID to the choice selected on its topic. The ID is read from the topic's
        /// first tag.
        /// </summary>
        public static Dictionary<int, String> GetUserStatusDictionary(List<Topic> userIdentificationTopics)
        {
            Dictionary<int, String> userStatusDictionary = new Dictionary<int, string>();
            // Topics with no tags are skipped. The dictionary only ever holds entries whose first
            // tag parsed.
            foreach (Topic t in userIdentificationTopics)
            {
                List<string> topicTags = t.Tags;
                if (topicTags.Count > 0)
                {
                    // Convert.ToInt32 throws on a non-numeric tag, and nothing here catches it, so
                    // one bad tag aborts the whole call.
                    int userId = Convert.ToInt32(topicTags[0]);
                    //If user ID is not in dictionary, add.
                    if (!userStatusDictionary.ContainsKey(userId))
                    {
                        // Duplicate IDs keep the first topic's choice; later topics for the same
                        // user are ignored.
                        userStatusDictionary.Add(userId, t.GetSelectedChoice());
                    }
                }
            }
            return userStatusDictionary;
        }

        /// <summary>
        /// Groups user-identification topics into lists keyed by the user's DomainId. When
        /// onlyFormer is true, it keeps only topics whose selected choice contains "FORMER".
        /// </summary>
        public static Dictionary<int, List<Topic>> GetDomainUserDictionary(SQLite.Data.AssessmentData ad, List<Topic> userIdentificationTopics, bool onlyFormer)
        {
            Dictionary<int, List<Topic>> domainUserDictionary = new Dictionary<int, List<Topic>>();
            // Topic order is kept within each domain's list, because topics are appended as they
            // are met.
            foreach (Topic t in userIdentificationTopics)
            {
                List<string> topicTags = t.Tags;
                if (topicTags.Count > 0)
                {
                    int userId = Convert.ToInt32(topicTags[0]);
                    // The filter runs before the user lookup, so non-former topics cost no
                    // database call.
                    if (onlyFormer)
                    {
                        // The choice is upper-cased first, so "Former Employee" and "former third
                        // party" both match the Contains test below.
                        string selectedChoice = t.GetSelectedChoice().ToUpper();
                        if (!selectedChoice.Contains("FORMER"))
                        {
                            continue;
                        }
                    }
                    // Users the assessment data cannot resolve are dropped silently. Their topics
                    // appear in no domain list.
                    User user = ad.GetUserById(userId);
                    if (user != null)
                    {
                        int domainId = user.DomainId;
                        // Each domain list is created lazily on first use. Every key present
                        // therefore maps to a list with at least one topic.
                        if (!domainUserDictionary.ContainsKey(domainId))
                        {
                            domainUserDictionary.Add(domainId, new List<Topic>());
                        }
                        // Duplicate topics for the same user are not merged here. Each occurrence
                        // lands in the list and later yields its own table row.
                        domainUserDictionary[domainId].Add(t);
                    }
                }
            }
            return domainUserDictionary;
        }

        /// <summary>
        /// Writes the red heading, the explanation and one table per domain of accounts designated
        /// as former. Nothing is written when no topic survives the former-only grouping.
        /// </summary>
        private static void AddFormerUsersSection(WordDocument doc, SQLite.Data.AssessmentData ad, List<Topic> userIdentificationTopics)
        {
            Dictionary<int, String> userStatusDictionary = GetUserStatusDictionary(userIdentificationTopics);
            Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);
            // A non-empty domain dictionary can only come from a non-empty topic list, so the
            // second test is the one that decides.
            if (userIdentificationTopics.Count > 0 && domainUserDictionary.Count > 0)
            {
                Paragraph p0 = new Paragraph();
                Run r0 = OfficeApiUtil.CreateRun("Former Employees and Former Third Parties with Enabled Accounts", _defaultFontName, 22, true, true, true);
                r0.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                p0.Add(r0);
                doc.Body.Add(p0);

                OfficeApiUtil.AddParagraph(doc, "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. The following active accounts designated as former employees or former third parties were identified. These accounts should be disabled or removed. ", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));

                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Each domain gets a bold name paragraph, a spacer and its own three-column table,
                // in dictionary key order.
                foreach (int domainId in domainUserDictionary.Keys)
                {
                    // The numeric domain ID is converted to text because GetDomainName takes a
                    // string.
                    string domainName = ad.GetDomainName(domainId.ToString() ?? "", true);
                    List<Topic> domainUserTopicList = domainUserDictionary[domainId];
                    OfficeApiUtil.AddParagraph(doc, domainName, HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    var table = new Table(StandardBorderStyle.Grid);
                    // Relative column widths for Username, Name and Status, summing to 100.
                    var widths = new int[] { 34, 33, 33 };
                    table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
                    table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                    table.Width = new Width(TableWidthUnit.Pct, 100);
                    table.Layout = TableLayout.AutoFit;

                    // The header row is added first. The data rows that follow are the second and
                    // later rows.
                    OfficeApiUtil.AddRowToTable(table, new string[]
                        {
                            "Username",
                            "Name",
                            "Status"
                        }, HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false, widths);

                    foreach (Topic t in domainUserTopicList)
                    {
                        List<string> topicTags = t.Tags;
                        if (topicTags.Count > 0)
                        {
                            // Each user is looked up again by ID, even though grouping already
                            // resolved the same user.
                            int userId = Convert.ToInt32(topicTags[0]);
                            string status = t.GetSelectedChoice();
                            User user = ad.GetUserById(userId);
                            if (user != null)
                            {
                                // AddRowToTable returns the row it added, so the status cell can
                                // be recolored afterwards.
                                Row userRow = OfficeApiUtil.AddRowToTable(table, new string[]
                                    {
                                        user.UserName,
                                        user.DisplayName,
                                        status
                                    }, HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false, widths);
                                // Column index 2 is the Status cell. It turns red when the text
                                // contains "FORMER" in any letter case.
                                if (status.ToUpper().Contains("FORMER"))
                                {
                                    OfficeApiUtil.SetCellTextColor(userRow, 2, Color.Red);
                                }
                            }
                        }
                    }
                    // Runs after all data rows are in place, with only the header row counted as
                    // pre-existing.
                    OfficeApiUtil.CheckForEmptyTable(table, 1, "No entries.");
                    // Styling is applied after every row exists, so it also reaches rows added by
                    // the empty-table check.
                    PciEvidence.ApplyBlueTableStyle(table);
                    doc.Body.Add(table);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
            }
        }

        /// <summary>
        /// Builds per-domain tables from compensating-control worksheet topics whose tags carry
        /// their own user details. Rows are grouped by domain name text rather than by domain ID.
        /// </summary>
        private static void AddPotentialFormerUsersSection(WordDocument doc, SQLite.Data.AssessmentData ad, List<Topic> formerUserTopics)
        {
            Dictionary<string, List<Row>> domainRowDictionary = new Dictionary<string, List<Row>>();
            // Four equal relative widths for Username, Name, Current Status and Last Login.
            int[] widths = new int[] { 25, 25, 25, 25 };
            // Set by any topic that has a response, in any domain. Once true, the footnote is
            // printed after every domain table, not only the one holding the marked row.
            bool hadCCW = false;
            foreach (Topic t in formerUserTopics)
            {
                // At least six tags are required, because indices 0 through 5 are read below.
                // Shorter topics are skipped.
                if (t.Tags != null && t.Tags.Count > 5)
                {
                    try
                    {
                        // The parsed ID is not used afterwards, but a non-numeric first tag throws
                        // here. The outer catch then drops that topic.
                        int id = Convert.ToInt32(t.Tags[0]);
                        string username = t.Tags[1];
                        string name = t.Tags[2];
                        string status = t.Tags[3];
                        string lastLogon = t.Tags[4];
                        // The domain name is used verbatim as the dictionary key. String keys
                        // compare case-sensitively, so names differing only in case get separate
                        // tables.
                        string domainName = t.Tags[5];

                        // A last-logon value ending in "1600" is shown as "<Never>". Any other
                        // value is printed as given.
                        if (lastLogon.EndsWith("1600"))
                        {
                            lastLogon = "<Never>";
                        }
                        // The list is created before the row is built. If CreateRow throws, an
                        // empty list can remain, which the Count check further down handles.
                        if (!domainRowDictionary.ContainsKey(domainName))
                        {
                            domainRowDictionary.Add(domainName, new List<Row>());
                        }

                        // Rows are built now but attached to a table only later, once all topics
                        // are grouped by domain.
                        Row resultRow = OfficeApiUtil.CreateRow(new string[]
                        {
                                username,
                                name,
                                status,
                                lastLogon
                        }, HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);

                        // A topic with no response makes the whole row red. A topic with a
                        // response keeps the default color and gets an asterisk instead.
                        if (String.IsNullOrEmpty(t.Response))
                        {
                            OfficeApiUtil.SetRowTextColor(resultRow, "red");
                        }
                        else
                        {
                            hadCCW = true;
                            // The asterisk is a superscript run appended to the first paragraph of
                            // the first cell, after the username text.
                            Run r = OfficeApiUtil.CreateRun("*", _defaultFontName, 22, false, false);
                            r.VerticalAlignment = VerticalAlignment.Superscript;
                            // If the row's first cell or paragraph is not of the expected type,
                            // the cast yields null and the add throws. The catch then keeps the
                            // row without an asterisk.
                            try
                            {
                                //First cell, first paragraph
                                (
                                    ((resultRow.Content[0] as Cell).Content[0] as Paragraph)
                                ).Add(r);
                            }
                            catch (Exception ex)
                            {

                            }
                        }

                        // Only rows that reached this point are grouped, so any exception above
                        // leaves the topic out of the report.
                        domainRowDictionary[domainName].Add(resultRow);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            // The heading and explanation appear only if at least one domain entry was created.
            if (domainRowDictionary.Count > 0)
            {
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                Paragraph p0 = new Paragraph();
                Run r0 = OfficeApiUtil.CreateRun("Potential Former Employees with Enabled Accounts", _defaultFontName, 22, true, true, true);
                r0.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                p0.Add(r0);
                doc.Body.Add(p0);

                // Three runs let "Compensating Control Worksheet" take different formatting from
                // the surrounding red text. All three are then colored red explicitly.
                Paragraph p1 = new Paragraph();
                Run r1 = OfficeApiUtil.CreateRun("The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled.  Security exceptions for these accounts can be found in the ", _defaultFontName, 22, true, false);
                Run r1_5 = OfficeApiUtil.CreateRun("Compensating Control Worksheet", _defaultFontName, 22, true, false, true);
                Run r2 = OfficeApiUtil.CreateRun(".", _defaultFontName, 22, true, false);
                r1.Color = new RunContentColor(new Independentsoft.Office.Word.Color("red"));
                r1_5.Color = new RunContentColor(new Independentsoft.Office.Word.Color("red"));
                r2.Color = new RunContentColor(new Independentsoft.Office.Word.Color("red"));
                p1.Add(r1);
                p1.Add(r1_5);
                p1.Add(r2);

                doc.Body.Add(p1);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Each domain produces a name paragraph, a spacer, a header row with the prebuilt
                // rows, and optionally the footnote.
                foreach (string domainName in domainRowDictionary.Keys)
                {
                    List<Row> domainRows = domainRowDictionary[domainName];
                    // Skips domains whose list was created but never received a row because
                    // building that row threw.
                    if (domainRows.Count > 0)
                    {
                        OfficeApiUtil.AddParagraph(doc, domainName, HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        var table = new Table(StandardBorderStyle.Grid);
                        table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
                        table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
                        table.Width = new Width(TableWidthUnit.Pct, 100);
                        table.Layout = TableLayout.AutoFit;

                        // The header uses font size 20 to match the data rows built above.
                        OfficeApiUtil.AddRowToTable(table, new string[]
                        {
                            "Username",
                            "Name",
                            "Current Status",
                            "Last Login"
                        }, HorizontalAlignmentType.Justify, _defaultFontName, 20, true, false, widths);

                        // Prebuilt rows go directly into the table content after the header, in
                        // the order the topics were read.
                        foreach (Row r in domainRows)
                        {
                            table.Content.Add(r);
                        }
                        PciEvidence.ApplyBlueTableStyle(table);
                        doc.Body.Add(table);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        // Printed after every domain table whenever any row in the whole section
                        // carried an asterisk.
                        if (hadCCW)
                        {
                            OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Builds one seven-cell row: computer name, then success and failure counts for the past
        /// 30 days, the past 7 days and the past 24 hours. Failure counts above zero are bold and
        /// red. Zero success counts and zero failure counts get the gray color argument.
        /// </summary>
        private static Row GetInteractiveLoginRow(string computerName, int overallSuccessfulLogins, int overallFailedLogins,
            int sevenDaySuccessfulLogins, int sevenDayFailedLogins, int oneDaySuccessfulLogins, int oneDayFailedLogins)
        {
            // Name column 40, six count columns of 10 each. Indices 1 through 6 all hold 10, so
            // each count cell gets the same width whichever index it reads.
            int[] cellWidths = new int[] { 40, 10, 10, 10, 10, 10, 10 };
            Row r = new Row();
            // Every element is reassigned below. The order of the array fixes the column order in
            // the row.
            Cell[] cells = new Cell[7];
            //Initialize cells
            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

            //Put computer name into first cell
            cells[0] = OfficeApiUtil.CreateCell(computerName ?? "", HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, cellWidths[0]);

            // Only a positive count keeps the default look. Zero, or a negative value, takes the
            // gray color argument.
            if (overallSuccessfulLogins > 0)
            {
                cells[1] = OfficeApiUtil.CreateCell(overallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[5]);
            }
            else
            {
                cells[1] = OfficeApiUtil.CreateCell(overallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[5],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            // A failure count of exactly zero is gray. Any other value is bold and passes red in
            // the following color argument, with null in the gray argument's slot.
            if (overallFailedLogins == 0)
            {
                cells[2] = OfficeApiUtil.CreateCell(overallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[6],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            else
            {
                cells[2] = OfficeApiUtil.CreateCell(overallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, true, false, cellWidths[6],
                    null, new Independentsoft.Office.Word.Color(Color.Red));
            }


            // The same success/failure rule as for 30 days, applied to the 7-day counts in cells 3
            // and 4.
            if (sevenDaySuccessfulLogins > 0)
            {
                cells[3] = OfficeApiUtil.CreateCell(sevenDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[3]);
            }
            else
            {
                cells[3] = OfficeApiUtil.CreateCell(sevenDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[3],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            if (sevenDayFailedLogins == 0)
            {
                cells[4] = OfficeApiUtil.CreateCell(sevenDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[4],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            else
            {
                cells[4] = OfficeApiUtil.CreateCell(sevenDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, true, false, cellWidths[4],
                    null, new Independentsoft.Office.Word.Color(Color.Red));
            }


            // The same rule again for the 24-hour counts in cells 5 and 6, the last two columns.
            if (oneDaySuccessfulLogins > 0)
            {
                cells[5] = OfficeApiUtil.CreateCell(oneDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[1]);
            }
            else
            {
                cells[5] = OfficeApiUtil.CreateCell(oneDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[1],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            if (oneDayFailedLogins == 0)
            {
                cells[6] = OfficeApiUtil.CreateCell(oneDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, false, false, cellWidths[2],
                    new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            else
            {
                cells[6] = OfficeApiUtil.CreateCell(oneDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right,
                    _defaultFontName, 20, true, false, cellWidths[2],
                    null, new Independentsoft.Office.Word.Color(Color.Red));
            }

            // Cells are added in array order, so cell index equals column index in the returned
            // row.
            for (int i = 0; i < cells.Length; i++) r.Add(cells[i]);
            return r;
        }

        /// <summary>
        /// For each former user with recorded logons, writes a table of per-computer interactive
        /// and remote logon counts. It writes a closing message if no user had any counted logon.
        /// </summary>
        private static void AddInteractiveLoginByFormerUsersSection(WordDocument doc, SQLite.Data.AssessmentData ad, List<Topic> userIdentificationTopics)
        {
            Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);
            System.Drawing.Color headerGreyColor = System.Drawing.Color.FromArgb(79, 129, 189);
            System.Drawing.Color rowGreyColor = System.Drawing.Color.FromArgb(184, 204, 228);
            System.Drawing.Color stripeGreyColor = System.Drawing.Color.FromArgb(219, 229, 241);
            // Nothing at all is written, not even the heading, when no topic is marked former or
            // none resolve to a user.
            if (domainUserDictionary.Count > 0)
            {
                Paragraph p0 = new Paragraph();
                Run r0 = OfficeApiUtil.CreateRun("Interactive Login by Former Employee and Former Third Parties", _defaultFontName, 22, true, true, true);
                r0.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                p0.Add(r0);
                doc.Body.Add(p0);

                OfficeApiUtil.AddParagraph(doc, "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. Below represents the Local Interactive Logon and Remote Interactive Logon of former Employees and Third Parties.", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, true, new Independentsoft.Office.Word.Color("red"));

                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                // Stays false unless at least one user's table is written. It decides whether the
                // "No issues" sentence closes the section.
                bool hasIssues = false;
                foreach (int domainId in domainUserDictionary.Keys)
                {
                    string domainName = ad.GetDomainName(domainId.ToString() ?? "", true);
                    List<Topic> domainUserTopicList = domainUserDictionary[domainId];
                    if (domainUserTopicList.Count > 0)
                    {
                        foreach (Topic topic in domainUserTopicList)
                        {
                            List<string> topicTags = topic.Tags;
                            if (topicTags.Count > 0)
                            {
                                int userId = Convert.ToInt32(topicTags[0]);
                                User u = ad.GetUserById(userId);
                                if (u == null) continue;
                                //dictionary: computer -> dictionary: type -> logon events
                                Dictionary<int, Dictionary<string, List<LogonEvent>>> logonEventsDictionary = ad.GetLogonEventsForUser(userId, true); ;
                                // Set once any logon row is added for this user. It controls
                                // whether the user's name and table are written.
                                bool hadIssue = false;

                                int[] widths = new int[] { 40, 10, 10, 10, 10, 10, 10 };
                                // A fresh table is built for every user, even though it is only
                                // added to the document when hadIssue is true.
                                var interactiveLogonTable = new Table(StandardBorderStyle.Grid);
                                interactiveLogonTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 80);
                                interactiveLogonTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 80);
                                interactiveLogonTable.Width = new Width(TableWidthUnit.Pct, 100);
                                interactiveLogonTable.CantSplit = ExtendedBoolean.False;

                                // The top row's single cell spans all seven grid columns and acts
                                // as the section title for interactive logons.
                                var interactiveLowerHeaderRow = OfficeApiUtil.AddRowToTable(interactiveLogonTable, new string[] { "Interactive Logon (logon at keyboard and screen of system)" },
                                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Justify }, _defaultFontName, 20, false, false, widths);
                                OfficeApiUtil.SetRowColor(interactiveLowerHeaderRow, headerGreyColor);
                                OfficeApiUtil.SetRowTextColor(interactiveLowerHeaderRow, "White");
                                ((Cell)interactiveLowerHeaderRow.Content[0]).GridSpan = 7;


                                // The period labels sit in columns 1, 3 and 5, each with an empty
                                // cell after it. The loop below marks the label cells as merge
                                // starts.
                                var interactiveUpperHeaderRow = OfficeApiUtil.AddRowToTable(interactiveLogonTable, new string[] { "Computer", "Past 30 days", "", "Past 7 days", "", "Past 24 hours", "" },
                                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Justify, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                                    _defaultFontName, 20, false, false, widths);
                                OfficeApiUtil.SetRowColor(interactiveUpperHeaderRow, rowGreyColor);
                                // Both header rows have the repeating-header flag explicitly set
                                // to false.
                                interactiveUpperHeaderRow.Header = ExtendedBoolean.False;

                                int i = 0;
                                foreach (Cell c in interactiveUpperHeaderRow.Content)
                                {
                                    // Indices 0, 1, 3 and 5 are the Computer cell and the three
                                    // period label cells. The remaining cells 2, 4 and 6 are given
                                    // merge type None.
                                    if (i == 0 || i == 1 || i == 3 || i == 5)
                                    {
                                        c.HorizontallyMergedCell = new HorizontallyMergedCell()
                                        {
                                            Type = MergeCellType.First
                                        };
                                    }
                                    else
                                    {
                                        c.HorizontallyMergedCell = new HorizontallyMergedCell()
                                        {
                                            Type = MergeCellType.None
                                        };

                                    }
                                    i++;

                                }
                                // The third header row labels each period's pair of columns as
                                // Success and Failure under the period headings.
                                var interactiveSubHeaderRow = OfficeApiUtil.AddRowToTable(interactiveLogonTable, new string[] { "", "Success", "Failure", "Success", "Failure", "Success", "Failure" },
                                    HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);
                                OfficeApiUtil.SetRowColor(interactiveSubHeaderRow, rowGreyColor);
                                interactiveSubHeaderRow.Header = ExtendedBoolean.False;
                                Dictionary<string, List<Row>> logonRows = new Dictionary<string, List<Row>>();
                                // Both keys are added before counting, so the ContainsKey checks
                                // further down are always true.
                                var eventTypes = new List<string>()
                                {
                                    "INTERACTIVE", "REMOTE"
                                };
                                logonRows.Add(eventTypes[0], new List<Row>());
                                logonRows.Add(eventTypes[1], new List<Row>());
                                foreach (int computerId in logonEventsDictionary.Keys)
                                {
                                    // Computer details are fetched once per computer and reused
                                    // for both event types.
                                    var computer = ad.GetComputerDetails(computerId, SQLite.Data.AssessmentData.ComputerParts.Base);
                                    foreach (string eventType in eventTypes)
                                    {
                                        int overallSuccessfulLogins = 0;
                                        int overallFailedLogins = 0;
                                        int sevenDaySuccessfulLogins = 0;
                                        int sevenDayFailedLogins = 0;
                                        int oneDaySuccessfulLogins = 0;
                                        int oneDayFailedLogins = 0;

                                        // Each event adds its total, last-week and last-day counts
                                        // to the failure or success bucket. For example, a failed
                                        // event (3, 1, 0) and a successful one (5, 2, 1) give the
                                        // row 5, 3, 2, 1, 1, 0.
                                        foreach (LogonEvent le in logonEventsDictionary[computerId][eventType])
                                        {
                                            if (le.failed)
                                            {
                                                overallFailedLogins += le.Count;
                                                sevenDayFailedLogins += le.countLastWeek;
                                                oneDayFailedLogins += le.countLastDay;
                                            }
                                            else
                                            {
                                                overallSuccessfulLogins += le.Count;
                                                sevenDaySuccessfulLogins += le.countLastWeek;
                                                oneDaySuccessfulLogins += le.countLastDay;
                                            }
                                        }
                                        // A computer with all six sums at zero for this event type
                                        // gets no row, so empty lines never appear.
                                        if (!(overallFailedLogins + overallSuccessfulLogins + sevenDayFailedLogins + sevenDaySuccessfulLogins
                                            + oneDayFailedLogins + oneDaySuccessfulLogins > 0))
                                        {
                                            continue;
                                        }
                                        var logonRow = GetInteractiveLoginRow(computer.Name, overallSuccessfulLogins, overallFailedLogins,
                                                sevenDaySuccessfulLogins, sevenDayFailedLogins, oneDaySuccessfulLogins, oneDayFailedLogins);
                                        logonRows[eventType].Add(logonRow);
                                    }
                                }

                                // The counter restarts for each event group, so stripes fall on
                                // the 2nd, 4th and later even rows within that group.
                                int cnt = 1;
                                if (logonRows.ContainsKey("INTERACTIVE"))
                                {
                                    foreach (Row r in logonRows["INTERACTIVE"])
                                    {
                                        interactiveLogonTable.Add(r);
                                        hadIssue = true;
                                        if (cnt % 2 == 0) OfficeApiUtil.SetRowColor(r, stripeGreyColor);
                                        cnt++;
                                    }
                                }

                                // The remote title row is always added, even when there are no
                                // remote rows. It spans all seven columns like the interactive
                                // title.
                                var remoteLowerHeaderRow = OfficeApiUtil.AddRowToTable(interactiveLogonTable, new string[] { "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)" },
                                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Justify }, _defaultFontName, 20, false, false, new int[] { 100 });
                                ((Cell)remoteLowerHeaderRow.Content[0]).GridSpan = 7;
                                OfficeApiUtil.SetRowTextColor(remoteLowerHeaderRow, "White");
                                OfficeApiUtil.SetRowColor(remoteLowerHeaderRow, headerGreyColor);

                                cnt = 1;
                                if (logonRows.ContainsKey("REMOTE"))
                                {
                                    foreach (Row r in logonRows["REMOTE"])
                                    {
                                        interactiveLogonTable.Add(r);
                                        hadIssue = true;
                                        if (cnt % 2 == 0) OfficeApiUtil.SetRowColor(r, stripeGreyColor);
                                        cnt++;

                                    }
                                }
                                if (hadIssue)
                                {
                                    OfficeApiUtil.AddParagraph(doc, domainName + "\\" + u.UserName + " (" + u.DisplayName + ")", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, false);
                                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                                    doc.Body.Add(interactiveLogonTable);
                                    hasIssues = true;
                                }
                                // This spacer is written for every resolved former user, whether
                                // or not their table was added.
                                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                            }
                        }
                    }
                }
                // Printed only when the heading was written and no user produced a logon row.
                if (!hasIssues)
                {
                    OfficeApiUtil.AddParagraph(doc, "No issues with terminated users detected.", HorizontalAlignmentType.Justify, _defaultFontName, 22, true, true);
                }

            }
        }

        /// <summary>
        /// Entry point for the section. It writes the bookmark, the heading and the bordered
        /// requirement and guidance block, then the findings drawn from the two worksheets.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad)
        {

            OfficeApiUtil.AddBookmark("Section2.8.1.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.1.2 Termination Procedures", "Heading41", PciEvidence._defaultFontName);
            var p = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1.3", "Immediately revoke access for any terminated users.", _defaultFontName, 22);
            // An empty paragraph placed between the requirement and the guidance inside the
            // bordered block.
            var p2 = new Paragraph();
            var pg = OfficeApiUtil.GetPCiDssGuidanceParagraph("If an employee has left the company and still has access to the network via their user account, unnecessary or malicious access to cardholder data " +
                "could occur- either by the former employee or by a malicious user who exploits the old and/or unused account. To prevent unauthorized access, user credentials and other authentication methods therefore need " +
                "to be revoked promptly (as soon as possible) upon the employee's departure.",
                PciEvidence._defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p, p2, pg });
            OfficeApiUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey userIdentificationSurvey = null;
            Survey.Model.Survey ccwSurvey = null;
            // Only the first survey with each title is used. Any further surveys with the same
            // title are ignored.
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userIdentificationSurvey = s;
                break;
            }
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                ccwSurvey = s;
                break;
            }

            //Missing worksheet, skip
            if (userIdentificationSurvey == null || ccwSurvey == null)
            {
                return;
            }
            List<Topic> formerUserTopics = SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_8_1_3");
            List<Topic> userIdentificationTopics = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
            // The "No issues" paragraph appears only when both topic lists are empty. If either
            // holds topics, all three builders run and each decides for itself whether to write
            // anything.
            if (formerUserTopics.Count == 0 && userIdentificationTopics.Count == 0)
            {
                Paragraph pr = new Paragraph();
                // Seven runs alternate plain text with emphasized worksheet and report names, all
                // bold, in one paragraph.
                Run r1 = OfficeApiUtil.CreateRun("No issues were noted.  See the ", _defaultFontName, 22, true, true);
                Run r2 = OfficeApiUtil.CreateRun("User Identification Worksheet", _defaultFontName, 22, true, true, true);
                Run r3 = OfficeApiUtil.CreateRun(", ", _defaultFontName, 22, true, true);
                Run r4 = OfficeApiUtil.CreateRun("User Behavior Analysis", _defaultFontName, 22, true, true, true);
                Run r5 = OfficeApiUtil.CreateRun(", and ", _defaultFontName, 22, true, true);
                Run r6 = OfficeApiUtil.CreateRun("Login History by Computer Report", _defaultFontName, 22, true, true, true);
                Run r7 = OfficeApiUtil.CreateRun(".", _defaultFontName, 22, true, true);
                pr.Add(r1);
                pr.Add(r2);
                pr.Add(r3);
                pr.Add(r4);
                pr.Add(r5);
                pr.Add(r6);
                pr.Add(r7);
                doc.Body.Add(pr);
            }
            else
            {
                // Order matters because each builder appends to the document body. The spacers
                // between builders are written even when a builder writes nothing.
                AddFormerUsersSection(doc, ad, userIdentificationTopics);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                AddPotentialFormerUsersSection(doc, ad, formerUserTopics);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                AddInteractiveLoginByFormerUsersSection(doc, ad, userIdentificationTopics);
            }
        }
    }
}
