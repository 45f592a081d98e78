/*
 * Builds one Excel worksheet per cloud directory table (applications, web URLs, organization
 * contacts, proxy addresses and service plans) and appends each to the workbook it is given, so
 * the order of calls sets the order of the sheets. Each method writes localized headers in row 1
 * and pulls data from a helper, usually as parallel dictionaries whose keys line up one entity's
 * values on one row. It then bands the data rows, wraps very long cells, sizes the columns with a
 * cap of 105 and sets an autofilter. When a table has no data, the sheet is replaced by a
 * single-cell "not available" message. The methods share the class-level category value and the
 * _formatHeader, _formatAlt, _formatLeft and _fontMissingContent styles.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using System;
using System.Collections.Generic;
using System.Linq;
using Data = NetworkAssessment.SQLite.Data;

using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class FullDetailExcelReport
    {
        // Cloud
        public static void CloudApplications(Workbook book, CloudData cloudData, string[] savedServices)
        {
            // Base is the localization group for headers and messages; the sheet name is looked up
            // under the class-level category instead.
            string Base = "Azure AD Assessment Excel Export";

            Worksheet ws = new Worksheet();
            // The sheet name is set here and set again in the empty-data branch, because that
            // branch builds a fresh Worksheet.
            ws.Name = IL8N.IL8NHelper._getstring(category, "S466", "Azure AD Applications");

            // The indexer takes the column first and the row second, so these four calls fill
            // columns A to D of row 1.
            ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S31", "Display Names"));
            ws[2, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S32", "App ID"));
            ws[3, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S33", "Sign In Audience"));
            ws[4, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S34", "Is Fallback Public Client"));

            int count = 4;
            // widths keeps the longest text length seen in each column; it is seeded from the
            // headers and later turned into column widths.
            int[] widths = new int[count];

            // Add headers
            for (int c = 1; c <= count; ++c)
            {
                // Seeding from the header length keeps a column at least as wide as its header; a
                // header reading "App ID" seeds 6.
                widths[c - 1] = ws[c, 1].Value.Length;
                ws[c, 1].Format = _formatHeader;
            }

            // Get data
            Dictionary<string, string>[] applicationInfo = new Dictionary<string, string>[7];
            // Every slot gets an empty dictionary before the ref call, so the emptiness test below
            // can read Count on each one.
            for (int i = 0; i < 7; i++) applicationInfo[i] = new Dictionary<string, string>();

            Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> homepages = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
            Dictionary<string, string> getLaster0Dict = new Dictionary<string, string>();
            // The helper fills the seven dictionaries, homepages and getLaster0Dict through ref
            // arguments; the dictionary keys are used below to place each entity's values on a
            // single row.
            MicrosoftCloudReportHelperNA.PopulateApplicationsTable(cloudData, savedServices, ref applicationInfo[0], ref applicationInfo[1], ref applicationInfo[2],
                ref applicationInfo[3], ref applicationInfo[4], ref applicationInfo[5], ref applicationInfo[6], ref homepages, ref getLaster0Dict, false);

            // Despite its name, the flag checks no size limit: it turns false only when homepages
            // and all seven dictionaries are empty, and false leads to the not-available sheet.
            bool withinExcelLimits = true;
            if (homepages.Count == 0 &&
                applicationInfo[0].Count == 0 && applicationInfo[1].Count == 0 && applicationInfo[2].Count == 0 && applicationInfo[3].Count == 0
                && applicationInfo[4].Count == 0 && applicationInfo[5].Count == 0 && applicationInfo[6].Count == 0)
            {
                withinExcelLimits = false;            
            }

            // 105 is both the column width cap and the text length above which a cell is set to
            // wrap.
            double maxWidth = 105d;
            if (withinExcelLimits)
            {
                // Dictionaries 0, 1, 4 and 5 become columns A to D in this order; slots 2, 3 and 6
                // only take part in the emptiness test above.
                Dictionary<string, string>[] orderedDicstoConcatenate = new Dictionary<string, string>[] { applicationInfo[0], applicationInfo[1],
                    applicationInfo[4], applicationInfo[5] };

                // Maps each key to the row where its first value was written, so later columns put
                // that key's value on the same row.
                Dictionary<string, int> row1_IDtoIndex = new Dictionary<string, int>();
                int row1 = 1;
                // row1 is the column number (the first indexer argument) and row is the row
                // number.
                int row = 2;
                int idx;
                foreach (Dictionary<string, string> dict in orderedDicstoConcatenate)
                {
                    // row restarts at 2 for every column so each column begins directly under the
                    // header.
                    row = 2;
                    idx = 0;
                    foreach (KeyValuePair<string, string> app in dict)
                    {
                        // A key that appeared in an earlier column reuses its recorded row;
                        // otherwise the current row is recorded. Example: if key k went to row 2
                        // in column A, its value in column B also goes to row 2, even if k is the
                        // third entry of that dictionary.
                        if (row1_IDtoIndex.TryGetValue(app.Key, out idx))
                        {
                            ws[row1, idx] = new Cell(app.Value);
                        }
                        else
                        {
                            row1_IDtoIndex.Add(app.Key, row);
                            ws[row1, row] = new Cell(app.Value);
                        }
                        // row advances for every entry, matched keys included, so a new key takes
                        // the row that matches its position in the current dictionary.
                        row++;
                    }
                    // After the loop, row1 is 5 (one past column D) and row is 2 plus the entry
                    // count of the last dictionary; these two values bound the styling pass below.
                    row1++;
                }

                // Add styling and properly size cell widths
                for (int i = 2; i < row; i++)
                {
                    // Within one row, a cell wraps only if it is longer than 105 and longer than
                    // any cell already wrapped in that row; with lengths 120 then 110, only the
                    // 120-character cell wraps.
                    int wrappedCellMax = 0;
                    for (int j = 1; j < row1; j++)
                    {
                        // Gaps left by the key alignment get empty cells, so a format can be
                        // assigned and Value.Length can be read without a null cell.
                        if (ws[j, i] == null) ws[j, i] = new Cell("");

                        // Even rows get _formatAlt and odd rows _formatLeft, so banding starts
                        // with the first data row, row 2.
                        if (i % 2 == 0)
                        {
                            ws[j, i].Format = _formatAlt;
                        }
                        else
                        {
                            ws[j, i].Format = _formatLeft;
                        }

                        if (ws[j, i].Value.Length > widths[j - 1]) widths[j - 1] = ws[j, i].Value.Length;
                        if (ws[j, i].Value.Length > maxWidth && ws[j, i].Value.Length > wrappedCellMax)
                        {
                            // Wrapping is switched on for the format object this cell now refers
                            // to.
                            ws[j, i].Format.ApplyAlignment = true;
                            ws[j, i].Format.Alignment = new CellAlignment();
                            ws[j, i].Format.Alignment.WrapText = true;
                            wrappedCellMax = ws[j, i].Value.Length;
                        }
                    }
                }

                // row1 is reused as a zero-based column counter for the column definitions.
                row1 = 0;
                foreach (int width in widths)
                {
                    Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();
                    col.FirstColumn = row1 + 1;
                    col.LastColumn = row1 + 1;
                    // Widths above 105 are capped and the rest get 7 extra units of padding: a
                    // longest value of 30 gives 37, while 200 gives 105, and exactly 105 gives
                    // 112.
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    ws.Columns.Add(col);
                    row1++;
                }

                // row is one past the last data row, so data in rows 2 to 4 gives the range
                // "A1:D5".
                ws.AutoFilter = new AutoFilter("A1:D" + row.ToString());
            }
            else
            {
                // A fresh worksheet drops the header cells written above, leaving only the message
                // in A1.
                ws = new Worksheet();
                ws.Name = IL8N.IL8NHelper._getstring(category, "S466", "Azure AD Applications");

                // The message joins the table label and the shared S103 suffix.
                ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S30", "Applications") + IL8N.IL8NHelper._getstring(Base, "S103", " Table is not available."));
                ws[1, 1].Format = new CellFormat();
                ws[1, 1].Format.Font = _fontMissingContent;
            }

            // Add worksheet to workbook
            book.Sheets.Add(ws);            
        }        
        /// <summary>
        /// Writes one row per entry of the first URL dictionary, with its home page, redirect and
        /// logout values, and keeps only rows that have at least one non-empty URL.
        /// </summary>
        public static void CloudWebURLs(Workbook book, CloudData cloudData)
        {
            string Base = "Azure AD Assessment Excel Export";

            Worksheet ws = new Worksheet();
            ws.Name = IL8N.IL8NHelper._getstring(category, "S467", "Azure AD Web URLs");

            ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S36", "Application"));
            ws[2, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S37", "Home Page URL"));
            ws[3, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S38", "Redirect URIs"));
            ws[4, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S39", "Logout URL"));

            int count = 4;
            int[] widths = new int[count];

            // Add headers
            Dictionary<string, string>[] urls = new Dictionary<string, string>[4];
            // Besides styling the headers, this loop creates the four URL dictionaries that the
            // ref call fills next.
            for (int c = 1; c <= count; ++c)
            {
                ws[c, 1].Format = _formatHeader;
                widths[c - 1] = ws[c, 1].Value.Length;

                urls[c - 1] = new Dictionary<string, string>();
            }

            // Get data
            MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref urls[0], ref urls[1], ref urls[2], ref urls[3]);

            // False only when all four dictionaries are empty; this alone does not ensure that any
            // URL text exists.
            bool withinExcelLimits = true;
            if (urls[0].Count == 0 &&
                urls[1].Count == 0 && urls[2].Count == 0 && urls[3].Count == 0)
            {
                withinExcelLimits = false;
            }

            // Do they all have at least one thing in them?
            bool atLeastOneNotEmpty = false;
            // The loop starts at 1 and skips urls[0], which holds names; the sheet is built only
            // if some URL column has a non-empty value.
            for (int i = 1; i < urls.Length; i++)
            {
                foreach (string url in urls[i].Values)
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        atLeastOneNotEmpty = true;
                    }
                }
            }

            if (withinExcelLimits && atLeastOneNotEmpty)
            {
                Dictionary<string, int> row1_IDtoIndex = new Dictionary<string, int>();
                int row1 = 1;
                int row = 2;
                int idx;

                Independentsoft.Office.Spreadsheet.Row wsrow;
                // Each entry's key is used to look up the URL dictionaries, and its value is shown
                // in column A.
                foreach (KeyValuePair<string, string> idAndName in urls[0]) // Assume name and id are the same.
                {
                    // The row is built in memory and appended to the sheet only if it carries a
                    // URL.
                    wsrow = new Independentsoft.Office.Spreadsheet.Row();
                    wsrow.Cells.Add(new Cell(idAndName.Value));

                    idx = 0;
                    // row1 restarts at 2 and advances once per URL dictionary, ending at 5, which
                    // bounds the columns the styling pass visits.
                    row1 = 2;

                    bool colHasData = false;
                    String getretVal = "";
                    for (int grv = 1; grv < urls.Length; grv++)
                    {
                        // A missing key leaves getretVal null, which IsNullOrEmpty treats like an
                        // empty value, so an empty cell is written.
                        urls[grv].TryGetValue(idAndName.Key, out getretVal);

                        if (!string.IsNullOrEmpty(getretVal))
                        {
                            wsrow.Cells.Add(new Cell(getretVal));
                            colHasData = true;
                        }
                        else
                        {
                            wsrow.Cells.Add(new Cell(""));
                        }
                        row1++;
                    }

                    // Rows with no URL at all are skipped, and row counts only the appended rows,
                    // starting at 2 under the header.
                    if (colHasData)
                    {
                        ws.Rows.Add(wsrow);
                        row++;
                    }
                }

                // Add styling and properly size cell widths
                double maxWidth = 105d;
                // If urls[0] is empty the loop above never runs, so row1 stays 1 and row stays 2.
                // The styling pass then does nothing and the filter becomes "A1:D2".
                for (int i = 2; i < row; i++)
                {
                    int wrappedCellMax = 0;
                    for (int j = 1; j < row1; j++)
                    {
                        if (ws[j, i] == null) ws[j, i] = new Cell("");

                        if (i % 2 == 0)
                        {
                            ws[j, i].Format = _formatAlt;
                        }
                        else
                        {
                            ws[j, i].Format = _formatLeft;
                        }

                        if (ws[j, i].Value.Length > widths[j - 1]) widths[j - 1] = ws[j, i].Value.Length;
                        if (ws[j, i].Value.Length > maxWidth && ws[j, i].Value.Length > wrappedCellMax)
                        {
                            ws[j, i].Format.ApplyAlignment = true;
                            ws[j, i].Format.Alignment = new CellAlignment();
                            ws[j, i].Format.Alignment.WrapText = true;
                            wrappedCellMax = ws[j, i].Value.Length;
                        }
                    }
                }

                row1 = 0;
                foreach (int width in widths)
                {
                    Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();
                    col.FirstColumn = row1 + 1;
                    col.LastColumn = row1 + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    ws.Columns.Add(col);
                    row1++;
                }

                // The filter covers columns A to D, down to one past the last appended row.
                ws.AutoFilter = new AutoFilter("A1:D" + row.ToString());
            }
            else
            {
                // The fallback also covers the case where the dictionaries hold entries but every
                // URL value is empty.
                ws = new Worksheet();
                ws.Name = IL8N.IL8NHelper._getstring(category, "S467", "Azure AD Web URLs");

                ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S35", "Web URLs") + IL8N.IL8NHelper._getstring(Base, "S103", " Table is not available."));
                ws[1, 1].Format = new CellFormat();
                ws[1, 1].Format.Font = _fontMissingContent;
            }

            // Add worksheet to workbook
            book.Sheets.Add(ws);
        }
        /// <summary>
        /// Writes five columns of contact details, taken from five dictionaries in array order,
        /// using the same key-to-row alignment as the applications sheet.
        /// </summary>
        public static void CloudOrganizationContacts(Workbook book, CloudData cloudData)
        {
            string Base = "Azure AD Assessment Excel Export";

            Worksheet ws = new Worksheet();
            ws.Name = IL8N.IL8NHelper._getstring(category, "S468", "Azure AD Organization Contacts");

            ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S41", "Display Name"));
            ws[2, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S42", "Mail"));
            ws[3, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S43", "Mail Nickname"));
            ws[4, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S44", "Given Name"));
            ws[5, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S45", "Surname"));

            int count = 5;
            // The five dictionaries are created in the header loop below, before the ref call
            // fills them.
            Dictionary<string, string>[] orgContacts = new Dictionary<string, string>[count];
            int[] widths = new int[count];

            // Add headers
            for (int c = 1; c <= count; ++c)
            {
                widths[c - 1] = ws[c, 1].Value.Length;
                ws[c, 1].Format = _formatHeader;
                orgContacts[c - 1] = new Dictionary<string, string>();
            }

            // Populate table
            MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(cloudData, ref orgContacts[0], ref orgContacts[1], ref orgContacts[2],
                ref orgContacts[3], ref orgContacts[4]);

            // False only when all five dictionaries are empty, which selects the not-available
            // sheet.
            bool withinExcelLimits = true;
            if (orgContacts[0].Count == 0 && orgContacts[1].Count == 0 &&
                orgContacts[2].Count == 0 && orgContacts[3].Count == 0 && orgContacts[4].Count == 0)
            {
                withinExcelLimits = false;
            }

            if (withinExcelLimits)
            {
                Dictionary<string, int> row1_IDtoIndex = new Dictionary<string, int>();
                int row1 = 1;
                int row = 2;
                int idx;
                // Every dictionary in the array becomes one column, A to E, in array order.
                foreach (Dictionary<string, string> dict in orgContacts)
                {
                    row = 2;
                    idx = 0;
                    foreach (KeyValuePair<string, string> contact in dict)
                    {
                        // A known key writes to its recorded row; a new key claims the current
                        // row, as in the applications sheet.
                        if (row1_IDtoIndex.TryGetValue(contact.Key, out idx))
                        {
                            ws[row1, idx] = new Cell(contact.Value);
                        }
                        else
                        {
                            row1_IDtoIndex.Add(contact.Key, row);
                            ws[row1, row] = new Cell(contact.Value);                            
                        }
                        row++;                        
                    }
                    // After the last dictionary, row1 is 6, so the styling pass visits columns 1
                    // to 5.
                    row1++;
                }

                // Add styling and properly size cell widths
                double maxWidth = 105d;
                for (int i = 2; i < row; i++)
                {
                    int wrappedCellMax = 0;
                    for (int j = 1; j < row1; j++)
                    {
                        if (ws[j, i] == null) ws[j, i] = new Cell("");

                        if (i % 2 == 0)
                        {
                            ws[j, i].Format = _formatAlt;
                        }
                        else
                        {
                            ws[j, i].Format = _formatLeft;
                        }

                        // The widest value per column, header included, feeds the width
                        // calculation below.
                        if (ws[j, i].Value.Length > widths[j - 1])
                        {
                            widths[j - 1] = ws[j, i].Value.Length;
                        }
                        if (ws[j, i].Value.Length > maxWidth && ws[j, i].Value.Length > wrappedCellMax)
                        {
                            ws[j, i].Format.ApplyAlignment = true;
                            ws[j, i].Format.Alignment = new CellAlignment();
                            ws[j, i].Format.Alignment.WrapText = true;
                            wrappedCellMax = ws[j, i].Value.Length;
                        }
                    }
                }                

                row1 = 0;
                foreach (int width in widths)
                {
                    Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();
                    col.FirstColumn = row1 + 1;
                    col.LastColumn = row1 + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    ws.Columns.Add(col);
                    row1++;
                }

                // The filter spans columns A to E, down to one past the last data row.
                ws.AutoFilter = new AutoFilter("A1:E" + row.ToString());
            }
            else
            {
                ws = new Worksheet();
                ws.Name = IL8N.IL8NHelper._getstring(category, "S468", "Azure AD Organization Contacts");

                ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S40", "Organization Contacts") + IL8N.IL8NHelper._getstring(Base, "S103", " Table is not available."));
                ws[1, 1].Format = new CellFormat();
                ws[1, 1].Format.Font = _fontMissingContent;
            }

            // Add worksheet to workbook
            book.Sheets.Add(ws);
        }
        /// <summary>
        /// Writes proxy address rows from a list of string lists, sorted by their first and then
        /// their second value, one value per column.
        /// </summary>
        public static void CloudProxyAddresses(Workbook book, CloudData cloudData)
        {
            string Base = "Azure AD Assessment Excel Export";

            Worksheet ws = new Worksheet();
            ws.Name = IL8N.IL8NHelper._getstring(category, "S469", "Azure AD Proxy Addresses");

            ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S47", "Label"));
            ws[2, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S48", "Display Name"));
            ws[3, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S49", "Description"));
            ws[4, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S50", "Mail"));
            ws[5, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S51", "Proxy Addresses"));

            int count = 5;
            int[] widths = new int[count];

            // Add headers
            for (int c = 1; c <= count; ++c)
            {
                widths[c - 1] = ws[c, 1].Value.Length;
                ws[c, 1].Format = _formatHeader;
            }

            //Get data
            List<List<string>> proxyAddressData = AzureADAssessmentExcel.populateProxyAddressData(cloudData);
            // The sort reads list[0] and list[1], so every inner list needs at least two values
            // once the list is non-empty.
            if (proxyAddressData != null)
            {
                if(proxyAddressData.Count > 0)
                    proxyAddressData = proxyAddressData.OrderBy(list => list[0]).ThenBy(list => list[1]).ToList();
            }

            // Add rows
            int col = 1, row = 2;
            // Only a null result gives the not-available sheet; an empty list leads to a
            // header-only sheet with the filter "A1:E2".
            if (proxyAddressData != null)
            {
                foreach (List<string> rowVals in proxyAddressData)
                {
                    // Values are written left to right, starting in column A for each row.
                    col = 1;
                    foreach (string val in rowVals)
                    {
                        ws[col, row] = new Cell(val);
                        // Widths are updated while writing, so the styling pass below does not
                        // touch them. Each value must be non-null, and a row may hold at most five
                        // values because widths has five slots.
                        if (widths[col - 1] < val.Length) widths[col - 1] = val.Length;
                        col++;
                    }
                    row++;
                }

                // Add styling and properly size cell widths
                double maxWidth = 105d;
                for (int i = 2; i < row; i++)
                {
                    int wrappedCellMax = 0;
                    // col still holds one past the value count of the last row written, and that
                    // count bounds the columns styled in every row.
                    for (int j = 1; j < col; j++)
                    {
                        if (ws[j, i] == null) ws[j, i] = new Cell("");

                        if (i % 2 == 0)
                        {
                            ws[j, i].Format = _formatAlt;
                        }
                        else
                        {
                            ws[j, i].Format = _formatLeft;
                        }

                        if (ws[j, i].Value.Length > maxWidth && ws[j, i].Value.Length > wrappedCellMax)
                        {
                            ws[j, i].Format.ApplyAlignment = true;
                            ws[j, i].Format.Alignment = new CellAlignment();
                            ws[j, i].Format.Alignment.WrapText = true;
                            wrappedCellMax = ws[j, i].Value.Length;
                        }
                    }
                }

                // col is reused as a zero-based column counter for the column definitions.
                col = 0;
                foreach (int width in widths)
                {
                    Independentsoft.Office.Spreadsheet.Column column = new Independentsoft.Office.Spreadsheet.Column();
                    column.FirstColumn = col + 1;
                    column.LastColumn = col + 1;
                    if (width > maxWidth)
                    {
                        column.Width = maxWidth;
                    }
                    else
                    {
                        // Same sizing rule: 105 or more characters ends at 105 or 112, and shorter
                        // text gets 7 units of padding.
                        column.Width = width + 7;
                    }
                    ws.Columns.Add(column);
                    col++;
                }

                // The filter spans A to E; row is one past the last row written.
                ws.AutoFilter = new AutoFilter("A1:E" + row.ToString());
            }
            else
            {
                ws = new Worksheet();
                ws.Name = IL8N.IL8NHelper._getstring(category, "S469", "Azure AD Proxy Addresses");

                ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S46", "Proxy Addresses") + IL8N.IL8NHelper._getstring(Base, "S103", " Table is not available."));
                ws[1, 1].Format = new CellFormat();
                ws[1, 1].Format.Font = _fontMissingContent;
            }

            // Add worksheet to workbook
            book.Sheets.Add(ws);
        }
        /// <summary>
        /// Writes three columns of service plan data from three dictionaries, aligned by key in the
        /// same way as the applications sheet.
        /// </summary>
        public static void CloudServicePlans(Workbook book, CloudData cloudData)
        {
            string Base = "Azure AD Assessment Excel Export";

            Worksheet ws = new Worksheet();
            ws.Name = IL8N.IL8NHelper._getstring(category, "S470", "Azure AD Service Plans");

            ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S53", "Service Plan Name"));
            ws[2, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S54", "Provisioning Status"));
            ws[3, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S55", "Applies To"));

            int count = 3;
            int[] widths = new int[count];

            // Add headers
            Dictionary<string, string>[] servicePlans = new Dictionary<string, string>[count];
            for (int c = 1; c <= count; ++c)
            {
                widths[c - 1] = ws[c, 1].Value.Length;
                ws[c, 1].Format = _formatHeader;
                servicePlans[c-1] = new Dictionary<string, string>();
            }

            // The key-to-row map is created before the data is fetched; only the filled branch
            // uses it.
            Dictionary<string, int> row1_IDtoIndex = new Dictionary<string, int>();

            // Get data
            MicrosoftCloudReportHelperNA.PopulateServicePlansTable(cloudData, ref servicePlans[0], ref servicePlans[1], ref servicePlans[2]);

            bool withinExcelLimits = true;
            // False only when all three dictionaries are empty.
            if (servicePlans[0].Count == 0 && servicePlans[1].Count == 0 && servicePlans[2].Count == 0)
            {
                withinExcelLimits = false;
            }

            if (withinExcelLimits)
            {
                int row1 = 1;
                int row = 2;
                int idx;
                // The dictionaries become columns A to C in array order, and row restarts at 2 for
                // each one.
                foreach (Dictionary<string, string> dict in servicePlans)
                {
                    row = 2;
                    idx = 0;
                    foreach (KeyValuePair<string, string> spln in dict)
                    {
                        // A repeated key keeps the row where it was first written; a new key is
                        // recorded at the current row.
                        if (row1_IDtoIndex.TryGetValue(spln.Key, out idx))
                        {
                            ws[row1, idx] = new Cell(spln.Value);
                        }
                        else
                        {
                            row1_IDtoIndex.Add(spln.Key, row);
                            ws[row1, row] = new Cell(spln.Value);
                        }
                        row++;
                    }
                    // After the loop, row1 is 4, which limits the styling pass to columns 1 to 3.
                    row1++;
                }

                // Add styling and properly size cell widths
                double maxWidth = 105d;
                for (int i = 2; i < row; i++)
                {
                    int wrappedCellMax = 0;
                    for (int j = 1; j < row1; j++)
                    {
                        if (ws[j, i] == null) ws[j, i] = new Cell("");

                        if (i % 2 == 0)
                        {
                            ws[j, i].Format = _formatAlt;
                        }
                        else
                        {
                            ws[j, i].Format = _formatLeft;
                        }

                        if (ws[j, i].Value.Length > widths[j - 1])
                        {
                            widths[j - 1] = ws[j, i].Value.Length;
                        }

                        // Wrapping applies only past 105 characters, and in a given row only to a
                        // cell longer than any cell already wrapped there.
                        if (ws[j, i].Value.Length > maxWidth && ws[j, i].Value.Length > wrappedCellMax)
                        {
                            ws[j, i].Format.ApplyAlignment = true;
                            ws[j, i].Format.Alignment = new CellAlignment();
                            ws[j, i].Format.Alignment.WrapText = true;
                            wrappedCellMax = ws[j, i].Value.Length;
                        }
                    }
                }

                row1 = 0;
                foreach (int width in widths)
                {
                    Independentsoft.Office.Spreadsheet.Column col = new Independentsoft.Office.Spreadsheet.Column();
                    col.FirstColumn = row1 + 1;
                    col.LastColumn = row1 + 1;
                    if (width > maxWidth)
                    {
                        col.Width = maxWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    ws.Columns.Add(col);
                    row1++;
                }

                // The filter covers columns A to C, down to one past the last row written for the
                // final dictionary.
                ws.AutoFilter = new AutoFilter("A1:C" + row.ToString());
            }
            else
            {
                // The fresh worksheet carries only the not-available message in A1, with the
                // missing-content font.
                ws = new Worksheet();
                ws.Name = IL8N.IL8NHelper._getstring(category, "S470", "Azure AD Service Plans");

                ws[1, 1] = new Cell(IL8N.IL8NHelper._getstring(Base, "S52", "Service Plans") + IL8N.IL8NHelper._getstring(Base, "S103", " Table is not available."));
                ws[1, 1].Format = new CellFormat();
                ws[1, 1].Format.Font = _fontMissingContent;
            }

            // Add worksheet to workbook
            book.Sheets.Add(ws);
        }
    }
}
