namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Volume as AwsData reads it from the AWS scan database.</summary>
    public class EC2Volume
    {
        public string VolumeId { get; set; }
        public string OutpostARN { get; set; }
        public string VolumeType { get; set; }
        public int Size { get; set; }
        public int Iops { get; set; }
        public int Throughput { get; set; }
        public string SnapshotId { get; set; }
        public string Created { get; set; }
        public string AvailabilityZone { get; set; }
        public string State { get; set; }
        public string AttachmentsByInstanceId { get; set; }
        public string Encrypted { get; set; }
        public string KMSKeyId { get; set; }
    }
}
