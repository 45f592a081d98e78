/*
 * Writes the "potential former employees and vendors" section of a HIPAA evidence report into a
 * Word document. It collects account entries from a user identification survey, reading either
 * table-style topics or one topic per account, into SectionUserStruct records. It then keeps only
 * accounts whose "username \ name" key appears in the list from
 * Issues.General.UserNotLoggedIn90Days. For each category holding at least one such account, it
 * writes a heading and a four-column table, and starred rows mark accounts covered by a matching
 * compensating-control entry. If no row is written at all, one "No accounts" table is added
 * instead, and a footnote follows when any starred row exists.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Issues = NetworkAssessment.Util.Issues;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Channels;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// ccwIssues may be null, which means no row is treated as mitigated. Survey rows must
        /// carry enough tags and cells for the fixed indexes read below, or ElementAt throws.
        /// </summary>
        static void PotentialFormerEmployeeOrVendorBaseOffData(WordDocument doc, AssessmentData ad, NetworkAssessment.Survey.Model.Survey userIdentificationSurvey, List<HIPAACCW> ccwIssues)
        {


            // The section heading and the 90-day explanation are both coloured red.
            AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S150", "Potential Former Employees and Vendors with Enabled Accounts"), HorizontalAlignmentType.Left, true, true, true, "red");
            AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S151", "The following user accounts were found to not have user activity in the past 90 days. This could be an indication that the accounts should be disabled."), HorizontalAlignmentType.Left, false, false, false, "red");


            AddEmptyParagraph(doc);

            // The sentence is built from two runs so that only the worksheet name is underlined.
            // The red colour is applied after both runs have been added.
            Paragraph para = CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            Run run = CreateRun(IL8NHelper._getstringSectional(_category, "S460", "Security exceptions for these accounts can be found in the "), false, false, false);
            Run runUnderline = CreateRun(IL8NHelper._getstringSectional(_category, "S152", "Security Exception Worksheet"), false, false, true);
            para.Add(run);
            para.Add(runUnderline);
            ChangeParagraphTextColor(para, new RunContentColor(SetColor("red")));
            doc.Body.Add(para);

            AddEmptyParagraph(doc);

            List<EvidenceOfCompliance2.SectionUserStruct> sectionUserStructList = new List<EvidenceOfCompliance2.SectionUserStruct>();

            // Tabular surveys keep one row per account inside table topics; other surveys use one
            // topic per account. Both paths fill the same list, so everything after this point
            // does not depend on the layout.
            bool isTabular = SurveyHelper.IsSurveyTabular(userIdentificationSurvey);

            if (isTabular)
            {
                foreach (var worksheetTopic in SurveyHelper.GetTopicsWithStyle(userIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    // Column mapping for table rows: tags 0, 1, 3 and 4 give the id, access, login
                    // time and account type; cells 0, 1 and 4 give the username, display name and
                    // access level. The topic name serves as the category.
                    foreach (RowResponse row in SurveyHelper.GetRowsWithResponse(worksheetTopic, 4))
                    {
                        sectionUserStructList.Add(new EvidenceOfCompliance2.SectionUserStruct()
                        {
                            userId = row.Row.Tags.ElementAt(0).ToString(),
                            accessLevel = row.Row.Cells.ElementAt(4).Value.ToString(),
                            accountName = row.Row.Cells.ElementAt(1).Value.ToString(),
                            accountUsername = row.Row.Cells.ElementAt(0).Value.ToString(),
                            accoutType = row.Row.Tags.ElementAt(4).ToString(),
                            accountAccess = row.Row.Tags.ElementAt(1).ToString(),
                            categoryId = worksheetTopic.Name,
                            loginTime = row.Row.Tags.ElementAt(3).ToString()
                        });
                    }
                }
            }
            else
            {
                // Here Tags[2] chooses the lookup. "USER" reads the directory user's DisplayName;
                // anything else reads the local account's FullName. Both use Tags[0] parsed as an
                // int, which throws if it is not numeric.
                List<NetworkAssessment.Survey.Model.Topic> userIdentifiedWorkSheet = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
                foreach (var unitTopic in userIdentifiedWorkSheet)
                {
                    sectionUserStructList.Add(new EvidenceOfCompliance2.SectionUserStruct()
                    {
                        userId = unitTopic.Tags.ElementAt(0).ToString(),
                        accessLevel = unitTopic.Response.ToString(),
                        accountName = unitTopic.Tags.ElementAt(2).ToString() == "USER" ? ad.GetUserById(int.Parse(unitTopic.Tags.ElementAt(0))).DisplayName.ToString() : ad.GetLocalAccountById(int.Parse(unitTopic.Tags.ElementAt(0))).FullName.ToString(),
                        accountUsername = unitTopic.Name,
                        accoutType = unitTopic.Tags.ElementAt(2).ToString(),
                        accountAccess = unitTopic.Tags.ElementAt(1).ToString(),
                        categoryId = unitTopic.CategoryId,
                        loginTime = unitTopic.Tags.ElementAt(3).ToString() == "1/1/0001 12:00:00 AM" ? "" : unitTopic.Tags.ElementAt(3).ToString()
                    });
                }
            }

            // One superscript " *" run is created here and appended to every starred username
            // cell.
            Independentsoft.Office.Word.Run astrick = CreateRun(" *", false, false, false);
            astrick.VerticalAlignment = VerticalAlignment.Superscript;

            List<string> cat = new List<string>();
            bool mitigateExist = false;

            if (ccwIssues != null)
            {
                // Mitigation is only considered when the compensating-control list contains an
                // entry for this issue code.
                mitigateExist = ccwIssues.Exists(x => x.issueCodeId == "UserNotLoggedIn90Days");
            }


            int __mitigatedEntryCount = 0;

            // Entries have the form "username \ name", for example "jsmith \ John Smith". They
            // must match the key built at the loop below character for character, or the account
            // is skipped.
            List<string> __users = Issues.General.UserNotLoggedIn90Days(ad);

            int __noEntryCount = 0;
            // The cat list makes sure each category gets only one heading and table. A category
            // with no inactive account is never added to cat, so it is re-checked for each of its
            // entries and still writes nothing.
            foreach (var workSheetTopic in sectionUserStructList)
            {
                if (cat.Contains(workSheetTopic.categoryId))
                    continue;

                var __usersEntries = sectionUserStructList.FindAll((x) => x.categoryId == workSheetTopic.categoryId).ToList();

                var __dudUsers = new List<string>();

                foreach (var __user in __usersEntries)
                {
                    var __workstation = __user.accountUsername + " \\ " + __user.accountName;

                    if (__users.Contains(__workstation))
                    {
                        __dudUsers.Add(__workstation);
                    }
                }

                // Categories without an inactive account produce no heading and no empty table.
                if (__dudUsers.Count == 0)
                {
                    continue;
                }

                var sectionUsers = sectionUserStructList.FindAll((x) => x.categoryId == workSheetTopic.categoryId).ToList();

                cat.Add(workSheetTopic.categoryId);

                AddParagraphStyle(doc, workSheetTopic.categoryId, "Heading 4");
                AddEmptyParagraph(doc);


                // Four equal columns: username, name, current status and last login.
                int[] widthArray = { 25, 25, 25, 25 };
                Independentsoft.Office.Word.Tables.Table table = BasicTable();

                Paragraph[] paraArray = new Paragraph[4];
                paraArray[0] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S153", "Username"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[1] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S154", "Name"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[2] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S155", "Current Status"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[3] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S156", "Last Login"), HorizontalAlignmentType.Left, true, false, false);

                CreateHeaderRow(paraArray, widthArray, "center", table);

                // Declared per category and only set inside the USER branch. It is only read when
                // doesMitigate is true, which that same branch sets.
                bool introduceTxt = false;

                foreach (var unitTopic in sectionUsers)
                {
                    var __workstation = unitTopic.accountUsername + " \\ " + unitTopic.accountName;

                    if (!__users.Contains(__workstation))
                    {
                        continue;
                    }

                    var rowInformation = new Paragraph[4];

                    bool doesMitigate = false;

                    if (mitigateExist)
                    {
                        if (unitTopic.accoutType == "USER")
                        {
                            doesMitigate = false;

                            var device = ccwIssues.Find((x) => x.issueCodeId == "UserNotLoggedIn90Days");

                            // A sub-item matches when it equals the username ignoring case, or
                            // when any backslash-separated part of it equals the trimmed username
                            // ignoring case. For example, "CORP\jsmith" matches the username
                            // "jsmith".
                            introduceTxt = device.subItems.Exists((x) => x.subItem.ToLower() == unitTopic.accountUsername.ToLower() || x.subItem.Split('\\').ToList().Any((z) => z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim() || z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim()));

                            HIPAAMitigates subItem = device.subItems.Find((x) => x.subItem.ToLower() == unitTopic.accountUsername.ToLower() || x.subItem.Split('\\').ToList().Any((z) => z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim() || z.ToLower().Trim() == unitTopic.accountUsername.ToLower().Trim()));

                            // A resolved issue or blanket text mitigates every USER account.
                            // Otherwise, only the matched sub-item's own mitigation text counts.
                            if (device.resolved || device.blanketText != null)
                                doesMitigate = true;
                            else if (subItem.mitigatesText != null)
                                doesMitigate = true;
                            else
                                doesMitigate = false;
                        }

                    }

                    // Stays true when the parsed login is on or after the 90-day cutoff. When
                    // false, the last-login cell is coloured red.
                    var spStatus = true;

                    var converted = "";
                    DateTime convertedDT = new DateTime();
                    // An empty login leaves convertedDT at DateTime.MinValue, so it falls before
                    // the cutoff and is flagged red.
                    if (unitTopic.loginTime == "")
                        converted = "";
                    else
                    {
                        bool parsed = false;

                        try
                        {
                            converted = unitTopic.loginTime;
                            // The first parse uses the current culture and the second uses en-US.
                            // If both fail, convertedDT stays at MinValue and the account is
                            // flagged. The table always shows the raw loginTime string, not the
                            // parsed value.
                            convertedDT = DateTime.Parse(converted);
                            parsed = true;
                        }
                        catch (Exception)
                        {
                        }
                        if (!parsed)
                        {
                            try
                            {
                                converted = unitTopic.loginTime;
                                convertedDT = DateTime.Parse(converted, new System.Globalization.CultureInfo("en-US"));
                                parsed = true;
                            }
                            catch (Exception)
                            {
                                convertedDT = new DateTime();
                            }
                        }
                    }

                    // The cutoff keeps runDate's time of day. A login exactly 90 days before the
                    // run instant is not flagged, because the comparison below is strict.
                    var normalDate = ad.runDate.AddDays(-90);

                    string sqlFormattedDate = "";
                    sqlFormattedDate = string.Empty + normalDate.Year.ToString() + "-" + normalDate.Month.ToString().PadLeft(2, '0') + "-" + normalDate.Day.ToString().PadLeft(2, '0');

                    DateTime dt = Convert.ToDateTime(sqlFormattedDate);

                    if (convertedDT < normalDate)
                    {
                        spStatus = false;
                    }

                    // There are three outcomes. A mitigated account listed in the worksheet gets a
                    // starred, "ccw"-coloured row. A mitigated but unlisted account gets a plain
                    // row with the staleness colour. An unmitigated account also gets a plain row
                    // with the staleness colour.
                    if (doesMitigate)
                    {
                        if (introduceTxt)
                        {
                            // This counter decides whether the "See Security Exception Worksheet"
                            // footnote is written at the end.
                            __mitigatedEntryCount++;
                            var cell1para = CreateParagraph("", HorizontalAlignmentType.Left, true, false, false, "ccw");
                            var usernameRun = CreateRun(unitTopic.accountUsername, true, false, false);
                            cell1para.Add(usernameRun);
                            cell1para.Add(astrick);
                            rowInformation[0] = cell1para;
                            SetParagraphTextColor(cell1para, "ccw");

                            rowInformation[1] = CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Left, false, false, false, "ccw");
                            rowInformation[2] = CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Left, false, false, false, "ccw");
                            rowInformation[3] = CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Left, false, false, false, "ccw");
                        }
                        else
                        {
                            rowInformation[0] = CreateParagraph(unitTopic.accountUsername, HorizontalAlignmentType.Left, false, false, false, "");
                            rowInformation[1] = CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Left, false, false, false, "");
                            rowInformation[2] = CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Left, false, false, false, "");
                            // In this branch the account is mitigated by a resolved or blanket
                            // entry but is not named in the worksheet, so it is shown like an
                            // unmitigated row.
                            rowInformation[3] = CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Left, false, false, false, spStatus ? "" : "red");
                        }
                    }
                    else
                    {
                        rowInformation[0] = CreateParagraph(unitTopic.accountUsername, HorizontalAlignmentType.Left, false, false, false);
                        rowInformation[1] = CreateParagraph(unitTopic.accountName, HorizontalAlignmentType.Left, false, false, false);
                        rowInformation[2] = CreateParagraph(unitTopic.accessLevel, HorizontalAlignmentType.Left, false, false, false);
                        rowInformation[3] = CreateParagraph(unitTopic.loginTime, HorizontalAlignmentType.Left, false, false, false, spStatus ? "" : "red");

                    }
                    CreateRow(rowInformation, widthArray, table, "");

                    // The count runs across all categories. It stays zero only when no category
                    // produced a row.
                    __noEntryCount++;
                }

                doc.Body.Add(table);
                AddEmptyParagraph(doc, 2);
            }

            // When nothing was listed, the same header row is still written, followed by a single
            // "No accounts" row. That text is passed as a literal rather than looked up through
            // IL8NHelper.
            if (__noEntryCount == 0)
            {
                int[] widthArray = { 25, 25, 25, 25 };
                Independentsoft.Office.Word.Tables.Table table = BasicTable();

                Paragraph[] paraArray = new Paragraph[4];
                paraArray[0] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S153", "Username"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[1] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S154", "Name"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[2] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S155", "Current Status"), HorizontalAlignmentType.Left, true, false, false);
                paraArray[3] = CreateParagraph(IL8NHelper._getstringSectional(_category, "S156", "Last Login"), HorizontalAlignmentType.Left, true, false, false);

                CreateHeaderRow(paraArray, widthArray, "center", table);

                AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, "No accounts");
                doc.Body.Add(table);
            }

            // The footnote text matches the asterisk added to starred username cells and uses the
            // same "ccw" colour.
            if (__mitigatedEntryCount > 0)
            {
                AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw");

                AddEmptyParagraph(doc, 2);
            }
        }
    }
}
