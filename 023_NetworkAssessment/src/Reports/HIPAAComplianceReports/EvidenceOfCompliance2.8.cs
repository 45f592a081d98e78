/*
 * Writes the Word report section that lists enabled accounts without recent logins, plus a small
 * helper that relabels one disk type code. The section method first gathers user rows from the
 * user identification survey, read either from table-style topics or from per-user topics. It then
 * groups the rows by category and keeps only accounts whose "username \ name" key appears in the
 * General.UserNotLoggedIn90Days list. Each kept category gets a heading and a four-column table,
 * and rows covered by a security exception worksheet entry are starred in "ccw" color. If no row
 * is written at all, a single "No accounts" table is written, and a footnote follows when any row
 * was starred.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Appends to doc in order: intro text, one table per matching category (or the empty
        /// table), then the footnote. ccwIssues may be null, which simply turns off exception
        /// marking.
        /// </summary>
        private static void PotentialFormerEmployeeOrVendorBaseOffData(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssues)
        {
            OfficeWordAPIUtil.AddParagraph(doc, global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S150", "Potential Former Employees and Vendors with Enabled Accounts"),
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, true, true, "red", true);
            OfficeWordAPIUtil.AddParagraph(doc, global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S151", "The following user accounts were found to not have user activity in the past 90 days. This could be an indication that the accounts should be disabled."),
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, "red", true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The paragraph is built from two runs so that only "Security Exception Worksheet"
            // gets the third formatting flag; the whole paragraph is then recolored red before
            // being added to the body.
            Paragraph csePara = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
            Run cseRun1 = OfficeWordAPIUtil.CreateRun(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S460", "Security exceptions for these accounts can be found in the "), false, false, false);
            Run cseRun2 = OfficeWordAPIUtil.CreateRun(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S152", "Security Exception Worksheet"), false, false, true);
            csePara.Add(cseRun1);
            csePara.Add(cseRun2);
            OfficeWordAPIUtil.ChangeParagraphTextColor(csePara, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
            doc.Body.Add(csePara);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<SectionUserStruct> users = new List<SectionUserStruct>();

            // Tabular surveys store each user as a table row, and other surveys store each user as
            // its own topic, so the two branches read the same fields from different positions.
            bool isTabular = SurveyHelper.IsSurveyTabular(userIdentificationSurvey);
            if (isTabular)
            {
                foreach (var topic in SurveyHelper.GetTopicsWithStyle(userIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    foreach (var rowObj in SurveyHelper.GetRowsWithResponse(topic, (int)SurveyHelper.ControlIDs.UserIdentificationSurvey.Table))
                    {
                        // Cell positions 0, 1 and 4 give username, name and access level, and tag
                        // positions 0, 1, 3 and 4 give id, access, login time and account type;
                        // the table topic's name is used as the category.
                        users.Add(new SectionUserStruct()
                        {
                            userId = rowObj.Row.Tags.ElementAt(0).ToString(),
                            accessLevel = rowObj.Row.Cells.ElementAt(4).Value.ToString(),
                            accountName = rowObj.Row.Cells.ElementAt(1).Value.ToString(),
                            accountUsername = rowObj.Row.Cells.ElementAt(0).Value.ToString(),
                            accoutType = rowObj.Row.Tags.ElementAt(4).ToString(),
                            accountAccess = rowObj.Row.Tags.ElementAt(1).ToString(),
                            categoryId = topic.Name,
                            loginTime = rowObj.Row.Tags.ElementAt(3).ToString()
                        });
                    }
                }
            }
            else
            {
                List<Survey.Model.Topic> usersSurvey = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
                foreach(var topic in usersSurvey)
                {
                    // Tag 0 must be an integer id or int.Parse throws. Tag 2 set to "USER" takes
                    // the display name from the user record, and any other value takes the full
                    // name from the local account record. A login tag equal to the default
                    // DateTime text is stored as an empty string.
                    users.Add(new SectionUserStruct()
                    {
                        userId = topic.Tags.ElementAt(0).ToString(),
                        accessLevel = topic.Response.ToString(),
                        accountName = topic.Tags.ElementAt(2).ToString() == "USER" ? ad.GetUserById(int.Parse(topic.Tags.ElementAt(0))).DisplayName.ToString() : ad.GetLocalAccountById(int.Parse(topic.Tags.ElementAt(0))).FullName.ToString(),
                        accountUsername = topic.Name,
                        accoutType = topic.Tags.ElementAt(2).ToString(),
                        accountAccess = topic.Tags.ElementAt(1).ToString(),
                        categoryId = topic.CategoryId,
                        loginTime = topic.Tags.ElementAt(3).ToString() == "1/1/0001 12:00:00 AM" ? "" : topic.Tags.ElementAt(3).ToString(),
                    });
                }
            }

            // One superscript " *" run is created here and added after the username in every
            // starred row.
            var star = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            star.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

            List<string> categoriesAlreadyDone = new List<string>();

            // True only when ccwIssues holds an entry with issue code "UserNotLoggedIn90Days";
            // row-level exception checks run only in that case.
            bool hasDoneThisAlready = false;
            if (ccwIssues != null)
            {
                hasDoneThisAlready = ccwIssues.Exists(x => x.issueCodeId == "UserNotLoggedIn90Days");
            }

            // timesMatch counts starred rows and decides whether the footnote is written.
            // nonDisplayUsers counts every table row written across all categories.
            int timesMatch = 0;
            // Entries are compared against keys of the form "username \ name", so both parts must
            // match exactly, for example "admin1 \ Admin One".
            List<string> lastUserLogin90Days = global::NetworkAssessment.Util.Issues.General.UserNotLoggedIn90Days(ad);
            int nonDisplayUsers = 0;

            // Each user acts as the trigger for its own category. A category is added to
            // categoriesAlreadyDone only once it has produced a table, so a category with no
            // matches is checked again each time one of its users comes up, with the same result.
            foreach (var workSheetTopic in users)
            {
                if (categoriesAlreadyDone.Contains(workSheetTopic.categoryId)) continue;

                List<SectionUserStruct> copy = users.FindAll(x => x.categoryId == workSheetTopic.categoryId).ToList();

                var inPotentialFormerEmployeesAndVendors = new List<string>();

                foreach (var topic in copy)
                {
                    // Builds the key in the same "username \ name" form as the list returned
                    // above.
                    var accountUsernameToCheck = topic.accountUsername + " \\ " + topic.accountName;

                    if (lastUserLogin90Days.Contains(accountUsernameToCheck))
                    {
                        inPotentialFormerEmployeesAndVendors.Add(accountUsernameToCheck);
                    }
                }

                // Categories without a single matching account get no heading and no table.
                if(inPotentialFormerEmployeesAndVendors.Count == 0)
                {
                    continue;
                }

                // Holds the same rows as copy, and is walked again below to build the table rows.
                List<SectionUserStruct> categorySection = users.FindAll(x => x.categoryId == workSheetTopic.categoryId).ToList();

                categoriesAlreadyDone.Add(workSheetTopic.categoryId);

                OfficeWordAPIUtil.AddParagraphStyle(doc, workSheetTopic.categoryId, "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Four equal widths, one per column: Username, Name, Current Status (access level)
                // and Last Login.
                int[] widths = new int[] { 25, 25, 25, 25 };
                Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);


                Paragraph[] data = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S153", "Username"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S154", "Name"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S155", "Current Status"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S156", "Last Login"), HorizontalAlignmentType.Center, true, false, false)};

                ReportModernUtil.CreateHeaderRowReportModernization(data, widths, "center", t);

                // Declared outside the row loop, but it is reassigned on every row that reaches
                // the exception check, and it is only read when isMitigated is true, which can
                // only be set in that same check.
                bool addBecauseIAM = false;

                foreach (var unitTopic in categorySection)
                {
                    var accountUsernameToCheck = unitTopic.accountUsername + " \\ " + unitTopic.accountName;

                    // Only accounts on the inactive list become rows, so other users in the
                    // category are left out of the table.
                    if (!lastUserLogin90Days.Contains(accountUsernameToCheck))
                    {
                        continue;
                    }

                    Paragraph[] rowData = new Paragraph[4];
                    bool isMitigated = false;

                    // Only "USER" accounts are checked against the worksheet; local accounts
                    // always fall through to the plain row.
                    if (hasDoneThisAlready && unitTopic.accoutType == "USER")
                    {
                        isMitigated = false;
                        Util.HIPAAIssueUtil.HIPAACCW review = ccwIssues.Find(x => x.issueCodeId == "UserNotLoggedIn90Days");

                        // A sub-item matches when, lowercased, it equals the username, or when any
                        // piece of it split on '\' equals the username after trimming. For
                        // example, "HOST\admin1" splits into "host" and "admin1" and matches
                        // username "Admin1".
                        addBecauseIAM = review.subItems.Exists(x => x.subItem.ToLower() == unitTopic.accountUsername.ToLower() ||
                        x.subItem.ToLower().Split('\\').ToList().Any(z => z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim() || z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim()));
                        // Uses the same match test as addBecauseIAM, so info is the first sub-item
                        // that set that flag.
                        Util.HIPAAIssueUtil.HIPAAMitigates info = review.subItems.Find(x => x.subItem.ToLower() == unitTopic.accountUsername.ToLower() ||
                        x.subItem.ToLower().Split('\\').ToList().Any(z => z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim() || z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim()));

                        // The row counts as mitigated if the whole issue is resolved, has blanket
                        // text, or the matched sub-item has its own mitigation text.
                        if (review.resolved || review.blanketText != null)
                            isMitigated = true;
                        else if (info.mitigatesText != null)
                            isMitigated = true;
                        else
                            isMitigated = false;


                    }

                    //Check to see if last login was more than 90 days ago.
                    bool loginLessThan90Days = true;
                    // An empty login time skips parsing and leaves accountNextLoginTime at the
                    // default DateTime value.
                    string sdate = "";
                    DateTime accountNextLoginTime = new DateTime();
                    if (unitTopic.loginTime == "")
                        sdate = "";
                    else
                    {
                        bool isParsed = false;
                        try
                        {
                            sdate = unitTopic.loginTime;
                            // Tries the current culture first, then falls back to en-US. If both
                            // attempts throw, the default DateTime is kept.
                            accountNextLoginTime = DateTime.Parse(sdate);
                            isParsed = true;
                        }
                        catch (Exception) { }

                        if (!isParsed)
                        {
                            try
                            {
                                sdate = unitTopic.loginTime;
                                accountNextLoginTime = DateTime.Parse(sdate, new CultureInfo("en-US"));
                                isParsed = true;
                            }
                            catch (Exception)
                            {
                                accountNextLoginTime = new DateTime();
                            }
                        }
                    }

                    // The cutoff is runDate minus 90 days and keeps runDate's time of day. A login
                    // 91 days before the run falls before it, and one 89 days before does not.
                    DateTime ninetyDaysAgo = ad.runDate.AddDays(-90);
                    string sStartDate = string.Empty + ninetyDaysAgo.Year.ToString() + "-" +
                        ninetyDaysAgo.Month.ToString().PadLeft(2, '0') + "-" + ninetyDaysAgo.Day.ToString().PadLeft(2, '0');
                    DateTime StartDate = Convert.ToDateTime(sStartDate);

                    // A default DateTime (empty or unparsable login) is earlier than any real
                    // cutoff, so such rows are also treated as older than 90 days.
                    if (accountNextLoginTime < ninetyDaysAgo)
                    {
                        loginLessThan90Days = false;
                    }

                    if (isMitigated)
                    {
                        // A mitigated account matched to a worksheet sub-item is written entirely
                        // in "ccw" color with a bold, starred username, and no red date.
                        if (addBecauseIAM)
                        {
                            timesMatch++;
                            Paragraph username = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, "ccw");
                            Run ccw = OfficeWordAPIUtil.CreateRun(unitTopic.accountUsername, true, false, false);
                            username.Add(ccw);
                            username.Add(star);
                            rowData[0] = username;
                            OfficeWordAPIUtil.SetParagraphTextColor(username, "ccw");
                            rowData[1] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Center, false, false, false, "ccw");
                            rowData[2] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Center, false, false, false, "ccw");
                            rowData[3] = OfficeWordAPIUtil.CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Center, false, false, false, "ccw");
                        }
                        else
                        {
                            // When isMitigated is true, addBecauseIAM has also been set to true by
                            // the same match, so in practice rows always take the starred branch
                            // above.
                            rowData[0] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accountUsername, HorizontalAlignmentType.Center, false, false, false, "");
                            rowData[1] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Center, false, false, false, "");
                            rowData[2] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Center, false, false, false, "");
                            // The last-login cell turns red only when the parsed login is before
                            // the cutoff.
                            rowData[3] = OfficeWordAPIUtil.CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Center, false, false, false, loginLessThan90Days ? "" : "red");
                        }
                    }
                    else
                    {
                        rowData[0] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accountUsername, HorizontalAlignmentType.Center, false, false, false);
                        rowData[1] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Center, false, false, false);
                        rowData[2] = OfficeWordAPIUtil.CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Center, false, false, false);
                        rowData[3] = OfficeWordAPIUtil.CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Center, false, false, false, loginLessThan90Days ? "" : "red");
                    }

                    ReportModernUtil.CreateRowReportModernization(rowData, widths, t, "", 1);

                    // Counts the written row; a total of zero after all categories triggers the
                    // "No accounts" table.
                    nonDisplayUsers++;
                }

                // The table is added only after all its rows are built, followed by two empty
                // paragraphs as spacing.
                doc.Body.Add(t);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            // Builds the same header as the per-category tables so that the empty case looks the
            // same as the normal tables.
            if (nonDisplayUsers == 0)
            {
                int[] widths = new int[] { 25, 25, 25, 25 };
                Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);


                Paragraph[] data = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S153", "Username"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S154", "Name"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S155", "Current Status"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstringSectional(_category, "S156", "Last Login"), HorizontalAlignmentType.Center, true, false, false) };

                ReportModernUtil.CreateHeaderRowReportModernization(data, widths, "center", t);
                // Adds a single row with the text "No accounts" under the header.
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(t, OfficeWordAPIUtil.DefaultTableFontSize, "No accounts");
                doc.Body.Add(t);
            }

            // The footnote explains the star, so it is written only when at least one starred row
            // was written.
            if (timesMatch > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, global::NetworkAssessment.IL8N.IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Returns "Clustered Disk" only for the exact string "-1073741824"; any other value,
        /// including null, is returned unchanged.
        /// </summary>
        public static string MapDiskType(string type)
        {
            if(type is "-1073741824")
            {
                return "Clustered Disk";
            } else
            {
                return type;
            }
        }
    }
}
