/*
 * Builds a CMMC evidence report as a Word document and writes it to a stream or returns it as a
 * byte array, and provides static helpers for headings, bookmarks, styled paragraphs and shaded
 * bordered blocks. GenerateDocument sets margins, styles, headers, footers and the cover, then
 * either saves a single red message when required survey or scan inputs are missing, or adds the
 * table of contents and looks up the worksheets by title before saving. Heading helpers first add
 * a bookmark whose id SurveyResults.GetBookmarkId derives from the heading text, so
 * AddBookmarkHyperlink can target it by passing the same text. Exceptions are logged rather than
 * rethrown, and the captured thread culture is reassigned after the try/catch.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

using Independentsoft.Office;
namespace NetworkAssessment.Reports.CMMC
{
    public class CMMCPracticeReportA
    {
        /// <summary>
        /// Serves as the localization category for every IL8NHelper lookup in this class, and also
        /// as the fallback text for key S8 (the report subtitle).
        /// </summary>
        public const string category = "Evidence of CMMC Compliance";

        /// <summary>
        /// Shared underline object applied by GetSpecialFormattingParagraphAddPeriod and
        /// UnderlineOn, so every underlined run refers to this one instance.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        /// <summary>
        /// Appended to the end of paragraphs by GetSpecialFormattingParagraphAddPeriod when
        /// addPeriod is true.
        /// </summary>
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Holds the localized "RED" text (key S9999), built with the red colour through
        /// CreateRunColor.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(CMMCPracticeReportA.category,"S9999", "RED"),false,false,false,"red");
        /// <summary>
        /// Colour object that RedBoldOn assigns to runs.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// ExtendedBoolean.True, used by GetSpecialFormattingParagraphAddPeriod to switch on both
        /// italic and bold.
        /// </summary>
        public static ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.True;

        private const string pelmevanTextTheyllNeverEnter = "PELMEVANTextThey'llNeverEnter";

        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument logs errors
        /// instead of throwing, so if it fails before saving, the result is an empty array rather
        /// than an exception.
        /// </summary>
        public byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
            List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans,
            OpenVasBuilder ovb, string[] savedServices)
        {
            var stream = new MemoryStream();

            GenerateDocument(theme, reportStyle, stream, surveys, ad, sa, wifiscans, ovb, savedServices);

            // ToArray copies the whole buffer whatever the stream position is, so no rewind is
            // needed after Save.
            byte[] bytes = stream.ToArray();
            return bytes;
        }

        /// <summary>
        /// Writes the finished document to outStream. The caller owns the stream. If input is
        /// missing, the saved document holds only the cover and the red error paragraph.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
            List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans,
            OpenVasBuilder ovb, string[] savedServices)
        {
            IReportStyle reportStyle2 = reportStyle;
            var currentCulture = Thread.CurrentThread.CurrentCulture; // latch on to thread's current setting.

            try
            {
                var util = new OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);
                var doc = new WordDocument();
                // The margins are taken from OfficeWordAPIUtil's shared setting and placed on a
                // new section before any content is added.
                Independentsoft.Office.Word.Sections.PageMargins currMargins = OfficeWordAPIUtil.Margins;

                doc.Body.Section = new Independentsoft.Office.Word.Sections.Section() { PageMargins = currMargins };

                // Style definitions must exist before the "Heading 1" to "Heading 4" styles are
                // referenced by name in the heading helpers.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                OfficeWordAPIUtil.CreateListStyle(doc);

                var pDocTitle = IL8NHelper._getstring(category,"S1", "CMMC Assessment");
                string pDocTitleUpper = pDocTitle.ToUpper();
                var reportTextThankYou = IL8NHelper._getstring(category,"S8", category);

                // set headers and footers
                reportStyle2.HeaderPadding = 81; // to override footer spacing of the standard template--must calc--if more headers, fewer pts

                // The header and footer receive the localized subtitle and the upper-cased title.
                reportStyle2.SetHeadersAndFooters(doc, reportTextThankYou, pDocTitleUpper);

                // Title first, then subtitle. This is set before the cover table is added below.
                reportStyle2.ReportName = new List<string>()
                {
                    pDocTitle,
                    reportTextThankYou
                };

                doc.Body.Section.PageSize = reportStyle2.GetPortraitPageSize();  //SetHeadersAndFooters must be used first

                reportStyle2.AddCoverTable(doc);  //Report Cover

                // Separates the cover page from the body.
                OfficeWordAPIUtil.AddPageBreak(doc);  //Page Break
                //END START PAGE---------------------------------------------------------------

                string missingRequiredSurveyAdSaOvbMsg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                // A non-empty message means a required survey, assessment or scan input is absent.
                // The document is then saved with just the cover and the message, and the rest of
                // the report is skipped.
                if (missingRequiredSurveyAdSaOvbMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, missingRequiredSurveyAdSaOvbMsg, HorizontalAlignmentType.Left, false, false, false);
                    // Without this save the early return would leave outStream empty.
                    doc.Save(outStream);
                    return;
                }

                // The highest level computed from the surveys is passed to the table-of-contents
                // builder.
                int maxLevel = CMMCAssessorChecklist.CalculateMaxLevel(surveys);

                CMMCEoCHelperNA.TableOfContentsEoC(doc, maxLevel, reportTextThankYou); // =========OUR TABLE OF CONTENTS HERE BELOW OUR COVER

                List<global::NetworkAssessment.Util.IssueDetail> evidence = new List<global::NetworkAssessment.Util.IssueDetail>();
                List<global::NetworkAssessment.Util.IssueDetail> evidenceL2 = new List<global::NetworkAssessment.Util.IssueDetail>();

                // Each lookup takes the first survey whose title matches. FirstOrDefault yields
                // null when no survey has that title, so the variable can be null.
                Survey.Model.Survey xls_IItem_ExternalPortUse = SurveyHelper.GetSurveysWithTitle(surveys, "External Port Use Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_IIIItem_Antivirus = SurveyHelper.GetSurveysWithTitle(surveys, "Antivirus Verification Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_XItem_UserAccessReview = SurveyHelper.GetSurveysWithTitle(surveys, "User Access Review Worksheet").FirstOrDefault();



                Survey.Model.Survey xls_AC_1_22 = SurveyHelper.GetSurveysWithTitle(surveys, "Asset Inventory Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_AC_2_01 = SurveyHelper.GetSurveysWithTitle(surveys, "Application Inventory Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_AC_2_18 = SurveyHelper.GetSurveysWithTitle(surveys, "External Information System Worksheet").FirstOrDefault();

                Survey.Model.Survey xls_AC = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Access Control Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_AM = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Asset Management Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_AU = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Audit and Accountability Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_AT = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Awareness and Training Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_CM = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Configuration Management Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_IA = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Identification and Authentication Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_IR = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Incident Response Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_MA = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Maintenance Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_MP = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Media Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_PS = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Personnel Security Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_PE = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Physical Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_RE = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Recovery Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_RM = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Risk Management Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_CA = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Security Assessment Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_SA = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC Situational Awareness Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_SC = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Communications Protection Worksheet").FirstOrDefault();
                Survey.Model.Survey xls_SI = SurveyHelper.GetSurveysWithTitle(surveys, "CMMC System and Information Integrity Worksheet").FirstOrDefault();

                Survey.Model.Survey xls_FinalReviewAndApproval = SurveyHelper.GetSurveysWithTitle(surveys, "Compensating Control Worksheet").FirstOrDefault();

                int macroIndex = 1;
                int level1Index = 1;
                int level2Index = 1;
                int level3Index = 1;

                // The document is serialized only after all content has been appended. Anything
                // added afterwards would not appear in outStream.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed. The caller gets whatever was written to the
                // stream, which may be nothing.
                ReportLogger.Log(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = currentCulture; // reset to the original setting.
        }

        /// <summary>
        /// Splits the text at its first colon and keeps the colon with the bold part. For example,
        /// "Status: Met" gives bold "Status:" and normal " Met". Text with no colon is entirely
        /// normal with an empty bold run, and "Note:" gives an empty normal run. Unlike
        /// AddBorderParagraphCmmc, no bookmark is added.
        /// </summary>
        public static void AddBorderParagraphCmmcDetectFirstColon(WordDocument doc, string text)
        {
            string boldtext = "";
            string end = text;
            if (text.Contains(":"))
            {
                int i = text.IndexOf(':');
                boldtext = text.Substring(0, i + 1);
                end = text.Substring(i + 1);
            }

            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph>() { CreateBorderParagraphCmmc(boldtext, end) });
        }

        /// <summary>
        /// The bookmark is placed immediately before the heading paragraph, so a hyperlink built
        /// from the same text lands on it.
        /// </summary>
        public static void AddH4(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }

        /// <summary>
        /// Gives bookmarked bold body text that uses no heading style, so it is linkable but styled
        /// as an ordinary paragraph.
        /// </summary>
        public static void AddParaBoldBM(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Turns each string into one run and formats a run when the same string appears in the
        /// matching list. Matching is by string equality, so repeated text is formatted the same at
        /// every occurrence. For example, allRuns ["See ", "policy"] with boldRuns ["policy"] gives
        /// plain "See ", bold "policy", then the shared period run.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            Independentsoft.Office.Word.Color color = null;
            Independentsoft.Office.Word.RunContentColor runColor = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                // One RunContentColor instance is created and assigned to every run in the
                // paragraph.
                color = OfficeWordAPIUtil.SetColor(textColor);
                runColor = new RunContentColor(color);
            }

            Paragraph returnParagraph = new Paragraph();
            foreach (var allRunsTheRun in allRuns)
            {
                Run currRun = new Run(allRunsTheRun);

                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(allRunsTheRun))
                    {
                        currRun.Underline = singleUnderline;
                    }
                }

                if (italicRuns != null)
                {
                    if (italicRuns.Contains(allRunsTheRun))
                    {
                        currRun.Italic = italicOn;
                    }
                }

                if (boldRuns != null)
                {
                    if (boldRuns.Contains(allRunsTheRun))
                    {
                        // italicOn is simply ExtendedBoolean.True, so it switches bold on here
                        // too.
                        currRun.Bold = italicOn;
                    }
                }

                if (!string.IsNullOrEmpty(textColor))
                {
                    currRun.Color = runColor;
                }

                returnParagraph.Add(currRun);
            }
            if (addPeriod)
            {
                // The period run is added after the loop and gets no colour or other formatting
                // from the arguments.
                returnParagraph.Add(periodRun);
            }
            return returnParagraph;
        }

        /// <summary>
        /// Builds a dotted section prefix. Each optional count is appended only when it is above
        /// -1, and each is checked independently. NumDots(2, 1) gives "2.1 - ", NumDots(1, -1, 3)
        /// gives "1.3 - ", and NumDots(4) gives "4 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1, int count4 = -1)
        {
            string num = count.ToString() ?? "";
            if (count2 > -1)
            {
                num = num + "." + (count2.ToString());
            }

            if (count3 > -1)
            {
                num = num + "." + (count3.ToString());
            }

            if (count4 > -1)
            {
                num = num + "." + (count4.ToString());
            }

            num = num + " - ";
            return num;
        }

        /// <summary>
        /// Returns the response of the first topic with this id. It returns an empty string when no
        /// topic matches or the response is null or empty. GetTopicWithId is called again for each
        /// check.
        /// </summary>
        public string TopicResponse(Survey.Model.Survey survey, string topicId)
        {
            string resp = "";
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                if (!string.IsNullOrEmpty(SurveyHelper.GetTopicWithId(survey, topicId)[0].Response))
                {
                    resp = SurveyHelper.GetTopicWithId(survey, topicId)[0].Response;
                }
            }

            return resp;
        }

        /// <summary>
        /// Passes only when the first topic with this id has a response exactly equal to
        /// passedTopicResponse, using ordinal, case-sensitive string.Equals. A missing topic or an
        /// empty response counts as not passed.
        /// </summary>
        public bool TopicPassed(Survey.Model.Survey survey, string topicId, string passedTopicResponse)
        {
            Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            bool passed = false;
            if (topic != null)
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    if (topic.Response.Equals(passedTopicResponse))
                    {
                        passed = true;
                    }
                }
            }


            return passed;
        }

        /// <summary>
        /// Returns the note of the first topic with this id, or an empty string when no topic
        /// matches or the note is null or empty.
        /// </summary>
        public string TopicGetNote(Survey.Model.Survey survey, string topicId)
        {
            Topic topic = null;
            if (SurveyHelper.GetTopicWithId(survey, topicId).Count > 0)
            {
                topic = SurveyHelper.GetTopicWithId(survey, topicId)[0];
            }

            if (topic != null)
            {
                if (!string.IsNullOrEmpty(topic.Note))
                {
                    return topic.Note;
                }
            }

            return "";
        }

        /// <summary>
        /// Heading levels 1 to 4 share one pattern: add a bookmark from the text, then add a
        /// paragraph in the named heading style.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            CMMCPracticeReportA.AddBM(doc,text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        public static void AddH3(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Adds a bookmark from the text, then the bold, light-yellow shaded paragraph built by
        /// CreateBorderParagraph(string).
        /// </summary>
        public static void UnusedAddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CMMCPracticeReportA.CreateBorderParagraph(text));
        }

        /// <summary>
        /// ": " is appended before the bookmark is made, so the bookmark id comes from the text
        /// with the suffix. Hyperlinks must use "Label: " rather than "Label" to reach it.
        /// </summary>
        public static void AddBorderParagraphCmmc(WordDocument doc, string boldtext, string text)
        {
            boldtext += ": ";
            AddBM(doc, boldtext);
            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph>() { CreateBorderParagraphCmmc(boldtext, text) });
        }

        /// <summary>
        /// Puts all pairs in one bordered block, one paragraph per pair, with ": " after each key.
        /// No bookmarks are added, and an empty list gives a block with no paragraphs.
        /// </summary>
        public static void AddBorderParagraphsCmmc(WordDocument doc, List<KeyValuePair<string, string>> boldtextAndTexts)
        {
            List<Paragraph> paras = new List<Paragraph>();
            foreach (var pair in boldtextAndTexts)
            {
                string boldtext = pair.Key + ": ";
                string text = pair.Value;

                paras.Add(CreateBorderParagraphCmmc(boldtext, text));
            }

            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, paras);
        }

        /// <summary>
        /// The bold and normal runs are joined with no separator, so the caller supplies any space
        /// or colon.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph para = new Paragraph();
            Run runBold = new Run(boldtext);
            runBold.Bold = Independentsoft.Office.ExtendedBoolean.True;

            para.Add(runBold);
            para.Add(new Run(normaltext));
            doc.Body.Add(para);
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Same as AddPara but passes 360 as the extra AddParagraph argument. AddPara50 passes 720.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        public static void AddParaRed(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Bold and non-bold variants delegate to OfficeWordAPIUtil.AddParagraphCCW.
        /// </summary>
        public static void AddParaCCWBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaCCWNoBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Changes the given run in place and returns the same instance, so calls can be chained or
        /// nested inside Paragraph.Add.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            return theRun;
        }

        /// <summary>
        /// Changes the given run in place and returns it, like RedBoldOn.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Adds a bullet with the topic name when the response is null or differs from the
        /// localized "Yes". The comparison is exact and case-sensitive. A null topic adds nothing.
        /// </summary>
        public static void AddBulletIfResponseNotYes(Topic topic, WordDocument doc)
        {
            if (topic != null)
            {
                if (topic.Response == null || !topic.Response.Equals(IL8NHelper._getstring(category,"S9999", "Yes")))
                {
                    doc.Body.Add(OfficeWordAPIUtil.BulletPointParagraph(new Run(topic.Name)));
                }
            }
        }

        /// <summary>
        /// Builds a single bold run on a light-yellow background (RGB 255, 242, 204), with 120
        /// spacing before and 240 after, for stand-alone callouts.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paraTextbox = new Paragraph();
            Run greyedText = new Run(text);
            greyedText.Bold = Independentsoft.Office.ExtendedBoolean.True;
            paraTextbox.Add(greyedText);
            // The text colour is set on the whole paragraph after the run is added, so it reaches
            // that run.
            OfficeWordAPIUtil.ChangeParagraphTextColor(paraTextbox, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            ShadingPattern pattern = ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paraTextbox.Shading = shading;

            paraTextbox.Spacing = new Spacing();
            paraTextbox.Spacing.Before = 120;
            paraTextbox.Spacing.After = 240;

            return paraTextbox;
        }

        /// <summary>
        /// Used inside bordered blocks. The shading has no background colour, and spacing is only 2
        /// before and after, so consecutive paragraphs stack tightly in one block.
        /// </summary>
        public static Paragraph CreateBorderParagraphCmmc(string boldtext, string text)
        {
            Paragraph paraTextbox = new Paragraph();
            Run greyedText = new Run(boldtext);
            greyedText.Bold = Independentsoft.Office.ExtendedBoolean.True;

            Run normalText = new Run(text);

            paraTextbox.Add(greyedText);
            paraTextbox.Add(normalText);

            OfficeWordAPIUtil.ChangeParagraphTextColor(paraTextbox, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            ShadingPattern pattern = ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            paraTextbox.Shading = shading;

            paraTextbox.Spacing = new Spacing();
            paraTextbox.Spacing.Before = 2;
            paraTextbox.Spacing.After = 2;

            return paraTextbox;
        }

        /// <summary>
        /// Joins several codes in one shaded paragraph. The counter counts down so that every run
        /// except the last gets a carriage return. For three codes the counter becomes 2, 1, 0, so
        /// there are breaks after the first two and none at the end. An empty list gives an empty
        /// shaded paragraph.
        /// </summary>
        public static Paragraph CreateBorderParagraph(List<string> evidenceCode)
        {
            Paragraph paraTextbox = new Paragraph();

            int codeCounter = evidenceCode.Count;

            foreach (string s in evidenceCode)
            {
                codeCounter--;
                Run run = new Run(s);
                run.Bold = Independentsoft.Office.ExtendedBoolean.True;
                // check if should add cr
                if (codeCounter > 0) run.AddCarriageReturn();
                paraTextbox.Add(run);
            }

            OfficeWordAPIUtil.ChangeParagraphTextColor(paraTextbox, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            ShadingPattern pattern = ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paraTextbox.Shading = shading;

            paraTextbox.Spacing = new Spacing();
            paraTextbox.Spacing.Before = 120;
            paraTextbox.Spacing.After = 240;

            return paraTextbox;
        }

        /// <summary>
        /// The target id comes from the hyperlink text through the same GetBookmarkId used by
        /// AddBM, so the link works only when hyperlinkText equals the text the heading was
        /// bookmarked with.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string id = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// This is the single place where bookmark ids are derived from text. All heading helpers
        /// and AddBookmarkHyperlink depend on that derivation matching.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
    }
}
