/*
 * Builds the stock report theme. Create makes a new DefaultTheme, fills its styling properties
 * through one object initializer and returns it. Text is Arial at 20 points, headers step down 32,
 * 28, 24, 22, and tables use 18 points. Colors are stored as packed ARGB integers from
 * Color.ToArgb, while the chart palettes stay as lists of Color. Nothing is shared between calls.
 */
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Holds no logic of its own. The styling values are ReportTheme properties, and only Create
    /// gives them this theme's values.
    /// </summary>
    public class DefaultTheme : ReportTheme
    {
        /// <summary>
        /// Leaves every property as ReportTheme initializes it, so code that needs the styled theme
        /// should call Create rather than this constructor.
        /// </summary>
        public DefaultTheme()
        {
        }

        /// <summary>
        /// Returns a fresh instance with new palette lists on each call, so a caller can change its
        /// copy without touching themes handed out elsewhere.
        /// </summary>
        public static DefaultTheme Create() 
        {
            // Color.FromArgb with three arguments sets alpha to 255, so (89, 89, 89) packs to
            // 0xFF595959, which ToArgb returns as a negative int. ChartColorsPalette holds twenty
            // colors. ChartTopFivePalette holds six, taken from its second through seventh
            // entries, and ChartTwoColorPalette holds its first two. ChartQuality keeps the enum
            // member's name "Standard2D" as a string.
            DefaultTheme theme = new DefaultTheme()
            {
                ThemeName = "Default Style",
                ReportModernizationThemeOriginalName = "Default Style",
                DefaultFontName = "Arial",
                DefaultFontSize = 20,
                DefaultTextColor = Color.FromArgb(89, 89, 89).ToArgb(),
                Header1Size = 32,
                Header2Size = 28,
                Header3Size = 24,
                Header4Size = 22,
                HasBottomBorder = true,
                LineBottomBorder = true,
                DefaultTableFontSize = 18,
                TableHeaderBackgroundColor = Color.FromArgb(89, 89, 89).ToArgb(),
                TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableRowColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableAtlRowColor = Color.FromArgb(242, 242, 242).ToArgb(),
                TableRowTextColor = Color.FromArgb(89, 89, 89).ToArgb(),
                CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb(),
                HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb(),
                MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb(),
                LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb(),
                StopColor = Color.FromArgb(220, 28, 36).ToArgb(),
                GoColor = Color.FromArgb(16, 204, 65).ToArgb(),
                DisabledColor = Color.FromArgb(153,153,153).ToArgb(),
                GraphTitleColor = Color.FromArgb(89,89,89).ToArgb(),
                GraphSubTitleColor = Color.FromArgb(89,89,89).ToArgb(),
                XColor = Color.FromArgb(89,89,89).ToArgb(),
                YColor = Color.FromArgb(89,89,89).ToArgb(),
                GraphOutlineColor = Color.FromArgb(89, 89, 89).ToArgb(),
                UseNewRiskMeter=true,
                ChartColorsPalette = new List<Color>() {
                    Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47),
                    Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66),
                    Color.FromArgb(208, 62, 115), Color.FromArgb(40, 33, 105), Color.FromArgb(60, 133, 133),
                    Color.FromArgb(99, 57, 133), Color.FromArgb(155, 65, 3), Color.FromArgb(36, 82, 67),
                    Color.FromArgb(132, 133, 188), Color.FromArgb(236, 118, 122), Color.FromArgb(83, 23, 65),
                    Color.FromArgb(139, 198, 62), Color.FromArgb(33, 57, 140), Color.FromArgb(245, 179, 51),
                    Color.FromArgb(55, 15, 42), Color.FromArgb(83, 110, 133)
                },
                ChartTopFivePalette = new List<Color>()
                {
                    Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47), Color.FromArgb(71, 141, 44),
                    Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66), Color.FromArgb(208, 62, 115)
                },
                ChartTwoColorPalette = new List<Color>() {
                    Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239)
                },
                ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString(),
                ChartTransparencyPercent = 20
            };
            // The initializer has already run at this point, so the caller receives a fully
            // populated theme.
            return theme;
        }
    }
}
