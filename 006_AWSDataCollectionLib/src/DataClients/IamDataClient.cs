/*
 * Reads IAM groups, users, roles, attached managed policies, the account password policy, the
 * entities bound to one policy, and the SAML and OpenID Connect providers, all through an injected
 * IAM service client. Most readers come in pairs: an overload without a client passes the stored
 * client on to an overload that takes one, so the same logic can be aimed at another client. The
 * list readers follow IAM's marker paging. Each response's Marker is copied into the same request
 * object, and the call repeats until the marker comes back null, so every page's items are
 * concatenated in the order they arrive.
 */
using Amazon.IdentityManagement;
using Amazon.IdentityManagement.Model;
using Amazon.Runtime;
using Amazon.Runtime.Internal.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AWSDataCollectionLib.DataClients
{
    /// <summary>
    /// Keeps the client and credentials given at construction; no method here replaces them
    /// afterwards.
    /// </summary>
    public class IamDataClient : IIamDataClient
    {
        private IAmazonIdentityManagementService _client;
        private BasicAWSCredentials _credentials;
        public IamDataClient(IAmazonIdentityManagementService amazonIdentityManagementService, BasicAWSCredentials basicAWSCredentials)
        {
            _client = amazonIdentityManagementService;
            _credentials = basicAWSCredentials;
        }
        public List<Group> GetAllGroups()
        {
            return GetAllGroups(_client);
        }
        /// <summary>
        /// Pages through groups by reusing one request, so the marker set at the end of one pass is
        /// what the next call sends. If the first page holds 100 groups and a marker and the second
        /// holds 20 and a null marker, the loop runs twice and returns 120 groups in page order. An
        /// account with no groups still makes one call and gets an empty list.
        /// </summary>
        public List<Group> GetAllGroups(IAmazonIdentityManagementService client)
        {
            List<Group> groups = new List<Group>();
            ListGroupsRequest request = new ListGroupsRequest();
            do
            {
                var response = client.ListGroups(request);
                groups.AddRange(response.Groups);
                request.Marker = response.Marker;

            } while (request.Marker != null);
            return groups;
        }

        public async Task<List<Group>> GetAllGroupsAsync(CancellationToken token)
        {
            return await GetAllGroupsAsync(_client, token);

        }
        /// <summary>
        /// Same paging as the synchronous overload, with the token passed to every page call; if a
        /// page call throws, the pages already gathered are dropped along with the list.
        /// </summary>
        public async Task<List<Group>> GetAllGroupsAsync(IAmazonIdentityManagementService client, CancellationToken token)
        {
            List<Group> groups = new List<Group>();
            ListGroupsRequest request = new ListGroupsRequest();
            do
            {
                var response = await client.ListGroupsAsync(request, token);
                groups.AddRange(response.Groups);
                request.Marker = response.Marker;

            } while (request.Marker != null);
            return groups;
        }

        public List<User> GetAllUsers()
        {
            return GetAllUsers(_client);
        }
        /// <summary>
        /// With no access modifier this overload is private, so outside code reaches it only
        /// through the parameterless GetAllUsers.
        /// </summary>
        List<User> GetAllUsers(IAmazonIdentityManagementService client)
        {
            List<User> users = new List<User>();
            ListUsersRequest request = new ListUsersRequest();
            do
            {
                var response = client.ListUsers(request);
                users.AddRange(response.Users);
                request.Marker = response.Marker;

            } while (request.Marker != null);
            return users;
        }

        public async Task<List<User>> GetAllUsersAsync(CancellationToken token)
        {
            return await GetAllUsersAsync(_client, token);

        }
        public async Task<List<User>> GetAllUsersAsync(IAmazonIdentityManagementService client, CancellationToken token)
        {
            List<User> users = new List<User>();
            ListUsersRequest request = new ListUsersRequest();
            do
            {
                var response = await client.ListUsersAsync(request, token);
                users.AddRange(response.Users);
                request.Marker = response.Marker;

            } while (request.Marker != null);
            return users;
        }

        /// <summary>
        /// Unlike the async form, this reads the policy through the stored client only and has no
        /// overload that takes a client.
        /// </summary>
        public PasswordPolicy GetPasswordPolicy()
        {
            var res = _client.GetAccountPasswordPolicy();
            return res.PasswordPolicy;
        }
        public async Task<PasswordPolicy> GetPasswordPolicyAsync(CancellationToken token)
        {
            return await GetPasswordPolicyAsync(_client, token);

        }
        public async Task<PasswordPolicy> GetPasswordPolicyAsync(IAmazonIdentityManagementService client, CancellationToken token)
        {
            var res = await client.GetAccountPasswordPolicyAsync(token);
            return res.PasswordPolicy;
        }
        public async Task<List<Role>> GetRolesAsync(CancellationToken token)
        {
            return await GetRolesAsync(_client, token);

        }
        /// <summary>
        /// Collects every page of roles by the same marker loop as the group and user readers.
        /// </summary>
        public async Task<List<Role>> GetRolesAsync(IAmazonIdentityManagementService client, CancellationToken token)
        {
            ListRolesRequest listRolesRequest = new ListRolesRequest();  
            List<Role> roles = new List<Role>();
            do
            {
                var res = await client.ListRolesAsync(listRolesRequest,token);
                roles.AddRange(res.Roles);
                listRolesRequest.Marker = res.Marker;
            } while (listRolesRequest.Marker != null);
            return roles;
        }

        public async Task<List<ManagedPolicy>> GetManagedPolicyAsync(CancellationToken token)
        {
            return await GetManagedPolicyAsync(_client, token);

        }
        public async Task<List<ManagedPolicy>> GetManagedPolicyAsync(IAmazonIdentityManagementService client, CancellationToken token)
        {
            // OnlyAttached limits the listing to managed policies attached to at least one user,
            // group or role, so unattached policies never appear in the result.
            ListPoliciesRequest listRolesRequest = new ListPoliciesRequest() { OnlyAttached = true };
            List<ManagedPolicy> policies = new List<ManagedPolicy>();
            do
            {
                var res = await client.ListPoliciesAsync(listRolesRequest, token);
                policies.AddRange(res.Policies);
                listRolesRequest.Marker = res.Marker;
            } while (listRolesRequest.Marker != null);
            return policies;
        }
      
        /// <summary>
        /// Makes a single call with no marker loop and returns the whole response, so callers read
        /// the group, user and role lists and any marker from it themselves.
        /// </summary>
        public async Task<ListEntitiesForPolicyResponse> ListEntitiesForPolicyAsync(ManagedPolicy policy, CancellationToken token)
        {
            var req = new ListEntitiesForPolicyRequest()
            {
                PolicyArn= policy.Arn
            };
            var result = await _client.ListEntitiesForPolicyAsync(req, token);
            return result;
        }

        /// <summary>
        /// One call through the stored client; only the provider list is taken from the response.
        /// </summary>
        public async Task<List<SAMLProviderListEntry>> ListSAMLProvidersAsync(CancellationToken token)
        {
            var result = await _client.ListSAMLProvidersAsync(token);
            return result.SAMLProviderList;
        }
        /// <summary>
        /// One call with an empty request; only the provider list is returned.
        /// </summary>
        public async Task<List<OpenIDConnectProviderListEntry>> ListOpenIDConnectProvidersAsync(CancellationToken token)
        {
            var req = new ListOpenIDConnectProvidersRequest();
            var result = await _client.ListOpenIDConnectProvidersAsync(req, token);
            return result.OpenIDConnectProviderList;
        }
    }
}
