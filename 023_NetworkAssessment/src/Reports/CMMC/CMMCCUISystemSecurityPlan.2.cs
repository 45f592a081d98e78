/*
 * Builds parts of the CUI system security plan Word report: heading, paragraph and
 * table-of-contents helpers, plus a builder for paragraphs with mixed formatting. Each heading
 * helper first adds a bookmark whose id GetBookmarkId derives from the heading text, then adds the
 * styled heading. The table of contents turns each entry's text into an id the same way and links
 * to it. An entry therefore only reaches its section when that heading was written with the
 * identical localized string. Paragraph helpers pass text to OfficeWordAPIUtil with justified
 * alignment and fixed flags.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCCUISystemSecurityPlan
    {

        /// <summary>
        /// Returns true for any level of three or more, so 2 gives false and 3 or 5 give true.
        /// </summary>
        public bool HasLevel3(int maxlevel)
        {
            return maxlevel >= 3;
        }
        public static void AddH4(WordDocument doc, string text)
        {
            // The bookmark is added before the heading so it sits at the heading's position; its
            // id is derived from the same text that AddBookmarkHyperlink later converts.
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");

        }
        /// <summary>
        /// Builds one paragraph with one run per string in allRuns, in order. A run gets underline,
        /// italics, bold or colour when its text is found in the matching list. Matching is by
        /// string value, so if allRuns holds "CUI" twice and underlineRuns holds "CUI", both runs
        /// are underlined.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(System.Collections.Generic.List<string> allRuns
            , System.Collections.Generic.List<string> underlineRuns = null, System.Collections.Generic.List<string> italicRuns = null
            , System.Collections.Generic.List<string> boldRuns = null, string textColor = null
            , bool addPeriod = true)
        {
            // The colour stays null unless textColor is given. Only one RunContentColor is
            // created, and every run in the paragraph is given that same instance.
            Independentsoft.Office.Word.Color wc = null;
            RunContentColor rcc = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                wc = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetColor(textColor);
                rcc = new RunContentColor(wc);
            }

            Paragraph p = new Paragraph();
            foreach (string s in allRuns)
            {
                Run r = new Run(s);
                // A null list means no run gets that format; the null check comes first so
                // Contains is never called on null.
                if (underlineRuns != null)
                    if (underlineRuns.Contains(s))
                        r.Underline = singleUnderline;
                if (italicRuns != null)
                    if (italicRuns.Contains(s))
                        r.Italic = italicOn;
                if (boldRuns != null)
                    if (boldRuns.Contains(s))
                        r.Bold = italicOn;
                // Repeats the test used when rcc was built, so rcc is never null when it is
                // assigned here.
                if (!string.IsNullOrEmpty(textColor))
                    r.Color = rcc;
                p.Add(r);
            }
            // The period goes after all runs. With an empty allRuns the paragraph holds only the
            // period, or nothing when addPeriod is false.
            if (addPeriod)
                p.Add(periodRun);

            return p;
        }
        /// <summary>
        /// Same bookmark-then-heading order as AddH4, using the "Heading 1" style.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Same pattern as AddH1 with the "Heading 2" style.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Same pattern as AddH1 with the "Heading 3" style.
        /// </summary>
        public static void AddH3(WordDocument doc, string text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");

        }
        /// <summary>
        /// Plain justified paragraph with all three formatting flags false; the variants below
        /// differ only in which flag they set or which OfficeWordAPIUtil method they call.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false);
        }

        /// <summary>
        /// Same call as AddPara with only the second flag set.
        /// </summary>
        public static void AddParaItalics(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, true, false);
        }

        /// <summary>
        /// Sets the first flag, as AddParaBold does, but goes through AddParagraphRed rather than
        /// AddParagraph.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Justify, true, false, false);
        }

        /// <summary>
        /// Sets the first flag and goes through AddParagraphCCW rather than AddParagraph.
        /// </summary>
        public static void AddParaCCWBold(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphCCW(doc, text, HorizontalAlignmentType.Justify, true, false, false);
        }

        /// <summary>
        /// Same call as AddPara with only the first flag set.
        /// </summary>
        public static void AddParaBold(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, true, false, false);
        }

        /// <summary>
        /// Same call as AddPara with only the third flag set.
        /// </summary>
        public static void AddParaUnderline(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, true);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The bookmark id comes from hyperlinkText, not nonBMText, so the link only resolves if a
        /// heading helper added a bookmark from exactly the same text. The indent value sets the
        /// nesting level of the entry.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bmid = NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(hyperlinkText);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(bmid, hyperlinkText, nonBMText, doc, indent);
        }
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            // Both trailing arguments are passed as null; the bookmark is created from the id
            // alone.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
        /// <summary>
        /// Writes the report title, then one linked entry per section. Numbered top sections use
        /// indent 0, their subsections 1 and third-level items 2; for example "2.2.1 - System
        /// Hardware Inventory" sits under "2.2" at level 2.
        /// </summary>
        public static void TableOfContents(WordDocument doc, int maxlevel, string reportName)
        {
            // The title heading also gets a bookmark through AddH1, although no entry below links
            // to it.
            AddH1(doc, IL8N.IL8NHelper._getstring(category, "S4", "CUI - System Security Plan"));
            AddEmptyPara(doc);

            // Each entry text comes from the localization lookup under this class's category, with
            // keys S7 to S41. The section headings elsewhere must use the same key to produce
            // matching bookmark ids.
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S7", "1 - Overview"), 0);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S8", "System Name"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S9", "System Categorization"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S10", "System Identifier"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S12", "Information Owner"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S13", "System Owner"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S14", "Function and Purpose"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S15", "2 - System Environment"), 0);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S16", "2.1 - System Environment"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers"), 2);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S27", "3 - System Security Requirements"), 0);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S28", "3.1 - Access Control"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S33", "3.6 - Incident Response"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S34", "3.7 - Maintenance"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S35", "3.8 - Media Protection"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection"), 1);
            AddBookmarkHyperlink(doc, "", IL8N.IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity"), 1);
            // The page break ends the contents, so the first section starts on a new page.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
