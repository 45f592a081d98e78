/*
 * Builds an Azure AD assessment report as a landscape Word document from collected cloud data, and
 * either writes it to a stream or returns its bytes. GenerateAssessmentDocument switches the
 * thread culture to the data's culture and sets up the caller's report style, headers, cover table
 * and table of contents. It then emits fifteen numbered sections in a fixed order, each a heading,
 * localized explanatory text and a table from a MicrosoftCloudReportHelperNA populate-then-build
 * pair. The contents links and the section headings both take bookmark ids from their full
 * numbered text via NumDots and SurveyResults.GetBookmarkId, so the title list and the heading
 * order and numbering must stay in step. Exceptions are logged rather than rethrown, the previous
 * culture is restored afterwards, and the remaining static helpers wrap OfficeWordAPIUtil for
 * headings, bookmarks and styled paragraphs.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Keeps no per-run instance state: a run's data travels in an AzureADAssessmentVariables
    /// object, while the static fields below are shared by every call and every thread that uses
    /// this class.
    /// </summary>
    public class AzureADAssessment
    {
        /// <summary>
        /// Shared default-constructed color object that RedBoldOn assigns to each run it styles;
        /// being static, every styled run references this one instance.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Single underline instance reused by UnderlineOn for every run it marks, so all
        /// underlined runs share it.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        /// <summary>
        /// Static single-period runs; because they are shared objects, any change made to one of
        /// them shows up everywhere that same instance is added.
        /// </summary>
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup in this class; each
        /// lookup also passes a key such as S3 and the English text used as the default.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Entry point returning bytes: wraps the optional custom template in a fresh
        /// AzureADAssessmentVariables, renders into an in-memory stream and returns its contents.
        /// Because GenerateAssessmentDocument logs and swallows failures, an error before the save
        /// yields an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, String[] savedServices, CustomReportTemplate passedCustomReportTemplate = null)
        {
            AzureADAssessmentVariables azureADAssessmentVariables = new AzureADAssessmentVariables();
            azureADAssessmentVariables.customReportTemplate = passedCustomReportTemplate;

            // MemoryStream grows as the document is written; ToArray copies whatever was written,
            // so its length is zero when Save was never reached.
            var memoryStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, memoryStream, data, currentSurveys, savedServices, azureADAssessmentVariables);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Renders the whole report into outStream. The caller's reportStyle is stored in the
        /// variables object and then changed in place (landscape, header padding), so those
        /// settings remain on it after the call. In this method currentSurveys reaches only the
        /// on-premise sync issue check and savedServices only the applications table.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData data, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, String[] savedServices, AzureADAssessmentVariables azureADAssessmentVariables)
        {
            // Captured before the try so the thread's culture can be put back at the end whether
            // generation succeeds or fails.
            var SavedCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            azureADAssessmentVariables._reportStyle = reportStyle;

            try
            {
                // The culture governs how dates and numbers are formatted while the document is
                // built; a null or empty name falls back to en-US. An unknown name makes the
                // CultureInfo constructor throw, which the catch below logs, so no document is
                // saved.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                // Set on the caller's style object before the section, headers and cover are
                // created below; these values stay set after this method returns.
                azureADAssessmentVariables._reportStyle.IsLandscape = true;
                azureADAssessmentVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                // Margins are shared static values from OfficeWordAPIUtil, while the page size
                // comes from the style's landscape size, in keeping with IsLandscape set above.
                var margins = OfficeWordAPIUtil.Margins;

                // The body gets this one section, so every page shares the same margins and
                // landscape size.
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = azureADAssessmentVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;


                // Style definitions are installed before any content, because the heading helpers
                // below refer to styles by name (Heading 1, Heading 2, Heading 3).
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // The Temp pair feeds the page headers and footers while title1 and title2 feed
                // the report name; both pairs use the same keys and defaults, so they hold the
                // same text.
                string title1Temp = IL8N.IL8NHelper._getstring(category, "S1", "Azure AD Assessment");
                string title2Temp = IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                string title1 = IL8N.IL8NHelper._getstring(category, "S1", "Azure AD Assessment");
                string title2 = IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                azureADAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, title1Temp, title2Temp);
                // Order is the S2 title first, then the S1 title; ReportName is assigned just
                // before the cover table is added.
                azureADAssessmentVariables._reportStyle.ReportName = new List<string> { title2, title1 };
                azureADAssessmentVariables._reportStyle.AddCoverTable(doc);

                // Page break after the cover so the table of contents starts on its own page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Table Of Contents
                List<System.Collections.Generic.List<string>> azureAdTitles = new List<System.Collections.Generic.List<string>>();
                // Each inner list is one contents entry: the first string is a top-level section
                // title and any further strings are its subsections. The list order must match the
                // order of the AddH1 and AddH2Real calls below, because both sides build the same
                // numbered text and the bookmark id is computed from that text.
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S3", "Overview") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S4", "Organization") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S5", "Domains") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S6", "Supported Services") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S7", "On Premise Sync") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S8", "Applications") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S9", "Web URLs") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S10", "Organization Contacts") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S11", "Proxy Addresses") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S12", "Service Plans") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S13", "Subscribed SKUs") });
                // Key S396 is out of sequence with its neighbours, but the entry sits twelfth in
                // the list and must stay twelfth to match the twelfth heading in the body.
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S396", "Partner Relationships") });
                // The Groups entry carries two subsection titles, which TableOfContents numbers
                // 13.1 and 13.2 with a deeper indent.
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S14", "Groups"),
                    IL8N.IL8NHelper._getstring(category, "S15", "Cloud Only"),
                    IL8N.IL8NHelper._getstring(category, "S16", "On Premise Synced")});
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S17", "Users") });
                azureAdTitles.Add(new List<string> { IL8N.IL8NHelper._getstring(category, "S18", "Devices") });
                // Writes the contents heading and one hyperlink per title, then a page break, so
                // the first section begins on a fresh page.
                TableOfContents(doc, azureAdTitles);


                // Top-level section counter; it is advanced after each top-level heading so the
                // Nth AddH1 call gets the number N, the same number TableOfContents gave the Nth
                // entry.
                int numberedColumn = 1;
                // Subsection counter used only under Groups; it starts at 1 so the first
                // subheading reads 13.1.
                int subcounter = 1;

                //1.o Overview
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S3", "Overview"));
                // numberedColumn becomes 2 for Organization. Passing -1 for both extra levels
                // makes NumDots emit just the top number, e.g. "1 - Overview", the same text
                // TableOfContents produced with NumDots(1).
                numberedColumn++;

                // Spacing follows one pattern throughout: one empty paragraph after a heading, two
                // after each section body before the next heading.
                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                //Overview Information
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S20", "This report provides an assessment of the Azure Active Directory environment, including cross application configurations along with users and groups. The Azure AD forms the basis of access control and global configuration for the Microsoft Cloud. In some cases, Azure AD is used in conjunction with on-premise Active Directory in a hybrid configuration.  This report documents the various configuration settings and entities for audit purposes and can be used as point in time documentation for disaster recovery purposes."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //2.0 Organization
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S4", "Organization"));
                // Counter advances to 3 for Domains.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S22", "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. Below is a listing of the general contact information of the organization along with the configured technical notification email. Please ensure the information is accurate and up to date to avoid misdirected notices and delays in communication of key account and infrastructure issues."));
                
                //--Table Info
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                // Each section follows the same pattern: a Populate call fills collections created
                // here by reference from data, a Get call turns them into a table for the
                // document, and OutputTableOrNotAvailableMessage receives that table together with
                // this section's not-available text.
                List<KeyValuePair<string, string>> orgInfo = new List<KeyValuePair<string, string>>();
                MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(data, ref orgInfo);
                var orgInfoTable = MicrosoftCloudReportHelperNA.GetOrgInfoTable(doc, orgInfo);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, orgInfoTable, "Organization Table is not available.");
                
                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                // The technical notification addresses follow this label.
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S24", "Technical Notifications sent to:"));

                List<String> techNotifications = new List<string>();
                // Addresses are gathered from data into the list first, then handed with the
                // document to GetTechNotificationsMailList.
                MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(data, ref techNotifications);
                var techNotificationsMailList = MicrosoftCloudReportHelperNA.GetTechNotificationsMailList(doc, techNotifications);

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //3.0 Domains
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S5", "Domains"));
                // Counter advances to 4 for Supported Services.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S26", "The organization can support multiple domains both external and internal.  Domains are required to be verified before they can be actively used. Verification can be done through multiple techniques, including special external DNS records.  The primary default domain is highlighted in bold.  Authentication be managed directly by Azure AD or federated."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> defaultDomain = new Dictionary<string, string>();
                // Seven dictionaries, one per column, filled as a set by PopulateDomainsTableData
                // and read by GetDomainsTable in the same argument order; adding a column means
                // adding it to both calls in the same position.
                Dictionary<string, string> isVerified = new Dictionary<string, string>();
                Dictionary<string, string> authType = new Dictionary<string, string>();
                Dictionary<string, string> authURL = new Dictionary<string, string>();
                Dictionary<string, string> passwordExpireNeverSet = new Dictionary<string, string>();
                Dictionary<string, string> passwordExpireDays = new Dictionary<string, string>();
                Dictionary<string, string> supportedServices = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateDomainsTableData(data, 
                                                    ref defaultDomain, 
                                                    ref isVerified, 
                                                    ref authType, 
                                                    ref authURL, 
                                                    ref passwordExpireNeverSet, 
                                                    ref passwordExpireDays,
                                                    ref supportedServices);

                var domainTable = MicrosoftCloudReportHelperNA.GetDomainsTable(doc, 
                                                    defaultDomain, 
                                                    isVerified, 
                                                    authType,
                                                    authURL,
                                                    passwordExpireNeverSet,
                                                    passwordExpireDays,
                                                    supportedServices);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, domainTable, IL8N.IL8NHelper._getstring(category, "S27", "Domains Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //4.0 Supported Services
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S6", "Supported Services"));
                // Counter advances to 5 for On Premise Sync.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S29", "One or more services can be supported by the Azure AD environment per domain.  The table below lists all managed domains and the supported services. The most common supported service is Email, which allows the sending and receiving of emails both internally and externally."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, List<string>> domainServices = new Dictionary<string, List<string>>();

                // Unlike the domain columns, each value here is a list, so one key can hold
                // several supported services.
                MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(data, 
                                                                        ref domainServices);

                var serviceTable = MicrosoftCloudReportHelperNA.GetSupportedServicesTable( doc, 
                                                                                            domainServices);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                serviceTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S30", "Supported Services Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //5.0 On Premise Sync
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S7", "On Premise Sync"));
                // Counter advances to 6 for Applications.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S32", "Some configurations of Azure AD involve on-premise domain controllers where settings from the cloud are synced to and from.  If On Premise Sync is enabled, the last time is documented here.  If the last sync time is greater than 15 days, it is highlighted in red, possibly indicating syncing issues or a misconfiguration and should be investigated." ));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string,string> onPremisesLastSyncDateTime = new Dictionary<string, string>();
                // Last sync times are collected here, then passed to the table builder together
                // with the issue flag computed below.
                MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(data, 
                                    ref onPremisesLastSyncDateTime);

                // The issue type chooses which check HasIssue runs; the detail object is passed by
                // ref, so HasIssue may update it.
                MicrosoftCloudIssueDetail premiseSyncIssueDetailCheck = new MicrosoftCloudIssueDetail();
                premiseSyncIssueDetailCheck.IssueType = Issue.MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days;
                List<String> premiseSyncAffected = new List<string>();
                List<String> premiseSyncRecommendations = new List<string>();
                // The boolean result goes to GetPremiseSyncTable along with the report style and
                // the sync times; the named argument ignoreCheckForOneOpUserWithAdminPriv is set
                // to true for this check.
                bool premiseSyncHasIssue = Issue.HasIssue(ref premiseSyncIssueDetailCheck,
                                                                        data, 
                                                                        currentSurveys,
                                                                        premiseSyncAffected,
                                                                        premiseSyncRecommendations,
                                                                        ignoreCheckForOneOpUserWithAdminPriv: true);

                var onPremiseSyncTable = MicrosoftCloudReportHelperNA.GetPremiseSyncTable(reportStyle, 
                                                                                            doc, 
                                                                                            onPremisesLastSyncDateTime,
                                                                                            premiseSyncHasIssue);

                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                onPremiseSyncTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S33", "On Premise Sync Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //6.0 Applications
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S8", "Applications"));
                // Counter advances to 7 for Web URLs.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S35", "Beyond standard Microsoft services, the Microsoft Cloud and Azure AD can support custom applications.  These applications become part of the Azure AD and may have direct access to certain resources that are part of the Microsoft Cloud infrastructure. It is important to periodically review applications to ensure that the minimum necessary are installed and configured properly."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                
                //--Table Info
                Dictionary<string, string> applicationIds = new Dictionary<string, string>();
                // Seven string dictionaries plus a nested dictionary of URL-type values per key,
                // all filled by PopulateApplicationsTable and passed in the same order to
                // GetApplicationsTable.
                Dictionary<string, string> applicationNames = new Dictionary<string, string>();
                Dictionary<string, string> applicationRequiredResourceAccesses = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdentifierUris = new Dictionary<string, string>();
                Dictionary<string, string> applicationAzureAdPublished = new Dictionary<string, string>();
                Dictionary<string, string> applicationAzureAdGalleryPublished = new Dictionary<string, string>();
                Dictionary<string, string> applicationAppRoleAssignmentRequired = new Dictionary<string, string>();
                Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> applicationUrlTypeInfos = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();

                // savedServices is passed only to this populate call, so within this report it can
                // influence the applications table and nothing else.
                MicrosoftCloudReportHelperNA.PopulateApplicationsTable(data, 
                                                                    savedServices,
                                                                    ref applicationIds, 
                                                                    ref applicationNames,
                                                                    ref applicationRequiredResourceAccesses,
                                                                    ref applicationIdentifierUris,
                                                                    ref applicationAzureAdPublished,
                                                                    ref applicationAzureAdGalleryPublished,
                                                                    ref applicationAppRoleAssignmentRequired,
                                                                    ref applicationUrlTypeInfos);

                var applicationsTable = MicrosoftCloudReportHelperNA.GetApplicationsTable(doc, 
                                                                                        applicationIds, 
                                                                                        applicationNames,
                                                                                        applicationRequiredResourceAccesses,
                                                                                        applicationIdentifierUris,
                                                                                        applicationAzureAdPublished,
                                                                                        applicationAzureAdGalleryPublished,
                                                                                        applicationAppRoleAssignmentRequired,
                                                                                        applicationUrlTypeInfos);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                applicationsTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S36", "Applications Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //7.0 Web URLs
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S9", "Web URLs"));
                // Counter advances to 8 for Organization Contacts.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S38", "Web URLs can be published by Azure AD for custom applications. Three primary URLs can be specified including a Home Page URL, Redirect URIs, and a Logout URL. These are typically configured by the administrator when installing the application. Periodic audits of Web URLs are highly recommended to avoid misconfiguration due to human error and to ensure malicious applications do not direct users to non-approved sites."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> webUrlsObjectIds = new Dictionary<string, string>();
                // Four dictionaries for object id, home page, redirect URIs and logout URL, filled
                // together by PopulateWebUrlsTable and read together by GetWebUrlsTable.
                Dictionary<string, string> webUrlsHomePages = new Dictionary<string, string>();
                Dictionary<string, string> webUrlsRedirectUris = new Dictionary<string, string>();
                Dictionary<string, string> webUrlsLogoutUrls = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(data, 
                                            ref webUrlsObjectIds, 
                                            ref webUrlsHomePages, 
                                            ref webUrlsRedirectUris, 
                                            ref webUrlsLogoutUrls);

                var webUrlsTable = MicrosoftCloudReportHelperNA.GetWebUrlsTable(doc, 
                                                                                webUrlsObjectIds, 
                                                                                webUrlsHomePages, 
                                                                                webUrlsRedirectUris, 
                                                                                webUrlsLogoutUrls);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                webUrlsTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S39", "Web URLs Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //8.0 Organization Contacts
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S10", "Organization Contacts"));
                // Counter advances to 9 for Proxy Addresses.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S41", "Organization contacts represent external email addresses that are managed and can be used in the Azure AD environment.  These entities exist alongside standard users and groups and are often seen globally.  It is important to ensure organization contacts are configured to the proper external email addresses and authorized."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<String, String> orgContactDisplayNames = new Dictionary<string, string>();
                // Five contact columns, filled and read in the same order by the populate and
                // table calls.
                Dictionary<string, string> orgContactMails = new Dictionary<string, string>();
                Dictionary<string, string> orgContactMailNickNames = new Dictionary<string, string>();
                Dictionary<string, string> orgContactProxyAddresses = new Dictionary<string, string>();
                Dictionary<string, string> orgContactObjectIds = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(  data, 
                                                                        ref orgContactDisplayNames, 
                                                                        ref orgContactMails, 
                                                                        ref orgContactMailNickNames, 
                                                                        ref orgContactProxyAddresses, 
                                                                        ref orgContactObjectIds);

                var orgContactsTable = MicrosoftCloudReportHelperNA.GetOrgContactsTable(doc, 
                                                                                        orgContactDisplayNames, 
                                                                                        orgContactMails, 
                                                                                        orgContactMailNickNames, 
                                                                                        orgContactProxyAddresses, 
                                                                                        orgContactObjectIds);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                orgContactsTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S42", "Organization Contacts Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //9.0 Proxy Addresses
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S11", "Proxy Addresses"));
                // Counter advances to 10 for Service Plans.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S44", "The following table lists proxy addresses for various mail accounts. If Azure AD is being synchronized with an external Active Directory, a set of Azure AD settings govern whether the addresses are synchronized or not.  Proxy addresses can contain various address entry types including SMTP addresses, X500 addresses, SIP addresses, as well as others."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                var proxyAddressesTable = MicrosoftCloudReportHelperNA.GetProxyAddressesTable(doc, data);
                // Proxy addresses are the one table built straight from data, with no collections
                // filled here first.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                proxyAddressesTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S45", "Proxy Addresses Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //10.0 Service Plans
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S12", "Service Plans"));
                // Counter advances to 11 for Subscribed SKUs.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S47", "The following table lists the various service plans available the organization and their provisioning status.  Plans can be applied to company, group, or user levels as indicated in the table below. Success indicates that the plan was properly provisioned and is available for use with the target entities. Please note that the availability of a plan does not mean the actual use of licenses of the plans."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> servicePlansNames = new Dictionary<string, string>();
                // Name, id and provisioning success columns for the service plans table.
                Dictionary<string, string> servicePlansIds = new Dictionary<string, string>();
                Dictionary<string, string> servicePlansSuccesses = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateServicePlansTable( data, 
                                                                        ref servicePlansNames, 
                                                                        ref servicePlansIds, 
                                                                        ref servicePlansSuccesses);

                var servicePlansTable = MicrosoftCloudReportHelperNA.GetServicePlansTable(doc, 
                                                                                        servicePlansNames, 
                                                                                        servicePlansIds, 
                                                                                        servicePlansSuccesses);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                servicePlansTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S48", "Service Plans Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //11.0 Subscribed SKUs
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S13", "Subscribed SKUs"));
                // Counter advances to 12 for Partner Relationships.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S50", "The following table lists the Subscribed SKUs along with their current license consumption.  High consumption may be an indicator that additional licenses may be required in the near future."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> subscribedSKUsServicePlans = new Dictionary<string, string>();
                // subscribedSKUsServicePlansIncluded holds a list per key while the other seven
                // hold one string each; GetSubscribedSKUsTable takes them in the order
                // PopulateSubscribedSKUsTable fills them.
                Dictionary<string, string> subscribedSKUsIds = new Dictionary<string, string>();
                Dictionary<string, string> subscribedSKUsSkuIds = new Dictionary<string, string>();
                Dictionary<string, string> subscribedSKUsSkuPartNumbers = new Dictionary<string, string>();
                Dictionary<string, string> subscribedSKUsActiveUnits = new Dictionary<string, string>();
                Dictionary<string, string> subscribedSKUsConsumedUnits = new Dictionary<string, string>();
                Dictionary<string, List<string>> subscribedSKUsServicePlansIncluded = new Dictionary<string, List<string>>();
                Dictionary<string, string> subscribedSKUsCapabilityStatuses = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(data, 
                                                    ref subscribedSKUsServicePlans, 
                                                    ref subscribedSKUsIds, 
                                                    ref subscribedSKUsSkuIds, 
                                                    ref subscribedSKUsSkuPartNumbers,
                                                    ref subscribedSKUsActiveUnits,
                                                    ref subscribedSKUsConsumedUnits,
                                                    ref subscribedSKUsServicePlansIncluded,
                                                    ref subscribedSKUsCapabilityStatuses);

                var subscribedSKUsTable = MicrosoftCloudReportHelperNA.GetSubscribedSKUsTable(  doc, 
                                                                                                subscribedSKUsServicePlans, 
                                                                                                subscribedSKUsIds, 
                                                                                                subscribedSKUsSkuIds, 
                                                                                                subscribedSKUsSkuPartNumbers,
                                                                                                subscribedSKUsActiveUnits,
                                                                                                subscribedSKUsConsumedUnits,
                                                                                                subscribedSKUsServicePlansIncluded,
                                                                                                subscribedSKUsCapabilityStatuses);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                subscribedSKUsTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S51", "Subscribed SKUs Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //12.0 Partner Relationships
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S396", "Partner Relationships"));
                // Counter advances to 13, which both the Groups heading and its two subheadings
                // use.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S397", "The following table lists the Partner Relationships along with their Contract Type. These partners could have permissions to manage the products and services for the organization. It is important to periodically review the Partner Relationships to ensure there is no unauthorized access by other companies."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> partnerObjectIds = new Dictionary<string, string>();
                // Object id, company name and contract type columns for the partner table.
                Dictionary<string, string> partnerCompanyNames = new Dictionary<string, string>();
                Dictionary<string, string> partnerContractTypeIds = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulatePartnerRelationshipTable(data, 
                                                    ref partnerObjectIds,
                                                    ref partnerCompanyNames,
                                                    ref partnerContractTypeIds);

                var partnerRelationshipTable = MicrosoftCloudReportHelperNA.GetPartnerRelationshipTable(   doc, 
                                                                                                            partnerObjectIds,
                                                                                                            partnerCompanyNames,
                                                                                                            partnerContractTypeIds);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc,
                                                                                partnerRelationshipTable,
                                                                                IL8N.IL8NHelper._getstring(category, "S398", "Partner Relationship Table is not available."));
                // The legend of contract types is added only when a table exists and its Content
                // holds more than one element; with null or a single element the legend is skipped
                // and the section ends with the empty paragraphs below.
                if(partnerRelationshipTable!= null && partnerRelationshipTable.Content.Count>1) 
                {
                    OfficeWordAPIUtil.AddTwoEmptyParaNew(doc); 

                    // Each legend line is one paragraph: the localized label plus a trailing
                    // space, then a second run with the description, so label and explanation sit
                    // on the same line.
                    var para = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S403", "Syndication Partner")  + " ",
                        HorizontalAlignmentType.Left, false, true);
                    para.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S404", "- Partner that exclusively resells and manages O365 and Intune for this customer. They resell and support their customers."), false, false));
                    // The para variable is reused for all three entries; each is added to the body
                    // before being replaced.
                    doc.Body.Add(para);

                    para = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S405", "Breadth Partner")  + " ",
                        HorizontalAlignmentType.Left, false, true);
                    para.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S406", "- Partner has the ability to provide administrative support for this customer. However, the partner is not allowed to resell to the customer."), false, false));
                    doc.Body.Add(para);

                    para = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S407", "Reseller Partner")  + " ",
                        HorizontalAlignmentType.Left, false, true);
                    para.Add(OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S408", "- Partner that is similar to a syndication partner, except that the partner doesn’t have exclusive access to a tenant. In the syndication case, the customer cannot buy additional direct subscriptions from Microsoft or from other partners."), false, false));
                    doc.Body.Add(para);
                }

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //13.0 Groups
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S14", "Groups"));

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                // Two explanatory paragraphs separated by an empty one precede the Groups
                // subsections.
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S53", "Groups are used for various purposes in the Microsoft Cloud, including mail distribution groups, security groups, and Microsoft Teams. Groups that have the Mail Enabled property active can be emailed internally and externally depending on the visibility. Traditional Active Directory groups can be mapped to Azure AD groups by looking at the Mail Enabled and Security Enabled settings. Security groups will have Mail Enabled set to No and Security Enabled set to Yes. Mail Enabled security groups will have Mail Enabled set to Yes and Security Enabled set to Yes. Distribution groups have Mail Enabled set to Yes and Security Enabled set to No."));
                OfficeWordAPIUtil.AddEmptyParaNew(doc);
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S54", "The list of groups should be reviewed on a periodic basis to ensure settings and visibility are configured properly, as well as to reduce the number of groups to the minimum necessary to avoid security risks."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //13.1 Cloud Only
                AddH2Real(doc, NumDots(numberedColumn, subcounter) + IL8N.IL8NHelper._getstring(category, "S15", "Cloud Only"));
                // subcounter now 2 for the next subheading. numberedColumn was not advanced after
                // the Groups heading, so both subheadings carry 13, matching the Groups entry in
                // the contents.
                subcounter++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> groupDisplayNames = new Dictionary<string, string>();
                // Cloud-only group columns, including the self-service password reset flag, filled
                // and read in the same order.
                Dictionary<string, string> groupMails = new Dictionary<string, string>();
                Dictionary<string, string> groupMailEnableds = new Dictionary<string, string>();
                Dictionary<string, string> groupSecurityEnableds = new Dictionary<string, string>();
                Dictionary<string, string> groupObjectIds = new Dictionary<string, string>();
                Dictionary<string, string> groupSelfServedPasswordResetEnabled = new Dictionary<string, string>();


                MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(data, 
                                                                    ref groupDisplayNames, 
                                                                    ref groupMails, 
                                                                    ref groupMailEnableds, 
                                                                    ref groupSecurityEnableds, 
                                                                    ref groupObjectIds,
                                                                    ref groupSelfServedPasswordResetEnabled);

                var cloudOnlyGroupTable = MicrosoftCloudReportHelperNA.GetGroupsCloudOnlyTable( doc, 
                                                                                                groupDisplayNames, 
                                                                                                groupMails, 
                                                                                                groupMailEnableds, 
                                                                                                groupSecurityEnableds, 
                                                                                                groupObjectIds,
                                                                                                groupSelfServedPasswordResetEnabled);
                // The not-available text for each Groups subsection uses the word unavailable,
                // keyed separately from the other sections.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                cloudOnlyGroupTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S56", "Cloud Only Groups Table is unavailable."));

                //13.2 On Premise Synced
                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                // Numbered with numberedColumn 13 and subcounter 2, giving "13.2 - On Premise
                // Synced", the same text as the second subsection link in the contents.
                AddH2Real(doc, NumDots(numberedColumn, subcounter) + IL8N.IL8NHelper._getstring(category, "S16", "On Premise Synced"));
                // The top-level counter advances only here, after both subsections, taking it to
                // 14 for Users.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> groupPremiseSyncDisplayName = new Dictionary<string, string>();
                // Ten on-premise group columns; GetGroupsOnPremiseSyncTable also receives the
                // report style and the raw data in addition to these.
                Dictionary<string, string> groupPremiseSyncMail = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncMailEnabled = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncSecurityEnably = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncObjectId = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncOnPremiseLastSyncDateTime = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncOnPremiseDomain = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncOnPremiseNetBiosName = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncOnPremiseSAMAccountName = new Dictionary<string, string>();
                Dictionary<string, string> groupPremiseSyncOnPremiseDistinguishedName = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(  data, 
                                                                        ref groupPremiseSyncDisplayName, 
                                                                        ref groupPremiseSyncMail, 
                                                                        ref groupPremiseSyncMailEnabled, 
                                                                        ref groupPremiseSyncSecurityEnably, 
                                                                        ref groupPremiseSyncObjectId,
                                                                        ref groupPremiseSyncOnPremiseLastSyncDateTime,
                                                                        ref groupPremiseSyncOnPremiseDomain,
                                                                        ref groupPremiseSyncOnPremiseNetBiosName,
                                                                        ref groupPremiseSyncOnPremiseSAMAccountName,
                                                                        ref groupPremiseSyncOnPremiseDistinguishedName);

                var onpremisesyncgrouptable = MicrosoftCloudReportHelperNA.GetGroupsOnPremiseSyncTable( reportStyle,
                                                                                                        data, 
                                                                                                        doc, 
                                                                                                        groupPremiseSyncDisplayName, 
                                                                                                        groupPremiseSyncMail, 
                                                                                                        groupPremiseSyncMailEnabled, 
                                                                                                        groupPremiseSyncSecurityEnably, 
                                                                                                        groupPremiseSyncObjectId,
                                                                                                        groupPremiseSyncOnPremiseLastSyncDateTime,
                                                                                                        groupPremiseSyncOnPremiseDomain,
                                                                                                        groupPremiseSyncOnPremiseNetBiosName,
                                                                                                        groupPremiseSyncOnPremiseSAMAccountName,
                                                                                                        groupPremiseSyncOnPremiseDistinguishedName);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                onpremisesyncgrouptable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S58", "On Premise Synced Groups Table is unavailable."));

                //reset subcounter
                subcounter = 1;
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //14.0 Users
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S17", "Users"));
                // Counter advances to 15 for Devices.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S60", "Users represent the base level accounts in Azure AD. Users are typically associated with people, but may be used for shared accounts, emails accounts, and users required for application access. The management of users to the minimum necessary is crucial to the security of any environment. The user list should be reviewed periodically to ensure that no terminated users or unnecessary accounts are still active in the list of users."));
                OfficeWordAPIUtil.AddEmptyParaNew(doc);
                // Three italic notes qualify the MFA and last-login details of the users table,
                // each separated by an empty paragraph.
                AddParaItalics(doc, IL8N.IL8NHelper._getstring(category, "S411", "Users shown having MFA Enabled may be different from amounts reported by Microsoft because of differences in calculations."));
                OfficeWordAPIUtil.AddEmptyParaNew(doc);
                AddParaItalics(doc, IL8N.IL8NHelper._getstring(category, "S419", "Last login date based on data collected and synced with Microsoft. Logins within the last 24 hours may not have synced prior to scan."));
                OfficeWordAPIUtil.AddEmptyParaNew(doc);
                AddParaItalics(doc, IL8N.IL8NHelper._getstring(category, "S448", "Premium subscription to Azure Active Directory required to retrieve additional user data including MFA enabled/disabled and Last Login details."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> userDisplayName = new Dictionary<string, string>();
                // User columns; userLoginDateInfos holds a login-date object per key and also
                // feeds the threshold check below, and userNotLicensed holds one flag per key.
                Dictionary<string, string> userMail = new Dictionary<string, string>();
                Dictionary<string, string> userMobilePhone = new Dictionary<string, string>();
                Dictionary<string, string> userUserType = new Dictionary<string, string>();
                Dictionary<string, string> userObjectId = new Dictionary<string, string>();
                Dictionary<string, string> userDirectorySynced = new Dictionary<string, string>();
                Dictionary<string, MicrosoftCloudLoginDate> userLoginDateInfos = new Dictionary<string, MicrosoftCloudLoginDate>();
                Dictionary<string, bool> userNotLicensed = new Dictionary<string, bool>();

                MicrosoftCloudReportHelperNA.PopulateUsersTable(data, 
                                            ref userDisplayName, 
                                            ref userMail, 
                                            ref userMobilePhone, 
                                            ref userUserType, 
                                            ref userObjectId, 
                                            ref userDirectorySynced, 
                                            ref userLoginDateInfos,
                                            ref userNotLicensed);

                //retrieve admin roles names from data and user ids
                HashSet<String> AdminRoleNames = new HashSet<string>();
                HashSet<string> AdminUserIds = new HashSet<string>();
                // GetAdminUserIds fills both sets by reference and reports whether it succeeded.
                bool GotAdmins = MicrosoftCloudReportHelperNA.GetAdminUserIds(data, ref AdminRoleNames, ref AdminUserIds);
                if (!GotAdmins)
                {
                    // On failure both sets become null rather than staying empty, so GetUsersTable
                    // can tell missing admin data (null) from a tenant with no admins (empty
                    // sets).
                    AdminRoleNames = null;
                    AdminUserIds = null;
                }

                //grab MFA user ids
                HashSet<string> MFAUserIds = MicrosoftCloudReportHelperNA.GetMFAUserIds(data);

                //find login threshold date
                DateTime dateLimit = data.runDate - TimeSpan.FromDays(30);

                //determine dictionary of each user with whether their last login is before the login threshold
                Dictionary<string, bool> UserLoggedInUserIdCheck = userLoginDateInfos.ToDictionary(k => k.Key, v => v.Value.LoginDate < dateLimit);

                // Before this call, MFA user ids are read from data, and each login-date key is
                // mapped to true when its login date is strictly earlier than runDate minus 30
                // days. A login 31 days before runDate maps to true; one exactly 30 days before
                // maps to false, as the comparison is strict. GetUsersTable receives those flags
                // with reportStyle.DateFormat, the admin sets and the licence flags.
                var userTable = MicrosoftCloudReportHelperNA.GetUsersTable(  reportStyle,
                                                                            doc, 
                                                                            reportStyle.DateFormat,
                                                                            userDisplayName, 
                                                                            userMail, 
                                                                            userMobilePhone, 
                                                                            userUserType, 
                                                                            userObjectId, 
                                                                            userDirectorySynced, 
                                                                            userLoginDateInfos,
                                                                            UserLoggedInUserIdCheck,
                                                                            AdminRoleNames,
                                                                            MFAUserIds,
                                                                            AdminUserIds,
                                                                            userNotLicensed);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                userTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S61", "Users Table is not available."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //15.0 Devices
                AddH1(doc, NumDots(numberedColumn, -1, -1) + IL8N.IL8NHelper._getstring(category, "S18", "Devices"));
                // Counter advances to 16; no heading follows, so this last value is not shown.
                numberedColumn++;

                OfficeWordAPIUtil.AddEmptyParaNew(doc);

                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S63", "The following list of devices have been registered directly with Azure AD. Please note that some devices may be registered with on premise Active Directory environments and may not appear in the list of Azure AD devices.  Devices must be registered by the device owner, who themselves must be an Azure AD user."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                //--Table Info
                Dictionary<string, string> deviceNames = new Dictionary<string, string>();
                // Nine device columns, filled by PopulateDevicesTable and read by GetDevicesTable
                // in the same order.
                Dictionary<string, string> deviceManufacturerModels = new Dictionary<string, string>();
                Dictionary<string, string> deviceSerialNumbers = new Dictionary<string, string>();
                Dictionary<string, string> deviceLastSignIns = new Dictionary<string, string>();
                Dictionary<string, string> deviceOSVersions = new Dictionary<string, string>();
                Dictionary<string, string> deviceOSTypes = new Dictionary<string, string>();
                Dictionary<string, string> deviceManagementApps = new Dictionary<string, string>();
                Dictionary<string, string> deviceMDMStatuses = new Dictionary<string, string>();
                Dictionary<string, string> deviceIds = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateDevicesTable(data, 
                                            ref deviceNames, 
                                            ref deviceManufacturerModels, 
                                            ref deviceSerialNumbers, 
                                            ref deviceLastSignIns, 
                                            ref deviceOSVersions, 
                                            ref deviceOSTypes, 
                                            ref deviceManagementApps,
                                            ref deviceMDMStatuses,
                                            ref deviceIds);

                // Like the premise-sync, on-premise groups and users tables, the devices table
                // also receives the report style.
                var deviceTable = MicrosoftCloudReportHelperNA.GetDevicesTable(  reportStyle,
                                                                                doc, 
                                                                                deviceNames, 
                                                                                deviceManufacturerModels, 
                                                                                deviceSerialNumbers, 
                                                                                deviceLastSignIns, 
                                                                                deviceOSVersions, 
                                                                                deviceOSTypes, 
                                                                                deviceManagementApps,
                                                                                deviceMDMStatuses,
                                                                                deviceIds);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(  doc, 
                                                                                deviceTable, 
                                                                                IL8N.IL8NHelper._getstring(category, "S64", "Devices Table is not available."));

                // Trailing page breaks or empty paragraphs are trimmed only after the last table,
                // and the document then reaches outStream in a single Save call; nothing is
                // written to the stream before that point.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                //FINISHED
                doc.Save(outStream);
            }
            catch(Exception e)
            {
                // The exception is logged and not rethrown, so the caller returns normally; with a
                // MemoryStream the only sign of failure is missing output.
                ReportLogger.Log("Error generating document: " + e);
            }
            // Runs after normal completion and after any exception the catch has logged, putting
            // the caller's culture back on the thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = SavedCultureInfo;
        }



        /// <summary>
        /// Per-call state carrier: GenerateAssessmentDocumentBytes creates it and
        /// GenerateAssessmentDocument fills in the style.
        /// </summary>
        public class AzureADAssessmentVariables
        {
            /// <summary>
            /// Assigned from the reportStyle argument, so it refers to the caller's own style
            /// object and changes made through it are visible to the caller.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Optional custom template; stays null when the caller supplies none.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }


//--------------------------Miscellaneous/Helper Methods-------------------

        public static void TableOfContents(WordDocument doc, List<List<string>> azureAdTitles)
         {
            // The contents heading uses the Heading 1 style but gets no bookmark, unlike section
            // headings added through AddH1.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // count numbers top-level entries from 1 and advances once per inner list; count2
            // restarts at 1 for each entry and advances only on subsection titles. For the
            // thirteenth entry this yields "13 - Groups", "13.1 - Cloud Only" and "13.2 - On
            // Premise Synced".
            int count = 1;
            foreach(List<String> str in azureAdTitles)
            {
                int count2 = 1;
                for(int i = 0; i < str.Count; i++)
                {
                    // The first string of each inner list becomes a top-level link at indent 0; an
                    // empty inner list adds no link but still uses up a number.
                    if(i == 0)
                        AddBookmarkHyperlink(doc, "", NumDots(count) + str[i], 0);
                    else
                    {
                        // Subsection links use indent 1 and the two-level number built from the
                        // entry and subsection counters.
                        AddBookmarkHyperlink(doc, "", NumDots(count, count2) + str[i], 1);
                        count2++;
                    }
                }
                count++;
            }

            // Page break after the last link so the first section starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

         //Adds numbers to front of headers
         public static string NumDots(int count, int count2 = -1, int count3 = -1 )
         {
             // Builds the prefix from up to three levels; a level is appended only when it is
             // greater than -1, so any negative value omits it while 0 is kept. NumDots(3) gives
             // "3 - ", NumDots(13, 2) gives "13.2 - ", NumDots(1, 2, 3) gives "1.2.3 - ", and
             // NumDots(4, -1, 5) gives "4.5 - ".
             string result = "" + count;
             if(count2 > -1)
                result += "." + count2;
            if(count3 > -1)
                result += "." + count3;

            // The separator is part of the text the bookmark id is computed from, so headings and
            // contents links must both take their numbers from this method to match.
            result += " - ";

            return result;
         }

        /// <summary>
        /// Adds a bookmark computed from the text, then a bold italic paragraph showing that same
        /// text, so a link built from identical text can reach it.
        /// </summary>
        public static void AddParaBoldItalicsBM(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParaBoldItalics(doc, text);
        }

        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            // The fourth and fifth arguments are bold and italic; AddParaItalics passes false,
            // true for italic only.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true);
        }

        /// <summary>
        /// Heading 1 paragraph preceded by its bookmark; every top-level section heading in the
        /// report goes through here.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            // The id is computed from the full heading text, numbering included, so a contents
            // link reaches this heading only when its text is identical.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Heading 1 with bookmark, followed by one empty paragraph.
        /// </summary>
        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        //with BM ID
        public static void AddH2(WordDocument doc, string text)
        {
            // Applies the Heading 3 style after adding a bookmark; AddH2Real is the variant that
            // applies Heading 2.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Bookmarked Heading 3 paragraph followed by one empty paragraph.
        /// </summary>
        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            // Two runs in one paragraph, the first bold and the second with default formatting, so
            // a bold label and normal text share a line.
            Paragraph paragraph = new Paragraph();
            var dr = new Run(boldtext);
            dr.Bold = Independentsoft.Office.ExtendedBoolean.True;
            paragraph.Add(dr);
            paragraph.Add(new Run(normaltext));
            doc.Body.Add(paragraph);
        }

        //With EmptyPara Return
        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Bookmarked from its text like the headings, so a link built from the same text can
        /// target this highlighted paragraph.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
             // Behaves exactly like AddBorderParagraph; it only forwards the call.
             AddBorderParagraph(doc, text);
        }

        //With Indent
        public static void AddPara25(WordDocument doc, string text)
        {
            // The last argument, 360, is the indent value; AddPara50 and AddPara100 pass 720 and
            // 1440, twice and four times as much.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        //Bullet points
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Indentation();
            // Word measures indentation in twentieths of a point, so 360 is a quarter inch.
            paragraph.Indentation.Left = 360;
            // The bullet run is added before the text run, so the marker precedes the text on the
            // same indented line.
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));
            doc.Body.Add(paragraph);
        }

        //With EmptyPara Return
        public static void AddPara25Return(WordDocument doc, string text)
        {
            // Quarter-inch indented paragraph followed by one empty paragraph.
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        //With EmptyPara Return
        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        //AddPara25s
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            // Each string becomes its own indented paragraph followed by an empty one; an empty
            // list adds nothing.
            foreach(String str in text)
                AddPara25Return(doc, str);
        }

        //AddPara25s
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            // Same as AddPara25s but each entry gets a bullet run before its text.
            foreach(String str in text)
                AddPara25BulletReturn(doc, str);
        }

        //With Indent
        public static void AddPara50(WordDocument doc, string text)
        {
            // Indent value 720, double that of AddPara25.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }

        //With EmptyPara Return
        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        //AddPara50s
        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            // One indented paragraph plus an empty paragraph per string, in list order.
            foreach(String str in text)
                AddPara50Return(doc, str);
        }

        //With Indent
        public static void AddPara100(WordDocument doc, string text)
        {
            // Indent value 1440, four times that of AddPara25.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 1440);
        }

        //With EmptyPara Return
        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        //AddPara100s
        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            // One indented paragraph plus an empty paragraph per string, in list order.
            foreach(String str in text)
                AddPara100Return(doc, str);
        }

        //Normal. OfficWordAPIUtil
        public static void AddPara(WordDocument doc, string text)
        {
            // Default formatting from OfficeWordAPIUtil.AddParagraph; the explanatory text of
            // every section in the report goes through here.
            OfficeWordAPIUtil.AddParagraph(doc, text);
        }

        public static void AddParaReturn(WordDocument doc, string text)
        {
            // Calls OfficeWordAPIUtil directly with the same default formatting as AddPara, then
            // adds one empty paragraph.
            OfficeWordAPIUtil.AddParagraph(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            // false, true means not bold, italic; used for the notes in the Users section.
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true);
        }

        public static void AddParaRedBold(WordDocument doc, string text)
        {
            // Red color comes from AddParagraphRed, not from the static redRunContentColor that
            // RedBoldOn assigns.
            OfficeWordAPIUtil.AddParagraphRed(doc, text, bold: true);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            // Bold is set through the named bold parameter, leaving the other formatting at its
            // defaults.
            OfficeWordAPIUtil.AddParagraph(doc, text, bold: true);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            // Combines the red paragraph with both bold and underline through named arguments.
            OfficeWordAPIUtil.AddParagraphRed(doc, text, bold: true, underline: true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            // Underline set through the named parameter; alignment and other flags keep their
            // defaults.
            OfficeWordAPIUtil.AddParagraph(doc, text, underline: true);
        }

        //With EmptyPara Return
        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            // Underlined paragraph followed by one empty paragraph.
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        //Empty Para
        public static void AddEmptyPara(WordDocument doc)
        {
            // Calls AddEmptyParagraph with only the document, without the extra argument
            // TableOfContents passes.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        //Redbold is on
        public static Run RedBoldOn(Run theRun)
        {
            // Changes the given run in place and returns the same instance so calls can be
            // chained, e.g. UnderlineOn(RedBoldOn(run)).
            theRun.Color = redRunContentColor;
            theRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            return theRun;
        }

        //Underline is on
        public static Run UnderlineOn(Run theRun)
        {
            // Assigns the shared singleUnderline, so every underlined run references the same
            // object; returns the run for chaining.
            theRun.Underline = singleUnderline;
            return theRun;
        }

        //AddBorderParagraph
        public static Paragraph CreateBorderParagraph(string text)
        {
            // Builds a standalone highlighted paragraph: one bold run, a text color set through
            // OfficeWordAPIUtil, a clear shading pattern with a fixed RGB background, and spacing
            // before and after. It is returned without being added to a document, so
            // AddBorderParagraph adds it to the body itself.
            Paragraph paragraph = new Paragraph();
            var dr = new Run(text);
            dr.Bold = Independentsoft.Office.ExtendedBoolean.True;
            paragraph.Add(dr);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            var pattern = ShadingPattern.Clear;
            // With the clear pattern the shading shows only its background color, with no pattern
            // drawn over it.
            var shadingClear = new Shading(pattern);
            shadingClear.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shadingClear;
            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 120; // equal to  8 pt spacing
            paragraph.Spacing.After = 240; //  equal to  12 pt spacing
            return paragraph;
        }

        //Bookmark Hyperlink
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            // The bookmark id comes from the visible link text, the same way AddBM derives it from
            // heading text, so link and target meet only when the strings are equal; nonBMText is
            // passed through as is, and TableOfContents always passes an empty string.
            string bookmarkid = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkid, hyperlinkText, nonBMText, doc, indent);
        }

        //To make Hyperlink
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            // Adds only the bookmark marker; the text is used to compute the id and is not itself
            // written to the document.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

        public static void AddH2Real(WordDocument doc, string text)
        {
            // Bookmark first, then the Heading 2 paragraph; used for the Groups subsections so
            // their contents links resolve.
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            // Same Heading 2 style as AddH2Real but with no bookmark, so no contents link can
            // target it.
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        public static void AddBlueTitle(WordDocument doc, string text)
        {
            // Heading 3 without a bookmark, the unbookmarked counterpart of AddH2.
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }
    }
}
