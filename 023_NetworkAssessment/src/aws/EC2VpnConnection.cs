namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2VpnConnection as AwsData reads it from the AWS scan database.</summary>
    public class EC2VpnConnection
    {
        public string VpnConnectionId { get; set; }
        public string State { get; set; }
        public string VpnGatewayId { get; set; }
        public string TransitGatewayId { get; set; }
        public string CustomerGatewayId { get; set; }
        public string Category { get; set; }
        public string Type { get; set; }
        public string TunnelInsideIpVersion { get; set; }
        public bool EnableAcceleration { get; set; }
        public string LocalIPv4NetworkCIDR { get; set; }
        public string LocalIPv6NetworkCIDR { get; set; }
        public string RemoteIPv4NetworkCIDR { get; set; }
        public string RemoteIPv6NetworkCIDR { get; set; }
        public bool StaticRoutesOnly { get; set; }
    }
}
