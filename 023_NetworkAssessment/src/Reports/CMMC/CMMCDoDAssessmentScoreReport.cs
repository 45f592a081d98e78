/*
 * Holds the shared constants for the NIST SP 800-171 DoD assessment score report and turns the
 * finished report into a byte array. GenerateDocumentBytes hands all of its inputs, plus a fresh
 * in-memory stream, to GenerateDocument, then returns whatever was written to that stream.
 */
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using NLog;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using Document = Independentsoft.Office.Word.Document;
using TableCell = Independentsoft.Office.Word.TableCell;
using TableRow = Independentsoft.Office.Word.TableRow;

namespace NetworkAssessment.Reports.CMMC {
    using WifiScans = List<WifiScan>;
    public partial class CMMCDoDAssessmentScoreReport {

        public const string category = "NIST SP 800-171 DoD Assessment Score Report";
        /// <summary>
        /// The constant's value is the same text as its name, so the text itself can be searched
        /// for or compared.
        /// </summary>
        public const string TOPICIDTBD = "TOPICIDTBD";
        // hex constants
        public const string lightBlueHex = "548DD4";
        /// <summary>
        /// Colors are six-digit RRGGBB hex strings with no leading '#'.
        /// </summary>
        public const string blueHex = "0070C0";
        public const string redHighlightHex = "FFC7CE";
        public const string greenHighlightHex = "C7EFCE";
        public const string yellowHighlightHex = "FFFF99";
        public const string grayHighlightHex = "D9D9D9";
        public const string orangeHighlightHex = "FFB765";

        // CELL FORMATTING STYLES HardCoded
        public const string CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER";
        /// <summary>
        /// These style keys are plain strings, so code that matches on them compares the string
        /// values.
        /// </summary>
        public const string CALCULATE_NUMERIC_HEX_VCENTER = "CALCULATE_NUMERIC_HEX_VCENTER";
        /// <summary>
        /// The value is CALCULATE_TEXT_HEX, without the VCENTER suffix that the constant's name
        /// has, so any match on the value must use that shorter text.
        /// </summary>
        public const string CALCULATE_TEXT_HEX_VCENTER = "CALCULATE_TEXT_HEX";
        public const string BOLD_BLACK_VCENTER = "BOLD_BLACK_VCENTER";
        public const string BLUEHEX_WHITETEXT_BOLD_VCENTER = "BLUEHEX_WHITETEXT_BOLD_VCENTER";
        public const string CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER = "CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER";
        public const string WHITEBG_BLACKTEXT = "WHITEBG_BLACKTEXT";
        public const string LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER = "LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER";
        public const string GREENBG_GREENTEXT_BOLD = "GREENBG_GREENTEXT_BOLD";
        public const string REDBG_REDTEXT_BOLD = "REDBG_REDTEXT_BOLD";
        public const string YELLOWBG_BROWNTEXT_BOLD = "YELLOWBG_BROWNTEXT_BOLD";
        public const string GRAYBG_BLACKTEXT_BOLD = "GRAYBG_BLACKTEXT_BOLD";
        public const string ORANGEBG_BROWNTEXT_BOLD = "ORANGEBG_BROWNTEXT_BOLD";


        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, WifiScans wifiscans, Openvas.OpenVasBuilder ovb, string[] savedServices) { 
            // The using block disposes the stream only after its contents have been copied out.
            using (var stream = new System.IO.MemoryStream()) {
                GenerateDocument(theme, reportStyle, stream, surveys, ad, sa, wifiscans, ovb, savedServices);
                // ToArray copies the whole buffer no matter where the stream's position ends up,
                // so the stream does not need to be rewound first.
                return stream.ToArray();
            }
        }
    }
}
