namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Snapshot as AwsData reads it from the AWS scan database.</summary>
    public class EC2Snapshot
    {
        public string ShapshotId { get; set; }
        public string VolumeSize { get; set; }
        public string Description { get; set; }
        public string StorageTier { get; set; }
        public string State { get; set; }
        public string StartTime { get; set; }
        public string Progress { get; set; }
        public string RestoreExpiryTime { get; set; }
        public string VolumeId { get; set; }
        public string OwnerId { get; set; }
        public string OwnerAlias { get; set; }
        public bool Encrypted { get; set; }
        public string KMSKeyId { get; set; }
        public string OutpostARN { get; set; }
        public bool IsArchived => string.Equals(StorageTier, "archive", System.StringComparison.OrdinalIgnoreCase);
    }
}
