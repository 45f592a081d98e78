/*
 * Builds five Azure AD worksheets and adds them to the workbook passed in: proxy addresses,
 * service plans, subscribed SKUs, cloud-only groups and on-premise synced groups. Each method
 * writes localized headers in row 1 and gets its rows from a helper. Proxy addresses arrive as a
 * list of string lists. The other sheets arrive as one dictionary per column, keyed by row
 * identity. Values are laid out from row 2, then rows are banded, over-long cells are wrapped,
 * columns are sized and an AutoFilter is set before the sheet is added. When a helper yields
 * nothing, a separate sheet holding only a "not available" message in the class's missing-content
 * font is added instead, and all methods share the class's static formats and category string.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {

        /// <summary>
        /// Adds the proxy-address sheet with five columns. A null result from
        /// populateProxyAddressData produces the message-only sheet. An empty but non-null list
        /// still produces a sheet with headers, header-based column widths and the AutoFilter
        /// "A1:E2", because the layout loops simply do not run.
        /// </summary>
        public static void CloudProxyAddresses(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData)
        {
            // Section name for header and message lookups; the sheet name itself is looked up
            // under the class-wide category instead.
            string reportName = "Azure AD Assessment Excel Export";
            Worksheet adProxyWS = new Worksheet();
            adProxyWS.Name = IL8N.IL8NHelper._getstring(category, "S469", "Azure AD Proxy Addresses");


            // The indexer takes the column first and the row second, so these five header cells
            // fill row 1, columns 1 to 5 (A to E).
            adProxyWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S47", "Label"));
            adProxyWS[2, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S48", "Display Name"));
            adProxyWS[3, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S49", "Description"));
            adProxyWS[4, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S50", "Mail"));
            adProxyWS[5, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S51", "Proxy Addresses"));

            // Each column's width starts at its header length and only grows as longer values
            // arrive, so a column is never sized narrower than its header, short of the final cap.
            int totalColumns = 5;
            int[] columnWidths = new int[totalColumns];
            for (int i = 1; i <= totalColumns; i++)
            {
                // Worksheet columns are 1-based while the array is 0-based, hence i - 1.
                columnWidths[i - 1] = adProxyWS[i, 1].Value.Length;
                adProxyWS[i, 1].Format = _formatHeader;
            }

            List<List<String>> adProxyAddresses = AzureADAssessmentExcel.populateProxyAddressData(cloudData);

            // Sorting is skipped for an empty list, so only a non-empty result needs rows with at
            // least two fields.
            if(adProxyAddresses != null)
            {
                if(adProxyAddresses.Count > 0)
                {
                    // Orders rows by their first field and then their second, so every inner list
                    // must hold at least two strings when any rows exist.
                    adProxyAddresses = adProxyAddresses.OrderBy(list => list[0]).ThenBy(list => list[1]).ToList();
                }
            }            

            // Data starts in row 2, directly under the headers.
            int current_col = 1;
            int current_row = 2;

            if (adProxyAddresses != null)
            {
                foreach (List<string> bData in adProxyAddresses)
                {
                    // Each inner list is written left to right from column 1, so its values must
                    // be in header order and number at most five, one per columnWidths slot.
                    current_col = 1;
                    foreach (string data in bData)
                    {
                        adProxyWS[current_col, current_row] = new Cell(data);
                        // Widths are measured here as values are written, before any blank filler
                        // cells exist.
                        if (columnWidths[current_col - 1] < data.Length) columnWidths[current_col - 1] = data.Length;
                        current_col++;
                    }
                    current_row++;
                }
                // Width cap in column-width units; it also serves as the length above which a
                // cell's text is wrapped.
                double maxWidth = 105;

                // Styling covers rows 2 to current_row - 1, which is every written row. It covers
                // columns 1 to current_col - 1, where current_col was left one past the final
                // row's last value. Gaps inside that rectangle get empty cells so every position
                // receives a format.
                for (int row = 2; row < current_row; row++)
                {
                    int tmax = 0;
                    for (int col = 1; col < current_col; col++)
                    {
                        if (adProxyWS[col, row] == null) adProxyWS[col, row] = new Cell("");

                        // Even rows take the alternate format and odd rows the plain left-aligned
                        // one, giving banded shading that starts on row 2.
                        if (row % 2 == 0)
                        {
                            adProxyWS[col, row].Format = _formatAlt;
                        }
                        else
                        {
                            adProxyWS[col, row].Format = _formatLeft;
                        }
                        // tmax holds the length of the longest cell already wrapped in this row. A
                        // cell wraps only if it is over the cap and longer than that. Example:
                        // lengths 120 in column 1 and 110 in column 3 give tmax 120 after column
                        // 1, so column 3 is left unwrapped.
                        if (adProxyWS[col, row].Value.Length > maxWidth && adProxyWS[col, row].Value.Length > tmax)
                        {
                            adProxyWS[col, row].Format.ApplyAlignment = true;
                            adProxyWS[col, row].Format.Alignment = new CellAlignment();
                            adProxyWS[col, row].Format.Alignment.WrapText = true;
                            tmax = adProxyWS[col, row].Value.Length;
                        }
                    }
                }

                // current_col is reused as a 0-based counter over columnWidths; Column positions
                // are 1-based, hence the + 1.
                current_col = 0;
                foreach (int width in columnWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = current_col + 1;
                    col.LastColumn = current_col + 1;
                    // Wide columns are clamped to maxWidth and the rest get 7 units of padding. A
                    // "Mail" header (4 characters) with a longest value of 20 characters yields
                    // width 27.
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    adProxyWS.Columns.Add(col);
                    current_col++;
                }
                // current_row is one past the last written row, so three data rows (rows 2 to 4)
                // give the range A1:E5.
                adProxyWS.AutoFilter = new AutoFilter("A1:E" + current_row.ToString());
            }
            else
            {
                // A new worksheet replaces the one that already holds headers, so the missing-data
                // sheet contains only the message cell.
                adProxyWS = new Worksheet();
                adProxyWS.Name = IL8N.IL8NHelper._getstring(category, "S469", "Azure AD Proxy Addresses");
                adProxyWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S46", "Proxy Addresses") + IL8N.IL8NHelper._getstring(reportName, "S103", " Table is not available."));
                adProxyWS[1, 1].Format = new CellFormat();
                adProxyWS[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(adProxyWS);

        }
        /// <summary>
        /// Adds the service-plan sheet with three columns. PopulateServicePlansTable receives one
        /// dictionary per column, each mapping a row key to that column's value, and rows are
        /// aligned across columns by key. The sheet counts as missing only when all three
        /// dictionaries are empty.
        /// </summary>
        public static void CloudServicePlans(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData)
        {
            string reportName = "Azure AD Assessment Excel Export";
            Worksheet servicePlansWS = new Worksheet();
            servicePlansWS.Name = IL8N.IL8NHelper._getstring(category, "S470", "Azure AD Service Plans");


            servicePlansWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S53", "Service Plan Name"));
            servicePlansWS[2, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S54", "Provisioning Status"));
            servicePlansWS[3, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S55", "Applies To"));

            int totalColumns = 3;
            int[] columnWidths = new int[totalColumns];
            // One dictionary per header column, created up front because each is passed by ref to
            // the populate call below.
            Dictionary<string, string>[] tableColumns = new Dictionary<string, string>[totalColumns];
            for (int i = 1; i <= totalColumns; i++)
            {
                columnWidths[i - 1] = servicePlansWS[i, 1].Value.Length;
                servicePlansWS[i, 1].Format = _formatHeader;
                tableColumns[i - 1] = new Dictionary<string, string>();
            }

            MicrosoftCloudReportHelperNA.PopulateServicePlansTable(cloudData, ref tableColumns[0], ref tableColumns[1], ref tableColumns[2]);

            // Maps each row key to the worksheet row where it was first placed. It is shared
            // across all columns, so the same key lands on the same row in every column.
            Dictionary<string, int> columns = new Dictionary<string, int>();

            bool doesTableExist = true;
            // A single non-empty dictionary is enough to build the full sheet; the other columns
            // are then padded with blank cells during styling.
            if (tableColumns[0].Count == 0 && tableColumns[1].Count == 0 && tableColumns[2].Count == 0)
            {
                doesTableExist = false;
            }
            if (doesTableExist)
            {
                int current_col = 1;
                int current_row = 2;
                foreach (Dictionary<string, string> bData in tableColumns)
                {
                    // Each column restarts its row counter at 2. A key already recorded reuses its
                    // row, while a new key takes the row matching its position in this column's
                    // enumeration. Example: if column 1 has keys a and b (rows 2 and 3) and column
                    // 2 yields b then a, b goes to row 3 and a to row 2.
                    current_row = 2;
                    int columnIndex = 0;
                    foreach (KeyValuePair<string, string> rowData in bData)
                    {
                        if (columns.TryGetValue(rowData.Key, out columnIndex))
                        {
                            servicePlansWS[current_col, columnIndex] = new Cell(rowData.Value);
                        }
                        else
                        {
                            columns.Add(rowData.Key, current_row);
                            servicePlansWS[current_col, current_row] = new Cell(rowData.Value);
                        }
                        // current_row advances for every entry, found or not. After the loop it
                        // equals 2 plus the entry count of the last column's dictionary, and that
                        // value bounds the styling pass and the AutoFilter range.
                        current_row++;
                    }
                    current_col++;
                }
                double maxWidth = 105;

                // Rows 2 to current_row - 1 and the three written columns are styled. Missing
                // positions get blank cells first, so the Value reads below never meet a null
                // cell.
                for (int row = 2; row < current_row; row++)
                {
                    int tmax = 0;
                    for (int col = 1; col < current_col; col++)
                    {
                        if (servicePlansWS[col, row] == null) servicePlansWS[col, row] = new Cell("");

                        if (row % 2 == 0)
                        {
                            servicePlansWS[col, row].Format = _formatAlt;
                        }
                        else
                        {
                            servicePlansWS[col, row].Format = _formatLeft;
                        }
                        // Here widths are taken during styling rather than while writing, after
                        // every column has been placed; blank filler cells cannot widen anything.
                        if (servicePlansWS[col, row].Value.Length > columnWidths[col - 1])
                        {
                            columnWidths[col - 1] = servicePlansWS[col, row].Value.Length;
                        }
                        if (servicePlansWS[col, row].Value.Length > maxWidth && servicePlansWS[col, row].Value.Length > tmax)
                        {
                            servicePlansWS[col, row].Format.ApplyAlignment = true;
                            servicePlansWS[col, row].Format.Alignment = new CellAlignment();
                            servicePlansWS[col, row].Format.Alignment.WrapText = true;
                            tmax = servicePlansWS[col, row].Value.Length;
                        }
                    }
                }

                current_col = 0;
                foreach (int width in columnWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = current_col + 1;
                    col.LastColumn = current_col + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    servicePlansWS.Columns.Add(col);
                    current_col++;
                }
                // Columns A to C match the three headers, and the row bound is the current_row
                // value noted above.
                servicePlansWS.AutoFilter = new AutoFilter("A1:C" + current_row.ToString());



            }
            else
            {
                // The fallback sheet is built fresh, so the headers written earlier are discarded.
                servicePlansWS = new Worksheet();
                servicePlansWS.Name = IL8N.IL8NHelper._getstring(category, "S470", "Azure AD Service Plans");
                servicePlansWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S52", "Service Plans") + IL8N.IL8NHelper._getstring(reportName, "S103", " Table is not available."));
                servicePlansWS[1, 1].Format = new CellFormat();
                servicePlansWS[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(servicePlansWS);

        }
        /// <summary>
        /// Adds the subscribed-SKU sheet with eight columns. Seven columns come from string
        /// dictionaries. The seventh header (service plans) is fed from tableColumn7, a dictionary
        /// of string lists rendered as one multi-line cell per row. That column also sets the row
        /// heights and the width of its column.
        /// </summary>
        public static void CloudSubscribedSKUs(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData)
        {
            string reportName = "Azure AD Assessment Excel Export";
            Worksheet subscribedSKUsWS = new Worksheet();
            subscribedSKUsWS.Name = IL8N.IL8NHelper._getstring(category, "S471", "Azure AD Subscribed SKUs");


            subscribedSKUsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S57", "SKU Part Number"));
            subscribedSKUsWS[2, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S58", "Capability Status"));
            subscribedSKUsWS[3, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S59", "Consumed Units"));
            subscribedSKUsWS[4, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S60", "Prepaid Units Enabled"));
            subscribedSKUsWS[5, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S61", "Prepaid Units Suspended"));
            subscribedSKUsWS[6, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S62", "Prepaid Units Warning"));
            subscribedSKUsWS[7, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S63", "Service Plans"));
            subscribedSKUsWS[8, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S64", "Applies To"));

            int totalColumns = 8;
            int[] columnWidths = new int[totalColumns];
            Dictionary<string, string>[] tableColumns = new Dictionary<string, string>[totalColumns];
            for (int i = 1; i <= totalColumns; i++)
            {
                columnWidths[i - 1] = subscribedSKUsWS[i, 1].Value.Length;
                subscribedSKUsWS[i, 1].Format = _formatHeader;
                tableColumns[i - 1] = new Dictionary<string, string>();
            }

            // Keyed by row like the other dictionaries, but each value is a list of strings that
            // becomes one line per entry in the seventh column.
            Dictionary<string, List<string>> tableColumn7 = new Dictionary<string, List<string>>();

            // tableColumn7 is passed in the seventh position, where a string dictionary would
            // otherwise go, and the layout loop below reads index 6 from it.
            MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(cloudData, ref tableColumns[0], ref tableColumns[1], ref tableColumns[2], 
                ref tableColumns[3], ref tableColumns[4], ref tableColumns[5], ref tableColumn7, 
                ref tableColumns[7]);

            bool doesTableExist = true;
            // The sheet counts as missing only when tableColumn7 and each string dictionary
            // checked here are all empty.
            if (tableColumn7.Count == 0 && 
                tableColumns[0].Count == 0 && tableColumns[1].Count == 0 && tableColumns[2].Count == 0 && 
                tableColumns[3].Count == 0 && tableColumns[4].Count == 0 && tableColumns[5].Count == 0 && 
                tableColumns[7].Count == 0)
            {
                doesTableExist = false;
            }
            if (doesTableExist)
            {

                Dictionary<string, int> columns = new Dictionary<string, int>();
                // One height counter per row, header included, sized from the first column's entry
                // count. Data rows start at zero and gain one per line added to the service-plans
                // cell, so slot row - 1 holds the line count for worksheet row row.
                int[] rowHeights = new int[tableColumns[0].Count + 1];//header row plus added rows
                rowHeights[0] = 1;//header row
                int current_col = 1;
                int current_row = 2;
                int columnIndex = 0;
                for (int i = 0; i < tableColumns.Length; i++)
                {
                    // Each column restarts at row 2 and uses the shared key-to-row map, as on the
                    // service-plan sheet.
                    current_row = 2;
                    columnIndex = 0;
                    if (i != 6)//the service plans column is filled from its own table below
                    {
                        foreach (KeyValuePair<string, string> rowData in tableColumns[i])
                        {
                            if (columns.TryGetValue(rowData.Key, out columnIndex))
                            {
                                subscribedSKUsWS[current_col, columnIndex] = new Cell(rowData.Value);
                            }
                            else
                            {
                                columns.Add(rowData.Key, current_row);
                                subscribedSKUsWS[current_col, current_row] = new Cell(rowData.Value);

                            }
                            current_row++;
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<string, List<string>> rowData in tableColumn7)
                        {
                            if (columns.TryGetValue(rowData.Key, out columnIndex))
                            {
                                // Pieces are joined with Environment.NewLine. Any piece equal to
                                // the list's last element gets no separator after it, so ["A",
                                // "B"] becomes "A", a line break, then "B", with no trailing
                                // break.
                                string column7Data = "";
                                foreach (string column7Datapiece in rowData.Value)
                                {
                                    column7Data += column7Datapiece;
                                    if(!column7Datapiece.Equals(rowData.Value.Last()))
                                    {
                                        column7Data += Environment.NewLine;
                                    }
                                    // columnIndex is the 1-based worksheet row, so columnIndex - 1
                                    // is its slot in rowHeights; each piece adds one line of
                                    // height.
                                    rowHeights[columnIndex - 1]++;                                    
                                    // This column's width follows its longest single line plus one
                                    // rather than the joined text, since the cell shows one piece
                                    // per line.
                                    if (column7Datapiece.Length > columnWidths[current_col - 1]) columnWidths[current_col - 1] = column7Datapiece.Length + 1;
                                }
                                subscribedSKUsWS[current_col, columnIndex] = new Cell(column7Data);
                            }
                            else
                            {
                                columns.Add(rowData.Key, current_row);
                                string column7Data = "";
                                foreach (string column7Datapiece in rowData.Value)
                                {
                                    column7Data += column7Datapiece;
                                    if (!column7Datapiece.Equals(rowData.Value.Last()))
                                    {
                                        column7Data += Environment.NewLine;
                                    }
                                    // A newly seen key sits at current_row, so its height slot is
                                    // current_row - 1.
                                    rowHeights[current_row - 1]++;
                                    if (column7Datapiece.Length > columnWidths[current_col - 1]) columnWidths[current_col - 1] = column7Datapiece.Length + 1;
                                }
                                subscribedSKUsWS[current_col, current_row] = new Cell(column7Data);

                            }
                            // After this branch current_row is 2 plus the number of service-plan
                            // rows. Later columns reset it, so the final value comes from the last
                            // dictionary, tableColumns[7].
                            current_row++;
                        }
                    }
                    current_col++;
                }
                double maxWidth = 105;

                // Styling runs over rows 2 to current_row - 1 and all eight columns.
                for (int row = 2; row < current_row; row++)
                {
                    int tmax = 0;
                    for (int col = 1; col < current_col; col++)
                    {
                        // Null and empty cells become a single space, so every position in the
                        // range holds a non-empty value before its length is read.
                        if (subscribedSKUsWS[col, row] == null || String.IsNullOrEmpty(subscribedSKUsWS[col, row].Value)) subscribedSKUsWS[col, row] = new Cell(" ");

                        if (row % 2 == 0)
                        {
                            subscribedSKUsWS[col, row].Format = _formatAlt;
                        }
                        else
                        {
                            subscribedSKUsWS[col, row].Format = _formatLeft;
                        }
                        // Column 7 is excluded so the joined multi-line length does not override
                        // the per-line width set while its cells were built.
                        if (col != 7 && subscribedSKUsWS[col, row].Value.Length > columnWidths[col - 1] && subscribedSKUsWS[col, row].Value != null) columnWidths[col - 1] = subscribedSKUsWS[col, row].Value.Length;

                        // Long cells outside column 7 wrap and align to the top, so they stay
                        // readable in rows made taller by the service-plans list. Column 7 wraps
                        // below without that vertical setting.
                        if (col != 7 && subscribedSKUsWS[col, row].Value.Length > maxWidth && subscribedSKUsWS[col, row].Value.Length > tmax)
                        {
                            subscribedSKUsWS[col, row].Format.ApplyAlignment = true;
                            subscribedSKUsWS[col, row].Format.Alignment = new CellAlignment();
                            subscribedSKUsWS[col, row].Format.Alignment.WrapText = true;
                            subscribedSKUsWS[col, row].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                            tmax = subscribedSKUsWS[col, row].Value.Length;
                        }
                        if (col == 7 && subscribedSKUsWS[col, row].Value.Length > maxWidth && subscribedSKUsWS[col, row].Value.Length > tmax)
                        {
                            subscribedSKUsWS[col, row].Format.ApplyAlignment = true;
                            subscribedSKUsWS[col, row].Format.Alignment = new CellAlignment();
                            subscribedSKUsWS[col, row].Format.Alignment.WrapText = true;
                            tmax = subscribedSKUsWS[col, row].Value.Length;
                        }
                    }
                }

                // Same sizing rule as the other sheets: widths over maxWidth are clamped, and the
                // rest get 7 units of padding.
                current_col = 0;
                foreach (int width in columnWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = current_col + 1;
                    col.LastColumn = current_col + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    subscribedSKUsWS.Columns.Add(col);
                    current_col++;
                }

                // Heights go to the sheet's Rows collection in enumeration order, header first, at
                // 15 height units per counted line. A row listing three service plans gets 45.
                current_row = 0;
                            
                foreach(Row row in subscribedSKUsWS.Rows)
                {
                    row.Height = rowHeights[current_row] * 15;
                    row.HasCustomHeight = true;
                    current_row++;
                }
                // Here current_row holds the number of rows enumerated rather than one past the
                // last row. With a header and N data rows the range ends at row N + 1.
                subscribedSKUsWS.AutoFilter = new AutoFilter("A1:H" + current_row.ToString());
            }
            else
            {
                subscribedSKUsWS = new Worksheet();
                subscribedSKUsWS.Name = IL8N.IL8NHelper._getstring(category, "S471", "Azure AD Subscribed SKUs");
                subscribedSKUsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S56", "Subscribed SKUs") + IL8N.IL8NHelper._getstring(reportName, "S103", " Table is not available."));
                subscribedSKUsWS[1, 1].Format = new CellFormat();
                subscribedSKUsWS[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(subscribedSKUsWS);

        }
        /// <summary>
        /// Adds the cloud-only group sheet with seven columns, filled from seven keyed dictionaries
        /// through the same row-alignment scheme as the service-plan sheet. Widths are tracked
        /// while values are written, not during styling.
        /// </summary>
        public static void CloudGroupsCloudOnly(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData)
        {
            string reportName = "Azure AD Assessment Excel Export";
            Worksheet cloudOnlyGroupsWS = new Worksheet();
            cloudOnlyGroupsWS.Name = IL8N.IL8NHelper._getstring(category, "S472", "Groups - Cloud Only");

            cloudOnlyGroupsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S66", "Display Name "));
            cloudOnlyGroupsWS[2, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S67", "Description"));
            cloudOnlyGroupsWS[3, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S68", "Mail"));
            cloudOnlyGroupsWS[4, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S69", "Mail Enabled"));
            cloudOnlyGroupsWS[5, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S70", "Mail Nickname"));
            cloudOnlyGroupsWS[6, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S71", "Security Enabled"));
            cloudOnlyGroupsWS[7, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S72", "Visibility"));

            int totalColumns = 7;
            int[] columnWidths = new int[totalColumns];
            Dictionary<string, string>[] tableColumns = new Dictionary<string, string>[totalColumns];
            for (int i = 1; i <= totalColumns; i++)
            {
                columnWidths[i - 1] = cloudOnlyGroupsWS[i, 1].Value.Length;
                tableColumns[i - 1] = new Dictionary<string, string>();
                cloudOnlyGroupsWS[i, 1].Format = _formatHeader;
            }

            MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref tableColumns[0], ref tableColumns[1], ref tableColumns[2], ref tableColumns[3], ref tableColumns[4], ref tableColumns[5], ref tableColumns[6]);

            bool doesTableExist = true;

            // The sheet counts as missing only when all seven dictionaries are empty.
            if (tableColumns[0].Count == 0 && tableColumns[1].Count == 0 && tableColumns[2].Count == 0 && tableColumns[3].Count == 0 && tableColumns[4].Count == 0 && tableColumns[5].Count == 0 && tableColumns[6].Count == 0)
            {
                doesTableExist = false;
            }
            if (doesTableExist)
            {
                Dictionary<string, int> columns = new Dictionary<string, int>();
                int current_col = 1;
                int current_row = 2;
                foreach (Dictionary<string, string> bData in tableColumns)
                {
                    current_row = 2;
                    // Row placement follows the shared key-to-row map, with the counter reset to 2
                    // for each column.
                    foreach (KeyValuePair<string, string> rowData in bData)
                    {
                        int columnIndex = 0;
                        if (columns.TryGetValue(rowData.Key, out columnIndex))
                        {
                            cloudOnlyGroupsWS[current_col, columnIndex] = new Cell(rowData.Value);
                            // Widths grow from the written value in both branches, so a reused row
                            // and a new row affect the width equally.
                            if (columnWidths[current_col - 1] < rowData.Value.Length) columnWidths[current_col - 1] = rowData.Value.Length;
                        }
                        else
                        {
                            columns.Add(rowData.Key, current_row);
                            cloudOnlyGroupsWS[current_col, current_row] = new Cell(rowData.Value);
                            if (columnWidths[current_col - 1] < rowData.Value.Length) columnWidths[current_col - 1] = rowData.Value.Length;
                        }
                        current_row++;
                    }
                    current_col++;
                }
                double maxWidth = 105;

                // Rows 2 to current_row - 1 get banding and wrapping, with the bound taken from
                // the last column's dictionary. Missing positions are filled with empty cells
                // first.
                for (int row = 2; row < current_row; row++)
                {
                    int tmax = 0;
                    for (int col = 1; col < current_col; col++)
                    {
                        if (cloudOnlyGroupsWS[col, row] == null) cloudOnlyGroupsWS[col, row] = new Cell("");
                        if (row % 2 == 0)
                        {
                            cloudOnlyGroupsWS[col, row].Format = _formatAlt;
                        }
                        else
                        {
                            cloudOnlyGroupsWS[col, row].Format = _formatLeft;
                        }
                        if (cloudOnlyGroupsWS[col, row].Value.Length > maxWidth && cloudOnlyGroupsWS[col, row].Value.Length > tmax)
                        {
                            cloudOnlyGroupsWS[col, row].Format.ApplyAlignment = true;
                            cloudOnlyGroupsWS[col, row].Format.Alignment = new CellAlignment();
                            cloudOnlyGroupsWS[col, row].Format.Alignment.WrapText = true;
                            tmax = cloudOnlyGroupsWS[col, row].Value.Length;
                        }
                    }
                }
                // The range covers headers A to G and ends at current_row, one past the last row
                // placed for the seventh column.
                cloudOnlyGroupsWS.AutoFilter = new AutoFilter("A1:G" + current_row.ToString());
                current_col = 0;
                foreach (int width in columnWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = current_col + 1;
                    col.LastColumn = current_col + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    cloudOnlyGroupsWS.Columns.Add(col);
                    current_col++;
                }

            }
            else
            {
                cloudOnlyGroupsWS = new Worksheet();
                // The fallback sheet takes its name and message prefix from the S65 entry of the
                // report section.
                cloudOnlyGroupsWS.Name = IL8N.IL8NHelper._getstring(reportName, "S65", "Groups - Cloud Only");
                cloudOnlyGroupsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S65", "Groups - Cloud Only") + IL8N.IL8NHelper._getstring(reportName, "S103", " Table is not available."));
                cloudOnlyGroupsWS[1, 1].Format = new CellFormat();
                cloudOnlyGroupsWS[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(cloudOnlyGroupsWS);

        }

        /// <summary>
        /// Adds the on-premise synced group sheet. Ten dictionaries are filled through
        /// PopulateGroupsOnPremiseSyncTable, and index 7 is skipped during layout. The other nine
        /// map in order onto the nine headers: indices 0 to 6 to columns 1 to 7, index 8 to "Sync
        /// Enabled" and index 9 to "Last Synced". reportStyle formats the last-synced values.
        /// </summary>
        public static void CloudGroupsOnPremiseSynced(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, NetworkAssessment.style.IReportStyle reportStyle)
        {
            string reportName = "Azure AD Assessment Excel Export";
            Worksheet onPremSyncedGroupsWS = new Worksheet();
            onPremSyncedGroupsWS.Name = IL8N.IL8NHelper._getstring(category, "S473", "Groups - On Premise Synced");

            onPremSyncedGroupsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S74", "Display Name"));
            onPremSyncedGroupsWS[2, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S75", "Description"));
            onPremSyncedGroupsWS[3, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S76", "Mail"));
            onPremSyncedGroupsWS[4, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S77", "Mail Enabled"));
            onPremSyncedGroupsWS[5, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S78", "Mail Nickname"));
            onPremSyncedGroupsWS[6, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S79", "Security Enabled"));
            onPremSyncedGroupsWS[7, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S80", "On Premise Domain (NetBIOS Name)"));
            onPremSyncedGroupsWS[8, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S81", "Sync Enabled"));
            onPremSyncedGroupsWS[9, 1] = new Cell(IL8N.IL8NHelper._getstring(reportName, "S82", "Last Synced"));

            int totalColumns = 9;
            int[] columnWidths = new int[totalColumns];
            // Ten dictionaries serve nine headers, so the loop allocates nine and the tenth is
            // created separately just below.
            Dictionary<string, string>[] tableColumns = new Dictionary<string, string>[10];
            for (int i = 1; i <= totalColumns; i++)
            {
                columnWidths[i - 1] = onPremSyncedGroupsWS[i, 1].Value.Length;
                onPremSyncedGroupsWS[i, 1].Format = _formatHeader;
                tableColumns[i - 1] = new Dictionary<string, string>();
            }
            tableColumns[9] = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref tableColumns[0], ref tableColumns[1], ref tableColumns[2],
                ref tableColumns[3], ref tableColumns[4], ref tableColumns[5], ref tableColumns[6],
                ref tableColumns[7], ref tableColumns[8], ref tableColumns[9]);

            bool doesTableExist = true;

            // Every dictionary, including index 7, counts toward the check that decides whether
            // the sheet has data.
            if (tableColumns[0].Count == 0 && tableColumns[1].Count == 0 && tableColumns[2].Count == 0 && tableColumns[3].Count == 0 && tableColumns[4].Count == 0 && tableColumns[5].Count == 0 && tableColumns[6].Count == 0 && tableColumns[7].Count == 0 && tableColumns[8].Count == 0 && tableColumns[9].Count == 0)
            {
                doesTableExist = false;
            }
            if (doesTableExist)
            {
                Dictionary<string, int> columns = new Dictionary<string, int>();
                int current_col = 1;
                int current_row = 2;
                for (int i = 0; i < 10; i++)
                {
                    current_row = 2;
                    // current_col advances only for dictionaries that are written, which keeps the
                    // worksheet columns contiguous despite the skipped index.
                    if (i != 7)//excluding on prem sync data
                    {
                        foreach (KeyValuePair<string, string> rowData in tableColumns[i])
                        {
                            int columnIndex = 0;
                            if (columns.TryGetValue(rowData.Key, out columnIndex))
                            {
                                // Values in the column whose header cell reads "Last Synced" are
                                // converted with reportStyle.GetDateFormattedWithTimeZone. The
                                // width check below measures the unconverted value.
                                if (onPremSyncedGroupsWS[current_col, 1].Value == "Last Synced")
                                {
                                    onPremSyncedGroupsWS[current_col, columnIndex] = new Cell(reportStyle.GetDateFormattedWithTimeZone(rowData.Value));
                                }
                                else
                                    onPremSyncedGroupsWS[current_col, columnIndex] = new Cell(rowData.Value);
                                    
                                if (columnWidths[current_col - 1] < rowData.Value.Length) columnWidths[current_col - 1] = rowData.Value.Length;
                            }
                            else
                            {
                                columns.Add(rowData.Key, current_row);
                                if (onPremSyncedGroupsWS[current_col, 1].Value == "Last Synced")
                                {
                                    onPremSyncedGroupsWS[current_col, current_row] = new Cell(reportStyle.GetDateFormattedWithTimeZone(rowData.Value));
                                }
                                else
                                    onPremSyncedGroupsWS[current_col, current_row] = new Cell(rowData.Value);
                                
                                if (columnWidths[current_col - 1] < rowData.Value.Length) columnWidths[current_col - 1] = rowData.Value.Length;
                            }
                            // As on the other sheets, current_row ends at 2 plus the entry count
                            // of the last written dictionary, index 9, and it bounds the styling
                            // pass.
                            current_row++;
                        }
                        current_col++;
                    }                    
                }
                double maxWidth = 105;

                // Styling covers the nine written columns. Empty positions get blank cells, then
                // rows are banded and long cells wrapped by the per-row tmax rule.
                for (int row = 2; row < current_row; row++)
                {
                    int tmax = 0;
                    for (int col = 1; col < current_col; col++)
                    {
                        if (onPremSyncedGroupsWS[col, row] == null) onPremSyncedGroupsWS[col, row] = new Cell("");
                        if (row % 2 == 0)
                        {
                            onPremSyncedGroupsWS[col, row].Format = _formatAlt;
                        } 
                        else onPremSyncedGroupsWS[col, row].Format = _formatLeft;

                        if (onPremSyncedGroupsWS[col, row].Value.Length > maxWidth && onPremSyncedGroupsWS[col, row].Value.Length > tmax)
                        {
                            onPremSyncedGroupsWS[col, row].Format.ApplyAlignment = true;
                            onPremSyncedGroupsWS[col, row].Format.Alignment = new CellAlignment();
                            onPremSyncedGroupsWS[col, row].Format.Alignment.WrapText = true;
                            tmax = onPremSyncedGroupsWS[col, row].Value.Length;
                        }
                    }
                }
                // Nine widths are sized with the shared rule: clamped at maxWidth, otherwise
                // padded by 7.
                current_col = 0;
                foreach (int width in columnWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = current_col + 1;
                    col.LastColumn = current_col + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    onPremSyncedGroupsWS.Columns.Add(col);
                    current_col++;
                }
                onPremSyncedGroupsWS.AutoFilter = new AutoFilter("A1:I" + current_row.ToString());
            }
            else
            {
                // The fallback sheet's name and message come from the S73 entry under the
                // class-wide category, with the "not available" suffix from the report section.
                onPremSyncedGroupsWS = new Worksheet();
                onPremSyncedGroupsWS.Name = IL8N.IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced");
                onPremSyncedGroupsWS[1, 1] = new Cell(IL8N.IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced") + IL8N.IL8NHelper._getstring(reportName, "S103", " Table is not available."));
                onPremSyncedGroupsWS[1, 1].Format = new CellFormat();
                onPremSyncedGroupsWS[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(onPremSyncedGroupsWS);

        }
    }
}
