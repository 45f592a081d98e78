/*
 * Renders a SQL Server routine health assessment from a SqlServer data object into a Word
 * document, and returns it as bytes or writes it to a file. Both wrappers create a
 * RoutineHealthReportVariables holder and call GenerateRoutineHealthReportDocument. That method
 * switches to en-US culture, adds headers, the cover page and a table of contents, then appends
 * each section the custom template includes, numbering them with a running counter. The holder
 * carries the template, the report style and the last included section id to every helper, and
 * that id decides whether a page break follows a section. Health scores are read once and shared
 * by the summary and detail builders.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Text;
using System.Threading.Tasks;
using Rect = System.Drawing.Rectangle;

using M = Independentsoft.Office.Word;
using MA = Independentsoft.Office.Word;

using MindFusion.Diagramming.Native;
using vd = MindFusion.Diagramming.Export.Visio;
using Independentsoft.Office.Word.Sections;
using Shape = MindFusion.Diagramming.Shape;
using System.Windows.Forms.DataVisualization.Charting;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MindFusion.Gauges;
using Ionic.Zip;

using NetworkAssessment.IL8N;
using NetworkAssessment.Util.CustomReports;

using DColor = System.Drawing.Color;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using DrawingObject = Independentsoft.Office.Word.DrawingObject;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using VerticalAlignmentType = Independentsoft.Office.Word.VerticalAlignmentType;
using BottomBorder = Independentsoft.Office.Word.BottomBorder;
using RightBorder = Independentsoft.Office.Word.RightBorder;
using StandardBorderStyle = Independentsoft.Office.Word.StandardBorderStyle;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Holds only static members and constants, so every call builds its document from the
    /// arguments and the RoutineHealthReportVariables holder passed along, never from instance
    /// state.
    /// </summary>
    public class RoutineHealthReport
    {


        /// <summary>
        /// Serves as the resource category for every IL8NHelper lookup in this class and as the
        /// fallback text for the header and cover title under key S1.
        /// </summary>
        public const string category = "Routine Health Report";
        
        /// <summary>
        /// Font family for the 18-point and 36-point fonts that GetBarChart creates.
        /// </summary>
        public const string _defaultFontName = "Calibri";

        /// <summary>
        /// Writes the report into an in-memory buffer and returns its contents, with the optional
        /// template carried in a fresh variables holder. GenerateRoutineHealthReportDocument
        /// catches its own exceptions, so a failure before doc.Save leaves the buffer empty and an
        /// empty array comes back instead of an exception.
        /// </summary>
        public static byte[] GenerateRoutineHealthReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            var routineHealthReportVariables = new RoutineHealthReportVariables();
            routineHealthReportVariables.customReportTemplate = passedCustomReportTemplate;
            // ToArray copies everything written to the buffer from offset zero, whatever the
            // stream position is after saving.
            MemoryStream output = new MemoryStream();
            GenerateRoutineHealthReportDocument(theme, reportStyle, output, data, routineHealthReportVariables);
            return output.ToArray();
        }

        /// <summary>
        /// Runs the same pipeline with no custom template and writes straight to fileName.
        /// FileMode.Create replaces any existing file, and the using block closes it even when
        /// generation failed and was caught, which leaves a zero-length file in that case.
        /// </summary>
        public static void GenerateRoutineHealthReportDocumentFile(ReportTheme theme, string fileName, IReportStyle reportStyle, SqlServer data)
        {
            var routineHealthReportVariables = new RoutineHealthReportVariables();
            routineHealthReportVariables.customReportTemplate = null;
            using (FileStream output = new FileStream(fileName, FileMode.Create))
            {
                GenerateRoutineHealthReportDocument(theme, reportStyle, output, data, routineHealthReportVariables);
            }
        }

        /// <summary>
        /// Builds the document in a fixed order: page setup, header and cover, page break, table of
        /// contents, then About, System Summary, Health Summary and Health Detail, each only when
        /// the template includes it. The caller owns outStream: doc.Save writes to it once, and
        /// this method never closes it. The holder must already carry the template or null. This
        /// method fills in the style, the alternate row colour and the last included section id
        /// before any section helper reads them.
        /// </summary>
        public static void GenerateRoutineHealthReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            // Captured before the try so the caller's culture can be put back after both a
            // successful run and a caught failure.
            CultureInfo originalCultureInfo = Thread.CurrentThread.CurrentCulture;

            routineHealthReportVariables._reportStyle = reportStyle;
            // Read once from the style and cached on the holder next to it.
            routineHealthReportVariables.alternateRowColor = routineHealthReportVariables._reportStyle.GetAlternateRowColor();

          

            try
            {
                //when running in a culture with decimal comma seperator (like Denmark), the SQL System and 
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // Orientation and header padding go onto the shared style object before
                // SetHeadersAndFooters and AddCoverTable are called through that same object
                // further down.
                routineHealthReportVariables._reportStyle.IsLandscape = false;
                routineHealthReportVariables._reportStyle.HeaderPadding = 81;
                OfficeWordAPIUtil w = new OfficeWordAPIUtil(theme);
                NetworkAssessment.Reports.Util.ChartsAndGraphs cc = new ChartsAndGraphs(theme);

                // Every helper below appends to doc.Body in call order, so the order of the calls
                // is the order of the content in the output.
                M.WordDocument doc = new M.WordDocument();

                // A single section carries the margins and the portrait page size for the whole
                // document; no other section is created here.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                global::Independentsoft.Office.Word.Sections.Section section = new global::Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = routineHealthReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Headings added later refer to styles by name ("Heading 1", "Heading 2"), and
                // these definitions are installed before any such paragraph is added.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Localized defaults: the header uses keys S1 and S2 and the cover uses S1 and S3.
                // The template-aware lookups below replace all four, and each receives the same
                // localized string as its fallback argument.
                string reportNameForHeader1 = IL8NHelper._getstring(RoutineHealthReport.category, "S1", RoutineHealthReport.category);
                string reportNameForHeader2 = IL8NHelper._getstring(RoutineHealthReport.category, "S2", "SQL SERVER ASSESSMENT");
                string reportNameForCoverpage1 = IL8NHelper._getstring(RoutineHealthReport.category, "S1", RoutineHealthReport.category);
                string reportNameForCoverpage2 = IL8NHelper._getstring(RoutineHealthReport.category, "S3", "SQL Server Assessment");


                // Each slot name such as "Header Title" is looked up against the template, with
                // the localized string passed as the value to use otherwise.
                reportNameForHeader1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                   routineHealthReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(RoutineHealthReport.category, "S1", RoutineHealthReport.category)
                   );

                reportNameForHeader2 = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    routineHealthReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(RoutineHealthReport.category, "S2", "SQL SERVER ASSESSMENT")
                    );

                reportNameForCoverpage1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                  routineHealthReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(RoutineHealthReport.category, "S1", RoutineHealthReport.category)
                  );

                reportNameForCoverpage2 = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    routineHealthReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(RoutineHealthReport.category, "S3", "SQL Server Assessment")
                    );

                // The header and footer get the two header strings. The cover receives its names
                // through ReportName, assessment text first and title second, so that assignment
                // has to happen before AddCoverTable.
                routineHealthReportVariables._reportStyle.SetHeadersAndFooters(doc, reportNameForHeader1, reportNameForHeader2);
                routineHealthReportVariables._reportStyle.ReportName = new List<string>() {  reportNameForCoverpage2, reportNameForCoverpage1 };
                routineHealthReportVariables._reportStyle.AddCoverTable(doc);

                // Separates the cover from the table of contents; TableOfContents ends with its
                // own page break.
                OfficeWordAPIUtil.AddPageBreak(doc);
               
                //Adding Table of Contents
                TableOfContents(doc, routineHealthReportVariables);

                // Set after the table of contents and before any section. Each section compares it
                // with its own fixed id so that the final included section ends without a page
                // break or extra spacing.
                routineHealthReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(routineHealthReportVariables.customReportTemplate);

               
               
                // Running top-level section number, advanced only for sections that are actually
                // emitted, the same way TableOfContents numbers its entries. Example: with About
                // excluded, System Summary becomes 1 and Health Summary 2.
                int count = 1;
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "About this Report"))
                {
                    // Two localized paragraphs make up the default body text; a template can
                    // replace the title and the text as a whole.
                    string about1 = IL8NHelper._getstring(RoutineHealthReport.category, "S21", "This report assesses the health of the SQL Server using three major categories.  These include settings, file, and resources.  Setting health looks for configuration issues that may go against prescribed best practices.   File health looks at how the database interacts with the file system, looking for adequate space and compares the current configuration versus best practices.  Resource health looks to ensure adequate resources are available to operate the SQL Server optimally and looks for indicators pointing to performance issues.  Resource health comprises of three sub-categories - wait health, task health, and memory health.   Wait health deals with issues with database processing waits and delays.  Task health validates that scheduled tasks and jobs are working optimally.  Memory health looks to ensure adequate memory is available to run the SQL Server properly.");

                    string about2 = IL8NHelper._getstring(RoutineHealthReport.category, "S22", "The assessed health is based on published best practices from Microsoft and other resources.  They are only generalizations and there can be instances where violating a best practice may be necessary and even desirable.  Please consult a SQL Server DBA for further analysis and evaluation.");

                    // Joined with a blank line between them, and AddParagraphPreserveNewlines
                    // below keeps those breaks in the output.
                    string aboutText = about1 + Environment.NewLine + Environment.NewLine + about2;
                    string aboutTitle = "";
                    string aboutTextIntroduction = "";

                    // Fills aboutTitle and aboutTextIntroduction through ref parameters from the
                    // template, with the localized title (S6) and the joined default text passed
                    // as the fallbacks.
                    CustomReportHelperNA.GetSectionTitleAndText(
                        routineHealthReportVariables.customReportTemplate, ref aboutTitle, ref aboutTextIntroduction, "About this Report", IL8NHelper._getstring(RoutineHealthReport.category, "S6", "About this Report"), aboutText);

                    // The bookmark name (S5) must equal the target of the About entry in
                    // TableOfContents for that link to resolve. It is placed just before the
                    // heading so the link lands on it.
                    OfficeWordAPIUtil.AddBookmark(
                        IL8NHelper._getstring(RoutineHealthReport.category, "S5", "AboutThisReport"),
                        doc, null, null
                        );

                    // The heading is prefixed with the section number, for example "1 - About this
                    // Report".
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + aboutTitle, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, aboutTextIntroduction, HorizontalAlignmentType.Left, false, false, false);

                    // Compared against the fixed section id, not the possibly customized title, so
                    // renaming a section in the template does not change break behaviour.
                    if (!routineHealthReportVariables.lastIncludedSectionId.Equals("About this Report"))
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;

                }







                // AddSqlServerSystemSummary adds its own trailing page break, so none is added
                // here. Bookmark S7 pairs with the System Summary entry in the table of contents.
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark(
                        IL8NHelper._getstring(RoutineHealthReport.category, "S7", "SystemSummary"),
                        doc, null, null
                        );

                    AddSqlServerSystemSummary(doc, data, routineHealthReportVariables, count);
                    count++;
                }




                 // Both flags are read up front because the four health scores are shared by the
                 // summary and the detail sections and are computed only when at least one of them
                 // is present.
                 bool includeSection1 = CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary");
                 bool includeSection2 = CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail");


                if (includeSection1 || includeSection2)
                {
                    // Raw category scores. The summary and detail helpers rescale the settings,
                    // file and resource scores to ten points (dividing by 7, 6 and 3) before
                    // drawing meters; the agent score is drawn as given.
                    int settingsHealthScore = data.GetSettingsHealthScore();
                    int fileHealthScore = data.GetFileHealthScore();
                    int resourceHealthScore = data.GetResourceHealthScore();
                    int agentHealthScore = data.GetAgentHealthScore();


                    if (includeSection1)
                    {
                        // Bookmark S11 is the target of the Health Summary entry in the table of
                        // contents.
                        OfficeWordAPIUtil.AddBookmark(
                            IL8NHelper._getstring(RoutineHealthReport.category, "S11", "ServerSummary"),
                            doc, null, null
                            );
                        AddSqlServerRiskSummary(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables, count);
                        // A page break follows the summary unless it is the last included section,
                        // for example when Health Detail is excluded.
                        if (!routineHealthReportVariables.lastIncludedSectionId.Equals("SQL Server Health Summary"))
                            OfficeWordAPIUtil.AddPageBreak(doc);
                        count++;
                    }


                    // Health Detail places its own bookmark and subsections, and count is not
                    // advanced after it because no top-level section follows.
                    if (includeSection2)
                    {
                        AddSqlServerHealthDetail(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables, count);
                    }
                }


                // Runs after all content is added, so breaks or blank paragraphs left at the very
                // end by the final section can be removed before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // The only write to outStream; if anything above throws, nothing is saved.
                doc.Save(outStream);




            }
            catch (Exception ex)
            {
                // Exceptions are printed to the console and not rethrown, so callers see no error;
                // the byte and file wrappers then produce empty output.
                Console.WriteLine(ex.ToString());
            }

            // Restores the caller's thread culture after both the successful path and the catch
            // block.
            Thread.CurrentThread.CurrentCulture = originalCultureInfo;

        }






        /// <summary>
        /// Writes the table of contents as hyperlinks to bookmarks that the section builders place
        /// later, then a page break. It repeats the inclusion checks and numbering of
        /// GenerateRoutineHealthReportDocument and AddSqlServerHealthDetail. Adding, removing or
        /// reordering a section there therefore needs the same change here, or the numbers and
        /// bookmark targets stop matching the body.
        /// </summary>
        public static void TableOfContents(M.WordDocument doc, RoutineHealthReportVariables routineHealthReportVariables)
        {


            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(RoutineHealthReport.category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Numbering mirrors the body: count advances only for included entries, so each number
            // shown matches its heading.
            int count = 1;

            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "About this Report"))
            {
                // The displayed title comes from the template lookup, while the bookmark name is a
                // fixed localized key. The body must place a bookmark with the same key for each
                // entry.
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "About this Report",
                       IL8NHelper._getstring(RoutineHealthReport.category, "S6", "About this Report")
                       );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S5", "AboutThisReport"),
                    title, count + " - ", doc);

                count++;
            }



            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary",
                       IL8NHelper._getstring(RoutineHealthReport.category, "S8", "SQL Server System Summary")
                       );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S7", "SystemSummary"),
                    title, count + " - ", doc);

                count++;
            }


            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary",
                       IL8NHelper._getstring(RoutineHealthReport.category, "S9", "SQL Server Health Summary")
                       );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S11", "ServerSummary"),
                    title, count + " - ", doc);

                count++;
            }

            // count is not advanced after the Health Detail entry, so the subsection entries below
            // reuse it as their major number, for example 4.1 and 4.2 when all earlier sections
            // are present.
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail",
                       IL8NHelper._getstring(RoutineHealthReport.category, "S10", "SQL Server Health Detail")
                       );

                // Links to bookmark S12, which AddSqlServerHealthDetail places before its heading.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S12", "ServerDetail"),
                    title, count + " - ", doc);
            }




            // Subsection entries are numbered count.innerCount, and each checks only its own
            // section id. They pass an extra trailing argument 1 that the top-level entries omit.
            int innerCount = 1;
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Settings Health"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Settings Health",
                         IL8NHelper._getstring(RoutineHealthReport.category, "S14", "Settings Health")
                         );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S13", "SettingsHealth"),
                    title, count + "." + innerCount + " - ", doc, 1);

                innerCount++;
            }

            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "File Health"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "File Health",
                        IL8NHelper._getstring(RoutineHealthReport.category, "S16", "File Health")
                        );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S15", "FileHealth"), 
                    title, count + "." + innerCount + " - ", doc, 1);

                innerCount++;
            }


            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Resource Health"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Resource Health",
                         IL8NHelper._getstring(RoutineHealthReport.category, "S18", "Resource Health")
                         );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S17", "ResourceHealth"), 
                    title, count + "." + innerCount + " - ", doc,1);

                innerCount++;
            }


            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health",
                        IL8NHelper._getstring(RoutineHealthReport.category, "S20", "SQL Server Agent Health")
                        );

                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(RoutineHealthReport.category, "S19", "AgentHealth"), 
                    title, count + "." + innerCount + " - ", doc, 1);

                innerCount++;
            }

            // Closes the contents page so the first section starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }


        /// <summary>
        /// Colours a table's rows in place. Row 0 gets a blue fill and white text in its first cell
        /// only. Odd-numbered rows after it get a light stripe, and even-numbered rows keep their
        /// existing fill. Example: five rows give the header at index 0 and stripes at 1 and 3.
        /// </summary>
        private static void ApplyTableStyle(M.Tables.Table table)
        {
            System.Drawing.Color headerColor = System.Drawing.Color.FromArgb(68, 114, 196);
            System.Drawing.Color stripeColor = System.Drawing.Color.FromArgb(217, 226, 243);

            int rowCount = 0;
            // rowCount supplies the position that SetRowColor takes, since that call addresses a
            // row by index rather than by the row object.
            foreach (M.Tables.Row row in table.Content)
            {
                if (rowCount == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, headerColor);
                    OfficeApiUtil.SetCellTextColor(row, 0, System.Drawing.Color.White);
                }
                else if (rowCount % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, stripeColor);
                }

                rowCount++;
            }
        }


        /// <summary>
        /// Builds the two-column summary table: a title row spanning both columns, rows for version
        /// and the user, system and total database counts, and a total-jobs row. The counts are
        /// read directly from collections on data, and the title reads HostComputer.Domain.Name, so
        /// those objects must be non-null.
        /// </summary>
        private static void AddSqlServerSystemSummaryTable(M.WordDocument doc, SqlServer data)
        {

            M.Tables.Table table = OfficeWordAPIUtil.BasicTable();


            // Widths for the label and value columns, passed to every cell so that each row lines
            // up.
            int[] columnCitdhArray = new int[] { 30, 70 };

            // The title reads "SQL Server: " followed by the domain name, a slash and the machine
            // name. GridSpan 2 lets this one cell cover both columns of the rows below.
            M.Tables.Cell titleCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "SQL Server") + ": " + data.HostComputer.Domain.Name + "/" + data.MachineName, HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            titleCell.GridSpan = 2;
            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Add(titleCell);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            
            M.Tables.Cell rule1Header = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Version"), HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            // A null Version becomes an empty cell instead of failing.
            M.Tables.Cell rule1Result = OfficeWordAPIUtil.CreateCell(data.Version ?? "", HorizontalAlignmentType.Left, false, false, false, columnCitdhArray[1], "");

            M.Tables.Row row1 = new M.Tables.Row();
            row1.Add(rule1Header);
            row1.Add(rule1Result);
            OfficeWordAPIUtil.AddRowToTable(table, row1, 1);

            M.Tables.Cell rule2Header = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "User Databases"), HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            // The user and system counts come from SqlServer methods, while the total row below
            // counts data.Databases directly.
            M.Tables.Cell rule2Result = OfficeWordAPIUtil.CreateCell(data.GetUserDatabases().Count.ToString() + "", HorizontalAlignmentType.Left, false, false, false, columnCitdhArray[1], "");

            M.Tables.Row row2 = new M.Tables.Row();
            row2.Add(rule2Header);
            row2.Add(rule2Result);
            OfficeWordAPIUtil.AddRowToTable(table, row2, 1);

            M.Tables.Cell rule3Header = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S26", "System Databases"), HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            M.Tables.Cell rule3Result = OfficeWordAPIUtil.CreateCell(data.GetSystemDatabases().Count.ToString() + "", HorizontalAlignmentType.Left, false, false, false, columnCitdhArray[1], "");

            M.Tables.Row row3 = new M.Tables.Row();
            row3.Add(rule3Header);
            row3.Add(rule3Result);
            OfficeWordAPIUtil.AddRowToTable(table, row3, 1);

            M.Tables.Cell databasesHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Total Databases"), HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            M.Tables.Cell databasesResult = OfficeWordAPIUtil.CreateCell(data.Databases.Count.ToString() + "", HorizontalAlignmentType.Left, false, false, false, columnCitdhArray[1], "");

            M.Tables.Row databases = new M.Tables.Row();
            databases.Add(databasesHeader);
            databases.Add(databasesResult);
            OfficeWordAPIUtil.AddRowToTable(table, databases, 1);

            M.Tables.Cell jobsHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "Total Jobs"), HorizontalAlignmentType.Left, true, false, false, columnCitdhArray[0], "");
            M.Tables.Cell jobsResult = OfficeWordAPIUtil.CreateCell(data.Jobs.Count.ToString() + "", HorizontalAlignmentType.Left, false, false, false, columnCitdhArray[1], "");

            M.Tables.Row jobs = new M.Tables.Row();
            jobs.Add(jobsHeader);
            jobs.Add(jobsResult);
            // The jobs row is added through AddTotalRowToTable rather than AddRowToTable like the
            // rows above.
            OfficeWordAPIUtil.AddTotalRowToTable(table, jobs);

            // Styling and text size are applied only after all rows exist, and then the table is
            // appended to the body.
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

        }


        /// <summary>
        /// Charts the five databases with the largest total data-file size. A database qualifies if
        /// it has at least one file of type "ROWS", and the break stops it from being added once
        /// per data file. Sizes come from GetDataFileTotalSize and are labelled in MB.
        /// </summary>
        private static void AddTop5DatabasesByDataFileSizeChart(M.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            var databasesWithDataFiles = new List<Database>();
            foreach (Database database in data.Databases)
            {
                foreach (DatabaseFile file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        databasesWithDataFiles.Add(database);
                        break;
                    }
                }
            }

            DatabaseDataFileSizeComparer comparer = new DatabaseDataFileSizeComparer();
            // Sorted with the data-file comparer before the dictionary is built; the final
            // top-five order is set by OrderByDescending below.
            databasesWithDataFiles.Sort(comparer);

            // Keyed by database name: Dictionary.Add throws ArgumentException on a repeated name,
            // and the outer catch would then abandon the whole report.
            var dictionary = new Dictionary<string, double>();
            foreach (Database database in databasesWithDataFiles)
            {
                dictionary.Add(database.Name, database.GetDataFileTotalSize());
            }

            // Keeps the five largest values, largest first. Fewer qualifying databases simply give
            // fewer bars, and none gives an empty dictionary.
            var top5Dictionary = dictionary.OrderByDescending(x => x.Value).Take(5).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            // Sizing value derived from the count of all qualifying databases, not just the five
            // drawn. Example: 12 databases give 12 * 27 + 45 = 369, and 2 give 99.
            var resizeBarByThisMuch = dictionary.Count() * 27 + 45;

            // The chart style follows the report's chart quality. Legacy embeds the image at its
            // own size; the other two scale it to 640 wide and a third of its pixel height.
            // Standard2D and Transparent3D differ only in the boolean passed to BarChartBigger,
            // and a quality that matches none of the three adds no chart.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = ChartsAndGraphs.BarChart(
                top5Dictionary, IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                // Each branch disposes the chart image right after its paragraph has been added to
                // the body.
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = ChartsAndGraphs.BarChartBigger(
                   top5Dictionary, IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, false,
                     new ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = ChartsAndGraphs.BarChartBigger(
                    top5Dictionary, IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, true,
                     new ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }

        }

        /// <summary>
        /// Counterpart of the data-file chart for log files: databases with any "LOG" file, sized
        /// by GetLogFileTotalSize, top five by size.
        /// </summary>
        private static void AddTop5DatabasesByLogFileSizeChart(M.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            var databasesWithLogFiles = new List<Database>();
            foreach (Database database in data.Databases)
            {
                foreach (DatabaseFile file in database.Files)
                {
                    if (file.Type == "LOG")
                    {
                        databasesWithLogFiles.Add(database);
                        break;
                    }
                }
            }

            DatabaseLogFileSizeComparer comparer = new DatabaseLogFileSizeComparer();
            databasesWithLogFiles.Sort(comparer);

            // Same duplicate rule as the data chart: a repeated database name makes Add throw.
            var dictionary = new Dictionary<string, double>();
            foreach (Database database in databasesWithLogFiles)
            {
                dictionary.Add(database.Name, database.GetLogFileTotalSize());
            }

            var top5Dictionary = dictionary.OrderByDescending(x => x.Value).Take(5).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // The offset is 40 here versus 45 in the data chart. Example: three databases give 3 *
            // 27 + 40 = 121.
            var resizeBarByThisMuch = dictionary.Count() * 27 + 40;

            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = ChartsAndGraphs.BarChart(
                top5Dictionary, IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = ChartsAndGraphs.BarChartBigger(
                   top5Dictionary, IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, false,
                     new ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = ChartsAndGraphs.BarChartBigger(
                    top5Dictionary, IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"),
                     IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", resizeBarByThisMuch, true,
                     new ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), null
                );
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }



        }

        /// <summary>
        /// Emits the System Summary body: a numbered heading, optional template text, the summary
        /// table, then the data-file and log-file charts, each preceded by a blank paragraph. The
        /// caller places the bookmark before this runs. The trailing page break is added here
        /// unless this is the last included section.
        /// </summary>
        private static void AddSqlServerSystemSummary(M.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables, int count)
        {
            string systemSummaryTitle = "";
            string systemSummaryText = "";

            // The default text is empty, so without template text the section shows only the
            // heading, table and charts.
            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref systemSummaryTitle, ref systemSummaryText,
                "SQL Server System Summary", IL8NHelper._getstring(category, "S8", "SQL Server System Summary"),
                ""
                );

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + systemSummaryTitle , "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // Skips the text and its newline when the text is null or empty, so the empty default
            // adds no stray paragraph.
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, systemSummaryText);

            AddSqlServerSystemSummaryTable(doc, data);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddTop5DatabasesByDataFileSizeChart(doc, data, routineHealthReportVariables);
            

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddTop5DatabasesByLogFileSizeChart(doc, data, routineHealthReportVariables);

            if (!routineHealthReportVariables.lastIncludedSectionId.Equals("SQL Server System Summary"))
                OfficeWordAPIUtil.AddPageBreak(doc);
        }



        /// <summary>
        /// Looks up a resource by name and casts it to Image. A resource that is not an Image makes
        /// the cast throw InvalidCastException, while a null lookup result passes through the cast
        /// as null.
        /// </summary>
        public static System.Drawing.Image GetImageResourceByName(string resourceName)
        {


            object obj = Properties.Resources.ResourceManager.GetObject(resourceName);
            System.Drawing.Image image = (System.Drawing.Image)obj;

            return image;
        }

        /// <summary>
        /// Adds a Heading 2 and a single meter for the combined score that data.GetHealthScore
        /// derives from the four category scores. That score goes to the meter without the
        /// ten-point rescaling the category meters get.
        /// </summary>
        private static void AddOverallHealth(M.WordDocument doc, SqlServer data,
            int settingsHealthScore, int fileHealthScore, int resourceHealthScore, int agentHealthScore,
            RoutineHealthReportVariables routineHealthReportVariables
            )
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S31", "Overall Health"), "Heading 2");

            // Overall Health Meter
            int healthScore = data.GetHealthScore(settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore);

            // Legacy embeds the meter at its natural size, while the bigger meters are scaled to
            // 640 wide and a third of their pixel height.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(healthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(healthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(healthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
        }

        /// <summary>
        /// Builds a two-column table with one row per category: a bold label on the left and a
        /// meter image on the right, sized 500 by 130 in every chart mode. The settings, file and
        /// resource scores are rescaled to ten points before drawing; the agent score is used as
        /// given.
        /// </summary>
        private static void AddCategoryHealth(M.WordDocument doc, SqlServer data, int settingsHealthScore,
            int fileHealthScore, int resourceHealthScore, int agentHealthScore,
            RoutineHealthReportVariables routineHealthReportVariables)
        {
            // Each raw score is divided by 7, 6 or 3, multiplied by 10 and rounded. Example:
            // settings 5 gives 7.14, so 7; files 4 gives 6.67, so 7; resources 2 gives 6.67, so 7.
            // With integer inputs none of these results lands exactly on .5, so the rounding mode
            // never decides a value.
            int settingsRankedScore = Convert.ToInt32(Math.Round(settingsHealthScore / 7.0 * 10, 0));
            int filesRankedScore = Convert.ToInt32(Math.Round(fileHealthScore / 6.0 * 10, 0));
            int resourcesRankedScore = Convert.ToInt32(Math.Round(resourceHealthScore / 3.0 * 10, 0));

            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

            // The label column gets 20 and the meter column 80 of the width units CreateCell
            // takes.
            int[] columnWidthArray = new int[] { 20, 80 };

            // One bottom border and one right border in the header background colour. They are
            // assigned to the body cells below to draw lines between rows and between the label
            // and meter columns.
            BottomBorder headerBottomBorder = new BottomBorder();
            headerBottomBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
            headerBottomBorder.Style = StandardBorderStyle.Single;

            RightBorder headerRightBorder = new RightBorder();
            headerRightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
            headerRightBorder.Style = StandardBorderStyle.Single;


            M.Tables.Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "Category"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "");
            // The second header cell is left blank; the header row labels only the category
            // column.
            M.Tables.Cell headerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[1], "");

            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Add(headerCell1);
            headerRow.Add(headerCell2);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            OfficeWordAPIUtil.SetRowColor(headerRow, "white", "tabletext");



            // Every category row follows the same steps: a label cell with a plain right border, a
            // meter paragraph chosen by chart quality, the row added and coloured, and then the
            // coloured borders assigned to its cells.
            M.Tables.Cell settingsHealthHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Settings Health"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "center");
            settingsHealthHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);

            // Starts as an empty paragraph, so if the chart quality matches no branch the cell is
            // still created, only without an image.
            Paragraph settingsHealthImageCell = new Paragraph();
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(settingsRankedScore, true);
                settingsHealthImageCell = ChartsAndGraphs.GetParagraphFromImage(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(settingsRankedScore, true);
                settingsHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(settingsRankedScore, true);
                settingsHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }

            // This CreateCell overload takes a whole paragraph, which places the meter image into
            // the wide column.
            M.Tables.Cell settingsHealthCell = OfficeWordAPIUtil.CreateCell(settingsHealthImageCell, columnWidthArray[1]);

            M.Tables.Row settingsHealthRow = new M.Tables.Row();
            settingsHealthRow.Add(settingsHealthHeader);
            settingsHealthRow.Add(settingsHealthCell);

            OfficeWordAPIUtil.AddRowToTable(table, settingsHealthRow);

            OfficeWordAPIUtil.SetRowColor(settingsHealthRow, "white", "tabletext");


            // Assigned after the row is added and coloured; the plain right border given at
            // creation is replaced by the coloured one.
            settingsHealthHeader.BottomBorder = headerBottomBorder;
            settingsHealthHeader.RightBorder = headerRightBorder;

            settingsHealthCell.BottomBorder = headerBottomBorder;


            M.Tables.Cell fileHealthHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "File Health"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "center");
            fileHealthHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);

            Paragraph fileHealthImageCell = new Paragraph();
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(filesRankedScore, true);
                fileHealthImageCell = ChartsAndGraphs.GetParagraphFromImage(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(filesRankedScore, true);
                fileHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(filesRankedScore, true);
                fileHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }


            M.Tables.Cell fileHealthCell = OfficeWordAPIUtil.CreateCell(fileHealthImageCell, columnWidthArray[1]);

            M.Tables.Row fileHealthRow = new M.Tables.Row();
            fileHealthRow.Add(fileHealthHeader);
            fileHealthRow.Add(fileHealthCell);

            OfficeWordAPIUtil.AddRowToTable(table, fileHealthRow);

            OfficeWordAPIUtil.SetRowColor(fileHealthRow, "white", "tabletext");


            fileHealthHeader.BottomBorder = headerBottomBorder;
            fileHealthHeader.RightBorder = headerRightBorder;

            fileHealthCell.BottomBorder = headerBottomBorder;

            M.Tables.Cell resourceHealthHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Resource Health"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "center");
            resourceHealthHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);

            Paragraph resourceHealthImageCell = new Paragraph();
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(resourcesRankedScore, true);
                resourceHealthImageCell = ChartsAndGraphs.GetParagraphFromImage(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(resourcesRankedScore, true);
                resourceHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(resourcesRankedScore, true);
                resourceHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }

            M.Tables.Cell resourceHealthCell = OfficeWordAPIUtil.CreateCell(resourceHealthImageCell, columnWidthArray[1]);

            M.Tables.Row resourceHealthRow = new M.Tables.Row();
            resourceHealthRow.Add(resourceHealthHeader);
            resourceHealthRow.Add(resourceHealthCell);

            OfficeWordAPIUtil.AddRowToTable(table, resourceHealthRow);
            OfficeWordAPIUtil.SetRowColor(resourceHealthRow, "white", "tabletext");
            resourceHealthHeader.BottomBorder = headerBottomBorder;
            resourceHealthHeader.RightBorder = headerRightBorder;

            resourceHealthCell.BottomBorder = headerBottomBorder;

            // The agent meter uses agentHealthScore directly, without the rescaling applied to the
            // three rows above.
            M.Tables.Cell agentHealthHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "center");
            agentHealthHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);

            Paragraph agentHealthImageCell = new Paragraph();
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(agentHealthScore, true);
                agentHealthImageCell = ChartsAndGraphs.GetParagraphFromImage(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(agentHealthScore, true);
                agentHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(agentHealthScore, true);
                agentHealthImageCell = ChartsAndGraphs.GetParagraphFromImageScale(chart, 500, 130, HorizontalAlignmentType.Center);
                chart.Dispose();
            }

            M.Tables.Cell agentHealthCell = OfficeWordAPIUtil.CreateCell(agentHealthImageCell, columnWidthArray[1]);

            M.Tables.Row agentHealthRow = new M.Tables.Row();
            agentHealthRow.Add(agentHealthHeader);
            agentHealthRow.Add(agentHealthCell);

            OfficeWordAPIUtil.AddRowToTable(table, agentHealthRow);
            OfficeWordAPIUtil.SetRowColor(agentHealthRow, "white", "tabletext");
            agentHealthHeader.BottomBorder = headerBottomBorder;
            agentHealthHeader.RightBorder = headerRightBorder;

            agentHealthCell.BottomBorder = headerBottomBorder;

            // Text size is applied once, after all four category rows are in place.
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Emits the Health Summary section: a numbered Heading 1, optional template text, the
        /// overall meter, then the per-category table. The caller adds the bookmark before this and
        /// the page break after it.
        /// </summary>
        private static void AddSqlServerRiskSummary(M.WordDocument doc, SqlServer data, int settingsHealthScore, int fileHealthScore,
            int resourceHealthScore, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count)
        {

            string sqlServerHealthSummaryTitle = "";
            string sqlServerHealthSummaryText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate, 
                ref sqlServerHealthSummaryTitle, ref sqlServerHealthSummaryText, 
                "SQL Server Health Summary", IL8NHelper._getstring(category, "S9", "SQL Server Health Summary"),
                "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sqlServerHealthSummaryTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sqlServerHealthSummaryText);

            AddOverallHealth(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables);

            AddCategoryHealth(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, 
                routineHealthReportVariables);
        }

        /// <summary>
        /// Appends one four-column factor row: a bold name, a centred value, a 40 by 40 icon and a
        /// description. A passing factor gets the thumbs-up icon and an empty description. A
        /// failing one gets the caution icon and shows its description, so an explanation appears
        /// only on rows that need attention.
        /// </summary>
        private static void AddHealthDetailRow(M.Tables.Table table, string factorName, string factorValue, bool isPositiveFactor, string description)
        {
            int[] columnWidthArray = new int[] { 30, 30, 10, 30 };

            Paragraph factor = OfficeWordAPIUtil.CreateParagraph(factorName, HorizontalAlignmentType.Left, true, false, false);
            Paragraph value = OfficeWordAPIUtil.CreateParagraph(factorValue, HorizontalAlignmentType.Center, false, false, false);
            Paragraph descriptionCell = OfficeWordAPIUtil.CreateParagraph(isPositiveFactor ? "" : description, HorizontalAlignmentType.Left, false, false, false);

            // The icon follows isPositiveFactor, and the resource image is converted to bytes
            // before it is embedded as a picture.
            byte[] icon = isPositiveFactor ? OfficeWordAPIUtil.ImageToByte(Properties.Resources.thumbsupAtl) : OfficeWordAPIUtil.ImageToByte(Properties.Resources.cautionAtl);

            Run run = new Run();
            byte[] bytes = icon;
            DrawingObject picture = Graphics.GetPicture(bytes, 40, 40);
            run.Add(picture);

            Paragraph para = new Paragraph();
            para.Add(run);

            // Every cell is centred vertically, so the single text lines sit level with the taller
            // icon.
            M.Tables.Cell factorCell = OfficeWordAPIUtil.CreateCell(factor, columnWidthArray[0]);
            factorCell.VerticalAlignment = VerticalAlignmentType.Center;

            M.Tables.Cell valueCell = OfficeWordAPIUtil.CreateCell(value, columnWidthArray[1]);
            valueCell.VerticalAlignment = VerticalAlignmentType.Center;

            M.Tables.Cell iconCell = OfficeWordAPIUtil.CreateCell(para, columnWidthArray[2]);
            iconCell.VerticalAlignment = VerticalAlignmentType.Center;

            M.Tables.Cell descriptionCell1 = OfficeWordAPIUtil.CreateCell(descriptionCell, columnWidthArray[3]);
            descriptionCell1.VerticalAlignment = VerticalAlignmentType.Center;

            M.Tables.Row row = new M.Tables.Row();
            row.Add(factorCell);
            row.Add(valueCell);
            row.Add(iconCell);
            row.Add(descriptionCell1);

            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
        }



        /// <summary>
        /// Emits the Settings Health subsection: a heading, optional text, a meter for the rescaled
        /// settings score and a table of seven setting checks. In this method isEnabled holds
        /// whether a check passes, not whether the setting is on.
        /// </summary>
        private static void AddSettingsHealthDetail(M.WordDocument doc, SqlServer data, int settingsHealthScore, RoutineHealthReportVariables routineHealthReportVariables,
            int count, int subcount)
        {

            string settingsHealthTitle = "";
            string settingsHealthText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref settingsHealthTitle, ref settingsHealthText,
                "Settings Health", IL8NHelper._getstring(category, "S14", "Settings Health"),
                ""
                );


            // The Heading 2 carries a dotted number: count 4 and subcount 1 give "4.1 - Settings
            // Health".
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + settingsHealthTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, settingsHealthText);

            // Settings Health Meter
            int settingsRankedScore = Convert.ToInt32(Math.Round(settingsHealthScore / 7.0 * 10, 0));

            // The meter value is the settings score divided by 7 and multiplied by 10, as in
            // AddCategoryHealth. Example: 6 gives 8.57, rounded to 9.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(settingsRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(settingsRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(settingsRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }

            // Blank paragraph between the meter and the factor table.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            M.Tables.Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidthArray = new int[] { 30, 30, 10, 30 };

            M.Tables.Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Settings Health Factors"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "");
            M.Tables.Cell headerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[1], "");
            M.Tables.Cell headerCell3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[2], "");
            M.Tables.Cell headerCell4 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[3], "");

            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Add(headerCell1);
            headerRow.Add(headerCell2);
            headerRow.Add(headerCell3);
            headerRow.Add(headerCell4);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);


            // Backup compression is the only check here that passes when the setting is on. Every
            // later check negates its lookup, so it passes when the setting is off.
            bool isEnabled = data.IsSettingEnabled(IL8NHelper._getstring(category, "S35", "backup compression default"));
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S36", "Backup Compression Default"),
                isEnabled ? IL8NHelper._getstring(category, "S37", "Enabled") :
                    IL8NHelper._getstring(category, "S38", "Not Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S39", "Backup compression helps save size on the target drives by compressing backups and reduces the time of the backup window.  In most cases, enabling this feature is desired."));

            // Example: if "clr enabled" is on, IsSettingEnabled returns true and isEnabled becomes
            // false. The value then reads "Enabled" (S37) and the row gets the caution icon with
            // its description. The setting name looked up is itself a localized string (S40).
            isEnabled = !data.IsSettingEnabled(IL8NHelper._getstring(category, "S40", "clr enabled"));
            AddHealthDetailRow(table,
                "CLR",
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S42", "Disabling CLR will reduce memory footprint and increase security.  In most cases, disabling this feature is desired."));

            isEnabled = !data.IsSettingEnabled(IL8NHelper._getstring(category, "S43", "lightweight pooling"));
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S44", "Lightweight Pooling"),
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S45", "Lightweight pooling enables fiber mode scheduling which seldom improves performance or scalability.  In most cases, disabling this feature is desired."));

            isEnabled = !data.IsSettingEnabled(IL8NHelper._getstring(category, "S46", "priority boost"));
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S47", "Priority Boost"),
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S48", "Priority boost can interfere with smooth server functioning.  In all but the most unusual cases, disabling this feature is desired."));

            // The setting name here is passed to IsSettingEnabled as a literal rather than through
            // the localized table.
            isEnabled = !data.IsSettingEnabled("optimize for ad hoc workloads");
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S49", "Optimize for Ad-Hoc Workloads"),
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S50", "Optimize for Ad-Hoc Workloads can cause poor performance for regularly run queries.  In most cases, disabling this feature is desired."));

            // Auto shrink and auto close use dedicated SqlServer checks instead of a setting-name
            // lookup; a true result from either makes its row fail.
            isEnabled = !data.IsAutoShrinkEnabled();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S51", "Auto Shrink"),
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S52", "Auto Shrink can cause fragmentation of indexes.  In most cases, disabling this feature is desired."));

            isEnabled = !data.IsAutoCloseEnabled();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S53", "Auto Close"),
                isEnabled ? IL8NHelper._getstring(category, "S38", "Not Enabled") :
                    IL8NHelper._getstring(category, "S37", "Enabled"),
                isEnabled,
                IL8NHelper._getstring(category, "S54", "Auto Close is can cause slow connection times.  In most cases, disabling this feature is desired."));

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Emits the File Health subsection: a meter for the score rescaled from 6 to 10, and a
        /// full-width table of six file checks. The checks cover data/log placement, OS-drive
        /// placement, TempDb isolation, free space, its 90-day projection and I/O stalls. Each
        /// boolean below is true in the passing case, whatever its name says.
        /// </summary>
        private static void AddFileHealthDetail(M.WordDocument doc, SqlServer data, int fileHealthScore, RoutineHealthReportVariables routineHealthReportVariables,
            int count, int subcount)
        {
            string fileHealthTitle = "";
            string fileHealthText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref fileHealthTitle, ref fileHealthText,
                 "File Health", IL8NHelper._getstring(category, "S16", "File Health"),
                ""
                );

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + fileHealthTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, fileHealthText);

            // File Health Meter
            int fileRankedScore = Convert.ToInt32(Math.Round(fileHealthScore / 6.0 * 10, 0));

            // Meter value: fileHealthScore divided by 6 and multiplied by 10. Example: 5 gives
            // 8.33, rounded to 8.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(fileRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(fileRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(fileRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            M.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // This table alone is set to 100 percent width; the other factor tables keep
            // BasicTable's width.
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

            int[] columnWidthArray = new int[] { 30, 30, 10, 30 };

            M.Tables.Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S55", "File Health Factors"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "");
            M.Tables.Cell headerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[1], "");
            M.Tables.Cell headerCell3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[2], "");
            M.Tables.Cell headerCell4 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[3], "");

            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Add(headerCell1);
            headerRow.Add(headerCell2);
            headerRow.Add(headerCell3);
            headerRow.Add(headerCell4);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            // filesOnSameDrive is true when AreDataAndLogFileOnSameDrive returns false, so the
            // passing case shows "On different drives".
            bool filesOnSameDrive = !data.AreDataAndLogFileOnSameDrive();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S56", "Data and Log File Placement"),
                filesOnSameDrive ? IL8NHelper._getstring(category, "S57", "On different drives") :
                    IL8NHelper._getstring(category, "S58", "On same drive"),
                filesOnSameDrive,
                IL8NHelper._getstring(category, "S59", "Data and Log files should be placed on separate drives to reduce I/O congestion.") + " ");

            // filesOnOSDrive is true when IsFileOnOsDrive returns false, which is the passing case
            // "Not on OS Drive".
            bool filesOnOSDrive = !data.IsFileOnOsDrive();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S60", "File Placement"),
                filesOnOSDrive ? IL8NHelper._getstring(category, "S61", "Not on OS Drive") :
                    IL8NHelper._getstring(category, "S62", "On OS Drive"),
                filesOnOSDrive,
                IL8NHelper._getstring(category, "S63", "Database files should not be placed on the Operating System drive in order to reduce the risk of Operating System failure causing database corruption."));

            // Not negated: a true IsTempDbOnIsolatedDrive is already the passing result.
            bool tempDbIsolated = data.IsTempDbOnIsolatedDrive();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S64", "TempDb Placement"),
                tempDbIsolated ? IL8NHelper._getstring(category, "S65", "On Isolated Drive") :
                    IL8NHelper._getstring(category, "S66", "Not on Isolated Drive"),
                tempDbIsolated,
                IL8NHelper._getstring(category, "S67", "TempDb should be placed on isolated drive to reduce I/O congestion"));

            // IsLowAvailableDiskSpace may throw. Any exception becomes a passing row here instead
            // of propagating to the outer catch and losing the report.
            try
            {
                bool diskSpaceOk = !data.IsLowAvailableDiskSpace();
                AddHealthDetailRow(table,
                    IL8NHelper._getstring(category, "S68", "Available Disk Space"),
                    diskSpaceOk ? IL8NHelper._getstring(category, "S69", "Sufficient") + " ( > 1 " + IL8NHelper._getstring(category, "S70", "GB Remaining") + ") " :
                    IL8NHelper._getstring(category, "S71", "Low") + " ( < 1 " + IL8NHelper._getstring(category, "S70", "GB Remaining") + ")",
                    diskSpaceOk,
                    IL8NHelper._getstring(category, "S72", "Sufficient disk space should be available to ensure smooth operation of database.") + " ");

            }
            catch (Exception)
            {
                // Because isPositiveFactor is true, AddHealthDetailRow blanks the description
                // column, so only the value text "Unable to determine…" is shown, with the
                // thumbs-up icon.
                AddHealthDetailRow(table,
                    IL8NHelper._getstring(category, "S68", "Available Disk Space"),
                    IL8NHelper._getstring(category, "S73", "Unable to determine. Space assumed to be sufficient."),
                    true,
                    IL8NHelper._getstring(category, "S74", "This version of SQL Server does not support collection of available disk space.  This server is assumed to have sufficient disk space.") + " ");

            }

            // The value text names a 10 GB threshold and the label a 90-day horizon; the
            // projection itself is computed inside HasProjectedAvailableDiskSpace.
            bool diskSpaceProjectionOk = data.HasProjectedAvailableDiskSpace();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S75", "Available Disk Space Trend (90 Days Projection)"),
                diskSpaceProjectionOk ? IL8NHelper._getstring(category, "S69", "Sufficient") + "( > 10 GB"
                : IL8NHelper._getstring(category, "S71", "Low") + " ( < 10 " + IL8NHelper._getstring(category, "S70", "GB Remaining"),
                diskSpaceProjectionOk,
                IL8NHelper._getstring(category, "S77", "Linear regression of available data indicates available disk space may run low after 90 days."));

            // stallsOk is true unless HasHighIoStalls reports high stalls; the 100 ms figure
            // appears only in the description text.
            bool stallsOk = !data.HasHighIoStalls();

            
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S78", "I/O Stalls"),
                stallsOk ? IL8NHelper._getstring(category, "S79", "Acceptable") :
                    IL8NHelper._getstring(category, "S80", "High"),
                stallsOk,
                IL8NHelper._getstring(category, "S81", "Average I/O Stalls over 100 ms can indicate inadequate I/O throughput."));

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }


        /// <summary>
        /// Emits the Resource Health subsection: a meter for the score rescaled from 3 to 10, and
        /// three checks for signal waits, average current tasks and available physical memory. The
        /// thresholds shown (10%, 10) are fixed label text; the tests themselves run inside the
        /// SqlServer methods.
        /// </summary>
        private static void AddResourceHealthDetail(M.WordDocument doc, SqlServer data, int resourceHealthScore, RoutineHealthReportVariables routineHealthReportVariables,
            int count, int subcount)
        {
            string resourceHealthTitle = "";
            string resourceHealthText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref resourceHealthTitle, ref resourceHealthText,
                "Resource Health", IL8NHelper._getstring(category, "S18", "Resource Health"),
                ""
                );

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + resourceHealthTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, resourceHealthText);

            // Example: resourceHealthScore 1 gives 1 / 3 * 10 = 3.33, rounded to 3, and 3 gives
            // 10.
            int resourceRankedScore = Convert.ToInt32(Math.Round(resourceHealthScore / 3.0 * 10, 0));

            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(resourceRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(resourceRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(resourceRankedScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            M.Tables.Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidthArray = new int[] { 30, 30, 10, 30 };

            M.Tables.Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S82", "Resource Health Factors"), HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "");
            M.Tables.Cell headerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[1], "");
            M.Tables.Cell headerCell3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[2], "");
            M.Tables.Cell headerCell4 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, columnWidthArray[3], "");

            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Add(headerCell1);
            headerRow.Add(headerCell2);
            headerRow.Add(headerCell3);
            headerRow.Add(headerCell4);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            // Each flag negates a high or low test, so true means passing; the value then reads
            // "Below 10%", "< 10" or "Sufficient".
            bool signalWaitsOK = !data.HasHighSignalWaits();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S83", "Signal Waits"),
                signalWaitsOK ? IL8NHelper._getstring(category, "S84", "Below") + " 10%" : IL8NHelper._getstring(category, "S85", "Above") + " 10%",
                signalWaitsOK,
                IL8NHelper._getstring(category, "S86", "Signal Waits at a rate above 10% indicate the need for more CPU power.") + " ");

            bool averageCurrentTasksOK = !data.HasHighAverageCurrentTasks();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S87", "Average Current Tasks"),
                averageCurrentTasksOK ? "< 10" : "> 10",
                averageCurrentTasksOK,
                IL8NHelper._getstring(category, "S88", "A high number of average waiting tasks can indicate that the server is overloaded."));

            bool physicalOk = !data.HasLowPhysicalMemoryAvailable();
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S89", "Physical Memory Available"),
                physicalOk ? IL8NHelper._getstring(category, "S69", "Sufficient") : IL8NHelper._getstring(category, "S71", "Low"),
                physicalOk,
                IL8NHelper._getstring(category, "S90", "Inadequate available physical memory will degrade the performance of the SQL Server"));

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Emits the SQL Server Agent Health subsection: a meter drawn from agentHealthScore and a
        /// table with two checks, whether the agent runs and how many jobs failed.
        /// </summary>
        private static void AddAgentHealthDetail(M.WordDocument doc, SqlServer data, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables,
            int count, int subcount)
        {
            string sqlServerHealthTitle = "";
            string sqlServerHealthText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref sqlServerHealthTitle, ref sqlServerHealthText,
                "SQL Server Agent Health", IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"),
                ""
                );

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + subcount + " - " + sqlServerHealthTitle, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sqlServerHealthText);


            // No rescaling here: the agent score reaches the meter exactly as GetAgentHealthScore
            // returned it.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = RiskMeterUtil.GetRankedMeter(agentHealthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(agentHealthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var chart = RiskMeterUtil.GetRankedMeterBigger(agentHealthScore, true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            M.Tables.Table table = OfficeWordAPIUtil.BasicTable();

            int[] columnWidthArray = new int[] { 30, 30, 10, 30 };

            M.Tables.Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S91", "SQL Server Agent Health Factors"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidthArray[0], "");
            M.Tables.Cell headerCell2 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidthArray[1], "");
            M.Tables.Cell headerCell3 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidthArray[2], "");
            M.Tables.Cell headerCell4 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, columnWidthArray[3], "");

            M.Tables.Row headerRow = new M.Tables.Row();
            headerRow.Content.Add(headerCell1);
            headerRow.Content.Add(headerCell2);
            headerRow.Content.Add(headerCell3);
            headerRow.Content.Add(headerCell4);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            // A stopped agent makes this row fail and shows the description about automated tasks
            // not running.
            bool isRunning = data.IsAgentRunning;
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S92", "Running"),
                isRunning ? IL8NHelper._getstring(category, "S93", "Yes") : IL8NHelper._getstring(category, "S94", "No"),
                isRunning,
                IL8NHelper._getstring(category, "S95", "The SQL Server Agent performs various automated tasks for the SQL Server, but cannot perform them if it is not running.") + " ");

            // isRunning is reused as the pass flag for failed jobs and holds only when the count
            // is zero. Example: 3 failures show "> 0 (3 failed jobs )" with the caution icon.
            int failedInLast30Days = data.GetJobFailureCount();
            isRunning = failedInLast30Days == 0;
            AddHealthDetailRow(table,
                IL8NHelper._getstring(category, "S96", "Failed Jobs ( past 30 days)"),
                isRunning ? "0" : "> 0 (" + failedInLast30Days + " " + IL8NHelper._getstring(category, "S97", "failed jobs")+ " )",
                isRunning,
                IL8NHelper._getstring(category, "S98", "Failed jobs may include critical maintenance tasks and should be reviewed."));

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }



        /// <summary>
        /// Emits the Health Detail section and its four subsections in a fixed order: Settings,
        /// File, Resource, Agent. It places its own bookmark (S12) and a heading numbered with
        /// count, and numbers each included subsection count.countInner to match TableOfContents.
        /// Each subsection gets a bookmark just before its heading and a page break after it,
        /// unless it is the last included section.
        /// </summary>
        private static void AddSqlServerHealthDetail(M.WordDocument doc, SqlServer data,
            int settingsHealthScore, int fileHealthScore, int resourceHealthScore, int agentHealthScore, 
            RoutineHealthReportVariables routineHealthReportVariables, int count)
        {

            string sqlServerHealthDetailTitle = "";
            string sqlServerHealthDetail = "";

            // Unlike the other sections, the default intro text (S99) is non-empty, and it is
            // written below with its newlines preserved.
            CustomReportHelperNA.GetSectionTitleAndText(
                routineHealthReportVariables.customReportTemplate,
                ref sqlServerHealthDetailTitle, ref sqlServerHealthDetail,
                "SQL Server Health Detail", IL8NHelper._getstring(category, "S10", "SQL Server Health Detail"),
                IL8NHelper._getstring(category, "S99", "The following sections break down the individual health scores and shows what factors contributed to raising or lowering the health score.")
                );


           

            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "ServerDetail"),
                doc, null, null);

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sqlServerHealthDetailTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sqlServerHealthDetail, HorizontalAlignmentType.Left, false, false, false);

            // Two blank paragraphs separate the intro from the first subsection; they are skipped
            // when Health Detail itself is the final section.
            if (!routineHealthReportVariables.lastIncludedSectionId.Equals("SQL Server Health Detail")) OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                

    // countInner advances only for included subsections. Example: with count 4 and File Health
    // excluded, Settings is 4.1 and Resource Health becomes 4.2.
    int countInner = 1;
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Settings Health"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S13", "SettingsHealth"),
                doc, null, null);

                AddSettingsHealthDetail(doc, data, settingsHealthScore, routineHealthReportVariables, count, countInner);

                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("Settings Health"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
                countInner++;
            }


            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "File Health"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S15", "FileHealth"), 
                    doc, null, null);

                AddFileHealthDetail(doc, data, fileHealthScore, routineHealthReportVariables, count, countInner);

                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("File Health"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
                countInner++;
            }

            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Resource Health"))
            {   
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S17", "ResourceHealth"), 
                    doc, null, null);

                AddResourceHealthDetail(doc, data, resourceHealthScore, routineHealthReportVariables, count, countInner);

                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("Resource Health"))
                    OfficeWordAPIUtil.AddPageBreak(doc);
                countInner++;
            }

            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "AgentHealth"), 
                    doc, null, null);
                // No page break is added after the agent subsection, since it is the last possible
                // section of the report.
                AddAgentHealthDetail(doc, data, agentHealthScore, routineHealthReportVariables, count, countInner);
            }

        }


        /// <summary>
        /// Renders a horizontal bar chart bitmap of at most five values, with the given names as
        /// Y-axis labels and "Space Used (MB)" on the X axis. Both input lists are trimmed in
        /// place, so callers see them shortened. Returns a new Bitmap that the caller owns and must
        /// dispose.
        /// </summary>
        private static System.Drawing.Image GetBarChart(string title, List<double> dataPoints, List<string> seriesNames)
        {
            int maxDataPoints = 5;
            System.Drawing.Font smallFont = new System.Drawing.Font(_defaultFontName, 18);
            System.Drawing.Font largerFont = new System.Drawing.Font(_defaultFontName, 36);
            DColor darkBlue = DColor.FromArgb(91, 155, 213);
            // Six identical brushes, so every bar is drawn in the same blue.
            List<DColor> chartColors = new List<DColor>() { darkBlue, darkBlue, darkBlue, darkBlue, darkBlue, darkBlue };

            // RemoveRange from index 0 keeps the last five entries: eight names lose the first
            // three and keep indices 3 to 7. Names and values are trimmed separately, so they stay
            // paired only if both lists started with the same length.
            if (seriesNames.Count > maxDataPoints)
            {
                seriesNames.RemoveRange(0, seriesNames.Count - maxDataPoints);
            }

            if (dataPoints.Count > maxDataPoints)
            {
                dataPoints.RemoveRange(0, dataPoints.Count - maxDataPoints);
            }
           

            BarChart chart = new BarChart();
            chart.BarType = BarType.Rectangle;
            chart.BarSeriesLayout = BarSeriesLayout.Stacked;
            chart.Horizontal = true;

            int horSize = 1200;
            // Height grows by 60 for each bar after the first: five values give 250 + 4 * 60 =
            // 490, and one value gives 250.
            int vertSize = (250 + ((dataPoints.Count - 1) * 60));

            // for 100% resizing, comment this out
            chart.Size = new System.Drawing.Size(horSize, vertSize);

            chart.BackColor = System.Drawing.Color.White;
            chart.LegendWidth = 250;
            chart.ResizeType = ResizeType.Size;
            chart.DistBtwBars = 15;
            chart.BarWidth = 45;

            chart.TitleFont = largerFont;

            chart.ChartMargins = new MindFusion.Charting.Margins(85f, 0f, 50f, 0f);

            List<List<int>> newBarData = new List<List<int>>();

            List<string> newLabels = new List<string>();
            List<string> newSeries = new List<string>();
            MindFusion.Drawing.BrushCollection brushCollection = new MindFusion.Drawing.BrushCollection();

            foreach (DColor color in chartColors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            chart.ChartBrushes = brushCollection;

            List<string> labelDates = new List<string>();

            StringBuilder splitData = new StringBuilder();
            int dataCount = dataPoints.Count;

            if (dataCount > maxDataPoints)
            {
                dataCount = maxDataPoints;
            }

            chart.TitleText = title;
            foreach (double dataPoint in dataPoints)
            {
                
                // Values are joined as comma-separated text for SeriesCollection, and Append
                // formats each double in the current culture. A decimal-comma culture would put
                // extra commas inside the values, whereas under the en-US culture set by
                // GenerateRoutineHealthReportDocument they use a period.
                splitData.Append(dataPoint).Append(",");
            }
            // Drops the trailing comma. With no data points the length would go negative and
            // StringBuilder throws ArgumentOutOfRangeException, so at least one value is required.
            splitData.Length -= 1;
            chart.Data = new MindFusion.Charting.SeriesCollection(splitData.ToString());

            // X Axis Label
            chart.XAxisSettings.TitleLabel = IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)";
            chart.XAxisSettings.TitleLabelFont = smallFont;

            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.LabelFont = smallFont;
            // The Y-axis labels are the trimmed seriesNames, in list order.
            chart.YLabels = seriesNames;

            chart.XAxisSettings.LabelType = AxisLabelType.Auto;
            chart.XAxisSettings.AxisLength = 750;
            chart.XAxisSettings.NumberFormat = NumberFormat.Float;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.DataFormat = DataFormat.Float;

            chart.XAxisSettings.LabelFont = smallFont;

            // Tick spacing comes from the last value and the count. Example: five values ending in
            // 400 give 400 / 3 = 133.3.
            if (dataPoints != null && dataPoints.Count > 1)
            {
                chart.XAxisSettings.AxisDelta = (dataPoints[dataPoints.Count - 1] / (dataPoints.Count - 2));
            }

            StringBuilder sb = new StringBuilder();


            System.Collections.ArrayList emptylabels = new System.Collections.ArrayList();
            List<string> Xaxis = labelDates;

            foreach (string s in Xaxis)
            {
                emptylabels.Add(" ");
            }

            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels.Add(emptylabels);
            chart.TopLabels.Add(emptylabels);
            chart.TopLabels.Add(labelDates);

            chart.LabelFont = smallFont;
            chart.BorderType = BorderType.Compact;

            // The chart is drawn 16 pixels short in each dimension and then halved. Example: a
            // 1200 by 490 chart draws to 1184 by 474 and is resized to 600 by 245.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(chart.Width - 16, chart.Height - 16);
            chart.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, chart.Width - 16, chart.Height - 16));
            bitmap = (System.Drawing.Bitmap)AssessmentVsd.resizeImage(bitmap, new System.Drawing.Size(chart.Width / 2, chart.Height / 2));
            // The chart control is disposed after drawing; only the resized bitmap is returned.
            chart.Dispose();

            return bitmap;
        }
    }

}
