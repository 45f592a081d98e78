/*
 * Builds parts of the technical assessment Word report: table-of-contents entries for Linux server
 * subsections, the Discovery Tasks section with its check/X table, and an indented label/value row
 * for a summary table. The table-of-contents helpers append id/label pairs to a list the caller
 * owns. They also advance a subsection counter passed by ref, so the order in which the caller
 * runs them sets their numbering. The Discovery Tasks method writes a heading and intro text
 * straight into the document. It then builds a table row by row, formats it, and places it through
 * the page chunk manager.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Util;
using Utility;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        public static void TableOfContentLinuxDatabaseServers(ref WordDocument doc, AssessmentData data, List<KeyValuePair<string, string>> serversSubsectionsIdsAndTextKvps, int count, ref int sqlSubSectionCount)
        {
            // When HasLinuxDatabases is false, nothing is added and the counter stays the same, so
            // the next subsection takes this number instead and the numbering has no gap.
            if (data.HasLinuxDatabases())
            {
                string unixDatabaseServers = IL8NHelper._getstring(category, "S638000", "Linux Database Servers");
                // For example, count 4 and sqlSubSectionCount 2 give the label "4.2 Linux Database
                // Servers" under the id "LinuxDatabaseServers", and the counter then becomes 3.
                serversSubsectionsIdsAndTextKvps.Add(new KeyValuePair<string, string>("LinuxDatabaseServers", count + "." + sqlSubSectionCount + " " + unixDatabaseServers));
                sqlSubSectionCount++;
            }
        }

        public static void TableOfContentLinuxMailServers(ref WordDocument doc, AssessmentData data, List<KeyValuePair<string, string>> serversSubsectionsIdsAndTextKvps, int count, ref int sqlSubSectionCount)
        {
            // This entry depends on the same HasLinuxDatabases result as the database entry, so
            // the two entries appear together or not at all. When both are added, they take
            // consecutive numbers from the shared counter.
            if (data.HasLinuxDatabases())
            {
                string linuxMailServers = IL8NHelper._getstring(category, "S638006", "Linux Mail Servers");
                serversSubsectionsIdsAndTextKvps.Add(new KeyValuePair<string, string>("LinuxMailServers", count + "." + sqlSubSectionCount + " " + linuxMailServers));
                sqlSubSectionCount++;
            }
        }

        public static void AddDiscoveryTasksTable(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, int count)
        {
            Profiler.Trace("Start");
            string sectionTitle = "";
            string sectionText = "";

            // GetSectionTitleAndText fills both strings by ref from the custom report template,
            // given the "Discovery Tasks" key and the localized default title and intro text.
            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Discovery Tasks", IL8NHelper._getstring(category, "S5", "Discovery Tasks"), IL8NHelper._getstring(category, "S72", "This table contains a listing of all tasks which were performed as part of this assessment.  Items which do not contain a check were not performed."));

            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionText, HorizontalAlignmentType.center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // These are the column widths for the mark, task and description columns, in the same
            // order as the header and the cells below.
            int[] pctWidth = { 5, 35, 60 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] headerList = new Paragraph[3];
            // The mark column has an empty header, so only the task and description columns are
            // labeled.
            headerList[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.center, true);
            headerList[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S469", "Task"), HorizontalAlignmentType.center, true);
            headerList[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S470", "Description"), HorizontalAlignmentType.center, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headerList, pctWidth, "", table);
            List<DiscoveryTask> discoveryTasks = data.GetDiscoveryTasks();


            foreach (DiscoveryTask discoveryTask in discoveryTasks)
            {
                Row row = new Row();
                Cell cell0 = new Cell();

                // A completed task gets a check mark. An incomplete task gets an X, except in the
                // Cyber Risk category, where the loop moves on before the row is added, so the
                // table lists only completed tasks.
                if (discoveryTask.discovered)
                {
                    cell0.Add(OfficeWordAPIUtil.Check_Mark());
                }
                else if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
                {
                    continue; // failed discovery tasks are not shown in the Cyber Risk version of the report
                }
                else
                {
                    cell0.Add(OfficeWordAPIUtil.X_Mark());
                }

                Cell cell1 = new Cell();
                cell1.Add(OfficeWordAPIUtil.CreateParagraph(discoveryTask.task, HorizontalAlignmentType.center));
                Cell cell2 = new Cell();
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(discoveryTask.description, HorizontalAlignmentType.center));

                row.Add(cell0);
                row.Add(cell1);
                row.Add(cell2);
                // The row is added to the table before its mark cell is colored. The coloring
                // below changes the same cell0 object that now belongs to the row.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                // This tests the same discovered flag as above, so a check is always green and an
                // X is always red.
                if (discoveryTask.discovered)
                {
                    OfficeWordAPIUtil.SetCellTextColor(cell0, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(cell0, "red");
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);//Needs to happen before Check/X replacement so that the Check/X replacements stay the right size
            // This sets the check and X symbols to size 28, after table-wide text sizing, so they
            // stand out from the body text.
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);
            // The finished table goes into the document through the page chunk manager, which
            // receives the full row set only after every row is added and formatted.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Adds one two-cell row to an existing table: the label is centered and indented by
        /// indentValue, and the value is right-aligned. The widths come from the caller's pctWidth.
        /// </summary>
        public static void AddAssessmentSummaryTableIndent(ref WordDocument doc, int[] pctWidth, string varName, string value, Table tableToInsert, int indentValue)
        {
            Paragraph[] rowList2 = new Paragraph[2];
            rowList2[0] = OfficeWordAPIUtil.CreateParagraph(varName, HorizontalAlignmentType.center);
            OfficeWordAPIUtil.ParagraphIndentation(rowList2[0], indentValue);
            rowList2[1] = OfficeWordAPIUtil.CreateParagraph(value, HorizontalAlignmentType.right);
            ReportModernUtil.CreateRowReportModernization(rowList2, pctWidth, tableToInsert, "", 1);
        }
    }
}
