/*
 * Builds a training status workbook with a summary sheet first, followed by one detail sheet for
 * each training. The records are grouped by TrainingId, and the groups are ordered by training
 * name. That one list drives both the summary rows and the order of the detail sheets. Init has to
 * run first, because it resets the set of sheet names and rebuilds the cell formats that the sheet
 * builders read from instance fields. For this reason, calls on the same instance share state. The
 * status strings "complete", "incomplete", "notstarted" and "expired" drive the counts, the labels
 * and the cell fills.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class EmployeeTrainingStatusReportExcel : IEmployeeTrainingStatusReportExcel
    {
        /// <summary>
        /// This text is passed as the first argument to every IL8NHelper._getstring call in this
        /// class, together with a string id and a fallback text.
        /// </summary>
        private static string category = "Employee Training Status Report Excel";

        private static readonly Color fillGreen = Color.FromArgb(127, 224, 193);
        private static readonly Color fillYellow = Color.FromArgb(251, 230, 140);
        private static readonly Color fillRed = Color.FromArgb(252, 158, 158);
        private static readonly Color headerRowColor = Color.FromArgb(217, 217, 217);

        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatTitle;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeft;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatHeader;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatCompletedHeader;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatExpiredHeader;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatIncompleteHeader;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatCompleted;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatExpired;
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatIncomplete;
        /// <summary>
        /// Ignores case, so "Training" and "training" count as one entry; each builder adds the
        /// name it received before the next sheet is created.
        /// </summary>
        private readonly HashSet<string> _existingSheetNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public void GenerateAssessmentDocument(List<EmployeeTrainingStatusReportData> data, Stream outStream, string dateFormat, string timeZoneFormat)
        {
            // The workbook is built completely before anything is written to outStream.
            var doc = GenerateAssessmentDocument(data, dateFormat, timeZoneFormat);
            doc.Save(outStream);
        }

        /// <summary>
        /// Init runs before any sheet is built, so formats and reserved names from an earlier call
        /// on this instance are replaced rather than reused.
        /// </summary>
        public virtual OfficeDocument GenerateAssessmentDocument(List<EmployeeTrainingStatusReportData> data, string dateFormat, string timeZoneFormat)
        {
            Init();

            var book = new Workbook();

            // Groups are ordered by the name of their first record. Two different TrainingIds that
            // share a name stay as separate rows and sheets. When data is empty, the result is a
            // summary with headers only and no detail sheets.
            var groupedTrainings = data.GroupBy(d => d.TrainingId).OrderBy(g => g.First().TrainingName).ToList();

            // The summary is added to book.Sheets before any detail sheet, so it comes first, and
            // its name is reserved before any training name.
            AddSummarySheet(book, groupedTrainings);
            foreach (var trainingGroup in groupedTrainings)
            {
                AddTrainingDetailSheet(book, trainingGroup, dateFormat, timeZoneFormat);
            }

            return book;
        }

        private void AddSummarySheet(Workbook book, List<IGrouping<long, EmployeeTrainingStatusReportData>> groupedTrainings)
        {
            var summarySheet = OfficeApiXlsUtil.CreateWorksheetWithSanitizedUniqueName(IL8N.IL8NHelper._getstring(category, "S1", "Status Summary"), _existingSheetNames);
            _existingSheetNames.Add(summarySheet.Name);

            summarySheet["A1"] = new Cell(IL8N.IL8NHelper._getstring(category, "S2", "Training Status Summary")) { Format = _formatTitle };

            summarySheet["A3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S3", "Training Course Name")) { Format = _formatHeader };
            summarySheet["B3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S4", "Number of Employees Assigned the Training Course")) { Format = _formatHeader };
            summarySheet["C3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S5", "Training Course Completed")) { Format = _formatCompletedHeader };
            summarySheet["D3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S6", "Training Course Needs Attention / Incomplete")) { Format = _formatIncompleteHeader };
            summarySheet["E3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S7", "Training Course Expired")) { Format = _formatExpiredHeader };
            // Data starts at row 4, below the title in row 1, an empty row 2 and the headers in
            // row 3.
            int row = 4;
            foreach (var trainingGroup in groupedTrainings)
            {
                var trainingTotalCount = trainingGroup.Count();
                // String == is ordinal and case-sensitive, so "Complete" is not counted.
                // "notstarted" is counted as incomplete, and any other status, including null,
                // counts only in the total. For example, the statuses complete, notstarted,
                // expired and null give a total of 4 and 1 in each of the other three columns.
                var completedCount = trainingGroup.Where(a => a.Status == "complete").Count();
                var incompleteCount = trainingGroup.Where(a => a.Status == "incomplete" || a.Status == "notstarted").Count();
                var expiredCount = trainingGroup.Where(a => a.Status == "expired").Count();

                // A group always has at least one record, so the ?? only handles a null
                // TrainingName; column 1 here is column A.
                summarySheet[1, row] = new Cell(trainingGroup.FirstOrDefault()?.TrainingName ?? "") { Format = _formatLeft };
                summarySheet[2, row] = new Cell(trainingTotalCount) { Format = _formatLeft };
                summarySheet[3, row] = new Cell(completedCount) { Format = _formatLeft };
                summarySheet[4, row] = new Cell(incompleteCount) { Format = _formatLeft };
                summarySheet[5, row] = new Cell(expiredCount) { Format = _formatLeft };

                row++;
            }

            // Column A gets a width of 45 and columns B to E get 42 each, paired by index.
            OfficeApiXlsUtil.SetColumnWidths(ref summarySheet, new[] { 1, 2, 3, 4, 5 }, new[] { 45, 42, 42, 42, 42 });

            book.Sheets.Add(summarySheet);
        }

        private void AddTrainingDetailSheet(Workbook book, IGrouping<long, EmployeeTrainingStatusReportData> trainingGroup, string dateFormat, string timeZoneFormat)
        {
            // Rows are sorted by the full name using an invariant culture and ignoring case; a
            // null first or last name is treated as empty in the interpolation.
            var attempts = trainingGroup.OrderBy(p => $"{p.FirstName} {p.LastName}", StringComparer.InvariantCultureIgnoreCase).ToList();

            string trainingName = attempts.FirstOrDefault()?.TrainingName ?? "";
            // The sheet name is derived from trainingName, which is empty when the name is null,
            // and it is checked against the names already reserved.
            var trainingSheet = OfficeApiXlsUtil.CreateWorksheetWithSanitizedUniqueName(trainingName, _existingSheetNames);
            _existingSheetNames.Add(trainingSheet.Name);

            trainingSheet["A1"] = new Cell($"{IL8N.IL8NHelper._getstring(category, "S8", "Training Status:")} {trainingName}") { Format = _formatTitle };

            trainingSheet["A3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S9", "Name")) { Format = _formatHeader };
            trainingSheet["B3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S10", "Email")) { Format = _formatHeader };
            trainingSheet["C3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S11", "Status")) { Format = _formatHeader };
            trainingSheet["D3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S12", "Effective Date")) { Format = _formatHeader };
            trainingSheet["E3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S13", "View Date")) { Format = _formatHeader };
            trainingSheet["F3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S14", "Expiration Date")) { Format = _formatHeader };
            trainingSheet["G3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S15", "Training Course Score")) { Format = _formatHeader };

            int row = 4;
            // The time zone is looked up once per sheet; an id that the system does not know makes
            // FindSystemTimeZoneById throw, which aborts the whole workbook.
            var timeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat);
            foreach (var attempt in attempts)
            {
                // ConvertTime treats the source according to its DateTime.Kind, and an Unspecified
                // value is taken as local time. The result is formatted with dateFormat in the
                // current culture.
                var effectiveDate = TimeZoneInfo.ConvertTime(attempt.EffectiveDate, timeZone).ToString(dateFormat);
                // A missing view date or expiration date shows the same S16 text that
                // GetScoreString uses.
                var viewedDate = attempt.AnswerDate.HasValue ? TimeZoneInfo.ConvertTime(attempt.AnswerDate.Value, timeZone).ToString(dateFormat) : IL8N.IL8NHelper._getstring(category, "S16", "N/A");
                var expirationDate = attempt.ExpirationDate.HasValue ? TimeZoneInfo.ConvertTime(attempt.ExpirationDate.Value, timeZone).ToString(dateFormat) : IL8N.IL8NHelper._getstring(category, "S16", "N/A");

                trainingSheet[1, row] = new Cell($"{attempt.FirstName} {attempt.LastName}") { Format = _formatLeft };
                trainingSheet[2, row] = new Cell(attempt.Email) { Format = _formatLeft };
                // The label and the fill come from the same status. Both fall back to the
                // incomplete case, so "notstarted", null or unknown values show as "Needs
                // Attention" with the incomplete fill.
                trainingSheet[3, row] = new Cell(GetStatusString(attempt.Status)) { Format = GetStatusFormat(attempt.Status) };
                trainingSheet[4, row] = new Cell(effectiveDate) { Format = _formatLeft };
                trainingSheet[5, row] = new Cell(viewedDate) { Format = _formatLeft };
                trainingSheet[6, row] = new Cell(expirationDate) { Format = _formatLeft };
                trainingSheet[7, row] = new Cell(GetScoreString(attempt)) { Format = _formatLeft };

                row++;
            }

            // Columns A to E get a width of 30, and F and G get 23.
            OfficeApiXlsUtil.SetColumnWidths(ref trainingSheet, new[] { 1, 2, 3, 4, 5, 6, 7 }, new[] { 30, 30, 30, 30, 30, 23, 23 });

            book.Sheets.Add(trainingSheet);
        }

        /// <summary>
        /// A score is shown for "complete", or for "expired" only when an AnswerDate exists. For
        /// example, an expired record with an answer date and a score of 85 shows "85", while the
        /// same record without an answer date shows the N/A text.
        /// </summary>
        private string GetScoreString(EmployeeTrainingStatusReportData trainingReportData)
        {
            if (trainingReportData.Status == "complete" ||
                (trainingReportData.Status == "expired" && trainingReportData.AnswerDate.HasValue))
            {
                return trainingReportData.Score.ToString();

            }
            else
            {
                return IL8N.IL8NHelper._getstring(category, "S16", "N/A");
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive; "incomplete" and the default case both use id S17.
        /// </summary>
        private string GetStatusString(string status)
        {
            switch (status)
            {
                case "complete": return IL8N.IL8NHelper._getstring(category, "S19", "Completed");
                case "incomplete": return IL8N.IL8NHelper._getstring(category, "S17", "Needs Attention");
                case "expired": return IL8N.IL8NHelper._getstring(category, "S18", "Expired");
                default: return IL8N.IL8NHelper._getstring(category, "S17", "Needs Attention");
            }
        }

        /// <summary>
        /// This must stay in step with GetStatusString so that every label gets the matching fill;
        /// unknown statuses get the incomplete fill here as well.
        /// </summary>
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat GetStatusFormat(string status)
        {
            switch (status)
            {

                case "complete": return _formatCompleted;
                case "incomplete": return _formatIncomplete;
                case "expired": return _formatExpired;
                default: return _formatIncomplete;
            }
        }

        private void Init()
        {
            // Clearing the set lets a reused instance start each workbook with no reserved names.
            _existingSheetNames.Clear();

            _formatTitle = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Arial", false, 14, false, false);
            _formatLeft = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Aptos Narrow");

            // The four header formats differ only in fill. The three status cell formats reuse
            // fillGreen, fillRed and fillYellow, so each status cell matches its column header on
            // the summary sheet.
            _formatHeader = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatCompletedHeader = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillGreen, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatExpiredHeader = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillRed, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatIncompleteHeader = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillYellow, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            _formatCompleted = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillGreen, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Aptos Narrow");
            _formatExpired = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillRed, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Aptos Narrow");
            _formatIncomplete = OfficeApiXlsUtil.BuildCellFormat(Color.Black, fillYellow, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Aptos Narrow");
        }
    }
}
