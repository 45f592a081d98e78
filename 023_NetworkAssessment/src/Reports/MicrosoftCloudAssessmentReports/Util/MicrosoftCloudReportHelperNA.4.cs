/*
 * Builds the OneDrive usage charts and the Teams, owner and member tables of a Word report from
 * rows stored in a local SQLite database. AddOneDriveChart calls PopulateOneDriveSummaryData to
 * fill three date-keyed dictionaries: total files, active files and storage bytes. It scales the
 * storage values to a single unit and draws one of three charts into a memory stream, which
 * becomes an image paragraph. When there are no entries, or every value is zero, it writes a bold
 * italic message instead. The Teams methods turn per-team dictionaries or owner and member lists
 * into rows of strings and pass them, with localized header labels and column widths, to
 * GetFastTable or GetFastTableReportModernization; only the ReportModernization variants check
 * OfficeWordAPIUtil.ReportModernizationEnabled to choose between the two.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using NetworkAssessment.SQLite.Data;
using System.Globalization;
using Newtonsoft.Json.Linq;
using static NetworkAssessment.SQLite.Data.SQLiteDatabase;
using System.IO;
using Newtonsoft.Json;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Appends exactly one block to doc.Body for the chosen oneDriveChartType: a chart image,
        /// an "all zero" sentence, or a "Data is not available" label. All three dictionaries are
        /// loaded and converted on every call, even though only one chart type is drawn. dayParam
        /// is used three ways: it selects the report rows by name, it is passed to
        /// AdjustDateTimeSettings, and it is printed in the titles and messages.
        /// </summary>
        public static void AddOneDriveChart(WordDocument doc, style.IReportStyle reportStyle
             , SQLite.Data.CloudData data, int dayParam, OneDriveChartType oneDriveChartType)
        {
            // These defaults (daily ticks, interval 1, empty format) apply only if
            // AdjustDateTimeSettings leaves the ref values unchanged; it receives dayParam so the
            // axis spacing can follow the length of the period.
            DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days;
            int interval = 1;
            string dateTimeFormat = "";
            // Passed unchanged to every chart call below, so all three OneDrive charts share the
            // same x-axis setting.
            int XAxisCharNum = 36;
            AdjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref interval, ref dateTimeFormat);

            //Date Time And count of files
            Dictionary<DateTime, long> dateTimeAndTotalFilesDict = new Dictionary<DateTime, long>();
            Dictionary<DateTime, long> dateTimeAndActiveFilesDict = new Dictionary<DateTime, long>();
            Dictionary<DateTime, long> dateTimeAndStorageUseDict = new Dictionary<DateTime, long>();
            // The ref parameters matter here: PopulateOneDriveSummaryData replaces these
            // dictionaries with new ones rebuilt in ascending date order, and the code below reads
            // them in that order.
            PopulateOneDriveSummaryData(data, dayParam,
                 ref dateTimeAndTotalFilesDict, ref dateTimeAndActiveFilesDict
                     , ref dateTimeAndStorageUseDict);
            // Each "N/A" and empty "As of" string is kept unless its dictionary has at least one
            // entry.
            string totalFile = "N/A";
            string asOfTotalTileText = "";
            string activeFile = "N/A";
            string asOfActiveFileText = "";
            string storageUse = "N/A";
            string asOfStorageUse = "";
            if (dateTimeAndTotalFilesDict.Count > 0)
            {
                // Last() is taken as the newest day because the dictionary was rebuilt in
                // ascending date order and Dictionary enumerates entries in the order they were
                // added when nothing has been removed.
                KeyValuePair<DateTime, long> lastItem = dateTimeAndTotalFilesDict.Last();
                totalFile = lastItem.Value + "";
                asOfTotalTileText = IL8NHelper._getstring(category, "S105", "As of ") + lastItem.Key.ToString("yyyy-MM-dd");

            }
            if (dateTimeAndActiveFilesDict.Count > 0)
            {
                KeyValuePair<DateTime, long> lastItem = dateTimeAndActiveFilesDict.Last();
                activeFile = lastItem.Value + "";
                asOfActiveFileText = IL8NHelper._getstring(category, "S105", "As of ") + lastItem.Key.ToString("yyyy-MM-dd");

            }
            if (dateTimeAndStorageUseDict.Count > 0)
            {
                KeyValuePair<DateTime, long> lastItem = dateTimeAndStorageUseDict.Last();
                // Storage is given in bytes, so SizeSuffix formats the newest value with a base of
                // 1000 and the trailing 1 passed in, rather than printing a raw byte count.
                storageUse = SizeSuffix(lastItem.Value, 1000, 1) + "";
                asOfStorageUse = IL8NHelper._getstring(category, "S105", "As of ") + lastItem.Key.ToString("yyyy-MM-dd");
            }


            //convert total files dictionary to list 
            List<KeyValuePair<DateTime, long>> valueCountDataFlowList = new List<KeyValuePair<DateTime, long>>();
            // The chart helper takes a list of pairs, so the sorted dictionary is copied entry by
            // entry and keeps its date order.
            foreach (KeyValuePair<DateTime, long> item in dateTimeAndTotalFilesDict)
            {
                valueCountDataFlowList.Add(new KeyValuePair<DateTime, long>(item.Key, item.Value));
            }

            //convert active files to list
            List<KeyValuePair<DateTime, long>> valueCountActiveFileFlowList = new List<KeyValuePair<DateTime, long>>();
            foreach (KeyValuePair<DateTime, long> item in dateTimeAndActiveFilesDict)
            {
                valueCountActiveFileFlowList.Add(new KeyValuePair<DateTime, long>(item.Key, item.Value));
            }

            // Starts at 0, so an empty storage dictionary or an all-zero one leaves the maximum at
            // 0.
            long highestFileSize = 0;
            foreach (KeyValuePair<DateTime, long> item in dateTimeAndStorageUseDict)
            {
                if (item.Value > highestFileSize)
                {
                    highestFileSize = item.Value;
                }
            }
            // The unit is chosen from the largest day only, so every bar in the storage chart
            // shares one unit and the title suffix matches all of them.
            string chartSuffix = GetSizeSuffixString(highestFileSize, 1000, 1);
            decimal divideByNum = GetDivideByToConvertToSuffixValue(chartSuffix);

            List<KeyValuePair<DateTime, decimal>> valuegStorageUse = new List<KeyValuePair<DateTime, decimal>>();
            foreach (KeyValuePair<DateTime, long> item in dateTimeAndStorageUseDict)
            {
                // Each byte count is divided by the divisor that belongs to the chosen suffix. For
                // example, if that divisor is 1,000,000,000, a day with 2,500,000,000 bytes is
                // plotted as 2.5. The decimal cast keeps the fraction that long division would
                // drop.
                decimal targetValue = ((decimal)item.Value) / divideByNum;
                valuegStorageUse.Add(new KeyValuePair<DateTime, decimal>(item.Key, targetValue));
            }
            // Each of the three branches has the same three outcomes: no entries gives the "not
            // available" label, entries that are all zero give a "no files" or "no storage"
            // sentence, and anything else gives the chart.
            if (oneDriveChartType == OneDriveChartType.TotalFiles)
            {
                if (valueCountDataFlowList.Count > 0)//Check if there is data for TotalFiles
                {
                    if (HasValuesAboveZero(valueCountDataFlowList))
                    {
                        // The chart image is written into this stream, and
                        // GetParagraphFromImageStreamScale then turns it into a paragraph scaled
                        // to 652 by 204. The paragraph is added while the stream is still open
                        // inside the using block.
                        using (MemoryStream stream = new MemoryStream())
                        {
                            // The localized text before and after the day count is joined around
                            // dayParam. With dayParam 30 and the English defaults, the title reads
                            // "Total Files by Day (30 Day)".
                            string labelBeforeDropDown = IL8NHelper._getstring(category, "S106", "Total Files by Day (");
                            string labelAfterDropDown = IL8NHelper._getstring(category, "S107", " Day)");
                            Reports.Util.OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(
                 labelBeforeDropDown + dayParam + labelAfterDropDown,
                stream, reportStyle, valueCountDataFlowList, "", System.Drawing.Color.SkyBlue, dateTimeIntervalType, interval,
                dateTimeFormat, XAxisCharNum);

                            doc.Body.Add(Reports.Util.ChartsAndGraphs.GetParagraphFromImageStreamScale(stream, 652, 204));
                        }
                    }
                    else //contains data but all values are at 0
                    {
                        // Reached when dates exist but no value is above zero. Every day then
                        // holds 0, which can also come from a total that failed to parse and was
                        // stored as 0 in PopulateOneDriveSummaryData.
                        AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S323",
                                          "No files were found in storage in the past ")
                        + dayParam + IL8NHelper._getstring(category, "S324",
                                          " days."));
                    }
                }
                else
                {
                    // No entries at all were loaded for this period. The suffix S108 puts the "not
                    // available" wording in the same label as the title.
                    string labelBeforeDropDown = IL8NHelper._getstring(category, "S106", "Total Files by Day (");
                    string labelAfterDropDown = IL8NHelper._getstring(category, "S108", " Day) Data is not available.");
                    AddParaBoldItalics(doc, labelBeforeDropDown + dayParam + labelAfterDropDown);
                }
            }
            else if (oneDriveChartType == OneDriveChartType.ActiveFiles)
            {
                if (valueCountActiveFileFlowList.Count > 0)//Check if there is data for ActiveFiles
                {
                    // Uses the same logic as the total files branch, but reads the active counts
                    // and uses its own title and message keys.
                    if (HasValuesAboveZero(valueCountActiveFileFlowList))
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            string labelBeforeDropDown = IL8NHelper._getstring(category, "S109", "Total Active Files by Day (");
                            string labelAfterDropDown = IL8NHelper._getstring(category, "S107", " Day)");
                            Reports.Util.OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(
                 labelBeforeDropDown + dayParam + labelAfterDropDown,
                stream, reportStyle, valueCountActiveFileFlowList, "", System.Drawing.Color.SkyBlue, dateTimeIntervalType, interval,
                dateTimeFormat, XAxisCharNum);

                            doc.Body.Add(Reports.Util.ChartsAndGraphs.GetParagraphFromImageStreamScale(stream, 652, 204));
                        }
                    }
                    else
                    {
                        AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S325",
                                          "No files were found to be active in the past ")
                        + dayParam + IL8NHelper._getstring(category, "S324",
                                          " days."));
                    }
                }
                else
                {
                    string labelBeforeDropDown = IL8NHelper._getstring(category, "S109", "Total Active Files by Day (");
                    string labelAfterDropDown = IL8NHelper._getstring(category, "S108", " Day) Data is not available.");
                    AddParaBoldItalics(doc, labelBeforeDropDown + dayParam + labelAfterDropDown);
                }
            }
            else if (oneDriveChartType == OneDriveChartType.StorageUse)
            {
                // The title ends with the unit suffix in brackets. It is built before the data
                // check, but only the chart path uses it; the "not available" label below has no
                // suffix.
                string chartTitle = IL8NHelper._getstring(category, "S110", "Total Storage Used by Day (") +
                    dayParam + IL8NHelper._getstring(category, "S111", " Day) ") + "(" + chartSuffix + ")";
                // Storage values have already been divided into decimals. A day that holds 0 stays
                // 0, so the zero check still sees it.
                if (valuegStorageUse.Count > 0)//Check if there is data for StorageUse
                {
                    if (HasValuesAboveZero(valuegStorageUse))
                    {
                        using (MemoryStream stream = new MemoryStream())
                        {
                            Reports.Util.OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(
                 chartTitle,
                stream, reportStyle, valuegStorageUse, "", System.Drawing.Color.SkyBlue, dateTimeIntervalType, interval,
                dateTimeFormat, XAxisCharNum);
                            doc.Body.Add(Reports.Util.ChartsAndGraphs.GetParagraphFromImageStreamScale(stream, 652, 204));
                        }
                    }
                    else
                    {
                        AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S326",
                                          "No storage space was found to be used in the past ")
                        + dayParam + IL8NHelper._getstring(category, "S324",
                                          " days."));
                    }
                }
                else
                {
                    string labelBeforeDropDown = IL8NHelper._getstring(category, "S110", "Total Storage Used by Day (");
                    string labelAfterDropDown = IL8NHelper._getstring(category, "S108", " Day) Data is not available.");
                    AddParaBoldItalics(doc, labelBeforeDropDown + dayParam + labelAfterDropDown);
                }
            }
        }

        /// <summary>
        /// Reads the OneDrive file counts and storage use for the given number of days from local storage,
        /// ordered by date.
        /// </summary>

        public static void PopulateOneDriveSummaryData(CloudData data, int dayParam,
           ref Dictionary<DateTime, long> dateTimeAndTotalFilesDict
               , ref Dictionary<DateTime, long> dateTimeAndActiveFilesDict,
           ref Dictionary<DateTime, long> dateTimeAndStorageUseDict
            )
        {
            // Report dates are parsed with the culture stored with the data, so their day and
            // month order follows that culture and not the machine running the report.
            var cultureInfo = CultureInfo.CreateSpecificCulture(data.culture);
            bool isFileFound = true;
            // Any failure in the query or the loop leaves the file count dictionaries with
            // whatever was added before the failure; nothing is reported to the caller.
            try
            {
                System.Data.DataTable dataTable = new System.Data.DataTable();
                // The row name is built from dayParam. For example, dayParam 30 selects the rows
                // named 'OneDriveFileCountsD30'. The returned result string is not checked.
                string result = data.db
                    .GetDataTable("SELECT * FROM Reports where Name = 'OneDriveFileCountsD" + dayParam + "'", ref dataTable);
                // Each row's "data" column holds a JSON array with one object per report date.
                foreach (System.Data.DataRow r in dataTable.Rows)
                {
                    // A bad JSON array or an unparsable date ends the processing of this row only.
                    // Entries already added from it remain, and later rows are still read.
                    try
                    {
                        string dataString = SQLiteDatabase.GetStringFromDataRow(r, "data");
                        JArray ja = JArray.Parse(dataString);
                        foreach (JToken jt in ja.Children())
                        {
                            string reportDate = (string)jt[key: "reportDate"];
                            DateTime reportDateDt = DateTime.Parse(reportDate, cultureInfo);
                            //This part may not have counts for total files and active files. 
                            //Total files may have data but active file date may not have data
                            long total = 0;
                            // A missing or non-numeric "total" makes the cast or long.Parse throw.
                            // The exception is swallowed here, so that date is still recorded,
                            // with 0.
                            try
                            {
                                string temp = (string)jt[key: "total"];
                                total = long.Parse(temp);
                            }
                            catch (Exception)
                            {
                            }
                            // Dictionary.Add throws if the date is already present. The row-level
                            // catch then skips the remainder of that row's array, and the active
                            // count for that element is not added either.
                            dateTimeAndTotalFilesDict.Add(reportDateDt, total);

                            long active = 0;
                            // Uses the same fallback as total: a missing or unparsable "active"
                            // value is stored as 0, so both dictionaries hold the same set of
                            // dates.
                            try
                            {
                                string temp = (string)jt[key: "active"];

                                active = long.Parse(temp);
                            }
                            catch (Exception)
                            {
                            }
                            dateTimeAndActiveFilesDict.Add(reportDateDt, active);
                        }
                    }
                    catch (Exception)
                    {
                        //Ignore this data set

                    }
                }
            }
            catch (Exception)
            {
                //Ignore this data set
            }
            // The storage data is loaded independently of the file counts, so a failure in one
            // does not clear the other.
            bool isStorageDataFnound = true;
            try
            {
                System.Data.DataTable dataTable = new System.Data.DataTable();
                // Uses the same naming pattern with dayParam, for example 'OneDriveStorageD30',
                // read from the same Reports table.
                string result = data.db
                .GetDataTable("SELECT * FROM Reports where Name = 'OneDriveStorageD" + dayParam + "'", ref dataTable);
                foreach (System.Data.DataRow r in dataTable.Rows)
                {
                    try
                    {
                        string dataString = SQLiteDatabase.GetStringFromDataRow(r, "data");
                        JArray ja = JArray.Parse(dataString);
                        foreach (JToken jt in ja.Children())
                        {
                            string reportDate = (string)jt[key: "reportDate"];
                            DateTime reportDateDt = DateTime.Parse(reportDate, cultureInfo);

                            string siteType = (string)jt[key: "siteType"];
                            // Only entries whose siteType is "onedrive", in any case, are kept. A
                            // missing siteType makes ToLower throw, and that is caught by the
                            // row-level catch below, ending the row.
                            if (!siteType.ToLower().Equals("onedrive"))
                            {
                                continue;
                            }
                            long storageUse = 0;
                            try
                            {
                                // Two key names are accepted for the byte count.
                                // "storageUsed(byte)" is preferred when present; otherwise
                                // "storageUsedInBytes" is read. If neither parses, the value stays
                                // 0.
                                string storageUsed = jt[key: "storageUsed(byte)"] != null
                                    ? (string)jt[key: "storageUsed(byte)"]
                                    : (string)jt[key: "storageUsedInBytes"];

                                storageUse = long.Parse(storageUsed);
                            }
                            catch (Exception)
                            {
                            }
                            // Throws on a duplicate date in the same way as the file counts,
                            // ending the rest of that row.
                            dateTimeAndStorageUseDict.Add(reportDateDt, storageUse);
                        }
                    }
                    catch (Exception)
                    {
                        //Ignore this data set. 
                    }
                }
            }
            catch (Exception)
            {
                //Ignore this data set
            }

            //Order by date since the database returns unordered rows 
            try
            {
                // Each dictionary is rebuilt from a sequence sorted by date. Because the ref
                // parameters are reassigned, the caller ends up holding these new ordered
                // dictionaries and not the ones it passed in.
                var sortedDictionary = from entry in dateTimeAndTotalFilesDict orderby entry.Key ascending select entry;
                dateTimeAndTotalFilesDict = sortedDictionary.ToDictionary(t => t.Key, t => t.Value);

                var sortedDictionary2 = from entry in dateTimeAndActiveFilesDict orderby entry.Key ascending select entry;
                dateTimeAndActiveFilesDict = sortedDictionary2.ToDictionary(t => t.Key, t => t.Value);

                var sortedDictionary3 = from entry in dateTimeAndStorageUseDict orderby entry.Key ascending select entry;
                dateTimeAndStorageUseDict = sortedDictionary3.ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception)
            {
            }

        }


        #region Teams
        /// <summary>
        /// Builds one row per key of teamIdsDisplayNameDict, so a team that appears only in the
        /// other dictionaries is left out. The doc parameter is not used when building the table.
        /// </summary>
        public static Table GetTeamsTable(WordDocument doc
            , Dictionary<string, string> teamIdsDisplayNameDict
            , Dictionary<string, string> teamIdsDescriptionDict
            , Dictionary<string, string> teamIdsWebUrlDict
            , Dictionary<string, string> teamIdsIsArchivedDict, Dictionary<string, bool> teamIdsIsPrivateDict)
        {
            // This basic table is replaced by the result of GetFastTable before it is returned.
            Table t = OfficeWordAPIUtil.BasicTable();

            // The five column widths, 15, 25, 30, 15 and 15, add up to 100. The order of the
            // headers must match the order in which cells are added to each row below.
            List<KeyValuePair<string, int>> headerTextAndWidthList =
                new List<KeyValuePair<string, int>>()
                {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"),15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Description"),25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S114", "Web URL"),30),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S115", "Is Archived"),15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S413", "Privacy"),15),
                };

            List<List<string>> rowList = new List<List<string>>();
            foreach (string teamId in teamIdsDisplayNameDict.Keys)
            {
                // Each field is looked up through GetValueIfDictContainsKey, so a team missing
                // from one dictionary is still listed and the lookup does not throw.
                string displayName = GetValueIfDictContainsKey(teamId, teamIdsDisplayNameDict);
                string description = GetValueIfDictContainsKey(teamId, teamIdsDescriptionDict);
                string webUrl = GetValueIfDictContainsKey(teamId, teamIdsWebUrlDict);
                string isArchived = GetValueIfDictContainsKey(teamId, teamIdsIsArchivedDict);




                List<string> legendList = new List<string>();
                legendList.Add(displayName);
                legendList.Add(description);
                legendList.Add(webUrl);
                legendList.Add(isArchived);
                // Privacy is shown as Private for true and Public for false. An absent team gets
                // an empty cell, which keeps every row at five cells to match the five headers.
                if (teamIdsIsPrivateDict.ContainsKey(teamId))
                    legendList.Add(teamIdsIsPrivateDict[teamId] ? IL8NHelper._getstring(category, "S414", "Private")
                        : IL8NHelper._getstring(category, "S415", "Public"));
                else ///Private or Public are not stored for Users
                    legendList.Add("");
                rowList.Add(legendList);
            }

            // The four flags are passed as true, true, false, false. The owner and member tables
            // below pass false as the second flag.
            t = GetFastTable(headerTextAndWidthList, rowList,
                    true, true, false, false);
            return t;
        }

        /// <summary>
        /// Builds the same rows as GetTeamsTable. It differs only in the starting table and in
        /// checking ReportModernizationEnabled to choose the table builder.
        /// </summary>
        public static Table GetTeamsTableReportModernization(WordDocument doc
            , Dictionary<string, string> teamIdsDisplayNameDict
            , Dictionary<string, string> teamIdsDescriptionDict
            , Dictionary<string, string> teamIdsWebUrlDict
            , Dictionary<string, string> teamIdsIsArchivedDict, Dictionary<string, bool> teamIdsIsPrivateDict)
        {
            // With -1, -1 passed, this table is returned as is only if the builder call below is
            // skipped, which it never is here; the ternary always replaces it.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            List<KeyValuePair<string, int>> headerTextAndWidthList =
                new List<KeyValuePair<string, int>>()
                {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"),15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Description"),25),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S114", "Web URL"),30),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S115", "Is Archived"),15),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S413", "Privacy"),15),
                };

            List<List<string>> rowList = new List<List<string>>();
            foreach (string teamId in teamIdsDisplayNameDict.Keys)
            {
                string displayName = GetValueIfDictContainsKey(teamId, teamIdsDisplayNameDict);
                string description = GetValueIfDictContainsKey(teamId, teamIdsDescriptionDict);
                string webUrl = GetValueIfDictContainsKey(teamId, teamIdsWebUrlDict);
                string isArchived = GetValueIfDictContainsKey(teamId, teamIdsIsArchivedDict);




                List<string> legendList = new List<string>();
                legendList.Add(displayName);
                legendList.Add(description);
                legendList.Add(webUrl);
                legendList.Add(isArchived);
                if (teamIdsIsPrivateDict.ContainsKey(teamId))
                    legendList.Add(teamIdsIsPrivateDict[teamId] ? IL8NHelper._getstring(category, "S414", "Private")
                        : IL8NHelper._getstring(category, "S415", "Public"));
                else ///Private or Public are not stored for Users
                    legendList.Add("");
                rowList.Add(legendList);
            }

            // The flag decides between the modernized layout and the plain fast table. Both
            // receive the same headers, rows and flags.
            t = OfficeWordAPIUtil.ReportModernizationEnabled ?
                        GetFastTableReportModernization(headerTextAndWidthList, rowList,
                    true, true, false, false) :
                         GetFastTable(headerTextAndWidthList, rowList,
                    true, true, false, false);
            return t;
        }

        /// <summary>
        /// Owner Table for selected teamId
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="teamId">TeamID</param>
        /// <param name="teamOwnerUserIdsAndTeamOwnersDict">key:TeamId, Value: list of user that are owners of the team. </param>
        /// <returns></returns>
        public static Table GetOwnerTableReportModernization(WordDocument doc, string teamId, 
            Dictionary<string, List<MicrosoftCloudTeamOwner>> teamOwnerUserIdsAndTeamOwnersDict)
        {
            // Returned unchanged, with no header or rows, when the team has no entry in the owners
            // dictionary.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            if (!teamOwnerUserIdsAndTeamOwnersDict.ContainsKey(teamId))
            {
                return t;
            }

            List<MicrosoftCloudTeamOwner> ownerList = teamOwnerUserIdsAndTeamOwnersDict[teamId];

            // Five equal columns of width 20 each, again adding up to 100.
            List<KeyValuePair<string, int>> headerTextAndWidthList =
               new List<KeyValuePair<string, int>>()
               {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category ,"S112", "Display Name"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category ,"S117", "Given Name"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category ,"S118", "Surname"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category ,"S119", "Job Title"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category ,"S120", "Mail"),20),
               };
            List<List<string>> rowList = new List<List<string>>();
            // The loop variable is named team, but each item is one owner. One row is built per
            // owner, in list order.
            foreach (MicrosoftCloudTeamOwner team in ownerList)
            {
                string displayName = team.DisplayName;
                string givenName = team.GivenName;
                string surname = team.Surname;
                string jobTitle = team.JobTitle;
                string mail = team.Mail;
                List<string> legendList = new List<string>();
                legendList.Add(displayName);
                legendList.Add(givenName);
                legendList.Add(surname);
                legendList.Add(jobTitle);
                legendList.Add(mail);
                rowList.Add(legendList);
            }
            t = OfficeWordAPIUtil.ReportModernizationEnabled ?
                        GetFastTableReportModernization(headerTextAndWidthList, rowList,
                    true, false, false, false) :
                         GetFastTable(headerTextAndWidthList, rowList,
                    true, false, false, false);
            return t;
        }

        /// <summary>
        /// Team member table for selected teamId
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="teamId">TeamID</param>
        /// <param name="teamMembersDict">key:TeamId, value: team members of the team</param>
        /// <returns></returns>
        public static Table GetTeamMemberTableReportModernization(WordDocument doc, string teamId, 
            Dictionary<string, List<MicrosoftCloudTeamMember>> teamMembersDict)
        {
            // Returned empty when teamMembersDict has no entry for teamId, matching the owner
            // table behaviour.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            if (!teamMembersDict.ContainsKey(teamId))
            {
                return t;
            }

            List<MicrosoftCloudTeamMember> memberList = teamMembersDict[teamId];

            // Uses the same layout as the owner table, except that the last column is Is Admin
            // instead of Mail.
            List<KeyValuePair<string, int>> headerTextAndWidthList =
               new List<KeyValuePair<string, int>>()
               {
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S117", "Given Name"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S118", "Surname"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S119", "Job Title"),20),
                    new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S418", "Is Admin"),20),
               };
            List<List<string>> rowList = new List<List<string>>();
            foreach (MicrosoftCloudTeamMember team in memberList)
            {
                string displayName = team.DisplayName;
                string givenName = team.GivenName;
                string surname = team.Surname;
                string jobTitle = team.JobTitle;
                // The boolean is turned into the localized yes or no text so that every cell in
                // the row is a string.
                string isAdmin = team.IsAdmin ? GetYesString() : GetNoString();
                List<string> legendList = new List<string>();
                legendList.Add(displayName);
                legendList.Add(givenName);
                legendList.Add(surname);
                legendList.Add(jobTitle);
                legendList.Add(isAdmin);
                rowList.Add(legendList);
            }
            // Passes the same flags as the owner table, true, false, false, false, so members and
            // owners are rendered alike.
            t = OfficeWordAPIUtil.ReportModernizationEnabled ?
                        GetFastTableReportModernization(headerTextAndWidthList, rowList,
                    true, false, false, false) :
                         GetFastTable(headerTextAndWidthList, rowList,
                    true, false, false, false);
            return t;
        }
        #endregion
    }
}
