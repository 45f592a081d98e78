/*
 * Builds parts of the Word report and converts checklist results to and from display text. Thin
 * wrappers forward to OfficeWordAPIUtil to add justified paragraphs, empty paragraphs, bookmarks
 * and hyperlinks to bookmarks. TableOfContents uses those wrappers to write a heading and a fixed
 * list of section links. Static colours, runs and underline settings are shared by the whole
 * class. ResultToString and StringToResult map the checklist result enum to and from localized
 * strings taken from the same _getstring keys.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Autofac;
using NetworkAssessment.Reports.Util;
using System;
using System.Drawing;
using System.Linq;
using System.Xml.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;
using Color = Independentsoft.Office.Word.Color;
using Document = Independentsoft.Office.Word.Document;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using SaveOptions = Independentsoft.Office.Word.SaveOptions;
using FileFormatType = Independentsoft.Office.Word.FileFormatType;
using WordDocument = Independentsoft.Office.Word.WordDocument;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCDoDAssessmentScoreReport
    {
        /// <summary>
        /// Each wrapper fixes justified alignment and forwards to OfficeWordAPIUtil. The trailing
        /// true/false flags are positional, so their meaning depends on that utility's parameter
        /// order.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Justify, true);
        }

        public static void AddParaCCWBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Justify, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The hyperlink text is both the visible link and the input to
        /// SurveyResults.GetBookmarkId. A link and a bookmark made by AddBM from the same string
        /// share the id that function returns for it. nonBMText is passed along as text outside the
        /// link.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkid = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkid, hyperlinkText, nonBMText, doc, indent);
        }

        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

        /// <summary>
        /// Writes a heading, a blank paragraph, then one bookmark hyperlink per report section.
        /// Indent 0 marks top-level sections and 1 marks subsections. Link text comes from
        /// _getstring, so bookmark ids derive from the localized text, and the target bookmarks
        /// must be built from the same localized strings.
        /// </summary>
        public static void TableOfContents(WordDocument doc, int maxlevel, string reportName)
        {
            // The value of category is used both as the lookup category and as the fallback
            // heading text.
            AddH1(doc, _getstring(category, "S3", category));

            AddEmptyPara(doc);

            // An empty nonBMText means each entry line holds only the link.
            AddBookmarkHyperlink(doc, "", _getstring(category, "S5", "1 - Overview"), 0);

            AddBookmarkHyperlink(doc, "", _getstring(category, "S6", "2 - Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"), 0);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S7", "2.1 - DoD Assessment Score Determination"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score") , 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family"), 1);

            AddBookmarkHyperlink(doc, "", _getstring(category, "S10", "3 - System Security Requirements and Scoring"), 0);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S11", "3.1 - Access Control"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S12", "3.2 - Awareness and Training"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S13", "3.3 - Audit and Accountability"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S14", "3.4 - Configuration Management"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S15", "3.5 - Identification and Authentication"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S16", "3.6 - Incident Response"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S17", "3.7 - Maintenance"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S18", "3.8 - Media Protection"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S19", "3.9 - Personnel Security"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S20", "3.10 - Physical Protection"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S21", "3.11 - Risk Management"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S22", "3.12 - Security Assessment"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S23", "3.13 - System and Communications Protection"), 1);
            AddBookmarkHyperlink(doc, "", _getstring(category, "S24", "3.14 - System and Information Integrity"), 1);

            // Key S215 is looked up in category here, not in the "CMMCAssessorChecklist" category
            // that ResultToString also reads S215 from. The two lookups are therefore separate
            // strings.
            AddBookmarkHyperlink(doc, "", _getstring(category, "S215", "4 - Number of NIST 800-171 Security Requirements Implemented"), 0);
        }

        /// <summary>
        /// Shared colour objects: one from a System.Drawing named colour and two from hex RGB
        /// strings.
        /// </summary>
        public static Color iowColorBrown = new Color(System.Drawing.Color.Brown);
        public static Color iowColorDarkGreen = new Color("008000");
        public static Color iowColorBrownForOrange = new Color("A64800");

        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Run periodRedBoldRun = new Independentsoft.Office.Word.Run("."); 
        /// <summary>
        /// Static initializers run once per type, so this run's text is localized with whatever
        /// language is active when the class is first used. A later language change does not update
        /// it.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(_getstring(category, "S9999", "RED"), false, false, false, "red");
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static ExtendedBoolean italicOn = ExtendedBoolean.False;

        /// <summary>
        /// None is the default. StringToResult returns it for unmatched text, and ResultToString
        /// returns an empty string for it.
        /// </summary>
        public enum YesNoPlannedNACuiResult { None, Yes, NoUnmitigated, NoMitigated, Planned, NotApplicable  }
        /// <summary>
        /// Looks up all five localized labels on every call, then picks one by value. For example,
        /// NoMitigated yields "Yes w/CCW" under the default text, and NoUnmitigated yields "No".
        /// Any value not tested, including None, leaves result_string as "".
        /// </summary>
        public static string ResultToString(YesNoPlannedNACuiResult result)
        {
            string doneString = _getstring("CMMCAssessorChecklist", "S213", "Yes");
            string notDoneString = _getstring("CMMCAssessorChecklist", "S214", "No");
            string notApplicableString = _getstring("CMMCAssessorChecklist", "S215", "N/A");
            string plannedString = _getstring("CMMCAssessorChecklist", "S217", "Planned");
            string inPlaceWithCCWString = _getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW");

            string result_string = "";

            if (result == YesNoPlannedNACuiResult.Yes)
            {
                result_string = doneString;
            }
            else if (result == YesNoPlannedNACuiResult.NoMitigated)
            {
                result_string = inPlaceWithCCWString;
            }
            else if (result == YesNoPlannedNACuiResult.NoUnmitigated)
            {
                result_string = notDoneString;
            }
            else if (result == YesNoPlannedNACuiResult.Planned)
            {
                result_string = plannedString;
            }
            else if (result == YesNoPlannedNACuiResult.NotApplicable)
            {
                result_string = notApplicableString;
            }

            return result_string;

        }

        /// <summary>
        /// Inverse of ResultToString, using the same keys and defaults, so a label produced there
        /// maps back to its value. For example, "Planned" returns Planned.
        /// </summary>
        public static YesNoPlannedNACuiResult StringToResult(string theString)
        {
            string doneString = _getstring("CMMCAssessorChecklist", "S213", "Yes");
            string notDoneString = _getstring("CMMCAssessorChecklist", "S214", "No");
            string notApplicableString = _getstring("CMMCAssessorChecklist", "S215", "N/A");
            string plannedString = _getstring("CMMCAssessorChecklist", "S217", "Planned");
            string inPlaceWithCCWString = _getstring("CMMCAssessorChecklist", "S216", "Yes w/CCW");

            YesNoPlannedNACuiResult snapshotresult = YesNoPlannedNACuiResult.None;
            // string.Equals is ordinal and case-sensitive, so "yes" matches nothing and returns
            // None. A null theString throws here. If two localized labels were identical, the
            // earlier check in this chain would win.
            if (theString.Equals(doneString))
            {
                snapshotresult = YesNoPlannedNACuiResult.Yes;
            }
            else if (theString.Equals(inPlaceWithCCWString))
            {
                snapshotresult = YesNoPlannedNACuiResult.NoMitigated;
            }
            else if (theString.Equals(notDoneString))
            {
                snapshotresult = YesNoPlannedNACuiResult.NoUnmitigated;
            }
            else if (theString.Equals(plannedString))
            {
                snapshotresult = YesNoPlannedNACuiResult.Planned;
            }
            else if (theString.Equals(notApplicableString))
            {
                snapshotresult = YesNoPlannedNACuiResult.NotApplicable;
            }

            return snapshotresult;

        }



    }
}
