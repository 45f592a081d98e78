/*
 * Builds Word tables for a cloud assessment report from Independentsoft.Office.Word types.
 * MakeSubscribedSKUsTable produces a table with a two-row header in which one column group splits
 * into three sub-columns. The partner-relationship and cloud-only group tables follow a
 * populate-then-render pattern: a Populate method reads a SQLite table through data.db into
 * caller-owned dictionaries keyed by id. The matching Get method then joins those dictionaries by
 * id into string rows and hands them to GetFastTableReportModernization or GetFastTable, depending
 * on OfficeWordAPIUtil.ReportModernizationEnabled. The Populate call must come first with the same
 * dictionary instances, because the Get methods read only what it stored. Errors while reading the
 * database are swallowed, so the dictionaries can end up empty or partly filled and the table has
 * fewer rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Expects at least six header entries describing a six-column layout and data rows of at
        /// most eight cells. Header position 3 is widened into three sub-columns: its width is
        /// split in three and its alignment copied three times, so data column j maps to
        /// colwidths0[j] and overrideAlignment0[j]. Returns the base table with no rows when
        /// dataRowsListOfListStrings is empty or no column index is kept.
        /// </summary>
        public static Table MakeSubscribedSKUsTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps,
            int indexWithSubHeaders, List<string> subHeadersList,
            List<List<string>> dataRowsListOfListStrings,
            Boolean firstCellRightBlackBorder,
            Boolean colorHyperlinkText = false,
            Boolean secondCellRightBlackBorder = false,
            Boolean alwaysIncludeAllColumns = false,
            List<HorizontalAlignmentType> overrideAlignment = null,
            List<Color> overrideBackColors = null,
            Dictionary<int, Color> indexesAndRightBorderColorsDict = null,
            List<HorizontalAlignmentType> overrideContentAlignment = null,
            Dictionary<int, Color> indexesAndAllBorderColorsDict = null)
        {
            // Created before any check, so every early return still hands back a table object,
            // just without rows.
            Table rValue = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            if (dataRowsListOfListStrings.Count == 0) { return rValue; }

            // GetTableColumnIndexesToKeep works out column positions from the data rows. An empty
            // result ends the method at the check below unless alwaysIncludeAllColumns replaces
            // it.
            List<int> allValidIndexes = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);

            // alwaysIncludeAllColumns discards the helper's result and keeps every position of the
            // first data row. For example, a first row of 8 cells gives indexes 0 through 7, so
            // the table is built even when the helper returned none.
            if (alwaysIncludeAllColumns)
            {
                allValidIndexes.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                    {
                        allValidIndexes.Add(i);
                    }
                }
            }

            // Reached with an empty list only when the helper kept nothing and
            // alwaysIncludeAllColumns is false, or when the first row itself has no cells.
            if (allValidIndexes.Count == 0) { return rValue; }

            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps0 = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                if (allValidIndexes.Contains(i))
                {
                    headerTitlesAndWidthsKvps0.Add(headerTitlesAndWidthsKvps[i]);
                }
            }

            List<List<string>> dataRowsListOfListStrings0 = new List<List<string>>();
            foreach (List<string> dataRowStringList in dataRowsListOfListStrings)
            {
                List<string> dataRowStringList0 = new List<string>();
                for (int i = 0; i < dataRowStringList.Count; i++)
                {
                    if (allValidIndexes.Contains(i))
                    {
                        dataRowStringList0.Add(dataRowStringList[i]);
                    }
                }
                dataRowsListOfListStrings0.Add(dataRowStringList0);
            }

            // Header paragraphs: the first title is left-aligned and the rest centered. When
            // overrideAlignment is given it replaces both defaults, and it must then hold an entry
            // for every header title.
            Paragraph[] contents0 = new Paragraph[headerTitlesAndWidthsKvps.Count];
            for (int contentIndex = 0; contentIndex < headerTitlesAndWidthsKvps.Count; contentIndex++)
            {
                if (contentIndex == 0)
                {
                    contents0[contentIndex] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvps[contentIndex].Key,
                      HorizontalAlignmentType.Left, true);
                }
                else
                {
                    contents0[contentIndex] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvps[contentIndex].Key,
                      HorizontalAlignmentType.Center, true);
                }
                if (null != overrideAlignment)
                {
                    contents0[contentIndex] = OfficeWordAPIUtil.CreateParagraph(headerTitlesAndWidthsKvps[contentIndex].Key,
                  overrideAlignment[contentIndex], true);
                }
            }
            // Widths are taken in header order from the Value of each pair.
            int[] tableWidths = new int[headerTitlesAndWidthsKvps.Count];
            for (int labelIndex = 0; labelIndex < headerTitlesAndWidthsKvps.Count; labelIndex++)
            {
                tableWidths[labelIndex] = headerTitlesAndWidthsKvps[labelIndex].Value;
            }

            int[] colwidths0 = null;
            if (null != tableWidths)
            {
                // Expands six header widths into eight cell widths by splitting header 3 into
                // three parts with integer division. For example, widths {20,15,15,30,10,10} give
                // {20,15,15,10,10,10,10,10}; a width of 31 also gives three 10s, dropping the
                // remainder. Fewer than six headers makes the indexing throw.
                colwidths0 = new int[] { tableWidths[0], tableWidths[1], tableWidths[2], tableWidths[3] / 3, tableWidths[3] / 3, tableWidths[3] / 3, tableWidths[4], tableWidths[5] }; ;
            }

            // Given the same eight-slot shape as colwidths0, with header alignment 3 repeated for
            // the three sub-columns, so data cell j can look up its alignment by j. It stays empty
            // when overrideAlignment is null and is then never indexed.
            List<HorizontalAlignmentType> overrideAlignment0 = new List<HorizontalAlignmentType>();
            if (null != overrideAlignment)
            {
                overrideAlignment0 = new List<HorizontalAlignmentType> { overrideAlignment[0],
                                                                    overrideAlignment[1],
                                                                    overrideAlignment[2],
                                                                    overrideAlignment[3],
                                                                    overrideAlignment[3],
                                                                    overrideAlignment[3],
                                                                    overrideAlignment[4],
                                                                    overrideAlignment[5]
                                                                    };
            }

            // Both header rows are added before any data row, so they sit at the top of the table.
            AddTwoRowHeaderWithMergedCellsForSKUsTable(rValue,
                contents0,
                indexWithSubHeaders,
                subHeadersList);

            // One Word row per input row; each cell j is sized by colwidths0[j].
            for (int i = 0; i < dataRowsListOfListStrings.Count; i++)
            {
                List<string> dataRow = dataRowsListOfListStrings[i];
                Row row = new Row();
                for (int j = 0; j < dataRow.Count; j++)
                {
                    string content = dataRow[j];
                    Paragraph contentParagraph = null;
                    Cell cell = null;
                    // Alignment is chosen in rising precedence: left for the first cell and
                    // centered otherwise, then overrideAlignment0[j], then
                    // overrideContentAlignment[j]. The last one wins when both lists are supplied,
                    // and each override list must cover every j used.
                    if (0 == j)
                    {
                        contentParagraph = OfficeWordAPIUtil.CreateParagraph(content,
                      HorizontalAlignmentType.Left);
                    }
                    else
                    {
                        contentParagraph = OfficeWordAPIUtil.CreateParagraph(content,
                        HorizontalAlignmentType.Center);
                    }
                    if (null != overrideAlignment)
                    {
                        contentParagraph = OfficeWordAPIUtil.CreateParagraph(content,
                    overrideAlignment0[j]);
                    }
                    if (null != overrideContentAlignment)
                    {
                        contentParagraph = OfficeWordAPIUtil.CreateParagraph(content,
                    overrideContentAlignment[j]);
                    }
                    // A data row with more than eight cells runs past colwidths0 and throws here.
                    cell = OfficeWordAPIUtil.CreateCell(contentParagraph,
                      colwidths0[j]);

                    // Borders are applied in a fixed order, and later steps replace the right
                    // border set by earlier ones. The order is the first- and second-cell flags,
                    // then indexesAndRightBorderColorsDict, then indexesAndAllBorderColorsDict.
                    // The flag borders take their color from
                    // OfficeWordAPIUtil.TableHeaderBackgroundColor.
                    if (0 == j)
                    {
                        if (firstCellRightBlackBorder)
                        {
                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = rightBorder;
                        }
                    }

                    if (1 == j)
                    {
                        if (secondCellRightBlackBorder)
                        {
                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = rightBorder;
                        }
                    }

                    // Applied after the flags, so a color given here for position 0 or 1 replaces
                    // the flag border on that cell.
                    if (null != indexesAndRightBorderColorsDict)
                    {
                        if (indexesAndRightBorderColorsDict.ContainsKey(j))
                        {
                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndRightBorderColorsDict[j];
                            cell.RightBorder = rightBorder;
                        }
                    }

                    // Keys are data column positions j, so the listed columns get a full
                    // four-sided colored box on every data row. This replaces any right border set
                    // above.
                    if (null != indexesAndAllBorderColorsDict)
                    {
                        if (indexesAndAllBorderColorsDict.ContainsKey(j))
                        {
                            TopBorder topBorder = new TopBorder();
                            topBorder.Style = StandardBorderStyle.Single;
                            topBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.TopBorder = topBorder;

                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.RightBorder = rightBorder;

                            BottomBorder bottomBorder = new BottomBorder();
                            bottomBorder.Style = StandardBorderStyle.Single;
                            bottomBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.BottomBorder = bottomBorder;

                            LeftBorder leftBorder = new LeftBorder();
                            leftBorder.Style = StandardBorderStyle.Single;
                            leftBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.LeftBorder = leftBorder;
                        }
                    }

                    // The prefix check is case-insensitive, so text starting with "HTTP" or
                    // "https" matches; only the text color changes. Because of ToLower, content
                    // must be non-null whenever colorHyperlinkText is set.
                    if (colorHyperlinkText)
                    {
                        if (content.ToLower().StartsWith("http"))
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }

                    row.Add(cell);
                }

                ReportModernUtil.AddRowToTableReportModernization(rValue, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }

            // Called after every row is added, so it is given the complete table.
            OfficeWordAPIUtil.TableTextSize(rValue);

            return rValue;
        }

        /// <summary>
        /// Writes two header rows. In the first, the cell at indexWithSubHeaders spans three grid
        /// columns with a white bottom border, and every other cell carries a VerticallyMergedCell
        /// so it can join the cell below. The second row has one cell per subHeadersList entry: a
        /// null or empty entry becomes a vertically merged cell under a title, and non-empty
        /// entries become centered sub-headers. With six titles and the group at index 3, an
        /// eight-entry list such as {"", "", "", "A", "B", "C", "", ""} lines up with the eight
        /// grid columns.
        /// </summary>
        public static void AddTwoRowHeaderWithMergedCellsForSKUsTable(Table rValue, Paragraph[] contents0,
            int indexWithSubHeaders, List<string> subHeadersList)
        {
            // White left, right and bottom borders are built once and shared by reference among
            // the cells that need them.
            Color cc = new Color(System.Drawing.Color.White);
            LeftBorder lleftBorder = new LeftBorder();
            lleftBorder.Style = StandardBorderStyle.Single;
            lleftBorder.Color = cc;

            RightBorder rrightBorder = new RightBorder();
            rrightBorder.Style = StandardBorderStyle.Single;
            rrightBorder.Color = cc;

            TopBorder ttopBorder = new TopBorder();
            ttopBorder.Style = StandardBorderStyle.Single;

            BottomBorder bbottomBorder = new BottomBorder();
            bbottomBorder.Style = StandardBorderStyle.Single;
            bbottomBorder.Color = cc;

            Row headerRow = new Row();

            for (int i = 0; i < contents0.Length; i++)
            {
                Cell headerCell = new Cell();
                headerCell.VerticalAlignment = VerticalAlignmentType.Center;
                Paragraph header = null;
                // A negative or out-of-range indexWithSubHeaders means no title spans, and every
                // title becomes a vertically merged cell.
                if (i == indexWithSubHeaders)
                {
                    headerCell.BottomBorder = bbottomBorder;
                    // The caller's paragraph from contents0 is changed in place to center it
                    // vertically, then added to the cell.
                    header = contents0[i];
                    header.VerticalTextAlignment = VerticalTextAlignment.Center;
                    headerCell.Add(header);
                    headerCell.GridSpan = 3;
                }
                else
                {
                    headerCell.VerticallyMergedCell = new VerticallyMergedCell();
                    header = contents0[i];
                    header.VerticalTextAlignment = VerticalTextAlignment.Center;
                    headerCell.Add(header);
                }

                headerRow.Add(headerCell);
            }

            ReportModernUtil.AddHeaderRowToTableReportModernization(rValue,
                           headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            Row subHeaderRow = new Row();

            // Counts only non-empty sub-headers, starting at 1. The first one therefore gets the
            // white left border and the third the white right border, however many empty entries
            // come before them; a fourth or later gets neither.
            int cellInRowIndex1 = 1;

            foreach (string subHeaderString in subHeadersList)
            {
                Cell subHeaderCell = new Cell();
                subHeaderCell.VerticalAlignment = VerticalAlignmentType.Center;

                if (String.IsNullOrEmpty(subHeaderString))
                {
                    subHeaderCell.VerticallyMergedCell = new VerticallyMergedCell();
                }
                else
                {
                    if (1 == cellInRowIndex1)
                    {
                        subHeaderCell.LeftBorder = lleftBorder;
                    }
                    if (3 == cellInRowIndex1)
                    {
                        subHeaderCell.RightBorder = rrightBorder;
                    }

                    Paragraph subHeader = OfficeWordAPIUtil.CreateParagraph(subHeaderString, HorizontalAlignmentType.Center, true);
                    subHeader.VerticalTextAlignment = VerticalTextAlignment.Center;
                    subHeaderCell.Add(subHeader);

                    cellInRowIndex1++;
                }

                subHeaderRow.Add(subHeaderCell);
            }
            // Added after the title row through the same helper with the same arguments, so the
            // order of the two calls sets the row order.
            ReportModernUtil.AddHeaderRowToTableReportModernization(rValue,
               subHeaderRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

        }

        /// <summary>
        /// Reads every row of the Contract table and records ContractType, DisplayName and
        /// DefaultDomainName under the row's Id in the three dictionaries. An id already present
        /// keeps its first value, so repeated Ids, or a second call with the same dictionaries, add
        /// nothing new. Any exception from the query or a row silently ends the loop, leaving the
        /// entries stored before it.
        /// </summary>
        public static void PopulatePartnerRelationshipTable(CloudData data,
            ref Dictionary<string, string> prContractTypeDict,
            ref Dictionary<string, string> prDisplayNameDict,
            ref Dictionary<string, string> prDomainDict)
        {
            try
            {
                DataTable dtPR = new DataTable();
                // SELECT * loads every Contract row into dtPR through the ref argument; only four
                // named columns are read from each row.
                string q = data.db.GetDataTable(@"SELECT * 
                                                FROM Contract ",
                                       ref dtPR);

                foreach (DataRow r in dtPR.Rows)
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(r, "Id");

                    string ContractType = SQLiteDatabase.GetStringFromDataRow(r, "ContractType");
                    string DisplayName = SQLiteDatabase.GetStringFromDataRow(r, "DisplayName");
                    string DefaultDomainName = SQLiteDatabase.GetStringFromDataRow(r, "DefaultDomainName");

                    // Each dictionary is checked on its own, so a key left in one dictionary by an
                    // earlier call does not stop this row from filling the others.
                    if (!prContractTypeDict.ContainsKey(id))
                    {
                        prContractTypeDict.Add(id, ContractType);
                    }
                    if (!prDisplayNameDict.ContainsKey(id))
                    {
                        prDisplayNameDict.Add(id, DisplayName);
                    }
                    if (!prDomainDict.ContainsKey(id))
                    {
                        prDomainDict.Add(id, DefaultDomainName);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a three-column table (display name, default domain, contract type, with widths
        /// 40/40/20) from dictionaries filled by PopulatePartnerRelationshipTable. Rows come only
        /// from the keys of prDisplayNameDict, so an id present only in the other dictionaries is
        /// not shown.
        /// </summary>
        public static Table GetPartnerRelationshipTable(Dictionary<string, string> prContractTypeDict,
            Dictionary<string, string> prDisplayNameDict,
            Dictionary<string, string> prDomainDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Each title is fetched through IL8NHelper._getstring with the shared category, a
            // string id and English text.
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>()
                                                                    {
                                                                        new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                                                            "S399",
                                                                            "Display Name"),   40),

                new KeyValuePair<string, int>(IL8NHelper._getstring(category,
                                                                            "S400",
            "Default Domain Name"), 40),

                new KeyValuePair<string, int>(IL8NHelper._getstring(category,
                                                                            "S401",
                                                                            "Contract Type"), 20)

                                                                    };

            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();

            // Sorting the ids by display name sets the row order; for example, display names
            // "Beta" and "Alpha" put Alpha's id first.
            List<string> prIdsList = (from kv in prDisplayNameDict
                                      orderby kv.Value
                                      select kv.Key).ToList();
            foreach (string id in prIdsList)
            {
                string DisplayName = GetValueIfDictContainsKey<string>(id, prDisplayNameDict);
                string Domain = GetValueIfDictContainsKey<string>(id, prDomainDict);
                string ContractType = GetValueIfDictContainsKey<string>(id, prContractTypeDict);
                List<String> rValue = new List<string>();
                rValue.Add(DisplayName);
                rValue.Add(Domain);

                // The stored type is matched case-insensitively against three known values and
                // replaced by a localized label, so "ResellerPartner" becomes the S407 text; any
                // other value is shown unchanged. This loop is outside the try below, so an
                // exception here reaches the caller.
                if (ContractType.ToLower().Equals("resellerpartner"))
                    rValue.Add(IL8NHelper._getstring(category,
                                                                            "S407",
                                                                            "Reseller Partner"));
                else if (ContractType.ToLower().Equals("breadthpartner"))
                    rValue.Add(IL8NHelper._getstring(category,
                                                                           "S405",
                                                                           "Breadth Partner"));
                else if (ContractType.ToLower().Equals("syndicationpartner"))
                    rValue.Add(IL8NHelper._getstring(category,
                                                                          "S403",
                                                                          "Syndication Partner"));
                else
                    rValue.Add(ContractType);

                dataRowsListOfListStrings.Add(rValue);
            }
            List<HorizontalAlignmentType> alignment = new List<HorizontalAlignmentType>() { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };
            // If the table builder throws, the exception is swallowed and the empty table from
            // BasicTableReportModernization is returned instead.
            try
            {

                table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headerTitlesAndWidthsKvps,
                dataRowsListOfListStrings, true, false, false, false, alignment) : GetFastTable(headerTitlesAndWidthsKvps,
                dataRowsListOfListStrings, true, false, false, false, alignment);
            }
            catch (Exception)
            {
            }

            return table;
        }


        /// <summary>
        /// Reads _group rows filtered on OnPremisesDomainName and stores seven attributes per group
        /// id. MailEnabled and SecurityEnabled pass through GetYesNoInsteadOfTrueFalse first. Does
        /// nothing when data is null. A row that throws is skipped without stopping the rest, and a
        /// failing query leaves the dictionaries as they were.
        /// </summary>
        public static void PopulateGroupsCloudOnlyTable(CloudData data,
            ref Dictionary<string, string> idDisplayNameDict,
            ref Dictionary<string, string> idDescriptionDict,
            ref Dictionary<string, string> idMailDict,
            ref Dictionary<string, string> idMailEnabledDict,
            ref Dictionary<string, string> idMailNicknameDict,
            ref Dictionary<string, string> idSecurityEnabledDict,
            ref Dictionary<string, string> isVisibilityDict)
        {
            if (null != data)
            {
                try
                {
                    DataTable dt001 = new DataTable();
                    // Rows are loaded into dt001 through the ref argument.
                    string query = data.db.GetDataTable("select * from _group where OnPremisesDomainName=\" \"", ref dt001);

                    foreach (DataRow r in dt001.Rows)
                    {
                        // All values are read before any dictionary is written, so a failed read
                        // skips the row without leaving it in some dictionaries but not others.
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(r, "id");

                            string DisplayName = SQLiteDatabase.GetStringFromDataRow(r, "DisplayName");
                            string description = SQLiteDatabase.GetStringFromDataRow(r, "Description");
                            string mail = SQLiteDatabase.GetStringFromDataRow(r, "Mail");
                            string mailEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(r, "MailEnabled"));
                            string mailNickname = SQLiteDatabase.GetStringFromDataRow(r, "MailNickname");
                            string securityEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(r, "SecurityEnabled"));
                            string visibility = SQLiteDatabase.GetStringFromDataRow(r, "Visibility");

                            // First value per id wins; later rows with the same id are ignored.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, DisplayName);
                            }
                            if (!idDescriptionDict.ContainsKey(id))
                            {
                                idDescriptionDict.Add(id, description);
                            }
                            if (!idMailDict.ContainsKey(id))
                            {
                                idMailDict.Add(id, mail);
                            }
                            if (!idMailEnabledDict.ContainsKey(id))
                            {
                                idMailEnabledDict.Add(id, mailEnabled);
                            }
                            if (!idMailNicknameDict.ContainsKey(id))
                            {
                                idMailNicknameDict.Add(id, mailNickname);
                            }
                            if (!idSecurityEnabledDict.ContainsKey(id))
                            {
                                idSecurityEnabledDict.Add(id, securityEnabled);
                            }
                            if (!isVisibilityDict.ContainsKey(id))
                            {
                                isVisibilityDict.Add(id, visibility);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Rebuilds idDisplayNameDict, adding its entries in ascending display-name
                    // order, and assigns it back through ref, so the caller's variable now refers
                    // to a new dictionary. If sorting fails, the original dictionary is kept.
                    try
                    {
                        var load001 = from x in idDisplayNameDict
                                      orderby x.Value
                                      select x;

                        idDisplayNameDict = load001.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Turns the dictionaries from PopulateGroupsCloudOnlyTable into a seven-column, all
        /// left-aligned table, with the other six values looked up by the same id. Unlike
        /// GetPartnerRelationshipTable, a failure in the table builder is not caught and reaches
        /// the caller.
        /// </summary>
        public static Table GetGroupsCloudOnlyTable(Dictionary<string, string> idDisplayNameDict,
            Dictionary<string, string> idDescriptionDict,
            Dictionary<string, string> idMailDict,
            Dictionary<string, string> idMailEnabledDict,
            Dictionary<string, string> idMailNicknameDict,
            Dictionary<string, string> idSecurityEnabledDict,
            Dictionary<string, string> isVisibilityDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Seven titles of width 10 each; their order must match the order in which values are
            // added to each row below.
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>()
                            {
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                    "S112",
                                    "Display Name"),
                                  10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                    "S113",
                                    "Description"),
                                   10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                "S120",
                                    "Mail"),
                                  10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                "S224",
                                    "Mail Enabled"),
                                  10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                "S201",
                                    "Mail Nickname"),
                                  10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                "S226",
                                    "Security Enabled"),
                                  10),
                                new KeyValuePair<string,int>(IL8NHelper._getstring(category,
                                "S227",
                                    "Visibility"),
                                  10)
                            };

            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();

            // Rows follow the order in which idDisplayNameDict enumerates its keys. An id missing
            // from another dictionary still gets a row, holding whatever GetValueIfDictContainsKey
            // returns for it.
            foreach (string id in idDisplayNameDict.Keys)
            {
                string DisplayName = GetValueIfDictContainsKey<string>(id, idDisplayNameDict);
                string description = GetValueIfDictContainsKey<string>(id, idDescriptionDict);
                string mail = GetValueIfDictContainsKey<string>(id, idMailDict);
                string mailEnabled = GetValueIfDictContainsKey<string>(id, idMailEnabledDict);
                string mailNickname = GetValueIfDictContainsKey<string>(id, idMailNicknameDict);
                string securityEnabled = GetValueIfDictContainsKey<string>(id, idSecurityEnabledDict);
                string visibility = GetValueIfDictContainsKey<string>(id, isVisibilityDict);

                List<String> rValue = new List<string>();
                rValue.Add(DisplayName);
                rValue.Add(description);
                rValue.Add(mail);
                rValue.Add(mailEnabled);
                rValue.Add(mailNickname);
                rValue.Add(securityEnabled);
                rValue.Add(visibility);
                dataRowsListOfListStrings.Add(rValue);
            }

            List<HorizontalAlignmentType> alignment = new List<HorizontalAlignmentType>() { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };

            // Same builder choice and flags as GetPartnerRelationshipTable; only the columns
            // differ.
            table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headerTitlesAndWidthsKvps,
                dataRowsListOfListStrings, true, false, false, false, alignment) : GetFastTable(headerTitlesAndWidthsKvps,
                dataRowsListOfListStrings, true, false, false, false, alignment);

            return table;
        }
    }
}
