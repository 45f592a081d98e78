/*
 * Builds a PCI security patch installation history report as a Word document using the
 * Independentsoft.Office.Word library, reading patch data from the assessment's SQLite tables.
 * GenerateAssessmentDocument drives the whole build. It switches the thread culture, lays out a
 * landscape section, and installs styles and bullet numbering. It then adds the cover, a
 * hyperlinked contents list and an overview, followed by one section per computer found by
 * GetComputersWithUpdates. Each computer section holds a missing patches table and an installed
 * history table, both filtered to security relevant updates and then recolored by their own style
 * pass. Static fields hold the fonts, colors and report style these steps share.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI.Evidence;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Color = Independentsoft.Office.Word.Color;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.SQLite.Reports.PCI
{
    /// <summary>
    /// Every member is static. _reportStyle is overwritten at the start of each
    /// GenerateAssessmentDocument call and read by later steps of that same call.
    /// </summary>
    public class SecurityPatchInstallationHistoryReport
    {
        public static Dictionary<string, System.Drawing.Color> osColors =
            new Dictionary<string, System.Drawing.Color>();

        public static int id = 1;

        /// <summary>
        /// Gray (89, 89, 89) set by CreateStyles as the default run text color, so any run without
        /// its own color is drawn in it.
        /// </summary>
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Run color of all three heading styles; in the bordered style it is also the bottom
        /// border color.
        /// </summary>
        public static Color _black = new Color(System.Drawing.Color.Black);
        /// <summary>
        /// Text color of the hyperlinked part of each contents entry made by
        /// AddHyperlinkToBookmark.
        /// </summary>
        public static Color hyperLinkColor = new Color("Blue");

        /// <summary>
        /// ASCII font used by the default run properties, the contents entries, section
        /// descriptions and most table rows.
        /// </summary>
        public static string _defaultFontName = "Calibri";


        public static int _spacesBetweenSections = 3;

        /// <summary>
        /// Set from the reportStyle argument at the start of GenerateAssessmentDocument, then used
        /// for page size, header padding, headers, footers and the cover table.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        ///     Generate assessment report in docx format and return it as an array of bytes
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(
            IReportStyle reportStyle, AssessmentData data, string[] savedServices)
        {
            // ToArray copies only the bytes actually written. Generation errors are logged inside
            // GenerateAssessmentDocument rather than thrown, so a failed build can return an empty
            // array instead of raising an exception.
            var outStream = new MemoryStream();

            GenerateAssessmentDocument(reportStyle, outStream, data, savedServices);

            return outStream.ToArray();
        }

        /// <summary>
        ///     Generate assessment report in docx format and save it on given location on disk
        /// </summary>
        public static void GenerateAssessmentDocumentFile(IReportStyle reportStyle,
            AssessmentData data, string fileName, string[] savedServices)
        {
            // FileMode.Create creates the file or truncates an existing one. Because errors are
            // caught inside GenerateAssessmentDocument, a failed build can still leave an empty
            // file at this path.
            var outStream = new FileStream(fileName, FileMode.Create);

            GenerateAssessmentDocument(reportStyle, outStream, data, savedServices);

            outStream.Close();
        }


        /// <summary>
        ///     Generate assessment report in docx format and write it to the given stream
        /// </summary>

        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream,
            AssessmentData data, string[] savedServices)
        {
            // Saved before the culture is switched and restored after the try/catch. Since the
            // catch swallows exceptions, the restore runs whether or not generation fails.
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // Runs outside the try block, so an exception thrown here reaches the caller instead
            // of being logged, and the culture has not yet been changed.
            data.BuildDetectByServiceList(savedServices);

            try
            {
                // The chosen culture is also what DateTime.TryParse uses later when the installed
                // history rows are colored. For example, "03/04/2021" reads as March 4 under en-US
                // but as 3 April under en-GB. An unknown culture name throws here, and that
                // exception is logged, so no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);


                // A single section carries the margins and page size for the whole body.
                var qrDocSect = new Section();
                var margins = OfficeWordAPIUtil.Margins;
                qrDocSect.PageMargins = margins;


                // isLandscape is fixed to true, so the landscape branch with a HeaderPadding of
                // 151 is the one that runs. The portrait branch only holds the alternative values.
                var isLandscape = true;
                if (isLandscape)
                {
                    _reportStyle.IsLandscape = true;
                    _reportStyle.HeaderPadding = 151;
                    qrDocSect.PageSize = _reportStyle.GetLandscapePageSize();
                }
                else
                {
                    _reportStyle.IsLandscape = false;
                    _reportStyle.HeaderPadding = 80;
                    qrDocSect.PageSize = _reportStyle.GetPortraitPageSize();
                }


                var document = new WordDocument();
                document.Body.Section = qrDocSect;


                // CreateStyles replaces doc.StyleDefinitions and defines the "Heading11" style id
                // used by every heading below. CreateListStyle likewise replaces the numbering
                // definitions.
                CreateStyles(document);
                CreateListStyle(document);


                _reportStyle.SetHeadersAndFooters(document, "Security Patch Installation History Report",
                    "PCI ASSESSMENT");
                _reportStyle.ReportName = new List<string>
                    { "PCI Assessment", "Security Patch Installation History Report" };
                _reportStyle.AddCoverTable(document);
                OfficeApiUtil.AddPageBreak(document);
                // The contents list is built by hand from hyperlinks to bookmarks, not from a Word
                // field, so each entry must match a bookmark id added later.
                OfficeApiUtil.AddParagraph(document, "Table of Contents", "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(document);


                // Maps computer id to display name. The two loops below enumerate this same
                // dictionary with no change in between, so contents entry idx and bookmark
                // "Section2." + idx refer to the same computer.
                var computerIds = GetComputersWithUpdates(data);


                AddHyperlinkToBookmark("Section1", "Overview", "1 - ", document);
                AddHyperlinkToBookmark("Section2", "Patch Details", "2 - ", document);

                var idx = 1;
                foreach (var pair in computerIds)
                {
                    // The leading tab indents the sub entries. For the third computer this writes
                    // the plain text "\t2.3 - " followed by a link to bookmark "Section2.3".
                    AddHyperlinkToBookmark("Section2." + idx, pair.Value, "\t2." + idx + " - ", document);
                    idx++;
                }


                OfficeApiUtil.AddPageBreak(document);
                // The bookmark is placed just before its heading so the contents link lands on the
                // heading.
                OfficeApiUtil.AddBookmark("Section1", document);
                OfficeApiUtil.AddParagraph(document, "1 - Overview", "Heading11", _defaultFontName);



                // Split into five runs so the two "RED" words can carry redRunColor while the rest
                // stays plain. The size 22 is in half points, so the text is 11 pt.
                var descParagraph = new Paragraph();

                var run1 = OfficeApiUtil.CreateRun(
                    "This report contains the patching status history of security patches that were identified as required and installed. Computers requiring installation of critical patches that were not installed within 30 days of the release of the patch are highlighted in ",
                    _defaultFontName, 22, false, false);
                var run2 = OfficeApiUtil.CreateRun("RED", _defaultFontName, 22, false, false, false,
                    OfficeApiUtil.redRunColor);
                var run3 = OfficeApiUtil.CreateRun(
                    ". Computers requiring installation of non-critical patches that were not installed within 90 days of the release of the patch are highlighted in ",
                    _defaultFontName, 22, false, false);
                var run4 = OfficeApiUtil.CreateRun("RED", _defaultFontName, 22, false, false, false,
                    OfficeApiUtil.redRunColor);
                var run5 = OfficeApiUtil.CreateRun(".", _defaultFontName, 22, false, false);


                descParagraph.Add(run1);
                descParagraph.Add(run2);
                descParagraph.Add(run3);
                descParagraph.Add(run4);
                descParagraph.Add(run5);

                document.Body.Add(descParagraph);




                OfficeApiUtil.AddPageBreak(document);

                OfficeApiUtil.AddBookmark("Section2", document);
                OfficeApiUtil.AddParagraph(document, "2 - Patch Details", "Heading11", _defaultFontName);
                AddSectionDescription("Each subsection contains detailed patch information per computer.",
                    document);
                OfficeApiUtil.AddEmptyParagraph(document);

                idx = 1;
                foreach (var pair in computerIds)
                {
                    // The first computer follows the section 2 heading on the same page; every
                    // later computer starts on a new page.
                    if (idx != 1)
                        OfficeApiUtil.AddPageBreak(document);
                    OfficeApiUtil.AddBookmark("Section2." + idx, document);
                    AddcomputerTable(document, data, pair.Key, "2." + idx + " - " + pair.Value);
                    idx++;
                }

                // Only reached when no earlier step threw, so on any error nothing is written to
                // outStream.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers get no signal beyond a
                // missing or empty output.
                ReportLogger.Log("Error generating document: " + ex);
            }

            Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Surrounds justified 11 pt text with one empty paragraph above and one below.
        /// </summary>
        public static void AddSectionDescription(string text, WordDocument doc)
        {
            OfficeApiUtil.AddEmptyParagraph(doc);
            OfficeApiUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, _defaultFontName, 22, false,
                false);
            OfficeApiUtil.AddEmptyParagraph(doc);
        }


        /// <summary>
        /// Defines one abstract bullet list with six levels and a numbering instance that points to
        /// it. Level n has a left indent of 720 × (n + 1) twips, giving 720, 1440, 2160, 2880, 3600
        /// and 4320, with a 360 twip hanging indent so each bullet sits half an indent left of its
        /// text.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            // Replaces any numbering definitions already on the document.
            doc.NumberingDefinitions = new NumberingDefinitions();
            NumberingDefinitionInstanceCollection instances = doc.NumberingDefinitions.Numberings;
            // The instance id is what paragraphs reference. Its AbstractNumberingID of 1 must
            // match numbering.ID set below, or the instance points to nothing.
            var instance = new NumberingDefinitionInstance
            {
                AbstractNumberingID = 1,
                ID = 1
            };

            var leftSpace = 720;
            var bulletSpace = 720;

            var level1 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 0
            };
            level1.Text = new NumberingLevelText("●");
            level1.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            leftSpace += bulletSpace; //1440 
            var level2 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 1
            };
            level2.Text = new NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            leftSpace += bulletSpace;
            var level3 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 2
            };
            level3.Text = new NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            leftSpace += bulletSpace;
            var level4 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 3
            };
            level4.Text = new NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            leftSpace += bulletSpace;
            var level5 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 4
            };
            level5.Text = new NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            leftSpace += bulletSpace;
            var level6 = new NumberingLevel
            {
                Format = NumberingFormat.Bullet,
                Level = 5
            };

            level6.Text = new NumberingLevelText("o");
            level6.ParagraphProperties.Indentation = new Indentation
            {
                Left = leftSpace,
                Hanging = 360
            };

            // Levels are added in order 0 to 5, matching each level's Level value.
            var numbering = new AbstractNumbering();
            numbering.Levels.Add(level1);
            numbering.Levels.Add(level2);
            numbering.Levels.Add(level3);
            numbering.Levels.Add(level4);
            numbering.Levels.Add(level5);
            numbering.Levels.Add(level6);
            numbering.ID = 1;

            doc.NumberingDefinitions.Numberings.Add(instance);
            doc.NumberingDefinitions.AbstractNumberings.Add(numbering);
        }

        /// <summary>
        /// Replaces the document's style set with three paragraph styles and default properties.
        /// "Heading11" is 16 pt on light gray shading, "Heading21" is 10 pt on the same shading,
        /// and "Heading31" is 8 pt with a triple bottom border; sizes are in half points.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            //docx styles

            var myStyleDefinitions = new StyleDefinitions();

            // heading 1
            var heading11 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black,
                System.Drawing.Color.LightGray);
            myStyleDefinitions.Styles.Add(heading11);

            // heading 2
            var heading21 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black,
                System.Drawing.Color.LightGray);
            myStyleDefinitions.Styles.Add(heading21);

            // heading 3
            var heading31 = CreateStyle("Heading31", 16, _black);
            myStyleDefinitions.Styles.Add(heading31);


            // These defaults apply to every run and paragraph that does not set its own color,
            // size, font or spacing after, so body text is gray, 10 pt and has no gap after
            // paragraphs.
            myStyleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            myStyleDefinitions.DefaultProperties.RunProperties.FontSize = 20; //10 PT
            myStyleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            myStyleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing
            {
                After = 0
            };

            doc.StyleDefinitions = myStyleDefinitions;
        }


        /// <summary>
        /// Builds a paragraph style whose id and name are both the given name, shaded with
        /// backgroundColor behind the whole paragraph. Text uses the theme's major fonts, so the
        /// font face comes from the document theme rather than the fontName argument.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName,
            Color runColor, System.Drawing.Color backgroundColor)
        {
            //word style
            var style = new Style
            {
                ID = name,
                Name = name,
                Type = StyleType.Paragraph,
                Primary = ExtendedBoolean.False,
                UserInterfacePriority = 9
            };

            style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear)
            {
                BackgroundColor = new Color(backgroundColor)
            };
            // Gives 200 twips (10 pt) after the paragraph. A Line of 240 with the Auto rule is
            // single spacing, because auto line values are in 240ths of a line.
            style.ParagraphProperties.Spacing = new Spacing
            {
                After = 200,
                Line = 240,
                LineRule = LineSpacingRule.Auto
            }; //line spacing

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Fonts.ComplexScriptThemeFont = ThemeFont.MajorBidi;
            // Character spacing of 5 and kerning from 28 half points (14 pt), shared with
            // CreateStyle so both heading kinds look the same apart from shading versus border.
            style.RunProperties.Spacing = 5;
            style.RunProperties.FontKern = 28;
            style.RunProperties.FontSize = fontSize;
            style.RunProperties.ComplexScriptFontSize = fontSize;
            style.RunProperties.Bold = ExtendedBoolean.False;
            style.RunProperties.Color = new RunContentColor(runColor);

            return style;
        }

        /// <summary>
        /// Same run and spacing settings as CreateStyleWithBackground, but marks the paragraph with
        /// a triple bottom border in the run color instead of a shaded background.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Color runColor)
        {
            //word style
            var style = new Style
            {
                ID = name,
                Name = name,
                Type = StyleType.Paragraph,
                Primary = ExtendedBoolean.False,
                UserInterfacePriority = 9
            };

            var border = new BottomBorder(StandardBorderStyle.Triple);


            border.Space = 2;
            border.Width = 4;
            border.Color = runColor;
            style.ParagraphProperties.BottomBorder = border;
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            style.ParagraphProperties.Spacing = new Spacing
            {
                After = 200,
                Line = 240,
                LineRule = LineSpacingRule.Auto
            }; //line spacing

            style.RunProperties.Fonts.AsciiThemeFont = ThemeFont.MajorAscii;
            style.RunProperties.Fonts.EastAsiaThemeFont = ThemeFont.MajorEastAsia;
            style.RunProperties.Fonts.HighAnsiThemeFont = ThemeFont.MajorAscii;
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
        /// Encodes the bitmap as JPEG whatever its source format and disposes it, so the caller
        /// must not use bmp after this call.
        /// </summary>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            var stream = new MemoryStream();
            bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            var bytes = stream.GetBuffer();
            bmp.Dispose();
            stream.Close();
            return bytes;
        }

        /// <summary>
        /// Writes one contents line. The nonHyperlinkText part is a plain run and hyperlinkText is
        /// an internal link to the bookmark named bookmarkId; both are 11 pt.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText,
            WordDocument document)
        {
            //Normal text
            var paragraph = new Paragraph();
            paragraph.Spacing = new Spacing
            {
                After = 0
            };

            var nonHyperlinkRun = new Independentsoft.Office.Word.Run();
            // PreserveSpace keeps the leading tab and trailing spaces of prefixes such as "\t2.1 -
            // ", which Word would otherwise collapse.
            var nhText = new Independentsoft.Office.Word.Text(nonHyperlinkText)
            {
                PreserveSpace = true
            };
            nonHyperlinkRun.Add(nhText);
            nonHyperlinkRun.AsciiFont = _defaultFontName;
            nonHyperlinkRun.FontSize = 22;
            paragraph.Add(nonHyperlinkRun);


            //Hyperlinked text
            var hyperlinkRun = new Independentsoft.Office.Word.Run();
            // Anchor targets a bookmark inside this document rather than an external address, and
            // the tooltip repeats the entry text.
            var hyperlink = new Independentsoft.Office.Word.Hyperlink
            {
                History = ExtendedBoolean.False,
                Anchor = bookmarkId,
                ToolTip = "Jump to " + hyperlinkText
            };
            var runProperties = new RunProperties();


            var text = new Independentsoft.Office.Word.Text(hyperlinkText);

            hyperlinkRun.Color = new RunContentColor(hyperLinkColor);
            hyperlinkRun.Add(text);
            hyperlinkRun.AsciiFont = _defaultFontName;
            hyperlinkRun.FontSize = 22;

            hyperlink.Add(hyperlinkRun);
            paragraph.Add(hyperlink);
            document.Body.Add(paragraph);
        }


        /// <summary>
        /// Writes the computer heading, then the missing patches block, then the installed history
        /// block, with an empty paragraph between them.
        /// </summary>
        private static void AddcomputerTable(WordDocument doc, AssessmentData data, int computerId,
            string sectionName)
        {
            OfficeApiUtil.AddParagraph(doc, sectionName, "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc);

            AddMissingPatchesTable(doc, data, computerId);
            OfficeApiUtil.AddEmptyParagraph(doc);
            AddInstalledPatchesTable(doc, data, computerId);
        }


        /// <summary>
        /// Lists pending updates for one computer from windowsUpdates, skipping rows whose isHidden
        /// is the string 'True', sorted by title. Only rows that pass the security filter below
        /// become table rows.
        /// </summary>
        private static void AddMissingPatchesTable(WordDocument doc, AssessmentData data, int computerId)
        {
            OfficeApiUtil.AddParagraph(doc, "Missing Patches", HorizontalAlignmentType.Justified, _defaultFontName, 24,
                true, true);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The table spans 100% of the text width with 50 twip left and right cell margins.
            var table = new Table(StandardBorderStyle.Triple)
            {
                Width = new
                    Independentsoft.Office.Word.Tables.Width(
                        Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100)
            };

            table.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);


            table.Layout = TableLayout.AutoFit;


            // Column shares passed to AddRowToTable for each row; here they add up to 100.
            var widths = new[] { 51, 9, 15, 25 };

            var headerRow = OfficeApiUtil.AddRowToTable(table,
                new[]
                {
                    "Title", "Severity", "Reboot Behavior", "Last Deployment Change Time"
                }, HorizontalAlignmentType.Justified,
                PciEvidence._defaultFontName, 22, false, false, widths, ShadingPattern.Clear);

            // Marks the header row to repeat at the top of every page the table spans.
            OfficeApiUtil.AddTableHeadingRowRepeat(headerRow);

            var sqlCommand =
                "select title, msrcSeverity, isMandatory, categories, rebootBehavior, lastDeploymentChangeTime" +
                " from windowsUpdates where isHidden <> 'True' and computerId = " + computerId + " order by title";

            DataTable res = new DataTable();
            var error = data.db.GetDataTable(sqlCommand, ref res);

            foreach (DataRow row in res.Rows)
            {
                var severity = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                var mandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                var category = SQLiteDatabase.GetStringFromDataRow(row, "categories");

                // A row is kept when its severity contains "critical", its categories contain
                // "security update" or "critical", or isMandatory equals "true", all
                // case-insensitive. For example, severity "Important" with categories "Security
                // Updates" is kept, while severity "Moderate" with categories "Updates" and
                // mandatory "False" is skipped.
                if (!severity.ToLower().Contains("critical") && !category.ToLower().Contains("security update") &&
                    !category.ToLower().Contains("critical") && mandatory.ToLower() != "true")
                    continue;

                var title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                var rebootBehavior = SQLiteDatabase.GetStringFromDataRow(row, "rebootBehavior");
                var changeTime = SQLiteDatabase.GetStringFromDataRow(row, "lastDeploymentChangeTime");

                // Turns the update API's reboot enum names into readable text. Any other value is
                // shown as stored.
                if (rebootBehavior == "irbCanRequestReboot")
                    rebootBehavior = "Can Request Reboot";
                else if (rebootBehavior == "irbNeverReboots")
                    rebootBehavior = "Never Reboots";
                else if (rebootBehavior == "irbAlwaysRequiresReboot")
                    rebootBehavior = "Always Requires Reboot";

                OfficeApiUtil.AddRowToTable(table,
                    new[]
                    {
                        title, severity, rebootBehavior, changeTime
                    }, HorizontalAlignmentType.Justified,
                    _defaultFontName, 20, true, false, widths, ShadingPattern.Clear);
            }

            // The header row is always present, so a count above 1 means at least one data row
            // survived the filter. Otherwise a note replaces the table.
            if (table.Content.Count > 1)
            {
                ApplyMissingPatchesTableStyle(table);
                doc.Body.Add(table);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "No Missing Patches were detected.",
                    HorizontalAlignmentType.Justified, _defaultFontName, 22, false, true);
            }
        }

        /// <summary>
        /// Fills the header row blue with white text. Every data row gets red text, and fills
        /// alternate between mintGreenColor and white, starting with mintGreenColor on the first
        /// data row: rows 1, 2 and 3 become mint, white, mint.
        /// </summary>
        private static void ApplyMissingPatchesTableStyle(Table table)
        {
            if (table == null || table.Content == null)
                return;

            // Colors
            var headerBlueColor = System.Drawing.Color.FromArgb(68, 114, 196);
            var mintGreenColor = System.Drawing.Color.FromArgb(217, 226, 243);

            var idx = 0;
            var colored = 0;
            int skipColoring = 1;
            foreach (Independentsoft.Office.Word.Tables.Row r in table.Content)
            {
                // Header
                if (idx < skipColoring)
                {
                    OfficeApiUtil.SetRowColor(r, headerBlueColor);
                    OfficeApiUtil.SetRowTextColor(r, System.Drawing.Color.White, true);
                }
                else
                {
                    OfficeApiUtil.SetRowTextColor(r, System.Drawing.Color.Red, false);
                    colored++;
                    if (colored % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(r, mintGreenColor);
                    }
                    else
                    {
                        OfficeApiUtil.SetRowColor(r, System.Drawing.Color.White);
                    }
                }

                idx++;
            }
        }

        /// <summary>
        /// Lists installed updates for one computer from windowsUpdatesInstalled with the same
        /// hidden and security filters as the missing table. Each row is completed with its
        /// operation, result and install date from windowsUpdatesHistory.
        /// </summary>
        private static void AddInstalledPatchesTable(WordDocument doc, AssessmentData data, int computerId)
        {
            OfficeApiUtil.AddParagraph(doc, "Installed Patch History", HorizontalAlignmentType.Justified,
                _defaultFontName, 24,
                true, true);
            OfficeApiUtil.AddEmptyParagraph(doc);

            var table = new Table(StandardBorderStyle.Triple)
            {
                Width = new
                    Independentsoft.Office.Word.Tables.Width(
                        Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100)
            };

            table.CellLeftMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, 50);


            table.Layout = TableLayout.AutoFit;


            // Six column shares adding up to 97, one per header cell below.
            var widths = new[] { 17, 16, 16, 16, 16, 16 };

            // The cell order matters: ApplyInstalledPatchesTableStyle reads severity from cell 1,
            // the release date from cell 4 and the installation date from cell 5.
            var headerRow = OfficeApiUtil.AddRowToTable(table,
                new[]
                {
                    "Title", "Severity", "Operation", "Result", "Patch Release Date",
                    "Patch Installation Date"
                }, HorizontalAlignmentType.Justified,
                PciEvidence._defaultFontName, 22, false, false, widths, ShadingPattern.Clear);

            OfficeApiUtil.AddTableHeadingRowRepeat(headerRow);

            var sqlCommand =
                "select title, msrcSeverity, isMandatory, categories, lastDeploymentChangeTime, updateId" +
                " from windowsUpdatesInstalled where isHidden <> 'True' and computerId = " + computerId +
                " order by title";

            DataTable res = new DataTable();
            var error = data.db.GetDataTable(sqlCommand, ref res);


            foreach (DataRow row in res.Rows)
            {
                var severity = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                var mandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                var category = SQLiteDatabase.GetStringFromDataRow(row, "categories");

                if (!severity.ToLower().Contains("critical") && !category.ToLower().Contains("security update") &&
                    !category.ToLower().Contains("critical") && mandatory.ToLower() != "true")
                    continue;


                var title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                var changeTime = SQLiteDatabase.GetStringFromDataRow(row, "lastDeploymentChangeTime");
                var updateId = SQLiteDatabase.GetStringFromDataRow(row, "updateId");


                // These stay empty when no history row exists, which also makes the style pass
                // skip the date check for that row.
                var operation = "";
                var result = "";
                var installDate = "";

                // Matches on updateId alone, with single quotes doubled so the id cannot end the
                // SQL string literal. Only the first returned row is used below.
                var sqlCommand2 =
                    "select operation, resultCode, installDate" +
                    " from windowsUpdatesHistory where updateId= '" + (updateId ?? "").Replace("'", "''")
                    + "'";

                DataTable res3 = new DataTable();
                error = data.db.GetDataTable(sqlCommand2, ref res3);
                if (res3.Rows.Count > 0)
                {
                    operation = SQLiteDatabase.GetStringFromDataRow(res3.Rows[0], "operation");
                    result = SQLiteDatabase.GetStringFromDataRow(res3.Rows[0], "resultCode");
                    installDate = SQLiteDatabase.GetStringFromDataRow(res3.Rows[0], "installDate");
                }

                // Translates the update operation enum names; any other value is shown as stored.
                if (operation == "uoInstallation")
                    operation = "Installation";
                else if (operation == "uoUninstallation")
                    operation = "Uninstallation";


                // Translates the operation result enum names; unrecognized codes pass through
                // unchanged.
                if (result == "orcInProgress")
                    result = "In Progress";
                else if (result == "orcNotStarted")
                    result = "Not Started";
                else if (result == "orcSucceeded")
                    result = "Succeeded";
                else if (result == "orcSucceededWithErrors")
                    result = "Succeeded With Errors";
                else if (result == "orcFailed")
                    result = "Failed";
                else if (result == "orcAborted")
                    result = "Aborted";


                // The "Patch Release Date" column is filled from lastDeploymentChangeTime, and
                // "Patch Installation Date" from the history installDate.
                OfficeApiUtil.AddRowToTable(table,
                    new[]
                    {
                        title, severity, operation, result, changeTime, installDate
                    }, HorizontalAlignmentType.Justified,
                    _defaultFontName, 20, true, false, widths, ShadingPattern.Clear);
            }

            if (table.Content.Count > 1)
            {
                ApplyInstalledPatchesTableStyle(table);
                doc.Body.Add(table);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "No Missing Patches were detected.",
                    HorizontalAlignmentType.Justified, _defaultFontName, 22, false, true);
            }
        }

        /// <summary>
        /// Colors the header like the missing table and alternates the data row fills in the same
        /// way. It turns a data row's text red only from the dates read back out of its cells.
        /// </summary>
        private static void ApplyInstalledPatchesTableStyle(Table table)
        {
            if (table == null || table.Content == null)
                return;

            // Colors
            var headerBlueColor = System.Drawing.Color.FromArgb(68, 114, 196);
            var mintGreenColor = System.Drawing.Color.FromArgb(217, 226, 243);

            var idx = 0;
            var colored = 0;
            var skipColoring = 1;
            foreach (Independentsoft.Office.Word.Tables.Row r in table.Content)
            {
                // Header
                if (idx < skipColoring)
                {
                    OfficeApiUtil.SetRowColor(r, headerBlueColor);
                    OfficeApiUtil.SetRowTextColor(r, System.Drawing.Color.White, true);
                }
                else
                {
                    var SeverityStr = GetTextFromRowCell(r, 1);
                    var PatchReleaseStr = GetTextFromRowCell(r, 4);
                    var PatchInstallationStr = GetTextFromRowCell(r, 5);

                    // Both dates must be present. They are parsed with the thread culture set in
                    // GenerateAssessmentDocument, so the stored date format has to match that
                    // culture.
                    if (PatchReleaseStr != "" && PatchInstallationStr != "")
                    {
                        DateTime datePatchRelease = DateTime.Now;
                        var releaseParseResult = DateTime.TryParse(PatchReleaseStr, out datePatchRelease);

                        DateTime datePatchInstallation = DateTime.Now;
                        var installParseResult = DateTime.TryParse(PatchInstallationStr, out datePatchInstallation);

                        // Days is the whole number of days, truncated, and negative when
                        // installation precedes release. For example, a row installed 45 days
                        // after release turns red only if its severity is "Critical". At 95 days
                        // it turns red whatever the severity.
                        TimeSpan difference = datePatchInstallation - datePatchRelease;
                        var diffDays = difference.Days;
                        if (diffDays >= 90)
                        {
                            OfficeApiUtil.SetRowTextColor(r, System.Drawing.Color.Red, false);
                        }
                        else if (diffDays >= 30 && SeverityStr.ToLower() == "critical")
                        {
                            OfficeApiUtil.SetRowTextColor(r, System.Drawing.Color.Red, false);
                        }
                    }

                    // The fill alternates independently of the red text, so a red row can have
                    // either fill.
                    colored++;
                    if (colored % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(r, mintGreenColor);
                    }
                    else
                    {
                        OfficeApiUtil.SetRowColor(r, System.Drawing.Color.White);
                    }
                }

                idx++;
            }
        }


        /// <summary>
        /// Reads the first text element of the first run in the first paragraph of the cell at the
        /// given index. Any index, null or cast failure along that path is caught and yields an
        /// empty string, and text split across several runs returns only its first piece.
        /// </summary>
        public static string GetTextFromRowCell(Independentsoft.Office.Word.Tables.Row row, int column)
        {
            try
            {
                var cell = row.Content[column] as Independentsoft.Office.Word.Tables.Cell;
                var paragraph = cell.Content[0] as Paragraph;
                var run = paragraph.Content[0] as Independentsoft.Office.Word.Run;
                var text = run.Content[0] as Independentsoft.Office.Word.Text;

                return text.Value;
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Collects every computer that appears in windowsUpdates, windowsUpdatesInstalled or
        /// windowsUpdatesHistory, keyed by computer id. The display name has IPv4 addresses
        /// appended in parentheses when there are any. Ids come in query order, so a computer named
        /// "A" found only in the installed table is listed after "Z" from windowsUpdates.
        /// </summary>
        public static Dictionary<int, string> GetComputersWithUpdates(AssessmentData data)
        {
            var computerIds = new Dictionary<int, string>();


            var computerSql =
                "select distinct a.computerId, b.name, b.ipAddresses from windowsUpdates as a join computers as b on (a.computerId = b.id) order by b.name";

            DataTable res = new DataTable();
            data.db.GetDataTable(computerSql, ref res);

            foreach (DataRow row in res.Rows)
            {
                // Columns are read by position: 0 is computerId, 1 is name and 2 is ipAddresses,
                // following the select list.
                var compId = SqliteHelper.GetIntFromDataRow(row, 0);
                var compName = SqliteHelper.GetStringFromDataRow(row, 1);
                var compIPAddress = SqliteHelper.GetStringFromDataRow(row, 2);
                var ipaddr = AssessmentData.GetOnlyIpV4Addresses(compIPAddress);
                if (ipaddr != "")
                    compName = compName + " (" + ipaddr + ")";
                // Dictionary.Add throws on a repeated key. This first loop has no ContainsKey
                // check, so it relies on distinct together with the join to computers yielding one
                // row per computerId.
                computerIds.Add(compId, compName);
            }

            // Empties the reused DataTable before the next query fills it.
            res.Clear();

            computerSql =
                "select distinct a.computerId, b.name, b.ipAddresses from windowsUpdatesInstalled as a join computers as b on (a.computerId = b.id) order by b.name";
            data.db.GetDataTable(computerSql, ref res);

            foreach (DataRow row in res.Rows)
            {
                var compId = SqliteHelper.GetIntFromDataRow(row, 0);
                // Computers already added by an earlier query keep their first name and position.
                if (!computerIds.ContainsKey(compId))
                {
                    var compName = SqliteHelper.GetStringFromDataRow(row, 1);
                    var compIPAddress = SqliteHelper.GetStringFromDataRow(row, 2);
                    var ipaddr = AssessmentData.GetOnlyIpV4Addresses(compIPAddress);
                    if (ipaddr != "")
                        compName = compName + " (" + ipaddr + ")";
                    computerIds.Add(compId, compName);
                }
            }

            res.Clear();

            computerSql =
                "select distinct a.computerId, b.name, b.ipAddresses from windowsUpdatesHistory as a join computers as b on (a.computerId = b.id) order by b.name";
            data.db.GetDataTable(computerSql, ref res);

            foreach (DataRow row in res.Rows)
            {
                var compId = SqliteHelper.GetIntFromDataRow(row, 0);
                if (!computerIds.ContainsKey(compId))
                {
                    var compName = SqliteHelper.GetStringFromDataRow(row, 1);
                    var compIPAddress = SqliteHelper.GetStringFromDataRow(row, 2);
                    var ipaddr = AssessmentData.GetOnlyIpV4Addresses(compIPAddress);
                    if (ipaddr != "")
                        compName = compName + " (" + ipaddr + ")";
                    computerIds.Add(compId, compName);
                }
            }

            return computerIds;
        }
    }
}
