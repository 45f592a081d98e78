namespace NetworkAssessment.aws
{
    /// <summary>The scanned AWS account and the organization it belongs to.</summary>
    public class AccountSettings
    {
        public string AccountId { get; set; }
        public Organization Organization { get; set; }
    }
}
