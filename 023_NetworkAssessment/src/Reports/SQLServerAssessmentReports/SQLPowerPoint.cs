/*
 * Builds a SQL Server assessment as a PowerPoint deck with the Independentsoft Office library and
 * writes it to a stream or byte array. GenerateAssessmentDocument creates one shared layout and
 * master, then calls the slide builders in a fixed order: title, agenda, overview, utilization,
 * risk and issue score, one slide per issue, and next steps. Each builder fills its own shape tree
 * with localized text, tables and chart bitmaps placed at fixed inch positions on a 10 by 7.5 inch
 * slide. The builders then append the slide to the presentation. Shape and frame IDs come from one
 * static counter shared by every call in the process.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.SQLServerAssessmentReports
{
    /// <summary>
    /// Static-only builder: every member is static and the presentation object is passed from
    /// method to method rather than stored.
    /// </summary>
    public class SQLPowerPoint
    {
        /// <summary>
        /// Resource category passed to most IL8NHelper._getstring lookups together with a key and
        /// English text; the issue slide looks some keys up under a different category.
        /// </summary>
        private static string category = "MsSqlServerPowerPoint";
        /// <summary>
        /// Running ID source for layout shape trees and table frames, incremented before use. It is
        /// static and never reset, so IDs keep growing across every deck generated in the same
        /// process.
        /// </summary>
        private static int ResourceCount = 0;
        public static string _defaultFontName = "Calibri";
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

#pragma warning disable CA2211
        public static Color _customRed = Color.FromArgb(226, 41, 38);

        public static Color _customGreen = Color.FromArgb(8, 117, 67);

        public static Color _customYellow = Color.FromArgb(232, 223, 94);
#pragma warning restore CA2211

        /// <summary>
        /// Convenience wrapper that renders into a memory stream and returns its bytes. oldData is
        /// passed through unchanged.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle,
            SqlServer newData, SqlServer oldData)
        {
            // ToArray copies the whole buffer regardless of the stream position, so no rewind is
            // needed after Save.
            var outStream = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, outStream, newData, oldData);
            return outStream.ToArray();
        }

        /// <summary>
        /// Builds and saves the entire deck in one pass. Slides appear in the order their builders
        /// are called, so reordering the calls below reorders the deck.
        /// </summary>
        public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, Stream outStream,
            SqlServer newData, SqlServer oldData)
        {
            // Any exception is written to the console and not rethrown. A caller then gets back an
            // empty stream if the failure happened before Save, with no other signal.
            try
            {
                // new presentation
                var presentation11 = new Independentsoft.Office.Presentation.Presentation();

                OfficeWordAPIUtil officeAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);

                // create layout
                SlideLayout layout1 = new SlideLayout();
                // The layout and master each get their own shape tree, and each call advances
                // ResourceCount, so the two IDs differ.
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                // create master
                SlideMaster master1 = new SlideMaster();
                // The master must own the same layout that every slide references; slides are
                // given layout1 directly.
                master1.CommonSlideData = GetLayoutCommonSlideData();
                master1.Layouts.Add(layout1);

                // text styles    
                master1.TextStyles = new SlideMasterTextStyles();
                master1.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // Only the first title list level is sized here, at 44 points, which matches the
                // size the slide builders use for their own titles.
                master1.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                // The title, agenda, overview and utilization slides come before the issue list is
                // computed; they do not depend on it.
                TitleSlide(presentation11, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy, newData);
                AgendaSlide(presentation11, layout1);
                SqlServerOverviewSlide(presentation11, layout1, newData, reportParameterCollection);
                SqlServerUtilizationSlide(presentation11, layout1, newData, reportStyle);
                
                // A single issue list drives both the risk and issue score charts and the
                // per-issue slides, so both sections always show the same issues.
                List<IssueDetail> newIssueList = SqlServerHealthReport2.GetIssueDetails(newData, reportParameterCollection, reportStyle);

                // All three quality levels produce the same slide; only Transparent3D passes is3D
                // = true. If GetChartQuality returns none of these values, the risk slide is left
                // out.
                if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    RiskAndIssueScoreSlide(presentation11, layout1, newData, newIssueList, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    RiskAndIssueScoreSlide(presentation11, layout1, newData, newIssueList, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    RiskAndIssueScoreSlide(presentation11, layout1, newData, newIssueList, true, reportStyle);
                }

                // Issue slides follow the score slide in the list's own order.
                IssueSlides(presentation11, layout1, newData, newIssueList);
                NextStepsSlide(presentation11, layout1);

                // The master is attached after the slides are built; the slides already hold a
                // reference to layout1, which the master owns.
                presentation11.SlideMasters.Add(master1);
                // Sizes are in EMUs (914,400 per inch), so 9,144,000 by 6,858,000 is a 10 by 7.5
                // inch 4:3 slide. The inch positions used throughout are laid out for that size.
                presentation11.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen4x3);
                presentation11.NotesSlideSize = new NotesSlideSize(9144000, 6858000);

                // Save writes to the caller's stream and does not close it here.
                presentation11.Save(outStream);
            }
            catch (Exception ex)
            {
                // Logged and swallowed; see the note on the try block.
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds the slide holding the risk meter and the weighted issue bar chart. Only the
        /// current data's issues are scored; the previous-issue side is always passed as null.
        /// </summary>
        private static void RiskAndIssueScoreSlide(Presentation presentation, SlideLayout layout1, SqlServer newData, List<IssueDetail> newIssueList, bool is3D, IReportStyle _reportStyle)
        {
            // Every slide's shape tree uses ID "1"; IDs are unique within a slide, not across the
            // deck.
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            // Holds at most one score here: it gets one entry when there are issues and stays
            // empty otherwise.
            List<int> newRiskScores = new List<int>();
            List<IssueDetail> newIssues, oldIssues;

            TextParagraph textParagraphSlideTitle = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S53", "Risk and Issue Score"), TextAlignmentType.Center, 44, false, false, false, "");
            Shape shapeSlideTitle = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraphSlideTitle }, 0.5, 0.3, 9, 1.25);
            shapeTree.Elements.Add(shapeSlideTitle);

            TextParagraph textParagraphRiskScore = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S56", "Risk Score"), TextAlignmentType.Center, 18, false, false, false, "");
            Shape shapeRiskScore = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraphRiskScore }, 3, 1.64, 3.83, 0.4);
            shapeTree.Elements.Add(shapeRiskScore);

            TextParagraph textParagraphIssueScore = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S57", "Issue Score"), TextAlignmentType.Center, 18, false, false, false, "");
            Shape shapeIssueScore = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraphIssueScore }, 3, 4.88, 3.83, 0.4);
            shapeTree.Elements.Add(shapeIssueScore);

            // The risk score is computed only when there are issues. With an empty list the meter
            // is drawn from an empty score list.
            if (newIssueList.Count > 0)
            {
                int newRiskScore = Issue.CalculateRiskScore(newIssueList);
                newRiskScores.Add(newRiskScore);

                newIssues = newIssueList;
            }
            else
            {
                // A null new list tells IssueUtil.GetIssueList there are no current issues, rather
                // than passing an empty list.
                newIssues = null;
            }

            oldIssues = null;

            // The meter style is chosen by two static flags on OfficeWordAPIUtil, and the score
            // list is passed as is.
            Bitmap riskMeterImage = RiskMeterUtil.GetRiskMeterImage(newRiskScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            //if risk meter is modernized, it also draws the comparison text so we need desginate where to draw the image accordingly.
            if (!OfficeWordAPIUtil.Risk_Meter2020)
            {
                // The classic meter always gets the taller 2.77-inch box.
                Picture pictureRiskMeter = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 2.77, Color.White);
                shapeTree.Elements.Add(pictureRiskMeter);
            }
            else
            {
                // With the 2020 meter, the picture height depends on the score count: two scores
                // get 2.77 inches and fewer get 1.76, because that meter draws the comparison text
                // inside the image.
                if (newRiskScores.Count == 2)
                {
                    Picture pictureRiskMeter = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 2.77, Color.White);
                    shapeTree.Elements.Add(pictureRiskMeter);
                }
                else
                {
                    Picture pictureRiskMeter = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 1.76, Color.White);
                    shapeTree.Elements.Add(pictureRiskMeter);
                }
            }

            // Groups the issues into a dictionary keyed by an int and sorted on that key; this is
            // the data for the bar chart.
            SortedDictionary<int, List<IssueObj>> issueList = IssueUtil.GetIssueList(newIssues, oldIssues);

            ExtraChartSettingsReportModernization chartSettingsExtra = null;
            // Modernization options are created only when the global flag is on; otherwise null is
            // passed to the chart builders.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                chartSettingsExtra = new ExtraChartSettingsReportModernization(true, true, true);
            }

            Bitmap newIssueListBarChart = null;
            // These three independent ifs test the same quality value, so at most one chart is
            // drawn. The Legacy and Standard2D charts are scaled with different factors.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The Legacy chart picture is 10 wide and its height is 0.75 × pixel height × 3 /
                // 144. A 400-pixel-tall bitmap gives 0.75 × 400 × 3 / 144 = 6.25. The bitmap is
                // disposed after GetPicture has returned.
                newIssueListBarChart = ChartsAndGraphs.IssueBarGraph(
                issueList,
                IL8NHelper._getstring(category, "S58", "Overall Weighted Issue Score"),
                chartSettingsExtra);

                //resize to fit width, proportionally resize the height
                Picture pictureIssueBarChart = OfficeWordAPIUtil.GetPicture(newIssueListBarChart, 0.000, 5.28, 10, .75 * newIssueListBarChart.Height * 3 / 144, Color.White);
                shapeTree.Elements.Add(pictureIssueBarChart);

                newIssueListBarChart.Dispose();
            }

            // The bigger chart is scaled without the × 3 factor, so its height is 0.75 × pixel
            // height / 144. A 1,200-pixel bitmap gives 6.25, the same as 400 pixels in Legacy.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // The alpha value from the report style becomes the chart's transparency setting;
                // is3D is false here because the caller passes false for Standard2D.
                newIssueListBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S58", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                //resize to fit width, proportionally resize the height
                Picture pictureIssueBarChart = OfficeWordAPIUtil.GetPicture(newIssueListBarChart, 0.000, 5.28, 10, .75 * newIssueListBarChart.Height / 144, Color.White);
                shapeTree.Elements.Add(pictureIssueBarChart);

                newIssueListBarChart.Dispose();
            }

            // This is the same call and scaling as Standard2D; only is3D differs, and the caller
            // passes true.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                newIssueListBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueList, IL8NHelper._getstring(category, "S58", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                //resize to fit width, proportionally resize the height
                Picture pictureIssueBarChart = OfficeWordAPIUtil.GetPicture(newIssueListBarChart, 0.000, 5.28, 10, .75 * newIssueListBarChart.Height / 144, Color.White);
                shapeTree.Elements.Add(pictureIssueBarChart);

                newIssueListBarChart.Dispose();
            }

            // The shape tree is attached only after every element has been added.
            CommonSlideData commonSlideDataIssueScoreComparison = new CommonSlideData();
            commonSlideDataIssueScoreComparison.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideDataIssueScoreComparison;
            slide.Layout = layout1;
            // Every slide except the issue and next-steps slides gets the same placeholder note.
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide);
        }


        /// <summary>
        /// Makes an empty shape tree for the layout and master. Each call takes the next
        /// ResourceCount value as its ID.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape shapeTree1 = new GroupShape();
            // Pre-increment: the first call in a process yields "1", the next "2", and so on
            // across every deck built.
            shapeTree1.ID = (++ResourceCount).ToString();
            shapeTree1.Name = "layout";
            shapeTree1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree1;
            return commonSlideData1;
        }

        /// <summary>
        /// The title slide has two text boxes: the report title over the machine name, and below it
        /// the "prepared for" and "prepared by" labels with their values.
        /// </summary>
        private static void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy, SqlServer data)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S1", "SQL Server Assessment"), TextAlignmentType.Center, 48, false, false, false, "");
            // The machine name is placed as is; nothing here checks it for null.
            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(data.MachineName, TextAlignmentType.Center, 48, false, false, false, "");

            // The label is the localized text with a colon appended, in 20 point; the value under
            // it is in 24 point. Both pass the style string "disabled".
            TextParagraph textParagraph8 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S2", "Prepared For") + ":", TextAlignmentType.Center, 20, false, false, false, "disabled");
            TextParagraph textParagraph9 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Center, 24, false, false, false, "disabled");

            TextParagraph textParagraph7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S3", "Prepared By") + ":", TextAlignmentType.Center, 20, false, false, false, "disabled");
            TextParagraph textParagraph10 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Center, 24, false, false, false, "disabled");

            // The title box sits at 0.75 inches from the left and is 8.5 wide, centred on the
            // 10-inch slide.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph1, textParagraph2 }, 0.75, 2.33, 8.5, 1.61);
            shapeTree.Elements.Add(shape1);

            Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph8, textParagraph9, textParagraph7, textParagraph10 }, 1.5, 4.25, 7, 1.92);
            shapeTree.Elements.Add(shape2);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the agenda slide. Indent levels nest Overview and Utilization under the SQL
        /// Server entry.
        /// </summary>
        private static void AgendaSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S5", "Agenda"), TextAlignmentType.Center, 44, false, false, false, "");
            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S6", "SQL Server"), TextAlignmentType.Left, 32, false, false, false, "");
            // ThreeLevel marks a top agenda item here; FourLevel is used for its sub-items.
            textParagraph2.Level = TextIndentLevelType.ThreeLevel;

            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Overview"), TextAlignmentType.Left, 32, false, false, false, "");
            // Overview and Utilization sit one level deeper, under SQL Server, matching the two
            // slides the orchestrator builds in that order.
            textParagraph3.Level = TextIndentLevelType.FourLevel;

            TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S8", "Utilization"), TextAlignmentType.Left, 32, false, false, false, "");
            textParagraph4.Level = TextIndentLevelType.FourLevel;

            TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S9", "Risk and Issue Score"), TextAlignmentType.Left, 32, false, false, false, "");
            textParagraph5.Level = TextIndentLevelType.ThreeLevel;

            TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S10", "Issue Review"), TextAlignmentType.Left, 32, false, false, false, "");
            textParagraph6.Level = TextIndentLevelType.ThreeLevel;

            TextParagraph textParagraph7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S11", "Next Steps"), TextAlignmentType.Left, 32, false, false, false, "");
            textParagraph7.Level = TextIndentLevelType.ThreeLevel;

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph1 }, 0.5, 0.3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // GetListShape rather than GetShape is used so the paragraph levels form an indented
            // list; the box takes the area below the title.
            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
            {
                textParagraph2,
                textParagraph3,
                textParagraph4,
                textParagraph5,
                textParagraph6,
                textParagraph7
            }, 0.5, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Adds a two-column summary table of instance and host facts to the caller's shape tree,
        /// on the left half of the overview slide.
        /// </summary>
        private static void SqlServerSummaryTable(GroupShape shapeTree, SqlServer data)
        {
            // Column widths 2 + 2.03 inches add up to the 4.03-inch frame width set below.
            Table table1 = new Table();
            table1.BandedRows = true;
            table1.Grid = new TableGrid();
            table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2, UnitType.Inch)));
            table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2.03, UnitType.Inch)));

            // The frame takes the next ResourceCount value, and the same number is used in its
            // name, such as "table7".
            GraphicFrame frame1 = new GraphicFrame();
            frame1.ID = (++ResourceCount).ToString();
            frame1.Name = "table" + ResourceCount.ToString();
            frame1.GraphicObject = table1;

            // The frame is placed at 0.76 by 1.55 inches, below the 1.25-inch-tall title box that
            // starts at 0.3.
            Independentsoft.Office.Unit width = new Independentsoft.Office.Unit(4.03, UnitType.Inch);
            Independentsoft.Office.Unit height = new Independentsoft.Office.Unit(5.05, UnitType.Inch);
            Independentsoft.Office.Unit x = new Independentsoft.Office.Unit(.76, UnitType.Inch);
            Independentsoft.Office.Unit y = new Independentsoft.Office.Unit(1.55, UnitType.Inch);

            frame1.Transform2D = new Transform2D();
            frame1.Transform2D.Offset = new Offset(x, y);
            frame1.Transform2D.Extents = new Extents(width, height);

            // The header row reads Domain.Name through HostComputer and shows "SQL Server:
            // domain/machine".
            Row row1ating = OfficeWordAPIUtil.AddRowToTable(
                table1,
                25,
                new string[] { IL8NHelper._getstring(category, "S12", "SQL Server") + ": " + data.HostComputer.Domain.Name + "/" + data.MachineName, "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left },
                11, true, false, false, "tablecolor");
            // The first cell spans both columns and the second has GridSpan 0 with
            // HorizontalMerge, so the header appears as one merged cell. The same pattern is used
            // for every header row in this file.
            row1ating.Cells[0].GridSpan = 2;
            row1ating.Cells[0].HorizontalMerge = true;
            // GridSpan 0 on the second cell is what makes it a continuation of the merged first
            // cell rather than a separate column.
            row1ating.Cells[1].GridSpan = 0;
            row1ating.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(row1ating, "tablebackground");

            var versionRow = OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S13", "Version"), data.Version ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            // Counts come from GetUserDatabases and GetSystemDatabases; the total row below uses
            // Databases.Count.
            var userDb = OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S14", "User Databases"), data.GetUserDatabases().Count.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            var systemDb = OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S15", "System Databases"), data.GetSystemDatabases().Count.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S16", "Total Databases"), data.Databases.Count.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S17", "Total Jobs"), data.Jobs.Count.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            // Second merged header, starting the hardware block of the same table.
            var hardwareInfo = OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S18", "Hardware Information"), "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left }, 11, true, false, false, "tablecolor");
            hardwareInfo.Cells[0].GridSpan = 2;
            hardwareInfo.Cells[0].HorizontalMerge = true;
            hardwareInfo.Cells[1].GridSpan = 0;
            hardwareInfo.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(hardwareInfo, "tablebackground");

            // The values default to empty strings, so the rows below still render when host or CPU
            // data is missing.
            string procName = string.Empty, logProc = string.Empty, phyProc = string.Empty;
            // Only the first CPU entry is read; any further entries in Cpus do not affect the
            // table.
            if (data.HostComputer != null && data.HostComputer.Cpus != null && data.HostComputer.Cpus.Count > 0)
            {
                var proc = data.HostComputer.Cpus[0];
                procName = proc.Name;
                // Logical CPUs is HyperthreadRatio × cores, with Cores parsed from a string. A
                // ratio of 2 and Cores "8" gives "16"; a non-numeric Cores makes Convert.ToInt32
                // throw.
                logProc = (proc.HyperthreadRatio * Convert.ToInt32(proc.Cores)).ToString() ?? "";
                phyProc = proc.Cores;
            }

            string mem = string.Empty;
            // RAM is shown as stored, under a label with "(MB)" appended.
            if (data.HostComputer != null && data.HostComputer.Ram != null)
            {
                mem = data.HostComputer.Ram;
            }

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S19", "Processor"), procName },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S20", "Logical CPUs"), logProc },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S21", "Physical CPUs"), phyProc },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S22", "Physical Memory") + " (MB)", mem },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            // The start time shows only the date part, in the current culture's short date format.
            OfficeWordAPIUtil.AddRowToTable(
                table1, 25,
                new string[] { IL8NHelper._getstring(category, "S23", "SQL Server Start Time"), data.StartTime.ToShortDateString() },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            // The frame is added last, after all its rows are built.
            shapeTree.Elements.Add(frame1);
        }

        /// <summary>
        /// Draws the health section on the right half: an overall meter and four per-category
        /// meters placed as pictures over a table. The table supplies the headers and labels.
        /// </summary>
        private static void SqlServerHealthTable(GroupShape shapeTree, SqlServer data, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Each category score is computed from the report parameters, and all four are
            // combined by GetHealthScore into the overall value.
            var settingsHealth = data.GetSettingsHealthScore(reportParameterCollection);
            var fileHealth = data.GetFileHealthScore(reportParameterCollection);
            var resourceHealth = data.GetResourceHealthScore(reportParameterCollection);
            var agentHealth = data.GetAgentHealthScore(reportParameterCollection);
            var overallHealth = data.GetHealthScore(settingsHealth, fileHealth, resourceHealth, agentHealth);

            // The overall meter sits at 5.3 by 1.9 inches, over the empty 80-high second row of
            // the table below.
            Bitmap meterHealth = RiskMeterUtil.GetRankedMeterImage(overallHealth, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            var overallHealthBar = OfficeWordAPIUtil.GetPicture(meterHealth, 5.3, 1.9, 3.5, .8, Color.White);
            shapeTree.Elements.Add(overallHealthBar);

            // Column widths 1 + 3.03 = 4.03 inches inside a 4.37-inch frame at 5 inches from the
            // left.
            Table table1 = new Table();
            table1.BandedRows = true;
            table1.Grid = new TableGrid();
            table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(1, UnitType.Inch)));
            table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(3.03, UnitType.Inch)));

            GraphicFrame frame1 = new GraphicFrame();
            frame1.ID = (++ResourceCount).ToString();
            frame1.Name = "table" + ResourceCount.ToString();
            frame1.GraphicObject = table1;

            Independentsoft.Office.Unit width = new Independentsoft.Office.Unit(4.37, UnitType.Inch);
            Independentsoft.Office.Unit height = new Independentsoft.Office.Unit(5.05, UnitType.Inch);
            Independentsoft.Office.Unit x = new Independentsoft.Office.Unit(5, UnitType.Inch);
            Independentsoft.Office.Unit y = new Independentsoft.Office.Unit(1.55, UnitType.Inch);

            frame1.Transform2D = new Transform2D();
            frame1.Transform2D.Offset = new Offset(x, y);
            frame1.Transform2D.Extents = new Extents(width, height);

            // Header row for the overall meter, merged across both columns.
            Row row1 = OfficeWordAPIUtil.AddRowToTable(
                    table1,
                    25,
                    new string[] { IL8NHelper._getstring(category, "S25", "Overall Health"), "" },
                    new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Left },
                    11, true, false, false, "tablecolor");
            row1.Cells[0].GridSpan = 2;
            row1.Cells[0].HorizontalMerge = true;

            row1.Cells[1].GridSpan = 0;
            row1.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(row1, "tablebackground");

            // An empty, merged, 80-high row that only reserves space under the overall meter
            // picture.
            Row row2 = OfficeWordAPIUtil.AddRowToTable(
            table1,
            80,
            new string[] { "", "" },
            new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None },
            11, false, false, false, "");

            // Merging this row keeps the meter area free of a column border.
            row2.Cells[0].GridSpan = 2;
            row2.Cells[0].HorizontalMerge = true;
            row2.Cells[1].GridSpan = 0;
            row2.Cells[1].HorizontalMerge = true;

            // Header for the four category rows, merged and filled like the other headers.
            Row row3 = OfficeWordAPIUtil.AddRowToTable(
                    table1,
                    25,
                    new string[] { IL8NHelper._getstring(category, "S26", "Category"), "" },
                    new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Left },
                    11, true, false, false, "tablecolor");

            row3.Cells[0].GridSpan = 2;
            row3.Cells[0].HorizontalMerge = true;

            row3.Cells[1].GridSpan = 0;
            row3.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(row3, "tablebackground");

            // Three category scores are scaled to 0–10 by dividing by 7, 6 and 3. For example, 5 /
            // 7 × 10 = 7.14 rounds to 7, and 4 / 6 × 10 = 6.67 rounds to 7. The agent score is
            // passed unscaled.
            int overallHealthPts = Convert.ToInt32(Math.Round((double)settingsHealth / 7 * 10, 0));
            int fileHealthPts = Convert.ToInt32(Math.Round((double)fileHealth / 6 * 10, 0));
            int resourceHealthPts = Convert.ToInt32(Math.Round((double)resourceHealth / 3 * 10, 0));

            // overallHealthPts holds the scaled settings score and feeds the settings meter.
            Bitmap settingsHealthMeter = RiskMeterUtil.GetRankedMeterImage(overallHealthPts, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            Bitmap fileHealthMeter = RiskMeterUtil.GetRankedMeterImage(fileHealthPts, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            Bitmap resourceHealthMeter = RiskMeterUtil.GetRankedMeterImage(resourceHealthPts, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            // The agent meter takes agentHealth directly, with no scaling.
            Bitmap agentHealthMeter = RiskMeterUtil.GetRankedMeterImage(agentHealth, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            // The meters are placed at 6.2 inches from the left, 0.82 inches apart starting at
            // 3.03, to line up with the four 80-high label rows added below. Changing row heights
            // or order means moving these pictures too.
            var settingsHealthBar = OfficeWordAPIUtil.GetPicture(settingsHealthMeter, 6.2, 3.03, 2.7, .7, Color.White);
            shapeTree.Elements.Add(settingsHealthBar);
            var fileHealthBar = OfficeWordAPIUtil.GetPicture(fileHealthMeter, 6.2, 3.85, 2.7, .7, Color.White);
            shapeTree.Elements.Add(fileHealthBar);
            var resourceHealthBar = OfficeWordAPIUtil.GetPicture(resourceHealthMeter, 6.2, 4.67, 2.7, .7, Color.White);
            shapeTree.Elements.Add(resourceHealthBar);
            var agentHealthBar = OfficeWordAPIUtil.GetPicture(agentHealthMeter, 6.2, 5.49, 2.7, .7, Color.White);
            shapeTree.Elements.Add(agentHealthBar);

            // Label rows are left blank on the right, where the meter pictures above cover them;
            // the row order must match the pictures' vertical order.
            OfficeWordAPIUtil.AddRowToTable(table1, 80,
                new string[] { IL8NHelper._getstring(category, "S27", "Settings Health"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(table1, 80,
                new string[] { IL8NHelper._getstring(category, "S28", "File Health"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(table1, 80,
                new string[] { IL8NHelper._getstring(category, "S29", "Resource Health"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            OfficeWordAPIUtil.AddRowToTable(table1, 80,
                new string[] { IL8NHelper._getstring(category, "S30", "SQL Server Agent Health"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.None }, 11, false, false, false, "");

            // The table frame is added after the meter pictures, so it comes later in the shape
            // tree's element order.
            shapeTree.Elements.Add(frame1);
        }

        /// <summary>
        /// The overview slide has a title, then the summary table on the left and the health table
        /// with meters on the right.
        /// </summary>
        private static void SqlServerOverviewSlide(Presentation presentation, SlideLayout layout1, SqlServer data, Issue.ReportParameterCollection reportParameterCollection)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S31", "SQL Server - Overview"), TextAlignmentType.Center, 44, false, false, false, "");
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph1 }, 0.5, 0.3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // Both helpers draw into the same shape tree, and each takes its own ResourceCount ID
            // for its table frame.
            SqlServerSummaryTable(shapeTree, data);
            SqlServerHealthTable(shapeTree, data, reportParameterCollection);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Charts the five databases the log-size comparer ranks highest, in the lower-left quarter
        /// of the utilization slide.
        /// </summary>
        private static void AddTop5DatabasesByLogFileSizeChart(GroupShape shapeTree, SqlServer data, IReportStyle _reportStyle)
        {
            // Collects every database with at least one file of type "LOG"; databases without one
            // are left out of the chart.
            List<Database> unsortedDataRepositories = new List<Database>();

            foreach (Database dataRepository in data.Databases)
            {
                foreach (DatabaseFile dbFile in dataRepository.Files)
                {
                    // The type match is exact and case-sensitive.
                    if (dbFile.Type == "LOG")
                    {
                        unsortedDataRepositories.Add(dataRepository);
                        break; //break the foreach databaseFile loop, we don't want to add repository more than once
                    }
                }
            }

            // Sort then Reverse flips the comparer's order, so the loop below takes entries from
            // the comparer's end first.
            unsortedDataRepositories.Sort(new DatabaseLogFileSizeComparer());
            unsortedDataRepositories.Reverse();

            // Keyed by database name, so the chart's bars end up in name order, not size order;
            // two databases with the same name would make Add throw.
            SortedDictionary<string, double> dataRepositoriesList = new SortedDictionary<string, double>();

            // The loop runs over every database but stops adding once five are stored; with fewer
            // candidates all are charted.
            foreach (Database dr in unsortedDataRepositories)
            {
                if (dataRepositoriesList.Count < 5)
                {
                    dataRepositoriesList.Add(dr.Name, dr.GetLogFileTotalSize());
                }
            }

            // Extra modernization settings are built only when the global flag is set; otherwise
            // null is passed.
            ExtraChartSettingsReportModernization chartSettingsExtra = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                chartSettingsExtra = new ExtraChartSettingsReportModernization(true, true, true);
            }

            // Each quality level places the chart at 0 by 4 inches, 5.6 wide; only the chart call
            // and, for Standard2D, the height differ.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap chartImage = ChartsAndGraphs.BarChart(dataRepositoriesList, IL8NHelper._getstring(category, "S32", "Top 5 Databases by Log File Size"), "", new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                Picture pictureTop5LogFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 4, 5.6, 3.19, Color.White);
                shapeTree.Elements.Add(pictureTop5LogFiles);

                chartImage.Dispose();
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // The bigger bar chart with is3D false for the Standard2D look.
                Bitmap chartImage = ChartsAndGraphs.BarChartBigger(dataRepositoriesList, IL8NHelper._getstring(category, "S32", "Top 5 Databases by Log File Size"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                Picture pictureTop5LogFiles;
                // With modernization on, Standard2D uses a shorter 2.01-inch box instead of 3.19.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    pictureTop5LogFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 4, 5.6, 2.01, Color.White);
                }
                else
                {
                    pictureTop5LogFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 4, 5.6, 3.19, Color.White);
                }
                
                shapeTree.Elements.Add(pictureTop5LogFiles);

                chartImage.Dispose();
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap chartImage = ChartsAndGraphs.BarChartBigger(dataRepositoriesList, IL8NHelper._getstring(category, "S32", "Top 5 Databases by Log File Size"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                Picture pictureTop5LogFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 4, 5.6, 3.19, Color.White);
                shapeTree.Elements.Add(pictureTop5LogFiles);

                chartImage.Dispose();
            }
        }

        /// <summary>
        /// Same selection and layout as the log-size chart, but for files of type "ROWS", ranked by
        /// data size and placed in the upper-left at 0.9 inches.
        /// </summary>
        private static void AddTop5DatabasesByDataFileSizeChart(GroupShape shapeTree, SqlServer data, IReportStyle _reportStyle)
        {
            List<Database> unsortedDataRepositories = new List<Database>();

            foreach (Database dataRepository in data.Databases)
            {
                foreach (DatabaseFile dbFile in dataRepository.Files)
                {
                    if (dbFile.Type == "ROWS")
                    {
                        unsortedDataRepositories.Add(dataRepository);
                        break; //break the foreach databaseFile loop, we don't want to add repository more than once
                    }
                }
            }

            // The order is reversed as in the log chart, so the first five taken come from the
            // comparer's end.
            unsortedDataRepositories.Sort(new DatabaseDataFileSizeComparer());
            unsortedDataRepositories.Reverse();

            SortedDictionary<string, double> dataRepositoriesList = new SortedDictionary<string, double>();

            foreach (Database dr in unsortedDataRepositories)
            {
                if (dataRepositoriesList.Count < 5)
                {
                    dataRepositoriesList.Add(dr.Name, dr.GetDataFileTotalSize());
                }
            }

            ExtraChartSettingsReportModernization chartSettingsExtra = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                chartSettingsExtra = new ExtraChartSettingsReportModernization(true, true, true);
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap chartImage = ChartsAndGraphs.BarChart(dataRepositoriesList, IL8NHelper._getstring(category, "S33", "Top 5 Databases by Data File Size"), "", new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                // Here the bitmap is disposed before the picture is added to the tree; GetPicture
                // has already returned.
                Picture pictureTop5DataFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 0.9, 5.6, 3.19, Color.White);
                chartImage.Dispose();
                shapeTree.Elements.Add(pictureTop5DataFiles);
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap chartImage = ChartsAndGraphs.BarChartBigger(dataRepositoriesList, IL8NHelper._getstring(category, "S33", "Top 5 Databases by Data File Size"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                Picture pictureTop5DataFiles;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    // The shorter modernized height for Standard2D, as in the log-size chart.
                    pictureTop5DataFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 0.9, 5.6, 2.01, Color.White);
                }
                else
                {
                    pictureTop5DataFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 0.9, 5.6, 3.19, Color.White);
                }

                chartImage.Dispose();
                shapeTree.Elements.Add(pictureTop5DataFiles);
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap chartImage = ChartsAndGraphs.BarChartBigger(dataRepositoriesList, IL8NHelper._getstring(category, "S33", "Top 5 Databases by Data File Size"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettingsExtra);

                Picture pictureTop5DataFiles = OfficeWordAPIUtil.GetPicture(chartImage, 0, 0.9, 5.6, 3.19, Color.White);
                chartImage.Dispose();
                shapeTree.Elements.Add(pictureTop5DataFiles);
            }
        }

        /// <summary>
        /// Builds the CPU pie chart from whole-number percentages that are topped up to 100, in the
        /// upper-right of the utilization slide.
        /// </summary>
        private static void AddCpuUsageByDatabasePieChart(GroupShape shapeTree, SqlServer data, IReportStyle _reportStyle)
        {
            // Keyed by database name; two databases with the same name would make Add throw.
            Dictionary<string, int> databaseCpuUsage = new Dictionary<string, int>();
            int accumulatedPercent = 0;

            foreach (Database db in data.Databases)
            {
                //Below means there's no CPU activity, no need to add it to the dictionary
                if (db.CpuPercent < 1)
                {
                    continue;
                }

                //We don't need extra precision with the percentage, cast decimal to int. Add the rounded number up to 100
                int percent = Convert.ToInt32(Math.Truncate(db.CpuPercent));
                accumulatedPercent += percent;
                databaseCpuUsage.Add(db.Name, percent);
            }

            //Our percentages don't add up to 100, so let's fake it on the first entry. Add the difference to the first entry.
            if (accumulatedPercent < 100 && databaseCpuUsage.Count() > 0)
            {
                // The top-up goes to the first key in enumeration order. For example, 45.7 → 45
                // and 30.2 → 30 with 0.8 skipped give 75, so the first entry becomes 45 + 25 = 70.
                // Totals over 100 are left unchanged, and an empty dictionary gets no top-up.
                string firstDbKey = databaseCpuUsage.Keys.ElementAt(0);
                databaseCpuUsage[firstDbKey] += 100 - accumulatedPercent;
            }

            // The pie charts get no modernization settings. Legacy sits at 1 inch from the top and
            // the bigger charts at 0.9.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap cpuPieChartImage = ChartsAndGraphs.PieChart(databaseCpuUsage, IL8NHelper._getstring(category, "S34", "CPU Usage by Database"));
                Picture pictureCpuPieChart = OfficeWordAPIUtil.GetPicture(cpuPieChartImage, 4.19, 1, 6.67, 2.6, Color.White);
                shapeTree.Elements.Add(pictureCpuPieChart);

                cpuPieChartImage.Dispose();
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap cpuPieChartImage = ChartsAndGraphs.PieChartBigger(databaseCpuUsage, IL8NHelper._getstring(category, "S34", "CPU Usage by Database"), false, new ChartSettings(_reportStyle.GetAlphaValue()));
                Picture pictureCpuPieChart = OfficeWordAPIUtil.GetPicture(cpuPieChartImage, 4.19, .9, 6.67, 2.6, Color.White);
                shapeTree.Elements.Add(pictureCpuPieChart);

                cpuPieChartImage.Dispose();
            }

            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap cpuPieChartImage = ChartsAndGraphs.PieChartBigger(databaseCpuUsage, IL8NHelper._getstring(category, "S34", "CPU Usage by Database"), true, new ChartSettings(_reportStyle.GetAlphaValue()));
                Picture pictureCpuPieChart = OfficeWordAPIUtil.GetPicture(cpuPieChartImage, 4.19, .9, 6.67, 2.6, Color.White);
                shapeTree.Elements.Add(pictureCpuPieChart);

                cpuPieChartImage.Dispose();
            }
        }

        /// <summary>
        /// Charts actual and projected monthly full-backup sizes for the five databases with the
        /// largest size projected three months out.
        /// </summary>
        private static void AddBackupLineChart(GroupShape shapeTree, SqlServer data, IReportStyle _reportStyle)
        {
            // For each database name, a date-sorted map of size in MB covering past backups and
            // three projected months.
            SortedDictionary<string, SortedDictionary<DateTime, int>> projectedBackupSizes = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
            // Groups database names by their projected size at three months; the keys are sorted
            // in ascending order.
            SortedDictionary<int, List<string>> sortedDataRepositoryList = new SortedDictionary<int, List<string>>();

            foreach (Database dr in data.Databases)
            {
                if (!projectedBackupSizes.ContainsKey(dr.Name))
                {
                    projectedBackupSizes.Add(dr.Name, new SortedDictionary<DateTime, int>());
                }

                List<int> allBackupSizes = new List<int>();

                foreach (DatabaseBackup db in dr.MonthlyFullBackups)
                {
                    // A backup's Month value counts back from the run date, so Month 2 is placed
                    // two months before RunDate.
                    DateTime dt1 = data.RunDate.AddMonths(0 - db.Month);
                    // The inner map is keyed by date, so two backups with the same Month value
                    // make Add throw.
                    projectedBackupSizes[dr.Name].Add(dt1, db.UncompressedSizeMb);
                    allBackupSizes.Add(db.UncompressedSizeMb);
                }

                //Don't include databases that haven't backed up once
                if (allBackupSizes.Count == 0)
                {
                    // Databases with no monthly full backups are removed again and left out of the
                    // ranking and the chart.
                    projectedBackupSizes.Remove(dr.Name);
                    continue;
                }

                //Ok, we know this database has at least 1 backup to analyze
                long reading1 = Utility.GetRegressionValueAtPointInFuture(allBackupSizes, 1);
                long reading2 = Utility.GetRegressionValueAtPointInFuture(allBackupSizes, 2);
                long reading3 = Utility.GetRegressionValueAtPointInFuture(allBackupSizes, 3);

                // The projections are narrowed from long to int and keyed one, two and three
                // months after RunDate; a backup dated on one of those months would collide on
                // Add.
                projectedBackupSizes[dr.Name].Add(data.RunDate.AddMonths(1), (int)reading1);
                projectedBackupSizes[dr.Name].Add(data.RunDate.AddMonths(2), (int)reading2);
                projectedBackupSizes[dr.Name].Add(data.RunDate.AddMonths(3), (int)reading3);

                // Databases with equal three-month projections share a list in this map rather
                // than overwriting each other.
                if (!sortedDataRepositoryList.ContainsKey((int)reading3))
                {
                    sortedDataRepositoryList.Add((int)reading3, new List<string>());
                }

                sortedDataRepositoryList[(int)reading3].Add(dr.Name);
            }

            //Iterate through our list of growing databases and find the top five, should be easy since our Dictionary is sorted
            List<int> reverseDictionaryKeys = sortedDataRepositoryList.Keys.Reverse().ToList();
            SortedDictionary<string, SortedDictionary<DateTime, int>> top5DataRepositories = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
            // Reversed keys go from largest to smallest projection. Within a tie, names are taken
            // in the order the databases were visited, until five are stored.
            foreach (int drSize in reverseDictionaryKeys)
            {
                List<string> drs = sortedDataRepositoryList[drSize];
                foreach (string dr in drs)
                {
                    // A name can appear only once here, because databases with duplicate names
                    // already share one entry in projectedBackupSizes.
                    if (top5DataRepositories.Count < 5)
                    {
                        top5DataRepositories.Add(dr, projectedBackupSizes[dr]);
                    }
                }
            }

            // No chart is added when no database has any backups.
            if (top5DataRepositories != null && top5DataRepositories.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The line chart's title gets " (MB)" appended. It sits in the lower right at
                    // 5 by 3.9 inches, and every quality level uses the same placement.
                    Bitmap bakimg = ChartsAndGraphs.GetBackupLineChart(top5DataRepositories, IL8NHelper._getstring(category, "S35", "Top 5 Monthly Backup Size") + " (MB)");

                    Picture pictureTop5FullBackupSize = OfficeWordAPIUtil.GetPicture(bakimg, 5, 3.9, 5, 3.28, Color.White);
                    shapeTree.Elements.Add(pictureTop5FullBackupSize);
                    bakimg.Dispose();
                }

                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bakimg = ChartsAndGraphs.GetBackupLineChartBigger(top5DataRepositories, IL8NHelper._getstring(category, "S35", "Top 5 Monthly Backup Size") + " (MB)", false, new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture pictureTop5FullBackupSize = OfficeWordAPIUtil.GetPicture(bakimg, 5, 3.9, 5, 3.28, Color.White);
                    shapeTree.Elements.Add(pictureTop5FullBackupSize);
                    bakimg.Dispose();
                }

                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bakimg = ChartsAndGraphs.GetBackupLineChartBigger(top5DataRepositories, IL8NHelper._getstring(category, "S35", "Top 5 Monthly Backup Size") + " (MB)", true, new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture pictureTop5FullBackupSize = OfficeWordAPIUtil.GetPicture(bakimg, 5, 3.9, 5, 3.28, Color.White);
                    shapeTree.Elements.Add(pictureTop5FullBackupSize);
                    bakimg.Dispose();
                }
            }
        }

        /// <summary>
        /// The utilization slide is a title and four charts, each placed by its helper into a fixed
        /// quarter of the slide.
        /// </summary>
        private static void SqlServerUtilizationSlide(Presentation presentation, SlideLayout layout1, SqlServer data, IReportStyle _reportStyle)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S36", "SQL Server - Utilization"), TextAlignmentType.Center, 44, false, false, false, "");
            // This title sits at 0.2 inches, a little higher than on the other slides, leaving
            // room for the upper chart row.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph }, 0.5, 0.2, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // Each helper adds its own picture to the shared tree. The order sets their order in
            // the tree, while their positions come from each helper's coordinates.
            AddTop5DatabasesByLogFileSizeChart(shapeTree, data, _reportStyle);
            AddCpuUsageByDatabasePieChart(shapeTree, data, _reportStyle);
            AddTop5DatabasesByDataFileSizeChart(shapeTree, data, _reportStyle);
            AddBackupLineChart(shapeTree, data, _reportStyle);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// One slide per issue, in list order; an empty list adds no slides.
        /// </summary>
        private static void IssueSlides(Presentation presentation, SlideLayout layout1, SqlServer data, List<IssueDetail> issues)
        {
            foreach (IssueDetail issue in issues)
                IssueSlide(presentation, layout1, issue);
        }

        /// <summary>
        /// Builds one issue slide with a fixed title and a bulleted list showing the issue's title
        /// and score, its issue text and its recommendation.
        /// </summary>
        private static void IssueSlide(Presentation presentation, SlideLayout layout1, IssueDetail issueDetail)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring("NetworkAssessmentPowerPoint", "S38", "Issue Review"), TextAlignmentType.Center, 44, false, false, false, "");

            // The heading line reads, for example, "Weak setting (12 pts)", built from Title and
            // Score.
            string bulletIssueName = issueDetail.Title + " (" + issueDetail.Score.ToString() + " pts)";

            TextParagraph textParagraphIssueName = OfficeWordAPIUtil.GetTextParagraph(bulletIssueName, TextAlignmentType.Left, 20, true, true, false, "");

            TextRun textRunIssueTitle = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S52", "Issue") + ": ", 20, true, true, false, "");
            TextRun textRunIssueTitleNorm = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue, 24, false, false, false, "");
            // An empty paragraph has a 20-point label run and a 24-point body run appended, so the
            // label and the text share one bullet.
            TextParagraph textParagraphIssue = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 20, true, true, false, "");
            textParagraphIssue.Content.Add(textRunIssueTitle);
            textParagraphIssue.Content.Add(textRunIssueTitleNorm);

            // The recommendation label is looked up under the NetworkAssessmentPowerPoint
            // category, not this class's category, and key S39 there is a different string from
            // S39 here.
            TextRun textRunRecommendationTitle = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring("NetworkAssessmentPowerPoint", "S39", "Recommendation") + ": ", 20, true, true, false, "");
            TextRun textRunRecommendationTitleNorm = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 24, false, false, false, "");
            TextParagraph textParagraphRecommendation = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 20, true, true, false, "");
            textParagraphRecommendation.Content.Add(textRunRecommendationTitle);
            textParagraphRecommendation.Content.Add(textRunRecommendationTitleNorm);

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph }, 0.5, 0.3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // The three paragraphs become one list box under the title, in the same area the
            // agenda and next-steps slides use.
            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
            {
                textParagraphIssueName,
                textParagraphIssue,
                textParagraphRecommendation
            }, 0.5, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            // The note for issue slides comes from the other report's category and tells the
            // presenter to remove issues they do not wish to highlight.
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring("NetworkAssessmentPowerPoint", "S40", "This is an issue slide.  One is created for each issue found.  Remove issues that you do not wish to highlight"));
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Closing slide with a fixed list of five localized next steps and a presenter note.
        /// </summary>
        private static void NextStepsSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S37", "Next Steps"), TextAlignmentType.Center, 44, false, false, false, "");

            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S47", "Agree on List of Issues to Resolve"), TextAlignmentType.Left, 32, false, false, false, "");
            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S48", "Present Project Estimates and Costs"), TextAlignmentType.Left, 32, false, false, false, "");
            TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S49", "Establish Timelines"), TextAlignmentType.Left, 32, false, false, false, "");
            TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S50", "Set Milestones"), TextAlignmentType.Left, 32, false, false, false, "");
            TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S51", "Get Signoff to Begin Work"), TextAlignmentType.Left, 32, false, false, false, "");

            // All five steps share one indent level, so they form a flat list with no sub-items.
            textParagraph2.Level = TextIndentLevelType.ThreeLevel;
            textParagraph3.Level = TextIndentLevelType.ThreeLevel;
            textParagraph4.Level = TextIndentLevelType.ThreeLevel;
            textParagraph5.Level = TextIndentLevelType.ThreeLevel;
            textParagraph6.Level = TextIndentLevelType.ThreeLevel;

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { textParagraph1 }, 0.5, 0.3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
            {
                textParagraph2,
                textParagraph3,
                textParagraph4,
                textParagraph5,
                textParagraph6
            }, 0.5, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            CommonSlideData commonSlideData1 = new CommonSlideData();
            commonSlideData1.ShapeTree = shapeTree;

            var slide = new Slide();
            slide.CommonSlideData = commonSlideData1;
            slide.Layout = layout1;
            // Key S39 in this category is this slide's note, which is separate from the S39
            // recommendation label looked up under the other category.
            OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(category, "S39", "The Next Steps lists all recommendations for all issues.  If you remove an issue, you should remove the corresponding recommendation."));
            presentation.Slides.Add(slide);
        }
    }
}
