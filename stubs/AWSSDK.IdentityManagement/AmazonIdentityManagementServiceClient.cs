// Stand-in for the AWSSDK.IdentityManagement client (package not served): the IAM operations that 006 calls, sent to the
// IAM endpoint (Query protocol, AWS_ENDPOINT_URL_IAM / AWS_ENDPOINT_URL) and read back into the model classes.
using System.Threading;
using System.Threading.Tasks;
using Amazon.IdentityManagement.Model;
using Amazon.Runtime;
using Amazon.Runtime.StandIn;

namespace Amazon.IdentityManagement
{
    public interface IAmazonIdentityManagementService
    {
        ListGroupsResponse ListGroups(ListGroupsRequest request);
        Task<ListGroupsResponse> ListGroupsAsync(ListGroupsRequest request, CancellationToken cancellationToken = default);
        ListUsersResponse ListUsers(ListUsersRequest request);
        Task<ListUsersResponse> ListUsersAsync(ListUsersRequest request, CancellationToken cancellationToken = default);
        GetAccountPasswordPolicyResponse GetAccountPasswordPolicy();
        Task<GetAccountPasswordPolicyResponse> GetAccountPasswordPolicyAsync(CancellationToken cancellationToken = default);
        Task<ListRolesResponse> ListRolesAsync(ListRolesRequest request, CancellationToken cancellationToken = default);
        Task<ListPoliciesResponse> ListPoliciesAsync(ListPoliciesRequest request, CancellationToken cancellationToken = default);
        Task<ListEntitiesForPolicyResponse> ListEntitiesForPolicyAsync(ListEntitiesForPolicyRequest request, CancellationToken cancellationToken = default);
        Task<ListSAMLProvidersResponse> ListSAMLProvidersAsync(CancellationToken cancellationToken = default);
        Task<ListOpenIDConnectProvidersResponse> ListOpenIDConnectProvidersAsync(ListOpenIDConnectProvidersRequest request, CancellationToken cancellationToken = default);
    }

    public class AmazonIdentityManagementServiceClient : IAmazonIdentityManagementService
    {
        private const string Version = "2010-05-08";
        private readonly StandInServiceClient _client;

        public AmazonIdentityManagementServiceClient(AWSCredentials credentials)
        {
            _client = new StandInServiceClient(credentials, null, "iam", "iam", "IAM", "us-east-1");
        }

        private Task<T> Call<T>(string action, object request, CancellationToken token) where T : new() => _client.QueryAsync<T>(action, Version, request, token);

        public ListGroupsResponse ListGroups(ListGroupsRequest request) => ListGroupsAsync(request).GetAwaiter().GetResult();
        public Task<ListGroupsResponse> ListGroupsAsync(ListGroupsRequest request, CancellationToken cancellationToken = default) => Call<ListGroupsResponse>("ListGroups", request, cancellationToken);
        public ListUsersResponse ListUsers(ListUsersRequest request) => ListUsersAsync(request).GetAwaiter().GetResult();
        public Task<ListUsersResponse> ListUsersAsync(ListUsersRequest request, CancellationToken cancellationToken = default) => Call<ListUsersResponse>("ListUsers", request, cancellationToken);
        public GetAccountPasswordPolicyResponse GetAccountPasswordPolicy() => GetAccountPasswordPolicyAsync().GetAwaiter().GetResult();
        public Task<GetAccountPasswordPolicyResponse> GetAccountPasswordPolicyAsync(CancellationToken cancellationToken = default) => Call<GetAccountPasswordPolicyResponse>("GetAccountPasswordPolicy", null, cancellationToken);
        public Task<ListRolesResponse> ListRolesAsync(ListRolesRequest request, CancellationToken cancellationToken = default) => Call<ListRolesResponse>("ListRoles", request, cancellationToken);
        public Task<ListPoliciesResponse> ListPoliciesAsync(ListPoliciesRequest request, CancellationToken cancellationToken = default) => Call<ListPoliciesResponse>("ListPolicies", request, cancellationToken);
        public Task<ListEntitiesForPolicyResponse> ListEntitiesForPolicyAsync(ListEntitiesForPolicyRequest request, CancellationToken cancellationToken = default) => Call<ListEntitiesForPolicyResponse>("ListEntitiesForPolicy", request, cancellationToken);
        public Task<ListSAMLProvidersResponse> ListSAMLProvidersAsync(CancellationToken cancellationToken = default) => Call<ListSAMLProvidersResponse>("ListSAMLProviders", null, cancellationToken);
        public Task<ListOpenIDConnectProvidersResponse> ListOpenIDConnectProvidersAsync(ListOpenIDConnectProvidersRequest request, CancellationToken cancellationToken = default) => Call<ListOpenIDConnectProvidersResponse>("ListOpenIDConnectProviders", request, cancellationToken);
    }
}
