/*
 * Builds a landscape Word report on every user database of one scanned SQL Server, using the
 * Independentsoft Word API and project helpers. GenerateDatabaseDetailReportDocument sets up the
 * page, headers, cover and contents and writes an optional About section. It then calls
 * AddDatabases, which has AddDatabase run one builder per enabled section. One
 * DatabaseDetailReportVariables instance carries the style, optional template and bookmark
 * dictionary through every call. TableOfContents and AddDatabase compute bookmark ids and section
 * numbers separately, so the two must stay in step. The document passes by ref because chunkable
 * page breaks can replace it, and the chunk manager saves and relinks bookmarks last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Every method here is static. Per-run state lives in a DatabaseDetailReportVariables instance
    /// that GenerateDatabaseDetailReportDocument creates for each call and passes down explicitly.
    /// </summary>
    public class DatabaseDetailReport2
    {
        // Helper class to hold variables that will need to be passed from function to function
        public class DatabaseDetailReportVariables
        {
            /// <summary>
            /// Holds the same reference as the reportStyle parameter, which several methods also
            /// use directly. Settings written through either name reach the same object.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Filled by each OfficeWordAPIUtil.AddBookmark call and finally handed to
            /// PageChunkManager.OverWriteFirstDocxWithCorrectOtherFileBookmarks.
            /// GenerateDatabaseDetailReportDocument assigns a new empty dictionary before any
            /// bookmark is added.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>(); //key = bookmarkid,value = target this bookmarkid should point to
            /// <summary>
            /// Null when the caller supplies no template. It is passed unchanged to every
            /// CustomReportHelperNA call, which decides section inclusion and the section titles
            /// and texts.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Hex colour default, replaced at the start of each run by the value from the report
            /// style's GetAlternateRowColor.
            /// </summary>
            public string alternateRowColor = "FFFFDC";
        }

        /// <summary>
        /// Serves both as the IL8NHelper category for every localized string in this generator and
        /// as the fallback text of key S1, the report and header title.
        /// </summary>
        public const string category = "Database Detail Report";
        /// <summary>
        /// The WordprocessingML main namespace URI, held as an XNamespace so System.Xml.Linq
        /// elements can be created in that namespace.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Entry point that builds the whole report for one SqlServer into chunks managed by pcm.
        /// The steps run in a fixed order: page setup, headers and footers, cover, page break,
        /// contents, optional About section, databases, proofing settings, trailing cleanup, final
        /// chunk save, then bookmark rewrite. Any exception is printed to the console and not
        /// rethrown, so a failed run still returns normally, and the thread culture is restored in
        /// both cases.
        /// </summary>
        public static void GenerateDatabaseDetailReportDocument(ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm,
                                                                   SqlServer data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // Create variables class to keep track of variables that will need to be passed from function to function
            DatabaseDetailReportVariables databaseDetailReportVariables = new DatabaseDetailReportVariables();
            // Stored before any section is built, because TableOfContents and every section
            // builder read the template from this object rather than from the parameter.
            databaseDetailReportVariables.customReportTemplate = passedCustomReportTemplate;
            databaseDetailReportVariables.bookmarkidAndTargetDict = new Dictionary<string, string>(); //key = bookmarkid,value = target this bookmarkid should point to
            // Captured so the en-US culture forced below can be put back once generation ends,
            // whether the run succeeded or an exception was caught.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;



            // Must be assigned before the next line, which reads the alternate row colour through
            // this field.
            databaseDetailReportVariables._reportStyle = reportStyle;
            databaseDetailReportVariables.alternateRowColor = databaseDetailReportVariables._reportStyle.GetAlternateRowColor();
            try
            {
                // Forces en-US for all culture-sensitive formatting that follows.
                // DateTime.ToString with a pattern, ToShortDateString (whose 1/1/0001 result
                // AddStatistics tests for) and the "0.00" fragmentation percentages all format
                // with the current thread culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // Landscape is set on the shared style before header, footer and cover creation,
                // which all receive this same style object.
                databaseDetailReportVariables._reportStyle.IsLandscape = true;

                // adjust the left margin on the header/footer to make it look centered
                databaseDetailReportVariables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil oUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);



                // new Independentsoft implementation

                WordDocument doc = new WordDocument();

                // The shared margins and the style's landscape page size go into one section,
                // which is installed as the body's section before any content is added.
                var margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = databaseDetailReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section; // sets doc settings to landscape

                // Style definitions are replaced before content is written. Later paragraphs refer
                // to styles by name, such as "Heading 1" and "Heading 2".
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Suffix for the cover title in the form " - domain/machine"; a host in domain
                // CORP named SQL01 gives " - CORP/SQL01". A null HostComputer or Domain throws
                // here, and the run ends in the catch block.
                string reportSite = " - " + data.HostComputer.Domain.Name + "/" + data.MachineName;

                // Localized defaults for the four title strings. The next block recomputes each
                // one through the custom template, using the same localized strings as fallbacks.
                string headerTitle = IL8NHelper._getstring(category, "S1", category);
                string headerAssessmentText = IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT");
                string coverPageTitle = IL8NHelper._getstring(category, "S1", category);
                string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "SQL Server Assessment");

                //Change the headers/footers/coverpage title/etc. based on any defined custom settings.
                headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", category));
                headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", category));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(databaseDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "SQL Server Assessment"));



                // Headers and footers receive the possibly customized header title and assessment
                // text. The call goes through the reportStyle parameter, the same object as
                // _reportStyle.
                reportStyle.SetHeadersAndFootersReportModernization(doc, headerTitle, headerAssessmentText, reportStyle, theme);

                // Previously this was hardcoded and named the Detail file differently, so I need to specifically reset it.
                databaseDetailReportVariables._reportStyle.ReportName = new List<string> { coverPageAssessmentText, coverPageTitle + reportSite };
                

                //cover sheet
                databaseDetailReportVariables._reportStyle.AddCoverTable(doc);

                // Plain page break between the cover and the contents. The contents are written
                // into this same document object, before any chunkable break occurs.
                OfficeWordAPIUtil.AddPageBreak(doc);




                // Add Table of Contents
                TableOfContents(doc, data, databaseDetailReportVariables);






                //Start at 1.
                int count = 1;

                //About This Report
                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    // Both strings are filled by GetSectionTitleAndText through ref, with either
                    // the template's values or the localized defaults S7 and S18 passed after the
                    // section key.
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"),
                                            IL8NHelper._getstring(category, "S18", "This report details the settings and health of individual databases that reside on the scanned SQL Server. It lists the database properties, potentially missing indexes, locks, statistics, fragmentation, and existing indexes."));
                    // The bookmark id comes from localized key S6, the same key TableOfContents
                    // uses for its About link. AddBookmark also receives the shared dictionary and
                    // pcm.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                    // The heading number comes from count, which is 1 here, giving "1 - About this
                    // Report". count then moves to 2, so the first database becomes section 2,
                    // matching countsection in TableOfContents.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");
                    count++;
                    OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);
                    // The chunkable break takes doc by ref, so doc may refer to a different
                    // document afterwards. All later writes go through this same variable.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }

                // count is 2 when the About section was written and 1 otherwise, and AddDatabases
                // numbers the databases from it. doc is passed by ref so this method ends up
                // holding whatever document the database sections finish on.
                AddDatabases(ref doc, data, pcm, reportStyle, databaseDetailReportVariables, count);




                //Remove grammar errors because they are ugly to look at.
                doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                // These settings apply only to the document doc refers to after AddDatabases,
                // because chunkable breaks may have replaced doc along the way.
                doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                // Marks both the grammar and the spelling check state as clean in the document's
                // proof state.
                doc.Settings.ProofState = new ProofState() { GrammaticalCheckingState = ProofStateType.Clean, SpellCheckingState = ProofStateType.Clean };

                // AddDatabases follows every database block with a chunkable page break, so the
                // end of the final document is tidied before it is saved.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // The final chunk is saved first. Only then is the dictionary, now holding every
                // bookmark added in this run, passed on to rewrite the first document's links to
                // bookmarks in other files.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(databaseDetailReportVariables.bookmarkidAndTargetDict);

            }
            catch (Exception e)
            {
                // Errors are only written to the console and nothing is rethrown, so a caller
                // cannot tell a failed run from a successful one by how the method returns.
                Console.WriteLine(e.ToString());
            }
            // Sits outside the try block, so it runs after success and after a caught exception
            // alike.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the contents page. Section numbers and bookmark ids here are computed
        /// independently of AddDatabases and AddDatabase, so any change to section order, inclusion
        /// checks or the id suffixes 1 to 7 must be mirrored there.
        /// OfficeWordAPIUtil.ReportModernizationEnabled selects between two layouts. Taking doc by
        /// value suffices because nothing here performs a chunkable break.
        /// </summary>
        public static void TableOfContents(WordDocument doc, SqlServer data, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1"); // "Table of Contents"
            // One blank paragraph separates the contents heading from the first entry.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Top-level number shared by the About entry and each database entry. It starts at 1,
            // like count in GenerateDatabaseDetailReportDocument.
            int countsection = 1;




            // In the modern layout each database entry is a single call that carries its
            // subsection links as a list. The legacy branch below writes one hyperlink per entry
            // instead.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Uses the same section key and inclusion check as the About block in
                // GenerateDatabaseDetailReportDocument, so the entry exists exactly when its
                // bookmark does.
                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "About this Report",
                                                    IL8NHelper._getstring(category, "S7", "About this Report"));
                    // The number is passed as a separate argument here, whereas the legacy call
                    // receives a preformatted "n - " prefix.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S6", "AboutThisReport"), sectionTitle, countsection,
                                              doc);
                    countsection++;
                }
                

                // Uses the same GetUserDatabases enumeration as AddDatabases. Entries and
                // bookmarks only line up if both calls return the databases in the same order.
                foreach (Database database in data.GetUserDatabases())
                {
                    // Per-database subsection counter used only for display numbers. It advances
                    // only for included sections, so the labels stay consecutive.
                    int count = 1;
                    // Collects (bookmark id, label) pairs for this database. They are written only
                    // if the Database section itself is included below.
                    List<KeyValuePair<string, string>> subSectionList = new List<KeyValuePair<string, string>>();
                    //Database section
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database Properties"))
                    {
                        // Titles come from the template when it customizes the section key,
                        // otherwise from the localized default. The same pattern repeats for each
                        // subsection.
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database Properties",
                                                        IL8NHelper._getstring(category, "S10", "Database Properties"));
                        // Worked example: with countsection 2 the key is "Databases" + 2 + 1,
                        // which is string concatenation giving "Databases21", and the label is
                        // "2.1 - Database Properties". The id suffix is fixed per section type (1
                        // for Properties through 7 for Stored Procedures), while the label number
                        // is sequential.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 1, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Missing Indexes"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Missing Indexes",
                                                        IL8NHelper._getstring(category, "S11", "Missing Indexes"));
                        // Suffix 2 stays fixed even if Database Properties was excluded. In that
                        // case the label reads "2.1 - Missing Indexes" but the id is still
                        // "Databases22", which matches AddDatabase because it uses the same fixed
                        // suffixes.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 2, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Table Locks"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Table Locks",
                                                        IL8NHelper._getstring(category, "S45", "Table Locks"));
                        // Suffix 3 for Table Locks. The label uses the running count, so its
                        // visible number depends on how many earlier sections are enabled.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 3, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Statistics"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Statistics",
                                                        IL8NHelper._getstring(category, "S13", "Statistics"));
                        // Suffix 4, mirroring the Statistics bookmark in AddDatabase.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 4, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Fragmentation"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Fragmentation",
                                                        IL8NHelper._getstring(category, "S14", "Fragmentation"));
                        // Suffix 5, mirroring the Fragmentation bookmark in AddDatabase.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 5, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Indexes"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Indexes",
                                                        IL8NHelper._getstring(category, "S15", "Indexes"));
                        // Suffix 6, mirroring the Indexes bookmark in AddDatabase.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 6, countsection + "." + count + " - " + sectionTitle));
                        count++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Stored Procedures"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Stored Procedures",
                                                        IL8NHelper._getstring(category, "S71", "Stored Procedures"));
                        // Suffix 7. As the last subsection, it does not advance count.
                        subSectionList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 7, countsection + "." + count + " - " + sectionTitle));
                    }

                    // The database entry is written after its subsections are collected, because
                    // the list is handed to the same call. countsection advances only when this
                    // section is included, just as count does in AddDatabases.
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database",
                                                        IL8NHelper._getstring(category, "S9", "Database"));
                        // The parent bookmark id has no suffix, for example "Databases2" for
                        // section 2. The label shows the database name in brackets, for example
                        // "[Sales] Database".
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S8", "Databases") + countsection, "[" + database.Name + "] " + sectionTitle, countsection,
                                              doc, subSectionList);
                        countsection++;
                    }
                }
            }
            else
            {
                // Legacy layout: a flat list of hyperlinks, each given its number prefix as text.
                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "About this Report",
                                                    IL8NHelper._getstring(category, "S7", "About this Report"));
                    // The prefix looks like "1 - ", after which countsection advances to the first
                    // database number.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), sectionTitle, countsection + " - ", doc);
                    countsection++;
                }
                foreach (Database database in data.GetUserDatabases())
                {
                    // Sequential subsection number for this database's labels in the legacy
                    // layout.
                    int subSectionCount = 1;
                    //Database section
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database"))
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database",
                                                        IL8NHelper._getstring(category, "S9", "Database"));
                        // Unlike in the modern branch, the subsection links below are written
                        // whether or not this database entry is included.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection, "[" + database.Name + "] " + sectionTitle, countsection + " - ", doc);
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database Properties"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Database Properties",
                                                        IL8NHelper._getstring(category, "S10", "Database Properties"));
                        // Example: with countsection 3, the first enabled subsection gets id
                        // "Databases31" and prefix "3.1 - ". The trailing argument 1 is passed on
                        // every subsection link but not on the database link.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 1, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Missing Indexes"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Missing Indexes",
                                                        IL8NHelper._getstring(category, "S11", "Missing Indexes"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 2, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Table Locks"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Table Locks",
                                                        IL8NHelper._getstring(category, "S45", "Table Locks"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 3, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Statistics"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Statistics",
                                                        IL8NHelper._getstring(category, "S13", "Statistics"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 4, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Fragmentation"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Fragmentation",
                                                        IL8NHelper._getstring(category, "S14", "Fragmentation"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 5, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Indexes"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Indexes",
                                                        IL8NHelper._getstring(category, "S15", "Indexes"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 6, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                        subSectionCount++;
                    }
                    if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Stored Procedures"))
                    {
                        string subSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(databaseDetailReportVariables.customReportTemplate, "Stored Procedures",
                                                        IL8NHelper._getstring(category, "S71", "Stored Procedures"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Databases") + countsection + 7, subSectionTitle, countsection + "." + subSectionCount + " - ", doc, 1);
                    }
                    // In this layout countsection advances for every database, even when the
                    // Database section is excluded.
                    countsection++;
                }
            }

            // Page break that closes the contents page before the body sections start.
            OfficeWordAPIUtil.AddPageBreakNew(doc);

         
       
        }

        /// <summary>
        /// Writes a "count.subcount" Heading 2 followed by a two-column name/value table of
        /// database settings. Each property becomes its own row, with a running index passed to
        /// AddRowToTableReportModernization. Text size is applied once after all rows are in place,
        /// and then the table is appended to the body.
        /// </summary>
        private static void AddDatabaseProperties(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            // No localized default body text is given, so a paragraph appears under the heading
            // only when the template supplies text.
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Database Properties", IL8NHelper._getstring(category, "S10", "Database Properties"),
                                            "");
            
            // Example: count 3 and subcount 1 give "3.1 - Database Properties".
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Widths in percent for the label and value columns, summing to 100.
            int[] tableSizes = new int[2] { 30, 70 };
            // Zero-based position of the next data row. It is passed as the index argument and
            // advanced after each row.
            int tableRowCount = 0;

            // Label cells pass true for the third CreateCell flag and value cells pass false, the
            // same split used for header versus data cells in the other tables here.
            Cell propName1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Database Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Database Name"
            Cell propVal1 = OfficeWordAPIUtil.CreateCell(database.Name, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowDatabaseName = new Row(); // Name
            rowDatabaseName.Add(propName1);
            rowDatabaseName.Add(propVal1);
            // Row index 0 goes to the first property, since this table has no separate header row.
            ReportModernUtil.AddRowToTableReportModernization(table, rowDatabaseName, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Recovery Model"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Recovery Model"
            Cell propVal2 = OfficeWordAPIUtil.CreateCell(database.RecoveryModel, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowRecovery = new Row(); // Recovery Model
            rowRecovery.Add(propName2);
            rowRecovery.Add(propVal2);
            ReportModernUtil.AddRowToTableReportModernization(table, rowRecovery, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Log Reuse Wait Description"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Log Reuse Wait Description"
            Cell propVal3 = OfficeWordAPIUtil.CreateCell(database.LogReuseWaitDescription, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowLogReuse = new Row(); // Log Reuse Wait Description
            rowLogReuse.Add(propName3);
            rowLogReuse.Add(propVal3);
            ReportModernUtil.AddRowToTableReportModernization(table, rowLogReuse, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            // The unit is appended outside the localized string, so a translation of S23 never
            // needs to contain it. S24 below follows the same pattern with "(%)".
            Cell propName4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Log Size") + " (KB)", HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Log Size (KB)"
            Cell propVal4 = OfficeWordAPIUtil.CreateCell((database.LogSizeKb.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowLogSize = new Row(); // Log Size (KB)
            rowLogSize.Add(propName4);
            rowLogSize.Add(propVal4);
            ReportModernUtil.AddRowToTableReportModernization(table, rowLogSize, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Log Used") + " (%)", HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Log Used (%)"
            Cell propVal5 = OfficeWordAPIUtil.CreateCell((database.LogUsedPct.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowLogUsed = new Row(); // Log Used (%)
            rowLogUsed.Add(propName5);
            rowLogUsed.Add(propVal5);
            ReportModernUtil.AddRowToTableReportModernization(table, rowLogUsed, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "Compatibility Level"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Compatibility Level"
            Cell propVal6 = OfficeWordAPIUtil.CreateCell((database.CompatibilityLevel.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowCompatibility = new Row(); // Compatibility Level
            rowCompatibility.Add(propName6);
            rowCompatibility.Add(propVal6);
            ReportModernUtil.AddRowToTableReportModernization(table, rowCompatibility, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S26", "Page Verify Option"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Page Verify Option"
            Cell propVal7 = OfficeWordAPIUtil.CreateCell(database.PageVerifyOption, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowPageVerify = new Row(); // Page Verify Option
            rowPageVerify.Add(propName7);
            rowPageVerify.Add(propVal7);
            ReportModernUtil.AddRowToTableReportModernization(table, rowPageVerify, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Auto Create Stats"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Auto Create Stats"
            Cell propVal8 = OfficeWordAPIUtil.CreateCell((database.IsAutoCreateStatsOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowAutoCreate = new Row(); // Auto Create Stats
            rowAutoCreate.Add(propName8);
            rowAutoCreate.Add(propVal8);
            ReportModernUtil.AddRowToTableReportModernization(table, rowAutoCreate, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "Auto Update Stats"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Auto Update Stats"
            Cell propVal9 = OfficeWordAPIUtil.CreateCell((database.IsAutoUpdateStatsOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowAutoUpdate = new Row(); // Auto Update Stats
            rowAutoUpdate.Add(propName9);
            rowAutoUpdate.Add(propVal9);
            ReportModernUtil.AddRowToTableReportModernization(table, rowAutoUpdate, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "Auto Update Stats Asynchronously"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Auto Update Stats Asynchronously"
            Cell propVal10 = OfficeWordAPIUtil.CreateCell((database.IsAutoUpdateStatsAsyncOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowAutoAsync = new Row(); // Auto Update Stats Asynchronously
            rowAutoAsync.Add(propName10);
            rowAutoAsync.Add(propVal10);
            ReportModernUtil.AddRowToTableReportModernization(table, rowAutoAsync, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S30", "Snapshot Isolation Snapshot"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Snapshot Isolation Snapshot"
            Cell propVal11 = OfficeWordAPIUtil.CreateCell(database.SnapshotIsolationStateDesc, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowSnapshot = new Row(); // Snapshot Isolation Snapshot
            rowSnapshot.Add(propName11);
            rowSnapshot.Add(propVal11);
            ReportModernUtil.AddRowToTableReportModernization(table, rowSnapshot, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName12 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S31", "Read Committed Snapshot"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Read Committed Snapshot"
            Cell propVal12 = OfficeWordAPIUtil.CreateCell((database.IsReadCommittedSnapshotOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowReadCommitted = new Row(); // Read Committed Snapshot
            rowReadCommitted.Add(propName12);
            rowReadCommitted.Add(propVal12);
            ReportModernUtil.AddRowToTableReportModernization(table, rowReadCommitted, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName13 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Auto Close"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Auto Close"
            Cell propVal13 = OfficeWordAPIUtil.CreateCell((database.IsAutoCloseOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowAutoClose = new Row(); // Auto Close
            rowAutoClose.Add(propName13);
            rowAutoClose.Add(propVal13);
            ReportModernUtil.AddRowToTableReportModernization(table, rowAutoClose, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName14 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Auto Shrink"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Auto Shrink"
            Cell propVal14 = OfficeWordAPIUtil.CreateCell((database.IsAutoShrinkOn.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row rowAutoShrink = new Row(); // Auto Shrink
            rowAutoShrink.Add(propName14);
            rowAutoShrink.Add(propVal14);
            ReportModernUtil.AddRowToTableReportModernization(table, rowAutoShrink, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            // Text size is applied after all rows exist so that it reaches every cell. The table
            // is appended to the body only once it is complete.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }


        /// <summary>
        /// Writes one two-column, eight-row table for a single missing-index suggestion, using the
        /// same 30/70 layout and row-index scheme as AddDatabaseProperties. AddMissingIndexes calls
        /// it once for each suggestion that passes its filter, so a database can get several
        /// consecutive tables.
        /// </summary>
        private static void AddMissingIndexesTable(WordDocument doc, MissingIndex mi)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] tableSizes = new int[2] { 30, 70 };
            int tableRowCount = 0;
            Cell propName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Table"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Table"
            Cell propVal = OfficeWordAPIUtil.CreateCell(mi.TableName, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row1 = new Row(); // Table Name
            row1.Add(propName);
            row1.Add(propVal);
            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++;

            Cell propName1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Index Advantage"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Index Advantage"
            // Numeric values pass through ToString under the en-US culture set by
            // GenerateDatabaseDetailReportDocument.
            Cell propVal1 = OfficeWordAPIUtil.CreateCell(mi.IndexAdvantage.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row2 = new Row();
            row2.Add(propName1);
            row2.Add(propVal1);
            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Index Advantage

            Cell propName2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "User Seeks"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "User Seeks"
            Cell propVal2 = OfficeWordAPIUtil.CreateCell(mi.UserSeeks.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row3 = new Row();
            row3.Add(propName2);
            row3.Add(propVal2);
            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // User Seeks

            Cell propName3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "Average User Impact"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Average User Impact"
            Cell propVal3 = OfficeWordAPIUtil.CreateCell(mi.AverageUserImpact.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row4 = new Row();
            row4.Add(propName3);
            row4.Add(propVal3);
            ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Average User Impact

            Cell propName4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S38", "Rows"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Rows"
            Cell propVal4 = OfficeWordAPIUtil.CreateCell(mi.TableRows.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row5 = new Row();
            row5.Add(propName4);
            row5.Add(propVal4);
            ReportModernUtil.AddRowToTableReportModernization(table, row5, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Rows

            Cell propName5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Equality Columns"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Equality Columns"
            Cell propVal5 = OfficeWordAPIUtil.CreateCell(mi.EqualityColumns, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row6 = new Row();
            row6.Add(propName5);
            row6.Add(propVal5);
            ReportModernUtil.AddRowToTableReportModernization(table, row6, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Equality Columns

            Cell propName6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Inequality Columns"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Inequality Columns"
            Cell propVal6 = OfficeWordAPIUtil.CreateCell(mi.InequalityColumns, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row7 = new Row();
            row7.Add(propName6);
            row7.Add(propVal6);
            ReportModernUtil.AddRowToTableReportModernization(table, row7, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Inequality Columns

            Cell propName7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Included Columns"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Included Columns"
            // Included columns are coalesced to an empty string before the cell is created, while
            // the equality and inequality columns above are passed as they are.
            Cell propVal7 = OfficeWordAPIUtil.CreateCell(mi.IncludedColumns ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
            Row row8 = new Row();
            row8.Add(propName7);
            row8.Add(propVal7);
            ReportModernUtil.AddRowToTableReportModernization(table, row8, 1, OfficeWordAPIUtil.ReportModernizationTableType, index: tableRowCount);
            tableRowCount++; // Included Columns

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

        }

        /// <summary>
        /// Writes the Missing Indexes subsection with one of three outcomes. A database with no
        /// suggestions gets a message. Otherwise one table is written per suggestion that passes
        /// the filter, or, when none passes, an intro paragraph followed by a second message.
        /// </summary>
        private static void AddMissingIndexes(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            // The heading default uses key S42, while TableOfContents uses S11 for this entry;
            // both default to "Missing Indexes".
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Missing Indexes", IL8NHelper._getstring(category, "S42", "Missing Indexes"),
                                            "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            //Add a message to the customer if no missing indexes exist.
            if (database.MissingIndexes == null || database.MissingIndexes.Count == 0)
            {
                // Null and empty lists are handled alike: only this message is written, without
                // the intro paragraph.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "No missing indexes were identified."), HorizontalAlignmentType.Center, false, true, false);
            }
            else
            {
                // The intro paragraph is written before filtering, so it also appears when no
                // suggestion passes the filter below.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Items listed in the table below " +
                    "are possibilities for performance improvement.  A DBA should make the final decision as to whether or not to " +
                    "implement the suggested index."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


                // The count is read once, and entries are accessed by position in the loop.
                int count1 = database.MissingIndexes.Count;
                bool anyMissingIndexesToday = false;
                for (int i = 0; i < count1; i++)
                {
                    MissingIndex mi = database.MissingIndexes[i];
                    // IndexAdvantage must be at least 50, and DatabaseSchemaTable must contain the
                    // database name as a substring. Example: an advantage of 49.9 is skipped and
                    // 50 is shown. Because this is a substring test rather than equality, a
                    // database named Sales matches any DatabaseSchemaTable text that contains
                    // "Sales".
                    if (mi.IndexAdvantage >= 50 && mi.DatabaseSchemaTable.Contains(database.Name))
                    {
                        AddMissingIndexesTable(doc, mi);
                        anyMissingIndexesToday = true;

                    }
                }
                // Set only when a table was written. False here means the list was non-empty but
                // every entry was filtered out.
                if (!anyMissingIndexesToday)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S82", "No significant index implementation performance improvements were identified."), HorizontalAlignmentType.Center, false, true, false);
                }
            }
        }

        /// <summary>
        /// Writes the Table Locks subsection: a seven-column table with one row per DatabaseTable,
        /// showing the creation date in the style's DateFormat and four boolean flags as localized
        /// Yes/No. When no data row was added, a single merged "No data available" row fills the
        /// table.
        /// </summary>
        private static void AddLocks(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Table Locks", IL8NHelper._getstring(category, "S45", "Table Locks"),
                                            "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Column widths in percent, 16 + 6 × 14 = 100, one for each header cell below in the
            // same order.
            int[] tableSizes = new int[7] { 16, 14, 14, 14, 14, 14, 14 };

            Cell name = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S46", "Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Name"
            Cell createDate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S47", "Creation Date"), HorizontalAlignmentType.Center, true, false, false, tableSizes[1]); // "Creation Date"
            Cell bulkLoad = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S48", "Lock on Bulk Load"), HorizontalAlignmentType.Right, true, false, false, tableSizes[2]); // "Lock on Bulk Load"
            Cell filter = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Replication Filter"), HorizontalAlignmentType.Right, true, false, false, tableSizes[3]); // "Replication Filter"
            Cell replicated = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Replicated"), HorizontalAlignmentType.Right, true, false, false, tableSizes[4]); // "Replicated"
            Cell cdc = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Tracked by CDC"), HorizontalAlignmentType.Right, true, false, false, tableSizes[5]); // "Tracked by CDC"
            Cell escalation = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "Escalation"), HorizontalAlignmentType.Right, true, false, false, tableSizes[6]); // "Escalation"
            Row headerRow = new Row();
            headerRow.Add(name);
            headerRow.Add(createDate);
            headerRow.Add(bulkLoad);
            headerRow.Add(filter);
            headerRow.Add(replicated);
            headerRow.Add(cdc);
            headerRow.Add(escalation);
            // The header row is added at index 0. The empty check later relies on it being the
            // table's only content until data rows are added.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // There is no filter here, so every table in the database gets a row.
            foreach (DatabaseTable dbtable in database.Tables)
            {

                Cell name1 = OfficeWordAPIUtil.CreateCell(dbtable.Name, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                // Formats with the pattern from reportStyle.DateFormat under the current culture,
                // which the caller has set to en-US.
                Cell createDate1 = OfficeWordAPIUtil.CreateCell(dbtable.CreationDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
                // Boolean flags map to localized S53 ("Yes") or S54 ("No"), keys shared with
                // AddStatistics.
                Cell bulkLoad1 = OfficeWordAPIUtil.CreateCell((dbtable.LockOnBulkLoad ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[2]);
                Cell filter1 = OfficeWordAPIUtil.CreateCell((dbtable.HasReplicationFilter ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[3]);
                Cell replicated1 = OfficeWordAPIUtil.CreateCell((dbtable.IsReplicated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[4]);
                Cell cdc1 = OfficeWordAPIUtil.CreateCell((dbtable.IsTrackedByCdc ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[5]);
                // Lock escalation is shown as the raw text from the table, and like the name cell
                // it passes true for the third flag.
                Cell escalation1 = OfficeWordAPIUtil.CreateCell(dbtable.LockEscalation, HorizontalAlignmentType.Right, true, false, false, tableSizes[6]);
                Row row = new Row();
                row.Add(name1);
                row.Add(createDate1);
                row.Add(bulkLoad1);
                row.Add(filter1);
                row.Add(replicated1);
                row.Add(cdc1);
                row.Add(escalation1);
                // No index argument is passed here, unlike in the property tables.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

            }//end dbtable

            //no database tables exist
            if (table.Content.Count == 1)
            {
                // Reached when table.Content holds only the header row, meaning database.Tables
                // produced no rows. Width 100 and GridSpan 7 make the single cell span all seven
                // columns.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Center, false, true, false, 100);
                cell.GridSpan = 7;
                Row row = new Row();
                row.Content.Add(cell);
                table.Content.Add(row);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the Statistics subsection: a six-column table of the database's statistics in
        /// index-name order. Unset dates are shown blank, and statistics covering no rows are shown
        /// with disabled text colour.
        /// </summary>
        private static void AddStatistics(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Statistics", IL8NHelper._getstring(category, "S13", "Statistics"),
                                            "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Widths in percent: 20 + 5 × 16 = 100.
            int[] tableSizes = new int[6] { 20, 16, 16, 16, 16, 16 };

            Cell name = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Index Name"
            Cell lastUpdated = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Last Updated"), HorizontalAlignmentType.Center, true, false, false, tableSizes[1]); // "Last Updated"
            Cell autoCreated = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S57", "Auto Created"), HorizontalAlignmentType.Right, true, false, false, tableSizes[2]); // "Auto Created"
            Cell noRecompute = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S58", "No Recompute"), HorizontalAlignmentType.Right, true, false, false, tableSizes[3]); // "No Recompute"
            Cell userCreated = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "User Created"), HorizontalAlignmentType.Right, true, false, false, tableSizes[4]); // "User Created"
            Cell rowCounter = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Row Counter"), HorizontalAlignmentType.Center, true, false, false, tableSizes[5]); // "Row Counter"
            Row headerRow = new Row();
            headerRow.Add(name);
            headerRow.Add(lastUpdated);
            headerRow.Add(autoCreated);
            headerRow.Add(noRecompute);
            headerRow.Add(userCreated);
            headerRow.Add(rowCounter);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            //order statistics by name
            var stats = database.Statistics;
            // Orders with DatabaseStatisticComparerByIndexName before any row is created, so the
            // rows appear in that comparer's order.
            stats.Sort(new DatabaseStatisticComparerByIndexName());
            foreach (DatabaseStatistic stat in stats)
            {
                // ToShortDateString uses the current culture, en-US here, so an unset
                // DateTime.MinValue formats as "1/1/0001" and the EndsWith test catches it. Any
                // date in year 1 is blanked the same way.
                string statDate = stat.StatisticDate.ToShortDateString();
                if (statDate.EndsWith("0001")) //blank dates convert to "1/1/0001"
                {
                    statDate = string.Empty;
                }

                Cell name1 = OfficeWordAPIUtil.CreateCell(stat.IndexName, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                // The date reaches GetDateFormatted as a string, which may be empty after the
                // check above.
                Cell lastUpdated1 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(statDate), HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
                Cell autoCreated1 = OfficeWordAPIUtil.CreateCell((stat.AutoCreated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[2]);
                Cell noRecompute1 = OfficeWordAPIUtil.CreateCell((stat.NoRecompute ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[3]);
                Cell userCreated1 = OfficeWordAPIUtil.CreateCell((stat.UserCreated ? IL8NHelper._getstring(category, "S53", "Yes") : IL8NHelper._getstring(category, "S54", "No")), HorizontalAlignmentType.Right, false, false, false, tableSizes[4]);
                Cell rowCounter1 = OfficeWordAPIUtil.CreateCell((stat.RowCount.ToString()) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[5]);
                Row row = new Row();
                row.Add(name1);
                row.Add(lastUpdated1);
                row.Add(autoCreated1);
                row.Add(noRecompute1);
                row.Add(userCreated1);
                row.Add(rowCounter1);
                // The row is added first and coloured afterwards, if needed, through the same Row
                // object.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                //mark the row as disabled if there are no rows
                if (stat.RowCount == 0)
                {
                    // Example: a statistic with RowCount 0 gets its row text coloured "disabled",
                    // while any positive count leaves the row unchanged.
                    OfficeWordAPIUtil.ColorRowText(row, "disabled");
                }



            }

            //no database tables exist
            if (table.Content.Count == 1)
            {
                // Fallback row spanning all six columns when no statistic was listed.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Center, false, true, false, 100);
                cell.GridSpan = 6;
                Row row = new Row();
                row.Content.Add(cell);
                table.Content.Add(row);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the Fragmentation subsection. Indexes are sorted with the fragmentation comparer,
        /// and only those with AverageFragmentationPct above 0 get a row. Rows above 50 use the
        /// emphasized cell variant, and rows above 10 are coloured red. Example: 8.5 gives a plain
        /// row, 25.0 a red row, and 62.3 a red emphasized row showing "62.30".
        /// </summary>
        private static void AddFragmentation(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Fragmentation", IL8NHelper._getstring(category, "S14", "Fragmentation"),
                                            IL8NHelper._getstring(category, "S61", "Fragmentation is the storing of data in a non-contiguous manner, whether on disk or in memory. Any fragmentation greater than 10% (shown in red) should be corrected if possible. Resolving extreme fragmentation of greater than 50% (shown in red bold) may improve performance."));
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Widths in percent: 20 + 5 × 16 = 100, matching the six header cells.
            int[] tableSizes = new int[6] { 20, 16, 16, 16, 16, 16 };
            Cell tableName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Table Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Table Name"
            Cell indexName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[1]); // "Index Name"
            Cell indexType = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S63", "Index Type"), HorizontalAlignmentType.Center, true, false, false, tableSizes[2]); // "Index Type"
            Cell avgFrag = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S64", "Avg Fragmentation") + " (%)", HorizontalAlignmentType.Right, true, false, false, tableSizes[3]); // "Avg Fragmentation (%)"
            Cell fragCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S65", "Fragment Count"), HorizontalAlignmentType.Right, true, false, false, tableSizes[4]); // "Fragment Count"
            Cell pageCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S66", "Page Count"), HorizontalAlignmentType.Right, true, false, false, tableSizes[5]); // "Page Count"
            Row headerRow = new Row();
            headerRow.Add(tableName);
            headerRow.Add(indexName);
            headerRow.Add(indexType);
            headerRow.Add(avgFrag);
            headerRow.Add(fragCount);
            headerRow.Add(pageCount);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);


            //order indexes by fragmentation
            var indexes = database.Indexes;
            // Sorting happens before filtering, so the rows that remain keep the comparer's order.
            indexes.Sort(new DatabaseIndexComparerByFragmentation());
            foreach (DatabaseIndex index in indexes)
            {
                // Indexes with zero or negative average fragmentation are skipped entirely. A
                // database whose indexes all report 0 therefore shows the "No data available" row.
                if (index.AverageFragmentationPct > 0)
                {
                    try
                    {
                        Row newRow = new Row();
                        // Above 50, every cell passes true for the third CreateCell flag, as the
                        // header cells do, and the index name and type are centred. Otherwise only
                        // the table name passes true, and the other cells are right-aligned.
                        if (index.AverageFragmentationPct > 50)
                        {
                            Cell tableName1_50 = OfficeWordAPIUtil.CreateCell(index.TableName, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                            Cell indexName1_50 = OfficeWordAPIUtil.CreateCell(index.IndexName, HorizontalAlignmentType.Center, true, false, false, tableSizes[1]);
                            Cell indexType1_50 = OfficeWordAPIUtil.CreateCell(index.IndexType, HorizontalAlignmentType.Center, true, false, false, tableSizes[2]);
                            // "0.00" always shows two decimals with the en-US decimal point, so
                            // 62.3 becomes "62.30".
                            Cell avgFrag1_50 = OfficeWordAPIUtil.CreateCell(index.AverageFragmentationPct.ToString("0.00"), HorizontalAlignmentType.Right, true, false, false, tableSizes[3]);
                            Cell fragCount1_50 = OfficeWordAPIUtil.CreateCell((index.FragmentCount.ToString()) ?? "", HorizontalAlignmentType.Right, true, false, false, tableSizes[4]);
                            Cell pageCount1_50 = OfficeWordAPIUtil.CreateCell((index.PageCount.ToString()) ?? "", HorizontalAlignmentType.Right, true, false, false, tableSizes[5]);
                            newRow.Add(tableName1_50);
                            newRow.Add(indexName1_50);
                            newRow.Add(indexType1_50);
                            newRow.Add(avgFrag1_50);
                            newRow.Add(fragCount1_50);
                            newRow.Add(pageCount1_50);
                            ReportModernUtil.AddRowToTableReportModernization(table, newRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        }
                        else
                        {
                            Cell tableName1 = OfficeWordAPIUtil.CreateCell(index.TableName, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                            Cell indexName1 = OfficeWordAPIUtil.CreateCell(index.IndexName, HorizontalAlignmentType.Right, false, false, false, tableSizes[1]);
                            Cell indexType1 = OfficeWordAPIUtil.CreateCell(index.IndexType, HorizontalAlignmentType.Right, false, false, false, tableSizes[2]);
                            Cell avgFrag1 = OfficeWordAPIUtil.CreateCell(index.AverageFragmentationPct.ToString("0.00"), HorizontalAlignmentType.Right, false, false, false, tableSizes[3]);
                            Cell fragCount1 = OfficeWordAPIUtil.CreateCell((index.FragmentCount.ToString()) ?? "", HorizontalAlignmentType.Right, false, false, false, tableSizes[4]);
                            Cell pageCount1 = OfficeWordAPIUtil.CreateCell((index.PageCount.ToString()) ?? "", HorizontalAlignmentType.Right, false, false, false, tableSizes[5]);
                            newRow.Add(tableName1);
                            newRow.Add(indexName1);
                            newRow.Add(indexType1);
                            newRow.Add(avgFrag1);
                            newRow.Add(fragCount1);
                            newRow.Add(pageCount1);
                            ReportModernUtil.AddRowToTableReportModernization(table, newRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        }
                        //make the row red if Avg Fragmentation pct is greater than 10
                        if (index.AverageFragmentationPct > 10)
                        {

                            // Applied after the row has been added, to rows from both branches, so
                            // rows above 50 are red as well. The comparison is strict: exactly
                            // 10.00 stays uncoloured.
                            OfficeWordAPIUtil.ColorRowText(newRow, "red");
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure for one index is logged, and the loop continues with the next
                        // index.
                        Console.WriteLine(e.ToString());
                    }
                }
            }

            //no database indexes exist
            if (table.Content.Count == 1)
            {
                // Fallback row when no index had fragmentation above 0.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Center, false, true, false, 100);
                cell.GridSpan = 6;
                Row row = new Row();
                row.Content.Add(cell);
                table.Content.Add(row);
            }


            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);


        }

        /// <summary>
        /// Writes the Indexes subsection: one row for each index in database.Indexes, with no
        /// filtering, showing reads, writes, type and fill factor. A failure while building a row
        /// skips only that row. When no row is added, the merged fallback row is shown.
        /// </summary>
        private static void AddIndexes(WordDocument doc, Database database, int count, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Indexes", IL8NHelper._getstring(category, "S15", "Indexes"),
                                            "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Widths in percent: 20 + 16 + 15 + 15 + 19 + 15 = 100.
            int[] tableSizes = new int[6] { 20, 16, 15, 15, 19, 15 };
            Cell tableName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Table Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0]); // "Table Name"
            Cell indexName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "Index Name"), HorizontalAlignmentType.Right, true, false, false, tableSizes[1]); // "Index Name"
            Cell readCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S67", "Reads"), HorizontalAlignmentType.Right, true, false, false, tableSizes[2]); // "Reads"
            Cell writeCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S68", "Writes"), HorizontalAlignmentType.Right, true, false, false, tableSizes[3]); // "Writes"
            Cell indexType = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S69", "Type"), HorizontalAlignmentType.Right, true, false, false, tableSizes[4]); // "Type"
            Cell fillfactor = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S70", "Fill Factor"), HorizontalAlignmentType.Right, true, false, false, tableSizes[5]); // "Fill Factor"
            Row headerRow = new Row();
            headerRow.Add(tableName);
            headerRow.Add(indexName);
            headerRow.Add(readCount);
            headerRow.Add(writeCount);
            headerRow.Add(indexType);
            headerRow.Add(fillfactor);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Iterates database.Indexes in its current order, without applying a sort of its own.
            foreach (DatabaseIndex index in database.Indexes)
            {
                try
                {
                    Cell tableName1 = OfficeWordAPIUtil.CreateCell(index.TableName, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                    Cell indexName1 = OfficeWordAPIUtil.CreateCell(index.IndexName, HorizontalAlignmentType.Center, false, false, false, tableSizes[1]);
                    Cell readCount1 = OfficeWordAPIUtil.CreateCell((index.Reads.ToString()) ?? "", HorizontalAlignmentType.Right, false, false, false, tableSizes[2]);
                    Cell writeCount1 = OfficeWordAPIUtil.CreateCell((index.Writes.ToString()) ?? "", HorizontalAlignmentType.Right, false, false, false, tableSizes[3]);
                    // IndexType is coalesced to an empty string, while the other texts are passed
                    // as they are.
                    Cell indexType1 = OfficeWordAPIUtil.CreateCell((index.IndexType) ?? "", HorizontalAlignmentType.Center, false, false, false, tableSizes[4]);
                    Cell fillfactor1 = OfficeWordAPIUtil.CreateCell((index.FillFactor.ToString()) ?? "", HorizontalAlignmentType.Right, false, false, false, tableSizes[5]);
                    Row row = new Row();
                    row.Add(tableName1);
                    row.Add(indexName1);
                    row.Add(readCount1);
                    row.Add(writeCount1);
                    row.Add(indexType1);
                    row.Add(fillfactor1);
                    // A row is added only after all six cells were created, so a failing index
                    // leaves no partial row.
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }

            //no database indexes exist
            if (table.Content.Count == 1)
            {
                // GridSpan 6 matches the six header cells.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Center, false, true, false, 100);
                cell.GridSpan = 6;
                Row row = new Row();
                row.Content.Add(cell);
                table.Content.Add(row);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the Stored Procedures subsection, the only section builder here that checks
        /// database and its collection for null. Each procedure gets a seven-column row with a type
        /// label derived from TypeDescription, two dates in the style's DateFormat and two
        /// timestamps formatted with time.
        /// </summary>
        private static void AddStoredProcedures(WordDocument doc, Database database, int count, IReportStyle reportStyle, int subcount, DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Stored Procedures", IL8NHelper._getstring(category, "S71", "Stored Procedures"),
                                            "");
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The name and type columns get 20 percent each, and the five date and count columns
            // 10 each.
            int[] tableSizes = new int[7] { 20, 20, 10, 10, 10, 10, 10 };
            // Header cells here pass an extra "Center" argument to CreateCell, which the data
            // cells do not.
            Cell name = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S72", "Name"), HorizontalAlignmentType.Center, true, false, false, tableSizes[0], "Center"); // "Name"
            Cell proctype = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S78", "Type"), HorizontalAlignmentType.Center, true, false, false, tableSizes[1], "Center"); // "Type"
            Cell createDate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S73", "Creation Date"), HorizontalAlignmentType.Center, true, false, false, tableSizes[2], "Center"); // "Creation Date"
            Cell modDate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S74", "Modified Date"), HorizontalAlignmentType.Center, true, false, false, tableSizes[3], "Center"); // "Modified Date"
            Cell cachedTime = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S75", "Cached Time"), HorizontalAlignmentType.Center, true, false, false, tableSizes[4], "Center"); // "Cached Time"
            Cell lastExecutionTime = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S76", "Last Execution Time"), HorizontalAlignmentType.Center, true, false, false, tableSizes[5], "Center"); // "Last Execution Time"
            Cell execCount = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S77", "Execution Count"), HorizontalAlignmentType.Center, true, false, false, tableSizes[6], "Center"); // "Execution Count"
            Row headerRow = new Row();
            headerRow.Add(name);
            headerRow.Add(proctype);
            headerRow.Add(createDate);
            headerRow.Add(modDate);
            headerRow.Add(cachedTime);
            headerRow.Add(lastExecutionTime);
            headerRow.Add(execCount);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // When either is null the loop is skipped, and the fallback row below is written
            // instead.
            if (database != null && database.StoredProcedures != null)
            {
                foreach (StoredProcedure proc in database.StoredProcedures)
                {
                    try
                    {
                        // The default label is replaced when the upper-cased TypeDescription
                        // contains ASSEMBLY or, failing that, EXTENDED. ASSEMBLY is tested first,
                        // so a description containing both words gets the CLR label. A null
                        // TypeDescription throws in ToUpper, and the catch below skips that
                        // procedure.
                        string typeDescription = IL8NHelper._getstring(category, "S79", "SQL stored procedure"); // "SQL stored procedure"
                        if (proc.TypeDescription.ToUpper().Contains("ASSEMBLY"))
                        {
                            typeDescription = IL8NHelper._getstring(category, "S80", "Assembly (CLR) stored procedure"); // "Assembly (CLR) stored procedure"
                        }
                        else if (proc.TypeDescription.ToUpper().Contains("EXTENDED"))
                        {
                            typeDescription = IL8NHelper._getstring(category, "S81", "Extended stored procedure"); // "Extended stored procedure"
                        }

                        Cell name1 = OfficeWordAPIUtil.CreateCell(proc.Name, HorizontalAlignmentType.Center, true, false, false, tableSizes[0]);
                        Cell proctype1 = OfficeWordAPIUtil.CreateCell(typeDescription, HorizontalAlignmentType.Center, true, false, false, tableSizes[1]);
                        // Creation and modification dates use the DateFormat pattern directly. The
                        // two timestamps below are first turned into strings with the current
                        // (en-US) culture and then reformatted by GetDateFormattedWithTime.
                        Cell createDate1 = OfficeWordAPIUtil.CreateCell(proc.CreationDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true, false, false, tableSizes[2]);
                        Cell modDate1 = OfficeWordAPIUtil.CreateCell(proc.ModifiedDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true, false, false, tableSizes[3]);
                        Cell cachedTime1 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(proc.CachedTime.ToString()), HorizontalAlignmentType.Center, true, false, false, tableSizes[4]);
                        Cell lastExecutionTime1 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(proc.LastExecutionTime.ToString()), HorizontalAlignmentType.Center, true, false, false, tableSizes[5]);
                        Cell execCount1 = OfficeWordAPIUtil.CreateCell((proc.ExecutionCount.ToString()) ?? "", HorizontalAlignmentType.Center, true, false, false, tableSizes[6]);
                        Row row = new Row();
                        row.Add(name1);
                        row.Add(proctype1);
                        row.Add(createDate1);
                        row.Add(modDate1);
                        row.Add(cachedTime1);
                        row.Add(lastExecutionTime1);
                        row.Add(execCount1);
                        // Every cell in these rows passes true for the third flag, unlike the data
                        // rows of the other tables.
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                    catch (Exception e)
                    {
                        // An error for one procedure is logged, and the remaining procedures are
                        // still listed.
                        Console.WriteLine(e.ToString());
                    }
                }
            }

            //no database procedures exist
            if (table.Content.Count == 1)
            {
                // Fallback when database or its procedure list is null, when the list is empty, or
                // when every row failed.
                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "No data available"), HorizontalAlignmentType.Center, false, true, false, 100);
                cell.GridSpan = 7;
                Row row = new Row();
                row.Content.Add(cell);
                table.Content.Add(row);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one database block: a Heading 1 with its bookmark, then each enabled subsection
        /// preceded by its own bookmark. Bookmark ids use fixed suffixes 1 to 7 per section type,
        /// while headings use the running subcount, mirroring TableOfContents. doc is passed by ref
        /// because the chunkable breaks after subsections may replace the document. The section
        /// builders take doc by value and are called with the current one.
        /// </summary>
        private static void AddDatabase(ref WordDocument doc, Database database,
                                              int count, PageChunkManager pcm, IReportStyle reportStyle,
                                              DatabaseDetailReportVariables databaseDetailReportVariables)
        {
            #region Database Info Section INformation

            // Parent bookmark, for example "Databases2" for count 2. It is added before the
            // heading so the contents link lands on it.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(databaseDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                            "Database", IL8NHelper._getstring(category, "S9", "Database"),
                                            "");

            // Example heading: "2 - [Sales] Database" for count 2 with the default title.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - [" + database.Name + "] " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Running subsection number for headings, which advances only for included sections.
            int subcount = 1;

            //Database Properties
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database Properties"))
            {
                // The id is "Databases" + count + 1, for example "Databases21", the same string
                // TableOfContents builds for this entry.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 1, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddDatabaseProperties(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;

                // The Properties section adds one blank paragraph before its break. Missing
                // Indexes adds none, and the four sections after it add two.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }


            //Missing Indexes
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Missing Indexes"))
            {
                // Suffix 2 is used even when Database Properties was excluded, in which case the
                // heading number is count.1.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 2, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddMissingIndexes(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                // Each included subsection is followed by a chunkable break, which can hand a new
                // document back through doc.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            //Locks
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Table Locks"))
            {
                // Suffix 3, regardless of whether the earlier sections were included.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 3, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddLocks(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            //Statistics
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Statistics"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 4, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                // reportStyle supplies the date formatting for the statistics rows.
                AddStatistics(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            //Fragmentation
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Fragmentation"))
            {
                // Suffix 5 for Fragmentation, matching the TableOfContents entry.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 5, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddFragmentation(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            //Indexes
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Indexes"))
            {
                // Suffix 6 for Indexes, matching the TableOfContents entry.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 6, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddIndexes(doc, database, count, subcount, databaseDetailReportVariables);
                subcount++;
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            //Stored Procedures
            if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Stored Procedures"))
            {
                // The last subsection has no subcount increment or page break here, since
                // AddDatabases adds a chunkable break after the whole block.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Databases") + count + 7, doc, databaseDetailReportVariables.bookmarkidAndTargetDict, pcm);
                AddStoredProcedures(doc, database, count, reportStyle, subcount, databaseDetailReportVariables);
            }
            #endregion Database Info Section INformation
        }


        /// <summary>
        /// Writes every user database block in GetUserDatabases order, numbering from the count
        /// passed by the caller (2 after an About section, otherwise 1). A database is written,
        /// followed by a chunkable break, and count advances only when the Database section is
        /// included. Example: three databases starting at count 2 become sections 2, 3 and 4.
        /// </summary>
        private static void AddDatabases(ref WordDocument doc, SqlServer data, PageChunkManager pcm, IReportStyle reportStyle,
                                              DatabaseDetailReportVariables databaseDetailReportVariables, int count)
        {
            foreach (Database database in data.GetUserDatabases())
            {
                // The check uses the same arguments on every iteration, and TableOfContents makes
                // the same check for its modern layout entries.
                if (CustomReportHelperNA.IncludeSection(databaseDetailReportVariables.customReportTemplate, "Database"))
                {

                    AddDatabase(ref doc, database, count, pcm, reportStyle, databaseDetailReportVariables);
                    // doc is passed by ref to the break, so the next database is written into
                    // whatever document the break leaves.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                    // The number advances only for written databases, keeping body numbers in step
                    // with countsection in the modern contents layout.
                    count++;
                }
            }
        }
    }
}
