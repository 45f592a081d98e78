/*
 * Builds the coverage-summary section of the vulnerability-scan executive summary Word document,
 * with each method appending one block to doc.Body. The blocks are the severity sentence, the
 * devices-scanned header, the red/green bar image, the vulnerable/secure device counts, and two
 * rows describing scans performed and vulnerabilities resolved. Body content follows call order,
 * so the order in which callers invoke these methods sets the page layout. Every method draws its
 * text through IL8NHelper._getstring with the shared category, a string key and the English text
 * passed beside it, and uses the shared color and font constants. Several methods pick column
 * widths or image width from reportStyle's paper size, with A4 taking its own values.
 */
using Autofac;
using Independentsoft.Office.Word;
using Ionic.Zip;
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Dynamic;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        //-----------COVERAGE SUMMARY SECTION-----------
        public static void VulnerabilityCoverageSummarySeverityTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            // Holds the whole severity sentence as a sequence of runs so that individual phrases
            // can be bolded inside one left-aligned paragraph.
            Paragraph colspancell = new Paragraph
            {
                HorizontalTextAlignment = HorizontalAlignmentType.Left
            };

            // A one-row, one-cell table at 94% of the page width, centered, frames the sentence.
            // Most of the other blocks in this section use the same width and alignment.
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 94);
            t.Alignment = HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell c1 = new Independentsoft.Office.Word.Tables.Cell();
            r.Add(c1);
            c1.Add(colspancell);
            // The table is attached to doc.Body here, before any text exists; the runs are
            // appended to colspancell only at the end of the method.
            t.Add(r);
            doc.Body.Add(t);

            // Runs are collected first and copied into the paragraph in list order, so the order
            // of the Add calls below is the reading order of the sentence.
            List<Run> text = new List<Run>();

            // Only vars.Severity chooses the branch: Critical, High and Medium each have their own
            // wording, and any other value falls through to the low-exposure text.
            if (vars.Severity == Severity.Critical)
            {
                // Keys ending in 000 are the singular forms. With Critical = 1 the sentence reads
                // "1 critical vulnerability has been identified, presenting an immediate and
                // severe threat…". With Critical = 3 it becomes "3 critical vulnerabilities have
                // been identified…". A count of 0 also takes the plural path.
                if (vars.Critical == 1)
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(vars.Critical.ToString() + " " + IL8NHelper._getstring(category, "S106000", "critical vulnerability"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S107000", " has been identified, presenting an "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                } else
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(vars.Critical.ToString() + " " + IL8NHelper._getstring(category, "S106", "critical vulnerabilities"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S107", " have been identified, presenting an "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }

                // The bold threat phrase and the closing sentence are shared by both the singular
                // and plural forms, so they sit outside the count check.
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S108", "immediate and severe threat"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S109", ". Rapid, comprehensive remediation is required to eliminate the urgent risk and safeguard essential operations."),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
            }
            else if (vars.Severity == Severity.High)
            {
                // The High branch puts the count inside the bold run ("N high-severity"), then
                // chooses noun and verb number from vars.High. For example, High = 1 gives
                // "vulnerability that poses", and High = 4 gives "vulnerabilities that pose".
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S101", "The environment contains "),
                                                                bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));

                text.Add(OfficeWordAPIUtil.CreateRun(vars.High.ToString() + " " + IL8NHelper._getstring(category, "S102", "high-severity"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));


                // Only an exact count of 1 selects the singular keys S103000 and S104000; 0 or any
                // larger value uses S103 and S104.
                if (vars.High == 1)
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S103000", " vulnerability that "),
                                                                        bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S104000", "poses significant exposure"),
                                                                        bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }
                else
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S103", " vulnerabilities that "),
                                                                        bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S104", "pose significant exposure"),
                                                                        bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }

                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S105", ". Immediate, prioritized remediation is essential to reduce the likelihood of exploitation and operational impact."),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));

            }
            else if (vars.Severity == Severity.Medium)
            {
                // The Medium branch reports both the medium and low counts, each bolded with its
                // label, and the text states there are no critical findings.
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S93", "The environment shows a "),
                                                                bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S94", "moderate level"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S95", " of exposure, limited to "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));

                text.Add(OfficeWordAPIUtil.CreateRun(vars.Medium.ToString() + " " + IL8NHelper._getstring(category, "S96", "medium-severity and "),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(vars.Low.ToString() + " " + IL8NHelper._getstring(category, "S97", "low-severity"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));

                // Singular or plural here follows vars.Low alone, because the noun directly
                // follows the low-severity count. Medium = 2, Low = 1 yields "2 medium-severity
                // and 1 low-severity vulnerability, with no critical findings."; Medium = 2, Low =
                // 5 yields "…5 low-severity vulnerabilities, with…".
                if (vars.Low == 1)
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S98000", " vulnerability, with "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }
                else
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S98", " vulnerabilities, with "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }

                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S99", "no critical"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S100", " findings."),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
            }
            else
            {
                // The fallback branch mentions only vars.Low. With Low = 0 it produces "…with only
                // 0 low-severity vulnerabilities identified…", because 0 is not 1 and takes the
                // plural key S92.
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S88", "The current vulnerability landscape indicates "),
                                                                bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));

                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S89", "strong control over exposure"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S90", ", with only "),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));


                text.Add(OfficeWordAPIUtil.CreateRun(vars.Low.ToString() + " " + IL8NHelper._getstring(category, "S91", "low-severity"),
                                                                    bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                // The singular and plural keys here carry the full closing sentence, including the
                // monitoring recommendation, rather than just the noun.
                if (vars.Low == 1)
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S92000", " vulnerability identified. Continuous monitoring is recommended to maintain this posture."),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }
                else
                {
                    text.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S92", " vulnerabilities identified. Continuous monitoring is recommended to maintain this posture."),
                                                                    bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT));
                }
            }

            // The collected runs are moved into colspancell in list order, and then line spacing
            // of 280 is set on that same paragraph.
            foreach (Run run in text) { colspancell.Add(run); }
            OfficeWordAPIUtil.SetParagraphLineSpacing(colspancell, 280);
        }

        /// <summary>
        /// Adds a two-cell header row: a checkmark icon with the "Devices Scanned" label on the
        /// left, and a right-aligned "Total Devices:" label with vars.DevicesScanned on the right.
        /// </summary>
        private static void VulnerabilityCoverageSummaryDevicesScannedTotalDevicesTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 94);
            t.Alignment = HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell c1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c2 = new Independentsoft.Office.Word.Tables.Cell();
            r.Add(c1);
            r.Add(c2);
            // Unlike the severity table, this table is filled completely and appended to doc.Body
            // only as the last step.
            t.Add(r);

            Paragraph imageParagraph = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            // The icon is requested at 34 by 34 and shares one vertically centered paragraph with
            // the label. The two leading spaces in the label keep the text from touching the
            // image.
            Run imageRun = OfficeApiUtil.GetRunFromImage(Resources.checkedcircleblack, 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);
            Run textRun = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S14", "Devices Scanned"), bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 24, font: ROBOTO_MEDIUM_FONT);

            imageParagraph.Add(imageRun);
            imageParagraph.Add(textRun);
            c1.Add(imageParagraph);
            // The right cell receives an empty paragraph at font size 12 before the totals
            // paragraph, which pushes the totals down within the cell.
            OfficeWordAPIUtil.AddEmptyParaFontsize(c2, 12);

            Paragraph textParagraph = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center,
                HorizontalTextAlignment = HorizontalAlignmentType.Right
            };

            // The title run is gray in the regular font and the number is black in the medium
            // font. The title gets a trailing space so the value does not run into the colon.
            Run totalDevicesTitleRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S15", "Total Devices:") + " ", bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 22, font: ROBOTO_FONT);
            Run totalDevicesTextRun = OfficeWordAPIUtil.CreateRun(vars.DevicesScanned.ToString() ?? "", bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 22, font: ROBOTO_MEDIUM_FONT);
            textParagraph.Add(totalDevicesTitleRun);
            textParagraph.Add(totalDevicesTextRun);
            c2.Add(textParagraph);
            doc.Body.Add(t);
        } //Coverage: VulnerabilityCoverageSummaryDevicesScannedTotalDevicesTable

        /// <summary>
        /// Renders a horizontal bar image from vars.VulnerablePercent and adds it as a centered
        /// paragraph of its own.
        /// </summary>
        private static void VulnerabilityCoverageSummaryRedGreenBar(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            // The bitmap is drawn at three times its display width, then placed at width / 3.
            // Letter-style output gives 587 * 3 = 1761 pixels shown at 587; A4 gives 566 * 3 =
            // 1698 pixels shown at 566.
            int width = 587 * 3;
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                width = 566 * 3;
            }

            // Graphics is fully qualified with global:: so that it resolves to
            // NetworkAssessment.Graphics rather than System.Drawing.Graphics, which the using
            // directives also bring into scope.
            using (Bitmap bitmap = global::NetworkAssessment.Graphics.CreateRedGreenBarVulScanExecutiveSummaryReport(width, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED, vars.VulnerablePercent))
            {
                // The image run is created inside the using block while the bitmap is still live;
                // the bitmap is disposed when the block ends, after the paragraph has been added
                // to the body.
                Run chartImageRun = OfficeApiUtil.GetRunFromImage(bitmap, width / 3, 7, HorizontalAlignmentType.Center, ImageFormat.Png);
                Paragraph p = new Paragraph();
                p.Add(chartImageRun);
                p.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(p);
            }
        } //Coverage: VulnerabilityCoverageSummaryRedGreenBar

        /// <summary>
        /// Adds one row with two cells: vulnerable devices on the left and secure devices
        /// right-aligned on the right.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerableDevicesSecureDevicesTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 94);
            t.Alignment = HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell c1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c2 = new Independentsoft.Office.Word.Tables.Cell();
            r.Add(c1);
            r.Add(c2);
            t.Add(r);

            Paragraph textParagraph1 = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            Run vulnerableDevicesTitleRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S16", "Vulnerable Devices:") + " ", bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 22, font: ROBOTO_FONT);
            // The displayed value comes preformatted from
            // vars.VulnerableDevicesCountAndPercentString, so any count or percent formatting is
            // decided by the variables object, not here.
            Run vulnerableDevicesTextRun = OfficeWordAPIUtil.CreateRun(vars.VulnerableDevicesCountAndPercentString, bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 22, font: ROBOTO_MEDIUM_FONT);

            textParagraph1.Add(vulnerableDevicesTitleRun);
            textParagraph1.Add(vulnerableDevicesTextRun);
            c1.Add(textParagraph1);

            Paragraph textParagraph2 = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center,
                HorizontalTextAlignment = HorizontalAlignmentType.Right
            };

            Run secureDevicesTitleRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S17", "Secure Devices:") + " ", bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 22, font: ROBOTO_FONT);
            // Like the vulnerable figure, the secure figure is a ready-made string from vars and
            // is shown in black medium font after the gray title.
            Run secureDevicesTextRun = OfficeWordAPIUtil.CreateRun(vars.SecureDevicesCountAndPercentString, bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 22, font: ROBOTO_MEDIUM_FONT);

            textParagraph2.Add(secureDevicesTitleRun);
            textParagraph2.Add(secureDevicesTextRun);

            c2.Add(textParagraph2);
            doc.Body.Add(t);
        } //Coverage: VulnerabilityCoverageSummaryVulnerableDevicesSecureDevicesTable

        /// <summary>
        /// Builds a four-column label row: magnifier icon, "Scans Performed", checkmark icon,
        /// "Vulnerabilities Resolved". It takes no report variables, so no counts appear in this
        /// row.
        /// </summary>
        private static void VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedTable(ref WordDocument doc, IReportStyle reportStyle)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 94);
            t.Alignment = HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell c1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c2 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c3 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c4 = new Independentsoft.Office.Word.Tables.Cell();

            // Icon columns are 6% each and label columns are 44% and 37%, which sum to 93% of the
            // table. On A4 the last column drops to 34%, giving 90%.
            c1.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 6);
            c2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 44);
            c3.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 6);
            c4.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 37);
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                c4.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 34);
            }

            r.Add(c1);
            r.Add(c2);
            r.Add(c3);
            r.Add(c4);
            t.Add(r);

            Paragraph imageParagraph = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            // The magnifier image goes into the first column at the same 34 by 34 size used for
            // the checkmark icons elsewhere in this section.
            Run imageRun = OfficeApiUtil.GetRunFromImage(Properties.Resources.magnify, 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);
            imageParagraph.Add(imageRun);
            c1.Add(imageParagraph);
            // As in the devices-scanned header, an empty paragraph (font size 9 here) is placed
            // before each label, in c2 and in c4, to shift the label down beside its icon.
            OfficeWordAPIUtil.AddEmptyParaFontsize(c2, 9);

            Paragraph textParagraph = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            // A single leading space separates each label from the icon column before it.
            Run labelRun = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S18", "Scans Performed"), bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 24, font: ROBOTO_MEDIUM_FONT);
            textParagraph.Add(labelRun);
            c2.Add(textParagraph);

            Paragraph imageParagraph2 = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            // The checkmark icon reuses Resources.checkedcircleblack, the same image used in the
            // devices-scanned header.
            Run imageRun2 = OfficeApiUtil.GetRunFromImage(Properties.Resources.checkedcircleblack, 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);
            imageParagraph2.Add(imageRun2);
            c3.Add(imageParagraph2);
            OfficeWordAPIUtil.AddEmptyParaFontsize(c4, 9);

            Paragraph textParagraph2 = new Paragraph
            {
                VerticalTextAlignment = VerticalTextAlignment.Center
            };

            Run labelRun2 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S23", "Vulnerabilities Resolved"), bold: false, italic: false, underline: false, color: RCC_BLACK, sizeInPt: 24, font: ROBOTO_MEDIUM_FONT);
            textParagraph2.Add(labelRun2);
            c4.Add(textParagraph2);

            doc.Body.Add(t);
        } //VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedTable

        /// <summary>
        /// Adds the row of explanatory text under the scans/resolved labels. The first and third
        /// columns hold only spacer paragraphs, and the second and fourth hold the text.
        /// </summary>
        private static void VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedSecondTextRowTable(ref WordDocument doc, IReportStyle reportStyle)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();
            t.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 94);
            t.Alignment = HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell c1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c2 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c3 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell c4 = new Independentsoft.Office.Word.Tables.Cell();

            // The default widths are 7/39/15/40. For A4 the second column gains two points and the
            // fourth loses three, giving 7/41/15/37.
            c1.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 7);
            c2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 39);
            c3.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
            c4.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 40);
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                c1.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 7);
                c2.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 41);
                c3.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
                c4.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 37);
            }


            r.Add(c1);
            r.Add(c2);
            r.Add(c3);
            r.Add(c4);
            t.Add(r);

            // The first column holds only an empty paragraph with page-break paragraph spacing,
            // acting as an indent before the text in the second column.
            Paragraph colspancell = new Paragraph();
            OfficeWordAPIUtil.SetPageBreakParagraphSpacing(colspancell);
            c1.Add(colspancell);

            Paragraph paragraph = new Paragraph();
            // Only the middle run, "network vulnerability scans", is bold; the runs before and
            // after it stay regular so the emphasis falls on that phrase.
            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S131", "The volume of "), bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S132", "network vulnerability scans"), bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);
            Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S133", " conducted during the reporting period."), bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);
            // Line spacing of 280 matches the value used on the severity sentence. Here it is set
            // before the runs are added, whereas on paragraph2 it is set after.
            OfficeWordAPIUtil.SetParagraphLineSpacing(paragraph, 280);

            paragraph.Add(run1);
            paragraph.Add(run2);
            paragraph.Add(run3);
            c2.Add(paragraph);

            // The third column gets its own spacer paragraph with the same page-break paragraph
            // spacing, separating the two text blocks.
            Paragraph colspancell2 = new Paragraph();
            OfficeWordAPIUtil.SetPageBreakParagraphSpacing(colspancell2);
            c3.Add(colspancell2);

            Paragraph paragraph2 = new Paragraph();
            Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S110", "The number of vulnerabilities that have been "), bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);
            Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S111", "successfully remediated"), bold: true, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);
            // The closing period is a separate non-bold run so it does not inherit the bold of
            // "successfully remediated".
            Run run6 = OfficeWordAPIUtil.CreateRun(".", bold: false, italic: false, underline: false, color: RCC_GRAY, sizeInPt: 18, font: ROBOTO_FONT);

            paragraph2.Add(run4);
            paragraph2.Add(run5);
            paragraph2.Add(run6);
            OfficeWordAPIUtil.SetParagraphLineSpacing(paragraph2, 280);

            c4.Add(paragraph2);
            // As with the other multi-cell tables, the table is appended to doc.Body only after
            // every cell has its content.
            doc.Body.Add(t);
        }
        //-----------COVERAGE SUMMARY SECTION-----------
    }
}
