/*
 * Pushes the Windows services, enabled server features, enabled optional features and startup
 * programs recorded for each computer in the assessment data into IT Glue flexible assets for one
 * organization. Each method walks domains, then each domain's computers, then that computer's
 * items. When user field mappings are enabled for the asset type, each item goes to a
 * FATMappingHelper. Otherwise the method makes sure the asset type exists, loads the existing
 * assets once, matches each item by name and computer, and builds the JSON payload itself. New
 * assets become POST jobs and changed ones PATCH jobs, and both queues are flushed at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Independentsoft.Office;
using Independentsoft.Office.Odf;
using Independentsoft.Office.Odf.Enums;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Util;
using Utility;
using MindFusion.Drawing;
using Cell = Independentsoft.Office.Spreadsheet.Cell;
using Header = Independentsoft.Office.Odf.Header;
using HorizontalAlignment = Independentsoft.Office.Odf.Enums.HorizontalAlignment;
using Row = Independentsoft.Office.Spreadsheet.Row;
using ITGlueUtil;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Syncs every computer's Windows services as "Windows Service" flexible assets. If there
        /// are no domains, no items are processed and only the queue flushes run. FatMappingEnabled
        /// chooses between the mapping-helper path and the fixed-trait path.
        /// </summary>
        private void UpsertWindowsService(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // PATCH jobs go to the flat flexible_assets endpoint, while POST jobs are scoped to
            // the organization's relationships endpoint. Jobs are buffered here and sent by the
            // Flush calls at the end of the method.
            BulkJobQueue updateFlexibleAssetBulkQueue = new BulkJobQueue(glueHelper, $"flexible_assets", "PATCH");
            BulkJobQueue createFlexibleAssetRelationshipBulkQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");

            // Domains are the outer level of the walk. Computers and their services are read per
            // domain id and per computer id inside the loops.
            List<SqlDomain> domains = data.GetDomains();
            long ctmintid = ctm.GetInstalledTypeId("Computer");

            // A null list and an empty list are treated the same: nothing is queued.
            if (domains != null && domains.Count > 0)
            {
                // The choice is made from the global mapping switch together with the user's
                // selections for this asset type. When it is true, FATMappingHelper builds the
                // requests instead of the hand-built trait layout in the else branch.
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.WindowsServices, itgFatMappingsEnabled, fmslist))
                {
                    bool runsAgainstConfigName = true;
                    // Configurations are fetched once, before the walk, and handed to
                    // WithFieldMappingToConfiguration. The Computer field is then resolved against
                    // this list instead of being queried for each service.
                    JArray configs = glueHelper.GetConfigurations(organizationId, false);
                    /// temporary variables to be used inside the Match functions below, these MUST be populated with the current single asset being considered inside the enumeration below...
                    Computer currentComputer = null;
                    // These two locals are captured by the helper's lambdas below. The lambdas are
                    // evaluated inside CreateRequest, not when they are declared, so both locals
                    // must hold the current item's domain and computer before each call.
                    SqlDomain currentDomain = null;

                    // The Computer tag trait is matched on the bare computer name, for example
                    // "PC01". The other methods here match on the domain-qualified form instead.
                    // runsAgainstConfigName is passed as the third argument, and only this helper
                    // passes it. An existing asset is matched by the computer together with the
                    // service name.
                    FATMappingHelper<WindowsService> fhelper = new FATMappingHelper<WindowsService>("Windows Service", fmslist, fatm, organizationId).WithMatchTagTraitByName("Computer", (winsvc) =>
                            {
                                return (currentComputer.Name);
                            }, runsAgainstConfigName)
                        .WithMatchTrait("Service Name", (winsvc) =>
                            {
                                return winsvc.Name;
                            })
                        .WithFieldMappingToConfiguration("Computer", ctm, configs, (winsvc) => currentComputer, (winsvc) => currentDomain.Name)
                        .WithFieldMapping("Service Name", (winsvc) => winsvc.Name)
                        .WithFieldMapping("Display Name", (winsvc) => winsvc.DisplayName)
                        .WithFieldMapping("Startup Type", (winsvc) => winsvc.StartMode == "Auto" ? "Automatic" : winsvc.StartMode)
                        .WithFieldMapping("Run As", (winsvc) => winsvc.StartName);
                    foreach (SqlDomain domain in domains)
                    {
                        // Must be assigned before the computers are processed, because the
                        // Computer field mapping reads currentDomain.Name when CreateRequest runs.
                        currentDomain = domain;
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);

                        foreach (Computer computer in computers)
                        {
                            // Assigned before the services loop so that every service of this
                            // computer resolves its Computer tag and field to this computer.
                            currentComputer = computer;
                            List<WindowsService> wsList = data.GetWindowsServices(computer.Id);

                            foreach (WindowsService windowsService in wsList)
                            {
                                // The helper decides whether the service becomes a new asset or an
                                // update of an existing one. It adds the job to one of the two
                                // queues passed in.
                                fhelper.CreateRequest(windowsService, createFlexibleAssetRelationshipBulkQueue, updateFlexibleAssetBulkQueue);
                                if (fhelper.HasAmbiguity)
                                {
                                    return;
                                }
                            }
                        }
                    }

                }
                else
                {
                    //check if our flexible asset type needs to be installed
                    long waFatId = fatm.GetInstalledTypeId("Windows Service");
                    // A negative id is read as "type not installed". The type definition from fatm
                    // is posted, and the id of the created type is taken from the response's "id"
                    // value.
                    if (waFatId < 0)
                    {
                        //Flexible asset type needs to be created. Create it now
                        dynamic type = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.WindowsServices);
                        waFatId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(type)["id"]);
                    }

                    //Grab Windows Services from ITG
                    JArray computersToAdd = glueHelper.GetFlexibleAssetByType(waFatId, organizationId);

                    // Fetched once and reused by GetMatchingComputer for every service, so
                    // matching a computer costs no extra request.
                    JArray configs = glueHelper.GetConfigurations(organizationId, false);

                    // The existing Windows Service assets were loaded in one call above. Each
                    // lookup below is therefore an in-memory search over that array.
                    foreach (SqlDomain domain in domains)
                    {
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<WindowsService> wsList = data.GetWindowsServices(computer.Id);

                            foreach (WindowsService windowsService in wsList)
                            {
                                JObject faWs = null;
                                try
                                {
                                    // An asset matches only when its name equals the service name
                                    // and the first value of its "computer" trait is named after
                                    // this computer. For example, service "Spooler" on "PC01"
                                    // matches only an asset named "Spooler" whose first linked
                                    // computer is "PC01".
                                    faWs = computersToAdd.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == windowsService.Name && j["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() == computer.Name) as JObject;
                                    if (faWs == null)
                                    {
                                        return; /// skip attempting to make any updates if we failed to find the base Windows Services to apply our new fields to... and just quit early silently
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Indexing a token of an unexpected shape can throw. The
                                    // exception text is collected in glueHelper.Errors and
                                    // processing goes on with faWs left null.
                                    glueHelper.Errors.Add($"Error searching Windows Service for '{windowsService.Name}' with computer name '{computer.Name}': {e}");
                                }

                                JObject comp = null;
                                if (computer != null)
                                {
                                    // Looks the computer up in the prefetched configurations by
                                    // first IPv4 MAC, service tag, name and domain name. If a
                                    // match is found, its id becomes the "computer" trait;
                                    // otherwise the trait is left out.
                                    comp = ctm.GetMatchingComputer(configs, computer.GetFirstIpv4MacAddress(), computer.ServiceTag, computer.Name, domain.Name);
                                }
                                // The payload has the JSON:API shape {type, attributes{...,
                                // traits}}. A new asset carries organization-id and
                                // flexible-asset-type-id. An existing one carries its id, which is
                                // what the PATCH is applied to.
                                JObject faData = new JObject();
                                faData["type"] = "flexible-assets";
                                JObject faAttr = new JObject();
                                if (faWs == null)
                                {
                                    faAttr["organization-id"] = organizationId;
                                    faAttr["flexible-asset-type-id"] = waFatId;
                                }
                                else
                                {
                                    faAttr["id"] = faWs["id"];
                                }
                                JObject faTraitsAndOverrides = new JObject();
                                // The trait keys are the hyphenated forms of the field names used
                                // in the mapping branch, for example "Startup Type" becomes
                                // "startup-type".
                                faTraitsAndOverrides["service-name"] = windowsService.Name;
                                if (comp != null)
                                    faTraitsAndOverrides["computer"] = comp["id"].ToString();
                                faTraitsAndOverrides["display-name"] = windowsService.DisplayName;
                                faTraitsAndOverrides["startup-type"] = windowsService.StartMode == "Auto" ? "Automatic" : windowsService.StartMode;
                                faTraitsAndOverrides["run-as"] = windowsService.StartName;
                                faAttr["traits"] = faTraitsAndOverrides;
                                faData["attributes"] = faAttr;
                                if (faWs == null)
                                {
                                    createFlexibleAssetRelationshipBulkQueue.AddJob(new BulkJob(faData));
                                }
                                else
                                {
                                    // fatm.IsDifferent compares the new payload with the fetched
                                    // asset. Only when it reports a difference is a PATCH queued,
                                    // so unchanged services send no request.
                                    if (fatm.IsDifferent(faData, faWs))
                                    {
                                        updateFlexibleAssetBulkQueue.AddJob(new BulkJob(faData));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Flush the rest
            createFlexibleAssetRelationshipBulkQueue.Flush();
            // Sends whatever jobs are still buffered. In this method creates are flushed before
            // updates.
            updateFlexibleAssetBulkQueue.Flush();
        }

        /// <summary>
        /// Syncs each computer's enabled server features as "Enabled Server Feature" assets. Each
        /// asset is linked to the computer's "AD Computer" flexible asset, not to a configuration.
        /// </summary>
        private void UpsertEnabledServerFeature(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            BulkJobQueue updateFlexibleAssetBulkQueue = new BulkJobQueue(glueHelper, $"flexible_assets", "PATCH");
            BulkJobQueue createFlexibleAssetRelationshipBulkQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            List<SqlDomain> domains = data.GetDomains();

            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.EnabledServerFeature, itgFatMappingsEnabled, fmslist))
                {
                    // The AD Computer type id lets the helper resolve the Computer field to an
                    // existing AD Computer asset by its name.
                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");
                    SqlDomain currentDomain = null;
                    Computer currentComputer = null;

                    // The computer key is "ShortName\Name". For example, domain "CORP" and
                    // computer "PC01" give "CORP\PC01". The same key is used both to match
                    // existing assets and to find the AD Computer asset to link. Both lambdas read
                    // currentDomain and currentComputer only when CreateRequest runs.
                    FATMappingHelper<Feature> fhelper = new FATMappingHelper<Feature>("Enabled Server Feature", fmslist, fatm, organizationId).WithMatchTagTraitByName("Computer", (esf) =>
                            {
                                return ($"{currentDomain.ShortName}\\{currentComputer.Name}");
                            })
                        .WithMatchTrait("Feature", (esf) =>
                            {
                                return esf.Name;
                            })
                        .WithFieldMapping("Feature", (esf) => esf.Name)
                        .WithFieldMappingToAssetByName("Computer", "AD Computer", adcompfatid, (esf) => ($"{currentDomain.ShortName}\\{currentComputer.Name}"))
                        .WithFieldMapping("Feature ID", (esf) => esf.FeatureId)
                        .WithFieldMapping("Parent ID", (esf) => esf.ParentId);

                    foreach (SqlDomain domain in domains)
                    {
                        // Set per domain before any feature is handed to the helper, because the
                        // computer key uses its ShortName.
                        currentDomain = domain;
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<Feature> features = data.GetServerFeaturesForComputerId(computer.Id);
                            // Assigned after the features are read but before the first
                            // CreateRequest for this computer, which is the point at which the
                            // lambdas need it.
                            currentComputer = computer;
                            foreach (Feature feature in features)
                            {
                                // Every feature goes through CreateRequest with the same pair of
                                // queues, so all creates and updates collect in them until the
                                // final flush.
                                fhelper.CreateRequest(feature, createFlexibleAssetRelationshipBulkQueue, updateFlexibleAssetBulkQueue);
                            }
                        }
                    }
                }
                else
                {
                    //check if our flexible asset type needs to be installed
                    long esfFatId = fatm.GetInstalledTypeId("Enabled Server Feature");
                    // Same install check as for Windows Service: a negative id leads to creating
                    // the type and using the id returned for it.
                    if (esfFatId < 0)
                    {
                        //Flexible asset type needs to be created. Create it now.
                        dynamic type = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.EnabledServerFeature);
                        esfFatId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(type)["id"]);
                    }

                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");
                    // All existing assets of this type for the organization are loaded once. The
                    // AD Computer assets loaded next are used to resolve the computer link.
                    JArray esfToAdd = glueHelper.GetFlexibleAssetByType(esfFatId, organizationId); //this is all of the existing assets, which we iterate to update as desired below...

                    //Grab AD Computers from ITG
                    JArray adCompList = glueHelper.GetFlexibleAssetByType(adcompfatid, organizationId);

                    // iterate all available features in the database, either updating or creating
                    foreach (SqlDomain domain in domains)
                    {
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<Feature> features = data.GetServerFeaturesForComputerId(computer.Id);

                            foreach (Feature feature in features)
                            {
                                // The same "ShortName\Name" key as in the mapping branch, so both
                                // paths find the same assets. For example, "CORP\PC01".
                                string _sComputerName = $"{domain.ShortName}\\{computer.Name}";

                                //find any existing that match the current computer and feature...
                                JObject faEsf = null;
                                try
                                {
                                    // A match requires the asset name to equal the feature name
                                    // and the first computer value to carry the qualified key. The
                                    // same feature on two computers therefore maps to two separate
                                    // assets.
                                    faEsf = esfToAdd.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == feature.Name && j["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    // A lookup failure is recorded and the feature is then treated
                                    // as new, since faEsf stays null.
                                    glueHelper.Errors.Add($"Error searching Enabled Server Feature for '{feature.Name}' with computer name '{_sComputerName}': {e}");
                                }

                                JObject comp = null;
                                try
                                {
                                    // The AD Computer asset is found by its name alone, which must
                                    // equal the qualified key. If none is found, comp stays null
                                    // and the computer trait is omitted.
                                    comp = adCompList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add($"Error searching AD Computer asset for Enabled Server Feature with computer name '{_sComputerName}': {e}");
                                }

                                // The same payload shape as the Windows Service path: new assets
                                // carry the organization and type ids, existing ones carry only
                                // their id.
                                JObject faData = new JObject();
                                faData["type"] = "flexible-assets";
                                JObject faAttr = new JObject();
                                if (faEsf == null)
                                {
                                    faAttr["organization-id"] = organizationId;
                                    faAttr["flexible-asset-type-id"] = esfFatId;
                                }
                                else
                                {
                                    faAttr["id"] = faEsf["id"];
                                }
                                JObject faTraitsAndOverrides = new JObject();
                                faTraitsAndOverrides["feature"] = feature.Name;
                                if (comp != null)
                                    faTraitsAndOverrides["computer"] = comp["id"].ToString();
                                // Feature ID and Parent ID are copied as read from the feature
                                // record, with no conversion.
                                faTraitsAndOverrides["feature-id"] = feature.FeatureId;
                                faTraitsAndOverrides["parent-id"] = feature.ParentId;
                                faAttr["traits"] = faTraitsAndOverrides;
                                faData["attributes"] = faAttr;
                                if (faEsf == null)
                                {
                                    createFlexibleAssetRelationshipBulkQueue.AddJob(new BulkJob(faData));
                                }
                                else
                                {
                                    // The PATCH is queued only when the built payload differs from
                                    // the stored asset.
                                    if (fatm.IsDifferent(faData, faEsf))
                                    {
                                        updateFlexibleAssetBulkQueue.AddJob(new BulkJob(faData));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Here updates are flushed before creates, the reverse of the Windows Service method.
            updateFlexibleAssetBulkQueue.Flush();
            createFlexibleAssetRelationshipBulkQueue.Flush();
        }

        /// <summary>
        /// Syncs each computer's enabled optional features as "Enabled Optional Feature" assets. It
        /// follows the same structure as the server-feature method, but reads optional features and
        /// sends a Caption field instead of the feature and parent ids.
        /// </summary>
        private void UpsertEnabledOptionalFeature(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            BulkJobQueue updateFlexibleAssetBulkQueue = new BulkJobQueue(glueHelper, $"flexible_assets", "PATCH");
            BulkJobQueue createFlexibleAssetRelationshipBulkQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            List<SqlDomain> domains = data.GetDomains();

            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.EnabledOptionalFeature, itgFatMappingsEnabled, fmslist))
                {
                    // Used by WithFieldMappingToAssetByName to link each optional feature to the
                    // AD Computer asset whose name is the qualified computer key.
                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");
                    SqlDomain currentDomain = null;
                    Computer currentComputer = null;

                    // Matching uses the "ShortName\Name" computer key plus the feature name. Both
                    // captured locals must be current when CreateRequest evaluates the lambdas.
                    FATMappingHelper<Feature> fhelper = new FATMappingHelper<Feature>("Enabled Optional Feature", fmslist, fatm, organizationId).WithMatchTagTraitByName("Computer", (eof) =>
                            {
                                return ($"{currentDomain.ShortName}\\{currentComputer.Name}");
                            })
                        .WithMatchTrait("Feature", (eof) =>
                            {
                                return eof.Name;
                            })
                        .WithFieldMapping("Feature", (eof) => eof.Name)
                        .WithFieldMappingToAssetByName("Computer", "AD Computer", adcompfatid, (eof) => ($"{currentDomain.ShortName}\\{currentComputer.Name}"))
                        .WithFieldMapping("Caption", (eof) => eof.Caption);

                    foreach (SqlDomain domain in domains)
                    {
                        // Must be set before the computers of this domain are processed, because
                        // every key built for them starts with this domain's ShortName.
                        currentDomain = domain;
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<Feature> features = data.GetOptionalFeaturesForComputerId(computer.Id);
                            // Set before the inner loop so that each optional feature resolves to
                            // this computer.
                            currentComputer = computer;
                            foreach (Feature feature in features)
                            {
                                // The helper queues either a create or an update for the feature,
                                // using the same two queues as in the other methods.
                                fhelper.CreateRequest(feature, createFlexibleAssetRelationshipBulkQueue, updateFlexibleAssetBulkQueue);
                            }
                        }
                    }
                }
                else
                {
                    //check if our flexible asset type needs to be installed
                    long eofFatId = fatm.GetInstalledTypeId("Enabled Optional Feature");
                    // The "Enabled Optional Feature" type is created on demand when its id is
                    // negative, and its new id is taken from the response.
                    if (eofFatId < 0)
                    {
                        //Flexible asset type needs to be created. Create it now.
                        dynamic type = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.EnabledOptionalFeature);
                        eofFatId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(type)["id"]);
                    }

                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");
                    // The existing optional-feature assets and the AD Computer assets are each
                    // fetched once. All matching below runs against these arrays in memory.
                    JArray eofToAdd = glueHelper.GetFlexibleAssetByType(eofFatId, organizationId); //this is all of the existing assets, which we iterate to update as desired below...

                    //Grab AD Computers from ITG
                    JArray adCompList = glueHelper.GetFlexibleAssetByType(adcompfatid, organizationId);

                    // iterate all available features in the database, either updating or creating
                    foreach (SqlDomain domain in domains)
                    {
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<Feature> features = data.GetOptionalFeaturesForComputerId(computer.Id);
                            foreach (Feature feature in features)
                            {
                                // The qualified computer key, for example "CORP\PC01". It must
                                // equal the AD Computer asset name for the link to resolve.
                                string _sComputerName = $"{domain.ShortName}\\{computer.Name}";

                                //find any existing that match the current computer and feature...
                                JObject faEof = null;
                                try
                                {
                                    // An existing asset matches on feature name plus the first
                                    // linked computer's name. A thrown lookup is logged and the
                                    // feature is then handled as new.
                                    faEof = eofToAdd.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == feature.Name && j["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add($"Error searching Enabled Optional Feature for '{feature.Name}' with computer name '{_sComputerName}': {e}");
                                }

                                JObject comp = null;
                                try
                                {
                                    // The AD Computer lookup is by name only. On no match or an
                                    // error the computer trait is left unset.
                                    comp = adCompList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add($"Error searching AD Computer asset for Enabled Optional Feature with computer name '{_sComputerName}': {e}");
                                }

                                // New assets get the organization and type ids, existing assets
                                // get their own id, in the same structure as the other upserts.
                                JObject faData = new JObject();
                                faData["type"] = "flexible-assets";
                                JObject faAttr = new JObject();
                                if (faEof == null)
                                {
                                    faAttr["organization-id"] = organizationId;
                                    faAttr["flexible-asset-type-id"] = eofFatId;
                                }
                                else
                                {
                                    faAttr["id"] = faEof["id"];
                                }
                                JObject faTraitsAndOverrides = new JObject();
                                faTraitsAndOverrides["feature"] = feature.Name;
                                if (comp != null)
                                    faTraitsAndOverrides["computer"] = comp["id"].ToString();
                                // Caption is the only descriptive trait besides the feature name
                                // and the computer link.
                                faTraitsAndOverrides["caption"] = feature.Caption;
                                faAttr["traits"] = faTraitsAndOverrides;
                                faData["attributes"] = faAttr;
                                if (faEof == null)
                                {
                                    createFlexibleAssetRelationshipBulkQueue.AddJob(new BulkJob(faData));
                                }
                                else
                                {
                                    // Only payloads that differ from the stored asset produce a
                                    // PATCH job.
                                    if (fatm.IsDifferent(faData, faEof))
                                    {
                                        updateFlexibleAssetBulkQueue.AddJob(new BulkJob(faData));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Updates are flushed first, then creates, so any jobs still buffered are sent.
            updateFlexibleAssetBulkQueue.Flush();
            createFlexibleAssetRelationshipBulkQueue.Flush();
        }

        /// <summary>
        /// Syncs each computer's startup programs as "Startup Program" assets. A program is
        /// identified by its startup item together with the qualified computer key, and is linked
        /// to the computer's AD Computer asset.
        /// </summary>
        private void UpsertStartupProgram(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            BulkJobQueue updateFlexibleAssetBulkQueue = new BulkJobQueue(glueHelper, $"flexible_assets", "PATCH");
            BulkJobQueue createFlexibleAssetRelationshipBulkQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            List<SqlDomain> domains = data.GetDomains();
            long ctmintid = ctm.GetInstalledTypeId("Computer");

            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.StartupProgram, itgFatMappingsEnabled, fmslist))
                {
                    // computerTemp plays the role that currentComputer plays in the other methods.
                    // It is captured by the lambdas below and must hold the current program's
                    // computer whenever CreateRequest runs.
                    Computer computerTemp = null;
                    SqlDomain currentDomain = null;
                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");

                    // An existing asset is matched on both the Startup Item trait and the Computer
                    // tag, so the same item on different computers stays separate.
                    FATMappingHelper<StartupProgram> fhelper = new FATMappingHelper<StartupProgram>("Startup Program", fmslist, fatm, organizationId).WithMatchTrait("Startup Item", (d) =>
                            {
                                return (d.StartupItem);
                            })
                        .WithMatchTagTraitByName("Computer", (d) =>
                            {
                                // The key has the form "ShortName\Name", for example "CORP\PC01".
                                // It is read from currentDomain and computerTemp at call time.
                                return ($"{currentDomain.ShortName}\\{computerTemp.Name}");
                            })
                        .WithFieldMapping("Startup Item", (d) => d.StartupItem)
                        .WithFieldMapping("Manufacturer", (d) => d.Manufacturer)
                        .WithFieldMapping("Command", (d) => d.Command)
                        .WithFieldMapping("Registry Location", (d) => d.Location)
                        .WithFieldMappingToAssetByName("Computer", "AD Computer", adcompfatid, (d) => ($"{currentDomain.ShortName}\\{computerTemp.Name}"));
                    foreach (SqlDomain domain in domains)
                    {
                        // Set per domain before any computer in it is processed, because both
                        // computer lambdas read its ShortName.
                        currentDomain = domain;
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<StartupProgram> programs = data.GetStartupProgramsForComputerId(computer.Id);
                            // Assigned before the programs loop so that each program is tied to
                            // this computer.
                            computerTemp = computer;
                            foreach (StartupProgram program in programs)
                            {
                                // Each program is passed with both queues, and the helper picks
                                // create or update.
                                fhelper.CreateRequest(program, createFlexibleAssetRelationshipBulkQueue, updateFlexibleAssetBulkQueue);
                            }
                        }
                    }
                }
                else
                {
                    //check if our flexible asset type needs to be installed
                    long spFatId = fatm.GetInstalledTypeId("Startup Program");
                    // The Startup Program type is installed on first use when its id is negative.
                    // The response's "id" then becomes spFatId.
                    if (spFatId < 0)
                    {
                        //Flexible asset type needs to be created. Create it now.
                        dynamic type = fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.StartupProgram);
                        spFatId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(type)["id"]);
                    }

                    //Grab AD Computers from ITG
                    long adcompfatid = fatm.GetInstalledTypeId("AD Computer");
                    // The existing startup-program assets are loaded once for matching. agList,
                    // loaded next, holds the AD Computer assets used for the computer link.
                    JArray spToAdd = glueHelper.GetFlexibleAssetByType(spFatId, organizationId);

                    JArray agList = glueHelper.GetFlexibleAssetByType(adcompfatid, organizationId);

                    foreach (SqlDomain domain in domains)
                    {
                        List<Computer> computers = data.GetComputerDetailsByDomain(domain.id);
                        foreach (Computer computer in computers)
                        {
                            List<StartupProgram> programs = data.GetStartupProgramsForComputerId(computer.Id);
                            foreach (StartupProgram program in programs)
                            {
                                // The qualified key shared with the mapping branch, for example
                                // "CORP\PC01".
                                string _sComputerName = $"{domain.ShortName}\\{computer.Name}";

                                JObject faEof = null;
                                try
                                {
                                    // The asset name must equal the startup item, and the first
                                    // linked computer must carry the qualified key. On an
                                    // exception the error is logged and the program is handled as
                                    // new.
                                    faEof = spToAdd.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == program.StartupItem && j["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add($"Error searching Startup Program for '{program.StartupItem}' with computer name '{_sComputerName}': {e}");
                                }

                                JObject comp = null;
                                try
                                {
                                    // Finds the AD Computer asset whose name equals the key. With
                                    // no match the computer trait is omitted.
                                    comp = agList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == _sComputerName) as JObject;
                                }
                                catch (Exception e)
                                {
                                    glueHelper.Errors.Add($"Error searching AD Computer asset for Startup Program with computer name '{_sComputerName}': {e}");
                                }

                                // New assets carry the organization and type ids, existing ones
                                // their id, in the same shape as the other methods.
                                JObject faData = new JObject();
                                faData["type"] = "flexible-assets";
                                JObject faAttr = new JObject();
                                if (faEof == null)
                                {
                                    faAttr["organization-id"] = organizationId;
                                    faAttr["flexible-asset-type-id"] = spFatId;
                                }
                                else
                                {
                                    faAttr["id"] = faEof["id"];
                                }
                                JObject faTraitsAndOverrides = new JObject();
                                faTraitsAndOverrides["startup-item"] = program.StartupItem;
                                if (comp != null)
                                    faTraitsAndOverrides["computer"] = comp["id"].ToString();
                                faTraitsAndOverrides["manufacturer"] = program.Manufacturer;
                                faTraitsAndOverrides["command"] = program.Command;
                                // The "registry-location" trait takes the program's Location
                                // value.
                                faTraitsAndOverrides["registry-location"] = program.Location;
                                faAttr["traits"] = faTraitsAndOverrides;
                                faData["attributes"] = faAttr;
                                if (faEof == null)
                                {
                                    createFlexibleAssetRelationshipBulkQueue.AddJob(new BulkJob(faData));
                                }
                                else
                                {
                                    // A PATCH is queued only if fatm.IsDifferent reports a change
                                    // against the stored asset.
                                    if (fatm.IsDifferent(faData, faEof))
                                    {
                                        updateFlexibleAssetBulkQueue.AddJob(new BulkJob(faData));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Creates are flushed before updates, matching the order used in the Windows Service
            // method.
            createFlexibleAssetRelationshipBulkQueue.Flush();
            updateFlexibleAssetBulkQueue.Flush();
        }
    }
}
