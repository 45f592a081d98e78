namespace NetworkAssessment.aws
{
    /// <summary>A contact of the AWS account (primary or alternate).</summary>
    public class AccountInfo
    {
        public string FullName { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string PhoneNumber { get; set; }
        public string CompanyName { get; set; }
        public string Website { get; set; }
        public string ContactType { get; set; }
    }
}
