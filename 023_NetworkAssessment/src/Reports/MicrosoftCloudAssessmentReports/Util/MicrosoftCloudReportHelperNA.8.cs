using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Helper function to grab the data from the db and populate the arguments (assumed to be empty)
        /// with control score entries.
        /// </summary>
        /// <param name="data">SQLite db</param>
        /// <param name="csCategory">Map of control score IDs to Category</param>
        /// <param name="csName">Map of control score IDs to Name</param>
        /// <param name="csDescription">Map of control score IDs to Description</param>
        /// <param name="csScore">Map of control score IDs to Score</param>
        public static void PopulateControlScoreTableData(CloudData data, ref Dictionary<string, string> csCategory, ref Dictionary<string, string> csName, ref Dictionary<string, string> csDescription, ref Dictionary<string, double> csScore)
        {
            // Get all of the control score record IDs that have the maximum ParentID
            var CONTROLCONTROLNAMES = Issue.GetMICROSOFT_CLOUD_CONTROL_NAMES_AND_OUTPUT_NAMES();
            DataTable dtControlScoresLatest = new DataTable();
            // Only the id column of SecureScore is read, to choose which snapshot of control
            // scores to report.
            string msg = data.db.GetDataTable("SELECT * FROM SecureScore", ref dtControlScoresLatest);
            
            // Get the max ParentId as a string 
            string parentID = "";
            foreach (DataRow row in dtControlScoresLatest.Rows)
            {
                string pID = SQLiteDatabase.GetStringFromDataRow(row, "id");
                if (parentID == "")
                    parentID = pID;
                // The maximum is picked by text comparison of the id values, not numeric
                // comparison. The first row seeds the value so that an empty string never wins. If
                // SecureScore has no rows, parentID stays empty and the join below matches only
                // control scores whose parentid is empty.
                if (pID.CompareTo(parentID) > 0)
                    parentID = pID;
            }

            // Run the query that joins the tables that we want and populates our dictionaries
            // that are passed in as references
            DataTable dtControlScores = new DataTable();
            msg = data.db.GetDataTable("select ad.value as affected,adt.value as total,c.id as id,c.controlcategory as controlcategory,c.controlname as controlname, c.description as description, c.score as score,sscp.title as title " +
                " from controlscores c " +
                "  left join (select * from additionaldata where label='SecureScores' and name='count') ad on ad.parentid=c.id " +
                "  left join (select * from additionaldata where label='SecureScores' and name='total') adt on adt.parentid=c.id " +
                " left join SecureScoreControlProfile sscp on sscp.id=c.ControlName" +
                " where c.parentid = '" + (parentID ?? "").Replace("'", "''") + "'", ref dtControlScores);
            foreach (DataRow row in dtControlScores.Rows)
            {
                // A failure on one row skips only that row. Entries already added for it may
                // remain.
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string category = SQLiteDatabase.GetStringFromDataRow(row, "controlcategory");
                    string name = SQLiteDatabase.GetStringFromDataRow(row, "controlname");

                    // Skip these controls when the data they depend on is missing
                    if (name == "AdminMFAV2" || name == "MFARegistrationV2")
                    {
                        if (GetMFAUserIds(data) == null)
                        {
                            continue;
                        }
                    }
                    else if (name == "InactiveAccounts")
                    {

                        if (!HasLastSignInActivityData(data))
                        {
                            continue;
                        }
                    }

                    string description = FixControlScoreRecommendations(name,
                        SQLiteDatabase.GetStringFromDataRow(row, "description"));
                    string control_profile_title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                    string control_name_from_failing_control_scores = name; 
                    //// So we are going to change how the control names are being mapped here, add an additional check to see if the title is empty
                    //// since it is optional to have the title, we need to fall back to the hardcded list of control name to output name
                    if (string.IsNullOrEmpty(control_profile_title) && CONTROLCONTROLNAMES.ContainsKey(name))
                    {
                        name = CONTROLCONTROLNAMES[name];
                    }
                    else if(!string.IsNullOrEmpty(control_profile_title))
                    {
                        name = control_profile_title;
                    }
                    //This is just cleanup
                    if(!name.Contains(control_name_from_failing_control_scores))
                        name += " (" + control_name_from_failing_control_scores + ")";


                    Double score = SQLiteDatabase.GetDoubleFromDataRow(row, "score");

                    int? affected = null;
                    int? total = null; 
                    bool shouldIncludeInReport = true;
                    
                    string str = SQLiteDatabase.GetStringFromDataRow(row, "affected");
                    if (!String.IsNullOrEmpty(str))
                    {
                        // A count that does not parse stays null rather than failing the row.
                        try{   affected = Int32.Parse(str);
                        }catch{
                        }
                    }
                    str = SQLiteDatabase.GetStringFromDataRow(row, "total");
                    if (!String.IsNullOrEmpty(str))
                    {
                        try{   total = Int32.Parse(str);
                        }catch{
                        }
                    }

                    // A control is dropped only when its score is 0 and both counts parsed to 0. A
                    // missing or unparseable count keeps the row, even at score 0.
                    if (score == 0 && (total != null && total == 0 && affected != null && affected == 0))
                        shouldIncludeInReport = false;
                    
                    if (!shouldIncludeInReport)
                    {
                        continue;
                    }
                    

                    // Ids are checked before adding, so a duplicate id keeps its first row and the
                    // four maps stay aligned.
                    if (!csCategory.ContainsKey(id))
                        csCategory.Add(id, category);
                    if (!csName.ContainsKey(id))
                        csName.Add(id, name);
                    if (!csDescription.ContainsKey(id))
                        csDescription.Add(id, description);
                    if (!csScore.ContainsKey(id))
                        csScore.Add(id, score);
                }
                catch (Exception e)
                {

                }
            }
            try{
                // Sort by category name
                var csCategoryItems = from pair in csCategory orderby pair.Value ascending select pair;
                // Reassigning the ref parameter hands the caller a new dictionary built in sorted
                // order. The later table code relies on enumeration following that insertion
                // order.
                csCategory = csCategoryItems.ToDictionary(t => t.Key, t => t.Value);

                // Sort by Score
                var items = from pair in csScore orderby pair.Value ascending select pair;
                // Sorting by score here is ascending. The table re-sorts each category descending,
                // so this order does not reach the category output.
                csScore = items.ToDictionary(t => t.Key, t => t.Value);
            }catch (Exception e){
            
            }
        }


        /// <summary>
        /// Pass in Dictionaries for each table column which will be used
        /// to generate output rows to this combined report
        /// Assumes that all the dictionaries have the same set of keys
        /// </summary>
        public static Table GetControlScoreTable(WordDocument doc, Dictionary<string, string> csCategory, Dictionary<string, string> csName, Dictionary<string, string> csDescription, Dictionary<string, double> csScore)
        {

            Table firstTable = OfficeWordAPIUtil.ReportModernizationEnabled? ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1): OfficeWordAPIUtil.BasicTable();
            List<KeyValuePair<string,int>> headers = new List<KeyValuePair<string,int>>{
                new KeyValuePair<string,int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S161", "Control Name"), 15),
                new KeyValuePair<string,int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S113", "Description"), 40),
                new KeyValuePair<string,int>(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S163", "Score"), 10)
            };
            List<List<string>> tableData = new List<List<string>>();

            // Categories appear in the order they are met in csCategory, which is sorted by
            // category name. Distinct keeps the first occurrence.
            foreach (string category in csCategory.Values.Distinct())
            {
                List<string> row = new List<string>();
                // Each category gets a heading row with blank description and score cells ahead of
                // its controls.
                row.Add(category);
                row.Add("");
                row.Add("");
                tableData.Add(row);

                // Every id found here must also exist in csName, csDescription and csScore, or the
                // lookups below throw.
                List<string> IDs = csCategory.Keys.Where(x => csCategory[x] == category).ToList();
                // Order the above NOT based on keys but on values instead, to ensure that the table is built in sorted order
                var orderedIDs = IDs.OrderByDescending(x => csScore[x]).ThenBy(y => csName[y]);
                foreach (string ID in orderedIDs)
                {
                    string name = csName[ID];
                    string description = csDescription[ID];
                    // For example, 7.5 shows as "7.5", 10 as "10" and 3.333 as "3.33".
                    string score = csScore[ID].ToString("0.##");
                    List<string> row2 = new List<string>();
                    row2.Add(name);
                    row2.Add(description);
                    row2.Add(score);
                    tableData.Add(row2);
                }
            }

                
            List<HorizontalAlignmentType> alignmentList = new List<HorizontalAlignmentType>{
                HorizontalAlignmentType.Left,HorizontalAlignmentType.Left,HorizontalAlignmentType.Center
            };

            // The last flag marks alwaysIncludeAllColumns, so all three columns stay even when a
            // column is blank.
            firstTable = OfficeWordAPIUtil.ReportModernizationEnabled? GetFastTableReportModernization(headers, tableData,true, false, false, true, overrideContentAlignment:alignmentList) : GetFastTable(headers, tableData,true, false, false, true, overrideContentAlignment:alignmentList);

                
             Table t = firstTable;
            return t;
        }



        /// <summary>
        /// Helper function to grab the data from the db and populate the arguments (assumed to be empty)
        /// with recent alerts entries.
        /// </summary>
        /// <param name="data">SQLite db</param>
        /// <param name="alertTitle">Map of alert IDs to titles</param>
        /// 
        /// <param name="alertDesc">Map of alert IDs to descriptions</param>
        /// 
        /// <param name="alertTime">Map of alert IDs to time</param>
        /// 
        /// <param name="alertEtc">Map of alert IDs to etc. info</param>
        /// <param name="provider">Map of alert IDs to provider names</param>
        public static void PopulateAlertTableData(CloudData data, ref Dictionary<string, string> alertTitle, ref Dictionary<string, string> alertDesc, ref Dictionary<string, DateTime> alertTime, ref Dictionary<string, string> alertEtc, ref Dictionary<string, string> provider)
        {
           
            DataTable dt = new DataTable();
            string msg = data.db.GetDataTable(" select a.id as id,max(a.title) as title,max(a.eventdatetime) as eventdatetime,max(a.additionaldata) as additionaldata, " +
            " max(v.provider) as provider,max(v.subprovider) as subprovider,max(v.vendor) as vendor from Alert a left join VendorInformation v on v.parentid = a.id group by a.id", ref dt); 
            foreach (DataRow row in dt.Rows)
            {
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                    string time = SQLiteDatabase.GetStringFromDataRow(row, "eventdatetime");
                    string desc = SQLiteDatabase.GetStringFromDataRow(row, "description");
                    string etc = SQLiteDatabase.GetStringFromDataRow(row, "additionaldata");
                    string owner = SQLiteDatabase.GetStringFromDataRow(row, "provider");
                    string subowner = SQLiteDatabase.GetStringFromDataRow(row, "subprovider");
                    string vendor = SQLiteDatabase.GetStringFromDataRow(row, "vendor");
                    if (!alertTitle.ContainsKey(id))
                    {
                        alertTitle.Add(id, title);
                    }
                    if (!alertDesc.ContainsKey(id))
                    {
                        alertDesc.Add(id, desc);
                    }
                    if (!alertTime.ContainsKey(id))
                    {
                        DateTime dttime = new DateTime();
                        // An unparseable or empty time leaves DateTime.MinValue. Such alerts sort
                        // last, after newest first ordering.
                        DateTime.TryParse(time, out dttime);
                        alertTime.Add(id, dttime);
                    }
                    if (!alertEtc.ContainsKey(id))
                    {
                        alertEtc.Add(id, etc);
                    }
                    if (string.IsNullOrEmpty(owner) && string.IsNullOrEmpty(subowner) && string.IsNullOrEmpty(vendor))
                    {
                        //do nothing for provider 
                    }
                    else
                    {
                        // The vendor is dropped when the owner already contains it, compared
                        // case-insensitively. For example, vendor "Microsoft" and owner "Microsoft
                        // Defender" give " Microsoft Defender". Vendor "Acme" with no owner gives
                        // "Acme ". The stray space is trimmed when the table is built. Rows with
                        // none of owner, subowner or vendor get no provider entry at all.
                        provider.Add(id, ((string.IsNullOrEmpty(vendor) || (!string.IsNullOrEmpty(vendor) && !string.IsNullOrEmpty(owner) && owner.ToLower().Contains(vendor.ToLower()))) ? "" : vendor) + " " + (string.IsNullOrEmpty(owner) ? "" : owner));
                    }
                }catch(Exception e){
                
                }
            }

            // Sort by time
            try{
                IEnumerable<KeyValuePair<string, DateTime>> items = from pair in alertTime orderby pair.Value ascending select pair;
                // Reversing the ascending sort gives newest first, which is the order the recent
                // alerts table walks and truncates.
                items = items.Reverse();
                alertTime = items.ToDictionary(t => t.Key, t => t.Value);
            }catch (Exception e){
            
            }
        }


        /// <summary>
        /// This function constructs our combined report table based around
        /// Alert 
        /// Assumes that all the dictionaries have the same set of keys
        /// </summary>
        public static Table GetRecentAlertsTable(WordDocument doc, Dictionary<string, string> alertTitle, Dictionary<string, string> alertDesc, Dictionary<string, DateTime> alertTime, Dictionary<string, string> alertEtc,Dictionary<string, string> providers, int maxRows,  IReportStyle reportStyle)
        {

            Table firstTable = OfficeWordAPIUtil.ReportModernizationEnabled? ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1): OfficeWordAPIUtil.BasicTable();
            List<KeyValuePair<string,int>> headers = new List<KeyValuePair<string,int>>{
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S164", "Event Date"), 15),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S165", "Title"), 20),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S113", "Description"), 35),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S167", "Additional Data"), 25),
                new KeyValuePair<string,int>(IL8NHelper._getstring(category, "S412", "Provider"), 10)
           };
            List<List<string>> tableData = new List<List<string>>();

            // Rows follow alertTime's order, which is newest first after PopulateAlertTableData.
            // Every key must also be present in the title, description and additional data maps.
            foreach (string ID in alertTime.Keys)
            {   
                // maxRows of 0 or less yields a table with only headers.
                if (tableData.Count >= maxRows)
                    break;
                string title = alertTitle[ID];
                string desc = alertDesc[ID];
                string etc = alertEtc[ID];
                DateTime time = alertTime[ID];
                List<string> row = new List<string>();
                //Since the db stores UTC datetime format in sqlite, need to try/catch convert datetime to datetime string
                try
                {
                    // If the style cannot format the time, the raw DateTime text is used so the
                    // row is still written.
                    row.Add(reportStyle.GetDateFormattedWithTimeZone(time.ToString()));
                }
                catch (Exception e)
                {
                    row.Add(time.ToString());
                }
                row.Add(title);
                row.Add(desc);
                row.Add(etc);
                // Alerts without vendor information get an empty provider cell.
                if (providers.ContainsKey(ID))
                    row.Add(providers[ID].Trim());
                else 
                    row.Add("");
                tableData.Add(row);
            }

            List<HorizontalAlignmentType> alignmentList2 = new List<HorizontalAlignmentType>{
                HorizontalAlignmentType.Left,HorizontalAlignmentType.Center,HorizontalAlignmentType.Left
            };
            firstTable = OfficeWordAPIUtil.ReportModernizationEnabled? GetFastTableReportModernization(headers, tableData,true, false, false, overrideContentAlignment:alignmentList2) : GetFastTable(headers, tableData,true, false, false, overrideContentAlignment:alignmentList2);
                
            return firstTable;
        }

        public static Table GetFastTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder = false, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false,
            bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Color> overrideBackColors = null, Dictionary<int, Color> indexesAndRightBorderColorsDict = null,
            List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Color> indexesAndAllBorderColorsDict = null, bool lastRowBold = false )
        {
            // Cells are boxed as objects so the object-based overload builds the table. All
            // options pass through unchanged.
            return GetFastTable(headerTitlesAndWidthsKvps, dataRowsListOfListStrings.Select(row => row.Select(c => (object)c).ToList()).ToList(),
                firstCellRightBlackBorder, colorHyperlinkText, secondCellRightBlackBorder, alwaysIncludeAllColumns, overrideAlignment, overrideBackColors, indexesAndRightBorderColorsDict, overrideContentAlignment, indexesAndAllBorderColorsDict, lastRowBold);

        }



    }
}
