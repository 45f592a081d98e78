using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Microsoft.Identity.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Utility.TaskUtils;

namespace AzureGraphUtil
{
    // The whole-tenant collection: CollectDataWithResultAsync opens the reflected in-memory database and runs
    // RetrieveAndProcess, whose sections below collect users, teams, groups, roles, sites, tenant objects and reports.
    public partial class AzureGraphHelper
    {
        public async Task<CollectionResult> CollectDataWithResultAsync(IProgress<string> progress, CancellationToken ct)
        {
            var result = new CollectionResult { Status = CollectionResult.CollectionResultStatus.CONNECTION_FAILED, ErrorMessages = new List<string>() };
            if (!await IsConnectedAsync().ConfigureAwait(false))
            {
                result.ErrorMessages.AddRange(Errors);
                return result;
            }

            var slh = new SqlLiteHelper { Progress = progress };
            var memdb = slh.GetS3dbWithSchema();
            startTick = DateTime.Now.Ticks;
            await RetrieveAndProcess(slh, progress, memdb, ct).ConfigureAwait(false);

            result.MemDB = memdb;
            result.IsTokenExpiredDuringScan = IsTokenExpiredDuringScan;
            result.ErrorMessages = CollectionErrorMessages.Values.Where(e => e.Failures > 0).Select(e => e.FinalMessage).ToList();
            result.Status = ct.IsCancellationRequested ? CollectionResult.CollectionResultStatus.CANCELLED
                : result.ErrorMessages.Count > 0 ? CollectionResult.CollectionResultStatus.SUCCESS_WITHERRORS
                : CollectionResult.CollectionResultStatus.SUCCESS;
            return result;
        }

        #region Scan contexts

        private sealed class CollectionSession
        {
            internal AzureGraphHelper eh;
            internal IProgress<string> progress;
            internal SqlLiteHelper slh;
            internal SQLiteConnection memdb;
            internal AzureGraphHelper Helper => eh;
        }

        private sealed class CollectionScan
        {
            internal CollectionSession ei;
            internal StringBuilder sbReusedClearAtStart;
            internal CollectionSession Session => ei;
        }

        // One scan within its transaction.
        private sealed class h
        {
            internal CollectionScan ej;
            internal SQLiteTransaction transaction;
        }

        private sealed class UserScan
        {
            internal h eq;
            internal HashSet<string> joinedTeamsIds = new HashSet<string>();
        }

        // The per-user collectors.
        private sealed partial class j
        {
            internal UserScan ev;
            internal User user;
            internal string processedMsg;
        }

        private sealed class CollectionState
        {
            internal CollectionScan Scan;
        }

        private abstract class Staff
        {
            internal AzureGraphHelper eh;
            internal SQLiteTransaction transaction;
            internal IProgress<string> progress;
            internal SqlLiteHelper slh;
            internal SQLiteConnection memdb;
            internal StringBuilder sbReusedClearAtStart;
            internal CancellationToken ct;

            protected Staff(h scope, CancellationToken ct)
            {
                eh = scope.ej.ei.eh;
                transaction = scope.transaction;
                progress = scope.ej.ei.progress;
                slh = scope.ej.ei.slh;
                memdb = scope.ej.ei.memdb;
                sbReusedClearAtStart = scope.ej.sbReusedClearAtStart;
                this.ct = ct;
            }
        }

        private sealed class StaffGroup : Staff
        {
            internal StaffGroup(h scope, CancellationToken ct) : base(scope, ct) { }
        }

        private sealed class StaffSite : Staff
        {
            internal StaffSite(h scope, CancellationToken ct) : base(scope, ct) { }
        }

        #endregion Scan contexts

        #region Collection sections

        private void UpdateCollectionStatus(h scope, string status)
        {
            UpdateCollectionStatus(scope.transaction, scope.ej.ei.progress, scope.ej.ei.slh, scope.ej.ei.memdb, status, scope.ej.sbReusedClearAtStart);
        }

        private void SaveList<T>(h scope, List<T> list, string label, string parentId = null) where T : class
        {
            scope.ej.ei.slh.SaveObject(scope.transaction, scope.ej.sbReusedClearAtStart, scope.ej.ei.memdb, list, label, parentId);
        }

        // Each user's manager, reports, groups, teams, devices, notebooks and drives; returns the ids of the joined teams.
        private async Task<List<string>> CollectUsersDetailsAsync(h scope, List<User> users, CancellationToken ct)
        {
            var ev = new UserScan { eq = scope };
            userCount = users.Count;
            int processed = 0;
            foreach (var user in users)
            {
                if (ct.IsCancellationRequested)
                    break;
                var u = new j { ev = ev, user = user, processedMsg = $" ({++processed} of {users.Count})" };
                await Task.WhenAll(u._Manager(), u._DirectReports(), u._MemberGroups(), u.UserTeams(), u._OwnedDevices(),
                    u._RegisteredDevices(), u._UserNotebooks(), u._UserDrives()).ConfigureAwait(false);
            }
            return ev.joinedTeamsIds.ToList();
        }

        private async Task CollectTeamChannelTabsAsync(h scope, string userTeamId)
        {
            var tabs = new k { userTeamId = userTeamId, fg = scope };
            foreach (var channel in await GetTeamsChannelsSdkAsync(userTeamId).ConfigureAwait(false))
                await tabs._ChannelTabs(channel).ConfigureAwait(false);
        }

        private async Task CollectGroupsAsync(h scope, CancellationToken ct)
        {
            if (ct.IsCancellationRequested)
                return;
            UpdateCollectionStatus(scope, "Retrieving Groups");
            var groups = await GetGroupsSdkAsync().ConfigureAwait(false);
            SaveList(scope, groups, "Groups");

            var staff = new StaffGroup(scope, ct);
            int processed = 0;
            foreach (var group in groups)
            {
                if (ct.IsCancellationRequested)
                    break;
                var processedMsg = $" ({++processed} of {groups.Count})";
                var tasks = new List<Task> { QueryGroupMembersAsync(staff, group, processedMsg), QueryGroupOwnersAsync(staff, group, processedMsg),
                    QueryGroupDrivesAsync(staff, group, processedMsg), QueryGroupNotebooksAsync(staff, group, processedMsg) };
                if (group.GroupTypes?.Contains("Unified") == true)
                    tasks.Add(QueryGroupTeamChannelsAsync(staff, group, processedMsg));
                await Task.WhenAll(tasks).ConfigureAwait(false);
            }
        }

        private async Task<List<DirectoryRole>> CollectDirectoryRolesAsync(h scope)
        {
            UpdateCollectionStatus(scope, "Retrieving Directory Roles");
            var roles = await GetDirectoryRolesSdkAsync().ConfigureAwait(false);
            SaveList(scope, roles, "Directory Roles");
            return roles;
        }

        // The root site, with its lists, sub-sites, drives and default drive; returned for the per-site details.
        private async Task<List<Site>> CollectSitesAsync(h scope, CancellationToken ct)
        {
            var sites = new List<Site>();
            if (ct.IsCancellationRequested)
                return sites;
            UpdateCollectionStatus(scope, "Retrieving Sites");
            var root = await GetSiteSdkAsync("root").ConfigureAwait(false);
            if (root == null)
                return sites;
            sites.Add(root);
            SaveList(scope, sites, "Sites");

            var staff = new StaffSite(scope, ct);
            var cs = new CollectionState { Scan = scope.ej };
            foreach (var site in sites)
            {
                await Task.WhenAll(QueryListItemsAsync(staff, site, site.Id), CollectSiteSitesSdkAsync(cs, scope.transaction, site, site.Id),
                    CollectSiteDrivesSdkAsync(cs, scope.transaction, site, site.Id), CollectSiteDefaultDriveSdkAsync(cs, scope.transaction, site, site.Id)).ConfigureAwait(false);
            }
            return sites;
        }

        // Tenant-wide objects, the usage reports of every period and the collection details.
        private async Task CollectTenantAsync(h scope, CancellationToken ct)
        {
            var s = scope.ej.ei;
            async Task Collect<T>(string what, Func<Task<List<T>>> fetch) where T : class
            {
                if (ct.IsCancellationRequested)
                    return;
                UpdateCollectionStatus(scope, "Retrieving " + what);
                SaveList(scope, await fetch().ConfigureAwait(false), what);
            }

            await Collect("Devices", GetDevicesSdkAsync).ConfigureAwait(false);
            await Collect("Applications", GetApplicationsSdkAsync).ConfigureAwait(false);
            await Collect("Identity Providers", GetIdentityProvidersSdkAsync).ConfigureAwait(false);
            await Collect("Directory Audits", GetDirectoryAuditsSdkAsync).ConfigureAwait(false);
            await Collect("Sign Ins", GetSignInsSdkAsync).ConfigureAwait(false);
            await Collect("Secure Scores", GetSecureScoresSdkAsync).ConfigureAwait(false);
            await Collect("Secure Score Control Profiles", GetSecureScoreControlProfilesSdkAsync).ConfigureAwait(false);
            await Collect("Alerts V2", GetAlertsV2SdkAsync).ConfigureAwait(false);
            await Collect("Domains", GetDomainsSdkAsync).ConfigureAwait(false);
            await Collect("Organization", GetOrganizationDetailsSdkAsync).ConfigureAwait(false);
            await Collect("Contacts", GetOrganizationContactsSdkAsync).ConfigureAwait(false);
            await Collect("Subscribed Skus", GetSubscribedSkusSdkAsync).ConfigureAwait(false);
            await Collect("Contracts", GetContractsAsync).ConfigureAwait(false);
            await Collect("User Registration Details", () => GetUserRegistrationDetailsAsync(s.progress)).ConfigureAwait(false);

            var reports = new (string Name, Func<string, ReportPeriod, Task<JArray>> Get)[]
            {
                ("SharePoint Site Count", (n, p) => GetSharePointSiteCountReportAsync(n, s.progress, p)),
                ("SharePoint File Count", (n, p) => GetSharePointFileCountReportAsync(n, s.progress, p)),
                ("SharePoint Site Storage", (n, p) => GetSharePointSiteStorageReportAsync(n, s.progress, p)),
                ("SharePoint Activity User Detail", (n, p) => GetSharePointActivityUserDetailReportAsync(n, s.progress, p)),
                ("SharePoint Activity File Counts", (n, p) => GetSharePointActivityFileCountsReportAsync(n, s.progress, p)),
                ("SharePoint Activity User Counts", (n, p) => GetSharePointActivityUserCountsReportAsync(n, s.progress, p)),
                ("Teams User Activity User Counts", (n, p) => GetTeamsUserActivityUserCountsReportAsync(n, s.progress, p)),
                ("OneDrive Usage Account Detail", (n, p) => GetOneDriveUsageAccountDetailAsync(n, s.progress, p)),
                ("OneDrive Usage File Counts", (n, p) => GetOneDriveUsageFileCountsAsync(n, s.progress, p)),
                ("OneDrive Usage Storage", (n, p) => GetOneDriveUsageStorageAsync(n, s.progress, p)),
                ("Outlook Activity Summary", (n, p) => GetOutlookActivitySummaryAsync(n, s.progress, p)),
                ("Outlook Activity User Counts", (n, p) => GetOutlookActivityUserCountsAsync(n, s.progress, p)),
                ("Outlook Activity User Detail", (n, p) => GetOutlookActivityUserActivityDetailAsync(n, s.progress, p)),
                ("SharePoint Site Detail", (n, p) => GetSharePointSiteDetailReportAsync(n, s.progress)),
            };
            foreach (ReportPeriod period in Enum.GetValues(typeof(ReportPeriod)))
            {
                foreach (var report in reports)
                {
                    if (ct.IsCancellationRequested)
                        return;
                    var name = $"{report.Name} {period}";
                    UpdateCollectionStatus(scope, "Retrieving Report " + name);
                    var rows = await report.Get(name, period).ConfigureAwait(false);
                    s.slh.SaveReport(scope.transaction, s.memdb, name, rows.ToString(Formatting.None));
                }
            }

            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "Version", version);
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "StartTime", startTime.ToString("o"));
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "EndTime", DateTime.Now.ToString("o"));
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "UserCount", userCount.ToString());
            // What the report library reads back: the scan's id, its run date (UTC) and its culture.
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "Guid", Guid.NewGuid().ToString());
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "RunDateFormattedUtc", startTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
            s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "Culture", System.Globalization.CultureInfo.CurrentCulture.Name);
            foreach (var error in CollectionErrorMessages.Values.Where(e => e.Failures > 0))
                s.slh.SaveCollectionDetail(scope.transaction, s.memdb, "CollectionError", error.FinalMessage);
        }

        #endregion Collection sections

        #region Fetchers

        public async Task<List<ConversationMember>> GetAllTeamsChannelMembersSdkAsync(string teamId, string channelId)
        {
            var rValue = new List<ConversationMember>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);
                var members = await graphClient.Teams[teamId].Channels[channelId].Members.GetAsync().ConfigureAwait(false);

                var pageIterator = PageIterator<ConversationMember, ConversationMemberCollectionResponse>.CreatePageIterator(
                    graphClient, members, member =>
                    {
                        rValue.Add(member);
                        return true;
                    });
                await pageIterator.IterateAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                this.LogError($"GetAllTeamsChannelMembers[{teamId}/{channelId}]", ex, null, true);
            }

            return rValue;
        }

        // OneNote keeps a site's notebooks in its drives; Graph lists them per site.
        public async Task<List<Notebook>> GetSiteDriveNoteBooksAsync(string siteId, string driveId)
        {
            var rValue = new List<Notebook>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);
                var notebooks = await graphClient.Sites[siteId].Onenote.Notebooks.GetAsync().ConfigureAwait(false);
                rValue.AddRange(notebooks.Value);
            }
            catch (Exception ex)
            {
                this.LogError($"GetSiteDriveNoteBooks[{siteId}/{driveId}]", ex, null, true);
            }

            return rValue;
        }

        public async Task<List<Permission>> GetSitePermissionsAsync(string siteId)
        {
            var rValue = new List<Permission>();

            try
            {
                await throttler.ThrottleCheckAsync().ConfigureAwait(false);
                GraphServiceClient graphClient = await GetGraphClientAsync().ConfigureAwait(false);
                var permissions = await graphClient.Sites[siteId].Permissions.GetAsync().ConfigureAwait(false);
                rValue.AddRange(permissions.Value);
                this.LogSuccess("Unable to obtain {0} Site Permissions");
            }
            catch (Exception ex)
            {
                this.LogError($"GetSitePermissions[{siteId}]", ex, "Unable to obtain {0} Site Permissions", true);
            }

            return rValue;
        }

        #endregion Fetchers

        // Sends MSAL's sign-in requests to LoginBaseUrl (MSAL itself takes https authorities only).
        private sealed class LoginRedirectHttpClientFactory : IMsalHttpClientFactory
        {
            private readonly HttpClient client;

            public LoginRedirectHttpClientFactory(string loginBaseUrl)
            {
                client = new HttpClient(new LoginRedirectHandler(new Uri(loginBaseUrl)));
            }

            public HttpClient GetHttpClient() => client;
        }

        private sealed class LoginRedirectHandler : DelegatingHandler
        {
            private readonly Uri loginBase;

            public LoginRedirectHandler(Uri loginBase) : base(new HttpClientHandler())
            {
                this.loginBase = loginBase;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(loginBase, request.RequestUri.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
