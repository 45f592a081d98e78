namespace NetworkAssessment.aws
{
    /// <summary>An AWS RDSDatabase as AwsData reads it from the AWS scan database.</summary>
    public class RDSDatabase
    {
        public string InstanceIdentifier { get; set; }
        public string ClusterIdentifier { get; set; }
        public string AssociatedRoles { get; set; }
        public string Engine { get; set; }
        public string EngineVersion { get; set; }
        public string AvailabilityZone { get; set; }
        public string Region { get; set; }
        public int AllocatedStorage { get; set; }
        public string InstanceStatus { get; set; }
        public string ActivityStreamStatus { get; set; }
        public string PreferedMaintenenceWindow { get; set; }
        public bool MultiAZ { get; set; }
        public string StorageType { get; set; }
        public int MaxAllocatedStorage { get; set; }
        public int Iops { get; set; }
        public string SecurityGroups { get; set; }
        public string DBSubnetGroupName { get; set; }
        public int PendingChanges { get; set; }
        public string CharacterSetName { get; set; }
        public string OptionGroup { get; set; }
        public string Created { get; set; }
        public bool Encrypted { get; set; }
        public int PromotionTier { get; set; }
        public string InstancePort { get; set; }
    }
}
