/*
 * Builds a landscape Word report that lists every Exchange distribution group with its members and
 * properties. GenerateDocument sets the thread culture from the data, prepares the page, styles,
 * headers and cover, and then calls MainSection. MainSection first calls TableOfContents, which
 * fills the static hyperlinks map from group name to bookmark "DLn", and then writes one numbered
 * section per group. The member tables read that map to link members that are themselves lists, so
 * TableOfContents must run before any AddDistributionListTable call.
 */
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Linq;

using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System.IO;
using NetworkAssessment.Reports.Util;
using System.Globalization;
using System.Threading;

using System.Collections;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class DistributionListsAndPublicFoldersReport2
    {
        /// <summary>
        /// Category key for every IL8NHelper._getstring lookup below. Each lookup also carries its
        /// own English fallback text.
        /// </summary>
        private static string category = "Distribution Lists And Public Folders Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();

        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        public static int tableFontSize = 18;
        /// <summary>
        /// Maps a group's name to its bookmark name ("DL1", "DL2", ...). Because it is static it
        /// outlives a single report, so MainSection clears it at the start of each run.
        /// </summary>
        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();

        private static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Set by GenerateDocument and used there for page size, headers and cover. MainSection and
        /// the table methods get the style as a parameter instead.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. If generation fails before
        /// Save, the array is empty.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream memStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, memStream, data);
            return memStream.ToArray();
        }

        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Kept so the culture applied for this report can be put back at the end.
            CultureInfo PreviousSystemCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // Landscape and a header padding of 151 are set before the page size and headers are
            // built from this style.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {
                // A missing culture falls back to en-US, and the chosen culture governs number and
                // date formatting while the document is built. An unknown culture name makes
                // CultureInfo throw, which goes to the catch, so Save never runs.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil w_reportUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                string reportName1 = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                string reportName2 = IL8NHelper._getstring(category, "S2", "Distribution Lists");

                // The two-part name is set on the style before
                // SetHeadersAndFootersReportModernization and AddCoverTable, which both run on
                // this style object.
                _reportStyle.ReportName = new List<string>() { reportName1, reportName2 };

                string heading = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName2, heading, reportStyle, theme);


                _reportStyle.AddCoverTable(doc);

                // The cover gets a page of its own, and the table of contents starts on the next
                // page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                MainSection(doc, data, reportStyle);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any failure is written to the console and swallowed, so the caller sees no
                // exception and the culture restore below still runs.
                Console.WriteLine(e);
            }

            // Runs after both success and a caught failure, restoring the culture saved at entry.
            Thread.CurrentThread.CurrentCulture = PreviousSystemCulture;
        }

        /// <summary>
        /// Writes the contents page and also fills hyperlinks with one entry per group. Both
        /// branches number groups 1, 2, ... in enumeration order, the same order MainSection uses,
        /// so entry n and bookmark DLn point at the same section. Dictionary.Add throws on a
        /// repeated key, so hyperlinks must be cleared before a second call, as MainSection does.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            // The modern layout gathers all entries and writes them in one call under the "DLS"
            // link. The older layout writes the heading link and then each entry one at a time.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int listNumber = 1;
                List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();

                foreach (DictionaryEntry entry in (IDictionary)data.distributionGroups)
                {
                    string groupName = (string)entry.Key;
                    ExchangeDistributionGroup2 group = (ExchangeDistributionGroup2)entry.Value;

                    string alias = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "Alias", "");
                    string primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "PrimarySmtpAddress", "");

                    // Example: a group named Sales with no PrimarySmtpAddress keeps the title
                    // "Sales", and with an address it becomes "Sales (address)". As the second
                    // group it gets bookmark DL2 and the entry text "1.2 Sales".
                    string title = groupName;
                    if (primarySmtpAddress != "")
                    {
                        title = title + " (" + primarySmtpAddress + ")";
                    }

                    entries.Add(new KeyValuePair<string, string>("DL" + listNumber.ToString(), "1." + listNumber.ToString() + " " + title));
                    hyperlinks.Add(groupName, "DL" + listNumber.ToString());
                    listNumber++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DLS", IL8NHelper._getstring(category, "S2", "Distribution Lists"), 1, doc, entries, null);
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // In this layout entries carry a dash, so the second group reads "1.2 - Sales"
                // rather than "1.2 Sales".
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DLS", IL8NHelper._getstring(category, "S2", "Distribution Lists"), "1 - ", doc);

                int listNumber = 1;

                foreach (DictionaryEntry entry in (IDictionary)data.distributionGroups)
                {
                    string groupName = (string)entry.Key;
                    ExchangeDistributionGroup2 group = (ExchangeDistributionGroup2)entry.Value;

                    string alias = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "Alias", "");
                    string primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "PrimarySmtpAddress", "");

                    string title = groupName;
                    if (primarySmtpAddress != "")
                    {
                        title = title + " (" + primarySmtpAddress + ")";
                    }

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DL" + listNumber.ToString(), title, "1." + listNumber.ToString() + " - ", doc, 1);
                    hyperlinks.Add(groupName, "DL" + listNumber.ToString());
                    listNumber++;
                }

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Builds the body: the contents page, a "DLS" bookmark and heading, then for each group a
        /// DLn bookmark, a numbered Heading 2, the member table and, when the group has properties,
        /// a properties table.
        /// </summary>
        public static void MainSection(WordDocument doc, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            // Cleared first so bookmarks from an earlier report are dropped and TableOfContents
            // can add names without hitting duplicates.
            hyperlinks.Clear();

            // With no data or no groups, nothing follows the cover page break: there is no
            // contents page and no headings.
            if (data == null || data.distributionGroups.Count < 1)
                return;

            TableOfContents(doc, data);

            OfficeWordAPIUtil.AddBookmark("DLS", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S2", "Distribution Lists"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            int listNumber = 1;

            foreach (DictionaryEntry entry in (IDictionary)data.distributionGroups)
            {
                string groupName = (string)entry.Key;
                ExchangeDistributionGroup2 group = (ExchangeDistributionGroup2)entry.Value;

                // Every group after the first starts on a new page. The first one follows the
                // section heading directly.
                if (listNumber != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                string alias = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "Alias", "");
                string primarySmtpAddress = ExchangeAssessment2.GetDictionaryValue(group.groupDictionary, "PrimarySmtpAddress", "");

                string title = groupName;
                if (primarySmtpAddress != "")
                {
                    title = title + " (" + primarySmtpAddress + ")";
                }

                // Bookmark names and heading numbers are rebuilt from listNumber in the same order
                // as in TableOfContents, which is what makes the contents links land here.
                OfficeWordAPIUtil.AddBookmark("DL" + listNumber.ToString(), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + listNumber.ToString() + " - " + title, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Distribution List Members"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddDistributionListTable(doc, data, group);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Properties come from the same groupDictionary that supplies Alias and
                // PrimarySmtpAddress. An empty dictionary skips the properties heading and table
                // entirely.
                if (group.groupDictionary.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Distribution List Properties"), "Heading 3");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddDistributionListPropertiesTable(doc, data, group, reportStyle);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                listNumber++;
            }
        }

        /// <summary>
        /// Two equal 50/50 columns, primary SMTP address then display name. Member links depend on
        /// hyperlinks having been filled by TableOfContents first.
        /// </summary>
        public static void AddDistributionListTable(WordDocument doc, ExchangeAssessment2 data, ExchangeDistributionGroup2 dg)
        {
            int[] widths = new int[] { 50, 50 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            Cell addressHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "Member Primary SMTP Address"), HorizontalAlignmentType.Left, true, false, false, widths[0], "");
            Cell nameHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Member Display Name"), HorizontalAlignmentType.Left, true, false, false, widths[1], "");

            Row headerRow = new Row();
            headerRow.Add(addressHeaderCell);
            headerRow.Add(nameHeaderCell);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            // Starts at 1 to count the header row, so a value still at 1 after the loop means the
            // group has no members.
            int rowCount = 1;

            foreach (ExchangeDistributionGroupMember member in dg.memberList)
            {
                string primarySmtpAddress = member.primarySmtpAddress;
                string displayName = member.displayName;

                Row row = new Row();

                // A member whose address is itself a distribution list gets its name as a link to
                // that list's section. The key is the member's display name, matched against group
                // names with the dictionary's default case-sensitive comparison. When no group has
                // that name, the link targets the bookmark "unknown".
                bool isDistributionList = data.IsDistributionList(primarySmtpAddress);

                Cell addressCell = OfficeWordAPIUtil.CreateCell(primarySmtpAddress, HorizontalAlignmentType.Left, false, false, false, widths[1], "");
                Cell nameCell;

                if (isDistributionList)
                {
                    string bookmark = "unknown";
                    if (hyperlinks.ContainsKey(displayName))
                        bookmark = hyperlinks[displayName];

                    nameCell = OfficeWordAPIUtil.CreateCellWithHyperlink(bookmark, displayName, widths[0]);
                }
                else
                {
                    nameCell = OfficeWordAPIUtil.CreateCell(displayName, HorizontalAlignmentType.Left, false, false, false, widths[0], "");
                }

                row.Add(addressCell);
                row.Add(nameCell);

                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                rowCount++;
            }

            // An empty group gets a single one-cell "No members" row, so the table never shows
            // only a header.
            if (rowCount == 1)
            {
                Row emptyRow = new Row();
                Cell emptyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "No members"), HorizontalAlignmentType.Left, false, false, false, widths[1], "");
                emptyRow.Add(emptyCell);

                ReportModernUtil.AddRowToTableReportModernization(table, emptyRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Name column 25 and value column 75, passed on as pctWidth to AddRowsToTable.
        /// </summary>
        public static void AddDistributionListPropertiesTable(WordDocument doc, ExchangeAssessment2 data, ExchangeDistributionGroup2 dg, IReportStyle reportStyle)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 25, 75 };

            AddRowsToTable(table, dg.groupDictionary, widths, reportStyle);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Turns raw group properties into display rows. Values that are empty or "{}" are dropped,
        /// each remaining key and value goes through
        /// ExchangeAssessment2.LookupPropertyNameAndValue, and any key that yields an empty display
        /// name is dropped too.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, IReportStyle reportStyle)
        {
            // Keyed by display name, so rows come out in alphabetical order of what the reader
            // sees, not the raw key. SortedDictionary.Add throws if two raw keys map to the same
            // display name.
            SortedDictionary<string, string> properties = new SortedDictionary<string, string>();

            foreach (KeyValuePair<string, string> row in rows)
            {
                string key = row.Key;
                string value = row.Value;

                if (value == "" || value == "{}")
                    continue;

                string propertyName = "";
                string propertyValue = "";
                ExchangeAssessment2.LookupPropertyNameAndValue(key, value, out propertyName, out propertyValue);

                if (propertyName == "")
                    continue;

                properties.Add(propertyName, propertyValue);
            }

            int rowIndex = 0;

            foreach (KeyValuePair<string, string> property in properties)
            {
                Cell nameCell = OfficeWordAPIUtil.CreateCell(property.Key, HorizontalAlignmentType.Left, true, false, false, pctWidth[0], "");
                // Every value, not only dates, is passed through GetDateFormattedWithTime before
                // it goes into the cell.
                Cell valueCell = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(property.Value), HorizontalAlignmentType.Left, false, false, false, pctWidth[1], "");

                Row tableRow = new Row();
                tableRow.Add(nameCell);
                tableRow.Add(valueCell);

                // rowIndex counts from 0 and goes to the row helper with each row.
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowIndex, "");
                rowIndex++;
            }
        }
    }
}
