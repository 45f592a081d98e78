namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2SecurityGroup as AwsData reads it from the AWS scan database.</summary>
    public class EC2SecurityGroup
    {
        public string GroupId { get; set; }
        public string GroupName { get; set; }
        public string Description { get; set; }
        public string VPCId { get; set; }
        public string OwnerId { get; set; }
        public int InboundRuleCount { get; set; }
        public int OutbondRuleCount { get; set; }
    }
}
