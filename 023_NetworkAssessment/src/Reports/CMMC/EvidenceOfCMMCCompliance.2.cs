/*
 * Writes parts of the CMMC compliance evidence report into a Word document through the
 * Independentsoft Word API, mostly as thin wrappers over OfficeWordAPIUtil. OutputL1IssueParas
 * asks Issue.HasIssueLevel1 for the paragraphs of one level-1 issue type. When any come back, it
 * writes an optional group header, the issue title in red bold and each paragraph as a list item.
 * AddBorderParagraphCmmcDetectFirstColon splits a line at its first colon and looks the left part
 * up in a CMMC-to-NIST 800-171 table to append a reference. It then writes the result as a
 * bordered block built by CreateBorderParagraphCmmc. The heading helpers place a bookmark, with an
 * id derived from the heading text, before each heading, and the static runs and formatting values
 * are created once at class load and shared across calls.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class EvidenceOfCMMCCompliance
    {
        public static int TODO = 0;

        /// <summary>
        /// Maps a CMMC practice id, written exactly as it appears before the first colon of a
        /// bordered line, to a NIST 800-171 control number. Lookups use the default string
        /// comparer, so they are exact and case-sensitive; a key with extra spaces finds nothing,
        /// and no reference is appended.
        /// </summary>
        public static Dictionary<string, string> cmmcControlNumberNistControlNumberDict = new Dictionary<string, string> {
             {"AC.1.001", "3.1.1"},
             {"AC.1.002", "3.1.2"},
             {"AC.1.003", "3.1.20"},
             {"AC.1.004", "3.1.22"},
             {"AC.2.005", "3.1.9"},
             {"AC.2.006", "3.1.21"},
             {"AC.2.007", "3.1.5"},
             {"AC.2.008", "3.1.6"},
             {"AC.2.009", "3.1.8"},
             {"AC.2.010", "3.1.10"},
             {"AC.2.011", "3.1.16"},
             {"AC.2.013", "3.1.12"},
             {"AC.2.015", "3.1.14"},
             {"AC.2.016", "3.1.3"},
             {"AC.3.012", "3.1.17"},
             {"AC.3.014", "3.1.13"},
             {"AC.3.017", "3.1.4"},
             {"AC.3.018", "3.1.7"},
             {"AC.3.019", "3.1.11"},
             {"AC.3.020", "3.1.18"},
             {"AC.3.021", "3.1.15"},
             {"AC.3.022", "3.1.19"},
             {"AT.2.056", "3.2.1"},
             {"AT.2.057", "3.2.2"},
             {"AT.3.058", "3.2.3"},
             {"AU.2.041", "3.3.2"},
             {"AU.2.042", "3.3.1"},
             {"AU.2.043", "3.3.7"},
             {"AU.3.045", "3.3.3"},
             {"AU.3.046", "3.3.4"},
             {"AU.3.049", "3.3.8"},
             {"AU.3.050", "3.3.9"},
             {"AU.3.051", "3.3.5"},
             {"AU.3.052", "3.3.6"},
             {"CA.2.157", "3.12.4"},
             {"CA.2.158", "3.12.1"},
             {"CA.2.159", "3.12.2"},
             {"CA.3.161", "3.12.3"},
             {"CM.2.061", "3.4.1"},
             {"CM.2.062", "3.4.6"},
             {"CM.2.063", "3.4.9"},
             {"CM.2.064", "3.4.2"},
             {"CM.2.065", "3.4.3"},
             {"CM.2.066", "3.4.4"},
             {"CM.3.067", "3.4.5"},
             {"CM.3.068", "3.4.7"},
             {"CM.3.069", "3.4.8"},
             {"IA.1.076", "3.5.1"},
             {"IA.1.077", "3.5.2"},
             {"IA.2.078", "3.5.7"},
             {"IA.2.079", "3.5.8"},
             {"IA.2.080", "3.5.9"},
             {"IA.2.081", "3.5.10"},
             {"IA.2.082", "3.5.11"},
             {"IA.3.083", "3.5.3"},
             {"IA.3.084", "3.5.4"},
             {"IA.3.085", "3.5.5"},
             {"IA.3.086", "3.5.6"},
             {"IR.2.092", "3.6.1"},
             {"IR.3.098", "3.6.2"},
             {"IR.3.099", "3.6.3"},
             {"MA.2.111", "3.7.1"},
             {"MA.2.112", "3.7.2"},
             {"MA.2.113", "3.7.5"},
             {"MA.2.114", "3.7.6"},
             {"MA.3.115", "3.7.3"},
             {"MA.3.116", "3.7.4"},
             {"MP.1.118", "3.8.3"},
             {"MP.2.119", "3.8.1"},
             {"MP.2.120", "3.8.2"},
             {"MP.2.121", "3.8.7"},
             {"MP.3.122", "3.8.4"},
             {"MP.3.123", "3.8.8"},
             {"MP.3.124", "3.8.5"},
             {"MP.3.125", "3.8.6"},
             {"PE.1.131", "3.10.1"},
             {"PE.1.132", "3.10.3"},
             {"PE.1.133", "3.10.4"},
             {"PE.1.134", "3.10.5"},
             {"PE.2.135", "3.10.2"},
             {"PE.3.136", "3.10.6"},
             {"PS.2.127", "3.9.1"},
             {"PS.2.128", "3.9.2"},
             {"RE.2.138", "3.8.9"},
             {"RM.2.141", "3.11.1"},
             {"RM.2.142", "3.11.2"},
             {"RM.2.143", "3.11.3"},
             {"SC.1.175", "3.13.1"},
             {"SC.1.176", "3.13.5"},
             {"SC.2.178", "3.13.12"},
             {"SC.3.177", "3.13.11"},
             {"SC.3.180", "3.13.2"},
             {"SC.3.181", "3.13.3"},
             {"SC.3.182", "3.13.4"},
             {"SC.3.183", "3.13.6"},
             {"SC.3.184", "3.13.7"},
             {"SC.3.185", "3.13.8"},
             {"SC.3.186", "3.13.9"},
             {"SC.3.187", "3.13.10"},
             {"SC.3.188", "3.13.13"},
             {"SC.3.189", "3.13.14"},
             {"SC.3.190", "3.13.15"},
             {"SC.3.191", "3.13.16"},
             {"SI.1.210", "3.14.1"},
             {"SI.1.211", "3.14.2"},
             {"SI.1.212", "3.14.4"},
             {"SI.1.213", "3.14.5"},
             {"SI.2.214", "3.14.3"},
             {"SI.2.216", "3.14.6"},
             {"SI.2.217", "3.14.7"}
        };

        /// <summary>
        /// The same Underline instance is assigned to every run that
        /// GetSpecialFormattingParagraphAddPeriod underlines.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        /// <summary>
        /// GetSpecialFormattingParagraphAddPeriod appends this one Run instance as the trailing
        /// period of each paragraph that asks for a period.
        /// </summary>
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Built once at class load: the text comes from the localized string lookup, and
        /// CreateRunColor is given "red" for its colour.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Evidence of CMMC Compliance", "S9999", "RED"), false, false, false, "red");

        public static RunContentColor redRunContentColor = new RunContentColor();

        /// <summary>
        /// Holds ExtendedBoolean.True and is assigned to both Italic and Bold in
        /// GetSpecialFormattingParagraphAddPeriod.
        /// </summary>
        public static ExtendedBoolean italicOn = ExtendedBoolean.True;


        public static bool OutputL1IssueParas(WordDocument doc, Issue.CMMCLevel1IssueType issueType,
            AssessmentData ad, SecurityAssessment sa,
            List<WifiScan> wifiscans,
            List<Survey.Model.Survey> surveys,
            Openvas.OpenVasBuilder ovb,
            List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues,
            string[] savedServices,
            ref bool depissuesHeaderAdded,
            string depissuesHeaderString)
        {
            bool paragraphOutput = false;

            // HasIssueLevel1 receives the issue type through this object, which is passed by ref.
            // Its Title is read below for the red heading, and the strings it adds to
            // outputL1Paragraphs decide whether anything is written at all.
            CmmcIssueDetail issue = new CmmcIssueDetail();
            issue.IssueLevel1Type = issueType;
            List<String> outputL1Paragraphs = new List<string>();
            List<String> outputLinks = new List<string>();
            Issue.HasIssueLevel1(ref issue, ad, sa, wifiscans, surveys, ovb, networkIssues, securityIssues, outputL1Paragraphs, outputLinks, savedServices, null, false, false);

            if (outputL1Paragraphs.Count > 0)
            {
                // The group header is written at most once across a series of calls, because the
                // caller holds depissuesHeaderAdded and passes it by ref. The first call that has
                // paragraphs writes the header and sets the flag. A null or empty header string
                // skips the header and leaves the flag unchanged.
                if (!String.IsNullOrEmpty(depissuesHeaderString))
                {
                    if (!depissuesHeaderAdded)
                    {
                        AddEmptyPara(doc);
                        AddParaRedBoldUnderline(doc, depissuesHeaderString);
                        depissuesHeaderAdded = true;
                    }
                }

                // The layout is a blank line, the red bold title, another blank line, then one
                // list paragraph per returned string, in the order HasIssueLevel1 added them.
                AddEmptyPara(doc);

                AddParaRedBold(doc, issue.Title);

                AddEmptyPara(doc);

                foreach (String para in outputL1Paragraphs)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, para);
                }
            }

            // Returns true only when at least one issue paragraph was written, whether or not the
            // header was added on this call.
            if (outputL1Paragraphs.Count > 0)
            {
                paragraphOutput = true;
            }

            return paragraphOutput;
        }


        /// <summary>
        /// Splits at the first colon only, so any later colons stay in the plain part. For
        /// "AC.1.001: Limit access" the bold part is "AC.1.001:" and the plain part is " Limit
        /// access". The key "AC.1.001" finds 3.1.1, so the plain part becomes " Limit access (NIST
        /// 800-171 Rev. 2 Ctrl Ref: 3.1.1)". Text without a colon becomes one plain run after an
        /// empty bold run.
        /// </summary>
        public static void AddBorderParagraphCmmcDetectFirstColon(WordDocument doc, String text)
        {

            String leftSideBefore = "";
            String rightSideAfter = text;
            String leftSideControlNo = "";

            if (text.Contains(":"))
            {
                int firstColon = text.IndexOf(':');
                leftSideBefore = text.Substring(0, firstColon + 1);
                rightSideAfter = text.Substring(firstColon + 1);
                leftSideControlNo = text.Substring(0, firstColon);
            }

            String nist171CtrlRef = "";
            if (cmmcControlNumberNistControlNumberDict.ContainsKey(leftSideControlNo))
            {
                nist171CtrlRef = cmmcControlNumberNistControlNumberDict[leftSideControlNo];
            }
            if (!String.IsNullOrEmpty(nist171CtrlRef))
            {
                rightSideAfter += " (NIST 800-171 Rev. 2 Ctrl Ref: " + nist171CtrlRef + ")";
            }

            // Each call produces its own bordered block holding a single paragraph.
            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph> { CreateBorderParagraphCmmc(leftSideBefore, rightSideAfter) });
        }

        /// <summary>
        /// Adds the bookmark first and then the paragraph in the Heading 4 style. AddH1 to AddH3
        /// follow the same order with their own styles.
        /// </summary>
        public static void AddH4(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }

        /// <summary>
        /// Uses the same bookmark-then-paragraph order as the heading helpers, but the text is
        /// written through AddParagraph in bold instead of with a heading style.
        /// </summary>
        public static void AddParaBoldBM(WordDocument doc, String text)
        {
            EvidenceOfCMMCCompliance.AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Builds one run per string in allRuns, in order. Formatting is chosen by string equality,
        /// so every occurrence of a listed string gets it. For allRuns {"See ", "Policy", " now"}
        /// and boldRuns {"Policy"}, only the second run is bold, and the paragraph reads "See
        /// Policy now.". Null lists are skipped, and a non-empty textColor colours every word run
        /// with one shared RunContentColor.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<String> allRuns,
           List<String> underlineRuns = null, List<String> italicRuns = null, List<String> boldRuns = null,
           String textColor = null, Boolean addPeriod = true)
        {
            Color color = null;
            RunContentColor runContentColor = null;

            if (!String.IsNullOrEmpty(textColor))
            {
                color = OfficeWordAPIUtil.SetColor(textColor);
                runContentColor = new RunContentColor(color);
            }

            Paragraph paragraph = new Paragraph();

            foreach (string word in allRuns)
            {
                Run run = new Run(word);

                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(word)) { run.Underline = singleUnderline; }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(word)) { run.Italic = italicOn; }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(word)) { run.Bold = italicOn; }
                }
                if (!String.IsNullOrEmpty(textColor))
                {
                    run.Color = runContentColor;
                }

                paragraph.Add(run);
            }

            // The period is the shared periodRun, added after the words without going through the
            // formatting checks above.
            if (addPeriod)
            {
                paragraph.Add(periodRun);
            }

            return paragraph;
        }

        /// <summary>
        /// Builds a numbering prefix from up to four parts joined by dots. Each optional part is
        /// added only when it is above -1, and each is checked on its own. So NumDots(3, 2) gives
        /// "3.2 - " and NumDots(1, 0, -1, 5) gives "1.0.5 - ". The first part is always written,
        /// even when it is negative.
        /// </summary>
        public static String NumDots(int count, int count2 = -1, int count3 = -1, int count4 = -1)
        {
            string numString = (count.ToString() ?? "");

            if (count2 > -1) { numString += ("." + count2.ToString()); }
            if (count3 > -1) { numString += ("." + count3.ToString()); }
            if (count4 > -1) { numString += ("." + count4.ToString()); }

            numString += " - ";

            return numString;
        }

        /// <summary>
        /// The same bookmark-then-styled-paragraph pattern is used for Heading 1, 2 and 3 below.
        /// </summary>
        public static void AddH1(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        public static void AddH2(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        public static void AddH3(WordDocument doc, String text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }
        /// <summary>
        /// The variants below differ from this one only in their boolean arguments and in whether
        /// AddParagraphRed is called. AddParaBold sets the first flag to true, AddParaUnderline
        /// sets the third, and AddParaRedBoldUnderline sets both and uses the red call.
        /// </summary>
        public static void AddPara(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaRedBold(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, String text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Builds the paragraph for a bordered CMMC line: a bold run followed by a plain run, both
        /// recoloured through ChangeParagraphTextColor. The paragraph gets clear shading and a
        /// spacing of 2 before and after.
        /// </summary>
        public static Paragraph CreateBorderParagraphCmmc(String boldtext, String text)
        {
            Paragraph paragraph = new Paragraph();

            Run runBold = new Run(boldtext);
            runBold.Bold = ExtendedBoolean.True;
            Run run = new Run(text);

            paragraph.Add(runBold);
            paragraph.Add(run);

            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            ShadingPattern shadingPattern = ShadingPattern.Clear;
            Shading shading = new Shading(shadingPattern);

            paragraph.Shading = shading;

            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 2;
            paragraph.Spacing.After = 2;

            return paragraph;
        }

        /// <summary>
        /// SurveyResults.GetBookmarkId derives the bookmark id from the text, so callers pass the
        /// visible heading text instead of an id. Headings with the same text give the same input
        /// to that call.
        /// </summary>
        public static void AddBM(WordDocument doc, String textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }



    }
}
