/*
 * Defines a built-in report theme that sets fonts, header sizes, table and risk colours, graph
 * colours and chart palettes to fixed values. ThemePicker adds one instance to its list at
 * startup, and GetTheme returns it for the name "Times New Roman Grey".
 */
using System.Collections.Generic;
using System.Drawing;
using static NetworkAssessment.style.IReportStyle;
using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.Customization
{
    /// <summary>
    /// Holds no state of its own. All values are set on base-class properties inside Create.
    /// </summary>
    public class TimesNewRoman : ReportTheme
    {
        public TimesNewRoman() : base(){}


        /// <summary>
        /// The new keyword hides the base Create. Each call returns a separate, fully populated
        /// instance, so changing one instance does not affect the copy in ThemePicker's list.
        /// </summary>
        public static new TimesNewRoman Create()
        {
            TimesNewRoman theme = new TimesNewRoman();
            theme.ThemeName = "Times New Roman Grey";
            theme.ReportModernizationThemeOriginalName = "Times New Roman Grey";
            theme.DefaultFontName = "Times New Roman";
            theme.DefaultFontSize = 22;
            // Colours are stored as ARGB integers with alpha 255. For example, Color.FromArgb(102,
            // 102, 102).ToArgb() is 0xFF666666, which is -10066330. The same grey is reused below
            // for table text, graph titles, axes and outlines.
            theme.DefaultTextColor = Color.FromArgb(102, 102, 102).ToArgb();

            //H1
            // we're going to change reduce the size of all the headers to match the rest of the report.
            theme.Header1Size = 32;

            //H2 Font Size
            theme.Header2Size = 28;

            //H3 Font Size
            theme.Header3Size = 24;

            //H4 Font Size
            theme.Header4Size = 22;
            // Headers in this theme are drawn with neither border style.
            theme.HasBottomBorder = false;
            theme.LineBottomBorder = false;

            //2.2 TABLE STYLE
            // Primary

            theme.DefaultTableFontSize = 24;
            // Secondary

            theme.TableHeaderBackgroundColor = Color.FromArgb(102, 102, 102).ToArgb();
            // White header text sits on the grey header background.
            theme.TableHeaderTextColor = Color.FromArgb(255, 255, 255).ToArgb();
            theme.TableRowColor = Color.FromArgb(255, 255, 255).ToArgb();
            // Data rows alternate between white and light grey.
            theme.TableAtlRowColor = Color.FromArgb(232,232,232).ToArgb();
            theme.TableRowTextColor = Color.FromArgb(102, 102, 102).ToArgb();


            //2.3

            //2.3.1 Severity
            // Critical Risk
            theme.CriticalRiskColor = Color.FromArgb(145,36,62).ToArgb();
            // High Risk
            theme.HighRiskColor = Color.FromArgb(221,75,80).ToArgb();
            // Medium Risk
            theme.MediumRiskColor = Color.FromArgb(241,140,67).ToArgb();
            // Low Risk
            theme.LowRiskColor = Color.FromArgb(248,200,81).ToArgb();

            //2.3.2 GO NO-GO
            // Go
            theme.GoColor = Color.FromArgb(45,134,69).ToArgb();
            // Stop
            theme.StopColor = Color.FromArgb(220, 45, 33).ToArgb();
            // Skipped
            theme.DisabledColor = Color.FromArgb(192, 192, 192).ToArgb();

            //2.4 GRAPH STYLE
            // Primary
            theme.GraphTitleColor = Color.FromArgb(102, 102, 102).ToArgb();

            // Secondary
            theme.GraphSubTitleColor = Color.FromArgb(102, 102, 102).ToArgb();

            //2.5 GRAPH STYLE / X,Y AXIS COLOR
            theme.XColor = Color.FromArgb(102, 102, 102).ToArgb();
            theme.YColor = Color.FromArgb(102, 102, 102).ToArgb();

            //2.5.1 GRAPH STYLE/GRAPH OUTLINE COLOR
            theme.GraphOutlineColor = Color.FromArgb(102, 102, 102).ToArgb();
            // Turns on the newer risk meter for reports that use this theme.
            theme.UseNewRiskMeter = true;

            //2.7
            theme.ChartColorsPalette = new List<Color>
            {
                Color.FromArgb(189,50,49),
                Color.FromArgb(55,157,239),
                Color.FromArgb(221,99,47),
                Color.FromArgb(71,141,44),
                Color.FromArgb(217,217,18),
                Color.FromArgb(155,107,66),
                Color.FromArgb(208,62,115),
                Color.FromArgb(40,33,105),
                Color.FromArgb(59,133,133),
                Color.FromArgb(98,56,133),
                Color.FromArgb(155, 65, 3),
                Color.FromArgb(36, 82, 67),
                Color.FromArgb(132, 133, 188),
                Color.FromArgb(236, 117, 121),
                Color.FromArgb(82, 22, 65),
                Color.FromArgb(138, 193, 62),
                Color.FromArgb(34, 57, 139),
                Color.FromArgb(245, 178, 51),
                Color.FromArgb(54, 14, 41),
                Color.FromArgb(82, 109, 132)
            };

            // These palettes are separate lists from ChartColorsPalette and are used for the
            // smaller charts. The two-colour palette repeats the first two entries of this one.
            theme.ChartTopFivePalette = new List<Color>
            {
                Color.FromArgb(82, 109, 132),
                Color.FromArgb(54, 14, 41),
                Color.FromArgb(245, 178, 51),
                Color.FromArgb(34, 57, 139),
                Color.FromArgb(138,198, 62),
                Color.FromArgb(82, 22, 65)
            };
            theme.ChartTwoColorPalette = new List<Color>
            {
                Color.FromArgb(82, 109, 132),
                Color.FromArgb(54, 14, 41),
            };
            // Stores the enum member's name as a string, here "Standard2D".
            theme.ChartQuality = NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D.ToString();
            // A value of 20 on a scale where 0 means no added transparency.
            theme.ChartTransparencyPercent = 20;
            return theme;
        }

    }
}
