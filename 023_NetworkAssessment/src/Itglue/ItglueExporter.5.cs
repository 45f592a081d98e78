/*
 * Pushes assessment results for Non-AD devices, SQL Server instances, web servers and time servers
 * into IT Glue as flexible assets for one organization. Each of the four upsert methods opens two
 * bulk queues, fills them one record at a time, and flushes both at the end. The first queue POSTs
 * new assets through the organization's relationships endpoint and the second PATCHes existing
 * ones. When FatMappingEnabled approves the asset type, records go to a FATMappingHelper set up
 * with match traits and field mappings. Otherwise the method finds or installs the flexible asset
 * type, fetches that type's existing assets, matches them by name and builds the JSON payload
 * itself. Nothing is queued unless the assessment has at least one domain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ITGlueUtil;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.Itglue;

public partial class ItglueExporter
{
    /// <summary>
    /// Exports every record from GetNonDomainDevices(false) as a Non-AD Device asset keyed by its
    /// IP. That device list does not depend on the domains, yet the whole export is skipped when
    /// GetDomains returns null or an empty list.
    /// </summary>
    private void UpsertNonAdDevice(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
    {
        // Changes to assets that already exist in IT Glue are queued here as PATCH jobs against
        // flexible_assets.
        var bulkUpdateItemsJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
        // Assets with no existing match are queued here and POSTed to the organization-scoped
        // relationships path, so creation goes through this queue rather than through
        // flexible_assets.
        var relationshipsBulkJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

        var domains = data.GetDomains();
        // A null or empty domain list skips all work, but the two Flush calls at the end still run
        // on the empty queues.
        if (domains != null && domains.Count > 0)
        {
            // FatMappingEnabled is given the asset type, the global flag and the selection list to
            // pick the configurable mapping path; the else branch uses the built-in layout with
            // fixed trait keys.
            if(FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.NonADDevice,itgFatMappingsEnabled,fmslist))
            {
                // The mapping lambdas below capture these locals and read them when invoked, not
                // when built. Each loop pass therefore assigns them before calling CreateRequest,
                // and a value stays as it was until the next device overwrites it.
                string? listeningStatus = null;
                string? computerName = null;
                string? deviceType = null;

                // Existing assets are matched on the IP Address field, while the other three
                // fields come from the captured locals rather than from the record.
                var nonDomainFatHelper =
                    new FATMappingHelper<SqlScanRecord>("Non-AD Device", fmslist, fatm, organizationId)
                        .WithMatchTrait("IP Address", device => device.Ip)
                        .WithFieldMapping("IP Address", device => device.Ip)
                        .WithFieldMapping("Computer Name", _ => computerName)
                        .WithFieldMapping("Listening Ports", _ => listeningStatus)
                        .WithFieldMapping("Device Type", _ => deviceType);

                var nonDomainDevices = data.GetNonDomainDevices(false);
                foreach (var nameDevice in nonDomainDevices)
                {
                    // Each listening port is turned into its port description, and the
                    // descriptions are joined with commas and no spaces, so two ports give
                    // "descA,descB" and a device with no ports gives an empty string.
                    var listening = new List<string>();
                    var ports = data.GetListeningPortsForScanRecordId(nameDevice.id);
                    foreach (var port in ports)
                    {
                        var portDescription = AssessmentData.GetPortDescription(port.Number);
                        listening.Add(portDescription);
                    }

                    deviceType = AssessmentData.GetGlobalSystemType(data, nameDevice);
                    listeningStatus = string.Join(",", listening);
                    // The hostname is used only when it is non-blank and differs from the IP; when
                    // the hostname merely repeats the IP, the computer name is sent as an empty
                    // string.
                    computerName = !string.IsNullOrWhiteSpace(nameDevice.hostname) && nameDevice.hostname != nameDevice.Ip ? nameDevice.hostname : string.Empty;

                    // The helper receives this record together with both queues.
                    nonDomainFatHelper.CreateRequest(nameDevice,relationshipsBulkJobQueue, bulkUpdateItemsJobQueue);
                }
            }
            else
            {
                // A negative id means the Non-AD Device type is not installed. The type is then
                // created from the definition held by fatm, and the new id is read from the id
                // property of the response.
                var ipTypeId = fatm.GetInstalledTypeId("Non-AD Device");
                if (ipTypeId < 0)
                {
                    var jresponse = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType
                        .NonADDevice));
                    ipTypeId = Convert.ToInt64(jresponse["id"]);
                }

                // Existing assets of this type are fetched once and then searched in memory for
                // every device.
                var flexibleAssetsOnItGlue = glueHelper.GetFlexibleAssetByType(ipTypeId, organizationId);



                var nonDomainDevices = data.GetNonDomainDevices(false);
                foreach (var scanRecord in nonDomainDevices)
                {
                    // A device matches an existing asset when the asset's attributes.name equals
                    // the device IP. If the search throws, the error is recorded in
                    // glueHelper.Errors, the variable stays null, and the device is treated as
                    // new.
                    JObject? matchingFlexibleAsset = null;
                    try
                    {
                        matchingFlexibleAsset = flexibleAssetsOnItGlue.FirstOrDefault(j =>
                                        j["attributes"]?["name"]?.ToString() == scanRecord.Ip)
                                    as JObject;
                    }
                    catch (Exception e)
                    {
                        glueHelper.Errors.Add($"Error searching Non-AD Device for '{scanRecord.Ip}': {e}");
                    }

                    // The payload is a resource of type flexible-assets. Its attributes hold
                    // either the creation keys or the existing id, plus the traits.
                    var upToDateFlexibleAsset = new JObject(
                        new JProperty("type", "flexible-assets"));

                    var attributes = new JObject();

                    // A new asset needs the organization id and the flexible asset type id. An
                    // update instead carries the id copied from the matched asset, which tells the
                    // PATCH which asset to change.
                    if (matchingFlexibleAsset == null)
                    {
                        attributes.Add("organization-id", organizationId);
                        attributes.Add("flexible-asset-type-id", ipTypeId);
                    }
                    else
                    {
                        attributes.Add("id", matchingFlexibleAsset["id"]);
                    }

                    var traits = new JObject();
                    traits.Add("ip-address", scanRecord.Ip);
                    traits.Add("computer-name",
                        !string.IsNullOrWhiteSpace(scanRecord.hostname) && scanRecord.hostname != scanRecord.Ip
                            ? scanRecord.hostname
                            : string.Empty);
                    // If reading or describing the ports throws, the listening-ports trait is left
                    // out entirely rather than sent empty, and the device is still exported.
                    try
                    {
                        var listening = new List<string>();
                        var ports = data.GetListeningPortsForScanRecordId(scanRecord.id);
                        foreach (var port in ports)
                        {
                            var portDescription = AssessmentData.GetPortDescription(port.Number);
                            listening.Add(portDescription);
                        }

                        traits.Add("listening-ports", string.Join(",", listening));
                    }
                    catch
                    {
                        // ignored
                    }

                    // device-type is added outside the try block, so a failure while reading ports
                    // cannot drop it.
                    traits.Add("device-type", AssessmentData.GetGlobalSystemType(data, scanRecord));

                    attributes.Add("traits", traits);

                    upToDateFlexibleAsset.Add("attributes", attributes);

                    // An unmatched device always queues a create. A matched one queues a PATCH
                    // only when fatm.IsDifferent reports a change, so unchanged assets cause no
                    // request.
                    if (matchingFlexibleAsset == null)
                    {
                        relationshipsBulkJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                    }
                    else
                    {
                        if (fatm.IsDifferent(upToDateFlexibleAsset, matchingFlexibleAsset))
                        {
                            bulkUpdateItemsJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                        }
                    }
                }
            }
        }

        // Flush any remainders.
        relationshipsBulkJobQueue.Flush();
        // Both queues are flushed on every path, including when no domain was found or nothing was
        // queued.
        bulkUpdateItemsJobQueue.Flush();
    }

    /// <summary>
    /// Exports SQL Server instances domain by domain as Microsoft SQL Server assets. Each domain's
    /// list is looked up in GetSqlServers by domain.name, and each instance is linked to the IT
    /// Glue configuration of its host computer when one can be found.
    /// </summary>
    private void UpsertSqlServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
    {
        var bulkUpdateItemsJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
        var relationshipsBulkJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

        var domains = data.GetDomains();
        var computerFlexibleAssetTypeId = ctm.GetInstalledTypeId("Computer");

        // The map goes from domain name to that domain's SQL Server list; a domain missing from
        // the map contributes nothing.
        var sqlServerMap = data.GetSqlServers();

        if (domains != null && domains.Count > 0)
        {
            if(FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.SQLServer,itgFatMappingsEnabled,fmslist))
            {
                // Configurations are fetched once, so the Computer field mapping can resolve a
                // configuration for each server without further requests.
                var configurations = glueHelper.GetConfigurations(organizationId, false);

                // As with the Non-AD locals, the Computer mapping lambdas read these at call time,
                // so each pass sets currentDomain and currentComputer before CreateRequest.
                Computer? currentComputer=null;
                SqlDomain? currentDomain=null;

                // Matching uses both Server Name and Instance, so two instances on one host stay
                // separate assets. The Title for server DB1 and instance MAIN is "DB1\MAIN".
                var sqlMapper = new FATMappingHelper<SqlServer>("Microsoft SQL Server", fmslist, fatm, organizationId)
                                .WithMatchTrait("Server Name", sql => sql.Server)
                                .WithMatchTrait("Instance", sql => sql.Instance)
                                .WithFieldMapping("Title", sql => $"{sql.Server}\\{sql.Instance}")
                                .WithFieldMapping("Server Name", sql => sql.Server)
                                .WithFieldMapping("Instance", sql => sql.Instance)
                                .WithFieldMapping("Version", sql => sql.Version)
                                .WithFieldMapping("# of Databases", sql => sql.DatabaseCount)
                                .WithFieldMapping("Active SQL Agent Jobs", sql => sql.EnabledJobsCount)
                                .WithFieldMappingToConfiguration("Computer", ctm, configurations, sql => currentComputer, sql => currentDomain.Name);

                // currentDomain is set for each domain, even one with no SQL servers, so the
                // Computer mapping always sees the domain of the server being sent.
                foreach (var domain in domains)
                {
                    var sqlList = new List<SqlServer>();
                    currentDomain = domain;
                    if (sqlServerMap.ContainsKey(domain.name))
                    {
                        sqlList = sqlServerMap[domain.name];
                    }

                    foreach (var sql in sqlList)
                    {
                        // The host computer is looked up by domain id and the SQL record's server
                        // name; the result may be null when the assessment holds no such computer,
                        // and it is reassigned for every server.
                        currentComputer =
                            data.GetComputerDetailsByDomainAndComputerName(domain.id, sql.Server);
                        sqlMapper.CreateRequest(sql,relationshipsBulkJobQueue, bulkUpdateItemsJobQueue);
                    }
                }
            }
            else
            {
                // Same find-or-install step as for Non-AD Device, here for the Microsoft SQL
                // Server type.
                var sqlTypeId = fatm.GetInstalledTypeId("Microsoft SQL Server");
                if (sqlTypeId < 0)
                {
                    var jresponse = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.SQLServer));
                    sqlTypeId = Convert.ToInt64(jresponse["id"]);
                }

                var flexibleAssetsOnItGlue = glueHelper.GetFlexibleAssetByType(sqlTypeId, organizationId);

                JArray configurations = glueHelper.GetConfigurations(organizationId, false);

                foreach (var domain in domains)
                {
                    var sqlList = new List<SqlServer>();
                    if (sqlServerMap.ContainsKey(domain.name))
                    {
                        sqlList = sqlServerMap[domain.name];
                    }

                    foreach (var sql in sqlList)
                    {
                        // This Server\Instance string is both the title trait and the key compared
                        // with existing asset names; for example, server DB1 and instance MAIN
                        // give "DB1\MAIN".
                        var serverName = string.Format("{0}\\{1}", sql.Server, sql.Instance);

                        var matchingComputer = data.GetComputerDetailsByDomainAndComputerName(domain.id, sql.Server);

                        JObject? matchingFlexibleAsset = null;
                        try
                        {
                            matchingFlexibleAsset = flexibleAssetsOnItGlue.FirstOrDefault(j =>
                                            j["attributes"]?["name"]?.ToString() == serverName)
                                        as JObject;
                        }
                        catch (Exception e)
                        {
                            glueHelper.Errors.Add($"Error searching Microsoft SQL Server for '{serverName}': {e}");
                        }

                        // A configuration is only searched for when the assessment knows the host.
                        // GetMatchingComputer receives the host's first IPv4 MAC address, service
                        // tag, name and domain name to pick one of the fetched configurations, and
                        // its null result leaves the asset unlinked.
                        JObject? matchedConfig = null;
                        if (matchingComputer != null)
                        {
                            matchedConfig = ctm.GetMatchingComputer(configurations, matchingComputer.GetFirstIpv4MacAddress(),
                                matchingComputer.ServiceTag, matchingComputer.Name, domain.Name);
                        }

                        var upToDateFlexibleAsset = new JObject(
                            new JProperty("type", "flexible-assets"));

                        var attributes = new JObject();

                        if (matchingFlexibleAsset == null)
                        {
                            attributes.Add("organization-id", organizationId);
                            attributes.Add("flexible-asset-type-id", sqlTypeId);
                        }
                        else
                        {
                            attributes.Add("id", matchingFlexibleAsset["id"]);
                        }

                        // The trait keys are the fixed slugs of the built-in type layout;
                        // of-databases and active-sql-agent-jobs take the counts straight from the
                        // record.
                        var traits = new JObject();
                        traits.Add("title", serverName);
                        traits.Add("server-name", sql.Server);
                        traits.Add("instance", sql.Instance);
                        traits.Add("version", sql.Version);
                        traits.Add("of-databases", sql.DatabaseCount);
                        traits.Add("active-sql-agent-jobs", sql.EnabledJobsCount);
                        // The computer trait holds the configuration id as a string and is omitted
                        // when no host or configuration was found.
                        if (matchedConfig != null)
                        {
                            traits.Add("computer", (matchedConfig["id"]!).ToString());
                        }

                        attributes.Add("traits", traits);
                        upToDateFlexibleAsset.Add("attributes", attributes);

                        // Same rule as for Non-AD devices: always create when unmatched, and
                        // update only when something changed.
                        if (matchingFlexibleAsset == null)
                        {
                            relationshipsBulkJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                        }
                        else
                        {
                            if (fatm.IsDifferent(upToDateFlexibleAsset, matchingFlexibleAsset))
                            {
                                bulkUpdateItemsJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                            }
                        }
                    }
                }
            }
        }

        // Flush any remainders.
        relationshipsBulkJobQueue.Flush();
        bulkUpdateItemsJobQueue.Flush();
    }

    /// <summary>
    /// Exports web servers domain by domain from GetWebServers(false), keyed by domain.name, as Web
    /// Server assets. Each is matched on hostname and linked to its host computer's configuration
    /// when one is found.
    /// </summary>
    private void UpsertWebServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
    {
        var bulkUpdateItemsJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
        var relationshipsBulkJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

        var domains = data.GetDomains();
        var computerFlexibleAssetTypeId = ctm.GetInstalledTypeId("Computer");

        var webServerMap = data.GetWebServers(false);

        if (domains != null && domains.Count > 0)
        {
            if(FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.WebServer,itgFatMappingsEnabled,fmslist))
            {
                var configurations = glueHelper.GetConfigurations(organizationId, false);
                Computer? currentComputer=null;
                SqlDomain? currentDomain = null;

                // Only Computer Name is a match trait, so web servers that share a hostname
                // resolve to the same existing asset.
                var webServerMapper = new FATMappingHelper<SqlWebServer>("Web Server", fmslist, fatm, organizationId)
                                    .WithMatchTrait("Computer Name", ws => ws.hostname)
                                    .WithFieldMapping("Computer Name", ws => ws.hostname)
                                    .WithFieldMapping("IP Address", ws => ws.ip)
                                    .WithFieldMapping("Listening Ports", ws => ws.portStr)
                                    .WithFieldMapping("Server Type", ws => ws.serverType)
                                    .WithFieldMappingToConfiguration("Computer", ctm, configurations, ws => currentComputer, ws => currentDomain.Name);

                foreach (var domain in domains)
                {
                    currentDomain = domain;
                    var webServerList = new List<SqlWebServer>();
                    if (webServerMap.ContainsKey(domain.name))
                    {
                        webServerList = webServerMap[domain.name];
                    }

                    foreach (var webServer in webServerList)
                    {
                        // currentComputer is reassigned for each web server, so a failed lookup
                        // never reuses the previous server's host.
                        currentComputer = data.GetComputerDetailsByDomainAndDnsName(domain.id, webServer.hostname);

                        if (currentComputer == null)
                        {
                            // Lookup by IPv4 address. For some reason some web servers are
                            // not found by computer name.
                            var computerIds = data.GetComputerIdsByIp(webServer.ip);

                            // When several computers share the IP, only the first id returned is
                            // used; a null or empty result leaves currentComputer null.
                            if (computerIds != null && computerIds.Count > 0)
                            {
                                // Get the record from asset data file.
                                currentComputer = data.GetComputerDetails(computerIds[0], AssessmentData.ComputerParts.Base);
                            }
                        }

                        webServerMapper.CreateRequest(webServer, relationshipsBulkJobQueue, bulkUpdateItemsJobQueue);

                    }
                }
            }
            else
            {
                var wsTypeId = fatm.GetInstalledTypeId("Web Server");
                if (wsTypeId < 0)
                {
                    var jresponse = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.WebServer));
                    wsTypeId = Convert.ToInt64(jresponse["id"]);
                }

                // Existing assets and configurations are each fetched once, before the domain
                // loop.
                var flexibleAssetsOnItGlue = glueHelper.GetFlexibleAssetByType(wsTypeId, organizationId);

                JArray configurations = glueHelper.GetConfigurations(organizationId, false);

                foreach (var domain in domains)
                {
                    var webServerList = new List<SqlWebServer>();
                    if (webServerMap.ContainsKey(domain.name))
                    {
                        webServerList = webServerMap[domain.name];
                    }

                    foreach (var webServer in webServerList)
                    {
                        // Same two-step host lookup as in the mapping branch: by DNS name first,
                        // then the first computer sharing the web server's IP.
                        Computer? matchingComputer = data.GetComputerDetailsByDomainAndDnsName(domain.id, webServer.hostname);
                        if (matchingComputer == null)
                        {
                            // Lookup by IPv4 address. For some reason some web servers are
                            // not found by computer name.
                            var computerIds = data.GetComputerIdsByIp(webServer.ip);
                            
                            if (computerIds != null && computerIds.Count > 0)
                            {
                                // Get the record from asset data file.
                                matchingComputer = data.GetComputerDetails(computerIds[0], AssessmentData.ComputerParts.Base);
                            }
                        }

                        JObject? matchingFlexibleAsset = null;
                        try
                        {
                            // Existing assets match when their name equals the hostname, which is
                            // the same value written to the computer-name trait.
                            matchingFlexibleAsset = flexibleAssetsOnItGlue.FirstOrDefault(j =>
                                            j["attributes"]?["name"]?.ToString() == webServer.hostname)
                                        as JObject;
                        }
                        catch (Exception e)
                        {
                            glueHelper.Errors.Add($"Error searching Web Server for '{webServer.hostname}': {e}");
                        }

                        JObject? matchedConfig = null;
                        if (matchingComputer != null)
                        {
                            matchedConfig = ctm.GetMatchingComputer(configurations, matchingComputer.GetFirstIpv4MacAddress(),
                                matchingComputer.ServiceTag, matchingComputer.Name, domain.Name);
                        }

                        var upToDateFlexibleAsset = new JObject(
                            new JProperty("type", "flexible-assets"));

                        var attributes = new JObject();

                        if (matchingFlexibleAsset == null)
                        {
                            attributes.Add("organization-id", organizationId);
                            attributes.Add("flexible-asset-type-id", wsTypeId);
                        }
                        else
                        {
                            attributes.Add("id", matchingFlexibleAsset["id"]);
                        }

                        var traits = new JObject();
                        traits.Add("computer-name", webServer.hostname);
                        traits.Add("ip-address", webServer.ip);
                        // portStr and serverType are sent exactly as the record holds them, with
                        // no formatting applied here.
                        traits.Add("listening-ports", webServer.portStr);
                        traits.Add("server-type", webServer.serverType);

                        if (matchedConfig != null)
                        {
                            traits.Add("computer", (matchedConfig["id"]!).ToString());
                        }

                        attributes.Add("traits", traits);
                        upToDateFlexibleAsset.Add("attributes", attributes);

                        if (matchingFlexibleAsset == null)
                        {
                            relationshipsBulkJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                        }
                        else
                        {
                            if (fatm.IsDifferent(upToDateFlexibleAsset, matchingFlexibleAsset))
                            {
                                bulkUpdateItemsJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                            }
                        }
                    }
                }
            }
        }

        // Flush any remainders.
        relationshipsBulkJobQueue.Flush();
        bulkUpdateItemsJobQueue.Flush();
    }

    /// <summary>
    /// Exports time servers domain by domain as Time Server assets matched on server name. Unlike
    /// the other three methods, its map from GetTimeServers(false) is looked up with the
    /// upper-cased domain name.
    /// </summary>
    private void UpsertTimeServer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
    {
        var bulkUpdateItemsJobQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
        var relationshipsBulkJobQueue = new BulkJobQueue(glueHelper, string.Format("organizations/{0}/relationships/flexible_assets", organizationId), "POST");

        var domains = data.GetDomains();
        var computerFlexibleAssetTypeId = ctm.GetInstalledTypeId("Computer");

        var tsMap = data.GetTimeServers(false);

        if (domains != null && domains.Count > 0)
        {
            if(FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.TimeServer,itgFatMappingsEnabled,fmslist))
            {
                var configurations = glueHelper.GetConfigurations(organizationId, false);
                Computer? currentComputer=null;
                SqlDomain? currentDomain=null;
                // Only Server Name is a match trait; IP Address and the Computer link are written
                // but play no part in matching.
                var tsMapper = new FATMappingHelper<TimeServer>("Time Server", fmslist, fatm, organizationId)
                    .WithMatchTrait("Server Name", ts => ts.Name)
                    .WithFieldMapping("Server Name",ts=>ts.Name)
                    .WithFieldMapping("IP Address",ts=>ts.Ipaddress)
                    .WithFieldMappingToConfiguration("Computer",ctm,configurations,ts=>currentComputer,ts=>currentDomain.Name);

                foreach (var domain in domains)
                {
                    currentDomain = domain;
                    var tsList = new List<TimeServer>();
                    // The lookup key is domain.name.ToUpper(), so a domain named corp.local is
                    // looked up as CORP.LOCAL, and a list stored under any other casing is not
                    // found.
                    if (tsMap.ContainsKey(domain.name.ToUpper()))
                    {
                        tsList = tsMap[domain.name.ToUpper()];
                    }

                    foreach (var ts in tsList)
                    {
                        // In this branch the host is looked up by DNS name using ts.Name, while
                        // the built-in branch below looks it up by computer name; neither falls
                        // back to the IP.
                        currentComputer =
                            data.GetComputerDetailsByDomainAndDnsName(domain.id, ts.Name);

                        tsMapper.CreateRequest(ts,relationshipsBulkJobQueue,bulkUpdateItemsJobQueue);

                    }
                }
            }
            else
            {
                var tsTypeId = fatm.GetInstalledTypeId("Time Server");
                if (tsTypeId < 0)
                {
                    var jresponse = glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.TimeServer));
                    tsTypeId = Convert.ToInt64(jresponse["id"]);
                }

                var flexibleAssetsOnItGlue = glueHelper.GetFlexibleAssetByType(tsTypeId, organizationId);

                JArray configurations = glueHelper.GetConfigurations(organizationId, false);

                foreach (var domain in domains)
                {
                    var tsList = new List<TimeServer>();
                    if (tsMap.ContainsKey(domain.name.ToUpper()))
                    {
                        tsList = tsMap[domain.name.ToUpper()];
                    }

                    foreach (var timeServer in tsList)
                    {
                        // Here the host is found by computer name with the time server's Name,
                        // with no IP fallback as the web server export has.
                        Computer? matchingComputer = data.GetComputerDetailsByDomainAndComputerName(domain.id, timeServer.Name);

                        JObject? matchingFlexibleAsset = null;
                        try
                        {
                            // A match needs an existing asset whose name equals timeServer.Name
                            // exactly, including case, because string == is an ordinal comparison.
                            matchingFlexibleAsset = flexibleAssetsOnItGlue.FirstOrDefault(j =>
                                            j["attributes"]?["name"]?.ToString() == timeServer.Name)
                                        as JObject;
                        }
                        catch (Exception e)
                        {
                            glueHelper.Errors.Add($"Error searching Time Server for '{timeServer.Name}': {e}");
                        }

                        JObject? matchedConfig = null;
                        if (matchingComputer != null)
                        {
                            matchedConfig = ctm.GetMatchingComputer(configurations, matchingComputer.GetFirstIpv4MacAddress(),
                                matchingComputer.ServiceTag, matchingComputer.Name, domain.Name);
                        }

                        var upToDateFlexibleAsset = new JObject(
                            new JProperty("type", "flexible-assets"));

                        var attributes = new JObject();

                        if (matchingFlexibleAsset == null)
                        {
                            attributes.Add("organization-id", organizationId);
                            attributes.Add("flexible-asset-type-id", tsTypeId);
                        }
                        else
                        {
                            attributes.Add("id", matchingFlexibleAsset["id"]);
                        }

                        // Only server-name, ip-address and, when a configuration matched, computer
                        // are sent for a time server.
                        var traits = new JObject();
                        traits.Add("server-name", timeServer.Name);
                        traits.Add("ip-address", timeServer.Ipaddress);
                        if (matchedConfig != null)
                        {
                            traits.Add("computer", (matchedConfig["id"]!).ToString());
                        }

                        attributes.Add("traits", traits);
                        upToDateFlexibleAsset.Add("attributes", attributes);

                        if (matchingFlexibleAsset == null)
                        {
                            relationshipsBulkJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                        }
                        else
                        {
                            if (fatm.IsDifferent(upToDateFlexibleAsset, matchingFlexibleAsset))
                            {
                                bulkUpdateItemsJobQueue.AddJob(new BulkJob(upToDateFlexibleAsset));
                            }
                        }
                    }
                }
            }
        }

        // Flush any remainders.
        relationshipsBulkJobQueue.Flush();
        bulkUpdateItemsJobQueue.Flush();
    }
}
