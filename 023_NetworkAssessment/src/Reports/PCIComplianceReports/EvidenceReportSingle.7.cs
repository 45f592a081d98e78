/*
 * Builds three vendor-account sections of a PCI evidence Word document and two account lockout
 * policy tables. Each vendor section takes the first survey with a given title and collects topics
 * whose string tags carry user ids, vendor names or account details. It groups those topics by
 * vendor in a dictionary, then writes a heading and a table for each vendor. The vendor sections
 * share two ref flags with their caller: hasIssues is only ever set to true here, and areMitigated
 * is only ever set to false or lowered, so the caller can chain the sections and read one combined
 * result. The lockout methods filter the assessment's policy rows down to one setting each and
 * mark it mitigated from compensating control answers.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.SectionProperties;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Writes one table per vendor listing that vendor's user accounts from the first survey
        /// titled TITLE_VERIFYQ, together with the answer to whether each account is currently
        /// required. A "NO" answer flags the section as having an unmitigated issue. If no such
        /// survey exists, nothing is written and the flags are untouched.
        /// </summary>
        private static void AddCurrentVendorWithEnabledAccountSection(
            WordDocument doc,
            List<Survey.Model.Survey> surveys,
            SQLite.Data.AssessmentData ad,
            ref bool hasIssues,
            ref bool areMitigated)
        {
            // All three vendor sections read their localized strings under this one section key,
            // so their string ids S9 to S28 are kept distinct across the methods.
            var sectionLocKey = "Section8_1_5";

            Survey.Model.Survey usersSurvey = null;
            // Only the first survey returned is used because the loop breaks at once; usersSurvey
            // stays null when none match.
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))
            {
                usersSurvey = s;
                break;
            }

            if (usersSurvey != null)
            {
                // Group users by vendor
                Dictionary<string, List<Topic>> vendorUsersDict = new Dictionary<string, List<Topic>>();

                List<Topic> users = SurveyHelper.GetTopicWithId(usersSurvey, "VENDOR");
                foreach (Topic t in users)
                {
                    // Tags[0] holds the user id and Tags[1] the vendor name, so topics with fewer
                    // than two tags cannot be placed and are dropped without a log entry.
                    if (t.Tags != null && t.Tags.Count > 1)
                    {
                        string vendorName = t.Tags[1];

                        // Vendor names are grouped with the default case-sensitive comparer, so
                        // "Acme" and "ACME" produce two separate headings and tables.
                        if (!vendorUsersDict.ContainsKey(vendorName))
                        {
                            vendorUsersDict.Add(vendorName, new List<Topic>());
                        }

                        vendorUsersDict[vendorName].Add(t);
                    }
                }
                
                // Create a table for each vendor
                foreach (string vendor in vendorUsersDict.Keys)
                {
                    // Add vendor name as heading
                    OfficeWordAPIUtil.AddParagraphStyle(doc, vendor, "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Four equal widths that add up to 100, one for each header and value cell
                    // below.
                    int[] colWidths = { 25, 25, 25, 25 };
                    Table table = OfficeWordAPIUtil.BasicTable();

                    Cell usernameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S9", "Username"), HorizontalAlignmentType.Center, true, false, false, colWidths[0], "center");
                    Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S10", "Name"), HorizontalAlignmentType.Center, true, false, false, colWidths[1], "center");
                    Cell statusCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S11", "Account Enabled/Disabled Status"), HorizontalAlignmentType.Center, true, false, false, colWidths[2], "center");
                    Cell currentRequiredCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S12", "Current Required?"), HorizontalAlignmentType.Center, true, false, false, colWidths[3], "center");

                    Row headerRow = new Row();
                    headerRow.Add(usernameCell);
                    headerRow.Add(nameCell);
                    headerRow.Add(statusCell);
                    headerRow.Add(currentRequiredCell);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);
                    OfficeWordAPIUtil.RowAddMargin(headerRow);

                    // Add user rows for this vendor
                    List<Topic> vendorUsers = vendorUsersDict[vendor];

                    // A vendor whose users are all skipped or fail still gets its heading and a
                    // table holding only the header row.
                    foreach (Topic topic in vendorUsers)
                    {
                        try
                        {
                            // Throws FormatException for a non-numeric tag, which the catch below
                            // logs before moving on to the next user.
                            int userId = Convert.ToInt32(topic.Tags[0]);
                            User user = ad.GetUserById(userId);

                            // System accounts are left out of the table entirely, so a "NO" answer
                            // on one of them never raises an issue.
                            if (NdHelper.IsSystemUser(user.UserName, vendor))
                                continue;

                            Cell usernameValueCell = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Center, false, false, false, colWidths[0], "");
                            Cell nameValueCell = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                            // The status column always shows the localized "Enabled" text; it is
                            // not read from the user record.
                            Cell statusValueCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S13", "Enabled"), HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
                            // The answer is shown as entered; only its uppercased form is compared
                            // below.
                            Cell responseValueCell = OfficeWordAPIUtil.CreateCell(topic.Response, HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");

                            Row userRow = new Row();
                            userRow.Add(usernameValueCell);
                            userRow.Add(nameValueCell);
                            userRow.Add(statusValueCell);
                            userRow.Add(responseValueCell);
                            OfficeWordAPIUtil.AddRowToTable(table, userRow, 1);

                            // The comparison ignores case, so "no", "No" and "NO" all mark the
                            // row. A null Response throws here and goes to the catch, and by then
                            // the row is already in the table.
                            if (topic.Response.ToUpper() == "NO")
                            {
                                OfficeWordAPIUtil.SetRowTextBoldness(userRow, true);
                                OfficeWordAPIUtil.ColorRowText(userRow, "red");
                                // No method in this file sets areMitigated back to true, so a
                                // single account that is not currently required leaves the whole
                                // section unmitigated.
                                hasIssues = true;
                                areMitigated = false;
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure for one user, such as a bad id or a null user record, is
                            // logged and affects only that user's row; the remaining users and
                            // vendors still render.
                            ReportLogger.Log("Error adding row: " + e);
                        }
                    }

                    // Styling is applied only after all rows are in place, and then the finished
                    // table is appended to the body.
                    OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
        }

        /// <summary>
        /// Lists accounts from the first survey titled TITLE_USERIDWORKSHEET that were answered as
        /// a former vendor or former third party but are still enabled, with one table per
        /// worksheet category. Finding any such account always flags an unmitigated issue. If there
        /// are none, nothing at all is written.
        /// </summary>
        private static void AddFormerVendorsWithEnabledAccountsSection(
            WordDocument doc,
            List<Survey.Model.Survey> surveys,
            SQLite.Data.AssessmentData ad,
            ref bool hasIssues,
            ref bool areMitigated)
        {
            var sectionLocKey = "Section8_1_5";

            // Find User ID Worksheet
            Survey.Model.Survey userIdSurvey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userIdSurvey = s;
                break;
            }

            if (userIdSurvey != null)
            {
                // Group users by vendor
                Dictionary<string, List<Topic>> vendorUsersDict = new Dictionary<string, List<Topic>>();

                // Get all enabled users with Response == "Former Vendor" or Response == "Former Third Party"
                if (userIdSurvey.Categories != null)
                {
                    // Categories act as the vendor grouping here, and each category name becomes a
                    // table heading.
                    foreach (Category category in userIdSurvey.Categories)
                    {
                        string categoryName = category.Name;
                        if (category.Topics != null)
                        {
                            foreach (Topic topic in category.Topics)
                            {
                                // Skip if system user
                                if (NdHelper.IsSystemUser(topic.Name, topic.CategoryId))
                                    continue;

                                // Tags[1] carries the account state, and Tags[0], read later,
                                // carries the user id.
                                if (topic.Tags != null && topic.Tags.Count > 1)
                                {
                                    // ToUpper makes the check case-insensitive, so "Enabled" and
                                    // "ENABLED" both count, while "Disabled" or any other word
                                    // does not.
                                    bool isEnabled = topic.Tags[1].ToUpper() == "ENABLED";
                                    // The response must match one of the two phrases exactly,
                                    // including case and spacing; "former vendor" in lowercase is
                                    // not grouped.
                                    if ((topic.Response == "Former Vendor" && isEnabled) || (topic.Response == "Former Third Party" && isEnabled))
                                    {
                                        if (!vendorUsersDict.ContainsKey(categoryName))
                                        {
                                            vendorUsersDict.Add(categoryName, new List<Topic>());
                                        }
                                        vendorUsersDict[categoryName].Add(topic);
                                    }
                                }
                            }
                        }
                    }
                }

                // Ignore if there are no potential issues
                if (vendorUsersDict.Count > 0)
                {
                    // Mark the vendors you have identified as former, but still have enabled accounts
                    hasIssues = true;
                    // The flags are set as soon as grouping finds a match, before any row is
                    // built, so they stay set even if every row later fails to render.
                    areMitigated = false;

                    // The title and help text are written once, above all vendor tables, and only
                    // because at least one account was grouped.
                    Run enabledFormerVendorsTitle = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(sectionLocKey, "S14", "Former Third Parties with Enabled Accounts"), true, true, true, "red");
                    Paragraph enabledFormerVendorsTitleParagraph = new Paragraph();
                    enabledFormerVendorsTitleParagraph.Add(enabledFormerVendorsTitle);
                    doc.Body.Add(enabledFormerVendorsTitleParagraph);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Add some help text
                    Paragraph enabledFormerVendorsInfo = OfficeWordAPIUtil.CreateParagraph(
                        IL8N.IL8NHelper._getstring(sectionLocKey, "S15", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data.  The following active accounts designated as former employees or former third parties were identified.  These accounts should be disabled or removed.  "),
                        HorizontalAlignmentType.Center, true, true, false, "red");
                    doc.Body.Add(enabledFormerVendorsInfo);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Create a table for each vendor
                    foreach (string vendor in vendorUsersDict.Keys)
                    {
                        List<Topic> vendorUsers = vendorUsersDict[vendor];

                        // Add vendor name as heading
                        OfficeWordAPIUtil.AddParagraphStyle(doc, vendor, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        // Three widths summing to 100; this table has no column for the required
                        // answer.
                        int[] colWidths = { 34, 33, 33 };

                        var table = OfficeWordAPIUtil.BasicTable();

                        var usernameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S16", "Username"), HorizontalAlignmentType.Center, true, false, false, colWidths[0], "center");
                        var nameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S17", "Name"), HorizontalAlignmentType.Center, true, false, false, colWidths[1], "center");
                        var statusCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S18", "Status"), HorizontalAlignmentType.Center, true, false, false, colWidths[2], "center");

                        var headerRow = new Row();
                        headerRow.Add(usernameCell);
                        headerRow.Add(nameCell);
                        headerRow.Add(statusCell);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);
                        OfficeWordAPIUtil.RowAddMargin(headerRow);


                        // Add user rows for this vendor
                        foreach (Topic topic in vendorUsers)
                        {
                            if (topic.Tags != null && topic.Tags.Count > 1)
                            {
                                try
                                {
                                    // Tags[0] must parse as an integer user id. The row then shows
                                    // the username and display name from the assessment data, not
                                    // the topic name.
                                    int userId = Convert.ToInt32(topic.Tags[0]);
                                    User user = ad.GetUserById(userId);

                                    var usernameValueCell = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Center, false, false, false, colWidths[0], "");
                                    var nameValueCell = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                                    // Every row shows the localized "Former Third Party" label,
                                    // including accounts whose answer was "Former Vendor".
                                    var statusValueCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S19", "Former Third Party"), HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");

                                    var userRow = new Row();
                                    userRow.Add(usernameValueCell);
                                    userRow.Add(nameValueCell);
                                    userRow.Add(statusValueCell);
                                    // Only the status cell is coloured red; the username and name
                                    // keep the default colour.
                                    OfficeWordAPIUtil.ColorCellText(statusValueCell, "red");
                                    OfficeWordAPIUtil.AddRowToTable(table, userRow, 1);
                                }
                                catch (Exception e)
                                {
                                    // A bad id or an unreadable user record drops only that one
                                    // row; the flags set above are not changed back.
                                    ReportLogger.Log("Error adding row: " + e);
                                }
                            }
                        }

                        OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                        doc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Lists accounts from Compensating Controls Worksheet topics with id CCW_8_1_5, grouped by
        /// vendor, using the account details stored in each topic's tags. Rows without a worksheet
        /// answer are red and leave the section unmitigated. Answered rows get a superscript star
        /// that points to the worksheet. reportStyle is used only to format last-login dates.
        /// </summary>
        private static void AddPotentialFormerVendorsWithEnabledAccountsSection(
            WordDocument doc,
            List<Survey.Model.Survey> surveys,
            SQLite.Data.AssessmentData ad,
            NetworkAssessment.style.IReportStyle reportStyle,
            ref bool hasIssues,
            ref bool areMitigated)
        {
            var sectionLocKey = "Section8_1_5";

            // Get Compensating Controls Worksheet survey
            Survey.Model.Survey controlsSurvey = null;
            foreach (Survey.Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
            {
                controlsSurvey = s;
                break;
            }

            // Without the worksheet there is nothing to list, and the flags stay as they were.
            if (controlsSurvey == null) return;

            // Get potential compensating controls topics
            List<Topic> compensatingTopics = SurveyHelper.GetTopicWithId(controlsSurvey, "CCW_8_1_5");

            // Group by vendor
            Dictionary<string, List<Row>> vendorUsersDict = new Dictionary<string, List<Row>>();

            // Create table rows for each topic
            int[] colWidths = { 25, 25, 25, 25 };
            // This value is shared across all vendors: one answered row anywhere makes every
            // vendor table below carry the footnote.
            bool showMitigated = false;

            foreach (Topic topic in compensatingTopics)
            {
                // At least six tags are needed, in this order: id, username, display name, status,
                // last login and vendor. Shorter topics are skipped without a log entry.
                if (topic.Tags != null && topic.Tags.Count > 5)
                {
                    try
                    {
                        // The parsed id is not displayed, but a non-numeric first tag still
                        // throws, and the empty catch below then drops the whole topic silently.
                        int rid = Convert.ToInt32(topic.Tags[0]);
                        string username = topic.Tags[1];
                        string name = topic.Tags[2];
                        string status = topic.Tags[3];
                        string lastLogin = topic.Tags[4];
                        string vendor = topic.Tags[5];

                        // The system-user test here uses the tag values. Skipped accounts neither
                        // appear in the tables nor affect the flags.
                        if (NdHelper.IsSystemUser(username, vendor))
                            continue;

                        // The vendor key is created before the cells are built, so if building the
                        // row throws, that vendor keeps an empty list; the count check at render
                        // time skips it.
                        if (!vendorUsersDict.ContainsKey(vendor))
                        {
                            vendorUsersDict.Add(vendor, new List<Row>());
                        }

                        var usernameCell = OfficeWordAPIUtil.CreateCell(username, HorizontalAlignmentType.Center, false, false, false, colWidths[0], "");
                        var nameCell = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                        var statusCell = OfficeWordAPIUtil.CreateCell(status, HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
                        // The raw last-login tag is passed through the report style's date
                        // formatting.
                        var lastLoginCell = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(lastLogin), HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");

                        var userRow = new Row();
                        userRow.Add(usernameCell);
                        userRow.Add(nameCell);
                        userRow.Add(statusCell);
                        userRow.Add(lastLoginCell);
                        // An empty or null worksheet answer means the account has no documented
                        // compensating control.
                        if (string.IsNullOrEmpty(topic.Response))
                        {
                            OfficeWordAPIUtil.ColorRowText(userRow, "red");
                        }
                        else
                        {
                            // Any answer counts as mitigation. The star is appended to the first
                            // paragraph of the first cell, right after the username.
                            showMitigated = true;

                            Independentsoft.Office.Word.Run mitigatedItemsStar = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                            mitigatedItemsStar.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
                            // If the first cell has no paragraph, the cast or index fails and the
                            // error is ignored, so the row is kept without its star.
                            try
                            {
                                ((userRow.Content[0] as Cell).Content[0] as Paragraph).Add(mitigatedItemsStar);
                            }
                            catch (Exception)
                            { }
                        }

                        // Mark that we found potenial issues, 
                        // If not mitigated, mark as unmitigated
                        hasIssues = true;
                        // Starts from the caller's value and can only fall. For example, entering
                        // with true and answers "Approved" then "" gives true after the first
                        // topic and false after the second, and it stays false.
                        areMitigated = areMitigated && !string.IsNullOrEmpty(topic.Response);

                        // Rows are stored here rather than placed in a table because the tables
                        // are built only after every topic has been read.
                        vendorUsersDict[vendor].Add(userRow);
                    }
                    catch (Exception)
                    {
                    }
                }
            }


            // If no topic qualified, no title, help text or table is written.
            if (vendorUsersDict.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Paragraph enabledPotentialFormerVendorsTitleParagraph = new Paragraph();

                Independentsoft.Office.Word.Run enabledPotentialFormerVendorsTitle = OfficeWordAPIUtil.CreateRunColor(
                    IL8N.IL8NHelper._getstring(sectionLocKey, "S20", "Potential Former Third Parties with Enabled Accounts"), true, true, true, "red");
                enabledPotentialFormerVendorsTitleParagraph.Add(enabledPotentialFormerVendorsTitle);

                doc.Body.Add(enabledPotentialFormerVendorsTitleParagraph);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Add some help text
                Paragraph enabledPotentialFormerVendorsInfo = new Paragraph();

                // The help text is split into three runs so that the worksheet name in the middle
                // can carry different formatting from the text around it.
                Independentsoft.Office.Word.Run text = OfficeWordAPIUtil.CreateRunColor(
                    IL8N.IL8NHelper._getstring(sectionLocKey, "S21", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled. Security exceptions for these accounts can be found in the "),
                    true, false, false, "red");

                Independentsoft.Office.Word.Run link = OfficeWordAPIUtil.CreateRunColor(
                    IL8N.IL8NHelper._getstring(sectionLocKey, "S22", "Compensating Controls Worksheet"), true, false, true, "red");

                Independentsoft.Office.Word.Run period = OfficeWordAPIUtil.CreateRunColor(
                    IL8N.IL8NHelper._getstring(sectionLocKey, "S23", "."), true, false, false, "red");

                enabledPotentialFormerVendorsInfo.Add(text);
                enabledPotentialFormerVendorsInfo.Add(link);
                enabledPotentialFormerVendorsInfo.Add(period);

                doc.Body.Add(enabledPotentialFormerVendorsInfo);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Create a table for each vendor
                foreach (string vendor in vendorUsersDict.Keys)
                {
                    List<Row> vendorUsers = vendorUsersDict[vendor];

                    // A vendor's list can be empty when its only row threw while being built; such
                    // vendors get no heading or table.
                    if (vendorUsers.Count > 0)
                    {
                        // Add vendor name as heading
                        OfficeWordAPIUtil.AddParagraphStyle(doc, vendor, "Heading 3");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Table table = OfficeWordAPIUtil.BasicTable();

                        var usernameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S24", "Username"), HorizontalAlignmentType.Center, true, false, false, 25, "");
                        var nameCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S25", "Name"), HorizontalAlignmentType.Center, true, false, false, 25, "");
                        var statusCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S26", "Current Status"), HorizontalAlignmentType.Center, true, false, false, 25, "");
                        var lastLoginCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(sectionLocKey, "S27", "Last Login"), HorizontalAlignmentType.Center, true, false, false, 25, "");

                        var headerRow = new Row();
                        headerRow.Add(usernameCell);
                        headerRow.Add(nameCell);
                        headerRow.Add(statusCell);
                        headerRow.Add(lastLoginCell);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);
                        OfficeWordAPIUtil.RowAddMargin(headerRow);

                        // Add user rows for this vendor
                        foreach (var userRow in vendorUsers)
                        {
                            // The prebuilt rows, already coloured or starred, are appended
                            // directly after the header row.
                            table.Content.Add(userRow);
                        }

                        OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
                        doc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        // The footnote is printed after each vendor table, not once at the end.
                        if (showMitigated)
                        {
                            OfficeWordAPIUtil.AddParagraph(
                                doc, IL8N.IL8NHelper._getstring(sectionLocKey, "S28", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shows only the account lockout threshold from the assessment's lockout policy rows, with
        /// "0 ..." values shown as "Disabled". Marks the threshold mitigated when the Compensating
        /// Controls Worksheet answers a CCW_8_1_6 topic. Writes nothing if the threshold row is
        /// absent.
        /// </summary>
        public static void AccountLockoutPolicyTable(WordDocument doc, SecurityAssessment data, List<Survey.Model.Survey> surveys)
        {
            var sectionLocKey = "Section8_1_6";

            var policies = data.GetAccountLockoutPolicyRows();


            // Any failure during the rewrite, such as a null setting, is ignored, and the values
            // keep whatever was rewritten up to that point.
            try
            {
                // A threshold whose text begins with "0 " (zero then a space) is rewritten as
                // "Disabled", for example "0 attempts", while "10 attempts" is kept because it
                // starts with "1". The rows are changed in place inside the dictionary returned
                // above.
                string thresholdKey = "Account lockout threshold";
                if (policies.ContainsKey(thresholdKey))
                {
                    List<PolicySettingRow> threshold = policies[thresholdKey];
                    foreach (var setting in threshold)
                    {
                        if (setting.setting.StartsWith("0 "))
                            setting.setting = "Disabled";
                    }
                }
            }
            catch
            {
            }

            // Holds just the one setting to pass to the shared policy table builder.
            Dictionary<string, List<PolicySettingRow>> report8_1_5_1 = new Dictionary<string, List<PolicySettingRow>>();
            if (policies.ContainsKey("Account lockout threshold"))
            {
                // Just show thresh
                report8_1_5_1.Add("Account lockout threshold", policies["Account lockout threshold"]);

                Survey.Model.Survey controlsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> mitigatedPolicies = new List<string>();
                bool showMitigated = false;
                if (controlsSurvey != null)
                {
                    var policyIssues = SurveyHelper.GetTopicWithId(controlsSurvey, "CCW_8_1_6");
                    // Stops at the first answered topic, and each unanswered topic seen before it
                    // sets showMitigated. Answers "" then "Yes" give a mitigated threshold with
                    // showMitigated true. "Yes" alone gives a mitigated threshold with
                    // showMitigated false. "" alone sets showMitigated and mitigates nothing.
                    foreach (var policyIssue in policyIssues)
                    {
                        if (!string.IsNullOrEmpty(policyIssue.Response))
                        {
                            mitigatedPolicies.Add("Account lockout threshold");
                            break;
                        }
                        showMitigated = true;
                    }
                }

                // The builder receives the assessment's computer count and the mitigation list,
                // and styling is applied to the returned table afterwards.
                var table = SecurityPolicyReport.AddPolicyTable(doc, report8_1_5_1, data.ComputerList.Count, mitigatedPolicies, showMitigated);
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);

                // The footnote appears only when the threshold was mitigated, regardless of
                // showMitigated.
                if (mitigatedPolicies.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8N.IL8NHelper._getstring(sectionLocKey, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                }
            }


        }

        /// <summary>
        /// Follows the same flow for the account lockout duration, keyed to CCW_8_1_7 answers.
        /// Unlike the threshold, the duration values are passed on without rewriting.
        /// </summary>
        public static void AccountLockoutPolicyTable8_1_7(WordDocument doc, SecurityAssessment data, List<Survey.Model.Survey> surveys)
        {
            var sectionLocKey = "Section8_1_7";

            var report = data.GetAccountLockoutPolicyRows();
            Dictionary<string, List<PolicySettingRow>> report8_1_6_1 = new Dictionary<string, List<PolicySettingRow>>();
            // If there is no duration row, nothing is written for this requirement.
            if (report.ContainsKey("Account lockout duration"))
            {
                report8_1_6_1.Add("Account lockout duration", report["Account lockout duration"]);

                Survey.Model.Survey controlsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
                List<string> mitigatedPolicies = new List<string>();
                bool showMitigated = false;
                if (controlsSurvey != null)
                {
                    // Uses the same early-exit scan as the threshold: the first answered topic
                    // marks the duration mitigated, and unanswered topics before it set
                    // showMitigated.
                    var policyIssues = SurveyHelper.GetTopicWithId(controlsSurvey, "CCW_8_1_7");
                    foreach (var policyIssue in policyIssues)
                    {
                        if (!string.IsNullOrEmpty(policyIssue.Response))
                        {
                            mitigatedPolicies.Add("Account lockout duration");
                            break;
                        }
                        showMitigated = true;
                    }
                }

                // As with the threshold, the returned table is styled here, and the footnote below
                // depends only on whether the duration was mitigated.
                var table = SecurityPolicyReport.AddPolicyTable(doc, report8_1_6_1, data.ComputerList.Count, mitigatedPolicies, showMitigated);
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);

                if (mitigatedPolicies.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8N.IL8NHelper._getstring(sectionLocKey, "S1", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                }
            }


        }
    }
}
