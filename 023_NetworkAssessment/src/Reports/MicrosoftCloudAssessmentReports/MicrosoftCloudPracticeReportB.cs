/*
 * Builds a landscape Word document that summarizes how many objects a Microsoft cloud collection
 * found, and either writes it to a stream or returns it as bytes. GenerateAssessmentDocumentBytes
 * wraps GenerateAssessmentDocument around an in-memory stream. The main method switches the thread
 * culture, adds the cover and a bookmarked title, and then gathers twenty-three labelled counts
 * into a dictionary. Each count comes from a SQL count over the collection database or from a
 * helper that fills dictionaries or lists. When a count fails, its label keeps the text "unable to
 * scan". The counts are joined into a single paragraph before saving, and the remaining static
 * methods are small paragraph, heading and bookmark builders over OfficeWordAPIUtil.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Independentsoft.Office;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment;
using NetworkAssessment.Reports.Customization;


using System.Drawing;


using Independentsoft.Office.Word;

using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.style;
using System.Globalization;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using System.Data;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Static report generator; apart from the shared formatting objects declared further down, it
    /// keeps no state between calls.
    /// </summary>
    public class MicrosoftCloudPracticeReportB
    {
        /// <summary>
        /// Serves both as the IL8N lookup category and as the fallback title text when key S1 has
        /// no translation.
        /// </summary>
        public const string category = "Microsoft Cloud Practice Report B";
    
        /// <summary>
        /// Carries per-call settings into GenerateAssessmentDocument: the style is filled in there
        /// from its reportStyle argument, and the template comes from the byte-array entry point.
        /// </summary>
        public class MicrosoftCloudPracticeReportBVariables
        {
            public IReportStyle _reportStyle;
            /// <summary>
            /// Stays null unless a template is passed to GenerateAssessmentDocumentBytes.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Builds the settings object, renders into a MemoryStream and copies the stream out. If
        /// rendering fails before saving, the error is only logged, nothing is written, and the
        /// returned array is empty.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData cloudData, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {

            MicrosoftCloudPracticeReportBVariables microsoftCloudPracticeReportBVariables = new MicrosoftCloudPracticeReportBVariables();

            microsoftCloudPracticeReportBVariables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, cloudData, currentSurveys, microsoftCloudPracticeReportBVariables);
            // ToArray copies the whole written buffer no matter where Save left the stream
            // position.
            return outStream.ToArray();
        }

        /// <summary>
        /// Renders the report into outStream, which the caller owns. The stream is written once, by
        /// doc.Save at the very end, so a failure at any earlier step leaves it untouched.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData cloudData, List<Survey.Model.Survey> currentSurveys, MicrosoftCloudPracticeReportBVariables microsoftCloudPracticeReportBVariables)
        {
            // Kept so that the block after the catch can restore the caller's culture and the
            // switch below does not stay on the thread.
            var prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Stores the caller's style object itself, so the landscape and padding changes below
            // remain on it after this call returns.
            microsoftCloudPracticeReportBVariables._reportStyle = reportStyle;
            try
            {
                // A null or empty culture name falls back to en-US. Any other name goes to
                // CultureInfo, which throws on names it does not know, and that exception lands in
                // the outer catch.
                if (string.IsNullOrEmpty(cloudData.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(cloudData.culture);

                microsoftCloudPracticeReportBVariables._reportStyle.IsLandscape = true;
                microsoftCloudPracticeReportBVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // The section takes the shared default margins and the style's landscape page
                // size, and is set as the body's section.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = margins;
                section.PageSize = microsoftCloudPracticeReportBVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // title and category_s1 read the same key S1 with the same fallback. Headers and
                // footers get the S1 title and the S2 subject, while the cover's report name is
                // built from S3 and then S1, in that order.
                string title = IL8NHelper._getstring(category, "S1", category);
                string subject = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string category_s1 = IL8NHelper._getstring(category, "S1", category);
                string subject_s3 = IL8NHelper._getstring(category, "S3", "MICROSOFT CLOUD ASSESSMENT");

                microsoftCloudPracticeReportBVariables._reportStyle.SetHeadersAndFooters(doc, title, subject);
                // ReportName is filled in before AddCoverTable runs on the next line.
                microsoftCloudPracticeReportBVariables._reportStyle.ReportName = new List<string> { subject_s3, category_s1 };
                microsoftCloudPracticeReportBVariables._reportStyle.AddCoverTable(doc);


                // Separates the cover table from the body, which starts with the bookmarked title
                // heading.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // AddH1 also adds a bookmark derived from the title text, so AddBookmarkHyperlink
                // called with the same text can link to it.
                AddH1(doc, title);
                AddEmptyPara(doc);


                //-----------------------Get Report Data ------------------------
                string IL8N_docCollectionComplete = "Collection Complete.";
                //-----------------------Compose Report ------------------------
                //-----------------------Insert Results ------------------------

                string reportText = "";
                // reportText starts with the fixed header and a newline. Each metric later adds
                // its own leading newline, so one blank line separates the header from the first
                // metric.
                reportText += IL8N_docCollectionComplete;

                reportText += Environment.NewLine;

                // Maps each label to its value for all metrics. Add throws on a repeated label,
                // which would reach the outer catch and stop the whole report, so every label
                // below must stay unique.
                Dictionary<string, string> dict = new Dictionary<string, string>();

                // Every metric starts from this value and replaces it only when its query or
                // helper finishes with a usable number.
                string totalUnableToScan = "unable to scan"; 

            bool azureADDomainsSucceeded = true;
            string IL8N_azureADDomainsTotal = "Azure AD Domains";
            string countAzureADDomains = totalUnableToScan;
            try
            {

                if (cloudData != null)
                {
                        DataTable _azureADDomains = new DataTable();
                        string azureADDomainsQuery = @"select count(*) from domain";
                        // count(*) returns a single row, so the loop below normally runs once; if
                        // no rows come back, the default text stays.
                        string _azureADDomainsResult = cloudData.db.GetDataTable(azureADDomainsQuery, ref _azureADDomains);
                    foreach (DataRow orgRow in _azureADDomains.Rows)
                    {
                        // A value read back as -1 is treated as no result and leaves the default;
                        // any other value, including 0, replaces it.
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            countAzureADDomains = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            // Added even after a failure, so every label appears in the report with either its
            // count or the default text.
            dict.Add(IL8N_azureADDomainsTotal, countAzureADDomains);


            bool azureAdSupportedServicesSucceeded = true;
            string IL8N_azureAdSupportedServicesTotal = "Azure AD Domains with Supported Services";
            string countAzureAdSupportedServices = totalUnableToScan;
            try
            {

                Dictionary<string, List<string>> dictSupportedServices = new Dictionary<string, List<string>>();
                // The metric is the number of keys the helper puts into this map. If the helper
                // throws, the assignment is skipped and the default stays.
                MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref dictSupportedServices);
                countAzureAdSupportedServices = dictSupportedServices.Count.ToString() ?? "";

            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureAdSupportedServicesTotal, countAzureAdSupportedServices);


            bool azureADApplicationsSucceeded = true;
            string IL8N_azureADApplicationsTotal = "Azure AD Applications";
            string countAzureADApplications = totalUnableToScan;
            try
            {

                if (cloudData != null)
                {
                        DataTable _azureADApplications = new DataTable();

                        // Joins each application to its Info rows labelled Applications. Because
                        // ad.* is selected without distinct, an application with two such rows
                        // counts twice, and one with none still counts once.
                        string azureADApplicationsQuery = @"select a.Id as Id, a.DisplayName as DisplayName, a.AppId as AppId, a.CreatedDateTime as CreatedDateTime, a.SignInAudience as SignInAudience, a.IsFallbackPublicClient as IsFallbackPublicClient, a.PublicClient as PublicClient,ad.*  from application a  left join (select * from Info where Label='Applications') ad on a.Id=ad.ParentId  ";
                        // Wrapping the row query in count(*) counts its result rows without
                        // loading them.
                        string azureADApplicationsQueryCount = @"select count(*) from ("+azureADApplicationsQuery+")";
                        string _azureADApplicationsesult = cloudData.db.GetDataTable(azureADApplicationsQueryCount, ref _azureADApplications);
                    foreach (DataRow orgRow in _azureADApplications.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            countAzureADApplications = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureADApplicationsTotal, countAzureADApplications);

            bool azureADWebURLSucceeded = true;
            string IL8N_azureADWebURLTotal = "Azure AD Web URLs";
            string countAzureADWebURL = totalUnableToScan;
            try
            {

                Dictionary<string, string> dictHomePageURL = new Dictionary<string, string>();
                Dictionary<string, string> dictLogoutUrl = new Dictionary<string, string>();
                Dictionary<string, string> dictRedirectUri = new Dictionary<string, string>();
                Dictionary<string, string> dictImplicitGrantSpecificTokens = new Dictionary<string, string>();
                // The helper fills four maps keyed the same way, but only keys present in the
                // home-page map are examined below.
                MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref dictHomePageURL, ref dictLogoutUrl, ref dictRedirectUri, ref dictImplicitGrantSpecificTokens);
                int count = 0;

                foreach (string key in dictHomePageURL.Keys)
                {
                    string valHomePageURL = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(key, dictHomePageURL);
                    string valLogoutUrl = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(key, dictLogoutUrl);
                    string valRedirectUri = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(key, dictRedirectUri);
                    string valImplicitGrantSpecificTokens = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(key, dictImplicitGrantSpecificTokens);

                    // A key is counted only if its logout URL, redirect URI or implicit-grant
                    // tokens value is non-empty; a home page alone is not enough. For example,
                    // three keys where one has only a home page yield 2.
                    if (string.IsNullOrEmpty(valLogoutUrl) && string.IsNullOrEmpty(valRedirectUri) && string.IsNullOrEmpty(valImplicitGrantSpecificTokens))
                    {
                        continue;
                    }
                    count++;
                }

                countAzureADWebURL = count.ToString() ?? "";
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureADWebURLTotal, countAzureADWebURL);


            bool azureADOrganizationContactsSucceeded = true;
            string IL8N_azureADOrganizationContactsTotal = "Azure AD Organization Contacts";
            string countAzureADOrganizationContacts = totalUnableToScan;
            try
            {

                if (cloudData != null)
                {
                    DataTable _azureADOrganizationContacts = new DataTable();
                        string azureADOrganizationContactsQuery = @"select count(*) from orgcontact";
                        string _azureADOrganizationContactsResult = cloudData.db.GetDataTable(azureADOrganizationContactsQuery, ref _azureADOrganizationContacts);
                    foreach (DataRow orgRow in _azureADOrganizationContacts.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            countAzureADOrganizationContacts = value.ToString() ?? "";
                        }
                    }

                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureADOrganizationContactsTotal, countAzureADOrganizationContacts);


            bool azureADProxyAddressesSucceeded = true;
            string IL8N_azureADProxyAddressesTotal = "Azure AD Proxy Addresses";
            string countAzureADProxyAddresses = totalUnableToScan;
            try
            {

                if (cloudData != null)
                {

                        DataTable _azureADProxyAddresses = new DataTable();
                        // distinct applies to all eight selected columns together, so joined rows
                        // that are identical in every column count once.
                        string azureADProxyAddressesQuery = @"SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)";

                        string azureADProxyAddressesQueryCount = @"select count(*) from (" + azureADProxyAddressesQuery + ")";
                        string _azureADProxyAddressessResult = cloudData.db.GetDataTable(azureADProxyAddressesQueryCount, ref _azureADProxyAddresses);
                    foreach (DataRow orgRow in _azureADProxyAddresses.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            countAzureADProxyAddresses = value.ToString() ?? "";
                        }
                    }

                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureADProxyAddressesTotal, countAzureADProxyAddresses);




            bool azureAdServicePlansSucceeded = true;
            string IL8N_azureAdServicePlansTotal = "Azure AD Service Plans";
            string countAzureAdServicePlans = totalUnableToScan;
            try
            {

                Dictionary<string, string> dictDisplayName = new Dictionary<string, string>();
                Dictionary<string, string> dictServicePlanName = new Dictionary<string, string>();
                Dictionary<string, string> dictServicePlanId = new Dictionary<string, string>();
                // The plan count is the number of entries in the display-name map.
                MicrosoftCloudReportHelperNA.PopulateServicePlansTable(cloudData, ref dictDisplayName, ref dictServicePlanName, ref dictServicePlanId);
                countAzureAdServicePlans = dictDisplayName.Count.ToString() ?? "";

            }
            catch(Exception ex)
            {

            }

            dict.Add(IL8N_azureAdServicePlansTotal, countAzureAdServicePlans);


            bool azureAdSubscribedSKUsSucceeded = true;
            string IL8N_azureAdSubscribedSKUsTotal = "Azure AD Subscribed SKUs";
            string countAzureAdSubscribedSKUs = totalUnableToScan;
            try
            {

                Dictionary<string, string> dictAppliesTo = new Dictionary<string, string>();
                Dictionary<string, string> dictCapabilityStatus = new Dictionary<string, string>();
                Dictionary<string, string> dictConsumedUnits = new Dictionary<string, string>();
                Dictionary<string, string> dictServicePlans = new Dictionary<string, string>();
                Dictionary<string, string> dictSkuId = new Dictionary<string, string>();
                Dictionary<string, string> dictSkuPartNumber = new Dictionary<string, string>();

                Dictionary<string, List<string>> dictPrepaidUnits = new Dictionary<string, List<string>>();
                Dictionary<string, string> dictPrepaidUnitsJSON = new Dictionary<string, string>();
                // The SKU count is the number of keys the helper puts into the applies-to map.
                MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(cloudData, ref dictAppliesTo, ref dictCapabilityStatus, ref dictConsumedUnits, ref dictServicePlans, ref dictSkuId, ref dictSkuPartNumber, ref dictPrepaidUnits, ref dictPrepaidUnitsJSON);
                countAzureAdSubscribedSKUs = dictAppliesTo.Count.ToString() ?? "";

            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureAdSubscribedSKUsTotal, countAzureAdSubscribedSKUs);


            bool azureAdGroupsCloudOnlySucceeded = true;
            string IL8N_azureAdGroupsCloudOnlyTotal = "Azure AD Groups - Cloud Only";
            string countAzureAdGroupsCloudOnlyTotal = totalUnableToScan;
            try
            {

                Dictionary<string, string> dictDisplayName = new Dictionary<string, string>();
                Dictionary<string, string> dictDescription = new Dictionary<string, string>();
                Dictionary<string, string> dictSecurityEnabled = new Dictionary<string, string>();
                Dictionary<string, string> dictMailEnabled = new Dictionary<string, string>();
                Dictionary<string, string> dictCreatedDateTime = new Dictionary<string, string>();
                Dictionary<string, string> dictResourceProvisioningOptions = new Dictionary<string, string>();
                Dictionary<string, string> dictOnPremisesSyncEnabled = new Dictionary<string, string>();
                // Cloud-only groups are counted by the keys of the display-name map the helper
                // fills.
                MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref dictDisplayName, ref dictDescription, ref dictSecurityEnabled, ref dictMailEnabled, ref dictCreatedDateTime, ref dictResourceProvisioningOptions, ref dictOnPremisesSyncEnabled);
                countAzureAdGroupsCloudOnlyTotal = dictDisplayName.Count.ToString() ?? "";

            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureAdGroupsCloudOnlyTotal, countAzureAdGroupsCloudOnlyTotal);


            bool azureAdGroupsOnPremiseSyncSucceeded = true;
            string IL8N_azureAdGroupsOnPremiseSyncTotal = "Azure AD Groups - On Premise Synced";
            string countAzureAdGroupsOnPremiseSyncTotal = totalUnableToScan;
            try
            {

                Dictionary<string, string> dictDisplayName = new Dictionary<string, string>();
                Dictionary<string, string> dictDescription = new Dictionary<string, string>();
                Dictionary<string, string> dictMail = new Dictionary<string, string>();
                Dictionary<string, string> dictMembershipRule = new Dictionary<string, string>();
                Dictionary<string, string> dictOnPremisesLastSyncDateTime = new Dictionary<string, string>();
                Dictionary<string, string> dictOnPremisesProvisioningErrors = new Dictionary<string, string>();
                Dictionary<string, string> dictResourceProvisioningOptions = new Dictionary<string, string>();
                Dictionary<string, string> dictSecurityEnabled = new Dictionary<string, string>();
                Dictionary<string, string> dictThreecitatedMetadata = new Dictionary<string, string>();
                Dictionary<string, string> dictIendAddresses = new Dictionary<string, string>();
                // On-premise synced groups are counted the same way, by the keys of this helper's
                // display-name map.
                MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref dictDisplayName, ref dictDescription, ref dictMail, ref dictMembershipRule, ref dictOnPremisesLastSyncDateTime, ref dictOnPremisesProvisioningErrors, ref dictResourceProvisioningOptions, ref dictSecurityEnabled, ref dictThreecitatedMetadata, ref dictIendAddresses);
                countAzureAdGroupsOnPremiseSyncTotal = dictDisplayName.Count.ToString() ?? "";

            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureAdGroupsOnPremiseSyncTotal, countAzureAdGroupsOnPremiseSyncTotal);


            bool azureADUsersSucceeded = true;
            string IL8N_azureADUsersTotal = "Azure AD Users";
            string countAzureADUsers = totalUnableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable _azureADUsers = new DataTable();
                        // distinct id keeps a user who appears more than once in the table from
                        // being counted twice.
                        string azureADUsersQuery = @"select distinct id from user";
                        string _azureADUsersQueryCount = @"select count(*) from (" + azureADUsersQuery + ")";
                        string _azureADUsersResult = cloudData.db.GetDataTable(_azureADUsersQueryCount, ref _azureADUsers);
                    foreach (DataRow orgRow in _azureADUsers.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            countAzureADUsers = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_azureADUsersTotal,countAzureADUsers);

            bool azureAdDevicessSucceeded = true;
            string IL8N_azureADDevicesTotal = "Azure AD Devices";
            string countAzureADDedesTotal = totalUnableToScan;
            try
            {
                if (cloudData != null)
                {
                    // The device count comes straight from CloudData instead of a query here.
                    countAzureADDedesTotal = cloudData.GetDevicesTableCount().ToString() ?? "";
                }
            }
            catch(Exception ex)
            {

            
            }
            dict.Add(IL8N_azureADDevicesTotal, countAzureADDedesTotal);

            //SharePoint site Collections.
            bool spSiteCollectionsSucceeded = true;
            string IL8N_spSiteCollectionsSucceeded = "SharePoint Site Collections";
            string messagespSiteCollectionsSucceeded = totalUnableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable tmp = new DataTable();
                    // Counts distinct host names, so several collections on one host count as one.
                    string query = @"select distinct hostname from sitecollection";
                    string Qquery = @"select count(*) from (" + query + ")";
                    string total = cloudData.db.GetDataTable(Qquery, ref tmp);
                    foreach (DataRow orgRow in tmp.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            messagespSiteCollectionsSucceeded = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_spSiteCollectionsSucceeded, messagespSiteCollectionsSucceeded);

            //SharePoint Web URLs
            bool spWebURLsSucceeded = true;
            string IL8N_spWebURLsSucceeded = "SharePoint Web URLs";
            string messagespWebURLsSucceeded = totalUnableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable tmp = new DataTable();
                    // Counts distinct web URLs in the site table.
                    string query = @"select distinct weburl from site";
                    string Qquery = @"select count(*) from (" + query + ")";
                    string total = cloudData.db.GetDataTable(Qquery, ref tmp);
                    foreach (DataRow orgRow in tmp.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            messagespWebURLsSucceeded = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_spWebURLsSucceeded, messagespWebURLsSucceeded);


            //OneDrive 7 Day
            bool msOneDrive7DaySucceeded = true;
            string IL8N_msOneDrive7Day = "OneDrive Users 7-Day";
            string msOneDrive7Day = totalUnableToScan;
            // One DayCount variable is reassigned before each of the four OneDrive calls. The
            // metric is the length of the returned list: 0 for an empty list, and the default text
            // if the call throws.
            DayCount oneDriveDays = DayCount.LAST_7_DAYS;
            try
            {
                List<OneDriveUsageDetailValueSet> _oneDriveLast7 = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, oneDriveDays);
                msOneDrive7Day = _oneDriveLast7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOneDrive7Day, msOneDrive7Day);

            //OneDrive 30 Day
            bool msOneDrive30DaySucceeded = true;
            string IL8N_msOneDrive30Day = "OneDrive Users 30-Day";
            string msOneDrive30Day = totalUnableToScan;
            // Must be reassigned before the call; otherwise the 30-day label would repeat the
            // 7-day count.
            oneDriveDays = DayCount.LAST_30_DAYS;
            try
            {
                List<OneDriveUsageDetailValueSet> _oneDriveLast7 = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, oneDriveDays);
                msOneDrive30Day = _oneDriveLast7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOneDrive30Day, msOneDrive30Day);

            //OneDrive 90 Day
            bool msOneDrive90DaySucceeded = true;
            string IL8N_msOneDrive90Day = "OneDrive Users 90-Day";
            string msOneDrive90Day = totalUnableToScan;
            // Reassigned for the 90-day window before the helper call.
            oneDriveDays = DayCount.LAST_90_DAYS;
            try
            {
                List<OneDriveUsageDetailValueSet> _oneDriveLast7 = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, oneDriveDays);
                msOneDrive90Day = _oneDriveLast7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOneDrive90Day, msOneDrive90Day);

            //OneDrive 180 Day
            bool msOneDrive180DaySucceeded = true;
            string IL8N_msOneDrive180Day = "OneDrive Users 180-Day";
            string msOneDrive180Day = totalUnableToScan;
            // Reassigned for the 180-day window before the helper call.
            oneDriveDays = DayCount.LAST_180_DAYS;
            try
            {
                List<OneDriveUsageDetailValueSet> _oneDriveLast7 = MicrosoftCloudReportHelperNA.GetOneDriveDaysListData(cloudData, oneDriveDays);
                msOneDrive180Day = _oneDriveLast7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOneDrive180Day, msOneDrive180Day);

            //Outlook 7 Day
            bool msOutlook7DaySucceeded = true;
            string IL8N_msOutlook7Day = "Outlook Users 7-Day";
            string msOutlook7Day = totalUnableToScan;
            // Outlook uses its own DayCount variable with the same reassign-then-call pattern as
            // OneDrive, and each metric is the length of the returned list.
            DayCount outlook365Days = DayCount.LAST_7_DAYS;
            try
            {
                List<OutlookUserDetailValueSet> _Outlook365Last7 = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(cloudData, outlook365Days);
                msOutlook7Day = _Outlook365Last7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOutlook7Day, msOutlook7Day);

            //Outlook 30 Day
            bool msOutlook30DaySucceeded = true;
            string IL8N_msOutlook30Day = "Outlook Users 30-Day";
            string msOutlook30Day = totalUnableToScan;
            // Reassigned for the 30-day window before the call, for the same reason as the
            // OneDrive one.
            outlook365Days = DayCount.LAST_30_DAYS;
            try
            {
                List<OutlookUserDetailValueSet> _Outlook365Last7 = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(cloudData, outlook365Days);
                msOutlook30Day = _Outlook365Last7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOutlook30Day, msOutlook30Day);

            //Outlook 90 Day
            bool msOutlook90DaySucceeded = true;
            string IL8N_msOutlook90Day = "Outlook Users 90-Day";
            string msOutlook90Day = totalUnableToScan;
            outlook365Days = DayCount.LAST_90_DAYS;
            try
            {
                List<OutlookUserDetailValueSet> _Outlook365Last7 = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(cloudData, outlook365Days);
                msOutlook90Day = _Outlook365Last7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOutlook90Day, msOutlook90Day);

            //Outlook 180 Day
            bool msOutlook180DaySucceeded = true;
            string IL8N_msOutlook180Day = "Outlook Users 180-Day";
            string msOutlook180Day = totalUnableToScan;
            outlook365Days = DayCount.LAST_180_DAYS;
            try
            {
                List<OutlookUserDetailValueSet> _Outlook365Last7 = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(cloudData, outlook365Days);
                msOutlook180Day = _Outlook365Last7.Count.ToString() ?? "";
            }
            catch(Exception ex)
            {
                  
            }
            dict.Add(IL8N_msOutlook180Day, msOutlook180Day);

            //Teams
            bool msTeamsSucceeded = true;
            string IL8N_msTeams = "Teams";
            string msTeams = totalUnableToScan;
            try
            {
                if (cloudData != null)
                {
                    DataTable tmp = new DataTable();
                        // Counts distinct team ids.
                        string query = @"select distinct id from team";
                        string Qquery = @"select count(*) from (" + query + ")";
                        string total = cloudData.db.GetDataTable(Qquery, ref tmp);
                    foreach (DataRow orgRow in tmp.Rows)
                    {
                        int value = SQLiteDatabase.GetIntFromDataRow(orgRow, 0);
                        if (value != -1)
                        {
                            msTeams = value.ToString() ?? "";
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
            dict.Add(IL8N_msTeams, msTeams);



            // Each entry becomes one line of the form "Label: value", for example "Teams: 4" or
            // "Teams: unable to scan".
            foreach (KeyValuePair<string, string> entry in dict)
            {
                string exampleKey = entry.Key;
                string exampleValue = entry.Value;
                reportText += Environment.NewLine + exampleKey + ": " + exampleValue;
            }

                // The whole summary goes in as one string with its newline characters, giving a
                // single left-aligned paragraph.
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, reportText, HorizontalAlignmentType.Left);
                // Runs before Save, so its changes are part of the written file.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Any failure in culture setup, layout or saving is logged here and not rethrown,
                // so callers get no exception and can only tell from the output.
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }
            {
                // Reached once the try or the catch finishes, and puts the caller's culture back.
                System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
            }
        }




        /// <summary>
        /// Sets the first two of AddParagraph's three flags, the same ones AddParaBold and
        /// AddParaItalics set one at a time.
        /// </summary>
        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true, false);
        }

        /// <summary>
        /// Adds the bookmark first and then the heading paragraph, so the bookmark sits directly
        /// before the heading in the body.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Adds the heading and then one empty paragraph; the other Return variants follow the same
        /// pattern.
        /// </summary>
        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Like AddH1 but applies the "Heading 3" style. AddLightBlueTitle is the helper that uses
        /// "Heading 2", and it adds no bookmark.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Builds one paragraph from two runs so that only the first part is bold. No separator is
        /// inserted between them, so any space or colon must be part of boldtext.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph paragraph = new Paragraph();
            Run run = new Run(boldtext);
            run.Bold = ExtendedBoolean.True;
            paragraph.Add(run);
            paragraph.Add(new Run(normaltext));

            doc.Body.Add(paragraph);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// A single default-constructed color object; RedBoldOn assigns this same instance to every
        /// run it changes.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();

        /// <summary>
        /// A shared single-underline value that UnderlineOn assigns to runs.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        /// <summary>
        /// Adds a bookmark from the text, then the shaded paragraph built by CreateBorderParagraph.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Gives the same output as AddBorderParagraph; neither one appends an empty paragraph.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// Passes an indent of 360; AddPara50 and AddPara100 pass two and four times that.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Builds its own paragraph with a left indentation of 360, the same figure AddPara25
        /// passes, then places the bullet run from GetBulletRun before the text run.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Independentsoft.Office.Word.Indentation();
            paragraph.Indentation.Left = 360;
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));

            doc.Body.Add(paragraph);
        }

        public static void AddPara25Return(WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Each string becomes its own indented paragraph followed by an empty one; an empty list
        /// adds nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string textInstance in text)
            {
                AddPara25Return(doc, textInstance);
            }
        }

        /// <summary>
        /// Each string becomes a bulleted, indented paragraph followed by an empty one.
        /// </summary>
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string textInstance in text)
            {
                AddPara25BulletReturn(doc, textInstance);
            }
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            // 360 * 2 gives an indent of 720.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360 * 2);
        }

        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string textInstance in text)
            {
                AddPara50Return(doc, textInstance);
            }
        }

        public static void AddPara100(WordDocument doc, string text)
        {
            // 360 * 4 gives an indent of 1440.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360 * 4);
        }

        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string textInstance in text)
            {
                AddPara100Return(doc, textInstance);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Calls AddParagraph directly with the same flags as AddPara, then adds an empty
        /// paragraph.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Uses AddParagraphRed with the first flag set; AddParaRedBoldUnderline also sets the
        /// third flag.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        public static Run periodRun = new Run(".");

        /// <summary>
        /// Every Return helper goes through here for its trailing empty paragraph.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Unlike AddH2, this adds no bookmark, so such titles cannot be targets of
        /// AddBookmarkHyperlink.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the given run in place and returns the same object, so it can wrap a new Run
        /// inline. The color comes from the shared redRunContentColor.
        /// </summary>
        public static Independentsoft.Office.Word.Run RedBoldOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Color = MicrosoftCloudPracticeReportB.redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;

            return theRun;
        }

        /// <summary>
        /// Changes the given run in place and returns it, using the shared singleUnderline
        /// instance.
        /// </summary>
        public static Independentsoft.Office.Word.Run UnderlineOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Underline = MicrosoftCloudPracticeReportB.singleUnderline;

            return theRun;
        }

        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Returns the paragraph without adding it; AddBorderParagraph is the helper that inserts
        /// it. The single bold run is recolored through ChangeParagraphTextColor, the background is
        /// a clear-pattern shading with a fixed RGB color, and spacing is 120 before and 240 after.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paragraph = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.True;
            paragraph.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(Independentsoft.Office.Word.ShadingPattern.Clear);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shading;
            paragraph.Spacing = new Independentsoft.Office.Word.Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;

            return paragraph;
        }

        /// <summary>
        /// The bookmark id comes from SurveyResults.GetBookmarkId on the link text, the same
        /// conversion AddBM applies to heading text. A link whose text equals a heading added by
        /// AddH1, AddH2 or AddBorderParagraph therefore points at that heading.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkID = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkID, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The id is derived from the text itself, so two headings with the same text produce the
        /// same bookmark id.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }
    }
}
