/*
 * Contract for reading IAM data: users, groups, the password policy, SAML and OpenID Connect
 * providers, roles, managed policies, and the entities attached to a policy. Users, groups and the
 * policy have both synchronous and async forms. The rest are async only.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Amazon.IdentityManagement;
using Amazon.IdentityManagement.Model;

namespace AWSDataCollectionLib.DataClients
{
    public interface IIamDataClient
    {
        List<User> GetAllUsers();
        Task<List<User>> GetAllUsersAsync(CancellationToken token);

        List<Group> GetAllGroups();
        Task<List<Group>> GetAllGroupsAsync(CancellationToken token);

        PasswordPolicy GetPasswordPolicy();
        Task<PasswordPolicy> GetPasswordPolicyAsync(CancellationToken token);

        Task<List<SAMLProviderListEntry>> ListSAMLProvidersAsync(CancellationToken token);
        Task<List<OpenIDConnectProviderListEntry>> ListOpenIDConnectProvidersAsync
        (CancellationToken token);

        /// <summary>
        /// Takes a ManagedPolicy, which GetManagedPolicyAsync supplies, and returns the SDK
        /// response itself rather than an unpacked list.
        /// </summary>
        Task<ListEntitiesForPolicyResponse> ListEntitiesForPolicyAsync(
            ManagedPolicy policy, 
            CancellationToken token);

        Task <List<Role>>GetRolesAsync(CancellationToken token);

        Task<List<ManagedPolicy>> GetManagedPolicyAsync(CancellationToken token);
    }
}
