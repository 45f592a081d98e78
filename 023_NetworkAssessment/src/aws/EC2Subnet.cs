namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Subnet as AwsData reads it from the AWS scan database.</summary>
    public class EC2Subnet
    {
        public string SubnetId { get; set; }
        public string SubnetARN { get; set; }
        public string State { get; set; }
        public string VPCId { get; set; }
        public string OutpostARN { get; set; }
        public string IPv4CIDRBlock { get; set; }
        public string IPv6CIDRBlock { get; set; }
        public int AvailableIPv4Count { get; set; }
        public string AvailabilityZoneId { get; set; }
        public string AvailabilityZone { get; set; }
        public bool IsDefaultForAZ { get; set; }
        public bool MapPublicIpOnLaunch { get; set; }
    }
}
