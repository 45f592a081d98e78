/*
 * Turns a survey model into report output: the byte-array wrappers run the class's stream-based
 * generators into a MemoryStream and return its contents, and the worksheet builder writes each
 * table-style topic to its own Excel sheet. The sheet builder walks categories and then topics,
 * moving one row cursor down through the title, instructions, respondent, notes, header and data
 * rows, and then registers an Excel table over the header and data block. Lookup helpers turn a
 * table's column count into the last column of a merge range and a character budget for sizing
 * wrapped rows. categoryResx and the colour constants are the state these methods share.
 */
using System;
using System.IO;
using System.Linq;
using Independentsoft.Office.Document;
using Independentsoft.Office.Spreadsheet.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System.Web;
using NetworkAssessment.Reports.Customization;
using System.Drawing;
using static NetworkAssessment.Survey.Util.SurveyHelper;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Independentsoft.Office.Word;
using Independentsoft.Office.Spreadsheet;

namespace NetworkAssessment.Reports.Util {
    public partial class SurveyResults {
        /// <summary>
        /// As a const, its value is compiled into every assembly that reads it, so changing it
        /// needs those callers rebuilt.
        /// </summary>
        public const bool ADD_FOLLOWUP_TOPICS_BOOKMARKS = false;

        // Set this to true when testing GDPR auto-fill
        public const bool FILL_EMPTY_GDPR_FIELDS_FOR_TESTING = false;

        /// <summary>
        /// Static and not readonly: it is copied from SurveyHelper.SurveyTemplateResx once, when
        /// the type is initialised, and assigning it later changes resource lookups, such as the
        /// "No entries." placeholder below, for every caller in the process.
        /// </summary>
        static public string categoryResx = SurveyHelper.SurveyTemplateResx;

        /// <summary>
        /// Each byte-returning wrapper follows one pattern: a fresh MemoryStream is filled by the
        /// stream-based generator and returned through ToArray, which copies the buffer out, so
        /// nothing is written to disk.
        /// </summary>
        public static byte[] GenerateSurveyResultsDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data) {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsDocument(theme, reportStyle, outStream, data);
            return outStream.ToArray();
        }

        /// <summary>
        /// Convenience overload that always passes forCLCCW as false; use the overload below to
        /// choose the variant.
        /// </summary>
        public static byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data) {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, data,forCLCCW:false);
            return outStream.ToArray();
        }
        public static byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data,bool forCLCCW) {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, data, forCLCCW);
            return outStream.ToArray();
        }

        /// <summary>
        /// A template never gets responses: populateResponses is only honoured when isTemplate is
        /// false, so (true, isTemplate: true) produces an empty form.
        /// </summary>
        public static byte[] GenerateSurveyResultsGDPRDocumentBytes(ReportTheme theme, IReportStyle reportStyle, Survey.Model.Survey data, bool populateResponses = true, bool overrideGDPRFlag = false, bool isTemplate = false) {
            // This assigns Module on the caller's Survey object, so the GDPR setting stays on the
            // instance after the call returns.
            if (overrideGDPRFlag) data.Module = Survey.Model.Survey.InFormModule.GDPR;
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsGDPRDocument(theme, reportStyle, outStream, data, populateResponses && !isTemplate, false);
            return outStream.ToArray();
        }

        /// <summary>
        /// Null and zero-length names both return false; a name made only of spaces counts as not
        /// empty.
        /// </summary>
        public static bool IsTopicNameNotEmpty(Topic topic) {
            if (topic.Name != null)
            {
                if (topic.Name.Length > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts filled topics across the whole survey, but only inside categories whose own
        /// filled-topic count, from the per-category overload, is above zero. Categories must be
        /// non-null here because it is enumerated directly. Example: two categories, one with 0
        /// filled topics and one with 3 of 5 topics passing HasFilledTopic, gives 3.
        /// </summary>
        public static int GetFilledTopicsCount(Survey.Model.Survey data) {
            int topicsCount = 0;
            foreach (Category category in data.Categories) {
                // Skips every topic of a category whose per-category count is zero or less, so
                // HasFilledTopic is never run for them.
                if (SurveyResults.GetFilledTopicsCount(category) > 0) {
                    foreach (Topic topic in category.Topics) {
                        if (HasFilledTopic(topic)) {
                            topicsCount = topicsCount + 1;
                        }

                    }
                }
            }
            return topicsCount;
        }

        /// <summary>
        /// Character budget for one wrapped line of a merged instruction row, keyed by the table's
        /// column count (1 to 12). Any other count, including 0 or 13, returns -1. Callers divide
        /// the text length by this value to size the row: with 4 columns the budget is 199, so 450
        /// characters gives 450 / 199 = 2 in integer division, plus 1, times 18, which is a row
        /// height of 54.
        /// </summary>
        public static int GetInstructionsColMaxChars(int columnCount) {
            int retVal = -1;
            switch (columnCount) {
                case 12:
                    retVal = 169;
                    break;
                case 11:
                    retVal = 194;
                    break;
                case 10:
                    retVal = 210;
                    break;
                case 9:
                    retVal = 229;
                    break;
                case 8:
                    retVal = 233;
                    break;
                case 7:
                    retVal = 224;
                    break;
                case 6:
                    retVal = 220;
                    break;
                case 5:
                    retVal = 210;
                    break;
                case 4:
                    retVal = 199;
                    break;
                case 3:
                    retVal = 176;
                    break;
                case 2:
                    retVal = 252;
                    break;
                case 1:
                    retVal = 252;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Same scheme as the instruction budget but for the notes row, whose text starts in column
        /// B: 3 columns gives 85, so a 200-character note gives 200 / 85 = 2, plus 1, times 18,
        /// which is a height of 54. Counts outside 1 to 12 return -1.
        /// </summary>
        public static int GetNotesColMaxChars(int columnCount) {
            int retVal = -1;
            switch (columnCount) {
                case 12:
                    retVal = 148;
                    break;
                case 11:
                    retVal = 170;
                    break;
                case 10:
                    retVal = 182;
                    break;
                case 9:
                    retVal = 200;
                    break;
                case 8:
                    retVal = 199;
                    break;
                case 7:
                    retVal = 189;
                    break;
                case 6:
                    retVal = 177;
                    break;
                case 5:
                    retVal = 160;
                    break;
                case 4:
                    retVal = 131;
                    break;
                case 3:
                    retVal = 85;
                    break;
                case 2:
                    retVal = 131;
                    break;
                case 1:
                    retVal = 252;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Last column letter that merged instruction and notes rows stretch to. Counts 9 to 12 all
        /// stop at "H", and 2 and 3 both stop at "B", so for wide tables the merged text is
        /// narrower than the table itself. Counts outside 1 to 12 return an empty string.
        /// </summary>
        public static string GetLastCol(int columnCount) {
            string retVal = "";
            switch (columnCount) {
                case 12:
                    retVal = "H";
                    break;
                case 11:
                    retVal = "H";
                    break;
                case 10:
                    retVal = "H";
                    break;
                case 9:
                    retVal = "H";
                    break;
                case 8:
                    retVal = "G";
                    break;
                case 7:
                    retVal = "F";
                    break;
                case 6:
                    retVal = "E";
                    break;
                case 5:
                    retVal = "D";
                    break;
                case 4:
                    retVal = "C";
                    break;
                case 3:
                    retVal = "B";
                    break;
                case 2:
                    retVal = "B";
                    break;
                case 1:
                    retVal = "A";
                    break;
            }
            return retVal;
        }


        /// <summary>
        /// Bare six-digit hex strings with no leading '#', unlike the Excel colours below.
        /// </summary>
        public const string darkBlueTextColorString = "2E74B5";
        public const string blueHeaderBGColorString = "BDD6EE";
        public const string lightBlueBGColorString = "FFFFFF";

        /// <summary>
        /// These carry a leading '#' because they are passed to ColorTranslator.FromHtml, which
        /// reads "#RRGGBB" as hex; the header fill is the dark blue behind white bold header text,
        /// the cell colour fills alternate data rows, and the border colour draws the thin top and
        /// bottom lines.
        /// </summary>
        public const string excelBlueHeaderBGColorString = "#4472C4";
        public const string excelBlueCellColorString = "#D9E1F2";
        public const string excelBlueBorderColorString = "#8EA9DB";
        /// <summary>
        /// Builds one worksheet per table-style topic, across all categories in order, and saves
        /// the workbook to outStream. Topics of other styles are skipped, and a survey with no
        /// categories saves a workbook with no sheets. When populateResponse is false, or
        /// isTemplate forces it false, only multiple-choice columns keep their values, so the sheet
        /// can serve as a blank form.
        /// </summary>
        public static void GenerateSurveyResultsExcelInformTablesExternalPortUseWorksheet(IReportStyle reportStyle, System.IO.Stream outStream, Survey.Model.Survey data, bool populateResponse = true, bool isTemplate = false) {
            // The template check overrides any populateResponse value the caller passed.
            if (isTemplate) populateResponse = false;
            try {
                //Adding landscape orientation
                Independentsoft.Office.Spreadsheet.Workbook excelDocument = new Independentsoft.Office.Spreadsheet.Workbook();
                Independentsoft.Office.Spreadsheet.PageSetupSettings pageSetupSettings = new Independentsoft.Office.Spreadsheet.PageSetupSettings();
                // The report style's paper size is compared as a string: only "A4" selects A4, and
                // every other value, including Letter, falls back to Letter. The result is then
                // copied onto each worksheet.
                string paperSize = reportStyle.GetReportPaperSize().ToString();
                Independentsoft.Office.Spreadsheet.PaperSize paperSizeType = Independentsoft.Office.Spreadsheet.PaperSize.Letter;
                switch (paperSize) {
                    case "A4":
                        paperSizeType = Independentsoft.Office.Spreadsheet.PaperSize.A4;
                        break;
                    case "Letter":
                        paperSizeType = Independentsoft.Office.Spreadsheet.PaperSize.Letter;
                        break;
                    default:
                        paperSizeType = Independentsoft.Office.Spreadsheet.PaperSize.Letter;
                        break;
                }
                pageSetupSettings.PaperSize = paperSizeType;
                // Table IDs count up from 1 across the whole workbook, not per sheet, so each
                // table added gets a distinct ID.
                int tableIdx = 1;
                if (data.Categories != null) {
                    foreach (Category category in data.Categories) {
                        foreach (Topic topic in category.Topics) {
                            // Only Table-style topics produce a sheet; each gets a new Worksheet
                            // and a new Excel table object.
                            if (topic.Style == TopicStyle.Table) {
                                Independentsoft.Office.Spreadsheet.Worksheet ws = new Independentsoft.Office.Spreadsheet.Worksheet();
                                Independentsoft.Office.Spreadsheet.Tables.Table excelTable = new Independentsoft.Office.Spreadsheet.Tables.Table();
                                ws.PageSetupSettings.PaperSize = paperSizeType;
                                // The row cursor starts at 1 for the category title in A1. Later
                                // blocks read it as "the last row used" and write at row + 1 or
                                // after adding a gap.
                                var row = 1;
                                ws["A1"] = new Independentsoft.Office.Spreadsheet.Cell(category.Name);
                                ws["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                ws["A1"].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                ws["A1"].Format.Font.Size = 20;
                                ws["A1"].Format.Font.Bold = true;
                                // The category instructions row is appended to ws.Rows and merged
                                // across row + 1, directly under the title, so the long text wraps
                                // over the table's width.
                                bool hasInstructions = false;
                                if (!String.IsNullOrEmpty(category.Instructions)) {
                                    var cell = new Independentsoft.Office.Spreadsheet.Cell(category.Instructions);
                                    cell.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    cell.Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    cell.Format.Font.Size = 9;
                                    cell.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    cell.Format.Alignment.WrapText = true;
                                    Independentsoft.Office.Spreadsheet.Row editRow = new Independentsoft.Office.Spreadsheet.Row();
                                    ws.Rows.Add(editRow);
                                    var collCount = topic.Table.Columns.Count();
                                    var endCol = GetLastCol(collCount);
                                    // The height grows only when the text is longer than one
                                    // budgeted line. The custom-height flag is set either way, so
                                    // short text keeps the row's default height.
                                    if (category.Instructions.Length > GetInstructionsColMaxChars(collCount)) {
                                        editRow.Height = 18 * ((category.Instructions.Length / GetInstructionsColMaxChars(collCount)) + 1);
                                    }
                                    editRow.HasCustomHeight = true;
                                    editRow.Cells.Add(cell);
                                    Independentsoft.Office.Spreadsheet.MergedCell excelInformTableInstructionsMergedCells = new Independentsoft.Office.Spreadsheet.MergedCell("A" + (row + 1).ToString() + ":" + GetLastCol(collCount) + (row + 1).ToString());
                                    ws.MergedCells.Add(excelInformTableInstructionsMergedCells);
                                    // With category instructions the cursor moves to 2, so the +2
                                    // below puts the topic name at A4; without them the topic name
                                    // lands at A3, with one blank row under the title in both
                                    // cases.
                                    row = row + 1;
                                }
                                row = row + 2;
                                // Topic names, instructions and column headers all pass through
                                // Translations with the survey name, while category names are
                                // written as stored.
                                ws["A" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(Translations(data.Name, topic.Name, true));
                                ws["A" + row.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                ws["A" + row.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                ws["A" + row.ToString()].Format.Font.Size = 12;
                                ws["A" + row.ToString()].Format.Font.Bold = true;
                                // Topic instructions go in a merged row directly below the topic
                                // name, sized by the same character budget as the category
                                // instructions.
                                if (!String.IsNullOrEmpty(topic.Instructions)) {
                                    var instructions = Translations(data.Name, topic.Instructions, true);
                                    var cell = new Independentsoft.Office.Spreadsheet.Cell(instructions);
                                    cell.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    cell.Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    cell.Format.Font.Size = 9;
                                    cell.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    cell.Format.Alignment.WrapText = true;
                                    Independentsoft.Office.Spreadsheet.Row editRow = new Independentsoft.Office.Spreadsheet.Row();
                                    ws.Rows.Add(editRow);
                                    var collCount = topic.Table.Columns.Count();
                                    var endCol = GetLastCol(collCount);
                                    if (instructions.Length > GetInstructionsColMaxChars(collCount)) {
                                        editRow.Height = 18 * ((instructions.Length / GetInstructionsColMaxChars(collCount)) + 1);
                                    }
                                    editRow.HasCustomHeight = true;
                                    editRow.Cells.Add(cell);
                                    Independentsoft.Office.Spreadsheet.MergedCell excelInformTableInstructionsMergedCells = new Independentsoft.Office.Spreadsheet.MergedCell("A" + (row + 1).ToString() + ":" + GetLastCol(collCount) + (row + 1).ToString());
                                    ws.MergedCells.Add(excelInformTableInstructionsMergedCells);
                                    // With instructions but no respondent and no note, the cursor
                                    // only moves onto the instructions row; the +3 before the
                                    // header then leaves a two-row gap. Example: topic name at row
                                    // 3, instructions at 4, header at 7.
                                    if (String.IsNullOrEmpty(topic.Respondent) && String.IsNullOrEmpty(topic.Note)) {
                                        row = row + 1;
                                    }
                                }
                                // When there is a respondent or a note, the cursor steps past the
                                // instructions row (if any) and leaves one blank row, so the
                                // respondent line lands at topic row + 2 without instructions or +
                                // 3 with them.
                                if (!String.IsNullOrEmpty(topic.Respondent) || !String.IsNullOrEmpty(topic.Note)) {
                                    if (String.IsNullOrEmpty(topic.Instructions)) {
                                        row = row + 1;
                                    } else {
                                        row = row + 2;
                                    }
                                }
                                if (!String.IsNullOrEmpty(topic.Respondent)) {
                                    row = row + 1;
                                    // A fixed English label in italic sits in column A, with the
                                    // respondent name in column B on the same row.
                                    ws["A" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("Responded By");
                                    ws["A" + row.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    ws["A" + row.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    ws["A" + row.ToString()].Format.Font.Size = 9;
                                    ws["A" + row.ToString()].Format.Font.Italic = true;
                                    ws["B" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(topic.Respondent);
                                    ws["B" + row.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    ws["B" + row.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    ws["B" + row.ToString()].Format.Font.Size = 9;
                                }
                                // The notes row holds the italic "Additional Notes" label and,
                                // after it, the note text. Only the note part is merged, from
                                // column B to the last column, so the label keeps its own cell.
                                if (!String.IsNullOrEmpty(topic.Note)) {
                                    var additionsl_notes_header = new Independentsoft.Office.Spreadsheet.Cell("Additional Notes");
                                    // The label cell is built twice; only the second instance is
                                    // formatted and added to the row.
                                    additionsl_notes_header = new Independentsoft.Office.Spreadsheet.Cell("Additional Notes");
                                    additionsl_notes_header.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    additionsl_notes_header.Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    additionsl_notes_header.Format.Font.Size = 9;
                                    additionsl_notes_header.Format.Font.Italic = true;
                                    additionsl_notes_header.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    additionsl_notes_header.Format.Alignment.VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top;
                                    var additionalNotesCell = new Independentsoft.Office.Spreadsheet.Cell(topic.Note);
                                    additionalNotesCell.Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    additionalNotesCell.Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    additionalNotesCell.Format.Font.Size = 9;
                                    additionalNotesCell.Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                    additionalNotesCell.Format.Alignment.WrapText = true;
                                    Independentsoft.Office.Spreadsheet.Row notesRow = new Independentsoft.Office.Spreadsheet.Row();
                                    ws.Rows.Add(notesRow);
                                    var collCount = topic.Table.Columns.Count();
                                    var endCol = GetLastCol(collCount);
                                    // The notes row is sized from the notes budget, which is
                                    // smaller than the instruction budget for the same column
                                    // count, because the text starts one column further right.
                                    if (topic.Note.Length > GetNotesColMaxChars(collCount)) {
                                        notesRow.Height = 18 * ((topic.Note.Length / GetNotesColMaxChars(collCount)) + 1);
                                    }
                                    notesRow.HasCustomHeight = true;
                                    notesRow.Cells.Add(additionsl_notes_header);
                                    notesRow.Cells.Add(additionalNotesCell);
                                    // The merge targets row + 1, the row after the last one the
                                    // cursor marked as used (the respondent row when there is
                                    // one), and the cursor then moves onto it.
                                    Independentsoft.Office.Spreadsheet.MergedCell excelInformTableInstructionsMergedCells = new Independentsoft.Office.Spreadsheet.MergedCell("B" + (row + 1).ToString() + ":" + GetLastCol(collCount) + (row + 1).ToString());
                                    ws.MergedCells.Add(excelInformTableInstructionsMergedCells);
                                    row = row + 1;
                                }
                                // Leaves two blank rows before the header row. From here on, row
                                // is the header row, and data rows start at row + 1.
                                row = row + 3;
                                var columnCount = topic.Table.Columns.Count();
                                var rowCount = topic.Table.Rows.Count();
                                // lastCol and lastRow track the bottom-right cell written and
                                // become the end of the table reference. If the table has no
                                // columns they stay "" and 0.
                                string lastCol = "";
                                int firstDataRow = 0;
                                int lastRow = 0;
                                for (int i = 0; i < columnCount; i++) {
                                    // Column letters come from 'A' + index, a single character
                                    // each; this is the same index the TableColumn ids and column
                                    // widths use below.
                                    var iAlphaChar = ((char)((int)'A' + i)).ToString();
                                    lastCol = iAlphaChar;
                                    var headerText = Translations(data.Name, topic.Table.Columns[i].Header, true);
                                    ws[iAlphaChar + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(headerText);
                                    ws[iAlphaChar + row.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                    ws[iAlphaChar + row.ToString()].Format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
                                    ws[iAlphaChar + row.ToString()].Format.Border.Top = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                    ws[iAlphaChar + row.ToString()].Format.Border.Bottom = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                    ws[iAlphaChar + row.ToString()].Format.Font = new Independentsoft.Office.Spreadsheet.Font();
                                    ws[iAlphaChar + row.ToString()].Format.Font.Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.Color.White);
                                    ws[iAlphaChar + row.ToString()].Format.Font.Bold = true;
                                    ws[iAlphaChar + row.ToString()].Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
                                    ws[iAlphaChar + row.ToString()].Format.Fill.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
                                    ws[iAlphaChar + row.ToString()].Format.Fill.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor(System.Drawing.ColorTranslator.FromHtml(excelBlueHeaderBGColorString));
                                    ws[iAlphaChar + row.ToString()].Format.Fill.Pattern.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
                                }
                                // An empty table still gets one placeholder data row: column A
                                // holds the localised "No entries." text from the resource set,
                                // falling back to the English string, and the other columns hold
                                // empty strings. j is fixed at 0, so the row is always striped and
                                // lastRow becomes row + 1.
                                if (rowCount == 0) {
                                    for (int i = 0; i < columnCount; i++) {
                                        int j = 0;
                                        var iAlphaChar = ((char)((int)'A' + i)).ToString();
                                        lastCol = iAlphaChar;
                                        var jAlphaChar = (int)'A' + i;
                                        var rowIdx = j + row + 1;
                                        lastRow = rowIdx;
                                        var val = "";
                                        if (i == 0) {
                                            val = IL8NHelper._getstring(categoryResx, "S54", "No entries.");
                                        }
                                        ws[iAlphaChar + rowIdx.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(val);
                                        // Only even-indexed data rows (the 1st, 3rd, 5th, and so
                                        // on) get a format, with borders and the light blue fill;
                                        // odd rows are left unformatted, which gives the banded
                                        // look.
                                        if ((j) % 2 == 0) {
                                            ws[iAlphaChar + rowIdx.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border.Top = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border.Bottom = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor(System.Drawing.ColorTranslator.FromHtml(excelBlueCellColorString));
                                        }
                                    }
                                }
                                // Cells are filled column by column, each column top to bottom, so
                                // lastCol and lastRow end on the final column's last row. With
                                // header row 7, three rows and three columns, that is C10.
                                for (int i = 0; i < columnCount; i++) {
                                    for (int j = 0; j < rowCount; j++) {
                                        var iAlphaChar = ((char)((int)'A' + i)).ToString();
                                        lastCol = iAlphaChar;
                                        var jAlphaChar = (int)'A' + i;
                                        var rowIdx = j + row + 1;
                                        lastRow = rowIdx;
                                        // The cell Value is cast to string before translation, so
                                        // each cell is expected to hold a string or null.
                                        var val = Translations(data.Name, (string)topic.Table.Rows[j].Cells[i].Value, true);
                                        // Without responses, every non-multiple-choice cell
                                        // becomes a single space rather than being left out, so
                                        // the banding and borders stay in place on a blank form.
                                        if (!populateResponse) {
                                            if (topic.Table.Columns[i].ColumnStyle != SurveyHelper.ColumnStyle.MultipleChoice)
                                                val = " ";
                                        }
                                        ws[iAlphaChar + rowIdx.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(val);
                                        if ((j) % 2 == 0) {
                                            ws[iAlphaChar + rowIdx.ToString()].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border.Top = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Border.Bottom = new Independentsoft.Office.Spreadsheet.Styles.Border(new Independentsoft.Office.Spreadsheet.Styles.BorderColor(System.Drawing.ColorTranslator.FromHtml(excelBlueBorderColorString)), Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin);
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
                                            ws[iAlphaChar + rowIdx.ToString()].Format.Fill.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor(System.Drawing.ColorTranslator.FromHtml(excelBlueCellColorString));
                                        }
                                    }
                                }

                                // The table takes the next workbook-wide ID, and its name and
                                // display name come from the category, not the topic.
                                excelTable.ID = tableIdx;
                                tableIdx = tableIdx + 1;
                                excelTable.Name = category.Name;
                                // The display name is "IP" followed by the category name with
                                // spaces removed. Example: "Port Usage" becomes "IPPortUsage".
                                excelTable.DisplayName = "IP" + category.Name.Replace(" ", "");
                                // The table range runs from the header row to the last data row.
                                // Example: header at 7 with three columns and three rows gives
                                // "A7:C10".
                                excelTable.Reference = "A" + row.ToString() + ":" + lastCol + lastRow.ToString();
                                var columnIdx = 1;
                                for (int i = 0; i < columnCount; i++) {
                                    var headerText = Translations(data.Name, topic.Table.Columns[i].Header, true);
                                    Independentsoft.Office.Spreadsheet.Tables.TableColumn tableColumn = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(i + 1, headerText);
                                    excelTable.Columns.Add(tableColumn);
                                    Independentsoft.Office.Spreadsheet.Column excelColumn = new Independentsoft.Office.Spreadsheet.Column();
                                    excelColumn.FirstColumn = columnIdx;
                                    excelColumn.LastColumn = columnIdx;
                                    // Width is 176 split evenly with integer division: 4 columns
                                    // each get 44, 6 columns 29 and 12 columns 14.
                                    excelColumn.Width = 176 / columnCount;
                                    ws.Columns.Add(excelColumn);
                                    columnIdx++;
                                }
                                ws.Tables.Add(excelTable);
                                // Excel allows at most 31 characters in a sheet name, so the
                                // category name is passed through Truncate with that limit.
                                ws.Name = Extend.Truncate(category.Name, 31);
                                excelDocument.Sheets.Add(ws);
                            }
                        }
                    }
                }
                // Runs only after every sheet has been added, and takes the workbook by ref so the
                // landscape page setup reaches each sheet before Save writes the workbook to
                // outStream.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref excelDocument, true);
                excelDocument.Save(outStream);
            } catch (Exception ex) {
                Console.WriteLine(ex.ToString());
                return;
            }
        }

    }
}
