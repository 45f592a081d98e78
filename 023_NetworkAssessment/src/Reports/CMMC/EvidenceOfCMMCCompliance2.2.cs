/*
 * Static helpers that write Word content through Independentsoft for the CMMC evidence report.
 * They cover headings that get a bookmark, plain and coloured paragraphs, outline number prefixes,
 * and bordered control paragraphs that bold the CMMC control number and append its NIST reference
 * from a lookup table. One method runs a Level 1 issue check and prints its title and findings,
 * using a caller-owned flag so a shared section header appears once. Several Run and format
 * objects are static, so every paragraph built here shares the same instances.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class EvidenceOfCMMCCompliance2
    {

        public static int TODO = 0;
        /// <summary>
        /// Runs the Level 1 check for one issue type and, if it produced any descriptions, writes
        /// the title and one level-0 list item per description. It returns true only in that case.
        /// depissuesHeaderAdded is passed by ref so a caller looping over issue types can share one
        /// flag. For example, with three issue types where only the second and third find problems,
        /// the header is printed once, above the second.
        /// </summary>
        public static bool OutputL1IssueParas(WordDocument doc, Issue.CMMCLevel1IssueType issueType, AssessmentData ad, SecurityAssessment sa, List<WifiScan> wifiscans,
            List<NetworkAssessment.Survey.Model.Survey> surveys, OpenVasBuilder ovb,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues,
            string[] savedServices,
            ref bool depissuesHeaderAdded, string depissuesHeaderString)
        {
            bool returnVal = false;
            // The detail is seeded only with the issue type and passed by ref, so the Title
            // printed below is whatever HasIssueLevel1 leaves in it.
            CmmcIssueDetail testIssueDetail = new CmmcIssueDetail();
            testIssueDetail.IssueLevel1Type = issueType;

            // Both lists are created empty on each call, so their counts afterwards reflect only
            // this issue type. Remediations are collected but not written here.
            List<string> allDescriptionsL1 = new List<string>();
            List<string> allRemediationsL1 = new List<string>();
            Issue.HasIssueLevel1(ref testIssueDetail, 
                ad, sa, wifiscans, surveys, ovb,
                networkIssues, securityIssues,
                allDescriptionsL1, allRemediationsL1,
                savedServices);
            if (allDescriptionsL1.Count > 0)
            {
                // The header needs both a non-empty string and a flag that is still false. With an
                // empty or null string, no header is written and the flag is left untouched.
                if (!string.IsNullOrEmpty(depissuesHeaderString))
                {
                    if (!depissuesHeaderAdded)
                    {
                        AddEmptyPara(doc);
                        AddParaRedBoldUnderline(doc, depissuesHeaderString);
                        depissuesHeaderAdded = true;
                    }
                }
                AddEmptyPara(doc);
                AddParaRedBold(doc, testIssueDetail.Title);
                AddEmptyPara(doc);
                foreach (string desc in allDescriptionsL1)
                {
                    OfficeWordAPIUtil.AddListParagraph(doc, desc, 0);
                }
            }
            // Only the description count decides the result. An issue with remediations but no
            // descriptions returns false and writes nothing.
            if (allDescriptionsL1.Count > 0)
            {
                returnVal = true;
            }

            return returnVal;
        }

        /// <summary>
        /// Maps CMMC control identifiers to NIST 800-171 Rev. 2 control numbers, for example
        /// "AC.1.001" to "3.1.1". Lookups use the default ordinal, case-sensitive comparer, so a
        /// key must match the text before the first colon exactly, with no surrounding spaces.
        /// </summary>
        public static Dictionary<string, string> cmmcControlNumberNistControlNumberDict = new Dictionary<string, string>()
        {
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
{"SI.2.217", "3.14.7"},
        };

        /// <summary>
        /// Splits text at its first colon and writes a bordered paragraph. For "AC.1.001: Limit
        /// access", the bold part is "AC.1.001:" and the remainder is " Limit access (NIST 800-171
        /// Rev. 2 Ctrl Ref: 3.1.1)". Without a colon, the bold run is empty, the whole text is
        /// plain, and no reference is added. A null text throws at Contains.
        /// </summary>
        public static void AddBorderParagraphCmmcDetectFirstColon(WordDocument doc, string text)
        {
            string textBold = "";
            string remainderText = text;
            string controlNumber = "";
            if (text.Contains(":"))
            {
                int indexFirst = text.IndexOf(':');
                // The bold part keeps the colon, but the lookup key stops before it. Any later
                // colons stay in the remainder.
                textBold = text.Substring(0, indexFirst + 1);
                remainderText = text.Substring(indexFirst + 1);
                controlNumber = text.Substring(0, indexFirst);
            }
            string nistControlRef = "";
            // Text before the colon that is not a known control, such as a heading like "Note", is
            // still bolded but gets no NIST suffix.
            if (cmmcControlNumberNistControlNumberDict.ContainsKey(controlNumber))
            {
                nistControlRef = cmmcControlNumberNistControlNumberDict[controlNumber];
            }
            if (!string.IsNullOrEmpty(nistControlRef))
            {
                remainderText = remainderText + " (NIST 800-171 Rev. 2 Ctrl Ref: " + nistControlRef + ")";
            }
            // The single paragraph is wrapped in a list because the bordered-block helper takes a
            // list of paragraphs.
            OfficeApiUtil.AddBorderedTextBlockCmmc(doc, new List<Paragraph>() { CreateBorderParagraphCmmc(textBold, remainderText) });
        }

        /// <summary>
        /// Adds the bookmark before the heading paragraph, with the bookmark id derived from the
        /// same heading text. AddH1 to AddH3 below follow the same order and differ only in style
        /// name.
        /// </summary>
        public static void AddH4(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }
        /// <summary>
        /// Same bookmark-then-paragraph order as the heading helpers, but writes a bold
        /// left-aligned paragraph instead of a styled heading.
        /// </summary>
        public static void AddParaBoldBM(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true);
        }

        /// <summary>
        /// Shared static formatting objects, built once per process and reused by every call.
        /// periodRun is the same Run instance added to each paragraph that asks for a trailing
        /// period.
        /// </summary>
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");
        /// <summary>
        /// Red-coloured run whose text comes from the localisation helper, created when the class
        /// is first initialised.
        /// </summary>
        public static Independentsoft.Office.Word.Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("Evidence of CMMC Compliance", "S9999", "RED"), false, false, false, "red");
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new RunContentColor();
        public static Independentsoft.Office.ExtendedBoolean italicOn = Independentsoft.Office.ExtendedBoolean.True;
        /// <summary>
        /// Builds one paragraph with one run per string in allRuns. A run is underlined, italic or
        /// bold when its exact text appears in the matching list, so repeated strings always get
        /// the same formatting. For allRuns ["See ", "Policy"] with italicRuns ["Policy"], only the
        /// second run is italic, then "." is appended. textColor colours every text run but not the
        /// period.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            // The colour objects are created at most once per call and shared by all runs of this
            // paragraph. They stay null when textColor is null or empty.
            Independentsoft.Office.Word.Color colorToUse = null;
            Independentsoft.Office.Word.RunContentColor runContentColorToUse = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                colorToUse = OfficeWordAPIUtil.SetColor(textColor);
                runContentColorToUse = new RunContentColor(colorToUse);
            }

            Paragraph para = new Paragraph();
            foreach (string path in allRuns)
            {
                Independentsoft.Office.Word.Run curRun = new Independentsoft.Office.Word.Run(path);
                if (underlineRuns != null)
                    if (underlineRuns.Contains(path))
                        curRun.Underline = singleUnderline;
                if (italicRuns != null)
                    if (italicRuns.Contains(path))
                        curRun.Italic = italicOn;
                if (boldRuns != null)
                    if (boldRuns.Contains(path))
                        curRun.Bold = italicOn;
                if (!string.IsNullOrEmpty(textColor))
                {
                    curRun.Color = runContentColorToUse;
                }
                para.Add(curRun);
            }
            if (addPeriod)
                para.Add(periodRun);
            return para;
        }
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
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
        /// Builds an outline prefix from up to four levels. A level is included only when it is
        /// greater than -1, so 0 is kept and -1 means absent. NumDots(2, 0, 5) gives "2.0.5 - ".
        /// Levels are checked independently, so NumDots(1, -1, 3) gives "1.3 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1, int count4 = -1)
        {
            string returnString = count.ToString() ?? "";
            if (count2 > -1)
                returnString = returnString + "." + count2.ToString();
            if (count3 > -1)
                returnString = returnString + "." + count3.ToString();
            if (count4 > -1)
                returnString = returnString + "." + count4.ToString();
            returnString = returnString + " - ";
            return returnString;
        }
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left);
        }
        /// <summary>
        /// Red bold left-aligned paragraph, used for issue titles by OutputL1IssueParas.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true);
        }
        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true);
        }
        /// <summary>
        /// Red, bold and underlined, used for the once-only section header in OutputL1IssueParas.
        /// </summary>
        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }
        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        /// <summary>
        /// Builds the paragraph used inside bordered CMMC blocks: a bold run followed by a plain
        /// run, with clear shading and small spacing before and after. An empty boldtext still adds
        /// an empty bold run.
        /// </summary>
        public static Paragraph CreateBorderParagraphCmmc(string boldtext, string text)
        {
            Paragraph par = new Paragraph();

            Independentsoft.Office.Word.Run runBold = new Independentsoft.Office.Word.Run(boldtext);
            runBold.Bold = Independentsoft.Office.ExtendedBoolean.True;
            Independentsoft.Office.Word.Run runRest = new Independentsoft.Office.Word.Run(text);
            par.Add(runBold);
            par.Add(runRest);

            OfficeWordAPIUtil.ChangeParagraphTextColor(par, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));

            ShadingPattern pattern = ShadingPattern.Clear;
            Shading shading = new Shading(pattern);
            par.Shading = shading;

            par.Spacing = new Spacing();
            par.Spacing.Before = 2;
            par.Spacing.After = 2;

            return par;
        }
        /// <summary>
        /// Inserts a bookmark whose id comes from SurveyResults.GetBookmarkId applied to the given
        /// text. The heading helpers call this just before adding their own paragraph.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }
    }
}
