/*
 * Builds parts of a Word evidence report for PCI compliance from survey topics and the
 * assessment's SQLite data. Cell helpers put a superscript asterisk on compensated ports and turn
 * survey answers into check or X marks. A patch check looks for outstanding security-relevant
 * Windows updates on each computer. Two sections list former and potentially former user accounts
 * in one table per domain, with user details taken from each topic's Tags. Both sections report
 * back through the caller's ref flags hasIssues and areMitigated. A last helper builds a
 * seven-column row of login counts.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using System;
using System.Collections.Generic;
using NetworkAssessment.Reports.PCIComplianceReports;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Util;
using Topic = NetworkAssessment.Survey.Model.Topic;
using System.Linq;
using System.Data;
using ICSharpCode.SharpZipLib.Zip;
using Independentsoft.Office.OpenXml;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Reports.PCI;
using NetworkAssessment.SQLite.Data;
using NetworkDetectiveHelper;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.style;
using System.Net.NetworkInformation;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Returns true only when compensationDictionary lists this port under scanRecordId; only
        /// then is the cell text recolored with ColorCellText's default color and a superscript "*"
        /// appended to the cell's first paragraph. Example: with {"r1": [443]}, ("r1", 443) marks
        /// the cell and returns true, while ("r1", 80) leaves it untouched and returns false.
        /// </summary>
        private static bool CheckForCompensation(Dictionary<string, List<int>> compensationDictionary, Cell cell, string scanRecordId, int port)
        {
            string locName = "Section2_3";

            bool hadItsOwn = false;

            // ContainsKey is tested first, so a record id missing from the dictionary never
            // reaches the indexer, which would throw KeyNotFoundException.
            if (compensationDictionary.ContainsKey(scanRecordId) && compensationDictionary[scanRecordId].Contains(port))
            {
                OfficeWordAPIUtil.ColorCellText(cell);

                try
                {
                    // The flag is set before the cell is edited. If the first content item is not
                    // a Paragraph, the cast gives null and the Add call throws. The empty catch
                    // swallows that, and the method still returns true.
                    hadItsOwn = true;
                    Paragraph p = cell.Content[0] as Paragraph;

                    Run r = OfficeWordAPIUtil.CreateRun("*");
                    r.VerticalAlignment = VerticalAlignment.Superscript;
                    p.Add(r);
                }
                catch (Exception e)
                {

                }
            }

            return hadItsOwn;
        }
        /// <summary>
        /// Takes the first topic that GetTopicWithId returns. A Response equal to "YES" in any case
        /// adds a check mark to the given cell; any other Response adds an X mark and sets hadX.
        /// hadX is only ever set to true, never cleared, so one flag can be shared across many
        /// cells to learn whether any X appeared. If the lookup or the Response read throws, a new
        /// empty Cell is returned and the given cell and hadX stay unchanged.
        /// </summary>
        public static Cell GetCellForTopic(Category c, string topicId, ref bool hadX, Cell cell)
        {
            string locName = "Section5_1_1";
            try
            {
                Topic t = c.GetTopicWithId(topicId)[0];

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

            }

            return new Cell();
        }
        /// <summary>
        /// Same marking from a plain string: "YES" or "TRUE" in any case gives a check mark, and
        /// anything else, including an empty string, gives an X and sets hadX. A null val throws on
        /// ToUpper and is caught. The method then returns a new empty Cell and leaves the given
        /// cell and hadX as they were.
        /// </summary>
        public static Cell GetCellForTopic(string val, ref bool hadX, Cell cell)
        {
            string locName = "Section5_2";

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

            }

            return new Cell();
        }
        /// <summary>
        /// Returns false as soon as any computer from GetComputersWithUpdates has an update that
        /// HaveMissingSecurityPatch counts as security-relevant. Otherwise it returns true, which
        /// includes the case where no computers come back.
        /// </summary>
        private static bool PatchesInstalledTimely(AssessmentData data)
        {
            string locName = "Section6_2";

            Dictionary<int, string> computersWithUpdates = SecurityPatchInstallationHistoryReport.GetComputersWithUpdates(data);

            foreach (KeyValuePair<int, string> pair in computersWithUpdates)
            {
                if (HaveMissingSecurityPatch(data, pair.Key))
                {
                    return false;
                }

                if (HaveMissingSecurityPatch(data, pair.Key))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads the non-hidden windowsUpdates rows of one computer, ordered by title, and returns
        /// true at the first row that counts. Zero rows give false. computerId is an int, so only
        /// digits and a sign are spliced into the query text.
        /// </summary>
        private static bool HaveMissingSecurityPatch(AssessmentData data, int computerId)
        {
            string locName = "Section6_2";

            string q = "select title, msrcSeverity, isMandatory, categories, rebootBehavior, lastDeploymentChangeTime " +
                       "from windowsUpdates where isHidden <> 'True' and computerId = " + computerId.ToString() +
                       " order by title";

            DataTable dt = new DataTable();
            string error = data.db.GetDataTable(q, ref dt);

            foreach (DataRow row in dt.Rows)
            {
                string msrc = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                string isMandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                string cats = SQLiteDatabase.GetStringFromDataRow(row, "categories");

                // A row counts when msrcSeverity contains "critical", categories contain "security
                // update" or "critical", or isMandatory equals "true", all compared in lower case.
                // Example: severity "Important" with categories "Security Updates" matches through
                // "security update". Severity "Moderate", categories "Feature Packs" and
                // isMandatory "False" do not match.
                if ((msrc.ToLower().Contains("critical") ||
                     cats.ToLower().Contains("security update") ||
                     cats.ToLower().Contains("critical")) || isMandatory.ToLower() == "true")
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps each user id, parsed from a topic's first tag, to that topic's selected choice.
        /// Topics without tags are skipped. For a repeated id the first topic wins, because later
        /// ones fail the ContainsKey test. A first tag that is not a number makes Convert.ToInt32
        /// throw, and nothing here catches it.
        /// </summary>
        public static Dictionary<int, string> GetUserStatusDictionary(List<Topic> userIdentificationTopics)
        {
            string locName = "Section8_1_2";

            Dictionary<int, string> userStatusDictionary = new Dictionary<int, string>();

            foreach (Topic topic in userIdentificationTopics)
            {
                List<string> tags = topic.Tags;

                if (tags.Count > 0)
                {
                    int id = Convert.ToInt32(tags[0]);

                    if (!userStatusDictionary.ContainsKey(id))
                    {
                        userStatusDictionary.Add(id, topic.GetSelectedChoice());
                    }
                }
            }

            return userStatusDictionary;
        }
        /// <summary>
        /// Groups topics by the domain of the user named in the first tag. With limitToFormerUsers, only
        /// choices containing "FORMER" in any case are kept. Users that cannot be found are
        /// dropped, so a domain key exists only if it holds at least one topic.
        /// </summary>
        public static Dictionary<int, List<Topic>> GetDomainUserDictionary(AssessmentData ad, List<Topic> userIdentificationTopics, bool limitToFormerUsers)
        {
            string locName = "Section8_1_2";

            Dictionary<int, List<Topic>> domainUserDictionary = new Dictionary<int, List<Topic>>();

            foreach (Topic topic in userIdentificationTopics)
            {
                List<string> tags = topic.Tags;

                if (tags.Count > 0)
                {
                    int id = Convert.ToInt32(tags[0]);

                    // The former-user filter runs before GetUserById, so topics whose choice lacks
                    // "FORMER" are dropped without a user lookup.
                    if (limitToFormerUsers)
                    {
                        if (!topic.GetSelectedChoice().ToUpper().Contains("FORMER"))
                        {
                            continue;
                        }
                    }

                    User user = ad.GetUserById(id);

                    if (user != null)
                    {
                        int domainId = user.DomainId;

                        // A domain's list is created the first time a user of that domain appears.
                        // Later topics of the same domain are appended to it in input order.
                        if (!domainUserDictionary.ContainsKey(domainId))
                        {
                            domainUserDictionary.Add(domainId, new List<Topic>());
                        }

                        domainUserDictionary[domainId].Add(topic);
                    }
                }
            }

            return domainUserDictionary;
        }
        /// <summary>
        /// Writes a red heading and explanatory paragraph, then one Username/Name/Status table per
        /// domain listing accounts whose selected choice contains "FORMER". Nothing at all is
        /// written when there are no topics or when no former-user topic resolves to a known user.
        /// </summary>
        private static void AddFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> userIdentificationTopics, ref bool hasIssues, ref bool areMitigated)
        {
            string locName = "Section8_1_2";

            Dictionary<int, string> userStatusDictionary = GetUserStatusDictionary(userIdentificationTopics);
            Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);

            // domainUserDictionary was built with limitToFormerUsers set to true. A non-empty
            // result therefore already means at least one former-user topic with a user that was
            // found.
            if (userIdentificationTopics.Count > 0 && domainUserDictionary.Count > 0)
            {
                Paragraph para = new Paragraph();
                Run run = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(locName, "S1", "Former Employees and Former Third Parties with Enabled Accounts"), true, true, true, "red");
                para.Add(run);
                doc.Body.Add(para);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph para1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(locName, "S2", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. The following active accounts designated as former employees or former third parties were identified. These accounts should be disabled or removed. "), HorizontalAlignmentType.Justify, true, true, false, "red");
                doc.Body.Add(para1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                foreach (int domainId in domainUserDictionary.Keys)
                {
                    // The resolved domain name serves both as the table's subheading and as the
                    // domain passed to IsSystemUser for each row.
                    string domain = ad.GetDomainName(domainId.ToString(), true);

                    List<Topic> topics = domainUserDictionary[domainId];

                    OfficeWordAPIUtil.AddParagraph(doc, domain, HorizontalAlignmentType.Justify, true);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    Table table = OfficeWordAPIUtil.BasicTable();

                    // Three column widths that add up to 100, used for both the header cells and
                    // the data cells.
                    int[] rowWidths = { 34, 33, 33 };

                    Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S3", "Username"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[0], "center");
                    Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S4", "Name"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[1], "center");
                    Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S5", "Status"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[2], "center");

                    Row row = new Row();
                    row.Add(cell1);
                    row.Add(cell2);
                    row.Add(cell3);

                    // The header row goes into the table before any data row, so it stays first.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, row);

                    OfficeWordAPIUtil.RowAddMargin(row);

                    foreach (Topic topic in topics)
                    {
                        List<string> tags = topic.Tags;

                        if (tags.Count > 0)
                        {
                            int id = Convert.ToInt32(tags[0]);

                            string status = topic.GetSelectedChoice();

                            User user = ad.GetUserById(id);

                            // Accounts that NdHelper.IsSystemUser reports for this domain are
                            // skipped. They get no row and do not change the flags.
                            if (NdHelper.IsSystemUser(user.UserName, domain))
                            {
                                continue;
                            }

                            if (user != null)
                            {
                                Cell cell4 = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Justify, false, false, false, rowWidths[0]);
                                Cell cell5 = OfficeWordAPIUtil.CreateCell(user.DisplayName, HorizontalAlignmentType.Justify, false, false, false, rowWidths[1]);
                                Cell cell6 = OfficeWordAPIUtil.CreateCell(status, HorizontalAlignmentType.Justify, false, false, false, rowWidths[2]);

                                Row row1 = new Row();
                                row1.Add(cell4);
                                row1.Add(cell5);
                                row1.Add(cell6);

                                OfficeWordAPIUtil.AddRowToTable(table, row1);

                                // Each topic reaching here already passed the "FORMER" filter.
                                // Every added row therefore sets hasIssues to true and
                                // areMitigated to false, and shows its status in red.
                                if (status.ToUpper().Contains("FORMER"))
                                {
                                    OfficeWordAPIUtil.ColorCellText(cell6, "red");
                                    hasIssues = true;
                                    areMitigated = false;
                                }
                            }
                        }
                    }

                    // Called with 1 and "No entries.". When every user of a domain was skipped as
                    // a system account, the table holds only its header row.
                    OfficeWordAPIUtil.CheckForEmptyTable(table, 1, "No entries.");

                    doc.Body.Add(table);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first builds rows per domain from topic tags; the second writes
        /// a red heading, explanatory text and one table per domain. A topic needs more than five
        /// tags, read by position as id, username, display name, user type, last-login text and
        /// domain. A non-empty Response marks the row with a superscript asterisk that points to
        /// the compensating-control footnote. An empty Response colors the row red.
        /// </summary>
        private static void AddPotentialFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> formerUserTopics, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
        {
            string locName = "Section8_1_2";

            Dictionary<string, List<Row>> rowsDict = new Dictionary<string, List<Row>>();

            int[] rowWidths = { 25, 25, 25, 25 };

            bool hadSymbol = false;

            foreach (Topic topic in formerUserTopics)
            {
                if (topic.Tags != null && topic.Tags.Count > 5)
                {
                    try
                    {
                        // A first tag that is not a number throws here. The outer catch then logs
                        // the error and skips the topic.
                        int id = Convert.ToInt32(topic.Tags[0]);
                        string username = topic.Tags[1];
                        string displayname = topic.Tags[2];
                        string userType = topic.Tags[3];
                        string dateTxt = topic.Tags[4];
                        string domain = topic.Tags[5];

                        if (NdHelper.IsSystemUser(username, domain))
                        {
                            continue;
                        }

                        // Last-login text ending in "1600" or "1601" is replaced with the
                        // localized "<Never>" before GetDateFormatted sees it. Example: "1/1/1601"
                        // becomes "<Never>".
                        if (dateTxt.EndsWith("1600") || dateTxt.EndsWith("1601"))
                        {
                            dateTxt = IL8NHelper._getstring(locName, "S41", "<Never>");
                        }

                        // The domain key is created only after the system-user check. A domain
                        // whose accounts are all system users therefore gets no entry.
                        if (!rowsDict.ContainsKey(domain))
                        {
                            rowsDict.Add(domain, new List<Row>());
                        }

                        Cell cell1 = OfficeWordAPIUtil.CreateCell(username, HorizontalAlignmentType.Justify, false, false, false, rowWidths[0]);
                        Cell cell2 = OfficeWordAPIUtil.CreateCell(displayname, HorizontalAlignmentType.Justify, false, false, false, rowWidths[1]);
                        Cell cell3 = OfficeWordAPIUtil.CreateCell(userType, HorizontalAlignmentType.Justify, false, false, false, rowWidths[2]);
                        Cell cell4 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(dateTxt), HorizontalAlignmentType.Justify, false, false, false, rowWidths[3]);

                        Row row1 = new Row();
                        row1.Add(cell1);
                        row1.Add(cell2);
                        row1.Add(cell3);
                        row1.Add(cell4);

                        if (string.IsNullOrEmpty(topic.Response))
                        {
                            OfficeWordAPIUtil.ColorRowText(row1, "red");
                        }
                        else
                        {
                            hadSymbol = true;

                            Run r = OfficeWordAPIUtil.CreateRun("*");
                            r.VerticalAlignment = VerticalAlignment.Superscript;

                            try
                            {
                                ((row1.Content[0] as Cell).Content[0] as Paragraph).Add(r);
                            }
                            catch (Exception e) { }
                        }

                        hasIssues = true;
                        // areMitigated can only fall. Example: starting true, responses "ok" then
                        // "" leave it true after the first row and false after the second, and it
                        // stays false.
                        areMitigated = areMitigated && !string.IsNullOrEmpty(topic.Response);

                        rowsDict[domain].Add(row1);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding section: " + e);
                    }
                }
            }

            // With no rows collected, the section writes nothing. Both flags are also untouched,
            // since they are set only alongside an added row.
            if (rowsDict.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Paragraph para = new Paragraph();
                Run run = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(locName, "S6", "Potential Former Employees with Enabled Accounts"), true, true, true, "red");
                para.Add(run);
                doc.Body.Add(para);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph para1 = new Paragraph();
                Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(locName, "S7", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled.  Security exceptions for these accounts can be found in the "), true, false, false, "red");
                Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(locName, "S8", "Compensating Control Worksheet"), true, false, true, "red");
                Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(locName, "S9", "."), true, false, false, "red");

                para1.Add(run1);
                para1.Add(run2);
                para1.Add(run3);

                doc.Body.Add(para1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                foreach (string domain in rowsDict.Keys)
                {
                    List<Row> rows = rowsDict[domain];

                    // The key is created before the cells are built. An exception from
                    // GetDateFormatted or CreateCell can therefore leave a domain with an empty
                    // list, and this check skips its subheading and table.
                    if (rows.Count > 0)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, domain, HorizontalAlignmentType.Justify, true);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Table table = OfficeWordAPIUtil.BasicTable();

                        Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S10", "Username"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[0], "center");
                        Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S11", "Name"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[1], "center");
                        Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S12", "Current Status"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[2], "center");
                        Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(locName, "S13", "Last Login"), HorizontalAlignmentType.Justify, true, false, false, rowWidths[3], "center");

                        Row row = new Row();
                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        row.Add(cell4);

                        OfficeWordAPIUtil.AddHeaderRowToTable(table, row);

                        OfficeWordAPIUtil.RowAddMargin(row);

                        foreach (Row r in rows)
                        {
                            OfficeWordAPIUtil.AddRowToTable(table, r);
                            // Every data row is set to red text after it is added to the table,
                            // including rows that have a response. The asterisk still sets those
                            // rows apart.
                            OfficeWordAPIUtil.SetRowTextColor(r, "red");
                        }

                        doc.Body.Add(table);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        // hadSymbol is shared by all domains. Once any row had a response, the
                        // footnote is printed under every domain's table.
                        if (hadSymbol)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(locName, "S14", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Justify, false, false, false);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds seven cells: the computer name at width 40, then six counts at width 10 each. The
        /// counts are one-day successful and failed, seven-day successful and failed, and overall
        /// successful and failed. A nonzero failed count is created with the same true flag the
        /// header cells use. The one-day and seven-day failed cells are also colored red. Example:
        /// oneDayFailedLogins 2 gives a red "2" in the third column, while overallFailedLogins 2
        /// gets only the flag. A null computerName becomes an empty string.
        /// </summary>
        private static Row GetInteractiveLoginRow(string computerName, int oneDaySuccessfulLogins, int oneDayFailedLogins, int sevenDaySuccessfulLogins, int sevenDayFailedLogins, int overallSuccessfulLogins, int overallFailedLogins)
        {
            string locName = "Section8_1_2";

            int[] widths = { 40, 10, 10, 10, 10, 10, 10 };

            Row row = new Row();

            Cell[] cells = new Cell[7];
            // Every placeholder is replaced below, because indices 0 to 6 each receive a
            // CreateCell result.
            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

            cells[0] = OfficeWordAPIUtil.CreateCell(computerName ?? "", HorizontalAlignmentType.Justify, false, false, false, widths[0]);

            if (overallSuccessfulLogins > 0)
            {
                cells[5] = OfficeWordAPIUtil.CreateCell(overallSuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[5]);
            }
            else
            {
                cells[5] = OfficeWordAPIUtil.CreateCell(overallSuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[5]);
            }

            if (overallFailedLogins == 0)
            {
                cells[6] = OfficeWordAPIUtil.CreateCell(overallFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[6]);
            }
            else
            {
                cells[6] = OfficeWordAPIUtil.CreateCell(overallFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, widths[6]);
            }

            if (sevenDaySuccessfulLogins > 0)
            {
                cells[3] = OfficeWordAPIUtil.CreateCell(sevenDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[3]);
            }
            else
            {
                cells[3] = OfficeWordAPIUtil.CreateCell(sevenDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[3]);
            }

            if (sevenDayFailedLogins == 0)
            {
                cells[4] = OfficeWordAPIUtil.CreateCell(sevenDayFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[4]);
            }
            else
            {
                cells[4] = OfficeWordAPIUtil.CreateCell(sevenDayFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, widths[4]);
                OfficeWordAPIUtil.ColorCellText(cells[4], "red");
            }

            if (oneDaySuccessfulLogins > 0)
            {
                cells[1] = OfficeWordAPIUtil.CreateCell(oneDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[1]);
            }
            else
            {
                cells[1] = OfficeWordAPIUtil.CreateCell(oneDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[1]);
            }

            if (oneDayFailedLogins == 0)
            {
                cells[2] = OfficeWordAPIUtil.CreateCell(oneDayFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, widths[2]);
            }
            else
            {
                cells[2] = OfficeWordAPIUtil.CreateCell(oneDayFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, widths[2]);
                OfficeWordAPIUtil.ColorCellText(cells[2], "red");
            }

            // Cells are filled out of index order above but added here by index, so the column
            // order follows the array indices.
            for (int i = 0; i < cells.Length; i++) row.Add(cells[i]);

            return row;
        }
    }
}
