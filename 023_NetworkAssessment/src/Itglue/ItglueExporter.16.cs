/*
 * Pushes assessment results into IT Glue. UpsertFlexibleAssets walks the domain assessment,
 * Microsoft cloud and AWS data sets and hands each enabled asset kind, with its per-kind upsert
 * method, to a DoUpsert helper. UpsertConfigurations writes computer and printer configurations.
 * Both configuration methods fetch the organization's existing configurations and match each local
 * item to one. They then build a "configurations" JSON object holding either the organization and
 * type ids (create) or the existing id (update), and queue it on a POST or PATCH BulkJobQueue that
 * must be flushed before results are read back. Computer interfaces are gathered in a first pass
 * and written only after those flushes, because they need the configuration ids on the server.
 */
using ComplianceMonitor.Core;
using ITGlueUtil;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Itglue
{
    public partial class ItglueExporter
    {
        #region UpsertFlexibleAssets methods

        /// <summary>
        /// Runs each asset kind in a fixed order, and that order is the order in which the kinds
        /// are written. Three independent sections run: domain assessment data, Microsoft cloud
        /// data and AWS data. Each section runs only when its source object is non-null. Inside a
        /// section, every kind is gated by its own option flag.
        /// </summary>
        private void UpsertFlexibleAssets(ITGlueHelper glueHelper, FlexibleAssetTypeManager fatm, ConfigurationTypeManager ctm,
            AssessmentData data,
            long organizationId,
            ExportOptions options,
            CloudData cloudData,
            AzureData azureData,
            AwsData awsData,
            string[] savedServices,
            bool itgFatMappingsEnabled,
            List<string> enabledItgNewFeatures,
            List<FatMappingSelection> fmslist)
        {
            // NetworkDetective Domain Assessment data
            if (data != null)
            {
                // The domain, domain controller, FSMO, AD computer, AD user, security group, group
                // policy and DNS kinds run only when ExportFlexibleAssets is set. When it is not
                // set, this branch exports contacts instead, so contacts are never written
                // together with these assets from here.
                if (options.ExportFlexibleAssets)
                {
                    Console.WriteLine("Exporting AD Domain Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertAdDomain);

                    Console.WriteLine("Exporting Domain Controller Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertDomainController);

                    Console.WriteLine("Exporting FSMO Role Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertFsmoRole);

                    Console.WriteLine("Exporting AD Computer Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertAdComputer);

                    Console.WriteLine("Exporting AD User Flexible Assets");
                    // Users are the only domain kind routed through DoUpsertWithOptions, which
                    // passes the whole ExportOptions on, so the user upsert can consult further
                    // flags.
                    DoUpsertWithOptions(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, options, UpsertAdUser);

                    Console.WriteLine("Exporting Security Group Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertSecurityGroup);

                    Console.WriteLine("Exporting Group Policy Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertGroupPolicy);

                    Console.WriteLine("Exporting DNS Entry Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertDnsEntry);
                }
                else
                {
                    ExportContacts(glueHelper, data, organizationId, options);
                }

                // The Windows services, server and optional features, startup programs, network
                // shares and installed applications blocks depend only on their Exclude flags.
                // They run even when ExportFlexibleAssets is false.
                if (!options.ExcludeWindowsServices)
                {
                    Console.WriteLine("Exporting Windows Service Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertWindowsService);
                }

                if (!options.ExcludeServerFeaturesAndOptions)
                {
                    Console.WriteLine("Exporting Enabled Server Feature Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertEnabledServerFeature);

                    Console.WriteLine("Exporting Enabled Optional Feature Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertEnabledOptionalFeature);
                }

                if (!options.ExcludeStartupPrograms)
                {
                    Console.WriteLine("Exporting Startup Program Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertStartupProgram);
                }

                // The server role, hypervisor and printer kinds, and later the license key and
                // patch kinds, are again gated by ExportFlexibleAssets.
                if (options.ExportFlexibleAssets)
                {
                    Console.WriteLine("Exporting Non-AD Device Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertNonAdDevice);

                    Console.WriteLine("Exporting SQL Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertSqlServer);

                    Console.WriteLine("Exporting Web Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertWebServer);

                    Console.WriteLine("Exporting Time Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertTimeServer);

                    Console.WriteLine("Exporting Exchange Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertExchangeServer);

                    Console.WriteLine("Exporting DHCP Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertDhcpServer);

                    Console.WriteLine("Exporting HyperV Server Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertHyperVServer);

                    Console.WriteLine("Exporting HyperV Guest Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertHyperVGuest);

                    Console.WriteLine("Exporting Printer Attached Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertPrinterAttached);

                    Console.WriteLine("Exporting Printer Networked Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertPrinterNetworked);

                    Console.WriteLine("Exporting Printer Share Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertPrinterShare);
                }

                if (!options.ExcludeNetworkShares)
                {
                    Console.WriteLine("Exporting Network Share Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertNetworkShare);
                }

                if (!options.ExcludeInstalledApplications)
                {
                    Console.WriteLine("Exporting Installed Application Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertInstalledApplication);
                }

                if (options.ExportFlexibleAssets)
                {
                    Console.WriteLine("Exporting License Key Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertLicenseKey);

                    Console.WriteLine("Exporting Missing Windows Patch Flexible Assets");
                    DoUpsert(glueHelper, fatm, ctm, data, organizationId, itgFatMappingsEnabled, fmslist, UpsertMissingWindowsPatch);
                }
            }

            // ComplianceMonitor Cloud data
            if (cloudData != null)
            {
                // This block depends only on cloudData. The assessment data is passed through as
                // is and may be null here.
                if (options.IncludeMSCloudUsers)
                {
                    Console.WriteLine("Exporting MS Cloud Users Flexible Assets");
                    // Users, guest users, organizations and devices go through
                    // DoUpsertMcamWithOptions so their upsert method receives ExportOptions. The
                    // other cloud kinds use DoUpsertMcam.
                    DoUpsertMcamWithOptions(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, options, UpsertMSCloudUsers);
                }

                // Guest users need both the ExportGuestUsersEnabled check on enabledItgNewFeatures
                // and their own option. Every other cloud kind needs only its option.
                if (ExportGuestUsersEnabled(enabledItgNewFeatures) && options.IncludeMSCloudGuestUsers)
                {
                    Console.WriteLine("Exporting MS Cloud Guest Users Flexible Assets");
                    DoUpsertMcamWithOptions(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, options, UpsertMSCloudGuestUsers);
                }

                if (options.IncludeMSCloudPartnerRelationships)
                {
                    Console.WriteLine("Exporting MS Cloud Partner Relationships Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudPartnerRelationships);
                }

                if (options.IncludeMSCloudOrganizations)
                {
                    Console.WriteLine("Exporting MS Cloud Organizations Flexible Assets");
                    DoUpsertMcamWithOptions(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, options, UpsertMSCloudOrganizations);
                }

                if (options.IncludeMSCloudDomains)
                {
                    Console.WriteLine("Exporting MS Cloud Domains Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudDomains);
                }

                if (options.IncludeMSCloudApplications)
                {
                    Console.WriteLine("Exporting MS Cloud Applications Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudApplications);
                }

                if (options.IncludeMSCloudProxyAddresses)
                {
                    Console.WriteLine("Exporting MS Cloud Proxy Addresses Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudProxyAddresses);
                }

                if (options.IncludeMSCloudGroups)
                {
                    Console.WriteLine("Exporting MS Cloud Groups Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudGroups);
                }

                if (options.IncludeMSCloudOnPremiseSyncedGroups)
                {
                    Console.WriteLine("Exporting MS Cloud On-Premise Synced Groups Flexible Assets");
                    DoUpsertMcam(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, UpsertMSCloudOnPremiseGroups);
                }

                if (options.IncludeMSCloudDevices)
                {
                    Console.WriteLine("Exporting MS Cloud Devices Flexible Assets");
                    DoUpsertMcamWithOptions(glueHelper, fatm, ctm, data, organizationId, cloudData, azureData, savedServices, itgFatMappingsEnabled, fmslist, options, UpsertMSCloudDevices);
                }
            }

            // DoUpsertAws receives only awsData and the mapping selections, not the assessment
            // data or itgFatMappingsEnabled. This block runs whether or not the other two sources
            // are present.
            if (awsData != null)
            {
                if (options.IncludeAwsRegions)
                {
                    Console.WriteLine("Exporting AWS Region Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsRegions);
                }

                if (options.IncludeAwsEc2Instances)
                {
                    Console.WriteLine("Exporting AWS EC2 Instance Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsEc2Instance);
                }

                if (options.IncludeAwsS3Buckets)
                {
                    Console.WriteLine("Exporting AWS S3 Bucket Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsS3Bucket);
                }

                if (options.IncludeAwsRdsInstances)
                {
                    Console.WriteLine("Exporting AWS RDS Instance Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsRdsInstance);
                }

                if (options.IncludeAwsEnabledServices)
                {
                    Console.WriteLine("Exporting AWS Enabled Services Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsEnabledServices);
                }

                if (options.IncludeAwsIamUsers)
                {
                    Console.WriteLine("Exporting AWS IAM User Flexible Assets");
                    DoUpsertAws(glueHelper, fatm, ctm, awsData, organizationId, fmslist, UpsertAwsIamUsers);
                }
            }
        }
        #endregion

        #region UpsertConfigurations method

        /// <summary>
        /// Works in two phases. First it builds and queues one configuration per named computer
        /// across all domains, then flushes the queues. Second, it re-fetches the Computer
        /// configurations and attaches the collected network interfaces to them by configuration
        /// id.
        /// </summary>
        private void UpsertComputerConfiguration(ITGlueHelper glueHelper, ConfigurationTypeManager ctm, Dictionary<string, long> installedManufacturers, AssessmentData data, long organizationId)
        {
            var domainIds = new List<int>();
            foreach (var domain in data.GetDomains())
            {
                domainIds.Add(domain.id);
            }
            // -1 is appended after every real domain id, so one more pass over
            // GetComputerDetailsByDomain runs with that id.
            domainIds.Add(-1);

            // Interfaces wait here, keyed by computer name, because they can only be attached once
            // the configuration has an id on the server.
            var interfacesByComputerName = new Dictionary<string, JArray>();

            // A negative id means the Computer configuration type is not installed. The type is
            // then created and the id from its response is used.
            long typeId = ctm.GetInstalledTypeId("Computer");
            if (typeId < 0)
            {
                typeId = Convert.ToInt64(glueHelper.AddConfigurationType("Computer")["id"]);
            }

            // New configurations are POSTed under the organization's relationship path. Existing
            // ones are PATCHed on the flat configurations endpoint. Both queues hold their jobs
            // until Flush.
            var creates = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/configurations", "POST");
            var updates = new BulkJobQueue(glueHelper, "configurations", "PATCH");

            // Holds all existing configurations for this organization
            bool first = true;
            // This list is fetched once and never refreshed during the loop. Every computer is
            // matched against this snapshot, not against configurations queued earlier in the same
            // run.
            var configurations = glueHelper.GetConfigurations(organizationId, false);

            foreach (var domainId in domainIds)
            {
                // The domain name is passed to the matcher as one of the identifying values for
                // the computer.
                string domainName =data.GetDomainName(
                    domainId.ToString(), false);
                foreach (var systemDetails in data.GetComputerDetailsByDomain(domainId))
                {
                    // An exception for one computer drops it without logging and the loop moves
                    // on. If it happens before the interfaces are stored, those interfaces are
                    // lost too.
                    try
                    {
                        // Nameless computers are skipped because the name is both the
                        // configuration name and the key for the interface phase.
                        if (string.IsNullOrEmpty(systemDetails.Name))
                        {
                            continue;
                        }

                        JObject configuration = null;
                        if (systemDetails != null)
                        {
                            // Matching uses the first IPv4 NIC's MAC, the service tag, the name
                            // and the domain. A null result turns the computer into a create.
                            configuration = ctm.GetMatchingComputer(
                                configurations,
                                systemDetails.GetFirstIpv4MacAddress(),
                                systemDetails.ServiceTag,
                                systemDetails.Name,
                                domainName);
                        }

                        JObject jsonObj = new JObject();
                        jsonObj["type"] = "configurations";

                        JObject attributes = new JObject();
                        // A create carries the organization and type ids. An update carries only
                        // the existing id, so a matched configuration's type is not sent.
                        if (configuration == null)
                        {
                            attributes["organization-id"] = organizationId;
                            attributes["configuration-type-id"] = typeId;
                        }
                        else
                        {
                            attributes["id"] = configuration["id"];
                        }

                        attributes["name"] = systemDetails.Name;
                        attributes["hostname"] = systemDetails.Name;

                        attributes["operating-system-notes"] = systemDetails.WindowsKey;
                        attributes["serial-number"] = systemDetails.ServiceTag;

                        string primaryIp = "";
                        // The primary IP is the filtered IPv4 string of the first NIC whose string
                        // is non-empty. If the first NIC yields nothing and the second does, the
                        // second one's string wins, and later NICs cannot replace it.
                        foreach (Nic nic in systemDetails.Nics)
                        {
                            string ip = AssessmentData.GetOnlyIpV4Addresses(nic.IpAddresses);
                            if (string.IsNullOrEmpty(primaryIp) && !string.IsNullOrEmpty(ip))
                            {
                                // The first one gets used as the Primary IP.
                                primaryIp = ip;
                            }
                        }
                        // When no NIC yields an IPv4 string, primary-ip is left out of the payload
                        // entirely.
                        if (!string.IsNullOrEmpty(primaryIp))
                        {
                            attributes["primary-ip"] = AssessmentData.GetOnlyIpV4Addresses(primaryIp);
                        }

                        // Set Manufacturer and Model
                        var makeAndModel = systemDetails.MakeModel;
                        if (!string.IsNullOrEmpty(makeAndModel))
                        {
                            // MakeModel is split on '/'. For "Dell Inc./OptiPlex 7010" the
                            // manufacturer is "Dell Inc." and the model is "OptiPlex 7010". Parts
                            // after the second are ignored, and a value with no '/' sets neither
                            // id.
                            var parts = makeAndModel.Split(new char[] { '/' });
                            if (parts.Length > 1)
                            {
                                var manufacturerName = parts[0];
                                var modelName = parts[1];
                                // A manufacturer name that contains a comma and, in any case,
                                // "vmware" (such as "VMware, Inc.") is replaced by "VMWare" before
                                // the lookup.
                                if (manufacturerName != null
                                    && manufacturerName.Contains(",")
                                    && manufacturerName.ToLower().Contains("vmware"))
                                {
                                    // Handle the case where manufacturer appears as "VMware, Inc."
                                    manufacturerName = "VMWare";
                                }
                                // The manufacturer is looked up by name and added on a miss. The
                                // model is then looked up, and added if missing, under that
                                // manufacturer's id.
                                var manufacturer = glueHelper.GetManufacturerByName(manufacturerName);
                                if (manufacturer == null)
                                {
                                    try
                                    {
                                        manufacturer = glueHelper.AddManufacturer(manufacturerName);
                                    }
                                    catch (Exception)
                                    {
                                        // Ignore situations where the manufacturer cannot be added because
                                        // it already exists.
                                        manufacturer = null;
                                    }
                                }
                                attributes["manufacturer-id"] = ((JObject)manufacturer)["id"].ToString();

                                var model = glueHelper.GetModelByNameAndManufacturer(modelName, ((JObject)manufacturer)["id"].ToString());
                                if (model == null)
                                {
                                    model = glueHelper.AddModelToManufacturer(modelName, ((JObject)manufacturer)["id"].ToString());
                                }
                                attributes["model-id"] = ((JObject)model)["id"].ToString();
                            }
                        }

                        // Strips the edition from the OS name, trying "Enterprise", then
                        // "Standard", then "Pro". For "Windows 10 Pro", "Pro" is at index 11, so
                        // Substring(0, 10) gives "Windows 10". "Windows 7 Professional" also
                        // matches "Pro" and becomes "Windows 7".
                        var osName = systemDetails.osBestValue;
                        int iDash = osName.IndexOf("Enterprise");
                        if (iDash < 0)
                        {
                            iDash = osName.IndexOf("Standard");
                        }
                        if (iDash < 0)
                        {
                            iDash = osName.IndexOf("Pro");
                        }
                        // The test is > 0, so a name that starts with one of these words is kept
                        // whole. The -1 drops the space before the word.
                        if (iDash > 0)
                        {
                            osName = osName.Substring(0, iDash - 1);
                        }
                        osName = osName.Trim();

                        // Only an operating system that already exists is linked. An unknown name
                        // leaves operating-system-id unset and nothing is created.
                        var os = glueHelper.GetOperatingSystemsByName(osName);
                        if (os != null)
                        {
                            attributes["operating-system-id"] = ((JObject)os)["id"].ToString();
                        }

                        jsonObj["attributes"] = attributes;

                        // Manage the interfaces
                        var interfaces = new JArray();
                        // Only NICs with an IPv4 string produce an interface. Each interface is
                        // named ServiceName-Caption, so service "e1000" with caption "Intel
                        // Adapter" gives "e1000-Intel Adapter".
                        foreach (Nic nic in systemDetails.Nics)
                        {
                            string ipv4Address = AssessmentData.GetOnlyIpV4Addresses(nic.IpAddresses);
                            if (string.IsNullOrEmpty(ipv4Address))
                            {
                                continue;
                            }
                            JObject iface = new JObject();
                            iface["type"] = "configuration_interfaces";

                            JObject ifaceAttributes = new JObject();
                            string ifaceName = String.Format("{0}-{1}", nic.ServiceName, nic.Caption);
                            ifaceAttributes["name"] = ifaceName;
                            ifaceAttributes["ip-address"] = AssessmentData.GetOnlyIpV4Addresses(nic.IpAddresses);
                            ifaceAttributes["mac-address"] = nic.MacAddress;

                            iface["attributes"] = ifaceAttributes;

                            interfaces.Add(iface);
                        }

                        // Store interfaces by computer name for processing after the computer has been created.
                        if (!interfacesByComputerName.ContainsKey(systemDetails.Name))
                        {
                            // When two computers share a name, only the first one's interfaces are
                            // kept. This matches the name-only lookup in the second phase.
                            interfacesByComputerName.Add(systemDetails.Name, interfaces);
                        }

                        // Creates are always queued. A matched configuration is PATCHed only when
                        // ctm.IsDifferent reports a change, so unchanged computers cost no
                        // request.
                        if (configuration == null)
                        {
                            creates.AddJob(new BulkJob(jsonObj));
                        }
                        else
                        {
                            bool isDifferent = ctm.IsDifferent(jsonObj, configuration);
                            if (isDifferent)
                            {
                                updates.AddJob(new BulkJob(jsonObj));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // Both queues must be flushed before the re-fetch below, or newly created computers
            // would not be found and their interfaces would be skipped.
            creates.Flush();
            updates.Flush();

            // This queue PATCHes interfaces that already exist. New interfaces are instead added
            // one at a time through AddConfigurationInterface.
            var ifaceCreates = new BulkJobQueue(glueHelper, "configuration_interfaces", "PATCH");

            // The re-fetch is limited to the Computer type. Each computer's interfaces go to the
            // first configuration whose name equals the computer name exactly.
            configurations = glueHelper.GetConfigurations(organizationId, typeId);
            foreach (string computerName in interfacesByComputerName.Keys)
            {
                JObject config = null;
                try
                {
                    // Find the configuration for the computer.
                    config = configurations.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == computerName) as JObject;
                } catch (Exception ex)
                {
                    // A search failure is recorded in glueHelper.Errors. config stays null, so
                    // that computer's interfaces are skipped.
                    glueHelper.Errors.Add(String.Format("Error searching Computer Configuration for computer name '{0}': {1}", computerName, ex));
                }        
                JArray interfaces = interfacesByComputerName[computerName];
                if (config != null)
                {
                    string configId = ((JObject)config)["id"].ToString();
                    // Existing interfaces are matched per configuration by IPv4 address. A NIC
                    // whose address changed therefore gets a new interface instead of updating the
                    // old one.
                    foreach (JToken tIface in interfaces)
                    {
                        // Does this configuration interface already exist for this computer and ip address?
                        JObject iface = glueHelper.GetConfigurationInterfaceByConfigurationAndIp(configId, tIface["attributes"]?["ip-address"]?.ToString());
                        if (iface == null)
                        {
                            // Interface does not already exist. Add it.
                            glueHelper.AddConfigurationInterface(configId, tIface as JObject);
                        }
                        else
                        {
                            // Interface already exists. Update it. This is required because mac-address cannot
                            // be updated in the configuration creation with interfaces step (it gets ignored).

                            tIface["attributes"]["id"] = ((JObject)iface)["id"].ToString();
                            ifaceCreates.AddJob(new BulkJob((JObject)tIface));
                        }
                    }
                }
            }
            // Sends the queued interface updates that carry the MAC addresses.
            ifaceCreates.Flush();
        }

        /// <summary>
        /// Matches printers by name alone. Every distinct non-blank name from all
        /// GetPrinters(false) groups is matched against existing Printer configurations by exact
        /// name. Unlike computers, a matched printer is queued for PATCH with only its id and name,
        /// with no difference check, and no interfaces or manufacturers are set.
        /// </summary>
        private void UpsertPrintersConfiguration(ITGlueHelper glueHelper, ConfigurationTypeManager ctm, Dictionary<string, long> installedManufacturers, AssessmentData data, long organizationId)
        {
            var creates = new BulkJobQueue(glueHelper, $"organizations/{organizationId}/relationships/configurations", "POST");
            var updates = new BulkJobQueue(glueHelper, "configurations", "PATCH");
            var printerDict = data.GetPrinters(false);
            // A negative id means the Printer type is missing, so it is created and the new id is
            // used.
            long typeId = ctm.GetInstalledTypeId("Printer");
            if (typeId < 0)
            {
                typeId = Convert.ToInt64(glueHelper.AddConfigurationType("Printer")["id"]);
            }
            // Holds all existing Printer configurations for this organization
            var configurations = glueHelper.GetConfigurations(organizationId, typeId);
            List<string> names = new System.Collections.Generic.List<string>();
            // The same printer can appear under several keys. The names list keeps each name once
            // and skips blank ones.
            foreach (string key in printerDict.Keys)
            {
                var printers = printerDict[key];
                foreach (var printer in printers)
                {
                    if (!names.Contains(printer.Name) && !string.IsNullOrWhiteSpace(printer.Name))
                    {
                        names.Add(printer.name);
                    }
                }
            }
            foreach (string printerName in names)
            {
                try
                {
                    JObject configuration = null;
                    try
                    {
                        // A search failure is logged to glueHelper.Errors and leaves configuration
                        // null, so that printer is queued as a create.
                        configuration = configurations.FirstOrDefault(j => j["attributes"]?["name"]?.ToString() == printerName) as JObject;
                    }
                    catch (Exception ex)
                    {
                        glueHelper.Errors.Add(string.Format("Error searching Printers Configuration for printer name '{0}': {1}", printerName, ex));
                    }

                    JObject jsonObj = new JObject();
                    jsonObj["type"] = "configurations";

                    JObject attributes = new JObject();
                    if (configuration == null)
                    {
                        attributes["organization-id"] = organizationId;
                        attributes["configuration-type-id"] = typeId;
                    }
                    else
                    {
                        attributes["id"] = configuration["id"];

                    }
                    attributes["name"] = printerName;

                    jsonObj["attributes"] = attributes;

                    if (configuration == null)
                    {
                        creates.AddJob(new BulkJob(jsonObj));
                    }
                    else
                    {
                        // Matched printers are PATCHed on every run, even when nothing changed.
                        updates.AddJob(new BulkJob(jsonObj));
                    }
                }
                catch (Exception)
                {
                }
            }
            // Nothing reaches the server until these flushes.
            creates.Flush();
            updates.Flush();

        }

        /// <summary>
        /// Returns the first existing item whose computer trait's first value name equals
        /// computerName, or null when none does. Null-conditional access makes an item without the
        /// trait compare as null, so a null computerName matches the first such item. Any exception
        /// on an item is ignored and the scan continues.
        /// </summary>
        private JObject FilterByComputer(
            List<JToken> joExisting, string computerName)
        {
            JObject ofound = null;

            foreach (var item in joExisting)
            {
                JToken found = null;
                try
                {

                    if (item["attributes"]?["traits"]?["computer"]?["values"]?[0]?["name"]?.ToString() == computerName)
                    {
                        found = item;
                        ofound = found as JObject;
                        break;
                    }
                }
                catch (Exception)
                {
                }
            }

            return ofound;
        }

        /// <summary>
        /// Collects every item whose domain trait's first value name equals domainName, in input
        /// order. Returns an empty list when nothing matches.
        /// </summary>
        private List<JObject> FilterByDomain(
            List<JToken> joExisting, string domainName)
        {
            var results = new List<JObject>();

            foreach (var item in joExisting)
            {
                JToken found = null;
                try
                {
                    if (item["attributes"]?["traits"]?["domain"]?["values"]?[0]?["name"]?.ToString() == domainName)
                    {
                        found = item;
                        results.Add(found as JObject);
                    }
                }
                catch (Exception)
                {
                }
            }

            return results;
        }

        /// <summary>
        /// Like FilterByDomain, but for the domain-controller trait and with plain indexers. An
        /// item missing any step of the path throws inside the try and is skipped instead of
        /// comparing as null, so a null computerName never matches.
        /// </summary>
        private List<JObject> FilterByDomainController(
            List<JObject> joExisting, string computerName)
        {
            var results = new List<JObject>();

            foreach (var item in joExisting)
            {
                JToken found = null;
                try
                {
                    var foo = item["attributes"]["traits"]["domain-controller"]["values"][0]["name"];

                    if (foo.ToString() == computerName)
                    {
                        found = item;
                        results.Add(found as JObject);
                    }
                }
                catch (Exception)
                {
                }
            }

            return results;
        }

        /// <summary>
        /// Computers are written only when ExportComputers is set, but printers are written on
        /// every call. Each part has its own try, so a failure in the computer export does not stop
        /// the printer export. Failures in either part are swallowed here without logging.
        /// </summary>
        private void UpsertConfigurations(ITGlueHelper glueHelper,
            ConfigurationTypeManager ctm, Dictionary<string, long> installedManufacturers,
            AssessmentData data, long organizationId, ExportOptions options)
        {
            if (options.ExportComputers)
            {
                Console.WriteLine("Exporting Computer Configurations");
                try
                {
                    UpsertComputerConfiguration(glueHelper, ctm, installedManufacturers, data, organizationId);
                }
                catch (Exception)
                {
                }
            }

                Console.WriteLine("Exporting Printer Configurations");
                try
                {
                    UpsertPrintersConfiguration(glueHelper, ctm, installedManufacturers, data, organizationId);
                }
                catch (Exception)
                {
                }
        }
        #endregion

        /// <summary>
        /// Returns at once unless ExportContacts is set. For each user in each domain with
        /// non-blank first and last names, a contact is added when GetContactByFirstAndLastName
        /// finds none in the organization. Users missing either name are skipped, and existing
        /// contacts are never modified.
        /// </summary>
        private void ExportContacts(ITGlueHelper glueHelper, AssessmentData data, long organizationId, ExportOptions options)
        {
            if (!options.ExportContacts)
            {
                return;
            }
            Console.WriteLine("Exporting Contacts");
            List<SqlDomain> domains = data.GetDomains();
            foreach (SqlDomain domain in domains)
            {
                var users = data.GetUsersForDomain(domain.id);
                foreach (User user in users)
                {
                    if (!string.IsNullOrWhiteSpace(user.FirstName) && !string.IsNullOrWhiteSpace(user.LastName))
                    {
                        var contact = glueHelper.GetContactByFirstAndLastName(user.FirstName, user.LastName, organizationId);
                        if (contact == null)
                        {
                            contact = glueHelper.AddContact(user.FirstName, user.LastName, organizationId);
                        }
                    }
                }
            }

        }
    }
}
