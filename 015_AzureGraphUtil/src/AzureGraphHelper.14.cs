/*
 * Collects Microsoft Graph data for a SharePoint site or a Microsoft 365 group and stores each
 * result. Each method first posts a progress message through staff.eh, then awaits one SDK fetch
 * from staff.eh, then hands the result to staff.slh.SaveObject with a label and usually an owning
 * id. Every call shares the staff object's transaction, in-memory store and reusable string
 * builder. Team channel queries go one level deeper and launch a tab query for every channel they
 * return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using System.Threading.Tasks;

namespace AzureGraphUtil
{
    public partial class AzureGraphHelper : IDisposable
    {
        /// <summary>
        /// The list is saved under the siteId argument, not an id read from the site object, so
        /// callers must pass the matching id.
        /// </summary>
        private async Task QueryListItemsAsync(StaffSite staff, Site site, string siteId)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Site List for {site.DisplayName}", staff.sbReusedClearAtStart);
            var lists = await staff.eh.GetSiteListsSdkAsync(siteId).ConfigureAwait(false);
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, lists, "Site List", siteId);
        }
        
        private async Task QueryGroupNotebooksAsync(StaffGroup staff, Group group, string processedMsg)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Notebooks for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var notebooks = await staff.eh.GetGroupNotebooksSdkAsync(group.Id).ConfigureAwait(false);
            // An empty notebook collection is not saved at all. When notebooks are saved, no
            // owning id is passed, unlike the other group results here.
            if (notebooks.Count > 0)
            {
                staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, notebooks, "Group Notebooks");
            }
        }

        private async Task QueryGroupDrivesAsync(StaffGroup staff, Group group, string processedMsg)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Drives for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var drives = await staff.eh.GetGroupDrivesSdkAsync(group.Id).ConfigureAwait(false);
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, drives, "Group Drives", group.Id);
        }

        private async Task QueryGroupMembersAsync(StaffGroup staff, Group group, string processedMsg)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Members for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var members = await staff.eh.GetGroupMembersSdkAsync(group).ConfigureAwait(false);
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, members, "Group Members", group.Id);
        }

        private async Task QueryGroupOwnersAsync(StaffGroup staff, Group group, string processedMsg)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Owners for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var owners = await staff.eh.GetGroupOwnersSdkAsync(group).ConfigureAwait(false);
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, owners, "Group Owners", group.Id);
        }

        /// <summary>
        /// Channels are saved before any tab query starts, so stored tabs can always refer to a
        /// channel already recorded.
        /// </summary>
        private async Task QueryGroupTeamChannelsAsync(StaffGroup staff, Group group, string processedMsg)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Team Channels for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var teamChannels = await staff.eh.GetTeamsChannelsSdkAsync(group.Id).ConfigureAwait(false);
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, teamChannels, "Group Team Channels", group.Id);

            // If cancellation has been requested by now, the channels stay saved but no tab
            // queries are started for them.
            if (staff.ct.IsCancellationRequested) { return; }
            // ToList starts one tab query per channel immediately, so the queries run at the same
            // time rather than one after another. With no channels, WhenAll completes at once.
            var tasks = teamChannels.Select(teamChannel => QueryGroupTeamChannelTabsAsync(staff, group, processedMsg, teamChannel)).ToList();
            await Task.WhenAll(tasks);
        }
        
        private async Task QueryGroupTeamChannelTabsAsync(StaffGroup staff, Group group, string processedMsg, Channel teamChannel)
        {
            staff.eh.UpdateCollectionStatus(staff.transaction, staff.progress, staff.slh, staff.memdb, $"Retrieving Group Team Channel Tabs for {group.DisplayName}{processedMsg}", staff.sbReusedClearAtStart);
            var teamChannelTabs = await staff.eh.GetTeamsChannelTabsSdkAsync(group.Id, teamChannel.Id).ConfigureAwait(false);
            // Tabs are keyed by the channel id rather than the group id, so each channel's tabs
            // are stored apart from the other channels of the same group.
            staff.slh.SaveObject(staff.transaction, staff.sbReusedClearAtStart, staff.memdb, teamChannelTabs, "Group Team Channel Tabs", teamChannel.Id);
        }
    }
}
