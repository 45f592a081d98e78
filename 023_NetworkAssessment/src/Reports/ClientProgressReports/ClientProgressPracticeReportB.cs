/*
 * Creates a portrait Word document that opens with an "Executive Summary" heading and two blank
 * paragraphs, picks the last two entries of the assessment list, and saves the document into the
 * caller's stream. Setup runs in a fixed order: section margins and page size, style definitions,
 * list style, body content, then Save. The static helpers append headings, bookmarks, shaded boxes
 * and indented or styled paragraphs. AddH1, AddH2 and AddBorderParagraph place a bookmark before
 * their text through AddBM, and AddBookmarkHyperlink links to it by sending the same text through
 * GetBookmarkId. Return variants add one empty paragraph afterwards, and plural variants repeat a
 * Return variant for each string.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using static NetworkAssessment.Reports.Util.SurveyResults;

#pragma warning disable 0675
#pragma warning restore 0675

namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class ClientProgressPracticeReportB
    {
        public const string category = "ClientProgressReport";
        /// <summary>
        /// Shared by every run passed to RedBoldOn; it is created with the parameterless
        /// constructor and is the one instance all those runs receive.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Given to each run passed through UnderlineOn as its single-line underline.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// The whole body is inside one try, so a failure anywhere, including picking assessments
        /// from the list, is printed to the console and the method returns without rethrowing.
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
                
                // These assignments change the style object the caller passed in, which keeps
                // these values after the method ends.
                reportStyle.IsLandscape = false;
                reportStyle.HeaderPadding = 80;

                //set page size
                OfficeWordAPIUtil reportUtils = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graphs = new ChartsAndGraphs(theme);

                // Margins, page size, styles and list style are all set on doc before any
                // paragraph is added.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section firstSection = new Section { PageMargins = margins };
                firstSection.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = firstSection;
                //add styles to document
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // Going through AddH1 puts a bookmark for "Executive Summary" before the heading,
                // so a hyperlink made from that exact text can reach it.
                AddH1(doc, "Executive Summary");
                AddEmptyPara(doc);
                AddEmptyPara(doc);

                // Reading from the end needs at least two assessments. With Count 5 the indices
                // are 4 and 3; with Count 1, Count - 2 is -1, the indexer throws
                // ArgumentOutOfRangeException, the catch prints it, and Save is skipped, leaving
                // ms unwritten.
                ClientProgressAssessment clientProgressReport_last6 = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 1];
                ClientProgressAssessment clientProgressReport_prev6 = clientProgressAssessmentsFilteredSorted[clientProgressAssessmentsFilteredSorted.Count - 2];

                // Save runs only after every earlier step succeeds, so the stream gets the heading
                // only when the list had two or more entries.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // Prints only e.Message; the exception does not propagate, so the caller is not
                // told that the save was skipped.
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
        /// Uses the "Heading 3" style, which AddBlueTitle also uses; this method adds a bookmark
        /// before it and AddBlueTitle does not.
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
        /// Puts the bold run and the plain run in one paragraph with nothing between them, so any
        /// space must be part of one of the strings.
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
        /// Adds a bookmark and then the shaded box from CreateBorderParagraph, with no trailing
        /// empty paragraph.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Has the same effect as AddBorderParagraph; neither adds an empty paragraph afterwards.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// 360 twips is a quarter inch of left indent, since WordprocessingML counts 1440 twips per
        /// inch; the 50 and 100 variants use 720 and 1440.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Builds the paragraph by hand so that the bullet run from GetBulletRun comes before the
        /// text, with the same quarter-inch left indent.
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
        /// Does nothing for an empty list. Otherwise it adds a paragraph and a blank for each
        /// string, so two strings give four paragraphs.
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
        /// No indent value is passed to AddParagraph here, unlike the AddPara25, AddPara50 and
        /// AddPara100 helpers.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Does the same as AddPara followed by AddEmptyPara.
        /// </summary>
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
        /// Passes the same flag pattern as AddParaBold, where the first flag is set, but through
        /// AddParagraphRed.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }
        
        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Sets the first and third flags, which AddParaBold and AddParaUnderline set one at a
        /// time, and uses AddParagraphRed.
        /// </summary>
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
        /// Uses "Heading 2" and places no bookmark, so AddBookmarkHyperlink cannot target these
        /// titles.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the given run and returns the same object, so the call can be nested inside
        /// paragraph.Add.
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
        /// The caller must add the returned paragraph to a document. Its bold text is set to black,
        /// the Clear shading fills the background with RGB (255, 242, 204), and spacing of 120
        /// before and 240 after, in twentieths of a point, is 6 pt and 12 pt.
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
        /// The id is built from hyperlinkText alone, so the link only reaches a bookmark that AddBM
        /// created from the identical string; nonBMText and indent go unchanged to
        /// AddHyperlinkToBookmark.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            //add bookmark hyperlink

            string id = GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The bookmark id is GetBookmarkId applied to the text, so the same text always gives the
        /// same input to that function.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(GetBookmarkId(textToConvertForBMid), doc);
        }
    }
}
