namespace NetworkAssessment.Itglue
{
    public class ExportOptions
    {
        public bool ExportComputers { get; set; }
        public bool ExportContacts { get; set; }
        public bool ExportFlexibleAssets { get; set; }
        public bool ExcludeWindowsServices { get; set; }
        public bool ExcludeServerFeaturesAndOptions { get; set; }
        public bool ExcludeStartupPrograms { get; set; }
        public bool ExcludeNetworkShares { get; set; }
        public bool ExcludeInstalledApplications { get; set; }
        public bool IncludeMSCloudUsers { get; set; }
        public bool IncludeMSCloudGuestUsers { get; set; }
        public bool IncludeMSCloudPartnerRelationships { get; set; }
        public bool IncludeMSCloudOrganizations { get; set; }
        public bool IncludeMSCloudDomains { get; set; }
        public bool IncludeMSCloudApplications { get; set; }
        public bool IncludeMSCloudProxyAddresses { get; set; }
        public bool IncludeMSCloudGroups { get; set; }
        public bool IncludeMSCloudOnPremiseSyncedGroups { get; set; }
        public bool IncludeMSCloudDevices { get; set; }
        public bool IncludeAwsRegions { get; set; }
        public bool IncludeAwsEc2Instances { get; set; }
        public bool IncludeAwsEnabledServices { get; set; }
        public bool IncludeAwsIamUsers { get; set; }
        public bool IncludeAwsRdsInstances { get; set; }
        public bool IncludeAwsS3Buckets { get; set; }
    }
}
