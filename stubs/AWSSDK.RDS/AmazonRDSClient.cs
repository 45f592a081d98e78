// Stand-in for the AWSSDK.RDS client (package not served): the RDS operations that 006 calls, sent to the regional RDS
// endpoint (Query protocol, AWS_ENDPOINT_URL_RDS / AWS_ENDPOINT_URL) and read back into the model classes.
using System.Threading;
using System.Threading.Tasks;
using Amazon.RDS.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.RDS
{
    public interface IAmazonRDS
    {
        DescribeDBInstancesResponse DescribeDBInstances();
        Task<DescribeDBInstancesResponse> DescribeDBInstancesAsync(CancellationToken cancellationToken = default);
        Task<DescribeReservedDBInstancesResponse> DescribeReservedDBInstancesAsync(CancellationToken cancellationToken = default);
        Task<DescribeDBSnapshotsResponse> DescribeDBSnapshotsAsync(CancellationToken cancellationToken = default);
    }

    public class AmazonRDSClient : IAmazonRDS
    {
        private const string Version = "2014-10-31";
        private readonly StandInServiceClient _client;

        public AmazonRDSClient(AWSCredentials credentials) : this(credentials, null) { }

        public AmazonRDSClient(AWSCredentials credentials, RegionEndpoint region)
        {
            _client = new StandInServiceClient(credentials, region, "rds", "rds", "RDS");
        }

        public DescribeDBInstancesResponse DescribeDBInstances() => DescribeDBInstancesAsync().GetAwaiter().GetResult();
        public Task<DescribeDBInstancesResponse> DescribeDBInstancesAsync(CancellationToken cancellationToken = default) => _client.QueryAsync<DescribeDBInstancesResponse>("DescribeDBInstances", Version, null, cancellationToken);
        public Task<DescribeReservedDBInstancesResponse> DescribeReservedDBInstancesAsync(CancellationToken cancellationToken = default) => _client.QueryAsync<DescribeReservedDBInstancesResponse>("DescribeReservedDBInstances", Version, null, cancellationToken);
        public Task<DescribeDBSnapshotsResponse> DescribeDBSnapshotsAsync(CancellationToken cancellationToken = default) => _client.QueryAsync<DescribeDBSnapshotsResponse>("DescribeDBSnapshots", Version, null, cancellationToken);
    }
}
