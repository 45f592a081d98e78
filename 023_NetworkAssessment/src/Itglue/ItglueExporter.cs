/*
 * Reads IT Glue lookup lists and pushes Active Directory domains and domain controllers from the
 * assessment data into IT Glue as flexible assets. The lookup helpers turn JSON API arrays into
 * name-to-id dictionaries. Each upsert method builds two bulk queues: one POSTs new assets under
 * the organization and the other PATCHes existing ones. It fills them through a FATMappingHelper
 * when user mappings are enabled, or otherwise by matching existing assets itself, and flushes
 * both at the end. On the built-in path the controller upsert links each controller to an AD
 * Domain asset looked up by name, so running the domain upsert first lets that link be filled.
 */
using Independentsoft.Office.ContentType;
using Independentsoft.Office.Drawing;
using Ionic.Zip;
using ITGlueUtil;
using ITGlueUtil.Interfaces;
using MindFusion.Common.Win32;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Layout;
using NetworkAssessment.Itglue;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using File = System.IO.File;

namespace NetworkAssessment.Itglue
{
    /// <summary>
    /// Export assessment data to IT Glue
    /// </summary>
    public partial class ItglueExporter
    {
        private const bool COMPUTER_CONFIGURATION_MATCHING_IGNORE_TYPE = true;
        public const bool DEBUG_CREATE_CLONED_DEFAULT_FATS = false;
        public ItglueExporter()
        {

        }

        /// <summary>
        /// Fetches the flexible asset types (passing true to the helper) and maps each type name to
        /// its numeric id. An entry with a missing attribute or a non-numeric id is skipped without
        /// any record. If two types share a name, the first one seen wins: types "AD Domain" with
        /// ids 10 and then 12 give AD Domain → 10.
        /// </summary>
        public Dictionary<string, long> GetInstalledFlexibleAssetTypes(IITGlueBasicHelper glueHelper)
        {
            Dictionary<string, long> installedFatMappings = new Dictionary<string, long>();
            JArray existingFlexibleAssetTypes = glueHelper.GetFlexibleAssetTypes(true);

            foreach (JToken fat in existingFlexibleAssetTypes)
            {
                try
                {
                    string entityName = fat["attributes"]["name"].ToString();
                    string id = fat["id"].ToString();
                    // TryParse rather than Convert, so a non-numeric id drops only this entry
                    // instead of reaching the catch.
                    if (!long.TryParse(id, out long entityId))
                    {
                        continue;
                    }
                    if (!installedFatMappings.ContainsKey(entityName))
                    {
                        installedFatMappings.Add(entityName, entityId);
                    }

                }
                catch (Exception)
                {
                }
            }
            return installedFatMappings;
        }

        /// <summary>
        /// Same name-to-id mapping for configuration types. Convert.ToInt64 throws on a non-numeric
        /// id, and unlike the other lookups the failing entry's JSON and the message are appended
        /// to glueHelper.Errors rather than dropped silently.
        /// </summary>
        private Dictionary<string, long> GetInstalledConfigurationTypes(ITGlueHelper glueHelper)
        {
            Dictionary<string, long> installedConfigTypeMappings = new Dictionary<string, long>();
            JArray existingConfigurationTypes = glueHelper.GetConfigurationTypes();

            foreach (JToken configType in existingConfigurationTypes)
            {
                try
                {
                    string name = configType["attributes"]["name"].ToString();
                    string id = configType["id"].ToString();
                    long entityId = Convert.ToInt64(id);
                    if (!installedConfigTypeMappings.ContainsKey(name))
                    {
                        installedConfigTypeMappings.Add(name, entityId);
                    }
                }
                catch (Exception e)
                {
                    // The raw entry is logged before the message, so the two Errors lines for one
                    // failure appear in that order.
                    glueHelper.Errors.Add(configType.ToString());
                    glueHelper.Errors.Add(e.Message);
                }
            }
            return installedConfigTypeMappings;
        }

        /// <summary>
        /// Maps manufacturer names to ids with the same first-wins rule. Malformed or non-numeric
        /// entries are skipped silently.
        /// </summary>
        private Dictionary<string, long> GetInstalledManufacturers(ITGlueHelper glueHelper)
        {
            Dictionary<string, long> installedManufacturers = new Dictionary<string, long>();
            JArray existingManufacturers = glueHelper.GetManufacturers();

            foreach (JToken configType in existingManufacturers)
            {
                try
                {
                    string name = configType["attributes"]["name"].ToString();
                    string id = configType["id"].ToString();
                    if (!long.TryParse(id, out long entityId))
                    {
                        continue;
                    }
                    if (!installedManufacturers.ContainsKey(name))
                    {
                        installedManufacturers.Add(name, entityId);
                    }
                }
                catch (Exception)
                {
                }
            }
            return installedManufacturers;
        }

        /// <summary>
        /// True only when all of these hold: the type is in the enabled mapping list, the caller's
        /// flag is on, and the selection list is non-null with at least one entry. When it is
        /// false, callers use their built-in matching path instead of FATMappingHelper.
        /// </summary>
        private bool FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType fat, bool itgFatMappingsEnabled,
            List<FatMappingSelection> fmslist)
        {
            bool flag = false;
            if (ITGlueUtil.FlexibleAssetTypeManager.GetEnabledFatMappingFlexibleAssetTypes().Contains(fat) && itgFatMappingsEnabled &&
                fmslist != null && fmslist.Any<FatMappingSelection>())
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Returns the password expiry as PwdLastSet plus the maximum password age, or "" in every
        /// other case. It runs only when PwdExpires is "true" in any letter case. The domain's
        /// maxPwdAge is the default, and a password setting that applies to the user, directly by
        /// distinguished name or through a group, replaces it.
        /// </summary>
        private string GetUserPasswordExpiresDateString(User user, SqlDomain domain, AssessmentData data)
        {
            if (user.PwdExpires?.ToLower() == "true")
            {
                // Below this comment, we iterate through any password settings objects, overriding the domain policy if the user
                // should have a custom maximum password age.

                bool fgppBlockerTriggered = false;

                TimeSpan maximumUserPasswordAge;
                // A domain age whose text starts with "-" sets the blocker, which makes the method
                // return "". Only a password setting matched through group membership below clears
                // it.
                if(domain.maxPwdAge.ToString().StartsWith("-")) fgppBlockerTriggered = true;
                maximumUserPasswordAge = domain.maxPwdAge;

                // Any exception in this search, such as a non-numeric maximumpasswordage or a null
                // MemberOf, ends it and keeps whatever age had been chosen so far.
                try
                {
                    foreach (SqlPasswordSetting passwordSetting in data.GetPasswordSettings(domain.id))
                    {
                        if (passwordSetting.appliesTo.Contains(user.distinguishedname))
                        {
                            // The stored value is read as ticks and then negated. For example,
                            // -36288000000000 becomes a TimeSpan of -42 days and then +42 days,
                            // which is then added to PwdLastSet.
                            long newMaximumUserPasswordAge = Int64.Parse(passwordSetting.maximumpasswordage);
                            maximumUserPasswordAge = new TimeSpan(newMaximumUserPasswordAge);
                            maximumUserPasswordAge = -maximumUserPasswordAge;
                            // A direct match on the user's distinguished name ends the search over
                            // all settings.
                            break;
                        }
                        else
                        {
                            // Reduces MemberOf to bare name parts. Spaces are removed, the text is
                            // split on commas, and each part keeps only what follows its first
                            // "=". For example, "CN=Domain Admins,CN=Users,DC=corp" gives
                            // DomainAdmins, Users and corp. Each appliesTo entry must equal one of
                            // these exactly.
                            List<string> membershipGroups = user.MemberOf
                                        .Replace(" ", "")
                                        .Split(',')
                                        .Select(gn => { 
                                            if(gn.Contains("="))
                                                gn = gn.Substring(gn.IndexOf("=")+1); 
                                            return gn; 
                                        })
                                        .ToList();

                            // This break leaves only the group loop. The outer loop moves on to
                            // the next setting, so a later group match can replace an earlier one.
                            foreach (string appliesToGroup in passwordSetting.appliesTo)
                            {
                                if (membershipGroups.Exists(x => x.Equals(appliesToGroup)))
                                {
                                    long newMaximumUserPasswordAge = Int64.Parse(passwordSetting.maximumpasswordage);
                                    maximumUserPasswordAge = new TimeSpan(newMaximumUserPasswordAge);
                                    maximumUserPasswordAge = -maximumUserPasswordAge;

                                    fgppBlockerTriggered = false;

                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {

                }

                if (fgppBlockerTriggered)
                {
                    return "";
                }

                try
                {
                    // DateTime.Parse uses the current culture. An unparseable PwdLastSet gives ""
                    // rather than an error.
                    return DateTime.Parse(user.PwdLastSet).Add(maximumUserPasswordAge).ToString();
                }
                catch (Exception)
                {
                    return "";
                }
            }
            return "";
        }

        /// <summary>
        /// Upserts one AD Domain flexible asset per domain in the assessment data. The ctm
        /// parameter is not used in this method.
        /// </summary>
        private void UpsertAdDomain(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // New assets are POSTed through the organization's relationship endpoint, while
            // changes to existing assets are PATCHed by id.
            BulkJobQueue bjqCreate = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            BulkJobQueue bjqUpdate = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");


            // AD Domains
            List<SqlDomain> domains = data.GetDomains();
            // With no domains nothing is queued, but both queues are still flushed below.
            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.AD_DOMAIN, itgFatMappingsEnabled, fmslist))
                {
                    // User-selected mapping path. An asset is matched on its Domain Name trait,
                    // and the domain name and NetBIOS name are mapped into traits.
                    FATMappingHelper<SqlDomain> dataMapping = new FATMappingHelper<SqlDomain>("AD Domain", fmslist, fatm, organizationId)
                        .WithMatchTrait("Domain Name", (d) => d.Name)
                        .WithFieldMapping("Domain Name", (d) => d.Name)
                        .WithFieldMapping("NetBIOS Name", (d) => d.ShortName);
                    foreach (SqlDomain domain in domains)
                    {
                        dataMapping.CreateRequest(domain, bjqCreate, bjqUpdate);
                    }
                }
                else
                {
                    // A negative id means the type is not installed in IT Glue. It is created from
                    // the built-in definition, and the id returned by the API is used.
                    long typeId = fatm.GetInstalledTypeId("AD Domain");
                    if (typeId < 0)
                    {
                        typeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.AD_DOMAIN))["id"]);
                    }

                    // Existing assets of the type are fetched once here and searched in memory for
                    // each domain.
                    JArray installedAdDomains = glueHelper.GetFlexibleAssetByType(typeId, organizationId);

                    foreach (SqlDomain domain in domains)
                    {

                        //ITG might want to have duplicate domain names in different periods,
                        //but for now this will get them grouped in as a quick solve 
                        JObject existingDomain = null;
                        try
                        {
                            // Matches on the asset's name attribute and takes the first hit. If
                            // the search throws, the error is logged, the domain is treated as
                            // new, and it is queued for creation.
                            existingDomain = installedAdDomains.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == domain.Name) as JObject;
                        }
                        catch (Exception e)
                        {
                            glueHelper.Errors.Add($"Error searching AD Domain assets for '{domain.Name}': {e}");

                        }

                        // create the domain asset
                        JObject job = new JObject();
                        job["type"] = "flexible-assets";
                        JObject attributes = new JObject();
                        // if the domain does not exist yet, we need to use the FAT ID to create a new asset
                        if (existingDomain == null)
                        {
                            // A new asset needs the organization and type ids. An existing one is
                            // addressed only by its id in the PATCH body.
                            attributes["organization-id"] = organizationId;
                            attributes["flexible-asset-type-id"] = typeId;
                        }
                        else
                        {
                            attributes["id"] = existingDomain["id"];
                        }
                        JObject traits = new JObject();
                        traits["domain-name"] = domain.Name;
                        traits["netbios-name"] = domain.ShortName;

                        attributes["traits"] = traits;
                        job["attributes"] = attributes;
                        if (existingDomain == null)
                        {
                            bjqCreate.AddJob(new BulkJob(job));
                        }
                        else
                        {
                            // Existing assets are queued for update only when IsDifferent reports
                            // a change, so unchanged domains send no request.
                            if (fatm.IsDifferent(job, existingDomain))
                            {
                                bjqUpdate.AddJob(new BulkJob(job));
                            }
                        }

                    }

                }

            }
            // Queued jobs are sent only here, creations before updates.
            bjqCreate.Flush();
            bjqUpdate.Flush();
        }

        /// <summary>
        /// Upserts one Domain Controller flexible asset for each controller of each domain that
        /// resolves to a computer in the assessment data. The asset is linked to that computer's IT
        /// Glue configuration and to the domain's AD Domain asset.
        /// </summary>
        private void UpsertDomainController(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {

            BulkJobQueue bjqCreate = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            BulkJobQueue bjqUpdate = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");

            List<SqlDomain> domains = data.GetDomains();
            long computerTypeId = ctm.GetInstalledTypeId("Computer");
            JArray installedComputers;
            bool installAllComputers = true;

            // All configurations for the organization are fetched once. Both paths below match
            // controller computers against this array.
            installedComputers = glueHelper.GetConfigurations(organizationId, installAllComputers);

            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.DOMAIN_CONTROLLER, itgFatMappingsEnabled, fmslist))
                {
                    Computer currentComputer = null;
                    SqlDomain currentDomain = null;
                    Dictionary<string, string> _dDomainControllers = null;
                    long adDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // The mapping lambdas read currentDomain, currentComputer and
                    // _dDomainControllers from the enclosing scope, so the loop below must set
                    // them before each CreateRequest. The key passed in is the controller's
                    // hostname. A status of "offline" maps to "Offline", and any other value maps
                    // to "Online".
                    FATMappingHelper<string> dataMapping = new FATMappingHelper<string>("Domain Controller", fmslist, fatm, organizationId)
                        .WithMatchTagTraitByName("Domain", (dc) => currentDomain.Name, true)
                        .WithMatchTagTraitByName("Computer", (dc) => currentComputer.Name, false)
                        .WithFieldMapping("Name", (dc) => currentComputer.Name)
                        .WithFieldMappingToConfiguration("Computer", ctm, installedComputers, (dc) => currentComputer, (dc) => currentDomain.Name)
                        .WithFieldMappingToAssetByName("Domain", "AD Domain", adDomainTypeId, (dc) => currentDomain.Name)
                        .WithFieldMapping("Status", (dc) => _dDomainControllers[dc] == "offline" ? "Offline" : "Online");


                    foreach (SqlDomain domain in domains)
                    {
                        currentDomain = domain;
                        _dDomainControllers = data.GetDomainControllers(domain.id);
                        foreach (string dc in _dDomainControllers.Keys)
                        {
                            // A controller whose DNS name has no matching computer in the
                            // assessment data is skipped.
                            currentComputer = data.GetComputerByDns(dc, domain.Name);

                            if (currentComputer == null)
                            {
                                continue;
                            }

                            dataMapping.CreateRequest(dc, bjqCreate, bjqUpdate);
                            if (dataMapping.HasAmbiguity)
                            {
                                // On an ambiguous match the method returns before the final
                                // flushes, so none of the jobs queued so far are sent.
                                return;
                            }
                        }
                    }
                }
                else
                {

                    // Creates the Domain Controller type when it is missing, as the domain upsert
                    // does for its type.
                    long typeId = fatm.GetInstalledTypeId("Domain Controller");
                    if (typeId < 0)
                    {
                        typeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.DOMAIN_CONTROLLER))["id"]);
                    }

                    // Existing controller assets are fetched once. The AD Domain type id is used
                    // below to look up each domain asset by name.
                    JArray dcFats = glueHelper.GetFlexibleAssetByType(typeId, organizationId);
                    long adDomainFatId = fatm.GetInstalledTypeId("AD Domain");
                    foreach (SqlDomain domain in domains)
                    {
                        Dictionary<string, string> dDomainControllers = data.GetDomainControllers(domain.id);
                        foreach (string dcHostname in dDomainControllers.Keys)
                        {
                            string status = dDomainControllers[dcHostname];
                            Computer dcComputer = data.GetComputerByDns(dcHostname, domain.Name);
                            if (dcComputer == null)
                            {
                                continue;
                            }
                            string dcNameWithoutDomain = dcComputer.Name;

                            // try to find existing domain controller in IT Glue
                            JObject existingDc = null;
                            try
                            {
                                // Candidates are controller assets whose first domain trait value
                                // has this domain's name. FilterByComputer then picks one by
                                // computer name.
                                var existingDomainControllers = dcFats
                                    .Where(j => j["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() == domain.Name).ToList();
                                existingDc = FilterByComputer(existingDomainControllers, dcNameWithoutDomain);
                                // If the domain already has controller assets but none matches
                                // this computer, the method returns. The remaining controllers and
                                // both flushes are skipped.
                                if (existingDomainControllers.Count > 0 && existingDc == null)
                                {
                                    return;
                                }
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching Domain Controller assets for '{domain.name}': {e}");
                            }

                            // search for domain id in IT Glue
                            JObject domainJob = glueHelper.GetFlexibleAssetByNameAndType(domain.Name, adDomainFatId, organizationId);
                            JObject computerJob = null;
                            if(dcComputer != null)
                            {
                                // The IT Glue configuration is matched on the first IPv4 MAC
                                // address, the service tag, the name and the domain. With no
                                // match, the computer trait is omitted.
                                computerJob = ctm.GetMatchingComputer(installedComputers, dcComputer.GetFirstIpv4MacAddress(), 
                                    dcComputer.ServiceTag,
                                    dcNameWithoutDomain, 
                                    domain.Name);
                            }

                            // we have enough information now to create the job
                            JObject job = new JObject();
                            job["type"] = "flexible-assets";
                            JObject attributes = new JObject();

                            // if the DC does not exist in IT Glue yet, append to the "creation job" instead of "update job"
                            if (existingDc == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = typeId;
                            }
                            else
                            {
                                attributes["id"] = existingDc["id"];
                            }
                            JObject traits = new JObject();
                            traits["name"] = dcNameWithoutDomain;
                            if (computerJob != null)
                            {
                                // Linked assets and configurations are referenced by their id as a
                                // string trait value.
                                traits["computer"] = ((JObject)computerJob)["id"].ToString();
                            }
                            if (domainJob != null)
                            {
                                traits["domain"] = ((JObject)domainJob)["id"].ToString();
                            }

                            // Any status other than "offline" is written as "Online".
                            traits["status"] = status == "offline" ? "Offline" : "Online";

                            attributes["traits"] = traits;
                            job["attributes"] = attributes;
                            if (existingDc == null)
                            {
                                bjqCreate.AddJob(new BulkJob(job));
                            }
                            else
                            {

                                // As with domains, an existing controller is PATCHed only when
                                // IsDifferent finds a changed field.
                                if (fatm.IsDifferent(job, existingDc))
                                {
                                    bjqUpdate.AddJob(new BulkJob(job));
                                }
                            }
                        }
                    }
                }

            }

            // Jobs queued on either path are sent here, unless an early return above skipped this
            // step.
            bjqCreate.Flush();
            bjqUpdate.Flush();
        }
    }
}
