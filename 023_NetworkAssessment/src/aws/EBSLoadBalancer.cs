namespace NetworkAssessment.aws
{
    /// <summary>An AWS EBSLoadBalancer as AwsData reads it from the AWS scan database.</summary>
    public class EBSLoadBalancer
    {
        public string LoadBalancerARN { get; set; }
        public string LoadBalancerName { get; set; }
        public string DNSName { get; set; }
        public string State { get; set; }
        public string VPCId { get; set; }
        public string AvailabilityZones { get; set; }
        public string Type { get; set; }
        public string CreatedTime { get; set; }
    }
}
