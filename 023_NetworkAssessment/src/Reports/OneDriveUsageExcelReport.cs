/*
 * Builds an Excel workbook of OneDrive usage from the collected cloud data and saves it to the
 * caller's stream. GenerateDocument first writes an Overview sheet with narrative text and the
 * latest total-file, active-file and storage figures. It then adds one detail sheet per day range
 * listing each drive, and finally three chart sheets where each day range gets either a column
 * chart picture or a one-row message. Charts are drawn by generateChart into memory streams;
 * CreateAnchor wraps those bytes as pictures pinned to a block of rows, adjustDateTimeSettings
 * coarsens the date axis for the longer ranges, and CheckEmptyChart decides whether a series is
 * drawn at all. Whatever sheets exist when an exception stops the build are still cleaned, given
 * page setup and saved.
 */
#region Imports

using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms.DataVisualization.Charting.Utilities;

using Document = Independentsoft.Office.Word.Document;
using Footer = Independentsoft.Office.Word.Footer;
using Header = Independentsoft.Office.Word.Header;
using HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using PatternType = Independentsoft.Office.Spreadsheet.Styles.PatternType;
using Worksheet = Independentsoft.Office.Spreadsheet.Worksheet;
using Workbook = Independentsoft.Office.Spreadsheet.Workbook;
using Font = Independentsoft.Office.Spreadsheet.Font;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.DayCount;
using Border = Independentsoft.Office.Spreadsheet.Styles.Border;
using BorderColor = Independentsoft.Office.Spreadsheet.Styles.BorderColor;
using CellFormat = Independentsoft.Office.Spreadsheet.Styles.CellFormat;
using BorderStyle = Independentsoft.Office.Spreadsheet.Styles.BorderStyle;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;

#endregion

namespace NetworkAssessment.Reports
{
    /// <summary>
    /// Every member is static, so the picture counter and the lookup tables below are shared by
    /// every call in the process.
    /// </summary>
    public class OneDriveUsageExcelReport
    {
        /// <summary>
        /// Next number that CreateAnchor hands out as a picture id and as an image file name. It is
        /// never reset, so pictures in a second workbook continue the count where the first
        /// workbook stopped.
        /// </summary>
        private static int idString = 1;
        /// <summary>
        /// English narrative written one line per row under the Overview title. Each line is paired
        /// by index with a tag in overviewStringTag (S3 to S7), so adding a line here without
        /// adding a tag makes that tag lookup run past the end of its array.
        /// </summary>
        private static string[] overviewNarrativeText = new string[]
            {
                "OneDrive is the cloud-based storage solution that is part of the Microsoft Cloud offering.",
                "This report is designed to aid in the understanding of overall trends in OneDrive usage as well as identifying active users.",
                "The report can also be used to detect unusual spikes in usage that may warrant further investigation.",
                "While OneDrive has virtually limitless storage, some backup solutions perform backups of OneDrive; this increases the importance of understanding and managing the growth of OneDrive usage.",
                "Three primary categories of usage are tracked including Total Files, Active Files, and Storage Use."
            };
        /// <summary>
        /// Category passed with every string lookup in this report, together with a tag and the
        /// English text.
        /// </summary>
        private static string category = "OneDrive Usage Excel Report";
        /// <summary>
        /// Captions for the three Current Usage columns. They are index-aligned with dateLongParams
        /// and with the tags S9 to S11.
        /// </summary>
        private static string[] currentUsageTypes = { "Total Files", "Active Files", "Storage Use" };

        /// <summary>
        /// Pattern for the "As of" date on the Overview sheet, giving zero-padded year-month-day
        /// text.
        /// </summary>
        private static string dateFormatString = "yyyy-MM-dd";
        private static Dictionary<string, string> stringIDs = new Dictionary<string, string>();
        /// <summary>
        /// Divisors for byte counts. Detail sheets always divide by BITSINAGIG, while the storage
        /// charts choose one of the three from the average of the series.
        /// </summary>
        private static long BITSINATER = 1099511627776;
        private static long BITSINAGIG = 1073741824;
        private static long BITSINAMEG = 1048576;
        /// <summary>
        /// Builds the sheets in a fixed order (Overview, four detail sheets, three chart sheets),
        /// and the saved workbook keeps the order of the Add calls. The formats below are built
        /// once and assigned to many cells, so changing one of them changes every cell it was given
        /// to.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, CloudData cloudData, List<NetworkAssessment.Survey.Model.Survey> surveys)
        {
            #region Cell Formatting
            Independentsoft.Office.Spreadsheet.Font fontCellFormatTitle = new Independentsoft.Office.Spreadsheet.Font();
            fontCellFormatTitle.Size = 18;
            fontCellFormatTitle.Bold = true;
            CellFormat cellFormatTitle = new CellFormat();
            cellFormatTitle.Font = fontCellFormatTitle;
            cellFormatTitle.ApplyFont = true;
            // Thin border that the header-row and plain data-row formats use on all four sides.
            // The title format only receives an empty CellBorder and never uses this object.
            Border borderCellFormatTitle = new Border();
            borderCellFormatTitle.Color = new BorderColor();
            borderCellFormatTitle.Style = BorderStyle.Thin;
            cellFormatTitle.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();

            Independentsoft.Office.Spreadsheet.Font fontCellFormatSectionHeader = new Independentsoft.Office.Spreadsheet.Font();
            fontCellFormatSectionHeader.Size = 14;
            fontCellFormatSectionHeader.Bold = true;
            CellFormat cellFormatSectionHeader = new CellFormat();
            cellFormatSectionHeader.Font = fontCellFormatSectionHeader;
            cellFormatSectionHeader.ApplyFont = true;

            // Solid pattern fill in which the light gray foreground is the color that shows. It is
            // used for the Current Usage captions and for the header row of each detail sheet.
            Independentsoft.Office.Spreadsheet.Styles.Fill fillCellFormatHeaderRow = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fillCellFormatHeaderRow.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            fillCellFormatHeaderRow.Pattern.Type = PatternType.Solid;
            fillCellFormatHeaderRow.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            fillCellFormatHeaderRow.Pattern.ForegroundColor.Color = Color.LightGray;
            fillCellFormatHeaderRow.Pattern.BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor();
            fillCellFormatHeaderRow.Pattern.BackgroundColor.Color = Color.Black;
            Independentsoft.Office.Spreadsheet.Font fontCellFormatHeaderRow = new Independentsoft.Office.Spreadsheet.Font();
            fontCellFormatHeaderRow.Size = 12;
            fontCellFormatHeaderRow.Bold = true;
            CellFormat cellFormatHeaderRow = new CellFormat();
            cellFormatHeaderRow.Fill = fillCellFormatHeaderRow;
            cellFormatHeaderRow.Font = fontCellFormatHeaderRow;
            cellFormatHeaderRow.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            cellFormatHeaderRow.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            cellFormatHeaderRow.ApplyFill = true;
            cellFormatHeaderRow.ApplyFont = true;
            cellFormatHeaderRow.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            cellFormatHeaderRow.Border.Bottom = borderCellFormatTitle;
            cellFormatHeaderRow.Border.Left = borderCellFormatTitle;
            cellFormatHeaderRow.Border.Right = borderCellFormatTitle;
            cellFormatHeaderRow.Border.Top = borderCellFormatTitle;

            // Pale yellow, thin-bordered format for odd-numbered data rows on the detail sheets.
            Independentsoft.Office.Spreadsheet.Styles.Fill fillCellFormatRegularShadedRow = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fillCellFormatRegularShadedRow.Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            fillCellFormatRegularShadedRow.Pattern.Type = PatternType.Solid;
            fillCellFormatRegularShadedRow.Pattern.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            Color colorRegularShadedRow = Color.FromArgb(255, 255, 220);
            fillCellFormatRegularShadedRow.Pattern.ForegroundColor.Color = colorRegularShadedRow;
            fillCellFormatRegularShadedRow.Pattern.BackgroundColor = new Independentsoft.Office.Spreadsheet.Styles.BackgroundColor();
            fillCellFormatRegularShadedRow.Pattern.BackgroundColor.Color = Color.Black;
            Border borderCellFormatRegularShadedRow = new Border();
            borderCellFormatRegularShadedRow.Color = new BorderColor();
            borderCellFormatRegularShadedRow.Style = BorderStyle.Thin;
            CellFormat cellFormatRegularShadedRow = new CellFormat();
            cellFormatRegularShadedRow.Fill = fillCellFormatRegularShadedRow;
            cellFormatRegularShadedRow.ApplyFill = true;
            cellFormatRegularShadedRow.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            cellFormatRegularShadedRow.Border.Bottom = borderCellFormatRegularShadedRow;
            cellFormatRegularShadedRow.Border.Left = borderCellFormatRegularShadedRow;
            cellFormatRegularShadedRow.Border.Right = borderCellFormatRegularShadedRow;
            cellFormatRegularShadedRow.Border.Top = borderCellFormatRegularShadedRow;

            // Unshaded, thin-bordered format for even-numbered data rows, so detail tables
            // alternate between this and the shaded format.
            CellFormat cellFormatRegular = new CellFormat();
            cellFormatRegular.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            cellFormatRegular.Border.Bottom = borderCellFormatTitle;
            cellFormatRegular.Border.Left = borderCellFormatTitle;
            cellFormatRegular.Border.Right = borderCellFormatTitle;
            cellFormatRegular.Border.Top = borderCellFormatTitle;

            // Bold italic Arial used for every "not available" and "blank" message in the
            // workbook.
            Independentsoft.Office.Spreadsheet.Font fontNAData = new Independentsoft.Office.Spreadsheet.Font();
            fontNAData.Size = 10;
            fontNAData.Name = "Arial";
            fontNAData.Bold = true;
            fontNAData.Italic = true;
            #endregion

            // Thread culture captured here is assigned back after the workbook has been saved.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;

            // The workbook is declared outside the try block so that cleanup, page setup and
            // saving below still run after a failure inside it.
            Workbook workbook = new Workbook();
            try
            {
                Worksheet worksheet = new Worksheet();
                worksheet.Name = IL8NHelper._getstring(category, "S1", "Overview");

                // Row trace for the Overview sheet: title at row 1, narrative at rows 3 to 7, row
                // 8 left blank, the Current Usage header at row 9, and the usage table starting at
                // row 11.
                int currentRow = 1;
                worksheet[1, currentRow] = new Cell(IL8NHelper._getstring(category, "S1", "Overview"));
                worksheet[1, currentRow].Format = cellFormatTitle;
                currentRow += 2;

                // Tags paired by index with overviewNarrativeText.
                string[] overviewStringTag = { "S3", "S4", "S5", "S6", "S7" };
                for (int i = 0; i < overviewNarrativeText.Length; i++)
                {
                    worksheet["A", currentRow] = new Cell(IL8NHelper._getstring(category, overviewStringTag[i], overviewNarrativeText[i]));
                    currentRow++;
                }
                currentRow++;

                worksheet["A", currentRow] = new Cell(IL8NHelper._getstring(category, "S2", "Current Usage"));
                worksheet["A", currentRow].Format = cellFormatSectionHeader;
                currentRow += 2;
                // Current Usage

                int[] daysList = new int[] { 7, 30, 90, 180 };
                Dictionary<DateTime, long> dateLongTotalFileCount = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> dateLongActiveFileCount = new Dictionary<DateTime, long>();
                Dictionary<DateTime, long> dateLongStorageUse = new Dictionary<DateTime, long>();
                // Index 0, 1 and 2 line up with currentUsageTypes and with the tags S9 to S11. The
                // helper fills these dictionaries with date-keyed values for a 7-day window.
                Dictionary<DateTime, long>[] dateLongParams = new Dictionary<DateTime, long>[] { dateLongTotalFileCount, dateLongActiveFileCount, dateLongStorageUse };

                MicrosoftCloudReportHelperNA.PopulateOneDriveSummaryData(cloudData, 7, ref dateLongParams[0], ref dateLongParams[1], ref dateLongParams[2]);

                List<OneDriveUsageDetailValueSet> tableOneDriveStorage = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, DayCount.LAST_7_DAYS);

                // The three-column table is written when any of the dictionaries has entries;
                // otherwise a single message row takes its place. Each column shows one caption
                // row, one value row below it (currentRow + 1) and an "As of" row below that
                // (currentRow + 2).
                if (dateLongParams[0].Keys.Count > 0 || dateLongParams[1].Keys.Count > 0 || dateLongParams[2].Keys.Count > 0)
                {
                    string[] overviewCurrentUsageStringTag = { "S9", "S10", "S11" };
                    for (int i = 0; i < dateLongParams.Length; i++)
                    {
                        KeyValuePair<DateTime, long> lastElem = new KeyValuePair<DateTime, long>();
                        // Last() takes the final entry the dictionary enumerates. Its value
                        // becomes the displayed figure and its key becomes the "As of" date.
                        lastElem = dateLongParams[i].Last();
                        worksheet[i + 1, currentRow] = new Cell(IL8NHelper._getstring(category, overviewCurrentUsageStringTag[i], currentUsageTypes[i]));
                        worksheet[i + 1, currentRow].Format = new CellFormat();
                        worksheet[i + 1, currentRow].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                        // Only this assignment takes effect, so every caption cell ends up with
                        // the shared gray header format. The two lines above are overwritten.
                        worksheet[i + 1, currentRow].Format = cellFormatHeaderRow;

                        if (i == 2) // storage use is presented with a size suffix, active files and total files are plain counts
                        {
                            worksheet[i + 1, currentRow + 1] = new Cell(SizeSuffix(lastElem.Value, 1000, 1));
                            worksheet[i + 1, currentRow + 1].Format = new CellFormat();
                            worksheet[i + 1, currentRow + 1].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                            worksheet[i + 1, currentRow + 1].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
                        }
                        else
                        {
                            // Counts are cast to float so they are stored as numeric cells rather
                            // than text.
                            worksheet[i + 1, currentRow + 1] = new Cell((float)lastElem.Value);
                            worksheet[i + 1, currentRow + 1].Format = new CellFormat();
                            worksheet[i + 1, currentRow + 1].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                            worksheet[i + 1, currentRow + 1].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
                        }
                        worksheet[i + 1, currentRow + 2] = new Cell(IL8NHelper._getstring(category, "S31", "As of ") + lastElem.Key.ToString(dateFormatString));
                        worksheet[i + 1, currentRow + 2].Format = new CellFormat();
                        worksheet[i + 1, currentRow + 2].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                        worksheet[i + 1, currentRow + 2].Format.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
                    }
                    // One column definition covers columns 1 to 3 (dateLongParams.Length) at width
                    // 20.
                    Column column = new Column();
                    column.FirstColumn = 1;
                    column.LastColumn = dateLongParams.Length;
                    column.Width = 20;
                    worksheet.Columns.Add(column);
                    // The Overview sheet is added in both branches, so it is always the first
                    // sheet of the workbook.
                    workbook.Sheets.Add(worksheet);
                }
                else
                {
                    worksheet[1, currentRow] = new Cell(IL8NHelper._getstring(category, "S35", "OneDrive Data Not Available"));
                    worksheet[1, currentRow].Format = new CellFormat();
                    worksheet[1, currentRow].Format.Font = fontNAData;
                    workbook.Sheets.Add(worksheet);
                }

                // dayCount drives the four detail sheets, while daysList drives the chart loop
                // further down. Both list the ranges in the same ascending order.
                DayCount[] dayCount = new DayCount[] { DayCount.LAST_7_DAYS, DayCount.LAST_30_DAYS, DayCount.LAST_90_DAYS, DayCount.LAST_180_DAYS };
                // Captions in the order the data cells are written to columns 1 to 9. cellIDS
                // holds the matching tag for each caption at the same index.
                string[] columnNamesShare = { "Owner Principle Name", " Owner Display name", "Site URL", "Is Deleted", "Last Activity Date", "File Count", "Active File Count",
                    "Storage Used (GB)", "Storage Allocated (GB)" };
                string[] cellIDS = new string[]
                    {
                        "S12", "S13", "S14", "S15", "S16",
                        "S17", "S18", "S19", "S20"
                    };
                // Sheet-name tags, one per dayCount entry.
                string[] cellIDSNoTrans = new string[]
                    {
                        "S21","S22","S23","S24"
                    };

                for (int i = 0; i < dayCount.Length; i++)
                {
                    Worksheet subworksheet = new Worksheet();
                    // The English sheet name uses the integer value of the DayCount member.
                    subworksheet.Name = IL8NHelper._getstring(category, cellIDSNoTrans[i], (int)dayCount[i] + "-day Usage Detail");
                    currentRow = 1;
                    int currentColumnWorksheet = 1;
                    // Longest text seen per column, in characters. It is seeded with the header
                    // caption lengths and later turned into column widths.
                    int[] maxColumnWidths = new int[(columnNamesShare.Length)];

                    List<OneDriveUsageDetailValueSet> tableOneDriveDaysStorage = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, dayCount[i]);

                    // An empty list gives a sheet that holds only the message in A1, with no
                    // header row or filter.
                    if (tableOneDriveDaysStorage.Count > 0)
                    {
                        for (int j = 0; j < columnNamesShare.Length; j++)
                        {
                            subworksheet[currentColumnWorksheet, currentRow] = new Cell(IL8NHelper._getstring(category, cellIDS[j], columnNamesShare[j]));
                            subworksheet[currentColumnWorksheet, currentRow].Format = cellFormatHeaderRow;
                            // The seed uses the English caption length, not the length of the
                            // looked-up text written to the cell.
                            maxColumnWidths[(currentColumnWorksheet - 1)] = columnNamesShare[j].Length;
                            currentColumnWorksheet++;
                        }
                        currentColumnWorksheet = 1; // reset 
                        currentRow += 1;

                        // Rows are ordered by owner display name. Data begins at row 2, directly
                        // below the header.
                        foreach (var reportLine in tableOneDriveDaysStorage.OrderBy(t => t.ownerDisplayName))
                        {
                            subworksheet[1, currentRow] = new Cell(reportLine.ownerPrincipalName);
                            if (reportLine.ownerPrincipalName != null && reportLine.ownerPrincipalName.Length > maxColumnWidths[0]) { maxColumnWidths[0] = reportLine.ownerPrincipalName.Length; }

                            subworksheet[2, currentRow] = new Cell(reportLine.ownerDisplayName);
                            if (reportLine.ownerDisplayName != null && reportLine.ownerDisplayName.Length > maxColumnWidths[1]) { maxColumnWidths[1] = reportLine.ownerDisplayName.Length; }

                            subworksheet[3, currentRow] = new Cell(reportLine.siteUrl);
                            if (reportLine.siteUrl != null && reportLine.siteUrl.Length > maxColumnWidths[2]) { maxColumnWidths[2] = reportLine.siteUrl.Length; }

                            subworksheet[4, currentRow] = new Cell(reportLine.isDeleted.ToString() ?? "");
                            if (reportLine.isDeleted.ToString().Length > maxColumnWidths[3]) { maxColumnWidths[3] = reportLine.isDeleted.ToString().Length; }

                            // The cell shows the date as formatted by reportStyle, but the width
                            // is measured on the raw lastActivityDate string.
                            subworksheet[5, currentRow] = new Cell(reportStyle.GetDateFormatted(reportLine.lastActivityDate ?? ""));
                            if (reportLine.lastActivityDate != null && reportLine.lastActivityDate.Length > maxColumnWidths[4]) { maxColumnWidths[4] = reportLine.lastActivityDate.Length; }

                            subworksheet[6, currentRow] = new Cell((float)reportLine.fileCount);
                            if (reportLine.fileCount.ToString().Length > maxColumnWidths[5]) { maxColumnWidths[5] = reportLine.fileCount.ToString().Length; }

                            subworksheet[7, currentRow] = new Cell((float)reportLine.activeFileCount);
                            if (reportLine.activeFileCount.ToString().Length > maxColumnWidths[6]) { maxColumnWidths[6] = reportLine.activeFileCount.ToString().Length; }

                            // Bytes are shown in GB to three decimals, for example 1610612736 /
                            // 1073741824 = 1.5. The column width, however, is measured on the
                            // digit count of the raw byte value.
                            subworksheet[8, currentRow] = new Cell(Math.Round(1.0 * reportLine.storageUsedInBytes / BITSINAGIG, 3));
                            if (reportLine.storageUsedInBytes.ToString().Length > maxColumnWidths[7]) { maxColumnWidths[7] = reportLine.storageUsedInBytes.ToString().Length; }

                            subworksheet[9, currentRow] = new Cell(Math.Round(1.0 * reportLine.storageAllocatedInBytes / BITSINAGIG, 3));
                            if (reportLine.storageAllocatedInBytes.ToString().Length > maxColumnWidths[8]) { maxColumnWidths[8] = reportLine.storageAllocatedInBytes.ToString().Length; }

                            // Because data starts at row 2, the first data row is plain, row 3 is
                            // shaded, and the pattern alternates from there. All nine cells of the
                            // row get the same format.
                            if (currentRow % 2 == 1)
                            {
                                for (int k = 1; k <= 9; k++)
                                {
                                    subworksheet[k, currentRow].Format = cellFormatRegularShadedRow;
                                }
                            }
                            else
                            {
                                for (int k = 1; k <= 9; k++)
                                {
                                    subworksheet[k, currentRow].Format = cellFormatRegular;
                                }
                            }
                            currentRow += 1;
                        }
                        // After the loop, currentRow is one past the last data row. With three
                        // data rows (rows 2 to 4) the filter range is A1:I5.
                        subworksheet.AutoFilter = new AutoFilter("A1:I" + currentRow.ToString());
                        currentColumnWorksheet = 0;
                        foreach (int maxcolumnwidth in maxColumnWidths)
                        {
                            Column column = new Column();
                            column.FirstColumn = currentColumnWorksheet + 1;
                            column.LastColumn = currentColumnWorksheet + 1;
                            // Width grows by a quarter of the measured length plus 5. For example,
                            // a longest text of 20 characters gives 20 + 5 + 5 = 30.
                            column.Width = maxcolumnwidth + Math.Ceiling(((double)maxcolumnwidth) / 4) + 5;
                            subworksheet.Columns.Add(column);
                            currentColumnWorksheet += 1;
                        }
                        currentRow += 1;
                        currentColumnWorksheet = 5;
                    }
                    else
                    {
                        subworksheet["A1"] = new Cell(IL8NHelper._getstring(category, "S35", "OneDrive Data Not Available"));
                        subworksheet["A1"].Format = new CellFormat();
                        subworksheet["A1"].Format.Font = fontNAData;
                    }
                    // A detail sheet is added for every range whether or not it has data, so there
                    // are always four detail sheets.
                    workbook.Sheets.Add(subworksheet);
                }

                // chart sheets
                Worksheet totalFilesSheet = new Worksheet();
                // Each chart sheet collects its pictures in its own DrawingObjects, which are
                // attached after the loop.
                Worksheet activeFilesSheet = new Worksheet();
                Worksheet storageUseSheet = new Worksheet();
                DrawingObjects drawingTotalFiles = new DrawingObjects();
                DrawingObjects drawingActiveFiles = new DrawingObjects();
                DrawingObjects drawingStorageUse = new DrawingObjects();

                totalFilesSheet.Name = IL8NHelper._getstring(category, "S25", "Total Files Charts");
                activeFilesSheet.Name = IL8NHelper._getstring(category, "S26", "Active Files Charts");
                storageUseSheet.Name = IL8NHelper._getstring(category, "S27", "Storage Use Charts");

                currentRow = 1;
                // Each chart picture spans 20 rows, and the next slot starts one row below it at
                // +21.
                int increment = 20;
                // Next free row on each chart sheet: index 0 is total files, 1 is active files, 2
                // is storage. They advance separately because one sheet may show a chart while
                // another shows a one-row message. For example, a 7-day chart at row 1 and a
                // 30-day message at row 22 put the 90-day item at row 23.
                int[] storeColumnData = new int[] { 1, 1, 1 }; // TF,AF,SU

                foreach (int n in daysList)
                {

                    Dictionary<DateTime, long> totalDateLong = new Dictionary<DateTime, long>();
                    Dictionary<DateTime, long> activeDateLong = new Dictionary<DateTime, long>();
                    Dictionary<DateTime, long> storageDateLong = new Dictionary<DateTime, long>();
                    // Fresh dictionaries are filled for each range n, so each chart only uses its
                    // own window.
                    MicrosoftCloudReportHelperNA.PopulateOneDriveSummaryData(cloudData, n, ref totalDateLong, ref activeDateLong, ref storageDateLong);

                    // Three outcomes apply for each series. No entries gives "not available",
                    // entries summing to zero give the blank-chart message, and anything else is
                    // drawn as a chart.
                    if (totalDateLong.ToList()?.Count > 0)
                    {
                        if (!CheckEmptyChart(totalDateLong))
                        {
                            using (MemoryStream memoryStreamTC = new MemoryStream())
                            {
                                // n is passed as dayParam so the date axis matches the range, and
                                // the rendered image ends up in memoryStreamTC.
                                generateChart(IL8NHelper._getstring(category, "S28", "Total Files By Day") + " (" + n + IL8NHelper._getstring(category, "S34", " Day") + ") ", "", memoryStreamTC, reportStyle, totalDateLong.ToList(), n, DateTimeIntervalType.Days, 1);
                                // The picture is anchored from column 0 at the current free row
                                // and covers 20 columns and 20 rows.
                                DrawingObject totalFilesDrawing = CreateAnchor(memoryStreamTC, storeColumnData[0], increment, 0, 20);
                                drawingTotalFiles.Anchors.Add(totalFilesDrawing);
                                storeColumnData[0] += (increment + 1);
                            }
                        }
                        else
                        {
                            totalFilesSheet[1, storeColumnData[0]] = new Cell(n + IL8NHelper._getstring(category, "S36", "-Day chart data is blank."));
                            totalFilesSheet[1, storeColumnData[0]].Format = new CellFormat();
                            totalFilesSheet[1, storeColumnData[0]].Format.Font = fontNAData;
                            storeColumnData[0] += 1;
                        }
                    }
                    else
                    {
                        totalFilesSheet[1, storeColumnData[0]] = new Cell(n + IL8NHelper._getstring(category, "S34", " Day") + " " + IL8NHelper._getstring(category, "S35", "OneDrive Data is Not Available"));
                        totalFilesSheet[1, storeColumnData[0]].Format = new CellFormat();
                        totalFilesSheet[1, storeColumnData[0]].Format.Font = fontNAData;
                        storeColumnData[0] += 1;
                    }

                    if (activeDateLong.ToList()?.Count > 0)
                    {
                        if (!CheckEmptyChart(activeDateLong))
                        {
                            using (MemoryStream memoryStreamTC = new MemoryStream())
                            {
                                generateChart(IL8NHelper._getstring(category, "S29", "Total Active Files By Day") + " (" + n + IL8NHelper._getstring(category, "S34", " Day") + ") ", "", memoryStreamTC, reportStyle, activeDateLong.ToList(), n, DateTimeIntervalType.Days, 1);
                                DrawingObject totalFilesDrawing = CreateAnchor(memoryStreamTC, storeColumnData[1], increment, 0, 20);
                                drawingActiveFiles.Anchors.Add(totalFilesDrawing);
                                storeColumnData[1] += (increment + 1);
                            }
                        }
                        else
                        {
                            // The active-files sheet explains a zero sum as no active files in the
                            // period, instead of using the generic blank message.
                            activeFilesSheet[1, storeColumnData[1]] = new Cell(IL8NHelper._getstring(category, "S37", "No files were found to be active in the past ") + n + IL8NHelper._getstring(category, "S38", " days."));
                            activeFilesSheet[1, storeColumnData[1]].Format = new CellFormat();
                            activeFilesSheet[1, storeColumnData[1]].Format.Font = fontNAData;
                            storeColumnData[1] += 1;
                        }
                    }
                    else
                    {
                        activeFilesSheet[1, storeColumnData[1]] = new Cell(n + IL8NHelper._getstring(category, "S34", " Day") + " " + IL8NHelper._getstring(category, "S35", "OneDrive Data is Not Available"));
                        activeFilesSheet[1, storeColumnData[1]].Format = new CellFormat();
                        activeFilesSheet[1, storeColumnData[1]].Format.Font = fontNAData;
                        storeColumnData[1] += 1;
                    }
                    if (storageDateLong.ToList()?.Count > 0)
                    {
                        if (!CheckEmptyChart(storageDateLong))
                        {
                            using (MemoryStream memoryStreamTC = new MemoryStream())
                            {
                                // Storage values are scaled into one unit before charting, so the
                                // axis shows MB, GB or TB rather than raw bytes.
                                List<KeyValuePair<DateTime, long>> normalized = new List<KeyValuePair<DateTime, long>>();
                                long average = 0;
                                foreach (var k in storageDateLong) average += k.Value;
                                // The average uses integer division, and the unit is chosen with
                                // strict greater-than checks. An average exactly equal to
                                // BITSINAGIG stays in MB. An average above BITSINATER switches to
                                // TB.
                                average /= storageDateLong.Count;
                                long referenceTo = BITSINAMEG;
                                string idk = "MB";
                                if (average > BITSINAGIG)
                                {
                                    if (average > BITSINATER)
                                    {
                                        referenceTo = BITSINATER;
                                        idk = "TB";
                                    }
                                    else
                                    {
                                        referenceTo = BITSINAGIG;
                                        idk = "GB";
                                    }
                                }
                                foreach (var k in storageDateLong)
                                {
                                    // Integer division truncates each value. With GB chosen, a day
                                    // holding 1.5 GB is plotted as 1, and values below one unit
                                    // are plotted as 0.
                                    normalized.Add(new KeyValuePair<DateTime, long>(k.Key, k.Value / referenceTo));
                                }
                                // idk is also appended to the chart title, so the title names the
                                // unit that was chosen.
                                generateChart(IL8NHelper._getstring(category, "S30", "Total Storage Used By Day") + " (" + n + IL8NHelper._getstring(category, "S34", " Day") + ") (" + idk + ")", idk, memoryStreamTC, reportStyle, normalized, n, DateTimeIntervalType.Days, 1);
                                DrawingObject totalFilesDrawing = CreateAnchor(memoryStreamTC, storeColumnData[2], increment, 0, 20);
                                drawingStorageUse.Anchors.Add(totalFilesDrawing);
                                storeColumnData[2] += (increment + 1);
                            }
                        }
                        else
                        {
                            storageUseSheet[1, storeColumnData[2]] = new Cell(n + IL8NHelper._getstring(category, "S36", "-Day chart data is blank"));
                            storageUseSheet[1, storeColumnData[2]].Format = new CellFormat();
                            storageUseSheet[1, storeColumnData[2]].Format.Font = fontNAData;
                            storeColumnData[2] += 1;
                        }
                    }
                    else
                    {
                        storageUseSheet[1, storeColumnData[2]] = new Cell(n + IL8NHelper._getstring(category, "S34", " Day") + " " + IL8NHelper._getstring(category, "S35", "OneDrive Data is Not Available"));
                        storageUseSheet[1, storeColumnData[2]].Format = new CellFormat();
                        storageUseSheet[1, storeColumnData[2]].Format.Font = fontNAData;
                        storeColumnData[2] += 1;
                    }
                }
                // Drawings are attached only after all four ranges have added their anchors.
                totalFilesSheet.DrawingObjects = drawingTotalFiles;
                activeFilesSheet.DrawingObjects = drawingActiveFiles;
                storageUseSheet.DrawingObjects = drawingStorageUse;

                // The chart sheets come last, after the Overview and the four detail sheets.
                workbook.Sheets.Add(totalFilesSheet);
                workbook.Sheets.Add(activeFilesSheet);
                workbook.Sheets.Add(storageUseSheet);
            }
            catch (Exception ex)
            {
                // response to failed report outputs here
                Console.WriteLine(ex.ToString());
            }

            // clean up sheets
            OfficeApiXlsUtil.CleanWorkbook(workbook);
            // Page setup is applied after cleanup and before saving. The workbook is passed by ref
            // to the helper.
            OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);

            // Saving happens whether or not the try block finished, so a failed build still writes
            // the sheets added before the failure.
            workbook.Save(outStream);
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Returns true when the values sum to zero or less, which includes an empty dictionary.
        /// For example, {0, 0} gives true and {0, 5} gives false, so a single non-zero day is
        /// enough to draw a chart.
        /// </summary>
        public static bool CheckEmptyChart(Dictionary<DateTime, long> data)
        {
            long totalEntry = 0;
            foreach (KeyValuePair<DateTime, long> entry in data)
            {
                totalEntry += entry.Value;
            }
            if (totalEntry > 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Wraps the chart image bytes in a picture and pins it between two cells. The start point
        /// is (col, row) and the end point is (col + colInc, row + rowInc), each offset by 1 point.
        /// For example, (row 22, 20, 0, 20) covers rows 22 to 42 and columns 0 to 20.
        /// </summary>
        public static TwoCellAnchor CreateAnchor(MemoryStream memoryStream, int row, int rowInc, int col, int colInc)
        {
            Picture picture = new Picture();
            byte[] memoryStreamArray = memoryStream.ToArray();
            // The local idString hides the static field, so the class-qualified name is used to
            // read the counter and advance it. Each picture therefore gets a distinct id and file
            // name such as 3.png.
            string idString = OneDriveUsageExcelReport.idString + "";
            OneDriveUsageExcelReport.idString++;
            // ToArray copies the whole buffer regardless of the stream position, so the caller
            // does not need to rewind after rendering.
            picture = new Picture(idString + ".png", memoryStreamArray);
            TwoCellAnchor anchor = new TwoCellAnchor();
            anchor.Start = new StartAnchorPoint();
            anchor.Start.Column = col;
            anchor.Start.Row = row;
            anchor.Start.ColumnOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Point);
            anchor.Start.RowOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Point);

            anchor.End = new EndAnchorPoint();
            anchor.End.Column = col + colInc;
            anchor.End.Row = row + rowInc;
            anchor.End.ColumnOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Point);
            anchor.End.RowOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Point);

            picture.ID = idString;
            // The display name is a random file name, separate from the numbered id.
            picture.Name = Path.GetRandomFileName();
            picture.Locking = new Independentsoft.Office.Drawing.PictureLocking();
            // The aspect ratio is locked and the image is stretched to fill its frame. The anchor
            // cells, not the transform below, set where the picture sits on the sheet.
            picture.Locking.DisallowAspectRatioChange = true;

            picture.Stretch = new Independentsoft.Office.Drawing.Stretch();
            picture.Stretch.FillRectangle = new Independentsoft.Office.Drawing.FillRectangle();
            picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D();
            picture.ShapeProperties.Transform2D.Offset = new Independentsoft.Office.Drawing.Offset(1219200, 381000);
            picture.ShapeProperties.Transform2D.Extents = new Independentsoft.Office.Drawing.Extents(6096000, 4572000);
            picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
            anchor.Element = picture;
            // The empty ClientData element is attached to every anchor that is created.
            anchor.ClientData = new ClientData();
            return anchor;
        }
        /// <summary>
        /// Adjusts the date-axis settings for the range, then has OtherCharts draw a sky-blue
        /// date/value column chart into memoryStream. Only dayParam changes the interval type,
        /// interval and format; the defaults passed by callers apply otherwise.
        /// </summary>
        public static void generateChart(string title, string yAxisUnit, MemoryStream memoryStream, IReportStyle reportStyle, List<KeyValuePair<DateTime, long>> fileKVPList, int dayParam, DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days, int dateTimeInterval = 1, string dateFormat = "", int fontSize = 26)
        {


            adjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref dateTimeInterval, ref dateFormat);
            OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(title,
                    memoryStream,
                    reportStyle,
                    fileKVPList,
                    "",
                    Color.SkyBlue,
                    dateTimeIntervalType,
                    dateTimeInterval,
                    dateFormat,
                    fontSize);
        }

        // Adjusting parameters according to day parameters. Should clean up the data a little (but not too much)
        public static void adjustDateTimeSettings(int dayParam, ref DateTimeIntervalType dateTimeIntervalType, ref int dateTimeInterval, ref string dateFormat)
        {
            // Only 90 and 180 change the settings. At 90 days ticks fall every two weeks with
            // month-day-year labels, and at 180 days ticks are monthly with month-year labels. Any
            // other value, such as 7 or 30, keeps the daily interval and the format the caller
            // passed.
            if (dayParam == 90)
            {
                dateTimeIntervalType = DateTimeIntervalType.Weeks;
                dateTimeInterval = 2;
                dateFormat = "MMM-dd-yy";
            }
            if (dayParam == 180)
            {
                dateTimeIntervalType = DateTimeIntervalType.Months;
                dateTimeInterval = 1;
                dateFormat = "MMM-yy";
            }
        }


    }
}
