/*
 * Builds section 2.7.1 from two sources. The first user-ID worksheet survey supplies, for each
 * person, a classification in the topic Response and positional Tags: row at 0, machine name at 2,
 * first and last name at 3 and 4. These are counted into employee and third-party groups, each
 * also tracking who has cardholder-data-environment (CDE) access. GetEmployeesPieChart turns each
 * group's with/without counts into a donut-chart bitmap, and the two bitmaps sit side by side in a
 * one-row table. The names of people with CDE access follow, then a box for 7.1.2 and 7.1.3, and
 * finally a security-groups table for each domain that AssessmentData returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using NLog;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using System.Drawing;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using Thread = System.Threading.Thread;
using NetworkAssessment.Util;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    public class DssSection7_1
    {
        /// <summary>
        /// This is the chart and body font for this class. It is public and static and can be
        /// reassigned, which affects every later call.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Returns a donut-chart bitmap of each label's share of the total count. For example,
        /// {"With CDE Access": 3, "Without CDE Access": 1} gives slices of 0.75 and 0.25. The
        /// callers in this file always pass exactly these two labels, and only when the total is
        /// above zero, so the division never has a zero divisor there. The caller owns the returned
        /// image.
        /// </summary>
        public static Image GetEmployeesPieChart(Dictionary<string, int> contributingFactors, string title, int w, int h)
        {
            // There are two fill colours, one for each of the two slices the callers supply.
            List<System.Drawing.Color> customColors = new List<System.Drawing.Color>();
           
            customColors.Add(System.Drawing.Color.Coral);
            customColors.Add(System.Drawing.Color.Cyan);

            PieChart pieChart = new PieChart();
            // A donut chart with a white background, a 260-wide legend aligned to the far side,
            // sized to the control.
            pieChart.PieType = PieType.Donut;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.LegendWidth = 260f;
            pieChart.LegendBorderMargin = 5f;
            pieChart.LegendAlignment = Alignment.Far;
            pieChart.ResizeType = ResizeType.AccordingToWindow;
          
            pieChart.Size = new Size(w, h);

            // The sum of all counts. Each slice value is its count divided by this total.
            int total = 0;
            foreach (var f in contributingFactors.Values)
                total = total + f;
            
            List<double> chartdata = new List<double>();
            List<String> legendLabels = new List<string>();
            List<double> chartdata_ = new List<double>();
            double sum = 0.0;
            Dictionary<String, double> roundeddata = new Dictionary<string, double>();
            foreach (var key in contributingFactors.Keys)
            {
                // Both operands are cast to double so the share is not cut to 0 by integer
                // division. For example, 1/4 gives 0.25 rather than 0.
                var data = (double)contributingFactors[key] / (double)total;
                chartdata.Add(data);
                var ro = Math.Round(data, 3);
                roundeddata[key] = ro;
                legendLabels.Add(key);
            }
            foreach (var key in roundeddata.Keys)
            {
                var data = roundeddata[key];
                sum += data;
                if (sum > 1.0)
                    data -= (sum - 1.0);
               
            }
            
            BrushCollection pieceColors = new BrushCollection();
            foreach (System.Drawing.Color c in customColors)
                pieceColors.Add(new MindFusion.Drawing.SolidBrush(c));

            
            pieChart.ChartBrushes = pieceColors;
            pieChart.Data = chartdata;
            pieChart.LegendLabels = legendLabels;
            //for these we don't need to show any slices for having zero value.
            for (int i = 0; i < pieChart.Data.Count; i++)
                if ((double)pieChart.Data[i] == 0)
                {
                    // Data, legend labels and brushes are removed at the same index so each
                    // remaining slice keeps its own label and colour.
                    pieChart.Data.RemoveAt(i);
                    pieChart.LegendLabels.RemoveAt(i);
                    pieChart.ChartBrushes.RemoveAt(i);
                }
            
            // The outer slice labels are cleared, and the legend at the bottom names the slices in
            // two columns.
            pieChart.OuterLabels.Clear();

            pieChart.FontName = _defaultFontName;
            pieChart.LegendFont = new System.Drawing.Font(_defaultFontName, 10);
            pieChart.LegendPosition = Position.Bottom;
            pieChart.LegendColumns = 2;
            pieChart.RadiusLength = 80;
            pieChart.BorderType = BorderType.NoBorder;

            // A title and its offset are set only when a non-empty title is passed in.
            if (!String.IsNullOrEmpty(title))
            {
                pieChart.TitleText = title;
                pieChart.TitleFont = new System.Drawing.Font(_defaultFontName, 14);
                pieChart.TitleOffset = 10f;
            }

            // The bitmap is 16 pixels smaller than the control on each axis. With the caller's 300
            // by 300 it is 284 by 284, and it is tagged at 300 DPI.
            var img = new System.Drawing.Bitmap(w - 16, h - 16);
            img.SetResolution(300.0f, 300.0f);
            
            pieChart.DrawToBitmap(img, new Rectangle(0, 0, w - 16, h - 16));
            
            // The chart control is disposed once it has been drawn; only the bitmap is returned.
            pieChart.Dispose();

            return img;
        }

        /// <summary>
        /// Writes section 2.7.1. A survey with the user-ID worksheet title must be in surveys,
        /// because sg is read directly without a null check.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa)
        {
            OfficeApiUtil.AddBookmark("Section2.7.1", doc);

            #region TITLE IN n.m.k FORMAT
            OfficeApiUtil.AddParagraph(doc, "2.7.1 Limit access to system components and cardholder data", "Heading41", PciEvidence._defaultFontName);
            #endregion

            #region COMPOSE A PARAGRAPH AS STATEMENT
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("7.1",
                "Limit access to system components and cardholder data to only those individuals whose job requires such access.", _defaultFontName); //statement of SRT Goal
            Paragraph space = new Paragraph();
            Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph(
                "The more people who have access to cardholder data, the more risk there is that a user's account will be used maliciously. " +
                "Limiting access to those with a legitimate business reason for the access helps an organization prevent mishandling of cardholder " +
                "data through inexperience or malice.", PciEvidence._defaultFontName);  //the body           
            #endregion

            #region ADD THE TEXT AS A BORDERED TEXT BLOCK
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1, space, p2 });
            #endregion

            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            #endregion
            
            // The first survey returned for the title is used, and any others are ignored.
            Survey.Model.Survey sg = null;
            foreach (var s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                sg = s;
                break;
            }

            // Each "WithCDE" row list is a subset of its group's count list. This lets the chart's
            // "without" figure be the difference of the two counts.
            List<int> employeesCount = new List<int>();
            List<int> employeesWithCDE = new List<int>();
            List<String> employeesWithCDENames = new List<string>();

            List<int> thirdPartiesCount = new List<int>();
            List<int> thirdPartiesWithCDE = new List<int>();
            List<String> thirdPartiesWithCDENames = new List<string>();

            // Only topics that have a response and more than four tags, so that indices 0 to 4
            // exist, are classified. Categories with null Topics are skipped.
            foreach (var cat in sg.Categories)
                if (cat.Topics != null)
                    foreach (var ct in cat.Topics)
                        if (ct.Response != null && ct.Tags!=null && ct.Tags.Count>4)
                        {
                            // An exception for one topic, such as a non-numeric Tags[0] failing
                            // Convert.ToInt32, is caught. That topic is dropped and the loop goes
                            // on.
                            try
                            {
                                int row = Convert.ToInt32(ct.Tags[0]);
                                string machineName = ct.Tags[2];
                                string firstname = ct.Tags[3];
                                string lastname = ct.Tags[4];

                                // The match is exact and case-sensitive. Every Employee choice
                                // counts toward employees, and Vendor and Third Party choices both
                                // count toward third parties. Only the three "CDE access" variants
                                // also add a row and a name. Any other response is ignored.
                                switch (ct.Response)
                                {
                                    case "Employee - no CDE access":
                                        employeesCount.Add(row);
                                        break;
                                    case "Employee - POS Terminal Access Only":
                                        employeesCount.Add(row);
                                        break;
                                    case "Employee - CDE access":
                                        employeesCount.Add(row);
                                        employeesWithCDE.Add(row);
                                        // Each name entry is first name, a space, last name, a
                                        // backslash, then the machine name. For example, "A", "B"
                                        // and "M" give "A B\M".
                                        employeesWithCDENames.Add(firstname + " " + lastname + "\\" + machineName);
                                        break;
                                    case "Vendor - no CDE access":
                                        thirdPartiesCount.Add(row);
                                        break;
                                    case "Vendor - POS Terminal Access Only":
                                        thirdPartiesCount.Add(row);
                                        break;
                                    case "Vendor - CDE access":
                                        thirdPartiesCount.Add(row);
                                        thirdPartiesWithCDE.Add(row);
                                        thirdPartiesWithCDENames.Add(firstname + " " + lastname + "\\" + machineName);
                                        break;
                                    case "Third Party - no CDE access":
                                        thirdPartiesCount.Add(row);
                                        break;
                                    case "Third Party - POS Terminal Access Only":
                                        thirdPartiesCount.Add(row);
                                        break;
                                    case "Third Party - CDE access":
                                        thirdPartiesCount.Add(row);
                                        thirdPartiesWithCDE.Add(row);
                                        thirdPartiesWithCDENames.Add(firstname + " " + lastname + "\\" + machineName);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }

            // These stay null when a group has no entries. They are then replaced with empty
            // paragraphs so the table row always has two cells.
            Paragraph employeesPie = null;
            Paragraph thirdpartiesPie = null;
            // The chart control size in pixels. GetEmployeesPieChart returns an image 16 pixels
            // smaller on each side.
            int w = 300;
            int h = 300;

            // Example: 10 employees, 3 of them with CDE access, give With = 3 and Without = 7,
            // which are drawn as 0.3 and 0.7 of the donut.
            if (employeesCount.Count > 0)
            {
                Dictionary<string, int> contributingFactors = new Dictionary<string, int>();
                contributingFactors.Add("With CDE Access", employeesWithCDE.Count);
                contributingFactors.Add("Without CDE Access", employeesCount.Count - employeesWithCDE.Count);
                Image image = GetEmployeesPieChart(contributingFactors, "Employees",  w, h);
                employeesPie = OfficeApiUtil.GetParagraphFromImage(image);
            }

            if (thirdPartiesCount.Count > 0)
            {
                Dictionary<string, int> contributingFactors = new Dictionary<string, int>();
                contributingFactors.Add("With CDE Access", thirdPartiesWithCDE.Count);
                contributingFactors.Add("Without CDE Access", thirdPartiesCount.Count - thirdPartiesWithCDE.Count);
                Image image = GetEmployeesPieChart(contributingFactors, "Third Parties",  w, h);
                thirdpartiesPie = OfficeApiUtil.GetParagraphFromImage(image);
            }

            if (employeesPie == null)
                employeesPie = new Paragraph();

            if (thirdpartiesPie == null)
                thirdpartiesPie = new Paragraph();

            // A single-row grid table with the employees chart in the left cell and the
            // third-parties chart in the right. It spans 100 percent of the width with 50-point
            // left and right cell margins and auto-fit layout.
            Independentsoft.Office.Word.Tables.Table parCDETable = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.TableGrid);
            int[] columnWidths = new int[] { 50, 50 };
            parCDETable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            parCDETable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
            parCDETable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);
            parCDETable.Layout = Independentsoft.Office.Word.Tables.TableLayout.AutoFit;

            OfficeApiUtil.AddRowToTable(parCDETable,
                new Paragraph[] { employeesPie, thirdpartiesPie }, new HorizontalAlignmentType[] {
                    HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 22, false, false, columnWidths, ShadingPattern.Clear);

            doc.Body.Add(parCDETable);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // The count in the heading is the number of collected names. That always equals
            // employeesWithCDE.Count, because both lists are added to in the same case.
            OfficeApiUtil.AddParagraph(doc, "Employees with access to the Cardholder Data Environment (" + employeesWithCDENames.Count.ToString() + " users)",
                        HorizontalAlignmentType.Center, _defaultFontName, 22, true, true);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // Names are joined with a comma after each one, and then the length is cut by one to
            // drop the last comma, so three names give "a,b,c". When there are no names, only the
            // heading is written.
            StringBuilder concate = new StringBuilder();
            foreach(var n in employeesWithCDENames)
            {
                concate.Append(n).Append(",");
            }
            if (concate.Length > 0)
            {
                concate.Length -= 1;
                OfficeApiUtil.AddParagraph(doc, concate.ToString(),
                        HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, "Third Parties with access to the Cardholder Data Environment (" + thirdPartiesWithCDENames.Count.ToString() + " users)",
                      HorizontalAlignmentType.Center, _defaultFontName, 22, true, true);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // A new builder for the third-party names, joined and trimmed the same way.
            concate = new StringBuilder();
            foreach (var n in thirdPartiesWithCDENames)
            {
                concate.Append(n).Append(",");
            }
            if (concate.Length > 0)
            {
                concate.Length -= 1;
                OfficeApiUtil.AddParagraph(doc, concate.ToString(),
                        HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            

            #region LIMIT ACCESS TO SYSTEM COMPONENTS AND CARDHOLDER DATA ONLY TO THOSE INDIVIDUALS WHOSE JOB REQUIRES SUCH ACCESS

            #region ADD STATEMENT PARAGRAPH
            Paragraph x1 = OfficeApiUtil.GetPCiDssRequirementParagraph("7.1.2",
                "- Restrict access to privileged user IDs to least privileges necessary to perform job responsibilities.", _defaultFontName); //statement of SRT Goal
            // An empty paragraph that separates the two requirement statements inside the box.
            Paragraph xspace = new Paragraph();
            Paragraph x2 = OfficeApiUtil.GetPCiDssRequirementParagraph("7.1.3",
                "Assign access based on individual personnel's job classification and function.", PciEvidence._defaultFontName); //the body           
            #endregion

            #region ADD THE TEXT AS A BORDERED TEXT BLOCK
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph> { x1, xspace, x2 });
            #endregion
            
            #region ADD SPACE
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            #endregion
            
            #region ADD PARAGRAPH
            // The sentence that introduces the security-group tables that follow.
            OfficeApiUtil.AddParagraph(doc, "Through a review of Security Groups, we evaluate the privilege levels of individual users and ensure users are restricted to the least permissions necessary to perform their job responsibilities.",
                    HorizontalAlignmentType.Center, _defaultFontName);
            #endregion
            
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // One security-groups table is added for each domain, in the order GetDomains returns
            // them. Each table is styled blue and followed by a blank paragraph. If there are no
            // domains, no tables are added.
            List<SqlDomain> domains = ad.GetDomains();
            
            foreach (SqlDomain sqlDomain in domains)
            {
                // doc is passed by ref, so the helper is able to replace the document reference
                // held in this method.
                var tbl = NetworkAssessment.Reports.ComplianceHelper.AddSecurityGroupsTable(ref doc, ad, sqlDomain, Survey.Model.Survey.InFormModule.NA);
                PciEvidence.ApplyBlueTableStyle(tbl);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            


            #endregion
        }
    }
}
