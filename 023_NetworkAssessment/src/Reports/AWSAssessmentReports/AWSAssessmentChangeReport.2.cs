/*
 * Writes the Added, Changed and Deleted sections of a Word change report by comparing a current
 * list of items with a previous one. GetNewOldPairs matches each current item to a previous item
 * with a caller-supplied equality check and keeps only new, changed and deleted pairs. The two
 * Tables methods split those pairs into three groups, optionally sort them, and call the matching
 * Table method once per group; that method writes a label and a table into the document body.
 * Summary tables stack several labelled properties in each cell, while horizontal tables hold one
 * value per cell with optional bold and color. Changed values that contain ", " are compared item
 * by item through GetListCompareParagraph.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.AWSAssessmentReports
{
    public partial class AWSAssessmentChangeReport
    {
        #region Helper Functions

        /// <summary>
        /// Returns (current, previous) pairs: a null previous side means added, a null current side
        /// means deleted, and both sides set means changed. Example: current {A, B'} and previous
        /// {B, C}, where B' matches B but one selector differs, gives (A, null), (B', B), (null,
        /// C).
        /// </summary>
        private IEnumerable<Tuple<T, T>> GetNewOldPairs<T>(List<T> currentItems, List<T> prevItems, Func<T, T, bool> equalityCheck, IEnumerable<Func<T, string>> allPropertySelectors) where T : class
        {
            var eventAllocationPairs = new List<Tuple<T, T>>();
            foreach (var item in currentItems)
            {
                // When prevItems is null, every current item pairs with null and so counts as new.
                // Only the first match is used, so two current items that match the same previous
                // item both pair with it.
                var prevItem = prevItems?.Where(x => equalityCheck(item, x))?.FirstOrDefault();
                eventAllocationPairs.Add(new Tuple<T, T>(item, prevItem));
            }
            if (prevItems != null)
            {
                // Previous items that match no current item become (null, previous) pairs, which
                // are the deletions.
                foreach (var item in prevItems.Where(x => !(currentItems.Any(c => equalityCheck(x, c)))))
                {
                    eventAllocationPairs.Add(new Tuple<T, T>(default(T), item));
                }
            }
            // The result is ordered new, then changed, then deleted. Pairs with both sides set
            // whose selectors all return equal strings are dropped, so unchanged items never reach
            // the tables.
            var newItems = eventAllocationPairs.Where(p => p.Item2 == null);//missing prev item, this is a new item
            newItems = newItems.Concat(eventAllocationPairs.Where(p => p.Item1 != null && p.Item2 != null && allPropertySelectors.Any(s => s(p.Item1) != s(p.Item2))));//properties have changed
            newItems = newItems.Concat(eventAllocationPairs.Where(p => p.Item1 == null));//missing new item, this is a deleted item
            // The result is built lazily from Where and Concat, so each enumeration by the caller
            // runs the selectors again.
            return newItems;
        }

        #endregion Helper Functions

        /// <summary>
        /// Builds one paragraph listing the values shared by both lists, then the added values,
        /// then the removed values, with ", " between entries. Example: old "a, b" and new "b, c"
        /// give "b, c*, a", where "a" is struck through, and hasAdds is set to true.
        /// </summary>
        private Paragraph GetListCompareParagraph(string newList, string oldList, ref bool hasAdds)
        {
            string[] oldSplit;
            if(string.IsNullOrEmpty(oldList))
            {
                oldSplit = new string[0];
            }
            else
            {
                // The split is on the exact ", " separator. RemoveEmptyEntries drops the blank
                // pieces that doubled or trailing separators would create.
                oldSplit = oldList.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
            }
            string[] newSplit;
            if (string.IsNullOrEmpty(newList))
            {
                newSplit = new string[0];
            }
            else
            {
                newSplit = newList.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
            }
            // Intersect and Except are set operations, so duplicate values collapse into one entry
            // and keep the order of their first appearance.
            var sameValues = newSplit.Intersect(oldSplit);
            var addedValues = newSplit.Except(oldSplit);
            var removedValues = oldSplit.Except(newSplit);

            // first is shared by all three loops, so a comma is placed before every entry except
            // the very first one in the paragraph.
            var first = true;
            var paragraph = new Paragraph();

            foreach (var item in sameValues)
            {
                if (!first)
                {
                    var comma = new Run(", ");
                    paragraph.Add(comma);
                }
                var run = new Run(item);
                paragraph.Add(run);
                first = false;
            }
            foreach (var item in addedValues)
            {
                if (!first)
                {
                    var comma = new Run(", ");
                    paragraph.Add(comma);
                }
                var run = new Run(item);
                paragraph.Add(run);
                // The asterisk marks an added value. Callers add a "* Added" note below the
                // paragraph when hasAdds is true.
                var asterisk = new Run("*");
                paragraph.Add(asterisk);
                first = false;
            }
            foreach (var item in removedValues)
            {
                if (!first)
                {
                    var comma = new Run(", ");
                    paragraph.Add(comma);
                }
                var run = new Run(item);
                // Removed values stay visible in the paragraph but are shown with single
                // strikethrough.
                run.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                paragraph.Add(run);
                first = false;
            }
            // hasAdds is reported through the ref parameter so that the caller can decide whether
            // to add the asterisk note.
            hasAdds = addedValues.Any();
            return paragraph;
        }
        /// <summary>
        /// Writes summary tables in which each column is a list of (label, selector) pairs, so one
        /// cell can show several labelled properties. sortFunc is optional; without it the pairs
        /// keep the order they have after GetNewOldPairs.
        /// </summary>
        private void AddSummaryComparisonTables<T>(WordDocument doc, KeyValuePair<string, int>[] columnDefs, List<KeyValuePair<string, Func<T, string>>>[] columnSelectors,
            List<T> currentItems, List<T> prevItems, Func<T, T, bool> equalityCheck, Func<T, T, int> sortFunc = null) where T : class
        {
            // The selectors of every column are flattened into one list, so a difference in any
            // property of any column marks a pair as changed.
            var newOldPairs = GetNewOldPairs(currentItems, prevItems, equalityCheck, columnSelectors.SelectMany(c => c.Select(s => s.Value)));
            // When nothing was added, changed or deleted, a single "No Change" paragraph is
            // written after an empty paragraph, and no tables are written.
            if (!newOldPairs.Any())
            {
                var para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S238", "No Change"), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyPara(doc);
                doc.Body.Add(para);
                return;
            }

            // These filters rely on the pair shapes that GetNewOldPairs produces, where a null
            // side means added or deleted.
            var added = newOldPairs.Where(pair => pair.Item2 == null);
            var edited = newOldPairs.Where(pair => pair.Item1 != null && pair.Item2 != null);
            var removed = newOldPairs.Where(pair => pair.Item1 == null);
            // Added and changed pairs sort by their current item. Removed pairs sort by their
            // previous item, because their current side is null. List.Sort is not stable, so items
            // that compare equal may change order.
            if (sortFunc != null)
            {
                var sortedAdded = added.ToList();
                sortedAdded.Sort((a, b) => sortFunc(a.Item1, b.Item1));
                added = sortedAdded;

                var sortedEdited = edited.ToList();
                sortedEdited.Sort((a, b) => sortFunc(a.Item1, b.Item1));
                edited = sortedEdited;

                var sortedRemoved = removed.ToList();
                sortedRemoved.Sort((a, b) => sortFunc(a.Item2, b.Item2));
                removed = sortedRemoved;
            }
            // Each table call returns at once when its group is empty. Only the groups that have
            // items appear, always in the order Added, Changed, Deleted.
            AddSummaryComparisonTable(doc, columnDefs, columnSelectors, added, IL8NHelper._getstring(category, "S235", "Added"));
            AddSummaryComparisonTable(doc, columnDefs, columnSelectors, edited, IL8NHelper._getstring(category, "S237", "Changed"));
            AddSummaryComparisonTable(doc, columnDefs, columnSelectors, removed, IL8NHelper._getstring(category, "S236", "Deleted"));
        }
        /// <summary>
        /// Writes one labelled table for a single group of pairs. Each cell stacks, for each
        /// selector in its column, an optional bold label followed by the old and/or new value.
        /// </summary>
        private void AddSummaryComparisonTable<T>(WordDocument doc, KeyValuePair<string, int>[] columnDefs, List<KeyValuePair<string, Func<T, string>>>[] columnSelectors,
            IEnumerable<Tuple<T, T>> newOldPairs, string tableLabel)
        {
            if (!newOldPairs.Any())
            {
                return;
            }
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var headers = new Paragraph[columnDefs.Length];
            var widths = new int[columnDefs.Length];

            for (int i = 0; i < columnDefs.Length; i++)
            {
                headers[i] = OfficeWordAPIUtil.CreateParagraph(columnDefs[i].Key, HorizontalAlignmentType.Left, true, false, false);
                widths[i] = columnDefs[i].Value;
            }
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "Center", table, true);

            foreach (var newOldPair in newOldPairs)
            {
                var row = new Row();
                // The loop stops at the shorter of the two arrays. Extra column definitions get a
                // header but no cell, and extra selector lists are ignored.
                for (int i = 0; i < columnSelectors.Length && i < columnDefs.Length; i++)
                {
                    var cell = new Cell();
                    foreach (var selectorKVP in columnSelectors[i])
                    {
                        var propertyLabel = selectorKVP.Key;
                        var oldProperty = "";
                        var newProperty = "";
                        if (newOldPair.Item1 != null)
                        {
                            newProperty = selectorKVP.Value(newOldPair.Item1);
                        }
                        if (newOldPair.Item2 != null)
                        {
                            oldProperty = selectorKVP.Value(newOldPair.Item2);
                        }
                        // A property that is empty on both sides is left out, so the cell shows
                        // only properties that have content.
                        if (string.IsNullOrEmpty(oldProperty) && string.IsNullOrEmpty(newProperty))
                        {
                            continue;//nothing to show
                        }
                        if (!string.IsNullOrEmpty(propertyLabel))
                        {
                            var propLabelPara = OfficeWordAPIUtil.CreateParagraph(propertyLabel, HorizontalAlignmentType.Left, true, false, false);
                            cell.Add(propLabelPara);
                        }
                        // Only the previous item exists here. Its value uses the CreateParagraph
                        // call with the extra trailing true argument, which every old value in
                        // this file is given.
                        if (newOldPair.Item1 == null)
                        {//removed
                            var previousPara = OfficeWordAPIUtil.CreateParagraph(oldProperty, HorizontalAlignmentType.Left, false, false, false, true);
                            cell.Add(previousPara);
                        }
                        else if (newOldPair.Item2 == null)
                        {//added
                            var currentPara = OfficeWordAPIUtil.CreateParagraph(newProperty, HorizontalAlignmentType.Left, false, false, false);
                            cell.Add(currentPara);
                        }
                        else
                        {//changed
                            // A ", " on either side makes the value a list, which is diffed entry
                            // by entry instead of shown as an old line and a new line.
                            if (oldProperty.Contains(", ") || newProperty.Contains(", "))
                            {
                                var hasAdds = false;
                                var listPara = this.GetListCompareParagraph(newProperty, oldProperty, ref hasAdds);
                                cell.Add(listPara);
                                if (hasAdds)
                                {
                                    // The note explains the asterisk that GetListCompareParagraph
                                    // puts after added list entries.
                                    var added = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S235", "Added"), HorizontalAlignmentType.Left, false, true, false);
                                    cell.Add(added);
                                }
                            }
                            else
                            {
                                // In a changed pair, this particular property may be unchanged;
                                // then only the new value is printed. Example: "t2.micro" becoming
                                // "t3.micro" shows the old line above the new line.
                                if (oldProperty != newProperty)
                                {
                                    if (string.IsNullOrEmpty(oldProperty))
                                    {
                                        oldProperty = IL8NHelper._getstring(category, "S54", "<none>");
                                    }
                                    var oldPara = OfficeWordAPIUtil.CreateParagraph(oldProperty, HorizontalAlignmentType.Left, false, false, false, true);
                                    cell.Add(oldPara);
                                }
                                var newPara = OfficeWordAPIUtil.CreateParagraph(newProperty, HorizontalAlignmentType.Left, false, false, false);
                                cell.Add(newPara);
                            }
                        }
                    }
                    row.Add(cell);
                }
                ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // The calls run in this order so that the bold label, framed by empty paragraphs,
            // appears above the table in the body.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddParagraph(doc, tableLabel, HorizontalAlignmentType.Left, true, true, true);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            doc.Body.Add(table);
        }
        /// <summary>
        /// Wraps each plain string selector as an entry that is not bold and has an empty color,
        /// then hands off to the BasicColumnEntry overload.
        /// </summary>
        private void AddHorizontalComparisonTables<T>(WordDocument doc, IEnumerable<KeyValuePair<string, int>> columnDefs, IEnumerable<Func<T, string>> columnTextSelectors,
            List<T> currentItems, List<T> prevItems, Func<T, T, bool> equalityCheck, Func<T, T, int> sortFunc = null) where T : class
        {
            var columnSelectors = columnTextSelectors.Select(s => (Func<T, BasicColumnEntry>)((T t) => new BasicColumnEntry(s(t), false, ""))).ToArray();
            this.AddHorizontalComparisonTables(doc, columnDefs.ToArray(), columnSelectors, currentItems, prevItems, equalityCheck, sortFunc);
        }
        /// <summary>
        /// Same grouping and sorting as AddSummaryComparisonTables, but each column is one
        /// BasicColumnEntry selector that carries text, bold and color.
        /// </summary>
        private void AddHorizontalComparisonTables<T>(WordDocument doc, KeyValuePair<string, int>[] columnDefs, Func<T, BasicColumnEntry>[] columnSelectors,
            List<T> currentItems, List<T> prevItems, Func<T, T, bool> equalityCheck, Func<T, T, int> sortFunc = null) where T : class
        {
            // Only Text is used to detect changes, so a difference in Bold or Color alone does not
            // mark a pair as changed.
            var columnSummarySelectors = columnSelectors.Select(s => (Func<T, string>)((T t) => s(t).Text));
            var newOldPairs = GetNewOldPairs(currentItems, prevItems, equalityCheck, columnSummarySelectors);
            if (!newOldPairs.Any())
            {
                var para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S238", "No Change"), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyPara(doc);
                doc.Body.Add(para);
                return;
            }

            var added = newOldPairs.Where(pair => pair.Item2 == null);
            var edited = newOldPairs.Where(pair => pair.Item1 != null && pair.Item2 != null);
            var removed = newOldPairs.Where(pair => pair.Item1 == null);
            if (sortFunc != null)
            {
                var sortedAdded = added.ToList();
                sortedAdded.Sort((a, b) => sortFunc(a.Item1, b.Item1));
                added = sortedAdded;

                var sortedEdited = edited.ToList();
                sortedEdited.Sort((a, b) => sortFunc(a.Item1, b.Item1));
                edited = sortedEdited;

                var sortedRemoved = removed.ToList();
                sortedRemoved.Sort((a, b) => sortFunc(a.Item2, b.Item2));
                removed = sortedRemoved;
            }
            AddHorizontalComparisonTable(doc, columnDefs, columnSelectors, added, IL8NHelper._getstring(category, "S235", "Added"));
            AddHorizontalComparisonTable(doc, columnDefs, columnSelectors, edited, IL8NHelper._getstring(category, "S237", "Changed"));
            AddHorizontalComparisonTable(doc, columnDefs, columnSelectors, removed, IL8NHelper._getstring(category, "S236", "Deleted"));
        }
        /// <summary>
        /// Writes one labelled table for a group in which each selector fills exactly one cell,
        /// with the entry's bold and color applied to its paragraph.
        /// </summary>
        private void AddHorizontalComparisonTable<T>(WordDocument doc, KeyValuePair<string, int>[] columnDefs, Func<T, BasicColumnEntry>[] columnSelectors,
            IEnumerable<Tuple<T, T>> newOldPairs, string tableLabel)
        {
            if(!newOldPairs.Any())
            {
                return;
            }
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var headers = new Paragraph[columnDefs.Length];
            var widths = new int[columnDefs.Length];

            for (int i = 0; i < columnDefs.Length; i++)
            {
                headers[i] = OfficeWordAPIUtil.CreateParagraph(columnDefs[i].Key, HorizontalAlignmentType.Left, true, false, false);
                widths[i] = columnDefs[i].Value;
            }
            ReportModernUtil.CreateHeaderRowReportModernization(headers, widths, "Center", table, true);

            foreach (var newOldPair in newOldPairs)
            {
                var row = new Row();
                // Every selector makes a cell, whatever the length of columnDefs. Unlike the
                // summary table, empty values still get a cell, which keeps the cells in line with
                // the headers.
                foreach (var selector in columnSelectors)
                {
                    BasicColumnEntry oldProperty = null;
                    BasicColumnEntry newProperty = null;
                    if (newOldPair.Item1 != null)
                    {
                        newProperty = selector(newOldPair.Item1);
                    }
                    if (newOldPair.Item2 != null)
                    {
                        oldProperty = selector(newOldPair.Item2);
                    }
                    var cell = new Cell();
                    // The cell is added to the row before it is filled; the paragraphs added below
                    // still end up in the row.
                    row.Add(cell);

                    // By construction exactly one side is null for added or removed pairs, so the
                    // branch that matches uses only the entry that was produced.
                    if (newOldPair.Item1 == null)
                    {//removed
                        var previousPara = OfficeWordAPIUtil.CreateParagraph(oldProperty.Text, HorizontalAlignmentType.Left, oldProperty.Bold, false, false, true);
                        if(!string.IsNullOrEmpty(oldProperty.Color))
                        {
                            OfficeWordAPIUtil.ChangeParagraphTextColor(previousPara, OfficeWordAPIUtil.GetIndependentsoftOfficeWordRunContentColor(oldProperty.Color));
                        }
                        cell.Add(previousPara);
                    }
                    else if (newOldPair.Item2 == null)
                    {//added
                        var currentPara = OfficeWordAPIUtil.CreateParagraph(newProperty.Text, HorizontalAlignmentType.Left, newProperty.Bold, false, false);
                        if (!string.IsNullOrEmpty(newProperty.Color))
                        {
                            OfficeWordAPIUtil.ChangeParagraphTextColor(currentPara, OfficeWordAPIUtil.GetIndependentsoftOfficeWordRunContentColor(newProperty.Color));
                        }
                        cell.Add(currentPara);
                    }
                    else
                    {//changed
                        // The list comparison uses only Text, so neither side's bold or color is
                        // applied to the list paragraph.
                        if (oldProperty.Text.Contains(", ") || newProperty.Text.Contains(", "))
                        {
                            var hasAdds = false;
                            var listPara = this.GetListCompareParagraph(newProperty.Text, oldProperty.Text, ref hasAdds);
                            cell.Add(listPara);
                            if(hasAdds)
                            {
                                var added = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S235", "Added"), HorizontalAlignmentType.Left, false, true, false);
                                cell.Add(added);
                            }
                        }
                        else
                        {
                            if (oldProperty.Text != newProperty.Text)
                            {
                                if (string.IsNullOrEmpty(oldProperty.Text))
                                {
                                    oldProperty.Text = IL8NHelper._getstring(category, "S54", "<none>");
                                }
                                var oldPara = OfficeWordAPIUtil.CreateParagraph(oldProperty.Text, HorizontalAlignmentType.Left, oldProperty.Bold, false, false, true);
                                if(!string.IsNullOrEmpty(oldProperty.Color))
                                {
                                    OfficeWordAPIUtil.ChangeParagraphTextColor(oldPara, OfficeWordAPIUtil.GetIndependentsoftOfficeWordRunContentColor(oldProperty.Color));
                                }
                                cell.Add(oldPara);
                            }
                            var newPara = OfficeWordAPIUtil.CreateParagraph(newProperty.Text, HorizontalAlignmentType.Left, newProperty.Bold, false, false);
                            if (!string.IsNullOrEmpty(newProperty.Color))
                            {
                                OfficeWordAPIUtil.ChangeParagraphTextColor(newPara, OfficeWordAPIUtil.GetIndependentsoftOfficeWordRunContentColor(newProperty.Color));
                            }
                            cell.Add(newPara);
                        }
                    }
                }
                // The row is added only after all of its cells are filled.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // Same closing order as the summary table: text size, then an empty paragraph, the
            // label, another empty paragraph, and then the table.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddParagraph(doc, tableLabel, HorizontalAlignmentType.Left, true, true, true);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            doc.Body.Add(table);
        }
    }
}
