using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Openvas;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.CMMC
{
    /// <summary>
    /// Report generator for the CUI plan of action sheet. An instance carries two issue lists that
    /// every status check receives. The cell formats and the report style live in static fields,
    /// which GenerateAssessmentDocument sets again on each run. So two instances generating at once
    /// would share and overwrite the same formats and style.
    /// </summary>
    public class CMMCCUIPlanofActionandMilestonesReport
    {
        /// <summary>
        /// Localization category passed to IL8NHelper._getstring for this report's own text keys.
        /// The Yes, No, N/A, Planned and Yes w/CCW status texts come from the
        /// "CMMCAssessorChecklist" category instead. The status text produced by the
        /// Get*InComplianceString methods and the text that AddRow compares against therefore both
        /// come from those same checklist keys.
        /// </summary>
        public  const string category = "CMMCCUIPlanofActionandMilestonesReport";


        /// START Structs, Constants, DLLImports and their accessors
        /// ##########################################
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Shared cell formats that SetStyles builds and assigns. Header cells in
        /// SetCheckListHeader and data cells in AddRow receive these objects directly instead of
        /// building their own. That is why SetStyles has to run before any header or row is
        /// written, and why every sheet generated by this class looks the same.
        /// </summary>
        private static Independentsoft.Office.Spreadsheet.Styles.CellFormat ColumnHeaderFormat,
            ColumnSubHeaderFormat, ColumnHeaderCenterFormat, ColumnSubHeaderBoldFormat,
            ColumnSubFormat, CellYesFormat, CellNoFormat, CellPartialFormat, CellNAFormat, CellCCWFormat,
            CellPlannedFormat, ColumnCMMCCol1Format,
            CellDefaultFormat, CellDefaultFormatCentered, CellLevelFormat, IssuesFormat, IssuesFormatCentered, GreenBoldFormat;

        public void LogCMMCPOAMR(string logtext)
        {
            bool doLogging = CMMCCUIPlanofActionandMilestonesReport.CMMC_POAMR_OUTPUT_LOG;
        }

        /// <summary>
        /// Convenience wrapper that renders the workbook into memory and returns its bytes.
        /// Generation errors are logged, not thrown. If generation fails before the workbook is
        /// saved, nothing reaches the stream and the returned array is empty. If only the checklist
        /// part fails, the array holds a saved workbook whose table stops early.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, 
            SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys,
            Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, string[] savedServices)
        {
            // A MemoryStream grows as the workbook is written, so the size of the output does not
            // have to be known in advance.
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, wifiScans, surveys, cIssueExceptionWorksheet, ovb, outStream, savedServices);
            // MemoryStream.ToArray copies the whole content regardless of the stream's current
            // position, so no rewind is needed after the save has moved the position to the end.
            return outStream.ToArray();
        }

        public const bool CMMC_POAMR_OUTPUT_LOG = false;
        public const string CMMC_POAMR_OUTPUT_LOG_DIRECTORY = @"C:\temp\cmmcpoamrlog.txt";
        public const bool LEVEL_3_FULLY_IMPLEMENTED = true;
        /// <summary>
        /// Sentinel weight meaning the control carries no point value. CreatePlanRow compares the
        /// weight against it and then leaves the result points at 0 instead of negating the weight.
        /// In this report only the 3.12.4 row (CA004) passes this value.
        /// </summary>
        public const int DOD_NA_POINT_VALUE = -9999;

        /// ##########################################
        /// END Structs, Constants, DLLImports and their accessors



        private List<IssueDetail> networkIssues = new List<IssueDetail>();
        /// <summary>
        /// Both issue lists, networkIssues just above and this one, are handed to every
        /// HasIssueLevelN and isLNCmmcIssueMitigated call. Anything those calls add to them is
        /// therefore shared by all rows built by the same instance, in the order the rows are
        /// built.
        /// </summary>
        private List<IssueDetail> securityIssues = new List<IssueDetail>();

        /// ##########################################
        /// Public Static Functions
        /// 
        public static void SetStyles()
        {
            // One thin black border, reused through cellBorder by every format that sets a border.
            // Each styled cell gets the same outline on all four sides, so adjacent cells in the
            // table form a continuous grid.
            var thinBlackBorder = new Independentsoft.Office.Spreadsheet.Styles.Border() { Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black), Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin };
            /*
             * Set border for top, bottom, left and right to thin black
             */
            var cellBorder = new Independentsoft.Office.Spreadsheet.Styles.CellBorder() { Top = thinBlackBorder, Right = thinBlackBorder, Bottom = thinBlackBorder, Left = thinBlackBorder };
           
            /*
             * Set the column header format
             */
            ColumnHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Column header alignment: left and anchored to the bottom of the cell. Multi-line
            // headers of different lengths then end on the same baseline. The header cells
            // themselves use the centered clone made below.
            ColumnHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
            
            // Solid pattern fill with the foreground and background colors set to the same black.
            // For a solid pattern the foreground color is the one that shows, and giving both the
            // same value means the cell looks the same whichever one a reader uses.
            ColumnHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 0, 0, 0) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 0, 0, 0) }
                }
            };

            // White, bold, 11pt Calibri text, so the header text stands out on the black fill.
            ColumnHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)),
                Name = "Calibri",
                Bold = true
            };

            // ApplyFill tells the spreadsheet to use this format's fill. The plain text formats
            // further down set it to false because they define no fill of their own.
            ColumnHeaderFormat.ApplyFill = true;
            ColumnHeaderFormat.Border = cellBorder;

        

            // Centered header variant. Cloning carries over the fill, font and border so that only
            // the alignment differs. This is the format given to all eleven header cells in
            // SetCheckListHeader.
            ColumnHeaderCenterFormat = ColumnHeaderFormat.Clone();

            // Alignment is replaced with a new object instead of changing the cloned one. This
            // keeps ColumnHeaderFormat left aligned whether or not Clone copies nested objects.
            ColumnHeaderCenterFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
         
            // Sub-header format: centered and bottom-anchored, with a solid gray fill, a 20pt
            // black font that is not bold, and the shared border.
            ColumnSubHeaderFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            ColumnSubHeaderFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
     
            ColumnSubHeaderFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 128, 128, 128) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 128, 128, 128) }
                }
            };

            ColumnSubHeaderFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 20.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            ColumnSubHeaderFormat.Border = cellBorder;
            ColumnSubHeaderFormat.ApplyFill = true;

        

            // Bold sub-header variant, cloned from the gray sub-header. The font and alignment are
            // then replaced with new objects (white bold 20pt text, left aligned), so
            // ColumnSubHeaderFormat keeps its own settings.
            ColumnSubHeaderBoldFormat = ColumnSubHeaderFormat.Clone();

            ColumnSubHeaderBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 20.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)),
                Name = "Calibri",
                Bold = true
            };

            ColumnSubHeaderBoldFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom };
     

            /*
             * Set the new yes and no formats
             */
            CellYesFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Status formats, this one and the No, Partial, N/A, Planned and Yes w/CCW ones below,
            // all use centered, top-anchored, wrapping alignment with bold 11pt text. They differ
            // only in fill and font color. AddRow picks one of them by comparing the text in
            // column C.
            CellYesFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
           
            CellYesFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }
                }
            };

            CellYesFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 97, 0)),
                Name = "Calibri",
                Bold = true
            };

            CellYesFormat.Border = cellBorder;
            CellYesFormat.ApplyFill = true;

          

            // Format for both the No text and the Not Implemented text; AddRow gives these two
            // statuses the same look.
            CellNoFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellNoFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
          
            CellNoFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 255, 199, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 255, 199, 206) }
                }
            };

            CellNoFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 156, 0, 6)),
                Name = "Calibri",
                Bold = true
            };

            CellNoFormat.Border = cellBorder;
            CellNoFormat.ApplyFill = true;


            // Format for Partially Implemented. In this file a row only gets that status from the
            // relabel steps for the 3.5.3 and 3.13.11 rows in GenerateChecklistItems.
            CellPartialFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellPartialFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };

            CellPartialFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = System.Drawing.ColorTranslator.FromHtml("#FFB765") },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = System.Drawing.ColorTranslator.FromHtml("#FFB765") }
                }
            };

            // The font color is built by putting '#' in front of
            // CMMCDoDAssessmentScoreReport.iowColorBrownForOrange. That value's text must
            // therefore be bare hex digits for ColorTranslator.FromHtml to parse it.
            CellPartialFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(System.Drawing.ColorTranslator.FromHtml("#" + CMMCDoDAssessmentScoreReport.iowColorBrownForOrange.ToString())),
                Name = "Calibri",
                Bold = true
            };

            CellPartialFormat.Border = cellBorder;
            CellPartialFormat.ApplyFill = true;

            // Format for the N/A status: a light neutral fill with black bold text, so
            // not-applicable cells stay readable but look different from pass and fail.
            CellNAFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellNAFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
           
            CellNAFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 242, 242, 242) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 242, 242, 242) }
                }
            };

            CellNAFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = true
            };

            CellNAFormat.Border = cellBorder;
            CellNAFormat.ApplyFill = true;

            
            // Format for Planned. Its fill uses the named LemonChiffon color rather than ARGB
            // numbers, with black bold text.
            CellPlannedFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellPlannedFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
         
            CellPlannedFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.LemonChiffon },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.LemonChiffon }
                }
            };

            CellPlannedFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = true
            };

            CellPlannedFormat.Border = cellBorder;
            CellPlannedFormat.ApplyFill = true;

            // Format for Yes w/CCW. Every setting matches CellYesFormat, so a compensated control
            // is shown the same way as a compliant one.
            CellCCWFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellCCWFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };

            CellCCWFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 198, 239, 206) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 198, 239, 206) }
                }
            };

            CellCCWFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 97, 0)),
                Name = "Calibri",
                Bold = true
            };

            CellCCWFormat.Border = cellBorder;
            CellCCWFormat.ApplyFill = true;


            /*
             * Set the sub header (level desc) format
             */
            ColumnSubFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Level description format: left aligned, top-anchored and wrapping, with a gray fill,
            // 14pt bold black text and the shared border.
            ColumnSubFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
          
            ColumnSubFormat.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 217, 217, 217) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 217, 217, 217) }
                }
            };

            ColumnSubFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 14.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = true
            };
            ColumnSubFormat.Border = cellBorder;
            ColumnSubFormat.ApplyFill = true;

            /*
             * Set the blue CMMC level col format
             */
            ColumnCMMCCol1Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Column A format for every row that AddRow writes, with a solid fill and white bold
            // text. Wrapping and top anchoring let the long family names fit the 24.44-wide column
            // and read from the top of a merged family cell.
            ColumnCMMCCol1Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
        
            ColumnCMMCCol1Format.Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill()
            {
                Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill()
                {
                    Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                    ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() { Color = Color.FromArgb(255, 0, 112, 192) },
                    BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor() { Color = Color.FromArgb(255, 0, 112, 192) }
                }
            };

            ColumnCMMCCol1Format.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 255, 255, 255)),
                Name = "Calibri",
                Bold = true
            };
            ColumnCMMCCol1Format.Border = cellBorder;
            ColumnCMMCCol1Format.ApplyFill = true;


            /*
             * Set the default cell format
             */
            CellDefaultFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellDefaultFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
           
            CellDefaultFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellDefaultFormat.Border = cellBorder;
            // ApplyFill is false because no Fill is set, so these cells keep the sheet's default
            // background and only get the border and font.
            CellDefaultFormat.ApplyFill = false;

            /*
           * Set the default cell format
           */
            CellDefaultFormatCentered = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Centered twin of CellDefaultFormat. AddRow uses it for the short resource estimate
            // text in column F and the status text in column K.
            CellDefaultFormatCentered.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };

            CellDefaultFormatCentered.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellDefaultFormatCentered.Border = cellBorder;
            CellDefaultFormatCentered.ApplyFill = false;

            /*
             * Set the bottom cell (horizontal centered) level format
             */
            CellLevelFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            CellLevelFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, WrapText = true };
            
            CellLevelFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.FromArgb(255, 0, 0, 0)),
                Name = "Calibri",
                Bold = false
            };
            CellLevelFormat.Border = cellBorder;
            CellLevelFormat.ApplyFill = false;

            /*
             * Set the "Issues" format, with text color red
             */
            IssuesFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Red, left-aligned, wrapping text with no fill. AddRow uses it for the weaknesses in
            // column D, which can run to several paragraphs.
            IssuesFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };
          
            IssuesFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.Red),
                Name = "Calibri",
                Bold = false
            };
            IssuesFormat.Border = cellBorder;
            IssuesFormat.ApplyFill = false;

            /*
             * Set the centered "Issues" format, with text color red
             */
            IssuesFormatCentered = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Red text centered in the cell. AddRow applies it to the scheduled completion date in
            // column G.
            IssuesFormatCentered.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };

            IssuesFormatCentered.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.Red),
                Name = "Calibri",
                Bold = false
            };
            IssuesFormatCentered.Border = cellBorder;
            IssuesFormatCentered.ApplyFill = false;


            /*
             * Set the green bold format for cols H and G cells
             */
            GreenBoldFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();

            // Green bold wrapping text. AddRow applies it to column H, the milestones text, which
            // holds recommendations or planned responses.
            GreenBoldFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() { HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Top, WrapText = true };

            GreenBoldFormat.Font = new Independentsoft.Office.Spreadsheet.Font()
            {
                Size = 11.0,
                Color = new Independentsoft.Office.Spreadsheet.DataBarColor(Color.Green),
                Name = "Calibri",
                Bold = true
            };
            GreenBoldFormat.Border = cellBorder;
            GreenBoldFormat.ApplyFill = false;
        }
        
        /*
         * CMMC L3 POAM&M
         */
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, 
            SecurityAssessment securityData, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys,
            Survey.Model.Survey cIssueExceptionWorksheet, OpenVasBuilder ovb, Stream outStream, string[] savedServices)
        {
            var curCulture = Thread.CurrentThread.CurrentCulture;

            // Stores the style held by data in the static field that the row builders read
            // (CreatePlanRow takes the date format from it). The reportStyle parameter is used
            // separately for the header date and the page setup, so the two may differ when a
            // caller passes different objects.
            _reportStyle = data.reportStyle;

            // Outer guard: a failure in setup, in adding the sheet or in saving is logged, and the
            // method returns without raising. The caller can only tell this from what did or did
            // not reach outStream.
            try
            {

                // These two assignments go to the style object held by data. They stay in effect
                // after this call for any other code that uses the same object.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                // Has to run before any cell is created, since header and row cells take their
                // formats from the static fields it fills. Every call builds all formats again.
                SetStyles();

                var api = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new global::NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);

                // A fresh workbook for each call; only the checklist sheet is added to it.
                var workbook = new Independentsoft.Office.Spreadsheet.Workbook();

                /*
                 * Create the worksheets, then add the sheets to the workbook
                 */
                var checkListWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet(IL8NHelper._getstring(category, "S152", // Checklist
                    "Checklist"));
                // Inner guard: a failure while writing the header or the rows is only logged. The
                // code below still adds the sheet and saves it, so the output can be a workbook
                // whose table stops at the control that failed.
                try
                {
                    // CMMC CHECKLIST
                    bool hasErrors = false;
                    // Highest level found in the surveys. It is passed to the header here, and
                    // GenerateChecklistItems computes it again on its own to decide which level-3
                    // rows to build.
                    int maxlevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);

                    // The header goes first. Data rows start at row 5, which assumes that the
                    // title, date, blank row and header row take rows 1 to 4.
                    SetCheckListHeader(checkListWorksheet, data, reportStyle, maxlevel);
                    // Writes every control row and each family's column A merge onto the same
                    // sheet.
                    GenerateChecklistItems(checkListWorksheet, data, securityData, ovb, wifiScans, surveys, savedServices);
                }
                catch (Exception e)
                {
                    // Only the exception message is logged; the exception type and stack trace are
                    // not.
                    ReportLogger.Log(e.Message);
                }

                // ADD TO WORKBOOK
                workbook.Sheets.Add(checkListWorksheet);
                // Page setup is applied through the reportStyle parameter, not through
                // _reportStyle, and only after the sheet has been added to the workbook.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);
                // The only write to the caller's stream. If an earlier step throws to the outer
                // catch, the stream gets nothing.
                workbook.Save(outStream);
            }
            catch (Exception e)
            {
                // Logged and swallowed. The method returns normally, so callers must check the
                // stream content to notice that a run failed.
                ReportLogger.Log(e.Message);
                return;
            }
        }

        /// <summary>
        /// Writes the title, run date, blank row, column header row and eleven column widths. The
        /// title and date are set by cell address; the blank row and header row are added with
        /// Rows.Add. GenerateChecklistItems relies on this layout when it starts data at row 5. The
        /// maxlevel argument does not change the layout.
        /// </summary>
        private void SetCheckListHeader(Worksheet worksheet, AssessmentData data, IReportStyle reportStyle, int maxlevel)
        {
            var titleFont = new Independentsoft.Office.Spreadsheet.Font();
            titleFont.Size = 24.0;
            titleFont.Name = "Calibri";
            titleFont.Bold = true;

            string titleText = IL8NHelper._getstring(category, "S154", //CUI - Plan of Action and Milestones Report
                "CUI - Plan of Action and Milestones Report");
            /*
             * Set the title
             */
            worksheet["A1"] = new Independentsoft.Office.Spreadsheet.Cell(titleText);
            // A new CellFormat whose only job is to carry the 24pt bold title font. The title cell
            // gets no border or fill.
            worksheet["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            worksheet["A1"].Format.Font = titleFont;
            // The title is merged across A to F. Columns G to K on that row stay separate, empty
            // cells.
            var titleMergedCell = new Independentsoft.Office.Spreadsheet.MergedCell("A1:F1");
            worksheet.MergedCells.Add(titleMergedCell);

            /*
             * Set the sub title
             */
            worksheet["A2"] = new Independentsoft.Office.Spreadsheet.Cell(data.runDate.ToString(reportStyle.DateFormat + " h:mm:ss tt"));

            /*
             * Add the first blank row
             */
            var topBlankRow = new Independentsoft.Office.Spreadsheet.Row();
            // Empty row that separates the title block from the column header row that follows.
            worksheet.Rows.Add(topBlankRow);

            // Header texts for the eleven columns A to K, in the same order as the cells added
            // below. PlanRow fields use the same A to K letters.
            string colADesc = IL8NHelper._getstring(category, "S8", // Control Family
                "Control Family");
            string colBDesc = IL8NHelper._getstring(category, "S9", // NIST 800-171 Security Control Requirement
                "NIST 800-171 Security Control Requirement");
            string colCDesc = IL8NHelper._getstring(category, "S10", // Control Implementation Status
                "Control Implementation Status");
            string colDDesc = IL8NHelper._getstring(category, "S11", // Weaknesses
                "Weaknesses");
            string colEDesc = IL8NHelper._getstring(category, "S12", // Responsible Office/Organization
                "Responsible Office/Organization");
            string colFDesc = IL8NHelper._getstring(category, "S13", // Resource Estimate - (funded/ unfunded/ reallocation)
                "Resource Estimate - (funded/ unfunded/ reallocation)");
            string colGDesc = IL8NHelper._getstring(category, "S14", // Scheduled Completion Date
                "Scheduled Completion Date");
            string colHDesc = IL8NHelper._getstring(category, "S15", // Milestones with Interim Completion Dates
                "Milestones with Interim Completion Dates");
            string colIDesc = IL8NHelper._getstring(category, "S16", // Changes to Milestones
                "Changes to Milestones");
            string colJDesc = IL8NHelper._getstring(category, "S17", // How was the weakness identified?
                "How was the weakness identified?");
            string colKDesc = IL8NHelper._getstring(category, "S18", // Status (Ongoing or Complete)
                "Status (Ongoing or Complete)");

            // Every header cell is given ColumnHeaderCenterFormat, the centered variant with the
            // black fill and white bold text.
            Independentsoft.Office.Spreadsheet.Cell colAHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colADesc);
            colAHeaderCell.Format = ColumnHeaderCenterFormat;
            // Turns on wrapping through the format the cell was just given. Long headers such as
            // the resource estimate text then break over several lines inside their narrow
            // columns.
            colAHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colBHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colBDesc);
            colBHeaderCell.Format = ColumnHeaderCenterFormat;
            colBHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colCHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colCDesc);
            colCHeaderCell.Format = ColumnHeaderCenterFormat;
            colCHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colDHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colDDesc);
            colDHeaderCell.Format = ColumnHeaderCenterFormat;
            colDHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colEHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colEDesc);
            colEHeaderCell.Format = ColumnHeaderCenterFormat;
            colEHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colFHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colFDesc);
            colFHeaderCell.Format = ColumnHeaderCenterFormat;
            colFHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colGHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colGDesc);
            colGHeaderCell.Format = ColumnHeaderCenterFormat;
            colGHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colHHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colHDesc);
            colHHeaderCell.Format = ColumnHeaderCenterFormat;
            colHHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colIHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colIDesc);
            colIHeaderCell.Format = ColumnHeaderCenterFormat;
            colIHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colJHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colJDesc);
            colJHeaderCell.Format = ColumnHeaderCenterFormat;
            colJHeaderCell.Format.Alignment.WrapText = true;
            Independentsoft.Office.Spreadsheet.Cell colKHeaderCell = new Independentsoft.Office.Spreadsheet.Cell(colKDesc);
            colKHeaderCell.Format = ColumnHeaderCenterFormat;
            colKHeaderCell.Format.Alignment.WrapText = true;

            // Cells are appended left to right, so the order of the Add calls decides which header
            // lands in which column.
            var columnHeadersRow = new Independentsoft.Office.Spreadsheet.Row();
            columnHeadersRow.Cells.Add(colAHeaderCell);
            columnHeadersRow.Cells.Add(colBHeaderCell);
            columnHeadersRow.Cells.Add(colCHeaderCell);
            columnHeadersRow.Cells.Add(colDHeaderCell);
            columnHeadersRow.Cells.Add(colEHeaderCell);
            columnHeadersRow.Cells.Add(colFHeaderCell);
            columnHeadersRow.Cells.Add(colGHeaderCell);
            columnHeadersRow.Cells.Add(colHHeaderCell);
            columnHeadersRow.Cells.Add(colIHeaderCell);
            columnHeadersRow.Cells.Add(colJHeaderCell);
            columnHeadersRow.Cells.Add(colKHeaderCell);

            worksheet.Rows.Add(columnHeadersRow);

            // Widths use 1-based column numbers, where 1 is A and 11 is K. Each Column entry
            // covers exactly one column because FirstColumn and LastColumn are equal.
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 1,
                LastColumn = 1,
                Width = 24.44
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 2,
                LastColumn = 2,
                Width = 24.44
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 3,
                LastColumn = 3,
                Width = 18.33
            });

            // Column D is by far the widest (91.65) because it holds the joined weakness texts,
            // which can run to several paragraphs per control.
            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 4,
                LastColumn = 4,
                Width = 91.65
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 5,
                LastColumn = 5,
                Width = 24.44
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 6,
                LastColumn = 6,
                Width = 12.22
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 7,
                LastColumn = 7,
                Width = 12.22
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 8,
                LastColumn = 8,
                Width = 24.44
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 9,
                LastColumn = 9,
                Width = 12.22
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 10,
                LastColumn = 10,
                Width = 12.22
            });

            worksheet.Columns.Add(new Independentsoft.Office.Spreadsheet.Column()
            {
                FirstColumn = 11,
                LastColumn = 11,
                Width = 12.22
            });
        }


        /// <summary>
        /// Writes one row for each non-compliant result of every NIST 800-171 control, family by
        /// family, in the fixed order below. Each call builds a PlanRow first, and AddRow then
        /// decides whether it appears. MergeDomainCellsA closes each family. The counters passed by
        /// ref carry the next free row and the family's start row between calls, so moving a call
        /// across a MergeDomainCellsA would change which cells get merged.
        /// </summary>
        private void GenerateChecklistItems(Worksheet worksheet, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb, List<WifiScan> wifiScans, List<Survey.Model.Survey> surveys, string[] savedServices)
        {
            ///START CHECK LIST METHODS

            var InCompliantStr = IL8NHelper._getstring(category, "S19", //Ongoing
                "Ongoing");
            var Completed = IL8NHelper._getstring(category, "S20", //Complete
                "Complete");
            var CrossRefStr = IL8NHelper._getstring(category, "S21", //Via security and risk assessment
                "Via security and risk assessment");
            var Funded = IL8NHelper._getstring(category, "S22", //Unfunded
                "Unfunded");
            var NotFunded = IL8NHelper._getstring(category, "S23", //Funded
                "Funded");
            var Reallocation = IL8NHelper._getstring(category, "S24", //Reallocation
                "Reallocation");
            var levelOneRequirementNotImplemented = IL8NHelper._getstring(category, "S25", //Not Implemented
                "Not Implemented");
            var levelOneRequirementPlanned = IL8NHelper._getstring(category, "S26", //Planned
                "Planned");
            // Family labels written to column A. One label is passed with every control of its
            // family, so all rows of a family carry the same text before their cells are merged.
            var AC = IL8NHelper._getstring(category, "S27", //ACCESS CONTROL (AC)
                "ACCESS CONTROL (AC)");
            var AT = IL8NHelper._getstring(category, "S28", //AWARENESS AND TRAINING (AT)
                "AWARENESS AND TRAINING (AT)");
            var AU = IL8NHelper._getstring(category, "S29", //AUDIT AND ACCOUNTABILITY (AU)
                "AUDIT AND ACCOUNTABILITY (AU)");
            var CM = IL8NHelper._getstring(category, "S30", //CONFIGURATION MANAGEMENT (CM)
                "CONFIGURATION MANAGEMENT (CM)");
            var IA = IL8NHelper._getstring(category, "S31", //IDENTIFICATION AND AUTHENTICATION (IA)
                "IDENTIFICATION AND AUTHENTICATION (IA)");
            var IR = IL8NHelper._getstring(category, "S32", //INCIDENT RESPONSE (IR)
                "INCIDENT RESPONSE (IR)");
            var MA = IL8NHelper._getstring(category, "S33", //MAINTENANCE (MA)
                "MAINTENANCE (MA)");
            var MP = IL8NHelper._getstring(category, "S34", //MEDIA PROTECTION (MP)
                "MEDIA PROTECTION (MP)");
            var PS = IL8NHelper._getstring(category, "S35", //PERSONNEL SECURITY (PS)
                "PERSONNEL SECURITY (PS)");
            var PE = IL8NHelper._getstring(category, "S36", //PHYSICAL PROTECTION (PE)
                "PHYSICAL PROTECTION (PE)");
            var RA = IL8NHelper._getstring(category, "S37", //RISK MANAGEMENT (RM)
                "RISK MANAGEMENT (RM)");
            var CA = IL8NHelper._getstring(category, "S38", //SECURITY ASSESSMENT (CA)
                "SECURITY ASSESSMENT (CA)");
            var SC = IL8NHelper._getstring(category, "S39", //SYSTEM AND COMMUNICATIONS PROTECTION (SC)
                "SYSTEM AND COMMUNICATIONS PROTECTION (SC)");
            var SI = IL8NHelper._getstring(category, "S40", //SYSTEM AND INFORMATION INTEGRITY (SI)
                "SYSTEM AND INFORMATION INTEGRITY (SI)");

            ////// ACCESS CONTROL
            var AC001 = IL8NHelper._getstring(category, "S41", //3.1.1: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems).
                "3.1.1: Limit information system access to authorized users, processes acting on behalf of authorized users, or devices (including other information systems).");
            // Control texts each start with the NIST number and a colon. AddRow splits on the
            // first colon to bold the number in column B, so a translation has to keep that colon
            // for the split to work.
            var AC002 = IL8NHelper._getstring(category, "S42", //3.1.2: Limit information system access to the types of transactions and functions that authorized users are permitted to execute.
                "3.1.2: Limit information system access to the types of transactions and functions that authorized users are permitted to execute.");
            var AC003 = IL8NHelper._getstring(category, "S43", //3.1.3: Control the flow of CUI in accordance with approved authorizations.
                "3.1.3: Control the flow of CUI in accordance with approved authorizations.");
            var AC004 = IL8NHelper._getstring(category, "S44", //3.1.4: Separate the duties of individuals to reduce the risk of malevolent activity without collusion.
                "3.1.4: Separate the duties of individuals to reduce the risk of malevolent activity without collusion.");
            var AC005 = IL8NHelper._getstring(category, "S45", //3.1.5: Employ the principle of least privilege, including for specific security functions and privileged accounts.
                "3.1.5: Employ the principle of least privilege, including for specific security functions and privileged accounts.");
            var AC006 = IL8NHelper._getstring(category, "S46", //3.1.6: Use non-privileged accounts or roles when accessing nonsecurity functions.
                "3.1.6: Use non-privileged accounts or roles when accessing nonsecurity functions.");
            var AC007 = IL8NHelper._getstring(category, "S47", //3.1.7: Prevent non-privileged users from executing privileged functions and audit the execution of such functions.
                "3.1.7: Prevent non-privileged users from executing privileged functions and audit the execution of such functions.");
            var AC008 = IL8NHelper._getstring(category, "S48", //3.1.8: Limit unsuccessful logon attempts.
                "3.1.8: Limit unsuccessful logon attempts.");
            var AC009 = IL8NHelper._getstring(category, "S49", //3.1.9: Provide privacy and security notices consistent with applicable CUI rules.
                "3.1.9: Provide privacy and security notices consistent with applicable CUI rules.");
            var AC010 = IL8NHelper._getstring(category, "S50", //3.1.10: Use session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity.
                "3.1.10: Use session lock with pattern-hiding displays to prevent access/viewing of data after period of inactivity.");
            var AC011 = IL8NHelper._getstring(category, "S51", //3.1.11: Terminate (automatically) a user session after a defined condition.
                "3.1.11: Terminate (automatically) a user session after a defined condition.");
            var AC012 = IL8NHelper._getstring(category, "S52", //3.1.12: Monitor and control remote access sessions.
                "3.1.12: Monitor and control remote access sessions.");
            var AC013 = IL8NHelper._getstring(category, "S53", //3.1.13: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions.
                "3.1.13: Employ cryptographic mechanisms to protect the confidentiality of remote access sessions.");
            var AC014 = IL8NHelper._getstring(category, "S54", //3.1.14: Route remote access via managed access control points.
                "3.1.14: Route remote access via managed access control points.");
            var AC015 = IL8NHelper._getstring(category, "S55", //3.1.15: Authorize remote execution of privileged commands and remote access to security-relevant information.
                "3.1.15: Authorize remote execution of privileged commands and remote access to security-relevant information.");
            var AC016 = IL8NHelper._getstring(category, "S56", //3.1.16: Authorize wireless access prior to allowing such connections.
                "3.1.16: Authorize wireless access prior to allowing such connections.");
            var AC017 = IL8NHelper._getstring(category, "S57", //3.1.17: Protect wireless access using authentication and encryption.
                "3.1.17: Protect wireless access using authentication and encryption.");
            var AC018 = IL8NHelper._getstring(category, "S58", //3.1.18: Control connection of mobile devices.
                "3.1.18: Control connection of mobile devices.");
            var AC019 = IL8NHelper._getstring(category, "S59", //3.1.19: Encrypt CUI on mobile devices.
                "3.1.19: Encrypt CUI on mobile devices.");
            var AC020 = IL8NHelper._getstring(category, "S60", //3.1.20: Verify and control/limit connections to and use of external information systems.
                "3.1.20: Verify and control/limit connections to and use of external information systems.");
            var AC021 = IL8NHelper._getstring(category, "S61", //3.1.21: Limit use of organizational portable storage devices on external information systems.
                "3.1.21: Limit use of organizational portable storage devices on external information systems.");
            var AC022 = IL8NHelper._getstring(category, "S62", //3.1.22: Control information posted or processed on publicly accessible information systems.
                "3.1.22: Control information posted or processed on publicly accessible information systems.");
            
            ////// AWARENESS AND TRAINING 
            var AT001 = IL8NHelper._getstring(category, "S63", //3.2.1: Ensure that managers, systems administrators, and users of organizational information systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of organizational information systems.
                "3.2.1: Ensure that managers, systems administrators, and users of organizational information systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of organizational information systems.");
            var AT002 = IL8NHelper._getstring(category, "S64", //3.2.2: Ensure that organizational personnel are adequately trained to carry out their assigned information security-related duties and responsibilities.
                "3.2.2: Ensure that organizational personnel are adequately trained to carry out their assigned information security-related duties and responsibilities.");
            var AT003 = IL8NHelper._getstring(category, "S65", //3.2.3: Provide security awareness training on recognizing and reporting potential indicators of insider threat.
                "3.2.3: Provide security awareness training on recognizing and reporting potential indicators of insider threat.");

            ////// AUDIT AND ACCOUNTABILITY (AU)
            var AU001 = IL8NHelper._getstring(category, "S66", //3.3.1: Create, protect, and retain information system audit records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful, unauthorized, or inappropriate information system activity.
                "3.3.1: Create, protect, and retain information system audit records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful, unauthorized, or inappropriate information system activity.");
            var AU002 = IL8NHelper._getstring(category, "S67", //3.3.2: Ensure that the actions of individual information system users can be uniquely traced to those users so they can be held accountable for their actions.
                "3.3.2: Ensure that the actions of individual information system users can be uniquely traced to those users so they can be held accountable for their actions.");
            var AU003 = IL8NHelper._getstring(category, "S68", //3.3.3: Review and update audited events.
                "3.3.3: Review and update audited events.");
            var AU004 = IL8NHelper._getstring(category, "S69", //3.3.4: Alert in the event of an audit process failure.
                "3.3.4: Alert in the event of an audit process failure.");
            var AU005 = IL8NHelper._getstring(category, "S70", //3.3.5: Use automated mechanisms to integrate and correlate audit review, analysis, and reporting processes for investigation and response to indications of inappropriate, suspicious, or unusual activity.
                "3.3.5: Use automated mechanisms to integrate and correlate audit review, analysis, and reporting processes for investigation and response to indications of inappropriate, suspicious, or unusual activity.");
            var AU006 = IL8NHelper._getstring(category, "S71", //3.3.6: Provide audit reduction and report generation to support on-demand analysis and reporting.
                "3.3.6: Provide audit reduction and report generation to support on-demand analysis and reporting.");
            var AU007 = IL8NHelper._getstring(category, "S72", //3.3.7: Provide an information system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records.
                "3.3.7: Provide an information system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records.");
            var AU008 = IL8NHelper._getstring(category, "S73", //3.3.8: Protect audit information and audit tools from unauthorized access, modification, and deletion.
                "3.3.8: Protect audit information and audit tools from unauthorized access, modification, and deletion.");
            var AU009 = IL8NHelper._getstring(category, "S74", //3.3.9: Limit management of audit functionality to a subset of privileged users.
                "3.3.9: Limit management of audit functionality to a subset of privileged users.");

            ///// CONFIGURATION MANAGEMENT (CM)
            var CM001 = IL8NHelper._getstring(category, "S75", //3.4.1: Establish and maintain baseline configurations and inventories of organizational information systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles.
                "3.4.1: Establish and maintain baseline configurations and inventories of organizational information systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles.");
            var CM002 = IL8NHelper._getstring(category, "S76", //3.4.2: Establish and enforce security configuration settings for information technology products employed in organizational information systems.
                "3.4.2: Establish and enforce security configuration settings for information technology products employed in organizational information systems.");
            var CM003 = IL8NHelper._getstring(category, "S77", //3.4.3: Track, review, approve/disapprove, and audit changes to information systems.
                "3.4.3: Track, review, approve/disapprove, and audit changes to information systems.");
            var CM004 = IL8NHelper._getstring(category, "S78", //3.4.4: Analyze the security impact of changes prior to implementation.
                "3.4.4: Analyze the security impact of changes prior to implementation.");
            var CM005 = IL8NHelper._getstring(category, "S79", //3.4.5: Define, document, approve, and enforce physical and logical access restrictions associated with changes to the information system.
                "3.4.5: Define, document, approve, and enforce physical and logical access restrictions associated with changes to the information system.");
            var CM006 = IL8NHelper._getstring(category, "S80", //3.4.6: Employ the principle of least functionality by configuring the information system to provide only essential capabilities.
                "3.4.6: Employ the principle of least functionality by configuring the information system to provide only essential capabilities.");
            var CM007 = IL8NHelper._getstring(category, "S81", //3.4.7: Restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.
                "3.4.7: Restrict, disable, and prevent the use of nonessential programs, functions, ports, protocols, and services.");
            var CM008 = IL8NHelper._getstring(category, "S82", //3.4.8: Apply deny-by-exception (blacklist) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software.
                "3.4.8: Apply deny-by-exception (blacklist) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software.");
            var CM009 = IL8NHelper._getstring(category, "S83", //3.4.9: Control and monitor user-installed software.
                "3.4.9: Control and monitor user-installed software.");

            ////// IDENTIFICATION AND AUTHENTICATION (IA)
            var IA001 = IL8NHelper._getstring(category, "S84", //3.5.1: Identify information system users, processes acting on behalf of users, or devices.
                "3.5.1: Identify information system users, processes acting on behalf of users, or devices.");
            var IA002 = IL8NHelper._getstring(category, "S85", //3.5.2: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems.
                "3.5.2: Authenticate (or verify) the identities of those users, processes, or devices, as a prerequisite to allowing access to organizational information systems.");
            var IA003 = IL8NHelper._getstring(category, "S86", //3.5.3: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts.
                "3.5.3: Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts.");
            var IA004 = IL8NHelper._getstring(category, "S87", //3.5.4: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts.
                "3.5.4: Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts.");
            var IA005 = IL8NHelper._getstring(category, "S88", //3.5.5: Prevent reuse of identifiers for a defined period.
                "3.5.5: Prevent reuse of identifiers for a defined period.");
            var IA006 = IL8NHelper._getstring(category, "S89", //3.5.6: Disable identifiers after a defined period of inactivity.
                "3.5.6: Disable identifiers after a defined period of inactivity.");
            var IA007 = IL8NHelper._getstring(category, "S90", //3.5.7: Enforce a minimum password complexity and change of characters when new passwords are created.
                "3.5.7: Enforce a minimum password complexity and change of characters when new passwords are created.");
            var IA008 = IL8NHelper._getstring(category, "S91", //3.5.8: Prohibit password reuse for a specified number of generations.
                "3.5.8: Prohibit password reuse for a specified number of generations.");
            var IA009 = IL8NHelper._getstring(category, "S92", //3.5.9: Allow temporary password use for system logons with an immediate change to a permanent password.
                "3.5.9: Allow temporary password use for system logons with an immediate change to a permanent password.");
            var IA010 = IL8NHelper._getstring(category, "S93", //3.5.10: Store and transmit only encrypted representation of passwords.
                "3.5.10: Store and transmit only encrypted representation of passwords.");
            var IA011 = IL8NHelper._getstring(category, "S94", //3.5.11: Obscure feedback of authentication information.
                "3.5.11: Obscure feedback of authentication information.");

            ////// INCIDENT RESPONSE (IR)
            var IR001 = IL8NHelper._getstring(category, "S95", //3.6.1: Establish an operational incident-handling capability for organizational information systems that includes adequate preparation, detection, analysis, containment, recovery, and user response activities.
                "3.6.1: Establish an operational incident-handling capability for organizational information systems that includes adequate preparation, detection, analysis, containment, recovery, and user response activities.");
            var IR002 = IL8NHelper._getstring(category, "S96", //3.6.2: Track, document, and report incidents to appropriate officials and/or authorities both internal and external to the organization.
                "3.6.2: Track, document, and report incidents to appropriate officials and/or authorities both internal and external to the organization.");
            var IR003 = IL8NHelper._getstring(category, "S97", //3.6.3: Test the organizational incident response capability.
                "3.6.3: Test the organizational incident response capability.");

            /////// MAINTENANCE (MA)
            var MA001 = IL8NHelper._getstring(category, "S98", //3.7.1: Perform maintenance on organizational information systems.
                "3.7.1: Perform maintenance on organizational information systems.");
            var MA002 = IL8NHelper._getstring(category, "S99", //3.7.2: Provide effective controls on the tools, techniques, mechanisms, and personnel used to conduct information system maintenance.
                "3.7.2: Provide effective controls on the tools, techniques, mechanisms, and personnel used to conduct information system maintenance.");
            var MA003 = IL8NHelper._getstring(category, "S100", //3.7.3: Ensure equipment removed for off-site maintenance is sanitized of any CUI.
                "3.7.3: Ensure equipment removed for off-site maintenance is sanitized of any CUI.");
            var MA004 = IL8NHelper._getstring(category, "S101", //3.7.4: Check media containing diagnostic and test programs for malicious code before the media are used in the information system.
                "3.7.4: Check media containing diagnostic and test programs for malicious code before the media are used in the information system.");
            var MA005 = IL8NHelper._getstring(category, "S102", //3.7.5: Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete.
                "3.7.5: Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete.");
            var MA006 = IL8NHelper._getstring(category, "S103", //3.7.6: Supervise the maintenance activities of maintenance personnel without required access authorization.
                "3.7.6: Supervise the maintenance activities of maintenance personnel without required access authorization.");

            /////// MEDIA PROTECTION (MP)
            var MP001 = IL8NHelper._getstring(category, "S104", //3.8.1: Protect (i.e., physically control and securely store) information system media containing CUI, both paper and digital.
                "3.8.1: Protect (i.e., physically control and securely store) information system media containing CUI, both paper and digital.");
            var MP002 = IL8NHelper._getstring(category, "S105", //3.8.2: Limit access to CUI on information system media to authorized users.
                "3.8.2: Limit access to CUI on information system media to authorized users.");
            var MP003 = IL8NHelper._getstring(category, "S106", //3.8.3: Sanitize or destroy information system media containing CUI before disposal or release for reuse.
                "3.8.3: Sanitize or destroy information system media containing CUI before disposal or release for reuse.");
            var MP004 = IL8NHelper._getstring(category, "S107", //3.8.4: Mark media with necessary CUI markings and distribution limitations.
                "3.8.4: Mark media with necessary CUI markings and distribution limitations.");
            var MP005 = IL8NHelper._getstring(category, "S108", //3.8.5: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas.
                "3.8.5: Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas.");
            var MP006 = IL8NHelper._getstring(category, "S109", //3.8.6: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards.
                "3.8.6: Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards.");
            var MP007 = IL8NHelper._getstring(category, "S110", //3.8.7: Control the use of removable media on information system components.
                "3.8.7: Control the use of removable media on information system components.");
            var MP008 = IL8NHelper._getstring(category, "S111", //3.8.8: Prohibit the use of portable storage devices when such devices have no identifiable owner.
                "3.8.8: Prohibit the use of portable storage devices when such devices have no identifiable owner.");
            var MP009 = IL8NHelper._getstring(category, "S112", //3.8.9: Protect the confidentiality of backup CUI at storage locations.
                "3.8.9: Protect the confidentiality of backup CUI at storage locations.");

            ////// PERSONNEL SECURITY (PS)
            var PS001 = IL8NHelper._getstring(category, "S113", //3.9.1: Screen individuals prior to authorizing access to information systems containing CUI.
                "3.9.1: Screen individuals prior to authorizing access to information systems containing CUI.");
            var PS002 = IL8NHelper._getstring(category, "S114", //3.9.2: Ensure that CUI and information systems containing CUI are protected during and after personnel actions such as terminations and transfers.
                "3.9.2: Ensure that CUI and information systems containing CUI are protected during and after personnel actions such as terminations and transfers.");

            ////// PHYSICAL PROTECTION (PE)
            var PE001 = IL8NHelper._getstring(category, "S115", //3.10.1: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.
                "3.10.1: Limit physical access to organizational information systems, equipment, and the respective operating environments to authorized individuals.");
            var PE002 = IL8NHelper._getstring(category, "S116", //3.10.2: Protect and monitor the physical facility and support infrastructure for those information systems.
                "3.10.2: Protect and monitor the physical facility and support infrastructure for those information systems.");
            var PE003 = IL8NHelper._getstring(category, "S117", //3.10.3: Escort visitors and monitor visitor activity.
                "3.10.3: Escort visitors and monitor visitor activity.");
            var PE004 = IL8NHelper._getstring(category, "S118", //3.10.4: Maintain audit logs of physical access.
                "3.10.4: Maintain audit logs of physical access.");
            var PE005 = IL8NHelper._getstring(category, "S119", //3.10.5: Control and manage physical access devices.
                "3.10.5: Control and manage physical access devices.");
            var PE006 = IL8NHelper._getstring(category, "S120", //3.10.6: Enforce safeguarding measures for CUI at alternate work sites (e.g., telework sites).
                "3.10.6: Enforce safeguarding measures for CUI at alternate work sites (e.g., telework sites).");
            
            ///// RISK MANAGEMENT (RM)
            var RM001 = IL8NHelper._getstring(category, "S121", //3.11.1: Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational information systems and the associated processing, storage, or transmission of CUI.
                "3.11.1: Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational information systems and the associated processing, storage, or transmission of CUI.");
            var RM002 = IL8NHelper._getstring(category, "S122", //3.11.2: Scan for vulnerabilities in the information system and applications periodically and when new vulnerabilities affecting the system are identified.
                "3.11.2: Scan for vulnerabilities in the information system and applications periodically and when new vulnerabilities affecting the system are identified.");
            var RM003 = IL8NHelper._getstring(category, "S123", //3.11.3: Remediate vulnerabilities in accordance with assessments of risk.
                "3.11.3: Remediate vulnerabilities in accordance with assessments of risk.");

            ////// SECURITY ASSESSMENT (CA)
            var CA001 = IL8NHelper._getstring(category, "S124", //3.12.1: Periodically assess the security controls in organizational information systems to determine if the controls are effective in their application.
                "3.12.1: Periodically assess the security controls in organizational information systems to determine if the controls are effective in their application.");
            var CA002 = IL8NHelper._getstring(category, "S125", //3.12.2: Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational information systems.
                "3.12.2: Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational information systems.");
            var CA003 = IL8NHelper._getstring(category, "S126", //3.12.3: Monitor information system security controls on an ongoing basis to ensure the continued effectiveness of the controls.
                "3.12.3: Monitor information system security controls on an ongoing basis to ensure the continued effectiveness of the controls.");
            var CA004 = IL8NHelper._getstring(category, "S127", //3.12.4: Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems.
                "3.12.4: Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems.");

            ///// SYSTEM AND COMMUNICATIONS PROTECTION (SC)
            var SC002 = IL8NHelper._getstring(category, "S129", //3.13.1: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.
                "3.13.1: Monitor, control, and protect organizational communications (i.e., information transmitted or received by organizational information systems) at the external boundaries and key internal boundaries of the information systems.");
            var SC004 = IL8NHelper._getstring(category, "S130", //3.13.2: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.
                "3.13.2: Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational information systems.");
            var SC005 = IL8NHelper._getstring(category, "S131", //3.13.3: Separate user functionality from information system management functionality.
                "3.13.3: Separate user functionality from information system management functionality.");
            var SC006 = IL8NHelper._getstring(category, "S132", //3.13.4: Prevent unauthorized and unintended information transfer via shared system resources.
                "3.13.4: Prevent unauthorized and unintended information transfer via shared system resources.");
            var SC007 = IL8NHelper._getstring(category, "S133", //3.13.5: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks.
                "3.13.5: Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks.");
            var SC008 = IL8NHelper._getstring(category, "S134", //3.13.6: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).
                "3.13.6: Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception).");
            var SC009 = IL8NHelper._getstring(category, "S135", //3.13.7: Prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.
                "3.13.7: Prevent remote devices from simultaneously establishing non-remote connections with the information system and communicating via some other connection to resources in external networks.");
            var SC010 = IL8NHelper._getstring(category, "S136", //3.13.8: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.
                "3.13.8: Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards.");
            var SC011 = IL8NHelper._getstring(category, "S137", //3.13.9: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.
                "3.13.9: Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity.");
            var SC012 = IL8NHelper._getstring(category, "S138", //3.13.10: Establish and manage cryptographic keys for cryptography employed in the information system.
                "3.13.10: Establish and manage cryptographic keys for cryptography employed in the information system.");
            var SC013 = IL8NHelper._getstring(category, "S139", //3.13.11: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI.
                "3.13.11: Employ FIPS-validated cryptography when used to protect the confidentiality of CUI.");
            var SC014 = IL8NHelper._getstring(category, "S140", //3.13.12: Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device.
                "3.13.12: Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device.");
            var SC015 = IL8NHelper._getstring(category, "S141", //3.13.13: Control and monitor the use of mobile code.
                "3.13.13: Control and monitor the use of mobile code.");
            var SC016 = IL8NHelper._getstring(category, "S142", //3.13.14: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies.
                "3.13.14: Control and monitor the use of Voice over Internet Protocol (VoIP) technologies.");
            var SC017 = IL8NHelper._getstring(category, "S143", //3.13.15: Protect the authenticity of communications sessions.
                "3.13.15: Protect the authenticity of communications sessions.");
            var SC018 = IL8NHelper._getstring(category, "S144", //3.13.16: Protect the confidentiality of CUI at rest.
                "3.13.16: Protect the confidentiality of CUI at rest.");

            ///// SYSTEM AND INFORMATION INTEGRITY (SI)
            var SI001 = IL8NHelper._getstring(category, "S145", //3.14.1: Identify, report, and correct information and information system flaws in a timely manner.
                "3.14.1: Identify, report, and correct information and information system flaws in a timely manner.");
            var SI002 = IL8NHelper._getstring(category, "S146", //3.14.2: Provide protection from malicious code at appropriate locations within organizational information systems.
                "3.14.2: Provide protection from malicious code at appropriate locations within organizational information systems.");
            var SI003 = IL8NHelper._getstring(category, "S147", //3.14.3: Monitor information system security alerts and advisories and take appropriate actions in response.
                "3.14.3: Monitor information system security alerts and advisories and take appropriate actions in response.");
            var SI004 = IL8NHelper._getstring(category, "S148", //3.14.4: Update malicious code protection mechanisms when new releases are available.
                "3.14.4: Update malicious code protection mechanisms when new releases are available.");
            var SI005 = IL8NHelper._getstring(category, "S149", //3.14.5: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed.
                "3.14.5: Perform periodic scans of the information system and real-time scans of files from external sources as files are downloaded, opened, or executed.");
            var SI006 = IL8NHelper._getstring(category, "S150", //3.14.6: Monitor the information system including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks.
                "3.14.6: Monitor the information system including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks.");
            var SI007 = IL8NHelper._getstring(category, "S151", //3.14.7: Identify unauthorized use of the information system.
                "3.14.7: Identify unauthorized use of the information system.");

            // Level-3 rows are built only when this value is at least 3 (see HasLevel3).
            var maxlevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);


            // areaDomain is always the next free row. It only moves when AddRow actually writes a
            // row, so written rows follow one another without gaps.
            int areaDomain = 5;  // current row, starts at the first row of the first area domain
            // Row where the current family began. MergeDomainCellsA merges from here to the last
            // written row and then moves this to the next free row.
            int startareaDomain = areaDomain;
            int endareaDomain = areaDomain;
            // Counts rows written since the last family merge. MergeDomainCellsA merges column A
            // only when this reaches 2, then sets it back to zero.
            int rowsAdded = 0;   // used to keep track of the number of rows added since the last start area domain, if fewer than 2 rows added then don't merge the cells in A.

            // Dependency lists: issue types whose results can change the status of the control
            // they are passed with, through
            // UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings. Each list's element
            // type has to match the level of the row builder it is given to; this one goes to a
            // level-3 row.
            List<Issue.CMMCLevel3IssueType> ac004deplist = new List<Issue.CMMCLevel3IssueType>() {
                Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeInsecureWifi
            };
            List<Issue.CMMCLevel3IssueType> sc006deplist = new List<Issue.CMMCLevel3IssueType>() {
                Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeLeakedProtocols
            };
            // Thirteen level-1 issue types: compromised passwords, the nine account review checks,
            // port justification, undocumented security features and unauthorized assets. They
            // feed the first access control row, and any of them returning No turns a Yes for
            // 3.1.1 into No.
            List<Issue.CMMCLevel1IssueType> ia002deplist = new List<Issue.CMMCLevel1IssueType>() {
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompromisedPasswords,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialGenericAccountsUAR001,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerEmployeeEnabledAccountUAR002,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerUserswithEnabledAccountsUAR003,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeActiveLoginForEmployeeOrThirdPartyUAR004,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeDisableFormerThirdPartyAccountUAR005,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeFormerThirdPartyWithEnabledAccountUAR006,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialFormerThirdPartyWithEnabledAccountUAR007,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypePotentialTerminatedUserUAR008,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedUserUAR009,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeMissingPortJustification,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeSecurityFeaturesNotDocumented,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeUnauthorizedAsset
            };
            List<Issue.CMMCLevel2IssueType> ia008deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeTooManyDomainAdmins
            };
            List<Issue.CMMCLevel2IssueType> ia005deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeAccountLockoutDisabled
            };
            // Both screen lockout checks (turned off, too long). Used with the 3.1.10 session lock
            // row.
            List<Issue.CMMCLevel2IssueType> ac008deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTurnedOff,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeScreenLockoutTooLong
            };
            List<Issue.CMMCLevel1IssueType> ac018deplist = new List<Issue.CMMCLevel1IssueType>() {
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeCompleteLackOfWebFiltering
            };
            List<Issue.CMMCLevel2IssueType> cm001deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDiskSpace
            };
            List<Issue.CMMCLevel2IssueType> cm002deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeInsecureListeningPorts
            };
            List<Issue.CMMCLevel2IssueType> ia003deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordComplexityNotEnabled
            };
            List<Issue.CMMCLevel2IssueType> ia004deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistoryNotEnforced,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypePasswordHistorySixPasswords
            };
            // Six maintenance-related level-2 issue types (operating system and Office support,
            // few or many missing patches, extended support, DHCP errors) for the 3.7.1 row.
            List<Issue.CMMCLevel2IssueType> ma001deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOs,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeFewSecurityPatches,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeLotsSecurityPatches,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeOSExtendedSupport,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeDHCPErrors,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeUnsupportedOffice
            };
            // Critical and medium vulnerability findings, external and internal, for the 3.11.2
            // vulnerability scanning row.
            List<Issue.CMMCLevel2IssueType> rm002deplist = new List<Issue.CMMCLevel2IssueType>() {
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulCritical,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityExternalVulMedium,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulCritical,
                Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeSecurityInternalVulMedium
            };
            // The three anti-virus and anti-spyware pairs (not installed, not up to date, not
            // enabled) go to the 3.14.2, 3.14.4 and 3.14.5 rows respectively.
            List<Issue.CMMCLevel1IssueType> si010deplist = new List<Issue.CMMCLevel1IssueType>() {
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotInstalled,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotInstalled
            };
            List<Issue.CMMCLevel1IssueType> si017deplist = new List<Issue.CMMCLevel1IssueType>() {
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotUpToDate,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotUpToDate
            };
            List<Issue.CMMCLevel1IssueType> si011deplist = new List<Issue.CMMCLevel1IssueType>() {
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiVirusNotEnabled,
                Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeAntiSpywareNotEnabled
            };


            ////////// ACCESS CONTROL ///////////
            bool hasCCWorksheet = CMMCAssessorChecklist.HasScoringSupplementWorksheetAndLevel2(surveys);

            // hasCCWorksheet, set just above from HasScoringSupplementWorksheetAndLevel2, gates
            // every NoCCW pair below. This first row, if written, lands on row 5. The leading 5 is
            // the DoD weight: when the final status is Not Implemented or Planned, the PlanRow's
            // result points are -5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC001, AC, AC001, ia002deplist));
            // 3.1.2 is checked through the ResponseIsNoAC004 level-1 issue type, with weight 5 and
            // no dependencies, so only its own result counts.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC004, AC, AC002));
            // Level-2 check for 3.1.3 with weight 1; no dependencies.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC020, AC, AC003));
            // Pattern used for every level-3 control. The level-3 row is built only when the
            // surveys reach level 3. Separately, when the scoring supplement applies, two level-2
            // rows follow that check the NoCCW No and NoCCW Planned issue types for the same
            // control text, even if the surveys stay below level 3. AddRow filters each of the
            // three on its own, so one control can appear up to three times.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC010, AC, AC004));
            }
            // The two NoCCW rows reuse the control text of the level-3 row. When both are written
            // they appear as consecutive rows with the same column B text.
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC010, AC, AC004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC010, AC, AC004));
            }

            // 3.1.5 with weight 3. The TooManyDomainAdmins level-2 check in ia008deplist can pull
            // a Yes down to No.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC005, AC, AC005, ia008deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC006, AC, AC006));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC011, AC, AC007));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC011, AC, AC007));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC011, AC, AC007));
            }

            // 3.1.8 (unsuccessful logon attempts) has the AccountLockoutDisabled check as its only
            // dependency.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC007, AC, AC008, ia005deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC002, AC, AC009));
            // 3.1.10 with both screen lockout checks as dependencies. A Planned result stays
            // Planned even when a dependency is No; only the see text changes.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC008, AC, AC010, ac008deplist));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC012, AC, AC011));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC012, AC, AC011));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC012, AC, AC011));
            }

            // 3.1.12 remote access monitoring: a level-2 row with weight 5, then the level-3 and
            // NoCCW rows for 3.1.13 with the same weight.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC014, AC, AC012));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC016, AC, AC013));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC016, AC, AC013));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC016, AC, AC013));
            }

            // 3.1.14 remote access routing, a level-2 row with weight 1, followed by the 3.1.15
            // pattern rows.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC015, AC, AC014));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC017, AC, AC015));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC017, AC, AC015));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC017, AC, AC015));
            }

            // 3.1.16 wireless authorization, weight 5, followed by 3.1.17 in the level-3 plus
            // NoCCW pattern.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC009, AC, AC016));
            if (HasLevel3(maxlevel))
            {
                // 3.1.17 level-3 row with the insecure Wi-Fi check as its dependency. The NoCCW
                // rows for the same control just below have no dependencies.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC022, AC, AC017, ac004deplist));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC022, AC, AC017));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC022, AC, AC017));
            }

            // 3.1.18 has no base level-1 or level-2 row. Without level 3 and without the scoring
            // supplement it produces nothing.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC013, AC, AC018));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC013, AC, AC018));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC013, AC, AC018));
            }

            if (HasLevel3(maxlevel))
            {
                // 3.1.19 mobile encryption uses weight 3 in the level-3 row and in both NoCCW
                // rows.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAC021, AC, AC019));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAC021, AC, AC019));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC021, AC, AC019));
            }

            // 3.1.20 external systems: a level-1 check with weight 1 and the complete lack of web
            // filtering as its dependency.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC018, AC, AC020, ac018deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAC003, AC, AC021));
            // Last access control row, for 3.1.22. The merge that follows closes the family.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoAC019, AC, AC022));

            // Closes the access control block. For example, with rows 5 to 12 written, areaDomain
            // is 13, so A5:A12 is merged and the start moves to 13.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// AWARENESS AND TRAINING ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT001, AT, AT001));
            // 3.2.2 uses the AT003 issue type with weight 5. 3.2.1 just above uses AT001 with the
            // same weight.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAT003, AT, AT002));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAT002, AT, AT003));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAT002, AT, AT003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAT002, AT, AT003));
            }
            // Closes awareness and training. With one written row no merge is made; with none, the
            // counters are simply reset.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// AUDIT AND ACCOUNTABILITY ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU004, AU, AU001));
            // 3.3.2 traceability with weight 3. The AU004 row just above checks 3.3.1 with weight
            // 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU001, AU, AU002));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU002, AU, AU003));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU002, AU, AU003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU002, AU, AU003));
            }
            // The remaining audit controls 3.3.4, 3.3.5, 3.3.6, 3.3.8 and 3.3.9 follow the level-3
            // plus NoCCW pattern. Only 3.3.7 below has a plain level-2 row.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU003, AU, AU004));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU003, AU, AU004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU003, AU, AU004));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU010, AU, AU005));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU010, AU, AU005));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU010, AU, AU005));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU011, AU, AU006));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU011, AU, AU006));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU011, AU, AU006));
            }
            // 3.3.7 clock synchronization: a level-2 row with weight 1, built no matter which
            // level the surveys reach.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoAU005, AU, AU007));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU007, AU, AU008));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU007, AU, AU008));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU007, AU, AU008));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoAU008, AU, AU009));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoAU008, AU, AU009));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedAU008, AU, AU009));
            }

            // Closes the audit family and moves the family start to the next free row.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// CONFIGURATION MANAGEMENT ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM001, CM, CM001, cm001deplist));
            // 3.4.2 security configuration settings, weight 5. The 3.4.1 row just above has the
            // disk space check as its dependency.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM004, CM, CM002));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM005, CM, CM003));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM006, CM, CM004));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM007, CM, CM005));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM007, CM, CM005));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM007, CM, CM005));
            }
            // 3.4.6 least functionality, with the insecure listening ports check as its
            // dependency; a No there turns a Yes into No.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM002, CM, CM006, cm002deplist));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM008, CM, CM007));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM008, CM, CM007));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM008, CM, CM007));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCM009, CM, CM008));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCM009, CM, CM008));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCM009, CM, CM008));
            }
            // 3.4.9 user-installed software, weight 1, is the last configuration management row.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCM003, CM, CM009));
            // Closes the configuration management family.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);


            ////////// IDENTIFICATION AND AUTHENTICATION ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA001, IA, IA001));
            // 3.5.2 authentication: a level-1 check with weight 5. 3.5.1 just above is also level
            // 1 with weight 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoIA002, IA, IA002));

            // 3.5.3 multifactor authentication gets up to three level-3 rows: the plain No check,
            // a partial check and a neither check.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA008, IA, IA003));
                // Partial result built with weight 3, while the other two use 5. CreatePlanRow has
                // already turned a No into Not Implemented and set the result points to -3; the
                // relabel below keeps those -3 points.
                PlanRow l3Row_ia3 = CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DPartial, IA, IA003);
                // Only a Not Implemented result is relabelled. Planned stays Planned, and
                // compliant results are still dropped by AddRow.
                if (l3Row_ia3.ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    // The new label makes AddRow choose CellPartialFormat for column C.
                    // Weaknesses, milestones and points stay as CreatePlanRow built them.
                    l3Row_ia3.ColCControlImplementationStatus = partiallyImplementedString();
                    
                }
                AddRow(ref rowsAdded, worksheet, ref areaDomain, l3Row_ia3);
                // The neither case keeps weight 5 and its Not Implemented label.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesIA008DNeither, IA, IA003));
            }
            if (hasCCWorksheet)
            {
                // Scoring supplement versions of 3.5.3: the NoCCW No and Planned rows plus the
                // partial and neither cases, so up to four more rows here.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA008, IA, IA003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA008, IA, IA003));
                // The same relabel as for the level-3 partial row: a Not Implemented result
                // becomes Partially Implemented, and the -3 points stay.
                PlanRow l2Row_ia3 = CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DPartial, IA, IA003);
                if (l2Row_ia3.ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    l2Row_ia3.ColCControlImplementationStatus = partiallyImplementedString();
                }
                AddRow(ref rowsAdded, worksheet, ref areaDomain, l2Row_ia3);
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesIA008DNeither, IA, IA003));
            }
            // 3.5.4, 3.5.5 and 3.5.6 follow the level-3 plus NoCCW pattern with weight 1.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA009, IA, IA004));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA009, IA, IA004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA009, IA, IA004));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA010, IA, IA005));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA010, IA, IA005));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA010, IA, IA005));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIA011, IA, IA006));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIA011, IA, IA006));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIA011, IA, IA006));
            }
            // 3.5.7 password complexity, with the complexity-not-enabled check as its dependency.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA003, IA, IA007, ia003deplist));
            // 3.5.8 password reuse depends on both password history checks: not enforced, and the
            // six-passwords check.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA004, IA, IA008, ia004deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA005, IA, IA009));
            // 3.5.10 stored and transmitted passwords carries weight 5; the other plain rows in
            // this family use 1.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA006, IA, IA010));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIA007, IA, IA011));
            // Closes the identification and authentication family.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);


            ////////// INCIDENT RESPONSE ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoIR001, IR, IR001));
            // 3.6.2 and 3.6.3 exist only as level-3 and NoCCW rows. Below level 3 and without the
            // supplement, incident response shows at most the 3.6.1 row.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR005, IR, IR002));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIR005, IR, IR002));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR005, IR, IR002));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoIR007, IR, IR003));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoIR007, IR, IR003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedIR007, IR, IR003));
            }
            // Closes incident response.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// MAINTENANCE ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA001, MA, MA001, ma001deplist));
            // 3.7.2 maintenance controls, weight 5. The 3.7.1 row just above has weight 3 and
            // depends on the six checks in ma001deplist.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA002, MA, MA002));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA005, MA, MA003));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMA005, MA, MA003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA005, MA, MA003));
            }
            if (HasLevel3(maxlevel))
            {
                // 3.7.4 diagnostic media, weight 3 in the level-3 row and in both NoCCW rows.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMA006, MA, MA004));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMA006, MA, MA004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMA006, MA, MA004));
            }
            // 3.7.5 nonlocal maintenance is checked through the MA003 issue type with weight 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA003, MA, MA005));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMA004, MA, MA006));
            // Closes the maintenance family.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// MEDIA PROTECTION ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP001, MP, MP001));
            // 3.8.2 media access, weight 3. 3.8.1 just above uses the same weight.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP002, MP, MP002));
            // 3.8.3 sanitization is a level-1 check with weight 5, between level-2 rows.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoMP006, MP, MP003));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP004, MP, MP004));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP004, MP, MP004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP004, MP, MP004));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP007, MP, MP005));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP007, MP, MP005));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP007, MP, MP005));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP008, MP, MP006));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP008, MP, MP006));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP008, MP, MP006));
            }
            // 3.8.7 removable media: a level-2 row with weight 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoMP003, MP, MP007));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoMP005, MP, MP008));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoMP005, MP, MP008));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedMP005, MP, MP008));
            }
            // 3.8.9 backup confidentiality is checked through the RE002 level-2 issue type.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRE002, MP, MP009));
            // Closes media protection.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// PERSONNEL SECURITY ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS001, PS, PS001));
            // 3.9.2 personnel actions, weight 5. The two personnel rows form a block of at most
            // two, which is merged only when both are written.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPS002, PS, PS002));
            // Closes personnel security.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// PHYSICAL PROTECTION ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE001, PE, PE001));
            // 3.10.2 facility monitoring is a level-2 row with weight 5, between level-1 checks.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoPE005, PE, PE002));
            // 3.10.3 to 3.10.5 are level-1 checks with weight 1.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE002, PE, PE003));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE003, PE, PE004));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoPE004, PE, PE005));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoPE006, PE, PE006));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoPE006, PE, PE006));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedPE006, PE, PE006));
            }
            // Closes physical protection.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// RISK MANAGEMENT ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM001, RA, RM001));
            // 3.11.2 vulnerability scanning has the four vulnerability findings as dependencies;
            // any No among them turns a Yes into No.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM002, RA, RM002, rm002deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoRM004, RA, RM003));
            // Closes risk management.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// SECURITY ASSESSMENT ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA002, CA, CA001));
            // 3.12.2 plans of action, weight 3. 3.12.1 just above has weight 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA003, CA, CA002));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoCA004, CA, CA003));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoCA004, CA, CA003));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedCA004, CA, CA003));
            }
            // 3.12.4 passes DOD_NA_POINT_VALUE, so its result points stay 0 whatever its status.
            // The row is still written when its status is Not Implemented or Planned.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(DOD_NA_POINT_VALUE, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoCA001, CA, CA004));
            // Closes the security assessment family.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);

            ////////// SYSTEM AND COMMUNICATIONS PROTECTION ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC016, SC, SC002));
            // 3.13.1 is a level-1 row just above. From here on, most system and communications
            // controls follow the level-3 plus NoCCW pattern.
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC004, SC, SC004));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC004, SC, SC004));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC004, SC, SC004));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC005, SC, SC005));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC005, SC, SC005));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC005, SC, SC005));
            }
            if (HasLevel3(maxlevel))
            {
                // 3.13.4 level-3 row, with the leaked protocols check as its dependency.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC006, SC, SC006, sc006deplist));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC006, SC, SC006));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC006, SC, SC006));
            }
            // 3.13.5 public subnetworks is a level-1 check with weight 5.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSC017, SC, SC007));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC007, SC, SC008));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC007, SC, SC008));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC007, SC, SC008));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC008, SC, SC009));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC008, SC, SC009));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC008, SC, SC009));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC009, SC, SC010));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC009, SC, SC010));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC009, SC, SC010));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC010, SC, SC011));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC010, SC, SC011));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC010, SC, SC011));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC011, SC, SC012));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC011, SC, SC012));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC011, SC, SC012));
            }
            if (HasLevel3(maxlevel))
            {
                // 3.13.11 FIPS cryptography: the plain No row with weight 5, then a partial row
                // with weight 3 that is relabelled below.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC003, SC, SC013));
                PlanRow l3Row_sc3 = CreateL3Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsYesSC003DPartial, SC, SC013);
                // A Not Implemented partial result becomes Partially Implemented, keeping its -3
                // points. Planned and compliant results are left as they are.
                if (l3Row_sc3.ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    l3Row_sc3.ColCControlImplementationStatus = partiallyImplementedString();
                }
                AddRow(ref rowsAdded, worksheet, ref areaDomain, l3Row_sc3);
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC003, SC, SC013));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC003, SC, SC013));
                // Scoring supplement partial case for 3.13.11, with the same relabel.
                PlanRow l2Row_sc3 = CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DPartial, SC, SC013);
                if (l2Row_sc3.ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    l2Row_sc3.ColCControlImplementationStatus = partiallyImplementedString();
                }
                AddRow(ref rowsAdded, worksheet, ref areaDomain, l2Row_sc3);
                // Three more supplement cases for 3.13.11 (not FIPS validated, no cryptography,
                // none), each with weight 5. Together with the two NoCCW rows and the partial row,
                // this control can add six rows here.
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNotFipsValidated, SC, SC013));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNoCrypto, SC, SC013));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsYesSC003DNone, SC, SC013));
            }
            // 3.13.12 collaborative devices: a level-2 row with weight 1.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSC001, SC, SC014));
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC012, SC, SC015));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC012, SC, SC015));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC012, SC, SC015));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC013, SC, SC016));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC013, SC, SC016));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC013, SC, SC016));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC014, SC, SC017));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC014, SC, SC017));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC014, SC, SC017));
            }
            if (HasLevel3(maxlevel))
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL3Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel3IssueType.CMMCLevel3IssueTypeResponseIsNoSC015, SC, SC018));
            }
            if (hasCCWorksheet)
            {
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsNoSC015, SC, SC018));
                AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(1, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeNoCCWResponseIsPlannedSC015, SC, SC018));
            }
            // Closes system and communications protection.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);
            ////////// SYSTEM AND INFORMATION INTEGRITY ///////////
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI008, SI, SI001));
            // 3.14.2 malicious code protection depends on the anti-virus and anti-spyware
            // not-installed checks.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI010, SI, SI002, si010deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI009, SI, SI003));
            // 3.14.4 depends on the two not-up-to-date checks.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI017, SI, SI004, si017deplist));
            // 3.14.5 has weight 3 and depends on the two not-enabled checks.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL1Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel1IssueType.CMMCLevel1IssueTypeResponseIsNoSI011, SI, SI005, si011deplist));
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(5, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI012, SI, SI006));
            // 3.14.7 is the last control row of the sheet.
            AddRow(ref rowsAdded, worksheet, ref areaDomain, CreateL2Row(3, _reportStyle, ad, sa, surveys, ovb, wifiScans, savedServices, Issue.CMMCLevel2IssueType.CMMCLevel2IssueTypeResponseIsNoSI013, SI, SI007));
            // Closes the system and information integrity family and with it the table.
            MergeDomainCellsA(ref rowsAdded, ref startareaDomain, ref areaDomain, ref worksheet);
            ///END CHECK LIST METHODS

            
        }

        /// <summary>
        /// Merges column A over the rows a family wrote, then starts the next family. row is the
        /// next free row, so the family's rows run from startareaDomain to row - 1. Both paths
        /// reset the start and the counter, so this has to be called exactly once after each
        /// family.
        /// </summary>
        public static void MergeDomainCellsA(ref int rowsAdded, ref int startareaDomain, ref int row, ref Independentsoft.Office.Spreadsheet.Worksheet worksheet)
        {
            // True when exactly one row was written. For example, start 20 and row 21 means a
            // single cell, which needs no merge.
            if (startareaDomain == (row - 1)) // nothing added in the last run
            {
                startareaDomain = row; // reset start of area domain
                rowsAdded = 0; // reset counter
            }
            else
            {
                // For two or more rows: start 20, row 23 and rowsAdded 3 give A20:A22. With zero
                // rows, row equals start and rowsAdded is 0, so nothing is merged and only the
                // reset below runs.
                if (rowsAdded >= 2)
                {
                    // Every row's column A already holds the same family text, and the merged
                    // range shows the top cell's value.
                    var leftDomainCellsMergedCell = new Independentsoft.Office.Spreadsheet.MergedCell("A" + startareaDomain.ToString() + ":A" + (row - 1).ToString());
                    worksheet.MergedCells.Add(leftDomainCellsMergedCell);
                }
                // The next family begins at the next free row.
                startareaDomain = row; // reset start of area domain
                rowsAdded = 0; // reset counter
            }
        }
        /// <summary>
        /// Level-3 rows are included when the highest survey level is 3 or more.
        /// </summary>
        public bool HasLevel3(int maxlevel)
        {
            return maxlevel >= 3;
        }

       
        /// <summary>
        /// Builds the PlanRow for one level-1 check. The base status comes from
        /// GetL1InComplianceString. If deplist has entries, each dependency is checked into the
        /// same weakness and recommendation lists, and their statuses adjust the base one.
        /// CreatePlanRow then turns the outcome into column values and points. CreateL2Row and
        /// CreateL3Row follow the same steps for their levels.
        /// </summary>
        public PlanRow CreateL1Row(int dodPointValue, IReportStyle reportStyle, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, string[] savedServices, Issue.CMMCLevel1IssueType issueType, string controlFamily, string controlNumber, List<Issue.CMMCLevel1IssueType> deplist = null)
        {
            string plannedResponse = "";
            string mainIssueRecommendation = "";
            string controlDesc = controlNumber;
            List<string> other_weaknessesIssuesTexts = new List<string>();
            List<string> dependentIssuesRecommendations = new List<string>();
            // The values passed by ref collect the weakness texts, the planned response, the main
            // recommendation and all recommendations; CreatePlanRow formats them later.
            string inComplianceString = GetL1InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType, savedServices, ref other_weaknessesIssuesTexts, ref plannedResponse, ref mainIssueRecommendation, ref dependentIssuesRecommendations);

            // console log its values
            string seeString = "";
            // Values from before the dependencies are kept only to compare against in the trace
            // calls below.
            string preDependenciesInComplianceString = inComplianceString;
            string preDependenciesSeeString = seeString;
            LogCMMCPOAMR("\n" + controlDesc + "\n");
            string whichIssue = System.Enum.GetName(typeof(Issue.CMMCLevel1IssueType), issueType);
            if (deplist != null)
            {
                LogCMMCPOAMR("WS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            else
            {
                LogCMMCPOAMR("NONAMSAMWS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            // console log its values
            // HANDLE NAMSAM
            if (deplist != null)
            {
                // An empty list behaves like null: the base status is kept.
                if (deplist.Count > 0)
                {
                    // update if No
                    List<string> depIssueStrings = new List<string>();
                    Dictionary<Issue.CMMCLevel1IssueType, string> depIssStrDict = new Dictionary<Issue.CMMCLevel1IssueType, string>();
                    foreach (Issue.CMMCLevel1IssueType depIssType in deplist)
                    {
                        string depSeeString = "";
                        // Dependencies share the weakness list, the recommendation list and
                        // plannedResponse, so their issue texts and recommendations join this row,
                        // and a planned dependency can replace plannedResponse. depSeeString takes
                        // the main recommendation slot, so the control's own main recommendation
                        // is not overwritten.
                        string depInComplianceString = GetL1InComplianceString(ad, sa, surveys, ovb, wifiScans, depIssType, savedServices, ref other_weaknessesIssuesTexts, ref plannedResponse, ref depSeeString, ref dependentIssuesRecommendations);
                        // Statuses are collected in list order. For the merge, only whether a
                        // given status is present matters, not how often or where.
                        depIssueStrings.Add(depInComplianceString); // collect consequent issues
                        try
                        {
                            // Keyed by issue type; assigning through the indexer overwrites an
                            // entry for a repeated type.
                            depIssStrDict[depIssType] = depInComplianceString;
                        }
                        catch (Exception)
                        {
                        }
                        string depIssueText = System.Enum.GetName(typeof(Issue.CMMCLevel1IssueType), depIssType);
                        LogCMMCPOAMR("NAMSAM: " + depIssueText + "\t" + depInComplianceString + "\n");
                    }
                    // Applies the dependency rules. For example, a base Yes with one dependency at
                    // No becomes No, which CreatePlanRow then writes as Not Implemented, so the
                    // row appears.
                    UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref inComplianceString, ref seeString, depIssueStrings);
                    
                    // console log its values
                    LogCMMCPOAMR("AFTERNAMSAM: " + whichIssue + " " + inComplianceString + " " + seeString + "\n");
                    if (preDependenciesInComplianceString != inComplianceString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM IN COMPLIANCE CHANGED\n");
                    }
                    if (preDependenciesSeeString != seeString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM SEE STRING CHANGED\n");
                    }
                }
            }

            // Builds the row from the merged status and the shared lists. Weaknesses from
            // dependencies appear in column D even when the status stayed Yes, but AddRow drops
            // such a row anyway.
            PlanRow row = CreatePlanRow(dodPointValue, reportStyle, surveys, inComplianceString, controlFamily, controlNumber, other_weaknessesIssuesTexts, plannedResponse, mainIssueRecommendation, dependentIssuesRecommendations);

            return row;
        }

        public static PlanRow CreatePlanRow(int dodPointValue, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, string inComplianceString, string controlFamily, string controlNumber, List<string> weaknessesIssuesTexts, string plannedResponse, string mainIssueRecommendation, List<string> dependentIssuesRecommendations)
        {
            string id_response = inComplianceString;

            string weaknesses_row_string = "";
            // Joins the non-empty weakness texts with a blank line between them and adds a period
            // where one is missing. For example, ["Port open", "", "Weak."] gives "Port open."
            // then two line breaks then "Weak.".
            foreach (string weaknessesIssuesText in weaknessesIssuesTexts)
            {
                if(!String.IsNullOrEmpty(weaknessesIssuesText))
                {
                    if (!weaknessesIssuesText.EndsWith("."))
                    {
                        weaknesses_row_string = weaknesses_row_string + Environment.NewLine + Environment.NewLine + weaknessesIssuesText + ".";
                    } else {
                        weaknesses_row_string = weaknesses_row_string + Environment.NewLine + Environment.NewLine + weaknessesIssuesText;
                    }
                }
                
            }
            // Trim removes the two line breaks that the loop puts before the first text.
            weaknesses_row_string = weaknesses_row_string.Trim();

            string remedial_response = weaknesses_row_string; // effectively same
            // The main recommendation comes first, then each other non-empty recommendation that
            // differs from it. The Get methods also put the main one into the list, and the
            // inequality test keeps it from appearing twice.
            string recommendation_string = mainIssueRecommendation;
            foreach (string recommendation in dependentIssuesRecommendations)
            {
                if (!String.IsNullOrEmpty(recommendation))
                {
                    if (mainIssueRecommendation != recommendation)
                    {
                        recommendation_string = recommendation_string + Environment.NewLine + Environment.NewLine + recommendation;
                    }
                }

            }
            recommendation_string = recommendation_string.Trim();
            // The responsible office text is the SI004 answer from the system and information
            // integrity worksheet, and it is the same for every row.
            Survey.Model.Survey cmmcSysInfoIntSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Information Integrity Worksheet").FirstOrDefault();
            string si004 = SurveyHelper.GetTopicOrFollowupTopicResponse(cmmcSysInfoIntSurvey, "SI004");
            string responsible_organisation_desc = si004;

            // Column F text is the S22 key, whose English text is Unfunded, for every row.
            String CrossRefStr = IL8NHelper._getstring(category, "S22",//Unfunded
                            "Unfunded");
            // The scheduled date is always 30 days after generation, for example day 1 gives day
            // 31, formatted with the style's date format.
            DateTime schedule_date = DateTime.Now.AddDays(30);
            string scheduled_completion_date = schedule_date.ToString(reportStyle.DateFormat);
            string NotImplemented = IL8NHelper._getstring(category, "S25", //Not Implemented
                "Not Implemented");
            string milestones = "";
            // No becomes Not Implemented, and its milestones are the recommendations. Planned
            // keeps its label and uses the planned response from the survey. Any other status gets
            // empty milestones, and AddRow later skips that row.
            if (inComplianceString == noString())
            {
                milestones = recommendation_string;
                id_response = NotImplemented;
            }
            else if (inComplianceString == plannedString())
            {
                milestones = plannedResponse; // description of when responses are set to Planned
            }
            string changes_to_milestones = "";
            string ViaSecurityAssessment = IL8NHelper._getstring(category, "S21", //Via security and risk assessment
                "Via security and risk assessment");
            string Ongoing = IL8NHelper._getstring(category, "S19", //Ongoing
                "Ongoing");


            // Result points are 0 unless the row is a gap. A weight of 5 with a status of Not
            // Implemented or Planned gives -5; the N/A sentinel always gives 0.
            int pointvalue = 0;

            if (dodPointValue != DOD_NA_POINT_VALUE)
            {
                // Compared after the No-to-Not Implemented conversion above, so a No result counts
                // here too.
                if (id_response.Equals(notImplementedString()) || id_response.Equals(plannedString()))
                {
                    pointvalue = 0 - dodPointValue;
                }
              
            }

            // Argument order matters: weaknesses fill column D, responsible office E, resource
            // estimate F, date G, milestones H, changes I, source J and status K.
            return new PlanRow(dodPointValue, pointvalue, controlFamily, controlNumber, id_response, remedial_response, responsible_organisation_desc, CrossRefStr, scheduled_completion_date, milestones, changes_to_milestones, ViaSecurityAssessment, Ongoing);
        }
        /// <summary>
        /// Status strings are localized lookups, and every comparison in the report is made on
        /// these texts. Their keys must therefore produce distinct text for the statuses to be told
        /// apart.
        /// </summary>
        public static string yesString()
        {
            return IL8NHelper._getstring("CMMCAssessorChecklist", "S213", //Yes
                "Yes");
        }
        public static string noString()
        {
            return IL8NHelper._getstring("CMMCAssessorChecklist", "S214", //No
                "No");
        }
        /// <summary>
        /// Same category and key as the NotImplemented text in CreatePlanRow, which lets AddRow
        /// recognise rows converted from No.
        /// </summary>
        public static string notImplementedString()
        {
            return IL8NHelper._getstring(category, "S25", //Not Implemented
                "Not Implemented");
        }
        /// <summary>
        /// In this file, only the relabel steps for 3.5.3 and 3.13.11 in GenerateChecklistItems
        /// assign this status to a row.
        /// </summary>
        public static string partiallyImplementedString()
        {
            return IL8NHelper._getstring(category, "S153", //Partially Implemented
                "Partially Implemented");
        }
        public static string NAString()
        {
            return IL8NHelper._getstring("CMMCAssessorChecklist", "S215", //N/A
                "N/A");
        }
        public static string yesWCcwString()
        {
            return IL8NHelper._getstring("CMMCAssessorChecklist", "S216", //Yes w/CCW
                "Yes w/CCW");
        }
        /// <summary>
        /// Planned comes from the checklist category. This report's own S26 Planned text is a
        /// separate key and is not used for comparisons.
        /// </summary>
        public static string plannedString()
        {
            return IL8NHelper._getstring("CMMCAssessorChecklist", "S217", //Planned
                "Planned");
        }

        /// <summary>
        /// Merges dependency statuses into a control's status and sets a see text. Yes drops to No
        /// if any dependency is No; otherwise it becomes Yes w/CCW if any dependency is Yes w/CCW.
        /// Yes w/CCW drops to No when any dependency is No. No, N/A and Planned keep their status
        /// and only get a see text. An empty or other status is left unchanged.
        /// </summary>
        public static void UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref string inComplianceString, ref string seeString, List<string> depInComplianceStrings)
        {

            string seeRiskTreatmentPlan = IL8NHelper._getstring("CMMCAssessorChecklist", "S236", //See Risk Treatment Plan.
                "See Risk Treatment Plan.");

            string seeRiskTreatmentPlanCCW = IL8NHelper._getstring("CMMCAssessorChecklist", "S237", //See Risk Treatment Plan and Compensating Controls Worksheet.
                "See Risk Treatment Plan and Compensating Controls Worksheet.");

            // For example, a base Yes with dependencies [Yes, Yes w/CCW] becomes Yes w/CCW with
            // the compensating controls see text. [Yes w/CCW, No] makes it No, because No is
            // checked first.
            if (inComplianceString.Equals(yesString()))
            {
                if (depInComplianceStrings.Contains(noString()))
                {
                    inComplianceString = noString();
                    seeString = seeRiskTreatmentPlan;
                }
                else if (!depInComplianceStrings.Contains(noString()))
                {
                    if (depInComplianceStrings.Contains(yesWCcwString()))
                    {
                        inComplianceString = yesWCcwString();
                        seeString = seeRiskTreatmentPlanCCW;
                    }
                }
            }
            else if (inComplianceString.Equals(noString()))
            {
                // A No stays No; when any dependency is Yes w/CCW, the see text points to the
                // compensating controls worksheet.
                if (depInComplianceStrings.Contains(yesWCcwString()))
                {
                    seeString = seeRiskTreatmentPlanCCW;
                }
            }
            else if (inComplianceString.Equals(NAString()))
            {
                // N/A keeps its status; only the see text changes when a dependency is
                // compensated.
                if (depInComplianceStrings.Contains(yesWCcwString()))
                {
                    seeString = seeRiskTreatmentPlanCCW;
                }
            }
            else if (inComplianceString.Equals(plannedString()))
            {
                // Planned never changes status. A No dependency gives the plain see text;
                // otherwise a Yes w/CCW dependency gives the compensating one.
                if (depInComplianceStrings.Contains(noString()))
                {
                    seeString = seeRiskTreatmentPlan;
                }
                else if (!depInComplianceStrings.Contains(noString()))
                {
                    if (depInComplianceStrings.Contains(yesWCcwString()))
                    {
                        inComplianceString = plannedString();
                        seeString = seeRiskTreatmentPlanCCW;
                    }
                }
            }
            else if (inComplianceString.Equals(yesWCcwString()))
            {
                // A compensated control is downgraded to No when any dependency is No; the see
                // text is left unchanged.
                if (depInComplianceStrings.Contains(noString()))
                {
                    inComplianceString = noString();
                }
            }


        }
        

        /// <summary>
        /// Level-2 counterpart of CreateL1Row, with the same flow using GetL2InComplianceString and
        /// level-2 dependency types. Most controls and all NoCCW supplement rows in the checklist
        /// go through here.
        /// </summary>
        public PlanRow CreateL2Row(int dodPointValue, IReportStyle reportStyle, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, string[] savedServices, Issue.CMMCLevel2IssueType issueType, string controlFamily, string controlNumber, List<Issue.CMMCLevel2IssueType> deplist = null)
        {
            
            string controlDesc = controlNumber;
            List<string> weaknessesIssuesTexts = new List<string>();
            List<string> dependentIssuesRecommendations = new List<string>();
            string plannedResponse = "";
            string mainIssueRecommendation = "";
            string inComplianceString = GetL2InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType, ref weaknessesIssuesTexts, ref plannedResponse, ref mainIssueRecommendation, ref dependentIssuesRecommendations);
            // console log its values
            string seeString = "";
            string preDependenciesInComplianceString = inComplianceString;
            string preDependenciesSeeString = seeString;
            LogCMMCPOAMR("\n" + controlDesc + "\n");
            string whichIssue = System.Enum.GetName(typeof(Issue.CMMCLevel2IssueType), issueType);
            if (deplist != null)
            {
                LogCMMCPOAMR("WS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            else
            {
                LogCMMCPOAMR("NONAMSAMWS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            // console log its values
            // HANDLE NAMSAM
            if (deplist != null)
            {
                if (deplist.Count > 0)
                {
                    // update if No
                    List<string> depIssueStrings = new List<string>();
                    Dictionary<Issue.CMMCLevel2IssueType, string> depIssStrDict = new Dictionary<Issue.CMMCLevel2IssueType, string>();
                    foreach (Issue.CMMCLevel2IssueType depIssType in deplist)
                    {
                        string depSeeString = "";
                        // Same sharing as in CreateL1Row: dependency issue texts and
                        // recommendations join this row's lists, and depSeeString takes the main
                        // recommendation slot.
                        string depInComplianceString = GetL2InComplianceString(ad, sa, surveys, ovb, wifiScans, depIssType, ref weaknessesIssuesTexts, ref plannedResponse, ref depSeeString, ref dependentIssuesRecommendations);
                        depIssueStrings.Add(depInComplianceString); // collect consequent issues
                        try
                        {
                            depIssStrDict[depIssType] = depInComplianceString;
                        }
                        catch (Exception)
                        {
                        }
                        string depIssueText = System.Enum.GetName(typeof(Issue.CMMCLevel2IssueType), depIssType);
                        LogCMMCPOAMR("NAMSAM: " + depIssueText + " " + depInComplianceString + "\n");
                    }
                    // For example, a level-2 Yes for 3.1.5 whose TooManyDomainAdmins dependency is
                    // No ends as No and is written as Not Implemented.
                    UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref inComplianceString, ref seeString, depIssueStrings);

                    // console log its values
                    LogCMMCPOAMR("AFTERNAMSAM: " + whichIssue + " " + inComplianceString + " " + seeString + "\n");
                    if (preDependenciesInComplianceString != inComplianceString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM IN COMPLIANCE CHANGED\n");
                    }
                    if (preDependenciesSeeString != seeString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM SEE STRING CHANGED\n");
                    }
                }
            }
            PlanRow row = CreatePlanRow(dodPointValue, reportStyle, surveys, inComplianceString, controlFamily, controlNumber, weaknessesIssuesTexts, plannedResponse, mainIssueRecommendation, dependentIssuesRecommendations);
            return row;
        }

        /// <summary>
        /// Level-3 counterpart, also used for the partial and neither rows whose statuses
        /// GenerateChecklistItems may relabel after this returns.
        /// </summary>
        public PlanRow CreateL3Row(int dodPointValue, IReportStyle reportStyle, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, string[] savedServices, Issue.CMMCLevel3IssueType issueType, string controlFamily, string controlNumber, List<Issue.CMMCLevel3IssueType> deplist = null)
        {

            string controlDesc = controlNumber;
            List<string> weaknessesIssuesTexts = new List<string>();
            List<string> dependentIssuesRecommendations = new List<string>();
            string plannedResponse = "";
            string mainIssueRecommendation = "";
            string inComplianceString = GetL3InComplianceString(ad, sa, surveys, ovb, wifiScans, issueType, ref weaknessesIssuesTexts, ref plannedResponse, ref mainIssueRecommendation, ref dependentIssuesRecommendations);
            // console log its values
            string seeString = "";
            string preDependenciesInComplianceString = inComplianceString;
            string preDependenciesSeeString = seeString;
            LogCMMCPOAMR("\n" + controlDesc + "\n");
            string whichIssue = System.Enum.GetName(typeof(Issue.CMMCLevel3IssueType), issueType);
            if (deplist != null)
            {
                LogCMMCPOAMR("WS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            else
            {
                LogCMMCPOAMR("NONAMSAMWS: " + whichIssue + "\t" + inComplianceString + "\t" + seeString + "\n");
            }
            // console log its values
            // HANDLE NAMSAM
            if (deplist != null)
            {
                if (deplist.Count > 0)
                {
                    // update if No
                    List<string> depIssueStrings = new List<string>();
                    Dictionary<Issue.CMMCLevel3IssueType, string> depIssStrDict = new Dictionary<Issue.CMMCLevel3IssueType, string>();
                    foreach (Issue.CMMCLevel3IssueType depIssType in deplist)
                    {
                        string depSeeString = "";
                        // Dependency checks for the level-3 row, with the same list sharing as in
                        // the other levels.
                        string depInComplianceString = GetL3InComplianceString(ad, sa, surveys, ovb, wifiScans, depIssType, ref weaknessesIssuesTexts, ref plannedResponse, ref depSeeString, ref dependentIssuesRecommendations);
                        depIssueStrings.Add(depInComplianceString); // collect consequent issues
                        try
                        {
                            depIssStrDict[depIssType] = depInComplianceString;
                        }
                        catch (Exception)
                        {
                        }
                        string depIssueText = System.Enum.GetName(typeof(Issue.CMMCLevel3IssueType), depIssType);
                        LogCMMCPOAMR("NAMSAM: " + depIssueText + " " + depInComplianceString + "\n");
                    }
                    UpdateInComplianceAndSeeStringsUsingDependencyComplianceStrings(ref inComplianceString, ref seeString, depIssueStrings);

                    // console log its values
                    LogCMMCPOAMR("AFTERNAMSAM: " + whichIssue + " " + inComplianceString + " " + seeString + "\n");
                    if (preDependenciesInComplianceString != inComplianceString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM IN COMPLIANCE CHANGED\n");
                    }
                    if (preDependenciesSeeString != seeString)
                    {
                        LogCMMCPOAMR("AFTERNAMSAM SEE STRING CHANGED\n");
                    }
                }
            }
            bool ovrd = false;

            // Builds the row the same way as the other levels; any partial relabel happens in the
            // caller afterwards.
            PlanRow row = CreatePlanRow(dodPointValue, reportStyle, surveys, inComplianceString, controlFamily, controlNumber, weaknessesIssuesTexts, plannedResponse, mainIssueRecommendation, dependentIssuesRecommendations);

            return row;
        }

        /// <summary>
        /// Writes a PlanRow into columns A to K of the given row and advances both counters, but
        /// only for gap statuses. Any other status leaves the sheet and the counters untouched,
        /// which keeps written rows contiguous even when controls are skipped.
        /// </summary>
        private void AddRow(ref int rowsAdded, Independentsoft.Office.Spreadsheet.Worksheet worksheet, ref int row, PlanRow crow)
        {
            // Statuses that reach the sheet are Not Implemented, Planned and Partially
            // Implemented. Yes, Yes w/CCW, N/A and the empty string are dropped here.
            if (crow.ColCControlImplementationStatus.Equals(notImplementedString()) || crow.ColCControlImplementationStatus.Equals(plannedString()) || crow.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
            {
                // Cells are set by address, for example "A" + 7 gives A7, so row must be the next
                // free row when this runs.
                worksheet["A" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColAControlFamily) { Format = ColumnCMMCCol1Format };
                string colBVal = crow.ColBControlNumber;
                string colBMain = colBVal;
                string colBSub = "";
                // Splits at the first colon: "3.1.1: Limit access" gives main "3.1.1:" and sub "
                // Limit access". Without a colon, the whole text is the main part and the sub part
                // is empty.
                if (crow.ColBControlNumber.Contains(":"))
                {
                    int indexOfColon = colBVal.IndexOf(':');
                    colBMain = colBVal.Substring(0, indexOfColon + 1);
                    colBSub = colBVal.Substring(indexOfColon + 1);
                }
                // Both parts are empty only when the control text is empty; a plain empty cell is
                // written instead of a rich text cell.
                if (string.IsNullOrEmpty(colBMain) && string.IsNullOrEmpty(colBSub))
                {
                    worksheet["B" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell("") { Format = CellDefaultFormat };
                }
                else
                {
                    // Rich text cell with the control number in bold and the description in plain
                    // text.
                    worksheet["B" + row.ToString()] = GetRichCell(colBMain, colBSub, CellDefaultFormat);
                }
                // Column C's format is chosen from its text; a text that matches none of the
                // branches keeps the default format.
                var implementationStyle = CellDefaultFormat;
                if (crow.ColCControlImplementationStatus.Equals(yesString()))
                {
                    implementationStyle = CellYesFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(noString()))
                {
                    implementationStyle = CellNoFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(notImplementedString()))
                {
                    implementationStyle = CellNoFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(partiallyImplementedString()))
                {
                    implementationStyle = CellPartialFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(NAString()))
                {
                    implementationStyle = CellNAFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(yesWCcwString()))
                {
                    implementationStyle = CellCCWFormat;
                }
                else if (crow.ColCControlImplementationStatus.Equals(plannedString()))
                {
                    implementationStyle = CellPlannedFormat;
                }
                worksheet["C" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColCControlImplementationStatus) { Format = implementationStyle };
                // Weaknesses go in red, the date in red and centered, the milestones in green
                // bold, and the remaining text columns in the plain formats.
                worksheet["D" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColDWeaknesses) { Format = IssuesFormat };
                worksheet["E" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColEResponsibleOfficeOrganization) { Format = CellDefaultFormat };
                worksheet["F" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColFResourceEstimate) { Format = CellDefaultFormatCentered };
                worksheet["G" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColGScheduledCompletionDate) { Format = IssuesFormatCentered };
                worksheet["H" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColHMilestonesWithInterimCompletionDates) { Format = GreenBoldFormat };
                worksheet["I" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColIChangesToMileStones) { Format = CellDefaultFormat };
                worksheet["J" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColJHowWasTheWeaknessIdentified) { Format = CellDefaultFormat };
                worksheet["K" + row.ToString()] = new Independentsoft.Office.Spreadsheet.Cell(crow.ColKStatusOngoingOrComplete) { Format = CellDefaultFormatCentered };
                // The counters advance only after the row has been written, so the next written
                // row follows directly below.
                row++;
                rowsAdded++;
            }
        }
        /// <summary>
        /// Holder for one sheet row. ColA to ColK map one to one onto columns A to K in AddRow. It
        /// also carries the weight and the resulting points, which AddRow does not write.
        /// </summary>
        public class PlanRow
        {
            public string ColAControlFamily = "";
            public string ColBControlNumber = "";
            public string ColCControlImplementationStatus = "";
            public string ColDWeaknesses = "";
            public string ColEResponsibleOfficeOrganization = "";
            public string ColFResourceEstimate = "";
            public string ColGScheduledCompletionDate = "";
            public string ColHMilestonesWithInterimCompletionDates = "";
            public string ColIChangesToMileStones = "";
            public string ColJHowWasTheWeaknessIdentified = "";
            public string ColKStatusOngoingOrComplete = "";
            /// <summary>
            /// Weight given by the caller: 5, 3, 1 or the N/A sentinel.
            /// </summary>
            public int DodPointValue = 0;
            /// <summary>
            /// Negated weight for gap statuses, otherwise 0; for example, weight 3 with Planned
            /// gives -3.
            /// </summary>
            public int ResultDodPointValue = 0;
            public string DodComment = "";
            public PlanRow(int dodPointValue, int resultDodPointValue, string controlFamily, string controlNumber, string controlImplementationStatus, string weaknesses, string responsibleOfficeOrganization, string resourceEstimate, string scheduledCompletionDate, string milestonesWithInterimCompletionDates, string changesToMileStones, string howWasTheWeaknessIdentified, string statusOngoingOrComplete)
            {
                this.ColAControlFamily = controlFamily;
                this.ColBControlNumber = controlNumber;
                this.ColCControlImplementationStatus = controlImplementationStatus;
                this.ColDWeaknesses = weaknesses;
                this.ColEResponsibleOfficeOrganization = responsibleOfficeOrganization;
                this.ColFResourceEstimate = resourceEstimate;
                this.ColGScheduledCompletionDate = scheduledCompletionDate;
                this.ColHMilestonesWithInterimCompletionDates = milestonesWithInterimCompletionDates;
                this.ColIChangesToMileStones = changesToMileStones;
                this.ColJHowWasTheWeaknessIdentified = howWasTheWeaknessIdentified;
                this.ColKStatusOngoingOrComplete = statusOngoingOrComplete;
                this.DodPointValue = dodPointValue;
                this.ResultDodPointValue = resultDodPointValue;
            }
        }
        /// <summary>
        /// Decides the status of one level-1 issue and adds its issue text and recommendation to
        /// the shared lists. Later steps override earlier ones: Yes or No from the issue check,
        /// then Yes w/CCW if mitigated, then Planned, then N/A if the issue is not applicable or
        /// its type reads NoControlRequirements. Returns the status text.
        /// </summary>
        public string GetL1InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel1IssueType issueType, string[] savedServices, ref List<string> weaknessesIssuesTexts, ref string plannedResponse, ref string mainIssueRecommendation, ref List<string> dependentIssuesRecommendations)
        {
            string inComplianceString = "";
            // A new detail object for each call. HasIssueLevel1 and the mitigation check fill it
            // through ref, and the steps below read its fields.
            CmmcIssueDetail issueDetail = new CmmcIssueDetail();
            issueDetail.IssueLevel1Type = issueType;
            // Fresh empty fixed and planned lists for each check.
            List<string> emptyFixed = new List<string>();
            List<string> emptyPlanned = new List<string>();
            // Only the level-1 check receives savedServices; the last argument is null.
            bool isIssue = Issue.HasIssueLevel1(ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned, savedServices, null);
            if (isIssue)
            {
                inComplianceString = noString();
                // The Contains checks keep an identical text from being listed twice when
                // dependencies report the same issue.
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                // Set only when an issue is found. A dependency call passes a throwaway string
                // here.
                mainIssueRecommendation = issueDetail.Recommendation;
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
            }
            else
            {
                // yes
                inComplianceString = yesString();
            }
            // The fallback code is the enum name, for example
            // "CMMCLevel1IssueTypeResponseIsNoAC001". It is used for the mitigation lookup and for
            // choosing the planned-response survey.
            if (string.IsNullOrEmpty(issueDetail.IssueCodeId))
            {
                issueDetail.IssueCodeId = System.Enum.GetName( typeof(Issue.CMMCLevel1IssueType), issueType );
            }
            // The Compensating Control Worksheet, or null when the surveys contain none; it is
            // passed on unchanged.
            Survey.Model.Survey survey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
            // A mitigated issue becomes Yes w/CCW even when the check above found it. Planned and
            // N/A below still take precedence.
            if (Issue.isL1CmmcIssueMitigated(issueDetail.IssueCodeId, survey, ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned))
            {
                inComplianceString = yesWCcwString();
            }
            // Planned overrides Yes, No and Yes w/CCW. Its issue text and recommendation are still
            // collected so the row explains the gap, but mainIssueRecommendation is not changed.
            if (issueDetail.Planned)
            {
                inComplianceString = plannedString();
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
                if (!String.IsNullOrEmpty(issueDetail.RelevantTopicId))
                {
                    // The planned answer sits in the follow-up topic with ".B" appended; for
                    // example, a relevant topic AC010 is read as AC010.B.
                    string plannedResponseTopicIdB = issueDetail.RelevantTopicId + ".B";
                    // The survey is chosen by issue code and topic prefix; see
                    // GetRelevantSurveyFromTopicId.
                    Survey.Model.Survey relevantSurvey = GetRelevantSurveyFromTopicId(surveys, issueDetail.RelevantTopicId, issueDetail.IssueCodeId);
                    string plannedResponseStr = SurveyHelper.GetTopicOrFollowupTopicResponse(relevantSurvey, plannedResponseTopicIdB);
                    if (!String.IsNullOrEmpty(plannedResponseStr))
                    {
                        // An empty answer keeps any earlier planned response, including one set by
                        // another check for the same row.
                        plannedResponse = plannedResponseStr;
                    }
                }
            }
            // Not applicable overrides every earlier result, including Planned.
            if (issueDetail.NotApplicable)
            {
                inComplianceString = NAString();
            }
            // Because issueDetail passes through the checks by ref, its type can read
            // NoControlRequirements here even though the caller passed a different type.
            if (issueDetail.IssueLevel1Type == Issue.CMMCLevel1IssueType.NoControlRequirements) // overwrite them all with this since they are overridden in the control worksheet
            {
                inComplianceString = NAString();
            }
            // The returned text is one of the checklist status strings; the row builders compare
            // it against the same strings.
            return inComplianceString;
        }
        /// <summary>
        /// Level-2 version of GetL1InComplianceString with the same override order. Its issue check
        /// takes null, false and null as extra arguments, where the level-1 check takes
        /// savedServices and null.
        /// </summary>
        public string GetL2InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel2IssueType issueType, ref List<string> weaknessesIssuesTexts, ref string plannedResponse, ref string mainIssueRecommendation, ref List<string> dependentIssuesRecommendations)
        {
            string inComplianceString = "";
            CmmcIssueDetail issueDetail = new CmmcIssueDetail();
            issueDetail.IssueLevel2Type = issueType;
            List<string> emptyFixed = new List<string>();
            List<string> emptyPlanned = new List<string>();
            bool isIssue = Issue.HasIssueLevel2(ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned, null, false, null);
            if (isIssue)
            {
                inComplianceString = noString();
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                mainIssueRecommendation = issueDetail.Recommendation;
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
            }
            else
            {
                inComplianceString = yesString();
            }
            if (string.IsNullOrEmpty(issueDetail.IssueCodeId))
            {
                issueDetail.IssueCodeId = System.Enum.GetName(typeof(Issue.CMMCLevel2IssueType), issueType);
            }
            Survey.Model.Survey survey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
            // For NoCCW types the enum-name fallback contains "NoCCW", which later sends the
            // planned-answer lookup to the scoring supplement.
            if (Issue.isL2CmmcIssueMitigated(issueDetail.IssueCodeId, survey, ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned))
            {
                inComplianceString = yesWCcwString();
            }
            // A planned level-2 result gets its planned text the same way as level 1, from the
            // topic with ".B" appended.
            if (issueDetail.Planned)
            {
                inComplianceString = plannedString();
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
                if (!String.IsNullOrEmpty(issueDetail.RelevantTopicId))
                {
                    string plannedResponseTopicIdB = issueDetail.RelevantTopicId + ".B";
                    Survey.Model.Survey relevantSurvey = GetRelevantSurveyFromTopicId(surveys, issueDetail.RelevantTopicId, issueDetail.IssueCodeId);
                    string plannedResponseStr = SurveyHelper.GetTopicOrFollowupTopicResponse(relevantSurvey, plannedResponseTopicIdB);
                    if (!String.IsNullOrEmpty(plannedResponseStr))
                    {
                        plannedResponse = plannedResponseStr;
                    }
                }
            }
            if (issueDetail.NotApplicable)
            {
                inComplianceString = NAString();
            }
            if (issueDetail.IssueLevel2Type == Issue.CMMCLevel2IssueType.NoControlRequirements) // overwrite them all with this since they are overridden in the control worksheet
            {
                inComplianceString = NAString();
            }
            return inComplianceString;
        }

        /// <summary>
        /// Picks the survey that holds a planned answer. Issue codes containing NoCCW go to the
        /// NIST 800 171 Scoring Supplement; otherwise the two-letter topic prefix picks a family
        /// worksheet. Returns null when no rule matches or the chosen worksheet is absent.
        /// </summary>
        public Survey.Model.Survey GetRelevantSurveyFromTopicId(List<Survey.Model.Survey> surveys, string topicId, string issueCodeId)
        {
            Survey.Model.Survey surv = null;
            // Every title is looked up on each call, including titles that none of the rules below
            // returns.
            Survey.Model.Survey surv1 = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();
            Survey.Model.Survey surv2 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Asset Management Worksheet").FirstOrDefault();
            Survey.Model.Survey surv3 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Audit and Accountability Worksheet").FirstOrDefault();
            Survey.Model.Survey surv4 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Awareness and Training Worksheet").FirstOrDefault();
            Survey.Model.Survey surv5 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Configuration Management Worksheet").FirstOrDefault();
            Survey.Model.Survey surv6 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Identification and Authentication Worksheet").FirstOrDefault();
            Survey.Model.Survey surv7 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Incident Response Worksheet").FirstOrDefault();
            Survey.Model.Survey surv8 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Maintenance Worksheet").FirstOrDefault();
            Survey.Model.Survey surv9 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Media Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey surv10 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Personnel Security Worksheet").FirstOrDefault();
            Survey.Model.Survey surv11 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Physical Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey surv12 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Recovery Worksheet").FirstOrDefault();
            Survey.Model.Survey surv13 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Risk Management Worksheet").FirstOrDefault();
            Survey.Model.Survey surv14 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Security Assessment Worksheet").FirstOrDefault();
            Survey.Model.Survey surv15 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Situational Awareness Worksheet").FirstOrDefault();
            Survey.Model.Survey surv16 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Communications Protection Worksheet").FirstOrDefault();
            Survey.Model.Survey surv17 =  SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Information Integrity Worksheet").FirstOrDefault();
            Survey.Model.Survey surv18 = SurveyHelper.GetSurveysWithTitle(surveys, "NIST 800 171 Scoring Supplement").FirstOrDefault();
            // NoCCW is checked before the prefix. A code such as
            // "CMMCLevel2IssueTypeNoCCWResponseIsPlannedAC010" therefore goes to the scoring
            // supplement even when its topic starts with AC.
            if (issueCodeId.Contains("NoCCW"))
                surv = surv18;
            else if (topicId.StartsWith("AC"))
                surv = surv1;
            else if (topicId.StartsWith("AT"))
                surv = surv4;
            else if (topicId.StartsWith("AU"))
                surv = surv3;
            else if (topicId.StartsWith("CM"))
                surv = surv5;
            else if (topicId.StartsWith("IA"))
                surv = surv6;
            else if (topicId.StartsWith("IR"))
                surv = surv7;
            else if (topicId.StartsWith("MA"))
                surv = surv8;
            else if (topicId.StartsWith("MP"))
                surv = surv9;
            else if (topicId.StartsWith("PS"))
                surv = surv10;
            else if (topicId.StartsWith("PE"))
                surv = surv11;
            else if (topicId.StartsWith("RM"))
                surv = surv13;
            else if (topicId.StartsWith("CA"))
                surv = surv14;
            else if (topicId.StartsWith("SC"))
                surv = surv16;
            else if (topicId.StartsWith("SI"))
                surv = surv17;
            // Null when no rule matched or the chosen title is not among the surveys.
            return surv;
        }

        /// <summary>
        /// Level-3 version with the same override order and the same planned-answer lookup.
        /// </summary>
        public string GetL3InComplianceString(AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, OpenVasBuilder ovb, List<WifiScan> wifiScans, Issue.CMMCLevel3IssueType issueType, ref List<string> weaknessesIssuesTexts, ref string plannedResponse, ref string mainIssueRecommendation, ref List<string> dependentIssuesRecommendations)
        {
            string inComplianceString = "";
            
            CmmcIssueDetail issueDetail = new CmmcIssueDetail();
            issueDetail.IssueLevel3Type = issueType;
            List<string> emptyFixed = new List<string>();
            List<string> emptyPlanned = new List<string>();
            bool isIssue = Issue.HasIssueLevel3(ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned, null, false);
            if (isIssue)
            {
                inComplianceString = noString();
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                mainIssueRecommendation = issueDetail.Recommendation;
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
            }
            else
            {
                inComplianceString = yesString();
            }
            if (string.IsNullOrEmpty(issueDetail.IssueCodeId))
            {
                issueDetail.IssueCodeId = System.Enum.GetName(typeof(Issue.CMMCLevel3IssueType), issueType);
            }
            Survey.Model.Survey survey = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();
            // A mitigated level-3 issue becomes Yes w/CCW, before the Planned and N/A overrides
            // that follow.
            if (Issue.isL3CmmcIssueMitigated(issueDetail.IssueCodeId, survey, ref issueDetail, ad, sa, wifiScans, surveys, ovb, this.networkIssues, this.securityIssues, emptyFixed, emptyPlanned))
            {
                inComplianceString = yesWCcwString();
            }
            if (issueDetail.Planned)
            {
                inComplianceString = plannedString();
                if (!weaknessesIssuesTexts.Contains(issueDetail.Issue))
                {
                    weaknessesIssuesTexts.Add(issueDetail.Issue);
                }
                if (!dependentIssuesRecommendations.Contains(issueDetail.Recommendation))
                {
                    dependentIssuesRecommendations.Add(issueDetail.Recommendation);
                }
                if (!String.IsNullOrEmpty(issueDetail.RelevantTopicId))
                {
                    string plannedResponseTopicIdB = issueDetail.RelevantTopicId + ".B";
                    Survey.Model.Survey relevantSurvey = GetRelevantSurveyFromTopicId(surveys, issueDetail.RelevantTopicId, issueDetail.IssueCodeId);
                    string plannedResponseStr = SurveyHelper.GetTopicOrFollowupTopicResponse(relevantSurvey, plannedResponseTopicIdB);
                    if (!String.IsNullOrEmpty(plannedResponseStr))
                    {
                        plannedResponse = plannedResponseStr;
                    }
                }
            }
            if (issueDetail.NotApplicable)
            {
                inComplianceString = NAString();
            }
            if (issueDetail.IssueLevel3Type == Issue.CMMCLevel3IssueType.NoControlRequirements) // overwrite them all with this since they are overridden in the control worksheet
            {
                inComplianceString = NAString();
            }
            return inComplianceString;
        }

        /// <summary>
        /// Builds a cell holding inline rich text in two runs: the title in bold, then the
        /// description after one added space. The given format applies to the whole cell.
        /// </summary>
        private Independentsoft.Office.Spreadsheet.Cell GetRichCell(string title, string desc, Independentsoft.Office.Spreadsheet.Styles.CellFormat format)
        {
            var richtext = new Independentsoft.Office.Spreadsheet.RichTextInline();
            var run = new Independentsoft.Office.Spreadsheet.Run();
            run.Text = new Independentsoft.Office.Spreadsheet.Text(title);
            // Only the first run is bold; the second run has no font settings of its own.
            run.Bold = true;
            richtext.Runs.Add(run);
            run = new Independentsoft.Office.Spreadsheet.Run();
            // The added space is kept even when desc is empty, so a text without a colon still
            // ends in a space.
            run.Text = new Independentsoft.Office.Spreadsheet.Text(" " + desc);
            richtext.Runs.Add(run);

            var cell = new Independentsoft.Office.Spreadsheet.Cell();

            // The cell's content is set through RichTextInline rather than as a plain value.
            cell.RichTextInline = richtext;
            cell.Format = format;

            return cell;
        }
        
    }
}
