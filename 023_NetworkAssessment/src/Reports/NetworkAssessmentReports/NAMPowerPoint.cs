/*
 * Builds a 4:3 slide presentation from one network assessment data set, with an optional older one
 * for comparison, and writes it to a stream or returns its bytes. GenerateAssessmentDocument fixes
 * the order: preload caches, then the title, agenda and environment slides, an optional patching
 * slide, a risk and issue score slide, one slide per new issue, and a next-steps slide, then it
 * attaches the slide master and saves. Each slide method builds a group shape tree, adds text
 * boxes, chart pictures or a table, wraps the tree in a slide tied to the shared layout and
 * appends it. The static osColors map is shared: BuildOsColorMapping fills it and
 * GetComputersPieChart reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Presentation.Drawing;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;
using Shape = Independentsoft.Office.Presentation.Drawing.Shape;
using Transform2D = Independentsoft.Office.Drawing.Transform2D;
using Independentsoft.Office.Presentation;
using NetworkAssessment.Reports.Util;
using MindFusion.Charting.WinForms;
using System.Drawing;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;
using static NetworkAssessment.Reports.Customization.ReportTheme;
using Utility.Profiling.Interfaces;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Every slide and chart method is virtual, so a subclass can replace one slide and keep the
    /// slide order set by GenerateAssessmentDocument. ResourceCount lives on the instance, so the
    /// IDs handed out by GetLayoutCommonSlideData keep rising if one instance builds several
    /// documents.
    /// </summary>
    public class NAMPowerPoint : INAMPowerPoint
    {
        /// <summary>
        /// Static settings; the tracing done in GenerateAssessmentDocument goes through the
        /// _profiler instance field rather than through these values.
        /// </summary>
        public static readonly Boolean Profiler_Enabled = false;
        public static readonly String Profiler_LogPath = @"c:\temp\NAMPowerPointProfiler.txt";
        /// <summary>
        /// GenerateAssessmentDocument calls Trace on this around each issue load, so the logger
        /// must be non-null by the time that method runs.
        /// </summary>
        protected readonly IProfilerLogger _profiler;

        /// <summary>
        /// Resource group passed to IL8NHelper._getstring for most slide text. Keys are scoped by
        /// group: "S3" gives different text here than under "Full Detail Report", as TitleSlide and
        /// AgendaSlide show.
        /// </summary>
        static string category = "NetworkAssessmentPowerPoint";
        /// <summary>
        /// Font family for every label, legend and title font the chart methods below create.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Shared by all instances, not per document. BuildOsColorMapping clears and refills it
        /// during each EnvironmentSlide, and GetComputersPieChart looks slice colors up in it by OS
        /// name.
        /// </summary>
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

        /// <summary>
        /// Red, green and yellow used by GetOperatingSystemSupportChart, which lists them in the
        /// order red, yellow, green.
        /// </summary>
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        /// <summary>
        /// Pre-incremented by GetLayoutCommonSlideData. On a fresh instance the layout's shape tree
        /// gets ID "1" and the master's gets ID "2".
        /// </summary>
        private int ResourceCount = 0;
        /// <summary>
        /// Takes the logger from the caller so traces from issue loading go where the caller
        /// chooses.
        /// </summary>
        public NAMPowerPoint(IProfilerLogger profilerLogger)
        {
            _profiler = profilerLogger;
        }
        /// <summary>
        /// Builds its own ProfilerLogger so _profiler is set even when no logger is supplied.
        /// </summary>
        public NAMPowerPoint()
        {
            _profiler = new ProfilerLogger(false, "");
        }

        /// <summary>
        /// Renders into an in-memory stream and returns ToArray, a new array holding the whole
        /// saved document. Takes the same arguments as GenerateAssessmentDocument and follows the
        /// same null rules.
        /// </summary>
        public virtual byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            MemoryStream outstream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outstream, newData, oldData, newSurveyIssues, oldSurveyIssues, newIssueExceptionWorksheet, oldIssueExceptionWorksheet, savedServices, reportParameterCollection);
            return outstream.ToArray();
        }

        /// <summary>
        /// newData must be non-null, because the patching check and EnvironmentSlide read it
        /// directly. oldData and both survey issue lists may be null. The caller owns outStream;
        /// the presentation is saved into it in one call at the end.
        /// </summary>
        public virtual void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData,
            List<IssueDetail> newSurveyIssues, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Initialize our presentation object, which we will use as the model the API will use to build the 
            // document.

            Presentation presentation = new Presentation();
            OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartr = new ChartsAndGraphs(theme);

            // This is what the API will use to build out the first slide.  You can make it a lot more complicated
            // than this example.

            SlideLayout slideLayout1 = new SlideLayout();
            // GetLayoutCommonSlideData runs once for the layout and once for the master, so each
            // gets its own shape tree object and its own ID.
            slideLayout1.CommonSlideData = GetLayoutCommonSlideData();

            // This is what the API will use to build out the default slide layout.  Technically, in OpenXML all
            // slides are based off of a master, but since our master is of type, "Custom", we have to add at least
            // one layout to the slideMaster (I think).

            SlideMaster slideMaster1 = new SlideMaster();
            slideMaster1.CommonSlideData = GetLayoutCommonSlideData();
            slideMaster1.Layouts.Add(slideLayout1);
            slideMaster1.TextStyles = new SlideMasterTextStyles();
            slideMaster1.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
            // Title text in the master's first list level defaults to size 44. This matches the
            // size-44 titles most slide methods pass explicitly.
            slideMaster1.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

            // Computer caches for both data sets are filled once, before the first slide method
            // reads either data set.
            PreloadCaches(newData, oldData);
            TitleSlide(presentation, slideLayout1, reportStyle.PreparedFor, reportStyle.PreparedBy);
            AgendaSlide(presentation, slideLayout1);
            EnvironmentSlide(presentation, slideLayout1, newData, reportStyle);

            // Check win update service offline client to see if we should add the update status section
            if (((newData.WasMBSAUpdatesRun() || newData.MbsaWindowsUpdateListHasValues())))
            {
                // The patching slide appears only if the update records hold at least one issue.
                // For example, three records with 0, 2 and 1 issues give 3 and the slide is built;
                // if every IssueList is empty the total is 0 and the slide is skipped.
                int foundIssues = 0;
                var patches = newData.GetMbsaUpdatesOutput();
                // Appends the Windows Update summary records to the list returned for the update
                // output. PatchingSlide later fetches and combines both sources again on its own.
                patches.AddRange(newData.GetMbsaPatchSummaryFromWindowsUpdates());
                foreach (Msba update in patches)
                {
                    foundIssues += update.IssueList.Count;
                }

                if (foundIssues > 0)
                {
                    PatchingSlide(presentation, slideLayout1, newData, reportStyle);
                }
            }

            // These start as empty lists so the risk slide sees Count 0, not null, when a data set
            // is absent.
            List<IssueDetail> newIssueList = new List<IssueDetail>();
            List<IssueDetail> oldIssueList = new List<IssueDetail>();
            if (newData != null)
            {
                _profiler.Trace("Start Loading NewData Issues");
                // Issues computed from newData, using its exception worksheet, are loaded first;
                // survey issues are then appended, so both kinds are sorted together below.
                newIssueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(newData, newIssueExceptionWorksheet, null, savedServices, reportParameterCollection);
                _profiler.Trace("End Loading NewData Issues");
                if (newSurveyIssues != null)
                {
                    newIssueList.AddRange(newSurveyIssues);
                }
                // Sort uses IssueDetailComparer and Reverse flips the result. Issue slides and
                // score charts therefore get the list in descending comparer order.
                newIssueList.Sort(new IssueDetailComparer());
                newIssueList.Reverse();

            }

            // The old data set goes through the same steps with its own worksheet and survey
            // issues. Its list feeds only the score comparison on the risk slide, not the issue
            // slides.
            if (oldData != null)
            {
                _profiler.Trace("Start Loading OldData Issues");
                oldIssueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData, oldIssueExceptionWorksheet, null, savedServices, reportParameterCollection);
                _profiler.Trace("End Loading OldData Issues");
                if (oldSurveyIssues != null)
                {
                    oldIssueList.AddRange(oldSurveyIssues);
                }
                oldIssueList.Sort(new IssueDetailComparer());
                oldIssueList.Reverse();
            }

            // Legacy and Standard2D both pass is3D false and only Transparent3D passes true. A
            // chart quality outside these three adds no risk and issue slide.
            if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                RiskAndIssueScoreSlideNew(presentation, slideLayout1, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
            }
            else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                RiskAndIssueScoreSlideNew(presentation, slideLayout1, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
            }
            else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                RiskAndIssueScoreSlideNew(presentation, slideLayout1, newData, oldData, newIssueList, oldIssueList, true, reportStyle);
            }
            // One slide per entry in the sorted new list. A list of 12 issues adds 12 slides
            // between the score slide and the next-steps slide.
            foreach (var issueDetail in newIssueList)
            {
                IssueSlide(presentation, slideLayout1, issueDetail);
            }

            NextStepsSlide(presentation, slideLayout1);
            // The master holds the single layout every slide points to. It is attached after all
            // slides exist, just before sizing and saving.
            presentation.SlideMasters.Add(slideMaster1);
            // Sizes are in English Metric Units, 914400 per inch, so 9144000 by 6858000 is a 10 by
            // 7.5 inch 4:3 slide. The inch positions used by the slide methods are laid out inside
            // this area, such as the 10-wide issue graph placed at left 0.
            presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen4x3);
            presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000);
            // Writes the finished package to outStream. No slides can be added after this call.
            presentation.Save(outStream);
        }

        /// <summary>
        /// Either data set may be null; a null one is skipped and the other is still preloaded.
        /// </summary>
        protected virtual void PreloadCaches(AssessmentData newData, AssessmentData oldData)
        {
            if (newData != null)
            {
                newData.PreloadComputerCacheForAllDomains();
            }

            if (oldData != null)
            {
                oldData.PreloadComputerCacheForAllDomains();
            }
        }

        /// <summary>
        /// Returns an empty shape tree: a group shape named "layout" with an empty group transform.
        /// Each call takes the next ResourceCount value as its ID.
        /// </summary>
        protected virtual CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape groupShape2 = new GroupShape();
            // The pre-increment makes IDs start at "1" for a new instance and go up by one per
            // call.
            groupShape2.ID = (++ResourceCount).ToString();
            groupShape2.Name = "layout";
            groupShape2.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = groupShape2;

            return slideCommonData;
        }

        /// <summary>
        /// Title slide: the report name at size 48 in an upper box, then a second box with the
        /// Prepared For and Prepared By labels at size 20, each followed by its value at size 24.
        /// </summary>
        protected virtual void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy)
        {
            GroupShape groupShape2 = new GroupShape();
            groupShape2.ID = "1";
            groupShape2.Name = "ShapeTree";
            groupShape2.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring("Full Detail Report", "S3", "Network Assessment"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 48, false, false, false, "");
            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S45", "Prepared For") + ":", Independentsoft.Office.Drawing.TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, Independentsoft.Office.Drawing.TextAlignmentType.Left, 24, false, false, false, "disabled");
            TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S46", "Prepared By") + ":", Independentsoft.Office.Drawing.TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, Independentsoft.Office.Drawing.TextAlignmentType.Left, 24, false, false, false, "disabled");

            // Positions are in inches on the 10 by 7.5 slide. The name box starts 2.33 down and
            // 0.75 in; the details box starts at 4.25 down, indented to 1.5 and 7 wide.
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, .75, 2.33, 8.5, 1.61);
            groupShape2.Elements.Add(shape1);

            Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph2, textParagraph3, textParagraph4, textParagraph5 }, 1.5, 4.25, 7, 1.92);
            groupShape2.Elements.Add(shape2);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = groupShape2;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            // Title, agenda, environment, patching and score slides all get this same placeholder
            // note. Issue and next-steps slides get notes that explain how to edit them.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);

        }

        /// <summary>
        /// Agenda slide: a left-aligned title box and a list box with four section names, each
        /// centered at size 32.
        /// </summary>
        protected virtual void AgendaSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape groupShape2 = new GroupShape();
            groupShape2.ID = "1";
            groupShape2.Name = "ShapeTree";
            groupShape2.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S1", "Agenda"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");
            TextParagraph t1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S2", "Environment"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph t2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S3", "Risk and Issue Score"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph t3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S4", "Issue Review"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph t4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S5", "Next Steps"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");

            // Level3 sets the indent of each entry inside the list shape; NextStepsSlide uses the
            // same level for its items.
            t1.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            t2.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            t3.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            t4.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            groupShape2.Elements.Add(shape1);

            // The list box sits below the title, at 1.75 down and 4.95 high, the same place used
            // by the issue and next-steps lists.
            Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { t1, t2, t3, t4 }, .5, 1.75, 9, 4.95);
            groupShape2.Elements.Add(shape2);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = groupShape2;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);

        }
        /// <summary>
        /// Adds the environment title to shapeTree. When both workgroup and other computers exist,
        /// the title is centered across the full width from left 0 and tableOffsetY becomes 0.2
        /// inch. Otherwise the title is left-aligned at 0.5 and tableOffsetY keeps the caller's
        /// value. shapeTree is only added to, never reassigned.
        /// </summary>
        public virtual void SetEnvironmentOverviewTableOffsetY(NewSummaryInformation si, ref GroupShape shapeTree, ref Independentsoft.Office.Unit tableOffsetY)
        {
            // Both totals must be above zero. If only one of them is, the title stays left-aligned
            // and the table offset is left unchanged.
            if (si.WorkgroupComputersTotal > 0 && si.OtherComputersTotal > 0)
            {
                TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Environment - Overview"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 44, false, false, false, "");

                Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, 0, .3, 9, 1.25);
                shapeTree.Elements.Add(shape1);
                // Moves the table up to 0.2 inch so the longer table has room on the slide.
                tableOffsetY = new Independentsoft.Office.Unit(.2, Independentsoft.Office.UnitType.Inch);
            }
            else
            {
                TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Environment - Overview"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");

                Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
                shapeTree.Elements.Add(shape1);
            }
        }

        /// <summary>
        /// Environment slide. The left side holds a pie chart of active computers by operating
        /// system above a bar chart of OS support levels. The right side holds a two-column table
        /// of domain, user, group and computer counts. The method also rebuilds the shared osColors
        /// map.
        /// </summary>
        public virtual void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, IReportStyle _reportStyle)
        {
            // Every table count and both section checks below come from this one summary of data.
            NewSummaryInformation si = new NewSummaryInformation(data);

            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            // By default the table top is 1.38 inch, the same height as the top of the pie chart
            // picture, so the two line up.
            Independentsoft.Office.Unit tableOffsetY = new Independentsoft.Office.Unit(1.38, Independentsoft.Office.UnitType.Inch);
            // Same branch as SetEnvironmentOverviewTableOffsetY. When both optional sections are
            // shown, the table gains eight rows, so it starts at 0.2 inch and the title switches
            // to the centered form.
            if (si.WorkgroupComputersTotal > 0 && si.OtherComputersTotal > 0)
            {
                TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Environment - Overview"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 44, false, false, false, "");

                Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, 0, .3, 9, 1.25);
                shapeTree.Elements.Add(shape1);
                tableOffsetY = new Independentsoft.Office.Unit(.2, Independentsoft.Office.UnitType.Inch);
            }
            else
            {
                TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Environment - Overview"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");

                Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
                shapeTree.Elements.Add(shape1);
            }

            // Sorted by OS name, so every chart built from these maps sees the names in a stable
            // order.
            SortedDictionary<string, int> osCountsActive = new SortedDictionary<string, int>();
            SortedDictionary<string, int> osCountsInactive = new SortedDictionary<string, int>();

            // Both maps are filled through ref. Only the active map feeds the pie chart below.
            data.GetOperatingSystemCountsForActiveAndInactive(ref osCountsActive, ref osCountsInactive, "Unidentified OS");

            // Colors come from every OS, active or not, in sorted order. With OS names A, B and C
            // the colors are red, green and purple, even when only B has active computers.
            SortedDictionary<string, int> osCountsAll = data.GetOperatingSystemCounts(IL8NHelper._getstring(category, "S8", "Unidentified OS"));
            BuildOsColorMapping(osCountsAll);

            Dictionary<String, Int32> newDictionary = osCountsActive.ToDictionary(x => x.Key, x => x.Value);
            // Starts as an empty Picture, so something is always added to the shape tree even if
            // the chart quality matches none of the branches.
            Picture picture = new Picture();

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The subtitle is the active total in brackets: active counts of 30 and 10 give
                // "(40)". Each branch releases its bitmap right after GetPicture places it on the
                // slide, 6.75 wide from the left edge.
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.PieChartTopFive(newDictionary, IL8NHelper._getstring(category, "S9", "Active Computers by Operating System"), "(" + osCountsActive.Values.Sum().ToString() + ")");

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, 0f, 1.38, 6.75, 3.16, System.Drawing.Color.White);
                bitmap1.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // The non-legacy branches use the larger pie chart variant and pass the 3D flag
                // (false here, true for Transparent3D) plus the style's alpha value.
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.PieChartTopFiveBigger(newDictionary, IL8NHelper._getstring(category, "S9", "Active Computers by Operating System"), "(" + osCountsActive.Values.Sum().ToString() + ")", false, new ChartSettings(_reportStyle.GetAlphaValue()));

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, 0f, 1.38, 6.75, 3.16, System.Drawing.Color.White);
                bitmap1.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.PieChartTopFiveBigger(newDictionary, IL8NHelper._getstring(category, "S9", "Active Computers by Operating System"), "(" + osCountsActive.Values.Sum().ToString() + ")", true, new ChartSettings(_reportStyle.GetAlphaValue()));

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, 0f, 1.38, 6.75, 3.16, System.Drawing.Color.White);
                bitmap1.Dispose();

            }
            shapeTree.Elements.Add(picture);


            // Four counters start at zero and are filled through ref with the number of computers
            // at each support level.
            int supported = 0;
            int extended = 0;
            int unsupported = 0;
            int unknown = 0;
            data.GetOsSupportedCounts(ref supported, ref extended, ref unsupported, ref unknown);

            // All four categories are always charted, including zeros. The bars follow the sorted
            // translated labels, not the order added here.
            SortedDictionary<string, int> chartForOsSupport = new SortedDictionary<string, int>();
            chartForOsSupport.Add(IL8NHelper._getstring(category, "S56", "Supported"), supported);
            chartForOsSupport.Add(IL8NHelper._getstring(category, "S57", "Extended Support"), extended);
            chartForOsSupport.Add(IL8NHelper._getstring(category, "S58", "Unsupported"), unsupported);
            chartForOsSupport.Add(IL8NHelper._getstring(category, "S63", "Unknown"), unknown);

            Picture picture1 = new Picture();
            // BandedRows alternates row shading. The grid columns are added in the chart-quality
            // branches below: 2.4 + 0.6 = 3.0 inches, which matches the frame width. A quality
            // matching no branch leaves the grid with no columns.
            Independentsoft.Office.Drawing.Tables.Table table1 = new Independentsoft.Office.Drawing.Tables.Table();
            table1.BandedRows = true;
            table1.Grid = new TableGrid();
            ExtraChartSettingsReportModernization reportModSettings = null;
            string valueAxesLabel = IL8NHelper._getstring(category, "S59", "Number of Computer");
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                reportModSettings = new ExtraChartSettingsReportModernization(true, true, true);
                // We don't really need valueAxesLabel in the reportModernization report since we have the Number of Computers row,
                // but we can't get rid of it or it fails.
                valueAxesLabel = "";
            }
            // The bar picture sits at 4.6 inch, just below the pie picture, which ends at 1.38 +
            // 3.16 = 4.54 inch.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap bitmap2 = ChartsAndGraphs.BarChart(chartForOsSupport, IL8NHelper._getstring(category, "S10", "Operating System Support"), "", valueAxesLabel, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture1 = OfficeWordAPIUtil.GetPicture(bitmap2, 0f, 4.6, 6.75, 2.11, System.Drawing.Color.White);
                bitmap2.Dispose();

                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2.4, Independentsoft.Office.UnitType.Inch)));
                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(.6, Independentsoft.Office.UnitType.Inch)));

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap bitmap2 = ChartsAndGraphs.BarChartBigger(chartForOsSupport, IL8NHelper._getstring(category, "S10", "Operating System Support"), "", valueAxesLabel, false, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture1 = OfficeWordAPIUtil.GetPicture(bitmap2, 0f, 4.6, 6.75, 2.11, System.Drawing.Color.White);
                bitmap2.Dispose();

                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2.4, Independentsoft.Office.UnitType.Inch)));
                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(.6, Independentsoft.Office.UnitType.Inch)));
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap bitmap2 = ChartsAndGraphs.BarChartBigger(chartForOsSupport, IL8NHelper._getstring(category, "S10", "Operating System Support"), "", valueAxesLabel, true, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture1 = OfficeWordAPIUtil.GetPicture(bitmap2, 0f, 4.6, 6.75, 2.11, System.Drawing.Color.White);
                bitmap2.Dispose();

                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(2.4, Independentsoft.Office.UnitType.Inch)));
                table1.Grid.Columns.Add(new TableGridColumn(new Independentsoft.Office.Unit(.6, Independentsoft.Office.UnitType.Inch)));
            }
            shapeTree.Elements.Add(picture1);

            // The table has to sit inside a graphic frame to get a position on the slide. The
            // frame's ID is fixed at "3".
            GraphicFrame frame1 = new GraphicFrame();
            frame1.ID = "3";
            frame1.Name = "table 1";
            frame1.GraphicObject = table1;
            // The frame is 3 inches wide starting at 6.75, so it ends at 9.75, inside the 10 inch
            // slide and just right of the 6.75-wide charts.
            Independentsoft.Office.Unit width = new Independentsoft.Office.Unit(3, Independentsoft.Office.UnitType.Inch);
            Independentsoft.Office.Unit offsetX = new Independentsoft.Office.Unit(6.75, Independentsoft.Office.UnitType.Inch);
            Independentsoft.Office.Unit height = new Independentsoft.Office.Unit(4, Independentsoft.Office.UnitType.Inch);

            frame1.Transform2D = new Transform2D();
            // The Y offset is either 1.38 or 0.2 inch, depending on the branch chosen earlier.
            frame1.Transform2D.Offset = new Offset(offsetX, tableOffsetY); // Setting X and Y for the table on far right side.
            frame1.Transform2D.Extents = new Extents(width, height);

            // Section header row: the first cell spans both grid columns, the second has span 0,
            // and both set HorizontalMerge, so the title fills the row. FillRow then shades it
            // with the tablebackground style. The header rows for Users, Security Group and the
            // computer sections repeat this pattern.
            Row row1 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S11", "Domain"), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
            row1.Cells[0].GridSpan = 2;
            row1.Cells[1].GridSpan = 0;
            row1.Cells[0].HorizontalMerge = true;
            row1.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(row1, "tablebackground");


            // Data rows pair a translated label with a count converted by ToString. Totals are
            // centered, while the within-30-days and older-than-30-days sub-rows are right-aligned
            // under them.
            Row row2 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S12", "Domain Controllers"), si.domainControllers.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row2_1 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S13", "Number of Organizational Units"), si.organizationalUnits.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            Row row3 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S14", "Users"), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
            row3.Cells[0].GridSpan = 2;
            row3.Cells[1].GridSpan = 0;
            row3.Cells[0].HorizontalMerge = true;
            row3.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(row3, "tablebackground");

            // The "# " prefix marks the enabled and disabled totals, each followed by its two
            // login-age sub-rows.
            Row row6_1 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { "# " + IL8NHelper._getstring(category, "S15", "Enabled"), si.usersEnabled.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            // Older-than-30-days counts use the red style instead of tabletext, so stale accounts
            // stand out.
            Row row4 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S16", "Last Login within 30 days"), si.usersEnabledLoginWithinLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row5 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S17", "Last Login older than 30 days"), si.usersEnabledLoginOlderThanLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "red");
            Row row6 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { "# " + IL8NHelper._getstring(category, "S18", "Disabled"), si.usersDisabled.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row7 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S19", "Last Login within 30 days"), si.usersDisabledLoginWithinLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row8 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S20", "Last Login older than 30 days"), si.usersDisabledLoginOlderThanLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "red");

            Row row9 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S21", "Security Group"), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
            row9.Cells[0].GridSpan = 2;
            row9.Cells[1].GridSpan = 0;
            row9.Cells[0].HorizontalMerge = true;
            row9.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(row9, "tablebackground");

            Row row10 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S22", "Groups with Users"), si.groupsWithUsers.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row12 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { "# " + IL8NHelper._getstring(category, "S23", "Total Groups"), si.groupsTotal.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");

            // The Active Directory computer section always appears and uses the
            // DomainComputersIsWorkgroupFalse totals.
            Row row13 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
            row13.Cells[0].GridSpan = 2;
            row13.Cells[1].GridSpan = 0;
            row13.Cells[0].HorizontalMerge = true;
            row13.Cells[1].HorizontalMerge = true;
            OfficeWordAPIUtil.FillRow(row13, "tablebackground");

            Row row16 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S25", "Total Computers"), si.DomainComputersIsWorkgroupFalseTotal.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row17 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S26", "Last Login within 30 days"), si.DomainComputersIsWorkgroupFalseLoginWithinLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
            Row row18 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S27", "Last Login older than 30 days"), si.DomainComputersIsWorkgroupFalseLoginOlderThanLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "red");

            // Each optional section adds four rows, a header and three counts, only when its total
            // is above zero. The table therefore has 17, 21 or 25 rows.
            if (si.WorkgroupComputersTotal > 0)
            {
                Row row19 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring("Full Detail Report", "S613", "Workgroup Computers"), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
                row19.Cells[0].GridSpan = 2;
                row19.Cells[1].GridSpan = 0;
                row19.Cells[0].HorizontalMerge = true;
                row19.Cells[1].HorizontalMerge = true;
                OfficeWordAPIUtil.FillRow(row19, "tablebackground");

                Row row20 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S25", "Total Computers"), si.WorkgroupComputersTotal.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
                Row row22 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S26", "Last Login within 30 days"), si.WorkgroupComputersLoginWithinLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
                Row row23 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S27", "Last Login older than 30 days"), si.WorkgroupComputersLoginOlderThanLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "red");
            }
            // The header text for this section comes from
            // NetworkLargeFullDetail2.GetOtherComputersString rather than from this class's
            // resource group.
            if (si.OtherComputersTotal > 0)
            {
                Row row24 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { NetworkLargeFullDetail2.GetOtherComputersString(), "" }, new Independentsoft.Office.Drawing.TextAlignmentType[2], 11, true, false, false, "tablecolor");
                row24.Cells[0].GridSpan = 2;
                row24.Cells[1].GridSpan = 0;
                row24.Cells[0].HorizontalMerge = true;
                row24.Cells[1].HorizontalMerge = true;
                OfficeWordAPIUtil.FillRow(row24, "tablebackground");

                Row row25 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S25", "Total Computers"), si.OtherComputersTotal.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Center, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
                Row row26 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S26", "Last Login within 30 days"), si.OtherComputersLoginWithinLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "tabletext");
                Row row27 = OfficeWordAPIUtil.AddRowToTable(table1, 25, new string[] { IL8NHelper._getstring(category, "S27", "Last Login older than 30 days"), si.OtherComputersLoginOlderThanLast30Days.ToString() }, new Independentsoft.Office.Drawing.TextAlignmentType[] { Independentsoft.Office.Drawing.TextAlignmentType.Right, Independentsoft.Office.Drawing.TextAlignmentType.Left }, 11, false, false, false, "red");
            }

            // The table frame is added last, after both chart pictures, so it comes last in the
            // shape tree.
            shapeTree.Elements.Add(frame1);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);

        }

        /// <summary>
        /// Patching slide. Update records from both sources are combined into one summary per IP,
        /// each summary is sorted into five computer-count buckets, and the buckets are drawn as
        /// one bar chart under a left-aligned title.
        /// </summary>
        protected virtual void PatchingSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, IReportStyle _reportStyle)
        {

            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S28", "Environment - Patching"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");

            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            // patches gathers one PatchSummary per IP across all records. computers is loaded once
            // and reused for every name lookup in the loop.
            Dictionary<String, PatchSummary> patches = new Dictionary<string, PatchSummary>();
            List<Msba> mbsaList = data.GetMbsaUpdatesOutput();
            mbsaList.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates());
            List<global::NetworkAssessment.Computer> computers = data.GetAllComputerDetails();
            // Holds lower-cased names already counted as Unable to Scan, so a name that appears
            // under two IPs adds only one to that bar.
            List<string> updateList = new List<string>();
            foreach (Msba msba in mbsaList)
            {
                // Records with no object or no computer name are skipped before any lookup.
                if (msba == null)
                {
                    continue;
                }

                if (msba.Computer == null)
                {
                    continue;
                }
                // Only the part after the first backslash is used for the lookup, so
                // SOMEDOMAIN\HOST1 becomes HOST1. The summary keeps the full original name.
                String tempname = msba.Computer;
                if (tempname.Contains(@"\"))
                {
                    tempname = tempname.Substring(tempname.IndexOf(@"\") + 1);
                }

                // A record counts only if its IP matches at least one computer ID, its name
                // matches a known computer, that computer is included for the run date, and it
                // lists at least one issue. Any failed check skips the record before a summary is
                // created.
                global::NetworkAssessment.Computer computer = data.GetComputerByName(tempname, computers);
                List<int> computerIds = data.GetComputerIdsMatchingIpWildcardInBetween(msba.Ip);

                if (computerIds.Count == 0)
                {
                    continue;
                }
                if (computer == null)
                {
                    continue;
                }
                if (computer.Include(data.runDate) == false)
                {
                    continue;
                } // Count ony included computers
                if (msba.IssueList.Count < 1)
                {
                    continue;
                }

                PatchSummary patch;
                // The first counted record for an IP creates its summary; later records with the
                // same IP add to it.
                if (patches.ContainsKey(msba.Ip) == false)
                {
                    PatchSummary ps = new PatchSummary();
                    ps.ComputerName = msba.Computer;
                    ps.Ip = msba.Ip;

                    patches.Add(msba.Ip, ps);
                }
                patch = patches[msba.Ip];

                // A Score exactly equal to "Unable to scan" counts as unscannable. Scores
                // containing "failed", in any letter case, are parsed for counts. Every other
                // score is ignored.
                foreach (var issue in msba.IssueList)
                {
                    if (issue.Score == "Unable to scan")
                    {
                        patch.UnableToScan++;
                    }
                    else if (issue.Score.ToLower().IndexOf("failed") >= 0)
                    {
                        // The outer catch covers the Result split; each number conversion has its
                        // own catch, so a bad first number still lets the second one count.
                        try
                        {
                            // Result is split into sentences on ". " and the first word of each
                            // sentence is read as a number. For a Result like "5 updates are
                            // missing. 2 packs are missing." the reads give 5 and 2. A non-numeric
                            // word makes Convert.ToInt32 throw, and that count stays unchanged.
                            var split = issue.Result.Split(new string[] { ". " }, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length >= 1)
                            {
                                var split1 = split[0].Split(' ');
                                if (split1.Length > 0)
                                {
                                    try
                                    {
                                        // The first number counts as missing security updates only
                                        // when the score says critical but not non-critical. A
                                        // score of "Check failed (critical)" adds 5, while "Check
                                        // failed (non-critical)" adds nothing.
                                        if (issue.Score.ToLower().Contains("critical") && !issue.Score.ToLower().Contains("non-critical"))
                                        {
                                            patch.MissingSecurityUpdates += Convert.ToInt32(split1[0]);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            // The second number is added to MissingServicePacks whatever the
                            // score's critical wording.
                            if (split.Length >= 2)
                            {
                                var split1 = split[1].Split(' ');
                                if (split1.Length > 0)
                                {
                                    try
                                    {
                                        patch.MissingServicePacks += Convert.ToInt32(split1[0]);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            // All five buckets start at zero so every bar is drawn. The SortedDictionary orders
            // them by translated label, not by the order added.
            var newDictionary = new SortedDictionary<String, Int32>();
            newDictionary.Add(IL8NHelper._getstring(category, "S29", "Unable to Scan"), 0);//Unable to Scan
            newDictionary.Add(IL8NHelper._getstring(category, "S30", "<=3 Missing Security Updates"), 0);//<=3 Missing Security Updates
            newDictionary.Add(IL8NHelper._getstring(category, "S31", ">3 Missing Security Updates"), 0);//>3 Missing Security Updates
            newDictionary.Add(IL8NHelper._getstring(category, "S32", "Missing Service Packs"), 0);//Missing Service Packs
            newDictionary.Add(IL8NHelper._getstring(category, "S33", "None"), 0);//None
            // Each IP summary is counted once. Unscannable ones go only to Unable to Scan. The
            // rest go to None for 0 updates, to <=3 for 1 to 3, and to >3 for 4 or more, and also
            // to Missing Service Packs when that count is above zero. For example, 2 updates and 1
            // pack counts in both <=3 and Missing Service Packs.
            foreach (PatchSummary value in patches.Values)
            {
                // Any unscannable issue puts the summary here, even if other issues on it were
                // parsed as missing updates.
                if (value.UnableToScan > 0)
                {
                    if (updateList.Contains(value.ComputerName.ToLower()) == false)
                    {
                        newDictionary[IL8NHelper._getstring(category, "S29", "Unable to Scan")]++;//Unable to Scan
                        updateList.Add(value.ComputerName.ToLower());
                    }
                }
                else
                {
                    if (value.MissingSecurityUpdates == 0)
                    {
                        newDictionary[IL8NHelper._getstring(category, "S33", "None")]++;//None
                    }
                    else if (value.MissingSecurityUpdates > 0 && value.MissingSecurityUpdates <= 3)
                    {
                        newDictionary[IL8NHelper._getstring(category, "S30", "<=3 Missing Security Updates")]++;//<=3 Missing Security Updates
                    }
                    else if (value.MissingSecurityUpdates > 3)
                    {
                        newDictionary[IL8NHelper._getstring(category, "S31", ">3 Missing Security Updates")]++;//>3 Missing Security Updates
                    }

                    if (value.MissingServicePacks > 0)
                    {
                        newDictionary[IL8NHelper._getstring(category, "S32", "Missing Service Packs")]++;//Missing Service Packs
                    }
                }
            }

            // Empty by default, as on the environment slide. The chart is placed 0.4 in and 1.83
            // down, 9.33 wide, ending at 9.73 inch.
            Picture picture = new Picture();
            ExtraChartSettingsReportModernization reportModSettings = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                reportModSettings = new ExtraChartSettingsReportModernization(true, true, true);
            }
            // Legacy uses the plain bar chart; the other two use the larger variant with the 3D
            // flag and the style's alpha. None of them pass an axis label.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.BarChart(newDictionary, IL8NHelper._getstring(category, "S62", "Computers with Missing Security Patches"), "", "", new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, .4, 1.83, 9.33, 3.28, System.Drawing.Color.White);
                bitmap1.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.BarChartBigger(newDictionary, IL8NHelper._getstring(category, "S62", "Computers with Missing Security Patches"), "", "", false, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, .4, 1.83, 9.33, 3.28, System.Drawing.Color.White);
                bitmap1.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap bitmap1 = ChartsAndGraphs.BarChartBigger(newDictionary, IL8NHelper._getstring(category, "S62", "Computers with Missing Security Patches"), "", "", true, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                picture = OfficeWordAPIUtil.GetPicture(bitmap1, .4, 1.83, 9.33, 3.28, System.Drawing.Color.White);
                bitmap1.Dispose();
            }
            shapeTree.Elements.Add(picture);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);

        }


        /// <summary>
        /// Draws a horizontal cylinder bar chart. Each bar is labeled "name (value)", the brush
        /// palette has 16 colors, and the chart is rendered to a bitmap the caller owns.
        /// </summary>
        protected virtual System.Drawing.Image GetBarChart(Dictionary<String, Int32> items, int w, int h, string title)
        {
            List<Color> colors = new List<Color>() { Color.Green, Color.Red, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen };
            // The chart and bitmap are drawn at twice the requested size, while fonts are fixed:
            // 400 by 200 renders at 800 by 400 pixels with size 30 axis labels.
            int actualW = w * 2;
            int actualH = h * 2;

            BarChart barChart1 = new BarChart();
            barChart1.BackColor = Color.White;
            barChart1.BarType = MindFusion.Charting.BarType.Cylinder;
            barChart1.Horizontal = true;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Delta;
            barChart1.XAxisSettings.AxisLength = 600;
            barChart1.DistBtwBars = 5;
            barChart1.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.String;
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;
            barChart1.YAxisSettings.RotationAngle = 45;
            barChart1.BarWidth = 80;
            barChart1.BorderType = BorderType.SingleLine;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;
            barChart1.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 30);
            barChart1.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 30);
            barChart1.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 30);
            List<Int32> chartItems = new List<Int32>();
            List<String> chartLabels = new List<String>();
            Int32 max = 0;
            // Labels and values are built in the same pass, so index i in both lists refers to the
            // same entry; max tracks the largest value for axis scaling.
            foreach (String label in items.Keys)
            {
                Int32 value = items[label];
                chartLabels.Add(label + " (" + value.ToString() + ")");
                chartItems.Add(value);
                max = Math.Max(max, value);
            }
            // Both lists are reversed together, so label and value pairs stay matched while the
            // bar order flips from the dictionary's enumeration order.
            chartLabels.Reverse();
            chartItems.Reverse();
            // Axis ticks are a quarter of the largest value, so max 20 gives a step of 5. When
            // every value is 0, a step of 2 is used instead.
            if (max > 0)
            {
                barChart1.XAxisSettings.AxisDelta = (double)max / (double)(4);
            }
            else
            {
                barChart1.XAxisSettings.AxisDelta = (double)2;
            }
            MindFusion.Drawing.BrushCollection barChartColors = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
                barChartColors.Add(new MindFusion.Drawing.SolidBrush(color));
            barChart1.ChartBrushes = barChartColors;
            barChart1.Data = chartItems;
            barChart1.YLabels = chartLabels;
            // The category axis runs from 0 to the bar count, one unit per bar.
            barChart1.YAxisSettings.MaxValue = chartItems.Count;
            barChart1.YAxisSettings.MinValue = 0;

            barChart1.Size = new Size(actualW, actualH);

            barChart1.XAxisSettings.MinValue = 0;
            // The value axis extends 10% past the largest bar but never below 10: max 20 gives 22,
            // and max 5 gives 5.5, which is raised to 10.
            barChart1.XAxisSettings.MaxValue = 1.1 * (double)max;
            barChart1.XAxisSettings.MaxValue = Math.Max(10, barChart1.XAxisSettings.MaxValue);

            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                barChart1.TitleText = title;
                barChart1.TitleOffset = 40f;
            }
            System.Drawing.Bitmap bitmap = new Bitmap(actualW, actualH);

            barChart1.DrawToBitmap(bitmap, new Rectangle(0, 0, actualW, actualH));

            // The chart control is disposed once it has drawn into the bitmap; the returned bitmap
            // must be disposed by the caller.
            barChart1.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Draws horizontal 3D cylinder bars with each value printed above its bar, at twice the
        /// requested size, and returns the bitmap.
        /// </summary>
        protected virtual System.Drawing.Image Get3dBarChart(Dictionary<String, Int32> items, int w, int h, string title, List<Color> customColors)
        {
            List<Color> colors = null;
            // Without custom colors the palette is green, red, red, red, cornsilk. With custom
            // colors the caller's list itself is reversed in place, so the caller sees the new
            // order, and passing the same list again reverses it back.
            if (customColors == null || customColors.Count < 1)
            {
                colors = new List<Color>() { Color.Green, Color.Red, Color.Red, Color.Red, Color.Cornsilk };
            }
            else
            {
                colors = customColors;
                colors.Reverse();



            }

            int actualW = w * 2;
            int actualH = h * 2;

            BarChart barChart1 = new BarChart();
            barChart1.BackColor = Color.White;
            barChart1.BarType = MindFusion.Charting.BarType.Cylinder3D;
            barChart1.Horizontal = true;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.User;
            barChart1.XAxisSettings.AxisLength = 1200;
            barChart1.YAxisSettings.AxisLength = 600;
            barChart1.DistBtwBars = 5;
            barChart1.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.String;
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;
            barChart1.YAxisSettings.RotationAngle = 45;
            barChart1.BorderType = BorderType.SingleLine;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;
            barChart1.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 30);
            barChart1.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 30);
            barChart1.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 30);
            barChart1.BarWidth = 80;
            List<Int32> items2 = new List<Int32>();
            List<String> labels = new List<String>();
            List<String> labels2 = new List<String>();
            Int32 max = 0;
            // labels2 holds each value as text for the bar-top labels. It is reversed together
            // with labels and items2 so all three stay position-matched.
            foreach (String label in items.Keys)
            {
                Int32 value = items[label];
                labels.Add(label);
                items2.Add(value);
                max = Math.Max(max, value);
                labels2.Add(value.ToString() ?? "");
            }
            labels2.Reverse();
            labels.Reverse();
            items2.Reverse();
            MindFusion.Drawing.BrushCollection barC = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
                barC.Add(new MindFusion.Drawing.SolidBrush(color));
            barChart1.ChartBrushes = barC;
            barChart1.Data = items2;
            barChart1.YLabels = labels;
            barChart1.YAxisSettings.MaxValue = items2.Count;
            barChart1.YAxisSettings.MinValue = 0;

            barChart1.Size = new System.Drawing.Size(actualW, actualH);

            System.Collections.ArrayList itemsAL = new System.Collections.ArrayList();
            foreach (String dataItem in labels2)
            {
                itemsAL.Add(" ");
            }
            // TopLabelType User makes the chart draw the supplied strings above the bars; the same
            // value-text list is supplied five times.
            barChart1.TopLabelType = MindFusion.Charting.LabelType.User;
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.LabelFont = new System.Drawing.Font(_defaultFontName, 20);
            barChart1.TopLabelOffset = 12;
            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                barChart1.TitleText = title;
                barChart1.TitleOffset = 40F;
            }

            System.Drawing.Bitmap bitmap = new Bitmap(actualW, actualH);

            barChart1.DrawToBitmap(bitmap, new Rectangle(0, 0, actualW, actualH));

            barChart1.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Gives each OS name a color from a 20-entry palette, in sorted key order. After the 20th
        /// name the index wraps to the start, so the 21st name gets red again. Keys from a
        /// SortedDictionary are unique, so the same set of names always gets the same colors.
        /// </summary>
        protected virtual void BuildOsColorMapping(SortedDictionary<String, Int32> osCounts)
        {
            List<Color> colors = new List<Color>() { Color.Red, Color.Green, Color.Purple,
                Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson,
                Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan,
                Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen, Color.AliceBlue,
                Color.Honeydew, Color.Violet, Color.Teal};

            Int32 index = 0;
            // Clearing first drops names from an earlier document; without it, a repeated name in
            // a second call would make Add throw.
            osColors.Clear();
            foreach (String label in osCounts.Keys)
            {
                osColors.Add(label, colors[index++]);
                if (index >= colors.Count)
                    index = 0;
            }
        }

        /// <summary>
        /// Draws a cylinder pie of each count's share of the total. Legend labels read "name
        /// (count)", slice colors come from osColors, and the result is rendered at twice the
        /// requested size.
        /// </summary>
        protected virtual System.Drawing.Image GetComputersPieChart(SortedDictionary<String, Int32> items, int w, int h, string title)
        {
            List<Color> colors = new List<Color>();

            PieChart pieChart1 = new PieChart();
            pieChart1.PieType = MindFusion.Charting.PieType.Cylinder;
            pieChart1.BackColor = Color.White;
            pieChart1.LegendWidth = 400;
            pieChart1.LegendBorderMargin = 5;
            pieChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.HorizontalVertical;

            // sum is the total of all counts and each slice is count divided by sum: counts 30 and
            // 10 give 0.75 and 0.25. If every count is zero, each division is 0/0, which in double
            // arithmetic is NaN.
            Int32 sum = 0;
            foreach (Int32 value in items.Values)
            {
                sum += value;
            }

            List<Double> chartItems = new List<Double>();
            List<String> chartLabels = new List<String>();
            List<Double> chartItems2 = new List<Double>();
            Double didItAddUpTo = 0;

            Dictionary<String, Double> roundedItems = new Dictionary<String, Double>();

            foreach (String label in items.Keys)
            {
                Double value = (double)items[label] / (double)sum;
                chartItems.Add(value);
                Double roundedValue = Math.Round(value, 3);
                roundedItems[label] = roundedValue;
                chartLabels.Add(label + " (" + items[label].ToString() + ")");
                // A color is added only for names found in osColors, so BuildOsColorMapping must
                // already have run with these names for the brushes to line up with the slices.
                if (osColors.ContainsKey(label))
                    colors.Add(osColors[label]);

            }

            foreach (String label in roundedItems.Keys)
            {
                Double value = roundedItems[label];
                didItAddUpTo += value;
                if (didItAddUpTo > 1)
                {
                    value = value - (didItAddUpTo - 1);
                }
            }

            MindFusion.Drawing.BrushCollection pieChartBrushes = new MindFusion.Drawing.BrushCollection();

            foreach (Color color in colors)
            {
                pieChartBrushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            pieChart1.ChartBrushes = pieChartBrushes;
            pieChart1.Data = chartItems;
            pieChart1.LegendLabels = chartLabels;

            pieChart1.OuterLabels.Clear();
            pieChart1.FontName = _defaultFontName;
            pieChart1.LegendFont = new System.Drawing.Font(_defaultFontName, 14);
            pieChart1.RadiusLength = 125;
            pieChart1.BorderType = BorderType.SingleLine;

            if (!String.IsNullOrEmpty(title))
            {
                pieChart1.TitleText = title;
                pieChart1.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                pieChart1.TitleOffset = 40f;
            }

            // Doubling happens after all settings are made; the chart size and bitmap size use the
            // same doubled values.
            int actualW = w * 2;
            int actualH = h * 2;

            pieChart1.Size = new System.Drawing.Size(actualW, actualH);

            System.Drawing.Bitmap bitmap = new Bitmap(actualW, actualH);

            pieChart1.DrawToBitmap(bitmap, new Rectangle(0, 0, actualW, actualH));

            pieChart1.Dispose();

            return bitmap;
        }

        /// <summary>
        /// Horizontal 3D bar chart using the red, yellow and green custom palette. The value axis
        /// is 500 long, value and bar-top fonts are size 10 to 14, the title sits at a 20 offset,
        /// and each value is printed above its bar.
        /// </summary>
        protected virtual System.Drawing.Image GetOperatingSystemSupportChart(Dictionary<String, Int32> items, int w, int h, string title)
        {
            List<Color> colors = new List<Color>() { _customRed, _customYellow, _customGreen };

            int actualW = w * 2;
            int actualH = h * 2;

            BarChart barChart1 = new BarChart();
            barChart1.BackColor = Color.White;
            barChart1.BarType = MindFusion.Charting.BarType.Cylinder3D;
            barChart1.Horizontal = true;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Delta;
            barChart1.XAxisSettings.AxisLength = 500;
            barChart1.DistBtwBars = 5;
            barChart1.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.String;
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;
            barChart1.YAxisSettings.RotationAngle = 45;
            barChart1.BorderType = BorderType.SingleLine;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;
            barChart1.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 10);
            barChart1.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10);
            barChart1.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 14);
            List<Int32> items2 = new List<Int32>();
            List<String> labels = new List<String>();
            List<String> labels2 = new List<String>();
            Int32 max = 0;
            foreach (String label in items.Keys)
            {
                Int32 value = items[label];
                labels.Add(label);
                items2.Add(value);
                max = Math.Max(max, value);
                labels2.Add(value.ToString() ?? "");
            }
            labels2.Reverse();
            labels.Reverse();
            items2.Reverse();
            MindFusion.Drawing.BrushCollection barC = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
                barC.Add(new MindFusion.Drawing.SolidBrush(color));
            barChart1.ChartBrushes = barC;
            barChart1.Data = items2;
            barChart1.YLabels = labels;
            barChart1.YAxisSettings.MaxValue = items2.Count;
            barChart1.YAxisSettings.MinValue = 0;

            barChart1.Size = new Size(actualW, actualH);
            System.Collections.ArrayList itemsAL = new System.Collections.ArrayList();
            foreach (String dataItem in labels2)
            {
                itemsAL.Add(" ");
            }
            // As in Get3dBarChart, each value's text is supplied five times as user top labels,
            // here at size 14 with a 12 offset.
            barChart1.TopLabelType = MindFusion.Charting.LabelType.User;
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.TopLabels.Add(labels2);
            barChart1.LabelFont = new System.Drawing.Font(_defaultFontName, 14);
            barChart1.TopLabelOffset = 12;
            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                barChart1.TitleText = title;
                barChart1.TitleOffset = 20F;
            }

            System.Drawing.Bitmap bitmap = new Bitmap(actualW, actualH);

            barChart1.DrawToBitmap(bitmap, new Rectangle(0, 0, actualW, actualH));

            barChart1.Dispose();

            return bitmap;
        }
        /// <summary>
        /// Stacked score slide: a risk meter under the Risk Score label at 1.64 inch, then an issue
        /// score bar graph under the Issue Score label at 4.88 inch. scores holds the new total
        /// then the old total from Issue.CalculateRiskScore.
        /// </summary>
        protected virtual void RiskAndIssueScoreSlideNew(Presentation presentation, SlideLayout layout1, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList, Boolean is3D, IReportStyle _reportStyle)
        {

            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();
            List<Int32> scores = new List<Int32>();

            List<IssueDetail> newList = new List<IssueDetail>();
            List<IssueDetail> oldList = new List<IssueDetail>();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S52", "Risk and Issue Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            shapeTree.Elements.Add(shape1);
            TextParagraph title2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S54", "Risk Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title2 }, 3, 1.64, 3.83, .4);
            shapeTree.Elements.Add(shape2);
            TextParagraph title3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S55", "Issue Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title3 }, 3, 4.88, 3.83, .4);
            shapeTree.Elements.Add(shape3);

            // An empty list adds no score and is passed on as null, so scores has 0, 1 or 2
            // entries, new first. An empty new list with a non-empty old list gives one score, the
            // old one.
            if (newIssueList.Count > 0)
            {
                Int32 newTotal = Issue.CalculateRiskScore(newIssueList);
                scores.Add(newTotal);
                newList = newIssueList;
            }
            else
                newList = null;


            if (oldIssueList.Count > 0)
            {
                Int32 oldTotal = Issue.CalculateRiskScore(oldIssueList);
                scores.Add(oldTotal);
                oldList = oldIssueList;
            }
            else
                oldList = null;

            // The meter image is drawn from the scores using the two meter-style flags on
            // OfficeWordAPIUtil.
            System.Drawing.Bitmap bitmap1 = RiskMeterUtil.GetRiskMeterImage(scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            if (!OfficeWordAPIUtil.Risk_Meter2020)
            {
                Picture picture1 = OfficeWordAPIUtil.GetPicture(bitmap1, .59, 2.07, 8.95, 2.77, System.Drawing.Color.White);
                shapeTree.Elements.Add(picture1);
            }
            else
            {
                // With the 2020 meter, two scores use a 2.77 inch picture and fewer scores use
                // 1.76 inch. The older meter is always 2.77.
                if (scores.Count == 2)
                {
                    Picture picture1 = OfficeWordAPIUtil.GetPicture(bitmap1, .59, 2.07, 8.95, 2.77, System.Drawing.Color.White);
                    shapeTree.Elements.Add(picture1);
                }
                else
                {
                    Picture picture1 = OfficeWordAPIUtil.GetPicture(bitmap1, .59, 2.07, 8.95, 1.76, System.Drawing.Color.White);
                    shapeTree.Elements.Add(picture1);
                }

            }

            // Combines new and old issues, either of which may be null, into one map keyed by
            // integer that the issue bar graphs draw from.
            SortedDictionary<Int32, List<IssueObj>> itemList = IssueUtil.GetIssueList(newList, oldList);
            ExtraChartSettingsReportModernization reportModSettings = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                reportModSettings = new ExtraChartSettingsReportModernization(true, true, true);
            }
            System.Drawing.Bitmap bitmap;

            // Legacy height is 0.75 × pixel height × 3 / 144 inches, so a 192-pixel bitmap becomes
            // 3.0 inches. The leading 0.75 makes the arithmetic double, so nothing is truncated.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.IssueBarGraph(itemList, IL8NHelper._getstring(category, "S61", "Overall Weighted Issue Score"), reportModSettings);

                Picture picture = OfficeWordAPIUtil.GetPicture(bitmap, 0, 5.28, 10, .75 * bitmap.Height * 3 / 144, System.Drawing.Color.White);
                shapeTree.Elements.Add(picture);
                bitmap.Dispose();
            }
            // These are separate if statements, but the chart quality matches at most one of them,
            // so only one graph is drawn. Here a 192-pixel bitmap gives 0.75 × 192 / 144 = 1.0
            // inch.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.IssueBarGraphBigger(itemList, IL8NHelper._getstring(category, "S61", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                Picture picture = OfficeWordAPIUtil.GetPicture(bitmap, 0, 5.28, 10, .75 * bitmap.Height / 144, System.Drawing.Color.White);
                shapeTree.Elements.Add(picture);
                bitmap.Dispose();
            }
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.IssueBarGraphBigger(itemList, IL8NHelper._getstring(category, "S61", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), reportModSettings);

                Picture picture = OfficeWordAPIUtil.GetPicture(bitmap, 0, 5.28, 10, .75 * bitmap.Height / 144, System.Drawing.Color.White);
                shapeTree.Elements.Add(picture);
                bitmap.Dispose();
            }

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Side-by-side score slide: the risk meter on the left at 0.58 inch and the issue graph on
        /// the right at 5.2 inch, both 2.5 inch down, with their labels at 1.64. Empty lists are
        /// treated as in RiskAndIssueScoreSlideNew.
        /// </summary>
        protected virtual void RiskAndIssueScoreSlide(Presentation presentation, SlideLayout layout1, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList)
        {

            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();
            List<Int32> scores = new List<Int32>();

            List<IssueDetail> newList = new List<IssueDetail>();
            List<IssueDetail> oldList = new List<IssueDetail>();
            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S52", "Risk and Issue Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");
            Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            shapeTree.Elements.Add(shape1);
            TextParagraph title2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S54", "Risk Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title2 }, .83, 1.64, 3.83, .4);
            shapeTree.Elements.Add(shape2);
            TextParagraph title3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S55", "Issue Score"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 18, false, false, false, "");
            Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title3 }, 5.58, 1.64, 3.83, .4);
            shapeTree.Elements.Add(shape3);

            if (newIssueList.Count > 0)
            {
                Int32 newTotal = Issue.CalculateRiskScore(newIssueList);
                scores.Add(newTotal);
                newList = newIssueList;
            }
            else
                newList = null;


            if (oldIssueList.Count > 0)
            {
                Int32 oldTotal = Issue.CalculateRiskScore(oldIssueList);
                scores.Add(oldTotal);
                oldList = oldIssueList;
            }
            else
                oldList = null;

            // The meter is 4.33 wide, so it ends before the issue graph starts at 5.2 inch.
            System.Drawing.Bitmap bitmap1 = RiskMeterUtil.GetRiskMeterImage(scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            Picture picture1 = OfficeWordAPIUtil.GetPicture(bitmap1, .58, 2.5, 4.33, 1.42, System.Drawing.Color.White);
            shapeTree.Elements.Add(picture1);

            SortedDictionary<Int32, List<IssueObj>> itemList = IssueUtil.GetIssueList(newList, oldList);
            System.Drawing.Bitmap bitmap = ChartsAndGraphs.IssueBarGraph(itemList, IL8NHelper._getstring(category, "S61", "Overall Weighted Issue Score"), null);
            Picture picture = OfficeWordAPIUtil.GetPicture(bitmap, 5.2, 2.5, 4.75, 1.4, System.Drawing.Color.White);
            shapeTree.Elements.Add(picture);


            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S6", "Click to add notes"));

            presentation.Slides.Add(slide1);
            // The issue graph bitmap is released only after the slide has been added to the
            // presentation.
            bitmap.Dispose();
        }
        /// <summary>
        /// Issue review slide for one issue. It shows a heading with title and points, the issue
        /// text, the recommendation, an exception explanation when a mitigation reason exists, and
        /// any line items that Issue.AddIssueLineItemsToIssueReviewSlide adds.
        /// </summary>
        protected virtual void IssueSlide(Presentation presentation, SlideLayout layout1, IssueDetail issueDetail)
        {
            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S38", "Issue Review"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");
            // The heading is three bold runs. A title "Weak passwords" with score 40 reads "Weak
            // passwords (40 pts)"; when a mitigation reason exists, only the points run is struck
            // through.
            TextRun tr1 = OfficeWordAPIUtil.GetTextRun(issueDetail.Title + " (", 20, true, true, false, "");
            TextRun tr2 = OfficeWordAPIUtil.GetTextRun(issueDetail.Score.ToString() + " pts", 20, true, true, false, "");
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                tr2.Strike = Independentsoft.Office.Drawing.TextStrikeType.Single;
            }
            TextRun tr3 = OfficeWordAPIUtil.GetTextRun(")", 20, true, true, false, "");
            TextParagraph titleI = new TextParagraph();
            titleI.Content.Add(tr1);
            titleI.Content.Add(tr2);
            titleI.Content.Add(tr3);
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            TextRun tr4 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S60", "Issue:") + " ", 20, true, true, false, "");
            TextRun tr5 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue, 20, false, false, false, "");
            TextParagraph issueParagraph = OfficeWordAPIUtil.GetTextParagraph("", Independentsoft.Office.Drawing.TextAlignmentType.Center, 20, true, true, false, "");
            issueParagraph.Content.Add(tr4);
            issueParagraph.Content.Add(tr5);

            TextRun tr6 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S39", "Recommendation") + ": ", 20, true, true, false, "");
            TextRun tr7 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 20, false, false, false, "");
            TextParagraph RecommendationParagraph = OfficeWordAPIUtil.GetTextParagraph("", Independentsoft.Office.Drawing.TextAlignmentType.Center, 20, true, true, false, "");
            RecommendationParagraph.Content.Add(tr6);
            RecommendationParagraph.Content.Add(tr7);

            // A mitigated issue also has its recommendation text struck through, while the label
            // stays plain.
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                tr7.Strike = Independentsoft.Office.Drawing.TextStrikeType.Single;
            }

            // Paragraph order is heading, issue, recommendation, and then, only for mitigated
            // issues, the exception explanation.
            List<TextParagraph> issueDetails = new List<TextParagraph>() { titleI, issueParagraph, RecommendationParagraph };
            if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
            {

                TextRun tr8 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(category, "S53", "Exception Explanation") + ": ", 20, true, true, false, "");
                TextRun tr9 = OfficeWordAPIUtil.GetTextRun(issueDetail.MitigationReason, 20, false, false, false, "");
                TextParagraph mitigation = OfficeWordAPIUtil.GetTextParagraph("", Independentsoft.Office.Drawing.TextAlignmentType.Center, 20, true, true, false, "");
                mitigation.Content.Add(tr8);
                mitigation.Content.Add(tr9);
                issueDetails.Add(mitigation);
            }

            // Receives the issue and recommendation paragraphs and the paragraph list by ref, and
            // may extend them before the list shape is built; 15 is passed through as given.
            Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref issueParagraph, ref RecommendationParagraph, ref issueDetails, 15);

            // Uses the same list position as the agenda and next-steps slides, so long issue text
            // must fit within 4.95 inches.
            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetListShape(issueDetails, .5, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            // Unlike the other slides' placeholder note, this note tells the presenter to delete
            // issue slides they do not want to show.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S40", "This is an issue slide.  One is created for each issue found.  Remove issues that you do not wish to highlight"));

            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Closing slide: a left-aligned title and a list of five follow-up steps, each centered at
        /// size 32 and indented at Level3.
        /// </summary>
        protected virtual void NextStepsSlide(Presentation presentation, SlideLayout layout1)
        {

            GroupShape shapeTree = new GroupShape();
            shapeTree.ID = "1";
            shapeTree.Name = "ShapeTree";
            shapeTree.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph title = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S41", "Next Steps"), Independentsoft.Office.Drawing.TextAlignmentType.Left, 44, false, false, false, "");


            TextParagraph li1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S47", "Agree on List of Issues to Resolve"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph li2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S48", "Present Project Estimates and Costs"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph li3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S49", "Establish Timelines"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph li4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S50", "Set Milestones"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph li5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S51", "Get Signoff to Begin Work"), Independentsoft.Office.Drawing.TextAlignmentType.Center, 32, false, false, false, "");

            li1.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            li2.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            li3.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            li4.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;
            li5.Level = Independentsoft.Office.Drawing.TextIndentLevelType.Level3;

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { title }, .5, .3, 9, 1.25);
            shapeTree.Elements.Add(shape1);

            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { li1, li2, li3, li4, li5 }, .5, 1.75, 9, 4.95);
            shapeTree.Elements.Add(shape2);

            CommonSlideData slideCommonData = new CommonSlideData();
            slideCommonData.ShapeTree = shapeTree;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = slideCommonData;
            slide1.Layout = layout1;

            // Tells the presenter to keep the recommendation list in step with any removed issue
            // slides.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(category, "S43", "The Next Steps lists all recommendations for all issues.  If you remove an issue, you should remove the corresponding recommendation."));

            presentation.Slides.Add(slide1);

        }
    }
}
