// Stand-in for the AWSSDK.ElasticLoadBalancingV2 client (package not served): DescribeLoadBalancers, which 006 calls,
// sent to the regional endpoint (Query protocol, AWS_ENDPOINT_URL_ELASTIC_LOAD_BALANCING_V2 / AWS_ENDPOINT_URL).
using System.Threading;
using System.Threading.Tasks;
using Amazon.ElasticLoadBalancingV2.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.ElasticLoadBalancingV2
{
    public interface IAmazonElasticLoadBalancingV2
    {
        Task<DescribeLoadBalancersResponse> DescribeLoadBalancersAsync(DescribeLoadBalancersRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonElasticLoadBalancingV2Config
    {
        public RegionEndpoint RegionEndpoint { get; set; }
    }

    public class AmazonElasticLoadBalancingV2Client : IAmazonElasticLoadBalancingV2
    {
        private const string Version = "2015-12-01";
        private readonly StandInServiceClient _client;

        public AmazonElasticLoadBalancingV2Client(AWSCredentials credentials) : this(credentials, new AmazonElasticLoadBalancingV2Config()) { }

        public AmazonElasticLoadBalancingV2Client(AWSCredentials credentials, AmazonElasticLoadBalancingV2Config config)
        {
            _client = new StandInServiceClient(credentials, config.RegionEndpoint, "elasticloadbalancing", "elasticloadbalancing", "ELASTIC_LOAD_BALANCING_V2");
        }

        public Task<DescribeLoadBalancersResponse> DescribeLoadBalancersAsync(DescribeLoadBalancersRequest request, CancellationToken cancellationToken = default) => _client.QueryAsync<DescribeLoadBalancersResponse>("DescribeLoadBalancers", Version, request, cancellationToken);
    }
}
