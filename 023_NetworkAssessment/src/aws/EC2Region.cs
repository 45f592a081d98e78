namespace NetworkAssessment.aws
{
    /// <summary>An AWS EC2Region as AwsData reads it from the AWS scan database.</summary>
    public class EC2Region
    {
        public string RegionName { get; set; }
        public string Endpoint { get; set; }
        public string Status { get; set; }
    }
}
