namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2KeyPair as AwsData reads it from the AWS scan database.</summary>
    public class EC2KeyPair
    {
        public string KeyName { get; set; }
        public string KeyPairId { get; set; }
        public string FingerPrint { get; set; }
        public string CreateTime { get; set; }
        public string Type { get; set; }
    }
}
