using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util.TableBuilders {
	/// <summary>
	/// Table builder for data tables where multiple elements may share
	/// the same group or category. Useful for cases where tables are summarizing
	/// information that has a sort of one-to-many relationship. TData is the table row,
	/// TKey is the grouping item, e.g. group rows of intrusions by the date of those intrusions.
	/// </summary>
	internal class GroupedDataTableBuilder<TKey, TData> : ITableBuilder {
		/// <summary>
		/// The columns as they'll appear in order in the Word table; first 
		/// item in the list is the leftmost column in the table.
		/// </summary>
		public List<Column> Columns { get; set; } = new List<Column>();

		/// <summary>
		/// A collection of formatting rules that apply per-cell in the table.
		/// </summary>
		public List<RowFormattingRule> ItemRowFormattingRules { get; set; } = new List<RowFormattingRule>();

		/// <summary>
		/// A collection of contextually-based paragraph building rules for grouping rows, or rows that span multiple cells
		/// </summary>
		public List<GroupRowFormattingRule> GroupRowFormattingRules { get; set; } = new List<GroupRowFormattingRule>();

		/// <summary>
		/// Grouped data, where the key of the grouping is used for the grouping column.
		/// this means only one column should have a non-zero ColumnSpan.
		/// </summary>
		public IEnumerable<IGrouping<TKey, TData>> Data { get; set; }

		/// <summary>
		/// Function used to evaluate an empty collection item to determine how it should be rendered in the returned table
		/// </summary>
		public Func<TKey, TData> EmptyGroupRowSelector { get; set; }

		/// <summary>
		/// A row to add to the table, carrying a single message in its cells, if the table otherwise contains no rows.
		/// </summary>
		public Paragraph NoRowsMessage { get; set; }

		/// <summary>
		/// The position in Non-Modernized tables.
		/// </summary>
		public int NonModernDividerPosition { get; set; } = 0;

		/// <summary>
		/// Adds a data column to the table.
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithColumn(
			int pctWidth,
			string label,
			Func<TKey, TData, string> valueSelector,
			HorizontalAlignmentType alignment = HorizontalAlignmentType.Center) {
			Columns.Add(new Column(label, pctWidth, valueSelector, false, alignment));
			return this;
		}

		/// <summary>
		/// Adds a grouping column to the table. A grouping column's ColSpan should be nonzero.
		/// After adding the table to the builder, a cell containing the Key of the grouping will be added
		/// and rows where the the Key is paired with related items.
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithGroupedColumn(
			int pctWidth,
			string label,
			Func<TKey, TData, Paragraph> valueSelector) {
			Columns.Add(new Column(label, pctWidth, valueSelector, true));
			return this;
		}

		/// <summary>
		/// Adds a formatting rule to be applied to any item row where its predicate returns true
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithItemRowFormattingRule(
			Func<TKey, TData, bool> predicate,
			Action<Paragraph> formatter) {
			return WithRowFormattingRule(new RowFormattingRule(predicate, formatter));
		}

		/// <summary>
		/// Adds a formatting rule to be applied to any item row where its predicate returns true
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithRowFormattingRule(
			RowFormattingRule rule) {
			ItemRowFormattingRules.Add(rule);
			return this;
		}

		/// <summary>
		/// Adds a formatting rule to be applied to any group row where its predicate returns true
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithGroupRowFormattingRule(
			Func<IGrouping<TKey, TData>, bool> predicate,
			Action<Paragraph> formatter) {
			return WithGroupRowFormattingRule(new GroupRowFormattingRule(predicate, formatter));
		}

		/// <summary>
		/// Adds a formatting rule to be applied to any group row where its predicate returns true
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithGroupRowFormattingRule(
			GroupRowFormattingRule rule) {
			GroupRowFormattingRules.Add(rule);
			return this;
		}

		/// <summary>
		/// Sets the data to be displayed in the table. Each group key represents a header (left-most) column
		/// and the rows of data associated with that column.
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithData(IEnumerable<TKey> groups, Func<TKey, IEnumerable<TData>> dataSelector) {
			if (dataSelector == null) {
				throw new ArgumentNullException();
			}
			Data = EnumerateData(groups, dataSelector);
			return this;
		}

		/// <summary>
		/// Sets the element to be used to generate a data row for when a group
		/// has no data. If no function is set, group rows with no data are dropped (ignored).
		/// The element is a TData from which the cell values are derived, but they should indicate
		/// that no data is in the group - e.g. an empty string, or some "none to be found" phrase.
		/// </summary>
		public GroupedDataTableBuilder<TKey, TData> WithEmptyGroupRow(Func<TKey, TData> emptyElementSelector) {
			EmptyGroupRowSelector = emptyElementSelector;
			return this;
		}

		/// <summary>
		/// Class representing a single-column grouping of groups and elements
		/// to display in the table
		/// </summary>
		private class SelectedGroup : IGrouping<TKey, TData> {

			private TKey _key;
			private IEnumerable<TData> _data;

			// The group key
			public TKey Key { get => _key; }

			/// <summary>
			/// enumerator returns child items of the grouping
			/// </summary>
			public IEnumerator<TData> GetEnumerator() {
				return _data.GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return _data.GetEnumerator();
			}

			public SelectedGroup(
				TKey key,
				IEnumerable<TData> data
			) {
				_key = key;
				_data = data;
			}
		}

		/// <summary>
		/// Simple helper that creates an enumerable of SelectedGroup objects from
		/// the two inputs.
		/// </summary>
		private IEnumerable<IGrouping<TKey, TData>> EnumerateData(
			IEnumerable<TKey> groups,
			Func<TKey, IEnumerable<TData>> dataSelector
		) {
			foreach (var groupKey in groups) {
				yield return new SelectedGroup(groupKey, dataSelector(groupKey));
			}
		}

		/// <summary>
		/// Creates and returns the table represented by the builder.
		/// </summary>
		public Table Build()
		{
			if (!HasRows()) {
				return null;
			}

			var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			var tableColumnWidths = new int[Columns.Count];
			var tableHeaders = new Paragraph[Columns.Count];
			for (int i = 0; i < Columns.Count; i++)
			{
				tableColumnWidths[i] = Columns[i].PctWidth;
				tableHeaders[i] = Columns[i].Label;
			}
			ReportModernUtil.CreateHeaderRowReportModernization(tableHeaders, tableColumnWidths, "center", table);

			foreach (var group in Data ?? Enumerable.Empty<IGrouping<TKey, TData>>()) {
				AddGroupRowsToTable(table, group);
			}

			if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled) { OfficeWordAPIUtil.ApplyTableStyle(table, 1, false); }
			OfficeWordAPIUtil.TableTextSize(table);

			// Lastly, if we don't have any rows, we need to include a single row
			// containing our no rows message.
			if (!HasValidGroup()) {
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
			return table;
		}

		/// <summary>
		/// Adds data rows to the table for each item in the group. A row will be created for each
		/// data item in the group; if the group contains no items but the EmptyGroupRowSelector
		/// has been set, a row will be generated based on that group.
		/// </summary>
		private void AddGroupRowsToTable(Table table, IGrouping<TKey, TData> group)
		{
			if (group.Any())
			{
				// If we have at least one item, add a row to the table for each item
				// in the group. The first one will have the group column label
				// in the column marked as "Grouped", while following rows will have
				// empty cells in that space and be vertically merged
				var firstItem = group.FirstOrDefault();
				AddGroupFirstRowToTable(table, group, firstItem);
				foreach (var item in group.Skip(1))
				{
					AddGroupFollowingRowToTable(table, group.Key, item);
				}
			}
			else if (EmptyGroupRowSelector != null)
			{
				// If we don't have any items but we do have a selector function,
				// evaluate the selector function to create an object for the
				// item for table row, indicating that no data is available
				var emptyItem = EmptyGroupRowSelector(group.Key);
				AddGroupFirstRowToTable(table, group, emptyItem);
			}
		}

		/// <summary>
		/// Adds the first row for a single data group to the table, which will
		/// include the group label in the cell for the grouped column
		/// </summary>
		private void AddGroupFirstRowToTable(Table table, IGrouping<TKey, TData> group, TData rowItem)
		{
			var tableRow = new Row();
			foreach (var col in Columns)
			{
				tableRow.Add(GetGroupFirstCell(col, group, rowItem));
			}
			ReportModernUtil.AddRowToTableReportModernization(table, tableRow, NonModernDividerPosition);
		}

		/// <summary>
		/// Adds rows to the table for a single data group after the first
		/// </summary>
		private void AddGroupFollowingRowToTable(Table table, TKey groupKey, TData rowItem)
		{
			var tableRow = new Row();
			foreach (var col in Columns)
			{
				tableRow.Add(GetGroupFollowingCell(col, groupKey, rowItem));
			}
			ReportModernUtil.AddRowToTableReportModernization(table, tableRow, NonModernDividerPosition);
		}

		/// <summary>
		/// Gets the cell for the first row of a single group, representing either the
		/// item cell contents or the single group column contents. The rules in GroupRowFormattingRule
		/// are applied.
		/// </summary>
		private Cell GetGroupFirstCell(Column col, IGrouping<TKey, TData> group, TData rowItem)
		{
			var cell = new Cell();
			cell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
			var cellPara = col.ValueFormatter?.Invoke(group.Key, rowItem);
			// If this is a grouped column, apply the group formatting rules
			if (col.IsGroupedColumn) {
				ApplyGroupFormatRules(group, cellPara);
			} else {
				// Otherwise apply the normal item row formatting rules
				ApplyFormatRules(group.Key, rowItem, cellPara);
			}
			cell.Add(cellPara);
			return cell;
		}

		/// <summary>
		/// Gets a cell for a row within a group after the first item, representing
		/// either the item contents for an item column, or an empty cell in the grouped column
		/// </summary>
		private Cell GetGroupFollowingCell(Column col, TKey groupKey, TData rowItem)
		{
			var cell = new Cell();
			if (col.IsGroupedColumn) {
				cell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
			} else {
				cell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
				var para = col.ValueFormatter?.Invoke(groupKey, rowItem);
				// apply the item row formatting rules
				ApplyFormatRules(groupKey, rowItem, para);
				cell.Add(para);
			}
			return cell;
		}

		/// <summary>
		/// Applies any formatting rules that apply in the context
		/// of a given item column
		/// </summary>
		private void ApplyFormatRules(
			TKey groupKey,
			TData rowItem,
			Paragraph para
		) {
			var formatRules = ItemRowFormattingRules.Where(r => r.AppliesFunc.Invoke(groupKey, rowItem));
			foreach (var col in formatRules) {
				col.FormatFunc?.Invoke(para);
			}
		}

		/// <summary>
		/// Applies any formatting rules that apply in the context
		/// of a group column
		/// </summary>
		private void ApplyGroupFormatRules(
			IGrouping<TKey, TData> group,
			Paragraph para
		) {
			var formatRules = GroupRowFormattingRules.Where(r => r.AppliesFunc.Invoke(group));
			foreach (var col in formatRules) {
				col.FormatFunc?.Invoke(para);
			}
		}

		public bool HasRows() {
			if (Columns.Count == 0)
				return false;
			// If there are no rows but we have a NoRows message, we can still output
			// a table.
			return (NoRowsMessage != null) || HasValidGroup();
		}

		private bool HasValidGroup() {
			if (Data == null) {
				return false;
			}
			else if (EmptyGroupRowSelector != null) {
				return Data.Any();
			}
			else {
				return Data.Any(g => g.Any());
			}
		}

		/// <summary>
		/// Class representing a single column in the table. The column will have
		/// a single, column-spanning label (the "Label" parameter) in the header row
		/// of the table, and a set of rows will be generated that use the value
		/// formatter to get the contents of the rows. There can be multiple Columns in
		/// a grouped table, where only one column directly represents the group, and
		/// the rest represent more detailed data contained by the group.
		/// </summary>
		public class Column {
			/// <summary>
			/// The paragraph used for the column header.
			/// </summary>
			public Paragraph Label { get; set; }

			/// <summary>
			/// The percentage of table width that this column occupies.
			/// </summary>
			public int PctWidth { get; set; }

			/// <summary>
			/// Whether this column represents the collection grouping (true) or a column
			/// that represents individual items in the table (false). Actual implementations
			/// of the grouping may include one collection grouping column and any number
			/// of item columns, but only one of each type of column will have data,
			/// and no other column will "overlap" with that column when building the final table.
			/// For example, a run summary may provide a "windows event type" group column
			/// that has a single value shared by every row in the group, and "count" and "message" columns,
			/// each of which has a value that varies between the group. Other combinations of
			/// multiple grouped columns would overlap with one another and cause a non-representative final 
			/// table.
			/// </summary>
			public bool IsGroupedColumn { get; set; }

			/// <summary>
			/// A function that, given a group and an instance of a member of that group, determines
			/// how that data should be displayed in a table cell. Could in theory output multiple
			/// paragraphs.
			/// </summary>
			public Func<TKey, TData, Paragraph> ValueFormatter { get; set; }

			public Column(
				Paragraph labelPara,
				int pctWidth,
				Func<TKey, TData, Paragraph> valueFormatter,
				bool isGroupedColumn = false
			) {
				Label = labelPara;
				PctWidth = pctWidth;
				ValueFormatter = valueFormatter;
				IsGroupedColumn = isGroupedColumn;
			}

			public Column(
				string label,
				int pctWidth,
				Func<TKey, TData, string> valueSelector,
				bool isGroupedColumn,
				HorizontalAlignmentType align = HorizontalAlignmentType.Center
			) {
				PctWidth = pctWidth;
				Label = OfficeWordAPIUtil.CreateParagraph(label, align, true);
				ValueFormatter = (group, item) => OfficeWordAPIUtil.CreateParagraph(valueSelector?.Invoke(group, item), align);
				IsGroupedColumn = isGroupedColumn;
			}

			public Column(
				string label,
				int pctWidth,
				Func<TKey, TData, Paragraph> valueFormatter,
				bool isGroupedColumn,
				HorizontalAlignmentType align = HorizontalAlignmentType.Center
			) {
				PctWidth = pctWidth;
				Label = OfficeWordAPIUtil.CreateParagraph(label, align, true);
				ValueFormatter = valueFormatter;
				IsGroupedColumn = isGroupedColumn;
			}
		}

		/// <summary>
		/// Describes a formatting rule to be applied per-cell in a data row based on
		/// the value of the item that generated that data row; if the AppliesFunc
		/// returns true, then the FormatFunc is invoked to format the cell.
		/// </summary>
		public class RowFormattingRule {
			public Func<TKey, TData, bool> AppliesFunc { get; set; }
			public Action<Paragraph> FormatFunc { get; set; }

			public RowFormattingRule(
				Func<TKey, TData, bool> predicate,
				Action<Paragraph> formatter
			) {
				AppliesFunc = predicate ?? ((g, x) => true);
				FormatFunc = formatter;
			}
		}

		/// <summary>
		/// Describes a formatting rule to be applied per-cell in a group row, which
		/// may span one or more columns. If the AppliesFunc
		/// returns true, then the FormatFunc is invoked to format the cell.
		/// </summary>
		public class GroupRowFormattingRule {
			public Func<IGrouping<TKey, TData>, bool> AppliesFunc { get; set; }
			public Action<Paragraph> FormatFunc { get; set; }

			public GroupRowFormattingRule(
				Func<IGrouping<TKey, TData>, bool> predicate,
				Action<Paragraph> formatter
			) {
				AppliesFunc = predicate ?? (g => true);
				FormatFunc = formatter;
			}
		}
	}
}
