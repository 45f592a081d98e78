/*
 * Builds pieces of a Word change report that compares two assessments. It adds summary rows
 * showing old, new and a signed, colour-coded change, and full-width "no change" placeholder rows.
 * It also appends numbered list paragraphs to the document body, ranks MBSA issues by severity and
 * tidies whitespace in free text. All helpers are static; tables and documents come from callers,
 * and rows and paragraphs land in the order the calls are made.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using Utility;
using Independentsoft.Office.Word.Numbering;
using System.Diagnostics;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Set once when the type initialises, so every use in the report shares the same text.
        /// </summary>
        public static string NEVER_STRING = Utility.GetNeverDateString();
        public static string ENABLED_STRING = "enabled";
        public static string DISABLED_STRING = "disabled";

        static void AddAssessmentSummaryRow(Table table, string header, string oldVal, string newVal, int indentationLevel = 0)
        {
            Profiler.Trace("Start");
            var widths = new[] { 55, 15, 15, 15 };
            int change = 0;
            // Any value that is not a whole number, such as "N/A", makes the conversion throw;
            // change then stays 0 and the row shows "0" in table-text colour. Example: old "12",
            // new "9" gives -3, shown in red.
            try { change = Convert.ToInt32(newVal) - Convert.ToInt32(oldVal); } catch (Exception) { }

            Row row1 = new Row();
            Cell headerCell = new Cell();
            Cell oldCountCell = new Cell();
            Cell newCountCell = new Cell();
            Cell changeCell = new Cell();

            var headerPara = OfficeWordAPIUtil.CreateParagraph(header, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.ParagraphIndentation(headerPara, indentationLevel);
            headerCell.Add(headerPara);
            oldCountCell.Add(OfficeWordAPIUtil.CreateParagraph(oldVal, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
            newCountCell.Add(OfficeWordAPIUtil.CreateParagraph(newVal, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

            row1.Add(headerCell);
            row1.Add(oldCountCell);
            row1.Add(newCountCell);
            // Only positive values get an explicit "+", because an int's text already carries "-"
            // when negative.
            if (change == 0)
            {
                changeCell.Add(OfficeWordAPIUtil.CreateParagraph("" + change, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                OfficeWordAPIUtil.SetCellTextColor(changeCell,"tabletext");
            }
            else if (change > 0)
            {
                changeCell.Add(OfficeWordAPIUtil.CreateParagraph("+" + change, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                OfficeWordAPIUtil.SetCellTextColor(changeCell,"green");
            }
            else
            {
                changeCell.Add(OfficeWordAPIUtil.CreateParagraph("" + change, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                OfficeWordAPIUtil.SetCellTextColor(changeCell,"red");
            }
            row1.Add(changeCell);

            ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Gives 0 when no score contains "failed" (any case). It gives 1 when every failed issue
        /// is marked non-critical, and 2 as soon as a failed issue is not marked non-critical, with
        /// no further issues checked.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int issueCritical = 0;
            foreach (var issue in list)
            {
                if(issue.Score.ToLower().IndexOf("failed") < 0) continue;

                // This check is case-sensitive, unlike the "failed" test, so only the lower-case
                // form "non-critical" counts as important.
                if (issue.Score.IndexOf("non-critical") >= 0)
                    issueCritical = 1;//important
                else
                    return 2;//critical
            }
            return issueCritical;
        }

        public static string CleanUpString(string inStr)
        {
            string retStr = "";

            try
            {
                //removing extra white space.
                Regex removeWhitespace = new Regex(@"[ ]{2,}", RegexOptions.None);
                // Collapses runs of two or more spaces into one; tabs and single spaces are kept.
                retStr = removeWhitespace.Replace(inStr, " ");

                //so there only has to be one of each newline character.
                retStr = Regex.Replace(retStr, @"([\r\n|\n]{2,})", Environment.NewLine);
            }
            catch
            {
                // Regex.Replace throws on null input, so a null string comes back as null and
                // malformed text comes back unchanged.
                retStr = inStr;
            }

            return retStr;

        }

        public static void AddNoChangeRowSecurityGroups(Table table, int numCols)
        {
            Row noChangeRow = new Row();
            Cell noChangeCell = new Cell();
            // Spanning numCols makes the single cell fill the whole table width, so the message
            // reads as one row.
            noChangeCell.GridSpan = numCols;
            noChangeCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S192", "No Added or Removed Security Groups"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false));
            noChangeRow.Add(noChangeCell);
            // Unlike the summary rows, this row is added directly to the table.
            table.Add(noChangeRow);
        }

        public static void AddNoChangeRow(Table table, int numCols)
        {
            Row noChangeRow = new Row();
            Cell noChangeCell = new Cell();
            noChangeCell.GridSpan = numCols;
            noChangeCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S51", "No Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false));
            noChangeRow.Add(noChangeCell);
            table.Add(noChangeRow);
        }

        /// <summary>
        /// Same as the full overload, with the highlight fixed to Black.
        /// </summary>
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color,
            Independentsoft.Office.Word.WordDocument document)
        {
            AddListParagraph(text, paragraphLevel, bold, color, Independentsoft.Office.Word.HighlightColor.Black,
                document);
        }
        public static void AddListParagraph(string text, int paragraphLevel, bool bold, string color, Independentsoft.Office.Word.HighlightColor highlightColor, Independentsoft.Office.Word.WordDocument document)
        {
            Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
            var run = OfficeWordAPIUtil.CreateRun(text, bold, false, false);
            // With a colour given, the coloured run replaces the plain one; otherwise the default
            // text colour is used.
            if (!string.IsNullOrEmpty(color))
            {
                run = OfficeWordAPIUtil.CreateRunColor(text, bold, false, false, color);
            }
            run.HighlightColor = highlightColor;
            paragraph.Add(run);
            // Zero spacing after keeps consecutive list items tight.
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing() { After = 0 };
            NumberingReference numberingReference = new NumberingReference();
            numberingReference.NumberingLevelID = paragraphLevel;
            // Every list paragraph points to numbering definition 1, and paragraphLevel picks its
            // indent level inside that definition.
            numberingReference.NumberingID = 1;
            paragraph.NumberingReference = numberingReference;
            document.Body.Add(paragraph);
        }
    }
}
