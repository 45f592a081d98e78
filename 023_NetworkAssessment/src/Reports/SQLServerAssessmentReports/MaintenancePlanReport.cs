/*
 * Builds a Word report that lists the SQL Server maintenance plans held in a SqlServer object and
 * returns it as a stream or byte array. GenerateMaintenancePlanReportDocumentBytes wraps
 * GenerateMaintenancePlanReportDocument, which sets up the page, styles, headers and cover, then
 * writes a table of contents, an About section and one section per plan. Each plan section comes
 * from AddPlans, then AddPlan, then AddPlanDetailTable and AddSubplans, and AddSubplans calls
 * AddSubplanTable for each subplan. The static _reportStyle and alternateRowColor fields are
 * overwritten on every generation call and read by the helpers. TableOfContents and AddPlans must
 * build the same bookmark names, starting at plan2, so the contents links point at the plan
 * headings.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Static report builder; every member is static, so the report state is shared by all callers
    /// of the class.
    /// </summary>
    public class MaintenancePlanReport2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring call, so all localized strings in
        /// this report are looked up under this group.
        /// </summary>
        static string category = "Maintenance Plan Report";
        static IL8NHelper _il8nHelper = new IL8NHelper();
        /// <summary>
        /// Set at the start of each GenerateMaintenancePlanReportDocument call and used by the
        /// helpers afterwards, so it holds whichever style was passed most recently.
        /// </summary>
        static IReportStyle _reportStyle;
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Default alternate row color, replaced by the report style's value on each generation
        /// call.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");      
        public static Bitmap imageSc = NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = NetworkAssessment.Properties.Resources.wservices2;
        public static int tableFontSize = 20;

        /// <summary>
        /// Renders the report into a memory stream and returns its contents. Generation errors are
        /// caught inside the callee, so a failed run returns whatever bytes were written before the
        /// failure, possibly none.
        /// </summary>
        public static byte[] GenerateMaintenancePlanReportDocumentBytes(Customization.ReportTheme theme, IReportStyle reportStyle, SqlServer data)
        {
            // The stream is copied with ToArray before the using block disposes it.
            using (MemoryStream ms = new MemoryStream())
            {
                GenerateMaintenancePlanReportDocument(theme, reportStyle, ms, data);              
                return ms.ToArray();
            }
        }


        /// <summary>
        /// Builds the full document and saves it to outStream. The order is fixed: section and
        /// styles, then headers and cover, then table of contents, About text and plan sections,
        /// and finally Save.
        /// </summary>
        public static void GenerateMaintenancePlanReportDocument(Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream , SqlServer data)
        {
            // The thread culture is saved so it can be restored after generation, whether
            // generation succeeds or throws.
            var originalCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // Runs before the try block, so a null reportStyle throws here and is not caught by
            // the handler below.
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try {

                // Forces en-US formatting for the rest of the run. For example, ToShortDateString
                // in AddPlanDetailTable then yields month/day/year text such as 3/14/2021.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                // Portrait layout matches the portrait page size given to the section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81;
                

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil util = new Reports.Util.OfficeWordAPIUtil(theme);
                NetworkAssessment.Reports.Util.ChartsAndGraphs chartsAndGraphs = new Reports.Util.ChartsAndGraphs(theme);
                Independentsoft.Office.Word.WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margin = Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margin;
                // Page size comes from the report style, while margins come from the shared
                // OfficeWordAPIUtil value.
                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;

                doc.StyleDefinitions = NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();
                // Header and footer text comes from strings S1 and S2; the last argument is passed
                // as an empty string.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S1", "Maintenance Plan Report"), IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"), reportStyle, theme, "");
                // The cover uses two name lines. The second joins the report title with domain and
                // machine name, for example "Maintenance Plan Report - CONTOSO/SQL01", and
                // requires HostComputer and its Domain to be non-null.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "SQL Server Assessment"), IL8NHelper._getstring(category, "S1", "Maintenance Plan Report") + " - " + data.HostComputer.Domain.Name + "/" + data.MachineName };
                _reportStyle.AddCoverTable(doc);



                // Page break so the table of contents starts on the page after the cover.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Table of Contents
                TableOfContents(doc, data);

                // About 
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "AboutThisReport"), doc, null, null);
                // The "1 - " prefix matches the first contents entry, which links to the
                // AboutThisReport bookmark added just before this heading.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "About this Report"), "Heading 1");
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "This report details all maintenance plans and their sub-plans.  Maintenance plans perform routine tasks on your SQL Server.  Not all maintenance plans are active and in-use.") + "     ", HorizontalAlignmentType.Left);

                // Ends the About page so the plan sections start on a new page.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Maintenance Plan Section
                AddPlans(doc, data, reportStyle);

                // Save runs only if every earlier step completed; an exception skips it, and the
                // stream is left as it was.
                doc.Save(outStream);


            }
            catch (Exception ex) {
                // Exceptions are written to the console and not rethrown, so callers get no error
                // signal.
                System.Console.WriteLine(ex.ToString());
            }
            // Restores the caller's culture on both the success path and the caught-exception
            // path.
            Thread.CurrentThread.CurrentCulture = originalCulture;

        }


        /// <summary>
        /// Writes the contents heading, a link to the About section, and one link per plan. Modern
        /// and classic link helpers are chosen by ReportModernizationEnabled, and they take the
        /// entry number in different forms: an int versus a "n - " prefix string.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, SqlServer data)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
           
            if (Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled) {
                NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "AboutThisReport"), IL8NHelper._getstring(category, "S6", "About this Report"), 1, doc, null, null);
            }
            else {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "AboutThisReport"), IL8NHelper._getstring(category, "S6", "About this Report"), "1 - ", doc);
            }

            // Numbering starts at 2 because entry 1 is the About section. Bookmark names therefore
            // run "plan2", "plan3" and so on, which must match the names AddPlans creates from i +
            // 2. For example, three plans link to plan2, plan3 and plan4.
            int count = 2;
            
            // A null plan list gives a contents page with only the About entry.
            if (data.MaintenancePlans != null) {
                foreach (DatabaseMaintenancePlan plan in data.MaintenancePlans) {
                    if (Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled) {
                        NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "plan") + count.ToString(), IL8NHelper._getstring(category, "S8", "Plan") + ": " + plan.Name, count, doc, null, null);
                    }
                    else {
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "plan") + count.ToString(), IL8NHelper._getstring(category, "S8", "Plan") + ": " + plan.Name, count.ToString() + " - ", doc);
                    }
                    count++;
                }
            }
            // Page break so the About section starts on its own page.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
        }


        /// <summary>
        /// Adds a two-column, five-row summary table for one plan: name, description, subplan
        /// count, last run time and last run result. plan.SubPlans must be non-null because it is
        /// enumerated directly.
        /// </summary>
        private static void AddPlanDetailTable(WordDocument doc, DatabaseMaintenancePlan plan, IReportStyle reportStyle)
        {

            var table = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] colWidths = { 50, 50 };
            string Description = "";
            if (plan.Description != null) { Description = plan.Description; }
            string lastrun = String.Empty, lastrunoutcome = String.Empty;
            // Finds the most recent job run across all subplans that have a job. The outcome is
            // taken from that same job, so it reflects the latest run only. For example, subplan A
            // ran on day 1 with outcome 1 and subplan B ran on day 2 with outcome 0, so the result
            // is Error from B.
            DateTime latestdate = DateTime.MinValue;
            foreach (var subplan in plan.SubPlans) {
                if (subplan.Job != null) {
                    // The comparison is strict, so when two jobs share the latest date the first
                    // one encountered supplies the outcome.
                    if (subplan.Job.LastRun > latestdate) {
                        latestdate = subplan.Job.LastRun;
                        // Any positive LastRunOutcome counts as OK; zero or negative values are
                        // reported as Error.
                        lastrunoutcome = (subplan.Job.LastRunOutcome > 0 ? IL8NHelper._getstring(category, "S19", "OK") : IL8NHelper._getstring(category, "S20", "Error"));
                    }
                }
            }
            // If no subplan had a job with a date after MinValue, both lastrun and lastrunoutcome
            // stay empty, and those cells are blank.
            if (latestdate > DateTime.MinValue) {
                lastrun = latestdate.ToShortDateString() + " " + latestdate.ToShortTimeString();
            }
            //row1
            int indexr = 0;
            var cell11 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Plan Name"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell12 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(plan.Name, alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row1 = new Independentsoft.Office.Word.Tables.Row();
            row1.Add(cell11);
            row1.Add(cell12);
            // indexr is passed and then incremented for each data row, so the rows get indexes 0
            // through 4 in insertion order.
            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row2
            var cell1 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Description"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell2 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(Description, alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row = new Independentsoft.Office.Word.Tables.Row();
            row.Add(cell1);
            row.Add(cell2);
            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row3
            var cell21 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Subplans"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell22 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell((plan.SubPlans.Count().ToString() ?? ""), alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row2 = new Independentsoft.Office.Word.Tables.Row();
            row2.Add(cell21);
            row2.Add(cell22);
            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row4
            var cell31 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Last Run"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            // The date is already text here, so GetDateFormattedWithTime receives the en-US string
            // built above, or an empty string when there was no run.
            var cell32 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(lastrun), alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);            
            var row3 = new Independentsoft.Office.Word.Tables.Row();
            row3.Add(cell31);
            row3.Add(cell32);
            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row5
            var cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Last Run Result"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell42 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(lastrunoutcome, alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row4 = new Independentsoft.Office.Word.Tables.Row();
            row4.Add(cell41);
            row4.Add(cell42);
            ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            // The check compares against the literal text "Error", so the red color applies only
            // when string S20 resolves to exactly that text.
            if (lastrunoutcome == "Error") {
                // Index 1 is the value cell of the Last Run Result row, the second cell added to
                // row4.
                var c = (Independentsoft.Office.Word.Tables.Cell)row4.Content[1];
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(c, "red");
            }
            // Text size is applied after all rows exist, so it covers every cell, including the
            // colored one.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds a table for one subplan. The header row shows the subplan name; under it come
        /// description, schedule, task count and one row per task. subplan.Tasks must be non-null
        /// because it is counted and enumerated.
        /// </summary>
        private static void AddSubplanTable(WordDocument doc, DatabaseMaintenanceSubPlan subplan)
        {
            var table = ReportModernUtil.BasicTableReportModernization(Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Columns are 30/70 here, while the plan table uses 50/50, which leaves more room for
            // long schedule descriptions and task names.
            int[] colWidths = { 30, 70 };
            string Description = "";
            if (subplan.Description != null) { Description = subplan.Description; }
            //row0            
            int indexr = 0;
            var cell01 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Name, alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell02 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell("", alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[1]);
            var row0 = new Independentsoft.Office.Word.Tables.Row();
            row0.Content.Add(cell01);
            row0.Content.Add(cell02);
            // The header row is added without consuming indexr, so the first data row still gets
            // index 0.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row0, 0, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

            //row1
            var cell11 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Description"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell12 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(Description, alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row1 = new Independentsoft.Office.Word.Tables.Row();
            row1.Add(cell11);
            row1.Add(cell12);
            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row2
            var cell21 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Schedule"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell22 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell("", alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            // A null schedule leaves the value cell blank instead of calling GetDescription.
            if (subplan.Schedule != null) {
                cell22 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Schedule.GetDescription(), alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            }
            var row2 = new Independentsoft.Office.Word.Tables.Row();
            row2.Add(cell21);
            row2.Add(cell22);
            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            //row3
            var cell31 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Tasks"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
            var cell32 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Tasks.Count().ToString() ?? "", alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
            var row3 = new Independentsoft.Office.Word.Tables.Row();
            row3.Add(cell31);
            row3.Add(cell32);
            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);

            // c marks the first task, which is the only task row that repeats the "Tasks" label.
            // For example, tasks Backup and Shrink produce the rows "Tasks | Backup" and " |
            // Shrink".
            int c = 0;
            foreach (var task in subplan.Tasks) {
                if (c == 0) {
                    //row4
                    var cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Tasks"), alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
                    var cell42 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(task.Name ?? "", alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
                    var row4 = new Independentsoft.Office.Word.Tables.Row();
                    row4.Add(cell41);
                    row4.Add(cell42);
                    ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);
                }
                else {
                    var cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell("", alignment: HorizontalAlignmentType.Left, true, false, false, tableWidth: colWidths[0]);
                    var cell42 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(task.Name ?? "", alignment: HorizontalAlignmentType.Left, false, false, false, tableWidth: colWidths[1]);
                    var row4 = new Independentsoft.Office.Word.Tables.Row();
                    row4.Add(cell41);
                    row4.Add(cell42);
                    ReportModernUtil.AddRowToTableReportModernization(table, row4, 1, Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, indexr++);
                }
                c++;
            }
            // Font size is applied after every task row has been added.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one "Subplans" Heading 2, then an empty paragraph and a table for each subplan. A
        /// plan with no subplans gets the heading alone.
        /// </summary>
        private static void AddSubplans(WordDocument doc, DatabaseMaintenancePlan plan)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Subplans"), "Heading 2");
            foreach (DatabaseMaintenanceSubPlan subplan in plan.SubPlans) {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddSubplanTable(doc, subplan);
            }
        }




        /// <summary>
        /// Writes one plan section. The heading text "n - Plan: name" matches the text of the
        /// plan's contents entry, and n is the same number used in its bookmark.
        /// </summary>
        private static void AddPlan(WordDocument doc, DatabaseMaintenancePlan plan, int count, IReportStyle reportStyle)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + IL8NHelper._getstring(category, "S8", "Plan") + ": " + plan.Name, "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddPlanDetailTable(doc, plan, reportStyle);
            // Two empty paragraphs separate the summary table from the subplan heading.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            AddSubplans(doc, plan);

        }

        /// <summary>
        /// Writes each plan in list order. Each heading gets a bookmark named from i + 2, so the
        /// links built in TableOfContents resolve. A page break is added between plans, but not
        /// after the last one.
        /// </summary>
        private static void AddPlans(WordDocument doc, SqlServer data, IReportStyle reportStyle)
        {
            // Both a null list and an empty list lead to the "none discovered" paragraph instead
            // of plan sections.
            if (data.MaintenancePlans != null && data.MaintenancePlans.Count > 0) {
                for (int i = 0; i < data.MaintenancePlans.Count; i++) {
                    DatabaseMaintenancePlan plan = data.MaintenancePlans[i];
                    // The bookmark is added before the heading so the contents link lands at the
                    // start of the plan section.
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "plan") + (i + 2).ToString(), doc, null, null);
                    AddPlan(doc, plan, i + 2, reportStyle);
                    if (i < data.MaintenancePlans.Count - 1) {
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
                    }
                }
            }
            else {
                // The period and space are appended after the localized text, not stored in the
                // string resource.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S21", "No Maintenance Plans were discovered during data collection") + ". ", HorizontalAlignmentType.Left);
            }
        }


    }

    /// <summary>
    /// Holds a report style, an optional custom report template, the last included section id and a
    /// row color as public instance fields.
    /// </summary>
    public class RoutineHealthReportVariables
    {
        public IReportStyle _reportStyle;
        public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;
        /// <summary>
        /// Starts empty, meaning no section id has been recorded yet.
        /// </summary>
        public string lastIncludedSectionId = "";
        /// <summary>
        /// Same default color as the static field in MaintenancePlanReport2.
        /// </summary>
        public string alternateRowColor = "FFFFDC";
    }
}
