using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util.TableBuilders {
	/// <summary>
	/// Basic single-row table data builder.  Pass in a set of data to represent, and this
	/// table can add that data to a Word table. This is used for standard tables
	/// with a clean mapping of one row = one data item, with each column representing a single piece of data.
	/// T : the model type represented in each row
	/// </summary>
	internal class DataTableBuilder<T> : ITableBuilder {
		/// <summary>
		/// The columns as they'll appear in order in the Word table; first 
		/// item in the list is the leftmost column in the table.
		/// </summary>
		public List<Column> Columns { get; set; } = new List<Column>();

		/// <summary>
		/// The data rows that will be formatted into table rows.
		/// </summary>
		public IEnumerable<T> Data { get; set; }

		/// <summary>
		/// A collection of formatting rules that apply per-cell in the table.
		/// </summary>
		public List<FormattingRule> RowFormattingRules { get; set; } = new List<FormattingRule>();

		/// <summary>
		/// The position in Non-Modernized tables.
		/// </summary>
		public int NonModernDividerPosition { get; set; } = 0;

		/// <summary>
		/// Text size used in the table. Values of zero or less use the default table text size.
		/// </summary>
		public int TableTextSizeOverride { get; set; } = -1;

		/// <summary>
		/// The paragraph that will be placed in the table for when there are no rows
		/// in the data set for the table
		/// </summary>
		public Paragraph NoRowsMessage { get; set; }
		
		/// <summary>
		/// Adds a new data column to the table. PctWidth specifies the relative width of the column:
		/// e.g. a table with three columns with pctWidths 20, 40, and 20 will create columns with 25%, 50%, and 25%
		/// of the table's width, respectively. The label is the text displayed at the top of the column
		/// (and will be formatted as a table header). ValueSelect specifies the value, as text, for a particular
		/// data row.
		/// </summary>
		public DataTableBuilder<T> WithColumn(
			int pctWidth,
			string label,
			Func<T, string> valueSelector,
			HorizontalAlignmentType alignment = HorizontalAlignmentType.Left
		) {
			Columns.Add(new Column(label, pctWidth, valueSelector, alignment));
			return this;
		}

		public DataTableBuilder<T> WithColumn(
			int pctWidth,
			string label,
			Func<T, Paragraph> valueSelector,
			HorizontalAlignmentType alignment = HorizontalAlignmentType.Left
		)
		{
			Columns.Add(new Column(label, pctWidth, valueSelector, alignment));
			return this;
		}

		/// <summary>
		/// Sets the paragraph to display in the one-and-only row if the data set is empty.
		/// </summary>
		/// <param name="noRowsMessage">The paragraph to use when there are no rows.</param>
		public DataTableBuilder<T> WithNoRowsMessage(
			Paragraph noRowsMessage
		) {
			NoRowsMessage = noRowsMessage;
			return this;
		}

		/// <summary>
		/// Sets the paragraph to display in the one-and-only row if the data set is empty.
		/// </summary>
		/// <param name="noRowsMessage">The text to include in the paragraph displayed when there are no rows.</param>
		public DataTableBuilder<T> WithNoRowsMessage(
			string noRowsMessage
		) {
			return WithNoRowsMessage(
				OfficeWordAPIUtil.CreateParagraph(noRowsMessage, HorizontalAlignmentType.Center, false, true)
			);
		}

		/// <summary>
		/// Sets the data set that the table should contain. Each row will be calculated
		/// by applying each column's ValueSelect function on this 
		/// </summary>
		public DataTableBuilder<T> WithData(
			IEnumerable<T> data
		) {
			Data = data;
			return this;
		}

		/// <summary>
		/// Adds a formatting rule to be applied to any row where its predicate returns true
		/// </summary>
		public DataTableBuilder<T> WithRowFormattingRule(
			FormattingRule rule
		) {
			RowFormattingRules.Add(rule);
			return this;
		}

		/// <summary>
		/// Applies our standard "grayed out" or "disabled item" formattingg
		/// to any row where the predicate returns true
		/// </summary>
		public DataTableBuilder<T> WithGrayedRowRule(
			Func<T, bool> predicate
		) {
			return WithRowFormattingRule(
				new FormattingRule(
					predicate,
					GrayParagraph
				)
			);
		}

		/// <summary>
		/// Applies a formatting rule to the specified column of the table;
		/// the predicate will be applied against each data row.
		/// </summary>
		public DataTableBuilder<T> WithColumnFormattingRule(
			FormattingRule rule,
			int columnIndex
		) {
			Columns[columnIndex].FormatRules.Add(rule);
			return this;
		}

		/// <summary>
		/// Indicates that values in the specified column should be formmated as "red bold" if
		/// the predicate with a given data row returns true.
		/// </summary>
		public DataTableBuilder<T> WithRedBoldCellRule(
			Func<T, bool> predicate,
			int columnIndex
		) {
			return WithColumnFormattingRule(
				new FormattingRule(
					predicate,
					RedBoldParagraph
				),
				columnIndex
			);
		}

		public DataTableBuilder<T> WithTextSize(int textSize) {
			TableTextSizeOverride = textSize;
			return this;
		}

		public DataTableBuilder<T> WithNonModernDividerPosition(int position)
		{
			NonModernDividerPosition = position;
			return this;
		}


		/// <summary>
		/// Creates and returns the table represented by the builder.
		/// </summary>
		public Table Build() {
			if (Columns.Count == 0)
				return null;
			// If there are no rows and no NoRows message has been set, don't attempt to
			// build the table
			if ((Data == null || !Data.Any()) && NoRowsMessage == null)
				return null;

			var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			var tableColumnWidths = new int[Columns.Count];
			var tableHeaders = new Paragraph[Columns.Count];
			for (int i = 0; i < Columns.Count; i++) {
				tableColumnWidths[i] = Columns[i].PctWidth;
				tableHeaders[i] = Columns[i].Label;
			}
			ReportModernUtil.CreateHeaderRowReportModernization(tableHeaders, tableColumnWidths, "center", table);

			// Iterate through our rows of data, leaving the table blank if we don't have
			// but a message to display in its place.
			foreach (var item in Data ?? Enumerable.Empty<T>()) {
				// Create an aray of the cell value paragraphs in left-to-right cell
				// order, using the ValueSelect functions from the table columns.
				var rowCells = GetRow(item);
				// And apply the row-level formatting rules
				FormatRow(rowCells, item);
				// and then the column-level formatting rules
				FormatColumns(rowCells, item);
				// Add the cells to iour table
				ReportModernUtil.CreateRowReportModernization(rowCells, tableColumnWidths, table, NonModernDividerPosition);
			}

			// Lastly, if we don't have any rows, we need to include a single row
			// containing our no rows message.
			if (Data == null || !Data.Any()) {
				var messageRow = new Row();
				// We want a single cell that takes up all the columns, so make a new cell,
				// Add the row to that cell, and then set its grid span to the number of columns we have,
				// which will make the one cell take up the entire table.
				var messageCell = new Cell();
				messageCell.Add(NoRowsMessage);
				messageCell.GridSpan = Columns.Count;
				messageRow.Add(messageCell);
				// push the message into the table
				ReportModernUtil.AddRowToTableReportModernization(table, messageRow, NonModernDividerPosition);
			}

			// Finally, use the table text size to modify the table contents
			if (TableTextSizeOverride > 0) {
				OfficeWordAPIUtil.TableTextSize(table, TableTextSizeOverride);
			} else {
				OfficeWordAPIUtil.TableTextSize(table);
			}
			return table;
		}

		/// <summary>
		/// Gets a list of paragraphs representing each cell in a table row,
		/// with each paragraph representing a value in the table row's model data row.
		/// </summary>
		private Paragraph[] GetRow(
			T item
		) {
			var row = new Paragraph[Columns.Count];
			for (int i = 0; i < Columns.Count; i++) {
				row[i] = Columns[i].ValueFormatter?.Invoke(item);
			}
			return row;
		}

		/// <summary>
		/// Applies row-by-row formatting functions to each cell based on the given data row.
		/// </summary>
		private void FormatRow(
			Paragraph[] row,
			T item
		) {
			foreach (var rule in RowFormattingRules.Where(r => r.AppliesFunc.Invoke(item))) {
				foreach(var cell in row) {
					rule.FormatFunc?.Invoke(cell);
				}
			}
		}

		/// <summary>
		/// Applies formatting, if any, on a per-column basis
		/// </summary>
		private void FormatColumns(
			Paragraph[] row,
			T item
		) {
			for (var columnIndex = 0; columnIndex < row.Length; columnIndex++) {
				foreach (var rule in Columns[columnIndex].FormatRules.Where(r => r.AppliesFunc.Invoke(item))) {
					rule.FormatFunc?.Invoke(row[columnIndex]);
				}
			}
		}

		public bool HasRows() {
			if (Columns.Count == 0)
				return false;
			// If there are no rows but we have a NoRows message, we can still output
			// a table.
			return !(Data == null || !Data.Any()) || (NoRowsMessage != null);
		}

		private void GrayParagraph(
			Independentsoft.Office.Word.Paragraph p
		) {
			OfficeWordAPIUtil.SetParagraphTextColor(p, "disabled");
		}

		private void RedBoldParagraph(
			Independentsoft.Office.Word.Paragraph p
		) {
			OfficeWordAPIUtil.SetParagraphTextColor(p, "red");
			OfficeWordAPIUtil.MakeBold(p);
		}

		/// <summary>
		/// Describes a single column in the table. When creating an instance of the class,
		/// The label will be used as the bold text at the top of the column;
		/// pct width represents the column's relative width within the table;
		/// the value formatter is a function that takes a model object and produces the cell contents
		/// from it; and the align represents the horizontal alignment for data cells
		/// </summary>
		public class Column {
			public Paragraph Label { get; set; }
			public int PctWidth { get; set; }
			public Func<T, Paragraph> ValueFormatter { get; set; }
			public List<FormattingRule> FormatRules { get; set; } = new List<FormattingRule>();

			public Column(
				Paragraph labelPara,
				int pctWidth,
				Func<T, Paragraph> valueFormatter
			) {
				Label = labelPara;
				PctWidth = pctWidth;
				ValueFormatter = valueFormatter;
			}

			public Column(
				string label,
				int pctWidth,
				Func<T, string> valueSelector,
				HorizontalAlignmentType align = HorizontalAlignmentType.Left
			) {
				PctWidth = pctWidth;
				Label = OfficeWordAPIUtil.CreateParagraph(label, align, true);
				ValueFormatter = item => OfficeWordAPIUtil.CreateParagraph(valueSelector?.Invoke(item), align);
			}

			public Column(
				string label,
				int pctWidth,
				Func<T, Paragraph> valueFormatter,
				HorizontalAlignmentType align = HorizontalAlignmentType.Left
			) {
				PctWidth = pctWidth;
				Label = OfficeWordAPIUtil.CreateParagraph(label, align, true);
				ValueFormatter = valueFormatter;
			}
		}

		/// <summary>
		/// Describes a formatting rule to be applied per-cell in the table; if the AppliesFunc
		/// returns true, then the FormatFunc is invoked to format the indicated cell(s)
		/// </summary>
		public class FormattingRule {
			public Func<T, bool> AppliesFunc {get; set;}
			public Action<Paragraph> FormatFunc { get; set; }

			public FormattingRule(
				Func<T, bool> predicate,
				Action<Paragraph> formatter
			) {
				AppliesFunc = predicate ?? (x => true);
				FormatFunc = formatter;
			}
		}
	}
}
