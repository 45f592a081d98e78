/*
 * Makes sure the default flexible asset types exist in IT Glue with the fields that the user's
 * mappings depend on, then runs the export of configurations and flexible assets for one
 * organization. CreateMissingPELMEVANDefaultFATs walks a fixed list of asset types and hands each
 * one to CreateMissingPELMEVANDefaultFat, with the type-group flags and export options deciding
 * which types are included. That method reads the installed default definition for a type and
 * picks out the fields that the mapping list leaves unmapped or targets directly. It then either
 * creates the whole type with those fields or adds each missing field to the type that already
 * exists. Failures inside each per-type call are added to the helper's Errors list instead of
 * being thrown. Export picks or builds the type managers and upserts configurations before
 * flexible assets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using ITGlueUtil;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Brings one default flexible asset type in line with the mapping list. The fat argument
        /// chooses which installed default definition is read from fatm, and every outcome is
        /// reported through fatm.GlueHelper.Errors rather than a return value.
        /// </summary>
        private void CreateMissingPELMEVANDefaultFat(FlexibleAssetTypeManager fatm, List<FatMappingSelection> fmsList, FlexibleAssetTypeManager.FlexibleAssetType fat)
        {
            // Any exception below, for example a JSON path that the definition lacks, stops the
            // rest of the work for this type and records one generic error in the catch.
            try
            {
                JObject installedFATDataJO = fatm.GetFlexibleAssetType(fat);
                // Unlike the null-conditional reads elsewhere, this direct indexing needs the
                // relationships/flexible-asset-fields/data path to exist and to be an array;
                // otherwise the cast or the indexer throws into the catch.
                JArray installedFATDataAtts = (JArray)installedFATDataJO["relationships"]["flexible-asset-fields"]["data"];
                // The type's name from the installed definition is the key that later matches
                // mappings, tag entries and the installed type id lookup.
                string sFatName = installedFATDataJO["attributes"]?["name"]?.ToString();

                // Collects name/kind pairs for the fields that must exist; the kind string later
                // decides the Tag and Select special cases.
                List<KeyValuePair<string, string>> modifiedDefaultKVP;
                modifiedDefaultKVP = new List<KeyValuePair<string, string>>();
                foreach (JObject installedFATDataJA in installedFATDataAtts)
                {
                    string sFieldName = installedFATDataJA["attributes"]?["name"]?.ToString();

                    // Add Custom Fields to modified default list
                    if (!fmsList.Any(s => s.DataType == sFatName && s.DataField == sFieldName) || fmsList.Any(s => s.ITGlueFlexibleAssetType == sFatName && s.ITGlueFlexibleAssetField == sFieldName))
                    {
                        // A field qualifies when no mapping uses it as a source (DataType and
                        // DataField equal to this type and field), or when some mapping names it
                        // as its IT Glue target. Example: with a single mapping Desktop/Owner ->
                        // OtherType/Owner, the Desktop field Owner is skipped, while an unmapped
                        // Desktop field Notes is kept.
                        string sAttKind = installedFATDataJA["attributes"]?["kind"]?.ToString();
                        modifiedDefaultKVP.Add(new KeyValuePair<string, string>(sFieldName, sAttKind));
                    }
                }

                //check to see if PELMEVAN field tags or names have been modified
                if (!modifiedDefaultKVP.Any())
                {
                    // This branch runs only when every field of the type is mapped away as a
                    // source. The dictionary maps tag keys to FAT names, and only the keys whose
                    // value equals this type's name are checked.
                    Dictionary<string, string> tagDictionary = fatm.GetFlexibleAssetTagFatFafAndFatTypeDict();
                    List<string> filteredTagKeys = tagDictionary.Keys.Where(k => tagDictionary[k] == sFatName).ToList();

                    bool foundModifiedPELMEVANDefaultTag = false;
                    foreach (var tag in filteredTagKeys)
                    {
                        // Tag keys have the form DataType + "RFTDELIM" + DataField, so a mapping
                        // with DataType Desktop and DataField Owner matches the key
                        // DesktopRFTDELIMOwner; if several mappings match, FirstOrDefault takes
                        // the first.
                        FatMappingSelection entryCustomMapping = fmsList.Where(s => s.DataType + "RFTDELIM" + s.DataField == tag).FirstOrDefault();

                        // A tagged field means the type is needed when it has no mapping at all,
                        // or when its mapping does anything other than ignore the field; one such
                        // field is enough, so the loop breaks.
                        if (entryCustomMapping == null || entryCustomMapping.ITGlueFlexibleAssetField != "[--IGNORE THIS FIELD--]")
                        {
                            foundModifiedPELMEVANDefaultTag = true;
                            break;
                        }
                    }

                    //if the field name hasn't been modified, but tags have Add any tagged fields to list
                    if (foundModifiedPELMEVANDefaultTag)
                    {
                        // In this case only the fields flagged use-for-title are collected, so the
                        // type is created or extended with just its title fields. The bool cast
                        // throws into the catch if a field lacks that attribute.
                        IEnumerable<JToken> usedForTitleJO = installedFATDataAtts.Where(jo => (bool)jo["attributes"]?["use-for-title"]);
                        foreach (JObject titleField in usedForTitleJO)
                        {
                            string _textSingleLine = titleField["attributes"]?["name"]?.ToString();
                            string _textSingleLineKind = titleField["attributes"]?["kind"]?.ToString();
                            modifiedDefaultKVP.Add(new KeyValuePair<string, string>(_textSingleLine, _textSingleLineKind));
                        }
                    }

                }

                //If modified PELMEVAN Default found
                if (modifiedDefaultKVP.Any())
                {
                    //Check for FAT name, it doesn't exist... create it
                    long ifatID = fatm.GetInstalledTypeId(sFatName);
                    //if PELMEVAN does not exist create it from installed default PELMEVAN
                    if (ifatID < 0)
                    {
                        // Create an array to hold the entire list of attributes 
                        JArray customFlexibleAssetFieldsData = new JArray();

                        // Get the entire list of attributes since it needs to also include all the out of the box attributes
                        // Just add the fields that are custom on top as we have to recreate the whole list regardless
                        foreach (JObject installedFATDataJA in installedFATDataAtts)
                        {
                            // A negative id from GetInstalledTypeId counts as "not installed".
                            // Only fields whose names were collected above are copied, and they
                            // keep their order from the installed definition. Matching is by name
                            // alone, so two fields sharing a name would both be copied.
                            if (modifiedDefaultKVP.Select(kvp => kvp.Key).Contains(installedFATDataJA["attributes"]?["name"]?.ToString()))
                            {
                                customFlexibleAssetFieldsData.Add(installedFATDataJA);
                            }
                        }

                        // add array to new fat
                        installedFATDataJO["relationships"]["flexible-asset-fields"]["data"] = customFlexibleAssetFieldsData;

                        // add fat to glue
                        JObject ifat = fatm.GlueHelper.AddFlexibleAssetType(installedFATDataJO);

                        // The definition object read at the start now holds the filtered field
                        // list and is sent as the new type. A null result is recorded as an error,
                        // and no retry is made.
                        if (ifat == null)
                        {
                            fatm.GlueHelper.Errors.Add("Failed to create PELMEVAN Default FAT: " + sFatName);
                        }
                    }
                    else
                    {
                        //if PELMEVAN DOES Exist, check for missing fields
                        foreach (var fieldKvp in modifiedDefaultKVP)
                        {
                            // For an existing type, each collected field goes to
                            // AddFlexibleAssetFieldIfMissing with the type id, name and kind. Tag
                            // and default value stay null unless the kind needs them.
                            string sFieldTag = null;
                            string sFieldDefaultValue = null;

                            if (fieldKvp.Value == "Tag")
                            {
                                // Tag fields also carry their tag-type, looked up by name in the
                                // installed definition; the first field with that name wins.
                                JToken fieldToken = installedFATDataAtts.Where(jt => jt["attributes"]?["name"]?.ToString() == fieldKvp.Key).FirstOrDefault();
                                sFieldTag = fieldToken["attributes"]?["tag-type"]?.ToString();
                            }
                            else if (fieldKvp.Value == "Select")
                            {
                                // Select fields carry the installed default-value, so the added
                                // field gets the same default.
                                JToken fieldToken = installedFATDataAtts.Where(jt => jt["attributes"]?["name"]?.ToString() == fieldKvp.Key).FirstOrDefault();
                                sFieldDefaultValue = fieldToken["attributes"]?["default-value"]?.ToString();
                            }

                            JObject ifaf = fatm.GlueHelper.AddFlexibleAssetFieldIfMissing(ifatID, fieldKvp.Key, fieldKvp.Value, sFieldTag, sFieldDefaultValue);

                            // A failed add is logged and the loop moves on to the next field, so
                            // one failure does not stop the others.
                            if (ifaf == null)
                            {
                                fatm.GlueHelper.Errors.Add("Failed to add Flexible Asset Field '" + fieldKvp.Key + "' to PELMEVAN Default FAT '" + sFatName + "'");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The enum value is used in the message because sFatName is declared inside the
                // try and is not in scope here.
                fatm.GlueHelper.Errors.Add("Error creating PELMEVAN Default FAT " + fat.ToString());
            }
        }

        /// <summary>
        /// Calls CreateMissingPELMEVANDefaultFat once per selected type in a fixed order: device
        /// and inventory types when useNDFTypes is set, cloud directory types when useCloudTypes is
        /// set, and AWS types when useAwsTypes is set. Each call catches its own failures, so one
        /// failing type does not stop the rest.
        /// </summary>
        public void CreateMissingPELMEVANDefaultFATs(ExportOptions options, List<FatMappingSelection> fmsList, FlexibleAssetTypeManager fatm, bool useNDFTypes, bool useCloudTypes, bool useAwsTypes)
        {
            if (useNDFTypes)
            {
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.DESKTOP);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.SERVER);

                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.BDR);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.INTERFACE);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.PRINTER);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.ROUTER);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.SWITCH);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.UPS);
                // Types in this group are on by default and the Exclude options remove them. The
                // cloud and AWS groups below work the other way and need an Include option for
                // each type.
                if (!options.ExcludeWindowsServices)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.WINDOWS_SERVICES);
                }
                if (!options.ExcludeServerFeaturesAndOptions)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.FEATURES);
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.OPTIONS);
                }
                if (!options.ExcludeStartupPrograms)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.STARTUP_APPLICATIONS);
                }

                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.INTERNET);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.INSPECTED_AT);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.INSPECTION_RESULTS_SUMMARY);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.LICENSING);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.LICENSES);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.VOLUMES);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.ALERTS);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.PERFORMANCE);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.DEVICES);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.PATCHES);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.ANTIVIRUS);
                if (!options.ExcludeNetworkShares)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.NETWORK_SHARES);
                }
                if (!options.ExcludeInstalledApplications)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.INSTALLED_APPLICATIONS);
                }
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.NETWORK_ADAPTERS);
                CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.MOBILE_DEVICES);
            }

            if (useCloudTypes)
            {
                // Every cloud type is opt-in: if useCloudTypes is true but no Include option is
                // set, nothing is created here.
                if (options.IncludeMSCloudUsers)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_USERS);
                }
                if (options.IncludeMSCloudGuestUsers)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_GUESTS);
                }
                if (options.IncludeMSCloudPartnerRelationships)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_PARTNERS);
                }
                if (options.IncludeMSCloudOrganizations)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.MSAAD_ORGS);
                }
                if (options.IncludeMSCloudDomains)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_DOMAINS);
                }
                if (options.IncludeMSCloudApplications)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.MSAAD_APPS);
                }
                if (options.IncludeMSCloudProxyAddresses)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_ALIASES);
                }
                if (options.IncludeMSCloudGroups)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_GROUPS);
                }
                if (options.IncludeMSCloudOnPremiseSyncedGroups)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.O365_SYNCED_GROUPS);
                }
                if (options.IncludeMSCloudDevices)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.MSAAD_DEVICES);
                }
            }

            if (useAwsTypes)
            {
                // AWS types are likewise created only when their own Include option is set.
                if (options.IncludeAwsRegions)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_REGIONS);
                }
                if (options.IncludeAwsEc2Instances)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_EC2);
                }
                if (options.IncludeAwsEnabledServices)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_SERVICES);
                }
                if (options.IncludeAwsIamUsers)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_IAM);
                }
                if (options.IncludeAwsRdsInstances)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_RDS);
                }
                if (options.IncludeAwsS3Buckets)
                {
                    CreateMissingPELMEVANDefaultFat(fatm, fmsList, FlexibleAssetTypeManager.FlexibleAssetType.AWS_S3);
                }
            }
        }

        /// <summary>
        /// Runs the export for one organization. It prepares the flexible asset and configuration
        /// type managers, then upserts configurations and then flexible assets.
        /// </summary>
        public void Export(ITGlueHelper glueHelper, AssessmentData data, long organizationId, ExportOptions options, SQLite.Data.CloudData cloudData, SQLite.Data.AzureData azureData, SQLite.Data.AwsData awsData, string[] savedServices,
            bool itgFatMappingsEnabled, List<string> enabledItgNewFeatures, List<FatMappingSelection> fmslist, FlexibleAssetTypeManager fatmPassed = null)
        {
            if (options == null)
            {
                // A null options object is replaced by one that turns on computers, contacts and
                // flexible assets; every other option keeps the value ExportOptions gives it by
                // default.
                options = new ExportOptions()
                {
                    ExportComputers = true,
                    ExportContacts = true,
                    ExportFlexibleAssets = true
                };
            }

            FlexibleAssetTypeManager fatm;
            // A manager passed in by the caller is used only when FAT mappings are enabled. When
            // mappings are off, or no manager is passed, a new one is built from the installed
            // flexible asset types, so fatmPassed is ignored with mappings off.
            if (itgFatMappingsEnabled && fatmPassed != null)
            {
                fatm = fatmPassed;
            }
            else
            {
                fatm = new FlexibleAssetTypeManager(GetInstalledFlexibleAssetTypes(glueHelper), glueHelper);
            }

            // The same configuration type manager instance is passed to both upserts below.
            ConfigurationTypeManager ctm = new ConfigurationTypeManager(GetInstalledConfigurationTypes(glueHelper), glueHelper);

            UpsertConfigurations(glueHelper, ctm, GetInstalledManufacturers(glueHelper), data, organizationId, options);
            // Flexible assets are upserted after configurations. They receive the cloud, Azure,
            // AWS and saved-service data, along with the mapping flag, the feature list and the
            // mapping list, all unchanged.
            UpsertFlexibleAssets(glueHelper, fatm, ctm, data, organizationId, options, cloudData, azureData, awsData, savedServices, itgFatMappingsEnabled, enabledItgNewFeatures, fmslist);
        }

        #region Delegates

        /// <summary>
        /// Delegate shapes for the per-kind upsert methods. This AWS form takes AwsData and the
        /// mapping list but no mapping flag.
        /// </summary>
        delegate void UpsertAwsFlexibleAsset(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AwsData data, long organizationId, List<FatMappingSelection> fmsList);
        /// <summary>
        /// Basic form over AssessmentData with the mapping flag and the mapping list; the
        /// WithOptions variant below adds ExportOptions as its last parameter.
        /// </summary>
        delegate void UpsertFlexibleAsset(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist);
        delegate void UpsertFlexibleAssetWithOptions(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options);
        /// <summary>
        /// Cloud form that also takes CloudData, AzureData and the saved service names; its
        /// WithOptions variant adds ExportOptions last.
        /// </summary>
        delegate void UpsertMcamFlexibleAsset(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist);
        delegate void UpsertMcamFlexibleAssetWithOptions(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, CloudData cloudData, AzureData azureData, string[] savedServices, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options);

        #endregion
    }
}
