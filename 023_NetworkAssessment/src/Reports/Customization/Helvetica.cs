/*
 * Builds the Helvetica Medical Blue report theme. Create fills a new Helvetica instance through
 * one object initializer and returns it. Body text is 20 points, headers are 32, 28, 24 and 22,
 * and tables use 22. The blue (31, 89, 154) is shared by table headers, graph titles, subtitles
 * and graph outlines. It never assigns StopColor, GoColor or DisabledColor, so those keep whatever
 * value ReportTheme leaves.
 */
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Every visual setting is a ReportTheme property, and Create is where this subclass assigns
    /// them.
    /// </summary>
    public class Helvetica: ReportTheme
    {
        /// <summary>
        /// Empty, so an instance built here has no theme values beyond what ReportTheme provides.
        /// </summary>
        public Helvetica()
        {
        }

        /// <summary>
        /// Each call yields a separate theme with its own palette lists, so changes to one result
        /// never reach another.
        /// </summary>
        public static Helvetica Create()
        {
            // LineBottomBorder is false here while HasBottomBorder stays true. Body and table row
            // text share the gray (76, 76, 76). ChartTopFivePalette has six entries drawn mostly
            // from the twenty-color main palette; for example, (59, 133, 133) is its ninth entry.
            // ChartTwoColorPalette repeats the first two of those six.
            Helvetica theme = new Helvetica()
            {
                ThemeName = "Helvetica Medical Blue",
                ReportModernizationThemeOriginalName = "Helvetica Medical Blue",
                DefaultFontName = "Helvetica",
                DefaultFontSize = 20,
                DefaultTextColor = Color.FromArgb(76,76,76).ToArgb(),
                Header1Size = 32,
                Header2Size = 28,
                Header3Size = 24,
                Header4Size = 22,
                HasBottomBorder = true,
                LineBottomBorder = false,
                DefaultTableFontSize = 22,
                TableHeaderBackgroundColor = Color.FromArgb(31, 89, 154).ToArgb(),
                TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableRowColor = Color.FromArgb(255, 255, 255).ToArgb(),
                TableAtlRowColor = Color.FromArgb(221, 230, 240).ToArgb(),
                TableRowTextColor = Color.FromArgb(76,76,76).ToArgb(),
                CriticalRiskColor = Color.FromArgb(145, 36, 62).ToArgb(),
                HighRiskColor = Color.FromArgb(221, 75, 80).ToArgb(),
                MediumRiskColor = Color.FromArgb(241, 140, 67).ToArgb(),
                LowRiskColor = Color.FromArgb(248, 200, 81).ToArgb(),
                GraphTitleColor = Color.FromArgb(31,89,154).ToArgb(),
                GraphSubTitleColor = Color.FromArgb(31, 89, 154).ToArgb(),
                XColor = Color.FromArgb(76, 76, 76).ToArgb(),
                YColor = Color.FromArgb(76, 76, 76).ToArgb(),
                GraphOutlineColor = Color.FromArgb(31,89,154).ToArgb(),
                UseNewRiskMeter=true,
                ChartColorsPalette = new List<Color>() {
                    Color.FromArgb(189, 50, 49), Color.FromArgb(55, 157, 239), Color.FromArgb(221, 99, 47),
                    Color.FromArgb(71, 141, 44), Color.FromArgb(217, 217, 18), Color.FromArgb(155, 107, 66),
                    Color.FromArgb(208, 62, 115), Color.FromArgb(40, 33, 105), Color.FromArgb(59, 133, 133),
                    Color.FromArgb(98, 56, 133), Color.FromArgb(155, 65, 3), Color.FromArgb(36, 82, 67),
                    Color.FromArgb(132, 133, 188), Color.FromArgb(236, 117, 121), Color.FromArgb(82, 22, 65),
                    Color.FromArgb(138, 198, 62), Color.FromArgb(34, 57, 139), Color.FromArgb(245, 179, 51),
                    Color.FromArgb(55, 15, 42), Color.FromArgb(82, 109, 132)
                },
                ChartTopFivePalette = new List<Color>()
                {
                    Color.FromArgb(59, 133, 133), Color.FromArgb(138, 198, 62), Color.FromArgb(34, 57, 139),
                    Color.FromArgb(236, 117, 121), Color.FromArgb(82, 109, 132), Color.FromArgb(245, 178, 51)
                },
                ChartTwoColorPalette = new List<Color>() {
                    Color.FromArgb(59, 133, 133), Color.FromArgb(138, 198, 62)
                },
                ChartQuality = IReportStyle.ChartQuality.Standard2D.ToString(),
                ChartTransparencyPercent = 20
            };
            // Hands back the instance after the initializer has assigned every property it lists.
            return theme;
        }
    }
}
