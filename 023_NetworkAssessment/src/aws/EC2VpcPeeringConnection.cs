namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2VpcPeeringConnection as AwsData reads it from the AWS scan database.</summary>
    public class EC2VpcPeeringConnection
    {
        public string PeeringConnectionId { get; set; }
        public string Status { get; set; }
        public string RequesterVpcId { get; set; }
        public string AccepterVpcId { get; set; }
        public string RequesterCIDR { get; set; }
        public string AccepterCIDR { get; set; }
        public string RequesterOwnerId { get; set; }
        public string AccepterOwnerId { get; set; }
        public string RequesterRegion { get; set; }
        public string AccepterRegion { get; set; }
        public string Expiration { get; set; }
    }
}
