namespace NetworkAssessment.aws
{
    /// <summary>An AWS IAMGroup as AwsData reads it from the AWS scan database.</summary>
    public class IAMGroup
    {
        public string GroupId { get; set; }
        public string ARN { get; set; }
        public string CreationDate { get; set; }
        public string GroupName { get; set; }
        public string Path { get; set; }
    }
}
