/*
 * Builds a quarterly business report as a Word document by comparing an older and a newer network
 * assessment snapshot, together with their vulnerability scans and a survey, and saves it to a
 * stream or returns it as bytes. The public generator forces the thread culture to en-US and
 * stores the report style in a static field. It then sets up the page section, the paragraph
 * styles and the single bullet list definition, and writes the cover, a hand-built table of
 * contents of bookmark hyperlinks and five numbered sections in a fixed order. The sections call
 * private helpers that append tables, styled paragraphs and MindFusion bar charts rendered to
 * bitmaps to the end of the document body, so call order is page order. The styles "Heading11",
 * "Heading21" and "Heading31" and numbering ID 1 must exist before any helper refers to them, and
 * every generation call overwrites the static report style and alternate row color.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Qbr.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using NetworkAssessment.Properties;
using NetworkAssessment.style;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Qbr.Reports
{
    public class QuarterlyBusinessReviewReport
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup in this class, together
        /// with a key such as "S1" and an English default string.
        /// </summary>
        private static string category = "Quarterly Business Review Report";

        public static XNamespace ns =
            "http://schemas.openxmlformats.org/wordprocessingml/2006/main";


        public static Color _colorAlternateRowColor = Color.FromArgb(255, 255, 220);
        public static Color _colorHeaderRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Report style for the current generation call.
        /// GenerateQuarterlyBusinessReviewReportDocument assigns it at the start and then uses it
        /// for the alternate row color, page size, headers and footers, report name and cover
        /// table.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Hex RGB string with no leading '#', replaced by the report style's value on every
        /// generation call. ApplyTableStyle declares a local Color with the same name, so inside
        /// that method the name means the local and not this field.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";

        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";

        public static bool withHyperLinks = true;

        /// <summary>
        /// Font family used for body runs, table cells, list paragraphs, the document-wide default
        /// run properties and the chart fonts.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Black in the Word library's color type. CreateStyles uses it for the Heading31 text, its
        /// bottom border and the document-wide default run color.
        /// </summary>
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);


        public static Independentsoft.Office.Word.Color hyperLinkColor = 
            new Independentsoft.Office.Word.Color("Blue");

        public static System.Drawing.Bitmap imageSc = global::NetworkAssessment.Properties.Resources.seccenter;
        public static System.Drawing.Bitmap imageSv = global::NetworkAssessment.Properties.Resources.wservices2;

        public static int tableFontSize = 20;

        /// <summary>
        /// Generates the report into an in-memory stream and returns its contents. The generator
        /// catches every exception and touches the stream only at its final save, so a failure
        /// anywhere before that save returns an empty array instead of throwing.
        /// </summary>
        public static byte[] GenerateQuarterlyBusinessReviewReportDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel oldData,
            NetworkAssessmentModel newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey)
        {
            var memStream = new MemoryStream();
            GenerateQuarterlyBusinessReviewReportDocument(reportStyle, memStream, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, survey);
            // ToArray copies the whole buffer no matter where the save left the stream position.
            return memStream.ToArray();
        }

        /// <summary>
        /// Assembles the full report and saves it to outStream. Sections are appended in the same
        /// order as the table of contents, and each section heading is preceded by a bookmark built
        /// from the same resource key as its table of contents entry, so the links and targets stay
        /// paired. Nothing is written to outStream until doc.Save. The caller's thread culture is
        /// restored after the try block whether or not an exception occurred.
        /// </summary>
        public static void GenerateQuarterlyBusinessReviewReportDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel oldData,
            NetworkAssessmentModel newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey)
        {
            // Captured so the caller's culture can be put back once generation ends.
            CultureInfo cur = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Records this call's row color from the style before any table is built, replacing
            // the value left by any earlier call.
            alternateRowColor = _reportStyle.GetAlternateRowColor();

            try { 
                // en-US is set because the helpers build text with culture-sensitive ToString
                // calls. Decimals then use '.' as separator, which the literal "0.00" and "0.00%"
                // comparisons in FormatDiff depend on. Under a culture with a comma separator, a
                // zero change would print as "0,00%" and be shown as "+0,00%" instead of the
                // no-change text.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                
                // The style is switched to portrait and given its header padding before the
                // section page size is taken and before headers, footers and the cover are added
                // through it.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 81;
                var doc = new WordDocument();
                // Margins come from a shared utility rather than from the report style; only the
                // page size comes from the style.
                PageMargins margins = OfficeWordAPIUtil.Margins;

                // Create the section
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                // The document has this one section, so its margins and portrait page size govern
                // every page.
                doc.Body.Section = section;

                // Must run before any paragraph names "Heading11", "Heading21" or "Heading31".
                // CreateStyles replaces doc.StyleDefinitions entirely instead of adding to it.
                CreateStyles(doc);
                // Defines numbering ID 1, which AddListParagraph references for every bullet in
                // the SWOT section.
                CreateListStyle(doc);

                // Header and footer texts are localized through the same category. Key "S1" is
                // used again below for the report name and the table of contents.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category,"S1", "Quarterly Business Review"), IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

                // Two-line report name set on the style before AddCoverTable is called.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8NHelper._getstring(category,"S1", "Quarterly Business Review") };

                _reportStyle.AddCoverTable(doc);
                OfficeApiUtil.AddPageBreak(doc);

                // The table of contents is built by hand: a Heading11 paragraph followed by one
                // hyperlink per section, not a Word TOC field, so page numbers are not shown.
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // The first argument of each entry uses the same resource key (S5, S6, S8, S10,
                // S12) as the AddBookmark call for that section further down. A translation of
                // that key therefore changes both ends of the link together. The Introduction
                // entry uses S5 for both arguments, while the other entries use a separate key for
                // their visible text.
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Introduction"), 
                    IL8NHelper._getstring(category, "S5", "Introduction"), "1 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S6", "PreviousQuarter"),
                    IL8NHelper._getstring(category, "S7", "Previous Quarter Performance Review"), "2 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S8", "Issues"),
                    IL8NHelper._getstring(category, "S9", "Issues Review"), "3 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "Swot"),
                    IL8NHelper._getstring(category, "S11", "SWOT Analysis"), "4 - ", doc);
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "ActionPlan"),
                    IL8NHelper._getstring(category, "S13", "Action Plan"), "5 - ", doc);

                OfficeApiUtil.AddPageBreak(doc);

                //Start Introduction
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Introduction"), doc);
                // The "1 - " prefix is hard-coded here and in the table of contents entry.
                // Renumbering a section means changing both places and the sub-section prefixes
                // written by its helper.
                OfficeApiUtil.AddParagraph(doc, 
                    "1 - " + IL8NHelper._getstring(category, "S5", "Introduction"), "Heading11", _defaultFontName);

                // The five introduction paragraphs are fixed localized text at size 22, left
                // aligned and not emphasized, separated by single empty paragraphs.
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "Understanding business requirements and aligning them with the correct Information Technology plans is critical to getting the best return on your investment. This is true whether the objective is to enhance productivity, meet regulatory compliance or just to maintain current systems and achieve lower cost of ownership."), 
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "We do not believe technology should drive your decisions. Rather, our approach to IT initiatives for your business is to focus on aligning business needs with IT. We believe the business need once identified, will drive the IT process. Through our consultative approach, IT goals and initiatives become apparent and form the basis for your IT road map."), 
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "With our combined technology and business focus, we will help you identify the right technology solutions that can deliver high value while controlling costs. We also want to ensure that we are meeting our commitments to your organization and scheduling future services to conform to agreed objectives."), 
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", 
                    "On a quarterly basis your plan is reviewed and updated, as necessary, to address new business situations.  We also provide an analysis of current system health and go over the status of any open projects. Your staff and our team examine IT items in detail, one by one. Projects timelines and budgets are discussed; audit and compliance issues are addressed as well as service level items. Follow up action items are then defined and delegated."), 
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "The Quarterly Business Review helps make sure that your IT business objectives are managed more effectively and expectations properly set."),
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
                //End Introduction

                OfficeApiUtil.AddPageBreak(doc);

                //Start Previous Quarter Performance Review
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S6", "PreviousQuarter"), doc);
                // Adds the key metrics table, then the documentation of changes, both comparing
                // oldData with newData.
                AddPreviousQuarterPerformanceReview(doc, oldData, newData);
                //End Previous Quarter Performance Review

                OfficeApiUtil.AddPageBreak(doc);

                //Start Issues Review
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Issues"), doc);
                // Issues found in the old inputs are listed with their status against the new
                // inputs, followed by the current issue list built from the new data and scans.
                AddIssuesReview(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans);
                //End Issues Review

                OfficeApiUtil.AddPageBreak(doc);

                //Start SWOT
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "Swot"), doc);
                // The SWOT section draws only on the survey; the assessment snapshots and scans
                // play no part in it.
                AddSwot(doc, survey);
                //End SWOT

                OfficeApiUtil.AddPageBreak(doc);

                //Start Action Plan
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "ActionPlan"), doc);
                // The last section holds a highlighted text meant to be replaced in the saved
                // document.
                AddActionPlan(doc);
                //End Action Plan

                doc.Save(outStream);
            } catch (Exception e)
            {
                // Every exception stops here and only its text is printed. The method then returns
                // normally, so a caller sees no error. If the failure came before the save, the
                // stream is also left untouched.
                Console.WriteLine(e.ToString());
            }
            // Runs after both the normal path and the exception path, since the catch handles
            // every Exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = cur;
        }

        /// <summary>
        /// Replaces the document's numbering with a single bullet list. Numbering instance 1 refers
        /// to abstract numbering 1, which defines six levels: level 0 uses a filled circle and
        /// levels 1 to 5 use "o". Each level is indented 720 further than the one before, with a
        /// hanging indent of 360, giving left indents of 720, 1440, 2160, 2880, 3600 and 4320.
        /// </summary>
        public static void CreateListStyle(WordDocument doc)
        {
            // Create numbering definition
            doc.NumberingDefinitions = new NumberingDefinitions();

            NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;
            // Instance ID 1 is the value AddListParagraph writes into each paragraph's
            // NumberingReference. Its AbstractNumberingID must equal the ID given to
            // abstractNumbering below.
            NumberingDefinitionInstance listNumberingInstance =
                new NumberingDefinitionInstance { AbstractNumberingID = 1, ID = 1 };

            int indentation = 720;
            int indentationStep = 720;

            NumberingLevel level0 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 0 };
            level0.Text = new NumberingLevelText("●");
            level0.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };
            // The running indentation is advanced only after a level has copied it, so each level
            // receives the value from before its increment.
            indentation = indentation + indentationStep;

            NumberingLevel level1 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 1 };
            level1.Text = new NumberingLevelText("o");
            level1.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation = indentation + indentationStep;
            NumberingLevel level2 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 2 };
            level2.Text = new NumberingLevelText("o");
            level2.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation = indentation + indentationStep;
            NumberingLevel level3 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 3 };
            level3.Text = new NumberingLevelText("o");
            level3.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation = indentation + indentationStep;
            NumberingLevel level4 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 4 };
            level4.Text = new NumberingLevelText("o");
            level4.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            indentation = indentation + indentationStep;
            NumberingLevel level5 = new NumberingLevel { Format = NumberingFormat.Bullet, Level = 5 };
            level5.Text = new NumberingLevelText("o");
            level5.ParagraphProperties.Indentation = new Indentation()
            {
                Left = indentation,
                Hanging = 360
            };

            // Levels are added in order 0 to 5. A paragraph that asks for a level outside this
            // range has no definition in this list.
            AbstractNumbering abstractNumbering = new AbstractNumbering();

            abstractNumbering.Levels.Add(level0);
            abstractNumbering.Levels.Add(level1);
            abstractNumbering.Levels.Add(level2);
            abstractNumbering.Levels.Add(level3);
            abstractNumbering.Levels.Add(level4);
            abstractNumbering.Levels.Add(level5);
            abstractNumbering.ID = 1;


            // Both the instance and its abstract definition have to be registered for numbering ID
            // 1 to resolve.
            doc.NumberingDefinitions.Numberings.Add(listNumberingInstance);
            doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
        }

        /// <summary>
        /// Builds the three custom paragraph styles and the document-wide run and paragraph
        /// defaults, then installs them as the document's only style definitions.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styleDefinitions = new StyleDefinitions();

            // Blue text color shared by the two shaded heading styles. Both use the same pale blue
            // shading and differ only in size: 32 for Heading11 and 24 for Heading21.
            Independentsoft.Office.Word.Color color = new Independentsoft.Office.Word.Color(Color.FromArgb(46, 116, 181));
            Style style = CreateStyleWithBackground("Heading11", 32, _defaultFontName, color, Color.FromArgb(222, 234, 246));
            styleDefinitions.Styles.Add(style);

            style = CreateStyleWithBackground("Heading21", 24, _defaultFontName, color, Color.FromArgb(222, 234, 246));
            styleDefinitions.Styles.Add(style);

            // Heading31 is the unshaded sub-heading: black text over a thin single black bottom
            // border, with its border and spacing flag set explicitly after CreateStyle returns.
            style = CreateStyle("Heading31", 22, _black);
            style.ParagraphProperties.BottomBorder = new BottomBorder(StandardBorderStyle.Single) { Space = 2, Width = 4, Color = _black };
            style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;
            styleDefinitions.Styles.Add(style);

            // Defaults for every run and paragraph that does not override them: black text, size
            // 20, the default font for ASCII text and no space after paragraphs. Paragraphs in the
            // heading styles get their own spacing of 200 after.
            styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_black);
            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };

            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Returns a non-primary paragraph style with UI priority 9 whose ID and name are both
        /// name. It draws a single bottom border in runColor and uses auto line spacing of 240 with
        /// 200 after. It also sets theme fonts, character spacing 5, kerning 28, the given size for
        /// both normal and complex-script text, non-bold weight and runColor as text color.
        /// </summary>
        public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
        {
            Style result = new Style();
            result.ID = name;
            result.Name = name;
            result.Type = StyleType.Paragraph;
            result.Primary = ExtendedBoolean.False;
            result.UserInterfacePriority = 9;

            result.ParagraphProperties.BottomBorder = new BottomBorder(StandardBorderStyle.Single) { Space = 2, Width = 4, Color = runColor };
            result.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;

            // With LineRule Auto, a Line value of 240 is single line spacing in WordprocessingML.
            result.ParagraphProperties.Spacing = new Spacing { After = 200, Line = 240, LineRule = LineSpacingRule.Auto };

            result.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorHighAnsi;
            result.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Unsupported;
            result.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorHighAnsi;
            result.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorBidirectional;
            result.RunProperties.Spacing = 5;
            result.RunProperties.FontKern = 28;
            result.RunProperties.FontSize = fontSize;
            result.RunProperties.ComplexScriptFontSize = fontSize;
            result.RunProperties.Bold = ExtendedBoolean.False;
            result.RunProperties.Color = new RunContentColor(runColor);
            // The explicit ASCII font is set only in this method; CreateStyleWithBackground sets
            // none.
            result.RunProperties.Fonts.AsciiFont = _defaultFontName;
            return result;
        }

        /// <summary>
        /// Same settings as CreateStyle, except that the paragraph gets backgroundColor shading
        /// instead of a bottom border and the style sets no explicit ASCII font.
        /// </summary>
        public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, 
            Independentsoft.Office.Word.Color runColor, Color backgroundColor)
        {
            Style result = new Style();
            result.ID = name;
            result.Name = name;
            result.Type = StyleType.Paragraph;
            result.Primary = ExtendedBoolean.False;
            result.UserInterfacePriority = 9;

            // A Clear shading pattern fills the paragraph with the background color alone, with no
            // pattern drawn over it.
            result.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear)
                { BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor) };

            result.ParagraphProperties.Spacing = new Spacing { After = 200, Line = 240, LineRule = LineSpacingRule.Auto };

            result.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorHighAnsi;
            result.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Unsupported;
            result.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorHighAnsi;
            result.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MinorBidirectional;
            result.RunProperties.Spacing = 5;
            result.RunProperties.FontKern = 28;
            result.RunProperties.FontSize = fontSize;
            result.RunProperties.ComplexScriptFontSize = fontSize;
            result.RunProperties.Bold = ExtendedBoolean.False;
            result.RunProperties.Color = new RunContentColor(runColor);
            return result;
        }

        /// <summary>
        /// Styles a table with alternate row shading turned on.
        /// </summary>
        private static void ApplyTableStyle(Table table)
        {
            ApplyTableStyle(table, true);
        }

        /// <summary>
        /// Colors rows by their position in table.Content. Row 0 gets a blue fill and white text in
        /// every cell. Odd positions 1, 3, 5 and so on get a pale blue fill when useAlternateColor
        /// is true, and even positions after the header keep the default background. For a header
        /// plus four data rows, the first and third data rows are shaded. The local colors hide the
        /// static fields of the same purpose. Call it only after every row has been added, since
        /// rows added later stay unstyled.
        /// </summary>
        private static void ApplyTableStyle(Table table, bool useAlternateColor)
        {
            Color headerRowColor = Color.FromArgb(68, 114, 196);
            Color alternateRowColor = Color.FromArgb(217, 226, 243);
            var currentRow = 0;
            foreach (Row row in table.Content)
            {
                if (currentRow == 0)
                {
                    // Rows are addressed by index, so currentRow must stay in step with the
                    // enumeration order.
                    OfficeApiUtil.SetRowColor(table, currentRow, headerRowColor);
                    for (int i = 0; i < row.Content.Count; i++)
                    {
                        // Loops by cell index so a header row with any number of cells gets white
                        // text throughout.
                        OfficeApiUtil.SetCellTextColor(row, i, Color.White);
                    }
                }
                else if (currentRow % 2 == 1)
                {
                    if (useAlternateColor)
                    {
                        OfficeApiUtil.SetRowColor(table, currentRow, alternateRowColor);
                    }
                }
                currentRow++;
            }
        }

        /// <summary>
        /// Turns a raw difference string into its display form. null is returned unchanged. Exactly
        /// "0", "0.00", "0%" and "0.00%" become the localized "no change" text. Any other string
        /// gets a leading "+" unless it already starts with "-". So "4" becomes "+4", "-2.50%"
        /// stays "-2.50%", and a zero written with other precision, such as "0.0%", becomes
        /// "+0.0%".
        /// </summary>
        private static string FormatDiff(string diff)
        {
            if (diff == null)
            {
                return diff;
            }

            if (diff == "0" || diff == "0.00" || diff == "0%" || diff == "0.00%")
            {
                return IL8NHelper._getstring(category, "S19", "no change");
            }
            else
            {
                if (!diff.StartsWith("-"))
                {
                    diff = "+" + diff;
                }

                return diff;
            }
        }

        /// <summary>
        /// Adds heading 2.1 and a four-column table of five metrics: active computers and enabled
        /// users within thirty days, then antivirus, backup and patch coverage percentages. Each
        /// row shows the new value, the old value and the new-minus-old difference passed through
        /// FormatDiff. The two value columns always show two decimals through the "0.00" format.
        /// The difference uses the default decimal ToString, so its decimal places follow the scale
        /// of the operands.
        /// </summary>
        private static void AddPreviousQuarterKeyMetricsAchieved(WordDocument doc, NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {
            OfficeApiUtil.AddParagraph(doc, "2.1 - " + IL8NHelper._getstring(category, "S20", "Key Metrics"), "Heading11", _defaultFontName);

            Table table = new Table(StandardBorderStyle.Single);

            // Cell margins are given in dxa, twentieths of a point, so 80 is four points.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            // A percent width of 100 stretches the table across the text area.
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            // The per-column arrays run parallel to the cell arrays and are reused for every row,
            // so their length must match the number of cells. The widths add up to 100, and only
            // the first column is bold.
            int[] width = { 25, 25, 25, 25 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22, 22 };
            bool[] fontBold = { true, false, false, false };
            bool[] fontItalic = { false, false, false, false };
            // In the header row the first cell is left empty above the metric names, and the other
            // three cells are centered column titles.
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { "", IL8NHelper._getstring(category, "S21", "Current"), IL8NHelper._getstring(category, "S22", "Previous"), IL8NHelper._getstring(category, "S23", "Trend") }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Center
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            // Clears the repeat-as-header flag, so this row is not repeated at the top of a
            // following page.
            headerRow.Header = ExtendedBoolean.False;

            // Both snapshots answer the same questions, so each pair of values can be compared
            // directly.
            int computerCount = newData.GetComputersWithinThirtyDaysCount();
            int oldComputerCount = oldData.GetComputersWithinThirtyDaysCount();
            int userCount = newData.GetEnabledUsersWithinThirtyDaysCount();
            int oldUserCount = oldData.GetEnabledUsersWithinThirtyDaysCount();
            decimal antivirusCoverage = newData.GetAntiVirusCoveragePercentage();
            decimal oldAntivirusCoverage = oldData.GetAntiVirusCoveragePercentage();
            decimal backupCoverage = newData.GetBackupCoveragePercentage();
            decimal oldBackupCoverage = oldData.GetBackupCoveragePercentage();
            decimal patchCoverage = newData.GetPatchCoveragePercentage();
            decimal oldPatchCoverage = oldData.GetPatchCoveragePercentage();

            // Worked example: 52 computers now and 48 before gives "4", shown as "+4". With 48 now
            // and 52 before the result is "-4", which is kept as it is.
            var computerDiff = FormatDiff((computerCount - oldComputerCount).ToString());
            var userDiff = FormatDiff((userCount - oldUserCount).ToString());
            // The "%" is appended before FormatDiff. Coverage of 92.50 now against 95.00 before
            // gives "-2.50%". Equal two-decimal values give "0.00%" and are shown as the no-change
            // text.
            var antivirusDiff = FormatDiff((antivirusCoverage - oldAntivirusCoverage).ToString() + "%");
            var backupDiff = FormatDiff((backupCoverage - oldBackupCoverage).ToString() + "%");
            var patchDiff = FormatDiff((patchCoverage - oldPatchCoverage).ToString() + "%");

            // Data rows align the label left and the three numbers right, while the header centers
            // its titles.
            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S24", "Total Active Computers"), computerCount+"", oldComputerCount+""
                , computerDiff
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S25", "Total Active Users"), userCount+"", oldUserCount+""
                , userDiff
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S26", "Total Active Anti-virus Coverage"), antivirusCoverage.ToString("0.00") + "%", oldAntivirusCoverage.ToString("0.00") + "%"
                , antivirusDiff
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S27", "Backup Coverage"), backupCoverage.ToString("0.00") + "%", oldBackupCoverage.ToString("0.00") + "%"
                , backupDiff
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S28", "Patch Coverage"), patchCoverage.ToString("0.00") + "%", oldPatchCoverage.ToString("0.00") + "%"
                , patchDiff
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right, HorizontalAlignmentType.Right }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            ApplyTableStyle(table);
            // The table is appended only once complete, so it follows the 2.1 heading directly.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Lists added computers before removed ones in a three-column Action, Type, Detail table,
        /// with widths 25, 25 and 50. Type holds the computer's osBestValue and Detail its name.
        /// With both lists empty, only the header row is produced.
        /// </summary>
        private static void AddChangedComputersTable(WordDocument doc, List<Computer> addedComputers, List<Computer> removedComputers)
        {

            Table table = new Table(StandardBorderStyle.Single);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            int[] width = { 25, 25, 50 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22 };
            bool[] fontBold = { true, false, false };
            bool[] fontItalic = { false, false, false };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[]
                {
                    IL8NHelper._getstring(category, "S29", "Action"), IL8NHelper._getstring(category, "S30", "Type"),
                    IL8NHelper._getstring(category, "S31", "Detail")
                }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            headerRow.Header = ExtendedBoolean.False;

            // Each added computer becomes one ADDED row. The removed computers follow with
            // REMOVED, so the two groups never interleave.
            foreach (Computer computer in addedComputers)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S32", "ADDED"), computer.osBestValue, computer.Name
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }

            foreach (Computer computer in removedComputers)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S33", "REMOVED"), computer.osBestValue, computer.Name
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }
            ApplyTableStyle(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Same layout as the computer table, but Type always shows the localized word for printer
        /// and Detail shows the printer name.
        /// </summary>
        private static void AddChangedPrintersTable(WordDocument doc, List<Printer> addedPrinters, List<Printer> removedPrinters)
        {

            Table table = new Table(StandardBorderStyle.Single);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            int[] width = { 25, 25, 50 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22 };
            bool[] fontBold = { true, false, false };
            bool[] fontItalic = { false, false, false };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[]
                {
                    IL8NHelper._getstring(category, "S29", "Action"), IL8NHelper._getstring(category, "S30", "Type"),
                    IL8NHelper._getstring(category, "S31", "Detail")
                }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            headerRow.Header = ExtendedBoolean.False;

            foreach (Printer printer in addedPrinters)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S32", "ADDED"), IL8NHelper._getstring(category, "S34", "Printer"), printer.Name
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }

            foreach (Printer printer in removedPrinters)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S33", "REMOVED"), IL8NHelper._getstring(category, "S34", "Printer"), printer.Name
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }
            ApplyTableStyle(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Rows come in a fixed order: added users, disabled users, one MODIFIED row per changed
        /// security group, then deleted users. User rows show the display name.
        /// </summary>
        private static void AddChangedUsersTable(WordDocument doc, List<User> addedUsers, List<User> removedUsers, List<Group> changedGroups, List<User> disabledUsers)
        {

            Table table = new Table(StandardBorderStyle.Single);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            int[] width = { 25, 25, 50 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22 };
            bool[] fontBold = { true, false, false };
            bool[] fontItalic = { false, false, false };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[]
                {
                    IL8NHelper._getstring(category, "S29", "Action"), IL8NHelper._getstring(category, "S30", "Type"),
                    IL8NHelper._getstring(category, "S31", "Detail")
                }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            headerRow.Header = ExtendedBoolean.False;

            foreach (User user in addedUsers)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S32", "ADDED"), IL8NHelper._getstring(category, "S36", "User"), user.DisplayName
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }

            foreach (User user in disabledUsers)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S35", "DISABLED"), IL8NHelper._getstring(category, "S36", "User"), user.DisplayName
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }

            // Each changed group is compared in both directions with its previous version, which
            // GetPreviousValue returns and which is cast to Group. Members only in the new version
            // are listed as added, members only in the old one as removed. For old members {A, B}
            // and new members {B, C} in group Admins, the detail reads "Admins(Added: C)(Removed:
            // A)" using display names. With no membership difference only the group name appears.
            foreach (Group group in changedGroups)
            {
                string addedRemovedString = group.Name;
                Group oldGroup = (Group)group.GetPreviousValue();

                StringBuilder addedUsersSb = new StringBuilder();
                foreach (User member in group.Members)
                {
                    // Contains matches members by the equality User defines, not by display name.
                    if (!oldGroup.Members.Contains(member))
                    {
                        addedUsersSb.Append(member.DisplayName).Append(",");
                    }
                }

                if (addedUsersSb.Length > 0)
                {
                    // Every name is followed by a comma, so shortening by one removes only the
                    // last one. The length check keeps this from running on an empty builder.
                    addedUsersSb.Length--;//chop off last comma
                    addedRemovedString += "(" + IL8NHelper._getstring(category, "S37", "Added") + ": " + addedUsersSb.ToString() + ")";
                }

                var removedUsersSb = new StringBuilder();
                foreach (User member in oldGroup.Members)
                {
                    if (!group.Members.Contains(member))
                    {
                        removedUsersSb.Append(member.DisplayName).Append(",");
                    }
                }
                if (removedUsersSb.Length > 0)
                {
                    removedUsersSb.Length--;//chop off last comma
                    addedRemovedString += "(" + IL8NHelper._getstring(category, "S38", "Removed") + ": " + removedUsersSb.ToString() + ")";
                }
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S39", "MODIFIED"), IL8NHelper._getstring(category, "S40", "Security Group"), addedRemovedString
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }

            foreach (User user in removedUsers)
            {
                OfficeApiUtil.AddRowToTable(table, new[]
                {
                IL8NHelper._getstring(category, "S41", "DELETED"), IL8NHelper._getstring(category, "S36", "User"), user.DisplayName
                }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
                , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            }
            ApplyTableStyle(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one row, showing the computer name, drive and Avail with " GB" appended, for each
        /// disk of each given computer whose GetPercentAvailable() is below 0.1. A computer with no
        /// such disk adds no row, and an empty list yields only the header.
        /// </summary>
        private static void AddAtRiskDrivesTable(WordDocument doc, List<Computer> computers)
        {

            Table table = new Table(StandardBorderStyle.Single);

            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            int[] width = { 25, 25, 50 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22 };
            bool[] fontBold = { true, false, false };
            bool[] fontItalic = { false, false, false };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[]
                {
                    IL8NHelper._getstring(category, "S42", "Computer"), IL8NHelper._getstring(category, "S43", "Drive"), IL8NHelper._getstring(category, "S44", "Space Available")
                }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            headerRow.Header = ExtendedBoolean.False;

            foreach (Computer computer in computers)
            {
                foreach (Disk disk in computer.Disks)
                {
                    // The comparison is strict, so a disk at exactly 0.1 is not listed.
                    if (disk.GetPercentAvailable() < 0.1)
                    {
                        OfficeApiUtil.AddRowToTable(table, new[]
                        {
                            computer.Name, disk.Drive, disk.Avail + " GB"
                        }, new[]
                        {
                            HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                            HorizontalAlignmentType.Left
                        }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
                    }
                }
            }

            ApplyTableStyle(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Builds a three-column speed table with an unlabeled first column and Min and Max
        /// columns, widths 18, 41 and 41. The current row holds paragraphs so that an arrow image
        /// can follow each value; the previous row holds plain strings. Only the header is colored
        /// because alternate shading is turned off.
        /// </summary>
        private static void AddExternalSpeedTable(WordDocument doc, string newMax, string newMin, string oldMax, string oldMin, double minDelta, double maxDelta)
        {
            Table table = new Table(StandardBorderStyle.Single);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);
            table.CellTopMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 80);

            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);

            int[] width = { 18, 41, 41 };
            string[] fonts = { _defaultFontName, _defaultFontName, _defaultFontName };
            int[] fontSize = { 22, 22, 22 };
            bool[] fontBold = { false, false, false };
            bool[] fontItalic = { false, false, false };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[]
                {
                    "", IL8NHelper._getstring(category, "S45", "Min"), IL8NHelper._getstring(category, "S46", "Max")
                }, new[]
                {
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);
            headerRow.Header = ExtendedBoolean.False;

            var row1Para1 = OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "This Quarter"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var row1Para2 = OfficeApiUtil.CreateParagraph(newMin, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            var row1Para3 = OfficeApiUtil.CreateParagraph(newMax, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);

            // A delta above zero gets the up arrow, and zero or a negative delta gets the down
            // arrow, so minDelta 0 shows a down arrow. The image is loaded from the resources by
            // name and added as a run after the value text, with the arguments 21 and 13.
            row1Para2.Add(OfficeApiUtil.GetRunFromImage(GetImageResourceByName(minDelta > 0 ? "uparrow" : "downarrow"), 21, 13));
            row1Para3.Add(OfficeApiUtil.GetRunFromImage(GetImageResourceByName(maxDelta > 0 ? "uparrow" : "downarrow"), 21, 13));
            // This overload takes prepared paragraphs instead of strings, which keeps the arrow
            // runs inside the cells.
            OfficeApiUtil.AddRowToTable(table, new[]
            {
                row1Para1, row1Para2, row1Para3
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
            , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S48", "Previous Quarter"), oldMin, oldMax
            }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left
            , HorizontalAlignmentType.Left }, fonts, fontSize, fontBold, fontItalic, width, ShadingPattern.Clear);

            ApplyTableStyle(table, false);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Adds heading 2.2 and five sub-sections built from QuarterlyChange.DetermineChanges:
        /// computers, printers, users and access, storage, and external speed. Computers are always
        /// reported. Printers and users fall back to a single sentence when nothing qualifies. Each
        /// sub-section ends with two empty paragraphs except the last.
        /// </summary>
        private static void AddPreviousQuarterChanges(WordDocument doc, NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {
            OfficeApiUtil.AddParagraph(doc, "2.2 - " + IL8NHelper._getstring(category, "S49", "Documentation of Changes"), "Heading11", _defaultFontName);

            // All added and removed lists, storage band counts and speed values read below come
            // from this one comparison, so it must run first.
            QuarterlyChange qc = new QuarterlyChange();
            qc.DetermineChanges(oldData, newData);

            //add computers

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S50", "Computers"), "Heading31", _defaultFontName);

            // The sentence is assembled from separate runs so the two count phrases can be
            // formatted apart from the words around them.
            Independentsoft.Office.Word.Paragraph computerParagraph = new Independentsoft.Office.Word.Paragraph();
            OfficeApiUtil.AddRun(computerParagraph, IL8NHelper._getstring(category, "S51", "During the previous quarter") + " ", _defaultFontName, 22, false, false);
            OfficeApiUtil.AddRun(computerParagraph, qc.AddedComputers.Count + " " + IL8NHelper._getstring(category, "S52", "computer(s) were added"), _defaultFontName, 22, false, true);
            OfficeApiUtil.AddRun(computerParagraph, ", and ", _defaultFontName, 22, false, false);
            OfficeApiUtil.AddRun(computerParagraph, qc.RemovedComputers.Count + " " + IL8NHelper._getstring(category, "S53", "computer(s) were removed"), _defaultFontName, 22, false, true);
            OfficeApiUtil.AddRun(computerParagraph, ".", _defaultFontName, 22, false, false);

            doc.Body.Add(computerParagraph);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // The chart plots GetComputersCount for each snapshot, which need not equal the
            // thirty-day active count in the key metrics table. The labels "Current" and
            // "Previous" are literal and not looked up through IL8NHelper.
            doc.Body.Add(
                    OfficeApiUtil.GetParagraphFromImage(GetVerticalBarChart(IL8NHelper._getstring(category, "S54", "Total Computers"),
                        new List<int>() { newData.GetComputersCount(), oldData.GetComputersCount() },
                        new List<string>() { "Current", "Previous" }), HorizontalAlignmentType.Center)
                );
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            AddChangedComputersTable(doc, qc.AddedComputers, qc.RemovedComputers);

            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            //end computers

            //add printers
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S55", "Printers"), "Heading31", _defaultFontName);
            // Printer details, chart and table appear only when at least one printer was added or
            // removed.
            if (qc.AddedPrinters.Count > 0 || qc.RemovedPrinters.Count > 0)
            {
                Independentsoft.Office.Word.Paragraph printerParagraph = new Independentsoft.Office.Word.Paragraph();
                OfficeApiUtil.AddRun(printerParagraph, IL8NHelper._getstring(category, "S51", "During the previous quarter") + " ", _defaultFontName, 22, false, false);
                OfficeApiUtil.AddRun(printerParagraph, qc.AddedPrinters.Count + " " + IL8NHelper._getstring(category, "S57", "printer(s) were added"), _defaultFontName, 22, false, true);
                OfficeApiUtil.AddRun(printerParagraph, ", " + IL8NHelper._getstring(category, "S58", "and") + " ", _defaultFontName, 22, false, false);
                OfficeApiUtil.AddRun(printerParagraph, qc.RemovedPrinters.Count + " " + IL8NHelper._getstring(category, "S59", "printer(s) were removed"), _defaultFontName, 22, false, true);
                OfficeApiUtil.AddRun(printerParagraph, ".", _defaultFontName, 22, false, false);


                doc.Body.Add(printerParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                doc.Body.Add(
                        OfficeApiUtil.GetParagraphFromImage(GetVerticalBarChart(IL8NHelper._getstring(category, "S60", "Total Printers"),
                            new List<int>() { newData.GetAllPrinters().Count, oldData.GetAllPrinters().Count },
                            new List<string>() { "Current", "Previous" }), HorizontalAlignmentType.Center)
                    );
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                AddChangedPrintersTable(doc, qc.AddedPrinters, qc.RemovedPrinters);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S61", "No printer changes occurred during the quarter"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 2);
            //end printers

            //add users
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S62", "Users and Access"), "Heading31", _defaultFontName);
            // This block depends only on added and removed users. Disabled users and group changes
            // alone lead to the no-change sentence, and in that case they are not listed in the
            // table.
            if (qc.AddedUsers.Count > 0 || qc.RemovedUsers.Count > 0)
            {
                Independentsoft.Office.Word.Paragraph userParagraph = new Independentsoft.Office.Word.Paragraph();
                OfficeApiUtil.AddRun(userParagraph, IL8NHelper._getstring(category, "S51", "During the previous quarter") + " ", _defaultFontName, 22, false, false);
                OfficeApiUtil.AddRun(userParagraph, qc.AddedUsers.Count + " " + IL8NHelper._getstring(category, "S56", "user(s) were added"), _defaultFontName, 22, false, true);
                OfficeApiUtil.AddRun(userParagraph, ", ", _defaultFontName, 22, false, false);
                OfficeApiUtil.AddRun(userParagraph, qc.DisabledUsers.Count + " " + IL8NHelper._getstring(category, "S63", "user(s) were disabled"), _defaultFontName, 22, false, true);
                OfficeApiUtil.AddRun(userParagraph, ", " + IL8NHelper._getstring(category, "S58", "and") + " ", _defaultFontName, 22, false, false);
                OfficeApiUtil.AddRun(userParagraph, qc.RemovedUsers.Count + " " + IL8NHelper._getstring(category, "S64", "user account(s) were deleted"), _defaultFontName, 22, false, true);
                OfficeApiUtil.AddRun(userParagraph, ".", _defaultFontName, 22, false, false);
                // The sentence about security groups is appended only when some group changed.
                if (qc.ChangedGroups.Count > 0)
                {
                    OfficeApiUtil.AddRun(userParagraph, "  " + IL8NHelper._getstring(category, "S65", "Also") + ", ", _defaultFontName, 22, false, false);
                    OfficeApiUtil.AddRun(userParagraph, qc.ChangedGroups.Count + " " + IL8NHelper._getstring(category, "S66", "change(s) in security group (access) occurred"), _defaultFontName, 22, false, true);
                    OfficeApiUtil.AddRun(userParagraph, ".", _defaultFontName, 22, false, false);
                }

                doc.Body.Add(userParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                // Plots GetUsersCount for each snapshot under the Total Active Users title.
                doc.Body.Add(
                        OfficeApiUtil.GetParagraphFromImage(GetVerticalBarChart(IL8NHelper._getstring(category, "S25", "Total Active Users"),
                            new List<int>() { newData.GetUsersCount(), oldData.GetUsersCount() },
                            new List<string>() { "Current", "Previous" }), HorizontalAlignmentType.Center)
                    );
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                AddChangedUsersTable(doc, qc.AddedUsers, qc.RemovedUsers, qc.ChangedGroups, qc.DisabledUsers);
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S67", "No user and access changes occurred during the quarter"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 2);
            //end users

            //add storage
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S68", "Storage"), "Heading31", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Four band labels that become the chart's cluster labels. Their order must match the
            // order of the dictionary keys read below.
            var labels = new List<string>()
            {
                ">10% " + IL8NHelper._getstring(category, "S69", "Available Space"), "<10% " + IL8NHelper._getstring(category, "S69", "Available Space"),
                "<5% " + IL8NHelper._getstring(category, "S69", "Available Space"),
                "<1% " + IL8NHelper._getstring(category, "S69", "Available Space")
            };

            // Previous quarter first, then this quarter, matching the legend order set in
            // GetStorageBarChart. Each set reads the keys 100, 10, 5 and 1 in label order. An
            // absent key throws KeyNotFoundException, so QuarterlyChange must fill all four keys
            // in both dictionaries.
            var valueSet = new List<List<int>>();
            valueSet.Add(new List<int>()
            {
                qc.OldStorageChartDictionary[100],
                qc.OldStorageChartDictionary[10],
                qc.OldStorageChartDictionary[5],
                qc.OldStorageChartDictionary[1]
            });
            valueSet.Add(new List<int>()
            {
                qc.NewStorageChartDictionary[100],
                qc.NewStorageChartDictionary[10],
                qc.NewStorageChartDictionary[5],
                qc.NewStorageChartDictionary[1]
            });

            doc.Body.Add(
                    OfficeApiUtil.GetParagraphFromImage(
                        GetStorageBarChart(IL8NHelper._getstring(category, "S70", "Available Drive Space"), valueSet, labels),
                        HorizontalAlignmentType.Left)
                );

            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            // Bold label above the drives table. The table checks the per-disk threshold again for
            // every computer QuarterlyChange returned.
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S71", "At Risk Drives"),
                HorizontalAlignmentType.Left, _defaultFontName, 22, true, false);
            AddAtRiskDrivesTable(doc, qc.ComputersWithAtRiskDrives);

            OfficeApiUtil.AddEmptyParagraph(doc, 2);
            //end storage

            //ndt
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S72", "External Speed Analysis"), "Heading31", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S73", "Please note that the external speed analysis is a point in time analysis and should only be used as a reference."),
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // The argument order follows the parameter list: new max, new min, old max, old min,
            // then the min and max deltas.
            AddExternalSpeedTable(doc, qc.NewNdtMax, qc.NewNdtMin, qc.OldNdtMax, qc.OldNdtMin, qc.MinNdtDelta, qc.MaxNdtDelta);

            //end ndt
        }

        /// <summary>
        /// Section 2: a heading, one introductory sentence, the key metrics table and the change
        /// documentation, with three empty paragraphs between the parts.
        /// </summary>
        private static void AddPreviousQuarterPerformanceReview(WordDocument doc, NetworkAssessmentModel oldData, NetworkAssessmentModel newData)
        {
            OfficeApiUtil.AddParagraph(doc, "2 - " + IL8NHelper._getstring(category, "S7", "Previous Quarter Performance Review"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S74", "In this section, we will review key metrics and significant changes to the network."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 3);
            AddPreviousQuarterKeyMetricsAchieved(doc, oldData, newData);
            OfficeApiUtil.AddEmptyParagraph(doc, 3);
            AddPreviousQuarterChanges(doc, oldData, newData);
        }

        /// <summary>
        /// Outcome for an issue present in the previous quarter, chosen by AddAddressedIssueStatus.
        /// </summary>
        private enum PreviousIssueStatus
        {
            NoLongerIssue,
            ImprovedIssue,
            UnimprovedIssue
        }


        /// <summary>
        /// Chooses a status for one issue type from the old quarter and appends a "Status:" line.
        /// The new data is checked first: if the issue no longer appears, the status is
        /// NoLongerIssue and improvement is never checked. Otherwise HasIssueImproved, given both
        /// snapshots and scans, decides between ImprovedIssue and UnimprovedIssue.
        /// </summary>
        private static void AddAddressedIssueStatus(WordDocument doc, Issue.IssueType issueType, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans)
        {
            PreviousIssueStatus issueStatus;
            if (!Issue.HasIssue(issueType, newData, newVulnData, newScans))
            {
                issueStatus = PreviousIssueStatus.NoLongerIssue;
            }
            else if (Issue.HasIssueImproved(issueType, oldData, newData, oldVulnData, newVulnData, oldScans, newScans))
            {
                issueStatus = PreviousIssueStatus.ImprovedIssue;
            }
            else
            {
                issueStatus = PreviousIssueStatus.UnimprovedIssue;
            }

            // The label run and the outcome run are both size 24 and differ only in the first
            // flag, which is set for the label.
            Independentsoft.Office.Word.Paragraph statusParagraph = new Independentsoft.Office.Word.Paragraph();
            OfficeApiUtil.AddRun(statusParagraph, IL8NHelper._getstring(category, "S75", "Status") + ":  ", _defaultFontName, 24,
                true, true);
            switch (issueStatus)
            {
                case PreviousIssueStatus.NoLongerIssue:
                    OfficeApiUtil.AddRun(statusParagraph, IL8NHelper._getstring(category, "S76", "No longer an issue"), _defaultFontName, 24,
                        false, true);
                    break;
                case PreviousIssueStatus.ImprovedIssue:
                    OfficeApiUtil.AddRun(statusParagraph, IL8NHelper._getstring(category, "S77", "Still an issue but improved.  See Current Issues list."),
                        _defaultFontName, 24, false, true);
                    break;
                case PreviousIssueStatus.UnimprovedIssue:
                    OfficeApiUtil.AddRun(statusParagraph, IL8NHelper._getstring(category, "S78", "Still an issue.  See Current Issues list."), _defaultFontName, 24,
                        false, true);
                    break;
            }
            doc.Body.Add(statusParagraph);
        }

        /// <summary>
        /// Reports, in a fixed order, each of twelve issue types that the old data shows, each with
        /// its status against the new inputs. External vulnerabilities are handled separately
        /// because they are detected from the vulnerability scan or the scan array rather than from
        /// the assessment model. The survey parameters are not read here.
        /// </summary>
        private static void AddAddressedIssues(WordDocument doc, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan oldVulnData,
            VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey oldSurvey, Survey.Model.Survey newSurvey)
        {
            IList<Issue.IssueType> issueTypes = new List<Issue.IssueType>()
            {
                Issue.IssueType.InactiveUsers, Issue.IssueType.InactiveComputers,
                Issue.IssueType.OrganizationalUnits,
                Issue.IssueType.DomainControllers, Issue.IssueType.Administrators, Issue.IssueType.PasswordStrength,
                Issue.IssueType.PasswordPolicies,
                Issue.IssueType.ListeningPorts, Issue.IssueType.OperatingSystemSupport, Issue.IssueType.DHCP,
                Issue.IssueType.MissingPatches,
                Issue.IssueType.EndpointSecurity
            };
            string prevIssuePrefix = IL8NHelper._getstring(category, "S79", "Previous Issue") + ":  ";
            foreach (Issue.IssueType issueType in issueTypes)
            {
                // Selection depends on the old data only. An issue that first appears this quarter
                // shows up only in the current issue list.
                if (Issue.HasIssue(issueType, oldData))
                {
                    Issue.AddIssueParagraph(doc, issueType, prevIssuePrefix, oldData);
                    AddAddressedIssueStatus(doc, issueType, oldData, newData, oldVulnData, newVulnData, oldScans, newScans);
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                }
            }

            //external vulnerabilities
            if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, oldVulnData) || Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, oldScans))
            {
                // Only one paragraph is written even when both sources show vulnerabilities, and
                // oldVulnData is used in that case.
                if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, oldVulnData))
                {
                    Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, prevIssuePrefix, oldVulnData);
                    AddAddressedIssueStatus(doc, Issue.IssueType.ExternalVulnerabilities, oldData, newData, oldVulnData, newVulnData, oldScans, newScans);
                }
                else
                {
                    Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, prevIssuePrefix, oldScans);
                    AddAddressedIssueStatus(doc, Issue.IssueType.ExternalVulnerabilities, oldData, newData, oldVulnData, newVulnData, oldScans, newScans);
                }
            }
        }

        /// <summary>
        /// Lists each of the same twelve issue types found in data, each followed by its
        /// recommendation and an empty paragraph. External vulnerabilities follow, taken from
        /// vulnData or, when vulnData shows none, from scans. The survey parameter is not read.
        /// </summary>
        private static void AddCurrentIssues(WordDocument doc, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans,
            Survey.Model.Survey survey)
        {
            List<Issue.IssueType> issueTypes = new List<Issue.IssueType>()
            {
                Issue.IssueType.InactiveUsers, Issue.IssueType.InactiveComputers,
                Issue.IssueType.OrganizationalUnits,
                Issue.IssueType.DomainControllers, Issue.IssueType.Administrators, Issue.IssueType.PasswordStrength,
                Issue.IssueType.PasswordPolicies,
                Issue.IssueType.ListeningPorts, Issue.IssueType.OperatingSystemSupport, Issue.IssueType.DHCP,
                Issue.IssueType.MissingPatches,
                Issue.IssueType.EndpointSecurity
            };
            string issuePrefix = IL8NHelper._getstring(category, "S80", "Issue") + ":  ";
            foreach (Issue.IssueType issueType in issueTypes)
            {
                if (Issue.HasIssue(issueType, data))
                {
                    Issue.AddIssueParagraph(doc, issueType, issuePrefix, data);

                    // GetRecommendationForIssue fills a new paragraph with the recommendation
                    // text, and that paragraph is then appended.
                    var recommendationParagraph = new Independentsoft.Office.Word.Paragraph();
                    Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName, issueType);
                    doc.Body.Add(recommendationParagraph);
                    OfficeApiUtil.AddEmptyParagraph(doc);
                }
            }

            //external vulnerabilities
            if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, vulnData) || Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, scans))
            {
                if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, vulnData))
                {
                    Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, issuePrefix, vulnData);
                }
                else
                {
                    Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, issuePrefix, scans);
                }

                // One recommendation paragraph follows, whichever source the issue text came from.
                var recommendationParagraph = new Independentsoft.Office.Word.Paragraph();
                Issue.GetRecommendationForIssue(recommendationParagraph, _defaultFontName, Issue.IssueType.ExternalVulnerabilities);
                doc.Body.Add(recommendationParagraph);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Section 3: the addressed issues compare old and new inputs, and the current issues come
        /// from the new inputs alone.
        /// </summary>
        private static void AddIssuesReview(WordDocument doc, NetworkAssessmentModel oldData, NetworkAssessmentModel newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans,
            OpenVas5Scan[] newScans)
        {
            OfficeApiUtil.AddParagraph(doc, "3 - " + IL8NHelper._getstring(category, "S9", "Issues Review"), "Heading11", _defaultFontName);

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            OfficeApiUtil.AddParagraph(doc, "3.1 - " + IL8NHelper._getstring(category, "S81", "Addressed Issues"), "Heading21", _defaultFontName);

            // Null surveys are passed, and AddAddressedIssues does not read them.
            AddAddressedIssues(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, null, null);

            OfficeApiUtil.AddEmptyParagraph(doc, 3);

            OfficeApiUtil.AddParagraph(doc, "3.2 - " + IL8NHelper._getstring(category, "S82", "Current Issues"), "Heading21", _defaultFontName);

            AddCurrentIssues(doc, newData, newVulnData, newScans, null);

            OfficeApiUtil.AddEmptyParagraph(doc, 3);
        }



        /// <summary>
        /// Builds section 4 from the key points SurveyHelper extracts from the survey. Points are
        /// grouped by SwotType into four lists and printed as level 0 bullets under headings 4.1 to
        /// 4.4. Within each group they keep the order GetKeyPoints returned. An empty group prints
        /// a single bullet saying nothing was identified, and points of any other type are dropped.
        /// </summary>
        private static void AddSwot(WordDocument doc, Survey.Model.Survey data)
        {
            var keyPoints = SurveyHelper.GetKeyPoints(data);
            // All four keys are added first, so the lookups below never fail, even when a type has
            // no points.
            Dictionary<SurveyHelper.SwotType, List<Swot>> swots = new Dictionary<SurveyHelper.SwotType, List<Swot>>();
            swots.Add(SurveyHelper.SwotType.Opportunity, new List<Swot>());
            swots.Add(SurveyHelper.SwotType.Weakness, new List<Swot>());
            swots.Add(SurveyHelper.SwotType.Strength, new List<Swot>());
            swots.Add(SurveyHelper.SwotType.Threat, new List<Swot>());



            // A point has exactly one type, so it lands in at most one list even though the checks
            // mix else-if with separate ifs.
            foreach (Swot swot in keyPoints)
            {
                if (swot.Type == SurveyHelper.SwotType.Strength)
                {
                    swots[SurveyHelper.SwotType.Strength].Add(swot);
                }
                else if (swot.Type == SurveyHelper.SwotType.Opportunity)
                {
                    swots[SurveyHelper.SwotType.Opportunity].Add(swot);
                }

                if (swot.Type == SurveyHelper.SwotType.Weakness)
                {
                    swots[SurveyHelper.SwotType.Weakness].Add(swot);
                }

                if (swot.Type == SurveyHelper.SwotType.Threat)
                {
                    swots[SurveyHelper.SwotType.Threat].Add(swot);
                }
            }

            OfficeApiUtil.AddParagraph(doc, "4 - " + IL8NHelper._getstring(category, "S11", "SWOT Analysis"), "Heading11", _defaultFontName);


            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S83","We've conducted a review of your current strengths, weaknesses, opportunities and potential threats.  Understanding both your strengths and weaknesses can help us formulate an action plan that will allow us to improve the reliability and performance of your network."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc, "4.1 - " + IL8NHelper._getstring(category, "S84", "Strengths"), "Heading21", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S85", "These are the strengths we identified in your business.  These are both administrative and technical assets you have that you can build on."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            for (int i = 0; i < swots[SurveyHelper.SwotType.Strength].Count; i++)
            {
                Swot swot = swots[SurveyHelper.SwotType.Strength][i];
                // Bullets use level 0, no bold and no color. Each one relies on numbering ID 1
                // from CreateListStyle.
                AddListParagraph(swot.Note, 0, false, null, doc);
            }

            if (swots[SurveyHelper.SwotType.Strength].Count == 0) {
                AddListParagraph(IL8NHelper._getstring(category, "S86", "No strengths were identified"), 0, false, null, doc);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc, "4.2 - " + IL8NHelper._getstring(category, "S87", "Weaknesses"), "Heading21", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S88", "Weaknesses are areas where we have identified room for improvement."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            for (int i = 0; i < swots[SurveyHelper.SwotType.Weakness].Count; i++)
            {
                Swot swot = swots[SurveyHelper.SwotType.Weakness][i];
                AddListParagraph(swot.Note, 0, false, null, doc);
            }

            if (swots[SurveyHelper.SwotType.Weakness].Count == 0)
            {
                AddListParagraph(IL8NHelper._getstring(category, "S89", "No weaknesses were identified"), 0, false, null, doc);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc, "4.3 - " + IL8NHelper._getstring(category, "S90", "Opportunities"), "Heading21", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S91","These are potentials for improvements in your environment.  By leveraging opportunities, we can help you improve your infrastructure."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            for (int i = 0; i < swots[SurveyHelper.SwotType.Opportunity].Count; i++)
            {
                Swot swot = swots[SurveyHelper.SwotType.Opportunity][i];
                AddListParagraph(swot.Note, 0, false, null, doc);
            }

            if (swots[SurveyHelper.SwotType.Opportunity].Count == 0)
            {
                AddListParagraph(IL8NHelper._getstring(category, "S92", "No opportunities were identified"), 0, false, null, doc);
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc, "4.4 - " + IL8NHelper._getstring(category, "S93", "Threats"), "Heading21", _defaultFontName);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S94", "Threats are external dangers to your IT infrastructure. Some dangers are more immediate than others.") + " ", HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            for (int i = 0; i < swots[SurveyHelper.SwotType.Threat].Count; i++)
            {
                Swot swot = swots[SurveyHelper.SwotType.Threat][i];
                AddListParagraph(swot.Note, 0, false, null, doc);
            }

            if (swots[SurveyHelper.SwotType.Threat].Count == 0)
            {
                AddListParagraph(IL8NHelper._getstring(category, "S95", "No threats were identified"), 0, false, null, doc);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Section 5 carries no data: an introductory sentence and a yellow-highlighted text run
        /// for the author of the final document to replace.
        /// </summary>
        private static void AddActionPlan(WordDocument doc)
        {
            OfficeApiUtil.AddParagraph(doc, "5 - " + IL8NHelper._getstring(category, "S13", "Action Plan"), "Heading11", _defaultFontName);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S96", "We propose the following action plan to address your current weaknesses and threats."), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            Independentsoft.Office.Word.Run inserPlanRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category, "S97", "INSERT YOUR PROPOSED ACTION PLAN"), _defaultFontName, 22, false, false);
            inserPlanRun.HighlightColor = HighlightColor.Yellow;
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            para.Add(inserPlanRun);
            doc.Body.Add(para);


        }

        /// <summary>
        /// Looks up an image from the project resources by name. ResourceManager.GetObject returns
        /// null for an unknown name, and the cast then yields null instead of throwing. A resource
        /// that is not an Image throws InvalidCastException.
        /// </summary>
        private static Image GetImageResourceByName(string resourceName)
        {
            object o = Resources.ResourceManager.GetObject(resourceName);
            System.Drawing.Image resource = (System.Drawing.Image)o;
            return resource;
        }

        /// <summary>
        /// Renders a horizontal bar chart with one bar series per inner list of dataPoints,
        /// clustered under the names in seriesNames, and returns it as a bitmap. Both lists keep at
        /// most their last five entries, trimmed in place, so the caller's lists change too. The
        /// first data set gets the Blue brush and the second the lighter blue, matching the
        /// Previous Quarter and This Quarter legend labels in that order.
        /// </summary>
        private static Image GetStorageBarChart(string title, List<List<int>> dataPoints, List<string> seriesNames)
        {
            int MAXNUMSERIES = 5;
            Font labelFont = new Font(_defaultFontName, 14);
            Font baseFont = new Font(_defaultFontName, 18);
            Font titleFont = new Font(_defaultFontName, 36);
            Color colOC = Color.FromArgb(91, 155, 213);
            Color colRMM = Color.Blue;
            List<Color> colors = new List<Color> { colRMM, colOC };
            if (seriesNames.Count > MAXNUMSERIES)
            {
                seriesNames.RemoveRange(0, seriesNames.Count - MAXNUMSERIES);
            }

            if (dataPoints.Count > MAXNUMSERIES)
            {
                dataPoints.RemoveRange(0, dataPoints.Count - MAXNUMSERIES);
            }

            BarChart chart = new BarChart();
            chart.BarType = BarType.Rectangle;
            chart.BarSeriesLayout = BarSeriesLayout.SideBySideStacked;
            chart.Horizontal = true;
            int chartWidth = 1200;
            // Height grows with the number of data sets: two sets give 450 + (2*2-1)*60 = 630,
            // with a fixed width of 1200.
            int chartHeight = 450 + ((dataPoints.Count * 2 - 1) * 60);
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.ShrinkToFit;
            chart.DistBtwBars = 15;
            chart.BarWidth = 25;
            chart.TitleFont = titleFont;
            chart.ChartMargins = new MindFusion.Charting.Margins(85, 0, 0, 0);
            List<List<int>> labelSeries = new List<List<int>>();
            List<string> labels = new List<string>();
            List<string> seriesLegend = new List<string>();

            BrushCollection brushes = new BrushCollection();
            foreach (Color c in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(c));
            }

            chart.ChartBrushes = brushes;

            List<string> StatusText = new List<string>();
            StringBuilder invitedSB = new StringBuilder();
            chart.TitleText = title;
            chart.YAxisSettings.LabelOffset = 10;

            chart.Data.Clear();
            foreach (List<int> ds in dataPoints)
            {
                chart.Data.Add(ds);
            }

            chart.XAxisSettings.TitleLabel = "# " + IL8NHelper._getstring(category, "S98","of Drives");
            chart.XAxisSettings.TitleLabelFont = baseFont;
            chart.LegendLabels = new List<string>() { IL8NHelper._getstring(category, "S48","Previous Quarter"), IL8NHelper._getstring(category, "S47","This Quarter") };
            chart.LegendFont = baseFont;
            chart.LegendPosition = Position.Right;
            chart.LegendWidth = 450;
            chart.LegendAlignment = Alignment.Center;
            chart.LegendColumns = 2;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.LabelFont = baseFont;
            // There is one cluster label per value position in each data set, so each inner list
            // should hold as many values as there are names.
            chart.ClusterLabels = seriesNames;

            chart.XAxisSettings.LabelType = AxisLabelType.Normal;
            chart.XAxisSettings.AxisLength = 750;
            chart.XAxisSettings.NumberFormat = NumberFormat.Standard;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.DataFormat = DataFormat.Markers;
            chart.XAxisSettings.LabelFont = baseFont;
            chart.BorderType = BorderType.DropShadow;

            // The chart is drawn into a bitmap 16 pixels smaller than the control in each
            // direction, then scaled to half the control size. For 1200 by 630 that means 1184 by
            // 614 drawn and 600 by 315 returned. The control is disposed after drawing, and the
            // returned bitmap belongs to the caller.
            var bmp = new Bitmap(chart.Width - 16, chart.Height - 16);
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width - 16, chart.Height - 16));
            bmp = (Bitmap)AssessmentVsd.resizeImage(bmp, new Size(chart.Width / 2, chart.Height / 2));
            chart.Dispose();
            return bmp;
        }

        /// <summary>
        /// Renders a vertical chart from one data set whose values are the bars, such as the
        /// current and previous totals, with seriesNames as legend labels. Both lists are trimmed
        /// in place to their last five entries. Height uses the same formula as the storage chart,
        /// applied to the number of values. Two values give 630 at a fixed width of 800, so the
        /// chart is drawn at 784 by 614 and returned at 400 by 315.
        /// </summary>
        private static Image GetVerticalBarChart(string title, List<int> dataPoints, List<string> seriesNames)
        {
            int MAXNUMSERIES = 5;
            Font labelFont = new Font(_defaultFontName, 18);
            Font titleFont = new Font(_defaultFontName, 36);
            Color colOC = Color.FromArgb(91, 155, 213);
            Color colRMM = Color.Blue;
            List<Color> colors = new List<Color> { colRMM, colOC };
            if (seriesNames.Count > MAXNUMSERIES)
            {
                seriesNames.RemoveRange(0, seriesNames.Count - MAXNUMSERIES);
            }

            if (dataPoints.Count > MAXNUMSERIES)
            {
                dataPoints.RemoveRange(0, dataPoints.Count - MAXNUMSERIES);
            }

            BarChart chart = new BarChart();
            chart.BarType = BarType.Stick;
            chart.BarSeriesLayout = BarSeriesLayout.Overlap;
            chart.Horizontal = false;
            int chartWidth = 800;
            int chartHeight = 450 + ((dataPoints.Count * 2 - 1) * 60);
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.ShrinkToFit;
            chart.BarWidth = 75;
            chart.Offset = 35;
            chart.TitleFont = titleFont;
            chart.ChartMargins = new MindFusion.Charting.Margins(85, 0, 0, 0);
            List<List<int>> labelSeries = new List<List<int>>();
            List<string> labels = new List<string>();
            List<string> seriesLegend = new List<string>();

            BrushCollection brushes = new BrushCollection();
            foreach (Color c in colors)
            {
                brushes.Add(new MindFusion.Drawing.SolidBrush(c));
            }

            chart.ChartBrushes = brushes;

            List<string> StatusText = new List<string>();
            StringBuilder invitedSB = new StringBuilder();
            chart.TitleText = title;

            chart.Data.Clear();
            // The whole list goes in as a single data set rather than one set per value.
            chart.Data.Add(dataPoints);
            chart.LegendLabels = seriesNames;
            chart.LegendFont = labelFont;
            chart.LegendPosition = Position.Right;
            chart.LegendWidth = 350;
            chart.LegendAlignment = Alignment.Center;
            chart.LegendColumns = 2;
            // X axis labels are turned off. The Y axis carries the numeric scale from 0, with
            // standard number formatting.
            chart.XAxisSettings.LabelType = AxisLabelType.None;
            chart.XAxisSettings.LabelFont = labelFont;
            chart.XAxisSettings.AxisLength = 200;
            chart.XAxisSettings.DataFormat = DataFormat.Normal;
            chart.XAxisSettings.LabelFont = labelFont;
            chart.XAxisSettings.TitleLabelFont = labelFont;
            chart.YAxisSettings.LabelType = AxisLabelType.Normal;
            chart.YAxisSettings.LabelFont = labelFont;
            chart.YAxisSettings.DataFormat = DataFormat.Markers;
            chart.YAxisSettings.NumberFormat = NumberFormat.Standard;
            chart.YAxisSettings.MinValue = 0;
            chart.YAxisSettings.LabelOffset = 10;
            chart.YAxisSettings.AxisLength = 300;
            chart.BorderType = BorderType.DropShadow;

            var bmp = new Bitmap(chart.Width - 16, chart.Height - 16);
            chart.DrawToBitmap(bmp, new Rectangle(0, 0, chart.Width - 16, chart.Height - 16));
            bmp = (Bitmap)AssessmentVsd.resizeImage(bmp, new Size(chart.Width / 2, chart.Height / 2));
            chart.Dispose();
            return bmp;
        }

        /// <summary>
        /// Appends one bullet paragraph at the given level of numbering ID 1, so CreateListStyle
        /// must already have run on document; it defines levels 0 to 5. A null or empty color keeps
        /// the default text color. Any other value is passed to the Word color constructor for the
        /// text.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, WordDocument document)
        {
            Independentsoft.Office.Word.Paragraph listParagraph = null;

            if (string.IsNullOrEmpty(color))
            {
                listParagraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false);
            }
            else
            {
                listParagraph = OfficeApiUtil.CreateParagraph(text, HorizontalAlignmentType.Left, _defaultFontName, 22, bold, false, new Independentsoft.Office.Word.Color(color));
            }

            // Zero space after is set on the paragraph itself, which keeps consecutive bullets
            // tight.
            listParagraph.Spacing = new Spacing() { After = 0 };

            NumberingReference numberingReference = new NumberingReference();
            numberingReference.NumberingLevelID = paragraphLevel;
            numberingReference.NumberingID = 1;
            listParagraph.NumberingReference = numberingReference;
            document.Body.Add(listParagraph);
        }
    }
}
