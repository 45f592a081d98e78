/*
 * Builds the Helvetica Earth report theme. Create populates a new HelveticaEarth in one object
 * initializer and returns it. Body text is 20-point Helvetica in (64, 64, 64), with headers at 32,
 * 28, 24 and 22 and tables at 22. The brown (76, 37, 0) colors table headers, graph titles,
 * subtitles and outlines. GoColor, StopColor and DisabledColor are assigned here, along with the
 * four risk colors.
 */
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Only Create gives this ReportTheme subclass its values; the class adds no members of its
    /// own.
    /// </summary>
    public class HelveticaEarth : ReportTheme
    {
        /// <summary>
        /// Constructs an unstyled instance, so callers wanting the Earth look must go through
        /// Create.
        /// </summary>
        public HelveticaEarth()
        {
        }

        /// <summary>
        /// Every call allocates a new theme and new palette lists, so returned themes can be edited
        /// independently.
        /// </summary>
        public static HelveticaEarth Create()
        {
            // HasBottomBorder and LineBottomBorder are both true. Risk colors match the other
            // themes, running from critical (145, 36, 62) through low (248, 200, 81).
            // ChartTopFivePalette holds six colors; its first five are the eleventh through
            // fifteenth entries of the twenty-color ChartColorsPalette. ChartTwoColorPalette
            // repeats its first two, (155, 65, 29) and (35, 81, 66).
            HelveticaEarth theme = new HelveticaEarth()
            {
                ThemeName = "Helvetica Earth",
                ReportModernizationThemeOriginalName = "Helvetica Earth",
                DefaultFontName = "Helvetica",
                DefaultFontSize = 20,
                DefaultTextColor = Color.FromArgb(64, 64, 64).ToArgb(),
                Header1Size = 32,
                Header2Size = 28,
                Header3Size = 24,
                Header4Size = 22,
                HasBottomBorder = true,
                LineBottomBorder = true,
                DefaultTableFontSize = 22,
                TableHeaderBackgroundColor = Color.FromArgb(76, 37, 0).ToArgb(),
                TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableRowColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableAtlRowColor = Color.FromArgb(228, 222, 217).ToArgb(),
                TableRowTextColor = Color.FromArgb(64, 64, 64).ToArgb(),
                CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb(),
                HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb(),
                MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb(),
                LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb(),
                GoColor = Color.FromArgb(45, 135, 89).ToArgb(),
                StopColor = Color.FromArgb(193, 81, 87).ToArgb(),
                DisabledColor = Color.FromArgb(192, 192, 192).ToArgb(),
                GraphTitleColor = Color.FromArgb(76, 37, 0).ToArgb(),
                GraphSubTitleColor = Color.FromArgb(76, 37, 0).ToArgb(),
                XColor = Color.FromArgb(64, 64, 64).ToArgb(),
                YColor = Color.FromArgb(64, 64, 64).ToArgb(),
                GraphOutlineColor = Color.FromArgb(76, 37, 0).ToArgb(),
                UseNewRiskMeter = true,
                ChartColorsPalette = new List<Color>() {
                    Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47),
                    Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66),
                    Color.FromArgb(208, 62, 115), Color.FromArgb(40, 33, 105), Color.FromArgb(60, 133, 133),
                    Color.FromArgb(99, 57, 133), Color.FromArgb(155, 65, 29), Color.FromArgb(35, 81, 66),
                    Color.FromArgb(120, 121, 171), Color.FromArgb(236, 117, 121), Color.FromArgb(82, 22, 65),
                    Color.FromArgb(139, 198, 62), Color.FromArgb(33, 57, 140), Color.FromArgb(245, 179, 51),
                    Color.FromArgb(55, 15, 42), Color.FromArgb(83, 110, 133)
                },
                ChartTopFivePalette = new List<Color>()
                {
                    Color.FromArgb(155, 65, 29), Color.FromArgb(35, 81, 66), Color.FromArgb(120, 121, 171),
                    Color.FromArgb(236, 117, 121), Color.FromArgb(82, 22, 65), Color.FromArgb(245, 178, 51)
                },
                ChartTwoColorPalette = new List<Color>() {
                    Color.FromArgb(155, 65, 29), Color.FromArgb(35, 81, 66)
                },
                ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString(),
                ChartTransparencyPercent = 20
            };
            // The theme is complete here, because object initializers run before the variable is
            // assigned.
            return theme;
        }
    }
}
