/*
 * Turns cloud-assessment data from the SQLite store into the pieces of a Word report: dedupe keys
 * and initiator labels for directory audit rows, SharePoint usage series keyed by report date, and
 * site lookups grouped by host name. PopulateSharePointTableData must fill its six dictionaries
 * before GetSPSiteTable uses them, because the table reads every site field by the id it finds in
 * the host-name map. GetFastDictTable draws two-column label/value tables, and
 * AddToKvpListIfValueNotNullEmpty builds their input without blank values. Parse and lookup
 * failures are mostly caught and dropped, so missing data yields fewer rows or zero values rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {

        public static string GetActivityAuditListHashKey(Dictionary<string, string> directoryAuditIdAndUserPrincipalNamesDict, MicrosoftCloudActivityTypeTargetResourceRow activity)
        {
            return activity.ActivityDateTime + "@@" + activity.ActivityDisplayName + "@@" + activity.Type + "@@" + GetModifiedPropertyRowInitiatedBy(directoryAuditIdAndUserPrincipalNamesDict, activity);
        }

        /// <summary>
        /// Two modified-property rows give the same key only when display name, old value and new
        /// value all match, each joined by "@@".
        /// </summary>
        public static string GetModifiedPropertiesListHashKey(MicrosoftCloudTargetResourceModifiedPropertyRow checkrow)
        {
            return checkrow.ModifiedPropertiesDisplayName + "@@" + checkrow.ModifiedPropertiesOldValue + "@@" + checkrow.ModifiedPropertiesNewValue;
        }

        /// <summary>
        /// Prefers the user principal name recorded for the activity's DirectoryAuditId. Without
        /// one, it falls back to a generic label taken from the target type. "User" and any
        /// unrecognised type give an empty string, and "ServicePrincipal" gives the spaced label
        /// "Service Principal".
        /// </summary>
        public static string GetModifiedPropertyRowInitiatedBy(Dictionary<string, string> directoryAuditIdAndUserPrincipalNamesDict, MicrosoftCloudActivityTypeTargetResourceRow activity)
        {
            if (directoryAuditIdAndUserPrincipalNamesDict.ContainsKey(activity.DirectoryAuditId))
            {
                return directoryAuditIdAndUserPrincipalNamesDict[activity.DirectoryAuditId];
            }
            else
            {
                // Starts empty so that a Type getter that throws falls through to the final
                // empty-string branch.
                string typeofThing = "";
                try
                {
                    typeofThing = activity.Type;
                }
                catch (Exception)
                {
                }

                if (typeofThing.Equals("User"))
                {
                    return ""; // Nothing else we can display for a user in here if we didn't get the user
                }
                else if (typeofThing.Equals("Device"))
                {
                    return "Device";
                }
                else if (typeofThing.Equals("Group"))
                {
                    return "Group";
                }
                else if (typeofThing.Equals("ServicePrincipal"))
                {
                    return "Service Principal";
                }
                else if (typeofThing.Equals("Application"))
                {
                    return "Application";
                }
                else
                {
                    return "";
                }
            }
        }



        /// <summary>
        /// Adds a pair only when its value has text, so tables built from the list never show a
        /// label with a blank value beside it.
        /// </summary>
        public static void AddToKvpListIfValueNotNullEmpty(ref List<KeyValuePair<string, string>> leftAndRightColKvps, string leftTextPropertyName, string rightTextValue)
        {
            if (!string.IsNullOrEmpty(rightTextValue))
            {
                leftAndRightColKvps.Add(new KeyValuePair<string, string>(leftTextPropertyName, rightTextValue));
            }
        }

        /// <summary>
        /// Fills three date-keyed series from stored SharePoint usage reports: total sites, active
        /// sites and storage bytes. For each report family it picks a single period variant and
        /// reads its JSON array. The three ref dictionaries are reassigned to date-sorted copies at
        /// the end.
        /// </summary>
        public static void PopulateSharePointSummaryData(SQLite.Data.CloudData data, ref Dictionary<DateTime, decimal> totalSiteDict, ref Dictionary<DateTime, decimal> activeSiteDict, ref Dictionary<DateTime, long> storageUseDict)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture(data.culture);

            // Ranks the period suffix of a report name, and a higher rank wins. A name with no
            // suffix ranks 181, above D180, and any suffix not listed here is ignored.
            Dictionary<string, int> rankDict = new Dictionary<string, int>
            {
                {"D7", 7 },
                {"D30", 30 },
                {"D90", 90 },
                {"D180", 180 },
                {"", 181 },
            };


            //---------- Report = a total of the number of SharePoint sites
            DataTable subTable1 = new DataTable();
            string query = data.db.GetDataTable("SELECT * FROM Reports where Name LIKE 'SharePointSiteCountReport%'", ref subTable1);

            //determine wich reports is needed
            string reportIdNeed = "";
            // Example: rows named SharePointSiteCountReportD7 and SharePointSiteCountReportD90
            // leave reportIdNeed at the D90 name, since 90 > 7. Adding a plain
            // SharePointSiteCountReport row would select that one instead (181).
            foreach (DataRow row in subTable1.Rows)
            {
                string name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
                if (!rankDict.ContainsKey(name.Replace("SharePointSiteCountReport", "")))
                { continue; }

                // The first qualifying name seeds the comparison, so the rank lookup on the next
                // line always has a valid key.
                if (reportIdNeed == "") reportIdNeed = name;

                if (rankDict[name.Replace("SharePointSiteCountReport", "")] > rankDict[reportIdNeed.Replace("SharePointSiteCountReport", "")])
                    reportIdNeed = name;
            }

            // Second pass: only the row whose name equals the chosen report is read, so series
            // from different periods are never mixed.
            foreach (DataRow row in subTable1.Rows)
            {
                string name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
                if (name != reportIdNeed)
                { continue; }

                try
                {
                    string data1 = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "data");
                    JArray jArray = null;
                    try
                    {
                        // An unparseable data column leaves jArray null. The enumeration below
                        // then fails, and the outer catch skips this report without adding
                        // anything.
                        jArray = JArray.Parse(data1);
                    }
                    catch (Exception)
                    {
                    }

                    foreach (JToken currentRow in jArray.Children())
                    {
                        try
                        {
                            string reportDate = (string)currentRow["reportDate"];
                            // Uses the culture named in the data for the date. A row whose date
                            // fails to parse is skipped entirely by the surrounding catch.
                            DateTime val_reportDate = DateTime.Parse(reportDate, culture);

                            decimal dTotal = 0;
                            decimal dActive = 0;
                            try
                            {
                                string total1 = (string)currentRow["total"];
                                // Parsed with the current thread culture, not the data culture. A
                                // missing or malformed value leaves the count at 0 instead of
                                // dropping the date.
                                dTotal = decimal.Parse(total1);
                            }
                            catch (Exception)
                            { }

                            try
                            {
                                string active1 = (string)currentRow["active"];
                                dActive = decimal.Parse(active1);
                            }
                            catch (Exception)
                            {
                            }
                            // For a repeated date the first value read is kept, and later rows for
                            // that date are ignored.
                            if (!totalSiteDict.ContainsKey(val_reportDate)) totalSiteDict[val_reportDate] = dTotal;
                            if (!activeSiteDict.ContainsKey(val_reportDate)) activeSiteDict[val_reportDate] = dActive;
                        }
                        catch (Exception)
                        {   }
                    }

                }
                catch (Exception)
                {
                }
            }

            //---------- Report = SharePoint sites Storage Used (Byte)
            DataTable subTable2 = new DataTable();
            // Storage is processed the same way as site counts: pick the highest-ranked period
            // variant, then read only that report.
            string query2 = data.db.GetDataTable("SELECT * FROM Reports where Name LIKE 'SharePointSiteStorageReport%'", ref subTable2);

            //determine wich reports is needed
            string reportIdNeed2 = "";
            foreach (DataRow row in subTable2.Rows)
            {
                string name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
                if (!rankDict.ContainsKey(name.Replace("SharePointSiteStorageReport", "")))
                { continue; }

                if (reportIdNeed2 == "") reportIdNeed2 = name;

                if (rankDict[name.Replace("SharePointSiteStorageReport", "")] > rankDict[reportIdNeed2.Replace("SharePointSiteStorageReport", "")])
                    reportIdNeed2 = name;
            }

            foreach (DataRow row in subTable2.Rows)
            {
                string name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "name");
                if (name != reportIdNeed2)
                { continue; }


                try
                {
                    string data1 = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "data");
                    JArray jArray = null;
                    try
                    {
                        jArray = JArray.Parse(data1);
                    }
                    catch (Exception)
                    {
                    }

                    foreach (JToken currentRow in jArray.Children())
                    {
                        try
                        {
                            string reportDate = (string)currentRow["reportDate"];
                            DateTime val_reportDate = DateTime.Parse(reportDate, culture);

                            long dStorage = 0;
                            try
                            {
                                // Casting the token to object tests whether the
                                // "storageUsed(byte)" property exists. If it is absent, the value
                                // is read from "storageUsedInBytes" instead.
                                string total = (object)currentRow["storageUsed(byte)"] != null ? (string)currentRow["storageUsed(byte)"] : (string)currentRow["storageUsedInBytes"];
                                // A failed parse stores 0 bytes for the date rather than omitting
                                // it.
                                dStorage = long.Parse(total);
                            }
                            catch (Exception)
                            { }

                            if (!storageUseDict.ContainsKey(val_reportDate)) storageUseDict[val_reportDate] = dStorage;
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

            // Rebuilds each series ordered by ascending date. Because the parameters are ref, the
            // caller receives the rebuilt dictionary, not the original instance.
            try
            {
                //Order
                totalSiteDict = totalSiteDict.OrderBy(x => x.Key)
                    .ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception) { }
            try
            {
                //Order
                activeSiteDict = activeSiteDict.OrderBy(x => x.Key)
                    .ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception) { }
            try
            {
                //Order
                storageUseDict = storageUseDict.OrderBy(x => x.Key)
                    .ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Fills per-site lookups keyed by site id: display name, description, web URL, creator,
        /// last-modified text and host name. For every key, the first value seen is kept.
        /// GetSPSiteTable relies on these maps sharing the same site ids.
        /// </summary>
        public static void PopulateSharePointTableData(SQLite.Data.CloudData data, ref Dictionary<string, string> siteIdsDisplayNameDict, ref Dictionary<string, string> siteIdsDescriptionDict, ref Dictionary<string, string> siteIdsWebUrlDict, ref Dictionary<string, string> siteIdsCreatedByDict, ref Dictionary<string, string> siteIdsLastModifiedDict, ref Dictionary<string, string> siteIdsHostNameDict)
        {
            DataTable subTable0 = new DataTable();
            string query0 = data.db.GetDataTable("SELECT ParentId, DisplayName FROM Identity where Label = 'Site Creator'",
                ref subTable0);
            // Creator names from Identity rows are loaded only when GetDataTable returns a blank
            // string. Because they go in first, they take precedence over the Site table's
            // createdby column for the same id.
            if (string.IsNullOrWhiteSpace(query0))
            {
                foreach (DataRow row in subTable0.Rows)
                {
                    string parentId = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "ParentId");
                    string displayName = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                    if (!siteIdsCreatedByDict.ContainsKey(parentId))
                    {
                        siteIdsCreatedByDict[parentId] = displayName;
                    }
                }
            }


            DataTable subTable1 = new DataTable();
            string query = data.db.GetDataTable("SELECT * FROM Site", ref subTable1);
            foreach (DataRow row in subTable1.Rows)
            {
                try
                {
                    // Each site field is added only if its id is not already present, so duplicate
                    // Site rows keep their first values.
                    string id = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string weburl = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "weburl");
                    string displayname = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "displayname");
                    string description = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "description");
                    string createdby = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "createdby");
                    string lastmodifieddatetime = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "lastmodifieddatetime");

                    if (!siteIdsWebUrlDict.ContainsKey(id))
                    {
                        siteIdsWebUrlDict.Add(id, weburl);
                    }
                    if (!siteIdsDisplayNameDict.ContainsKey(id))
                    {
                        siteIdsDisplayNameDict.Add(id, displayname);
                    }
                    if (!siteIdsDescriptionDict.ContainsKey(id))
                    {
                        siteIdsDescriptionDict.Add(id, description);
                    }
                    if (!siteIdsCreatedByDict.ContainsKey(id))
                    {
                        siteIdsCreatedByDict.Add(id, createdby);
                    }
                    if (!siteIdsLastModifiedDict.ContainsKey(id))
                    {
                        siteIdsLastModifiedDict.Add(id, lastmodifieddatetime);
                    }
                }
                catch (Exception)
                {
                }
            }

            // Site Collection to HostName

            DataTable subTable2 = new DataTable();
            // Maps site-collection parentid to host name. This is the map GetSPSiteTable filters
            // on to group sites by host.
            string query2 = data.db.GetDataTable("SELECT * FROM SiteCollection", ref subTable2);
            foreach (DataRow row in subTable2.Rows)
            {
                try
                {
                    string parentid = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                    string hostname = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(row, "hostname");
                    if (!siteIdsHostNameDict.ContainsKey(parentid))
                    {
                        siteIdsHostNameDict.Add(parentid, hostname);
                    }
                }
                catch (Exception)
                {
                }
            }

            //Order
            try
            {
                //Order
                siteIdsHostNameDict = siteIdsHostNameDict.OrderBy(x => x.Value)
                    .ToDictionary(t => t.Key, t => t.Value);

                //Check for Key from sites
                foreach (var siteKey in siteIdsDisplayNameDict.Keys)
                {
                    // Runs after the sort, so sites with no site-collection row get an empty host
                    // name and appear after the sorted entries. A caller passing "" as the host
                    // name selects these sites.
                    if (!siteIdsHostNameDict.ContainsKey(siteKey))
                    {
                        siteIdsHostNameDict.Add(siteKey, "");
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the site table for one host name: it selects the ids mapped to that host, reads
        /// each site's fields from the other dictionaries, and sorts the rows by display name. Each
        /// selected id must exist in all five site dictionaries, because they are read with the
        /// indexer.
        /// </summary>
        public static Table GetSPSiteTable(Independentsoft.Office.Word.WordDocument doc, Dictionary<string, string> siteIdsDisplayNameDict, Dictionary<string, string> siteIdsDescriptionDict, Dictionary<string, string> siteIdsWebUrlDict, Dictionary<string, string> siteIdsCreatedByDict, Dictionary<string, string> siteIdsLastModifiedDict, Dictionary<string, string> siteIdsHostNameDict, string hostName, style.IReportStyle reportStyle)
        {
            // Returned unchanged and empty when no site matches the host name.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            var resultKey = siteIdsHostNameDict.Keys.Where(x => siteIdsHostNameDict[x] == hostName).ToList();
            if (resultKey.Count == 0)
            {
                return t; // skip this siteidshostname group because it doesn't match the one we want.
            }
            // Do the Table
            List<KeyValuePair<string, int>> headerAndWidth = new List<KeyValuePair<string, int>>()
            {

                new KeyValuePair<string, int>(_getstring(category, "S112", "Display Name"),20),
                new KeyValuePair<string, int>(_getstring(category, "S113", "Description"),20),
                new KeyValuePair<string, int>(_getstring(category, "S114", "Web URL"),20),
                new KeyValuePair<string, int>(_getstring(category, "S159", "Created By"),20),
                new KeyValuePair<string, int>(_getstring(category, "S160", "Last Modified"),20),
            };

            // build List<List<string>> dataArray
            List<List<string>> dataArray = new List<List<string>>();
            foreach (var key in resultKey)
            {
                // Cell order here must match the header order above, which is display name,
                // description, URL, creator, last modified.
                string DisplayName = siteIdsDisplayNameDict[key];
                string Description = siteIdsDescriptionDict[key];
                string WebURL = siteIdsWebUrlDict[key];
                string CreatedBy = siteIdsCreatedByDict[key];
                string LastModified = siteIdsLastModifiedDict[key];
                List<string> addThisRow = new List<string>();
                addThisRow.Add(DisplayName);
                addThisRow.Add(Description);
                addThisRow.Add(WebURL);
                addThisRow.Add(CreatedBy);
                try
                {
                    // The last-modified text is formatted through the report style's time-zone
                    // conversion. If that throws, the raw stored string is shown instead.
                    addThisRow.Add(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(LastModified, null));
                }
                catch (Exception)
                {
                    addThisRow.Add(LastModified);
                }
                dataArray.Add(addThisRow);
            }

            // sort by display name
            if (dataArray.Count > 0)
            {
                // Sorts rows by the first cell, the display name, using the default string
                // comparison.
                dataArray = dataArray.OrderBy(list => list[0])
                    .ToList();
            }

            // One alignment per column, in header order: names and URLs are left-aligned, the rest
            // centered.
            List<HorizontalAlignmentType> ListofAlignments = new List<HorizontalAlignmentType>()
            {
                HorizontalAlignmentType.Left, HorizontalAlignmentType.Center,HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center
            };
            // The modernized or classic table builder is chosen from the global
            // OfficeWordAPIUtil.ReportModernizationEnabled flag, with the same headers, rows and
            // alignments either way.
            t = OfficeWordAPIUtil.ReportModernizationEnabled ? MicrosoftCloudReportHelperNA.GetFastTableReportModernization(headerAndWidth, dataArray, true, true, false, true, ListofAlignments) :
                 MicrosoftCloudReportHelperNA.GetFastTable(headerAndWidth, dataArray, true, true, false, true, ListofAlignments);

            return t;
        }

        /// <summary>
        /// Draws a two-column table: each pair becomes one row with a shaded label cell on the left
        /// and its value on the right. An empty list gives a basic table with no rows.
        /// </summary>
        public static Table GetFastDictTable(int leftColWidth, int rightColWidth, List<KeyValuePair<string, string>> leftAndRightColKvps, List<string> rightCellRedTextIfMatchStringsList = null)
        {
            Table t = OfficeWordAPIUtil.BasicTable();

            // Begin Leave early checks
            if (leftAndRightColKvps.Count == 0)
            {
                return t; // nothing to do
            }
            // End Leave early checks

            int[] ColWidth = { leftColWidth, rightColWidth };

            // Rows
            foreach (KeyValuePair<string, string> leftRightKvp in leftAndRightColKvps)
            {
                // One row is built per pair, in list order, and each cell width comes from
                // ColWidth.
                Row row = new Row();

                string leftTextPropName = leftRightKvp.Key;
                string rightTextValue = leftRightKvp.Value;

                /*
                 * Begin 1st [Left] Col
                 */
                Paragraph paragraph = null;
                Cell cell = null;
                paragraph = OfficeWordAPIUtil.CreateParagraph(leftTextPropName, HorizontalAlignmentType.Left, true);
                cell = OfficeWordAPIUtil.CreateCell(paragraph, ColWidth[0]);
                OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                OfficeWordAPIUtil.SetCellShadeHex(cell, "4472C4");
                row.Add(cell);

                /*
                 * Begin 2nd [Right] Col
                 */
                Paragraph paragraph2 = null;
                Cell cell2 = null;
                paragraph2 = OfficeWordAPIUtil.CreateParagraph(rightTextValue, HorizontalAlignmentType.Left, false);
                cell2 = OfficeWordAPIUtil.CreateCell(paragraph2, ColWidth[1]);
                OfficeWordAPIUtil.SetCellTextColor(cell2, "black");
                OfficeWordAPIUtil.SetCellShadeHex(cell2, "D9E2F3");
                // Value cells whose text exactly matches an entry in the optional list
                // (List.Contains, case-sensitive) are recoloured red. With a null list every value
                // stays black.
                if (rightCellRedTextIfMatchStringsList != null)
                {
                    if (rightCellRedTextIfMatchStringsList.Contains(rightTextValue))
                    {
                        OfficeWordAPIUtil.SetCellTextColor(cell2, "red");
                    }
                }

                row.Add(cell2);


                // Rows are added through the helper for this left/right table layout, not through
                // a plain add, once both cells are complete.
                OfficeWordAPIUtil.AddColoredRowToMicrosoftCloudLeftRightColTable(t, row);
            }

            return t;
        }
    }
}
