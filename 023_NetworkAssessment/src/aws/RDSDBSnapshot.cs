namespace NetworkAssessment.aws
{
    /// <summary>An AWS RDSDBSnapshot as AwsData reads it from the AWS scan database.</summary>
    public class RDSDBSnapshot
    {
        public string SnapshotARN { get; set; }
        public string DBInstanceIdentifier { get; set; }
        public string SnapshotCreateTime { get; set; }
        public string InstanceCreateTime { get; set; }
        public string Status { get; set; }
        public int PercentProgress { get; set; }
        public string Engine { get; set; }
        public string VPCId { get; set; }
        public string SnapshotType { get; set; }
        public int AllocatedStorage { get; set; }
        public string AvailabilityZone { get; set; }
        public string StorageType { get; set; }
        public int Port { get; set; }
        public bool Encrypted { get; set; }
        public string Timezone { get; set; }
        public string LastDBTransactionTime { get; set; }
    }
}
