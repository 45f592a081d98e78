/*
 * Builds a landscape Word report that lists, for each user named in mailbox permission entries,
 * the mailboxes that user holds rights on. GenerateDocument sets the thread culture from the
 * assessment data and configures the shared static report style. It then adds headers and a cover,
 * and calls MainSection, which writes a table of contents followed by one heading and one table
 * per user; the previous culture is put back afterwards. TableOfContents and MainSection each
 * rebuild the same sorted list of distinct user names, which keeps the bookmark numbers in step.
 * AddUserTable scans every user's permission entries for one name and writes one row per match,
 * using CreateAccessParagraph and FixAccess to split and space the access-right names.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class MailboxPermissionByUserReport2
    {
        /// <summary>
        /// Static, so it is shared by all calls; each GenerateDocument call replaces it and then
        /// changes the header padding and orientation on the style object it was given.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring lookup, together with a key
        /// such as "S5" and an English text.
        /// </summary>
        private static string category = "Mailbox Permission By User Report";
        public static int id = 1;
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;

        /*
            Main Functions
        */
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            // Writes the whole document into an in-memory stream and returns its contents.
            // GenerateDocument catches and logs its own exceptions, so a failure before saving
            // returns an empty array rather than throwing.
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Order matters here: the culture and style are set before any localized text or header is
        /// created. The old culture is restored at the end even when generation fails, because the
        /// catch block swallows the exception.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            CultureInfo tempCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;
            try
            {
                // A null or empty Culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which lands in the catch, so nothing is saved.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                // The landscape page size matches the IsLandscape flag set above.
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Both "exchange2003" and "2003" are matched. Such data gets only a one-line
                // notice, with no headers, cover, contents or tables.
                if (data.exchangeVersion == "exchange2003" || data.exchangeVersion == "2003")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", "Not available for") + " Microsoft Exchange 2003");
                }
                else
                {
                    _reportStyle.ReportName = new List<string>()
                {
                    IL8NHelper._getstring(category, "S1", "Exchange Assessment"),
                    IL8NHelper._getstring(category, "S21", "Shared Mailbox Permission by User"),
                };
                    _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S21", "Shared Mailbox Permission by User"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"), reportStyle, theme, "");
                    _reportStyle.AddCoverTable(doc);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // MainSection writes the contents page itself, so that page starts right after
                    // the cover's page break.
                    MainSection(doc, data);
                }
                // Save runs for both branches, so Exchange 2003 data still yields a document that
                // holds the notice.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            Thread.CurrentThread.CurrentCulture = tempCulture;
        }

        /*
            Report Sections
        */

        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            // Both branches collect the same names. In modern mode all links go in one call as a
            // list; in classic mode each link is added on its own, with a tab-indented number.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                List<string> emailUsers = new List<string>();
                foreach (ExchangeUser2 user in data.users2)
                {
                    foreach (SortedDictionary<string, string> perms in user.mailboxPerms)
                    {
                        // Entries with no User value are skipped, and the Contains check keeps
                        // each name once.
                        string username = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");
                        if (username == "")
                            continue;

                        if (!emailUsers.Contains(username))
                            emailUsers.Add(username);
                    }
                }
                // Sort uses the default string comparer, which depends on the current culture set
                // in GenerateDocument; MainSection sorts under the same culture, so both lists
                // come out in the same order.
                emailUsers.Sort();

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                List<KeyValuePair<string, string>> TOCLinks = new List<KeyValuePair<string, string>>();
                int count = 1;
                foreach (string user in emailUsers)
                {
                    // The key is the bookmark name and the value is the visible text. With the
                    // default text, the third sorted user "carol" gives ("User3", "1.3 - carol"),
                    // which matches the bookmark MainSection adds for that user.
                    TOCLinks.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S22", "User") + count.ToString(), "1." + count.ToString() + " - " + user));
                    count++;
                }
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Users"), IL8NHelper._getstring(category, "S5", "Users"), 1, doc, TOCLinks, null);
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                List<string> emailUsers = new List<string>();
                foreach (ExchangeUser2 user in data.users2)
                {
                    foreach (SortedDictionary<string, string> perms in user.mailboxPerms)
                    {
                        string username = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");
                        if (username == "")
                            continue;

                        if (!emailUsers.Contains(username))
                            emailUsers.Add(username);
                    }
                }
                emailUsers.Sort();

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The top link points at the "Users" bookmark that MainSection places before its
                // section heading.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Users"), IL8NHelper._getstring(category, "S5", "Users"), "1 - ", doc);
                int count = 1;
                foreach (string user in emailUsers)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S22", "User") + count.ToString(), user, "\t1." + count.ToString() + " - ", doc);
                    count++;
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        public static void MainSection(WordDocument doc, ExchangeAssessment2 data)
        {
            // Null data returns at once, leaving the document with only the headers and cover
            // added earlier.
            if (data == null)
                return;

            // Table of Contents
            TableOfContents(doc, data);

            // Add main content
            List<string> emailUsers = new List<string>();
            // This list must be built exactly as in TableOfContents. A name's position becomes its
            // bookmark number, so a different filter or sort here would make the contents links
            // jump to the wrong user.
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> perms in user.mailboxPerms)
                {
                    string username = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");
                    if (username == "")
                        continue;

                    if (!emailUsers.Contains(username))
                        emailUsers.Add(username);
                }
            }
            emailUsers.Sort();

            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Users"), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            int count = 1;
            foreach (string user in emailUsers)
            {
                // The first user follows the section heading directly; every later user starts on
                // a new page.
                if (count != 1) // check initial item
                    OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S22", "User") + count.ToString(), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + count.ToString() + " - " + user, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // AddUserTable scans all of the data again for each user, so the cost grows with
                // the number of users times the number of permission entries.
                AddUserTable(doc, data, user);
                count++;
            }
        }

        public static void AddUserTable(WordDocument doc, ExchangeAssessment2 data, string username)
        {
            string color = "";
            int[] columnWidths;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Widths for the Mailbox, Access Rights, Is Inherited, Inherited Type and
                // Allow/Deny columns, in that order; the modern layout narrows Mailbox and widens
                // the last three.
                columnWidths = new int[] { 28, 34, 13, 11, 13 };
            }
            else
            {
                columnWidths = new int[] { 36, 34, 12, 8, 10 };
            }
            Table documentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Cell mailboxCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Mailbox"), HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "Center");
            Cell accessRightsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Access Rights"), HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "Center");
            Cell inheritedCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Is Inherited"), HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "Center");
            Cell inheritanceTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Inherited Type"), HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "Center");
            Cell denyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Allow/Deny"), HorizontalAlignmentType.Center, true, false, false, columnWidths[4], "Center");
            Row headerRow = new Row();
            headerRow.Add(mailboxCell);
            headerRow.Add(accessRightsCell);
            headerRow.Add(inheritedCell);
            headerRow.Add(inheritanceTypeCell);
            headerRow.Add(denyCell);
            ReportModernUtil.AddHeaderRowToTableReportModernization(documentTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
            // rowColorOffset starts at 1, so the first data row is shaded. lastMergedItem holds
            // the previous row's mailbox label for the vertical merge check.
            int mergeCount = 1;
            string lastMergedItem = "";
            int rowColorOffset = 1;
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> perms in user.mailboxPerms)
                {
                    string emailUser = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");
                    // Only entries whose User matches the requested name exactly, including case,
                    // are written. Rows follow the order of data.users2, then each user's
                    // mailboxPerms.
                    if (emailUser != username)
                        continue;

                    // The mailbox label comes from the owning user's first mailbox entry, as
                    // "DisplayName (PrimarySmtpAddress)", or the display name alone when there is
                    // no address. An empty mailboxes list throws here, and GenerateDocument's
                    // catch then ends the whole report.
                    string mailbox = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                    string mailaddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");
                    if (mailaddress != "")
                        mailbox += " (" + mailaddress + ")";

                    string accessRight = ExchangeAssessment2.GetDictionaryValue(perms, "AccessRights", "");
                    // A missing IsInherited reads as "FALSE" and shows as No. The ToUpper
                    // comparison makes "True" and "TRUE" both show Yes.
                    string isInherited = ExchangeAssessment2.GetDictionaryValue(perms, "IsInherited", "FALSE");
                    if (isInherited.ToUpper() == "TRUE")
                        isInherited = IL8NHelper._getstring(category, "S16", "Yes");
                    else
                        isInherited = IL8NHelper._getstring(category, "S17", "No");

                    string inheritanceType = ExchangeAssessment2.GetDictionaryValue(perms, "InheritanceType", IL8NHelper._getstring(category, "S25", "All"));

                    // A missing Deny value defaults to "TRUE", so an entry without the key is
                    // shown as Deny in red; only a false value shows Allow in green. The chosen
                    // color is applied to every column except Mailbox.
                    string deny = ExchangeAssessment2.GetDictionaryValue(perms, "Deny", "TRUE");
                    if (deny.ToUpper() == "FALSE")
                    {
                        deny = IL8NHelper._getstring(category, "S18", "Allow");
                        color = "green";
                    }
                    else
                    {
                        deny = IL8NHelper._getstring(category, "S19", "Deny");
                        color = "red";
                    }

                    // For "FullAccess, ReadPermission" this returns a centered paragraph reading
                    // "Full Access, Read Permission", with the first name in bold.
                    Paragraph p = CreateAccessParagraph(accessRight);

                    Row documentRow = new Row();
                    Cell[] cells = new Cell[5];
                    for (int i = 0; i < cells.Length; i++)
                    {
                        cells[i] = new Cell();
                    }
                    cells[0] = OfficeWordAPIUtil.CreateCell(mailbox, HorizontalAlignmentType.Center, false, false, false, columnWidths[0], "");
                    p.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    cells[1] = OfficeWordAPIUtil.CreateCell(p, columnWidths[1]);
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    cells[2] = OfficeWordAPIUtil.CreateCell(isInherited, HorizontalAlignmentType.Center, false, false, false, columnWidths[2], "");
                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    cells[3] = OfficeWordAPIUtil.CreateCell(inheritanceType, HorizontalAlignmentType.Center, false, false, false, columnWidths[3], "");
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    cells[4] = OfficeWordAPIUtil.CreateCell(deny, HorizontalAlignmentType.Center, false, false, false, columnWidths[4], "");
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);
                        
                    // Consecutive rows with the same mailbox label merge their first cell: Restart
                    // begins a group and Continue extends it. Only adjacent rows merge, and
                    // because rows follow users2 order, all rows from one owner sit together.
                    if (lastMergedItem == mailbox)
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
                    else
                    {
                        mergeCount++;
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                    }
                            
                    for (int i = 0; i < cells.Length; i++)
                    {
                        documentRow.Add(cells[i]);
                        // Rows with an odd offset are shaded, so rows 1, 3 and 5 are shaded and
                        // rows 2 and 4 are not.
                        if((rowColorOffset % 2) == 1)
                            OfficeWordAPIUtil.SetCellShade(cells[i]);
                    }
                            
                    ReportModernUtil.AddRowToTableReportModernization(documentTable, documentRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // The Mailbox cell gets the "tabletext" color, while the other four cells keep
                    // the green or red of the permission.
                    OfficeWordAPIUtil.SetCellTextColor(cells[0], "tabletext");
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);
                    lastMergedItem = mailbox;
                    rowColorOffset++;
                }
            }

            // The table style call takes extra arguments only in modern mode; in both modes the
            // table is added to the body after all its rows exist.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(documentTable, 1, false, 1);
            }
            else
            {
                OfficeWordAPIUtil.ApplyTableStyle(documentTable, 1);
            }
            doc.Body.Add(documentTable);
        }

        /// <summary>
        /// Puts a space before every uppercase letter and then trims the leading one, so
        /// "FullAccess" becomes "Full Access" and "ReadPermission" becomes "Read Permission". Each
        /// capital is split on its own, so "SendAs" gives "Send As" and an all-caps run such as
        /// "ABC" gives "A B C".
        /// </summary>
        public static string FixAccess(string access)
        {
            string output = "";
            try
            {
                string access2 = access;
                for (int i = 0; i < access2.Length; i++)
                {
                    char c = (char)access2[i];
                    if (char.IsUpper(c))
                        output += " " + c.ToString();
                    else
                        output += c.ToString();
                }
            }
            catch
            {
                output = access;
            }
            return output.Trim();
        }

        public static Paragraph CreateAccessParagraph(string access)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // Turning ", " into "," first lets one Split handle both separators, so "FullAccess,
            // ReadPermission" splits into two clean parts.
            access = access.Replace(", ", ",");
            
            string[] accessRights = access.Split(',');
            // now format these as needed
            int i = 0;
            foreach (string fullpart in accessRights)
            {
                bool bold = false;
                var part = FixAccess(fullpart);
                // Only a part that reads exactly "Full Access" after spacing is bold.
                if (part == "Full Access")
                    bold = true;
                // A ", " run goes before every part except the first, so the separators sit
                // between the names and not at either end.
                if (i++ != 0)
                {
                    Run newline2 = OfficeWordAPIUtil.CreateRun(", ", false, false);
                    paragraph.Add(newline2);
                }
                Run run = OfficeWordAPIUtil.CreateRun(part, bold, false, false);
                paragraph.Add(run);
            }
            return paragraph;
        }
    }
}
