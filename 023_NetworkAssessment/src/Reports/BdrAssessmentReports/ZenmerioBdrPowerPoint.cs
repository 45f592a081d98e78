/*
 * Builds a slide deck that sums up a backup and disaster-recovery needs assessment from network
 * data and survey answers, and writes it to a stream or returns it as bytes.
 * GenerateAssessmentDocument creates one shared slide layout and master. It runs a disk space
 * calculation and builds an issue list once, then passes those results into a fixed sequence of
 * slide builders that each append one or more slides to the same Presentation. A quick-mode flag
 * and a recommendation flag decide which slides are added, and the agenda slide applies the same
 * conditions so its rows match the slides that follow. Each builder assembles a group shape of
 * text shapes, tables and pictures and attaches it to the shared layout, while a static counter
 * supplies IDs for the layout shape trees.
 */
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Table = Independentsoft.Office.Drawing.Tables.Table;
using Independentsoft.Office;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using Independentsoft.Office.Drawing.PathShapes;
using System.IO;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Survey.Util;
using System.Linq;
using Shape = Independentsoft.Office.Presentation.Drawing.Shape;
using Table2010DesignOptions = Independentsoft.Office.Drawing.Tables.Table2010DesignOptions;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;
using static NetworkAssessment.IL8N.IL8NHelper;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    /// <summary>
    /// All members are static, so no instance is created; the category strings and the layout ID
    /// counter are shared by every caller in the process.
    /// </summary>
    public class ZenmerioBdrPowerPoint
    {
        /// <summary>
        /// Localisation category used for most slide text; each _getstring call pairs it with a key
        /// such as "S1" and the English text for that key.
        /// </summary>
        private static string category = "BdrAssessmentPowerPointZenmerio";
        /// <summary>
        /// Second localisation category, used for the coverage chart labels and the recommendation
        /// slide headings, so those strings come from a different table than the rest of the slide
        /// text.
        /// </summary>
        private static string categoryBdrNeeds = "BdrNeeds";

        /// <summary>
        /// Wrapper for callers that want the finished deck in memory: it renders into a fresh
        /// MemoryStream and copies the buffer out.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, 
            bool isForZenmerio, Issue.ReportParameterCollection reportParameterCollection)
        {
            // The stream is not disposed here; ToArray still works on it, and the buffer is
            // released once the stream goes out of scope.
            MemoryStream outStream = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, outStream, newData, surveys, isQuick, isForZenmerio, reportParameterCollection);

            // If generation threw before saving, the inner method only logs, so this returns an
            // empty array and no exception reaches the caller.
            return outStream.ToArray();
        }

        /// <summary>
        /// Builds the whole deck and saves it into outStream, which the caller owns and must leave
        /// open. Slide order is fixed by the calls below: title, agenda, environment, existing
        /// backup (full assessment only), risk score and issues (only when issues exist), initial
        /// backup requirements, recommendation (flag-dependent) and quote. Any exception from data
        /// lookup, charting or saving is caught and logged, and nothing further is written.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick,
            bool isForZenmerio, Issue.ReportParameterCollection reportParameterCollection)
        {
            // A single try covers every slide, so one failing lookup or parse drops the whole
            // deck, not just one slide.
            try
            {
                Presentation presentation = new Presentation();
                OfficeWordAPIUtil _owu = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs grapher = new ChartsAndGraphs(theme);

                // One layout serves every slide. Each builder receives it and assigns it to
                // Slide.Layout, and it is also added to the master below, so every slide in the
                // saved file points to a layout owned by that master.
                SlideLayout layout1 = new SlideLayout();
                // The layout and the master each call GetLayoutCommonSlideData, so their two shape
                // trees get consecutive numeric IDs from the static counter.
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                SlideMaster slideMaster = new SlideMaster();
                slideMaster.CommonSlideData = GetLayoutCommonSlideData();
                slideMaster.Layouts.Add(layout1);
                slideMaster.TextStyles = new SlideMasterTextStyles();
                slideMaster.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // The master title style is set to 44 points, the same size each content slide
                // uses for its heading paragraph.
                slideMaster.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                // Disk totals are computed once here and shared by the requirements and
                // recommendation slides, so both report the same figures.
                DiskSpaceCalculator dsc = new DiskSpaceCalculator();
                dsc.Calculate(newData, surveys, isQuick);

                bool showRecommendation = true;
                List<IssueDetail> newIssueList = new List<IssueDetail>();
                if (newData != null)
                {
                    // Issues are gathered only when assessment data exists. With null data the
                    // list stays empty, which removes the risk and issue slides and the agenda's
                    // risks row.
                    newIssueList = BdrNeedsAnalysisReport2.GetIssueDetails(newData, surveys, isQuick, reportParameterCollection);
                    newIssueList.Sort(new IssueDetailComparer());
                    // Sorting with IssueDetailComparer and then reversing gives the comparer's
                    // descending order, so the issues slide lists first the entries the comparer
                    // ranks last. Example: comparer order A, B, C becomes C, B, A.
                    newIssueList.Reverse();
                }

                // PreparedFor and PreparedBy come straight from the report style and appear
                // unchanged on the title slide.
                TitleSlide(presentation, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy);
                AgendaSlide(presentation, layout1, surveys, isQuick, dsc, showRecommendation, isForZenmerio, newIssueList);
                EnvironmentSlide(presentation, layout1, newData, surveys, isQuick);
                // Quick assessments skip the existing-backup slide; AgendaSlide drops its matching
                // row under the same isQuick test.
                if (!isQuick)
                {
                    ExistingBackupSolutionSlide(presentation, layout1, newData, surveys, isQuick, reportStyle);
                }
                // The risk score and issues slides both need at least one issue; the same Count >
                // 0 test controls the agenda's risks row.
                if (newIssueList.Count > 0)
                {
                    RisksScoreSlide(presentation, layout1, newIssueList);
                    IssuesSlide(presentation, layout1, newIssueList, reportStyle);
                }
                // This slide is always added whatever the flags; isForZenmerio only adds its
                // footnote and the asterisk on the transfer-time figures.
                InitialBackupRequirementsSlide(presentation, layout1, newData, surveys, isQuick, dsc, isForZenmerio);
                // showRecommendation is always true here, so the recommendation slide depends only
                // on isForZenmerio. AgendaSlide applies the same pair of flags.
                if (showRecommendation && isForZenmerio)
                {
                    RecommendedBdrSolutionSlide(presentation, layout1, surveys, isQuick, dsc);
                }
                // The quote slide is always last and carries only a heading.
                YourQuoteSlide(presentation, layout1);

                // The master is attached after all slides are added; the slides already reference
                // layout1, which this master contains.
                presentation.SlideMasters.Add(slideMaster);

                // Sizes are in EMUs, 914,400 per inch, so 9,144,000 by 6,858,000 is a 10 by 7.5
                // inch 4:3 slide; notes pages use the same size.
                presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen4X3);
                presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000);

                // Nothing is written to the caller's stream before this call, so a failure in any
                // slide builder leaves the stream untouched.
                presentation.Save(outStream);
            }
            catch (Exception e)
            {
                // Logging is the only handling; the caller sees no error, only an empty or
                // unchanged stream.
                ReportLogger.Log(e);
            }
        }

        #region PowerPointSlides

        /// <summary>
        /// Creates the opening slide: a 48-point title shape, and below it one shape stacking four
        /// paragraphs, the two labels and the two supplied names.
        /// </summary>
        private static void TitleSlide(Presentation presentation, SlideLayout layout1,
                    string preparedFor, string preparedBy)
        {
            // Each slide's shape tree is a group with ID "1" and an empty 2D group transform.
            // Every builder in this file repeats this setup, and the table frames placed inside
            // use higher IDs.
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            // The title is localised text at 48 points; the four paragraphs below use 20 and 24
            // points and all pass the string "disabled" as the last argument.
            TextParagraph _presentation_title = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S1", "Zenmerio BDR Needs Assessment"), TextAlignmentType.Left, 48, false, false, false, "");
            // A colon is appended after localisation, so the translated label text must not
            // include its own colon.
            TextParagraph _prepared_for_label = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S2", "Prepared For") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph _prepared_for_text = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Left, 24, false, false, false, "disabled");
            TextParagraph _prepared_by_label = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S3", "Prepared By") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");
            TextParagraph _prepared_by_text = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Left, 24, false, false, false, "disabled");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _presentation_title }, .75, 2.33, 8.5, 1.61);
            groupShape.Elements.Add(s1);

            // Label and value paragraphs go into one shape in the order label, value, label,
            // value, so they read top to bottom inside the 7-wide box.
            Shape s2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _prepared_for_label, _prepared_for_text,
            _prepared_by_label, _prepared_by_text }, 1.5, 4.25, 7, 1.92);
            groupShape.Elements.Add(s2);

            // Wrapping the group in CommonSlideData and attaching it to a new Slide with layout1
            // is the closing step every builder repeats; the slide joins the deck only when
            // Slides.Add runs.
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Builds the agenda: a heading plus one list whose rows are chosen by the same conditions
        /// GenerateAssessmentDocument uses to add the matching slides. isQuick removes the
        /// existing-backup row, an empty issue list removes the risks row, and the recommendation
        /// row needs both showRecommendation and isForZenmerio. The environment and initial
        /// requirements rows always appear.
        /// </summary>
        private static void AgendaSlide(Presentation presentation, SlideLayout layout1,
                    List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool showRecommendation, bool isForZenmerio, List<IssueDetail> newIssueList)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _agenda_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S4", "Agenda"), TextAlignmentType.Left, 44, false, false, false, "");

            TextParagraph _environment_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S5", "Environment"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph _existing_backup_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S21", "Existing Backup Solution"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph _recovery_time_calculator_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S6", "Recovery Time Calculator"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph _risks_issues_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S7", "Risks and Issues"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph _init_backup_req_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S8", "Initial Backup Requirements"), TextAlignmentType.Center, 32, false, false, false, "");
            TextParagraph _recommended_bdr_row = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S9", "Recommended BDR Solution"), TextAlignmentType.Center, 32, false, false, false, "");
            // The Level3 indent is set on each row paragraph before it is placed in the list
            // shape.
            _environment_row.Level = TextIndentLevelType.Level3;
            _recovery_time_calculator_row.Level = TextIndentLevelType.Level3;
            _risks_issues_row.Level = TextIndentLevelType.Level3;
            _init_backup_req_row.Level = TextIndentLevelType.Level3;
            _recommended_bdr_row.Level = TextIndentLevelType.Level3;
            _existing_backup_row.Level = TextIndentLevelType.Level3;

            // The heading box sits at 0, 0.3 with a size of 9 by 1.25; every content slide uses
            // this same frame for its heading.
            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _agenda_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            // Rows are appended in slide order, so the agenda reads in the same sequence as the
            // deck. Example: a quick assessment with issues and the recommendation flag on lists
            // Environment, Risks and Issues, Initial Backup Requirements, Recommended BDR
            // Solution.
            List<TextParagraph> textParagraphs = new List<TextParagraph>();
            textParagraphs.Add(_environment_row);
            if (!isQuick)
            {
                textParagraphs.Add(_existing_backup_row);
            }
            if (newIssueList.Count > 0)
            {
                textParagraphs.Add(_risks_issues_row);
            }
            textParagraphs.Add(_init_backup_req_row);
            if (showRecommendation && isForZenmerio)
            {
                textParagraphs.Add(_recommended_bdr_row);
            }
            // GetListShape is used here, not GetShape, so these paragraphs are laid out as a list.
            Shape s2 = OfficeWordAPIUtil.GetListShape(textParagraphs, .5, 2.58, 9.25, 2.79);
            groupShape.Elements.Add(s2); 
            
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Builds the environment slide: one two-column table of labels and values for users,
        /// computers, critical systems, yes/no flags from GetSqlServers, GetCloudServices and
        /// GetExchangeServerCount, and a sample bandwidth reading. Counts come from the assessment
        /// data; in full mode the employee and critical-system figures come from the needs and
        /// critical-systems surveys. data is dereferenced directly, so this slide needs non-null
        /// assessment data.
        /// </summary>
        private static void EnvironmentSlide(Presentation presentation, SlideLayout layout1,
            AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _environment_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S10", "Environment"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _environment_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            /* Data Gathering 
             ************************************/
            // Employees, Active Users, Total Computers, Servers, Workstations, Critical Systems, Sql Servers, Cloud Based Apps, On-Site Exchange

            NetworkAssessment.Survey.Model.Survey _bdrNeedsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_ZENMERIOBDRNEEDS);
            // Both surveys are found by title. In quick mode the critical-systems survey is not
            // read, because critical counts are taken from the server count instead.
            NetworkAssessment.Survey.Model.Survey _criticalSystemsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);

            // Only the number of cloud services is used, to choose Yes or No for its row.
            List<CloudService> cloudServices = data.GetCloudServices();

            string employees = string.Empty;
            string activeUsers = string.Empty;
            string totalComputers = string.Empty;
            string servers = string.Empty;
            string workstations = string.Empty;
            string criticalSystems = string.Empty;
            string criticalServers = string.Empty;
            string criticalWorkstations = string.Empty;
            // These flag rows show the localised Yes or No depending only on whether the list or
            // count is non-empty.
            string sqlServers = data.GetSqlServers().Count > 0 ? _getstring(category, "S72", "Yes") : _getstring(category, "S73", "No");
            string cloudBasedApps = cloudServices.Count > 0 ? _getstring(category, "S72", "Yes") : _getstring(category, "S73", "No");
            string exchange = string.Empty;
            string ndtRecord = string.Empty;
            string upLoad = string.Empty;
            string downLoad = string.Empty;

            // The loop keeps the response of the last EMPLOYEE_COUNT topic it finds, so a later
            // topic wins over an earlier one; with none, the value stays empty.
            foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_bdrNeedsSurvey, "EMPLOYEE_COUNT"))
            {
                employees = _topic.Response;
            }
            // The enabled user count also decides, further down, whether the Active Users row is
            // shown at all.
            activeUsers = data.GetEnabledUsersCount().ToString() ?? "";

            // Total computers counts active computers only; servers and workstations below split
            // this same list.
            List<Computer> computers = data.GetActiveComputers();
            totalComputers = computers.Count().ToString() ?? "";

            int _servers = 0;
            int _workstations = 0;
            foreach (var computer in computers)
            {
                try
                {
                    // Classification is a case-insensitive substring test on the OS text: any OS
                    // text containing "server" counts as a server and anything else as a
                    // workstation. A computer whose OS text is null throws inside the try and is
                    // counted in neither group, so servers plus workstations can be less than the
                    // total.
                    if (computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        _servers++;
                    }
                    else
                    {
                        _workstations++;
                    }
                }
                catch (Exception) { }
            }

            servers = _servers.ToString() ?? "";
            workstations = _workstations.ToString() ?? "";

            int _criticalServers = 0;
            int _criticalWorkstations = 0;
            int _criticalSystems = 0;

            // Quick mode has no critical-systems answers, so every server is treated as critical
            // and no workstation is. Example: 4 servers and 20 workstations give Critical Systems
            // 4, Servers 4, Workstations 0.
            if (isQuick)
            {
                _criticalServers = _servers;
                _criticalSystems = _servers;
                _criticalWorkstations = 0;
            }
            else
            {
                // Full mode counts topics answered "YES" in any letter case. Each counted server
                // or workstation also adds one to the critical-systems total, so the total equals
                // the sum of the two sub-rows.
                foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_criticalSystemsSurvey, "SERVER_COMPUTER"))
                {
                    if (_topic.Response.ToUpper() == "YES")
                    {
                        _criticalSystems++;
                        _criticalServers++;
                    }
                }

                foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_criticalSystemsSurvey, "WORKSTATION_COMPUTER"))
                {
                    if (_topic.Response.ToUpper() == "YES")
                    {
                        _criticalSystems++;
                        _criticalWorkstations++;
                    }
                }
            }

            criticalServers = _criticalServers.ToString() ?? "";
            criticalSystems = _criticalSystems.ToString() ?? "";
            criticalWorkstations = _criticalWorkstations.ToString() ?? "";
            // Exchange shows Yes when at least one Exchange server is counted.
            exchange = data.GetExchangeServerCount() > 0 ? _getstring(category, "S72", "Yes") : _getstring(category, "S73", "No");

            List<Ndt> dataset = data.GetNdtServer();
            // The raw speed strings get a fixed English suffix; upload goes into the bandwidth
            // row's first paragraph and download is added as a second paragraph in the same cell.
            downLoad = data.downloadSpeed + " (download)";
            upLoad = data.uploadSpeed + " (upload)";

            // Two fixed columns of 3 and 3.67 inches; their sum, 6.67, is the frame width set
            // below.
            Independentsoft.Office.Drawing.Tables.Table _chart2 = new Independentsoft.Office.Drawing.Tables.Table();
            _chart2.BandedRows = true;
            _chart2.Grid = new TableGrid();
            _chart2.Grid.Columns.Add(new TableGridColumn(new Unit(3, UnitType.Inch)));
            _chart2.Grid.Columns.Add(new TableGridColumn(new Unit(3.67, UnitType.Inch)));

            GraphicFrame chart2Shape = new GraphicFrame();
            chart2Shape.ID = "3";
            chart2Shape.Name = "table 1";
            chart2Shape.GraphicObject = _chart2;
            // The frame sits 0.83 inch from the left and 1.67 from the top, below the heading
            // shape; at 6.67 wide it ends at 7.5 inches on the 10-inch slide.
            Unit ew = new Unit(6.67, UnitType.Inch);
            Unit eh = new Unit(5.09, UnitType.Inch);
            Unit cs2_x = new Unit(0.83, UnitType.Inch);
            Unit cs2_y = new Unit(1.67, UnitType.Inch);
            chart2Shape.Transform2D = new Transform2D();
            chart2Shape.Transform2D.Offset = new Offset(cs2_x, cs2_y);
            chart2Shape.Transform2D.Extents = new Extents(ew, eh);

            // Rows are kept in this list as they are created, so the styling loop below can reach
            // each one by index.
            List<Independentsoft.Office.Drawing.Tables.Row> _dailyList = new List<Independentsoft.Office.Drawing.Tables.Row>();
            // Employees comes from the needs survey, so it is shown only for full assessments.
            if (!isQuick)
            {
                _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                   new string[] { _getstring(category, "S11", "Employees"), employees },
                   new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                   16, false, false, false, "tabletext"));
            }
            // The Active Users row is left out when there are no enabled users, which shifts the
            // striping of every later row.
            if (data.GetEnabledUsersCount() > 0)
            {
                _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                   new string[] { _getstring(category, "S12", "Active Users"), activeUsers },
                   new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                   16, false, false, false, "tabletext"));
            }

            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { _getstring(category, "S13", "Total Computers"), totalComputers },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            // Sub-rows use five leading spaces and 12-point text against 16 for main rows; the
            // critical-systems sub-rows below use the same layout.
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { "     " + _getstring(category, "S14", "Servers"), "     " + servers },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                12, false, false, false, "tabletext"));
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { "     " + _getstring(category, "S15", "Workstations"), "     " + workstations },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                12, false, false, false, "tabletext"));

            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { _getstring(category, "S16", "Critical Systems"), criticalSystems },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { "     " + _getstring(category, "S14", "Servers"), "     " + criticalServers },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                12, false, false, false, "tabletext"));
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { "     " + _getstring(category, "S15", "Workstations"), "     " + criticalWorkstations },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                12, false, false, false, "tabletext"));

            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
               new string[] { _getstring(category, "S17", "SQL Server"), sqlServers },
               new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
               16, false, false, false, "tabletext"));
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { _getstring(category, "S18", "Cloud Based Apps"), cloudBasedApps },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            _dailyList.Add(OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { _getstring(category, "S19", "On-Premises Exchange"), exchange },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            // The bandwidth row is built apart from the list because its value cell gets a second
            // paragraph before the row is added.
            Independentsoft.Office.Drawing.Tables.Row row = OfficeWordAPIUtil.AddRowToTable(_chart2, 25,
                new string[] { _getstring(category, "S20", "Sample Bandwidth Speed"), upLoad },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext");
            TextParagraph textParagraphSpeed = OfficeWordAPIUtil.GetTextParagraph(downLoad, TextAlignmentType.Center, 16, false, false, false, "tabletext");
            // Cells[1] is the value column; the download paragraph goes after the upload text, so
            // the cell reads upload, then download.
            row.Cells[1].ShapeTextBody.Paragraphs.Add(textParagraphSpeed);
            _dailyList.Add(row);

            // Styles each row once all are created. The label column always gets the table
            // background, bold text and the table text colour, while the value column alternates
            // mainrow and altrow by position. Example: with Employees left out, Active Users
            // becomes index 0 and takes mainrow.
            for (int i = 0; i < _dailyList.Count(); i++)
            {
                var _de = _dailyList[i];
                OfficeWordAPIUtil.FillCell(_de.Cells[0], "tablebackground");
                if (i % 2 == 0)
                {
                    OfficeWordAPIUtil.FillCell(_de.Cells[1], "mainrow");
                }
                else
                {
                    OfficeWordAPIUtil.FillCell(_de.Cells[1], "altrow");
                }
                OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[0], "tablecolor");
                OfficeWordAPIUtil.SetCellTextBold(_de.Cells[0], true);

                // Every cell in both columns gets a 1-point gray border on all four sides; the
                // same block is repeated for each table in this file.
                for (int j = 0; j < 2; j++)
                {
                    var _cl = _de.Cells[j];
                    _cl.BottomBorderLine = new BottomBorderLine();
                    _cl.BottomBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.BottomBorderLine.SolidFill = new SolidFill();
                    _cl.BottomBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.BottomBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.TopBorderLine = new TopBorderLine();
                    _cl.TopBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.TopBorderLine.SolidFill = new SolidFill();
                    _cl.TopBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.TopBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.LeftBorderLine = new LeftBorderLine();
                    _cl.LeftBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.LeftBorderLine.SolidFill = new SolidFill();
                    _cl.LeftBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.LeftBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.RightBorderLine = new RightBorderLine();
                    _cl.RightBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.RightBorderLine.SolidFill = new SolidFill();
                    _cl.RightBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.RightBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                }
            }


            groupShape.Elements.Add(chart2Shape);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Builds the existing-backup slide: pie charts of server and workstation coverage, plus a
        /// four-row table naming the current solution, its last successful backup and how many
        /// machines it holds. Full assessments count machines and backed-up machines from the
        /// existing-backup survey. Quick mode counts servers and workstations from the active
        /// computers and records no backed-up machines. The chart style follows the report style's
        /// chart quality.
        /// </summary>
        private static void ExistingBackupSolutionSlide(Presentation presentation, SlideLayout layout1,
            AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, IReportStyle _reportStyle)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _existing_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S21", "Existing Backup Solution"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _existing_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            /* Data Gathering 
             ************************************/
            int backupWorkstations = 0;
            // Four counters hold backed-up and total machines for servers and workstations; the
            // totals change later if the solution is "None".
            int backupServers = 0;
            int totalWorkstations = 0;
            int totalServers = 0;
            // Quick mode reads each active computer's OS text; computers with null OS text are
            // skipped by an explicit check in both loops.
            if (isQuick)
            {
                List<Computer> computers = data.GetActiveComputers();
                foreach (Computer computer in computers)
                {
                    if (computer.osBestValue != null && computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        totalServers++;
                    }
                }
                foreach (Computer computer in computers)
                {
                    if (computer.osBestValue != null && !computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        totalWorkstations++;
                    }
                }
            }
            else
            {
                // In full mode each SERVER_COMPUTER and WORKSTATION_COMPUTER topic is one machine,
                // and a "YES" answer in any case marks it as backed up. Example: three server
                // topics answered Yes, no, YES give totalServers 3 and backupServers 2.
                NetworkAssessment.Survey.Model.Survey _existingBackupSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_EXISTINGBACKUP);
                foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_existingBackupSurvey, "SERVER_COMPUTER"))
                {
                    try
                    {
                        // The total is raised before the response is read, so a topic whose
                        // response throws still counts as a machine but not as backed up; the
                        // exception is logged and the loop goes on.
                        totalServers++;
                        if (_topic.Response.ToUpper() == "YES")
                        {
                            backupServers++;
                        }
                    }
                    catch (Exception _e)
                    {
                        ReportLogger.Log(_e);
                    }
                }
                foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_existingBackupSurvey, "WORKSTATION_COMPUTER"))
                {
                    try
                    {
                        totalWorkstations++;
                        if (_topic.Response.ToUpper() == "YES")
                        {
                            backupWorkstations++;
                        }
                    }
                    catch (Exception _e)
                    {
                        ReportLogger.Log(_e);
                    }
                }
            }
            // The solution name and last-backup choice stay empty until read; quick mode shows the
            // localised N/A text for both.
            string existingBackup = string.Empty;
            string existingBackupLast = string.Empty;
            NetworkAssessment.Survey.Model.Survey _bdrNeedsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_ZENMERIOBDRNEEDS);

            if (isQuick)
            {
                existingBackup = _getstring(category, "S74", "N/A");
                existingBackupLast = _getstring(category, "S74", "N/A");
            }
            else
            {
                // As with the employee count, the response of the last CURRENT_SOLUTION topic is
                // kept.
                foreach (NetworkAssessment.Survey.Model.Topic _topic in SurveyHelper.GetTopicWithId(_bdrNeedsSurvey, "CURRENT_SOLUTION"))
                {
                    existingBackup = _topic.Response;
                }
                existingBackupLast = SurveyHelper.GetSelectedChoiceForTopicWithId(_bdrNeedsSurvey, "LAST_BACKUP");
            }

            // The counts are copied before the "None" check, so the pie charts still show the full
            // number of machines even when the table totals are set to zero.
            int workstationCount = totalWorkstations;
            int serverCount = totalServers;
            // A solution named "None" in any case means nothing is in backup: table totals and
            // backed-up counts become 0. Example: 5 workstations with 3 backed up and the answer
            // "none" give a table total of 0 and a workstation pie of Covered 0, Not Covered 5.
            // Because totalServers becomes 0, only the workstation chart is drawn.
            if (existingBackup.ToUpper() == "NONE")
            {
                totalServers = 0;
                totalWorkstations = 0;
                backupServers = 0;
                backupWorkstations = 0;
            }

            // Each pie has two slices, covered and not covered, taken from the copied counts; Not
            // Covered is the total minus the backed-up count. Example: 4 servers with 1 backed up
            // give slices 1 and 3.
            Dictionary<string, int> serverCoverage = new Dictionary<string, int>();
            serverCoverage.Add(_getstring(categoryBdrNeeds, "S42", "Covered"), backupServers);
            serverCoverage.Add(_getstring(categoryBdrNeeds, "S43", "Not Covered"), serverCount - backupServers);

            Dictionary<string, int> workstationCoverage = new Dictionary<string, int>();
            workstationCoverage.Add(_getstring(categoryBdrNeeds, "S42", "Covered"), backupWorkstations);
            workstationCoverage.Add(_getstring(categoryBdrNeeds, "S43", "Not Covered"), workstationCount - backupWorkstations);

            Bitmap serversBitmap = null;
            Bitmap workstationBitmap = null;
            // With no servers counted, only the workstation chart is drawn, at 2.60 inches from
            // the left; otherwise the server chart goes at 0.90 and the workstation chart at 5.20,
            // side by side.
            if (totalServers == 0)
            {
                // Each chart-quality value has its own branch. Legacy uses PieChartTopFive, while
                // Standard2D and Transparent3D use PieChartTopFiveBigger with the report's alpha
                // value and differ only in the 3D flag. A quality value outside these three draws
                // no chart.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    workstationBitmap = ChartsAndGraphs.PieChartTopFive(workstationCoverage, _getstring(category, "S44", "Workstation Coverage"), "", 375, 245, false);

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 2.60,
                        1.61, 4.30, 2.81, Color.White);
                    groupShape.Elements.Add(p2);

                    // The bitmap is passed to GetPicture first and disposed right after the
                    // picture is added; every chart branch keeps this order.
                    workstationBitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    workstationBitmap = ChartsAndGraphs.PieChartTopFiveBigger(workstationCoverage, _getstring(categoryBdrNeeds, "S44", "Workstation Coverage"), "", 375, 245, false, false,
                        new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 2.60,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p2);

                    workstationBitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    workstationBitmap = ChartsAndGraphs.PieChartTopFiveBigger(workstationCoverage, _getstring(categoryBdrNeeds, "S44", "Workstation Coverage"), "", 375, 245, false, true,
                      new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 2.60,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p2);

                    workstationBitmap.Dispose();
                }

            }
            else
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    serversBitmap = ChartsAndGraphs.PieChartTopFive(serverCoverage, _getstring(categoryBdrNeeds, "S41", "Server Coverage"), "", 375, 245, false);
                    workstationBitmap = ChartsAndGraphs.PieChartTopFive(workstationCoverage, _getstring(category, "S44", "Workstation Coverage"), "", 375, 245, false);

                    Picture p1 = OfficeWordAPIUtil.GetPicture(serversBitmap, .90,
                        1.61, 4.30, 2.81, Color.White);
                    groupShape.Elements.Add(p1);

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 5.20,
                        1.61, 4.30, 2.81, Color.White);
                    groupShape.Elements.Add(p2);

                    serversBitmap.Dispose();
                    workstationBitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    serversBitmap = ChartsAndGraphs.PieChartTopFiveBigger(serverCoverage, _getstring(categoryBdrNeeds, "S41", "Server Coverage"), "", 375, 245, false, false,
                        new ChartSettings(_reportStyle.GetAlphaValue()));
                    workstationBitmap = ChartsAndGraphs.PieChartTopFiveBigger(workstationCoverage, _getstring(categoryBdrNeeds, "S44", "Workstation Coverage"), "", 375, 245, false, false,
                        new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture p1 = OfficeWordAPIUtil.GetPicture(serversBitmap, .90,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p1);

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 5.20,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p2);

                    serversBitmap.Dispose();
                    workstationBitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    serversBitmap = ChartsAndGraphs.PieChartTopFiveBigger(serverCoverage, _getstring(categoryBdrNeeds, "S41", "Server Coverage"), "", 375, 245, false, true,
                        new ChartSettings(_reportStyle.GetAlphaValue()));
                    workstationBitmap = ChartsAndGraphs.PieChartTopFiveBigger(workstationCoverage, _getstring(categoryBdrNeeds, "S44", "Workstation Coverage"), "", 375, 245, false, true,
                        new ChartSettings(_reportStyle.GetAlphaValue()));

                    Picture p1 = OfficeWordAPIUtil.GetPicture(serversBitmap, .90,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p1);

                    Picture p2 = OfficeWordAPIUtil.GetPicture(workstationBitmap, 5.20,
                        1.61, 4.34, 2.83, Color.White);
                    groupShape.Elements.Add(p2);

                    serversBitmap.Dispose();
                    workstationBitmap.Dispose();
                }

            }

            // The summary table is 6.81 inches wide (3.5 plus 3.31) and placed at 1.6 by 4.75
            // inches, below the charts.
            Independentsoft.Office.Drawing.Tables.Table table1 = new Independentsoft.Office.Drawing.Tables.Table();
            table1.BandedRows = true;
            table1.Grid = new TableGrid();
            table1.Grid.Columns.Add(new TableGridColumn(new Unit(3.5, UnitType.Inch)));
            table1.Grid.Columns.Add(new TableGridColumn(new Unit(3.31, UnitType.Inch)));

            GraphicFrame table1Shape = new GraphicFrame();
            table1Shape.ID = "4";
            table1Shape.Name = "table 2";
            table1Shape.GraphicObject = table1;
            Unit ew2 = new Unit(6.81, UnitType.Inch);
            Unit eh2 = new Unit(1.43, UnitType.Inch);
            Unit cs2_x2 = new Unit(1.6, UnitType.Inch);
            Unit cs2_y2 = new Unit(4.75, UnitType.Inch);
            table1Shape.Transform2D = new Transform2D();
            table1Shape.Transform2D.Offset = new Offset(cs2_x2, cs2_y2);
            table1Shape.Transform2D.Extents = new Extents(ew2, eh2);

            // Row order is fixed: solution, last backup, workstations in backup, servers in
            // backup; the totals shown are the values after the "None" check.
            List<Independentsoft.Office.Drawing.Tables.Row> ecsList = new List<Independentsoft.Office.Drawing.Tables.Row>();
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S23", "Existing Backup Solution"), existingBackup },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S24", "Last Successful Backup"), existingBackupLast },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S25", "Total Workstations in Backup"), totalWorkstations.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S26", "Total Servers in Backup"), totalServers.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                16, false, false, false, "tabletext"));
            // Same styling as the environment table: label column in the table background and
            // bold, value column striped by index starting with mainrow.
            for (int i = 0; i < ecsList.Count(); i++)
            {
                var _de = ecsList[i];
                OfficeWordAPIUtil.FillCell(_de.Cells[0], "tablebackground");
                if (i % 2 == 0)
                {
                    OfficeWordAPIUtil.FillCell(_de.Cells[1], "mainrow");
                }
                else
                {
                    OfficeWordAPIUtil.FillCell(_de.Cells[1], "altrow");
                }
                OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[0], "tablecolor");
                OfficeWordAPIUtil.SetCellTextBold(_de.Cells[0], true);

                for (int j = 0; j < 2; j++)
                {
                    var _cl = _de.Cells[j];
                    _cl.BottomBorderLine = new BottomBorderLine();
                    _cl.BottomBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.BottomBorderLine.SolidFill = new SolidFill();
                    _cl.BottomBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.BottomBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.TopBorderLine = new TopBorderLine();
                    _cl.TopBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.TopBorderLine.SolidFill = new SolidFill();
                    _cl.TopBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.TopBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.LeftBorderLine = new LeftBorderLine();
                    _cl.LeftBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.LeftBorderLine.SolidFill = new SolidFill();
                    _cl.LeftBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.LeftBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.RightBorderLine = new RightBorderLine();
                    _cl.RightBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.RightBorderLine.SolidFill = new SolidFill();
                    _cl.RightBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.RightBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                }
            }

            groupShape.Elements.Add(table1Shape);

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Adds the risk score slide: a heading plus a risk meter image drawn from one score
        /// computed over all issues. Which meter image is drawn, and its size, depend on
        /// OfficeWordAPIUtil's Risk_Meter and Risk_Meter2020 settings. With an empty list the slide
        /// keeps only its heading, though GenerateAssessmentDocument calls it only when issues
        /// exist.
        /// </summary>
        public static void RisksScoreSlide(Presentation presentation, SlideLayout layout1,
            List<IssueDetail> newIssueList)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _overview_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S27", "Risk Score"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _overview_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            /* Data Gathering 
             ************************************/
            if (newIssueList.Count > 0)
            {
                // Issue.CalculateRiskScore reduces the whole issue list to the single integer
                // drawn on the meter.
                int riskScore = Issue.CalculateRiskScore(newIssueList);

                List<int> riskMeterList = new List<int>() { riskScore };
                Bitmap riskMeterBitmap = RiskMeterUtil.GetRiskMeterImage(riskMeterList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
                // Picture height follows the meter style. Without the 2020 style it is 2.7 inches;
                // with it, the height is 2.7 when the list holds two scores and 1.71 otherwise, so
                // a single score gives 1.71.
                if (!OfficeWordAPIUtil.Risk_Meter2020)
                {
                    Picture p2 = OfficeWordAPIUtil.GetPicture(riskMeterBitmap, .58,
                    2.3, 8.64, 2.7, System.Drawing.Color.White);
                    groupShape.Elements.Add(p2);
                }
                else
                {
                    if (riskMeterList.Count == 2)
                    {
                        Picture p2 = OfficeWordAPIUtil.GetPicture(riskMeterBitmap, .58,
                 2.3, 8.64, 2.7, System.Drawing.Color.White);
                        groupShape.Elements.Add(p2);
                    }
                    else
                    {
                        Picture p2 = OfficeWordAPIUtil.GetPicture(riskMeterBitmap, .58,
                 2.3, 8.64, 1.71, System.Drawing.Color.White);
                        groupShape.Elements.Add(p2);
                    }
                }
            }

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Adds the issues slide: a weighted bar chart of the issues as grouped by IssueUtil, then
        /// a list of up to five issue titles and a count of the rest. The list follows newIssueList
        /// in the order GenerateAssessmentDocument left it, the reversed comparer order.
        /// </summary>
        public static void IssuesSlide(Presentation presentation, SlideLayout layout1,
            List<IssueDetail> newIssueList, IReportStyle _reportStyle)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _overview_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S28", "Issues"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _overview_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            /* Data Gathering 
             ************************************/
            if (newIssueList.Count > 0)
            {
                // IssueUtil.GetIssueList groups the issues into a SortedDictionary keyed by int,
                // which is the chart's input.
                SortedDictionary<int, List<IssueObj>> issueList = IssueUtil.GetIssueList(newIssueList, null);

                // Extra chart settings are passed only when report modernisation is enabled;
                // otherwise the chart calls receive null.
                ExtraChartSettingsReportModernization ecs = null;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ecs = new ExtraChartSettingsReportModernization(true, true, true, -1);
                }

                // If the chart quality matches no branch below, this empty Picture is what gets
                // added to the slide.
                Picture _overviewChart = new Picture();

                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap issueChart = ChartsAndGraphs.IssueBarGraph(issueList, _getstring(category, "S29", "Overall Weighted Issue Score"), ecs);
                    // Legacy height is 0.5851 times the bitmap height times 3, divided by 144.
                    // Example: a 480-pixel-high bitmap gives 0.5851 × 480 × 3 / 144 ≈ 5.85 inches.
                    _overviewChart = OfficeWordAPIUtil.GetPicture(issueChart, 1.08, 2.5, 7.8,
                        0.5851 * issueChart.Height * 3 / 144, Color.White);

                    issueChart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bitmap = ChartsAndGraphs.IssueBarGraphBigger(issueList, _getstring(category, "S29", "Overall Weighted Issue Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()), ecs);

                    // The other styles leave out the factor of 3, so a 480-pixel-high bitmap gives
                    // 0.5851 × 480 / 144 ≈ 1.95 inches; the width is 7.8 in every style.
                    _overviewChart = OfficeWordAPIUtil.GetPicture(bitmap, 1.08, 2.5, 7.8,
                        0.5851 * bitmap.Height / 144, Color.White); ;

                    bitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bitmap = ChartsAndGraphs.IssueBarGraphBigger(issueList, _getstring(category, "S29", "Overall Weighted Issue Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), ecs);

                    _overviewChart = OfficeWordAPIUtil.GetPicture(bitmap, 1.08, 2.5, 7.8,
                       0.5851 * bitmap.Height / 144, Color.White);
                    bitmap.Dispose();
                }

                groupShape.Elements.Add(_overviewChart);

                // _tc counts the titles already listed; once five are in, the next issue adds a
                // summary line instead and the loop stops.
                int _tc = 0;
                List<TextParagraph> _recommedationBullets = new List<TextParagraph>();
                foreach (var _ri in newIssueList)
                {
                    if (_tc < 5)
                    {
                        TextParagraph recommendationParagraph = OfficeWordAPIUtil.GetTextParagraph(_ri.Title, TextAlignmentType.Center, 18, false, false, false, "");
                        recommendationParagraph.Level = TextIndentLevelType.Level3;
                        _recommedationBullets.Add(recommendationParagraph);
                    }
                    else
                    {
                        // The summary gives how many issues lie past the first five. Example:
                        // eight issues produce five titles and "3 other issues found"; exactly
                        // five issues produce no summary line.
                        TextParagraph moreParagraph = OfficeWordAPIUtil.GetTextParagraph((newIssueList.Count() - 5).ToString() + " " + _getstring(category, "S75", "other issues found"), TextAlignmentType.Center, 18, false, false, false, "");
                        moreParagraph.Level = TextIndentLevelType.Level3;
                        _recommedationBullets.Add(moreParagraph);
                        break;
                    }
                    _tc++;
                }
                // The list box starts 5 inches from the top, below the chart, whose top is at 2.5.
                Shape _recommendationList = OfficeWordAPIUtil.GetListShape(_recommedationBullets, 1.25, 5, 6.75, 1.92);
                groupShape.Elements.Add(_recommendationList);
            }

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Adds the initial backup requirements slide: one table for the complete environment and
        /// one for critical systems only. Each table gives total disk space, server and workstation
        /// counts from the disk space calculator, and an estimated upload time found by dividing
        /// used disk space by the parsed upload speed. When isForZenmerio is set, a small footnote
        /// is added and the time figures get an asterisk.
        /// </summary>
        private static void InitialBackupRequirementsSlide(Presentation presentation, SlideLayout layout1,
            AssessmentData data, List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool isForZenmerio)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph _init_backup_req_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S30", "Initial Backup Requirements"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _init_backup_req_heading }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            TextParagraph _complete_env_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S31", "Complete Environment"), TextAlignmentType.Left, 18, false, false, false, "");

            // Each section heading sits just above its table: this one at 2.5 inches over the
            // table at 3.15, the Minimum Set heading at 4.68 over the table at 5.21.
            Shape _cs = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _complete_env_heading }, .83, 2.5, 4.83, .4);
            groupShape.Elements.Add(_cs);

            TextParagraph _min_set_heading = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S32", "Minimum Set (Critical Systems Only)"), TextAlignmentType.Left, 18, false, false, false, "");
            Shape _ms = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { _min_set_heading }, .83, 4.68, 4.83, .4);
            groupShape.Elements.Add(_ms);



            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            /* Data Gathering 
             ************************************/
            if (isForZenmerio) {
                // The footnote sits at 4.08 inches, between the first table and the Minimum Set
                // heading.
                TextParagraph note = OfficeWordAPIUtil.GetTextParagraph("*" + _getstring(category, "S37", "*For the initial cloud backup, we recommend sending a removable drive") + ".", TextAlignmentType.Left, 10, false, false, false, "");
                Shape noteShape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { note }, .83, 4.08, 5, .29);
                groupShape.Elements.Add(noteShape);
            }

            // Both times stay zero when the upload text cannot be split into a number and a unit,
            // which later shows as "< 1 hour".
            TimeSpan csTime = new TimeSpan(0);
            TimeSpan aiTime = new TimeSpan(0);
            // Disk figures are rounded up to whole GB and formatted with group separators for the
            // current culture. Example: 1234.2 becomes "1,235 GB".
            string csUsed = string.Format("{0:n0}", Math.Ceiling(dsc.TotalUsedDiskSpace)) + " GB";
            string csTotal = string.Format("{0:n0}", Math.Ceiling(dsc.TotalDiskSpace)) + " GB";
            string aiUsed = string.Format("{0:n0}", Math.Ceiling(dsc.CriticalTotalUsedDiskSpace)) + " GB";
            string aiTotal = string.Format("{0:n0}", Math.Ceiling(dsc.CriticalTotalDiskSpace)) + " GB";

            List<Ndt> dataset = data.GetNdtServer();
            string downLoad = data.downloadSpeed;
            string upLoad = data.uploadSpeed;

            decimal speed = 0;
            // The upload text is split at spaces into a number and a unit, such as "50 Mbps"; only
            // the first two parts are read.
            string[] _speedParts = upLoad.Split(' ');
            if (_speedParts.Length > 1)
            {
                String _speed = _speedParts[0];
                String _type = _speedParts[1];
                // Convert.ToDecimal uses the current culture; text that does not parse throws, and
                // since nothing here catches it, the whole deck ends in
                // GenerateAssessmentDocument's catch.
                decimal pnum = Convert.ToDecimal(_speed);
                // The unit is matched by letter on its uppercase form, checked in the order M, G,
                // K: an M unit is used as is, G multiplies by 1024 and K divides by 1024. Example:
                // "2 Gbps" gives 2048, "512 Kbps" gives 0.5.
                if (_type.ToUpper().Contains("M"))
                {
                    speed = pnum;
                }
                else if (_type.ToUpper().Contains("G"))
                {
                    speed = pnum * 1024;
                }
                else if (_type.ToUpper().Contains("K"))
                {
                    speed = pnum / 1024;
                }
                // A unit with none of these letters, or a zero value, leaves speed at 0; setting
                // it to 1 keeps the divisions below from dividing by zero.
                if (speed == 0) { speed = 1; }
                // Used GB times 1000, divided by speed, gives the seconds passed to TimeSpan.
                // Example: 500 GB at 50 gives 500 × 1000 / 50 = 10,000 seconds, about 2.78 hours.
                decimal cst = dsc.TotalUsedDiskSpace * 1000 / speed;

                // The int cast cuts the decimal down to whole seconds.
                csTime = new TimeSpan(0, 0, (int)cst);

                decimal aist = dsc.CriticalTotalUsedDiskSpace * 1000 / speed;

                aiTime = new TimeSpan(0, 0, (int)aist);
            }
            // The trailing asterisk ties this figure to the removable-drive footnote, which is
            // shown only when isForZenmerio is true.
            string csHr = Math.Ceiling(csTime.TotalHours).ToString() + " " + _getstring(category, "S76", "hours") + (isForZenmerio ? "*" : "");
            // Hours are rounded up, so 2.78 hours shows as "3 hours"; under one hour the text
            // switches to the localised "< 1 hour".
            if (csTime.TotalHours < 1)
            {
                csHr = _getstring(category, "S77", "< 1 hour") + (isForZenmerio ? "*" : "");
            }
            // The critical-systems figure is rounded the same way from aiTime, which is built from
            // the critical used disk space.
            string aiHr = Math.Ceiling(aiTime.TotalHours).ToString() + " " + _getstring(category, "S76", "hours") + (isForZenmerio ? "*" : "");
            if (aiTime.TotalHours < 1)
            {
                aiHr = _getstring(category, "S77", "< 1 hour");
            }

            // Both tables are 5.9 inches wide (3.79 plus 2.11) and sit 0.86 inch from the left;
            // the first starts at 3.15 inches, the second at 5.21.
            Table table1 = new Table();
            table1.BandedRows = true;
            table1.Grid = new TableGrid();
            table1.Grid.Columns.Add(new TableGridColumn(new Unit(3.79, UnitType.Inch)));
            table1.Grid.Columns.Add(new TableGridColumn(new Unit(2.11, UnitType.Inch)));

            GraphicFrame table1Shape = new GraphicFrame();
            table1Shape.ID = "5";
            table1Shape.Name = "table 3";
            table1Shape.GraphicObject = table1;
            Unit ew2 = new Unit(5.9, UnitType.Inch);
            Unit eh2 = new Unit(.98, UnitType.Inch);
            Unit cs2_x2 = new Unit(.86, UnitType.Inch);
            Unit cs2_y2 = new Unit(3.15, UnitType.Inch);
            table1Shape.Transform2D = new Transform2D();
            table1Shape.Transform2D.Offset = new Offset(cs2_x2, cs2_y2);
            table1Shape.Transform2D.Extents = new Extents(ew2, eh2);

            // The first row, total disk space, uses 22-point text and the rest 11 points; row 0 is
            // styled as a header below.
            List<Independentsoft.Office.Drawing.Tables.Row> ecsList = new List<Independentsoft.Office.Drawing.Tables.Row>();
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S33", "Total Disk Space"), csTotal },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                22, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S34", "Total Servers"), dsc.TotalServers.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S35", "Total Workstations"), dsc.TotalWorkstations.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            ecsList.Add(OfficeWordAPIUtil.AddRowToTable(table1, 25,
                new string[] { _getstring(category, "S36", "Est. Initial Internet Transfer Time"), csHr},
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            // Row 0 is a header: bold text in the table colour in both cells, the table
            // background, and a height of 0.39 inch. Later rows are 0.20 inch and stripe both
            // cells by index, so rows 1 and 3 get altrow and row 2 gets mainrow.
            for (int i = 0; i < ecsList.Count(); i++)
            {
                var _de = ecsList[i];
                if (i == 0)
                {
                    OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[0], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(_de.Cells[0], true);
                    OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[1], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(_de.Cells[1], true);
                    _de.Height = new Unit(.39, UnitType.Inch);
                    OfficeWordAPIUtil.FillCell(_de.Cells[0], "tablebackground");
                    OfficeWordAPIUtil.FillCell(_de.Cells[1], "tablebackground");
                }
                else
                {
                    _de.Height = new Unit(.20, UnitType.Inch);
                    if (i % 2 == 0)
                    {
                        OfficeWordAPIUtil.FillCell(_de.Cells[0], "mainrow");
                        OfficeWordAPIUtil.FillCell(_de.Cells[1], "mainrow");
                    }
                    else
                    {
                        OfficeWordAPIUtil.FillCell(_de.Cells[0], "altrow");
                        OfficeWordAPIUtil.FillCell(_de.Cells[1], "altrow");
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    var _cl = _de.Cells[j];
                    _cl.BottomBorderLine = new BottomBorderLine();
                    _cl.BottomBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.BottomBorderLine.SolidFill = new SolidFill();
                    _cl.BottomBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.BottomBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.TopBorderLine = new TopBorderLine();
                    _cl.TopBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.TopBorderLine.SolidFill = new SolidFill();
                    _cl.TopBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.TopBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.LeftBorderLine = new LeftBorderLine();
                    _cl.LeftBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.LeftBorderLine.SolidFill = new SolidFill();
                    _cl.LeftBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.LeftBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.RightBorderLine = new RightBorderLine();
                    _cl.RightBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.RightBorderLine.SolidFill = new SolidFill();
                    _cl.RightBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.RightBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                }
            }


            // The second table shows the critical-only disk space, server and workstation totals,
            // and aiHr.
            Table table2 = new Table();
            table2.BandedRows = true;
            table2.Grid = new TableGrid();
            table2.Grid.Columns.Add(new TableGridColumn(new Unit(3.79, UnitType.Inch)));
            table2.Grid.Columns.Add(new TableGridColumn(new Unit(2.11, UnitType.Inch)));

            GraphicFrame table2Shape = new GraphicFrame();
            table2Shape.ID = "6";
            table2Shape.Name = "table 4";
            table2Shape.GraphicObject = table2;
            Unit ew3 = new Unit(5.9, UnitType.Inch);
            Unit eh3 = new Unit(.98, UnitType.Inch);
            Unit cs2_x3 = new Unit(.86, UnitType.Inch);
            Unit cs2_y3 = new Unit(5.21, UnitType.Inch);
            table2Shape.Transform2D = new Transform2D();
            table2Shape.Transform2D.Offset = new Offset(cs2_x3, cs2_y3);
            table2Shape.Transform2D.Extents = new Extents(ew3, eh3);

            List<Independentsoft.Office.Drawing.Tables.Row> ecsList2 = new List<Independentsoft.Office.Drawing.Tables.Row>();
            ecsList2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25,
                new string[] { _getstring(category, "S33", "Total Disk Space"), aiTotal },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                22, false, false, false, "tabletext"));
            ecsList2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25,
                new string[] { _getstring(category, "S34", "Total Servers"), dsc.CriticalTotalServers.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            ecsList2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25,
                new string[] { _getstring(category, "S35", "Total Workstations"), dsc.CriticalTotalWorkstations.ToString() ?? "" },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            ecsList2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25,
                new string[] { _getstring(category, "S36", "Est. Initial Internet Transfer Time"), aiHr },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center },
                11, false, false, false, "tabletext"));
            for (int i = 0; i < ecsList2.Count(); i++)
            {
                var _de = ecsList2[i];
                if (i == 0)
                {
                    OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[0], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(_de.Cells[0], true);
                    OfficeWordAPIUtil.SetCellTextColorPP(_de.Cells[1], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(_de.Cells[1], true);
                    _de.Height = new Unit(.39, UnitType.Inch);
                    // This table fills whole rows with FillRow instead of filling the two cells
                    // one by one; the colour names and striping match the first table.
                    OfficeWordAPIUtil.FillRow(_de, "tablebackground");
                }
                else
                {
                    _de.Height = new Unit(.20, UnitType.Inch);
                    if (i % 2 == 0)
                    {
                        OfficeWordAPIUtil.FillRow(_de, "mainrow");
                    }
                    else
                    {
                        OfficeWordAPIUtil.FillRow(_de, "altrow");
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    var _cl = _de.Cells[j];
                    _cl.BottomBorderLine = new BottomBorderLine();
                    _cl.BottomBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.BottomBorderLine.SolidFill = new SolidFill();
                    _cl.BottomBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.BottomBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.TopBorderLine = new TopBorderLine();
                    _cl.TopBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.TopBorderLine.SolidFill = new SolidFill();
                    _cl.TopBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.TopBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.LeftBorderLine = new LeftBorderLine();
                    _cl.LeftBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.LeftBorderLine.SolidFill = new SolidFill();
                    _cl.LeftBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.LeftBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                    _cl.RightBorderLine = new RightBorderLine();
                    _cl.RightBorderLine.LineWidth = new Unit(1, UnitType.Point);
                    _cl.RightBorderLine.SolidFill = new SolidFill();
                    _cl.RightBorderLine.SolidFill.ColorChoice = new PresetColor();
                    (_cl.RightBorderLine.SolidFill.ColorChoice as PresetColor).Value = PresetColorValue.Gray;
                }
            }



            groupShape.Elements.Add(table1Shape);

            groupShape.Elements.Add(table2Shape);

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;
            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Adds the recommended solution slide and up to three more. The PREFERENCE choice in the
        /// backup-selection survey decides the images: "Use suggested model" picks images from the
        /// complete and critical used disk space, spread over two slides, while any other choice
        /// names its image directly. Answers of exactly "Yes" to the laptop and offsite retention
        /// topics in the needs survey each add one more image slide. Any failure while loading the
        /// first slide's image is swallowed, leaving that slide with only its title.
        /// </summary>
        public static void RecommendedBdrSolutionSlide(Presentation presentation, SlideLayout layout1,
            List<NetworkAssessment.Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph __title = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S38", "Recommended BDR Solution"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { __title }, 0, .3, 9, 1.25);
            groupShape.Elements.Add(s1);

            /* Data Gathering 
             ************************************/
            NetworkAssessment.Survey.Model.Survey _bdrNeedsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_ZENMERIOBDRNEEDS);
            NetworkAssessment.Survey.Model.Survey _bdrBackupSelection = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_ZENMERIOBACKUPSELECTION);
            // The preference is compared below with one exact English text, so a choice must match
            // it character for character to take the suggested-model path.
            string preferenceChoices = SurveyHelper.GetSelectedChoiceForTopicWithId(_bdrBackupSelection, "PREFERENCE");
            bool showBoth = true;
            // GetRecommendationImageFileName picks an image name from the surveys and a used-disk
            // figure; here the complete environment uses TotalUsedDiskSpace, and the critical set
            // is drawn on the next slide from CriticalTotalUsedDiskSpace.
            if (preferenceChoices == "Use suggested model")
            {
                try
                {
                    decimal _completeUsed = dsc.TotalUsedDiskSpace;
                    decimal _criticalUsed = dsc.CriticalTotalUsedDiskSpace;
                    if (showBoth == false)
                    {
                        TextParagraph ste1 = OfficeWordAPIUtil.GetTextParagraph(_getstring(categoryBdrNeeds, "S155", "Complete Environment"), TextAlignmentType.Center, 16, true, false, false, "");
                        Shape ss1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { ste1 }, .5, 1.2, 9, .41);
                        groupShape.Elements.Add(ss1);

                        string src11 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationImageFileName(surveys, dsc.TotalUsedDiskSpace);

                        Bitmap sb11 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap(src11);
                        Picture ssb11 = OfficeWordAPIUtil.GetPicture(sb11, 0.5, 1.5, 8, 2.5, Color.White);
                        groupShape.Elements.Add(ssb11);
                        sb11.Dispose();

                        TextParagraph ste2 = OfficeWordAPIUtil.GetTextParagraph(_getstring(categoryBdrNeeds, "S156", "Minimal Set (Critical Systems Only)"), TextAlignmentType.Center, 16, true, false, false, "000000");
                        Shape ss2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { ste2 }, .5, 4, 9, 0.41);
                        groupShape.Elements.Add(ss2);

                        string src = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationImageFileName(surveys, dsc.CriticalTotalUsedDiskSpace);

                        Bitmap sb1 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap(src);
                        Picture ssb1 = OfficeWordAPIUtil.GetPicture(sb1, 0.5, 4.5, 8, 2.5, Color.White);
                        groupShape.Elements.Add(ssb1);
                        sb1.Dispose();
                    }
                    else
                    {
                        TextParagraph ste1 = OfficeWordAPIUtil.GetTextParagraph(_getstring(categoryBdrNeeds, "S155", "Complete Environment"), TextAlignmentType.Center, 16, true, false, false, "");
                        Shape ss1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { ste1 }, .5, 1.2, 9, .41);
                        groupShape.Elements.Add(ss1);

                        string src11 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationImageFileName(surveys, dsc.TotalUsedDiskSpace);

                        Bitmap sb11 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap(src11);
                        // In this branch the complete-environment image fills the 8 by 4 area
                        // starting 1.5 inches from the top, and the critical-set image moves to
                        // its own slide below.
                        Picture ssb11 = OfficeWordAPIUtil.GetPicture(sb11, 0.5, 1.5, 8, 4, Color.White);
                        groupShape.Elements.Add(ssb11);

                        sb11.Dispose();
                    }
                }
                catch (Exception) { }
            }
            else
            {
                try
                {
                    // Any other preference is split on parentheses with empty parts removed, and
                    // the last part becomes the image key. Example: "Option A (KEY1)" splits into
                    // "Option A " and "KEY1", so "KEY1" is loaded; text without parentheses is
                    // used whole.
                    string[] wordsToReplace = { "(", ")" };
                    string[] parts = preferenceChoices.Split(wordsToReplace, StringSplitOptions.RemoveEmptyEntries);

                    string src = parts[parts.Length - 1];
                    Bitmap button1 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap(src);
                    Picture pushButton1 = OfficeWordAPIUtil.GetPicture(button1, 0.5, 1.5, 8, 4, Color.White);
                    groupShape.Elements.Add(pushButton1);
                    button1.Dispose();
                }
                catch (Exception) { }
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;
            presentation.Slides.Add(slide);

            // This slide is added after the first, so the critical-set image follows the
            // complete-environment one; it repeats the suggested-model check and is not wrapped in
            // a try.
            if (preferenceChoices == "Use suggested model" && showBoth)
            {
                CommonSlideData commonSlideData2 = new CommonSlideData();
                GroupShape groupShape2 = new GroupShape();
                groupShape2.ID = "1";
                groupShape2.Name = "ShapeTree";
                groupShape2.ShapeProperties.TransformGroup2D = new TransformGroup2D();
                commonSlideData2.ShapeTree = groupShape2;
                Slide slide2 = new Slide();
                slide2.CommonSlideData = commonSlideData2;
                slide2.Layout = layout1;

                // Heading and image positions match the first slide, 1.2 and 1.5 inches from the
                // top.
                TextParagraph ste2 = OfficeWordAPIUtil.GetTextParagraph(_getstring(categoryBdrNeeds, "S156", "Minimal Set (Critical Systems Only)"), TextAlignmentType.Center, 16, true, false, false, "000000");
                Shape ss2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { ste2 }, .5, 1.2, 9, 0.41);
                groupShape2.Elements.Add(ss2);

                string src = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationImageFileName(surveys, dsc.CriticalTotalUsedDiskSpace);

                Bitmap sb1 = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap(src);
                Picture ssb1 = OfficeWordAPIUtil.GetPicture(sb1, 0.5, 1.5, 8, 4, Color.White);
                groupShape2.Elements.Add(ssb1);
                sb1.Dispose();
                
                presentation.Slides.Add(slide2);
            }

            // Both laptop topics must equal "Yes" exactly, case included, for the extra slide to
            // be added.
            string additionalWindowsLaptops = SurveyHelper.GetSelectedChoiceForTopicWithId(_bdrNeedsSurvey, "ADDITIONAL_WINDOWS_LAPTOPS");
            if (additionalWindowsLaptops.Equals("Yes"))
            {
                string additionalWindowsLaptopsOS = SurveyHelper.GetSelectedChoiceForTopicWithId(_bdrNeedsSurvey, "ADDITIONAL_WINDOWS_LAPTOPS_OPERATING_SYSTEMS");
                if (additionalWindowsLaptopsOS.Equals("Yes")) {
                    CommonSlideData commonSlideData3 = new CommonSlideData();
                    GroupShape groupShape3 = new GroupShape();
                    groupShape3.ID = "1";
                    groupShape3.Name = "ShapeTree";
                    groupShape3.ShapeProperties.TransformGroup2D = new TransformGroup2D();
                    commonSlideData3.ShapeTree = groupShape3;
                    Slide slide3 = new Slide();
                    slide3.CommonSlideData = commonSlideData3;
                    slide3.Layout = layout1;
                    // The slide is added before its picture; the picture still appears, because
                    // groupShape3 is the same object the slide already references.
                    presentation.Slides.Add(slide3);

                    Bitmap sb = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap("UCB");
                    Picture ssb = OfficeWordAPIUtil.GetPicture(sb, 0.5, 1.5, 8, 4, Color.White);
                    groupShape3.Elements.Add(ssb);
                    sb.Dispose();
                }

            }

            // Offsite retention uses the same exact "Yes" test and adds a single image slide.
            string offsiteRetention = SurveyHelper.GetSelectedChoiceForTopicWithId(_bdrNeedsSurvey, "OFFSITE_RETENTION");
            if (offsiteRetention.Equals("Yes"))
            {
                CommonSlideData commonSlideData4 = new CommonSlideData();
                GroupShape groupShape4 = new GroupShape();
                groupShape4.ID = "1";
                groupShape4.Name = "ShapeTree";
                groupShape4.ShapeProperties.TransformGroup2D = new TransformGroup2D();
                commonSlideData4.ShapeTree = groupShape4;
                Slide slide4 = new Slide();
                slide4.CommonSlideData = commonSlideData4;
                slide4.Layout = layout1;
                presentation.Slides.Add(slide4);

                Bitmap sb = ZenmerioBdrNeedsAnalysisReport2.GetRecommendationBitmap("INFINITE_RETENTION");
                Picture ssb = OfficeWordAPIUtil.GetPicture(sb, 0.5, 1.5, 8, 4, Color.White);
                groupShape4.Elements.Add(ssb);
                sb.Dispose();
            }
        }

        /// <summary>
        /// Adds the closing slide, which carries only the localised "Your Quote" heading.
        /// </summary>
        public static void YourQuoteSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            TextParagraph __title = OfficeWordAPIUtil.GetTextParagraph(_getstring(category, "S39", "Your Quote"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape s1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { __title }, 0, .3, 9, 1.25);

            groupShape.Elements.Add(s1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;
            presentation.Slides.Add(slide);
        }

        #endregion

        #region Helper


        /// <summary>
        /// Being static, the count lasts for the life of the process and keeps rising across decks:
        /// the first deck's layout and master get "1" and "2", the next deck's "3" and "4".
        /// </summary>
        private static int ResourceCount = 0;
        #endregion


        /// <summary>
        /// Builds an empty shape tree named "layout" for the layout or the master; each call takes
        /// the next counter value as its ID.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape groupShape = new GroupShape();
            // Pre-increment means the first call in the process yields "1".
            groupShape.ID = (++ResourceCount).ToString() ?? "";
            groupShape.Name = "layout";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            return commonSlideData;
        }

        public static string _defaultFontName = "Calibri";
    }
}
