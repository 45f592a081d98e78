/*
 * Builds a fully populated report theme named "Modern Blaze" through the static Create factory.
 * Create assigns fonts, table colors, risk colors, graph colors, three chart palettes and five
 * modernization hex colors to a new instance, then returns it. Colors outside the modernization
 * block are stored as ARGB integers from Color.ToArgb. This theme differs from the other
 * Theme2020Modern classes only in its name and its modernization hex strings.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Relies on ReportTheme for every member, and its own code only fills them in Create.
    /// </summary>
    public class Theme2020ModernOrange : ReportTheme
    {
        /// <summary>
        /// Leaves all members as they are, so the theme values below arrive only through Create.
        /// </summary>
        public Theme2020ModernOrange()
        {

        }

        /// <summary>
        /// Each call yields a separate theme object with newly created lists.
        /// </summary>
        public static Theme2020ModernOrange Create()
        {
            Theme2020ModernOrange output = new Theme2020ModernOrange();

            // The display name and the original-name member start out identical.
            output.ThemeName = "Modern Blaze";
            output.ReportModernizationThemeOriginalName = "Modern Blaze";
            output.DefaultFontName = "Arial";
            // Text is sized at 20, headers run 50, 36, 30 and 26 for levels one to four, and table
            // text is 16.
            output.DefaultFontSize = 20;
            output.DefaultTextColor = ReportModernUtil.standardParagraphColor.ToArgb();
            output.Header1Size = 50;
            output.Header2Size = 36;
            output.Header3Size = 30;
            output.Header4Size = 26;
            output.HasBottomBorder = true;
            output.LineBottomBorder = true;
            output.DefaultTableFontSize = 16;

            // FromArgb with three arguments sets alpha to 255, so ToArgb gives 0xFF595959 for (89,
            // 89, 89) and -1 for white.
            output.TableHeaderBackgroundColor = Color.FromArgb(89, 89, 89).ToArgb(); ;
            output.TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(); ;
            output.TableRowColor = Color.FromArgb(255, 255, 255).ToArgb();
            output.TableAtlRowColor = ReportModernUtil.TableAtlRowColorNewDarkerGray.ToArgb(); ;
            output.TableRowTextColor = ReportModernUtil.tableRowTextColor.ToArgb();

            // Holds the shared risk-level palette and the stop, go and disabled colors, the same
            // values as the sibling themes.
            output.CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb();
            output.HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb();
            output.MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb();
            output.LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb();
            output.StopColor = Color.FromArgb(220, 28, 36).ToArgb();
            output.GoColor = Color.FromArgb(16, 204, 65).ToArgb();
            output.DisabledColor = Color.FromArgb(153, 153, 153).ToArgb();

            // Every graph title, axis and outline color equals the table header triple (89, 89,
            // 89).
            output.GraphTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphSubTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.XColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.YColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphOutlineColor = Color.FromArgb(89, 89, 89).ToArgb();

            output.UseNewRiskMeter = true;

            // Defines the twenty-color main sequence, from which the two-color and top-five lists
            // copy entries 0–1 and 1–6.
            output.ChartColorsPalette = new List<Color>()
            {
               Color.FromArgb(189, 50, 49),
                Color.FromArgb(55, 157, 239),
                Color.FromArgb(221, 99, 47),
                Color.FromArgb(71, 141, 44),
                Color.FromArgb(217, 217, 18),
                Color.FromArgb(155, 107, 66),
                Color.FromArgb(208, 62, 115),
                Color.FromArgb(40, 33, 105),
                Color.FromArgb(60, 133, 133),
                Color.FromArgb(99, 57, 133),
                Color.FromArgb(155, 65, 3),
                Color.FromArgb(36, 82, 67),
                Color.FromArgb(132, 133, 188),
                Color.FromArgb(236, 118, 122),
                Color.FromArgb(83, 23, 65),
                Color.FromArgb(139, 198, 62),
                Color.FromArgb(33, 57, 140),
                Color.FromArgb(245, 179, 51),
                Color.FromArgb(55, 15, 42),
                Color.FromArgb(83, 110, 133)
            };


            // Holds the main palette's second through seventh colors, in the same order.
            output.ChartTopFivePalette = new List<Color>() { Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47), Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66), Color.FromArgb(208, 62, 115) };

            // Holds the main palette's first two colors.
            output.ChartTwoColorPalette = new List<Color>() { Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239) };

            // Holds the enum name as text, "Standard2D".
            output.ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString();
            output.ChartTransparencyPercent = 20;

            output.ReportModernizationEnabled = true;
            output.UseNewRiskMeter2020 = true;
            // The colors from here are held as "#RRGGBB" strings, not the ints used earlier.
            output.ReportModernizationTableType = "bottom border gray";
            output.ReportModernizationPrimaryColor = "#FFC40C";
            output.ReportModernizationSecondaryColor = "#F37321";
            output.ReportModernizationSecondaryColorLighter = "#FAB787";
            output.ReportModernizationTertiaryColor = "#BCBEC0";
            // All five modernization color strings in this theme are distinct from one another.
            output.ReportModernizationHighlightColor = "#FFF200"; 

            return output;
        }

    }
}
