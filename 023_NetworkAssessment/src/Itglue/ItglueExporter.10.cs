/*
 * Exports Microsoft cloud domains and applications from collected cloud data into IT Glue as
 * flexible assets. Each method creates assets that are new and patches ones that have changed.
 * Both methods follow one shape. They build per-ID lookup dictionaries through
 * MicrosoftCloudReportHelperNA. When FatMappingEnabled allows user field mappings, each ID goes to
 * a FATMappingHelper; otherwise the method matches against the organization's existing assets by
 * trait values and builds the JSON payload by hand. Creates go on a POST queue scoped to the
 * organization and updates on a PATCH queue for flexible_assets, and both queues are flushed at
 * the end of each method whichever branch ran.
 */
using System;
using System.Collections.Generic;
using ITGlueUtil;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Upserts one MS Cloud Domain asset for each key in the domains name table built from
        /// cloudData. The domain ID itself is both the lookup key and the Domain trait, so a later
        /// export pairs the same domain with the asset written earlier by comparing that string.
        /// </summary>
        private void UpsertMSCloudDomains(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // Updates go to the flexible_assets endpoint with PATCH and carry the asset id in the
            // payload. Creates go to the organization's flexible-asset relationship endpoint with
            // POST. Jobs collect in these two queues until the Flush calls at the end of the
            // method.
            BulkJobQueue updateJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue createJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

            // The user-mapped path is taken when FatMappingEnabled accepts the MS Cloud Domain
            // type, given the feature flag and the saved selections. Otherwise the else branch
            // writes the fixed trait layout.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudDomain, itgFatMappingsEnabled, fmslist))
            {
                Dictionary<string, List<string>> domainIdSupportedServicesListDict = new Dictionary<string, List<string>>();
                // Fills a table from domain ID to its list of service names. The dictionary is
                // passed by ref and filled by the helper.
                MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref domainIdSupportedServicesListDict);

                Dictionary<string, string> domainIdNameDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdAuthTypeDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsAdminManagedDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsDefaultDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsDummyDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsRootDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsVerifiedDict = new Dictionary<string, string>();
                // Every per-attribute table here is keyed by domain ID. The keys of the name table
                // decide which domains are exported, further down.
                MicrosoftCloudReportHelperNA.PopulateDomainsTableData(cloudData, ref domainIdNameDict, ref domainIdAuthTypeDict,
                    ref domainIdIsAdminManagedDict, ref domainIdIsDefaultDict,
                    ref domainIdIsDummyDict, ref domainIdIsRootDict,
                    ref domainIdIsVerifiedDict);

                Dictionary<string, string> domainsAndSupportedServicesDict = new Dictionary<string, string>();

                // Flattens each domain's service list into one comma-separated string. For
                // example, a list of Exchange, SharePoint and Teams becomes "Exchange, SharePoint,
                // Teams"; a single service stays as it is, and an empty list gives "".
                foreach (string domain in domainIdSupportedServicesListDict.Keys)
                {
                    // The key comes from this dictionary's own key set, so the contains check
                    // inside the helper passes.
                    List<string> supportedServices = MicrosoftCloudReportHelperNA.GetListValueIfDictContainsKey(domain, domainIdSupportedServicesListDict);
                    string supportedServicesStr = "";
                    bool first = true;
                    foreach (string service in supportedServices)
                    {
                        if (first)
                        {
                            supportedServicesStr = service;
                            first = false;
                        }
                        else
                        {
                            supportedServicesStr = supportedServicesStr + ", " + service;
                        }
                    }

                    // Only domains present in the supported-services table get an entry here. A
                    // domain without one falls back to the missing-key result of
                    // GetValueIfDictContainsKey in the Supported Services mapping.
                    domainsAndSupportedServicesDict[domain] = supportedServicesStr;
                }

                // The lambdas capture the dictionaries filled above and run for each domain ID
                // when CreateRequest is called, so every table must be complete before the loop.
                // The Domain match trait pairs an ID with an existing asset. Each flag field is
                // true only when its stored value equals GetYesString().
                var fatMappingHelper = new FATMappingHelper<string>("MS Cloud Domain", fmslist, fatm, organizationId)
                                        .WithMatchTrait("Domain", (string domainId) => domainId, false)
                                        .WithFieldMapping("Domain", (string domainId) => domainId)
                                        .WithFieldMapping("Authentication Type", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdAuthTypeDict))
                                        .WithFieldMapping("Admin-Managed", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsAdminManagedDict) == MicrosoftCloudReportHelperNA.GetYesString())
                                        .WithFieldMapping("Default", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsDefaultDict) == MicrosoftCloudReportHelperNA.GetYesString())
                                        .WithFieldMapping("Root", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsRootDict) == MicrosoftCloudReportHelperNA.GetYesString())
                                        .WithFieldMapping("Verified", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsVerifiedDict) == MicrosoftCloudReportHelperNA.GetYesString())
                                        .WithFieldMapping("Supported Services", (string domainId) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainsAndSupportedServicesDict));

                // Iterates the name table, not the services table. A domain that appears only in
                // the supported-services data is not exported.
                foreach (string domainId in domainIdNameDict.Keys)
                {
                    fatMappingHelper.CreateRequest(domainId, createJobQueue, updateJobQueue);
                }
            }
            else
            {
                // A negative id means the MS Cloud Domain type is not installed in IT Glue. The
                // type is then created from the manager's definition, and the new id is read from
                // the "id" field of the response.
                long mscd_fatid = fatm.GetInstalledTypeId("MS Cloud Domain");
                if (mscd_fatid < 0)
                    mscd_fatid = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudDomain))["id"]);
                // Fetched once for the organization and searched linearly for every domain below,
                // so matching costs one pass over the existing assets per domain.
                JArray existingFlexAssets = glueHelper.GetFlexibleAssetByType(mscd_fatid, organizationId);

                // Same tables and same flattening as the mapping branch. The two branches must
                // stay in step so that both export the same data.
                Dictionary<string, List<string>> domainIdSupportedServicesListDict = new Dictionary<string, List<string>>();
                MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref domainIdSupportedServicesListDict);
                Dictionary<string, string> domainIdNameDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdAuthTypeDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsAdminManagedDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsDefaultDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsDummyDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsRootDict = new Dictionary<string, string>();
                Dictionary<string, string> domainIdIsVerifiedDict = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateDomainsTableData(cloudData, ref domainIdNameDict, ref domainIdAuthTypeDict,
                    ref domainIdIsAdminManagedDict, ref domainIdIsDefaultDict,
                    ref domainIdIsDummyDict, ref domainIdIsRootDict,
                    ref domainIdIsVerifiedDict);

                Dictionary<string, string> domainsAndSupportedServicesDict = new Dictionary<string, string>();

                foreach (string domain in domainIdSupportedServicesListDict.Keys)
                {
                    List<string> supportedServices = MicrosoftCloudReportHelperNA.GetListValueIfDictContainsKey(domain, domainIdSupportedServicesListDict);
                    string supportedServicesStr = "";
                    bool first = true;
                    foreach (string service in supportedServices)
                    {
                        if (first)
                        {
                            supportedServicesStr = service;
                            first = false;
                        }
                        else
                        {
                            supportedServicesStr = supportedServicesStr + ", " + service;
                        }
                    }

                    domainsAndSupportedServicesDict[domain] = supportedServicesStr;
                }

                // Each domain in the name table becomes at most one create or update job. Each
                // yes/no flag is true only when its value equals GetYesString(). A "No", or
                // whatever the helper returns for a missing key, gives false.
                foreach (string domainId in domainIdNameDict.Keys)
                {
                    string authenticationType = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdAuthTypeDict);
                    bool isAdminManaged = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsAdminManagedDict) == MicrosoftCloudReportHelperNA.GetYesString();
                    bool isDefault = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsDefaultDict) == MicrosoftCloudReportHelperNA.GetYesString();
                    bool isRoot = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsRootDict) == MicrosoftCloudReportHelperNA.GetYesString();
                    bool isVerified = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(domainId, domainIdIsVerifiedDict) == MicrosoftCloudReportHelperNA.GetYesString();
                    // A domain without a supported-services entry gets an empty string rather than
                    // a missing trait.
                    string supportedServices = "";
                    if (domainsAndSupportedServicesDict.ContainsKey(domainId))
                        supportedServices = domainsAndSupportedServicesDict[domainId];


                    // Blank IDs are skipped, so no asset is built with an empty Domain trait.
                    if (!string.IsNullOrEmpty(domainId))
                    {
                        JObject existingFlexAsset = null;
                        try
                        {
                            // Takes the first existing asset whose domain trait equals this domain
                            // after both sides are trimmed. The == comparison is ordinal, so a
                            // trailing space is ignored but letter case is not. A domain with no
                            // match is created as a new asset.
                            foreach (JToken flexAsset in existingFlexAssets)
                            {
                                string domain = "";

                                // A failure while reading the trait is added to glueHelper.Errors
                                // and leaves domain as "". The search then moves on to the next
                                // asset.
                                try
                                {
                                    domain = flexAsset["attributes"]?["traits"]?["domain"]?.ToString();
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching domain for MS Cloud Domain: {0}", e));
                                }

                                if (domain.Trim() == domainId.Trim())
                                {
                                    existingFlexAsset = (JObject)flexAsset;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // Builds the request body: a type marker plus an attributes object that
                        // holds the traits.
                        JObject msCloudDomain = new JObject();
                        msCloudDomain["type"] = "flexible-assets";

                        JObject msCloudDomainAttributes = new JObject();
                        // A new asset needs the organization and the asset type id for the POST.
                        // An existing asset carries only its id, which tells the PATCH which
                        // record to change.
                        if (existingFlexAsset == null)
                        {
                            msCloudDomainAttributes["organization-id"] = organizationId;
                            msCloudDomainAttributes["flexible-asset-type-id"] = mscd_fatid;
                        }
                        else
                        {
                            msCloudDomainAttributes["id"] = existingFlexAsset["id"];
                        }

                        // The trait keys are the hyphenated field names of the MS Cloud Domain
                        // type and must match its definition. The four flags are written as JSON
                        // booleans, and supported-services is written as the joined string.
                        JObject msCloudDomainAttributesTraits = new JObject();
                        msCloudDomainAttributesTraits["domain"] = domainId;
                        msCloudDomainAttributesTraits["authentication-type"] = authenticationType;
                        msCloudDomainAttributesTraits["admin-managed"] = isAdminManaged;
                        msCloudDomainAttributesTraits["default"] = isDefault;
                        msCloudDomainAttributesTraits["root"] = isRoot;
                        msCloudDomainAttributesTraits["verified"] = isVerified;
                        msCloudDomainAttributesTraits["supported-services"] = supportedServices;
                        msCloudDomainAttributes["traits"] = msCloudDomainAttributesTraits;
                        msCloudDomain["attributes"] = msCloudDomainAttributes;

                        if (existingFlexAsset == null)
                        {
                            createJobQueue.AddJob(new BulkJob(msCloudDomain));
                        }
                        else
                        {
                            // Only changed domains are patched. IsDifferent compares the built
                            // payload with the fetched asset, and an identical domain adds no job.
                            if (fatm.IsDifferent(msCloudDomain, existingFlexAsset))
                            {
                                updateJobQueue.AddJob(new BulkJob(msCloudDomain));
                            }
                        }
                    }
                }
            }

            // Runs after the if/else, so jobs queued by either branch are sent. Creates are
            // flushed before updates.
            createJobQueue.Flush();
            updateJobQueue.Flush();
        }

        /// <summary>
        /// Upserts one MS Cloud Application asset for each entry in the applications display-name
        /// table, and fills its URL fields from the web-URL table. An application is identified by
        /// the pair of display name and app ID, not by either one alone.
        /// </summary>
        private void UpsertMSCloudApplications(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            BulkJobQueue updateJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue createJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

            // Same choice as for domains, made here for the MS Cloud Application type.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudApplication, itgFatMappingsEnabled, fmslist))
            {
                Dictionary<string, string> applicationIdTypeDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdHomePageUrlDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdRedirectUriDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdPublisherDict = new Dictionary<string, string>();

                // Fills four tables keyed by application ID. The type table supplies the keys to
                // walk, and the home page and redirect tables supply the values.
                MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref applicationIdTypeDict, ref applicationIdHomePageUrlDict, ref applicationIdRedirectUriDict, ref applicationIdPublisherDict);

                Dictionary<string, string> appIdHomePageUrlsDict = new Dictionary<string, string>();
                Dictionary<string, string> appIdRedirectUrisDict = new Dictionary<string, string>();

                // Keeps only applications that have at least one of the two URLs. When both are
                // empty the entry is skipped; when only one is set, both are stored, with the
                // empty one as the lookup returned it.
                foreach (string appId in applicationIdTypeDict.Keys)
                {
                    string homePageUrl = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(appId, applicationIdHomePageUrlDict);
                    string redirectUri = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(appId, applicationIdRedirectUriDict);

                    if (string.IsNullOrEmpty(homePageUrl)
                        && string.IsNullOrEmpty(redirectUri))
                        continue;

                    appIdHomePageUrlsDict[appId] = homePageUrl;
                    appIdRedirectUrisDict[appId] = redirectUri;
                }

                Dictionary<string, string> idDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> idAppIdDict = new Dictionary<string, string>();
                Dictionary<string, string> idHasE5ServiceDict = new Dictionary<string, string>();
                Dictionary<string, string> idHasM365ServiceDict = new Dictionary<string, string>();
                Dictionary<string, string> idSignInAudienceDict = new Dictionary<string, string>();
                Dictionary<string, string> idIsFallbackDict = new Dictionary<string, string>();
                Dictionary<string, string> idNumMFAEnforcedPoliciesDict = new Dictionary<string, string>();
                Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> idInfoUrlTable = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
                Dictionary<string, string> idSupportedServicesStrDict = new Dictionary<string, string>();
                // Fills per-application tables keyed by the application-table id. savedServices
                // and the trailing false are passed through to the helper unchanged. Of these
                // tables, only display name, app ID, sign-in audience and fallback are exported.
                MicrosoftCloudReportHelperNA.PopulateApplicationsTable(cloudData, savedServices, ref idDisplayNameDict, ref idAppIdDict,
                    ref idHasE5ServiceDict, ref idHasM365ServiceDict,
                    ref idSignInAudienceDict, ref idIsFallbackDict,
                    ref idNumMFAEnforcedPoliciesDict, ref idInfoUrlTable,
                    ref idSupportedServicesStrDict, false);

                // Two match traits, Display Name and App ID, pair an application with an existing
                // asset. The URL fields look up the same id in tables keyed by the web-URL table's
                // IDs, so they are filled only where both tables use the same key.
                var fatMappingHelper = new FATMappingHelper<string>("MS Cloud Application", fmslist, fatm, organizationId)
                                        .WithMatchTrait("Display Name", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idDisplayNameDict), false)
                                        .WithMatchTrait("App ID", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idAppIdDict), false)
                                        .WithFieldMapping("Display Name", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idDisplayNameDict))
                                        .WithFieldMapping("App ID", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idAppIdDict))
                                        .WithFieldMapping("Sign In Audience", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idSignInAudienceDict))
                                        .WithFieldMapping("Fallback Public Client", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idIsFallbackDict))
                                        .WithFieldMapping("Home Page URL", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, appIdHomePageUrlsDict))
                                        .WithFieldMapping("Redirect URIs", (string id) => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, appIdRedirectUrisDict));

                // Every application with a display-name entry is sent, including those whose URLs
                // were filtered out above.
                foreach (string id in idDisplayNameDict.Keys)
                {
                    fatMappingHelper.CreateRequest(id, createJobQueue, updateJobQueue);
                }
            }
            else
            {
                // As for domains, a negative id means the MS Cloud Application type must be
                // created first, and its id is then read from the response.
                long mscd_fatid = fatm.GetInstalledTypeId("MS Cloud Application");
                if (mscd_fatid < 0)
                    mscd_fatid = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudApplication))["id"]);
                // Fetched once and scanned for every application in the loop below.
                JArray existingFlexAssets = glueHelper.GetFlexibleAssetByType(mscd_fatid, organizationId);

                Dictionary<string, string> applicationIdTypeDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdHomePageUrlDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdRedirectUriDict = new Dictionary<string, string>();
                Dictionary<string, string> applicationIdPublisherDict = new Dictionary<string, string>();
                // Same web-URL filtering as the mapping branch; both branches must apply the same
                // rule.
                MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref applicationIdTypeDict, ref applicationIdHomePageUrlDict, ref applicationIdRedirectUriDict, ref applicationIdPublisherDict);

                Dictionary<string, string> appIdHomePageUrlsDict = new Dictionary<string, string>();
                Dictionary<string, string> appIdRedirectUrisDict = new Dictionary<string, string>();
                foreach (string appId in applicationIdTypeDict.Keys)
                {
                    string homePageUrl = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(appId, applicationIdHomePageUrlDict);
                    string redirectUri = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(appId, applicationIdRedirectUriDict);

                    if (string.IsNullOrEmpty(homePageUrl)
                        && string.IsNullOrEmpty(redirectUri))
                        continue;

                    appIdHomePageUrlsDict[appId] = homePageUrl;
                    appIdRedirectUrisDict[appId] = redirectUri;
                }

                Dictionary<string, string> idDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> idAppIdDict = new Dictionary<string, string>();
                Dictionary<string, string> idHasE5ServiceDict = new Dictionary<string, string>();
                Dictionary<string, string> idHasM365ServiceDict = new Dictionary<string, string>();
                Dictionary<string, string> idSignInAudienceDict = new Dictionary<string, string>();
                Dictionary<string, string> idIsFallbackDict = new Dictionary<string, string>();
                Dictionary<string, string> idNumMFAEnforcedPoliciesDict = new Dictionary<string, string>();
                Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> idInfoUrlTable = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
                Dictionary<string, string> idSupportedServicesStrDict = new Dictionary<string, string>();


                // Same population call and arguments as the mapping branch, so both paths export
                // the same set of applications.
                MicrosoftCloudReportHelperNA.PopulateApplicationsTable(cloudData, savedServices, ref idDisplayNameDict, ref idAppIdDict,
                    ref idHasE5ServiceDict, ref idHasM365ServiceDict,
                    ref idSignInAudienceDict, ref idIsFallbackDict,
                    ref idNumMFAEnforcedPoliciesDict, ref idInfoUrlTable,
                    ref idSupportedServicesStrDict, false);

                // Each application id yields at most one create or update job.
                foreach (string id in idDisplayNameDict.Keys)
                {
                    string displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idDisplayNameDict);
                    string appId = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idAppIdDict);
                    string signInAudience = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idSignInAudienceDict);
                    // Kept as the helper's string value, not turned into a boolean as the domain
                    // flags are.
                    string isFallbackPublicClient = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idIsFallbackDict);
                    // The URL lookups use the application-table id against tables keyed by web-URL
                    // ids. An application without a surviving URL entry gets "" for that field.
                    string homePageUrl = "";
                    if (appIdHomePageUrlsDict.ContainsKey(id))
                        homePageUrl = appIdHomePageUrlsDict[id];
                    string redirectUris = "";
                    if (appIdRedirectUrisDict.ContainsKey(id))
                        redirectUris = appIdRedirectUrisDict[id];


                    // Blank ids are skipped, so no payload is built for them.
                    if (!string.IsNullOrEmpty(id))
                    {
                        JObject existingFlexAsset = null;
                        try
                        {
                            // A match needs both display name and app ID to be equal after
                            // trimming. For example, an asset with the same display name but
                            // another app ID is not reused, and the application is created anew.
                            foreach (JToken flexAsset in existingFlexAssets)
                            {
                                string displayNameCompare = "";
                                string appIdCompare = "";

                                // Each trait is read in its own try. A failure is logged to
                                // glueHelper.Errors and leaves that value as "", while the other
                                // trait is still read.
                                try
                                {
                                    displayNameCompare = flexAsset["attributes"]?["traits"]?["display-name"]?.ToString();
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching display-name for MS Cloud Application: {0}", e));
                                }

                                try
                                {
                                    appIdCompare = flexAsset["attributes"]?["traits"]?["app-id"]?.ToString();
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching app-id for MS Cloud Application: {0}", e));
                                }

                                if (displayNameCompare.Trim() == displayName.Trim()
                                    && appIdCompare.Trim() == appId.Trim())
                                {
                                    existingFlexAsset = (JObject)flexAsset;
                                    break;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        JObject msCloudApplication = new JObject();
                        msCloudApplication["type"] = "flexible-assets";

                        JObject msCloudApplicationAttributes = new JObject();
                        // A new asset carries the organization and type ids for the POST; an
                        // existing one carries its id for the PATCH.
                        if (existingFlexAsset == null)
                        {
                            msCloudApplicationAttributes["organization-id"] = organizationId;
                            msCloudApplicationAttributes["flexible-asset-type-id"] = mscd_fatid;
                        }
                        else
                        {
                            msCloudApplicationAttributes["id"] = existingFlexAsset["id"];
                        }

                        // The trait keys follow the MS Cloud Application type's field names, and
                        // all six values are written as strings.
                        JObject msCloudDomainAttributesTraits = new JObject();
                        msCloudDomainAttributesTraits["display-name"] = displayName;
                        msCloudDomainAttributesTraits["app-id"] = appId;
                        msCloudDomainAttributesTraits["sign-in-audience"] = signInAudience;
                        msCloudDomainAttributesTraits["fallback-public-client"] = isFallbackPublicClient;
                        msCloudDomainAttributesTraits["home-page-url"] = homePageUrl;
                        msCloudDomainAttributesTraits["redirect-uris"] = redirectUris;
                        msCloudApplicationAttributes["traits"] = msCloudDomainAttributesTraits;
                        msCloudApplication["attributes"] = msCloudApplicationAttributes;

                        if (existingFlexAsset == null)
                        {
                            createJobQueue.AddJob(new BulkJob(msCloudApplication));
                        }
                        else
                        {
                            // IsDifferent keeps unchanged applications out of the PATCH queue, so
                            // a repeated export with the same data sends no updates.
                            if (fatm.IsDifferent(msCloudApplication, existingFlexAsset))
                            {
                                updateJobQueue.AddJob(new BulkJob(msCloudApplication));
                            }
                        }
                    }
                }
            }

            // Flushed after the if/else so that both branches send their queued jobs, creates
            // first and then updates.
            createJobQueue.Flush();
            updateJobQueue.Flush();
        }
    }
}
