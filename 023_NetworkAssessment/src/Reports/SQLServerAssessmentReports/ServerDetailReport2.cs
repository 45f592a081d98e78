/*
 * Builds a Word document that describes one SQL Server instance from a SqlServer data object, then
 * writes it to a stream or returns it as a byte array. The public entry point first sets up the
 * page, the styles, the header and footer, and a cover table. It then writes a table of contents
 * and each section the custom report template includes, numbering sections with the same counting
 * rules that TableOfContents repeats, so that headings and links agree. Every section method reads
 * the template and style from the shared ServerDetailReportVariables. It asks CustomReportHelperNA
 * for a custom or localized title and intro text, then appends headings, tables or chart images to
 * the document body in call order. The thread culture is switched to en-US for the whole build and
 * put back afterward.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Static report builder. All per-run state travels in a ServerDetailReportVariables instance
    /// passed down to every section method, so each call works with its own template and style;
    /// only the two constants below are shared between calls.
    /// </summary>
    public class ServerDetailReport2
    {
        /// <summary>
        /// Category key passed as the first argument to every IL8NHelper._getstring lookup in this
        /// class, together with a string id such as "S9" and the English text written next to it.
        /// </summary>
        public const String category = "SqlServer Detail Report";
        /// <summary>
        /// Holds the WordprocessingML main namespace URI as an XNamespace.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Per-run state handed to each section method: the style that supplies page size, header,
        /// cover and chart settings, the optional custom template that decides which sections
        /// appear and how they are titled, and a row color.
        /// </summary>
        public class ServerDetailReportVariables
        {
            /// <summary>
            /// Set by GenerateSqlServerDetailReportDocument from its reportStyle argument before
            /// any section is written. The chart methods read chart quality and alpha from here
            /// rather than from a parameter.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Null means no custom template; the value is passed unchanged to every
            /// CustomReportHelperNA call that decides inclusion, titles and text.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Overwritten at the start of GenerateSqlServerDetailReportDocument with the style's
            /// GetAlternateRowColor result, so this literal only holds until that call.
            /// </summary>
            public string alternateRowColor = "FFFFDC";
        }

        public static Byte[] GenerateSqlServerDetailReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh state object for every call, so no template or style carries over from an
            // earlier report.
            ServerDetailReportVariables serverDetailReportVariables = new ServerDetailReportVariables();

            // When no template is passed, the field keeps its null default, which means the report
            // is built without customization.
            if (passedCustomReportTemplate != null)
                serverDetailReportVariables.customReportTemplate = passedCustomReportTemplate;
            
            // The document is saved into this in-memory stream. ToArray copies the stream's whole
            // contents whatever its position is. Failures inside the builder are only logged
            // there, so the returned array holds whatever reached the stream, which may be
            // nothing.
            MemoryStream memStream = new MemoryStream();
            GenerateSqlServerDetailReportDocument(theme, reportStyle, memStream, data, serverDetailReportVariables);
            return memStream.ToArray();
        }
        
        public static void GenerateSqlServerDetailReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            // Captured so the en-US switch inside the try block can be undone once the document is
            // finished or has failed.
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Stored before the try block because section methods reach the style only through
            // serverDetailReportVariables, never through the reportStyle parameter, except the
            // hardware and backup sections.
            serverDetailReportVariables._reportStyle = reportStyle; 
            // Must follow the assignment above, since it reads _reportStyle from the shared state.
            serverDetailReportVariables.alternateRowColor = serverDetailReportVariables._reportStyle.GetAlternateRowColor();

            try
            {
                // Fixes number and date text to en-US for everything written below.
                // AddBackupLineChart also depends on it, because it builds "month/1/year" strings
                // and parses them with DateTime.Parse, which reads the month first only under this
                // culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // These settings are written onto the caller's style object itself, so after this
                // call returns the same object stays set to portrait with a header padding of 81.
                serverDetailReportVariables._reportStyle.IsLandscape = false;

                serverDetailReportVariables._reportStyle.HeaderPadding = 81;

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // The document model that every helper below appends to. Nothing is written to
                // outStream until Save at the end.
                var doc = new WordDocument();

                var margin = OfficeWordAPIUtil.Margins;
                // One section carries the shared margins and the style's portrait page size for
                // the whole body.
                var section = new Section();
                section.PageMargins = margin;
                section.PageSize = serverDetailReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                //Header
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Suffix for the second cover line. For example, domain "lab" and machine "db1"
                // give " - lab/db1". HostComputer and its Domain must be non-null here, or the
                // build stops in the catch below before anything is saved.
                string detailedReportSuffix = " - " + data.HostComputer.Domain.Name + "/" + data.MachineName;

                // Localized defaults for the header and cover texts. The S1 id serves both the
                // header title and the cover title.
                string headerTitle = IL8NHelper._getstring(category, "S1", "SQL Server Detail Report");
                string headerAssessmentText = IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT");
                string coverPageTitle = IL8NHelper._getstring(category, "S1", "SQL Server Detail Report");
                string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "SQL Server Assessment");

                // Each text is looked up in the custom template under its own key ("Header Title",
                // "Cover Page Title" and so on), with the localized string passed as the original
                // text.
                headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "SQL Server Detail Report"));
                headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "SQL Server Detail Report"));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "SQL Server Assessment"));

                // Headers and footers are set up before the cover and body content are added. The
                // call uses the possibly customized header title and assessment text.
                serverDetailReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, 
                                                                                                headerTitle,
                                                                                                headerAssessmentText,
                                                                                                reportStyle, theme, "");
                // The cover shows two lines: the assessment text, then the title with the
                // domain/machine suffix. ReportName is set before AddCoverTable is called.
                serverDetailReportVariables._reportStyle.ReportName = new List<string>() { coverPageAssessmentText, coverPageTitle + detailedReportSuffix };
                serverDetailReportVariables._reportStyle.AddCoverTable(doc);
                //Table of Contents
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // TableOfContents repeats the IncludeSection checks below in the same order and
                // with the same bookmark keys. Its numbers and links line up with the headings
                // written here only while both lists agree, so adding, removing or reordering a
                // section means changing both places.
                TableOfContents(doc, serverDetailReportVariables);

                // Section numbers start at 1. count advances only when a section is actually
                // written, so numbers stay consecutive. For example, with Cluster Information
                // excluded, Hardware Information becomes section 3 instead of 4.
                const int HEADER_1 = 1;
                int count = HEADER_1;

                // About this Report has no section method. Its title and body text come straight
                // from the template, or from the localized title and default paragraph given here.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                                "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"),
                                                                IL8NHelper._getstring(category, "S26", "This report details the settings and health of the SQL Server as a whole. It looks at settings, configuration, performance, and backup. Information and detailed breakdown of databases can be found in the Database Detail report. "));


                    // The bookmark name is the same localized key (S6) that TableOfContents links
                    // to; the two must stay identical for the contents link to jump here.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc);

                    // Heading text takes the form "n - Title", for example "1 - About this Report"
                    // when this is the first included section.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
                    count++;

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // The intro paragraph is written left-aligned. The three false flags are
                    // passed as-is to AddParagraph.
                    OfficeWordAPIUtil.AddParagraph(doc, sectionText,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                // Each block from here on follows the same order: bookmark, section body given the
                // current number, increment of count, page break. The bookmark must come first so
                // the contents link lands on the section heading.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "System Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "SystemInformation"), doc);
                    // The section number is passed in so the method can write it into its own
                    // heading.
                    AddSystemInformation(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Cluster Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "ClusterInformation"), doc);
                    AddClusterInformation(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Hardware Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "HardwareInformation"), doc);
                    // Hardware Information also takes reportStyle directly, because it formats the
                    // SQL Server start time with reportStyle.DateFormat.
                    AddHardwareInformation(doc, data, reportStyle, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Server Information"))
                {
                    // The "Server Information" section uses the "ServerConfiguration" bookmark key
                    // (S14), which is also the key its contents entry links to.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S14", "ServerConfiguration"), doc);
                    AddServerConfiguration(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Databases"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S16", "Databases"), doc);
                    AddDatabases(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Input/Output"))
                {
                    // Input/Output and CPU use the fixed bookmark names "IO" and "CPU" instead of
                    // localized keys, matching the literal names used in TableOfContents.
                    OfficeWordAPIUtil.AddBookmark("IO", doc);
                    AddIO(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }

                // No page break is added after CPU, so the next included section starts right
                // after the CPU history chart. The CPU, Physical Memory and Backup methods take
                // the shared state before count in their parameter lists.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "CPU"))
                {
                    OfficeWordAPIUtil.AddBookmark("CPU", doc);
                    AddCpu(doc, data, serverDetailReportVariables, count);
                    count++;
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Physical Memory"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "PhysicalMemory"), doc);
                    AddPhysicalMemory(doc, data, serverDetailReportVariables, count);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Wait Types"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "WaitTypes"), doc);
                    AddWaitTypes(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", "Tasks"), doc);
                    AddTasks(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Backup"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S104", "Backup"), doc);
                    // Backup also receives reportStyle directly, because its table formats finish
                    // dates with reportStyle.DateFormat.
                    AddBackup(doc, data, reportStyle, serverDetailReportVariables, count);
                    count++;
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }

                // Logins is the last section, so count is not advanced and no page break follows
                // it.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Logins"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S25", "Logins"), doc);
                    AddLogins(doc, data, count, serverDetailReportVariables);
                }

                // Drops this method's reference to the payload before the forced collection below.
                data = null;

                // Runs a full blocking collection before the final cleanup and save.
                GC.Collect();
                GC.WaitForFullGCComplete();

                // Trims trailing page breaks or blank paragraphs at the very end of the body, such
                // as the break Backup leaves when Logins is excluded.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // Reached only when every step above succeeded; this is the single point where
                // bytes reach outStream.
                doc.Save(outStream);

            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown, so the caller gets no
                // error signal. Execution continues to the culture restore below.
                Console.WriteLine(ex.ToString());
            }

            // Runs after both success and failure because the catch does not rethrow. An exception
            // thrown inside the catch itself would skip it.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Creates a table of contents in the document.
        /// </summary>
        /// <param name="doc">Document to write into</param>
        public static void TableOfContents(WordDocument doc, ServerDetailReportVariables serverDetailReportVariables)
        {
            // Writes a level 1 heading, one link per included section, then a page break. It is
            // called after the cover and before any section is written.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Local counter restarting at 1. It must advance under exactly the same conditions as
            // count in GenerateSqlServerDetailReportDocument, or the numbers listed here drift
            // from the headings.
            int count = 1;

            // The modernized layout passes the number to ReportModernUtil as an int. The other
            // branch builds a "n - " prefix string itself. Both branches list the same sections in
            // the same order with the same bookmark keys, so a change in one needs the same change
            // in the other.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    // The title comes from the template, or from the localized default under the
                    // same section key the body uses, so a renamed section shows the same text in
                    // the contents and in its heading.
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"));
                    // The first argument is the bookmark to jump to and must match the AddBookmark
                    // name in the body. The two null lists are passed through to the modernized
                    // link helper.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S6", "AboutThisReport"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "System Information"))
                {
                    // System Information links to key S8 while its title uses S9. The body's
                    // bookmark also uses S8.
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "System Information", IL8NHelper._getstring(category, "S9", "System Information"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S8", "SystemInformation"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Cluster Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Cluster Information", IL8NHelper._getstring(category, "S11", "Cluster Information"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S10", "ClusterInformation"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Hardware Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Hardware Information", IL8NHelper._getstring(category, "S13", "Hardware Information"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S12", "HardwareInformation"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Server Information"))
                {
                    // Server Information's link targets the "ServerConfiguration" key (S14), the
                    // bookmark the body adds before AddServerConfiguration, while its title uses
                    // S44.
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Server Information", IL8NHelper._getstring(category, "S44", "Server Information"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S14", "ServerConfiguration"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Databases"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Databases", IL8NHelper._getstring(category, "S16", "Databases"));
                    // Databases uses S16 both as the bookmark key and as the default title.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S16", "Databases"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Input/Output"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Input/Output", IL8NHelper._getstring(category, "S71", "Input/Output"));
                    // The literal "IO" matches the bookmark added for the Input/Output section.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IO", sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "CPU"))
                {
                    // CPU has no localized default title; the literal "CPU" serves as both the
                    // original title and the bookmark.
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "CPU", "CPU");
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("CPU", sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Physical Memory"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Physical Memory", IL8NHelper._getstring(category, "S20", "Physical Memory"));
                    // Physical Memory links to S19, the bookmark key, while its title uses S20.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S19", "PhysicalMemory"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Wait Types"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Wait Types", IL8NHelper._getstring(category, "S22", "Wait Types"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S21", "WaitTypes"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Tasks"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Tasks", IL8NHelper._getstring(category, "S23", "Tasks"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S23", "Tasks"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Backup"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Backup", IL8NHelper._getstring(category, "S104", "Backup"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S104", "Backup"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                    count++;
                }

                // Last entry, so count is not advanced after it.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Logins"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Logins", IL8NHelper._getstring(category, "S25", "Logins"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S25", "Logins"), sectionTitle, count, doc, (List<KeyValuePair<string, string>>)null, (List<KeyValuePair<string, string>>)null);
                }
            }
            else
            {
                // Legacy branch: the same sequence and keys as above, written with
                // OfficeWordAPIUtil's hyperlink helper.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"));
                    // The prefix argument is the number plus " - ", for example "2 - " for the
                    // second included section, so the entry reads like the body heading "2 -
                    // Title".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "System Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "System Information", IL8NHelper._getstring(category, "S9", "System Information"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "SystemInformation"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Cluster Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Cluster Information", IL8NHelper._getstring(category, "S11", "Cluster Information"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "ClusterInformation"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Hardware Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Hardware Information", IL8NHelper._getstring(category, "S13", "Hardware Information"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "HardwareInformation"), sectionTitle, count + " - ", doc); 
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Server Information"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Server Information", IL8NHelper._getstring(category, "S44", "Server Information"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S14", "ServerConfiguration"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Databases"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Databases", IL8NHelper._getstring(category, "S16", "Databases"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S16", "Databases"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Input/Output"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Input/Output", IL8NHelper._getstring(category, "S71", "Input/Output"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IO", sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "CPU"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "CPU", "CPU");
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("CPU", sectionTitle, count + " - ", doc); 
                    count++;
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Physical Memory"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Physical Memory", IL8NHelper._getstring(category, "S20", "Physical Memory"));
                    // count is advanced on the same line here, with the same effect as the
                    // separate increments in the other blocks.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S19", "PhysicalMemory"), sectionTitle, count + " - ", doc); count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Wait Types"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Wait Types", IL8NHelper._getstring(category, "S22", "Wait Types"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S21", "WaitTypes"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Tasks"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Tasks", IL8NHelper._getstring(category, "S23", "Tasks"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S23", "Tasks"), sectionTitle, count + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Backup"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Backup", IL8NHelper._getstring(category, "S104", "Backup"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S104", "Backup"), sectionTitle, count + " - ", doc);
                    count++;
                }
                
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Logins"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Logins", IL8NHelper._getstring(category, "S25", "Logins"));
                    // Last legacy entry, so count is not advanced.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S25", "Logins"), sectionTitle, count + " - ", doc);
                }
            }

            // The page break separates the contents page from the first section.
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Add System Information Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="count">Section Number</param>
        private static void AddSystemInformation(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            // An empty default text means no intro paragraph appears unless the template supplies
            // one.
            string sectionTitle = "";
            string sectionText = "";
            // GetSectionTitleAndText fills both strings through ref, either from the template
            // entry "System Information" or from the localized title and the empty default text.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "System Information", IL8NHelper._getstring(category, "S9", "System Information"),"");


            // The heading carries the section number, for example "2 - System Information" when
            // About this Report is also included.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Adds the intro text only when it is non-empty.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // A two-column key/value table: the label gets 30 and the value 70 width units.
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 30, 70 };

            // Row index passed to each AddRowToTableReportModernization call and incremented after
            // each use: 0 for the first row, 1 for the second, and so on up to 4.
            int rowCount = 0;
            String productVersion = String.Empty;
            // A null or empty ProductLevel becomes an empty cell rather than being passed on.
            if (data != null && !String.IsNullOrEmpty(data.ProductLevel))
                productVersion = data.ProductLevel;

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Machine Name"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            // The other values go straight from data to CreateCell with no empty-string
            // substitution, unlike Product Level.
            Cell cell2 = OfficeWordAPIUtil.CreateCell(data.MachineName, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            // Rows are added in display order: machine name, OS version (from WindowsSku), SQL
            // Server name, SQL Server version, product level. Labels are on the left and values
            // are right-aligned.
            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "OS Version"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(data.WindowsSku, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row1 = new Row();

            row1.Add(cell3);
            row1.Add(cell4);

            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "SQL Server Name"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(data.Server, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row2 = new Row();

            row2.Add(cell5);
            row2.Add(cell6);

            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S30", "SQL Server Version"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell8 = OfficeWordAPIUtil.CreateCell(data.Version, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row3 = new Row();

            row3.Add(cell7);
            row3.Add(cell8);

            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S31", "Product Level"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell10 = OfficeWordAPIUtil.CreateCell(productVersion, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row4 = new Row();

            row4.Add(cell9);
            row4.Add(cell10);

            ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            // Text size is applied to the finished table before it is appended to the body.
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Add Cluster Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="count">Section Number</param>
        private static void AddClusterInformation(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            // Intro text defaults to empty; only a template can add one.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Cluster Information", IL8NHelper._getstring(category, "S11", "Cluster Information"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The table is written only when IsClustered is exactly the string "1" and at least
            // one NUMA node exists. Any other value, such as "0", "true" or null, or an empty node
            // list, writes the not-clustered sentence instead.
            if (data.IsClustered == "1" && data.NumaNodes != null && data.NumaNodes.Count > 0)
            {
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                var columnWidth = new int[] { 30, 70 };

                int rowCount = 0;
                // Only the first NUMA node is reported; any further nodes in the list are not
                // shown.
                NumaNode firstNode = data.NumaNodes[0];

                Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Node ID"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                // Values in this table are centered, unlike the right-aligned values in the other
                // key/value tables.
                Cell cell2 = OfficeWordAPIUtil.CreateCell(firstNode.Id.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row = new Row();

                row.Add(cell);
                row.Add(cell2);

                // Rows: node id, node state, memory node id, online schedulers, active workers,
                // average load balance, with indexes 0 to 5.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Node State"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(firstNode.NodeState,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row1 = new Row();

                row1.Add(cell3);
                row1.Add(cell4);

                ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Memory Node ID"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell6 = OfficeWordAPIUtil.CreateCell(firstNode.MemoryNodeId.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row2 = new Row();

                row2.Add(cell5);
                row2.Add(cell6);

                ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Online Schedulers"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell8 = OfficeWordAPIUtil.CreateCell(firstNode.OnlineScheduleCount.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row3 = new Row();

                row3.Add(cell7);
                row3.Add(cell8);

                ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "Active Workers"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell10 = OfficeWordAPIUtil.CreateCell(firstNode.ActiveWorkerCount.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row4 = new Row();

                row4.Add(cell9);
                row4.Add(cell10);

                ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                Cell cell11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "Average Load Balance"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell12 = OfficeWordAPIUtil.CreateCell(firstNode.AverageLoadBalance.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[1]);

                Row row5 = new Row();

                row5.Add(cell11);
                row5.Add(cell12);

                ReportModernUtil.AddRowToTableReportModernization(table, row5, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

                OfficeWordAPIUtil.TableTextSize(table);

                doc.Body.Add(table);
            }
            else
            {
                // The flags passed here differ from the About text paragraph (the second is true),
                // giving this fallback sentence a different text style.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "This instance was not identified to be part of a cluster"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Add Hardware Information Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="reportStyle">Report Style</param>
        /// <param name="count">Section Number</param>
        private static void AddHardwareInformation(WordDocument doc, SqlServer data, IReportStyle reportStyle, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Hardware Information", IL8NHelper._getstring(category, "S13", "Hardware Information"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 30, 70 };

            // These empty defaults stay in the table when HostComputer, its CPU list or its RAM
            // value are missing, so the rows still appear with blank values.
            String ProcessorName = String.Empty;
            String LogicalCpuCount = String.Empty;
            String PhysicalCpuCount = String.Empty;
            String PhysicalMemory = String.Empty;

            if (data.HostComputer != null && data.HostComputer.Cpus != null && data.HostComputer.Cpus.Count > 0)
            {
                // Only the first CPU entry is used for processor name and counts.
                Cpu firstCpu = data.HostComputer.Cpus[0];

                ProcessorName = firstCpu.Name;
                // Logical CPUs is HyperthreadRatio times Cores; for example, ratio 2 and Cores "8"
                // give "16". Cores is a string: a null value converts to 0, and a non-numeric
                // value throws FormatException, which ends the whole build in the outer catch.
                LogicalCpuCount = (firstCpu.HyperthreadRatio * Convert.ToInt32(firstCpu.Cores)).ToString();
                // Physical CPUs shows the Cores string unchanged.
                PhysicalCpuCount = firstCpu.Cores;
            }

            if (data.HostComputer != null && data.HostComputer.Ram != null)
            {
                // RAM is shown as stored; the label below adds the "(MB)" unit.
                PhysicalMemory = data.HostComputer.Ram;
            }

            int rowCount = 0;

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Processor"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(ProcessorName, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Logical CPUs"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(LogicalCpuCount, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row1 = new Row();

            row1.Add(cell3);
            row1.Add(cell4);

            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Physical CPUs"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(PhysicalCpuCount, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row2 = new Row();

            row2.Add(cell5);
            row2.Add(cell6);

            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S42", "Physical Memory") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell8 = OfficeWordAPIUtil.CreateCell(PhysicalMemory, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row3 = new Row();

            row3.Add(cell7);
            row3.Add(cell8);

            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S43", "SQL Server Start Time"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            // Start time uses the style's date format string, formatted under the en-US culture
            // set by the caller.
            Cell cell10 = OfficeWordAPIUtil.CreateCell(data.StartTime.ToString(reportStyle.DateFormat),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row4 = new Row();

            row4.Add(cell9);
            row4.Add(cell10);

            ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Add Server Configuration Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="count">Section Number</param>
        private static void AddServerConfiguration(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Server Information", IL8NHelper._getstring(category, "S44", "Server Information"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Four columns: setting name 30, configured value 20, value in use 20, description 30.
            var columnWidth = new int[] { 30, 20, 20, 30 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S45", "Setting Name"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0], "");
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S46", "Value"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[1], "");
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S47", "Value in Use"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[2], "");
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S48", "Description"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[3], "");

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            // The header row is added with index 0 before any data rows.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            var settings = data.InstanceConfigurationValues;
            // TextInfo for en-US with user overrides off, used to title-case setting names. For
            // example, "max degree of parallelism" becomes "Max Degree Of Parallelism".
            var ti = new CultureInfo("en-US", false).TextInfo;

            // One row per configuration value, in the order given. A null
            // InstanceConfigurationValues throws on enumeration and ends the build in the outer
            // catch.
            foreach (ConfigurationValue datum in settings)
            {
                var propPara = OfficeWordAPIUtil.CreateParagraph(ti.ToTitleCase(datum.Name),
                      Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);

                var valPara = OfficeWordAPIUtil.CreateParagraph(Convert.ToString(datum.Value),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                var valInUsePara = OfficeWordAPIUtil.CreateParagraph(Convert.ToString(datum.ValueInUse),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                var descPara = OfficeWordAPIUtil.CreateParagraph(datum.Description,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);

                // These cells are built from prepared paragraphs rather than text, so alignment
                // and emphasis come from the paragraphs created just above.
                Cell titleCell = OfficeWordAPIUtil.CreateCell(propPara, columnWidth[0]);
                Cell valCell = OfficeWordAPIUtil.CreateCell(valPara, columnWidth[1]);
                Cell valInUseCell = OfficeWordAPIUtil.CreateCell(valInUsePara, columnWidth[2]);
                Cell descCell = OfficeWordAPIUtil.CreateCell(descPara, columnWidth[3]);

                Row row1 = new Row();

                row1.Add(titleCell);
                row1.Add(valCell);
                row1.Add(valInUseCell);
                row1.Add(descCell);

                ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                // A setting whose configured value differs from its running value, for example 0
                // configured but 8 in use, has both value cells colored red. The coloring is
                // applied to the cell objects after the row has been added to the table.
                if (datum.Value != datum.ValueInUse)
                {
                    OfficeWordAPIUtil.ColorCellText(valCell, "red");
                    OfficeWordAPIUtil.ColorCellText(valInUseCell, "red");
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Add Databases Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="count">Section Number</param>
        private static void AddDatabases(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Databases", IL8NHelper._getstring(category, "S16", "Databases"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Six columns whose widths add up to 100: name, status, recovery model, file path,
            // file type, size in MB.
            var columnWidth = new int[] { 20, 16, 16, 22, 12, 14 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Database Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Status"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Recovery Model"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "File"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[3]);
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S53", "File Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[4]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S54", "File Size") + "(MB)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[5]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);
            row.Add(cell6);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Rows are grouped per database. Each data file row carries the database details, and
            // each log file row leaves them blank, so it reads as belonging to the row above it.
            foreach (var database in data.Databases)
            {
                String RecoveryModel = String.Empty;
                // A null or empty recovery model becomes an empty cell.
                if (!String.IsNullOrEmpty(database.RecoveryModel))
                    RecoveryModel = database.RecoveryModel;

                foreach (var file in database.Files)
                {
                    // Type is compared as an exact, case-sensitive string. Files of any type other
                    // than "ROWS" or "LOG" produce no row at all.
                    if (file.Type == "ROWS")
                    {
                        Cell cell7 = OfficeWordAPIUtil.CreateCell(database.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                        // The Status column shows the file's State, not a database-wide status, so
                        // a database with two data files can show two different states.
                        Cell cell8 = OfficeWordAPIUtil.CreateCell(file.State, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                        Cell cell9 = OfficeWordAPIUtil.CreateCell(RecoveryModel, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);
                        Cell cell10 = OfficeWordAPIUtil.CreateCell(file.PhysicalName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[3]);
                        Cell cell11 = OfficeWordAPIUtil.CreateCell(file.Type, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[4]);
                        Cell cell12 = OfficeWordAPIUtil.CreateCell(file.TotalSizeMb.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[5]);

                        Row row0 = new Row();

                        row0.Add(cell7);
                        row0.Add(cell8);
                        row0.Add(cell9);
                        row0.Add(cell10);
                        row0.Add(cell11);
                        row0.Add(cell12);

                        ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                    }
                    else if (file.Type == "LOG")
                    {
                        // Log file rows have blank name, status and recovery cells; only path,
                        // type and size are filled.
                        Cell cell7 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                        Cell cell8 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                        Cell cell9 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);
                        Cell cell10 = OfficeWordAPIUtil.CreateCell(file.PhysicalName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[3]);
                        Cell cell11 = OfficeWordAPIUtil.CreateCell(file.Type, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[4]);
                        Cell cell12 = OfficeWordAPIUtil.CreateCell(file.TotalSizeMb.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[5]);

                        Row row0 = new Row();

                        row0.Add(cell7);
                        row0.Add(cell8);
                        row0.Add(cell9);
                        row0.Add(cell10);
                        row0.Add(cell11);
                        row0.Add(cell12);

                        ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the I/O Read Table to the document
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        private static void AddIOReadTable(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            // "Read" is a subsection key in the custom template. AddIO checks it before calling
            // this method, and the same key supplies this subsection's title and text.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Read", IL8NHelper._getstring(category, "S55", "Read"),"");
            
            // Two blank paragraphs separate this subsection from the content before it. It is
            // followed by an unnumbered level 2 heading.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, OfficeWordAPIUtil.HEADING_2_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Four equal columns of 25.
            var columnWidth = new int[] { 25, 25, 25, 25 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S57", "IO Stalled Reads") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S58", "Number of Reads"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Average Read Stall") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[3]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // One row per data file ("ROWS") of every database. Log files are left out, and a
            // database with several data files appears once per file.
            foreach (var database in data.Databases)
            {
                foreach (var file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        Cell cell5 = OfficeWordAPIUtil.CreateCell(database.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                        // Stall time, read count and average stall are printed as stored; no
                        // calculation happens here.
                        Cell cell6 = OfficeWordAPIUtil.CreateCell(file.IoStallReadMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                        Cell cell7 = OfficeWordAPIUtil.CreateCell(file.NumReads.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);
                        Cell cell8 = OfficeWordAPIUtil.CreateCell(file.AvgReadStallMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[3]);

                        Row row0 = new Row();

                        row0.Add(cell5);
                        row0.Add(cell6);
                        row0.Add(cell7);
                        row0.Add(cell8);

                        ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the I/O Write Table to the document
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        private static void AddIOWriteTable(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            // Same layout as the read table, under the "Write" template key, reading each data
            // file's write counters.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Write", IL8NHelper._getstring(category, "S60", "Write"),"");
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, OfficeWordAPIUtil.HEADING_2_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 25, 25, 25, 25 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S61", "IO Stalled Writes") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Number of Writes"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S63", "Average Writes Stall") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[3]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var database in data.Databases)
            {
                foreach (var file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        Cell cell5 = OfficeWordAPIUtil.CreateCell(database.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                        // Write stall, write count and average write stall are printed as stored.
                        Cell cell6 = OfficeWordAPIUtil.CreateCell(file.IoStallWriteMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                        Cell cell7 = OfficeWordAPIUtil.CreateCell(file.NumWrites.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);
                        Cell cell8 = OfficeWordAPIUtil.CreateCell(file.AvgWriteStallMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[3]);

                        Row row0 = new Row();

                        row0.Add(cell5);
                        row0.Add(cell6);
                        row0.Add(cell7);
                        row0.Add(cell8);

                        ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the I/O Total Table to the document
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        private static void AddIOTotalTable(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            // Same layout again under the "Total" template key.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Total", IL8NHelper._getstring(category, "S64", "Total"),"");
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, OfficeWordAPIUtil.HEADING_2_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 25, 25, 25, 25 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S65", "Total IO Stalls") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S66", "Number of Stalls"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S67", "Average IO Stall") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[3]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var database in data.Databases)
            {
                foreach (var file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        Cell cell5 = OfficeWordAPIUtil.CreateCell(database.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                        // Total stall time and its average are printed as stored.
                        Cell cell6 = OfficeWordAPIUtil.CreateCell(file.IoStallMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                        // Number of Stalls is the file's reads plus writes. For example, 1200
                        // reads and 300 writes give 1500.
                        Cell cell7 = OfficeWordAPIUtil.CreateCell((file.NumReads + file.NumWrites).ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);
                        Cell cell8 = OfficeWordAPIUtil.CreateCell(file.AvgIoStallMs.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[3]);

                        Row row0 = new Row();

                        row0.Add(cell5);
                        row0.Add(cell6);
                        row0.Add(cell7);
                        row0.Add(cell8);

                        ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the Database I/O Table to the document
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        private static void AddDatabaseIOTable(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            // The "Database I/O" subsection shows each data file's share of all data-file I/O on
            // the server.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Database I/O", IL8NHelper._getstring(category, "S68", "Database I/O"),""); 
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, OfficeWordAPIUtil.HEADING_2_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Three columns: 34, 33 and 33.
            var columnWidth = new int[] { 34, 33, 33 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S69", "Total I/O") + "(MS)", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S70", "I/O Percent"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // The first pass sums TotalIo over all data files, so the second pass can turn each
            // file's value into a share of that sum. Log files take part in neither pass.
            long totalIos = 0;

            foreach (var database in data.Databases)
            {
                foreach (var file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        totalIos += file.TotalIo;
                    }
                }
            }

            foreach (var database in data.Databases)
            {
                foreach (var file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        // When the sum is zero, no data rows are written; this avoids dividing by
                        // zero and leaves only the header row.
                        if (totalIos > 0)
                        {
                            // Share of all data-file I/O as a percentage. For example, 250 out of
                            // 1000 gives 25, and 1 out of 3 gives 33.33 after rounding to two
                            // places.
                            double ioPercent = ((double)file.TotalIo / totalIos) * 100;
                            ioPercent = Math.Round(ioPercent, 2);

                            Cell cell4 = OfficeWordAPIUtil.CreateCell(database.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[0]);
                            Cell cell5 = OfficeWordAPIUtil.CreateCell(file.TotalIo.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                            Cell cell6 = OfficeWordAPIUtil.CreateCell(ioPercent.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);

                            Row row0 = new Row();

                            row0.Add(cell4);
                            row0.Add(cell5);
                            row0.Add(cell6);

                            ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                        }
                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Add I/O Section
        /// </summary>
        /// <param name="doc">Document to write into</param>
        /// <param name="data">SQL Server payload</param>
        /// <param name="count">Section Number</param>
        private static void AddIO(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables )
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Input/Output", IL8NHelper._getstring(category, "S71", "Input/Output"),"");
            
            // The Input/Output heading carries the section number; the subtables below use
            // unnumbered level 2 headings.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            // Uses AddNewlineSectionTextIfNotNullEmpty and adds no blank paragraph after the
            // heading, unlike the other section methods; each subtable adds its own spacing.
            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);

            // Each of the four subtables can be dropped separately through its template key. Their
            // order here is their order in the document.
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Read"))
                AddIOReadTable(doc, data, serverDetailReportVariables);
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Write"))
                AddIOWriteTable(doc, data, serverDetailReportVariables);
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Total"))
                AddIOTotalTable(doc, data, serverDetailReportVariables);
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Database I/O"))
                AddDatabaseIOTable(doc, data, serverDetailReportVariables);
        }
        
        /// <summary>
        /// AddCpuUsageByDatabasePieChart
        /// Creates a pie chart of all cpu usage from database.
        /// </summary>
        /// <param name="doc">The document to add the image to</param>
        /// <param name="data">The SQL Server data</param>
        private static void AddCpuUsageByDatabasePieChart(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables )
        {
            // Keyed by database name and kept sorted by name. Two databases with the same name
            // make Add throw ArgumentException, ending the build.
            SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();

            int currentSum = 0;
            foreach (var database in data.Databases)
            {
                // Databases with no CPU time are left out of the chart.
                if (database.CpuTimeMs == 0)
                {
                    continue;
                }

                // Each share is truncated to a whole percent; for example, 33.9 becomes 33.
                int dataVal = Convert.ToInt32(Math.Truncate(database.CpuPercent));
                currentSum += dataVal;

                chartData.Add(database.Name, dataVal);
            }

            // Truncation can leave the total under 100, and the gap goes to the alphabetically
            // first database. Example: 33.9, 33.7 and 30.2 truncate to 33, 33 and 30, a sum of 96,
            // so the first name gains 4 and shows 37. A total above 100 is left as is.
            if (currentSum < 100 && chartData.Count > 0)
            {
                var firstKey = chartData.Keys.ElementAt(0);

                chartData[firstKey] = chartData[firstKey] + (100 - currentSum);
            }

            // Copied into a plain Dictionary, the type the chart helpers take.
            Dictionary<string, int> rData = chartData.ToDictionary(
                pair => pair.Key,
                pair => pair.Value);

            // The chart style follows the style's chart quality. For any quality other than these
            // three, no chart is added.
            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var image = ChartsAndGraphs.PieChart(rData, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                // The bitmap is disposed once its paragraph has been added to the document.
                image.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var newImage = ChartsAndGraphs.PieChartBigger(rData, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"), false, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                // The larger chart is placed with a width of 640 and a height of one third of its
                // pixel height.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                newImage.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Transparent3D differs from Standard2D only by passing true to the chart helper.
                var newImage = ChartsAndGraphs.PieChartBigger(rData, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"), true, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                newImage.Dispose();
            }
        }

        /// <summary>
        /// AddCpuUsageByDatabaseTable
        /// Adds a table for the cpu usage by database.
        /// </summary>
        /// <param name="doc">The document to add the table to.</param>
        /// <param name="data">The SQL Server data</param>
        private static void AddCpuUsageByDatabaseTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 34, 33, 33 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Database Name"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S73", "CPU Time"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S74", "CPU Time Percentage"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[2]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            List<Database> databases = data.Databases;

            // Sorted ascending by CpuPercent into a new list, so the busiest database comes last.
            // data.Databases itself keeps its order.
            databases = databases.OrderBy(x => x.CpuPercent).ToList();
            foreach (Database database in databases)
            {
                // Same zero-CPU filter as the pie chart, so the table and the chart list the same
                // databases.
                if (database.CpuTimeMs == 0)
                {
                    continue;
                }

                // CPU time is printed in milliseconds as stored, and the percentage untruncated,
                // so the table can differ slightly from the whole-percent pie slices.
                Cell cell4 = OfficeWordAPIUtil.CreateCell(database.Name,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell5 = OfficeWordAPIUtil.CreateCell(database.CpuTimeMs.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                Cell cell6 = OfficeWordAPIUtil.CreateCell(database.CpuPercent.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[2]);

                Row row0 = new Row();

                row0.Add(cell4);
                row0.Add(cell5);
                row0.Add(cell6);

                ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Creates a graph for the database utilization history.
        /// </summary>
        /// <param name="doc">Document to write into.</param>
        /// <param name="data">SQL Server payload.</param>
        private static void AddCpuUsageHistoryChart(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            // Keyed by event time, so points come out in time order. Two samples with the same
            // EventTime make Add throw.
            SortedDictionary<DateTime, int> chartData = new SortedDictionary<DateTime, int>();

            // A null or empty history writes a message instead of a chart.
            if (data.CpuUtilizationHistory == null || data.CpuUtilizationHistory.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S75", "No Cpu Utilization Data could be detected."),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                foreach (Utilization utilization in data.CpuUtilizationHistory)
                {
                    chartData.Add(utilization.EventTime, utilization.UtilizationPct);
                }

                if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The Legacy chart has no transparency setting; the other two qualities pass
                    // the style's alpha value in ChartSettings.
                    System.Drawing.Bitmap image = ChartsAndGraphs.CpuUsageHistoryLineChart(chartData, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    image.Dispose();
                }
                else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap newImage = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(chartData, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"), false, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    newImage.Dispose();
                }
                else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Bitmap newImage = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(chartData, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"), true, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    newImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds the CPU page to the document.
        /// </summary>
        /// <param name="doc">Document to write into.</param>
        /// <param name="data">SQL Server Data.</param>
        /// <param name="count">Section number</param>
        private static void AddCpu(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            // CPU has no localized title; the literal "CPU" is both the template key and the
            // default title.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "CPU", "CPU","");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);
            
            // The pie chart, the table and the history chart are separated by single blank
            // paragraphs.
            AddCpuUsageByDatabasePieChart(doc, data, serverDetailReportVariables);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddCpuUsageByDatabaseTable(doc, data);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddCpuUsageHistoryChart(doc, data, serverDetailReportVariables);
        }

        /// <summary>
        /// AddPhysicalMemoryPieChart
        /// Adds a pie chart of the memory within the document.
        /// </summary>
        /// <param name="doc">The document to be added to.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddPhysicalMemoryPieChart(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();

            // Host RAM is stored as a string. If conversion fails or HostComputer is missing, the
            // exception is swallowed and hostMem stays 0. A null Ram string also converts to 0.
            int hostMem = 0;
            try
            {
               hostMem = Convert.ToInt32(data.HostComputer.Ram);
            }
            catch (Exception) { }

            // Available RAM is guarded the same way, so a missing HostComputer leaves 0.
            int minMem = 0;
            try
            {
                minMem = data.HostComputer.RamAvailableMb;
            }
            catch (Exception) { }

            // The SQL Server slice is the memory it uses, in MB.
            chartData.Add(IL8NHelper._getstring(category, "S79", "SQL Server"), data.MemoryUsageMb);

            // The Other slice is host RAM minus SQL Server usage; for example, 16384 − 4096 =
            // 12288. When host RAM is unknown (0), the available RAM figure is used instead.
            if (hostMem == 0)
                chartData.Add(IL8NHelper._getstring(category, "S80", "Other"), minMem);
            else
                chartData.Add(IL8NHelper._getstring(category, "S80", "Other"), hostMem - data.MemoryUsageMb);

            Dictionary<string, int> rData = chartData.ToDictionary(
            pair => pair.Key,
            pair => pair.Value);

            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap image = ChartsAndGraphs.PieChart(rData, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                image.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap newImage = ChartsAndGraphs.PieChartBigger(rData, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)", false, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                newImage.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap newImage = ChartsAndGraphs.PieChartBigger(rData, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)", true, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                newImage.Dispose();
            }
        }

        /// <summary>
        /// AddPhysicalMemoryTable
        /// Adds a table of memory statistics to the document.
        /// </summary>
        /// <param name="doc">The table to add onto.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddPhysicalMemoryTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Two equal columns of label and value.
            var columnWidth = new int[] { 50, 50 };

            int rowCount = 0;
            String PhysicalMemory = String.Empty;
            // A null or empty Ram becomes an empty cell.
            if (!String.IsNullOrEmpty(data.HostComputer.Ram))
                PhysicalMemory = data.HostComputer.Ram;

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S42", "Physical Memory") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(PhysicalMemory, Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            // Rows, indexes 0 to 8: physical memory, available memory, total page file, available
            // page file, system cache, memory state, SQL Server usage, SQL Server utilization,
            // available commit limit.
            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S83", "Available Memory") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(data.HostComputer.RamAvailableMb.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row1 = new Row();

            row1.Add(cell3);
            row1.Add(cell4);

            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S84", "Total Page File") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(data.HostComputer.PageFileMb.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row2 = new Row();

            row2.Add(cell5);
            row2.Add(cell6);

            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S85", "Available Page File") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell8 = OfficeWordAPIUtil.CreateCell(data.HostComputer.PageFileAvailableMb.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row3 = new Row();

            row3.Add(cell7);
            row3.Add(cell8);

            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S86", "System Cache"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell10 = OfficeWordAPIUtil.CreateCell(data.HostComputer.SystemCacheMb.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row4 = new Row();

            row4.Add(cell9);
            row4.Add(cell10);

            ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S87", "System Memory State"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            // A null memory state becomes an empty cell.
            Cell cell12 = OfficeWordAPIUtil.CreateCell(data.HostComputer.SystemMemoryState ?? "",
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row5 = new Row();

            row5.Add(cell11);
            row5.Add(cell12);

            ReportModernUtil.AddRowToTableReportModernization(table, row5, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell13 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S88", "SQL Server Memory Usage") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell14 = OfficeWordAPIUtil.CreateCell(data.MemoryUsageMb.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row6 = new Row();

            row6.Add(cell13);
            row6.Add(cell14);

            ReportModernUtil.AddRowToTableReportModernization(table, row6, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell15 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S89", "SQL Server Memory Utilization"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell16 = OfficeWordAPIUtil.CreateCell(data.MemoryUtilizationPercentage.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row7 = new Row();

            row7.Add(cell15);
            row7.Add(cell16);

            ReportModernUtil.AddRowToTableReportModernization(table, row7, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell17 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S90", "Available Commit Limit") + " (KB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            // The commit limit is labelled KB, unlike the MB rows above, and printed as stored.
            Cell cell18 = OfficeWordAPIUtil.CreateCell(data.AvailableCommitLimitKb.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row8 = new Row();

            row8.Add(cell17);
            row8.Add(cell18);

            ReportModernUtil.AddRowToTableReportModernization(table, row8, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// AddPhysicalMemory
        /// Adds the memory page to the report.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        /// <param name="count">Section number</param>
        private static void AddPhysicalMemory(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Physical Memory", IL8NHelper._getstring(category, "S20", "Physical Memory"),"");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Pie chart first, then a blank paragraph, then the statistics table.
            AddPhysicalMemoryPieChart(doc, data, serverDetailReportVariables);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddPhysicalMemoryTable(doc, data);
        }
        
        /// <summary>
        /// AddWaitTypeTable
        /// Adds a table to the document with information on wait type statistics.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddWaitTypeTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 50, 50 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S91", "Signal Waits (CPU) Percentage"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S92", "Resource Waits Percentage"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            // The header row holds the two column titles; a single data row with the two
            // percentages follows.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(data.SignalWaitsPct.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(data.ResourceWaitsPct.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row1 = new Row();

            row1.Add(cell3);
            row1.Add(cell4);

            // Only one data row, so no row index is passed.
            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// AddWaitTypeDetailTable
        /// Adds the wait type details to the document
        /// </summary>
        /// <param name="doc">The document to write into</param>
        /// <param name="data">The SQL Server data</param>
        private static void AddWaitTypeDetailTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 50, 25, 25 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S93", "Wait Type"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);                               
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S94", "Wait Time (seconds)"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S95", "Wait Time Percentage"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, columnWidth[2]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Remembers every (wait type, seconds) pair already written, keyed by type, with the
            // percentage stored as the inner value.
            Dictionary<String, Dictionary<decimal, decimal>> AddedItem = new Dictionary<string, Dictionary<decimal, decimal>>();

            foreach (var waitType in data.Waits)
            {
                Boolean toAdd = false;
                // A row is written when the type is new, or when the type has not yet been seen
                // with this TimeSeconds; only an exact repeat of both is skipped. Example: (A,
                // 10), (A, 10), (A, 12) writes two rows.
                if (!AddedItem.ContainsKey(waitType.Type))
                {
                    AddedItem.Add(waitType.Type, new Dictionary<decimal, decimal>());
                    toAdd = true;
                }

                // This check also runs when the type was just added, so a new type always records
                // its first seconds value.
                if (!AddedItem[waitType.Type].ContainsKey(waitType.TimeSeconds))
                {
                    AddedItem[waitType.Type].Add(waitType.TimeSeconds, waitType.Percentage);
                    toAdd = true;
                }

                if (toAdd)
                {
                    Cell cell4 = OfficeWordAPIUtil.CreateCell(waitType.Type,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                    Cell cell5 = OfficeWordAPIUtil.CreateCell(waitType.TimeSeconds.ToString(),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);
                    Cell cell6 = OfficeWordAPIUtil.CreateCell(waitType.Percentage.ToString(),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[2]);

                    Row row0 = new Row();

                    row0.Add(cell4);
                    row0.Add(cell5);
                    row0.Add(cell6);

                    ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// AddWaitTypes
        /// Adds the wait type page to the report.
        /// </summary>
        /// <param name="doc">The document to be written into</param>
        /// <param name="data">The SQL Server data</param>
        /// <param name="count">Section number</param>
        private static void AddWaitTypes(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Wait Types", IL8NHelper._getstring(category, "S22", "Wait Types"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The summary percentages come first, then the per-type detail, separated by one blank
            // paragraph.
            AddWaitTypeTable(doc, data);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddWaitTypeDetailTable(doc, data);
        }

        /// <summary>
        /// AddTasksTable
        /// Adds task information to the document.
        /// </summary>
        /// <param name="doc">The document to write into</param>
        /// <param name="data">The SQL Server data</param>
        private static void AddTasksTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var columnWidth = new int[] { 50, 50 };

            // Three rows, indexes 0 to 2, each showing one average taken straight from data.
            int rowCount = 0;
            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S96", "Average Tasks Count"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(data.TaskAvgCount.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S97", "Average Runnable Task Count"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(data.TaskAvgRunnableTaskCount.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row1 = new Row();

            row1.Add(cell3);
            row1.Add(cell4);

            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Average Pending Disk I/O Count"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(data.TaskAvgPendingDiskIoCount.ToString(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

            Row row2 = new Row();

            row2.Add(cell5);
            row2.Add(cell6);

            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, rowCount++);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// AddTasks
        /// Adds task information to the report.
        /// </summary>
        /// <param name="doc">The document to write into</param>
        /// <param name="data">The SQL Server data</param>
        /// <param name="count">Section number</param>
        private static void AddTasks(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Tasks", IL8NHelper._getstring(category, "S23", "Tasks"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The Tasks section has a single table after its heading and optional intro.
            AddTasksTable(doc, data);
        }
        
        /// <summary>
        /// AddBackupLineChart
        /// Adds a line chart detailing the backup history.
        /// </summary>
        /// <param name="doc">The document to receive the chart.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddBackupLineChart(WordDocument doc, SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            // Two structures: each database's series of month to backup size in MB, sorted by
            // name, and projected size to the names of databases with that size, sorted by size.
            SortedDictionary<string, SortedDictionary<DateTime, int>> databaseChart = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
            SortedDictionary<int, List<string>> monthlySorted = new SortedDictionary<int, List<string>>();

            foreach (Database database in data.Databases)
            {
                // A repeated database name reuses the existing series, so its months must not
                // collide with months already added.
                if (!databaseChart.ContainsKey(database.Name))
                {
                    databaseChart.Add(database.Name, new SortedDictionary<DateTime, int>());
                }
                List<int> backupSizes = new List<int>();
                foreach (DatabaseBackup backup in database.MonthlyFullBackups)
                {
                    // Backups carry only a month number, so the year is inferred from the run
                    // date: months after the run month belong to the year before. Example: run in
                    // month 3; backup month 11 goes to the previous year, backup month 2 to the
                    // run year.
                    var year = data.RunDate.Year;

                    if (backup.Month > data.RunDate.Month)
                    {
                        year--;
                    }

                    // Builds "month/1/year" and parses it, which relies on the en-US culture set
                    // by the caller to read the month first. Two backups with the same month in
                    // one database make Add throw.
                    DateTime dateVal = DateTime.Parse(string.Format("{0}/{1}/{2}", backup.Month, 1, year));
                    databaseChart[database.Name].Add(dateVal, backup.UncompressedSizeMb);
                    backupSizes.Add(backup.UncompressedSizeMb);
                }

                // Databases with no monthly backups are removed from the chart and from the
                // ranking.
                if (backupSizes.Count == 0)
                {
                    databaseChart.Remove(database.Name);
                    continue;
                }

                // Projected sizes one, two and three steps ahead, from the regression over the
                // monthly sizes in list order.
                long fv = Utility.GetRegressionValueAtPointInFuture(backupSizes, 1);
                long fv1 = Utility.GetRegressionValueAtPointInFuture(backupSizes, 2);
                long fv2 = Utility.GetRegressionValueAtPointInFuture(backupSizes, 3);

                // The projections are plotted at the run date plus one, two and three months. The
                // long values are cast to int.
                databaseChart[database.Name].Add(data.RunDate.AddMonths(1), (int)fv);
                databaseChart[database.Name].Add(data.RunDate.AddMonths(2), (int)fv1);
                databaseChart[database.Name].Add(data.RunDate.AddMonths(3), (int)fv2);

                // The ranking key is the third projection; databases with equal projections share
                // one list.
                if (!monthlySorted.ContainsKey((int)fv2))
                {
                    monthlySorted.Add((int)fv2, new List<string>());
                }
                monthlySorted[(int)fv2].Add(database.Name);
            }

            var newDatabaseChart = new SortedDictionary<string, SortedDictionary<DateTime, int>>();

            // Take top 5.
            foreach (int v in monthlySorted.Keys.Reverse())
            {
                // Keys are walked from the largest projection down, and once five names are
                // collected the rest are skipped. Example: projections 900, 700, 700, 500, 400 and
                // 300 keep the first five databases, including both at 700.
                List<string> dbsForVariable = monthlySorted[v];

                foreach (string dbName in dbsForVariable)
                {
                    if (newDatabaseChart.Count < 5)
                    {
                        // Stored by name, so the chart shows the chosen five alphabetically rather
                        // than by size.
                        newDatabaseChart.Add(dbName, databaseChart[dbName]);
                    }
                }
            }

            // An empty selection, meaning no database had monthly backups, writes a message
            // instead of a chart.
            if (newDatabaseChart == null || newDatabaseChart.Count == 0)
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S98", "No Backup Data could be detected."),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
            else
            {
                if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap graphImage = ChartsAndGraphs.GetBackupLineChart(newDatabaseChart, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(graphImage, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    graphImage.Dispose();
                }
                else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap newImage = ChartsAndGraphs.GetBackupLineChartBigger(newDatabaseChart, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)",
                        false, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    newImage.Dispose();
                }
                else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Bitmap newImage = ChartsAndGraphs.GetBackupLineChartBigger(newDatabaseChart, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)",
                        true, new ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(newImage, 640, newImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    newImage.Dispose();
                }
            }   
        }

        /// <summary>
        /// AddBackupTable
        /// Adds table detailing backup statistics.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddBackupTable(WordDocument doc, SqlServer data, IReportStyle reportStyle)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Five equal columns of 20.
            var columnWidth = new int[] { 20, 20, 20, 20, 20 };
            var colAlignment = new Independentsoft.Office.Word.HorizontalAlignmentType[]
            {
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center,
            };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S100", "Finish Date"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S101", "Backup Size") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[2]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S102", "Compressed Backup Size") + " (MB)",
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[3]);
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S103", "Compression Ratio"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidth[4]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // At most one row per database: the loop breaks after the first entry of
            // RecentFullBackups, so that list's first item is the one shown. Databases with no
            // recent backups get no row.
            foreach (Database database in data.Databases)
            {
                foreach (DatabaseBackup backup in database.RecentFullBackups)
                {
                    Cell cell6 = OfficeWordAPIUtil.CreateCell(database.Name,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                    // The finish date uses the style's date format under the en-US culture.
                    Cell cell7 = OfficeWordAPIUtil.CreateCell(backup.FinishDate.ToString(reportStyle.DateFormat),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
                    Cell cell8 = OfficeWordAPIUtil.CreateCell(backup.UncompressedSizeMb.ToString(),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[2]);
                    Cell cell9 = OfficeWordAPIUtil.CreateCell(backup.CompressedSizeMb.ToString(),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[3]);
                    Cell cell10 = OfficeWordAPIUtil.CreateCell(backup.CompressionRatio.ToString(),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidth[4]);

                    Row row0 = new Row();

                    row0.Add(cell6);
                    row0.Add(cell7);
                    row0.Add(cell8);
                    row0.Add(cell9);
                    row0.Add(cell10);
                    ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);

                    // Finish dates more than 30 days before the run date are shown in red. For
                    // example, the run date minus 45 days is red and minus 10 days is not; exactly
                    // 30 days earlier is not red.
                    if (backup.FinishDate < data.RunDate.AddDays(-30))
                    {
                        OfficeWordAPIUtil.ColorCellText(cell7, "red");
                    }

                    break;
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// AddBackup
        /// Adds the backup page to the document.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        /// <param name="reportStyle">The report style.</param>
        /// <param name="count">Section number</param>
        private static void AddBackup(WordDocument doc, SqlServer data, IReportStyle reportStyle, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Backup", IL8NHelper._getstring(category, "S104", "Backup"),"");
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The chart and the table are separate template sub-keys. The chart is followed by two
            // blank paragraphs.
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Top Monthly Backup Size Graphic"))
            {
                AddBackupLineChart(doc, data, serverDetailReportVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Most Recent Backups"))
            {
                string sectionTitle2 = "";
                string sectionText2 = "";
                // The default text describes the 30-day red highlighting done in AddBackupTable;
                // if that threshold changes, this text must change with it.
                CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle2, ref sectionText2,
                                                        "Most Recent Backups", IL8NHelper._getstring(category, "S105", "Most Recent Backups"),
                                                        IL8NHelper._getstring(category, "S106", "The table below shows when the latest recorded backup occurred using SQL Server. Backup dates over 30 days from the time of the scan are highlighted in red. Please note that some databases may not need to be backed up regularly. This table only shows the last recorded time in SQL Server and does not account for external backup mechanisms."));
            
                // The subsection heading is level 2 and unnumbered, under the numbered Backup
                // heading.
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle2, OfficeWordAPIUtil.HEADING_2_TEXT);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText2);

                AddBackupTable(doc, data, reportStyle);
            }
        }

        /// <summary>
        /// AddLoginsTable
        /// Adds a table to the document detailing login statistics.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        private static void AddLoginsTable(WordDocument doc, SqlServer data)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Two equal columns: account name and session count.
            var columnWidth = new int[] { 50, 50 };

            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S107", "Login Name"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S108", "Session Count"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, columnWidth[1]);

            Row row = new Row();

            row.Add(cell);
            row.Add(cell2);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // One row per logon event in the order given, with no grouping or sorting.
            foreach (LogonEvent logon in data.Logons)
            {
                Cell cell3 = OfficeWordAPIUtil.CreateCell(logon.AccountName,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(logon.Count.ToString(),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, columnWidth[1]);

                Row row0 = new Row();

                row0.Add(cell3);
                row0.Add(cell4);

                ReportModernUtil.AddRowToTableReportModernization(table, row0, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// AddLogins
        /// Adds the logins section to the document.
        /// </summary>
        /// <param name="doc">The document to be written into.</param>
        /// <param name="data">The SQL Server data.</param>
        /// <param name="count">Section number</param>
        private static void AddLogins(WordDocument doc, SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText,
                                                        "Logins", IL8NHelper._getstring(category, "S109", "Logins"),"");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, OfficeWordAPIUtil.HEADING_1_TEXT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The Logins section has a single table after its heading and optional intro.
            AddLoginsTable(doc, data);
        }
    }
}
