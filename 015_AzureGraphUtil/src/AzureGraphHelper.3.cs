/*
 * Reads directory roles and the members of a role from Graph. GetDirectoryRoleMembersAsync builds
 * on GetDirectoryRoleMembersSdkAsync: it takes the member objects that method returns and turns
 * each member's Id into a User through GetUserSdkAsync, one awaited call at a time. Each method
 * catches its own exceptions, logs them, and returns whatever list it has built, so failures show
 * up as empty or shorter lists rather than as exceptions.
 */
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper
    {
        public async Task<List<DirectoryRole>> GetDirectoryRolesSdkAsync()
        {
            List<DirectoryRole> rValue = new List<DirectoryRole>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                DirectoryRoleCollectionResponse? directoryRoles = await graphClient!.DirectoryRoles.GetAsync().ConfigureAwait(false);
                rValue.AddRange(directoryRoles!.Value!);
            }
            catch (Exception ex)
            {
                this.LogError("GetDirectoryRoles", ex, "Unable to obtain Directory Roles");
            }

            return rValue;
        }

        public async Task<List<DirectoryObject>> GetDirectoryRoleMembersSdkAsync(string roleId)
        {
            List<DirectoryObject> rValue = new List<DirectoryObject>();
           
            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);

                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);

                // roleId goes into the request path unchanged. Members come back typed as
                // DirectoryObject, and only the first response page is read.
                DirectoryObjectCollectionResponse? directoryRoleMembers = await graphClient!.DirectoryRoles[roleId].Members.GetAsync().ConfigureAwait(false);
                rValue.AddRange(directoryRoleMembers!.Value!);

                this.LogSuccess($"Unable to obtain {{0}} Directories Role Members");
            }
            catch (Exception ex)
            {
                this.LogError($"GetDirectoryRoleMembers[{roleId}]", ex, $"Unable to obtain {{0}} Directories Role Members");
            }

            return rValue;
        }

        public async Task<List<User>> GetDirectoryRoleMembersAsync(string roleId)
        {
            List<User> rValue = new List<User>();

            try
            {
                // A failure inside GetDirectoryRoleMembersSdkAsync is logged there and produces an
                // empty list, so the loop then runs zero times.
                List<DirectoryObject> users = await GetDirectoryRoleMembersSdkAsync(roleId).ConfigureAwait(false);
                foreach(DirectoryObject user in users)
                {
                    // Each member adds one awaited GetUserSdkAsync call, so a role with 3 members
                    // leads to 3 lookups after the member request. If one lookup throws, the loop
                    // stops, and the users already added are still returned.
                    rValue.Add(await this.GetUserSdkAsync(user.Id!).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                this.LogError($"GetDirectoryRoleMembers[{roleId}]", ex);
            }

            return rValue;


        }
    }
}
