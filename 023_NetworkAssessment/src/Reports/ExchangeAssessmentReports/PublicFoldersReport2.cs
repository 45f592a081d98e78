/*
 * Builds a landscape Word report of Exchange public folders from an ExchangeAssessment2 result and
 * writes it to a stream or a byte array. GenerateDocument sets the thread culture and page layout,
 * adds headers, the cover and a page break, then calls TableOfContents and MainSection in that
 * order. The contents links point at bookmarks named PFDS, PFS, PFS1, PFS2 and so on, which
 * MainSection places later. MainSection renders each folder through AddPublicFolderTable, which
 * hands off to per-topic builders that fill two-column property tables through AddRowsToTable. The
 * style object is held in a static field, so each call overwrites what the previous call left
 * there.
 */
using Autofac;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using Action = System.Action;

using Independentsoft.Office.Word.TableOfContents;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Exchange2;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using Document = Independentsoft.Office.Word.WordDocument;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Table = Independentsoft.Office.Word.Tables.Table;
using Independentsoft.Office.Word.Images;
using Independentsoft.Office.Word.NestedType;
using OfficeWordAPIUtil = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using ReportModernUtil = NetworkAssessment.Reports.Util.ReportModernUtil;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class PublicFoldersReport2
    {
        /// <summary>
        /// Category passed with every string key to IL8NHelper._getstring in this class.
        /// </summary>
        private static string category = "Public Folders Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();
        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;
        /// <summary>
        /// Set by GenerateDocument at the start of each call and shared by the builders for that
        /// run.
        /// </summary>
        private static IReportStyle _reportStyle;
        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument only logs
        /// its exceptions, so a failed run yields an array that may be empty instead of an
        /// exception.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            var outStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, outStream, data);
            return outStream.ToArray();
        }

        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Captured before any change so the caller's culture can be put back at the end,
            // whether or not generation succeeds.
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            // The supplied style object is stored and modified in place, so HeaderPadding and
            // IsLandscape stay set on the caller's instance after the call.
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {
                // The culture governs date and number formatting while the report is built. An
                // empty value falls back to en-US, and an unknown name makes the CultureInfo
                // constructor throw, which lands in the catch below before anything is saved.
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs ch = new ChartsAndGraphs(theme);
                Document document = new Document();

                // One section holds the whole body, using the shared margins and the landscape
                // page size to match IsLandscape above.
                var margins = OfficeWordAPIUtil.Margins;
                var singleSection = new Independentsoft.Office.Word.Sections.Section
                {
                    PageMargins = margins
                };
                singleSection.PageSize = _reportStyle.GetLandscapePageSize();

                document.Body.Section = singleSection;
                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                string sourceName = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                string sourcePage = IL8NHelper._getstring(category, "S2", "Public Folders");
                _reportStyle.ReportName = new List<string> { sourceName, sourcePage };

                string documentTitle = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                _reportStyle.SetHeadersAndFootersReportModernization(document, sourcePage, documentTitle, reportStyle, theme, "");
                _reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);

                // Order matters: the contents page must follow the cover page break and come
                // before the body whose bookmarks its links target.
                TableOfContents(document, data);
                MainSection(document, data, reportStyle);

                // Saving happens only after all content is added. An exception anywhere earlier
                // skips it and leaves outStream unwritten.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown, so callers get no
                // failure signal other than missing output.
                Console.WriteLine(ex);
            }

            // Runs after both the try block and the catch, because the catch does not rethrow.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the contents page with links to the bookmarks that MainSection creates, so the
        /// names used here must stay in step with MainSection's. The modernized path nests each
        /// folder under the Public Folders entry as child rows, while the other path writes each
        /// folder as its own indented link line.
        /// </summary>
        public static void TableOfContents(Document doc, ExchangeAssessment2 data)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int i = 1;
                // The databases entry appears only when databases exist, and in that case it moves
                // the folder section number up by one.
                if (data.publicFolderDatabases.Count > 0)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PFDS", IL8NHelper._getstring(category, "S5", "Public Folder Databases"), i, doc);
                    i++;
                }
                var childRows = new List<KeyValuePair<string, string>>();
                if (data.publicFolders.Count > 0)
                {
                    int j = 1;

                    // Folders are numbered from 1 in list order, which matches the PFS1, PFS2
                    // bookmarks that MainSection places in the same order. With no databases,
                    // folders a and b become entries 1.1 and 1.2.
                    foreach (var pf in data.publicFolders)
                    {
                        childRows.Add(new KeyValuePair<string, string>("PFS" + j, i + "." + j + " - " + pf.identity));
                        j++;
                    }

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PFS", IL8NHelper._getstring(category, "S2", "Public Folders"), i, doc, childRows);
                    i++;
                }
                else
                {
                    // With no folders a plain Public Folders link is still written, because
                    // MainSection still places a PFS bookmark above its None detected notice.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PFS", IL8NHelper._getstring(category, "S2", "Public Folders"), i, doc);
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int i = 1;
                if (data.publicFolderDatabases.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PFDS", IL8NHelper._getstring(category, "S5", "Public Folder Databases"), i + " - ", doc);
                }

                if (data.publicFolders.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS", IL8NHelper._getstring(category, "S2", "Public Folders"), i + " - ", doc);
                    int j = 1;

                    foreach (var pf in data.publicFolders)
                    {
                        // The tab prefix indents each folder line beneath the Public Folders line.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS" + j, pf.identity, "\t" + i + "." + j + " - ", doc);
                        j++;
                    }
                    i++;
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS", IL8NHelper._getstring(category, "S2", "Public Folders"), "1 - ", doc);
                }
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Writes the report body: a databases heading when databases exist, then either one
        /// subsection per public folder or a None detected notice under the Public Folders heading.
        /// </summary>
        public static void MainSection(Document doc, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            hyperlinks.Clear();

            if (data == null || data.distributionGroups.Count < 1)
                return;

            int i = 1;

            if(data.publicFolderDatabases.Count > 0)
            {
                // The bookmark goes in before its heading so the contents link lands on the
                // heading.
                OfficeWordAPIUtil.AddBookmark("PFDS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, i + "-" + IL8NHelper._getstring(category, "S5", "Public Folder Databases"), "Heading 2");
            }
            
            if (data.publicFolders.Count > 0)
            {
                if(i != 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                OfficeWordAPIUtil.AddBookmark("PFS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, i + "-" + IL8NHelper._getstring(category, "S2", "Public Folders"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                int j = 1;
                foreach (var pf in data.publicFolders)
                {
                    // The first folder follows the section heading directly, and each later folder
                    // starts on a new page.
                    if(j != 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                    // PFS plus j must equal the bookmark name TableOfContents built for the folder
                    // at the same position.
                    OfficeWordAPIUtil.AddBookmark("PFS" + j, doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, i + "." + j + " - " + pf.identity, "Heading 2");
                    AddPublicFolderTable(doc, data, pf, reportStyle);
                    j++;
                }
                i++;
            }
            else
            {
                OfficeWordAPIUtil.AddBookmark("PFS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S2", "Public Folders"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None detected"), HorizontalAlignmentType.Center, false);
            }
        }

        /// <summary>
        /// Writes the folder's general properties as a two-column name and value table, with the
        /// columns taking 25 and 75 percent of the width.
        /// </summary>
        public static void AddPublicFolderSummaryTable(Document doc, SortedDictionary<string, string> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "Public Folder Properties"), "Heading 3");

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] pctWidth = new int[2] { 25, 75 };

            AddRowsToTable(table, values, pctWidth, reportStyle);
            doc.Body.Add(table);
        }

        public static void AddPublicFolderTable(Document doc, ExchangeAssessment2 data, ExchangePublicFolder2 pf, IReportStyle reportStyle)
        {
            SortedDictionary<string, string> values = pf.publicFolderDictionary;
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            AddPublicFolderSummaryTable(doc, values, reportStyle);

            // The summary table is always written, but each following table is written only when
            // its list has entries. That check also guarantees the values[0] access in the stats,
            // item stats and admin builders.
            if (pf.stats.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPublicFolderStatsTable(doc, pf.stats, reportStyle);
            }
            if (pf.itemStats.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPublicFolderItemStatsTable(doc, pf.itemStats, reportStyle);
            }
            if (pf.clientPerms.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPublicFolderClientPermsTable(doc, pf.clientPerms, reportStyle);
            }
            if (pf.adminPerms.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPublicFolderAdminPermsTable(doc, pf.adminPerms, reportStyle);
            }
        }

        /// <summary>
        /// Only the first dictionary in the list is rendered; the caller has already checked that
        /// the list is not empty.
        /// </summary>
        public static void AddPublicFolderStatsTable(Document doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S7", "Public Folder Statistics"), "Heading 3");

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] pctWidth = new int[2] { 25, 75 };

            AddRowsToTable(table, values[0], pctWidth, reportStyle);
            doc.Body.Add(table);
        }

        public static void AddPublicFolderItemStatsTable(Document doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Public Folder Item Statistics"), "Heading 3");

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] pctWidth = new int[2] { 25, 75 };

            AddRowsToTable(table, values[0], pctWidth, reportStyle);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Unlike the other builders, writes one table per permission entry, each headed by a
        /// centered line naming its user.
        /// </summary>
        public static void AddPublicFolderClientPermsTable(Document doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Public Folder Client Permissions"), "Heading 3");
            int s = 0;

            foreach (SortedDictionary<string, string> perms in values)
            {
                string name = ExchangeAssessment2.GetDictionaryValue(perms, "User", "");

                // Entries whose User lookup yields an empty string are skipped entirely and get no
                // spacing.
                if (name == "")
                    continue;

                // s counts rendered entries so that spacing goes only between tables. For entries
                // A, blank, B: A is written, blank is skipped, and an empty paragraph comes before
                // B.
                if(s++ != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "User") + ": " + name, HorizontalAlignmentType.Center, false);

                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] pctWidth = new int[2] { 25, 75 };

                AddRowsToTable(table, perms, pctWidth, reportStyle);
                doc.Body.Add(table);
            }
        }

        public static void AddPublicFolderAdminPermsTable(Document doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Public Folder Administrative Permissions"), "Heading 3");

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] pctWidth = new int[2] { 25, 75 };

            AddRowsToTable(table, values[0], pctWidth, reportStyle);
            doc.Body.Add(table);
        }



        /// <summary>
        /// Turns raw property pairs into table rows in two passes. The first pass filters the pairs
        /// and renames them into a new sorted map, and the second pass emits one row per mapped
        /// pair. Because the second pass reads the new SortedDictionary, rows come out ordered by
        /// display name rather than by raw key.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, IReportStyle reportStyle)
        {
            SortedDictionary<string, string> newrows = new SortedDictionary<string, string>();

            IDictionaryEnumerator myEnumerator = rows.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                string key = (string)myEnumerator.Key;
                string value = (string)myEnumerator.Value;
                value = reportStyle.GetDateFormattedWithTime(value);
                // Values that are empty, or the literal {} after date formatting, are dropped
                // before the name lookup.
                if (value == "" || value == "{}")
                    continue;
                string propName = "";
                string propVal = "";

                ExchangeAssessment2.LookupPropertyNameAndValue(key, value, out propName, out propVal);

                // A key for which the lookup returns an empty name is left out of the table.
                if (propName == "")
                    continue;

                // Add throws ArgumentException if two raw keys map to the same display name, and
                // that exception reaches GenerateDocument's catch.
                newrows.Add(propName, propVal);

            }

            myEnumerator = newrows.GetEnumerator();
            while (myEnumerator.MoveNext())
            {
                string key = (string)myEnumerator.Key;
                string value = (string)myEnumerator.Value;
                value = reportStyle.GetDateFormattedWithTime(value);
                // Both cells are centered, and their widths come from pctWidth[0] and pctWidth[1].
                Cell nameCell = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Center, true, widthpct: pctWidth[0]);
                Cell valueCell = OfficeWordAPIUtil.CreateCell(value, HorizontalAlignmentType.Center, false, widthpct: pctWidth[1]);
                Row row = new Row();
                row.Add(nameCell);
                row.Add(valueCell);
                // Each row is appended through the modernization helper, using the same table type
                // the table was created with.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
        }
    }

}
