/*
 * Builds a security-assessment slide deck with the Independentsoft presentation API and writes it
 * to a stream or returns it as bytes. GenerateAssessmentDocument creates one shared layout and
 * slide master, then appends slides in a fixed order: title, agenda, external and outbound
 * results, policy compliance, a risk and issue score slide, one or two review slides per new
 * issue, and next steps. The new and old assessments are each turned into a sorted issue list.
 * Both lists feed the score slide, but only the new list drives the per-issue slides. Chart style
 * follows the report style's chart quality, and every builder shares the static ResourceCount
 * counter for element IDs. The master is attached and the slide size set only after all slides
 * exist, just before saving.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// All members are static. ResourceCount and osColors are therefore shared by every report
    /// generated in the same process, and no instance state carries between calls.
    /// </summary>
    public class SAMPowerPoint
    {
        /// <summary>
        /// Character position at which a long UnrestrictedSystemControlPorts issue text is cut
        /// across two slides. The caller tests with a strict greater-than, so a text of exactly 564
        /// characters still fits on one slide.
        /// </summary>
        private static int UnrestrictedSystemControlPortsSplitIndex = 564;
        /// <summary>
        /// Category passed with every key to IL8NHelper._getstring, so all slide text in this class
        /// is looked up under this one group.
        /// </summary>
        private static string category = "SecurityAssessmentPowerPoint";
        /// <summary>
        /// Running counter for element IDs and table names. It is incremented before each use and
        /// never reset, so IDs keep growing across reports generated in the same process, and
        /// concurrent generations share it.
        /// </summary>
        private static int ResourceCount = 0;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Public mutable map shared process-wide. It starts empty.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        /// <summary>
        /// Wrapper that renders the deck into an in-memory stream and returns its contents.
        /// GenerateAssessmentDocument catches its own exceptions, so a failure yields whatever
        /// bytes were written before it, possibly an empty array, rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment newData, Issue.ReportParameterCollection reportParameterCollection, SecurityAssessment oldData, OpenVasBuilder newOpenVasBuilder, OpenVasBuilder oldOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> newWifiScans, List<WifiScan> oldWifiScans, List<global::NetworkAssessment.Util.IssueDetail> newSurveyIssues, List<global::NetworkAssessment.Util.IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {

            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, newData, reportParameterCollection, oldData, newOpenVasBuilder, oldOpenVasBuilder, internalScans, oldInternalScans, newWifiScans, oldWifiScans, newSurveyIssues, oldSurveyIssues, newIssueExceptionWorksheet, oldIssueExceptionWorksheet);

            // ToArray copies the whole buffer up to the stream's length regardless of the current
            // position, so no rewind is needed after Save.
            return outStream.ToArray();
        }

        /// <summary>
        /// Builds the whole presentation and saves it to outStream. Every step runs inside one try
        /// block. Any exception from data access, chart rendering or saving ends generation, is
        /// written to the console and is not rethrown.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment newData, Issue.ReportParameterCollection reportParameterCollection, SecurityAssessment oldData, OpenVasBuilder newOpenVasBuilder, OpenVasBuilder oldOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> newWifiScans, List<WifiScan> oldWifiScans, List<global::NetworkAssessment.Util.IssueDetail> newSurveyIssues, List<global::NetworkAssessment.Util.IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            try
            {

                Presentation presentation = new Presentation();
                OfficeWordAPIUtil w = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cw = new ChartsAndGraphs(theme);

                //Layout Slide
                SlideLayout layout1 = new SlideLayout();
                // Each call to GetLayoutCommonSlideData advances ResourceCount, so the layout and
                // the master each get their own group-shape ID.
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                SlideMaster slideMaster = new SlideMaster();
                slideMaster.CommonSlideData = GetLayoutCommonSlideData();
                // layout1 is the single layout every slide points to. It reaches the package
                // through slideMaster, which is attached to the presentation only after all slides
                // are built.
                slideMaster.Layouts.Add(layout1);
                slideMaster.TextStyles = new SlideMasterTextStyles();
                slideMaster.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // Master title size is set to 44, the same size the slide builders pass for their
                // own title paragraphs.
                slideMaster.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                // Slides appear in the order they are added, so the order of the builder calls
                // below is the deck order.
                TitleSlide(presentation, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy);

                //table of contents
                AgendaSlide(presentation, layout1);

                //SECURITY-EXTERNAL & OUTBOUND
                //summary slide SecurityExternalOutboundSlide
                SecurityExternalOutboundSlide(presentation, layout1, newData, newOpenVasBuilder, reportStyle);

                //SECURITY - POLICY COMPLIANCE
                //summary slide
                SecurityPolicyComplianceSlide(presentation, layout1, newData, reportStyle);

                //SECURITY/ RISK AND ISSUE SCORE        
                List<global::NetworkAssessment.Util.IssueDetail> newIssueList = new List<global::NetworkAssessment.Util.IssueDetail>();
                // Both lists start empty. When one side has no data, the score slide still
                // receives a non-null list and treats it as having no issues.
                List<global::NetworkAssessment.Util.IssueDetail> oldIssueList = new List<global::NetworkAssessment.Util.IssueDetail>();


                // With no new assessment, newIssueList stays empty. The score slide then shows no
                // new risk score, and no issue review slides are produced.
                if (newData != null)
                {
                    // Collects the scored issues for the new assessment from the assessment, the
                    // OpenVas builder, the internal scans, the wifi scans and the exception
                    // worksheet. The last argument is passed as null.
                    newIssueList = NetworkAssessment.Reports.SecurityAssessmentReports.Util.SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(newData, reportParameterCollection, newOpenVasBuilder, internalScans, newWifiScans, newIssueExceptionWorksheet, null);

                    //Addition of survey issues to powerpoint report
                    if (newSurveyIssues != null)
                    {
                        // Survey issues are appended before sorting so the comparer places them
                        // among the computed issues instead of leaving them at the end.
                        newIssueList.AddRange(newSurveyIssues);
                    }

                    //Sorting the new issue list after survey issues are added in to ensure all issues are ordered by score even if issue order changes
                    newIssueList.Sort(new IssueDetailComparer());
                    // Sort uses IssueDetailComparer's order and Reverse flips it, so the list runs
                    // from the comparer's greatest item to its least, and the review slides follow
                    // that order. List.Sort is not stable, so items that compare equal can land in
                    // any relative order.
                    newIssueList.Reverse();
                }

                // oldData itself is dereferenced here, so it must be non-null. Old issues are
                // built only when its ad member is set; otherwise oldIssueList stays empty and
                // only the new score appears on the score slide.
                if (oldData.ad != null)
                {
                    oldIssueList = NetworkAssessment.Reports.SecurityAssessmentReports.Util.SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet, null);

                    //Addition of survey issues to powerpoint report
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }

                    //Sorting the old issue list after survey issues are added in to ensure all issues are ordered by score even if issue order changes
                    oldIssueList.Sort(new IssueDetailComparer());
                    oldIssueList.Reverse();
                }

                // Legacy and Standard2D both pass false for is3D, and Transparent3D passes true.
                // For any other chart quality value, no risk and issue score slide is added at
                // all.
                if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, newIssueList, oldIssueList, true, reportStyle);
                }

                //Issue Review Slides per issue
                foreach (global::NetworkAssessment.Util.IssueDetail issue in newIssueList)
                {
                    //handling of issues that need to be split into two slides 
                    //due to the length of the text running off the slides
                    if (issue.IssueCodeId.Equals("SecurityIssueType.UnrestrictedSystemControlPorts") && issue.Issue != null && issue.Issue.Length > UnrestrictedSystemControlPortsSplitIndex)
                    {
                        // Example: a 1000-character UnrestrictedSystemControlPorts text puts
                        // characters 0 to 563 plus "..." on the first slide, and "... " plus the
                        // remaining 436 characters on the second. The null test above guards the
                        // Length check, and both split builders read Issue again without testing
                        // it.
                        IssueSlideSplitFirst(presentation, layout1, issue, UnrestrictedSystemControlPortsSplitIndex);
                        IssueSlideSplitSecond(presentation, layout1, issue, UnrestrictedSystemControlPortsSplitIndex);
                    }
                    else
                    {
                        //Security Issues
                        IssueSlide(presentation, layout1, issue);
                    }
                }

                //NEXT STEPS
                NextStepsSlide(presentation, layout1);

                // The master holding layout1 is attached after all slides, each of which already
                // references layout1.
                presentation.SlideMasters.Add(slideMaster);
                // 9144000 by 6858000 EMUs is 10 by 7.5 inches at 914400 EMUs per inch, matching
                // the 4:3 screen type. The notes page uses the same size.
                presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen4x3);
                presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000);

                // Nothing reaches outStream before this call. An exception in any slide builder
                // therefore leaves the stream untouched, while a failure inside Save can leave it
                // partly written.
                presentation.Save(outStream);

            }
            catch (Exception e)
            {
                // The exception is only printed. Callers can tell failure only from empty or
                // incomplete output.
                System.Console.WriteLine(e);
            }

        }

        /// <summary>
        /// Creates the minimal shape tree used for both the layout and the master: one empty group
        /// shape with a new group transform and a fresh ID taken from ResourceCount.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = (++ResourceCount).ToString();
            groupShape.Name = "layout";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            return commonSlideData;
        }

        /// <summary>
        /// Title slide with a fixed heading in one text box, and the prepared-for and prepared-by
        /// labels and values in a second box below it. preparedFor and preparedBy come straight
        /// from the report style.
        /// </summary>
        private static void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy)
        {
            GroupShape shapeTree = new GroupShape();
            // Each slide builder gives its root group the ID 1. Shape IDs in a presentation slide
            // only have to be unique within that slide.
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();


            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S1", "Security Assessment"), TextAlignmentType.Left, 48, false, false, false, "");
            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S2", "Prepared For") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Left, 24, false, false, false, "disabled");
            TextParagraph paragraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S3", "Prepared By") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph paragraph5 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Left, 24, false, false, false, "disabled");

            // The heading box spans 2.33 to 3.94 (2.33 + 1.61) vertically and ends above the
            // details box, which starts at 4.25, so the two do not overlap.
            Independentsoft.Office.Presentation.Drawing.Shape shape5 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, .75, 2.33, 8.5, 1.61);
            shapeTree.Elements.Add(shape5);
            
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2, paragraph3, paragraph4, paragraph5 }, 1.5, 4.25, 7, 1.92);
            shapeTree.Elements.Add(shape1);
            
            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            // Every slide gets speaker-notes text. The issue slides and the next-steps slide use
            // their own note keys.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S11", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Agenda slide: a title box plus one list box. Paragraph levels give the outline, with
        /// External &amp; Outbound and Policy Compliance indented one step further under Security.
        /// </summary>
        private static void AgendaSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();


            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S4", "Agenda"), TextAlignmentType.Left, 44, false, false, false, "");

            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S5", "Security"), TextAlignmentType.Center, 32, false, false, false, "");
            // Type2 marks top-level agenda entries and Type3 marks the two entries nested under
            // Security. The entries mirror the order in which GenerateAssessmentDocument adds
            // slides.
            paragraph1.Level = TextIndentLevelType.Type2;
            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S6", "External & Outbound"), TextAlignmentType.Center, 32, false, false, false, "");
            paragraph2.Level = TextIndentLevelType.Type3;
            TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Policy Compliance"), TextAlignmentType.Center, 32, false, false, false, "");
            paragraph3.Level = TextIndentLevelType.Type3;
            TextParagraph paragraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S8", "Risk and Issue Score"), TextAlignmentType.Center, 32, false, false, false, "");
            paragraph4.Level = TextIndentLevelType.Type2;
            TextParagraph paragraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S9", "Issue Review"), TextAlignmentType.Center, 32, false, false, false, "");
            paragraph5.Level = TextIndentLevelType.Type2;
            TextParagraph paragraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S10", "Next Steps"), TextAlignmentType.Center, 32, false, false, false, "");
            paragraph6.Level = TextIndentLevelType.Type2;

            Independentsoft.Office.Presentation.Drawing.Shape shape0 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape0);
            
            // The list box starts at 1.75, just below the title box, which runs from 0.30 to 1.55
            // (0.30 + 1.25).
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph> { paragraph1, paragraph2, paragraph3, paragraph4, paragraph5, paragraph6 }, .5, 1.75, 9.00, 4.95);
            shapeTree.Elements.Add(shape1);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S11", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// External and outbound slide. The OpenVas builder draws the external scan results table
        /// on the left. A bar chart of unrestricted-site percentages per category goes on the
        /// right, or the text Unidentified when there are no categories. Both data and
        /// openVasBuilder must be non-null.
        /// </summary>
        private static void SecurityExternalOutboundSlide(Presentation presentation, SlideLayout layout1, SecurityAssessment data, OpenVasBuilder openVasBuilder, IReportStyle _reportStyle)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S18", "Security - External & Outbound"), TextAlignmentType.Left, 44, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape0 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape0);

            // Per-category percentages. An empty dictionary selects the Unidentified text instead
            // of a chart.
            SortedDictionary<string, double> domainCategoryToPercent = data.GetSiteCategoryRestrictionPcts();

            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S19", "External Scan Results"), TextAlignmentType.Left, 18, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, 0, 1.14, 3.83, .40);
            shapeTree.Elements.Add(shape1);

            //Table1
            openVasBuilder.AddSecurityAssessmentPptExternalScanResultsTable(shapeTree, ++ResourceCount, .1, 1.7);

            // The scan table was just added to shapeTree with the next ResourceCount value as its
            // ID, anchored at 0.1, 1.7 under the left heading. This heading starts the right-hand
            // column at x = 5.
            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S20", "Content Filtering Assessment"), TextAlignmentType.Left, 18, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2 }, 5, 1.14, 3.83, .40);
            shapeTree.Elements.Add(shape2);

            //Image (chart)
            if (domainCategoryToPercent.Count == 0)
            {
                // Size 16 keeps this fallback below the heading's 18.
                TextParagraph cat1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S49", "Unidentified"), TextAlignmentType.Left, 16, false, false, false, "");
                Independentsoft.Office.Presentation.Drawing.Shape shapeCAT1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { cat1 }, 5.00, 1.70, 3.83, .40);
                shapeTree.Elements.Add(shapeCAT1);
            }
            else
            {
                // Modernization settings are built only when the global flag is on. Otherwise null
                // is passed and the chart helper gets no extra settings.
                ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
                }
                // Legacy uses BarChartPercent, while Standard2D and Transparent3D use
                // BarChartPercentBigger with the 3D flag false or true. All three place the
                // picture at the same position and size. Any other chart quality adds no chart,
                // leaving the heading with nothing under it.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercent(domainCategoryToPercent, "% " + IL8NHelper._getstring(category, "S45", "Tested Sites Unrestricted"), "", new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 4.20, 1.70, 5.80, 2.36, System.Drawing.Color.White);
                    // The bitmap has to stay valid until GetPicture returns. It is disposed right
                    // after that call and before the picture element is added to the tree.
                    businessCat.Dispose();
                    shapeTree.Elements.Add(pictureBusinessCat);
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // Same placement as the Legacy branch. Only the chart helper and the 3D flag
                    // change.
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercentBigger(domainCategoryToPercent, "% " + IL8NHelper._getstring(category, "S45", "Tested Sites Unrestricted"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 4.20, 1.70, 5.80, 2.36, System.Drawing.Color.White);
                    businessCat.Dispose();
                    shapeTree.Elements.Add(pictureBusinessCat);
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercentBigger(domainCategoryToPercent, "% " + IL8NHelper._getstring(category, "S45", "Tested Sites Unrestricted"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 4.20, 1.70, 5.80, 2.36, System.Drawing.Color.White);
                    businessCat.Dispose();
                    shapeTree.Elements.Add(pictureBusinessCat);
                }
            }

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S11", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }
        
        /// <summary>
        /// Builds a two-column Policy and Setting table from every password-policy section of every
        /// domain that GetDomainsWithPolicies returns, placed at the lower left of the policy
        /// slide. Rows from several domains follow one another with no domain label between them.
        /// </summary>
        private static void PasswordPolicyTableBigger(GroupShape shapeTree, SecurityAssessment data)
        {
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            // Column widths 2.01 + 2.64 add up to the 4.65-inch frame width set below.
            table.Grid.Columns.Add(new TableGridColumn(new Unit(2.01, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Unit(2.64, UnitType.Inch)));

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame2 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            // Pre-increment yields a new ID, and the same value names the frame. For example, a
            // counter at 6 gives ID 7 and the name table7.
            graphicFrame2.ID = (++ResourceCount).ToString();
            graphicFrame2.Name = "table" + ResourceCount;
            graphicFrame2.GraphicObject = table;

            Unit width = new Unit(4.65, UnitType.Inch);
            Unit height = new Unit(2.72, UnitType.Inch);
            Unit offsetX = new Unit(.21, UnitType.Inch);
            Unit offsetY = new Unit(5.10, UnitType.Inch);

            graphicFrame2.Transform2D = new Independentsoft.Office.Presentation.Drawing.Transform2D();
            graphicFrame2.Transform2D.Offset = new Offset(offsetX, offsetY);
            graphicFrame2.Transform2D.Extents = new Extents(width, height);

            // Header row: the bold flag is true only here, and FillRow applies the header
            // background.
            Row row1 = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(category, "S21", "Policy"), IL8NHelper._getstring(category, "S22", "Setting") }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, true, false, false, "tablecolor");
            OfficeWordAPIUtil.FillRow(row1, "tablebackground");

            Dictionary<string, ComputerSecurityAssessment> computerNameToAssessmentV1s = data.GetDomainsWithPolicies();
            foreach (ComputerSecurityAssessment ComputerSecurityAssessmentV1 in computerNameToAssessmentV1s.Values)
            {
                foreach (SecurityReportTableSection section in ComputerSecurityAssessmentV1.defaultDomainPolicySections)
                {
                    // Names are matched by upper-casing and searching for the substring, so any
                    // section whose name contains "password policy" in any letter case qualifies.
                    if (section.sectionName.ToUpper().Contains("PASSWORD POLICY"))
                    {
                        foreach (SecurityReportTable currentTable in section.tableList)
                        {
                            foreach (List<string> row in currentTable.tableRows)
                            {
                                // Only the first two cells of each row are shown, and null rows or
                                // rows with fewer than two cells are skipped. Three alignments are
                                // supplied for the two cells.
                                if (row != null && row.Count > 1)
                                {
                                    Row r = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { row[0], row[1] }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false, false, "tabletext");
                                }
                            }
                        }
                    }
                }
            }

            // The frame is put on the slide before the fallback row below is appended. That row
            // still lands in the same table object the frame references.
            shapeTree.Elements.Add(graphicFrame2);

            // The Unidentified row appears only when no domain has policies. When domains exist
            // but none yields a matching row, the table holds only the header row.
            if (computerNameToAssessmentV1s.Values.Count == 0)
            {
                Row row = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(category, "S49", "Unidentified"), "" }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false, false, "");
            }

        }

        /// <summary>
        /// Same construction as PasswordPolicyTableBigger, but it reads sections whose names
        /// contain ACCOUNT LOCKOUT POLICY and sits on the right. Here the fallback row is added
        /// before the frame is placed on the slide.
        /// </summary>
        private static void AccountLockoutPolicyTableBigger(GroupShape shapeTree, SecurityAssessment data)
        {
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            table.Grid.Columns.Add(new TableGridColumn(new Unit(2.01, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Unit(2.64, UnitType.Inch)));

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame4 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            graphicFrame4.ID = (++ResourceCount).ToString();
            graphicFrame4.Name = "table" + ResourceCount;
            graphicFrame4.GraphicObject = table;

            Unit width = new Unit(4.65, UnitType.Inch);
            Unit height = new Unit(2.72, UnitType.Inch);
            // The left table starts at 0.21 and is 4.65 wide, so it ends at 4.86. This frame at
            // 5.27 leaves a 0.41 gap between the two tables.
            Unit offsetX = new Unit(5.27, UnitType.Inch);
            Unit offsetY = new Unit(5.10, UnitType.Inch);

            graphicFrame4.Transform2D = new Independentsoft.Office.Presentation.Drawing.Transform2D();
            graphicFrame4.Transform2D.Offset = new Offset(offsetX, offsetY);
            graphicFrame4.Transform2D.Extents = new Extents(width, height);

            Row row1 = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(category, "S21", "Policy"), IL8NHelper._getstring(category, "S22", "Setting") }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, true, false, false, "tablecolor");
            OfficeWordAPIUtil.FillRow(row1, "tablebackground");

            Dictionary<string, ComputerSecurityAssessment> computerNameToAssessmentV1s = data.GetDomainsWithPolicies();
            foreach (ComputerSecurityAssessment ComputerSecurityAssessmentV1 in computerNameToAssessmentV1s.Values)
            {
                foreach (SecurityReportTableSection section in ComputerSecurityAssessmentV1.defaultDomainPolicySections)
                {
                    if (section.sectionName.ToUpper().Contains("ACCOUNT LOCKOUT POLICY"))
                    {
                        foreach (SecurityReportTable currentTable in section.tableList)
                        {
                            foreach (List<string> row in currentTable.tableRows)
                            {
                                if (row != null && row.Count > 1)
                                {
                                    // Data rows here pass an empty string as the last argument,
                                    // where the password table passes tabletext.
                                    Row r = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { row[0], row[1] }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false, false, "");
                                }
                            }
                        }
                    }
                }
            }

            if (computerNameToAssessmentV1s.Values.Count == 0)
            {
                Row row = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(category, "S49", "Unidentified"), "" }, new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false, false, "");
            }

            shapeTree.Elements.Add(graphicFrame4);


        }

        /// <summary>
        /// Policy compliance slide: a bar chart of policy consistency across the top, with the
        /// password and account lockout tables side by side below it. When consistency data is
        /// empty, only the Unidentified text is shown and neither table is drawn.
        /// </summary>
        private static void SecurityPolicyComplianceSlide(Presentation presentation, SlideLayout layout1, SecurityAssessment data, IReportStyle _reportStyle)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S25", "Security - Policy Compliance"), TextAlignmentType.Left, 44, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape9 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, .80);
            shapeTree.Elements.Add(shape9);

            //Table1 old way
            Dictionary<string, int> policyConsistencyPcts = data.GetPolicyConsistency();
            // The integer values are copied into a SortedDictionary of doubles, the type the chart
            // helpers take. This also orders entries by key. Add cannot hit a duplicate key
            // because the source is itself a dictionary.
            SortedDictionary<string, double> policyConcistencyDoubles = new SortedDictionary<string, double>();
            foreach (KeyValuePair<string, int> entry in policyConsistencyPcts)
            {
                policyConcistencyDoubles.Add(entry.Key, entry.Value);
            }

            if (policyConcistencyDoubles.Count == 0)
            {
                // Size 8 here, unlike the 16 used for the same fallback text on the external
                // slide.
                TextParagraph noData = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S49", "Unidentified"), TextAlignmentType.Left, 8, false, false, false, "");
                Independentsoft.Office.Presentation.Drawing.Shape shapeViol = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { noData }, 1.25, 2.50, 6.08, 2.39);
                shapeTree.Elements.Add(shapeViol);
            }
            else
            {
                //Image slide 1
                ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
                }
                // The three branches differ only in the chart helper and the 3D flag. Headings and
                // both tables are added inside each branch, so any other chart quality leaves the
                // slide with just its title.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercent(policyConcistencyDoubles, "% " + IL8NHelper._getstring(category, "S26", "Policy Consistency"), "", new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    // The chart box spans x from 0 to 10.00 and y from 1.10 to 4.62 (1.10 + 3.52).
                    // The table headings are placed at 4.51.
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 0.00, 1.10, 10.00, 3.52, System.Drawing.Color.White);
                    shapeTree.Elements.Add(pictureBusinessCat);
                    businessCat.Dispose();

                    //Table 2 & 3 old way
                    TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S27", "Password Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape11 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, .81, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape11);
                    // Each table helper adds its own graphic frame to shapeTree and advances
                    // ResourceCount.
                    PasswordPolicyTableBigger(shapeTree, data);

                    TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S28", "Account Lockout Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2 }, 5.93, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape12);
                    AccountLockoutPolicyTableBigger(shapeTree, data);
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercentBigger(policyConcistencyDoubles, "% " + IL8NHelper._getstring(category, "S26", "Policy Consistency"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 0.00, 1.10, 10.00, 3.52, System.Drawing.Color.White);
                    shapeTree.Elements.Add(pictureBusinessCat);
                    businessCat.Dispose();

                    //Table 2 & 3 old way
                    TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S27", "Password Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape11 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, .81, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape11);
                    PasswordPolicyTableBigger(shapeTree, data);

                    TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S28", "Account Lockout Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2 }, 5.93, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape12);
                    AccountLockoutPolicyTableBigger(shapeTree, data);
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap businessCat = ChartsAndGraphs.BarChartPercentBigger(policyConcistencyDoubles, "% " + IL8NHelper._getstring(category, "S26", "Policy Consistency"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                    Independentsoft.Office.Presentation.Drawing.Picture pictureBusinessCat = OfficeWordAPIUtil.GetPicture(businessCat, 0.00, 1.10, 10.00, 3.52, System.Drawing.Color.White);
                    shapeTree.Elements.Add(pictureBusinessCat);
                    businessCat.Dispose();

                    //Table 2 & 3 old way
                    TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S27", "Password Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape11 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, .81, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape11);
                    PasswordPolicyTableBigger(shapeTree, data);

                    TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S28", "Account Lockout Policy"), TextAlignmentType.Left, 18, false, false, false, "");
                    Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2 }, 5.93, 4.51, 3.33, .40);
                    shapeTree.Elements.Add(shape12);
                    AccountLockoutPolicyTableBigger(shapeTree, data);
                }
                
            }

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S11", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Risk and issue score slide: a risk meter image built from up to two risk scores, new
        /// first and then old, plus a combined issue bar chart comparing the new and old issue
        /// lists. Empty issue lists are turned into null before they reach IssueUtil.GetIssueList.
        /// </summary>
        private static void RiskAndIssueScoreSlideNew(Presentation presentation, SlideLayout layout1, SecurityAssessment newData, SecurityAssessment oldData, List<global::NetworkAssessment.Util.IssueDetail> newIssueList, List<global::NetworkAssessment.Util.IssueDetail> oldIssueList, bool is3D, IReportStyle _reportStyle)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            List<int> riskScoreList = new List<int>();
            List<global::NetworkAssessment.Util.IssueDetail> newIssues = new List<global::NetworkAssessment.Util.IssueDetail>();
            List<global::NetworkAssessment.Util.IssueDetail> oldIssues = new List<global::NetworkAssessment.Util.IssueDetail>();

            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S29", "Risk and Issue Score"), TextAlignmentType.Left, 44, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph1 }, .50, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape1);

            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S48", "Risk Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2 }, 3.00, 1.64, 3.83, .40);
            shapeTree.Elements.Add(shape2);

            TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S50", "Issue Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Independentsoft.Office.Presentation.Drawing.Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph3 }, 3.00, 4.88, 3.83, .40);
            shapeTree.Elements.Add(shape3);

            //Risk Meter
            if (newIssueList.Count > 0)
            {
                // riskScoreList gets the new score first and the old one second, so with both
                // lists non-empty it holds [new, old]. With only the old list non-empty, it holds
                // just the old score at index 0.
                int newRisk = Issue.CalculateRiskScore(newIssueList);
                riskScoreList.Add(newRisk);
                // A non-empty list is passed on as is. An empty one becomes null in the else
                // branch.
                newIssues = newIssueList;
            }
            else
                newIssues = null;

            if (oldIssueList.Count > 0)
            {
                int oldRisk = Issue.CalculateRiskScore(oldIssueList);
                riskScoreList.Add(oldRisk);
                oldIssues = oldIssueList;
            }
            else
                oldIssues = null;

            // The meter image is built from the score list and both meter flags. Its placement
            // below depends on the 2020 flag and on how many scores were collected.
            Bitmap r = RiskMeterUtil.GetRiskMeterImage(riskScoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            if(!OfficeWordAPIUtil.Risk_Meter2020)
            { 
                Independentsoft.Office.Presentation.Drawing.Picture risk = OfficeWordAPIUtil.GetPicture(r, .59, 2.07, 8.95, 2.77, System.Drawing.Color.White);
                shapeTree.Elements.Add(risk); }
            else
            {
                // With the 2020 meter, the picture is 2.77 high when both scores are present and
                // 1.76 otherwise, including when the list is empty. The older meter always uses
                // 2.77.
                if (riskScoreList.Count == 2)
                {
                    Independentsoft.Office.Presentation.Drawing.Picture risk = OfficeWordAPIUtil.GetPicture(r, .59, 2.07, 8.95, 2.77, System.Drawing.Color.White);
                    shapeTree.Elements.Add(risk);
                }
                else
                {
                    Independentsoft.Office.Presentation.Drawing.Picture risk = OfficeWordAPIUtil.GetPicture(r, .59, 2.07, 8.95, 1.76, System.Drawing.Color.White);
                    shapeTree.Elements.Add(risk);
                }
            }
            //Combined Issue Bar Graph
            
            SortedDictionary<int, List<IssueObj>> issueList = IssueUtil.GetIssueList(newIssues, oldIssues);
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
            }
            // The combined issue data, built from the new and old lists, is drawn by one of three
            // branches. Any other chart quality leaves the slide without the issue chart.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issue = ChartsAndGraphs.IssueBarGraph(issueList, IL8NHelper._getstring(category, "S51", "Overall Weighted Issue Score"), extraChartSettingsReportModernization);
                // The height passed follows the bitmap's pixel height. For a 192-pixel bitmap,
                // this Legacy branch gives 0.75 * 192 * 3 / 144 = 3.0, while the other two
                // branches give 0.75 * 192 / 144 = 1.0.
                Independentsoft.Office.Presentation.Drawing.Picture colIssue = OfficeWordAPIUtil.GetPicture(issue, 0, 5.28, 10.00, .75 * issue.Height * 3.0 / 144.0, System.Drawing.Color.White);
                shapeTree.Elements.Add(colIssue);
                // Disposed only after GetPicture has used the bitmap.
                issue.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // This branch receives is3D as passed in, which GenerateAssessmentDocument sets to
                // false for Standard2D and true for Transparent3D. The Legacy helper takes no 3D
                // flag.
                Bitmap issue = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S51", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                Independentsoft.Office.Presentation.Drawing.Picture colIssue = OfficeWordAPIUtil.GetPicture(issue, 0, 5.28, 10.00, .75 * issue.Height / 144.0, System.Drawing.Color.White);
                shapeTree.Elements.Add(colIssue);
                issue.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap issue = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S51", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                Independentsoft.Office.Presentation.Drawing.Picture colIssue = OfficeWordAPIUtil.GetPicture(issue, 0, 5.28, 10.00, .75 * issue.Height / 144.0, System.Drawing.Color.White);
                shapeTree.Elements.Add(colIssue);
                issue.Dispose();
            }

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Single review slide for one issue: a title run with the score, the issue text, the
        /// recommendation, an optional exception explanation, and then whatever
        /// AddIssueLineItemsToIssueReviewSlide adds. A non-empty MitigationReason strikes through
        /// the score and the recommendation and adds the explanation paragraph.
        /// </summary>
        private static void IssueSlide(Presentation presentation, SlideLayout layout1, global::NetworkAssessment.Util.IssueDetail issueDetail)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S34", "Issue Review"), TextAlignmentType.Left, 44, false, false, false, "");
            TextRun r00 = OfficeWordAPIUtil.GetTextRun((issueDetail.Title + " ("), 20, true, true, false, "");
            // Example: a Score of 40 renders as "Title (40 pts)" across three runs, so only the
            // middle run, the score, can be struck through.
            TextRun r01 = OfficeWordAPIUtil.GetTextRun((issueDetail.Score.ToString() + " " + IL8NHelper._getstring(category, "S52", "pts")), 20, true, true, false, "");

            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                r01.Strike = TextStrikeType.Type1;
            }
            TextRun r02 = OfficeWordAPIUtil.GetTextRun(")", 20, true, true, false, "");
            TextParagraph issueTitle = new TextParagraph();
            issueTitle.Content.Add(r00);
            issueTitle.Content.Add(r01);
            issueTitle.Content.Add(r02);

            TextRun r10 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S35", "Issue") + ": ", 20, true, true, false, "");
            // Issue text uses size 24, while the recommendation text below uses 20.
            TextRun r11 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue, 24, false, false, false, "");
            // The paragraph starts empty and receives the label run and the value run, so the bold
            // label and the plain text share one paragraph.
            TextParagraph issueDescription = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            issueDescription.Content.Add(r10);
            issueDescription.Content.Add(r11);

            TextRun r20 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S36", "Recommendation") + ": ", 20, true, true, false, "");
            TextRun r21 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 20, false, false, false, "");
            TextParagraph issueRecommendation = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            issueRecommendation.Content.Add(r20);
            issueRecommendation.Content.Add(r21);

            if(!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                r21.Strike = TextStrikeType.Type1;
            }

            Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape12);

            //Create list of text paragraphs for the issue review slide. 
            List<TextParagraph> textParagraphList = new List<TextParagraph> { issueTitle, issueDescription, issueRecommendation };

            // The exception paragraph goes after the recommendation and before any line items,
            // which fixes its place in the list.
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                TextRun r30 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S53", "Exception Explanation") + ": ", 20, true, true, false, "");
                TextRun r31 = OfficeWordAPIUtil.GetTextRun((issueDetail.MitigationReason), 24, false, false, false, "");
                TextParagraph exceptionNote = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
                exceptionNote.Content.Add(r30);
                exceptionNote.Content.Add(r31);

                textParagraphList.Add(exceptionNote);
            }
            // Line items come last. The paragraphs and the list are passed by ref with a count of
            // 15, so the helper may change or replace them, and the list shape must be built only
            // after this call.
            Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref issueDescription, ref issueRecommendation, ref textParagraphList, 15);

            // The list box starts at 1.75, below the Issue Review title box, which ends at 1.55.
            Independentsoft.Office.Presentation.Drawing.Shape shape13 = OfficeWordAPIUtil.GetListShape(textParagraphList, .50, 1.75, 9.00, 4.95);
            shapeTree.Elements.Add(shape13);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S37", "This is an issue slide.  One is create for each issue found.  Remove issues that you do not wish to highlight"));

            presentation.Slides.Add(slide1);
        }


        /// <summary>
        /// First half of a split issue: the title with its score, then the first splitIndex
        /// characters of the issue text followed by "...". The recommendation, exception and line
        /// items all go on the second slide. Issue must be longer than splitIndex for Substring to
        /// succeed, which the caller's length test ensures.
        /// </summary>
        private static void IssueSlideSplitFirst(Presentation presentation, SlideLayout layout1, global::NetworkAssessment.Util.IssueDetail issueDetail, int splitIndex)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S34", "Issue Review"), TextAlignmentType.Left, 44, false, false, false, "");
            TextRun r00 = OfficeWordAPIUtil.GetTextRun((issueDetail.Title + " ("), 20, true, true, false, "");
            TextRun r01 = OfficeWordAPIUtil.GetTextRun((issueDetail.Score.ToString() + " " + IL8NHelper._getstring(category, "S52", "pts")), 20, true, true, false, "");

            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                r01.Strike = TextStrikeType.Type1;
            }
            TextRun r02 = OfficeWordAPIUtil.GetTextRun(")", 20, true, true, false, "");
            TextParagraph issueTitle = new TextParagraph();
            issueTitle.Content.Add(r00);
            issueTitle.Content.Add(r01);
            issueTitle.Content.Add(r02);

            TextRun r10 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S35", "Issue") + ": ", 20, true, true, false, "");
            // Substring cuts at a fixed character count, so the break can fall in the middle of a
            // word.
            TextRun r11 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue.Substring(0, splitIndex) + "...", 24, false, false, false, "");
            TextParagraph issueDescription = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            issueDescription.Content.Add(r10);
            issueDescription.Content.Add(r11);

            Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape12);

            //Create list of text paragraphs for the issue review slide. 
            List<TextParagraph> textParagraphList = new List<TextParagraph> { issueTitle, issueDescription};

            Independentsoft.Office.Presentation.Drawing.Shape shape13 = OfficeWordAPIUtil.GetListShape(textParagraphList, .50, 1.75, 9.00, 4.95);
            shapeTree.Elements.Add(shape13);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S37", "This is an issue slide.  One is create for each issue found.  Remove issues that you do not wish to highlight"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Second half of a split issue: the rest of the issue text from splitIndex onward, then
        /// the recommendation, the optional exception explanation and the line items, matching the
        /// tail of IssueSlide. There is no title paragraph, so the title and score appear only on
        /// the first slide.
        /// </summary>
        private static void IssueSlideSplitSecond(Presentation presentation, SlideLayout layout1, global::NetworkAssessment.Util.IssueDetail issueDetail, int splitIndex)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S34", "Issue Review"), TextAlignmentType.Left, 44, false, false, false, "");
            // The continuation begins with "... " and has no Issue label, so it reads on from the
            // first slide's text.
            TextRun r10 = OfficeWordAPIUtil.GetTextRun(("... " + issueDetail.Issue.Substring(splitIndex)), 24, false, false, false, "");
            TextParagraph issueDescription = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            issueDescription.Content.Add(r10);

            TextRun r20 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S36", "Recommendation") + ": ", 20, true, true, false, "");
            TextRun r21 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 20, false, false, false, "");
            TextParagraph issueRecommendation = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            issueRecommendation.Content.Add(r20);
            issueRecommendation.Content.Add(r21);
            if(!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                r21.Strike = TextStrikeType.Type1;
            }

            Independentsoft.Office.Presentation.Drawing.Shape shape12 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape12);

            //Create list of text paragraphs for the issue review slide. 
            List<TextParagraph> textParagraphList = new List<TextParagraph> { issueDescription, issueRecommendation };

            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                TextRun r30 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S53", "Exception Explanation") + ": ", 20, true, true, false, "");
                TextRun r31 = OfficeWordAPIUtil.GetTextRun((issueDetail.MitigationReason), 24, false, false, false, "");
                TextParagraph exceptionNote = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
                exceptionNote.Content.Add(r30);
                exceptionNote.Content.Add(r31);

                textParagraphList.Add(exceptionNote);
            }
            // Same line-item call as in IssueSlide, except that issueDescription now holds only
            // the continuation text.
            Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref issueDescription, ref issueRecommendation, ref textParagraphList, 15);

            Independentsoft.Office.Presentation.Drawing.Shape shape13 = OfficeWordAPIUtil.GetListShape(textParagraphList, .50, 1.75, 9.00, 4.95);
            shapeTree.Elements.Add(shape13);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S37", "This is an issue slide.  One is create for each issue found.  Remove issues that you do not wish to highlight"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Closing slide with a fixed list of five steps that does not depend on assessment data,
        /// all at one indent level.
        /// </summary>
        private static void NextStepsSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph paragraph0 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S38", "Next Steps"), TextAlignmentType.Left, 44, false, false, false, "");

            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S39", "Agree on List of Issues to Resolve"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S41", "Present Project Estimates and Costs"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S42", "Establish Timelines"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S43", "Set Milestones"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S44", "Get Signoff to Begin Work"), TextAlignmentType.Center, 32, false, false, false, "");
            // All five entries use Type2, the same level the agenda uses for its top entries.
            paragraph1.Level = TextIndentLevelType.Type2;
            paragraph2.Level = TextIndentLevelType.Type2;
            paragraph3.Level = TextIndentLevelType.Type2;
            paragraph4.Level = TextIndentLevelType.Type2;
            paragraph5.Level = TextIndentLevelType.Type2;

            Independentsoft.Office.Presentation.Drawing.Shape shape0 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph0 }, .5, .30, 9.00, 1.25);
            shapeTree.Elements.Add(shape0);
            
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph> { paragraph1, paragraph2, paragraph3, paragraph4, paragraph5 }, .50, 1.75, 9.00, 4.95);
            shapeTree.Elements.Add(shape1);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData1;
            slide1.Layout = layout1;
            // A period is appended to the looked-up note text.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S40", "The Next Steps lists all recommendations for all issues.  If you remove an issue, you should remove the corresponding recommendation") + ".");

            presentation.Slides.Add(slide1);
        }

    }
}
