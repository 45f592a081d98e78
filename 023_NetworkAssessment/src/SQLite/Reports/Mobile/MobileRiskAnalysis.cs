/*
 * Builds a Word report on mobile device risk from a list of mobile assessments and saves it to the
 * given stream. GenerateAssessmentDocument forces the en-US culture and stores the report style in
 * a static field. It then creates the heading styles and bullet numbering, writes a cover, and
 * adds a table of contents whose hyperlinks target bookmarks made by the Overview, RiskScore and
 * IssuesSummary sections. Issues are collected per device, merged by title, sorted highest-first,
 * and passed to RiskScore for a gauge image and to IssuesSummary for a weighted bar chart and
 * per-issue paragraphs, with charts drawn through the MindFusion helpers below. All state is
 * static and shared between runs, notably _reportStyle, which the section and chart methods read,
 * and the id counter used for picture names.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.SQLite.Reports.Mobile;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using Color = System.Drawing.Color;


namespace NetworkAssessment.SQLite.Reports.Mobile
{
    /// <summary>
    /// All methods and fields of this class are static, so values set during one report run, such
    /// as the report style and the picture counter, carry into the next run in the same process.
    /// </summary>
    public class MobileRiskAnalysis
    {
        public static int _inactiveUsers = 0;
        public static int _inactiveComputers = 0;
        public static int _populatedOuCount = 0;
        public static int _offlineDcCount = 0;
        public static int _onlineDcCount = 0;
        public static int _adminCount = 0;
        public static int _domainAdminCount = 0;
        public static int _potentialRiskCount = 0;
        public static int _severeRiskCount = 0;
        public static int _insecurePorts = 0;
        public static int _osSupportedCount = 0;
        public static int _osExtendedSupportCount = 0;
        public static int _osNotSupportedCount = 0;
        public static int _dhcpErrorCount = 0;
        public static int _computersMissingCriticalPatchCount = 0;
        /// <summary>
        /// Passed, together with a key such as "S1" and an English fallback, to
        /// IL8NHelper._getstring for every translated string here; keys such as S1, S17 and S19–S22
        /// are looked up in more than one place, so one translation change affects all of them.
        /// </summary>
        private static string _category = "Mobile Risk Analysis"; // for IL8N

        // OS Colors, used in GetComputersPieChart
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();
        /// <summary>
        /// Holds one drive's size figures for a computer; the three comparisons below order lists
        /// of these.
        /// </summary>
        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }
        /// <summary>
        /// Each comparison compares d2 to d1, so List.Sort with it puts the largest first: totals
        /// of 100 and 250 sort as 250 then 100. sortPctUsed and sortFreeSpace apply the same
        /// descending rule to percent used and available space.
        /// </summary>
        public static Comparison<myDisk> sortTotal = (d1, d2) => d2.total.CompareTo(d1.total);
        public static Comparison<myDisk> sortPctUsed = (d1, d2) => d2.pctUsed.CompareTo(d1.pctUsed);
        public static Comparison<myDisk> sortFreeSpace = (d1, d2) => d2.avail.CompareTo(d1.avail);

        /// <summary>
        /// Supplies the file name, picture ID and inline ID in GetPictureFromBytes; it is
        /// incremented after each picture, giving "1.png", "2.png" and so on, and is never reset
        /// between documents.
        /// </summary>
        public static int id = 1;

        // The colors which we will use a few times
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Run color for the heading styles, and the color of the bottom border drawn under
        /// Heading31.
        /// </summary>
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        /// <summary>
        /// Applied to the text run inside each table-of-contents link built by
        /// AddHyperlinkToBookmark.
        /// </summary>
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");


        // built in color like Color.Red is too bright
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        /// <summary>
        /// Green is the first slice color in GetUsersPieChart for both the disabled and the normal
        /// variant.
        /// </summary>
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        #region Constants
        /// <summary>
        /// Font name used for the document's default run font, added paragraphs, chart text and
        /// hyperlink runs, so changing it restyles most of the report at once.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        #endregion

        #region Global Variables

        public static int _spacesBetweenSections = 3;

        // Used throughout
        private static IReportStyle _reportStyle;

        // Password policy percentage and good password count
        public static double _pwdPolicyPct = -1;
        public static int _pwdPolicyCount = 0;

        // endpoint security and counts
        public static bool _endpointSecurityMissingAll = false;
        public static bool _endpointSecurityMissingSome = false;
        public static int _endpointSecurityMissingCount = 0;
        #endregion

        /// <summary>
        /// Writes the whole report into outStream and stores reportStyle in the static field later
        /// read by RiskScore, IssuesSummary and GetBarChartBigger. Any exception is logged and not
        /// rethrown, so a failure before Save leaves nothing written and the caller gets no error.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, List<MobileAssessmentData> mobileAssessments)
        {
            // The caller's culture is kept here; because the catch below handles every Exception,
            // the restore at the end runs on success and on failure alike.
            CultureInfo oldCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                // en-US is forced so culture-sensitive formatting during the build, such as
                // number-to-text conversion, does not change with the machine's regional settings.
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                // Create the document
                _reportStyle.IsLandscape = false;
                // These values are written into the shared report style object and are not put
                // back afterwards, so they stay set for later users of the same object.
                _reportStyle.HeaderPadding = 80;

                var doc1 = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                // A single section carries the margins and the portrait page size for the whole
                // body.
                Section sec = new Section();
                sec.PageMargins = pageMargins;
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                doc1.Body.Section = sec;


                // Styles must exist before any paragraph refers to "Heading11", and list ID 1
                // before any bulleted paragraph, so both are created ahead of all content.
                CreateStyles(doc1);
                CreateListStyle(doc1);
                // S1 is used for both the header and the second report-name line, so they always
                // show the same translation; ReportName is set before AddCoverTable is called.
                _reportStyle.SetHeadersAndFooters(doc1, IL8NHelper._getstring(_category, "S1", "Mobile Risk Analysis"), IL8NHelper._getstring(_category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(_category, "S3", "Network Assessment"), IL8NHelper._getstring(_category, "S1", "Mobile Risk Analysis") };

                _reportStyle.AddCoverTable(doc1);
                OfficeApiUtil.AddPageBreak(doc1);

                // Each table-of-contents entry is a hyperlink to the bookmark "Overview",
                // "RiskScore" or "IssueSummary" created by the section methods, so these anchor
                // strings must match those bookmark names exactly.
                OfficeApiUtil.AddEmptyParagraph(doc1, 1);
                OfficeApiUtil.AddParagraph(doc1, IL8NHelper._getstring(_category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc1, 1);
                // The third argument is a plain prefix written before the link text, producing
                // entries such as "1 - Overview".
                AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(_category, "S5", "Overview"), "1 - ", doc1);
                AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(_category, "S6", "Risk Score"), "2 - ", doc1);
                AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(_category, "S7", "Issue Summary"), "3 - ", doc1);


                OfficeApiUtil.AddPageBreak(doc1);

                // Add the overview
                Overview(doc1);
                OfficeApiUtil.AddPageBreak(doc1);

                // Get the issue list into the correct format for risk score and the issue summary

                // Dictionary uses the issue title as a key.  In the case where multiple issues have the same title, issues are merged.
                Dictionary<string, IssueDetail> consolidatedIssueList = new Dictionary<string, IssueDetail>();
                List<IssueDetail> issueList = new List<IssueDetail>();

                // Consolidate issues by title
                foreach (var assessment in mobileAssessments)
                {
                    // Each device's issues come from MobileAssetDetailReport; issues with the same
                    // Title on different devices are merged so that one entry stands for every
                    // affected device.
                    List<IssueDetail> deviceIssues = MobileAssetDetailReport.GetIssueDetails(assessment);
                    foreach (IssueDetail issue in deviceIssues)
                    {
                        // The first IssueDetail seen for a title is stored as is; later ones only
                        // contribute their AdditionalInformationRuns, which are appended to the
                        // stored object's list, so that first object is changed in place and its
                        // other fields, such as Score, are the ones kept.
                        if (!consolidatedIssueList.ContainsKey(issue.Title))
                        {
                            consolidatedIssueList.Add(issue.Title, issue);
                        }
                        else
                        {
                            if (issue.AdditionalInformationRuns != null)
                            {
                                consolidatedIssueList[issue.Title].AdditionalInformationRuns.AddRange(issue.AdditionalInformationRuns);
                            }
                        }
                    }
                }
                // flatten the consolidated list
                foreach (IssueDetail issue in consolidatedIssueList.Values)
                {
                    // Copies the merged issues into a list so they can be sorted; the dictionary's
                    // own order is not used.
                    issueList.Add(issue);
                }

                // Sort the issue list in descending order
                issueList.Sort(new IssueDetailComparer());
                // Sort applies IssueDetailComparer's ascending order and Reverse flips it;
                // RiskScore and IssuesSummary both receive this same list object.
                issueList.Reverse();

                // Add the risk score
                RiskScore(doc1, issueList);
                OfficeApiUtil.AddPageBreak(doc1);

                // Add the section containing all of the issues
                IssuesSummary(doc1, issueList);

                // Saving happens only after every section has been built, so an exception in any
                // section skips the save entirely.
                doc1.Save(outStream);
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log.
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }

            // Restores the caller's culture; this line is reached after both the normal path and
            // the logged-exception path.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCultureInfo;

        }

        /// <summary>
        /// Defines one bullet list: numbering instance ID 1 pointing at abstract numbering ID 1
        /// with six levels. It replaces any NumberingDefinitions the document already had;
        /// paragraphs that use list ID 1 get these bullets.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            //Define numbering for lists
            //Numbering definitions are similar to HTML UL list tags
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection instances = doc.NumberingDefinitions.Numberings;
            NumberingDefinitionInstance ni = new NumberingDefinitionInstance();
            ni.AbstractNumberingID = 1;
            ni.ID = 1;
            // Each level is indented 720 twips (half an inch) more than the one before: level 0 at
            // 720, level 1 at 1440, up to level 5 at 4320, each with a 360-twip hanging indent so
            // the bullet sits to the left of the text.
            int start = 720;
            int levelInterval = 720;
            //The first level has the index 0
            NumberingLevel nl1 = new NumberingLevel();
            nl1.Format = NumberingFormat.Bullet;
            nl1.Level = 0;
            // Level 0 uses a filled circle; levels 1 to 5 all use "o".
            nl1.Text = new NumberingLevelText("●");
            nl1.ParagraphProperties.Indentation = new Indentation();
            nl1.ParagraphProperties.Indentation.Left = start;
            nl1.ParagraphProperties.Indentation.Hanging = 360;
            start += levelInterval;
            //The second level has the index 1
            NumberingLevel nl2 = new NumberingLevel();
            nl2.Format = NumberingFormat.Bullet;
            nl2.Level = 1;
            nl2.Text = new NumberingLevelText("o");
            nl2.ParagraphProperties.Indentation = new Indentation();
            nl2.ParagraphProperties.Indentation.Left = start;
            nl2.ParagraphProperties.Indentation.Hanging = 360;
            start += levelInterval;
            //The third level has the index 2
            NumberingLevel nl3 = new NumberingLevel();
            nl3.Format = NumberingFormat.Bullet;
            nl3.Level = 2;
            nl3.Text = new NumberingLevelText("o");
            nl3.ParagraphProperties.Indentation = new Indentation();
            nl3.ParagraphProperties.Indentation.Left = start;
            nl3.ParagraphProperties.Indentation.Hanging = 360;
            start += levelInterval;
            //The fourth level has the index 3
            NumberingLevel nl4 = new NumberingLevel();
            nl4.Format = NumberingFormat.Bullet;
            nl4.Level = 3;
            nl4.Text = new NumberingLevelText("o");
            nl4.ParagraphProperties.Indentation = new Indentation();
            nl4.ParagraphProperties.Indentation.Left = start;
            nl4.ParagraphProperties.Indentation.Hanging = 360;
            start += levelInterval;
            //The fifth level has the index 4
            NumberingLevel nl5 = new NumberingLevel();
            nl5.Format = NumberingFormat.Bullet;
            nl5.Level = 4;
            nl5.Text = new NumberingLevelText("o");
            nl5.ParagraphProperties.Indentation = new Indentation();
            nl5.ParagraphProperties.Indentation.Left = start;
            nl5.ParagraphProperties.Indentation.Hanging = 360;
            start += levelInterval;
            //The sixth level has the index 5
            NumberingLevel nl6 = new NumberingLevel();
            nl6.Format = NumberingFormat.Bullet;
            nl6.Level = 5;
            nl6.Text = new NumberingLevelText("o");
            nl6.ParagraphProperties.Indentation = new Indentation();
            nl6.ParagraphProperties.Indentation.Left = start;
            nl6.ParagraphProperties.Indentation.Hanging = 360;

            //Create an AbstractNumbering that contains the list levels
            AbstractNumbering an = new AbstractNumbering();
            an.Levels.Add(nl1);
            an.Levels.Add(nl2);
            an.Levels.Add(nl3);
            an.Levels.Add(nl4);
            an.Levels.Add(nl5);
            an.Levels.Add(nl6);
            // This ID must equal the AbstractNumberingID given to the instance above, since that
            // is how list ID 1 finds these levels.
            an.ID = 1;
            doc.NumberingDefinitions.Numberings.Add(ni);
            doc.NumberingDefinitions.AbstractNumberings.Add(an);
        }

        // Defines the Heading 1-3 styles and the Default Paragraph Font
        public static void CreateStyles(WordDocument doc)
        {
            // Create the style document
            StyleDefinitions defs = new StyleDefinitions();

            // Heading11 and Heading21 get light gray paragraph shading. Their names are the style
            // IDs that AddParagraph receives elsewhere, for example "Heading11" for every section
            // title, so a renamed style would no longer match those calls.
            Style style1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
            defs.Styles.Add(style1);

            Style style2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
            defs.Styles.Add(style2);

            // New header for the overview of the section
            Style style3 = CreateStyle("Heading31", 16, _black);
            // Heading31 has a bottom rule instead of shading.
            defs.Styles.Add(style3);

            //Create a default style for the document
            defs.DefaultProperties.RunProperties.Color = new global::Independentsoft.Office.Word.RunContentColor(_gray65);
            // Any text that does not set its own color, size or font takes these defaults; the
            // space after paragraphs is set to zero, so consecutive paragraphs touch unless a
            // style adds spacing.
            defs.DefaultProperties.RunProperties.FontSize = 20;
            defs.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            defs.DefaultProperties.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing() { After = 0 };

            // Assigning replaces the document's whole style set with these three headings and the
            // defaults.
            doc.StyleDefinitions = defs;
        }

        #region Non-styling utilities

        /// <summary>
        /// Builds a paragraph style whose ID and display name are the same string, shaded with
        /// backgroundColor and using theme fonts for the run text.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;
            // A Clear pattern with a background color fills the paragraph area solidly with that
            // color.
            style.ParagraphProperties.Shading = new Independentsoft.Office.Word.Shading(ShadingPattern.Clear) { BackgroundColor = new global::Independentsoft.Office.Word.Color(backgroundColor) };

            style.ParagraphProperties.Spacing = new global::Independentsoft.Office.Word.Spacing() { After = 200, Line = 240, LineRule = LineSpacingRule.Auto };

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorAscii;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.Undefined;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorAscii;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;

            // The same size goes to normal and complex-script text so both render at one size.
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new global::Independentsoft.Office.Word.RunContentColor(runColor);
            return style;
        }

        /// <summary>
        /// Works like CreateStyleWithBackground but draws a single bottom border in runColor
        /// instead of shading, and takes no font name.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // The rule under the paragraph uses the run color, so the heading text and its
            // underline match.
            style.ParagraphProperties.BottomBorder = new BottomBorder(StandardBorderStyle.Single)
            {
                Space = 2,
                Width = 4,
                Color = runColor
            };

            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;

            style.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing() { After = 200, Line = 240, LineRule = LineSpacingRule.Auto };

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorAscii;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.Undefined;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorAscii;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;

            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new global::Independentsoft.Office.Word.RunContentColor(runColor);
            return style;
        }

        #endregion

        #region Doc Creation Sections

        public static void Overview(WordDocument doc)
        {
            // The bookmark is placed before the heading so the table-of-contents link lands on it;
            // its name must match the anchor passed in GenerateAssessmentDocument.
            OfficeApiUtil.AddBookmark("Overview", doc);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S8", "Overview"), "Heading11", _defaultFontName);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S9", "The following lists potential risk found during an assessment of mobile devices in the environment.  Most issues are related to app permissions, which may pose risks, but may also be required for the proper functionality of the app.  The risk should be balanced against the utility of the app and trustworthiness of the manufacturer of the app."), HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Encodes the bitmap as PNG in memory and then disposes it, so the caller must not use bmp
        /// afterwards; the returned array is the memory stream's internal buffer.
        /// </summary>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            MemoryStream stream = new MemoryStream();
            bmp.Save(stream, ImageFormat.Png);
            byte[] bytes = stream.GetBuffer();

            bmp.Dispose();
            stream.Close();

            return bytes;
        }

        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList)
        {
            // Reads the chart quality from _reportStyle, so GenerateAssessmentDocument must have
            // set the style before this runs.
            OfficeApiUtil.AddBookmark("RiskScore", doc);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S10", "Risk Score"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S11", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " ", HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Meter Score Image
            int riskScore = Issue.CalculateRiskScore(issueList);

            System.Drawing.Bitmap gauge = null;

            string message = "";
            // The gauge is drawn for every score, including 0; only the message below depends on
            // the score.
            gauge = RiskMeterBmp.GetMeterImage(riskScore);

            // Text below the Auditor Risk Score
            if (riskScore > 0)
            {
                // With a score of 0 the message stays empty, and an empty paragraph is still
                // written after the gauge.
                message = IL8NHelper._getstring(_category, "S12", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + "  ";
            }

            // Legacy converts the gauge to PNG bytes, which also disposes the bitmap, and inserts
            // it as a 380 by 120 drawing. Standard2D and Transparent3D take the same path, passing
            // the bitmap to GetParagraphFromImageScale at 380 by 94. A quality outside these three
            // adds no gauge.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                byte[] bytes = BmpToBytes(gauge);
                DrawingObject drawing = Graphics.GetPicture(bytes, 380, 120);
                OfficeApiUtil.AddDrawingObject(doc, drawing);
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(gauge, 380, 94, HorizontalAlignmentType.Justify);
                // Center alignment overrides the Justify passed to the call above.
                para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(para);
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(gauge, 380, 94, HorizontalAlignmentType.Justify);
                para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(para);
            }
            OfficeApiUtil.AddParagraph(doc, message, HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S13", "If additional information is needed, please consult the Evidence of HIPAA Compliance.") + " ", HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
        }

        /// <summary>
        /// Counts the survey's SWOT key points whose type is Threat and whose KeyPoint flag is
        /// true; it returns 0 when none match.
        /// </summary>
        public static int GetThreatKeypointCount(Survey.Model.Survey survey)
        {
            List<Swot> keyPoints = SurveyHelper.GetKeyPoints(survey);
            int count = 0;
            foreach (Swot swot in keyPoints)
            {
                if (swot.Type == SurveyHelper.SwotType.Threat && swot.KeyPoint == true)
                {
                    count++;
                }
            }
            return count;
        }

        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList)
        {
            // Like RiskScore, this reads the chart quality from _reportStyle and depends on
            // GenerateAssessmentDocument having set it.
            OfficeApiUtil.AddBookmark("IssueSummary", doc);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S14", "Issues Summary"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S15", "This section contains a summary of issues detected during the HIPAA Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.Justify, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Calculate the "Overall Score".  This is a rough indicator to input into their business to represent the the current state of the business.
            Dictionary<string, int> test = new Dictionary<string, int>();
            int overallIssueScore = 0;
            foreach (IssueDetail issue in issueList)
            {
                // Issues with a mitigation reason are left out of the score but are still listed
                // further down.
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    continue;
                }
                // The run count divided by 3 is used as the instance count: Score 5 with 6 runs
                // adds 5 × 2 = 10. With no runs the issue counts once, while 1 or 2 runs give an
                // integer 0 and add nothing.
                int instanceCount = 1;
                if (issue.AdditionalInformationRuns.Count > 0)
                {
                    instanceCount = issue.AdditionalInformationRuns.Count / 3;
                }
                overallIssueScore += (issue.Score * instanceCount);
            }
            // A single "Current" entry produces a one-bar chart whose length is the overall score.
            test.Add(IL8NHelper._getstring(_category, "S16", "Current"), overallIssueScore);
            // Legacy draws at 640 by 250 and inserts the image directly. Standard2D and
            // Transparent3D draw at three times that size through GetBarChartBigger and pass 640
            // by 250 to GetParagraphFromImageScale; they differ only in the 3D flag.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Image image = GetBarChart(test, 640, 250, IL8NHelper._getstring(_category, "S17", "Overall Issue Score"));
                doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(image, HorizontalAlignmentType.Justify));
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Image image = GetBarChartBigger(test, 640, 250, IL8NHelper._getstring(_category, "S17", "Overall Issue Score"), false);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, 250, HorizontalAlignmentType.Justify));
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Image image = GetBarChartBigger(test, 640, 250, IL8NHelper._getstring(_category, "S17", "Overall Issue Score"), true);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, 250, HorizontalAlignmentType.Justify));
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            // Add the issue information,
            string issueMessage = IL8NHelper._getstring(_category, "S18", "Issue:") + "  ";
            // The list normally arrives already sorted and reversed; repeating both steps still
            // yields highest-first order, though List.Sort is not stable, so items the comparer
            // treats as equal may swap places.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            foreach (MobileIssueDetail issue in issueList)
            {
                // Each issue becomes its own paragraph with the "Issue:" prefix, followed by a
                // blank paragraph.
                Issue.AddIssueParagraph(doc, issue, issueMessage);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// The thresholds are strict: above 70 is High, 51–70 Medium, 21–50 Low, and 20 or below,
        /// negatives included, Minimal. For example, 70 gives Medium and 71 gives High.
        /// </summary>
        private static string GetSeverityDescription(int severity)
        {
            string description = string.Empty;
            if (severity > 70)
            {
                description = IL8NHelper._getstring(_category, "S19", "High");
            }
            else if (severity > 50)
            {
                description = IL8NHelper._getstring(_category, "S20", "Medium");
            }
            else if (severity > 20)
            {
                description = IL8NHelper._getstring(_category, "S21", "Low");
            }
            else
            {
                description = IL8NHelper._getstring(_category, "S22", "Minimal");
            }
            return description;
        }

        /// <summary>
        /// Uses the same thresholds and the same S19–S22 strings as GetSeverityDescription, so
        /// severity and probability read on one scale.
        /// </summary>
        private static string GetProbabilityDescription(int probability)
        {
            string description = string.Empty;
            if (probability > 70)
            {
                description = IL8NHelper._getstring(_category, "S19", "High");
            }
            else if (probability > 50)
            {
                description = IL8NHelper._getstring(_category, "S20", "Medium");
            }
            else if (probability > 20)
            {
                description = IL8NHelper._getstring(_category, "S21", "Low");
            }
            else
            {
                description = IL8NHelper._getstring(_category, "S22", "Minimal");
            }
            return description;
        }

        /// <summary>
        /// Widens each int to double and keeps the order; an empty list gives an empty list.
        /// </summary>
        public static List<double> ConvertToDoubleList(List<int> list)
        {
            List<double> newList = new List<double>();
            foreach (int item in list)
                newList.Add((double)item);
            return newList;
        }

        /// <summary>
        /// measure in Pixels
        /// Example Usage: GetPicture(bytes, 600, 282)
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="pixelWidth"></param>
        /// <param name="pixelHeight"></param>
        /// <returns></returns>
        public static DrawingObject GetPictureFromBytes(byte[] bytes, int pixelWidth, int pixelHeight)
        {
            //Add picture to be inserted to zip file.
            Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture(id.ToString() + ".png", bytes);

            // Pixel sizes are used for both the shape transform and the inline size, and Stretch
            // is set, so the picture fills exactly pixelWidth by pixelHeight whatever the image's
            // own dimensions.
            Independentsoft.Office.Unit unitWidth = new Independentsoft.Office.Unit(pixelWidth, UnitType.Pixel);
            Independentsoft.Office.Unit unitHeight = new Independentsoft.Office.Unit(pixelHeight, UnitType.Pixel);

            Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);
            Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(unitWidth, unitHeight);

            picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
            picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);
            // The same id value names the file, the picture and the inline object, so the parts of
            // one drawing match one another.
            picture.ID = id.ToString();
            picture.Name = "pic";
            picture.Stretch = new Independentsoft.Office.Drawing.Stretch();
            //New Style inline Drawing
            Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(picture);
            inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(unitWidth, unitHeight);
            inline.ID = id.ToString();
            inline.Name = "pic";
            inline.Description = "pic";
            DrawingObject drawing = new DrawingObject(inline);
            // Incrementing after use gives the next picture a different file name and IDs.
            id++;

            return drawing;
        }

        /// <summary>
        /// Compares two models: data1 supplies the earlier count, shown in parentheses, and data2
        /// the current one, so 2 and 3 controllers show as "3 (2)". When the two counts are equal,
        /// the value cell is left empty.
        /// </summary>
        public static void SummarySection(WordDocument doc, NetworkAssessmentModel data1, NetworkAssessmentModel data2)
        {
            // First add the header
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S23", "Assessment Summary"), "Heading11", _defaultFontName);

            // Add a table to show the before and after numbers
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.Single);
            // The table takes half the page width; the widths {80, 20} make the label column four
            // times as wide as the value column.
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percentage, 50);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 80);
            int[] widths = new int[] { 80, 20 };
            string domainControllerString = "";
            if (data1.GetControllersCount() != data2.GetControllersCount())
                domainControllerString = data2.GetControllersCount().ToString() + " (" + data1.GetControllersCount().ToString() + ")";
            string ouString = "";
            if (data1.GetOuCount() != data2.GetOuCount())
                ouString = data2.GetOuCount().ToString() + " (" + data1.GetOuCount().ToString() + ")";

            // The header row has a single shaded cell; CellGridSpan at row 0, cell 0 widens it
            // across both columns, so that call has to come after this row is added.
            OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(_category, "S24", "Domain") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, widths, ShadingPattern.LightHorizontal);
            OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(_category, "S25", "Domain Controllers"), domainControllerString }, HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);
            OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(_category, "S26", "Number of Organizational Units"), ouString }, HorizontalAlignmentType.Justify, _defaultFontName, 20, false, false, widths);
            OfficeApiUtil.CellGridSpan(table, 0, 0, 2);
            doc.Body.Add(table);
        }

        #endregion

        #region MindFusion

        // Creates a MindFusion Oval Gauge
        public static MindFusion.Gauges.WinForms.OvalGauge
            GetBandwidthMeter(float speedValue)
        {
            // Returns the gauge control itself with its pointer set; the control is not disposed
            // here.
            BandwidthGauge gauge = new BandwidthGauge();
            gauge.BackColor = Color.White;
            gauge.SetPointerValue(speedValue);
            return gauge;
        }

        public static System.Drawing.Image GetComputersPieChart(SortedDictionary<string, int> items, int w, int h, string title)
        {
            List<Color> colors = new List<Color>();


            // Each slice is its count divided by the sum, so counts 3 and 1 give 0.75 and 0.25
            // with legends such as "name (3)". Colors are taken from osColors by key, in the
            // sorted key order, and a key with no entry there adds no color.
            PieChart chart = new PieChart();
            chart.PieType = PieType.Doughnut;
            chart.BackColor = System.Drawing.Color.White;
            chart.LegendWidth = 400f;
            chart.LegendBorderMargin = 5f;
            chart.ResizeType = ResizeType.AlwaysFill;

            int total = 0;
            foreach (int cnt in items.Values)
            {
                total += cnt;
            }

            List<double> pieIncludedValues = new List<double>();
            List<string> legend = new List<string>();
            List<double> PieExactValues = new List<double>(); // the exact values of each item in the pie
            double testSum = 0;
            Dictionary<string, double> superPies = new Dictionary<string, double>(); // the rounded value of each item
            foreach (string val in items.Keys)
            {
                double pieDouble = (double)items[val] / (double)total;
                pieIncludedValues.Add(pieDouble);
                double superPieDouble = Math.Round(pieDouble, 3);
                superPies[val] = superPieDouble;
                legend.Add(val + " (" + items[val] + ")");
                if (osColors.ContainsKey(val)) colors.Add(osColors[val]);
            }

            // the values used for the charting need to add up to EXACTLY 1 since we have up to 8 decimal point numbers being passed in
            // if it's 1.00000001 then there's a tiny amount of the outer pie chart ring that will show.
            double colorSlices = 0;
            foreach (string key in superPies.Keys)
            {
                double value = superPies[key];
                colorSlices += value;
                if (colorSlices > 1)
                {
                    value -= (colorSlices - 1);
                }
            }

            // Brushes are matched to slices by position, so the color order has to follow the key
            // order above.
            BrushCollection brushes = new BrushCollection();
            foreach (Color color in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            chart.Data = pieIncludedValues;
            chart.LegendLabels = legend;
            chart.OuterLabels.Clear();
            chart.FontName = _defaultFontName;
            chart.LegendFont = new System.Drawing.Font(_defaultFontName, 14f);
            chart.RadiusLength = 200f;
            chart.BorderType = BorderType.Line;
            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 24f);
                chart.TitleOffset = 40f;
            }

            // The chart is drawn at twice the requested size, so 400 by 300 gives an 800 by 600
            // bitmap.
            int width = w * 2;
            int height = h * 2;

            chart.Size = new Size(width, height);

            Bitmap image = new Bitmap(width, height);
            chart.DrawToBitmap(image, new Rectangle(0, 0, width, height));
            // The chart control is disposed once drawing is done; the returned bitmap stays valid
            // and belongs to the caller.
            chart.Dispose();

            return image;
        }

        public static System.Drawing.Image GetUsersPieChart(Dictionary<string, int> contributingFactors, string title, bool forDisabled, int w, int h)
        {
            // Two colors are used: the first key gets green, and the second gets light gray when
            // forDisabled is true or red otherwise. Brushes are matched to keys by their position
            // in the dictionary's enumeration.
            List<Color> colors = new List<Color>();
            if (forDisabled)
            {
                colors.Add(_customGreen);
                colors.Add(Color.LightGray);
            }
            else
            {
                colors.Add(_customGreen);
                colors.Add(_customRed);
            }

            PieChart chart = new PieChart();
            chart.PieType = PieType.Doughnut;
            chart.BackColor = System.Drawing.Color.White;
            chart.LegendWidth = 400f;
            chart.LegendBorderMargin = 5f;
            chart.ResizeType = ResizeType.AlwaysFill;

            int total = 0;
            foreach (int cnt in contributingFactors.Values)
            {
                total += cnt;
            }

            List<double> pieIncludedValues = new List<double>();
            List<string> legend = new List<string>();
            List<double> PieExactValues = new List<double>(); // the exact values of each item in the pie
            double testSum = 0;
            Dictionary<string, double> superPies = new Dictionary<string, double>(); // the rounded value of each item
            foreach (string val in contributingFactors.Keys)
            {
                double pieDouble = (double)contributingFactors[val] / (double)total;
                pieIncludedValues.Add(pieDouble);
                double superPieDouble = Math.Round(pieDouble, 3);
                superPies[val] = superPieDouble;
                legend.Add(val + " (" + contributingFactors[val] +  ")");
            }

            // the values used for the charting need to add up to EXACTLY 1 since we have up to 8 decimal point numbers being passed in
            // if it's 1.00000001 then there's a tiny amount of the outer pie chart ring that will show.
            double colorSlices = 0;
            foreach (string key in superPies.Keys)
            {
                double value = superPies[key];
                colorSlices += value;
                if (colorSlices > 1)
                {
                    value -= (colorSlices - 1);
                }
            }


            BrushCollection brushes = new BrushCollection();
            foreach (Color color in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushes;
            chart.Data = pieIncludedValues;
            chart.LegendLabels = legend;

            // Remove zero count entries (e.g. 0 completed surveys).  Graph will break otherwise.
            for (int i = 0; i < chart.Data.Count; i++)
            {
                if ((double)chart.Data[i] == 0)
                {
                    chart.Data.RemoveAt(i);
                    chart.LegendLabels.RemoveAt(i);
                    chart.ChartBrushes.RemoveAt(i);
                }
            }

            chart.OuterLabels.Clear();
            chart.FontName = _defaultFontName;
            chart.LegendFont = new System.Drawing.Font(_defaultFontName, 14f);
            chart.LegendPosition = MindFusion.Charting.Position.West;
            chart.RadiusLength = 200f;
            chart.BorderType = BorderType.Line;
            if (!string.IsNullOrEmpty(title))
            {
                // The title shows the sum of all counts, for example "Users (8)" for counts 3 and
                // 5.
                chart.TitleText = title + " (" + total.ToString() + ")";
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 24f);
                chart.TitleOffset = 40f;
            }

            int width = w * 2;
            int height = h * 2;

            chart.Size = new Size(width, height);

            Bitmap image = new Bitmap(width, height);
            chart.DrawToBitmap(image, new Rectangle(0, 0, width, height));
            chart.Dispose();

            return image;
        }

        // Creates a Bar Chart image based on the provided data
        public static System.Drawing.Image GetBarChartBigger(Dictionary<string, int> items, int w, int h, string title, bool is3D)
        {
            // Single bar color; in 3D mode its alpha is replaced further down.
            List<Color> colors = new List<Color>() { Color.FromArgb(65, 129, 204) };

            // Everything is drawn at three times the requested size, and fonts, axis lengths, bar
            // width and Offset below are scaled to match; 640 by 250 gives a 1920 by 750 chart.
            int width = w * 3;
            int height = h * 3;

            BarChart chart = new BarChart();
            chart.Width = width;
            chart.Height = height;

            //-- Set the x-axis line to be wider.
            MindFusion.Drawing.Brush brushAxis = new MindFusion.Drawing.SolidBrush(Color.Black);
            // A black axis pen 3 units wide keeps the axis line visible at the enlarged size.
            chart.AxisPen = new MindFusion.Drawing.Pen(brushAxis, 3);

            chart.BackColor = Color.White;
            
            if (is3D)
            {
                //Set the 3D Settings
                chart.BarType = MindFusion.Charting.BarType.Cube;
                // Cube bars get a 360 depth, and a top label offset of 120 moves the value label
                // further from the bar.
                chart.Depth3D = 360;
                chart.TopLabelOffset = 120;
            } else
            {
                chart.BarType = MindFusion.Charting.BarType.Rectangle;
            }


            chart.ResizeType = ResizeType.KeepWidthHeightRatio;
            // With horizontal bars, categories lie on the Y axis and values on the X axis, which
            // is why number settings are under XAxisSettings and string labels under
            // YAxisSettings.
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Float;
            chart.XAxisSettings.LabelType = AxisLabelType.Value;
            chart.XAxisSettings.LabelAtTheAxis = true;
            chart.XAxisSettings.AxisLength = 1470f;
            chart.DistBtwBars = 15f;
            chart.YAxisSettings.DataFormat = DataFormat.Auto;
            chart.YAxisSettings.LabelType = AxisLabelType.Strings;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.BarWidth = 150;
            chart.BorderType = BorderType.Line;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 30f);
            chart.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 30f);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 45f);
            chart.LabelFont = new System.Drawing.Font(_defaultFontName, 45f);

            // Create a list for the data and a list of Y labels (the categories)
            List<int> orderedValues = new List<int>();
            // Each key becomes a category label and its value a bar; maxValue keeps the largest
            // value for the axis range.
            List<string> Ylabels = new List<string>();
            List<string> topLabels = new List<string>();
            int maxValue = 0;
            foreach (string key in items.Keys)
            {
                int value = items[key];
                Ylabels.Add(key);
                topLabels.Add(value.ToString() ?? "");
                orderedValues.Add(value);
                maxValue = Math.Max(maxValue, value);
                
            }

            // Reverse the order of the lists
            Ylabels.Reverse();
            // Labels and values are reversed together, so each label stays paired with its bar
            // while the display order flips.
            orderedValues.Reverse();


            BrushCollection brush = new BrushCollection();
            foreach (Color color in colors)
            {
                if (is3D)
                {
                    // In 3D mode the bar color takes its alpha from the report style.
                    brush.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(_reportStyle.GetAlphaValue(), color)));
                }
                else
                {
                    brush.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }

 
            
            // Get the bar chart image, specify the size and create the order
            chart.ChartBrushes = brush;
            chart.Data = orderedValues;
            chart.YLabels = Ylabels;
            // The category axis runs from 0 to the number of bars, one unit per bar.
            chart.YAxisSettings.MaxValue = orderedValues.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.YAxisSettings.AxisLength = 225f;
            chart.YAxisSettings.LabelAlignment = System.Drawing.StringAlignment.Far;
            chart.YAxisSettings.LabelAtTheAxis = false;
            chart.YGridLabelsOrientation = LabelOrientation.Horizontal;
            chart.TopLabelFormat = NumberFormat.Decimal;
            chart.TopLabelType = LabelType.Value;
            chart.XAxisSettings.MinValue = 0;
            // The value axis ends 10% past the largest value but never below 10: a maximum of 40
            // gives 44, and a maximum of 5 gives 10. An overall score of 0 still gets a 0–10 axis.
            chart.XAxisSettings.MaxValue = 1.1 * maxValue;
            chart.XAxisSettings.MaxValue = Math.Max(10, chart.XAxisSettings.MaxValue);

            chart.Size = new Size(width, height);


            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 72f);
                chart.TitleText = title;
                chart.TitleOffset = 30f;
            }

            // The chart's offset is tripled to match the enlarged drawing.
            chart.Offset *= 3;


            // Set up an output stream, draw the image to the stream and return it
            Bitmap image = new Bitmap(width - 16, height - 16);

            // The bitmap is 16 pixels smaller than the chart in each direction, for example 1904
            // by 734 for a 1920 by 750 chart, so the right and bottom 16 pixels are cut off.
            chart.DrawToBitmap(image, new Rectangle(0, 0, width - 16, height - 16));
            chart.Dispose();

            return image;
        }

        // Creates a Bar Chart image based on the provided data
        public static System.Drawing.Image GetBarChart(Dictionary<string, int> items, int w, int h, string title)
        {
            // Same layout as GetBarChartBigger at the requested size, with no 3D or alpha option
            // and smaller fonts, axis lengths and bar width; IssuesSummary uses it for Legacy
            // quality.
            List<Color> colors = new List<Color>() { Color.FromArgb(65, 129, 204) };

            int width = w;
            int height = h;

            BarChart chart = new BarChart();
            chart.Width = width;
            chart.Height = height;

            //Set the bars to be boxy.
            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.Rectangle;
            chart.ResizeType = ResizeType.KeepWidthHeightRatio;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Float;
            chart.XAxisSettings.LabelType = AxisLabelType.Value;
            chart.XAxisSettings.LabelAtTheAxis = true;
            chart.XAxisSettings.AxisLength = 500f;
            chart.DistBtwBars = 5f;
            chart.YAxisSettings.DataFormat = DataFormat.Auto;
            chart.YAxisSettings.LabelType = AxisLabelType.Strings;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.BarWidth = 50;
            chart.BorderType = BorderType.Line;
            chart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 10f);
            chart.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10f);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 15f);
            chart.LabelFont = new System.Drawing.Font(_defaultFontName, 15f);

            // Create a list for the data and a list of Y labels (the categories)
            List<int> orderedValues = new List<int>();
            List<string> Ylabels = new List<string>();
            List<string> topLabels = new List<string>();
            int maxValue = 0;
            foreach (string key in items.Keys)
            {
                int value = items[key];
                Ylabels.Add(key);
                topLabels.Add(value.ToString() ?? "");
                orderedValues.Add(value);
                maxValue = Math.Max(maxValue, value);
            }

            // Reverse the order of the lists
            Ylabels.Reverse();
            orderedValues.Reverse();


            BrushCollection brush = new BrushCollection();
            foreach (Color color in colors)
                brush.Add(new MindFusion.Drawing.SolidBrush(color));

            // Get the bar chart image, specify the size and create the order
            chart.ChartBrushes = brush;
            chart.Data = orderedValues;
            chart.YLabels = Ylabels;
            chart.YAxisSettings.MaxValue = orderedValues.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.YAxisSettings.AxisLength = 75f;
            chart.YAxisSettings.LabelAlignment = System.Drawing.StringAlignment.Far;
            chart.YAxisSettings.LabelAtTheAxis = false;
            chart.YGridLabelsOrientation = LabelOrientation.Horizontal;
            chart.TopLabelFormat = NumberFormat.Decimal;
            chart.TopLabelType = LabelType.Value;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.MaxValue = 1.1 * maxValue;
            // Same axis rule as the larger chart: a maximum of 200 gives 220, and anything up to 9
            // gives 10.
            chart.XAxisSettings.MaxValue = Math.Max(10, chart.XAxisSettings.MaxValue);

            chart.Size = new Size(width, height);

            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 24f);
                chart.TitleText = title;
                chart.TitleOffset = 10f;
            }

            // Set up an output stream, draw the image to the stream and return it
            Bitmap image = new Bitmap(width - 16, height - 16);

            // A 640 by 250 request yields a 624 by 234 image, trimmed on the right and bottom.
            chart.DrawToBitmap(image, new Rectangle(0, 0, width - 16, height - 16));
            chart.Dispose();

            return image;
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Writes one paragraph: a plain run with nonHyperlinkText, then a hyperlink whose anchor
        /// is bookmarkId. The anchor must match a bookmark added with OfficeApiUtil.AddBookmark, or
        /// the link has no target.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            Paragraph para = new Paragraph();
            para.Spacing = new Independentsoft.Office.Word.Spacing() { After = 0 };
            Run run = new Run();
            // PreserveSpace keeps the trailing space of prefixes such as "1 - ", which Word would
            // otherwise trim.
            Independentsoft.Office.Word.Text text1 = new Independentsoft.Office.Word.Text(nonHyperlinkText) { PreserveSpace = true };
            run.Add(text1);
            run.AsciiFont = _defaultFontName;
            run.FontSize = 22;
            para.Add(run);
            Run hyperlinkRun = new Run();
            // History is false, so following the link is not recorded as a visited link; the
            // tooltip reads "Jump to" plus the link text.
            Hyperlink hyperlink1 = new Hyperlink() { History = ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = IL8NHelper._getstring(_category, "S27", "Jump to") + " " + hyperlinkText };
            RunProperties runProperties1 = new RunProperties();
            Independentsoft.Office.Word.Text text2 = new Independentsoft.Office.Word.Text(hyperlinkText);
            // The color is set on the run directly, since CreateStyles defines no hyperlink style.
            hyperlinkRun.Color = new global::Independentsoft.Office.Word.RunContentColor(hyperLinkColor);
            hyperlinkRun.Add(text2);
            hyperlinkRun.AsciiFont = _defaultFontName;
            hyperlinkRun.FontSize = 22;
            hyperlink1.Add(hyperlinkRun);
            para.Add(hyperlink1);
            document.Body.Add(para);
        }

        #endregion
    }
}
