/*
 * Builds a Word report that gives, for each Exchange mailbox with permission entries, a table of
 * the users who hold rights on it. GenerateDocument sets the thread culture from the assessment
 * data and puts the shared static style into landscape mode. It then writes headers and a cover
 * page and calls TableOfContents and MainSection, or writes a single notice for Exchange 2003
 * data. Both of those methods walk data.users2 with the same skip rules, so the numbered bookmarks
 * "Mailbox1", "Mailbox2" and so on that the contents links point to line up with the headings.
 * AddMailboxTable sorts each mailbox's entries by user, merges repeated user cells, shades
 * alternate user groups and colours rows by allow or deny. CreateAccessParagraph and FixAccess
 * turn comma-joined rights into spaced, readable words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Drawing;
using System.IO;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;

using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class MailboxPermissionByMailboxReport2
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call, together with a string
        /// id such as "S1" and an English text.
        /// </summary>
        static string category = "Mailbox Permission by Mailbox Report";

        public static int id = 1;
        /// <summary>
        /// Holds the style object passed to the most recent GenerateDocument call; that call
        /// changes HeaderPadding and IsLandscape on the caller's own object.
        /// </summary>
        private static style.IReportStyle _reportStyle;

        /// <summary>
        /// Renders into a MemoryStream and returns its contents. GenerateDocument prints exceptions
        /// instead of throwing them, so a failed render returns whatever was written, which may be
        /// an empty array.
        /// </summary>
        public static byte[] GenerateDocumentBytes(Reports.Customization.ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            var ms = new System.IO.MemoryStream();
            MailboxPermissionByMailboxReport2.GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }


        /// <summary>
        /// Writes the finished .docx to outStream. Errors inside the try block are printed to the
        /// console, and the stream is then left without a saved document.
        /// </summary>
        public static void GenerateDocument(Reports.Customization.ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
            {
            // The culture set below changes number and text formatting on the calling thread, so
            // the old value is kept here and put back at the end.
            CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // These settings go on the caller's style object before the try block, so they stay in
            // place after this method returns.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {
                // An empty or null Culture falls back to en-US. A name CultureInfo does not know
                // throws inside the try block, and then no document is saved.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil _officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                // The single section takes the utility's margins and the style's landscape page
                // size, which matches IsLandscape set above.
                Independentsoft.Office.Word.Sections.Section sect = new Independentsoft.Office.Word.Sections.Section();
                sect.PageMargins = margins;
                sect.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = sect;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Both "exchange2003" and "2003" are accepted as Exchange 2003. Such data gets
                // only a one-line notice with no header, cover or tables.
                if (data.exchangeVersion == "exchange2003" || data.exchangeVersion == "2003")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", "Not available for") + " Microsoft Exchange 2003", HorizontalAlignmentType.Left, false, false, false);
                }
                else
                {
                    // ReportName is a two-part title that the style presumably uses in the header
                    // and on the cover table added next.
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Shared Mailbox Permission") };
                    _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Shared Mailbox Permission"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"), reportStyle, theme, "");
                    _reportStyle.AddCoverTable(doc);
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    // The contents must come first because both methods append to the body in
                    // order; its links target bookmarks that MainSection adds afterwards.
                    TableOfContents(doc, data);
                    MainSection(doc, data);
                }

                // Reached in both branches, so a 2003 report is still saved with its single
                // paragraph.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is only written to the console; the caller gets no signal, and the
                // culture is still restored below.
                Console.WriteLine(ex);
            }

            Thread.CurrentThread.CurrentCulture = oldCI;
        }

        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static int _spacesBetweenSections = 4;
        public static int tableFontSize = 18;

        /// <summary>
        /// Writes the contents page in one of two layouts, picked by
        /// OfficeWordAPIUtil.ReportModernizationEnabled. Each layout lists one entry per mailbox
        /// that MainSection will render, with the same numbering.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Each pair holds a bookmark name as the key and the visible entry text as the
                // value. The whole list is passed in one call under the "Mailboxes" heading.
                List<KeyValuePair<string, string>> bookmarksAndParagraphs = new List<KeyValuePair<string, string>>();
                int i = 1;
                // These skip rules must stay identical to MainSection's, or the numbers drift
                // apart. For example, with users A (no mailbox), B and C (both with permissions),
                // B becomes Mailbox1 / 1.1 and C becomes Mailbox2 / 1.2.
                foreach (ExchangeUser2 user in data.users2)
                {
                    if (user.mailboxes.Count < 1)
                        continue;
                    if (user.mailboxPerms.Count < 1)
                        continue;
                    // Only the first mailbox of a user is named; a missing DisplayName gives "",
                    // and then the entry may show just the address in brackets.
                    string name = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");

                    string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");

                    if (mailboxAddress != "")
                        name = name + " (" + mailboxAddress + ")";

                    // The key is the localized word "Mailbox" plus i, e.g. "Mailbox2". It has to
                    // be built from the same string id as the bookmark in MainSection for the link
                    // to resolve.
                    bookmarksAndParagraphs.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S21", "Mailbox") + i.ToString(), "1." + i.ToString() + " - " + name));

                    i++;
                }

                // The "Mailboxes" entry points to the bookmark MainSection places before its "1 -
                // Mailboxes" heading.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Mailboxes"), IL8NHelper._getstring(category, "S5", "Mailboxes"), 1, doc, bookmarksAndParagraphs, null);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The older layout adds each link as its own call, with a "1 - " prefix for the
                // section link.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Mailboxes"), IL8NHelper._getstring(category, "S5", "Mailboxes"), "1 - ", doc);

                int i = 1;
                foreach (ExchangeUser2 user in data.users2)
                {
                    if (user.mailboxes.Count < 1)
                        continue;
                    if (user.mailboxPerms.Count < 1)
                        continue;
                    string name = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");

                    string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");

                    if (mailboxAddress != "")
                        name = name + " (" + mailboxAddress + ")";

                    // The leading tab indents the mailbox entries, such as "1.3 - ", under the
                    // section entry.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S21", "Mailbox") + i.ToString(), name, "\t1." + i.ToString() + " - ", doc);

                    i++;
                }

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Writes the "1 - Mailboxes" section, then for each qualifying user a bookmarked "1.n"
        /// heading followed by that mailbox's permission table.
        /// </summary>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data)
        {
            // Null data adds nothing here, not even the section heading or its bookmark.
            if (data == null)
                return;


            // Bookmark target for the contents link named after the localized "Mailboxes" string.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Mailboxes"), doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Mailboxes"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);


            // n counts only rendered mailboxes, not positions in users2, so it matches the i
            // counter in TableOfContents.
            int n = 1;
            foreach (ExchangeUser2 user in data.users2)
            {
                if (user.mailboxes.Count < 1)
                    continue;
                if (user.mailboxPerms.Count < 1)
                    continue;

                string name = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "DisplayName", "");

                string mailboxAddress = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "PrimarySmtpAddress", "");

                if (mailboxAddress != "")
                    name = name + " (" + mailboxAddress + ")";

                // Puts a page break before every mailbox except the first, so the first one
                // follows the section heading on the same page.
                if (n != 1)
                    OfficeWordAPIUtil.AddPageBreak(doc);

                // Bookmark names must match the keys built in TableOfContents, e.g. "Mailbox1" for
                // heading "1.1 - ...".
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "Mailbox") + n.ToString(), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + n.ToString() + " - " + name, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                AddMailboxTable(doc, user.mailboxPerms);
                n++;

            }
        }



        /// <summary>
        /// Adds one table to the body, with a row per permission entry in list. Rows are sorted by
        /// user so that consecutive rows for the same user merge into one user cell. The two
        /// branches build the same columns and rows and differ in table helpers, column widths and
        /// the final style call.
        /// </summary>
        public static void AddMailboxTable(WordDocument doc, List<SortedDictionary<string, string>> list)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled) // Report Modernization Enabled
            {
                string color = "";
                // One width per column in header order: User, Access Rights, Is Inherited,
                // Inherited Type, Allow/Deny. Both width sets add up to 100.
                int[] columnWidths = new int[] { 35, 35, 11, 11, 8 };
                Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                Independentsoft.Office.Word.Tables.Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "User"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "Center");

                Independentsoft.Office.Word.Tables.Cell accessCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Access Rights"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "Center");

                Independentsoft.Office.Word.Tables.Cell inheritCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Is Inherited"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "Center");
                Independentsoft.Office.Word.Tables.Cell inheritTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Inherited Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "Center");
                Independentsoft.Office.Word.Tables.Cell allowCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Allow/Deny"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[4], "Center");

                Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();

                headerRow.Add(nameCell);
                headerRow.Add(accessCell);
                headerRow.Add(inheritCell);
                headerRow.Add(inheritTypeCell);
                headerRow.Add(allowCell);

                // The header row goes through the modern helper here, while data rows go through
                // AddRowToTableReportModernization below.
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

                // Sorting on "User" places all entries of one user next to each other, which the
                // vertical merge below depends on.
                List<SortedDictionary<string, string>> new_list = ExchangeAssessment2.GetSortedList(list, "User");

                // The counter grows only when the user changes, and a group is shaded when the
                // value is odd. The first user makes it 2 (unshaded), the second 3 (shaded), the
                // third 4 (unshaded), so whole user groups alternate.
                int alternating = 1;
                string lastUser = "";
                int n = 1;
                foreach (var item in new_list)
                {

                    string user = ExchangeAssessment2.GetDictionaryValue(item, "User", "");
                    string accessRights = ExchangeAssessment2.GetDictionaryValue(item, "AccessRights", "");
                    // A missing IsInherited counts as FALSE and shows "No"; any case of "true"
                    // shows "Yes".
                    string isInherited = ExchangeAssessment2.GetDictionaryValue(item, "IsInherited", "FALSE");

                    if (isInherited.ToUpper() == "TRUE")
                        isInherited = IL8NHelper._getstring(category, "S16", "Yes");
                    else
                        isInherited = IL8NHelper._getstring(category, "S17", "No");

                    // When InheritanceType is missing, the localized "All" is shown.
                    string inheritanceType = ExchangeAssessment2.GetDictionaryValue(item, "InheritanceType", IL8NHelper._getstring(category, "S22", "All"));
                    // A missing Deny counts as TRUE. Only a value that upper-cases to "FALSE"
                    // shows Allow in green; anything else shows Deny in red.
                    string deny = ExchangeAssessment2.GetDictionaryValue(item, "Deny", "TRUE");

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

                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[5];

                    for (int i = 0; i < cells.Length; i++)
                    {
                        cells[i] = new Independentsoft.Office.Word.Tables.Cell();
                    }

                    Paragraph accessParagraph;

                    // Splits the comma-joined rights into runs, with "Full Access" in bold.
                    accessParagraph = CreateAccessParagraph(accessRights);

                    cells[0] = OfficeWordAPIUtil.CreateCell(user, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[0], "");
                    cells[1] = OfficeWordAPIUtil.CreateCell(accessParagraph, columnWidths[1]);
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    cells[2] = OfficeWordAPIUtil.CreateCell(isInherited, HorizontalAlignmentType.Left, false, false, false, columnWidths[2], "");

                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    cells[3] = OfficeWordAPIUtil.CreateCell(inheritanceType, HorizontalAlignmentType.Left, false, false, false, columnWidths[3], "");
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    cells[4] = OfficeWordAPIUtil.CreateCell(deny, HorizontalAlignmentType.Left, false, false, false, columnWidths[4], "");
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);

                    // A row whose user matches the previous row continues the merged user cell; a
                    // new user restarts the merge and moves the shading to the next group.
                    if (lastUser == user)
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continuous };
                    else
                    {
                        alternating++;
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                    }

                    for (int i = 0; i < cells.Length; i++)
                    {

                        row.Add(cells[i]);
                        // Every cell of the row, including the merged user cell, gets shaded so
                        // the group reads as one band.
                        if (alternating % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(cells[i]);
                    }


                    // After the row is added, the colours are applied again, and the user cell
                    // gets the "tabletext" colour instead of green or red.
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);
                    OfficeWordAPIUtil.SetCellTextColor(cells[0], "tabletext");
                    // Kept for the next row's merge check.
                    lastUser = user;
                    n++;
                }
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);

                doc.Body.Add(table);
            }
            else // No Report Modernization
            {
                string color = "";
                // Widths for the older layout, again one per column in header order.
                int[] columnWidths = new int[] { 36, 38, 12, 8, 6 };
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();


                Independentsoft.Office.Word.Tables.Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "User"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "Center");

                Independentsoft.Office.Word.Tables.Cell accessCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Access Rights"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "Center");

                Independentsoft.Office.Word.Tables.Cell inheritCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Is Inherited"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "Center");
                Independentsoft.Office.Word.Tables.Cell inheritTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Inherited Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[3], "Center");
                Independentsoft.Office.Word.Tables.Cell allowCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Allow/Deny"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[4], "Center");

                Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();

                headerRow.Add(nameCell);
                headerRow.Add(accessCell);
                headerRow.Add(inheritCell);
                headerRow.Add(inheritTypeCell);
                headerRow.Add(allowCell);

                // In the older layout the header goes in at index 0 through the plain helper.
                OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

                // Same sorting and row logic as the modern branch: sorted by user, merged user
                // cells, alternating group shading, and green or red by Deny.
                List<SortedDictionary<string, string>> new_list = ExchangeAssessment2.GetSortedList(list, "User");

                int alternating = 1;
                string lastUser = "";
                int n = 1;
                foreach (var item in new_list)
                {

                    string user = ExchangeAssessment2.GetDictionaryValue(item, "User", "");
                    string accessRights = ExchangeAssessment2.GetDictionaryValue(item, "AccessRights", "");
                    string isInherited = ExchangeAssessment2.GetDictionaryValue(item, "IsInherited", "FALSE");

                    if (isInherited.ToUpper() == "TRUE")
                        isInherited = IL8NHelper._getstring(category, "S16", "Yes");
                    else
                        isInherited = IL8NHelper._getstring(category, "S17", "No");

                    string inheritanceType = ExchangeAssessment2.GetDictionaryValue(item, "InheritanceType", IL8NHelper._getstring(category, "S22", "All"));
                    string deny = ExchangeAssessment2.GetDictionaryValue(item, "Deny", "TRUE");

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

                    Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                    Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[5];

                    for (int i = 0; i < cells.Length; i++)
                    {
                        cells[i] = new Independentsoft.Office.Word.Tables.Cell();
                    }

                    Paragraph accessParagraph;

                    accessParagraph = CreateAccessParagraph(accessRights);

                    cells[0] = OfficeWordAPIUtil.CreateCell(user, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[0], "");
                    cells[1] = OfficeWordAPIUtil.CreateCell(accessParagraph, columnWidths[1]);
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    cells[2] = OfficeWordAPIUtil.CreateCell(isInherited, HorizontalAlignmentType.Left, false, false, false, columnWidths[2], "");

                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    cells[3] = OfficeWordAPIUtil.CreateCell(inheritanceType, HorizontalAlignmentType.Left, false, false, false, columnWidths[3], "");
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    cells[4] = OfficeWordAPIUtil.CreateCell(deny, HorizontalAlignmentType.Left, false, false, false, columnWidths[4], "");
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);

                    if (lastUser == user)
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continuous };
                    else
                    {
                        alternating++;
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                    }

                    for (int i = 0; i < cells.Length; i++)
                    {

                        row.Add(cells[i]);
                        if (alternating % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(cells[i]);
                    }


                    // The older layout adds rows through the plain helper with index 1.
                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                    OfficeWordAPIUtil.ColorCellText(cells[1], color);
                    OfficeWordAPIUtil.ColorCellText(cells[2], color);
                    OfficeWordAPIUtil.ColorCellText(cells[3], color);
                    OfficeWordAPIUtil.ColorCellText(cells[4], color);
                    OfficeWordAPIUtil.SetCellTextColor(cells[0], "tabletext");
                    lastUser = user;
                    n++;
                }
                // Both branches finish with ApplyTableStyle but with different arguments, then
                // append the table to the body.
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);

                doc.Body.Add(table);
            }
        }

        /// <summary>
        /// Puts a space before each uppercase letter and trims the result. For example,
        /// "FullAccess" becomes " Full Access" and then "Full Access", and "SendAs" becomes "Send
        /// As"; a run of capitals such as "ABC" becomes "A B C".
        /// </summary>
        public static string FixAccess(string access)
        {
            string rtn = "";
            try
            {
                string s = access;
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (Char.IsUpper(c))
                        rtn = rtn + " " + c.ToString();
                    else
                        rtn += c.ToString();

                }
            }
            catch
            {
                // If the loop throws, the input is returned as it came in, apart from the final
                // Trim.
                rtn = access;
            }

            return rtn.Trim();
        }

        /// <summary>
        /// Builds one centred paragraph from a comma-separated rights string. For example,
        /// "FullAccess, ReadPermission" becomes "Full Access" in bold, a plain ", " run, then "Read
        /// Permission". An empty string yields one empty run.
        /// </summary>
        public static Paragraph CreateAccessParagraph(string access)
        {
            Paragraph rtnPara = new Paragraph();
            rtnPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            // Collapsing ", " to "," makes both "A, B" and "A,B" split into the same parts without
            // leading spaces.
            access = access.Replace(", ", ",");
            string[] accessArray = access.Split(',');

            int runLocation = 0;
            foreach (var tempAccess in accessArray)
            {
                bool isBold = false;
                string tempAccessFixed = FixAccess(tempAccess);
                // Only an exact "Full Access" after spacing is bolded; something like
                // "FullAccess2" would not match.
                if (tempAccessFixed == "Full Access")
                    isBold = true;
                Run tempRun;
                // The post-increment is 0 only on the first pass, so a comma run goes before every
                // entry except the first.
                if (runLocation++ != 0)
                {
                    Run commaRun = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                    rtnPara.Add(commaRun);
                }

                tempRun = OfficeWordAPIUtil.CreateRun(tempAccessFixed, isBold, false, false);
                rtnPara.Add(tempRun);
            }

            return rtnPara;
        }
    }
}
