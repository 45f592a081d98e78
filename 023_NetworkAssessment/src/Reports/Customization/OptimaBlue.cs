/*
 * Builds the Optima Blue report theme. Create constructs an OptimaBlue, sets fonts, sizes, colors
 * and chart palettes in one object initializer, and returns it. Text uses Optima at 20 points,
 * with headers at 32, 28, 24 and 22 and tables at 22. The blue (23, 87, 120) drives table headers,
 * graph titles, subtitles and outlines.
 */
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Like the other themes, this subclass only supplies values for ReportTheme properties through
    /// Create.
    /// </summary>
    public class OptimaBlue:ReportTheme
    {
        /// <summary>
        /// Assigns nothing, so an instance made directly carries only ReportTheme's own initial
        /// state.
        /// </summary>
        public OptimaBlue()
        {
        }

        /// <summary>
        /// Produces a new object on every call, including fresh lists for each palette, so mutating
        /// one result affects no other.
        /// </summary>
        public static OptimaBlue Create() 
        {
            // Body text uses (76, 76, 76) while table rows use the darker (64, 64, 64), and
            // LineBottomBorder is false while HasBottomBorder is true. StopColor is pure red (255,
            // 0, 0), which packs to 0xFFFF0000. ChartTopFivePalette has six colors, and
            // ChartTwoColorPalette repeats its first two. ChartTransparencyPercent is 20, as in
            // every theme here.
            OptimaBlue theme = new OptimaBlue()
            {
                ThemeName = "Optima Blue",
                ReportModernizationThemeOriginalName = "Optima Blue",
                DefaultFontName = "Optima",
                DefaultFontSize = 20,
                DefaultTextColor = Color.FromArgb(76,76,76).ToArgb(),
                Header1Size = 32,
                Header2Size = 28,
                Header3Size = 24,
                Header4Size = 22,
                HasBottomBorder = true,
                LineBottomBorder = false,
                DefaultTableFontSize = 22,
                TableHeaderBackgroundColor = Color.FromArgb(23, 87, 120).ToArgb(),
                TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableRowColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableAtlRowColor = Color.FromArgb(219, 229, 234).ToArgb(),
                TableRowTextColor = Color.FromArgb(64, 64, 64).ToArgb(),
                CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb(),
                HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb(),
                MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb(),
                LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb(),
                GoColor = Color.FromArgb(121, 174, 61).ToArgb(),
                StopColor = Color.FromArgb(255,0,0).ToArgb(),
                DisabledColor = Color.FromArgb(191, 191, 191).ToArgb(),
                GraphTitleColor = Color.FromArgb(23, 87, 120).ToArgb(),
                GraphSubTitleColor = Color.FromArgb(23, 87, 120).ToArgb(),
                XColor = Color.FromArgb(76, 76, 76).ToArgb(),
                YColor = Color.FromArgb(76, 76, 76).ToArgb(),
                GraphOutlineColor = Color.FromArgb(23, 87, 120).ToArgb(),
                UseNewRiskMeter = true,
                ChartColorsPalette = new List<Color>() {
                    Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47),
                    Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66),
                    Color.FromArgb(208, 62, 115), Color.FromArgb(40, 33, 105), Color.FromArgb(59, 133, 133),
                    Color.FromArgb(98, 56, 133), Color.FromArgb(155, 65, 29), Color.FromArgb(35, 81, 66),
                    Color.FromArgb(120, 121, 171), Color.FromArgb(236, 118, 122), Color.FromArgb(83, 23, 65),
                    Color.FromArgb(139, 198, 62), Color.FromArgb(33, 57, 140), Color.FromArgb(245, 179, 51),
                    Color.FromArgb(55, 15, 42), Color.FromArgb(83, 110, 133)
                },
                ChartTopFivePalette = new List<Color>()
                {
                    Color.FromArgb(40, 33, 104), Color.FromArgb(59, 133, 133), Color.FromArgb(98, 59, 133),
                    Color.FromArgb(155, 65, 29), Color.FromArgb(35, 81, 66), Color.FromArgb(120, 121, 171)
                },
                ChartTwoColorPalette = new List<Color>() {
                    Color.FromArgb(40, 33, 104), Color.FromArgb(59, 133, 133)
                },
                ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString(),
                ChartTransparencyPercent = 20
            };
            // Returns the populated theme to the caller; no further setup is applied after the
            // initializer.
            return theme;
        }
    }
}
