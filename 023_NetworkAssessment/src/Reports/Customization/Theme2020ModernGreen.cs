/*
 * Builds a fully populated report theme named "Modern Serenity" through the static Create factory.
 * Create fills a new instance with font sizes, table, risk and graph colors, chart palettes and
 * modernization hex colors, then returns it. Integer colors come from Color.ToArgb, while the
 * modernization colors stay as strings. Only the name and the modernization hex strings set this
 * theme apart from the other Theme2020Modern classes.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Inherits every setting member from ReportTheme, and the values are supplied by Create.
    /// </summary>
    public class Theme2020ModernGreen : ReportTheme
    {
        /// <summary>
        /// Assigns nothing, so an instance made with new alone does not get the values set in
        /// Create.
        /// </summary>
        public Theme2020ModernGreen()
        {

        }

        /// <summary>
        /// Returns a freshly built theme on every call, with its own palette lists.
        /// </summary>
        public static Theme2020ModernGreen Create()
        {
            Theme2020ModernGreen output = new Theme2020ModernGreen();

            // Both name members hold the same text when the theme leaves Create.
            output.ThemeName = "Modern Serenity";
            output.ReportModernizationThemeOriginalName = "Modern Serenity";
            output.DefaultFontName = "Arial";
            // The base font size is 20, header sizes fall from 50 to 26 across four levels, and
            // tables use 16.
            output.DefaultFontSize = 20;
            output.DefaultTextColor = ReportModernUtil.standardParagraphColor.ToArgb();
            output.Header1Size = 50;
            output.Header2Size = 36;
            output.Header3Size = 30;
            output.Header4Size = 26;
            output.HasBottomBorder = true;
            output.LineBottomBorder = true;
            output.DefaultTableFontSize = 16;

            // With alpha fixed at 255 by the three-argument FromArgb, ToArgb yields values such as
            // 0xFF595959 for (89, 89, 89) and -1 for (255, 255, 255).
            output.TableHeaderBackgroundColor = Color.FromArgb(89, 89, 89).ToArgb(); ;
            output.TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(); ;
            output.TableRowColor = Color.FromArgb(255, 255, 255).ToArgb();
            output.TableAtlRowColor = ReportModernUtil.TableAtlRowColorNewDarkerGray.ToArgb(); ;
            output.TableRowTextColor = ReportModernUtil.tableRowTextColor.ToArgb();

            // These risk, stop, go and disabled colors are the same in every modern theme.
            output.CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb();
            output.HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb();
            output.MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb();
            output.LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb();
            output.StopColor = Color.FromArgb(220, 28, 36).ToArgb();
            output.GoColor = Color.FromArgb(16, 204, 65).ToArgb();
            output.DisabledColor = Color.FromArgb(153, 153, 153).ToArgb();

            // All graph text, axis and outline colors share the table header's triple (89, 89,
            // 89).
            output.GraphTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphSubTitleColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.XColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.YColor = Color.FromArgb(89, 89, 89).ToArgb();
            output.GraphOutlineColor = Color.FromArgb(89, 89, 89).ToArgb();

            output.UseNewRiskMeter = true;

            // The order of these twenty entries matters, because the two smaller palettes copy
            // entries 0–1 and 1–6 from it.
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


            // Holds the main palette's entries 1 through 6, in order.
            output.ChartTopFivePalette = new List<Color>() { Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47), Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66), Color.FromArgb(208, 62, 115) };

            // Holds the main palette's first two colors.
            output.ChartTwoColorPalette = new List<Color>() { Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239) };

            // Stored as text, so the value is "Standard2D".
            output.ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString();
            output.ChartTransparencyPercent = 20;

            output.ReportModernizationEnabled = true;
            output.UseNewRiskMeter2020 = true;
            // The modernization values that follow use "#RRGGBB" strings rather than packed ints.
            output.ReportModernizationTableType = "bottom border gray";
            output.ReportModernizationPrimaryColor = "#9ACC67";
            output.ReportModernizationSecondaryColor = "#6FCCDD";
            // In this theme, the lighter secondary color is the same string as the secondary
            // color.
            output.ReportModernizationSecondaryColorLighter = "#6FCCDD";
            output.ReportModernizationTertiaryColor = "#BCBEC0";
            output.ReportModernizationHighlightColor = "#0F4B51"; 

            return output;
        }

    }

}
