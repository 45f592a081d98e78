/*
 * Holds display-name constants for report color themes and table types, plus a chart settings
 * object. GetColorThemeOriginalNames returns the thirteen current theme names: six font-based
 * styles and the seven modern ones, leaving out the seven older "2020 Modern" names.
 * ExtraChartSettingsReportModernization takes its options only while
 * OfficeWordAPIUtil.ReportModernizationEnabled is true; otherwise every option keeps its default.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.Util
{
  public static class ReportModernizationColorThemeOriginalNames
  {
    public const string DEFAULT_STYLE = "Default Style";
    public const string HELVETICA_MEDICAL_BLUE = "Helvetica Medical Blue";
    public const string HELVETICA_EARTH = "Helvetica Earth";
    public const string OPTIMA_BLUE = "Optima Blue";
    public const string TAHOMA_BLACK = "Tahoma Black";
    public const string TIMES_NEW_ROMAN_GREY = "Times New Roman Grey";

    //deprecated starting on 1/13/21
    public const string OLDTHEME2020MODERNBLUEANDGREEN = "2020 Modern Blue and Green";
    public const string OLDTHEME2020MODERNBLUEANDRED = "2020 Modern Blue and Red";
    public const string OLDTHEME2020MODERNGREEN = "2020 Modern Green";
    public const string OLDTHEME2020MODERNPURPLE = "2020 Modern Purple";
    public const string OLDTHEME2020MODERNORANGE = "2020 Modern Orange";
    public const string OLDTHEME2020MODERNRED = "2020 Modern Red";
    public const string OLDTHEME2020MODERNBLACK = "2020 Modern Black";

    //new themes starting on 1/13/21
    public const string THEME2020MODERNBLUEANDGREEN = "Modern Oceanic";
    public const string THEME2020MODERNBLUEANDRED = "Modern Optimism";
    public const string THEME2020MODERNGREEN = "Modern Serenity";
    public const string THEME2020MODERNPURPLE = "Modern Royal";
    public const string THEME2020MODERNORANGE = "Modern Blaze";
    public const string THEME2020MODERNRED = "Modern Bold";
    public const string THEME2020MODERNBLACK = "Modern Graphite";

    /// <summary>
    /// Builds a new list on each call, so a caller may change it without affecting later calls;
    /// Modern Blaze is listed first among the modern themes.
    /// </summary>
    public static List<string> GetColorThemeOriginalNames()
    {
      List<String> themeTypes = new List<string> { DEFAULT_STYLE, HELVETICA_MEDICAL_BLUE, HELVETICA_EARTH, OPTIMA_BLUE, TAHOMA_BLACK, TIMES_NEW_ROMAN_GREY,
      THEME2020MODERNORANGE, THEME2020MODERNBLUEANDGREEN, THEME2020MODERNBLUEANDRED, THEME2020MODERNGREEN, THEME2020MODERNPURPLE, THEME2020MODERNRED, THEME2020MODERNBLACK };
      return themeTypes;
    }
  }

  public class ExtraChartSettingsReportModernization
  {
    public bool RemoveBlackLines = false;
    public bool RemoveGrayLinesAndAxisLabels = false;
    public bool RemoveXAxisValues = false;
    /// <summary>
    /// -1 is the value held whenever no length is passed or modernization is off.
    /// </summary>
    public int IncreaseMaxTextLength = -1;
    /// <summary>
    /// Keep the size the chart helper gives the report's chart (the QBR bars are drawn at three
    /// times their 350 x 325 slot) rather than a common chart width; no helper here sets one.
    /// </summary>
    public bool UseReportCategorySpecificWidth = false;

    public ExtraChartSettingsReportModernization(bool removeBlackLines = false, bool removeGrayLinesAndAxisLabels = false, bool removeXAxisValues = false, int increaseMaxTextLength = -1, bool useReportCategorySpecificWidth = false)
    {
      // When the flag is false the arguments are ignored, so new
      // ExtraChartSettingsReportModernization(true) still leaves RemoveBlackLines false.
      if (OfficeWordAPIUtil.ReportModernizationEnabled)
      {
        RemoveBlackLines = removeBlackLines;
        RemoveGrayLinesAndAxisLabels = removeGrayLinesAndAxisLabels;
        RemoveXAxisValues = removeXAxisValues;
        IncreaseMaxTextLength = increaseMaxTextLength;
        UseReportCategorySpecificWidth = useReportCategorySpecificWidth;
      }
    }
  }

  /// <summary>
  /// Text keys naming table styles, kept as string constants; unlike the theme names, no method
  /// here gathers them into a list.
  /// </summary>
  public class ReportModernizationTableType
  {
    public const string BottomBorderGray = "bottom border gray";
    public const string HeaderAccentColorAltRowColorsWithWhiteBorder = "header color alternating rows";
    public const string TableOfContents = "table of contents";
    public const string IssueSummary = "issue summary";
    public const string Header = "header";
    public const string Footer = "footer";
    public const string NistBorderBlock = "bordered text NIST";
    public const string CLISurveyResponse = "cyber insurance survey";
  }
}
