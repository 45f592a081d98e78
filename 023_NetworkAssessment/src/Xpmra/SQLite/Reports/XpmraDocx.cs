/*
 * Builds a portrait Word report that rates how ready each XP computer is for an upgrade, using the
 * Independentsoft Word API for layout and a MindFusion pie chart for the summary graphic. Both
 * public wrappers call GenerateXpmraDocument, which works in these steps: switch the thread
 * culture to the assessment's culture, create the styles and the bullet numbering, write the fixed
 * introductory text, build a Readiness from the data, then pass that Readiness to the summary,
 * detail, application and driver sections in that order before saving. Every section reads the
 * same Readiness lists, and those lists are sorted in place by computer name as they are rendered.
 * The report style and the alternate row colour are held in static fields that each call
 * overwrites, so every generation in the process shares one copy of them.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Xpmra.Data;
using NetworkAssessment.Xpmra.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Readiness = NetworkAssessment.Xpmra.SQLite.Data.Readiness;

namespace NetworkAssessment.Xpmra.SQLite.Reports
{
    /// <summary>
    /// Static members only. The class keeps no instance state, and its static fields act as
    /// report-wide settings; GenerateXpmraDocument replaces two of them at the start of every run.
    /// </summary>
    public class XpmraDocx
    {
        /// <summary>
        /// Passed as the category to every IL8NHelper._getstring call in this class, together with
        /// a key from S1 to S58 and the English text given as the third argument.
        /// </summary>
        static string category = "XpmraDocx";

        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Hex RGB string. It is replaced by the report style's alternate row colour at the start
        /// of each GenerateXpmraDocument call, so the value written here only holds until the first
        /// run.
        /// </summary>
        public static String alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static String domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Dark gray (89, 89, 89). CreateStyles makes it the default run colour for body text,
        /// while _black colours the Heading21 and Heading31 styles.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Bitmap imageSc = Properties.Resources.seccenter;
        public static Bitmap imageSv = Properties.Resources.wservices2;
        public static int tableFontSize = 20;
        /// <summary>
        /// Assigned from the caller's style at the start of each run and then read by the header,
        /// footer and cover steps. Because it is static, it is one value for the whole process
        /// rather than one per call.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into a MemoryStream and copies out its contents. GenerateXpmraDocument catches
        /// its own exceptions, so a failure returns whatever had been written by then; that is an
        /// empty array when the error came before doc.Save.
        /// </summary>
        public static byte[] GenerateXpmraDocumentBytes(IReportStyle reportStyle, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            MemoryStream ms = new MemoryStream();
            XpmraDocx.GenerateXpmraDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before anything is
        /// written. The using block closes the stream even when generation fails, which can leave
        /// behind an empty file.
        /// </summary>
        public static void GenerateXpmraDocumentFile(string fileName, IReportStyle reportStyle, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create))
            {
                XpmraDocx.GenerateXpmraDocument(reportStyle, fileStream, data);
            }
        }

        /// <summary>
        /// Drives the whole report: it sets the culture, prepares the shared style state, writes
        /// the cover and the front matter, then the four data sections, and saves to outStream.
        /// Exceptions are written to the console instead of being thrown, and the caller's thread
        /// culture is restored afterwards in every case.
        /// </summary>
        public static void GenerateXpmraDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessment.SQLite.Data.AssessmentData data)
        {
            // Captured before the try so it can be put back after the catch. Everything inside the
            // try, including the ToUpper filters, the date parsing and the string sorting in later
            // sections, runs under the assessment's culture.
            System.Globalization.CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            try
            {
                // A null or empty culture name falls back to en-US. A name that CultureInfo does
                // not recognise throws; the catch below absorbs that exception, so no document
                // gets saved.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These two assignments change the caller's style object and remain in effect
                // after the call returns. They are made before the headers and the cover are
                // produced from that style.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81;
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                // Margins and the portrait page size go on a single section that becomes the body
                // section, so the whole document shares this page layout.
                var margins = OfficeWordAPIUtil.Margins;
                var docSection = new Independentsoft.Office.Word.Sections.Section();
                docSection.PageMargins = margins;
                docSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = docSection;

                // Must run before any paragraph that names Heading11 is added. CreateListStyle
                // then installs the bullet numbering whose instance ID is 1.
                CreateStyles(doc);
                CreateListStyle(doc);

                // Key S1 supplies both the header title and the second report-name line, so one
                // translation of S1 changes both places.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis"),
                        IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { 
                    IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment"),
                    IL8N.IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis")
                };
                // The cover table follows directly after ReportName is filled, and a page break
                // separates the cover from the introduction.
                _reportStyle.AddCoverTable(doc);
                OfficeApiUtil.AddPageBreak(doc);
                
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Heading11 is one of the styles CreateStyles registered above; a style name that
                // was never registered would get no heading formatting.
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "About this Report"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // The four introductory paragraphs are fixed texts under keys S5 to S8 and share
                // the same font and size-22 arguments. An empty paragraph follows each of the
                // first three, and a page break follows the last.
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "On April 8, 2014, Microsoft will end its support of the Windows XP operating system.  "
                    + "This report is designed to help you identify and determine which systems are incompatible and must be replaced, or ready for migration "
                    + "from Windows XP to Windows 8.1.  The move to Windows 8.1 is the preferred upgrade path from Microsoft, but you may opt for other "
                    + "solutions."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "To be ready for Windows 8.1, an XP box must meet the Minimum System Requirements for Windows 8.1.  To ensure full "
                    + "compatibility, application and driver compatibility should be evaluated or, at least, minimally documented.  While it is "
                    + "expected that Microsoft will support its drivers compatibility moving forward, there is no guarantee that any other application or device "
                    + "vendor will ensure the same.  The lists are provided as a convenient way to assemble the information for review and further evaluation."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "The XP Migration Readiness Analysis is based on information gathered by the Network Detective Data Collector.  On Active Directory domains, only currently active computers that have connected to the domain at least once within the last 30 days are scanned.  Readiness is determined by comparing the collected information to the minimum "
                    + "system requirements for Windows 8.1 established by Microsoft.  Even when meeting the minimum requirements, other factors can lead "
                    + "to incompatibility.  For this reason, the report should be used as a preliminary guide in classifying computers for possible upgrade "
                    + "and further evaluation may be required."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "In the report you may receive a \"?\" or \"-\" for the overall assessment or "
                    + "for an individual component.  A \"-\" indicates that the automated scan detected an XP computer, but was unable to read any data "
                    + "from the machine.  A \"?\" indicates that an accurate assessment could not be made because some information needed for the "
                    + "assessment was not available.  Factors preventing a full scan include personal firewalls, WMI turned off or restricted, as well "
                    + "as certain hardware components that are unable to provide required information.  To enrich the report output, you may want to "
                    + "consider checking some of these issues and making changes to system and computer settings when possible."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                OfficeApiUtil.AddPageBreak(doc);

                // Every section below reads this Readiness object, so the assessment must run
                // before any of them. The assessment's run date is the only argument it receives
                // here.
                Readiness readiness = new Readiness(data);
                readiness.AssessReadiness(data.runDate);


                // Section order: the summary and the detail run on from each other, and the
                // application and driver lists each start on a new page. AddReadinessSummary also
                // ends with its own page break.
                AddReadinessSummary(doc, data, readiness);
                AddReadinessDetail(doc, data, readiness);
                OfficeApiUtil.AddPageBreak(doc);

                AddApplicationCompatibility(doc, data, readiness);
                OfficeApiUtil.AddPageBreak(doc);

                AddDriverCompatibility(doc, data, readiness);

                // Reached only when every section succeeded; an exception anywhere above skips the
                // save completely.
                doc.Save(outStream);
            }
            catch (Exception exc) { System.Console.WriteLine(exc.ToString()); }
            Thread.CurrentThread.CurrentCulture = ci;
        }


        /// <summary>
        /// Replaces the document's numbering definitions with a single bullet list: abstract
        /// numbering 1 with six levels, referenced by numbering instance 1. Level 0 uses a filled
        /// circle and levels 1 to 5 use an "o". Left indents grow by 720 per level, giving 720,
        /// 1440, 2160, 2880, 3600 and 4320. Each level has a 360 hanging indent, so the bullet sits
        /// left of the text that wraps under it.
        /// </summary>
        public static void CreateListStyle(Independentsoft.Office.Word.WordDocument doc)
        {
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection nums = doc.NumberingDefinitions.Numberings;

            // AbstractNumberingID must equal the list.ID assigned below; otherwise paragraphs that
            // use numbering 1 would refer to no definition.
            NumberingDefinitionInstance num = new NumberingDefinitionInstance() { AbstractNumberingID = 1, ID = 1 };

            // WordprocessingML measures indents in twentieths of a point, so each step of 720 is
            // half an inch.
            int levelIndent = 720;
            int hangingIndent = 720;


            NumberingLevel level0 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 0 };
            level0.Text = new NumberingLevelText("●");
            level0.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };
            // Advances after each level so the next level starts one step further right.
            levelIndent += hangingIndent;

            NumberingLevel level1 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 1 };
            level1.Text = new NumberingLevelText("o");
            level1.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };
            levelIndent += hangingIndent;

            NumberingLevel level2 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 2 };
            level2.Text = new NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };
            levelIndent += hangingIndent;

            NumberingLevel level3 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 3 };
            level3.Text = new NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };
            levelIndent += hangingIndent;

            NumberingLevel level4 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 4 };
            level4.Text = new NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };
            levelIndent += hangingIndent;


            // The last level does not advance the indent, since no level follows it.
            NumberingLevel level5 = new NumberingLevel() { Format = NumberingFormat.Bullet, Level = 5 };
            level5.Text = new NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Indentation() { Left = levelIndent, Hanging = 360 };

            AbstractNumbering list = new AbstractNumbering();

            list.Levels.Add(level0);
            list.Levels.Add(level1);
            list.Levels.Add(level2);
            list.Levels.Add(level3);
            list.Levels.Add(level4);
            list.Levels.Add(level5);

            list.ID = 1;

            // The instance and the abstract definition are added as a pair; levels are attached to
            // the abstract definition, not to the instance.
            doc.NumberingDefinitions.Numberings.Add(num);
            doc.NumberingDefinitions.AbstractNumberings.Add(list);
        }

        /// <summary>
        /// Builds a fresh style set with three paragraph styles, Heading11, Heading21 and
        /// Heading31, plus document defaults of gray size-20 text with no space after paragraphs.
        /// Assigning it at the end replaces any StyleDefinitions the document already had.
        /// </summary>
        public static void CreateStyles(Independentsoft.Office.Word.WordDocument doc)
        {
            StyleDefinitions sd = new StyleDefinitions();


            // Blue used as the text colour of Heading11. That style's paragraph shading is white,
            // passed as the last argument.
            Independentsoft.Office.Word.Color color1 = new Independentsoft.Office.Word.Color(Color.FromArgb(54, 95, 145));

            Independentsoft.Office.Word.Styles.Style style = CreateStyleWithBackground("Heading11", 28, _defaultFontName, color1, Color.White);

            sd.Styles.Add(style);

            // Heading21 has black text on light gray shading; Heading31 is built with CreateStyle,
            // which draws a bottom border in its text colour.
            var style2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, Color.LightGray);
            sd.Styles.Add(style2);
            var style3 = CreateStyle("Heading31", 16, _black);
            sd.Styles.Add(style3);

            // These defaults apply to any run or paragraph that sets no value of its own: gray
            // text at size 20 and zero space after. Body paragraphs therefore sit close together,
            // while the heading styles add After = 200.
            sd.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            sd.DefaultProperties.RunProperties.FontSize = 20;
            sd.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            sd.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };

            doc.StyleDefinitions = sd;
        }

        /// <summary>
        /// Makes a paragraph style whose bottom border and text share runColor, with theme major
        /// fonts plus the default font name for ASCII text. Only Heading31 is built with this
        /// method here.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();

            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // Thin single line under the paragraph. In WordprocessingML the border Space is in
            // points and the Width is in eighths of a point, so this border sits 2 points below
            // the text and is half a point thick.
            BottomBorder bb = new BottomBorder(StandardBorderStyle.BasicThinLine);
            bb.Space = 2;
            bb.Width = 4;
            bb.Color = runColor;
            style.ParagraphProperties.BottomBorder = bb;
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;

            Spacing sp = new Spacing();
            // After = 200 twentieths of a point puts 10 points below each heading. Line = 240 with
            // the Auto rule means single line spacing.
            sp.After = 200;
            sp.Line = 240;
            sp.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = sp;

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            // Sizes are in half-points, as in WordprocessingML. The 16 passed for Heading31
            // therefore gives 8-point text, and the 28 for Heading11 gives 14 points.
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            style.RunProperties.Fonts.AsciiFont = _defaultFontName;
            return style;
        }

        /// <summary>
        /// Works like CreateStyle, but shades the whole paragraph with backgroundColor instead of
        /// drawing a bottom border. Heading11 and Heading21 are built with it.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
        {
            Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();

            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            style.ParagraphProperties.Shading = new Shading(ShadingPattern.None) { BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor) };

            Spacing sp = new Spacing();
            sp.After = 200;
            sp.Line = 240;
            sp.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = sp;

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }


        /// <summary>
        /// Adds a four-row, two-column figures table at 80 percent of the page width. The rows give
        /// the upgrade candidates, the XP computers found, all computers found, and the computers
        /// that could not be scanned. Labels sit in the first column with white text on blue
        /// shading, and the counts are centred in the second column.
        /// </summary>
        private static void AddReadinessSummaryTable(WordDocument doc, Readiness readiness)
        {
            Table table = new Table(StandardBorderStyle.BasicThinLine);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 80);

            // Column shares sum to 100: 80 for the label and 20 for the count.
            int[] column1Widths = new int[] { 80, 20 };

            // Each bucket is counted only when its key exists, so a missing key adds nothing. For
            // example, 3 Excellent plus 5 VeryGood gives 8.
            int excellentAndVeryGood = 0;
            if (readiness.ReadinessDictionary.ContainsKey(ComputerReadiness.XpReadiness.Excellent))
            {
                excellentAndVeryGood += readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent].Count;
            }
            if (readiness.ReadinessDictionary.ContainsKey(ComputerReadiness.XpReadiness.VeryGood))
            {
                excellentAndVeryGood += readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood].Count;
            }
          

            // Size 36 and the true flag set this headline row apart from the size-24 rows below;
            // its first cell also receives a second paragraph.
            Row eRow = OfficeApiUtil.AddRowToTable(table, new string[] { "# " + IL8NHelper._getstring(category, "S9", "XP Computers Upgrade Candidates"), excellentAndVeryGood.ToString() ?? "" },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 36, true, false, column1Widths, ShadingPattern.None);

            try
            {
                // Content[0] is taken to be the first cell. If the cast or the add throws, the
                // error is logged and only the sub-caption is lost; the row itself stays in the
                // table.
                var cell = (Independentsoft.Office.Word.Tables.Cell)eRow.Content[0];
                cell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S10","(Very Good / Excellent Candidates)"),
                    HorizontalAlignmentType.Left, _defaultFontName, 24, true, false));
            }
            catch (Exception exc) { ReportLogger.Log("Error adding cell: " + exc); }

            Row rtemp = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S11", "Total XP Computers Discovered"), readiness.XpComputers.Count.ToString() ?? "" },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 24, false, false, column1Widths, ShadingPattern.None);

            Row vgRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S12", "Total Computers Discovered"), readiness.TotalComputersDiscovered.ToString() ?? "" },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 24, false, false, column1Widths, ShadingPattern.None);

            Row oRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S13", "Unable to Scan (# computers)"), readiness.UnableToScan.ToString() ?? "" },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 24, false, false, column1Widths, ShadingPattern.None);


            // Text colour and shading are applied to column 0 only, after all rows exist. The
            // headline row gets the darker blue (84, 141, 212) and the other three rows a lighter
            // blue.
            OfficeApiUtil.SetCellTextColor(eRow, 0, Color.White );
            OfficeApiUtil.SetCellTextColor(vgRow, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(rtemp, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(oRow, 0, Color.White );

            OfficeApiUtil.SetCellShade(eRow, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(vgRow, 0, Color.FromArgb(141, 179, 226));
            OfficeApiUtil.SetCellShade(rtemp, 0, Color.FromArgb(141, 179, 226));
            OfficeApiUtil.SetCellShade(oRow, 0, Color.FromArgb(141, 179, 226));

            doc.Body.Add(table);
        }

        /// <summary>
        /// Returns one colour for each category with a non-zero count, in the fixed order
        /// Excellent, Very Good, Good, Fair, Poor, Unable to Assess. All six keys must be present,
        /// or the dictionary indexer throws KeyNotFoundException. GetPieChart needs this order to
        /// match the order in which it meets the non-zero entries, so that brush n colours slice n.
        /// </summary>
        private static List<Color> GetColorList(Dictionary<String, int> contributingFactors)
        {
            List<Color> colors = new List<Color>();
            if (contributingFactors["Excellent"] > 0)
            {
                colors.Add(Color.FromArgb(0,180,0));
            }
            if (contributingFactors["Very Good"] > 0)
            {
                colors.Add(Color.FromArgb(130, 255, 130));
            }
            if (contributingFactors["Good"] > 0)
            {
                colors.Add(Color.White);
            }
            if (contributingFactors["Fair"] > 0)
            {
                colors.Add(Color.FromArgb(200, 200, 200));
            }
            if (contributingFactors["Poor"] > 0)
            {
                colors.Add(Color.FromArgb(95, 95, 95) );
            }
            if (contributingFactors["Unable to Assess"] > 0)
            {
                colors.Add(Color.FromArgb(200, 255, 255));
            }

            return colors;
        }


        /// <summary>
        /// Draws a 3D pie of the category counts into a bitmap. Zero categories are left out of the
        /// data and the legend, and GetColorList leaves out their colours, so slices, labels and
        /// brushes stay aligned by index. For example, counts of Excellent 2, Very Good 0, Good 3,
        /// Fair 1, Poor 4 and Unable to Assess 0 give a total of 10, slices 0.2, 0.3, 0.1 and 0.4,
        /// legend lines "Excellent (2)", "Good (3)", "Fair (1)" and "Poor (4)", and the title
        /// suffix " (10)".
        /// </summary>
        public static Image GetPieChart(Dictionary<String, int> contributingFactors, String title, int w, int h)
        {
            List<Color> colors = GetColorList(contributingFactors);

            // Sum of all counts, zero counts included. When it is 0, every entry is skipped below,
            // so no division takes place and the pie has no data.
            int total = 0;
            foreach (int i in contributingFactors.Values)
            {
                total += i;
            }

            MindFusion.Charting.WinForms.PieChart pie = new MindFusion.Charting.WinForms.PieChart();
            pie.PieType = MindFusion.Charting.PieType.Pie3D;
            pie.BackColor = Color.White;
            
            pie.LegendWidth = 400;
            pie.LegendBorderMargin = 5;
            pie.ResizeType = MindFusion.Charting.WinForms.ResizeType.DynamicResize;

            List<double> pieData = new List<double>();
            List<String> legendText = new List<String>();
            List<double> pieLabels = new List<double>();
            double sum = 0;
            Dictionary<String, double> truncatedFactors = new Dictionary<String, double>();

            // Each slice is that category's fraction of the total, and the legend shows the
            // category's raw count in parentheses.
            foreach (String key in contributingFactors.Keys)
            {
                if (contributingFactors[key] == 0)
                    continue;
                double temp = (double)contributingFactors[key] / total;
                pieData.Add(temp);
                double s = Math.Round(temp, 3);

                truncatedFactors[key] = s;

                legendText.Add(key + " (" + contributingFactors[key] + ")");
            }
            foreach (String key in truncatedFactors.Keys)
            {
                double slice = truncatedFactors[key];
                sum += slice;
                if (sum > 1)
                {
                    slice -= (sum - 1);
                }
            }

            // Brushes are added in the same order as GetColorList returned the colours, which is
            // the order of the slices in pieData.
            MindFusion.Drawing.BrushCollection bc = new MindFusion.Drawing.BrushCollection();

            foreach (Color color in colors)
            {
                bc.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            pie.ChartBrushes = bc;

            pie.Data = pieData;
            pie.LegendLabels = legendText;



            // Walks backwards so that RemoveAt does not shift entries not yet checked. Data,
            // labels and brushes lose the same index together, which keeps them aligned.
            for (int i = pie.Data.Count - 1; i >= 0; i--)
            {
                if ((double)pie.Data[i] == 0)
                {
                    pie.Data.RemoveAt(i);
                    pie.LegendLabels.RemoveAt(i);
                    pie.ChartBrushes.RemoveAt(i);
                }
            }

            // Outer labels are cleared; the legend on the right carries the category names and
            // counts.
            pie.OuterLabels.Clear();

            pie.FontName = _defaultFontName;
            pie.LegendFont = new Font(_defaultFontName, 14);
            pie.LegendPosition = MindFusion.Charting.Position.Right;

            pie.RadiusLength = 200;
            pie.BorderType = MindFusion.Charting.WinForms.BorderType.Etched;



            // A null or empty title leaves the chart without a title, so the total is not shown at
            // all.
            if (!String.IsNullOrEmpty(title))
            {
                pie.TitleText = title + " (" + total + ")";

                pie.TitleFont = new Font(_defaultFontName, 24);
                pie.TitleOffset = 40;
            }


            // The chart and the bitmap are twice each requested dimension: 320 by 320 becomes 640
            // by 640, while the caller still passes 320 to the image paragraph.
            int w2 = w * 2;
            int h2 = h * 2;

            pie.Size = new Size(w2, h2);
            Bitmap bmp = new Bitmap(w2, h2);

            // Draw chart to the bitmap
            pie.DrawToBitmap(bmp, new Rectangle(0, 0, w2, h2));
            // The chart control is disposed once it has drawn itself; the bitmap goes back to the
            // caller and is not disposed here.
            pie.Dispose();

            return bmp;

        }


		/// <summary>
		/// Adds a one-row, five-cell key at full page width that pairs each readiness icon, drawn
		/// at 16 by 16, with its translated name, ordered from Poor to Excellent. Unknown readiness
		/// has no icon and therefore no entry; the tables show it as "-" or "?".
		/// </summary>
		private static void AddLegendTable(WordDocument doc)
		{
			// Five equal columns of 20 that sum to 100, one per readiness level.
			int[] column1Widths = new int[] { 20, 20, 20, 20, 20 };

			Table legendTable = new Table(StandardBorderStyle.Grid2Accent2);
            legendTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            Paragraph poor = new Paragraph();
            Paragraph fair = new Paragraph();
            Paragraph good = new Paragraph();
            Paragraph veryGood = new Paragraph();
            Paragraph excellent = new Paragraph();

            Run poorImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.xpmra_Poor, 16, 16, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run poorRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S14","Poor"), _defaultFontName, 22, false, false);
            poor.Add(poorImage);
            poor.Add(poorRun);

            Run fairImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.xpmra_Fair, 16, 16, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run fairRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S15","Fair"), _defaultFontName, 22, false, false);
            fair.Add(fairImage);
            fair.Add(fairRun);

            Run goodImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.xpmra_Good, 16, 16, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run goodRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S16","Good"), _defaultFontName, 22, false, false);
            good.Add(goodImage);
            good.Add(goodRun);

            Run veryGoodImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.xpmra_Very_Good, 16, 16, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run veryGoodRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S17","Very Good"), _defaultFontName, 22, false, false);
            veryGood.Add(veryGoodImage);
            veryGood.Add(veryGoodRun);

            Run excellentImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.xpmra_Excellent, 16, 16, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run excellentRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S18","Excellent"), _defaultFontName, 22, false, false);
            excellent.Add(excellentImage);
            excellent.Add(excellentRun);

            OfficeApiUtil.AddRowToTable(legendTable, new Paragraph[] { poor, fair, good, veryGood, excellent },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                _defaultFontName, 22, false, false, column1Widths, ShadingPattern.None);

            doc.Body.Add(legendTable);
        }

        /// <summary>
        /// Builds the six-category count dictionary and renders it as one centred 320 by 320 pie
        /// chart inside a single-cell, full-width table. Unlike AddReadinessSummaryTable, it
        /// indexes all six ReadinessDictionary keys directly, so each of those keys must exist.
        /// </summary>
        private static void AddReadinessSummaryPieCharts(WordDocument doc, Readiness readiness)
        {
            Dictionary<String,int> data = new Dictionary<string,int>();

            // GetColorList looks up these exact English key strings, so they stay untranslated
            // while the chart title is localised. The insertion order here matches the order
            // GetColorList tests.
            data.Add("Excellent", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent].Count);
            data.Add("Very Good", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood].Count);
            data.Add("Good", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Good].Count);
            data.Add("Fair", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Fair].Count);
            data.Add("Poor", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Poor].Count);
            data.Add("Unable to Assess", readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Unknown].Count);

            int imageWidth = 320;
            int imageHeight = 320;
            Independentsoft.Office.Word.Paragraph pieChartParagraph = OfficeApiUtil.GetParagraphFromImage(XpmraDocx.GetPieChart(data, IL8NHelper._getstring(category, "S19","XP Computer Upgrade Readiness"), imageWidth, imageHeight), imageWidth, imageHeight, HorizontalAlignmentType.Center);
            
            // A single column taking 100 percent of the width holds only the chart paragraph.
            int[] column1Widths = new int[] { 100 };

            Table referenceTable = new Table(StandardBorderStyle.Grid2Accent2);
            referenceTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            OfficeApiUtil.AddRowToTable(referenceTable, new Paragraph[] { pieChartParagraph },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Center },
                _defaultFontName, 22, false, false, column1Widths, ShadingPattern.None);

            doc.Body.Add(referenceTable);
        }

        /// <summary>
        /// Returns a paragraph for one readiness value. Unknown becomes the given character as
        /// size-32 text, while Excellent, VeryGood, Good, Fair and Poor each map to their own 20 by
        /// 20 PNG icon, centred. The caller chooses the character: the summary table passes "-" and
        /// the detail view passes "?".
        /// </summary>
        private static Paragraph GetReadinessGlyphParagraph(ComputerReadiness.XpReadiness xpReadiness, String unknownCharacter)
        {
            int xpmraImageWidth = 20;
            int xpmraImageHeight = 20;

            System.Drawing.Image img = null;
            Paragraph readinessParagraph = null;
            if (xpReadiness == ComputerReadiness.XpReadiness.Unknown)
            {
                readinessParagraph = OfficeApiUtil.CreateParagraph(unknownCharacter, HorizontalAlignmentType.Left, _defaultFontName, 32, true, false);
            }
            else
            {
                if (xpReadiness == ComputerReadiness.XpReadiness.Excellent)
                {
                    img = Properties.Resources.xpmra_Excellent;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.VeryGood)
                {
                    img = Properties.Resources.xpmra_Very_Good;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Good)
                {
                    img = Properties.Resources.xpmra_Good;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Fair)
                {
                    img = Properties.Resources.xpmra_Fair;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Poor)
                {
                    img = Properties.Resources.xpmra_Poor;
                }
                readinessParagraph = OfficeApiUtil.GetParagraphFromImage(img, xpmraImageWidth, xpmraImageHeight, HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
            }

            return readinessParagraph;
        }
        /// <summary>
        /// Run form of GetReadinessGlyphParagraph, used to place the icon inline before other text
        /// in the detail header. Here Unknown always becomes "?" and the image is left-aligned.
        /// </summary>
        private static Run GetReadinessGlyphRun(ComputerReadiness.XpReadiness xpReadiness)
        {
            int xpmraImageWidth = 20;
            int xpmraImageHeight = 20;

            System.Drawing.Image img = null;
            Run readinessRun = null;
            if (xpReadiness == ComputerReadiness.XpReadiness.Unknown)
            {
                readinessRun = OfficeApiUtil.CreateRun("?", _defaultFontName, 32, true, false);
            }
            else
            {
                if (xpReadiness == ComputerReadiness.XpReadiness.Excellent)
                {
                    img = Properties.Resources.xpmra_Excellent;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.VeryGood)
                {
                    img = Properties.Resources.xpmra_Very_Good;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Good)
                {
                    img = Properties.Resources.xpmra_Good;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Fair)
                {
                    img = Properties.Resources.xpmra_Fair;
                }
                else if (xpReadiness == ComputerReadiness.XpReadiness.Poor)
                {
                    img = Properties.Resources.xpmra_Poor;
                }

                readinessRun = OfficeApiUtil.GetRunFromImage(img, xpmraImageWidth, xpmraImageHeight, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            }

            return readinessRun;
        }

        /// <summary>
        /// Counts the computer's applications that pass the same name test as the application
        /// compatibility section and returns the count as text for a table cell. A name containing
        /// OFFICE is always counted; any other name is counted only if it contains neither of the
        /// other two words in the test. Keep this test in step with the one in
        /// AddApplicationCompatibility so that the per-computer counts agree with the listed
        /// applications.
        /// </summary>
        private static string GetNonWindowsApplications(Computer c)
        {
            string rval = string.Empty;
            int i = 0;
            foreach (Application ai in c.Applications)
            {
                // ToUpper makes the match case-insensitive under the current culture, which
                // GenerateXpmraDocument has set from the assessment.
                string appName = ai.Name.ToUpper();
                if (appName.Contains("OFFICE") || (!appName.Contains("MICROSOFT") && !appName.Contains("WINDOWS")))
                {
                    i++;
                }
            }
            rval = i.ToString() ?? "";
            return rval;
        }
        /// <summary>
        /// Appends one five-cell row for a computer: name, IP addresses, OS value, the count of
        /// applications that pass the name test, and the overall readiness glyph with "-" for
        /// Unknown. The widths 34/17/17/16/16 must match the header row's array in
        /// AddReadinessSummaryComputersTable, or the columns would not line up.
        /// </summary>
        private static Row AddReadinessSummaryComputersTableRow(Table table, ComputerReadiness computerReadiness)
        {
            int[] column1Widths = new int[] { 34, 17, 17, 16, 16 };

            Computer computer = computerReadiness.Computer;
            Paragraph computerNameParagraph = OfficeApiUtil.CreateParagraph(computer.Name,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            Paragraph ipAddressParagraph = OfficeApiUtil.CreateParagraph(computer.IpAddresses,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            Paragraph osVersionParagraph = OfficeApiUtil.CreateParagraph(computer.osBestValue,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            Paragraph nonWinApplicationCountParagraph = OfficeApiUtil.CreateParagraph(GetNonWindowsApplications(computer),
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            Paragraph overallReadinessParagraph = GetReadinessGlyphParagraph(computerReadiness.GetXpReadiness(), "-");
            // The glyph paragraph is centred both ways inside its cell, on top of the centring set
            // when the glyph was created.
            overallReadinessParagraph.VerticalTextAlignment = VerticalTextAlignment.Center;
            overallReadinessParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;


            Row row = OfficeApiUtil.AddRowToTable(table, new Paragraph[] { 
                computerNameParagraph, 
                ipAddressParagraph,
                osVersionParagraph,
                nonWinApplicationCountParagraph,
                overallReadinessParagraph
            },
                   new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 22, true, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
            // All four borders are switched on. The AtLeast rule makes 400 a minimum height, and
            // the row still grows when its text wraps.
            OfficeApiUtil.SetRowBorders(row, true, true, true, true);

            row.Height = new RowHeight(HeightRule.AtLeast, 400);
            return row;
        }

        /// <summary>
        /// Adds the per-computer summary table: a blue header row, then computers grouped by
        /// readiness from Excellent to Unknown, with each group sorted by name. The sort changes
        /// the lists inside ReadinessDictionary, so later sections receive them already in name
        /// order. When there are no computers, one spanning row says that none were detected.
        /// </summary>
        public static void AddReadinessSummaryComputersTable(WordDocument doc, Readiness readiness)
        {
            Table table = new Table(StandardBorderStyle.Grid2Accent2);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            int[] column1Widths = new int[] { 34, 17, 17, 16, 16 };

            // Table Header Row
            Row tableHeaderRow = OfficeApiUtil.AddRowToTable(table, new string[] { 
                IL8NHelper._getstring(category, "S20", "Computer Name"),
                IL8NHelper._getstring(category, "S21", "IP Address(es)"),
                IL8NHelper._getstring(category, "S22", "OS Version"),
                IL8NHelper._getstring(category, "S23", "Non-Windows Applications"),
                IL8NHelper._getstring(category, "S24", "Readiness") },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Center },
                _defaultFontName, 22, true, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
            // Header = False means the row is not marked to repeat at the top of each page the
            // table runs onto.
            tableHeaderRow.Header = ExtendedBoolean.False;
            OfficeApiUtil.SetRowBorders(tableHeaderRow, true, true, true, true);

            OfficeApiUtil.SetCellTextColor(tableHeaderRow, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(tableHeaderRow, 1, Color.White);
            OfficeApiUtil.SetCellTextColor(tableHeaderRow, 2, Color.White);
            OfficeApiUtil.SetCellTextColor(tableHeaderRow, 3, Color.White);
            OfficeApiUtil.SetCellTextColor(tableHeaderRow, 4, Color.White);

            OfficeApiUtil.SetCellShade(tableHeaderRow, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(tableHeaderRow, 1, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(tableHeaderRow, 2, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(tableHeaderRow, 3, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(tableHeaderRow, 4, Color.FromArgb(84, 141, 212));

            List<String> uniqueSortedComputerKeys = new List<String>();

            // Direct indexing requires every readiness key to exist in ReadinessDictionary, as in
            // the pie chart method; each of the six groups below follows the same sort-then-append
            // pattern.
            var computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Excellent];

            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness crz in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, crz);
            }

            computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.VeryGood];
            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness crz in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, crz);
            }

            computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Good];
            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness cr in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, cr);
            }

            computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Fair];
            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness cr in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, cr);
            }

            computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Poor];
            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness cr in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, cr);
            }

            computerList = readiness.ReadinessDictionary[ComputerReadiness.XpReadiness.Unknown];
            computerList.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness cr in computerList)
            {
                AddReadinessSummaryComputersTableRow(table, cr);
            }

            // Widths of the application count column and the name column are overridden after all
            // rows exist, on top of the percentage shares used when the rows were built.
            OfficeApiUtil.SetColumnWidthPoints(table, 3, 1080);
            OfficeApiUtil.SetColumnWidthPoints(table, 0, 2880);

            // A count of 1 means only the header row was added, that is, every readiness list was
            // empty. The placeholder spans all five columns through GridSpan.
            if (table.Content.Count == 1)
            {

                Independentsoft.Office.Word.Tables.Cell noWindowsMachinesCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S25","No Windows XP computers detected"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true, 100, ShadingPattern.None);
                noWindowsMachinesCell.GridSpan = 5;

                Row noWinMachinesRow = new Row();
                noWinMachinesRow.Content.Add(noWindowsMachinesCell);

                table.Content.Add(noWinMachinesRow);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the Readiness Summary section in a fixed order: heading, figures table, pie
        /// chart, icon legend, per-computer table, and a closing page break, with one empty
        /// paragraph between the parts.
        /// </summary>
        public static void AddReadinessSummary(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "Readiness Summary"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            AddReadinessSummaryTable(doc, readiness);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

			AddReadinessSummaryPieCharts(doc, readiness);
			OfficeApiUtil.AddEmptyParagraph(doc, 1);

			AddLegendTable(doc);

			OfficeApiUtil.AddEmptyParagraph(doc, 1);

			AddReadinessSummaryComputersTable(doc, readiness);

            OfficeApiUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds a one-column table at half the page width that lists the minimum hardware
        /// requirements under a title row. The first border flag is true only on the title row and
        /// the third only on the last row, while the other two flags are true on every row.
        /// </summary>
        private static void AddMinimumRequirementsTable(WordDocument doc)
        {
            Table referenceTable = new Table(StandardBorderStyle.Grid2Accent2);
            referenceTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 50);


            int[] column1Widths = new int[] { 100 };

            Row mrTitleRow = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { IL8NHelper._getstring(category, "S27", "Windows 8.1 Minimum Requirements") },
                HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, column1Widths, ShadingPattern.None);

            // The "- " prefix and the leading numbers are joined outside the translated strings,
            // so translations cover only the text after them.
            Row mr1Row = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { "-  1 " + IL8NHelper._getstring(category, "S28", "gigahertz (GHz) or faster processor with support for PAE, NX, and SSE2") },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, column1Widths, ShadingPattern.None);

            Row mr2Row = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { "-  1GB RAM (32-bit) / 2GB RAM (64-bit)" },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, column1Widths, ShadingPattern.None);

            Row mr3Row = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { "-  " + IL8NHelper._getstring(category, "S29", "16GB available disk space (32-bit) / 20GB (64-bit)") },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, column1Widths, ShadingPattern.None);

            Row mr4Row = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { "-  " + IL8NHelper._getstring(category, "S30", "DirectX 9 graphics processor with WDDM (Windows Display Driver Model) 1.0 or higher driver") + " " },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, column1Widths, ShadingPattern.None);

            OfficeApiUtil.SetRowBorders(mrTitleRow, true, true, false, true);
            OfficeApiUtil.SetRowBorders(mr1Row, false, true, false, true);
            OfficeApiUtil.SetRowBorders(mr2Row, false, true, false, true);
            OfficeApiUtil.SetRowBorders(mr3Row, false, true, false, true);
            OfficeApiUtil.SetRowBorders(mr4Row, false, true, true, true);

            doc.Body.Add(referenceTable);
        }

        /// <summary>
        /// Writes one computer's detail block as two tables. The first table has a header row with
        /// the overall glyph and Domain\Name, a row with the OS value, and a row with the model and
        /// IP address. After a size-2 empty paragraph comes a three-column grid of component
        /// sections (CPU, Memory, OS Drive, Video), each with its own readiness glyph, followed by
        /// a blank shaded row and the Overall row. Cpu, Ram and directXVersion are trimmed without
        /// null checks, so all three must be non-null.
        /// </summary>
        private static void AddReadinessDetailComputer(WordDocument doc, ComputerReadiness computerReadiness)
        {
            Computer computer = computerReadiness.Computer;

            // gray1 (198, 217, 241) shades the section header rows and the blank separator row;
            // gray2 (219, 229, 241) shades the computer name row and every label cell.
            Color gray1 = Color.FromArgb(198, 217, 241);
            Color gray2 = Color.FromArgb(219, 229, 241);


            Table computerTable = new Table(StandardBorderStyle.Grid2Accent2);
            computerTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            computerTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            computerTable.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 10);
            computerTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 10);
            computerTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            // Two equal halves for the model and IP row; the rows above span both halves through
            // GridSpan = 2 instead.
            int[] computerColumn1Widths = new int[] { 50, 50 };

            /////////////////////////////////////////////////////////////////////////////
            // Computer Name heading row with readiness glyph for overall
            /////////////////////////////////////////////////////////////////////////////
            Cell computerHeaderCell = new Cell();
            computerHeaderCell.GridSpan = 2;

            // The glyph run goes before the name in the same paragraph, with "?" for Unknown. The
            // two leading spaces in the name run keep the text apart from the icon.
            Run xpmraImage = GetReadinessGlyphRun(computerReadiness.GetXpReadiness());
            Run cpNameRun = OfficeApiUtil.CreateRun("  " + computerReadiness.Domain + "\\" + computer.Name, _defaultFontName, 36, true, false);

            Paragraph computerNameParagraph = new Paragraph();
            computerNameParagraph.Add(xpmraImage);
            computerNameParagraph.Add(cpNameRun);
            computerHeaderCell.Add(computerNameParagraph);

            Row computerNameRow = new Row();
            computerNameRow.Content.Add(computerHeaderCell);
            computerTable.Content.Add(computerNameRow);
            OfficeApiUtil.SetCellShade(computerHeaderCell, gray2);
            /////////////////////////////////////////////////////////////////////////////


            /////////////////////////////////////////////////////////////////////////////
            // OS header
            /////////////////////////////////////////////////////////////////////////////
            Cell osHeaderCell = OfficeApiUtil.CreateCell(computer.osBestValue, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, 50, ShadingPattern.None);
            osHeaderCell.GridSpan = 2;

            Row osHeaderRow = new Row();
            osHeaderRow.Content.Add(osHeaderCell);
            computerTable.Content.Add(osHeaderRow);
            /////////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////////
            // Model and IP Address
            /////////////////////////////////////////////////////////////////////////////
            Run modelRunHeader = new Independentsoft.Office.Word.Run() { Bold = ExtendedBoolean.False };
            modelRunHeader.AddText(IL8NHelper._getstring(category, "S31", "Model") + ": ");

            Run modelRun = null;
            // A null or empty model or IP value falls back to the S32 text, so the label is never
            // followed by a blank.
            if (String.IsNullOrEmpty(computer.MakeModel))
            {
                modelRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S32", "unable to detect"), _defaultFontName, 20, false, true);
            }
            else
            {
                modelRun = OfficeApiUtil.CreateRun(computer.MakeModel, _defaultFontName, 20, false, true);
            }

            Paragraph modelParagraph = new Paragraph();
            modelParagraph.Add(modelRunHeader);
            modelParagraph.Add(modelRun);

            Run ipaddrRunHeader = new Independentsoft.Office.Word.Run() { Bold = ExtendedBoolean.False };
            ipaddrRunHeader.AddText(IL8NHelper._getstring(category, "S33", "IP Address") + ": ");

            Run ipaddrRun = null;
            if (String.IsNullOrEmpty(computer.IpAddresses))
            {
                ipaddrRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S32", "unable to detect"), _defaultFontName, 20, false, true);
            }
            else
            {
                ipaddrRun = OfficeApiUtil.CreateRun(computer.IpAddresses, _defaultFontName, 20, false, true);
            }

            Paragraph ipaddrParagraph = new Paragraph();
            ipaddrParagraph.Add(ipaddrRunHeader);
            ipaddrParagraph.Add(ipaddrRun);

            OfficeApiUtil.AddRowToTable(computerTable, new Paragraph[] { modelParagraph, ipaddrParagraph },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                _defaultFontName, 22, false, false, computerColumn1Widths, ShadingPattern.None);
            /////////////////////////////////////////////////////////////////////////////

            doc.Body.Add(computerTable);
            // Size-2 empty paragraph between the two tables. Word merges tables that follow each
            // other with nothing in between, and this paragraph keeps them separate.
            OfficeApiUtil.AddParagraph(doc, string.Empty, HorizontalAlignmentType.Left, _defaultFontName, 2, false, false);
            Table chartTable = new Table(StandardBorderStyle.Grid2Accent2);

            chartTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            chartTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            chartTable.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 10);
            chartTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 10);
            chartTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            // Label 15, value 73 and glyph 12, summing to 100. Every section header spans all
            // three columns with GridSpan = 3.
            int[] columnWidths = new int[] { 15, 73, 12 };

            Color red = Color.Red;
            /////////////////////////////////////////////////////////////////////////////
            // CPU
            /////////////////////////////////////////////////////////////////////////////
            Independentsoft.Office.Word.Tables.Cell cpuHeaderCell = OfficeApiUtil.CreateCell("CPU", HorizontalAlignmentType.Left, _defaultFontName, 20, true, false, 100, ShadingPattern.None);
            OfficeApiUtil.SetCellShade(cpuHeaderCell, gray1);
            cpuHeaderCell.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(cpuHeaderCell, true, true, true, true);

            Row cpuHeaderRow = new Row(new Cell[] { cpuHeaderCell });
            chartTable.Content.Add(cpuHeaderRow);


            Paragraph cpuValLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Processor"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph cpuVal = OfficeApiUtil.CreateParagraph(computer.Cpu.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);

            // "?" marks a component whose readiness is Unknown, in contrast to the "-" used for
            // the overall value in the summary table.
            Paragraph cpuReadiness = GetReadinessGlyphParagraph(computerReadiness.GetCpuReadiness(), "?");


            Row cpuRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { cpuValLabel, cpuVal, cpuReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                   _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(cpuRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(cpuRow, 1, true, true, true, true);
            // The glyph cells of the CPU, drive and video rows turn off their third border flag,
            // while the memory row keeps all four. The empty third cells of the available-space
            // and DirectX rows turn off their first flag instead.
            OfficeApiUtil.SetCellBorders(cpuRow, 2, true, true, false, true);

            OfficeApiUtil.SetCellShade(cpuRow, 0, gray2);

            ///////////////////////////////////////////////////////////////////////////////
            // Memory
            ///////////////////////////////////////////////////////////////////////////////
            Independentsoft.Office.Word.Tables.Cell ramHeaderCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Memory"), HorizontalAlignmentType.Left, _defaultFontName, 20, true, false, 100, ShadingPattern.None);
            OfficeApiUtil.SetCellShade(ramHeaderCell, gray1);
            ramHeaderCell.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(ramHeaderCell, true, true, true, true);

            Row ramHeaderRow = new Row(new Cell[] { ramHeaderCell });
            chartTable.Content.Add(ramHeaderRow);


            Paragraph ramValLabel = OfficeApiUtil.CreateParagraph("RAM", HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph ramVal = OfficeApiUtil.CreateParagraph(computer.Ram.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph ramReadiness = GetReadinessGlyphParagraph(computerReadiness.GetRamReadiness(), "?");

            Row ramRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { ramValLabel, ramVal, ramReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                   _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(ramRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(ramRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(ramRow, 2, true, true, true, true);

            OfficeApiUtil.SetCellShade(ramRow, 0, gray2);
            /////////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////////
            // Hard Disk
            /////////////////////////////////////////////////////////////////////////////
            Independentsoft.Office.Word.Tables.Cell hardDiskHeaderCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S36", "OS Drive"), HorizontalAlignmentType.Left, _defaultFontName, 20, true, false, 100, ShadingPattern.None);
            OfficeApiUtil.SetCellShade(hardDiskHeaderCell, gray1);
            hardDiskHeaderCell.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(hardDiskHeaderCell, true, true, true, true);

            Row hardDiskHeaderRow = new Row(new Cell[] { hardDiskHeaderCell });
            chartTable.Content.Add(hardDiskHeaderRow);


            // "C:" is the default when Os is null or SystemDir has fewer than two characters.
            // Otherwise the first two characters are used, so a SystemDir of "D:\WINDOWS" gives
            // "D:".
            String driveLetter = "C:";
            if (computer.Os != null && !String.IsNullOrEmpty(computer.Os.SystemDir) && computer.Os.SystemDir.Length > 1)
            {
                driveLetter = computer.Os.SystemDir.Substring(0, 2);
            }

            Paragraph driveLetterLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "Drive Letter"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph driveLetterVal = OfficeApiUtil.CreateParagraph(driveLetter.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph hardDiskReadiness = GetReadinessGlyphParagraph(computerReadiness.GetDiskReadiness(), "?");

            Row hardDiskRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { driveLetterLabel, driveLetterVal, hardDiskReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(hardDiskRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(hardDiskRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(hardDiskRow, 2, true, true, false, true);

            OfficeApiUtil.SetCellShade(hardDiskRow, 0, gray2);
            /////////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////////
            // Hard Disk
            /////////////////////////////////////////////////////////////////////////////
            String avail = string.Empty;
            // Finds the disk whose Drive equals the drive letter exactly, with a case-sensitive
            // comparison. If several match, the last one wins; if none matches, the cell stays
            // empty.
            if (computer.Disks != null && computer.Disks.Count > 0)
            {
                foreach (NetworkAssessment.Disk d in computer.Disks)
                {
                    if (d.Drive == driveLetter)
                    {
                        if (computer.Disks.Count > 0)
                        {
                            avail = d.Avail;
                        }
                    }
                }
            }
            Paragraph diskSpaceLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "Available Space"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph diskSpaceVal = OfficeApiUtil.CreateParagraph(avail.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            // Available space has no readiness rating of its own, so its glyph cell holds an empty
            // paragraph.
            Paragraph ignore = new Paragraph();

            Row diskSpaceRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { diskSpaceLabel, diskSpaceVal, ignore }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(diskSpaceRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(diskSpaceRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(diskSpaceRow, 2, false, true, true, true);

            OfficeApiUtil.SetCellShade(diskSpaceRow, 0, gray2);
            /////////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////////
            // Video
            /////////////////////////////////////////////////////////////////////////////
            Independentsoft.Office.Word.Tables.Cell videoHeaderCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S39", "Video"), HorizontalAlignmentType.Left, _defaultFontName, 20, true, false, 100, ShadingPattern.None);
            OfficeApiUtil.SetCellShade(videoHeaderCell, gray1);
            videoHeaderCell.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(videoHeaderCell, true, true, true, true);

            Row videoHeaderRow = new Row(new Cell[] { videoHeaderCell });
            chartTable.Content.Add(videoHeaderRow);


            // Only the first video controller's name is shown. A null list, or an empty one,
            // leaves the cell blank.
            String videoName = string.Empty;
            if (computerReadiness.Computer.videoControllers != null)
            {
                foreach (VideoController vc in computerReadiness.Computer.videoControllers)
                {
                    videoName = vc.name;
                    break;
                }
            }
            Paragraph videoLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "Video Adapter"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph videoVal = OfficeApiUtil.CreateParagraph(videoName.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph videoReadiness = GetReadinessGlyphParagraph(computerReadiness.GetVideoReadiness(), "?");

            Row videoRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { videoLabel, videoVal, videoReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(videoRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(videoRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(videoRow, 2, true, true, false, true);

            OfficeApiUtil.SetCellShade(videoRow, 0, gray2);
            /////////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////////
            // DirectX
            /////////////////////////////////////////////////////////////////////////////
            Paragraph dxLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "DirectX Version"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph dxVal = OfficeApiUtil.CreateParagraph(computer.directXVersion.Trim(), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            // DirectX has no glyph in this table; its readiness cell is an empty paragraph, like
            // the available-space row.
            Paragraph dxReadiness = new Paragraph();

            Row dxRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { dxLabel, dxVal, dxReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            OfficeApiUtil.SetCellBorders(dxRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(dxRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(dxRow, 2, false, true, true, true);
            OfficeApiUtil.SetCellShade(dxRow, 0, gray2);
            /////////////////////////////////////////////////////////////////////////////

            Cell emptyRowCell = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 100, ShadingPattern.None);
            OfficeApiUtil.SetCellShade(emptyRowCell, gray1);
            emptyRowCell.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(emptyRowCell, true, true, true, true);

            Row emptyRow = new Row(new Cell[] { emptyRowCell });
            chartTable.Content.Add(emptyRow);

            /////////////////////////////////////////////////////////////////////////////
            // Overall
            /////////////////////////////////////////////////////////////////////////////
            Paragraph ovrLabel = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "Overall"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            Paragraph ovrVal = OfficeApiUtil.CreateParagraph(string.Empty, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false);
            // The overall glyph repeats the value shown in the header row, but here Unknown is
            // rendered as "?".
            Paragraph ovrReadiness = GetReadinessGlyphParagraph(computerReadiness.GetXpReadiness(), "?");


            Row ovrRow = OfficeApiUtil.AddRowToTable(chartTable, new Paragraph[] { ovrLabel, ovrVal, ovrReadiness }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center },
                    _defaultFontName, 20, false, false, columnWidths, ShadingPattern.None);
            // The second border flag is turned off on the label and value cells, and the value
            // cell also drops the fourth. The label and the empty value share gray2 shading below.
            OfficeApiUtil.SetCellBorders(ovrRow, 0, true, false, true, true);
            OfficeApiUtil.SetCellBorders(ovrRow, 1, true, false, true, false);
            OfficeApiUtil.SetCellBorders(ovrRow, 2, true, true, true, true);

            OfficeApiUtil.SetCellShade(ovrRow, 0, gray2);
            OfficeApiUtil.SetCellShade(ovrRow, 1, gray2);
            /////////////////////////////////////////////////////////////////////////////

            OfficeApiUtil.SetColumnWidthPoints(chartTable, 0, 2160);
            OfficeApiUtil.SetColumnWidthPoints(chartTable, 2, 470);

            doc.Body.Add(chartTable);
        }

        /// <summary>
        /// Writes the Upgrade Readiness Detail section: one block per computer, grouped from
        /// Excellent to Unknown and sorted by name within each group, with two blocks per page.
        /// When no block is written, a single italic-flagged notice paragraph says that no
        /// computers were detected.
        /// </summary>
        public static void AddReadinessDetail(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S43", "Upgrade Readiness Detail"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            int ctr = 0;

            // excellent, verygood, good, fair, poor, unknown
            List<ComputerReadiness.XpReadiness> orderBy = new List<ComputerReadiness.XpReadiness>() {ComputerReadiness.XpReadiness.Excellent
                , ComputerReadiness.XpReadiness.VeryGood
                , ComputerReadiness.XpReadiness.Good
                , ComputerReadiness.XpReadiness.Fair
                , ComputerReadiness.XpReadiness.Poor
                , ComputerReadiness.XpReadiness.Unknown };

            foreach (var key in orderBy)
            {
                // Indexing requires all six keys in ReadinessDictionary. Sorting again here is
                // harmless, because the summary table has already sorted these same lists in
                // place.
                var computerList = readiness.ReadinessDictionary[key];

                computerList.Sort(new ComputerReadinessComputerNameComparer());
                foreach (ComputerReadiness cr in computerList)
                {
                    // A computer whose CPU, disk, RAM and video readings are all Unknown gets no
                    // detail block, although it still appears in the summary table.
                    if (cr.GetCpuReadiness() == ComputerReadiness.XpReadiness.Unknown 
                        && cr.GetDiskReadiness() == ComputerReadiness.XpReadiness.Unknown 
                        && cr.GetRamReadiness() == ComputerReadiness.XpReadiness.Unknown 
                        && cr.GetVideoReadiness() == ComputerReadiness.XpReadiness.Unknown)
                    {
                        continue;
                    }

                    AddReadinessDetailComputer(doc, cr);

                    // ctr counts only the blocks actually written. Odd counts are followed by four
                    // empty paragraphs and even counts by a page break; with three computers that
                    // gives spacing, page break, spacing.
                    ctr++;
                    if (ctr % 2 == 0)
                    {
                        OfficeApiUtil.AddPageBreak(doc);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(doc, 4);
                    }
                }
            }

            // Zero means every computer was skipped or every list was empty.
            if (ctr == 0)
            {
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
        }

        /// <summary>
        /// Adds a three-column table of application name, version and impact, with a blue header
        /// row and one bordered row per application, sorted by name and then version. Impact reads
        /// as a count out of totalComputers, for example "3 of 12 computers".
        /// </summary>
        private static void AddApplicationCompatibilityTable(WordDocument doc, List<Application> applications, int totalComputers)
        {
            Table referenceTable = new Table(StandardBorderStyle.BasicThinLine);
            referenceTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            
            // Name 50, version 25 and impact 25, summing to 100.
            int[] column1Widths = new int[] { 50, 25, 25 };

            // Header Row
            Row header = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { IL8NHelper._getstring(category, "S45", "Application"), IL8NHelper._getstring(category, "S46", "Version"), IL8NHelper._getstring(category, "S47", "Impact") },
                new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                _defaultFontName, 22, true, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
            header.Header = ExtendedBoolean.False;
            OfficeApiUtil.SetRowBorders(header, true, true, true, true);

            OfficeApiUtil.SetCellTextColor(header, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(header, 1, Color.White);
            OfficeApiUtil.SetCellTextColor(header, 2, Color.White);

            OfficeApiUtil.SetCellShade(header, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(header, 1, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(header, 2, Color.FromArgb(84, 141, 212));

            // Sorts the caller's list in place before the rows are written.
            applications.Sort(new AppComparerNameThenVersion());
            foreach (Application a in applications)
            {
                Paragraph app = OfficeApiUtil.CreateParagraph(a.Name,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                Paragraph ver = OfficeApiUtil.CreateParagraph(a.Version,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                Paragraph impact = OfficeApiUtil.CreateParagraph(a.count.ToString() + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers.ToString() + " " + IL8NHelper._getstring(category, "S49", "computers"),
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                Row row = OfficeApiUtil.AddRowToTable(referenceTable, new Paragraph[] { app, ver, impact },
                    new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                    _defaultFontName, 22, false, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
                OfficeApiUtil.SetRowBorders(row, true, true, true, true);
            }

            // Only the header row exists when the list was empty. The placeholder row spans all
            // three columns.
            if (referenceTable.Content.Count == 1)
            {
                Independentsoft.Office.Word.Tables.Cell noWindowsMachinesCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true, 100, ShadingPattern.None);
                noWindowsMachinesCell.GridSpan = 3;

                Row noWindowsMachinesRow = new Row();
                noWindowsMachinesRow.Content.Add(noWindowsMachinesCell);

                referenceTable.Content.Add(noWindowsMachinesRow);
            }

            doc.Body.Add(referenceTable);
        }

        private static string SimplifyVersion(string version)
        {
            string dotSeparatedVersion = version;
            string[] dotSeparated = version.Split('.');
            if (dotSeparated.Length > 3)
            {
                dotSeparatedVersion = dotSeparated[0] + "." + dotSeparated[1] + "." + dotSeparated[2];
            }

            return dotSeparatedVersion;
        }

        /// <summary>
        /// Counts each application name and simplified version found on the XP computers, skipping
        /// names that fail the vendor test, and passes the totals to
        /// AddApplicationCompatibilityTable. The XP computer count is passed along as the
        /// denominator for the impact column.
        /// </summary>
        private static void AddApplicationCompatibility(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S50", "Application Compatibility"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S51", "The following is a list of non-Windows applications that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft applications are listed."),
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Dictionary<String, int> appDictionary = new Dictionary<string, int>();
            foreach (ComputerReadiness cr in readiness.XpComputers)
            {
                Computer computer = cr.Computer;
                foreach (Application a in computer.Applications)
                {
                    String nameUC = a.Name.ToUpper();
                    // The same test as in GetNonWindowsApplications, inverted: a name is skipped
                    // unless it contains OFFICE or contains neither of the other two words.
                    if (!nameUC.Contains("OFFICE") && (nameUC.Contains("MICROSOFT") || nameUC.Contains("WINDOWS")))
                        continue; // ignore - already updated to win 8
                    // The shortened version is written back into the computer's Application
                    // object, so later readers of computer.Applications see the three-part form.
                    a.Version = SimplifyVersion(a.Version);     // trim off build number (hotfix) info in version...
                    String key = a.Name + "|" + a.Version;
                    if (!appDictionary.ContainsKey(key))
                    {
                        appDictionary.Add(key, 0);
                    }
                    // Counts entries, not distinct computers. The impact equals the number of
                    // computers only when each computer lists a given name and version once.
                    appDictionary[key] += 1;
                }
            }

            List<Application> appList = new List<Application>();
            foreach (String key in appDictionary.Keys)
            {
                // Splitting on "|" recovers the name as the first part and the version as the
                // second.
                String[] sa = key.Split('|');
                if (sa.Length > 1)
                {
                    String n = sa[0];
                    String v = sa[1];
                    int c = appDictionary[key];

                    Application application = new Application() { Name = n, Version = v, count = c };
                    appList.Add(application);
                }
            }

            AddApplicationCompatibilityTable(doc, appList, readiness.XpComputers.Count);
        }
        /// <summary>
        /// Adds a six-column table with one row per distinct device and driver version: device,
        /// class, provider, date, version and impact. The first Driver in each list supplies the
        /// details, and the list's length gives the impact out of totalComputers.
        /// </summary>
        private static void AddDriverCompatibilityTable(WordDocument doc, Dictionary<String, List<Driver>> driverDictionary, int totalComputers)
        {
            Table referenceTable = new Table(StandardBorderStyle.BasicThinLine);
            referenceTable.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            referenceTable.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            
            // Device 20 and five columns of 16, summing to 100.
            int[] column1Widths = new int[] { 20, 16, 16, 16, 16, 16 };

            // Header Row
            Row header = OfficeApiUtil.AddRowToTable(referenceTable, new string[] { IL8NHelper._getstring(category, "S52", "Device"), IL8NHelper._getstring(category, "S53", "Device Type"), IL8NHelper._getstring(category, "S54", "Driver Provider"), IL8NHelper._getstring(category, "S55", "Driver Date"), IL8NHelper._getstring(category, "S56", "Driver Version"), IL8NHelper._getstring(category, "S47", "Impact") },
                HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
            header.Header = ExtendedBoolean.False;

            // List<string>.Sort uses the default culture-aware comparer, so rows are ordered by
            // key under the assessment's culture.
            List<string> driverKeys = driverDictionary.Keys.ToList();
            driverKeys.Sort();
            foreach (string key in driverKeys)
            {
                List<Driver> driverList = driverDictionary[key];
                if (driverList.Count > 0)
                {
                    Driver d = driverList[0];
                    // A driver with no device name gets no row, even though it still counted
                    // toward its key.
                    if (String.IsNullOrEmpty(d.DeviceName))
                        continue;

                    String dt = string.Empty;
                    try
                    {
                        // Parsed and formatted under the current culture. A date that cannot be
                        // parsed leaves the cell empty instead of stopping the table.
                        dt = DateTime.Parse(d.Date).ToShortDateString();
                    }
                    catch (Exception)
                    {
                    }

                    Paragraph dName = OfficeApiUtil.CreateParagraph(d.DeviceName,
                    HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
                    Paragraph dClass = OfficeApiUtil.CreateParagraph(d.DeviceClass,
                        HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    Paragraph provName = OfficeApiUtil.CreateParagraph(d.ProviderName,
                        HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    Paragraph date = OfficeApiUtil.CreateParagraph(dt,
                        HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    Paragraph version = OfficeApiUtil.CreateParagraph(d.Version,
                        HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                    Paragraph impact = OfficeApiUtil.CreateParagraph(driverList.Count.ToString() + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers.ToString() + " " + IL8NHelper._getstring(category, "S49", "computers"),
                        HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

                    Row row = OfficeApiUtil.AddRowToTable(referenceTable, new Paragraph[] { dName, dClass, provName, date, version, impact },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 22, false, false, column1Widths, Independentsoft.Office.Word.ShadingPattern.None);
                }
            }

            // Only the header row remains when the dictionary was empty or every entry was skipped
            // for a missing device name. The placeholder row spans all six columns.
            if (referenceTable.Content.Count == 1)
            {
                Independentsoft.Office.Word.Tables.Cell noWindowsMachinesCell = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true, 100, ShadingPattern.None);
                noWindowsMachinesCell.GridSpan = 6;

                Row noWindowsMachinesRow = new Row();
                noWindowsMachinesRow.Content.Add(noWindowsMachinesCell);

                referenceTable.Content.Add(noWindowsMachinesRow);
            }

            doc.Body.Add(referenceTable);
        }
        /// <summary>
        /// Groups the XP computers' drivers by device name and version, skipping drivers whose
        /// provider name contains either of the two words tested, and renders the groups with
        /// AddDriverCompatibilityTable.
        /// </summary>
        private static void AddDriverCompatibility(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S57", "Driver Compatibility"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S58", "The following is a list of drivers that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft drivers are listed."),
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Dictionary<String, List<Driver>> driverDictionary = new Dictionary<string, List<Driver>>();
            foreach (ComputerReadiness cr in readiness.XpComputers)
            {
                Computer computer = cr.Computer;
                foreach (Driver d in computer.drivers)
                {
                    // Upper-cased under the current culture, so the provider test ignores case.
                    // ProviderName must be non-null, since ToUpper is called on it directly.
                    String provNameUC = d.ProviderName.ToUpper();
                    if (provNameUC.Contains("MICROSOFT") || provNameUC.Contains("WINDOWS"))
                        continue; // ignore - already updated to win 8

                    // A device that appears with two driver versions produces two keys and two
                    // rows; identical pairs from several computers collect into one list.
                    String key = d.DeviceName + "|" + d.Version;
                    if (!driverDictionary.ContainsKey(key))
                    {
                        driverDictionary.Add(key, new List<Driver>());
                    }

                    driverDictionary[key].Add(d);
                }
            }

            AddDriverCompatibilityTable(doc, driverDictionary, readiness.XpComputers.Count);
        }
	}
}
