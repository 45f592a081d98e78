namespace NetworkAssessment.aws
{
    /// <summary>An AWS IAMUser as AwsData reads it from the AWS scan database.</summary>
    public class IAMUser
    {
        public string UserID { get; set; }
        public string ARN { get; set; }
        public string CreationDate { get; set; }
        public string LastLogin { get; set; }
        public string Path { get; set; }
        public string UserName { get; set; }
    }
}
