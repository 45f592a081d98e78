// Stand-in for the AWSSDK.CloudWatch client (package not served): the CloudWatch operations that 006 calls, sent to the
// CloudWatch endpoint (Query protocol, AWS_ENDPOINT_URL_CLOUDWATCH / AWS_ENDPOINT_URL) and read back into the models.
using System.Threading;
using System.Threading.Tasks;
using Amazon.CloudWatch.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.CloudWatch
{
    public interface IAmazonCloudWatch
    {
        Task<ListMetricsResponse> ListMetricsAsync(ListMetricsRequest request, CancellationToken cancellationToken = default);
        Task<GetMetricStatisticsResponse> GetMetricStatisticsAsync(GetMetricStatisticsRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonCloudWatchClient : IAmazonCloudWatch
    {
        private const string Version = "2010-08-01";
        private readonly StandInServiceClient _client;

        public AmazonCloudWatchClient(AWSCredentials credentials)
        {
            _client = new StandInServiceClient(credentials, null, "monitoring", "monitoring", "CLOUDWATCH");
        }

        public Task<ListMetricsResponse> ListMetricsAsync(ListMetricsRequest request, CancellationToken cancellationToken = default) => _client.QueryAsync<ListMetricsResponse>("ListMetrics", Version, request, cancellationToken);
        public Task<GetMetricStatisticsResponse> GetMetricStatisticsAsync(GetMetricStatisticsRequest request, CancellationToken cancellationToken = default) => _client.QueryAsync<GetMetricStatisticsResponse>("GetMetricStatistics", Version, request, cancellationToken);
    }
}
