/*
 * Reads a Microsoft Entra assessment SQLite database into run metadata, users and devices.
 * Initialize loads culture, run date, initiatedBy, GUID and ScanTime from the CollectionDetails
 * table, and OpenDatabase opens the file with a password parameter set and then without one.
 * GetUsers checks once per instance whether sign-in times live in a separate SignInActivity table
 * or in a JSON column of User, caches that in two nullable flags, and dispatches to one of two
 * virtual readers. The device methods share one pattern: query, then keep one row per display
 * name, choosing the most recent parsable sign-in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Globalization;
using System.Threading;
using Utility;
using ComplianceMonitor.Core;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class inherits from AssessmentData and specifically addresses the data collected from 
    /// Microsoft Entra.
    /// </summary>
    public class CloudData : AssessmentData
    {
        /// <summary>
        /// Filled by Initialize from the INITIATEDBY row; stays empty when that row is absent.
        /// </summary>
        public string initiatedBy = "";
        /// <summary>
        /// Raw SCANTIME text from CollectionDetails, kept unparsed; null when the row is absent.
        /// </summary>
        public string ScanTime { get; set; }
        
        public CloudData() { }
        public CloudData(string dbFile) : base(dbFile) { }
        public CloudData(System.IO.Stream data, string tempWorkingDirectory, long lengthEstimate) : base(data, tempWorkingDirectory, lengthEstimate) { }
        public CloudData(byte[] dbBytes, string tempWorkingDirectory) : base (dbBytes, tempWorkingDirectory) { }

        /// <summary>
        /// Null means not yet checked. GetUsers fills both flags on its first call and reuses them
        /// afterwards, so the table and column checks run at most once per instance.
        /// </summary>
        private bool? _isSignInActivitySavedInSeparateTable = null;
        /// <summary>
        /// Only examined when no separate SignInActivity table was found; otherwise GetUsers sets
        /// it to false without checking the column list.
        /// </summary>
        private bool? _signInActivityColumnPresent = null;

        protected override void Initialize() {
            CultureInfo save_ci = Thread.CurrentThread.CurrentCulture;
            try {
                // This schema stores settings as Name/Data pairs. An empty culture falls back to
                // en-US before SetCulture is called and before any date is parsed.
                db.ExecuteScalar("SELECT Data from CollectionDetails where UPPER(Name) = 'CULTURE'", ref culture);
                if (culture == "")
                    culture = "en-US";
                SetCulture();

                string rundateFormattedUtc = "";
                string rundate = "";
                DataTable dt = new DataTable();
                // All columns are fetched and read by name. Names are matched upper-cased, and a
                // row whose lookup throws is skipped without stopping the loop.
                string error = db.GetDataTable("SELECT * from collectionDetails", ref dt);
                foreach (DataRow dr in dt.Rows) {                    
                    try {
                        string name = SQLiteDatabase.GetStringFromDataRow(dr, "Name");
                        if (name.ToUpper().Equals("RUNDATEFORMATTEDUTC"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundateFormattedUtc = value;
                        }
                        else if (name.ToUpper().Equals("RUNDATE"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundate = value;
                        }
                        else if (name.ToUpper().Equals("INITIATEDBY"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            initiatedBy = value;
                        }
                        else if (name.ToUpper().Equals("GUID"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            guid = value;
                        }
                        else if (name.ToUpper().Equals("SCANTIME"))
                        {
                            ScanTime = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                        }
                    }
                    catch (Exception) {
                        continue;
                    }
                }

                // RUNDATEFORMATTEDUTC wins whenever it is non-empty; RUNDATE is consulted only
                // when it is empty. The UTC string is tried first as an exact
                // FORMAT_RUNDATEFORMATTED match in the invariant culture, then in the stored
                // culture, then as a free-form invariant parse. Every attempt treats the text as
                // UTC and keeps the result in UTC. If all attempts fail, runDate keeps whatever
                // value it already had.
                DateTime tempDate;
                if (rundateFormattedUtc != "")
                {
                    if (System.DateTime.TryParseExact(rundateFormattedUtc, FORMAT_RUNDATEFORMATTED, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out tempDate))
                    {
                        runDate = tempDate;
                    }
                    else
                    {
                        // try current culture
                        CultureInfo nowCulture = null;
                        try
                        {
                            // An unknown culture name throws CultureNotFoundException. It is
                            // swallowed, nowCulture stays null, and the stored-culture attempt is
                            // skipped.
                            nowCulture = CultureInfo.CreateSpecificCulture(culture);
                        }
                        catch (CultureNotFoundException)
                        {
                            // default to null as initialized above
                        }
                        if (nowCulture != null && DateTime.TryParseExact(rundateFormattedUtc, FORMAT_RUNDATEFORMATTED, nowCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out tempDate))
                        {
                            runDate = tempDate;
                        }
                        else if (DateTime.TryParse(rundateFormattedUtc, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out tempDate)) {
                            runDate = tempDate;
                        }
                    }
                }
                else
                {
                    // Free-form parse in the current culture without the UTC styles. An empty
                    // rundate fails and leaves runDate unchanged.
                    if (System.DateTime.TryParse(rundate, out tempDate))
                    {
                         runDate = tempDate;
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }            
        }

        /// <summary>
        /// Same two-attempt open as AzureData, but each candidate must pass TestCloudConnection. A
        /// failing candidate is closed. Null is returned when both attempts fail or an exception
        /// occurs; a thrown exception is first written to the console.
        /// </summary>
        public override SQLiteDatabase OpenDatabase(string dbfile)
        {
            try
            {
                if (dbfile.StartsWith("\\\\"))
                {
                    // UNC paths get their leading \'s doubled for the connection string
                    dbfile = "\\\\" + dbfile;
                }

                // Try to open the database using PWD first
                string connectionString = "Data Source=" + dbfile + ";" + extraDbParams;
                SQLiteDatabase newDb = new SQLiteDatabase(connectionString);
                String error;
                error = newDb.Open();
                if (error == "")
                {
                    error = newDb.TestCloudConnection();
                    if (error == "")
                    {
                        return newDb;
                    }
                }
                newDb.Close();

                // Try not using PWD
                string connectionString2 = "Data Source=" + dbfile + ";" + extraDbParamsNoPwd;
                SQLiteDatabase newDb2 = new SQLiteDatabase(connectionString2);
                error = newDb2.Open();
                if (error == "")
                {
                    error = newDb2.TestCloudConnection();
                    if (error == "")
                    {
                        return newDb2;
                    }
                }
                newDb2.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Counts Organization rows. Unlike the other counters, the value from GetIntFromDataRow is
        /// returned as is, so a -1 from it passes through; no rows gives 0.
        /// </summary>
        public int GetAzureAdEnvironmentsCount() {

            int countReturned = 0;
            DataTable dt = new DataTable();

            db.GetDataTable("select count (*) from Organization", ref dt);

            foreach (DataRow dr in dt.Rows) {

                countReturned = SQLiteDatabase.GetIntFromDataRow(dr, 0);

            }

            return countReturned;
        }

        /// <summary>
        /// Returns the RundDateFormattedUtc as recorded in the database
        /// </summary>
        /// <returns></returns>
        public DateTime GetRunDateFormattedUtcAdf()
        {
            // Starts at default(DateTime), which is DateTime.MinValue, and that is what is
            // returned when no RUNDATEFORMATTEDUTC row parses.
            DateTime retVal;
            retVal = new DateTime();
            try
            {
                string rundateFormatted = "";
                DataTable dt = new DataTable();
                string error = db.GetDataTable("SELECT * from collectionDetails", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        string name = SQLiteDatabase.GetStringFromDataRow(dr, "Name");
                        if (name.ToUpper().Equals("RUNDATEFORMATTEDUTC"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundateFormatted = value;
                        }

                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    // The parse runs after every row, not just the matching one. Before the
                    // matching row the value is empty, so ParseExact throws and the exception is
                    // swallowed; after it, the same value is parsed again. The text must match
                    // FORMAT_RUNDATEFORMATTED in the invariant culture, surrounding whitespace is
                    // allowed, and the result is not converted to UTC.
                    try
                    {
                        retVal = System.DateTime.ParseExact(rundateFormatted, FORMAT_RUNDATEFORMATTED, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                    }
                    catch
                    {

                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retVal;

        }

        /// <summary>
        /// Same scan as GetRunDateFormattedUtcAdf, but returns true at the first row after which
        /// the collected value parses. Example: with rows CULTURE, RUNDATEFORMATTEDUTC, GUID, the
        /// parse fails after CULTURE on the empty string and succeeds after the second row, so true
        /// is returned without reading GUID. Returns false when no row matches or the value never
        /// parses.
        /// </summary>
        public bool HasRunDateFormattedUtcAdf()
        {
            DateTime retVal;
            retVal = new DateTime();
            try
            {
                string rundateFormatted = "";
                DataTable dt = new DataTable();
                string error = db.GetDataTable("SELECT * from collectionDetails", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        string name = SQLiteDatabase.GetStringFromDataRow(dr, "Name");
                        if (name.ToUpper().Equals("RUNDATEFORMATTEDUTC"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundateFormatted = value;
                        }

                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    try
                    {
                        retVal = System.DateTime.ParseExact(rundateFormatted, FORMAT_RUNDATEFORMATTED, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                        return true;
                    }
                    catch
                    {

                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }

        /// <summary>
        /// Returns the RundDateFormatted as recorded in the database
        /// </summary>
        /// <returns></returns>
        public DateTime GetRunDateFormattedAdf()
        {
            // Mirror of GetRunDateFormattedUtcAdf for the RUNDATEFORMATTED row. It uses the same
            // per-row parse and gives the same DateTime.MinValue result when nothing parses.
            DateTime retVal;
            retVal = new DateTime();
            try
            {
                string rundateFormatted = "";
                DataTable dt = new DataTable();
                string error = db.GetDataTable("SELECT * from collectionDetails", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        string name = SQLiteDatabase.GetStringFromDataRow(dr, "Name");
                        if (name.ToUpper().Equals("RUNDATEFORMATTED"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundateFormatted = value;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    try
                    {
                        retVal = System.DateTime.ParseExact(rundateFormatted, FORMAT_RUNDATEFORMATTED, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                    }
                    catch
                    {

                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return retVal;

        }

        /// <summary>
        /// Mirror of HasRunDateFormattedUtcAdf for the RUNDATEFORMATTED row: true as soon as the
        /// value collected so far parses.
        /// </summary>
        public bool HasRunDateFormattedAdf()
        {
            DateTime retVal;
            retVal = new DateTime();
            try
            {
                string rundateFormatted = "";
                DataTable dt = new DataTable();
                string error = db.GetDataTable("SELECT * from collectionDetails", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        string name = SQLiteDatabase.GetStringFromDataRow(dr, "Name");
                        if (name.ToUpper().Equals("RUNDATEFORMATTED"))
                        {
                            string value = SQLiteDatabase.GetStringFromDataRow(dr, "Data");
                            rundateFormatted = value;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }

                    try
                    {
                        retVal = System.DateTime.ParseExact(rundateFormatted, FORMAT_RUNDATEFORMATTED, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                        return true;
                    }
                    catch
                    {

                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return false;
        }

        public int GetUserCount()
        {
            int intReturned = 0;
            // Only rows labelled 'Users' are counted, the same filter both user readers apply. A
            // -1 from GetIntFromDataRow and an empty result both give 0.
            string strQuery = "select count(id) from user where label='Users'";
            DataTable dt = new DataTable();
            string error = db.GetDataTable(strQuery, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int value = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                if (value != -1)
                {
                    intReturned = value;
                }
            }
            return intReturned;
        }

        public List<User> GetUsers() {
            // A SignInActivity table with any rows selects the join path. With a count of zero,
            // the User table's column names are checked case-insensitively for a SignInActivity
            // column, which decides whether per-user JSON is read.
            if (_isSignInActivitySavedInSeparateTable == null) {
                int count = 0;
                db.GetCountFromTable("SignInActivity", null, ref count);
                _isSignInActivitySavedInSeparateTable = count > 0;
            }
            if (_signInActivityColumnPresent == null) {
                _signInActivityColumnPresent = false;
                if (_isSignInActivitySavedInSeparateTable == false) {
                    _signInActivityColumnPresent = db.GetColumnNamesForTable("User").Any(t => t.EqualsIgnoreCase("SignInActivity"));
                }
            }
            // With no separate table, the cached column flag tells the reader whether to select
            // the JSON column; otherwise the join reader is used.
            if (_isSignInActivitySavedInSeparateTable == false) {
                return GetUsersWithNoSignInActivityTable(_signInActivityColumnPresent.Value);
            }
            else {
                return GetUsersUsingSignInActivityTable();
            }
        }

        public virtual List<User> GetUsersWithNoSignInActivityTable(bool isSignInActivityColumnPresent) {
            List<User> usersReturned = new List<User>();

            // The SignInActivity column is added to the select only when it exists, since naming a
            // missing column would make the query fail. With it, the query reads: select Id,
            // DisplayName, UserPrincipalName,SignInActivity from User where Label='Users'.
            string query = $"select Id, DisplayName, UserPrincipalName{(isSignInActivityColumnPresent ? ",SignInActivity" : "")} from User where Label='Users'";
            DataTable dt = new DataTable();
            string error = db.GetDataTable(query, ref dt);
            foreach (DataRow dr in dt.Rows) {
                User oUser = new User();
                oUser.AzureId = SQLiteDatabase.GetStringFromDataRow(dr, "Id");
                oUser.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                oUser.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "UserPrincipalName");
                oUser.Source = "Azure AD";
                if (isSignInActivityColumnPresent) {
                    // The column holds JSON, and only its lastSignInDateTime property is kept, as
                    // text. Invalid JSON or a missing property throws inside the try and leaves
                    // LastLogin at the User default.
                    string lastLoginString = SQLiteDatabase.GetStringFromDataRow(dr, "SignInActivity");
                    try {
                        if (!String.IsNullOrWhiteSpace(lastLoginString)) {
                            CultureInfo ci = CultureInfo.CreateSpecificCulture(this.culture);
                            JObject obj = JObject.Parse(lastLoginString);
                            oUser.LastLogin = obj["lastSignInDateTime"].ToString();
                        }
                    }
                    catch { }
                }
                else {
                    oUser.LastLogin = "";
                }
                usersReturned.Add(oUser);
            }
            return usersReturned;
        }
        public virtual List<User> GetUsersUsingSignInActivityTable() {
            List<User> usersReturned = new List<User>();

            // The left join keeps users with no SignInActivity row; their LastSignInDatetime is
            // null in the table. A user matching several SignInActivity rows yields one User per
            // row.
            string query = @"select u.Id, u.DisplayName, u.UserPrincipalName,act.LastSignInDatetime from user u
                          left join SignInActivity act on u.Id = act.ParentId
                          where u.Label='Users'";
            DataTable dt = new DataTable();
            string error = db.GetDataTable(query, ref dt);
            foreach (DataRow dr in dt.Rows) {
                User oUser = new User();
                oUser.AzureId = SQLiteDatabase.GetStringFromDataRow(dr, "Id");
                oUser.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                oUser.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "UserPrincipalName");
                oUser.Source = "Azure AD";
                oUser.LastLogin = SQLiteDatabase.GetStringFromDataRow(dr, "LastSignInDatetime");
                usersReturned.Add(oUser);
            }
            return usersReturned;
        }

        public virtual List<Computer> GetAllDevices()
        {
            List<Computer> alReturned = new List<Computer>();
            // With no database an empty list is returned rather than an exception.
            if (db == null)
            {
                // return empty list
                return alReturned;
            }

            try
            {
                // Only get one instance of each device name, using the most recent DateLastSignIn to decide which on is used.
                DataTable dt = new DataTable();
                // GROUP BY deviceid collapses rows sharing a device id into one row, whose other
                // column values SQLite takes from one of the grouped rows. The loop below then
                // deduplicates again by DisplayName.
                string error = db.GetDataTable("SELECT device.*\r\n                                                FROM device \r\n                                                GROUP BY device.deviceid", ref dt);
                Dictionary<string, DateTime> _devSignInDates = new Dictionary<string, DateTime>();
                Dictionary<string, DataRow> _mostRecentDevices = new Dictionary<string, DataRow>();

                foreach (DataRow dr in dt.Rows)
                {
                    string DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                    string ApproximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "ApproximateLastSignInDateTime");
                    bool dateParsed = true;
                    DateTime parsedDate;
                    // The sign-in text is parsed in the current culture first, then in en-US. With
                    // NoCurrentDateDefault, a time-only value gets the minimum date instead of
                    // today's date.
                    if (!DateTime.TryParse(ApproximateLastSignInDateTime, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out parsedDate)) if (!DateTime.TryParse(ApproximateLastSignInDateTime, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out parsedDate)) dateParsed = false;
                    // A parsable date replaces the stored row only if it is not earlier than the
                    // best date so far, so ties go to the later row. Example: for one name with
                    // rows dated T2, T1, T3, where T1 is earlier than T2 and T3 is latest, T1 is
                    // skipped and the T3 row is kept. A row whose date does not parse always
                    // replaces the stored row but leaves the stored date unchanged.
                    if (dateParsed)
                    {
                        // only set when this signin is the most recent of its kind so far
                        if (_devSignInDates.ContainsKey(DisplayName))
                        {
                            if (parsedDate < _devSignInDates[DisplayName])
                                continue;
                        }
                        _devSignInDates[DisplayName] = parsedDate;
                    }
                    _mostRecentDevices[DisplayName] = dr;
                }

                // Process device records
                foreach (DataRow dr in _mostRecentDevices.Values)
                {
                    // A row that throws while being converted is dropped. The outer catch also
                    // swallows a failing query, so callers get whatever was collected so far.
                    try
                    {
                        Computer oComputer = new Computer();
                        string DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                        string OperatingSystem = SQLiteDatabase.GetStringFromDataRow(dr, "OperatingSystem");
                        string OperatingSystemVersion = SQLiteDatabase.GetStringFromDataRow(dr, "OperatingSystemVersion");
                        string ProfileType = SQLiteDatabase.GetStringFromDataRow(dr, "ProfileType");
                        string SystemLabels = SQLiteDatabase.GetStringFromDataRow(dr, "SystemLabels");
                        string TrustType = SQLiteDatabase.GetStringFromDataRow(dr, "TrustType");
                        string ApproximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "ApproximateLastSignInDateTime");

                        oComputer.OperatingSystems = OperatingSystem;
                        oComputer.osBestValue = OperatingSystem;                        
                        oComputer.Os = new NetworkAssessment.OperatingSystem { OsVersion = OperatingSystemVersion, Caption = OperatingSystem };
                        oComputer.Name = DisplayName;
                        oComputer.LastLogin = ApproximateLastSignInDateTime;
                        oComputer.Source = "Azure AD";
                        alReturned.Add(oComputer);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            catch (Exception) { }
            return alReturned;
        }

        /// <summary>
        /// Runs the full query and conversion just to count the result.
        /// </summary>
        public int GetAllDevicesTableCount()
        {
            return GetAllDevices().Count();
        }

        /// <summary>
        /// Kept for existing callers; forwards to GetDevicesHavingPhysicalIdAndOwner unchanged.
        /// </summary>
        [Obsolete("Please use GetDevicesHavingPhysicalIdAndOwner instead")]
        public List<Computer> GetDevices()
        {
            return GetDevicesHavingPhysicalIdAndOwner();
        }

        public List<Computer> GetDevicesHavingPhysicalIdAndOwner()
        {
            List<Computer> alReturned = new List<Computer>();
            if (db == null)
            {
                // return empty list
                return alReturned;
            }

            try
            {
                // Only get one instance of each device name, using the most recent DateLastSignIn to decide which on is used.
                DataTable dt = new DataTable();
                // The inner joins keep only devices that have a physicalids row matched on
                // parentid and a user row matching device.parentid. The deduplication after the
                // query is the same as in GetAllDevices.
                string error = db.GetDataTable("SELECT device.*, physicalids.physicalids AS RealPhysicalIds, user.displayname AS Owner, user.mail\r\n                                                FROM ((device \r\n                                                INNER JOIN physicalids on device.id=physicalids.parentid)\r\n                                                INNER JOIN user on user.id=device.parentid)\r\n                                                GROUP BY device.deviceid", ref dt);
                Dictionary<string, DateTime> _devSignInDates = new Dictionary<string, DateTime>();
                Dictionary<string, DataRow> _mostRecentDevices = new Dictionary<string, DataRow>();

                foreach (DataRow dr in dt.Rows)
                {
                    string DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                    string ApproximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "ApproximateLastSignInDateTime");
                    bool dateParsed = true;
                    DateTime parsedDate;
                    if (!DateTime.TryParse(ApproximateLastSignInDateTime, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out parsedDate)) if (!DateTime.TryParse(ApproximateLastSignInDateTime, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out parsedDate)) dateParsed = false;
                    if (dateParsed)
                    {
                        // only set when this signin is the most recent of its kind so far
                        if (_devSignInDates.ContainsKey(DisplayName))
                        {
                            if (parsedDate < _devSignInDates[DisplayName])
                                continue;
                        }
                        _devSignInDates[DisplayName] = parsedDate;
                    }
                    _mostRecentDevices[DisplayName] = dr;
                }

                // Process device records
                foreach (DataRow dr in _mostRecentDevices.Values)
                {
                    try
                    {
                        Computer oComputer = new Computer();
                        string Id = SQLiteDatabase.GetStringFromDataRow(dr, "Id");
                        string DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                        string OperatingSystem = SQLiteDatabase.GetStringFromDataRow(dr, "OperatingSystem");
                        string OperatingSystemVersion = SQLiteDatabase.GetStringFromDataRow(dr, "OperatingSystemVersion");
                        string RealPhysicalIds = SQLiteDatabase.GetStringFromDataRow(dr, "RealPhysicalIds");
                        string ProfileType = SQLiteDatabase.GetStringFromDataRow(dr, "ProfileType");
                        string SystemLabels = SQLiteDatabase.GetStringFromDataRow(dr, "SystemLabels");
                        string TrustType = SQLiteDatabase.GetStringFromDataRow(dr, "TrustType");
                        string ApproximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "ApproximateLastSignInDateTime");
                        string Owner = SQLiteDatabase.GetStringFromDataRow(dr, "Owner") + " (" + SQLiteDatabase.GetStringFromDataRow(dr, "Mail") + ")";

                        oComputer.OperatingSystems = OperatingSystem;
                        oComputer.osBestValue = OperatingSystem;
                        oComputer.Os = new NetworkAssessment.OperatingSystem { OsVersion = OperatingSystemVersion, Caption = OperatingSystem };
                        oComputer.Name = DisplayName;
                        oComputer.LastLogin = ApproximateLastSignInDateTime;
                        oComputer.Source = "Azure AD";
                        alReturned.Add(oComputer);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            catch (Exception) { }
            return alReturned;
        }

        [Obsolete("Please use GetDevicesHavingPhysicalIdAndOwnerTableCount instead")]
        public int GetDevicesTableCount()
        {
            return GetDevicesHavingPhysicalIdAndOwnerTableCount();
        }

        /// <summary>
        /// Repeats the query and display-name deduplication of GetDevicesHavingPhysicalIdAndOwner
        /// and returns the number of distinct names without building Computer objects.
        /// </summary>
        public int GetDevicesHavingPhysicalIdAndOwnerTableCount()
        {
            // Only get one instance of each device name, using the most recent DateLastSignIn to decide which on is used.
            DataTable dt = new DataTable();
            string error = db.GetDataTable("SELECT device.*, physicalids.physicalids AS RealPhysicalIds, user.displayname AS Owner, user.mail\r\n                                                FROM ((device \r\n                                                INNER JOIN physicalids on device.id=physicalids.parentid)\r\n                                                INNER JOIN user on user.id=device.parentid)\r\n                                                GROUP BY device.deviceid", ref dt);
            Dictionary<string, DateTime> _devSignInDates = new Dictionary<string, DateTime>();
            Dictionary<string, DataRow> _mostRecentDevices = new Dictionary<string, DataRow>();

            foreach (DataRow dr in dt.Rows)
            {
                string DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                string ApproximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "ApproximateLastSignInDateTime");
                bool dateParsed = true;
                DateTime parsedDate;
                if (!DateTime.TryParse(ApproximateLastSignInDateTime, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out parsedDate)) if (!DateTime.TryParse(ApproximateLastSignInDateTime, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out parsedDate)) dateParsed = false;
                if (dateParsed)
                {
                    // only set when this signin is the most recent of its kind so far
                    if (_devSignInDates.ContainsKey(DisplayName))
                    {
                        if (parsedDate < _devSignInDates[DisplayName])
                            continue;
                    }
                    _devSignInDates[DisplayName] = parsedDate;
                }
                _mostRecentDevices[DisplayName] = dr;
            }
            return _mostRecentDevices.Count;
        }

        public override string GetDataTimeZone()
        {
            string strTimeZone = "";
            // The name is matched exactly as 'timezone', unlike the upper-cased comparisons
            // elsewhere. strTimeZone starts empty and is returned as read.
            db.ExecuteScalar("SELECT Data FROM CollectionDetails WHERE Name = 'timezone'", ref strTimeZone);
            return strTimeZone;
        }

        public List<User> GetUsersFromUserNames(List<string> userNames)
        {
            List<User> usersReturned = new List<User>();
            // A null or empty list returns an empty list without querying.
            if ((userNames == null) || (userNames.Count == 0))
                return usersReturned;

            string stat = "select id,DisplayName, UserPrincipalName, AccountEnabled from user where label='Users' and upper(UserPrincipalName) in (";
            int skip = 0;
            int take = 10;
            // Names are sent in batches of 10 per query. Each name is upper-cased, has its single
            // quotes doubled and is wrapped in quotes, then matched against
            // upper(UserPrincipalName). Example: 23 names give three queries of 10, 10 and 3
            // names. A name repeated in different batches can return the same user more than once.
            while (skip < userNames.Count)
            {
                // avoid MRU limit of 2499 parameters in Azure reports
                var strParst = userNames.Skip(skip).Take(take).Select(name => "'" + name.Replace("'", "''").ToUpper() + "'").ToArray();
                string strQuery = stat + string.Join(",", strParst) + ")";
                skip += take;

                DataTable dt = new DataTable();
                string error = db.GetDataTable(strQuery, ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    User oUser = new User();
                    oUser.AzureId = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                    oUser.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                    oUser.UserName = SQLiteDatabase.GetStringFromDataRow(dr, "UserPrincipalName");
                    oUser.Enabled = SQLiteDatabase.GetStringFromDataRow(dr, "AccountEnabled");
                    oUser.Source = "Azure AD";
                    usersReturned.Add(oUser);
                }
            }

            return usersReturned;
        }
    }
}
