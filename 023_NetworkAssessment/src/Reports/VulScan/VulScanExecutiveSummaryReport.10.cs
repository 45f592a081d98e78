/*
 * Builds the Word content for two appendix pages of the vulnerability scan executive summary. One
 * page has the top-five vulnerability and top-five known exploited vulnerability tables. The other
 * is the most-recent-scans page. Both top-five tables follow the same path: an icon title table, a
 * column header table with a gradient spacer bar, then a body table. The body is either a single
 * empty-state box or five fixed rows. The rows share one row builder, one ordinal-cell helper and
 * two severity mappings (color and localized text). Every method appends to `doc.Body` as it runs,
 * so the order in which callers invoke these methods is the top-to-bottom order on the page.
 */
using System;
using System.Linq;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        /// <summary>
        /// Writes the top-five vulnerabilities body table. The empty-state box appears only when
        /// `vars` and `TopFiveVulnerabilities` are both non-null and the list is empty. If `vars`
        /// or the list is null, control falls into the else branch and prints five placeholder rows
        /// with gray numbers and blank cells. `issueFontSize` sizes only the Issue column; the
        /// other text uses the regular constant.
        /// </summary>
        private static void AppendixTopVulnerabilityFindingsPageTopFiveVulnerabilitiesTable(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars, int issueFontSize)
        {
            Table t1 = OfficeWordAPIUtil.BasicTable();
            t1.Width = new Width(TableWidthUnit.Percentage, 94);
            t1.Alignment = HorizontalAlignmentType.Center;
            // One `BottomBorder` instance is created here and assigned to every cell of every row
            // below, so changing it restyles all row separators at once.
            BottomBorder bb = new BottomBorder();
            bb.Style = StandardBorderStyle.Double1;
            bb.Width = 8;
            bb.Color = IOWC_GRAYSPACER;

            if (vars != null && vars.TopFiveVulnerabilities != null && vars.TopFiveVulnerabilities.Count == 0)
            {
                // add row to table
                Row r1 = new Row();
                // The empty-state row has a minimum height of 4665 on letter paper and 4990 on A4.
                // Because the rule is `Minimum`, content can still make the row taller.
                int row_height = 4665;
                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    row_height = 4990;
                }
                r1.Height = new RowHeight(HeightRule.Minimum, row_height);
                // add cells to table row
                Cell c1 = new Cell();
                c1.Width = new Width(TableWidthUnit.Percentage, 100); // Add Width to Cell
                c1.VerticalAlignment = VerticalAlignmentType.Center;
                r1.Add(c1);
                // add row to table
                t1.Add(r1);


                Paragraph p1 = new Paragraph();
                p1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                p1.VerticalTextAlignment = VerticalTextAlignment.Center;
                // Placeholder image drawn at 211 by 80, centered above the no-results message.
                Run r_top5 = OfficeApiUtil.GetRunFromImage(Properties.Resources.emptybox, 211, 80, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
                p1.Add(r_top5);
                c1.Add(p1);

                // A blank paragraph separates the image from the message text below it.
                OfficeWordAPIUtil.AddEmptyPara(c1);

                // The message uses the downsized font constant and gray color, unlike the
                // regular-size black text in the filled rows.
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S134", "No vulnerabilities were detected during the selected reporting period"), HorizontalAlignmentType.Center,false,false,false,RCC_GRAY, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,ROBOTO_FONT);
                c1.Add(p2);

            }
            else // not zero found
            {
                // Always exactly five rows are printed, whatever the list size. With a Count of 3,
                // rows 4 and 5 get a null `sida` and show only a gray ordinal. With a Count of 7,
                // only the first five items are shown.
                for(int i = 0; i < 5; i++)
                {
                    // 4 columns, [c1, c2, c3, c4 ]
                    Cell c1 = new Cell();
                    Cell c2 = new Cell();
                    Cell c3 = new Cell();
                    Cell c4 = new Cell();
                    // The helper sizes the four cells, adds them to a new row and appends that row
                    // to `t1` before any content exists. The cells are filled afterwards through
                    // the same object references.
                    VulnerabilitiesTableAddRowWithRowHeightAndSetFourCells(reportStyle, t1, c1, c2, c3, c4);

                    SeverityIssueDevicesAffected sida = null;
                    // Leaves `sida` null when the list is missing or shorter than the current
                    // index; every cell below checks for null instead of indexing.
                    if (vars != null && vars.TopFiveVulnerabilities != null && i >= 0 && i < vars.TopFiveVulnerabilities.Count)
                    {
                        sida = vars.TopFiveVulnerabilities[i];
                    }

                    c1.BottomBorder = bb;
                    c2.BottomBorder = bb;
                    c3.BottomBorder = bb;
                    c4.BottomBorder = bb;

                    // c1
                    SetVulnerabilitiesTableFirstCellOrdinalNumber(c1, i, sida);

                    // c2
                    string bullet = "";
                    // These defaults apply to placeholder rows. The bullet is empty there, so the
                    // default color draws nothing visible.
                    RunContentColor circleColor = RCC_PIELOW;
                    string sevText = "";
                    if (sida != null)
                    {
                        bullet = "•";
                        sevText = " " + GetTextForSeverity(sida.Severity);
                        circleColor = GetSeverityCircleRunContentColor(sida.Severity);
                    }

                    Paragraph pc2 = new Paragraph();
                    pc2.VerticalTextAlignment = VerticalTextAlignment.Center;

                    // The bullet is rendered at size 46, much larger than the severity text, so it
                    // reads as a colored dot next to the label.
                    Run circle = OfficeWordAPIUtil.CreateRun(bullet, false, false, false, circleColor, 46, ROBOTO_FONT);
                    Run headerText = OfficeWordAPIUtil.CreateRun(sevText, false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_FONT);
                    pc2.Add(circle);
                    pc2.Add(headerText);
                    c2.Add(pc2);

                    // c3
                    string issue = "";
                    if (sida != null)
                    {
                        issue = sida.Issue;
                    }

                    Paragraph pc3 = new Paragraph();
                    pc3.VerticalTextAlignment = VerticalTextAlignment.Center;

                    Run runpc3 = OfficeWordAPIUtil.CreateRun(issue, false, false, false, RCC_BLACK, issueFontSize, ROBOTO_FONT);
                    pc3.Add(runpc3);

                    c3.Add(pc3);

                    // c4
                    string dvc = "";
                    if (sida != null)
                    {
                        // Appending an empty string turns the device count into text for the run.
                        dvc = sida.DevicesAffected + "";
                    }

                    Paragraph pc4 = new Paragraph();
                    pc4.VerticalTextAlignment = VerticalTextAlignment.Center;
                    // The device count is right-aligned within its 22 percent column.
                    pc4.HorizontalTextAlignment = HorizontalAlignmentType.Right;

                    Run runpc4 = OfficeWordAPIUtil.CreateRun(dvc, false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_FONT);
                    pc4.Add(runpc4);

                    c4.Add(pc4);


                }
            }
            
            // The table is attached to the document only after all its rows have been built.
            doc.Body.Add(t1);
        }

        /// <summary>
        /// Writes the row number into the first cell. Index 0 becomes "1" and index 4 becomes "5".
        /// A null `sida` marks a placeholder row, and its number is drawn in the gray color instead
        /// of black.
        /// </summary>
        public static void SetVulnerabilitiesTableFirstCellOrdinalNumber(Cell c1, int i, SeverityIssueDevicesAffected sida)
        {
            string ordinalnumber = (i + 1).ToString() + "";

            RunContentColor color = RCC_BLACK;

            if (sida == null) // found no vulnerabilities case
            {
                color = RCC_TOPVULNERABILITIESNUMBERGRAY;
            }


            Paragraph pc1 = new Paragraph();
            pc1.VerticalTextAlignment = VerticalTextAlignment.Center;
            
            Run pc1run = OfficeWordAPIUtil.CreateRun(ordinalnumber, false, false, false, color, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_FONT);
            pc1.Add(pc1run);
            
            c1.Add(pc1);
        }

        /// <summary>
        /// Adds one four-cell row to `table`. The cell widths are 3, 16, 59 and 22 percent, which
        /// total 100, and every cell is vertically centered. The header table uses the same
        /// percentages so its labels line up over these columns.
        /// </summary>
        public static void VulnerabilitiesTableAddRowWithRowHeightAndSetFourCells(IReportStyle reportStyle, Table table, Cell c1, Cell c2, Cell c3, Cell c4)
        {
            // add row to table
            Row r1 = new Row();
            // The row height depends on paper size: the letter constant is the default, replaced
            // by the A4 constant when the style reports A4.
            int row_height = VULNERABILITIES_TABLE_ROW_HEIGHT_LETTER;
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                row_height = VULNERABILITIES_TABLE_ROW_HEIGHT_A4;
            }
            r1.Height = new RowHeight(HeightRule.Minimum, row_height);
            // add cells to table row
            c1.Width = new Width(TableWidthUnit.Percentage, 3); // Add Width to Cell
            c2.Width = new Width(TableWidthUnit.Percentage, 16);
            c3.Width = new Width(TableWidthUnit.Percentage, 59);
            c4.Width = new Width(TableWidthUnit.Percentage, 22);
            c1.VerticalAlignment = VerticalAlignmentType.Center;
            c2.VerticalAlignment = VerticalAlignmentType.Center;
            c3.VerticalAlignment = VerticalAlignmentType.Center;
            c4.VerticalAlignment = VerticalAlignmentType.Center;
            r1.Add(c1);
            r1.Add(c2);
            r1.Add(c3);
            r1.Add(c4);
            // add row to table
            table.Add(r1);
        }

        /// <summary>
        /// Maps severity to the bullet color. Critical, High and Medium get their own colors. Any
        /// other value, including Low, keeps the low color set first.
        /// </summary>
        public static RunContentColor GetSeverityCircleRunContentColor(Severity severity)
        {
            RunContentColor retval = RCC_PIELOW;
            if (severity == Severity.Critical)
            {
                retval = RCC_PIECRITICAL;
            }
            else if(severity == Severity.High)
            {
                retval = RCC_PIEHIGH;
            }
            else if (severity == Severity.Medium)
            {
                retval = RCC_PIEMEDIUM;
            }
            return retval;
        }

        /// <summary>
        /// Returns localized severity text, with the same fallback as the color mapping: any value
        /// other than Critical, High or Medium yields the "Low" string.
        /// </summary>
        public static string GetTextForSeverity(Severity severity)
        {
            string retval = IL8N.IL8NHelper._getstring(category, "32", "Low");
            if (severity == Severity.Critical)
            {
                retval = IL8N.IL8NHelper._getstring(category, "S29", "Critical");
            }
            else if (severity == Severity.High)
            {
                retval = IL8N.IL8NHelper._getstring(category, "S30", "High");
            }
            else if (severity == Severity.Medium)
            {
                retval = IL8N.IL8NHelper._getstring(category, "S31", "Medium");
            }
            return retval;
        }

        /// <summary>
        /// Adds a single-cell table holding the top-five icon and the known exploited
        /// vulnerabilities heading on one line.
        /// </summary>
        private static void AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesIconTitleTable(ref WordDocument doc)
        {
            // icon & Text Header table
            Table t1 = OfficeWordAPIUtil.BasicTable();
            t1.Width = new Width(TableWidthUnit.Percentage, 94);
            t1.Alignment = HorizontalAlignmentType.Center;


            // add row to table
            Row r1 = new Row();
            // add cell to table row
            Cell c1 = new Cell();
            r1.Add(c1);
            // add row to table
            t1.Add(r1);




            // header text
            Paragraph ph = new Paragraph();
            ph.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run rimg = OfficeApiUtil.GetRunFromImage(Properties.Resources.top5, 34, 34, Independentsoft.Office.Word.HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            // Two leading spaces separate the 34-by-34 icon from the heading text, which uses the
            // medium font at size 24.
            Run rheader = OfficeWordAPIUtil.CreateRun("  " + IL8N.IL8NHelper._getstring(category, "S71", "Top 5 Known Exploited Vulnerabilities"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            ph.Add(rimg);
            ph.Add(rheader);
            c1.Add(ph);

            doc.Body.Add(t1);
        }

        /// <summary>
        /// Adds the column header for the known exploited table, followed by a gradient spacer.
        /// Nothing is written when the list is non-null and empty, which is exactly the case where
        /// the body table shows its empty-state box. When `vars` or the list is null, the header is
        /// still printed.
        /// </summary>
        private static void AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesHeaderTable(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            if (vars != null && vars.TopFiveKnownExploitedVulnerabilities != null && vars.TopFiveKnownExploitedVulnerabilities.Count == 0)
            {
                // nothing to print here
            }
            else // not zero, so continue
            {
                // header
                Table t2 = OfficeWordAPIUtil.BasicTable();
                t2.Width = new Width(TableWidthUnit.Percentage, 94);
                t2.Alignment = HorizontalAlignmentType.Center;

                // The first header cell is left empty because it sits above the ordinal-number
                // column.
                Row r2 = new Row();
                Cell c2 = new Cell();
                Cell c3 = new Cell();
                Cell c4 = new Cell();
                Cell c5 = new Cell();
                c2.Width = new Width(TableWidthUnit.Percentage, 3); // Add Width to Cell
                c3.Width = new Width(TableWidthUnit.Percentage, 16);
                c4.Width = new Width(TableWidthUnit.Percentage, 59);
                c5.Width = new Width(TableWidthUnit.Percentage, 22);
                r2.Add(c2);
                r2.Add(c3);
                r2.Add(c4);
                r2.Add(c5);
                t2.Add(r2);

                Paragraph p0 = new Paragraph();
                p0.VerticalTextAlignment = VerticalTextAlignment.Center;
                Run r0 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S67", "Severity"), false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
                p0.Add(r0);
                c3.Add(p0);

                Paragraph p1 = new Paragraph();
                p1.VerticalTextAlignment = VerticalTextAlignment.Center;
                Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S68", "Issue"), false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
                p1.Add(r1);
                c4.Add(p1);

                Paragraph p2 = new Paragraph();
                p2.VerticalTextAlignment = VerticalTextAlignment.Center;
                Run r2run = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S69", "Devices Affected"), false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_MEDIUM_FONT);
                p2.Add(r2run);
                c5.Add(p2);

                doc.Body.Add(t2);

                // Called right after the header table is appended, so it acts on the document's
                // current end.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Font-size-1 empty paragraphs keep the vertical gaps around the spacer bar
                // minimal.
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);

                // gray spacer
                int spacerWidth = 588;
                int spacerHeight = 4;
                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    spacerWidth = 567;
                }
                // The gradient bitmap is generated at three times the placed size, for example
                // 1764 by 12 on letter, and then placed at 588 by 4. The `using` block disposes
                // the bitmap once the run has been created from it.
                using (System.Drawing.Bitmap bmp2 = Graphics.CreateHorizontalSpacerVerticalGradient(spacerWidth * 3, spacerHeight * 3))
                {
                    Run spacingbar2 = OfficeApiUtil.GetRunFromImage(bmp2, spacerWidth, spacerHeight, Independentsoft.Office.Word.HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
                    Paragraph pbar2 = new Paragraph();
                    // The same one-space run is added on both sides of the image.
                    Run rspace = new Run(" ");
                    pbar2.Add(rspace);
                    pbar2.Add(spacingbar2);
                    pbar2.Add(rspace);

                    // Shrinking the paragraph's font to 1 keeps the line that holds the bar close
                    // to the bar's own height.
                    OfficeWordAPIUtil.ChangeParagraphFontSize(pbar2, 1);
                    pbar2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    doc.Body.Add(pbar2);

                    OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
                }
            }
        }

        /// <summary>
        /// Same layout and rules as the top-five vulnerabilities body table, driven by
        /// `TopFiveKnownExploitedVulnerabilities` and using the known-exploited empty-state
        /// message. The empty box appears only for a non-null, empty list. A null `vars` or a null
        /// list yields five placeholder rows.
        /// </summary>
        private static void AppendixTopVulnerabilityFindingsPageTopFiveKnownExploitedVulnerabilitiesTable(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars, int issueFontSize)
        {
            Table t1 = OfficeWordAPIUtil.BasicTable();
            t1.Width = new Width(TableWidthUnit.Percentage, 94);
            t1.Alignment = HorizontalAlignmentType.Center;
            BottomBorder bb = new BottomBorder();
            bb.Style = StandardBorderStyle.Double1;
            bb.Width = 8;
            bb.Color = IOWC_GRAYSPACER;

            if (vars != null && vars.TopFiveKnownExploitedVulnerabilities != null && vars.TopFiveKnownExploitedVulnerabilities.Count == 0)
            {
                // add row to table
                Row r1 = new Row();
                int row_height = 4665;
                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    row_height = 4990;
                }
                r1.Height = new RowHeight(HeightRule.Minimum, row_height);
                // add cells to table row
                Cell c1 = new Cell();
                c1.Width = new Width(TableWidthUnit.Percentage, 100); // Add Width to Cell
                c1.VerticalAlignment = VerticalAlignmentType.Center;
                r1.Add(c1);
                // add row to table
                t1.Add(r1);


                Paragraph p1 = new Paragraph();
                p1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                p1.VerticalTextAlignment = VerticalTextAlignment.Center;
                Run r_top5 = OfficeApiUtil.GetRunFromImage(Properties.Resources.emptybox, 211, 80, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
                p1.Add(r_top5);
                c1.Add(p1);

                OfficeWordAPIUtil.AddEmptyPara(c1);


                
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S135", "No known exploited vulnerabilities were detected during the selected reporting period"), HorizontalAlignmentType.Center, false, false, false, RCC_GRAY, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED, ROBOTO_FONT);
                c1.Add(p2);

            }
            else // not zero found
            {
                // Five rows regardless of list length. Missing entries become gray-numbered blank
                // rows, and entries past the fifth are not shown.
                for (int i = 0; i < 5; i++)
                {
                    // 4 columns, [c1, c2, c3, c4 ]
                    Cell c1 = new Cell();
                    Cell c2 = new Cell();
                    Cell c3 = new Cell();
                    Cell c4 = new Cell();
                    VulnerabilitiesTableAddRowWithRowHeightAndSetFourCells(reportStyle, t1, c1, c2, c3, c4);

                    SeverityIssueDevicesAffected sida = null;
                    if (vars != null && vars.TopFiveKnownExploitedVulnerabilities != null && i >= 0 && i < vars.TopFiveKnownExploitedVulnerabilities.Count)
                    {
                        sida = vars.TopFiveKnownExploitedVulnerabilities[i];
                    }

                    c1.BottomBorder = bb;
                    c2.BottomBorder = bb;
                    c3.BottomBorder = bb;
                    c4.BottomBorder = bb;

                    // c1
                    SetVulnerabilitiesTableFirstCellOrdinalNumber(c1, i, sida);

                    // c2
                    string bullet = "";
                    RunContentColor circleColor = RCC_PIELOW;
                    string sevText = "";
                    if (sida != null)
                    {
                        bullet = "•";
                        sevText = " " + GetTextForSeverity(sida.Severity);
                        circleColor = GetSeverityCircleRunContentColor(sida.Severity);
                    }

                    Paragraph pc2 = new Paragraph();
                    pc2.VerticalTextAlignment = VerticalTextAlignment.Center;

                    Run circle = OfficeWordAPIUtil.CreateRun(bullet, false, false, false, circleColor, 46, ROBOTO_FONT);
                    Run headerText = OfficeWordAPIUtil.CreateRun(sevText, false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_FONT);
                    pc2.Add(circle);
                    pc2.Add(headerText);
                    c2.Add(pc2);

                    // c3
                    string issue = "";
                    if (sida != null)
                    {
                        issue = sida.Issue;
                    }

                    Paragraph pc3 = new Paragraph();
                    pc3.VerticalTextAlignment = VerticalTextAlignment.Center;

                    Run runpc3 = OfficeWordAPIUtil.CreateRun(issue, false, false, false, RCC_BLACK, issueFontSize, ROBOTO_FONT);
                    pc3.Add(runpc3);

                    c3.Add(pc3);

                    // c4
                    string dvc = "";
                    if (sida != null)
                    {
                        dvc = sida.DevicesAffected + "";
                    }

                    Paragraph pc4 = new Paragraph();
                    pc4.VerticalTextAlignment = VerticalTextAlignment.Center;
                    pc4.HorizontalTextAlignment = HorizontalAlignmentType.Right;

                    Run runpc4 = OfficeWordAPIUtil.CreateRun(dvc, false, false, false, RCC_BLACK, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE, ROBOTO_FONT);
                    pc4.Add(runpc4);

                    c4.Add(pc4);
                }
            }

            doc.Body.Add(t1);
        }
        
        /// <summary>
        /// Builds the most-recent-scans page in a fixed order: two rounded rectangles first, then
        /// the title table, then the internal and external scan sections. Empty paragraphs of
        /// varying font size set the vertical gaps between sections. A4 uses larger gaps than
        /// letter (41 versus 25, and 64 versus 44).
        /// </summary>
        public static void AddAppendixMostRecentScansPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            //   - Rounded Rectangle Background One
            AppendixMostRecentScansPageMostRecentInternalScansRoundedRectangle(ref doc, reportStyle);

            //   - Rounded Rectangle Background Two
            AppendixMostRecentScansPageMostRecentExternalScansRoundedRectangle(ref doc, reportStyle);

            //   - Month to Month Table
            //   - Page Title
            AppendixMostRecentScansPageMonthToMonthAndSectionTextTable(ref doc, vars);
            
            // The first gap after the title is one standard empty paragraph, followed by a
            // paper-size-dependent one.
            OfficeWordAPIUtil.AddEmptyPara(doc);

            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 41);
            }
            else // letter
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 25);
            }

            //   - Most Recent Internal Scans Title Text
            AppendixMostRecentScansPageMostRecentInternalScansIconTitleTable(ref doc, vars);

            // A fixed size-18 gap separates each section title from its scan content on both paper
            // sizes.
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 18);
            //   - Most Recent Internal Scans
            AppendixMostRecentScansPageMostRecentInternalScans(ref doc, reportStyle, vars);


            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 64);
            }
            else // letter
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 44);
            }

            //   - Most Recent External Scans Title Text
            AppendixMostRecentScansPageMostRecentExternalScansIconTitleTable(ref doc, vars);
            
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 18);

            //   - Most Recent External Scans
            AppendixMostRecentScansPageMostRecentExternalScans(ref doc, reportStyle, vars);

        }

        /// <summary>
        /// Draws the first gray translucent rounded rectangle: 624 by 403 at offset (0, 50) in
        /// letter values. The values are passed by reference to `ConvertLetterToA4Values`, which
        /// can rewrite them for the report's paper size before drawing.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentInternalScansRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            System.Drawing.Color hexcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER); // gray

            int width = 624;
            int height = 403;
            int translucency = 48;
            int xdem = 0;
            int ydem = 50;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref xdem, ref ydem);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, translucency, hexcolor, xdem, ydem);
        }
        /// <summary>
        /// The second rectangle has the same size and translucency but starts at y 461. The first
        /// spans 50 to 453, so this one begins 8 units below it in letter values.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentExternalScansRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            System.Drawing.Color hexcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER); // gray

            int width = 624;
            int height = 403;
            int translucency = 48;
            int xdem = 0;
            int ydem = 461;

            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref xdem, ref ydem);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, translucency, hexcolor, xdem, ydem);
        }

        /// <summary>
        /// Adds a full-width two-cell table: the page title on the left at 60 percent and
        /// `vars.MonthToMonthString` right-aligned on the right at 40 percent. `vars` is
        /// dereferenced without a check, so it must not be null here.
        /// </summary>
        public static void AppendixMostRecentScansPageMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table t1 = OfficeWordAPIUtil.BasicTable();
            t1.Width = new Width(TableWidthUnit.Percentage, 100);

            // Add Row to table
            Row r1 = new Row();
            // Add cells to table row
            Cell c1 = new Cell();
            c1.Width = new Width(TableWidthUnit.Percentage, 60);
            Cell c2 = new Cell();
            c2.Width = new Width(TableWidthUnit.Percentage, 40);
            r1.Add(c1);
            r1.Add(c2);
            // add row to table
            OfficeWordAPIUtil.AddRowToTable(t1, r1);

            // First paragraph left side
            Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S65001", "Appendix - Most Recent Scans"), HorizontalAlignmentType.Left, false, false, false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
            c1.Add(p1);

            // First paragraph right side
            Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString, HorizontalAlignmentType.Right, false, false, false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
            c2.Add(p2);

            doc.Body.Add(t1);
        }

    }
}
