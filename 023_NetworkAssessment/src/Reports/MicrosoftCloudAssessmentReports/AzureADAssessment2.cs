/*
 * Builds a landscape Word report on an Azure AD tenant, with a cover, a linked table of contents,
 * an overview, and one numbered section per area such as organization, domains, applications,
 * groups, users, guest users and devices, followed by infrastructure sections.
 * GenerateAssessmentDocumentBytes sets up culture, styles, headers and the cover, then calls
 * GetAzureAdTitles and TableOfContents before AzureAdTables writes the body. Hyperlink targets
 * come from the numbered heading text via SurveyResults.GetBookmarkId, so the title list and the
 * body must stay in the same order and numbering. A per-run AzureADAssessmentVariables object
 * carries the style and a bookmark map from section to section, and the map is handed to the
 * PageChunkManager after the last chunk is saved. AzureAdTablesFullDetailReport writes a similar
 * set of sections one level deeper, as subsections under a section number that the caller
 * supplies.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Report builder for the Azure AD assessment. Its methods share no mutable instance state
    /// apart from the public formatting fields below; each run's state travels in an
    /// AzureADAssessmentVariables object passed by parameter.
    /// </summary>
    public class AzureADAssessment2
    {
        #region PrivateMembers

        /// <summary>
        /// Per-run state that GenerateAssessmentDocumentBytes creates and passes to the section
        /// writers, so two runs on the same builder instance do not share bookmark maps or style
        /// references.
        /// </summary>
        public class AzureADAssessmentVariables
        {
            /// <summary>
            /// The same object as the reportStyle argument, not a copy, so the landscape and
            /// header-padding changes made through this field also apply to the reportStyle that is
            /// passed on directly to the table builders.
            /// </summary>
            public NetworkAssessment.style.IReportStyle _reportStyle;
            /// <summary>
            /// Bookmark map that every OutputTableOrNotAvailableMessageMultiOrSingle and AddH2Real
            /// call receives. It starts empty for each run and is read only once, after the last
            /// chunk is saved, by OverWriteFirstDocxWithCorrectOtherFileBookmarks.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
            /// <summary>
            /// Holds the optional template passed to GenerateAssessmentDocumentBytes, and stays
            /// null when the caller supplies none.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Public formatting objects created once per builder instance. Both Run fields hold a
        /// single period as their text and differ only in their names.
        /// </summary>
        public RunContentColor redRunContentColor = new RunContentColor();
        public Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public Run periodRun = new Run(".");
        public Run periodRedBoldRun = new Run(".");

        #endregion

        #region Constants

        /// <summary>
        /// Resource category passed as the first argument to every IL8NHelper._getstring call in
        /// this class, so each localized string is looked up by this category together with its
        /// S-key, and the English literal serves as the default.
        /// </summary>
        public const string category = "Microsoft Cloud";
        /// <summary>
        /// Public compile-time constant. Because it is const, callers in other assemblies copy its
        /// value into their own code when they are compiled.
        /// </summary>
        public const bool OUTPUT_GUEST_USERS = true;

        #endregion

        #region WordDocument

        /// <summary>
        /// Entry point that writes the whole report into the page chunk manager. The steps run in a
        /// fixed order: culture, page setup, styles, headers and footers, cover, table of contents,
        /// overview, sections, trailing cleanup, save, and bookmark fix-up. Any exception is logged
        /// and not rethrown, so a failed run leaves only a log entry for the caller. The thread
        /// culture is restored after the try/catch in both the success and the failure case.
        /// </summary>
        public void GenerateAssessmentDocumentBytes(
            Issue.ReportParameterCollection reportParameterCollection,
            ReportTheme theme,
            IReportStyle reportStyle,
            PageChunkManager pcm,
            CloudData data,
            AzureData azureData,
            List<Survey.Model.Survey> currentSurveys,
            string[] savedServices,
            CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh state object for each call keeps the bookmark map from one run out of the
            // next.
            AzureADAssessmentVariables azureADAssessmentVariables = new AzureADAssessmentVariables();
            azureADAssessmentVariables.customReportTemplate = passedCustomReportTemplate;

            // The caller's culture is captured before it changes so that it can be put back at the
            // end, because the culture is set on the shared current thread.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

            azureADAssessmentVariables._reportStyle = reportStyle;
            try
            {
                //Set the thread's culture, so printed output matches target destination
                if (string.IsNullOrEmpty(data.culture))
                {
                    // With no culture stored in the data, dates and numbers are formatted in
                    // en-US. An unrecognized name in data.culture makes the CultureInfo
                    // constructor throw, which the catch below logs, and then no document is
                    // saved.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
                }

                // These settings change the caller's style object and persist after the method
                // returns, since _reportStyle and reportStyle are the same reference.
                azureADAssessmentVariables._reportStyle.IsLandscape = true;
                azureADAssessmentVariables._reportStyle.HeaderPadding = 80;
                // A ChartsAndGraphs instance is created from the theme here. The OfficeWordAPIUtil
                // instance is built from the same theme, while the calls below use its static
                // members.
                OfficeWordAPIUtil opw = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // The shared static margins are combined with the style's landscape page size to
                // form the single section that governs every page of this document.
                PageMargins pgMargins = OfficeWordAPIUtil.Margins;

                var section = new Section { PageMargins = pgMargins };

                section.PageSize = azureADAssessmentVariables._reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;

                // The style definitions are replaced before any paragraph is added, so headings
                // such as "Heading 1" used later resolve against this set.
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();

                // reportName and coverSectionTitle use the same key S1, while sectionTitle and
                // cloudSubscriptionString use S2. The header receives the pair in S1/S2 order, and
                // the cover receives it in S2/S1 order.
                string reportName = IL8NHelper._getstring(category, "S1", "Azure AD Assessment");
                string sectionTitle = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string coverSectionTitle = IL8NHelper._getstring(category, "S1", "Azure AD Assessment");

                string cloudSubscriptionString = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // The modernized header and footer call also receives the theme and style, while
                // the older call receives only the document and the two titles.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    azureADAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, sectionTitle, reportStyle, theme);
                }
                else
                {
                    azureADAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, reportName, sectionTitle);
                }

                // The cover table reads ReportName, so this list must be assigned before
                // AddCoverTable runs. Its order is the subscription title first and then the
                // report title.
                azureADAssessmentVariables._reportStyle.ReportName = new List<string>() { cloudSubscriptionString, coverSectionTitle };
                azureADAssessmentVariables._reportStyle.AddCoverTable(doc);


                // The page break ends the cover page, so the table of contents starts on a new
                // page. TableOfContents adds its own break after the last entry.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                // The title list is built before any body section so that TOC numbering follows
                // list position. The body in AzureAdTables must emit its sections in the same
                // order for the hyperlinks to resolve.
                List<List<string>> azureAdTitles = GetAzureAdTitles();
                TableOfContents(ref doc, pcm, azureAdTitles);

                // count is the top-level section number shared with AzureAdTables by ref, and
                // subCount is the second-level number. Both start at 1 to line up with the TOC,
                // which also starts counting at 1.
                int count = 1;
                int subCount = 1;

                // The Overview heading gets number 1 ("1 - Overview"), and count is advanced by
                // hand here because AddH1 does not take count. The first section in AzureAdTables
                // therefore starts at 2.
                AddH1(ref doc, NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview")); count++;
                OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                AddPara(ref doc, IL8NHelper._getstring(category, "S20", "This report provides an assessment of the Azure Active Directory environment, including cross application configurations along with users and groups. The Azure AD forms the basis of access control and global configuration for the Microsoft Cloud. In some cases, Azure AD is used in conjunction with on-premise Active Directory in a hybrid configuration.  This report documents the various configuration settings and entities for audit purposes and can be used as point in time documentation for disaster recovery purposes."));

                // Every remaining section is written here, and count and subCount are updated in
                // place by ref.
                AzureAdTables(ref doc, pcm, reportStyle, data, azureData, currentSurveys, savedServices, azureADAssessmentVariables, ref count, ref subCount, reportParameterCollection); 

                // Page breaks or blank lines left at the end by the last section are removed
                // before saving, so the report does not end on an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // The document built in memory is saved as the final chunk. The bookmark fix-up
                // that follows works on files that the chunk manager has already written.
                pcm.SaveChunk(doc);

                // The bookmark map is applied only after every chunk exists, so targets recorded
                // in any section can be matched across the separate chunk files.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(azureADAssessmentVariables.bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // The error is logged and swallowed. Culture restoration below still runs, and no
                // exception reaches the caller.
                ReportLogger.Log("Error generating document: " + e);
            }

            // This runs whether or not the try block failed, so the thread returns to the culture
            // the caller had on entry.
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }
        /// <summary>
        /// Returns one inner list per top-level TOC entry: the first string is the section title
        /// and any further strings are its subsections. The TOC numbers each entry by its position,
        /// so entry n gets number n and its k-th subsection gets "n.k". Overview is 1, Groups is 13
        /// with 13.1 Cloud Only and 13.2 On Premise Synced, Users is 14, Guest Users is 15, Devices
        /// is 16, and infrastructure titles follow from 17.
        /// </summary>
        public List<List<string>> GetAzureAdTitles()
        {
            // The order here mirrors the section order in AzureAdTables, and the key for each
            // title matches the key used in the body heading, so the numbered text hashed for each
            // bookmark comes out identical.
            var titles = new List<List<string>>
            {
                new List<string> { IL8NHelper._getstring(category, "S3", "Overview")},
                new List<string> { IL8NHelper._getstring(category, "S4", "Organization")},
                new List<string> { IL8NHelper._getstring(category, "S5", "Domains")},
                new List<string> { IL8NHelper._getstring(category, "S6", "Supported Services")},
                new List<string> { IL8NHelper._getstring(category, "S7", "On Premise Sync")},
                new List<string> { IL8NHelper._getstring(category, "S8", "Applications")},
                new List<string> { IL8NHelper._getstring(category, "S9", "Web URLs")},
                new List<string> { IL8NHelper._getstring(category, "S10", "Organization Contacts")},
                new List<string> { IL8NHelper._getstring(category, "S11", "Proxy Addresses")},
                new List<string> { IL8NHelper._getstring(category, "S12", "Service Plans")},
                new List<string> { IL8NHelper._getstring(category, "S13", "Subscribed SKUs")},
                new List<string> { IL8NHelper._getstring(category, "S396", "Partner Relationships")},
                new List<string> { IL8NHelper._getstring(category, "S14", "Groups"), IL8NHelper._getstring(category, "S15", "Cloud Only"), IL8NHelper._getstring(category, "S16", "On Premise Synced")},
                new List<string> { IL8NHelper._getstring(category, "S17", "Users")}
            };

            List<string> guestUsersSectionTitlesAndSubsectionTitles;
            // This local is set to true and never changed, so the Guest Users entry is always
            // added.
            bool showGuestUsersSectionInAzureAdAssessment = true;
            if (showGuestUsersSectionInAzureAdAssessment)
            {
                // Needs to go between Users and Devices
                guestUsersSectionTitlesAndSubsectionTitles = new List<string>
                {
                    IL8NHelper._getstring(category, "S501", "Guest Users")
                };
                titles.Add(guestUsersSectionTitlesAndSubsectionTitles);
            }

            // Devices is appended after Guest Users, which keeps it one number above Guest Users,
            // as in the body.
            List<string> devicesSectionTitlesAndSubsections = new List<string>
            {
                IL8NHelper._getstring(category, "S18", "Devices")
            };
            titles.Add(devicesSectionTitlesAndSubsections);

            // Each infrastructure title becomes its own top-level entry with no subsections,
            // numbered after Devices. These must match what
            // AzureAdDocxInfrastructureSectionsModernizedNonmodernizedSupported writes at the end
            // of AzureAdTables, which continues from the same count.
            var infrastructureTitles = MicrosoftAzureReportHelperNA.GetAzureInfrastructureSectionTitles();
            foreach(string infrastructureTitle in infrastructureTitles)
            {
                var titleLst = new List<string> { infrastructureTitle };
                titles.Add(titleLst);
            }

            // The returned list is built fresh on every call, so callers may change it without
            // affecting later reports.
            return titles;
        }
        /// <summary>
        /// Writes sections 2 onward of the standard report. Each block fills local dictionaries
        /// through a Populate helper, builds a Table from them, and passes the table, a numbered
        /// title, an intro text and a fallback message to
        /// OutputTableOrNotAvailableMessageMultiOrSingle, which receives count by ref. The
        /// top-level blocks here use NumDots(count) with no manual increment, while the two Groups
        /// subsections adjust count and subCount themselves. Changing the order of blocks requires
        /// the same change in GetAzureAdTitles, or TOC links will point at headings with different
        /// numbers.
        /// </summary>
        public void AzureAdTables(ref WordDocument doc, PageChunkManager pcm, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, AzureData azureData, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureADAssessmentVariables azureADAssessmentVariables, ref int count, ref int subCount, Issue.ReportParameterCollection reportParameterCollection)
        {
            // The organization data is gathered as an ordered list of key/value pairs rather than
            // a dictionary, so the table rows keep the order the populate helper adds them in.
            List<KeyValuePair<string, string>> orgInfoKvp = new List<KeyValuePair<string, string>>();
            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(data, ref orgInfoKvp);
            Table orgInfoTable = MicrosoftCloudReportHelperNA.GetOrgInfoTable(orgInfoKvp);
            // This is the first call whose title uses the count left by the Overview step, so "2 -
            // Organization" lines up with the second TOC entry. Its fallback text is a literal
            // string, not a localized lookup.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S4", "Organization"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S22", "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. Below is a listing of the general contact information of the organization along with the configured technical notification email. Please ensure the information is accurate and up to date to avoid misdirected notices and delays in communication of key account and infrastructure issues."),
                orgInfoTable,
                "Organization Table is not available.",
                pcm,
                false, false);

            // Technical notification addresses follow directly under the organization table, as a
            // list or as an italic notice, and they do not get a section number of their own.
            List<string> technicalNotificationEmails = new List<string>();
            MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(data, ref technicalNotificationEmails);

            // An empty list, meaning the populate helper found no addresses, produces the italic
            // "not available" line instead of the heading and the mail list.
            if (technicalNotificationEmails.Count > 0)
            {
                OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                AddPara(ref doc, IL8NHelper._getstring(category, "S24", "Technical Notifications sent to:"));
                MicrosoftCloudReportHelperNA.GetTechNotificationsMailList(doc, technicalNotificationEmails);
            }
            else
            {
                OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                AddParaItalics(ref doc, IL8NHelper._getstring(category, "S449", "Technical Notifications data is not available."));
            }
   
            // Seven parallel dictionaries are filled in one call and then passed in the same order
            // to GetDomainsTable. The argument order in both calls must match the parameter lists
            // of the helpers.
            Dictionary<string, string> domain = new Dictionary<string, string>();
            Dictionary<string, string> domainName = new Dictionary<string, string>();
            Dictionary<string, string> domainAuth = new Dictionary<string, string>();
            Dictionary<string, string> domainIsDefault = new Dictionary<string, string>();
            Dictionary<string, string> domainIsRoot = new Dictionary<string, string>();
            Dictionary<string, string> domainIsShared = new Dictionary<string, string>();
            Dictionary<string, string> domainAdministrativeUnitIDs = new Dictionary<string, string>();

            MicrosoftCloudReportHelperNA.PopulateDomainsTableData(data, ref domain, ref domainName, ref domainAuth, ref domainIsDefault, ref domainIsRoot, ref domainIsShared,  ref domainAdministrativeUnitIDs);
            Table tblDomains = MicrosoftCloudReportHelperNA.GetDomainsTable(domain, domainName, domainAuth, domainIsDefault, domainIsRoot, domainIsShared, domainAdministrativeUnitIDs);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S5", "Domains"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S26", "The organization can support multiple domains both external and internal.  Domains are required to be verified before they can be actively used. Verification can be done through multiple techniques, including special external DNS records.  The primary default domain is highlighted in bold.  Authentication be managed directly by Azure AD or federated."),
                tblDomains,
                IL8NHelper._getstring(category, "S27", "Domains Table is not available."),
                pcm,
                false,
                false);

            // Each value in this dictionary is a list, so one domain can map to several supported
            // services in a single row.
            Dictionary<string, List<String>> supportedServicesDict = new Dictionary<string, List<String>>();
            MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(data, ref supportedServicesDict);
            Table tblSupportedServices = MicrosoftCloudReportHelperNA.GetSupportedServicesTable(supportedServicesDict);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S6", "Supported Services"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S29", "One or more services can be supported by the Azure AD environment per domain.  The table below lists all managed domains and the supported services. The most common supported service is Email, which allows the sending and receiving of emails both internally and externally."),
                tblSupportedServices,
                IL8NHelper._getstring(category, "S30", "Supported Services Table is not available."),
                pcm,
                false,
                false);

            Dictionary<string, string> onPremSync = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(data, ref onPremSync);
            // The issue detail is created with the 15-day sync issue type, so HasIssue checks only
            // that condition. Its result is passed to GetPremiseSyncTable to decide whether the
            // sync time is highlighted.
            MicrosoftCloudIssueDetail microsoftCloudIssueDetail = new MicrosoftCloudIssueDetail { IssueType = Issue.MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days };
            var tenantList = new List<string>();
            var managedDevicesIdList = new List<string>();
            // The tenant and managed-device lists are empty locals created only for this call, and
            // nothing later in this method reads them.
            bool hasMicrosoftCloudIssueType = Issue.HasIssue(reportParameterCollection, ref microsoftCloudIssueDetail, data, currentSurveys, tenantList, managedDevicesIdList);
            // The table builder also receives the document and style, unlike most builders here,
            // because it takes the issue flag and styling into account when it creates the table.
            Table tblPremiseSync = MicrosoftCloudReportHelperNA.GetPremiseSyncTable(reportStyle, doc, onPremSync, hasMicrosoftCloudIssueType);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S7", "On Premise Sync"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S32", "Some configurations of Azure AD involve on-premise domain controllers where settings from the cloud are synced to and from.  If On Premise Sync is enabled, the last time is documented here.  If the last sync time is greater than 15 days, it is highlighted in red, possibly indicating syncing issues or a misconfiguration and should be investigated."),
                tblPremiseSync,
                IL8NHelper._getstring(category, "S33", "On Premise Sync Table is not available."),
                pcm,
                false,
                false);

            Dictionary<string, string> applicationName = new Dictionary<string, string>();
            Dictionary<string, string> applicationAuthenticationType = new Dictionary<string, string>();
            Dictionary<string, string> applicationVisibility = new Dictionary<string, string>();
            Dictionary<string, string> applicationType = new Dictionary<string, string>();
            Dictionary<string, string> applicationState = new Dictionary<string, string>();
            Dictionary<string, string> applicationAssignments = new Dictionary<string, string>();
            Dictionary<string, string> applicationPublisher = new Dictionary<string, string>();
            Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> applicationInfo = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
            Dictionary<string, string> applicationSettingsType = new Dictionary<string, string>();
            // savedServices is passed into the applications lookup. In this path the call has no
            // trailing flag, unlike the full-detail path, which passes true.
            MicrosoftCloudReportHelperNA.PopulateApplicationsTable(data, savedServices, ref applicationName, ref applicationAuthenticationType, ref applicationVisibility, ref applicationType, ref applicationState, ref applicationAssignments, ref applicationPublisher, ref applicationInfo, ref applicationSettingsType);
            Table tblApplications = MicrosoftCloudReportHelperNA.GetApplicationsTable(applicationName, applicationAuthenticationType, applicationVisibility, applicationType, applicationState, applicationAssignments, applicationPublisher, applicationInfo, applicationSettingsType, reportStyle);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S8", "Applications"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S35", "Beyond standard Microsoft services, the Microsoft Cloud and Azure AD can support custom applications.  These applications become part of the Azure AD and may have direct access to certain resources that are part of the Microsoft Cloud infrastructure. It is important to periodically review applications to ensure that the minimum necessary are installed and configured properly."),
                tblApplications,
                IL8NHelper._getstring(category, "S36", "Applications Table is not available."),
                pcm,
                false,
                false);


            // Four dictionaries hold name, home page, logout and redirect values for the Web URLs
            // table, and GetWebUrlsTable reads them in that order.
            Dictionary<string, string> webUrlName = new Dictionary<string, string>();
            Dictionary<string, string> webUrlHomePageUrl = new Dictionary<string, string>();
            Dictionary<string, string> webUrlLogoutUrl = new Dictionary<string, string>();
            Dictionary<string, string> webUrlRedirectUris = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(data, ref webUrlName, ref webUrlHomePageUrl, ref webUrlLogoutUrl, ref webUrlRedirectUris);
            Table tblWebUrls = MicrosoftCloudReportHelperNA.GetWebUrlsTable(webUrlName, webUrlHomePageUrl, webUrlLogoutUrl, webUrlRedirectUris);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S9", "Web URLs"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S38", "Web URLs can be published by Azure AD for custom applications. Three primary URLs can be specified including a Home Page URL, Redirect URIs, and a Logout URL. These are typically configured by the administrator when installing the application. Periodic audits of Web URLs are highly recommended to avoid misconfiguration due to human error and to ensure malicious applications do not direct users to non-approved sites."),
                tblWebUrls,
                IL8NHelper._getstring(category, "S39", "Web URLs Table is not available."),
                pcm,
                false,
                false);


            // The organization contact data is split across five dictionaries that
            // GetOrgContactsTable reads back in the same order.
            Dictionary<string, string> organizationContactMail = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactObjectId = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactUserPrincipalName = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactMailProxyAddresses = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(data, ref organizationContactMail, ref organizationContactObjectId, ref organizationContactUserPrincipalName, ref organizationContactDisplayName, ref organizationContactMailProxyAddresses);
            Table tblOrganizationContacts = MicrosoftCloudReportHelperNA.GetOrgContactsTable(organizationContactMail, organizationContactObjectId, organizationContactUserPrincipalName, organizationContactDisplayName, organizationContactMailProxyAddresses);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S10", "Organization Contacts"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S41", "Organization contacts represent external email addresses that are managed and can be used in the Azure AD environment.  These entities exist alongside standard users and groups and are often seen globally.  It is important to ensure organization contacts are configured to the proper external email addresses and authorized."),
                tblOrganizationContacts,
                IL8NHelper._getstring(category, "S42", "Organization Contacts Table is not available."),
                pcm,
                false,
                false);

            Dictionary<string, string> proxyAddressGroupId = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupUserPrincipalName = new Dictionary<string, string>();
            // The proxy address table is built straight from the cloud data. The dictionaries
            // declared above it are not passed to this call.
            var tblProxyAddresses = MicrosoftCloudReportHelperNA.GetProxyAddressesTable(data);

            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S11", "Proxy Addresses"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S44", "The following table lists proxy addresses for various mail accounts. If Azure AD is being synchronized with an external Active Directory, a set of Azure AD settings govern whether the addresses are synchronized or not.  Proxy addresses can contain various address entry types including SMTP addresses, X500 addresses, SIP addresses, as well as others."),
                tblProxyAddresses,
                IL8NHelper._getstring(category, "S45", "Proxy Addresses Table is not available."),
                pcm,
                false,
                false);

            // Service plans are gathered as area, name and provisioning status, matching the three
            // parameters of GetServicePlansTable.
            Dictionary<string, string> servicePlansArea = new Dictionary<string, string>();
            Dictionary<string, string> servicePlansName = new Dictionary<string, string>();
            Dictionary<string, string> servicePlansProvisioningStatus = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateServicePlansTable(data, ref servicePlansArea, ref servicePlansName, ref servicePlansProvisioningStatus);
            Table tblServicePlans = MicrosoftCloudReportHelperNA.GetServicePlansTable(servicePlansArea, servicePlansName, servicePlansProvisioningStatus);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S12", "Service Plans"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S47", "The following table lists the various service plans available the organization and their provisioning status.  Plans can be applied to company, group, or user levels as indicated in the table below. Success indicates that the plan was properly provisioned and is available for use with the target entities. Please note that the availability of a plan does not mean the actual use of licenses of the plans."),
                tblServicePlans,
                IL8NHelper._getstring(category, "S48", "Service Plans Table is not available."),
                pcm,
                false,
                false);

            // Prepaid units are stored as a list per SKU, while the available-total value is kept
            // as a single string per SKU.
            Dictionary<string, string> subscribedSKUsDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsSkuPartNumber = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsEnabled = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsSuspended = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsWarning = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsConsumed = new Dictionary<string, string>();
            Dictionary<string, List<string>> subscribedSKUsPrepaidUnits = new Dictionary<string, List<string>>();
            Dictionary<string, string> subscribedSKUsPrepaidUnitsAvailableTotal = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(data, ref subscribedSKUsDisplayName, ref subscribedSKUsSkuPartNumber, ref subscribedSKUsEnabled, ref subscribedSKUsSuspended, ref subscribedSKUsWarning, ref subscribedSKUsConsumed, ref subscribedSKUsPrepaidUnits, ref subscribedSKUsPrepaidUnitsAvailableTotal);
            Table tblSubscribedSKUs = MicrosoftCloudReportHelperNA.GetSubscribedSKUsTable(subscribedSKUsDisplayName, subscribedSKUsSkuPartNumber, subscribedSKUsEnabled, subscribedSKUsSuspended, subscribedSKUsWarning, subscribedSKUsConsumed, subscribedSKUsPrepaidUnits, subscribedSKUsPrepaidUnitsAvailableTotal);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S13", "Subscribed SKUs"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S50", "The following table lists the Subscribed SKUs along with their current license consumption.  High consumption may be an indicator that additional licenses may be required in the near future."),
                tblSubscribedSKUs,
                IL8NHelper._getstring(category, "S51", "Subscribed SKUs Table is not available."),
                pcm,
                false,
                false);

            Dictionary<string, string> partnerRelationshipUID = new Dictionary<string, string>();
            Dictionary<string, string> partnerRelationshipDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> partnerRelationshipContractType = new Dictionary<string, string>();

            // The partner table is kept in a local because its contents also decide whether the
            // partner-type legend is written below it.
            MicrosoftCloudReportHelperNA.PopulatePartnerRelationshipTable(data, ref partnerRelationshipUID, ref partnerRelationshipDisplayName, ref partnerRelationshipContractType);
            Table tblPartnerRelationship = MicrosoftCloudReportHelperNA.GetPartnerRelationshipTable(partnerRelationshipUID, partnerRelationshipDisplayName, partnerRelationshipContractType);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S396", "Partner Relationships"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S397", "The following table lists the Partner Relationships along with their Contract Type. These partners could have permissions to manage the products and services for the organization. It is important to periodically review the Partner Relationships to ensure there is no unauthorized access by other companies."),
                tblPartnerRelationship,
                IL8NHelper._getstring(category, "S398", "Partner Relationship Table is not available."),
                pcm,
                false,
                false);

            // A null table skips the legend entirely, and so does a table whose Content has only
            // one element. The legend appears only when Content holds more than one element.
            if (tblPartnerRelationship != null)
            {
                if (tblPartnerRelationship.Content.Count > 1)
                {
                    OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                    OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

                    // Each legend line is a label paragraph with a trailing space, followed by a
                    // run that holds the description, so the label and the text share a single
                    // paragraph.
                    Paragraph item = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S403", "Syndication Partner") + " ", HorizontalAlignmentType.Left, false, true);

                    item.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S404", "- Partner that exclusively resells and manages O365 and Intune for this customer. They resell and support their customers."), false, false, false));
                    doc.Body.Add(item);

                    item = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S405", "Breadth Partner")  + " ", HorizontalAlignmentType.Left, false, true);

                    item.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S406", "- Partner has the ability to provide administrative support for this customer. However, the partner is not allowed to resell to the customer."), false, false, false));
                    doc.Body.Add(item);

                    item = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S407", "Reseller Partner") + " ", HorizontalAlignmentType.Left, false, true);

                    item.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S408", "- Partner that is similar to a syndication partner, except that the partner doesn't have exclusive access to a tenant. In the syndication case, the customer cannot buy additional direct subscriptions from Microsoft or from other partners."), false, false, false));
                    doc.Body.Add(item);

                }
            }

            // Groups is written by hand rather than through the output helper, because it is only
            // a parent heading with intro text. Its tables follow as numbered subsections.
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            // The Groups heading uses NumDots(count), and count is not advanced afterwards, so the
            // two subsections below share this number. If count is 13 here, the heading reads "13
            // - Groups" and the subsections read "13.1" and "13.2", matching GetAzureAdTitles.
            AddH1(ref doc, NumDots(count) + IL8NHelper._getstring(category, "S14", "Groups"));
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            AddPara(ref doc, IL8NHelper._getstring(category, "S53", "Groups are used for various purposes in the Microsoft Cloud, including mail distribution groups, security groups, and Microsoft Teams. Groups that have the Mail Enabled property active can be emailed internally and externally depending on the visibility. Traditional Active Directory groups can be mapped to Azure AD groups by looking at the Mail Enabled and Security Enabled settings. Security groups will have Mail Enabled set to No and Security Enabled set to Yes. Mail Enabled security groups will have Mail Enabled set to Yes and Security Enabled set to Yes. Distribution groups have Mail Enabled set to Yes and Security Enabled set to No."));
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            AddPara(ref doc, IL8NHelper._getstring(category, "S54", "The list of groups should be reviewed on a periodic basis to ensure settings and visibility are configured properly, as well as to reduce the number of groups to the minimum necessary to avoid security risks."));
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

            // The cloud-only group data lives in seven dictionaries that GetGroupsCloudOnlyTable
            // reads in the same order they are filled.
            Dictionary<string, string> groupsCloudOnlyGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyObjectId = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyVisibility = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyMemberCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyOwnerCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyProxyAddresses = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(data, ref groupsCloudOnlyGroupMail, ref groupsCloudOnlyObjectId, ref groupsCloudOnlyVisibility, ref groupsCloudOnlyMemberCount, ref groupsCloudOnlyOwnerCount, ref groupsCloudOnlyDisplayName, ref groupsCloudOnlyProxyAddresses);
            Table tblGroupsCloudOnly = MicrosoftCloudReportHelperNA.GetGroupsCloudOnlyTable(groupsCloudOnlyGroupMail, groupsCloudOnlyObjectId, groupsCloudOnlyVisibility, groupsCloudOnlyMemberCount, groupsCloudOnlyOwnerCount, groupsCloudOnlyDisplayName, groupsCloudOnlyProxyAddresses);

            // The subsection title is "count.subCount", with an empty intro string because the
            // Groups paragraphs above already describe both tables. The first boolean is true
            // here, while the top-level calls pass false.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S15", "Cloud Only"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                "",
                tblGroupsCloudOnly,
                IL8NHelper._getstring(category, "S56", "Cloud Only Groups Table is unavailable."),
                pcm,
                true, false);
            // Moving subCount from 1 to 2 gives the second group table the next sub-number.
            subCount++;
            count--;  // subsections share the parent section number
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

            // On-premise synced groups carry extra columns, such as last sync time and the
            // on-premise security identifier, so this block uses ten dictionaries.
            Dictionary<string, string> groupsOnPremiseSyncGroupId = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncVisibility = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncMemberCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncOwnerCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncLastDirSyncTime = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncOnPremSecurityIdentifier = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(data, ref groupsOnPremiseSyncGroupId, ref groupsOnPremiseSyncGroupMail, ref groupsOnPremiseSyncDisplayName, ref groupsOnPremiseSyncMail, ref groupsOnPremiseSyncVisibility, ref groupsOnPremiseSyncMemberCount, ref groupsOnPremiseSyncOwnerCount, ref groupsOnPremiseSyncProxyAddresses, ref groupsOnPremiseSyncLastDirSyncTime, ref groupsOnPremiseSyncOnPremSecurityIdentifier);
            Table tblGroupsOnPremiseSync = MicrosoftCloudReportHelperNA.GetGroupsOnPremiseSyncTable(reportStyle, data, doc, groupsOnPremiseSyncGroupId, groupsOnPremiseSyncGroupMail, groupsOnPremiseSyncDisplayName, groupsOnPremiseSyncMail, groupsOnPremiseSyncVisibility, groupsOnPremiseSyncMemberCount, groupsOnPremiseSyncOwnerCount, groupsOnPremiseSyncProxyAddresses, groupsOnPremiseSyncLastDirSyncTime, groupsOnPremiseSyncOnPremSecurityIdentifier);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S16", "On Premise Synced"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                "",
                tblGroupsOnPremiseSync,
                IL8NHelper._getstring(category, "S58", "On Premise Synced Groups Table is unavailable."),
                pcm,
                true, false);
            // There is no count-- after this call, so the count left by the helper becomes the
            // Users number. subCount goes back to 1 for any later subsection numbering.
            subCount = 1;

            Dictionary<string, string> userDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> userObjectId = new Dictionary<string, string>();
            Dictionary<string, string> userOnPremSecurityIdentifier = new Dictionary<string, string>();
            Dictionary<string, string> userOnPremisesLastSyncDateTimeStr = new Dictionary<string, string>();
            Dictionary<string, string> userPrincipalName = new Dictionary<string, string>();
            Dictionary<string, string> userProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, MicrosoftCloudLoginDate> userSignInActivity = new Dictionary<string, MicrosoftCloudLoginDate>();
            Dictionary<string, bool> userRegisteredMfa = new Dictionary<string, bool>();
            MicrosoftCloudReportHelperNA.PopulateUsersTable(data, ref userDisplayName, ref userObjectId, ref userOnPremSecurityIdentifier, ref userOnPremisesLastSyncDateTimeStr, ref userPrincipalName, ref userProxyAddresses, ref userSignInActivity, ref userRegisteredMfa);
            // Both admin sets start empty, and the helper fills them by ref.
            HashSet<string> adminUserIds = new HashSet<string>();
            HashSet<string> adminObjectIds = new HashSet<string>();
            bool hasAdminUserIds = MicrosoftCloudReportHelperNA.GetAdminUserIds(data, ref adminUserIds, ref adminObjectIds);
            // When the admin lookup reports failure, both sets become null, so GetUsersTable
            // receives null rather than an empty set in that case.
            if (!hasAdminUserIds)
            {
                adminUserIds = null;
                adminObjectIds = null;
            }

            // The MFA user set comes from the cloud data and is passed alongside the per-user MFA
            // registration dictionary filled above.
            HashSet<string> mfaSetUpUserIds = MicrosoftCloudReportHelperNA.GetMFAUserIds(data);
            // The cutoff is 30 days before the scan's run date, not before the current clock time,
            // so the result depends only on the collected data.
            var dateLimit = data.runDate - TimeSpan.FromDays(30);
            // Each user key maps to true when the last login falls strictly before the cutoff. If
            // runDate is day D, a login on D-31 gives true and a login exactly on D-30 gives
            // false. The keys come from an existing dictionary, so ToDictionary cannot hit a
            // duplicate key.
            var allUsersWithoutLoginsIn30DaysByObjectId = userSignInActivity.ToDictionary(k => k.Key, v => v.Value.LoginDate < dateLimit);
            // The style's date format is passed explicitly, so login and sync dates in the table
            // follow the report style rather than only the thread culture.
            Table tblUsers = MicrosoftCloudReportHelperNA.GetUsersTable(reportStyle, doc, reportStyle.DateFormat, userDisplayName, userObjectId, userOnPremSecurityIdentifier, userOnPremisesLastSyncDateTimeStr, userPrincipalName, userProxyAddresses, userSignInActivity, allUsersWithoutLoginsIn30DaysByObjectId, adminUserIds, mfaSetUpUserIds, adminObjectIds, userRegisteredMfa);
            // Here the intro is passed as an array of five strings, the description followed by
            // the notes, instead of a single paragraph.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S17", "Users"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                new string[] {
                    IL8NHelper._getstring(category, "S60", "Users represent the base level accounts in Azure AD. Users are typically associated with people, but may be used for shared accounts, emails accounts, and users required for application access. The management of users to the minimum necessary is crucial to the security of any environment. The user list should be reviewed periodically to ensure that no terminated users or unnecessary accounts are still active in the list of users."),
                    IL8NHelper._getstring(category, "S411", "Users shown having MFA Enabled may be different from amounts reported by Microsoft because of differences in calculations."),
                    // Putting the paragraphs and footnotes together
                    IL8NHelper._getstring(category, "S419", "Last login date based on data collected and synced with Microsoft. Logins within the last 24 hours may not have synced prior to scan."),
                    IL8NHelper._getstring(category, "S448", "Premium subscription to Azure Active Directory required to retrieve additional user data including MFA enabled/disabled and Last Login details."),
                    IL8NHelper._getstring(category, "S500", "Note: This table lists only accounts that have administrative access through a built-in administrator role. Some accounts may be given specific administrative privileges through custom roles and permissions.")
                },
                tblUsers,
                IL8NHelper._getstring(category, "S61", "Users Table is not available."),
                pcm,
                false,
                false);

            // The guest section takes the next top-level number from count. It receives
            // data.surveys in the survey-list position.
            AddGuestUsersSectionForAzureADAssessment(ref doc, pcm, reportStyle, data, data.surveys, savedServices, azureADAssessmentVariables, ref count, ref subCount, reportParameterCollection);

            Dictionary<string, string> devicesDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> devicesObjectId = new Dictionary<string, string>();
            Dictionary<string, string> devicesIsCompliant = new Dictionary<string, string>();
            Dictionary<string, string> devicesIsManaged = new Dictionary<string, string>();
            Dictionary<string, string> devicesMdmAppId = new Dictionary<string, string>();
            Dictionary<string, string> devicesName = new Dictionary<string, string>();
            Dictionary<string, string> devicesOperatingSystem = new Dictionary<string, string>();
            Dictionary<string, string> devicesOSVersion = new Dictionary<string, string>();
            Dictionary<string, string> devicesAccountEnabled = new Dictionary<string, string>();

            // Device rows are gathered in nine dictionaries, and GetDevicesTable reads them back
            // in the same order.
            MicrosoftCloudReportHelperNA.PopulateDevicesTable(data, ref devicesDisplayName, ref devicesObjectId, ref devicesIsCompliant, ref devicesIsManaged, ref devicesMdmAppId, ref devicesName, ref devicesOperatingSystem, ref devicesOSVersion, ref devicesAccountEnabled);
            Table tblDevices = MicrosoftCloudReportHelperNA.GetDevicesTable(reportStyle, doc, devicesDisplayName, devicesObjectId, devicesIsCompliant, devicesIsManaged, devicesMdmAppId, devicesName, devicesOperatingSystem, devicesOSVersion, devicesAccountEnabled);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count) + IL8NHelper._getstring(category, "S18", "Devices"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S63", "The following list of devices have been registered directly with Azure AD. Please note that some devices may be registered with on premise Active Directory environments and may not appear in the list of Azure AD devices.  Devices must be registered by the device owner, who themselves must be an Azure AD user."),
                tblDevices,
                IL8NHelper._getstring(category, "S64", "Devices Table is not available."),
                pcm,
                false,
                false);

            // The infrastructure sections continue from the same count by ref, so their numbers
            // follow Devices in the same way as the infrastructure titles appended at the end of
            // GetAzureAdTitles.
            MicrosoftAzureReportHelperNA.AzureAdDocxInfrastructureSectionsModernizedNonmodernizedSupported(ref doc, reportStyle, pcm, azureADAssessmentVariables.bookmarkidAndTargetDict, ref count, azureData);



        }
        /// <summary>
        /// Writes the same areas as AzureAdTables, without Partner Relationships, as subsections
        /// under one parent number passed in by the caller. After each output call, count-- and
        /// subCount++ keep the parent number fixed while the second level advances. For example,
        /// with count 3 and subCount 1 on entry, Organization is 3.1 and Subscribed SKUs is 3.10,
        /// and Groups is 3.11, with 3.11.1 and 3.11.2 below it. Users is 3.12, and Guest Users,
        /// written only when data is not null, is 3.13. Devices follows at 3.14, or at 3.13 when
        /// guests are skipped.
        /// </summary>
        public void AzureAdTablesFullDetailReport(ref WordDocument doc, PageChunkManager pcm, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureADAssessmentVariables azureADAssessmentVariables, ref int count, ref int subCount, Issue.ReportParameterCollection reportParameterCollection, bool calledFromCombinedReport)
        {
            List<KeyValuePair<string, string>> orgInfoKvp = new List<KeyValuePair<string, string>>();
            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(data, ref orgInfoKvp);
            Table orgInfoTable = MicrosoftCloudReportHelperNA.GetOrgInfoTable(orgInfoKvp);
            // Here the first boolean is true, as in every other second-level call in this method,
            // while the third-level group tables pass false and then true.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S4", "Organization"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S22", "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. Below is a listing of the general contact information of the organization along with the configured technical notification email. Please ensure the information is accurate and up to date to avoid misdirected notices and delays in communication of key account and infrastructure issues."),
                orgInfoTable,
                "Organization Table is not available.",
                pcm,
                true, false);
            // Undoing the change to count keeps the next section under the same parent number, and
            // subCount moves on to the next sub-number.
            count--;
            subCount++;

            List<string> technicalNotificationEmails = new List<string>();
            MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(data, ref technicalNotificationEmails);

            // With an empty address list, the italic "not available" line is written instead, as
            // in the standard path.
            if (technicalNotificationEmails.Count > 0)
            {
                OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                AddPara(ref doc, IL8NHelper._getstring(category, "S24", "Technical Notifications sent to:"));
                MicrosoftCloudReportHelperNA.GetTechNotificationsMailList(doc, technicalNotificationEmails);
            }
            else
            {
                OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
                AddParaItalics(ref doc, IL8NHelper._getstring(category, "S449", "Technical Notifications data is not available."));
            }

            Dictionary<string, string> domain = new Dictionary<string, string>();
            Dictionary<string, string> domainName = new Dictionary<string, string>();
            Dictionary<string, string> domainAuth = new Dictionary<string, string>();
            Dictionary<string, string> domainIsDefault = new Dictionary<string, string>();
            Dictionary<string, string> domainIsRoot = new Dictionary<string, string>();
            Dictionary<string, string> domainIsShared = new Dictionary<string, string>();
            Dictionary<string, string> domainAdministrativeUnitIds = new Dictionary<string, string>();

            // The domain data fill and table build match the standard path. The only differences
            // are the numbering and the spacer paragraph added before output.
            MicrosoftCloudReportHelperNA.PopulateDomainsTableData(data, ref domain, ref domainName, ref domainAuth, ref domainIsDefault, ref domainIsRoot, ref domainIsShared, ref domainAdministrativeUnitIds);
            Table tblDomains = MicrosoftCloudReportHelperNA.GetDomainsTable(domain, domainName, domainAuth, domainIsDefault, domainIsRoot, domainIsShared, domainAdministrativeUnitIds);

            // A blank paragraph separates each subsection from the previous one here, because the
            // subsection calls do not add the spacing the top-level path relies on.
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S5", "Domains"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S26", "The organization can support multiple domains both external and internal.  Domains are required to be verified before they can be actively used. Verification can be done through multiple techniques, including special external DNS records.  The primary default domain is highlighted in bold.  Authentication be managed directly by Azure AD or federated."),
                tblDomains,
                IL8NHelper._getstring(category, "S27", "Domains Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, List<String>> supportedServicesDict = new Dictionary<string, List<String>>();
            MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(data, ref supportedServicesDict);
            Table tblSupportedServices = MicrosoftCloudReportHelperNA.GetSupportedServicesTable(supportedServicesDict);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S6", "Supported Services"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S29", "One or more services can be supported by the Azure AD environment per domain.  The table below lists all managed domains and the supported services. The most common supported service is Email, which allows the sending and receiving of emails both internally and externally."),
                tblSupportedServices,
                IL8NHelper._getstring(category, "S30", "Supported Services Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            // The 15-day on-premise sync check runs again in this path, with its own empty tenant
            // and device lists, so this method does not depend on results from AzureAdTables.
            Dictionary<string, string> onPremSync = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(data, ref onPremSync);
            MicrosoftCloudIssueDetail microsoftCloudIssueDetail = new MicrosoftCloudIssueDetail { IssueType = Issue.MicrosoftCloudIssueType.OnPremiseSyncHasNotOccurredIn15Days };
            var tenantList = new List<string>();
            var managedDevicesIdList = new List<string>();
            // The issue result only controls highlighting in the sync table. A false result still
            // produces the table.
            bool hasMicrosoftCloudIssueType = Issue.HasIssue(reportParameterCollection, ref microsoftCloudIssueDetail, data, currentSurveys, tenantList, managedDevicesIdList);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            Table tblPremiseSync = MicrosoftCloudReportHelperNA.GetPremiseSyncTable(reportStyle, doc, onPremSync, hasMicrosoftCloudIssueType);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S7", "On Premise Sync"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S32", "Some configurations of Azure AD involve on-premise domain controllers where settings from the cloud are synced to and from.  If On Premise Sync is enabled, the last time is documented here.  If the last sync time is greater than 15 days, it is highlighted in red, possibly indicating syncing issues or a misconfiguration and should be investigated."),
                tblPremiseSync,
                IL8NHelper._getstring(category, "S33", "On Premise Sync Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, string> applicationName = new Dictionary<string, string>();
            Dictionary<string, string> applicationAuthenticationType = new Dictionary<string, string>();
            Dictionary<string, string> applicationVisibility = new Dictionary<string, string>();
            Dictionary<string, string> applicationType = new Dictionary<string, string>();
            Dictionary<string, string> applicationState = new Dictionary<string, string>();
            Dictionary<string, string> applicationAssignments = new Dictionary<string, string>();
            Dictionary<string, string> applicationPublisher = new Dictionary<string, string>();
            Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> applicationInfo = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
            Dictionary<string, string> applicationSettingsType = new Dictionary<string, string>();
            // Unlike the standard path, this call passes a trailing true to the applications
            // populate helper.
            MicrosoftCloudReportHelperNA.PopulateApplicationsTable(data, savedServices, ref applicationName, ref applicationAuthenticationType, ref applicationVisibility, ref applicationType, ref applicationState, ref applicationAssignments, ref applicationPublisher, ref applicationInfo, ref applicationSettingsType, true);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            Table tblApplications = MicrosoftCloudReportHelperNA.GetApplicationsTable(applicationName, applicationAuthenticationType, applicationVisibility, applicationType, applicationState, applicationAssignments, applicationPublisher, applicationInfo, applicationSettingsType, reportStyle);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S8", "Applications"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S35", "Beyond standard Microsoft services, the Microsoft Cloud and Azure AD can support custom applications.  These applications become part of the Azure AD and may have direct access to certain resources that are part of the Microsoft Cloud infrastructure. It is important to periodically review applications to ensure that the minimum necessary are installed and configured properly."),
                tblApplications,
                IL8NHelper._getstring(category, "S36", "Applications Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, string> webUrlName = new Dictionary<string, string>();
            Dictionary<string, string> webUrlHomePageUrl = new Dictionary<string, string>();
            Dictionary<string, string> webUrlLogoutUrl = new Dictionary<string, string>();
            Dictionary<string, string> webUrlRedirectUris = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(data, ref webUrlName, ref webUrlHomePageUrl, ref webUrlLogoutUrl, ref webUrlRedirectUris);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            Table tblWebUrls = MicrosoftCloudReportHelperNA.GetWebUrlsTable(webUrlName, webUrlHomePageUrl, webUrlLogoutUrl, webUrlRedirectUris);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S9", "Web URLs"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S38", "Web URLs can be published by Azure AD for custom applications. Three primary URLs can be specified including a Home Page URL, Redirect URIs, and a Logout URL. These are typically configured by the administrator when installing the application. Periodic audits of Web URLs are highly recommended to avoid misconfiguration due to human error and to ensure malicious applications do not direct users to non-approved sites."),
                tblWebUrls,
                IL8NHelper._getstring(category, "S39", "Web URLs Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, string> organizationContactMail = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactObjectId = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactUserPrincipalName = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> organizationContactMailProxyAddresses = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(data, ref organizationContactMail, ref organizationContactObjectId, ref organizationContactUserPrincipalName, ref organizationContactDisplayName, ref organizationContactMailProxyAddresses);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            Table tblOrganizationContacts = MicrosoftCloudReportHelperNA.GetOrgContactsTable(organizationContactMail, organizationContactObjectId, organizationContactUserPrincipalName, organizationContactDisplayName, organizationContactMailProxyAddresses);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S10", "Organization Contacts"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S41", "Organization contacts represent external email addresses that are managed and can be used in the Azure AD environment.  These entities exist alongside standard users and groups and are often seen globally.  It is important to ensure organization contacts are configured to the proper external email addresses and authorized."),
                tblOrganizationContacts,
                IL8NHelper._getstring(category, "S42", "Organization Contacts Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            // These five dictionaries are declared, but the proxy table below is built from the
            // data alone.
            Dictionary<string, string> proxyAddressGroupId = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, string> proxyAddressGroupUserPrincipalName = new Dictionary<string, string>();
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            // The proxy addresses table is built from the cloud data in one call, with no separate
            // populate step.
            Table tblProxyAddresses = MicrosoftCloudReportHelperNA.GetProxyAddressesTable(data);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S11", "Proxy Addresses"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S44", "The following table lists proxy addresses for various mail accounts. If Azure AD is being synchronized with an external Active Directory, a set of Azure AD settings govern whether the addresses are synchronized or not.  Proxy addresses can contain various address entry types including SMTP addresses, X500 addresses, SIP addresses, as well as others."),
                tblProxyAddresses,
                IL8NHelper._getstring(category, "S45", "Proxy Addresses Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, string> servicePlansArea = new Dictionary<string, string>();
            Dictionary<string, string> servicePlansName = new Dictionary<string, string>();
            Dictionary<string, string> servicePlansProvisioningStatus = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateServicePlansTable(data, ref servicePlansArea, ref servicePlansName, ref servicePlansProvisioningStatus);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            Table tblServicePlans = MicrosoftCloudReportHelperNA.GetServicePlansTable(servicePlansArea, servicePlansName, servicePlansProvisioningStatus);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S12", "Service Plans"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S47", "The following table lists the various service plans available the organization and their provisioning status.  Plans can be applied to company, group, or user levels as indicated in the table below. Success indicates that the plan was properly provisioned and is available for use with the target entities. Please note that the availability of a plan does not mean the actual use of licenses of the plans."),
                tblServicePlans,
                IL8NHelper._getstring(category, "S48", "Service Plans Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            Dictionary<string, string> subscribedSKUsDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsSkuPartNumber = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsEnabled = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsSuspended = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsWarning = new Dictionary<string, string>();
            Dictionary<string, string> subscribedSKUsConsumed = new Dictionary<string, string>();
            Dictionary<string, List<string>> subscribedSKUsPrepaidUnits = new Dictionary<string, List<string>>();
            Dictionary<string, string> subscribedSKUsPrepaidUnitsAvailableTotal = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(data, ref subscribedSKUsDisplayName, ref subscribedSKUsSkuPartNumber, ref subscribedSKUsEnabled, ref subscribedSKUsSuspended, ref subscribedSKUsWarning, ref subscribedSKUsConsumed, ref subscribedSKUsPrepaidUnits, ref subscribedSKUsPrepaidUnitsAvailableTotal);
            Table tblSubscribedSKUs = MicrosoftCloudReportHelperNA.GetSubscribedSKUsTable(subscribedSKUsDisplayName, subscribedSKUsSkuPartNumber, subscribedSKUsEnabled, subscribedSKUsSuspended, subscribedSKUsWarning, subscribedSKUsConsumed, subscribedSKUsPrepaidUnits, subscribedSKUsPrepaidUnitsAvailableTotal);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S13", "Subscribed SKUs"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S50", "The following table lists the Subscribed SKUs along with their current license consumption.  High consumption may be an indicator that additional licenses may be required in the near future."),
                tblSubscribedSKUs,
                IL8NHelper._getstring(category, "S51", "Subscribed SKUs Table is not available."),
                pcm,
                true, false);
            count--;
            subCount++;

            // Two spacer paragraphs come before the Groups heading, as in the standard path.
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

            // Groups is a second-level heading written through AddH2Real, which also receives the
            // bookmark map and page chunk manager. subCount is not advanced after it, so its two
            // tables nest one level deeper under the same number.
            OfficeWordAPIUtil.AddH2Real(doc, NumDots(count, subCount) + IL8NHelper._getstring(category, "S14", "Groups"), azureADAssessmentVariables.bookmarkidAndTargetDict, pcm);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            AddPara(ref doc, IL8NHelper._getstring(category, "S53", "Groups are used for various purposes in the Microsoft Cloud, including mail distribution groups, security groups, and Microsoft Teams. Groups that have the Mail Enabled property active can be emailed internally and externally depending on the visibility. Traditional Active Directory groups can be mapped to Azure AD groups by looking at the Mail Enabled and Security Enabled settings. Security groups will have Mail Enabled set to No and Security Enabled set to Yes. Mail Enabled security groups will have Mail Enabled set to Yes and Security Enabled set to Yes. Distribution groups have Mail Enabled set to Yes and Security Enabled set to No."));
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            AddPara(ref doc, IL8NHelper._getstring(category, "S54", "The list of groups should be reviewed on a periodic basis to ensure settings and visibility are configured properly, as well as to reduce the number of groups to the minimum necessary to avoid security risks."));
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

            Dictionary<string, string> groupsCloudOnlyGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyObjectId = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyVisibility = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyMemberCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyOwnerCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> groupsCloudOnlyProxyAddresses = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(data, ref groupsCloudOnlyGroupMail, ref groupsCloudOnlyObjectId, ref groupsCloudOnlyVisibility, ref groupsCloudOnlyMemberCount, ref groupsCloudOnlyOwnerCount, ref groupsCloudOnlyDisplayName, ref groupsCloudOnlyProxyAddresses);
            Table tblGroupsCloudOnly = MicrosoftCloudReportHelperNA.GetGroupsCloudOnlyTable(groupsCloudOnlyGroupMail, groupsCloudOnlyObjectId, groupsCloudOnlyVisibility, groupsCloudOnlyMemberCount, groupsCloudOnlyOwnerCount, groupsCloudOnlyDisplayName, groupsCloudOnlyProxyAddresses);
            // count3 is the third-level counter used only for the two group tables, giving
            // "count.subCount.1" and then ".2".
            int count3 = 1;
            // Here the booleans are false, true, while the second-level calls in this method pass
            // true, false.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount, count3) + IL8NHelper._getstring(category, "S15", "Cloud Only"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                "",
                tblGroupsCloudOnly,
                IL8NHelper._getstring(category, "S56", "Cloud Only Groups Table is unavailable."),
                pcm,
                false, true);
            // Only count is restored and count3 advanced, so subCount still holds the Groups
            // number for the second group table.
            count--;
            count3++;
            OfficeWordAPIUtil.AddChunkableEmptyPara(ref doc, pcm);

            Dictionary<string, string> groupsOnPremiseSyncGroupId = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncGroupMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncMail = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncVisibility = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncMemberCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncOwnerCount = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncLastDirSyncTime = new Dictionary<string, string>();
            Dictionary<string, string> groupsOnPremiseSyncOnPremSecurityIdentifier = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(data, ref groupsOnPremiseSyncGroupId, ref groupsOnPremiseSyncGroupMail, ref groupsOnPremiseSyncDisplayName, ref groupsOnPremiseSyncMail, ref groupsOnPremiseSyncVisibility, ref groupsOnPremiseSyncMemberCount, ref groupsOnPremiseSyncOwnerCount, ref groupsOnPremiseSyncProxyAddresses, ref groupsOnPremiseSyncLastDirSyncTime, ref groupsOnPremiseSyncOnPremSecurityIdentifier);
            Table tblGroupsOnPremiseSync = MicrosoftCloudReportHelperNA.GetGroupsOnPremiseSyncTable(reportStyle, data, doc, groupsOnPremiseSyncGroupId, groupsOnPremiseSyncGroupMail, groupsOnPremiseSyncDisplayName, groupsOnPremiseSyncMail, groupsOnPremiseSyncVisibility, groupsOnPremiseSyncMemberCount, groupsOnPremiseSyncOwnerCount, groupsOnPremiseSyncProxyAddresses, groupsOnPremiseSyncLastDirSyncTime, groupsOnPremiseSyncOnPremSecurityIdentifier);
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount, count3) + IL8NHelper._getstring(category, "S16", "On Premise Synced"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                "",
                tblGroupsOnPremiseSync,
                IL8NHelper._getstring(category, "S58", "On Premise Synced Groups Table is unavailable."),
                pcm,
                false, true);
            // Once both group tables are written, subCount moves past Groups, and count is
            // restored for the Users subsection.
            subCount++;
            count--;


            Dictionary<string, string> userDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> userObjectId = new Dictionary<string, string>();
            Dictionary<string, string> userOnPremSecurityIdentifier = new Dictionary<string, string>();
            Dictionary<string, string> userOnPremisesLastSyncDateTimeStr = new Dictionary<string, string>();
            Dictionary<string, string> userPrincipalName = new Dictionary<string, string>();
            Dictionary<string, string> userProxyAddresses = new Dictionary<string, string>();
            Dictionary<string, MicrosoftCloudLoginDate> userSignInActivity = new Dictionary<string, MicrosoftCloudLoginDate>();
            Dictionary<string, bool> userRegisteredMfa = new Dictionary<string, bool>();
            MicrosoftCloudReportHelperNA.PopulateUsersTable(data, ref userDisplayName, ref userObjectId, ref userOnPremSecurityIdentifier, ref userOnPremisesLastSyncDateTimeStr, ref userPrincipalName, ref userProxyAddresses, ref userSignInActivity, ref userRegisteredMfa);
            // When the admin lookup fails, both sets are set to null before the users table is
            // built, as in the standard path.
            HashSet<string> adminUserIds = new HashSet<string>();
            HashSet<string> adminObjectIds = new HashSet<string>();
            bool hasAdminUserIds = MicrosoftCloudReportHelperNA.GetAdminUserIds(data, ref adminUserIds, ref adminObjectIds);
            if (!hasAdminUserIds)
            {
                adminUserIds = null;
                adminObjectIds = null;
            }

            HashSet<string> mfaSetUpUserIds = MicrosoftCloudReportHelperNA.GetMFAUserIds(data);
            // A null data object gets the current time as the cutoff instead of run date minus 30
            // days, so the comparison below can still run.
            DateTime dateLimit;
            if(data != null)
            {
                dateLimit = data.runDate - TimeSpan.FromDays(30);
            }
            else
            {
                dateLimit = DateTime.Now;
            }
            // Each user maps to true when the last login is strictly earlier than dateLimit. When
            // data is null, the cutoff is the present moment rather than 30 days back.
            var allUsersWithoutLoginsIn30DaysByObjectId = userSignInActivity.ToDictionary(k => k.Key, v => v.Value.LoginDate < dateLimit);
            Table tblUsers = MicrosoftCloudReportHelperNA.GetUsersTable(reportStyle, doc, reportStyle.DateFormat, userDisplayName, userObjectId, userOnPremSecurityIdentifier, userOnPremisesLastSyncDateTimeStr, userPrincipalName, userProxyAddresses, userSignInActivity, allUsersWithoutLoginsIn30DaysByObjectId, adminUserIds, mfaSetUpUserIds, adminObjectIds, userRegisteredMfa);

            // The users subsection takes the same five intro strings as the standard path,
            // numbered as "count.subCount".
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S17", "Users"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                new string[]
                {
                    IL8NHelper._getstring(category, "S60", "Users represent the base level accounts in Azure AD. Users are typically associated with people, but may be used for shared accounts, emails accounts, and users required for application access. The management of users to the minimum necessary is crucial to the security of any environment. The user list should be reviewed periodically to ensure that no terminated users or unnecessary accounts are still active in the list of users."),
                    IL8NHelper._getstring(category, "S411", "Users shown having MFA Enabled may be different from amounts reported by Microsoft because of differences in calculations."),
                    // Putting the following paragraph and the footnote together
                    IL8NHelper._getstring(category, "S419", "Last login date based on data collected and synced with Microsoft. Logins within the last 24 hours may not have synced prior to scan."),
                    IL8NHelper._getstring(category, "S448", "Premium subscription to Azure Active Directory required to retrieve additional user data including MFA enabled/disabled and Last Login details."),
                    IL8NHelper._getstring(category, "S500", "Note: This table lists only accounts that have administrative access through a built-in administrator role. Some accounts may be given specific administrative privileges through custom roles and permissions.")
                    },
                tblUsers,
                IL8NHelper._getstring(category, "S61", "Users Table is not available."),
                pcm,
                true,
                false);
            // This keeps the parent number for the guest and device subsections that follow.
            count--;
            subCount++;

            // The guest subsection is written only when data exists, because its call reads
            // data.surveys. When it is skipped, subCount is not advanced, and Devices takes that
            // number.
            if(data != null)
            {
                AddGuestUsersSectionForFullDetailReport(ref doc, pcm, reportStyle, data, data.surveys, savedServices, azureADAssessmentVariables, ref count, ref subCount, reportParameterCollection);
            }

            Dictionary<string, string> devicesDisplayName = new Dictionary<string, string>();
            Dictionary<string, string> devicesObjectId = new Dictionary<string, string>();
            Dictionary<string, string> devicesIsCompliant = new Dictionary<string, string>();
            Dictionary<string, string> devicesIsManaged = new Dictionary<string, string>();
            Dictionary<string, string> devicesMdmAppId = new Dictionary<string, string>();
            Dictionary<string, string> devicesName = new Dictionary<string, string>();
            Dictionary<string, string> devicesOperatingSystem = new Dictionary<string, string>();
            Dictionary<string, string> devicesOSVersion = new Dictionary<string, string>();
            Dictionary<string, string> devicesAccountEnabled = new Dictionary<string, string>();

            // Device data is filled the same way as in the standard path and numbered as the next
            // subsection.
            MicrosoftCloudReportHelperNA.PopulateDevicesTable(data, ref devicesDisplayName, ref devicesObjectId, ref devicesIsCompliant, ref devicesIsManaged, ref devicesMdmAppId, ref devicesName, ref devicesOperatingSystem, ref devicesOSVersion, ref devicesAccountEnabled);

            Table tblDevices = MicrosoftCloudReportHelperNA.GetDevicesTable(reportStyle, doc, devicesDisplayName, devicesObjectId, devicesIsCompliant, devicesIsManaged, devicesMdmAppId, devicesName, devicesOperatingSystem, devicesOSVersion, devicesAccountEnabled);

            // Devices is the last subsection this method writes. Unlike AzureAdTables, it adds no
            // infrastructure sections afterwards.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                NumDots(count, subCount) + IL8NHelper._getstring(category, "S18", "Devices"),
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                IL8NHelper._getstring(category, "S63", "The following list of devices have been registered directly with Azure AD. Please note that some devices may be registered with on premise Active Directory environments and may not appear in the list of Azure AD devices.  Devices must be registered by the device owner, who themselves must be an Azure AD user."),
                tblDevices,
                IL8NHelper._getstring(category, "S64", "Devices Table is not available."),
                pcm,
                true,
                false);
            // After this, count is back at the parent number and subCount points one past Devices,
            // ready for whatever the caller writes next.
            count--;
            subCount++;
        }
        #endregion

        #region GuestUsers
        /// <summary>
        /// The guest section intro is two localized paragraphs, returned as an array so the output
        /// helper receives them as separate intro paragraphs.
        /// </summary>
        private string[] GetGuestUsersSectionDescriptionTextArray()
        {
            string[] descriptionText = new string[] {
                IL8NHelper._getstring(category, "S502", "A guest is a user who isn't considered internal to the company, such as an external collaborator, partner, or customer. Guest users utilize their own work, school, or social identities or credentials to access your apps and services, regardless of whether they have an Azure AD account."),
                IL8NHelper._getstring(category, "S503", "The Guest user list should be reviewed periodically to ensure that only authorized users are listed.")};
            return descriptionText;
        }

        /// <summary>
        /// Both guest section variants share this fallback message, so they stay identical.
        /// </summary>
        private string GetGuestUsersTableIsNotAvailableText()
        {
            return IL8NHelper._getstring(category, "S504", "Guest Users Table is not available.");
        }

        /// <summary>
        /// Adds Guest Users as a top-level section numbered with the current count, with no
        /// subCount component, for the standard report.
        /// </summary>
        private void AddGuestUsersSectionForAzureADAssessment(ref WordDocument doc, PageChunkManager pcm, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureADAssessmentVariables azureADAssessmentVariables, ref int count, ref int subCount, Issue.ReportParameterCollection reportParameterCollection)
        {
            // The values object is built from the style and the data and passed whole to
            // GetGuestUsersTable.
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues v = new MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues(false, reportStyle, data, false, null);

            Table tblUsers = MicrosoftCloudReportHelperNA.GetGuestUsersTable(reportStyle, doc, reportStyle.DateFormat, v);
            // The title must read "n - Guest Users" with the same key S501 that GetAzureAdTitles
            // uses, so the TOC hyperlink hashes to the same bookmark.
            var guestUsersSectionTitle = NumDots(count) + IL8NHelper._getstring(category, "S501", "Guest Users");

            // No count-- follows, so the change the helper makes to count carries on to the
            // Devices section that comes next.
            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                guestUsersSectionTitle,
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                GetGuestUsersSectionDescriptionTextArray(),
                tblUsers,
                GetGuestUsersTableIsNotAvailableText(),
                pcm,
                false,
                false);
        }

        /// <summary>
        /// This version of the guest section is used by AzureAdTablesFullDetailReport. It is
        /// numbered as a subsection and restores count afterwards, like the other full-detail
        /// blocks.
        /// </summary>
        private void AddGuestUsersSectionForFullDetailReport(ref WordDocument doc, PageChunkManager pcm, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, string[] savedServices, AzureADAssessmentVariables azureADAssessmentVariables, ref int count, ref int subCount, Issue.ReportParameterCollection reportParameterCollection)
        {
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues v = new MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues(false, reportStyle, data, false, null);

            Table tblUsers = MicrosoftCloudReportHelperNA.GetGuestUsersTable(reportStyle, doc, reportStyle.DateFormat, v);
            // With count 3 and subCount 13, the title reads "3.13 - Guest Users".
            var guestUsersSectionTitle = NumDots(count, subCount) + IL8NHelper._getstring(category, "S501", "Guest Users");

            MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessageMultiOrSingle(
                ref doc,
                guestUsersSectionTitle,
                azureADAssessmentVariables.bookmarkidAndTargetDict,
                ref count,
                GetGuestUsersSectionDescriptionTextArray(),
                tblUsers,
                GetGuestUsersTableIsNotAvailableText(),
                pcm,
                true,
                false);

            // Restoring count and advancing subCount here means the caller does not adjust the
            // numbering itself after this call.
            count--;
            subCount++;
        }
        #endregion

        /// <summary>
        /// Writes the contents list from the title lists, numbering top-level entries from 1 and
        /// subsections as "n.k". Each entry is a hyperlink whose bookmark id comes from the same
        /// numbered text that the body passes for its heading, so the two sides must produce
        /// identical strings. Both branches end with a page break so the body starts on a new page.
        /// </summary>
        public void TableOfContents(ref WordDocument doc, PageChunkManager pcm, List<List<string>> azureAdTitles)
        {
            // The modernized layout passes each section together with its subsection links in one
            // call. The older layout writes one hyperlink line per title, with an indent level of
            // 0 or 1.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                int count = 1;
                foreach (var title in azureAdTitles)
                {
                    // count1 restarts at 1 for every top-level entry, so subsection numbers reset
                    // under each section.
                    int count1 = 1;
                    // Subsection bookmark ids and display texts are collected first and handed
                    // over together with the parent entry.
                    var subsectionIDs = new List<KeyValuePair<string, string>>();
                    string hyperlinkText = "";
                    for (int i = 0; i < title.Count; i++)
                    {
                        // The first string of an inner list is always the section's own title, and
                        // any later strings are its subsections.
                        if (i == 0)
                        {
                            hyperlinkText = title[i];
                        }
                        else
                        {
                            // For the Groups entry at position 13, this yields "13.1 - " for Cloud
                            // Only and "13.2 - " for On Premise Synced.
                            var dots = NumDots(count, count1);

                            // The id is computed from the dashed text "13.1 - Cloud Only", which
                            // is the same text the body passes for that subsection, so both sides
                            // get the same id.
                            string bookmarkId = SurveyResults.GetBookmarkId(dots + title[i]);
                            // The visible subsection label drops the dash, as in "13.1 Cloud
                            // Only", while the bookmark id still uses the dashed form.
                            subsectionIDs.Add(new KeyValuePair<string, string>(bookmarkId, count.ToString() + "." + count1.ToString() + " " + title[i]));
                            count1++;
                        }
                    }
                    // The parent id is built inside the call from NumDots(count) plus the title,
                    // for example "13 - Groups". That equals the text AddH1 bookmarks in the body,
                    // and count is passed in the indent position.
                    AddBookmarkHyperlinkReportModern(doc, "", NumDots(count), hyperlinkText, count, subsectionIDs);
                    count++;
                }
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }
            else
            {
                // The non-modern branch writes the same heading and numbering, but uses separate
                // hyperlink lines instead of grouped subsection lists.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                int count = 1;
                foreach (var title in azureAdTitles)
                {
                    int count1 = 1;
                    for (int i = 0; i < title.Count; i++)
                    {
                        if (i == 0)
                        {
                            // The hyperlink text and the bookmark source are the same string here,
                            // for example "2 - Organization", so the visible label includes the
                            // number and dash.
                            AddBookmarkHyperlink(ref doc, "", NumDots(count) + title[i], 0);
                        }
                        else
                        {
                            // Subsection lines are indented one level and numbered "n.k - title".
                            AddBookmarkHyperlink(ref doc, "", NumDots(count, count1) + title[i], 1);
                            count1++;
                        }
                    }
                    // count advances once per inner list, so the top-level numbers track list
                    // position whether or not an entry has subsections.
                    count++;
                }
                // A page break after the last entry keeps the Overview from sharing a page with
                // the contents.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }
        }

        /// <summary>
        /// Builds the numeric prefix for a heading, such as "3 - " for NumDots(3), "13.2 - " for
        /// NumDots(13, 2), and "3.11.1 - " for NumDots(3, 11, 1). Headings and TOC links both use
        /// this prefix, so a change to the format changes every bookmark id.
        /// </summary>
        public string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            var num = (count.ToString() ?? "");
            // The default of -1 marks a level as absent. Any value of 0 or more is added, so
            // NumDots(4, 0) gives "4.0 - ".
            if (count2 > -1)
            {
                num = num + "." + count2.ToString();
            }
            // The third level is checked on its own, so NumDots(2, -1, 5) still gives "2.5 - ".
            if (count3 > -1)
            {
                num = num + "." + count3.ToString();
            }

            // The trailing " - " is part of the text hashed into bookmark ids, so the TOC and the
            // body only match because both append it through this method.
            num = num + " - ";
            return num;
        }
        /// <summary>
        /// The bookmark is placed just before the heading paragraph, and its id comes from the full
        /// numbered text, so a TOC link to "2 - Organization" jumps to this heading.
        /// </summary>
        public void AddH1(ref WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        /// <summary>
        /// Adds a plain left-aligned paragraph. It differs from AddParaItalics only in the final
        /// flag passed to OfficeWordAPIUtil.AddParagraph.
        /// </summary>
        public void AddPara(ref WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false);
        }
        /// <summary>
        /// Used for notices such as missing technical notification data, where the final flag is
        /// true.
        /// </summary>
        public void AddParaItalics(ref WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true);
        }
        /// <summary>
        /// The bookmark id is computed from the full hyperlink text, so the caller must pass
        /// exactly the text the body later bookmarks, including the number prefix.
        /// </summary>
        public void AddBookmarkHyperlink(ref WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            var bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
        }
        /// <summary>
        /// The bookmark id is computed from the number prefix plus the title, while only the title
        /// becomes the link text. The subsection list is passed through so the helper can write
        /// those links under this one.
        /// </summary>
        public void AddBookmarkHyperlinkReportModern(WordDocument doc, string nonBMText, string dots, string hyperlinkText, int indent, List<KeyValuePair<string, string>>subsectionIds)
        {
            // The id uses the dashed prefix from NumDots to match AddH1 in the body, even though
            // the link text shows only the title.
            var bookmarkId = SurveyResults.GetBookmarkId(dots + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bookmarkId, hyperlinkText, indent, doc, subsectionIds, null);
        }
        /// <summary>
        /// Any heading added through this method gets an id that the TOC can reach only if its text
        /// is identical to the string the TOC passed to GetBookmarkId.
        /// </summary>
        public void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }
    }
}
