/*
 * Builds a fully populated report theme named "Modern Bold" through the static Create factory.
 * Create gives a new instance its fonts, table colors, risk colors, graph colors, chart palettes
 * and modernization hex colors, then returns it. Packed ARGB ints hold every color except the five
 * modernization strings. Those strings and the theme name are all that separate it from the other
 * Theme2020Modern classes.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Uses ReportTheme's members, and Create fills them in.
    /// </summary>
    public class Theme2020ModernRed : ReportTheme
    {
        /// <summary>
        /// Performs no setup, so the values below are set only through Create.
        /// </summary>
        public Theme2020ModernRed()
        {

        }

        /// <summary>
        /// Produces a new theme with new lists every time it is called.
        /// </summary>
        public static Theme2020ModernRed Create()
        {
            Theme2020ModernRed output = new Theme2020ModernRed();

            // The theme name and the stored original name begin as the same text.
            output.ThemeName = "Modern Bold";
            output.ReportModernizationThemeOriginalName = "Modern Bold";
            output.DefaultFontName = "Arial";
            // Body text is 20, headers shrink from 50 to 26 over four levels, and table text is
            // 16.
            output.DefaultFontSize = 20;
            output.DefaultTextColor = ReportModernUtil.standardParagraphColor.ToArgb();
            output.Header1Size = 50;
            output.Header2Size = 36;
            output.Header3Size = 30;
            output.Header4Size = 26;
            output.HasBottomBorder = true;
            output.LineBottomBorder = true;
            output.DefaultTableFontSize = 16;

            // Since three-argument FromArgb fixes alpha at 255, ToArgb turns (89, 89, 89) into
            // 0xFF595959 and white into -1.
            output.TableHeaderBackgroundColor = Color.FromArgb(89, 89, 89).ToArgb(); ;
            output.TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(); ;
            output.TableRowColor = Color.FromArgb(255, 255, 255).ToArgb();
            output.TableAtlRowColor = ReportModernUtil.TableAtlRowColorNewDarkerGray.ToArgb(); ;
            output.TableRowTextColor = ReportModernUtil.tableRowTextColor.ToArgb();

            // Holds the risk, stop, go and disabled colors shared unchanged by all the modern
            // themes.
            output.CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb();
            output.HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb();
            output.MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb();
            output.LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb();
            output.StopColor = Color.FromArgb(220, 28, 36).ToArgb();
            output.GoColor = Color.FromArgb(16, 204, 65).ToArgb();
            output.DisabledColor = Color.FromArgb(153, 153, 153).ToArgb();

            // All graph title, subtitle, axis and outline colors repeat the table header's (89,
            // 89, 89).
            output.GraphTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphSubTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.XColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.YColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphOutlineColor = Color.FromArgb(89, 89, 89).ToArgb();

            output.UseNewRiskMeter = true;

            // Lists twenty colors in a fixed order, from which entries 0–1 and 1–6 are copied into
            // the palettes below.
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


            // Holds the main palette's second through seventh colors.
            output.ChartTopFivePalette = new List<Color>() { Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47), Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66), Color.FromArgb(208, 62, 115) };

            // Holds the main palette's first two colors, in order.
            output.ChartTwoColorPalette = new List<Color>() { Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239) };

            // Stores "Standard2D" as text.
            output.ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString();
            output.ChartTransparencyPercent = 20;

            output.ReportModernizationEnabled = true;
            output.UseNewRiskMeter2020 = true;
            // Colors from here are kept as "#RRGGBB" strings instead of ints.
            output.ReportModernizationTableType = "bottom border gray";
            output.ReportModernizationPrimaryColor = "#FF705F";
            output.ReportModernizationSecondaryColor = "#9A70EA";
            // The lighter secondary reuses the string from Modern Optimism, not a shade derived
            // from this theme's secondary.
            output.ReportModernizationSecondaryColorLighter = "#E0EBAB";
            output.ReportModernizationTertiaryColor = "#BCBDBF";
            // The highlight string is the same as the one in Modern Royal.
            output.ReportModernizationHighlightColor = "#020304"; 

            return output;
        }

    }
}
