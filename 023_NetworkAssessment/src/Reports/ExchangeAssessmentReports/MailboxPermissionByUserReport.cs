/*
 * Builds a landscape Word report that lists, for each account named as the "User" in any mailbox
 * permission entry, the mailboxes it holds rights on and how those rights are set.
 * GenerateDocumentBytes and GenerateFile both delegate to GenerateDocument, which sets the thread
 * culture, adjusts the passed report style, and then either writes a single notice for Exchange
 * 2003 or adds headers, a cover and MainSection. MainSection calls TableOfContents and then
 * rebuilds the same sorted user list, emitting a bookmarked heading and an AddUserTable table per
 * user. Contents links and headings share the bookmark names "User1", "User2" and so on, so both
 * loops must produce users in the same order. CreateAccessParagraph and FixAccess turn the raw
 * access-rights text into readable, comma-separated runs.
 */
using Independentsoft.Office;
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

using Paragraph = Independentsoft.Office.Word.Paragraph;

using Section = Independentsoft.Office.Word.Sections.Section;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class MailboxPermissionByUserReport
    {
        /// <summary>
        /// Assigned at the start of every GenerateDocument call and read only there, so each call
        /// replaces the style left by the previous one.
        /// </summary>
        static IReportStyle _reportStyle = null;
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup; the third argument of each
        /// lookup is the English text used as a fallback.
        /// </summary>
        static String category = "Mailbox Permission By User Report";
        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;

        /// <summary>
        /// Generates a mailbox permission by user report document as byte array.
        /// </summary>
        /// <param name="theme">ReportTheme object that contains theme details of the report.</param>
        /// <param name="reportStyle">Style used for headers, footers and the cover of the report.</param>
        /// <param name="data">ExchangeAssessment2 object that contains the needed data to generate the report</param>
        /// <returns>Returns the report document as byte array.</returns>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            // If GenerateDocument hits an exception, it catches it and returns before Save, so
            // this stream stays empty and an empty array is returned.
            MemoryStream output = new MemoryStream();
            GenerateDocument(theme, reportStyle, output, data);
            return output.ToArray();
        }
        /// <summary>
        /// Generates a mailbox permission by user report document as file.
        /// </summary>
        /// <param name="theme">ReportTheme object that contains theme details of the report.</param>
        /// <param name="fileName">Full path of the file where the document will be generated.</param>
        /// <param name="reportStyle">Style used for headers, footers and the cover of the report.</param>
        /// <param name="data">ExchangeAssessment2 object that contains the needed data to generate the report</param>
        public static void GenerateFile(ReportTheme theme, string fileName, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            // FileMode.Create truncates an existing file, so a failed generation leaves an empty
            // file at fileName rather than the previous contents.
            using (FileStream output = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, output, data);
            }
        }

        /// <summary>
        /// Writes the finished .docx to outStream. Every Exception is caught and written to the
        /// console, so callers get no error signal beyond an empty or absent output.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Change culture to users to properly display regionality information
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // These settings are written onto the caller's style object and stay on it after this
            // method returns.
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {
                // A null or empty culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which is caught below, so nothing is saved.
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // Set default theme values
                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs ChartAndGraphCreator = new ChartsAndGraphs(theme);


                // Begin Document
                WordDocument document = new WordDocument();

                PageMargins picMargin = OfficeWordAPIUtil.Margins;

                // Create Document Section
                Section mainSection = new Section();
                mainSection.PageMargins = picMargin;
                // The page size comes from the style, matching the IsLandscape flag set above.
                mainSection.PageSize = _reportStyle.GetLandscapePageSize();
                document.Body.Section = mainSection;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();


                // Both spellings of the 2003 version produce a document with one centered notice
                // and no headers, cover or tables.
                if (data.exchangeVersion == "exchange2003" || data.exchangeVersion == "2003")
                {
                    OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S20", "Not available for") + " Microsoft Exchange 2003", HorizontalAlignmentType.Center, false, false, false);
                }
                else
                {

                    _reportStyle.ReportName = new List<string>
                    {
                        IL8NHelper._getstring(category, "S1", "Exchange Assessment"),
                        IL8NHelper._getstring(category, "S21", "Shared Mailbox Permission by User")
                    };
                    // The localized S21 text serves both as the second report-name line and as the
                    // header title.
                    _reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S21", "Shared Mailbox Permission by User"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                    _reportStyle.AddCoverTable(document);
                    OfficeWordAPIUtil.AddPageBreak(document);
                    MainSection(document, data);

                }
                

                // Reached only when every step above succeeded.
                document.Save(outStream);

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);
            }

            // Because the catch handles every Exception, the original culture is restored after
            // both success and failure.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Collects each distinct, non-empty "User" value across all users' permission entries and
        /// sorts them. Sort uses the current culture, which GenerateDocument has already set from
        /// data.Culture, so MainSection's identical loop yields the same order.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            // get list of users first
            List<string> allUsers = new List<string>();
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> perm in user.mailboxPerms)
                {
                    string username = ExchangeAssessment2.GetDictionaryValue(perm, "User", "");
                    // Empty names are skipped and duplicates are kept once, so a user who has
                    // rights on several mailboxes gets a single entry.
                    if (username == "") { }
                    else if (allUsers.Contains(username)) { }
                    else allUsers.Add(username);
                }
                
            }
            allUsers.Sort();

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The bookmark name is the localized "Users" text, which MainSection registers with
            // the same string before its "1 - Users" heading.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Users"), IL8NHelper._getstring(category, "S5", "Users"), "1 - ", doc);
            int userCounter = 1;
            foreach (string user in allUsers)
            {
                // For the third sorted user, this links to bookmark "User3" with the label "\t1.3
                // - " followed by the user name.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category,"S22","User") + userCounter, user, "\t" + "1." + userCounter + " - ", doc);
                userCounter++;
            }
            OfficeWordAPIUtil.AddPageBreak(doc);

        }
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data)
        {
            // This guard only matters for direct callers; through GenerateDocument a null data has
            // already failed on data.Culture.
            if (data == null) return;

            TableOfContents(doc, data);
            // get list of users first
            List<string> allUsers = new List<string>();
            // This must stay identical to the loop in TableOfContents, because the counter-based
            // bookmark names only line up if both lists have the same order.
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> perm in user.mailboxPerms)
                {
                    string username = ExchangeAssessment2.GetDictionaryValue(perm, "User", "");
                    if (username == "") { }
                    else if (allUsers.Contains(username)) { }
                    else allUsers.Add(username);
                }

            }
            allUsers.Sort();
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Users"), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            int userCounter = 1;
            foreach (string user in allUsers)
            {
                // Each user after the first starts on a new page; the first follows the section
                // heading directly.
                if (userCounter != 1) OfficeWordAPIUtil.AddPageBreak(doc);

                // Registers the bookmark target for the matching contents link, for example
                // "User2" for the second user.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S22", "User") + userCounter, doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + userCounter + " - " + user, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                
                AddUserTable(doc, data,user);
                userCounter++;
            }
        }

        /// <summary>
        /// Builds one table with one row per permission entry whose "User" equals username, in the
        /// order of data.users2 and their mailboxPerms. A header row is always added, so a user
        /// with no matches still gets a table containing only headers.
        /// </summary>
        public static void AddUserTable(WordDocument doc, ExchangeAssessment2 data, string username)
        {
            string color = "";
            // Relative column widths for Mailbox, Access Rights, Is Inherited, Inherited Type and
            // Allow/Deny; they sum to 100.
            int[] cellsizes = new int[] { 36, 39, 12, 8, 5 };
            Table table = OfficeWordAPIUtil.BasicTable();

            Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Mailbox"), HorizontalAlignmentType.Left, true, false, false, cellsizes[0], "Center");
            Cell headerCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Access Rights"), HorizontalAlignmentType.Left, true, false, false, cellsizes[1], "Center");
            Cell headerCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Is Inherited"), HorizontalAlignmentType.Left, true, false, false, cellsizes[2], "Center");
            Cell headerCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Inherited Type"), HorizontalAlignmentType.Left, true, false, false, cellsizes[3], "Center");
            Cell headerCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Allow/Deny"), HorizontalAlignmentType.Left, true, false, false, cellsizes[4], "Center");


            Row headerRow = new Row();
            headerRow.Add(headerCell1);
            headerRow.Add(headerCell2);
            headerRow.Add(headerCell3);
            headerRow.Add(headerCell4);
            headerRow.Add(headerCell5);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow);

            int rowCount = 1;
            string previousMailbox = "";
            int cellCounter = 1;
            foreach (ExchangeUser2 user in data.users2)
            {
                foreach (SortedDictionary<string, string> perms in user.mailboxPerms)
                {
                    string check_user = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");
                    if (check_user != username) { continue;  }
                    // The mailbox label always comes from the first entry of user.mailboxes. An
                    // empty list throws here, and the exception ends up in GenerateDocument's
                    // catch.
                    string mailbox = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");
                    string primarysmtp = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");
                    // With a primary SMTP address, the label reads "DisplayName (address)";
                    // without one, only the display name is shown.
                    if (primarysmtp != "") mailbox = mailbox + " (" + primarysmtp + ")";

                    string access = ExchangeAssessment2.GetDictionaryValue(perms, "AccessRights", "");
                    // A missing IsInherited is treated as "FALSE"; the comparison ignores case, so
                    // "True" and "TRUE" both become the localized "Yes".
                    string inherit = ExchangeAssessment2.GetDictionaryValue(perms, "IsInherited", "FALSE");
                    if (inherit.ToUpper() == "TRUE") inherit = IL8NHelper._getstring(category, "S16", "Yes");
                    else inherit = IL8NHelper._getstring(category, "S17", "No");
                    // A missing InheritanceType shows the localized "All".
                    string inheritanceType = ExchangeAssessment2.GetDictionaryValue(perms, "InheritanceType", IL8NHelper._getstring(category, "S25", "All"));
                    // A missing Deny value defaults to "TRUE", so only an explicit false (any
                    // case) is shown as Allow in green; everything else is shown as Deny in red.
                    // This color is applied to columns 1 to 4.
                    string allowdeny = ExchangeAssessment2.GetDictionaryValue(perms, "Deny", "TRUE");
                    if (allowdeny.ToUpper() == "FALSE") { allowdeny = IL8NHelper._getstring(category, "S18", "Allow"); color = "green"; }
                    else { allowdeny = IL8NHelper._getstring(category, "S19", "Deny"); color = "red"; }

                    Paragraph accessParagraph = CreateAccessParagraph(access);

                    Row row = new Row();
                    Cell[] cells = new Cell[cellsizes.Length];
                    // Each placeholder cell is replaced below; the loop only ensures that no slot
                    // is null.
                    for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

                        cells[0] = OfficeWordAPIUtil.CreateCell
                        (mailbox, HorizontalAlignmentType.Left, false, false, false, cellsizes[0]);
                    accessParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

                        cells[1] = OfficeWordAPIUtil.CreateCell
                            (accessParagraph, cellsizes[1]);
                        OfficeWordAPIUtil.ColorCellText(cells[1], color);

                        cells[2] = OfficeWordAPIUtil.CreateCell
                        (inherit,HorizontalAlignmentType.Left, false, false, false, cellsizes[2]);
                        OfficeWordAPIUtil.ColorCellText(cells[2], color);

                        cells[3] = OfficeWordAPIUtil.CreateCell
                        (inheritanceType, HorizontalAlignmentType.Left, false, false, false, cellsizes[3]);
                        OfficeWordAPIUtil.ColorCellText(cells[3], color);

                        cells[4] = OfficeWordAPIUtil.CreateCell
                            (allowdeny, HorizontalAlignmentType.Left, false, false, false, cellsizes[4]);
                        OfficeWordAPIUtil.ColorCellText(cells[4], color);

                        // Consecutive rows with the same mailbox label share one merged
                        // first-column cell. Because entries are scanned user by user, all
                        // matching rows for one mailbox sit next to each other, so each mailbox
                        // forms a single merged block.
                        if (previousMailbox == mailbox) 
                            cells[0].VerticallyMergedCell = 
                                new VerticallyMergedCell() { Type = MergeCellType.Continue };
                        else
                        {
                            rowCount++;
                            cells[0].VerticallyMergedCell =
                                new VerticallyMergedCell() { Type = MergeCellType.Restart };

                        }


                        for (int i = 0; i < cells.Length; i++)
                        {
                            row.Add(cells[i]);
                            // cellCounter counts emitted rows starting at 1, so shading alternates
                            // per row (first, third, fifth...) regardless of mailbox grouping.
                            if (cellCounter % 2 == 1) OfficeWordAPIUtil.SetCellShade(cells[i]);
                        }

                            OfficeWordAPIUtil.AddRowToTable(table,
                            row, 1);

                        OfficeWordAPIUtil.SetCellTextColor(cells[0],"tabletext");
                        OfficeWordAPIUtil.ColorCellText(cells[1], color);
                        OfficeWordAPIUtil.ColorCellText(cells[2], color);
                        OfficeWordAPIUtil.ColorCellText(cells[3], color);
                        OfficeWordAPIUtil.ColorCellText(cells[4], color);
                    previousMailbox = mailbox;
                    cellCounter++;
                }
            }

            OfficeWordAPIUtil.ApplyTableStyle(table, 1);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Inserts a space before every uppercase character and trims the leading space, so
        /// "FullAccess" becomes "Full Access" and "SendAs" becomes "Send As". Consecutive capitals
        /// are split apart, so "ABC" becomes "A B C".
        /// </summary>
        public static string FixAccess(string access)
        {
            // Splits camel case access types into spaced words

            string val = "";
            try
            {
                string chars = access;
                for (int i = 0; i < chars.Length; i++)
                {
                    char c = chars[i];
                    if (char.IsUpper(c))
                    {
                        val += " " + c.ToString();
                    }
                    else val += c.ToString();
                }
            }
            catch
            {
                // On failure, the input is returned unchanged, apart from the final Trim.
                val = access;
            }
            return val.Trim();
        }

        /// <summary>
        /// Splits a comma-separated rights string into runs with ", " between them. For example,
        /// "FullAccess, ReadPermission" gives "Full Access", ", ", "Read Permission". An empty
        /// string produces a single empty run.
        /// </summary>
        public static Paragraph CreateAccessParagraph(string access)
        {
            Paragraph par = new Paragraph();
            par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            // Normalizing ", " to "," first stops the parts from carrying a leading space, which
            // FixAccess would otherwise keep.
            access = access.Replace(", ", ",");
            string[] accesstypes = access.Split(',');
            int counter = 0;
            foreach (string accesstype in accesstypes)
            {
                bool fullaccess = false;
                string revisedaccess = FixAccess(accesstype);
                // Only an exact "Full Access" result sets the first formatting flag passed to
                // CreateRun below.
                if (revisedaccess == "Full Access") fullaccess = true;
                // The post-increment adds a separator before every part except the first.
                if (counter++ != 0)
                {
                    Independentsoft.Office.Word.Run commaspace = OfficeWordAPIUtil.CreateRun(", ", false, false, false);

                    par.Add(commaspace);
                    
                }
                Independentsoft.Office.Word.Run valrun = OfficeWordAPIUtil.CreateRun(revisedaccess, fullaccess, false, false);

                par.Add(valrun);
            }

            return par;

        }

    }
}
