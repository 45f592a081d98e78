/*
 * Reads tenant data out of the SQLite database held by CloudData and turns it into Word content
 * for the cloud assessment report. The data comes from the Outlook user detail JSON in the reports
 * table and from the organization, TechnicalNotificationMails, domain and supportedservices
 * tables. Each Populate method fills collections that the caller owns, and the matching Get method
 * then turns those collections into an Independentsoft table or bullet paragraphs, so a Populate
 * call has to come before its Get call. Most database and parsing failures are caught and dropped,
 * which leaves the collections holding whatever was added before the failure. The domain and
 * supported-services tables go through GetFastTableReportModernization when
 * OfficeWordAPIUtil.ReportModernizationEnabled is set, and through the local Make methods
 * otherwise.
 */
using Independentsoft.Office.Odf.Packages;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Parses every stored Outlook user detail report for one period into flat records. The
        /// report name is built from the enum's integer value, so a dayCount whose value is 7
        /// selects name = 'OutlookUserDetailD7'. If the query or a row fails, the list still comes
        /// back, holding the records parsed so far, and it is empty when nothing could be read.
        /// </summary>
        public static List<OutlookUserDetailValueSet> GetOutlookDaysListData(CloudData data, DayCount dayCount)
        {
            List<OutlookUserDetailValueSet> outlookDaysList = new List<OutlookUserDetailValueSet>();
            CultureInfo culture = CultureInfo.CreateSpecificCulture(data.culture);
            bool firstDayRefreshed = true;
            try
            {
                
                DataTable outlookUserDetailD30 = new System.Data.DataTable();
                // GetDataTable fills the DataTable through the ref argument, and the rows are read
                // from that table rather than from the call's return value.
                var outlookUserDetailD30Query = data.db.GetDataTable("select data from reports where name = 'OutlookUserDetailD" + ((int)dayCount) + "'", ref outlookUserDetailD30);

                foreach (DataRow row in outlookUserDetailD30.Rows)
                {
                    // Each data cell holds a JSON array of user records. If JArray.Parse throws,
                    // or a token lacks a convertible isDeleted, sendCount, receiveCount or
                    // readCount, the explicit JToken cast throws. That skips the rest of that row
                    // only, and records added earlier from the same row stay in the list.
                    try
                    {
                        String text = SQLiteDatabase.GetStringFromDataRow(row, "data");

                        JArray array = JArray.Parse(text);

                        foreach (var token in array.Children())
                        {
                            OutlookUserDetailValueSet outLook = new OutlookUserDetailValueSet();

                            string reportRefreshDate = (string)token["reportRefreshDate"];

                            string userPrincipalName = (string)token["userPrincipalName"];
                            // String fields are assigned only when the JSON value is non-empty, so
                            // a missing or empty value leaves the property at whatever
                            // OutlookUserDetailValueSet starts it with.
                            if (!string.IsNullOrEmpty(userPrincipalName)) { outLook.userPrincipalName = userPrincipalName; }
                            string displayName = (string)token["displayName"];
                            if (!string.IsNullOrEmpty(displayName)) { outLook.displayName = displayName; }
                            outLook.isDeleted = (bool)token["isDeleted"];
                            String deletedDate = (string)token["deletedDate"];
                            if (!string.IsNullOrEmpty(deletedDate)) { outLook.deletedDate = deletedDate; }
                            String lastActivityDate = (string)token["lastActivityDate"];
                            if (!string.IsNullOrEmpty(lastActivityDate)) { outLook.lastActivityDate = lastActivityDate; }
                            outLook.sendCount = (long)token["sendCount"];
                            outLook.receiveCount = (long)token["receiveCount"];
                            outLook.readCount = (long)token["readCount"];
                            // Make sure this is an array
                            var assignedProductsToken = token["assignedProducts"];
                            JArray assignedProducts;
                            // Normalises assignedProducts to an array. An array is used as is, a
                            // single value is wrapped into a one-element array, and a missing key
                            // gives an empty array. The joined field therefore becomes "A, B" for
                            // ["A","B"], "A" for "A", and an empty string when the key is missing.
                            if (assignedProductsToken is JArray)
                                assignedProducts = (JArray)assignedProductsToken;
                            else if (assignedProductsToken != null)
                                assignedProducts = new JArray(assignedProductsToken);
                            else
                                assignedProducts = new JArray();

                            List<String> assignedProductsList = new List<String>();
                            foreach (var assignedProductsToken2 in assignedProducts.Children())
                            {
                                try
                                {
                                    // A child that cannot be cast to string, such as a nested
                                    // object, is skipped without ending the loop over the other
                                    // products.
                                    assignedProductsList.Add((string)assignedProductsToken2);
                                }
                                catch (Exception e) { }
                            }
                            outLook.assignedProducts = string.Join(", ", assignedProductsList.ToArray());
                            // Casting a missing reportPeriod to string yields null, not an
                            // exception, so this field can end up null.
                            outLook.reportPeriod = (string)token["reportPeriod"];

                            outlookDaysList.Add(outLook);

                        }

                    } catch (Exception e) { }
                }
            }
            catch (Exception e) {  }
            return outlookDaysList; 
        }

        /// <summary>
        /// Appends six label/value pairs for each organization row, in a fixed order: display name,
        /// street, state in upper case, city, postal code and country letter code. Labels come from
        /// IL8NHelper._getstring using category, a string id and default text. A list is used
        /// rather than a dictionary, so several organizations simply repeat the six labels in
        /// sequence. Nothing is added when data is null.
        /// </summary>
        public static void PopulateOrgInfoTable(CloudData data, ref List<KeyValuePair<string, string>> orgsInfoKvpList)
        {
            if (data != null)
            {
                var orgStructs = new List<string[]>();
                try
                {
                    DataTable organization = new System.Data.DataTable();
                    var tq = data.db.GetDataTable("select * from organization", ref organization);

                    foreach (DataRow row in organization.Rows)
                    {
                        try
                        {
                            // All six pairs are built before any is added. An exception while
                            // building one of them, for example from ToUpper on the State value,
                            // therefore drops the whole row instead of leaving a partial group in
                            // the list.
                            var displayNameKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S112", "Display Name"), SQLiteDatabase.GetStringFromDataRow(row, "DisplayName"));
                            var streetKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S169", "Street"), SQLiteDatabase.GetStringFromDataRow(row, "Street"));
                            var stateKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S170", "State"), SQLiteDatabase.GetStringFromDataRow(row, "State").ToUpper());
                            var cityKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S171", "City"), SQLiteDatabase.GetStringFromDataRow(row, "City"));
                            var postalCodeKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S172", "Postal Code"), SQLiteDatabase.GetStringFromDataRow(row, "PostalCode"));
                            var countryKvp = new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S173", "Country"), SQLiteDatabase.GetStringFromDataRow(row, "CountryLetterCode"));
                            orgsInfoKvpList.Add(displayNameKvp);
                            orgsInfoKvpList.Add(streetKvp);
                            orgsInfoKvpList.Add(stateKvp);
                            orgsInfoKvpList.Add(cityKvp);
                            orgsInfoKvpList.Add(postalCodeKvp);
                            orgsInfoKvpList.Add(countryKvp);


                        }

                        catch (Exception e) { }
                    }


                }
                catch (Exception e) { }
            }
        }

       
        public static Independentsoft.Office.Word.Tables.Table GetOrgInfoTable(List<KeyValuePair<string, string>> orgsInfoKvpList)
        {
            // The BasicTable created here is replaced by the GetFastDictTable result, which lays
            // out the pairs from PopulateOrgInfoTable as two columns.
            Table orgInfoTable = OfficeWordAPIUtil.BasicTable();

            //styling table
            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();
            // The first column, holding the labels, gets width 25 and the second, holding the
            // values, gets 75.
            int[] columnWidths = { 25, 75 };

            orgInfoTable = GetFastDictTable(columnWidths[0], columnWidths[1], orgsInfoKvpList, null);

            return orgInfoTable;
        }

        /// <summary>
        /// Appends the TechnicalNotificationMails column of every row, in query order. The single
        /// try encloses the whole loop, so an exception on one row stops the remaining rows while
        /// keeping those already added.
        /// </summary>
        public static void PopulateTechnicalNotificationsList(CloudData data, ref List<string> techNotificationMailList)
        {

            if (data != null)
            {
                try
                {
                    DataTable DbResult = new System.Data.DataTable();
                    var tq = data.db.GetDataTable("select * from TechnicalNotificationMails", ref DbResult);
                    try
                    {
                        foreach (DataRow row in DbResult.Rows)
                        {
                            var techMail = SQLiteDatabase.GetStringFromDataRow(row, "TechnicalNotificationMails");
                            techNotificationMailList.Add(techMail);

                        }
                    }
                    catch (Exception e) { }


                }
                catch (Exception e) { }
            }
        }


        /// <summary>
        /// Writes each address as its own bullet paragraph through AddPara25Bullet, prefixed with
        /// two spaces, in list order. An empty list writes nothing to doc.
        /// </summary>
        public static void GetTechNotificationsMailList(WordDocument doc, List<string> techNotificationMailList)
        {
            foreach (string mail in techNotificationMailList)
            {
                MicrosoftCloudReportHelperNA.AddPara25Bullet(doc, "  " + mail);
            }
        }


        /// <summary>
        /// Fills seven parallel dictionaries keyed by domain Id, one for each column of the domains
        /// table. Boolean columns go through GetYesNoInsteadOfTrueFalse, so they hold display text
        /// rather than raw values. When an Id repeats, the first row wins in every dictionary
        /// because each Add is guarded by ContainsKey. A null Id makes ContainsKey throw, and the
        /// catch then skips that row.
        /// </summary>
        public static void PopulateDomainsTableData(CloudData data, ref Dictionary<string, string> domainIdParentIdDict, ref Dictionary<string, string> domainIdAuthTypeDict, ref Dictionary<string, string> domainIdIsAdminManagedDict, ref Dictionary<string, string> domainIdIsDefaultDict, ref Dictionary<string, string> domainIdIsInitialDict, ref Dictionary<string, string> domainIdIsRootDict, ref Dictionary<string, string> domainIdIsVerifiedDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable DbResult = new System.Data.DataTable();
                    var tq = data.db.GetDataTable("select * from domain", ref DbResult);
                    foreach (DataRow row in DbResult.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "Id");

                            string parentId = SQLiteDatabase.GetStringFromDataRow(row, "ParentId");
                            string authenticationType = SQLiteDatabase.GetStringFromDataRow(row, "AuthenticationType");
                            string isAdminManaged = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsAdminManaged"));
                            string isDefault = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsDefault"));
                            string isInitial = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsInitial"));
                            string isRoot = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsRoot"));
                            string isVerified = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "IsVerified"));

                            if (!(domainIdParentIdDict.ContainsKey(id)))
                            {
                                domainIdParentIdDict.Add(id, parentId); 
                            }
                            if (!(domainIdAuthTypeDict.ContainsKey(id)))
                            {
                                domainIdAuthTypeDict.Add(id, authenticationType);
                            }
                            if (!(domainIdIsAdminManagedDict.ContainsKey(id)))
                            {
                                domainIdIsAdminManagedDict.Add(id, isAdminManaged);
                            }
                            if (!(domainIdIsDefaultDict.ContainsKey(id)))
                            {
                                domainIdIsDefaultDict.Add(id, isDefault);
                            }
                            if (!(domainIdIsInitialDict.ContainsKey(id)))
                            {
                                domainIdIsInitialDict.Add(id, isInitial);
                            }
                            if (!(domainIdIsRootDict.ContainsKey(id)))
                            {
                                domainIdIsRootDict.Add(id, isRoot);
                            }
                            if (!(domainIdIsVerifiedDict.ContainsKey(id)))
                            {
                                domainIdIsVerifiedDict.Add(id, isVerified);
                            }
                        }
                        catch (Exception e) { }

                    }
                    // Only the parent-id dictionary is rebuilt, from pairs ordered by Id with the
                    // default string comparer. Assigning it back to the ref parameter replaces the
                    // caller's variable with the new dictionary. GetDomainsTable takes its row
                    // order from this dictionary's Keys, while the other six dictionaries are only
                    // looked up by key, so their order does not matter.
                    try
                    {
                        var tempDict = domainIdParentIdDict.OrderBy(x => x.Key);
                        domainIdParentIdDict = tempDict.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception e) { }
                }
                catch (Exception e) { }
            }
        }

        /// <summary>
        /// Builds one row per key of domainIdParentIdDict, with the eight values in header order.
        /// That order is relied on by MakeDomainsTable, which reads position 4 (Is Default) for
        /// bolding and position 7 (Is Verified) for red text. The numbers beside the headers are
        /// column widths.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetDomainsTable(Dictionary<string, string> domainIdParentIdDict, Dictionary<string, string> domainIdAuthTypeDict, Dictionary<string, string> domainIdIsAdminManagedDict, Dictionary<string, string> domainIdIsDefaultDict, Dictionary<string, string> domainIdIsInitialDict, Dictionary<string, string> domainIdIsRootDict, Dictionary<string, string> domainIdIsVerifiedDict)
        {
            Table domainsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            //styling table
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S174", "Domain"), 19),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S175", "Parent Domain"), 14),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S176", "Authentication Type"), 14),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S177", "Is Admin Managed"), 11),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S178", "Is Default"), 11),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S179", "Is Initial"), 9),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S180", "Is Root"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S181", "Is Verified"), 10)
            };
            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();
            foreach (string domainid in domainIdParentIdDict.Keys)
            {
                string parentId = GetValueIfDictContainsKey(domainid, domainIdParentIdDict);

                string authenticationType = GetValueIfDictContainsKey(domainid, domainIdAuthTypeDict);

                string isAdminManaged = GetValueIfDictContainsKey(domainid, domainIdIsAdminManagedDict);

                string isDefault = GetValueIfDictContainsKey(domainid, domainIdIsDefaultDict);

                string isInitial = GetValueIfDictContainsKey(domainid, domainIdIsInitialDict);

                string isRoot = GetValueIfDictContainsKey(domainid, domainIdIsRootDict);

                string isVerified = GetValueIfDictContainsKey(domainid, domainIdIsVerifiedDict);

                List<string> tempListOfStrings = new List<string>();
                tempListOfStrings.Add(domainid);
                tempListOfStrings.Add(parentId);
                tempListOfStrings.Add(authenticationType);
                tempListOfStrings.Add(isAdminManaged);
                tempListOfStrings.Add(isDefault);
                tempListOfStrings.Add(isInitial);
                tempListOfStrings.Add(isRoot);
                tempListOfStrings.Add(isVerified);

                dataRowsListOfListStrings.Add(tempListOfStrings);
            }
            // Both paths receive true for the first flag, which gives the first cell a right
            // border, and true for the last, which keeps all columns even when they are empty.
            domainsTable = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false,false,true) : 
                MakeDomainsTable(headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false, false, true);
            return domainsTable;
        }
        /// <summary>
        /// Renders a header row and one row per entry in dataRowsListOfListStrings. An empty data
        /// list returns a bare BasicTable. hideColumnIndexes holds the indexes that are kept, not
        /// hidden: only headers and cells whose index appears in it are used. With
        /// alwaysIncludeAllColumns it is reset to 0..n-1, where n is the length of the first data
        /// row, so with eight values per row all eight columns stay.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table MakeDomainsTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Independentsoft.Office.Word.Color> overrideBackColors = null, Dictionary<int, Independentsoft.Office.Word.Color> indexesAndRightBorderColorsDict = null)
        {
            Table returnTable = OfficeWordAPIUtil.BasicTable();

            if (dataRowsListOfListStrings.Count == 0) { return returnTable; }
            //Hide columns that have no data
            List<int> hideColumnIndexes = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);
            if (alwaysIncludeAllColumns)
            {
                hideColumnIndexes.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++) { hideColumnIndexes.Add(i); }
                }
            }
            
            // If no column is kept, the empty table is returned without a header row.
            if (hideColumnIndexes.Count == 0) { return returnTable; }

            List<KeyValuePair<string, int>> useThese = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                if (hideColumnIndexes.Contains(i))
                {
                    useThese.Add(headerTitlesAndWidthsKvps[i]);
                }

            }
            List<List<string>> dataValuesListListStringUsed = new List<List<string>>();
            foreach (List<string> dataRowValues in dataRowsListOfListStrings)

            {
                List<string> createThese = new List<string>();
                for (int i = 0; i < dataRowValues.Count; i++)
                {
                    if (hideColumnIndexes.Contains(i)) { createThese.Add(dataRowValues[i]); }
                }
                dataValuesListListStringUsed.Add(createThese);
            }
            // The header titles and widths used from here on come from
            // GetAdjustedRemainingHeaderColumnWidths, applied to the kept headers.
            List<KeyValuePair<string, int>> remainingHeaderColumnTitlesAndWidthsKvps = GetAdjustedRemainingHeaderColumnWidths(useThese);

            Paragraph[] titlesHeader = new Paragraph[remainingHeaderColumnTitlesAndWidthsKvps.Count];
            for (int i = 0; i < remainingHeaderColumnTitlesAndWidthsKvps.Count; i++)
            {

                // for long texts, first column is justified
                if (i == 0 || i == 1)
                    titlesHeader[i] = OfficeWordAPIUtil.CreateParagraph(remainingHeaderColumnTitlesAndWidthsKvps[i].Key, HorizontalAlignmentType.Justified, true, false, false);
                else
                    titlesHeader[i] = OfficeWordAPIUtil.CreateParagraph(remainingHeaderColumnTitlesAndWidthsKvps[i].Key, HorizontalAlignmentType.Center, true, false, false);
                //we can override if we like for this function
                if (overrideAlignment != null)
                { titlesHeader[i] = OfficeWordAPIUtil.CreateParagraph(remainingHeaderColumnTitlesAndWidthsKvps[i].Key, overrideAlignment[i], true, false, false); }
            }

            int[] tableColumnWidths2 = new int[remainingHeaderColumnTitlesAndWidthsKvps.Count];
            for (int i = 0; i < remainingHeaderColumnTitlesAndWidthsKvps.Count; i++)
            {
                tableColumnWidths2[i] = remainingHeaderColumnTitlesAndWidthsKvps[i].Value;
            }

            // The header row is added before any data row, and tableColumnWidths2 is reused for
            // every data cell. Each filtered data row therefore must not be longer than the kept
            // header list.
            OfficeWordAPIUtil.CreateHeaderRow(titlesHeader, tableColumnWidths2, "center", (Table)returnTable);

            for (int rowIndex = 0; rowIndex < dataValuesListListStringUsed.Count; rowIndex++)
            {
                List<string> dataRow = dataValuesListListStringUsed[rowIndex];
                Row cellPartOfRow = new Row();
                bool highlightDataWithBold = false;
                // A row is bolded when its fifth kept value equals the Yes string, ignoring case.
                // With all eight domain columns kept, that value is Is Default. Every row needs at
                // least five values, and nothing in this method catches the exception a shorter
                // row would cause.
                if (dataRow[4].ToLower() == GetYesString().ToLower()) { highlightDataWithBold = true; }
                for (int index = 0; index < dataRow.Count; index++)
                {
                    string val = dataRow[index];
                    Paragraph para = null;
                    Independentsoft.Office.Word.Tables.Cell cell = null;
                    Independentsoft.Office.Word.Color color = new Independentsoft.Office.Word.Color("black");
                    //7 column IS VERIFIED COLUMN - CHECK FOR 'NO'
                    if (index == 7)
                    {
                        if (val.ToLower() == GetNoString().ToLower())
                        {
                            color = new Independentsoft.Office.Word.Color("red");
                        }
                    }
                    if (index == 0 || index == 1)
                        para = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Justified, highlightDataWithBold, false, false);
                    else
                        para = OfficeWordAPIUtil.CreateParagraph(val, HorizontalAlignmentType.Center, highlightDataWithBold, false, false);
                    // With overrideAlignment, the paragraph is created again with bold off, so row
                    // bolding does not apply in that case.
                    if (overrideAlignment != null)
                        para = OfficeWordAPIUtil.CreateParagraph(val, overrideAlignment[index], false, false, false);

                    cell = OfficeWordAPIUtil.CreateCell(para, tableColumnWidths2[index]);
                    OfficeWordAPIUtil.SetCellTextColor(cell, color);
                    if (index == 0)
                    {
                        // The first and second cell borders use the header background colour. Any
                        // entry for the same index in indexesAndRightBorderColorsDict is applied
                        // afterwards and replaces them.
                        if (firstCellRightBlackBorder)
                        {
                            RightBorder ri = new RightBorder();
                            ri.Style = StandardBorderStyle.Single;
                            ri.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = ri;
                        }

                    }
                    if (index == 1)
                    {
                        if (secondCellRightBlackBorder)
                        {
                            RightBorder ri = new RightBorder();
                            ri.Style = StandardBorderStyle.Single;
                            ri.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = ri;
                        }

                    }
                    if (indexesAndRightBorderColorsDict != null)
                    { if (indexesAndRightBorderColorsDict.ContainsKey(index))
                        {
                            RightBorder ri = new RightBorder();
                            ri.Style = StandardBorderStyle.Single;
                            ri.Color = indexesAndRightBorderColorsDict[index];
                            cell.RightBorder = ri;
                        }
                    }
                    // The hyperlink colour is applied after SetCellTextColor, so a value starting
                    // with "http" in any case takes that colour even where red was set.
                    if (colorHyperlinkText)
                    {
                        if (val.ToLower().StartsWith("http"))
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }
                    cellPartOfRow.Add(cell);
                }

                // overrideBackColors is indexed by row, so when it is given it needs one colour
                // per data row.
                if (overrideBackColors == null)
                    OfficeWordAPIUtil.AddRowToTable(returnTable, cellPartOfRow);
                else
                    OfficeWordAPIUtil.AddRowToTableWithBackColor(returnTable, cellPartOfRow, overrideBackColors[rowIndex]);

            }
            // Text size is applied once to the finished table, covering the header and all data
            // rows.
            OfficeWordAPIUtil.TableTextSize(returnTable);
            return returnTable;
        }
        /// <summary>
        /// Groups the supported services by ParentId. Each row's SupportedServices value is passed
        /// through splitStringIntoWords and appended to that parent's list. For example, rows (a,
        /// X), (a, Y) and (b, Z) give a → [X, Y] and b → [Z], each value after that transformation.
        /// A row that throws is skipped.
        /// </summary>
        public static void PopulateSupportedServicesTable(CloudData data, ref Dictionary<string, List<string>> parentIdSupportedServiceDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable DbResult = new System.Data.DataTable();
                    var tq = data.db.GetDataTable("select * from supportedservices", ref DbResult);
                    foreach (DataRow row in DbResult.Rows)
                    {
                        try
                        {
                            string parentId = SQLiteDatabase.GetStringFromDataRow(row, "ParentId");
                            string supportedServices = SQLiteDatabase.GetStringFromDataRow(row, "SupportedServices");
                            supportedServices = splitStringIntoWords(supportedServices);
                            if (!(parentIdSupportedServiceDict.ContainsKey(parentId)))
                            {
                                var keyParentTemp = new List<string>();
                                keyParentTemp.Add(supportedServices);
                                parentIdSupportedServiceDict.Add(parentId, keyParentTemp);
                            }
                            else if (parentIdSupportedServiceDict.ContainsKey(parentId))
                            {
                                parentIdSupportedServiceDict[parentId].Add(supportedServices);
                            }
                        }
                        catch (Exception e) { }

                    }
                    // The dictionary is rebuilt ordered by ParentId and assigned back through ref,
                    // so GetSupportedServicesTable lists domains in that key order.
                    try
                    {
                        var tempDict = parentIdSupportedServiceDict.OrderBy(x => x.Key);
                        parentIdSupportedServiceDict = tempDict.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception e) { }


                }
                catch (Exception e) { }
            }
        }

        /// <summary>
        /// Builds one two-column row per ParentId, with widths 40 and 60. Unlike GetDomainsTable,
        /// it passes false for the last flag to whichever table builder it uses.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table GetSupportedServicesTable(Dictionary<string, List<string>> parentIdSupportedServiceDict)
        {
            Table supportedServicesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            //styling table
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S174", "Domain"), 40),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S6", "Supported Services"), 60)
            };
            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();
            foreach (string parentId in parentIdSupportedServiceDict.Keys)
            {
                List<string> supportedService = GetListValueIfDictContainsKey(parentId, parentIdSupportedServiceDict);

                string allSupportedServices = "";
                bool first = true;
                // Joins the service entries with "; ", so [A, B, C] becomes "A; B; C" and an empty
                // list leaves an empty string.
                foreach (string support in supportedService)
                {
                    if (first)
                    {
                        allSupportedServices = support;
                        first = false;
                    }
                    else { allSupportedServices = allSupportedServices + "; " + support; }
                }

                List<string> tempListOfStrings = new List<string>();
                tempListOfStrings.Add(parentId);
                tempListOfStrings.Add(allSupportedServices);

                dataRowsListOfListStrings.Add(tempListOfStrings);
            }
            supportedServicesTable = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false,false,false) :
                MakeSupportedServicesTable(headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false, false, false);
            return supportedServicesTable;
        }
    }
} // NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
