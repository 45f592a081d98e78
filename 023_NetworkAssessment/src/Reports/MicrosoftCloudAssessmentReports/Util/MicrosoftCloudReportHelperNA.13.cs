/*
 * Builds Word report tables from cloud directory data held in SQLite: proxy addresses of groups
 * and org contacts, service plans, and subscribed SKUs. The proxy-address table is queried and
 * built in one method. Service plans and SKUs take two steps: a Populate method fills caller-owned
 * dictionaries keyed by plan or SKU id, then the matching Get method turns those dictionaries into
 * table rows, so Populate must run first on the same dictionaries. Most failures are caught and
 * swallowed, leaving a basic empty table or partly filled dictionaries rather than stopping the
 * report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {

        /// <summary>
        /// Reads every proxyaddresses row, joined to its owning group or org contact by parentid,
        /// and builds one five-cell row per result; if data is null or any step throws, the basic
        /// table created first is returned unchanged.
        /// </summary>
        public static Table GetProxyAddressesTable(CloudData data)
        {
            // This default is what callers get when data is null or an exception is caught below,
            // so a report section still has a table object to insert.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            if (data != null)
            {
                try
                {
                    // Each header pairs its localized text with a number handed to the table
                    // builder (here 6+20+20+20+30 = 96); the order must match the five cells added
                    // to each row below.
                    List<KeyValuePair<string, int>> headers = new List<KeyValuePair<string, int>>
                    {
                        new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S204", "Label"), 6),
                        new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 20),
                        new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Description"), 20),
                        new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S120", "Mail"), 20),
                        new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S11", "Proxy Addresses"), 30)
                    };

                    List<List<string>> text = new List<List<string>>();
                    DataTable proxyAddressesRows = new DataTable();
                    // The LEFT JOINs keep a proxy address even when its parentid matches neither
                    // an orgcontact nor a _group, and DISTINCT removes rows identical in every
                    // selected column; the rows arrive through the ref DataTable.
                    string proxyAddressesCommand = data.db.GetDataTable("SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail\r\n" +
                                                                "                                                FROM ((proxyaddresses\r\n" +
                                                                "                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)\r\n" +
                                                                "                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)", ref proxyAddressesRows);
                    foreach (DataRow row in proxyAddressesRows.Rows)
                    {
                        string label = SQLiteDatabase.GetStringFromDataRow(row, "Label");
                        // Group values win: the org contact's display name is used only when the
                        // group one is null or empty, e.g. a parentid found only in orgcontact has
                        // no GroupDisplayName and falls back to OrgDisplayName.
                        string displayName = SQLiteDatabase.GetStringFromDataRow(row, "GroupDisplayName");
                        // check if orgContact has display name
                        if (string.IsNullOrEmpty(displayName))
                        {
                            displayName = SQLiteDatabase.GetStringFromDataRow(row, "OrgDisplayName");
                        }

                        // Description comes only from _group, so rows owned by an org contact have
                        // no fallback for it.
                        string description = SQLiteDatabase.GetStringFromDataRow(row, "Description");
                        // Same precedence as the display name: group mail first, org contact mail
                        // only when the group mail is null or empty.
                        string mail = SQLiteDatabase.GetStringFromDataRow(row, "GroupMail");
                        // check if orgContact has mail
                        if (string.IsNullOrEmpty(mail))
                        {
                            mail = SQLiteDatabase.GetStringFromDataRow(row, "OrgMail");
                        }
                        string proxyAddress = SQLiteDatabase.GetStringFromDataRow(row, "ProxyAddresses");

                        List<string> rowItem = new List<string>();
                        rowItem.Add(label);
                        rowItem.Add(displayName);
                        rowItem.Add(description);
                        rowItem.Add(mail);
                        rowItem.Add(proxyAddress);
                        text.Add(rowItem);
                    }

                    // sort the rows by label and display name
                    if (text.Count > 0)
                    {
                        // Orders by label, then display name, with the default string comparer;
                        // OrderBy is stable, so rows equal on both keys keep their query order.
                        text = text.OrderBy(list => list[0]).ThenBy(list => list[1]).ToList();
                    }

                    List<HorizontalAlignmentType> headerAlignment = new List<HorizontalAlignmentType>
                    {
                        HorizontalAlignmentType.Left,
                        HorizontalAlignmentType.Left,
                        HorizontalAlignmentType.Left,
                        HorizontalAlignmentType.Left,
                        HorizontalAlignmentType.Left
                    };

                    // The same headers, rows, flags and alignments go to whichever builder the
                    // modernization setting selects.
                    table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headers, text, true, false, true, false, headerAlignment)
						: GetFastTable(headers, text, true, false, true, false, headerAlignment);
                }
                catch (Exception) { }
            }

            return table;
        }

        /// <summary>
        /// Fills three dictionaries keyed by ServicePlanId with plan name, provisioning status and
        /// applies-to value. An id already present keeps its existing value, so the first row seen
        /// wins. The dictionaries are passed by ref because the name dictionary is replaced with a
        /// re-sorted copy at the end.
        /// </summary>
        public static void PopulateServicePlansTable(CloudData data, ref Dictionary<string, string> idServicePlanNameDict, ref Dictionary<string, string> idStatusDict, ref Dictionary<string, string> idAppliesToDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable serviceplans = new DataTable();
                    // SQLite allows SELECT * with GROUP BY, returning one row per serviceplanid
                    // with the other columns taken from one row of that group.
                    string serviceplansCommand = data.db.GetDataTable("select * from serviceplans group by serviceplanid", ref serviceplans);
                    foreach (DataRow row in serviceplans.Rows)
                    {
                        // A failure in one row skips only that row, e.g. ContainsKey throws
                        // ArgumentNullException if the id is null.
                        try
                        {
                            // check for null value and to remove duplicate
                            string spid = SQLiteDatabase.GetStringFromDataRow(row, "ServicePlanId");
                            string spname = SQLiteDatabase.GetStringFromDataRow(row, "ServicePlanName");
                            string provstatus = SQLiteDatabase.GetStringFromDataRow(row, "ProvisioningStatus");
                            string appliesTo = SQLiteDatabase.GetStringFromDataRow(row, "AppliesTo");

                            // Only the status is passed through splitStringIntoWords before
                            // storing; name and applies-to are stored as read.
                            provstatus = splitStringIntoWords(provstatus);

                            if (!idServicePlanNameDict.ContainsKey(spid))
                            {
                                idServicePlanNameDict.Add(spid, spname);
                            }

                            if (!idStatusDict.ContainsKey(spid))
                            {
                                idStatusDict.Add(spid, provstatus);
                            }

                            if (!idAppliesToDict.ContainsKey(spid))
                            {
                                idAppliesToDict.Add(spid, appliesTo);
                            }
                        }
                        catch (Exception) { }
                    }

                    // sort dict by service plan name
                    try
                    {
                        // Rebuilds the name dictionary in ascending name order;
                        // GetServicePlansTable walks its Keys, so rows come out in the order this
                        // new dictionary was filled. The status and applies-to dictionaries are
                        // only looked up by key, so they are not re-sorted. If sorting throws, the
                        // unsorted dictionary stays.
                        var sortedDict = from entry in idServicePlanNameDict orderby entry.Value ascending select entry;
                        idServicePlanNameDict = sortedDict.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception) { }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Builds one three-cell row per key of the name dictionary, looking up status and
        /// applies-to by the same id; ids present only in the other two dictionaries produce no
        /// row. There is no try block here, so exceptions reach the caller.
        /// </summary>
        public static Table GetServicePlansTable(Dictionary<string, string> idServicePlanNameDict, Dictionary<string, string> idStatusDict, Dictionary<string, string> idAppliesToDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Three equal columns; their order matches the cells added per row.
            List<KeyValuePair<string, int>> headers = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S209", "Service Plan Name"), 30),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S210", "Provisioning Status"), 30),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S211", "Applies To"), 30)
            };
            List<List<string>> text = new List<List<string>>();

            // Row order follows the key order left by PopulateServicePlansTable's re-sorting.
            foreach (string idKey in idServicePlanNameDict.Keys)
            {
                string spname = GetValueIfDictContainsKey(idKey, idServicePlanNameDict);
                string specStatus = GetValueIfDictContainsKey(idKey, idStatusDict);
                string appliesTo = GetValueIfDictContainsKey(idKey, idAppliesToDict);

                List<string> rowItem = new List<string>();
                rowItem.Add(spname);
                rowItem.Add(specStatus);
                rowItem.Add(appliesTo);
                text.Add(rowItem);
            }

            List<HorizontalAlignmentType> headerAlignment = new List<HorizontalAlignmentType>
            {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Left
            };

            table = OfficeWordAPIUtil.ReportModernizationEnabled ? GetFastTableReportModernization(headers, text, true, false, false, false, headerAlignment)
				: GetFastTable(headers, text, true, false, false, false, headerAlignment);

            return table;
        }

        /// <summary>
        /// The triple join yields one row per SKU, service plan and prepaid-units combination, so
        /// an id repeats. The single-valued dictionaries keep the first row's values, while
        /// idServicePlansDict collects the distinct plan names. For example, a SKU with three plans
        /// and one prepaidunits row gives three rows, one entry in idPartNumDict and three names in
        /// its plan list.
        /// </summary>
        public static void PopulateSubscribedSKUsTable(CloudData data, ref Dictionary<string, string> idPartNumDict,
            ref Dictionary<string, string> idCapStatusDict,
            ref Dictionary<string, string> idConsumedUnitsDict, 
            ref Dictionary<string, string> idEnabledUnitsDict,
            ref Dictionary<string, string> idSuspendedUnitsDict,
            ref Dictionary<string, string> idWarningUnitsDict,
            ref Dictionary<string, List<string>> idServicePlansDict,
            ref Dictionary<string, string> idAppliesToDict)
        {
            if (data != null)
            {
                try
                {
                    DataTable tenantInfoRows = new DataTable();
                    // LEFT JOINs keep SKUs that have no service plans or prepaid units; their plan
                    // and unit columns come back without values.
                    string tenantInfoCommand = data.db.GetDataTable("SELECT * \r\n" +
                                                                    "                                                FROM ((subscribedsku \r\n" +
                                                                    "                                                LEFT JOIN serviceplans on subscribedsku.id = serviceplans.parentid)\r\n" +
                                                                    "                                                LEFT JOIN prepaidunits on subscribedsku.id = prepaidunits.parentid)", ref tenantInfoRows);
                    foreach (DataRow row in tenantInfoRows.Rows)
                    {
                        // A row that throws is skipped; the rows already stored stay in the
                        // dictionaries.
                        try
                        {
                            // check for null value and to remove duplicate
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                            string skupartnum = SQLiteDatabase.GetStringFromDataRow(row, "SkuPartNumber");
                            string capstatus = SQLiteDatabase.GetStringFromDataRow(row, "CapabilityStatus");
                            string consunits = SQLiteDatabase.GetStringFromDataRow(row, "ConsumedUnits");
                            string enaunits = SQLiteDatabase.GetStringFromDataRow(row, "Enabled");
                            string susunits = SQLiteDatabase.GetStringFromDataRow(row, "Suspended");
                            string warunits = SQLiteDatabase.GetStringFromDataRow(row, "Warning");
                            string spname = SQLiteDatabase.GetStringFromDataRow(row, "ServicePlanName");
                            string appliesTo = SQLiteDatabase.GetStringFromDataRow(row, "AppliesTo");

                            if (!idPartNumDict.ContainsKey(id))
                            {
                                idPartNumDict.Add(id, skupartnum);
                            }

                            if (!idCapStatusDict.ContainsKey(id))
                            {
                                idCapStatusDict.Add(id, capstatus);
                            }

                            if (!idConsumedUnitsDict.ContainsKey(id))
                            {
                                idConsumedUnitsDict.Add(id, consunits);
                            }

                            if (!idEnabledUnitsDict.ContainsKey(id))
                            {
                                idEnabledUnitsDict.Add(id, enaunits);
                            }

                            if (!idSuspendedUnitsDict.ContainsKey(id))
                            {
                                idSuspendedUnitsDict.Add(id, susunits);
                            }

                            if (!idWarningUnitsDict.ContainsKey(id))
                            {
                                idWarningUnitsDict.Add(id, warunits);
                            }

                            if (!idServicePlansDict.ContainsKey(id))
                            {
                                // The first sighting of an id creates its list with that row's
                                // plan; the next check then finds the name already present, so it
                                // is not added twice.
                                List<string> servicePlanList = new List<string>();
                                servicePlanList.Add(spname);
                                idServicePlansDict.Add(id, servicePlanList);
                            }

                            // Later rows for the same id add their plan name only if it is not in
                            // the list yet.
                            if(idServicePlansDict.ContainsKey(id) && !idServicePlansDict[id].Contains(spname))
                            {
                                idServicePlansDict[id].Add(spname);  
                            }

                            if (!idAppliesToDict.ContainsKey(id))
                            {
                                idAppliesToDict.Add(id, appliesTo);
                            }
                        }
                        catch (Exception) { }
                    }

                    try
                    {
                        // sort the dictionaries

                        // sort dict by sku part number
                        var sortedDictPartNum = from entry in idPartNumDict orderby entry.Value ascending select entry;
                        // Replaces the dictionary with one built in ascending part-number order;
                        // GetSubscribedSKUsTable walks these keys, so table rows follow this
                        // order.
                        idPartNumDict = sortedDictPartNum.ToDictionary(t => t.Key, t => t.Value);

                        // sort the service plans dict
                        foreach (List<string> servicePlans in idServicePlansDict.Values)
                        {
                            // Sorts each list in place; the lists are the dictionary's own values,
                            // so nothing needs storing back.
                            servicePlans.Sort();

                        }
                    }
                    catch (Exception) { }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Builds an eight-cell row per key of idPartNumDict, with the other values looked up by
        /// the same SKU id. The three prepaid-unit values get separate cells under a single top
        /// header, which is why the header lists differ in length. Exceptions from the table
        /// builder are swallowed, leaving the basic table.
        /// </summary>
        public static Table GetSubscribedSKUsTable(Dictionary<string, string> idPartNumDict,
            Dictionary<string, string> idCapStatusDict,
            Dictionary<string, string> idConsumedUnitsDict,
            Dictionary<string, string> idEnabledUnitsDict,
            Dictionary<string, string> idSuspendedUnitsDict,
            Dictionary<string, string> idWarningUnitsDict,
            Dictionary<string, List<string>> idServicePlansDict,
            Dictionary<string, string> idAppliesToDict)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Six top-level headers; the fourth, Prepaid Units, sits over row cells 3 to 5
            // (enabled, suspended, warning), so cells 0–2 line up with headers 0–2 and cells 6–7
            // with headers 4–5. The product header text comes from a different localization
            // category than the others.
            List<KeyValuePair<string, int>> displayHeaders = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring("Evidence of CMMC Compliance", "S1293", "Product Name"), 14),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S213", "Capability Status"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S214", "Consumed Units"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S215", "Prepaid Units"), 33),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S12", "Service Plans"), 23),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S211", "Applies To"), 10)
            };

            // Second header row with one entry per row cell (eight); only positions 3, 4 and 5
            // carry text, under the Prepaid Units column.
            List<string> prepaidUnitsHeaders = new List<string>()
            {
                "", "", "",
                IL8NHelper._getstring(category, "S218", "Enabled"),
                IL8NHelper._getstring(category, "S219", "Suspended"),
                IL8NHelper._getstring(category, "S220", "Warning"),
                "", ""
            };

            List<List<string>> text = new List<List<string>>();

            // Maps SKU part numbers to product display names; a part number missing from this map
            // is shown as is.
            Dictionary<string, string> SkuDisplayNames = AzureADSKUNamesHelper.GetProductDisplayNameBySKUNumberDict();

            foreach (string idKey in idPartNumDict.Keys)
            {
                // Get table label names
                string skupartnum = GetValueIfDictContainsKey(idKey, idPartNumDict);
                string capstatus = GetValueIfDictContainsKey(idKey, idCapStatusDict);
                string consunits = GetValueIfDictContainsKey(idKey, idConsumedUnitsDict);
                string enaunits = GetValueIfDictContainsKey(idKey, idEnabledUnitsDict);
                string susunits = GetValueIfDictContainsKey(idKey, idSuspendedUnitsDict);
                string warunits = GetValueIfDictContainsKey(idKey, idWarningUnitsDict);
                List<string> servicePlans = GetListValueIfDictContainsKey(idKey, idServicePlansDict);
                string appliesTo = GetValueIfDictContainsKey(idKey, idAppliesToDict);
                string spname = "";
                bool first = true;
                // Sorted again here, so the joined list is alphabetical even if the dictionary was
                // filled without PopulateSubscribedSKUsTable's final sort.
                servicePlans.Sort();

                // Joins plan names with Environment.NewLine so they stack inside one cell, e.g.
                // ["A", "B", "C"] becomes "A", newline, "B", newline, "C"; an empty list leaves an
                // empty string.
                foreach (string sp in servicePlans)
                {
                    if(first)
                    {
                        spname = sp;
                        first = false;
                    }
                    else
                    {
                        spname += Environment.NewLine + sp;
                    }
                }

                List<string> rowItem = new List<string>();
                // Cell order must match the header mapping: product, capability, consumed, then
                // the three prepaid values, plans, applies-to.
                rowItem.Add(SkuDisplayNames.ContainsKey(skupartnum) ? SkuDisplayNames[skupartnum] : skupartnum);
                rowItem.Add(capstatus);
                rowItem.Add(consunits);
                rowItem.Add(enaunits);
                rowItem.Add(susunits);
                rowItem.Add(warunits);
                rowItem.Add(spname);
                rowItem.Add(appliesTo);
                text.Add(rowItem);
            }

            // One alignment per top-level header: product name and service plans left, the rest
            // centered.
            List<HorizontalAlignmentType> headerAlignment = new List<HorizontalAlignmentType>
            {
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Left,
                HorizontalAlignmentType.Center
            };

            try
            {
                // Unlike the other two tables, this one always goes through
                // MakeSubscribedSKUsTable, with no branch on the modernization setting; the 3 and
                // the second header list are handed to it with the rows.
                table = MakeSubscribedSKUsTable(displayHeaders, 3, prepaidUnitsHeaders, text, true, false, false, true, null, null, null, null, null);
            }
            catch (Exception) { }

            return table;
        }
    }
}
