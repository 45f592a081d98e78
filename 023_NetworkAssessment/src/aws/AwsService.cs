namespace NetworkAssessment.aws
{
    /// <summary>An AWS service and whether it is enabled in a region.</summary>
    public class AwsService
    {
        public string ServiceName { get; set; }
        public string Region { get; set; }
        public bool Enabled { get; set; }
    }
}
