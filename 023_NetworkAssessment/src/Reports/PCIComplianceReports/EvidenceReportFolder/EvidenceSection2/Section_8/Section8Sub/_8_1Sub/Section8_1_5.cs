/*
 * Writes the evidence-report section for PCI requirement 8.1.5, which covers third-party user
 * accounts, into a Word document from survey answers and assessment data. AddReportSection is the
 * entry point. It writes a bookmark, a heading and a bordered requirement and guidance block, then
 * calls four private helpers in a fixed order, and each helper appends its content to the end of
 * doc.Body. Each helper takes the first survey with its title and returns without writing anything
 * when there is none. All four share the caller's hasIssues and areMitigated flags by ref; they
 * only ever set hasIssues to true and areMitigated to false, so a later step never undoes an
 * earlier finding.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;
using Run = Independentsoft.Office.Word.Run;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_1Sub
{
    /// <summary>
    /// Holds only static members, so the parameters passed to AddReportSection carry all the state
    /// for one run.
    /// </summary>
    class Section8_1_5
    {
        /// <summary>
        /// Resource group used for every IL8NHelper._getstring lookup here (keys S1 to S35, each
        /// with an English fallback). Local variables named category shadow this field in two
        /// methods, which is why the lookups write Section8_1_5.category in full.
        /// </summary>
        private static string category = "Section8_1_5";
        /// <summary>
        /// Passed to the PCI DSS requirement and guidance paragraph helpers in AddReportSection.
        /// </summary>
        private static string Maincategory = "Evidence Report";
        /// <summary>
        /// For each category of the user ID worksheet, writes a heading and a three-row table
        /// counting enabled and disabled third-party accounts, split into CDE access, no CDE access
        /// and former third party. Any enabled former third-party account is highlighted and
        /// flagged as an issue.
        /// </summary>
        private static void AddVendorSummarySection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // Only the first matching survey is used; the break stops after it, so any further
            // surveys with the same title are ignored.
            global::NetworkAssessment.Survey.Model.Survey userListSurvey = null;
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userListSurvey = survey;
                break;
            }
            // Without the worksheet, nothing is written and both flags keep the caller's values.
            if (userListSurvey == null) return;
            if (userListSurvey.Categories != null)
            {
                
                foreach (global::NetworkAssessment.Survey.Model.Category category in userListSurvey.Categories)
                {
                    // Each category gets its own heading and table, so the counts below are per
                    // category and never totalled across categories.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, category.Name, "Heading 3");

                    OfficeWordAPIUtil.AddEmptyParagraph(doc,1);

                    //columns
                    int[] table_col_width = { 60, 20, 20 };
                    //create table and populate
                    Table table = OfficeWordAPIUtil.BasicTable();
                    // The first header cell is blank because column 0 holds the row labels. The
                    // widths 60, 20 and 20 add up to 100.
                    Cell col1 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, table_col_width[0]);
                    Cell col2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S1", "# Enabled Users"), HorizontalAlignmentType.Left, true, false, false, table_col_width[1], "center");
                    Cell col3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S2", "# Disabled Users"), HorizontalAlignmentType.Left, true, false, false, table_col_width[2], "center");                  
                    Row col = new Row();
                    col.Add(col1);
                    col.Add(col2);
                    col.Add(col3);
                    OfficeWordAPIUtil.RowAddMargin(col);
                    // The header goes in with index 0, while the data rows below use AddRowToTable
                    // with 1.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, col, 0); // This is header row

                    //Data gathering
                    int enabled_third_party_cde = 0, enabled_third_party_no_cde = 0, enabled_former_third_party = 0;
                    // These six counters are declared inside the category loop, so they restart at
                    // zero for each table.
                    int disabled_third_party_cde = 0, disabled_third_party_no_cde = 0, disabled_former_third_party = 0;
                    // A category with null Topics still produces a table, showing zero in every
                    // cell.
                    if (category.Topics != null)
                    {
                        
                        foreach (Topic userTopic in category.Topics)
                        {

                            // user, status, employeeID, category, username
                            if(userTopic.Tags != null && userTopic.Tags.Count > 1)
                            {
                                // The status in Tags[1] is compared after ToUpper, so "enabled"
                                // and "Enabled" both count as enabled. Any other value, including
                                // blank, lands in the disabled column.
                                bool enabled = (userTopic.Tags[1]).ToUpper() == "ENABLED";
                                // Tags[3] is read as the username and Tags[4] as the category;
                                // both go only to the system-user check.
                                var username = userTopic.Tags[3];
                                var userCategory = userTopic.Tags[4];
                                // System users are skipped before classification, so they appear
                                // in no count.
                                if (NetworkDetectiveHelper.NdHelper.IsSystemUser(username, userCategory)) continue;
                                // Matching is exact and case-sensitive. The "Vendor" and "Third
                                // Party" wordings share one bucket, and a response matching none
                                // of the six strings (for example an unanswered topic) is counted
                                // nowhere.
                                if (userTopic.Response == "Vendor - CDE access" || userTopic.Response == "Third Party - CDE access")
                                {
                                    if (enabled)
                                    {
                                        enabled_third_party_cde++;
                                    }
                                    else
                                    {
                                        // Disabled covers every status other than "ENABLED", as
                                        // decided at the top of the loop.
                                        disabled_third_party_cde++;
                                    }
                                }
                                else if (userTopic.Response == "Vendor - no CDE access" || userTopic.Response == "Third Party - no CDE access")
                                {
                                    if (enabled)
                                    {
                                        enabled_third_party_no_cde++;
                                    }
                                    else
                                    {
                                        disabled_third_party_no_cde++;
                                    }
                                }
                                else if (userTopic.Response == "Former Vendor" || userTopic.Response == "Former Third Party")
                                {
                                    if (enabled)
                                    {
                                        enabled_former_third_party++;
                                    }
                                    else
                                    {
                                        disabled_former_third_party++;
                                    }
                                }
                            }
                        }
                    }

                    //Data printing
                    //Third party with CDE access
                    Cell col_1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S3", "Third Party - Cardholder Data Environment authorization"), HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                    // Counts are written as plain integers, so an empty bucket shows "0".
                    Cell col_2 = OfficeWordAPIUtil.CreateCell(enabled_third_party_cde.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                    Cell col_3 = OfficeWordAPIUtil.CreateCell(disabled_third_party_cde.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);                    
                    Row col_row = new Row();
                    col_row.Add(col_1);
                    col_row.Add(col_2);
                    col_row.Add(col_3);
                    OfficeWordAPIUtil.AddRowToTable(table, col_row, 1);


                    //Third party with no CDE access
                    Cell col_col1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S4", "Third Party - No Cardholder Data Environment authorization"), HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                    // Second data row: the no-CDE-access bucket, filled from the "no CDE access"
                    // responses.
                    Cell col_col2 = OfficeWordAPIUtil.CreateCell(enabled_third_party_no_cde.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                    Cell col_col3 = OfficeWordAPIUtil.CreateCell(disabled_third_party_no_cde.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);
                    Row col_col = new Row();
                    col_col.Add(col_col1);
                    col_col.Add(col_col2);
                    col_col.Add(col_col3);
                    OfficeWordAPIUtil.AddRowToTable(table, col_col, 1);


                    //Former third party
                    Cell col_col_1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S5", "Former Third Party"), HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                    // Third data row: former third parties. Its enabled count drives the highlight
                    // below.
                    Cell col_col_2 = OfficeWordAPIUtil.CreateCell(enabled_former_third_party.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                    Cell col_col_3 = OfficeWordAPIUtil.CreateCell(disabled_former_third_party.ToString(), HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);
                    Row col_col_row = new Row();
                    col_col_row.Add(col_col_1);
                    col_col_row.Add(col_col_2);
                    col_col_row.Add(col_col_3);
                    OfficeWordAPIUtil.AddRowToTable(table, col_col_row, 1);

                    // former third party users with enabled account
                    if (enabled_former_third_party > 0)
                    {
                        // Only the label and enabled-count cells turn bold red. For example, with
                        // 2 enabled and 5 disabled former third parties, "2" is highlighted and
                        // "5" stays plain. The cells are already in the row, so styling them here
                        // still changes the table.
                        OfficeWordAPIUtil.ColorCellText(col_col_1, "red");
                        OfficeWordAPIUtil.SetCellTextBoldness(col_col_row, 0, true);
                        OfficeWordAPIUtil.ColorCellText(col_col_2, "red");
                        OfficeWordAPIUtil.SetCellTextBoldness(col_col_row, 1, true);
                        // Set once per category that has an enabled former third party; later
                        // categories with none do not reset it.
                        hasIssues = true;
                        areMitigated = false;
                    }

                    // The table joins the document only after every row and highlight is in place,
                    // so it follows the heading and empty paragraph written above.
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // This text and the paragraphs after it repeat after each category's table,
                    // not once per section.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S6", "As part our regular review of system activity, we validate the list of current users and identify former third parties who may still have access.  This review involves looking at audit logs, access reports, and reviewing security incident tracking reports.  "), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // This heading and the S8 text introduce the per-domain tables that
                    // AddCurrentVendorWithEnabledAccountSection writes next.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S7", "Current Third Party with Enabled Account"), HorizontalAlignmentType.Left, true, true, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S8", "Third-party user accounts with access rights to the Cardholder Data Environment and/or system components must be disabled when not in use.  Enabled third parties that are marked as not active appear in RED BOLD in the table below."), HorizontalAlignmentType.Left);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
        }
        /// <summary>
        /// Groups the verify survey's VENDOR topics by the domain in Tags[1] and writes one table
        /// per domain listing username, display name, a fixed "Enabled" status and the topic's
        /// response. A response of "no" is highlighted and flagged.
        /// </summary>
        private static void AddCurrentVendorWithEnabledAccountSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // As in the other helpers, only the first survey with the verify title is read.
            global::NetworkAssessment.Survey.Model.Survey verifySurvey = null;
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))
            {
                verifySurvey = survey;
                break;
            }
            if (verifySurvey == null) return;


            // Keys are compared exactly, so domain names that differ only in case give separate
            // headings and tables.
            Dictionary<string, List<Topic>> topicsMap = new Dictionary<string, List<Topic>>();
            foreach (Topic vendorTopic in SurveyHelper.GetTopicWithId(verifySurvey, "VENDOR"))
            {
                // Topics with fewer than two tags are dropped, because Tags[1] supplies the domain
                // key. Tags[0] is read later as the user id.
                if (vendorTopic.Tags != null && vendorTopic.Tags.Count > 1)
                {
                    string domain = vendorTopic.Tags[1];
                    if (!topicsMap.ContainsKey(domain))
                    {
                        topicsMap.Add(domain, new List<Topic>());
                    }
                    // A topic joins its domain's list in the order GetTopicWithId returned it, and
                    // its row follows that order.
                    topicsMap[domain].Add(vendorTopic);
                }
            }

            //Loop through domain and add list of vendor topics to the doc
            foreach (var domain in topicsMap.Keys)
            {
                // Each domain becomes a Heading 3, followed by two empty-paragraph calls with
                // different arguments.
                OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //columns
                int[] table_col_width = { 25, 25, 25, 25 };

                //create table and populate
                Table table = OfficeWordAPIUtil.BasicTable();
                // Four equal widths of 25 make up the table. Header cells pass "center" as the
                // extra CreateCell argument.
                Cell col_1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S9", "Username"), HorizontalAlignmentType.Left, true, false, false, table_col_width[0], "center");
                Cell col_2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S10", "Name"), HorizontalAlignmentType.Left, true, false, false, table_col_width[1], "center");
                Cell col_3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S11", "Account Enabled/Disabled Status"), HorizontalAlignmentType.Left, true, false, false, table_col_width[2], "center");
                Cell col_4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S12", "Current Required?"), HorizontalAlignmentType.Left, true, false, false, table_col_width[3], "center");
                Row col_row = new Row();
                col_row.Add(col_1);col_row.Add(col_2);col_row.Add(col_3);col_row.Add(col_4);
                // The header row is added first and margins are applied afterward to the same Row
                // object, which is already in the table.
                OfficeWordAPIUtil.AddHeaderRowToTable(table, col_row, 0); // This is header row
                OfficeWordAPIUtil.RowAddMargin(col_row);

                // Only topics already grouped under this domain are listed in its table.
                List<Topic> topics = topicsMap[domain];
                foreach (Topic topic in topics)
                {
                    try
                    {
                        // Any exception in this block, such as a non-numeric Tags[0], skips that
                        // topic, logs the error, and lets the loop continue with the next topic.
                        int userId = Convert.ToInt32(topic.Tags[0]);
                        // Name and display name come from the assessment data by numeric id, not
                        // from the topic's tags.
                        User user = ad.GetUserById(userId);
                        // The domain key is passed as the category argument of the system-user
                        // check, and matches are skipped.
                        if (NetworkDetectiveHelper.NdHelper.IsSystemUser(user.UserName, domain)) continue;


                        Cell _col_1 = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                        Cell _col_2 = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                        // The status column always shows the localized "Enabled" label; no account
                        // status is read here.
                        Cell _col_3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S13", "Enabled"), HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);
                        // The raw survey answer is shown unchanged in the "Current Required?"
                        // column.
                        Cell _col_4 = OfficeWordAPIUtil.CreateCell(topic.Response, HorizontalAlignmentType.Left, false, false, false, table_col_width[3]);

                        Row _col_row = new Row();
                        _col_row.Add(_col_1); _col_row.Add(_col_2); _col_row.Add(_col_3); _col_row.Add(_col_4);
                        OfficeWordAPIUtil.AddRowToTable(table, _col_row, 1);

                        // The check is case-insensitive, so "No" and "NO" both match. The row is
                        // already in the table, so the styling still shows. If ToUpper throws, the
                        // row stays in the table unstyled and the catch logs the error.
                        if (topic.Response.ToUpper() == "NO")
                        {
                            OfficeWordAPIUtil.SetRowTextBoldness(_col_row, true);
                            OfficeWordAPIUtil.ColorRowText(_col_row, "red");
                            hasIssues = true;
                            areMitigated = false;
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding row: " + e);
                    }
                }
                // The style is applied after all rows are added, so it covers every row including
                // highlighted ones.
                OfficeWordAPIUtil.ApplyTableStyle(table, 1);

                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Collects enabled accounts whose worksheet response is "Former Vendor" or "Former Third
        /// Party", grouped by worksheet category. If any exist, writes a red heading and
        /// explanation, then one table per category.
        /// </summary>
        private static void AddFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // This reads the same user ID worksheet as AddVendorSummarySection, and again only the
            // first match.
            global::NetworkAssessment.Survey.Model.Survey userListSurvey = null;
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userListSurvey = survey;
                break;
            }
            if (userListSurvey == null) return;

            // A category gets a key only when it has at least one match, so every table written
            // later has at least one row.
            Dictionary<string, List<Topic>> topicsMap = new Dictionary<string, List<Topic>>();
            if (userListSurvey.Categories != null)
            {
                foreach (global::NetworkAssessment.Survey.Model.Category category in userListSurvey.Categories)
                {
                    // The category name serves as the domain label for the heading and grouping.
                    string domain = category.Name;
                    if (category.Topics != null)
                    {
                        foreach (Topic userTopic in category.Topics)
                        {
                            //user, status, employeeID, category, username
                            if (NetworkDetectiveHelper.NdHelper.IsSystemUser(userTopic.Name, userTopic.CategoryId)) continue;
                            if (userTopic.Tags != null && userTopic.Tags.Count > 1)
                            {
                                // Uses the same case-insensitive test as the summary: only
                                // "ENABLED" after ToUpper counts as enabled.
                                bool enabled = userTopic.Tags[1].ToUpper() == "ENABLED";
                                // Both branches require enabled, so this matches an enabled
                                // account with either exact former-vendor wording. Disabled former
                                // accounts are left out.
                                if (((userTopic.Response == "Former Vendor") && enabled) || ((userTopic.Response == "Former Third Party") && enabled))
                                {
                                    if (!topicsMap.ContainsKey(domain))
                                    {
                                        topicsMap.Add(domain, new List<Topic>());
                                    }
                                    topicsMap[domain].Add(userTopic);
                                }
                            }
                        }
                    }
                }
            }

            ///Add paragraph if there are any issues
            if (topicsMap.Count > 0)
            {

                // Flags are set once when any category matched, however many accounts were found.
                hasIssues = true;
                areMitigated = false;

                Paragraph heading = new Paragraph();
                // The heading run is red and gets the same three boolean flags as other emphasised
                // headings in this file.
                Run headingRun = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S14", "Former Third Parties with Enabled Accounts"), true, true, true, "red");
                heading.Add(headingRun);
                doc.Body.Add(heading);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The explanatory paragraph is also red. It is built with CreateParagraph and
                // added directly to the body.
                Paragraph informationParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S15", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data.  The following active accounts designated as former employees or former third parties were identified.  These accounts should be disabled or removed.  "), HorizontalAlignmentType.Left, true, true, false, "red");

                doc.Body.Add(informationParagraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Tables follow the heading and explanation, one per category that had a match.
                foreach (string domain in topicsMap.Keys)
                {
                    List<Topic> topics = topicsMap[domain];
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    //columns
                    int[] table_col_width = { 34, 33, 33 };
                    //create table and populate
                    Table table = OfficeWordAPIUtil.BasicTable();
                    Cell col_1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S16", "Username"), HorizontalAlignmentType.Left, true, false, false, table_col_width[0], "center");
                    Cell col_2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S17", "Name"), HorizontalAlignmentType.Left, true, false, false, table_col_width[1], "center");
                    Cell col_3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S18", "Status"), HorizontalAlignmentType.Left, true, false, false, table_col_width[2], "center");
                    Row col_row = new Row();
                    col_row.Add(col_1);col_row.Add(col_2);col_row.Add(col_3);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, col_row, 0); // This is header row
                    OfficeWordAPIUtil.RowAddMargin(col_row);

                    foreach (Topic topic in topics)
                    {
                        // Every listed topic already passed this tag check when it was collected,
                        // so this check never skips one.
                        if (topic.Tags != null && topic.Tags.Count > 1)
                        {
                            try
                            {
                                //user, status, employeeID, category, username
                                int userId = Convert.ToInt32(topic.Tags[0]);
                                // Name and display name come from the assessment data via the
                                // numeric id in Tags[0]. A failure is caught below and only that
                                // row is lost.
                                User user = ad.GetUserById(userId);

                                Cell _col_1 = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                                Cell _col_2 = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                                // The status column always shows the localized "Former Third
                                // Party" label in red, whichever of the two former responses
                                // matched.
                                Cell _col_3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S19", "Former Third Party"), HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);

                                Row _col_row = new Row();
                                _col_row.Add(_col_1);_col_row.Add(_col_2);_col_row.Add(_col_3);
                                // Colour is set before the row is added; the cell object is the
                                // one placed in the table.
                                OfficeWordAPIUtil.ColorCellText(_col_3, "red");
                                OfficeWordAPIUtil.AddRowToTable(table, _col_row, 1);
                            }
                            catch (Exception e)
                            {
                                // Errors are logged and the loop continues. If every row fails,
                                // the table is still added with only its header.
                                ReportLogger.Log("Error adding row: " + e);
                            }
                        }
                    }
                    // The table style is applied once all rows are in place, just before the table
                    // is added to the body.
                    OfficeWordAPIUtil.ApplyTableStyle(table, 1);

                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
        }
        /// <summary>
        /// Reads CCW_8_1_5 topics from the compensating controls worksheet and lists each
        /// non-system account by category with its status and formatted last login. Rows with no
        /// response are red; rows with a response get a superscript asterisk pointing to the
        /// worksheet.
        /// </summary>
        private static void AddPotentialFormerVendorsWithEnabledAccountsSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            // Only the first compensating controls worksheet is read; without it the method writes
            // nothing.
            global::NetworkAssessment.Survey.Model.Survey compensatingControlsWorksheetSurvey = null;
            foreach (var survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                compensatingControlsWorksheetSurvey = survey;
                break;
            }
            if (compensatingControlsWorksheetSurvey == null) return;

            // Each topic here stands for one account. Its tags carry the user's details and its
            // Response holds any recorded exception.
            List<Topic> topics = SurveyHelper.GetTopicWithId(compensatingControlsWorksheetSurvey, "CCW_8_1_5");
            // Rows are built before any table exists, so they are kept per category and placed
            // into tables after the loop.
            Dictionary<string, List<Row>> rowMap = new Dictionary<string, List<Row>>();
            int[] table_col_width = { 25, 25, 25, 25 };
            // This one flag covers every category. Once any row gets an asterisk, the footnote
            // appears under every table written below.
            bool rowMarkedWithAsterik = false;
            foreach (Topic topic in topics)
            {
                // Six tags are required because indices 0 to 5 are all read below. Topics with
                // fewer are ignored.
                if (topic.Tags != null && topic.Tags.Count > 5)
                {
                    try
                    {
                        //userId, username, name, status, lastLogin, category
                        int userId = Convert.ToInt32(topic.Tags[0]);
                        string username = topic.Tags[1];
                        string name = topic.Tags[2];
                        string status = topic.Tags[3];
                        string lastLogin = topic.Tags[4];
                        string category = topic.Tags[5];


                        // System users are skipped before a key is created, so a category holding
                        // only system users gets no table.
                        if (NetworkDetectiveHelper.NdHelper.IsSystemUser(username, category)) continue;

                        // The key is created before the row is built. If a later step throws, the
                        // category keeps an empty list, which the rows.Count check below skips.
                        if (!rowMap.ContainsKey(category))
                        {
                            rowMap.Add(category, new List<Row>());
                        }
                        Cell col_1 = OfficeWordAPIUtil.CreateCell(username, HorizontalAlignmentType.Left, false, false, false, table_col_width[0]);
                        Cell col_2 = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Left, false, false, false, table_col_width[1]);
                        Cell col_3 = OfficeWordAPIUtil.CreateCell(status, HorizontalAlignmentType.Left, false, false, false, table_col_width[2]);
                        // The lastLogin tag is formatted through the report style rather than
                        // shown raw.
                        Cell col_4 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(lastLogin), HorizontalAlignmentType.Left, false, false, false, table_col_width[3]);
                        Row row = new Row();
                        row.Add(col_1);row.Add(col_2);row.Add(col_3);row.Add(col_4);

                        // An empty or null response means no compensating control was recorded, so
                        // the whole row turns red.
                        if (string.IsNullOrEmpty(topic.Response))
                        {
                            OfficeWordAPIUtil.ColorRowText(row, "red");
                        }
                        else
                        {
                            rowMarkedWithAsterik = true;
                            // The asterisk is a superscript run appended to the first paragraph of
                            // the username cell, relying on CreateCell putting a Paragraph first.
                            // If the cast or index fails, the row is kept without an asterisk.
                            var asteric = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                            asteric.VerticalAlignment = VerticalAlignment.superScript;
                            try
                            {
                                var firstCell = (Cell)row.Content[0];
                                var cellParagraph = (Paragraph)firstCell.Content[0];
                                cellParagraph.Add(asteric);
                            }
                            catch (Exception ex)
                            {

                            }
                        }


                        // Every listed row counts as an issue, answered or not.
                        hasIssues = true;
                        // areMitigated stays true only if it was true on entry and every listed
                        // row has a response. For example, with responses "approved" then "", it
                        // goes true, then false, and stays false.
                        areMitigated = (areMitigated && !string.IsNullOrEmpty(topic.Response));
                        // Any exception before this line leaves the row out; the empty catch
                        // records nothing.
                        rowMap[category].Add(row);
                    }
                    catch (Exception e)
                    {

                    }
                }
            }

            // The red heading and introduction are written once, and only when at least one
            // category key exists.
            if (rowMap.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph heading = new Paragraph();
                Run headingRun = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S20", "Potential Former Third Parties with Enabled Accounts"), true, true, true, "red");
                heading.Add(headingRun);
                doc.Body.Add(heading);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph paragraph = new Paragraph();
                // The sentence is split into three runs so that the worksheet name can carry
                // different formatting flags from the text around it.
                Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S21", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled. Security exceptions for these accounts can be found in the "), true, false, false, "red");
                Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S22", "Compensating Controls Worksheet"), true, false, true, "red");
                Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S23", "."), true, false, false, "red");
                paragraph.Add(run1);paragraph.Add(run2);paragraph.Add(run3);
                doc.Body.Add(paragraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // One table per category that has rows, written after the shared introduction.
            foreach (string domain in rowMap.Keys)
            {
                List<Row> rows = rowMap[domain];
                // Lists left empty by an exception after key creation are skipped, so no
                // header-only table appears.
                if (rows.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Table table = OfficeWordAPIUtil.BasicTable();
                    // Header cells here get no "center" argument, unlike the other tables in this
                    // file.
                    Cell col_1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S24", "Username"), HorizontalAlignmentType.Left, true, false, false, table_col_width[0]);
                    Cell col_2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S25", "Name"), HorizontalAlignmentType.Left, true, false, false, table_col_width[1]);
                    Cell col_3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S26", "Current Status"), HorizontalAlignmentType.Left, true, false, false, table_col_width[2]);
                    Cell col_4 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S27", "Last Login"), HorizontalAlignmentType.Left, true, false, false, table_col_width[3]);
                    Row col_row = new Row();
                    col_row.Add(col_1);col_row.Add(col_2);col_row.Add(col_3);col_row.Add(col_4);
                    // The header goes in at index 0. Margins are then applied to the same Row
                    // object, as in the other helpers.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, col_row, 0); // This is header row
                    OfficeWordAPIUtil.RowAddMargin(col_row);

                    foreach (Row row in rows)
                    {
                        // Prebuilt rows, already coloured or marked, go straight into
                        // table.Content rather than through AddRowToTable.
                        table.Content.Add(row);
                    }

                    OfficeWordAPIUtil.ApplyTableStyle(table, 1);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // The footnote depends on the method-wide flag, so a table whose own rows have
                    // no asterisk still gets it if another category had one.
                    if (rowMarkedWithAsterik)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S28", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Left);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }
                }
            }
        }
        /// <summary>
        /// Public entry point. Writes the bookmark, heading, requirement and guidance block, and an
        /// intro sentence, then the four helper sections in order. hasIssues and areMitigated are
        /// passed through by ref, so the caller sees their combined result.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            // The bookmark goes before the heading, so the named location is where this section
            // starts.
            OfficeWordAPIUtil.AddBookmark("Section2.8.1.5", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The heading text contains a tab between the number and the title.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S29", "2.8.1.5\t- Third Party User ID Management, System Component Access, and Monitoring"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // A leading space is put before the localized requirement number.
            Paragraph pciRequirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8N.IL8NHelper._getstring(Section8_1_5.category, "S30", "8.1.5"),
                IL8N.IL8NHelper._getstring(Section8_1_5.category, "S31", "Manage IDs used by third parties to access, support, or maintain system components via remote access as follows:"), Maincategory);
            Paragraph bullet1 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S32", "*  Enabled only during the time period needed and disabled when not in use."), HorizontalAlignmentType.Left, false, false, false);
            Paragraph bullet2 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S33", "*  Monitored when in use."), HorizontalAlignmentType.Left, false, false, false);
            // The empty paragraph separates the requirement bullets from the guidance inside the
            // bordered block.
            Paragraph emptyParagraph = new Paragraph();
            Paragraph pciGuidanceParagraph = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8N.IL8NHelper._getstring(Section8_1_5.category, "S34", "Allowing vendors to have 24/7 access into your network in case they need to support your systems increases the chances of unauthorized access, either from a user in the vendor's environment or from a malicious individual who finds and uses this always-available external entry point into your network. Enabling access only for the time periods needed, and disabling it as soon as it is no longer needed, helps prevent misuse of these connections. Monitoring of vendor access provides assurance that vendors are accessing only the systems necessary and only during approved time frames."), Maincategory);
            // The list order is the order the paragraphs appear inside the border.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { pciRequirementParagraph, bullet1, bullet2, emptyParagraph, pciGuidanceParagraph });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Fixed statement, written whatever the survey contents are.
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(Section8_1_5.category, "S35", "We employ the use of Windows Authenticated users as a means for unique user identification, including third parties."), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The summary runs first; its closing text introduces the current third-party tables
            // written by the next call.
            AddVendorSummarySection(doc, surveys, ad, ref hasIssues, ref areMitigated);

            // Writes one table per domain found among the verify survey's VENDOR topics.
            AddCurrentVendorWithEnabledAccountSection(doc, surveys, ad, ref hasIssues, ref areMitigated);

            // Adds content only when enabled former third-party accounts exist.
            AddFormerVendorsWithEnabledAccountsSection(doc, surveys, ad, ref hasIssues, ref areMitigated);

            // Runs last and is the only helper that needs reportStyle, for formatting last-login
            // dates. Its areMitigated update can only keep or clear the flag.
            AddPotentialFormerVendorsWithEnabledAccountsSection(doc, surveys, ad, reportStyle, ref hasIssues, ref areMitigated);
        }
    }
}
