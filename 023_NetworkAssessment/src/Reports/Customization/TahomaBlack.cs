/*
 * Builds the Tahoma Black preset: a ReportTheme with black Tahoma text, white and light gray table
 * rows, gray table headers, graph titles and outlines, and fixed risk and chart palettes. Callers
 * get it from Create, which fills in every base setting except the ReportModernization ones.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Adds no members of its own; its values come only from Create.
    /// </summary>
    public class TahomaBlack : ReportTheme {

        /// <summary>
        /// Runs only the ReportTheme constructor, so an instance made directly has just the base
        /// defaults; use Create to get the preset.
        /// </summary>
        public TahomaBlack() { }

        /// <summary>
        /// Returns a new theme on each call, so a caller can change it without affecting other
        /// reports.
        /// </summary>
        public static TahomaBlack Create() {
            TahomaBlack theme = new TahomaBlack();
            theme.ThemeName = "Tahoma Black";
            theme.ReportModernizationThemeOriginalName = "Tahoma Black";
            theme.DefaultFontName = "Tahoma";
            theme.DefaultFontSize = 20;
            // The three-argument FromArgb gives full opacity, and ToArgb packs the color; black
            // packs to -16777216.
            theme.DefaultTextColor = System.Drawing.Color.FromArgb(0, 0, 0).ToArgb();
            theme.Header1Size = 32;
            theme.Header2Size = 28;
            theme.Header3Size = 24;
            theme.Header4Size = 22;
            theme.HasBottomBorder = false;
            theme.LineBottomBorder = false;
            theme.DefaultTableFontSize = 22;
            theme.TableHeaderBackgroundColor = System.Drawing.Color.FromArgb(190, 192, 191).ToArgb();
            theme.TableHeaderTextColor = System.Drawing.Color.FromArgb(0, 0, 0).ToArgb();
            // White packs to -1, since all four bytes are 0xFF.
            theme.TableRowColor = System.Drawing.Color.FromArgb(255, 255, 255).ToArgb();
            theme.TableAtlRowColor = System.Drawing.Color.FromArgb(217, 217, 217).ToArgb();
            theme.TableRowTextColor = System.Drawing.Color.FromArgb(0, 0, 0).ToArgb();
            // Assigns the value the base constructor already set, so the preset lists every risk
            // color itself.
            theme.CriticalRiskColor = System.Drawing.Color.FromArgb(145, 36, 62).ToArgb();
            theme.HighRiskColor = System.Drawing.Color.FromArgb(221, 75, 80).ToArgb();
            theme.MediumRiskColor = System.Drawing.Color.FromArgb(241, 140, 67).ToArgb();
            theme.LowRiskColor = System.Drawing.Color.FromArgb(248, 200, 81).ToArgb();
            theme.GoColor = System.Drawing.Color.FromArgb(45, 163, 89).ToArgb();
            theme.StopColor = System.Drawing.Color.FromArgb(255, 45, 33).ToArgb();
            theme.DisabledColor = System.Drawing.Color.FromArgb(192, 192, 192).ToArgb();
            theme.GraphTitleColor = System.Drawing.Color.FromArgb(190, 192, 191).ToArgb();
            theme.GraphSubTitleColor = System.Drawing.Color.FromArgb(190, 192, 191).ToArgb();
            theme.XColor = System.Drawing.Color.FromArgb(0, 0, 0).ToArgb();
            theme.YColor = System.Drawing.Color.FromArgb(0, 0, 0).ToArgb();
            theme.GraphOutlineColor = System.Drawing.Color.FromArgb(190, 192, 191).ToArgb();
            theme.UseNewRiskMeter = true;
            // Twenty colors, which the setter stores in ChartColorsPaletteIntList.
            theme.ChartColorsPalette = new List<System.Drawing.Color>
                                {System.Drawing.Color.FromArgb(189, 50, 49), System.Drawing.Color.FromArgb(55, 157, 239),
            System.Drawing.Color.FromArgb(221, 99, 47), System.Drawing.Color.FromArgb(71, 141, 44),
            System.Drawing.Color.FromArgb(217, 217, 18), System.Drawing.Color.FromArgb(155, 107, 66),
            System.Drawing.Color.FromArgb(208, 62, 115), System.Drawing.Color.FromArgb(40, 33, 105),
            System.Drawing.Color.FromArgb(60, 133, 133), System.Drawing.Color.FromArgb(99, 57, 133),
            System.Drawing.Color.FromArgb(155, 65, 3), System.Drawing.Color.FromArgb(36, 82, 67),
            System.Drawing.Color.FromArgb(132, 133, 188), System.Drawing.Color.FromArgb(236, 118, 122) ,
            System.Drawing.Color.FromArgb(83, 23, 65),System.Drawing.Color.FromArgb(138, 198, 62),
            System.Drawing.Color.FromArgb(34, 57, 139),System.Drawing.Color.FromArgb(245, 178, 51),
            System.Drawing.Color.FromArgb(54, 14, 41),System.Drawing.Color.FromArgb(82, 109, 132)
                               };
            // Six colors. The first five are the last five entries of the main palette in reverse
            // order.
            theme.ChartTopFivePalette = new List<System.Drawing.Color> { System.Drawing.Color.FromArgb(82, 109, 132), System.Drawing.Color.FromArgb(54, 14, 41),
                   System.Drawing.Color.FromArgb(245, 178, 51) , System.Drawing.Color.FromArgb(34, 57, 139),
                   System.Drawing.Color.FromArgb(138, 198, 62) , System.Drawing.Color.FromArgb(236,117,121)};
            // Repeats the first two top-five colors.
            theme.ChartTwoColorPalette = new List<System.Drawing.Color> { System.Drawing.Color.FromArgb(82, 109, 132), System.Drawing.Color.FromArgb(54, 14, 41) };

            // The global:: prefix spells out the full namespace path; the value matches the base
            // constructor's default.
            theme.ChartQuality = global::NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D.ToString();
            theme.ChartTransparencyPercent = 20;
            // The ReportModernization fields are not set, so this preset keeps the base defaults,
            // with the newer layout turned off.
            return theme;
        }

    }
}
