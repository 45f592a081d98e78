/*
 * Builds a landscape Word report that relates each discovered network device to its physical ports
 * and to the MAC addresses, IPs and hostnames seen on them, and writes it to a stream.
 * GenerateAssessmentDocument drives the run: it page-sets the document, creates the paragraph and
 * bullet styles, adds the cover and a table of contents of bookmark hyperlinks, then adds one
 * section per device. Each device section has a profile table and a ports table. The chosen report
 * style is kept in a static field and the thread culture is switched for the run, so concurrent
 * runs share and overwrite that state.
 */
using Ionic.Zip;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using Color = Independentsoft.Office.Word.Color;
using Formatting = System.Xml.Formatting;
using NetworkAssessment.IL8N;

namespace NetworkAssessment
{
    /// <summary>
    /// Static report generator: every member is static, and GenerateAssessmentDocument sets the
    /// shared style for the helpers it calls.
    /// </summary>
    public class ReportLayer23Detailed
    {
        /// <summary>
        /// WordprocessingML main namespace, for building raw document XML with LINQ to XML.
        /// </summary>
        public static XNamespace ns =
    (XNamespace)"http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup; each lookup's last argument
        /// is the fallback text.
        /// </summary>
        private static string category = "Layer23DetailedReport";
        /// <summary>
        /// Light blue shading for odd-numbered port groups in the ports table.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(0xda, 0xee, 0xf3);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(0xd9, 0xd9, 0xd9);
        /// <summary>
        /// Overwritten from the report style at the start of each GenerateAssessmentDocument call.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");
        public static Bitmap imageSc = global::NetworkAssessment.Properties.Resources.seccenter;
        public static Bitmap imageSv = global::NetworkAssessment.Properties.Resources.wservices2;
        public static int tableFontSize = 20;
        /// <summary>
        /// When false, AddBookmark adds nothing, so the table-of-contents links have no targets.
        /// </summary>
        public static bool withHyperLinks = true;
        /// <summary>
        /// Font for every paragraph added here and for the document's default run font.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Set by GenerateAssessmentDocument and left set after it returns; it is null until the
        /// first call.
        /// </summary>
        static NetworkAssessment.style.IReportStyle _reportStyle = null;

        /// <summary>
        /// Renders into a memory stream and returns its bytes; because generation errors are
        /// swallowed, a failure before saving yields an empty array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// Order matters: styles and numbering are created before any paragraph that names
        /// "Heading11", and bookmarks are added just before the headings they mark. Any exception
        /// is printed to the console and nothing is saved, but the caller's stream is left open and
        /// unchanged by this method.
        /// </summary>
        public static void GenerateAssessmentDocument(style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // Saved so the caller's culture can be put back after the run, including after a
            // caught exception.
            System.Globalization.CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Read before the try, so a null style throws to the caller rather than being
            // swallowed.
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            // Culture-sensitive formatting in this and the called code then follows data.Culture,
            // with en-US used when it is null or empty; an unknown culture name throws and is
            // caught below.
            try
            {
                // force the culture used
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // The shared style object is changed in place before headers, footers and the
                // cover are built from it.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 179;

                WordDocument doc = new WordDocument();
                // The page size comes from the style's landscape size, to match IsLandscape above.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section1 = new Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section1;

                // Replaces any style and numbering definitions the new document had; the Heading11
                // style used below is defined here.
                CreateStyles(doc);
                CreateListStyle(doc);

                // The header title and the first report-name line use the same localized string.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Connectivity"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Layer 2/3 Network Connectivity"), IL8NHelper._getstring(category, "S3", "Detail Report") };

                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // The order of netDevices fixes the 2.n numbering, and both loops below walk it in
                // that order so that link "Device" + n targets device n.
                List<ScanRecord> lsForTopology = data.GetNonAdDevices();
                List<NetworkDevice> netDevices = data.GetNetworkDevices(lsForTopology, true);
                Dictionary<string, MacAddressMap> macAddressMap = data.GetMacAddressMapping();

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                // Hyperlink targets here are literal bookmark names, while AddBookmark below
                // receives localized strings whose defaults are these same names; links resolve
                // only while the two agree.
                OfficeApiUtil.AddHyperlinkToBookmark("AboutThisReport", IL8NHelper._getstring(category, "S5", "About this Report"), "1 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark("DeviceList", IL8NHelper._getstring(category, "S6", "Device Details"), "2 - ", doc);

                int devCounter = 1;
                foreach (NetworkDevice nd in netDevices)
                {
                    // The leading tab indents device entries under item 2; the text is the same
                    // IP-and-hostname string used in the device heading.
                    OfficeApiUtil.AddHyperlinkToBookmark("Device" + devCounter.ToString(), GetDeviceIpAndName(nd), "\t2." + devCounter.ToString() + " - ", doc);
                    devCounter++;
                }
                OfficeApiUtil.AddPageBreak(doc);

                // **************About this report
                AddBookmark(IL8NHelper._getstring(category, "S9", "AboutThisReport"), doc);
                OfficeApiUtil.AddParagraph(doc, "1 - " + IL8NHelper._getstring(category, "S5", "About this Report"), "Heading11", _defaultFontName);
                AddSectionDescription(IL8NHelper._getstring(category, "S7", "This report details the physical connectivity of the network.  This report relates discovered network devices with their physical ports and what is connected to them."), doc);
                OfficeApiUtil.AddPageBreak(doc);
                // **************Device list

                AddBookmark(IL8NHelper._getstring(category, "S8", "DeviceList"), doc);
                OfficeApiUtil.AddParagraph(doc, "2 - " + IL8NHelper._getstring(category, "S6", "Device Details"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                devCounter = 1;
                foreach (NetworkDevice nd in netDevices)
                {
                    // Page break before every device except the first, so each device starts on
                    // its own page without a blank page after the section heading.
                    if (devCounter != 1) OfficeApiUtil.AddPageBreak(doc);
                    // Numbered in step with the table-of-contents loop, which restarts devCounter
                    // at 1.
                    AddBookmark(IL8NHelper._getstring(category, "S10", "Device") + devCounter.ToString(), doc);
                    AddDevice(doc, nd, macAddressMap, data, "2." + devCounter.ToString());
                    devCounter++;
                }

                // Reached only if every earlier step succeeded; nothing is written to the stream
                // otherwise.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            // Runs after the catch, so the original culture is restored whether or not generation
            // failed.
            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Defines one bulleted list (instance 1 pointing at abstract numbering 1) with six levels.
        /// Each level indents 720 more than the previous with a 360 hanging indent. For example,
        /// level 0 is at 720, level 2 at 720 + 2 × 720 = 2160 and level 5 at 4320. Assigning
        /// NumberingDefinitions discards any earlier list definitions.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection numberingDefinitions = doc.NumberingDefinitions.Numberings;
            NumberingDefinitionInstance numDefInst = new NumberingDefinitionInstance()
            {
                AbstractNumberingID = 1,
                ID = 1
            };

            int indentation = 720;
            int indentationIncrement = 720;

            NumberingLevel level0 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 0
            };
            // Level 0 uses a filled dot; levels 1 to 5 all use "o".
            level0.Text = new NumberingLevelText("●");
            level0.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation += indentationIncrement;
            NumberingLevel level1 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 1
            };
            level1.Text = new NumberingLevelText("o");
            level1.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation += indentationIncrement;
            NumberingLevel level2 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 2
            };
            level2.Text = new NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };


            indentation += indentationIncrement;
            NumberingLevel level3 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 3
            };
            level3.Text = new NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation += indentationIncrement;
            NumberingLevel level4 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 4
            };
            level4.Text = new NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation += indentationIncrement;
            NumberingLevel level5 = new NumberingLevel()
            {
                Format = NumberingFormat.Bullet,
                Level = 5
            };
            level5.Text = new NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            AbstractNumbering abstractNumbering = new AbstractNumbering();
            abstractNumbering.Levels.Add(level0);
            abstractNumbering.Levels.Add(level1);
            abstractNumbering.Levels.Add(level2);
            abstractNumbering.Levels.Add(level3);
            abstractNumbering.Levels.Add(level4);
            abstractNumbering.Levels.Add(level5);
            abstractNumbering.ID = 1;
            // The instance and the abstract numbering are both ID 1, so paragraphs that use
            // numbering ID 1 get these levels.
            doc.NumberingDefinitions.Numberings.Add(numDefInst);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
        }

        /// <summary>
        /// Builds a fresh style set with two shaded headings (Heading11 and Heading21, blue text on
        /// pale blue) and one bordered heading (Heading31, black). It also sets document defaults:
        /// black text at size 20 in the default font and no space after paragraphs. Assigning it
        /// replaces the document's styles, so it must run before any paragraph refers to these
        /// style IDs.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styleDefinitions = new StyleDefinitions();
            Color blueColor = new Color(System.Drawing.Color.FromArgb(46, 116, 181));
            Style stylePowerBI = CreateStyleWithBackground("Heading11", 32, _defaultFontName, blueColor, System.Drawing.Color.FromArgb(222, 234, 246));
            styleDefinitions.Styles.Add(stylePowerBI);

            Style stylePowerBI2 = CreateStyleWithBackground("Heading21", 24, _defaultFontName, blueColor, System.Drawing.Color.FromArgb(222, 234, 246));
            styleDefinitions.Styles.Add(stylePowerBI2);

            Style stylePowerBI3 = CreateStyle("Heading31", 16, _black);
            styleDefinitions.Styles.Add(stylePowerBI3);

            styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_black);
            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };
            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Paragraph style whose ID and display name are both the given name. It draws a thin
        /// single bottom border in the text colour and uses single line spacing (240, auto) with
        /// 200 after. Theme fonts are set, but the explicit ASCII font set last makes Latin text
        /// use the default font.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Color runColor)
        {
            Style style = new Style();

            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            // Same priority and non-primary flag as the shaded variant, so the heading styles sort
            // together in the style list.
            style.UserInterfacePriority = 9;

            BottomBorder border = new BottomBorder(StandardBorderStyle.Single);
            border.Space = 2;
            border.Width = 4;
            border.Color = runColor;
            style.ParagraphProperties.BottomBorder = border;
            style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;
            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            spacing1.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing1;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorBidirectional;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            style.RunProperties.Fonts.AsciiFont = _defaultFontName;

            return style;
        }

        /// <summary>
        /// Differs from CreateStyle in having clear shading with the given background instead of a
        /// bottom border, and in setting no explicit ASCII font, so Latin text follows the theme
        /// font.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Color runColor, System.Drawing.Color backgroundColor)
        {
            Style style = new Style();
            style.ID = name;
            style.Name = name;
            style.Type = StyleType.Paragraph;
            style.Primary = ExtendedBoolean.False;
            style.UserInterfacePriority = 9;

            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
            style.ParagraphProperties.Shading.BackgroundColor = new Color(backgroundColor);

            Spacing spacing1 = new Spacing();
            spacing1.After = 200;
            spacing1.Line = 240;
            spacing1.LineRule = LineSpacingRule.Auto;
            style.ParagraphProperties.Spacing = spacing1;
            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MinorBidirectional;
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);
            return style;
        }

        /// <summary>
        /// Adds a bookmark start and its end back to back at the current end of the body, marking a
        /// point rather than a range. The ID is the absolute value of the name's string hash, so
        /// the same name gets the same ID within one process. Does nothing when withHyperLinks is
        /// false.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document)
        {
            if (!withHyperLinks) return;

            long id = Math.Abs(bookmarkName.GetHashCode());

            BookmarkStart start = new BookmarkStart();
            start.Name = bookmarkName;
            start.ID = id;
            document.Body.Add(start);

            BookmarkEnd end = new BookmarkEnd();
            end.ID = id;
            document.Body.Add(end);
        }

        /// <summary>
        /// Surrounds the text with one empty paragraph on each side and sets it justified, non-bold
        /// and non-italic at size 22.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument body)
        {
            OfficeApiUtil.AddEmptyParagraph(body);
            OfficeApiUtil.AddParagraph(body, text, HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(body);
        }

        private static void AddDevice(WordDocument doc, NetworkDevice nd, Dictionary<string, MacAddressMap> macAddressMap, NetworkAssessmentModel data, string section)
        {
            OfficeApiUtil.AddParagraph(doc, section + " - " + GetDeviceIpAndName(nd), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            AddProfileTable(doc, nd);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            AddPortsTable(doc, nd, macAddressMap, data);
        }

        /// <summary>
        /// Adds a two-cell tag/value row only when the value is non-empty, so missing SNMP fields
        /// produce no row. Rows are always added with clear shading, whatever shadingPattern is
        /// passed.
        /// </summary>
        private static void AddRowIfNotEmpty(Table table, string tag, string val, HorizontalAlignmentType[] horizontalAlignmentTypes, string[] fontName, int[] fontSize, bool[] bold, bool[] italic, int[] pctWidth, ShadingPattern shadingPattern)
        {
            if (String.IsNullOrEmpty(val)) return;
            OfficeApiUtil.AddRowToTable(table, new string[] { tag, val }, horizontalAlignmentTypes, fontName, fontSize, bold, italic, pctWidth, ShadingPattern.Clear);
        }

        /// <summary>
        /// Two-column table (30% label, 70% value) spanning the full width. The management IP row
        /// is always present, even if the list is empty. The seven system fields after it appear
        /// only when set, so the table has between 1 and 8 rows before alternate rows are shaded.
        /// </summary>
        private static void AddProfileTable(WordDocument doc, NetworkDevice nd)
        {
            ScanRecord sr = nd.scanRecord;
            Table table = new Table(StandardBorderStyle.Single);
            // Cell margins are in dxa (twentieths of a point), so 80 is 4 points.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            int[] tablePctWidth = { 30, 70 };
            string[] fontNameProfileTable = { _defaultFontName, _defaultFontName };
            int[] fontSizeProfileTable = { 22, 22 };
            bool[] boldProfileTable = { true, false };
            bool[] italicProfileTable = { false, false };

            HorizontalAlignmentType[] horizontalAlignmentTypes = { HorizontalAlignmentType.Justified, HorizontalAlignmentType.Left };

            string ips = String.Join(", ", nd.ipList.ToArray());
            OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S11", "Management IP Address(es)"), ips }, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S12", "Description"), sr.SysDescr, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S13", "Name"), sr.SysName, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S14", "Location"), sr.SysLocation, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S15", "Contact"), sr.SysContact, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S16", "Services"), sr.SysServices, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S17", "Up Time"), sr.SysUpTime, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);
            AddRowIfNotEmpty(table, IL8NHelper._getstring(category, "S18", "Object ID"), sr.SysObjectId, horizontalAlignmentTypes, fontNameProfileTable, fontSizeProfileTable, boldProfileTable, italicProfileTable, tablePctWidth, ShadingPattern.Clear);

            // Must run after every row is added, since it shades and borders the rows that exist
            // at that moment.
            ApplyTableStyleForInformation(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Six-column port table whose widths 8/15/13/17/17/30 add up to 100%. When the device maps
        /// no MACs to ports, it lists one row per interface with the connection columns blank.
        /// Otherwise it adds one row per MAC learned on each port. The port's first four cells are
        /// merged vertically across all its MAC rows, and a port with no MACs gets a single row.
        /// The q counter alternates shading per port, not per row.
        /// </summary>
        private static void AddPortsTable(WordDocument doc, NetworkDevice nd, Dictionary<string, MacAddressMap> macAddressMap, NetworkAssessmentModel data)
        {
            ScanRecord sr = nd.scanRecord;
            Table table = new Table(StandardBorderStyle.Single);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);

            int[] tablePctWidth = { 8, 15, 13, 17, 17, 30 };

            table.Layout = TableLayout.Autofit;

            int fontSize = 22;
            // Header row of the six localized column titles in bold.
            Row firstRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S19", "Interface Number"), IL8NHelper._getstring(category, "S20", "Interface Type"), IL8NHelper._getstring(category, "S21", "Physical Port"), IL8NHelper._getstring(category, "S22", "Port MAC Address"), IL8NHelper._getstring(category, "S23", "Connected MAC Address(es)"), IL8NHelper._getstring(category, "S24", "Associated IP Address/Hostname") }, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, true, false, tablePctWidth, ShadingPattern.Clear);
            // Marked as not a header, so the title row is not repeated on each page the table
            // spans.
            firstRow.Header = ExtendedBoolean.False;

            System.Drawing.Color _colorHeaderRow = System.Drawing.Color.FromArgb(0x92, 0xCD, 0xDC);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRow);

            // Content[0] is the title row just added; each of its six cells gets white text on the
            // darker blue fill.
            Independentsoft.Office.Word.Tables.Row secondRow = (Independentsoft.Office.Word.Tables.Row)table.Content[0];
            OfficeApiUtil.SetCellTextColor(secondRow, 0, System.Drawing.Color.White);
            OfficeApiUtil.SetCellTextColor(secondRow, 1, System.Drawing.Color.White);
            OfficeApiUtil.SetCellTextColor(secondRow, 2, System.Drawing.Color.White);
            OfficeApiUtil.SetCellTextColor(secondRow, 3, System.Drawing.Color.White);
            OfficeApiUtil.SetCellTextColor(secondRow, 4, System.Drawing.Color.White);
            OfficeApiUtil.SetCellTextColor(secondRow, 5, System.Drawing.Color.White);

            // Counts interfaces or ports, starting at 1 for the first; odd values (1, 3, 5...) get
            // the alternate shading.
            int q = 0;
            // if there are no macs indexed, its probably a priter and won't have a port table
            // check to see if there are macs indexed, or it doesn't connect a port to a mac
            if (sr.MibMacToPort.Count < 1)
            {
                // Fallback listing: one row per entry of MibIndexToName, with the key shown as the
                // interface number and the value as the port name.
                foreach (KeyValuePair<string, string> entry in sr.MibIndexToName)
                {
                    q++;
                    string index = entry.Key;
                    string name = entry.Value;
                    string mac = "";
                    string portMac = "";
                    string type = "";
                    // A failed MAC or type lookup is swallowed and leaves that field empty, so one
                    // incomplete interface does not drop its row.
                    try
                    {
                        portMac = sr.MibIndexToPortMac[index];
                    }
                    catch
                    {

                    }
                    try
                    {
                        type = data.GetMib2InterfaceType(sr.MibIndexToType[index]);
                    }
                    catch
                    {

                    }
                    // Connected-MAC and associated-IP columns stay empty in this mode.
                    OfficeApiUtil.AddRowToTable(table, new string[] { index, type, name, portMac, mac, "" }, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false, tablePctWidth, ShadingPattern.Clear);
                    if (q % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(table, table.Content.Count - 1, _colorAlternateRowColor);
                    }

                }

            }
            else
            {
                // The entry key is what MibMacToPort values are compared with below. The entry
                // value is the interface index used for the name, MAC and type lookups, and it is
                // the number shown in the first column.
                foreach (KeyValuePair<string, string> entry in sr.MibPortToIndex)
                {
                    q++;
                    string index = entry.Key;
                    string portNumber = entry.Value;
                    string name = "";
                    string portMac = "";
                    string type = "";
                    try
                    {
                        name = sr.MibIndexToName[portNumber];
                    }
                    catch
                    {

                    }
                    try
                    {
                        portMac = sr.MibIndexToPortMac[portNumber];
                    }
                    catch
                    {

                    }
                    try
                    {
                        type = data.GetMib2InterfaceType(sr.MibIndexToType[portNumber]);
                    }
                    catch
                    {
                    }

                    // For link-aggregation interfaces, the member ports from LagToPort are
                    // appended to the name, for example "Po1 (Gi1/1, Gi1/2)".
                    if (type == "ieee8023adLag")
                    {
                        try
                        {
                            if (sr.LagToPort.ContainsKey(portNumber))
                            {
                                name = name + " (" + String.Join(", ", sr.LagToPort[portNumber]) + ")";
                            }
                        }
                        catch { }
                    }
                    // This single catch covers the whole MAC scan for this port: an exception
                    // stops adding rows for this port, but later ports are still processed.
                    try
                    {
                        int q2 = 0;
                        // Every MAC-to-port entry is scanned for each port, so the work grows with
                        // ports times MACs; matches keep MibMacToPort's enumeration order.
                        foreach (KeyValuePair<string, string> macaddr in sr.MibMacToPort)
                        {
                            if (macaddr.Value == index)
                            {
                                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                                Cell[] arrCells = new Cell[6];
                                for (int i = 0; i < arrCells.Length; i++) arrCells[i] = new Independentsoft.Office.Word.Tables.Cell();

                                // The first matching MAC starts a vertical merge in columns 0 to 3
                                // and holds the port data. Later matches continue the merge with
                                // empty cells, so the port details appear once and span all its
                                // MAC rows.
                                if (q2 == 0)
                                {
                                    arrCells[0].Add(OfficeApiUtil.CreateParagraph(portNumber, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                                    arrCells[1].Add(OfficeApiUtil.CreateParagraph(type, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                                    arrCells[2].Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                                    arrCells[3].Add(OfficeApiUtil.CreateParagraph(portMac, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                                }
                                else
                                {
                                    arrCells[0].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                                    arrCells[1].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                                    arrCells[2].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                                    arrCells[3].Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                    arrCells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Previous);
                                }

                                // Normalised to upper case with hyphens, for example
                                // "aa:bb:cc:00:11:22" becomes "AA-BB-CC-00-11-22". This form is
                                // both displayed and used as the macAddressMap key.
                                string macAddr = macaddr.Key.ToUpper().Replace(":", "-");

                                arrCells[4].Add(OfficeApiUtil.CreateParagraph(macAddr, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                // Columns 4 and 5 restart the merge on every row, so each MAC
                                // keeps its own cells.
                                arrCells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                                string hostname = "";
                                string ip = "";
                                if (macAddressMap.ContainsKey(macAddr))
                                {
                                    hostname = macAddressMap[macAddr].hostname.Trim();
                                    ip = macAddressMap[macAddr].ip.Trim();
                                }
                                ip = GetOnlyIpV4Addresses(ip);
                                string nic = ip;
                                if (nic == "") nic = hostname;
                                else
                                {
                                    if (hostname != "" && hostname != ip) nic = nic + " (" + hostname + ")";
                                }
                                arrCells[5].Add(OfficeApiUtil.CreateParagraph(nic, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false));
                                arrCells[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                                for (int r = 0; r < arrCells.Length; r++)
                                {
                                    row.Add(arrCells[r]);
                                    // Shading is set cell by cell for every row of an odd-numbered
                                    // port, so the whole merged group shares one fill.
                                    if (q % 2 == 1)
                                    {
                                        OfficeApiUtil.SetCellShade(arrCells[r], _colorAlternateRowColor);
                                    }
                                }
                                table.Add(row);
                                q2++;
                            }
                        }
                        // No MAC matched this port, so a single row is added with the connection
                        // columns blank, shaded by the same odd/even rule.
                        if (q2 == 0)
                        {
                            OfficeApiUtil.AddRowToTable(table, new string[] { portNumber, type, name, portMac, "", "" }, HorizontalAlignmentType.Justified, _defaultFontName, fontSize, false, false, tablePctWidth, ShadingPattern.Clear);
                            if (q % 2 == 1)
                            {
                                OfficeApiUtil.SetRowColor(table, table.Content.Count - 1, _colorAlternateRowColor);
                            }
                        }
                    }
                    catch
                    {
                    }

                }

            }

            doc.Body.Add(table);

        }

        /// <summary>
        /// Shades rows at odd positions (the second, fourth and so on) light blue and sets borders
        /// on every row with the given side flags in a darker blue. q3 is the row's index in
        /// table.Content, which SetRowColor expects.
        /// </summary>
        private static void ApplyTableStyleForInformation(Table table)
        {
            System.Drawing.Color borderColor = System.Drawing.Color.FromArgb(146, 205, 220);
            System.Drawing.Color shadedColor = System.Drawing.Color.FromArgb(218, 238, 243);

            int q3 = 0;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                if (q3 % 2 == 1)
                    OfficeApiUtil.SetRowColor(table, q3, shadedColor);
                OfficeApiUtil.SetRowBorders(row, true, false, true, false, borderColor);
                q3++;
            }

        }

        public static string GetDeviceIpAndName(NetworkDevice nd)
        {
            // convert a device into a string that can have the IP and name in it
            string ips = String.Join(", ", nd.ipList.ToArray());
            if (nd.scanRecord.Hostname != "" && nd.scanRecord.Hostname != nd.scanRecord.Ip) ips = ips + " (" + nd.scanRecord.Hostname + ")";
            return ips;
        }

        public static string GetOnlyIpV4Addresses(string ip)
        {
            try
            {
                string retVal = "";
                string[] values = ip.Split(';');
                foreach (string value in values)
                {
                    if (value.Contains(":"))
                    {
                        continue;
                    }
                    if (retVal == "") retVal = value;
                    else retVal = retVal + ", " + value;
                }
                return retVal;
            }
            catch
            {
                // For example, a null input fails at Split and is returned unchanged, as null.
                return ip;
            }
        }

        /// <summary>
        /// Bit flags for the inheritance settings of an access-control entry; values are powers of
        /// two and combine with bitwise OR.
        /// </summary>
        [Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16,
        }

        /// <summary>
        /// Kinds of access-control entry; AccessAllowed is zero, so it cannot be detected as a set
        /// bit in a combined value.
        /// </summary>
        [Flags]
        private enum AceType : int
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2,
        }

        /// <summary>
        /// File access-right bits plus the generic rights in the top four bits. GenericRead is
        /// 2147483648, the highest bit of 32, which is why the enum is based on uint.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 1u,
            FileWriteData = 2u,
            FileAppendData = 4u,
            FileReadEA = 8u,
            FileWriteEA = 16u,
            FileExecute = 32u,
            FileDeleteChild = 64u,
            FileReadAttributes = 128u,
            FileWriteAttributes = 256u,
            Delete = 65536u,
            ReadControl = 131072u,
            WriteDac = 262144u,
            WriteOwner = 524288u,
            Synchronize = 1048576u,
            AccessSystemSecurity = 16777216u,
            MaximumAllowed = 33554432u,
            GenericAll = 268435456u,
            GenericExecute = 536870912u,
            GenericWrite = 1073741824u,
            GenericRead = 2147483648u,
        }
    }
}
