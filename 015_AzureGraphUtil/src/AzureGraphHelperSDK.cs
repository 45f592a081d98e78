/*
 * Reads directory and tenant data from Microsoft Graph through the SDK and hands each result back
 * as a filled List. Every method follows the same path: it awaits the shared throttler's check,
 * obtains a GraphServiceClient from GetGraphClientAsync, issues the request and copies the results
 * into a list it created before the try block. Where the first response holds only references, the
 * method awaits the throttler again and fetches each full object by id, so one call costs one
 * request plus one per item. Every exception is caught and passed to LogError, and the list built
 * so far is returned, so a failure shows up as a shorter or empty list rather than a thrown
 * exception. Only the groups and contracts methods follow paging; the rest read the items of the
 * first response alone.
 */
namespace AzureGraphUtil
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.Graph;
    using Microsoft.Graph.Models;
    using Utility;

    public partial class AzureGraphHelper : IDisposable
    {
        #region Users

        /// <summary>
        /// Gets the direct reports for a user, using the SDK.
        /// </summary>
        /// <param name="userId">User to obtain direct reports for.</param>
        /// <returns>A list of users that are direct reports.</returns>
        public async Task<List<User>> GetUserDirectReportsSdkAsync(string userId)
        {
            // The list is created outside the try so the catch path can still return it; users
            // added before a failure stay in the result.
            var rValue = new List<User>();

            try
            {
                // The throttle check is awaited before the client is obtained and before any
                // request is sent; the same order is used by every method here.
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // DirectReports yields DirectoryObject entries, and only each entry's Id is used
                // below to load the full user.
                var users = await gsc.Users[userId].DirectReports.GetAsync().ConfigureAwait(false);

                // Each report costs one more request and one more throttle check: with 4 direct
                // reports the method awaits the throttler 5 times and sends 5 Graph requests. Only
                // entries on the first response page are visited.
                foreach (DirectoryObject user in users.Value)
                {
                    await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                    // The full User is fetched by id, and results keep the order of the reference
                    // listing.
                    User result = await gsc.Users[user.Id].GetAsync().ConfigureAwait(false);
                    rValue.Add(result);
                }
            }
            catch (Exception ex)
            {
                // An exception from any per-user fetch ends the loop at that point, and the users
                // already fetched are returned.
                this.LogError($"GetUserDirectoReports[{userId}]", ex, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the drives a user has access to.
        /// </summary>
        /// <param name="userId">User to obtain drives for.</param>
        /// <returns>A list of drives.</returns>
        public async Task<List<Drive>> GetUserDrivesSdkAsync(string userId)
        {
            var rValue = new List<Drive>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Drives arrive as full Drive objects, so they are copied with one AddRange and no
                // per-item requests.
                var drives = await gsc.Users[userId].Drives.GetAsync().ConfigureAwait(false);
                rValue.AddRange(drives.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetUserDrives[{userId}]", ex, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the notebooks a user has access to.
        /// </summary>
        /// <param name="userId">User to obtain notebooks for.</param>
        /// <returns>A list of notebooks.</returns>
        public async Task<List<Notebook>> GetUserNotebooksSdkAsync(string userId)
        {
            var rValue = new List<Notebook>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Notebooks are reached through the user's Onenote path; only the first response
                // page is copied.
                var notebooks = await gsc.Users[userId].Onenote.Notebooks.GetAsync().ConfigureAwait(false);
                rValue.AddRange(notebooks.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetUserNotebooks[{userId}]", ex, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the groups a user is a member of.
        /// </summary>
        /// <param name="userId">User to obtain group membership for.</param>
        /// <returns>A list of groups.</returns>
        public async Task<List<Group>> GetGroupsByUserMembershipSdkAsync(string userId)
        {
            var resultGroups = new List<Group>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await this.GetGraphClientAsync().ConfigureAwait(false);

                // MemberOf can list directory objects of several kinds, not only groups, so each
                // entry is type-checked below.
                var memberOfResponse = await graphClient.Users[userId].MemberOf.GetAsync().ConfigureAwait(false);

                // A null response or a null Value skips the loop, and the method returns an empty
                // list after still logging success.
                if (memberOfResponse?.Value != null)
                {
                    foreach (var directoryObject in memberOfResponse.Value)
                    {
                        // Check if the directory object is a group
                        if (directoryObject is Microsoft.Graph.Models.Group groupRef)
                        {
                            // The throttle check sits inside the type test, so only group entries
                            // cost a request. Example: 3 memberships, 2 of them groups, give 3
                            // throttle checks and 3 requests in total, the listing plus 2
                            // Groups[id] lookups.
                            await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);

                            // Get the full group details
                            var group = await graphClient.Groups[groupRef.Id].GetAsync().ConfigureAwait(false);

                            // A null result from the per-group fetch is dropped rather than added
                            // to the list.
                            if (group != null)
                            {
                                resultGroups.Add(group);
                            }
                        }
                    }
                }

                // Reached only when the listing and every per-group fetch completed without an
                // exception.
                this.LogSuccess("Successfully retrieved user group memberships.");
            }
            catch (Exception ex)
            {
                // On failure, the groups fetched before the exception are returned.
                this.LogError($"GetGroupsByUserMembership[{userId}]", ex, "Unable to obtain {0} Users Group Memberships", false);
            }

            return resultGroups;
        }

        /// <summary>
        /// Gets the teams a user is a member of.
        /// </summary>
        /// <param name="userId">User to obtain team membership for.</param>
        /// <returns>A list of teams.</returns>
        public async Task<List<Team>> GetTeamsByUserMembershipSdkAsync(string userId)
        {
            var rValue = new List<Team>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // JoinedTeams supplies team entries whose Ids are used to load each team again
                // through Teams[id].
                var teams = await gsc.Users[userId].JoinedTeams.GetAsync().ConfigureAwait(false);

                foreach (var team in teams.Value)
                {
                    await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                    // One extra request per joined team; with 3 teams the method sends 4 requests
                    // and awaits the throttler 4 times.
                    Team result = await gsc.Teams[team.Id].GetAsync().ConfigureAwait(false);
                    rValue.Add(result);
                }

                // Logged only after every joined team was fetched.
                this.LogSuccess("Unable to obtain {0} Users Team Memberships");
            }
            catch (Exception ex)
            {
                // A failure part way through the loop returns the teams already loaded.
                this.LogError($"GetTeamsByUserMembership[{userId}]", ex, "Unable to obtain {0} Users Team Memberships", true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the channels for a team.
        /// </summary>
        /// <param name="teamId">Team to obtain channels for.</param>
        /// <returns>A list of channels.</returns>
        public async Task<List<Channel>> GetTeamsChannelsSdkAsync(string teamId)
        {
            var rValue = new List<Channel>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Channels come back as full Channel objects, so no per-item fetch follows; only
                // the first page is copied.
                var channels = await gsc.Teams[teamId].Channels.GetAsync().ConfigureAwait(false);
                rValue.AddRange(channels.Value);
                // Logged only when the channel request succeeded.
                this.LogSuccess("Unable to obtain {0} Teams Channels");
            }
            catch (Exception ex)
            {
                this.LogError($"GetTeamsChannels[{teamId}]", ex, "Unable to obtain {0} Teams Channels", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the channel tabls for a team.
        /// </summary>
        /// <param name="teamId">Team to retrieve from.</param>
        /// <param name="channelId">Channel to retrieve from.</param>
        /// <returns>A list of tabs for the team.</returns>
        public async Task<List<TeamsTab>> GetTeamsChannelTabsSdkAsync(string teamId, string channelId)
        {
            var rValue = new List<TeamsTab>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // A tab is addressed under its channel, and the channel under its team, so both
                // ids are needed to build the request path.
                var tabs = await gsc.Teams[teamId].Channels[channelId].Tabs.GetAsync().ConfigureAwait(false);
                rValue.AddRange(tabs.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetTeamsChannelTabs[{teamId},{channelId}]", ex, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the user owned devices.
        /// </summary>
        /// <param name="userId">User to retrieve from.</param>
        /// <returns>A list of owned devices.</returns>
        public async Task<List<Device>> GetUserOwnedDevicesSdkAsync(string userId)
        {
            var rValue = new List<Device>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // OwnedDevices lists directory objects; each Id is looked up through Devices[id]
                // so the list holds full Device objects.
                var devices = await gsc.Users[userId].OwnedDevices.GetAsync().ConfigureAwait(false);

                foreach (var device in devices.Value)
                {
                    await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                    // Each owned device costs one throttle check and one request, in listing
                    // order.
                    Device result = await gsc.Devices[device.Id].GetAsync().ConfigureAwait(false);
                    rValue.Add(result);
                }

                // Logged only after every owned device was fetched.
                this.LogSuccess("Unable to obtain {0} Users Owned Devices");
            }
            catch (Exception ex)
            {
                this.LogError($"GetUserOwnedDevices[{userId}]", ex, "Unable to obtain {0} Users Owned Devices", true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the user registered devices.
        /// </summary>
        /// <param name="userId">User id to obtain device for.</param>
        /// <returns>List of registered devices.</returns>
        public async Task<List<Device>> GetUserRegisteredDevicesSdkAsync(string userId)
        {
            var rValue = new List<Device>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // RegisteredDevices is handled in the same shape as owned devices: list the
                // references, then fetch each device by id.
                var devices = await gsc.Users[userId].RegisteredDevices.GetAsync().ConfigureAwait(false);

                foreach (var device in devices.Value)
                {
                    await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                    Device result = await gsc.Devices[device.Id].GetAsync().ConfigureAwait(false);
                    rValue.Add(result);
                }

                // Logged only after every registered device was fetched.
                this.LogSuccess("Unable to obtain {0} Users Registered Devices");
            }
            catch (Exception ex)
            {
                this.LogError($"GetUserRegisteredDevices[{userId}]", ex, "Unable to obtain {0} Users Registered Devices", true);
            }

            return rValue;
        }
        #endregion

        #region Groups
        /// <summary>
        /// Gets the list of groups.
        /// </summary>
        /// <returns>A list of groups.</returns>
        public async Task<List<Group>> GetGroupsSdkAsync()
        {
            var rValue = new List<Group>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // This request returns only the first page of groups; the iterator below walks the
                // remaining pages.
                var groups = await gsc.Groups.GetAsync().ConfigureAwait(false);

                // This single throttle check covers the whole iteration; the iterator requests
                // later pages itself through gsc by following each page's next link.
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                // The delegate runs once per group across all pages and adds it to rValue;
                // returning false would stop the walk early. Example: if the service returned
                // pages of 100, 250 groups would arrive on 3 pages and the delegate would run 250
                // times.
                var pageIterator = PageIterator<Group, GroupCollectionResponse>
                    .CreatePageIterator(
                        gsc,
                        groups,
                        (group) =>
                        {
                            rValue.Add(group);

                            // return true to continue the iteration
                            return true;
                        });

                // IterateAsync finishes when no next link remains or the delegate returns false;
                // if a page request throws, rValue keeps the groups from the pages already read.
                await pageIterator.IterateAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.LogError("GetGroups", ex, "Unable to obtain Groups", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the members of a group.
        /// </summary>
        /// <param name="group">Group to get member from.</param>
        /// <returns>A list of user members.</returns>
        public async Task<List<User>> GetGroupMembersSdkAsync(Group group)
        {
            var rValue = new List<User>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Members can hold directory objects of several kinds, so the loop filters them
                // before loading full users.
                var members = await gsc.Groups[group.Id].Members.GetAsync().ConfigureAwait(false);

#pragma warning disable CA1062 // Validate arguments of public methods
                foreach (DirectoryObject member in members.Value)
                {
                    // The filter compares the OData type string with an ordinal, case-sensitive
                    // Equals, unlike the CLR type test in GetGroupsByUserMembershipSdkAsync.
                    // Example: 5 members of which 3 are users cause 3 throttle checks and 3
                    // Users[id] requests; the other 2 are skipped.
                    if (member.OdataType != null && member.OdataType.Equals("#microsoft.graph.user"))
                    {
                        await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                        // Each matching member is reloaded as a full User by id.
                        User user = await gsc.Users[member.Id].GetAsync().ConfigureAwait(false);

                        rValue.Add(user);
                    }
                }

#pragma warning restore CA1062 // Validate arguments of public methods
            }
            catch (Exception ex)
            {
                // On failure, the users fetched so far are returned and the group's Id labels the
                // log entry.
                this.LogError($"GetGroupMembers[{group.Id}]", ex, null, false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the owners of a group.
        /// </summary>
        /// <param name="group">Group to get owners from.</param>
        /// <returns>A list of group owners.</returns>
        public async Task<List<User>> GetGroupOwnersSdkAsync(Group group)
        {
            var rValue = new List<User>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // The variable is named members but holds the group's owners, which are filtered
                // the same way as in GetGroupMembersSdkAsync.
                var members = await gsc.Groups[group.Id].Owners.GetAsync().ConfigureAwait(false);

#pragma warning disable CA1062 // Validate arguments of public methods
                foreach (DirectoryObject member in members.Value)
                {
                    if (member.OdataType != null && member.OdataType.Equals("#microsoft.graph.user"))
                    {
                        await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                        // Only owners whose OData type marks them as users are fetched; other
                        // owner kinds never appear in the result.
                        User user = await gsc.Users[member.Id].GetAsync().ConfigureAwait(false);

                        rValue.Add(user);
                    }
                }

                // Logged only after every user owner was fetched.
                this.LogSuccess("Unable to obtain {0} Groups Owners");
#pragma warning restore CA1062 // Validate arguments of public methods
            }
            catch (Exception ex)
            {
                this.LogError($"GetGroupOwners[{group.Id}]", ex, "Unable to obtain {0} Groups Owners", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the notebooks for a group.
        /// </summary>
        /// <param name="groupId">Group ID to retrieve.</param>
        /// <returns>A list of notebooks.</returns>
        public async Task<List<Notebook>> GetGroupNotebooksSdkAsync(string groupId)
        {
            var rValue = new List<Notebook>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Group notebooks are read through the group's Onenote path; only the first
                // response page is copied.
                var notebooks = await gsc.Groups[groupId].Onenote.Notebooks.GetAsync().ConfigureAwait(false);
                rValue.AddRange(notebooks.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetGroupNotebooks[{groupId}]", ex, null, true);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the drives associated with a group.
        /// </summary>
        /// <param name="groupId">Group ID to retrieve.</param>
        /// <returns>A list of drives.</returns>
        public async Task<List<Drive>> GetGroupDrivesSdkAsync(string groupId)
        {
            var rValue = new List<Drive>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Group drives arrive as full Drive objects and are copied in one step without
                // per-item requests.
                var drives = await gsc.Groups[groupId].Drives.GetAsync().ConfigureAwait(false);
                rValue.AddRange(drives.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetGroupDrives[{groupId}]", ex, null, true);
            }

            return rValue;
        }
        #endregion

        #region Tenant

        /// <summary>
        /// Gets the domains of a tenant.
        /// </summary>
        /// <returns>A list of domains.</returns>
        public async Task<List<Domain>> GetDomainsSdkAsync()
        {
            var rValue = new List<Domain>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Domains come back in one response, and only its first page is copied.
                var domains = await gsc.Domains.GetAsync().ConfigureAwait(false);
                rValue.AddRange(domains.Value);
            }
            catch (Exception ex)
            {
                this.LogError("GetDomains", ex, "Unable to obtain Domains", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the organization details of a tenant.
        /// </summary>
        /// <returns>Details fo the organization.</returns>
        public async Task<List<Organization>> GetOrganizationDetailsSdkAsync()
        {
            var rValue = new List<Organization>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Organization is a collection endpoint, which is why the method returns a list
                // rather than a single object.
                var organizations = await gsc.Organization.GetAsync().ConfigureAwait(false);
                rValue.AddRange(organizations.Value);
            }
            catch (Exception ex)
            {
                this.LogError("GetOrganizationDetails", ex, "Unable to obtain Organization Details", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the organization contacts of a tenant.
        /// </summary>
        /// <returns>A list of organization contacts.</returns>
        public async Task<List<OrgContact>> GetOrganizationContactsSdkAsync()
        {
            var rValue = new List<OrgContact>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Contacts here is the tenant-level collection typed as OrgContact; only the first
                // response page is copied.
                var contacts = await gsc.Contacts.GetAsync().ConfigureAwait(false);
                rValue.AddRange(contacts.Value);
            }
            catch (Exception ex)
            {
                this.LogError("GetOrganizationContacts", ex, "Unable to obtain Organization Contacts", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the subscribed skus of a tenant.
        /// </summary>
        /// <returns>A list of subscribed skus.</returns>
        public async Task<List<SubscribedSku>> GetSubscribedSkusSdkAsync()
        {
            var rValue = new List<SubscribedSku>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // Subscribed SKUs are copied from the single response without paging.
                var subscribedSkus = await gsc.SubscribedSkus.GetAsync().ConfigureAwait(false);
                rValue.AddRange(subscribedSkus.Value);
            }
            catch (Exception ex)
            {
                this.LogError("GetSubscribedSkus", ex, "Unable to obtain Subscribed SKUs", false);
            }

            return rValue;
        }

        /// <summary>
        /// Gets the tenant contracts.
        /// </summary>
        /// <returns>A list of contracts.</returns>
        public async Task<List<Contract>> GetContractsAsync()
        {
            var rValue = new List<Contract>();

            try
            {
                await this.throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient gsc = await this.GetGraphClientAsync().ConfigureAwait(false);
                // This first request returns one page of contracts; the iterator below follows the
                // rest.
                Microsoft.Graph.Models.ContractCollectionResponse contracts = await gsc.Contracts.GetAsync().ConfigureAwait(false);
                // Same paging pattern as GetGroupsSdkAsync, except that no second throttle check
                // is awaited before the iteration starts; the check before the first request is
                // the only one.
                var pageIterator = PageIterator<Contract, ContractCollectionResponse>
                    .CreatePageIterator(
                        gsc,
                        contracts,
                        (contract) =>
                        {
                            rValue.Add(contract);

                            // return true to continue the iteration
                            return true;
                        });

                // Iteration ends when no next link remains; a failure on a later page leaves the
                // contracts already gathered in rValue.
                await pageIterator.IterateAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Any failure, including one during paging, is logged under GetContracts and the
                // partial list is returned.
                this.LogError("GetContracts", ex, "Unable to obtain Contracts", false);
            }

            return rValue;
        }
        #endregion
    }
}
