/*
 * Writes the Word text for the access-control sub-sections 9.4.4 and 9.4.5 and holds the shared
 * helpers that every section in this partial class uses to append headings, labelled paragraphs,
 * indented paragraphs and shaded call-outs to the end of the document body, so content appears in
 * call order. Each text comes from _getstring with a string key and default English text. Headings
 * and call-outs drop a bookmark whose id SurveyResults.GetBookmarkId derives from their text. The
 * table-of-contents helpers derive ids the same way from the strings they are given, so those
 * strings have to match the heading text for the links to land on the headings. The "Return"
 * variants add the content and then one empty paragraph as a spacer.
 */
using System.Collections.Generic;

using Independentsoft.Office.Word;
using Independentsoft.Office;
using NetworkAssessment.Reports.Util;
using System.Linq;
using System;
using static NetworkAssessment.Reports.Util.SurveyResults;

using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPRISO27001PoliciesAndProcedures2
    {

        /// <summary>
        /// SECTION 3.9.1
        /// </summary>
        private static void AccessControl_4Sub4(WordDocument doc)
        {
            // INDIVIDUAL POLICIES AND PROCEDURE DOCUMENT FILES FOR EACH SUB-SECTION
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S462", "[9.4.4] - USE OF PRIVILEGED UTILITY PROGRAMS"));
            // A blank paragraph follows each heading and body paragraph, so the whole section is
            // written as alternating content and empty lines.
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S463", "The organisation will restrict and tightly control the use of utility programs that contain the capability to override system and application controls. "));
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S464", "Restrictions and controls shall include the following:"));
            AddEmptyPara(doc);

            // Lettered items use the AddPara25 indent so they sit inside the body text, and each
            // one is followed by its own blank spacer paragraph.
            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S465", "a)	utility programs will be fully segregated from applications software"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S466", "b)	use of the utility programs* will be limited to minimum number of users necessary and authorised users will be granted Administrator privileges** necessary to use the utility program on a restricted basis"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S467", "c)	users requiring ad hoc use of the utility programs will be tightly controlled"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S469", "e)	all use of utility programs will be logged"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S470", "f)	all unnecessary utility programs will be disabled or removed from information processing systems"));
            AddEmptyPara(doc);

            AddPara25(doc, IL8N.IL8NHelper._getstring(category, "S471", "g)	utility programs will not be made available to users that have access to applications where the segregation of duties must be maintained"));
            AddEmptyPara(doc);

            // These two plain paragraphs are the footnotes for the single and double asterisks in
            // item b, so they come after the list.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S1262", "* Admin program use is limited to administrators"));
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S1263", "** uses Windows Domain permissions"));
            AddEmptyPara(doc);


        }

        /// <summary>
        /// SECTION 3.9.5
        /// </summary>
        private static void AccessControl_4Sub5(WordDocument doc)
        {
            // INDIVIDUAL POLICIES AND PROCEDURE DOCUMENT FILES FOR EACH SUB-SECTION
            AddH2(doc, IL8N.IL8NHelper._getstring(category, "S1264", "[9.4.5] - ACCESS CONTROL TO PROGRAM SOURCE CODE"));
            AddEmptyPara(doc);

            // The bold "Policy: " label and the policy sentence share one paragraph, and a blank
            // paragraph follows it. This gives the same result as AddParaBoldNormalPolicyReturn.
            AddParaBoldNormalReturn(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "), IL8N.IL8NHelper._getstring(category, "S1366", "The organisation will restrict and tightly control access to program source code for programs that operate within the " +
                "organisation's information processing system."));

            AddParaReturn(doc, IL8N.IL8NHelper._getstring(category, "S1367", "Restrictions and controls shall include the following:"));

            // AddPara25s writes each list entry as an indented paragraph with its own trailing
            // blank, in list order.
            AddPara25s(doc, new List<string>() {
                IL8N.IL8NHelper._getstring(category, "S1368", "a)	program source libraries are not held in operational systems"),
                IL8N.IL8NHelper._getstring(category, "S1369", "b)	program source code and libraries are managed according to established policies"),
                IL8N.IL8NHelper._getstring(category, "S1370", "c)	information processing systems support personnel do not have unrestricted access to program source libraries"),
                IL8N.IL8NHelper._getstring(category, "S1371", "d)	updating program source libraries and issuing of access to program source libraries to programmers is only performed after appropriate authorisation is received"),
                IL8N.IL8NHelper._getstring(category, "S1372", "e)	program listings are held in a secure environment"),
                IL8N.IL8NHelper._getstring(category, "S1373", "f)	an audit log is maintained of all accesses to program source libraries"),
                IL8N.IL8NHelper._getstring(category, "S1374", "g)	maintaining and copying of program source libraries should be subject to strict change control procedures") });

            // The procedure statement closes the section under a bold "Procedure: " label,
            // matching the policy line above.
            AddParaBoldNormalProcedureReturn(doc, IL8N.IL8NHelper._getstring(category, "S1375", "Automated assessment and reporting tools will be used to assess compliance with the controls detailed above on a periodic basis."));
        }

        /// <summary>
        ///  COMMON FUNCTIONS FOR FORMATTING STRINGS
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            // The bookmark is added before the styled heading paragraph, so links to this id point
            // at the heading.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            // Level-two headings in this class are given the Word style "Heading 3", not "Heading
            // 2".
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Builds one paragraph from two runs, a bold label run followed by a plain run. No
        /// separator is inserted, so any space between them must already be in the label, as in
        /// "Policy: ".
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph p = new Paragraph();

            Run r = new Run(boldtext);
            r.Bold = ExtendedBoolean.True;
            p.Add(r);

            p.Add(new Run(normaltext));

            doc.Body.Add(p);
        }
        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }
        public static void AddParaBoldNormalPolicy(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S21", "Policy: "), normaltext);
        }
        public static void AddParaBoldNormalPolicyReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalPolicy(doc, normaltext);
            AddEmptyPara(doc);
        }
        public static void AddParaBoldNormalProcedure(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S24", "Procedure: "), normaltext);
        }
        public static void AddParaBoldNormalProcedureReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalProcedure(doc, normaltext);
            AddEmptyPara(doc);
        }
        public static void AddParaBoldNormalTrainingConsiderations(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, IL8N.IL8NHelper._getstring(category, "S1243", "Training Considerations: "), normaltext);
        }
        public static void AddParaBoldNormalTrainingConsiderationsReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalTrainingConsiderations(doc, normaltext);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Bookmarks the text and then appends the shaded, bordered paragraph from
        /// CreateBorderParagraph. No blank paragraph is added after it.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }
        /// <summary>
        /// Behaves exactly like AddBorderParagraph, which already adds no trailing blank.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }
        public static void AddPara25(WordDocument doc, string text)
        {
            // The indent argument 360 is the same left indent that AddPara25Bullet sets directly.
            // AddPara50 and AddPara100 pass double and four times this value.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 360);
        }
        /// <summary>
        /// Builds its own paragraph with a left indent of 360, then a bullet run from
        /// OfficeWordAPIUtil, then the text run. It does not go through AddParagraph, so
        /// justification is not set here.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph p = new Paragraph();

            p.Indentation = new Indentation();
            p.Indentation.Left = 360;

            p.Add(OfficeWordAPIUtil.GetBulletRun());

            p.Add(new Run(text));
            doc.Body.Add(p);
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
        /// Writes each string with AddPara25Return in list order. An empty list writes nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List <string> text)
        {
            foreach(string s in text)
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
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 720);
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
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false, 1440);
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
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify,false, false, false);
        }
        /// <summary>
        /// Makes the same AddParagraph call as AddPara and then adds a spacer, so it matches
        /// AddPara followed by AddEmptyPara.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, false);
            AddEmptyPara(doc);
        }
        public static void AddParaUnderline(WordDocument doc, string text)
        {
            // Differs from AddPara only in the last boolean flag, which is passed as true here.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justify, false, false, true);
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
     
        /// <summary>
        /// Returns the paragraph without adding it, so the caller chooses where it goes.
        /// AddBorderParagraph appends it right after its bookmark.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            // THIS OUTPUTS TEXT WITH A BACKGROUND COLOR AND BORDER
            Paragraph p = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.True;
            // The run gets the Header2Size font only when report modernization is switched on.
            // Otherwise it keeps the default size.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                run.FontSize = OfficeWordAPIUtil.Header2Size;
            }
            p.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("")));



            // Setting the background color
            ShadingPattern sp = new ShadingPattern();
            Shading sh = new Shading(sp);
            // The RGB value 255, 242, 204 gives a pale yellow background shading behind the whole
            // paragraph.
            sh.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            p.Shading = sh;

            // Setting its margin
            p.Spacing = new Spacing();
            // Spacing is in twentieths of a point, so the call-out gets 6 pt above it and 12 pt
            // below it.
            p.Spacing.Before = 120;
            p.Spacing.After = 240;

            return p;
        }
        /// <summary>
        /// Add a row with bookmark linking
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="nonBMText"></param>
        /// <param name="hyperlinkText"></param>
        /// <param name="indent"></param>
        public static void AddBookmarkHyperlink(WordDocument doc, String nonBMText, String hyperlinkText, int indent)
        {
            // The target id is computed from the visible link text, so this text must be identical
            // to the heading text that AddBM bookmarked.
            string hyperlinkid = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(hyperlinkid, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Returns the part before the first " - ". For example, "[9.4.4] - USE OF PRIVILEGED
        /// UTILITY PROGRAMS" gives "[9.4.4]". Text without the separator is returned unchanged, and
        /// a null string throws on Contains.
        /// </summary>
        public static string GetIsoPPToCLeftPart(string s)
        {
            if (s.Contains(" - "))
            {
                string[] parts = s.Split(new string[] { " - " }, StringSplitOptions.None);

                if (parts.Length > 0)
                {
                    return parts[0];
                }
                else
                {
                    return s;
                }
            }
            else return s;
        }
        /// <summary>
        /// Returns only the segment between the first and second " - ". For example, "[9.4.4] - USE
        /// OF PRIVILEGED UTILITY PROGRAMS" gives "USE OF PRIVILEGED UTILITY PROGRAMS", while "A - B
        /// - C" gives "B". Text without the separator is returned whole.
        /// </summary>
        public static string GetIsoPPToCRightPart(string s)
        {
            if (s.Contains(" - "))
            {
                string[] parts = s.Split(new string[] { " - " }, StringSplitOptions.None);

                if (parts.Length > 1)
                {
                    return parts[1];
                }
                else
                {
                    return s;
                }
            }
            else return s;
        }
        /// <summary>
        /// Add a bookmark for the text provided
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textToConvertForBMid"></param>
        public static void AddBM(WordDocument doc, String textToConvertForBMid)
        {
            // The bookmark id comes from the full text, including any number prefix.
            // InsertTocParent uses the full string in the same way, so their ids match.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
        /// <summary>
        /// For parent headings
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="parentHyperString"></param>
        public static void InsertTocParent(WordDocument doc, string parentHyperString, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvps = null)
        {
            // The link target comes from the whole string, while the displayed entry is split into
            // its left part, the number, and its right part, the title. The optional subsection
            // pairs are passed through unchanged, and may be null.
            string parentHyperStringBmId = SurveyResults.GetBookmarkId(parentHyperString);

            string leftPartOfParentHyperString = GetIsoPPToCLeftPart(parentHyperString);
            string rightPartOfParentHyperString = GetIsoPPToCRightPart(parentHyperString);

            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(parentHyperStringBmId, rightPartOfParentHyperString, leftPartOfParentHyperString, doc,subsectionsIdsAndTextKvps);
        }

        /// <summary>
        /// Pairs each string with its bookmark id as key and the string as display text, keeping
        /// input order. Duplicates are kept, not merged.
        /// </summary>
        public static List<KeyValuePair<string,string>> MakeSubsectionsFromStrings(List<string> strings)
        {
            List<KeyValuePair<string, string>> kvps = new List<KeyValuePair<string, string>>();

            foreach (string s in strings)
            {
                kvps.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(s), s));
            }

            return kvps;
        }

        /// <summary>
        /// Groups a flat, ordered heading list into table-of-contents parents and children. A
        /// string that starts with "A." opens a new parent, and any other string becomes a child of
        /// the current parent. Each group is written when the next parent appears or when the list
        /// ends. For example, ["A.9 - X", "9.4 - Y", "A.10 - Z", "10.1 - W"] writes A.9 with child
        /// 9.4, then A.10 with child 10.1. An empty list writes nothing.
        /// </summary>
        public static void OutputTableOfContentsFromTocStrings(WordDocument doc, List<string> tocStrings)
        {
            string subParentStart = "A.";

            string currentParent = "";

            List<string> currentSubsectionStrings = new List<string>();

            foreach (string tocstring in tocStrings)
            {
                // The last entry is detected by comparing string values with the final element.
                // This is needed because no later parent will come along to write the open group.
                if (tocstring.Equals(tocStrings[tocStrings.Count-1]))
                {
                    // last item

                    if(tocstring.StartsWith(subParentStart))
                    {                        
                        InsertTocParent(doc, tocstring, MakeSubsectionsFromStrings(currentSubsectionStrings));
                    }
                    else
                    {
                        // current parent
                        currentSubsectionStrings.Add(tocstring);

                        // A final child is added to the open group, and then that group is written
                        // under the current parent.
                        InsertTocParent(doc, currentParent, MakeSubsectionsFromStrings(currentSubsectionStrings));
                    }
                }
                else
                {
                    if(tocstring.StartsWith(subParentStart))
                    {
                        // The first parent is only recorded, because there is no earlier group to
                        // write yet. Children seen before it stay in the list and end up under
                        // this first parent.
                        if(string.IsNullOrEmpty(currentParent))
                        {
                            currentParent = tocstring;
                        }
                        else if(!string.IsNullOrEmpty(currentParent))
                        {
                            // create TOC entry for previous 'parent' + subitems
                            InsertTocParent(doc, currentParent, MakeSubsectionsFromStrings(currentSubsectionStrings));

                            // reset for next parent and sub-items
                            currentSubsectionStrings.Clear();

                            // set next parent
                            currentParent = tocstring;
                        }
                    }
                    else
                    {
                        // Non-parent strings accumulate until the next parent or the end of the
                        // list writes them out.
                        currentSubsectionStrings.Add(tocstring);
                    }
                }
            }               
        }
    }
}
