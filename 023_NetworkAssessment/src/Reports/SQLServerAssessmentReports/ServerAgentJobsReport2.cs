/*
 * Builds a Word document that reports the SQL Server Agent jobs of one SqlServer object, using the
 * Independentsoft Office Word library. The document has a cover page, a table of contents, an
 * "About this Report" section, and then one section per job with its details, steps, schedules,
 * notifications and recent history. GenerateSqlServerAgentJobsReportDocument is the entry point
 * (the Bytes variant wraps it around a MemoryStream); it stores the style in a static field,
 * switches the thread culture to en-US, calls the private helpers in a fixed order and saves to
 * the stream. TableOfContents and AddJobs number the jobs from 2 and build bookmark names the same
 * way, so each link lands on its section.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using System.Runtime.CompilerServices;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Byte = System.Byte;
using Color = Independentsoft.Office.Word.Color;
using ShadingType = Independentsoft.Office.Word.ShadingType;
using Table = Independentsoft.Office.Word.Tables.Table;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;
using NetworkAssessment.Reports;
using System.Resources;
using System.Globalization;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    public class ServerAgentJobsReport2
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup, with a key such as "S1"
        /// and an English fallback text.
        /// </summary>
        private static string category = "SqlServer Agent Jobs Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();

        /// <summary>
        /// Namespace of WordprocessingML (Open XML) elements.
        /// </summary>
        public static XNamespace ns =
           (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// The same colour as the hex string alternateRowColor: 255, 255, 220 is FF, FF, DC.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Overwritten from the report style at the start of every generation, so the default only
        /// applies before the first run.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        /// <summary>
        /// Static, so each call to GenerateSqlServerAgentJobsReportDocument replaces the style seen
        /// by every method of this class.
        /// </summary>
        private static IReportStyle _reportStyle;
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Renders the report into memory and returns its bytes. If generation fails before the
        /// document is saved, the exception is only logged, and the returned array is empty.
        /// </summary>
        public static byte[] GenerateSqlServerAgentJobsReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateSqlServerAgentJobsReportDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the complete report to outStream. The thread culture is forced to en-US for the
        /// whole build, so culture-sensitive formatting such as dates, short times and ToUpper
        /// follows en-US rules. It is then restored after the try/catch, whether or not an
        /// exception occurred.
        /// </summary>
        public static void GenerateSqlServerAgentJobsReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data)
        {
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            alternateRowColor =
                _reportStyle.GetAlternateRowColor();
            try
            {
                // Set inside the try, but the original culture captured above is put back after
                // the catch, even on failure.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // Portrait layout and header padding are set on the shared style before the
                // headers and footers are created from it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81;

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs graphs = new ChartsAndGraphs(theme);

                // The single section gets the standard margins and the style's portrait page size
                // before the styles and headers are applied.
                Independentsoft.Office.Word.WordDocument doc =
                    new Independentsoft.Office.Word.WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins pageMargins =
                    OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section =
                    new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize =
                    _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S1", "SQL Server Agent Jobs Report"),
                    IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"), reportStyle, theme);
                // Two-line report name: a title line, and a line that appends "domain/machine". A
                // null HostComputer or Domain throws here, is caught below, and no document is
                // saved.
                _reportStyle.ReportName =
                    new List<string>
                    {
                        IL8NHelper._getstring(category, "S3", "SQL Server Assessment"),
                        IL8NHelper._getstring(category, "S4", "SQL Server Agent Jobs Report")+ " - " + data.HostComputer.Domain.Name + "/" + data.MachineName
                    };

                // The cover is followed by a page break and then the table of contents, so the
                // contents start on their own page.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
                TableOfContents(doc, data);
                //// Add the general information

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), doc);
                // The About section is always numbered 1; job sections start at 2 to follow it.
                OfficeWordAPIUtil.AddParagraphStyle(doc,"1 - " + IL8NHelper._getstring(category, "S7", "About this Report"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S10", "This report details all jobs (active and inactive) for the SQL Server agent.  Some jobs may be maintenance plans and can be seen in detail in the Maintenance Plan Detail report.") + "   ", HorizontalAlignmentType.Center,
                    false, false, false);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Job sections are written last, and the document is saved only after every
                // section has been added.
                AddJobs(doc, data, reportStyle);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console and are not rethrown, so callers get no
                // exception and the stream holds whatever was written, possibly nothing.
                Console.WriteLine(ex.ToString());
            }
            // set culture back to original value
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the contents page: a link to the About section, then one link per job in
        /// data.Jobs order, then a page break. The link format depends on
        /// OfficeWordAPIUtil.ReportModernizationEnabled. The modern helper receives the number as
        /// an int, and the legacy helper receives it as a "n - " prefix string.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, SqlServer data)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if(OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S6", "AboutThisReport"), IL8NHelper._getstring(category, "S7", "About this Report"), 1, doc, null, null);
            }
            else {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "AboutThisReport"), IL8NHelper._getstring(category, "S7", "About this Report"), "1 - ", doc);
            }

            // Starts at 2 to match AddJobs, which bookmarks job i as localized "job" + (i + 2).
            // For example, the first job links to bookmark "job2", labelled "2 - Job: name".
            // Changing one numbering without the other breaks the links.
            int jobIndex = 2;
            foreach (DatabaseJob job in data.Jobs)
            {
                if(OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S8", "job") + jobIndex, IL8NHelper._getstring(category, "S9", "Job") + ": " + job.Name, jobIndex, doc, null, null);
                } else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "job") + jobIndex, IL8NHelper._getstring(category, "S9", "Job") + ": " + job.Name, jobIndex + " - ", doc);
                }
                jobIndex++;
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }


        /// <summary>
        /// Adds a two-column label/value table with six rows: owner, category, description,
        /// enabled, created and last modified. Dates are formatted with reportStyle.DateFormat
        /// under the en-US culture set by the caller.
        /// </summary>
        private static void AddJobDetailTable(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job, IReportStyle reportStyle)
        {
            // The -1 arguments are passed unchanged to the table helper, the same way every table
            // in this class is created.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] widths = new int[] { 50, 50 };

            // Running row index; row++ passes 0 for the first row, then 1 through 5 for the rest.
            int row = 0;
            // Label cells are created with the flag set to true, like the header cells of the
            // other tables, and value cells with false.
            Cell cellOwnerHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Owner"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellOwner = OfficeWordAPIUtil.CreateCell(job.Owner, HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowOwner = new Row();
            tableRowOwner.Add(cellOwnerHeader);
            tableRowOwner.Add(cellOwner);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowOwner, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);


            Cell cellCategoryHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Category"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellCategory = OfficeWordAPIUtil.CreateCell(job.Category, HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowCategory = new Row();
            tableRowCategory.Add(cellCategoryHeader);
            tableRowCategory.Add(cellCategory);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowCategory, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);

            Cell cellDescriptionHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Description"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellDescription = OfficeWordAPIUtil.CreateCell(job.Description, HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowDescription = new Row();
            tableRowDescription.Add(cellDescriptionHeader);
            tableRowDescription.Add(cellDescription);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowDescription, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);

            Cell cellEnabledHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Enabled"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            // Enabled is rendered as the localized "Yes"/"No" rather than as a boolean.
            Cell cellEnabled = OfficeWordAPIUtil.CreateCell(job.Enabled ? IL8NHelper._getstring(category, "S16", "Yes") : IL8NHelper._getstring(category, "S17", "No"),
                HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowEnabled = new Row();
            tableRowEnabled.Add(cellEnabledHeader);
            tableRowEnabled.Add(cellEnabled);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowEnabled, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);

            Cell cellCreatedHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Created"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellCreated = OfficeWordAPIUtil.CreateCell(job.Created.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowCreated = new Row();
            tableRowCreated.Add(cellCreatedHeader);
            tableRowCreated.Add(cellCreated);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowCreated, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);

            Cell cellModifiedHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Last Modified"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellModified = OfficeWordAPIUtil.CreateCell(job.Modified.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, false,
                false, false, widths[1], "");
            Row tableRowModified = new Row();
            tableRowModified.Add(cellModifiedHeader);
            tableRowModified.Add(cellModified);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRowModified, 1,
            OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, row++);
            // Text size is applied after all rows are in, just before the table is appended to the
            // body.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds a "Steps" heading and a five-column table: step id, name, subsystem, and the
        /// success and failure actions. There is one row per entry of job.Steps, in list order.
        /// </summary>
        private static void AddJobSteps(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S20", "Steps"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] widths = new int[] { 20, 20, 20, 20, 20 };

            Cell cellStepHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Step"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellNameHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Name"), HorizontalAlignmentType.Center, true,
                false, false, widths[1]);
            Cell cellTypeHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Type"), HorizontalAlignmentType.Center, true,
                false, false, widths[2]);
            Cell cellOnSuccessHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "On Success"), HorizontalAlignmentType.Center, true,
                false, false, widths[3]);
            Cell cellOnFailureHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "On Failure"), HorizontalAlignmentType.Center, true,
                false, false, widths[4]);

            Row tableRowHeader = new Row();
            tableRowHeader.Content.Add(cellStepHeader);
            tableRowHeader.Content.Add(cellNameHeader);
            tableRowHeader.Content.Add(cellTypeHeader);
            tableRowHeader.Content.Add(cellOnSuccessHeader);
            tableRowHeader.Content.Add(cellOnFailureHeader);
            // The header row goes in with index 0; data rows below are added with 1 and no running
            // index, unlike the detail table.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRowHeader, 0,
                OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (DatabaseJobStep step in job.Steps)
            {
                // Action codes are turned into text by the step itself; this method only places
                // the resulting strings.
                string onSuccessDescription = step.GetActionCodeDescription(step.OnSuccessAction);
                string onFailDescription = step.GetActionCodeDescription(step.OnFailAction);

                Cell cellStep = OfficeWordAPIUtil.CreateCell((step.StepId).ToString() ?? "", HorizontalAlignmentType.Center, false,
                    false, false, widths[0]);

                Cell cellName = OfficeWordAPIUtil.CreateCell(step.StepName, HorizontalAlignmentType.Center, false,
                    false, false, widths[1], "");

                Cell cellType = OfficeWordAPIUtil.CreateCell(step.Subsystem, HorizontalAlignmentType.Center, false,
                    false, false, widths[2], "");

                Cell cellOnSuccess = OfficeWordAPIUtil.CreateCell(onSuccessDescription, HorizontalAlignmentType.Center, false,
                    false, false, widths[3], "");

                Cell cellOnFail = OfficeWordAPIUtil.CreateCell(onFailDescription, HorizontalAlignmentType.Center, false,
                    false, false, widths[4], "");

                Row tableRow = new Row();
                tableRow.Content.Add(cellStep);
                tableRow.Content.Add(cellName);
                tableRow.Content.Add(cellType);
                tableRow.Content.Add(cellOnSuccess);
                tableRow.Content.Add(cellOnFail);
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1,
                OfficeWordAPIUtil.ReportModernizationTableType);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }


        /// <summary>
        /// Adds a "Schedules" heading and a four-column table: id, name, enabled as localized
        /// Yes/No, and the text from schedule.GetDescription(). There is one row per schedule in
        /// job.Schedules order. An empty list leaves only the header row.
        /// </summary>
        private static void AddJobSchedules(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Schedules"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] widths = new int[] { 25, 25, 25, 25 };

            // The variable names repeat those of AddJobSteps, but here the cells hold the ID,
            // Name, Enabled and Description headers.
            Cell cellStepHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "ID"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellNameHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Name"), HorizontalAlignmentType.Center, true,
                false, false, widths[1]);
            Cell cellTypeHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Enabled"), HorizontalAlignmentType.Center, true,
                false, false, widths[2]);
            Cell cellOnSuccessHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Description"), HorizontalAlignmentType.Center, true,
                false, false, widths[3]);

            Row tableRowHeader = new Row();
            tableRowHeader.Content.Add(cellStepHeader);
            tableRowHeader.Content.Add(cellNameHeader);
            tableRowHeader.Content.Add(cellTypeHeader);
            tableRowHeader.Content.Add(cellOnSuccessHeader);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRowHeader, 0,
                OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (DatabaseJobSchedule schedule in job.Schedules)
            {
                Cell cellId = OfficeWordAPIUtil.CreateCell((schedule.Id).ToString() ?? "", HorizontalAlignmentType.Center,
                    false, false, false, widths[0]);

                Cell cellName = OfficeWordAPIUtil.CreateCell(schedule.Name, HorizontalAlignmentType.Center, false,
                    false, false, widths[1], "");

                // The comparison with true picks "Yes"; every other value of Enabled shows "No".
                Cell cellEnabled = OfficeWordAPIUtil.CreateCell((schedule.Enabled == true) ? IL8NHelper._getstring(category, "S16", "Yes") : IL8NHelper._getstring(category, "S17", "No"), HorizontalAlignmentType.Center, false,
                    false, false, widths[2]);

                Cell cellDescription = OfficeWordAPIUtil.CreateCell(schedule.GetDescription(), HorizontalAlignmentType.Center, false,
                    false, false, widths[3]);

                Row tableRow = new Row();
                tableRow.Content.Add(cellId);
                tableRow.Content.Add(cellName);
                tableRow.Content.Add(cellEnabled);
                tableRow.Content.Add(cellDescription);
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1,
                OfficeWordAPIUtil.ReportModernizationTableType);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps a notification level to a localized phrase: 0 "never", 1 on success, 2 on failure,
        /// 3 on any completion. Any other value returns an empty string.
        /// </summary>
        private static string GetWhenClause(int notifyLevel)
        {
            string whenClause = String.Empty;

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
        /// Lists, as numbered paragraphs, each notification channel whose level is above zero, in a
        /// fixed order: event log, email, network message, page. The numbering only counts channels
        /// that are present. For example, with event log 0 and email 2, the one line is "1. Send an
        /// email when the job fails".
        /// </summary>
        private static void AddJobNotifications(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S32", "Notifications"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // count is both the next item number and the test for "nothing listed": it stays 1
            // only if no level is positive.
            int count = 1;

            // Only positive levels are listed, so the "never" phrase of GetWhenClause is not
            // reached from here. Levels above 3 are listed with an empty when-clause.
            if (job.NotifyLevelEventLog > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, count + ". " + IL8NHelper._getstring(category, "S33", "Create entry in Microsoft Windows application log") + " " + GetWhenClause(job.NotifyLevelEventLog),
                    HorizontalAlignmentType.Center, false,
                    false, false);
                count++;
            }

            if (job.NotifyLevelEmail > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, count + ". " + IL8NHelper._getstring(category, "S34", "Send an email") + " " + GetWhenClause(job.NotifyLevelEmail),
                    HorizontalAlignmentType.Center, false,
                    false, false);
                count++;
            }

            if (job.NotifyLevelNetsend > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, count + ". " + IL8NHelper._getstring(category, "S35", "Send an network message") + " " + GetWhenClause(job.NotifyLevelNetsend),
                    HorizontalAlignmentType.Center, false,
                    false, false);
                count++;
            }

            if (job.NotifyLevelPage > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, count + ". " + IL8NHelper._getstring(category, "S36", "Send page") + " " + GetWhenClause(job.NotifyLevelPage),
                    HorizontalAlignmentType.Center, false,
                    false, false);
                count++;
            }

            // Shown only when none of the four levels is positive.
            if (count == 1)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "No Notifications are present for job."), HorizontalAlignmentType.Center, false, true,
                    false);
            }
        }

        /// <summary>
        /// Adds a "Job History" heading and a Date/Server/Message table. job.Steps is reversed, and
        /// only the first step of that reversed order, i.e. the last step of the original list, is
        /// read. Its history is also reversed, and at most six entries are added.
        /// </summary>
        private static void AddJobHistory(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job, IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S38", "Job History"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] widths = new int[] { 25, 25, 50 };

            Cell cellDateHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Date"), HorizontalAlignmentType.Center, true,
                false, false, widths[0]);
            Cell cellServerHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S40", "Server"), HorizontalAlignmentType.Center, true,
                false, false, widths[1]);
            Cell cellMessageHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S41", "Message"), HorizontalAlignmentType.Center, true,
                false, false, widths[2]);

            Row tableRowHeader = new Row();
            tableRowHeader.Add(cellDateHeader);
            tableRowHeader.Add(cellServerHeader);
            tableRowHeader.Add(cellMessageHeader);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRowHeader, 0,
                OfficeWordAPIUtil.ReportModernizationTableType);


            // steps refers to the job's own list, and List.Reverse works in place, so job.Steps
            // stays reversed after this call. The same is true for each step's History below.
            List<DatabaseJobStep> steps = job.Steps;
            steps.Reverse();

            foreach (DatabaseJobStep step in steps)
            {
                List<DatabaseJobStepHistory> stepHistoryList = step.History;
                stepHistoryList.Reverse();

                // The check below runs after the increment and breaks only when the count exceeds
                // 5, so up to 6 entries are written.
                int historyCount = 0;

                foreach (DatabaseJobStepHistory stepHistory in stepHistoryList)
                {
                    Cell cellDate = OfficeWordAPIUtil.CreateCell(stepHistory.RunDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center,
                        false, false, false, widths[0]);

                    Cell cellServer = OfficeWordAPIUtil.CreateCell(stepHistory.Server, HorizontalAlignmentType.Center, false,
                        false, false, widths[1], "");

                    Cell cellMessage = OfficeWordAPIUtil.CreateCell(stepHistory.Message, HorizontalAlignmentType.Center, false,
                        false, false, widths[2], "");

                    Row tableRow = new Row();
                    tableRow.Add(cellDate);
                    tableRow.Add(cellServer);
                    tableRow.Add(cellMessage);

                    /// Stack the date and the time for cell
                    Cell newCell = new Cell();
                    Paragraph paragraph1Date =
                        OfficeWordAPIUtil.CreateParagraph(stepHistory.RunDate.ToString(reportStyle.DateFormat),
                            HorizontalAlignmentType.Center, true, false, false);
                    Paragraph paragraph2Time =
                        OfficeWordAPIUtil.CreateParagraph(stepHistory.RunDate.ToShortTimeString(), HorizontalAlignmentType.Center,
                            true, false, false);
                    newCell.Content.Add(paragraph1Date);
                    newCell.Content.Add(paragraph2Time);
                    tableRow.Content[0] = newCell;
                    ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1,
                    OfficeWordAPIUtil.ReportModernizationTableType);

                    // The message is upper-cased and compared with the localized resource text, so
                    // a match needs that text to be in upper case. When it matches, the message
                    // cell at index 2 is coloured red.
                    if (stepHistory.Message.ToUpper().EndsWith(IL8NHelper._getstring(category, "S42", "THE STEP FAILED.")))
                    {
                        Cell temp = (Cell)tableRow.Content[2];
                        OfficeWordAPIUtil.ColorCellText(temp, "red");
                    }

                    historyCount++;

                    if (historyCount > 5)
                    {
                        break;
                    }
                }
                // This unconditional break ends the outer loop after its first step, whatever its
                // history count.
                break;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one job section: a Heading 1 "count - Job: name", then details, steps, schedules,
        /// notifications and history in that order, separated by two empty paragraphs. count is the
        /// number given by AddJobs and must match the table of contents.
        /// </summary>
        private static void AddJob(Independentsoft.Office.Word.WordDocument doc, DatabaseJob job, int count, IReportStyle reportStyle)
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
        /// Walks data.Jobs by index. Before each section it adds the bookmark that the table of
        /// contents links to, using the same localized "job" key and the same i + 2 numbering.
        /// </summary>
        private static void AddJobs(Independentsoft.Office.Word.WordDocument doc, SqlServer data, IReportStyle reportStyle)
        {
            int count = data.Jobs.Count;

            for (int i = 0; i < count; i++)
            {
                DatabaseJob job = data.Jobs[i];

                // The bookmark comes before the heading, so a link jumps to the start of the job's
                // section. With three jobs the bookmarks are job2, job3 and job4.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "job") + (i + 2), doc);

                AddJob(doc, job, i + 2, reportStyle);

                // A page break follows every job except the last; with zero jobs nothing is added
                // after the About section's page break.
                if (i < (count - 1))
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }

            }
        }

        /// <summary>
        /// Bitmaps read from the project's resources when the class is first used.
        /// </summary>
        public static global::System.Drawing.Bitmap imageSc = global::NetworkAssessment.Properties.Resources.seccenter;
        public static global::System.Drawing.Bitmap imageSv = global::NetworkAssessment.Properties.Resources.wservices2;

        /// <summary>
        /// 0x59 is 89, so this is a dark grey of equal red, green and blue.
        /// </summary>
        public static global::Independentsoft.Office.Word.Color _gray65 =
            new global::Independentsoft.Office.Word.Color(global::System.Drawing.Color.FromArgb(0x59, 0x59, 0x59));

        public static Color _black = new global::Independentsoft.Office.Word.Color(global::System.Drawing.Color.Black);

        public static global::Independentsoft.Office.Word.Color hyperLinkColor =
            new global::Independentsoft.Office.Word.Color("Blue");

        /// <summary>
        /// Font size value that the other colour and size fields of this class sit alongside.
        /// </summary>
        public static int tableFontSize = 20;
    }
}
