/*
 * Holds the shared state and setup for a detailed Excel assessment workbook: report-type codes,
 * colours, cell formats, chart anchors and a byte-array entry point. Init builds every public
 * CellFormat from the colour fields through BuildCellFormat, so it has to run before any code
 * reads those formats, which stay null until then. GenerateAssessmentDocumentBytes runs
 * GenerateAssessmentDocument into a MemoryStream and returns the written bytes. Every field is
 * static, so the chart anchors, flags, sheet-name counts and chart list are shared by all reports
 * built in the same process. Logging is switched off by a constant.
 */
using Independentsoft.Office.Excel;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using System;
using MindFusion.Gauges;
using NetworkAssessment.style;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        public const string category = "FullDetailExcelReport";

        /// <summary>
        /// Codes passed as the reportType argument, each with a distinct value from 0 to 6;
        /// GetRenameNoDomainToOther compares only against NAMReportInt.
        /// </summary>
        public const int NAMReportInt = 0;
        public const int GDPRReportInt = 1;
        public const int HIPAAReportInt = 2;
        public const int CyberRiskReportInt = 3;
        public const int NISTcsfReportInt = 4;
        public const int CmmcReportInt = 5;
        public const int UKGDPRReportInt = 6;

        /// <summary>
        /// Static chart anchors, so a value stored while building one report stays visible to the
        /// next one until it is reassigned.
        /// </summary>
        public static TwoCellAnchor _mbsaChart;
        public static TwoCellAnchor _patchMbsaChart;
        public static bool _createTables;
        /// <summary>
        /// Static switches shared by every report generated in the process; whatever sets them
        /// affects all later reports until changed.
        /// </summary>
        public static bool _onlySummary;
        public static DateTime _runDate;
        /// <summary>
        /// Starts as null; GenerateAssessmentDocumentBytes receives its style as a parameter and
        /// hands it on to GenerateAssessmentDocument.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        // final sheet name -> number of sheets that asked for it, to keep sheet names unique
        private static System.Collections.Generic.Dictionary<string, int> workSheetNames = new System.Collections.Generic.Dictionary<string, int>();
        /// <summary>
        /// Created once when the type is initialised and shared across every report because it is
        /// static.
        /// </summary>
        public static System.Collections.Generic.List<TwoCellAnchor> computerCharts = new System.Collections.Generic.List<TwoCellAnchor>();
        // Sheet colours, as in the other detail workbooks (ExchangeDetailExcelReport).
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Grey fill behind the header formats, including _formatHeaderSub, _formatHeaderThick and
        /// _formatHeaderCenter in Init.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Grey font colour for _formatFade and _formatAltFade, used to dim text against a white or
        /// alternate-row fill.
        /// </summary>
        public static Color fadedColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Fill colour used only by _formatHeaderVuln, which sets it apart from the grey of the
        /// other headers.
        /// </summary>
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);
        /// <summary>
        /// Font colour for the gray Wingdings formats, plain and thick.
        /// </summary>
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);
        static string driveCategory = "Asset Detail";
        /// <summary>
        /// Naming pattern in Init: Alt means an alternateRowColor fill instead of white, Red a red
        /// font, Bold a bold font, and Right, Center or Top the alignment. All of these are null
        /// until Init runs.
        /// </summary>
        public static CellFormat _formatLeft, _formatLeftItalic, _formatRight, _formatCenter, _formatTop, _formatCenterRed, _formatLeftRed, _formatLeftRedRight, _formatLeftRedBold;
        public static CellFormat _formatRightRed;
        public static CellFormat _formatAlt, _formatAltItalic, _formatAltRight, _formatAltTop, _formatAltRed, _formatAltRedBold;
        public static CellFormat _formatFade, _formatAltFade;
        public static CellFormat _formatHeader, _formatHeaderVuln, _formatHeaderCenter;
        /// <summary>
        /// Wingdings formats render characters as symbol glyphs and are centred. Init builds the
        /// Checkmark variants with the same arguments as the plain ones, so the two only differ as
        /// separate objects.
        /// </summary>
        public static CellFormat _formatWingdings, _formatWingdingsCheckmark, _formatWingdingsAlt, _formatWingdingsAltCheckmark;
        public static CellFormat _formatWingdingsRed, _formatWingdingsRedCheckmark, _formatWingdingsAltRed, _formatWingdingsAltRedCheckmark;
        public static CellFormat _formatWingdingsGreen, _formatWingdingsAltGreen;
        public static CellFormat _formatWingdingsGray, _formatWingdingsAltGray;
        /// <summary>
        /// Thick variants match their plain counterparts except for a thick right border, which
        /// Init sets after the format is built.
        /// </summary>
        public static CellFormat _formatHeaderThick, _formatLeftThick, _formatAltThick;
        public static CellFormat _formatHeaderSub, _formatHeaderSubThick;
        public static CellFormat _formatWingdingsGrayThick, _formatWingdingsAltGrayThick;
        public static CellFormat _formatWingdingsGreenThick, _formatWingdingsAltGreenThick;
        public static CellFormat _formatWingdingsRedThick, _formatWingdingsAltRedThick;
        /// <summary>
        /// Carries only an Arial 10 bold italic font; no fill, colour or alignment is set on it.
        /// </summary>
        public static CellFormat _formatMissingContent;
        public static Independentsoft.Office.Spreadsheet.Font _fontMissingContent;

        /// <summary>
        /// Because this constant is false, LogExcelExport writes nothing; setting it to true makes
        /// every call append a line.
        /// </summary>
        public const bool EXCELEXPORT_OUTPUT_LOG = false;
        /// <summary>
        /// Passed to StreamWriter as the full file path, so it names a file rather than a folder.
        /// </summary>
        public const string EXCELEXPORT_OUTPUT_LOG_DIRECTORY = "C:\\temp\\excelexportlog.txt";

        /// <summary>
        /// Appends one timestamped line to the log file when logging is enabled and does nothing
        /// otherwise.
        /// </summary>
        public static void LogExcelExport(string logtext)
        {
            bool log = EXCELEXPORT_OUTPUT_LOG;
            if (log)
            {
                // Any I/O failure is swallowed, so a log write can never interrupt the export.
                try
                {
                    // The true argument opens the file in append mode, and the using block
                    // disposes the writer after each line, so the file is closed again between
                    // calls.
                    using (StreamWriter sw = new StreamWriter(EXCELEXPORT_OUTPUT_LOG_DIRECTORY, true)) //append
                    {
                        // DateTime.Now is turned into text with the current culture's default
                        // format, followed by a space and the message.
                        sw.WriteLine(DateTime.Now + " " + logtext);
                    }
                }
                catch (Exception)
                {

                }
            }
        }

        static CellFormat format1;
        static CellFormat format2;

        /// <summary>
        /// Builds all the shared cell formats and the missing-content font. Each format is a
        /// separate object, and some are changed in place after they are built, so call this before
        /// writing cells and do not share one instance between two roles.
        /// </summary>
        public static void Init()
        {
            // The Sub header formats are not bold, unlike _formatHeader, and use the same grey
            // fill.
            _formatHeaderSub = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderSubThick = BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            // Only the Thick copy gets the heavy right border; _formatHeaderSub keeps the default
            // border from BuildCellFormat.
            _formatHeaderSubThick.Border.Right.Style = BorderStyle.Thick;


            // The thick header is bold; the left and alternate thick body formats are not.
            _formatHeaderThick = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeftThick = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltThick = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // The right border is changed after construction, which is why each thick format needs
            // its own instance instead of reusing _formatHeader, _formatLeft or _formatAlt.
            _formatHeaderThick.Border.Right.Style = BorderStyle.Thick;
            _formatLeftThick.Border.Right.Style = BorderStyle.Thick;
            _formatAltThick.Border.Right.Style = BorderStyle.Thick;


            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // isItalic is passed by name; the other formats rely on its default value.
            _formatLeftItalic = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri", isItalic: true);
            _formatLeftRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // Despite the Left in its name, this format aligns text to the right.
            _formatLeftRedRight = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatLeftRedBold = BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatCenter = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");
            _formatCenterRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");
            _formatRight = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            // Top alignment, for cells whose neighbours in the row are taller.
            _formatTop = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatFade = BuildCellFormat(fadedColor, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            // Alternate-row twins of the white-background formats above; callers switch between
            // the two sets to stripe rows.
            _formatAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltItalic = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri", isItalic: true);
            _formatAltRight = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatAltTop = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Top, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltRedBold = BuildCellFormat(Color.Red, alternateRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatAltFade = BuildCellFormat(fadedColor, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");

            // Bold header formats: plain grey, vulnerability blue, and grey centred.
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderVuln = BuildCellFormat(Color.Black, headerVulnColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderCenter = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Calibri");

            // Centred symbol cells in black or red on white or alternate fills.
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");

            // Built with exactly the same arguments as _formatWingdings and its siblings above.
            _formatWingdingsCheckmark = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltCheckmark = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRedCheckmark = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedCheckmark = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");

            // The green symbol formats are bold, while the red and gray ones are not.
            _formatWingdingsGreen = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");

            _formatWingdingsGray = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");

            // Built like the red, green and gray formats above; the thick right border is added
            // further down.
            _formatWingdingsRedThick = BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRedThick = BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGreenThick = BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreenThick = BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGrayThick = BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGrayThick = BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");

            // The thick right border goes on the six thick Wingdings formats only, after every one
            // of them exists.
            _formatWingdingsGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsRedThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltRedThick.Border.Right.Style = BorderStyle.Thick;

            // The font is built directly rather than through BuildCellFormat, so it does not pick
            // up Calibri or any of the colour fields.
            _fontMissingContent = new Independentsoft.Office.Spreadsheet.Font();
            _fontMissingContent.Size = 10;
            _fontMissingContent.Name = "Arial";
            _fontMissingContent.Bold = true;
            _fontMissingContent.Italic = true;

            // A bare CellFormat that carries only the font above.
            _formatMissingContent = new CellFormat();
            _formatMissingContent.Font = _fontMissingContent;
        }

        /// <summary>
        /// Returns true only when reportType equals NAMReportInt; for example 0 gives true and 1
        /// (GDPR) gives false, as does any value outside the listed codes.
        /// </summary>
        public static bool GetRenameNoDomainToOther(int reportType)
        {
            return (reportType == NAMReportInt);
        }

        /// <summary>
        /// Builds the whole workbook in memory and returns its bytes, passing every argument
        /// through unchanged to GenerateAssessmentDocument.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(AssessmentData data, OpenVasBuilder openVasBuilder, IReportStyle reportStyle, string[] savedServices, int reportType)
        {
            // Create a memory stream to hold the report
            MemoryStream output = new MemoryStream();

            // Generate the report in raw EXCEL format 
            GenerateAssessmentDocument(data, openVasBuilder, output, reportStyle, savedServices, reportType);

            // MemoryStream.ToArray copies the full contents whatever the stream's Position is, so
            // the stream needs no rewind after it has been written.
            return output.ToArray();
        }        
    }}
