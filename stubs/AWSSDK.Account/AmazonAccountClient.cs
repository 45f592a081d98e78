// Stand-in for the AWSSDK.Account client (package not served): GetContactInformation, which 006 calls, sent to the
// Account endpoint (REST-JSON POST /getContactInformation, AWS_ENDPOINT_URL_ACCOUNT / AWS_ENDPOINT_URL).
using System.Threading;
using System.Threading.Tasks;
using Amazon.Account.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.Account
{
    public interface IAmazonAccount
    {
        Task<GetContactInformationResponse> GetContactInformationAsync(GetContactInformationRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonAccountClient : IAmazonAccount
    {
        private readonly StandInServiceClient _client;

        public AmazonAccountClient(AWSCredentials credentials)
        {
            _client = new StandInServiceClient(credentials, null, "account", "account", "ACCOUNT", "us-east-1");
        }

        public Task<GetContactInformationResponse> GetContactInformationAsync(GetContactInformationRequest request, CancellationToken cancellationToken = default)
            => _client.JsonAsync<GetContactInformationResponse>("/getContactInformation", null, request, cancellationToken);
    }
}
