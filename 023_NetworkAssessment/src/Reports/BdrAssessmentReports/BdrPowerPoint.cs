/*
 * Builds a BDR needs-assessment slide deck with the Independentsoft presentation library and
 * writes it to a stream or returns it as bytes. GenerateAssessmentDocument creates one shared
 * slide layout and master and computes disk-space totals and a sorted issue list once. It then
 * calls one private builder per slide in deck order, and each builder appends a finished Slide to
 * the same Presentation. The builders read survey answers through SurveyHelper and inventory
 * through AssessmentData, and place text shapes, tables and chart bitmaps at fixed positions. The
 * agenda builder repeats the generator's tests for the optional slides, so the two must change
 * together.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using Bitmap = System.Drawing.Bitmap;
using System.Drawing;
using System.IO;
using System.Linq;
using Unit = Independentsoft.Office.Unit;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.BDR;
using NetworkAssessment.Obvenia;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    /// <summary>
    /// Has no instance state. Its two static fields are shared by every call: category is read by
    /// the localized lookups, and ResourceCount keeps growing with each layout tree built, across
    /// every document generated in the process.
    /// </summary>
    public class BdrPowerPoint
    {
        /// <summary>
        /// Category key passed to IL8NHelper._getstring for most slide strings; each call also
        /// carries its own key and a fallback text. Calls that pass "BdrNeeds" instead read strings
        /// from that category, so changing this value moves only the lookups that use the field.
        /// </summary>
        static string category = "BdrAssessmentPowerPoint";

        /// <summary>
        /// Counter behind the IDs of the layout and master shape trees. GetLayoutCommonSlideData
        /// pre-increments it, so the first document in a process gets IDs "1" and "2", the next "3"
        /// and "4", and so on. Nothing resets it.
        /// </summary>
        static int ResourceCount = 0;
        // Keep our font variable within the report family, so they are not inherently disconnected.
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Runs GenerateAssessmentDocument into an in-memory stream and returns the stream's
        /// contents. The generator catches and logs its own exceptions, so a failure before Save
        /// surfaces here as a zero-length array rather than as an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, List<Survey.Model.Survey> surveys, bool isQuick, bool isForObvenia, Issue.ReportParameterCollection reportParameterCollection)
        {
            // ToArray copies the whole buffer no matter where Save leaves the stream position, so
            // no rewind is needed before the copy.
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, newData, surveys, isQuick, isForObvenia, reportParameterCollection);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Builds the shared layout and master first, then the inputs that several slides need,
        /// then calls the slide builders in the order the slides appear, and finally calls Save.
        /// Each builder appends to presentation.Slides, so the order of the calls below is the
        /// order of the slides in the file.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, List<Survey.Model.Survey> surveys, bool isQuick, bool isForObvenia, Issue.ReportParameterCollection reportParameterCollection)
        {
            try
            {
                Presentation presentation = new Presentation();
                OfficeWordAPIUtil officeWordApiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A single layout instance is passed to every slide builder and attached to each
                // Slide. The same instance is registered under the master below, so all slides
                // share one layout.
                SlideLayout layout1 = new SlideLayout();
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                // The master gets its own empty shape tree from a second GetLayoutCommonSlideData
                // call, which takes the next ResourceCount value as its ID.
                SlideMaster masterLayout = new SlideMaster();
                masterLayout.CommonSlideData = GetLayoutCommonSlideData();
                masterLayout.Layouts.Add(layout1);
                masterLayout.TextStyles = new SlideMasterTextStyles();
                masterLayout.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // Sets a 44-point default for level-one title text. This matches the 44 points the
                // builders use for their slide headings.
                masterLayout.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                // Computed once and handed to ShowRecommendation and to the agenda, initial-backup
                // and recommendation slides, so all of them work from the same disk totals. It has
                // to run before any of those calls.
                DiskSpaceCalculator diskSpaceCalculator = new DiskSpaceCalculator();
                diskSpaceCalculator.Calculate(newData, surveys, isQuick);

                // The recommendation slide is only considered for the Obvenia variant. In every
                // other case it stays false and the slide and its agenda entry are both left out.
                bool showRecommendation = false;

                if (isForObvenia)
                {
                    // The recommendation decision reads the surveys together with the computed
                    // disk totals, which is why the calculator is filled first.
                    showRecommendation = BdrNeedsAnalysisReport2.ShowRecommendation(surveys, isQuick, diskSpaceCalculator);
                }

                List<IssueDetail> newIssueList = new List<IssueDetail>();

                // Only the issue lookup is guarded against a null newData. The environment slide
                // and the later builders call methods on newData directly, so with null data the
                // exception lands in the catch below and no file is written.
                if (newData != null)
                {
                    newIssueList = BdrNeedsAnalysisReport2.GetIssueDetails(newData, surveys, isQuick, reportParameterCollection);
                    // Sorting with IssueDetailComparer and then reversing leaves the list in the
                    // opposite of the comparer's order. IssuesSlide names the titles in this order
                    // and stops after five, so this ordering decides which issues appear by name.
                    newIssueList.Sort(new IssueDetailComparer());
                    newIssueList.Reverse();
                }


                // From here on each call appends exactly one slide. The optional slides are gated
                // by the same tests that AgendaSlide repeats, so a change to any gate needs the
                // matching change there.
                TitleSlide(presentation, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy, isForObvenia);
                AgendaSlide(presentation, layout1, surveys, isQuick, diskSpaceCalculator, showRecommendation, isForObvenia, newIssueList);
                EnvironmentSlide(presentation, layout1, newData, surveys, isQuick);

                // Same test as in AgendaSlide. It is evaluated again here rather than passed in,
                // so both places must keep the same condition.
                if (BdrNeedsAnalysisReport2.ShowRecoveryTimeCalculator(surveys))
                {
                    RecoveryTimeCalculatorSlide(presentation, layout1, newData, surveys, isQuick, theme);
                }

                // Quick mode leaves out the existing-backup slide, and AgendaSlide leaves out its
                // entry under the same condition.
                if (!isQuick)
                {
                    ExistingBackupSolutionSlide(presentation, layout1, newData, surveys, isQuick, reportStyle);
                }

                // The score and issues slides are added together and only for a non-empty list.
                // With null newData or no issues, neither slide is added and the agenda has no
                // Risks and Issues entry.
                if (newIssueList.Count > 0)
                {
                    RisksScoreSlide(presentation, layout1, newIssueList);
                    IssuesSlide(presentation, layout1, newIssueList, reportStyle);
                }

                InitialBackupRequirementsSlide(presentation, layout1, newData, surveys, isQuick, diskSpaceCalculator, isForObvenia);

                // showRecommendation can be true only when isForObvenia is set, so the second
                // operand repeats that gate. & on two bools gives the same result as && here
                // because both operands are plain variables.
                if (showRecommendation & isForObvenia)
                {
                    RecommendedBdrSolutionSlide(presentation, layout1, surveys, isQuick, diskSpaceCalculator);
                }

                // Added unconditionally after every other slide, so it is always the last slide in
                // the deck.
                YourQuoteSlide(presentation, layout1);

                // The master carries the shared layout that every slide references, and it is
                // attached before the presentation is saved.
                presentation.SlideMasters.Add(masterLayout);

                // Sizes are in EMUs at 914400 per inch, so 9144000 by 6858000 is a 10 by 7.5 inch
                // page. The table frames on the slides are positioned in inches within this area.
                presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen16x9);
                presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000);

                // Save is the last step inside the try. Any earlier exception skips it, and
                // outStream is then left unwritten.
                presentation.Save(outStream);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed. Callers get no exception and can only detect
                // a failure from what reached the stream.
                ReportLogger.Log(e);
            }
        }

        /// <summary>
        /// Title slide showing the report name, with the Obvenia title when isForObvenia is set,
        /// followed by the prepared-for and prepared-by block.
        /// </summary>
        private static void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy, bool isForObvenia)
        {
            // Each slide gets its own shape tree with ID "1" and name "ShapeTree", and every
            // builder below follows the same pattern. The table frames added inside slides use
            // other IDs, from 3 to 9.
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            // Chooses between two localized titles using the isForObvenia flag. Both come from the
            // same category and differ only in key, S78 or S1.
            string title = isForObvenia ? IL8NHelper._getstring(category, "S78", "Obvenia BCDR Needs Assessment") : IL8NHelper._getstring(category, "S1", "BDR Needs Assessment");
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(title, TextAlignmentType.Left, 48, false, false, false);

            // Paragraphs 2 to 5 alternate label and value, with labels at 20 points and values at
            // 24. All four are stacked into one shape below the title.
            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S2", "Prepared For") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");

            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Left, 24, false, false, false, "disabled");

            TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S3", "Prepared By") + ":", TextAlignmentType.Left, 20, false, false, false, "disabled");

            TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Left, 24, false, false, false, "disabled");

            // The title and the prepared-for/by block are separate shapes. The block is placed
            // lower and indented relative to the title.
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0.75, 2.33, 8.5, 1.61);
            groupShape1.Elements.Add(shape1);

            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph2, textParagraph3, textParagraph4, textParagraph5 }, 1.5, 4.25, 7, 1.92);
            groupShape1.Elements.Add(shape2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Agenda slide. The entries and their order must match the slides that
        /// GenerateAssessmentDocument actually emits, using the same conditions: recovery time
        /// calculator, non-quick mode, issues present, and recommendation plus Obvenia.
        /// </summary>
        private static void AgendaSlide(Presentation presentation, SlideLayout layout1, List<Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool showRecommendation, bool isForObvenia, List<IssueDetail> newIssueList)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            // Heading paragraph. It goes into its own shape and is not part of the agenda list.
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S4", "Agenda"), TextAlignmentType.Left, 44, false, false, false);

            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S5", "Environment"), TextAlignmentType.Center, 32, false, false, false);

            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S6", "Recovery Time Calculator"), TextAlignmentType.Center, 32, false, false, false);

            TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S21", "Existing Backup Solution"), TextAlignmentType.Center, 32, false, false, false);

            TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S7", "Risks and Issues"), TextAlignmentType.Center, 32, false, false, false);

            TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S8", "Initial Backup Requirements"), TextAlignmentType.Center, 32, false, false, false);

            TextParagraph textParagraph7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S9", "Recommended BDR Solution"), TextAlignmentType.Center, 32, false, false, false);

            // All list entries share indent level three, so the agenda reads as one list at a
            // single level.
            textParagraph2.Level = TextIndentLevelType.TextLevel3;
            textParagraph3.Level = TextIndentLevelType.TextLevel3;
            textParagraph5.Level = TextIndentLevelType.TextLevel3;
            textParagraph6.Level = TextIndentLevelType.TextLevel3;
            textParagraph7.Level = TextIndentLevelType.TextLevel3;

            textParagraph4.Level = TextIndentLevelType.TextLevel3;

            // Every content slide places its 44-point heading in the same shape box as this one,
            // so headings line up from slide to slide.
            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);
            groupShape1.Elements.Add(shape1);

            // Both branches build the same list, except that this one inserts the Recovery Time
            // Calculator entry after Environment. The entry order follows the slide order in
            // GenerateAssessmentDocument: environment, calculator, existing backup, risks and
            // issues, initial backup, recommendation.
            if (BdrNeedsAnalysisReport2.ShowRecoveryTimeCalculator(surveys))
            {
                List<TextParagraph> textParagraphList = new List<TextParagraph>();
                textParagraphList.Add(textParagraph2);
                textParagraphList.Add(textParagraph3);
                if (!isQuick) // in Quick Mode, do not show "Existing Backup Solution"
                {
                    textParagraphList.Add(textParagraph4);
                }
                // A single Risks and Issues entry stands for both the risk-score and issues
                // slides, which are emitted together under this same count test.
                if (newIssueList.Count > 0)
                    textParagraphList.Add(textParagraph5);
                textParagraphList.Add(textParagraph6);
                if (showRecommendation && isForObvenia)
                {
                    textParagraphList.Add(textParagraph7);
                }

                // The list shape sits at the same position in both branches. It holds two to six
                // entries depending on the flags, so a longer list has to fit within the same box.
                Independentsoft.Office.Presentation.Drawing.Shape shape = OfficeWordAPIUtil.GetListShape(textParagraphList, 0.5, 2.58, 9.25, 2.79);
                groupShape1.Elements.Add(shape);
            }
            else
            {
                List<TextParagraph> textParagraphList2 = new List<TextParagraph>();
                textParagraphList2.Add(textParagraph2);
                if (!isQuick)
                {
                    textParagraphList2.Add(textParagraph4);
                }
                if (newIssueList.Count > 0)
                    textParagraphList2.Add(textParagraph5);
                textParagraphList2.Add(textParagraph6);
                if (showRecommendation && isForObvenia)
                {
                    textParagraphList2.Add(textParagraph7);
                }
                Independentsoft.Office.Presentation.Drawing.Shape shape = OfficeWordAPIUtil.GetListShape(textParagraphList2, 0.5, 2.58, 9.25, 2.79);
                groupShape1.Elements.Add(shape);
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the recovery-time slide, with a two-column questions table on the left and a
        /// one-column results table on the right. The inputs are survey answers read as strings
        /// plus the used disk space summed over critical computers. RecoveryTimeCalculator turns
        /// these into downtime, cost and met/not-met results, which only the right table shows.
        /// Both tables choose border styles by row index, so adding or removing a row changes which
        /// rows are boxed.
        /// </summary>
        private static void RecoveryTimeCalculatorSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick, ReportTheme theme)
        {
            // Answers come from the first survey with each title. Every answer read below is
            // printed as the selected text with a unit suffix appended, without any parsing.
            Survey.Model.Survey bdrSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            Survey.Model.Survey criticalSystemSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);

            string recoveryTime = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "RECOVERY_TIME");
            string recoveryPoint = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "RECOVERY_POINT");
            string backupFrequency = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "BACKUP_FREQUENCY");
            string recoveryInitiation = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "RECOVERY_INITIATION");

            string dataLocation = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "DATA_LOCATION");

            string employeesAffected = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "EMPLOYEES_AFFECTED");
            string averageWage = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "AVERAGE_WAGE");
            string overheadCost = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "OVERHEAD_COST");
            string revenueGenerated = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "REVENUE_GENERATED");

            // Sum of used space over the non-excluded disks of the selected computers. It stays 0
            // when no critical system is chosen, and the slide still shows that 0.
            decimal totalUsedDiskSpace = 0;

            // Exclude any computers we are intentionally excluding from this report.
            List<string> excludedDrives = DiskSpaceCalculator.GetExcludedDrives(surveys, isQuick);

            // Collects the computer IDs that the critical-systems survey marks as chosen. A topic
            // counts when its response, compared case-insensitively, is YES; its first tag is then
            // parsed as the computer ID. A topic with a null response or a non-numeric tag throws,
            // is logged and skipped, and the loop continues with the next topic.
            List<int> selectedComputerIds = new List<int>();
            foreach (Category cat in criticalSystemSurvey.Categories)
            {
                foreach (Topic topic in cat.Topics)
                {
                    try
                    {
                        if (topic.Response.ToUpper() == "YES")
                        {
                            if (topic.Tags.Count > 0)
                            {
                                int computerId = Convert.ToInt32(topic.Tags[0]);
                                // Several topics can carry the same computer. This check keeps
                                // each ID once, so a computer's disks are not added twice.
                                if (!selectedComputerIds.Contains(computerId))
                                    selectedComputerIds.Add(computerId);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }
            }

            // Display the RTC even if it's a negligible amount
            List<Computer> activeComputer = data.GetActiveComputers(AssessmentData.ComputerParts.Disks | AssessmentData.ComputerParts.Base);
            foreach (Computer computer in activeComputer)
            {
                if (selectedComputerIds.Contains(computer.Id))
                {
                    foreach (Disk disk in computer.Disks)
                    {
                        // Exclusions are matched on the computer ID and drive joined by a pipe, so
                        // computer 12, drive C: is looked up as "12|C:". List.Contains compares
                        // whole strings, so the key must be built exactly as GetExcludedDrives
                        // builds its entries.
                        var driveId = computer.Id + "|" + disk.Drive;
                        if (excludedDrives.Contains(driveId)) continue;
                        try
                        {
                            // Used space per disk is Total minus Avail. A value that fails to
                            // convert throws here; that disk alone is logged and left out, and the
                            // other disks still count. Example: Total 500 and Avail 120 add 380,
                            // which is printed later with a GB suffix.
                            decimal avail = Convert.ToDecimal(disk.Avail);
                            decimal total = Convert.ToDecimal(disk.Total);
                            totalUsedDiskSpace += total - avail;
                        }
                        catch (Exception e)
                        {
                            ReportLogger.Log(e);
                        }
                    }
                }
            }

            // Splits the upload speed text into a number and a unit at the space and scales the
            // number by the unit. A unit containing K keeps the number, M multiplies it by 1024
            // and G by 1024 twice, so "10" with an M unit becomes 10240. Text with no space, or a
            // number that fails to convert, leaves 0, and the conversion error is discarded.
            decimal _uploadSpeed = 0;
            // Called before data.uploadSpeed is read, the same order used on the environment and
            // initial-backup slides.
            data.GetNdtServer();
            string uploadSpeed = data.uploadSpeed;
            string[] speedSplit = uploadSpeed.Split(' ');
            if (speedSplit.Count() > 1)
            {
                try
                {
                    string speedNum = speedSplit[0];
                    string speedUnit = speedSplit[1];
                    decimal speedFinal = Convert.ToDecimal(speedNum);
                    if (speedUnit.ToUpper().Contains("M"))
                    {
                        _uploadSpeed = speedFinal * 1024;
                    }
                    else if (speedUnit.ToUpper().Contains("G"))
                    {
                        _uploadSpeed = speedFinal * 1024 * 1024;
                    }
                    else if (speedUnit.ToUpper().Contains("K"))
                    {
                        _uploadSpeed = speedFinal;
                    }
                }
                catch (Exception) { }
            }

            // Every input except the disk total is passed as the raw answer string. The results
            // (DowntimeEstimate, TotalCostPerHour, TotalCost and the two objective flags) are read
            // only by the right-hand table.
            RecoveryTimeCalculator rtc = new RecoveryTimeCalculator();
            rtc.Calculate(recoveryTime, recoveryPoint, totalUsedDiskSpace, backupFrequency, recoveryInitiation, dataLocation, employeesAffected, averageWage, overheadCost, revenueGenerated);


            // Light-blue colour for the zero-width inner borders of the header rows, so the seam
            // between the two header cells does not show as a line.
            Independentsoft.Office.Drawing.RgbHexColor backColor = new Independentsoft.Office.Drawing.RgbHexColor() { Value = "EAEFF7" };//light blue

            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S6", "Recovery Time Calculator"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);
            groupShape1.Elements.Add(shape1);

            // The column widths of 3.24 and 2.16 inches add up to the 5.4-inch frame width set
            // below. Changing one without the other makes the grid and the frame disagree.
            Table table = new Table();
            {
                table.BandedRows = true;
                table.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3.24, UnitType.Inch));
                table.Grid.Columns.Add(column1);

                TableGridColumn column2 = new TableGridColumn(new Unit(2.16, UnitType.Inch));
                table.Grid.Columns.Add(column2);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame1 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame1.ID = "8";
                graphicFrame1.Name = "table rtc";

                graphicFrame1.GraphicObject = table;

                Unit cx = new Unit(5.4, UnitType.Inch);
                Unit cy = new Unit(4.57, UnitType.Inch);
                Unit offX = new Unit(0.67, UnitType.Inch);
                // The left table starts 0.67 inches from the left edge and 1.67 inches from the
                // top, below the heading shape.
                Unit offY = new Unit(1.67, UnitType.Inch);

                graphicFrame1.Transform2D = new Transform2D();
                graphicFrame1.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame1.Transform2D.Extents = new Extents(cx, cy);
            }

            // Rows are indexed 0 to 14 in the order they are added. Rows 0, 5 and 10 are section
            // headers, 1 and 3 hold the two objective values, 2 and 4 the questions under them,
            // and the rest are plain question rows. The styling loop below relies on these
            // indices.
            List<Row> rows = new List<Row>();
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S40", "Recovery Objectives"),
                ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S41", "Recovery Time Objective"),
                recoveryTime + " hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            // The explanatory questions under each objective use 8 points, against 10 for value
            // rows and 12 for headers, so their long text fits the row.
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S42", "How much time can your business go without accessing its critical systems/servers?"),
                ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 8, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S43", "Recovery Point Objective"),
                recoveryPoint + " hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S44", "How much production time on those servers are you willing to lose?"),
                ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 8, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S45", "Recovery Process"),
                ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false));
            // Rounded to two decimals for display only; the calculator received the unrounded
            // total.
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S46", "How much data is on your critical business systems?"),
                Math.Round(totalUsedDiskSpace, 2)+ " GB"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S47", "How often do you currently backup these systems?"),
                "Every " + backupFrequency + " hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S48", "How long does it take to initiate your recovery process?"),
                recoveryInitiation + " hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S49", "Are you recovering data from a local network or the cloud?"),
                dataLocation
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S50", "Downtime Costs"),
                ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S51", "How many employees would be affected if the critical systems failed?"),
                employeesAffected + " employees"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            // Money rows prefix theme.CurrencySymbol to the raw answer, so a symbol "$" and an
            // answer "30" print as "$30/hr.".
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S52", "What is the average wage of an employee using these systems?"),
                theme.CurrencySymbol + averageWage + "/hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S53", "What is the overhead cost of these employees?"),
                theme.CurrencySymbol + overheadCost + "/hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S54", "What is the revenue generated per hour of these employees?"),
                theme.CurrencySymbol + revenueGenerated + "/hr."
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 10, false, false, false));

            // Header row indices. Inserting a row before index 10 without updating this array
            // moves the header styling onto the wrong row.
            int[] rowsToBeFilled = new int[] { 0, 5, 10 };


            for (int i = 0; i < rows.Count(); i++)
            {
                Row row = rows[i];

                if (rowsToBeFilled.Contains(i))
                {
                    // Header rows get the theme background and black outer borders. The shared
                    // inner edge, right of cell 0 and left of cell 1, is set to zero width in
                    // backColor, so each header reads as one band.
                    OfficeWordAPIUtil.FillRow(row, "tablebackground");

                    var cell = row.Cells[0];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = backColor
                    };

                    cell = row.Cells[1];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = backColor
                    };
                }
                else if (i == 1 || i == 3)
                {
                    // The objective value rows (1 and 3) open a box with a black top and sides and
                    // a zero-width white bottom, so they join the question row beneath them.
                    for (int j = 0; j < 2; j++)
                    {
                        var cell = row.Cells[j];
                        cell.BottomBorderLine = new BottomBorderLine()
                        {
                            LineWidth = new Unit(0, UnitType.Point)
                        };
                        cell.BottomBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.White
                            }
                        };
                        cell.TopBorderLine = new TopBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.TopBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                        cell.LeftBorderLine = new LeftBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.LeftBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                        cell.RightBorderLine = new RightBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.RightBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                    }
                }
                else if (i == 2 || i == 4)
                {
                    // The question rows 2 and 4 close the box opened above with a black bottom and
                    // sides and a zero-width white top. Rows 6 to 9 and 11 to 14 match no branch
                    // and keep the table's default borders.
                    for (int j = 0; j < 2; j++)
                    {
                        var cell = row.Cells[j];
                        cell.BottomBorderLine = new BottomBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.BottomBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                        cell.TopBorderLine = new TopBorderLine()
                        {
                            LineWidth = new Unit(0, UnitType.Point)
                        };
                        cell.TopBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.White
                            }
                        };
                        cell.LeftBorderLine = new LeftBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.LeftBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                        cell.RightBorderLine = new RightBorderLine()
                        {
                            LineWidth = new Unit(1, UnitType.Point)
                        };
                        cell.RightBorderLine.SolidFill = new SolidFill()
                        {
                            ColorChoice = new PresetColor()
                            {
                                Value = PresetColorValue.Black
                            }
                        };
                    }
                }
            }

            // now Table2

            Table table2 = new Table();
            {
                // A single 3.6-inch column that matches the frame width set below.
                table2.BandedRows = true;
                table2.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3.6, UnitType.Inch));
                table2.Grid.Columns.Add(column1);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame2 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame2.ID = "9";
                graphicFrame2.Name = "table rtc2";

                graphicFrame2.GraphicObject = table2;

                Unit cx = new Unit(3.6, UnitType.Inch);
                Unit cy = new Unit(4.57, UnitType.Inch);
                Unit offX = new Unit(6.07, UnitType.Inch);
                // The frame is placed at 6.07 inches, which is the left table's 0.67 offset plus
                // its 5.4 width, so the two tables touch. Both tables share the 1.67-inch top and
                // the 4.57-inch height.
                Unit offY = new Unit(1.67, UnitType.Inch);

                graphicFrame2.Transform2D = new Transform2D();
                graphicFrame2.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame2.Transform2D.Extents = new Extents(cx, cy);
            }

            // Twenty rows in total: bold section labels at 0, 2, 8 and 15, spacer rows holding a
            // single space at 1, 7, 14 and the taller 17, and the two objective lines last. The
            // border loop treats only the first and last index specially, so rows can be inserted
            // in between and still get the middle-row style.
            List<Row> rowsForTable2WithIcons = new List<Row>();
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S55", "RESULTS")
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 12, true, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                " "
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S56", "RECOVERY PROCESS")
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, true, false, false));
            // Unlike the left table, this total is printed unrounded, so it shows every decimal
            // digit of the summed value.
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S57", "CRITICAL SYSTEM DATA") + ": " + totalUsedDiskSpace + " GB"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S58", "TIME BETWEEN BACKUPS") + ": " + backupFrequency + " HOURS"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S59", "RECOVERY PROCESS START") + ": " + recoveryInitiation + " HOURS"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            // Only the Days, Hours and Minutes components of DowntimeEstimate are printed.
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S60", "ESTIMATE DOWNTIME") + ": " + rtc.DowntimeEstimate.Days + " DAYS " + rtc.DowntimeEstimate.Hours + " HOURS " + rtc.DowntimeEstimate.Minutes + " MINUTES"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));

            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                " "
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S61", "DOWNTIME COSTS")
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, true, false, false));

            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S62", "EMPLOYEES AFFECTED") + ": " + employeesAffected
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S63", "AVERAGE WAGE") + ": " + theme.CurrencySymbol + averageWage + "/HR"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S64", "OVERHEAD COSTS") + ": " + theme.CurrencySymbol + overheadCost + "/HR"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S65", "REVENUE LOST") + ": " + theme.CurrencySymbol + revenueGenerated + "/HR"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            // {0:n2} prints group separators and two decimals under the current culture, so 1234.5
            // becomes "1,234.50" in an English culture.
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S66", "TOTAL COST") + ": " + theme.CurrencySymbol + string.Format("{0:n2}", rtc.TotalCostPerHour) + "/HR"
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));

            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                " "
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S67", "TOTAL COST TO BUSINESS")
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, true, false, false));
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                theme.CurrencySymbol + string.Format("{0:n2}", rtc.TotalCost)
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, true, false, false));

            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 38, new string[] {
                " "
            }, new TextAlignmentType[] {
                TextAlignmentType.Center
            }, 10, false, false, false));
            // Each objective line is one paragraph with two runs: the localized label with a
            // trailing space, then MET or NOT MET as a bold run coloured green or red by the
            // calculator's flag. The two runs are why these rows use the TextParagraph overload of
            // AddRowToTable.
            TextParagraph multipleColorParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S68", "RECOVERY TIME OBJECTIVE")+" ", TextAlignmentType.Center, 10, false, false, false);
            string met = rtc.RecoveryTimeObjectiveMet ? IL8NHelper._getstring(category, "S70", "MET") : IL8NHelper._getstring(category, "S71", "NOT MET");
            var metRun = OfficeWordAPIUtil.GetTextRun(met, 10, true, false, false, rtc.RecoveryTimeObjectiveMet? "green":"red");
            multipleColorParagraph.Content.Add(metRun);

            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new TextParagraph[] { multipleColorParagraph }, new TextAlignmentType[] { TextAlignmentType.Center }, 10, true, false, false));

            multipleColorParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S69", "RECOVERY POINT OBJECTIVE")+" ", TextAlignmentType.Center, 10, false, false, false);
            met = rtc.RecoveryPointObjectiveMet ? IL8NHelper._getstring(category, "S70", "MET") : IL8NHelper._getstring(category, "S71", "NOT MET");
            metRun = OfficeWordAPIUtil.GetTextRun(met, 10, true, false, false, rtc.RecoveryPointObjectiveMet ? "green" : "red");
            multipleColorParagraph.Content.Add(metRun);
            rowsForTable2WithIcons.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new TextParagraph[] { multipleColorParagraph }, new TextAlignmentType[] { TextAlignmentType.Center }, 10, true, false, false));

            // The borders turn the one-column table into a single box. Only row 0 gets a top edge
            // and only the last row a bottom edge, every row has black sides, and the inner
            // horizontal edges are zero-width white.
            for (int i = 0; i < rowsForTable2WithIcons.Count(); i++)
            {
                Row row = rowsForTable2WithIcons[i];

                if (i == 0) // first row
                {
                    var cell = row.Cells[0];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                }
                else if (i == rowsForTable2WithIcons.Count() - 1) // last row
                {
                    var cell = row.Cells[0];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                }
                else // middle lines
                {
                    var cell = row.Cells[0];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(0, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.Black
                        }
                    };
                }
            }

            // Both table frames are appended after the heading shape, into the same shape tree.
            groupShape1.Elements.Add(graphicFrame1);
            groupShape1.Elements.Add(graphicFrame2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the environment summary table: people counts, computer counts split into servers
        /// and workstations, critical-system counts, whether SQL Server, cloud services and
        /// Exchange are present, and the sampled bandwidth. Inventory figures come from
        /// AssessmentData. The employee count and critical systems come from the surveys, except in
        /// quick mode, where critical systems are taken from the inventory server count.
        /// </summary>
        private static void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S10", "Environment"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);

            groupShape1.Elements.Add(shape1);

            Survey.Model.Survey bdrSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            Survey.Model.Survey criticalSystemSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_CRITICALSYSTEMS);

            List<CloudService> cloudServiceList = data.GetCloudServices();

            string employeeCount = string.Empty;
            string activeUser = string.Empty;

            string serverComputers = string.Empty;
            string activeServerComputers = string.Empty;
            string activeWorkstationComputers = string.Empty;
            string activeComputers = string.Empty;
            string activeServersAmount = string.Empty;
            string activeWorkstationsAmount = string.Empty;

            string sqlServers = string.Empty;
            // Only presence is reported: any cloud service gives the localized Yes, and an empty
            // list gives No.
            string cloudApps = cloudServiceList.Count > 0 ? IL8NHelper._getstring(category, "S72", "Yes") : IL8NHelper._getstring(category, "S73", "No");
            string exchangeServers = string.Empty;
            string uploadSpeed = string.Empty;
            string downloadSpeed = string.Empty;
            // If several topics share the EMPLOYEE_COUNT ID, the last one's response wins. With
            // none, the value stays empty, and the row is shown only outside quick mode.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(bdrSurvey, "EMPLOYEE_COUNT"))
            {
                employeeCount = topic.Response;
            }
            activeUser = data.GetEnabledUsersCount() + "";

            // The number of these active computers becomes the Total Computers figure.
            List<Computer> activeComputer = data.GetActiveComputers(AssessmentData.ComputerParts.Base);
            serverComputers = activeComputer.Count() + "";

            int serverCount = 0;
            int workstationCount = 0;
            // A computer whose best OS value contains SERVER, in any letter case, counts as a
            // server, and anything else as a workstation. A null OS value throws and the empty
            // catch skips it, so that computer counts in Total Computers but in neither sub-row.
            // The two sub-rows can therefore add up to less than the total.
            foreach (Computer computer in activeComputer)
            {
                try
                {
                    if (computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        serverCount++;
                    }
                    else
                    {
                        workstationCount++;
                    }
                }
                catch (Exception) { }
            }

            activeServerComputers = serverCount + "";
            activeWorkstationComputers = workstationCount + "";

            int totalCount = 0;
            int activeTotalCount = 0;
            int activeWorkstations = 0;

            // In quick mode the survey is not consulted: every inventory server counts as critical
            // and the critical workstation count is zero.
            if (isQuick)
            {
                activeTotalCount = serverCount;
                totalCount = serverCount;
                activeWorkstations = 0;
            }
            else
            {
                // Otherwise, each SERVER_COMPUTER or WORKSTATION_COMPUTER topic answered YES, in
                // any case, adds one to its own count and one to the total.
                foreach (Topic topic in SurveyHelper.GetTopicWithId(criticalSystemSurvey, "SERVER_COMPUTER"))
                {
                    if (topic.Response.ToUpper() == "YES")
                    {
                        totalCount++;
                        ++activeTotalCount;
                    }
                }

                foreach (Topic topic in SurveyHelper.GetTopicWithId(criticalSystemSurvey, "WORKSTATION_COMPUTER"))
                {
                    if (topic.Response.ToUpper() == "YES")
                    {
                        totalCount++;
                        ++activeWorkstations;
                    }
                }
            }

            activeServersAmount = activeTotalCount + "";
            activeComputers = totalCount + "";
            activeWorkstationsAmount = activeWorkstations + "";

            // Presence checks again: any SQL server found, or an Exchange count above zero, prints
            // the localized Yes.
            sqlServers = data.GetSqlServers().Count() > 0 ? IL8NHelper._getstring(category, "S72", "Yes") : IL8NHelper._getstring(category, "S73", "No");

            exchangeServers = data.GetExchangeServerCount() > 0 ? IL8NHelper._getstring(category, "S72", "Yes") : IL8NHelper._getstring(category, "S73", "No");

            // Called before data.downloadSpeed and data.uploadSpeed are read, and the direction
            // label is appended to each.
            List<Ndt> ndtObjectList = data.GetNdtServer();
            downloadSpeed = data.downloadSpeed + " (download)";
            uploadSpeed = data.uploadSpeed + " (upload)";

            // Columns of 3 and 3.67 inches make up the 6.67-inch frame width.
            Table table = new Table();
            {
                table.BandedRows = true;
                table.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3, UnitType.Inch));
                table.Grid.Columns.Add(column1);

                TableGridColumn column2 = new TableGridColumn(new Unit(3.67, UnitType.Inch));
                table.Grid.Columns.Add(column2);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame1 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame1.ID = "3";
                graphicFrame1.Name = "table 1";

                graphicFrame1.GraphicObject = table;

                Unit cx = new Unit(6.67, UnitType.Inch);
                Unit cy = new Unit(5.09, UnitType.Inch);
                Unit offX = new Unit(0.83, UnitType.Inch);
                Unit offY = new Unit(1.67, UnitType.Inch);

                graphicFrame1.Transform2D = new Transform2D();
                graphicFrame1.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame1.Transform2D.Extents = new Extents(cx, cy);
            }

            List<Row> rows = new List<Row>();
            // The Employees row exists only outside quick mode, and Active Users only when the
            // count is positive. The table therefore has ten to twelve rows, and the positions of
            // later rows shift.
            if (!isQuick)
            {
                rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                    IL8NHelper._getstring(category, "S11", "Employees"),
                    employeeCount
                }, new TextAlignmentType[] {
                    TextAlignmentType.Center,
                    TextAlignmentType.Center
                }, 16, false, false, false, "tabletext"));
            }
            if (data.GetEnabledUsersCount() > 0)
            {
                rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                    IL8NHelper._getstring(category, "S12", "Active Users"),
                    activeUser
                }, new TextAlignmentType[] {
                    TextAlignmentType.Center,
                    TextAlignmentType.Center
                }, 16, false, false, false, "tabletext"));
            }

            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S13", "Total Computers"),
                serverComputers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));

            // Sub-rows are marked with five leading spaces and a smaller 12-point font rather than
            // with an indent setting.
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                "     " + IL8NHelper._getstring(category, "S14", "Servers"),
                "     " + activeServerComputers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false, "tabletext"));

            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                "     " + IL8NHelper._getstring(category, "S15", "Workstations"),
                "     " + activeWorkstationComputers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false, "tabletext"));

            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S16", "Critical Systems"),
                activeComputers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));

            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                "     " + IL8NHelper._getstring(category, "S14", "Servers"),
                "     " + activeServersAmount
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                "     " +IL8NHelper._getstring(category, "S15", "Workstations"),
                "     " + activeWorkstationsAmount
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 12, false, false, false, "tabletext"));

            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S17", "SQL Server"),
                sqlServers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S18", "Cloud Based Apps"),
                cloudApps
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S19", "On-Premises Exchange"),
                exchangeServers
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));

            // The bandwidth row's value cell holds two paragraphs: upload speed from the row
            // itself, then the download paragraph appended to the cell's text body.
            var row9 = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S20", "Sample Bandwidth Speed"),
                uploadSpeed
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext");
            var downloadParagraph = OfficeWordAPIUtil.GetTextParagraph(downloadSpeed, TextAlignmentType.Center, 16, false, false, false, "tabletext");

            row9.Cells[1].ShapeTextBody.Paragraphs.Add(downloadParagraph);
            rows.Add(row9);

            // Label cells always get the theme background and bold table colour. Value cells
            // alternate mainrow and altrow by list position, so when Employees is hidden every
            // later row swaps shade.
            for (int i = 0; i < rows.Count(); i++)
            {
                Row row = rows[i];

                OfficeWordAPIUtil.FillCell(row.Cells[0], "tablebackground");
                if (i % 2 == 0)
                    OfficeWordAPIUtil.FillCell(row.Cells[1], "mainrow");
                else
                    OfficeWordAPIUtil.FillCell(row.Cells[1], "altrow");

                OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[0], "tablecolor");
                OfficeWordAPIUtil.SetCellTextBold(row.Cells[0], true);

                // White 1-point borders on all four sides of every cell draw white lines between
                // the cells.
                for (int j = 0; j < 2; j++)
                {
                    var cell = row.Cells[j];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                }
            }
            groupShape1.Elements.Add(graphicFrame1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the existing-backup slide: coverage pie charts for servers and workstations above
        /// a four-row table of the current solution, last backup and counts in backup. Counts come
        /// from the existing-backup survey outside quick mode and from inventory OS names in quick
        /// mode. An answer of NONE for the current solution zeroes the covered and in-backup
        /// counts, but the charts keep the totals.
        /// </summary>
        private static void ExistingBackupSolutionSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick, IReportStyle _reportStyle)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S21", "Existing Backup Solution"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);

            groupShape1.Elements.Add(shape1);

            // The shape tree is attached to commonSlideData now and filled afterwards. The Slide
            // built at the end takes this same object, so shapes added to groupShape1 later still
            // appear.
            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            int serverCount = 0;
            int activeServerComputers = 0;
            int workstationCount = 0;
            int activeWorkstationComputers = 0;

            if (isQuick)
            {
                // The quick counts split active computers by whether the OS name contains SERVER,
                // and computers with no OS value count in neither group. The covered counts stay
                // zero on this path.
                List<Computer> activeComputer = data.GetActiveComputers();
                foreach (Computer computer in activeComputer)
                {
                    if (computer.osBestValue != null && computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        serverCount++;
                    }
                }
                foreach (Computer computer in activeComputer)
                {
                    if (computer.osBestValue != null && !computer.osBestValue.ToUpper().Contains("SERVER"))
                    {
                        workstationCount++;
                    }
                }
            }
            else
            {
                // Each SERVER_COMPUTER or WORKSTATION_COMPUTER topic adds to its total, and to
                // covered when answered YES. The total is incremented before the response is read,
                // so a topic whose response throws still counts toward the total, and the error is
                // logged.
                Survey.Model.Survey existingSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_EXISTINGBACKUP);

                foreach (Topic topic in SurveyHelper.GetTopicWithId(existingSurvey, "SERVER_COMPUTER"))
                {
                    try
                    {
                        ++serverCount;
                        if (topic.Response.ToUpper() == "YES")
                        {
                            ++activeServerComputers;
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }

                foreach (Topic topic in SurveyHelper.GetTopicWithId(existingSurvey, "WORKSTATION_COMPUTER"))
                {
                    try
                    {
                        ++workstationCount;
                        if (topic.Response.ToUpper() == "YES")
                        {
                            ++activeWorkstationComputers;
                        }
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log(e);
                    }
                }
            }

            string inPlaceBackupSolution = string.Empty;
            string lastSuccessfulBackup = string.Empty;
            Survey.Model.Survey bdrSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);

            // Quick mode prints the localized N/A for both the solution and the last backup.
            if (isQuick)
            {
                inPlaceBackupSolution = IL8NHelper._getstring(category, "S74", "N/A");
                lastSuccessfulBackup = IL8NHelper._getstring(category, "S74", "N/A");
            }
            else
            {
                // The last CURRENT_SOLUTION topic's response wins. With none, the value stays
                // empty.
                foreach (Topic topic in SurveyHelper.GetTopicWithId(bdrSurvey, "CURRENT_SOLUTION"))
                {
                    inPlaceBackupSolution = topic.Response;
                }
                lastSuccessfulBackup = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "LAST_BACKUP");
            }
            // The totals are copied before the NONE reset, so the Not Covered slices keep the full
            // counts. Example: 4 server topics with 3 YES give Covered 3 and Not Covered 1. If the
            // current solution is NONE, Covered becomes 0 and Not Covered 4.
            int serverComputers = serverCount;
            int activeTotal = workstationCount;
            // Compared upper-cased against NONE, so the answer matches in any letter case. The
            // reset also sets serverCount to 0, which selects the single-chart layout below and
            // prints 0 in both in-backup rows.
            if (inPlaceBackupSolution.ToUpper() == "NONE")
            {
                serverCount = 0;
                workstationCount = 0;
                activeServerComputers = 0;
                activeWorkstationComputers = 0;
            }

            // Two-entry dictionaries keyed by the localized Covered and Not Covered labels from
            // the BdrNeeds category. The two labels must differ, or Add throws on the duplicate
            // key.
            Dictionary<string, int> dictServer = new Dictionary<string, int>();
            dictServer.Add(IL8NHelper._getstring("BdrNeeds", "S42", "Covered"), activeServerComputers);
            dictServer.Add(IL8NHelper._getstring("BdrNeeds", "S43", "Not Covered"), serverComputers - activeServerComputers);

            Dictionary<string, int> dictworkstation = new Dictionary<string, int>();
            dictworkstation.Add(IL8NHelper._getstring("BdrNeeds", "S42", "Covered"), activeWorkstationComputers);
            dictworkstation.Add(IL8NHelper._getstring("BdrNeeds", "S43", "Not Covered"), activeTotal - activeWorkstationComputers);


            Bitmap ImageServer = null;
            Bitmap imageworkstation = null;
            // With no servers, only the workstation chart is drawn, shifted right to 2.60.
            // Otherwise the server and workstation charts sit side by side at 0.90 and 5.2. A
            // chart quality outside the three handled values adds no chart at all.
            if (serverCount == 0)
            {
                // Legacy uses PieChartTopFive for a 4.30 by 2.81 picture. The other two qualities
                // use PieChartTopFiveBigger for a 4.34 by 2.83 picture and differ only in its
                // seventh argument, false for Standard2D and true for Transparent3D, with the
                // alpha taken from the report style.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    imageworkstation = (ChartsAndGraphs.PieChartTopFive(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 2.60, 1.61, 4.30, 2.81, Color.White);
                    groupShape1.Elements.Add(picture1);
                    imageworkstation.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    imageworkstation = ChartsAndGraphs.PieChartTopFiveBigger(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245, false, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 2.60, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture1);
                    imageworkstation.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    imageworkstation = ChartsAndGraphs.PieChartTopFiveBigger(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245, false, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 2.60, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture1);
                    imageworkstation.Dispose();
                }               
            }
            else
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    ImageServer = (ChartsAndGraphs.PieChartTopFive(dictServer, IL8NHelper._getstring("BdrNeeds", "S41", "Server Coverage"), "", 375, 245));
                    imageworkstation = (ChartsAndGraphs.PieChartTopFive(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(ImageServer, 0.90, 1.61, 4.30, 2.81, Color.White);
                    groupShape1.Elements.Add(picture1);
                    Independentsoft.Office.Presentation.Drawing.Picture picture2 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 5.2, 1.61, 4.30, 2.81, Color.White);
                    groupShape1.Elements.Add(picture2);
                    ImageServer.Dispose();
                    imageworkstation.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    ImageServer = ChartsAndGraphs.PieChartTopFiveBigger(dictServer, IL8NHelper._getstring("BdrNeeds", "S41", "Server Coverage"), "", 375, 245, false, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    imageworkstation = ChartsAndGraphs.PieChartTopFiveBigger(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245, false, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(ImageServer, 0.90, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture1);
                    Independentsoft.Office.Presentation.Drawing.Picture picture2 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 5.2, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture2);
                    ImageServer.Dispose();
                    imageworkstation.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    ImageServer = ChartsAndGraphs.PieChartTopFiveBigger(dictServer, IL8NHelper._getstring("BdrNeeds", "S41", "Server Coverage"), "", 375, 245, false, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    imageworkstation = ChartsAndGraphs.PieChartTopFiveBigger(dictworkstation, IL8NHelper._getstring("BdrNeeds", "S44", "Workstation Coverage"), "", 375, 245, false, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(ImageServer, 0.90, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture1);
                    Independentsoft.Office.Presentation.Drawing.Picture picture2 =
                        OfficeWordAPIUtil.GetPicture(imageworkstation, 5.2, 1.61, 4.34, 2.83, Color.White);
                    groupShape1.Elements.Add(picture2);
                    ImageServer.Dispose();
                    imageworkstation.Dispose();
                }                
            }
            // Columns of 3.5 and 3.31 inches make up the 6.81-inch frame, which starts at 4.75
            // inches, below the charts.
            Table table = new Table();
            {
                table.BandedRows = true;
                table.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3.5, UnitType.Inch));
                table.Grid.Columns.Add(column1);

                TableGridColumn column2 = new TableGridColumn(new Unit(3.31, UnitType.Inch));
                table.Grid.Columns.Add(column2);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame1 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame1.ID = "4";
                graphicFrame1.Name = "table 2";

                graphicFrame1.GraphicObject = table;

                Unit cx = new Unit(6.81, UnitType.Inch);
                Unit cy = new Unit(1.43, UnitType.Inch);
                Unit offX = new Unit(1.6, UnitType.Inch);
                Unit offY = new Unit(4.75, UnitType.Inch);

                graphicFrame1.Transform2D = new Transform2D();
                graphicFrame1.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame1.Transform2D.Extents = new Extents(cx, cy);
            }

            List<Row> rows = new List<Row>();
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S23", "Existing Backup Solution"),
                inPlaceBackupSolution,
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S24", "Last Successful Backup"),
                lastSuccessfulBackup
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));
            // The workstation and server rows print the counts after the NONE reset, so they read
            // 0 when no solution is in place.
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S25", "Total Workstations in Backup"),
                workstationCount + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S26", "Total Servers in Backup"),
                serverCount + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 16, false, false, false, "tabletext"));

            // Same shading and white-border scheme as the environment table: theme background on
            // the labels and alternating shades on the values by row index.
            for (int i = 0; i < rows.Count(); i++)
            {
                Row row = rows[i];

                OfficeWordAPIUtil.FillCell(row.Cells[0], "tablebackground");
                if (i % 2 == 0)
                    OfficeWordAPIUtil.FillCell(row.Cells[1], "mainrow");
                else
                    OfficeWordAPIUtil.FillCell(row.Cells[1], "altrow");

                OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[0], "tablecolor");
                OfficeWordAPIUtil.SetCellTextBold(row.Cells[0], true);

                for (int j = 0; j < 2; j++)
                {
                    var cell = row.Cells[j];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                }
            }

            groupShape1.Elements.Add(graphicFrame1);

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the risk-score slide, drawing the score that Issue.CalculateRiskScore derives
        /// from the issue list as a meter image. The generator calls it only with a non-empty list;
        /// with an empty list the check below leaves just the heading.
        /// </summary>
        public static void RisksScoreSlide(Presentation presentation, SlideLayout layout1, List<IssueDetail> newIssueList)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S27", "Risk Score"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);
            groupShape1.Elements.Add(shape1);
            if (newIssueList.Count > 0)
            {
                int score = Issue.CalculateRiskScore(newIssueList);

                // The meter takes a list of scores, and here the list always has one entry. In the
                // 2020 style the Count == 2 test is therefore false, and the shorter 1.71 picture
                // height is used.
                List<int> scoreList = new List<int> { score };
                System.Drawing.Bitmap image = RiskMeterUtil.GetRiskMeterImage(scoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

                // The placement depends on the static OfficeWordAPIUtil meter flags: outside the
                // 2020 style the picture is 2.70 tall.
                if (!OfficeWordAPIUtil.Risk_Meter2020)
                {
                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                                OfficeWordAPIUtil.GetPicture(image, 0.58, 2.30, 8.64, 2.70, Color.White);
                    groupShape1.Elements.Add(picture1);
                }
                else
                {
                    if (scoreList.Count == 2)
                    {
                        Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                            OfficeWordAPIUtil.GetPicture(image, 0.58, 2.30, 8.64, 2.70, Color.White);
                        groupShape1.Elements.Add(picture1);
                    }
                    else
                    {
                        Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                            OfficeWordAPIUtil.GetPicture(image, 0.58, 2.30, 8.64, 1.71, Color.White);
                        groupShape1.Elements.Add(picture1);
                    }
                }
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the issues slide: a weighted-issue bar chart and, below it, a list that names at
        /// most five issues in the list's given order, followed by a count of the rest.
        /// </summary>
        public static void IssuesSlide(Presentation presentation, SlideLayout layout1, List<IssueDetail> newIssueList, IReportStyle _reportStyle)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S28", "Issues"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);
            groupShape1.Elements.Add(shape1);
            if (newIssueList.Count > 0)
            {
                // Groups the issues into a sorted dictionary for the bar graph. The second
                // argument is passed as null.
                SortedDictionary<int, List<IssueObj>> newSortedDictionary = IssueUtil.GetIssueList(newIssueList, null);


                // The extra settings are created only when report modernization is enabled;
                // otherwise null is passed to the chart methods.
                ExtraChartSettingsReportModernization chartSettings = null;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    chartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                }

                // Starts as an empty Picture. If the chart quality matches none of the three
                // branches, this empty picture is what gets added.
                Independentsoft.Office.Presentation.Drawing.Picture picture1 = new Independentsoft.Office.Presentation.Drawing.Picture();
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap image = ChartsAndGraphs.IssueBarGraph(newSortedDictionary, IL8NHelper._getstring(category, "S29", "Overall Weighted Issue Score"), chartSettings);
                    // The picture height comes from the bitmap's pixel height. For a 288-pixel
                    // image, the 2D and 3D branches give 0.5851 × 288 / 144 ≈ 1.17, and this
                    // Legacy branch multiplies by 3 for ≈ 3.51. The width is fixed at 7.80.
                    picture1 = OfficeWordAPIUtil.GetPicture(image, 1.08, 2.50, 7.80, 0.5851 * image.Height * 3 / 144, Color.White);
                    image.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap image = ChartsAndGraphs.IssueBarGraphBigger(newSortedDictionary, IL8NHelper._getstring(category, "S29", "Overall Weighted Issue Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()),chartSettings);
                    picture1 = OfficeWordAPIUtil.GetPicture(image, 1.08, 2.50, 7.80, ((0.5851 * image.Height) / 144), Color.White);
                    image.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap image = ChartsAndGraphs.IssueBarGraphBigger(newSortedDictionary, IL8NHelper._getstring(category, "S29", "Overall Weighted Issue Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                    picture1 = OfficeWordAPIUtil.GetPicture(image, 1.08, 2.50, 7.80, (0.5851 * image.Height) / 144, Color.White);
                    image.Dispose();
                }            
                groupShape1.Elements.Add(picture1);


                // Adds the first five titles, then on the sixth issue adds one summary line and
                // stops. Example: 8 issues give five titles and "3 other issues found", while
                // exactly 5 issues give five titles and no summary line.
                int i = 0;
                List<TextParagraph> list = new List<TextParagraph>();
                foreach (IssueDetail temp in newIssueList)
                {
                    if (i < 5)
                    {
                        TextParagraph multipleColorParagraph = OfficeWordAPIUtil.GetTextParagraph(temp.Title, TextAlignmentType.Center, 18, false, false, false);
                        multipleColorParagraph.Level = TextIndentLevelType.TextLevel3;
                        list.Add(multipleColorParagraph);
                    }
                    else
                    {
                        TextParagraph multipleColorParagraph = OfficeWordAPIUtil.GetTextParagraph((newIssueList.Count() - 5) + " " + IL8NHelper._getstring(category, "S75", "other issues found"), TextAlignmentType.Center, 18, false, false, false);
                        multipleColorParagraph.Level = TextIndentLevelType.TextLevel3;
                        list.Add(multipleColorParagraph);
                        break;
                    }
                    i++;
                }

                // The list shape starts at 5.00, below the chart.
                Independentsoft.Office.Presentation.Drawing.Shape shape = OfficeWordAPIUtil.GetListShape(list, 1.25, 5.00, 6.75, 1.92);
                groupShape1.Elements.Add(shape);
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the initial-backup slide with two tables, one for the complete environment and
        /// one for the minimum critical set. Each shows disk space, server and workstation counts,
        /// and an estimated first upload time. The disk and count figures come from the shared
        /// DiskSpaceCalculator, and the upload time divides used space by the parsed upload speed.
        /// </summary>
        private static void InitialBackupRequirementsSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool isForObvenia)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S30", "Initial Backup Requirements"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);

            groupShape1.Elements.Add(shape1);

            // Each section heading sits just above its table: this one at 2.50 with the first
            // table at 3.15, and the critical-set heading at 4.68 with the second table at 5.21.
            TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S31", "Complete Environment"), TextAlignmentType.Left, 18, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph2 }, 0.83, 2.50, 4.83, 0.40);

            groupShape1.Elements.Add(shape2);

            TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S32", "Minimum Set (Critical Systems Only)"), TextAlignmentType.Left, 18, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph3 }, 0.83, 4.68, 4.83, 0.40);

            groupShape1.Elements.Add(shape3);

            // The asterisk note is added only for Obvenia. The time strings below get a trailing "*"
            // under the same condition, which links them to this note.
            if (isForObvenia)
            {
                TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph("*" + IL8NHelper._getstring(category, "S37", "*For the initial cloud backup, we recommend sending a removable drive") + ".", TextAlignmentType.Left, 10, false, false, false);

                Independentsoft.Office.Presentation.Drawing.Shape shape4 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph4 }, 0.83, 4.08, 5, 0.29);

                groupShape1.Elements.Add(shape4);
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            // Both estimates stay at zero when the upload speed cannot be split into a number and
            // a unit. A zero estimate prints as the under-one-hour text.
            TimeSpan timeSpan = new TimeSpan(0);
            TimeSpan timeSpan2 = new TimeSpan(0);

            string _totalDisk = string.Format("{0:n0}", Math.Ceiling(dsc.TotalUsedDiskSpace)) + " GB";
            // Totals are rounded up to whole GB and printed with group separators, so 1234.2
            // becomes "1,235 GB" in an English culture.
            string _totalDisk1 = string.Format("{0:n0}", Math.Ceiling(dsc.TotalDiskSpace)) + " GB";
            string _totalDisk_base = string.Format("{0:n0}", Math.Ceiling(dsc.CriticalTotalUsedDiskSpace)) + " GB";
            string _totalDisk_base1 = string.Format("{0:n0}", Math.Ceiling(dsc.CriticalTotalDiskSpace)) + " GB";

            var ndtObjectList = data.GetNdtServer();

            string _downloadSpeed = data.downloadSpeed;
            string _uploadSpeed = data.uploadSpeed;
            decimal _uploadSpeedDecimal = 0;

            // Same number-and-unit split as on the calculator slide, but scaled to M units: G is
            // multiplied by 1024, K is divided by 1024, and M is kept. Nothing here catches
            // Convert.ToDecimal, so a non-numeric number throws out to the generator's catch and
            // no file is saved.
            string[] completeSpeedSplit = _uploadSpeed.Split(' ');
            if (completeSpeedSplit.Length > 1)
            {
                string _speed = completeSpeedSplit[0];
                string _speedStatus = completeSpeedSplit[1];

                decimal _speedInt = Convert.ToDecimal(_speed);
                if (_speedStatus.ToUpper().Contains("M"))
                {
                    _uploadSpeedDecimal = _speedInt;
                }
                else if (_speedStatus.ToUpper().Contains("G"))
                {
                    _uploadSpeedDecimal = _speedInt * 1024;
                }
                else if (_speedStatus.ToUpper().Contains("K"))
                {
                    _uploadSpeedDecimal = _speedInt / 1024;
                }

                // A zero result, from a unit with none of M, G or K or from a speed of 0, is
                // replaced by 1 so the division below never divides by zero.
                if (_uploadSpeedDecimal == 0)
                    _uploadSpeedDecimal = 1;

                // Used GB times 1000, divided by the speed, is passed to TimeSpan as seconds after
                // truncation to int. Example: 500 GB at 50 gives 10000 seconds, about 2.78 hours.
                decimal _BackupTimeMilliseconds = dsc.TotalUsedDiskSpace * 1000 / _uploadSpeedDecimal;
                timeSpan = new TimeSpan(0, 0, (int)_BackupTimeMilliseconds);

                decimal _BackupTimeMilliseconds1 = dsc.CriticalTotalUsedDiskSpace * 1000 / _uploadSpeedDecimal;
                timeSpan2 = new TimeSpan(0, 0, (int)_BackupTimeMilliseconds1);
            }

            // Hours are rounded up, so the 2.78-hour example prints "3 hours". Under one hour, the
            // under-one-hour text replaces it.
            string minimalSetTime = Math.Ceiling(timeSpan.TotalHours) + " " + IL8NHelper._getstring(category, "S76", "hours") + (isForObvenia ? "*" : "");
            if (timeSpan.TotalHours < 1)
            {
                minimalSetTime = IL8NHelper._getstring(category, "S77", "< 1 hour") + (isForObvenia ? "*" : "");
            }
            string minimalSetTime2 = Math.Ceiling(timeSpan2.TotalHours) + " " + IL8NHelper._getstring(category, "S76", "hours") + (isForObvenia ? "*" : "");
            // The critical-set text follows the same rules using timeSpan2, but its under-one-hour
            // form is built without the asterisk.
            if (timeSpan2.TotalHours < 1)
            {
                minimalSetTime2 = IL8NHelper._getstring(category, "S77", "< 1 hour");
            }


            // Columns of 3.79 and 2.11 inches make up the 5.9-inch frame. Both tables on this
            // slide use the same size and differ only in vertical offset.
            Table table = new Table();
            {
                table.BandedRows = true;
                table.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3.79, UnitType.Inch));
                table.Grid.Columns.Add(column1);

                TableGridColumn column2 = new TableGridColumn(new Unit(2.11, UnitType.Inch));
                table.Grid.Columns.Add(column2);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame1 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame1.ID = "5";
                graphicFrame1.Name = "table 3";

                graphicFrame1.GraphicObject = table;

                Unit cx = new Unit(5.9, UnitType.Inch);
                Unit cy = new Unit(0.98, UnitType.Inch);
                Unit offX = new Unit(0.86, UnitType.Inch);
                Unit offY = new Unit(3.15, UnitType.Inch);

                graphicFrame1.Transform2D = new Transform2D();
                graphicFrame1.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame1.Transform2D.Extents = new Extents(cx, cy);
            }

            List<Row> rows = new List<Row>();
            // The header row shows total disk space at 22 points, and the three rows under it use
            // 11.
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S33", "Total Disk Space"),
                _totalDisk1
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 22, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S34", "Total Servers"),
                dsc.TotalServers + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S35", "Total Workstations"),
                dsc.TotalWorkstations + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));
            rows.Add(OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] {
                IL8NHelper._getstring(category, "S36", "Est. Initial Internet Transfer Time"),
                minimalSetTime
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));

            // Row 0 is a taller 0.39-inch header with the theme background and bold table colour
            // in both cells. The other rows are 0.2 inches tall and alternate altrow at odd and
            // mainrow at even indices, so the first data row is altrow.
            for (int i = 0; i < rows.Count(); i++)
            {
                Row row = rows[i];

                if (i == 0) // first row
                {
                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[0], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(row.Cells[0], true);

                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[1], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(row.Cells[1], true);

                    row.Height = new Unit(0.39, UnitType.Inch);

                    OfficeWordAPIUtil.FillCell(row.Cells[0], "tablebackground");
                    OfficeWordAPIUtil.FillCell(row.Cells[1], "tablebackground");
                }
                else
                {
                    row.Height = new Unit(0.2, UnitType.Inch);

                    if (i % 2 == 0)
                    {
                        OfficeWordAPIUtil.FillCell(row.Cells[0], "mainrow");
                        OfficeWordAPIUtil.FillCell(row.Cells[1], "mainrow");
                    }
                    else
                    {
                        OfficeWordAPIUtil.FillCell(row.Cells[0], "altrow");
                        OfficeWordAPIUtil.FillCell(row.Cells[1], "altrow");
                    }
                }

                for (int j = 0; j < 2; j++)
                {
                    var cell = row.Cells[j];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                }
            }

            // The second table repeats the first table's grid and styling for the critical set,
            // using the Critical totals and timeSpan2.
            Table table2 = new Table();
            {
                table2.BandedRows = true;
                table2.Grid = new TableGrid();

                TableGridColumn column1 = new TableGridColumn(new Unit(3.79, UnitType.Inch));
                table2.Grid.Columns.Add(column1);

                TableGridColumn column2 = new TableGridColumn(new Unit(2.11, UnitType.Inch));
                table2.Grid.Columns.Add(column2);
            }

            Independentsoft.Office.Presentation.Drawing.GraphicFrame graphicFrame2 = new Independentsoft.Office.Presentation.Drawing.GraphicFrame();
            {
                graphicFrame2.ID = "6";
                graphicFrame2.Name = "table 4";

                graphicFrame2.GraphicObject = table2;

                Unit cx = new Unit(5.9, UnitType.Inch);
                Unit cy = new Unit(0.98, UnitType.Inch);
                Unit offX = new Unit(0.86, UnitType.Inch);
                Unit offY = new Unit(5.21, UnitType.Inch);

                graphicFrame2.Transform2D = new Transform2D();
                graphicFrame2.Transform2D.Offset = new Offset(offX, offY);
                graphicFrame2.Transform2D.Extents = new Extents(cx, cy);
            }

            List<Row> rows2 = new List<Row>();
            rows2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S33", "Total Disk Space"),
                _totalDisk_base1
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 22, false, false, false, "tabletext"));
            rows2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S34", "Total Servers"),
                dsc.CriticalTotalServers + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));
            rows2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S35", "Total Workstations"),
                dsc.CriticalTotalWorkstations + ""
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));
            rows2.Add(OfficeWordAPIUtil.AddRowToTable(table2, 25, new string[] {
                IL8NHelper._getstring(category, "S36", "Est. Initial Internet Transfer Time"),
                minimalSetTime2
            }, new TextAlignmentType[] {
                TextAlignmentType.Center,
                TextAlignmentType.Center
            }, 11, false, false, false, "tabletext"));

            for (int i = 0; i < rows2.Count(); i++)
            {
                Row row = rows2[i];

                if (i == 0) // first row
                {
                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[0], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(row.Cells[0], true);

                    OfficeWordAPIUtil.SetCellTextColorPP(row.Cells[1], "tablecolor");
                    OfficeWordAPIUtil.SetCellTextBold(row.Cells[1], true);

                    row.Height = new Unit(0.39, UnitType.Inch);

                    OfficeWordAPIUtil.FillRow(row, "tablebackground");
                }
                else
                {
                    row.Height = new Unit(0.2, UnitType.Inch);

                    if (i % 2 == 0)
                    {
                        OfficeWordAPIUtil.FillRow(row, "mainrow");
                    }
                    else
                    {
                        OfficeWordAPIUtil.FillRow(row, "altrow");
                    }
                }

                for (int j = 0; j < 2; j++)
                {
                    var cell = row.Cells[j];
                    cell.BottomBorderLine = new BottomBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.BottomBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.TopBorderLine = new TopBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.TopBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.LeftBorderLine = new LeftBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.LeftBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                    cell.RightBorderLine = new RightBorderLine()
                    {
                        LineWidth = new Unit(1, UnitType.Point)
                    };
                    cell.RightBorderLine.SolidFill = new SolidFill()
                    {
                        ColorChoice = new PresetColor()
                        {
                            Value = PresetColorValue.White
                        }
                    };
                }
            }

            groupShape1.Elements.Add(graphicFrame1);
            groupShape1.Elements.Add(graphicFrame2);

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Builds the recommended-solution slide from the backup-selection preference. With the
        /// suggested-model preference, it scales used disk space by the chosen growth factor and
        /// asks ObveniaUtil for model images for the full environment and the critical set.
        /// Otherwise it takes the model name from the chosen preference and shows that model's
        /// image. Failures in either path are swallowed, leaving whatever shapes were already
        /// added.
        /// </summary>
        public static void RecommendedBdrSolutionSlide(Presentation presentation, SlideLayout layout1, List<Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S38", "Recommended BCDR Solution"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);

            groupShape1.Elements.Add(shape1);

            // Set only outside quick mode and only for the exact answer Offsite Only. It is passed
            // to every model lookup on the suggested path.
            bool thirdPartyCloud = false;

            Survey.Model.Survey bdrSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BDRNEEDS);
            Survey.Model.Survey backupSelectionSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, BdrConstants.TITLE_BACKUPSELECTION);

            string preference = SurveyHelper.GetSelectedChoiceForTopicWithId(backupSelectionSurvey, "PREFERENCE");
            string _businessGrowth = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "BUSINESS GROWTH");

            if (!isQuick)
            {
                string virtualizationPreference = SurveyHelper.GetSelectedChoiceForTopicWithId(bdrSurvey, "VIRTUALIZATION_PREFERENCE");
                if (virtualizationPreference == "Offsite Only")
                {
                    thirdPartyCloud = true;
                }
            }

            // Comparisons with answer texts are exact and case-sensitive, so a reworded choice
            // falls through to the other branch or to the default multiplier.
            if (preference == "Use suggested model")
            {
                try
                {
                    // The growth multiplier comes from the exact business-growth answer, and
                    // unmatched text leaves 1. Example: Steady (+25%) with 800 GB used gives 1000
                    // GB.
                    decimal multiply = 1;

                    if (_businessGrowth == "Stable (no significant infrastructure growth)")
                    {
                        multiply = 1;
                    }
                    else if (_businessGrowth == "Minor (+10%)")
                    {
                        multiply = 1.1m;
                    }
                    else if (_businessGrowth == "Steady (+25%)")
                    {
                        multiply = 1.25m;
                    }
                    else if (_businessGrowth == "Significant (+50%)")
                    {
                        multiply = 1.5m;
                    }
                    else if (_businessGrowth == "Major (+75%)")
                    {
                        multiply = 1.75m;
                    }
                    else if (_businessGrowth == "Doubling (+100%)")
                    {
                        multiply = 2;
                    }
                    else if (_businessGrowth == "Tripling or more (+200%)")
                    {
                        multiply = 3;
                    }

                    // Each model lookup receives both the current used space and the grown figure
                    // for its set.
                    decimal _simpleTotalBackupGB = dsc.TotalUsedDiskSpace;
                    decimal _simpleTotalBackupGB_base = dsc.CriticalTotalUsedDiskSpace;

                    decimal _totalBackupGB = dsc.TotalUsedDiskSpace * multiply;
                    decimal _totalBackupGB_base = dsc.CriticalTotalUsedDiskSpace * multiply;

                    string _recommendedModel = ObveniaUtil.GetRecommendedModel(thirdPartyCloud, _simpleTotalBackupGB, _totalBackupGB);

                    bool noModelFound = false;
                    // The lookup reports through the ref flag. The complete-environment heading
                    // and picture are added only when the flag comes back true.
                    Image obvenia1 = ObveniaUtil.GetRecommendedModelImageByStringAndByThreeValues(ref noModelFound, thirdPartyCloud, _simpleTotalBackupGB, _totalBackupGB);

                    if (noModelFound)
                    {
                        TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring("BdrNeeds", "S155", "Complete Environment"), TextAlignmentType.Center, 16, true, false, false);

                        Independentsoft.Office.Presentation.Drawing.Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph2 }, 0.5, 1.20, 9, 0.41);

                        groupShape1.Elements.Add(shape2);

                        Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                                OfficeWordAPIUtil.GetPicture(obvenia1, 0.5, 1.5, 8, 2.50, Color.White);
                        groupShape1.Elements.Add(picture1);
                    }

                    // The image is disposed after GetPicture has been called with it, whether or
                    // not a picture was built from it.
                    obvenia1.Dispose();

                    // The critical-set heading is added whatever the lookup returns, unlike the
                    // complete-environment heading.
                    TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring("BdrNeeds", "S156", "Minimal Set (Critical Systems Only)"), TextAlignmentType.Center, 16, true, false, false, "000000");

                    Independentsoft.Office.Presentation.Drawing.Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph3 }, 0.5, 4.00, 9, 0.41);

                    groupShape1.Elements.Add(shape3);

                    bool noModelFoundForBase = false;
                    Image obvenia2 = ObveniaUtil.GetRecommendedModelImageByStringAndByThreeValues(ref noModelFoundForBase, thirdPartyCloud, _simpleTotalBackupGB_base, _totalBackupGB_base);

                    if (noModelFoundForBase)
                    {
                        Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                                        OfficeWordAPIUtil.GetPicture(obvenia2, 0.5, 4.50, 8, 2.50, Color.White);
                        groupShape1.Elements.Add(picture1);
                    }

                    obvenia2.Dispose();

                    // An 8-point footnote placed below both model pictures.
                    TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring("BdrNeeds", "S157", "Obvenia's BDR appliance recommendations are based on a 2x multiplier of used data requiring protection, while also allowing for growth beyond that. Please be advised and review with your Obvenia Sales Representative for additional options and suggestions."), TextAlignmentType.Center, 8, true, false, false, "000000");

                    Independentsoft.Office.Presentation.Drawing.Shape shape4 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph4 }, 0.5, 7.00, 9, 0.41);

                    groupShape1.Elements.Add(shape4);
                }
                catch (Exception)
                {

                }
            }
            else
            {
                try
                {
                    // Splits on both parentheses, drops empty pieces and takes the last piece as
                    // the model, so "Name (M1)" gives "M1" and a string without parentheses is
                    // used whole. An empty preference leaves no pieces and the index becomes -1;
                    // the catch then leaves the slide with its heading only.
                    string[] modelSplit = preference.Split(new char[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                    string model = modelSplit[modelSplit.Length - 1];

                    Image obvenia3 = ObveniaUtil.GetModelImage(model);

                    Independentsoft.Office.Presentation.Drawing.Picture picture1 =
                        OfficeWordAPIUtil.GetPicture(obvenia3, 0.5, 1.50, 8, 2.50, Color.White);
                    groupShape1.Elements.Add(picture1);
                }
                catch (Exception)
                {

                }
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Adds a slide that carries only its heading. It is always the final slide in the deck.
        /// </summary>
        public static void YourQuoteSlide(Presentation presentation, SlideLayout layout1)
        {
            GroupShape groupShape1 = new GroupShape();
            {
                groupShape1.ID = "1";
                groupShape1.Name = "ShapeTree";
                groupShape1.ShapeProperties.TransformGroup2D = new TransformGroup2D();
            }
            TextParagraph textParagraph1 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(category, "S39", "Your Quote"), TextAlignmentType.Left, 44, false, false, false);

            Independentsoft.Office.Presentation.Drawing.Shape shape1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { textParagraph1 }, 0, 0.30, 9, 1.25);

            groupShape1.Elements.Add(shape1);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape1;

            Slide slide = new Slide();
            slide.CommonSlideData = commonSlideData;
            slide.Layout = layout1;

            presentation.Slides.Add(slide);
        }

        /// <summary>
        /// Creates an empty shape tree for the layout or the master. Each call takes the next
        /// ResourceCount value as the group's ID.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = (++ResourceCount).ToString();
            groupShape.Name = "layout";
            groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D() { };

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;
            return commonSlideData;
        }
    }
}
