/*
 * Builds a report theme by copying every styling value from a base theme and then overwriting a
 * chosen few with the caller's settings. The copy runs first so the overrides that follow can
 * replace values it set, such as the font name, font size, top-five chart palette and risk meter
 * flag. Any exception inside the try is written to the console. The theme is still returned in
 * that case, holding whatever was copied before the failure.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
namespace NetworkAssessment.Reports.Customization
{
    public class CustomTheme : ReportTheme
    {        
        /// <summary>
        /// Base-theme values are fixed. Only fontFamily, fontSize, the six top-five colors, the two
        /// risk meter flags, the modernization flag and the table style come from the caller.
        /// </summary>
        public static CustomTheme CreateCustomTheme(string themeName, string fontFamily, int fontSize, Color topFiveColor1, Color topFiveColor2, Color topFiveColor3, Color topFiveColor4, Color topFiveColor5, Color topFiveColor6, bool useNewRiskMeter, ReportTheme baseTheme, bool reportModernizationEnabled, bool useNewRiskMeter2020, string reportModernizationTableStyle)
        {
            // The theme is created outside the try so the catch path can still return it.
            CustomTheme theme = new CustomTheme();
            // A null baseTheme throws on the first property read, so the caller gets back a theme
            // with nothing copied.
            try
            {
                //these values should not be adjustable in the Report Customization settings
                theme.DefaultFontName = baseTheme.DefaultFontName;
                theme.DefaultFontSize = baseTheme.DefaultFontSize;
                theme.DefaultTextColor = baseTheme.DefaultTextColor;
                theme.Header1Size = baseTheme.Header1Size;
                theme.Header2Size = baseTheme.Header2Size;
                theme.Header3Size = baseTheme.Header3Size;
                theme.Header4Size = baseTheme.Header4Size;
                theme.HasBottomBorder = baseTheme.HasBottomBorder;
                theme.LineBottomBorder = baseTheme.LineBottomBorder;
                theme.DefaultTableFontSize = baseTheme.DefaultTableFontSize;

                theme.TableHeaderBackgroundColor = baseTheme.TableHeaderBackgroundColor;
                theme.TableHeaderTextColor = baseTheme.TableHeaderTextColor;
                theme.TableRowColor = baseTheme.TableRowColor;
                theme.TableAtlRowColor = baseTheme.TableAtlRowColor;
                theme.TableRowTextColor = baseTheme.TableRowTextColor;
                theme.CriticalRiskColor = baseTheme.CriticalRiskColor;
                theme.HighRiskColor = baseTheme.HighRiskColor;
                theme.MediumRiskColor = baseTheme.MediumRiskColor;
                theme.LowRiskColor = baseTheme.LowRiskColor;
                theme.StopColor = baseTheme.StopColor;
                theme.GoColor = baseTheme.GoColor;
                theme.DisabledColor = baseTheme.DisabledColor;
                theme.GraphTitleColor = baseTheme.GraphTitleColor;
                theme.GraphSubTitleColor = baseTheme.GraphSubTitleColor;
                theme.XColor = baseTheme.XColor;
                theme.YColor = baseTheme.YColor;
                theme.GraphOutlineColor = baseTheme.GraphOutlineColor;
                theme.ChartColorsPalette = baseTheme.ChartColorsPalette;
                theme.ChartTopFivePalette = baseTheme.ChartTopFivePalette;
                theme.ChartTwoColorPalette = baseTheme.ChartTwoColorPalette;
                theme.UseNewRiskMeter = baseTheme.UseNewRiskMeter;
                theme.ChartQuality = baseTheme.ChartQuality;
                theme.ChartTransparencyPercent = baseTheme.ChartTransparencyPercent;       
                // The name comes from the argument, so a custom theme never takes the base theme's
                // name.
                theme.ThemeName = themeName;
                theme.ReportModernizationThemeOriginalName = baseTheme.ReportModernizationThemeOriginalName;
                

                // This overwrites the base font name copied above, so it must stay after the copy
                // block.
                theme.DefaultFontName = fontFamily;
                theme.DefaultFontSize = fontSize;
                // A new six-entry list replaces the base palette assigned above, keeping the
                // argument order: topFiveColor1 is entry 0 and topFiveColor6 is entry 5.
                theme.ChartTopFivePalette = new List<Color>() { topFiveColor1, topFiveColor2, topFiveColor3, topFiveColor4, topFiveColor5, topFiveColor6 };
                // This overrides the risk meter flag taken from the base theme earlier.
                theme.UseNewRiskMeter = useNewRiskMeter;
                theme.ReportModernizationEnabled = reportModernizationEnabled;
                theme.UseNewRiskMeter2020 = useNewRiskMeter2020;
                theme.ReportModernizationTableType = reportModernizationTableStyle;
                // The modernization colors are not parameters, so they are always inherited from
                // the base theme.
                theme.ReportModernizationPrimaryColor = baseTheme.ReportModernizationPrimaryColor;
                theme.ReportModernizationSecondaryColor = baseTheme.ReportModernizationSecondaryColor;
                theme.ReportModernizationSecondaryColorLighter = baseTheme.ReportModernizationSecondaryColorLighter;
                theme.ReportModernizationTertiaryColor = baseTheme.ReportModernizationTertiaryColor;
                theme.ReportModernizationHighlightColor = baseTheme.ReportModernizationHighlightColor;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
            // Returned even after a caught exception, so callers can receive a partly filled
            // theme.
            return theme;
        }
    }
}
