/*
 * Builds the shared set of spreadsheet cell formats and localized text snippets used when writing
 * an Excel assessment workbook, and offers an entry point that renders that workbook into a byte
 * array. Every format sits in a public static field, so Init has to run before any sheet writer
 * reads them. Init creates most formats through BuildCellFormat from a text color, a fill color, a
 * bold flag, vertical and horizontal alignment and an optional font name, then changes number
 * formats or right borders on selected results. GenerateAssessmentDocumentBytes hands a fresh
 * memory stream to GenerateAssessmentDocument and returns what was written. Because all of this
 * state is static, every report built in one process shares the same format objects and flags.
 */
using System;
using System.IO;

using NetworkAssessment.SQLite.Data;

using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Formulas;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Drawing;
using NetworkAssessment.Openvas;
using System.IO.Compression;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public partial class AssetInventory {
        /// <summary>
        /// Passed as the category argument to every IL8NHelper._getstring call in this code, so the
        /// three localized strings are looked up in one group.
        /// </summary>
        public const string category = "FullDetailExcelReport";

        private const string ENDPOINTS_TITLE = "Endpoints";

        public static TwoCellAnchor _mbsaChart;
        public static TwoCellAnchor _patchMbsaChart;
        /// <summary>
        /// Report-wide switches held as static state; both start false and nothing here changes
        /// them, so a caller that sets one affects every later report in the process.
        /// </summary>
        public static bool _createTables = false;
        public static bool _onlySummary = false;
        /// <summary>
        /// Starts at default(DateTime) and is not assigned anywhere in this code.
        /// </summary>
        public static DateTime _runDate;

        /// <summary>
        /// The public CellFormat fields below all stay null until Init assigns them, so a writer
        /// that reads one before Init gets null.
        /// </summary>
        public static CellFormat _intFormatLeft;
        public static CellFormat _formatLeft;
        public static CellFormat _decimal2PlacesFormatLeft;
        public static CellFormat _decimal2PlacesPercentFormatLeft;
        public static CellFormat _formatLeftItalic;
        public static CellFormat _intFormatRight;
        public static CellFormat _formatRight;
        public static CellFormat _formatCenter;
        public static CellFormat _formatTop;
        public static CellFormat _formatCenterRed;
        public static CellFormat _formatLeftRed;
        public static CellFormat _formatLeftRedRight;
        public static CellFormat _formatLeftRedBold;
        public static CellFormat _formatLeftBold;
        public static CellFormat _formatRightRed;
        public static CellFormat _intFormatAlt;
        public static CellFormat _formatAlt;
        public static CellFormat _formatAltItalic;
        public static CellFormat _intFormatAltRight;
        public static CellFormat _formatAltRight;
        public static CellFormat _formatAltTop;
        public static CellFormat _formatAltRed;
        public static CellFormat _formatAltRedBold;
        public static CellFormat _formatAltBold;
        public static CellFormat _formatFade;
        public static CellFormat _formatAltFade;
        public static CellFormat _formatHeader;
        public static CellFormat _formatHeaderVuln;
        public static CellFormat _formatHeaderCenter;
        public static CellFormat _formatWingdings;
        public static CellFormat _formatWingdingsCheckmark;
        public static CellFormat _formatWingdingsAlt;
        public static CellFormat _formatWingdingsAltCheckmark;
        public static CellFormat _formatWingdingsRed;
        public static CellFormat _formatWingdingsRedCheckmark;
        public static CellFormat _formatWingdingsAltRed;
        public static CellFormat _formatWingdingsAltRedCheckmark;
        public static CellFormat _formatWingdingsGreen;
        public static CellFormat _formatWingdingsAltGreen;
        public static CellFormat _formatWingdingsGray;
        public static CellFormat _formatWingdingsAltGray;

        /// <summary>
        /// Each of these three matches a plain format (_formatHeader, _formatLeft, _formatAlt)
        /// except for a thick right border that Init adds after building it.
        /// </summary>
        public static CellFormat _formatHeaderThick;
        public static CellFormat _formatLeftThick;
        public static CellFormat _formatAltThick;

        /// <summary>
        /// Unlike _formatHeader, the Sub pair is not bold; the Thick one only adds a thick right
        /// border.
        /// </summary>
        public static CellFormat _formatHeaderSub;
        public static CellFormat _formatHeaderSubThick;

        /// <summary>
        /// Built with the same arguments as the matching Gray, Green and Red Wingdings formats,
        /// then given a thick right border.
        /// </summary>
        public static CellFormat _formatWingdingsGrayThick;
        public static CellFormat _formatWingdingsAltGrayThick;
        public static CellFormat _formatWingdingsGreenThick;
        public static CellFormat _formatWingdingsAltGreenThick;
        public static CellFormat _formatWingdingsRedThick;
        public static CellFormat _formatWingdingsAltRedThick;

        /// <summary>
        /// Built without BuildCellFormat and carrying only the font below: Arial, size 10, bold and
        /// italic.
        /// </summary>
        public static CellFormat _formatMissingContent;

        public static Independentsoft.Office.Spreadsheet.Font _fontMissingContent;

        private static CellFormat format1;

        private static CellFormat format2;
        /// <summary>
        /// These initializers run when the class is first used, so the strings are available before
        /// Init; Init later looks all three up again.
        /// </summary>
        public static string _neverString = $"<{IL8NHelper._getstring(category, "S178", "never")}>";
        public static string _freeString = IL8NHelper._getstring(category, "S189", "free");
        public static string _GBtotalString = IL8NHelper._getstring(category, "S306", "GB total");

        public const bool EXCELEXPORT_OUTPUT_LOG = false;
        public const string EXCELEXPORT_OUTPUT_LOG_DIRECTORY = @"C:\temp\excelexportlog.txt";
        public static void LogExcelExport(string logtext) {
        }
        /// <summary>
        /// Creates each format with BuildCellFormat, then adjusts some of the results in place.
        /// Calling Init again reassigns every field from new BuildCellFormat calls and looks up the
        /// strings again.
        /// </summary>
        public static void Init() {
            _formatHeaderSub = BuildCellFormat(System.Drawing.Color.Black, headerRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatHeaderSubThick = BuildCellFormat(System.Drawing.Color.Black, headerRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            // The border is changed after the build, so only the Thick field of this otherwise
            // identical pair gets the heavy right edge.
            _formatHeaderSubThick.Border.Right.Style = BorderStyle.Thick;

            _formatHeaderThick = BuildCellFormat(System.Drawing.Color.Black, headerRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatLeftThick = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatAltThick = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            // All three are built first and then get a thick right border. Only the right edge
            // changes, so fill, boldness and alignment still match their plain counterparts.
            _formatHeaderThick.Border.Right.Style = BorderStyle.Thick;
            _formatLeftThick.Border.Right.Style = BorderStyle.Thick;
            _formatAltThick.Border.Right.Style = BorderStyle.Thick;

            _formatLeft = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _decimal2PlacesFormatLeft = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            // NumberFormatID uses Excel's built-in format ids: 2 is 0.00, 10 is 0.00% and 1 is 0.
            // For example, 3.456 shows as 3.46 under id 2, 0.1234 shows as 12.34% under id 10, and
            // 7.6 shows as 8 under id 1.
            _decimal2PlacesFormatLeft.NumberFormatID = 2;
            _decimal2PlacesPercentFormatLeft = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _decimal2PlacesPercentFormatLeft.NumberFormatID = 10;
            _intFormatLeft = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _intFormatLeft.NumberFormatID = 1;
            _formatLeftItalic = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, isItalic: true);
            _formatLeftRed = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            // Despite its name, this format is right-aligned. It is built with the same arguments
            // as _formatRightRed.
            _formatLeftRedRight = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _formatLeftRedBold = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatLeftBold = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            // Center, Top and the Red variants differ from _formatLeft only in the alignment or
            // text color passed here.
            _formatCenter = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center);
            _formatCenterRed = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center);
            _intFormatRight = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _intFormatRight.NumberFormatID = 1;
            _formatRight = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _formatRightRed = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _formatTop = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left);
            // Fade uses fadedColor as the text color on a white fill.
            _formatFade = BuildCellFormat(fadedColor, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);

            // These repeat the white-fill formats with alternateRowColor as the fill.
            // _intFormatAlt is left-aligned and uses the integer number format id 1.
            _formatAlt = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _intFormatAlt = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _intFormatAlt.NumberFormatID = 1;
            _formatAltItalic = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, isItalic: true);
            _intFormatAltRight = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _intFormatAltRight.NumberFormatID = 1;
            _formatAltRight = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Right);
            _formatAltTop = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Top, HorizontalAlignment.Left);
            _formatAltRed = BuildCellFormat(System.Drawing.Color.Red, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatAltRedBold = BuildCellFormat(System.Drawing.Color.Red, alternateRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatAltBold = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatAltFade = BuildCellFormat(fadedColor, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left);

            // Header formats are bold on headerRowColor. The Vuln variant only swaps the fill for
            // headerVulnColor, and the Center variant only changes the alignment.
            _formatHeader = BuildCellFormat(System.Drawing.Color.Black, headerRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatHeaderVuln = BuildCellFormat(System.Drawing.Color.Black, headerVulnColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left);
            _formatHeaderCenter = BuildCellFormat(System.Drawing.Color.Black, headerRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Center);

            // Passing "Wingdings" as the font name makes any character written into these centered
            // cells render as a symbol from that font instead of a letter.
            _formatWingdings = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(System.Drawing.Color.Red, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");

            // The Checkmark formats are built with the same arguments as the four above, so
            // nothing in Init sets them apart.
            _formatWingdingsCheckmark = BuildCellFormat(System.Drawing.Color.Black, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltCheckmark = BuildCellFormat(System.Drawing.Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRedCheckmark = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedCheckmark = BuildCellFormat(System.Drawing.Color.Red, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            // Green Wingdings formats are bold, while Red and Gray ones are not. Gray uses
            // dotGrayColor as the text color.
            _formatWingdingsGreen = BuildCellFormat(System.Drawing.Color.Green, System.Drawing.Color.White, true, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(System.Drawing.Color.Green, alternateRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGray = BuildCellFormat(dotGrayColor, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");

            // All six are built exactly like the plain Red, Green and Gray Wingdings formats and
            // only get their thick right border in the lines below.
            _formatWingdingsRedThick = BuildCellFormat(System.Drawing.Color.Red, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedThick = BuildCellFormat(System.Drawing.Color.Red, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGreenThick = BuildCellFormat(System.Drawing.Color.Green, System.Drawing.Color.White, true, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreenThick = BuildCellFormat(System.Drawing.Color.Green, alternateRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick = BuildCellFormat(dotGrayColor, System.Drawing.Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGrayThick = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsRedThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltRedThick.Border.Right.Style = BorderStyle.Thick;

            // Created directly rather than through BuildCellFormat, so fill, alignment and number
            // format keep their CellFormat defaults.
            _fontMissingContent = new Independentsoft.Office.Spreadsheet.Font();
            _fontMissingContent.Size = 10;
            _fontMissingContent.Name = "Arial";
            _fontMissingContent.Bold = true;
            _fontMissingContent.Italic = true;
            _formatMissingContent = new CellFormat();
            _formatMissingContent.Font = _fontMissingContent;

            // Looks the three strings up again through IL8NHelper so they reflect the lookup at
            // the time Init runs. The fallback text for S178 here already includes the angle
            // brackets.
            _neverString = IL8NHelper._getstring(category, "S178", "<never>");
            _freeString = IL8NHelper._getstring(category, "S189", "free");
            _GBtotalString = IL8NHelper._getstring(category, "S306", "GB total");
        }
        /// <summary>
        /// Passes every argument unchanged to GenerateAssessmentDocument along with a new
        /// MemoryStream, then returns the bytes written to that stream.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(
            AssessmentData data,
            OpenVasBuilder openVasBuilder,
            IReportStyle reportStyle,
            string[] savedServices,
            Survey.Model.Survey applicationInventorySurvey,
            Survey.Model.Survey assetInventorySurvey,
            Survey.Model.Survey userAccessSurvey
        ) {
            MemoryStream memoryStream = new MemoryStream();

            GenerateAssessmentDocument(data, openVasBuilder, memoryStream, reportStyle, savedServices, applicationInventorySurvey, assetInventorySurvey, userAccessSurvey);

            // MemoryStream.ToArray copies everything written to the stream whatever its current
            // position, and it still works if the writer has closed the stream.
            byte[] resultSet = memoryStream.ToArray();
            return resultSet;
        }
    }
}
