/*
 * Reads Azure Resource Manager data for discovery: each Get method joins a resource path and an
 * api-version into a relative URL and hands it to ExecuteAsync, or to ExecuteResponseListAsync for
 * list endpoints. ExecuteAsync picks the management host, gets a client-credentials bearer token
 * from GetBearerToken, and sends the request with RestSharp. On a 401 it retries once with a fresh
 * token, and it turns 404 and one ClassicCompute 400 into a default result. The token is cached in
 * Token and shared by every request on the instance, and it is cleared only when a request is
 * rejected as unauthorized. GetResourceGroups takes a bare subscription id; the other methods take
 * full resource ids returned by earlier calls.
 */
using AzureDiscovery.Interfaces;
using AzureDiscovery.Internals.Models;
using AzureDiscovery.Models;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AzureDiscovery.Internals
{
    internal class AzureRestClient
    {
        /// <summary>
        /// May be null when the single-argument constructor is used, which is why every call site
        /// uses "?.".
        /// </summary>
        private ILogger Logger { get; }

        /// <summary>
        /// Management host used when neither UseGCCHighURLs nor ManagementBaseUrl changes it; it is
        /// also the token "resource" in the non-GCC case.
        /// </summary>
        private const string DefaultBaseUrl = "https://management.azure.com";
        /// <summary>
        /// Management host selected by UseGCCHighURLs, both for requests and for the token
        /// resource.
        /// </summary>
        private const string GCCBaseUrl = "https://management.usgovcloudapi.net";

        /// <summary>
        /// Cached bearer token shared by all requests of this instance; null until the first
        /// request and again after a 401 clears it.
        /// </summary>
        private AzureBearerTokenModel Token { get; set; }
        /// <summary>
        /// Guards the token fetch so that concurrent first requests issue a single token request
        /// rather than one each.
        /// </summary>
        private readonly object _tokenLock = new object();

        private readonly AzureConfigModel _config;

        /// <summary>
        /// Rejects a config whose ClientId, ClientSecret or TenantId is null, empty or whitespace,
        /// throwing ArgumentNullException with the property name even when the value is only blank.
        /// </summary>
        internal AzureRestClient(AzureConfigModel config, ILogger logger)
		{
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (string.IsNullOrWhiteSpace(config.ClientId)) throw new ArgumentNullException(nameof(config.ClientId));
            if (string.IsNullOrWhiteSpace(config.ClientSecret)) throw new ArgumentNullException(nameof(config.ClientSecret));
            if (string.IsNullOrWhiteSpace(config.TenantId)) throw new ArgumentNullException(nameof(config.TenantId));
            _config = config;
            Logger = logger;
        }

        /// <summary>
        /// Same validation, but without logging.
        /// </summary>
        internal AzureRestClient(AzureConfigModel config) : this(config, null)
        {
        }


        /// <summary>
        /// Returns the subscriptions the credentials can see, or null when ExecuteAsync returns
        /// default (for example on 404); the log then shows an empty count.
        /// </summary>
        internal async Task<IList<SubscriptionModel>> GetSubscriptions(CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<SubscriptionModel>("subscriptions?api-version=2020-01-01",
                cancellationToken);
            Logger?.Debug($"Found {result?.Count} subscriptions for tenant");
            return result;
        }

        /// <summary>
        /// subscriptionId is a bare id placed after "subscriptions/", unlike the per-group methods
        /// below, which take a full resource group id.
        /// </summary>
        internal async Task<IList<ResourceGroupModel>> GetResourceGroups(string subscriptionId,
            CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<ResourceGroupModel>(
                $"subscriptions/{subscriptionId}/resourcegroups?api-version=2020-06-01", cancellationToken);
            Logger?.Debug($"Found {result?.Count} resource groups in subscription {subscriptionId}.");
            return result;
        }

        /// <summary>
        /// resourceGroupId must be the full resource path, because it forms the start of the
        /// relative URL.
        /// </summary>
        internal async Task<IList<VirtualMachineModel>> GetVirtualMachines(string resourceGroupId,
            CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<VirtualMachineModel>(
                $"{resourceGroupId}/providers/Microsoft.Compute/virtualMachines?api-version=2020-06-01",
                cancellationToken);
            Logger?.Debug($"Found {result?.Count} virtual machines in resource group {resourceGroupId}.");
            return result;
        }

        internal async Task<IList<LoadBalancerModel>> GetLoadBalancers(string resourceGroupId,
            CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<LoadBalancerModel>(
                $"{resourceGroupId}/providers/Microsoft.Network/loadBalancers?api-version=2020-06-01",
                cancellationToken);
            Logger?.Debug($"Found {result?.Count} load balancers in resource group {resourceGroupId}.");
            return result;
        }

        internal async Task<IList<SqlServerModel>> GetSqlInstances(string resourceGroupId,
            CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<SqlServerModel>(
                $"{resourceGroupId}/providers/Microsoft.Sql/servers?api-version=2020-08-01-preview", cancellationToken);
            Logger?.Debug($"Found {result?.Count} SQL instances in resource group {resourceGroupId}.");
            return result;
        }

        /// <summary>
        /// Classic cloud services; when the tenant forbids the ClassicCompute namespace,
        /// ExecuteAsync's 400 branch makes this return null instead of throwing.
        /// </summary>
        internal async Task<IList<CloudServiceModel>> GetCloudServices(string resourceGroupId,
            CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<CloudServiceModel>(
                $"{resourceGroupId}/providers/Microsoft.ClassicCompute/domainNames?api-version=2016-04-01",
                cancellationToken);
            Logger?.Debug($"Found {result?.Count} cloud services in resource group {resourceGroupId}.");
            return result;
        }

        /// <summary>
        /// cloudServiceId is the full id of a cloud service from GetCloudServices; slots are listed
        /// under it.
        /// </summary>
        internal async Task<IList<SlotModel>> GetCloudServiceSlots(string cloudServiceId,
            CancellationToken cancellationToken)
        {
            var result =
                await ExecuteResponseListAsync<SlotModel>($"{cloudServiceId}/slots?api-version=2016-04-01",
                    cancellationToken);
            Logger?.Debug($"Found {result?.Count} slots in cloud service {cloudServiceId}.");
            return result;
        }

        /// <summary>
        /// slotId is the full id of a slot from GetCloudServiceSlots.
        /// </summary>
        internal async Task<IList<RoleModel>> GetCloudServiceRoles(string slotId, CancellationToken cancellationToken)
        {
            var result =
                await ExecuteResponseListAsync<RoleModel>($"{slotId}/roles?api-version=2016-04-01", cancellationToken);
            Logger?.Debug($"Found {result?.Count} roles in cloud service slot {slotId}.");
            return result;
        }

        /// <summary>
        /// The $expand asks for each ip configuration's public IP address object inline, so one
        /// request returns the public addresses along with the interface.
        /// </summary>
        internal async Task<NetworkInterface> GetNetworkInterface(string networkInterfaceId, CancellationToken cancellationToken)
        {
            return await ExecuteAsync<NetworkInterface>($"{networkInterfaceId}?api-version=2020-06-01&$expand=ipConfigurations/publicIPAddress",
                cancellationToken);
        }

        /// <summary>
        /// Lists the sizes available to the given virtual machine, not only the size it currently
        /// uses.
        /// </summary>
        internal async Task<IList<VmSizeModel>> GetSizeOfVirtualMachine(string virtualMachineId, CancellationToken cancellationToken)
        {
            return await ExecuteResponseListAsync<VmSizeModel>($"{virtualMachineId}/vmSizes?api-version=2018-10-01",
                cancellationToken);
        }

        /// <summary>
        /// Fetches the VM's instance view, a single object rather than a "value" list, so it goes
        /// straight through ExecuteAsync.
        /// </summary>
        internal async Task<InstanceViewModel> GetVirtualMachineStatus(string virtualMachineId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<InstanceViewModel>($"{virtualMachineId}/InstanceView?api-version=2018-10-01",
                cancellationToken);
            return result;
        }

        internal async Task<IList<HostGroupModel>> GetHostGroups(string resourceGroupId, CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<HostGroupModel>(
                $"{resourceGroupId}/providers/Microsoft.Compute/hostGroups?api-version=2020-06-01", cancellationToken);
            Logger?.Debug($"Found {result?.Count} host groups in resource group {resourceGroupId}.");
            return result;
        }

        /// <summary>
        /// Hosts are parsed only into BaseAzureModel, so only the base fields are kept.
        /// </summary>
        internal async Task<IList<BaseAzureModel>> GetHosts(string hostGroupId, CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<BaseAzureModel>($"{hostGroupId}/hosts?api-version=2020-12-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// Single Active Directory administrator object of a SQL server; a 404 yields null rather
        /// than an exception.
        /// </summary>
        internal async Task<AdministratorModel> GetAdministrators(string serverId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<AdministratorModel>($"{serverId}/administrators/activedirectory?api-version=2014-04-01",
                cancellationToken);
            return result;
        }

        public async Task<IList<RestorePointModel>> GetRestorePoints(string dbId, CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<RestorePointModel>($"{dbId}/restorePoints?api-version=2014-04-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// Returns the cached token or fetches one synchronously. The login host is the public or
        /// GCC host, overridden by LoginBaseUrl when set; the requested resource is DefaultBaseUrl
        /// or GCCBaseUrl even when ManagementBaseUrl overrides the request host.
        /// </summary>
        private AzureBearerTokenModel GetBearerToken()
        {
            var loginBaseUrl = "https://login.microsoftonline.com";
            var baseUrl = DefaultBaseUrl;
            if (_config.UseGCCHighURLs)
            {
                loginBaseUrl = "https://login.microsoftonline.us";
                baseUrl = GCCBaseUrl;
            }
            loginBaseUrl = _config.LoginBaseUrl ?? loginBaseUrl;

            // Fast path without the lock once a token is cached.
            if (Token != null)
                return Token;

            var clientId = _config.ClientId;
            var secret = _config.ClientSecret;

            lock (_tokenLock)
            {
                // Checked again inside the lock because another thread may have stored a token
                // while this one waited.
                if (Token != null)
                    return Token;
                // Cut(6) keeps only the first six characters of the tenant and client ids in the
                // log.
                Logger?.Debug($"Getting token for tenant id {_config.TenantId.Cut(6)} and client id {_config.ClientId.Cut(6)} from {loginBaseUrl}");
                var tokenUrl = loginBaseUrl + "/" + _config.TenantId + "/oauth2/token";
                var client = new RestClient(tokenUrl);
                var request = new RestRequest(new Uri(tokenUrl), Method.Post);
                request.AddHeader("content-type", "application/x-www-form-urlencoded");
                request.AddHeader("accept", "application/json");
                // Form-encoded client-credentials body: the client id and secret are escaped,
                // while the resource URL is inserted as is.
                var body = "grant_type=client_credentials&client_id=" + Uri.EscapeDataString(clientId) + "&resource=" + baseUrl +
                           "&client_secret=" + Uri.EscapeDataString(secret);
                request.AddParameter("application/x-www-form-urlencoded", body, ParameterType.RequestBody);
                var response = client.Execute<AzureBearerTokenModel>(request);

                // Any non-200 status throws after logging; Token stays null, so the next request
                // tries to fetch a token again.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    var exceptionMessage =
                        $"Failed to obtain token for tenant id {_config.TenantId.Cut(6)}. StatusCode:{response.StatusCode}; Response: {response.Content}";
                    Logger?.Info(exceptionMessage);
                    throw new Exception(exceptionMessage);
                }
                // The token's expiry is not checked anywhere; it is replaced only when
                // ExecuteAsync receives a 401 and clears it.
                Token = response.Data;
                return Token;
            }
        }

        /// <summary>
        /// elasticPoolId is a full resource id; only the base fields are parsed.
        /// </summary>
        public async Task<BaseAzureModel> GetElasticPool(string elasticPoolId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<BaseAzureModel>($"{elasticPoolId}?api-version=2017-10-01-preview",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// serverId is the full id of a SQL server from GetSqlInstances.
        /// </summary>
        public async Task<IList<DatabaseModel>> GetDatabases(string serverId, CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<DatabaseModel>($"{serverId}/databases?api-version=2017-10-01-preview",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// Despite the name, this fetches whatever resource inboundNatRuleId points at and parses
        /// its base fields.
        /// </summary>
        public async Task<BaseAzureModel> GetLoadBalancerInboundNatRulesElasticPool(string inboundNatRuleId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<BaseAzureModel>($"{inboundNatRuleId}?api-version=2018-07-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// ruleId is a full load-balancing-rule id; only the base fields are parsed.
        /// </summary>
        public async Task<BaseAzureModel> GetLoadBalancingRules(string ruleId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<BaseAzureModel>($"{ruleId}?api-version=2018-07-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// ipId is the full id of a public IP address resource.
        /// </summary>
        public async Task<PublicIpAddress> GetLoadBalancerIp(string ipId, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<PublicIpAddress>($"{ipId}?api-version=2018-07-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// Lists web sites (app services) in a resource group, where resourceGroupId is again the
        /// full path.
        /// </summary>
        public async Task<IList<AppServiceModel>> GetAppService(string resourceGroupId, CancellationToken cancellationToken)
        {
            var result = await ExecuteResponseListAsync<AppServiceModel>(
                $"{resourceGroupId}/providers/Microsoft.Web/sites?api-version=2018-02-01",
                cancellationToken);
            return result;
        }

        /// <summary>
        /// Unwraps list endpoints: the body {"value":[a,b]} becomes a two-item list. Only the
        /// "value" array is mapped, and a default result from ExecuteAsync (404 or the
        /// ClassicCompute 400) comes back as null, not as an empty list.
        /// </summary>
        private async Task<IList<T>> ExecuteResponseListAsync<T>(string urlPath, CancellationToken cancellationToken)
        {
            var result = await ExecuteAsync<ResponseListModel<T>>(urlPath, cancellationToken);

            return result?.List;
        }

        /// <summary>
        /// Single-object counterpart that unwraps a "value" property into its Item.
        /// </summary>
        private async Task<T> ExecuteResponseAsync<T>(string urlPath, CancellationToken cancellationToken) where T : class
        {
            var result = await ExecuteAsync<ResponseModel<T>>(urlPath, cancellationToken);

            return result?.Item;
        }

        /// <summary>
        /// Sends one authenticated request. The host is ManagementBaseUrl if set, otherwise the GCC
        /// host when UseGCCHighURLs is set, otherwise the default host. Returns the deserialized
        /// body on 200 and default(T) on 404 or the ClassicCompute 400, and throws on anything
        /// else.
        /// </summary>
        private async Task<T> ExecuteAsync<T>(string urlPath, CancellationToken cancellationToken, Method method = Method.Get)
        {
            string BaseUrl = DefaultBaseUrl;

            if (_config.UseGCCHighURLs)
            {
                BaseUrl = GCCBaseUrl;
            }
            BaseUrl = _config.ManagementBaseUrl ?? BaseUrl;

            Logger?.Debug($"Requesting {urlPath} for tenant id {_config.TenantId.Cut(6)}.");
            // Cancellation is checked before the token fetch, since GetBearerToken is synchronous
            // and does not observe the token.
            cancellationToken.ThrowIfCancellationRequested();

            var token = GetBearerToken();
            var client = new RestClient(BaseUrl);
            var request = new RestRequest(urlPath, method);
            request.AddHeader("authorization", "Bearer " + token.AccessToken);
            request.AddHeader("accept", "application/json");

            var response = await client.ExecuteAsync<T>(request, cancellationToken);
            // Exactly one retry: clearing Token forces GetBearerToken to request a new token, and
            // the second response is used whatever its status, so a repeated 401 reaches the throw
            // at the end.
            if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Logger?.Info(
                    $"Unauthorized status for tenant id {_config.TenantId.Cut(6)} and client id {_config.ClientId.Cut(6)}. Attempting to get new token.");
                Token = null;
                token = GetBearerToken();
                // A new request is built so that it carries only the new token's authorization
                // header.
                request = new RestRequest(urlPath, method);
                request.AddHeader("authorization", "Bearer " + token.AccessToken);
                request.AddHeader("content-type", "application/json");
                request.AddHeader("accept", "application/json");
                response = await client.ExecuteAsync<T>(request, cancellationToken);
            }

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
                return response.Data;
            // A missing resource is logged as a warning and returned as null/default, so callers
            // must null-check instead of catching.
            if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                Logger?.Warn($"Not found data by endpoint {urlPath} for tenant id {_config.TenantId.Cut(6)}");
                return default(T);
            }
            // Matches the exact ClassicCompute refusal text with an ordinal, case-sensitive
            // Contains; any other 400 falls through to the throw.
            if (response.StatusCode == System.Net.HttpStatusCode.BadRequest && response.Content.Contains("The operation is not permitted for namespace 'Microsoft.ClassicCompute'"))
            {
                Logger?.Info($"Can not recieve a new cloud service by endpoint {urlPath} using namespace 'Microsoft.ClassicCompute' for tenant id {_config.TenantId.Cut(6)}");
                return default(T);
            }
            // Every other status, including 403, 5xx or a second 401, is logged as an error and
            // thrown as a plain Exception containing the status and the response body.
            var message =
                $"Failed to retrieve data by endpoint {urlPath} for tenant id {_config.TenantId.Cut(6)}. StatusCode:{response.StatusCode}; Response: {response.Content}";
            Logger?.Error(message);

            throw new Exception(message);
        }
    }
}
