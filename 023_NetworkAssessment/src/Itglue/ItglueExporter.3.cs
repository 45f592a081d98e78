/*
 * Pushes Active Directory assessment results (FSMO roles, security groups, group policies and DNS
 * A records) into ITGlue as flexible assets for one organization. Each Upsert method builds a
 * PATCH queue for updates and a POST queue for new assets, then walks the domains from
 * AssessmentData. Items go either through a FATMappingHelper, whose lambdas read loop variables
 * that must be set before each CreateRequest, or through hand-built JSON jobs. The hand-built path
 * finds or creates the asset type, loads the existing assets of that type, picks a matching
 * candidate, and posts a new asset or patches a changed one. Both queues are flushed at the end,
 * POST first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ITGlueUtil;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;
using Utility;
using FlexibleAssetTypeManager = ITGlueUtil.FlexibleAssetTypeManager;
using System.Data;
using System.Web;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Exports each domain's FSMO roles, linking each one to its AD Domain asset and Domain
        /// Controller asset. Roles whose domain controller can't be resolved to a known computer
        /// are skipped. The method returns early, leaving the remaining roles unprocessed, when
        /// matching becomes ambiguous.
        /// </summary>
        private void UpsertFsmoRole(ITGlueHelper glueHelper,
            FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm,
            AssessmentData data,
            long organizationId,
            bool itgFatMappingsEnabled,
            List<FatMappingSelection> fmslist)
        {
            // Updates are sent as PATCH to the flat flexible_assets endpoint, while new assets are
            // POSTed under the organization's relationship endpoint, so the organization comes
            // from the URL as well as from the attributes.
            BulkJobQueue putQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue postQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets",
                "POST");
            // With a null or empty domain list, neither branch runs and only the two flushes below
            // execute.
            var domains = data.GetDomains();
            if (domains != null && domains.Count > 0)
            {
                // FatMappingEnabled decides between the configurable mapping helper and the fixed
                // hand-built JSON path in the else branch.
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.fsmo, itgFatMappingsEnabled, fmslist))
                {
                    #region Preparing for FATMapping

                    // These two locals are captured by the helper's lambdas below. They are read
                    // only when CreateRequest runs, so they must hold the current domain and
                    // computer by then.
                    SqlDomain currentDomain = null;
                    Computer currentComputer = null;
                    // Type ids of the related asset types, used to resolve the Domain and Domain
                    // Controller fields into links to existing assets.
                    long installedDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    long installedDcTypeId = fatm.GetInstalledTypeId("Domain Controller");

                    // A role is matched by its Role trait plus its Domain and Domain Controller
                    // tags. It is written with its role, scope, and links to the AD Domain asset
                    // (by name) and the Domain Controller asset (by name, computer and domain
                    // traits).
                    FATMappingHelper<FsmoRole> fsmoFMHelper = new FATMappingHelper<FsmoRole>(
                            "FSMO Role", fmslist, fatm, organizationId)
                        .WithMatchTrait("Role", fsmo => fsmo.Role, false)
                        .WithMatchTagTraitByName("Domain", fsmo => currentDomain.name, true)
                        .WithMatchTagTraitByName("Domain Controller", fsmo => currentComputer.Name, true)
                        .WithFieldMappingToAssetByName("Domain", "AD Domain", installedDomainTypeId, fsmo => currentDomain.name)
                        .WithFieldMapping("Role", fsmo => fsmo.Role)
                        .WithFieldMappingToAssetByTraits("Domain Controller", "Domain Controller", installedDcTypeId, new Dictionary<string, Func<FsmoRole, string>>()
                        {
                            {"Name", fsmo => currentComputer.Name},
                            {"Computer", fsmo => currentComputer.Name},
                            {"Domain", fsmo => currentDomain.name}
                        })
                        .WithFieldMapping("Scope", fsmo => fsmo.BestPractice == FsmoBestPractice.DomainSpecific ? "Domain Specific" : "Forest Wide");

                    #endregion

                    foreach (var domain in domains)
                    {

                        #region Preparing for FATMapping

                        // Must be set before any CreateRequest for this domain, because the Domain
                        // lambdas dereference currentDomain.
                        currentDomain = domain;

                        #endregion

                        foreach (var fsmo in data.GetFsmoRolesForDomain(domain.id))
                        {
                            #region Preparing for FATMapping

                            // Resolves the role holder's DNS name within this domain to a computer
                            // record. It can be null when no such computer is known.
                            currentComputer = data.GetComputerByDns(fsmo.DomainController, domain.Name);

                            // Without a computer, the Domain Controller lambdas would dereference
                            // a null currentComputer, so the role is skipped instead.
                            if (currentComputer == null)
                            {
                                // continue to skip this item
                                continue;
                            }


                            #endregion

                            // The helper decides whether this role becomes a POST (new) or a PATCH
                            // (existing) job and adds it to the matching queue.
                            fsmoFMHelper.CreateRequest(fsmo, postQueue, putQueue);

                            // Once the helper flags an ambiguous match, the method stops entirely:
                            // no further roles or domains are processed.
                            if (fsmoFMHelper.HasAmbiguity)
                            {
                                return;
                            }
                        }

                    }

                }
                else
                {
                    // A negative installed id is treated as "type not present in ITGlue". The type
                    // is then created from its definition, and the new id is read from the
                    // response's "id" field.
                    var installedTypeId = fatm.GetInstalledTypeId("FSMO Role");
                    if (installedTypeId < 0)
                    {
                        installedTypeId =
                            Convert.ToInt64(glueHelper
                                .AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.fsmo))[
                                    "id"]);
                    }

                    // All existing FSMO Role assets for the organization are loaded once and
                    // searched in memory for every role below.
                    var flexAssets = glueHelper.GetFlexibleAssetByType(installedTypeId, organizationId);
                    var domainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    var dcTypeId = fatm.GetInstalledTypeId("Domain Controller");
                    foreach (var domain in domains)
                    {
                        var fsmos = data.GetFsmoRolesForDomain(domain.id);
                        foreach (var fsmo in fsmos)
                        {

                            var sRole = fsmo.Role;
                            // Roles marked DomainSpecific become "Domain Specific"; any other
                            // best-practice value becomes "Forest Wide".
                            var sScope = fsmo.BestPractice == FsmoBestPractice.DomainSpecific
                                ? "Domain Specific"
                                : "Forest Wide";
                            // Same lookup as the mapping path: a role whose domain controller
                            // isn't a known computer is skipped.
                            var ad = data.GetComputerByDns(fsmo.DomainController, domain.Name);

                            if (ad == null)
                            {
                                continue;
                            }

                            var nm = ad.Name;

                            JObject candidate = null;
                            try
                            {
                                // First narrows the existing assets to those whose name equals the
                                // role string, then by domain, then by domain controller name.
                                var matches = flexAssets.Where(j =>
                                        j["attributes"]?["name"]?.ToString() == sRole
                                    )
                                    .ToList();
                                //for some reason the API query returns stuff from other organizations. Filter it out manually
                                var matchesWithRightDomain = FilterByDomain(matches, domain.name);

                                // For example, if two assets named after this role exist but both
                                // belong to other domains, matches has 2 entries and
                                // matchesWithRightDomain has 0. The method returns instead of
                                // posting another copy.
                                if (matches.Count > 0 && matchesWithRightDomain.Count == 0)
                                {
                                    // We've encountered some undesired search behavior in ITGlue and should bail to avoid uploading duplicates.
                                    return;
                                }

                                //for some reason the API query returns stuff from other organizations. Filter it out manually
                                var filteredMatches = FilterByDomainController(matchesWithRightDomain, nm);

                                // Same guard for the domain-controller filter. Assets with the
                                // right role and domain but a different controller also end the
                                // method.
                                if (matches.Count > 0 && filteredMatches.Count == 0)
                                {
                                    // We've encountered some undesired search behavior in ITGlue and should bail to avoid uploading duplicates.
                                    return;
                                }

                                if (filteredMatches.Count > 0)
                                {
                                    // When several assets survive both filters, the first one is
                                    // taken as the asset to update.
                                    candidate = filteredMatches[0];
                                }
                            }
                            catch (Exception exc)
                            {
                                // A search failure is recorded and candidate stays null, so the
                                // role falls through to the POST (create) path below.
                                glueHelper.Errors.Add($"Error searching FSMO role '{sRole}': {exc}");
                            }

                            // Finds the AD Domain asset by the domain's name, so its id can be
                            // stored in the role's domain trait.
                            var adAsset = glueHelper.GetFlexibleAssetByNameAndType(
                                domain.Name,
                                domainTypeId, organizationId);


                            // The Domain Controller asset is located by three traits at once: name
                            // and computer both set to the computer name, plus the domain name.
                            var dcDict = new Dictionary<string, string>();
                            dcDict.Add("name", nm);
                            dcDict.Add("computer", nm);
                            dcDict.Add("domain", domain.name);

                            var asset = glueHelper.GetFlexibleAssetByTypeAndTraits(
                                dcTypeId,
                                dcDict,
                                organizationId);


                            var job = new JObject();
                            job["type"] = "flexible-assets";
                            var attributes = new JObject();
                            // New assets need the organization and type ids. Updates instead carry
                            // the existing asset's id, which the PATCH queue uses to address it.
                            if (candidate == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = installedTypeId;
                            }
                            else
                            {
                                attributes["id"] = candidate["id"];
                            }

                            var details = new JObject();

                            // The domain and domain-controller traits are link fields holding the
                            // linked asset's id as a string. They are left out when the linked
                            // asset wasn't found.
                            if (adAsset != null)
                            {
                                details["domain"] = adAsset["id"].ToString();
                            }

                            details["role"] = sRole;


                            if (asset != null)
                            {
                                details["domain-controller"] = asset["id"].ToString();
                            }

                            details["scope"] = sScope;

                            attributes["traits"] = details;

                            job["attributes"] = attributes;


                            // New roles are queued for POST. Existing ones are queued for PATCH
                            // only when IsDifferent reports that the built job differs from the
                            // stored candidate, which avoids no-op updates.
                            if (candidate == null)
                            {
                                postQueue.AddJob(new BulkJob(job));
                            }
                            else 
                            {
                                if (fatm.IsDifferent(job, candidate))
                                {
                                    putQueue.AddJob(new BulkJob(job));
                                }
                            }
                        }
                    }
                }
            }

            // Flushing sends whatever is still queued. POST goes before PATCH.
            postQueue.Flush();
            putQueue.Flush();
        }

        /// <summary>
        /// Exports each domain's security groups through the mapping helper. Unlike the other
        /// methods, there is no FatMappingEnabled check and no hand-built JSON fallback.
        /// </summary>
        private void UpsertSecurityGroup(ITGlueHelper glueHelper,
            FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm,
            AssessmentData data,
            long organizationId,
            bool itgFatMappingsEnabled,
            List<FatMappingSelection> fmslist)
        {
            BulkJobQueue putQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue postQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets",
                "POST");

            var domains = data.GetDomains();
            if (domains != null && domains.Count > 0)
            {
                // Type ids used to turn the Domain field and the member lists into links to AD
                // Domain and AD User assets.
                long installedDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                long adUserTypeId = fatm.GetInstalledTypeId("AD User");
                SqlDomain currentDomain = null;
                // Out target for GetSecurityGroupMembers in the Members lambda; that call requires
                // somewhere to write its out value.
                string reserved = null;

                // A group is matched by group name and domain tag. Members becomes a textbox list,
                // while enabled and disabled members become links to AD User assets resolved by
                // name, with member lists computed by FullDetailExcelReport at request time.
                FATMappingHelper<CachedGroup> securityGroupFMHelper = new FATMappingHelper<CachedGroup>(
                    "Security Group", fmslist, fatm, organizationId)
                    .WithMatchTrait("Group Name", sg => sg.name, false)
                    .WithMatchTagTraitByName("Domain", sg => currentDomain.name, false)
                    .WithFieldMapping("Group Name", sg => sg.name)
                    .WithFieldMappingToAssetByName("Domain", "AD Domain", installedDomainTypeId, sg => currentDomain.name)
                    .WithFieldMappingTextboxList("Members", sg => FullDetailExcelReport.GetSecurityGroupMembers(data, currentDomain, sg, out reserved))
                    .WithFieldMappingToAssetsByNames("Enabled Members", "AD User", adUserTypeId, sg => FullDetailExcelReport.GetSecurityGroupEnabledMembersShortDomainNameSlashUserNameStringListForItgExport(data, currentDomain, sg))
                    .WithFieldMappingToAssetsByNames("Disabled Members", "AD User", adUserTypeId, sg => FullDetailExcelReport.GetSecurityGroupDisabledMembersShortDomainNameSlashUserNameStringListForItgExport(data, currentDomain, sg));

                foreach (var domain in domains)
                {
                    // Set before the inner loop because every member lambda passes currentDomain
                    // to the report helpers.
                    currentDomain = domain;
                    var groups = data.GetGroupsAndMembers(domain.id);
                    foreach (var sg in groups)
                    {
                        // Each group is turned into a POST or PATCH job by the helper, depending
                        // on whether it already exists.
                        securityGroupFMHelper.CreateRequest(sg, postQueue, putQueue);
                    }
                }
            }

            postQueue.Flush();
            putQueue.Flush();
        }

        /// <summary>
        /// Exports each domain's group policies, with the domain linked as an AD Domain asset and
        /// the policy's name, distinguished name, creation and change times, and enabled status as
        /// fields.
        /// </summary>
        private void UpsertGroupPolicy(ITGlueHelper glueHelper,
            FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm,
            AssessmentData data,
            long organizationId,
            bool itgFatMappingsEnabled,
            List<FatMappingSelection> fmslist)
        {
            BulkJobQueue putQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue postQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets",
                "POST");

            var domains = data.GetDomains();
            if (domains != null && domains.Count > 0)
            {
                // When mapping is enabled, policies are matched by Policy Name alone. The
                // hand-built path below matches on both display name and domain.
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.group_policies, itgFatMappingsEnabled, fmslist))
                {
                    long installedDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // Captured by the Domain lambda. It is assigned inside the inner loop, before
                    // each CreateRequest.
                    SqlDomain domainTemp = null;
                    FATMappingHelper<GroupPolicy> policyFMHelper = new FATMappingHelper<GroupPolicy>(
                        "Group Policy", fmslist, fatm, organizationId)
                        .WithMatchTrait("Policy Name", d => d.DisplayName, false)
                        .WithFieldMappingToAssetByName("Domain", "AD Domain", installedDomainTypeId, p => domainTemp.name)
                        .WithFieldMapping("Distinguished Name", d => d.DistinguishedName)
                        .WithFieldMapping("Policy Name", d => d.DisplayName)
                        .WithFieldMapping("When Created", d => d.WhenCreated)
                        .WithFieldMapping("When Changed", d => d.WhenChanged)
                        .WithFieldMapping("Setting Status", d => d.Enabled);

                    foreach (var domain in domains)
                    {
                        var policies = data.GetGroupPolicies(domain.id);

                        foreach (var policy in policies)
                        {
                            // Setting it per policy keeps the Domain field pointing at the domain
                            // currently being walked when the helper evaluates the lambda.
                            domainTemp = domain;
                            policyFMHelper.CreateRequest(policy, postQueue, putQueue);
                        }
                    }
                }
                else
                {
                    // The type is created if absent, as in the FSMO path: a negative id means not
                    // installed, and the id is taken from the creation response.
                    var installedTypeId = fatm.GetInstalledTypeId("Group Policy");
                    if (installedTypeId < 0)
                    {
                        installedTypeId =
                            Convert.ToInt64(
                                glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager
                                    .FlexibleAssetType.group_policies))["id"]);
                    }

                    var flexAssets = glueHelper.GetFlexibleAssetByType(installedTypeId, organizationId);

                    var domainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    
                    // All AD Domain assets are loaded once here, so each policy's domain link is
                    // resolved in memory rather than with a query per policy.
                    var flexDomains = glueHelper.GetFlexibleAssetByType(domainTypeId, organizationId);

                    foreach (var domain in domains)
                    {
                        var policies = data.GetGroupPolicies(domain.id);
                        foreach (var gp in policies)
                        {

                            JObject candidate = null;
                            try
                            {
                                // An existing policy matches when its asset name equals the
                                // display name and the first value of its domain link trait has
                                // the domain's name. Any missing level in that path yields null
                                // and no match.
                                candidate =
                                    flexAssets.FirstOrDefault(j =>
                                            j["attributes"]?["name"]?.ToString() == gp.DisplayName
                                            && j["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() ==
                                            domain.name
                                    ) as JObject;
                            }
                            catch (Exception exc)
                            {
                                // On a search error, candidate stays null and the policy is posted
                                // as new.
                                glueHelper.Errors.Add(
                                    $"Error searching Group Policy for '{gp.DisplayName}' with domain '{domain.name}': {exc}");
                            }


                            JObject adAsset = null;
                            try
                            {
                                // The domain asset depends only on the domain, yet it is searched
                                // again for each policy.
                                adAsset =
                                    flexDomains.FirstOrDefault(j =>
                                            j["attributes"]?["name"]?.ToString() == domain.name
                                    ) as JObject;
                            }
                            catch (Exception exc)
                            {
                                glueHelper.Errors.Add(
                                    $"Error searching AD Domain asset for Group Policy with domain '{domain.name}': {exc}");
                            }


                            var job = new JObject();
                            job["type"] = "flexible-assets";

                            var attributes = new JObject();
                            if (candidate == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = installedTypeId;
                            }
                            else
                            {
                                // An existing match is addressed by its id, so the PATCH updates
                                // that asset in place.
                                attributes["id"] = candidate["id"];
                            }

                            var details = new JObject();
                            details["policy-name"] = gp.DisplayName;

                            if (adAsset != null)
                            {
                                details["domain"] = adAsset["id"].ToString();
                            }

                            details["distinguished-name"] = gp.DistinguishedName;
                            try
                            {
                                // Dates are reparsed with DateTime.Parse and reduced to a
                                // date-only yyyy-MM-dd string. A value that fails to parse throws,
                                // is swallowed, and leaves the trait unset.
                                details["when-created"] = DateTime
                                    .Parse(gp.WhenCreated).ToString("yyyy-MM-dd");
                            }
                            catch (Exception)
                            {
                            }

                            try
                            {
                                details["when-changed"] = DateTime
                                    .Parse(gp.WhenChanged).ToString("yyyy-MM-dd");
                            }
                            catch (Exception)
                            {
                            }

                            // The Enabled value from the policy is copied into the setting-status
                            // trait without conversion.
                            details["setting-status"] = gp.Enabled;

                            attributes["traits"] = details;
                            job["attributes"] = attributes;

                            if (candidate == null)
                            {
                                postQueue.AddJob(new BulkJob(job));
                            }
                            else  
                            {
                                // Only policies whose built job differs from the stored asset are
                                // queued for PATCH.
                                if (fatm.IsDifferent(job, candidate))
                                {
                                    putQueue.AddJob(new BulkJob(job));
                                }
                            }
                        }
                    }
                }
            }


            postQueue.Flush();
            putQueue.Flush();
        }

        /// <summary>
        /// Exports each domain's DNS A records as DNS Entry assets, keyed by IP address, hostname
        /// and domain.
        /// </summary>
        private void UpsertDnsEntry(ITGlueHelper glueHelper,
            FlexibleAssetTypeManager fatm,
            ConfigurationTypeManager ctm,
            AssessmentData data,
            long organizationId,
            bool itgFatMappingsEnabled,
            List<FatMappingSelection> fmslist)
        {
            BulkJobQueue putQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue postQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets",
                "POST");

            var domains = data.GetDomains();
            if (domains != null && domains.Count > 0)
            {
                // With mapping enabled, a record matches on its domain tag, IP address and
                // hostname together.
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.dns_record, itgFatMappingsEnabled, fmslist))
                {
                    long installedDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // Captured by the helper's Domain lambdas and set at the top of each domain's
                    // iteration.
                    SqlDomain currentDomain = null;

                    FATMappingHelper<DnsRecord> dnsFMHelper = new FATMappingHelper<DnsRecord>(
                        "DNS Entry", fmslist, fatm, organizationId)
                        .WithMatchTagTraitByName("Domain", dns => currentDomain.Name, false)
                        .WithMatchTrait("IP Address", dns => dns.Ip, false)
                        .WithMatchTrait("Hostname", dns => dns.Hostname, false)
                        .WithFieldMapping("IP Address", dns => dns.Ip)
                        .WithFieldMapping("Hostname", dns => dns.Hostname)
                        .WithFieldMappingToAssetByName("Domain", "AD Domain", installedDomainTypeId, dc => currentDomain.Name);

                    foreach (var domain in domains)
                    {
                        // Must precede CreateRequest for this domain's records, because the Domain
                        // match and field lambdas read currentDomain.Name.
                        currentDomain = domain;
                        // Only A records for the domain are exported here.
                        var dns = data.GetDnsARecordsForDomain(domain.id);
                        foreach (var dnsr in dns)
                        {
                            dnsFMHelper.CreateRequest(dnsr, postQueue, putQueue);
                        }
                    }
                }
                else
                {
                    // As in the other hand-built paths, a negative id leads to creating the DNS
                    // Entry type and reading its new id.
                    var installedTypeId = fatm.GetInstalledTypeId("DNS Entry");
                    if (installedTypeId < 0)
                    {
                        installedTypeId =
                            Convert.ToInt64(glueHelper
                                .AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType
                                    .dns_record))["id"]);
                    }

                    var flexAssets = glueHelper.GetFlexibleAssetByType(installedTypeId, organizationId);

                    var domainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // Existing AD Domain assets are loaded once for linking each record's domain
                    // trait.
                    var flexDomains = glueHelper.GetFlexibleAssetByType(domainTypeId, organizationId);

                    foreach (var domain in domains)
                    {
                        var dnsRecords = data.GetDnsARecordsForDomain(domain.id);
                        foreach (var dr in dnsRecords)
                        {
                            JObject candidate = null;
                            try
                            {
                                // An existing entry matches when the asset name equals the IP, the
                                // first domain link value has the domain's name, and the hostname
                                // trait equals the record's hostname. The same IP under a
                                // different hostname therefore counts as a separate asset.
                                candidate =
                                    flexAssets.FirstOrDefault(j =>
                                        j["attributes"]?["name"]?.ToString() == dr.Ip
                                        && j["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() == domain.name
                                        && j["attributes"]?["traits"]?["hostname"]?.ToString() == dr.Hostname
                                    ) as JObject;
                            }
                            catch (Exception exc)
                            {
                                // On a search failure, candidate stays null and the record is
                                // queued as a new asset.
                                glueHelper.Errors.Add(
                                    $"Error searching DNS Entry for ip '{dr.Ip}' with domain '{domain.name}' and a hostname '{dr.Hostname}': {exc}");
                            }


                            JObject adAsset = null;
                            try
                            {
                                adAsset =
                                    flexDomains.FirstOrDefault(j =>
                                        j["attributes"]?["name"]?.ToString() == domain.name
                                    ) as JObject;
                            }
                            catch (Exception exc)
                            {
                                glueHelper.Errors.Add(
                                    $"Error searching AD Domain asset for DNS Entry with domain '{domain.name}': {exc}");
                            }


                            var job = new JObject();
                            job["type"] = "flexible-assets";

                            var attributes = new JObject();
                            // New entries carry organization and type ids; matched ones carry only
                            // the existing id.
                            if (candidate == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = installedTypeId;
                            }
                            else
                            {
                                attributes["id"] = candidate["id"];
                            }

                            var details = new JObject();
                            // The trait keys are the lowercase, hyphenated forms of the field
                            // names, such as ip-address and hostname.
                            details["ip-address"] = dr.Ip;
                            details["hostname"] = dr.Hostname;

                            // The domain trait is omitted when no AD Domain asset with this
                            // domain's name was found.
                            if (adAsset != null)
                            {
                                details["domain"] = adAsset["id"].ToString();
                            }

                            attributes["traits"] = details;
                            job["attributes"] = attributes;

                            if (candidate == null)
                            {
                                postQueue.AddJob(new BulkJob(job));
                            }
                            else 
                            {
                                // Unchanged records generate no PATCH job.
                                if (fatm.IsDifferent(job, candidate))
                                {
                                    putQueue.AddJob(new BulkJob(job));
                                }
                            }
                        }
                    }
                }
            }


            // Pending new DNS entries are sent first, then pending updates.
            postQueue.Flush();
            putQueue.Flush();
        }
    }
}
