/*
 * Builds the PCI DSS 8.1.5 evidence part of a Word report from survey answers and assessment user
 * data. AddReportSection is the only public entry point. It writes a bookmark, a heading, and a
 * bordered block with the requirement and guidance, then calls the four private section builders
 * in a fixed order. Each builder takes the first survey with a given title and writes nothing when
 * there is none. Topic Tags carry per-user data, such as a numeric user id at index 0, and topic
 * Response carries the answer. Every table uses the same single-border, full-width, fixed-layout
 * setup and is finished with PciEvidence.ApplyBlueTableStyle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    internal class DssSection8_1_5
    {
        /// <summary>
        /// Used for every paragraph and row this class writes. It is public, static and not
        /// readonly, so assigning it changes the font of all later output from this class.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        
        /// <summary>
        /// For each category of the user ID worksheet survey, writes the category name and a
        /// three-row table. The table counts enabled and disabled users whose response marks them
        /// as a third party with CDE access, without CDE access, or a former third party.
        /// Explanatory paragraphs follow the table.
        /// </summary>
        private static void AddVendorSummarySection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad )
        {
            // Only the first survey with this title is used; any later ones are ignored.
            Survey.Model.Survey survey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                survey = s;
                break;
            }

            if (survey != null)
            {    
                if ( survey.Categories != null)
                {
                    foreach (Category category in survey.Categories)
                    {
                        OfficeApiUtil.AddParagraph(doc, category.Name, HorizontalAlignmentType.Left,
                            _defaultFontName,
                            22f, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        // Relative column widths that add up to 100: a wide label column and two
                        // equal count columns. The same array is given to every row so the cells
                        // line up.
                        int[] columnWidths = new int[]
                        {
                            60,20,20
                        };

                        Table table = new Table(StandardBorderStyle.Single);
                        table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.FifieHundrethpercent, 100);
                        // Fixed layout keeps the given column widths instead of resizing columns
                        // to fit their content.
                        table.Layout = TableLayout.Fixed;


                        // The header's first cell is blank because that column holds the row
                        // labels.
                        OfficeApiUtil.AddRowToTable(table, new string[] {"" , "# Enabled Users", "# Disabled Users"},
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left}, _defaultFontName, 22f, true, false, columnWidths, ShadingPattern.None);
                        OfficeApiUtil.SetRowColor(table, 0, System.Drawing.Color.Gray);


                        // There are three response classes, each with an enabled and a disabled
                        // counter. They are reset for every category, so each table counts only
                        // its own category.
                        int userVendors = 0;
                        int userVendorsDisabled = 0;
                        int userNoVendors = 0;
                        int userNoVendorsDisabled = 0;
                        int userFormerVendors = 0;
                        int userFormerVendorsDisabled = 0;

                        if (category.Topics != null)
                        { 
                            foreach (Topic topic in category.Topics)
                            {
                                // Tags[1] holds the account status, so topics with fewer than two
                                // tags are skipped and appear in no count.
                                if (topic.Tags != null && topic.Tags.Count > 1)
                                { 
                                    // The comparison ignores case, so "Enabled" and "enabled"
                                    // count as enabled. Any other value, including an empty
                                    // string, counts as disabled.
                                    bool isEnabled = topic.Tags[1].ToUpper() == "ENABLED";

                                    // Responses are matched exactly and are case-sensitive. A
                                    // response that matches none of the six strings, such as a
                                    // plain employee answer, is not counted in any row.
                                    if (topic.Response == "Vendor - CDE access" || topic.Response == "Third Party - CDE access")
                                    {
                                        if (isEnabled)
                                            userVendors++;
                                        else
                                            userVendorsDisabled++;
                                    }
                                    else if (topic.Response == "Vendor - no CDE access" || topic.Response == "Third Party - no CDE access")
                                    {
                                        if (isEnabled)
                                            userNoVendors++;
                                        else
                                            userNoVendorsDisabled++;
                                    }
                                    else if (topic.Response == "Former Vendor" || topic.Response == "Former Third Party")
                                    {
                                        if (isEnabled)
                                            userFormerVendors++;
                                        else
                                            userFormerVendorsDisabled++;
                                    }
                                }
                            }
                        }

                        var row1 = OfficeApiUtil.AddRowToTable(table, new string[] {"Third Party - Cardholder Data Environment authorization", (userVendors.ToString() ?? ""), (userVendorsDisabled.ToString() ?? "") },
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, false, false, columnWidths, ShadingPattern.None);
                        // Bolds only the enabled count (column 1) of the CDE-access row.
                        OfficeApiUtil.SetCellTextBoldness(row1, 1, true);

                        var row2 = OfficeApiUtil.AddRowToTable(table, new string[] { "Third Party - No Cardholder Data Environment authorization", (userNoVendors.ToString() ?? ""), (userNoVendorsDisabled.ToString() ?? "") },
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, false, false, columnWidths, ShadingPattern.None);

                        var row3 = OfficeApiUtil.AddRowToTable(table, new string[] { "Former Third Party", (userFormerVendors.ToString() ?? ""), (userFormerVendorsDisabled.ToString() ?? "") },
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, false, false, columnWidths, ShadingPattern.None);

                        // Red bold marks the label and enabled count of the former-third-party row
                        // when at least one such account is enabled. For example, counts of 2
                        // enabled and 5 disabled highlight the label and the "2", while the "5"
                        // stays plain.
                        if ( userFormerVendors > 0)
                        { 
                            OfficeApiUtil.SetCellTextColor(row3, 0, System.Drawing.Color.Red);
                            OfficeApiUtil.SetCellTextBoldness(row3, 0, true);
                            OfficeApiUtil.SetCellTextColor(row3, 1, System.Drawing.Color.Red);
                            OfficeApiUtil.SetCellTextBoldness(row3, 1, true);
                        }
                        PciEvidence.ApplyBlueTableStyle(table);

                        doc.Body.Add(table);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        // These paragraphs are inside the category loop, so they repeat after each
                        // category's table.
                        OfficeApiUtil.AddParagraph(doc, "As part our regular review of system activity, we validate the list of current users and identify former third parties who may still have access.  This review involves looking at audit logs, access reports, and reviewing security incident tracking reports.  ",
                            HorizontalAlignmentType.Left,
                            _defaultFontName,
                            22f, false, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        // This heading introduces the per-group tables that
                        // AddCurrentVendorWithEnabledAccountSection writes. AddReportSection calls
                        // that method right after this one, so the order of those calls keeps the
                        // heading above its tables.
                        OfficeApiUtil.AddParagraph(doc, "Current Third Party with Enabled Account", HorizontalAlignmentType.Left,
                            _defaultFontName,
                            22f, true, true, true);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        OfficeApiUtil.AddParagraph(doc, "Third-party user accounts with access rights to the Cardholder Data Environment and/or system components must be disabled when not in use.  Enabled third parties that are marked as not active appear in RED BOLD in the table below.  ",
                            HorizontalAlignmentType.Left,
                            _defaultFontName,
                            22f, false, false);


                    }
                }
            }
        }


        /// <summary>
        /// Reads the "VENDOR" topics of the verification survey and groups them by Tags[1]. For
        /// each group it writes the group name and a four-column table of username, display name,
        /// status and the topic's response.
        /// </summary>
        private static void AddCurrentVendorWithEnabledAccountSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            Survey.Model.Survey survey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))
            {
                survey = s;
                break;
            }

            if (survey != null)
            {
                var vendorTopics = SurveyHelper.GetTopicWithId(survey, "VENDOR");
                var groups = new Dictionary<string, List<Topic>>();
                foreach (Topic topic in vendorTopics)
                {
                    // Topics without at least two tags have no group name and are left out of
                    // every table.
                    if (topic.Tags != null && topic.Tags.Count > 1)
                    {
                        var userTopicName = topic.Tags[1];
                        if (!groups.ContainsKey(userTopicName))
                        {
                            // The list is created the first time a group name is seen; later
                            // topics with the same name are appended to it.
                            groups.Add(userTopicName, new List<Topic>());
                        }

                        groups[userTopicName].Add(topic);
                    }
                }


                foreach (var userGroupName in groups.Keys)
                {
                    OfficeApiUtil.AddParagraph(doc, userGroupName, HorizontalAlignmentType.Left, _defaultFontName, 22f, true, false);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    int[] columnWidths = new int[]
                    {
                        25,25,25,25
                    };

                    Table table = new Table(StandardBorderStyle.Single);
                    table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                    table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                    table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.FifieHundrethpercent, 100);
                    table.Layout = TableLayout.Fixed;

                    // This header row gets no gray fill, unlike the summary table.
                    OfficeApiUtil.AddRowToTable(table, new string[] {"Username", "Name", "Account Enabled/Disabled Status", "Current Required?" },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, true, false, columnWidths, ShadingPattern.None);


                    var topicGroup = groups[userGroupName];
                    foreach ( var topic in topicGroup)
                    {
                        try
                        {
                            // Tags[0] must parse as an integer. A non-numeric value throws
                            // FormatException, which the catch below logs. That topic is then
                            // skipped, while the rest of the table is still built.
                            int userId = Convert.ToInt32(topic.Tags[0]);
                            var u = ad.GetUserById(userId);
                            // The status column always reads "Enabled". The last column shows the
                            // raw response to the "current required" question.
                            var row = OfficeApiUtil.AddRowToTable(table, new string[] { u.UserName, u.DisplayName, "Enabled", topic.Response },
                                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, false, false, columnWidths, ShadingPattern.None);

                            // The comparison ignores case, so "No" or "no" turns the whole row red
                            // and bold. A null response throws here after the row has already been
                            // added, so that row stays in the table without highlighting and the
                            // error is logged.
                            if ( topic.Response.ToUpper() == "NO")
                            {
                                OfficeApiUtil.SetRowTextBoldness(row, true);
                                OfficeApiUtil.SetRowTextColor(row, System.Drawing.Color.Red);
                            }

                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log("Error adding row: " + ex.ToString());
                        }
                    }

                    PciEvidence.ApplyBlueTableStyle(table);
                    doc.Body.Add(table);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                }

            }
        }


        /// <summary>
        /// Scans the user ID worksheet again for enabled accounts whose response marks them as a
        /// former vendor or former third party. It groups them by category name and writes a red
        /// warning heading, a red explanatory paragraph, and one three-column table per category.
        /// When no account matches, the method writes nothing.
        /// </summary>
        private static void AddFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            Survey.Model.Survey survey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                survey = s;
                break;
            }

            if (survey != null)
            {
                Dictionary<string, List<Topic>> userTopicsGroups = new Dictionary<string, List<Topic>>();

                if (survey.Categories != null)
                { 
                    foreach (Category category in survey.Categories)
                    {
                        string categoryName = category.Name;

                        if (category.Topics != null)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                if (topic.Tags != null && topic.Tags.Count > 1)
                                {
                                    // As in the summary section, only a case-insensitive "ENABLED"
                                    // in Tags[1] counts as enabled.
                                    bool isEnabled = topic.Tags[1].ToUpper() == "ENABLED";
                                    // The non-short-circuit | and & give the same result as || and
                                    // && here, because every operand is a plain bool with no side
                                    // effects.
                                    if (((topic.Response == "Former Vendor" | topic.Response == "Former Third Party") & isEnabled))
                                    {

                                        // Groups are keyed by category name, so each category with
                                        // at least one match gets its own table.
                                        if (!userTopicsGroups.ContainsKey(categoryName))
                                        {
                                            userTopicsGroups.Add(categoryName, new List<Topic>());
                                        }

                                        userTopicsGroups[categoryName].Add(topic);
                                    }
                                }
                            }
                        }

                    }
                }

                // When the dictionary is empty, the heading, the warning text and all tables are
                // omitted.
                if ( userTopicsGroups.Count > 0 )
                {
                    Independentsoft.Office.Word.Run run = OfficeApiUtil.CreateRun("Former Third Parties with Enabled Accounts", _defaultFontName, 22, true, true, true, new Independentsoft.Office.Word.Color(System.Drawing.Color.Red));
                    Paragraph p = new Paragraph();
                    p.Add(run);
                    doc.Body.Add(p);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data.  The following active accounts designated as former employees or former third parties were identified.  These accounts should be disabled or removed.  ",
                        HorizontalAlignmentType.Left,
                        _defaultFontName,
                        22f, true, true, new Independentsoft.Office.Word.Color(System.Drawing.Color.Red)
                        );
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);

                    foreach (var userGroupName in userTopicsGroups.Keys)
                    {
                        List<Topic> topicGroup = userTopicsGroups[userGroupName];

                        OfficeApiUtil.AddParagraph(doc, userGroupName, HorizontalAlignmentType.Left, _defaultFontName, 22f, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        int[] columnWidths = new int[]
                        {
                        34,33,33
                        };

                        Table table = new Table(StandardBorderStyle.Single);
                        table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.FifieHundrethpercent, 100);
                        table.Layout = TableLayout.Fixed;

                        OfficeApiUtil.AddRowToTable(table, new string[] { "Username", "Name", "Status" },
                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, true, false, columnWidths, ShadingPattern.None);


                        foreach (var topic in topicGroup)
                        {
                            if ( topic.Tags != null && topic.Tags.Count > 1)
                            { 
                                // This call has no try/catch. A non-numeric Tags[0], or an
                                // exception while reading the user, propagates out of
                                // AddReportSection, and the remaining sections are not written.
                                int userId = Convert.ToInt32(topic.Tags[0]);
                                var u = ad.GetUserById(userId);
                                // The status column always reads "Former Third Party", because
                                // only such topics were collected above.
                                var row = OfficeApiUtil.AddRowToTable(table, new string[] { u.UserName, u.DisplayName, "Former Third Party" },
                                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22f, false, false, columnWidths, ShadingPattern.None);
                                // Only the status cell (column 2) is colored red; the username and
                                // name stay black.
                                OfficeApiUtil.SetCellTextColor(row, 2, System.Drawing.Color.Red);
                            }
                        }
                        PciEvidence.ApplyBlueTableStyle(table);

                        doc.Body.Add(table);
                    }
                }
            }
        }


        /// <summary>
        /// Reads the "CCW_8_1_5" topics of the compensating controls worksheet. Each topic carries
        /// six tags: id, username, display name, status, last login and group. Rows are built
        /// before any heading is written, grouped by the group tag, and then emitted under a red
        /// heading with one table per group.
        /// </summary>
        private static void AddPotentialFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            Survey.Model.Survey survey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                survey = s;
                break;
            }

            if (survey == null)
                return;

            List<Topic> topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_1_5");

            Dictionary<string, List<Row>> topicsGroup = new Dictionary<string, List<Row>>();
            int[] columnWidths = new int[]
            {
                25,25,25,25
            };


            // Shared across all groups: once any topic has a response, the footnote is printed
            // after every group's table.
            bool hasRow = false;

            foreach (Topic topic in topics)
            {
                // Count > 5 requires all six tags (indices 0 through 5). Topics with fewer tags
                // are skipped without any message.
                if (topic.Tags != null && topic.Tags.Count > 5)
                {
                    try
                    {
                        // The id is only parsed, not used further. A non-integer Tags[0] throws
                        // before the group key is created, and the outer catch drops the topic
                        // silently.
                        int userId = Convert.ToInt32(topic.Tags[0]);
                        string username = topic.Tags[1];
                        string displayname = topic.Tags[2];
                        string status = topic.Tags[3];
                        string lastLogin = topic.Tags[4];
                        string group = topic.Tags[5];


                        // The group key is created before the row is built. If CreateRow throws,
                        // the catch leaves an empty list behind, which the Count check further
                        // down skips.
                        if (!topicsGroup.ContainsKey(group))
                        {
                            topicsGroup.Add(group, new List<Row>());
                        }

                        // These rows use size 20 instead of the size 22 used by the other
                        // sections' tables.
                        Row row = OfficeApiUtil.CreateRow(new string[] { username, displayname, status, lastLogin },
                                HorizontalAlignmentType.Left, _defaultFontName, 20f, false, false, columnWidths, ShadingPattern.None);

                        // An empty or null response means no compensating control was recorded, so
                        // the row is shown in red.
                        if (string.IsNullOrEmpty(topic.Response))
                        {
                            OfficeApiUtil.SetRowTextColor(row, "red");
                        }
                        else
                        {
                            // A recorded response adds a subscript "*" to the row, which refers to
                            // the footnote printed after the table.
                            hasRow = true;
                            Independentsoft.Office.Word.Run runCc = OfficeApiUtil.CreateRun("*", _defaultFontName, 22, false, false);
                            runCc.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Subscript;
                            // This expects the first cell to start with a paragraph. If the row is
                            // shaped differently, the asterisk is dropped without notice but the
                            // row is still kept.
                            try
                            {
                                Cell cell = ((Independentsoft.Office.Word.Tables.Cell)row.Content[0]);
                                ((Paragraph)cell.Content[0]).Add(runCc);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        topicsGroup[group].Add(row);
                    }
                    catch (Exception)
                    {
                    }

                }

            }

            // The heading and intro text appear only when at least one topic produced a group.
            if (topicsGroup.Count > 0)
            {
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                Paragraph paragraphHead = new Paragraph();
                Independentsoft.Office.Word.Run run = OfficeApiUtil.CreateRun(
                    "Potential Former Third Parties with Enabled Accounts", _defaultFontName, 22, true, true, true);
                run.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                paragraphHead.Add(run);
                doc.Body.Add(paragraphHead);
                Paragraph paragraph = new Paragraph();
                // The sentence is split into three runs so the worksheet name can carry its own
                // formatting. All three runs are then set to red.
                Independentsoft.Office.Word.Run run2 = OfficeApiUtil.CreateRun(
                    @"The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled.  Security exceptions for these accounts can be found in the ",
                    _defaultFontName, 22, true, false);
                Independentsoft.Office.Word.Run run3 = OfficeApiUtil.CreateRun(
                    @"Compensating Controls Worksheet", _defaultFontName, 22, true, false, true);
                Independentsoft.Office.Word.Run run4 = OfficeApiUtil.CreateRun(
                    ".", _defaultFontName, 22, true, false);
                run2.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("red"));
                run3.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("red"));
                run4.Color = new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color("red"));

                paragraph.Add(run2);
                paragraph.Add(run3);
                paragraph.Add(run4);

                doc.Body.Add(paragraph);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                foreach (var userGroupName in topicsGroup.Keys)
                {
                    var topicGroup = topicsGroup[userGroupName];

                    // Skips groups left empty by a failed row build, so no heading appears without
                    // a table.
                    if (topicGroup.Count > 0)
                    {
                        OfficeApiUtil.AddParagraph(doc, userGroupName, HorizontalAlignmentType.Left, _defaultFontName, 22f, true, false);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        Table table = new Table(StandardBorderStyle.Single);
                        table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fifietiethpercent, 50);
                        table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.FifieHundrethpercent, 100);
                        table.Layout = TableLayout.Fixed;

                        // The header row is added first, so the prebuilt data rows follow it in
                        // their collected order.
                        OfficeApiUtil.AddRowToTable(table, new string[] { "Username", "Name", "Current Status", "Last Login" },
                            HorizontalAlignmentType.Left, _defaultFontName, 20f, true, false, columnWidths, ShadingPattern.None);

                        foreach (Row row in topicGroup)
                        {
                            table.Content.Add(row);
                        }

                        PciEvidence.ApplyBlueTableStyle(table);
                        doc.Body.Add(table);
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);

                        // Because hasRow covers all groups, this footnote can also follow a table
                        // that has no asterisks.
                        if (hasRow)
                        {
                            OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Left,
                            _defaultFontName,
                            22f, false, false);
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Writes the 8.1.5 bookmark and heading, then a bordered block with the requirement, two
        /// bullet lines, a blank spacer and the guidance text. Then come a statement about unique
        /// user identification and the four sections, in this order. The summary section ends with
        /// the heading for the tables of the next call, so these calls must not be reordered.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.8.1.5", doc);
            OfficeApiUtil.AddParagraph(doc, "2.8.1.5\tThird-Party User ID Management, System Component Access, and Monitoring", "Heading41", PciEvidence._defaultFontName);

            var req8_1_5 = OfficeApiUtil.GetPCiDssRequirementParagraph("8.1.5", "Manage IDs used by third parties to access, support, or maintain system components via remote access as follows:",
                _defaultFontName, 22);
            // Each bullet is an asterisk followed by an en space (U+2002), used as a bullet mark.
            var req8_1_5_1 = OfficeApiUtil.GetParagraph("*\u2002Enabled only during the time period needed and disabled when not in use.", HorizontalAlignmentType.Left,
                _defaultFontName, 22, false, false);
            var req8_1_5_2 = OfficeApiUtil.GetParagraph("*\u2002Monitored when in use.", HorizontalAlignmentType.Left,
                _defaultFontName, 22, false, false);

            // The empty paragraph separates the requirement lines from the guidance inside the
            // same bordered block.
            var emptyPara = new Independentsoft.Office.Word.Paragraph();
            var guidance8_1_5 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Allowing vendors to have 24/7 access into your network in case they need to support your systems increases the chances of unauthorized access, either from a user in the vendor's environment or from a malicious individual who finds and uses this always-available external entry point into your network. Enabling access only for the time periods needed, and disabling it as soon as it is no longer needed, helps prevent misuse of these connections. Monitoring of vendor access provides assurance that vendors are accessing only the systems necessary and only during approved time frames.", PciEvidence._defaultFontName, 22);

            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { req8_1_5, req8_1_5_1, req8_1_5_2, emptyPara, guidance8_1_5 });
            OfficeApiUtil.AddEmptyParagraph(doc);

            OfficeApiUtil.AddParagraph(doc, $"We employ the use of Windows Authenticated users as a means for unique user identification, including third parties.", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            AddVendorSummarySection(doc, surveys, ad);

            AddCurrentVendorWithEnabledAccountSection(doc, surveys, ad);

            AddFormerVendorsWithEnabledAccountsSection(doc, surveys, ad);

            AddPotentialFormerVendorsWithEnabledAccountsSection(doc, surveys, ad);

        }
    }
}
