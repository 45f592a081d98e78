/*
 * Builds a Word report about one SQL Server instance and writes it to a stream, returns it as a
 * byte array, or writes it to a file. The public entry points create a ServerDetailReportVariables
 * holder and call GenerateSqlServerDetailReportDocument. That method sets the page and styles, the
 * headers and footers, the cover and the table of contents. It then calls one private section
 * builder for each section that the custom report template includes. Each builder appends a
 * numbered heading and then tables or chart images, in body order, to the shared WordDocument.
 * TableOfContents must check the same sections in the same order as the main method, so that its
 * link numbers and bookmark names match the headings that follow.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Threading.Tasks;
using System.Xml.Linq;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Globalization;
using System.Threading;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Static report builder. It holds no instance state, and all per-run settings travel in a
    /// ServerDetailReportVariables object passed down to each section method.
    /// </summary>
    public class ServerDetailReport
    {
        /// <summary>
        /// Per-run settings shared by the generator and every section builder: the report style in
        /// use, the optional custom template, and the alternate row colour. A new instance is
        /// created for each report.
        /// </summary>
        public class ServerDetailReportVariables
        {
            /// <summary>
            /// Set by GenerateSqlServerDetailReportDocument before any section runs. Section
            /// builders read the chart quality and alpha value from it, so it must not be null when
            /// they are called.
            /// </summary>
            public IReportStyle _reportStyle;

            /// <summary>
            /// Optional template passed to CustomReportHelperNA. It decides which sections are
            /// included and supplies any replacement titles and body text. The byte-array entry
            /// point may leave it null, and the file entry point always does.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;

            /// <summary>
            /// Starting value only. GenerateSqlServerDetailReportDocument overwrites it with the
            /// report style's GetAlternateRowColor result before any content is built.
            /// </summary>
            public string alternateRowColor = "FFFFDC";
        }

        /// <summary>
        /// Category passed as the first argument to every IL8NHelper._getstring call in this class,
        /// so every key such as "S1" is scoped to this report.
        /// </summary>
        public const string category = "SqlServer Detail Report";
        /// <summary>
        /// XNamespace for the WordprocessingML main schema, the namespace of the document.xml body
        /// in a .docx package.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";


        /// <summary>
        /// Generates the report into an in-memory stream and returns its bytes. The passed template
        /// is stored in a fresh variables holder before generation. Exceptions are caught inside
        /// the generator, so if one happens before saving, this returns a zero-length array instead
        /// of throwing.
        /// </summary>
        public static byte[] GenerateSqlServerDetailReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle,  NetworkAssessment.SqlServer data,CustomReportTemplate passedCustomReportTemplate = null)
        {
            ServerDetailReportVariables serverDetailReportVariables = new ServerDetailReportVariables();
            serverDetailReportVariables.customReportTemplate = passedCustomReportTemplate;

            // The stream stays open after generation so that ToArray can copy out everything the
            // document's Save call wrote.
            MemoryStream ms = new MemoryStream();
            GenerateSqlServerDetailReportDocument(theme, reportStyle, ms, data, serverDetailReportVariables);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the report to the named file. FileMode.Create overwrites an existing file. No
        /// custom template is passed, so customReportTemplate stays null for this run.
        /// </summary>
        public static void GenerateSqlServerDetailReportDocumentFile(ReportTheme theme, string fileName, IReportStyle reportStyle, NetworkAssessment.SqlServer data)
        {
            ServerDetailReportVariables serverDetailReportVariables = new ServerDetailReportVariables();

            // A BufferedStream wraps the file stream, and the document is saved through the buffer
            // rather than straight to the file.
            FileStream fs = new FileStream(fileName, FileMode.Create);
            BufferedStream bs = new BufferedStream(fs);
            GenerateSqlServerDetailReportDocument(theme, reportStyle, bs, data,serverDetailReportVariables);
        }
        /// <summary>
        /// Main generator. It switches the thread culture to en-US, lays out the page, header and
        /// cover, then adds the table of contents and each included section in a fixed order, and
        /// saves to outStream. The culture is restored on the normal path and after any caught
        /// exception. This method writes several properties of the passed IReportStyle
        /// (IsLandscape, HeaderPadding, ReportName), so the caller's style object is changed by the
        /// call.
        /// </summary>
        public static void GenerateSqlServerDetailReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            // The caller's culture is saved first so it can be put back at the end, once the en-US
            // formatting below is no longer needed.
            CultureInfo cultureBackup = Thread.CurrentThread.CurrentCulture;
            serverDetailReportVariables._reportStyle = reportStyle;
            // The style is stored before the try block because every section builder reads it
            // through serverDetailReportVariables.
            serverDetailReportVariables.alternateRowColor = serverDetailReportVariables._reportStyle.GetAlternateRowColor();

            try
            {
                // en-US is forced while building. Convert.ToString of the numbers in the tables
                // then uses "." as the decimal separator. DateTime.Parse in AddBackupLineChart
                // also relies on it to read its "month/day/year" strings.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
             
                // The report is always portrait. The page size below uses GetPortraitPageSize to
                // match.
                serverDetailReportVariables._reportStyle.IsLandscape = false;

                // Fixed header padding for this report, set before SetHeadersAndFooters builds the
                // headers.
                serverDetailReportVariables._reportStyle.HeaderPadding = 81;
                OfficeWordAPIUtil    officeWordAPIUtil  = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                // One new document per call. Every helper below appends to its Body in call order,
                // so the call sequence in this method is the page order of the report.
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section sect = new Independentsoft.Office.Word.Sections.Section();
                sect.PageMargins = margins;
                sect.PageSize = serverDetailReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = sect;

                // Heading styles such as "Heading 1" and "Heading 2", used by AddParagraphStyle
                // throughout, must be defined in these style definitions.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Suffix for the second cover line. With domain "corp" and machine "SQL01" it
                // becomes " - corp/SQL01". HostComputer and its Domain must be non-null here, or
                // the dereference throws and the outer catch ends the run without saving.
                string hostName = " - " + data.HostComputer.Domain.Name + "/" + data.MachineName;

                string headerTitle = IL8NHelper._getstring(category, "S1", "SQL Server Detail Report");
                string headerAssessmentText = IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT");
                string coverPageTitle = IL8NHelper._getstring(category, "S1", "SQL Server Detail Report");
                string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "SQL Server Assessment");

                // Each of these four texts comes from the custom template when it overrides the
                // named entry. Otherwise the localized default passed as the third argument is
                // used, so these assignments decide the final header and cover wording.
                headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "SQL Server Detail Report"));
                headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "SQL Server Detail Report"));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(serverDetailReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "SQL Server Assessment"));

                // Headers and footers are set before any body content, with the title and
                // assessment text resolved above.
                serverDetailReportVariables._reportStyle.SetHeadersAndFooters(doc, headerTitle, headerAssessmentText);
                // Two cover lines: the assessment text, then the title with the host suffix. They
                // are assigned before AddCoverTable runs on the next call.
                serverDetailReportVariables._reportStyle.ReportName = new List<string>() { coverPageAssessmentText, coverPageTitle + hostName };

                // The cover comes first in the body, followed by a page break so the table of
                // contents starts on its own page.
                serverDetailReportVariables._reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents works out its own numbering. It stays in step with the
                // headings below only because both walk the same IncludeSection checks in the same
                // order.
                TableOfContents(doc, serverDetailReportVariables);

                // Running section number, starting at 1. It goes up only when a section is
                // included, so the numbers stay consecutive. For example, if "About this Report"
                // and "Cluster Information" are excluded, System Information becomes 1 and
                // Hardware Information becomes 2.
                int count = 1;
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "About this Report"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    // The custom template may replace both the title and body text. The last
                    // argument is the default body text used when it does not.
                    CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"), IL8NHelper._getstring(category, "S26", "This report details the settings and health of the SQL Server as a whole. It looks at settings, configuration, performance, and backup. Information and detailed breakdown of databases can be found in the Database Detail report. "));

                    // The bookmark name here must equal the one TableOfContents links to. Both
                    // come from the same IL8NHelper lookup (key "S6"), so changing one key means
                    // changing the other.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc, null, null);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");
                    count++;
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // Each remaining section follows the same pattern: add a bookmark for the TOC
                // hyperlink, call the builder with the current number, increment, then add a page
                // break.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "System Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "SystemInformation"), doc, null, null);
                    AddSystemInformation(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

               

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Cluster Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "ClusterInformation"), doc, null, null);
                    AddClusterInformation(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Hardware Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "HardwareInformation"), doc, null, null);
                    AddHardwareInformation(doc, data, reportStyle, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Server Information"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S14", "ServerConfiguration"), doc, null, null);
                    AddServerConfiguration(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Databases"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S16", "Databases"), doc, null, null);
                    AddDatabases(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Input/Output"))
                {
                    // The I/O bookmark uses the fixed name "IO" instead of a localized one.
                    // TableOfContents links to the same literal.
                    OfficeWordAPIUtil.AddBookmark("IO", doc, null, null);
                    AddIO(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // The CPU section is not followed by a page break, so the next included section
                // continues on the same page as the CPU charts.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "CPU"))
                {
                    OfficeWordAPIUtil.AddBookmark("CPU", doc, null, null);
                    AddCpu(doc, data, serverDetailReportVariables,count);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Physical Memory"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "PhysicalMemory"), doc, null, null);
                    AddPhysicalMemory(doc, data, serverDetailReportVariables, count);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Wait Types"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S21", "WaitTypes"), doc, null, null);
                    AddWaitTypes(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", "Tasks"), doc, null, null);
                    AddTasks(doc, data, count, serverDetailReportVariables);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Backup"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S104", "Backup"), doc, null, null);
                    AddBackup(doc, data, reportStyle, serverDetailReportVariables,count);
                    count++;
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

                // Logins is the last section, so count is not incremented and no page break is
                // added after it.
                if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Logins"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S25", "Logins"), doc, null, null);
                    AddLogins(doc, data, count, serverDetailReportVariables);
                }

                // Clears only this method's local copy of the reference. The caller's SqlServer
                // object is untouched, because C# passes the reference by value.
                data = null;

                //Release the resouces
                GC.Collect();
                // Blocks until a full garbage collection finishes before the document is saved.
                GC.WaitForFullGCComplete();
                // Trailing page breaks or empty paragraphs can be left when the final included
                // sections end with a break. They are trimmed just before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // The only write to outStream. If any earlier step throws, nothing is saved.
                doc.Save(outStream);
            }
            catch (Exception ce)
            {
                // Any exception from building or saving is caught here and written to the console
                // instead of reaching the caller, so callers cannot tell a failed run from a
                // successful one.
                System.Console.WriteLine(ce.ToString());
            }
            // Runs after both the normal path and the catch block, so the caller's culture is
            // restored whenever an Exception is thrown inside the try.
            Thread.CurrentThread.CurrentCulture = cultureBackup;
        }

        /// <summary>
        /// Writes a "Table of Contents" heading and one numbered hyperlink per included section,
        /// then a page break. The inclusion checks, their order, the numbering and the bookmark
        /// names must mirror GenerateSqlServerDetailReportDocument exactly, or links point to
        /// missing bookmarks and numbers drift from the headings.
        /// </summary>
        public static void TableOfContents(WordDocument doc, ServerDetailReportVariables serverDetailReportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Numbering starts at 1 and goes up only for included sections, the same rule the main
            // generator uses.
            int count = 1;

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "About this Report"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "About this Report", IL8NHelper._getstring(category, "S7", "About this Report"));

                // The display text may be a custom title from the template, while the bookmark
                // target is always the same localized name used when the section's bookmark is
                // created.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "System Information"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "System Information", IL8NHelper._getstring(category, "S9", "System Information"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "SystemInformation"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Cluster Information"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Cluster Information", IL8NHelper._getstring(category, "S11", "Cluster Information"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "ClusterInformation"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Hardware Information"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Hardware Information", IL8NHelper._getstring(category, "S13", "Hardware Information"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "HardwareInformation"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Server Information"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Server Information", IL8NHelper._getstring(category, "S44", "Server Information"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S14", "ServerConfiguration"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Databases"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Databases", IL8NHelper._getstring(category, "S16", "Databases"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S16", "Databases"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Input/Output"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Input/Output", IL8NHelper._getstring(category, "S71", "Input/Output"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark("IO", text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "CPU"))
            {
                // CPU has no localized default here, so the literal "CPU" is used unless the
                // template overrides it. The main generator also uses a literal "CPU" bookmark.
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "CPU", "CPU");

                OfficeWordAPIUtil.AddHyperlinkToBookmark("CPU", text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Physical Memory"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Physical Memory", IL8NHelper._getstring(category, "S20", "Physical Memory"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S19", "PhysicalMemory"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Wait Types"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Wait Types", IL8NHelper._getstring(category, "S22", "Wait Types"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S21", "WaitTypes"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Tasks"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Tasks", IL8NHelper._getstring(category, "S23", "Tasks"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S23", "Tasks"), text, count + " - ", doc);
                count++;
            }
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Backup"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Backup", IL8NHelper._getstring(category, "S104", "Backup"));

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S104", "Backup"), text, count + " - ", doc);
                count++;
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Logins"))
            {
                string text = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(serverDetailReportVariables.customReportTemplate, "Logins", IL8NHelper._getstring(category, "S25", "Logins"));

                // Last entry, so count is not incremented.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S25", "Logins"), text, count + " - ", doc);
            }


            // The page break puts the first content section on a new page after the contents list.
            OfficeWordAPIUtil.AddPageBreak(doc);
             


        }

        /// <summary>
        /// Colours a plain table. Row 0 gets the header fill with white text in every cell, and
        /// each odd-indexed row after it gets the alternate fill. Even-indexed data rows keep the
        /// default background. For example, with five rows, row 0 is the header, rows 1 and 3 are
        /// shaded, and rows 2 and 4 are not.
        /// </summary>
        private static void ApplyTableStyle(Table table)
        {
            Color headerColor = System.Drawing.Color.FromArgb(68, 114, 196);
            Color alternateRowColor = System.Drawing.Color.FromArgb(217, 226, 243);

            int rowCount = 0;
            foreach (Row row in table.Content)
            {
                // Row 0 is treated as the header whatever its content, so the table must already
                // contain its header row when this runs.
                if (rowCount == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, headerColor);
                    for (int i = 0; i < row.Content.Count; i++)
                    {
                        OfficeApiUtil.SetCellTextColor(row, i, System.Drawing.Color.White);
                    }
                }
                else
                {
                    if (rowCount % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(table, rowCount, alternateRowColor);
                    }
                }

                rowCount++;
            }
        }

        /// <summary>
        /// Styles a table where rows come in pairs. The fill colour flips after every even row
        /// index, so row 0 is the header and then rows 1–2 are white, rows 3–4 alternate, rows 5–6
        /// white, and so on. Odd and even data rows get different SetRowBorders flags. Cells from
        /// index 3 onward get SetCellBorders with all four flags true.
        /// </summary>
        private static void ApplyDatabaseTableStyle(Table table)
        {
            Color headerColor = System.Drawing.Color.FromArgb(68, 114, 196);
            Color alternateRowColor = System.Drawing.Color.FromArgb(217, 226, 243);

            int rowCount = 0;
            // Starts as the alternate colour, but the flip after row 0 happens before row 1 is
            // painted, so the first data pair is painted white.
            Color rowColor = alternateRowColor;
            foreach (Row row in table.Content)
            {
                if (rowCount == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, headerColor);
                    for (int i = 0; i < row.Content.Count; i++)
                    {
                        OfficeApiUtil.SetCellTextColor(row, i, System.Drawing.Color.White);
                    }
                }
                else
                {
                    if (rowCount % 2 == 1)
                    {
                        OfficeApiUtil.SetRowBorders(row, true, true, false, true);

                        for (int i = 0; i < row.Content.Count; i++)
                        {
                            // Only columns at index 3 and above get per-cell borders. The first
                            // three columns rely on the row-level borders set above.
                            if (i > 2)
                            {
                                Cell cell = (Cell)row.Content[i];

                                OfficeApiUtil.SetCellBorders(cell, true, true, true, true);
                            }
                        }
                        OfficeApiUtil.SetRowColor(table, rowCount, rowColor);
                    }
                    else
                    {
                        OfficeApiUtil.SetRowBorders(row, false, true, true, true);
                        for (int i = 0; i < row.Content.Count; i++)
                        {
                            if (i > 2)
                            {
                                Cell cell = (Cell)row.Content[i];

                                OfficeApiUtil.SetCellBorders(cell, true, true, true, true);
                            }
                        }
                        OfficeApiUtil.SetRowColor(table, rowCount, rowColor );
                    }
                }

                // Flipping on even indexes (0, 2, 4, …) gives each colour to two consecutive rows:
                // the odd row that follows a flip and the even row that ends the pair.
                if (rowCount % 2 == 0)
                {
                    if (rowColor == alternateRowColor)
                    {
                        rowColor = System.Drawing.Color.White;

                    }
                    else
                    {
                        rowColor = alternateRowColor;
                    }
                }
                rowCount++;
            }
        }

        /// <summary>
        /// Styles a table with no header row. Odd-indexed rows get the alternate fill, and every
        /// row gets SetRowBorders with the header colour as border colour. For example, in a
        /// four-row table, rows 1 and 3 are shaded and all four get the coloured borders.
        /// </summary>
        private static void ApplyInformationTableStyle(Table table)
        {
            Color headerColor = System.Drawing.Color.FromArgb(68, 114, 196);
            Color alternateRowColor = System.Drawing.Color.FromArgb(217, 226, 243);

            int rowCount = 0;
            foreach (Row row in table.Content)
            {
                if (rowCount % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, alternateRowColor);
                }
                OfficeApiUtil.SetRowBorders(row, true, false, true, false, headerColor);
                rowCount++;
            }
        }

        /// <summary>
        /// Adds the numbered System Information heading, any template body text, and a two-column
        /// label/value table. The rows are machine name, OS SKU, server name, version and product
        /// level, with labels bold and left-aligned and values right-aligned.
        /// </summary>
        private static void AddSystemInformation(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
           
            // No default body text is passed, so unless the template supplies text, the call below
            // adds nothing between heading and table.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "System Information", IL8NHelper._getstring(category, "S9", "System Information"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Adds the template text and a following newline only when the text is non-empty, so
            // sections without custom text go straight to their table.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            // Relative widths for the label and value columns, passed to every CreateCell call in
            // this table.
            int[] columnWidths = new int[] { 30, 70 };

            string productLvl = string.Empty;
            // An empty or null ProductLevel is shown as an empty cell. The other values are passed
            // straight to CreateCell.
            if (data != null && !string.IsNullOrEmpty(data.ProductLevel))
            {
                productLvl = data.ProductLevel;
            }

            Cell machineCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Machine Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell machineValue = OfficeWordAPIUtil.CreateCell(data.MachineName, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row firstRow = new Row();
            firstRow.Add(machineCell);
            firstRow.Add(machineValue);
            OfficeWordAPIUtil.AddRowToTable(table, firstRow);

            Cell osCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "OS Version"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell osValue = OfficeWordAPIUtil.CreateCell(data.WindowsSku, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row secondRow = new Row();
            secondRow.Add(osCell);
            secondRow.Add(osValue);
            OfficeWordAPIUtil.AddRowToTable(table, secondRow);

            Cell sqlNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S29", "SQL Server Name"), HorizontalAlignmentType.Left, true, false, false,columnWidths[0]);
            Cell sqlNameVal = OfficeWordAPIUtil.CreateCell(data.Server, HorizontalAlignmentType.Right, false,false,false,columnWidths[1]);
            Row third = new Row();
            third.Add(sqlNameCell);
            third.Add(sqlNameVal);

            OfficeWordAPIUtil.AddRowToTable(table, third);

            Cell versionCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S30", "SQL Server Version"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell versionVal = OfficeWordAPIUtil.CreateCell(data.Version,HorizontalAlignmentType.Right,false,false,false, columnWidths[1]);
            Row fourth = new Row();
            fourth.Add(versionCell);
            fourth.Add(versionVal);
            OfficeWordAPIUtil.AddRowToTable(table, fourth);



            Cell productCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S31", "Product Level"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell productValue = OfficeWordAPIUtil.CreateCell(productLvl, HorizontalAlignmentType.Right, false,false,false,columnWidths[1]);
            Row fifth = new Row();
            fifth.Add(productCell);
            fifth.Add(productValue);
            OfficeWordAPIUtil.AddRowToTable(table, fifth);

            // Applies the shared table text size once all rows exist, so it reaches every cell
            // before the table is added to the body.
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the Cluster Information heading and either a table for the first NUMA node or a
        /// note that the instance is not clustered.
        /// </summary>
        private static void AddClusterInformation(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Cluster Information", IL8NHelper._getstring(category, "S11", "Cluster Information"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The table appears only when IsClustered is the exact string "1" and at least one
            // NUMA node was collected. Any other flag value, or a null or empty node list, gives
            // the italic "not part of a cluster" paragraph instead.
            if (data.IsClustered == "1" && data.NumaNodes != null && data.NumaNodes.Count > 0)
            {

                Table table = OfficeWordAPIUtil.BasicTable();

                int[] columnWidths = new int[] { 30, 70 };

                // Only the first node is reported, even when several were collected. Its numeric
                // fields are turned to text with Convert.ToString under the en-US culture set by
                // the caller.
                NumaNode node = data.NumaNodes[0];
                Cell nodeIdCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Node ID"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell nodeIdVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(node.Id), HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowOne = new Row();
                rowOne.Add(nodeIdCell);
                rowOne.Add(nodeIdVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowOne);

                Cell nodeStateCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Node State"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell nodeStateVal = OfficeWordAPIUtil.CreateCell(node.NodeState, HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowTwo = new Row();
                rowTwo.Add(nodeStateCell);
                rowTwo.Add(nodeStateVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowTwo);

                Cell memoryNodeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Memory Node ID"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell memoryNodeVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(node.MemoryNodeId), HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowThree = new Row();
                rowThree.Add(memoryNodeCell);
                rowThree.Add(memoryNodeVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowThree);

                Cell onlineScheduleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Online Schedulers"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell onlineScheduleVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(node.OnlineScheduleCount), HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowFour = new Row();
                rowFour.Add(onlineScheduleCell);
                rowFour.Add(onlineScheduleVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowFour);

                Cell activeWorkersCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "Active Workers"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell activeWorkersVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(node.ActiveWorkerCount), HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowFive = new Row();
                rowFive.Add(activeWorkersCell);
                rowFive.Add(activeWorkersVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowFive);

                Cell avgLoadBalanceCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "Average Load Balance"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell avgLoadBalanceVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(node.AverageLoadBalance), HorizontalAlignmentType.Center, false, false, false, columnWidths[1]);
                Row rowSix = new Row();
                rowSix.Add(avgLoadBalanceCell);
                rowSix.Add(avgLoadBalanceVal);
                OfficeWordAPIUtil.AddRowToTable(table, rowSix);

                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            else
            {
                // The fifth argument differs from the normal paragraphs in this report (true
                // instead of false), giving this message a different text style.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "This instance was not identified to be part of a cluster"), HorizontalAlignmentType.Left, false, true, false);
            }
}


        /// <summary>
        /// Adds the Hardware Information heading and a table with processor name, logical and
        /// physical CPU counts, physical memory in MB and the SQL Server start time. Values that
        /// cannot be found are shown as empty cells.
        /// </summary>
        private static void AddHardwareInformation(WordDocument doc, NetworkAssessment.SqlServer data, IReportStyle reportStyle,  int count, ServerDetailReportVariables serverDetailReportVariables)
        {

            string sectionTitle = "";
            string sectionText = "";
           

            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Hardware Information", IL8NHelper._getstring(category, "S13", "Hardware Information"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 30, 70 };

            string processor = string.Empty;
            string logicalCpus = string.Empty;
            string physicalCpus = string.Empty;
            // CPU details come from the first Cpu entry only. With no host, no CPU list or an
            // empty list, the three CPU cells stay empty.
            if (data.HostComputer != null && data.HostComputer.Cpus != null && data.HostComputer.Cpus.Count > 0)
            {
                Cpu cpu = data.HostComputer.Cpus[0];
                processor = cpu.Name;
                // Logical CPUs = HyperthreadRatio × Cores, where Cores is a string converted with
                // Convert.ToInt32. For example, ratio 2 and Cores "8" give "16". A null Cores
                // converts to 0. A non-numeric value throws FormatException, which ends the whole
                // report in the outer catch.
                logicalCpus = Convert.ToString( cpu.HyperthreadRatio * Convert.ToInt32( cpu.Cores) );
                physicalCpus = cpu.Cores;
            }
            string physicalMemory = string.Empty;
            // Ram is used exactly as stored, as text. The label below adds the "(MB)" unit.
            if (data.HostComputer !=null && data.HostComputer.Ram != null)
            {
                physicalMemory = data.HostComputer.Ram;
            }

            Cell processorCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Processor"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell processorVal =OfficeWordAPIUtil.CreateCell(processor, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row first = new Row();
            first.Add(processorCell);
            first.Add(processorVal);

            OfficeWordAPIUtil.AddRowToTable(table, first);

            Cell logicalCpuCell =OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Logical CPUs"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell logicalCpuVal =OfficeWordAPIUtil.CreateCell(logicalCpus, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row second = new Row();
            second.Add(logicalCpuCell);
            second.Add(logicalCpuVal);
            OfficeWordAPIUtil.AddRowToTable(table, second);

            Cell physicalCpuCell =OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Physical CPUs"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell physicalCpuVal = OfficeWordAPIUtil.CreateCell(physicalCpus, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row third = new Row();
            third.Add(physicalCpuCell);
            third.Add(physicalCpuVal);
            OfficeWordAPIUtil.AddRowToTable(table, third);

            Cell physicalMemoryCell =OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S42", "Physical Memory") + " (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell physicalMemoryVal =OfficeWordAPIUtil.CreateCell(physicalMemory, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row fourth = new Row();
            fourth.Add(physicalMemoryCell);
            fourth.Add(physicalMemoryVal);
            OfficeWordAPIUtil.AddRowToTable(table, fourth);

            Cell startTimeCell =OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S43", "SQL Server Start Time"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            // The start time is formatted with the style's DateFormat pattern, so it follows the
            // report style rather than the thread culture.
            Cell startTimeVal =OfficeWordAPIUtil.CreateCell(data.StartTime.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row fourt = new Row();
            fourt.Add(startTimeCell);
            fourt.Add(startTimeVal);
            OfficeWordAPIUtil.AddRowToTable(table, fourt);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the Server Information heading and a four-column table of instance configuration
        /// settings: name, configured value, value in use and description. Value cells are coloured
        /// red when the configured and running values differ.
        /// </summary>
        private static void AddServerConfiguration(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {

            string sectionTitle = "";
            string sectionText = "";
           
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Server Information", IL8NHelper._getstring(category, "S44", "Server Information"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            // Four relative column widths, 30/20/20/30. The header cells and each data row use the
            // same indexes.
            int[] columnWidths = new int[] { 30, 20, 20, 30 };

            Cell settingNamecCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S45", "Setting Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "");

            Cell valueCell= OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S46", "Value"), HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "");

            Cell valueInUseCell= OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S47", "Value in Use"), HorizontalAlignmentType.Center, true, false, false, columnWidths[2], "");

            Cell descriptionCell= OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S48", "Description"), HorizontalAlignmentType.Left, true, false, false, columnWidths[3], "");

            Row first = new Row();
            first.Add(settingNamecCell);
            first.Add(valueCell);
            first.Add(valueInUseCell);
            first.Add(descriptionCell);

            // Added as a header row, not a data row, so AddHeaderRowToTable can mark it
            // differently from the data rows that follow.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

     
            // A separate non-user-override en-US TextInfo, so setting names are title-cased the
            // same way whatever the machine's culture settings are.
            System.Globalization.TextInfo txtInfo = new System.Globalization.CultureInfo("en-US", false).TextInfo;

            foreach (ConfigurationValue confVal in data.InstanceConfigurationValues)
            {
                // Names are title-cased for display. For example, "max server memory (MB)" becomes
                // "Max Server Memory (MB)". Words already in capitals stay as they are.
                Independentsoft.Office.Word.Paragraph settingName = OfficeWordAPIUtil.CreateParagraph(txtInfo.ToTitleCase(confVal.Name), HorizontalAlignmentType.Left, true, false, false);
                Independentsoft.Office.Word.Paragraph value = OfficeWordAPIUtil.CreateParagraph(Convert.ToString(confVal.Value), HorizontalAlignmentType.Center, false, false, false);
                Independentsoft.Office.Word.Paragraph valInUse = OfficeWordAPIUtil.CreateParagraph(Convert.ToString(confVal.ValueInUse), HorizontalAlignmentType.Center, false, false, false);
                Independentsoft.Office.Word.Paragraph description = OfficeWordAPIUtil.CreateParagraph(confVal.Description, HorizontalAlignmentType.Left, false, false, false);

                Cell cell = OfficeWordAPIUtil.CreateCell(settingName, columnWidths[0]);
                Cell cell1 = OfficeWordAPIUtil.CreateCell(value, columnWidths[1]);
                Cell cell2 = OfficeWordAPIUtil.CreateCell(valInUse, columnWidths[2]);
                Cell cell3 = OfficeWordAPIUtil.CreateCell(description, columnWidths[3]);

                Row five = new Row();
                five.Add(cell);
                five.Add(cell1);
                five.Add(cell2);
                five.Add(cell3);
                OfficeWordAPIUtil.AddRowToTable(table, five);

                // Red marks a setting whose configured value and running value differ by the !=
                // operator, for example a change not yet in effect. Both value cells are coloured
                // after the row is already in the table.
                if (confVal.Value != confVal.ValueInUse)
                {
                    OfficeWordAPIUtil.ColorCellText(cell1, "red");
                    OfficeWordAPIUtil.ColorCellText(cell2, "red");
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }


        /// <summary>
        /// Adds the Databases heading and a six-column table listing each database's data and log
        /// files. Data files give full rows, and log files give continuation rows with the first
        /// three columns blank.
        /// </summary>
        private static void AddDatabases(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {

            string sectionTitle = "";
            string sectionText = "";
            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Databases", IL8NHelper._getstring(category, "S16", "Databases"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            // Six relative widths adding to 100, indexed in the same order as the header cells
            // below.
            int[] columnWidths = new int[] { 20, 16, 16, 22,12,14 };
   
            // set up the header row
            Cell dbNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Database Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell statusCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Status"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

            Cell recoveryModelCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Recovery Model"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);

            Cell fileCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "File"), HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            Cell fileTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S53", "File Type"), HorizontalAlignmentType.Left, true, false, false, columnWidths[4]);

            Cell fileSizeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S54", "File Size") + "(MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[5]);

            Row first = new Row();
            first.Add(dbNameCell);
            first.Add(statusCell);
            first.Add(recoveryModelCell);
            first.Add(fileCell);
            first.Add(fileTypeCell);
            first.Add(fileSizeCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);
            // setup the data rows of the table
            foreach (Database db in data.Databases)
            {
                // A missing recovery model is shown as an empty cell rather than passing a null
                // on.
                string recoveryModelType = string.Empty;
                if (!string.IsNullOrEmpty(db.RecoveryModel))
                {
                    recoveryModelType = db.RecoveryModel;
                }

                // Rows follow the order of db.Files. Files whose Type is neither "ROWS" nor "LOG"
                // are skipped, so they appear nowhere in this table.
                foreach (DatabaseFile file in db.Files)
                {
                    // A data file row carries the database name, the file state and the recovery
                    // model. A database with two data files therefore shows its name on two rows.
                    if (file.Type == "ROWS")
                    {
                        Cell dbCell = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);

                        Cell statusVal = OfficeWordAPIUtil.CreateCell(file.State, HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);

                        Cell recoveryModelVal = OfficeWordAPIUtil.CreateCell(recoveryModelType, HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                        Cell fileCell1 = OfficeWordAPIUtil.CreateCell(file.PhysicalName, HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);

                        Cell typeVal = OfficeWordAPIUtil.CreateCell(file.Type, HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);

                        Cell fileSizeVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.TotalSizeMb), HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);

                        Row rowOne = new Row();
                        rowOne.Add(dbCell);
                        rowOne.Add(statusVal);
                        rowOne.Add(recoveryModelVal);
                        rowOne.Add(fileCell1);
                        rowOne.Add(typeVal);
                        rowOne.Add(fileSizeVal);

                        OfficeWordAPIUtil.AddRowToTable(table, rowOne);
                    }
                    else if (file.Type == "LOG")
                    {
                        // Log-file rows leave name, status and recovery model blank, so they read
                        // as belonging to the database row above them, provided the database's
                        // data file comes earlier in Files.
                        Cell dbCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);

                        Cell statusVal = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);

                        Cell recoveryModelVal = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                        Cell fileCell1 = OfficeWordAPIUtil.CreateCell(file.PhysicalName, HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);

                        Cell typeVal = OfficeWordAPIUtil.CreateCell(file.Type, HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);

                        Cell fileSizeVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.TotalSizeMb), HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);

                        Row rowTwo = new Row();
                        rowTwo.Add(dbCell);
                        rowTwo.Add(statusVal);
                        rowTwo.Add(recoveryModelVal);
                        rowTwo.Add(fileCell1);
                        rowTwo.Add(typeVal);
                        rowTwo.Add(fileSizeVal);

                        OfficeWordAPIUtil.AddRowToTable(table, rowTwo);
                    }
                }
            }
            
            // The text size is applied once every file row has been added.
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds a "Read" sub-heading and a four-column table per data file: database name, read
        /// stall milliseconds, number of reads and average read stall. Only files of type "ROWS"
        /// are listed.
        /// </summary>
        private static void AddIOReadTable(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
           
            // The "Read" key lets a custom template rename this sub-table or add text to it on its
            // own, apart from the parent Input/Output section.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Read", IL8NHelper._getstring(category, "S55", "Read"), "");

            // Two empty paragraphs separate this sub-table from the content before it. The Write,
            // Total and Database I/O tables use the same spacing.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc,sectionTitle, "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            Table table = OfficeWordAPIUtil.BasicTable();

            // Four equal column widths. The Write and Total tables use the same layout, so the
            // three tables line up.
            int[] columnWidths = new int[] { 25, 25, 25, 25 };

            Cell dbCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell stallCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S57", "IO Stalled Reads") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            Cell noReadsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S58", "Number of Reads"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);
            Cell avgCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Average Read Stall") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            Row first = new Row();
            first.Add(dbCell);
            first.Add(stallCell);
            first.Add(noReadsCell);
            first.Add(avgCell);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table
            foreach (Database db in data.Databases)
            {
                foreach (DatabaseFile file in db.Files)
                {
                    // Log files are left out of all the I/O tables, so these figures describe data
                    // files only.
                    if (file.Type == "ROWS")
                    {
                        Cell dbNameCell = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Cell stallCellVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.IoStallReadMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        Cell reads = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.NumReads), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                        Cell avgVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.AvgReadStallMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);

                        Row fie = new Row();
                        fie.Add(dbNameCell);
                        fie.Add(stallCellVal);
                        fie.Add(reads);
                        fie.Add(avgVal);

                       OfficeWordAPIUtil.AddRowToTable(table, fie);

                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);

        }

        /// <summary>
        /// Same layout as the Read table but with write figures: stalled write milliseconds, number
        /// of writes and average write stall, again for "ROWS" files only.
        /// </summary>
        private static void AddIOWriteTable(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
           
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Write", IL8NHelper._getstring(category, "S60", "Write"), "");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc,sectionTitle, "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 25, 25, 25, 25 };

            Cell dbCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell stallCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S61", "IO Stalled Writes") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            Cell noReadsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S62", "Number of Writes"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);
            Cell avgCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S63", "Average Writes Stall") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            Row first = new Row();
            first.Add(dbCell);
            first.Add(stallCell);
            first.Add(noReadsCell);
            first.Add(avgCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);


            // setup the data rows of the table
            foreach (Database db in data.Databases)
            {
                foreach (DatabaseFile file in db.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        Cell dbNameCell = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Cell stallCellVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.IoStallWriteMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        Cell stallVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.NumWrites), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                        Cell avgVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.AvgWriteStallMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);

                        Row fie = new Row();
                        fie.Add(dbNameCell);
                        fie.Add(stallCellVal);
                        fie.Add(stallVal);
                        fie.Add(avgVal);
                        

                       OfficeWordAPIUtil.AddRowToTable(table, fie);

                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);

        }

        /// <summary>
        /// Total I/O table per data file: total stall milliseconds, combined read and write count,
        /// and average stall, for "ROWS" files only.
        /// </summary>
        private static void AddIOTotalTable(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Total", IL8NHelper._getstring(category, "S64", "Total"), "");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 25, 25, 25, 25 };

            Cell dbCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell stallCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S65", "Total IO Stalls") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

            Cell noReadsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S66", "Number of Stalls"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);

            Cell avgCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S67", "Average IO Stall") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            Row first = new Row();
            first.Add(dbCell);
            first.Add(stallCell);
            first.Add(noReadsCell);
            first.Add(avgCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);


            // setup the data rows of the table
            foreach (Database db in data.Databases)
            {
                foreach (DatabaseFile file in db.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        Cell dbNameCell = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                        Cell stallCellVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.IoStallMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        // The "Number of Stalls" column is NumReads + NumWrites. For example, 1200
                        // reads and 300 writes give 1500.
                        Cell stallVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.NumReads + file.NumWrites), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                        Cell avgVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.AvgIoStallMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);

                        Row fie = new Row();
                        fie.Add(dbNameCell);
                        fie.Add(stallCellVal);
                        fie.Add(stallVal);
                        fie.Add(avgVal);

                        OfficeWordAPIUtil.AddRowToTable(table, fie);

                    }
                }
            }
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Shows each data file's TotalIo and its share of the TotalIo of all data files, as a
        /// percentage with two decimals. A first pass sums the total, and a second pass builds the
        /// rows.
        /// </summary>
        private static void AddDatabaseIOTable(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Database I/O", IL8NHelper._getstring(category, "S68", "Database I/O"), "");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc,sectionTitle, "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 34, 33, 33 };

            Cell dbCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell stallCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S69", "Total I/O") + "(MS)", HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            Cell noReadsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S70", "I/O Percent"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);

            Row first = new Row();
            first.Add(dbCell);
            first.Add(stallCell);
            first.Add(noReadsCell);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table
            long totalIo = 0;
            // First pass: sum TotalIo over every "ROWS" file of every database. The result is the
            // denominator for each percentage below.
            foreach (Database db in data.Databases)
            {
                foreach (DatabaseFile file in db.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        totalIo += file.TotalIo;
                    }
                }
            }

            // Second pass over the same files in the same order. Each file's share can only be
            // worked out once the full total is known.
            foreach (Database db in data.Databases)
            {
                foreach (DatabaseFile file in db.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        // When the total is 0 (no data files, or all reporting zero I/O), no data
                        // rows are added, which avoids dividing by zero. The table then holds only
                        // its header.
                        if (totalIo > 0)
                        {
                            // Percent = file I/O ÷ total I/O × 100, rounded to 2 decimals. For
                            // example, 250 out of 1000 gives 25. The values 1, 1 and 1 out of 3
                            // each give 33.33, so the rounded shares need not add up to exactly
                            // 100.
                            double iOpercent = (double)file.TotalIo / (double)totalIo * 100.0;
                            iOpercent = Math.Round(iOpercent, 2);
                            Cell dbNameCell = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
                            Cell stallCellVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(file.TotalIo), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                            Cell avgVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(iOpercent), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                            Row fie = new Row();
                            fie.Add(dbNameCell);
                            fie.Add(stallCellVal);
                            fie.Add(avgVal);

                            OfficeWordAPIUtil.AddRowToTable(table, fie);

                        }

                    }
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds the numbered Input/Output heading and any template text, then up to four sub-tables
        /// (Read, Write, Total, Database I/O). Each one can be turned off in the template
        /// separately.
        /// </summary>
        private static void AddIO(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Input/Output", IL8NHelper._getstring(category, "S71", "Input/Output"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            

            // Unlike the other sections, the body text here is added through
            // AddNewlineSectionTextIfNotNullEmpty with no empty paragraph before it.
            OfficeWordAPIUtil.AddNewlineSectionTextIfNotNullEmpty(doc, sectionText);
        
            // Sub-sections are checked in a fixed order, and each builder appends to the body as
            // it runs, so this order is the page order.
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Read"))
            {
                AddIOReadTable(doc, data, serverDetailReportVariables);
            }
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Write"))
            {
                AddIOWriteTable(doc, data, serverDetailReportVariables);
            }
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Total"))
            {
                AddIOTotalTable(doc, data, serverDetailReportVariables);
            }
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Database I/O"))
            {
                AddDatabaseIOTable(doc, data, serverDetailReportVariables);
            }
        }

        /// <summary>
        /// Builds the CPU-by-database pie chart from each database's CpuPercent, truncated to whole
        /// numbers and made to add up to 100. The chart style depends on the report style's chart
        /// quality.
        /// </summary>
        private static void AddCpuUsageByDatabasePieChart(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            // SortedDictionary keeps the slices in key order by database name. That ordering also
            // decides which slice gets the rounding remainder below. A duplicate database name
            // makes Add throw.
            SortedDictionary<string, int> dataSet = new SortedDictionary<string, int>();

            int totalPct = 0;

            foreach (Database db in data.Databases)
            {
                // Databases with zero CPU time get no slice. AddCpuUsageByDatabaseTable uses the
                // same filter, so the chart and table list the same databases.
                if (db.CpuTimeMs == 0)
                {
                    continue;
                }

                // Truncation drops the fraction. For example, 33.7 becomes 33 and 65.9 becomes 65.
                int value = Convert.ToInt32(Math.Truncate(db.CpuPercent));
                totalPct += value;
                dataSet.Add(db.Name, value);
            }
            // If the truncated values add up to less than 100, the shortfall goes to the first
            // slice in key order. In the example above the total is 98, so the alphabetically
            // first database gets 2 more (33 → 35). If the total is already 100 or more, nothing
            // changes.
            if(totalPct < 100 && dataSet.Count() > 0)
            {
                string key = dataSet.Keys.ElementAt(0);
                dataSet[key] = dataSet[key] + (100 - totalPct);
            }

            // The chart helpers take a plain Dictionary, so the sorted set is copied. The values
            // stay the same.
            Dictionary<string, int> dataSet2 = dataSet.ToDictionary(x => x.Key, x => x.Value);

            // Exactly one of three chart styles is drawn. Legacy uses the smaller chart at its own
            // size. Standard2D and Transparent3D use the larger chart with the style's alpha
            // value, the boolean choosing the 3D form. Any other quality value adds no chart.
            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var cpuPie = ChartsAndGraphs.PieChart(dataSet2, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(cpuPie, HorizontalAlignmentType.Center));
                // The image is disposed only after GetParagraphFromImage has built the paragraph
                // from it, so the bitmap stays valid while it is being embedded.
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var cpuPie = ChartsAndGraphs.PieChartBigger(dataSet2, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"), false, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                // The larger chart is embedded at width 640 and one third of the image's pixel
                // height. The same scaling is used for every "Bigger" chart in this report.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640,(cpuPie.Height/3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var cpuPie = ChartsAndGraphs.PieChartBigger(dataSet2, IL8NHelper._getstring(category, "S72", "CPU Usage by Database"), true, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640, (cpuPie.Height / 3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            
           
        }

        /// <summary>
        /// Three-column table of databases with non-zero CPU time: name, CPU time in milliseconds
        /// and CPU percentage. Rows are sorted by percentage from lowest to highest.
        /// </summary>
        private static void AddCpuUsageByDatabaseTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 34, 33, 33 };

            Cell dbCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Database Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell cpuTime = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S73", "CPU Time"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

            Cell cpuTimePct = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S74", "CPU Time Percentage"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);

            Row first = new Row();
            first.Add(dbCell);
            first.Add(cpuTime);
            first.Add(cpuTimePct);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            var sorted = data.Databases;
            // OrderBy sorts ascending and keeps equal percentages in their original order. ToList
            // builds a new list, so data.Databases keeps its own order for the other sections.
            sorted = sorted.OrderBy(x => x.CpuPercent).ToList();
            foreach (Database db in sorted)
            {
                if (db.CpuTimeMs == 0)
                {
                    continue;
                }

                // The percentage cell shows the full CpuPercent value as text, not the truncated
                // whole number used in the pie chart.
                Cell nameVal = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell value = OfficeWordAPIUtil.CreateCell(Convert.ToString(db.CpuTimeMs), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                Cell pct = OfficeWordAPIUtil.CreateCell(Convert.ToString(db.CpuPercent),HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);

                Row row = new Row();
                row.Add(nameVal);
                row.Add(value);
                row.Add(pct);
                

                OfficeWordAPIUtil.AddRowToTable(table, row);

            }
            
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);

           
        }

        /// <summary>
        /// Draws a line chart of CPU utilization over time, or an italic "no data" message when the
        /// history list is null or empty.
        /// </summary>
        private static void AddCpuUsageHistoryChart(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            SortedDictionary<DateTime, int> dataSet = new SortedDictionary<DateTime, int>();
            // Without this early return, a null history would throw in the foreach below. An empty
            // one would reach the chart helper with no points.
            if (data.CpuUtilizationHistory == null || data.CpuUtilizationHistory.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S75", "No Cpu Utilization Data could be detected."), HorizontalAlignmentType.Left, false, true, false);
                return;
            }

            foreach (Utilization util in data.CpuUtilizationHistory)
            {
                // Samples are keyed and sorted by EventTime. Two samples with the same timestamp
                // make Add throw, and the outer catch then ends the report.
                dataSet.Add(util.EventTime, util.UtilizationPct);
            }
            // The three chart quality branches mirror those in AddCpuUsageByDatabasePieChart:
            // legacy line chart at its own size, or the larger 2D or 3D line chart scaled to width
            // 640.
            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var cpuPie = ChartsAndGraphs.CpuUsageHistoryLineChart(dataSet, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(cpuPie, HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var cpuPie = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(dataSet, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"), false, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640, (cpuPie.Height / 3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var cpuPie = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(dataSet, IL8NHelper._getstring(category, "S76", "CPU Utilization History (Last 4 Hours)"), true, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640, (cpuPie.Height / 3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
           
        }
        
        /// <summary>
        /// Two-column table with a header row and one row per CpuUtilizationHistory entry. This
        /// table is added to the body without TableTextSize.
        /// </summary>
        private static void AddCpuUsageHistoryTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 50 };

            Cell timeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S77", "CPU Utilization Time"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell pctCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S78", "Utilization Percentage"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

            Row first = new Row();
            first.Add(timeCell);
            first.Add(pctCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table
            foreach (Utilization util in data.CpuUtilizationHistory)
            {
                Cell timeVal = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S77", "CPU Utilization Time"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell pctVal = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S78", "Utilization Percentage"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

                Row row = new Row();
                row.Add(timeVal);
                row.Add(pctVal);
                

                OfficeWordAPIUtil.AddRowToTable(table, row);

            }

            doc.Body.Add(table);
            
        }

        /// <summary>
        /// Builds the CPU section: numbered heading, optional template text, the CPU-by-database
        /// pie chart, the per-database table, then the utilization history chart, with empty
        /// paragraphs between them.
        /// </summary>
        private static void AddCpu(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";

            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "CPU", "CPU", "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The pie chart comes before the table, and both use the same non-zero CPU time
            // filter, so the slices and rows cover the same databases.
            AddCpuUsageByDatabasePieChart(doc, data,serverDetailReportVariables);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // cpu usage by db table
            AddCpuUsageByDatabaseTable(doc, data);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //cpu history line chart
            AddCpuUsageHistoryChart(doc, data, serverDetailReportVariables);
        }

        /// <summary>
        /// Builds a two-slice memory pie: SQL Server's MemoryUsageMb against "Other". "Other" is
        /// physical RAM minus SQL usage when RAM can be parsed, and otherwise the host's available
        /// RAM.
        /// </summary>
        private static void AddPhysicalMemoryPieChart(WordDocument doc,  NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            SortedDictionary<string, int> dataSet = new SortedDictionary<string, int>();
            
            int physicalMemoryMb = 0;
            try
            {
                // Ram is stored as text. A null host, or text that is not an integer, is caught
                // and leaves the value at 0, which switches to the fallback below.
                physicalMemoryMb = Convert.ToInt32(data.HostComputer.Ram );
                
            }
            catch (Exception)
            {

            }

            int ramAvailable = 0;
            try
            {
                // Wrapped separately so that a null HostComputer leaves this at 0 instead of
                // stopping the chart.
                ramAvailable = data.HostComputer.RamAvailableMb;

            }
            catch (Exception)
            {
            }
            
            
            // The SQL Server slice is always added, even when HostComputer is missing, because it
            // comes from data itself.
            dataSet.Add(IL8NHelper._getstring(category, "S79", "SQL Server"), data.MemoryUsageMb);
            // Zero physical memory means the Ram value was missing or unreadable. The host's
            // available MB is then used as the "Other" slice instead of a subtraction.
            if(physicalMemoryMb == 0)
            {
                dataSet.Add(IL8NHelper._getstring(category, "S80", "Other"), ramAvailable);
            }
            else
            {
                // For example, Ram "16384" and MemoryUsageMb 4096 give an "Other" slice of 12288.
                dataSet.Add(IL8NHelper._getstring(category, "S80", "Other"), physicalMemoryMb - data.MemoryUsageMb);
            }
           

            // Copied to the plain Dictionary type the chart helpers take. The two-slice content
            // stays the same.
            Dictionary<string, int> dataSet2 = dataSet.ToDictionary(x => x.Key, x => x.Value);

            // Same three chart quality branches as the other charts: legacy pie at its own size,
            // or the larger 2D or 3D pie scaled to width 640.
            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var cpuPie = ChartsAndGraphs.PieChart(dataSet2, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(cpuPie, HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var cpuPie = ChartsAndGraphs.PieChartBigger(dataSet2, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)", false, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640, (cpuPie.Height / 3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var cpuPie = ChartsAndGraphs.PieChartBigger(dataSet2, IL8NHelper._getstring(category, "S81", "SQL Server Memory Usage") + " (%)", true, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(cpuPie, 640, (cpuPie.Height / 3), HorizontalAlignmentType.Center));
                cpuPie.Dispose();
            }

        }

        /// <summary>
        /// Two-column label/value table of host and SQL Server memory figures: physical, available,
        /// page file total and available, system cache, memory state, SQL usage and utilization,
        /// and available commit limit. HostComputer must be non-null, because its members are read
        /// directly here.
        /// </summary>
        private static void AddPhysicalMemoryTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 50 };
            // setup the data rows of the table
            string physicalMemory = string.Empty;
            // An empty or null Ram string becomes an empty cell, while the numeric host fields
            // below are always converted to text.
            if (!string.IsNullOrEmpty(data.HostComputer.Ram))
            {
                physicalMemory = data.HostComputer.Ram;
            }
            Cell nameVal = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S42", "Physical Memory")+" (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell value = OfficeWordAPIUtil.CreateCell(physicalMemory, HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row first = new Row();
            first.Add(nameVal);
            first.Add(value);

            OfficeWordAPIUtil.AddRowToTable(table, first);

            Cell nameValue = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S83", "Available Memory") + " (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            // Each numeric field is turned to text with Convert.ToString under the en-US culture
            // set by the generator.
            Cell pctCell = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.HostComputer.RamAvailableMb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row second = new Row();
            second.Add(nameValue);
            second.Add(pctCell);

            OfficeWordAPIUtil.AddRowToTable(table, second);



            Cell nameRow = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S84", "Total Page File") + " (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell pageFile = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.HostComputer.PageFileMb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row third = new Row();
            third.Add(nameRow);
            third.Add(pageFile);


            OfficeWordAPIUtil.AddRowToTable(table, third);

            Cell nameValu = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S85", "Available Page File") + " (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell nameVla = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.HostComputer.PageFileAvailableMb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row fourth = new Row();
            fourth.Add(nameValu);
            fourth.Add(nameVla);

            OfficeWordAPIUtil.AddRowToTable(table, fourth);

            Cell nameVal3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S86", "System Cache"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell nameVal2 = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.HostComputer.SystemCacheMb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row five = new Row();
            five.Add(nameVal3);
            five.Add(nameVal2);

            OfficeWordAPIUtil.AddRowToTable(table, five);

            Cell nameVal4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S87", "System Memory State"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            // A null memory state is shown as an empty cell through the ?? operator.
            Cell nameVal1 = OfficeWordAPIUtil.CreateCell(data.HostComputer.SystemMemoryState ?? "", HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row six = new Row();
            six.Add(nameVal4);
            six.Add(nameVal1);

            OfficeWordAPIUtil.AddRowToTable(table, six);

            Cell nameVal5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S88", "SQL Server Memory Usage") + " (MB)", HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell nameVal6 = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.MemoryUsageMb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row sev = new Row();
            sev.Add(nameVal5);
            sev.Add(nameVal6);

            OfficeWordAPIUtil.AddRowToTable(table, sev);

            Cell nameVal7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S89", "SQL Server Memory Utilization"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]); 
            // The percentage is written with ToString() and no format, so the number of decimals
            // depends on the stored value.
            Cell nameVal8 = OfficeWordAPIUtil.CreateCell(data.MemoryUtilizationPercentage.ToString(), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row eight = new Row();
            eight.Add(nameVal7);
            eight.Add(nameVal8);

            OfficeWordAPIUtil.AddRowToTable(table, eight);

            Cell nameVal9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S90", "Available Commit Limit") + " (KB)",HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            // This row is in KB, unlike the MB rows above, as its label says.
            Cell nameVal10 = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.AvailableCommitLimitKb), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
            Row ninth = new Row();
            ninth.Add(nameVal9);
            ninth.Add(nameVal10);

            OfficeWordAPIUtil.AddRowToTable(table, ninth);


            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
            
        }

        /// <summary>
        /// Builds the Physical Memory section: numbered heading, optional template text, the memory
        /// pie chart, an empty paragraph, then the memory details table.
        /// </summary>
        private static void AddPhysicalMemory(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
           

            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Physical Memory", IL8NHelper._getstring(category, "S20", "Physical Memory"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            AddPhysicalMemoryPieChart(doc,data, serverDetailReportVariables);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            AddPhysicalMemoryTable(doc, data);

        }
        //C# Wait Types
        private static void AddWaitTypeTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            // Two-column summary of wait statistics: a header row with the signal-wait (CPU) and
            // resource-wait percentage labels, and one data row with the two values.
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 50 };

            
            Cell signalWaits = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S91", "Signal Waits (CPU) Percentage"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell resourceWaits = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S92", "Resource Waits Percentage"), HorizontalAlignmentType.Right, true, false, false, columnWidths[1]);

            Row first = new Row();
            first.Add(signalWaits);
            first.Add(resourceWaits);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table

            Cell signalWaitsPct = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.SignalWaitsPct), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            // The two values are turned to text with Convert.ToString under the en-US culture. The
            // first cell is bold and left-aligned, and the second is right-aligned like its
            // header.
            Cell resourceWaitsPct = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.ResourceWaitsPct), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row timeVal = new Row();
            timeVal.Add(signalWaitsPct);
            timeVal.Add(resourceWaitsPct);

            OfficeWordAPIUtil.AddRowToTable(table, timeVal);


            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Three-column table of wait types with wait time in seconds and percentage. Rows are
        /// de-duplicated by the pair of type and time, while the order of data.Waits is kept.
        /// </summary>
        private static void AddWaitTypeDetailTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 25,25 };


            Cell waitTypeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S93", "Wait Type"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell waitTimeCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S94", "Wait Time (seconds)"), HorizontalAlignmentType.Right, true, false, false, columnWidths[1]);

            Cell waitPctCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S95", "Wait Time Percentage"), HorizontalAlignmentType.Right, true, false, false, columnWidths[2]);

            Row first = new Row();
            first.Add(waitTypeCell);
            first.Add(waitTimeCell);
            first.Add(waitPctCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table
            Dictionary<string, Dictionary<decimal, decimal>> waits = new Dictionary<string, Dictionary<decimal, decimal>>();
            // The nested dictionary records each wait type and the TimeSeconds values already
            // shown for it, so repeats can be spotted in one pass.
            foreach (Wait wait in data.Waits)
            {
                bool isAdded = false;
                // A type not seen before is registered with an empty set of times. The check below
                // then also adds the time, so the first entry for any type always gives a row.
                if (!waits.ContainsKey(wait.Type))
                {
                    waits.Add(wait.Type, new Dictionary<decimal, decimal>());
                    isAdded = true;
                }
                // A row is added whenever this TimeSeconds has not yet been seen for this type.
                // For example, entries (X, 10), (X, 10), (X, 12) give rows for X at 10 and X at 12
                // only. A repeated pair is skipped even if its percentage differs.
                if (!waits[wait.Type].ContainsKey(wait.TimeSeconds))
                {
                    waits[wait.Type].Add(wait.TimeSeconds, wait.Percentage);
                    isAdded = true;
                }
                // One flag covers both cases above, new type or new time. A row is written exactly
                // when a new pair was recorded.
                if (isAdded)
                {
                    Cell valCell = OfficeWordAPIUtil.CreateCell(wait.Type, HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                    Cell timeVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(wait.TimeSeconds), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
                    Cell pctVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(wait.Percentage), HorizontalAlignmentType.Right, false, false, false, columnWidths[2]);

                    Row row = new Row();
                    row.Add(valCell);
                    row.Add(timeVal);
                    row.Add(pctVal);

                    OfficeWordAPIUtil.AddRowToTable(table, row);

                }
            }
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the Wait Types section: numbered heading, optional template text, the summary
        /// percentage table, an empty paragraph, then the per-type detail table.
        /// </summary>
        private static void AddWaitTypes(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";

            
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Wait Types", IL8NHelper._getstring(category, "S22", "Wait Types"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            // The summary comes first so the signal and resource split is read before the detailed
            // list.
            AddWaitTypeTable(doc, data);

            OfficeWordAPIUtil.AddEmptyParagraph(doc,1);

            AddWaitTypeDetailTable(doc, data);
        }

        /// <summary>
        /// Two-column label/value table of three task averages: total tasks, runnable tasks and
        /// pending disk I/O, each turned to text with Convert.ToString.
        /// </summary>
        private static void AddTasksTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 50 };

            Cell avgCnt = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S96", "Average Tasks Count"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell avgTaskVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.TaskAvgCount), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row first = new Row();
            first.Add(avgCnt);
            first.Add(avgTaskVal);
            OfficeWordAPIUtil.AddRowToTable(table, first);


            Cell avgRunCnt = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S97", "Average Runnable Task Count"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell avgRunCountVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.TaskAvgRunnableTaskCount), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row second = new Row();
            second.Add(avgRunCnt);
            second.Add(avgRunCountVal);
            OfficeWordAPIUtil.AddRowToTable(table, second);

            Cell avgIoCntText = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Average Pending Disk I/O Count"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
            Cell avgIoCntVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(data.TaskAvgPendingDiskIoCount), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

            Row third = new Row();
            third.Add(avgIoCntText);
            third.Add(avgIoCntVal);

            OfficeWordAPIUtil.AddRowToTable(table, third);


            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the Tasks section: numbered heading, optional template text, then the task
        /// averages table.
        /// </summary>
        private static void AddTasks(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
           
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Tasks", IL8NHelper._getstring(category, "S23", "Tasks"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            AddTasksTable(doc, data);
        }

        /// <summary>
        /// Charts monthly full-backup sizes for the five databases with the largest projected size
        /// three months ahead. History points are placed relative to the run date, and three
        /// projected points are added per database. If no database has backup history, an italic
        /// message is written instead of a chart.
        /// </summary>
        private static void AddBackupLineChart(WordDocument doc, NetworkAssessment.SqlServer data, ServerDetailReportVariables serverDetailReportVariables)
        {
            SortedDictionary<string, SortedDictionary<DateTime, int>> dataSet = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
            // key:  backup size, value:  database names
            SortedDictionary<int, List<string>> predictions = new SortedDictionary<int, List<string>>();
            // The outer SortedDictionary maps database name to a date-sorted series. Databases
            // with no monthly backups are removed again below, so only databases with data reach
            // the ranking.
            foreach (Database db in data.Databases)
            {
                // The check avoids a duplicate-key error when two databases share a name. Their
                // points then go into the same series.
                if (!dataSet.ContainsKey(db.Name))
                {
                    dataSet.Add(db.Name, new SortedDictionary<DateTime, int>());
                }
                List<int> ys = new List<int>();
                // The sizes are also collected in list order in ys, which is the input for the
                // projection below.
                foreach (DatabaseBackup back in db.MonthlyFullBackups)
                {
                    // set the dates relative to the run date
                    // i.e. report month as next year, make this year
                    int yearDiff = data.RunDate.Year;
                    // Only a month number is stored, so the year is taken from the run date. A
                    // month later than the run month must belong to the previous year. For
                    // example, with a run in month 3, a backup for month 11 is dated to November
                    // of the year before, and one for month 2 stays in the run year.
                    if (back.Month > data.RunDate.Month)
                    {
                        yearDiff--;
                    }
                    // The string is built as month/1/year and parsed under the en-US culture set
                    // by the generator, so it reads as the first day of that month. Two backups
                    // with the same month in one database make the dated Add below throw.
                    DateTime date = DateTime.Parse(String.Format("{0}/{1}/{2}", back.Month, 1, yearDiff));
                    dataSet[db.Name].Add(date, back.UncompressedSizeMb);
                    ys.Add(back.UncompressedSizeMb);
                }

                // With no history there is nothing to project, so the empty series is dropped and
                // the database is skipped.
                if (ys.Count == 0)
                {
                    // remove if there are no results
                    dataSet.Remove(db.Name);
                    continue;
                }

                // calculate prediction
                long prediction1 = Utility.GetRegressionValueAtPointInFuture(ys, 1);
                // Projected sizes one, two and three steps ahead from
                // Utility.GetRegressionValueAtPointInFuture over the collected sizes. They are
                // cast to int before going into the chart series.
                long prediction2 = Utility.GetRegressionValueAtPointInFuture(ys, 2);
                long prediction3 = Utility.GetRegressionValueAtPointInFuture(ys, 3);
                // Projected points are dated one, two and three months after the run date, so they
                // follow every history point, which are all dated on or before the run month.
                dataSet[db.Name].Add(data.RunDate.AddMonths(1), (int)prediction1);
                dataSet[db.Name].Add(data.RunDate.AddMonths(2), (int)prediction2);
                dataSet[db.Name].Add(data.RunDate.AddMonths(3), (int)prediction3);

                // Databases are grouped by the third projection, the furthest one ahead. Several
                // databases with the same projected value share one list, in the order of
                // data.Databases.
                if (!predictions.ContainsKey((int)prediction3))
                {
                    predictions.Add((int)prediction3, new List<string>());
                }
                predictions[(int)prediction3].Add(db.Name);
            }

            // find top 5
            SortedDictionary<string, SortedDictionary<DateTime, int>> newDataSet = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
            // Walks the projected sizes from largest to smallest (Reverse over the ascending
            // sorted keys) and takes names until five are chosen. Ties are taken in list order, so
            // a tie at the cut-off keeps the earlier database.
            foreach (int iKey in predictions.Keys.Reverse())
            {
                List<string> dbNames = predictions[iKey];
                foreach (string dbName in dbNames)
                {
                    // The limit of five is checked per name, so a group is cut short once five
                    // series are chosen. newDataSet is itself sorted by name, so the chart lists
                    // the chosen five alphabetically, not by size.
                    if (newDataSet.Count < 5)
                    {
                        newDataSet.Add(dbName, dataSet[dbName]);
                    }
                }
            }
            // An empty selection means no database had monthly backup history, and the message
            // replaces the chart.
            if (newDataSet == null || newDataSet.Count == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S98", "No Backup Data could be detected."), HorizontalAlignmentType.Left, false, true, false);
                return;
            }
            // Same three chart quality branches as the other charts: legacy backup line chart at
            // its own size, or the larger 2D or 3D version scaled to width 640.
            if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = ChartsAndGraphs.GetBackupLineChart(newDataSet, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = ChartsAndGraphs.GetBackupLineChartBigger(newDataSet, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)", false, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, (chart.Height / 3), HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (serverDetailReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = ChartsAndGraphs.GetBackupLineChartBigger(newDataSet, IL8NHelper._getstring(category, "S99", "Top 5 Monthly Backup Size") + " (MB)", true, new Util.ChartSettings(serverDetailReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, (chart.Height / 3), HorizontalAlignmentType.Center));
                chart.Dispose();
            }
        }

        /// <summary>
        /// Five-column table with one row per database for its first recent full backup: name,
        /// finish date, uncompressed and compressed size in MB, and compression ratio. Finish dates
        /// more than 30 days before the run date are shown in red.
        /// </summary>
        private static void AddBackupTable(WordDocument doc, NetworkAssessment.SqlServer data, IReportStyle reportStyle)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
               
            int[] columnWidths = new int[] { 20, 20, 20, 20, 20 };

            HorizontalAlignmentType[] aligns = new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center };
            // set up the header row
            Cell dbName = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S56", "Database"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell finishDate = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S100", "Finish Date"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);

            Cell uncompressedSize = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S101", "Backup Size") + " (MB)", HorizontalAlignmentType.Center, true, false, false, columnWidths[2]);

            Cell compressedSize = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S102", "Compressed Backup Size") + " (MB)", HorizontalAlignmentType.Center, true, false, false, columnWidths[3]);

            Cell compressionRatio = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S103", "Compression Ratio"), HorizontalAlignmentType.Center, true, false, false, columnWidths[4]);

            Row first = new Row();
            first.Add(dbName);
            first.Add(finishDate);
            first.Add(uncompressedSize);
            first.Add(compressedSize);
            first.Add(compressionRatio);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // setup the data rows of the table
            foreach (Database db in data.Databases)
            {
                // Only the first entry of RecentFullBackups is used, because of the break at the
                // end of the loop body. A database with an empty list gets no row at all.
                foreach (DatabaseBackup back in db.RecentFullBackups)
                {
                    Cell nameVal = OfficeWordAPIUtil.CreateCell(db.Name, HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                    Cell finishVal = OfficeWordAPIUtil.CreateCell(back.FinishDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                    Cell uncompressedSizeVal =OfficeWordAPIUtil.CreateCell(Convert.ToString(back.UncompressedSizeMb), HorizontalAlignmentType.Center, false, false, false, columnWidths[2]);
                    Cell compressedSizeVal =OfficeWordAPIUtil.CreateCell(Convert.ToString(back.CompressedSizeMb), HorizontalAlignmentType.Center, false, false, false, columnWidths[3]);
                    Cell compressionRatioVal = OfficeWordAPIUtil.CreateCell(Convert.ToString(back.CompressionRatio), HorizontalAlignmentType.Center, false, false, false, columnWidths[4]);

                    Row row = new Row();
                    row.Add(nameVal);
                    row.Add(finishVal);
                    row.Add(uncompressedSizeVal);
                    row.Add(compressedSizeVal);
                    row.Add(compressionRatioVal);

                    OfficeWordAPIUtil.AddRowToTable(table, row);

                    // The cut-off is the run date minus 30 days, with the time of day kept, and
                    // the test is strictly "earlier than". A backup finishing exactly 30 days
                    // before the run, at the same time of day, is not marked. One finishing 31
                    // days before is.
                    if (back.FinishDate < data.RunDate.AddDays(-30))
                    {
                        OfficeWordAPIUtil.ColorCellText(finishVal, "red");
                    }

                    // Leaves after the first backup, so each database gives at most one row.
                    break;
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the Backup section: numbered heading and optional text, then the projected size
        /// chart and the most-recent-backups table, each of which the template can turn off
        /// separately.
        /// </summary>
        private static void AddBackup(WordDocument doc, NetworkAssessment.SqlServer data, IReportStyle reportStyle, ServerDetailReportVariables serverDetailReportVariables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            

            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Backup", IL8NHelper._getstring(category, "S104", "Backup"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);



            // The chart sub-section is followed by two empty paragraphs, and only when it is
            // included, so there is no extra gap when it is turned off.
            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Top Monthly Backup Size Graphic"))
            {
                AddBackupLineChart(doc, data, serverDetailReportVariables);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            if (CustomReportHelperNA.IncludeSection(serverDetailReportVariables.customReportTemplate, "Most Recent Backups"))
            {
                string sectionTitle1 = "";
                string sectionText1 = "";
               
                // Unlike the chart, this sub-section has default body text. It explains the 30-day
                // red highlight applied in AddBackupTable, so changing that rule means changing
                // this text as well.
                CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle1, ref sectionText1,"Most Recent Backups",IL8NHelper._getstring(category, "S105", "Most Recent Backups"),IL8NHelper._getstring(category, "S106", "The table below shows when the latest recorded backup occurred using SQL Server. Backup dates over 30 days from the time of the scan are highlighted in red. Please note that some databases may not need to be backed up regularly. This table only shows the last recorded time in SQL Server and does not account for external backup mechanisms."));

                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle1, "Heading 2");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText1);



                AddBackupTable(doc, data, reportStyle);
            }
        }

        /// <summary>
        /// Two-column table of login names and their session counts, with one row per entry in
        /// data.Logons in list order.
        /// </summary>
        private static void AddLoginsTable(WordDocument doc, NetworkAssessment.SqlServer data)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidths = new int[] { 50, 50 };
    

            Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S107", "Login Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);

            Cell cntCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S108", "Session Count"), HorizontalAlignmentType.Right, true, false, false, columnWidths[1]);


            Row first = new Row();
            first.Add(nameCell);
            first.Add(cntCell);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, first);

            // Each logon entry is written as it is, with no grouping, so a name that appears in
            // several entries appears on several rows.
            foreach (LogonEvent logon in data.Logons)
            {
                Cell nameVal = OfficeWordAPIUtil.CreateCell(logon.AccountName, HorizontalAlignmentType.Left, true, false, false, columnWidths[0]);
                Cell cnt = OfficeWordAPIUtil.CreateCell(Convert.ToString(logon.Count), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);

                Row row = new Row();
                row.Add(nameVal);
                row.Add(cnt);

                OfficeWordAPIUtil.AddRowToTable(table, row);

            }

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the Logins section, the last in the report: numbered heading, optional template
        /// text, then the logins table.
        /// </summary>
        private static void AddLogins(WordDocument doc, NetworkAssessment.SqlServer data, int count, ServerDetailReportVariables serverDetailReportVariables)
        {
            string sectionTitle = "";
            string sectionText = "";
            
            // The default title here comes from key "S109", while the TOC entry and bookmark for
            // this section use key "S25". The heading and its contents link are looked up
            // separately.
            CustomReportHelperNA.GetSectionTitleAndText(serverDetailReportVariables.customReportTemplate, ref sectionTitle, ref sectionText, "Logins", IL8NHelper._getstring(category, "S109", "Logins"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            AddLoginsTable(doc, data);
        }
    }
}
