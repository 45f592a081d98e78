/*
 * Builds a portrait Word document that reports on the routine health of one SQL Server. The report
 * has a cover, a table of contents, an optional about text, a system summary with a table and two
 * top-five size charts, a health summary with risk meters, and per-category factor tables.
 * GenerateRoutineHealthReportDocument drives the run: it asks CustomReportHelperNA, against an
 * optional custom template, which sections to include, and numbers them in the order they are
 * written. One RoutineHealthReportVariables instance carries the template, the report style and
 * the id of the last included section to every helper. Each helper appends straight to the shared
 * WordDocument body, so the order of calls fixes the page order. The four category scores are
 * computed once and passed down to both the summary and the detail sections.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Every member is static. Per-report state travels in the RoutineHealthReportVariables
    /// argument, not in fields of this class, so two reports built one after the other do not see
    /// each other's template or style.
    /// </summary>
    public class RoutineHealthReport2
    {
        /// <summary>
        /// Category key for every localized string lookup in this report except the no-issues note,
        /// which uses the Asset Detail category. It is also passed as the default text for the
        /// header and cover title lookups, so changing it changes both the lookup keys and those
        /// defaults.
        /// </summary>
        public const string category = "Routine Health Report";

        public const String _defaultFontName = "Calibri";

        /// <summary>
        /// Entry point to create the word document and return as byte array 
        /// </summary>
        public static byte[] GenerateRoutineHealthReportDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, SqlServer data,  CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh state object on each call, so the template, style and last-section id of one
            // report are not carried into the next.
            RoutineHealthReportVariables routineHealthReportVariables = new RoutineHealthReportVariables();
            // The template may be null. It is passed on unchanged, and every inclusion and text
            // decision below goes through CustomReportHelperNA with this value.
            routineHealthReportVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream outStream = new MemoryStream();
            GenerateRoutineHealthReportDocument(reportParameterCollection,theme, reportStyle, outStream, data, routineHealthReportVariables); 
            // Generation writes into the memory stream through doc.Save and never throws to this
            // caller, because the inner method catches everything. If a step fails before Save,
            // the stream is still empty and the returned array has length zero.
            return outStream.ToArray();
        }
        /// <summary>
        /// Generate the report docx into outStream
        /// </summary>
        public static void GenerateRoutineHealthReportDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            // Captures the caller's culture so it can be put back at the end. The restore sits
            // after the try/catch, so it runs both after a successful save and after a caught
            // exception.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            routineHealthReportVariables._reportStyle = reportStyle;

            // Reads the alternate row color from the style that was just stored. The style must be
            // assigned on the state object first, because every later helper reads it from there.
            routineHealthReportVariables.alternateRowColor = routineHealthReportVariables._reportStyle.GetAlternateRowColor();
            try
            {
                // Forces en-US for the rest of generation, so culture-sensitive formatting such as
                // number-to-text conversion follows one fixed set of rules whatever the calling
                // thread uses.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // The style object belongs to the caller and is changed in place. Portrait
                // orientation and a header padding of 81 remain set on it after this method
                // returns.
                routineHealthReportVariables._reportStyle.IsLandscape = false;
                routineHealthReportVariables._reportStyle.HeaderPadding = 81;

                var officeWordApiUtil = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                var doc = new Independentsoft.Office.Word.WordDocument();
                // Margins come from a shared static property. The page size comes from the style's
                // portrait size, which agrees with IsLandscape being set to false above.
                PageMargins standardMargins = Util.OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = standardMargins;
                section.PageSize = routineHealthReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Installs the style definitions that the Heading 1 and Heading 2 style names used
                // by every section heading in this report refer to.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Default header, header center text, cover title and cover subject. Title and
                // header share the S1 key, so without a template they carry the same text.
                string header = IL8N.IL8NHelper._getstring(category, "S1", category);
                string center = IL8N.IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT");
                string title = IL8N.IL8NHelper._getstring(category, "S1", category);
                string subject = IL8N.IL8NHelper._getstring(category, "S3", "SQL Server Assessment");

                // Each lookup uses a fixed section id such as Header Title or Cover Page Title,
                // with the localized text passed last as the original. A template can therefore
                // rename the report on the cover and in the header separately.
                header = CustomReportHelperNA.GetCustomOrOriginalSectionText(routineHealthReportVariables.customReportTemplate, "Header Title", IL8N.IL8NHelper._getstring(category, "S1", category));
                center = CustomReportHelperNA.GetCustomOrOriginalSectionText(routineHealthReportVariables.customReportTemplate, "Header Assessment Text", IL8N.IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));
                title = CustomReportHelperNA.GetCustomOrOriginalSectionText(routineHealthReportVariables.customReportTemplate, "Cover Page Title", IL8N.IL8NHelper._getstring(category, "S1", category));
                subject = CustomReportHelperNA.GetCustomOrOriginalSectionText(routineHealthReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8N.IL8NHelper._getstring(category, "S3", "SQL Server Assessment"));

                // The header gets the header text and the center text. ReportName is then set to
                // subject followed by title, just before the cover table is added.
                routineHealthReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, header, center, reportStyle, theme, "");
                routineHealthReportVariables._reportStyle.ReportName = new List<string> { subject, title };
                routineHealthReportVariables._reportStyle.AddCoverTable(doc);

                // The cover ends with a page break, so the table of contents starts on its own
                // page.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents is written before any section. It repeats the same
                // IncludeSection checks and the same numbering order as the body below, so its
                // entries and bookmark names match the headings only while both sequences are
                // changed together.
                TableOfContents(doc, routineHealthReportVariables);

                // Later section writers compare this id with their own section id and skip their
                // trailing page break when they are the final included section. It must be set
                // before the first section is written.
                routineHealthReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(routineHealthReportVariables.customReportTemplate);
                // Running heading number, advanced only after a section is actually written.
                // Example: with About this Report excluded, the system summary becomes 1 - ... and
                // the health summary 2 - ..., which is the numbering TableOfContents produces for
                // the same template.
                int count = 1;

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "About this Report"))
                {
                    // Default about text in two parts, joined below with a blank line between
                    // them. The template can replace both title and text.
                    string p1 = IL8N.IL8NHelper._getstring(category, "S21", "This report assesses the health of the SQL Server using three major categories.  These include settings, file, and resources.  Setting health looks for configuration issues that may go against prescribed best practices.   File health looks at how the database interacts with the file system, looking for adequate space and compares the current configuration versus best practices.  Resource health looks to ensure adequate resources are available to operate the SQL Server optimally and looks for indicators pointing to performance issues.  Resource health comprises of three sub-categories - wait health, task health, and memory health.   Wait health deals with issues with database processing waits and delays.  Task health validates that scheduled tasks and jobs are working optimally.  Memory health looks to ensure adequate memory is available to run the SQL Server properly.");
                    string p2 = IL8N.IL8NHelper._getstring(category, "S22", "The assessed health is based on published best practices from Microsoft and other resources.  They are only generalizations and there can be instances where violating a best practice may be necessary and even desirable.  Please consult a SQL Server DBA for further analysis and evaluation.");
                    string paragraph = p1 + Environment.NewLine + Environment.NewLine + p2;

                    // Empty placeholders that GetSectionTitleAndText fills through ref, either
                    // from the template or from the default title and paragraph passed last.
                    string resultTitle = "";
                    string resultParagraph = "";

                    CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref resultTitle, ref resultParagraph, "About this Report", IL8N.IL8NHelper._getstring(category, "S6", "About this Report"), paragraph);

                    // This bookmark name must equal the one the table of contents links to for
                    // this section. Both come from key S5 with the same default, so changing one
                    // key without the other breaks the link.
                    Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S5", "AboutThisReport"), doc);
                    Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + resultTitle, "Heading 1");
                    Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The newline-preserving variant keeps the blank line between the two default
                    // paragraphs and any line breaks in template text.
                    Util.OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, resultParagraph, HorizontalAlignmentType.Left, false, false, false);
                    // A page break only when another included section follows, so the document
                    // does not end with an empty page.
                    if (!routineHealthReportVariables.lastIncludedSectionId.Equals("About this Report"))
                        Util.OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary"))
                {
                    // The bookmark is placed here, just before AddSqlServerSystemSummary writes
                    // its heading. That method decides its own trailing page break.
                    Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S7", "SystemSummary"), doc);
                    AddSqlServerSystemSummary(doc, data, routineHealthReportVariables, count);
                    count++;
                }

                // Both inclusion flags are read once. The scores below are computed only when at
                // least one of the two health sections will use them.
                bool includeServerHealthSummary = CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary");
                bool includeServerHealthDetail = CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail");
                if (includeServerHealthSummary || includeServerHealthDetail)
                {
                    // All four scores come from the SqlServer data and the report parameters. The
                    // same four values feed the summary meters and the detail meters, so both
                    // sections show the same scores.
                    int settingsHealthScore = data.GetSettingsHealthScore(reportParameterCollection);
                    int fileHealthScore = data.GetFileHealthScore(reportParameterCollection);
                    int resourceHealthScore = data.GetResourceHealthScore(reportParameterCollection);
                    int agentHealthScore = data.GetAgentHealthScore(reportParameterCollection);

                    if (includeServerHealthSummary)
                    {
                        // The summary bookmark is added by this method. The detail section adds
                        // its own bookmark inside AddSqlServerHealthDetail.
                        Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S11", "ServerSummary"), doc);
                        AddSqlServerRiskSummary(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables, count);
                        count++;
                    }

                    if (includeServerHealthDetail)
                    {
                        // Health Detail is the last top-level section, so count is not advanced
                        // after it. Its subsections are numbered count.1, count.2 and so on,
                        // inside the call.
                        AddSqlServerHealthDetail(doc, data, settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables, count, reportParameterCollection);
                    }
                }

                // when section added as new as begin docx cleanup, wrapup to remove any empty paragraph at the end of the docx
                Util.OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // Writes the finished docx into the caller's stream. If any earlier step throws,
                // this line is never reached and nothing is written.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any exception ends generation here and is only written to the console. The
                // method then returns normally, and the culture is restored below.
                System.Console.WriteLine(e.ToString());
            }
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// adds table of contents to doc
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, RoutineHealthReportVariables routineHealthReportVariables)
        {
            // The contents heading uses key S4 and carries no number; it does not advance count.
            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Numbering must follow the body: count advances after About, System Summary and
            // Health Summary, and Health Detail takes the next number without advancing it.
            // Example: with all sections included, Health Detail is 4 and its children are 4.1 to
            // 4.4.
            int count = 1;
            // Two layouts. The modernized one passes the number and a list of child links to one
            // helper. The legacy one writes flat hyperlinks with a text prefix and indents the
            // children.
            if (Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "About this Report"))
                {
                    // The title comes from the template when the template customizes it, so the
                    // entry text matches the heading text the body writes for the same section id.
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "About this Report", IL8N.IL8NHelper._getstring(category, "S6", "About this Report"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8N.IL8NHelper._getstring(category, "S5", "AboutThisReport"), title, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary", IL8N.IL8NHelper._getstring(category, "S8", "SQL Server System Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8N.IL8NHelper._getstring(category, "S7", "SystemSummary"), title, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary", IL8N.IL8NHelper._getstring(category, "S9", "SQL Server Health Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8N.IL8NHelper._getstring(category, "S11", "ServerSummary"), title, count, doc);
                    count++;
                }

                // In the modernized layout, child entries are only collected here and are emitted
                // together with the Health Detail link. Each pair holds a bookmark name and
                // prebuilt text such as 4.2 - File Health.
                var subItemLinks = new List<KeyValuePair<string, string>>();
                int subCount = 1;
                // subCount advances only for included subsections, in the same order
                // AddSqlServerHealthDetail writes them, so excluding Settings Health makes File
                // Health 4.1 in both places.
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Settings Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Settings Health", IL8N.IL8NHelper._getstring(category, "S14", "Settings Health"));
                    subItemLinks.Add(new KeyValuePair<string, string>(IL8N.IL8NHelper._getstring(category, "S13", "SettingsHealth"), count.ToString() + "." + subCount.ToString() + " - " + title));
                    subCount++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "File Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "File Health", IL8N.IL8NHelper._getstring(category, "S16", "File Health"));
                    subItemLinks.Add(new KeyValuePair<string, string>(IL8N.IL8NHelper._getstring(category, "S15", "FileHealth"), count.ToString() + "." + subCount.ToString() + " - " + title));
                    subCount++;
                }
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Resource Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Resource Health", IL8N.IL8NHelper._getstring(category, "S18", "Resource Health"));
                    subItemLinks.Add(new KeyValuePair<string, string>(IL8N.IL8NHelper._getstring(category, "S17", "ResourceHealth"), count.ToString() + "." + subCount.ToString() + " - " + title));
                    subCount++;
                }
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health", IL8N.IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"));
                    subItemLinks.Add(new KeyValuePair<string, string>(IL8N.IL8NHelper._getstring(category, "S19", "AgentHealth"), count.ToString() + "." + subCount.ToString() + " - " + title));
                    subCount++;
                }

                // If Health Detail is excluded, the collected children are not written in this
                // layout, and the body skips those subsections in that case too.
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail", IL8N.IL8NHelper._getstring(category, "S10", "SQL Server Health Detail"));
                    // Passes count and the child list so the helper can write the parent entry
                    // together with its nested children.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8N.IL8NHelper._getstring(category, "S12", "ServerDetail"), title, count, doc, subItemLinks);
                }
            }
            else
            {
                // Legacy layout: each hyperlink gets a text prefix such as 2 - instead of a number
                // argument.
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "About this Report"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "About this Report", IL8N.IL8NHelper._getstring(category, "S6", "About this Report"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S5", "AboutThisReport"), title, count.ToString() + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server System Summary", IL8N.IL8NHelper._getstring(category, "S8", "SQL Server System Summary"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S7", "SystemSummary"), title, count.ToString() + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Summary", IL8N.IL8NHelper._getstring(category, "S9", "SQL Server Health Summary"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S11", "ServerSummary"), title, count.ToString() + " - ", doc);
                    count++;
                }

                // The Health Detail link comes before its children, and count is not advanced
                // after it, so the children below still carry the detail section's number.
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Health Detail", IL8N.IL8NHelper._getstring(category, "S10", "SQL Server Health Detail"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S12", "ServerDetail"), title, count.ToString() + " - ", doc);
                }

                // In this layout each child entry is written whenever its own section is included.
                // There is no check here on whether Health Detail itself is included.
                int subCount = 1;
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Settings Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Settings Health", IL8N.IL8NHelper._getstring(category, "S14", "Settings Health"));
                    // tabbedIn: 1 indents the child entry under the Health Detail entry. The
                    // prefix has the form count.subCount followed by a dash, for example 4.1 - .
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S13", "SettingsHealth"), title, count.ToString() + "." + subCount.ToString() + " - ", doc, tabbedIn: 1);
                    subCount++;
                }

                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "File Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "File Health", IL8N.IL8NHelper._getstring(category, "S16", "File Health"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S15", "FileHealth"), title, count.ToString() + "." + subCount.ToString() + " - ", doc, tabbedIn: 1);
                    subCount++;
                }
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Resource Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "Resource Health", IL8N.IL8NHelper._getstring(category, "S18", "Resource Health"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S17", "ResourceHealth"), title, count.ToString() + "." + subCount.ToString() + " - ", doc, tabbedIn: 1);
                    subCount++;
                }
                if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health", IL8N.IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"));
                    Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8N.IL8NHelper._getstring(category, "S19", "AgentHealth"), title, count.ToString() + "." + subCount.ToString() + " - ", doc, tabbedIn: 1);
                    subCount++;
                }
            }

            // Ends the contents on its own page before the first body section starts.
            Util.OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Builds a two-column label and value table, with widths of 30 and 70, and appends it to
        /// the body. The header names the server as domain name, a slash, then machine name. The
        /// rows give the version, the user, system and total database counts, and the job count.
        /// </summary>
        private static void AddSqlServerSystemSummaryTable(Independentsoft.Office.Word.WordDocument doc, SqlServer data)
        {
            // The table type follows the global modernization setting, as do the header and
            // last-row choices below.
            Table table = ReportModernUtil.BasicTableReportModernization(Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 30, 70 };
            Row row = new Row();
            // In modern mode the header keeps two cells, the second one empty. In legacy mode a
            // single cell spans both columns through GridSpan 2. Both read
            // data.HostComputer.Domain.Name, so a null host or domain raises an exception that
            // ends the report through the outer catch.
            if (Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Cell cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S23", "SQL Server") + ": " + data.HostComputer.Domain.Name + "/" + data.MachineName, HorizontalAlignmentType.Left, true, false, false, widths[0]);
                Cell cell2 = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
                row.Add(cell1);
                row.Add(cell2);
            }
            else
            {
                Cell cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S23", "SQL Server") + ": " + data.HostComputer.Domain.Name + "/" + data.MachineName, HorizontalAlignmentType.Left, true, false, false, widths[0]);
                cell1.GridSpan = 2;
                row.Add(cell1);
            }
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, Util.OfficeWordAPIUtil.ReportModernizationTableType, true,false,null,-1,-1,false);


            Cell versionCellLabel = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S24", "Version"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            // A null version is shown as an empty cell.
            Cell versionCell = Util.OfficeWordAPIUtil.CreateCell(data.Version ?? "", HorizontalAlignmentType.Left, false, false, false, widths[1]);
            Row versionRow = new Row();
            versionRow.Add(versionCellLabel);
            versionRow.Add(versionCell);
            ReportModernUtil.AddRowToTableReportModernization(table, versionRow, 1, Util.OfficeWordAPIUtil.ReportModernizationTableType,-1,-1,false,-1,"");

            Cell userCellLabel = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S25", "User Databases"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            // User and system counts come from GetUserDatabases and GetSystemDatabases. The total
            // row below uses data.Databases.Count directly, so it is not computed as their sum.
            Cell userCell = Util.OfficeWordAPIUtil.CreateCell(data.GetUserDatabases().Count.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, widths[1]);
            Row userRow = new Row();
            userRow.Add(userCellLabel);
            userRow.Add(userCell);
            ReportModernUtil.AddRowToTableReportModernization(table, userRow, 1, Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            Cell systemCellLabel = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S26", "System Databases"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell systemCell = Util.OfficeWordAPIUtil.CreateCell(data.GetSystemDatabases().Count.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, widths[1]);
            Row systemRow = new Row();
            systemRow.Add(systemCellLabel);
            systemRow.Add(systemCell);
            ReportModernUtil.AddRowToTableReportModernization(table, systemRow, 1, Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            Cell totalCellLabel = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S27", "Total Databases"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell totalCell = Util.OfficeWordAPIUtil.CreateCell(data.Databases.Count.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, widths[1]);
            Row totalRow = new Row();
            totalRow.Add(totalCellLabel);
            totalRow.Add(totalCell);
            ReportModernUtil.AddRowToTableReportModernization(table, totalRow, 1, Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            Cell jobCellLabel = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S28", "Total Jobs"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell jobCell = Util.OfficeWordAPIUtil.CreateCell(data.Jobs.Count.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, widths[1]);
            Row jobRow = new Row();
            jobRow.Add(jobCellLabel);
            jobRow.Add(jobCell);

            // The jobs row closes the table. In modern mode it is an ordinary data row. In legacy
            // mode it is added as a total row and the table style is then applied to the whole
            // table.
            if (Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddRowToTableReportModernization(table, jobRow, 1, Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
            }
            else
            {
                Util.OfficeWordAPIUtil.AddTotalRowToTable(table, jobRow);
                Util.OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            }

            // Text sizing runs after the last row is in, so it sees the complete table.
            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Charts the five databases with the largest total data file size. It keeps each database
        /// that has at least one ROWS file, maps its name to GetDataFileTotalSize, takes the top
        /// five by value, and draws the bar chart variant that matches the style's chart quality.
        /// </summary>
        private static void AddTop5DatabasesByDataFileSizeChart(Independentsoft.Office.Word.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            List<Database> databases = new List<Database>();
            foreach (Database database in data.Databases)
            {
                // The break after the first ROWS file means a database with several data files is
                // added only once.
                foreach (DatabaseFile file in database.Files)
                {
                    if (file.Type == "ROWS")
                    {
                        databases.Add(database);
                        break;
                    }
                }
            }

            // The comparer sort only fixes the order in which names go into tdd. The top five are
            // picked afterwards by value.
            databases.Sort(new DatabaseDataFileSizeComparer());
            Dictionary<string, double> tdd = new Dictionary<string, double>();

            foreach (Database db in databases)
            {
                // Keyed by database name. Two databases with the same name would make
                // Dictionary.Add throw, which ends the whole report through the outer catch.
                tdd.Add(db.Name, db.GetDataFileTotalSize());
            }
            // Example: sizes A 500, B 1200 and C 80 MB give B, A, C. With fewer than five
            // databases Take keeps all of them, and with none the chart receives an empty
            // dictionary.
            Dictionary<string, double> top5 = tdd.OrderByDescending(x => x.Value) // and then get the top 5
            .Take(5)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // The height grows with the count of databases that have data files, not with the five
            // charted. For example, 12 such databases give 12 * 27 + 45 = 369, and none give 45.
            int height = (tdd.Count * 27) + 45;
            Util.ExtraChartSettingsReportModernization extraChartSettings = new Util.ExtraChartSettingsReportModernization(true, true, true);

            // Only the three chart qualities tested here draw anything. For any other value this
            // method adds no chart and no paragraph.
            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChart(top5, IL8N.IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Center));
                // Each bitmap is disposed right after it has been turned into a document
                // paragraph.
                bitmap.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D and Transparent3D differ only in the boolean passed to
                // BarChartBigger. Both use the style's alpha value and are placed at width 640 and
                // a third of the bitmap height, with integer division: a bitmap 1000 pixels high
                // is placed at 333.
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChartBigger(top5, IL8N.IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, false, new Util.ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChartBigger(top5, IL8N.IL8NHelper._getstring(category, "S29", "Top 5 Databases by Data File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, true, new Util.ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Works like the data-file chart, but keeps databases that have a LOG file, sizes them
        /// with GetLogFileTotalSize and sorts them with the log-size comparer.
        /// </summary>
        private static void AddTop5DatabasesByLogFileSizeChart(Independentsoft.Office.Word.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables)
        {
            List<Database> databases = new List<Database>();
            foreach (Database database in data.Databases)
            {
                foreach (DatabaseFile file in database.Files)
                {
                    if (file.Type == "LOG")
                    {
                        databases.Add(database);
                        break;
                    }
                }
            }

            databases.Sort(new DatabaseLogFileSizeComparer());
            Dictionary<string, double> tdd = new Dictionary<string, double>();

            foreach (Database db in databases)
            {
                tdd.Add(db.Name, db.GetLogFileTotalSize());
            }
            Dictionary<string, double> top5 = tdd.OrderByDescending(x => x.Value) // and then get the top 5
            .Take(5)
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // The base height here is 40 instead of 45. For example, 12 databases with a log file
            // give 12 * 27 + 40 = 364.
            int height = (tdd.Count * 27) + 40;
            Util.ExtraChartSettingsReportModernization extraChartSettings = new Util.ExtraChartSettingsReportModernization(true, true, true);

            if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChart(top5, IL8N.IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChartBigger(top5, IL8N.IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, false, new Util.ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (routineHealthReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap bitmap = Util.ChartsAndGraphs.BarChartBigger(top5, IL8N.IL8NHelper._getstring(category, "S30", "Top 5 Databases by Log File Size"), IL8N.IL8NHelper._getstring(category, "S100", "Space Used") + " (MB)", height, true, new Util.ChartSettings(routineHealthReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(Util.ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
        }

        /// <summary>
        /// Writes the numbered System Summary section: heading, optional template text, the summary
        /// table, then the data-file chart and the log-file chart, separated by empty paragraphs.
        /// The caller places the bookmark before this runs.
        /// </summary>
        private static void AddSqlServerSystemSummary(Independentsoft.Office.Word.WordDocument doc, SqlServer data, RoutineHealthReportVariables routineHealthReportVariables, int count)
        {
            string title = "";
            string paragraph = "";

            // The default text passed here is empty, so only template text can appear between the
            // heading and the table.
            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "SQL Server System Summary", IL8N.IL8NHelper._getstring(category, "S8", "SQL Server System Summary"), "");

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + title, "Heading 1");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            AddSqlServerSystemSummaryTable(doc, data);
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            AddTop5DatabasesByDataFileSizeChart(doc, data, routineHealthReportVariables);
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            AddTop5DatabasesByLogFileSizeChart(doc, data, routineHealthReportVariables);

            // The page break is skipped when this is the final included section, so the document
            // does not end on an empty page.
            if (!routineHealthReportVariables.lastIncludedSectionId.Equals("SQL Server System Summary"))
                Util.OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Adds the Overall Health subheading and a single meter for the combined score that
        /// data.GetHealthScore derives from all four category scores.
        /// </summary>
        private static void AddOverallHealth(
            Independentsoft.Office.Word.WordDocument doc,
            SqlServer data, int settingsHealthScore, int fileHealthScore,
            int resourceHealthScore, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables)
        {

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S31", "Overall Health"), "Heading 2");
            int health = data.GetHealthScore(settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore);

            // Meter width depends on the active risk meter design: 580 with Risk_Meter2020,
            // otherwise 640. The category meters in AddCategoryHealth use the smaller 450 or 500.
            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 580 : 640;
            // The combined score is passed to the meter as returned, without the
            // divide-and-multiply-by-10 scaling that the category ranks get.
            Paragraph apg = Util.RiskMeterUtil.GetScaledRankedMeter(health,sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            doc.Body.Add(apg);
        }

        /// <summary>
        /// Builds the per-category table: a header row, then one white row per category with its
        /// label and a meter for that category's ranked score. It ends the health summary with a
        /// page break.
        /// </summary>
        private static void AddCategoryHealth(Independentsoft.Office.Word.WordDocument doc, SqlServer data, int settingsHealthScore, int fileHealthScore, int resourceHealthScore, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables)
        {
            // The settings, file and resource scores are divided by 7, 6 and 3 and multiplied by
            // 10 before rounding. Example: settings 5 gives round(7.14) = 7, file 4 gives
            // round(6.67) = 7, and resource 2 gives 7. The agent score is used without scaling.
            int rankSetting = System.Convert.ToInt32(Math.Round((settingsHealthScore / 7.0) * 10, 0));
            int rankFile = System.Convert.ToInt32(Math.Round((fileHealthScore / 6.0) * 10, 0));
            int rankResource = System.Convert.ToInt32(Math.Round((resourceHealthScore / 3.0) * 10, 0));

            // This table uses the legacy BasicTable, AddHeaderRowToTable and AddRowToTable helpers
            // whatever the modernization setting, unlike the other tables in this report.
            Table table = Util.OfficeWordAPIUtil.BasicTable();
            int[] widths = new int[] { 20, 80 };

            // One bottom-border object and one right-border object, both in the table header
            // background color, are shared by the cells of every data row.
            Independentsoft.Office.Word.BottomBorder bbordHeader = new Independentsoft.Office.Word.BottomBorder();
            bbordHeader.Color = Util.OfficeWordAPIUtil.TableHeaderBackgroundColor;
            bbordHeader.Style = StandardBorderStyle.Single;

            Independentsoft.Office.Word.RightBorder rbordHeader = new Independentsoft.Office.Word.RightBorder();
            rbordHeader.Color = Util.OfficeWordAPIUtil.TableHeaderBackgroundColor;
            rbordHeader.Style = StandardBorderStyle.Single;

            Cell cell1Header = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S33", "Category"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell cell2Header = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
            Row rowHeader = new Row();
            rowHeader.Add(cell1Header);
            rowHeader.Add(cell2Header);
            Util.OfficeWordAPIUtil.AddHeaderRowToTable(table, rowHeader);
            // The header row is colored after it has been added, using the style names white and
            // tabletext as given.
            Util.OfficeWordAPIUtil.SetRowColor(rowHeader, "white", "tabletext");

            Cell col1Cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S14", "Settings Health"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            col1Cell1.RightBorder = (new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single));

            // The meter size is chosen once and reused for all four category rows.
            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 450 : 500;
            Paragraph apg1 = Util.RiskMeterUtil.GetScaledRankedMeter(rankSetting, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            Cell col1Cell2 = Util.OfficeWordAPIUtil.CreateCell(apg1, widths[1]);

            Row row1 = new Row();
            row1.Add(col1Cell1);
            row1.Add(col1Cell2);
            Util.OfficeWordAPIUtil.AddRowToTable(table, row1);
            Util.OfficeWordAPIUtil.SetRowColor(row1, "white", "tabletext");


            // Borders are assigned after the row has been added and colored. This replaces the
            // plain single right border set when the cell was created, and every row below repeats
            // the same order.
            col1Cell1.BottomBorder = bbordHeader;
            col1Cell1.RightBorder = rbordHeader;
            col1Cell2.BottomBorder = bbordHeader;

            Cell col2Cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S16", "File Health"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            col2Cell1.RightBorder = (new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single));

            Paragraph apg2 = Util.RiskMeterUtil.GetScaledRankedMeter(rankFile, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            Cell col2Cell2 = Util.OfficeWordAPIUtil.CreateCell(apg2, widths[1]);

            Row row2 = new Row();
            row2.Add(col2Cell1);
            row2.Add(col2Cell2);
            Util.OfficeWordAPIUtil.AddRowToTable(table, row2);
            Util.OfficeWordAPIUtil.SetRowColor(row2, "white", "tabletext");


            col2Cell1.BottomBorder = bbordHeader;
            col2Cell1.RightBorder = rbordHeader;
            col2Cell2.BottomBorder = bbordHeader;

            Cell col3Cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S18", "Resource Health"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            col3Cell1.RightBorder = (new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single));

            Paragraph apg3 = Util.RiskMeterUtil.GetScaledRankedMeter(rankResource, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            Cell col3Cell2 = Util.OfficeWordAPIUtil.CreateCell(apg3, widths[1]);

            Row row3 = new Row();
            row3.Add(col3Cell1);
            row3.Add(col3Cell2);
            Util.OfficeWordAPIUtil.AddRowToTable(table, row3);
            Util.OfficeWordAPIUtil.SetRowColor(row3, "white", "tabletext");

            col3Cell1.BottomBorder = bbordHeader;
            col3Cell1.RightBorder = rbordHeader;
            col3Cell2.BottomBorder = bbordHeader;

            Cell col4Cell1 = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
            col4Cell1.RightBorder = (new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single));

            // The agent score goes to the meter unchanged, unlike the three scaled ranks above.
            Paragraph apg4 = Util.RiskMeterUtil.GetScaledRankedMeter(agentHealthScore, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            Cell col4Cell2 = Util.OfficeWordAPIUtil.CreateCell(apg4, widths[1]);

            Row row4 = new Row();
            row4.Add(col4Cell1);
            row4.Add(col4Cell2);
            Util.OfficeWordAPIUtil.AddRowToTable(table, row4);
            Util.OfficeWordAPIUtil.SetRowColor(row4, "white", "tabletext");


            col4Cell1.BottomBorder = bbordHeader;
            col4Cell1.RightBorder = rbordHeader;
            col4Cell2.BottomBorder = bbordHeader;


            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            // This section always ends with a page break, even when it is the last included
            // section. Trailing breaks are left to the cleanup call made before Save.
            Util.OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Writes the numbered Health Summary section: heading and optional template text, then the
        /// overall meter, then the category table.
        /// </summary>
        private static void AddSqlServerRiskSummary(
            Independentsoft.Office.Word.WordDocument doc,
            SqlServer data, int settingsHealthScore, int fileHealthScore,
            int resourceHealthScore, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count)
        {
            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "SQL Server Health Summary", IL8N.IL8NHelper._getstring(category, "S9", "SQL Server Health Summary"), "");

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + title, "Heading 1");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            // The overall meter comes first. The category table follows and closes the section
            // with its own page break.
            AddOverallHealth(doc, data,
                 settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables);

            AddCategoryHealth(doc, data,
                settingsHealthScore, fileHealthScore, resourceHealthScore, agentHealthScore, routineHealthReportVariables);
        }

        /// <summary>
        /// Appends one four-cell factor row: bold factor name, centered value, a 40 by 40 icon, and
        /// a description. When the factor is positive the description is blanked, so only failing
        /// factors carry an explanation. Cell widths are fixed here at 30, 30, 10 and 30, whatever
        /// widths the caller's header row uses.
        /// </summary>
        private static void AddHealthDetailRow(Table table, string factorName, string factorValue, bool isPositiveFactor, string description)
        {
            int[] widths = new int[] { 30, 30, 10, 30 };
            Paragraph factorParagraph = Util.OfficeWordAPIUtil.CreateParagraph(factorName, HorizontalAlignmentType.Left, true, false, false);
            Paragraph factorValueParagraph = Util.OfficeWordAPIUtil.CreateParagraph(factorValue, HorizontalAlignmentType.Center, false, false, false);
            Paragraph descriptionParagraph = Util.OfficeWordAPIUtil.CreateParagraph(isPositiveFactor ? "" : description, HorizontalAlignmentType.Left, false, false, false);

            // The same flag that blanks the description picks the icon: thumbs-up for a positive
            // factor, caution otherwise. Both images come from the embedded resources.
            byte[] thumbIcon = isPositiveFactor ? NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ImageToByte(Properties.Resources.thumbsupAtl) : NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ImageToByte(Properties.Resources.cautionAtl);
            Independentsoft.Office.Word.Run objectRun = new Independentsoft.Office.Word.Run();
            Independentsoft.Office.Word.DrawingObject drawingObject = Graphics.GetPicture(thumbIcon, 40, 40);
            objectRun.Add(drawingObject);

            Paragraph objectPara = new Paragraph();
            objectPara.Add(objectRun);

            Cell factorNameCell = Util.OfficeWordAPIUtil.CreateCell(factorParagraph, widths[0]);
            factorNameCell.VerticalAlignment = VerticalAlignmentType.Center;

            Cell factorValueCell = Util.OfficeWordAPIUtil.CreateCell(factorValueParagraph, widths[1]);
            factorValueCell.VerticalAlignment = VerticalAlignmentType.Center;

            Cell factorThumbCell = Util.OfficeWordAPIUtil.CreateCell(objectPara, widths[2]);
            factorThumbCell.VerticalAlignment = VerticalAlignmentType.Center;

            Cell factorDescription = Util.OfficeWordAPIUtil.CreateCell(descriptionParagraph, widths[3]);
            factorDescription.VerticalAlignment = VerticalAlignmentType.Center;

            Row row = new Row();
            row.Add(factorNameCell);
            row.Add(factorValueCell);
            row.Add(factorThumbCell);
            row.Add(factorDescription);
            // Added through the modernized helper with index 1, the same value the other data rows
            // in this report pass.
            ReportModernUtil.AddRowToTableReportModernization(table, row, 1,Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

        }

        /// <summary>
        /// Writes the Settings Health subsection: numbered heading, optional template text, a meter
        /// for the scaled settings score, and a factor table with one row for each setting check
        /// whose issue code is not ignored.
        /// </summary>
        private static void AddSettingsHealthDetail(Independentsoft.Office.Word.WordDocument doc, SqlServer data, int settingsHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count, int subcount, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Ignored codes are compared as strings of the form SQLIssueType.Name. A factor whose
            // code is in this list gets no row at all.
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "Settings Health", IL8N.IL8NHelper._getstring(category, "S14", "Settings Health"), "");

            // The heading reads count.subcount, for example 4.1 - Settings Health. The caller
            // supplies both numbers so they match the table of contents.
            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + title, "Heading 2");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            // Same scaling as in AddCategoryHealth. For example, a settings score of 6 gives
            // round(8.57) = 9.
            int rankSetting = System.Convert.ToInt32(Math.Round((settingsHealthScore / 7.0) * 10, 0));
            // Detail meters use the wide sizes, 580 or 640, like the overall meter.
            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 580 : 640;
            Paragraph apg = Util.RiskMeterUtil.GetScaledRankedMeter(rankSetting, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            doc.Body.Add(apg);

            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 30, 30, 10, 30 };
            // The header row puts the table title in the first cell and leaves the other three
            // empty.
            Cell factorNameCell = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S34", "Settings Health Factors"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell factorValueCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
            Cell factorThumbCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[2]);
            Cell factorDescription = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[3]);
            Row headerRow = new Row();
            headerRow.Add(factorNameCell);
            headerRow.Add(factorValueCell);
            headerRow.Add(factorThumbCell);
            headerRow.Add(factorDescription);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            bool factorResult;
            // issueCount counts rows written, not failing factors. The No issues detected note
            // therefore appears only when every settings factor is ignored.
            int issueCount = 0;

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.BackupCompression"))
            {
                issueCount++;

                // Backup compression is the one setting here where enabled is the healthy state,
                // so the result is used without negation and Enabled is the positive text.
                factorResult = data.IsSettingEnabled(IL8N.IL8NHelper._getstring(category, "S35", "backup compression default"));
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S36", "Backup Compression Default"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S37", "Enabled") : IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S39", "Backup compression helps save size on the target drives by compressing backups and reduces the time of the backup window.  In most cases, enabling this feature is desired."));

            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.CLR"))
            {
                issueCount++;

                // For the remaining settings, disabled is the healthy state: the result is negated
                // and the value text is swapped to match. Example: if clr enabled reports true,
                // factorResult is false and the row reads Enabled, with the caution icon and the
                // description.
                factorResult = !data.IsSettingEnabled(IL8N.IL8NHelper._getstring(category, "S40", "clr enabled"));
                AddHealthDetailRow(table, "CLR",
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S42", "Disabling CLR will reduce memory footprint and increase security.  In most cases, disabling this feature is desired."));

            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.LightweightPooling"))
            {
                issueCount++;

                factorResult = !data.IsSettingEnabled(IL8N.IL8NHelper._getstring(category, "S43", "lightweight pooling"));
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S44", "Lightweight Pooling"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S45", "Lightweight pooling enables fiber mode scheduling which seldom improves performance or scalability.  In most cases, disabling this feature is desired."));
            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.PriorityBoost"))
            {
                issueCount++;

                factorResult = !data.IsSettingEnabled(IL8N.IL8NHelper._getstring(category, "S46", "priority boost"));
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S47", "Priority Boost"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S48", "Priority boost can interfere with smooth server functioning.  In all but the most unusual cases, disabling this feature is desired."));
            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AdHocWorkloads"))
            {
                issueCount++;

                factorResult = !data.IsSettingEnabled("optimize for ad hoc workloads");
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S49", "Optimize for Ad-Hoc Workloads"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S50", "Optimize for Ad-Hoc Workloads can cause poor performance for regularly run queries.  In most cases, disabling this feature is desired."));
            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AutoShrink"))
            {
                issueCount++;

                // Auto Shrink and Auto Close come from dedicated SqlServer methods instead of
                // IsSettingEnabled, and are negated in the same way.
                factorResult = !data.IsAutoShrinkEnabled();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S51", "Auto Shrink"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S52", "Auto Shrink can cause fragmentation of indexes.  In most cases, disabling this feature is desired."));
            }
            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AutoClose"))
            {
                issueCount++;

                factorResult = !data.IsAutoCloseEnabled();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S53", "Auto Close"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S38", "Not Enabled") : IL8N.IL8NHelper._getstring(category, "S37", "Enabled"), factorResult, IL8N.IL8NHelper._getstring(category, "S54", "Auto Close is can cause slow connection times.  In most cases, disabling this feature is desired."));
            }

            // The table is sized and appended even when it holds only the header row.
            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            if (issueCount == 0)
            {
                // The note text comes from the Asset Detail category, not from this report's
                // category.
                Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, italic: true);
            }
        }

        /// <summary>
        /// Writes the File Health subsection in the same shape as Settings Health: heading,
        /// optional text, a meter for the file score scaled by 10/6, and a row for each file check
        /// whose issue code is not ignored.
        /// </summary>
        private static void AddFileHealthDetail(Independentsoft.Office.Word.WordDocument doc, SqlServer data, int fileHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count, int subcount, Issue.ReportParameterCollection reportParameterCollection)
        {
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "File Health", IL8N.IL8NHelper._getstring(category, "S16", "File Health"), "");

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + title, "Heading 2");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            // Example: a file score of 5 gives round(8.33) = 8, and 6 gives 10.
            int rankFile = System.Convert.ToInt32(Math.Round((fileHealthScore / 6.0) * 10, 0));
            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 580 : 640;
            Paragraph apg2 = Util.RiskMeterUtil.GetScaledRankedMeter(rankFile, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            doc.Body.Add(apg2);

            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 30, 30, 10, 30 };
            Cell factorNameCell = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S55", "File Health Factors"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell factorValueCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
            Cell factorThumbCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[2]);
            Cell factorDescription = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[3]);
            Row headerRow = new Row();
            headerRow.Add(factorNameCell);
            headerRow.Add(factorValueCell);
            headerRow.Add(factorThumbCell);
            headerRow.Add(factorDescription);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            bool factorResult;
            int issueCount = 0;

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.DataAndLogFilePlacement"))
            {
                issueCount++;

                // Checks phrased as problems (same drive, OS drive, low space, high stalls) are
                // negated so that true means healthy. TempDb isolation and projected space are
                // already phrased as the healthy case and are used as returned.
                factorResult = !data.AreDataAndLogFileOnSameDrive();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S56", "Data and Log File Placement"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S57", "On different drives") : IL8N.IL8NHelper._getstring(category, "S58", "On same drive"), factorResult, IL8N.IL8NHelper._getstring(category, "S59", "Data and Log files should be placed on separate drives to reduce I/O congestion.") + " ");
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.FilePlacementOnOSDrive"))
            {
                issueCount++;

                factorResult = !data.IsFileOnOsDrive();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S60", "File Placement"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S61", "Not on OS Drive") : IL8N.IL8NHelper._getstring(category, "S62", "On OS Drive"), factorResult, IL8N.IL8NHelper._getstring(category, "S63", "Database files should not be placed on the Operating System drive in order to reduce the risk of Operating System failure causing database corruption."));
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.TempDbPlacement"))
            {
                issueCount++;

                factorResult = data.IsTempDbOnIsolatedDrive();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S64", "TempDb Placement"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S65", "On Isolated Drive") : IL8N.IL8NHelper._getstring(category, "S66", "Not on Isolated Drive"), factorResult, IL8N.IL8NHelper._getstring(category, "S67", "TempDb should be placed on isolated drive to reduce I/O congestion"));
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AvailableDiskSpace"))
            {
                issueCount++;

                // Only the low-space check is guarded. If IsLowAvailableDiskSpace throws, the row
                // is still written, marked positive with a fixed unable-to-determine value, and
                // the rest of the report continues.
                try
                {
                    factorResult = !data.IsLowAvailableDiskSpace();
                    // Healthy text reads Sufficient ( > 1 GB Remaining) and the low text reads Low
                    // ( < 1 GB Remaining), with the GB wording looked up under key S70.
                    AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S68", "Available Disk Space"),
                        factorResult == true ? IL8N.IL8NHelper._getstring(category, "S69", "Sufficient") + " ( > 1 " + IL8N.IL8NHelper._getstring(category, "S70", "GB Remaining") + ") " : IL8N.IL8NHelper._getstring(category, "S71", "Low") + " ( < 1 " + IL8N.IL8NHelper._getstring(category, "S70", "GB Remaining") + ")", factorResult, IL8N.IL8NHelper._getstring(category, "S72", "Sufficient disk space should be available to ensure smooth operation of database.") + " ");
                }
                catch (Exception)
                {
                    AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S68", "Available Disk Space"), IL8N.IL8NHelper._getstring(category, "S73", "Unable to determine. Space assumed to be sufficient."), true, IL8N.IL8NHelper._getstring(category, "S74", "This version of SQL Server does not support collection of available disk space.  This server is assumed to have sufficient disk space.") + " ");
                }
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AvailableDiskSpaceTrend"))
            {
                issueCount++;

                // A true result from HasProjectedAvailableDiskSpace is the healthy case. The value
                // text compares against 10 GB, and the description refers to the 90-day
                // projection.
                factorResult = data.HasProjectedAvailableDiskSpace();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S75", "Available Disk Space Trend (90 Days Projection)"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S69", "Sufficient") + "( > 10 GB" : IL8N.IL8NHelper._getstring(category, "S71", "Low") + " ( < 10 " + IL8N.IL8NHelper._getstring(category, "S70", "GB Remaining"), factorResult, IL8N.IL8NHelper._getstring(category, "S77", "Linear regression of available data indicates available disk space may run low after 90 days."));
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.IOStalls"))
            {
                issueCount++;

                // The 100 ms figure appears only in the description. The decision itself comes
                // from HasHighIoStalls.
                factorResult = !data.HasHighIoStalls();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S78", "I/O Stalls"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S79", "Acceptable") : IL8N.IL8NHelper._getstring(category, "S80", "High"), factorResult, IL8N.IL8NHelper._getstring(category, "S81", "Average I/O Stalls over 100 ms can indicate inadequate I/O throughput."));
            }

            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            if (issueCount == 0)
            {
                Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, italic: true);
            }
        }

        /// <summary>
        /// Writes the Resource Health subsection: a meter for the resource score scaled by 10/3,
        /// then rows for signal waits, average current tasks and available physical memory. Each
        /// check is negated so that true means healthy.
        /// </summary>
        private static void AddResourceHealthDetail(Independentsoft.Office.Word.WordDocument doc, SqlServer data, int resourceHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count, int subcount, Issue.ReportParameterCollection reportParameterCollection)
        {
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "Resource Health", IL8N.IL8NHelper._getstring(category, "S18", "Resource Health"), "");

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + title, "Heading 2");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            // Example: a resource score of 1 gives round(3.33) = 3, 2 gives 7, and 3 gives 10.
            int rankresource = System.Convert.ToInt32(Math.Round((resourceHealthScore / 3.0) * 10, 0));

            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 580 : 640;
            Paragraph apg3 = Util.RiskMeterUtil.GetScaledRankedMeter(rankresource, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);

            doc.Body.Add(apg3);

            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 30, 30, 10, 30 };
            Cell factorNameCell = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S82", "Resource Health Factors"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell factorValueCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
            Cell factorThumbCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[2]);
            Cell factorDescription = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[3]);
            Row headerRow = new Row();
            headerRow.Add(factorNameCell);
            headerRow.Add(factorValueCell);
            headerRow.Add(factorThumbCell);
            headerRow.Add(factorDescription);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            bool factorResult;
            int issueCount = 0;

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.SignalWaits"))
            {
                issueCount++;

                factorResult = !data.HasHighSignalWaits();
                // The 10% figure is only part of the displayed text. The decision comes from
                // HasHighSignalWaits.
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S83", "Signal Waits"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S84", "Below") + " 10%" : IL8N.IL8NHelper._getstring(category, "S85", "Above") + " 10%", factorResult, IL8N.IL8NHelper._getstring(category, "S86", "Signal Waits at a rate above 10% indicate the need for more CPU power.") + " ");
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.AverageCurrentTasks"))
            {
                issueCount++;

                factorResult = !data.HasHighAverageCurrentTasks();
                // The value is a fixed < 10 or > 10 label, not the measured average.
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S87", "Average Current Tasks"),
                    factorResult == true ? "< 10" : "> 10", factorResult, IL8N.IL8NHelper._getstring(category, "S88", "A high number of average waiting tasks can indicate that the server is overloaded."));
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.PhysicalMemoryAvailable"))
            {
                issueCount++;

                factorResult = !data.HasLowPhysicalMemoryAvailable();
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S89", "Physical Memory Available"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S69", "Sufficient") : IL8N.IL8NHelper._getstring(category, "S71", "Low"), factorResult, IL8N.IL8NHelper._getstring(category, "S90", "Inadequate available physical memory will degrade the performance of the SQL Server"));
            }

            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            if (issueCount == 0)
            {
                Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, italic: true);
            }
        }

        /// <summary>
        /// Writes the SQL Server Agent subsection: a meter for the unscaled agent score, then rows
        /// for whether the agent is running and for job failures. Its header widths are 40, 30, 10
        /// and 20, while the data rows keep the 30, 30, 10, 30 set by AddHealthDetailRow.
        /// </summary>
        private static void AddAgentHealthDetail(Independentsoft.Office.Word.WordDocument doc, SqlServer data, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count, int subcount, Issue.ReportParameterCollection reportParameterCollection)
        {
            List<string> ignoredIssueCodeIds = Issue.GetIgnoredIssueCodeIds(reportParameterCollection);

            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "SQL Server Agent Health", IL8N.IL8NHelper._getstring(category, "S20", "SQL Server Agent Health"), "");

            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + subcount.ToString() + " - " + title, "Heading 2");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Util.OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, paragraph);

            int sizeOfRiskMeter = Util.OfficeWordAPIUtil.Risk_Meter2020 ? 580 : 640;
            Paragraph apg = Util.RiskMeterUtil.GetScaledRankedMeter(agentHealthScore, sizeOfRiskMeter, Util.OfficeWordAPIUtil.Risk_Meter, Util.OfficeWordAPIUtil.Risk_Meter2020);
            doc.Body.Add(apg);

            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = ReportModernUtil.BasicTableReportModernization(Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] widths = new int[] { 40, 30, 10, 20 };
            Cell factorNameCell = Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S91", "SQL Server Agent Health Factors"), HorizontalAlignmentType.Left, true, false, false, widths[0]);
            Cell factorValueCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[1]);
            Cell factorThumbCell = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[2]);
            Cell factorDescription = Util.OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, widths[3]);
            Row headerRow = new Row();
            headerRow.Content.Add(factorNameCell);
            headerRow.Content.Add(factorValueCell);
            headerRow.Content.Add(factorThumbCell);
            headerRow.Content.Add(factorDescription);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            bool factorResult;
            int issueCount = 0;

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.SQLServerAgentRunning"))
            {
                issueCount++;

                // IsAgentRunning is read directly as a property, and true is the healthy state.
                factorResult = data.IsAgentRunning;
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S92", "Running"),
                    factorResult == true ? IL8N.IL8NHelper._getstring(category, "S93", "Yes") : IL8N.IL8NHelper._getstring(category, "S94", "No"), factorResult, IL8N.IL8NHelper._getstring(category, "S95", "The SQL Server Agent performs various automated tasks for the SQL Server, but cannot perform them if it is not running.") + " ");
            }

            if (!ignoredIssueCodeIds.Contains("SQLIssueType.FailedJobs"))
            {
                issueCount++;

                // The failure count is read once and used for both the result and the text.
                // Example: 3 failures give the value > 0 (3 failed jobs ) with the caution icon,
                // and 0 gives the value 0 with thumbs-up.
                int failureCount = data.GetJobFailureCount();
                factorResult = failureCount == 0;
                AddHealthDetailRow(table, IL8N.IL8NHelper._getstring(category, "S96", "Failed Jobs ( past 30 days)"),
                    factorResult == true ? "0" : "> 0 (" + failureCount.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S97", "failed jobs") + " )", factorResult, IL8N.IL8NHelper._getstring(category, "S98", "Failed jobs may include critical maintenance tasks and should be reviewed."));
            }

            Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            if (issueCount == 0)
            {
                Util.OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, italic: true);
            }
        }

        /// <summary>
        /// Writes the Health Detail top-level section, then each included subsection in the fixed
        /// order Settings, File, Resource, Agent. Subsections are numbered count.1, count.2 and so
        /// on, by inclusion. The default intro text explains the breakdown.
        /// </summary>
        private static void AddSqlServerHealthDetail(
            Independentsoft.Office.Word.WordDocument doc,
            SqlServer data, int settingsHealthScore, int fileHealthScore,
            int resourceHealthScore, int agentHealthScore, RoutineHealthReportVariables routineHealthReportVariables, int count, Issue.ReportParameterCollection reportParameterCollection)
        {

            string title = "";
            string paragraph = "";

            CustomReportHelperNA.GetSectionTitleAndText(routineHealthReportVariables.customReportTemplate, ref title, ref paragraph, "SQL Server Health Detail", IL8N.IL8NHelper._getstring(category, "S10", "SQL Server Health Detail"), IL8N.IL8NHelper._getstring(category, "S99", "The following sections break down the individual health scores and shows what factors contributed to raising or lowering the health score."));

            // Unlike the other top-level sections, this one places its own bookmark. The name
            // comes from key S12, the same key the table of contents links to.
            Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S12", "ServerDetail"), doc);
            Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + title, "Heading 1");
            Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Util.OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, paragraph, HorizontalAlignmentType.Left, false, false, false);

            // The spacer paragraph after the intro is skipped when Health Detail is reported as
            // the last included section.
            if (!routineHealthReportVariables.lastIncludedSectionId.Equals("SQL Server Health Detail"))
                Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // subcount advances only for subsections actually written, so excluding Settings
            // Health makes File Health count.1. This matches subCount in TableOfContents.
            int subcount = 1;
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Settings Health"))
            {
                Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S13", "SettingsHealth"), doc);
                AddSettingsHealthDetail(doc, data, settingsHealthScore, routineHealthReportVariables, count, subcount, reportParameterCollection);

                // Each subsection ends with a page break unless it is the last included section.
                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("Settings Health"))
                    Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

                subcount++;
            }
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "File Health"))
            {
                Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S15", "FileHealth"), doc);
                AddFileHealthDetail(doc, data, fileHealthScore, routineHealthReportVariables, count, subcount, reportParameterCollection);

                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("File Health"))
                    Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

                subcount++;
            }
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "Resource Health"))
            {
                Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S17", "ResourceHealth"), doc);
                AddResourceHealthDetail(doc, data, resourceHealthScore, routineHealthReportVariables, count, subcount, reportParameterCollection);

                if (!routineHealthReportVariables.lastIncludedSectionId.Equals("Resource Health"))
                    Util.OfficeWordAPIUtil.AddPageBreakNew(doc);

                subcount++;
            }
            if (CustomReportHelperNA.IncludeSection(routineHealthReportVariables.customReportTemplate, "SQL Server Agent Health"))
            {
                Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S19", "AgentHealth"), doc);
                // Agent Health comes last in the fixed order and adds no page break of its own.
                // Anything trailing is handled by the cleanup before Save.
                AddAgentHealthDetail(doc, data, agentHealthScore, routineHealthReportVariables, count, subcount, reportParameterCollection);
            }
        }
    }
}
