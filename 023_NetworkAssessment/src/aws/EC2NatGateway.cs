namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2NatGateway as AwsData reads it from the AWS scan database.</summary>
    public class EC2NatGateway
    {
        public string NatGatewayId { get; set; }
        public string ConnectivityType { get; set; }
        public string State { get; set; }
        public string ElasticIp { get; set; }
        public string PrivateIp { get; set; }
        public string NetworkInterfaceId { get; set; }
        public string VPCId { get; set; }
        public string SubnetId { get; set; }
        public string Created { get; set; }
        public string Deleted { get; set; }
    }
}
