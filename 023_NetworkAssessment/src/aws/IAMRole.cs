namespace NetworkAssessment.aws
{
    /// <summary>An AWS IAMRole as AwsData reads it from the AWS scan database.</summary>
    public class IAMRole
    {
        public string RoleId { get; set; }
        public string RoleName { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string CreateDate { get; set; }
        public string ARN { get; set; }
        public string LastUsedDate { get; set; }
        public string LastUsedRegion { get; set; }
        public int MaxSessionDurationSeconds { get; set; }

        public string GetMaxSessionDurationFormatted()
        {
            int hours = MaxSessionDurationSeconds / 3600;
            int minutes = MaxSessionDurationSeconds % 3600 / 60;
            string ret = hours + (hours == 1 ? " hour" : " hours");
            return minutes == 0 ? ret : ret + " " + minutes + (minutes == 1 ? " minute" : " minutes");
        }
    }
}
