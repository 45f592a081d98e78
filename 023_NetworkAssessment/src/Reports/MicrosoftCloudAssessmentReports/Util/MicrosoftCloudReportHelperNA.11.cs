/*
 * Builds Word tables and lookup dictionaries for the cloud assessment report from rows in the
 * assessment SQLite database. The Populate methods run queries through data.db.GetDataTable and
 * fill dictionaries the caller passes by ref; a key is added only if it is not already there, so
 * the first row seen for a key wins. GetPremiseSyncTable turns a property/value dictionary, shaped
 * like the one PopulateOnPremiseSyncTable fills, into row lists and hands them to
 * GetFastPremiseSyncTable. The two table builders drop columns, rescale the widths of the columns
 * that remain, then emit a header row and data rows through OfficeWordAPIUtil or ReportModernUtil.
 * Database and row errors are caught and dropped, so callers get partial or empty results rather
 * than exceptions.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Produces a basic Word table from parallel header and row lists: header entry i describes
        /// column i of every row. Columns are filtered first, then widths are recomputed for the
        /// survivors, so a cell's width comes from the adjusted header at the same position. Only
        /// columns 0 and 1 get dedicated cell handling: column 0 is a single left-aligned
        /// paragraph, and column 1 is split into several paragraphs. The two border flags add a
        /// single right border, in the header background colour, to one of those two cells.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table MakeSupportedServicesTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<Independentsoft.Office.Word.HorizontalAlignmentType> overrideAlignment = null, List<Independentsoft.Office.Word.Color> overrideBackColors = null, Dictionary<int, Independentsoft.Office.Word.Color> indexesAndRightBorderColorsDict = null)
        {
            var table = OfficeWordAPIUtil.BasicTable();
            // With no data rows there is nothing to size columns by, so the empty table is
            // returned and no header row is written.
            if (dataRowsListOfListStrings.Count == 0)
            {
                return table;
            }

            // The index list starts from GetTableColumnIndexesToKeep and is used for both the
            // headers and the row cells. A header and a cell stay paired only when they share the
            // same original index.
            List<int> keepThese = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);
            // Overrides the chosen indexes with every index of the first row. For example, a first
            // row of three strings gives 0, 1, 2, whatever GetTableColumnIndexesToKeep returned.
            if (alwaysIncludeAllColumns)
            {
                keepThese.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                    {
                        keepThese.Add(i);
                    }
                }
            }

            // When no column survives, the table is returned without a header row rather than with
            // an empty one.
            if (keepThese.Count == 0)
            {
                return table;
            }

            List<KeyValuePair<string, int>> headerColumnTitlesAndWidthsKVpsChosenColumnsOnly = new List<KeyValuePair<string, int>>();
            // Keeps header entries whose position is in the kept list, preserving their order.
            // With headers A, B, C and kept 0 and 2, the result is A and C.
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                if (keepThese.Contains(i))
                {
                    headerColumnTitlesAndWidthsKVpsChosenColumnsOnly.Add(headerTitlesAndWidthsKvps[i]);
                }
            }

            // Each row is rebuilt the same way, so its cells shift left to line up with the
            // filtered headers. Rows shorter or longer than the header list are filtered by their
            // own length.
            List<List<string>> newDataRowsListOfListStrings = new List<List<string>>();
            foreach (List<string> row in dataRowsListOfListStrings)
            {
                List<string> newRow = new List<string>();

                for (int i = 0; i < row.Count; i++)
                {
                    if (keepThese.Contains(i))
                    {
                        newRow.Add(row[i]);
                    }
                }

                newDataRowsListOfListStrings.Add(newRow);
            }

            // The titles and widths used from here on come from
            // GetAdjustedRemainingHeaderColumnWidths, not from the caller's original widths.
            List<KeyValuePair<string, int>> reAdjustedHeaderTitlesAndWidths = GetAdjustedRemainingHeaderColumnWidths(headerColumnTitlesAndWidthsKVpsChosenColumnsOnly);

            /////////Make the table header
            Independentsoft.Office.Word.Paragraph[] headers = new Independentsoft.Office.Word.Paragraph[reAdjustedHeaderTitlesAndWidths.Count];
            // All header paragraphs are bold and left-aligned here, regardless of the
            // overrideAlignment argument.
            for (int i = 0; i < reAdjustedHeaderTitlesAndWidths.Count; i++)
            {
                headers[i] = OfficeWordAPIUtil.CreateParagraph(reAdjustedHeaderTitlesAndWidths[i].Key, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
            }
            // colWidths is indexed by cell position below, so each kept row cell needs an adjusted
            // header at the same position.
            int[] colWidths = new int[reAdjustedHeaderTitlesAndWidths.Count];
            for (int i = 0; i < reAdjustedHeaderTitlesAndWidths.Count; i++)
            {
                colWidths[i] = reAdjustedHeaderTitlesAndWidths[i].Value;
            }

            // The header row is written before any data row, so it is the table's first row.
            OfficeWordAPIUtil.CreateHeaderRow(headers, colWidths, "center", table);

            ///////add all list rows
            for (int row = 0; row < newDataRowsListOfListStrings.Count; row++)
            {
                List<string> columnList = newDataRowsListOfListStrings[row];
                var tableRow = new Independentsoft.Office.Word.Tables.Row();
                for (int col = 0; col < columnList.Count; col++)
                {
                    string colTxt = columnList[col];
                    Independentsoft.Office.Word.Tables.Cell cell = null;

                    // Column 0 is one left-aligned paragraph holding the whole text.
                    if (col == 0)
                    {
                        var paraCell1 = OfficeWordAPIUtil.CreateParagraph(colTxt, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                        cell = OfficeWordAPIUtil.CreateCell(paraCell1, colWidths[col]);

                        if (firstCellRightBlackBorder)
                        {
                            cell.RightBorder = new Independentsoft.Office.Word.RightBorder() { Style = Independentsoft.Office.Word.StandardBorderStyle.Single, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                        }
                    }

                    if (col == 1)
                    {
                        // Column 1 text is split on semicolons, and each trimmed piece becomes its
                        // own paragraph in one cell. For example, "a; b;c" gives three paragraphs:
                        // a, b and c. The first piece creates the cell and later pieces are
                        // appended to it, so the cell must exist before Add is called.
                        string[] interalLines = colTxt.Split(';');
                        int internalLinesCount = 0;
                        foreach (string internalLine in interalLines)
                        {
                            if (internalLinesCount == 0)
                            {
                                var paraCell1 = OfficeWordAPIUtil.CreateParagraph(internalLine.Trim(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                                cell = OfficeWordAPIUtil.CreateCell(paraCell1, colWidths[col]);
                                internalLinesCount++;
                            }
                            else
                            {
                                var paraCell1 = OfficeWordAPIUtil.CreateParagraph(internalLine.Trim(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                                cell.Add(paraCell1);
                                internalLinesCount++;
                            }
                        }

                        // The border is set after all paragraphs are added, so it applies to the
                        // finished multi-line cell.
                        if (secondCellRightBlackBorder)
                        {
                            cell.RightBorder = new Independentsoft.Office.Word.RightBorder() { Style = Independentsoft.Office.Word.StandardBorderStyle.Single, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                        }
                    }

                    if (colorHyperlinkText)
                    {
                        if (colTxt.ToLower().StartsWith("http"))
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }

                    tableRow.Add(cell);
                }

                // Without override colours, rows get the helper's default styling. Otherwise
                // overrideBackColors is read by row position, so it needs at least one entry per
                // data row.
                if (overrideBackColors == null)
                {
                    OfficeWordAPIUtil.AddRowToTable(table, tableRow);
                }
                else
                {
                    OfficeWordAPIUtil.AddRowToTableWithBackColor(table, tableRow, overrideBackColors[row]);
                }
            }

            // Text size is applied once, after every row is present, so it covers the header and
            // all data rows.
            OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }
        #region Adjust R builtins like CAPS into separate words
        /// <summary>
        /// Inserts a space at word boundaries in a compact identifier. "OnPremisesSyncEnabled"
        /// becomes "On Premises Sync Enabled", and "Sync15Days" becomes "Sync 15 Days".
        /// </summary>
        public static string splitStringIntoWords(string wordString)
        {
            // IgnorePatternWhitespace makes the spaces around each | part of the layout only, not
            // literal matches. The three zero-width alternatives match the following positions:
            // after a capital that is followed by two more capitals; before a capital that follows
            // a non-capital; and after a letter that is followed by a non-letter. Replace puts a
            // space at each matched position without removing characters.
            Regex r = new Regex(@"(?<=[A-Z])(?=[A-Z][A-Z]) | (?<=[^A-Z])(?=[A-Z]) | (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);

            string string2Split = wordString;

            // Split on capital letters
            return r.Replace(string2Split, " ");
        }
        #endregion
        #region Specifics
        /// <summary>
        /// Fills propertyValueDict with the on-premises sync enabled flag and the last sync time,
        /// read from the organization table. Keys come from the two Issue string getters, so
        /// GetPremiseSyncTable can recognise them. Existing keys are never overwritten. A null data
        /// argument leaves the dictionary unchanged.
        /// </summary>
        public static void PopulateOnPremiseSyncTable(CloudData data, ref Dictionary<string, string> propertyValueDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable table = new DataTable();
                    // Reads every organization row, but because keys are added only once, the
                    // first row that supplies each key determines its value.
                    string retVal = data.db.GetDataTable($"select * from organization", ref table);
                    foreach (DataRow row in table.Rows)
                    {
                        try
                        {
                            string ID = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                            // The enabled flag is stored as the yes/no text from
                            // GetYesNoInsteadOfTrueFalse, not as the raw database value.
                            string OnPremisesSyncEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesSyncEnabled"));
                            string OnPremisesLastSyncDateTime = SQLiteDatabase.GetStringFromDataRow(row, "OnPremisesLastSyncDateTime");

                            // Index 0 is the enabled key and index 1 is the last-synced key. The
                            // two checks below depend on that order.
                            List<string> syncKeys = new List<string>() { Issue.GetMicrosoftCloudOnPremiseSyncEnabledString(), Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString() };
                            if (!propertyValueDict.ContainsKey(syncKeys[0]))
                            {
                                propertyValueDict.Add(syncKeys[0], OnPremisesSyncEnabled);
                            }

                            if (!propertyValueDict.ContainsKey(syncKeys[1]))
                            {
                                propertyValueDict.Add(syncKeys[1], OnPremisesLastSyncDateTime);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds the two-column Property/Setting table for the on-premises sync section, with
        /// widths 40 and 60. Each dictionary entry becomes one row, in the dictionary's enumeration
        /// order. The flag is passed on so that GetFastPremiseSyncTable can colour the final cell
        /// red.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetPremiseSyncTable(style.IReportStyle reportStyle, Independentsoft.Office.Word.WordDocument doc,
            Dictionary<string, string> propertyValueDict, bool hasIssueOnPremiseSyncHasNotOccurredIn15Days)
        {
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>() { new KeyValuePair<string, int>($"{IL8NHelper._getstring(category, "S184", "Property")}", 40), new KeyValuePair<string, int>($"{IL8NHelper._getstring(category, "S185", "Setting")}", 60) };
            List<List<string>> dataListOfListStrings = new List<List<string>>();

            // Each key becomes the first cell of its row, and the second cell is chosen from the
            // value below.
            foreach (string propertyKey in propertyValueDict.Keys)
            {
                string propValue = GetValueIfDictContainsKey(propertyKey, propertyValueDict);
                List<string> aDataRow = new List<string>();
                aDataRow.Add(propertyKey);

                // An empty or null value gets localized wording, picked by which Issue key the row
                // is. For the enabled key the text is "On-Premise Never Synced", and for the
                // last-synced key it is "<never>". Any other key with an empty value yields a row
                // holding only the property cell.
                if (string.IsNullOrEmpty(propValue))
                {
                    if (propertyKey.Equals(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                    {
                        aDataRow.Add($"{IL8NHelper._getstring(category, "S384", "On-Premise Never Synced")}");
                    }
                    if (propertyKey.Equals(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                    {
                        aDataRow.Add($"{IL8NHelper._getstring(category, "S385", "<never>")}");
                    }
                }
                else
                {
                    // Every non-empty value, not only the sync time, goes through reportStyle's
                    // date formatting and time-zone conversion.
                    aDataRow.Add(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(propValue));
                }
                dataListOfListStrings.Add(aDataRow);
            }

            List<Independentsoft.Office.Word.HorizontalAlignmentType> overrideAlignment = new List<Independentsoft.Office.Word.HorizontalAlignmentType>() { Independentsoft.Office.Word.HorizontalAlignmentType.Left, Independentsoft.Office.Word.HorizontalAlignmentType.Left };
            // The modern table created above is replaced by the builder's result. Passing
            // alwaysIncludeAllColumns as true keeps both columns, and the first cell gets a right
            // border. The two-entry alignment list forces both columns to left alignment.
            table = GetFastPremiseSyncTable(headerTitlesAndWidthsKvps, dataListOfListStrings, true, false, false, true, overrideAlignment, hasIssueOnPremiseSyncHasNotOccurredIn15Days);
            return table;
        }
        /// <summary>
        /// Works like MakeSupportedServicesTable for column filtering and width adjustment, but
        /// uses the ReportModernUtil table, header and row helpers. Alignment defaults to left for
        /// the first column and centre for the others, unless overrideAlignment is given. Every
        /// cell is one paragraph; column 1 is not split on semicolons.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetFastPremiseSyncTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder, bool colorHyperlinkText, bool secondCellRightBlackBorder, bool alwaysIncludeAllColumns, List<Independentsoft.Office.Word.HorizontalAlignmentType> overrideAlignment, bool hasIssueOnPremiseSyncHasNotOccurredIn15Days)
        {
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            if (dataRowsListOfListStrings.Count == 0)
            {
                return table;
            }

            // Column selection works as in MakeSupportedServicesTable. With
            // alwaysIncludeAllColumns, the count comes from the first row only.
            List<int> keepThese = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);
            if (alwaysIncludeAllColumns)
            {
                keepThese.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                    {
                        keepThese.Add(i);
                    }
                }
            }

            if (keepThese.Count == 0)
            {
                return table;
            }

            List<KeyValuePair<string, int>> headerColumnTitlesAndWidthsKVpsChosenColumnsOnly = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                if (keepThese.Contains(i))
                {
                    headerColumnTitlesAndWidthsKVpsChosenColumnsOnly.Add(headerTitlesAndWidthsKvps[i]);
                }
            }

            List<List<string>> newDataRowsListOfListStrings = new List<List<string>>();
            foreach (List<string> row in dataRowsListOfListStrings)
            {
                List<string> newRow = new List<string>();

                for (int i = 0; i < row.Count; i++)
                {
                    if (keepThese.Contains(i))
                    {
                        newRow.Add(row[i]);
                    }
                }

                newDataRowsListOfListStrings.Add(newRow);
            }

            List<KeyValuePair<string, int>> reAdjustedHeaderTitlesAndWidths = GetAdjustedRemainingHeaderColumnWidths(headerColumnTitlesAndWidthsKVpsChosenColumnsOnly);

            /////////Make the table header
            Independentsoft.Office.Word.Paragraph[] headers = new Independentsoft.Office.Word.Paragraph[reAdjustedHeaderTitlesAndWidths.Count];
            // The default alignment is computed first and then replaced when overrideAlignment is
            // present. overrideAlignment is indexed by the adjusted header position, so it needs
            // one entry per kept column.
            for (int i = 0; i < reAdjustedHeaderTitlesAndWidths.Count; i++)
            {
                if (i == 0)
                {
                    headers[i] = OfficeWordAPIUtil.CreateParagraph(reAdjustedHeaderTitlesAndWidths[i].Key, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
                }
                else
                {
                    headers[i] = OfficeWordAPIUtil.CreateParagraph(reAdjustedHeaderTitlesAndWidths[i].Key, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                }

                if (overrideAlignment != null)
                {
                    headers[i] = OfficeWordAPIUtil.CreateParagraph(reAdjustedHeaderTitlesAndWidths[i].Key, overrideAlignment[i], true, false, false);
                }
            }

            int[] colWidths = new int[reAdjustedHeaderTitlesAndWidths.Count];
            for (int i = 0; i < reAdjustedHeaderTitlesAndWidths.Count; i++)
            {
                colWidths[i] = reAdjustedHeaderTitlesAndWidths[i].Value;
            }

            // The header row goes through the modern-report helper, so its styling differs from
            // the OfficeWordAPIUtil header used by MakeSupportedServicesTable.
            ReportModernUtil.CreateHeaderRowReportModernization(headers, colWidths, "center", table);

            ///////add all list rows
            for (int row = 0; row < newDataRowsListOfListStrings.Count; row++)
            {
                List<string> columnList = newDataRowsListOfListStrings[row];
                var tableRow = new Independentsoft.Office.Word.Tables.Row();
                for (int col = 0; col < columnList.Count; col++)
                {
                    string colTxt = columnList[col];

                    Independentsoft.Office.Word.Paragraph paragraph = null;
                    if (col == 0)
                    {
                        paragraph = OfficeWordAPIUtil.CreateParagraph(colTxt, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        paragraph = OfficeWordAPIUtil.CreateParagraph(colTxt, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                    }

                    // The same override list also drives data cell alignment by column position,
                    // which keeps header and body alignment matched.
                    if (overrideAlignment != null)
                    {
                        paragraph = OfficeWordAPIUtil.CreateParagraph(colTxt, overrideAlignment[col], false, false, false);
                    }

                    // A cell's width comes from the adjusted header at the same position.
                    Independentsoft.Office.Word.Tables.Cell cell = OfficeWordAPIUtil.CreateCell(paragraph, colWidths[col]);

                    if (col == 0)
                    {
                        if (firstCellRightBlackBorder)
                        {
                            cell.RightBorder = new Independentsoft.Office.Word.RightBorder() { Style = Independentsoft.Office.Word.StandardBorderStyle.Single, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                        }
                    }

                    if (col == 1)
                    {
                        if (secondCellRightBlackBorder)
                        {
                            cell.RightBorder = new Independentsoft.Office.Word.RightBorder() { Style = Independentsoft.Office.Word.StandardBorderStyle.Single, Color = OfficeWordAPIUtil.TableHeaderBackgroundColor };
                        }
                    }

                    if (colorHyperlinkText)
                    {
                        if (colTxt.ToLower().StartsWith("http"))
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }

                    // Only the final cell of the final row is recoloured red, and only when the
                    // flag is set. This happens after any hyperlink colouring, so red is the last
                    // colour applied.
                    if (row == newDataRowsListOfListStrings.Count - 1)
                    {
                        if (col == columnList.Count - 1)
                        {
                            if (hasIssueOnPremiseSyncHasNotOccurredIn15Days)
                            {
                                OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.SystemDrawingRed);
                            }
                        }
                    }

                    tableRow.Add(cell);
                }

                // Rows are added without the per-row background override that the other builder
                // supports.
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow);
            }

            OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }
        /// <summary>
        /// Fills one dictionary per application attribute, each keyed by the application Id, from
        /// the application table joined with its Info rows. For each Id, the first joined row sets
        /// every dictionary entry, and later rows with the same Id leave them unchanged. The
        /// display-name dictionary is then rebuilt sorted by name. Client secret expiry is read
        /// only when populateIdClientSecretExpiresRaw is true.
        /// </summary>
        public static void PopulateApplicationsTable(CloudData data, string[] savedServices,
            ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idAppIdDict, ref Dictionary<string, string> idCreateDateDict,
            ref Dictionary<string, string> idPublisherDict, ref Dictionary<string, string> idSignInAudienceDict, ref Dictionary<string, string> idIsFallbackDict,
            ref Dictionary<string, string> idPublicClientDict, ref Dictionary<string, Dictionary<ApplicationInfoUrlType, string>> idInfoUrls,
            ref Dictionary<string, string> idClientSecretExpiresRawDict, bool populateIdClientSecretExpiresRaw = false)
        {
            if (data != null)
            {
                try
                {
                    DataTable table = new DataTable();
                    // The left join keeps applications that have no Info row labelled
                    // Applications; their ad.* columns come back empty. An application with
                    // several matching Info rows produces several result rows.
                    string retVal = data.db.GetDataTable($"select a.Id as Id, a.DisplayName as DisplayName, a.AppId as AppId, a.CreatedDateTime as CreatedDateTime, a.SignInAudience as SignInAudience, a.IsFallbackPublicClient as IsFallbackPublicClient, a.PublicClient as PublicClient,ad.*  from application a  left join (select * from Info where Label='Applications') ad on a.Id=ad.ParentId  ", ref table);
                    foreach (DataRow row in table.Rows)
                    {
                        try
                        {
                            string ID = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                            string appDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                            string appId = SQLiteDatabase.GetStringFromDataRow(row, "AppId");
                            string appCreateDate = SQLiteDatabase.GetStringFromDataRow(row, "CreateDateTime");
                            string appPublisherDomain = SQLiteDatabase.GetStringFromDataRow(row, "PublisherDomain");
                            string appSignInAudience = SQLiteDatabase.GetStringFromDataRow(row, "SignInAudience");
                            string appIsFallback = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsFallbackPublicClient"));
                            string appPublicClient = SQLiteDatabase.GetStringFromDataRow(row, "PublicClient");

                            string dataName = SQLiteDatabase.GetStringFromDataRow(row, "adName");
                            string dataValue = SQLiteDatabase.GetStringFromDataRow(row, "adValue");

                            // The display name passes through ReplaceBySavedServices before it is
                            // stored.
                            appDisplayName = ReplaceBySavedServices(savedServices, appDisplayName);
                            // Each dictionary has its own presence check, so an Id already present
                            // in one dictionary can still be added to the others.
                            if (!idDisplayNameDict.ContainsKey(ID))
                            {
                                idDisplayNameDict.Add(ID, appDisplayName);
                            }

                            if (!idAppIdDict.ContainsKey(ID))
                            {
                                idAppIdDict.Add(ID, appId);
                            }

                            if (!idCreateDateDict.ContainsKey(ID))
                            {
                                idCreateDateDict.Add(ID, appCreateDate);
                            }

                            if (!idPublisherDict.ContainsKey(ID))
                            {
                                idPublisherDict.Add(ID, appPublisherDomain);
                            }

                            // Sign-in audience values are matched case-insensitively.
                            // "AzureADMyOrg" becomes the localized "My Org", "AzureADMultipleOrgs"
                            // becomes "Multiple Orgs", and other values are stored unchanged. A
                            // row that throws here is skipped by the empty catch, and entries
                            // already added for that row remain.
                            if (!idSignInAudienceDict.ContainsKey(ID))
                            {
                                if (appSignInAudience.ToLower() == "azureadmyorg")
                                {
                                    appSignInAudience = $"{IL8NHelper._getstring(category, "S186", "My Org")}";
                                }
                                if (appSignInAudience.ToLower() == "azureadmultipleorgs")
                                {
                                    appSignInAudience = $"{IL8NHelper._getstring(category, "S187", "Multiple Orgs")}";
                                }
                                idSignInAudienceDict.Add(ID, appSignInAudience);
                            }

                            if (!idIsFallbackDict.ContainsKey(ID))
                            {
                                idIsFallbackDict.Add(ID, appIsFallback);
                            }

                            if (!idPublicClientDict.ContainsKey(ID))
                            {
                                idPublicClientDict.Add(ID, appPublicClient);
                            }

                            if (!idInfoUrls.ContainsKey(ID))
                            {
                                idInfoUrls.Add(ID, new Dictionary<ApplicationInfoUrlType, string>());
                                // Each ApplicationInfoUrlType member name is read as a column name
                                // from the joined row, and only non-empty URLs are kept. An
                                // application with no Info row therefore gets an empty inner
                                // dictionary.
                                foreach (var sstype in Enum.GetValues(typeof(ApplicationInfoUrlType)))
                                {
                                    var url = SQLiteDatabase.GetStringFromDataRow(row, sstype.ToString());
                                    if (!string.IsNullOrEmpty(url)) idInfoUrls[ID].Add((ApplicationInfoUrlType)sstype, url);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                        }
                    }

                    try
                    {
                        // The sorted dictionary is assigned through the ref parameter, so the
                        // caller's variable now refers to a new instance rather than the one it
                        // passed in.
                        var temp = idDisplayNameDict.OrderBy(x => x.Value);
                        idDisplayNameDict = temp.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception e)
                    {
                    }
                }
                catch (Exception e)
                {
                }

                // This block runs even if the application query above failed, because that failure
                // was caught.
                if (populateIdClientSecretExpiresRaw)
                {
                    try
                    {
                        DataTable table = new DataTable();
                        // The inner join returns one row per password credential, so an
                        // application with several secrets appears several times.
                        string retVal = data.db.GetDataTable($"SELECT Application.Id, PasswordCredentials.EndDateTime FROM Application INNER JOIN PasswordCredentials ON Application.Id=PasswordCredentials.ParentId", ref table);
                        foreach (DataRow row in table.Rows)
                        {
                            try
                            {
                                string ID = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                                string expiresRaw = SQLiteDatabase.GetStringFromDataRow(row, "EndDateTime");

                                // Only the first EndDateTime returned for an application is kept.
                                // Later secrets for the same Id are ignored.
                                if (!idClientSecretExpiresRawDict.ContainsKey(ID))
                                {
                                    idClientSecretExpiresRawDict.Add(ID, expiresRaw);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Groups the password credentials labelled Applications by their ParentId, turning each
        /// into a MicrosoftCloudEnterpriseAppSecret. Returns an empty dictionary when data is null
        /// or the query fails.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudEnterpriseAppSecret>> GetEnterpriseApplicationsSecretsTable(CloudData data)
        {
            Dictionary<string, List<MicrosoftCloudEnterpriseAppSecret>> retVal = new Dictionary<string, List<MicrosoftCloudEnterpriseAppSecret>>();
            if (data != null)
            {
                // Start and end dates are parsed with the culture named in data.culture.
                var culture = System.Globalization.CultureInfo.CreateSpecificCulture(data.culture);
                try
                {
                    DataTable table = new DataTable();
                    string retVal2 = data.db.GetDataTable($"select ParentId,DisplayName,EndDateTime,KeyId,StartDateTime  from PasswordCredentials  where Label='Applications' ", ref table);
                    foreach (DataRow row in table.Rows)
                    {
                        try
                        {
                            string parentId = SQLiteDatabase.GetStringFromDataRow(row, "ParentId");
                            string secret = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                            string keyId = SQLiteDatabase.GetStringFromDataRow(row, "KeyId");
                            string startDate = SQLiteDatabase.GetStringFromDataRow(row, "StartDateTime");
                            string endDate = SQLiteDatabase.GetStringFromDataRow(row, "EndDateTime");

                            // A list is created the first time a ParentId appears, and every later
                            // secret for that ParentId is appended to it.
                            if (!retVal.ContainsKey(parentId))
                            {
                                retVal[parentId] = new List<MicrosoftCloudEnterpriseAppSecret>();
                            }

                            DateTime createDate;
                            DateTime? createDateDateTime = null;
                            // A start date that is null or fails to parse leaves StartDate null
                            // rather than dropping the secret.
                            if (startDate != null && DateTime.TryParse(startDate, culture, DateTimeStyles.None, out createDate)) createDateDateTime = createDate;

                            DateTime? expirationDateTime = null;
                            // The out variable is reused for the end date. Only a successful parse
                            // copies it into ExpirationDate; otherwise ExpirationDate stays null.
                            if (endDate != null && DateTime.TryParse(endDate, culture, DateTimeStyles.None, out createDate)) expirationDateTime = createDate;



                            // Each credential row becomes exactly one secret entry, even when both
                            // dates are missing.
                            retVal[parentId].Add(new MicrosoftCloudEnterpriseAppSecret()
                            {
                                DisplayName = secret,
                                SecretId = keyId,
                                StartDate = createDateDateTime,
                                ExpirationDate = expirationDateTime
                            });
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                catch (Exception e)
                {
                }
            }

            // Rows that threw during reading are missing from the result, while rows read earlier
            // remain.
            return retVal;
        }
        #endregion
    }
}
