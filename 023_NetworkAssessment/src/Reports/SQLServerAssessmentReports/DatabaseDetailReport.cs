/*
 * Builds a landscape Word report for one SQL Server that describes each of its user databases.
 * Output goes through a PageChunkManager, which can split it into several files.
 * GenerateDatabaseDetailReportDocument sets culture, page layout, headers, cover and a table of
 * contents, then AddDatabases walks the user databases and AddDatabase emits each enabled
 * subsection through its own Add helper. An optional custom report template filters and retitles
 * every section. One DatabaseDetailReportVariables object per run carries template, style and
 * bookmark map through all calls, and the table of contents must build the same bookmark names as
 * the body for its links to work.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Attributes;
using Independentsoft.Office.Word.Contents;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Lists;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// All members are static, so per-run state is kept in a DatabaseDetailReportVariables instance
    /// passed from method to method rather than in static fields; this keeps one server's template
    /// and bookmark map out of the next report.
    /// </summary>
    public class DatabaseDetailReport
    {
        /// <summary>
        /// The Office Open XML WordprocessingML main namespace as an XNamespace, from which
        /// qualified XName values for document elements can be formed.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Passed as the category argument of every IL8NHelper lookup in this class and also used
        /// as the fallback for the S1 title keys, so changing this value changes where every
        /// localized string in the report is looked up.
        /// </summary>
        public const string category = "Database Detail Report";

        /// <summary>
        /// Per-run state shared by all the section builders of one report: the style, the custom
        /// template and the bookmark map that links the table of contents to the body across chunk
        /// files.
        /// </summary>
        public class DatabaseDetailReportVariables
        {
            /// <summary>
            /// Holds the same IReportStyle reference the caller passed in, so property changes made
            /// through it during generation are visible on the caller's object too.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Filled by every OfficeWordAPIUtil.AddBookmark call during the run and handed to the
            /// page chunk manager once at the end, after the last chunk is saved.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
            /// <summary>
            /// Optional template consulted through CustomReportHelperNA for each section's
            /// inclusion, title and text; it is copied in unchanged from the caller's argument.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// The literal default only lasts until GenerateDatabaseDetailReportDocument replaces
            /// it with the report style's own alternate row color.
            /// </summary>
            public string alternateRowColor = "FFFFDC";
        }

        /// <summary>
        /// Detail document generated for each SQL server asset.  Contains information about 
        /// the server's user databases, their properties, indexes, etc.
        /// </summary>
        public static void GenerateDatabaseDetailReportDocument(ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, SqlServer data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A new variables object per call means bookmarks and template settings collected for
            // one server never carry over into another server's report.
            DatabaseDetailReportVariables databaseDetailReportVariables = new DatabaseDetailReportVariables();
            databaseDetailReportVariables.customReportTemplate = passedCustomReportTemplate;
            databaseDetailReportVariables.bookmarkidAndTargetDict = new Dictionary<string, string>();

            // Saved before the try block so the thread culture can be put back after generation,
            // whether or not an exception was caught.
            System.Globalization.CultureInfo originalThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            databaseDetailReportVariables._reportStyle = reportStyle;
            // Overwrites the field's hard-coded default with the color the active style supplies.
            databaseDetailReportVariables.alternateRowColor = databaseDetailReportVariables._reportStyle.GetAlternateRowColor();

            try
            {
                // Generation runs under en-US so numbers, percentages and dates turned into text
                // use that format; for example AddFragmentation's "0.00" pattern yields "12.50"
                // with a period, and AddStatistics relies on the en-US short date form ending in
                // the year to spot an unset date.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                // These assignments change the caller's style object, not a copy, and they happen
                // before SetHeadersAndFooters so the headers are laid out for a landscape page
                // with this padding.
                databaseDetailReportVariables._reportStyle.IsLandscape = true;
                databaseDetailReportVariables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil Util = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A fresh document whose single section takes the shared margins and the style's
                // landscape page size; styles are defined before any heading is added so the
                // "Heading 1" and "Heading 2" paragraph styles used later exist.
                WordDocument doc = new WordDocument();
                var margin = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margin;
                sec.PageSize = databaseDetailReportVariables._reportStyle.GetLandscapePageSize();

                doc.Body.Section = sec;

                //Define styles needed in document
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Server context appended to the cover page report name, built as " - " + domain +
                // "/" + machine; for domain CORP and machine SQL01 it is " - CORP/SQL01". A
                // missing host computer or domain throws here and is caught below, so no document
                // is saved.
                string AdditionalContext = " - " + data.HostComputer.Domain.Name + @"/" + data.MachineName;
                string headerTitleDefaultText = IL8NHelper._getstring(category, "S1", category);
                string headerAsessmentDefaultText = IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT");

                string coverPageReportNameDefaultText = IL8NHelper._getstring(category, "S1", category);
                string coverPageAssessmentTextDefaultText = IL8NHelper._getstring(category, "S3", "SQL Server Assessment");

                // get the custom text if possible
                headerTitleDefaultText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", category));
                // Each of the four texts is the custom template's text for that named section if
                // it supplies one, otherwise the localized default, so the values assigned just
                // above are replaced before use.
                headerAsessmentDefaultText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));


                coverPageReportNameDefaultText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", category));
                coverPageAssessmentTextDefaultText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "SQL Server Assessment"));

                // Headers and footers are written into the document first, then ReportName is set
                // and the cover table added, in that order.
                databaseDetailReportVariables._reportStyle.SetHeadersAndFooters(doc, headerTitleDefaultText, headerAsessmentDefaultText);
                // Two cover page lines: the assessment text, then the report name followed by the
                // server context, for example "Database Detail Report - CORP/SQL01".
                databaseDetailReportVariables._reportStyle.ReportName = new List<string> { coverPageAssessmentTextDefaultText, coverPageReportNameDefaultText + AdditionalContext };

                databaseDetailReportVariables._reportStyle.AddCoverTable(doc);

                // Keeps the cover alone on its page so the table of contents starts on a new one.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents is written before any body content exists; its hyperlinks
                // point at bookmark names that AddBookmark creates later in this method and in
                // AddDatabase, so both sides must build the names the same way.
                TableOfContents(doc, data, databaseDetailReportVariables);

                // Top-level section number: the About section takes 1 when it is included, and
                // databases are then numbered from 2; without it the first database is 1.
                // TableOfContents follows the same rule.
                int count = 1;

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    string sectionTitle = "";
                    string sectionText = "";

                    // Title and text come from the template when it customizes "About this
                    // Report", otherwise from the localized S7 title and S18 description.
                    CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"), IL8NHelper._getstring(category, "S18", "This report details the settings and health of individual databases that reside on the scanned SQL Server. It lists the database properties, potentially missing indexes, locks, statistics, fragmentation, and existing indexes."));
                    
                    // The bookmark is named with the same S6 string TableOfContents uses for its
                    // link, and registering it with pcm and the shared dictionary lets that link
                    // resolve even if the bookmark ends up in a later chunk file.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

                    // Advanced only when the About section is written, so the first database
                    // heading becomes 2 in that case.
                    count++;

                    OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);

                    // The document is passed by ref because this call may hand back a different
                    // WordDocument when it starts a new chunk; all later writes must go to that
                    // returned document.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }

                // count is passed by value, so the increments AddDatabases makes per database do
                // not come back here; doc is passed by ref so any chunk swap inside reaches the
                // settings and save steps below.
                AddDatabases(ref doc, data, pcm, reportStyle, databaseDetailReportVariables, count);

                // These proofing settings apply to whichever document is current after all
                // sections were added, which is the one saved below.
                doc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.True;
                doc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.True;

                doc.Settings.ProofState = new Independentsoft.Office.Word.ProofState();
                doc.Settings.ProofState.GrammaticalCheckingState = ProofStateType.Clean;
                doc.Settings.ProofState.SpellCheckingState = ProofStateType.Clean;

                // Trailing page breaks or blank lines are stripped before saving so the final file
                // does not end on an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // then, save the chunk
                pcm.SaveChunk(doc);

                // Runs only after the last chunk is saved, so the chunk manager has every bookmark
                // the dictionary names when it rewrites the first file's links.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(databaseDetailReportVariables.bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Any exception ends generation here after being written to the console;
                // everything after the failing step, including SaveChunk, is skipped, and nothing
                // is rethrown to the caller.
                Console.WriteLine(ex.ToString());
            }

            // Put back after the try/catch so the caller's culture is restored on both the normal
            // and the exception path.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalThreadCulture;
        }

        /// <summary>
        /// Writes the table of contents as hyperlinks to bookmark names that
        /// GenerateDatabaseDetailReportDocument and AddDatabase create later. Each database gets a
        /// "Databases" + count link, and each enabled subsection gets "Databases" + count + a fixed
        /// digit from 1 to 7, matching AddDatabase exactly. Only the visible numbers depend on
        /// which sections are enabled; the bookmark names do not.
        /// </summary>
        public static void TableOfContents(WordDocument doc, SqlServer data, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            // The heading and one empty paragraph come before any link, and a page break follows
            // the last one at the end of the method.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Mirrors the count in GenerateDatabaseDetailReportDocument: 1 goes to the About entry
            // if included, so the first database is numbered 2 in that case.
            int count = 1;

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "About this Report"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"));
                // Links to the S6 bookmark that GenerateDatabaseDetailReportDocument adds when it
                // writes the About section, labelled "1 - " plus the section title.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), sectionTitle, count + " - ", doc);

                count++;
            }

            // Walks the same user databases, in the same order GetUserDatabases returns them, as
            // AddDatabases does; count advances once per database here whether or not the
            // "Database" entry itself is shown.
            foreach (Database database in data.GetUserDatabases())
            {
                // Visible subsection number, advanced only for sections that are included, so the
                // displayed numbering closes gaps while bookmark digits stay fixed per section
                // kind.
                int subcount = 1;

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database", IL8NHelper._getstring(category, "S9", "Database"));
                    // For the second database named Sales with default strings, this links to
                    // bookmark "Databases2" with the label "2 - [Sales] Database".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count, "[" + database.Name + "] " + sectionTitle, count + " - ", doc);
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database Properties"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database Properties", IL8NHelper._getstring(category, "S10", "Database Properties"));
                    // Database Properties always targets digit 1; for database 2 the bookmark is
                    // "Databases21" and the label is "2.1 - Database Properties".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "1", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Missing Indexes"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Missing Indexes", IL8NHelper._getstring(category, "S11", "Missing Indexes"));
                    // Missing Indexes always targets digit 2 even when Database Properties is
                    // hidden; then it is labelled 2.1 but still links to "Databases22".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "2", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Table Locks"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Table Locks", IL8NHelper._getstring(category, "S45", "Table Locks"));
                    // Table Locks uses digit 3, Statistics 4, Fragmentation 5, Indexes 6 and
                    // Stored Procedures 7, matching the AddBookmark calls in AddDatabase one for
                    // one.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "3", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Statistics"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Statistics", IL8NHelper._getstring(category, "S13", "Statistics"));
                    // Statistics entry; its visible number is however many included sections came
                    // before it plus one, for example 2.2 when only Database Properties precedes
                    // it.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "4", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Fragmentation"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Fragmentation", IL8NHelper._getstring(category, "S14", "Fragmentation"));
                    // Fragmentation entry, bookmark digit 5.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "5", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Indexes"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Indexes", IL8NHelper._getstring(category, "S15", "Indexes"));
                    // Indexes entry, bookmark digit 6.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "6", sectionTitle, count + "." + subcount + " - ", doc, 1);
                    subcount++;
                }

                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Stored Procedures"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Stored Procedures", IL8NHelper._getstring(category, "S71", "Stored Procedures"));
                    // Stored Procedures is the last subsection, so subcount is not advanced after
                    // it.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "7", sectionTitle, count + "." + subcount + " - ", doc, 1);
                }

                // Advanced after every database so the next one's top-level number and bookmark
                // prefix move on by one.
                count++;
            }

            // Ends the table of contents page so the body starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        #region Database Properties

        /// <summary>
        /// Writes the "Database Properties" subsection: a heading numbered count.subcount, optional
        /// template text, then a two-column label/value table of one database's settings, one row
        /// per property in a fixed order.
        /// </summary>
        private static void AddDatabaseProperties(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            // The default body text is empty, so text is printed under the heading only when the
            // custom template supplies some.
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Database Properties", IL8NHelper._getstring(category, "S10", "Database Properties"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Skips the text and its trailing newline when the section text is null or empty.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Label/value rows are added in the order written below, and the table is appended to
            // the document body only after all rows are added and text sizing is applied.
            Table Propertytable = OfficeWordAPIUtil.BasicTable();

            // Widths for the label and value columns, 30 and 70, summing to 100 like the width
            // sets of the other tables in this class.
            int[] propertycells = { 30, 70 };

            // Label cells pass true in the third CreateCell argument and value cells pass false;
            // every row below follows that pattern.
            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Database Name"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(database.Name, HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            Row row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Recovery Model"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.RecoveryModel, HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Log Reuse Wait Description"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.LogReuseWaitDescription, HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Log Size") + " (KB)", HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            // Concatenating with "" turns the number into text under the en-US culture set by the
            // caller; the header adds the unit "(KB)" itself, so the value carries none.
            cell2 = OfficeWordAPIUtil.CreateCell(database.LogSizeKb + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Log Used") + " (%)", HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            // Shown as the raw number followed by nothing; the "(%)" unit appears only in the
            // label.
            cell2 = OfficeWordAPIUtil.CreateCell(database.LogUsedPct + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "Compatibility Level"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.CompatibilityLevel + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S26", "Page Verify Option"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.PageVerifyOption, HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Auto Create Stats"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            // The boolean properties are turned into text by concatenation and so show "True" or
            // "False" untranslated, unlike the localized Yes/No used in the lock and statistics
            // tables.
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsAutoCreateStatsOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "Auto Update Stats"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsAutoUpdateStatsOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "Auto Update Stats Asynchronously"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsAutoUpdateStatsAsyncOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S30", "Snapshot Isolation Snapshot"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            // The snapshot isolation state is a description string shown as-is, while the read
            // committed snapshot flag on the next row is a boolean shown as True/False.
            cell2 = OfficeWordAPIUtil.CreateCell(database.SnapshotIsolationStateDesc, HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S31", "Read Committed Snapshot"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsReadCommittedSnapshotOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Auto Close"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsAutoCloseOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Auto Shrink"), HorizontalAlignmentType.Left, true, false, false, propertycells[0]);
            cell2 = OfficeWordAPIUtil.CreateCell(database.IsAutoShrinkOn + "", HorizontalAlignmentType.Left, false, false, false, propertycells[1]);

            row = new Row();
            row.Add(cell);
            row.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(Propertytable, row);

            // Text size is applied once over the finished table, so rows added after this call
            // would miss it.
            OfficeWordAPIUtil.TableTextSize(Propertytable);

            doc.Body.Add(Propertytable);
        }

        #endregion

        #region Missing Indexes

        /// <summary>
        /// Builds one two-column label/value table for a single missing index and appends it to the
        /// document; AddMissingIndexes calls it once per qualifying index, so several tables can
        /// follow one another.
        /// </summary>
        private static void AddMissingIndexesTable(WordDocument doc, MissingIndex mi)
        {
            Table DetailTable = OfficeWordAPIUtil.BasicTable();

            // Same 30/70 label/value split as the database properties table.
            int[] detailcells = { 30, 70 };

            Cell detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Table"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            Cell detCell2 = OfficeWordAPIUtil.CreateCell(mi.TableName, HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            Row detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Index Advantage"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            // Numeric values are turned into text by concatenation under the en-US culture the
            // report runs in.
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.IndexAdvantage + "", HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "User Seeks"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.UserSeeks + "", HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "Average User Impact"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.AverageUserImpact + "", HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S38", "Rows"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.TableRows + "", HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Equality Columns"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            // The column lists are passed straight through; a null value here reaches CreateCell
            // as null.
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.EqualityColumns, HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Inequality Columns"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.InequalityColumns, HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            detCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Included Columns"), HorizontalAlignmentType.Left, true, false, false, detailcells[0]);
            // Unlike the two column lists above, this one is concatenated with "", which turns a
            // null IncludedColumns into an empty string before it reaches CreateCell.
            detCell2 = OfficeWordAPIUtil.CreateCell(mi.IncludedColumns + "", HorizontalAlignmentType.Left, false, false, false, detailcells[1]);

            detRow = new Row();
            detRow.Add(detCell);
            detRow.Add(detCell2);
            OfficeWordAPIUtil.AddRowToTable(DetailTable, detRow);

            // Sizing is applied after all eight rows are in place.
            OfficeWordAPIUtil.TableTextSize(DetailTable);

            doc.Body.Add(DetailTable);
        }

        /// <summary>
        /// Writes the "Missing Indexes" subsection: heading and optional template text, then either
        /// a message that nothing was found or one detail table per missing index that passes the
        /// advantage and database-name filter.
        /// </summary>
        private static void AddMissingIndexes(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            // The heading comes from the S42 key here, while the table of contents entry uses S11
            // for this section.
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Missing Indexes", IL8NHelper._getstring(category, "S42", "Missing Indexes"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // A null list and an empty list are treated alike and produce the "No missing indexes"
            // message instead of any table.
            if (database.MissingIndexes == null || database.MissingIndexes.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "No missing indexes were identified."), HorizontalAlignmentType.Left, false, true);
            }
            else
            {

                // for each object, we need to do an inner table
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Items listed in the table below are possibilities for performance improvement.  A DBA should make the final decision as to whether or not to implement the suggested index."), HorizontalAlignmentType.Left, false, false);
                // A blank line separates the explanatory paragraph from the first detail table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The count is read once, before the loop; the list is only read inside it.
                int miCount = database.MissingIndexes.Count;

                // Check to see if we have indexes with high enough advantage for detail.
                bool indexes = false;

                for (int i = 0; i < miCount; i++)
                {
                    MissingIndex mi = database.MissingIndexes[i];

                    // An index qualifies only when its advantage is at least 50 and its
                    // DatabaseSchemaTable text contains this database's name; an advantage of 49.9
                    // is skipped while 50 is shown.
                    if (mi.IndexAdvantage >= 50 && mi.DatabaseSchemaTable.Contains(database.Name))
                    {
                        AddMissingIndexesTable(doc, mi);
                        indexes = true;
                    }
                }

                // Reached when the list had entries but none passed the filter, so the reader sees
                // a different message from the empty-list case above.
                if (!indexes)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S82", "No significant index implementation performance improvements were identified."), HorizontalAlignmentType.Left, false, true);
                }
            }
        }

        #endregion

        #region Locks

        /// <summary>
        /// Writes the "Table Locks" subsection: a seven-column table with one row per table in the
        /// database giving creation date, bulk-load lock, replication and change data capture flags
        /// and lock escalation, or a single "No data available" row when there are no tables.
        /// </summary>
        private static void AddLocks(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Table Locks", IL8NHelper._getstring(category, "S45", "Table Locks"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table LockTable = OfficeWordAPIUtil.BasicTable();

            // Seven column widths, 16 for the name and 14 for each of the other six, totalling
            // 100.
            int[] LockCells = { 16, 14, 14, 14, 14, 14, 14 };

            Cell LockCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S46", "Name"), HorizontalAlignmentType.Left, true, false, false, LockCells[0]);
            Cell LockCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S47", "Creation Date"), HorizontalAlignmentType.Left, true, false, false, LockCells[1]);
            // Flag columns and the escalation column are centered in both the header and the data
            // rows; the name and date columns stay left-aligned.
            Cell LockCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S48", "Lock on Bulk Load"), HorizontalAlignmentType.Center, true, false, false, LockCells[2]);
            Cell LockCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Replication Filter"), HorizontalAlignmentType.Center, true, false, false, LockCells[3]);
            Cell LockCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Replicated"), HorizontalAlignmentType.Center, true, false, false, LockCells[4]);
            Cell LockCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Tracked by CDC"), HorizontalAlignmentType.Center, true, false, false, LockCells[5]);
            Cell LockCell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "Escalation"), HorizontalAlignmentType.Center, true, false, false, LockCells[6]);

            Row LockRow = new Row();
            LockRow.Add(LockCell);
            LockRow.Add(LockCell1);
            LockRow.Add(LockCell2);
            LockRow.Add(LockCell3);
            LockRow.Add(LockCell4);
            LockRow.Add(LockCell5);
            LockRow.Add(LockCell6);
            // Added as the header row, so the table's content count is 1 before any data row is
            // added, which the blank-table check below relies on.
            OfficeWordAPIUtil.AddHeaderRowToTable(LockTable, LockRow);

            // Rows follow the order of database.Tables; nothing is sorted here.
            foreach (DatabaseTable dt in database.Tables)
            {
                LockCell = OfficeWordAPIUtil.CreateCell(dt.Name, HorizontalAlignmentType.Left, true, false, false, LockCells[0]);
                // Creation dates are formatted with the report style's DateFormat pattern rather
                // than the thread culture's default.
                LockCell1 = OfficeWordAPIUtil.CreateCell(dt.CreationDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, false, false, false, LockCells[1]);
                // Each boolean is shown as the localized S53 "Yes" or S54 "No", the same keys the
                // statistics table uses.
                LockCell2 = OfficeWordAPIUtil.CreateCell((dt.LockOnBulkLoad ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, LockCells[2]);
                LockCell3 = OfficeWordAPIUtil.CreateCell((dt.HasReplicationFilter ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, LockCells[3]);
                LockCell4 = OfficeWordAPIUtil.CreateCell((dt.IsReplicated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, LockCells[4]);
                LockCell5 = OfficeWordAPIUtil.CreateCell((dt.IsTrackedByCdc ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, LockCells[5]);
                // Lock escalation is shown as the raw text from the data, and like the name column
                // it passes true in the third CreateCell argument.
                LockCell6 = OfficeWordAPIUtil.CreateCell(dt.LockEscalation, HorizontalAlignmentType.Center, true, false, false, LockCells[6]);

                LockRow = new Row();
                LockRow.Add(LockCell);
                LockRow.Add(LockCell1);
                LockRow.Add(LockCell2);
                LockRow.Add(LockCell3);
                LockRow.Add(LockCell4);
                LockRow.Add(LockCell5);
                LockRow.Add(LockCell6);
                OfficeWordAPIUtil.AddRowToTable(LockTable, LockRow);
            }

            // if having blank table
            if (LockTable.Content.Count == 1)
            {
                // The no-data cell passes true in the fourth CreateCell argument rather than the
                // third and is given a width of 100, the whole table.
                Cell noData = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Left, false, true, false, 100);
                // Spans all seven columns so the single message cell lines up with the header
                // row's width.
                noData.GridSpan = 7;
                Row noDataRow = new Row();
                noDataRow.Content.Add(noData);
                LockTable.Content.Add(noDataRow);
            }

            OfficeWordAPIUtil.TableTextSize(LockTable);

            doc.Body.Add(LockTable);
        }

        #endregion

        #region Statistics

        /// <summary>
        /// Writes the "Statistics" subsection: a six-column table of the database's statistics
        /// sorted by index name, with an empty date for statistics never updated and the row text
        /// colored "disabled" when the row count is 0.
        /// </summary>
        private static void AddStatistics(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Statistics", IL8NHelper._getstring(category, "S13", "Statistics"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table StatTable = OfficeWordAPIUtil.BasicTable();

            // Six widths, 20 for the index name and 16 for each of the other five, totalling 100.
            int[] StatCells = { 20, 16, 16, 16, 16, 16 };

            Cell statCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Left, true, false, false, StatCells[0]);
            Cell statCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Last Updated"), HorizontalAlignmentType.Left, true, false, false, StatCells[1]);
            Cell statCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S57", "Auto Created"), HorizontalAlignmentType.Center, true, false, false, StatCells[2]);
            Cell statCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S58", "No Recompute"), HorizontalAlignmentType.Center, true, false, false, StatCells[3]);
            Cell statCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "User Created"), HorizontalAlignmentType.Center, true, false, false, StatCells[4]);
            Cell statCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Row Counter"), HorizontalAlignmentType.Left, true, false, false, StatCells[5]);

            Row StatRow = new Row();
            StatRow.Add(statCell);
            StatRow.Add(statCell1);
            StatRow.Add(statCell2);
            StatRow.Add(statCell3);
            StatRow.Add(statCell4);
            StatRow.Add(statCell5);
            // Header row first; the blank-table check below counts on it being the only row when
            // no statistic is added.
            OfficeWordAPIUtil.AddHeaderRowToTable(StatTable, StatRow);

            var stats = database.Statistics;
            // Sort is called on the list returned by database.Statistics with the comparer
            // DatabaseStatisticComparerByIndexName, so rows come out in that comparer's order
            // rather than the collected order.
            stats.Sort(new DatabaseStatisticComparerByIndexName());

            foreach (DatabaseStatistic statistic in stats)
            {
                // Under the en-US culture set by GenerateDatabaseDetailReportDocument the short
                // date ends in the four-digit year, so an unset DateTime.MinValue renders as
                // "1/1/0001" and is caught by the check below; under a culture that puts the year
                // first this test would not match.
                string dateString = statistic.StatisticDate.ToShortDateString();

                // Year 1 is treated as "never updated" and shown as an empty date instead of
                // 1/1/0001.
                if (dateString.EndsWith("0001"))
                {
                    dateString = string.Empty;
                }

                statCell = OfficeWordAPIUtil.CreateCell(statistic.IndexName, HorizontalAlignmentType.Left, true, false, false, StatCells[0]);
                // GetDateFormatted receives either the en-US short date string or an empty string
                // and produces the cell text from it.
                statCell1 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(dateString), HorizontalAlignmentType.Left, false, false, false, StatCells[1]);
                statCell2 = OfficeWordAPIUtil.CreateCell((statistic.AutoCreated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, StatCells[2]);
                statCell3 = OfficeWordAPIUtil.CreateCell((statistic.NoRecompute ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, StatCells[3]);
                statCell4 = OfficeWordAPIUtil.CreateCell((statistic.UserCreated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Center, false, false, false, StatCells[4]);
                // The row count is shown as a plain number; a value of 0 also changes the row's
                // color below.
                statCell5 = OfficeWordAPIUtil.CreateCell(statistic.RowCount + "", HorizontalAlignmentType.Left, false, false, false, StatCells[5]);

                StatRow = new Row();
                StatRow.Add(statCell);
                StatRow.Add(statCell1);
                StatRow.Add(statCell2);
                StatRow.Add(statCell3);
                StatRow.Add(statCell4);
                StatRow.Add(statCell5);

                OfficeWordAPIUtil.AddRowToTable(StatTable, StatRow);

                // Statistics over tables with no rows are colored with the style named "disabled";
                // the color is applied to the same Row object that was just passed to
                // AddRowToTable.
                if (statistic.RowCount == 0)
                {
                    OfficeWordAPIUtil.ColorRowText(StatRow, "disabled");
                }
            }

            // if having blank table
            if (StatTable.Content.Count == 1)
            {
                // No-data cell sized 100 and spanning six columns, the width of the statistics
                // header.
                Cell noData = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Left, false, true, false, 100);
                noData.GridSpan = 6;
                Row noDataRow = new Row();
                noDataRow.Content.Add(noData);
                StatTable.Content.Add(noDataRow);
            }

            OfficeWordAPIUtil.TableTextSize(StatTable);

            doc.Body.Add(StatTable);
        }

        #endregion

        #region Fragmentation

        /// <summary>
        /// Writes the "Fragmentation" subsection: a six-column table of indexes sorted with
        /// DatabaseIndexComparerByFragmentation, listing only those with fragmentation above 0
        /// percent, with styling that escalates above 10 and above 50 percent.
        /// </summary>
        private static void AddFragmentation(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            // Unlike most sections this one has a non-empty default text, describing the 10
            // percent and 50 percent thresholds that the row styling below applies.
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Fragmentation", IL8NHelper._getstring(category, "S14", "Fragmentation"), IL8NHelper._getstring(category, "S61", "Fragmentation is the storing of data in a non-contiguous manner, whether on disk or in memory. Any fragmentation greater than 10% (shown in red) should be corrected if possible. Resolving extreme fragmentation of greater than 50% (shown in red bold) may improve performance."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table FragTable = OfficeWordAPIUtil.BasicTable();

            // Same 20 plus five 16 widths as the statistics table.
            int[] fragCells = { 20, 16, 16, 16, 16, 16 };

            Cell fragCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Table Name"), HorizontalAlignmentType.Left, true, false, false, fragCells[0]);
            Cell fragCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Left, true, false, false, fragCells[1]);
            Cell fragCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S63", "Index Type"), HorizontalAlignmentType.Left, true, false, false, fragCells[2]);
            Cell fragCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S64", "Avg Fragmentation") + " (%)", HorizontalAlignmentType.Center, true, false, false, fragCells[3]);
            Cell fragCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S65", "Fragment Count"), HorizontalAlignmentType.Center, true, false, false, fragCells[4]);
            Cell fragCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S66", "Page Count"), HorizontalAlignmentType.Center, true, false, false, fragCells[5]);

            Row fragRow = new Row();
            fragRow.Add(fragCell);
            fragRow.Add(fragCell1);
            fragRow.Add(fragCell2);
            fragRow.Add(fragCell3);
            fragRow.Add(fragCell4);
            fragRow.Add(fragCell5);
            OfficeWordAPIUtil.AddHeaderRowToTable(FragTable, fragRow);
            
            var indexes = database.Indexes;
            // Sort is called on the list returned by database.Indexes, putting the rows in the
            // comparer's order; AddIndexes runs later for the same database and reads
            // database.Indexes again.
            indexes.Sort(new DatabaseIndexComparerByFragmentation());

            foreach (DatabaseIndex di in indexes)
            {
                // Indexes at exactly 0 percent, or below, are left out; if every index is left out
                // the no-data row is added instead.
                if (di.AverageFragmentationPct > 0)
                {
                    //for some go red
                    try
                    {
                        // A new Row per index, so the color applied below only affects this
                        // index's row.
                        Row row = new Row();

                        // Above 50 percent every cell passes true in the third CreateCell argument
                        // and the index name and type are left-aligned; the else branch passes
                        // false and centers them. For 63.2 this branch is taken, for 50.0 it is
                        // not.
                        if (di.AverageFragmentationPct > 50)
                        {
                            fragCell = OfficeWordAPIUtil.CreateCell(di.TableName, HorizontalAlignmentType.Left, true, false, false, fragCells[0]);
                            fragCell1 = OfficeWordAPIUtil.CreateCell(di.IndexName, HorizontalAlignmentType.Left, true, false, false, fragCells[1]);
                            fragCell2 = OfficeWordAPIUtil.CreateCell(di.IndexType, HorizontalAlignmentType.Left, true, false, false, fragCells[2]);
                            // Two decimal places under en-US, so 63.2 becomes "63.20".
                            fragCell3 = OfficeWordAPIUtil.CreateCell(di.AverageFragmentationPct.ToString("0.00"), HorizontalAlignmentType.Center, true, false, false, fragCells[3]);
                            fragCell4 = OfficeWordAPIUtil.CreateCell(di.FragmentCount + "", HorizontalAlignmentType.Center, true, false, false, fragCells[4]);
                            fragCell5 = OfficeWordAPIUtil.CreateCell(di.PageCount + "", HorizontalAlignmentType.Center, true, false, false, fragCells[5]);

                            row.Add(fragCell);
                            row.Add(fragCell1);
                            row.Add(fragCell2);
                            row.Add(fragCell3);
                            row.Add(fragCell4);
                            row.Add(fragCell5);

                            OfficeWordAPIUtil.AddRowToTable(FragTable, row);
                        }
                        else
                        {
                            fragCell = OfficeWordAPIUtil.CreateCell(di.TableName, HorizontalAlignmentType.Left, true, false, false, fragCells[0]);
                            // In this branch the index name and type columns are centered, unlike
                            // the above-50 branch where they are left-aligned.
                            fragCell1 = OfficeWordAPIUtil.CreateCell(di.IndexName, HorizontalAlignmentType.Center, false, false, false, fragCells[1]);
                            fragCell2 = OfficeWordAPIUtil.CreateCell(di.IndexType, HorizontalAlignmentType.Center, false, false, false, fragCells[2]);
                            fragCell3 = OfficeWordAPIUtil.CreateCell(di.AverageFragmentationPct.ToString("0.00"), HorizontalAlignmentType.Center, false, false, false, fragCells[3]);
                            fragCell4 = OfficeWordAPIUtil.CreateCell(di.FragmentCount + "", HorizontalAlignmentType.Center, false, false, false, fragCells[4]);
                            fragCell5 = OfficeWordAPIUtil.CreateCell(di.PageCount + "", HorizontalAlignmentType.Center, false, false, false, fragCells[5]);

                            row.Add(fragCell);
                            row.Add(fragCell1);
                            row.Add(fragCell2);
                            row.Add(fragCell3);
                            row.Add(fragCell4);
                            row.Add(fragCell5);

                            OfficeWordAPIUtil.AddRowToTable(FragTable, row);
                        }

                        // Checked after the row is built and added, independently of the branch
                        // above: 12.5 gives a red row with plain cells, 63.2 gives a red row from
                        // the above-50 branch, and 8.0 gives an uncolored row.
                        if (di.AverageFragmentationPct > 10)
                        {
                            OfficeWordAPIUtil.ColorRowText(row, "red");
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while building one index's row is written to the console and
                        // that index is left out; the loop continues with the rest.
                        Console.WriteLine(e.ToString());
                    }
                }
            }

            // if having blank table
            if (FragTable.Content.Count == 1)
            {
                // Spans the six fragmentation columns with a single no-data cell.
                Cell noData = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Left, false, true, false, 100);
                noData.GridSpan = 6;
                Row noDataRow = new Row();
                noDataRow.Content.Add(noData);
                FragTable.Content.Add(noDataRow);
            }

            OfficeWordAPIUtil.TableTextSize(FragTable);

            doc.Body.Add(FragTable);
        }

        #endregion

        #region Indexes

        /// <summary>
        /// Writes the "Indexes" subsection: a six-column table of every index in the database with
        /// reads, writes, type and fill factor, in the order database.Indexes holds them at this
        /// point, with no fragmentation filter.
        /// </summary>
        private static void AddIndexes(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Indexes", IL8NHelper._getstring(category, "S15", "Indexes"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            Table IndexTable = OfficeWordAPIUtil.BasicTable();

            // Widths of 20, 16, 15, 15, 19 and 15, totalling 100.
            int[] indexcells = { 20, 16, 15, 15, 19, 15 };

            Cell indexCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Table Name"), HorizontalAlignmentType.Left, true, false, false, indexcells[0]);
            Cell indexCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Center, true, false, false, indexcells[1]);
            Cell indexCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S67", "Reads"), HorizontalAlignmentType.Center, true, false, false, indexcells[2]);
            Cell indexCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S68", "Writes"), HorizontalAlignmentType.Center, true, false, false, indexcells[3]);
            Cell indexCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S69", "Type"), HorizontalAlignmentType.Center, true, false, false, indexcells[4]);
            Cell indexCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S70", "Fill Factor"), HorizontalAlignmentType.Center, true, false, false, indexcells[5]);

            Row indexRow = new Row();
            indexRow.Add(indexCell);
            indexRow.Add(indexCell1);
            indexRow.Add(indexCell2);
            indexRow.Add(indexCell3);
            indexRow.Add(indexCell4);
            indexRow.Add(indexCell5);
            OfficeWordAPIUtil.AddHeaderRowToTable(IndexTable, indexRow);
            
            // Unlike AddFragmentation, indexes with 0 percent fragmentation are included here.
            foreach (DatabaseIndex di in database.Indexes)
            {
                try
                {
                    indexCell = OfficeWordAPIUtil.CreateCell(di.TableName, HorizontalAlignmentType.Left, true, false, false, indexcells[0]);
                    indexCell1 = OfficeWordAPIUtil.CreateCell(di.IndexName, HorizontalAlignmentType.Left, false, false, false, indexcells[1]);
                    // Counts are turned into text by concatenation under the en-US culture; the
                    // header centers these columns and the data cells match.
                    indexCell2 = OfficeWordAPIUtil.CreateCell(di.Reads + "", HorizontalAlignmentType.Center, false, false, false, indexcells[2]);
                    indexCell3 = OfficeWordAPIUtil.CreateCell(di.Writes + "", HorizontalAlignmentType.Center, false, false, false, indexcells[3]);
                    indexCell4 = OfficeWordAPIUtil.CreateCell(di.IndexType + "", HorizontalAlignmentType.Left, false, false, false, indexcells[4]);
                    indexCell5 = OfficeWordAPIUtil.CreateCell(di.FillFactor + "", HorizontalAlignmentType.Center, false, false, false, indexcells[5]);

                    indexRow = new Row();
                    indexRow.Add(indexCell);
                    indexRow.Add(indexCell1);
                    indexRow.Add(indexCell2);
                    indexRow.Add(indexCell3);
                    indexRow.Add(indexCell4);
                    indexRow.Add(indexCell5);

                    OfficeWordAPIUtil.AddRowToTable(IndexTable, indexRow);
                }
                catch (Exception e)
                {
                    // A failing row is written to the console and skipped, so the table may list
                    // fewer indexes than the database has.
                    Console.WriteLine(e.ToString());
                }
            }

            // if having blank table
            if (IndexTable.Content.Count == 1)
            {
                Cell noData = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Left, false, true, false, 100);
                // Spans all six index columns.
                noData.GridSpan = 6;
                Row noDataRow = new Row();
                noDataRow.Content.Add(noData);
                IndexTable.Content.Add(noDataRow);
            }

            OfficeWordAPIUtil.TableTextSize(IndexTable);

            doc.Body.Add(IndexTable);
        }

        #endregion

        #region Stored Procedures

        /// <summary>
        /// Writes the "Stored Procedures" subsection: a seven-column table with one row per stored
        /// procedure, classifying its type from the type description and showing creation,
        /// modification, cache and last execution times with the execution count.
        /// </summary>
        private static void AddStoredProcedures(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Stored Procedures", IL8NHelper._getstring(category, "S71", "Stored Procedures"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table StoredProcTable = OfficeWordAPIUtil.BasicTable();

            // Widths of 20 and 20 for name and type and 10 for each of the five remaining columns.
            int[] StoredProcCell = { 20, 20, 10, 10, 10, 10, 10 };

            // Header cells pass an extra "Center" argument to CreateCell that the data cells below
            // do not.
            Cell StoredProcCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S72", "Name"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[0], "Center");
            Cell StoredProcCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S78", "Type"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[1], "Center");
            Cell StoredProcCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S73", "Creation Date"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[2], "Center");
            Cell StoredProcCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S74", "Modified Date"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[3], "Center");
            Cell StoredProcCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S75", "Cached Time"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[4], "Center");
            Cell StoredProcCell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S76", "Last Execution Time"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[5], "Center");
            Cell StoredProcCell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S77", "Execution Count"), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[6], "Center");

            Row StoredProcRow = new Row();
            StoredProcRow.Add(StoredProcCell1);
            StoredProcRow.Add(StoredProcCell2);
            StoredProcRow.Add(StoredProcCell3);
            StoredProcRow.Add(StoredProcCell4);
            StoredProcRow.Add(StoredProcCell5);
            StoredProcRow.Add(StoredProcCell6);
            StoredProcRow.Add(StoredProcCell7);

            // Added as the header row so the content count is 1 when no procedure row follows.
            OfficeWordAPIUtil.AddHeaderRowToTable(StoredProcTable, StoredProcRow);

            // A null database or a null procedure list skips the loop, so the table receives the
            // no-data row below rather than failing.
            if (database != null && database.StoredProcedures != null)
                foreach (StoredProcedure sp in database.StoredProcedures)
                {
                    try
                    {
                        // Starts as the localized "SQL stored procedure" label and is replaced
                        // only if the upper-cased type description mentions ASSEMBLY or EXTENDED.
                        string typeString = IL8NHelper._getstring(category, "S79", "SQL stored procedure");

                        // ASSEMBLY is tested first, so a description containing both words is
                        // labelled as an assembly procedure; the test is case-insensitive because
                        // the description is upper-cased before the search.
                        if (sp.TypeDescription.ToUpper().Contains("ASSEMBLY"))
                        {
                            typeString = IL8NHelper._getstring(category, "S80", "Assembly (CLR) stored procedure");
                        }
                        else if (sp.TypeDescription.ToUpper().Contains("EXTENDED"))
                        {
                            typeString = IL8NHelper._getstring(category, "S81", "Extended stored procedure");
                        }

                        // Every data cell in this table passes true in the third CreateCell
                        // argument, unlike the other tables where only the first column does.
                        StoredProcCell1 = OfficeWordAPIUtil.CreateCell(sp.Name, HorizontalAlignmentType.Left, true, false, false, StoredProcCell[0]);
                        StoredProcCell2 = OfficeWordAPIUtil.CreateCell(typeString, HorizontalAlignmentType.Left, true, false, false, StoredProcCell[1]);
                        // Creation and modification dates use the style's DateFormat pattern,
                        // while the cached and last execution times go through
                        // GetDateFormattedWithTime after DateTime.ToString under the en-US
                        // culture.
                        StoredProcCell3 = OfficeWordAPIUtil.CreateCell(sp.CreationDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[2]);
                        StoredProcCell4 = OfficeWordAPIUtil.CreateCell(sp.ModifiedDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[3]);
                        StoredProcCell5 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(sp.CachedTime.ToString()), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[4]);
                        StoredProcCell6 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(sp.LastExecutionTime.ToString()), HorizontalAlignmentType.Left, true, false, false, StoredProcCell[5]);
                        StoredProcCell7 = OfficeWordAPIUtil.CreateCell(sp.ExecutionCount + "", HorizontalAlignmentType.Left, true, false, false, StoredProcCell[6]);

                        StoredProcRow = new Row();
                        StoredProcRow.Add(StoredProcCell1);
                        StoredProcRow.Add(StoredProcCell2);
                        StoredProcRow.Add(StoredProcCell3);
                        StoredProcRow.Add(StoredProcCell4);
                        StoredProcRow.Add(StoredProcCell5);
                        StoredProcRow.Add(StoredProcCell6);
                        StoredProcRow.Add(StoredProcCell7);

                        OfficeWordAPIUtil.AddRowToTable(StoredProcTable, StoredProcRow);
                    }
                    catch (Exception e)
                    {
                        // A failure on one procedure, such as a null type description throwing in
                        // ToUpper, is written to the console and only that procedure's row is
                        // skipped.
                        Console.WriteLine(e.ToString());
                    }
                }

            // if no data available, put blank table
            if (StoredProcTable.Content.Count == 1)
            {
                Cell noData = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Left, false, true, false, 100);
                // Spans all seven stored procedure columns.
                noData.GridSpan = 7;
                Row noDataRow = new Row();
                noDataRow.Content.Add(noData);
                StoredProcTable.Content.Add(noDataRow);
            }

            OfficeWordAPIUtil.TableTextSize(StoredProcTable);

            doc.Body.Add(StoredProcTable);
        }

        #endregion

        /// <summary>
        /// Writes one database's part of the body: its top-level bookmark and heading, then each
        /// subsection the template includes, each preceded by its fixed-digit bookmark and numbered
        /// with a subcount that advances only for included subsections. doc is passed by ref
        /// because AddChunkablePageBreak may swap in a new document after a subsection, and later
        /// subsections and the caller must keep writing to that one.
        /// </summary>
        private static void AddDatabase(ref WordDocument doc, Database database, int count, PageChunkManager pcm, IReportStyle reportStyle, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            // Bookmark name "Databases" + count, the same string TableOfContents links to;
            // registering it with pcm and the shared dictionary lets the link resolve across chunk
            // files.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);

            string sectionTitle = "";
            string sectionText = "";

            // Default text is empty, so only a custom template adds text under the database
            // heading.
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Database", IL8NHelper._getstring(category, "S9", "Database"), "");

            // Heading text such as "2 - [Sales] Database"; it matches the table of contents label
            // built from the same count and name.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - [" + database.Name + "] " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Restarts at 1 for each database and is passed to each section builder for its
            // "count.subcount" heading.
            int subcount = 1;

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database Properties"))
            {
                // Each bookmark is added just before its section's heading, and its suffix digit
                // (1 here) must equal the one TableOfContents uses for the same section.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "1", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddDatabaseProperties(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                // Two empty paragraphs after the table, then a point where the chunk manager may
                // break the page.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Missing Indexes"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "2", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // Unlike the other table sections, no empty paragraphs are added after missing
                // indexes before the chunkable page break.
                AddMissingIndexes(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Table Locks"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "3", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // The report style is passed explicitly here because AddLocks formats creation
                // dates with its DateFormat.
                AddLocks(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Statistics"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "4", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // Also passes the style, which AddStatistics uses to format dates.
                AddStatistics(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Fragmentation"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "5", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // Runs before AddIndexes, so the list has already been sorted by
                // AddFragmentation's call to Sort when AddIndexes reads it.
                AddFragmentation(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Indexes"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "6", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // Indexes uses digit 6 and follows fragmentation within the same database.
                AddIndexes(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // chunkify pages (only if the table can't be chunked)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Stored Procedures"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + "7", doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // Last subsection; no page break is added here because AddDatabases adds one after
                // AddDatabase returns.
                AddStoredProcedures(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
            }
        }

        /// <summary>
        /// Writes a body section for every user database when the template includes the "Database"
        /// section, numbering them from the count it receives, which is 2 when the About section
        /// was written and 1 otherwise. doc is passed by ref so chunk swaps made inside reach
        /// GenerateDatabaseDetailReportDocument's save step.
        /// </summary>
        private static void AddDatabases(ref WordDocument doc, SqlServer data, PageChunkManager pcm, IReportStyle reportStyle, DatabaseDetailReportVariables databaseDetailReportVariables, int count)
        {
            foreach (Database database in data.GetUserDatabases())
            {
                // Checked once per database; when the template excludes "Database", no database
                // content is written at all and count stays where it was.
                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database"))
                {
                    AddDatabase(ref doc, database, count, pcm, reportStyle, databaseDetailReportVariables);
                    // Each database ends at a chunkable page break, so the next database starts on
                    // a new page and may start a new chunk.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                    // Only advanced for a database that was written, keeping the body numbering
                    // contiguous.
                    count++;
                }
            }
        }
    }
}
