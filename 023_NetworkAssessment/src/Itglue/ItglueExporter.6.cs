/*
 * Pushes server roles found in an assessment database (Exchange, DHCP and Hyper-V servers) into an
 * IT Glue organization as flexible assets, with one method per role. Each method takes one of two
 * paths. When FatMappingEnabled approves the asset type, a FATMappingHelper built from
 * field-mapping lambdas produces the requests. Otherwise the method makes sure the flexible asset
 * type exists, reads the installed assets and builds the JSON requests by hand. New assets go to a
 * POST queue and changed ones to a PATCH queue, both flushed at the end, and computer links come
 * from matching local computer details against the organization's IT Glue configurations.
 */
using ITGlueUtil;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Creates or updates one "Exchange Server" flexible asset per Exchange server recorded for
        /// each known domain, linking it to the matching IT Glue configuration when one is found.
        /// </summary>
        private void UpsertExchangeServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, SQLite.Data.AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<Util.FatMappingSelection> fmslist)
        {
            // Existing assets are patched through the flat flexible_assets endpoint, while new
            // ones are posted under the organization's relationships path, so the two kinds of
            // request need separate queues.
            var bulkPatchUpsert = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var bulkPostCreate = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            var domains = data.GetDomains();
            var computerId = ctm.GetInstalledTypeId("Computer");
            // The result is looked up by upper-cased domain name, so its keys are expected in
            // upper case.
            var exList = data.GetExchangeServers();

            // Servers are reached only through domains, so with no domains nothing is queued,
            // though both queues are still flushed below.
            if (domains != null && domains.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.exchangeServer, itgFatMappingsEnabled, fmslist))
                {
                    var existingConfigurations = glueHelper.GetConfigurations(organizationId);
                    // Set functor captures
                    Computer currentComputer = null; 
                    SQLite.Data.SqlDomain currentDomain = null;
                    // The lambdas capture the variables currentComputer and currentDomain rather
                    // than their values, so each lambda reads whatever the loop below assigned
                    // last before CreateRequest runs.
                    var fmh0 = new FATMappingHelper<ExchangeServer>("Exchange Server", fmslist, fatm, organizationId)
                .WithMatchTrait("Server Name", (es) => es.Name)
                .WithFieldMapping("Server Name", (es) => es.Name)
                .WithFieldMapping("Type", (es) => es.Version)
                .WithFieldMappingToConfiguration("Computer", ctm, existingConfigurations, es => currentComputer, es => currentDomain.Name);

                    foreach (var dom in domains)
                    {
                        // Must be set before CreateRequest for any server in this domain, because
                        // the configuration mapping reads currentDomain.Name through the captured
                        // variable.
                        currentDomain = dom;
                        var exServersForDomain = new List<ExchangeServer>();
                        // A domain named "corp.local" is looked up as "CORP.LOCAL"; a domain with
                        // no entry keeps the empty list and contributes no requests.
                        if (exList.ContainsKey(dom.name.ToUpper()))
                        {
                            exServersForDomain = exList[dom.name.ToUpper()];
                        }
                        foreach (ExchangeServer s in exServersForDomain)
                        {
                            // Loads the computer record for this server by domain id and server
                            // name so the configuration mapping can match it; the result may be
                            // null if no such computer was collected.
                            currentComputer = data.GetComputerDetailsByDomainAndComputerName(dom.id, s.Name);
                            fmh0.CreateRequest(s, bulkPostCreate, bulkPatchUpsert);
                        }
                    }
                }
                else
                {
                    // A negative id means the "Exchange Server" type is not installed in IT Glue,
                    // so it is created from the manager's definition and the id returned by IT
                    // Glue is used instead.
                    long exServerItGId = fatm.GetInstalledTypeId("Exchange Server");

                    if (exServerItGId < 0)
                    {
                        var exAddResult = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.exchangeServer));
                        exServerItGId = Convert.ToInt64(exAddResult["id"]);
                    }

                    // Fetched once before the loops so every server is compared against the same
                    // snapshot of installed assets for this organization.
                    var exInstalledList = glueHelper.GetFlexibleAssetByType(exServerItGId, organizationId);

                    // Also fetched once, then reused by GetMatchingComputer for every server.
                    var configurations = glueHelper.GetConfigurations(organizationId);
                    foreach (var dom in domains)
                    {
                        var exServersForDomain = new List<ExchangeServer>();
                        if (exList.ContainsKey(dom.name.ToUpper()))
                        {
                            exServersForDomain = exList[dom.name.ToUpper()];
                        }
                        foreach (var s in exServersForDomain)
                        {
                            var serverComputer = data.GetComputerDetailsByDomainAndComputerName(dom.id, s.Name);

                            JObject jfa = null;
                            try
                            {
                                // An installed asset counts as this server when its
                                // attributes.name equals the server name exactly; "as JObject"
                                // yields null if the match is not an object.
                                jfa = exInstalledList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == s.Name) as JObject;
                            }
                            catch (Exception ex)
                            {
                                // On a lookup failure the error is recorded and jfa stays null, so
                                // the server is then handled as new and queued for creation.
                                glueHelper.Errors.Add($"Error searching Exchange Server for '{s.Name}': {ex}");
                            }
                            JObject match = null;
                            if (serverComputer != null)
                            {
                                // Matching uses the first IPv4 MAC address, service tag, name and
                                // domain; with no local computer record the asset is sent without
                                // a computer link.
                                match = ctm.GetMatchingComputer(configurations, serverComputer.GetFirstIpv4MacAddress(), serverComputer.ServiceTag, serverComputer.Name, dom.Name);
                            }
                            var addUpdateRequest = new JObject();
                            addUpdateRequest["type"] = "flexible-assets";
                            var aua = new JObject();
                            // New assets carry the organization and type ids, whereas an update
                            // carries only the existing asset's id; the traits below are shared by
                            // both.
                            if (jfa == null)
                            {
                                aua["organization-id"] = organizationId;
                                aua["flexible-asset-type-id"] = exServerItGId;
                            }
                            else
                            {
                                aua["id"] = jfa["id"];
                            }
                            JObject dhp = new JObject();
                            dhp["server-name"] = s.Name;
                            dhp["type"] = s.Version;

                            // The computer trait holds the matched configuration's id as a string
                            // and is left out entirely when no configuration matched.
                            if (match != null)
                            {
                                dhp["computer"] = (match["id"]).ToString();
                            }

                            aua["traits"] = dhp;
                            addUpdateRequest["attributes"] = aua;

                            if (jfa == null)
                            {
                                bulkPostCreate.AddJob(new BulkJob(addUpdateRequest));
                            }
                            else
                            {
                                // Only assets whose built request differs from the installed one
                                // are patched, so unchanged servers cause no update call.
                                var diff = fatm.IsDifferent(addUpdateRequest, jfa);
                                if (diff)
                                {
                                    bulkPatchUpsert.AddJob(new BulkJob(addUpdateRequest));
                                }
                            }
                        }
                    }

                }
            }
            // Both queues are flushed on every call, including the mapped path and the case where
            // no domains exist.
            bulkPostCreate.Flush();
            bulkPatchUpsert.Flush();
        }

        /// <summary>
        /// Creates or updates one "DHCP Server" flexible asset per DHCP server, including its
        /// recent event log errors and a link to the matching configuration.
        /// </summary>
        private void UpsertDhcpServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, SQLite.Data.AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<Util.FatMappingSelection> fmslist)
        {
            var bulkPatchUpsert = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var bulkPostCreate = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            var domains = data.GetDomains();
            var computerId = ctm.GetInstalledTypeId("Computer");
            var exList = data.GetDhcpServers();

            // DHCP servers form a flat list rather than being grouped by domain, so only the
            // server list is checked here.
            if (exList != null && exList.Count > 0)
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.dhcpServer, itgFatMappingsEnabled, fmslist))
                {
                    var existingConfigurations = glueHelper.GetConfigurations(organizationId);
                    // Set functor captures
                    Computer currentComputer = null;
                    SQLite.Data.SqlDomain currentDomain = null;
                    // Holds the formatted event lines for the server currently being processed;
                    // the errors mapping below reads it through the captured variable.
                    List<string> _lErrors = new List<string>();
                    var fmh0 = new FATMappingHelper<Dhcp>("DHCP Server", fmslist, fatm, organizationId)
                .WithMatchTrait("Server Name", (dhcp) => dhcp.Name)
                .WithFieldMapping("Server Name", (dhcp) => dhcp.Name)
                .WithFieldMapping("IP Address", (dhcp) => dhcp.Ip)
                .WithFieldMapping("Errors (last 24 hours)", (dhcp) => _lErrors.Count == 0 ? $"<none>" : string.Join(",", _lErrors))
                .WithFieldMappingToConfiguration("Computer", ctm, existingConfigurations, dhcp => currentComputer, dhcp => currentDomain.Name);

                    foreach (var s in exList)
                    {
                        // Finds computers whose DNS entries contain the server name; single quotes
                        // are doubled so the name stays inside the SQL string literal, turning
                        // "a'b" into "a''b".
                        var clist = data.GetComputerIds($"dnsEntries like '%{s.Name?.Replace("'", "''")}%'");
                        // Reset on every iteration so a server with no matching computer does not
                        // inherit the previous server's computer.
                        currentComputer = null;

                        if (clist.Count > 0)
                        {
                            // Only the first matching computer id is used when several DNS entries
                            // contain the name.
                            currentComputer = data.GetComputerDetails(clist[0], SQLite.Data.AssessmentData.ComputerParts.Base);
                        }

                        // A new list is assigned before CreateRequest so the captured errors
                        // mapping sees only this server's events.
                        _lErrors = new List<string>();
                        foreach (Event eventlogEntry in s.EventlogEntries)
                        {
                            string line = $"{eventlogEntry.Date} {eventlogEntry.Time} {eventlogEntry.Eventid} {eventlogEntry.Message}";
                            line = OfficeApiUtil.CleanUpString(line);
                            // Tabs are removed after CleanUpString so the joined errors value
                            // carries none.
                            line = line.Replace("\t", string.Empty);
                            _lErrors.Add(line);
                        }
                        fmh0.CreateRequest(s, bulkPostCreate, bulkPatchUpsert);
                    }
                }
                else
                {
                    long exServerItGId = fatm.GetInstalledTypeId("DHCP Server");

                    if (exServerItGId < 0)
                    {
                        var exAddResult = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.dhcpServer));
                        exServerItGId = Convert.ToInt64(exAddResult["id"]);
                    }

                    var exInstalledList = glueHelper.GetFlexibleAssetByType(exServerItGId, organizationId);


                    var configurations = glueHelper.GetConfigurations(organizationId);
                    foreach (var s in exList)
                    {

                        var clist = data.GetComputerIds($"dnsEntries like '%{s.Name?.Replace("'", "''")}%'");
                        // Stays null when no computer's DNS entries contain the server name, and
                        // then no computer link is sent.
                        Computer dhcpComputer = null;

                        if (clist.Count > 0)
                        {
                            dhcpComputer = data.GetComputerDetails(clist[0], SQLite.Data.AssessmentData.ComputerParts.Base);
                        }


                        JObject jfa = null;
                        try
                        {
                            jfa = exInstalledList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == s.Name) as JObject;
                        }
                        catch (Exception ex)
                        {
                            glueHelper.Errors.Add($"Error searching DHCP Server for '{s.Name}': {ex}");
                        }
                        JObject match = null;
                        if (dhcpComputer != null)
                        {
                            // The server has no enclosing domain here, so the domain passed to
                            // matching is looked up from the computer's own id.
                            match = ctm.GetMatchingComputer(configurations, dhcpComputer.GetFirstIpv4MacAddress(), dhcpComputer.ServiceTag, dhcpComputer.Name, data.GetDomainNameForComputerId(dhcpComputer.Id));
                        }

                        var addUpdateRequest = new JObject();
                        addUpdateRequest["type"] = "flexible-assets";
                        var aua = new JObject();
                        if (jfa == null)
                        {
                            aua["organization-id"] = organizationId;
                            aua["flexible-asset-type-id"] = exServerItGId;
                        }
                        else
                        {
                            aua["id"] = jfa["id"];
                        }

                        JObject dhp = new JObject();
                        dhp["server-name"] = s.Name;
                        dhp["ip-address"] = s.Ip;

                        // Builds the same comma-joined event summary as the mapped path, one line
                        // per event in list order.
                        var _lErrors = new List<string>();
                        foreach (Event eventlogEntry in s.EventlogEntries)
                        {
                            string line = $"{eventlogEntry.Date} {eventlogEntry.Time} {eventlogEntry.Eventid} {eventlogEntry.Message}";
                            line = OfficeApiUtil.CleanUpString(line);
                            line = line.Replace("\t", string.Empty);
                            _lErrors.Add(line);
                        }
                        dhp["errors-last-24-hours"] = _lErrors.Count == 0 ? $"<none>" : string.Join(",", _lErrors);

                        if (match != null)
                        {
                            dhp["computer"] = (match["id"]).ToString();
                        }

                        aua["traits"] = dhp;
                        addUpdateRequest["attributes"] = aua;

                        // New DHCP assets are queued for the bulk POST, whereas changed existing
                        // ones go to the PATCH queue only when IsDifferent reports a change.
                        if (jfa == null)
                        {
                            bulkPostCreate.AddJob(new BulkJob(addUpdateRequest));
                        }
                        else
                        {
                            var diff = fatm.IsDifferent(addUpdateRequest, jfa);
                            if (diff)
                            {
                                bulkPatchUpsert.AddJob(new BulkJob(addUpdateRequest));
                            }
                        }
                    }

                }
            }
            bulkPostCreate.Flush();
            bulkPatchUpsert.Flush();
        }

        /// <summary>
        /// Creates or updates one "Hyper-V Server" flexible asset per Hyper-V host recorded for
        /// each domain, using the host computer's name as the asset name and linking its
        /// configuration.
        /// </summary>
        private void UpsertHyperVServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, SQLite.Data.AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<Util.FatMappingSelection> fmslist)
        {
            var bulkPatchUpsert = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            var bulkPostCreate = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            var domains = data.GetDomains();
            var computerId = ctm.GetInstalledTypeId("Computer");
            var hyperVList = data.GetHyperVServers();
            if (domains != null && domains.Count > 0)
            {

                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.hyperVServer, itgFatMappingsEnabled, fmslist))
                {
                    var existingConfigurations = glueHelper.GetConfigurations(organizationId);
                    var templateId = fatm.GetInstalledTypeId("Hyper-V Server");
                    // Set functor captures
                    Computer currentComputer = null;
                    SQLite.Data.SqlDomain currentDomain = null;

                    var fmh0 = new FATMappingHelper<SQLite.Data.SqlHyperVServer>("Hyper-V Server", fmslist, fatm, organizationId)
                .WithMatchTrait("Hostname", (hv) => currentComputer.Name)
                .WithFieldMapping("Hostname", (hv) => currentComputer.Name)
                .WithFieldMappingToConfiguration("Server", ctm, existingConfigurations, hv => currentComputer, (hv) => currentDomain.Name);

                    foreach (var dom in domains)
                    {
                        currentDomain = dom;
                        var hyperVServersForDomain = new List<SQLite.Data.SqlHyperVServer>();
                        if (hyperVList.ContainsKey(dom.name.ToUpper()))
                        {
                            hyperVServersForDomain = hyperVList[dom.name.ToUpper()];
                        }
                        foreach (var server in hyperVServersForDomain)
                        {
                            // The host computer is loaded from the Hyper-V record's computer id,
                            // and the captured mappings read it during CreateRequest.
                            currentComputer = data.GetComputerDetails(server.ComputerId, SQLite.Data.AssessmentData.ComputerParts.Base);
                            fmh0.CreateRequest(server, bulkPostCreate, bulkPatchUpsert);
                        }
                    }
                }
                else
                {
                    long hyperVServerItGId = fatm.GetInstalledTypeId("Hyper-V Server");

                    if (hyperVServerItGId < 0)
                    {
                        var hvAddResult = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.hyperVServer));
                        hyperVServerItGId = Convert.ToInt64(hvAddResult["id"]);
                    }

                    var hvInstalledList = glueHelper.GetFlexibleAssetByType(hyperVServerItGId, organizationId);


                    var configurations = glueHelper.GetConfigurations(organizationId);
                    foreach (var dom in domains)
                    {
                        var hyperVServersForDomain = new List<SQLite.Data.SqlHyperVServer>();
                        if (hyperVList.ContainsKey(dom.name.ToUpper()))
                        {
                            hyperVServersForDomain = hyperVList[dom.name.ToUpper()];
                        }
                        foreach (var server in hyperVServersForDomain)
                        {

                            var serverComputer = data.GetComputerDetails(server.ComputerId, SQLite.Data.AssessmentData.ComputerParts.Base);
                            // Without a computer record there is no hostname to match or send, so
                            // the server is skipped.
                            if (serverComputer == null)
                            {
                                continue;
                            }

                            JObject jfa = null;
                            try
                            {
                                // Existing assets are matched on the host computer's name, because
                                // the Hyper-V record itself supplies no name here.
                                jfa = hvInstalledList.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == serverComputer.Name) as JObject;
                            }
                            catch (Exception ex)
                            {
                                glueHelper.Errors.Add($"Error searching Hyper-V Server for '{serverComputer.Name}': {ex}");
                            }
                            JObject match = null;
                            if (serverComputer != null)
                            {
                                match = ctm.GetMatchingComputer(configurations, serverComputer.GetFirstIpv4MacAddress(), serverComputer.ServiceTag, serverComputer.Name, dom.Name);
                            }

                            var addUpdateRequest = new JObject();
                            addUpdateRequest["type"] = "flexible-assets";
                            var aua = new JObject();
                            if (jfa == null)
                            {
                                aua["organization-id"] = organizationId;
                                aua["flexible-asset-type-id"] = hyperVServerItGId;
                            }
                            else
                            {
                                aua["id"] = jfa["id"];
                            }

                            JObject hvc = new JObject();
                            // The hostname trait is the same value used to find the existing
                            // asset, so a later run matches this asset again.
                            hvc["hostname"] = serverComputer.Name;

                            if (match != null)
                            {
                                hvc["server"] = (match["id"]).ToString();
                            }

                            aua["traits"] = hvc;
                            addUpdateRequest["attributes"] = aua;

                            if (jfa == null)
                            {
                                // New Hyper-V assets are created right away through
                                // AddFlexibleAsset instead of being queued, so this path never
                                // adds to bulkPostCreate.
                                jfa = glueHelper.AddFlexibleAsset(addUpdateRequest);
                            }
                            else
                            {
                                // Existing assets are queued for PATCH only when the built request
                                // differs from what IT Glue holds.
                                var diff = fatm.IsDifferent(addUpdateRequest, jfa);
                                if (diff)
                                {
                                    bulkPatchUpsert.AddJob(new BulkJob(addUpdateRequest));
                                }
                            }
                        }
                    }

                }
            }
            // Flushing here sends any patches queued by either path; the POST queue gets jobs only
            // from the mapped path.
            bulkPostCreate.Flush();
            bulkPatchUpsert.Flush();
        }
    }
}
