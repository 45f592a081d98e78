/*
 * Gathers Azure resource inventories for one resource group and fills in the details that each
 * listing call leaves out. Each Collect method takes a token and a resource group id and lists one
 * resource kind through AzureClient. It then walks the results and makes further AzureClient calls
 * per item, writing names, statuses, sizes and child lists back onto the same objects before
 * returning that list. Every enrichment step is guarded by the repository's IsListNullOrEmpty and
 * runs only when that call returns true. ClearData is separate from collection and hands a fixed
 * set of table names to the repository.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pridavex.DiscoveryAzureUtil.Models;
using Pridavex.DiscoveryAzureUtil.Repository;
using Pridavex.DiscoveryAzureUtil.RestClient;

namespace Pridavex.DiscoveryAzureUtil.Helpers
{
    /// <summary>
    /// Holds no per-call state, since both fields are readonly and each Collect method works only
    /// on the objects it fetches, so the methods need no particular call order.
    /// </summary>
    class CollectorDataHelper
    {
        /// <summary>
        /// Used here only for the IsListNullOrEmpty guards and for ClearTableData, and built inside
        /// the constructor rather than passed in.
        /// </summary>
        private readonly IAzureUtilRepository _azureUtilRepository;
        /// <summary>
        /// Issues every Azure request in this class and shares the LogHelper handed to the
        /// constructor.
        /// </summary>
        private readonly AzureClient _azureClient;

        public CollectorDataHelper(LogHelper logHelper)
        {
            // The repository gets its own LogHelper with an empty path and name, and LogHelper.Log
            // returns without writing whenever either is empty, so Log on this instance writes
            // nothing.
            _azureUtilRepository = new AzureUtilRepository

                (new LogHelper(string.Empty, string.Empty));

            _azureClient = new AzureClient(logHelper);
        }

        #region Virtual Machine Collector
        /// <summary>
        /// Returns the listed VMs with PublicIpAddress, Status, HostGroup, Host, Vcpu and Ram set
        /// where the follow-up calls return data; each VM costs one request per network interface
        /// plus status, host-group, per-group host and size requests.
        /// </summary>
        internal async Task<List<VirtualMachine>> CollectVmData(string token, string resourceGroupId)

        {
            var vms = await _azureClient.GetVirtualMachines(token, resourceGroupId);
            if (_azureUtilRepository.IsListNullOrEmpty(vms))
            {
                foreach (var virtualMachine in vms)
                {
                    // VirtualMachineProperties and NetworkProfile are dereferenced directly here,
                    // so every listed VM must carry both.
                    if (_azureUtilRepository.IsListNullOrEmpty(virtualMachine.VirtualMachineProperties.NetworkProfile.NetworkInterfaces))
                    {
                        foreach (var networkInterFace in virtualMachine.VirtualMachineProperties.NetworkProfile.NetworkInterfaces)
                        {
                            var network = await _azureClient.GetNetworkInterfaceById(token, networkInterFace.Id);
                            if (network?.NetworkInterfaceProperties != null)
                            {
                                // Takes the first IP configuration's public address, or null if
                                // any link in that chain is null; each interface with properties
                                // overwrites the value, so the VM keeps the last such interface's
                                // result.
                                virtualMachine.VirtualMachineProperties.PublicIpAddress = network.NetworkInterfaceProperties.IpConfigurations?.Select(x => x?.IpConfigurationProperties?.PublicIpAddress?.PublicIpAddressProperties?.IpAddress).FirstOrDefault();
                            }
                        }
                    }

                    var statusVms = await _azureClient.GetVirtualMachineStatus(token, virtualMachine.Id);
                    // Status comes from the second entry, so at least two entries are needed; with
                    // zero or one entry, Status keeps its prior value.
                    if (statusVms != null && statusVms.Count > 1)
                    {
                        virtualMachine.VirtualMachineProperties.Status = statusVms[1].DisplayStatus;
                    }

                    // Host groups are requested for the whole resource group rather than for this
                    // VM, so every VM in the loop issues the same request.
                    var hostGroups = await _azureClient.GetHostGroups(token, resourceGroupId);
                    if (_azureUtilRepository.IsListNullOrEmpty(hostGroups))
                    {
                        // Names are joined with no separator after a leading space: groups named
                        // hgA and hgB give " hgAhgB".
                        virtualMachine.VirtualMachineProperties.HostGroup = hostGroups.Aggregate(" ", (current, g) => current + g.Name);
                        foreach (var hostGroup in hostGroups)
                        {
                            var hosts = await _azureClient.GetHosts(token, hostGroup.Id);

                            if (_azureUtilRepository.IsListNullOrEmpty(hosts))
                            {
                                // Uses the same join as HostGroup, but each pass replaces Host, so
                                // the value kept comes from the last host group whose hosts pass
                                // the check.
                                virtualMachine.VirtualMachineProperties.Host = hosts.Aggregate(" ", (current, g) => current + g.Name);
                            }
                        }
                    }

                    #region VM Size
                    var vmSizes = await _azureClient.GetSizeOfVirtualMachineByVmId(token, virtualMachine.Id);
                    if (_azureUtilRepository.IsListNullOrEmpty(vmSizes))
                    {
                        // Matches the VM's configured size name against the sizes returned for
                        // that VM; if no name matches, Vcpu and Ram stay unchanged.
                        var vmSize = vmSizes.FirstOrDefault(x => x.Name == virtualMachine.VirtualMachineProperties.HardwareProfile.VmSize);
                        if (vmSize != null)
                        {
                            // Example: 4 cores and 16384 MB give "4 vcpus" and "16384 memory
                            // (MB)".
                            virtualMachine.VirtualMachineProperties.Vcpu = vmSize.NumberOfCores + " vcpus";
                            virtualMachine.VirtualMachineProperties.Ram = vmSize.MemoryInMb + " memory (MB)";
                        }
                    }
                    #endregion
                }

            }
            // This is the same list instance that GetVirtualMachines returned, modified in place.
            return vms;
        }
        #endregion


        #region Load Balancers Collector

        /// <summary>
        /// Builds display strings for NAT rules, probes, backend pools and load-balancing rules,
        /// plus a public IP list, for each load balancer; each section has its own guard, so one
        /// missing list does not skip the others.
        /// </summary>
        internal async Task<List<LoadBalancer>> CollectLoadBalancerData(string token, string resourceGroupId)
        {
            var loadBalancers = await _azureClient.GetLoadBalancers(token, resourceGroupId);

            if (_azureUtilRepository.IsListNullOrEmpty(loadBalancers))

            {
                foreach (var loadBalancer in loadBalancers)
                {
                    #region Inbound Nat Rules

                    if (_azureUtilRepository.IsListNullOrEmpty(loadBalancer.LoadBalancerProperty.InboundNatRules))

                    {
                        foreach (var inboundNatRule in loadBalancer.LoadBalancerProperty.InboundNatRules)
                        {
                            // Each NAT rule is fetched again by id, and only its Name is kept.
                            var result = await _azureClient.GetLoadBalancerInboundNatRulesElasticPool(token, inboundNatRule.Id);
                            if (result?.Name != null)
                            {
                                // NAT rule names are appended with no separator, so natA then natB
                                // give natAnatB; if the property starts null, C# string
                                // concatenation treats it as empty.
                                loadBalancer.InboundNatRules += result.Name;
                            }
                        }
                    }

                    #endregion

                    #region Probes

                    if (_azureUtilRepository.IsListNullOrEmpty(loadBalancer.LoadBalancerProperty.Probes))

                    {
                        foreach (var probe in loadBalancer.LoadBalancerProperty.Probes)
                        {
                            if (probe?.Name != null)
                            {
                                // Probe names are read from the listing itself, each followed by a
                                // dot: p1 and p2 give "p1.p2.".
                                loadBalancer.HealthProbe += probe.Name + ".";
                            }
                        }
                    }

                    #endregion

                    #region BackendAddressPools

                    if (_azureUtilRepository.IsListNullOrEmpty(loadBalancer.LoadBalancerProperty.BackendAddressPools))

                    {
                        foreach (var backendAddressPool in loadBalancer.LoadBalancerProperty.BackendAddressPools)
                        {
                            if (backendAddressPool?.Name != null)
                            {
                                // Uses the same dot-terminated join as probes, with names already
                                // present in the listing.
                                loadBalancer.BackendAddressPools += backendAddressPool.Name + ".";
                            }
                        }
                    }


                    #endregion

                    #region Load Balancing Rules

                    if (_azureUtilRepository.IsListNullOrEmpty(loadBalancer.LoadBalancerProperty.LoadBalancingRule))

                    {
                        foreach (var loadBalancingRule in loadBalancer.LoadBalancerProperty.LoadBalancingRule)
                        {
                            // Unlike probes and pools, each rule is fetched again by id before its
                            // name is appended with a trailing dot.
                            var result = await _azureClient.GetLoadBalancingRules(token, loadBalancingRule.Id);

                            if (result?.Name != null)
                            {
                                loadBalancer.LoadBalancingRule += result.Name + ".";
                            }
                        }
                    }

                    #endregion

                    #region Public Ip Address

                    if (_azureUtilRepository.IsListNullOrEmpty(loadBalancer.LoadBalancerProperty.FrontendIpConfigurations))

                    {
                        // The list is created only when this guard passes; otherwise
                        // PublicIpAddress keeps whatever it held before.
                        loadBalancer.PublicIpAddress = new List<PublicIpAddress>();
                        PublicIpAddress result = null;

                        foreach (var frontendIpConfiguration in loadBalancer.LoadBalancerProperty.FrontendIpConfigurations)
                        {
                            // Configurations without a PublicIpAddressId make no request.
                            if (frontendIpConfiguration.FrontendIpConfigurationsProperties?.PublicIpAddressId != null)
                            {
                                result = await _azureClient.GetLoadBalancerIp(token, frontendIpConfiguration.FrontendIpConfigurationsProperties.PublicIpAddressId.Id);
                            }

                            if (result != null)
                            {
                                loadBalancer.PublicIpAddress.Add(result);
                            }

                        }

                        result = null;
                    }

                    #endregion
                }

            }
            return loadBalancers;
        }
        #endregion

        #region Sql Instances Collector

        /// <summary>
        /// Attaches databases and administrators to each server and, for each database, restore
        /// points and an elastic pool name.
        /// </summary>
        internal async Task<List<SqlServer>> CollectSqlInstanceData(string token, string resourceGroupId)
        {
            var sqlServers = await _azureClient.GetSqlInstances(token, resourceGroupId);

            if (_azureUtilRepository.IsListNullOrEmpty(sqlServers))
            {
                foreach (var server in sqlServers)
                {
                    // DataBases is replaced by the fetched list, so the guard below tests the
                    // fresh result.
                    server.DataBases = await _azureClient.GetDataBases(token, server.Id);
                    if (_azureUtilRepository.IsListNullOrEmpty(server.DataBases))
                    {
                        foreach (var dataBase in server.DataBases)
                        {
                            dataBase.RestorePoint = await _azureClient.GetRestorePoints(token, dataBase.Id);

                            if (dataBase.DataBaseProperties?.ElasticPoolId != null)
                            {
                                // Only the pool's Name is copied, into ElasticPoolName.
                                var resultBaseModel = await _azureClient.GetElasticPool(token, dataBase.DataBaseProperties.ElasticPoolId);
                                dataBase.DataBaseProperties.ElasticPoolName = resultBaseModel.Name;
                            }
                        }
                    }

                    // Runs for every server, whether or not its databases passed the guard.
                    server.Administrator = await _azureClient.GetAdministrators(token, server.Id);
                }
            }
            return sqlServers;
        }

        #endregion

        #region Cloud Service Collector

        /// <summary>
        /// Fills a two-level tree, slots for each cloud service and then roles for each slot, with
        /// one request per node.
        /// </summary>
        internal async Task<List<CloudService>> CollectCloudServiceData(string token, string resourceGroupId)
        {
            var cloudServices = await _azureClient.GetCloudServices(token, resourceGroupId);

            if (_azureUtilRepository.IsListNullOrEmpty(cloudServices))
            {
                foreach (var cloudService in cloudServices)
                {
                    cloudService.Slots = await _azureClient
                        .GetCloudServiceSlots(token, cloudService.Id);
                    if (_azureUtilRepository
                        .IsListNullOrEmpty(cloudService.Slots))
                    {
                        foreach (var slot in cloudService.Slots)
                        {
                            slot.Roles = await _azureClient.GetCloudServiceRoles(token, slot.Id);
                        }
                    }
                }
            }

            return cloudServices;

        }

        #endregion

        #region App Service Collector

        /// <summary>
        /// Returns the app service list exactly as fetched, with no follow-up calls.
        /// </summary>
        internal async Task<List<AppService>> CollectAppServiceData(string token, string resourceGroupId)
            => await _azureClient.GetAppService(token, resourceGroupId);

        #endregion


        #region Clear Data

        /// <summary>
        /// Passes the storage path, ten table names and the client id to the repository in one
        /// call; which rows are removed is decided inside ClearTableData.
        /// </summary>
        internal void ClearData(string path, string clientId)
        {
            List<string> tables = new List<string>
            {
                "azureCloudService",
                "azureSlotCloudService",
                "azureRoleCloudService",
                "azureAppService",
                "azureDataBase",
                "azureSQLInstance",
                "azureLoadBalancer",
                "azureVirtualMachine",
                "azureResourceGroup",
                "azureSubscription"
            };

            _azureUtilRepository.ClearTableData(path, tables, clientId);
        }



        #endregion
    }
}
