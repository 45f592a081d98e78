/*
 * Builds a CMMC evidence report as a Word document, returned as bytes or written to a caller's
 * stream. GenerateDocumentBytes hands a MemoryStream to GenerateDocument, which sets margins,
 * styles, headers and a cover table, then either saves an error-only document or adds a table of
 * contents, looks up the worksheets by title and saves. The static helpers add headings, styled
 * paragraphs, bordered text blocks and hyperlinks to a WordDocument. Headings and hyperlinks both
 * derive bookmark ids through SurveyResults.GetBookmarkId, so a link whose text matches a
 * heading's text targets that heading. The topic helpers read the first topic with a given id from
 * a survey.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC {
    public class CMMCPracticeReportB {
        /// <summary>
        /// Copies out whatever GenerateDocument saved into the MemoryStream; ToArray returns the
        /// full contents regardless of the stream position, and if generation logged an exception
        /// before saving, the array can be empty.
        /// </summary>
        public byte[] GenerateDocumentBytes(
                ReportTheme theme, IReportStyle reportStyle,
                List<Survey.Model.Survey> surveys,
                AssessmentData ad,
                SecurityAssessment sa
                , List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices) {

            var outstm = new MemoryStream();
            GenerateDocument(
                theme, reportStyle,
                outstm,
                surveys,
                ad,
                sa, wifiscans, ovb, savedServices);

            return outstm.ToArray();
        }

        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, and also
        /// used as the default text for the network name lookup.
        /// </summary>
        public const string category = "Evidence of CMMC Compliance";

        private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";

        /// <summary>
        /// These static formatting objects are created once per type and the same instances are
        /// assigned to runs in every document this class builds.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Built once during type initialization, so the localized text is resolved at that moment
        /// rather than per report.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Evidence of CMMC Compliance", "S9999", "RED"),
                false, false, false, "red");
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static ExtendedBoolean italicOn = ExtendedBoolean.True;

        /// <summary>
        /// Writes a complete .docx to outStream; exceptions are logged and not rethrown, so a
        /// caller gets no error signal beyond what ends up in the stream.
        /// </summary>
        public void GenerateDocument(

                ReportTheme theme, IReportStyle reportStyle,

               Stream outStream,

               List<Survey.Model.Survey> surveys,
               AssessmentData ad,
               SecurityAssessment sa,
               List<WifiScan> wifiscans, OpenVasBuilder ovb, string[] savedServices
               ) {

            IReportStyle styleerer = reportStyle;
            // Captured so the thread culture can be put back at the end of the method.
            var prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try {


                // Both helpers are constructed from the same theme that the caller passed to the
                // report.
                OfficeWordAPIUtil oau = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cngped = new ChartsAndGraphs(theme);

                // Create MS Word Document
                WordDocument ds = new WordDocument();
                // Get the page margins for the page
                PageMargins margins = OfficeWordAPIUtil.Margins;
                // Set them to the section
                ds.Body.Section = new Section() { PageMargins = margins };

                // Style definitions are assigned first, then the list style is added to the same
                // document.
                ds.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(ds);

                // Each lookup falls back to its default text, so reportTitle is "CMMC Assessment"
                // and NetworkName is the category string when no localized value exists.
                string reportTitle = IL8NHelper._getstring(category, "S1", "CMMC Assessment");
                string reportTitleUpper = reportTitle.ToUpper();

                string NetworkName = IL8NHelper._getstring(category, "S8", category);

                // Set before SetHeadersAndFooters so the padding is already in place when the
                // headers are built.
                styleerer.HeaderPadding = 81;// see OfficeWordAPIUtil
                styleerer.SetHeadersAndFooters(ds, NetworkName, reportTitleUpper);

                // Title first, network name second; assigned before AddCoverTable is called.
                styleerer.ReportName = new List<string>() { reportTitle, NetworkName };

                ds.Body.Section.PageSize = styleerer.GetPortraitPageSize();

                styleerer.AddCoverTable(ds);
                OfficeWordAPIUtil.AddPageBreak(ds);

                // A non-empty message means some required input is missing; the document then
                // holds only the cover page, a page break and one centered red paragraph, and is
                // saved before returning.
                var msg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (msg.Length > 0) {
                    OfficeWordAPIUtil.AddParagraphRed(ds, msg, HorizontalAlignmentType.Center);
                    ds.Save(outStream);
                    return;
                }

                // maxLevel is computed from the surveys and handed to the table of contents
                // builder, together with the network name.
                int maxLevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);

                // Get Table of contents
                CMMCEoCHelperNA.TableOfContentsEoC(ds, maxLevel, NetworkName);

                // these are our surveys needed for the report

                Survey.Model.Survey surveyDOD = SurveyHelper.GetSurveysWithTitle(surveys,
                    "External Port Use Worksheet").FirstOrDefault();

                // Each worksheet lookup keeps only the first survey with that exact title;
                // FirstOrDefault yields null when none matches.
                Survey.Model.Survey surveyAVWorksheet = SurveyHelper.GetSurveysWithTitle(surveys,
                    "Antivirus Verification Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyUAR = SurveyHelper.GetSurveysWithTitle(surveys,
                    "User Access Review Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyAI = SurveyHelper.GetSurveysWithTitle(surveys,
                    "Asset Inventory Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyAPPS = SurveyHelper.GetSurveysWithTitle(surveys,
                    "Application Inventory Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyEXTIS = SurveyHelper.GetSurveysWithTitle(surveys,
                    "External Information System Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCAC = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Access Control Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCAM = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Asset Management Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCAAA = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Audit and Accountability Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCAT = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Awareness and Training Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCCM = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Configuration Management Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCIAA = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Identification and Authentication Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCIR = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Incident Response Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCM = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Maintenance Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCMP = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Media Protection Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCPS = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Personnel Security Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCPP = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Physical Protection Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCR = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Recovery Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCRM = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Risk Management Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCSA = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Security Assessment Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCSAW = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC Situational Awareness Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCSCP = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC System and Communications Protection Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCSII = SurveyHelper.GetSurveysWithTitle(surveys,
                    "CMMC System and Information Integrity Worksheet").FirstOrDefault();

                Survey.Model.Survey surveyCMMCCC = SurveyHelper.GetSurveysWithTitle(surveys,
                    "Compensating Control Worksheet").FirstOrDefault();

                // Saves into the caller's stream without closing or rewinding it; the caller owns
                // the stream.
                ds.Save(outStream);

            } catch (Exception ex) {
                // The full exception text, including stack trace, goes to the report log.
                ReportLogger.Log(ex.ToString());

            }
            // Puts back the culture that was saved before the try block.
            System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Splits at the first colon only: "Evidence: see log: 2" gives bold "Evidence:" and
        /// regular " see log: 2"; text without a colon gives an empty bold run and the whole text
        /// regular. No bookmark is added here.
        /// </summary>
        public static void AddBorderParagraphCmmcDetectFirstColon(WordDocument doc, string text) {

            string text1 = "";
            string text2 = text;

            if (text.Contains(':')) {
                var boo = text.IndexOf(':');
                text1 = text.Substring(0, boo + 1);
                text2 = text.Substring(boo + 1);
            }

            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph>() {
            CreateBorderParagraphCmmc(text1, text2)
            });
        }

        /// <summary>
        /// Adds the bookmark before the heading, so it sits at the heading's position and
        /// AddBookmarkHyperlink with the same text links to it.
        /// </summary>
        public static void AddH4(WordDocument doc, string text) {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }

        /// <summary>
        /// Bookmark plus a centered bold paragraph, for bold text that other places need to link
        /// to.
        /// </summary>
        public static void AddParaBoldBM(WordDocument doc, string text) {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, true);
        }


        /// <summary>
        /// Each string in allRuns becomes one run; formatting is matched by string equality, so
        /// allRuns ["See ", "policy", " now"] with underlineRuns ["policy"] underlines only the
        /// middle run, and a repeated string gets the same formatting every time it appears.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null,
            List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true) {

            Color color = null;
            RunContentColor colorcon = null;
            // One color object is built here and shared by all runs; with a null or empty
            // textColor the runs keep their default color.
            if (!string.IsNullOrEmpty(textColor)) {

                color = OfficeWordAPIUtil.SetColor(textColor);
                colorcon = new RunContentColor(color);
            }

            Paragraph output = new Paragraph();
            foreach (string run in allRuns) {
                Run run1 = new Run(run);

                if (underlineRuns != null) {
                    if (underlineRuns.Contains(run)) {
                        run1.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null) {
                    if (italicRuns.Contains(run)) {
                        run1.Italic = italicOn;
                    }
                }

                // Bold is set to ExtendedBoolean.True through the shared italicOn field.
                if (boldRuns != null) {
                    if (boldRuns.Contains(run)) {
                        run1.Bold = italicOn;
                    }
                }

                if (!string.IsNullOrEmpty(textColor)) {
                    run1.Color = colorcon;
                }
                output.Add(run1);
            }

            // The period is added as a separate trailing run, so it never takes underline, italic,
            // bold or color from the preceding runs.
            if (addPeriod) {
                output.Add(periodRun);
            }

            return output;
        }

        // Builds a dotted section number such as 1.2.3 followed by a dash separator.
        public static string NumDots(int count, int count2 = -1, int count3 = -1, int count4 = -1) {
            string res = count.ToString();

            // Each optional level is appended on its own when non-negative, so NumDots(2, -1, 4)
            // gives "2.4 - " and zero is kept: NumDots(1, 0) gives "1.0 - ".
            if (count2 > -1) {
                res += "." + count2.ToString();
            }
            if (count3 > -1) {
                res += "." + count3.ToString();
            }
            if (count4 > -1) {
                res += "." + count4.ToString();
            }
            res += " - ";
            return res;
        }

        /// <summary>
        /// Returns the Response of the first topic with topicId, or "" when no topic matches or its
        /// response is null or empty; it never returns null.
        /// </summary>
        public string TopicResponse(Survey.Model.Survey survey, string topicId) {
            string passedTopicResponse = "";

            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0) {

                if (!string.IsNullOrEmpty(SurveyHelper.GetTopicWithId(survey, topicId)[0].Response)) {

                    passedTopicResponse = SurveyHelper.GetTopicWithId(survey, topicId)[0].Response;
                }
            }

            return passedTopicResponse;
        }

        /// <summary>
        /// True only when the first matching topic has a non-empty response equal to
        /// passedTopicResponse by case-sensitive ordinal comparison, so "yes" does not pass against
        /// "Yes", and an empty expected value never passes.
        /// </summary>
        public bool TopicPassed(Survey.Model.Survey survey, string topicId, string passedTopicResponse) {

            Topic topic = null;

            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0) {

                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            bool passed = false;
            if (topic != null) {

                if (!string.IsNullOrEmpty(topic.Response)) {
                    if (topic.Response.Equals(passedTopicResponse)) {

                        passed = true;
                    }
                }
            }

            return passed;
        }

        /// <summary>
        /// Same lookup as TopicPassed, returning the first matching topic's Note, or "" when there
        /// is no topic or no note.
        /// </summary>
        public string TopicGetNote(Survey.Model.Survey survey, string topicId) {

            Topic topic = null;

            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0) {

                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (topic != null) {

                if (!string.IsNullOrEmpty(topic.Note)) {

                    return topic.Note;
                }
            }

            return "";

        }

        /// <summary>
        /// AddH1, AddH2 and AddH3 follow the AddH4 pattern: bookmark first, then a paragraph in the
        /// named Word heading style.
        /// </summary>
        public static void AddH1(WordDocument doc, string text) {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH2(WordDocument doc, string text) {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddH3(WordDocument doc, string text) {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Bookmarks the text and adds a single shaded bold paragraph straight to the body, not
        /// inside a bordered block.
        /// </summary>
        public static void UnusedAddBorderParagraph(WordDocument doc, string text) {
            AddBM(doc, text);

            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// ": " is appended before the bookmark is added, so the bookmark id comes from "Label: "
        /// rather than "Label", and the bold run includes the separator.
        /// </summary>
        public static void AddBorderParagraphCmmc(WordDocument doc, string boldtext, string text) {
            boldtext = boldtext + ": ";
            AddBM(doc, boldtext);

            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph>() {
            CreateBorderParagraphCmmc(boldtext, text)
            });
        }

        /// <summary>
        /// All pairs go into one bordered block, each as a "Key: " bold run plus value; no
        /// bookmarks are added, and an empty list still calls AddBorderedTextBlockCmmc with no
        /// paragraphs.
        /// </summary>
        public static void AddBorderParagraphsCmmc(WordDocument doc, List<KeyValuePair<string, string>> boldtextAndTexts) {

            List<Paragraph> paragraphs = new List<Paragraph>();
            foreach (var boldtextAndText in boldtextAndTexts) {

                string boldtext = boldtextAndText.Key + ": ";
                string text = boldtextAndText.Value;

                paragraphs.Add(CreateBorderParagraphCmmc(boldtext, text));
            }

            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, paragraphs);
        }

        /// <summary>
        /// The two runs are added back to back with no separator, so any spacing between them must
        /// come from the caller's strings.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext) {

            Paragraph paragraph = new Paragraph();

            Run run = new Run(boldtext);
            run.Bold = ExtendedBoolean.True;

            paragraph.Add(run);
            paragraph.Add(new Run(normaltext));

            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// In these wrappers the three flags after the alignment follow the order bold, italic,
        /// underline, as the names show: AddParaItalics passes false, true, false and
        /// AddParaRedBoldUnderline passes true, false, true.
        /// </summary>
        public static void AddPara(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false);
        }

        /// <summary>
        /// Same as AddPara plus a trailing argument of 360; AddPara50 passes 720, twice this value.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false, false, 360);
        }

        public static void AddPara50(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false, false, 720);
        }

        public static void AddParaItalics(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, true, false);
        }

        public static void AddParaRed(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Center, false, false, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Center, true, false, false);
        }

        public static void AddParaCCWBold(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Center, true, false, false);
        }

        public static void AddParaCCWNoBold(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Center, false, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Center, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text) {

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false, true);
        }

        public static void AddParaUnderlineBold(WordDocument doc, string text) {


            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, true, false, true);
        }

        public static void AddEmptyPara(WordDocument doc) {

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Mutates the run in place and returns the same object, so it can be used inline when
        /// building a paragraph; the color is the shared static redRunContentColor.
        /// </summary>
        public static Run RedBoldOn(Run theRun) {

            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;

            return theRun;
        }

        /// <summary>
        /// Also mutates and returns the passed run, using the shared single underline.
        /// </summary>
        public static Run UnderlineOn(Run theRun) {

            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Adds a bullet with the topic name when the response differs from the localized "Yes"; a
        /// null response also differs and gets a bullet, while a null topic adds nothing.
        /// </summary>
        public static void AddBulletIfResponseNotYes(Topic topic, WordDocument doc) {

            if (topic != null) {

                if (!string.Equals(topic.Response, IL8NHelper._getstring(category, "S9999", "Yes"))) {

                    doc.Body.Add(OfficeWordAPIUtil.BulletPointParagraph(new Run(topic.Name)));
                }
            }
        }

        /// <summary>
        /// A bold paragraph whose color is reset via SetColor("") and given a fixed shaded
        /// background, with 120 before and 240 after as spacing.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text) {

            Paragraph txt = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.True;

            txt.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(txt, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            txt.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(System.Drawing.Color.FromArgb(0xFF, 0xF2, 0xCC)) };
            txt.Spacing = new Spacing();
            txt.Spacing.Before = 120;
            txt.Spacing.After = 240;

            return txt;
        }

        /// <summary>
        /// Bold label then regular text, with clear shading and no background color; spacing of 2
        /// before and after keeps consecutive entries tight within one bordered block.
        /// </summary>
        public static Paragraph CreateBorderParagraphCmmc(string boldtext, string text) {

            Paragraph txt = new Paragraph();

            Run boldRun = new Run(boldtext);
            boldRun.Bold = ExtendedBoolean.True;
            Run regularRun = new Run(text);

            txt.Add(boldRun);
            txt.Add(regularRun);
            OfficeWordAPIUtil.ChangeParagraphTextColor(txt, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            txt.Shading = new Shading(ShadingPattern.Clear);
            txt.Spacing = new Spacing();
            txt.Spacing.Before = 2;
            txt.Spacing.After = 2;

            return txt;
        }

        /// <summary>
        /// Each line becomes a bold run, and the countdown adds a carriage return after every line
        /// except the last: three lines count 2, 1, 0, so breaks follow only the first two. An
        /// empty list yields an empty shaded paragraph.
        /// </summary>
        public static Paragraph CreateBorderParagraph(List<string> evidenceCode) {

            Paragraph txt = new Paragraph();

            int newlineCtr = evidenceCode.Count;
            foreach (var thisLine in evidenceCode) {

                newlineCtr--;
                Run run = new Run(thisLine);
                run.Bold = ExtendedBoolean.True;
                if (newlineCtr > 0) run.AddCarriageReturn();
                txt.Add(run);
            }

            OfficeWordAPIUtil.ChangeParagraphTextColor(txt, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            txt.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(System.Drawing.Color.FromArgb(0xFF, 0xF2, 0xCC)) };
            txt.Spacing = new Spacing();
            txt.Spacing.Before = 120;
            txt.Spacing.After = 240;

            return txt;
        }

        /// <summary>
        /// The bookmark id is computed from hyperlinkText with the same function AddBM uses, so the
        /// link targets the heading added with identical text; nonBMText and indent are passed
        /// through unchanged.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent) {

            string bmID = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bmID, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Every heading and bookmarked paragraph helper in this class goes through here, so they
        /// all share one id scheme.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid) {

            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

    }
}
