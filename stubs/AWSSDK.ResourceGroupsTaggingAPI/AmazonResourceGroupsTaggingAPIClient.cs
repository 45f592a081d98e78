// Stand-in for the AWSSDK.ResourceGroupsTaggingAPI client (package not served): GetResources, which 006 calls, sent to
// the regional tagging endpoint (JSON 1.1, AWS_ENDPOINT_URL_RESOURCE_GROUPS_TAGGING_API / AWS_ENDPOINT_URL).
using System.Threading;
using System.Threading.Tasks;
using Amazon.ResourceGroupsTaggingAPI.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.ResourceGroupsTaggingAPI
{
    public interface IAmazonResourceGroupsTaggingAPI
    {
        Task<GetResourcesResponse> GetResourcesAsync(GetResourcesRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonResourceGroupsTaggingAPIClient : IAmazonResourceGroupsTaggingAPI
    {
        private readonly StandInServiceClient _client;

        public AmazonResourceGroupsTaggingAPIClient(AWSCredentials credentials, RegionEndpoint region)
        {
            _client = new StandInServiceClient(credentials, region, "tagging", "tagging", "RESOURCE_GROUPS_TAGGING_API");
        }

        public Task<GetResourcesResponse> GetResourcesAsync(GetResourcesRequest request, CancellationToken cancellationToken = default)
            => _client.JsonAsync<GetResourcesResponse>("/", "ResourceGroupsTaggingAPI_20170126.GetResources", request, cancellationToken);
    }
}
