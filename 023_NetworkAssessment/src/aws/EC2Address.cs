namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Address as AwsData reads it from the AWS scan database.</summary>
    public class EC2Address
    {
        public string AllocationId { get; set; }
        public string AssociationId { get; set; }
        public string Scope { get; set; }
        public string InstanceId { get; set; }
        public string NetworkBorderGroup { get; set; }
        public string NetworkInterfaceId { get; set; }
        public string NetworkInterfaceOwnerId { get; set; }
        public string PrivateIP { get; set; }
        public string PublicIP { get; set; }
        public string PublicIPv4Pool { get; set; }
        public string CustomerOwnedIP { get; set; }
        public string CustomerOwnedIPv4Pool { get; set; }
    }
}
