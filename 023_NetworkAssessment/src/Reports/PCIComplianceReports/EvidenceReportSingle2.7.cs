/*
 * Builds the Word report content for user-account and lockout-policy checks, drawing on assessment
 * survey answers and collected user and policy data. Three private section builders each pick the
 * first survey with a given title, group its topics by category and write a Heading 3 and a table
 * per category into the document body. They also report findings through the shared ref flags
 * hasIssues and areMitigated, which the caller passes in and reads afterwards. The two public
 * methods build the lockout threshold and lockout duration tables. Each marks a setting as
 * mitigated when the compensating controls worksheet holds an answer for it.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Shape = Independentsoft.Office.Word.Drawing.Shape;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkDetectiveHelper;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        /// <summary>
        /// Writes one table per vendor category, listing each vendor user account with its survey
        /// answer on whether the account is still required. A "NO" answer is a finding, so it sets
        /// hasIssues and clears areMitigated; the flags are left untouched otherwise.
        /// </summary>
        private static void AddCurrentVendorWithEnabledAccountSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // Every section builder in this group reads its text from the same localization
            // section, keyed S9 through S28.
            var localizationKey = "Section8_1_5";
            // Only the first survey returned for the title is used, so the loop below stops after
            // one item. If there is none, survey stays null and nothing is written.
            global::NetworkAssessment.Survey.Model.Survey survey = null;

            //load the verifyq survey
            foreach (var s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))
            {
                survey = s;
                break;
            }


            // Without the survey the method adds nothing to the document and leaves both flags
            // unchanged.
            if (survey != null)
            {
                //gather the vendor topics
                var topicCategories = new Dictionary<string, List<Topic>>();
                // Each vendor topic carries the user id in Tags[0] and the category in Tags[1].
                // Topics with fewer than two tags cannot be placed and are skipped.
                var vendorTopics = SurveyHelper.GetTopicWithId(survey, "VENDOR");
                foreach (var t in vendorTopics)
                {
                    if (t.Tags != null && t.Tags.Count > 1)
                    {
                        string category = t.Tags[1];

                        // Builds the category-to-topics map lazily, so a category only gets a
                        // table if at least one topic names it.
                        if (!topicCategories.ContainsKey(category))
                        {
                            topicCategories.Add(category, new List<Topic>());
                        }
                        topicCategories[category].Add(t);
                    }
                }

                // Each category gets its own heading and table. A category whose topics are all
                // system users or fail to load still gets a table holding only the header row.
                foreach (var c in topicCategories.Keys)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, c, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    //add table
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Four equal column widths, each 25, summing to 100. They are shared by the
                    // header cells and the data cells so the columns line up.
                    int[] widths = new[] { 25, 25, 25, 25 };

                    // The table's base look follows the report modernization setting; the same
                    // call pattern is used by every table in this file.
                    Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                    //add header row
                    Cell cName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(localizationKey, "S9", "Username"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
                    // Header labels come from localization keys S9–S12; the third argument passed
                    // to each is the fallback text.
                    Cell cDescription = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(localizationKey, "S10", "Name"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
                    Cell cKeys = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(localizationKey, "S11", "Account Enabled/Disabled Status"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");
                    Cell cManual = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(localizationKey, "S12", "Current Required?"), HorizontalAlignmentType.Left, true, false, false, widths[3], "center");

                    Row headerRow = new Row();
                    headerRow.Add(cName);
                    headerRow.Add(cDescription);
                    headerRow.Add(cKeys);
                    headerRow.Add(cManual);

                    // The header row is added at index 0, so the data rows added afterwards follow
                    // it.
                    ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);


                    // The category name is also passed to the system-user check below, so the same
                    // username may be skipped in one category and listed in another.
                    var topics = topicCategories[c];
                    foreach (var t in topics)
                    {
                        try
                        {
                            // A non-numeric Tags[0] throws here. The catch below logs the error
                            // and moves on to the next topic, so one bad topic costs one row and
                            // not the whole table.
                            int user_id = Convert.ToInt32(t.Tags[0]);

                            User user = ad.GetUserById(user_id);
                            // System and service accounts are dropped before any cell is built, so
                            // they never show up in the table.
                            if (NdHelper.IsSystemUser(user.UserName, c))
                            {
                                continue;
                            }

                            Cell cellUsername = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Left, false, false, false, widths[0]);
                            Cell cellName = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, widths[1]);
                            // The status column always shows the localized "Enabled" text; the
                            // account's real state is not read here.
                            Cell cellKeys = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(localizationKey, "S13", "Enabled"), HorizontalAlignmentType.Left, false, false, false, widths[2]);
                            // The fourth column shows the raw survey answer, for example "Yes" or
                            // "No".
                            Cell cellres = OfficeWordAPIUtil.CreateCell(t.Response, HorizontalAlignmentType.Left, false, false, false, widths[3]);

                            Row row = new Row();
                            row.Add(cellUsername);
                            row.Add(cellName);
                            row.Add(cellKeys);
                            row.Add(cellres);

                            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                            // The comparison ignores case, so "no", "No" and "NO" all mark the
                            // row. The row is made bold and red and counts as an unmitigated
                            // issue.
                            if (t.Response.ToUpper() == "NO")
                            {
                                OfficeWordAPIUtil.SetRowTextBoldness(row, true);
                                OfficeWordAPIUtil.ColorRowText(row, "red");
                                hasIssues = true;
                                areMitigated = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are logged with the exception text, and the loop carries on
                            // with the next topic.
                            ReportLogger.Log("Error adding row: " + ex);
                        }

                    }

                    //130-77658 if we have modern styles enabled, we'll handle formatting in a less
                    //drastic way
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        // With modernization enabled the table gets the lighter styling arguments;
                        // otherwise the classic styling is applied.
                        OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);

                    }
                    else
                    {
                        OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                    }

                    // The table is appended to the body only after all rows and styling are done,
                    // followed by a spacer paragraph.
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                }

            }

        }

        /// <summary>
        /// Lists accounts that the user ID worksheet marks as "Former Vendor" or "Former Third
        /// Party" while the account is still enabled. A single match sets hasIssues and clears
        /// areMitigated, and adds a red warning heading, an explanation paragraph and one table per
        /// category.
        /// </summary>
        private static void AddFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            var localizationKey = "Section8_1_5";
            // As in the vendor section, only the first survey with the user ID worksheet title is
            // used.
            global::NetworkAssessment.Survey.Model.Survey survey = null;

            //load the user ID survey
            foreach (var s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                survey = s;
                break;
            }

            if (survey != null)
            {
                // Maps a category name to the topics that matched, and only those. An empty map
                // means there are no findings and no output.
                Dictionary<string, List<Topic>> categories = new Dictionary<string, List<Topic>>();

                if (survey.Categories != null)
                {
                    foreach (var c in survey.Categories)
                    {
                        // Groups by the survey category's Name, while the system-user check below
                        // uses the topic's CategoryId.
                        string catTag = c.Name;

                        if (c.Topics != null)
                        {
                            foreach (var t in c.Topics)
                            {

                                //exclude system and system svc accounts
                                if (NdHelper.IsSystemUser(t.Name, t.CategoryId))
                                {
                                    continue;
                                }

                                //if their role is former vendor/3pt and the user's account
                                //is active, flag it as an issue
                                if (t.Tags != null && t.Tags.Count > 1)
                                {
                                    // Tags[1] holds the account's enabled state; the comparison
                                    // ignores case, so "enabled" and "Enabled" both count.
                                    bool userEnabled = t.Tags[1].ToUpper() == "ENABLED";
                                    // The role match is exact and case-sensitive. A response of
                                    // "former vendor" in lower case would not be flagged.
                                    if (((t.Response == "Former Vendor") && userEnabled) ||
                                        ((t.Response == "Former Third Party") && userEnabled))
                                    {
                                        // A category is added the first time one of its topics
                                        // matches. Categories with no match never appear in the
                                        // output.
                                        if (!categories.ContainsKey(catTag))
                                        {
                                            categories[catTag] = new List<Topic>();
                                        }
                                        categories[catTag].Add(t);
                                    }
                                }
                            }
                        }
                    }

                    //if the categories/topics list we just built has data,
                    //add it to the report
                    if (categories.Count > 0)
                    {
                        // The flags are set as soon as any topic matched, before the rows are
                        // built, so they stay set even if every row later fails to load.
                        hasIssues = true;
                        areMitigated = false;
                        //add the heading
                        var r = OfficeWordAPIUtil.CreateRunColor(
                            IL8NHelper._getstring(localizationKey, "S14", "Former Third Parties with Enabled Accounts"),
                            true, true, true, "red");
                        var p = new Paragraph();
                        p.Add(r);
                        doc.Body.Add(p);

                        //add the warning paragraph
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // The warning paragraph is red and uses the localized S15 text; its
                        // trailing spaces belong to the fallback string.
                        var p2 = OfficeWordAPIUtil.CreateParagraph(
                            IL8NHelper._getstring(localizationKey, "S15", "Terminated employees and third parties should have their accounts disabled " +
                                "to prevent potential unauthorized access to Cardholder Data.  The following active accounts " +
                                "designated as former employees or former third parties were identified.  These accounts " +
                                "should be disabled or removed.  "),
                            HorizontalAlignmentType.Left, true, true, false, "red");
                        doc.Body.Add(p2);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        //add the table
                        //add the heading
                        foreach (var c in categories.Keys)
                        {
                            // Each category here holds at least one topic, because categories are
                            // only added when a topic matches.
                            var topics = categories[c];

                            OfficeWordAPIUtil.AddParagraphStyle(doc, c, "Heading 3");
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                            //add table
                            int[] widths = new[] { 34, 33, 33 };

                            // Three columns sized 34, 33 and 33, which sum to 100.
                            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                            //add header row
                            Cell cellUsername = OfficeWordAPIUtil.CreateCell(
                                IL8NHelper._getstring(localizationKey, "S16", "Username"),
                                HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
                            Cell cellName = OfficeWordAPIUtil.CreateCell(
                                IL8NHelper._getstring(localizationKey, "S17", "Name"),
                                HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
                            Cell cellStatus = OfficeWordAPIUtil.CreateCell(
                                IL8NHelper._getstring(localizationKey, "S18", "Status"),
                                HorizontalAlignmentType.Left, true, false, false, widths[2], "center");
                            Row headerRow = new Row();
                            headerRow.Add(cellUsername);
                            headerRow.Add(cellName);
                            headerRow.Add(cellStatus);

                            // The header row goes in first, at index 0.
                            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);


                            //add rows
                            foreach (var t in topics)
                            {
                                // Rechecks the tag count before reading Tags[0] for the user id.
                                if (t.Tags != null && t.Tags.Count > 1)
                                {
                                    try
                                    {
                                        // A non-numeric id throws and is logged by the catch
                                        // below, so only that row is dropped.
                                        int user_id = Convert.ToInt32(t.Tags[0]);
                                        User user = ad.GetUserById(user_id);

                                        Cell cUsername = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Left, false, false, false, widths[0]);
                                        Cell cName = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, widths[1]);
                                        // The status cell shows the localized S19 text, whichever
                                        // of the two former roles was answered.
                                        Cell cStatus = OfficeWordAPIUtil.CreateCell(
                                            IL8NHelper._getstring(localizationKey, "S19", "Former Third Party"),
                                            HorizontalAlignmentType.Left, false, false, false, widths[2]);

                                        Row row = new Row();
                                        row.Add(cUsername);
                                        row.Add(cName);
                                        row.Add(cStatus);

                                        // Only the status cell is turned red; the username and
                                        // name cells keep the default colour.
                                        OfficeWordAPIUtil.ColorCellText(cStatus, "red");

                                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                                    }
                                    catch (Exception ex)
                                    {
                                        ReportLogger.Log("Error adding row: " + ex);
                                    }

                                }
                            }

                            //130-77658 if we have modern styles enabled, we'll handle formatting in a less
                            //drastic way
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                // Same modernization-dependent styling as the other tables.
                                OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);

                            }
                            else
                            {
                                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                            }

                            // Appends each category table with a spacer paragraph after it.
                            doc.Body.Add(table);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        }



                    }
                }
            }
        }

        /// <summary>
        /// Lists accounts from the compensating controls worksheet's CCW_8_1_5 topics, described in
        /// its text as having no activity in the past 30 days. Every listed account sets hasIssues.
        /// areMitigated stays true only if it was already true and every listed account has a
        /// compensating-control answer. Answered rows get a superscript asterisk, and unanswered
        /// rows are shown in red.
        /// </summary>
        private static void AddPotentialFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
                                                                                AssessmentData ad, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            var localizationKey = "Section8_1_5";

            global::NetworkAssessment.Survey.Model.Survey survey = null;

            //load the compensating controls document, since we flag inactive accounts here
            //too
            foreach (var s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                survey = s;
                break;
            }
            // Returns early without touching the flags when the worksheet is missing.
            if (survey == null)
            {
                return;
            }

            

            // Each CCW_8_1_5 topic describes one account, with its details stored in the topic's
            // tags.
            var topics = SurveyHelper.GetTopicWithId(survey, "CCW_8_1_5");

            // Holds finished rows grouped by section. Rows are built during the scan and only put
            // into tables once the section headings are written.
            Dictionary<string, List<Row>> categories = new Dictionary<string, List<Row>>();
            // Four equal widths of 25, shared by the data cells built during the scan and by the
            // header cells.
            int[] widths = new[] { 25, 25, 25, 25 };

            // Becomes true once any row has a compensating-control answer. It is shared by all
            // sections, so once set, the asterisk note follows every section's table.
            var war = false;
            foreach (var t in topics)
            {
                // Tags are read by position: 0 id, 1 username, 2 display name, 3 last state, 4
                // last login, 5 section. A topic needs at least six tags to be used.
                int userid;
                string username, displayname, laststate, lastlogin, section;

                //tags include username, display name (if exists), 
                //the last entered state, the last login,
                //            the subsection of the user account (basically Cat/Resp)
                if (t.Tags != null && t.Tags.Count > 5)
                {
                    // Any exception while building a row, including a non-numeric id in Tags[0],
                    // drops that topic silently.
                    try
                    {
                        // The parsed id is not used afterwards, but a value that fails to parse
                        // throws, which drops the topic.
                        userid = Convert.ToInt32(t.Tags[0]);
                        username = t.Tags[1];
                        displayname = t.Tags[2];
                        laststate = t.Tags[3];
                        lastlogin = t.Tags[4];
                        section = t.Tags[5];


                        //exclude system and system svc accounts
                        if (NdHelper.IsSystemUser(username, section))
                        {
                            continue;
                        }

                        // The section entry is created before the row is built. If building the
                        // row then throws, the section is left with an empty list, which the later
                        // rows.Count check skips.
                        if (categories.ContainsKey(section) == false)
                        {
                            categories.Add(section, new List<Row>());
                        }
                        Cell cUsername = OfficeWordAPIUtil.CreateCell(username, HorizontalAlignmentType.Left, false, false, false, widths[0]);
                        Cell cName = OfficeWordAPIUtil.CreateCell(displayname, HorizontalAlignmentType.Left, false, false, false, widths[1]);
                        Cell cState = OfficeWordAPIUtil.CreateCell(laststate, HorizontalAlignmentType.Left, false, false, false, widths[2]);
                        // The last-login tag is formatted through the report style, so its text
                        // depends on that style.
                        Cell cLogin = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(lastlogin), HorizontalAlignmentType.Left, false, false, false, widths[3]);

                        Row r = new Row();
                        r.Add(cUsername);
                        r.Add(cName);
                        r.Add(cState);
                        r.Add(cLogin);

                        //check for compensating control and, if found, color
                        //the status appropriately and add the question marker
                        if (string.IsNullOrEmpty(t.Response))
                        {
                            // No answer on the worksheet means the account is unmitigated, so the
                            // whole row is shown in red.
                            OfficeWordAPIUtil.ColorRowText(r, "red");
                        }
                        else
                        {
                            // An answered row is marked for the footnote. The asterisk is added to
                            // the first paragraph of the first (username) cell.
                            war = true;
                            var txt = OfficeWordAPIUtil.CreateRun("*");
                            txt.VerticalAlignment = VerticalAlignment.Superscript;
                            try
                            {
                                // Fails quietly if the first cell or its first paragraph is not of
                                // the expected type; the row is still kept, just without the
                                // asterisk.
                                var rc = r.Content[0] as Cell;
                                var para = rc.Content[0] as Paragraph;
                                para.Add(txt);
                            }
                            catch (Exception)
                            {
                                //ignore
                            }
                        }

                        // Every row that gets this far counts as an issue, whether or not it was
                        // mitigated.
                        hasIssues = true;
                        // Works as a running AND. If it starts true and the answers are "x" and
                        // then "", it goes true, then false, and stays false.
                        areMitigated = areMitigated && !string.IsNullOrEmpty(t.Response);
                        categories[section].Add(r);

                    }
                    catch (Exception)
                    {
                        //continue to next row
                    }

                }
            }

            //if rows were built, display it here
            if (categories.Count > 0)
            {
                // The red heading and intro paragraph are written once, before any section tables.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph p = new Paragraph();
                var r = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(localizationKey, "S20", "Potential Former Third Parties with Enabled Accounts"),
                    true, true, true, "red");
                p.Add(r);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The intro is built from three red runs, and only the middle run, which names the
                // worksheet, uses the extra styling flag.
                var p2 = new Paragraph();
                var r1 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(localizationKey, "S21", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled. Security exceptions for these accounts can be found in the "),
                    true, false, false, "red");
                var r2 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(localizationKey, "S22", "Compensating Controls Worksheet"),
                    true, false, true, "red");
                var r3 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(localizationKey, "S23", "."),
                    true, false, false, "red");
                p2.Add(r1);
                p2.Add(r2);
                p2.Add(r3);
                doc.Body.Add(p2);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Each section is written in the order that enumerating the dictionary's keys
                // returns.
                foreach (var c in categories.Keys)
                {
                    // A section can be empty if its only row failed part way through being built;
                    // such a section gets no heading or table.
                    var rows = categories[c];
                    //only build the section if the user was listed
                    //in the compensating controls worksheet for this section
                    if (rows.Count > 0)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, c, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                        // The header cells below all use widths[0]. All four widths are 25, so the
                        // result matches the data cells.
                        Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                        Cell cUsername = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(localizationKey, "S24", "Username"),
                            HorizontalAlignmentType.Left, true, false, false, widths[0]);

                        Cell cName = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(localizationKey, "S25", "Name"),
                            HorizontalAlignmentType.Left, true, false, false, widths[0]);

                        Cell cStatus = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(localizationKey, "S26", "Current Status"),
                            HorizontalAlignmentType.Left, true, false, false, widths[0]);

                        Cell cLogin = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(localizationKey, "S27", "Last Login"),
                            HorizontalAlignmentType.Left, true, false, false, widths[0]);

                        Row headerRow = new Row();
                        headerRow.Add(cUsername);
                        headerRow.Add(cName);
                        headerRow.Add(cStatus);
                        headerRow.Add(cLogin);

                        ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);


                        foreach (var row in rows)
                        {
                            // The pre-built rows are added here, each passing 0 where the other
                            // sections' data rows pass 1.
                            ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                        }

                        //130-77658 if we have modern styles enabled, we'll handle formatting in a less
                        //drastic way
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);

                        }
                        else
                        {
                            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                        }

                        doc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // Once any account in any section was answered, the asterisk note is
                        // printed after this table.
                        if (war)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(localizationKey, "S28", "* See Compensating Control Worksheet"),
                                HorizontalAlignmentType.Left, false, false, false);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }

                    }

                }

            }



        }

        /// <summary>
        /// Shared method between Credentialed and non-credentialed PCI report
        /// for building the Account Lockout Policy Table. and modify if there is a compensating control
        /// 8.1.6 Limit repeated access attempts by locking out the user ID after not more than six attempts
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="surveys"></param>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<global::NetworkAssessment.Survey.Model.Survey> surveys)
        {
            var localizationKey = "Section8_1_6";

            // Gets the lockout policy rows keyed by setting name; only the threshold entry is used
            // here.
            Dictionary<string, List<PolicySettingRow>> policyRows = data.GetAccountLockoutPolicyRows();
            try
            {
                // The try block rewrites the threshold text before display. Any exception thrown
                // in it is swallowed, leaving the rows as they were.
                string dictKey = "Account lockout threshold";
                if (policyRows.ContainsKey(dictKey))
                {
                    List<PolicySettingRow> targetTableRows = policyRows[dictKey];
                    foreach(var v in targetTableRows)
                    {
                        // A setting text that begins with "0 " is replaced with "Disabled" on the
                        // rows held in the dictionary. For example, "0 invalid logon attempts"
                        // becomes "Disabled".
                        if (v.setting.StartsWith("0 ")) v.setting = "Disabled";
                    }
                }
            }
            catch { }

            // Only the threshold setting goes into the table dictionary, so the table shows just
            // that setting.
            Dictionary<string, List<PolicySettingRow>> tables = new Dictionary<string, List<PolicySettingRow>>();
            if (policyRows.ContainsKey("Account lockout threshold"))
            {
                tables.Add("Account lockout threshold", policyRows["Account lockout threshold"]);
                //look for any mitigated entries
                var compControlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                // Holds the setting names treated as mitigated; at most one name is added, and it
                // makes the footnote appear.
                var mitigatedCtrlIds = new List<string>();
                // Becomes true for each unanswered topic scanned before the first answered one.
                // With answers ["", "yes"] the list gets one name and this is true; with ["yes"]
                // it stays false.
                bool hasQuestions = false;
                // With no compensating controls worksheet, the table is built with no mitigation
                // and hasQuestions false.
                if (compControlSurvey != null)
                {
                    foreach (var t in SurveyHelper.GetTopicWithId(compControlSurvey, "CCW_8_1_6"))
                    {
                        // The first answered topic marks the threshold as mitigated and stops the
                        // scan.
                        if (string.IsNullOrEmpty(t.Response) == false)
                        {
                            mitigatedCtrlIds.Add("Account lockout threshold");
                            break;
                        }
                        hasQuestions = true;
                    }
                }
                // The computer count is passed through for the policy table, along with the
                // mitigation list and the hasQuestions flag.
                var table = SecurityPolicyReport2.AddPolicyTable(doc, tables, data.ComputerList.Count, mitigatedCtrlIds, hasQuestions);
                //now check if we need to add a disclaimer
                if (mitigatedCtrlIds.Count > 0)
                {
                    // The asterisk note is added only when the threshold was marked as mitigated.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8NHelper._getstring(localizationKey, "S1", "* See Compensating Control Worksheet"),
                        HorizontalAlignmentType.Left, false, false, false);

                }

            }
        }

        /// <summary>
        /// Shared method between Credentialed and non-credentialed PCI report
        /// for building the Account Lockout Duration Table. Modify if there is a compensating
        /// control
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        /// <param name="surveys"></param>
        public static void AccountLockoutPolicyTable8_1_7(WordDocument doc, SecurityAssessment data, List<global::NetworkAssessment.Survey.Model.Survey> surveys)
        {
            // Works like the threshold table, for "Account lockout duration" and the CCW_8_1_7
            // topics. It has no "0 " rewrite step.
            var localizationKey = "Section8_1_7";

            // Gets the same lockout policy dictionary; only the duration entry is used.
            Dictionary<string, List<PolicySettingRow>> policyRows = data.GetAccountLockoutPolicyRows();
            Dictionary<string, List<PolicySettingRow>> tables = new Dictionary<string, List<PolicySettingRow>>();

            // If there is no duration entry, nothing at all is written.
            if (policyRows.ContainsKey("Account lockout duration"))
            {
                tables.Add("Account lockout duration", policyRows["Account lockout duration"]);
                //look for any mitigated entries
                var compControlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                var mitigatedCtrlIds = new List<string>();
                bool hasQuestions = false;

                if (compControlSurvey != null)
                {
                    // The scan works as in the threshold method: the first answered topic marks
                    // the setting as mitigated, and unanswered topics before it set hasQuestions.
                    foreach (var t in SurveyHelper.GetTopicWithId(compControlSurvey, "CCW_8_1_7"))
                    {
                        if (string.IsNullOrEmpty(t.Response) == false)
                        {
                            mitigatedCtrlIds.Add("Account lockout duration");
                            break;
                        }
                        hasQuestions = true;
                    }
                }

                // Passes the single-setting table dictionary, the computer count and the
                // mitigation result to the shared policy table builder.
                var table = SecurityPolicyReport2.AddPolicyTable(doc, tables, data.ComputerList.Count, mitigatedCtrlIds, hasQuestions);
                //now check if we need to add a disclaimer
                if (mitigatedCtrlIds.Count > 0)
                {
                    // The note is printed only when a compensating-control answer was found.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8NHelper._getstring(localizationKey, "S1", "* See Compensating Control Worksheet"),
                        HorizontalAlignmentType.Left, false, false, false);

                }
            }
        }


    }
}
