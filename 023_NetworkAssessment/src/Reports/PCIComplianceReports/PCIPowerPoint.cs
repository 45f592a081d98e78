/*
 * Builds a PCI assessment slide deck from current and optional prior assessment data and writes it
 * to a stream. GenerateAssessmentDocument creates one shared slide layout and master, then adds
 * slides in a fixed order: title, agenda, environment, risk and issue score, one slide per issue
 * found, and next steps. The issue list comes from PCIRiskAnalysis.GetIssueDetails plus any survey
 * issues, sorted and then reversed. That list drives both the issue score chart and the per-issue
 * slides. Every slide method follows the same pattern: build a GroupShape shape tree, add shapes,
 * pictures or table frames, wrap it in CommonSlideData, attach notes and append the slide. The
 * static ResourceCount counter is shared by all calls and gives unique IDs to the layout, the
 * master and the user table frames.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    /// <summary>
    /// Static-only builder: every member is static, and the methods pass the Presentation and the
    /// shared SlideLayout between them instead of keeping per-document state.
    /// </summary>
    public class PCIPowerPoint
    {
        /// <summary>
        /// Category key passed as the first argument to every IL8NHelper._getstring call, so all
        /// slide text is looked up under the same localization group with the English text as the
        /// fallback.
        /// </summary>
        private static string category = "PCI Powerpoint";

        /// <summary>
        /// Counter shared by every call in the process and never reset in this class. Each use
        /// pre-increments it, so the first ID handed out is "1" and later IDs keep rising across
        /// documents.
        /// </summary>
        private static int ResourceCount = 0;

        public static string _defaultFontName = "Calibri";
        public static Dictionary<String, Color> osColors = new Dictionary<String, Color>();

        public static Color _customRed = Color.FromArgb(226, 41, 38);

        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        /// <summary>
        /// Entry point that builds and saves the deck. The new* arguments feed the environment
        /// slide, the risk score and the issue slides. The old* arguments only add a second risk
        /// score and a comparison series to the issue chart. Issue slides are made only for the new
        /// issues. Nothing is written to outStream unless every slide is built without throwing.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme,
                                                      IReportStyle reportStyle,
                                                      System.IO.Stream outStream,
                                                      AssessmentData newData,
                                                      AssessmentData oldData,
                                                      SecurityAssessment newSa,
                                                      SecurityAssessment oldSa,
                                                      List<Survey.Model.Survey> newSurveys,
                                                      List<Survey.Model.Survey> oldSurveys,
                                                      List<WifiScan> newWifiScans,
                                                      List<WifiScan> oldWifiScans,
                                                      List<IssueDetail> newSurveyIssues,
                                                      List<IssueDetail> oldSurveyIssues,
                                                      Survey.Model.Survey newIssueExceptionWorksheet,
                                                      Survey.Model.Survey oldIssueExceptionWorksheet,
                                                      string[] savedServices,
                                                      List<OpenVas7Scan> internalScans,
                                                      List<OpenVas7Scan> oldInternalScans)
        {
            // Any exception from slide building or saving is caught and logged here. The caller
            // gets no exception and no other signal, so a failed run can leave outStream empty or
            // partly written.
            try
            {

                ChartsAndGraphs chartClass = new ChartsAndGraphs(theme);
                //create the presentation
                Presentation presentation = new Presentation();
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);

                //create and modify the layout and master
                SlideLayout layout1 = new SlideLayout();
                // The layout's shape tree takes an ID from ResourceCount. Every slide is later
                // bound to this single layout instance.
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                SlideMaster master = new SlideMaster();
                // The master gets its own CommonSlideData from a second call, so its shape tree ID
                // is one higher than the layout's, for example "1" and "2" on the first run.
                master.CommonSlideData = GetLayoutCommonSlideData();
                master.Layouts.Add(layout1);
                master.TextStyles = new SlideMasterTextStyles();
                master.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // Sets the master title style to 44, the same size the slide methods pass
                // explicitly for their page titles.
                master.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                //generate the docuemnt slide by slide
                TitleSlide(presentation, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy);
                // The slides are appended in call order, so the order of these calls is the order
                // of the finished deck. The agenda slide lists these sections as fixed text and
                // does not read from the calls.
                AgendaSlide(presentation, layout1);
                EnvironmentSlide(presentation, layout1, newData, newSurveys, reportStyle);

                // Both lists start empty rather than null, so RiskAndIssueScoreSlideNew can always
                // read .Count even when newData or oldData is null.
                List<IssueDetail> issuesFound = new List<IssueDetail>();
                List<IssueDetail> oldIssuesFound = new List<IssueDetail>();
                List<OpenVas7Scan> vulnerabilityScans = null;
                if (newData != null)
                {

                    if (newData.OpenVasBuilder != null)
                    {
                        // OpenVAS scans are used only when the builder reports scans. In that case
                        // it is cast to OpenVas7Builder, so a builder of any other type with scans
                        // would throw InvalidCastException, which the outer catch logs.
                        OpenVas7Builder openVasBuilder = newData.OpenVasBuilder.HasScans() ? (OpenVas7Builder)newData.OpenVasBuilder : null;
                        vulnerabilityScans = openVasBuilder != null ? openVasBuilder.GetScans().ToList() : null;
                    }

                    // GetIssueDetails replaces the empty list with the analysed issues. The
                    // separately supplied survey issues are appended afterwards, so both sources
                    // go through the same sort.
                    issuesFound = PCIRiskAnalysis.GetIssueDetails(newData, newSa, newSurveys, newWifiScans, vulnerabilityScans, newIssueExceptionWorksheet, savedServices, internalScans);
                    if (newSurveyIssues != null)
                    {
                        issuesFound.AddRange(newSurveyIssues);
                    }
                    // Sorting with IssueDetailComparer and then reversing yields descending
                    // comparer order. That order fixes both the issue slide sequence and the list
                    // passed to the score chart.
                    issuesFound.Sort(new IssueDetailComparer());
                    issuesFound.Reverse();

                }

                // The prior assessment goes through the same scan extraction, analysis, merge and
                // sort as the current one, using its own old* inputs. It shares savedServices with
                // the current run.
                if (oldData != null)
                {

                    List<OpenVas7Scan> historicVulnerabilityScans = null;
                    if (oldData.OpenVasBuilder != null)
                    {
                        OpenVas7Builder historicOpenVasBuilder = oldData.OpenVasBuilder.HasScans() ? (OpenVas7Builder)oldData.OpenVasBuilder : null;
                        historicVulnerabilityScans = historicOpenVasBuilder != null ? historicOpenVasBuilder.GetScans().ToList() : null;
                    }

                    oldIssuesFound = PCIRiskAnalysis.GetIssueDetails(oldData, oldSa, oldSurveys, oldWifiScans, historicVulnerabilityScans, oldIssueExceptionWorksheet, savedServices, oldInternalScans);
                    if (oldSurveyIssues != null)
                    {
                        oldIssuesFound.AddRange(oldSurveyIssues);
                    }

                    oldIssuesFound.Sort(new IssueDetailComparer());
                    oldIssuesFound.Reverse();
                }

                // Legacy and Standard2D both pass is3D = false, and Transparent3D passes true. For
                // any other ChartQuality value, no branch matches and the deck has no risk and
                // issue score slide.
                if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issuesFound, oldIssuesFound, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issuesFound, oldIssuesFound, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issuesFound, oldIssuesFound, true, reportStyle);
                }

                // One IssueSlide per entry, in the sorted order above. An empty issuesFound,
                // including the case where newData is null, yields no issue slides.
                foreach (IssueDetail issueDetail in issuesFound)
                {
                    IssueSlide(presentation, layout1, issueDetail);
                }
                NextStepsSlide(presentation, layout1);

                // The master is attached only after all slides exist. The slides reference
                // layout1, which the master already holds in its Layouts collection.
                presentation.SlideMasters.Add(master);
                // Sizes are in EMU at 914400 per inch: 9144000 x 6858000 is 10 x 7.5 inches, the
                // 4:3 on-screen format. The inch placements used by the slide methods assume this
                // 10-inch width.
                presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.OnScreen4X3);
                presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000);

                presentation.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception text, including its stack trace, goes only to ReportLogger. No
                // rethrow happens here.
                ReportLogger.Log("Error generating document: " + e);
            }
        }

        /// <summary>
        /// Builds an empty shape tree for the layout and the master. Each call takes the next
        /// ResourceCount value as the group ID, so the two callers never share an ID.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape shapeTree = new GroupShape();
            // Pre-increment means the counter is advanced before use. With ResourceCount at 0,
            // this assigns "1" and leaves the counter at 1.
            shapeTree.ID = (++ResourceCount).ToString();
            shapeTree.Name = "layout";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            return commonSlideData;
        }

        /// <summary>
        /// Cover slide: a large title plus the prepared-for and prepared-by labels with their
        /// values. PowerPointUtil.AddPreparedByShape places those two label/value pairs and
        /// receives preparedBy separately as well.
        /// </summary>
        private static void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            // Title text at size 48 with an empty color argument. The labels and values below use
            // size 20 and 24 with the "disabled" color key.
            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S1", "PCI Assessment"), TextAlignmentType.Left, 48, false, false, false, "");
            TextParagraph paraphrase1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S2", "Prepared For:"), TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph val1 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Left, 24, false, false, false, "disabled");
            TextParagraph paraphrase2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S3", "Prepared By:"), TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph val2 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Left, 24, false, false, false, "disabled");

            // Placed lower (.75, 2.33) than the .50, .30 position every other slide uses for its
            // title, which leaves the title block toward the middle of the cover.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .75, 2.33, 8.5, 1.61);
            shapeTree.Elements.Add(shape1);

            // The label and value paragraphs are only built here. Their placement on the slide is
            // left to AddPreparedByShape.
            PowerPointUtil.AddPreparedByShape(shapeTree, preparedBy, paraphrase1, val1, paraphrase2, val2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            //Add slide notes
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));

            // Appending makes this the first slide, because GenerateAssessmentDocument calls
            // TitleSlide before any other slide method.
            presentation.Slides.Add(slide);

        }

        /// <summary>
        /// Static agenda listing the four sections that follow the cover. The text does not change
        /// with the data, so it still lists Issue Review when no issue slides are generated.
        /// </summary>
        private static void AgendaSlide(Presentation presentation, SlideLayout layout1)
        {
            //create the shape tree
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S5", "Agenda"), TextAlignmentType.Left, 44, false, false, false, "");

            TextParagraph p_environment = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S6", "Environment"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph p_riskAndIssue = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S8", "Risk and Issue Score"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph p_issueReview = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S9", "Issue Review"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph p_nextSteps = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S10", "Next Steps"), TextAlignmentType.Center, 32, false, false, false, "");

            // All four entries use indent level 2 so they render as second-level list items inside
            // the list shape built below.
            p_environment.Level = TextIndentLevelType.Level2;
            p_riskAndIssue.Level = TextIndentLevelType.Level2;
            p_issueReview.Level = TextIndentLevelType.Level2;
            p_nextSteps.Level = TextIndentLevelType.Level2;

            // Title box at the standard title placement. The list box under it starts at 1.75 and
            // is 4.95 high, which ends at 6.70 on the 7.5-inch-tall slide.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .50, .30, 9, 1.25);
            shapeTree.Elements.Add(shape1);
            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { p_environment, p_riskAndIssue, p_issueReview, p_nextSteps }, .50, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S11", "Click to add notes"));

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Left-hand table of the environment slide with directory counts from
        /// data.GetSummaryInformation(). It has four section headers (Domain, Users, Security
        /// Group, Computers in Domain), each followed by its value rows. data must be non-null, or
        /// GetSummaryInformation throws.
        /// </summary>
        private static void AddSummaryTable(GroupShape shapeTree, AssessmentData data)
        {
            //create the table
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            // Column widths 3.74 + 0.93 = 4.67 inches, matching extCx below, so the grid fills the
            // frame exactly.
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(3.74, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(0.93, UnitType.Inch)));

            GraphicFrame frame = new GraphicFrame();
            // Fixed frame ID "3", unlike the user table, which takes its ID from ResourceCount.
            frame.ID = "3";
            frame.Name = "table 1";
            frame.GraphicObject = table;

            Independentsoft.Office.Unit extCx = new Independentsoft.Office.Unit(4.67, UnitType.Inch);
            Independentsoft.Office.Unit extCy = new Independentsoft.Office.Unit(4, UnitType.Inch);
            // Frame sits at 0.42, 1.67 inches. With a 4.67-inch width it ends at 5.09 inches, just
            // left of the user table that starts at 5.25.
            Independentsoft.Office.Unit offsetX = new Independentsoft.Office.Unit(.42, UnitType.Inch);
            Independentsoft.Office.Unit offsetY = new Independentsoft.Office.Unit(1.67, UnitType.Inch);

            frame.Transform2D = new Transform2D();
            frame.Transform2D.Offset = new Offset(offsetX, offsetY);
            frame.Transform2D.Extents = new Extents(extCx, extCy);

            // Fetched once and read by every value row below. The ints are formatted with ToString
            // in the current culture.
            SummaryInformation summaryInformation = data.GetSummaryInformation();


            //add the rows
            Row row1 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S12", "Domain"), "" },
               new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            // Section header row: the first cell spans both grid columns, and the second cell is
            // marked as merged into it, so the header text runs across the full table width.
            row1.Cells[0].GridSpan = 2;
            row1.Cells[1].GridSpan = 0;

            row1.Cells[0].HorizontalMerge = true;
            row1.Cells[1].HorizontalMerge = true;

            // Header rows are filled with the "tablebackground" color key, so they stand out from
            // the value rows.
            OfficeWordAPIUtil.FillRow(row1, "tablebackground");

            Row row2 = OfficeWordAPIUtil.AddRowToTable(table, 25,
            new string[] { IL8NHelper._getstring(category, "S13", "Domain Controllers"), summaryInformation.domainControllers.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row3 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S14", "Number of Organizational Units"), summaryInformation.organizationalUnits.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row4 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S15", "Users"), "" },
               new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            row4.Cells[0].GridSpan = 2;
            row4.Cells[1].GridSpan = 0;

            row4.Cells[0].HorizontalMerge = true;
            row4.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(row4, "tablebackground");

            Row row5 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { "# " + IL8NHelper._getstring(category, "S16", "Enabled"), summaryInformation.usersEnabled.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            // Last-login breakdown rows use right alignment in the label column, while the totals
            // above them are centered. This sets the sub-counts apart visually.
            Row row6 = OfficeWordAPIUtil.AddRowToTable(table, 25,
              new string[] { IL8NHelper._getstring(category, "S17", "Last Login within 30 days"), summaryInformation.usersEnabledLoginWithinLast30Days.ToString() ?? "" },
              new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            // Counts of stale logins older than 30 days use the "red" color key. The same scheme
            // applies to disabled users and computers below.
            Row row7 = OfficeWordAPIUtil.AddRowToTable(table, 25,
             new string[] { IL8NHelper._getstring(category, "S18", "Last Login older than 30 days"), summaryInformation.usersEnabledLoginOlderThanLast30Days.ToString() ?? "" },
              new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "red");

            Row row8 = OfficeWordAPIUtil.AddRowToTable(table, 25,
              new string[] { "# " + IL8NHelper._getstring(category, "S19", "Disabled"), summaryInformation.usersDisabled.ToString() ?? "" },
              new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row9 = OfficeWordAPIUtil.AddRowToTable(table, 25,
            new string[] { IL8NHelper._getstring(category, "S20", "Last Login within 30 days"), summaryInformation.usersDisabledLoginWithinLast30Days.ToString() ?? "" },
            new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row10 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S21", "Last Login older than 30 days"), summaryInformation.usersDisabledLoginOlderThanLast30Days.ToString() ?? "" },
            new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "red");

            Row row11 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S22", "Security Group"), "" },
               new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            row11.Cells[0].GridSpan = 2;
            row11.Cells[1].GridSpan = 0;

            row11.Cells[0].HorizontalMerge = true;
            row11.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(row11, "tablebackground");

            Row row12 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S23", "Groups with Users"), summaryInformation.groupsWithUsers.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row13 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { "# " + IL8NHelper._getstring(category, "S24", "Total Groups"), summaryInformation.groupsTotal.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row14 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S25", "Computers in Domain"), "" },
               new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            row14.Cells[0].GridSpan = 2;
            row14.Cells[1].GridSpan = 0;

            row14.Cells[0].HorizontalMerge = true;
            row14.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(row14, "tablebackground");

            Row row15 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S26", "Total Computers"), summaryInformation.computersTotal.ToString() ?? "" },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row16 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S27", "Last Login within 30 days"), summaryInformation.computersLoginWithinLast30Days.ToString() ?? "" },
            new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row17 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { IL8NHelper._getstring(category, "S28", "Last Login older than 30 days"), summaryInformation.computersLoginOlderThanLast30Days.ToString() ?? "" },
            new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left }, 11, false, false, false, "red");


            // The frame is added to the shape tree only after all rows exist. Rows are appended in
            // code order, so the order of these calls is the display order.
            shapeTree.Elements.Add(frame);
        }

        /// <summary>
        /// Right-hand table of the environment slide: for each of nine fixed user categories, it
        /// counts enabled and disabled accounts from the user identification worksheet. Only the
        /// surveys are read; the data argument is not used in the body.
        /// </summary>
        private static void AddEphiUserTable(GroupShape shapeTree, AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            //create the table
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            // Widths 2.38 + 1 + 1 = 4.38 inches, equal to extCx below.
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2.38, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(1, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(1, UnitType.Inch)));

            // ID and name come from the shared counter, so repeated calls give distinct frames,
            // for example "table5" after four earlier uses.
            var frame = new GraphicFrame
            {
                ID = (++ResourceCount).ToString(),
                Name = "table" + ResourceCount,
                GraphicObject = table
            };

            Independentsoft.Office.Unit extCx = new Independentsoft.Office.Unit(4.38, UnitType.Inch);
            Independentsoft.Office.Unit extCy = new Independentsoft.Office.Unit(4, UnitType.Inch);
            // Starts at 5.25 inches, to the right of the summary table. It ends at 9.63 on the
            // 10-inch slide.
            Independentsoft.Office.Unit offsetX = new Independentsoft.Office.Unit(5.25, UnitType.Inch);
            Independentsoft.Office.Unit offsetY = new Independentsoft.Office.Unit(1.67, UnitType.Inch);

            frame.Transform2D = new Transform2D
            {
                Offset = new Offset(offsetX, offsetY),
                Extents = new Extents(extCx, extCy)
            };

            RgbHexColor tableColor = new RgbHexColor
            {
                Value = "D9D9D9"
            };

            RgbHexColor tableRed = new RgbHexColor
            {
                Value = "FF0000"
            };

            //add the rows
            Row row1 = OfficeWordAPIUtil.AddRowToTable(table, 25,
               new string[] { "", IL8NHelper._getstring(category, "S29", "# Enabled Users"), IL8NHelper._getstring(category, "S30", "# Disabled Users") },
               new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Left, TextAlignmentType.Left }, 11, false, false, false, "tablecolor");

            // The first row holds the column headings with an empty top-left cell and gets the
            // header fill.
            OfficeWordAPIUtil.FillRow(row1, "tablebackground");

            // These localized labels do two jobs: they are the row captions, and they are the keys
            // that must equal a topic's Response for it to be counted.
            List<String> types = new List<string>() {IL8NHelper._getstring(category, "S52", "Employee - no CDE access"), 
                IL8NHelper._getstring(category, "S53", "Employee - CDE access"), 
                IL8NHelper._getstring(category, "S54", "Employee - POS Terminal Access Only"), 
                IL8NHelper._getstring(category, "S55", "Third Party - no CDE access"), 
                IL8NHelper._getstring(category, "S56", "Third Party - CDE access"), 
                IL8NHelper._getstring(category, "S57", "Third Party - POS Terminal Access Only"), 
                IL8NHelper._getstring(category, "S58", "Former Employee"), 
                IL8NHelper._getstring(category, "S59", "Former Third Party"), 
                IL8NHelper._getstring(category, "S60", "Service Account")};

            Dictionary<String, int> enabledDict = new Dictionary<string, int>();
            Dictionary<String, int> disabledDict = new Dictionary<string, int>();

            // Every category starts at 0 in both dictionaries. This guarantees the lookups in the
            // rendering loop below never miss, and categories with no users still show 0 and 0.
            foreach (string type in types)
            {
                enabledDict.Add(type, 0);
                disabledDict.Add(type, 0);
            }

            // Takes the first survey with the user ID worksheet title and walks its
            // USERIDENTIFICATION topics. What happens when no such survey exists is decided inside
            // SurveyHelper.
            var userFound = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET);
            foreach (var topic in SurveyHelper.GetTopicWithId(userFound, "USERIDENTIFICATION"))
            {
                // A topic is counted only when it has a category in Response and at least two
                // tags, because the account state is read from Tags[1].
                if (!string.IsNullOrEmpty(topic.Response) && topic.Tags.Count > 1)
                {
                    var enabled = topic.Tags[1];
                    // Accounts that NdHelper classes as system users are skipped and count in
                    // neither column.
                    if (NetworkDetectiveHelper.NdHelper.IsSystemUser(topic.Name, topic.CategoryId))
                        continue;
                    // The comparison ignores case, so "Enabled" and "ENABLED" both count as
                    // enabled. Any other tag text, including an empty string, counts as disabled.
                    if (enabled.ToUpper() == "ENABLED")
                    {
                        // A Response that matches none of the nine labels still gets its own key.
                        // It is never rendered, though, because the output loop walks only the
                        // predefined types.
                        if (enabledDict.ContainsKey(topic.Response))
                        {
                            enabledDict[topic.Response]++;
                        }
                        else
                        {
                            enabledDict.Add(topic.Response, 1);
                        }
                    }
                    else
                    {
                        if (disabledDict.ContainsKey(topic.Response))
                        {
                            disabledDict[topic.Response]++;
                        }
                        else
                        {
                            disabledDict.Add(topic.Response, 1);
                        }
                    }

                }
            }
            // One row per predefined category, in list order, so the table always has nine data
            // rows after the header.
            foreach (string type in types)
            {
                int count = enabledDict[type];
                // The test runs on the displayed label, so it matches labels whose uppercased text
                // starts with FORMER. Only the enabled count triggers it. For example, "Former
                // Employee" with 2 enabled accounts is highlighted, but with 0 enabled and 5
                // disabled it is not.
                bool highlightFormerEmployee = type.ToUpper().StartsWith("FORMER") && count > 0;
                Row row2 = OfficeWordAPIUtil.AddRowToTable(table, 25,
                   new string[] { type, count.ToString() ?? "", disabledDict[type].ToString() ?? "" },
                   new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Right, TextAlignmentType.Right }, 11, highlightFormerEmployee, false, false, "");
                if (highlightFormerEmployee)
                {
                    // Besides passing the flag into the row styling, the category caption cell is
                    // colored red.
                    OfficeWordAPIUtil.SetCellTextColorPP(row2.Cells[0], "red");
                }
            }

            // Added after the summary table frame, so this frame comes later in the shape tree.
            shapeTree.Elements.Add(frame);
        }

        /// <summary>
        /// Environment slide: a title, the summary and user tables side by side, and an operating
        /// system support bar chart under the user table. The chart type and position follow the
        /// report's chart quality.
        /// </summary>
        private static void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, List<Survey.Model.Survey> newSurveys, IReportStyle _reportStyle)
        {
            //create the shape tree
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S31", "Environment"), TextAlignmentType.Left, 44, false, false, false, "");
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .50, .30, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // Both tables are added before the chart, so they precede the picture in the shape
            // tree.
            AddSummaryTable(shapeTree, data);
            AddEphiUserTable(shapeTree, data, newSurveys);

            int supported = 0;
            int supportedExtra = 0;
            int unsupported = 0;
            int unknown = 0;
            // GetOsSupportedCounts fills the four zero-initialised counters through ref. Any
            // counter it does not set stays at 0 in the chart.
            data.GetOsSupportedCounts(ref supported, ref supportedExtra, ref unsupported, ref unknown);

            // A SortedDictionary orders the bars by the localized label text, not by insertion
            // order. In English the order is Extended Support, Supported, Unknown, Unsupported.
            // Two translations that are equal would make Add throw, and the outer catch would log
            // it.
            SortedDictionary<String, int> chartData = new SortedDictionary<string, int>();
            chartData.Add(IL8NHelper._getstring(category, "S61", "Supported"), supported);
            chartData.Add(IL8NHelper._getstring(category, "S62", "Extended Support"), supportedExtra);
            chartData.Add(IL8NHelper._getstring(category, "S63", "Unsupported"), unsupported);
            chartData.Add(IL8NHelper._getstring(category, "S66", "Unknown"), unknown);

            ExtraChartSettingsReportModernization extraChartSettings = null;
            String yAxisTitle = IL8NHelper._getstring(category, "S64", "Number of Computer");
            // In modernized reports, extra chart settings are passed and the y-axis title is
            // blanked. Otherwise the settings stay null and the axis keeps its localized title.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                yAxisTitle = "";
            }
            // Legacy uses the plain BarChart. Standard2D and Transparent3D use BarChartBigger and
            // differ only in its 3D flag, and they place the picture 0.10 inch further right. An
            // unmatched quality value leaves the slide without a chart.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bar_GraphOS = ChartsAndGraphs.BarChart(chartData, IL8NHelper._getstring(category, "S32", "Operating System Support"), "", yAxisTitle, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                Independentsoft.Office.Presentation.Drawing.Picture picture1 = OfficeWordAPIUtil.GetPicture(bar_GraphOS, 5.20, 5.15, 4.53049999999999997, 1.24099999999999988, Color.White);
                shapeTree.Elements.Add(picture1);
                // The bitmap is disposed as soon as GetPicture returns, so nothing added to the
                // slide may keep using it afterwards.
                bar_GraphOS.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Same chart data and title as the legacy branch. The false argument is the flat
                // variant, and the Transparent3D branch passes true.
                Bitmap bar_GraphOS = ChartsAndGraphs.BarChartBigger(chartData, IL8NHelper._getstring(category, "S32", "Operating System Support"), "", yAxisTitle, false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                Independentsoft.Office.Presentation.Drawing.Picture picture1 = OfficeWordAPIUtil.GetPicture(bar_GraphOS, 5.30, 5.15, 4.53049999999999997, 1.24099999999999988, Color.White);
                shapeTree.Elements.Add(picture1);
                bar_GraphOS.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bar_GraphOS = ChartsAndGraphs.BarChartBigger(chartData, IL8NHelper._getstring(category, "S32", "Operating System Support"), "", yAxisTitle, true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                Independentsoft.Office.Presentation.Drawing.Picture picture1 = OfficeWordAPIUtil.GetPicture(bar_GraphOS, 5.30, 5.15, 4.53049999999999997, 1.24099999999999988, Color.White);
                shapeTree.Elements.Add(picture1);
                bar_GraphOS.Dispose();
            }

            //build the slide
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S33", "Click to add notes"));

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Risk and issue score slide. It shows a risk meter with one score per non-empty issue
        /// list and a weighted issue score bar chart that compares the current and prior lists.
        /// newData and oldData are accepted but not read in the body.
        /// </summary>
        private static void RiskAndIssueScoreSlideNew(Presentation presentation,
                                                      SlideLayout layout1,
                                                      AssessmentData newData,
                                                      AssessmentData oldData,
                                                      List<IssueDetail> newIssueList,
                                                      List<IssueDetail> oldIssueList,
                                                      bool is3D,
                                                      IReportStyle _reportStyle)
        {

            //create the shape tree
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();


            // Holds zero, one or two scores: the current score first when there are current
            // issues, then the prior score when there are prior issues. The meter and its picture
            // height depend on this count.
            List<int> riskScores = new List<int>();

            List<IssueDetail> issueListTop = new List<IssueDetail>();
            List<IssueDetail> issueListBottom = new List<IssueDetail>();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S34", "Risk and Issue Score"), TextAlignmentType.Left, 44, false, false, false, "");
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .50, .30, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            TextParagraph title2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S35", "Risk Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title2 }, 3.00, 1.64, 3.83, 0.40);
            shapeTree.Elements.Add(shape2);

            TextParagraph title3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S36", "Issue Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title3 }, 3.00, 4.88, 3.83, 0.40);
            shapeTree.Elements.Add(shape3);

            // An empty current list contributes no score and is passed on as null to
            // IssueUtil.GetIssueList rather than as an empty list.
            if (newIssueList.Count > 0)
            {
                int riskScore = Issue.CalculateRiskScore(newIssueList);
                riskScores.Add(riskScore);
                issueListTop = newIssueList;

            }
            else
                issueListTop = null;

            // The prior list gets the same handling. If both lists are empty, riskScores stays
            // empty and GetIssueList receives two nulls.
            if (oldIssueList.Count > 0)
            {
                int riskScore = Issue.CalculateRiskScore(oldIssueList);
                riskScores.Add(riskScore);
                issueListBottom = oldIssueList;

            }
            else
                issueListBottom = null;

            // The meter image is built from the collected scores and the two meter style flags.
            // Only the 2020 style changes the placement below.
            Bitmap riskMeterImage = RiskMeterUtil.GetRiskMeterImage(riskScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            if (!OfficeWordAPIUtil.Risk_Meter2020)
            {
                Independentsoft.Office.Presentation.Drawing.Picture picture2 = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.94999999999999929, 2.77, Color.White);
                shapeTree.Elements.Add(picture2);
            }
            else
            {
                // In the 2020 style, a two-score meter is placed at height 2.77. Zero or one score
                // gets a shorter 1.76-high frame at the same position. The older style always uses
                // 2.77.
                if (riskScores.Count == 2)
                {
                    Independentsoft.Office.Presentation.Drawing.Picture picture2 = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.94999999999999929, 2.77, Color.White);
                    shapeTree.Elements.Add(picture2);
                }
                else
                {
                    Independentsoft.Office.Presentation.Drawing.Picture picture2 = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.94999999999999929, 1.76, Color.White);
                    shapeTree.Elements.Add(picture2);
                }
            }

            // Merges both lists into one chart dataset keyed by an int, with the current list as
            // the top series and the prior list as the bottom series.
            SortedDictionary<int, List<IssueObj>> issueList = IssueUtil.GetIssueList(issueListTop, issueListBottom);
            ExtraChartSettingsReportModernization extraChartSettings = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
            }
            // The branches match those in GenerateAssessmentDocument. Legacy calls IssueBarGraph
            // without ChartSettings or the 3D flag. The other two call IssueBarGraphBigger, whose
            // is3D value is the one chosen by the caller.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bar_GraphIssue = ChartsAndGraphs.IssueBarGraph(issueList, IL8NHelper._getstring(category, "S65", "Overall Weighted Issue Score"), extraChartSettings);
                // Picture height scales with the bitmap: 0.75 * Height * 3 / 144, evaluated in
                // double. A 288-pixel-high legacy chart gives 0.75*288*3/144 = 4.5. Width is fixed
                // at 10, the full slide width.
                Independentsoft.Office.Presentation.Drawing.Picture picture3 = OfficeWordAPIUtil.GetPicture(bar_GraphIssue, 0.00, 5.28, 10.00, 0.75 * bar_GraphIssue.Height * 3 / 144, Color.White);
                shapeTree.Elements.Add(picture3);
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bar_GraphIssue = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S65", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                // The larger chart is sized at one third of the legacy factor: 0.75 * Height /
                // 144. A 288-pixel-high image gives 1.5.
                Independentsoft.Office.Presentation.Drawing.Picture picture3 = OfficeWordAPIUtil.GetPicture(bar_GraphIssue, 0.00, 5.28, 10.00, 0.75 * bar_GraphIssue.Height / 144, Color.White);
                shapeTree.Elements.Add(picture3);
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bar_GraphIssue = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S65", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                Independentsoft.Office.Presentation.Drawing.Picture picture3 = OfficeWordAPIUtil.GetPicture(bar_GraphIssue, 0.00, 5.28, 10.00, 0.75 * bar_GraphIssue.Height / 144, Color.White);
                shapeTree.Elements.Add(picture3);
            }

            //build the slide
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S38", "Click to add notes"));

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// One slide per issue. It has a one-cell table with the requirement text split into a bold
        /// header and regular body, then a list shape with the title and score, the issue text, the
        /// recommendation, an optional exception explanation and issue line items. The list shape's
        /// top is moved according to the length of the requirement text.
        /// </summary>
        private static void IssueSlide(Presentation presentation, SlideLayout layout1, IssueDetail issueDetail)
        {
            //create the shape tree
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();


            //add the table
            Independentsoft.Office.Drawing.Tables.Table table = new Independentsoft.Office.Drawing.Tables.Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            // A single 9-inch column in a 9-inch-wide frame at x 0.5, so the requirement box spans
            // 0.5 to 9.5 inches.
            table.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(9, UnitType.Inch)));

            GraphicFrame frame = new GraphicFrame();
            // Fixed ID "4" and name "table cfr". IDs only need to differ among the shapes of one
            // slide, and each slide has its own tree.
            frame.ID = "4";
            frame.Name = "table cfr";
            frame.GraphicObject = table;

            Independentsoft.Office.Unit extCx = new Independentsoft.Office.Unit(9, UnitType.Inch);
            Independentsoft.Office.Unit extCy = new Independentsoft.Office.Unit(1.0, UnitType.Inch);
            Independentsoft.Office.Unit offsetX = new Independentsoft.Office.Unit(0.5, UnitType.Inch);
            Independentsoft.Office.Unit offsetY = new Independentsoft.Office.Unit(1.55, UnitType.Inch);

            frame.Transform2D = new Transform2D();
            frame.Transform2D.Offset = new Offset(offsetX, offsetY);
            frame.Transform2D.Extents = new Extents(extCx, extCy);

            // Both flags stay false unless the requirement text is parsed. If parsing fails, the
            // list shape uses the default 3.02 top.
            bool cfrOverlap = false;
            bool cfrSingleSpace = false;


            // Parsing failures (null Cfr, or no usable separator) are caught here. The slide is
            // still built without the requirement table, and the error is logged.
            try
            {
                TextParagraph par = new TextParagraph();

                // The first "-" is the separator. A ":" is used only when there is no "-", so a
                // text containing both splits at the dash.
                int index = issueDetail.Cfr.IndexOf("-");
                if (index < 0)
                {
                    index = issueDetail.Cfr.IndexOf(":");
                }
                // The header drops the character just before the separator. "Req 8.1 - Assign IDs"
                // has the dash at index 8, giving header "Req 8.1" and body " Assign IDs". A
                // separator at index 0, or none found (index -1), makes the length negative, and
                // Substring throws.
                String headerPiece = issueDetail.Cfr.Substring(0, index - 1);
                String body = issueDetail.Cfr.Substring(index + 1);
                // The combined length picks the list shape's top later on. Over 340 characters
                // sets the overlap flag (top 4.00), under 136 sets the single-space flag (top
                // 2.6), and 136 to 340 keeps 3.02.
                if (body.Length + headerPiece.Length > 340)
                {
                    cfrOverlap = true;
                }
                else if (body.Length + headerPiece.Length < 136)
                    cfrSingleSpace = true;
                TextRun bold = OfficeWordAPIUtil.GetTextRun(headerPiece + ":", 18, true, false, false, "");
                TextRun regular = OfficeWordAPIUtil.GetTextRun(body, 18, false, false, false, "");

                par.Content.Add(bold);
                par.Content.Add(regular);

                // The paragraph overload of AddRowToTable puts the bold header plus ":" and the
                // body run into one centered cell with the "000000" color key.
                Row row = OfficeWordAPIUtil.AddRowToTable(table, 25,
                   new TextParagraph[] { par },
                   new TextAlignmentType[] { TextAlignmentType.Center }, 24, true, false, false, "000000");

                // The frame is added only after the row succeeds, so a parse failure leaves no
                // empty table on the slide.
                shapeTree.Elements.Add(frame);
            }
            catch (Exception e)
            {
                // Only the log records the failure. The slide keeps its issue text without the
                // requirement box.
                ReportLogger.Log("Error adding row: " + e);
            }

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S39", "Issue Review"), TextAlignmentType.Left, 44, false, false, false, "");

            TextRun subTitle1 = OfficeWordAPIUtil.GetTextRun(issueDetail.Title + " (", 20, true, true, false, "");
            // The score and its localized " pts" suffix are a separate run so that only this part
            // can be struck through. The parentheses around it stay unstruck.
            TextRun subTitle2 = OfficeWordAPIUtil.GetTextRun(issueDetail.Score.ToString() + IL8NHelper._getstring(category, "S40", " pts"), 20, true, true, false, "");
            // A non-empty MitigationReason marks the issue as an exception. The score is struck
            // through here, and the recommendation is struck through below.
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                subTitle2.Strike = TextStrikeType.Single;
            }
            TextRun subTitle3 = OfficeWordAPIUtil.GetTextRun(")", 20, true, true, false, "");

            TextParagraph subTitle = new TextParagraph();
            subTitle.Content.Add(subTitle1);
            subTitle.Content.Add(subTitle2);
            subTitle.Content.Add(subTitle3);

            TextRun body1 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S41", "Issue: "), 20, true, true, false, "");
            TextRun body2 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue, 20, false, false, false, "");

            // The paragraph starts from an empty-text GetTextParagraph call so it carries the
            // shared formatting. The label and value runs are then appended to its content.
            TextParagraph paragraph = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            paragraph.Content.Add(body1);
            paragraph.Content.Add(body2);

            TextRun body3 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S42", "Recommendation: "), 20, true, true, false, "");
            TextRun body4 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 20, false, false, false, "");

            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
            paragraph2.Content.Add(body3);
            paragraph2.Content.Add(body4);
            // Striking the recommendation body, but not its bold label, shows the recommendation
            // no longer applies because of the recorded exception.
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                body4.Strike = TextStrikeType.Single;
            }

            // Standard title placement shared with the other content slides.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .50, .30, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            List<TextParagraph> paragraphs = new List<TextParagraph>() { subTitle, paragraph, paragraph2 };

            // The exception explanation paragraph is appended only for mitigated issues, after the
            // recommendation.
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {

                TextRun body5 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S43", "Exception Explanation") + ": ", 20, true, true, false, "");
                TextRun body6 = OfficeWordAPIUtil.GetTextRun(issueDetail.MitigationReason, 20, false, false, false, "");

                TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 20, true, true, false, "");
                paragraph3.Content.Add(body5);
                paragraph3.Content.Add(body6);
                paragraphs.Add(paragraph3);
            }

            // Maximum number of issue line items passed on. It is 15 by default and lower for some
            // PCI issue types: 12, 13, 2 or 7. Each check looks at the same IssueType, so at most
            // one override applies. Non-PCI issue details always get 15.
            int lineLimit = 15;
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.UnnecessarySystemComponents)
                lineLimit = 12;
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.PotentialFormerEmployeeWithEnabledAccount)
                lineLimit = 13;
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.UnnecessaryServerFunctionality)
                lineLimit = 13;
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.FewSecurityPatches)
                lineLimit = 13;
            // Potential generic accounts are limited to 2 line items, the tightest limit of all
            // the types.
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.PotentialGenericAccounts)
                lineLimit = 2;
            if (issueDetail is PciIssueDetail && ((PciIssueDetail)issueDetail).IssueType == Issue.PciIssueType.PansFound)
                lineLimit = 7;
            // All three are passed by ref, so AddIssueLineItemsToIssueReviewSlide can change or
            // replace the issue and recommendation paragraphs and the paragraph list. The list is
            // read afterwards to build the shape.
            Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref paragraph, ref paragraph2, ref paragraphs, lineLimit);


            // The top of the list shape follows the requirement length. A 400-character
            // requirement gives 4.00, a 100-character one gives 2.6, and a 200-character one or a
            // failed parse gives 3.02.
            double heightMargin = cfrOverlap ? 4.00 : 3.02;

            heightMargin = cfrSingleSpace ? 2.6 : heightMargin;
            // The list shape is 9 wide and 3.68 high from the chosen top. At the 4.00 top it
            // reaches 7.68, past the 7.5-inch slide height.
            Shape shape2 = OfficeWordAPIUtil.GetListShape(paragraphs, .50, heightMargin, 9, 3.68);
            shapeTree.Elements.Add(shape2);


            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            // These notes tell the presenter that each issue gets its own slide and can be
            // deleted. This ties in with the Next Steps notes about removing matching
            // recommendations.
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S44", "This is an issue slide.  One is created for each issue found.  Remove issues that you do not wish to highlight"));

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Closing slide with five fixed next-step bullets. Like the agenda, it does not depend on
        /// the assessment data.
        /// </summary>
        private static void NextStepsSlide(Presentation presentation, SlideLayout layout1)
        {
            //create the shape tree
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S45", "Next Steps"), TextAlignmentType.Left, 44, false, false, false, "");

            TextParagraph paragraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S46", "Agree on List of Issues to Resolve"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S47", "Present Project Estimates and Costs"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S48", "Establish Timelines"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S49", "Set Milestones"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph paragraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S50", "Get Signoff to Begin Work"), TextAlignmentType.Center, 32, false, false, false, "");
            // Level 2 for all five, matching the agenda entries, so both list slides indent the
            // same way.
            paragraph1.Level = TextIndentLevelType.Level2;
            paragraph2.Level = TextIndentLevelType.Level2;
            paragraph3.Level = TextIndentLevelType.Level2;
            paragraph4.Level = TextIndentLevelType.Level2;
            paragraph5.Level = TextIndentLevelType.Level2;

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .50, .30, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // Same list placement as the agenda (.50, 1.75, 9 x 4.95), so the two list slides line
            // up.
            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { paragraph1, paragraph2, paragraph3, paragraph4, paragraph5 }, .50, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            //build the slide
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = shapeTree;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            // The notes link this slide to the issue slides: deleting an issue slide should come
            // with deleting its recommendation here by hand. Nothing in the code keeps the two in
            // step.
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S51", "The Next Steps lists all recommendations for all issues.  If you remove an issue, you should remove the corresponding recommendation."));

            presentation.Slides.Add(slide);
        }
    }
}
