/*
 * Builds an Excel workbook from a JSON array of per-standard requirement results and returns it as
 * bytes. Generate calls GenerateAssessmentDocument, which runs Init to rebuild the shared static
 * cell formats and clears the shared sheet-name registry. It then turns the JSON into Results
 * objects and writes a responses sheet with one row per requirement response. AddStandardSheets
 * then appends one summary sheet per standard, with addressed and not-addressed counts and a
 * colored grid of requirement IDs. Formats and sheet names live in static fields, so Init and the
 * registry reset must come before any sheet is written, and every call shares that state.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Border = Independentsoft.Office.Spreadsheet.Styles.Border;
using Font = Independentsoft.Office.Spreadsheet.Font;
using Workbook = Independentsoft.Office.Spreadsheet.Workbook;

#endregion

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class RequirementsAssessmentExcel
    {

        /// <summary>
        /// One control linked to a requirement response; its Response is compared with "Yes, Fully"
        /// to pick the green or red text color of the control ID.
        /// </summary>
        public class RelatedControl
        {
            public string Comment { get; set; }
            public string Response { get; set; }
            public Control Control { get; set; }
        }

        /// <summary>
        /// One requirement response read from the JSON; Response decides the green or red fill, and
        /// its attachments, related controls and assignees are flattened into text cells of a
        /// single row.
        /// </summary>
        public class Responses
        {
            public string Comment { get; set; }
            public string Response { get; set; }
            public Requirement Requirement { get; set; }
            public Standard Standard { get; set; }
            public List<Attachment> Attachments { get; set; }
            public List<RelatedControl> RelatedControls { get; set; }
            public List<string> AssignedTo { get; set;}

            public string AssignedBy { get; set; }

        }

        /// <summary>
        /// The responses for one standard; each Results entry becomes a block of rows on the
        /// responses sheet and a summary sheet of its own.
        /// </summary>
        public class Results
        {
            public List<Responses> Responses { get; set; }
            public Standard Standard { get; set; }
        }


        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class.
        /// </summary>
        private static string category = "Requirements Assessment Excel";

        /// <summary>
        /// Shared formats rebuilt by Init for each document; AddToSheet and the sheet writers read
        /// them straight from these fields, so Init must run first.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeft;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatHeader;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdings;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatAddressed;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatNotAddressed;
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Grey fill of the header row, used by _formatHeader.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Maps each sheet name already handed out to how many times it was requested again;
        /// cleared at the start of every document.
        /// </summary>
        private static Dictionary<string, int> workSheetNames = new Dictionary<string, int>();

        /// <summary>
        /// Key used to pick the text out of each requirement's LocalizedText.
        /// </summary>
        public static string iso = "en-US";

        /// <summary>
        /// Returns the saved workbook as bytes; when generation fails and returns null nothing is
        /// saved, so the result is an empty array.
        /// </summary>
        public static byte[] Generate(JArray serializedRequirementsResults)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Workbook excelDocument = GenerateAssessmentDocument(serializedRequirementsResults);
                if (excelDocument != null)
                {
                    excelDocument.Save(stream);
                }

                byte[] bytes = new byte[0];
                bytes = stream.ToArray();

                return bytes;
            }
        }

        internal static Independentsoft.Office.Spreadsheet.Workbook GenerateAssessmentDocument(JArray serializedRequirementsResults)
        {
            // Captured so the finally block can restore the thread culture whether generation
            // succeeds or throws.
            CultureInfo current = System.Threading.Thread.CurrentThread.CurrentCulture;

            IReportStyle style = new DefaultIndependentSoftStyle();

            try
            {
                // Init must run first, because every cell written below reads the static formats
                // it rebuilds.
                Init();

                // Reset so duplicate counting of sheet names starts fresh for this workbook
                // instead of carrying over from an earlier call.
                workSheetNames.Clear();

                Workbook book = new Workbook();

                Worksheet requirementResults = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Responses"));

                List<Results> requirementsResults = new List<Results>();

                // JSON that does not bind is only logged; the list stays empty and the workbook
                // ends up with just the header row and no standard sheets.
                try
                {
                    requirementsResults = serializedRequirementsResults.ToObject<List<Results>>();
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);
                }

                // Widths for columns A through K, paired by position with the eleven headers
                // written below.
                SetColumnWidths(ref requirementResults, new int[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11},
                    new int[] {25, 30, 30, 30, 45, 30, 40, 45, 45, 45, 45});

                requirementResults["A1"] = new Cell(IL8NHelper._getstring(category, "S2", "Response")) { Format = _formatHeader };
                requirementResults["B1"] = new Cell(IL8NHelper._getstring(category, "S3", "Standard")) { Format = _formatHeader };
                requirementResults["C1"] = new Cell(IL8NHelper._getstring(category, "S4", "Variant")) { Format = _formatHeader };
                requirementResults["D1"] = new Cell(IL8NHelper._getstring(category, "S5", "Requirement")) { Format = _formatHeader };
                requirementResults["E1"] = new Cell(IL8NHelper._getstring(category, "S9", "Description")) { Format = _formatHeader };
                requirementResults["F1"] = new Cell(IL8NHelper._getstring(category, "S10", "Related Controls")) { Format = _formatHeader };
                requirementResults["G1"] = new Cell(IL8NHelper._getstring(category, "S11", "Comments")) { Format = _formatHeader };
                requirementResults["H1"] = new Cell(IL8NHelper._getstring(category, "S12", "Uploaded Document Files")) { Format = _formatHeader };
                requirementResults["I1"] = new Cell(IL8NHelper._getstring(category, "S13", "Links to IT Glue Documents")) { Format = _formatHeader };
                requirementResults["J1"] = new Cell(IL8NHelper._getstring(category, "S14", "Assigned To")) { Format = _formatHeader };
                requirementResults["K1"] = new Cell(IL8NHelper._getstring(category, "S15", "Assigned By")) { Format = _formatHeader };

                // Row 1 holds the headers, so data starts on row 2 and keeps counting across all
                // standards.
                int currentRow = 2;

                foreach (var requirementsResult in requirementsResults)
                {
                    // Sorts by the zero-padded ID so numeric parts compare by value: "1.10" and
                    // "1.2" become "0000000001.0000000010" and "0000000001.0000000002", which puts
                    // 1.2 first. The sorted list is stored back, so the standard sheets later use
                    // the same order.
                    requirementsResult.Responses = requirementsResult.Responses.OrderBy(x => PadNumbers(x.Requirement.RequirementId)).ToList();

                    foreach (var response in requirementsResult.Responses)
                    {
                        // Column 7 is G, the Comments column; AddToSheet fills A to E and the
                        // related-controls cell fills F.
                        int nextColumn = 7;

                        // Fills A to E; the description joins the short and long text for the iso
                        // key with a colon and a line break.
                        AddToSheet(ref requirementResults, currentRow, new[]
                        {
                            response.Response,
                            response.Standard.Name,
                            response.Standard.Variant,
                            response.Requirement.RequirementId,
                            response.Requirement.ShortDesc.LocalizedText[iso] + ": " + "\r\n" + response.Requirement.LongDesc.LocalizedText[iso]
                        }, _formatLeft);

                        // Color the response column.
                        if (response.Response == "Addressed by Controls" || response.Response == "Addressed")
                            requirementResults["A" + currentRow.ToString()].Format = _formatAddressed;
                        else
                            requirementResults["A" + currentRow.ToString()].Format = _formatNotAddressed;

                        // Builds one rich-text cell in which each related control ID is its own
                        // run ending in a line break. A run is light green only for a "Yes, Fully"
                        // response and light red for anything else; an empty list leaves F with no
                        // runs.
                        RichTextInline inlineControlId = new RichTextInline();

                        foreach (var relatedControl in response.RelatedControls)
                        {
                            Run runControlId = new Run();
                            runControlId.Text = new Text(relatedControl.Control.ControlId + "\r\n");

                            if (relatedControl.Response != "Yes, Fully")
                                runControlId.Color =
                                    new DataBarColor(Color.FromArgb(252, 158, 158)); // Light Red Color
                            else
                                runControlId.Color =
                                    new DataBarColor(Color.FromArgb(127, 224, 193)); // Light Green Color

                            inlineControlId.Runs.Add(runControlId);
                        }

                        requirementResults["F" + currentRow.ToString()] =
                            new Cell() {RichTextInline = inlineControlId, Format = _formatLeft};

                        // An empty comment becomes two spaces, the same placeholder used for the
                        // other empty text columns.
                        string comment = "  ";

                        if (response.Comment.Length > 0)
                            comment = response.Comment;

                        requirementResults[nextColumn, currentRow] = new Cell(comment) {Format = _formatLeft};

                        nextColumn++;

                        StringBuilder attachments = new StringBuilder();

                        StringBuilder itGlueDocuments = new StringBuilder();

                        if (response.Attachments != null)
                        {
                            int itGlueDocumentCount = 0;

                            foreach (var attachment in response.Attachments)
                            {
                                if (attachment.Id.Contains("itglue.com"))
                                    itGlueDocumentCount++;
                            }

                            // Only show the attachment column if there is an attachment that is not an IT Glue document.
                            if (itGlueDocumentCount != response.Attachments.Count)
                            {
                                foreach (var attachment in response.Attachments)
                                {
                                    if (!attachment.Id.Contains("itglue.com"))
                                    {
                                        if (attachments.Length > 0)
                                            attachments.Append("\r\n" + HttpUtility.UrlDecode(attachment.Name));
                                        else
                                            attachments.Append(HttpUtility.UrlDecode(attachment.Name));
                                    }
                                }
                            }

                            // Runs only when the counting pass found at least one IT Glue
                            // attachment.
                            if (itGlueDocumentCount > 0)
                            {
                                foreach (var attachment in response.Attachments)
                                {
                                    if (attachment.Id.Contains("itglue.com"))
                                    {
                                        if (itGlueDocuments.Length > 0)
                                            itGlueDocuments.Append("\r\n" + attachment.Name + " - " + attachment.Id);
                                        else
                                            itGlueDocuments.Append(attachment.Name + " - " + attachment.Id);
                                    }
                                }
                            }
                        }

                        // Column H; columns I, J and K follow as nextColumn advances after each
                        // write.
                        requirementResults[nextColumn, currentRow] = new Cell(attachments.Length > 0 ? attachments.ToString() : "  ") { Format = _formatLeft };
                        nextColumn++;

                        requirementResults[nextColumn, currentRow] = new Cell(itGlueDocuments.Length > 0 ? itGlueDocuments.ToString() : "  ") { Format = _formatLeft };
                        nextColumn++;

                        StringBuilder assignedTo = new StringBuilder();

                        // Each assignee goes on its own line in column J; a null or empty list
                        // yields the placeholder.
                        if (response.AssignedTo != null)
                        {
                            foreach (var assigned in response.AssignedTo)
                            {
                                if (assignedTo.Length > 0)
                                    assignedTo.Append("\r\n" + assigned);
                                else
                                    assignedTo.Append(assigned);
                            }
                        }

                        requirementResults[nextColumn, currentRow] = new Cell(assignedTo.Length > 0 ? assignedTo.ToString() : "  ") { Format = _formatLeft };
                        nextColumn++;

                        // Assigned By goes into column K exactly as given, without the placeholder
                        // used for the other columns.
                        requirementResults[nextColumn, currentRow] = new Cell(response.AssignedBy) { Format = _formatLeft };
                        // The row advances only here, once per response.
                        currentRow++;
                    }
                }

                // The responses sheet is added before the per-standard sheets, so it is the first
                // tab.
                book.Sheets.Add(requirementResults);
                AddStandardSheets(book, requirementsResults);
                return book;
            }
            catch (Exception e)
            {
                // Any failure while building is logged and reported to Generate as null.
                ReportLogger.Log(e);
                return null;
            }
            finally
            {

                System.Threading.Thread.CurrentThread.CurrentCulture = current;
            }
        }

        /// <summary>
        /// Adds one summary sheet per standard: a title, addressed and not-addressed counts in B3
        /// and B4, and the requirement IDs in a colored grid. Uses the responses already sorted by
        /// GenerateAssessmentDocument.
        /// </summary>
        private static void AddStandardSheets(Independentsoft.Office.Spreadsheet.Workbook book, List<Results> results)
        {
            foreach (var result in results)
            {
                // The sheet name is built from the standard's name and variant, then passed
                // through CreateWorksheet for length handling and duplicate counting.
                string standardName = result.Standard.IfStandardNameEqualsVariantGetStandardNameElseGetStandardNameHyphenVariant();

                Worksheet requirementBook = CreateWorksheet(standardName);

                int numberOfAddressed = 0;
                int numberOfUnaddressed = 0;

                // Grid position counters: the first starts at 1 and the second at 7.
                int row = 1;
                int column = 7;

                Font headerFont = new Font();
                headerFont.Size = 14;
                headerFont.Name = "Arial";
                headerFont.Bold = true;

                requirementBook["A1"] = new Cell(standardName);
                requirementBook["A1"].Format = new CellFormat();
                requirementBook["A1"].Format.Font = headerFont;

                requirementBook["A3"] = new Cell(IL8NHelper._getstring(category, "S6", "Addressed"));
                requirementBook["A4"] = new Cell(IL8NHelper._getstring(category, "S7", "Not Addressed"));

                Font subHeaderFont = new Font();
                subHeaderFont.Size = 11;
                subHeaderFont.Name = "Arial";
                subHeaderFont.Bold = true;

                requirementBook["A6"] = new Cell(IL8NHelper._getstring(category, "S8", "Requirements"));
                requirementBook["A6"].Format = new CellFormat();
                requirementBook["A6"].Format.Font = subHeaderFont;

                foreach (var response in result.Responses)
                {
                    CellFormat format = new CellFormat();


                    // Once the second counter passes 21 it returns to 7 and the first advances, so
                    // IDs are laid out 15 per group (7 through 21).
                    if (column > 21)
                    {
                        row++;
                        column = 7;
                    }

                    // Uses the same addressed test as the responses sheet: only these two exact
                    // strings count as addressed, and any other value, null included, counts as
                    // not addressed.
                    if (response.Response == "Addressed by Controls" || response.Response == "Addressed")
                    {
                        numberOfAddressed++;
                        format = _formatAddressed;
                    }
                    else
                    {
                        numberOfUnaddressed++;
                        format = _formatNotAddressed;
                    }

                    requirementBook[row, column++] = new Cell(response.Requirement.RequirementId) { Format = format };
                }

                // The counts are written after the loop, once every response has been tallied.
                requirementBook["B3"] = new Cell(numberOfAddressed) { Format = _formatAddressed };
                requirementBook["B4"] = new Cell(numberOfUnaddressed) { Format = _formatNotAddressed };

                // Twelve columns, each at width 20.
                SetColumnWidths(ref requirementBook, new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 },
                    new int[] { 20, 20, 20, 20, 20, 20, 20, 20, 20 ,20, 20, 20 });

                book.Sheets.Add(requirementBook);
            }
        }

        /// <summary>
        /// Rebuilds the five shared formats; all use black text, thin black borders and wrapped
        /// text, and they differ in fill, alignment, bold weight and font.
        /// </summary>
        public static void Init()
        {
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            // The addressed and not-addressed fills use the same light green and light red as the
            // related-control runs.
            _formatAddressed = BuildCellFormat(Color.Black, Color.FromArgb(127, 224, 193), false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatNotAddressed = BuildCellFormat(Color.Black, Color.FromArgb(252, 158, 158), false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
        }

        /// <summary>
        /// Shortcut for the full overload with italic turned off.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold,
            Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment,
            Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, 
            string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Builds a format with a solid fill in backgroundColor, a font in foregroundColor, thin
        /// black borders on all four sides, the given alignment and wrapped text. Wrapping lets the
        /// CRLF-joined lists show as separate lines.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, 
            Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment,
            Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment,
            string fontName, bool italic)
        {
            // In a solid pattern fill the pattern's foreground color is the color painted, so the
            // background argument goes here.
            Independentsoft.Office.Spreadsheet.Styles.PatternFill fill = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            fill.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
            fill.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            fill.ForegroundColor.Color = backgroundColor;

            Independentsoft.Office.Spreadsheet.Styles.Fill fg = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fg.Pattern = fill;

            Independentsoft.Office.Spreadsheet.Font textFont = new Independentsoft.Office.Spreadsheet.Font();

            textFont.Color = new Independentsoft.Office.Spreadsheet.DataBarColor();
            textFont.Color.Color = foregroundColor;

            textFont.Bold = bold;

            textFont.Name = fontName;

            textFont.Italic = italic;

            Independentsoft.Office.Spreadsheet.Styles.CellFormat retFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            retFormat.Fill = fg;
            retFormat.Font = textFont;

            // Style ends as Thin; this one border object is shared by the bottom, left and top
            // edges, and the right edge uses an identical second object.
            Independentsoft.Office.Spreadsheet.Styles.Border bTopBorder = new Independentsoft.Office.Spreadsheet.Styles.Border();
            bTopBorder.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black);
            bTopBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            bTopBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            Independentsoft.Office.Spreadsheet.Styles.Border bBottomBorder = new Independentsoft.Office.Spreadsheet.Styles.Border();
            bBottomBorder.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black);
            bBottomBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            bBottomBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            retFormat.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            retFormat.Border.Bottom = bTopBorder;
            retFormat.Border.Left = bTopBorder;
            retFormat.Border.Right = bBottomBorder;
            retFormat.Border.Top = bTopBorder;
            retFormat.ApplyBorder = true;

            retFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            retFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            retFormat.Alignment.VerticalAlignment = verticalAlignment;
            retFormat.Alignment.WrapText = true;

            return retFormat;
        }

        /// <summary>
        /// Create a worksheet with a safe name
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public static Independentsoft.Office.Spreadsheet.Worksheet CreateWorksheet(string title)
        {
            // The name first passes through OfficeApiXlsUtil.TruncateTo31Chars. A repeat of a
            // registered name increments its counter, and only a name longer than 30 characters is
            // then cut to 30 with the counter appended; for example, the second request for a
            // 31-character name ends in "1". Shorter repeats keep their name unchanged.
            string worksheetName = title;

            worksheetName = OfficeApiXlsUtil.TruncateTo31Chars(worksheetName);

            if (workSheetNames.ContainsKey(worksheetName))
            {
                workSheetNames[worksheetName]++;
                if (worksheetName.Length > 30)
                {
                    worksheetName = worksheetName.Substring(0, 30) + workSheetNames[worksheetName];
                }
            }
            else
            {
                workSheetNames.Add(worksheetName, 0);
            }

            // initialize a worksheet
            Independentsoft.Office.Spreadsheet.Worksheet sheet = new Independentsoft.Office.Spreadsheet.Worksheet(worksheetName);

            return sheet;
        }

        /// <summary>
        /// Writes contents left to right on one row, starting at startColumn, all in the given
        /// format. Null becomes empty, CMGRCUtil removes unsupported characters and the text is
        /// trimmed. Strings that parse as int are stored as numbers, so "42" becomes the number 42
        /// while "1.2" stays text.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int column = startColumn;

            for (int i = 0; i < contents.Length; i++)
            {
                string tempString = contents[i];

                if (tempString == null)
                    tempString = "";

                tempString = CMGRCUtil.RemoveUnsupportedCharacters(tempString).Trim();

                Cell tempCell = new Cell();

                int tempInt = 0;
                if (int.TryParse(tempString, out tempInt))
                {
                    tempCell = new Cell(tempInt);
                }
                else
                {
                    tempCell = new Cell(tempString);
                }

                tempCell.Format = format;

                // Checkmark markers are compared after trimming: the False marker leaves an empty
                // cell, and the True marker switches to the Wingdings format and its check glyph.
                if (tempString == "!!checkmark-False!!")
                    tempCell.Value = "";
                else if (tempString == "!!checkmark-True!!")
                {
                    tempCell.Format = _formatWingdings;
                    // Wingdings mapping for check
                    tempCell.Value = "\uF0FC";
                }

                sheet[column++, row] = tempCell;
            }
        }

        /// <summary>
        /// Starts at column 1, which is A.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Pairs column[i] with width[i]; width must be at least as long as column, or indexing
        /// throws.
        /// </summary>
        public static void SetColumnWidths(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        public static void SetColumnWidth(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int column, int width)
        {
            // Each call adds a range entry covering a single column.
            Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();
            col.FirstColumn = column;
            col.LastColumn = column;
            col.Width = width;
            sheet.Columns.Add(col);
        }

        /// <summary>
        /// Left-pads every run of digits to 10 characters with zeros so string ordering matches
        /// numeric ordering, e.g. "A.3.12" becomes "A.0000000003.0000000012"; runs already 10 or
        /// more digits long stay as they are.
        /// </summary>
        public static string PadNumbers(string input)
        {
            string result = Regex.Replace(input, "[0-9]+", match => match.Value.PadLeft(10, '0'));

            return result;
        }
    }
}
