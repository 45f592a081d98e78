/*
 * Builds a Word report on how ready Windows XP computers are to move to Windows 8.1, and writes it
 * to a stream, a file or a byte array. The three Generate methods all end in
 * GenerateXpmraDocument. That method sets the thread culture from the model, defines styles and
 * bullet numbering, adds the header, cover and fixed intro text, and runs
 * Readiness.AssessReadiness once. It then passes that result to the summary, per-computer detail,
 * application and driver sections, in that order. Each section appends to doc.Body, so document
 * order is call order, and charts are drawn with MindFusion into bitmaps that are embedded as
 * images.
 */
using NetworkAssessment.Xpmra.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using System.Drawing;
using MindFusion.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using System.IO;
using NetworkAssessment.IL8N;
using IndependentsoftOffice = Independentsoft.Office;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using Table = Independentsoft.Office.Word.Tables.Table;
using XpReadiness = NetworkAssessment.Xpmra.Data.ComputerReadiness.XpReadiness;

namespace NetworkAssessment.Xpmra.Reports
{
    /// <summary>
    /// Every member is static, so fields such as _reportStyle and alternateRowColor hold the
    /// settings of the most recent GenerateXpmraDocument call for all callers in the process.
    /// </summary>
    public class XpmraDocx
    {
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring call in this class, paired
        /// with keys S1 to S58; S32 and S44 are each looked up in more than one place.
        /// </summary>
        private static string category = "Xpmra Docx"; // for language strings

        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);

        /// <summary>
        /// Hex colour with no leading '#'. GenerateXpmraDocument overwrites this literal with
        /// _reportStyle.GetAlternateRowColor() at the start of every run, so the initial value only
        /// holds before the first report is built.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        public static bool withHyperLinks = true;

        /// <summary>
        /// Font name passed to nearly every paragraph, run, cell and chart built here, and set as
        /// the document-wide ASCII default in CreateStyles; changing it changes the body font of
        /// the whole report.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Default run colour for all report text; CreateStyles installs it through RunContentColor
        /// in the document defaults.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Run colour used by the Heading21 and Heading31 styles and by their bottom border in
        /// CreateStyle.
        /// </summary>
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Bitmap imageSc = global::NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = global::NetworkAssessment.Properties.Resources.wservices2;

        /// <summary>
        /// Base text size passed to OfficeApiUtil for detail and requirement tables; the
        /// application and driver sections use tableFontSize + 2, so 20 gives 22 there.
        /// </summary>
        public static int tableFontSize = 20;

        /// <summary>
        /// Style object supplied by the current GenerateXpmraDocument call. It supplies page size,
        /// headers, footers, cover table and row colour, and the run also writes its IsLandscape,
        /// HeaderPadding and ReportName, so the caller's object is changed.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Renders into a MemoryStream and returns its bytes. GenerateXpmraDocument catches its own
        /// exceptions, so a failed run returns only what reached the stream: an empty array when
        /// the failure came before Save.
        /// </summary>
        public static byte[] GenerateXpmraDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            MemoryStream ms = new MemoryStream();
            XpmraDocx.GenerateXpmraDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one. The using block closes it
        /// in every case, and because generation errors are caught inside, a failure before Save
        /// leaves an empty file behind.
        /// </summary>
        public static void GenerateXpmraDocumentFile(String fileName, IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            using (FileStream outFile = new FileStream(fileName, FileMode.Create))
            {
                XpmraDocx.GenerateXpmraDocument(reportStyle, outFile, data);
            }
        }

        /// <summary>
        /// Fills outStream with the finished document. A null reportStyle throws at the
        /// GetAlternateRowColor call, before the try block and before the culture changes. Any
        /// exception inside the try is printed to the console and swallowed, so callers get no
        /// error signal, and the culture read on entry is put back in both cases.
        /// </summary>
        public static void GenerateXpmraDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // record the global culture info to be restored when done
            var culture = Thread.CurrentThread.CurrentCulture;

            // The static field is overwritten on every call, and the next line replaces the static
            // row colour with the style's own value.
            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // The culture chosen here drives number formatting, date parsing and formatting,
                // and culture-sensitive string sorting for the rest of the run, for example
                // DateTime.Parse and keys.Sort() in the driver section. A null or empty
                // data.Culture falls back to en-US. An unknown culture name makes the CultureInfo
                // constructor throw; the catch below swallows that, so nothing is saved.
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // Portrait for most reports. Tall tables are OK!
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81; //Less room needed when no graphics in header

                WordDocument doc = new WordDocument();
                // The document has a single section: portrait page size from the style and margins
                // from OfficeWordAPIUtil.Margins, attached to the body before any content is
                // added.
                Section section1 = new Section();
                PageMargins mr = OfficeWordAPIUtil.Margins;
                section1.PageMargins = mr;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;
                // Styles must exist before content names them, and Heading11 is used by every
                // section title below. CreateStyles assigns a new StyleDefinitions object, so
                // anything placed there before this call is lost.
                CreateStyles(doc);
                // Assigns a new NumberingDefinitions holding one bullet list definition with
                // instance ID 1.
                CreateListStyle(doc);

                // Header and footer text come from the style. The S1 title string is looked up
                // again just below for the cover's ReportName lines.
                _reportStyle.SetHeadersAndFooters(doc, 
                    IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis"), 
                    IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                // this is semi redundant with the header on all pages inc the first, but dont care, its what the original did
                _reportStyle.ReportName = new List<string> {
                    IL8NHelper._getstring(category, "S3", "Network Assessment"),
                    IL8NHelper._getstring(category, "S1", "XP Migration Readiness Analysis")
                };
                _reportStyle.AddCoverTable(doc); // includes a page break
                
                //// add general intro
                OfficeApiUtil.AddPageBreak(doc);
                // After the page break, one empty paragraph and then the section title in the
                // Heading11 style created by CreateStyles.
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "About this Report"), "Heading11", _defaultFontName);
                // Four fixed intro paragraphs follow (keys S5 to S8), each at size 22 and
                // left-aligned, separated by single empty paragraphs. The last of them explains
                // the '-' and '?' markers that GetReadinessGlyphParagraph renders later.
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                //// add general XP intro
                OfficeApiUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S5", "On April 8, 2014, Microsoft will end its support of the Windows XP operating system.  This report is designed to help you identify and determine which systems are incompatible and must be replaced, or ready for migration from Windows XP to Windows 8.1.  The move to Windows 8.1 is the preferred upgrade path from Microsoft, but you may opt for other solutions."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false,
                    false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                
                // more XP intro
                OfficeApiUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S6", "To be ready for Windows 8.1, an XP box must meet the Minimum System Requirements for Windows 8.1.  To ensure full compatibility, application and driver compatibility should be evaluated or, at least, minimally documented.  While it is expected that Microsoft will support its drivers compatibility moving forward, there is no guarantee that any other application or device vendor will ensure the same.  The lists are provided as a convenient way to assemble the information for review and further evaluation."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false,
                    false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // How scans were done intro
                OfficeApiUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S7", "The XP Migration Readiness Analysis is based on information gathered by the Network Detective Data Collector.  On Active Directory domains, only currently active computers that have connected to the domain at least once within the last 30 days are scanned.  Readiness is determined by comparing the collected information to the minimum system requirements for Windows 8.1 established by Microsoft.  Even when meeting the minimum requirements, other factors can lead to incompatibility.  For this reason, the report should be used as a preliminary guide in classifying computers for possible upgrade and further evaluation may be required."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false,
                    false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                //// add how to interpret the report
                OfficeApiUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S8", "In the report you may receive a \"?\" or \"-\" for the overall assessment or for an individual component.  A \"-\" indicates that the automated scan detected an XP computer, but was unable to read any data from the machine.  A \"?\" indicates that an accurate assessment could not be made because some information needed for the assessment was not available.  Factors preventing a full scan include personal firewalls, WMI turned off or restricted, as well as certain hardware components that are unable to provide required information.  To enrich the report output, you may want to consider checking some of these issues and making changes to system and computer settings when possible."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false,
                    false);
                // Ends the intro page so the summary starts fresh. AddReadinessSummary ends with
                // its own page break and AddReadinessDetail manages its own breaks, which is why
                // only the last two sections get explicit breaks here.
                OfficeApiUtil.AddPageBreak(doc);
                ////
                Readiness readiness = new Readiness(data);
                // Assessment runs once, against the model's RunDate. Every later section reads
                // this same Readiness object, including its ReadinessDictionary lists, which the
                // summary and detail sections sort in place.
                readiness.AssessReadiness(data.RunDate);

                ////// Start new page - Readiness Summary
                AddReadinessSummary(doc, data, readiness);

                ////// Start new page - Upgrade Readiness Detail
                AddReadinessDetail(doc, data, readiness);

                ////// Start new page - Application Compatibility
                OfficeApiUtil.AddPageBreak(doc);
                // Application table counts come only from readiness.XpComputers, not from all
                // discovered computers.
                AddApplicationCompatibility(doc, data, readiness);

                ////// Start new page - Driver Compatibility
                OfficeApiUtil.AddPageBreak(doc);
                AddDriverCompatibility(doc, data, readiness);

                // Saving is the last step inside the try, so any earlier exception means nothing
                // is written to outStream.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The error goes only to standard output; the method then returns normally.
                System.Console.WriteLine(e.ToString());
            }
            // Runs after both success and a caught failure, putting back the culture captured at
            // the start.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Defines one bulleted list: abstract numbering 1 with six levels, plus numbering instance
        /// 1 that points at it. Level N (0-based) gets a left indent of 720 × (N + 1) twips with a
        /// 360-twip hanging indent, so level 0 sits at 720 (half an inch) and level 5 at 4320
        /// (three inches). Level 0 uses a solid bullet glyph and levels 1 to 5 use the letter o.
        /// Assigning a new NumberingDefinitions drops any list defined earlier.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new NumberingDefinitions();

            // NumberingDefinitionInstance
            NumberingDefinitionInstanceCollection instanceCollection1 = doc.NumberingDefinitions.Numberings;

            // NumberingDefinitionInstance
            NumberingDefinitionInstance instance1 = new NumberingDefinitionInstance();
            // Must equal abstractNumbering1.ID, set below. The instance ID is the number a list
            // paragraph refers to; the abstract ID is where the level formatting lives.
            instance1.AbstractNumberingID = 1;
            instance1.ID = 1;

            // Twips: 720 is half an inch. indentStart grows by indent after each level, giving
            // 720, 1440, 2160, 2880, 3600 and 4320.
            var indentStart = 720;
            var indent = 720;

            var numberingLevel1 = new NumberingLevel();
            numberingLevel1.Format = NumberingFormat.Bullet;
            numberingLevel1.Level = 0;
            numberingLevel1.Text = new NumberingLevelText("●");
            // A Hanging value of 360 pulls the first line back by half a step, so the bullet sits
            // at 360 twips and wrapped text aligns at 720.
            numberingLevel1.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };
            indentStart += indent;

            var numberingLevel2 = new NumberingLevel();
            numberingLevel2.Format = NumberingFormat.Bullet;
            numberingLevel2.Level = 1;
            numberingLevel2.Text = new NumberingLevelText("o");
            numberingLevel2.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };
            indentStart += indent;

            var numberingLevel3 = new NumberingLevel();
            numberingLevel3.Format = NumberingFormat.Bullet;
            numberingLevel3.Level = 2;
            numberingLevel3.Text = new NumberingLevelText("o");
            numberingLevel3.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };
            indentStart += indent;

            var numberingLevel4 = new NumberingLevel();
            numberingLevel4.Format = NumberingFormat.Bullet;
            numberingLevel4.Level = 3;
            numberingLevel4.Text = new NumberingLevelText("o");
            numberingLevel4.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };
            indentStart += indent;

            var numberingLevel5 = new NumberingLevel();
            numberingLevel5.Format = NumberingFormat.Bullet;
            numberingLevel5.Level = 4;
            numberingLevel5.Text = new NumberingLevelText("o");
            numberingLevel5.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };
            indentStart += indent;

            var numberingLevel6 = new NumberingLevel();
            numberingLevel6.Format = NumberingFormat.Bullet;
            numberingLevel6.Level = 5;
            numberingLevel6.Text = new NumberingLevelText("o");
            // Last level: indentStart is 4320 here and is not advanced further.
            numberingLevel6.ParagraphProperties.Indentation = new Indentation { Left = indentStart, Hanging = 360 };

            // AbstractNumbering
            AbstractNumbering abstractNumbering1 = new AbstractNumbering();
            // Levels are added in Level order 0 to 5. The abstract ID set just after must match
            // instance1.AbstractNumberingID or the instance points at nothing.
            abstractNumbering1.Levels.Add(numberingLevel1);
            abstractNumbering1.Levels.Add(numberingLevel2);
            abstractNumbering1.Levels.Add(numberingLevel3);
            abstractNumbering1.Levels.Add(numberingLevel4);
            abstractNumbering1.Levels.Add(numberingLevel5);
            abstractNumbering1.Levels.Add(numberingLevel6);
            abstractNumbering1.ID = 1;

            // Both collections are needed: the instance alone carries no level formatting, and the
            // abstract definition alone has no ID for paragraphs to use.
            doc.NumberingDefinitions.Numberings.Add(instance1);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering1);
        }

        /// <summary>
        /// Builds a fresh style set and installs it on doc, replacing any previous
        /// StyleDefinitions. It defines three paragraph styles: Heading11 at size 28 in colour c on
        /// a white fill, Heading21 at size 20 in black on a light gray fill, and Heading31 at size
        /// 16 in black with a bottom rule. Paragraphs refer to these styles by their name strings.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            // create styles
            StyleDefinitions styles1 = new StyleDefinitions();

            // Text colour for Heading11, shown on a white paragraph fill.
            Independentsoft.Office.Word.Color c = new Independentsoft.Office.Word.Color(Color.FromArgb(0x36, 0x5f, 0x91));

            Style heading1 = CreateStyleWithBackground("Heading11", 28, _defaultFontName, c, Color.White);
            styles1.Styles.Add(heading1);

            Style heading2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, Color.LightGray);
            styles1.Styles.Add(heading2);

            Style heading3 = CreateStyle("Heading31", 16, _black);
            styles1.Styles.Add(heading3);

            // These defaults apply to every run that sets nothing itself: _gray65 text, size 20
            // (OOXML half-points, so 10 pt) and _defaultFontName for ASCII text.
            styles1.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            styles1.DefaultProperties.RunProperties.FontSize = 20;
            styles1.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;

            // set spacing to zero between paragraphs
            styles1.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 }; // default is spacing 10 after each

            // This assignment replaces any existing definitions, so all styles must be built into
            // styles1 before it.
            doc.StyleDefinitions = styles1;
        }

        /// <summary>
        /// Builds a paragraph style whose ID and Name both equal name, so AddParagraph can refer to
        /// it by that string. It draws a single bottom border in runColor, leaves 200 twips (10 pt)
        /// after the paragraph, and uses single line spacing (240 with the Auto rule). It also sets
        /// theme minor fonts for every script and fontSize for both normal and complex-script text.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = IndependentsoftOffice.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;


            // Per the OOXML border attributes, Width 4 is in eighths of a point (a half-point
            // line) and Space 2 is the gap in points between the text and the line.
            BottomBorder bottomBorder1 = new BottomBorder(StandardBorderStyle.Single);
            bottomBorder1.Space = 2;
            bottomBorder1.Width = 4;
            bottomBorder1.Color = runColor;

            style.ParagraphProperties.BottomBorder = bottomBorder1;
            style.ParagraphProperties.IgnoreSpace = IndependentsoftOffice.ExtendedBoolean.False;

            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            spacing1.LineRule = LineSpacingRule.Auto;

            style.ParagraphProperties.Spacing = spacing1;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MinorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = IndependentsoftOffice.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            style.RunProperties.Fonts.AsciiFont = _defaultFontName;


            return style;
        }

        /// <summary>
        /// Same paragraph layout as CreateStyle, except that it draws no bottom border and instead
        /// shades the whole paragraph with backgroundColor. Fonts are set only through theme font
        /// slots.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, Color backgroundColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
            style.Primary = IndependentsoftOffice.ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            // A Clear pattern shows only the fill colour, with no pattern drawn over it, so
            // BackgroundColor alone decides the shade.
            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
            style.ParagraphProperties.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);

            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            spacing1.LineRule = LineSpacingRule.Auto;

            style.ParagraphProperties.Spacing = spacing1;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MinorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MinorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MinorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorComplexScript;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = IndependentsoftOffice.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }

        /// <summary>
        /// Adds a bordered two-column table, 80 percent of the page wide, with four label/value
        /// rows: Very Good plus Excellent candidates, XP computers found, all computers found, and
        /// computers that could not be scanned. Label cells get white text on a blue fill, with the
        /// first row darker than the other three.
        /// </summary>
        private static void AddReadinessSummaryTable(WordDocument doc, Readiness readiness)
        {
            Table table;
            Independentsoft.Office.Word.Tables.Row row1, row2, row3, row4;

            table = new Table(StandardBorderStyle.Single);

            // Side cell margins of 80 twips (4 pt); most tables in this class use the same values.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 80); //relative to the paper/page

            //Set column widths
            int[] columnWidths = new int[2] { 80, 20 };

            // The candidate count adds the Excellent and Very Good lists, each only if the key
            // exists, so a missing category counts as zero. For 2 Excellent and 3 Very Good
            // computers the row shows 5.
            int vgEx = 0;
            if (readiness.ReadinessDictionary.ContainsKey(XpReadiness.Excellent))
            {
                vgEx = vgEx + readiness.ReadinessDictionary[XpReadiness.Excellent].Count;
            }
            if (readiness.ReadinessDictionary.ContainsKey(XpReadiness.VeryGood))
            {
                vgEx = vgEx + readiness.ReadinessDictionary[XpReadiness.VeryGood].Count;
            }
            // The first row uses size 36 against 24 for the others, and its label is prefixed with
            // '# ' to mark it as a count. The widths 80 and 20 sum to 100.
            row1 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    "# " + IL8NHelper._getstring(category, "S9", "XP Computers Upgrade Candidates"),
                    vgEx.ToString()
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                 _defaultFontName,
                36,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // Appends a second paragraph under the label in the first cell. The cast assumes
            // Content[0] is a Cell; any failure is logged through ReportLogger, and the table is
            // still added without the subtitle.
            try
            {
                Independentsoft.Office.Word.Tables.Cell cell1 = (Independentsoft.Office.Word.Tables.Cell)row1.Content[0];
                cell1.Add(
                    OfficeApiUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S10", "(Very Good / Excellent Candidates)"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        24,
                        true,
                        false));
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding cell: " + ex);
            }
            
            // The remaining rows only read totals that Readiness.AssessReadiness already computed;
            // nothing is counted here.
            row2 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    IL8NHelper._getstring(category, "S11", "Total XP Computers Discovered"),
                    readiness.XpComputers.Count.ToString()
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                24,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            row3 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    IL8NHelper._getstring(category, "S12", "Total Computers Discovered"),
                    readiness.TotalComputersDiscovered.ToString()
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                24,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            row4 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    IL8NHelper._getstring(category, "S13", "Unable to Scan (# computers)"),
                    readiness.UnableToScan.ToString()
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                24,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            // Colouring happens after all four rows exist and touches only column 0; the value
            // column keeps its default text colour and has no fill.
            OfficeApiUtil.SetCellTextColor(row1, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(row2, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(row3, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(row4, 0, Color.White);

            OfficeApiUtil.SetCellShade(row1, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(row2, 0, Color.FromArgb(141, 179, 226));
            OfficeApiUtil.SetCellShade(row3, 0, Color.FromArgb(141, 179, 226));
            OfficeApiUtil.SetCellShade(row4, 0, Color.FromArgb(141, 179, 226));

            // The table is appended at the current end of the body, after the empty paragraph the
            // caller added.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Returns one colour per category with a count above zero, in the fixed order Excellent,
        /// Very Good, Good, Fair, Poor, Unable to Assess. GetPieChart gives brushes to slices by
        /// position, and its slices follow the dictionary's key order, so the caller's key order
        /// and this order must agree. All six keys must be present or the indexer throws
        /// KeyNotFoundException. Example: counts 3, 0, 1, 0, 0, 2 give three colours, for
        /// Excellent, Good and Unable to Assess.
        /// </summary>
        private static List<Color> GetColorList(Dictionary<string, int> contributingFactors)
        {
            List<Color> colors = new List<Color>();

            if (contributingFactors["Excellent"] > 0)
            {
                colors.Add(Color.FromArgb(0, 180, 0));
            }

            if (contributingFactors["Very Good"] > 0)
            {
                colors.Add(Color.FromArgb(130, 255, 130));
            }

            if (contributingFactors["Good"] > 0)
            {
                colors.Add(Color.FromArgb(255, 255, 255));
            }

            if (contributingFactors["Fair"] > 0)
            {
                colors.Add(Color.FromArgb(200, 200, 200));
            }

            if (contributingFactors["Poor"] > 0)
            {
                colors.Add(Color.FromArgb(95, 95, 95));
            }

            if (contributingFactors["Unable to Assess"] > 0)
            {
                colors.Add(Color.FromArgb(200, 255, 255));
            }

            return colors;
        }

        /// <summary>
        /// Draws a ring chart of the nonzero counts, with the legend on the right, and returns it
        /// as a Bitmap of 2w × 2h pixels; the caller places it at w × h, so the image is rendered
        /// at double resolution. Each slice is count/total, and each legend label is 'key (count)'.
        /// Example: Excellent 3, Good 1, all others 0 gives total 4, slices 0.75 and 0.25, labels
        /// 'Excellent (3)' and 'Good (1)', and the title suffix ' (4)'. When every count is zero no
        /// slice is made and no division happens.
        /// </summary>
        public static Image GetPieChart(Dictionary<string, int> contributingFactors, string title, int w, int h)
        {
            // initialize Chart
            MindFusion.Charting.WinForms.PieChart c = new MindFusion.Charting.WinForms.PieChart();

            // Set the chart type
            c.PieType = PieType.Ring;
            c.BackColor = Color.White;
            c.LegendWidth = 400;
            c.LegendBorderMargin = 5;
            c.ResizeType = ResizeType.KeepTitle;

            // The sum over all categories, zeros included, is the divisor for every slice and the
            // number shown in the title.
            int total = 0;
            foreach (int value in contributingFactors.Values)
            {
                total = total + value;
            }

            // Add some data
            List<double> chartData = new List<double>();
            List<string> chartLabels = new List<string>();
            List<double> percentages = new List<double>();
            Double currentTotal = 0;
            Dictionary<String, double> percentageData = new Dictionary<string, double>();

            foreach (String k in contributingFactors.Keys)
            {
                // Zero categories get no slice and no label; GetColorList skips the same
                // categories, which keeps the brush list the same length.
                if (contributingFactors[k] == 0)
                {
                    continue;
                }
                // A fraction of the whole, not a percentage: 1 of 4 gives 0.25. total cannot be
                // zero here, because this category's count is above zero.
                Double slice = (Double)contributingFactors[k] / (Double)total;
                chartData.Add((Double)slice);
                // A copy rounded to three decimals is kept in percentageData; chartData gets the
                // unrounded value.
                Double rounded = System.Math.Round((Double)slice, 3);
                percentageData[k] = rounded;
                chartLabels.Add(k + " (" + contributingFactors[k] + ")");
            }

            //hack for when chart library rounds up and the total of the slices goes over 100
            foreach (string k in percentageData.Keys)
            {
                Double p = percentageData[k];
                currentTotal = currentTotal + p;
                if (currentTotal > 1)
                {
                    p = p - (currentTotal - 1);
                }
            }

            List<Color> colors = GetColorList(contributingFactors);

            // Overwrite the chart colors
            BrushCollection collection = new BrushCollection();
            // One solid brush per colour, added in GetColorList order so brush i goes with data
            // item i.
            foreach (Color color in colors)
            {
                collection.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            // Data, labels and brushes are parallel lists set together; they have equal length
            // because all three skip the zero counts.
            c.ChartBrushes = collection;
            c.Data = chartData;
            c.LegendLabels = chartLabels;

            // Remove zero percentage data
            for (int i = 0; i < c.Data.Count; i++)
            {
                // A zero value would be removed from all three lists at the same index, keeping
                // them parallel.
                if ((double)c.Data[i] == 0)
                {
                    c.Data.RemoveAt(i);
                    c.LegendLabels.RemoveAt(i);
                    c.ChartBrushes.RemoveAt(i);
                }
            }

            // No outer labels are drawn around the ring; the counts appear only in the legend
            // labels.
            c.OuterLabels.Clear();
            c.FontName = _defaultFontName;
            c.LegendFont = new Font(_defaultFontName, 14);
            c.LegendPosition = MindFusion.Charting.Position.Right;
            c.RadiusLength = 200;
            c.BorderType = MindFusion.Charting.WinForms.BorderType.RoundExterior;

            // A title is added only when one is given, and the grand total is appended to it, for
            // example ' (4)'.
            if (!String.IsNullOrEmpty(title))
            {
                c.TitleText = title + " (" + total.ToString() + ")";
                c.TitleFont = new Font(_defaultFontName, 24);
                c.TitleOffset = 40;
            }


            // Double-size drawing surface: w = 320 gives a 640-pixel square bitmap for the 320 ×
            // 320 placement in AddReadinessSummaryPieCharts.
            int w2 = w * 2;
            int h2 = h * 2;
            c.Size = new Size(w2, h2);

            //Capture Image
            Bitmap bm = new Bitmap(w2, h2);
            // DrawToBitmap renders the control without showing it on screen. The control is
            // disposed right after capture, and the caller owns the returned Bitmap.
            c.DrawToBitmap(bm, new Rectangle(0, 0, w2, h2));
            c.Dispose();
            return bm;
        }

        /// <summary>
        /// Adds a borderless, full-width, one-row table of five equal columns. Each column holds a
        /// 16 × 16 readiness icon followed by its localized label, in the order Poor, Fair, Good,
        /// Very Good, Excellent. These are the same resource images GetReadinessGlyphParagraph
        /// uses, so this row is the key to the icons in the computer table that follows. Unknown
        /// has no icon and does not appear here.
        /// </summary>
        private static void AddLegendTable(WordDocument doc)
        {
            Table table;

            table = new Table(StandardBorderStyle.None); //no borders

            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100); //relative to the paper/page

            //Set column widths
            int[] columnWidths = new int[5] { 20, 20, 20, 20, 20 };

            // One paragraph per legend cell, each with an image run and then a text run, so the
            // icon and its label share a line.
            Independentsoft.Office.Word.Paragraph p1 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph p2 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph p3 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph p4 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph p5 = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Run p1r1 = OfficeApiUtil.GetRunFromImage(global::NetworkAssessment.Properties.Resources.xpmra_Poor, 16, 16, Independentsoft.Office.Word.HorizontalAlignmentType.Left, ImageFormat.Png);
            Independentsoft.Office.Word.Run p1r2 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S14", "Poor"), _defaultFontName, 22, false, false);
            p1.Add(p1r1);
            p1.Add(p1r2);

            Independentsoft.Office.Word.Run p2r1 = OfficeApiUtil.GetRunFromImage(global::NetworkAssessment.Properties.Resources.xpmra_Fair, 16, 16, Independentsoft.Office.Word.HorizontalAlignmentType.Left, ImageFormat.Png);
            Independentsoft.Office.Word.Run p2r2 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S15", "Fair"), _defaultFontName, 22, false, false);
            p2.Add(p2r1);
            p2.Add(p2r2);

            Independentsoft.Office.Word.Run p3r1 = OfficeApiUtil.GetRunFromImage(global::NetworkAssessment.Properties.Resources.xpmra_Good, 16, 16, Independentsoft.Office.Word.HorizontalAlignmentType.Left, ImageFormat.Png);
            Independentsoft.Office.Word.Run p3r2 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S16", "Good"), _defaultFontName, 22, false, false);
            p3.Add(p3r1);
            p3.Add(p3r2);

            Independentsoft.Office.Word.Run p4r1 = OfficeApiUtil.GetRunFromImage(global::NetworkAssessment.Properties.Resources.xpmra_Very_Good, 16, 16, Independentsoft.Office.Word.HorizontalAlignmentType.Left, ImageFormat.Png);
            Independentsoft.Office.Word.Run p4r2 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S17", "Very Good"), _defaultFontName, 22, false, false);
            p4.Add(p4r1);
            p4.Add(p4r2);

            Independentsoft.Office.Word.Run p5r1 = OfficeApiUtil.GetRunFromImage(global::NetworkAssessment.Properties.Resources.xpmra_Excellent, 16, 16, Independentsoft.Office.Word.HorizontalAlignmentType.Left, ImageFormat.Png);
            Independentsoft.Office.Word.Run p5r2 = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S18", "Excellent"), _defaultFontName, 22, false, false);
            p5.Add(p5r1);
            p5.Add(p5r2);

            // A single row: the five paragraphs fill the five 20-wide columns from left to right,
            // each centred.
            OfficeApiUtil.AddRowToTable(
                table,
                new Independentsoft.Office.Word.Paragraph[] { p1, p2, p3, p4, p5 },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                },
                _defaultFontName,
                22,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds the count for each of the six categories from the ReadinessDictionary lists,
        /// renders them with GetPieChart at 320 × 320, and centres the image in a borderless,
        /// single-cell, full-width table. Unlike AddReadinessSummaryTable it indexes every category
        /// directly, so each XpReadiness key used here must exist in the dictionary.
        /// </summary>
        private static void AddReadinessSummaryPieCharts(WordDocument doc, Readiness readiness)
        {
            Dictionary<String, int> chartData = new Dictionary<String, int>();

            // The key strings must match the ones GetColorList looks up, and this order of adding
            // them is the colour order GetColorList produces.
            chartData.Add("Excellent", readiness.ReadinessDictionary[XpReadiness.Excellent].Count);
            chartData.Add("Very Good", readiness.ReadinessDictionary[XpReadiness.VeryGood].Count);
            chartData.Add("Good", readiness.ReadinessDictionary[XpReadiness.Good].Count);
            chartData.Add("Fair", readiness.ReadinessDictionary[XpReadiness.Fair].Count);
            chartData.Add("Poor", readiness.ReadinessDictionary[XpReadiness.Poor].Count);
            chartData.Add("Unable to Assess", readiness.ReadinessDictionary[XpReadiness.Unknown].Count);

            Table table;

            int pw = 320;
            int ph = 320;
            // GetPieChart draws at 640 × 640 pixels; the same pw and ph place it here at 320 ×
            // 320.
            Independentsoft.Office.Word.Paragraph p1 = OfficeApiUtil.GetParagraphFromImage(
                GetPieChart(
                    chartData,
                    IL8NHelper._getstring(category, "S19", "XP Computer Upgrade Readiness"),
                    pw,
                    ph),
                pw,
                ph,
                Independentsoft.Office.Word.HorizontalAlignmentType.Center);

            table = new Table(StandardBorderStyle.None); //no borders

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100); //relative to the paper/page

            //Set column widths
            int[] columnWidths = new int[1] { 100 };

            OfficeApiUtil.AddRowToTable(
                table,
                new Independentsoft.Office.Word.Paragraph[] { p1 },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                22,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Turns a readiness level into a cell paragraph. Unknown becomes unknownCharacter as
        /// size-32 text; each of the five known levels becomes its 20 × 20 PNG icon, centred. The
        /// caller picks the Unknown marker: the summary table passes '-' for overall readiness and
        /// the detail tables pass '?'. The level-to-icon mapping must stay in step with
        /// GetReadinessGlyphRun and AddLegendTable.
        /// </summary>
        private static Independentsoft.Office.Word.Paragraph GetReadinessGlyphParagraph(XpReadiness xpReadiness, String unknownCharacter)
        {
            int width = 20;
            int height = 20;
            Image img = null;
            Independentsoft.Office.Word.Paragraph p = null;

            if (xpReadiness == XpReadiness.Unknown)
            {
                p = OfficeApiUtil.CreateParagraph(
                    unknownCharacter,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    32,
                    true,
                    false);
            }
            else
            {
                if (xpReadiness == XpReadiness.Excellent)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Excellent;
                }
                else if (xpReadiness == XpReadiness.VeryGood)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Very_Good;
                }
                else if (xpReadiness == XpReadiness.Good)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Good;
                }
                else if (xpReadiness == XpReadiness.Fair)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Fair;
                }
                else if (xpReadiness == XpReadiness.Poor)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Poor;
                }

                p = OfficeApiUtil.GetParagraphFromImage(
                    img,
                    width,
                    height,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    ImageFormat.Png);
            }

            return p;
        }

        /// <summary>
        /// The run form of GetReadinessGlyphParagraph, used to place the icon inline before other
        /// text, as in the detail banner. Unknown always shows as '?', and images are left-aligned
        /// rather than centred.
        /// </summary>
        private static Independentsoft.Office.Word.Run GetReadinessGlyphRun(XpReadiness xpReadiness)
        {
            int width = 20;
            int height = 20;
            Image img = null;
            Independentsoft.Office.Word.Run r = null;

            if (xpReadiness == XpReadiness.Unknown)
            {
                r = OfficeApiUtil.CreateRun("?", _defaultFontName, 32, true, false);
            }
            else
            {
                if (xpReadiness == XpReadiness.Excellent)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Excellent;
                }
                else if (xpReadiness == XpReadiness.VeryGood)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Very_Good;
                }
                else if (xpReadiness == XpReadiness.Good)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Good;
                }
                else if (xpReadiness == XpReadiness.Fair)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Fair;
                }
                else if (xpReadiness == XpReadiness.Poor)
                {
                    img = global::NetworkAssessment.Properties.Resources.xpmra_Poor;
                }

                r = OfficeApiUtil.GetRunFromImage(
                    img,
                    width,
                    height,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    ImageFormat.Png);
            }

            return r;
        }

        /// <summary>
        /// Counts a computer's applications, skipping any whose upper-cased name contains WINDOWS
        /// or the other excluded vendor word, unless the name also contains OFFICE. Example: 'X
        /// OFFICE SUITE', 'WINDOWS UPDATE AGENT' and 'ACROVIEW' give '2'. Returns the count as text
        /// for the summary table. AddApplicationCompatibility applies the same test, so change both
        /// together or the per-computer count and the application list will disagree.
        /// </summary>
        private static string GetNonWindowsApplications(Computer c)
        {
            String nonWindowsApps = string.Empty;
            int count = 0;
            foreach (Application app in c.Applications)
            {
                String n = app.Name.ToUpper();
                if (n.Contains("OFFICE") == false && (n.Contains("MICROSOFT") || n.Contains("WINDOWS")))
                {
                    continue;
                }
                count++;
            }
            nonWindowsApps = count.ToString();
            return nonWindowsApps;
        }

        /// <summary>
        /// Appends one five-cell row for a computer: name, IP address text, OS string, non-Windows
        /// application count and overall readiness icon ('-' when Unknown). The row gets borders on
        /// all sides and is at least 20 pt high so the 20-pixel icons fit.
        /// </summary>
        private static Independentsoft.Office.Word.Tables.Row AddReadinessSummaryComputersTableRow(
            Independentsoft.Office.Word.Tables.Table table,
            ComputerReadiness computerReadiness)
        {
            // These widths must match the header row's in AddReadinessSummaryComputersTable; both
            // are 34, 17, 17, 16, 16, summing to 100.
            int[] columnWidths = new int[5] { 34, 17, 17, 16, 16 };
            Computer c = computerReadiness.Computer;

            Independentsoft.Office.Word.Paragraph p1 = OfficeApiUtil.CreateParagraph(
                c.Name,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                false,
                false);

            Independentsoft.Office.Word.Paragraph p2 = OfficeApiUtil.CreateParagraph(
                c.IpAddresses,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                false,
                false);

            Independentsoft.Office.Word.Paragraph p3 = OfficeApiUtil.CreateParagraph(
                c.osBestValue,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                false,
                false);

            Independentsoft.Office.Word.Paragraph p4 = OfficeApiUtil.CreateParagraph(
                GetNonWindowsApplications(c),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                false,
                false);

            Independentsoft.Office.Word.Paragraph p5 = GetReadinessGlyphParagraph(
                computerReadiness.GetXpReadiness(),
                "-");
            // Vertical centring lines the icon or marker up with the text in the neighbouring
            // cells.
            p5.VerticalTextAlignment = Independentsoft.Office.Word.VerticalTextAlignment.Center;
            p5.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Tables.Row row = OfficeApiUtil.AddRowToTable(
                table,
                new Independentsoft.Office.Word.Paragraph[] {
                    p1,
                    p2,
                    p3,
                    p4,
                    p5
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                22,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetRowBorders(row, true, true, true, true);
            // 20 * 20 = 400 twips, which is 20 pt. The AtLeast rule lets the row grow for taller
            // content, such as wrapped IP lists.
            row.Height = new Independentsoft.Office.Word.Tables.RowHeight(Independentsoft.Office.Word.HeightRule.AtLeast, 20 * 20);

            return row;
        }

        /// <summary>
        /// Adds the per-computer summary table: a blue header row, then one row per XP computer,
        /// grouped by readiness from Excellent down to Unknown and sorted by name within each
        /// group. The groups are the Readiness object's own lists, sorted in place, so later
        /// readers see the sorted order. If no computer row is added, a single cell spanning all
        /// five columns says that no XP computers were detected.
        /// </summary>
        public static void AddReadinessSummaryComputersTable(
            WordDocument doc,
            Readiness readiness)
        {
            Table table;

            table = new Table(StandardBorderStyle.None); //no borders

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);

            //Set column widths
            int[] columnWidths = new int[5] { 34, 17, 17, 16, 16 };

            Independentsoft.Office.Word.Tables.Row headerRow = OfficeApiUtil.AddRowToTable(
                table,
                new string[] {
                    IL8NHelper._getstring(category, "S20", "Computer Name"),
                    IL8NHelper._getstring(category, "S21", "IP Address(es)"),
                    IL8NHelper._getstring(category, "S22", "OS Version"),
                    IL8NHelper._getstring(category, "S23", "Non-Windows Applications"),
                    IL8NHelper._getstring(category, "S24", "Readiness"),
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                },
                _defaultFontName,
                22,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // With the header flag off, this row is not repeated at the top of each page when the
            // table splits.
            headerRow.Header = Independentsoft.Office.ExtendedBoolean.False;
            OfficeApiUtil.SetRowBorders(headerRow, true, true, true, true);

            // Header cells get white text on the same blue used for the label cells of the summary
            // totals table.
            OfficeApiUtil.SetCellTextColor(headerRow, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(headerRow, 1, Color.White);
            OfficeApiUtil.SetCellTextColor(headerRow, 2, Color.White);
            OfficeApiUtil.SetCellTextColor(headerRow, 3, Color.White);
            OfficeApiUtil.SetCellTextColor(headerRow, 4, Color.White);
            OfficeApiUtil.SetCellShade(headerRow, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(headerRow, 1, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(headerRow, 2, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(headerRow, 3, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(headerRow, 4, Color.FromArgb(84, 141, 212));

            List<String> websiteDomains = new List<string>();

            // EXCELLENT
            List<ComputerReadiness> computers = readiness.ReadinessDictionary[XpReadiness.Excellent];
            // ComputerReadinessComputerNameComparer orders the rows by computer name.
            // AddReadinessDetail sorts the same lists with the same comparer, so both sections
            // list computers in the same order.
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }
            // VERY GOOD
            computers = readiness.ReadinessDictionary[XpReadiness.VeryGood];
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }
            // GOOD
            computers = readiness.ReadinessDictionary[XpReadiness.Good];
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }
            // FAIR
            computers = readiness.ReadinessDictionary[XpReadiness.Fair];
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }
            // POOR
            computers = readiness.ReadinessDictionary[XpReadiness.Poor];
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }
            // UKNOWN
            computers = readiness.ReadinessDictionary[XpReadiness.Unknown];
            // The Unknown group comes last; its readiness column shows '-' instead of an image.
            computers.Sort(new ComputerReadinessComputerNameComparer());
            foreach (ComputerReadiness computerReadiness in computers)
            {
                AddReadinessSummaryComputersTableRow(table, computerReadiness);
            }

            // Column widths are set again once all rows exist: column 3 gets 1080 and column 0
            // gets 2880, in OfficeApiUtil's units.
            OfficeApiUtil.SetColumnWidthPoints(table, 3, 18 * 60);
            OfficeApiUtil.SetColumnWidthPoints(table, 0, 48 * 60);

            // A table holding only the header row means every readiness list was empty.
            if (table.Content.Count == 1)
            {
                // there are no XP computers
                Independentsoft.Office.Word.Tables.Cell noIssues = OfficeApiUtil.CreateCell(
                    IL8NHelper._getstring(category, "S25", "No Windows XP computers detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false,
                    true,
                    100,
                    Independentsoft.Office.Word.ShadingPattern.Clear);
                // The span equals the five grid columns, so the message fills the whole row.
                noIssues.GridSpan = 5;
                // add a new row to the table
                Independentsoft.Office.Word.Tables.Row r1 = new Independentsoft.Office.Word.Tables.Row();
                r1.Content.Add(noIssues);
                table.Content.Add(r1);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the summary page in a fixed order: heading, totals table, ring chart, icon legend
        /// and per-computer table, each separated by an empty paragraph. It ends with a page break
        /// so that the detail section starts on a new page.
        /// </summary>
        public static void AddReadinessSummary(WordDocument doc, NetworkAssessmentModel data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S26", "Readiness Summary"),
                "Heading11",
                _defaultFontName);
            
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //Add summary
            AddReadinessSummaryTable(doc, readiness);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //Add Chart and Legend in a container table
            AddReadinessSummaryPieCharts(doc, readiness);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            AddLegendTable(doc);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //Add readiness for all computers in table
            AddReadinessSummaryComputersTable(doc, readiness);

            // This break ends the summary; AddReadinessDetail starts directly with its heading.
            OfficeApiUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds a half-width, one-column box with a bold title row and four dash-prefixed rows
        /// listing the Windows 8.1 minimum hardware requirements. The border flags differ for the
        /// first, middle and last rows so the five rows form one frame.
        /// </summary>
        private static void AddMinimumRequirementsTable(WordDocument doc)
        {
            Table table;

            Independentsoft.Office.Word.Tables.Row row1, row2, row3, row4, row5;

            table = new Table(StandardBorderStyle.None); //no borders

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 50);
            int[] columnWidths = new int[1] { 100 };

            //Header
            row1 = OfficeApiUtil.AddRowToTable(
                table,
                new string[] {
                    IL8NHelper._getstring(category, "S27", "Windows 8.1 Minimum Requirements")
                },
                HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            // Rows
            row2 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    "-  1 " + IL8NHelper._getstring(category, "S28", "gigahertz (GHz) or faster processor with support for PAE, NX, and SSE2")
                },
                HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // The RAM line has no IL8NHelper lookup, so it reads the same in every language.
            row3 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    "-  1GB RAM (32-bit) / 2GB RAM (64-bit)"
                },
                HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            row4 = OfficeApiUtil.AddRowToTable(
                table, 
                new string[] {
                    "-  " + IL8NHelper._getstring(category, "S29", "16GB available disk space (32-bit) / 20GB (64-bit)")
                },
                HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false, false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            row5 = OfficeApiUtil.AddRowToTable(
                table,
                new string[] {
                    "-  " + IL8NHelper._getstring(category, "S30", "DirectX 9 graphics processor with WDDM (Windows Display Driver Model) 1.0 or higher driver") + " "
                },
                HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            // The border flags are set per row because the table was created with no borders.
            OfficeApiUtil.SetRowBorders(row1, true, true, false, true);
            OfficeApiUtil.SetRowBorders(row2, false, true, false, true);
            OfficeApiUtil.SetRowBorders(row3, false, true, false, true);
            OfficeApiUtil.SetRowBorders(row4, false, true, false, true);
            OfficeApiUtil.SetRowBorders(row5, false, true, true, true);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds two tables for one computer. The first, two columns wide, shows the overall icon
        /// with 'domain\name', then the OS text, then model and IP address side by side, using
        /// 'unable to detect' when either is empty. A tiny empty paragraph separates it from the
        /// second table, which has three columns (label, value, icon) under shaded section headers
        /// for CPU, Memory, OS Drive and Video, followed by an Overall row. The Available Space and
        /// DirectX rows carry values but have empty icon cells.
        /// </summary>
        private static void AddReadinessDetailComputer(
            WordDocument doc,
            ComputerReadiness computerReadiness)
        {
            Computer c = computerReadiness.Computer;
            // Fill for the section header rows; colorAlternate fills the label cells and the top
            // banner.
            Color colorHeader = Color.FromArgb(198, 217, 241);
            Color colorAlternate = Color.FromArgb(219, 229, 241);

            Table table;
            
            table = new Table(StandardBorderStyle.None); //no borders

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 10);
            // This second CellLeftMargin assignment replaces the 80-twip value above, so cells end
            // up with a 10-twip left margin and an 80-twip right margin.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 10);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);

            //Set column widths
            int[] columnWidths = new int[2] { 50, 50 };

            // HEADERS
            Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
            // The banner spans both grid columns. It is built by hand rather than with
            // AddRowToTable so that the icon run and the bold name run can share one paragraph.
            cell1.GridSpan = 2;
            Independentsoft.Office.Word.Run boldRunAlt = GetReadinessGlyphRun(computerReadiness.GetXpReadiness());
            // Two leading spaces separate the icon from the text, giving for example '
            // CORP\PC-01'; the size-36 bold run matches the first row of the summary totals table.
            Independentsoft.Office.Word.Run boldRun = OfficeApiUtil.CreateRun(
                "  " + computerReadiness.Domain + "\\" + c.Name,
                _defaultFontName,
                36,
                true,
                false);
            Independentsoft.Office.Word.Paragraph p1 = new Independentsoft.Office.Word.Paragraph();
            p1.Add(boldRunAlt);
            p1.Add(boldRun);
            cell1.Add(p1);
            Independentsoft.Office.Word.Tables.Row headerRow1 = new Independentsoft.Office.Word.Tables.Row();
            headerRow1.Content.Add(cell1);
            table.Content.Add(headerRow1);
            // Shading is applied after the row has been added; the row holds this same cell
            // object, so the fill still takes effect.
            OfficeApiUtil.SetCellShade(cell1, colorAlternate);

            //Use a spanning cell for OS
            Independentsoft.Office.Word.Tables.Cell osCell = OfficeApiUtil.CreateCell(
                c.osBestValue,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                20,
                false,
                false,
                50,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            osCell.GridSpan = 2;
            Independentsoft.Office.Word.Tables.Row osRow = new Independentsoft.Office.Word.Tables.Row();
            osRow.Content.Add(osCell);
            table.Content.Add(osRow);

            //Nameplate
            Independentsoft.Office.Word.Run mr1 = new Independentsoft.Office.Word.Run();
            mr1.Bold = Independentsoft.Office.ExtendedBoolean.False;
            mr1.AddText(IL8NHelper._getstring(category, "S31", "Model") + ": ");
            Independentsoft.Office.Word.Run mr2 = null;
            // An empty or null MakeModel falls back to the localized 'unable to detect' (key S32);
            // the same key is reused for an empty IP below.
            if (String.IsNullOrEmpty(c.MakeModel))
            {
                mr2 = OfficeApiUtil.CreateRun(
                    IL8NHelper._getstring(category, "S32", "unable to detect"),
                    _defaultFontName,
                    tableFontSize,
                    false,
                    true);
            }
            else
            {
                mr2 = OfficeApiUtil.CreateRun(
                    c.MakeModel,
                    _defaultFontName,
                    tableFontSize,
                    false,
                    true);
            }
            Independentsoft.Office.Word.Paragraph ipP = new Independentsoft.Office.Word.Paragraph();
            ipP.Add(mr1);
            ipP.Add(mr2);

            Independentsoft.Office.Word.Run ipr1 = new Independentsoft.Office.Word.Run();
            ipr1.Bold = Independentsoft.Office.ExtendedBoolean.False;
            ipr1.AddText(IL8NHelper._getstring(category, "S33", "IP Address") + ": ");
            Independentsoft.Office.Word.Run ipr2 = null;
            if (String.IsNullOrEmpty(c.IpAddresses))
            {
                ipr2 = OfficeApiUtil.CreateRun(
                    IL8NHelper._getstring(category, "S32", "unable to detect"),
                    _defaultFontName,
                    tableFontSize,
                    false,
                    true);
            }
            else
            {
                ipr2 = OfficeApiUtil.CreateRun(
                    c.IpAddresses,
                    _defaultFontName,
                    tableFontSize,
                    false,
                    true);
            }
            Independentsoft.Office.Word.Paragraph osP = new Independentsoft.Office.Word.Paragraph();
            osP.Add(ipr1);
            osP.Add(ipr2);

            OfficeApiUtil.AddRowToTable(
                table,
                new Independentsoft.Office.Word.Paragraph[] { ipP, osP },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left
                },
                _defaultFontName,
                22, false, false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);

            doc.Body.Add(table);

            // A size-2 empty paragraph, a near-invisible gap that keeps the banner table and the
            // detail table apart as two tables.
            OfficeApiUtil.AddParagraph(doc, string.Empty, 
                Independentsoft.Office.Word.HorizontalAlignmentType.Left, _defaultFontName, 2, false, false);

            Table detail;

            detail = new Table(StandardBorderStyle.None); //no borders

            detail.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            detail.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            detail.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 10);
            // As above, the later left-margin assignment wins, so detail cells have a 10-twip left
            // margin.
            detail.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 10);
            detail.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100); //relative to the paper/page

            //Set column widths
            int[] columnWidths2 = new int[3] { 15, 73, 12 };

            // H E A D E R
            Color cpuColor = Color.Red;

            // The section header cell spans all three columns of the 15/73/12 grid. The same steps
            // (create the cell, shade it with colorHeader, span 3, set borders, wrap it in a row)
            // repeat for Memory, OS Drive, Video and Overall.
            Independentsoft.Office.Word.Tables.Cell columnName = OfficeApiUtil.CreateCell(
                "CPU",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                true,
                false,
                100,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellShade(columnName, colorHeader);
            columnName.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(columnName, true, true, true, true);
            Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row(new Independentsoft.Office.Word.Tables.Cell[] { columnName });
            detail.Content.Add(headerRow);

            //processor
            Independentsoft.Office.Word.Paragraph rpname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S34", "Processor"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph rpvalue = OfficeApiUtil.CreateParagraph(
                c.Cpu.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            // '?' marks a component that could not be assessed, unlike the '-' used for overall
            // readiness in the summary table.
            Independentsoft.Office.Word.Paragraph rpredsult = GetReadinessGlyphParagraph(
                computerReadiness.GetCpuReadiness(),
                "?");
            Independentsoft.Office.Word.Tables.Row processorRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    rpname,
                    rpvalue,
                    rpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // Each cell gets its border flags one by one, since the detail table was created with
            // no borders.
            OfficeApiUtil.SetCellBorders(processorRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(processorRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(processorRow, 2, true, true, false, true);
            // Only the label column is shaded; the value and icon cells stay unfilled.
            OfficeApiUtil.SetCellShade(processorRow, 0, colorAlternate);

            // MEMORY HEADER
            Independentsoft.Office.Word.Tables.Cell columnNameM = OfficeApiUtil.CreateCell(
                IL8NHelper._getstring(category, "S35", "Memory"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                true,
                false,
                100,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellShade(columnNameM, colorHeader);
            columnNameM.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(columnNameM, true, true, true, true);
            Independentsoft.Office.Word.Tables.Row memoryHeaderRow = new Independentsoft.Office.Word.Tables.Row(new Independentsoft.Office.Word.Tables.Cell[] { columnNameM });
            detail.Content.Add(memoryHeaderRow);

            //ram
            Independentsoft.Office.Word.Paragraph ramrpname = OfficeApiUtil.CreateParagraph("RAM",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph ramrpvalue = OfficeApiUtil.CreateParagraph(
                c.Ram.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph ramrpredsult = GetReadinessGlyphParagraph(
                computerReadiness.GetRamReadiness(),
                "?");
            Independentsoft.Office.Word.Tables.Row ramRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    ramrpname,
                    ramrpvalue,
                    ramrpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellBorders(ramRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(ramRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(ramRow, 2, true, true, true, true);
            OfficeApiUtil.SetCellShade(ramRow, 0, colorAlternate);

            // DISK HEADER
            Independentsoft.Office.Word.Tables.Cell columnNameD = OfficeApiUtil.CreateCell(
                IL8NHelper._getstring(category, "S36", "OS Drive"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                true,
                false,
                100,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellShade(columnNameD, colorHeader);
            columnNameD.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(columnNameD, true, true, true, true);
            Independentsoft.Office.Word.Tables.Row diskHeaderRow = new Independentsoft.Office.Word.Tables.Row(new Independentsoft.Office.Word.Tables.Cell[] { columnNameD });
            detail.Content.Add(diskHeaderRow);

            //os drive
            string osDriveName = "C:";
            // The OS drive is the first two characters of SystemDir, so 'C:\WINDOWS' gives 'C:'.
            // With no Os, an empty SystemDir or one only one character long, it stays 'C:'.
            if (c.Os != null && !string.IsNullOrEmpty(c.Os.SystemDir) && c.Os.SystemDir.Length > 1)
            {
                osDriveName = c.Os.SystemDir.Substring(0, 2);
            }
            Independentsoft.Office.Word.Paragraph driveNamerpname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S37", "Drive Letter"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph driveNamerpvalue = OfficeApiUtil.CreateParagraph(
                osDriveName.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph drivrpredsult = GetReadinessGlyphParagraph(
                computerReadiness.GetDiskReadiness(),
                "?");
            Independentsoft.Office.Word.Tables.Row driveNameRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    driveNamerpname,
                    driveNamerpvalue,
                    drivrpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellBorders(driveNameRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(driveNameRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(driveNameRow, 2, true, true, false, true);
            OfficeApiUtil.SetCellShade(driveNameRow, 0, colorAlternate);

            //disk
            string diskSpace = "";
            // Looks for a disk whose Drive equals the OS drive string exactly, case included. If
            // several match, the last one wins; with no match, the value cell stays empty.
            if (c.Disks != null && c.Disks.Count > 0)
            {
                foreach (Disk d in c.Disks)
                {
                    if (d.Drive == osDriveName)
                    {
                        //this should be the disk
                        diskSpace = d.Avail;
                    }
                }
            }

            Independentsoft.Office.Word.Paragraph diskrpname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S38", "Available Space"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph diskrpvalue = OfficeApiUtil.CreateParagraph(
                diskSpace.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            // The icon cell is left empty here; disk readiness is shown on the drive-letter row
            // above.
            Independentsoft.Office.Word.Paragraph diskrpredsult = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Tables.Row diskRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    diskrpname,
                    diskrpvalue,
                    diskrpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false, 
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellBorders(diskRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(diskRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(diskRow, 2, false, true, true, true);
            OfficeApiUtil.SetCellShade(diskRow, 0, colorAlternate);

            // VIDEO HEADER
            Independentsoft.Office.Word.Tables.Cell columnNameV = OfficeApiUtil.CreateCell(
                IL8NHelper._getstring(category, "S39", "Video"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                true,
                false,
                100,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellShade(columnNameV, colorHeader);
            columnNameV.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(columnNameV, true, true, true, true);
            Independentsoft.Office.Word.Tables.Row videoHeaderRow = new Independentsoft.Office.Word.Tables.Row(new Independentsoft.Office.Word.Tables.Cell[] { columnNameV });
            detail.Content.Add(videoHeaderRow);

            //video
            string videoAdapter = string.Empty;
            // Only the first video controller's name is shown. With a null or empty list the value
            // is empty, while the icon still reflects GetVideoReadiness.
            if (computerReadiness.Computer.videoControllers != null)
            {
                foreach (VideoController videoController in computerReadiness.Computer.videoControllers)
                {
                    videoAdapter = videoController.name;
                    break;
                }
            }
            Independentsoft.Office.Word.Paragraph videorpname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S40", "Video Adapter"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph videorpvalue = OfficeApiUtil.CreateParagraph(
                videoAdapter.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph videorpredsult = GetReadinessGlyphParagraph(
                computerReadiness.GetVideoReadiness(),
                "?");
            Independentsoft.Office.Word.Tables.Row videoRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    videorpname,
                    videorpvalue,
                    videorpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellBorders(videoRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(videoRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(videoRow, 2, true, true, false, true);
            OfficeApiUtil.SetCellShade(videoRow, 0, colorAlternate);

            //Direct X            
            Independentsoft.Office.Word.Paragraph rprpname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S41", "DirectX Version"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph rprpvalue = OfficeApiUtil.CreateParagraph(
                c.directXVersion.Trim(),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            // The icon cell is left empty: the DirectX version is shown for information, with no
            // glyph of its own.
            Independentsoft.Office.Word.Paragraph rprpredsult = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Tables.Row drectXRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    rprpname,
                    rprpvalue,
                    rprpredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellBorders(drectXRow, 0, true, true, true, true);
            OfficeApiUtil.SetCellBorders(drectXRow, 1, true, true, true, true);
            OfficeApiUtil.SetCellBorders(drectXRow, 2, false, true, true, true);
            OfficeApiUtil.SetCellShade(drectXRow, 0, colorAlternate);

            // OVERALL HEADER
            Independentsoft.Office.Word.Tables.Cell columnNameS = OfficeApiUtil.CreateCell(
                "",
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                22,
                true,
                false,
                100,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            OfficeApiUtil.SetCellShade(columnNameS, colorHeader);
            columnNameS.GridSpan = 3;
            OfficeApiUtil.SetCellBorders(columnNameS, true, true, true, true);
            Independentsoft.Office.Word.Tables.Row overalHeaderRow = new Independentsoft.Office.Word.Tables.Row(new Independentsoft.Office.Word.Tables.Cell[] { columnNameS });
            detail.Content.Add(overalHeaderRow);

            //overall
            Independentsoft.Office.Word.Paragraph rpOname = OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S42", "Overall"),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            Independentsoft.Office.Word.Paragraph rpOvalue = OfficeApiUtil.CreateParagraph(
                string.Empty,
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize,
                false,
                false);
            // The same overall result as the banner icon, but with '?' for Unknown instead of the
            // summary table's '-'.
            Independentsoft.Office.Word.Paragraph rpOredsult = GetReadinessGlyphParagraph(
                computerReadiness.GetXpReadiness(),
                "?");
            Independentsoft.Office.Word.Tables.Row overallRow = OfficeApiUtil.AddRowToTable(
                detail,
                new Independentsoft.Office.Word.Paragraph[] {
                    rpOname,
                    rpOvalue,
                    rpOredsult
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Center
                },
                _defaultFontName,
                tableFontSize,
                false,
                false,
                columnWidths2,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // The label and the empty value cell are both shaded, so they read as one band beside
            // the overall icon.
            OfficeApiUtil.SetCellBorders(overallRow, 0, true, false, true, true);
            OfficeApiUtil.SetCellBorders(overallRow, 1, true, false, true, false);
            OfficeApiUtil.SetCellBorders(overallRow, 2, true, true, true, true);
            OfficeApiUtil.SetCellShade(overallRow, 0, colorAlternate);
            OfficeApiUtil.SetCellShade(overallRow, 1, colorAlternate);

            // Once all rows exist, the label column is set to 2160 (36 * 60) and the icon column
            // to 470, in OfficeApiUtil's units.
            OfficeApiUtil.SetColumnWidthPoints(detail, 0, 36 * 60);
            OfficeApiUtil.SetColumnWidthPoints(detail, 2, 470);

            doc.Body.Add(detail);
        }

        /// <summary>
        /// Writes one detail block per XP computer, in group order Excellent down to Unknown and
        /// sorted by name within each group. Computers whose CPU, disk, RAM and video results are
        /// all Unknown are skipped. Blocks go two to a page: four empty paragraphs follow each
        /// odd-numbered block and a page break follows each even-numbered one, so three shown
        /// computers give spacer, break, spacer. If none qualify, a single paragraph says that no
        /// XP computers were detected.
        /// </summary>
        public static void AddReadinessDetail(WordDocument doc, NetworkAssessmentModel data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S43", "Upgrade Readiness Detail"),
                "Heading11",
                _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            int computersWithDetail = 0;

            // The fixed group order matches the summary table: best to worst, then Unknown.
            List<XpReadiness> sortOrder = new List<XpReadiness> {
                XpReadiness.Excellent,
                XpReadiness.VeryGood,
                XpReadiness.Good,
                XpReadiness.Fair,
                XpReadiness.Poor,
                XpReadiness.Unknown
            };
            foreach (XpReadiness readinessKey in sortOrder)
            {
                List<ComputerReadiness> computers = readiness.ReadinessDictionary[readinessKey];
                // Sorting in place again; the summary already sorted these lists with the same
                // comparer, so the order does not change.
                computers.Sort(new ComputerReadinessComputerNameComparer());
                foreach (ComputerReadiness computerReadiness in computers)
                {
                    // Only these four component results are checked, not the overall result; a
                    // computer with any one component known is shown.
                    if (computerReadiness.GetCpuReadiness() == XpReadiness.Unknown
                        && computerReadiness.GetDiskReadiness() == XpReadiness.Unknown
                        && computerReadiness.GetRamReadiness() == XpReadiness.Unknown
                        && computerReadiness.GetVideoReadiness() == XpReadiness.Unknown)
                    {
                        // it is not interesting to show a box with no info
                        continue;
                    }
                    AddReadinessDetailComputer(doc, computerReadiness);
                    computersWithDetail++;
                    // two computers per page
                    if (computersWithDetail % 2 == 0)
                    {
                        OfficeApiUtil.AddPageBreak(doc);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(doc, 4);
                    }
                }
            }

            // Counts only the blocks actually shown, so a network whose XP computers were all
            // skipped also gets this message.
            if (computersWithDetail == 0)
            {
                OfficeApiUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    22,
                    false, true);
            }
        }

        /// <summary>
        /// Renders the collected application list as a bordered three-column table (name, version,
        /// impact) under a blue header row. The list is sorted in place by name, then version.
        /// Impact reads 'count of total computers', so count 3 with total 10 gives '3 of 10
        /// computers', with the words 'of' and 'computers' localized.
        /// </summary>
        private static void AddApplicationCompatibilityTable(WordDocument doc, List<Application> applications, int totalComputers)
        {
            Independentsoft.Office.Word.Tables.Row row;

            Table table;

            table = new Table(StandardBorderStyle.Single);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);

            //Set column widths
            int[] columnWidths = new int[3] { 50, 25, 25 };

            //Header
            row = OfficeApiUtil.AddRowToTable(
                table,
                new string[] {
                    IL8NHelper._getstring(category, "S45", "Application"),
                    IL8NHelper._getstring(category, "S46", "Version"),
                    IL8NHelper._getstring(category, "S47", "Impact"),
                },
                new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left
                    },
                _defaultFontName,
                tableFontSize + 2,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // With the header flag off, the header row is not repeated on each page.
            row.Header = Independentsoft.Office.ExtendedBoolean.False;
            OfficeApiUtil.SetRowBorders(row, true, true, true, true);

            OfficeApiUtil.SetCellTextColor(row, 0, Color.White);
            OfficeApiUtil.SetCellTextColor(row, 1, Color.White);
            OfficeApiUtil.SetCellTextColor(row, 2, Color.White);
            OfficeApiUtil.SetCellShade(row, 0, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(row, 1, Color.FromArgb(84, 141, 212));
            OfficeApiUtil.SetCellShade(row, 2, Color.FromArgb(84, 141, 212));

            applications.Sort(new AppComparerNameThenVersion());

            foreach (Application app in applications)
            {
                Independentsoft.Office.Word.Paragraph appNameP = OfficeApiUtil.CreateParagraph(
                    app.Name,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    tableFontSize + 2,
                    true,
                    false);
                Independentsoft.Office.Word.Paragraph appVersionP = OfficeApiUtil.CreateParagraph(
                    app.Version,
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    tableFontSize + 2,
                    false,
                    false);
                Independentsoft.Office.Word.Paragraph impactP = OfficeApiUtil.CreateParagraph(
                    app.count + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers.ToString() + " " + IL8NHelper._getstring(category, "S49", "computers"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    tableFontSize + 2,
                    false,
                    false);

                Independentsoft.Office.Word.Tables.Row driverRow = OfficeApiUtil.AddRowToTable(
                    table,
                    new Independentsoft.Office.Word.Paragraph[] {
                        appNameP,
                        appVersionP,
                        impactP
                    },
                    new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left
                        },
                    _defaultFontName,
                    tableFontSize + 2,
                    false,
                    false,
                    columnWidths,
                    Independentsoft.Office.Word.ShadingPattern.Clear);
                // Each data row gets borders on all sides, like the header.
                OfficeApiUtil.SetRowBorders(driverRow, true, true, true, true);
            }

            // Only the header row is present: either there are no XP computers or none has a
            // listed application; both cases show the same S44 message.
            if (table.Content.Count == 1)
            {
                // there are no applications
                Independentsoft.Office.Word.Tables.Cell noIssues = OfficeApiUtil.CreateCell(
                    IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    tableFontSize + 2,
                    false,
                    true,
                    100,
                    Independentsoft.Office.Word.ShadingPattern.Clear);
                noIssues.GridSpan = 3;
                // add a new row to the table
                Independentsoft.Office.Word.Tables.Row r1 = new Independentsoft.Office.Word.Tables.Row();
                r1.Content.Add(noIssues);
                table.Content.Add(r1);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Keeps the first three dot-separated parts when there are more than three:
        /// '12.0.6612.1000' becomes '12.0.6612', while '1.2.3' or '5' come back unchanged. Builds
        /// that differ only from the fourth part on therefore share one row in the application
        /// table.
        /// </summary>
        private static String SimplifyVersion(String version)
        {
            String simple = version;
            String[] parts = version.Split('.');
            if (parts.Length > 3)
            {
                simple = parts[0] + "." + parts[1] + "." + parts[2];
            }
            return simple;
        }

        /// <summary>
        /// Writes the application section: heading, explanation, then a table of the applications
        /// found on XP computers. It applies the same name filter as GetNonWindowsApplications and
        /// keys each kept application as 'name|simplified version'. It counts occurrences of each
        /// key across all XP computers, then turns each key back into a new Application carrying
        /// Name, Version and count for AddApplicationCompatibilityTable.
        /// </summary>
        private static void AddApplicationCompatibility(WordDocument doc, NetworkAssessmentModel data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc, 
                IL8NHelper._getstring(category, "S50", "Application Compatibility"),
                "Heading11", _defaultFontName);
            
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S51", "The following is a list of non-Windows applications that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft applications are listed."),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize + 2,
                false,
                false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Dictionary<String, int> applicationList = new Dictionary<String, int>();
            foreach (ComputerReadiness c in readiness.XpComputers)
            {
                Computer computer = c.Computer;
                foreach (Application app in computer.Applications)
                {
                    String n = app.Name.ToUpper();

                    // The same filter as GetNonWindowsApplications: names with OFFICE are kept,
                    // and other names containing WINDOWS or the excluded vendor word are dropped.
                    if (n.Contains("OFFICE") == false && (n.Contains("MICROSOFT") || n.Contains("WINDOWS")))
                    {
                        continue;
                    }

                    // Writes the shortened version back onto the model's Application object, so
                    // the computer's data is changed for anything that reads it after this
                    // section.
                    app.Version = SimplifyVersion(app.Version);

                    String key = app.Name + "|" + app.Version;

                    if (!applicationList.ContainsKey(key))
                    {
                        applicationList.Add(key, 0);
                    }
                    applicationList[key] = applicationList[key] + 1;
                }
            }

            List<Application> applications = new List<Application>();
            foreach (string key in applicationList.Keys)
            {
                // Splitting on '|' recovers the name and the version, which go into a fresh
                // Application, so the table does not work on the model's objects.
                String[] split = key.Split('|');
                if (split.Length > 1)
                {
                    String appname = split[0];
                    String apparch = split[1];
                    int c = applicationList[key];
                    Application app = new Application
                    {
                        Name = appname,
                        Version = apparch,
                        count = c
                    };
                    applications.Add(app);
                }
            }

            // The impact denominator is the number of XP computers, not all computers discovered.
            AddApplicationCompatibilityTable(doc, applications, readiness.XpComputers.Count);
        }

        /// <summary>
        /// Renders one row per 'device|version' key, sorted by key. Each row uses the first
        /// collected Driver for device name, class, provider, date and version, and the list length
        /// for impact. Drivers with an empty DeviceName are skipped. When no row is added, a
        /// six-column spanning row shows the S44 message.
        /// </summary>
        private static void AddDriverCompatibilityTable(WordDocument doc, Dictionary<String, List<Driver>> driverDictionary, int totalComputers)
        {
            Independentsoft.Office.Word.Tables.Row row;

            Table table;

            table = new Table(StandardBorderStyle.Single);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twip, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 100);

            //Set column widths
            int[] columnWidths = new int[6] { 20, 16, 16, 16, 16, 16 };

            //Header
            row = OfficeApiUtil.AddRowToTable(
                table,
                new string[] {
                    IL8NHelper._getstring(category, "S52", "Device"),
                    IL8NHelper._getstring(category, "S53", "Device Type"),
                    IL8NHelper._getstring(category, "S54", "Driver Provider"),
                    IL8NHelper._getstring(category, "S55", "Driver Date"),
                    IL8NHelper._getstring(category, "S56", "Driver Version"),
                    IL8NHelper._getstring(category, "S47", "Impact"),
                },
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize + 2,
                true,
                false,
                columnWidths,
                Independentsoft.Office.Word.ShadingPattern.Clear);
            // With the header flag off, the header row is not repeated on each page.
            row.Header = Independentsoft.Office.ExtendedBoolean.False;

            // add drivers to the table
            List<String> keys = driverDictionary.Keys.ToList();
            // List<string>.Sort() uses the default, culture-sensitive comparer, so the row order
            // follows the culture GenerateXpmraDocument set for this run.
            keys.Sort();
            foreach (String key in keys)
            {
                List<Driver> insts = driverDictionary[key];
                // AddDriverCompatibility creates a key only together with its first Driver, so its
                // lists are never empty; the check covers any other caller.
                if (insts.Count > 0)
                {
                    Driver d = insts[0];

                    if (String.IsNullOrEmpty(d.DeviceName))
                        continue;

                    string date = String.Empty;
                    try
                    {
                        // Parses with the current thread culture and prints in that culture's
                        // short date format. A null or unparsable date is caught and leaves the
                        // cell empty instead of stopping the table.
                        date = DateTime.Parse(d.Date).ToShortDateString();
                    }
                    catch (Exception) { }

                    Independentsoft.Office.Word.Paragraph driverDeviceNameP = OfficeApiUtil.CreateParagraph(
                        d.DeviceName,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        true,
                        false);
                    Independentsoft.Office.Word.Paragraph driverDeviceClassP = OfficeApiUtil.CreateParagraph(
                        d.DeviceClass,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false);
                    Independentsoft.Office.Word.Paragraph driverProviderP = OfficeApiUtil.CreateParagraph(
                        d.ProviderName,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false);
                    Independentsoft.Office.Word.Paragraph driverDateP = OfficeApiUtil.CreateParagraph(
                        date,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false);
                    Independentsoft.Office.Word.Paragraph driverVersionP = OfficeApiUtil.CreateParagraph(
                        d.Version,
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false);
                    // Impact counts the Driver instances under this key across XP computers, for
                    // example '4 of 12 computers'.
                    Independentsoft.Office.Word.Paragraph impactP = OfficeApiUtil.CreateParagraph(
                        insts.Count + " " + IL8NHelper._getstring(category, "S48", "of") + " " + totalComputers.ToString() + " " + IL8NHelper._getstring(category, "S49", "computers"),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false);

                    Independentsoft.Office.Word.Tables.Row driverRow = OfficeApiUtil.AddRowToTable(
                        table,
                        new Independentsoft.Office.Word.Paragraph[] {
                            driverDeviceNameP,
                            driverDeviceClassP,
                            driverProviderP,
                            driverDateP,
                            driverVersionP,
                            impactP
                        },
                        new Independentsoft.Office.Word.HorizontalAlignmentType[] {
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Left
                        },
                        _defaultFontName,
                        tableFontSize + 2,
                        false,
                        false,
                        columnWidths,
                        Independentsoft.Office.Word.ShadingPattern.Clear);
                }
            }

            // Only the header row is present: no XP computers, or all their drivers were filtered
            // out or had no device name.
            if (table.Content.Count == 1)
            {
                // there are no drivers
                Independentsoft.Office.Word.Tables.Cell noIssues = OfficeApiUtil.CreateCell(
                    IL8NHelper._getstring(category, "S44", "No Windows XP computers detected"),
                    Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                    _defaultFontName,
                    tableFontSize + 2,
                    false,
                    true,
                    100,
                    Independentsoft.Office.Word.ShadingPattern.Clear);
                // The span equals the six grid columns, so the message fills the row.
                noIssues.GridSpan = 6;
                // add a new row to the table
                Independentsoft.Office.Word.Tables.Row r1 = new Independentsoft.Office.Word.Tables.Row();
                r1.Content.Add(noIssues);
                table.Content.Add(r1);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Gathers the drivers of every XP computer and drops those whose upper-cased ProviderName
        /// contains WINDOWS or the other excluded vendor word. It groups the rest by
        /// 'DeviceName|Version', keeping every instance so the table can count them. Unlike the
        /// application filter, there is no OFFICE exception here.
        /// </summary>
        private static void AddDriverCompatibility(WordDocument doc, NetworkAssessmentModel data, Readiness readiness)
        {
            OfficeApiUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S57", "Driver Compatibility"),
                "Heading11", _defaultFontName);
            
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S58", "The following is a list of drivers that should be investigated for Windows 8.1 compatibility.  Only non-Microsoft drivers are listed."),
                Independentsoft.Office.Word.HorizontalAlignmentType.Left,
                _defaultFontName,
                tableFontSize + 2,
                false,
                false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Dictionary<String, List<Driver>> driverDictionary = new Dictionary<String, List<Driver>>();
            foreach (ComputerReadiness c in readiness.XpComputers)
            {
                Computer computer = c.Computer;

                foreach (Driver d in computer.drivers)
                {
                    String n = d.ProviderName.ToUpper();

                    if (n.Contains("MICROSOFT") || n.Contains("WINDOWS"))
                    {
                        continue;
                    }

                    // Example: two computers each reporting device 'USB Camera' at version '2.1'
                    // give one key holding two Drivers, shown as '2 of N computers'.
                    String key = d.DeviceName + "|" + d.Version;

                    if (!driverDictionary.ContainsKey(key))
                    {
                        driverDictionary.Add(key, new List<Driver>());
                    }
                    driverDictionary[key].Add(d);
                }
            }
            // N is again the XP computer count, matching the application section.
            AddDriverCompatibilityTable(doc, driverDictionary, readiness.XpComputers.Count);
        }
    }
}
