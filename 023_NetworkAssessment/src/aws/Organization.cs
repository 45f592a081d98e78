namespace NetworkAssessment.aws
{
    /// <summary>The AWS organization the account belongs to.</summary>
    public class Organization
    {
        public string MasterAccountId { get; set; }
        public string OrganizationId { get; set; }
        public string MasterAccountEmail { get; set; }
        public string MasterAccountARN { get; set; }
        public string AccountId { get; set; }
    }
}
