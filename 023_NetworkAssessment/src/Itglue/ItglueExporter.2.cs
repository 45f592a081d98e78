/*
 * Exports Active Directory computers and users from the assessment data into IT Glue flexible
 * assets, one domain at a time. Each method takes one of two paths. With field-type mapping
 * enabled for the asset type, it configures a FATMappingHelper once; its lambdas read loop
 * variables that the domain loop reassigns before each CreateRequest. Otherwise it builds JSON:API
 * bodies by hand, matches existing assets by name and domain, and queues a POST for new assets or
 * a PATCH only for changed ones. Both methods finish by flushing a POST queue and a PATCH queue.
 */
using Independentsoft.Office.Word;
using ITGlueUtil;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        /// <summary>
        /// Upserts one AD Computer asset per computer in every domain. Listening ports come from
        /// scan records grouped by domain name. Security products are loaded per computer before
        /// its asset is built. Queued jobs are pushed by the two Flush calls at the end, which run
        /// even when there are no domains.
        /// </summary>
        private void UpsertAdComputer(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist)
        {
            // New assets are created through the organization's flexible_assets relationship
            // endpoint; existing assets are updated through the PATCH queue on the next line.
            BulkJobQueue bulkPutQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            BulkJobQueue bulkPatchQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");

            List<SqlDomain> domains = data.GetDomains();
            long computerConfigTypeId = ctm.GetInstalledTypeId("Computer");
            // Keyed by domain name; the lookups below use SqlDomain.name as the key.
            Dictionary<string, List<SqlScanRecord>> ParsedListentingPorts = data.GetAllListeningPorts();
            // With a null or empty domain list neither branch runs, and the method goes straight
            // to flushing queues that hold no jobs.
            if (domains != null && domains.Count > 0)
            {
                // Chooses between the configurable mapping helper and the hand-built request path
                // below.
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.AD_COMPUTER, itgFatMappingsEnabled, fmslist))
                {
                    // Both variables are captured by the mapping lambdas and hold null until the
                    // domain loop assigns them. A lambda reads the value current when it is
                    // invoked, so CreateRequest must only be called after the loop has set them
                    // for the domain in hand.
                    SqlDomain currentDomain = null;
                    List<SqlScanRecord> _lScanRecords = null;

                    long adDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    
                    // Fetched once and shared by every computer's Configuration link, which avoids
                    // one lookup per computer.
                    JArray itgConfigs = glueHelper.GetConfigurations(organizationId, false);
                    
                    // Existing assets match when both the Computer Name trait and the Domain tag
                    // agree. The name takes the form short domain name, backslash, computer name.
                    // For example, ShortName "CORP" and computer "PC01" give "CORP\PC01".
                    FATMappingHelper<Computer> fatmHelper = new FATMappingHelper<Computer>("AD Computer", fmslist, fatm, organizationId)
                        .WithMatchTrait(
                            "Computer Name",
                            (c) => $"{currentDomain.ShortName}\\{c.Name}",
                            false
                        )
                        .WithMatchTagTraitByName(
                            "Domain",
                            (c) => currentDomain.Name,
                            false
                        )
                        .WithFieldMapping(
                            "Computer Name",
                            (c) => $"{currentDomain.ShortName}\\{c.Name}"
                        )
                        .WithFieldMappingToConfiguration(
                            "Configuration",
                            ctm,
                            itgConfigs,
                            (c) => c,
                            (c) => currentDomain.Name
                        )
                        .WithFieldMappingToAssetByName(
                            "Domain",
                            "AD Domain",
                            adDomainTypeId,
                            (c) => currentDomain.Name
                        )
                        .WithFieldMapping(
                            "IP Address(es)",
                            (c) => AssessmentData.GetOnlyIpV4Addresses(c.IpAddresses)
                        )
                        .WithFieldMapping(
                            "DNS Entry",
                            (c) => c.DnsEntries
                        )
                        .WithFieldMapping(
                            "Enabled",
                            (c) => c.Enabled
                        )
                        .WithFieldMappingDate(
                            "Last Login",
                            (c) => c.LastLogin
                        )
                        .WithFieldMapping(
                            "OS Install Date",
                            (c) => c.Os?.InstallDate
                        )
                        .WithFieldMapping(
                            "Antivirus",
                            (c) => c.GetActiveAntiVirusString()
                        )
                        .WithFieldMapping(
                            "Antispyware",
                            (c) => c.GetActiveAntiSpywareString()
                        )
                        .WithFieldMapping(
                            "Firewall",
                            (c) => c.GetActiveFirewallString()
                        )
                        .WithFieldMapping(
                            "Local Backup",
                            (c) => c.GetLocalBackupString()
                        )
                        .WithFieldMapping(
                            "Listening Ports",
                            (c) => {
                                // Collects the distinct ports from this domain's scan records
                                // whose host name resolves to this computer. For example, matching
                                // records that list "443", "80" and "443" yield "80,443".
                                List<int> tempPorts = new List<int>();

                                foreach (SqlScanRecord ssrr in _lScanRecords)
                                {
                                    // A record whose hostname equals its ip carries no name to
                                    // compare, so it is skipped.
                                    if (ssrr.hostname != ssrr.ip)
                                    {
                                        // Despite the variable name, the value is uppercased, and
                                        // the computer name is uppercased too, so the match
                                        // ignores case.
                                        string hwLower = Utility.GetComputerShortName(ssrr.hostname).ToUpper();
                                        if (c.Name.ToUpper() == hwLower)
                                        {
                                            foreach (string port in ssrr.listeningPorts)
                                            {
                                                // Convert.ToInt32 throws on a non-numeric port
                                                // string, and nothing in this lambda catches it.
                                                int portInt = Convert.ToInt32(port);
                                                // Keeps the list free of duplicates when several
                                                // records or entries repeat a port.
                                                if (!tempPorts.Contains(portInt))
                                                {
                                                    tempPorts.Add(portInt);
                                                }
                                            }
                                        }
                                    }
                                }
                                     
                                // Sorts numerically on ints, so 80 comes before 443 and 8080,
                                // which a string sort would not guarantee.
                                tempPorts.Sort();

                                // Yields an empty string when no scan record matched this
                                // computer.
                                return String.Join(",", tempPorts);
                            }
                        )
                        .WithFieldMapping(
                            "CPU",
                            (c) => c.Cpu
                        )
                        .WithFieldMapping(
                            "RAM",
                            (c) => $"{c.Ram} MB"
                        )
                        .WithFieldMappingTextboxList(
                            "Memory Banks",
                            c => Reports.ComplianceManagerGRC.AssetInventory.GetMemoryBanks(c)
                        )
                        .WithFieldMappingTextboxList(
                            "System Slots",
                            (c) => c.SystemSlots.Select(ss => $"{ss.Name} : {ss.Slot}-{ss.Usage}-{ss.Status}")
                        )
                        .WithFieldMapping(
                            "DNS Entries",
                            c => c.DnsEntries
                        )
                        .WithFieldMappingTextboxList(
                            "Last 5 System Error Messages",
                            c => OfficeApiUtil.CleanUpString(c.SystemEventLog).Split('\n')
                        )
                        .WithFieldMappingTextboxList(
                            "Last 5 Application Error Messages",
                            c => OfficeApiUtil.CleanUpString(c.ApplicationEventLog).Split('\n')
                        )
                        .WithFieldMapping(
                            "Disk Capacity",
                            c => {
                                // Builds one line per disk, such as "C: 50 GB free / 200 GB total"
                                // for Drive "C:", Avail 50 and Total 200. An empty disk list
                                // returns null instead of an empty string.
                                if (c.Disks.Any())
                                {
                                    StringBuilder theList = new StringBuilder();
                                    foreach (Disk disk in c.Disks)
                                    {
                                    
                                        theList.AppendLine($"{disk.Drive} {disk.Avail} GB free / {disk.Total} GB total");
                                    
                                    }
                                    return theList.ToString();
                                }
                                return null;
                            }
                        )
                        .WithFieldMapping(
                            "CPU Count",
                            (c) => c.CpuCount
                        )
                        .WithFieldMapping(
                            "CPU Core Count",
                            (c) => c.CpuCoreCount
                        )
                        .WithFieldMapping(
                            "Windows Key",
                            (c) => c.WindowsKey
                        )
                        .WithFieldMapping(
                            "OS System Directory",
                            (c) => c.Os?.SystemDir
                        )
                        .WithFieldMapping(
                            "OS Windows Directory",
                            (c) => c.Os?.WindowsDir
                        )
                        .WithFieldMapping(
                            "Age (months)",
                            (c) => c.GetOsInstallAgeInMonths(data.runDate)
                        );

                    // Reassigns the captured state, then queues requests for the current domain's
                    // computers.
                    foreach (SqlDomain d in domains)
                    {
                        currentDomain = d;
                        // Resets the list for each domain so that a domain with no scan entries
                        // matches no ports instead of reusing the previous domain's records.
                        _lScanRecords = new List<SqlScanRecord>();
                        
                        // Skips blank domain names and names that have no port entry. Any
                        // exception on lookup is swallowed and leaves the empty list.
                        if (!string.IsNullOrWhiteSpace(d.name) && ParsedListentingPorts.ContainsKey(d.name))
                        {
                            try
                            {
                                _lScanRecords = ParsedListentingPorts[d.name];
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                        // The four product lists are filled before CreateRequest because the
                        // Antivirus, Antispyware, Firewall and Local Backup mappings call the
                        // computer's Get*String methods on them.
                        foreach (Computer computer in data.GetComputerDetailsByDomain(d.id))
                        {
                            List<SecurityCenter> av = new List<SecurityCenter>();
                            List<SecurityCenter> spy = new List<SecurityCenter>();
                            List<SecurityCenter> fw = new List<SecurityCenter>();
                            List<SecurityCenter> backup = new List<SecurityCenter>();
                            data.GetEndpointSoftware(computer.Id, ref av, ref spy, ref fw, ref backup);
                            computer.AntiVirusProducts = av;
                            computer.AntiSpywareProducts = spy;
                            computer.FirewallProducts = fw;
                            computer.BackupProducts = backup;

                            // The helper receives both queues, so the choice between creating and
                            // updating is left to it.
                            fatmHelper.CreateRequest(computer, bulkPutQueue, bulkPatchQueue);
                        }
                    }
                }
                else 
                {
                    // Hand-built path. A negative id means the AD Computer type is not installed
                    // yet, so it is created first and the id returned in the response is used.
                    long computerFatTypeId = fatm.GetInstalledTypeId("AD Computer");

                    if (computerFatTypeId < 0)
                    {
                        computerFatTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.AD_COMPUTER))["id"]);
                    }

                    // All existing AD Computer assets of the organization are loaded once and
                    // searched in memory for every computer.
                    JArray itgAssets = glueHelper.GetFlexibleAssetByType(computerFatTypeId, organizationId);

                    long adDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // AD Domain assets are loaded so that each computer's domain trait can link to
                    // the domain asset's id.
                    JArray adAssets = glueHelper.GetFlexibleAssetByType(adDomainTypeId, organizationId);
                    JArray itgConfigs = glueHelper.GetConfigurations(organizationId, false);
                    
                    foreach (SqlDomain d in domains)
                    {
                        List<SqlScanRecord> _lScanRecords = new List<SqlScanRecord>();
                        if (!string.IsNullOrWhiteSpace(d.name) && ParsedListentingPorts.ContainsKey(d.name))
                        {
                            try
                            {
                                _lScanRecords = ParsedListentingPorts[d.name];
                            }
                            catch (System.Exception)
                            {
                            }
                        }

                        foreach (Computer computer in data.GetComputerDetailsByDomain(d.id))
                        {
                            // The same short-domain-backslash-name key is used both for matching
                            // and as the computer-name trait.
                            string _sComputerName = $"{d.ShortName}\\{computer.Name}";
                            JObject itgComputerAsset = null;

                            try
                            {
                                // Matches on the asset name and on the name of the first value of
                                // its domain trait. If the search throws, the error is recorded in
                                // glueHelper.Errors and the computer is treated as new, which
                                // leads to a POST.
                                itgComputerAsset = itgAssets.FirstOrDefault(j => (j["attributes"]?["name"]?.ToString() == _sComputerName) && (j["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() == d.name)) as JObject;
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching AD Computers assets for computer '{_sComputerName}' with domain '{d.name}': {e}");
                            }

                            // Find ADDomain reference id
                            JObject domainAsset = null;
                            try
                            {
                                // With no matching domain asset, the domain trait is left out of
                                // the body.
                                domainAsset = adAssets.FirstOrDefault(j => (j["attributes"]?["name"]?.ToString() == d.name)) as JObject;
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching AD Domain asset for AD Computers assets with domain '{d.name}': {e}");
                            }

                            JObject cfgAsset = null;
                            if (computer != null)
                            {
                                // Matches the computer to a configuration by first IPv4 MAC
                                // address, service tag, name and domain. A null result leaves the
                                // configuration trait unset.
                                cfgAsset = ctm.GetMatchingComputer(itgConfigs, computer.GetFirstIpv4MacAddress(), computer.ServiceTag, computer.Name, d.Name);
                            }
                        
                            // JSON:API body. A new asset carries the organization and flexible
                            // asset type ids, while an existing one carries only its id so that
                            // the PATCH targets it.
                            JObject createBody = new JObject();
                            createBody["type"] = "flexible-assets";
                            JObject attributes = new JObject();
                            if (itgComputerAsset == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = computerFatTypeId;
                            }
                            else
                            {
                                attributes["id"] = itgComputerAsset["id"];
                            }

                            // traits
                            JObject traits = new JObject();
                            traits["computer-name"] = _sComputerName;
                            if (cfgAsset != null)
                            {
                                // Link traits store the target asset's id as a string.
                                traits["configuration"] = cfgAsset["id"].ToString();
                            }
                            if (domainAsset != null)
                            {
                                traits["domain"] = domainAsset["id"].ToString();
                            }
                            traits["ip-address-es"] = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
                            traits["dns-entry"] = computer.DnsEntries;
                            traits["enabled"] = computer.Enabled;
                            try
                            {
                                // Parses the interpolated LastLogin and writes it as yyyy-MM-dd.
                                // An empty or unparseable value throws, is swallowed, and leaves
                                // the trait out.
                                traits["last-login"] = DateTime.Parse($"{computer.LastLogin}").ToString("yyyy-MM-dd");
                            }
                            catch (System.Exception)
                            {
                            }

                            // The install date is written only when the OS record and its date are
                            // both present.
                            if (computer.Os != null && computer.Os.InstallDate != null)
                            {
                                traits["os-install-date"] = computer.Os?.InstallDate;
                            }

                            // The same product loading as in the mapping path. It has to come
                            // before the Get*String calls on the next lines.
                            List<SecurityCenter> av = new List<SecurityCenter>();
                            List<SecurityCenter> spy = new List<SecurityCenter>();
                            List<SecurityCenter> fw = new List<SecurityCenter>();
                            List<SecurityCenter> backup = new List<SecurityCenter>();
                            data.GetEndpointSoftware(computer.Id, ref av, ref spy, ref fw, ref backup);
                            computer.AntiVirusProducts = av;
                            computer.AntiSpywareProducts = spy;
                            computer.FirewallProducts = fw;
                            computer.BackupProducts = backup;

                            traits["antivirus"] = computer.GetActiveAntiVirusString();
                            traits["antispyware"] = computer.GetActiveAntiSpywareString();
                            traits["firewall"] = computer.GetActiveFirewallString();
                            traits["local-backup"] = computer.GetLocalBackupString();
                            
                            // The same port matching as the mapping lambda, repeated here. A
                            // change to one should be made in the other so both paths export
                            // identical port lists.
                            List<int> tempPorts = new List<int>();

                            foreach (SqlScanRecord ssrr in _lScanRecords)
                            {
                                if (ssrr.hostname != ssrr.ip)
                                {
                                    string hwLower = Utility.GetComputerShortName(ssrr.hostname).ToUpper();
                                    if (computer.Name.ToUpper() == hwLower)
                                    {
                                        foreach (string port in ssrr.listeningPorts)
                                        {
                                            int portInt = Convert.ToInt32(port);
                                            if (!tempPorts.Contains(portInt))
                                            {
                                                tempPorts.Add(portInt);
                                            }
                                        }
                                    }
                                }
                            }
                                     
                            tempPorts.Sort();

                            traits["listening-ports"] = String.Join(",", tempPorts);
                            traits["cpu"] = computer.Cpu;
                            traits["ram"] = $"{computer.Ram} MB";

                            // Attaching traits here is safe even though later traits are added
                            // below, because the same JObject instance is mutated.
                            attributes["traits"] = traits;
                            createBody["attributes"] = attributes;
                                        
                            // Each memory bank is wrapped in a div. The trait is left out when the
                            // list is empty.
                            List<string> memoryBanks = Reports.ComplianceManagerGRC.AssetInventory.GetMemoryBanks(computer);
                            
                            if (memoryBanks.Count > 0)
                            {
                                StringBuilder membankHtml = new StringBuilder();

                                foreach (string diskString in memoryBanks)
                                {
                                    membankHtml.Append("<div>").Append(diskString).Append("</div>");
                                }
                                traits["memory-banks"] = membankHtml.ToString();
                            }

                            // Slots use the same text format as the mapping path, wrapped in divs.
                            // Count is read directly, so SystemSlots must not be null.
                            if(computer.SystemSlots.Count > 0)
                            {                                
                                StringBuilder systemSlotsAsset = new StringBuilder();

                                foreach (SystemSlot ss in computer.SystemSlots)
                                {
                                    systemSlotsAsset.Append("<div>").Append($"{ss.Name} : {ss.Slot}-{ss.Usage}-{ss.Status}").Append("</div>");
                                }
                                traits["system-slots"] = systemSlotsAsset.ToString();
                            }

                            traits["dns-entries"] = computer.DnsEntries;

                            // Only a log that is non-blank after Trim is exported, with each
                            // cleaned line wrapped in a div. Trim is called directly, so a null
                            // log throws here.
                            if (computer.SystemEventLog.Trim().Length > 0)
                            {
                            string[] cleanedUpData = OfficeApiUtil.CleanUpString(computer.SystemEventLog).Split('\n');
                            StringBuilder cleanedUpString = new StringBuilder();
                            foreach (string item in cleanedUpData)
                            {
                                cleanedUpString.Append("<div>").Append(item).Append("</div>");
                            }
                            traits["last-5-system-error-messages"] = cleanedUpString.ToString();


                            }

                            if (computer.ApplicationEventLog.Trim().Length > 0) {

                            string[] cleanedUpData = OfficeApiUtil.CleanUpString(computer.ApplicationEventLog).Split('\n');
                            StringBuilder cleanedUpString = new StringBuilder();
                            foreach (string item in cleanedUpData)
                            {
                                cleanedUpString.Append("<div>").Append(item).Append("</div>");
                            }
                            traits["last-5-application-error-messages"] = cleanedUpString.ToString();


                            }
                            // Disk capacity stays as newline-separated plain text rather than
                            // divs, matching the mapping path's format.
                            StringBuilder builder = new StringBuilder();
                            if (computer.Disks.Count > 0)
                            {
                                foreach (Disk disk in computer.Disks)
                                {
                                    builder.AppendLine($"{disk.Drive} {disk.Avail} GB free / {disk.Total} GB total");
                                }
                                traits["disk-capacity"] = builder.ToString();
                            }

                            traits["cpu-count"] = computer.CpuCount;
                            traits["cpu-core-count"] = computer.CpuCoreCount;
                            traits["windows-key"] = computer.WindowsKey;

                            // Both directory traits are written only when an OS record exists.
                            if (computer.Os != null)
                            {
                                traits["os-system-directory"] = computer.Os?.SystemDir;
                                traits["os-windows-directory"] = computer.Os?.WindowsDir;
                            }

                            traits["age-months"] = computer.GetOsInstallAgeInMonths(data.runDate);

                           
                            // New assets are queued for POST. Existing ones are queued for PATCH
                            // only when IsDifferent reports a change against the fetched asset, so
                            // unchanged assets cause no request.
                            if (itgComputerAsset == null)
                            {
                                bulkPutQueue.AddJob(new BulkJob(createBody));
                            }
                            else
                            {
                                if (fatm.IsDifferent(createBody, itgComputerAsset))
                                {
                                    bulkPatchQueue.AddJob(new BulkJob(createBody));
                                }
                            }
                        }
                    }
                }
            }

            // Flushes the POST queue first, then the PATCH queue, on both paths and also when
            // there are no domains.
            bulkPutQueue.Flush();
            bulkPatchQueue.Flush();
        }       

        /// <summary>
        /// Upserts one AD User asset per user in every domain, with the same two paths as the
        /// computer export. It may also look up or create IT Glue contacts from the users' first
        /// and last names.
        /// </summary>
        private void UpsertAdUser(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm, AssessmentData data, long organizationId, bool itgFatMappingsEnabled, List<FatMappingSelection> fmslist, ExportOptions options)
        {
            List<SqlDomain> domains = data.GetDomains();
            BulkJobQueue bulkPatchQueue = new BulkJobQueue(glueHelper, "flexible_assets", "PATCH");
            BulkJobQueue bulkPutQueue = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/flexible_assets", "POST");
            // With a null or empty domain list nothing is queued, and only the flushes at the end
            // run.
            if (domains != null && domains.Count > 0 )
            {
                if (FatMappingEnabled(FlexibleAssetTypeManager.FlexibleAssetType.AD_USER, itgFatMappingsEnabled, fmslist))
                {
                    long adDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    // Captured by the mapping lambdas and reassigned per domain before that
                    // domain's users are requested.
                    SqlDomain currentDomain = null;

                    // Users match on the Username trait, the short domain name plus backslash plus
                    // account name, such as "CORP\jdoe", and on the Domain tag. This mapping reads
                    // the domain's name property, while the computer mapping's Domain tag reads
                    // Name.
                    FATMappingHelper<User> fatmHelper = new FATMappingHelper<User>("AD User", fmslist, fatm, organizationId)
                        .WithMatchTrait(
                            "Username",
                            (u) => $"{currentDomain.ShortName}\\{u.UserName}",
                            false
                        )
                        .WithMatchTagTraitByName(
                            "Domain",
                            (u) => currentDomain.name,
                            false
                        )
                        .WithFieldMapping(
                            "Username",
                            (u) => $"{currentDomain.ShortName}\\{u.UserName}"
                        )
                        .WithFieldMappingToAssetByName(
                            "Domain",
                            "AD Domain",
                            adDomainTypeId,
                            (u) => currentDomain.name
                        )
                        .WithFieldMapping(
                            "Display Name",
                            (u) => u.DisplayName
                        )
                        .WithFieldMappingToContactByName(
                            "Contact",
                            options.ExportContacts,
                            (u) => u.FirstName,
                            (u) => u.LastName
                        )
                        .WithFieldMapping(
                            "Enabled",
                            c => c.Enabled.ToLower() == "enabled"
                        )
                        .WithFieldMappingDate(
                            "Password Last Set",
                            c => c.PwdLastSet
                        )
                        .WithFieldMappingDate(
                            "Password Expires",
                            c => GetUserPasswordExpiresDateString(c, currentDomain, data)
                        )
                        .WithFieldMappingDate(
                            "Last Login",
                            c => c.LastLogin
                        );

                    foreach (SqlDomain d in domains)
                    {
                        currentDomain = d;
                        // Users are loaded per domain id, and each is queued through the helper
                        // with currentDomain already set.
                        List<User> users = data.GetUsersForDomain(d.id);
                        foreach (User user in users)
                        {
                            fatmHelper.CreateRequest(user, bulkPutQueue, bulkPatchQueue);
                        }
                    }
                }
                else
                {
                    // Hand-built path. A negative id means the AD User type is missing, so it is
                    // created and the id from the response is used.
                    long usersFatTypeId = fatm.GetInstalledTypeId("AD User");

                    if (usersFatTypeId < 0)
                    {
                        usersFatTypeId = Convert.ToInt64(glueHelper.AddFlexibleAssetType(fatm.GetFlexibleAssetType(FlexibleAssetTypeManager.FlexibleAssetType.AD_USER))["id"]);
                    }

                    // Existing AD User assets are loaded once, and AD Domain assets are loaded
                    // next for the domain link.
                    JArray itgAssets = glueHelper.GetFlexibleAssetByType(usersFatTypeId, organizationId);

                    long adDomainTypeId = fatm.GetInstalledTypeId("AD Domain");
                    JArray adAssets = glueHelper.GetFlexibleAssetByType(adDomainTypeId, organizationId);

                    foreach (SqlDomain d in domains)
                    {
                        List<User> users = data.GetUsersForDomain(d.id);
                        foreach (User user in users)
                        {
                            string _sUserName = $"{d.ShortName}\\{user.UserName}";
                            JObject itgUserAsset = null;

                            try
                            {
                                // Matches on asset name and on the name of the first domain trait
                                // value. If the search throws, the error is logged to
                                // glueHelper.Errors and the user is treated as new.
                                itgUserAsset = itgAssets.FirstOrDefault(j => (j["attributes"]?["name"]?.ToString() == _sUserName) && (j["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() == d.name)) as JObject;
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching AD Users assets for user '{_sUserName}' with domain '{d.name}': {e}");
                            }

                            // Find ADDomain reference id
                            JObject domainAsset = null;
                            try
                            {
                                // With no AD Domain asset of the same name, the domain trait is
                                // omitted.
                                domainAsset = adAssets.FirstOrDefault(j => (j["attributes"]?["name"]?.ToString() == d.name)) as JObject;
                            }
                            catch (Exception e)
                            {
                                glueHelper.Errors.Add($"Error searching AD Domain asset for AD Users assets with domain '{d.name}': {e}");
                            }

                            // New assets carry the organization and type ids; existing assets
                            // carry only their id for the PATCH.
                            JObject createBody = new JObject();
                            createBody["type"] = "flexible-assets";
                            JObject attributes = new JObject();
                            if (itgUserAsset == null)
                            {
                                attributes["organization-id"] = organizationId;
                                attributes["flexible-asset-type-id"] = usersFatTypeId;
                            }
                            else
                            {
                                attributes["id"] = itgUserAsset["id"];
                            }

                            // traits
                            JObject traits = new JObject();
                            traits["username"] = _sUserName;
                            if (domainAsset != null)
                            {
                                traits["domain"] = domainAsset["id"].ToString();
                            }
                            traits["display-name"] = user.DisplayName;

                            // A contact is looked up only when both names are non-blank. A new
                            // contact is added only if none is found and ExportContacts is set.
                            // With no contact, the trait is left out.
                            if (!string.IsNullOrWhiteSpace(user.FirstName) && !string.IsNullOrWhiteSpace(user.LastName))
                            {
                                JObject contactJsonObj = glueHelper.GetContactByFirstAndLastName(user.FirstName, user.LastName, organizationId);

                                if(contactJsonObj == null && options.ExportContacts)
                                {
                                    contactJsonObj = glueHelper.AddContact(user.FirstName, user.LastName, organizationId);
                                }

                                if (contactJsonObj != null)
                                {
                                    traits["contact"] = contactJsonObj["id"].ToString();
                                }
                            }

                            // Same rule as the mapping path: only a case-insensitive "enabled"
                            // counts as true.
                            traits["enabled"] = user.Enabled.ToLower() == "enabled";
                            try
                            {
                                // Written as yyyy-MM-dd. Parse errors are swallowed, which leaves
                                // the trait unset.
                                traits["password-last-set"] = DateTime.Parse($"{user.PwdLastSet}").ToString("yyyy-MM-dd");
                            }
                            catch (System.Exception)
                            {
                            }
                            try
                            {
                                // An empty expiry string skips the trait, and a value that fails
                                // to parse is dropped silently.
                                string expiresDateString = GetUserPasswordExpiresDateString(user, d, data);
                                if (!string.IsNullOrEmpty(expiresDateString))
                                {
                                    traits["password-expires"] = DateTime.Parse(expiresDateString).ToString("yyyy-MM-dd");
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                            try
                            {
                                // Last login uses the same parse-or-omit handling as the password
                                // dates.
                                traits["last-login"] = DateTime.Parse($"{user.LastLogin}").ToString("yyyy-MM-dd");
                            }
                            catch (System.Exception)
                            {
                            }

                            attributes["traits"] = traits;
                            createBody["attributes"] = attributes;

                            // New users are queued for POST. Existing ones are queued for PATCH
                            // only when IsDifferent finds a change.
                            if (itgUserAsset == null)
                            {
                                bulkPutQueue.AddJob(new BulkJob(createBody));
                            }
                            else
                            {
                                if (fatm.IsDifferent(createBody, itgUserAsset))
                                {
                                    bulkPatchQueue.AddJob(new BulkJob(createBody));
                                }
                            }
                        }
                    }
                }
            }


            // Flushes the POST queue, then the PATCH queue, whichever path ran.
            bulkPutQueue.Flush();
            bulkPatchQueue.Flush();
        }
    }
}
