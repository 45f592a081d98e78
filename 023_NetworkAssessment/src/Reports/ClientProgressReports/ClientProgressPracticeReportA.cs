/*
 * Builds a portrait Word document through the Independentsoft API and writes it into a
 * caller-supplied stream, and provides static helpers that append headings, bookmarks and
 * formatted paragraphs to a WordDocument. GenerateAssessmentDocument sets up the first section's
 * margins and page size, installs the style definitions and the list style, and then saves; it
 * adds no body content between those steps. The heading and border helpers call AddBM first, so a
 * bookmark sits just before their text, and AddBookmarkHyperlink targets that bookmark by passing
 * the same text through GetBookmarkId. Each "Return" variant appends one empty paragraph after its
 * content, and each plural variant applies a Return variant to every string in order.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using MindFusion.Common;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Reports.Util.SurveyResults;

#pragma warning disable 0675
#pragma warning restore 0675

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class ClientProgressPracticeReportA
    {
        public const string category = "ClientProgressReport";
        /// <summary>
        /// Assigned by RedBoldOn to each run it receives, so all those runs point at this one
        /// static instance built with the parameterless constructor.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Assigned by UnderlineOn to each run it receives, giving it a single-line underline.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Any exception thrown inside the try is caught and printed, and the method still returns
        /// normally, so the caller can only tell success by whether anything was written to ms.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, List<ClientProgressAssessment> clientProgressAssessmentsFilteredSorted, string[] savedServices, MemoryStream ms, CustomReportTemplate passedCustomReportTemplate = null)
        {    
            //get shared variables
            ClientProgressReportVariables clientProgressReportVariables = new ClientProgressReportVariables();
            clientProgressReportVariables.customReportTemplate = passedCustomReportTemplate;
            clientProgressReportVariables._reportStyle = reportStyle;

            var savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                
                // These writes go to the caller's style object, so it stays set to portrait with
                // header padding 80 after this call returns.
                reportStyle.IsLandscape = false;
                reportStyle.HeaderPadding = 80;

                //set page size
                OfficeWordAPIUtil reportUtils = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graphs = new ChartsAndGraphs(theme);

                // The order is section, then styles, then list style, then Save; Save writes only
                // what has been placed in doc by that point.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                // The margins come from the static OfficeWordAPIUtil.Margins, and the page size
                // from the style's portrait size.
                Section firstSection = new Section { PageMargins = margins };
                firstSection.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = firstSection;
                //add styles to document
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);
              
                // If any earlier step throws, control goes to the catch before this line, and this
                // method writes nothing to ms.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // Only the message is printed; the exception type and stack trace are dropped, and
                // the exception does not reach the caller.
                Console.WriteLine(e.Message);
            }
        }

        //standardized paragraph formatting
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Applies the "Heading 3" style, the same style as AddBlueTitle; the difference is that
        /// this method also places a bookmark first.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Both runs go into one paragraph, bold first. No separator is inserted between them, so a
        /// label such as "Name:" needs its own trailing space in boldtext.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph paragraph = new Paragraph();
            Run runBold = new Run(boldtext);
            runBold.Bold = ExtendedBoolean.True;
            paragraph.Add(runBold);
            Run runNormal = new Run(normaltext);
            paragraph.Add(runNormal);
            doc.Body.Add(paragraph);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Places a bookmark derived from the text and then the shaded box from
        /// CreateBorderParagraph; no empty paragraph follows.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Same body as AddBorderParagraph, so it also adds no trailing empty paragraph.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// The indent is in twips (1440 per inch in WordprocessingML), so 360 is a quarter inch;
        /// AddPara50 and AddPara100 pass 720 and 1440 for a half inch and one inch.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Built directly rather than through AddParagraph, so the bullet run from GetBulletRun can
        /// come before the text run. It uses the same 360-twip left indent as AddPara25.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Independentsoft.Office.Word.Indentation();
            paragraph.Indentation.Left = 360;
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            Run run = new Run(text);
            paragraph.Add(run);

            doc.Body.Add(paragraph);
        }

        public static void AddPara25Return(WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// An empty list adds nothing. Every string becomes a paragraph followed by a blank one, so
        /// three strings add six paragraphs.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25Return(doc, s);
            }
        }

        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25BulletReturn(doc, s);
            }
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara50Return(doc, s);
            }
        }

        public static void AddPara100(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 1440);
        }

        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara100Return(doc, s);
            }
        }

        /// <summary>
        /// Calls AddParagraph without an indent argument, so the text is not indented.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// The three flags follow the other helpers: AddParaBold sets the first, AddParaItalics the
        /// second and AddParaUnderline the third. Here only the first is set, through the red
        /// variant AddParagraphRed.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }
        
        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        public static void AddBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }
        /// <summary>
        /// Uses "Heading 2", while AddH2 and AddBlueTitle use "Heading 3". Neither title method
        /// places a bookmark, so hyperlinks cannot target these titles.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the run passed in and returns that same instance, so it can be nested, for
        /// example paragraph.Add(RedBoldOn(new Run(text))).
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }

        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Returns the paragraph without adding it to a document; AddBorderParagraph does that. The
        /// Clear pattern shows only the background fill, RGB (255, 242, 204), across the paragraph.
        /// Spacing is in twentieths of a point, so 120 before and 240 after give 6 pt and 12 pt.
        /// </summary>
        public static Paragraph CreateBorderParagraph(String text)
        {
            Paragraph paragraph = new Paragraph();
            Run runNormal = new Run(text);
            runNormal.Bold = ExtendedBoolean.True;
            paragraph.Add(runNormal);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.blackTextString)));

            ShadingPattern pattern = ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shading;

            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;

            return paragraph;
        }

        /// <summary>
        /// The target id is GetBookmarkId(hyperlinkText), so hyperlinkText must match the text
        /// given to the AddH1, AddH2 or AddBorderParagraph call that placed the bookmark. nonBMText
        /// and indent are passed through to AddHyperlinkToBookmark.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            //add bookmark hyperlink

            string id = GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The id comes only from the text, so two bookmarks added with the same text give
        /// GetBookmarkId the same input.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(GetBookmarkId(textToConvertForBMid), doc);
        }

    }
}
