/*
 * Wraps the Azure Resource Manager REST API for a discovery run, turning each HTTP response into
 * the model types in the Models namespace. GetAzureToken trades tenant, client id and client
 * secret for a bearer token; every other method takes that token as a string and sends one
 * authorised GET. Ids returned by one call form the path of the next: subscription to resource
 * groups, resource group to machines, balancers, servers, cloud services, sites and host groups,
 * then on to slots, roles, databases and restore points. Every call logs its status code, and any
 * non-OK or empty response becomes null.
 */
using Pridavex.DiscoveryAzureUtil.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Pridavex.DiscoveryAzureUtil.Helpers;

namespace Pridavex.DiscoveryAzureUtil.RestClient
{
    /// <summary>
    /// Holds one shared REST client that each call points at its own URL, plus the log helper and
    /// the fixed token-request values.
    /// </summary>
    internal class AzureClient
    {
        /// <summary>
        /// Not readonly, because every GET method replaces it with a new client before setting
        /// BaseUrl, so one call's base URL never carries over into the next.
        /// </summary>
        private IRestClient _restClient;
        /// <summary>
        /// Receives one status-code line per HTTP call made by this class.
        /// </summary>
        private readonly LogHelper _logHelper;
        /// <summary>
        /// Sent as the resource in the token request, so the token is issued for the same
        /// management host that all the GET methods call.
        /// </summary>
        private string _resource = "https://management.azure.com";
        /// <summary>
        /// Client-credentials flow: the app signs in with its own id and secret, with no user
        /// involved.
        /// </summary>
        private string _grantType = "client_credentials";

        /// <summary>
        /// The client built here is used by GetAzureToken until a GET method replaces it; after
        /// that GetAzureToken reuses whichever client the field holds.
        /// </summary>
        internal AzureClient(LogHelper logHelper)
        {
            _restClient = new RestSharp.RestClient();
            _logHelper = logHelper;
        }

        /// <summary>
        /// Posts a form-encoded token request to the tenant's OAuth2 endpoint and returns the
        /// parsed token, or null on any status other than 200 OK. The caller takes the access token
        /// from the result and passes it as the token argument to the other methods.
        /// </summary>
        internal async Task<AzureBearerToken> GetAzureToken(AzureConfig config)
        {
            // The tenant id is part of the path, so the token is issued by that tenant's
            // authority.
            _restClient.BaseUrl = new Uri($"https://login.microsoftonline.com/{config.TenantId}/oauth2/token");
            var request = new RestRequest(Method.POST);
            request.AddHeader("content-type", "application/x-www-form-urlencoded");
            request.AddHeader("accept", "application/json");
            // Only the secret is percent-encoded, since it may hold characters such as '+', '&' or
            // '=' that would otherwise split or change the form fields. A null secret is sent as
            // an empty value instead of throwing.
            var req = $"grant_type={_grantType}&client_id={config.ClientId}&resource={_resource}&client_secret={Uri.EscapeDataString(config.ClientSecret ?? string.Empty)}";
            // With a content type as its name and RequestBody as its type, the whole string is
            // sent as the raw request body.
            request.AddParameter("application/x-www-form-urlencoded", req, ParameterType.RequestBody);
            var response = await _restClient.ExecutePostTaskAsync(request);
            // Logged before the status check, so a failed token request still leaves a line with
            // its status code.
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetAzureToken. HttpStatusCode:{response.StatusCode}" });
            // Unlike the GET methods, the body is not checked for emptiness here; an OK response
            // is passed straight to the deserializer.
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var authObject = JsonConvert.DeserializeObject<AzureBearerToken>(response.Content);
                return authObject;
            }
            return null;
        }

        /// <summary>
        /// Lists every subscription the token can see. The response's list is returned as it is, so
        /// an empty list stays empty; null means a non-OK status or an empty body.
        /// </summary>
        internal async Task<List<Subscription>> GetSubscriptions(string token)
        {
            // A fresh client per call, so the BaseUrl set here cannot leak into or from other
            // methods that share the field.
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/subscriptions?api-version=2020-01-01");
            var request = new RestRequest(Method.GET);
            // Every GET carries the token in the standard Bearer form of the Authorization header.
            string auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetSubscriptions. HttpStatusCode:{response.StatusCode}" });
            // Both conditions must hold: an OK response with an empty body also returns null
            // instead of being deserialized.
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                // The response is read through ResponseList, whose List property holds the items
                // of the JSON response.
                var subscription = JsonConvert.DeserializeObject<ResponseList<Subscription>>(response.Content);
                return subscription?.List;
            }
            return null;
        }

        /// <summary>
        /// Lists the resource groups in one subscription. This method turns an empty list into
        /// null, so callers see null both for failure and for a subscription without groups.
        /// </summary>
        internal async Task<List<ResourceGroup>> GetResourceGroups(string token, Guid subscriptionId)
        {
            _restClient = new RestSharp.RestClient();
            // The Guid is formatted into the path in its default hyphenated form.
            _restClient.BaseUrl = new Uri($"https://management.azure.com/subscriptions/{subscriptionId}/resourcegroups?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            string auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetResourceGroups. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var resourceGroup = JsonConvert.DeserializeObject<ResponseList<ResourceGroup>>(response.Content);
                // Count 0 gives null, count 3 gives the list. If deserialization yields null, the
                // lifted comparison null > 0 is false, which also gives null.
                return resourceGroup?.List.Count > 0 ? resourceGroup.List : null;
            }
            return null;
        }

        /// <summary>
        /// Lists the virtual machines under a resource group id. An empty list is returned as it
        /// is, unlike GetResourceGroups.
        /// </summary>
        internal async Task<List<VirtualMachine>> GetVirtualMachines(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            // The id is joined to the host with a slash and followed by the compute provider's
            // collection path, so it must be the group's resource path.
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.Compute/virtualMachines?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetVirtualMachines. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var virtualMachinesResponse = JsonConvert.DeserializeObject<ResponseList<VirtualMachine>>(response.Content);
                return virtualMachinesResponse?.List;
            }
            return null;
        }

        /// <summary>
        /// Lists the load balancers in a resource group, using the network provider's collection
        /// under the given id.
        /// </summary>
        internal async Task<List<LoadBalancer>> GetLoadBalancers(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.Network/loadBalancers?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetLoadBalancers. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var loadBalancersResponseList = JsonConvert.DeserializeObject<ResponseList<LoadBalancer>>(response.Content);
                // As in GetResourceGroups, an empty list becomes null, so null here can mean
                // either a failed call or no balancers.
                return loadBalancersResponseList?.List.Count > 0 ? loadBalancersResponseList.List : null;
            }
            return null;
        }

        /// <summary>
        /// Lists the SQL servers in a resource group through the SQL provider, with a preview
        /// api-version. An empty list is returned as it is.
        /// </summary>
        internal async Task<List<SqlServer>> GetSqlInstances(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.Sql/servers?api-version=2020-08-01-preview");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetSqlInstances. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var sqlServersResponse = JsonConvert.DeserializeObject<ResponseList<SqlServer>>(response.Content);
                return sqlServersResponse?.List;
            }
            return null;
        }

        /// <summary>
        /// Lists the cloud services under the classic compute provider's domainNames collection for
        /// a resource group. An empty list becomes null.
        /// </summary>
        internal async Task<List<CloudService>> GetCloudServices(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.ClassicCompute/domainNames?api-version=2016-04-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetCloudServices. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var cloudServiceResponse = JsonConvert.DeserializeObject<ResponseList<CloudService>>(response.Content);
                return cloudServiceResponse?.List.Count > 0 ? cloudServiceResponse.List : null;
            }
            return null;
        }

        /// <summary>
        /// Lists the slots of one cloud service by adding /slots to its id, so cloudServiceId is
        /// the path of an item returned by GetCloudServices.
        /// </summary>
        internal async Task<List<Slot>> GetCloudServiceSlots(string token, string cloudServiceId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + cloudServiceId + "/slots?api-version=2016-04-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetCloudServiceSlots. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var slotsResponse = JsonConvert.DeserializeObject<ResponseList<Slot>>(response.Content);
                return slotsResponse?.List;
            }
            return null;
        }

        /// <summary>
        /// Lists the roles of one slot by adding /roles to its id. An empty list becomes null, as
        /// in GetCloudServices.
        /// </summary>
        internal async Task<List<Role>> GetCloudServiceRoles(string token, string slotId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + slotId + "/roles?api-version=2016-04-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetCloudServiceRoles. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var role = JsonConvert.DeserializeObject<ResponseList<Role>>(response.Content);
                return role?.List.Count > 0 ? role.List : null;
            }
            return null;
        }

        /// <summary>
        /// Fetches one virtual machine by its full resource id, which is the path of the request.
        /// </summary>
        internal async Task<VirtualMachine> GetVirtualMachineById(string token, string machineId)
        {
            _restClient = new RestSharp.RestClient();
            // No slash is added between host and id here, so machineId must already begin with '/'
            // for the URL to be valid.
            _restClient.BaseUrl = new Uri("https://management.azure.com" + machineId + "?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetVirtualMachineById. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                // A single resource is read through Response, and its Item property is returned in
                // place of a list.
                var virtualMachinesResponse = JsonConvert.DeserializeObject<Response<VirtualMachine>>(response.Content);
                return virtualMachinesResponse?.Item;
            }
            return null;
        }

        /// <summary>
        /// Fetches one network interface by id, with its public IP addresses inlined.
        /// </summary>
        internal async Task<NetworkInterface> GetNetworkInterfaceById(string token, string networkInterfaceId)
        {
            _restClient = new RestSharp.RestClient();
            // The $expand option asks the API to return each IP configuration's public IP address
            // object in full, so addresses come back in this one call. As in
            // GetVirtualMachineById, the id must start with '/'.
            _restClient.BaseUrl = new Uri("https://management.azure.com" + networkInterfaceId + "?api-version=2020-06-01&$expand=ipConfigurations/publicIPAddress");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetNetworkInterfaceById. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                // The body is deserialized straight into NetworkInterface, without the Response
                // wrapper used in GetVirtualMachineById.
                var networkInterface = JsonConvert.DeserializeObject<NetworkInterface>(response.Content);
                return networkInterface;
            }
            return null;
        }

        /// <summary>
        /// Lists the sizes reachable from one virtual machine by adding /vmSizes to its id. The
        /// list is returned as it is, empty included.
        /// </summary>
        internal async Task<List<VmSize>> GetSizeOfVirtualMachineByVmId(string token, string virtualMachineId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + virtualMachineId + "/vmSizes?api-version=2018-10-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetSizeOfVirtualMachineByVmId. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var vmSizeResponseList = JsonConvert.DeserializeObject<ResponseList<VmSize>>(response.Content);
                return vmSizeResponseList.List;
            }
            return null;
        }

        /// <summary>
        /// Reads the machine's instance view by adding /InstanceView to its id, and returns only
        /// the status entries from it.
        /// </summary>
        internal async Task<List<StatusVm>> GetVirtualMachineStatus(string token, string virtualMachineId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + virtualMachineId + "/InstanceView?api-version=2018-10-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetVirtualMachineStatus. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                // The instance view is a single object, not a list, so it is deserialized into
                // InstanceView and its StatusVm property is taken.
                var instanceView = JsonConvert.DeserializeObject<InstanceView>(response.Content);
                return instanceView.StatusVm;
            }
            return null;
        }

        /// <summary>
        /// Lists dedicated host groups in a resource group. Each entry is read only into BaseModel,
        /// so only the fields that type declares are kept.
        /// </summary>
        internal async Task<List<BaseModel>> GetHostGroups(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.Compute/hostGroups?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetHostGroups. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var instanceView = JsonConvert.DeserializeObject<ResponseList<BaseModel>>(response.Content);
                return instanceView?.List;
            }
            return null;
        }

        /// <summary>
        /// Lists hosts under the given host group id, each read into BaseModel like the host
        /// groups.
        /// </summary>
        internal async Task<List<BaseModel>> GetHosts(string token, string hostGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + hostGroupId + "/providers/Microsoft.Compute/hostGroups/hosts?api-version=2020-06-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetHosts. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var instanceView = JsonConvert.DeserializeObject<ResponseList<BaseModel>>(response.Content);
                return instanceView?.List;
            }
            return null;
        }

        /// <summary>
        /// Fetches the Active Directory administrator of one SQL server by adding that sub-resource
        /// to the server id. The body is one object and is returned without a wrapper.
        /// </summary>
        internal async Task<Administrator> GetAdministrators(string token, string serverId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + serverId + "/administrators/activedirectory?api-version=2014-04-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetAdministrators. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var administrator = JsonConvert.DeserializeObject<Administrator>(response.Content);
                return administrator;
            }
            return null;
        }

        /// <summary>
        /// Lists the restore points of one database by adding /restorePoints to its id. This and
        /// the later methods are public, but the class is internal, so none of them is visible
        /// outside the assembly.
        /// </summary>
        public async Task<List<RestorePoint>> GetRestorePoints(string token, string dbId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + dbId + "/restorePoints?api-version=2014-04-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetRestorePoints. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var restorePoint = JsonConvert.DeserializeObject<ResponseList<RestorePoint>>(response.Content);
                return restorePoint.List;
            }
            return null;
        }

        /// <summary>
        /// Fetches one elastic pool by its full id and keeps only the fields BaseModel declares.
        /// </summary>
        public async Task<BaseModel> GetElasticPool(string token, string elasticPoolId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + elasticPoolId + "?api-version=2017-10-01-preview");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetElasticPool. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var baseModel = JsonConvert.DeserializeObject<BaseModel>(response.Content);
                return baseModel;
            }
            return null;
        }

        /// <summary>
        /// Lists the databases of one SQL server by adding /databases to the server id, so serverId
        /// has the same form as in GetAdministrators.
        /// </summary>
        public async Task<List<DataBase>> GetDataBases(string token, string serverId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + serverId + "/databases?api-version=2017-10-01-preview");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetDataBases. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var dataBases = JsonConvert.DeserializeObject<ResponseList<DataBase>>(response.Content);
                return dataBases.List;
            }
            return null;
        }

        /// <summary>
        /// Fetches one inbound NAT rule by its full id, which is the whole request path, and reads
        /// it into BaseModel.
        /// </summary>
        public async Task<BaseModel> GetLoadBalancerInboundNatRulesElasticPool(string token, string inboundNatRuleId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + inboundNatRuleId + "?api-version=2018-07-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log(new List<string>() { $"{DateTime.Now}: GetLoadBalancerInboundNatRulesElasticPool. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var baseModel = JsonConvert.DeserializeObject<BaseModel>(response.Content);
                return baseModel;
            }
            return null;
        }

        /// <summary>
        /// Fetches one load-balancing rule by its full id, read the same way as the NAT rule.
        /// </summary>
        public async Task<BaseModel> GetLoadBalancingRules(string token, string ruleId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + ruleId + "?api-version=2018-07-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetLoadBalancingRules. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var baseModel = JsonConvert.DeserializeObject<BaseModel>(response.Content);
                return baseModel;
            }
            return null;
        }

        /// <summary>
        /// Fetches a public IP address resource by its full id, with the same api-version as the
        /// other load-balancer lookups.
        /// </summary>
        public async Task<PublicIpAddress> GetLoadBalancerIp(string token, string ipId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + ipId + "?api-version=2018-07-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetLoadBalancerIp. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                // Read through the Response wrapper, as in GetVirtualMachineById, and the wrapped
                // Item is returned.
                var baseModel = JsonConvert.DeserializeObject<Response<PublicIpAddress>>(response.Content);
                return baseModel.Item;
            }
            return null;
        }

        /// <summary>
        /// Lists the web sites under a resource group through the Web provider's sites collection.
        /// </summary>
        public async Task<List<AppService>> GetAppService(string token, string resourceGroupId)
        {
            _restClient = new RestSharp.RestClient();
            _restClient.BaseUrl = new Uri("https://management.azure.com/" + resourceGroupId + "/providers/Microsoft.Web/sites?api-version=2018-02-01");
            var request = new RestRequest(Method.GET);
            var auth = "Bearer " + token;
            request.AddHeader("authorization", auth);
            request.AddHeader("content-type", "application/json");
            request.AddHeader("accept", "application/json");
            var response = await _restClient.ExecuteGetTaskAsync(request);
            _logHelper.Log (new List<string>() { $"{DateTime.Now}: GetAppService. HttpStatusCode:{response.StatusCode}" });
            if (response.StatusCode == HttpStatusCode.OK && !String.IsNullOrEmpty(response.Content))
            {
                var appServiceResponse = JsonConvert.DeserializeObject<ResponseList<AppService>>(response.Content);
                // An empty list becomes null, as in GetResourceGroups, so callers can test this
                // result for null alone.
                return appServiceResponse.List.Count > 0 ? appServiceResponse.List : null;
            }
            return null;
        }
    }
}
