/*
 * Defines a catalogue of flexible asset types and emits each one as a JSON definition. It also
 * holds the lookup tables used to match and compare assets of those types. GetFlexibleAssetType
 * sends an enum value to a private builder, which makes its fields with GetFlexibleAssetField and
 * wraps them with GetFlexibleAsset. A builder whose field tags another flexible asset type first
 * asks GetInstalledTypeId, and so the glue helper, for that type's id; the helper must be able to
 * resolve the referenced type when the dependent one is built. The constructor fills
 * TraitDictionary, which IsDifferent reads to decide which traits of an existing asset to compare
 * with a new one.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ITGlueUtil
{
    /// <summary>
    /// Hands the installed-type map and the helper to TypeManager's constructor and overrides
    /// GetInstalledTypeId. The static members need no instance. The builders need one because they
    /// reach GlueHelper, and IsDifferent needs one because it reads TraitDictionary.
    /// </summary>
    public class FlexibleAssetTypeManager : TypeManager
    {
        /// <summary>
        /// Each canonical member has one case in GetFlexibleAssetTypeNameString and one in
        /// GetFlexibleAssetType. The alias members further down reuse those values, so they take
        /// the same cases without extra code.
        /// </summary>
        public enum FlexibleAssetType
        {
            /// <summary>
            /// Values are implicit and start at zero in declaration order, so DomainController is 0
            /// and ADDomain is 1. Inserting a member among these shifts every later implicit value,
            /// which changes any stored or cast numbers.
            /// </summary>
            DomainController,
            ADDomain,
            ADComputer,
            FSMORole,
            ADUser,
            SecurityGroup,
            GroupPolicy,
            DNSEntry,
            WindowsService,
            EnabledServerFeature,
            EnabledOptionFeature,
            StartupProgram,
            NonADDevice,
            SQLServer,
            WebServer,
            TimeServer,
            ExchangeServer,
            DHCPServer,
            HyperVServer,
            HyperVGuest,
            PrinterAttached,
            PrinterNetworked,
            PrinterShare,
            NetworkShare,
            InstalledApplication,
            LicenseKey,
            MissingWindowsPatch,
            MSCloudOrganization,
            MSCloudDomain,
            MSCloudApplication,
            MSCloudProxyAddress,
            MSCloudGroup,
            MSCloudOnPremiseGroup,
            MSCloudUser,
            MSCloudGuestUser,
            MSCloudDevice,
            MSCloudPartnerRelationship,
            AwsEc2,
            AwsS3,
            AwsRds,
            AwsEnabledService,
            AwsIam,
            AwsRegion,
            /// <summary>
            /// These members have no alias and no case in either switch. For them
            /// GetFlexibleAssetTypeNameString returns "" and GetFlexibleAssetType returns null, and
            /// GetAllFlexibleAssetTypes skips them through its catch.
            /// </summary>
            DESKTOP, SERVER, BDR, INTERFACE, PRINTER, ROUTER, SWITCH, UPS, INTERNET, INSPECTED_AT, INSPECTION_RESULTS_SUMMARY,
            LICENSING, LICENSES, VOLUMES, ALERTS, PERFORMANCE, DEVICES, PATCHES, ANTIVIRUS, NETWORK_ADAPTERS, MOBILE_DEVICES,
            // names of the same types as used by the exporter
            DOMAIN_CONTROLLER = DomainController, AD_DOMAIN = ADDomain, AD_COMPUTER = ADComputer, fsmo = FSMORole, AD_USER = ADUser,
            /// <summary>
            /// Each alias is assigned an existing member's value, so Enum.Parse of "O365_USERS"
            /// yields the same value as MSCloudUser. Several aliases can share one target, as
            /// WindowsServices and WINDOWS_SERVICES both do. Turning such a value back into a
            /// string may produce any of its names, so code should compare values, not names.
            /// </summary>
            group_policies = GroupPolicy, dns_record = DNSEntry, WindowsServices = WindowsService, WINDOWS_SERVICES = WindowsService,
            FEATURES = EnabledServerFeature, EnabledOptionalFeature = EnabledOptionFeature, OPTIONS = EnabledOptionFeature,
            STARTUP_APPLICATIONS = StartupProgram, exchangeServer = ExchangeServer, dhcpServer = DHCPServer, hyperVServer = HyperVServer,
            Hyper_V = HyperVServer, Hyper_V_Guest = HyperVGuest, Printer_Attached = PrinterAttached, Printer_Networked = PrinterNetworked,
            Printer_Share_UP_TO_DATE = PrinterShare, Network_Share_UP_TO_DATE = NetworkShare, NETWORK_SHARES = NetworkShare,
            Installed_Application_UP_TO_DATE = InstalledApplication, INSTALLED_APPLICATIONS = InstalledApplication,
            License_Key_UP_TO_DATE = LicenseKey, MicrosoftCloudOrganization = MSCloudOrganization, MSAAD_ORGS = MSCloudOrganization,
            O365_DOMAINS = MSCloudDomain, MSAAD_APPS = MSCloudApplication, MSCLOUDPROXYADDRESS = MSCloudProxyAddress,
            O365_ALIASES = MSCloudProxyAddress, MSCLOUDGROUP = MSCloudGroup, O365_GROUPS = MSCloudGroup,
            MsCloudOpSynGroup = MSCloudOnPremiseGroup, O365_SYNCED_GROUPS = MSCloudOnPremiseGroup, O365_USERS = MSCloudUser,
            O365_GUESTS = MSCloudGuestUser, MSCloudDevices = MSCloudDevice, MSAAD_DEVICES = MSCloudDevice,
            MicrosoftCloudPartnerRelationship = MSCloudPartnerRelationship, MSCloudPartner = MSCloudPartnerRelationship,
            O365_PARTNERS = MSCloudPartnerRelationship, AWS_EC2 = AwsEc2, AWS_S3 = AwsS3, AWS_RDS = AwsRds,
            AWS_SERVICES = AwsEnabledService, AWS_IAM = AwsIam, AWS_REGIONS = AwsRegion
        }

        /// <summary>
        /// Joins a type name and a field name into one key, so "AD Domain" plus "Domain Name"
        /// becomes "AD DomainRFTDELIMDomain Name". The two key tables below write the delimiter out
        /// literally, so changing this constant leaves their keys unchanged.
        /// </summary>
        public const string DELIMITER = "RFTDELIM";

        /// <summary>
        /// Lists the canonical types only, in enum order, leaving out the members that have no
        /// switch cases. Every entry has a case in both switches.
        /// </summary>
        public static List<FlexibleAssetType> GetEnabledFatMappingFlexibleAssetTypes()
        {
            // A new list is built on each call, so a caller may add or remove entries without
            // affecting later callers.
            var fats = new List<FlexibleAssetType>()
                {
                    FlexibleAssetType.DomainController,
                    FlexibleAssetType.ADDomain,
                    FlexibleAssetType.ADComputer,
                    FlexibleAssetType.FSMORole,
                    FlexibleAssetType.ADUser,
                    FlexibleAssetType.SecurityGroup,
                    FlexibleAssetType.GroupPolicy,
                    FlexibleAssetType.DNSEntry,
                    FlexibleAssetType.WindowsService,
                    FlexibleAssetType.EnabledServerFeature,
                    FlexibleAssetType.EnabledOptionFeature,
                    FlexibleAssetType.StartupProgram,
                    FlexibleAssetType.NonADDevice,
                    FlexibleAssetType.SQLServer,
                    FlexibleAssetType.WebServer,
                    FlexibleAssetType.TimeServer,
                    FlexibleAssetType.ExchangeServer,
                    FlexibleAssetType.DHCPServer,
                    FlexibleAssetType.HyperVServer,
                    FlexibleAssetType.HyperVGuest,
                    FlexibleAssetType.PrinterAttached,
                    FlexibleAssetType.PrinterNetworked,
                    FlexibleAssetType.PrinterShare,
                    FlexibleAssetType.NetworkShare,
                    FlexibleAssetType.InstalledApplication,
                    FlexibleAssetType.LicenseKey,
                    FlexibleAssetType.MissingWindowsPatch,
                    FlexibleAssetType.MSCloudOrganization,
                    FlexibleAssetType.MSCloudDomain,
                    FlexibleAssetType.MSCloudApplication,
                    FlexibleAssetType.MSCloudProxyAddress,
                    FlexibleAssetType.MSCloudGroup,
                    FlexibleAssetType.MSCloudOnPremiseGroup,
                    FlexibleAssetType.MSCloudUser,
                    FlexibleAssetType.MSCloudGuestUser,
                    FlexibleAssetType.MSCloudDevice,
                    FlexibleAssetType.MSCloudPartnerRelationship,
                    FlexibleAssetType.AwsEc2,
                    FlexibleAssetType.AwsS3,
                    FlexibleAssetType.AwsRds,
                    FlexibleAssetType.AwsEnabledService,
                    FlexibleAssetType.AwsIam,
                    FlexibleAssetType.AwsRegion
                };

            return fats;
        }

        /// <summary>
        /// Turns the enabled types into their display names in the same order, so the result starts
        /// with "Domain Controller", then "AD Domain". Each listed type has a name case, so no
        /// entry comes back as "".
        /// </summary>
        public static List<string> GetEnabledFatMappingNameStrings()
        {
            // The result is filled in the loop below, one name per type, with no de-duplication.
            List<string> nameStrings = new List<string>();
            List<FlexibleAssetType> fats = GetEnabledFatMappingFlexibleAssetTypes();
            foreach (FlexibleAssetType fat in fats)
            {
                nameStrings.Add(GetFlexibleAssetTypeNameString(fat));
            }
            return nameStrings;
        }

        /// <summary>
        /// Maps a display type name to the trait keys IsDifferent compares. The constructor fills
        /// it, and a caller can replace or edit it afterwards, because the setter is public.
        /// </summary>
        public Dictionary<string, List<string>> TraitDictionary { get; set; }
        /// <summary>
        /// Keys must match the "flexible-asset-type-name" values that IsDifferent reads from
        /// existing assets. Each value lists lower-case hyphenated trait keys, such as
        /// "netbios-name" for the "NetBIOS Name" field.
        /// </summary>
        public Dictionary<string, List<string>> GetTraitDictionaryInitialValues()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so adding a second entry
            // for an existing type name fails when the manager is built.
            Dictionary<string, List<string>> sourcetraitDictionary = new Dictionary<string, List<string>>();
            sourcetraitDictionary.Add("AD Domain", new List<string>() { "domain-name", "netbios-name" });
            sourcetraitDictionary.Add("Domain Controller", new List<string>() { "name", "status" });
            sourcetraitDictionary.Add("FSMO Role", new List<string>() { "scope" });
            sourcetraitDictionary.Add("AD Computer", new List<string>() { "computer-name", "enabled", "last-login", "ram" });
            sourcetraitDictionary.Add("AD User", new List<string>() { "username", "username", "enabled", "password-last-set", "last-login" });
            sourcetraitDictionary.Add("Security Group", new List<string>() { "group-name", "members" });
            sourcetraitDictionary.Add("Group Policy", new List<string>() { "policy-name", "distinguished-name", "when-created", "when-changed", "setting-status" });
            sourcetraitDictionary.Add("DNS Entry", new List<string>() { "ip-address", "hostname" });
            sourcetraitDictionary.Add("Windows Service", new List<string>() { "service-name", "display-name", "startup-type", "run-as" });
            sourcetraitDictionary.Add("Enabled Server Feature", new List<string>() { "feature", "feature-id", "parent-id" });
            sourcetraitDictionary.Add("Enabled Optional Feature", new List<string>() { "feature", "caption" });
            sourcetraitDictionary.Add("Startup Program", new List<string>() { "startup-item", "manufacturer", "command", "registry-location" });
            sourcetraitDictionary.Add("Non-AD Device", new List<string>() { "ip-address", "computer-name", "listening-ports", "device-type" });
            sourcetraitDictionary.Add("Microsoft SQL Server", new List<string>() { "title", "server-name", "instance", "version", "of-databases", "active-sql-agent-jobs" });
            sourcetraitDictionary.Add("Web Server", new List<string>() { "computer-name", "ip-address", "listening-ports", "server-type" });
            sourcetraitDictionary.Add("Time Server", new List<string>() { "server-name", "ip-address" });
            sourcetraitDictionary.Add("Exchange Server", new List<string>() { "server-name", "type" });
            sourcetraitDictionary.Add("DHCP Server", new List<string>() { "server-name", "ip-address", "errors-last-24-hours" });
            sourcetraitDictionary.Add("Hyper-V Server", new List<string>() { "hostname" });
            sourcetraitDictionary.Add("Hyper-V Guest", new List<string>() { "guest-name", "state", "operating-system", "notes" });
            sourcetraitDictionary.Add("Printer (Attached)", new List<string>() { "ip-address", "printer-name", "printer-server", "location", "comment" });
            sourcetraitDictionary.Add("Printer (Networked)", new List<string>() { "ip-address", "printer-name", "hostname", "description", "alerts" });
            sourcetraitDictionary.Add("Printer (Share)", new List<string>() { "shared-printer", "user-group" });
            sourcetraitDictionary.Add("Network Share", new List<string>() { "share-unc" });
            sourcetraitDictionary.Add("Installed Application", new List<string>() { "application-name", "version" });
            sourcetraitDictionary.Add("License Key", new List<string>() { "application-name", "license-key" });
            sourcetraitDictionary.Add("Missing Windows Patch", new List<string>() { "issue", "result", "assessment" });
            sourcetraitDictionary.Add("MS Cloud Organization", new List<string>() { "organization-name", "on-premise-sync-enabled", "on-premise-last-synced", "location", "technical-notifications-sent-to", "organization-contacts", "partner-relationships" });
            sourcetraitDictionary.Add("MS Cloud Domain", new List<string>() { "domain", "authentication-type", "admin-managed", "default", "root", "verified", "supported-services" });
            sourcetraitDictionary.Add("MS Cloud Application", new List<string>() { "display-name", "app-id", "sign-in-audience", "fallback-public-client", "home-page-url", "redirect-uris" });
            sourcetraitDictionary.Add("MS Cloud Proxy Address", new List<string>() { "label", "display-name", "description", "mail", "proxy-addresses" });
            sourcetraitDictionary.Add("MS Cloud Group", new List<string>() { "display-name", "description", "mail", "mail-enabled", "mail-nickname", "security-enabled", "visibility" });
            sourcetraitDictionary.Add("MS Cloud On-Premise Synced Group", new List<string>() { "display-name", "description", "mail", "mail-enabled", "mail-nickname", "security-enabled", "on-prem-domain-netbios-name", "on-prem-account-name", "sync-enabled", "last-synced" });
            sourcetraitDictionary.Add("MS Cloud User", new List<string>() { "given-name", "surname", "job-title", "mail", "admin", "global-admin", "mfa-enabled", "enabled", "last-login", "display-name" });
            sourcetraitDictionary.Add("MS Cloud Device", new List<string>() { "display-name", "os-name", "os-version", "physical-ids", "profile-type", "trust-type", "approximate-last-sign-in", "owner" });
            sourcetraitDictionary.Add("MS Cloud Partner Relationship", new List<string>() { "display-name", "default-domain-name", "contract-type" });
            sourcetraitDictionary.Add("AWS S3 Bucket", new List<string>() { "bucket-name", "mfa-delete-enabled", "is-public", "block-public-policy", "block-public-acls", "ignore-public-acls", "restrict-public-buckets", "bucket-key-enabled", "creationdate", "object-count", "bucket-size" });
            // An empty list leaves IsDifferent nothing to compare for this type, so the loop runs
            // zero times and the result stays false.
            sourcetraitDictionary.Add("AWS EC2 Instance", new List<string>() { });
            sourcetraitDictionary.Add("AWS RDS Instance", new List<string>() { "instance-id", "engine", "availability-zone", "creation-date", "instance-status" });
            sourcetraitDictionary.Add("AWS Enabled Service", new List<string>() { "service-name", "region" });
            sourcetraitDictionary.Add("AWS IAM User", new List<string>() { "username", "user-id", "arn", "date-created", "last-login" });
            sourcetraitDictionary.Add("AWS Region", new List<string>() { "region-name", "status" });


            // A fresh dictionary is returned on each call, so editing TraitDictionary never
            // changes what this method gives back later.
            return sourcetraitDictionary;
        }

        /// <summary>
        /// Maps a tag field, written as type name plus delimiter plus field name, to the display
        /// name of the flexible asset type that field tags. For example, "FSMO RoleRFTDELIMDomain
        /// Controller" maps to "Domain Controller", matching the Domain Controller tag field that
        /// GetFsmoRole builds.
        /// </summary>
        public Dictionary<string, string> GetFlexibleAssetTagFatFafAndFatTypeDict()
        {
            // The indexer is used instead of Add, so repeating a key would silently overwrite the
            // earlier target rather than throw.
            Dictionary<string, string> retDict = new Dictionary<string, string>();
            // Domain Controller's "Domain" field is built with tag-type "FlexibleAssetType: {id}"
            // using the id of "AD Domain", which is the target recorded here.
            retDict["Domain ControllerRFTDELIMDomain"] = "AD Domain";
            retDict["FSMO RoleRFTDELIMDomain"] = "AD Domain";
            retDict["FSMO RoleRFTDELIMDomain Controller"] = "Domain Controller";
            retDict["Security GroupRFTDELIMDomain"] = "AD Domain";
            retDict["Group PolicyRFTDELIMDomain"] = "AD Domain";
            retDict["DNS EntryRFTDELIMDomain"] = "AD Domain";
            retDict["Enabled Server FeatureRFTDELIMComputer"] = "AD Computer";
            retDict["Enabled Optional FeatureRFTDELIMComputer"] = "AD Computer";
            retDict["Startup ProgramRFTDELIMComputer"] = "AD Computer";
            retDict["AD UserRFTDELIMDomain"] = "AD Domain";
            retDict["AD ComputerRFTDELIMDomain"] = "AD Domain";
            // Matches GetHyperVGuest, whose "Host" field tags the installed "Hyper-V Server" type.
            retDict["Hyper-V GuestRFTDELIMHost"] = "Hyper-V Server";
            // Matches the "Partner Relationships" tag field that GetMSCloudOrganization builds
            // with the "MS Cloud Partner Relationship" id.
            retDict["MS Cloud OrganizationRFTDELIMPartner Relationships"] = "MS Cloud Partner Relationship";
            // The key uses the type name "AWS Enabled Services List", which is the name
            // GetAwsEnabledService and GetFlexibleAssetTypeNameString produce. It does not use the
            // enum member's spelling.
            retDict["AWS Enabled Services ListRFTDELIMRegion"] = "AWS Region";

            return retDict;
        }


        /// <summary>
        /// Returns type name plus delimiter plus field name keys for the fields listed as matching
        /// fields. Each key names a field that one of the builders below defines, such as "AD
        /// ComputerRFTDELIMComputer Name" for the title field of AD Computer.
        /// </summary>
        public static List<string> GetPelmevanFatFafsUsedForMatching()
        {
            // A new list is built on every call, and duplicates are not checked. A type may
            // contribute several entries, as FSMO Role does with Role, Domain and Domain
            // Controller.
            List<string> fatFafNamesUsedForLookupOperations = new List<string>();
            fatFafNamesUsedForLookupOperations.Add("Domain ControllerRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Domain ControllerRFTDELIMDomain");
            // Field names are written in their display form, such as "Domain Name" with a space
            // and capitals. They are not the hyphenated trait keys used in TraitDictionary.
            fatFafNamesUsedForLookupOperations.Add("AD DomainRFTDELIMDomain Name");
            fatFafNamesUsedForLookupOperations.Add("AD ComputerRFTDELIMComputer Name");
            fatFafNamesUsedForLookupOperations.Add("AD ComputerRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("FSMO RoleRFTDELIMRole");
            fatFafNamesUsedForLookupOperations.Add("FSMO RoleRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("FSMO RoleRFTDELIMDomain Controller");           
            fatFafNamesUsedForLookupOperations.Add("AD UserRFTDELIMUsername");
            fatFafNamesUsedForLookupOperations.Add("AD UserRFTDELIMDomain");            
            fatFafNamesUsedForLookupOperations.Add("Security GroupRFTDELIMGroup Name");
            fatFafNamesUsedForLookupOperations.Add("Security GroupRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("Group PolicyRFTDELIMPolicy Name");
            fatFafNamesUsedForLookupOperations.Add("Group PolicyRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("DNS EntryRFTDELIMIP Address");
            fatFafNamesUsedForLookupOperations.Add("DNS EntryRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("Windows ServiceRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Windows ServiceRFTDELIMService Name");
            fatFafNamesUsedForLookupOperations.Add("Enabled Server FeatureRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Enabled Server FeatureRFTDELIMFeature");
            fatFafNamesUsedForLookupOperations.Add("Enabled Optional FeatureRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Enabled Optional FeatureRFTDELIMFeature");
            fatFafNamesUsedForLookupOperations.Add("Startup ProgramRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Startup ProgramRFTDELIMStartup Item");
            fatFafNamesUsedForLookupOperations.Add("Non-AD DeviceRFTDELIMIP Address");
            fatFafNamesUsedForLookupOperations.Add("Microsoft SQL ServerRFTDELIMServer Name");
            fatFafNamesUsedForLookupOperations.Add("Microsoft SQL ServerRFTDELIMInstance");
            fatFafNamesUsedForLookupOperations.Add("Web ServerRFTDELIMComputer Name");
            fatFafNamesUsedForLookupOperations.Add("Time ServerRFTDELIMServer Name");
            fatFafNamesUsedForLookupOperations.Add("Exchange ServerRFTDELIMServer Name");
            fatFafNamesUsedForLookupOperations.Add("DHCP ServerRFTDELIMServer Name");
            fatFafNamesUsedForLookupOperations.Add("Hyper-V ServerRFTDELIMHostname");
            fatFafNamesUsedForLookupOperations.Add("Hyper-V GuestRFTDELIMGuest Name");
            fatFafNamesUsedForLookupOperations.Add("Hyper-V GuestRFTDELIMHost");
            fatFafNamesUsedForLookupOperations.Add("Printer (Attached)RFTDELIMIP Address");
            fatFafNamesUsedForLookupOperations.Add("Printer (Attached)RFTDELIMPrinter Name");
            fatFafNamesUsedForLookupOperations.Add("Printer (Networked)RFTDELIMIP Address");
            fatFafNamesUsedForLookupOperations.Add("Printer (Networked)RFTDELIMPrinter Name");
            fatFafNamesUsedForLookupOperations.Add("Printer (Share)RFTDELIMShared Printer");
            fatFafNamesUsedForLookupOperations.Add("Network ShareRFTDELIMShare UNC");
            fatFafNamesUsedForLookupOperations.Add("Installed ApplicationRFTDELIMApplication Name");
            fatFafNamesUsedForLookupOperations.Add("Installed ApplicationRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("License KeyRFTDELIMApplication Name");
            fatFafNamesUsedForLookupOperations.Add("License KeyRFTDELIMComputer");
            fatFafNamesUsedForLookupOperations.Add("Missing Windows PatchRFTDELIMIssue");
            fatFafNamesUsedForLookupOperations.Add("Missing Windows PatchRFTDELIMComputer");
            // The MS Cloud entries here use the same display field names as the builders, such as
            // "Organization Name" for the MS Cloud Organization title field.
            fatFafNamesUsedForLookupOperations.Add("MS Cloud OrganizationRFTDELIMOrganization Name"); 
            fatFafNamesUsedForLookupOperations.Add("MS Cloud DomainRFTDELIMDomain");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud ApplicationRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud ApplicationRFTDELIMApp ID");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud Proxy AddressRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud Proxy AddressRFTDELIMLabel");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud Proxy AddressRFTDELIMProxy Addresses");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud GroupRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud GroupRFTDELIMMail");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud GroupRFTDELIMMail Nickname");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud On-Premise Synced GroupRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud On-Premise Synced GroupRFTDELIMMail");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud On-Premise Synced GroupRFTDELIMMail Nickname");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud UserRFTDELIMMail");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud DeviceRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud DeviceRFTDELIMPhysical IDs");
            fatFafNamesUsedForLookupOperations.Add("MS Cloud Partner RelationshipRFTDELIMDisplay Name");
            fatFafNamesUsedForLookupOperations.Add("AWS RegionRFTDELIMRegion Name");
            fatFafNamesUsedForLookupOperations.Add("AWS S3 BucketRFTDELIMBucket Name");
            fatFafNamesUsedForLookupOperations.Add("AWS Enabled Services ListRFTDELIMService Name");
            fatFafNamesUsedForLookupOperations.Add("AWS IAM UserRFTDELIMUsername");
            fatFafNamesUsedForLookupOperations.Add("AWS IAM UserRFTDELIMUser ID");
            fatFafNamesUsedForLookupOperations.Add("AWS EC2 InstanceRFTDELIMInstance ID");
            fatFafNamesUsedForLookupOperations.Add("AWS RDS InstanceRFTDELIMInstance ID");

            // The order follows the Add calls above and is kept in the returned list.
            return fatFafNamesUsedForLookupOperations;
        }

        /// <summary>
        /// The base constructor runs first with the installed-type map and helper. TraitDictionary
        /// is then filled, so IsDifferent can be called as soon as construction finishes.
        /// </summary>
        public FlexibleAssetTypeManager(Dictionary<string, long> installedFlexibleAssetTypes, ITGlueHelper glueHelper)
            : base(installedFlexibleAssetTypes, glueHelper)
        {
            // Each manager gets its own fresh dictionary, so changes made through one instance do
            // not reach another.
            this.TraitDictionary = GetTraitDictionaryInitialValues();           
        }

        /// <summary>
        /// Turns a type value into the display name the builders and lookup tables use. Alias
        /// values land on their canonical case because they share its value. A value without a
        /// case, such as DESKTOP, falls to default and returns "".
        /// </summary>
        public static string GetFlexibleAssetTypeNameString(FlexibleAssetType fat)
        {
            // Starts as "" so that the default branch, which assigns nothing, yields an empty
            // string rather than null.
            string retString = "";
            switch (fat)
            {
                case FlexibleAssetType.ADDomain:
                    retString = "AD Domain";
                    break;
                case FlexibleAssetType.ADComputer:
                    retString = "AD Computer";
                    break;
                case FlexibleAssetType.DomainController:
                    retString = "Domain Controller";
                    break;
                case FlexibleAssetType.FSMORole:
                    retString = "FSMO Role";
                    break;
                case FlexibleAssetType.ADUser:
                    retString = "AD User";
                    break;
                case FlexibleAssetType.SecurityGroup:
                    retString = "Security Group";
                    break;
                case FlexibleAssetType.GroupPolicy:
                    retString = "Group Policy";
                    break;
                case FlexibleAssetType.DNSEntry:
                    retString = "DNS Entry";
                    break;
                case FlexibleAssetType.WindowsService:
                    retString = "Windows Service";
                    break;
                case FlexibleAssetType.EnabledServerFeature:
                    retString = "Enabled Server Feature";
                    break;
                case FlexibleAssetType.EnabledOptionFeature:
                    retString = "Enabled Optional Feature";
                    break;
                case FlexibleAssetType.StartupProgram:
                    retString = "Startup Program";
                    break;
                case FlexibleAssetType.NonADDevice:
                    retString = "Non-AD Device";
                    break;
                case FlexibleAssetType.SQLServer:
                    retString = "Microsoft SQL Server";
                    break;
                case FlexibleAssetType.WebServer:
                    retString = "Web Server";
                    break;
                case FlexibleAssetType.TimeServer:
                    retString = "Time Server";
                    break;
                case FlexibleAssetType.ExchangeServer:
                    retString = "Exchange Server";
                    break;
                case FlexibleAssetType.DHCPServer:
                    retString = "DHCP Server";
                    break;
                case FlexibleAssetType.HyperVServer:
                    retString = "Hyper-V Server";
                    break;
                case FlexibleAssetType.HyperVGuest:
                    retString = "Hyper-V Guest";
                    break;
                case FlexibleAssetType.PrinterAttached:
                    retString = "Printer (Attached)";
                    break;
                case FlexibleAssetType.PrinterNetworked:
                    retString = "Printer (Networked)";
                    break;
                case FlexibleAssetType.PrinterShare:
                    retString = "Printer (Share)";
                    break;
                case FlexibleAssetType.NetworkShare:
                    retString = "Network Share";
                    break;
                case FlexibleAssetType.InstalledApplication:
                    retString = "Installed Application";
                    break;
                case FlexibleAssetType.LicenseKey:
                    retString = "License Key";
                    break;
                case FlexibleAssetType.MissingWindowsPatch:
                    retString = "Missing Windows Patch";
                    break;
                case FlexibleAssetType.MSCloudOrganization:
                    retString = "MS Cloud Organization";
                    break;
                case FlexibleAssetType.MSCloudDomain:
                    retString = "MS Cloud Domain";
                    break;
                case FlexibleAssetType.MSCloudApplication:
                    retString = "MS Cloud Application";
                    break;
                case FlexibleAssetType.MSCloudProxyAddress:
                    retString = "MS Cloud Proxy Address";
                    break;
                case FlexibleAssetType.MSCloudGroup:
                    retString = "MS Cloud Group";
                    break;
                case FlexibleAssetType.MSCloudOnPremiseGroup:
                    retString = "MS Cloud On-Premise Synced Group";
                    break;
                case FlexibleAssetType.MSCloudUser:
                    retString = "MS Cloud User";
                    break;
                case FlexibleAssetType.MSCloudGuestUser:
                    retString = "MS Cloud Guest User";
                    break;
                case FlexibleAssetType.MSCloudDevice:
                    retString = "MS Cloud Device";
                    break;
                case FlexibleAssetType.MSCloudPartnerRelationship:
                    retString = "MS Cloud Partner Relationship";
                    break;
                case FlexibleAssetType.AwsEc2:
                    retString = "AWS EC2 Instance";
                    break;
                case FlexibleAssetType.AwsS3:
                    retString = "AWS S3 Bucket";
                    break;
                case FlexibleAssetType.AwsRds:
                    retString = "AWS RDS Instance";
                    break;
                case FlexibleAssetType.AwsEnabledService:
                    // This name differs from the enum member's spelling, but it matches the name
                    // GetAwsEnabledService gives the type and the keys in the two tables above.
                    retString = "AWS Enabled Services List";
                    break;
                case FlexibleAssetType.AwsIam:
                    retString = "AWS IAM User";
                    break;
                case FlexibleAssetType.AwsRegion:
                    retString = "AWS Region";
                    break;
                default:
                    break;
            }
            // Callers that need a real name should treat "" as "no such type", because no case
            // returns an empty string.
            return retString;
        }

        /// <summary>
        /// Chooses the private builder for a type value. Aliases share their canonical value, so
        /// O365_USERS builds the same JSON as MSCloudUser. Builders that tag other flexible asset
        /// types call the helper while building, so this method can reach the helper and fail as
        /// the helper does.
        /// </summary>
        public JObject GetFlexibleAssetType(FlexibleAssetType fat)
        {
            // Stays null for values with no case, so callers must check for null before indexing
            // the result.
            JObject fatFormat = null;

            switch (fat)
            {
                // Each case calls exactly one builder. Adding a canonical enum member needs a case
                // here and in GetFlexibleAssetTypeNameString, or the new type yields null and "".
                case FlexibleAssetType.ADDomain:
                    fatFormat = GetActiveDirectoryDomain();
                    break;
                case FlexibleAssetType.ADComputer:
                    fatFormat = GetActiveDirectoryComputer();
                    break;
                case FlexibleAssetType.DomainController:
                    fatFormat = GetDomainController();
                    break;
                case FlexibleAssetType.FSMORole:
                    fatFormat = GetFsmoRole();
                    break;
                case FlexibleAssetType.ADUser:
                    fatFormat = GetAdUser();
                    break;
                case FlexibleAssetType.SecurityGroup:
                    fatFormat = GetSecurityGroup();
                    break;
                case FlexibleAssetType.GroupPolicy:
                    fatFormat = GetGroupPolicy();
                    break;
                case FlexibleAssetType.DNSEntry:
                    fatFormat = GetDnsEntry();
                    break;
                case FlexibleAssetType.WindowsService:
                    fatFormat = GetWindowsService();
                    break;
                case FlexibleAssetType.EnabledServerFeature:
                    fatFormat = GetEnabledServerFeature();
                    break;
                case FlexibleAssetType.EnabledOptionFeature:
                    fatFormat = GetEnabledOptionalFeature();
                    break;
                case FlexibleAssetType.StartupProgram:
                    fatFormat = GetStartupProgram();
                    break;
                case FlexibleAssetType.NonADDevice:
                    fatFormat = GetNonAdDevice();
                    break;
                case FlexibleAssetType.SQLServer:
                    fatFormat = GetSqlServer();
                    break;
                case FlexibleAssetType.WebServer:
                    fatFormat = GetWebServer();
                    break;
                case FlexibleAssetType.TimeServer:
                    fatFormat = GetTimeServer();
                    break;
                case FlexibleAssetType.ExchangeServer:
                    fatFormat = GetExchangeServer();
                    break;
                case FlexibleAssetType.DHCPServer:
                    fatFormat = GetDhcpServer();
                    break;
                case FlexibleAssetType.HyperVServer:
                    fatFormat = GetHyperVServer();
                    break;
                case FlexibleAssetType.HyperVGuest:
                    fatFormat = GetHyperVGuest();
                    break;
                case FlexibleAssetType.PrinterAttached:
                    fatFormat = GetPrinterAttached();
                    break;
                case FlexibleAssetType.PrinterNetworked:
                    fatFormat = GetPrinterNetworked();
                    break;
                case FlexibleAssetType.PrinterShare:
                    fatFormat = GetPrinterShare();
                    break;
                case FlexibleAssetType.NetworkShare:
                    fatFormat = GetNetworkShare();
                    break;
                case FlexibleAssetType.InstalledApplication:
                    fatFormat = GetInstalledApplication();
                    break;
                case FlexibleAssetType.LicenseKey:
                    fatFormat = GetLicenseKey();
                    break;
                case FlexibleAssetType.MissingWindowsPatch:
                    fatFormat = GetMissingWindowsPatch();
                    break;
                case FlexibleAssetType.MSCloudOrganization:
                    fatFormat = GetMSCloudOrganization();
                    break;
                case FlexibleAssetType.MSCloudDomain:
                    fatFormat = GetMSCloudDomain();
                    break;
                case FlexibleAssetType.MSCloudApplication:
                    fatFormat = GetMSCloudApplication();
                    break;
                case FlexibleAssetType.MSCloudProxyAddress:
                    fatFormat = GetMSCloudProxyAddress();
                    break;
                case FlexibleAssetType.MSCloudGroup:
                    fatFormat = GetMSCloudGroup();
                    break;
                case FlexibleAssetType.MSCloudOnPremiseGroup:
                    fatFormat = GetMSCloudOnPremiseGroup();
                    break;
                case FlexibleAssetType.MSCloudUser:
                    fatFormat = GetMSCloudUser();
                    break;
                case FlexibleAssetType.MSCloudGuestUser:
                    fatFormat = GetMSCloudGuestUser();
                    break;
                case FlexibleAssetType.MSCloudDevice:
                    fatFormat = GetMSCloudDevice();
                    break;
                case FlexibleAssetType.MSCloudPartnerRelationship:
                    fatFormat = GetMSCloudPartnerRelationship();
                    break;
                case FlexibleAssetType.AwsEc2:
                    fatFormat = GetAwsEc2Instance();
                    break;
                case FlexibleAssetType.AwsS3:
                    fatFormat = GetAwsS3Bucket();
                    break;
                case FlexibleAssetType.AwsRds:
                    fatFormat = GetAwsRdsInstance();
                    break;
                case FlexibleAssetType.AwsEnabledService:
                    fatFormat = GetAwsEnabledService();
                    break;
                case FlexibleAssetType.AwsIam:
                    fatFormat = GetAwsIamUser();
                    break;
                case FlexibleAssetType.AwsRegion:
                    fatFormat = GetAwsRegion();
                    break;
                default:
                    break;
            }

            // A fresh JObject is returned for every built type, so callers may change it without
            // affecting later calls.
            return fatFormat;
        }
        /// <summary>
        /// Builds every type whose enum value has a builder and collects the definitions by their
        /// "name" attribute. Values without a builder, and builds that throw, are left out.
        /// </summary>
        public JArray GetAllFlexibleAssetTypes()
        {
            // Keyed by type name, so an alias value that builds the same type again overwrites the
            // entry with identical JSON instead of adding a copy.
            Dictionary<string, JObject> fatsByName = new Dictionary<string, JObject>();
            // Enum.GetValues covers canonical members, aliases and the members without cases, so
            // some types are built more than once.
            foreach (FlexibleAssetType fat in Enum.GetValues(typeof(FlexibleAssetType)))
            {
                // The try also absorbs failures from the helper lookups inside builders, so a type
                // whose referenced type cannot be resolved is silently left out.
                try
                {
                    // For members with no case this is null, so the indexer on the next line
                    // throws NullReferenceException and the catch skips the value.
                    JObject fatJson = GetFlexibleAssetType(fat);
                    // A missing name would give the key "", but every builder sets
                    // attributes.name, so each built type gets its own key.
                    string fatName = fatJson["attributes"]["name"]?.ToString() ?? "";
                    // The indexer assigns rather than adds, so a repeated name keeps the most
                    // recent build.
                    fatsByName[fatName] = fatJson;
                }
                catch (Exception)
                {
                    //Suppress and continue
                }
            }
            // Serialises the dictionary's values into a JSON array. The result is empty if every
            // build failed.
            return JArray.FromObject(fatsByName.Values);
        }
        #region FlexibleAssetTypes
        /// <summary>
        /// Wraps a type's fields in the request shape: a "type" of "flexible_asset_types", an
        /// attributes object with name and enabled, and the fields as the data array under
        /// relationships."flexible-asset-fields".
        /// </summary>
        private JObject GetFlexibleAsset(string name, List<JObject> flexibleAssetFields, string description = "")
        {
            JObject flexibleAsset = new JObject();
            // The type string is fixed, so every definition built here shares the same resource
            // type.
            flexibleAsset["type"] = "flexible_asset_types";
            JObject attributes = new JObject();
            attributes["name"] = name;
            // Every type built here is enabled, and this method takes no parameter to change that.
            attributes["enabled"] = true;

            // A null or empty description leaves the key out entirely instead of sending an empty
            // string. The many builders that pass "" therefore produce no description attribute.
            if (!string.IsNullOrEmpty(description))
            {
                attributes["description"] = description;
            }

            flexibleAsset["attributes"] = attributes;

            JObject relationships = new JObject();
            // Fields are added in list order. That order is separate from each field's own "order"
            // attribute, which is what positions the field within the type.
            JObject fields = new JObject();
            JArray data = new JArray();

            // Each JObject is put into the array as it is. The fields are built fresh by every
            // builder, so no field object is shared between types.
            foreach (JObject flexibleAssetField in flexibleAssetFields)
            {
                data.Add(flexibleAssetField);
            }
            fields["data"] = data;
            relationships["flexible-asset-fields"] = fields;
            flexibleAsset["relationships"] = relationships;
            return flexibleAsset;
        }

        /// <summary>
        /// Builds one field's JSON with a "type" of "flexible_asset_fields" and attributes order,
        /// name, kind, show-in-list and use-for-title. It adds tag-type and options only when they
        /// are given.
        /// </summary>
        private JObject GetFlexibleAssetField(int order, string name, string kind, string tagType, string options, bool showInList, bool useForTitle)
        {
            JObject flexibleAssetField = new JObject();
            flexibleAssetField["type"] = "flexible_asset_fields";
            JObject attributes = new JObject();
            // The order comes from the caller unchanged, with no check for gaps or repeats.
            attributes["order"] = order;
            attributes["name"] = name;
            attributes["kind"] = kind;

            // Only Tag fields pass a tag-type, which is "Configurations", "Contacts", "Locations"
            // or "FlexibleAssetType: {id}" for another flexible asset type. Null or empty leaves
            // the attribute out.
            if (!string.IsNullOrEmpty(tagType))
            {
                attributes["tag-type"] = tagType;
            }

            // Options is a newline-separated list, used by the Select fields such as Status with
            // "Online\nOffline".
            if (!string.IsNullOrEmpty(options))
            {
                attributes["options"] = options;
                // The default-value gets the whole options string, not its first line. For
                // "Online\nOffline" both attributes hold "Online\nOffline".
                attributes["default-value"] = options;
            }
            // Every builder in this class passes true for showInList, and each one marks exactly
            // one field as the title.
            attributes["show-in-list"] = showInList;
            attributes["use-for-title"] = useForTitle;

            flexibleAssetField["attributes"] = attributes;
            return flexibleAssetField;
        }

        /// <summary>
        /// Needs no installed-type lookup, so this type can be built without the helper. Other
        /// types tag "AD Domain" by its id, so it has to be installed before they can refer to it.
        /// </summary>
        private JObject GetActiveDirectoryDomain()
        {            
            JObject flexibleAsset = GetFlexibleAsset("AD Domain", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Domain Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "NetBIOS Name", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Only the Domain field links to another flexible asset type. The Computer field tags
        /// Configurations, which needs no id.
        /// </summary>
        private JObject GetDomainController()
        {
            // Read before the field list is built because the id is written into the tag-type
            // text. An id of 42 would give "FlexibleAssetType: 42".
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            JObject flexibleAsset = GetFlexibleAsset("Domain Controller", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(4, "Status", "Select", null, $"Online\nOffline", true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// The title comes from the Role field, order 2, not the first field. The FSMO Role entries
        /// in the matching list use Role, Domain and Domain Controller.
        /// </summary>
        private JObject GetFsmoRole()
        {
            // Two lookups are needed, so both "AD Domain" and "Domain Controller" must be
            // resolvable by the helper before this type is built.
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            long domainControllerFatId = GetInstalledTypeId("Domain Controller");
            JObject flexibleAsset = GetFlexibleAsset("FSMO Role", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(2, "Role", "Text", null, null, true, true),
                GetFlexibleAssetField(3, "Domain Controller", "Tag", $"FlexibleAssetType: {domainControllerFatId}", null, true, false),
                GetFlexibleAssetField(4, "Scope", "Text", null, null, true, false),
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Members is a Textbox for free text. The enabled and disabled member fields are tags
        /// pointing at AD User assets.
        /// </summary>
        private JObject GetSecurityGroup()
        {
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            // Looked up once and used for both member tag fields.
            long adUserFatId = GetInstalledTypeId("AD User");
            JObject flexibleAsset = GetFlexibleAsset("Security Group", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Group Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(3, "Members", "Textbox", null, null, true, false),
                GetFlexibleAssetField(4, "Enabled Members", "Tag", $"FlexibleAssetType: {adUserFatId}", null, true, false),
                GetFlexibleAssetField(5, "Disabled Members", "Tag", $"FlexibleAssetType: {adUserFatId}", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Tags AD Domain by id. The When Created and When Changed fields are Date kind and the
        /// rest are Text.
        /// </summary>
        private JObject GetGroupPolicy()
        {
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            JObject flexibleAsset = GetFlexibleAsset("Group Policy", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Policy Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(3, "Distinguished Name", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "When Created", "Date", null, null, true, false),
                GetFlexibleAssetField(5, "When Changed", "Date", null, null, true, false),
                GetFlexibleAssetField(6, "Setting Status", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// The title is the IP Address field, which also appears with Domain in the matching list.
        /// </summary>
        private JObject GetDnsEntry()
        {
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            JObject flexibleAsset = GetFlexibleAsset("DNS Entry", new List<JObject>()
            {
                GetFlexibleAssetField(1, "IP Address", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Hostname", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup because Computer tags Configurations. Startup Type is a Select whose
        /// four options all end up in the field's default-value as well.
        /// </summary>
        private JObject GetWindowsService()
        {
            JObject flexibleAsset = GetFlexibleAsset("Windows Service", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Service Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", $"Configurations", null, true, false),
                GetFlexibleAssetField(3, "Display Name", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Startup Type", "Select", null, $"Automatic (Delayed Start)\nAutomatic\nManual\nDisabled", true, false),
                GetFlexibleAssetField(5, "Run As", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Computer tags the AD Computer type by id, as the tag table's "Enabled Server
        /// FeatureRFTDELIMComputer" entry records.
        /// </summary>
        private JObject GetEnabledServerFeature()
        {
            long adComputerFatId = GetInstalledTypeId("AD Computer");
            JObject flexibleAsset = GetFlexibleAsset("Enabled Server Feature", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Feature", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", $"FlexibleAssetType: {adComputerFatId}", null, true, false),
                GetFlexibleAssetField(3, "Feature ID", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Parent ID", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Computer tags AD Computer by id here as well. The type's display name is "Enabled
        /// Optional Feature", while the enum member is EnabledOptionFeature.
        /// </summary>
        private JObject GetEnabledOptionalFeature()
        {
            long adComputerFatId = GetInstalledTypeId("AD Computer");
            JObject flexibleAsset = GetFlexibleAsset("Enabled Optional Feature", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Feature", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", $"FlexibleAssetType: {adComputerFatId}", null, true, false),
                GetFlexibleAssetField(3, "Caption", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Computer tags AD Computer by id. The other four fields are Text, with Startup Item as
        /// the title.
        /// </summary>
        private JObject GetStartupProgram()
        {
            long adComputerFatId = GetInstalledTypeId("AD Computer");
            JObject flexibleAsset = GetFlexibleAsset("Startup Program", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Startup Item", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", $"FlexibleAssetType: {adComputerFatId}", null, true, false),
                GetFlexibleAssetField(3, "Manufacturer", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Command", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Registry Location", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Every field is Text and the title is IP Address.
        /// </summary>
        private JObject GetNonAdDevice()
        {
            JObject flexibleAsset = GetFlexibleAsset("Non-AD Device", new List<JObject>()
            {
                GetFlexibleAssetField(1, "IP Address", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Listening Ports", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Device Type", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Domain tags AD Domain by id and Contact tags Contacts. Enabled is a Checkbox, and the
        /// three Date fields are Password Last Set, Password Expires and Last Login.
        /// </summary>
        private JObject GetAdUser()
        {
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            JObject flexibleAsset = GetFlexibleAsset("AD User", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Username", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(3, "Display Name", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Contact", "Tag", $"Contacts", null, true, false),
                GetFlexibleAssetField(5, "Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(6, "Password Last Set", "Date", null, null, true, false),
                GetFlexibleAssetField(7, "Password Expires", "Date", null, null, true, false),
                GetFlexibleAssetField(8, "Last Login", "Date", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. The Computer tag sits last, at order 7, and the free-form Title field
        /// is the title.
        /// </summary>
        private JObject GetSqlServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("Microsoft SQL Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Title", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Server Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Instance", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Version", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "# of Databases", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Active SQL Agent Jobs", "Text", null, null, true, false),
                GetFlexibleAssetField(7, "Computer", "Tag", $"Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Computer Name is the title and Computer tags Configurations.
        /// </summary>
        private JObject GetWebServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("Web Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Computer Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "IP Address", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Listening Ports", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Server Type", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Computer", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Its three fields end with a Configurations tag.
        /// </summary>
        private JObject GetTimeServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("Time Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Server Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "IP Address", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Computer", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Type is plain Text rather than a Select, so any value is accepted.
        /// </summary>
        private JObject GetExchangeServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("Exchange Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Server Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Type", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Computer", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. The errors field is Text, not Number, so counts are stored as text.
        /// </summary>
        private JObject GetDhcpServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("DHCP Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Server Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "IP Address", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Errors (last 24 hours)", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Computer", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// The largest type, with 27 fields numbered 1 to 27. Configuration tags Configurations and
        /// Domain tags AD Domain by id. CPU Count, CPU Core Count and Age (months) are Number kind.
        /// The error message fields and the memory and slot fields are Textbox.
        /// </summary>
        private JObject GetActiveDirectoryComputer()
        {
            long adDomainFatId = GetInstalledTypeId("AD Domain");
            JObject flexibleAsset = GetFlexibleAsset("AD Computer", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Computer Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Configuration", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "Domain", "Tag", $"FlexibleAssetType: {adDomainFatId}", null, true, false),
                GetFlexibleAssetField(4, "IP Address(es)", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "DNS Entry", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Last Login", "Date", null, null, true, false),
                GetFlexibleAssetField(8, "OS Install Date", "Date", null, null, true, false),
                GetFlexibleAssetField(9, "Antivirus", "Text", null, null, true, false),
                GetFlexibleAssetField(10, "Antispyware", "Text", null, null, true, false),
                GetFlexibleAssetField(11, "Firewall", "Text", null, null, true, false),
                GetFlexibleAssetField(12, "Local Backup", "Text", null, null, true, false),
                GetFlexibleAssetField(13, "Listening Ports", "Text", null, null, true, false),
                GetFlexibleAssetField(14, "CPU", "Text", null, null, true, false),
                GetFlexibleAssetField(15, "RAM", "Text", null, null, true, false),
                GetFlexibleAssetField(16, "Memory Banks", "Textbox", null, null, true, false),
                GetFlexibleAssetField(17, "System Slots", "Textbox", null, null, true, false),
                GetFlexibleAssetField(18, "DNS Entries", "Text", null, null, true, false),
                GetFlexibleAssetField(19, "Last 5 System Error Messages", "Textbox", null, null, true, false),
                GetFlexibleAssetField(20, "Last 5 Application Error Messages", "Textbox", null, null, true, false),
                GetFlexibleAssetField(21, "Disk Capacity", "Text", null, null, true, false),
                GetFlexibleAssetField(22, "CPU Count", "Number", null, null, true, false),
                GetFlexibleAssetField(23, "CPU Core Count", "Number", null, null, true, false),
                GetFlexibleAssetField(24, "Windows Key", "Text", null, null, true, false),
                GetFlexibleAssetField(25, "OS System Directory", "Text", null, null, true, false),
                GetFlexibleAssetField(26, "OS Windows Directory", "Text", null, null, true, false),
                GetFlexibleAssetField(27, "Age (months)", "Number", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup, and its Server field tags Configurations. Hyper-V Guest tags this type,
        /// so it has to be installed before guests can refer to it.
        /// </summary>
        private JObject GetHyperVServer()
        {
            JObject flexibleAsset = GetFlexibleAsset("Hyper-V Server", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Hostname", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Server", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Builds a guest with a Configurations tag for its own computer and a Host tag that links
        /// to the Hyper-V Server type.
        /// </summary>
        private JObject GetHyperVGuest()
        {
            // The host lookup runs first because its id is written into the Host field's tag-type.
            long hypervHostFatId = GetInstalledTypeId("Hyper-V Server");
            JObject flexibleAsset = GetFlexibleAsset("Hyper-V Guest", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Guest Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "State", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Operating System", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Notes", "Text", null, null, true, false),
                GetFlexibleAssetField(7, "Host", "Tag", $"FlexibleAssetType: {hypervHostFatId}", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Here the title is Printer Name, order 2, while IP Address comes first but is not the
        /// title. Configuration tags Configurations.
        /// </summary>
        private JObject GetPrinterAttached()
        {
            JObject flexibleAsset = GetFlexibleAsset("Printer (Attached)", new List<JObject>()
            {
                GetFlexibleAssetField(1, "IP Address", "Text", null, null, true, false),
                GetFlexibleAssetField(2, "Printer Name", "Text", null, null, true, true),
                GetFlexibleAssetField(3, "Configuration", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(4, "Printer Server", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Location", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Comment", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Uses the same field layout and title choice as Printer (Attached), with Hostname,
        /// Description and Alerts in place of the server, location and comment fields.
        /// </summary>
        private JObject GetPrinterNetworked()
        {
            JObject flexibleAsset = GetFlexibleAsset("Printer (Networked)", new List<JObject>()
            {
                GetFlexibleAssetField(1, "IP Address", "Text", null, null, true, false),
                GetFlexibleAssetField(2, "Printer Name", "Text", null, null, true, true),
                GetFlexibleAssetField(3, "Configuration", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(4, "Hostname", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Description", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Alerts", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. It has two Text fields, with Shared Printer as the title.
        /// </summary>
        private JObject GetPrinterShare()
        {
            JObject flexibleAsset = GetFlexibleAsset("Printer (Share)", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Shared Printer", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "User/Group", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Host tags Configurations, not a flexible asset type.
        /// </summary>
        private JObject GetNetworkShare()
        {
            JObject flexibleAsset = GetFlexibleAsset("Network Share", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Share UNC", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Host", "Tag", "Configurations", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Computer tags Configurations, and Application Name is the title.
        /// </summary>
        private JObject GetInstalledApplication()
        {
            JObject flexibleAsset = GetFlexibleAsset("Installed Application", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Application Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "Version", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Its fields mirror Installed Application, with a License Key Text field
        /// in place of Version.
        /// </summary>
        private JObject GetLicenseKey()
        {
            JObject flexibleAsset = GetFlexibleAsset("License Key", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Application Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "License Key", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Issue is the title, and Result and Assessment are Text.
        /// </summary>
        private JObject GetMissingWindowsPatch()
        {
            JObject flexibleAsset = GetFlexibleAsset("Missing Windows Patch", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Issue", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Computer", "Tag", "Configurations", null, true, false),
                GetFlexibleAssetField(3, "Result", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Assessment", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Tags Locations, Contacts twice, and the MS Cloud Partner Relationship type by id. The
        /// description is passed through and stored as the type's description attribute.
        /// </summary>
        private JObject GetMSCloudOrganization()
        {
            // Resolved first because the Partner Relationships field embeds this id in its
            // tag-type.
            long msCloudPartnerRelFatId = GetInstalledTypeId("MS Cloud Partner Relationship");
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Organization", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Organization Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Location", "Tag", "Locations", null, true, false),
                GetFlexibleAssetField(3, "Technical Notifications sent to", "Tag", "Contacts", null, true, false),
                GetFlexibleAssetField(4, "On-Premise Sync Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(5, "On-Premise Last Synced", "Date", null, null, true, false),
                GetFlexibleAssetField(6, "Organization Contacts", "Tag", "Contacts", null, true, false),
                GetFlexibleAssetField(7, "Partner Relationships", "Tag", $"FlexibleAssetType: {msCloudPartnerRelFatId}", null, true, false)
            }, 
            "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. Below is a listing of the general information of the organization.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Authentication Type is a Select whose options string, trailing newline
        /// included, is also copied into the field's default-value.
        /// </summary>
        private JObject GetMSCloudDomain()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Domain", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Domain", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Authentication Type", "Select", null, $"Managed\nFederated\n", true, false),
                GetFlexibleAssetField(3, "Admin-Managed", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(4, "Default", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(5, "Root", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(6, "Verified", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Supported Services", "Text", null, null, true, false)
            }, // End
            
            "The organization can support multiple domains both external and internal. Domains are required to be verified before they can be actively used. Verification can be done through multiple techniques, including special external DNS records.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Fallback Public Client is a Select of "Yes\nNo" rather than a Checkbox.
        /// </summary>
        private JObject GetMSCloudApplication()
        {           
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Application", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "App ID", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Sign In Audience", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Fallback Public Client", "Select", null, $"Yes\nNo", true, false),
                GetFlexibleAssetField(5, "Home Page URL", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Redirect URIs", "Text", null, null, true, false),
            }, // End

            "Beyond standard Microsoft services, the Microsoft Cloud and Azure AD can support custom applications. These applications become part of the Azure AD and may have direct access to certain resources that are part of the Microsoft Cloud infrastructure.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Proxy Addresses is a Textbox so that several addresses fit, and the
        /// title comes from Label.
        /// </summary>
        private JObject GetMSCloudProxyAddress()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Proxy Address", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Label", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Display Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Description", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Mail", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Proxy Addresses", "Textbox", null, null, true, false)
            }, // End
            
            "This flexible asset type lists proxy addresses for various mail accounts. If Azure AD is being synchronized with an external Active Directory, a set of Azure AD settings govern whether the addresses are synchronized or not.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Mail Enabled and Security Enabled are Checkboxes, and Visibility is a
        /// Select of three options.
        /// </summary>
        private JObject GetMSCloudGroup()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Group", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Description", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Mail", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Mail Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(5, "Mail Nickname", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Security Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Visibility", "Select", null, $"Private\nPublic\nNot specified", true, false),
            }, // End

            "Groups are used for various purposes in the Microsoft Cloud, including mail distribution groups, security groups, and Microsoft Teams. Groups that have the Mail Enabled property active can be emailed internally and externally depending on the visibility.");

            return flexibleAsset;
        }

        /// <summary>
        /// Its first six fields match MS Cloud Group. Visibility is replaced by the on-premise
        /// domain, account, sync flag and Last Synced date. It reuses the group description text.
        /// </summary>
        private JObject GetMSCloudOnPremiseGroup()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud On-Premise Synced Group", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Description", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Mail", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Mail Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(5, "Mail Nickname", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Security Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "On Prem Domain (NetBIOS Name)", "Text", null, null, true, false),
                GetFlexibleAssetField(8, "On Prem Account Name", "Text", null, null, true, false),
                GetFlexibleAssetField(9, "Sync Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(10,"Last Synced", "Date", null, null, true, false),
            }, // End

            "Groups are used for various purposes in the Microsoft Cloud, including mail distribution groups, security groups, and Microsoft Teams. Groups that have the Mail Enabled property active can be emailed internally and externally depending on the visibility.");

            return flexibleAsset;
        }

        /// <summary>
        /// The title field, Display Name, is a Contacts tag rather than Text, so the title comes
        /// from a tagged contact. The admin, MFA and enabled flags are Checkboxes.
        /// </summary>
        private JObject GetMSCloudUser()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud User", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Tag", "Contacts", null, true, true),
                GetFlexibleAssetField(2, "Given Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Surname", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Job Title", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Mail", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Admin", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Global Admin", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(8, "MFA Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(9, "Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(10,"Last Login", "Date", null, null, true, false),
            }, // End

            "Users represent the base level accounts in Azure AD. Users are typically associated with people, but may be used for shared accounts, emails accounts, and users required for application access.");

            return flexibleAsset;
        }

        /// <summary>
        /// Its field list matches MS Cloud User exactly. Only the type name and description differ.
        /// </summary>
        private JObject GetMSCloudGuestUser()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Guest User", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Tag", "Contacts", null, true, true),
                GetFlexibleAssetField(2, "Given Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Surname", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Job Title", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Mail", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Admin", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Global Admin", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(8, "MFA Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(9, "Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(10,"Last Login", "Date", null, null, true, false),
            }, // End

            "An Azure AD guest user is a user who isn't considered internal to the company, such as an external collaborator, partner, or customer and who sign in to your apps and services with their own work, school, or social identities.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Owner tags Contacts, and Approximate Last Sign In is the only Date
        /// field.
        /// </summary>
        private JObject GetMSCloudDevice()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Device", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "OS Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "OS Version", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Physical IDs", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Profile Type", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Trust Type", "Text", null, null, true, false),
                GetFlexibleAssetField(7, "Approximate Last Sign In", "Date", null, null, true, false),
                GetFlexibleAssetField(8, "Owner", "Tag", "Contacts", null, true, false)
            }, // End

            "Devices must be registered by the device owner, who themselves must be an Azure AD user.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. MS Cloud Organization tags this type, so it needs to exist before
        /// organisations are built with a resolvable id.
        /// </summary>
        private JObject GetMSCloudPartnerRelationship()
        {
            JObject flexibleAsset = GetFlexibleAsset("MS Cloud Partner Relationship", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Display Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Default Domain Name", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Contract Type", "Text", null, null, true, false)
            }, // End

            "These flexible assets are tagged in the MS Cloud Organization flexible assets.");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Launch Time is the only Date field, and Instance ID is the title.
        /// </summary>
        private JObject GetAwsEc2Instance()
        {
            JObject flexibleAsset = GetFlexibleAsset("AWS EC2 Instance", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Instance ID", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Type", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Private IP", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Private DNS Name", "Text", null, null, true, false),
                GetFlexibleAssetField(5, "Public IP", "Text", null, null, true, false),
                GetFlexibleAssetField(6, "Public DNS Name", "Text", null, null, true, false),
                GetFlexibleAssetField(7, "State", "Text", null, null, true, false),
                GetFlexibleAssetField(8, "Launch Time", "Date", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Seven Checkbox flags sit between Bucket Name and the creation date, and
        /// Object Count is Number while Bucket Size is Text.
        /// </summary>
        private JObject GetAwsS3Bucket()
        {
            JObject flexibleAsset = GetFlexibleAsset("AWS S3 Bucket", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Bucket Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "MFA Delete Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(3, "Is Public", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(4, "Block Public Policy", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(5, "Block Public ACLs", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(6, "Ignore Public ACLs", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(7, "Restrict Public Buckets", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(8, "Bucket Key Enabled", "Checkbox", null, null, true, false),
                GetFlexibleAssetField(9, "Creation Date ", "Date", null, null, true, false),
                GetFlexibleAssetField(10, "Object Count", "Number", null, null, true, false),
                GetFlexibleAssetField(11, "Bucket Size", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. It has five fields, with Instance ID as the title and Creation Date as
        /// a Date.
        /// </summary>
        private JObject GetAwsRdsInstance()
        {
            JObject flexibleAsset = GetFlexibleAsset("AWS RDS Instance", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Instance ID", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Engine", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "Availability Zone", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Creation Date", "Date", null, null, true, false),
                GetFlexibleAssetField(5, "Instance Status", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Its name is "AWS Enabled Services List", the same name used in the tag table and the
        /// matching list.
        /// </summary>
        private JObject GetAwsEnabledService()
        {
            // Resolved before the fields are built so the Region tag-type can carry the AWS Region
            // type's id.
            long regionFatId = GetInstalledTypeId("AWS Region");

            JObject flexibleAsset = GetFlexibleAsset("AWS Enabled Services List", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Service Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Region", "Tag", $"FlexibleAssetType: {regionFatId}", null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. Username is the title and the two Date fields are Date Created and Last
        /// Login.
        /// </summary>
        private JObject GetAwsIamUser()
        {
            JObject flexibleAsset = GetFlexibleAsset("AWS IAM User", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Username", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "User ID", "Text", null, null, true, false),
                GetFlexibleAssetField(3, "ARN", "Text", null, null, true, false),
                GetFlexibleAssetField(4, "Date Created", "Date", null, null, true, false),
                GetFlexibleAssetField(5, "Last Login", "Date", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Needs no lookup. AWS Enabled Services List tags this type, so it has to be installed
        /// first for that tag to resolve.
        /// </summary>
        private JObject GetAwsRegion()
        {
            JObject flexibleAsset = GetFlexibleAsset("AWS Region", new List<JObject>()
            {
                GetFlexibleAssetField(1, "Region Name", "Text", null, null, true, true),
                GetFlexibleAssetField(2, "Status", "Text", null, null, true, false)
            }, "");

            return flexibleAsset;
        }

        /// <summary>
        /// Asks the helper for a flexible asset type's id by display name. This method keeps no
        /// cache of its own, so every builder that tags another type sends a fresh lookup.
        /// </summary>
        public override long GetInstalledTypeId(string configurationTypeName)
        {
            // The parameter is passed through unchanged, so it must be the exact display name,
            // such as "Hyper-V Server".
            long installedTypeId = GlueHelper.GetFlexibleAssetTypeByName(configurationTypeName); 

            return installedTypeId;
        }
        #endregion

        /// <summary>
        /// Decides whether a new asset's traits differ from an existing asset's. It uses only the
        /// trait keys TraitDictionary lists for the existing asset's "flexible-asset-type-name",
        /// and it returns true at the first difference found.
        /// </summary>
        public bool IsDifferent(JObject newObject, JObject existingObject)
        {
            // Stays false unless a compared trait differs or the new value cannot be read.
            bool isDifferent = false;

            //Get the type
            string type = null;
            try
            {
                // If attributes or the type name is absent, indexing null throws and the catch
                // leaves type null. The method then reports no difference instead of failing.
                type = existingObject["attributes"]["flexible-asset-type-name"].ToString();

            }
            catch(Exception)
            {
                //Suppress error, exit
            }
        
            // An existing asset with no readable type name is treated as unchanged.
            if(type == null)
            {
                return isDifferent;
            }

            // The Dictionary indexer throws KeyNotFoundException for a type name that is not a
            // key. The type must therefore appear in TraitDictionary, and this line is not inside
            // a try.
            List<string> relevantTraitNames = TraitDictionary[type];

            //Compare items from new object to existing object
            JObject newObjectObject = newObject["attributes"] as JObject;
            // The existing attributes are known to exist because the type name was read from them.
            // The new object's attributes are not checked, and the traits lookups below sit
            // outside any try.
            JObject existingObjectObject = existingObject["attributes"] as JObject;

            // If either traits object is absent, these stay null. Every trait read inside the loop
            // then throws and is handled by the catch.
            JObject newObjectObjectTraits = newObjectObject["traits"] as JObject;
            JObject existingObjectObjectTraits = existingObjectObject["traits"] as JObject;

            // The traits are compared one by one in list order. A repeated key only repeats the
            // same comparison.
            foreach (string relevantTrait in relevantTraitNames)
            {
                try
                {
                    // Both sides are compared as strings, so the number 16 and the string "16"
                    // count as equal. A missing value on either side makes ToString throw, which
                    // sends control to the catch.
                    if(newObjectObjectTraits[relevantTrait].ToString() != existingObjectObjectTraits[relevantTrait].ToString())
                    {
                        isDifferent = true;
                        // Only a real mismatch stops early. The catch path sets the flag but lets
                        // the loop run on, though the flag is never reset to false.
                        break;                      
                    }
                }
                catch (Exception)
                {
                    //Suppress exception
                    try
                    {
                        // When the existing trait is missing, only a non-blank new value counts as
                        // a change. For example, a new "ram" of "16 GB" against no existing "ram"
                        // is different, while a new blank value is not.
                        if(!string.IsNullOrWhiteSpace(newObjectObjectTraits[relevantTrait].ToString()))
                        {
                           isDifferent = true;
                        }
                    }
                    catch (Exception)
                    {
                        //New value is missing
                        isDifferent = true;
                    }
                }

            }

            // Returns true if any compared trait differed, or if the new object lacked a compared
            // trait. That includes traits missing on both sides, because the inner read throws
            // too.
            return isDifferent;
        }
    }
}
