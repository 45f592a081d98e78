/*
 * Builds a Discovery Tasks worksheet and appends it to the workbook. It writes a localized header
 * row, then one row per task holding a token built from the task's discovered value, the task name
 * and its description. Finally it sets fixed widths for those three columns.
 */
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;
using Independentsoft.Office.Spreadsheet.Styles;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        public static void DiscoveryTasks(Workbook book, AssessmentData data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Discovery Tasks"));
            // Each AddToSheet call post-increments rowid, so the header lands on row 1 and the
            // first task on row 2.
            int rowid = 1;
            AddToSheet(
                ref sheet,
                rowid++,
                new string[] { "", IL8NHelper._getstring(category, "S2", "Task"), IL8NHelper._getstring(category, "S3", "Description") },
                _formatHeader);

            List<DiscoveryTask> tasks = data.GetDiscoveryTasks(false, null, false);
            // Tasks are written in the order the list returns them; an empty list leaves only the
            // header row.
            foreach (DiscoveryTask task in tasks)
                AddToSheet(
                    ref sheet,
                    rowid++,
                    new string[] { "!!checkmark-" + task.discovered + "!!", task.task, task.description },
                    _formatLeft);

            // FirstColumn and LastColumn are 1-based and match the three cells per row: 1 is the
            // token, 2 the task, 3 the description.
            Independentsoft.Office.Spreadsheet.Column columnCheck = new Independentsoft.Office.Spreadsheet.Column();
            columnCheck.FirstColumn = 1;
            columnCheck.LastColumn = 1;
            columnCheck.Width = 10;
            sheet.Columns.Add(columnCheck);

            Independentsoft.Office.Spreadsheet.Column columnTask = new Independentsoft.Office.Spreadsheet.Column();
            columnTask.FirstColumn = 2;
            columnTask.LastColumn = 2;
            columnTask.Width = 50;
            sheet.Columns.Add(columnTask);

            Independentsoft.Office.Spreadsheet.Column columnDescription = new Independentsoft.Office.Spreadsheet.Column();
            columnDescription.FirstColumn = 3;
            columnDescription.LastColumn = 3;
            columnDescription.Width = 90;
            sheet.Columns.Add(columnDescription);

            // The sheet is added only after rows and widths are set.
            book.Sheets.Add(sheet);
        }
    }
}
