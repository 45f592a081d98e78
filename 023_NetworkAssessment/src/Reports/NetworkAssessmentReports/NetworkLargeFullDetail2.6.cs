/*
 * Builds pieces of a Word network assessment report by writing directly into the shared
 * WordDocument. Numbered section headings take their numbers from the count argument. Section
 * titles and texts come from the custom report template, with localized defaults as fallback.
 * Three helpers swap default wording for localized wording that fits the workgroup named Other or
 * no domain. Other methods add a discovery tasks table, an assessment summary heading with
 * optional introductory text, and single indented label/value rows. Because every method appends
 * to the same document, the order the caller invokes them sets the order of the report content.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Level;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2 
    {
        /// <summary>
        /// Replaces the text only when the domain check passes and the caller's text still equals
        /// the original default, so wording set by a custom template is kept; sectionText must not
        /// be null because Equals is called on it.
        /// </summary>
        public static void SetReplacedOtherWorkgroupOrNoDomainColonSectionText(SqlDomain domain, string origSectionText, ref string sectionText)
        {
            if (domain.IsTheWorkgroupDomainNamedOtherOrNoDomain() && sectionText.Equals(origSectionText))
            {
                sectionText = IL8NHelper._getstring("Full Detail Report", "S342004", "This section and corresponding sub-sections contain a comprehensive view of other endpoints not part of a Active Directory Domain or Workgroup.");
            }
        }

        /// <summary>
        /// Uses the same rule as the section text helper, but for the title: a default title
        /// becomes the localized "Computers" for the Other/no-domain workgroup.
        /// </summary>
        public static void SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupTitle(SqlDomain domain, string origSectionTitle, ref string sectionTitle)
        {
            if (domain.IsTheWorkgroupDomainNamedOtherOrNoDomain() && sectionTitle.Equals(origSectionTitle))
            {
                sectionTitle = IL8NHelper._getstring("Full Detail Report", "S22", "Computers");
            }
        }

        /// <summary>
        /// Swaps in a computers listing description only while the section text is still the
        /// untouched default passed as origSectionText.
        /// </summary>
        public static void SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupSectionText(SqlDomain domain, string origSectionText, ref string sectionText)
        {
            if (domain.IsTheWorkgroupDomainNamedOtherOrNoDomain() && sectionText.Equals(origSectionText))
            {
                sectionText = IL8NHelper._getstring("Full Detail Report", "S342005", "This section contains a listing of other computers identified. Computers which have not logged in for over 30 days are highlighted in red.");
            }
        }

        //***********ADD DISCOVERY TASKS TABLE******************
        public static void AddDiscoveryTasksTable(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            // Fills sectionTitle and sectionText from the template entry keyed "Discovery Tasks",
            // passing the localized title and description as defaults.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Discovery Tasks", IL8NHelper._getstring("Full Detail Report", "S5", "Discovery Tasks"), IL8NHelper._getstring("Full Detail Report", "S72", "This table contains a listing of all tasks which were performed as part of this assessment.  Items which do not contain a check were not performed."));

            // With count 4 the heading reads "4 - Discovery Tasks", or the template's title in its
            // place.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Widths 5, 35 and 60 sum to 100 and match the mark, task and description columns in
            // that order.
            int[] colWidth = new int[3] { 5, 35, 60 };
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // The first header cell is left blank because its column holds only the check or X
            // mark.
            Paragraph[] headerRowParagraphs = new Paragraph[3] {    OfficeWordAPIUtil.CreateParagraph("",                                           HorizontalAlignmentType.LEFT, true),
                                                                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S469", "Task"),          HorizontalAlignmentType.LEFT, true),
                                                                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S470", "Description"),   HorizontalAlignmentType.LEFT, true) };
            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, colWidth, "", table, modernizationTableType: OfficeWordAPIUtil.ReportModernizationTableType);

            List<DiscoveryTask> tasks = data.GetDiscoveryTasks();
            foreach (DiscoveryTask task in tasks)
            {
                Row tableRow = new Row();

                Cell selectedCell = new Cell();
                Cell taskCell = new Cell();
                Cell descCell = new Cell();

                // Performed tasks get a check mark; the rest get an X, unless the cyber risk
                // category drops them.
                if (task.discovered)
                {
                    selectedCell.Add(OfficeWordAPIUtil.Check_Mark());
                }
                else
                {
                    // In the cyber risk category, a task that was not performed is skipped before
                    // any cell is added, so the table lists only performed tasks.
                    if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
                        continue;
                    selectedCell.Add(OfficeWordAPIUtil.X_Mark());
                }
                taskCell.Add(OfficeWordAPIUtil.CreateParagraph(task.task, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT));
                descCell.Add(OfficeWordAPIUtil.CreateParagraph(task.description, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT));

                tableRow.Add(selectedCell);
                tableRow.Add(taskCell);
                tableRow.Add(descCell);

                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, modernizationTableType: OfficeWordAPIUtil.ReportModernizationTableType);

                // Colours the mark green for a performed task and red otherwise, matching the mark
                // chosen above.
                if (task.discovered)
                {
                    OfficeWordAPIUtil.SetCellTextColor(selectedCell, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(selectedCell, "red");
                }
            }
            // Text size, mark font size 28 and alignment are applied once after the loop, so they
            // cover every row that was added.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);
            // The finished table is handed to the page chunk manager path, which inserts it into
            // doc; doc is passed by ref for that call.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);


            Profiler.Trace("End");
        }


        /// <summary>
        /// Builds one two-column row with the label left-aligned and the value right-aligned,
        /// indents only the label by indentValue, and appends the row to tableToInsert.
        /// </summary>
        public static void AddAssessmentSummaryTableIndent(ref Independentsoft.Office.Word.WordDocument doc, int[] pctWidth, string varName, string value, Independentsoft.Office.Word.Tables.Table tableToInsert, int indentValue)
        {
            Paragraph[] paragraphs = new Paragraph[2]
            {
                OfficeWordAPIUtil.CreateParagraph(varName, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT),
                OfficeWordAPIUtil.CreateParagraph(value, Independentsoft.Office.Word.HorizontalAlignmentType.RIGHT),
            };

            OfficeWordAPIUtil.ParagraphIndentation(paragraphs[0], indentValue);

            ReportModernUtil.CreateRowReportModernization(paragraphs, pctWidth, reportModernizationTable: tableToInsert);
        }

        //***********ADD ASSESSMENT SUMMARY TABLE - BASIC SECTION TITLE AND SECTION TEXT******************
        public static void AddAssessmentSummarySectionTitleSectionText(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count)
        {
            string sectionTitle = "";
            string sectionText = "";
            // The default text is empty, so an introductory paragraph appears only when the
            // template supplies one.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Assessment Summary", IL8NHelper._getstring("Full Detail Report", "S6", "Assessment Summary"), "");

            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");

            // When text exists it is framed by a spacer before it; the spacer below is added in
            // every case, so the heading is followed by one or two empty paragraphs.
            if (!String.IsNullOrEmpty(sectionText))
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Summary-only assessments get an extra paragraph explaining that the full report
            // gives more detail.
            if (data.onlySummary)
            {
                string sectionText1 = IL8NHelper._getstring("Full Detail Report", "S246", "This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Network Assessment Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report.");

                if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
                {
                    // The cyber risk category looks up S246 under its own category key, with a
                    // default that refers to the Full Detail Report.
                    sectionText1 = IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S246", "This Summary Report is designed to provide a high level review of certain security vulnerabilities and network and system issues that the Full Detail Report will expose in detail.  Please note that at the end of each section of the Summary Report we provide a comment about the specific additional information that you will receive if you choose to run the Full Report.");
                }

                // Unlike the section text, this paragraph goes through AddParagraph rather than
                // the newline-preserving call, and it is followed by its own spacer.
                OfficeWordAPIUtil.AddParagraph(doc, sectionText1, Independentsoft.Office.Word.HorizontalAlignmentType.LEFT);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }
    }
}
