/*
 * Exports on-premise synced Microsoft cloud groups to IT Glue as flexible assets for one
 * organization. The group data is first loaded into ten parallel dictionaries keyed by group id.
 * When field mapping is enabled for this asset type, a FATMappingHelper builds the requests from
 * trait and field lambdas. Otherwise the code makes sure the asset type exists and loads the
 * organization's existing assets of that type. It then matches each group by display name, mail
 * and mail nickname, and queues a create or an update. Both paths fill the same two bulk queues,
 * which are flushed at the end with creates before patches.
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
        /// Reads only glueHelper, fatm, organizationId, cloudData, itgFatMappingsEnabled and
        /// fmslist. The other parameters are not read in this method.
        /// </summary>
        private void UpsertMSCloudOnPremiseGroups(ITGlueHelper glueHelper,
           FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm,
           AssessmentData data, long organizationId, CloudData cloudData,
           AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // Collects PATCH jobs for assets that already exist in IT Glue. Jobs are sent when the
            // queue is flushed at the end.
            BulkJobQueue patchFlexibleAssetTypeQueue = new BulkJobQueue(glueHelper, "flexible_assets", method: "PATCH");
            // Collects POST jobs that create new assets under the organization's flexible asset
            // relationship endpoint.
            BulkJobQueue networkOrgFlexibleAssetTypeQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", method: "POST");

            // Chooses between the mapping-driven path and the hand-built JSON path. Both paths end
            // with the flushes after the if/else.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MsCloudOpSynGroup, itgFatMappingsEnabled, fmslist))
            {
                // Each dictionary holds one column of the group table, keyed by the same group id.
                // Lookups by that id therefore line up across all ten.
                Dictionary<string, string> groupsOnPremiseSyncIdDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailNicknameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdSecurityEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsDomainAndBiosNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdAccountNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdSyncEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdLastSyncDict = new Dictionary<string, string>();

                // Fills all ten dictionaries from cloudData. They are passed by ref, so the
                // populated instances are the ones read below.
                MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref groupsOnPremiseSyncIdDisplayNameDict,
                    ref groupsOnPremiseSyncIdDescriptionDict, ref groupsOnPremiseSyncIdMailDict, ref groupsOnPremiseSyncIdMailEnabledDict,
                    ref groupsOnPremiseSyncIdMailNicknameDict, ref groupsOnPremiseSyncIdSecurityEnabledDict,
                    ref groupsDomainAndBiosNameDict, ref groupsIdAccountNameDict, ref groupsIdSyncEnabledDict, ref groupsIdLastSyncDict);

                // The three match traits are used to recognise an existing asset, and the field
                // mappings supply the values to write. The three boolean fields become true only
                // when the stored text equals GetYesString's value, ignoring case, so any other
                // text yields false. Last Synced goes through DateTime.Parse and is reformatted as
                // yyyy-MM-dd, and DateTime.Parse throws on text it cannot parse.
                FATMappingHelper<string> groupMapper = new FATMappingHelper<string>("MS Cloud On-Premise Synced Group", fmslist, fatm, organizationId)
                           .WithMatchTrait("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdDisplayNameDict), false)
                           .WithMatchTrait("Mail", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdMailDict), false)
                           .WithMatchTrait("Mail Nickname", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdMailNicknameDict), false)
                           .WithFieldMapping("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdDisplayNameDict))
                           .WithFieldMapping("Description", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdDescriptionDict))
                           .WithFieldMapping("Mail", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdMailDict))
                           .WithFieldMapping("Mail Enabled", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdMailEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                           .WithFieldMapping("Mail Nickname", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdMailNicknameDict))
                           .WithFieldMapping("Security Enabled", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsOnPremiseSyncIdSecurityEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                           .WithFieldMapping("On Prem Domain (NetBIOS Name)", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsDomainAndBiosNameDict))
                           .WithFieldMapping("On Prem Account Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsIdAccountNameDict))
                           .WithFieldMapping("Sync Enabled", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsIdSyncEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                           .WithFieldMapping("Last Synced", id => DateTime.Parse(MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsIdLastSyncDict)).ToString("yyyy-MM-dd"));

                // Only ids present in the display-name dictionary are exported, so a group missing
                // from it is never sent. CreateRequest receives both queues.
                foreach (var groupId in groupsOnPremiseSyncIdDisplayNameDict.Keys) groupMapper.CreateRequest(groupId, networkOrgFlexibleAssetTypeQueue, patchFlexibleAssetTypeQueue);
            }
            else
            {
                // A negative id means the type is not installed for this account. In that case it
                // is created from the MsCloudOpSynGroup definition and the id returned by the API
                // is used.
                long groupTypeId = fatm.GetInstalledTypeId("MS Cloud On-Premise Synced Group");
                if (groupTypeId < 0)
                {
                    JObject FA_Components_Type = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MsCloudOpSynGroup));
                    groupTypeId = Convert.ToInt64(FA_Components_Type["id"]);
                }
                // Fetched once before the loop, so every group is matched against this same
                // snapshot. Creates queued in this run are not seen by later groups.
                JArray groupitems = glueHelper.GetFlexibleAssetByType(groupTypeId, organizationId);

                Dictionary<string, string> groupsOnPremiseSyncIdDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdMailNicknameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsOnPremiseSyncIdSecurityEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsDomainAndBiosNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdAccountNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdSyncEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsIdLastSyncDict = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref groupsOnPremiseSyncIdDisplayNameDict,
                    ref groupsOnPremiseSyncIdDescriptionDict, ref groupsOnPremiseSyncIdMailDict, ref groupsOnPremiseSyncIdMailEnabledDict,
                    ref groupsOnPremiseSyncIdMailNicknameDict, ref groupsOnPremiseSyncIdSecurityEnabledDict,
                    ref groupsDomainAndBiosNameDict, ref groupsIdAccountNameDict, ref groupsIdSyncEnabledDict, ref groupsIdLastSyncDict);

                // Values for one group are read from every dictionary with the same key.
                foreach (var groupId in groupsOnPremiseSyncIdDisplayNameDict.Keys)
                {
                    var displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdDisplayNameDict);
                    var description = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdDescriptionDict);
                    var mail = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdMailDict);
                    // Same yes-string rule as the mapping path: a case-insensitive comparison that
                    // gives true only on a match. The same rule applies to securityEnabled and
                    // syncEnabled below.
                    var mailEnabled = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdMailEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                    var mailNickname = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdMailNicknameDict);
                    var securityEnabled = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsOnPremiseSyncIdSecurityEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                    var domainNameNetbios = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsDomainAndBiosNameDict);
                    var accountName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsIdAccountNameDict);
                    var syncEnabled = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsIdSyncEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                    var lastSynced = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(groupId, groupsIdLastSyncDict);

                    // Groups with a null or empty display name are skipped entirely, so no asset
                    // is created or patched for them.
                    if (!string.IsNullOrEmpty(displayName))
                    {
                        JObject fao = null;
                        // Any exception escaping the scan is discarded. fao is assigned only just
                        // before the break, so it then stays null and the group is treated as new.
                        try
                        {
                            // Linear scan over the existing assets. The first asset whose three
                            // traits all match wins.
                            foreach (JToken search in groupitems)
                            {
                                string displayNameField = "";
                                string mailField = "";
                                string mailNicknameField = "";
                                // Each trait is read in its own try, so a failure is logged to
                                // glueHelper.Errors and that field stays empty while the other two
                                // are still checked.
                                try
                                {
                                    displayNameField = search["attributes"]?["traits"]?["display-name"]?.ToString() ?? "";
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching display-name for MS Cloud On-Premise Synced Group: {0}", e));
                                }
                                try
                                {
                                    mailField = search["attributes"]?["traits"]?["mail"]?.ToString() ?? "";
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching mail for MS Cloud On-Premise Synced Group: {0}", e));
                                }
                                try
                                {
                                    mailNicknameField = search["attributes"]?["traits"]?["mail-nickname"]?.ToString() ?? "";
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add(string.Format("Error searching mail-nickname for MS Cloud On-Premise Synced Group: {0}", e));
                                }
                                // All three values are trimmed and must be equal. An asset lacking
                                // a mail trait reads as "", so it matches only a group whose mail
                                // also trims to "".
                                if (displayNameField.Trim() == displayName.Trim() &&
                                    mailField.Trim() == mail.Trim() &&
                                    mailNicknameField.Trim() == mailNickname.Trim()
                                    )
                                {
                                    fao = (JObject)search;
                                    break;
                                }
                            }
                        }
                        catch (Exception e) { }

                        // Request body in the JSON:API shape: a type plus an attributes object
                        // that holds the traits.
                        JObject org_fad = new JObject();
                        org_fad["type"] = "flexible-assets";

                        JObject attributes = new JObject();
                        // A new asset needs the organization and type ids. An existing one is
                        // addressed by its id alone.
                        if (fao == null)
                        {
                            attributes["organization-id"] = organizationId;
                            attributes["flexible-asset-type-id"] = groupTypeId;
                        }
                        else
                        {
                            attributes["id"] = fao["id"];
                        }

                        JObject traits = new JObject();
                        traits["display-name"] = displayName;
                        traits["description"] = description;
                        traits["mail"] = mail;
                        traits["mail-enabled"] = mailEnabled;
                        traits["mail-nickname"] = mailNickname;
                        traits["security-enabled"] = securityEnabled;
                        traits["on-prem-domain-netbios-name"] = domainNameNetbios;
                        traits["on-prem-account-name"] = accountName;
                        traits["sync-enabled"] = syncEnabled;
                        // Unlike the mapping path, the raw last-synced text goes through
                        // GetITGlueDateYYYYMMDD rather than DateTime.Parse.
                        traits["last-synced"] = GetITGlueDateYYYYMMDD(lastSynced);

                        attributes["traits"] = traits;

                        org_fad["attributes"] = attributes;

                        // New assets are always queued for POST. Existing ones are queued for
                        // PATCH only when IsDifferent reports a change against the fetched asset,
                        // so unchanged groups send nothing.
                        if (fao == null)
                        {
                            networkOrgFlexibleAssetTypeQueue.AddJob(new BulkJob(org_fad));
                        }
                        else
                        {
                            if (fatm.IsDifferent(org_fad, fao))
                            {
                                patchFlexibleAssetTypeQueue.AddJob(new BulkJob(org_fad));
                            }
                        }
                    }
                }
            }

            // Flushing sends any jobs still buffered. The create queue is flushed before the patch
            // queue.
            networkOrgFlexibleAssetTypeQueue.Flush();
            patchFlexibleAssetTypeQueue.Flush();
        }
    }
}
