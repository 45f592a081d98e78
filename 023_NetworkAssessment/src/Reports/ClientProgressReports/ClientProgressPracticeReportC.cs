/*
 * Static helpers that append formatted content to an Independentsoft WordDocument, plus one entry
 * point that builds a portrait document and saves it to a caller-supplied stream. Most helpers are
 * thin wrappers over OfficeWordAPIUtil that fix a style name, a flag set or a numeric value. The
 * "Return" variants add an empty paragraph after the content, and the plural variants loop over a
 * list, calling a "Return" variant for each line. The heading and bordered-paragraph helpers first
 * place a bookmark whose id comes from SurveyResults.GetBookmarkId on the same text.
 * AddBookmarkHyperlink derives its target the same way, so links built from matching text get
 * matching ids.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util.ClientProgressReports;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class ClientProgressPracticeReportC
    {
        public const string category = "ClientProgressReport";
        /// <summary>
        /// One shared instance, created with the default constructor. RedBoldOn assigns this same
        /// object to every run it formats.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();

        /// <summary>
        /// A single-line underline shared by every run passed to UnderlineOn.
        /// </summary>
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);

        /// <summary>
        /// Static, so one Run instance is shared by every caller that adds it.
        /// </summary>
        public static Run periodRun = new Run(".");

        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Builds a portrait WordDocument with OfficeWordAPIUtil margins, styles and a list style,
        /// then writes it into ms. Any exception is caught and only its message is printed, so none
        /// reaches the caller.
        /// </summary>
        public static void GenerateAssessmentDocument(
            ReportTheme theme, IReportStyle reportStyle, List<NetworkAssessment.Reports.ClientProgressReports.ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices, MemoryStream ms, ClientProgressReportTemplate passedClientProgressReportTemplate = null)
        {
            // Gathers the template and style into one holder. passedClientProgressReportTemplate
            // may be null, which is its default.
            ClientProgressReportVariables variables = new ClientProgressReportVariables();

            variables.clientProgressReportTemplate = passedClientProgressReportTemplate;
            variables._reportStyle = reportStyle;

            System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // This changes the caller's own style object, so IsLandscape stays false and
                // HeaderPadding stays 80 for anyone who shares it afterwards.
                reportStyle.IsLandscape = false;
                reportStyle.HeaderPadding = 80;

                var offreportStyle = new OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);

                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                // Margins come from a shared static on OfficeWordAPIUtil. The page size comes from
                // the style's portrait setting, which matches IsLandscape = false above.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // Writes the document into the caller's stream. Positioning and disposing of ms
                // are left to the caller.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // The caller gets no exception and must judge the outcome from ms itself.
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Places the bookmark before the "Heading 1" paragraph, so a hyperlink built from the same
        /// text points at this heading.
        /// </summary>
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH1Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Same as AddH1 but applies the "Heading 3" style. AddBlueTitle uses that style too but
        /// adds no bookmark.
        /// </summary>
        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Builds one paragraph of two runs: boldtext with its Bold property set explicitly, then
        /// normaltext with no run formatting, so both sit on the same line.
        /// </summary>
        public static void AddParaBoldNormal(Independentsoft.Office.Word.WordDocument doc, string boldtext, string normaltext)
        {
            Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Run headrun = new Independentsoft.Office.Word.Run(boldtext);
            headrun.Bold = ExtendedBoolean.False; 
            paragraph.Add(headrun);
            paragraph.Add(new Independentsoft.Office.Word.Run (normaltext));
            doc.Body.Add(paragraph);
        }

        public static void AddParaBoldNormalReturn(Independentsoft.Office.Word.WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Adds the bookmark first, then the shaded paragraph from CreateBorderParagraph. No empty
        /// paragraph follows, and AddBorderParagraphNoReturn adds nothing beyond this.
        /// </summary>
        public static void AddBorderParagraph(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        public static void AddBorderParagraphNoReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// Passes 360, the same value AddPara25Bullet sets as its left indentation.
        /// </summary>
        public static void AddPara25(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        public static void AddPara25Bullet(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
            paragraph.Indentation = new Independentsoft.Office.Word.Indentation();
            // Word measures indentation in twentieths of a point, so 360 gives 18 pt, which is a
            // quarter inch.
            paragraph.Indentation.Left = 360;

            // The bullet run is added first so that it comes before the text in the same
            // paragraph.
            paragraph.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Independentsoft.Office.Word.Run(text));
            doc.Body.Add(paragraph);
        }

        public static void AddPara25Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Each line becomes its own paragraph followed by an empty one. An empty list adds
        /// nothing, and a null list throws NullReferenceException from the foreach.
        /// </summary>
        public static void AddPara25s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string line in text)
            {
                AddPara25Return(doc, line);
            }
        }


        public static void AddPara25sBullet(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string line in text)
            {
                AddPara25BulletReturn(doc, line);
            }
        }

        /// <summary>
        /// Same as AddPara25, but passes 720, double its value.
        /// </summary>
        public static void AddPara50(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }
        public static void AddPara50Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara50s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string line in text)
            {
                AddPara50Return(doc, line);
            }
        }

        /// <summary>
        /// Passes 1440, four times AddPara25's 360. In twentieths of a point, 1440 makes one inch.
        /// </summary>
        public static void AddPara100(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 1440);
        }
        public static void AddPara100Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddPara100s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string line in text)
            {
                AddPara100Return(doc, line);
            }
        }

        /// <summary>
        /// Omits the final argument that the indented variants pass, so AddParagraph's default
        /// applies.
        /// </summary>
        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Repeats AddPara's call directly instead of calling AddPara, then adds an empty
        /// paragraph.
        /// </summary>
        public static void AddParaReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Differs from AddParaBold only in calling AddParagraphRed; the flags are identical.
        /// </summary>
        public static void AddParaRedBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Same AddParagraphRed call as AddParaRedBold, but with the last flag true, as
        /// AddParaUnderline does with AddParagraph.
        /// </summary>
        public static void AddParaRedBoldUnderline(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Every "Return" variant adds its trailing blank line through this method.
        /// </summary>
        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

        }

        public static void AddBlueTitle(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Uses "Heading 2", which AddH1 and AddH2 never apply, and adds no bookmark.
        /// </summary>
        public static void AddLightBlueTitle(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Mutates and returns the same Run, so it can wrap a new Run inline. Color is set to the
        /// shared redRunContentColor instance, and Bold is set explicitly.
        /// </summary>
        public static Independentsoft.Office.Word.Run RedBoldOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.False;
            return theRun;
        }

        /// <summary>
        /// Mutates and returns the same Run, so it can be chained, as in
        /// UnderlineOn(RedBoldOn(run)).
        /// </summary>
        public static Independentsoft.Office.Word.Run UnderlineOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }
        /// <summary>
        /// Returns a paragraph that is not yet in any document; the caller must add it to a body,
        /// as AddBorderParagraph does.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateBorderParagraph(string text)
        {
            Independentsoft.Office.Word.Paragraph paragraph1 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Paragraph paragraf = paragraph1;
            Independentsoft.Office.Word.Run paragraphrun = new Independentsoft.Office.Word.Run(text);
            paragraphrun.Bold = ExtendedBoolean.False;

            paragraf.Add(paragraphrun);
            string colorToUse = "";
            Independentsoft.Office.Word.Color color1 = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetColor(colorToUse);
            Independentsoft.Office.Word.RunContentColor colorSetting = new Independentsoft.Office.Word.RunContentColor(color1);
            // Called after the text run is added, so the run is already in the paragraph when the
            // color is applied.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeParagraphTextColor(paragraf, colorSetting);

            // Fixed RGB background used for every bordered paragraph.
            var backgroundColor = System.Drawing.Color.FromArgb(255, 242, 204);

            // Background shading and spacing before and after the paragraph.
            Independentsoft.Office.Word.Shading shadesetting = new Independentsoft.Office.Word.Shading(Independentsoft.Office.Word.ShadingPattern.Clear);

            // With the Clear pattern, the shading shows only this background color behind the
            // text.
            var color = new Independentsoft.Office.Word.Color(backgroundColor);
            shadesetting.BackgroundColor = color;

            paragraf.Shading = shadesetting;
            paragraf.Spacing = new Independentsoft.Office.Word.Spacing();
            // Spacing is in twentieths of a point: 120 gives 6 pt above and 240 gives 12 pt below.
            paragraf.Spacing.Before = 120;
            paragraf.Spacing.After = 240;

            return paragraf;
        }

        /// <summary>
        /// Derives the target id with the same GetBookmarkId call that AddBM uses, so hyperlinkText
        /// must equal the heading or border text to get the same id. nonBMText and indent pass
        /// straight through to AddHyperlinkToBookmark.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {

            string bmId = SurveyResults.GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmId, hyperlinkText, nonBMText, doc, indent);
        }


        public static void AddBM(Independentsoft.Office.Word.WordDocument doc, string textToConvertForBMid)
        {
            // The id is computed from the visible text, and both trailing arguments are passed as
            // null.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
    }
}
