/*
 * Builds a landscape Word report of Exchange public folders from an ExchangeAssessment2 snapshot
 * and writes it to a stream, a file or a byte array. GenerateDocumentBytes and GenerateFile both
 * call GenerateDocument, which switches the thread culture, builds the cover, table of contents
 * and body, saves, and then restores the culture. TableOfContents and MainSection must agree on
 * bookmark names (PFDS, PFS, PFS1, PFS2, ...) and on numbering, because each contents entry is a
 * hyperlink to a bookmark that the body adds. Each folder's property sets become two-column
 * name/value tables through AddRowsToTable, which filters and renames keys with
 * ExchangeAssessment2 lookups. The style and a hyperlink map are kept in static fields that all
 * calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using Microsoft.Win32;

using NetworkAssessment;

using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;

using System.Collections.Generic;
using NetworkAssessment.Exchange2;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
 public  class PublicFoldersReport
    {
        /// <summary>
        /// Category key passed to IL8NHelper._getstring together with a string id (S1 to S12) and
        /// an English default text.
        /// </summary>
        static string category = "Public Folders Report";
        static IL8N.IL8NHelper _il8nHelper = new IL8N.IL8NHelper();

        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));

        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;
        public static Dictionary<string, string> hyperlinks = new Dictionary<string, string>();
        /// <summary>
        /// Assigned by GenerateDocument on every run. It is static, so report generations running
        /// at the same time share and overwrite it.
        /// </summary>
        static IReportStyle _reportStyle = null;
        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument catches and
        /// logs exceptions, so a failed render still returns whatever bytes were written, which may
        /// be none.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        public static void GenerateFile(ReportTheme theme, string fileName, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            // FileMode.Create truncates an existing file. The using block closes the stream after
            // GenerateDocument returns, whether or not the save succeeded.
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, fs, data);
            }

        }

        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // The culture is captured so it can be restored after the try/catch. Every exception
            // is caught, so the restore at the end runs on both success and failure.
            System.Globalization.CultureInfo prev = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These assignments change the caller's style object, so it keeps landscape layout and
            // this header padding after the call.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;
            try
            {

                // The culture set here stays in force while the whole document is built. An empty
                // culture falls back to en-US. An unrecognized name makes the CultureInfo
                // constructor throw; that exception is caught below and no document is saved.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                OfficeWordAPIUtil reportUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section s = new Section();
                s.PageMargins = margins;
                // The page size comes from the style's landscape getter, which matches the
                // IsLandscape flag set above.
                s.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = s;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                string reportTitle1 = IL8N.IL8NHelper._getstring(category, "S1", ("Exchange Assessment"));
                string reportTitle2 = IL8N.IL8NHelper._getstring(category, "S2", ("Public Folders"));

                // ReportName is assigned before the headers, footers and cover table are built
                // from the same style object.
                _reportStyle.ReportName = new List<string> { reportTitle1, reportTitle2 };

                string reportTitle = IL8N.IL8NHelper._getstring(category, "S3", ("EXCHANGE ASSESSMENT"));

                _reportStyle.SetHeadersAndFooters(doc, reportTitle2, reportTitle);
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);


                // The contents come before the body. Both use the same bookmark names, so each
                // hyperlink in TableOfContents resolves to a bookmark that MainSection adds later.
                TableOfContents(doc, data);

                MainSection(doc, data, reportStyle);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = prev;
        }

        public static void TableOfContents(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", ("Table of Contents")), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // sectionNumber is not advanced after the databases entry, so the Public Folders entry
            // is also numbered 1. With two folders the entries read "1 - Public Folders", "\t1.1 -
            // identity" and "\t1.2 - identity".
            int sectionNumber = 1;
            if (data.publicFolderDatabases.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PFDS", IL8N.IL8NHelper._getstring(category, "S5", ("Public Folder Databases")), sectionNumber + " - ", doc);
            }
            if (data.publicFolders.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS", IL8N.IL8NHelper._getstring(category, "S2", ("Public Folders")), sectionNumber + " - ", doc);

                int folderCounter = 1;
                foreach (ExchangePublicFolder2 pf in data.publicFolders)
                {
                    // Bookmark "PFS" + n must match the one MainSection adds for the n-th folder.
                    // That depends on both loops walking publicFolders in the same order.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS" + folderCounter, pf.identity, "\t" + sectionNumber + "." + folderCounter + " - ", doc);
                    folderCounter++;
                }
                sectionNumber++;
            }
            else
            {
                // With no folders there is still a link to PFS, which points at the "None
                // detected" heading that MainSection adds.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PFS", IL8N.IL8NHelper._getstring(category, "S2", ("Public Folders")), "1" + " - ", doc);
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }




        public static void MainSection(WordDocument doc, ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            hyperlinks.Clear();
            // No body is written when data is null or has no distribution groups. The cover and
            // contents are still saved.
            if ((data == null) || (data.distributionGroups.Count < 1)) return;
            // counter numbers the section headings. It is still 1 when the folder branch starts,
            // so that branch's page-break check does not fire and the folders heading is numbered
            // 1.
            int counter = 1;

            if (data.publicFolderDatabases.Count > 0)
            {
                OfficeWordAPIUtil.AddBookmark("PFDS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, counter + "-" + IL8N.IL8NHelper._getstring(category, "S5", ("Public Folder Databases")), "Heading 2");
            }

            if (data.publicFolders.Count > 0)
            {
                if (counter != 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                OfficeWordAPIUtil.AddBookmark("PFS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, counter + "-" + IL8N.IL8NHelper._getstring(category, "S2", ("Public Folders")), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                int pfcounter = 1;
                foreach (ExchangePublicFolder2 pf in data.publicFolders)
                {
                    // Every folder after the first starts on a new page. The first folder follows
                    // the section heading directly.
                    if (pfcounter != 1)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                    OfficeWordAPIUtil.AddBookmark("PFS" + pfcounter, doc);
                    // The heading text repeats the contents numbering counter.pfcounter, for
                    // example "1.2 - " for the second folder.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, counter + "." + pfcounter + " - " + pf.identity, "Heading 2");

                    AddPublicFolderTable(doc, data, pf, reportStyle);

                    pfcounter++;
                }

                counter++;
            }
            else
            {
                // When the folder list is empty the PFS bookmark is still added, so the contents
                // link keeps a target.
                OfficeWordAPIUtil.AddBookmark("PFS", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S2", ("Public Folders")), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S12", ("None detected")), HorizontalAlignmentType.Left, false, true, false);
            }

        }

        public static void AddPublicFolderSummaryTable(WordDocument doc, SortedDictionary<string, string> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S6", ("Public Folder Properties")), "Heading 3");
            Table newTable = OfficeWordAPIUtil.BasicTable();
            // Widths are percentages: 25 for the name column and 75 for the value column.
            int[] pWidth = new int[] { 25, 75 };

            AddRowsToTable(newTable, values, pWidth, reportStyle);
            doc.Body.Add(newTable);
        }

        public static void AddPublicFolderTable(WordDocument doc, ExchangeAssessment2 data, ExchangePublicFolder2 pf, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The summary table always appears. Each later table is added only when its list is
            // non-empty, and that check keeps the values[0] access in the stats and
            // admin-permission tables in range.
            AddPublicFolderSummaryTable(doc, pf.publicFolderDictionary, reportStyle);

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

        public static void AddPublicFolderSummaryTable(WordDocument doc, List<SortedDictionary<string, string>> values)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S6", ("Public Folder Properties")), "Heading 2");
            Table newTable = OfficeWordAPIUtil.BasicTable();
            int[] pWidth = new int[] { 25, 75 };
            doc.Body.Add(newTable);
        }

        public static void AddPublicFolderStatsTable(WordDocument doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S7", ("Public Folder Statistics")), "Heading 3");
            Table newTable = OfficeWordAPIUtil.BasicTable();
            int[] pWidth = new int[] { 25, 75 };

            // Only the first dictionary in the list is rendered. AddPublicFolderTable calls this
            // only when the list has at least one entry.
            AddRowsToTable(newTable, values[0], pWidth, reportStyle);
            doc.Body.Add(newTable);
        }

        public static void AddPublicFolderItemStatsTable(WordDocument doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S8", ("Public Folder Item Statistics")), "Heading 3");
            Table newTable = OfficeWordAPIUtil.BasicTable();
            int[] pWidth = new int[] { 25, 75 };

            // As with the statistics table, only values[0] is shown, under the same Count > 0
            // guard in the caller.
            AddRowsToTable(newTable, values[0], pWidth, reportStyle);
            doc.Body.Add(newTable);
        }

        public static void AddPublicFolderClientPermsTable(WordDocument doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S9", ("Public Folder Client Permissions")), "Heading 3");

            // counter counts only the entries that are printed. The spacer paragraph therefore
            // goes between tables and never before the first one, even when leading rows are
            // skipped.
            int counter = 0;
            foreach (SortedDictionary<string, string> row in values)
            {
                // A row whose User lookup gives an empty string is dropped, because each table is
                // labelled with its user.
                string user = ExchangeAssessment2.GetDictionaryValue(row, "User", "");
                if (user == "")
                { // invalid
                    continue;
                }
                if (counter++ != 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }


                // have to add a title for each one since we are processing multiple users
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S11", ("User")) + ": " + user, HorizontalAlignmentType.Left, false, true, false);

                Table newTable = OfficeWordAPIUtil.BasicTable();
                int[] pWidth = new int[] { 25, 75 };

                // The whole row dictionary, User included, goes through AddRowsToTable, which
                // keeps only the keys that LookupPropertyNameAndValue maps.
                AddRowsToTable(newTable, row, pWidth, reportStyle);
                doc.Body.Add(newTable);
            }
        }

        public static void AddPublicFolderAdminPermsTable(WordDocument doc, List<SortedDictionary<string, string>> values, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S10", ("Public Folder Administrative Permissions")), "Heading 3");
            Table newTable = OfficeWordAPIUtil.BasicTable();
            int[] pWidth = new int[] { 25, 75 };

            // Only the first admin-permission dictionary is shown, under the caller's Count > 0
            // guard.
            AddRowsToTable(newTable, values[0], pWidth, reportStyle);
            doc.Body.Add(newTable);
        }

        /// <summary>
        /// Works in two passes. The first pass formats each value, drops empty or "{}" values and
        /// keys without a display mapping, and collects the renamed pairs into a SortedDictionary.
        /// The second pass emits one row per pair, ordered by display name. SortedDictionary.Add
        /// throws ArgumentException if two source keys map to the same display name, and that
        /// exception reaches GenerateDocument's catch.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string, string> rows, int[] pctWidth, IReportStyle reportStyle)
        {
            SortedDictionary<string, string> p_values = new SortedDictionary<string, string>();

            foreach (KeyValuePair<string, string> attribute in rows)
            {

                string key = attribute.Key;
                string value = attribute.Value;
                // Formatting happens before the emptiness check, so the check applies to the
                // formatted text rather than the raw value.
                value = reportStyle.GetDateFormattedWithTime(value);

                if ((value == "") || (value == "{}"))
                {
                    continue;
                }

                string resultKey;
                string resultValue;
                // The mapping can rename the key and change the value. An empty resultKey means
                // the property has no display name.
                ExchangeAssessment2.LookupPropertyNameAndValue(key, value, out resultKey, out resultValue);

                if (resultKey == "")
                { // no mapping, skip it
                    continue;
                }

                p_values.Add(resultKey, resultValue);
            }

            foreach (KeyValuePair<string, string> attribute in p_values)
            {


                string key = attribute.Key;
                string value = attribute.Value;
                // After mapping, the value goes through the date formatter a second time.
                value = reportStyle.GetDateFormattedWithTime(value);

                Cell cell1;
                // The name and value cells differ in the third flag and take widths pctWidth[0]
                // and pctWidth[1], so pctWidth needs at least two entries.
                cell1 = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Left, true, false, false, pctWidth[0], "");


                Cell cell2;
                cell2 = OfficeWordAPIUtil.CreateCell(value, HorizontalAlignmentType.Left, false, false, false, pctWidth[1], "");


                Row row = new Row();
                row.Add(cell1);
                row.Add(cell2);

                OfficeWordAPIUtil.AddRowToTable(table, row, 1);
            }
        }


    }
}
