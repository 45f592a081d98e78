/*
 * Builds an Excel workbook from two JSON arrays: control responses, and per-standard results whose
 * requirements carry a numeric status. GenerateAssessmentDocument deserializes both arrays and
 * first collects a sorted list of display names for the standards. It then writes one "Responses"
 * sheet, with a row per control and a column per standard. AddRequirementsSheets adds one summary
 * sheet per standard with status counts and a colour-coded grid of requirement IDs. The cell
 * formats and the used-sheet-name table are static fields that GenerateAssessmentDocument resets
 * at the start of each run, so Init must run before any formatted cell is written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;
using Color = System.Drawing.Color;
using Font = Independentsoft.Office.Spreadsheet.Font;
using HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment;
using VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Static report builder; every member and all state are static, so the formats and sheet-name
    /// counts are shared by all callers.
    /// </summary>
    public class RapidBaselineExcel
    {
        /// <summary>
        /// Category key passed to IL8NHelper._getstring for every localized header and label in
        /// this report.
        /// </summary>
        private static string category = "Rapid Baseline Excel";

        /// <summary>
        /// Plain bordered, wrapped, left-aligned Calibri format; used for ordinary data cells and
        /// for responses that match none of the known answers.
        /// </summary>
        public static CellFormat _formatLeft;

        /// <summary>
        /// Bold header format on the light-gray headerRowColor background, vertically centred.
        /// </summary>
        public static CellFormat _formatHeader;

        /// <summary>
        /// Centred Wingdings format that AddToSheet applies to cells holding the
        /// "!!checkmark-True!!" token.
        /// </summary>
        public static CellFormat _formatWingdings;

        /// <summary>
        /// Green fill used both for "Yes, Fully" responses and for requirements whose Order is 1.
        /// </summary>
        public static CellFormat _formatYesFully;

        /// <summary>
        /// Yellow fill for "Yes, Partially" responses and requirements with Order 2.
        /// </summary>
        public static CellFormat _formatYesPartially;

        /// <summary>
        /// Red fill for "No" responses and requirements with Order 4.
        /// </summary>
        public static CellFormat _formatNo;

        /// <summary>
        /// Gray fill for "Unsure" responses and requirements with Order 3.
        /// </summary>
        public static CellFormat _formatUnsure;

        /// <summary>
        /// Near-white fill for requirements with Order 0, counted on the summary row labelled "Not
        /// Assessed".
        /// </summary>
        public static CellFormat _formatNotAccessed;

        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);

        public static Color headerRowColor = Color.FromArgb(217, 217, 217); // Light gray

        /// <summary>
        /// Maps each truncated sheet name to the number of extra times it has been requested;
        /// CreateWorksheet reads it and GenerateAssessmentDocument clears it at the start of each
        /// workbook.
        /// </summary>
        private static Dictionary<string, int> workSheetNames = new Dictionary<string, int>();

        /// <summary>
        /// Shape of one element of the responses JSON array; ToObject maps JSON properties onto
        /// these by name, and Newtonsoft matches names case-insensitively by default.
        /// </summary>
        public class Responses
        {
            public string Comment { get; set; }
            public string Response { get; set; }
            public Control Control { get; set; }
            public List<Standard> Standards { get; set; }
            public List<Attachment> Attachments { get; set; }
            public List<string> AssignedTo { get; set; }
            public string AssignedBy { get; set; }
        }

        /// <summary>
        /// Shape of one element of the results JSON array: a standard plus the responses tied to
        /// it; only Standard is read in this file.
        /// </summary>
        public class Results
        {
            public List<Responses> Responses { get; set; }
            public Standard Standard { get; set; }
        }

        /// <summary>
        /// Returns the saved workbook bytes, or an empty array when building fails (null document,
        /// so nothing is written to the stream) or when saving throws.
        /// </summary>
        public static byte[] Generate(JArray serializedRbaResponses, JArray serializedRbaResults)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                var document = GenerateAssessmentDocument(serializedRbaResponses, serializedRbaResults);
                try
                {
                    // The null-conditional call skips Save when GenerateAssessmentDocument
                    // returned null, leaving the stream empty so ToArray yields zero bytes.
                    document?.Save(ms);
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                    return Array.Empty<byte>();
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns null if anything after deserialization throws, such as a response with a null
        /// Control; deserialization errors alone are logged and treated as empty input.
        /// </summary>
        internal static Workbook GenerateAssessmentDocument(JArray serializedRbaResponses, JArray serializedRbaResults)
        {
            try
            {
                // Rebuilds every static format before use, because cells below reference these
                // objects directly.
                Init();
                // Clears the name counts so names used by an earlier workbook don't trigger
                // renaming in this one.
                workSheetNames.Clear();
                // Create a workbook with a worksheet
                Workbook book = new Workbook();
                Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Responses"));
                List<Responses> lstResponses = new List<Responses>();
                try
                {
                    // On a malformed array the exception is logged and the empty list stays,
                    // producing a sheet with headers only.
                    lstResponses = serializedRbaResponses.ToObject<List<Responses>>();
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }

                List<Results> lstResults = new List<Results>();
                List<Standard> sortedStandards = new List<Standard>();
                List<string> combinedStandards = new List<string>();
                try
                {
                    lstResults = serializedRbaResults.ToObject<List<Results>>();
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }

                // Sets widths for columns 1 to 15 up front; the trailing columns beyond the
                // standards also get their own widths set below, and a column may end up with more
                // than one width entry.
                SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }, new int[] { 15, 15, 70, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S2", "Response")) { Format = _formatHeader };
                sheet["B1"] = new Cell(IL8NHelper._getstring(category, "S3", "Control ID")) { Format = _formatHeader };
                sheet["C1"] = new Cell(IL8NHelper._getstring(category, "S4", "Description")) { Format = _formatHeader };

                // Columns 1 to 3 hold Response, Control ID and Description, so the per-standard
                // columns start at 4; row 1 is the header row.
                int columnIdx = 4;
                int rowIdx = 1;

                // A standard's display name is its bare Name when Name equals Variant, otherwise
                // "Name Variant"; for example, Name "ISO" with Variant "27001" becomes "ISO
                // 27001".
                foreach (Results result in lstResults)
                {
                    sortedStandards.Add(result.Standard);
                    if (result.Standard.Name == result.Standard.Variant)
                    {
                        combinedStandards.Add(result.Standard.Name);
                    }
                    else
                    {
                        combinedStandards.Add(result.Standard.Name
                            + " " + result.Standard.Variant);
                    }
                }

                // sortedStandards is ordered by Variant, while the display names are sorted
                // alphabetically; the requirement sheets follow the alphabetical name order.
                sortedStandards = sortedStandards.OrderBy(x => x.Variant).ToList();
                combinedStandards = combinedStandards.OrderBy(x => x).ToList();

                // One header per display name, in the same order AddResponseToWorksheet walks when
                // filling the data rows, which keeps each value under its header.
                foreach (string combinedStandardsString in combinedStandards)
                {
                    sheet[columnIdx++, rowIdx] = new Cell(combinedStandardsString) { Format = _formatHeader };
                }

                // With two standards in D and E, the width of 40 lands on column 6 (Comments),
                // then widths of 45 on columns 7 to 10 for the remaining five headers.
                SetColumnWidth(ref sheet, columnIdx, 40);
                sheet[columnIdx++, rowIdx] = new Cell(IL8NHelper._getstring(category, "S11", "Comments")) { Format = _formatHeader };
                SetColumnWidth(ref sheet, columnIdx, 45);
                sheet[columnIdx++, rowIdx] = new Cell(IL8NHelper._getstring(category, "S12", "Uploaded Document Files")) { Format = _formatHeader };
                SetColumnWidth(ref sheet, columnIdx, 45);
                sheet[columnIdx++, rowIdx] = new Cell(IL8NHelper._getstring(category, "S13", "Links to IT Glue Documents")) { Format = _formatHeader };
                SetColumnWidth(ref sheet, columnIdx, 45);
                sheet[columnIdx++, rowIdx] = new Cell(IL8NHelper._getstring(category, "S14", "Assigned To")) { Format = _formatHeader };
                SetColumnWidth(ref sheet, columnIdx, 45);
                sheet[columnIdx++, rowIdx] = new Cell(IL8NHelper._getstring(category, "S15", "Assigned By")) { Format = _formatHeader };
                rowIdx++;

                // PadNumbers makes the string sort numeric-aware, so a control ID containing 2
                // sorts before one containing 10 with the same prefix.
                lstResponses = lstResponses.OrderBy(x => PadNumbers(x.Control.ControlId)).ToList();

                foreach (Responses response in lstResponses)
                {
                    // Each call writes one row and returns the next free row index.
                    rowIdx = AddResponseToWorksheet(sheet, response, combinedStandards, rowIdx);
                }

                book.Sheets.Add(sheet);

                // Requirement sheets are added after the Responses sheet, so it is always the
                // first sheet in the workbook.
                AddRequirementsSheets(book, combinedStandards, sortedStandards);

                return book;
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            return null;
        }

        /// <summary>
        /// Writes one response row at rowIndex and returns rowIndex + 1; listStandards must be the
        /// same ordered list used for the header row.
        /// </summary>
        private static int AddResponseToWorksheet(Worksheet worksheet, Responses response, List<string> listStandards, int rowIndex)
        {
            // Exact string match chooses the fill colour of column A; any other answer, including
            // null, is written with the plain left format.
            switch (response.Response)
            {
                case "Yes, Fully":
                    worksheet["A" + rowIndex.ToString()] = new Cell(response.Response) { Format = _formatYesFully };
                    break;
                case "Yes, Partially":
                    worksheet["A" + rowIndex.ToString()] = new Cell(response.Response) { Format = _formatYesPartially };
                    break;
                case "No":
                    worksheet["A" + rowIndex.ToString()] = new Cell(response.Response) { Format = _formatNo };
                    break;
                case "Unsure":
                    worksheet["A" + rowIndex.ToString()] = new Cell(response.Response) { Format = _formatUnsure };
                    break;
                default:
                    worksheet["A" + rowIndex.ToString()] = new Cell(response.Response) { Format = _formatLeft };
                    break;
            }
            worksheet["B" + rowIndex.ToString()] = new Cell(response.Control.ControlId) { Format = _formatLeft };
            // Short and long descriptions come from the "en-US" entries only, joined with ": " and
            // a line break; trailing newlines are stripped from the long description.
            worksheet["C" + rowIndex.ToString()] = new Cell(response.Control.ShortDesc.LocalizedText["en-US"] + ": \r\n" + response.Control.LongDesc.LocalizedText["en-US"].TrimEnd('\n')) { Format = _formatLeft };

            // Column 4 is the first standard column, as in the header row.
            int columnIndex = 4;
            foreach (string standard in listStandards)
            {
                string reqValue = "";
                foreach (Standard respStandard in response.Standards)
                {
                    // A response standard matches a header name either as "Name Variant" or as the
                    // bare Name, which covers the case where Name equals Variant.
                    if (standard == respStandard.Name + " " + respStandard.Variant || standard == respStandard.Name)
                    {
                        // Lists the RequirementId of each control requirement whose Id also
                        // appears among this standard's requirements, separated by line breaks;
                        // for example, two shared requirements produce "R1 \r\nR2".
                        foreach (Requirement controlRequirement in response.Control.Requirements)
                        {
                            foreach (Requirement standardRequirement in respStandard.Requirements)
                            {
                                if (controlRequirement.Id == standardRequirement.Id)
                                {
                                    if (reqValue == string.Empty)
                                        reqValue = controlRequirement.RequirementId;
                                    else
                                        reqValue = reqValue + " \r\n" + controlRequirement.RequirementId;
                                }
                            }
                        }
                        // An empty match becomes two spaces so the cell still holds text and
                        // reqValue is no longer empty, which stops the fallback below from adding
                        // a second cell for the same header.
                        if (reqValue == "") reqValue = "  ";
                        worksheet[columnIndex, rowIndex] = new Cell(reqValue) { Format = _formatLeft };
                        columnIndex++;
                    }
                }
                // When no response standard matched this header, an empty cell is still written so
                // the following columns stay aligned with their headers.
                if (reqValue == "")
                {
                    worksheet[columnIndex, rowIndex] = new Cell(reqValue) { Format = _formatLeft };
                    columnIndex++;
                }
            }

            // Two spaces stand in for an empty comment, the same placeholder used for the other
            // empty text cells in this row.
            var comments = "  ";
            if (response.Comment.Length > 0)
                comments = response.Comment;
            worksheet[columnIndex, rowIndex] = new Cell(comments) { Format = _formatLeft };
            columnIndex++;

            // Attachments are split in two by Id: any Id containing "itglue.com" counts as an IT
            // Glue link and the rest as uploaded files.
            var sbNormalAttachments = new StringBuilder();
            var sbITGAttachments = new StringBuilder();
            if (response.Attachments != null)
            {
                // count itg links
                var countITGlue = 0;
                // The count lets each of the two loops below be skipped when every attachment, or
                // none of them, is a link.
                foreach (var a in response.Attachments)
                {
                    if (a.Id.Contains("itglue.com"))
                        countITGlue++;
                }

                // not all are itg links
                if (countITGlue != response.Attachments.Count)
                {
                    foreach (var attachment in response.Attachments)
                    {
                        if (!attachment.Id.Contains("itglue.com"))
                        {
                            if (sbNormalAttachments.Length > 0)
                            {
                                sbNormalAttachments.Append("\r\n");
                            }
                            // Uploaded files are listed by their URL-decoded Name only, one per
                            // line.
                            sbNormalAttachments.Append(HttpUtility.UrlDecode(attachment.Name));
                        }
                    }
                }

                if (countITGlue > 0)
                {
                    foreach (var attachment in response.Attachments)
                    {
                        if (attachment.Id.Contains("itglue.com"))
                        {
                            // Links are written as "Name - Id", one per line, with no decoding.
                            if (sbITGAttachments.Length > 0)
                                sbITGAttachments.Append("\r\n" + attachment.Name + " - " + attachment.Id);
                            else
                                sbITGAttachments.Append(attachment.Name + " - " + attachment.Id);
                        }
                    }
                }
            }
            // Uploaded files and links go into the two columns that follow Comments, in the same
            // order as their headers.
            worksheet[columnIndex, rowIndex] = new Cell(sbNormalAttachments.Length > 0 ? sbNormalAttachments.ToString() : "  ") { Format = _formatLeft };
            columnIndex++;

            worksheet[columnIndex, rowIndex] = new Cell(sbITGAttachments.Length > 0 ? sbITGAttachments.ToString() : "  ") { Format = _formatLeft };
            columnIndex++;

            // Assignees are joined one per line; a null or empty list gives the two-space
            // placeholder.
            var assignedToStrings = new StringBuilder();
            if (response.AssignedTo != null)
            {
                foreach (var assignment in response.AssignedTo)
                {
                    if (assignedToStrings.Length > 0)
                        assignedToStrings.Append("\r\n" + assignment);
                    else
                        assignedToStrings.Append(assignment);
                }
            }
            worksheet[columnIndex, rowIndex] = new Cell(assignedToStrings.Length > 0 ? assignedToStrings.ToString() : "  ") { Format = _formatLeft };
            columnIndex++;

            // AssignedBy is written as given, with no placeholder.
            worksheet[columnIndex, rowIndex] = new Cell(response.AssignedBy) { Format = _formatLeft };

            rowIndex++;
            return rowIndex;
        }

        /// <summary>
        /// Adds one summary sheet for each display name and each standard that matches it; if two
        /// standards resolve to the same name, each one gets a sheet and CreateWorksheet handles
        /// the name clash.
        /// </summary>
        private static void AddRequirementsSheets(Workbook book, List<string> listStandards, List<Standard> standardsList)
        {
            foreach (string standard in listStandards)
            {
                foreach (Standard responseStandard in standardsList)
                {
                    if (standard == responseStandard.Name + " " + responseStandard.Variant || standard == responseStandard.Name)
                    {
                        var summaryFully = 0;
                        var summaryPartially = 0;
                        var summaryNo = 0;
                        var summaryUnsure = 0;
                        var summaryNA = 0;
                        // Despite the name, rowSummaryIndex is the column index passed to the
                        // [column, row] indexer; requirement IDs fill rows 10 to 24 of a column
                        // before moving to the next one.
                        var rowSummaryIndex = 1;
                        var rowReqIndex = 10;
                        Worksheet sheet = CreateWorksheet(standard);
                        // Create a font and font format
                        Font titleFont = new Font();
                        titleFont.Size = 14;
                        titleFont.Name = "Arial";
                        titleFont.Bold = true;

                        // Assign font format to the cell
                        sheet["A1"] = new Cell(standard);
                        sheet["A1"].Format = new CellFormat();
                        sheet["A1"].Format.Font = titleFont;

                        // Labels in A3 to A7 line up with the counts written to B3 to B7 after the
                        // loop.
                        sheet["A3"] = new Cell(IL8NHelper._getstring(category, "S5", "Covered"));
                        sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S6", "Partially Covered"));
                        sheet["A5"] = new Cell(IL8NHelper._getstring(category, "S7", "Not Covered"));
                        sheet["A6"] = new Cell(IL8NHelper._getstring(category, "S8", "Unsure"));
                        sheet["A7"] = new Cell(IL8NHelper._getstring(category, "S9", "Not Assessed"));
                        Font subtitleFont = new Font();
                        subtitleFont.Size = 11;
                        subtitleFont.Name = "Arial";
                        subtitleFont.Bold = true;
                        sheet["A9"] = new Cell(IL8NHelper._getstring(category, "S10", "Requirements"));
                        sheet["A9"].Format = new CellFormat();
                        sheet["A9"].Format.Font = subtitleFont;

                        // Each requirement's Order picks both its counter and its cell colour; an
                        // Order outside 0 to 4 is not counted and gets a new, empty CellFormat.
                        foreach (Requirement requirement in responseStandard.Requirements)
                        {
                            CellFormat format = new CellFormat();
                            // Wraps after 15 rows; for example, 20 requirements place 15 IDs in
                            // column A, rows 10 to 24, and 5 in column B, rows 10 to 14.
                            if (rowReqIndex > 24)
                            {
                                rowSummaryIndex++;
                                rowReqIndex = 10;
                            }
                            // The mapping is 1 → covered, 2 → partial, 4 → not covered, 3 →
                            // unsure, 0 → not assessed, so the comparison order does not follow
                            // the numbers.
                            if (requirement.Order == 1)
                            {
                                summaryFully++;
                                format = _formatYesFully;
                            }
                            else if (requirement.Order == 2)
                            {
                                summaryPartially++;
                                format = _formatYesPartially;
                            }
                            else if (requirement.Order == 4)
                            {
                                summaryNo++;
                                format = _formatNo;
                            }
                            else if (requirement.Order == 3)
                            {
                                summaryUnsure++;
                                format = _formatUnsure;
                            }
                            else if (requirement.Order == 0)
                            {
                                summaryNA++;
                                format = _formatNotAccessed;
                            }
                            // Writes the ID, then moves down one row.
                            sheet[rowSummaryIndex, rowReqIndex++] = new Cell(requirement.RequirementId) { Format = format };
                        }

                        // Counts are written as numeric cells beside their labels, each with the
                        // same colour as the grid cells it counts.
                        sheet["B3"] = new Cell(summaryFully) { Format = _formatYesFully };
                        sheet["B4"] = new Cell(summaryPartially) { Format = _formatYesPartially };
                        sheet["B5"] = new Cell(summaryNo) { Format = _formatNo };
                        sheet["B6"] = new Cell(summaryUnsure) { Format = _formatUnsure };
                        sheet["B7"] = new Cell(summaryNA) { Format = _formatNotAccessed };

                        // Width 20 for the first 12 columns, enough for the label column and the
                        // requirement grid.
                        SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 }, new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });
                        book.Sheets.Add(sheet);
                    }
                }
            }
        }

        /// <summary>
        /// Recreates all eight static formats; it must run before any cell that uses them is built,
        /// and each call replaces the previous objects.
        /// </summary>
        public static void Init()
        {
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.None, HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
            // The status fills here are the colours shared by the Responses column and the
            // requirement grids.
            _formatYesFully = BuildCellFormat(Color.Black, Color.FromArgb(127, 224, 193), false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatYesPartially = BuildCellFormat(Color.Black, Color.FromArgb(251, 230, 140), false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatNo = BuildCellFormat(Color.Black, Color.FromArgb(252, 158, 158), false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatUnsure = BuildCellFormat(Color.Black, Color.FromArgb(204, 204, 204), false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatNotAccessed = BuildCellFormat(Color.Black, Color.FromArgb(245, 245, 245), false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        }

        /// <summary>
        /// Convenience overload that builds the same format with italic off.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Builds a bordered, text-wrapping format; foregroundColor is the font colour and
        /// backgroundColor the cell fill.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill pf = new PatternFill();
            pf.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
            pf.ForegroundColor = new ForegroundColor();
            // A solid pattern fill paints with its foreground colour, so the requested background
            // colour is set here.
            pf.ForegroundColor.Color = backgroundColor;

            Fill fl = new Fill();
            fl.Pattern = pf;

            Independentsoft.Office.Spreadsheet.Font font1 = new Independentsoft.Office.Spreadsheet.Font();
            // The font colour is held in a DataBarColor object, as this library's Font.Color
            // property requires.
            font1.Color = new DataBarColor();
            font1.Color.Color = foregroundColor;
            font1.Bold = bold;
            font1.Name = fontName;
            font1.Italic = italic;

            CellFormat defaultCellFormat = new CellFormat();
            defaultCellFormat.Fill = fl;
            defaultCellFormat.Font = font1;

            // Thin black borders are applied on all four sides; b and r are configured
            // identically.
            Independentsoft.Office.Spreadsheet.Styles.Border b = new Independentsoft.Office.Spreadsheet.Styles.Border();
            b.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black);
            b.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            b.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            Independentsoft.Office.Spreadsheet.Styles.Border r = new Independentsoft.Office.Spreadsheet.Styles.Border();
            r.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black);
            r.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            r.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            defaultCellFormat.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            defaultCellFormat.Border.Bottom = b;
            defaultCellFormat.Border.Left = b;
            defaultCellFormat.Border.Right = r;
            defaultCellFormat.Border.Top = b;
            defaultCellFormat.ApplyBorder = true;

            defaultCellFormat.Alignment = new CellAlignment();
            defaultCellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            defaultCellFormat.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping lets the multi-line values built with "\r\n" show on separate lines within
            // the cell.
            defaultCellFormat.Alignment.WrapText = true;

            return defaultCellFormat;
        }

        /// <summary>
        /// Returns a new worksheet named from title and records the name in workSheetNames; the
        /// worksheet is not added to any workbook here.
        /// </summary>
        public static Worksheet CreateWorksheet(string title)
        {
            var safeSheetName = title;

            // Excel limits sheet names to 31 characters, so the title goes through the shared
            // truncation helper first.
            safeSheetName = OfficeApiXlsUtil.TruncateTo31Chars(safeSheetName);

            // On a repeat name the counter goes up; only a name longer than 30 characters is
            // rewritten to its first 30 characters plus the counter, for example the second use of
            // a 31-character name ends in "1".
            if (workSheetNames.ContainsKey(safeSheetName))
            {
                workSheetNames[safeSheetName]++;
                if (safeSheetName.Length > 30)
                {
                    var tmpName = safeSheetName.Substring(0, 30) + workSheetNames[safeSheetName];
                    safeSheetName = tmpName;
                }
            }
            else
            {
                // The first use of a name is stored with a count of 0.
                workSheetNames.Add(safeSheetName, 0);
            }
            var sheet = new Worksheet(safeSheetName);

            return sheet;
        }


        /// <summary>
        /// Writes contents across one row starting at startColumn, trimming each value and storing
        /// whole numbers as numeric cells.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet,
            int row, string[] contents, CellFormat format, int startColumn)
        {
            int column = startColumn;
            foreach (var contentIn in contents)
            {
                // Null entries become empty strings, so they produce empty text cells.
                var content = contentIn ?? "";
                content = content.Trim();

                var cell = new Cell();
                int val = -1;
                // Values that parse as Int32, such as "42" or "-7", become numeric cells; anything
                // else, including "3.5", stays text.
                if (Int32.TryParse(content, out val))
                {
                    cell = new Cell(val);
                }
                else
                {
                    cell = new Cell(content);
                }
                // The caller's format applies unless the checkmark-True token below replaces it.
                cell.Format = format;

                // handle checkmarks. Only handling True at this point
                if (content == "!!checkmark-False!!")
                    cell.Value = "";
                else if (content == "!!checkmark-True!!")
                {
                    // The True token is swapped for a Wingdings glyph shown in the centred
                    // Wingdings format, while the False token becomes an empty value.
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                // Each value goes in the next column of the same row.
                sheet[column++, row] = cell;
            }
        }

        // a nonoptimized utility to set column widths (1 at a time)
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            // column and width are parallel arrays; width must have at least as many entries as
            // column.
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Adds a Column entry covering the single column given, with the given width in
        /// spreadsheet width units.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            var ws = new Column();
            ws.FirstColumn = column;
            ws.LastColumn = column;
            ws.Width = width;
            sheet.Columns.Add(ws);
        }
        /// <summary>
        /// Left-pads every run of digits to 10 characters so plain string ordering follows numeric
        /// order; for example, "AC-2" becomes "AC-0000000002" and sorts before "AC-0000000010".
        /// </summary>
        public static string PadNumbers(string input)
        {
            // Runs of 10 or more digits are left unchanged by PadLeft.
            string output = Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(10, '0'));
            return output;
        }
    }
}
