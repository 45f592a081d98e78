/*
 * Produces a landscape Word document that holds only a cover page, using the Independentsoft
 * Office Word library and a caller-supplied IReportStyle. Both public entry points wrap
 * GenerateAssessmentDocument. That method stores the style in a static field, configures it for
 * landscape and builds the page section. It then adds the paragraph styles and a six-level bullet
 * list definition. Finally the style object adds headers, footers and the cover table, and the
 * document is saved to the given stream. The style, colours and settings all live in static
 * fields, so concurrent calls share and overwrite them.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using NetworkAssessment.style;
using Color = System.Drawing.Color;

namespace NetworkAssessment
{
    public class ReportCoverOnly
    {
        /// <summary>
        /// The WordprocessingML main namespace, for building XML element names in that namespace.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// Background tint for alternating table rows as a System.Drawing colour; alternateRowColor
        /// below holds a hex string form.
        /// </summary>
        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Hex RGB text without a leading '#'. Each GenerateAssessmentDocument run replaces it with
        /// the value from the report style.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        
        /// <summary>
        /// Set at the start of each GenerateAssessmentDocument call. Because it is static, the most
        /// recent call's style stays in place afterwards.
        /// </summary>
        private static global::NetworkAssessment.style.IReportStyle _reportStyle;


        #region Document Styling

        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// These resource bitmaps are loaded when the class's static fields are first initialised,
        /// not on each report run.
        /// </summary>
        public static Bitmap imageSc = Properties.Resources.seccenter;
        public static Bitmap imageSv = Properties.Resources.wservices2;

        public static int tableFontSize = 20;
        #endregion

        /// <summary>
        /// Renders into a MemoryStream and returns its bytes. Generation errors are only logged, so
        /// a failed run can return an empty or partly written array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle)
        {
            var ms = new MemoryStream();
            ReportCoverOnly.GenerateAssessmentDocument(reportStyle, ms);
            return ms.ToArray();
        }

        
        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one. The using block closes
        /// the stream even when generation fails, which can leave an empty or partial file on disk.
        /// </summary>
        public static void GenerateAssessmentDocumentFile(string fileName, IReportStyle reportStyle)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                GenerateAssessmentDocument(reportStyle, fs);
            }
        }
        
        /// <summary>
        /// Sets IsLandscape and HeaderPadding on the style before calling any of its other methods.
        /// Adds styles and numbering to the document before the style adds headers, footers and the
        /// cover table. Any exception is printed to the console and not rethrown. The thread
        /// culture captured at entry is restored afterwards, even after a failure, so culture
        /// changes made during generation do not outlive the call.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream)
        {
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            

            try
            {
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;
                WordDocument doc = new WordDocument();


                // Margins come from a shared utility property, and the page size comes from the
                // style's landscape size.
                Independentsoft.Office.Word.Sections.PageMargins pageMargins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section mySec = new Independentsoft.Office.Word.Sections.Section();
                mySec.PageMargins = pageMargins;

                mySec.PageSize = _reportStyle.GetLandscapePageSize();

                doc.Body.Section = mySec;
                CreateStyles(doc);
                CreateListStyle(doc);
                // Headers and footers are built from these two titles. ReportName is set
                // afterwards, with the same titles in reverse order, before the cover table is
                // added.
                _reportStyle.SetHeadersAndFooters(doc, "Blank Report", "NETWORK ASSESSMENT");
                
                _reportStyle.ReportName = new List<string> { "Network Assessment", "Blank Report" };
                
                _reportStyle.AddCoverTable(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Replaces any numbering definitions on the document with a single list. The instance has
        /// ID 1 and points at abstract numbering ID 1, and these IDs must match for the levels to
        /// apply. Level 0 uses a filled-circle bullet, and levels 1 to 5 use "o". Each level's left
        /// indent grows by 720 twips (half an inch), giving 720, 1440, 2160, 2880, 3600 and 4320.
        /// </summary>
        public static void CreateListStyle(Independentsoft.Office.Word.WordDocument doc)
        {
            doc.NumberingDefinitions = new Independentsoft.Office.Word.Numbering.NumberingDefinitions();
            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;
            Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance numberingSpecI = new Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance();
            numberingSpecI.AbstractNumberingID = 1;
            numberingSpecI.ID = 1;

            int left = 720;
            // hanging is used only as the step between levels. Every level's actual hanging indent
            // is a fixed 360 twips, so the bullet sits a quarter inch left of the text.
            int hanging = 720;

            Independentsoft.Office.Word.Numbering.NumberingLevel zero = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            zero.Format = NumberingFormat.Bullet;
            zero.Level = 0;
            zero.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("●");
            zero.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            zero.ParagraphProperties.Indentation.Left = left;
            zero.ParagraphProperties.Indentation.Hanging = 360;

            left = left + hanging;

            Independentsoft.Office.Word.Numbering.NumberingLevel one = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            one.Format = NumberingFormat.Bullet;
            one.Level = 1;
            one.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            one.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            one.ParagraphProperties.Indentation.Left = left;
            one.ParagraphProperties.Indentation.Hanging = 360;

            left = left + hanging;

            Independentsoft.Office.Word.Numbering.NumberingLevel two = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            two.Format = NumberingFormat.Bullet;
            two.Level = 2;
            two.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            two.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            two.ParagraphProperties.Indentation.Left = left;
            two.ParagraphProperties.Indentation.Hanging = 360;

            left = left + hanging;

            Independentsoft.Office.Word.Numbering.NumberingLevel three = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            three.Format = NumberingFormat.Bullet;
            three.Level = 3;
            three.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            three.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            three.ParagraphProperties.Indentation.Left = left;
            three.ParagraphProperties.Indentation.Hanging = 360;

            left = left + hanging;

            Independentsoft.Office.Word.Numbering.NumberingLevel four = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            four.Format = NumberingFormat.Bullet;
            four.Level = 4;
            four.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            four.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            four.ParagraphProperties.Indentation.Left = left;
            four.ParagraphProperties.Indentation.Hanging = 360;

            left = left + hanging;

            Independentsoft.Office.Word.Numbering.NumberingLevel five = new Independentsoft.Office.Word.Numbering.NumberingLevel();
            five.Format = NumberingFormat.Bullet;
            five.Level = 5;
            five.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText("o");
            five.ParagraphProperties.Indentation = new Independentsoft.Office.Word.Indentation();
            five.ParagraphProperties.Indentation.Left = left;
            five.ParagraphProperties.Indentation.Hanging = 360;


            // Both the instance and the abstract definition must be registered, because the
            // instance carries no level formatting of its own.
            Independentsoft.Office.Word.Numbering.AbstractNumbering abstractNumberingSpecI = new Independentsoft.Office.Word.Numbering.AbstractNumbering();
            abstractNumberingSpecI.Levels.Add(zero);
            abstractNumberingSpecI.Levels.Add(one);
            abstractNumberingSpecI.Levels.Add(two);
            abstractNumberingSpecI.Levels.Add(three);
            abstractNumberingSpecI.Levels.Add(four);
            abstractNumberingSpecI.Levels.Add(five);
            abstractNumberingSpecI.ID = 1;
            doc.NumberingDefinitions.Numberings.Add(numberingSpecI);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumberingSpecI);
        }

        /// <summary>
        /// Builds a fresh style set that replaces any already on the document. It holds two shaded
        /// heading styles and one bottom-bordered heading style, which paragraphs must reference by
        /// the exact IDs Heading11, Heading21 and Heading31. The document defaults give every run
        /// the gray colour, size 20 and the default ASCII font, with zero space after paragraphs.
        /// Text without an explicit style inherits those defaults.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions myDoc = new StyleDefinitions();

            Style header1Style = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, Color.LightGray);
            myDoc.Styles.Add(header1Style);

            Style header2Style = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, Color.LightGray);
            myDoc.Styles.Add(header2Style);

            Style header3Style = CreateStyle("Heading31", 16, _black);
            myDoc.Styles.Add(header3Style);

            
            myDoc.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
            myDoc.DefaultProperties.RunProperties.FontSize = 20;
            myDoc.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            myDoc.DefaultProperties.ParagraphProperties.Spacing = new Independentsoft.Office.Word.Spacing();
            myDoc.DefaultProperties.ParagraphProperties.Spacing.After = 0;
            doc.StyleDefinitions = myDoc;
        }

        public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Independentsoft.Office.Word.Styles.Style notActiveStyle = new Independentsoft.Office.Word.Styles.Style();
            notActiveStyle.ID = name;
            notActiveStyle.Name = name;
            notActiveStyle.Type = StyleType.Paragraph;
            notActiveStyle.Primary = ExtendedBoolean.False;
            notActiveStyle.UserInterfacePriority = 9;
            BottomBorder notActiveBottomBorder = new BottomBorder(StandardBorderStyle.Single);
            notActiveBottomBorder.Space = 2;
            notActiveBottomBorder.Width = 4;
            notActiveBottomBorder.Color = runColor;
            notActiveStyle.ParagraphProperties.BottomBorder = notActiveBottomBorder;
            notActiveStyle.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            Independentsoft.Office.Word.Spacing notActiveSpacing = new Independentsoft.Office.Word.Spacing();
            notActiveSpacing.After = 200;
            notActiveSpacing.Line = 240;
            notActiveSpacing.LineRule = LineSpacingRule.Auto;
            notActiveStyle.ParagraphProperties.Spacing = notActiveSpacing;
            notActiveStyle.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            notActiveStyle.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
            notActiveStyle.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            notActiveStyle.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            notActiveStyle.RunProperties.Spacing = 5;
            notActiveStyle.RunProperties.FontKern = 28;
            notActiveStyle.RunProperties.FontSize = fontSize;
            notActiveStyle.RunProperties.ComplexScriptFontSize = fontSize;
            notActiveStyle.RunProperties.Bold = ExtendedBoolean.False;
            notActiveStyle.RunProperties.Color = new RunContentColor(runColor);
            notActiveStyle.RunProperties.Fonts.AsciiFont = _defaultFontName;
            return notActiveStyle;
        }
        /// <summary>
        /// Matches CreateStyle's spacing, theme fonts, kerning, size and colour, with two
        /// differences. The paragraph gets a shaded background instead of a bottom border. No ASCII
        /// font override is set, so ASCII text uses the theme's major font.
        /// </summary>
        public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, Color backgroundColor)
        {
            Style notActiveStyle = new Style();
            notActiveStyle.ID = name;
            notActiveStyle.Name = name;
            notActiveStyle.Type = StyleType.Paragraph;
            notActiveStyle.Primary = ExtendedBoolean.False;
            notActiveStyle.UserInterfacePriority = 9;
            // The Clear pattern lays no pattern over the fill, so the background colour shows
            // solid behind the paragraph.
            notActiveStyle.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
            notActiveStyle.ParagraphProperties.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);
            Independentsoft.Office.Word.Spacing notActiveSpacing = new Independentsoft.Office.Word.Spacing();
            notActiveSpacing.After = 200;
            notActiveSpacing.Line = 240;
            notActiveSpacing.LineRule = LineSpacingRule.Auto;
            notActiveStyle.ParagraphProperties.Spacing = notActiveSpacing;
            notActiveStyle.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            notActiveStyle.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
            notActiveStyle.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
            notActiveStyle.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
            notActiveStyle.RunProperties.Spacing = 5;
            notActiveStyle.RunProperties.FontKern = 28;
            notActiveStyle.RunProperties.FontSize = fontSize;
            notActiveStyle.RunProperties.ComplexScriptFontSize = fontSize;
            notActiveStyle.RunProperties.Bold = ExtendedBoolean.False;
            notActiveStyle.RunProperties.Color = new RunContentColor(runColor);
            return notActiveStyle;
        }
    }
}
