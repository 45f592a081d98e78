/*
 * Builds a one-sheet spreadsheet that scores each NIST CSF subcategory as Yes, No or Yes w/CC,
 * using issue lists computed from the assessment, security and survey data, and writes it to a
 * stream or returns it as bytes. GenerateAssessmentDocument first rebuilds the shared static cell
 * formats. It then fills three instance issue lists: security, then network, then NIST, which
 * takes the other two as input. Next it writes the title and column header and walks the five
 * functions in a fixed order from row 5. Each function method calls its category methods, and each
 * category method calls AddSubCategory once per row; all of them advance one shared row counter
 * passed by ref. After a block of rows is written, its column A or B range is formatted cell by
 * cell and merged, so the order of the calls fixes every merge range.
 */
using Independentsoft.Office.Excel.Charts;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// Keeps the per-run issue lists as instance state and the cell formats as static state. An
    /// instance can run more than once because each run reassigns the three lists and SetStyles
    /// rebuilds the formats. The formats, however, are shared by every instance of the class, not
    /// owned by one.
    /// </summary>
    public class NISTAuditorChecklist
    {
        /// <summary>
        /// Group name passed to every IL8NHelper._getstring call in this class, always paired with
        /// an S-numbered key. Keys repeat wherever the same text repeats: S64 for every Protect
        /// reference, S140 for every Respond reference, S168 for every Recover reference. S17 and
        /// S40 carry the same Identify reference text under two different keys.
        /// </summary>
        private static string category = "NISTAuditorChecklist";

        /// <summary>
        /// Assigned from data.reportStyle at the start of each run, then set to portrait with a
        /// header padding of 80. The header date format and the page setup read the reportStyle
        /// parameter instead, which need not be the same object.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Header formats built by SetStyles. ColumnHeaderCenterFormat is a clone of
        /// ColumnHeaderFormat with centred alignment. All six column header cells point at that one
        /// object, so a change to its properties shows on every header cell at once.
        /// </summary>
        private static CellFormat ColumnHeaderFormat;
        private static CellFormat ColumnSubHeaderFormat;
        private static CellFormat ColumnHeaderCenterFormat;
        private static CellFormat ColumnSubHeaderBoldFormat;
        private static CellFormat ColumnSubFormat;

        /// <summary>
        /// Column D answer formats: CellYesFormat for rows with no matched issue, CellNoFormat for
        /// rows with unmitigated matches, and CellCCWFormat for rows where a matched issue passed
        /// its mitigation check. CellCCWFormat is built with the same fill, font colour, alignment
        /// and border values as CellYesFormat, so those two answers differ by their text alone.
        /// </summary>
        private static CellFormat CellYesFormat;
        private static CellFormat CellNoFormat;
        private static CellFormat CellNAFormat;
        private static CellFormat CellCCWFormat;
        /// <summary>
        /// Column A formats, one per function: IDENTIFY, PROTECT, DETECT, RESPOND and RECOVER. Each
        /// function method sets its format on the label cell and then, through SetColFormat, on
        /// every cell of its merged range.
        /// </summary>
        private static CellFormat ColumnIdentifyFormat;
        private static CellFormat ColumnProtectFormat;
        private static CellFormat ColumnDetectFormat;
        private static CellFormat ColumnRespondFormat;
        private static CellFormat ColumnRecoverFormat;
        /// <summary>
        /// CellDefaultFormat goes on the subcategory text in column C and the references in column
        /// E. CellCategoryFormat goes on the category description in column B. IssuesFormat goes on
        /// the guidance text in column F.
        /// </summary>
        private static CellFormat CellDefaultFormat;
        private static CellFormat CellCategoryFormat;
        private static CellFormat IssuesFormat;

        /// <summary>
        /// Filled at the start of each run and only read afterwards, by AddSubCategory.
        /// nistissueList is searched for NistIssueDetail entries, securityIssues for
        /// SecurityIssueDetail entries and networkIssues for NetworkIssueDetail entries. On a
        /// reused instance, a run whose issue building throws keeps the previous run's values in
        /// any list it did not reach, but that run writes no checklist rows.
        /// </summary>
        private List<IssueDetail> nistissueList = new List<IssueDetail>();
        private List<IssueDetail> networkIssues = new List<IssueDetail>();
        private List<IssueDetail> securityIssues = new List<IssueDetail>();

        /// <summary>
        /// Runs GenerateAssessmentDocument into a MemoryStream and returns the bytes written.
        /// Exceptions raised inside that method's try blocks are logged there and not rethrown, so
        /// a failure before the save returns a zero-length array instead of an exception. Code
        /// before those try blocks, such as reading data.reportStyle, can still throw out of this
        /// call.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // The stream exists only for this call. MemoryStream.ToArray copies everything
            // written, whatever the current position, so the caller gets an independent array and
            // the stream is not needed afterwards.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, wifiScans, surveys, cIssueExceptionWorksheet, ovb, internalScans, ms, savedServices, reportParameterCollection);
            return ms.ToArray();
        }

        /// <summary>
        /// Rebuilds every static format from scratch on each call. Replacing a static field does
        /// not change cells that already hold the old object; only cells created after this call
        /// get the new formats. That is why GenerateAssessmentDocument calls this before it creates
        /// any cell.
        /// </summary>
        public static void SetStyles()
        {
            // One thin black Border is used for all four sides, and the single CellBorder made
            // from it is shared by every format below. Every bordered cell in the sheet therefore
            // draws the same grid line.
            Border b = new Border { Color = new BorderColor(Color.Black), Style = BorderStyle.Thin };
            CellBorder border = new CellBorder { Top = b, Right = b, Bottom = b, Left = b };

            ColumnHeaderFormat = new CellFormat();
            ColumnHeaderFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
            // The colour is set both as the foreground and as the background of a solid pattern; a
            // solid fill paints its foreground, and the background gets the same value. The white
            // bold font on the same format is what makes the header text readable on this fill.
            ColumnHeaderFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 0, 0, 0) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 0, 0, 0) } } };
            ColumnHeaderFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            // ApplyFill is true on every filled format and false on CellDefaultFormat,
            // CellCategoryFormat and IssuesFormat, which define no fill.
            ColumnHeaderFormat.ApplyFill = true;
            ColumnHeaderFormat.Border = border;

            // Cloned so the centred header matches ColumnHeaderFormat in fill, font and border. A
            // fresh CellAlignment is assigned straight away, so the two formats never share an
            // alignment object; SetCheckListHeader later sets WrapText on this one, and that must
            // not alter ColumnHeaderFormat.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();
            ColumnHeaderCenterFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

            ColumnSubHeaderFormat = new CellFormat();
            ColumnSubHeaderFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            ColumnSubHeaderFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 128, 128, 128) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 128, 128, 128) } } };
            ColumnSubHeaderFormat.Font = new Font { Size = 20, Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = @"Calibri", Bold = false };
            ColumnSubHeaderFormat.Border = border;
            ColumnSubHeaderFormat.ApplyFill = true;

            // Same clone-then-replace pattern: the bold variant gets its own font object and its
            // own left alignment instead of keeping those of ColumnSubHeaderFormat.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();
            ColumnSubHeaderBoldFormat.Font = new Font { Size = 20, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            ColumnSubHeaderBoldFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };

            // Answer formats align to the centre horizontally and to the top vertically, with
            // wrapping. A short Yes or No then sits level with the first line of the wrapped text
            // in columns B, C and F on the same row.
            CellYesFormat = new CellFormat();
            CellYesFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellYesFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellYesFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)), Name = @"Calibri", Bold = true };
            CellYesFormat.Border = border;
            CellYesFormat.ApplyFill = true;

            // Same layout and border as CellYesFormat; only the fill and font colour values
            // differ, so a No stands apart from a Yes by colour as well as by text.
            CellNoFormat = new CellFormat();
            CellNoFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellNoFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 255, 199, 206) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 255, 199, 206) } } };
            CellNoFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 156, 0, 6)), Name = @"Calibri", Bold = true };
            CellNoFormat.Border = border;
            CellNoFormat.ApplyFill = true;

            CellNAFormat = new CellFormat();
            CellNAFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellNAFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 242, 242, 242) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 242, 242, 242) } } };
            CellNAFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)), Name = @"Calibri", Bold = true };
            CellNAFormat.Border = border;
            CellNAFormat.ApplyFill = true;

            // Holds values identical to CellYesFormat but is a separate object, so restyling Yes
            // w/CC answers here does not affect plain Yes cells.
            CellCCWFormat = new CellFormat();
            CellCCWFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellCCWFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 198, 239, 206) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 198, 239, 206) } } };
            CellCCWFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 97, 0)), Name = @"Calibri", Bold = true };
            CellCCWFormat.Border = border;
            CellCCWFormat.ApplyFill = true;

            ColumnSubFormat = new CellFormat();
            ColumnSubFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnSubFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 217, 217, 217) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 217, 217, 217) } } };
            ColumnSubFormat.Font = new Font { Size = 14, Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = @"Calibri", Bold = true };
            ColumnSubFormat.Border = border;
            ColumnSubFormat.ApplyFill = true;

            // Function formats share left-top alignment with wrapping and a bold 11-point font.
            // They differ in fill and in font colour; the font is black for Detect and white for
            // Identify, Protect, Respond and Recover.
            ColumnIdentifyFormat = new CellFormat();
            ColumnIdentifyFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnIdentifyFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 0, 112, 192) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 0, 112, 192) } } };
            ColumnIdentifyFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            ColumnIdentifyFormat.Border = border;
            ColumnIdentifyFormat.ApplyFill = true;

            CellDefaultFormat = new CellFormat();
            CellDefaultFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellDefaultFormat.Border = border;

            ColumnProtectFormat = new CellFormat();
            ColumnProtectFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnProtectFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 112, 48, 160) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 112, 48, 160) } } };
            ColumnProtectFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            ColumnProtectFormat.Border = border;
            ColumnProtectFormat.ApplyFill = true;

            ColumnDetectFormat = new CellFormat();
            ColumnDetectFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnDetectFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 255, 255, 0) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 255, 255, 0) } } };
            ColumnDetectFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = @"Calibri", Bold = true };
            ColumnDetectFormat.Border = border;
            ColumnDetectFormat.ApplyFill = true;

            ColumnRespondFormat = new CellFormat();
            ColumnRespondFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnRespondFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 255, 0, 0) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 255, 0, 0) } } };
            ColumnRespondFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            ColumnRespondFormat.Border = border;
            ColumnRespondFormat.ApplyFill = true;

            ColumnRecoverFormat = new CellFormat();
            ColumnRecoverFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            ColumnRecoverFormat.Fill = new Fill { Pattern = new PatternFill { Type = PatternType.Solid, ForegroundColor = new ForegroundColor { Color = Color.FromArgb(255, 0, 176, 80) }, BackgroundColor = new BackgroundColor { Color = Color.FromArgb(255, 0, 176, 80) } } };
            ColumnRecoverFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 255, 255, 255)), Name = @"Calibri", Bold = true };
            ColumnRecoverFormat.Border = border;
            ColumnRecoverFormat.ApplyFill = true;

            // This is the format subcategory text in C and references in E receive. Its regular
            // 11-point font lets the bold run holding the subcategory id in column C stand out,
            // because boldness there is set per run.
            CellDefaultFormat = new CellFormat();
            CellDefaultFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellDefaultFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = @"Calibri", Bold = false };
            CellDefaultFormat.Border = border;
            CellDefaultFormat.ApplyFill = false;

            // Centred horizontally with wrapping. It is set on the rich-text category cell and
            // then, through SetColFormat, on every cell of the merged column B range.
            CellCategoryFormat = new CellFormat();
            CellCategoryFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            CellCategoryFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.FromArgb(255, 0, 0, 0)), Name = @"Calibri", Bold = false };
            CellCategoryFormat.Border = border;
            CellCategoryFormat.ApplyFill = false;

            // Gives the column F guidance a red font. No fill is applied, and the shared border
            // keeps column F inside the grid.
            IssuesFormat = new CellFormat();
            IssuesFormat.Alignment = new CellAlignment { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top, WrapText = true };
            IssuesFormat.Font = new Font { Size = 11, Color = new DataBarColor(Color.Red), Name = @"Calibri", Bold = false };
            IssuesFormat.Border = border;
            IssuesFormat.ApplyFill = false;
        }

        /// <summary>
        /// Writes the checklist workbook to outStream. Issue building, the header and the rows sit
        /// in an inner try, so a failure there still adds the sheet and saves it with whatever
        /// cells were written before the failure. A failure outside that block, including the save
        /// itself, is caught by the outer try, so outStream may hold nothing or only part of a
        /// workbook. Both catches log only the exception message.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, Stream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            var culture = Thread.CurrentThread.CurrentCulture;

            // Runs before either try block, so a null data throws out of this method instead of
            // being logged.
            _reportStyle = data.reportStyle;

            try
            {
                // Portrait orientation and a header padding of 80 are set on the style taken from
                // data before any cell is built.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Must run before the first cell is created. Cells take the static format objects
                // at construction, and those fields are null until SetStyles has run once; cells
                // built earlier would carry null or previous-run formats.
                SetStyles();

                var otutil = new OfficeWordAPIUtil(theme);
                var charUtil = new ChartsAndGraphs(theme);

                Workbook workBook = new Workbook();

                // Created outside the inner try with its name from key S1. If issue building or
                // row writing throws, the sheet still exists, is added to the workbook and is
                // saved.
                Worksheet checkListWorksheet = new Worksheet { Name = IL8NHelper._getstring(category, "S1", "Checklist") };

                try
                {
                    // Order matters here. The security and network lists are built first because
                    // NistIssueUtil.GetIssueDetails takes both as inputs. All three lists must be
                    // assigned before GenerateChecklistItems, whose AddSubCategory calls search
                    // them.
                    securityIssues = SecurityIssueUtil.GetSecurityIssueDetails(securityData, reportParameterCollection, ovb, internalScans, wifiScans);
                    // Receives the explicit cIssueExceptionWorksheet argument. AddSubCategory does
                    // not use that argument; it looks up its own survey by title in surveys for
                    // the mitigation checks.
                    networkIssues = NetworkIssueUtil.GetIssueDetails(data, wifiScans, null, surveys, cIssueExceptionWorksheet, ovb, savedServices, reportParameterCollection);
                    nistissueList = NistIssueUtil.GetIssueDetails(data, securityData, surveys, cIssueExceptionWorksheet, ovb, networkIssues, securityIssues);

                    // Runs first: it writes the title and run time into A1 and A2, appends the
                    // column header row and sets the six column widths. The checklist body then
                    // starts at the fixed row 5.
                    SetCheckListHeader(checkListWorksheet, data, reportStyle);
                    // The two new lists collect results from every mitigation check across all 108
                    // rows. No reference to them is kept here, so what they gather lasts only for
                    // this call. oldIssueDetail and dontMitigate keep their defaults.
                    GenerateChecklistItems(checkListWorksheet, data, securityData, reportParameterCollection, ovb, internalScans, wifiScans, surveys, new List<string>(), new List<string>());
                }

                catch (Exception ex)
                {
                    // Only the message is logged and execution continues. The sheet below is
                    // therefore still added and saved, carrying whatever header and rows were
                    // written before the exception.
                    ReportLogger.Log(ex.Message);
                }

                workBook.Sheets.Add(checkListWorksheet);

                // Page setup is applied to the finished workbook, using the reportStyle parameter
                // and true as the last argument. workBook is passed by ref, so the helper can
                // replace the instance that is saved next.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workBook, true);

                //REPORT IS GENERATED HERE!

                workBook.Save(outStream);
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner block, including the save. The caller sees no
                // exception, and outStream may be empty or hold a partial write.
                ReportLogger.Log(ex.Message);
            }
        }

        /// <summary>
        /// Writes the sheet heading: a 24-point title in A1 merged across A1:F1, the run time in
        /// A2, then an empty Row and the six-cell column header Row appended to worksheet.Rows. It
        /// finishes by setting one width per column, A to F. The title and the widths both assume
        /// the six data columns that AddSubCategory and the category methods fill.
        /// </summary>
        private void SetCheckListHeader(Worksheet worksheet, AssessmentData data, IReportStyle reportStyle)
        {
            //header start
            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            // This font object is created locally, not taken from the static formats, so its size
            // and weight affect A1 only.
            font.Size = 24;
            font.Name = "Calibri";
            font.Bold = true;

            worksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S2", "NIST CSF Auditor Checklist"));
            worksheet["A1"].Format = new CellFormat();
            worksheet["A1"].Format.Font = font;

            // A1:F1 matches the six columns given widths below, so the title spans exactly the
            // width of the table.
            MergedCell mc = new MergedCell("A1:F1");

            worksheet.MergedCells.Add(mc);

            // The time part is appended to reportStyle.DateFormat using .NET custom specifiers: h
            // for the 12-hour hour without a leading zero, mm minutes, ss seconds and tt the AM/PM
            // designator. It is formatted with the thread's current culture.
            worksheet["A2"] = new Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

            Row r = new Row();
            worksheet.Rows.Add(r);

            Cell cHeader = new Cell(IL8NHelper._getstring(category, "S3", "Function"));
            // All six header cells share ColumnHeaderCenterFormat. Setting WrapText here sets it
            // on that shared alignment, so the five later assignments repeat the same change, and
            // any other cell using this format also wraps.
            cHeader.Format = ColumnHeaderCenterFormat;
            cHeader.Format.Alignment.WrapText = true;

            Cell cHeader2 = new Cell(IL8NHelper._getstring(category, "S4", "Category"));
            cHeader2.Format = ColumnHeaderCenterFormat;
            cHeader2.Format.Alignment.WrapText = true;

            Cell cHeader3 = new Cell(IL8NHelper._getstring(category, "S5", "Subcategory"));
            cHeader3.Format = ColumnHeaderCenterFormat;
            cHeader3.Format.Alignment.WrapText = true;

            Cell cHeader4 = new Cell(IL8NHelper._getstring(category, "S6", "In Compliance"));
            cHeader4.Format = ColumnHeaderCenterFormat;
            cHeader4.Format.Alignment.WrapText = true;

            Cell cHeader5 = new Cell(IL8NHelper._getstring(category, "S7", "References"));
            cHeader5.Format = ColumnHeaderCenterFormat;
            cHeader5.Format.Alignment.WrapText = true;

            Cell cHeader6 = new Cell(IL8NHelper._getstring(category, "S8", "Issues"));
            cHeader6.Format = ColumnHeaderCenterFormat;
            cHeader6.Format.Alignment.WrapText = true;

            // Cells are added in the order of the data columns the row methods write: Function
            // (A), Category (B), Subcategory (C), In Compliance (D), References (E) and Issues
            // (F).
            Row rHeader = new Row();
            rHeader.Cells.Add(cHeader);
            rHeader.Cells.Add(cHeader2);
            rHeader.Cells.Add(cHeader3);
            rHeader.Cells.Add(cHeader4);
            rHeader.Cells.Add(cHeader5);
            rHeader.Cells.Add(cHeader6);

            worksheet.Rows.Add(rHeader);
            // Column indexes run from 1 for A to 6 for F, one Column per letter. D holds only
            // short answers and is the narrowest at 15.14. E holds the reference titles and is the
            // widest at 44.57.
            worksheet.Columns.Add(new Column { FirstColumn = 1, LastColumn = 1, Width = 24.43 });
            worksheet.Columns.Add(new Column { FirstColumn = 2, LastColumn = 2, Width = 33.71 });
            worksheet.Columns.Add(new Column { FirstColumn = 3, LastColumn = 3, Width = 38 });
            worksheet.Columns.Add(new Column { FirstColumn = 4, LastColumn = 4, Width = 15.14 });
            worksheet.Columns.Add(new Column { FirstColumn = 5, LastColumn = 5, Width = 44.57 });
            worksheet.Columns.Add(new Column { FirstColumn = 6, LastColumn = 6, Width = 42.71 });
        }

        /// <summary>
        /// Starts the body at row 5 and runs the five functions in a fixed order. Each advances row
        /// by ref, so each function begins on the row after the last one ended. Traced through the
        /// subcategory counts: IDENTIFY fills rows 5-33, PROTECT 34-72, DETECT 73-90, RESPOND
        /// 91-106 and RECOVER 107-112, 108 rows in all.
        /// </summary>
        private void GenerateChecklistItems(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int row = 5;
            GenerateID(worksheet, ref row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
            GeneratePR(worksheet, ref row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
            GenerateDE(worksheet, ref row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
            GenerateRS(worksheet, ref row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
            GenerateRC(worksheet, ref row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
        }

        /// <summary>
        /// Sets one format on every cell of a single column from startrow to endrow inclusive,
        /// creating empty cells where none exist. A merged range then shows its fill and border
        /// over its full height, not only on the top cell that holds the text. If startrow is
        /// greater than endrow the loop does nothing.
        /// </summary>
        private void SetColFormat(Worksheet ws, string colRef, int startrow, int endrow, CellFormat format)
        {
            for (int i = startrow; i <= endrow; i++)
            {
                // The null check keeps existing cells, and their text, in place and only replaces
                // their format. This is how the function label in A and the category text in B
                // survive the pass.
                if (ws[colRef + i.ToString()] == null)
                    ws[colRef + i.ToString()] = new Cell("") { Format = format };
                else
                    ws[colRef + i.ToString()].Format = format;
            }
        }

        /// <summary>
        /// Writes the IDENTIFY label on the block's first row, lets six category methods fill rows
        /// and advance row, then formats and merges column A over the rows they used. Starting at
        /// row 5, the categories leave row at 34, so the merge is A5:A33.
        /// </summary>
        private void GenerateID(Worksheet worksheet, ref int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            // Captured before any category advances row, because it marks the top of both the
            // column A formatting and the merge.
            int startid = row;

            worksheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "IDENTIFY (ID)")) { Format = ColumnIdentifyFormat };

            GenerateIDAM(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateIDBE(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateIDGV(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateIDRA(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateIDRM(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateIDSC(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            // row - 1 is the last row written, because every category method leaves row one past
            // its final subcategory. With row at 34 this formats A5 to A33.
            SetColFormat(worksheet, "A", startid, row - 1, ColumnIdentifyFormat);

            MergedCell mc = new MergedCell("A" + startid.ToString() + ":A" + (row - 1).ToString());

            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Writes the category title and description as one rich-text cell in column B on the first
        /// row, then one subcategory per row. row is incremented after each call, including the
        /// last, so the method exits one past its block. From row 5 the six subcategories use rows
        /// 5-10, row ends at 11, and column B merges B5:B10.
        /// </summary>
        private void GenerateIDAM(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S10", "Asset Management (ID.AM):"), IL8NHelper._getstring(category, "S11", "The data, personnel, devices, systems, and facilities that enable the organization to achieve business purposes are identified and managed consistent with their relative importance to organizational objectives and the organization's risk strategy."), CellCategoryFormat);
            // A null array of issue types means no lookup is made, compliant stays true, and the
            // row always reads Yes with an empty column F. ID.AM-1, -2, -4 and -5 are all built
            // this way.
            AddSubCategory(worksheet, "ID.AM-1:", IL8NHelper._getstring(category, "S12", "Physical devices and systems within the organization are inventoried"), IL8NHelper._getstring(category, "S13", "Evidence of Compliance, Asset Inventory Worksheet"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.AM-2:", IL8NHelper._getstring(category, "S14", "Software platforms and applications within the organization are inventoried"), IL8NHelper._getstring(category, "S15", "Evidence of Compliance, Application Inventory Worksheet"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // Two NIST types are checked. A match on either makes the row non-compliant, and
            // whether any match passes its mitigation check decides between No and Yes w/CC.
            AddSubCategory(worksheet, "ID.AM-3:", IL8NHelper._getstring(category, "S16", "Organizational communication and data flows are mapped"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotMapped_ID_AM_3, Issue.NistIssueType.MissingEvidence_ID_AM_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.AM-4:", IL8NHelper._getstring(category, "S18", "External information systems are catalogued"), IL8NHelper._getstring(category, "S19", "Evidence of Compliance, External Information System Worksheet"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.AM-5:", IL8NHelper._getstring(category, "S20", "Resources (e.g., hardware, devices, data, time, personnel, and software) are prioritized based on their classification, criticality, and business value"), IL8NHelper._getstring(category, "S21", "Evidence of Compliance"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.AM-6:", IL8NHelper._getstring(category, "S22", "Cybersecurity roles and responsibilities for the entire workforce and third-party stakeholders (e.g., suppliers, customers, partners) are established"), IL8NHelper._getstring(category, "S23", "Evidence of Compliance"), new[] { Issue.NistIssueType.NotEstablished_ID_AM_6 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            // The final increment leaves row on the first free line. The merge below therefore
            // uses row - 1, and the next category starts without an extra increment.
            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Same pattern as the other category writers: a title cell, five subcategories and a
        /// column B merge. Each of the five checks its own pair of NIST issue types. After ID.AM it
        /// starts at row 11, merges B11:B15 and leaves row at 16.
        /// </summary>
        private void GenerateIDBE(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S24", "Business Environment (ID.BE):"), IL8NHelper._getstring(category, "S25", "The organization's mission, objectives, stakeholders, and activities are understood and prioritized; this information is used to inform cybersecurity roles, responsibilities, and risk management decisions."), CellCategoryFormat);
            // Every ID.BE row takes its reference text from key S17, so changing that one entry
            // changes all five column E cells.
            AddSubCategory(worksheet, "ID.BE-1:", IL8NHelper._getstring(category, "S26", "The organization's role in the supply chain is identified and communicated"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotCommunicated_ID_BE_1, Issue.NistIssueType.MissingEvidence_ID_BE_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.BE-2:", IL8NHelper._getstring(category, "S27", "The organization's place in critical infrastructure and its industry sector is identified and communicated"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotCommunicated_ID_BE_2, Issue.NistIssueType.MissingEvidence_ID_BE_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.BE-3:", IL8NHelper._getstring(category, "S28", "Priorities for organizational mission, objectives, and activities are established and communicated"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotEstablished_ID_BE_3, Issue.NistIssueType.MissingEvidence_ID_BE_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.BE-4:", IL8NHelper._getstring(category, "S29", "Dependencies and critical functions for delivery of critical services are established"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotEstablished_ID_BE_4, Issue.NistIssueType.MissingEvidence_ID_BE_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.BE-5:", IL8NHelper._getstring(category, "S30", "Resilience requirements to support delivery of critical services are established for all operating states (e.g. under duress/attack, during recovery, normal operations)"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotEstablished_ID_BE_5, Issue.NistIssueType.MissingEvidence_ID_BE_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Starts at row 16 with four subcategories, merges B16:B19 and leaves row at 20.
        /// </summary>
        private void GenerateIDGV(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S31", "Governance (ID.GV):"), IL8NHelper._getstring(category, "S32", "The policies, procedures, and processes to manage and monitor the organization's regulatory, legal, risk, environmental, and operational requirements are understood and inform the management of cybersecurity risk."), CellCategoryFormat);
            AddSubCategory(worksheet, "ID.GV-1:", IL8NHelper._getstring(category, "S33", "Organizational cybersecurity policy is established and communicated"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotEstablished_ID_GV_1, Issue.NistIssueType.MissingEvidence_ID_GV_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.GV-2:", IL8NHelper._getstring(category, "S34", "Cybersecurity roles and responsibilities are coordinated and aligned with internal roles and external partners"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotCoordinated_ID_GV_2, Issue.NistIssueType.MissingEvidence_ID_GV_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // Only one NIST type is checked, so a single matching issue of that type decides
            // between No and Yes w/CC.
            AddSubCategory(worksheet, "ID.GV-3:", IL8NHelper._getstring(category, "S35", "Legal and regulatory requirements regarding cybersecurity, including privacy and civil liberties obligations, are understood and managed"), IL8NHelper._getstring(category, "S17", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotUnderstood_ID_GV_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // An empty references title and a null type array give a row that always reads Yes,
            // with a blank column E.
            AddSubCategory(worksheet, "ID.GV-4:", IL8NHelper._getstring(category, "S36", "Governance and risk management processes address cybersecurity risks"), "", null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Starts at row 20 with six subcategories in rows 20-25, merges B20:B25 and leaves row at
        /// 26.
        /// </summary>
        private void GenerateIDRA(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S37", "Risk Assessment (ID.RA):"), IL8NHelper._getstring(category, "S38", "The organization understands the cybersecurity risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals."), CellCategoryFormat);
            // This is the sheet's only row that checks every SecurityIssueType and every
            // NetworkIssueType value, built with Enum.GetValues, in addition to its NIST type. Any
            // security or network issue in the run's lists therefore makes ID.RA-1 non-compliant.
            // Each type still takes only its first matching detail, so ten issues of one type
            // count once. A single mitigated match among all the types is enough for Yes w/CC.
            AddSubCategory(worksheet, "ID.RA-1:", IL8NHelper._getstring(category, "S39", "Asset vulnerabilities are identified and documented"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.AdditionalVulnerabilities_ID_RA_1 }, Enum.GetValues(typeof(Issue.SecurityIssueType)).Cast<Issue.SecurityIssueType>().ToArray(), Enum.GetValues(typeof(Issue.NetworkIssueType)).Cast<Issue.NetworkIssueType>().ToArray(), row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RA-2:", IL8NHelper._getstring(category, "S41", "Cyber threat intelligence is received from information sharing forums and sources"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotReceived_ID_RA_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // ID.RA-3 to ID.RA-6 pass null issue types and so always read Yes. Their reference
            // cells name other reports instead of a worksheet.
            AddSubCategory(worksheet, "ID.RA-3:", IL8NHelper._getstring(category, "S42", "Threats, both internal and external, are identified and documented"), IL8NHelper._getstring(category, "S43", "Risk Analysis, Risk Treatment Plan, External Vulnerability Scan Detail by Issue Report, Windows Patch Summary, Full Detail Excel Export"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RA-4:", IL8NHelper._getstring(category, "S44", "Potential business impacts and likelihoods are identified"), IL8NHelper._getstring(category, "S45", "Risk Analysis, Risk Treatment Plan"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RA-5:", IL8NHelper._getstring(category, "S46", "Threats, vulnerabilities, likelihoods, and impacts are used to determine risk"), IL8NHelper._getstring(category, "S45", "Risk Analysis, Risk Treatment Plan"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RA-6:", IL8NHelper._getstring(category, "S47", "Risk responses are identified and prioritized"), IL8NHelper._getstring(category, "S45", "Risk Analysis, Risk Treatment Plan"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 26-28, merged B26:B28, row left at 29. All three subcategories check the same two
        /// NIST types, so one matching issue makes all three rows non-compliant. The mitigation
        /// check runs again for each of the three rows.
        /// </summary>
        private void GenerateIDRM(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S48", "Risk Management Strategy (ID.RM):"), IL8NHelper._getstring(category, "S49", "The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support operational risk decisions."), CellCategoryFormat);
            AddSubCategory(worksheet, "ID.RM-1:", IL8NHelper._getstring(category, "S50", "Risk management processes are established, managed, and agreed to by organizational stakeholders"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotDefined_ID_RM, Issue.NistIssueType.MissingEvidence_ID_RM }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RM-2:", IL8NHelper._getstring(category, "S51", "Organizational risk tolerance is determined and clearly expressed"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotDefined_ID_RM, Issue.NistIssueType.MissingEvidence_ID_RM }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.RM-3:", IL8NHelper._getstring(category, "S52", "The organization's determination of risk tolerance is informed by its role in critical infrastructure and sector specific risk analysis"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotDefined_ID_RM, Issue.NistIssueType.MissingEvidence_ID_RM }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 29-33, merged B29:B33, row left at 34, which is where GeneratePR starts.
        /// </summary>
        private void GenerateIDSC(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;
            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S53", "Supply Chain Risk Management(ID.SC):"), IL8NHelper._getstring(category, "S54", "The organization's priorities, constraints, risk tolerances, and assumptions are established and used to support risk decisions associated with managing supply chain risk.The organization has established and implemented the processes to identify, assess and manage supply chain risks."), CellCategoryFormat);
            AddSubCategory(worksheet, "ID.SC-1:", IL8NHelper._getstring(category, "S55", "Cyber supply chain risk management processes are identified, established, assessed, managed, and agreed to by organizational stakeholders"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotIdentified_ID_SC_1, Issue.NistIssueType.MissingEvidence_ID_SC_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.SC-2:", IL8NHelper._getstring(category, "S56", "Suppliers and third party partners of information systems, components, and services are identified, prioritized, and assessed using a cyber supply chain risk assessment process"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.MissingEvidence_ID_SC_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.SC-3:", IL8NHelper._getstring(category, "S57", "Contracts with suppliers and third-party partners are used to implement appropriate measures designed to meet the objectives of an organization's cybersecurity program and Cyber Supply Chain Risk Management Plan."), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotImplemented_ID_SC_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "ID.SC-4:", IL8NHelper._getstring(category, "S58", "Suppliers and third-party partners are routinely assessed using audits, test results, or other forms of evaluations to confirm they are meeting their contractual obligations."), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new[] { Issue.NistIssueType.NotAssessed_ID_SC_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // The array is typed explicitly as Issue.NistIssueType[]; it behaves the same as the
            // implicitly typed arrays in the other calls.
            AddSubCategory(worksheet, "ID.SC-5:", IL8NHelper._getstring(category, "S59", "Response and recovery planning and testing are conducted with suppliers and third-party providers"), IL8NHelper._getstring(category, "S40", "Evidence of Compliance, NIST CSF - Identify Worksheet"), new Issue.NistIssueType[] { Issue.NistIssueType.NotConducted_ID_SC_5, Issue.NistIssueType.MissingEvidencE_ID_SC_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Same shape as GenerateID, with six Protect categories. From row 34 they leave row at 73,
        /// so column A is formatted and merged as A34:A72 under the PROTECT label.
        /// </summary>
        private void GeneratePR(Worksheet worksheet, ref int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S60", "PROTECT (PR)")) { Format = ColumnProtectFormat };

            GeneratePRAC(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GeneratePRAT(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GeneratePRDS(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GeneratePRIP(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GeneratePRMA(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GeneratePRPT(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            SetColFormat(worksheet, "A", startid, row - 1, ColumnProtectFormat);

            MergedCell mc = new MergedCell("A" + startid.ToString() + ":A" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Seven subcategories in rows 34-40, merged B34:B40, row left at 41.
        /// </summary>
        private void GeneratePRAC(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S61", "Identity Management, Authentication and Access Control (PR.AC):"), IL8NHelper._getstring(category, "S62", "Access to physical and logical assets and associated facilities is limited to authorized users, processes, and devices, and is managed consistent with the assessed risk of unauthorized access to authorized activities and transactions."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.AC-1:", IL8NHelper._getstring(category, "S63", "Identities and credentials are issued, managed, verified, revoked, and audited for authorized devices, users and processes"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotDocumented_PR_AC_1, Issue.NistIssueType.MissingEvidence_PR_AC_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AC-2:", IL8NHelper._getstring(category, "S65", "Physical access to assets is managed and protected"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotManaged_PR_AC_2, Issue.NistIssueType.MissingEvidence_PR_AC_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AC-3:", IL8NHelper._getstring(category, "S66", "Remote access is managed"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotManaged_PR_AC_3, Issue.NistIssueType.MissingEvidence_PR_AC_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // PR.AC-4 checks no types and always reads Yes, although its reference names the
            // Protect worksheet.
            AddSubCategory(worksheet, "PR.AC-4:", IL8NHelper._getstring(category, "S67", "Access permissions and authorizations are managed, incorporating the principles of least privilege and separation of duties"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AC-5:", IL8NHelper._getstring(category, "S68", "Network integrity is protected (e.g., network segregation, network segmentation)"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotProtected_PR_AC_5, Issue.NistIssueType.MissingEvidence_PR_AC_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // A single-type check: one matching NIST issue of this type makes the row No, or Yes
            // w/CC if it passes its mitigation check.
            AddSubCategory(worksheet, "PR.AC-6:", IL8NHelper._getstring(category, "S69", "Identities are proofed and bound to credentials and asserted in interactions"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.ApplicationAuthenticationNotRequired_PR_AC_6 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AC-7:", IL8NHelper._getstring(category, "S70", "Users, devices, and other assets are authenticated (e.g., single-factor, multi-factor) commensurate with the risk of the transaction (e.g., individuals' security and privacy risks and other organizational risks)"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotCommensurate_PR_AC_7 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 41-45, merged B41:B45, row left at 46. Each of the five subcategories checks its
        /// own pair of NIST types.
        /// </summary>
        private void GeneratePRAT(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S181", "Awareness and Training (PR.AT):"), IL8NHelper._getstring(category, "S182", "The organization's personnel and partners are provided cybersecurity awareness education and are trained to perform their cybersecurity-related duties and responsibilities consistent with related policies, procedures, and agreements."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.AT-1:", IL8NHelper._getstring(category, "S71", "All users are informed and trained"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotAware_PR_AT_1, Issue.NistIssueType.MissingEvidence_PR_AT_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AT-2:", IL8NHelper._getstring(category, "S72", "Privileged users understand their roles and responsibilities"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotAware_PR_AT_2, Issue.NistIssueType.MissingEvidence_PR_AT_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AT-3:", IL8NHelper._getstring(category, "S73", "Third-party stakeholders (e.g., suppliers, customers, partners) understand their roles and responsibilities"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotAware_PR_AT_3, Issue.NistIssueType.MissingEvidence_PR_AT_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AT-4:", IL8NHelper._getstring(category, "S74", "Senior executives understand their roles and responsibilities"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotAware_PR_AT_4, Issue.NistIssueType.MissingEvidence_PR_AT_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.AT-5:", IL8NHelper._getstring(category, "S75", "Physical and cybersecurity personnel understand their roles and responsibilities"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotAware_PR_AT_5, Issue.NistIssueType.MissingEvidence_PR_AT_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Eight subcategories in rows 46-53, merged B46:B53, row left at 54.
        /// </summary>
        private void GeneratePRDS(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S76", "Data Security (PR.DS):"), IL8NHelper._getstring(category, "S77", "Information and records (data) are managed consistent with the organization's risk strategy to protect the confidentiality, integrity, and availability of information."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.DS-1:", IL8NHelper._getstring(category, "S78", "Data-at-rest is protected"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotProtected_PR_DS_1, Issue.NistIssueType.MissingEvidence_PR_DS_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-2:", IL8NHelper._getstring(category, "S79", "Data-in-transit is protected"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotProtected_PR_DS_2, Issue.NistIssueType.MissingEvidence_PR_DS_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-3:", IL8NHelper._getstring(category, "S80", "Assets are formally managed throughout removal, transfers, and disposition"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotManaged_PR_DS_3, Issue.NistIssueType.MissingEvidence_PR_DS_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // Uses the overload that takes security and network arrays, with null for security and
            // one network type. Besides its NIST type, a DiskSpace entry in networkIssues also
            // makes PR.DS-4 non-compliant, and that entry's mitigation goes through
            // isNetworkIssueMitigated.
            AddSubCategory(worksheet, "PR.DS-4:", IL8NHelper._getstring(category, "S81", "Adequate capacity to ensure availability is maintained"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotMonitored_PR_DS_4 }, null, new[] { Issue.NetworkIssueType.DiskSpace }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-5:", IL8NHelper._getstring(category, "S82", "Protections against data leaks are implemented"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotFirewalled_PR_DS_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-6:", IL8NHelper._getstring(category, "S83", "Integrity checking mechanisms are used to verify software, firmware, and information integrity"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotChecked_PR_DS_6, Issue.NistIssueType.MissingEvidence_PR_DS_6 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-7:", IL8NHelper._getstring(category, "S84", "The development and testing environment(s) are separate from the production environment"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotSeparated_PR_DS_7, Issue.NistIssueType.MissingEvidence_PR_DS_7 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.DS-8:", IL8NHelper._getstring(category, "S85", "Integrity checking mechanisms are used to verify hardware integrity"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotChecked_PR_DS_8, Issue.NistIssueType.MissingEvidence_PR_DS_8 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// The largest category: twelve subcategories in rows 54-65, merged B54:B65, row left at
        /// 66. Every row checks its own pair of NIST types.
        /// </summary>
        private void GeneratePRIP(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S86", "Information Protection Processes and Procedures (PR.IP):"), IL8NHelper._getstring(category, "S87", "Security policies (that address purpose, scope, roles, responsibilities, management commitment, and coordination among organizational entities), processes, and procedures are maintained and used to manage protection of information systems and assets."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.IP-1:", IL8NHelper._getstring(category, "S88", "A baseline configuration of information technology/industrial control systems is created and maintained incorporating security principles (e.g. concept of least functionality)"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotCreated_PR_IP_1, Issue.NistIssueType.MissingEvidence_PR_IP_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-2:", IL8NHelper._getstring(category, "S89", "A System Development Life Cycle to manage systems is implemented"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotImplemented_PR_IP_2, Issue.NistIssueType.MissingEvidence_PR_IP_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-3:", IL8NHelper._getstring(category, "S90", "Configuration change control processes are in place"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotControlled_PR_IP_3, Issue.NistIssueType.MissingEvidence_PR_IP_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-4:", IL8NHelper._getstring(category, "S91", "Backups of information are conducted, maintained, and tested"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotBackedup_PR_IP_4, Issue.NistIssueType.MissingEvidence_PR_IP_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-5:", IL8NHelper._getstring(category, "S92", "Policy and regulations regarding the physical operating environment for organizational assets are met"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoPolicy_PR_IP_5, Issue.NistIssueType.MissingEvidence_PR_IP_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-6:", IL8NHelper._getstring(category, "S93", "Data is destroyed according to policy"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotDestoryed_PR_IP_6, Issue.NistIssueType.MissingEvidence_PR_IP_6 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-7:", IL8NHelper._getstring(category, "S94", "Protection processes are improved"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotImproved_PR_IP_7, Issue.NistIssueType.MissingEvidence_PR_IP_7 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-8:", IL8NHelper._getstring(category, "S95", "Effectiveness of protection technologies is shared"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotShared_PR_IP_8, Issue.NistIssueType.MissingEvidence_PR_IP_8 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-9:", IL8NHelper._getstring(category, "S96", "Response plans (Incident Response and Business Continuity) and recovery plans (Incident Recovery and Disaster Recovery) are in place and managed"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoPlans_PR_IP_9, Issue.NistIssueType.MissingEvidence_PR_IP_9 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-10:", IL8NHelper._getstring(category, "S97", "Response and recovery plans are tested"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoTesting_PR_IP_10, Issue.NistIssueType.MissingEvidence_PR_IP_10 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-11:", IL8NHelper._getstring(category, "S98", "Cybersecurity is included in human resources practices (e.g., deprovisioning, personnel screening)"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoPractices_PR_IP_11, Issue.NistIssueType.MissingEvidence_PR_IP_11 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.IP-12:", IL8NHelper._getstring(category, "S99", "A vulnerability management plan is developed and implemented"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoPlan_PR_IP_12, Issue.NistIssueType.MissingEvidence_PR_IP_12 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Two subcategories in rows 66-67, merged B66:B67, row left at 68.
        /// </summary>
        private void GeneratePRMA(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S183", "Maintenance (PR.MA):"), IL8NHelper._getstring(category, "S184", "Maintenance and repairs of industrial control and information system components are performed consistent with policies and procedures."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.MA-1:", IL8NHelper._getstring(category, "S100", "Maintenance and repair of organizational assets are performed and logged, with approved and controlled tools"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoMaintenance_PR_MA_1, Issue.NistIssueType.MissingEvidence_PR_MA_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.MA-2:", IL8NHelper._getstring(category, "S101", "Remote maintenance of organizational assets is approved, logged, and performed in a manner that prevents unauthorized access"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoMaintenance_PR_MA_2, Issue.NistIssueType.MissingEvidence_PR_MA_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 68-72, merged B68:B72, row left at 73, where GenerateDE starts.
        /// </summary>
        private void GeneratePRPT(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S102", "Protective Technology (PR.PT):"), IL8NHelper._getstring(category, "S103", "Technical security solutions are managed to ensure the security and resilience of systems and assets, consistent with related policies, procedures, and agreements."), CellCategoryFormat);
            AddSubCategory(worksheet, "PR.PT-1:", IL8NHelper._getstring(category, "S104", "Audit/log records are determined, documented, implemented, and reviewed in accordance with policy"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NoLogs_PR_PT_1, Issue.NistIssueType.MissingEvidence_PR_PT_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.PT-2:", IL8NHelper._getstring(category, "S105", "Removable media is protected and its use restricted according to policy"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotProtected_PR_PT_2, Issue.NistIssueType.MissingEvidence_PR_PT_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.PT-3:", IL8NHelper._getstring(category, "S106", "The principle of least functionality is incorporated by configuring systems to provide only essential capabilities"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotIncorporated_PR_PT_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.PT-4:", IL8NHelper._getstring(category, "S107", "Communications and control networks are protected"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotProtected_PR_PT_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "PR.PT-5:", IL8NHelper._getstring(category, "S108", "Mechanisms (e.g., failsafe, load balancing, hot swap) are implemented to achieve resilience requirements in normal and adverse situations"), IL8NHelper._getstring(category, "S64", "Evidence of Compliance, NIST CSF - Protect Worksheet"), new[] { Issue.NistIssueType.NotImplemented_PR_PT_5, Issue.NistIssueType.MissingEvidence_PR_PT_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Three Detect categories starting at row 73. They leave row at 91, so column A is
        /// formatted and merged as A73:A90 under the DETECT label.
        /// </summary>
        private void GenerateDE(Worksheet worksheet, ref int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S109", "DETECT (DE)")) { Format = ColumnDetectFormat };

            GenerateDEAE(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateDECM(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateDEDP(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);

            SetColFormat(worksheet, "A", startid, row - 1, ColumnDetectFormat);

            MergedCell mc = new MergedCell("A" + startid.ToString() + ":A" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 73-77, merged B73:B77, row left at 78.
        /// </summary>
        private void GenerateDEAE(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S110", "Anomalies and Events (DE.AE):"), IL8NHelper._getstring(category, "S111", "Anomalous activity is detected and the potential impact of events is understood."), CellCategoryFormat);
            // new Issue.NistIssueType[1] is a one-element array holding the enum's default value.
            // DE.AE-1 therefore searches nistissueList for NIST details whose IssueType equals
            // that default, whereas a null array would search nothing.
            AddSubCategory(worksheet, "DE.AE-1:", IL8NHelper._getstring(category, "S112", "A baseline of network operations and expected data flows for users and systems is established and managed"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new Issue.NistIssueType[1], row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.AE-2:", IL8NHelper._getstring(category, "S114", "Detected events are analyzed to understand attack targets and methods"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotAnalyzed_DE_AE_2, Issue.NistIssueType.MissingEvidence_DE_AE_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.AE-3:", IL8NHelper._getstring(category, "S115", "Event data are collected and correlated from multiple sources and sensors"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotCollected_DE_AE_3, Issue.NistIssueType.MissingEvidence_DE_AE_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.AE-4:", IL8NHelper._getstring(category, "S116", "Impact of events is determined"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotDetermined_DE_AE_4, Issue.NistIssueType.MissingEvidence_DE_AE_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.AE-5:", IL8NHelper._getstring(category, "S117", "Incident alert thresholds are established"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotEstablished_DE_AE_5, Issue.NistIssueType.MissingEvidence_DE_AE_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Eight subcategories in rows 78-85, merged B78:B85, row left at 86.
        /// </summary>
        private void GenerateDECM(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S118", "Security Continuous Monitoring (DE.CM):"), IL8NHelper._getstring(category, "S119", "The information system and assets are monitored to identify cybersecurity events and verify the effectiveness of protective measures."), CellCategoryFormat);
            AddSubCategory(worksheet, "DE.CM-1:", IL8NHelper._getstring(category, "S120", "The network is monitored to detect potential cybersecurity events"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NoTools_DE_CM_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.CM-2:", IL8NHelper._getstring(category, "S121", "The physical environment is monitored to detect potential cybersecurity events"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotMonitored_DE_CM_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.CM-3:", IL8NHelper._getstring(category, "S122", "Personnel activity is monitored to detect potential cybersecurity events"), IL8NHelper._getstring(category, "S113", "Evidence of Compliance, NIST CSF - Detect Worksheet"), new[] { Issue.NistIssueType.NotMonitored_DE_CM_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // DE.CM-4 checks no NIST or security types, only six network types. The first match
            // for each type in networkIssues decides the row; for example, two matched types with
            // one of them mitigated give Yes w/CC.
            AddSubCategory(worksheet, "DE.CM-4:", IL8NHelper._getstring(category, "S123", "Malicious code is detected"), IL8NHelper._getstring(category, "S13100", "Evidence of Compliance, Antivirus Verification Worksheet"), null, null, new[] { Issue.NetworkIssueType.AntiVirusNotInstalled, Issue.NetworkIssueType.AntiVirusNotEnabled, Issue.NetworkIssueType.AntiVirusNotUpToDate, Issue.NetworkIssueType.AntiSpywareNotInstalled, Issue.NetworkIssueType.AntiSpywareNotEnabled, Issue.NetworkIssueType.AntiSpywareNotUpToDate }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.CM-5:", IL8NHelper._getstring(category, "S124", "Unauthorized mobile code is detected"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NoMechanism_DE_CM_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.CM-6:", IL8NHelper._getstring(category, "S125", "External service provider activity is monitored to detect potential cybersecurity events"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NotMonitored_DE_CM_6 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.CM-7:", IL8NHelper._getstring(category, "S126", "Monitoring for unauthorized personnel, connections, devices, and software is performed"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NotMonitored_DE_CM_7 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            // DE.CM-8 passes null types and always reads Yes. Its reference text comes from key
            // S11300.
            AddSubCategory(worksheet, "DE.CM-8:", IL8NHelper._getstring(category, "S127", "Vulnerability scans are performed"), IL8NHelper._getstring(category, "S11300", "Evidence of Compliance, External Vulnerability Scan Detail by Issue Report"), null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 86-90, merged B86:B90, row left at 91, where GenerateRS starts.
        /// </summary>
        private void GenerateDEDP(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S128", "Detection Processes (DE.DP):"), IL8NHelper._getstring(category, "S129", "Detection processes and procedures are maintained and tested to ensure awareness of anomalous events."), CellCategoryFormat);
            AddSubCategory(worksheet, "DE.DP-1:", IL8NHelper._getstring(category, "S130", "Roles and responsibilities for detection are well defined to ensure accountability"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NotDefined_DE_DP_1, Issue.NistIssueType.MissingEvidence_DE_DP_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.DP-2:", IL8NHelper._getstring(category, "S132", "Detection activities comply with all applicable requirements"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NoDetection_DE_DP_2, Issue.NistIssueType.MissingEvidence_DE_DP_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.DP-3:", IL8NHelper._getstring(category, "S133", "Detection processes are tested"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NotTested_DE_DP_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.DP-4:", IL8NHelper._getstring(category, "S134", "Event detection information is communicated"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NotCommunicated_DE_DP_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "DE.DP-5:", IL8NHelper._getstring(category, "S135", "Detection processes are continuously improved"), IL8NHelper._getstring(category, "S131", "Evidence of Compliance, NIST CSF - Detect Worksheet, Antivirus Verification Worksheet"), new[] { Issue.NistIssueType.NoImprovement_DE_DP_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Five Respond categories starting at row 91. They leave row at 107, so column A is
        /// formatted and merged as A91:A106 under the RESPOND label.
        /// </summary>
        private void GenerateRS(Worksheet worksheet, ref int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S136", "RESPOND (RS)")) { Format = ColumnRespondFormat };

            GenerateRSRP(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRSCO(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRSAN(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRSMI(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRSIM(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);

            SetColFormat(worksheet, "A", startid, row - 1, ColumnRespondFormat);

            MergedCell mc = new MergedCell("A" + startid.ToString() + ":A" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// A single subcategory on row 91. The column B range is therefore B91:B91, one cell, and
        /// row leaves at 92.
        /// </summary>
        private void GenerateRSRP(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S137", "Response Planning (RS.RP):"), IL8NHelper._getstring(category, "S138", "Response processes and procedures are executed and maintained, to ensure response to detected cybersecurity incidents."), CellCategoryFormat);
            // Three NIST types are checked. Column D reads No only if at least one matches and
            // none of the matches passes its mitigation check.
            AddSubCategory(worksheet, "RS.RP-1:", IL8NHelper._getstring(category, "S139", "Response plan is executed during or after an incident"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoPlan_RS_RP_1, Issue.NistIssueType.MissingEvidence_RS_RP_1, Issue.NistIssueType.NotExecuted_RS_RP_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 92-96, merged B92:B96, row left at 97. Each subcategory checks a single NIST type.
        /// </summary>
        private void GenerateRSCO(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S141", "Communications (RS.CO):"), IL8NHelper._getstring(category, "S142", "Response activities are coordinated with internal and external stakeholders (e.g. external support from law enforcement agencies)."), CellCategoryFormat);
            AddSubCategory(worksheet, "RS.CO-1:", IL8NHelper._getstring(category, "S143", "Personnel know their roles and order of operations when a response is needed"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoTraining_RS_CO_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.CO-2:", IL8NHelper._getstring(category, "S144", "Incidents are reported consistent with established criteria"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoReporting_RS_CO_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.CO-3:", IL8NHelper._getstring(category, "S145", "Information is shared consistent with response plans"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoSharing_RS_CO_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.CO-4:", IL8NHelper._getstring(category, "S146", "Coordination with stakeholders occurs consistent with response plans"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoCoordination_RS_CO_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.CO-5:", IL8NHelper._getstring(category, "S147", "Voluntary information sharing occurs with external stakeholders to achieve broader cybersecurity situational awareness"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoExternalStakeholderSharing_RS_CO_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 97-101, merged B97:B101, row left at 102.
        /// </summary>
        private void GenerateRSAN(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S148", "Analysis (RS.AN):"), IL8NHelper._getstring(category, "S149", "Analysis is conducted to ensure effective response and support recovery activities."), CellCategoryFormat);
            AddSubCategory(worksheet, "RS.AN-1:", IL8NHelper._getstring(category, "S150", "Notifications from detection systems are investigated"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotInvestigated_RS_AN_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.AN-2:", IL8NHelper._getstring(category, "S151", "The impact of the incident is understood"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotUnderstood_RS_AN_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.AN-3:", IL8NHelper._getstring(category, "S152", "Forensics are performed"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotPerformed_RS_AN_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.AN-4:", IL8NHelper._getstring(category, "S153", "Incidents are categorized consistent with response plans"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotCategorized_RS_AN_4 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.AN-5:", IL8NHelper._getstring(category, "S154", "Processes are established to receive, analyze and respond to vulnerabilities disclosed to the organization from internal and external sources (e.g. internal testing, security bulletins, or security researchers)"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NoResponse_RS_AN_5 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 102-104, merged B102:B104, row left at 105.
        /// </summary>
        private void GenerateRSMI(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S155", "Mitigation (RS.MI):"), IL8NHelper._getstring(category, "S156", "Activities are performed to prevent expansion of an event, mitigate its effects, and resolve the incident."), CellCategoryFormat);
            AddSubCategory(worksheet, "RS.MI-1:", IL8NHelper._getstring(category, "S157", "Incidents are contained"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotContained_RS_MI_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.MI-2:", IL8NHelper._getstring(category, "S158", "Incidents are mitigated"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotMitigated_RS_MI_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.MI-3:", IL8NHelper._getstring(category, "S159", "Newly identified vulnerabilities are mitigated or documented as accepted risks"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotMitigated_RS_MI_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 105-106, merged B105:B106, row left at 107, where GenerateRC starts.
        /// </summary>
        private void GenerateRSIM(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S160", "Improvements (RS.IM):"), IL8NHelper._getstring(category, "S161", "Organizational response activities are improved by incorporating lessons learned from current and previous detection/response activities."), CellCategoryFormat);
            AddSubCategory(worksheet, "RS.IM-1:", IL8NHelper._getstring(category, "S162", "Response plans incorporate lessons learned"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotLearned_RS_IM_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RS.IM-2:", IL8NHelper._getstring(category, "S163", "Response strategies are updated"), IL8NHelper._getstring(category, "S140", "Evidence of Compliance, NIST CSF - Response Worksheet"), new[] { Issue.NistIssueType.NotUpdated_RS_IM_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// The last function: three categories starting at row 107 leave row at 113. Column A is
        /// formatted and merged as A107:A112, and row 112 is the final data row of the sheet.
        /// </summary>
        private void GenerateRC(Worksheet worksheet, ref int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S164", "RECOVER (RC)")) { Format = ColumnRecoverFormat };

            GenerateRCRP(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRCIM(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);
            GenerateRCCO(worksheet, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, ref row, oldIssueDetail, dontMitigate);

            SetColFormat(worksheet, "A", startid, row - 1, ColumnRecoverFormat);

            MergedCell mc = new MergedCell("A" + startid.ToString() + ":A" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Row 107 only. The column B range is the single cell B107, and row leaves at 108.
        /// </summary>
        private void GenerateRCRP(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S165", "Recovery Planning (RC.RP):"), IL8NHelper._getstring(category, "S166", "Recovery processes and procedures are executed and maintained to ensure restoration of systems or assets affected by cybersecurity incidents."), CellCategoryFormat);
            // As in RS.RP-1, three NIST types are checked, and any one matched and mitigated issue
            // is enough for Yes w/CC.
            AddSubCategory(worksheet, "RC.RP-1:", IL8NHelper._getstring(category, "S167", "Recovery plan is executed during or after a cybersecurity incident"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NotWritten_RC_RP_1, Issue.NistIssueType.MissingEvidence_RC_RP_1, Issue.NistIssueType.NoExecution_RC_RP_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 108-109, merged B108:B109, row left at 110.
        /// </summary>
        private void GenerateRCIM(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S169", "Improvements (RC.IM):"), IL8NHelper._getstring(category, "S170", "Recovery planning and processes are improved by incorporating lessons learned into future activities."), CellCategoryFormat);
            AddSubCategory(worksheet, "RC.IM-1:", IL8NHelper._getstring(category, "S171", "Recovery plans incorporate lessons learned"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NoLessons_RC_IM_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RC.IM-2:", IL8NHelper._getstring(category, "S172", "Recovery strategies are updated"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NoUpdates_RC_IM_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Rows 110-112, merged B110:B112, row left at 113. Nothing is written after this block.
        /// </summary>
        private void GenerateRCCO(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, ref int row, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            int startid = row;

            worksheet["B" + row.ToString()] = GetRichCell(IL8NHelper._getstring(category, "S173", "Communications (RC.CO):"), IL8NHelper._getstring(category, "S174", "Restoration activities are coordinated with internal and external parties (e.g. coordinating centers, Internet Service Providers, owners of attacking systems, victims, other CSIRTs, and vendors)."), CellCategoryFormat);
            AddSubCategory(worksheet, "RC.CO-1:", IL8NHelper._getstring(category, "S175", "Public relations are managed"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NotManaged_RC_CO_1 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RC.CO-2:", IL8NHelper._getstring(category, "S176", "Reputation is repaired after an incident"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NoRepaire_RC_CO_2 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            AddSubCategory(worksheet, "RC.CO-3:", IL8NHelper._getstring(category, "S177", "Recovery activities are communicated to internal and external stakeholders as well as executive and management teams"), IL8NHelper._getstring(category, "S168", "Evidence of Compliance, NIST CSF - Recover Worksheet"), new[] { Issue.NistIssueType.NoCommunication_RC_CO_3 }, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);

            row++;
            SetColFormat(worksheet, "B", startid, row - 1, CellCategoryFormat);

            MergedCell mc = new MergedCell("B" + startid.ToString() + ":B" + (row - 1).ToString());
            worksheet.MergedCells.Add(mc);
        }

        /// <summary>
        /// Overload for rows that check NIST types only. It forwards null security and network
        /// arrays, so securityIssues and networkIssues are never searched for these rows.
        /// </summary>
        private void AddSubCategory(Worksheet worksheet, string subcategoryId, string subcategoryTitle, string referencesTitle, Issue.NistIssueType[] issueTypes, int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            AddSubCategory(worksheet, subcategoryId, subcategoryTitle, referencesTitle, issueTypes, null, null, row, ad, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys, badItemsDetailsWithoutMitigated, mitigatedItemsDetails, oldIssueDetail, dontMitigate);
        }

        /// <summary>
        /// Decides one checklist row and writes columns C to F at the given row; row is read but
        /// not advanced, because the caller moves it. compliant starts true. Every requested type
        /// that finds a detail in its list clears it, and any such detail that passes its
        /// mitigation check sets cyberinsurance. cyberinsurance is set only after a match, so it is
        /// never true while compliant is true, and exactly one of the three column F branches below
        /// writes.
        /// </summary>
        private void AddSubCategory(Worksheet worksheet, string subcategoryId, string subcategoryTitle, string referencesTitle, Issue.NistIssueType[] issueTypes, Issue.SecurityIssueType[] securityIssueTypes, Issue.NetworkIssueType[] networkIssueTypes, int row, AssessmentData ad, SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, List<string> badItemsDetailsWithoutMitigated, List<string> mitigatedItemsDetails, CyberInsuranceIssueDetail oldIssueDetail = null, bool dontMitigate = false)
        {
            bool compliant = true;
            bool cyberinsurance = false;

            StringBuilder issueString = new StringBuilder();

            // Looked up again on every row by this fixed title. FirstOrDefault gives null when no
            // survey carries the title, and the mitigation checks then receive that null.
            Survey.Model.Survey cIssueExceptionSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

            if (issueTypes != null)
            {
                // Only the first detail of each type is taken, so duplicates of one type count
                // once, and the mitigation result of any later duplicate is never checked.
                foreach (Issue.NistIssueType it in issueTypes)
                {
                    //look for each IssueType + ID in nistissueList
                    IssueDetail match = nistissueList.Where(iss => iss is NistIssueDetail && ((NistIssueDetail)iss).IssueType == it).FirstOrDefault();

                    if (match != null)
                    {
                        compliant = false;
                        // Matched issue texts are joined with a comma and a space. For example,
                        // matches A and B build "A, B, ", and the trim below removes the last two
                        // characters to leave "A, B".
                        issueString.Append(match.Issue + ", ");

                        NistIssueDetail issueDetail = (NistIssueDetail)match;

                        // The cast reference is passed by ref, so if the check assigns a new
                        // object, only this local variable changes and the list keeps its entry. A
                        // true result for any one matched type is enough to make the row Yes w/CC.
                        if (EvidenceOfNistComplianceReport.isNistIssueMitigated(match.IssueCodeId, cIssueExceptionSurvey, ref issueDetail, ad, sa, surveys, null, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            cyberinsurance = true;
                    }
                }
            }

            if (securityIssueTypes != null)
            {
                // Security types are searched in securityIssues only, among SecurityIssueDetail
                // entries. The is-test in the filter makes sure the cast succeeds when the list
                // holds other IssueDetail subclasses.
                foreach (Issue.SecurityIssueType it in securityIssueTypes)
                {
                    //look for each IssueType + ID in securityIssues
                    IssueDetail match = securityIssues.Where(iss => iss is SecurityIssueDetail && ((SecurityIssueDetail)iss).IssueType == it).FirstOrDefault();

                    if (match != null)
                    {
                        compliant = false;
                        issueString.Append(match.Issue + ", ");

                        SecurityIssueDetail issueDetail = (SecurityIssueDetail)match;

                        // Unlike the NIST and network checks, the security check also receives the
                        // full network and security issue lists and the OpenVAS builder, internal
                        // scans and wifi scans.
                        if (EvidenceOfNistComplianceReport.isSecurityIssueMitigated(match.IssueCodeId, cIssueExceptionSurvey, ref issueDetail, ad, sa, reportParameterCollection, wifiScans, surveys, ovb, internalScans, networkIssues, securityIssues, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            cyberinsurance = true;
                    }
                }
            }

            if (networkIssueTypes != null)
            {
                // Network types follow the same first-match rule, searched against networkIssues
                // among NetworkIssueDetail entries.
                foreach (Issue.NetworkIssueType it in networkIssueTypes)
                {
                    //look for each IssueType + ID in networkIssues
                    IssueDetail match = networkIssues.Where(iss => iss is NetworkIssueDetail && ((NetworkIssueDetail)iss).IssueType == it).FirstOrDefault();

                    if (match != null)
                    {
                        compliant = false;
                        issueString.Append(match.Issue + ", ");

                        NetworkIssueDetail issueDetail = (NetworkIssueDetail)match;

                        // As in the other two loops, one mitigated match sets cyberinsurance and
                        // no later result clears it.
                        if (EvidenceOfNistComplianceReport.isNetworkIssueMitigated(match.IssueCodeId, cIssueExceptionSurvey, ref issueDetail, ad, reportParameterCollection, sa, surveys, null, null, null, badItemsDetailsWithoutMitigated, mitigatedItemsDetails))
                            cyberinsurance = true;
                    }
                }
            }

            //cleanup last comma;
            if (issueString.Length >= 2)
                issueString.Remove(issueString.Length - 2, 2);

            // Column C is one rich-text cell: a bold run with the subcategory id, such as
            // ID.AM-1:, followed by a regular run holding a space and the title.
            RichTextInline rti = new RichTextInline();
            Run r = new Run();
            r.Text = new Text(subcategoryId);
            r.Bold = true;

            rti.Runs.Add(r);

            r = new Run();
            r.Text = new Text(" " + subcategoryTitle);

            rti.Runs.Add(r);
            // Assigning through the indexer replaces the cell at that address. Writing the same
            // row twice therefore keeps only the second write's text and format.
            worksheet["C" + row.ToString()] = new Cell() { RichTextInline = rti, Format = CellDefaultFormat };

            // Nested conditional: compliant is tested first; otherwise the absence of any
            // mitigated match gives No; only a row with a matched and mitigated issue gets Yes
            // w/CC with CellCCWFormat. Example: two matched types, neither mitigated, give No; the
            // same two with one mitigated give Yes w/CC.
            worksheet["D" + row.ToString()] = compliant ? new Cell(IL8NHelper._getstring(category, "S178", "Yes")) { Format = CellYesFormat } : !cyberinsurance ? new Cell(IL8NHelper._getstring(category, "S180", "No")) { Format = CellNoFormat } : new Cell(IL8NHelper._getstring(category, "S179", "Yes w/CC")) { Format = CellCCWFormat };

            // The references are written as plain text in the default format. The cell is empty
            // when the caller passes an empty string, as ID.GV-4 does.
            worksheet["E" + row.ToString()] = new Cell(referencesTitle) { Format = CellDefaultFormat };

            // Compliant rows get this empty issueText in column F. The two guidance texts come
            // from keys S186 and S187, and which one is written depends only on cyberinsurance.
            string issueText = "";
            string nocc = IL8NHelper._getstring(category, "S186", "See Risk Treatment Plan.");
            string withcc = IL8NHelper._getstring(category, "S187", "See Risk Treatment Plan and Compensating Control Worksheet.");

            // Matched and not mitigated: column F points to the Risk Treatment Plan only.
            if (!cyberinsurance && !compliant)
            {
                worksheet["F" + row.ToString()] = new Cell(nocc) { Format = IssuesFormat };

            }

            // An empty cell is still written, so column F carries IssuesFormat's border on
            // compliant rows too.
            if (compliant)
            {
                worksheet["F" + row.ToString()] = new Cell(issueText) { Format = IssuesFormat };
            }

            // Reached only after a match, so compliant is false here. This branch then writes the
            // one column F text for the row, naming both the Risk Treatment Plan and the
            // Compensating Control Worksheet.
            if (cyberinsurance)
            {
                worksheet["F" + row.ToString()] = new Cell(withcc) { Format = IssuesFormat };
            }


        }

        /// <summary>
        /// Builds the category cell for column B: one inline rich-text value holding a bold run
        /// with the title, then a regular run with a leading space and the description, with the
        /// given format. It uses the same bold-then-regular pattern that AddSubCategory uses for
        /// column C.
        /// </summary>
        private Cell GetRichCell(string title, string desc, CellFormat format)
        {
            RichTextInline rti = new RichTextInline();
            // Boldness is set per run, while wrapping and alignment come from the format. The bold
            // title therefore stays bold even though CellCategoryFormat's font is regular.
            Run r = new Run(); r.Text = new Text(title); r.Bold = true; rti.Runs.Add(r);
            r = new Run(); r.Text = new Text(" " + desc); rti.Runs.Add(r);

            return new Cell { RichTextInline = rti, Format = format };
        }
    }
}
