/*
 * Builds the preset shown as Modern Graphite: an Arial theme with the newer report layout and the
 * 2020 risk meter turned on, gray table headers and graph text, and hex accent colors for the
 * newer layout. Several text and table colors are read from ReportModernUtil when Create runs, so
 * changes there reach only presets created afterwards. Create fills in every base setting as well
 * as the ReportModernization fields.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Customization {
    /// <summary>
    /// ThemeName is set to "Modern Graphite", not the class name.
    /// </summary>
    public class Theme2020ModernBlack : ReportTheme {
        public Theme2020ModernBlack() { }

        /// <summary>
        /// The base constructor has already run when these assignments start, so each value below
        /// replaces a base default.
        /// </summary>
        public static Theme2020ModernBlack Create() {
            Theme2020ModernBlack theme = new Theme2020ModernBlack();
            theme.ThemeName = "Modern Graphite";
            theme.ReportModernizationThemeOriginalName = "Modern Graphite";
            theme.DefaultFontName = "Arial";
            theme.DefaultFontSize = 20;
            // Read from ReportModernUtil and packed to an int at this moment.
            theme.DefaultTextColor = ReportModernUtil.standardParagraphColor.ToArgb();
            // Larger than in TahomaBlack: 50, 36, 30 and 26, against 32, 28, 24 and 22.
            theme.Header1Size = 50;
            theme.Header2Size = 36;
            theme.Header3Size = 30;
            theme.Header4Size = 26;
            // Both border flags are on here, while TahomaBlack leaves them off.
            theme.HasBottomBorder = true;
            theme.LineBottomBorder = true;
            theme.DefaultTableFontSize = 16;
            // The graph title, subtitle, axis and outline colors below reuse this same gray (89,
            // 89, 89).
            theme.TableHeaderBackgroundColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.TableHeaderTextColor = System.Drawing.Color.FromArgb(255, 255, 255).ToArgb();
            theme.TableRowColor = System.Drawing.Color.FromArgb(255, 255, 255).ToArgb();
            theme.TableAtlRowColor = ReportModernUtil.TableAtlRowColorNewDarkerGray.ToArgb();
            theme.TableRowTextColor = ReportModernUtil.tableRowTextColor.ToArgb();
            theme.CriticalRiskColor = System.Drawing.Color.FromArgb(145, 36, 62).ToArgb();
            theme.HighRiskColor = System.Drawing.Color.FromArgb(221, 75, 80).ToArgb();
            theme.MediumRiskColor = System.Drawing.Color.FromArgb(241, 140, 67).ToArgb();
            theme.LowRiskColor = System.Drawing.Color.FromArgb(248, 200, 81).ToArgb();
            theme.StopColor = System.Drawing.Color.FromArgb(220, 28, 36).ToArgb();
            theme.GoColor = System.Drawing.Color.FromArgb(16, 204, 65).ToArgb();
            theme.DisabledColor = System.Drawing.Color.FromArgb(153, 153, 153).ToArgb();
            theme.GraphTitleColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.GraphSubTitleColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.XColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.YColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.GraphOutlineColor = System.Drawing.Color.FromArgb(89, 89, 89).ToArgb();
            theme.UseNewRiskMeter = true;
            // Twenty colors. The first fifteen match TahomaBlack's list, and the last five differ
            // from it by one in some channels.
            theme.ChartColorsPalette = new List<System.Drawing.Color>
                                {System.Drawing.Color.FromArgb(189, 50, 49), System.Drawing.Color.FromArgb(55, 157, 239),
            System.Drawing.Color.FromArgb(221, 99, 47), System.Drawing.Color.FromArgb(71, 141, 44),
            System.Drawing.Color.FromArgb(217, 217, 18), System.Drawing.Color.FromArgb(155, 107, 66),
            System.Drawing.Color.FromArgb(208, 62, 115), System.Drawing.Color.FromArgb(40, 33, 105),
            System.Drawing.Color.FromArgb(60, 133, 133), System.Drawing.Color.FromArgb(99, 57, 133),
            System.Drawing.Color.FromArgb(155, 65, 3), System.Drawing.Color.FromArgb(36, 82, 67),
            System.Drawing.Color.FromArgb(132, 133, 188), System.Drawing.Color.FromArgb(236, 118, 122) ,
            System.Drawing.Color.FromArgb(83, 23, 65),System.Drawing.Color.FromArgb(139, 198, 62),
            System.Drawing.Color.FromArgb(33, 57, 140),System.Drawing.Color.FromArgb(245, 179, 51),
            System.Drawing.Color.FromArgb(55, 15, 42),System.Drawing.Color.FromArgb(83, 110, 133)
                               };
            // The second through seventh entries of the main palette, in order.
            theme.ChartTopFivePalette = new List<System.Drawing.Color> { System.Drawing.Color.FromArgb(55, 157, 239), System.Drawing.Color.FromArgb(221, 99, 47),
                   System.Drawing.Color.FromArgb(71, 141, 44) , System.Drawing.Color.FromArgb(217, 217, 18),
                   System.Drawing.Color.FromArgb(155, 107, 66) , System.Drawing.Color.FromArgb(208, 62, 115)};
            // The first two entries of the main palette.
            theme.ChartTwoColorPalette = new List<System.Drawing.Color> { System.Drawing.Color.FromArgb(189, 50, 49), System.Drawing.Color.FromArgb(55, 157, 239) };

            theme.ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString();
            theme.ChartTransparencyPercent = 20;
            // Public fields, so they are serialized and Clone copies them.
            theme.ReportModernizationEnabled = true;
            theme.UseNewRiskMeter2020 = true;
            // Stored as plain text; the Oceanic preset uses the same value.
            theme.ReportModernizationTableType = "bottom border gray";
            theme.ReportModernizationPrimaryColor = "#BCBEC0";
            theme.ReportModernizationSecondaryColor = "#5B5D5F";
            theme.ReportModernizationSecondaryColorLighter = "#72ACBF";
            theme.ReportModernizationTertiaryColor = "#007793";
            // Copies the secondary color's current value, so the highlight becomes "#5B5D5F";
            // reassigning the secondary color later does not change it.
            theme.ReportModernizationHighlightColor = theme.ReportModernizationSecondaryColor;

            return theme;
        }

    }
}
