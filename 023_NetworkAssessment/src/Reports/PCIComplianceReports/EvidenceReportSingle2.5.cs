/*
 * Builds parts of a Word evidence report from assessment data and survey topics. Small cell
 * helpers add check marks, X marks or a superscript asterisk to table cells. Query helpers judge
 * whether any computer has a qualifying Windows update outstanding, and group user-identification
 * topics by user id or by domain. Two section builders first collect rows per domain, then write a
 * red heading, an intro paragraph and one table per domain, and report what they found through the
 * caller's ref flags hasIssues and areMitigated. A last helper builds one seven-column row of
 * login counts for a computer.
 */
using System.Collections.Generic;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Themes;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Web;
using NetworkAssessment.Util;

using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;
using NetworkDetectiveHelper;
using NetworkAssessment.Survey;
using System.Data;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        #region helper methods

        /// <summary>
        /// Returns true only when the scan record id has an entry whose port list contains the
        /// given port. In that case it calls ColorCellText with an empty color and appends a
        /// superscript "*" run to the cell's first paragraph. Example: with {"r1": [80, 443]},
        /// ("r1", 443) returns true and marks the cell, while ("r2", 443) returns false and leaves
        /// the cell alone.
        /// </summary>
        private static bool CheckForCompensation(Dictionary<string, List<int>> compensationDictionary,
            Cell cell, string scanRecordId, int port)
        {
            string module = "Section2_3";
            bool hadCompensation = false;
            // ContainsKey is checked first so the indexer is only read for ids that have an entry.
            if (compensationDictionary.ContainsKey(scanRecordId) && compensationDictionary[scanRecordId].Contains(port))
            {
                OfficeWordAPIUtil.ColorCellText(cell, "");
                try
                {
                    // The flag is set before the cast, so if the cell's first content item is
                    // missing or is not a Paragraph, the swallowed exception drops only the
                    // asterisk and the method still returns true.
                    hadCompensation = true;
                    Paragraph asteriskParagraph = (Paragraph)cell.Content[0];
                    Run asteriskRun = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                    asteriskRun.VerticalAlignment = VerticalAlignment.Superscript;
                    asteriskParagraph.Add(asteriskRun);
                }
                catch (Exception) { }
            }

            return hadCompensation;
        }

        /// <summary>
        /// Takes the first topic with the id in the category. A response of "YES" in any letter
        /// case appends a check mark to the given cell. Any other response appends an X and sets
        /// hadX; the flag is only ever set here, never cleared, so one ref variable can gather
        /// results over many calls. If the lookup yields no topic or the response is null, the
        /// catch returns a new empty Cell instead of the passed one and leaves hadX unchanged.
        /// </summary>
        public static Cell GetCellForTopic(Category c, string topicId, ref bool hadX, Cell cell)
        {
            string module = "Section5_1_1";
            try
            {
                // Only the first match is used; an empty result throws here and ends in the catch.
                Topic t = SurveyHelper.GetTopicWithId(c, topicId)[0];
                if (t.Response.ToUpper() == "YES")
                {
                    cell.Add(OfficeWordAPIUtil.Check_Mark());
                    return cell;
                }
                else
                {
                    hadX = true;
                    cell.Add(OfficeWordAPIUtil.X_Mark());
                    return cell;
                }
            }
            catch
            {
                return new Cell();
            }
        }

        /// <summary>
        /// Same marking rules for a raw value, except that both "YES" and "TRUE" count, in any
        /// case. Example: "true" gives a check mark, while "Y" or "" gives an X and sets hadX. A
        /// null value throws on ToUpper, so the caller gets a new empty Cell.
        /// </summary>
        public static Cell GetCellForTopic(string val, ref bool hadX, Cell cell)
        {
            string module = "Section5_2";
            try
            {

                if (val.ToUpper() == "YES" || val.ToUpper() == "TRUE")
                {
                    cell.Add(OfficeWordAPIUtil.Check_Mark());
                    return cell;
                }
                else
                {
                    hadX = true;
                    cell.Add(OfficeWordAPIUtil.X_Mark());
                    return cell;
                }
            }
            catch
            {
                return new Cell();
            }
        }
        #endregion

        /// <summary>
        /// Walks the computers that have update records, keyed by computer id, and returns false at
        /// the first computer with a qualifying outstanding update. It returns true when none
        /// qualifies, including when the dictionary is empty.
        /// </summary>
        private static bool PatchesInstalledTimely(AssessmentData data)
        {
            string module = "Section6_2";
            Dictionary<int, string> computerInfoDictionary = SecurityPatchInstallationHistoryReport
                .GetComputersWithUpdates(data);
            foreach (KeyValuePair<int, String> computerIdName in computerInfoDictionary)
            {
                if (HaveMissingSecurityPatch(data, computerIdName.Key))
                {
                    return false;
                }
                if (HaveMissingSecurityPatch(data, computerIdName.Key))
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Reads the computer's windowsUpdates rows whose isHidden is not the exact string 'True',
        /// and returns true at the first row that qualifies. A row qualifies if its severity
        /// contains "critical", its categories contain "security update" or "critical", or
        /// isMandatory equals "true", all compared case-insensitively. Example: severity
        /// "Important" with categories "Security Updates" lowercases to contain "security update",
        /// so it returns true.
        /// </summary>
        private static bool HaveMissingSecurityPatch(AssessmentData data, int computerId)
        {
            string module = "Section6_2";
            // computerId is an int, so the text concatenated into the query is only digits.
            string patchesNeededQuery = "select title, msrcSeverity, isMandatory, categories, rebootBehavior, "
                    + "lastDeploymentChangeTime from windowsUpdates where isHidden <> 'True' and computerId = "
                    + computerId.ToString() + " order by title";
            DataTable dt = new DataTable();
            String err = data.db.GetDataTable(patchesNeededQuery, ref dt);
            // With no rows in dt the loop does not run and the method returns false.
            foreach (DataRow dr in dt.Rows)
            {
                string severity = SQLiteDatabase.GetStringFromDataRow(dr, "msrcSeverity");
                string mandatory = SQLiteDatabase.GetStringFromDataRow(dr, "isMandatory");
                string categories = SQLiteDatabase.GetStringFromDataRow(dr, "categories");
                if (severity.ToLower().Contains("critical") || categories.ToLower().Contains("security update")
                    || categories.ToLower().Contains("critical") || mandatory.ToLower() == "true")
                {
                    return true;
                }

            }
            return false;
        }
        /// <summary>
        /// Maps the user id parsed from each topic's first tag to that topic's selected choice.
        /// Topics without tags are skipped. When an id repeats, the first topic's choice is kept. A
        /// first tag that is not numeric throws from Convert.ToInt32, and nothing here catches it.
        /// </summary>
        public static Dictionary<int, string> GetUserStatusDictionary(List<Topic> userIdentificationTopics)
        {
            string module = "Section8_1_2";
            Dictionary<int, string> userStatusDictionary = new Dictionary<int, string>();
            foreach (Topic t in userIdentificationTopics)
            {
                List<string> l = t.Tags;
                if (l.Count > 0)
                {
                    int id = Convert.ToInt32(l[0]);
                    if (!userStatusDictionary.ContainsKey(id))
                    {
                        userStatusDictionary.Add(id, t.GetSelectedChoice());
                    }
                }
            }
            return userStatusDictionary;
        }

        /// <summary>
        /// Groups topics by the domain id of the user named by the first tag. Topics whose id does
        /// not resolve to a user are dropped. Within each domain's list, topics keep their input
        /// order.
        /// </summary>
        public static Dictionary<int, List<Topic>> GetDomainUserDictionary(AssessmentData ad, List<Topic> userIdentificationTopics,
            bool onlyFormer)
        {
            string module = "Section8_1_2";
            Dictionary<int, List<Topic>> domainUserDictionary = new Dictionary<int, List<Topic>>();
            foreach (Topic t in userIdentificationTopics)
            {
                List<string> l = t.Tags;
                if (l.Count > 0)
                {
                    int id = Convert.ToInt32(l[0]);

                    // With onlyFormer set, only choices containing "FORMER" in any case survive.
                    // Example: "Former Employee" is kept and "Employee" is dropped. The id is
                    // parsed before this filter, so a non-numeric tag throws even on a topic that
                    // would be skipped.
                    if (onlyFormer && !t.GetSelectedChoice().ToUpper().Contains("FORMER"))
                    {
                        continue;
                    }
                        
                    User user = ad.GetUserById(id);
                    if (user != null)
                    {
                        int domainId = user.DomainId;
                        if (!domainUserDictionary.ContainsKey(domainId))
                        {
                            domainUserDictionary.Add(domainId, new List<Topic>());
                        }
                        domainUserDictionary[domainId].Add(t);
                    }
                }
            }
            return domainUserDictionary;
        }

        /// <summary>
        /// Writes nothing unless at least one topic marked as former resolves to a known user.
        /// Otherwise it writes a red heading and an intro paragraph, then for each domain a
        /// domain-name line and a Username/Name/Status table. Rows whose status contains "FORMER"
        /// get red status text and set hasIssues to true and areMitigated to false.
        /// </summary>
        private static void AddFormerUsersSection(WordDocument doc, AssessmentData ad,
            List<Topic> userIdentificationTopics, ref bool hasIssues, ref bool areMitigated)
        {
            string module = "Section8_1_2";
            Dictionary<int, string> userStatusDictionary = GetUserStatusDictionary(userIdentificationTopics);
            // Passing true limits each domain's list to topics whose choice contains "FORMER", so
            // every row that reaches the table also meets the coloring test below.
            Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);
            if (userIdentificationTopics.Count > 0 && domainUserDictionary.Count > 0)
            {
                Paragraph intro1Par = new Paragraph();
                Run intro1Run = OfficeWordAPIUtil
                    .CreateRunColor(IL8NHelper._getstring(module, "S1", "Former Employees and Former Third Parties with Enabled Accounts"), true, true, true, "red");
                intro1Par.Add(intro1Run);
                doc.Body.Add(intro1Par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph intro2Par = OfficeWordAPIUtil
                    .CreateParagraph(IL8NHelper._getstring(module, "S2", "Terminated employees and third parties should have their accounts disabled "
                    + "to prevent potential unauthorized access to Cardholder Data. The following active accounts "
                    + "designated as former employees or former third parties were identified. These accounts should be disabled or removed. "),
                    HorizontalAlignmentType.Left, true, true, false, "red");
                doc.Body.Add(intro2Par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                foreach (int domainId in domainUserDictionary.Keys)
                {
                    // domainId + "" turns the int key into the string that GetDomainName takes.
                    string domain = ad.GetDomainName(domainId + "", true);
                    List<Topic> topics = domainUserDictionary[domainId];

                    OfficeWordAPIUtil.AddParagraph(doc, domain,
                        HorizontalAlignmentType.Left, true, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                    // 34 + 33 + 33 = 100. The header and data cells use the same indexes, so their
                    // columns line up.
                    int[] widths = new int[] { 34, 33, 33 };
                    Independentsoft.Office.Word.Tables.Cell usernameHeader = OfficeWordAPIUtil.CreateCell(
                        IL8NHelper._getstring(module, "S3", "Username"), HorizontalAlignmentType.Left,
                        true, false, false, widths[0], "center");
                    Independentsoft.Office.Word.Tables.Cell nameHeader = OfficeWordAPIUtil.CreateCell(
                        IL8NHelper._getstring(module, "S4", "Name"), HorizontalAlignmentType.Left,
                        true, false, false, widths[1], "center");
                    Independentsoft.Office.Word.Tables.Cell statusHeader = OfficeWordAPIUtil.CreateCell(
                        IL8NHelper._getstring(module, "S5", "Status"), HorizontalAlignmentType.Left,
                        true, false, false, widths[2], "center");

                    Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();
                    headerRow.Add(usernameHeader);
                    headerRow.Add(nameHeader);
                    headerRow.Add(statusHeader);

                    // The header goes in at row index 0, and data rows are added below with index
                    // 1.
                    ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null);
                    foreach (Topic topic in topics)
                    {
                        if (topic.Tags.Count > 0)
                        {
                            int id = Convert.ToInt32(topic.Tags[0]);
                            string response = topic.GetSelectedChoice();
                            User user = ad.GetUserById(id);

                            // The check uses the resolved domain name. Skipped system accounts get
                            // no row and do not touch hasIssues or areMitigated.
                            if (NdHelper.IsSystemUser(user.UserName, domain))
                            {
                                continue;
                            }

                            if (user != null)
                            {
                                Independentsoft.Office.Word.Tables.Cell un = OfficeWordAPIUtil.CreateCell(
                                    user.UserName, HorizontalAlignmentType.Left,
                                    false, false, false, widths[0]);
                                Independentsoft.Office.Word.Tables.Cell name = OfficeWordAPIUtil.CreateCell(
                                    user.DisplayName, HorizontalAlignmentType.Left,
                                    false, false, false, widths[1]);
                                Independentsoft.Office.Word.Tables.Cell stat = OfficeWordAPIUtil.CreateCell(
                                    response, HorizontalAlignmentType.Left,
                                    false, false, false, widths[2]);

                                Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
                                r.Add(un);
                                r.Add(name);
                                r.Add(stat);
                                ReportModernUtil.AddRowToTableReportModernization(t, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                                if (response.ToUpper().Contains("FORMER"))
                                {
                                    OfficeWordAPIUtil.ColorCellText(stat, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                            }
                        }
                    }
                    // Called with row index 1 and "No entries.", which covers a domain whose users
                    // were all skipped as system accounts.
                    OfficeWordAPIUtil.CheckForEmptyTable(t, 1, "No entries.");
                    doc.Body.Add(t);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
        }

        /// <summary>
        /// Runs in two passes. The first turns each topic into a row stored under its domain name.
        /// The second writes a heading, a three-run intro and one table per domain. A topic needs
        /// more than five tags: id, username, display name, status, last login and domain name at
        /// indexes 0 to 5. Topics with null tags or fewer tags are skipped silently.
        /// </summary>
        private static void AddPotentialFormerUsersSection(WordDocument doc, AssessmentData ad,
            List<Topic> formerUserTopics, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            string module = "Section8_1_2";

            Dictionary<string, List<Independentsoft.Office.Word.Tables.Row>> potentialFormerRows = new Dictionary<string, List<Independentsoft.Office.Word.Tables.Row>>();
            int[] widths = new int[] { 25, 25, 25, 25 };
            // Set once any included topic has a response, and shared by all domains.
            bool hadExceptions = false;
            foreach (Topic t in formerUserTopics)
            {
                if (t.Tags != null && t.Tags.Count > 5)
                {
                    try
                    {
                        // A bad tag throws here or below; the catch logs it and moves on to the
                        // next topic, so one malformed topic does not stop the section.
                        int id = Convert.ToInt32(t.Tags[0]);
                        string username = t.Tags[1];
                        string displayName = t.Tags[2];
                        string status = t.Tags[3];
                        string lastLogin = t.Tags[4];
                        string domainName = t.Tags[5];

                        if (NdHelper.IsSystemUser(username, domainName))
                        {
                            continue;
                        }

                        // A last-login string ending in "1600" or "1601" is replaced with the
                        // localized "<Never>" text. That text is then passed through
                        // GetDateFormatted like any other value.
                        if (lastLogin.EndsWith("1600") || lastLogin.EndsWith("1601"))
                        {
                            lastLogin = IL8NHelper._getstring(module, "S41", "<Never>");
                        }
                        // Domain names come straight from the tag, so spellings that differ
                        // produce separate tables.
                        if (!potentialFormerRows.ContainsKey(domainName))
                        {
                            potentialFormerRows.Add(domainName, new List<Independentsoft.Office.Word.Tables.Row>());
                        }

                        Independentsoft.Office.Word.Tables.Cell userNameCell = OfficeWordAPIUtil.CreateCell(
                            username, HorizontalAlignmentType.Left, false, false, false, widths[0]);
                        Independentsoft.Office.Word.Tables.Cell displayNameCell = OfficeWordAPIUtil.CreateCell(
                            displayName, HorizontalAlignmentType.Left, false, false, false, widths[1]);
                        Independentsoft.Office.Word.Tables.Cell statusCell = OfficeWordAPIUtil.CreateCell(
                            status, HorizontalAlignmentType.Left, false, false, false, widths[2]);
                        Independentsoft.Office.Word.Tables.Cell loginCell = OfficeWordAPIUtil.CreateCell(
                            reportStyle.GetDateFormatted(lastLogin), HorizontalAlignmentType.Left, false, false, false, widths[3]);

                        Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
                        r.Add(userNameCell);
                        r.Add(displayNameCell);
                        r.Add(statusCell);
                        r.Add(loginCell);
                        // An empty response marks the row red. A non-empty response puts a
                        // superscript asterisk on the username cell instead.
                        if (string.IsNullOrEmpty(t.Response))
                        {
                            OfficeWordAPIUtil.ColorRowText(r, "red");
                        }
                        else
                        {
                            hadExceptions = true;
                            Run asteriskRun = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                            asteriskRun.VerticalAlignment = VerticalAlignment.Superscript;
                            // The cast chain expects the row's first cell to hold a Paragraph
                            // first. If it does not, only the asterisk is lost, and hadExceptions
                            // stays true.
                            try
                            {
                                ((Paragraph)((Independentsoft.Office.Word.Tables.Cell)r.Content[0]).Content[0]).Add(asteriskRun);
                            }
                            catch (Exception) { }
                        }
                        // Every added row sets hasIssues. areMitigated is ANDed with whether the
                        // topic has a response, so once an empty response sets it false, later
                        // answered topics cannot restore it. Example: responses "" then "approved"
                        // leave it false. With no rows, both flags stay as the caller passed them.
                        hasIssues = true;
                        areMitigated &= !string.IsNullOrEmpty(t.Response);

                        potentialFormerRows[domainName].Add(r);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding section: " + e);
                    }
                }
            }

            // The heading and intro are written only when at least one domain key exists.
            if (potentialFormerRows.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph intro1Par = new Paragraph();
                Run intro1Run = OfficeWordAPIUtil
                    .CreateRunColor(IL8NHelper._getstring(module, "S6", "Potential Former Employees with Enabled Accounts"), true, true, true, "red");
                intro1Par.Add(intro1Run);
                doc.Body.Add(intro1Par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph intro2Par = new Paragraph();
                Run intro2Run1 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(module, "S7", "The following user accounts were found to not have user activity in "
                    + "the past 30 days. This could be an indication that the accounts should be disabled.  Security exceptions "
                    + "for these accounts can be found in the "), true, false, false, "red");
                Run intro2Run2 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(module, "S8", "Compensating Control Worksheet"), true, false, true, "red");
                Run intro2Run3 = OfficeWordAPIUtil.CreateRunColor(
                    IL8NHelper._getstring(module, "S9", "."), true, false, false, "red");
                intro2Par.Add(intro2Run1);
                intro2Par.Add(intro2Run2);
                intro2Par.Add(intro2Run3);
                doc.Body.Add(intro2Par);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                foreach (string domainName in potentialFormerRows.Keys)
                {
                    List<Independentsoft.Office.Word.Tables.Row> rows = potentialFormerRows[domainName];
                    // A domain's list can stay empty if an exception is thrown after the list was
                    // created, for example in CreateCell or GetDateFormatted. This check keeps
                    // such a domain from getting a header-only table.
                    if (rows.Count > 0)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, domainName,
                            HorizontalAlignmentType.Left, true, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        Independentsoft.Office.Word.Tables.Cell usernameHeader = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(module, "S10", "Username"), HorizontalAlignmentType.Left,
                            true, false, false, widths[0], "center");
                        Independentsoft.Office.Word.Tables.Cell nameHeader = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(module, "S11", "Name"), HorizontalAlignmentType.Left,
                            true, false, false, widths[1], "center");
                        Independentsoft.Office.Word.Tables.Cell statusHeader = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(module, "S12", "Current Status"), HorizontalAlignmentType.Left,
                            true, false, false, widths[2], "center");
                        Independentsoft.Office.Word.Tables.Cell lastLoginHeader = OfficeWordAPIUtil.CreateCell(
                            IL8NHelper._getstring(module, "S13", "Last Login"), HorizontalAlignmentType.Left,
                            true, false, false, widths[3], "center");

                        Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();
                        headerRow.Add(usernameHeader);
                        headerRow.Add(nameHeader);
                        headerRow.Add(statusHeader);
                        headerRow.Add(lastLoginHeader);

                        ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null);
                        foreach (Independentsoft.Office.Word.Tables.Row r in rows)
                        {
                            ReportModernUtil.AddRowToTableReportModernization(t, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                            // Every row is set to red text after it is added, including rows that
                            // took the asterisk branch above.
                            OfficeWordAPIUtil.SetRowTextColor(r, "red");
                        }
                        doc.Body.Add(t);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // Because hadExceptions covers all domains, the footnote follows every
                        // domain table once any topic had a response, even under a domain with no
                        // asterisked rows.
                        if (hadExceptions)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc,
                                IL8NHelper._getstring(module, "S14", "* See Compensating Control Worksheet"),
                                HorizontalAlignmentType.Left, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one row with the columns in index order: computer name, one-day successful,
        /// one-day failed, seven-day successful, seven-day failed, overall successful and overall
        /// failed. The cells are filled out of order but stored by index. Example: ("pc", 3, 2, 10,
        /// 0, 50, 4) gives "pc", "3", "2", "10", "0", "50", "4". Here "2" and "4" get the first
        /// style flag, and only "2" is also turned red.
        /// </summary>
        private static Independentsoft.Office.Word.Tables.Row GetInteractiveLoginRow(string computerName, int oneDaySuccessfulLogins,
            int oneDayFailedLogins, int sevenDaySuccessfulLogins, int sevenDayFailedLogins,
            int overallSuccessfulLogins, int overallFailedLogins)
        {
            string module = "Section8_1_2";

            // 40 for the name plus six counts at 10 each comes to 100.
            int[] widths = new int[] { 40, 10, 10, 10, 10, 10, 10 };
            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();

            Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[7];
            // Each placeholder is replaced by a CreateCell result below, so the row always has
            // exactly seven cells.
            for (int i = 0; i < cells.Length; ++i) cells[i] = new Independentsoft.Office.Word.Tables.Cell();

            // A null computer name becomes an empty cell, not an exception.
            cells[0] = OfficeWordAPIUtil.CreateCell(
                computerName ?? "", HorizontalAlignmentType.Left, false, false, false, widths[0]);

            // Both branches build the same plain centered cell. This holds for all three
            // successful-login counts.
            if (overallSuccessfulLogins > 0)
            {
                cells[5] = OfficeWordAPIUtil.CreateCell(
                    overallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[5]);
            }
            else
            {
                cells[5] = OfficeWordAPIUtil.CreateCell(
                    overallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[5]);
            }

            // A zero failure count stays plain. A non-zero count sets the first style flag to
            // true, the same flag the header cells pass as true.
            if (overallFailedLogins == 0)
            {
                cells[6] = OfficeWordAPIUtil.CreateCell(
                    overallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[6]);
            }
            else
            {
                cells[6] = OfficeWordAPIUtil.CreateCell(
                    overallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, widths[6]);
            }

            if (sevenDaySuccessfulLogins > 0)
            {
                cells[3] = OfficeWordAPIUtil.CreateCell(
                    sevenDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[3]);
            }
            else
            {
                cells[3] = OfficeWordAPIUtil.CreateCell(
                    sevenDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[3]);
            }
            if (sevenDayFailedLogins == 0)
            {
                cells[4] = OfficeWordAPIUtil.CreateCell(
                    sevenDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[4]);
            }
            else
            {
                cells[4] = OfficeWordAPIUtil.CreateCell(
                    sevenDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, widths[4]);
                // Only the one-day and seven-day failure cells are turned red. A non-zero overall
                // failure count gets only the style flag.
                OfficeWordAPIUtil.ColorCellText(cells[4], "red");
            }

            if (oneDaySuccessfulLogins > 0)
            {
                cells[1] = OfficeWordAPIUtil.CreateCell(
                    oneDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[1]);
            }
            else
            {
                cells[1] = OfficeWordAPIUtil.CreateCell(
                    oneDaySuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[1]);
            }

            if (oneDayFailedLogins == 0)
            {
                cells[2] = OfficeWordAPIUtil.CreateCell(
                    oneDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, widths[2]);
            }
            else
            {
                cells[2] = OfficeWordAPIUtil.CreateCell(
                    oneDayFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, widths[2]);
                OfficeWordAPIUtil.ColorCellText(cells[2], "red");
            }

            // Cells are added in index order, which fixes the column order no matter the order
            // they were filled in.
            for (int i = 0; i < cells.Length; ++i) r.Add(cells[i]);
            return r;
        }

    }
}
