/*
 * Builds a Word document that reports the SQL Server Agent jobs of one server, and writes it to a
 * stream, a file or a byte array. Both wrappers call GenerateSqlServerAgentJobsReportDocument.
 * That method sets up the page, headers and cover page, then adds a table of contents, an about
 * section and one section per job. AddJob builds each job section from a detail table, steps,
 * schedules, notifications and recent history, in that order. The table of contents and AddJobs
 * must number jobs the same way, starting at 2, because each contents entry links to a bookmark
 * named from that number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.HeadersAndFooters;
using Independentsoft.Office.Word.Media;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Every member is static, so a report run stores its style in static fields that the helper
    /// methods below read during the same run.
    /// </summary>
    public class ServerAgentJobsReport
    {
        /// <summary>
        /// Set at the start of each GenerateSqlServerAgentJobsReportDocument call and then changed
        /// there (orientation, header padding, report name).
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders the report into an in-memory stream and returns the stream's bytes. Generation
        /// catches its own exceptions, so a failed build returns whatever had been written up to
        /// that point instead of throwing.
        /// </summary>
        public static byte[] GenerateSqlServerAgentJobsReportDocumentBytes(Reports.Customization.ReportTheme theme, IReportStyle reportStyle, SqlServer data)
        {
            var st = new MemoryStream();
            GenerateSqlServerAgentJobsReportDocument(theme, reportStyle, st, data);
            return st.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file of that name. The using block closes the file
        /// once generation returns.
        /// </summary>
        public static void GenerateSqlServerAgentJobsReportDocumentFile(Reports.Customization.ReportTheme theme, string fileName, IReportStyle reportStyle, SqlServer data)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateSqlServerAgentJobsReportDocument(theme, reportStyle, fileStream, data);
            }
        }

        /// <summary>
        /// Lays out the document in a fixed order: section and styles, then headers and footers,
        /// the report name, the cover page, the table of contents, the about section and the job
        /// sections. The document is saved to outStream only after all of them have been added.
        /// </summary>
        public static void GenerateSqlServerAgentJobsReportDocument(Reports.Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data)
        {
            // The caller's culture is kept here so it can be put back at the end. Meanwhile the
            // build runs under en-US, so dates and numbers formatted during the build do not
            // depend on the machine's settings.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Replaces the "FFFFDC" initializer of alternateRowColor with the value the supplied
            // style gives, for this run and any later reader of the static field.
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                // The page is portrait, which matches the GetPortraitPageSize call used for the
                // section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81;

                var officeWordApiUtil = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                var doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                var section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "SQL Server Agent Jobs Report"), // Label in the report header
                    IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));
                // ReportName holds two lines. The second appends the host's domain name and the
                // machine name to the title, for example "SQL Server Agent Jobs Report -
                // CORP/SQL01".
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "SQL Server Assessment"), IL8NHelper._getstring(category, "S4", "SQL Server Agent Jobs Report") + " - " + data.HostComputer.Domain.Name + "/" + data.MachineName };
                
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents follows the cover page break and ends with its own page
                // break, so the about section starts on a new page.
                TableOfContents(doc, data);

                // The bookmark name comes from key S6. TableOfContents uses the same key for its
                // first hyperlink, so the "1 - About this Report" entry resolves to this spot.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S7", "About this Report"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "This report details all jobs (active and inactive) for the SQL Server agent.  Some jobs may be maintenance plans and can be seen in detail in the Maintenance Plan Detail report.") + "   ", HorizontalAlignmentType.Left, false, false, false);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Job sections start at number 2, after section 1, the about section, to match the
                // numbering used in TableOfContents.
                AddJobs(doc, data, reportStyle);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any exception ends the build at that point. It is written to the console and not
                // rethrown, so doc.Save is skipped and callers receive no exception.
                Console.WriteLine(e.ToString());
            }
            // Runs after both a normal finish and a caught exception, so the thread goes back to
            // the caller's culture either way.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Localization category passed to every IL8NHelper._getstring call in this class, together
        /// with a key such as "S1" and the English text for that key.
        /// </summary>
        private static string category = "SqlServer Agent Jobs Report";

        static NetworkAssessment.IL8N.IL8NHelper _il8nHelper = new NetworkAssessment.IL8N.IL8NHelper();
        /// <summary>
        /// The WordprocessingML main namespace of Office Open XML documents.
        /// </summary>
        public static XNamespace ns = (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(0xff, 0xff, 0xdc);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(0xd9, 0xd9, 0xd9);
        /// <summary>
        /// The same RGB value as _colorAlternateRowColor, written as a hex string. It is
        /// overwritten from the report style on each run.
        /// </summary>
        public static String alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static String domianHeadingColor = "555555";
        public static bool withHyperLinks = true;

        public static string _defaultFontName = "Calibri";
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(0x59, 0x59, 0x59));
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");

        public static System.Drawing.Bitmap imageSc = Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = Resources.wservices2;
        public static int tableFontSize = 20;

        /// <summary>
        /// Adds a "Table of Contents" heading, a link to the about section, and one link per job
        /// labelled "N - Job: name". It ends with a page break.
        /// </summary>
        public static void TableOfContents(WordDocument doc, SqlServer data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), IL8NHelper._getstring(category, "S7", "About this Report"), "1 - ", doc);

            // Numbering starts at 2 because entry 1 is the about section. Each link targets
            // bookmark "job" + count, and AddJobs creates that bookmark with i + 2 for the same
            // index. Both loops therefore have to walk data.Jobs in the same order, or the links
            // point at the wrong jobs.
            int count = 2;
            foreach (DatabaseJob job in data.Jobs)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "job") + count, IL8NHelper._getstring(category, "S9", "Job") + ": " + job.Name, count + " - ", doc);
                count++;
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Colors row 0 as a header, blue with white text in every cell, and shades odd-numbered
        /// rows grey, leaving even data rows unshaded. If the table holds only the header, it
        /// appends one "No data available" row whose single cell spans the header's columns.
        /// </summary>
        private static void ApplyTableStyle(Independentsoft.Office.Word.Tables.Table table)
        {
            System.Drawing.Color lineRowColor = System.Drawing.Color.FromArgb(68, 114, 196);
            System.Drawing.Color greyRowColor = System.Drawing.Color.FromArgb(217, 226, 243);
            int cnt = 0;

            // Takes the header's cell count. It stays -1 only when the table has no rows at all,
            // and in that case Count is 0, so the missing-data row is not added.
            int numberCol = -1;

            foreach (Row row in table.Content)
            {
                if (cnt == 0)
                {
                    OfficeApiUtil.SetRowColor(table, cnt, lineRowColor);
                    numberCol = row.Content.Count;
                    for (int j = 0; j < numberCol; j++)
                    {
                        OfficeApiUtil.SetCellTextColor(row, j, System.Drawing.Color.White);
                    }
                }
                else if (cnt%2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, cnt, greyRowColor);
                }
                cnt++;
            }

            // Count equal to 1 means the header is the only row. For a three-column header, the
            // new cell gets GridSpan 3 so it stretches across the full table width.
            if (table.Content.Count == 1)
            {
                Cell missingDataCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S11", "No data available"), HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true, 100);
                missingDataCell.GridSpan = numberCol;
                Row missingDataRow = new Row();
                missingDataRow.Content.Add(missingDataCell);
                table.Content.Add(missingDataRow);
            }
        }

        /// <summary>
        /// Styles row 0 as a blue header with white text. Data rows are shaded in pairs, and every
        /// cell from the fourth column on gets all four borders. Odd and even data rows get
        /// different row-border settings, so each pair is set off from the next.
        /// </summary>
        private static void ApplyDatabaseTableStyle(Independentsoft.Office.Word.Tables.Table table)
        {
            System.Drawing.Color lineRowColor = System.Drawing.Color.FromArgb(68, 114, 196);
            System.Drawing.Color greyRowColor = System.Drawing.Color.FromArgb(217, 226, 243);
            int cnt = 0;
            // Starts as grey, but the toggle after the header (cnt 0) flips it before any data row
            // uses it, so the first pair of data rows is white.
            System.Drawing.Color rowColor = greyRowColor;

            foreach (Row row in table.Content)
            {
                if (cnt == 0)
                {
                    OfficeApiUtil.SetRowColor(table, cnt, lineRowColor);

                    for (int j = 0; j < row.Content.Count; j++)
                    {
                        OfficeApiUtil.SetCellTextColor(row, j, System.Drawing.Color.White);
                    }
                }
                else if (cnt%2 == 1)
                {
                    OfficeApiUtil.SetRowBorders(row, true, true, false, true);
                    for (int j = 0; j < row.Content.Count; j++)
                    {
                        // Indexes 0 to 2 keep only the row-level borders, and cells from index 3
                        // onward are boxed individually.
                        if (j > 2)
                        {
                            Cell c = (Cell) row.Content[j];
                            OfficeApiUtil.SetCellBorders(c, true, true, true, true);
                        }
                    }
                    OfficeApiUtil.SetRowColor(table, cnt, rowColor);
                }
                else
                {
                    OfficeApiUtil.SetRowBorders(row, false, true, true, true);
                    for (int j = 0; j < row.Content.Count; j++)
                    {
                        if (j > 2)
                        {
                            Cell c = (Cell) row.Content[j];
                            OfficeApiUtil.SetCellBorders(c, true, true, true, true);
                        }
                    }

                    OfficeApiUtil.SetRowColor(table, cnt, rowColor);
                }

                // Toggles after each even index, so colors change in pairs. Tracing cnt 0 to 4:
                // the header flips rowColor to white, rows 1 and 2 are white and row 2 flips it to
                // grey, rows 3 and 4 are grey and row 4 flips it back to white.
                if (cnt%2 == 0)
                {
                    if (rowColor == greyRowColor)
                    {
                        rowColor = System.Drawing.Color.White;
                    }
                    else
                    {
                        rowColor = greyRowColor;
                    }
                }
                cnt++;
            }
        }

        /// <summary>
        /// Has no header treatment. Odd-numbered rows are shaded grey, and every row, including row
        /// 0, gets borders in the blue line color.
        /// </summary>
        private static void ApplyInformationTableStyle(Independentsoft.Office.Word.Tables.Table table)
        {
            System.Drawing.Color lineRowColor = System.Drawing.Color.FromArgb(68, 114, 196);
            System.Drawing.Color greyRowColor = System.Drawing.Color.FromArgb(217, 226, 243);
            int cnt = 0;

            foreach (Row row in table.Content)
            {
                if (cnt%2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, cnt, greyRowColor);
                }
                OfficeApiUtil.SetRowBorders(row, true, false, true, false, lineRowColor);
                cnt++;
            }
        }

        /// <summary>
        /// Builds a two-column label and value table with equal column widths. It has six rows:
        /// owner, category, description, enabled, created and last modified.
        /// </summary>
        private static void AddJobDetailTable(WordDocument doc, DatabaseJob job, IReportStyle reportStyle)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            // cols widths
            int[] cols = {
                             50, 50
                         };

            // Owner
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Owner"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(job.Owner, HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row1 = new Row();
            row1.Add(cell1);
            row1.Add(cell2);
            OfficeWordAPIUtil.AddRowToTable(table, row1, 1);

            // Category
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Category"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(job.Category, HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row2 = new Row();
            row2.Add(cell3);
            row2.Add(cell4);
            OfficeWordAPIUtil.AddRowToTable(table, row2, 1);

            // Description
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Description"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(job.Description, HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row3 = new Row();
            row3.Add(cell5);
            row3.Add(cell6);
            OfficeWordAPIUtil.AddRowToTable(table, row3, 1);

            // Enabled
            Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Enabled"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            // The boolean is shown as the localized "Yes" or "No" instead of True or False.
            Cell cell8 = OfficeWordAPIUtil.CreateCell(job.Enabled ? IL8NHelper._getstring(category, "S16", "Yes") : IL8NHelper._getstring(category, "S17", "No"), HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row4 = new Row();
            row4.Add(cell7);
            row4.Add(cell8);
            OfficeWordAPIUtil.AddRowToTable(table, row4, 1);

            // Created
            Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Created"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            // Formatted with the style's DateFormat under the en-US culture set for the run. The
            // same applies to the Modified date below.
            Cell cell10 = OfficeWordAPIUtil.CreateCell(job.Created.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row5 = new Row();
            row5.Add(cell9);
            row5.Add(cell10);
            OfficeWordAPIUtil.AddRowToTable(table, row5, 1);

            // Last Modified
            Cell cell11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Last Modified"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell cell12 = OfficeWordAPIUtil.CreateCell(job.Modified.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, false, false, false, cols[1]);
            var row6 = new Row();
            row6.Add(cell11);
            row6.Add(cell12);
            OfficeWordAPIUtil.AddRowToTable(table, row6, 1);

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds a "Steps" heading and a table with one header row and one row per job step. Each
        /// row shows the step id, name, subsystem and the descriptions of the success and failure
        /// actions.
        /// </summary>
        private static void AddJobSteps(WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S20", "Steps"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = OfficeWordAPIUtil.BasicTable();

            // cols widths
            int[] cols = {
                             20, 20, 20, 20, 20
                         };

            // Headers
            Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Step"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell headerCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Name"), HorizontalAlignmentType.Left, true, false, false, cols[1]);
            Cell headerCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Type"), HorizontalAlignmentType.Left, true, false, false, cols[2]);
            Cell headerCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "On Success"), HorizontalAlignmentType.Left, true, false, false, cols[3]);
            Cell headerCell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "On Failure"), HorizontalAlignmentType.Left, true, false, false, cols[4]);
            var row1 = new Row();
            row1.Content.Add(headerCell1);
            row1.Content.Add(headerCell2);
            row1.Content.Add(headerCell3);
            row1.Content.Add(headerCell4);
            row1.Content.Add(headerCell5);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, row1, 0);

            foreach (DatabaseJobStep step in job.Steps)
            {
                // The numeric success and failure action codes are turned into text by the step
                // itself, so the table shows descriptions instead of codes.
                string onSuccessActionDescription = step.GetActionCodeDescription(step.OnSuccessAction);
                string onFAilActionDescription = step.GetActionCodeDescription(step.OnFailAction);

                // Prefixing string.Empty turns the numeric StepId into the text the cell needs,
                // for example 3 becomes "3".
                Cell cell1 = OfficeWordAPIUtil.CreateCell(string.Empty + step.StepId, HorizontalAlignmentType.Left, false, false, false, cols[0]);
                Cell cell2 = OfficeWordAPIUtil.CreateCell(step.StepName, HorizontalAlignmentType.Left, false, false, false, cols[1]);
                Cell cell3 = OfficeWordAPIUtil.CreateCell(step.Subsystem, HorizontalAlignmentType.Left, false, false, false, cols[2]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(onSuccessActionDescription, HorizontalAlignmentType.Left, false, false, false, cols[3]);
                Cell cell5 = OfficeWordAPIUtil.CreateCell(onFAilActionDescription, HorizontalAlignmentType.Left, false, false, false, cols[4]);
                var r = new Row();
                r.Content.Add(cell1);
                r.Content.Add(cell2);
                r.Content.Add(cell3);
                r.Content.Add(cell4);
                r.Content.Add(cell5);

                OfficeWordAPIUtil.AddRowToTable(table, r, 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds a "Schedules" heading and a four-column table with one row per schedule. Each row
        /// shows the id, name, localized enabled flag and the schedule's own description text.
        /// </summary>
        private static void AddJobSchedules(WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Schedules"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = OfficeWordAPIUtil.BasicTable();

            // cols widths
            int[] cols = {
                             25, 25, 25, 25
                         };

            // Headers
            Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "ID"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell headerCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Name"), HorizontalAlignmentType.Left, true, false, false, cols[1]);
            Cell headerCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Enabled"), HorizontalAlignmentType.Left, true, false, false, cols[2]);
            Cell headerCell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Description"), HorizontalAlignmentType.Left, true, false, false, cols[3]);
            var row1 = new Row();
            row1.Content.Add(headerCell1);
            row1.Content.Add(headerCell2);
            row1.Content.Add(headerCell3);
            row1.Content.Add(headerCell4);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, row1, 0);

            foreach (DatabaseJobSchedule schedule in job.Schedules)
            {
                Cell cell1 = OfficeWordAPIUtil.CreateCell(string.Empty + schedule.Id, HorizontalAlignmentType.Left, false, false, false, cols[0]);
                Cell cell2 = OfficeWordAPIUtil.CreateCell(schedule.Name, HorizontalAlignmentType.Left, false, false, false, cols[1]);
                Cell cell3 = OfficeWordAPIUtil.CreateCell(schedule.Enabled ? IL8NHelper._getstring(category, "S16", "Yes") : IL8NHelper._getstring(category, "S17", "No"), HorizontalAlignmentType.Left, false, false, false, cols[2]);
                Cell cell4 = OfficeWordAPIUtil.CreateCell(schedule.GetDescription(), HorizontalAlignmentType.Left, false, false, false, cols[3]);
                var r = new Row();
                r.Content.Add(cell1);
                r.Content.Add(cell2);
                r.Content.Add(cell3);
                r.Content.Add(cell4);

                OfficeWordAPIUtil.AddRowToTable(table, r, 1);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps a notify level to the wording that ends a notification sentence: 0 never, 1 on
        /// success, 2 on failure, 3 on completion. Any other value returns the empty string, so the
        /// sentence ends after the action text.
        /// </summary>
        private static string GetWhenClause(int notifyLevel)
        {
            string whenClause = string.Empty;

            switch (notifyLevel)
            {
                case 0:
                    whenClause = IL8NHelper._getstring(category, "S28", "never");
                    break;
                case 1:
                    whenClause = IL8NHelper._getstring(category, "S29", "when the job succeeds");
                    break;
                case 2:
                    whenClause = IL8NHelper._getstring(category, "S30", "when the job fails");
                    break;
                case 3:
                    whenClause = IL8NHelper._getstring(category, "S31", "whenever the job completes (regardless of the job outcome)");
                    break;
            }
            return whenClause;
        }

        /// <summary>
        /// Lists the notification channels in a fixed order: event log, email, network message and
        /// page. Each enabled channel becomes a numbered sentence. For example, event log level 2
        /// and email level 3 give "1. Create entry in Microsoft Windows application log when the
        /// job fails" and "2. Send an email whenever the job completes (regardless of the job
        /// outcome)".
        /// </summary>
        private static void AddJobNotifications(WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S32", "Notifications"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int noteCounter = 1;

            // Only levels above 0 are listed, so the "never" wording for level 0 is not printed
            // from here.
            if (job.NotifyLevelEventLog > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, noteCounter + ". " + IL8NHelper._getstring(category, "S33", "Create entry in Microsoft Windows application log") + " " + GetWhenClause(job.NotifyLevelEventLog), HorizontalAlignmentType.Left, false, false, false);
                noteCounter += 1;
            }

            if (job.NotifyLevelEmail > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, noteCounter + ". " + IL8NHelper._getstring(category, "S34", "Send an email") + " " + GetWhenClause(job.NotifyLevelEmail), HorizontalAlignmentType.Left, false, false, false);
                noteCounter += 1;
            }

            if (job.NotifyLevelNetsend > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, noteCounter + ". " + IL8NHelper._getstring(category, "S35", "Send an network message") + " " + GetWhenClause(job.NotifyLevelNetsend), HorizontalAlignmentType.Left, false, false, false);
                noteCounter += 1;
            }

            if (job.NotifyLevelPage > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, noteCounter + ". " + IL8NHelper._getstring(category, "S36", "Send page") + " " + GetWhenClause(job.NotifyLevelPage), HorizontalAlignmentType.Left, false, false, false);
                noteCounter += 1;
            }

            // noteCounter is still 1 only if no channel added a line. In that case a single note
            // says the job has no notifications.
            if (noteCounter == 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "No Notifications are present for job."), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Adds a "Job History" heading and a Date, Server and Message table of recent run entries.
        /// Messages that end with the localized "THE STEP FAILED." text are colored red.
        /// </summary>
        private static void AddJobHistory(WordDocument doc, DatabaseJob job, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S38", "Job History"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = OfficeWordAPIUtil.BasicTable();

            // cols widths
            int[] cols = {
                             25, 25, 50
                         };

            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Date"), HorizontalAlignmentType.Left, true, false, false, cols[0]);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Server"), HorizontalAlignmentType.Left, true, false, false, cols[1]);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Message"), HorizontalAlignmentType.Left, true, false, false, cols[2]);
            var row1 = new Row();
            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, row1, 0);

            // Reverse is called on the step list and then on each step's history list before their
            // entries are turned into rows.
            var steps = job.Steps;
            steps.Reverse();
            foreach (DatabaseJobStep step in steps)
            {
                var his = step.History;
                his.Reverse();
                // Counts the rows added for the current step. After the sixth row, i reaches 6,
                // which is greater than 5, so at most six history entries are listed.
                int i = 0;
                foreach (DatabaseJobStepHistory history in his)
                {
                    Cell cell5 = OfficeWordAPIUtil.CreateCell(history.RunDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, false, false, false, cols[0]);
                    Cell cell6 = OfficeWordAPIUtil.CreateCell(history.Server, HorizontalAlignmentType.Left, false, false, false, cols[1]);
                    Cell cell7 = OfficeWordAPIUtil.CreateCell(history.Message, HorizontalAlignmentType.Left, false, false, false, cols[2]);
                    var row = new Row();
                    row.Add(cell5);
                    row.Add(cell6);
                    row.Add(cell7);

                    // This cell replaces the first cell of the row. It holds two paragraphs, the
                    // date in DateFormat and then the short time (for example "2:05 PM" under
                    // en-US), so the Date column shows both on separate lines.
                    Cell cell8 = new Cell();

                    Paragraph runDate = OfficeWordAPIUtil.CreateParagraph(history.RunDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Left, true, false, false);
                    Paragraph runTime = OfficeWordAPIUtil.CreateParagraph(history.RunDate.ToShortTimeString(), HorizontalAlignmentType.Left, true, false, false);
                    cell8.Content.Add(runDate);
                    cell8.Content.Add(runTime);

                    row.Content[0] = cell8;
                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                    // The message is upper-cased before the suffix test, so the match ignores the
                    // case of the stored message. Only the Message cell at index 2 is recolored.
                    if (history.Message.ToUpper().EndsWith(IL8NHelper._getstring(category, "S42", "THE STEP FAILED.")))
                    {
                        Cell sev = (Cell) row.Content[2];
                        OfficeWordAPIUtil.ColorCellText(sev, "red");
                    }

                    i++;
                    if (i > 5)
                    {
                        break;
                    }
                }
                // The outer loop ends after its first pass, so only the first step in the reversed
                // order adds history rows.
                break;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one job section under a "count - Job: name" Heading 1. The detail table, steps,
        /// schedules, notifications and history follow in that order, with two empty paragraphs
        /// between the parts.
        /// </summary>
        private static void AddJob(WordDocument doc, DatabaseJob job, int count, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + IL8NHelper._getstring(category, "S9", "Job") + ": " + job.Name, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            AddJobDetailTable(doc, job, reportStyle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            AddJobSteps(doc, job);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            AddJobSchedules(doc, job);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            AddJobNotifications(doc, job);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            AddJobHistory(doc, job, reportStyle);
        }

        /// <summary>
        /// Walks data.Jobs by index and writes a bookmark, then the job section, for each job.
        /// </summary>
        private static void AddJobs(WordDocument doc, SqlServer data, IReportStyle reportStyle)
        {
            int jobCounter = data.Jobs.Count;
            for (int i = 0; i < jobCounter; i++)
            {
                DatabaseJob job = data.Jobs[i];
                // The bookmark name is key S8 plus i + 2, the same name TableOfContents links to
                // for this job. Index 0 gives "job2" in the English text.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "job") + (i + 2), doc, null, null);
                AddJob(doc, job, (i + 2), reportStyle);

                // A page break separates consecutive jobs. None is added after the last job, so
                // the document does not end with an empty page.
                if (i < jobCounter - 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
            }
        }
    }
}
