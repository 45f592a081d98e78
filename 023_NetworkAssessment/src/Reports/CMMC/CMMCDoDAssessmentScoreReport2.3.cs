/*
 * Builds the table of contents for the NIST SP 800-171 DoD assessment score report as linked
 * entries to bookmarks elsewhere in the Word document, plus shared formatting objects and small
 * wrappers over the Word helper utilities. Each entry's target id comes from
 * SurveyResults.GetBookmarkId applied to display text, so a link resolves only when AddBM was
 * called with the same text where that section starts. TableOfContents writes a heading, then
 * takes one of two layouts. With report modernization on, it writes four numbered entries, two
 * with nested subsections. Otherwise it writes a flat list of indented links.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCDoDAssessmentScoreReport2
    {

        /// <summary>
        /// Static formatting values are built once per type and shared by every report this class
        /// writes, so changing one affects all later uses.
        /// </summary>
        public static Color iowColorBrown = new Color(System.Drawing.Color.Brown);
        public static Color iowColorDarkGreen = new Color("008000");
        public static Color iowColorBrownForOrange = new Color("A64800");

        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Built during type initialization from the localized string under key S9999, with "RED"
        /// as the fallback, and colored red by the Word helper; a lookup failure here would surface
        /// when the type is first used.
        /// </summary>
        public static Run redRun = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring("NIST SP 800-171 DoD Assessment Score Report", "S9999", "RED"), false, false, false, "red");
        public static ExtendedBoolean italicOn = ExtendedBoolean.True;

        /// <summary>
        /// Thin wrapper so report code can add spacing without naming the utility class.
        /// </summary>
        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The bookmark id comes from hyperlinkText alone, so the link only reaches a bookmark
        /// added with exactly that text, section number included when it is part of the text.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            var bookmark = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmark, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Used by the modernized layout, where the number is kept apart from the title and the id
        /// is derived from "num - title"; with num 1 and "Overview" the id source is "1 -
        /// Overview", the same text as the default S5 entry in the flat layout, so both layouts can
        /// point at one bookmark when default strings are in effect.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, int num, string hyperlinkText, List<KeyValuePair<string, string>> subsections = null)
        {
            var bookmark = SurveyResults.GetBookmarkId(num.ToString() + " - " + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bookmark, hyperlinkText, num, doc, subsections, null);
        }

        /// <summary>
        /// Places the target that AddBookmarkHyperlink points to; textToConvertForBMid must match
        /// the linking text character for character, since both go through GetBookmarkId.
        /// </summary>
        public static void AddBM(Independentsoft.Office.Word.WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }

        /// <summary>
        /// The heading text is looked up under key S3, with the category value itself as the
        /// fallback.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, int maxlevel, string reportName)
        {
            AddH1(doc, IL8NHelper._getstring(category, "S3", category));

            AddEmptyPara(doc);
            // The flag chooses between numbered entries with nested subsections and a flat list
            // whose numbering is part of each localized string.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Each pair holds a bookmark id and the label shown; both come from the same
                // localized string, so a translated label still yields an id that matches a
                // bookmark made from the same translation.
                List<KeyValuePair<string, string>> subsections = new List<KeyValuePair<string, string>>();

                // Section 1 has no subsections, so null is passed explicitly.
                AddBookmarkHyperlink(doc, 1, IL8NHelper._getstring(category, "S220", "Overview"), null);

                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination")), IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score")), IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family")), IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family")));
                // Section 2 gets the three 2.x subsection links collected just above.
                AddBookmarkHyperlink(doc, 2, IL8NHelper._getstring(category, "S221", "Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"), subsections);

                // Emptying the list keeps the 2.x entries from being carried into the section 3
                // list built next.
                subsections.Clear();
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S11", "3.1 - Access Control")), IL8NHelper._getstring(category, "S11", "3.1 - Access Control")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training")), IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability")), IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management")), IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication")), IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S16", "3.6 - Incident Response")), IL8NHelper._getstring(category, "S16", "3.6 - Incident Response")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S17", "3.7 - Maintenance")), IL8NHelper._getstring(category, "S17", "3.7 - Maintenance")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S18", "3.8 - Media Protection")), IL8NHelper._getstring(category, "S18", "3.8 - Media Protection")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security")), IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection")), IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S21", "3.11 - Risk Management")), IL8NHelper._getstring(category, "S21", "3.11 - Risk Management")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment")), IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection")), IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection")));
                subsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity")), IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity")));
                // Section 3 lists the fourteen control family subsections, 3.1 through 3.14, in
                // order.
                AddBookmarkHyperlink(doc, 3, IL8NHelper._getstring(category, "S222", "System Security Requirements and Scoring"),subsections);

                // Section 4 has no subsections and relies on the null default for that parameter.
                AddBookmarkHyperlink(doc, 4, IL8NHelper._getstring(category, "S223", "Number of NIST 800-171 Security Requirements Implemented"));
            }
            else
            {
                // In the flat layout the numbering is part of the localized text and no extra text
                // goes before the link; indent 0 marks a top-level section.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S5", "1 - Overview"), 0);

                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S6", "2 - Assessment Methodology and NIST SP 800-171 DoD Assessment Scoring"), 0);

                // Indent 1 marks subsections of the preceding top-level entry; the order of calls
                // is the order in which entries appear.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S7", "2.1 - DoD Assessment Score Determination"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S8", "2.2 - NIST SP 800-171 DoD Assessment Score"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S9", "2.3 - Accumulated Security Control Point Value Deductions by NIST 800-171 Control Family"), 1);
                // Top-level section 3 uses key S10 here, while the modernized layout uses S222 for
                // its title without the number.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S10", "3 - System Security Requirements and Scoring"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S11", "3.1 - Access Control"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S12", "3.2 - Awareness and Training"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S13", "3.3 - Audit and Accountability"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S14", "3.4 - Configuration Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S15", "3.5 - Identification and Authentication"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S16", "3.6 - Incident Response"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S17", "3.7 - Maintenance"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S18", "3.8 - Media Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S19", "3.9 - Personnel Security"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S20", "3.10 - Physical Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S21", "3.11 - Risk Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S22", "3.12 - Security Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S23", "3.13 - System and Communications Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S24", "3.14 - System and Information Integrity"), 1);

                // The last entry uses key S215, while the modernized layout uses S223; with
                // default strings both id sources read "4 - Number of NIST 800-171 Security
                // Requirements Implemented".
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S215", "4 - Number of NIST 800-171 Security Requirements Implemented"), 0);
            }
        }
    }
}
