using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using System.Drawing;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPRISO27001PoliciesAndProcedures
    {

        /// <summary>
        /// Writes clause 9.4.4 as plain lettered items indented a quarter inch, with an empty
        /// paragraph after each. The two footnotes at the end go with the * and ** marks in item b.
        /// </summary>
        private static void AccessControl_4Sub4(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S462", "[9.4.4] - USE OF PRIVILEGED UTILITY PROGRAMS")); //[9.4.4] - USE OF PRIVILEGED UTILITY PROGRAMS
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S463", "The organisation will restrict and tightly control the use of utility programs that contain the capability to override system and application controls. ")); //The organisation will restrict and tightly control the use of utility programs that contain the capability to override system and application controls. 
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S464", "Restrictions and controls shall include the following:")); //Restrictions and controls shall include the following:
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S465", "a)\tutility programs will be fully segregated from applications software")); //a)	utility programs will be fully segregated from applications software
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S466", "b)\tuse of the utility programs* will be limited to minimum number of users necessary and authorised users will be granted Administrator privileges** necessary to use the utility program on a restricted basis")); //b)	use of the utility programs* will be limited to minimum number of users necessary and authorised users will be granted Administrator privileges** necessary to use the utility program on a restricted basis
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S467", "c)\tusers requiring ad hoc use of the utility programs will be tightly controlled")); //c)	users requiring ad hoc use of the utility programs will be tightly controlled
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S469", "e)\tall use of utility programs will be logged")); //e)	all use of utility programs will be logged
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S470", "f)\tall unnecessary utility programs will be disabled or removed from information processing systems")); //f)	all unnecessary utility programs will be disabled or removed from information processing systems
            AddEmptyPara(doc);
            AddPara25(doc, _getstring(category, "S471", "g)\tutility programs will not be made available to users that have access to applications where the segregation of duties must be maintained")); //g)	utility programs will not be made available to users that have access to applications where the segregation of duties must be maintained
            AddEmptyPara(doc);
            // This footnote sits at normal indent, not in the lettered list, so it reads as a note
            // on the list as a whole.
            AddPara(doc, _getstring(category, "S1262", "* Admin program use is limited to administrators")); //* Admin program use is limited to administrators
            AddEmptyPara(doc);
            AddPara(doc, _getstring(category, "S1263", "** uses Windows Domain permissions")); //** uses Windows Domain permissions
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Writes clause 9.4.5 in the labelled Policy / list / Procedure layout, unlike 9.4.4,
        /// which uses plain paragraphs.
        /// </summary>
        private static void AccessControl_4Sub5(WordDocument doc)
        {
            AddH2(doc, _getstring(category, "S1264", "[9.4.5] - ACCESS CONTROL TO PROGRAM SOURCE CODE")); //[9.4.5] - ACCESS CONTROL TO PROGRAM SOURCE CODE
            AddEmptyPara(doc);
            // The bold label comes from key S21, the same key that AddParaBoldNormalPolicy uses,
            // so both paths show the same localized "Policy: " text.
            AddParaBoldNormalReturn(doc, _getstring(category, "S21", "Policy: "), _getstring(category, "S1366", "The organisation will restrict and tightly control access to program source code for programs that operate within the organisation's information processing system.")); //The organisation will restrict and tightly control access to program source code for programs that operate within the organisation's information processing system.
            AddParaReturn(doc, _getstring(category, "S1367", "Restrictions and controls shall include the following:")); //Restrictions and controls shall include the following:
            // Each item gets its own empty paragraph after it, so the list spaces out the same way
            // as the separate AddPara25 calls in 9.4.4.
            AddPara25s(doc, new System.Collections.Generic.List<string> { _getstring(category, "S1368", "a)\tprogram source libraries are not held in operational systems"), //a)	program source libraries are not held in operational systems
                _getstring(category, "S1369", "b)\tprogram source code and libraries are managed according to established policies"), //b)	program source code and libraries are managed according to established policies
                _getstring(category, "S1370", "c)\tinformation processing systems support personnel do not have unrestricted access to program source libraries"), //c)	information processing systems support personnel do not have unrestricted access to program source libraries
                _getstring(category, "S1371", "d)\tupdating program source libraries and issuing of access to program source libraries to programmers is only performed after appropriate authorisation is received"), //d)	updating program source libraries and issuing of access to program source libraries to programmers is only performed after appropriate authorisation is received
                _getstring(category, "S1372", "e)\tprogram listings are held in a secure environment"), //e)	program listings are held in a secure environment
                _getstring(category, "S1373", "f)\tan audit log is maintained of all accesses to program source libraries"), //f)	an audit log is maintained of all accesses to program source libraries
                _getstring(category, "S1374", "g)\tmaintaining and copying of program source libraries should be subject to strict change control procedures") }); //g)	maintaining and copying of program source libraries should be subject to strict change control procedures
            AddParaBoldNormalProcedureReturn(doc, _getstring(category, "S1375", "Automated assessment and reporting tools will be used to assess compliance with the controls detailed above on a periodic basis.")); //Automated assessment and reporting tools will be used to assess compliance with the controls detailed above on a periodic basis.
        }
        /// <summary>
        /// The bookmark is added before the heading paragraph so that it sits at the heading's
        /// position. AddBookmarkHyperlink only reaches this heading if it is given exactly the same
        /// text, because both build the id from that text.
        /// </summary>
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
        /// Second-level headings in this document use Word's "Heading 3" style, so any change to
        /// heading levels or the table of contents must keep to this mapping.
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
        /// Builds the paragraph directly, so it takes default paragraph formatting. It does not get
        /// the justified alignment used by the AddPara helpers. Only the first run is bold, so the
        /// label needs its own trailing space, as in "Policy: ".
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph paraBoldNormal = new Paragraph();
            Run runBold = new Run(boldtext) { Bold = ExtendedBoolean.True };
            paraBoldNormal.Add(runBold);
            paraBoldNormal.Add(new Run(normaltext));
            doc.Body.Add(paraBoldNormal);
        }
        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {    
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// The "Policy: ", "Procedure: " and "Training Considerations: " wrappers differ only in
        /// the localized key for the bold label.
        /// </summary>
        public static void AddParaBoldNormalPolicy(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, _getstring(category, "S21", "Policy: "), normaltext);
        }
        public static void AddParaBoldNormalPolicyReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalPolicy(doc, normaltext);
            AddEmptyPara(doc);
        }
        public static void AddParaBoldNormalProcedure(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, _getstring(category, "S24", "Procedure: "), normaltext);
        }
        public static void AddParaBoldNormalProcedureReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalProcedure(doc, normaltext);
            AddEmptyPara(doc);
        }
        public static void AddParaBoldNormalTrainingConsiderations(WordDocument doc, string normaltext)
        {
            AddParaBoldNormal(doc, _getstring(category, "S1243", "Training Considerations: "), normaltext);
        }
        public static void AddParaBoldNormalTrainingConsiderationsReturn(WordDocument doc, string normaltext)
        {
            AddParaBoldNormalTrainingConsiderations(doc, normaltext);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Bookmarked like a heading, so a shaded callout can be the target of a bookmark
        /// hyperlink.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);

            doc.Body.Add(CreateBorderParagraph(text));
        }
        /// <summary>
        /// Behaves the same as AddBorderParagraph. No empty paragraph is needed because the shaded
        /// paragraph carries its own spacing before and after.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }
        /// <summary>
        /// Indent is in twips (1440 per inch), so 360 is a quarter inch. The 25 in the name stands
        /// for 0.25 inch, and likewise 50 is 720 and 100 is 1440.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false, 360);
        }
        /// <summary>
        /// Uses the same 360-twip left indent as AddPara25, so bullets line up with lettered items.
        /// The bullet is a separate run in front of the text.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Indentation();
            paragraph.Indentation.Left = 360;

            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));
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
        /// An empty list writes nothing. Each string is written in list order.
        /// </summary>
        public static void AddPara25s(WordDocument doc, System.Collections.Generic.List<string> text)
        {
            foreach (string s in text)
                AddPara25Return(doc, s);
        }
        public static void AddPara25sBullet(WordDocument doc, System.Collections.Generic.List<string> text)
        {
            foreach (string s in text)
                AddPara25BulletReturn(doc, s);
        }
        public static void AddPara50(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false, 720);
        }
        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddPara50s(WordDocument doc, System.Collections.Generic.List<string> text)
        {
            foreach (string s in text)
                AddPara50Return(doc, s);
        }
        public static void AddPara100(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false, 1440);
        }
        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddPara100s(WordDocument doc, System.Collections.Generic.List<string> text)
        {
            foreach (string s in text)
                AddPara100Return(doc, s);
        }
        /// <summary>
        /// Passes no indent argument, so the paragraph sits at the margin.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false);
        }
        public static void AddParaReturn(WordDocument doc, string text)
        {
            // Calls the utility directly rather than through AddPara, but produces the same
            // paragraph followed by an empty one.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, false);
            AddEmptyPara(doc);
        }
        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Justified, false, false, true);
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
        /// Returns the paragraph without adding it, so callers control where it goes in the body.
        /// AddBorderParagraph adds the bookmark first.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paragraph = new Paragraph();

            Run runBold = new Run(text) { Bold = ExtendedBoolean.True };
            paragraph.Add(runBold);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));

            // The Clear pattern leaves no hatching over the fill, so only the background colour
            // shows.
            ShadingPattern shadingPattern = ShadingPattern.Clear; ;
            Shading shading = new Shading(shadingPattern);
            //light yellow background
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shading;

            // Spacing is in twips: 120 is 6 pt before and 240 is 12 pt after. This stands in for
            // the empty paragraphs that other helpers add.
            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;

            return paragraph;
        }
        /// <summary>
        /// The id is taken from hyperlinkText alone, so the link only resolves if a heading or
        /// callout was bookmarked with exactly that text. nonBMText and indent are passed to the
        /// utility.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string id = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            var bmId = SurveyResults.GetBookmarkId(textToConvertForBMid);
            // The same derivation from text is used by AddBookmarkHyperlink. Two headings with
            // identical text are therefore given the same id.
            OfficeWordAPIUtil.AddBookmark(bmId, doc, null, null);
        }
    }
}
