namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2VPC as AwsData reads it from the AWS scan database.</summary>
    public class EC2VPC
    {
        public string VPCId { get; set; }
        public string State { get; set; }
        public string IPv4CIDRBlocks { get; set; }
        public string IPv6CIDRBlocks { get; set; }
        public string DHCPOptionsId { get; set; }
        public string Tenancy { get; set; }
        public bool IsDefault { get; set; }
        public string OwnerId { get; set; }
    }
}
