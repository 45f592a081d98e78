// Stand-in for the AWSSDK.Organizations model classes (package not served): the members that 006 reads.
namespace Amazon.Organizations.Model
{
    public class DescribeOrganizationRequest { }
    public class DescribeOrganizationResponse { public Organization Organization { get; set; } }
    public class Organization
    {
        public string Id { get; set; }
        public string MasterAccountId { get; set; }
        public string MasterAccountArn { get; set; }
        public string MasterAccountEmail { get; set; }
    }
}
