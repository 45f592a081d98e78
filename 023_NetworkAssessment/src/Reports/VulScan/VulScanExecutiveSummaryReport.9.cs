/*
 * Builds parts of a vulnerability-scan executive summary Word report: the monthly
 * vulnerability-over-time and new-versus-resolved pages, and the appendix page for top
 * vulnerability findings. Each helper appends tables, paragraphs or chart images to the end of
 * doc.Body, so the order of calls sets the order of content on the page. Charts are drawn as
 * bitmaps from the monthly lists in VulScanExecutiveSummaryReportVariables and placed as PNG image
 * runs, with sizes switched when the report style uses A4 paper. The appendix page first lays down
 * two gray rounded rectangles at fixed offsets, then pads with empty paragraphs so the titles and
 * tables fall inside them. One issue font size is measured once and shared by both top-five
 * tables.
 */
using Autofac;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Tables.Enums;
using MindFusion.Charting.WinForms;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.VulScan.Util;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Utility;

namespace NetworkAssessment.Reports.VulScan
{
  public partial class VulScanExecutiveSummaryReport
  {
    #region Vulnerability Over Time Monthly Page

    /// <summary>
    /// Writes the page heading as a one-row table, with the title in the 60% left cell and the
    /// month-to-month string right-aligned in the 40% right cell, followed by a small gap and the
    /// gray description paragraph.
    /// </summary>
    private static void VulnerabilityDetectionOverTimeMonthlyPageMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
    {

      // The table spans the full text width so the two cells split it 60/40.
      Table table = OfficeWordAPIUtil.BasicTable();
      table.Width = new Width(TableWidthUnit.Pct, 100);

      Row row = new Row();

      Cell cellLeft = new Cell();
      cellLeft.Width = new Width(TableWidthUnit.Pct, 60);
      Cell cellRight = new Cell();
      cellRight.Width = new Width(TableWidthUnit.Pct, 40);

      row.Add(cellLeft);
      row.Add(cellRight);

      OfficeWordAPIUtil.AddRowToTable(table, row);

      //Title
      Paragraph paragraph01 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S128", "Vulnerability Detection Month Over Month"),
        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
        false, false, false,
        RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
      cellLeft.Add(paragraph01);

      Paragraph paragraph02 = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString,
        Independentsoft.Office.Word.HorizontalAlignmentType.Right,
        false, false, false,
        RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);

      cellRight.Add(paragraph02);

      // The heading table goes into the body only after both cells are filled; a 12-size empty
      // paragraph then separates it from the description.
      doc.Body.Add(table);

      OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);

      Paragraph paragraph03 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S57", "A visual narrative of vulnerability trends over time, illustrating detection peaks and remediation efforts to evaluate risk momentum and ongoing progress."),
        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
        false, false, false,
        RCC_GRAY, 20, ROBOTO_FONT);
      // Widens the line spacing of the description paragraph alone; the title and date string keep
      // their default spacing.
      OfficeWordAPIUtil.SetParagraphLineSpacing(paragraph03, 320);
      doc.Body.Add(paragraph03);
    }

    /// <summary>
    /// Adds the section bar above the over-time chart: a centered table at 94% width, with a 34×34
    /// icon and title in the left cell and a gray "month-over-month" label in the right cell.
    /// </summary>
    private static void VulnerabilityDetectionOverTimeMonthlyPageOverTimeIconTitleMonthOverMonthTable(ref WordDocument doc)
    {
      Table tableIconTitleMonthOverMonth = OfficeWordAPIUtil.BasicTable();
      tableIconTitleMonthOverMonth.Width = new Width(TableWidthUnit.Pct, 94);
      tableIconTitleMonthOverMonth.Alignment = HorizontalAlignmentType.Center;

      Row mainRow = new Row();

      Cell iconTitleCell = new Cell();
      Cell monthOverMonthCell = new Cell();

      mainRow.Add(iconTitleCell);
      mainRow.Add(monthOverMonthCell);

      tableIconTitleMonthOverMonth.Add(mainRow);

      Paragraph paragraphOverTime = new Paragraph();
      paragraphOverTime.VerticalTextAlignment = VerticalTextAlignment.Center;
      
      Run runOverTime = OfficeApiUtil.GetRunFromImage(Resources.battery,
        34, 34,
        HorizontalAlignmentType.Left,
        System.Drawing.Imaging.ImageFormat.Png);
      // The two leading spaces keep the title text off the icon, since both runs share one
      // paragraph.
      Run runTitleOverTime = OfficeWordAPIUtil.CreateRun("  " + IL8N.IL8NHelper._getstring(category, "S58", "Vulnerability Over Time"),
        false, false, false,
        RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);

      paragraphOverTime.Add(runOverTime);
      paragraphOverTime.Add(runTitleOverTime);
      iconTitleCell.Add(paragraphOverTime);

      // An empty 12-size paragraph comes before the label in the right cell, so the label sits
      // lower in that cell than the title does in the left one.
      OfficeWordAPIUtil.AddEmptyParaFontsize(monthOverMonthCell, 12);

      Paragraph paragraphMonthOverMonth = new Paragraph();
      paragraphMonthOverMonth.VerticalTextAlignment = VerticalTextAlignment.Center;
      paragraphMonthOverMonth.HorizontalTextAlignment = HorizontalAlignmentType.Right;

      Run runTitleMonthOverMonth = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S60", "month-over-month"),
        false, false, false,
        RCC_GRAY, 22, ROBOTO_FONT);

      paragraphMonthOverMonth.Add(runTitleMonthOverMonth);
      monthOverMonthCell.Add(paragraphMonthOverMonth);

      doc.Body.Add(tableIconTitleMonthOverMonth);
    }

    /// <summary>
    /// Renders the four-severity monthly trend chart and adds it as a centered image paragraph. On
    /// Letter paper the placed image is 576×282; on A4 the height grows to 304 and the second
    /// render argument to 911.
    /// </summary>
    private static void VulnerabilityDetectionOverTimeMonthlyPageOverTimeChart(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
    {
      int chartWidth = 846;
      int chartHeight = 282;
      // Placed width stays 576 for both paper sizes; only the height and the render argument
      // change.
      const int finalWidth = 576;

      if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
      {
        chartWidth = 911;
        chartHeight = 304;
      }

      // The colors are listed in the same order as the series in the next list: critical, high,
      // medium, low.
      List<Color> ColorValues = new List<Color> { COLOR_PIECRITICAL, COLOR_PIEHIGH, COLOR_PIEMEDIUM, COLOR_PIELOW };
      List<List<int>> VulnerabilitiesOverTimeValuesMonthly = new List<List<int>> { vars.VulnerabilitiesOverTimeCriticalMonthlyList, vars.VulnerabilitiesOverTimeHighMonthlyList, vars.VulnerabilitiesOverTimeMediumMonthlyList, vars.VulnerabilitiesOverTimeLowMonthlyList };

      // The render arguments are three times the placed size (1728 = 3 × 576, 846 = 3 × 282, 911 ≈
      // 3 × 304), so the bitmap is drawn larger than it is displayed. It is disposed when the
      // using block ends, after the image run has been built.
      using (Bitmap bmp = Graphics.DateValueChartMonthly(vars.VulnerabilitiesOverTimeMonthlyDates, VulnerabilitiesOverTimeValuesMonthly, ColorValues, 1728, chartWidth))
      {
        Run runImage = OfficeApiUtil.GetRunFromImage(bmp, finalWidth, chartHeight, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
        Paragraph paragraphImage = new Paragraph();
        paragraphImage.Add(runImage);
        paragraphImage.HorizontalTextAlignment = HorizontalAlignmentType.Center;
        doc.Body.Add(paragraphImage);
      }
    }

    #endregion

    #region New Vs Resolved Monthly Page

    /// <summary>
    /// Same layout as the over-time section bar, but with the new-versus-resolved icon and title,
    /// so both chart sections line up at 94% width.
    /// </summary>
    private static void VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedIconTitleMonthOverMonthTable(ref WordDocument doc)
    {
      Table tableIconTitleMonthOverMonth = OfficeWordAPIUtil.BasicTable();
      tableIconTitleMonthOverMonth.Width = new Width(TableWidthUnit.Pct, 94);
      tableIconTitleMonthOverMonth.Alignment = HorizontalAlignmentType.Center;

      Row mainRow = new Row();

      Cell iconTitleCell = new Cell();
      Cell monthOverMonthCell = new Cell();

      mainRow.Add(iconTitleCell);
      mainRow.Add(monthOverMonthCell);

      tableIconTitleMonthOverMonth.Add(mainRow);

      Paragraph paragraphNewVsResolved = new Paragraph();
      paragraphNewVsResolved.VerticalTextAlignment = VerticalTextAlignment.Center;

      // Icon is placed at 34×34, matching the other section bars on these pages.
      Run runNewVsResolved = OfficeApiUtil.GetRunFromImage(Resources.yieldsigntrianglecirclenewresolved,
        34, 34,
        HorizontalAlignmentType.Left,
        System.Drawing.Imaging.ImageFormat.Png);
      Run runTitleNewVsResolved = OfficeWordAPIUtil.CreateRun("  " + IL8N.IL8NHelper._getstring(category, "S62", "New vs. Resolved Vulnerabilities"),
        false, false, false,
        RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);

      paragraphNewVsResolved.Add(runNewVsResolved);
      paragraphNewVsResolved.Add(runTitleNewVsResolved);
      iconTitleCell.Add(paragraphNewVsResolved);

      // As in the over-time bar, the empty paragraph comes before the right-aligned label in the
      // right cell.
      OfficeWordAPIUtil.AddEmptyParaFontsize(monthOverMonthCell, 12);

      Paragraph paragraphMonthOverMonth = new Paragraph();
      paragraphMonthOverMonth.VerticalTextAlignment = VerticalTextAlignment.Center;
      paragraphMonthOverMonth.HorizontalTextAlignment = HorizontalAlignmentType.Right;

      Run runTitleMonthOverMonth = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S60", "month-over-month"),
        false, false, false,
        RCC_GRAY, 22, ROBOTO_FONT);

      paragraphMonthOverMonth.Add(runTitleMonthOverMonth);
      monthOverMonthCell.Add(paragraphMonthOverMonth);

      doc.Body.Add(tableIconTitleMonthOverMonth);
    }

    /// <summary>
    /// Draws the two-series monthly chart of new and resolved counts, using the same placed size
    /// and A4 switch as the over-time chart.
    /// </summary>
    private static void VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedChart(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
    {
      int chartWidth = 846;
      int chartHeight = 282;
      const int finalWidth = 576;

      if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
      {
        chartWidth = 911;
        chartHeight = 304;
      }

      // The colors follow the series order below: new first, resolved second.
      List<Color> ColorValues = new List<Color> { COLOR_REDDANGER, COLOR_GREENDANGER };
      List<List<int>> NewVsResolvedValuesMonthly = new List<List<int>> { vars.NewVsResolvedNewMonthlyList, vars.NewVsResolvedResolvedMonthlyList };

      // Uses its own date list, NewVsResolvedMonthlyDates, separate from the dates used by the
      // over-time chart.
      using (Bitmap bmp = Graphics.DateValueChartMonthly(vars.NewVsResolvedMonthlyDates, NewVsResolvedValuesMonthly, ColorValues, 1728, chartWidth))
      {
        Run runImage = OfficeApiUtil.GetRunFromImage(bmp, finalWidth, chartHeight, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
        Paragraph paragraphImage = new Paragraph();
        paragraphImage.Add(runImage);
        paragraphImage.HorizontalTextAlignment = HorizontalAlignmentType.Center;
        doc.Body.Add(paragraphImage);
      }
    }

    #endregion

    #region Top Vulnerability Findings

    /// <summary>
    /// Assembles the appendix page in a fixed order. Both background rectangles are added first,
    /// then the heading, then each section bar, header and table. The empty-paragraph heights
    /// (41/74 on A4, 25/60 on Letter) push each section down into its rectangle.
    /// </summary>
    public static void AddAppendixTopVulnerabilityFindingsPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
    {
      // Computed once, before anything is added, so both top-five tables use the same issue font
      // size.
      int issuesFontSize = GetTopVulnerabilityFindingsIssuesFontSize(vars);

      AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesRoundedRectangle(ref doc, reportStyle);

      AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesRoundedRectangle(ref doc, reportStyle);

      AppendixTopVulnerabilityFindingsPageMonthToMonthAndSectionTextTable(ref doc, vars);

      OfficeWordAPIUtil.AddEmptyPara(doc);

      // The padding paragraph moves the first section bar down onto the first rectangle, which
      // starts at y = 50.
      if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
      {
        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 41);
      }
      else
      {
        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 25);
      }

      AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesIconTitleTable(ref doc);

      OfficeWordAPIUtil.AddEmptyPara(doc);

      AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesHeaderTable(ref doc, reportStyle, vars);

      AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesTable(ref doc, reportStyle, vars, issuesFontSize);

      // The larger gap moves the second section onto the lower rectangle, which starts at y = 461.
      if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
      {
        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 74);
      }
      else
      {
        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 60);
      }

      AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesIconTitleTable(ref doc);

      OfficeWordAPIUtil.AddEmptyPara(doc);

      AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesHeaderTable(ref doc, reportStyle, vars);

      AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesTable(ref doc, reportStyle, vars, issuesFontSize);
    }

    /// <summary>
    /// Picks the issue font size for both tables. With no issues in either list it returns the
    /// regular size straight away. Otherwise it measures every issue string against a reference
    /// string at the regular size, and returns the downsized value if any issue is wider.
    /// </summary>
    public static int GetTopVulnerabilityFindingsIssuesFontSize(VulScanExecutiveSummaryReportVariables vars)
    {
      if (!HasAnyIssues(vars))
      {
        return TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE;
      }

      // A 1×1 bitmap is enough to get a Graphics object for measuring text; nothing is drawn on
      // it.
      using (Bitmap bmp = new Bitmap(1, 1))
      using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
      {
        // If Roboto is not installed, the measurement uses the system default font, so the result
        // only approximates the width of the text in the document.
        string fontName = GetValidFontName(ROBOTO_FONT);
        float fontSize = TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE;

        using (Font font = new Font(fontName, fontSize))
        {
          // The reference width is the longest issue string that still fits at the regular size;
          // any issue measured wider than it triggers the downsized font.
          SizeF maxBeforeDownsizing = g.MeasureString(TOP_VULNERABILITY_FINDINGS_LONGEST_ISSUE_STRING_BEFORE_DOWNSIZING, font);
  
          // The two lists are checked in order, and the second is not measured once the first has
          // an oversized issue.
          if (HasOversizedIssue(vars?.TopFiveVulnerabilities, g, font, maxBeforeDownsizing)
           || HasOversizedIssue(vars?.TopFiveKnownExploitedVulnerabilities, g, font, maxBeforeDownsizing))
          {
            return TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED;
          }
        }
      }

      return TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE;
    }

    /// <summary>
    /// True when either top-five list exists and has at least one entry; a null vars or null lists
    /// count as empty.
    /// </summary>
    public static bool HasAnyIssues(VulScanExecutiveSummaryReportVariables vars)
    {
      return vars?.TopFiveVulnerabilities?.Count > 0
          || vars?.TopFiveKnownExploitedVulnerabilities?.Count > 0;
    }

    /// <summary>
    /// Compares installed font family names without regard to case. When there is no match it falls
    /// back to the default system font name, so the result is never empty as long as a default font
    /// exists.
    /// </summary>
    public static string GetValidFontName(string preferredFont)
    {
      if (System.Drawing.FontFamily.Families.Any(f => f.Name.Equals(preferredFont, StringComparison.OrdinalIgnoreCase)))
      {
        return preferredFont;
      }

      return System.Drawing.SystemFonts.DefaultFont.Name;
    }

    /// <summary>
    /// Stops at the first issue whose measured width exceeds the reference width. A null list, null
    /// entries and empty issue strings never count as oversized.
    /// </summary>
    public static bool HasOversizedIssue(IEnumerable<SeverityIssueDevicesAffected> issues, System.Drawing.Graphics g, Font font, SizeF maxBeforeDownsizing)
    {
      if (issues == null) return false;

      foreach (var item in issues)
      {
        if (item == null || string.IsNullOrEmpty(item.Issue))
          continue;

        var measuredSize = g.MeasureString(item.Issue, font);
        if (measuredSize.Width > maxBeforeDownsizing.Width)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Adds the gray rounded rectangle behind the top-five vulnerabilities section: 624 wide, 403
    /// high, corner curvature 48, at x = 0, y = 50 on Letter.
    /// </summary>
    private static void AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
    {
      System.Drawing.Color roundedRectFillColor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);

      int roundedRectWidth = 624;
      int roundedRectHeight = 403;
      int roundedRectCurvature = 48;

      int x1 = 0;
      int y1 = 50;
      
      // Width, height and position are passed by ref, so the converter may rescale them for A4
      // before the shape is drawn.
      OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref roundedRectWidth, ref roundedRectHeight, ref x1, ref y1, 0, 0);

      OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, roundedRectWidth, roundedRectHeight, roundedRectCurvature, roundedRectFillColor, x1, y1);
    }

    /// <summary>
    /// Adds the second rectangle, the same size as the first, at y = 461. With y = 50 and height
    /// 403 the first ends at 453, leaving an 8-unit gap before this one.
    /// </summary>
    private static void AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
    {
      System.Drawing.Color roundedRectFillColor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);

      int roundedRectWidth = 624;
      int roundedRectHeight = 403;
      int roundedRectCurvature = 48;

      int x1 = 0;
      int y1 = 461;
      
      OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref roundedRectWidth, ref roundedRectHeight, ref x1, ref y1, 0, 0);

      OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, roundedRectWidth, roundedRectHeight, roundedRectCurvature, roundedRectFillColor, x1, y1);
    }

    /// <summary>
    /// Writes the appendix heading, with the title left and the month-to-month string right, in the
    /// same 60/40 table layout as the over-time page. Unlike that page, it has no description
    /// paragraph.
    /// </summary>
    public static void AppendixTopVulnerabilityFindingsPageMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
    {
      Table table = OfficeWordAPIUtil.BasicTable();
      table.Width = new Width(TableWidthUnit.Pct, 100);

      Row row = new Row();

      Cell cellLeft = new Cell();
      cellLeft.Width = new Width(TableWidthUnit.Pct, 60);
      Cell cellRight = new Cell();
      cellRight.Width = new Width(TableWidthUnit.Pct, 40);

      row.Add(cellLeft);
      row.Add(cellRight);

      OfficeWordAPIUtil.AddRowToTable(table, row);

      //Title
      Paragraph paragraph01 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S65000", "Appendix - Top Vulnerability Findings"),
        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
        false, false, false,
        RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
      cellLeft.Add(paragraph01);

      Paragraph paragraph02 = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString,
        Independentsoft.Office.Word.HorizontalAlignmentType.Right,
        false, false, false,
        RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);

      cellRight.Add(paragraph02);

      doc.Body.Add(table);
    }

    /// <summary>
    /// Single-cell section bar with the top-five icon and title, at 94% width and centered to line
    /// up with the header and data tables below it.
    /// </summary>
    private static void AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesIconTitleTable(ref WordDocument doc)
    {
      Table tableIconTitle = OfficeWordAPIUtil.BasicTable();
      tableIconTitle.Width = new Width(TableWidthUnit.Pct, 94);
      tableIconTitle.Alignment = HorizontalAlignmentType.Center;

      Row mainRow = new Row();

      Cell iconTitleCell = new Cell();

      mainRow.Add(iconTitleCell);

      tableIconTitle.Add(mainRow);

      Paragraph paragraphText = new Paragraph();
      paragraphText.VerticalTextAlignment = VerticalTextAlignment.Center;

      Run runIcon = OfficeApiUtil.GetRunFromImage(Resources.top5,
        34, 34,
        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
        System.Drawing.Imaging.ImageFormat.Png);
      Run runTitle = OfficeWordAPIUtil.CreateRun("  " + IL8N.IL8NHelper._getstring(category, "S66", "Top 5 Vulnerabilities"),
        false, false, false,
        RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
      
      paragraphText.Add(runIcon);
      paragraphText.Add(runTitle);
      iconTitleCell.Add(paragraphText);

      doc.Body.Add(tableIconTitle);
    }

    /// <summary>
    /// Adds the column header row for the top-five table, then a thin gradient rule beneath it. The
    /// header is skipped only when the list exists and is empty; a null vars or a null list still
    /// gets the header.
    /// </summary>
    private static void AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesHeaderTable(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
    {
      // The returned width constants from the measuring helpers are not used here; header text
      // always uses the regular size.
      if (vars != null && vars.TopFiveVulnerabilities != null && vars.TopFiveVulnerabilities.Count == 0) return;
      
      Table table = OfficeWordAPIUtil.BasicTable();
      table.Width = new Width(TableWidthUnit.Pct, 94);
      table.Alignment = HorizontalAlignmentType.Center;

      Row row = new Row();

      Cell cell01 = new Cell();
      Cell cell02 = new Cell();
      Cell cell03 = new Cell();
      Cell cell04 = new Cell();

      // The widths total 100%: an empty 3% lead cell, then Severity 16%, Issue 59% and Devices
      // Affected 22%.
      cell01.Width = new Width(TableWidthUnit.Pct, 3);
      cell02.Width = new Width(TableWidthUnit.Pct, 16);
      cell03.Width = new Width(TableWidthUnit.Pct, 59);
      cell04.Width = new Width(TableWidthUnit.Pct, 22);

      row.Add(cell01);
      row.Add(cell02);
      row.Add(cell03);
      row.Add(cell04);

      table.Add(row);

      Paragraph paragraph01 = new Paragraph();
      paragraph01.VerticalTextAlignment = VerticalTextAlignment.Center;

      Run run01 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S67", "Severity"),
        false, false, false,
        RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
      
      paragraph01.Add(run01);
      cell02.Add(paragraph01);

      Paragraph paragraph02 = new Paragraph();
      paragraph02.VerticalTextAlignment = VerticalTextAlignment.Center;

      Run run02 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S68", "Issue"),
        false, false, false,
        RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
      
      paragraph02.Add(run02);
      cell03.Add(paragraph02);

      Paragraph paragraph03 = new Paragraph();
      paragraph03.VerticalTextAlignment = VerticalTextAlignment.Center;

      Run run03 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S69", "Devices Affected"),
        false, false, false,
        RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
      
      paragraph03.Add(run03);
      cell04.Add(paragraph03);

      doc.Body.Add(table);

      // Called right after the table is appended, before the 1-size spacer paragraph that starts
      // the rule beneath it.
      OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

      OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);

      // The rule is 588 wide on Letter and 567 on A4, 4 high in both cases.
      int horizontalSpacerWidth = 588;
      const int horizontalSpacerHeight = 4;

      if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
      {
        horizontalSpacerWidth = 567;
      }

      // The gradient bitmap is drawn at three times the placed size (for example 1764×12 for
      // 588×4), then scaled down when placed.
      using (Bitmap bmpHorizontalSpacer = Graphics.CreateHorizontalSpacerVerticalGradient(horizontalSpacerWidth * 3, horizontalSpacerHeight * 3))
      {
        Run runBarImage = OfficeApiUtil.GetRunFromImage(bmpHorizontalSpacer, horizontalSpacerWidth, horizontalSpacerHeight, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
       
        Paragraph paragraphBarImage = new Paragraph();

        // The same single-space run is added before and after the image run, padding the rule on
        // both sides within its paragraph.
        Run runSpace = new Run(" ");
        paragraphBarImage.Add(runSpace);

        paragraphBarImage.Add(runBarImage);

        paragraphBarImage.Add(runSpace);

        // Shrinking the paragraph to size 1 keeps the space runs from making the line taller than
        // the 4-high image.
        OfficeWordAPIUtil.ChangeParagraphFontSize(paragraphBarImage, 1);

        paragraphBarImage.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

        doc.Body.Add(paragraphBarImage);

        // A 1-size empty paragraph after the rule separates it from the data table that the caller
        // adds next.
        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
      }
    }
    #endregion
  }
}
