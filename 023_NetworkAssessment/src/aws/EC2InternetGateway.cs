namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2InternetGateway as AwsData reads it from the AWS scan database.</summary>
    public class EC2InternetGateway
    {
        public string InternetGatewayId { get; set; }
        public string OwnerId { get; set; }
        public string VpcId { get; set; }
        public string State { get; set; }
    }
}
