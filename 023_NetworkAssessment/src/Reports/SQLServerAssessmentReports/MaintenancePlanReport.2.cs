/*
 * Builds a Word document describing the SQL Server maintenance plans held in a SqlServer object,
 * and writes it to a byte array, to a file or to a stream the caller supplies. Both wrappers call
 * GenerateMaintenancePlanReportDocument. It stores the supplied style in static fields and
 * switches the thread culture to en-US. It then lays out the page section, styles, headers, cover,
 * table of contents and an introduction, and finally calls AddPlans. For each plan, AddPlans
 * bookmarks and calls AddPlan, which writes a numbered heading, the detail table from
 * AddPlanDetailTable, and one table per sub-plan through AddSubplans and AddSubplanTable. Contents
 * hyperlinks and per-plan bookmarks are both named from the localized "plan" text plus a number
 * starting at 2, so TableOfContents and AddPlans must stay in step.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;


using System.Security.Policy;
using System.Security.Permissions;

using System.Threading;
using System.Globalization;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Collections;
using Independentsoft.Office.Word.Hyperlinks;
using Independentsoft.Office.Word.Tables.TableStyles;
using Independentsoft.Office.Word.Fields;

using Independentsoft.Office;
using Independentsoft.Office.StreamingProvider;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;



using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// All members are static and the style and alternate row color live in static fields, so every
    /// report generated in the process shares and overwrites the same state.
    /// </summary>
    public class MaintenancePlanReport
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring call in this class, together with a key
        /// such as S1 or S21 and a default text.
        /// </summary>
        private static string category = "Maintenance Plan Report";
        private static IL8NHelper _il8nHelper = new IL8NHelper();

        #region Static initialization and variables
        /// <summary>
        /// Main WordprocessingML namespace URI of Office Open XML, held as an XNamespace.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";


        /// <summary>
        /// Same color as the hex string below: FF, FF and DC are 255, 255 and 220.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Only a default: GenerateMaintenancePlanReportDocument replaces it with the report
        /// style's alternate row color on every call, and the new value stays in this static field
        /// afterwards.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        public static bool withHyperLinks = true;

        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Assigned at the start of each generation and left in place afterwards.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle = null;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
#pragma warning disable 0612, 219
        public static Bitmap imageSc = NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = NetworkAssessment.Properties.Resources.wservices2;
#pragma warning restore 0612, 219
        public static int tableFontSize = 20;
        #endregion

        #region Initialization
        /// <summary>
        /// Exceptions are caught inside GenerateMaintenancePlanReportDocument, so a failure still
        /// returns normally here; because the document is saved only as the last step, a failure
        /// before that returns an empty array.
        /// </summary>
        public static byte[] GenerateMaintenancePlanReportDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SqlServer data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateMaintenancePlanReportDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces an existing file of the same name; the using block closes the
        /// file even when generation fails, and since generation swallows its errors the file can
        /// be left empty without any exception reaching the caller.
        /// </summary>
        public static void GenerateMaintenancePlanReportDocumentFile(ReportTheme theme, string fileName, IReportStyle reportStyle, SqlServer data)
        {
            using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create))
            {
                GenerateMaintenancePlanReportDocument(theme, reportStyle, fs, data);
            }
        }

        /// <summary>
        /// Lays out the document in a fixed order (page setup and styles, headers and footers,
        /// cover, contents, introduction, plans) and saves to outStream only at the end, so nothing
        /// is written if any step throws. Exceptions inside the try block are printed to the
        /// console and swallowed. A null reportStyle throws before the try block, so that exception
        /// does reach the caller, with the thread culture still unchanged.
        /// </summary>
        public static void GenerateMaintenancePlanReportDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SqlServer data)
        {
            // Saved so the culture can be put back after the try/catch, which happens whether
            // generation succeeded or an exception was caught.
            System.Globalization.CultureInfo CurCul = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // set culture to en-US to ensure that dates are formatted properly
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                // Portrait orientation on the shared style object, in line with the portrait page
                // size given to the section below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81; // 90% of 90;

                OfficeWordAPIUtil owau = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // create the document object
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();



                // set the document margins
                Independentsoft.Office.Word.Sections.PageMargins pm = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;


                // add a section to the document and assign the margins to it
                Independentsoft.Office.Word.Sections.Section currentSection = new Independentsoft.Office.Word.Sections.Section();
                currentSection.PageMargins = pm;
                currentSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = currentSection;

                // Later paragraphs name their styles, "Heading 1" and "Heading 2", and rely on
                // this style collection for them.
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateStyles();

                // Header and footer texts: the localized report title (key S1) and the assessment
                // label (key S2).
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Maintenance Plan Report"), IL8NHelper._getstring(category, "S2", "SQL SERVER ASSESSMENT"));

            #region Cover Page

                        // Two-line cover title; the second line appends the host's domain name and
                        // the machine name, for example "Maintenance Plan Report - CORP/SQL01"
                        // with the default texts. A null HostComputer or Domain throws a
                        // NullReferenceException here, which the catch below absorbs, and no
                        // document is saved.
                        _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S3", "SQL Server Assessment"), IL8NHelper._getstring(category, "S1", "Maintenance Plan Report") + " - " + data.HostComputer.Domain.Name + "/" + data.MachineName };
    
                        _reportStyle.AddCoverTable(doc);
                        // The break after the cover starts the table of contents on a new page.
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
            #endregion

                // Contents numbering here and bookmark numbering in AddPlans both start plans at
                // 2, after the About section numbered 1.
                TableOfContents(doc, data);

                // Same key S5 that TableOfContents uses for its first hyperlink, so that contents
                // entry jumps to this heading.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "AboutThisReport"), doc, null, null);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "About this Report"), "Heading 1");
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "This report details all maintenance plans and their sub-plans.  Maintenance plans perform routine tasks on your SQL Server.  Not all maintenance plans are active and in-use.") + "     ", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Passes the parameter, which is the same object stored in _reportStyle above.
                AddPlans(doc, data, reportStyle);

                // generate output file
                doc.Save(outStream);


            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the method then restores the culture and
                // returns normally.
                System.Console.WriteLine(ex.ToString());
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = CurCul;
        }


        #endregion

        #region Contents
        /// <summary>
        /// Writes a contents page of hyperlinks to bookmarks: entry 1 points at the About section,
        /// and the plan at list position n (from 0) gets number n + 2 and bookmark "plan" + (n + 2)
        /// in the localized text. With three plans the entries are 1 to 4 and the bookmarks plan2,
        /// plan3 and plan4, the names AddPlans creates. Ends with a page break so the About section
        /// starts on a new page.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, SqlServer data)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // Do not use hardcoded Bookmark or text values here due to IL8N and to prevent issues with other locale (incorrect Hyperlinks)
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "AboutThisReport"), IL8NHelper._getstring(category, "S6", "About this Report"), "1 - ", doc);


            // Starts at 2 because number 1 belongs to the About section; must keep the same start
            // as the i + 2 used in AddPlans.
            int l = 2;

            // Iterates without a null check, so data.MaintenancePlans must be non-null here; an
            // empty list simply adds no plan entries.
            foreach (DatabaseMaintenancePlan plan in data.MaintenancePlans)
            {
                // Bookmark name uses key S7 and the visible text uses key S8, the same keys
                // AddPlans and AddPlan use, so the link targets and headings match.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "plan") + l, IL8NHelper._getstring(category, "S8", "Plan") + ": " + plan.Name, l + " - ", doc);
                l++;
            }

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

        }

        #endregion

        #region Document Structure
        /// <summary>
        /// Builds a two-column, five-row label/value table for one plan: name, description,
        /// sub-plan count, last run time and last run result. The last run comes from the sub-plan
        /// job with the latest LastRun, its outcome decides the result text, and an Error result is
        /// colored red.
        /// </summary>
        private static void AddPlanDetailTable(Independentsoft.Office.Word.WordDocument doc, DatabaseMaintenancePlan plan, IReportStyle reportStyle)
        {
            Independentsoft.Office.Word.Tables.Table table = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();

            // Widths for the label column and the value column, passed to every CreateCell call in
            // this table.
            int[] columnWidths = { 50, 50 };
            string description = string.Empty;
            // A null description is shown as an empty cell instead of being passed on as null.
            if (plan.Description != null)
            {
                description = plan.Description;
            }

            string lastRunDate = String.Empty;
            string lastRunResult = String.Empty;
            // Kept in a variable so the red-highlight check below compares against exactly the
            // same localized text.
            string errorResult = IL8NHelper._getstring(category, "S20", "Error");

            // get the last run of any subplans of this plan
            DateTime lastRun = DateTime.MinValue;
            // Sub-plans without a job are skipped, and only a strictly later run replaces the
            // current one, so on equal times the first sub-plan in the list wins. Example: jobs
            // last run at 01:00 with outcome 1 and at 03:00 with outcome 0 give a last run of
            // 03:00 and the Error text.
            foreach (DatabaseMaintenanceSubPlan subPlan in plan.SubPlans)
            {
                if (subPlan.Job != null)
                {
                    if (subPlan.Job.LastRun > lastRun)
                    {
                        lastRun = subPlan.Job.LastRun;
                        // An outcome above zero reports OK; zero or any negative value reports
                        // Error.
                        lastRunResult = (subPlan.Job.LastRunOutcome > 0) ? IL8NHelper._getstring(category, "S19", "OK") : errorResult;
                    }

                }
            }

            // lastRun still at MinValue means no sub-plan has a job, so both the date and the
            // result cells stay empty.
            if (lastRun > DateTime.MinValue)
            {
                // Short date and short time follow the thread culture, which
                // GenerateMaintenancePlanReportDocument sets to en-US, before the string goes to
                // GetDateFormattedWithTime below.
                lastRunDate = lastRun.ToShortDateString() + " " + lastRun.ToShortTimeString();
            }



            // Each row pairs a label cell, created with the first flag true, and a value cell with
            // that flag false.
            Independentsoft.Office.Word.Tables.Cell cell00 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Plan Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            Independentsoft.Office.Word.Tables.Cell cell01 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(plan.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowHeader0 = new Independentsoft.Office.Word.Tables.Row();
            rowHeader0.Add(cell00);
            rowHeader0.Add(cell01);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowHeader0, 1);


            Independentsoft.Office.Word.Tables.Cell cell10 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Description"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            Independentsoft.Office.Word.Tables.Cell cell11 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(description, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowHeader1 = new Independentsoft.Office.Word.Tables.Row();
            rowHeader1.Add(cell10);
            rowHeader1.Add(cell11);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowHeader1, 1);




            Independentsoft.Office.Word.Tables.Cell cell20 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Subplans"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            // Counts every sub-plan, including those without a job that the last-run search
            // skipped.
            Independentsoft.Office.Word.Tables.Cell cell21 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(plan.SubPlans.Count().ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails21 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails21.Add(cell20);
            rowDetails21.Add(cell21);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails21, 1);


            Independentsoft.Office.Word.Tables.Cell cell30 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Last Run"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            // When no job ran, an empty string is still passed to GetDateFormattedWithTime.
            Independentsoft.Office.Word.Tables.Cell cell31 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(lastRunDate), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails31 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails31.Add(cell30);
            rowDetails31.Add(cell31);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails31, 1);

            Independentsoft.Office.Word.Tables.Cell cell40 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Last Run Result"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            Independentsoft.Office.Word.Tables.Cell cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(lastRunResult, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails41 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails41.Add(cell40);
            rowDetails41.Add(cell41);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails41, 1);

            // if the last run was an error, highlight that
            if (lastRunResult == errorResult)
            {
                // Content[1] is the value cell, the second one added to the row; only it turns
                // red, the label keeps its color.
                Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)rowDetails41.Content[1];
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell, "red");
            }
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds a two-column table for one sub-plan: a header row with its name, then
        /// description, schedule and task count, then one row per task name. The Tasks label
        /// appears on the count row and again on the first task row; later task rows leave the
        /// label blank, so the names read as a list. Example: tasks A, B and C give rows "Tasks |
        /// 3", "Tasks | A", " | B" and " | C".
        /// </summary>
        private static void AddSubplanTable(Independentsoft.Office.Word.WordDocument doc, DatabaseMaintenanceSubPlan subplan)
        {

            Independentsoft.Office.Word.Tables.Table table = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();
            // Narrower label column than the plan table's 50/50, leaving more room for
            // descriptions and schedules.
            int[] columnWidths = { 30, 70 };

            string description = string.Empty;
            // A null description is shown as an empty cell.
            if (subplan.Description != null)
            {
                description = subplan.Description;
            }

            Independentsoft.Office.Word.Tables.Cell cell00 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            // The header row carries only the sub-plan name; its second cell is blank.
            Independentsoft.Office.Word.Tables.Cell cell01 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowHeader0 = new Independentsoft.Office.Word.Tables.Row();
            rowHeader0.Content.Add(cell00);
            rowHeader0.Content.Add(cell01);


            // Goes through AddHeaderRowToTable, unlike the detail rows below, which all use
            // AddRowToTable.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHeaderRowToTable(table, rowHeader0, 0);




            Independentsoft.Office.Word.Tables.Cell cell10 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Description"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            Independentsoft.Office.Word.Tables.Cell cell11 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(description, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails11 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails11.Add(cell10);
            rowDetails11.Add(cell11);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails11, 1);




            Independentsoft.Office.Word.Tables.Cell cell20 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Schedule"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            // Shows whatever Schedule.GetDescription returns; a null Schedule throws here and,
            // through the generator's catch, stops the whole report from being saved.
            Independentsoft.Office.Word.Tables.Cell cell21 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Schedule.GetDescription(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails21 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails21.Add(cell20);
            rowDetails21.Add(cell21);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails21, 1);




            Independentsoft.Office.Word.Tables.Cell cell30 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Tasks"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
            Independentsoft.Office.Word.Tables.Cell cell31 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(subplan.Tasks.Count().ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

            Independentsoft.Office.Word.Tables.Row rowDetails31 = new Independentsoft.Office.Word.Tables.Row();
            rowDetails31.Add(cell30);
            rowDetails31.Add(cell31);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails31, 1);


            // Used only to recognize the first task, not as a row number.
            int i = 0;
            // With no tasks the loop adds nothing, and the count row above shows 0.
            foreach (DatabaseMaintenanceTask task in subplan.Tasks)
            {
                if (i == 0)
                {
                    Independentsoft.Office.Word.Tables.Cell cell40 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Tasks"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
                    // A null task name becomes an empty cell.
                    Independentsoft.Office.Word.Tables.Cell cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell((task.Name ?? ""), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

                    Independentsoft.Office.Word.Tables.Row rowDetails41 = new Independentsoft.Office.Word.Tables.Row();
                    rowDetails41.Add(cell40);
                    rowDetails41.Add(cell41);

                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails41, 1);
                }
                else
                {
                    Independentsoft.Office.Word.Tables.Cell cell40 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "");
                    Independentsoft.Office.Word.Tables.Cell cell41 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell((task.Name ?? ""), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, columnWidths[1], "");

                    Independentsoft.Office.Word.Tables.Row rowDetails41 = new Independentsoft.Office.Word.Tables.Row();
                    rowDetails41.Add(cell40);
                    rowDetails41.Add(cell41);

                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(table, rowDetails41, 1);

                }
                i++;
            }
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

        }

        /// <summary>
        /// Writes one Heading 2 for all sub-plans, then a blank paragraph and a table for each; the
        /// heading is written even when the plan has no sub-plans.
        /// </summary>
        private static void AddSubplans(Independentsoft.Office.Word.WordDocument doc, DatabaseMaintenancePlan plan)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Subplans"), "Heading 2");

            foreach (DatabaseMaintenanceSubPlan subplan in plan.SubPlans)
            {
                // Separates each table from the heading or from the previous sub-plan's table.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddSubplanTable(doc, subplan);
            }

        }

        /// <summary>
        /// Writes one plan section: a Heading 1 numbered with count, the number the contents page
        /// shows for this plan, then a blank line, the detail table, two blank lines and the
        /// sub-plan tables. The caller places the bookmark just before this heading.
        /// </summary>
        private static void AddPlan(Independentsoft.Office.Word.WordDocument doc, DatabaseMaintenancePlan plan, int count, IReportStyle reportStyle)
        {

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + IL8NHelper._getstring(category, "S8", "Plan") + ": " + plan.Name, "Heading 1");
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            AddPlanDetailTable(doc, plan, reportStyle);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            AddSubplans(doc, plan);
        }

        /// <summary>
        /// Adds plans in list order, numbered from 2; a null or empty list produces a single notice
        /// paragraph instead.
        /// </summary>
        private static void AddPlans(Independentsoft.Office.Word.WordDocument doc, SqlServer data, IReportStyle reportStyle)
        {
            if (data.MaintenancePlans != null && data.MaintenancePlans.Count > 0)
            {

                for (int i = 0; i < data.MaintenancePlans.Count; i++)
                {
                    DatabaseMaintenancePlan plan = data.MaintenancePlans[i];

                    // The name "plan" + (i + 2) must equal the one TableOfContents links to; the
                    // first plan, i = 0, gets plan2.
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "plan") + (i + 2), doc, null, null);
                    AddPlan(doc, plan, i + 2, reportStyle);
                    // Page breaks go only between plans: with three plans, breaks follow the first
                    // and second, and the document ends right after the last plan with no empty
                    // page after it.
                    if (i < data.MaintenancePlans.Count-1) NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
                }
            }
            else
            {
                // Shown when no plans were collected; for an empty list TableOfContents then has
                // only the About entry.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S21", "No Maintenance Plans were discovered during data collection") + ". ", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
            }

        }
        #endregion
    }
}
