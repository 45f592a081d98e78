/*
 * Exports Microsoft 365 proxy addresses and cloud-only groups from the assessment's cloud data
 * into IT Glue as flexible assets of the "MS Cloud Proxy Address" and "MS Cloud Group" types. Each
 * method builds a create queue (POST under the organization) and an update queue (PATCH on
 * flexible_assets), then takes one of two paths. If FAT mapping is enabled for the type, a
 * FATMappingHelper configured with match traits and field mappings turns each record into queued
 * requests. Otherwise the code makes sure the type exists, fetches the organization's existing
 * assets once, and matches each record against them on three trimmed traits, queuing a create or,
 * when something changed, an update. Both queues are flushed at the end on either path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Odf;
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Reads proxy address rows from the cloud SQLite data and upserts one flexible asset per
        /// row; the path is chosen by whether FAT mapping is enabled for the proxy address type.
        /// </summary>
        private void UpsertMSCloudProxyAddresses(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // Updates go to the flat flexible_assets endpoint, because each update body carries
            // the existing asset's id.
            var jobUpdateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            // Creates are posted under the organization, so a new asset is attached to
            // organizationId.
            var jobCreateQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // FatMappingEnabled decides between the configurable mapping path and the fixed trait
            // path below.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCLOUDPROXYADDRESS, itgFatMappingsEnabled, fmslist))
            {
                // Each inner list holds five strings in a fixed order: label, display name,
                // description, mail, proxy addresses. The index-based lambdas below rely on this
                // order.
                var content = new List<List<string>>();

                // With no cloud data, content stays empty and no requests are queued, but both
                // queues are still flushed at the end.
                if (cloudData != null)
                {
                    // Any exception is swallowed. Rows added before the failure stay in content
                    // unsorted and are still exported.
                    try
                    {
                        DataTable resultantTable = new DataTable();
                        // Both joins are LEFT JOINs on parentid, so a proxy address owned by an
                        // org contact, by a group, or by neither still yields a row. DISTINCT
                        // removes repeated identical rows.
                        cloudData.db.GetDataTable(@"SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)", ref resultantTable);

                        foreach (DataRow dr in resultantTable.Rows)
                        {
                            string label = SQLiteDatabase.GetStringFromDataRow(dr, "Label");

                            //Trying both fields to get proper display name
                            string displayname = SQLiteDatabase.GetStringFromDataRow(dr, "GroupDisplayName");
                            // A null or empty group name falls back to the contact name, so the
                            // group value wins when both joins match.
                            if (string.IsNullOrEmpty(displayname))
                                displayname = SQLiteDatabase.GetStringFromDataRow(dr, "OrgDisplayName");

                            // Description is read only from the group join; rows owned by a
                            // contact get whatever the empty group column yields.
                            string description = SQLiteDatabase.GetStringFromDataRow(dr, "Description");

                            //Trying both fields to get proper mail address
                            string mail = SQLiteDatabase.GetStringFromDataRow(dr, "GroupMail");
                            if (string.IsNullOrEmpty(mail))
                                mail = SQLiteDatabase.GetStringFromDataRow(dr, "OrgMail");

                            string proxyAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ProxyAddresses");

                            // The order of these Add calls fixes the indices 0 to 4 that every
                            // consumer of content reads.
                            List<string> device = new List<string>();
                            device.Add(label);
                            device.Add(displayname);
                            device.Add(description);
                            device.Add(mail);
                            device.Add(proxyAddresses);
                            content.Add(device);
                        }

                        if (content.Count > 0)
                        {
                            // Sorting is by label, then display name, with the default string
                            // comparer. For example, rows labelled "b" and "a" are queued "a"
                            // first.
                            content = content.OrderBy(list => list[0]).ThenBy(list => list[1]).ToList();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Label, Display Name and Proxy Addresses are the traits used to find an existing
                // asset; all five fields are written. The Count guards give "" for short lists,
                // although rows built above always have five entries.
                var helper = new FATMappingHelper<List<string>>("MS Cloud Proxy Address", fmslist, fatm, organizationId)
                                  .WithMatchTrait("Label",           contentValues => contentValues.Count > 0 ? contentValues[0] : "", false)
                                  .WithMatchTrait("Display Name",    contentValues => contentValues.Count > 1 ? contentValues[1] : "", false)
                                  .WithMatchTrait("Proxy Addresses", contentValues => contentValues.Count > 4 ? contentValues[4] : "", false)

                                  .WithFieldMapping("Label",           contentValues => contentValues.Count > 0 ? contentValues[0] : "")
                                  .WithFieldMapping("Display Name",    contentValues => contentValues.Count > 1 ? contentValues[1] : "")
                                  .WithFieldMapping("Description",     contentValues => contentValues.Count > 2 ? contentValues[2] : "")
                                  .WithFieldMapping("Mail",            contentValues => contentValues.Count > 3 ? contentValues[3] : "")
                                  .WithFieldMapping("Proxy Addresses", contentValues => contentValues.Count > 4 ? contentValues[4] : "");

                // CreateRequest receives both queues and adds each row's job to whichever one
                // applies.
                foreach (var x in content)
                    helper.CreateRequest(x, jobCreateQueue, jobUpdateQueue);
            }
            else
            {
                // A negative id means the type is not installed yet. It is then created from the
                // built-in template, and the id returned by IT Glue is used as key.
                long key = fatm.GetInstalledTypeId("MS Cloud Proxy Address");
                if (key < 0)
                {
                    key = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCLOUDPROXYADDRESS))["id"]);
                }

                // All existing assets of this type for the organization are fetched once, then
                // searched in memory for every row.
                JArray results = glueHelper.GetFlexibleAssetByType(key, organizationId);
                // Same query and row building as the mapping path, producing five-string rows in
                // the same order.
                var content = new List<List<string>>();

                // Without cloud data nothing is matched or queued on this path either.
                if (cloudData != null)
                {
                    // As above, a failure keeps the rows already collected and skips the sort.
                    try
                    {
                        DataTable resultantTable = new DataTable();
                        // Same LEFT JOINs and DISTINCT as the mapping path.
                        cloudData.db.GetDataTable(@"SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)", ref resultantTable);

                        foreach (DataRow dr in resultantTable.Rows)
                        {
                            string label = SQLiteDatabase.GetStringFromDataRow(dr, "Label");

                            //Trying both fields to get proper display name
                            string displayname = SQLiteDatabase.GetStringFromDataRow(dr, "GroupDisplayName");
                            // Group display name is preferred; the contact's name is used only
                            // when it is null or empty.
                            if (string.IsNullOrEmpty(displayname))
                                displayname = SQLiteDatabase.GetStringFromDataRow(dr, "OrgDisplayName");

                            // Only groups supply a description.
                            string description = SQLiteDatabase.GetStringFromDataRow(dr, "Description");

                            //Trying both fields to get proper mail address
                            string mail = SQLiteDatabase.GetStringFromDataRow(dr, "GroupMail");
                            // Group mail is preferred, with contact mail used when it is null or
                            // empty.
                            if (string.IsNullOrEmpty(mail))
                                mail = SQLiteDatabase.GetStringFromDataRow(dr, "OrgMail");

                            string proxyAddresses = SQLiteDatabase.GetStringFromDataRow(dr, "ProxyAddresses");

                            // Index order here must match the csvLine reads further down.
                            List<string> device = new List<string>();
                            device.Add(label);
                            device.Add(displayname);
                            device.Add(description);
                            device.Add(mail);
                            device.Add(proxyAddresses);
                            content.Add(device);
                        }

                        if (content.Count > 0)
                        {
                            // Label then display name ordering, the same as the mapping path.
                            content = content.OrderBy(list => list[0]).ThenBy(list => list[1]).ToList();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Gather up Proxy list content.
                foreach (List<string> csvLine in content)
                {
                    //TRAITS
                    string label = "";
                    // Each trait defaults to "" so a short row still yields a complete trait set.
                    string displayName = "";
                    string description = "";
                    string mail = "";
                    string proxyAddresses = "";

                    // Each Count check guards one index; a row with three entries leaves mail and
                    // proxyAddresses as "".
                    if (csvLine.Count > 0)
                    {
                        label = csvLine[0];
                    }
                    if (csvLine.Count > 1)
                    {
                        displayName = csvLine[1];
                    }
                    if (csvLine.Count > 2)
                    {
                        description = csvLine[2];
                    }
                    if (csvLine.Count > 3)
                    {
                        mail = csvLine[3];
                    }
                    if (csvLine.Count > 4)
                    {
                        proxyAddresses = csvLine[4];
                    }                    

                    // Stays null unless an existing asset matches, and null leads to a create
                    // request.
                    JObject existingObj = null;
                    try
                    {
                        // A linear scan, so each row costs one pass over all fetched assets.
                        foreach (JToken jt in results)
                        {
                            //TRAITS
                            string it_displayName = "", it_label = "", it_proxyAddresses = "";

                            // Each trait is read in its own try so a failure on one is logged to
                            // glueHelper.Errors without skipping the others.
                            try
                            {
                                // The null-conditional chain yields null instead of throwing when
                                // attributes or traits are absent.
                                it_displayName = jt["attributes"]?["traits"]?["display-name"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching display-name for MS Cloud Proxy Address: {e}");
                            }
                            try
                            {
                                it_label = jt["attributes"]?["traits"]?["label"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching label for MS Cloud Proxy Address: {e}");
                            }
                            try
                            {
                                it_proxyAddresses = jt["attributes"]?["traits"]?["proxy-addresses"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching proxy-addresses for MS Cloud Proxy Address: {e}");
                            }                            

                            // An asset matches only when display name, label and proxy addresses
                            // are all equal after trimming; comparison is case-sensitive. For
                            // example, " Sales " matches "Sales", but "sales" does not. The first
                            // match wins.
                            if (it_displayName.Trim() == displayName.Trim()
                                    && it_label.Trim() == label.Trim()
                                    && it_proxyAddresses.Trim() == proxyAddresses.Trim())
                            {
                                // The break stops the scan at the first matching asset.
                                existingObj = (JObject)jt;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // We allow results to be null because structured this way we will just add a new entry if GetFlexibleAssetByType fails.
                    }

                    //resource type
                    JObject requestObj = new JObject();
                    // The body follows the JSON:API shape that IT Glue expects: type, then
                    // attributes.
                    requestObj["type"] = (JToken)"flexible-assets";

                    //attributes
                    JObject attObj = new JObject();
                    // New assets need the organization and type ids. An update carries only the
                    // existing id, taken from the matched asset.
                    if (existingObj == null)
                    {
                        attObj["organization-id"] = (JToken)organizationId;
                        attObj["flexible-asset-type-id"] = (JToken)key;
                    }
                    else
                    {
                        attObj["id"] = existingObj["id"];
                    }

                    //traits
                    JObject trObj = new JObject();
                    // Trait keys are the kebab-case field names of the flexible asset type, and
                    // all five are always sent.
                    trObj["label"] = (JToken)label;
                    trObj["display-name"] = (JToken)displayName;
                    trObj["description"] = (JToken)description;
                    trObj["mail"] = (JToken)mail;
                    trObj["proxy-addresses"] = (JToken)proxyAddresses;
                    attObj["traits"] = (JToken)trObj;
                    
                    requestObj["attributes"] = (JToken)attObj;

                    // Unmatched rows become creates.
                    if (existingObj == null)
                    {
                        jobCreateQueue.AddJob(new BulkJob(requestObj));
                    }
                    else
                    {
                        // Matched rows are patched only when IsDifferent reports a change, so
                        // unchanged assets generate no request.
                        if (fatm.IsDifferent(requestObj, existingObj))
                        {
                            jobUpdateQueue.AddJob(new BulkJob(requestObj));
                        }
                    }
                }
            }

            // Creates are flushed before updates, and both flushes run on either path.
            jobCreateQueue.Flush();
            jobUpdateQueue.Flush();
        }
        /// <summary>
        /// Upserts one flexible asset per cloud-only group id, using the same two paths as the
        /// proxy address export.
        /// </summary>
        private void UpsertMSCloudGroups(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // Updates target flexible_assets directly, since each update body carries the asset
            // id.
            var jobUpdateQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            // Creates are posted under the organization's relationships endpoint.
            var jobCreateQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // Chooses between the mapping helper path and the fixed trait path.
            if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.MSCLOUDGROUP, itgFatMappingsEnabled, fmslist))
            {
                // Seven dictionaries keyed by group id are filled together. Only ids in the
                // display name dictionary are exported, because its keys drive the loop.
                Dictionary<string, string> groupsCloudOnlyIdDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailNicknameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdSecurityEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIsVisibilityDict = new Dictionary<string, string>();

                // The dictionaries are passed by ref and filled from cloudData in a single call.
                MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref groupsCloudOnlyIdDisplayNameDict, ref groupsCloudOnlyIdDescriptionDict, ref groupsCloudOnlyIdMailDict, ref groupsCloudOnlyIdMailEnabledDict, ref groupsCloudOnlyIdMailNicknameDict, ref groupsCloudOnlyIdSecurityEnabledDict, ref groupsCloudOnlyIsVisibilityDict);

                // Existing assets are matched on Display Name, Mail and Mail Nickname. Mail
                // Enabled and Security Enabled become booleans through a case-insensitive
                // comparison with GetYesString, so "YES" and "yes" both map to true.
                var helper = new FATMappingHelper<string>("MS Cloud Group", fmslist,  fatm, organizationId)
                                  .WithMatchTrait("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdDisplayNameDict), false)
                                  .WithMatchTrait("Mail",         id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailDict), false)
                                  .WithMatchTrait("Mail Nickname", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailNicknameDict), false)

                                  .WithFieldMapping("Display Name", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdDisplayNameDict))
                                  .WithFieldMapping("Description", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdDescriptionDict))
                                  .WithFieldMapping("Mail", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailDict))
                                  .WithFieldMapping("Mail Enabled", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                                  .WithFieldMapping("Mail Nickname", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailNicknameDict))
                                  .WithFieldMapping("Security Enabled", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdSecurityEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower()))
                                  .WithFieldMapping("Visibility", id => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIsVisibilityDict));

                // One request per group id, routed to the create or update queue by the helper.
                foreach (string x in groupsCloudOnlyIdDisplayNameDict.Keys)
                    helper.CreateRequest(x, jobCreateQueue, jobUpdateQueue);
            }
            else
            {
                // A negative installed id causes the MS Cloud Group type to be created from its
                // template before assets are fetched.
                long key = fatm.GetInstalledTypeId("MS Cloud Group");
                if (key < 0)
                {
                    key = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.MSCLOUDGROUP))["id"]);
                }

                // Existing group assets are fetched once for the organization and then matched in
                // memory.
                JArray results = glueHelper.GetFlexibleAssetByType(key, organizationId);
                Dictionary<string, string> groupsCloudOnlyIdDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdMailNicknameDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIdSecurityEnabledDict = new Dictionary<string, string>();
                Dictionary<string, string> groupsCloudOnlyIsVisibilityDict = new Dictionary<string, string>();

                // Same population call as the mapping path, giving the same id-keyed dictionaries.
                MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref groupsCloudOnlyIdDisplayNameDict, ref groupsCloudOnlyIdDescriptionDict, ref groupsCloudOnlyIdMailDict, ref groupsCloudOnlyIdMailEnabledDict, ref groupsCloudOnlyIdMailNicknameDict, ref groupsCloudOnlyIdSecurityEnabledDict, ref groupsCloudOnlyIsVisibilityDict);

                // Gather up group info for each one
                foreach (string id in groupsCloudOnlyIdDisplayNameDict.Keys)
                {
                    //TRAITS
                    string displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdDisplayNameDict);
                    // Each trait is looked up by the same id in its own dictionary.
                    string description = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdDescriptionDict);
                    string mail = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailDict);
                    // True only if the stored value equals the yes string ignoring case; any other
                    // text becomes false.
                    bool mailEnabled = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                    string mailNickname = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdMailNicknameDict);
                    // Same yes-string rule as mail enabled.
                    bool securityEnabled = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIdSecurityEnabledDict).ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                    string visibility = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, groupsCloudOnlyIsVisibilityDict);

                    // Null means no existing asset matched, which leads to a create.
                    JObject existingObj = null;
                    try
                    {
                        // Scans every fetched asset for the first one whose three identifying
                        // traits match.
                        foreach (JToken jt in results)
                        {
                            //TRAITS
                            string it_displayName = "", it_mail = "", it_mailNickname = "";

                            // Each trait is read in its own try, so one failure is logged and the
                            // others are still read.
                            try
                            {
                                it_displayName = jt["attributes"]?["traits"]?["display-name"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching display-name for MS Cloud Group: {e}");
                            }
                            try
                            {
                                it_mail = jt["attributes"]?["traits"]?["mail"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching mail for MS Cloud Group: {e}");
                            }
                            try
                            {
                                it_mailNickname = jt["attributes"]?["traits"]?["mail-nickname"]?.ToString();
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching mail-nickname for MS Cloud Group: {e}");
                            }

                            // Matching uses trimmed, case-sensitive display name, mail and mail
                            // nickname; description, flags and visibility are not used for
                            // matching.
                            if (it_displayName.Trim() == displayName.Trim()
                                    && it_mail.Trim() == mail.Trim()
                                    && it_mailNickname.Trim() == mailNickname.Trim())
                            {
                                // The matched token is kept so its id can be reused and its fields
                                // compared with IsDifferent.
                                existingObj = (JObject)jt;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // We allow results to be null because structured this way we will just add a new entry if GetFlexibleAssetByType fails.
                    }


                    //resource type
                    JObject requestObj = new JObject();
                    // Same resource type as the proxy address requests.
                    requestObj["type"] = (JToken)"flexible-assets";

                    //attributes
                    JObject attObj = new JObject();
                    // Creates carry the organization and type ids, while updates carry only the
                    // matched asset's id.
                    if (existingObj == null)
                    {
                        attObj["organization-id"] = (JToken)organizationId;
                        attObj["flexible-asset-type-id"] = (JToken)key;
                    }
                    else
                    {
                        attObj["id"] = existingObj["id"];
                    }

                    //traits
                    JObject trObj = new JObject();
                    // Mail enabled and security enabled are written as JSON booleans; the other
                    // traits are strings.
                    trObj["display-name"] = (JToken)displayName;
                    trObj["description"] = (JToken)description;
                    trObj["mail"] = (JToken)mail;
                    trObj["mail-enabled"] = (JToken)mailEnabled;
                    trObj["mail-nickname"] = (JToken)mailNickname;
                    trObj["security-enabled"] = (JToken)securityEnabled;
                    trObj["visibility"] = (JToken)visibility;

                    attObj["traits"] = (JToken)trObj;
                    requestObj["attributes"] = (JToken)attObj;

                    // Groups with no match are queued for creation.
                    if (existingObj == null)
                    {
                        jobCreateQueue.AddJob(new BulkJob(requestObj));
                    }
                    else
                    {
                        // Only groups whose request differs from the stored asset are patched.
                        if (fatm.IsDifferent(requestObj, existingObj))
                        {
                            jobUpdateQueue.AddJob(new BulkJob(requestObj));
                        }
                    }
                }
            }

            // Creates are flushed before updates, after either path.
            jobCreateQueue.Flush();
            jobUpdateQueue.Flush();
        }
    }
}
