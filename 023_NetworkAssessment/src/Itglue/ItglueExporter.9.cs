/*
 * Exports one organization's Microsoft Cloud details into IT Glue as a "MS Cloud Organization"
 * flexible asset. When the user has enabled field mappings for that asset type, a FATMappingHelper
 * does the export. Otherwise the method builds the JSON payload by hand, creating any missing
 * asset types, locations and contacts along the way. Both paths read organization info,
 * technical-notification emails, on-premise sync values and contacts from cloudData through
 * MicrosoftCloudReportHelperNA. New assets go to a POST queue and changed ones to a PATCH queue,
 * and both queues are flushed at the end whichever branch ran.
 */
using Autofac;
using Independentsoft.Office.Spreadsheet;
using ITGlueUtil;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Json;
using System.Windows.Forms;
using static NetworkAssessment.Util.FatMappingSelection;
using static ITGlueUtil.FlexibleAssetTypeManager;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Upserts the organization asset for organizationId. In the manual path an asset is
        /// matched by its trimmed organization name. A location is matched by street, city and
        /// postal code. Jobs are only queued here and are sent when the queues are flushed at the
        /// end of the method.
        /// </summary>
        private void UpsertMSCloudOrganizations(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options)
        {
            // Jobs for assets that already exist in IT Glue are sent here as PATCH requests to the
            // flexible_assets endpoint.
            BulkJobQueue bulkUpdateQueue = new BulkJobQueue(glueHelper, $"flexible_assets", "PATCH");// Update queue
            // New organization assets are POSTed through this queue to the organization's
            // relationships endpoint. The mapping helper also receives it as its create queue.
            BulkJobQueue bulkCreateTrustRelationshipQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");// Create queue

            // Chooses between the user-configured field mapping export and the hand-built payload
            // below.
            if (FatMappingEnabled(FlexibleAssetType.MicrosoftCloudOrganization, itgFatMappingsEnabled, fmslist))
            {
                var orgInfoTableValues = new List<KeyValuePair<string, string>>();
                // The helper fills these collections through ref parameters, so they must be
                // created before each call.
                MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref orgInfoTableValues);

                var techNotificationMailList = new List<string>();
                MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(cloudData, ref techNotificationMailList);

                var onPremiseSyncTableValues = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(cloudData, ref onPremiseSyncTableValues);

                var il8nreportname = "Microsoft Cloud";

                // Keys are localized labels looked up by string id, with the English text as
                // fallback. The lookup key therefore matches the label language used when the org
                // info table was filled.
                string organizationNameAdf = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S112", "Display Name"));
                string street = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S169", "Street"));
                string state = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S170", "State"));
                string city = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S171", "City"));
                string postalcode = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S172", "Postal Code"));
                string country = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S173", "Country"));

                // These defaults are kept when the sync table has no matching entry, so a missing
                // value exports as "not enabled" and an empty date.
                bool onPremiseSyncEnabled = false;
                string onPremiseLastSynced = "";
                if (onPremiseSyncTableValues.ContainsKey(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                {
                    string onPremiseSyncEnabledValueStr = onPremiseSyncTableValues[Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()];
                    // Both sides are lower-cased before comparing, so "YES" and "Yes" give true
                    // against a localized "Yes". Any other text gives false.
                    onPremiseSyncEnabled = onPremiseSyncEnabledValueStr.ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                }
                if (onPremiseSyncTableValues.ContainsKey(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                {
                    onPremiseLastSynced = onPremiseSyncTableValues[Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()];
                }


                // These five dictionaries share contact ids as keys, so one id links a contact's
                // name, mail, phone, mobile and job title.
                Dictionary<string, string> contactIdDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> idMailDict = new Dictionary<string, string>();
                Dictionary<string, string> contactPhoneDict = new Dictionary<string, string>();
                Dictionary<string, string> contactMobileDict = new Dictionary<string, string>();
                Dictionary<string, string> contactJobTitleDict = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(cloudData, ref contactIdDisplayNameDict, ref idMailDict, ref contactPhoneDict, ref contactMobileDict, ref contactJobTitleDict);

                // Unlike the manual path below, this branch only looks up the installed partner
                // relationship type id and does not add the type when it is missing.
                var odatatypePartnerRelationship = fatm.GetInstalledTypeId("MS Cloud Partner Relationship");

                // Each mapping callback ignores its id argument and returns values captured above.
                // The helper matches existing assets on the organization name and then maps
                // fields, contacts, location and partner relationships.
                var fatmhelper = new FATMappingHelper<string>("MS Cloud Organization", fmslist, fatm, organizationId)
                .WithMatchTrait("Organization Name", (id) => organizationNameAdf, false)
                .WithFieldMapping("Organization Name", (id) => organizationNameAdf)
                .WithFieldMappingToContactsByEmails("Technical Notifications sent to", options.ExportContacts, (id) => techNotificationMailList, (email) =>
                {
                    // The contact starts as null, so AddContactIfNull decides whether one is
                    // supplied for this email. The result may still be null, depending on
                    // ExportContacts.
                    JObject contact = null;
                    AddContactIfNull(cloudData, glueHelper, ref contact, email, organizationId, options.ExportContacts);
                    return contact;
                })
                .WithFieldMapping("On-Premise Sync Enabled", (id) => onPremiseSyncEnabled)
                .WithFieldMapping("On-Premise Last Synced", (id) => GetITGlueDateYYYYMMDD(onPremiseLastSynced))
                .WithFieldMappingToContactsByEmails("Organization Contacts", options.ExportContacts, (id) => contactIdDisplayNameDict.Keys.Select(s => MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(s, idMailDict)), (email) =>
                {
                    // The emails for "Organization Contacts" come from looking up each contact id
                    // from the display name table in idMailDict.
                    JObject contact = null;
                    AddContactIfNull(cloudData, glueHelper, ref contact, email, organizationId, options.ExportContacts);
                    return contact;
                })
                .WithFieldMappingToLocation("Location", (id) => street, (id) => city, (id) => postalcode, (id) => state, (id) => country)
                .WithFieldMappingToAssetsBySelector("Partner Relationships", "MS Cloud Partner Relationship", odatatypePartnerRelationship, (id, jt) => true);


                // The helper is given both queues and decides per asset whether to queue a create
                // or an update.
                fatmhelper.CreateRequest("", bulkCreateTrustRelationshipQueue, bulkUpdateQueue);
            }
            else
            {
                // A negative id means the asset type is not installed in IT Glue. It is then
                // created, and its id is read from the "id" field of the response.
                var odatatype = fatm.GetInstalledTypeId("MS Cloud Organization");
                if (odatatype < 0)
                {
                    odatatype = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetType.MicrosoftCloudOrganization))["id"]);
                }

                // Existing assets of this type are fetched for the organization first so they can
                // be matched by name below.
                JArray oassets = glueHelper.GetFlexibleAssetByType(odatatype, organizationId);
                var orgInfoTableValues = new List<KeyValuePair<string, string>>();
                MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref orgInfoTableValues);

                var techNotificationMailList = new List<string>();
                MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(cloudData, ref techNotificationMailList);

                var onPremiseSyncTableValues = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(cloudData, ref onPremiseSyncTableValues);

                var il8nreportname = "Microsoft Cloud";

                string organizationNameAdf = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S112", "Display Name"));
                string street = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S169", "Street"));
                string state = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S170", "State"));
                string city = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S171", "City"));
                string postalcode = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S172", "Postal Code"));
                string country = GetKvpValue(orgInfoTableValues, IL8NHelper._getstring(il8nreportname, "S173", "Country"));

                string techNotifyString = "";
                if (techNotificationMailList.Count > 0)
                {
                    techNotifyString = string.Join(",", techNotificationMailList.ToArray());
                }

                bool onPremiseSyncEnabled = false;
                string onPremiseLastSynced = "";
                if (onPremiseSyncTableValues.ContainsKey(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                {
                    string onPremiseSyncEnabledValueStr = onPremiseSyncTableValues[Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()];
                    onPremiseSyncEnabled = onPremiseSyncEnabledValueStr.ToLower().Equals(MicrosoftCloudReportHelperNA.GetYesString().ToLower());
                }
                if (onPremiseSyncTableValues.ContainsKey(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                {
                    onPremiseLastSynced = onPremiseSyncTableValues[Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()];
                }

                // Without a display name there is nothing to match or create. The method then only
                // flushes the empty queues.
                if (!String.IsNullOrEmpty(organizationNameAdf))
                {
                    JObject existingAsset = null;
                    try
                    {
                        // This is a linear scan, and the first asset whose trimmed
                        // "organization-name" trait equals the trimmed display name is taken. A
                        // read error is logged to glueHelper.Errors and the name is treated as
                        // empty, which matches only an all-blank display name.
                        foreach (JToken asset in oassets)
                        {
                            string organizationname = "";
                            try
                            {
                                organizationname = asset?["attributes"]?["traits"]?["organization-name"]?.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                glueHelper.Errors.Add(String.Format("Error searching organization-name for MS Cloud Organization: {0}", ex));
                            }

                            if (organizationname.Trim() == organizationNameAdf.Trim())
                            {
                                existingAsset = (JObject)asset;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    JObject existing_config_location = null;
                    // Locations are matched on address-1, city and postal-code after trimming.
                    // State and country are not compared. For example, "1 Main St " /
                    // "Springfield" / "12345" matches a location stored as "1 Main St" /
                    // "Springfield" / "12345".
                    JArray itglueLocations = glueHelper.GetLocations(organizationId);
                    try
                    {
                        foreach (JToken location in itglueLocations)
                        {
                            string address_1 = "";
                            string city_val = "";
                            string zip_code = "";
                            try
                            {
                                address_1 = location?["attributes"]?["address-1"]?.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                glueHelper.Errors.Add(String.Format("Error searching address-1 for MS Cloud Organization: {0}", ex));
                            }
                            try
                            {
                                city_val = location?["attributes"]?["city"]?.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                glueHelper.Errors.Add(String.Format("Error searching city for MS Cloud Organization: {0}", ex));
                            }
                            try
                            {
                                zip_code = location?["attributes"]?["postal-code"]?.ToString() ?? "";
                            }
                            catch (Exception ex)
                            {
                                glueHelper.Errors.Add(String.Format("Error searching postal-code for MS Cloud Organization: {0}", ex));
                            }
                            // All three fields must be equal. A location with the same street but
                            // a different postal code is not reused, and a new location is created
                            // further down.
                            if (address_1.Trim() == street.Trim() && city_val.Trim() == city.Trim() && zip_code.Trim() == postalcode.Trim())
                            {
                                existing_config_location = (JObject)location;
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The payload has the JSON:API shape: a type, then attributes, with the asset
                    // fields nested under attributes.traits.
                    var jo = new JObject();
                    jo["type"] = "flexible-assets";

                    var jpa = new JObject();
                    // A new asset needs the owning organization and the asset type id. An existing
                    // one is identified by its id alone, which is what the PATCH queue uses.
                    if (existingAsset == null)
                    {
                        jpa["organization-id"] = organizationId;
                        jpa["flexible-asset-type-id"] = odatatype;
                    }
                    else
                    {
                        jpa["id"] = existingAsset["id"];
                    }

                    JObject jpta = new JObject();

                    // When no existing location matched, the country and region lists are fetched
                    // so AddLocation can resolve the state and country names. If AddLocation
                    // returns null, the "location" trait is left out.
                    if (existing_config_location == null)
                    {
                        JArray itglueCountries = glueHelper.GetCountries();
                        JArray itglueRegions = glueHelper.GetRegions();
                        existing_config_location = glueHelper.AddLocation(itglueCountries, itglueRegions, organizationId, street, street, city, postalcode, state, country);
                        if (existing_config_location != null)
                        {
                            jpta["location"] = existing_config_location["id"].ToString();
                        }
                    }
                    else
                    {
                        jpta["location"] = existing_config_location["id"].ToString();
                    }

                    jpta["organization-name"] = organizationNameAdf;
                    jpta["on-premise-sync-enabled"] = onPremiseSyncEnabled;
                    // The last-synced text is converted by GetITGlueDateYYYYMMDD before export, so
                    // the trait holds that date format and not the raw table text.
                    jpta["on-premise-last-synced"] = GetITGlueDateYYYYMMDD(onPremiseLastSynced);


                    var tlist = new List<string>();
                    // Each nonblank email is resolved to an IT Glue contact: first by looking it
                    // up, then through AddContactIfNull. When ExportContacts is on and no contact
                    // exists yet, a contact is added with only the email filled in. Emails that
                    // end with no contact are skipped.
                    if (techNotificationMailList.Count > 0)
                    {
                        foreach (var email in techNotificationMailList)
                        {
                            if (!String.IsNullOrWhiteSpace(email))
                            {
                                JObject contact = glueHelper.GetContactByEmail(email, organizationId);
                                AddContactIfNull(cloudData, glueHelper, ref contact, email, organizationId, options.ExportContacts);
                                if (contact == null && options.ExportContacts)
                                    contact = glueHelper.AddContact("", "", "", "", email, organizationId);
                                if (contact != null)
                                {
                                    tlist.Add(contact["id"].ToString());
                                }
                            }
                        }
                    }

                    // A single contact id is stored as a plain string and several are stored as a
                    // JSON array. For example, ["12"] becomes "12" and ["12","34"] stays an array.
                    // With no ids the trait is not set at all.
                    if (tlist.Count == 1)
                    {
                        jpta["technical-notifications-sent-to"] = String.Join(",", tlist);
                    }

                    if (tlist.Count > 1)
                    {
                        jpta["technical-notifications-sent-to"] = JToken.FromObject(tlist);
                    }

                    var clist = new List<string>();
                    var odict_contactIdDisplayNameDict = new Dictionary<string, string>();
                    var odict_idMailDict = new Dictionary<string, string>();
                    var odict_contactPhoneDict = new Dictionary<string, string>();
                    var odict_contactMobileDict = new Dictionary<string, string>();
                    var odict_contactJobTitleDict = new Dictionary<string, string>();
                    // The contacts table is read again here into its own dictionaries, independent
                    // of the mapping branch's locals.
                    MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(cloudData, ref odict_contactIdDisplayNameDict, ref odict_idMailDict, ref odict_contactPhoneDict, ref odict_contactMobileDict, ref odict_contactJobTitleDict);

                    var keys = odict_contactIdDisplayNameDict.Keys;
                    foreach (var key in keys)
                    {
                        var display_name = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(key, odict_contactIdDisplayNameDict);
                        var email = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(key, odict_idMailDict);
                        var telephone = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(key, odict_contactPhoneDict);
                        var mobile = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(key, odict_contactMobileDict);
                        var job_title = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey<string>(key, odict_contactJobTitleDict);

                        // Only contacts with a nonblank email are linked, because email is the
                        // only field used to find or create the IT Glue contact.
                        if (!String.IsNullOrWhiteSpace(email))
                        {
                            JObject contact = glueHelper.GetContactByEmail(email, organizationId);
                            AddContactIfNull(cloudData, glueHelper, ref contact, email, organizationId, options.ExportContacts);
                            if (contact == null && options.ExportContacts)
                                contact = glueHelper.AddContact("", "", "", "", email, organizationId);
                            if (contact != null)
                            {
                                clist.Add(contact["id"].ToString());
                            }
                        }
                    }

                    if (clist.Count == 1)
                    {
                        jpta["organization-contacts"] = String.Join(",", clist);
                    }

                    if (clist.Count > 1)
                    {
                        jpta["organization-contacts"] = JToken.FromObject(clist);
                    }

                    // The partner relationship type is created when it is missing, so the lookup
                    // below always has a type id to query.
                    var odataTypePartnerRelationship = fatm.GetInstalledTypeId("MS Cloud Partner Relationship");
                    if (odataTypePartnerRelationship < 0)
                    {
                        odataTypePartnerRelationship = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetType.MicrosoftCloudPartnerRelationship))["id"]);
                    }
                    // Every partner relationship asset of this organization is linked, with no
                    // filtering. This matches the mapping branch, whose selector accepts every
                    // asset.
                    JArray partnerRelationshipAssets = glueHelper.GetFlexibleAssetByType(odataTypePartnerRelationship, organizationId);

                    var partnerRelationshipIds = new List<string>();
                    try
                    {
                        foreach (JToken asset in partnerRelationshipAssets)
                        {
                            try
                            {
                                // An asset without a readable id is skipped by this inner catch
                                // and does not stop the remaining ones from being collected.
                                partnerRelationshipIds.Add(asset["id"].ToString());
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The same single-or-array rule used for contacts applies here: one id is a
                    // string, several are an array, and none leaves the trait unset.
                    if (partnerRelationshipIds.Count == 1)
                    {
                        jpta["partner-relationships"] = String.Join(",", partnerRelationshipIds);
                    }

                    if (partnerRelationshipIds.Count > 1)
                    {
                        jpta["partner-relationships"] = JToken.FromObject(partnerRelationshipIds);
                    }
                    // The traits go inside attributes and the attributes go inside the top-level
                    // object, matching the shape the queues send.
                    jpa["traits"] = jpta;
                    jo["attributes"] = jpa;

                    // A new asset is always queued for creation. An existing one is queued only
                    // when IsDifferent reports a change, so unchanged assets cause no PATCH
                    // request.
                    if (existingAsset == null)
                    {
                        bulkCreateTrustRelationshipQueue.AddJob(new BulkJob(jo));
                    }
                    else
                    {
                        if (fatm.IsDifferent(jo, existingAsset))
                        {
                            bulkUpdateQueue.AddJob(new BulkJob(jo));
                        }
                    }
                }
            }

            // The create queue is flushed before the update queue, so new assets are sent before
            // changes to existing ones.
            bulkCreateTrustRelationshipQueue.Flush();
            bulkUpdateQueue.Flush();
        }
    }
}
