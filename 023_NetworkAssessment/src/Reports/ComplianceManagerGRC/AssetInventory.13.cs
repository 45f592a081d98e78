/*
 * Builds five Azure AD worksheets in a spreadsheet workbook: supported services per domain,
 * on-premise sync settings, applications, application web URLs and organization contacts. Each
 * method creates a worksheet named through IL8NHelper with the class-level category and writes
 * localized headers in the first record. It then calls a MicrosoftCloudReportHelperNA populate
 * method that fills dictionaries from the CloudData, writes their values below the headers, bands
 * records with _formatAlt and _formatLeft, wraps over-long text, and sizes columns from the
 * longest text seen, capped at 105. When the helper yields nothing, the sheet is swapped for a
 * fresh one holding only a "not available" message in _fontMissingContent. Every method ends by
 * appending its sheet to the book, so sheet order follows call order.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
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
        /// Writes one record per domain with two field slots: the domain name, and that domain's
        /// services joined by line breaks. Each record's height grows with its service count so
        /// every service line shows.
        /// </summary>
        public static void CloudSupportedServices(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData)
        {
            string section = "Azure AD Assessment Excel Export";
            Worksheet currentWorksheet;
            currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            currentWorksheet.Name = IL8NHelper._getstring(category, "S464", "Azure AD Supported Services");
            currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S17", "Domain"));
            currentWorksheet[2, 1] = new Cell(IL8NHelper._getstring(section, "S25", "Supported Services"));

            // Maps each domain to its list of services; the helper fills it through the ref
            // argument.
            var supportedServices = new Dictionary<string, List<string>>();

            int columnCount = 2;
            // Holds one running maximum text length per field slot. It is seeded with the header
            // lengths so no column ends up narrower than its header text.
            int[] columnMax = new int[columnCount];
            for (int m = 1; m <= columnCount; m++)
            {
                columnMax[m - 1] = currentWorksheet[m, 1].Value.Length;
                currentWorksheet[m, 1].Format = _formatHeader;
            }

            // This one value both caps column widths and decides which cells get word wrap.
            double CellWidthMax = 105; //the max width a column is allowed to be with wordwrap enabled

            MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref supportedServices);

            //fill sheet
            if (supportedServices.Count != 0)
            {
                int row = 1;
                // The header writes put "Domain" at first index 1 and "Supported Services" at
                // first index 2. So in this method, row picks the field slot and column picks the
                // record slot, and records start at 2 below the headers.
                int column = 2; //start with the second column

                // Holds one line count per record slot, read by the height loop below. Index 0 is
                // the header record at one line, and a domain in record slot column uses index
                // column - 1.
                int[] rowHeight = new int[supportedServices.Count + 1];
                rowHeight[0] = 1;//domain

                //go through the domains
                foreach (var item in supportedServices)
                {
                    // Each domain starts again at field slot 1, the domain name.
                    row = 1;

                    string temp = "";
                    int serviceCount = 0;

                    List<string> services = new List<string>();

                    //write domain to sheet
                    currentWorksheet[row, column] = new Cell(item.Key);
                    // Tracks the longest domain name for the width of the first column.
                    if (currentWorksheet[row, column].Value.Length > columnMax[row - 1]) columnMax[row - 1] = currentWorksheet[row, column].Value.Length;
                    // Record parity gives the banding. The first domain sits in slot 2, so it gets
                    // _formatAlt, the next gets _formatLeft, and so on.
                    if (column % 2 == 0)
                    {
                        currentWorksheet[row, column].Format = _formatAlt;
                    }
                    else currentWorksheet[row, column].Format = _formatLeft;

                    row++;

                    //write services to sheet
                    if (supportedServices.TryGetValue(item.Key, out services))
                    {
                        string beep = "";
                        // Joins the services with Environment.NewLine between entries and none
                        // after the final one. Each service adds one line to this record's height.
                        // For example, ["A","B","C"] becomes "A\nB\nC" with a line count of 3.
                        foreach (var service in item.Value)
                        {
                            beep += service;
                            if (!service.Equals(item.Value.Last()))
                            {
                                beep += Environment.NewLine;
                            }
                            rowHeight[column - 1]++;
                            // A service longer than the current maximum sets the maximum to its
                            // length plus one. The width is judged per service line, not on the
                            // joined text.
                            if (service.Length > columnMax[row - 1]) columnMax[row - 1] = service.Length + 1;
                        }
                        currentWorksheet[row, column] = new Cell(beep);
                    }
                    // Gives the services cell the same band format as the domain cell in this
                    // record.
                    if (column % 2 == 0)
                    {
                        currentWorksheet[row, column].Format = _formatAlt;
                    }
                    else currentWorksheet[row, column].Format = _formatLeft;

                    // Moves to the next record slot for the next domain.
                    column++;
                }

                //do cell wrapping
                for (int c = 2; c < column; c++)
                {
                    int maxLength = 0;
                    for (int r = 1; r < row; r++)
                    {
                        // An unset cell gets an empty string so that its Value.Length can be read.
                        if (currentWorksheet[r, c] == null) currentWorksheet[r, c] = new Cell("");
                        // Within one record, a cell wraps only if it is longer than 105 and longer
                        // than any cell already wrapped there. For example, lengths 120 then 110
                        // wrap only the first, because 110 is not more than 120.
                        if (currentWorksheet[r, c].Value.Length > CellWidthMax && currentWorksheet[r, c].Value.Length > maxLength)
                        {
                            currentWorksheet[r, c].Format.ApplyAlignment = true;
                            currentWorksheet[r, c].Format.Alignment = new CellAlignment();
                            currentWorksheet[r, c].Format.Alignment.WrapText = true;
                            // Top alignment keeps the first text line at the top of the tall rows
                            // that the height loop creates.
                            currentWorksheet[r, c].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                            maxLength = currentWorksheet[r, c].Value.Length;
                        }
                    }
                }

                //fix column widths
                row = 0;
                // Each field slot's width is its longest text plus 7, capped at 105. For example,
                // 20 gives 27, and 150 gives 105. Here row is reused as a zero-based column
                // counter.
                foreach (int cellLength in columnMax)
                {
                    Column temp = new Independentsoft.Office.Spreadsheet.Column();
                    temp.FirstColumn = row + 1;
                    temp.LastColumn = row + 1;

                    if (cellLength > CellWidthMax)
                    {
                        temp.Width = CellWidthMax;
                    }
                    else
                    {
                        temp.Width = cellLength + 7;
                    }

                    currentWorksheet.Columns.Add(temp);

                    row++;
                }

                //fix row heights
                column = 0;
                // Each row in the worksheet's Rows collection takes its line count from rowHeight
                // in enumeration order, at 15 per line. So three services give 45, and the header
                // row gives 15. HasCustomHeight makes the sheet use this height.
                foreach (Row excelRow in currentWorksheet.Rows)
                {
                    excelRow.Height = (rowHeight[column] * 15);
                    excelRow.HasCustomHeight = true;
                    column++;
                }

                // By now column counts the rows the height loop visited, and that count becomes
                // the last row of the filter range.
                currentWorksheet.AutoFilter = new AutoFilter("A1:B" + column);
            }
            else
            {
                // Builds a fresh worksheet, which drops the headers written above, so an empty
                // result leaves only the name and the message cell.
                currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                currentWorksheet.Name = IL8NHelper._getstring(category, "S464", "Azure AD Supported Services");
                currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S25", "Supported Services") + IL8NHelper._getstring(section, "S103", " Table is not available."));
                currentWorksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                currentWorksheet[1, 1].Format.Font = _fontMissingContent;
            }


            // Appends the finished sheet (data or message) to the workbook.
            book.Sheets.Add(currentWorksheet);
        }
        /// <summary>
        /// Writes the on-premise sync settings as key/value pairs, one pair per record. It shows
        /// fixed placeholders for empty values and passes every other value through reportStyle's
        /// time-zone date formatting.
        /// </summary>
        public static void CloudOnPremiseSync(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, style.IReportStyle reportStyle)
        {
            string section = "Azure AD Assessment Excel Export";
            Worksheet currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            currentWorksheet.Name = IL8NHelper._getstring(category, "S465", "Azure AD On Premise Sync");

            // The helper writes the header cells. The columnMax seeding below reads field slots 1
            // and 2 of the header record, so it depends on this call having filled both.
            MicrosoftCloudReportHelperNA.SetOnPremiseSyncSheetPropertySettingCells(currentWorksheet, _formatHeader);

            int columnCount = 2;
            int[] columnMax = new int[columnCount];
            for (int m = 1; m <= columnCount; m++)
                columnMax[m - 1] = currentWorksheet[m, 1].Value.Length;

            Dictionary<string, string> data = new Dictionary<string, string>();
            // Maps each sync setting name to its raw value string; the helper fills it through the
            // ref argument.
            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(cloudData, ref data);

            //starting at the 2nd row of the excel page
            int row = 2;

            double CellWidthMax = 105; //the max width a column is allowed to be with wordwrap enabled

            //fill sheet
            if (data.Count != 0)
            {
                int column = 2;
                foreach (var item in data)
                {
                    // For each pair, column is reset to 1. The setting name goes in slot 1 and its
                    // value in slot 2, and row advances one record per pair.
                    column = 1;
                    //write setting to sheet
                    currentWorksheet[column, row] = new Cell(item.Key);
                    if (currentWorksheet[column, row].Value.Length > columnMax[0]) columnMax[0] = currentWorksheet[column, row].Value.Length;
                    column++;
                    //write value to sheet
                    if (string.IsNullOrEmpty(item.Value))
                    {
                        if (item.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                        {
                            currentWorksheet[column, row] = new Cell(IL8NHelper._getstring(section, "S111", "On-Premise Never Synced"));
                        }
                        if (item.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                        {
                            currentWorksheet[column, row] = new Cell(IL8NHelper._getstring(section, "S112", "<never>"));
                        }
                    }
                    else currentWorksheet[column, row] = new Cell(reportStyle.GetDateFormattedWithTimeZone(item.Value));
                    // Tracks the longest value text for the width of the second column.
                    if (currentWorksheet[column, row].Value.Length > columnMax[1]) columnMax[1] = currentWorksheet[column, row].Value.Length;
                    row++;
                }

                // Here c walks the data records from 2 up to row - 1, and r covers slots 1 through
                // column, which the fill loop left at 2. Even records get _formatAlt and odd ones
                // get _formatLeft.
                for (int c = 2; c < row; c++)
                {
                    int maxLength = 0;

                    for (int r = 1; r <= column; r++)
                    {
                        if (currentWorksheet[r, c] == null) currentWorksheet[r, c] = new Cell("");
                        if (c % 2 == 0)
                        {
                            currentWorksheet[r, c].Format = _formatAlt;
                        }
                        else
                        {
                            currentWorksheet[r, c].Format = _formatLeft;
                        }

                        //dynamically wrap text if we are over the cutoff, and it is the largest text in the cell
                        if (currentWorksheet[r, c].Value.Length > CellWidthMax && currentWorksheet[r, c].Value.Length > maxLength)
                        {
                            // Wrapping follows the same rule as the supported-services sheet,
                            // except that no top vertical alignment is set here, since row heights
                            // are left alone.
                            currentWorksheet[r, c].Format.ApplyAlignment = true;
                            currentWorksheet[r, c].Format.Alignment = new CellAlignment();
                            currentWorksheet[r, c].Format.Alignment.WrapText = true;
                            maxLength = currentWorksheet[r, c].Value.Length;
                        }
                    }
                }

                column = 0;
                //set the width
                foreach (int cellLength in columnMax)
                {
                    Independentsoft.Office.Spreadsheet.Column temp = new Independentsoft.Office.Spreadsheet.Column();
                    temp.FirstColumn = column + 1;
                    temp.LastColumn = column + 1;

                    // The width rule is the longest text plus 7, capped at CellWidthMax.
                    if (cellLength > CellWidthMax)
                    {
                        temp.Width = CellWidthMax;
                    }
                    else
                    {
                        temp.Width = cellLength + 7;
                    }


                    currentWorksheet.Columns.Add(temp);

                    column++;
                }

                // Here row is one past the last record. For example, three settings fill rows 2 to
                // 4, so row is 5 and the filter is "A1:B5".
                currentWorksheet.AutoFilter = new AutoFilter("A1:B" + row);
            }
            else
            {
                // A fresh worksheet replaces the one holding the helper's headers, leaving only
                // the message.
                currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                currentWorksheet.Name = IL8NHelper._getstring(category, "S465", "Azure AD On Premise Sync");
                //for empty sheets
                currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S27", "On Premise Sync") + IL8NHelper._getstring(section, "S103", " Table is not available."));
                currentWorksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                currentWorksheet[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(currentWorksheet);
        }
        /// <summary>
        /// Writes one record per application across five field slots. It aligns values from
        /// separate dictionaries by their shared key, so each application's fields land on the same
        /// row.
        /// </summary>
        public static void CloudApplications(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, string[] savedServices)
        {
            string section = "Azure AD Assessment Excel Export";
            Worksheet currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            currentWorksheet.Name = IL8NHelper._getstring(category, "S466", "Azure AD Applications");

            currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S31", "Display Names"));
            currentWorksheet[2, 1] = new Cell(IL8NHelper._getstring(section, "S32", "App ID"));
            currentWorksheet[3, 1] = new Cell(IL8NHelper._getstring(section, "S33", "Sign In Audience"));
            currentWorksheet[4, 1] = new Cell(IL8NHelper._getstring(section, "S34", "Is Fallback Public Client"));
            currentWorksheet[5, 1] = new Cell(IL8NHelper._getstring("Microsoft Cloud", "S390000", "Client Secret Expires"));

            int columnCount = 5;
            int[] columnMax = new int[columnCount];
            for (int m = 1; m <= columnCount; m++)
            {
                columnMax[m - 1] = currentWorksheet[m, 1].Value.Length;
                currentWorksheet[m, 1].Format = _formatHeader;
            }

            // The helper fills these seven dictionaries, plus urlDic and fType, from the cloud
            // data filtered by savedServices, with its final flag set to true.
            Dictionary<string, string>[] dic = new Dictionary<string, string>[7];
            for (int i = 0; i < 7; i++)
            {
                dic[i] = new Dictionary<string, string>();
            }

            Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> urlDic =
                new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();

            Dictionary<string, string> fType = new Dictionary<string, string>();

            MicrosoftCloudReportHelperNA.PopulateApplicationsTable(cloudData, savedServices,
                ref dic[0], ref dic[1], ref dic[2], ref dic[3], ref dic[4], ref dic[5], ref dic[6], ref urlDic, ref fType, true);

            bool hasData = true;
            // hasData is false only when all nine collections come back empty.
            if (urlDic.Count == 0 && dic[0].Count == 0 && dic[1].Count == 0 && dic[2].Count == 0 && dic[3].Count == 0 &&
                dic[4].Count == 0 && dic[5].Count == 0 && dic[6].Count == 0 && urlDic.Count == 0 && fType.Count == 0)
            {
                hasData = false;
            }

            double CellWidthMax = 105; //the max width a column is allowed to be with wordwrap enabled
            if (hasData)
            {
                // The five dictionaries fill the five header slots in order: dic[0], dic[1],
                // dic[4], dic[5], then fType. The collections dic[2], dic[3], dic[6] and urlDic
                // only count toward hasData and are not written to this sheet.
                Dictionary<string, string>[] table = new Dictionary<string, string>[] { dic[0], dic[1], dic[4], dic[5], fType };
                // Pins each key to the record where it first appeared, so later dictionaries write
                // that key's value on the same record.
                Dictionary<string, int> map = new Dictionary<string, int>();

                int column = 1;
                int row = 2;
                foreach (var dict in table)
                {
                    row = 2;
                    int value = 0;
                    foreach (var item in dict)
                    {
                        // For example, if dic[0] holds {a:"App A", b:"App B"}, then a goes to
                        // record 2 and b to record 3. A later dictionary holding {b:"x"} finds b
                        // in map and writes "x" on record 3.
                        if (map.TryGetValue(item.Key, out value))
                        {
                            currentWorksheet[column, value] = new Cell(item.Value);
                        }
                        else
                        {
                            map.Add(item.Key, row);
                            currentWorksheet[column, row] = new Cell(item.Value);
                        }
                        // row advances for every entry, including entries already mapped, and is
                        // reset per dictionary. After the loop it equals 2 plus the entry count of
                        // fType.
                        row++;
                    }
                    column++;
                }

                // Here c walks records 2 up to row - 1, and r covers slots 1 up to column - 1,
                // which is 1 to 5. Unlike the fill loop, this pass also updates columnMax with
                // each cell's length.
                for (int c = 2; c < row; c++)
                {
                    int maxLength = 0;

                    for (int r = 1; r < column; r++)
                    {
                        if (currentWorksheet[r, c] == null) currentWorksheet[r, c] = new Cell("");
                        if (c % 2 == 0)
                        {
                            currentWorksheet[r, c].Format = _formatAlt;
                        }
                        else
                        {
                            currentWorksheet[r, c].Format = _formatLeft;
                        }

                        if (currentWorksheet[r, c].Value.Length > columnMax[r - 1]) columnMax[r - 1] = currentWorksheet[r, c].Value.Length;

                        //dynamically wrap text if we are over the cutoff, and it is the largest text in the cell
                        if (currentWorksheet[r, c].Value.Length > CellWidthMax && currentWorksheet[r, c].Value.Length > maxLength)
                        {
                            // A cell wraps only when it is over 105 and longer than any cell
                            // already wrapped in this record.
                            currentWorksheet[r, c].Format.ApplyAlignment = true;
                            currentWorksheet[r, c].Format.Alignment = new CellAlignment();
                            currentWorksheet[r, c].Format.Alignment.WrapText = true;
                            maxLength = currentWorksheet[r, c].Value.Length;
                        }
                    }
                }

                // Sets one width per header slot: the longest text plus 7, capped at 105.
                column = 0;
                //set the width
                foreach (int cellLength in columnMax)
                {
                    Independentsoft.Office.Spreadsheet.Column runningColumn = new Independentsoft.Office.Spreadsheet.Column();
                    runningColumn.FirstColumn = column + 1;
                    runningColumn.LastColumn = column + 1;

                    if (cellLength > CellWidthMax)
                    {
                        runningColumn.Width = CellWidthMax;
                    }
                    else
                    {
                        runningColumn.Width = cellLength + 7;
                    }

                    currentWorksheet.Columns.Add(runningColumn);

                    column++;
                }

                // The filter's end row comes from the row value left by the fill loop.
                currentWorksheet.AutoFilter = new AutoFilter("A1:D" + row);
            }
            else
            {
                // A fresh worksheet replaces the headed one, so an empty result shows only the
                // message.
                currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                currentWorksheet.Name = IL8NHelper._getstring(category, "S466", "Azure AD Applications");
                currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S30", "Applications") + IL8NHelper._getstring(section, "S103", " Table is not available."));
                currentWorksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                currentWorksheet[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(currentWorksheet);
        }
        /// <summary>
        /// Writes one record per application that has at least one web URL: its name, then its home
        /// page, redirect and logout values in header order.
        /// </summary>
        public static void CloudWebURLs(Workbook book, CloudData cloudData)
        {
            string section = "Azure AD Assessment Excel Export";
            Worksheet currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            currentWorksheet.Name = IL8NHelper._getstring(category, "S467", "Azure AD Web URLs");

            currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S36", "Application"));
            currentWorksheet[2, 1] = new Cell(IL8NHelper._getstring(section, "S37", "Home Page URL"));
            currentWorksheet[3, 1] = new Cell(IL8NHelper._getstring(section, "S38", "Redirect URIs"));
            currentWorksheet[4, 1] = new Cell(IL8NHelper._getstring(section, "S39", "Logout URL"));

            int columnCount = 4;
            int[] columnMax = new int[columnCount];
            // Holds four dictionaries sharing one key per application; the first holds the text
            // shown in the first column.
            Dictionary<string, string>[] tempExcelDictionary = new Dictionary<string, string>[4];
            for (int m = 1; m <= columnCount; m++)
            {
                currentWorksheet[m, 1].Format = _formatHeader;
                columnMax[m - 1] = currentWorksheet[m, 1].Value.Length;
                tempExcelDictionary[m - 1] = new Dictionary<string, string>();
            }

            MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref tempExcelDictionary[0], ref tempExcelDictionary[1], ref tempExcelDictionary[2], ref tempExcelDictionary[3]);

            bool hasData = true;
            if (tempExcelDictionary[0].Count == 0 && tempExcelDictionary[1].Count == 0 && tempExcelDictionary[2].Count == 0 && tempExcelDictionary[3].Count == 0)
            {
                hasData = false;
            }

            // Stays true unless some value in dictionaries 1 to 3 is non-empty. A sheet where
            // every application lacks all URLs falls to the "not available" message just like an
            // empty one.
            bool AreOnlyAppIdsPopulated = true;
            for (int i = 1; i < tempExcelDictionary.Length; i++)
            {
                foreach (string val in tempExcelDictionary[i].Values)
                {
                    if (!string.IsNullOrEmpty(val))
                    {
                        AreOnlyAppIdsPopulated = false;
                    }
                }
            }

            if (hasData && !AreOnlyAppIdsPopulated)
            {
                //create the tables combined into one table
                Dictionary<string, int> appIdPosMap = new Dictionary<string, int>();
                int columnIndex = 1;
                int rowIndex = 2;
                //create a sheet data from the dictionaries provided
                //start by loading the displayName, and appending all other fields after it
                //since displayname is the first item in the list, setup the list there
                foreach (var appId in tempExcelDictionary[0])
                {
                    Row row = new Row();
                    row.Cells.Add(new Cell(appId.Value));
                    columnIndex = 2;
                    bool atleastonepopulatedcell = false;
                    string s = "";
                    for (int i = 1; i < tempExcelDictionary.Length; i++)
                    {
                        // A missing key leaves s null. IsNullOrEmpty treats missing and empty
                        // alike, and either one adds an empty cell so the later URL fields keep
                        // their column.
                        tempExcelDictionary[i].TryGetValue(appId.Key, out s);
                        if (!string.IsNullOrEmpty(s))
                        {
                            row.Cells.Add(new Cell(s));
                            atleastonepopulatedcell = true;
                        }
                        else
                        {
                            row.Cells.Add(new Cell(""));
                        }
                        columnIndex++;
                    }

                    // Only records with a URL are added, and rowIndex counts them from 2. For
                    // example, three applications where one has no URLs add two rows, leaving
                    // rowIndex at 4.
                    if (atleastonepopulatedcell)
                    {
                        currentWorksheet.Rows.Add(row);
                        rowIndex++;
                    }
                }

                double CellWidthMax = 105; //the max width a column is allowed to be with wordwrap enabled
                //apply cell formats
                for (int c = 2; c < rowIndex; c++)
                {
                    // Here c walks the added records from 2 up to rowIndex - 1, and r covers slots
                    // below columnIndex, which the build loop left at 5, so slots 1 to 4. Even
                    // records get _formatAlt and odd ones get _formatLeft.
                    int maxLength = 0;

                    for (int r = 1; r < columnIndex; r++)
                    {
                        if (currentWorksheet[r, c] == null) currentWorksheet[r, c] = new Cell("");
                        if (c % 2 == 0)
                        {
                            currentWorksheet[r, c].Format = _formatAlt;
                        }
                        else
                        {
                            currentWorksheet[r, c].Format = _formatLeft;
                        }

                        // columnMax is updated here because the build loop does not track lengths.
                        if (currentWorksheet[r, c].Value.Length > columnMax[r - 1]) columnMax[r - 1] = currentWorksheet[r, c].Value.Length;

                        //dynamically wrap text if we are over the cutoff, and it is the largest text in the cell
                        if (currentWorksheet[r, c].Value.Length > CellWidthMax && currentWorksheet[r, c].Value.Length > maxLength)
                        {
                            // A cell wraps only when it is over 105 and longer than any cell
                            // already wrapped in this record.
                            currentWorksheet[r, c].Format.ApplyAlignment = true;
                            currentWorksheet[r, c].Format.Alignment = new CellAlignment();
                            currentWorksheet[r, c].Format.Alignment.WrapText = true;
                            maxLength = currentWorksheet[r, c].Value.Length;
                        }

                    }
                }

                // Sets one width per header slot: the longest text plus 7, capped at 105.
                columnIndex = 0;
                //set the width
                foreach (int cellLength in columnMax)
                {
                    Independentsoft.Office.Spreadsheet.Column runningColumn = new Independentsoft.Office.Spreadsheet.Column();
                    runningColumn.FirstColumn = columnIndex + 1;
                    runningColumn.LastColumn = columnIndex + 1;

                    if (cellLength > CellWidthMax)
                    {
                        runningColumn.Width = CellWidthMax;
                    }
                    else
                    {
                        runningColumn.Width = cellLength + 7;
                    }

                    currentWorksheet.Columns.Add(runningColumn);

                    columnIndex++;
                }

                // rowIndex is one past the last added record, which closes the filter range.
                currentWorksheet.AutoFilter = new AutoFilter("A1:D" + rowIndex);
            }
            else
            {
                // A fresh worksheet replaces the headed one, so only the message remains.
                currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                currentWorksheet.Name = IL8NHelper._getstring(category, "S467", "Azure AD Web URLs");
                currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S35", "Web URLs") + IL8NHelper._getstring(section, "S103", " Table is not available."));
                currentWorksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                currentWorksheet[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(currentWorksheet);
        }
        /// <summary>
        /// Writes one record per organization contact across five field slots, aligning the five
        /// dictionaries by their shared key.
        /// </summary>
        public static void CloudOrganizationContacts(Workbook book, CloudData cloudData)
        {
            string section = "Azure AD Assessment Excel Export";
            Worksheet currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            currentWorksheet.Name = IL8NHelper._getstring(category, "S468", "Azure AD Organization Contacts");

            //setup headers
            currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S41", "Display Name"));
            currentWorksheet[2, 1] = new Cell(IL8NHelper._getstring(section, "S42", "Mail"));
            currentWorksheet[3, 1] = new Cell(IL8NHelper._getstring(section, "S43", "Mail Nickname"));
            currentWorksheet[4, 1] = new Cell(IL8NHelper._getstring(section, "S44", "Given Name"));
            currentWorksheet[5, 1] = new Cell(IL8NHelper._getstring(section, "S45", "Surname"));

            int columnCount = 5;
            // Holds five dictionaries, one per header slot, each keyed by the same contact key.
            Dictionary<string, string>[] tempExcelDictionary = new Dictionary<string, string>[columnCount];
            int[] columnMax = new int[columnCount];
            for (int m = 1; m <= columnCount; m++)
            {
                columnMax[m - 1] = currentWorksheet[m, 1].Value.Length;
                currentWorksheet[m, 1].Format = _formatHeader;
                tempExcelDictionary[m - 1] = new Dictionary<string, string>();
            }

            MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(cloudData, ref tempExcelDictionary[0], ref tempExcelDictionary[1], ref tempExcelDictionary[2], ref tempExcelDictionary[3], ref tempExcelDictionary[4]);

            bool hasData = true;
            if (tempExcelDictionary[0].Count == 0 && tempExcelDictionary[1].Count == 0 && tempExcelDictionary[2].Count == 0 && tempExcelDictionary[3].Count == 0 && tempExcelDictionary[4].Count == 0)
            {
                hasData = false;
            }

            if (hasData)
            {
                // Pins each contact key to the record where it first appeared, so values from
                // later dictionaries land on that contact's record.
                Dictionary<string, int> appIdPosMap = new Dictionary<string, int>();
                int columnIndex = 1;
                int rowIndex = 2;
                int objIndex;
                foreach (var dict in tempExcelDictionary)
                {
                    // rowIndex restarts at 2 for each dictionary and advances for every entry,
                    // whether the key was already mapped or not.
                    rowIndex = 2;
                    objIndex = 0;
                    foreach (var val in dict)
                    {
                        if (appIdPosMap.TryGetValue(val.Key, out objIndex))
                        {
                            // A key already seen writes into its pinned record rather than the
                            // running rowIndex.
                            currentWorksheet[columnIndex, objIndex] = new Cell(val.Value);
                        }
                        else
                        {
                            appIdPosMap.Add(val.Key, rowIndex);
                            currentWorksheet[columnIndex, rowIndex] = new Cell(val.Value);
                        }
                        rowIndex++;
                    }

                    columnIndex++;
                }

                double CellWidthMax = 105; //the max width a column is allowed to be with wordwrap enabled

                // Here c walks records 2 up to rowIndex - 1, with rowIndex as the last dictionary
                // left it, and r covers slots 1 to 5. This pass bands the records, fills unset
                // cells with empty strings, and tracks each slot's longest text.
                for (int c = 2; c < rowIndex; c++)
                {
                    int maxLength = 0;

                    for (int r = 1; r < columnIndex; r++)
                    {
                        if (currentWorksheet[r, c] == null) currentWorksheet[r, c] = new Cell("");
                        if (c % 2 == 0)
                        {
                            currentWorksheet[r, c].Format = _formatAlt;
                        }
                        else
                        {
                            currentWorksheet[r, c].Format = _formatLeft;
                        }

                        if (currentWorksheet[r, c].Value.Length > columnMax[r - 1])
                        {
                            columnMax[r - 1] = currentWorksheet[r, c].Value.Length;
                        }

                        //dynamically wrap text if we are over the cutoff, and it is the largest text in the cell
                        if (currentWorksheet[r, c].Value.Length > CellWidthMax && currentWorksheet[r, c].Value.Length > maxLength)
                        {
                            // A cell wraps only when it is over 105 and longer than any cell
                            // already wrapped in this record.
                            currentWorksheet[r, c].Format.ApplyAlignment = true;
                            currentWorksheet[r, c].Format.Alignment = new CellAlignment();
                            currentWorksheet[r, c].Format.Alignment.WrapText = true;
                            maxLength = currentWorksheet[r, c].Value.Length;
                        }
                    }
                }

                // Sets one width per header slot: the longest text plus 7, capped at 105.
                columnIndex = 0;
                //set the width
                foreach (int cellLength in columnMax)
                {
                    Independentsoft.Office.Spreadsheet.Column runningColumn = new Independentsoft.Office.Spreadsheet.Column();
                    runningColumn.FirstColumn = columnIndex + 1;
                    runningColumn.LastColumn = columnIndex + 1;

                    if (cellLength > CellWidthMax)
                    {
                        runningColumn.Width = CellWidthMax;
                    }
                    else
                    {
                        runningColumn.Width = cellLength + 7;
                    }

                    currentWorksheet.Columns.Add(runningColumn);

                    columnIndex++;
                }

                // The filter spans the five slots A to E, down to the row value rowIndex holds
                // after the fill loop.
                currentWorksheet.AutoFilter = new Independentsoft.Office.Spreadsheet.AutoFilter("A1:E" + rowIndex);
            }
            else
            {
                // A fresh worksheet replaces the headed one, so an empty result shows only the
                // message.
                currentWorksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                currentWorksheet.Name = IL8NHelper._getstring(category, "S468", "Azure AD Organization Contacts");
                currentWorksheet[1, 1] = new Cell(IL8NHelper._getstring(section, "S40", "Organization Contacts") + IL8NHelper._getstring(section, "S103", " Table is not available."));
                currentWorksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                currentWorksheet[1, 1].Format.Font = _fontMissingContent;
            }

            book.Sheets.Add(currentWorksheet);
        }
    }
}
