/*
 * Builds per-guest-user rows for the cloud assessment reports from the SQLite user table, next to
 * shared static report data: a role ID list, typo replacements, size unit names and reusable Word
 * runs. MicrosoftCloudGuestUsersValues first gathers admin and global-admin ID sets and the MFA
 * availability flag from CloudData. It then queries the guest rows and works out each user's
 * enabled state, latest activity date, principal name, MFA and admin flags, and an alert flag for
 * activity older than 30 days before the run date, storing one MicrosoftCloudGuestUserData per ID.
 * Each record gets the owning collection so its Yes/No/blank strings follow the availability
 * flags. Which date string it formats (Excel, docx/Data Explorer or ItgExport) depends on the
 * constructor that built it. When loading finishes, the dictionary is rebuilt in DisplayName
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Public static readonly only fixes the array reference; any caller can still overwrite
        /// its elements, and the change is seen by every user of this shared array.
        /// </summary>
        public static readonly string[] AzureActiveDirectoryAdminRoleTemplateIDs = { "9b895d92-2cd3-44c7-9d02-a6ac2d5ea5c3", "c430b396-e693-46cc-96f3-db01bf8bb62a", "58a13ea3-c632-46ae-9ee0-9c0d43cd7f3d", "8424c6f0-a189-499e-bbd0-26c1753c96d4", "c4e39bd9-1100-46d3-8c65-fb160da0071f", "0526716b-113d-4c15-b2c8-68e3c22b9f80", "9f06204d-73c1-4d4c-880a-6edb90606fd8", "e3973bdf-4987-49ae-837a-ba8e231c7286", "7495fdc4-34c4-4d15-a289-98788ce399fd", "aaf43236-0c0d-4d5f-883a-6955382ac081", "3edaf663-341e-4475-9f94-5c398ef6c070", "b0f54661-2d74-4c50-afa3-1ec803f12efe", "892c5842-a9a6-463a-8041-72aa08ca3cf6", "158c047a-c907-4556-b7ef-446551a6b5f7", "7698a772-787b-4ac8-901f-60d6b08affd2", "17315797-102d-40b4-93e0-432062caca18", "e6d1a23a-da11-4be4-9570-befc86d067a7", "b1be1c3e-b65d-4f19-8427-f6fa0d97feb9", "38a96431-2bdf-4b4c-8b6e-5d3d8abac1a4", "8329153b-31d0-4727-b945-745eb3bc5f31", "44367163-eba1-44c3-98af-f5787879f96a", "3f1acade-1e04-4fbc-9b69-f0302cd84aef", "29232cdf-9323-42fd-ade2-1d097af3e4de", "31392ffb-586c-42d1-9346-e59415a2cc4e", "6e591065-9bad-43ed-90f3-e9424366d2f0", "0f971eea-41eb-4569-a71e-57bb8a3eff1e", "be2f45a1-457d-42af-a067-6ec1fa63bc45", "62e90394-69f5-4237-9190-012177145e10", "fdd7a751-b60b-444a-984c-02652fe8fa1c", "729827e3-9c14-49f7-bb1b-9608f156bbb8", "8ac3fc64-6eca-42ea-9e69-59f4c7b60eb2", "45d8d3c5-c802-45c6-b32a-1d70b5e1e86e", "eb1f4a8d-243a-41f0-9fbd-c7cdf6c5ef7c", "3a2c62db-5318-420d-8d74-23affee5d9d5", "74ef975b-6605-40af-a5d2-b9539d836353", "b5a8dcf3-09d5-43a9-a639-8e29ef291470", "4d6ac14f-3453-41d0-bef9-a3e0c569773a", "59d46f88-662b-457b-bceb-5c3809e5908f", "1501b917-7653-4ff9-a4b5-203eaf33784f", "d24aef57-1500-4070-84db-2666f29cf966", "d37c8bed-0711-4417-ba38-b4abe66ce4c2", "2b745bdf-0803-4d80-aa65-822c4493daac", "966707d0-3269-4727-9be2-8c3a10f19b9d", "af78dc32-cf4d-46f9-ba4e-4428526346b5", "a9ea8996-122f-4c74-9520-8edcd192826c", "11648597-926c-4cf3-9c36-bcebb0ba8dcc", "644ef478-e28f-4e28-b9dc-3fdde9aa0b1f", "7be44c8a-adaf-4e2a-84d6-ab2649e08a13", "e8611ab8-c189-46e8-94e1-60213ab1f814", "0964bb5e-9bdb-4d7b-ac29-58e794862a40", "194ae4cb-b126-40b2-bd5b-6091b380977d", "f023fd81-a637-4b56-95fd-791ac0226033", "f28a1f50-f6e7-4571-818b-6a12f2af6b6c", "75941009-915a-4869-abe7-691bff18279e", "69091246-20e8-4a56-aa4d-066075b2a7a8", "baf37b3a-610e-45da-9e62-d9d1e5e8914b", "3d762c5a-1b6c-493f-843e-55a3b42923d4", "fe930be7-5e62-47db-91af-98c3a49a38b1", "e300d9e7-4a2b-4295-9eff-f1c78b36cc98", "92b086b3-e367-4ef2-b869-1de128fb986e", "11451d60-acb2-45eb-a7d6-43d0f0125c13", "32696413-001a-46ae-978c-ce0f6b3620d2", "810a2642-a034-447f-a5e8-41beaa378541", "d2562ede-74db-457e-a7b6-544e236ebb61", "5b784334-f94b-471a-a387-e7219fc49ca2", "ecb2c6bf-0ab6-418e-bd87-7986f8d63bbe", "25a516ed-2fa0-40ea-a2d0-12923a21473a", "963797fb-eb3b-4cde-8ce3-5878b3f32a3f", "a9ea8996-122f-4c74-9520-8edcd192826c", "ac434307-12b9-4fa1-a708-88bf58caabc1", "2ea5ce4c-b2d8-4668-bd81-3680bd2d227a", "1707125e-0aa2-4d4d-8655-a7c786c76a25", "8c8b803f-96e1-4129-9349-20738d9f9652", "9f06204d-73c1-4d4c-880a-6edb90606fd8", "ee67aa9c-e510-4759-b906-227085a7fd4d", "92ed04bf-c94a-4b82-9729-b799a7a4c178", "024906de-61e5-49c8-8572-40335f1e0e10", "1a7d78b6-429f-476b-b8eb-35fb715fffd4", "aa38014f-0993-46e9-9b45-30501a20909d", "0ec3f692-38d6-4d14-9e69-0377ca7797ad", "87761b17-1ed2-4af3-9acd-92a150038160" };

        ///<summary>
        ///This is a Dictionary defined for correction typos in the FixControlScore recommendations.  The key is the typo.  The value is the fix.
        ///</summary>
        private static Dictionary<string, string> typoCorrections = new Dictionary<string, string>
        {
             {"which causes the setup file for programs or audio media to start immediately An attacker could use this feature", "which causes the setup file for programs or audio media to start immediately. An attacker could use this feature" },
             {"larg-scale", "largescale" },
             {"these accounts (normally dormant) will trigger an Defender for Identity security alert", "these accounts (normally dormant) will trigger Defender for Identity security alert" },
             {" reMain ", " remain " },
             {" acces ", " access " },
             {" retreive ", " retrieve " },
             {" attchments ", " attachments " },
             {"behaviour", "behavior" },
             {"cyber attacks", "cyberattacks" },
             {"work flows.", "workflows." },
             {" user names ", " usernames " },
             {"directory .", "directory." },
             {"\\\"Print Spooler\\\"", "\"Print Spooler\"" },
             {"regularusers", "regular users" },
             {"Thiswill", "This will" },
             {"The first time they get a message from a sender If they", "The first time they get a message from a sender. If they" },
             {"If they don't often get messages from the sender This capability", "If they don't often get messages from the sender. This capability" },
        };

        /// <summary>
        /// Three fixed recommendation IDs kept in one shared static list; the field is not
        /// readonly, so the list itself can be reassigned.
        /// </summary>
        private static List<string> FixControlScoreRecommendationsNewLogicIds = new List<string> { "mdo_zapmalware", "mdo_zapphish", "mdo_zapspam" };

        /// <summary>
        /// Unit names ordered from smallest to largest, so index n names the unit n steps above
        /// plain bytes.
        /// </summary>
        private static readonly string[] SizeSuffixes =
                                 { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// These four objects are static and shared by every caller, so any formatting set on one
        /// instance shows up wherever that same instance is placed.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        /// <summary>
        /// Built with the same "." text as periodRun; no colour or bold is applied to it here.
        /// </summary>
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// One guest user's raw values plus the display strings a report writes; unset display
        /// strings stay "" rather than null because every field starts with an initializer.
        /// </summary>
        public class MicrosoftCloudGuestUserData
        {
            public string Id = "";
            public string DisplayName = "";
            public string GivenName = "";
            public string Surname = "";
            public string JobTitle = "";
            public string IsAdminYesNoBlank = "";
            public string IsGlobalAdminYesNoBlank = "";
            public string IsMfaYesNoBlank = "";
            public string Mail = "";
            public string IsEnabledDisabledDisplayString = "";
            public string LastSigninDateFormattedWithTimeZoneForExcel = "";
            public string LastSigninDateFormattedForDocxDataExplorer = "";
            public string LastSigninDateFormattedForItgExport = "";
            public string LastPswdChangeDate = "";
            public string UserPrincipalName = "";
            public bool IsAlertColor = false;
            public bool IsAdmin = false;
            public bool IsGlobalAdmin = false;
            public bool IsMFA = false;
            public bool IsEnabled = false;
            /// <summary>
            /// Private by default; it is only read to produce the formatted last-activity strings.
            /// </summary>
            MicrosoftCloudLoginDate LastSignIn = new MicrosoftCloudLoginDate();

            /// <summary>
            /// Report constructor: forExcel picks which single last-activity string gets filled,
            /// and the other two stay "".
            /// </summary>
            public MicrosoftCloudGuestUserData(bool forExcel, IReportStyle reportStyle, MicrosoftCloudGuestUsersValues mcguv, bool mcgudIsEnabled, string mcgudId, string mcgudDisplayName,
                string mcgudGivenName, string mcgudSurname, string mcgudJobTitle, string mcgudMail, string mcgudLastPswdChangeDate, MicrosoftCloudLoginDate mcgudLastSignIn,
                string mcgudUserPrincipalName, bool mcgudisMFA, bool mcgudIsAdmin, bool mcgudIsGlobalAdmin, bool mcgudIsAlertColor)
            {
                IsEnabled = mcgudIsEnabled;
                Id = mcgudId;
                DisplayName = mcgudDisplayName;
                GivenName = mcgudGivenName;
                Surname = mcgudSurname;
                JobTitle = mcgudJobTitle;
                Mail = mcgudMail;
                LastPswdChangeDate = mcgudLastPswdChangeDate;
                LastSignIn = mcgudLastSignIn;
                UserPrincipalName = mcgudUserPrincipalName;
                IsMFA = mcgudisMFA;
                IsAdmin = mcgudIsAdmin;
                IsGlobalAdmin = mcgudIsGlobalAdmin;
                this.IsAlertColor = mcgudIsAlertColor;

                // Excel output gets the date with time zone; every other report path gets the
                // docx/Data Explorer form.
                if (forExcel)
                {
                    CalculateDisplayValuesForExcel(reportStyle, mcguv);
                }
                else
                {
                    CalculateDisplayValuesForDocxDataExplorer(reportStyle, mcguv);
                }
            }

            /// <summary>
            /// ItgExport constructor: it takes no style and fills only
            /// LastSigninDateFormattedForItgExport.
            /// </summary>
            public MicrosoftCloudGuestUserData(MicrosoftCloudGuestUsersValues mcguv, bool mcgudIsEnabled, string mcgudId, string mcgudDisplayName,
                string mcgudGivenName, string mcgudSurname, string mcgudJobTitle, string mcgudMail, string mcgudLastPswdChangeDate, MicrosoftCloudLoginDate mcgudLastSignIn,
                string mcgudUserPrincipalName, bool mcgudisMFA, bool mcgudIsAdmin, bool mcgudIsGlobalAdmin, bool mcgudIsAlertColor)
            {

                IsEnabled = mcgudIsEnabled;
                Id = mcgudId;
                DisplayName = mcgudDisplayName;
                GivenName = mcgudGivenName;
                Surname = mcgudSurname;
                JobTitle = mcgudJobTitle;
                Mail = mcgudMail;
                LastPswdChangeDate = mcgudLastPswdChangeDate;
                LastSignIn = mcgudLastSignIn;
                UserPrincipalName = mcgudUserPrincipalName;
                IsMFA = mcgudisMFA;
                IsAdmin = mcgudIsAdmin;
                IsGlobalAdmin = mcgudIsGlobalAdmin;
                this.IsAlertColor = mcgudIsAlertColor;

                // mcguv must already have its availability flags set, because the common values
                // read them here during construction.
                CalculateDisplayValuesForItgExport(mcguv);
            }

            /// <summary>
            /// Each Yes/No/blank string pairs the user's flag with the collection-wide availability
            /// flag; admin and global admin share one availability flag and MFA has its own.
            /// </summary>
            private void CalculateCommonDisplayValues(MicrosoftCloudGuestUsersValues mcguv)
            {
                IsAdminYesNoBlank = GetStringYesIfTrueNoIfFalseBlankIfUnavailable(IsAdmin, mcguv.GuestUserAdminDataAvailable);
                IsGlobalAdminYesNoBlank = GetStringYesIfTrueNoIfFalseBlankIfUnavailable(IsGlobalAdmin, mcguv.GuestUserAdminDataAvailable);
                IsMfaYesNoBlank = GetStringYesIfTrueNoIfFalseBlankIfUnavailable(IsMFA, mcguv.GuestUserMFADataAvailable);
                IsEnabledDisabledDisplayString = GetStringEnabledIfTrueDisabledIfFalse(IsEnabled);
            }

            private void CalculateDisplayValuesForDocxDataExplorer(IReportStyle reportStyle, MicrosoftCloudGuestUsersValues mcguv)
            {
                CalculateCommonDisplayValues(mcguv);
                LastSigninDateFormattedForDocxDataExplorer = GetMicrosoftCloudLoginDateFormattedNoTimeZoneForDocxDataExplorer(reportStyle, LastSignIn);
            }

            private void CalculateDisplayValuesForExcel(IReportStyle reportStyle, MicrosoftCloudGuestUsersValues mcguv)
            {
                CalculateCommonDisplayValues(mcguv);
                LastSigninDateFormattedWithTimeZoneForExcel = GetMicrosoftCloudLoginDateFormattedWithTimeZoneForExcel(reportStyle, LastSignIn);
            }

            private void CalculateDisplayValuesForItgExport(MicrosoftCloudGuestUsersValues mcguv)
            {
                CalculateCommonDisplayValues(mcguv);
                LastSigninDateFormattedForItgExport = GetMicrosoftCloudLoginDateFormattedForItgExport(LastSignIn);
            }

            /// <summary>
            /// Appends exactly ten values in this fixed order; the last slot is the Excel date when
            /// one was computed, otherwise the docx date.
            /// </summary>
            public void AddToContentValuesStringList(ref List<string> contentValues)
            {
                contentValues.Add(DisplayName);
                contentValues.Add(GivenName);
                contentValues.Add(Surname);
                contentValues.Add(JobTitle);
                contentValues.Add(IsAdminYesNoBlank);
                contentValues.Add(IsGlobalAdminYesNoBlank);
                contentValues.Add(IsMfaYesNoBlank);
                contentValues.Add(Mail);
                contentValues.Add(IsEnabledDisabledDisplayString);
                // For a record built by the ItgExport constructor both checked strings are "", so
                // the last slot is "" and the ItgExport date is never added.
                if (!string.IsNullOrEmpty(LastSigninDateFormattedWithTimeZoneForExcel))
                {
                    contentValues.Add(LastSigninDateFormattedWithTimeZoneForExcel);
                }
                else
                {
                    contentValues.Add(LastSigninDateFormattedForDocxDataExplorer);
                }
            }
        }

        /// <summary>
        /// Collection of guest users keyed by user ID, plus the availability flags that every
        /// MicrosoftCloudGuestUserData reads through its back-reference.
        /// </summary>
        public class MicrosoftCloudGuestUsersValues
        {
            public Dictionary<string, MicrosoftCloudGuestUserData> GuestUserIdAndDataDict = new Dictionary<string, MicrosoftCloudGuestUserData>();
            public bool GuestUserAdminDataAvailable = false;
            public bool GuestUserMFADataAvailable = false;
            public bool ForExcel = false;

            /// <summary>
            /// Order matters: both availability flags must be set before populating, because
            /// GetMcgudIsAdmin and each record's display values read them.
            /// </summary>
            public MicrosoftCloudGuestUsersValues(bool forExcel, IReportStyle reportStyle, CloudData cloudData, bool forItGlueFlexibleAssetUpsert = false,
                Dictionary<string, string> usersIdUserPrincipalNameDict = null)
            {
                ForExcel = forExcel;
                HashSet<string> guestUsersIdIsAdmin = new HashSet<string>();
                HashSet<string> guestUsersIdIsGlobalAdmin = new HashSet<string>();
                // GetAdminUserIds fills both sets through ref and returns whether admin data
                // exists; when it returns false, every user is reported as non-admin.
                GuestUserAdminDataAvailable = GetAdminUserIds(cloudData, ref guestUsersIdIsAdmin, ref guestUsersIdIsGlobalAdmin);
                GuestUserMFADataAvailable = HasMFADataAvailable(cloudData);
                PopulateGuestUsersTable(forExcel, reportStyle, cloudData, guestUsersIdIsAdmin, guestUsersIdIsGlobalAdmin, forItGlueFlexibleAssetUpsert, usersIdUserPrincipalNameDict);
            }

            /// <summary>
            /// ItgExport constructor: ForExcel keeps its default false, and the ItgExport path
            /// always queries with the 'Users' label filter.
            /// </summary>
            public MicrosoftCloudGuestUsersValues(CloudData cloudData, Dictionary<string,string> usersIdUserPrincipalNameDict)
            {
                HashSet<string> guestUsersIdIsAdmin = new HashSet<string>();
                HashSet<string> guestUsersIdIsGlobalAdmin = new HashSet<string>();
                GuestUserAdminDataAvailable = GetAdminUserIds(cloudData, ref guestUsersIdIsAdmin, ref guestUsersIdIsGlobalAdmin);
                GuestUserMFADataAvailable = HasMFADataAvailable(cloudData);
                PopulateGuestUsersTableForItgExport(cloudData, guestUsersIdIsAdmin, guestUsersIdIsGlobalAdmin, usersIdUserPrincipalNameDict);
            }

            /// <summary>
            /// The cutoff is the run date minus 30 days; for example, a run on day 100 gives day
            /// 70. With null data it falls back to the current time, but both populate methods only
            /// call it with non-null data.
            /// </summary>
            private DateTime GetGuestUsersDateLimit(CloudData data)
            {
                DateTime guestUsersDateLimit;

                if (data != null)
                {
                    guestUsersDateLimit = data.runDate - TimeSpan.FromDays(30);
                }
                else
                {
                    guestUsersDateLimit = DateTime.Now;
                }

                return guestUsersDateLimit;
            }

            /// <summary>
            /// Same row pipeline as PopulateGuestUsersTable, except the label filter is forced on
            /// and records are built with the ItgExport constructor.
            /// </summary>
            private void PopulateGuestUsersTableForItgExport(CloudData data, HashSet<string> guestUsersIdIsAdmin, HashSet<string> guestUsersIdIsGlobalAdmin, Dictionary<string,string> usersIdUserPrincipalNameDict)
            {
                bool forItGlueFlexibleAssetUpsert = true;
                if (data != null)
                {
                    try
                    {
                        // All per-user lookups (MFA IDs, cutoff date, activity-by-display-name)
                        // are computed once before the row loop and reused for every row.
                        HashSet<string> guestUsersIdIsMFA = GetMFAUserIds(data);
                        DateTime guestUsersDateLimit = GetGuestUsersDateLimit(data);
                        Dictionary<string, DateTime> lastOutlookActivityPerformedByUserDisplayName = new Dictionary<string, DateTime>();
                        // The dictionary is keyed by display name, so two guests with the same
                        // display name share one entry.
                        PopulateDisplayNameAndLastActivityDateDict(data, 180, ref lastOutlookActivityPerformedByUserDisplayName);

                        DataTable guestUsersTable = new DataTable();

                        string selectQuery = GetPopulateGuestUsersTableQuery(forItGlueFlexibleAssetUpsert);

                        // A query that returns no rows simply leaves the dictionary empty.
                        string errMsg = data.db.GetDataTable(selectQuery, ref guestUsersTable);
                        // CreateSpecificCulture throws for a null or unrecognized name; the outer
                        // catch then ends loading before any row is added.
                        CultureInfo cultureFromData = System.Globalization.CultureInfo.CreateSpecificCulture(data.culture);
                        foreach (DataRow row in guestUsersTable.Rows)
                        {
                            try
                            {
                                string mcgudId = SQLiteDatabase.GetStringFromDataRow(row, "id");
                                string mcgudDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                                string mcgudGivenName = SQLiteDatabase.GetStringFromDataRow(row, "GivenName");
                                string mcgudSurname = SQLiteDatabase.GetStringFromDataRow(row, "Surname");
                                string mcgudJobTitle = SQLiteDatabase.GetStringFromDataRow(row, "JobTitle");
                                string mcgudMail = SQLiteDatabase.GetStringFromDataRow(row, "Mail");
                                string mcgudLastPswdChangeDate = SQLiteDatabase.GetStringFromDataRow(row, "LastPasswordChangeDateTime");
                                string mcgudSignInActivity = SQLiteDatabase.GetStringFromDataRow(row, "SignInActivity");
                                bool mcgudIsEnabled = GetMcgudIsEnabled(row);
                                MicrosoftCloudLoginDate mcgudLastSignIn = GetMcgudLastSignIn(mcgudSignInActivity, lastOutlookActivityPerformedByUserDisplayName, mcgudDisplayName, cultureFromData);
                                string mcgudUserPrincipalName = GetMcgudUserPrincipalName(forItGlueFlexibleAssetUpsert, usersIdUserPrincipalNameDict, row);
                                bool mcgudIsMFA = GetMcgudIsMFA(guestUsersIdIsMFA, mcgudId);
                                bool mcgudIsAdmin = GetMcgudIsAdmin(guestUsersIdIsAdmin, mcgudId);
                                bool mcgudIsGlobalAdmin = GetMcgudIsGlobalAdmin(guestUsersIdIsGlobalAdmin, mcgudId);
                                bool mcgudIsAlertColor = GetMcgudIsAlertColor(mcgudLastSignIn, guestUsersDateLimit);
                                MicrosoftCloudGuestUserData guestUserData = new MicrosoftCloudGuestUserData(this,
                                                                mcgudIsEnabled, mcgudId, mcgudDisplayName, mcgudGivenName, mcgudSurname, mcgudJobTitle, mcgudMail, mcgudLastPswdChangeDate, mcgudLastSignIn, mcgudUserPrincipalName,
                                                                mcgudIsMFA, mcgudIsAdmin, mcgudIsGlobalAdmin, mcgudIsAlertColor);
                                // The indexer overwrites, so a repeated id keeps the last row read
                                // instead of throwing.
                                GuestUserIdAndDataDict[mcgudId] = guestUserData;
                            }
                            catch (Exception ex)
                            {
                                continue;
                            }
                        }

                        // Sorting runs once, after all rows are added; entries added later are not
                        // re-sorted.
                        SortGuestUserIdAndDataDictByDisplayName();
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            /// <summary>
            /// Non-null data is required; with null data the dictionary stays empty and no error is
            /// raised.
            /// </summary>
            private void PopulateGuestUsersTable(bool forExcel, IReportStyle reportStyle, CloudData data, HashSet<string> guestUsersIdIsAdmin, HashSet<string> guestUsersIdIsGlobalAdmin, bool forItGlueFlexibleAssetUpsert = false,
                Dictionary<string,string> usersIdUserPrincipalNameDict = null)
            {
                if (data != null)
                {
                    try
                    {
                        // If any of these setup calls throws, the outer catch ends the method with
                        // no rows added.
                        HashSet<string> guestUsersIdIsMFA = GetMFAUserIds(data);
                        DateTime guestUsersDateLimit = GetGuestUsersDateLimit(data);
                        Dictionary<string, DateTime> lastOutlookActivityPerformedByUserDisplayName = new Dictionary<string, DateTime>();
                        // Filled before the loop so GetMcgudLastSignIn can look up each row's
                        // display name without further queries.
                        PopulateDisplayNameAndLastActivityDateDict(data, 180, ref lastOutlookActivityPerformedByUserDisplayName); 

                        DataTable guestUsersTable = new DataTable();

                        string selectQuery = GetPopulateGuestUsersTableQuery(forItGlueFlexibleAssetUpsert);

                        // The message returned by GetDataTable is not checked; an empty table just
                        // yields no rows.
                        string errMsg = data.db.GetDataTable(selectQuery, ref guestUsersTable);
                        CultureInfo cultureFromData = System.Globalization.CultureInfo.CreateSpecificCulture(data.culture);

                        foreach (DataRow row in guestUsersTable.Rows)
                        {
                            try
                            {
                                string mcgudId = SQLiteDatabase.GetStringFromDataRow(row, "id");
                                string mcgudDisplayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                                string mcgudGivenName = SQLiteDatabase.GetStringFromDataRow(row, "GivenName");
                                string mcgudSurname = SQLiteDatabase.GetStringFromDataRow(row, "Surname");
                                string mcgudJobTitle = SQLiteDatabase.GetStringFromDataRow(row, "JobTitle");
                                string mcgudMail = SQLiteDatabase.GetStringFromDataRow(row, "Mail");
                                string mcgudLastPswdChangeDate = SQLiteDatabase.GetStringFromDataRow(row, "LastPasswordChangeDateTime");
                                string mcgudSignInActivity = SQLiteDatabase.GetStringFromDataRow(row, "SignInActivity");
                                bool mcgudIsEnabled = GetMcgudIsEnabled(row);
                                // Each row's value falls back to the Outlook activity date and is
                                // replaced by the logon date only when the logon date is later.
                                MicrosoftCloudLoginDate mcgudLastSignIn = GetMcgudLastSignIn(mcgudSignInActivity, lastOutlookActivityPerformedByUserDisplayName, mcgudDisplayName, cultureFromData);
                                string mcgudUserPrincipalName = GetMcgudUserPrincipalName(forItGlueFlexibleAssetUpsert, usersIdUserPrincipalNameDict, row);
                                bool mcgudIsMFA = GetMcgudIsMFA(guestUsersIdIsMFA, mcgudId);
                                bool mcgudIsAdmin = GetMcgudIsAdmin(guestUsersIdIsAdmin, mcgudId);
                                bool mcgudIsGlobalAdmin = GetMcgudIsGlobalAdmin(guestUsersIdIsGlobalAdmin, mcgudId);
                                bool mcgudIsAlertColor = GetMcgudIsAlertColor(mcgudLastSignIn, guestUsersDateLimit);
                                // Passing this lets the record read GuestUserAdminDataAvailable
                                // and GuestUserMFADataAvailable, which are already set by this
                                // point.
                                MicrosoftCloudGuestUserData guestUserData = new MicrosoftCloudGuestUserData(forExcel, reportStyle, this,
                                                                mcgudIsEnabled, mcgudId, mcgudDisplayName, mcgudGivenName, mcgudSurname, mcgudJobTitle, mcgudMail, mcgudLastPswdChangeDate, mcgudLastSignIn, mcgudUserPrincipalName,
                                                                mcgudIsMFA, mcgudIsAdmin, mcgudIsGlobalAdmin, mcgudIsAlertColor);
                                GuestUserIdAndDataDict[mcgudId] = guestUserData;
                            }
                            catch (Exception ex)
                            {
                                continue;
                            }
                        }

                        SortGuestUserIdAndDataDictByDisplayName();
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            /// <summary>
            /// Builds the guest filter onto whichever base query applies. False gives "select *
            /// from user where  usertype = 'Guest' ", and true gives "select * from user where
            /// Label = 'Users' and  usertype = 'Guest' "; the doubled space has no effect on the
            /// SQL.
            /// </summary>
            private String GetPopulateGuestUsersTableQuery(bool forItGlueFlexibleAssetUpsert)
            {
                String selectQuery = "select * from user";

                if (forItGlueFlexibleAssetUpsert)
                {
                    selectQuery = "select * from user where Label = 'Users'";
                }

                // Checking for "where" picks the right joiner, so changing either base query keeps
                // the condition valid as long as only the label query contains "where".
                if (selectQuery.Contains("where"))
                {
                    selectQuery += " and ";
                }
                else
                {
                    selectQuery += " where ";
                }

                selectQuery += " usertype = 'Guest' ";

                return selectQuery;
            }

            /// <summary>
            /// A case-insensitive "true" means enabled; any other text gives false, and so does an
            /// exception while reading or lowercasing.
            /// </summary>
            private bool GetMcgudIsEnabled(DataRow row)
            {
                bool mcgudIsEnabled = false;
                try
                {
                    string mcgudArIsEnabledStr = SQLiteDatabase.GetStringFromDataRow(row, "AccountEnabled");
                    mcgudIsEnabled = mcgudArIsEnabledStr.ToLower().Equals("true");
                }
                catch { }
                return mcgudIsEnabled;
            }

            /// <summary>
            /// Picks the later of the Outlook activity date and the sign-in date parsed from JSON.
            /// If signInActivity is null or empty, the Outlook date is not used either, and the
            /// result is a fresh MicrosoftCloudLoginDate.
            /// </summary>
            private MicrosoftCloudLoginDate GetMcgudLastSignIn(String signInActivity, Dictionary<string, DateTime> lastOutlookActivity, string displayName, CultureInfo cultureFromData)
            {
                MicrosoftCloudLoginDate mcgudLastSignIn = new MicrosoftCloudLoginDate();
                if (!String.IsNullOrEmpty(signInActivity))
                {
                    // The Outlook value becomes the baseline; for example, Outlook on day 20 with
                    // a logon on day 15 keeps the Outlook entry.
                    if (lastOutlookActivity.ContainsKey(displayName))
                    {
                        mcgudLastSignIn = new MicrosoftCloudLoginDate() { LoginDate = lastOutlookActivity[displayName], ActivityType = MicrosoftCloudLoginDate.ActivityTypeEnum.OUTLOOK_ACTIVITY };
                    }
                    try
                    {
                        // A missing lastSignInDateTime property makes the indexer return null, so
                        // ToString throws; the catch then keeps whatever was set above.
                        Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Parse(signInActivity);
                        DateTime lastSignInDateTime = new DateTime();
                        // The parse uses the data's culture, so day/month order follows
                        // data.culture; text that fails to parse leaves the baseline unchanged.
                        if (DateTime.TryParse(o["lastSignInDateTime"].ToString(), cultureFromData, DateTimeStyles.None, out lastSignInDateTime))
                        {
                            // The comparison is strict, so equal dates keep the Outlook entry; a
                            // logon on day 25 against Outlook on day 20 switches the result to
                            // LOGON.
                            if (mcgudLastSignIn.LoginDate < lastSignInDateTime)
                            {
                                mcgudLastSignIn = new MicrosoftCloudLoginDate() { LoginDate = lastSignInDateTime, ActivityType = MicrosoftCloudLoginDate.ActivityTypeEnum.LOGON };
                            }
                        }
                    }
                    catch { }
                }
                return mcgudLastSignIn;
            }

            /// <summary>
            /// The column is read only when the upsert flag is set and a dictionary was given; the
            /// dictionary's contents are never consulted, only whether it is null. Otherwise the
            /// result is "".
            /// </summary>
            private string GetMcgudUserPrincipalName(bool forItGlueFlexibleAssetUpsert, Dictionary<string,string> usersIdUserPrincipalNameDict, DataRow row)
            {
                string mcgudUserPrincipalName = "";
                if (forItGlueFlexibleAssetUpsert)
                {
                    if (usersIdUserPrincipalNameDict != null)
                    {
                        string mcgudUserPrincipalNameStr = SQLiteDatabase.GetStringFromDataRow(row, "userprincipalname");
                        mcgudUserPrincipalName = mcgudUserPrincipalNameStr;
                    }
                }
                return mcgudUserPrincipalName;
            }

            /// <summary>
            /// Plain set membership with no availability check; a missing MFA flag is shown as
            /// blank later through IsMfaYesNoBlank, not here.
            /// </summary>
            private bool GetMcgudIsMFA(HashSet<string> guestUsersIdIsMFA, string id)
            {
                bool mcgudIsMFA = false;
                if (guestUsersIdIsMFA.Contains(id))
                {
                    mcgudIsMFA = true;
                }
                return mcgudIsMFA;
            }

            /// <summary>
            /// Returns false whenever admin data is unavailable, even if the set happens to contain
            /// the id.
            /// </summary>
            private bool GetMcgudIsAdmin(HashSet<string> guestUsersIdIsAdmin, string id)
            {
                bool mcgudIsAdmin = false;
                if (GuestUserAdminDataAvailable)
                {
                    if (guestUsersIdIsAdmin.Contains(id))
                    {
                        mcgudIsAdmin = true;
                    }
                }
                return mcgudIsAdmin;
            }

            /// <summary>
            /// Same gating as GetMcgudIsAdmin, using the global-admin set.
            /// </summary>
            private bool GetMcgudIsGlobalAdmin(HashSet<string> guestUsersIdIsGlobalAdmin, string id)
            {
                bool mcgudIsGlobalAdmin = false;
                if (GuestUserAdminDataAvailable)
                {
                    if (guestUsersIdIsGlobalAdmin.Contains(id))
                    {
                        mcgudIsGlobalAdmin = true;
                    }
                }
                return mcgudIsGlobalAdmin;
            }

            /// <summary>
            /// True only for a known date before the cutoff. With the cutoff at day 70, day 65
            /// gives true and day 75 gives false; a date equal to new DateTime() counts as no date
            /// and gives false.
            /// </summary>
            private bool GetMcgudIsAlertColor(MicrosoftCloudLoginDate mcgudLastSignIn, DateTime guestUsersDateLimit)
            {
                bool mcgudIsAlertColor = false;
                if (mcgudLastSignIn.LoginDate != new DateTime())
                {
                    mcgudIsAlertColor = mcgudLastSignIn.LoginDate < guestUsersDateLimit;
                }
                return mcgudIsAlertColor;
            }

            /// <summary>
            /// Builds a new dictionary in DisplayName order and swaps it in, so the order appears
            /// only through enumeration of the replacement dictionary.
            /// </summary>
            private void SortGuestUserIdAndDataDictByDisplayName()
            {
                try
                {
                    // OrderBy uses the default string comparer and is stable, so guests with equal
                    // display names keep the order in which they were added.
                    var guestUserIdAndDataDictSortedByDisplayName = GuestUserIdAndDataDict.OrderBy(x => x.Value.DisplayName);
                    // ToDictionary cannot meet duplicate keys here because the source keys are
                    // already unique; if it throws anyway, the catch keeps the unsorted
                    // dictionary.
                    GuestUserIdAndDataDict = guestUserIdAndDataDictSortedByDisplayName.ToDictionary(t => t.Key, t => t.Value);
                }
                catch (Exception ex)
                {

                }
            }
        }
    }
}
