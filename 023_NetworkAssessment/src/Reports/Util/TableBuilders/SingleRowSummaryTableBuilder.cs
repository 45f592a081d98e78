using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util.TableBuilders {
	/// <summary>
	/// Table builder for a table that provides a summary of one or more
	/// global settings, or the status of specific records of configuration.E.g.a table
	/// specifying which server is applying NTP time to all Windows machines, or
	/// whether a sepecific user account is enabled.
	/// </summary>
	internal class SingleRowSummaryTableBuilder : ITableBuilder
	{
		/// <summary>
		/// The columns as they will appear in order in the word table; first
		/// item in the list is the leftmost column in the table.
		/// </summary>
		public List<Column> Columns { get; set; } = new List<Column>();

		/// <summary>
		/// The position in Non-Modernized tables.
		/// </summary>
		public int NonModernDividerPosition { get; set; } = 0;

		/// <summary>
		/// Adds a new single-row column to the table. PctWidth specifies the relative width of the column:
		/// e.g. a table with three columns with pctWidths 20, 40, and 20 will create columns with 25%, 50%, and 25%
		/// of the table's width, respectively. The label and value are the texts representing
		/// the column header and column values. 
		/// </summary>
		public SingleRowSummaryTableBuilder WithColumn(
			int pctWidth,
			string columnName,
			string columnValue,
			HorizontalAlignmentType labelAlign,
			HorizontalAlignmentType valueAlign
		)
		{
			Columns.Add(new Column(pctWidth, columnName, columnValue, labelAlign, valueAlign));
			return this;
		}

		public SingleRowSummaryTableBuilder WithColumn(
			int pctWidth,
			string columnName,
			string columnValue,
			HorizontalAlignmentType align = HorizontalAlignmentType.Left
		)
		{
			return WithColumn(pctWidth, columnName, columnValue, align, align);
		}

		/// <summary>
		/// Creates and returns the table represented by the builder.
		/// </summary>
		public Table Build()
		{
			if (Columns.Count == 0)
				return null;

			var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			var labels = new Paragraph[Columns.Count];
			var values = new Paragraph[Columns.Count];
			var tableColumnWidths = new int[Columns.Count];
			for (var i = 0; i < Columns.Count; i += 1)
			{
				labels[i] = Columns[i].Label;
				values[i] = Columns[i].Value;
				tableColumnWidths[i] = Columns[i].PctWidth;
			}
			labels[0].HorizontalTextAlignment = HorizontalAlignmentType.Center;
			values[0].HorizontalTextAlignment = HorizontalAlignmentType.Center;
			ReportModernUtil.CreateHeaderRowReportModernization(labels, tableColumnWidths, "center", table);
			ReportModernUtil.CreateRowReportModernization(values, tableColumnWidths, table, NonModernDividerPosition);

			OfficeWordAPIUtil.TableTextSize(table);
			return table;
		}

		public bool HasRows()
		{
			return Columns.Any();
		}

		/// <summary>
		/// Describes a single column in the table. A value and its corresponding label must be
		/// valid Word paragraphs. Implementers of a specific summary table in report building code
		/// can use other creation methods for Column that handle the conversion (e.g. from text to
		/// paragraph).
		/// </summary>
		public class Column
		{
			public Paragraph Label { get; set; }
			public Paragraph Value { get; set; }
			public int PctWidth { get; set; }

			public Column(
				int pctWidth,
				Paragraph label,
				Paragraph value
			)
			{
				PctWidth = pctWidth;
				Label = label;
				Value = value;
			}

			public Column(
				int pctWidth,
				string label,
				string value,
				HorizontalAlignmentType labelAlign,
				HorizontalAlignmentType valueAlign
			)
			{
				PctWidth = pctWidth;
				Label = OfficeWordAPIUtil.CreateParagraph(label, labelAlign, true);
				Value = OfficeWordAPIUtil.CreateParagraph(value, valueAlign);
			}

			public Column(
				int pctWidth,
				string label,
				string value,
				HorizontalAlignmentType align = HorizontalAlignmentType.Left
			) : this(pctWidth, label, value, align, align) {
			}
		}
	}
}
