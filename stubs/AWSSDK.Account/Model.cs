// Stand-in for the AWSSDK.Account model classes (package not served): the members that 006 reads.
namespace Amazon.Account.Model
{
    public class GetContactInformationRequest { }
    public class GetContactInformationResponse { public ContactInformation ContactInformation { get; set; } }
    public class ContactInformation
    {
        public string FullName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string City { get; set; }
        public string StateOrRegion { get; set; }
        public string PostalCode { get; set; }
        public string CountryCode { get; set; }
        public string PhoneNumber { get; set; }
        public string CompanyName { get; set; }
        public string WebsiteUrl { get; set; }
    }
}
