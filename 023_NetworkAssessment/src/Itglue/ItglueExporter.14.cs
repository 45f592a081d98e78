/*
 * Pushes Microsoft cloud devices, Microsoft cloud partner relationships and AWS EC2 instances for
 * one organization into IT Glue flexible assets. Each upsert method sets up two bulk queues, one
 * that POSTs new assets under the organization and one that PATCHes existing ones, and flushes
 * both at the end. When field mapping is enabled for an asset type, a FATMappingHelper is set up
 * with match traits and field mappings, and its CreateRequest decides per item whether to post or
 * patch. Otherwise the method makes sure the asset type is installed, fetches the organization's
 * existing assets of that type, matches by trait values and builds each JSON payload itself.
 * Source values come from parallel dictionaries keyed by the same id, which the report helper
 * fills from the cloud data.
 */
using Autofac;
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NetworkAssessment;
using NetworkAssessment.aws;
using NetworkAssessment.Obvenia;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter {
                /// <summary>
                /// Upserts one "MS Cloud Device" flexible asset per device id that has a display
                /// name, using either the configured field mappings or the built-in trait layout,
                /// and posts or patches through the two bulk queues.
                /// </summary>
                private void UpsertMSCloudDevices(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options)
        {
            // New assets are posted under the organization's relationships endpoint, while changes
            // to assets that already exist go as PATCH to the flat flexible_assets endpoint.
            var jqToPatch = new BulkJobQueue(glueHelper, @"flexible_assets", "PATCH");
            var jqToPost = new BulkJobQueue(glueHelper, $@"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // Picks the user-configured mapping path when mappings are enabled for MSCloudDevices;
            // the else branch uses the fixed trait slugs written below.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudDevices, itgFatMappingsEnabled, fmslist))
            {
                // Each dictionary maps a device id to one column of the devices table, and
                // PopulateDevicesTable fills them together, so the same id indexes every one.
                var devicesIdDisplayNameDictt = new Dictionary<string, string>();
                var devicesIdOsNameDictt = new Dictionary<string, string>();
                var devicesIdOsVersionDictt = new Dictionary<string, string>();
                var devicesIdPhysicalIdDictt = new Dictionary<string, string>();
                var devicesIdProfileTypeDictt = new Dictionary<string, string>();
                var devicesIdUnmappedDictt = new Dictionary<string, string>();
                var devicesIdTrustTypeDictt = new Dictionary<string, string>();
                var devicesIdLastLoginDictt = new Dictionary<string, string>();
                var devicesIdUnmapped2Dictt = new Dictionary<string, string>();
                var devicesIdOwnerMailDictt = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateDevicesTable(cloudData, ref devicesIdDisplayNameDictt, ref devicesIdOsNameDictt, ref devicesIdOsVersionDictt, ref devicesIdPhysicalIdDictt, ref devicesIdProfileTypeDictt, ref devicesIdUnmappedDictt, ref devicesIdTrustTypeDictt, ref devicesIdLastLoginDictt, ref devicesIdUnmapped2Dictt, devicesIdOwnerMailDictt);

                // Existing assets are matched on both Display Name and Physical IDs. Owner is
                // resolved from the device's email to a contact, and the callback creates or
                // fetches that contact through AddContactIfNull.
                var cloudsDevicesPart = new FATMappingHelper<string>("MS Cloud Device", fmslist, fatm, organizationId)
                    .WithMatchTrait("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdDisplayNameDictt))
                   .WithMatchTrait("Physical IDs", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdPhysicalIdDictt))
                    .WithFieldMapping("Display Name", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdDisplayNameDictt))
                    .WithFieldMapping("OS Name", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdOsNameDictt))
                    .WithFieldMapping("OS Version", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdOsVersionDictt))
                    .WithFieldMapping("Physical IDs", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdPhysicalIdDictt))
                    .WithFieldMapping("Profile Type", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdProfileTypeDictt))
                    .WithFieldMapping("Trust Type", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdTrustTypeDictt))
                    // Used a modified Date format (yyyy-MM-dd)
                     .WithFieldMapping("Approximate Last Sign In", id => (JToken)GetITGlueDateYYYYMMDD(MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdLastLoginDictt)))
                    .WithFieldMappingToContactByEmail("Owner", options.ExportContacts,
                        id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, devicesIdOwnerMailDictt),
                        email => { JObject c = null; AddContactIfNull(cloudData, glueHelper, ref c, email, organizationId, options.ExportContacts); return c; });

                // Only ids present in the display-name dictionary are exported, so a device
                // missing from that dictionary produces no asset even if other columns hold values
                // for it.
                foreach (var id in devicesIdDisplayNameDictt.Keys)
                {
                    // CreateRequest queues either a POST for an unmatched device or a PATCH for a
                    // matched one, using the traits and mappings configured above.
                    cloudsDevicesPart.CreateRequest(id, jqToPost, jqToPatch);
                }
            }
            else
            {
                // A negative id means the type is not yet installed, so it is created from the
                // built-in definition and its id is read from the "id" field of the response.
                var cloudDevicesFlexibleAssetTypeId = fatm.GetInstalledTypeId("MS Cloud Device");
                if (cloudDevicesFlexibleAssetTypeId < 0)
                    cloudDevicesFlexibleAssetTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudDevices))["id"]);

                // Existing assets are fetched once before the loop, so each device is matched in
                // memory rather than by a request per device.
                var cloudsDevicesArray = glueHelper.GetFlexibleAssetByType(cloudDevicesFlexibleAssetTypeId, organizationId);

                var displayNameDict = new Dictionary<string, string>();
                var osNameDict = new Dictionary<string, string>();
                var osVersionDict = new Dictionary<string, string>();
                var physicalIdDict = new Dictionary<string, string>();
                var profileTypeDict = new Dictionary<string, string>();
                var unmappedDict = new Dictionary<string, string>();
                var trustTypeDict = new Dictionary<string, string>();
                var lastLoginDict = new Dictionary<string, string>();
                var unmapped2Dict = new Dictionary<string, string>();
                var ownerMailDict = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateDevicesTable(cloudData, ref displayNameDict, ref osNameDict, ref osVersionDict, ref physicalIdDict, ref profileTypeDict, ref unmappedDict, ref trustTypeDict, ref lastLoginDict, ref unmapped2Dict, ownerMailDict);

                foreach (var id in displayNameDict.Keys)
                {
                    var displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, displayNameDict);
                    var osName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, osNameDict);
                    var osVersion = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, osVersionDict);
                    var physicalId = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, physicalIdDict);
                    var profileType = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, profileTypeDict);
                    var trustType = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, trustTypeDict);
                    var lastLogin = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, lastLoginDict);
                    var ownerMail = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, ownerMailDict);

                    // Stays null when no existing asset matches, which later selects the POST path
                    // with organization and type ids instead of a PATCH by asset id.
                    JObject currentEntry = null;

                    try
                    {
                        // Linear scan per device, so the cost grows with devices times existing
                        // assets; the first match wins.
                        foreach (var entry in cloudsDevicesArray)
                        {
                            var tempDisplayName = "";
                            var tempPhysicalId = "";

                            // Each trait read has its own try, so a malformed entry logs an error
                            // to glueHelper.Errors and is compared using an empty string instead
                            // of ending the scan.
                            try
                            { tempDisplayName = entry["attributes"]?["traits"]?["display-name"]?.ToString() ?? ""; }
                            catch (Exception e1) { glueHelper.Errors.Add($"Error searching display-name for MS Cloud Device: { e1 }"); }

                            try
                            { tempPhysicalId = entry["attributes"]?["traits"]?["physical-ids"]?.ToString() ?? ""; }
                            catch (Exception e1) { glueHelper.Errors.Add($"Error searching physical-ids for MS Cloud Device: { e1 }"); }

                            // A match needs both trimmed display name and trimmed physical ids to
                            // be equal, for example " PC1 " matches "PC1", but the same name with
                            // different physical ids counts as a new device.
                            if (tempDisplayName.Trim() == displayName.Trim() && tempPhysicalId.Trim() == physicalId.Trim())
                            {
                                currentEntry = (JObject)entry;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Builds a JSON:API style payload of type "flexible-assets" whose attributes
                    // carry the trait values keyed by IT Glue slugs.
                    var data1 = new JObject();
                    data1["type"] = "flexible-assets";
                    var attributes = new JObject();
                    // New assets need the organization and asset type ids to be created, while an
                    // existing asset is addressed only by its id so the PATCH updates that record.
                    if (currentEntry == null)
                    {
                        attributes["organization-id"] = organizationId;
                        attributes["flexible-asset-type-id"] = cloudDevicesFlexibleAssetTypeId;
                    }
                    else
                    {
                        attributes["id"] = currentEntry["id"];
                    }
                    var traits = new JObject();
                    traits["display-name"] = displayName;
                    traits["os-name"] = osName;
                    traits["os-version"] = osVersion;
                    traits["physical-ids"] = physicalId;
                    traits["profile-type"] = profileType;
                    traits["trust-type"] = trustType;
                    // The last sign-in value is reformatted through GetITGlueDateYYYYMMDD, in the
                    // same form as the mapped path uses.
                    traits["approximate-last-sign-in"] = GetITGlueDateYYYYMMDD(lastLogin);

                    // Looks up the owner contact by email, lets AddContactIfNull fill it in, and
                    // when it is still null and contact export is on, creates a contact holding
                    // only the email.
                    var contactsValues = new List<string>();
                    if (ownerMail != null && !string.IsNullOrWhiteSpace(ownerMail))
                    {
                        if (ownerMail != null && !string.IsNullOrWhiteSpace(ownerMail))
                        {
                            var contact = glueHelper.GetContactByEmail(ownerMail, organizationId);
                            AddContactIfNull(cloudData, glueHelper, ref contact, ownerMail, organizationId, options.ExportContacts);
                            if (contact == null && options.ExportContacts)
                                contact = glueHelper.AddContact("", "", "", "", ownerMail, organizationId);
                            if (contact != null)
                                contactsValues.Add(contact["id"].ToString());
                        }
                    }
                    // At most one contact id is added above, so owner is set to that single id as
                    // a string, and is left out entirely when no contact was found or created.
                    if (contactsValues.Count == 1)
                        traits["owner"] = string.Join(",", contactsValues);
                    if (contactsValues.Count > 1)
                        traits["owner"] = JToken.FromObject(contactsValues);
                    
                    attributes["traits"] = traits;
                    data1["attributes"] = attributes;
                    // Unmatched devices are always posted, whereas matched ones are patched only
                    // when IsDifferent reports a change, which avoids sending updates that change
                    // nothing.
                    if (currentEntry == null)
                    {
                        jqToPost.AddJob(new BulkJob(data1));
                    }
                    else
                    {
                        if (fatm.IsDifferent(data1, currentEntry))
                            jqToPatch.AddJob(new BulkJob(data1));
                    }
                }
            }

            // Both queues are flushed at the end of either branch, so any jobs still queued are
            // sent before the method returns.
            jqToPost.Flush();
            jqToPatch.Flush();
        }
        /// <summary>
        /// Upserts one "MS Cloud Partner Relationship" flexible asset per partner, matched on
        /// display name alone, with the contract type turned into a localized label.
        /// </summary>
        private void UpsertMSCloudPartnerRelationships(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            var jqToPatch = new BulkJobQueue(glueHelper, @"flexible_assets", "PATCH");
            var jqToPost = new BulkJobQueue(glueHelper, $@"organizations/{organizationId}/relationships/flexible_assets", "POST");

            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudPartner, itgFatMappingsEnabled, fmslist))
            {
                var prContractTypeDict = new Dictionary<string, string>();
                var prDisplayNameDict = new Dictionary<string, string>();
                var prDomainDict = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulatePartnerRelationshipTable(cloudData, ref prContractTypeDict, ref prDisplayNameDict, ref prDomainDict);

                // Partners are matched only by Display Name, so two partners sharing a display
                // name resolve to the same existing asset.
                var cloudsPartnerRelationshipsPart = new FATMappingHelper<string>("MS Cloud Partner Relationship", fmslist, fatm, organizationId)
                   .WithMatchTrait("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prDisplayNameDict))
                   .WithFieldMapping("Display Name", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prDisplayNameDict))
                   .WithFieldMapping("Default Domain Name", id => (JToken)MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prDomainDict))
                    .WithFieldMapping("Contract Type", id => (JToken)(
                        MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prContractTypeDict).ToLower().Equals("resellerpartner") ? IL8NHelper._getstring("Microsoft Cloud", "S407", "Reseller Partner") :
                        MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prContractTypeDict).ToLower().Equals("breadthpartner") ? IL8NHelper._getstring("Microsoft Cloud", "S405", "Breadth Partner") :
                        MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prContractTypeDict).ToLower().Equals("syndicationpartner") ? IL8NHelper._getstring("Microsoft Cloud", "S403", "Syndication Partner") :
                        MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prContractTypeDict)));

                // Ids are ordered by display name, so assets are queued in name order, for example
                // "Alpha" before "Beta".
                foreach (var id in prDisplayNameDict.OrderBy(kv => kv.Value).Select(kv => kv.Key))
                {
                    cloudsPartnerRelationshipsPart.CreateRequest(id, jqToPost, jqToPatch);
                }
            }
            else
            {
                // As with devices, a negative id triggers creation of the MSCloudPartner type from
                // its built-in definition before any existing assets are read.
                var mscloudPartnerFlexibleAssetTypeId = fatm.GetInstalledTypeId("MS Cloud Partner Relationship");
                if (mscloudPartnerFlexibleAssetTypeId < 0)
                    mscloudPartnerFlexibleAssetTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCloudPartner))["id"]);

                var mscloudPartnerArray = glueHelper.GetFlexibleAssetByType(mscloudPartnerFlexibleAssetTypeId, organizationId);


                var prContractTypeDict = new Dictionary<string, string>();
                var prDisplayNameDict = new Dictionary<string, string>();
                var prDomainDict = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulatePartnerRelationshipTable(cloudData, ref prContractTypeDict, ref prDisplayNameDict, ref prDomainDict);

                // Module name passed to IL8NHelper along with the string key and the English
                // fallback text.
                string moduleName = "Microsoft Cloud";
                foreach (var id in prDisplayNameDict.OrderBy(kv => kv.Value).Select(kv => kv.Key))
                {
                    var displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prDisplayNameDict);
                    var defaultDomainName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prDomainDict);
                    var contractType = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, prContractTypeDict);

                    // Same case-insensitive mapping as the field-mapping path, using keys S407,
                    // S405 and S403 with English defaults.
                    if (contractType.ToLower().Equals("resellerpartner"))
                        contractType = IL8NHelper._getstring(moduleName, "S407", "Reseller Partner");
                    else if (contractType.ToLower().Equals("breadthpartner"))
                        contractType = IL8NHelper._getstring(moduleName, "S405", "Breadth Partner");
                    else if (contractType.ToLower().Equals("syndicationpartner"))
                        contractType = IL8NHelper._getstring(moduleName, "S403", "Syndication Partner");

                    JObject currentEntry = null;

                    try
                    {
                        // Linear scan for the first existing asset whose trimmed display name
                        // equals the partner's; a read error on one entry is logged and that entry
                        // is compared as empty.
                        foreach (var entry in mscloudPartnerArray)
                        {
                            var tempDisplayName = "";

                            try
                            { tempDisplayName = entry["attributes"]?["traits"]?["display-name"]?.ToString() ?? ""; }
                            catch (Exception e1) { glueHelper.Errors.Add($"Error searching display-name for MS Cloud Partner Relationship: { e1 }"); }

                            if (tempDisplayName.Trim() == displayName.Trim())
                            {
                                currentEntry = (JObject)entry;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }

                    // Payload layout mirrors the device path, with only display name, default
                    // domain name and the localized contract type as traits.
                    var data1 = new JObject();
                    data1["type"] = "flexible-assets";

                    var attributes = new JObject();

                    if (currentEntry == null)
                    {
                        attributes["organization-id"] = organizationId;
                        attributes["flexible-asset-type-id"] = mscloudPartnerFlexibleAssetTypeId;
                    }
                    else
                    {
                        attributes["id"] = currentEntry["id"];
                    }

                    var traits = new JObject();
                    traits["display-name"] = displayName;
                    traits["default-domain-name"] = defaultDomainName;
                    traits["contract-type"] = contractType;
                    attributes["traits"] = traits;
                    data1["attributes"] = attributes;
                    // A new partner is always posted, while an existing one is patched only when
                    // IsDifferent finds a change against the fetched asset.
                    if (currentEntry == null)
                    {
                        jqToPost.AddJob(new BulkJob(data1));
                    }
                    else
                    {
                        if (fatm.IsDifferent(data1, currentEntry))
                            jqToPatch.AddJob(new BulkJob(data1));
                    }
                }
            }
            // Flushed after both branches so jobs queued by either path are sent.
            jqToPost.Flush();
            jqToPatch.Flush();
        }

        #region AWS Assessment
        /// <summary>
        /// Turns only the exact text "0001-01-01 00:00:00" into an empty string, so a launch time
        /// with that value is exported blank; any other text, including other spellings of that
        /// date, is returned unchanged.
        /// </summary>
        private string ReplaceMinDateWithEmpty(string dateStr)
        {
            return dateStr == "0001-01-01 00:00:00" ? "" : dateStr;
        }
        /// <summary>
        /// Upserts every EC2 instance as an "AWS EC2 Instance" flexible asset, always through the
        /// mapping helper, with assets matched by instance id.
        /// </summary>
        private void UpsertAwsEc2Instance(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList)
        {
            var jqToPatch = new BulkJobQueue(glueHelper, @"flexible_assets", "PATCH");
            var jqToPost = new BulkJobQueue(glueHelper, $@"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // Launch Time goes through WithFieldMappingDate after ReplaceMinDateWithEmpty, so that
            // exact sentinel date text reaches the mapping as an empty value.
            var ec2Fatm = new FATMappingHelper<EC2Instance>("AWS EC2 Instance", fmsList, fatm, organizationId)
                .WithMatchTrait("Instance ID", i => i.InstanceId)
                .WithFieldMapping("Instance ID", i => i.InstanceId)
                .WithFieldMapping("Type", i => i.InstanceType)
                .WithFieldMapping("Private IP", i => i.PrivateIPAddress)                
                .WithFieldMapping("Private DNS Name", i => i.PrivateDNSName)
                .WithFieldMapping("Public IP", i => i.PublicIPAddress)
                .WithFieldMapping("Public DNS Name", i => i.PublicDNSName)
                .WithFieldMapping("State", i => i.State)
                .WithFieldMappingDate("Launch Time", i => ReplaceMinDateWithEmpty(i.LaunchTime));

            // Each instance returned by GetEC2Instances is queued for POST when no asset has its
            // instance id, otherwise for PATCH.
            foreach (var i in data.GetEC2Instances())
            {
                ec2Fatm.CreateRequest(i, jqToPost, jqToPatch);
            }

            // Flushing both queues sends the remaining EC2 jobs before the method returns.
            jqToPost.Flush();
            jqToPatch.Flush();
        }
        #endregion
    }
}
