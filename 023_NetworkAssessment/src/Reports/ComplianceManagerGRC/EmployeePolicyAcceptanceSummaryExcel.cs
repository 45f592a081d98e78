/*
 * Builds an Excel workbook that reports which employees have accepted each policy: a summary sheet
 * with one row of status counts per policy, then one detail sheet per policy listing its
 * employees. The public entry point rebuilds the shared cell formats through Init and groups the
 * input rows by policy. It then passes one name-sorted policy list to both sheet builders, so
 * summary rows and detail tabs come out in the same order. The formats are instance fields, so
 * Init must run before any sheet is built; the stream overload builds the workbook and saves it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class EmployeePolicyAcceptanceSummaryExcel : IEmployeePolicyAcceptanceSummaryExcel
    {
        /// <summary>
        /// Each localized lookup passes this category, a string ID and default English text.
        /// </summary>
        private static string category = "Employee Policy Acceptance Summary Excel";
        /// <summary>
        /// Fill colors used by Init: green for accepted, yellow for assigned (shown as needs
        /// attention), red for rejected or expired.
        /// </summary>
        private static Color fillGreen = Color.FromArgb(127, 224, 193);
        private static Color fillYellow = Color.FromArgb(251, 230, 140);
        private static Color fillRed = Color.FromArgb(252, 158, 158);
        private static Color fillGray = Color.FromArgb(204, 204, 204);

        private static Color headerRowColor = Color.FromArgb(217, 217, 217);

        /// <summary>
        /// Init rebuilds these formats at the start of each workbook build, and the sheet builders
        /// read them, so they are null until then.
        /// </summary>
        private CellFormat _formatTitle;
        private CellFormat _formatLeft;
        private CellFormat _formatHeader;
        private CellFormat _formatAcceptedHeader;
        private CellFormat _formatRejectedHeader;
        private CellFormat _formatAssignedHeader;
        private CellFormat _formatAccepted;
        private CellFormat _formatRejected;
        private CellFormat _formatAssigned;
        private CellFormat _formatText;

        public void GenerateAssessmentDocument(List<EmployeePolicyAcceptanceReportData> data, Stream outStream, string dateFormat, string timeZoneFormat)
        {
            var book = GenerateAssessmentDocument(data, dateFormat, timeZoneFormat);
            book.Save(outStream);
        }

        /// <summary>
        /// Returns the workbook without saving it. dateFormat is a .NET date format string and
        /// timeZoneFormat a system time-zone ID, both used only on the detail sheets.
        /// </summary>
        public virtual Workbook GenerateAssessmentDocument(List<EmployeePolicyAcceptanceReportData> data, string dateFormat, string timeZoneFormat)
        {
            Init();

            Workbook book = new Workbook();

            // Distinct (id, name) pairs are ordered by name, ignoring case, in the invariant
            // culture, so "beta" and "Alpha" come out as Alpha, beta. This order drives both the
            // summary rows and the order of the detail sheets.
            var policies = data
                .Select(d => (d.PolicyId, d.PolicyName))
                .Distinct()
                .OrderBy(a => a.PolicyName, StringComparer.InvariantCultureIgnoreCase)
                .ToList();

            // Each policy's employees are sorted by "First Last", ignoring case. Every list has at
            // least one row because it comes from a group.
            var policyTables = data
                .GroupBy(d => d.PolicyId)
                .ToDictionary(
                    g => g.Key,
                    g => g.OrderBy(p => p.FirstName + " " + p.LastName, StringComparer.InvariantCultureIgnoreCase).ToList()
                );

            // The summary sheet is added first so it becomes the first tab, and the detail sheets
            // follow in policy order.
            AddSummarySheet(book, policies, policyTables);

            foreach (var policy in policies)
            {
                var employees = policyTables[policy.PolicyId];
                AddPolicyDetailSheet(book, employees, dateFormat, timeZoneFormat);
            }

            return book;
        }

        /// <summary>
        /// Writes the title in A1, colored column headers in row 3 and one row per policy from row
        /// 4.
        /// </summary>
        private void AddSummarySheet(Workbook book, List<(long policyId, string policyName)> policies, Dictionary<long, List<EmployeePolicyAcceptanceReportData>> data)
        {
            Worksheet sheet = CreateWorksheet(IL8N.IL8NHelper._getstring(category, "S1", "Status Summary"));

            sheet["A1"] = new Cell(IL8N.IL8NHelper._getstring(category, "S2", "Policy Acceptance Status Summary")) { Format = _formatTitle };

            sheet["A3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S3", "Policy Name")) { Format = _formatHeader };
            sheet["B3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S4", "Number of Employees Assigned the Policy")) { Format = _formatHeader };
            sheet["C3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S5", "Policy Assigned Accepted Status")) { Format = _formatAcceptedHeader };
            sheet["D3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S6", "Policy Assigned Needs Attention Status")) { Format = _formatAssignedHeader };
            sheet["E3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S7", "Policy Assigned Rejected/Expired Status")) { Format = _formatRejectedHeader };

            int row = 4;

            foreach (var policy in policies)
            {
                var employees = data[policy.policyId];

                // Status matching is exact and case-sensitive. Example: statuses accepted,
                // assigned, rejected, expired and pending give a total of 5, accepted 1, needs
                // attention 1 and rejected/expired 2; the unrecognized status counts only toward
                // the total.
                var total = employees.Count();
                var accepted = employees.Where(a => a.Status == "accepted").Count();
                var assigned = employees.Where(a => a.Status == "assigned").Count();
                var rejected = employees.Where(a => a.Status == "rejected" || a.Status == "expired").Count();

                // The numeric indexer is (column, row) with column 1 as A, matching the lettered
                // headers above.
                sheet[1, row] = new Cell(employees.FirstOrDefault()?.PolicyName ?? "") { Format = _formatLeft };
                sheet[2, row] = new Cell(total) { Format = _formatLeft };
                sheet[3, row] = new Cell(accepted) { Format = _formatLeft };
                sheet[4, row] = new Cell(assigned) { Format = _formatLeft };
                sheet[5, row] = new Cell(rejected) { Format = _formatLeft };

                row++;
            }

            // Parallel arrays: column 1 (policy name) gets width 45 and the four count columns get
            // 37.
            SetColumnWidths(ref sheet,
                new int[] { 1, 2, 3, 4, 5 },
                new int[] { 45, 37, 37, 37, 37 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds one sheet for a single policy's employees, already sorted by name. The sheet is
        /// named after the policy, cut to 31 characters by CreateWorksheet.
        /// </summary>
        private void AddPolicyDetailSheet(Workbook book, List<EmployeePolicyAcceptanceReportData> data, string dateFormat, string timeZoneFormat)
        {
            string policyName = data.FirstOrDefault()?.PolicyName ?? "";
            Worksheet sheet = CreateWorksheet(policyName);

            sheet["A1"] = new Cell(IL8N.IL8NHelper._getstring(category, "S8", "Policy Acceptance Status:") + " " + policyName) { Format = _formatTitle };
            sheet["A3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S9", "Name")) { Format = _formatHeader };
            sheet["B3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S10", "Email")) { Format = _formatHeader };
            sheet["C3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S11", "Status")) { Format = _formatHeader };
            sheet["D3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S12", "Effective Date")) { Format = _formatHeader };
            sheet["E3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S13", "Accepted/Rejected Date")) { Format = _formatHeader };
            sheet["F3"] = new Cell(IL8N.IL8NHelper._getstring(category, "S14", "Expiration Date")) { Format = _formatHeader };

            int row = 4;
            foreach (var employee in data)
            {
                // Each date is converted from its own Kind into the given zone and then formatted.
                // FindSystemTimeZoneById throws if the ID is unknown to the system, and nothing
                // here catches it, so the whole workbook build fails.
                var effectiveDate = TimeZoneInfo.ConvertTime(employee.EffectiveDate, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat);
                // A missing accepted or expiration date shows the localized "N/A" text instead of
                // a date.
                var acceptedDate = employee.AcceptedDate != null ? TimeZoneInfo.ConvertTime(employee.AcceptedDate ?? DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : IL8N.IL8NHelper._getstring(category, "S15", "N/A");
                var expirationDate = employee.ExpirationDate != null ? TimeZoneInfo.ConvertTime(employee.ExpirationDate ?? DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : IL8N.IL8NHelper._getstring(category, "S15", "N/A");

                sheet[1, row] = new Cell($"{employee.FirstName} {employee.LastName}") { Format = _formatLeft };
                sheet[2, row] = new Cell(employee.Email) { Format = _formatLeft };
                // Text and fill come from matching status mappings, so an unrecognized status
                // reads "Needs Attention" on a yellow fill.
                sheet[3, row] = new Cell(GetStatusString(employee.Status)) { Format = GetStatusFormat(employee.Status) };
                sheet[4, row] = new Cell(effectiveDate) { Format = _formatLeft };
                sheet[5, row] = new Cell(acceptedDate) { Format = _formatLeft };
                sheet[6, row] = new Cell(expirationDate) { Format = _formatLeft };

                row++;
            }

            // All six columns are 30 wide except the expiration date column, which is 23.
            SetColumnWidths(ref sheet,
                new int[] { 1, 2, 3, 4, 5, 6 },
                new int[] { 30, 30, 30, 30, 30, 23});

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Maps a raw status to localized display text. A null or unrecognized value falls to the
        /// "Needs Attention" default, which shares ID S17 with "assigned".
        /// </summary>
        private string GetStatusString(string status)
        {
            switch (status)
            {
                case "accepted":
                    return IL8N.IL8NHelper._getstring(category, "S16", "Accepted");
                case "assigned":
                    return IL8N.IL8NHelper._getstring(category, "S17", "Needs Attention");
                case "rejected":
                    return IL8N.IL8NHelper._getstring(category, "S18", "Rejected");
                case "expired":
                    return IL8N.IL8NHelper._getstring(category, "S19", "Expired");
                default:
                    return IL8N.IL8NHelper._getstring(category, "S17", "Needs Attention");
            }
        }

        /// <summary>
        /// Chooses the fill for a status cell: green for accepted, red for both rejected and
        /// expired, and yellow for assigned and anything else.
        /// </summary>
        private CellFormat GetStatusFormat(string status)
        {
            switch (status)
            {
                case "accepted":
                    return _formatAccepted;
                case "assigned":
                    return _formatAssigned;
                case "rejected":
                    return _formatRejected;
                case "expired":
                    return _formatRejected;
                default:
                    return _formatAssigned;
            }
        }

        /// <summary>
        /// Creates fresh format objects on each call. Headers are bold, on gray or on the status
        /// colors. The title is bold 14pt Arial with useBorder false, so it has neither fill nor
        /// border and does not wrap.
        /// </summary>
        private void Init()
        {
            _formatTitle = BuildCellFormat(Color.Black, Color.White, true, VerticalAlignment.Top, HorizontalAlignment.Left, "Arial", false, 14, false, false);
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Aptos Narrow");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatAcceptedHeader = BuildCellFormat(Color.Black, fillGreen, true, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatRejectedHeader = BuildCellFormat(Color.Black, fillRed, true, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatAssignedHeader = BuildCellFormat(Color.Black, fillYellow, true, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatAccepted = BuildCellFormat(Color.Black, fillGreen, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Aptos Narrow");
            _formatRejected = BuildCellFormat(Color.Black, fillRed, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Aptos Narrow");
            _formatAssigned = BuildCellFormat(Color.Black, fillYellow, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Aptos Narrow");
            _formatText = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Aptos Narrow", false, 11, false, false);
        }

        /// <summary>
        /// Shorthand for body and header formats: not italic, 11pt, bordered with fill, and
        /// wrapping text.
        /// </summary>
        private CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false, 11, true);
        }

        /// <summary>
        /// Assembles fill, font, border and alignment into one format. useBorder gates both the
        /// solid background fill and the thin black border. A false value therefore leaves the cell
        /// with the default background and no border, even when a background color is passed.
        /// </summary>
        private CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic, int fontSize = 11, bool useBorder = true, bool wrapText = true)
        {
            PatternFill patternFormat = new PatternFill();
            patternFormat.Type = PatternType.Solid;
            patternFormat.ForegroundColor = new ForegroundColor();
            patternFormat.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFormat;

            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;
            font.Size = fontSize;

            CellFormat cellFormat = new CellFormat();

            if (useBorder)
            {
                cellFormat.Fill = fill;
            }
            cellFormat.Font = font;

            // One Border object is shared by all four sides, so every side gets the same style and
            // color.
            Border cellBorder = new Border();
            cellBorder.Color = new BorderColor(Color.Black);
            cellBorder.Style = BorderStyle.None;
            cellBorder.Style = useBorder ? BorderStyle.Thin : BorderStyle.None;
            cellFormat.Border = new CellBorder();
            cellFormat.Border.Bottom = cellBorder;
            cellFormat.Border.Left = cellBorder;
            cellFormat.Border.Right = cellBorder;
            cellFormat.Border.Top = cellBorder;
            cellFormat.ApplyBorder = true;

            cellFormat.Alignment = new CellAlignment();
            cellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            cellFormat.Alignment.VerticalAlignment = verticalAlignment;
            cellFormat.Alignment.WrapText = wrapText;
            return cellFormat;
        }

        /// <summary>
        /// Excel limits sheet names to 31 characters, so titles taken from policy names are
        /// truncated first.
        /// </summary>
        private Worksheet CreateWorksheet(string title)
        {
            var sheetTitle = OfficeApiXlsUtil.TruncateTo31Chars(title);
            Worksheet sheet = new Worksheet(sheetTitle);
            return sheet;
        }

        /// <summary>
        /// Applies widths pairwise. The width array must have at least as many entries as the
        /// column array, or the loop throws IndexOutOfRangeException.
        /// </summary>
        private void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Each width is added to the sheet's column list as a one-column range, with FirstColumn
        /// equal to LastColumn.
        /// </summary>
        private void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.Width = width;

            sheet.Columns.Add(c);
        }
    }
}
