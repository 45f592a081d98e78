/*
 * Builds a landscape Word report that lists, for each mailbox with permission entries, who holds
 * which access rights, and whether each entry is inherited and allowed or denied.
 * GenerateDocumentBytes and GenerateFile both pass their stream to GenerateDocument.
 * GenerateDocument sets the thread culture, stores the style in a static field, and writes the
 * cover, table of contents and main section. TableOfContents and MainSection walk users2 with the
 * same skip rules and the same counter, so each "Mailbox"+i hyperlink finds the bookmark of the
 * same name. AddMailboxTable renders one mailbox's entries, with CreateAccessParagraph and
 * FixAccess splitting and spacing the access-right names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Graphs;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Exchange2.Data;

#region Multilanguage Support
using NetworkAssessment.IL8N;
#endregion

namespace NetworkAssessment.Reports.ExchangeAssessmentReports {
    public class MailboxPermissionByMailboxReport {
        private static string category = "Mailbox Permission by Mailbox Report";
        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;
        /// <summary>
        /// Static and overwritten by each GenerateDocument call, so every helper in this class
        /// reads the style of the latest call.
        /// </summary>
        private static style.IReportStyle _reportStyle;

        /// <summary>
        /// Generates the document to an out stream.
        /// </summary>
        /// <param name="data"></param>
        /// <returns>Byte stream of document</returns>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data) {
            // GenerateDocument writes into this stream, and ToArray copies its whole content
            // regardless of the stream position.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Generates the document to a file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="data"></param>
        public static void GenerateFile(ReportTheme theme, string fileName, style.IReportStyle reportStyle, ExchangeAssessment2 data) {
            // FileMode.Create truncates an existing file, and the using block closes it after
            // GenerateDocument returns.
            using (System.IO.FileStream sw = new System.IO.FileStream(fileName, System.IO.FileMode.Create)) {
                GenerateDocument(theme, reportStyle, sw, data);
            }
        }

        /// <summary>
        /// Writes the document to a stream.
        /// </summary>
        /// <param name="outStream"></param>
        /// <param name="data"></param>
        public static void GenerateDocument(ReportTheme theme, style.IReportStyle reportStyle, System.IO.Stream outStream, ExchangeAssessment2 data) {
            // Saved so the culture can be restored at the end, because the culture is changed for
            // the whole thread and not just for this report.
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // These writes change the style object the caller passed in, not a copy made here.
            _reportStyle.HeaderPadding = 151;

            _reportStyle.IsLandscape = true;
            try {
                // An empty culture name falls back to en-US. An unknown name throws here, which
                // the catch below swallows, so nothing is saved to the stream.
                if (string.IsNullOrEmpty(data.Culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _graph = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                // create section properties
                Independentsoft.Office.Word.Sections.Section sectionProperties = new Independentsoft.Office.Word.Sections.Section();
                sectionProperties.PageMargins = margins;
                // The landscape size is used for the page because IsLandscape was set to true just
                // above.
                sectionProperties.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = sectionProperties;

                // Create all the styles
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Both spellings of the 2003 version produce a document with only a single
                // centered notice, with no cover, headers or sections.
                if (data.exchangeVersion == "exchange2003" || data.exchangeVersion == "2003") {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", "Not available for") + " Microsoft Exchange 2003", HorizontalAlignmentType.Center, false, false, false);
                }
                else {

                    // ReportName is set before the headers and cover are built. The calls that
                    // follow run in the order the parts appear in the document: cover, page break,
                    // contents, mailboxes.
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Shared Mailbox Permission") };
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Shared Mailbox Permission"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                    _reportStyle.AddCoverTable(doc);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    TableOfContents(doc, data);
                    MainSection(doc, data);
                }
                doc.Save(outStream);
            }
            catch (Exception e) { Console.WriteLine(e); }
            // This line runs after the catch, so the culture is restored even when generation
            // fails. Errors are only printed, so the caller gets an empty or partial output.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
        }
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data) {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            //Add links for each of the main sections
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Mailboxes"), IL8NHelper._getstring(category, "S5", "Mailboxes"), "1 - ", doc);
            // The counter grows only for users that pass both filters, so numbering has no gaps.
            // It must match the loop in MainSection, or links would point at the wrong bookmarks.
            int i = 1;
            foreach (ExchangeUser2 user2 in data.users2) {
                if (user2.mailboxes.Count < 1) continue; //Skip if no mailbox
                if (user2.mailboxPerms.Count < 1) continue;
                // Only the first mailbox entry supplies the name. The SMTP address is added in
                // parentheses when present, so an entry with both values reads "DisplayName
                // (address)".
                string name = ExchangeAssessment2.GetDictionaryValue(user2.mailboxes[0], "DisplayName", "");
                string email = ExchangeAssessment2.GetDictionaryValue(user2.mailboxes[0], "PrimarySmtpAddress", "");
                if (email != "") name += " (" + email + ")";
                // The bookmark name is the localized "Mailbox" plus the counter, for example
                // Mailbox3, and the visible text is prefixed with a tab and "1.3 - ".
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S21", "Mailbox") + i.ToString(), name, "\t1." + i.ToString() + " - ", doc);
                i++;
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        /// <summary>
        /// Creates the permission section for each mailbox.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="data"></param>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data) {
            // With null data the method returns before adding any heading or table.
            if (data == null) return;

            #region 1.1 - Mailboxes
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Mailboxes"), doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Mailboxes"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            int i = 1;
            foreach (ExchangeUser2 user2 in data.users2) {
                if (user2.mailboxes.Count < 1) continue; //Skip if no mailbox
                if (user2.mailboxPerms.Count < 1) continue;
                string name = ExchangeAssessment2.GetDictionaryValue(user2.mailboxes[0], "DisplayName", "");
                string email = ExchangeAssessment2.GetDictionaryValue(user2.mailboxes[0], "PrimarySmtpAddress", "");
                if (email != "") name += " (" + email + ")";
                // A page break goes before every mailbox except the first, so the first mailbox
                // follows the section heading directly.
                if (i > 1) OfficeWordAPIUtil.AddPageBreak(doc);
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "Mailbox") + i.ToString(), doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + i + " - " + name, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddMailboxTable(doc, user2.mailboxPerms);
                i++;

            }
            #endregion

        }

        /// <summary>
        /// Builds one table per mailbox, with a header row followed by one row per permission
        /// entry.
        /// </summary>
        public static void AddMailboxTable(WordDocument doc, List<SortedDictionary<string, string>> list) {

            string markColor = ""; ;
            // These are the five column widths in header order, and they add up to 100.
            int[] widths = new[] { 36, 38, 12, 8, 6 };
            Table table = (OfficeWordAPIUtil.BasicTable());

            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "User"), HorizontalAlignmentType.Left, true, false, false, (int)(widths[0]), "Center");
            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "Access Rights"), HorizontalAlignmentType.Left, true, false, false, (int)(widths[1]), "Center");
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S8", "Is Inherited"), HorizontalAlignmentType.Left, true, false, false, (int)(widths[2]), "Center");
            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Inherited Type"), HorizontalAlignmentType.Left, true, false, false, (int)(widths[3]), "Center");
            Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Allow/Deny"), HorizontalAlignmentType.Left, true, false, false, (int)(widths[4]), "Center");

            Independentsoft.Office.Word.Tables.Row row0 = new Independentsoft.Office.Word.Tables.Row();
            row0.Add(cell1);
            row0.Add(cell2);
            row0.Add(cell3);
            row0.Add(cell4);
            row0.Add(cell5);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, row0, (0));

            // The entries are sorted by User so that rows of the same user sit next to each other,
            // which the vertical merge of the first column below relies on.
            var sortedlist = ExchangeAssessment2.GetSortedList(list, "User");

            // ct counts user groups starting at 1. The first user raises it to 2 (unshaded), the
            // second to 3 (shaded), so shading alternates per user group and not per row.
            int ct = 1;
            string lastUser = "";
            int allrowcount = 1;
            foreach (SortedDictionary<string, string> dictionary in sortedlist) {
                string name = ExchangeAssessment2.GetDictionaryValue(dictionary, "User", "");
                string access = ExchangeAssessment2.GetDictionaryValue(dictionary, "AccessRights", "");
                // A missing IsInherited counts as "FALSE". Any casing of "true" shows Yes, and
                // anything else shows No.
                string isinherited = ExchangeAssessment2.GetDictionaryValue(dictionary, "IsInherited", "FALSE");
                if (isinherited.ToUpper() == "TRUE") isinherited = IL8NHelper._getstring(category, "S16", "Yes");
                else isinherited = IL8NHelper._getstring(category, "S17", "No");
                string inheritanceType = ExchangeAssessment2.GetDictionaryValue(dictionary, "InheritanceType", IL8NHelper._getstring(category, "S22", "All"));
                // A missing Deny counts as "TRUE". Only a value of "false" in any casing shows
                // Allow in green, and all other values show Deny in red.
                string denied = ExchangeAssessment2.GetDictionaryValue(dictionary, "Deny", "TRUE");
                if (denied.ToUpper() == "FALSE") { denied = IL8NHelper._getstring(category, "S18", "Allow"); markColor = "green"; }
                else { denied = IL8NHelper._getstring(category, "S19", "Deny"); markColor = "red"; }

                Independentsoft.Office.Word.Tables.Row rowc = new Independentsoft.Office.Word.Tables.Row();

                // Each placeholder cell is replaced by a CreateCell result below.
                Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[5];
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = new Independentsoft.Office.Word.Tables.Cell();

                Independentsoft.Office.Word.Paragraph para = CreateAccessParagraph(access);

                //Set values for each cell
                cells[0] = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Left, false, false, false, (int)(widths[0]), "");
                cells[1] = OfficeWordAPIUtil.CreateCell(para, (int)(widths[1]));
                OfficeWordAPIUtil.ColorCellText(cells[1], markColor);
                cells[2] = OfficeWordAPIUtil.CreateCell(isinherited, HorizontalAlignmentType.Center, false, false, false, (int)(widths[2]), "");
                OfficeWordAPIUtil.ColorCellText(cells[2], markColor);
                cells[3] = OfficeWordAPIUtil.CreateCell(inheritanceType, HorizontalAlignmentType.Center, false, false, false, (int)(widths[3]), "");
                OfficeWordAPIUtil.ColorCellText(cells[3], markColor);
                cells[4] = OfficeWordAPIUtil.CreateCell(denied, HorizontalAlignmentType.Center, false, false, false, (int)(widths[4]), "");
                OfficeWordAPIUtil.ColorCellText(cells[4], markColor);

                // A row whose user equals the previous row's user continues the merge, so the name
                // shows once across all of that user's rows. A new user starts a new merge and
                // advances the shading counter.
                if (lastUser == name) cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
                else {
                    ct++;
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
                }

                for (int i = 0; i < cells.Length; i++) {
                    rowc.Add(cells[i]);
                    // Shading is applied to all five cells when the group counter is odd, so a
                    // whole row is shaded or none of it is.
                    if (ct % 2 == 1) OfficeWordAPIUtil.SetCellShade(cells[i]);
                }

                OfficeWordAPIUtil.AddRowToTable(table, rowc, 1);
                OfficeWordAPIUtil.ColorCellText(cells[1], markColor);
                OfficeWordAPIUtil.ColorCellText(cells[2], markColor);
                OfficeWordAPIUtil.ColorCellText(cells[3], markColor);
                OfficeWordAPIUtil.ColorCellText(cells[4], markColor);
                // The name column gets the table text color instead of the green or red used for
                // the other four columns.
                OfficeWordAPIUtil.SetCellTextColor(cells[0], "tabletext");
                lastUser = name;
                allrowcount++;
            }
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Inserts a space before every uppercase letter and trims the result. For example,
        /// "FullAccess" becomes " Full Access" and then "Full Access", and "ABC" becomes "A B C".
        /// </summary>
        public static string FixAccess(string access) {
            string ret = "";
            try {
                string tmps = access;
                for (int i = 0; i < tmps.Length; i++) {
                    char c = tmps[i];
                    if (Char.IsUpper(c))
                        ret += " " + c.ToString();
                    else
                        ret += c.ToString();
                }
            }
            catch { ret = access; }
            // The trim removes the leading space added when the first character is uppercase.
            return ret.Trim();
        }

        /// <summary>
        /// Turns a comma-separated list of access rights into one paragraph, with one run per
        /// right, each spaced by FixAccess.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateAccessParagraph(string access) {
            Independentsoft.Office.Word.Paragraph paragraph = new Paragraph();

            paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;

            // ", " is first reduced to "," so that the split leaves no leading spaces. For
            // example, "FullAccess, ReadPermission" splits into "FullAccess" and "ReadPermission".
            access = access.Replace(", ",",");
            string[] arraccess = access.Split(',');
            int alct = 0;
            foreach (string s in arraccess) {
                bool isfull = false;
                string native = FixAccess(s);
                // The flag is set only when the spaced name is exactly "Full Access". It is passed
                // to CreateRun so that right is formatted differently from the others.
                if (native == "Full Access") isfull = true;
                // alct is zero only for the first item, so a ", " run goes between items but never
                // before the first one.
                if (alct++ != 0) {
                    Independentsoft.Office.Word.Run delim = OfficeWordAPIUtil.CreateRun(", ");
                    paragraph.Add(delim);
                }
                Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.CreateRun(FixAccess(s), isfull, false, false);
                paragraph.Add(run);
            }

            return paragraph;
           
        }
    }
}
