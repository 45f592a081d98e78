/*
 * Defines the shared palette for the vulnerability scan executive summary report as static fields.
 * Many colors appear in up to three forms: a WordColor for document styling, a RunContentColor
 * built from that WordColor for text runs, and a System.Drawing.Color for charts. Fields of the
 * same color share one hex value, so text and charts match. Examples are the pie severity colors
 * and the internal, external and agents colors. A Severity enum lists four levels from Low to
 * Critical.
 */
using Independentsoft.Office.Word;
using MindFusion.Drawing;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.VulScan.Util;
using NetworkDetectiveHelper;
using WordTableHeightType = Independentsoft.Office.Word.TableHeightType;
using MindFusion.Charting.Labels;
using MindFusion.Charting;
using System.Drawing;
using WordTextWrapping = Independentsoft.Office.Word.TextWrapping;

using System.Web;
using WordColor = Independentsoft.Office.Word.Color;
using Document = Independentsoft.Office.Word.Document;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        #region Colors
        /// <summary>
        /// Every field here is public, static and not readonly, so code that reassigns one changes
        /// it for the whole report.
        /// </summary>
        public static WordColor IOWC_BLACK = new WordColor("#001D30"); // Independentsoft.Office.Word

        public static System.Drawing.Color COLOR_GRAY = ColorTranslator.FromHtml("#626D7A"); //System.Drawing
        public static WordColor IOWC_GRAY = new WordColor("#626D7A"); // Independentsoft.Office.Word

        public static WordColor IOWC_LIGHTPURPLE = new WordColor("#4C69ED"); // Independentsoft.Office.Word

        public static WordColor IOWC_BGMEDIUMTEXT = new WordColor("#974F0C"); // Independentsoft.Office.Word
        /// <summary>
        /// Each RunContentColor is built from a WordColor declared above it. Static initializers
        /// within one file run in textual order, so moving one of these above its WordColor would
        /// hand it a null.
        /// </summary>
        public static RunContentColor RCC_BGMEDIUMTEXT = new RunContentColor(IOWC_BGMEDIUMTEXT); // Independentsoft.Office.Word

        public static WordColor IOWC_GREEN = new WordColor("#29A72F"); // Independentsoft.Office.Word
        public static RunContentColor RCC_GREEN = new RunContentColor(IOWC_GREEN); // Independentsoft.Office.Word

        public static WordColor IOWC_RED = new WordColor("#A61C0A"); // Independentsoft.Office.Word
        public static RunContentColor RCC_RED = new RunContentColor(IOWC_RED); // Independentsoft.Office.Word

        public static WordColor IOWC_GRAYSPACER = new WordColor("#E5E5E5"); // Independentsoft.Office.Word
        public static RunContentColor RCC_GRAYSPACER = new RunContentColor(IOWC_GRAYSPACER); // Independentsoft.Office.Word

        /// <summary>
        /// Shares its hex value with IOWC_PIEHIGH and COLOR_PIEHIGH, so danger text and the
        /// high-severity slice render alike.
        /// </summary>
        public static WordColor IOWC_REDDANGER = new WordColor("#F3523E"); // Independentsoft.Office.Word

        public static WordColor IOWC_GREENDANGER = new WordColor("#33CC39"); // Independentsoft.Office.Word

        public static RunContentColor RCC_REDDANGER = new RunContentColor(IOWC_REDDANGER); // Independentsoft.Office.Word
        public static RunContentColor RCC_GREENDANGER = new RunContentColor(IOWC_GREENDANGER); // Independentsoft.Office.Word

        /// <summary>
        /// System.Drawing forms of the danger colors for chart drawing, parsed once by
        /// ColorTranslator.FromHtml when the type initializes.
        /// </summary>
        public static System.Drawing.Color COLOR_REDDANGER = ColorTranslator.FromHtml("#F3523E"); // System.Drawing
        public static System.Drawing.Color COLOR_GREENDANGER = ColorTranslator.FromHtml("#33CC39");

        /// <summary>
        /// Pie severity colors, each repeated below as a RunContentColor and as a
        /// System.Drawing.Color with the same hex value.
        /// </summary>
        public static WordColor IOWC_PIECRITICAL = new WordColor("#811508"); // Independentsoft.Office.Word
        public static WordColor IOWC_PIEHIGH = new WordColor("#F3523E"); // Independentsoft.Office.Word
        public static WordColor IOWC_PIEMEDIUM = new WordColor("#F18D13"); // Independentsoft.Office.Word
        public static WordColor IOWC_PIELOW = new WordColor("#FFCF33"); // Independentsoft.Office.Word

        public static RunContentColor RCC_PIECRITICAL = new RunContentColor(IOWC_PIECRITICAL); // Independentsoft.Office.Word
        public static RunContentColor RCC_PIEHIGH = new RunContentColor(IOWC_PIEHIGH); // Independentsoft.Office.Word
        public static RunContentColor RCC_PIEMEDIUM = new RunContentColor(IOWC_PIEMEDIUM); // Independentsoft.Office.Word
        public static RunContentColor RCC_PIELOW = new RunContentColor(IOWC_PIELOW); // Independentsoft.Office.Word

        public static System.Drawing.Color COLOR_PIECRITICAL = ColorTranslator.FromHtml("#811508"); // System.Drawing
        public static System.Drawing.Color COLOR_PIEHIGH = ColorTranslator.FromHtml("#F3523E");
        public static System.Drawing.Color COLOR_PIEMEDIUM = ColorTranslator.FromHtml("#F18D13");
        public static System.Drawing.Color COLOR_PIELOW = ColorTranslator.FromHtml("#FFCF33");

        /// <summary>
        /// Internal, external and agents colors, mirrored below as WordColor and RunContentColor
        /// fields with the same hex values.
        /// </summary>
        public static System.Drawing.Color COLOR_INTERNALGREEN = ColorTranslator.FromHtml("#4ECBC4");
        public static System.Drawing.Color COLOR_EXTERNALBLUE = ColorTranslator.FromHtml("#609CFC");
        public static System.Drawing.Color COLOR_AGENTSGRAY = ColorTranslator.FromHtml("#B2B8FF");

        public static WordColor IOWC_INTERNALGREEN = new WordColor("#4ECBC4"); // Independentsoft.Office.Word
        public static WordColor IOWC_EXTERNALBLUE = new WordColor("#609CFC"); // Independentsoft.Office.Word
        public static WordColor IOWC_AGENTSGRAY = new WordColor("#B2B8FF"); // Independentsoft.Office.Word

        public static RunContentColor RCC_INTERNALGREEN = new RunContentColor(IOWC_INTERNALGREEN); // Independentsoft.Office.Word
        public static RunContentColor RCC_EXTERNALBLUE = new RunContentColor(IOWC_EXTERNALBLUE); // Independentsoft.Office.Word
        public static RunContentColor RCC_AGENTSGRAY = new RunContentColor(IOWC_AGENTSGRAY); // Independentsoft.Office.Word

        /// <summary>
        /// Exists only in System.Drawing form, so it serves chart drawing only.
        /// </summary>
        public static System.Drawing.Color COLOR_SEVERITYBARGRAY = ColorTranslator.FromHtml("#D8DCE0");

        public static WordColor IOWC_TOPVULNERABILITIESNUMBERGRAY = new WordColor("#A5ADB7");

        /// <summary>
        /// Built from the WordColor just above, which must stay declared before it.
        /// </summary>
        public static RunContentColor RCC_TOPVULNERABILITIESNUMBERGRAY = new RunContentColor(IOWC_TOPVULNERABILITIESNUMBERGRAY); // Independentsoft.Office.Word
        #endregion

        #region Values
        /// <summary>
        /// Declared from lowest to highest, so the underlying values run from Low = 0 to Critical =
        /// 3. A comparison such as &gt;= Severity.High therefore follows severity order.
        /// </summary>
        public enum Severity
        {
            Low,
            Medium,
            High,
            Critical
        }
        #endregion
    }
}
