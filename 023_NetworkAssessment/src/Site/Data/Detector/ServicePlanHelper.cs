/*
 * Builds the pieces of a Word document that compares service plans, using the Independentsoft Word
 * object model: style and bullet-list definitions, table-of-contents link paragraphs, a policy
 * table with a checkmark wherever a plan includes a policy, and a table of scheduled report tasks
 * per plan. Both tables get their column widths from CalculateColumnWidths and their cells and
 * paragraphs from CreateCell, CreateStyleParagraph and CreateCheckMarkParagraph. The style names
 * those paragraphs use ("Policy Header", "Policy Cell", "Report Header", "Report Cell", "Normal
 * TOC") match the styles defined in CreatePlanCatalogStyles. Most methods catch any exception,
 * write its message to the console and fall back to the input, an empty definition or adding
 * nothing further.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkDetectiveHelper.Util.Appliance.DetectorPolicies;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Site.Data.Detector
{
    /// <summary>
    /// Stateless helper; its only shared data are the static readonly colours below, which the
    /// policy table and the checkmark paragraph use.
    /// </summary>
    public static class ServicePlanHelper
    {
        /// <summary>
        /// Light blue-grey shading for the header row of the policy table; the report-task table
        /// builds an equal local copy.
        /// </summary>
        private static readonly Color _headerRowColor = Color.FromArgb(0xDA, 0xDF, 0xE4);
        /// <summary>
        /// Data rows alternate between this colour and _oddRowColor, starting with the odd colour
        /// on the first data row.
        /// </summary>
        private static readonly Color _evenRowColor = Color.White;
        private static readonly Color _oddRowColor = Color.FromArgb(0xF2, 0xF2, 0xF2);
        /// <summary>
        /// Public, and used by CreateCheckMarkParagraph to colour every checkmark run.
        /// </summary>
        public static readonly Color _checkMarkColor = Color.FromArgb(0x62, 0xC4, 0x9A);

        /// <summary>
        /// Returns the policies ordered by a score, highest first, where each plan that contains a
        /// policy's PolicyType adds policies.Count - planPolicyCount + 1. Plans with fewer policies
        /// therefore weigh more. Example with 10 policies: plan A has 3 (adds 8) and plan B has 10
        /// (adds 1), so a policy in both scores 9, one only in B scores 1, and one in neither
        /// scores 0. A policy that appears twice (by its equality) makes Dictionary.Add throw, and
        /// the catch then returns the input list as it was.
        /// </summary>
        public static List<DetectorPolicy> SortPolicies(List<DetectorPolicy> policies, List<ServicePlan> servicePlans)
        {
            try
            {
                var policyScores = new Dictionary<DetectorPolicy, int>();
                foreach (var policy in policies)
                {
                    // Every policy gets an entry, so policies in no plan still appear in the
                    // result with a score of 0.
                    policyScores.Add(policy, 0);
                    foreach (var servicePlan in servicePlans)
                    {
                        var spPolicies = servicePlan.GetPolicies();
                        if (spPolicies.Contains(policy.PolicyType))
                        {
                            // The weight can reach zero or below when a plan lists more than
                            // policies.Count + 1 policy types, e.g. 5 policies and a plan with 7
                            // types adds -1.
                            policyScores[policy] += policies.Count - spPolicies.Count + 1;
                        }
                    }
                }
                return policyScores.OrderByDescending(p => p.Value).Select(p => p.Key).ToList();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // On any failure the caller gets the same list object back, unsorted.
                return policies;
            }
        }


        /// <summary>
        /// Defines a single bullet list: numbering instance ID 1 points to abstract numbering ID 1,
        /// which has one bullet level. Paragraphs must reference numbering ID 1 to use it. On
        /// failure it returns empty definitions, so such paragraphs get no bullet definition.
        /// </summary>
        public static NumberingDefinitions CreateListStyles()
        {
            try
            {
                var nd = new NumberingDefinitions
                {
                    Numberings =
                {
                    new NumberingDefinitionInstance
                    {
                        // Must equal an.ID set below; the instance resolves its format through
                        // this ID.
                        AbstractNumberingID = 1,
                        ID = 1
                    }
                }
                };
                var l = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 1 };
                l.Text = new NumberingLevelText("●");
                // Hanging 360 against Left 720 places the bullet 360 to the left of where the
                // wrapped text lines start.
                l.ParagraphProperties.Indentation = new Indentation { Left = 720, Hanging = 360 };
                var an = new AbstractNumbering();
                an.Levels.Add(l);
                an.ID = 1;
                nd.AbstractNumberings.Add(an);
                return nd;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new NumberingDefinitions();
            }
        }

        /// <summary>
        /// Blanks the prepared-by, prepared-for and scan-date text in the document's runs by
        /// editing Text elements in place. Paragraphs and runs remain, only their text changes.
        /// Returns at once if either argument is null.
        /// </summary>
        public static void RemoveFieldsForServicePlan(WordDocument mainDoc, IReportStyle reportStyle)
        {
            try
            {
                if (mainDoc == null || reportStyle == null)
                {
                    return;
                }
                // The scan-date entry combines the label and the run date, so it only matches text
                // holding that whole string, not a bare label or date.
                var scanDate = (IL8NHelper._getstring("Defaults", "S4", "Scan Date:")) + " " + reportStyle.RunDate;
                var preparedBy = (IL8NHelper._getstring("Defaults", "S1", "Prepared by:"));
                var preparedFor = (IL8NHelper._getstring("Defaults", "S2", "Prepared for:"));
                // List order matters: the values come before the labels, and each Text element has
                // at most one entry removed (see below).
                var textsToRemove = new List<string>
                {
                    reportStyle.PreparedBy,
                    reportStyle.PreparedFor,
                    scanDate,
                    preparedBy,
                    preparedFor
                };
                var runsToRemove = new List<Run>();
                var contentElements = mainDoc.GetContentElements();

                // Only elements that are Run are examined; other content element types are left
                // untouched.
                foreach (var element in contentElements)
                {
                    if (element is Run run)
                    {
                        foreach (var subElement in run.GetContentElements())
                        {
                            if (subElement is Text textElement && textElement.Value != null)
                            {
                                // FirstOrDefault takes the earliest matching entry in list order,
                                // and Replace removes every occurrence of just that entry. For
                                // example, a Text holding "Prepared by: " followed by the
                                // PreparedBy value loses only the value, leaving the "Prepared by:
                                // " label in that element.
                                var removeText = textsToRemove.FirstOrDefault(r => textElement.Value.Contains(r));
                                if (removeText != null)
                                {
                                    textElement.Value = textElement.Value.Replace(removeText, "");
                                }
                            }
                        }
                    }
                }
                foreach (var run in runsToRemove)
                {
                    foreach (var element in contentElements)
                    {
                        if (element is Paragraph paragraph && paragraph.Content.Contains(run))
                        {
                            paragraph.Content.Remove(run);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds one table-of-contents line: a hyperlink to the bookmark named bookmarkId, with
        /// tooltip "Jump to " plus the text, in the "Normal TOC" style that CreatePlanCatalogStyles
        /// defines. The link only works if the document contains a bookmark with that name.
        /// indendation sets the left indent, 0 by default, so callers can nest entries. There is no
        /// exception handling here.
        /// </summary>
        public static Paragraph CreateTableOfContentParagraph(string text, string bookmarkId, int indendation = 0)
        {
            var hyperlink = new Hyperlink
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + text
            };
            hyperlink.Add(new Run(text));

            var spacing = new Spacing();
            spacing.After = 150;
            // Under the auto line rule Line counts 240ths of a line, so 400 spaces lines about
            // 1.67 times normal.
            spacing.Line = 400;
            spacing.LineRule = LineSpacingRule.Auto;

            var paragraph = new Paragraph();
            paragraph.StyleName = "Normal TOC";
            paragraph.Spacing = spacing;
            paragraph.Indentation = new Indentation { Left = indendation };

            paragraph.Add(hyperlink);
            return paragraph;
        }

        /// <summary>
        /// Builds the full set of named styles used by this report. The names are referenced as
        /// plain strings elsewhere (CreateTableOfContentParagraph, AddPolicyTable,
        /// AddReportTaskTable), so renaming one here breaks its lookup there. Every style is set to
        /// the "Calibri (Body)" ASCII font after creation. On any failure it returns an empty
        /// StyleDefinitions.
        /// </summary>
        public static StyleDefinitions CreatePlanCatalogStyles()
        {
            try
            {
                var styleDefinitions = new StyleDefinitions();
                // Create a "Heading 1" style.
                var heading1 = OfficeWordAPIUtil.CreateStyle("Heading 1", 32, ExtendedBoolean.False, ExtendedBoolean.True,
                    true, false);
                heading1.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                heading1.ParagraphProperties.Spacing = new Spacing { After = 100 };
                styleDefinitions.Styles.Add(heading1);

                // Create a "Heading 2" style.
                var heading2 = OfficeWordAPIUtil.CreateStyle("Heading 2", 24, ExtendedBoolean.False, ExtendedBoolean.True,
                    false, false);
                heading2.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                heading2.ParagraphProperties.Spacing = new Spacing { After = 100 };
                styleDefinitions.Styles.Add(heading2);

                // Create a "Heading 3" style.
                var heading3 = OfficeWordAPIUtil.CreateStyle("Heading 3", 20, ExtendedBoolean.False,
                    ExtendedBoolean.False, false, false);
                // Heading 3 is the only style given an underline.
                heading3.RunProperties.Underline = new Underline(UnderlinePattern.Single);
                heading3.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                heading3.ParagraphProperties.Spacing = new Spacing { After = 100 };
                styleDefinitions.Styles.Add(heading3);

                // Create a "Normal" style.
                var normal = OfficeWordAPIUtil.CreateStyle("Normal", 19, ExtendedBoolean.True, ExtendedBoolean.True, false,
                    false);
                normal.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(normal);

                // Create a "Normal Bold" style.
                var normalBold = OfficeWordAPIUtil.CreateStyle("Normal Bold", 20, ExtendedBoolean.False,
                    ExtendedBoolean.True, false, false);
                normalBold.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(normalBold);

                // Create a "Policy Header" style.
                var policyHeader = OfficeWordAPIUtil.CreateStyle("Policy Header", 18, ExtendedBoolean.False,
                    ExtendedBoolean.True, false, false);
                policyHeader.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(policyHeader);

                // Create a "Policy Cell" style.
                var policyCell = OfficeWordAPIUtil.CreateStyle("Policy Cell", 18, ExtendedBoolean.True, ExtendedBoolean.True,
                    false, false);
                policyCell.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(policyCell);

                // Create a "Report Header" style.
                var reportHeader = OfficeWordAPIUtil.CreateStyle("Report Header", 16, ExtendedBoolean.False,
                    ExtendedBoolean.True, false, false);
                reportHeader.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(reportHeader);

                // Create a "Report Cell" style.
                var reportCell = OfficeWordAPIUtil.CreateStyle("Report Cell", 16, ExtendedBoolean.True, ExtendedBoolean.True,
                    false, false);
                reportCell.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(reportCell);
                // Create a "Table of Contents" style.
                var tocStyle = OfficeWordAPIUtil.CreateStyle("Normal TOC", 20, ExtendedBoolean.True, ExtendedBoolean.True,
                    false, false);
                tocStyle.RunProperties.Fonts.AsciiFont = "Calibri (Body)";
                styleDefinitions.Styles.Add(tocStyle);
                // Set default document properties.
                styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing()
                {
                    AfterLines = 25,
                    BeforeLines = 25
                };
                styleDefinitions.DefaultProperties.RunProperties.Spacing = 0;
                styleDefinitions.DefaultProperties.RunProperties.FontKern = 28;
                styleDefinitions.DefaultProperties.RunProperties.FontSize = 22;
                styleDefinitions.DefaultProperties.RunProperties.ComplexScriptFontSize = 22;
                return styleDefinitions;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return new StyleDefinitions();
            }
        }

        /// <summary>
        /// Appends a grid to the document body: one header row with "Description" and one column
        /// per plan (DisplayName, or Name when that is empty), then one row per policy in
        /// allPolicies order with a checkmark under each plan whose GetPolicies contains the
        /// policy's PolicyType. With addHeaders, it first adds a "Policies" Heading 1, or the
        /// catalog name as Heading 1 and "Policies" as Heading 2. Headings are added before the
        /// table is built, so an exception midway leaves the headings without a table.
        /// </summary>
        public static void AddPolicyTable(WordDocument document, List<DetectorPolicy> allPolicies, List<ServicePlan> servicePlans, bool addHeaders, string catalogName = "")
        {
            try
            {
                if (addHeaders)
                {
                    if (string.IsNullOrEmpty(catalogName))
                    {
                        OfficeApiUtil.AddParagraph(document, "Policies", "Heading 1");
                        OfficeApiUtil.AddEmptyParagraph(document);
                    }
                    else
                    {
                        OfficeApiUtil.AddParagraph(document, catalogName, "Heading 1");
                        OfficeApiUtil.AddEmptyParagraph(document);
                        OfficeApiUtil.AddParagraph(document, "Policies", "Heading 2");
                        OfficeApiUtil.AddEmptyParagraph(document);
                    }
                }

                var table = new Table(StandardBorderStyle.Single);
                // The table itself is always 100 percent wide, while cell widths come from
                // CalculateColumnWidths in points or percent.
                table.Width = new Width(TableWidthUnit.Percent, 100);

                var descriptionWidth = 0;
                var descriptionUnits = TableWidthUnit.Percent;
                var planWidth = 0;
                var planUnits = TableWidthUnit.Percent;

                // Width and unit depend only on the plan count; see CalculateColumnWidths for the
                // tiers.
                CalculateColumnWidths(servicePlans.Count, out descriptionWidth, out descriptionUnits, out planWidth, out planUnits);

                var row = new Row();

                var cell = CreateCell(descriptionUnits, descriptionWidth, _headerRowColor);
                cell.VerticalAlignment = VerticalAlignmentType.Center;
                var par = CreateStyleParagraph("Description", "Policy Header");
                par.Spacing = new Spacing()
                {
                    Line = 350
                };
                par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                cell.Add(par);
                row.Add(cell);

                foreach (var sp in servicePlans)
                {
                    cell = CreateCell(planUnits, planWidth, _headerRowColor);
                    var planName = !string.IsNullOrEmpty(sp.DisplayName) ? sp.DisplayName : sp.Name;
                    par = CreateStyleParagraph(planName, "Policy Header");
                    par.Spacing = new Spacing()
                    {
                        Line = 350
                    };
                    par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    cell.Add(par);
                    row.Add(cell);
                }
                table.Add(row);

                // line starts at 1, so the first policy row gets _oddRowColor and the second gets
                // _evenRowColor.
                var line = 1;
                foreach (var policy in allPolicies)
                {
                    var backgroundColor = line++ % 2 == 0 ? _evenRowColor : _oddRowColor;
                    row = new Row();

                    cell = CreateCell(descriptionUnits, descriptionWidth, backgroundColor);
                    cell.VerticalAlignment = VerticalAlignmentType.Center;
                    par = CreateStyleParagraph(policy.Name, "Policy Cell");
                    par.Spacing = new Spacing()
                    {
                        Line = 350
                    };
                    par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                    cell.Add(par);
                    row.Add(cell);

                    foreach (var sp in servicePlans)
                    {
                        cell = CreateCell(planUnits, planWidth, backgroundColor);
                        var spPolicies = sp.GetPolicies();
                        if (spPolicies.Contains(policy.PolicyType))
                        {
                            par = CreateCheckMarkParagraph("Policy Cell");
                            par.Spacing = new Spacing()
                            {
                                Line = 350,
                                Before = 100
                            };
                            par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                            cell.Add(par);
                        }
                        else
                        {
                            // An empty paragraph still gives the cell content, since a Word table
                            // cell must contain at least one paragraph.
                            cell.Add(CreateStyleParagraph("", "Policy Cell"));
                        }
                        row.Add(cell);
                    }
                    table.Add(row);
                }
                // The table reaches the document only once every row is built, so a failure during
                // construction adds no partial table.
                document.Body.Add(table);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Appends a table of report tasks: a header spanning two columns, then one row per
        /// distinct task with its Repeats text, one paragraph per report name, and a checkmark
        /// under each plan whose ReportTasks contains that task. If no plan has any task, it
        /// returns before adding a page break or heading.
        /// </summary>
        public static void AddReportTaskTable(WordDocument document, List<ServicePlan> servicePlans, bool addHeaders)
        {
            try
            {
                if (servicePlans.SelectMany(sp => sp.ReportTasks).Count() == 0)
                {
                    return;
                }

                if (addHeaders)
                {
                    OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddParagraph(document, "Report Tasks", "Heading 1");
                    OfficeApiUtil.AddEmptyParagraph(document);
                }

                var headerRowColor = Color.FromArgb(0xDA, 0xDF, 0xE4);
                var evenRowColor = Color.White;
                var oddRowColor = Color.FromArgb(0xF2, 0xF2, 0xF2);
                var descriptionWidth = 0;
                var descriptionUnits = TableWidthUnit.Percent;
                var planWidth = 0;
                var planUnits = TableWidthUnit.Percent;
                // Same width tiers as the policy table; the description width is then split
                // between the Repeats and report-name columns.
                CalculateColumnWidths(servicePlans.Count, out descriptionWidth, out descriptionUnits, out planWidth, out planUnits);
                // The split is 15/85 in either unit. Example with 2 plans: planWidth 1425 and
                // descriptionWidth 6650, so Repeats gets (int)(6650 * .15) = 997 and report names
                // get 5653. With 11 or more plans the units are percent, giving 15 and 85.
                var repeatsWidth = descriptionUnits == TableWidthUnit.Point ? (int)(descriptionWidth * .15) : 15;
                var reportNameWidth = descriptionUnits == TableWidthUnit.Point ? descriptionWidth - repeatsWidth : 100 - repeatsWidth;

                var table = new Table(StandardBorderStyle.Single);
                table.Width = new Width(TableWidthUnit.Percent, 100);

                var row = new Row();
                var cell = CreateCell(descriptionUnits, descriptionWidth, headerRowColor);
                // The header cell spans the Repeats and report-name columns, whose widths add up
                // to descriptionWidth.
                cell.GridSpan = 2;
                var par = CreateStyleParagraph("Scheduled Reports", "Report Header");
                par.Spacing = new Spacing()
                {
                    Line = 350
                };
                par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                cell.Add(par);
                row.Add(cell);

                foreach (var sp in servicePlans)
                {
                    var planName = !string.IsNullOrEmpty(sp.DisplayName) ? sp.DisplayName : sp.Name;
                    cell = CreateCell(planUnits, planWidth, headerRowColor);
                    par = CreateStyleParagraph(planName, "Report Header");
                    par.Spacing = new Spacing()
                    {
                        Line = 350
                    };
                    par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    cell.Add(par);
                    row.Add(cell);
                }
                table.Add(row);

                // Tasks shared by several plans are collapsed by List.Contains (the task type's
                // equality) and kept in order of first appearance.
                var distinctTasks = new List<ServicePlanReportTask>();
                foreach (var rt in servicePlans.SelectMany(sp => sp.ReportTasks))
                {
                    if (!distinctTasks.Contains(rt))
                    {
                        distinctTasks.Add(rt);
                    }
                }

                var line = 1;
                foreach (var rt in distinctTasks)
                {
                    var backgroundColor = (line++ % 2) == 0 ? evenRowColor : oddRowColor;
                    row = new Row();

                    cell = CreateCell(descriptionUnits, repeatsWidth, backgroundColor);
                    par = CreateStyleParagraph(rt.Repeats, "Report Cell");
                    par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                    cell.Add(par);
                    row.Add(cell);

                    cell = CreateCell(descriptionUnits, reportNameWidth, backgroundColor);
                    // Reports is a comma-separated list; each entry becomes its own paragraph in
                    // the one cell, so the row grows with the number of reports.
                    var reports = rt.Reports.Split(',');
                    foreach (var fullReportName in reports)
                    {
                        var reportName = GetReportName(fullReportName);
                        par = CreateStyleParagraph(reportName, "Report Cell");
                        par.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                        cell.Add(par);
                    }
                    row.Add(cell);

                    foreach (var sp in servicePlans)
                    {
                        cell = CreateCell(planUnits, planWidth, backgroundColor);
                        // Membership also relies on the task type's equality, the same test used
                        // to build distinctTasks.
                        if (sp.ReportTasks.Contains(rt))
                        {
                            par = CreateCheckMarkParagraph("Report Cell");
                            par.Spacing = new Spacing()
                            {
                                Line = 350
                            };
                            par.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                            // Unlike the policy table, checkmarks here are top-aligned so they
                            // line up with the first line of a multi-line report list.
                            par.VerticalTextAlignment = VerticalTextAlignment.Top;
                            cell.VerticalAlignment = VerticalAlignmentType.Top;
                            cell.Add(par);

                        }
                        else
                        {
                            cell.Add(CreateStyleParagraph("", "Report Cell"));
                        }
                        row.Add(cell);
                    }
                    table.Add(row);
                }
                document.Body.Add(table);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Returns a cell with a light-grey single border on all four sides, the given width and
        /// unit, and a solid background. It does not add a paragraph; callers add one.
        /// </summary>
        public static Cell CreateCell(TableWidthUnit tableWidthUnit, int width, Color backgroundColor)
        {
            var borderColor = Color.FromArgb(187, 187, 187);
            var cell = new Cell();
            cell.TopBorder = new TopBorder(StandardBorderStyle.Single) { Color = new Independentsoft.Office.Word.Color(borderColor) };
            cell.RightBorder = new RightBorder(StandardBorderStyle.Single) { Color = new Independentsoft.Office.Word.Color(borderColor) };
            cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single) { Color = new Independentsoft.Office.Word.Color(borderColor) };
            cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single) { Color = new Independentsoft.Office.Word.Color(borderColor) };
            cell.Width = new Width(tableWidthUnit, width);
            cell.Shading = new Shading(ShadingPattern.Clear);
            cell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);
            return cell;
        }

        /// <summary>
        /// Returns a paragraph holding one checkmark run from OfficeApiUtil.CreateCheckmark,
        /// coloured _checkMarkColor, centred and bottom-aligned. Callers may override the alignment
        /// afterwards.
        /// </summary>
        public static Paragraph CreateCheckMarkParagraph(string styleName)
        {
            var p = new Paragraph();
            p.StyleName = styleName;
            var r = OfficeApiUtil.CreateCheckmark(18, true);
            r.Color = new RunContentColor(new Independentsoft.Office.Word.Color(_checkMarkColor));
            p.Add(r);
            p.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            p.VerticalTextAlignment = VerticalTextAlignment.Bottom;
            return p;
        }

        /// <summary>
        /// Wraps text in a single run inside a paragraph with the named style. An empty string
        /// still yields a paragraph, which callers use to fill cells that show no checkmark.
        /// </summary>
        public static Paragraph CreateStyleParagraph(string text, string styleName)
        {
            var r = new Run();
            r.AddText(text);
            var p = new Paragraph();
            p.StyleName = styleName;
            p.Add(r);
            return p;
        }

        /// <summary>
        /// Splits a fixed 9500-unit width between a description column and equal plan columns, with
        /// the plan width tiered by count. Examples: 0 plans gives 9500 and 0; 1 to 2 plans get
        /// 1425 each (2 plans leave 6650); 3 plans get 950 each (6650 left); 4 to 10 get 665 each
        /// (5 plans leave 6175, 10 leave 2850). With 11 or more, the description column is set to
        /// 100 percent and the plan columns to Auto with width 0, so the layout sizes them.
        /// </summary>
        public static void CalculateColumnWidths(int servicePlanCount, out int descriptionWidth, out TableWidthUnit descriptionUnits, out int planWidth, out TableWidthUnit planUnits)
        {
            int tableWidth = 9500;
            descriptionUnits = TableWidthUnit.Point;
            planUnits = TableWidthUnit.Point;

            if (servicePlanCount == 0)
            {
                planWidth = 0;
                descriptionWidth = tableWidth;
            }
            else if (servicePlanCount < 3)
            {
                planWidth = (int)(tableWidth * .15);
                descriptionWidth = tableWidth - (servicePlanCount * planWidth);
            }
            else if (servicePlanCount < 4)
            {
                planWidth = (int)(tableWidth * .10);
                descriptionWidth = tableWidth - (servicePlanCount * planWidth);
            }
            else if (servicePlanCount < 11)
            {
                planWidth = (int)(tableWidth * .07);
                descriptionWidth = tableWidth - (servicePlanCount * planWidth);
            }
            else
            {
                descriptionWidth = 100;
                descriptionUnits = TableWidthUnit.Percent;
                planWidth = 0;
                planUnits = TableWidthUnit.Auto;
            }
        }

        /// <summary>
        /// Expands a "Type-Name" report key into a readable name. The text before the first '-' is
        /// compared case-insensitively against six known types. Example:
        /// "NetworkAssessment-Summary" becomes "Network Assessment - Summary". The key is returned
        /// unchanged when there is no dash, fewer than two characters follow the dash, or the type
        /// is not recognised.
        /// </summary>
        public static string GetReportName(string fullReportName)
        {
            try
            {
                var index = fullReportName.IndexOf('-');
                // index < Length - 2 requires at least two characters after the dash, so
                // "PCICompliance-X" is returned as is.
                if (index != -1 && index < (fullReportName.Length - 2))
                {
                    var reportType = fullReportName.Substring(0, index);
                    var reportName = fullReportName.Substring(index + 1);
                    if (reportType.ToUpper() == "NETWORKASSESSMENT")
                    {
                        return "Network Assessment - " + reportName;
                    }
                    else if (reportType.ToUpper() == "SECURITYASSESSMENT")
                    {
                        return "Security Assessment - " + reportName;
                    }
                    else if (reportType.ToUpper() == "EXCHANGEASSESSMENT")
                    {
                        return "Exchange Assessment - " + reportName;
                    }
                    else if (reportType.ToUpper() == "SQLSERVERASSESSMENT")
                    {
                        return "SQL Server Assessment - " + reportName;
                    }
                    else if (reportType.ToUpper() == "HIPAACOMPLIANCE")
                    {
                        return "HIPAA Compliance - " + reportName;
                    }
                    else if (reportType.ToUpper() == "PCICOMPLIANCE")
                    {
                        return "PCI Compliance - " + reportName;
                    }
                }
                return fullReportName;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A null input throws on IndexOf and is caught here, returning null.
                return fullReportName;
            }
        }
    }
}
