/*
 * Builds a Word risk report for a security assessment and writes it to a file, a caller's stream
 * or a byte array. The three public entry points all funnel into GenerateAssessmentDocument. It
 * switches the thread culture to the assessment's culture, builds a portrait document with one
 * custom heading style, and adds a cover, a discovery-task table, risk meters, an issue summary,
 * and optional external and internal vulnerability sections. Issue lists are computed by
 * GetIssueDetails for the current data and, when older data is given, for the previous assessment
 * so both can be shown side by side. Charts are drawn with MindFusion bar charts into bitmaps at
 * double size and embedded as pictures. Static fields (_reportStyle, wifiScansGrouped, id) carry
 * state between the helper methods, so the helpers assume GenerateAssessmentDocument has set them
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Independentsoft.Office;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.Openvas.OpenVas7;
using System.Threading;
using System.Globalization;
using NetworkAssessment.Survey.Model;
using Color = System.Drawing.Color;

namespace NetworkAssessment
{
    public class ReportSecurityAssessmentClientRisk
    {
        /// <summary>
        /// Localization category passed as the first argument to every IL8NHelper._getstring call
        /// in this class, together with a key such as "S1" and English text.
        /// </summary>
        static string category = "RiskReport";

        /// <summary>
        /// One row of disk figures per computer drive, consumed by the SortDisk* helpers; the code
        /// does not fix the units of avail, used and total, only that pctUsed and pctFree sit
        /// beside them.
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

        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

        /// <summary>
        /// Running picture counter read and bumped by GetPictureFromBytes; it starts at 1 and is
        /// never reset in this class, so it keeps growing across every report built in the same
        /// process.
        /// </summary>
        public static int id = 1;

        /// <summary>
        /// Dark gray applied by CreateStyles as the default run color for all body text that does
        /// not set its own color.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(
            Color.FromArgb(89, 89, 89));

        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);

        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Number of empty paragraphs placed between the discovery table and the risk score
        /// section.
        /// </summary>
        public static int _spacesBetweenSections = 4;

        /// <summary>
        /// Style set for the current report; assigned at the start of GenerateAssessmentDocument
        /// and later passed on by ExternalVulnerabilities, so that method needs this field to be
        /// set before it runs.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Replaced on every GenerateAssessmentDocument call with the grouped form of that call's
        /// Wi-Fi scans, so it reflects only the most recent report.
        /// </summary>
        public static Dictionary<string, WifiNetwork> wifiScansGrouped = new Dictionary<string, WifiNetwork>();

        public static Color _customRed = Color.FromArgb(226, 41, 38);

        public static Color _customGreen = Color.FromArgb(8, 117, 67);

        public static Color _customYellow = Color.FromArgb(232, 223, 94);


        /// <summary>
        /// Writes the report to a file path by opening a stream and delegating to
        /// GenerateAssessmentDocument.
        /// </summary>
        public static void GenerateAssessmentFile(String fileName, IReportStyle reportStyle, SecurityAssessment data,
            bool makeReadOnly, String coverImagePath,
            NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans,
            List<WifiScan> wifiScans, List<NetworkAssessment.Util.IssueDetail> surveyIssues,
            NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            SecurityAssessment oldData, NetworkAssessment.Openvas.OpenVasBuilder oldOpenVasBuilder,
            List<WifiScan> oldWifiScans, List<NetworkAssessment.Util.IssueDetail> oldSurveyIssues,
            NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // FileMode.Create truncates an existing file. Because generation errors are logged and
            // swallowed inside, a failed run still leaves the file behind, possibly empty or
            // partial.
            using (FileStream saveStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateAssessmentDocument(reportStyle, saveStream, data, makeReadOnly, coverImagePath,
                    openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet,
                    oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet);
            }
        }

        /// <summary>
        /// Builds the report in memory and returns its bytes. It passes an empty cover image path
        /// and otherwise forwards every argument unchanged.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, SecurityAssessment data,
            bool makeReadOnly,
            NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans,
            List<WifiScan> wifiScans, List<NetworkAssessment.Util.IssueDetail> surveyIssues,
            NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            SecurityAssessment oldData, NetworkAssessment.Openvas.OpenVasBuilder oldOpenVasBuilder,
            List<WifiScan> oldWifiScans, List<NetworkAssessment.Util.IssueDetail> oldSurveyIssues,
            NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // If generation fails before Save, nothing is written and the returned array is empty
            // rather than an exception reaching the caller.
            MemoryStream saveStream = new MemoryStream();

            GenerateAssessmentDocument(reportStyle, saveStream, data, makeReadOnly, string.Empty, openVasBuilder,
                internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData,
                oldOpenVasBuilder,
                oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet);

            return saveStream.ToArray();
        }

        /// <summary>
        /// Central builder: the order of sections here is the order they appear in the document.
        /// Any exception, including a null data, a null openVasBuilder or a bad culture name, is
        /// caught and logged, and the stream then receives no saved document.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, SecurityAssessment data,
            bool makeReadOnly,
            String coverImagePath, NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans,
            List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans,
            List<WifiScan> wifiScans,
            List<NetworkAssessment.Util.IssueDetail> surveyIssues,
            NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            SecurityAssessment oldData, NetworkAssessment.Openvas.OpenVasBuilder oldOpenVasBuilder,
            List<WifiScan> oldWifiScans, List<NetworkAssessment.Util.IssueDetail> oldSurveyIssues,
            NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // Saved so the caller's culture is put back after the report is built, on success or
            // on a caught failure.
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            // Stored before anything else because ExternalVulnerabilities reads this static field
            // rather than taking the style as a parameter.
            _reportStyle = reportStyle;
            try
            {
                // Number and date formatting in the report follows this culture. For example, a
                // double 12.5 turned into chart text becomes "12,5" under de-DE. An unknown
                // culture name makes the CultureInfo constructor throw, which lands in the catch
                // below.
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // Prepare document 
                WordDocument doc = new WordDocument();

                // Set Portrait Document and Margins
                PageMargins pmPortraitMargins = OfficeWordAPIUtil.Margins;
                // A single portrait section carries the margins and page size for the whole body.
                Section sSection = new Section();
                sSection.PageMargins = pmPortraitMargins;
                sSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sSection;

                // Must run before any heading is added, because every section heading refers to
                // the "Heading11" style defined there.
                CreateStyles(doc);

                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(category, "S1", "Risk Report"),
                    IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"));

                // Grouped here but not read again in this method; it only updates the shared
                // static field.
                wifiScansGrouped = SecurityAssessment.GroupWifiScans(wifiScans);

                List<String> reportName = new List<String>
                {
                    IL8NHelper._getstring(category, "S3", "Security Assessment"),
                    IL8NHelper._getstring(category, "S1", "Risk Report")
                };

                // ReportName has to be set before AddCoverTable so the cover shows both title
                // lines.
                _reportStyle.ReportName = reportName;
                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);

                DiscoveryTasks(doc, data, openVasBuilder, wifiScans);

                OfficeApiUtil.AddEmptyParagraph(doc, _spacesBetweenSections);

                // Current issues are computed with a null previous list, so GetIssueDetails does
                // no old/new matching here; survey issues are appended unchanged afterwards.
                List<IssueDetail> issueList = GetIssueDetails(data, openVasBuilder, internalScans, wifiScans,
                    issueExceptionWorksheet, null);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                List<IssueDetail> oldIssueList = null;
                // The previous list exists only when older assessment data is supplied; a null
                // oldIssueList tells RiskScore and IssuesSummary to draw only the current values.
                if (oldData != null)
                {
                    oldIssueList = GetIssueDetails(oldData, oldOpenVasBuilder, oldInternalScans, oldWifiScans,
                        oldIssueExceptionWorksheet, null);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }

                // RiskScore runs before IssuesSummary, which sorts issueList in place; the score
                // is computed from the list in its original order.
                RiskScore(doc, issueList, oldIssueList);

                OfficeApiUtil.AddPageBreak(doc);

                IssuesSummary(doc, issueList, oldIssueList);

                // The external vulnerability section is added only when the builder reports scans,
                // matching the checkmark shown for that task in DiscoveryTasks.
                if (openVasBuilder.HasScans())
                {
                    OfficeApiUtil.AddPageBreak(doc);
                    ExternalVulnerabilities(doc, openVasBuilder);
                }

                // Both internal sections depend on collected computer data, so with an empty
                // ComputerList they are omitted entirely.
                if (data.ComputerList.Count > 0)
                {
                    OfficeApiUtil.AddPageBreak(doc);

                    InternalVulnerabilities(doc, data);

                    OfficeApiUtil.AddEmptyParagraph(doc, 4);

                    LocalSecurityPolicyConsistency(doc, data);
                }

                // Saving is the last step inside the try block, so a failure anywhere earlier
                // means nothing is written to outStream.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers cannot tell from the return
                // that the document was not produced.
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Sits after the try/catch, so it runs whether generation succeeded or an exception
            // was caught.
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Replaces the document's style definitions with one custom heading style plus
        /// document-wide run and paragraph defaults.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styles = new StyleDefinitions();

            // The heading style uses size 32, which under OOXML half-point sizing is 16pt, on a
            // light gray shaded band.
            var s1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, Color.LightGray);
            styles.Styles.Add(s1);

            // Defaults apply to every run that sets nothing itself: gray text at size 20 (10pt in
            // OOXML half-points) in the default font, with no space after paragraphs.
            styles.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styles.DefaultProperties.RunProperties.FontSize = 20;
            styles.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing {After = 0};

            doc.StyleDefinitions = styles;
        }

        /// <summary>
        /// Builds a paragraph style with theme major fonts and a double bottom border drawn in the
        /// same color as the text; CreateStyles registers only the shaded variant.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // The border color is the run color passed in, so the rule under the heading always
            // matches its text.
            BottomBorder paragraphBottomBorder = new BottomBorder(StandardBorderStyle.Double);
            paragraphBottomBorder.Space = 2;
            paragraphBottomBorder.Width = 4;
            paragraphBottomBorder.Color = runColor;

            style.ParagraphProperties.BottomBorder = paragraphBottomBorder;
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            Spacing paragraphSpacing = new Spacing();
            paragraphSpacing.After = 200;
            paragraphSpacing.Line = 240;
            paragraphSpacing.LineRule = LineSpacingRule.Auto;

            style.ParagraphProperties.Spacing = paragraphSpacing;

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorBidi;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }

        /// <summary>
        /// Same layout as CreateStyle, but a clear-pattern shading fill in backgroundColor replaces
        /// the bottom border. The fonts come from theme settings, and the fontName argument is not
        /// assigned to the style.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName,
            Independentsoft.Office.Word.Color runColor, Color backgroundColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // The Clear pattern lets BackgroundColor show as a solid band behind the whole
            // paragraph.
            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
            style.ParagraphProperties.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);

            Spacing paragraphSpacing = new Spacing();
            paragraphSpacing.After = 200;
            paragraphSpacing.Line = 240;
            paragraphSpacing.LineRule = LineSpacingRule.Auto;

            style.ParagraphProperties.Spacing = paragraphSpacing;

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorBidi;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }

        /// <summary>
        /// Adds the "Discovery Tasks" heading, an intro line and an eight-row table, one row per
        /// task. The first cell of each row holds a "!!checkmark-…!!" token carrying a
        /// True/False-style value.
        /// </summary>
        public static void DiscoveryTasks(WordDocument doc, SecurityAssessment data,
            NetworkAssessment.Openvas.OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Discovery Tasks"),
                "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S5", "The following discovery tasks were performed") + ":",
                HorizontalAlignmentType.Both, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Cell margins of 80 are in Dxa, twentieths of a point, so about 4pt on each side.
            Table table = new Table(StandardBorderStyle.Double);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 80);

            // Relative column widths for checkmark, task and description; they sum to 100.
            Int32[] rowWidths = new int[] { 7, 38, 55 };
            OfficeApiUtil.AddRowToTable(table, new string[] { "", IL8NHelper._getstring(category, "S6", "TASK"), IL8NHelper._getstring(category, "S7", "DESCRIPTION") },
                HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);

            // The two protocol rows both take their state from data.testports, and the
            // user-controls row below takes its state from data.testurls.
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    "!!checkmark-" + data.testports + "!!", 
                    IL8NHelper._getstring(category, "S8", "Detect System Protocol Leakage"),
                    IL8NHelper._getstring(category, "S9", "Detect protocols that should not be allowed outbound.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    "!!checkmark-" + data.testports + "!!", 
                    IL8NHelper._getstring(category, "S10", "Detect Unrestricted Protocols"),
                    IL8NHelper._getstring(category, "S11", "Detect system controls for protocols that should be allowed but restricted.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    "!!checkmark-" + data.testurls + "!!", 
                    IL8NHelper._getstring(category, "S12", "Detect User Controls"),
                    IL8NHelper._getstring(category, "S13", "Determine if controls are in place for user web browsing.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            // Wi-Fi discovery counts as performed when at least one scan is present; a null
            // wifiScans throws here and is caught by GenerateAssessmentDocument.
            Boolean wifiResults = false;
            if (wifiScans.Count > 0) wifiResults = true;
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    "!!checkmark-" + wifiResults + "!!", 
                    IL8NHelper._getstring(category, "S14", "Detect Wireless Access"),
                    IL8NHelper._getstring(category, "S15", "Detect and determine if wireless networks are available and secured.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            // The token text comes from localized strings S16/S17 (defaults "False"/"True"). The
            // initial value is always overwritten by the if/else that follows.
            string pScan = IL8NHelper._getstring(category, "S16", "False");
            if (!openVasBuilder.HasScans()) pScan = IL8NHelper._getstring(category, "S16", "False");
            else pScan = IL8NHelper._getstring(category, "S17", "True");
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    "!!checkmark-" + pScan + "!!", 
                    IL8NHelper._getstring(category, "S18", "External Security Vulnerabilities"),
                    IL8NHelper._getstring(category, "S19", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            // One value drives all three policy rows: they are checked only when computer data was
            // collected, the same condition that gates the internal sections.
            string passesPolicy = "!!checkmark-False!!";
            if (data.ComputerList.Count > 0) passesPolicy = "!!checkmark-True!!";
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    passesPolicy, 
                    IL8NHelper._getstring(category, "S20", "Network Share Permissions"),
                    IL8NHelper._getstring(category, "S21", "Document access to file system shares.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    passesPolicy, 
                    IL8NHelper._getstring(category, "S22", "Domain Security Policy"),
                    IL8NHelper._getstring(category, "S23", "Document domain computer and domain controller security policies.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);
            OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    passesPolicy, 
                    IL8NHelper._getstring(category, "S24", "Local Security Policy"),
                    IL8NHelper._getstring(category, "S25", "Document and assess consistency of local security policies.") + " "
                },
                HorizontalAlignmentType.Both, _defaultFontName, 20, false, false, rowWidths, ShadingPattern.Clear);

            doc.Body.Add(table);
        }


        /// <summary>
        /// Encodes the bitmap as JPEG into a memory buffer and disposes the bitmap, so the caller
        /// must not use bmp after this call.
        /// </summary>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Jpeg);
            byte[] arr = ms.GetBuffer();

            bmp.Dispose();
            ms.Close();

            return arr;
        }

        // The oldIssueList can be null to return no information about the old issues.
        public static List<IssueDetail> GetIssueDetails(SecurityAssessment data, OpenVasBuilder openVasBuilder,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans,
            NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            List<IssueDetail> oldIssueList)
        {
            // Enumerates every Issue.SecurityIssueType and keeps only those Issue.HasIssue reports
            // as present, in enum order. Mitigation notes from the exception worksheet are
            // attached before the check, and a previous detail of the same type is passed along
            // when oldIssueList holds one.
            List<IssueDetail> issueList = new List<IssueDetail>();

            // Maps a topic's first tag to its note. A tag only matches an issue when it equals the
            // enum value's name exactly, since the lookup below uses IssueType.ToString().
            Dictionary<string, string> issueNoteDictionary = new Dictionary<string, string>();
            if (issueExceptionWorksheet != null)
            {
                // Inside this loop, category is the worksheet Category, not the static
                // localization key of the same name.
                foreach (Category category in issueExceptionWorksheet.Categories)
                {
                    if (category.Name == "Security Assessment")
                    {
                        foreach (Topic topic in category.Topics)
                        {
                            // Topics without tags or with an empty note are skipped, and for
                            // duplicate tags the first note encountered wins.
                            if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                            {
                                string tag = topic.Tags[0];
                                if (!issueNoteDictionary.ContainsKey(tag))
                                {
                                    issueNoteDictionary.Add(tag, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> oldIssueDictionary =
                new Dictionary<Issue.SecurityIssueType, SecurityIssueDetail>();
            if (oldIssueList != null)
            {
                // The foreach casts each element to SecurityIssueDetail, so every item in
                // oldIssueList must be of that type or an InvalidCastException is thrown.
                // Duplicate types keep the first occurrence.
                foreach (SecurityIssueDetail securityIssueDetail in oldIssueList)
                {
                    if (!oldIssueDictionary.ContainsKey(securityIssueDetail.IssueType))
                    {
                        oldIssueDictionary.Add(securityIssueDetail.IssueType, securityIssueDetail);
                    }
                }
            }

            // A fresh detail is created for each enum value, so the result never holds two entries
            // of the same type.
            foreach (Issue.SecurityIssueType securityIssueType in Enum.GetValues(typeof(Issue.SecurityIssueType)))
            {
                SecurityIssueDetail securityIssueDetail = new SecurityIssueDetail();
                securityIssueDetail.IssueType = securityIssueType;

                // A non-empty MitigationReason marks the issue as mitigated; IssuesSummary then
                // leaves it out of the score total.
                if (issueNoteDictionary.ContainsKey(securityIssueDetail.IssueType.ToString()))
                {
                    securityIssueDetail.MitigationReason =
                        issueNoteDictionary[securityIssueDetail.IssueType.ToString()];
                }

                SecurityIssueDetail oldSecurityIssueDetail = null;
                if (oldIssueDictionary.ContainsKey(securityIssueDetail.IssueType))
                {
                    oldSecurityIssueDetail = oldIssueDictionary[securityIssueDetail.IssueType];
                }

                // HasIssue receives the detail by ref and may fill in its fields; the detail is
                // added only when the call returns true.
                if (Issue.HasIssue(ref securityIssueDetail, data, openVasBuilder, internalScans, wifiScans,
                        oldSecurityIssueDetail))
                {
                    issueList.Add(securityIssueDetail);
                }
            }

            return issueList;
        }

        /// <summary>
        /// Adds the "Risk Score" heading, explanatory text and a meter image for the current
        /// issues. When a previous list exists, it adds "Current" and "Previous" labels and a
        /// second meter.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "Risk Score"),
                "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S27",
                    "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") +
                " ",
                HorizontalAlignmentType.Both, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The summary sentence about critical issues appears only for a score above zero; at
            // zero an empty paragraph is written in its place.
            int riskScore = Issue.CalculateRiskScore(issueList);
            Bitmap meterImage = RiskMeterBmp.GetMeterImage(riskScore);
            string summaryText = "";
            if (riskScore > 0)
            {
                summaryText = IL8NHelper._getstring(category, "S42",
                    "Several critical issues were identified. Identified issues should be investigated and addressed according to the Management Plan.") +
                              " ";
            }

            // BmpToBytes disposes meterImage, which is not touched again after this point.
            byte[] bitmapBytes = BmpToBytes(meterImage);
            // Each meter is embedded at 380 by 120 whatever the bitmap's own size.
            DrawingObject picture = Graphics.GetPicture(bitmapBytes, 380, 120);

            // The "Current" label is added only in comparison mode, so a single-assessment report
            // shows just the meter.
            if (oldIssueList != null)
            {
                OfficeApiUtil.AddParagraph(doc, "Current", HorizontalAlignmentType.Center, _defaultFontName, 32, true,
                    false);
            }

            OfficeApiUtil.AddDrawingObject(doc, picture);

            if (oldIssueList != null)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.AddParagraph(doc, "Previous", HorizontalAlignmentType.Center, _defaultFontName, 32, true,
                    false);
                // The previous score is computed from oldIssueList the same way as the current
                // one, so both meters are on the same scale.
                int oldRiskScore = Issue.CalculateRiskScore(oldIssueList);
                Bitmap oldMeterImage = RiskMeterBmp.GetMeterImage(oldRiskScore);
                byte[] oldBitmapBytes = BmpToBytes(oldMeterImage);
                DrawingObject oldPicture = Graphics.GetPicture(oldBitmapBytes, 380, 120);

                OfficeApiUtil.AddDrawingObject(doc, oldPicture);
            }

            OfficeApiUtil.AddParagraph(doc, summaryText, HorizontalAlignmentType.Both, _defaultFontName, 22, false,
                false);

            OfficeApiUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Wraps image bytes in an inline rectangular picture of the given pixel size. The static
        /// id supplies the part name, for example "3.png", and the picture and inline IDs, then is
        /// incremented so the next picture gets a new number.
        /// </summary>
        public static DrawingObject GetPictureFromBytes(byte[] bytes, int pixelWidth, int pixelHeight)
        {
            Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture(id + ".png", bytes);

            Unit width = new Unit(pixelWidth, UnitType.Pixel);
            Unit height = new Unit(pixelHeight, UnitType.Pixel);

            Independentsoft.Office.Drawing.Offset graphicOffset = new Independentsoft.Office.Drawing.Offset(0, 0);
            Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(width, height);

            picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
            picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(graphicOffset, extents);
            picture.ID = id + "";
            picture.Name = "pic";

            picture.Stretch = new Independentsoft.Office.Drawing.Stretch();

            Inline inline = new Inline(picture);
            inline.Size = new DrawingObjectSize(width, height);
            inline.ID = id + "";
            inline.Name = "pic";
            inline.Description = "pic";

            DrawingObject drawingObject = new DrawingObject(inline);
            // Incremented only after the id has been used for the name and both IDs, so all three
            // share one value per picture.
            id++;

            return drawingObject;
        }


        /// <summary>
        /// Sorts in descending order because d2 is compared with d1: a 500 total comes before a 250
        /// total. sortPctUsed and sortFreeSpace below follow the same pattern.
        /// </summary>
        public static System.Comparison<myDisk> sortTotal = delegate(myDisk d1, myDisk d2)
        {
            return d2.total.CompareTo(d1.total);
        };

        public static System.Comparison<myDisk> sortPctUsed = delegate(myDisk d1, myDisk d2)
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };

        public static System.Comparison<myDisk> sortFreeSpace = delegate(myDisk d1, myDisk d2)
        {
            return d2.avail.CompareTo(d1.avail);
        };

        /// <summary>
        /// Sorts diskList in place by total size (largest first), then returns names like "PC1(C:)"
        /// with used and available figures for at most the first 10 disks. reverseList flips all
        /// three arrays together so they stay aligned.
        /// </summary>
        public static void SortDiskByTotal(List<myDisk> diskList, ref string[] names, ref double[] vals1,
            ref double[] vals2, bool reverseList)
        {
            List<String> nameList = new List<string>();
            List<double> valList1 = new List<double>();
            List<double> valList2 = new List<double>();
            // The ref arrays are cleared first and then always reassigned at the end, so an empty
            // diskList yields three empty arrays, not nulls.
            names = null;
            vals1 = null;
            vals2 = null;
            diskList.Sort(sortTotal);
            int x = 0;
            foreach (myDisk d in diskList)
            {
                nameList.Add(d.computer + "(" + d.drive + ")");
                valList1.Add(d.used);
                valList2.Add(d.avail);
                x++;
                // x counts disks already added, so the loop stops right after the tenth: with 25
                // disks only the 10 largest are kept.
                if (x > 9) break;
            }

            if (reverseList)
            {
                nameList.Reverse();
                valList1.Reverse();
                valList2.Reverse();
            }

            names = nameList.ToArray();
            vals1 = valList1.ToArray();
            vals2 = valList2.ToArray();
        }

        /// <summary>
        /// Same as SortDiskByTotal but ordered by percent used; vals1 holds pctUsed and vals2
        /// pctFree.
        /// </summary>
        public static void SortDiskByPctUsed(List<myDisk> diskList, ref string[] names, ref double[] vals1,
            ref double[] vals2, bool reverseList)
        {
            List<String> nameList = new List<string>();
            List<double> valList1 = new List<double>();
            List<double> valList2 = new List<double>();
            names = null;
            vals1 = null;
            vals2 = null;
            diskList.Sort(sortPctUsed);
            int x = 0;
            foreach (myDisk d in diskList)
            {
                nameList.Add(d.computer + "(" + d.drive + ")");
                valList1.Add(d.pctUsed);
                valList2.Add(d.pctFree);
                x++;
                if (x > 9) break;
            }

            if (reverseList)
            {
                nameList.Reverse();
                valList1.Reverse();
                valList2.Reverse();
            }

            names = nameList.ToArray();
            vals1 = valList1.ToArray();
            vals2 = valList2.ToArray();
        }

        /// <summary>
        /// Same as SortDiskByTotal but ordered by available space; vals1 holds avail and vals2
        /// used.
        /// </summary>
        public static void SortDiskByFreeSpace(List<myDisk> diskList, ref string[] names, ref double[] vals1,
            ref double[] vals2, bool reverseList)
        {
            List<String> nameList = new List<string>();
            List<double> valList1 = new List<double>();
            List<double> valList2 = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            diskList.Sort(sortFreeSpace);
            int x = 0;
            foreach (myDisk d in diskList)
            {
                nameList.Add(d.computer + "(" + d.drive + ")");
                valList1.Add(d.avail);
                valList2.Add(d.used);
                x++;
                if (x > 9) break;
            }

            if (reverseList)
            {
                nameList.Reverse();
                valList1.Reverse();
                valList2.Reverse();
            }

            names = nameList.ToArray();
            vals1 = valList1.ToArray();
            vals2 = valList2.ToArray();
        }

        /// <summary>
        /// Renders a horizontal bar chart of integer values, labelled "key (value)", into a new
        /// bitmap twice the requested size. The bars cycle through 16 fixed colors. The caller owns
        /// and must dispose the returned image.
        /// </summary>
        public static System.Drawing.Image GetBarChart(Dictionary<string, int> items, int w, int h, string title)
        {
            List<Color> colors = new List<Color>()
            {
                Color.Green,
                Color.Red,
                Color.Purple,
                Color.LightSkyBlue,
                Color.OrangeRed,
                Color.DarkBlue,
                Color.Orange,
                Color.Crimson,
                Color.Chocolate,
                Color.Beige,
                Color.YellowGreen,
                Color.Violet,
                Color.Cyan,
                Color.IndianRed,
                Color.LemonChiffon,
                Color.LightSeaGreen
            };

            // Drawing at double size lets the image be scaled down when embedded, keeping text
            // sharper.
            int imageWidth = w * 2;
            int imageHeight = h * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();

            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.GradientVertical;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Percentage;
            chart.XAxisSettings.LabelType = AxisLabelType.Numeric;
            chart.XAxisSettings.AxisLength = 600;

            chart.DistBtwBars = 5.0f;
            chart.YAxisSettings.DataFormat = DataFormat.YearTick;
            chart.YAxisSettings.LabelType = AxisLabelType.YLabels;
            chart.YAxisSettings.RotationAngle = 45.0f;

            chart.BorderType = BorderType.Double;
            chart.XAxisSettings.NumberFormat = NumberFormat.Normal;
            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(_defaultFontName, 10);
            chart.XAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font(_defaultFontName, 10);

            List<int> vals = new List<int>();
            List<string> xNetworks = new List<string>();
            int maxV = 0;
            // maxV starts at 0, so negative values never lower the axis limit.
            foreach (string os in items.Keys)
            {
                int percent = items[os];
                xNetworks.Add(os + " (" + percent + ")");
                vals.Add(percent);
                maxV = Math.Max(maxV, percent);
            }

            // Labels and values are reversed together so each label stays paired with its bar
            // while the plotting order flips.
            xNetworks.Reverse();
            vals.Reverse();

            MindFusion.Drawing.BrushCollection b = new MindFusion.Drawing.BrushCollection();
            foreach (Color c in colors) b.Add(new MindFusion.Drawing.SolidBrush(c));

            chart.ChartBrushes = b;

            chart.Data = vals;
            chart.YLabels = xNetworks;
            chart.YAxisSettings.MaxValue = vals.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(imageWidth, imageHeight);
            chart.XAxisSettings.MaxValue = 1.1 * maxV;
            // The axis runs to 110% of the largest value but never below 10. For example, a
            // maximum of 50 gives 55, and a maximum of 5 gives 5.5, raised to 10.
            chart.XAxisSettings.MaxValue = Math.Max(10, chart.XAxisSettings.MaxValue); // scale the width of the chart.

            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font(_defaultFontName, 24);
                chart.TitleText = title;
                chart.TitleOffset = 40f;
            }

            Bitmap bmpTest = new Bitmap(imageWidth, imageHeight);


            chart.DrawToBitmap(bmpTest, new System.Drawing.Rectangle(0, 0, imageWidth, imageHeight));

            // The chart control is disposed once it has been drawn; only the bitmap survives.
            chart.Dispose();

            return bmpTest;
        }

        /// <summary>
        /// Adds the "Issues Summary" heading, a score bar for the current issues and, when a
        /// previous list exists, a second bar, then one paragraph per issue. The issues are sorted
        /// in place with IssueDetailComparer and reversed.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList,
            List<IssueDetail> oldIssueList)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "Issues Summary"),
                "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S35",
                    "This section contains summary of issues detected during the Security Assessment. It is based on general best practices and may indicate existing issues or points of interest.") +
                " ",
                HorizontalAlignmentType.Both, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            Dictionary<string, int> scores = new Dictionary<string, int>();
            int score = 0;
            // Every element of issueList, including appended survey issues, is cast to
            // SecurityIssueDetail by this foreach.
            foreach (SecurityIssueDetail securityIssueDetail in issueList)
            {
                // Issues with a mitigation reason from the exception worksheet contribute nothing
                // to the total.
                if (!String.IsNullOrEmpty(securityIssueDetail.MitigationReason)) continue;

                int multipler = 1;
                if (securityIssueDetail.AdditionalInformationRuns.Count > 0)
                {
                    // Integer division scales the score by runs per three. With Score 10 and 6
                    // runs the issue adds 20; with 1 or 2 runs the multiplier is 0 and it adds
                    // nothing; with no runs the multiplier stays 1.
                    multipler = securityIssueDetail.AdditionalInformationRuns.Count / 3;
                }

                score += securityIssueDetail.Score * multipler;
            }

            scores.Add("Current", score);

            // The chart holds a single bar named "Current"; GetBarChart labels it "Current
            // (total)".
            System.Drawing.Image chart = GetBarChart(scores, 320, 100,
                IL8NHelper._getstring(category, "S44", "Overall Issue Score"));
            doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(chart, HorizontalAlignmentType.Both));

            // The previous total uses the same mitigation skip and multiplier rules, so the two
            // bars can be compared directly.
            if (oldIssueList != null)
            {
                OfficeApiUtil.AddEmptyParagraph(doc);
                Dictionary<string, int> oldScores = new Dictionary<string, int>();
                int oldScore = 0;
                foreach (IssueDetail securityIssueDetail in oldIssueList)
                {
                    if (!String.IsNullOrEmpty(securityIssueDetail.MitigationReason)) continue;

                    int multipler = 1;
                    if (securityIssueDetail.AdditionalInformationRuns.Count > 0)
                    {
                        multipler = securityIssueDetail.AdditionalInformationRuns.Count / 3;
                    }

                    oldScore += securityIssueDetail.Score * multipler;
                }

                oldScores.Add("Previous", oldScore);
                System.Drawing.Image oldChart = GetBarChart(oldScores, 320, 100, "Previous Issue Score");
                doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(oldChart, HorizontalAlignmentType.Both));
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            string issue = IL8NHelper._getstring(category, "S36", "Issue") + ":  ";
            // Sort then Reverse gives the reverse of the comparer's order. The caller's list is
            // reordered in place, which is why RiskScore runs first.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            // Each issue gets its own paragraph block followed by one blank paragraph.
            foreach (SecurityIssueDetail securityIssueDetail in issueList)
            {
                Issue.AddIssueParagraph(doc, securityIssueDetail, issue);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Older issue-summary path driven by the Issue.IssueType enum and raw OpenVas5 scans
        /// instead of a precomputed issue list. For each of seven checks, in a fixed order, it adds
        /// the issue paragraph, its recommendation and a blank line when HasIssue is true.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, SecurityAssessment data, OpenVas5Scan[] scans,
            Dictionary<string, WifiNetwork> wifiScans)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "Issues Summary"),
                "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S35",
                    "This section contains summary of issues detected during the Security Assessment. It is based on general best practices and may indicate existing issues or points of interest.") +
                " ",
                HorizontalAlignmentType.Both, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            string issue = IL8NHelper._getstring(category, "S36", "Issue") + ":  ";

            // This check uses SecurityExternalVulnerabilities, while the paragraph and
            // recommendation inside use ExternalVulnerabilities.
            if (Issue.HasIssue(Issue.IssueType.SecurityExternalVulnerabilities, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName,
                    Issue.IssueType.ExternalVulnerabilities);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.Leakage, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.Leakage, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName, Issue.IssueType.Leakage);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.SystemControls, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.SystemControls, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName,
                    Issue.IssueType.SystemControls);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.UserControls, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.UserControls, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName, Issue.IssueType.UserControls);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.InsecureWireless, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.InsecureWireless, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName,
                    Issue.IssueType.InsecureWireless);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.InconsistentPolicies, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.InconsistentPolicies, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName,
                    Issue.IssueType.InconsistentPolicies);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }

            if (Issue.HasIssue(Issue.IssueType.PasswordPolicies, data, scans, wifiScans))
            {
                Issue.AddIssueParagraph(doc, Issue.IssueType.PasswordPolicies, issue, data, scans, wifiScans);
                Paragraph recommendationParagraph = new Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName,
                    Issue.IssueType.PasswordPolicies);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Adds the "External Vulnerabilities" heading and delegates the body to the OpenVAS 5 or 7
        /// report helper, chosen by the builder's runtime type. Any other builder type leaves only
        /// the heading.
        /// </summary>
        public static void ExternalVulnerabilities(WordDocument doc, OpenVasBuilder openVasBuilder)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S37", "External Vulnerabilities"),
                "Heading11", _defaultFontName);
            if (openVasBuilder is OpenVas5Builder)
            {
                // GetTotals is called on the scans before AddSummary, and its return value, if
                // any, is not kept.
                OpenVas5Builder openVas5Builder = (OpenVas5Builder) openVasBuilder;
                var scans = openVas5Builder.GetScans().ToArray();
                ReportOpenVas5.GetTotals(scans.ToArray());

                // Only the OpenVAS 5 summary takes the report style, which comes from the static
                // _reportStyle set in GenerateAssessmentDocument.
                ReportOpenVas5.AddSummary(doc, scans, true, _reportStyle);
            }
            else if (openVasBuilder is OpenVas7Builder)
            {
                OpenVas7Builder openVas7Builder = (OpenVas7Builder) openVasBuilder;
                var scans = openVas7Builder.GetScans().ToArray();
                ReportOpenVas7.GetTotals(scans.ToArray());

                ReportOpenVas7.AddSummary(doc, scans, true);
            }
        }

        /// <summary>
        /// Adds the "Internal Vulnerabilities" heading and a bar chart of site-category restriction
        /// percentages embedded at 491 by 190.
        /// </summary>
        public static void InternalVulnerabilities(WordDocument doc, SecurityAssessment data)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"),
                "Heading11", _defaultFontName);
            int imageWidth = 491;
            int imageHeight = 190;
            // Which GetBarChart overload runs depends on the type this call returns: the int
            // Dictionary version or the SortedDictionary of doubles version.
            var items = data.GetSiteCategoryRestrictionPcts();

            // The bitmap is drawn at 982 by 380 because GetBarChart doubles the size, then scaled
            // back to 491 by 190 when placed.
            System.Drawing.Image chart = GetBarChart(items, imageWidth, imageHeight, "");
            doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(chart, imageWidth, imageHeight,
                HorizontalAlignmentType.Center));
        }

        /// <summary>
        /// Adds the "Local Security Policy Consistency" heading and a percentage bar chart of the
        /// policy figures, embedded at 613 by 300.
        /// </summary>
        public static void LocalSecurityPolicyConsistency(WordDocument doc, SecurityAssessment data)
        {
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"), "Heading11",
                _defaultFontName);

            Dictionary<string, int> dictionary = data.GetPolicyConsistency();

            System.Drawing.Image chart = GetReportSecurityPolicyBarChart(dictionary, 613, 300,
                IL8NHelper._getstring(category, "S40", "Policy Consistency"));
            doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(chart, 613, 300, HorizontalAlignmentType.Center));
        }


        /// <summary>
        /// Variant of GetBarChart for percentages. The value axis is fixed at 0 to 100, labels are
        /// the bare keys, and each bar gets a "value%" label on top.
        /// </summary>
        public static System.Drawing.Image GetReportSecurityPolicyBarChart(Dictionary<string, int> items, int w, int h,
            string title)
        {
            List<Color> colors = new List<Color>()
            {
                Color.Green,
                Color.Red,
                Color.Purple,
                Color.LightSkyBlue,
                Color.OrangeRed,
                Color.DarkBlue,
                Color.Orange,
                Color.Crimson,
                Color.Chocolate,
                Color.Beige,
                Color.YellowGreen,
                Color.Violet,
                Color.Cyan,
                Color.IndianRed,
                Color.LemonChiffon,
                Color.LightSeaGreen
            };

            int imageWidth = w * 2;
            int imageHeight = h * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();

            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.GradientVertical;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Percentage;
            chart.XAxisSettings.LabelType = AxisLabelType.Numeric;
            chart.XAxisSettings.AxisLength = 500;

            chart.DistBtwBars = 5.0f;
            chart.YAxisSettings.DataFormat = DataFormat.YearTick;
            chart.YAxisSettings.LabelType = AxisLabelType.YLabels;
            chart.YAxisSettings.RotationAngle = 45.0f;
            // The fixed 100 keeps charts comparable between reports; a value above 100 would run
            // past the axis end.
            chart.XAxisSettings.MaxValue = 100;

            chart.BorderType = BorderType.Double;
            chart.XAxisSettings.NumberFormat = NumberFormat.Normal;
            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font("Calibri", 10);
            chart.XAxisSettings.LabelFont = new System.Drawing.Font("Calibri", 10);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font("Calibri", 10);

            List<int> vals = new List<int>();
            List<string> xNetworks = new List<string>();
            List<string> valStr = new List<string>();
            // valStr is built in step with vals and reversed the same way, so each "%" label lines
            // up with its bar.
            foreach (string os in items.Keys)
            {
                int percent = items[os];
                xNetworks.Add(os);
                vals.Add(percent);
                valStr.Add(percent + "%");
            }

            valStr.Reverse();
            xNetworks.Reverse();
            vals.Reverse();

            MindFusion.Drawing.BrushCollection b = new MindFusion.Drawing.BrushCollection();
            foreach (Color c in colors) b.Add(new MindFusion.Drawing.SolidBrush(c));

            chart.ChartBrushes = b;

            chart.Data = vals;
            chart.YLabels = xNetworks;
            chart.YAxisSettings.MaxValue = vals.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(imageWidth, imageHeight);

            // Extra margin on one side of the plot area gives the title room; the other three
            // margins are zero.
            chart.ChartMargins = new MindFusion.Charting.Margins(0.0f, 0.0f, 30, 0.0f);

            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font("Calibri", 20);
                chart.TitleText = title;
                chart.TitleOffset = 10;
            }


            ArrayList labels = new ArrayList();
            foreach (string os in valStr)
                labels.Add(" ");
            System.Drawing.Font f = new System.Drawing.Font("Calibri", 9);
            chart.TopLabelType = MindFusion.Charting.LabelType.AxisScale;
            // Top labels come from valStr; the labels ArrayList above is filled but not passed to
            // the chart.
            chart.TopLabels.Add(valStr);
            chart.LabelFont = f;

            Bitmap bmpTest = new Bitmap(imageWidth, imageHeight);


            chart.DrawToBitmap(bmpTest, new System.Drawing.Rectangle(0, 0, imageWidth, imageHeight));
            chart.Dispose();
            return bmpTest;
        }

        /// <summary>
        /// Percentage bar chart for double values, used for tested-site restriction data. Keys
        /// arrive in SortedDictionary order, the value axis is fixed at 0 to 100, and the axis is
        /// titled "% Tested Sites Unrestricted".
        /// </summary>
        public static System.Drawing.Image GetBarChart(SortedDictionary<string, double> items, int w, int h,
            string title)
        {
            List<Color> colors = new List<Color>()
            {
                Color.Green,
                Color.Red,
                Color.Purple,
                Color.LightSkyBlue,
                Color.OrangeRed,
                Color.DarkBlue,
                Color.Orange,
                Color.Crimson,
                Color.Chocolate,
                Color.Beige,
                Color.YellowGreen,
                Color.Violet,
                Color.Cyan,
                Color.IndianRed,
                Color.LemonChiffon,
                Color.LightSeaGreen
            };

            int imageWidth = w * 2;
            int imageHeight = h * 2;
            MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();

            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.GradientVertical;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Percentage;
            chart.XAxisSettings.LabelType = AxisLabelType.Numeric;
            chart.XAxisSettings.AxisLength = 500;

            chart.DistBtwBars = 5.0f;
            chart.YAxisSettings.DataFormat = DataFormat.YearTick;
            chart.YAxisSettings.LabelType = AxisLabelType.YLabels;
            chart.YAxisSettings.RotationAngle = 45.0f;
            // Values are percentages, so the axis always spans 0 to 100 whatever the data.
            chart.XAxisSettings.MaxValue = 100;

            chart.BorderType = BorderType.Double;
            chart.XAxisSettings.NumberFormat = NumberFormat.Normal;
            int fontSize = 13;
            chart.XAxisSettings.TitleLabelFont = new System.Drawing.Font("Calibri", fontSize);
            // The title text is localized, but the leading "% " is fixed.
            chart.XAxisSettings.TitleLabel = "% " +
                                             IL8NHelper._getstring(category, "S41", "Tested Sites Unrestricted");
            chart.XAxisSettings.LabelFont = new System.Drawing.Font("Calibri", fontSize);
            chart.YAxisSettings.LabelFont = new System.Drawing.Font("Calibri", fontSize);

            List<double> vals = new List<double>();
            List<string> xNetworks = new List<string>();
            List<string> valStr = new List<string>();
            foreach (string os in items.Keys)
            {
                double percent = items[os];
                xNetworks.Add(os);
                vals.Add(percent);
                // The percent text is formatted with the thread culture set in
                // GenerateAssessmentDocument. For example, 33.3 becomes "33.3%" under en-US and
                // "33,3%" under fr-FR.
                valStr.Add(percent + "%");
            }

            valStr.Reverse();
            xNetworks.Reverse();
            vals.Reverse();

            MindFusion.Drawing.BrushCollection b = new MindFusion.Drawing.BrushCollection();
            foreach (Color c in colors) b.Add(new MindFusion.Drawing.SolidBrush(c));

            chart.ChartBrushes = b;

            chart.Data = vals;
            chart.YLabels = xNetworks;
            chart.YAxisSettings.MaxValue = vals.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(imageWidth, imageHeight);

            chart.ChartMargins = new MindFusion.Charting.Margins(0.0f, 0.0f, 30, 0.0f);

            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleFont = new System.Drawing.Font("Calibri", 20);
                chart.TitleText = title;
                chart.TitleOffset = 10;
            }


            ArrayList labels = new ArrayList();
            foreach (string os in valStr)
                labels.Add(" ");
            // Top labels use a font two points smaller than the axis labels, 11 against 13.
            System.Drawing.Font f = new System.Drawing.Font("Calibri", fontSize - 2);
            chart.TopLabelType = MindFusion.Charting.LabelType.AxisScale;
            chart.TopLabels.Add(valStr);
            chart.LabelFont = f;

            Bitmap bmpTest = new Bitmap(imageWidth, imageHeight);


            chart.DrawToBitmap(bmpTest, new System.Drawing.Rectangle(0, 0, imageWidth, imageHeight));
            chart.Dispose();

            return bmpTest;
        }
    }
}
