/*
 * Collects per-user Microsoft Graph data (manager, direct reports, group and team memberships,
 * owned and registered devices, notebooks and drives) and stores each result through slh under a
 * label keyed by the user's id. Each method in j follows the same three steps: it posts a status
 * message through UpdateCollectionStatus, awaits one SDK fetch, and then saves the result in the
 * shared transaction and memdb. All of these are reached through the ev.eq.ej.ei chain. Every j
 * method swallows any exception, so a failed fetch or save ends only that method and its caller
 * never sees the error. UserTeams also records the ids of the user's joined teams in
 * ev.joinedTeamsIds, and k fetches and saves the tabs of one channel of the team named by
 * userTeamId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using GraphUser = Microsoft.Graph.Models.User;
using GraphGroup = Microsoft.Graph.Models.Group;
using GraphTeam = Microsoft.Graph.Models.Team;
using GraphChannel = Microsoft.Graph.Models.Channel;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper : IDisposable
    {
        private sealed partial class j
        {
            /// <summary>
            /// Unlike the other methods, this saves a single object rather than a list, under the
            /// label "Manager" and keyed by user.Id.
            /// </summary>
            internal async Task _Manager()
            {
                try
                {
                    // The status text is the step name plus user.DisplayName and processedMsg; in
                    // C# concatenation a null DisplayName becomes an empty string, so it does not
                    // throw here.
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Manager for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    GraphUser manager = await ev.eq.ej.ei.eh.GetUserManagerSdkAsync(user.Id).ConfigureAwait(false);
                    // A null manager result means nothing is written, so no "Manager" record
                    // exists for that user.
                    if (manager != null)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (object)manager, "Manager", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task _DirectReports()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Direct Reports for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<GraphUser> directReports = await ev.eq.ej.ei.eh.GetUserDirectReportsSdkAsync(user.Id).ConfigureAwait(false);
                    // Both a null list and an empty list are skipped, so no empty "Direct Report"
                    // save is ever made.
                    if (directReports != null && directReports.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)directReports, "Direct Report", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task _MemberGroups()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Groups for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<GraphGroup> groups = await ev.eq.ej.ei.eh.GetGroupsByUserMembershipSdkAsync(user.Id).ConfigureAwait(false);
                    // Groups are saved as a list under "User Group" with user.Id as the key, the
                    // same pattern used for direct reports.
                    if (groups != null && groups.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)groups, "User Group", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task UserTeams()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Teams for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<GraphTeam> teams = await ev.eq.ej.ei.eh.GetTeamsByUserMembershipSdkAsync(user.Id).ConfigureAwait(false);
                    if (teams != null && teams.Count > 0)
                    {
                        // The save happens before the ids are recorded, so if SaveObject throws,
                        // none of this user's team ids reach ev.joinedTeamsIds.
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)teams, "User Team", user.Id, (string)null);
                        // ev.joinedTeamsIds is reached through the shared ev object, and the lock
                        // keeps these Adds from interleaving with other code that locks the same
                        // collection.
                        lock (ev.joinedTeamsIds)
                        {
                            foreach (GraphTeam team in teams)
                                ev.joinedTeamsIds.Add(team.Id);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            internal async Task _OwnedDevices()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Devices for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<Microsoft.Graph.Models.Device> devices = await ev.eq.ej.ei.eh.GetUserOwnedDevicesSdkAsync(user.Id).ConfigureAwait(false);
                    // Owned devices and registered devices come from separate fetches and are
                    // saved under different labels, "User Device" and "User Registered Device".
                    if (devices != null && devices.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)devices, "User Device", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task _RegisteredDevices()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Registered Devices for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<Microsoft.Graph.Models.Device> devices = await ev.eq.ej.ei.eh.GetUserRegisteredDevicesSdkAsync(user.Id).ConfigureAwait(false);
                    if (devices != null && devices.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)devices, "User Registered Device", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task _UserNotebooks()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Notebooks for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<Microsoft.Graph.Models.Notebook> notebooks = await ev.eq.ej.ei.eh.GetUserNotebooksSdkAsync(user.Id).ConfigureAwait(false);
                    // Unlike the methods above, there is no null check here; a null list throws on
                    // Count, the catch absorbs it, and nothing is saved.
                    if (notebooks.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)notebooks, "User Notebooks", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }

            internal async Task _UserDrives()
            {
                try
                {
                    ev.eq.ej.ei.eh.UpdateCollectionStatus(ev.eq.transaction, ev.eq.ej.ei.progress, ev.eq.ej.ei.slh, ev.eq.ej.ei.memdb, "Retrieving User Drives for " + user.DisplayName + processedMsg, ev.eq.ej.sbReusedClearAtStart);
                    List<Microsoft.Graph.Models.Drive> drives = await ev.eq.ej.ei.eh.GetUserDrivesSdkAsync(user.Id).ConfigureAwait(false);
                    // A null drives list takes the same path as a null notebooks list: it throws
                    // on Count, the catch absorbs it, and nothing is saved.
                    if (drives.Count > 0)
                        ev.eq.ej.ei.slh.SaveObject(ev.eq.transaction, ev.eq.ej.sbReusedClearAtStart, ev.eq.ej.ei.memdb, (IEnumerable<object>)drives, "User Drives", user.Id, (string)null);
                }
                catch (Exception)
                {
                }
            }
        }

        private sealed partial class k
        {
            /// <summary>
            /// The team id is used both in the status text and as the team argument of the tab
            /// fetch, so it must be set before _ChannelTabs runs.
            /// </summary>
            public string userTeamId;
            /// <summary>
            /// fg supplies the transaction and the ej chain that lead to the status, fetch and save
            /// helpers.
            /// </summary>
            public h fg;

            public k()
            {
            }

            /// <summary>
            /// This method has no try/catch, so any fetch or save exception propagates to whoever
            /// awaits it.
            /// </summary>
            internal async Task _ChannelTabs(GraphChannel teamChannel)
            {
                fg.ej.ei.eh.UpdateCollectionStatus(fg.transaction, fg.ej.ei.progress, fg.ej.ei.slh, fg.ej.ei.memdb, "Retrieving User Team Channel Tabs for team id " + userTeamId, fg.ej.sbReusedClearAtStart);
                List<Microsoft.Graph.Models.TeamsTab> tabs = await fg.ej.ei.eh.GetTeamsChannelTabsSdkAsync(userTeamId, teamChannel.Id).ConfigureAwait(false);
                // Tabs are keyed by teamChannel.Id rather than by a user id, and the list is
                // passed to SaveObject whatever its size.
                fg.ej.ei.slh.SaveObject(fg.transaction, fg.ej.sbReusedClearAtStart, fg.ej.ei.memdb, (IEnumerable<object>)tabs, "User Team Channel Tabs", teamChannel.Id, (string)null);
            }
        }
    }
}
