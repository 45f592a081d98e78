/*
 * Builds an Exchange assessment slide deck with the Independentsoft presentation API and writes it
 * to a caller's stream, or returns it as a byte array. GenerateAssessmentDocument creates one
 * layout and one slide master, then appends slides in a fixed order: title, agenda, environment
 * overview and usage, risk and issue score, one slide per current issue, and next steps. Issues
 * for the current and the previous assessment are built the same way: computed issues plus survey
 * issues, sorted with IssueDetailComparer and then reversed. Charts are drawn as bitmaps by
 * ChartsAndGraphs and placed as pictures through OfficeWordAPIUtil, with positions and sizes in
 * inches. The static ResourceCount counter hands out shape IDs and is shared by every call in the
 * process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using MindFusion.Charting;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.Exchange2.Reports;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Fonts;
using Independentsoft.Office.Drawing.Tables;
using Independentsoft.Office.Odf.Handler;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
using Independentsoft.Office.Presentation.Handler;
using Table = Independentsoft.Office.Drawing.Tables.Table;
using Row = Independentsoft.Office.Drawing.Tables.Row;
using TableGridColumn = Independentsoft.Office.Drawing.Tables.TableGridColumn;
using TableGrid = Independentsoft.Office.Drawing.Tables.TableGrid;
using System.Linq;
using Independentsoft.Office;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Holds only static members, so slide-building state lives in local variables except the
    /// shared ResourceCount counter.
    /// </summary>
    public class EAMPowerPoint
    {
        /// <summary>
        /// Renders the deck into an in-memory stream and returns its contents.
        /// GenerateAssessmentDocument catches its own exceptions, so a failure before Save returns
        /// an empty array rather than throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme
            , IReportStyle reportStyle
            , ExchangeAssessment2 newData
            , ExchangeAssessment2 oldData
            , List<IssueDetail> newSurveyIssues
            , List<IssueDetail> oldSurveyIssues
            , Survey.Model.Survey newIssueExceptionWorksheet
            , Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme
                , reportStyle
                , memoryStream
                , newData
                , oldData
                , newSurveyIssues
                , oldSurveyIssues
                , newIssueExceptionWorksheet
                , oldIssueExceptionWorksheet);
            // ToArray copies the whole buffer whatever the stream position is, so no rewind is
            // needed after Save.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Slide order is the order of the calls below, and every slide uses layout1. Any exception
        /// raised while building or saving is written to the console and not rethrown, so callers
        /// see no exception. Null newData or oldData leaves that side's issue list empty, but the
        /// environment slides read newData directly.
        /// </summary>
        public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme
            , IReportStyle reportStyle
            , Stream outStream
            , ExchangeAssessment2 newData
            , ExchangeAssessment2 oldData
            , List<IssueDetail> newSurveyIssues
            , List<IssueDetail> oldSurveyIssues
            , Survey.Model.Survey newIssueExceptionWorksheet
            , Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            try
            {
                Independentsoft.Office.Presentation.Presentation presentation = new Independentsoft.Office.Presentation.Presentation();

                ChartsAndGraphs cg = new ChartsAndGraphs(theme);
                OfficeWordAPIUtil _owau = new OfficeWordAPIUtil(theme);
                
                // A single layout serves every slide; it is also registered on the master so the
                // saved package links slides, layout and master.
                SlideLayout layout1 = new SlideLayout();
                layout1.CommonSlideData = GetLayoutCommonSlideData();

                // The master gets its own empty shape tree, so each document takes two IDs from
                // ResourceCount here.
                SlideMaster m = new SlideMaster();
                m.CommonSlideData = GetLayoutCommonSlideData();
                m.Layouts.Add(layout1);
                m.TextStyles = new SlideMasterTextStyles();
                m.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
                // Sets 44-point text for level-one titles on the master, the same size the slide
                // titles pass in explicitly.
                m.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;

                TitleSlide(presentation, layout1, reportStyle.PreparedFor, reportStyle.PreparedBy);
                AgendaSlide(presentation, layout1);
                // All three recognised chart qualities add the same two environment slides; the
                // methods read the quality again to pick chart styles. Any other quality value
                // adds neither slide.
                if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    EnvironmentOverviewSlideNew(presentation, layout1, newData, reportStyle);
                    EnvironmentUsageSlideNew(presentation, layout1, newData, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    EnvironmentOverviewSlideNew(presentation, layout1, newData, reportStyle);
                    EnvironmentUsageSlideNew(presentation, layout1, newData, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    EnvironmentOverviewSlideNew(presentation, layout1, newData, reportStyle);
                    EnvironmentUsageSlideNew(presentation, layout1, newData, reportStyle);
                }

                // Both lists start empty so the score slide can read Count even when the matching
                // assessment is null.
                List<IssueDetail> issueListNew = new List<IssueDetail>();
                List<IssueDetail> issueListOld = new List<IssueDetail>();
                if (newData != null)
                {
                    // Computed issues take the exception worksheet into account; survey issues are
                    // appended afterwards so both kinds are sorted together.
                    issueListNew = ExchangeIssueUtil.GetIssueDetails(newData, newIssueExceptionWorksheet, null, reportParameterCollection);

                    if (newSurveyIssues != null)
                    {
                        issueListNew.AddRange(newSurveyIssues);
                    }

                    // Sort followed by Reverse leaves the list in the opposite of
                    // IssueDetailComparer's order; the issue slides appear in that order.
                    issueListNew.Sort(new IssueDetailComparer());
                    issueListNew.Reverse();
                }
                if (oldData != null)
                {
                    // The previous assessment goes through the same steps; its list is only used
                    // for comparison on the score slide and gets no issue slides.
                    issueListOld = ExchangeIssueUtil.GetIssueDetails(oldData, oldIssueExceptionWorksheet, null, reportParameterCollection);

                    if (oldSurveyIssues != null)
                    {
                        issueListOld.AddRange(oldSurveyIssues);
                    }

                    issueListOld.Sort(new IssueDetailComparer());
                    issueListOld.Reverse();
                }

                // Only Transparent3D passes true for is3D; Legacy and Standard2D pass false.
                if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issueListNew, issueListOld, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issueListNew, issueListOld, false, reportStyle);
                }
                else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    RiskAndIssueScoreSlideNew(presentation, layout1, newData, oldData, issueListNew, issueListOld, true, reportStyle);
                }

                // One slide is added per current issue, so a long issue list makes a long deck.
                foreach (IssueDetail issue in issueListNew)
                {
                    IssueSlide(presentation, layout1, issue);
                }

                NextStepsSlide(presentation, layout1);

                // The master is attached after all slides are built; only its layout object is
                // referenced by the slides.
                presentation.SlideMasters.Add(m);

                // Sizes are in English Metric Units, 914400 per inch, so both the slide and the
                // notes page are 10 by 7.5 inches, which fits the inch offsets used for shapes
                // below, the widest of which ends at 10.
                presentation.SlideSize = new SlideSize(9144000, 6858000, SlideSizeType.Screen16To9);

                // for notes
                presentation.NotesSlideSize = new NotesSlideSize(9144000, 6858000); 

                // Saving is the last step, so an exception anywhere earlier means nothing is
                // written to outStream.
                presentation.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Category passed to every localized string lookup; each lookup also passes a key and the
        /// English text to fall back on.
        /// </summary>
        private static string _category = "ExchangeAssessmentPowerPoint";
        /// <summary>
        /// Pre-incremented before each use, so the first ID handed out is 1. It is never reset, so
        /// IDs keep growing across documents built in the same process.
        /// </summary>
        private static int ResourceCount = 0;

        /// <summary>
        /// Returns an empty shape tree with a fresh ID from ResourceCount and an empty group
        /// transform, used for the layout and the master.
        /// </summary>
        private static CommonSlideData GetLayoutCommonSlideData()
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = (++ResourceCount).ToString();
            groupShape.Name = "layout";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            return commonSlideData;
        }

        public static string _defaultFontName = "Calibri";

        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        /// <summary>
        /// Puts a 48-point title near the top third and a second text box below it holding the
        /// prepared-for and prepared-by labels and values.
        /// </summary>
        private static void TitleSlide(Independentsoft.Office.Presentation.Presentation presentation
            , SlideLayout layout1
            , string preparedFor
            , string preparedBy)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            // Arguments are text, alignment, point size, three flags and a style string; the title
            // passes an empty style string while the four prepared lines pass "disabled".
            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S1", "Exchange Assessment"), TextAlignmentType.Left, 48, false,
                false, false, "");

            TextParagraph tp2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S2", "Prepared For") + ":", TextAlignmentType.Left, 20, false,
                false, false, "disabled");

            TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Left, 24, false,
                false, false, "disabled");

            TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S3", "Prepared By") + ":", TextAlignmentType.Left, 20, false,
                false, false, "disabled");

            TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Left, 24, false,
                false, false, "disabled");

            // The four numbers are left, top, width and height in inches, the same units the
            // summary table sets explicitly.
            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.75, 2.33, 8.5, 1.61);
            groupShape.Elements.Add(sh1);

            // All four lines go into one text box so they stack as paragraphs: label, value,
            // label, value.
            Shape sh2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp2, tp3, tp4, tp5 }, 1.5, 4.25, 7, 1.92);
            groupShape.Elements.Add(sh2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            // Every slide gets a speaker note; this placeholder text is shared by all slides
            // except issue and next-steps slides.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Lists the deck's sections as indented items under a 44-point title; the items are fixed
        /// text and do not depend on which slides were actually added.
        /// </summary>
        private static void AgendaSlide(Independentsoft.Office.Presentation.Presentation presentation, SlideLayout layout1)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S5", "Agenda"), TextAlignmentType.Left, 44, false,
                false, false, "");

            TextParagraph tp2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S6", "Environment"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            // LevelTwo indents the item one level below the title text.
            tp2.Level = TextIndentLevelType.LevelTwo;

            TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S7", "Risk and Issue Score"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            tp3.Level = TextIndentLevelType.LevelTwo;

            TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S8", "Issue Review"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            tp5.Level = TextIndentLevelType.LevelTwo;

            TextParagraph tp6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S9", "Next Steps"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            tp6.Level = TextIndentLevelType.LevelTwo;

            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1.25);
            groupShape.Elements.Add(sh1);

            // Items use GetListShape while the title uses GetShape; both take the same left, top,
            // width and height in inches.
            Shape sh2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { tp2, tp3, tp5, tp6 }, .5, 1.75, 9, 4.95);
            groupShape.Elements.Add(sh2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Adds a two-column summary table on the left of the slide, made of five sections:
        /// Exchange, Mailboxes, Mailbox Size and Quota, Distribution Lists and Retention Policies.
        /// Each section opens with a header row spanning both columns, followed by label and value
        /// rows built from the assessment data.
        /// </summary>
        private static void ExchangeSummaryTableSmaller(GroupShape shapeTree, ExchangeAssessment2 data)
        {
            Table table = new Table();
            table.BandedRows = true;
            table.Grid = new TableGrid();
            // Column widths add up to 3.0225 inches, which the 3.02-inch frame width below
            // matches.
            table.Grid.Columns.Add(new TableGridColumn(new Unit(1.875, UnitType.Inch)));
            table.Grid.Columns.Add(new TableGridColumn(new Unit(1.1475, UnitType.Inch)));

            GraphicFrame graphicFrame = new GraphicFrame();
            // The frame ID comes from the shared counter, and its name reuses the same number, for
            // example ID "7" and name "table7".
            graphicFrame.ID = (++ResourceCount).ToString();
            graphicFrame.Name = "table" + ResourceCount;
            graphicFrame.GraphicObject = table;

            // The frame sits 0.5 inch from the left and 1.35 inches from the top, below the 1-inch
            // title box that starts at 0.3 inch.
            Unit CellWidth = new Unit(3.02, UnitType.Inch);
            Unit CellHeight = new Unit(5.05, UnitType.Inch);
            Unit X = new Unit(0.50, UnitType.Inch);
            Unit Y = new Unit(1.35, UnitType.Inch);

            graphicFrame.Transform2D = new Transform2D();
            graphicFrame.Transform2D.Offset = new Offset(X, Y);
            graphicFrame.Transform2D.Extents = new Extents(CellWidth, CellHeight);




            // exchange  
            Row headerRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S10", "Exchange"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Right }, 11,
                true, false, false, "tablecolor");
            // Header-row merge: the first cell spans two grid columns and the second gets a span
            // of zero with the merge flag, so the header text runs across both columns. Every
            // section header below repeats this pattern.
            headerRow.Cells[0].GridSpan = 2;
            headerRow.Cells[0].HorizontalMerge = true;
            headerRow.Cells[1].GridSpan = 0;
            headerRow.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(headerRow, "tablebackground");

            // The edition value starts from the assessment's edition text; when a server is
            // present, a space and the server's own edition are appended.
            string edition = data.GetExchangeEditionFirstPart();


            string version = String.Empty;  // string.Empty = ""
            string office365 = String.Empty;
            // With at least one server, version and edition come from the first server's
            // dictionary. Otherwise version comes from the first user's first mailbox and the
            // licence text from that user's dictionary. Missing keys give an empty string.
            if (data.exchangeServer.Count > 0)
            {
                version = ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "ExchangeVersion", "");
                edition += " ";
                edition += ExchangeAssessment2.GetDictionaryValue(data.exchangeServer[0], "Edition", "");
            }
            else
            {
                // Any exception in the user lookup is caught, leaving version and office365 as
                // they stood, which may be empty.
                try
                {
                    if (data.users2.Count > 0)
                    {
                        ExchangeUser2 tempUser = data.users2[0];
                        if (tempUser.mailboxes.Count > 0)
                        {
                            version = ExchangeAssessment2.GetDictionaryValue(tempUser.mailboxes[0], "ExchangeVersion", "");
                        }
                        office365 = ExchangeAssessment2.GetDictionaryValue(tempUser.userDictionary, "Office 365 License", "");
                    }
                }
                catch (Exception ex)
                {

                }
            }

            Row editionRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S11", "Edition"), edition },
                new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Center }, 11, false, false, false, "tabletext");

            Row versionRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S12", "Version Number"), version },
                new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Center }, 11, false, false, false, "tabletext");


            // These are the row indexes of the five section header rows. Exchange is row 0,
            // edition and version are rows 1 and 2, Mailboxes is row 3 with four rows after it,
            // Mailbox Size and Quota is row 8, Distribution Lists is row 12 and Retention Policies
            // is row 15.
            List<int> indexes = new List<int>() { 0, 3, 8, 12, 15 };

            // The extra Office 365 licence row comes right after the version row, which moves
            // every header after the first down one place, giving 0, 4, 9, 13 and 16.
            if (data.exchangeVersion == "exchange365")
            {
                indexes = new List<int>() { 0, 4, 9, 13, 16 };

                Row settingsRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S13", "Office 365 License"), office365 },
                    new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Center }, 11, false, false, false, "tabletext");

            }



            // mailboxes
            Row mailboxesRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S14", "Mailboxes"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Right }, 11,
                true, false, false, "tablecolor");
            mailboxesRow.Cells[0].GridSpan = 2;
            mailboxesRow.Cells[0].HorizontalMerge = true;
            mailboxesRow.Cells[1].GridSpan = 0;
            mailboxesRow.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(mailboxesRow, "tablebackground");



            // Byte totals use long, so summing many large mailboxes does not overflow an int.
            long totalUsedByte = 0;
            long totalQuotaByte = 0;
            int mailboxCount = 0;
            int mailboxCountEnabled = 0, mailboxCountDisabled = 0;

            // Users without a mailbox are skipped entirely, so enabled plus disabled always equals
            // mailboxCount.
            foreach (ExchangeUser2 user in data.users2)
            {
                if (!user.hasMailbox)
                {
                    continue;
                }

                totalUsedByte += user.mailboxSizeBytesUsedTotal;
                totalQuotaByte += user.mailboxSizeBytesQuota;

                if (user.mailboxEnabled)
                    mailboxCountEnabled++;
                else
                    mailboxCountDisabled++;

                mailboxCount++;
            }

            // Converts with decimal megabytes and integer division, which truncates, so 2,500,000
            // bytes shows as 2. The bar chart uses 1,048,576 bytes per MB instead.
            long totalUsedMB = totalUsedByte / 1000000;
            long totalQuotaMB = totalQuotaByte / 1000000;

            // The with-quota count is derived as total mailboxes minus the count the assessment
            // reports as having no quota.
            int mailboxesWithoutQuotasCount = data.GetMailboxWithoutQuotaCount();
            int mailboxesWithQuotasCount = mailboxCount - mailboxesWithoutQuotasCount;

            // Plain rows right-align the label and centre the value; rows whose label starts with
            // "# " centre both.
            Row count = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S15", "Total Mailboxes"), mailboxCount.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");

            Row enabledRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S16", "Enabled"), mailboxCountEnabled.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");

            Row disabledRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S17", "Disabled"), mailboxCountDisabled.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");


            // Shows used size in MB from the truncated decimal-megabyte total computed above.
            Row usedSizeRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S18", "Total Used Size (MB)"), totalUsedMB.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Right, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");


            Row sizeAndQuotaRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S19", "Mailbox Size and Quota"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Right }, 11,
                true, false, false, "tablecolor");
            sizeAndQuotaRow.Cells[0].GridSpan = 2;
            sizeAndQuotaRow.Cells[0].HorizontalMerge = true;
            sizeAndQuotaRow.Cells[1].GridSpan = 0;
            sizeAndQuotaRow.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(sizeAndQuotaRow, "tablebackground");


            Row withQuotasRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S20", "Mailboxes with Quotas"), mailboxesWithQuotasCount.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");

            // Shows allocated quota in MB from the truncated total quota.
            Row quotaSizeRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S21", "Total Allocated Quota Size (MB)"), totalQuotaMB.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");


            Row withoutQuotasRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S22", "Mailbox without Quotas"), mailboxesWithoutQuotasCount.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");


            Row textRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S23", "Distribution Lists"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Right }, 11,
                true, false, false, "tablecolor");
            textRow.Cells[0].GridSpan = 2;
            textRow.Cells[0].HorizontalMerge = true;
            textRow.Cells[1].GridSpan = 0;
            textRow.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(textRow, "tablebackground");

            // Counts every distribution group entry, including any with an empty name, which the
            // overview chart skips.
            Row countRow = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S24", "Total Lists"), data.distributionGroups.Count.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");

            // Empty-list count comes from the assessment's own method, not from the member counts
            // gathered for the chart.
            Row countRow2 = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S25", "Lists without Members or Groups"), data.GetEmptyDistributionListCount().ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");



            Row textRowRetention = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { IL8NHelper._getstring(_category, "S26", "Retention Policies"), "" },
                new TextAlignmentType[] { TextAlignmentType.Left, TextAlignmentType.Right }, 11,
                true, false, false, "tablecolor");
            textRowRetention.Cells[0].GridSpan = 2;
            textRowRetention.Cells[0].HorizontalMerge = true;
            textRowRetention.Cells[1].GridSpan = 0;
            textRowRetention.Cells[1].HorizontalMerge = true;

            OfficeWordAPIUtil.FillRow(textRowRetention, "tablebackground");


            // Shows the number of retention policies; this is the last row, so with the Office 365
            // row the table has 18 rows, otherwise 17.
            Row countRowRetention = OfficeWordAPIUtil.AddRowToTable(table, 25, new string[] { "# " + IL8NHelper._getstring(_category, "S27", "Policies"), data.retentionPolicies.Count.ToString() },
                new TextAlignmentType[] { TextAlignmentType.Center, TextAlignmentType.Center }, 11, false, false,
                false, "tabletext");



            // The frame is added only after all rows exist, placing the table in the slide's shape
            // tree after the title.
            shapeTree.Elements.Add(graphicFrame);
        }

        /// <summary>
        /// Builds the overview slide: a title, the summary table on the left, and on the right a
        /// bar chart of the 20 distribution lists with the most members, or a text placeholder when
        /// no list qualifies. Errors while building the chart are printed and the slide is still
        /// added with the table.
        /// </summary>
        private static void EnvironmentOverviewSlideNew(Independentsoft.Office.Presentation.Presentation presentation, SlideLayout layout1, ExchangeAssessment2 data, IReportStyle _reportStyle)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S28", "Environment - Overview"), TextAlignmentType.Left, 44, false, false, false, "");
            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1);
            groupShape.Elements.Add(sh1);

            ExchangeSummaryTableSmaller(groupShape, data);

            try
            {
                Dictionary<string, int> dlDictionary = new Dictionary<string, int>();
                Dictionary<string, int> dlDictionary2 = new Dictionary<string, int>();

                // The groups are read as a non-generic dictionary: keys are cast to string and
                // values to ExchangeDistributionGroup2, and entries with an empty name are left
                // out.
                foreach (DictionaryEntry de in (System.Collections.IDictionary)data.distributionGroups)
                {
                    string name = (string)de.Key;
                    ExchangeDistributionGroup2 model = (ExchangeDistributionGroup2)de.Value;

                    if (name == "")
                        continue;

                    try
                    {
                        // An Add that throws is caught and that list is dropped from the chart, so
                        // one bad entry does not stop the rest.
                        dlDictionary.Add(name, model.memberList.Count);
                    }
                    catch (Exception e)
                    {

                    }
                }

                if (dlDictionary.Count > 0)
                {
                    // Orders lists by member count, largest first, before copying the leading
                    // entries.
                    Dictionary<string, int> dlDictionary3 = dlDictionary.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                    // The break runs after the 20th entry is added, so at most 20 lists reach the
                    // chart.
                    int counter = 1;
                    foreach (KeyValuePair<string, int> kv in dlDictionary3)
                    {
                        dlDictionary2.Add(kv.Key, kv.Value);

                        if (counter >= 20)
                            break;
                        counter++;
                    }

                    // Chart pixel height grows with the number of bars. Below 10 bars it is 30 per
                    // bar plus 55, so 5 bars give 205. From 10 to 20 bars it is 20 plus 27 per
                    // bar, so 12 bars give 344.
                    int barChartHeight = 20 + (dlDictionary2.Count * 27);
                    if (dlDictionary2.Count > 20)
                        barChartHeight = dlDictionary2.Count * 27;
                    if (dlDictionary2.Count < 10)
                        barChartHeight = (dlDictionary2.Count * 30) + 55;

                    ExtraChartSettingsReportModernization ecsrm = null;
                    // Extra modern chart settings are built only when the global modernization
                    // flag is on; otherwise null is passed to the chart call.
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        ecsrm = new ExtraChartSettingsReportModernization(true, true, true, -1);
                    }

                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        // Legacy charts are placed at 96 pixels per inch, so a 344-pixel bitmap
                        // becomes about 3.58 inches tall.
                        Bitmap bmp2 = ChartsAndGraphs.BarChart(dlDictionary2, IL8NHelper._getstring(_category, "S23", "Distribution Lists"), ("# " + IL8NHelper._getstring(_category, "S53", "Members/Groups")), barChartHeight, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);
                        Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 3.6, 1.35, 6.67, (double)bmp2.Height / 96.0, Color.White);
                        groupShape.Elements.Add(p2);
                        bmp2.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        // Standard2D charts come from the larger renderer and are placed at 288
                        // pixels per inch.
                        Bitmap bmp2 = ChartsAndGraphs.BarChartBigger(dlDictionary2, IL8NHelper._getstring(_category, "S23", "Distribution Lists"), ("# " + IL8NHelper._getstring(_category, "S53", "Members/Groups")), barChartHeight, false, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);

                        double w = 6.67;
                        double h = (double)bmp2.Height / 288.0;

                        // Heights over 5.9 inches are capped and the width is scaled by the same
                        // factor to keep the aspect ratio. A 2016-pixel bitmap is 7 inches tall,
                        // giving a factor of about 0.843, a height of 5.9 and a width of about
                        // 5.62.
                        if (h > 5.9)
                        {
                            double factor = 5.9d / h;
                            h = 5.9;
                            w = w * factor;
                        }

                        Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 3.6, 1.35, w, h, Color.White);
                        groupShape.Elements.Add(p2);
                        bmp2.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        // Transparent3D uses the larger renderer with 3D on and is placed at 288
                        // pixels per inch, with no height cap.
                        Bitmap bmp2 = ChartsAndGraphs.BarChartBigger(dlDictionary2, IL8NHelper._getstring(_category, "S23", "Distribution Lists"), ("# " + IL8NHelper._getstring(_category, "S53", "Members/Groups")), barChartHeight, true, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);
                        Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 3.6, 1.35, 6.67, (double)bmp2.Height / 288.0, Color.White);
                        groupShape.Elements.Add(p2);
                        bmp2.Dispose();
                    }
                }
                else if (dlDictionary.Count == 0)
                {
                    TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S23", "Distribution Lists"), TextAlignmentType.Left, 12, false,
                    false, false, "");

                    TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 8, false,
                        false, false, "");

                    TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S53", "Members/Groups"), TextAlignmentType.Left, 10, false,
                    false, false, "");

                    TextParagraph tp6 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 8, false,
                        false, false, "");

                    TextParagraph tp7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S32", "Unidentified"), TextAlignmentType.Left, 8, false,
                        false, false, "");

                    Shape sh2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp3, tp4, tp5, tp6, tp7 },
                        4.87, 1.35, 4.57, 4.87);
                    groupShape.Elements.Add(sh2);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Draws a bar chart of the largest mailboxes, each bar pairing used space with remaining
        /// quota in MB. Names are ordered by size from largest to smallest, the first 25 are kept,
        /// and the chart is placed on the left of the slide. An empty size dictionary adds nothing.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChart(GroupShape shapeTree, ExchangeAssessment2 data
            , Dictionary<string, long> mailboxSizeDictionary
            , Dictionary<string, long> mailboxQuotaDictionary
            , IReportStyle _reportStyle)
        {
            if (mailboxSizeDictionary.Count < 1)
                return;

            List<string> array = new List<string>();
            List<long> sizeNums = new List<long>();

            // Gathers each distinct mailbox size once; Contains is a linear search, so this step
            // grows with the square of the mailbox count.
            foreach (string key in mailboxSizeDictionary.Keys)
            {
                if (!sizeNums.Contains(mailboxSizeDictionary[key]))
                    sizeNums.Add(mailboxSizeDictionary[key]);
            }

            sizeNums.Sort();

            // Walks the distinct sizes from largest to smallest and adds every name with that
            // size. For sizes a=5, b=9 and c=5 this gives b first, then a and c in key enumeration
            // order.
            for (int x = sizeNums.Count - 1; x >= 0; x--)
            {
                long size = sizeNums[x];

                foreach (string key in mailboxSizeDictionary.Keys)
                {
                    long itemSize = mailboxSizeDictionary[key];

                    if (itemSize == size)
                    {
                        array.Add(key);
                    }
                }
            }

            List<List<double>> mailboxes = new List<List<double>>();

            foreach (string mailboxName in array)
            {
                long mailboxQuota = 0;

                // A mailbox with no quota entry raises a lookup exception, which is printed, and
                // its quota stays 0.
                try
                {
                    mailboxQuota = mailboxQuotaDictionary[mailboxName];
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }

                long mailboxSize = mailboxSizeDictionary[mailboxName];

                double sizeMB = 0;
                double remainQuotaMB = 0;

                if (mailboxSize > 0)
                {
                    // 1.048576 times 1,000,000 is 1,048,576, so sizes are in binary megabytes:
                    // 10,485,760 bytes gives 10.
                    sizeMB = mailboxSize / (1.0485760 * 1000000);
                }

                if (mailboxQuota > 0)
                {
                    // Remaining quota is quota minus used. A mailbox over quota gets a negative
                    // value, for example 100 MB quota and 120 MB used gives -20. A zero quota
                    // leaves remaining at 0.
                    remainQuotaMB = (mailboxQuota - mailboxSize) / (1.0485760 * 1000000);
                }

                mailboxes.Add(new List<double>() { sizeMB, remainQuotaMB });
            }

            mailboxes.Reverse();
            array.Reverse();
            
            // numOfRecords only feeds the chart title; temp is the number of mailboxes kept.
            int numOfRecords = 25;
            int temp = 25;

            mailboxes.Reverse();
            array.Reverse();

            // The list is still ordered largest first here, so cutting it at 25 keeps the 25
            // largest mailboxes.
            if (mailboxes.Count > temp)
            {
                mailboxes.RemoveRange(temp, mailboxes.Count - temp);
                array.RemoveRange(temp, array.Count - temp);
            }

            // After this reversal the kept mailboxes run from smallest to largest, and names and
            // values stay paired because both lists are reversed together.
            mailboxes.Reverse();
            array.Reverse();

            ExtraChartSettingsReportModernization ecsrm = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ecsrm = new ExtraChartSettingsReportModernization(true, false, false, -1);
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Title text is built as "Top", the count, "Mailbox Sizes" and "(MB)", for example
                // "Top 25 Mailbox Sizes (MB)".
                Bitmap bmp = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(_category, "S29", "Top") + " " + numOfRecords.ToString() + " " + IL8NHelper._getstring(_category, "S31", "Mailbox Sizes") + " (MB)", mailboxes, array, ecsrm);
                Picture p = OfficeWordAPIUtil.GetPicture(bmp, 0, 1.71, 5.6, 4.9, Color.White);
                shapeTree.Elements.Add(p);
                bmp.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bmp = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(_category, "S29", "Top") + " " + numOfRecords.ToString() + " " + IL8NHelper._getstring(_category, "S31", "Mailbox Sizes") + " (MB)", mailboxes, array, false, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);

                // modern is true only when the modernization flag is on and the extra settings
                // object was built.
                bool modern = false;
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    if (ecsrm != null)
                    {
                        modern = true;
                    }
                }

                if (modern)
                {
                    // fix for resizing
                    // 5.8" max area for big graphic, more then that, resize
                    double height = (((double)0.42) + (((double)mailboxes.Count) * ((double)0.31)));

                    if (height <= ((double)5.8))
                    {
                        // try not to shrink it
                        Picture p = OfficeWordAPIUtil.GetPicture(bmp, 0, 1.71, 6.6, height, Color.White);
                        shapeTree.Elements.Add(p);
                    }
                    else
                    {
                        // too big, shrink it
                        double factor = ((double)5.8 / height);
                        double width = factor * 6.6;
                        height = 5.8;

                        Picture p = OfficeWordAPIUtil.GetPicture(bmp, 0, 1.71, width, height, Color.White);
                        shapeTree.Elements.Add(p);
                    }
                }
                else
                {
                    // Without modern settings the Standard2D chart uses the same fixed 5.6 by 4.9
                    // inch box as Legacy.
                    Picture p = OfficeWordAPIUtil.GetPicture(bmp, 0, 1.71, 5.6, 4.9, Color.White);
                    shapeTree.Elements.Add(p);
                }


                bmp.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Transparent3D renders with 3D on and uses the fixed 5.6 by 4.9 inch box.
                Bitmap bmp = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(_category, "S29", "Top") + " " + numOfRecords.ToString() + " " + IL8NHelper._getstring(_category, "S31", "Mailbox Sizes") + " (MB)", mailboxes, array, true, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);
                Picture p = OfficeWordAPIUtil.GetPicture(bmp, 0, 1.71, 5.6, 4.9, Color.White);
                shapeTree.Elements.Add(p);
                bmp.Dispose();
            }
        }

        /// <summary>
        /// Places two pie charts on the right side, device names at 1.67 inches from the top and
        /// device OS types at 4.20 inches. When a dictionary is empty, a text box with the chart
        /// title and "Unidentified" takes that chart's place. The data argument is not read here.
        /// </summary>
        public static void AddMobileDeviceUsersPieCharts(GroupShape shapeTree, ExchangeAssessment2 data
            , Dictionary<string, int> osDictionary
            , Dictionary<string, int> osTypeDictionary
            , IReportStyle _reportStyle)
        {
            int width = 455;
            int height = 250;

            Bitmap bmp = new Bitmap(width, height);
            Picture p = new Picture();

            
            // An empty name dictionary produces the text box at 5.42 inches from the left instead
            // of a chart.
            if (osDictionary.Count == 0)
            {
                TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S30", "Mobile Device Names"), TextAlignmentType.Left, 12, false,
                false, false, "");

                TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 12, false,
                false, false, "");

                TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 12, false,
                    false, false, "");

                TextParagraph tp6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S32", "Unidentified"), TextAlignmentType.Left, 8, false,
                    false, false, "");

                Shape sh2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp3, tp4, tp5, tp6 },
                    5.42, 1.67, 4.19, 2.13);
                shapeTree.Elements.Add(sh2);
            }
            else
            {
                // Each quality draws the chart into a new bitmap, places it in a 5 by 2.34 inch
                // box and disposes the bitmap after placement; only the renderer and the 3D flag
                // differ.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    bmp = ChartsAndGraphs.PieChartTopFive(osDictionary, IL8NHelper._getstring(_category, "S30", "Mobile Device Names"), "");
                    p = OfficeWordAPIUtil.GetPicture(bmp, 5.05, 1.67, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p);
                    bmp.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(_category, "S30", "Mobile Device Names"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    p = OfficeWordAPIUtil.GetPicture(bmp, 5.05, 1.67, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p);
                    bmp.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(_category, "S30", "Mobile Device Names"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    p = OfficeWordAPIUtil.GetPicture(bmp, 5.05, 1.67, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p);
                    bmp.Dispose();
                }
            }


            Bitmap bmp2 = new Bitmap(width, height);
            Picture p2 = new Picture();

            // Same handling for OS types, with the placeholder 3.9 inches from the top and the
            // chart at 4.20.
            if (osTypeDictionary.Count == 0)
            {
                TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S33", "Mobile Device OSes"), TextAlignmentType.Left, 12, false,
                false, false, "");

                TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 12, false,
                false, false, "");

                TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 12, false,
                    false, false, "");

                TextParagraph tp6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S32", "Unidentified"), TextAlignmentType.Left, 8, false,
                    false, false, "");

                Shape sh2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp3, tp4, tp5, tp6 },
                    5.42, 3.9, 4.19, 2.13);
                shapeTree.Elements.Add(sh2);
            }
            else
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    bmp2 = ChartsAndGraphs.PieChartTopFive(osTypeDictionary, IL8NHelper._getstring(_category, "S33", "Mobile Device OSes"), "");
                    p2 = OfficeWordAPIUtil.GetPicture(bmp2, 5.05, 4.20, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p2);
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(_category, "S33", "Mobile Device OSes"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    p2 = OfficeWordAPIUtil.GetPicture(bmp2, 5.05, 4.20, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p2);
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(_category, "S33", "Mobile Device OSes"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    p2 = OfficeWordAPIUtil.GetPicture(bmp2, 5.05, 4.20, 5, 2.34, Color.White);
                    shapeTree.Elements.Add(p2);
                    bmp2.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds the usage slide: the mobile device pie charts on the right and the mailbox size
        /// and quota bar chart on the left, under a 44-point title.
        /// </summary>
        private static void EnvironmentUsageSlideNew(Independentsoft.Office.Presentation.Presentation presentation, SlideLayout layout1, ExchangeAssessment2 data, IReportStyle _reportStyle)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph( IL8NHelper._getstring(_category, "S35", "Environment - Usage"), TextAlignmentType.Left, 44, false, false, false, "");

            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1.25);
            groupShape.Elements.Add(sh1);

            Dictionary<string, long> mailboxSpaceDictionary = new Dictionary<string, long>();
            Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
            Dictionary<string, string> domainHostingDictionary = new Dictionary<string, string>();
            Dictionary<string, SortedDictionary<string, string>> sharedMailDictionary = new Dictionary<string, SortedDictionary<string, string>>();

            // Fills the four dictionaries through ref parameters; only the space and quota
            // dictionaries are passed on to the chart.
            ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSpaceDictionary
                , ref mailboxQuotaDictionary
                , ref sharedMailDictionary
                , ref domainHostingDictionary);

            // Counts mobile devices by OS name and, separately, by OS type, one dictionary per pie
            // chart.
            Dictionary<string, int> mobilePieDictionary = MobileDeviceReport2.GetMobileDeviceOsCounts(data);

            Dictionary<string, int> mobilePieDictionary2 = MobileDeviceReport2.GetMobileDeviceOsTypeCounts(data);

            // everything else
            AddMobileDeviceUsersPieCharts(groupShape, data, mobilePieDictionary, mobilePieDictionary2, _reportStyle);
            // The bar chart is added after the pies, so it is drawn above them in the shape tree
            // where they overlap.
            AddMailboxSizeVersusQuotaBarChart(groupShape, data, mailboxSpaceDictionary, mailboxQuotaDictionary, _reportStyle);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide1);
        }

        
        /// <summary>
        /// Builds the score slide: a risk meter for the current score, plus the previous one when
        /// it exists, and below it a bar graph of weighted issue scores comparing both issue lists.
        /// Empty issue lists are passed on as null.
        /// </summary>
        private static void RiskAndIssueScoreSlideNew(Independentsoft.Office.Presentation.Presentation presentation
            , SlideLayout layout1
            , ExchangeAssessment2 newData
            , ExchangeAssessment2 oldData
            , List<IssueDetail> newIssueList
            , List<IssueDetail> oldIssueList
            , bool is3D
            , IReportStyle _reportStyle)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            List<int> ScoreList = new List<int>();
            List<IssueDetail> NewIssueList = new List<IssueDetail>();
            List<IssueDetail> OldIssueList = new List<IssueDetail>();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S36", "Risk and Issue Score"), TextAlignmentType.Left, 44, false,
                false, false, "");
            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1.25);
            groupShape.Elements.Add(sh1);

            TextParagraph tp2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S52", "Risk Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Shape sh2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp2 }, 3.00, 1.64, 3.83, 0.4);
            groupShape.Elements.Add(sh2);

            TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S38", "Current Issue Score"), TextAlignmentType.Left, 18, false, false, false, "");
            Shape sh3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp3 }, 3.00, 4.88, 3.83, 0.4);
            groupShape.Elements.Add(sh3);

            // ScoreList holds the current score first and the previous score second. When the
            // current list is empty but the previous one is not, its only entry is the previous
            // score.
            if (newIssueList.Count > 0)
            {
                int newScore = Issue.CalculateRiskScore(newIssueList);
                ScoreList.Add(newScore);
                NewIssueList = newIssueList;
            }
            else
                NewIssueList = null;
            if (oldIssueList.Count > 0)
            {
                int oldScore = Issue.CalculateRiskScore(oldIssueList);
                ScoreList.Add(oldScore);
                OldIssueList = oldIssueList;
            }
            else
                OldIssueList = null;



            // The meter image is built from the scores and the two global meter flags; the flags
            // also choose the placement height below.
            Bitmap bmp = RiskMeterUtil.GetRiskMeterImage(ScoreList, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            // The older meter style is always placed 2.77 inches tall. The 2020 style is 2.77
            // inches tall with two scores and 1.76 inches with one or none.
            if (!OfficeWordAPIUtil.Risk_Meter2020)
            {
                // old image
                Picture p2 = OfficeWordAPIUtil.GetPicture(bmp, 0.59, 2.07, 8.95, 2.77, Color.White);
                groupShape.Elements.Add(p2);
            }
            else
            {
                // new image
                if (ScoreList.Count == 2)
                {
                    // two images
                    Picture p2 = OfficeWordAPIUtil.GetPicture(bmp, 0.59, 2.07, 8.95, 2.77, Color.White);
                    groupShape.Elements.Add(p2);
                }
                else
                {
                    Picture p2 = OfficeWordAPIUtil.GetPicture(bmp, 0.59, 2.07, 8.95, 1.76, Color.White);
                    groupShape.Elements.Add(p2);
                }
            }

            // Groups issues from both lists by an integer key for the bar graph; either list may
            // be null here.
            SortedDictionary<int, List<IssueObj>> IssueList = IssueUtil.GetIssueList(NewIssueList, OldIssueList);

            ExtraChartSettingsReportModernization ecsrm = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ecsrm = new ExtraChartSettingsReportModernization(true, true, true, -1);
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Overall Weighted Issue Score
                Bitmap bmp2 = ChartsAndGraphs.IssueBarGraph(IssueList, IL8NHelper._getstring(_category, "S54", "Overall Weighted Issue Score"), ecsrm);

                // Height in inches is 0.75 times the pixel height times 3 divided by 144, which is
                // pixel height divided by 64, so 192 pixels give 3 inches.
                Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 0, 5.28, 10, (double)0.75 * (double)bmp2.Height * 3.00 / ((double)144), Color.White);

                groupShape.Elements.Add(p2);

                bmp2.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // is3D comes from the caller, which passes false for Standard2D. Height is 0.75
                // times the pixel height divided by 144, so 576 pixels give 2.25 inches.
                Bitmap bmp2 = ChartsAndGraphs.IssueBarGraphBigger(IssueList, IL8NHelper._getstring(_category, "S54", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);

                Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 0, 5.28, 10, (double)0.75 * (double)bmp2.Height / ((double)144), Color.White);

                groupShape.Elements.Add(p2);

                bmp2.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Transparent3D uses the same renderer and sizing as Standard2D; the caller passes
                // true for is3D.
                Bitmap bmp2 = ChartsAndGraphs.IssueBarGraphBigger(IssueList, IL8NHelper._getstring(_category, "S54", "Overall Weighted Issue Score"), is3D, new ChartSettings(_reportStyle.GetAlphaValue()), ecsrm);

                Picture p2 = OfficeWordAPIUtil.GetPicture(bmp2, 0, 5.28, 10, (double)0.75 * (double)bmp2.Height / ((double)144), Color.White);

                groupShape.Elements.Add(p2);

                bmp2.Dispose();
            }

            
            



            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;
            


            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S4", "Click to add notes"));
            presentation.Slides.Add(slide1);
        }

        /// <summary>
        /// Builds one slide for an issue: a heading line with its title and score, then Issue and
        /// Recommendation paragraphs. When the issue has a mitigation reason, the score and
        /// recommendation text are struck through and an explanation paragraph is added. The shared
        /// helper then adds the issue's line items.
        /// </summary>
        private static void IssueSlide(Independentsoft.Office.Presentation.Presentation presentation, SlideLayout layout1,
            IssueDetail issueDetail)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S41", "Issue Review"), TextAlignmentType.Left, 44, false, false, false, "");

            // The heading is three bold runs, title with an open bracket, score with "pts", and a
            // closing bracket, so the score can be struck on its own.
            TextRun tpr = OfficeWordAPIUtil.GetTextRun(issueDetail.Title + " (",
                20, true, true, false, "");

            TextRun tpr3 = OfficeWordAPIUtil.GetTextRun(issueDetail.Score.ToString() + " " + IL8NHelper._getstring(_category, "S55", "pts"),
                20, true, true, false, "");
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                tpr3.Strike = TextStrikeType.SingleStrike;
            }

            TextRun tpr3b = OfficeWordAPIUtil.GetTextRun(")",
                20, true, true, false, "");

            // The heading paragraph is created directly instead of through GetTextParagraph, so it
            // has no alignment or size set at paragraph level; its runs carry the 20-point size.
            TextParagraph tp2b = new TextParagraph();

            tp2b.Content.Add(tpr);
            tp2b.Content.Add(tpr3);
            tp2b.Content.Add(tpr3b);
            

            TextRun tpr4 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(_category, "S56", "Issue") + ": ",
                20, true, true, false, "");

            TextRun tpr5 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue,
                20, false, false, false, "");

            // Label and value are separate runs, so the label stays bold while the value text is
            // plain and can be struck through.
            TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Justified, 20, true, true, false, "");
            tp3.Content.Add(tpr4);
            tp3.Content.Add(tpr5);

            TextRun tpr6 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(_category, "S42", "Recommendation") + ": ",
                20, true, true, false, "");

            TextRun tpr7 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation,
                20, false, false, false, "");

            TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Justified, 20, true, true, false, "");
            tp4.Content.Add(tpr6);
            tp4.Content.Add(tpr7);

            // Only the recommendation text is struck; its bold label and the issue text stay as
            // they are.
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                tpr7.Strike = TextStrikeType.SingleStrike;
            }

            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1.25);
            groupShape.Elements.Add(sh1);

            List<TextParagraph> tpList = new List<TextParagraph>() { tp2b, tp3, tp4 };

            // The explanation paragraph goes after Recommendation in the list, before anything the
            // line-item helper adds.
            if (!String.IsNullOrEmpty(issueDetail.MitigationReason))
            {
                TextRun tpr8 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(_category, "S53", "Exception Explanation") + ": ",
                    20, true, true, false, "");

                TextRun tpr9 = OfficeWordAPIUtil.GetTextRun(issueDetail.MitigationReason,
                    20, false, false, false, "");

                TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Justified, 20, true, true, false, "");
                tp5.Content.Add(tpr8);
                tp5.Content.Add(tpr9);

                tpList.Add(tp5);
            }


            // Paragraphs and the list are passed by reference, so the helper can change or replace
            // them before the list shape is built from tpList.
            Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref tp3, ref tp4, ref tpList, 15);

            // The list shape takes its paragraphs from tpList as it stands after the helper call,
            // in the same text area as the agenda items.
            Shape sh2 = OfficeWordAPIUtil.GetListShape(tpList, .5, 1.75, 9, 4.95);
            groupShape.Elements.Add(sh2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            // The note tells the presenter that each issue has its own slide and that any not
            // worth highlighting can be deleted.
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S43", "This is an issue slide.  One is create for each issue found.  Remove issues that you do not wish to highlight"));
            presentation.Slides.Add(slide1);
        }



        /// <summary>
        /// Closes the deck with five fixed, indented next-step items under a 44-point title, plus a
        /// note on keeping recommendations in line with the issue slides that remain.
        /// </summary>
        private static void NextStepsSlide(Independentsoft.Office.Presentation.Presentation presentation, SlideLayout layout1)
        {
            GroupShape groupShape = new GroupShape();
            groupShape.ID = "1";
            groupShape.Name = "ShapeTree";
            groupShape.ShapeProperties.TransformGroup2D = new Independentsoft.Office.Drawing.TransformGroup2D();

            TextParagraph tp = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S44", "Next Steps"), TextAlignmentType.Left, 44, false,
                false, false, "");

            TextParagraph tp2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S47", "Agree on List of Issues to Resolve"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            TextParagraph tp3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S48", "Present Project Estimates and Costs"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            TextParagraph tp4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S49", "Establish Timelines"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            TextParagraph tp5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S50", "Set Milestones"), TextAlignmentType.Justified, 32, false,
                false, false, "");
            TextParagraph tp6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(_category, "S51", "Get Signoff to Begin Work"), TextAlignmentType.Justified, 32, false,
                false, false, "");

            // All five items are set to LevelTwo so they indent like the agenda items.
            tp2.Level = TextIndentLevelType.LevelTwo;
            tp3.Level = TextIndentLevelType.LevelTwo;
            tp4.Level = TextIndentLevelType.LevelTwo;
            tp5.Level = TextIndentLevelType.LevelTwo;
            tp6.Level = TextIndentLevelType.LevelTwo;

            Shape sh1 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>() { tp }, 0.5, 0.3, 9, 1.25);
            groupShape.Elements.Add(sh1);

            // Items share the agenda's list box of 9 by 4.95 inches, starting 1.75 inches from the
            // top.
            Shape sh2 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>() { tp2, tp3, tp4, tp5, tp6 }, .5, 1.75, 9, 4.95);
            groupShape.Elements.Add(sh2);

            CommonSlideData commonSlideData = new CommonSlideData();
            commonSlideData.ShapeTree = groupShape;

            Slide slide1 = new Slide();
            slide1.CommonSlideData = commonSlideData;
            slide1.Layout = layout1;
            OfficeWordAPIUtil.AddSlideNotes(slide1, IL8NHelper._getstring(_category, "S46", "The Next Steps lists all recommendations for all issues.  If you remove an issue, you should remove the corresponding recommendation."));
            presentation.Slides.Add(slide1);
        }
    }
}
