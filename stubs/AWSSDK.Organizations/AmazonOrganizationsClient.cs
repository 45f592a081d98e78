// Stand-in for the AWSSDK.Organizations client (package not served): DescribeOrganization, which 006 calls, sent to the
// Organizations endpoint (JSON 1.1, AWS_ENDPOINT_URL_ORGANIZATIONS / AWS_ENDPOINT_URL) and read back into the models.
using System.Threading;
using System.Threading.Tasks;
using Amazon.Organizations.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.Organizations
{
    public interface IAmazonOrganizations
    {
        Task<DescribeOrganizationResponse> DescribeOrganizationAsync(DescribeOrganizationRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonOrganizationsClient : IAmazonOrganizations
    {
        private readonly StandInServiceClient _client;

        public AmazonOrganizationsClient(AWSCredentials credentials)
        {
            _client = new StandInServiceClient(credentials, null, "organizations", "organizations", "ORGANIZATIONS", "us-east-1");
        }

        public Task<DescribeOrganizationResponse> DescribeOrganizationAsync(DescribeOrganizationRequest request, CancellationToken cancellationToken = default)
            => _client.JsonAsync<DescribeOrganizationResponse>("/", "AWSOrganizationsV20161128.DescribeOrganization", request, cancellationToken);
    }
}
