/*
 * Builds a two-column Word summary table. The With methods add rows of key and value paragraphs
 * and return the builder, so calls can be chained. Build then creates the table: a header row from
 * the two labels, followed by one row per entry. Both use the same column percentages. Build
 * returns null when no rows were added, and HasRows lets a caller check for this first.
 */
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util.TableBuilders
{
    /// <summary>
    /// A utility tool for creating summary tables for reports, designed to replace the many similar functions throughout
    /// the codebase with a simple, chainable API to reduce code complexity and ease new feature development
    /// </summary>
    internal class TwoColumnSummaryTableBuilder : ITableBuilder
    {
        public string Label { get; set; }
        public string SecondColumnLabel { get; set; }
        public int FirstColumnPct { get; set; }
        /// <summary>
        /// The second column gets whatever is left after FirstColumnPct, so changing this total
        /// widens or narrows only the second column.
        /// </summary>
        public int TotalTableWidthPct { get; set; } = 100;
        public List<Row> Data { get; set; }
        public Paragraph LabelParagraph { get; set; }
        public Paragraph SecondColLabelParagraph { get; set; }

        public TwoColumnSummaryTableBuilder(string label, string secondColumnLabel, int firstColumnPctWidth)
        {
            Label = label;
            FirstColumnPct = firstColumnPctWidth;
            Data = new List<Row>();
            SecondColumnLabel = secondColumnLabel;
        }

        public TwoColumnSummaryTableBuilder WithBoldLabelRow(string key, string value)
        {
            // The key is formatted bold and the value plain, both left-aligned.
            return WithFormattedRow(key, value, GetBoldParagraph, GetDefaultParagraph);
        }
        
        public TwoColumnSummaryTableBuilder WithBoldLabelRow(string key, Paragraph value)
        {
            return WithRow(GetBoldParagraph(key), value);
        }

        public TwoColumnSummaryTableBuilder WithFormattedRow(string key, string value, System.Func<string, Paragraph> keyFormatter, System.Func<string, Paragraph> valueFormatter)
        {
            // If a formatter is null, the ?. operator yields a null paragraph for that cell
            // instead of throwing. The row is stored with that null.
            return WithRow(keyFormatter?.Invoke(key), valueFormatter?.Invoke(value));
        }

        public TwoColumnSummaryTableBuilder WithRow(Paragraph key, Paragraph value)
        {
            Data.Add(new Row(key, value));
            // Returning the builder itself is what makes the With calls chainable.
            return this;
        }

        private Paragraph GetDefaultParagraph(string text)
        {
            return OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, false, false, false);
        }
        
        private Paragraph GetBoldParagraph(string text)
        {
            return OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, true, false, false);
        }
        
        private Paragraph GetLabelPara()
        {
            // A preset LabelParagraph takes priority over Label. Otherwise a new bold,
            // left-aligned paragraph is created on each call.
            if (LabelParagraph == null)
                return OfficeWordAPIUtil.CreateParagraph(Label, HorizontalAlignmentType.Left, true, false, false);

            return LabelParagraph;
        }
        
        private Paragraph GetColumn2LabelPara()
        {
            if (SecondColLabelParagraph == null)
                return OfficeWordAPIUtil.CreateParagraph(SecondColumnLabel, HorizontalAlignmentType.Left, true, false, false);

            return SecondColLabelParagraph;
        }
        
        public Table Build()
        {
            // With no rows, the result is null, not a table holding only a header, so callers must
            // handle null.
            if (Data == null || !Data.Any()) return null;

            var wordTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // With FirstColumnPct 30 and the default total of 100, the widths are 30 and 70. With
            // a total of 80, they are 30 and 50.
            var columnPcts = new int[] { FirstColumnPct, TotalTableWidthPct - FirstColumnPct };

            var headerParagraphs = new Paragraph[] { GetLabelPara(), GetColumn2LabelPara() };

            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, columnPcts, "center", wordTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            for (var i = 0; i < Data.Count; i++)
            {
                var paragraphs = new Paragraph[] { Data[i].KeyParagraph, Data[i].ValueParagraph };
                // Each data row reuses the header's column percentages, so every row lines up with
                // the header.
                ReportModernUtil.CreateRowReportModernization(paragraphs, columnPcts, wordTable, 1, "");
            }
            
            // This runs once, after the header and every data row have been added to the table.
            OfficeWordAPIUtil.TableTextSize(wordTable);
            
            return wordTable;
        }

        public bool HasRows()
        {
            return Data != null && Data.Any();
        }

        /// <summary>
        /// A Row stores the two paragraphs exactly as given, including nulls; no formatting happens
        /// here.
        /// </summary>
        public class Row
        {
            public Paragraph KeyParagraph { get; set; }
            public Paragraph ValueParagraph { get; set; }

            public Row(Paragraph key, Paragraph value)
            {
                KeyParagraph = key;
                ValueParagraph = value;
            }
        }
    }
}
