namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Instance as AwsData reads it from the AWS scan database.</summary>
    public class EC2Instance
    {
        public string InstanceId { get; set; }
        public string Architecture { get; set; }
        public string ImageId { get; set; }
        public string InstanceLifeCycle { get; set; }
        public string InstanceType { get; set; }
        public string IPV6Address { get; set; }
        public string KeyName { get; set; }
        public string LaunchTime { get; set; }
        public string PrivateDNSName { get; set; }
        public string PrivateIPAddress { get; set; }
        public string PublicDNSName { get; set; }
        public string PublicIPAddress { get; set; }
        public string State { get; set; }
        public string SubnetId { get; set; }
        public string VPCId { get; set; }
        public string SecurityGroupNames { get; set; }
        public string SecurityGroupIds { get; set; }
        public string MonitoringStatus { get; set; }
    }
}
