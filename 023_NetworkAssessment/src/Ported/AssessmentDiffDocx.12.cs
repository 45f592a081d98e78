/*
 * Holds shared formatting values and two helpers for building a Word document: fixed colors and a
 * default font name for styling content, a method that appends one numbered list paragraph to the
 * document body, and a method that marks a table row as a repeating heading. The helpers keep no
 * state; callers pass in the document or row to change.
 */
using System.Drawing;

using NetworkAssessment;

using NLog;

using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.PageSetup;
using Independentsoft.Office.Word.Tables;

using Independentsoft.Office.Word.Numbering;
using Row = Independentsoft.Office.Word.Tables.Row;
using Run = Independentsoft.Office.Word.Run;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        static string category = "AssessmentDiffDocx";

        /// <summary>
        /// Same pale yellow as the next field, once as hex text and once as RGB 255,255,220.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        public static string _defaultFontName = "Calibri";

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");

        public static void AddListParagraph(string text, int paragraphLevel,
            bool bold, string color,
            HighlightColor highlightColor,
            WordDocument document)
        {
            Paragraph paragraph2 = new Paragraph();
            Run run1 = OfficeApiUtil.CreateRun(text, _defaultFontName, 22, bold, false);
            // Null or empty color leaves the run's default color in place.
            if (!string.IsNullOrEmpty(color))
            {
                run1.Color = new RunContentColor(new Independentsoft.Office.Word.Color(color));
            }
            run1.HighlightColor = highlightColor;
            
            paragraph2.Add(run1);
            // Zero spacing after each item keeps consecutive list items close together.
            paragraph2.Spacing = new Spacing() { After = 0 };

            var numberingReference = new NumberingReference();
            numberingReference.NumberingLevelID = paragraphLevel;
            // Always refers to numbering definition 1, so the document must define it;
            // paragraphLevel chooses the level within it.
            numberingReference.NumberingID = 1;
            paragraph2.NumberingReference = numberingReference;

            document.Body.Add(paragraph2);
        }
        
        public static void AddTableHeadingRowRepeat(Row row)
        {
            // Word repeats a header row at the top of each page the table spans.
            row.Header = ExtendedBoolean.True;
        }
    }
}
