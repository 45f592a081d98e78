/*
 * Builds a single-sheet Excel workbook for one benchmark and returns it as bytes.
 * GenerateBenchmarkReport names the sheet after the benchmark and writes the header row first
 * through AddHeadersAndTitle. That call returns a map from sheet column to standard id, which
 * AddBenchmarkDetails then uses to fill one row per rule. Column widths are set last, and the
 * workbook is saved to memory. Both public steps are virtual and share the cell styles built by
 * BuildCellFormat, so a subclass can change the layout as long as the column map stays consistent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Font = Independentsoft.Office.Spreadsheet.Font;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Dtos;
using NetworkAssessment.Reports.ComplianceMonitor.Interfaces;

namespace NetworkAssessment.Reports.ComplianceMonitor
{
    public class BenchmarkExcelExport : IBenchmarkExcelExport
    {
        /// <summary>
        /// Resource category passed to IL8NHelper when looking up the localized header captions.
        /// </summary>
        private const string category = "Benchmark Details Excel";

        public byte[] GenerateBenchmarkReport(CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, string> standards)
        {
            var ms = new MemoryStream();

            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            try
            {
                var Workbook = new Workbook();

                var sheetName = benchmarkDetails.Name.Trim();
                // Excel limits sheet names to 31 characters, so longer trimmed names are cut; a
                // 40-character name keeps its first 31.
                sheetName = sheetName.Length < 31 ? sheetName : sheetName.Substring(0, 31);

                Worksheet sheet = new Worksheet(sheetName);

                // Must run before AddBenchmarkDetails, which needs the returned column-to-standard
                // map to know where each standard's requirements go.
                Dictionary<int, int> standardColumns = AddHeadersAndTitle(sheet, benchmarkDetails, standards);

                AddBenchmarkDetails(sheet, benchmarkDetails, standardColumns);
                SetColumnsWidth(sheet, standards.Count);
                Workbook.Sheets.Add(sheet);
                Workbook.Save(ms);
                // The bytes are copied out before the finally block disposes the stream.
                var result = ms.ToArray();
                return result;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Restores the culture captured on entry even when saving throws.
                Thread.CurrentThread.CurrentCulture = ci;
                ms.Dispose();
            }


        }

        public virtual void AddBenchmarkDetails(Worksheet sheet, CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, int> standardColumns)
        {
            var cell = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");

            // Row 1 holds the headers, so rule rows start at 2, one row per rule in list order.
            int actualRow = 2;
            foreach (var rule in benchmarkDetails.BenchmarkRules)
            {

                sheet[$"A{actualRow}"] = new Cell($"L{rule.Level}") { Format = cell };
                sheet[$"B{actualRow}"] = new Cell(rule.Source) { Format = cell };
                sheet[$"C{actualRow}"] = new Cell(rule.Title) { Format = cell };
                sheet[$"D{actualRow}"] = new Cell(rule.BenchmarkValue) { Format = cell };
                foreach (var standardColumn in standardColumns)
                {
                    // Looks up the rule's entry for this column's standard id and joins its
                    // requirements with ", ". A rule with no matching standard, or with a null
                    // list, gets an empty string, so every standard column is still written for
                    // every row.
                    var value = string.Join(", ", rule.StandardsList.FirstOrDefault(x => x.Id == standardColumn.Value)?.RequirementList ?? new List<string>());

                    // The column index comes from the header map, so it always lines up with the
                    // standard's header text.
                    sheet[standardColumn.Key, actualRow] = CreateTypeCell(value, cell);
                }

                actualRow++;
            }


        }

        /// <summary>
        /// Writes the four fixed captions in A1 to D1, then one caption per standard from column 5
        /// (E) onward, in the dictionary's enumeration order. It returns column index to standard
        /// id; for example, {10:"X", 12:"Y"} gives {5:10, 6:12}.
        /// </summary>
        public virtual Dictionary<int, int> AddHeadersAndTitle(Worksheet sheet, CMoBenchmarkDetailInfoReportDto benchmarkDetails, Dictionary<int, string> standards)
        {
            Dictionary<int, int> requirementColumns = new Dictionary<int, int>();

            var cell = BuildCellFormat(Color.White, Color.FromArgb(68, 114, 196), true, VerticalAlignment.Justify, HorizontalAlignment.Left, "Calibri");

            sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S1", "Level")) { Format = cell };
            sheet["B1"] = new Cell(IL8NHelper._getstring(category, "S2", "Configuration Source")) { Format = cell };
            sheet["C1"] = new Cell(IL8NHelper._getstring(category, "S3", "Configuration Title")) { Format = cell };
            sheet["D1"] = new Cell(IL8NHelper._getstring(category, "S4", "Benchmark Value")) { Format = cell };



            int actualColumn = 5;
            foreach (var standard in standards)
            {
                requirementColumns[actualColumn] = standard.Key;
                sheet[actualColumn++, 1] = new Cell(standard.Value) { Format = cell };
            }

            return requirementColumns;
        }

        private CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            // With a solid pattern, the pattern's ForegroundColor is the colour shown as the cell
            // background, so backgroundColor goes here and foregroundColor goes to the font.
            var fill = new Fill
            {
                Pattern = new PatternFill
                {
                    Type = PatternType.Solid,
                    ForegroundColor = new ForegroundColor
                    {
                        Color = backgroundColor
                    }
                }
            };

            var font = new Font()
            {
                Color = new DataBarColor
                {
                    Color = foregroundColor
                },
                Bold = bold,
                Name = fontName

            };

            var cellFormat = new CellFormat
            {
                Fill = fill,
                Font = font
            };

            var border = new Border
            {
                Color = new BorderColor(Color.FromArgb(191, 191, 191)),
                Style = BorderStyle.Thin
            };

            cellFormat.Border = new CellBorder
            {
                Bottom = border,
                Left = border,
                Right = border,
                Top = border
            };

            // The border is applied explicitly, and every cell gets a thin grey line on all four
            // sides.
            cellFormat.ApplyBorder = true;

            cellFormat.Alignment = new CellAlignment
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment,
                WrapText = true
            };

            return cellFormat;
        }

        internal void SetColumnsWidth(Worksheet sheet, int standardColumns)
        {
            // Column count is the four fixed columns plus one per standard. The narrow first
            // column fits the short "L<level>" value, and all other columns are 30 wide.
            var columnsAmount = 4 + standardColumns;
            for (var i = 1; i <= columnsAmount; i++)
            {
                var column = new Column(i, i)
                {
                    Width = i == 1 ? 7 : 30
                };
                sheet.Columns.Add(column);
            }
        }

        internal Cell CreateTypeCell(string value, CellFormat format)
        {
            var valueCopy = value.Trim();
            // Invariant Float parsing turns a lone requirement such as "5" or "3.5" into a numeric
            // cell. Joined lists like "1.1, 2.3" and empty strings fail the parse because
            // thousands separators are not allowed, so they stay text.
            if (double.TryParse(valueCopy, NumberStyles.Float, CultureInfo.InvariantCulture, out var decimalValue))
                return new Cell(decimalValue) { Format = format };

            return new Cell(valueCopy) { Format = format };
        }
    }
}
