/*
 * Builds the shared pieces of a Word security-plan report: heading helpers that drop a bookmark
 * before each heading, single-style paragraph helpers, a paragraph built from separately styled
 * runs, and bookmark hyperlinks. Bookmark ids come from SurveyResults.GetBookmarkId applied to the
 * visible text, and TableOfContents builds its links through the same call. A heading and its
 * contents entry therefore only connect if both pass identical text. TableOfContents writes the
 * contents page in one of two layouts, chosen by OfficeWordAPIUtil.ReportModernizationEnabled, and
 * ends with a page break.
 */
namespace NetworkAssessment.Reports.CMMC
{
    using NetworkAssessment.IL8N;
    using NetworkAssessment.Reports.Util;
    using System.Collections.Generic;

    public partial class CMMCCUISystemSecurityPlan2
    {

        /// <summary>
        /// True when maxlevel is 3 or more, so a maxlevel of 2 gives false and 3 or 5 give true.
        /// </summary>
        public bool HasLevel3(int maxlevel)
        {
            return maxlevel >= 3;
        }

        /// <summary>
        /// Writes a bookmark and then a "Heading 4" paragraph with the same text. The bookmark
        /// comes first so that it sits at the heading's position, and a link built from the same
        /// text jumps there.
        /// </summary>
        public static void AddH4(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 4");
        }
        /// <summary>
        /// Builds one paragraph from allRuns, one Run per string in list order. Formatting is
        /// chosen by string equality through List.Contains, not by position. If "CUI" appears twice
        /// in allRuns and once in boldRuns, both copies are styled. With allRuns ["See ", "Note"],
        /// italicRuns ["Note"] and addPeriod true, the result is "See " plain, then "Note" italic,
        /// then the period run. An empty allRuns gives a paragraph holding only the period, or an
        /// empty paragraph when addPeriod is false. A null allRuns throws in the foreach.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns, List<string> underlineRuns = null, List<string> italicRuns = null, List<string> boldRuns = null, string textColor = null, bool addPeriod = true)
        {
            // The color objects are created at most once and the same instance is assigned to
            // every run. A null or empty textColor leaves both null and the runs uncolored.
            Independentsoft.Office.Word.Color c = null;
            Independentsoft.Office.Word.RunContentColor color = null;
            if (!string.IsNullOrEmpty(textColor))
            {
                c = OfficeWordAPIUtil.SetColor(textColor);
                color = new Independentsoft.Office.Word.RunContentColor(c);
            }
            Independentsoft.Office.Word.Paragraph p = new Independentsoft.Office.Word.Paragraph();
            foreach (string s in allRuns)
            {
                Independentsoft.Office.Word.Run r = new Independentsoft.Office.Word.Run(s);
                // Each style list is optional. A null list skips its check entirely instead of
                // failing on Contains.
                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(s))
                    {
                        // singleUnderline is a member of this partial class, shared by every run
                        // and call.
                        r.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(s))
                    {
                        r.Italic = italicOn;
                    }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(s))
                    {
                        // Bold is set from the italicOn member, the same value used for italics
                        // above.
                        r.Bold = italicOn;
                    }
                }
                // This repeats the null/empty test used to build color, so color is never assigned
                // while it is still null.
                if (!string.IsNullOrEmpty(textColor))
                {
                    r.Color = color;
                }
                p.Add(r);
            }
            // periodRun is one shared member, so every paragraph built with addPeriod adds that
            // same Run object as its final run.
            if (addPeriod)
            {
                p.Add(periodRun);
            }
            return p;
        }

        /// <summary>
        /// Same order as AddH4: bookmark from the text, then a "Heading 1" paragraph.
        /// </summary>
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Bookmark, then a "Heading 2" paragraph. The bookmark id is derived from the full text,
        /// including any number prefix such as "2.1 - ".
        /// </summary>
        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");

        }

        /// <summary>
        /// Bookmark, then a "Heading 3" paragraph, as in the other heading helpers.
        /// </summary>
        public static void AddH3(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Left-aligned plain paragraph, with all three style flags false. The italic, bold,
        /// underline and red/CCW variants below differ only in which flag is true or in the
        /// OfficeWordAPIUtil method they call.
        /// </summary>
        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Uses AddParagraphRed with the first flag true, which is the same flag position
        /// AddParaBold sets for its bold text.
        /// </summary>
        public static void AddParaRedBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }
        /// <summary>
        /// Same flags as AddParaRedBold, but routed through AddParagraphCCW.
        /// </summary>
        public static void AddParaCCWBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphCCW(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaUnderline(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true);
        }

        /// <summary>
        /// Adds a blank paragraph, used as vertical spacing such as under the contents title.
        /// </summary>
        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Legacy contents link. The target id is computed from hyperlinkText alone, so nonBMText
        /// can be added without changing which bookmark is hit. indent sets the nesting;
        /// TableOfContents passes 0 for sections, 1 for subsections and 2 for third-level items.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Modern contents link. The bookmark id is built from the number and title joined by " -
        /// ", so num 1 with "Overview" targets the id for "1 - Overview". The bare title and number
        /// are passed on separately for display. subsections holds (bookmarkId, display text) pairs
        /// and may be null.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, int num, string hyperlinkText, List<KeyValuePair<string, string>> subsections = null)
        {
            // The joined text must match the heading text that was bookmarked, or the link has no
            // target.
            string text = num + " - " + hyperlinkText;
            string bookmarkId = SurveyResults.GetBookmarkId(text);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bookmarkId, hyperlinkText, num, doc, subsections, null);
        }

        /// <summary>
        /// Registers a bookmark at the current end of the document. The id is derived only from the
        /// text, so two headings with identical text produce the same id.
        /// </summary>
        public static void AddBM(Independentsoft.Office.Word.WordDocument doc, string textToConvertForBMid)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(textToConvertForBMid);
            OfficeWordAPIUtil.AddBookmark(bookmarkId, doc, null, null);

        }

        /// <summary>
        /// Writes the contents page. Both branches list the same sections 1 to 3 and their
        /// subsections, in the same order, and both end with a page break so the report body starts
        /// on a new page.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, int maxlevel, string reportName)
        {
            // The modern layout groups subsections under three numbered section entries. The
            // legacy layout writes one flat link per line, with indent levels showing the nesting.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                AddH1(doc, IL8NHelper._getstring(category, "S4", "CUI - System Security Plan"));
                AddEmptyPara(doc);
                // Section number passed to each top-level link. It starts at 1 and is incremented
                // after the Overview and System Environment entries, so the three entries receive
                // 1, 2 and 3.
                int tocSection = 1;
                // One list is reused for all three sections. It is filled, passed to
                // AddBookmarkHyperlink, then cleared, so each call must finish reading it before
                // Clear empties it.
                List<KeyValuePair<string, string>> hyperlinks = new List<KeyValuePair<string, string>>();
                // Each title is looked up twice with the same key, once to derive the bookmark id
                // and once for the visible text. This keeps the link target and its label aligned
                // with whatever localized text the heading was bookmarked with.
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S8", "System Name")), IL8NHelper._getstring(category, "S8", "System Name")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S9", "System Categorization")), IL8NHelper._getstring(category, "S9", "System Categorization")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S10", "System Identifier")), IL8NHelper._getstring(category, "S10", "System Identifier")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System")), IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S12", "Information Owner")), IL8NHelper._getstring(category, "S12", "Information Owner")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S13", "System Owner")), IL8NHelper._getstring(category, "S13", "System Owner")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S14", "Function and Purpose")), IL8NHelper._getstring(category, "S14", "Function and Purpose")));
                // The top-level title here is the bare localized "Overview" (key S475). Its id
                // comes from the "1 - " prefix added in AddBookmarkHyperlink, not from key S7 as
                // in the legacy branch.
                AddBookmarkHyperlink(doc, tocSection, IL8NHelper._getstring(category, "S475", "Overview"), hyperlinks);
                tocSection++;
                hyperlinks.Clear();

                // Second-level (2.1) and third-level (2.2.1) items go into one flat list here.
                // Their numbering survives only as part of the displayed and bookmarked text.
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S16", "2.1 - System Environment")), IL8NHelper._getstring(category, "S16", "2.1 - System Environment")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory")), IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory")), IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram")), IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory")), IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries")), IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems")), IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary")), IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers")), IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers")), IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership")), IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership")));
                // Section 2 link. tocSection is 2 at this point, so the target id is derived from
                // "2 - " plus the localized "System Environment".
                AddBookmarkHyperlink(doc, tocSection, IL8NHelper._getstring(category, "S476", "System Environment"), hyperlinks);
                tocSection++;
                hyperlinks.Clear();

                // Section 3 subsections, 3.1 to 3.14, added in numeric order. Their display order
                // matches the order they are added.
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S28", "3.1 - Access Control")), IL8NHelper._getstring(category, "S28", "3.1 - Access Control")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training")), IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability")), IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management")), IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication")), IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S33", "3.6 - Incident Response")), IL8NHelper._getstring(category, "S33", "3.6 - Incident Response")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S34", "3.7 - Maintenance")), IL8NHelper._getstring(category, "S34", "3.7 - Maintenance")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S35", "3.8 - Media Protection")), IL8NHelper._getstring(category, "S35", "3.8 - Media Protection")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security")), IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection")), IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment")), IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment")), IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection")), IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection")));
                hyperlinks.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity")), IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity")));
                // tocSection is 3 here and is not incremented afterwards, since this is the last
                // section.
                AddBookmarkHyperlink(doc, tocSection, IL8NHelper._getstring(category, "S477", "System Security Requirements"), hyperlinks);
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                // Same title and spacing as the modern branch. Here every section and subsection
                // is a separate link line.
                AddH1(doc, IL8NHelper._getstring(category, "S4", "CUI - System Security Plan"));
                AddEmptyPara(doc);
                // nonBMText is empty, so each line shows only the link. Top-level items use the
                // full "1 - Overview"-style string from the localization table as both label and
                // bookmark source.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S7", "1 - Overview"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S8", "System Name"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S9", "System Categorization"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S10", "System Identifier"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S11", "Organization Responsible for Information System"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S12", "Information Owner"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S13", "System Owner"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S14", "Function and Purpose"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S15", "2 - System Environment"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S16", "2.1 - System Environment"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S17", "2.2 - Computer Asset and Non-Active Directory Device Inventory"), 1);
                // Indent 2 marks third-level items (2.2.x, 2.3.x), nested under the indent-1 line
                // just before them.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S18", "2.2.1 - System Hardware Inventory"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S19", "2.2.2 - Network Diagram"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S20", "2.2.3 - Software Application Inventory"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S21", "2.3 - System Boundaries"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S22", "2.3.1 - External Information Systems"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S23", "2.3.2 - External IP Address and Port Use Summary"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S24", "2.3.3 - Web Servers"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S25", "2.3.4 - Local Mail Servers"), 2);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S26", "2.4 - Hardware and Software Maintenance and Ownership"), 1);
                // Section 3 starts at indent 0 and is followed by its fourteen indent-1 subsection
                // lines.
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S27", "3 - System Security Requirements"), 0);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S28", "3.1 - Access Control"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S29", "3.2 - Awareness and Training"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S30", "3.3 - Audit and Accountability"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S31", "3.4 - Configuration Management"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S32", "3.5 - Identification and Authentication"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S33", "3.6 - Incident Response"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S34", "3.7 - Maintenance"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S35", "3.8 - Media Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S36", "3.9 - Personnel Security"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S37", "3.10 - Physical Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S38", "3.11 - Risk Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S39", "3.12 - Security Assessment"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S40", "3.13 - System and Communications Protection"), 1);
                AddBookmarkHyperlink(doc, "", IL8NHelper._getstring(category, "S41", "3.14 - System and Information Integrity"), 1);
                // Page break after the last contents line, as in the modern branch.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }
    }
}
