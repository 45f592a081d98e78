/*
 * Fills in Azure resource models for one resource group with details that need follow-up REST
 * calls. Each Collect method fetches a top-level list through the shared AzureRestClient, then
 * loops over it and awaits further calls one at a time. It writes their results back onto the same
 * model objects and returns that list, so callers get the mutated instances rather than copies.
 * The client field is the only state the methods share. CollectAppServices is the exception: it
 * returns the fetched list without enrichment.
 */
using AzureDiscovery.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AzureDiscovery.Internals
{
    /// <summary>
    /// Holds no per-call state, so any Collect method can be called in any order with the one
    /// client it was built with.
    /// </summary>
    internal class AzureComplexEntityCollectorService
    {
        /// <summary>
        /// Every REST call in the class goes through this client.
        /// </summary>
        private readonly AzureRestClient _azureClient;
        public AzureComplexEntityCollectorService(AzureRestClient azureClient)
        {
            try
            {
                _azureClient = azureClient;
            }
            catch
            {
                throw new ArgumentNullException(nameof(azureClient));
            }

        }

        /// <summary>
        /// Enriches each VM in turn with public IP, host group and host names, status text, an OS
        /// offer fallback, and vCPU/RAM strings. It issues several awaited calls per VM, so the
        /// total time grows with the number of VMs, network interfaces and host groups.
        /// </summary>
        internal async Task<IList<VirtualMachineModel>> CollectVms(string resourceGroupId, CancellationToken cancellationToken)
        {
            IList<VirtualMachineModel> virtualMachines = await _azureClient.GetVirtualMachines(resourceGroupId, cancellationToken);

            // When the fetch yields nothing, the result is returned as received, so a null list
            // stays null.
            if (virtualMachines.IsNullOrEmpty())
                return virtualMachines;

            foreach (VirtualMachineModel virtualMachine in virtualMachines)
            {
                NetworkInterface networkInterface = null;
                NetworkInterface networkInterfaceIdWithInterface = null;

                if (virtualMachine.VirtualMachineProperties?.NetworkProfile != null)
                {
                    if (!virtualMachine.VirtualMachineProperties.NetworkProfile.NetworkInterfaces.IsNullOrEmpty())
                    {
                        foreach (var networkInterfaceId in virtualMachine.VirtualMachineProperties.NetworkProfile.NetworkInterfaces)
                        {
                            // Each listed interface is fetched by its id; PublicIpAddress is
                            // overwritten per interface, so the last interface with properties
                            // decides the final value.
                            networkInterface = await _azureClient.GetNetworkInterface(networkInterfaceId.Id, cancellationToken);
                            networkInterfaceIdWithInterface = networkInterface;

                            if (networkInterfaceIdWithInterface?.NetworkInterfaceProperties != null)
                            {
                                // Takes the first IP configuration's public address string, which
                                // may be null if that configuration has no public IP, even when a
                                // later one does.
                                virtualMachine.VirtualMachineProperties.PublicIpAddress =
                                    networkInterfaceIdWithInterface.NetworkInterfaceProperties.IpConfigurations?
                                        .Select(x => x?.IpConfigurationProperties?.PublicIpAddress?.PublicIpAddressProperties?.IpAddress).FirstOrDefault();
                            }
                        }
                    }

                    // Host groups are fetched per VM for the whole resource group, so every VM
                    // with a network profile gets the same group and host text.
                    IList<HostGroupModel> rgpHostgroups = await _azureClient.GetHostGroups(resourceGroupId, cancellationToken);

                    if (rgpHostgroups.IsNotNullOrEmpty())
                    {
                        // The seed is a single space and names are joined without separators, e.g.
                        // groups "a" and "b" give " ab".
                        virtualMachine.VirtualMachineProperties.HostGroup = rgpHostgroups.Aggregate(" ", (current, g) => current + g.Name);

                        foreach (var rgpHostgroup in rgpHostgroups)
                        {
                            // Hosts are looked up for each group, and Host is reassigned each
                            // time, so only the last group that has hosts is reflected.
                            var rgpHosts = await _azureClient.GetHosts(rgpHostgroup.Id, cancellationToken);

                            if (rgpHosts.IsNotNullOrEmpty())
                            {
                                virtualMachine.VirtualMachineProperties.Host = rgpHosts.Aggregate(" ", (current, g) => current + g.Name);
                            }
                        }
                    }
                }

                // The instance view is fetched for every VM, including those without a network
                // profile.
                var vmInstanceViewStatus = await _azureClient.GetVirtualMachineStatus(virtualMachine.Id, cancellationToken);
                var statuses = vmInstanceViewStatus?.StatusVm;

                // The Count check guards the index; only the second status entry's DisplayStatus
                // is used, and with fewer than two entries Status keeps its prior value.
                if (statuses.IsNotNullOrEmpty() && statuses.Count > 1)
                {
                    virtualMachine.VirtualMachineProperties.Status = statuses[1].DisplayStatus;
                }

                // The OS name from the instance view is used as a fallback only when the image
                // reference has neither Offer nor Sku.
                if (string.IsNullOrEmpty(virtualMachine.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Offer)
                    && string.IsNullOrEmpty(virtualMachine.VirtualMachineProperties?.StorageProfile?.OperatingSystem?.Sku)
                    && !string.IsNullOrEmpty(vmInstanceViewStatus?.OsName))
                {
                    // Missing StorageProfile and OperatingSystem objects are created first so the
                    // Offer assignment below has a target.
                    if (virtualMachine.VirtualMachineProperties.StorageProfile == null)
                        virtualMachine.VirtualMachineProperties.StorageProfile = new StorageProfile();

                    if (virtualMachine.VirtualMachineProperties.StorageProfile.OperatingSystem == null)
                        virtualMachine.VirtualMachineProperties.StorageProfile.OperatingSystem = new ImageReference();

                    virtualMachine.VirtualMachineProperties.StorageProfile.OperatingSystem.Offer = vmInstanceViewStatus.OsName;
                }

                // An empty size list skips only the size step; because it is the last step, the VM
                // is still returned with everything set above.
                var vmSizes = await _azureClient.GetSizeOfVirtualMachine(virtualMachine.Id, cancellationToken);
                if (vmSizes.IsNullOrEmpty())
                    continue;

                // The available size whose Name equals the VM's configured VmSize is picked; with
                // no match Vcpu and Ram are left as they were.
                var findVmSize = vmSizes.FirstOrDefault(x => x.Name == virtualMachine.VirtualMachineProperties.HardwareProfile?.VmSize);

                if (findVmSize != null)
                {
                    // Values become display strings, e.g. 4 cores and 8192 MB give "4 vcpus" and
                    // "8192 memory (MB)".
                    virtualMachine.VirtualMachineProperties.Vcpu = findVmSize.NumberOfCores + " vcpus";
                    virtualMachine.VirtualMachineProperties.Ram = findVmSize.MemoryInMb + " memory (MB)";
                }

            }

            return virtualMachines;
        }

        /// <summary>
        /// Flattens each load balancer's child collections into name strings and resolves frontend
        /// public IPs into objects; load balancers without properties are returned untouched.
        /// </summary>
        internal async Task<IList<LoadBalancerModel>> CollectLoadBalancers(string resourceGroupId, CancellationToken cancellationToken)
        {
            IList<LoadBalancerModel> loadBalancers = await _azureClient.GetLoadBalancers(resourceGroupId, cancellationToken);
            if (loadBalancers.IsNullOrEmpty())
                return loadBalancers;

            foreach (LoadBalancerModel loadBalancer in loadBalancers)
            {
                if (loadBalancer.LoadBalancerProperties == null)
                    continue;

                if (!loadBalancer.LoadBalancerProperties.InboundNatRules.IsNullOrEmpty())
                {
                    foreach (InboundNatRuleModel inboundNatRule in loadBalancer.LoadBalancerProperties.InboundNatRules)
                    {
                        // NAT rule names are appended with no separator, unlike the probe, pool
                        // and rule names below, which each end with a period.
                        var result = await _azureClient.GetLoadBalancerInboundNatRulesElasticPool(inboundNatRule.Id, cancellationToken);
                        {
                            if (result?.Name != null)
                            {
                                loadBalancer.InboundNatRules += result.Name;
                            }
                        }
                    }
                }

                if (!loadBalancer.LoadBalancerProperties.Probes.IsNullOrEmpty())
                {
                    foreach (ProbeModel probe in loadBalancer.LoadBalancerProperties.Probes)
                    {
                        if (probe?.Name != null)
                        {
                            // Names are appended to whatever HealthProbe already holds; starting
                            // from null, probes "p1" and "p2" give "p1.p2.".
                            loadBalancer.HealthProbe += probe.Name + ".";
                        }
                    }
                }

                if (!loadBalancer.LoadBalancerProperties.BackendAddressPools.IsNullOrEmpty())
                {
                    foreach (BackendAddressPoolModel backendAddressPool in loadBalancer.LoadBalancerProperties.BackendAddressPools)
                    {
                        if (backendAddressPool?.Name != null)
                        {
                            loadBalancer.BackendAddressPools += backendAddressPool.Name + ".";
                        }
                    }
                }

                if (!loadBalancer.LoadBalancerProperties.LoadBalancingRule.IsNullOrEmpty())
                {
                    foreach (LoadBalancingRuleModel loadBalancingRule in loadBalancer.LoadBalancerProperties.LoadBalancingRule)
                    {
                        // Each rule is fetched by id, and only rules that come back with a name
                        // are recorded.
                        var result = await _azureClient.GetLoadBalancingRules(loadBalancingRule.Id, cancellationToken);
                        {
                            if (result?.Name != null)
                            {
                                loadBalancer.LoadBalancingRule += result.Name + ".";
                            }
                        }
                    }
                }

                if (!loadBalancer.LoadBalancerProperties.FrontendIpConfigurations.IsNullOrEmpty())
                {
                    // The list is created fresh only when frontend configurations exist; otherwise
                    // PublicIpAddress keeps its existing value.
                    loadBalancer.PublicIpAddress = new List<PublicIpAddress>();

                    foreach (FrontendIpConfigurationsModel frontendIpConfiguration in loadBalancer.LoadBalancerProperties.FrontendIpConfigurations)
                    {
                        if (frontendIpConfiguration.FrontendIpConfigurationsProperties?.PublicIpAddressId != null)
                        {
                            // Only frontend configurations that reference a public IP are
                            // resolved, and null results are not added.
                            var result = await _azureClient.GetLoadBalancerIp(frontendIpConfiguration.FrontendIpConfigurationsProperties.PublicIpAddressId.Id, cancellationToken);
                            {
                                if (result != null)
                                {
                                    loadBalancer.PublicIpAddress.Add(result);
                                }
                            }
                        }
                    }
                }
            }

            return loadBalancers;
        }

        /// <summary>
        /// Attaches administrators and databases to each server, then restore points and an elastic
        /// pool name to each database.
        /// </summary>
        internal async Task<IList<SqlServerModel>> CollectSqlServers(string resourceGroupId, CancellationToken cancellationToken)
        {
            IList<SqlServerModel> sqlServers = await _azureClient.GetSqlInstances(resourceGroupId, cancellationToken);
            if (sqlServers.IsNullOrEmpty())
                return sqlServers;

            foreach (SqlServerModel server in sqlServers)
            {
                // Administrators are fetched before databases, and a server with no databases
                // still keeps its administrator result.
                server.Administrator = await _azureClient.GetAdministrators(server.Id, cancellationToken);
                server.Databases = await _azureClient.GetDatabases(server.Id, cancellationToken);

                if (server.Databases.IsNullOrEmpty())
                    continue;

                foreach (DatabaseModel dataBase in server.Databases)
                {
                    // Restore points are fetched for every database, whether or not it belongs to
                    // an elastic pool.
                    dataBase.RestorePoint = await _azureClient.GetRestorePoints(dataBase.Id, cancellationToken);

                    // Only databases with an elastic pool id trigger the extra pool lookup, whose
                    // Name is copied into ElasticPoolName.
                    if (dataBase.DatabaseProperties?.ElasticPoolId != null)
                    {
                        var resultBaseAzureModel = await _azureClient.GetElasticPool(dataBase.DatabaseProperties.ElasticPoolId, cancellationToken);
                        dataBase.DatabaseProperties.ElasticPoolName = resultBaseAzureModel.Name;
                    }
                }
            }

            return sqlServers;
        }

        /// <summary>
        /// Builds a two-level tree: slots under each cloud service, then roles under each slot.
        /// </summary>
        internal async Task<IList<CloudServiceModel>> CollectCloudServices(string resourceGroupId, CancellationToken cancellationToken)
        {
            IList<CloudServiceModel> cloudServices = await _azureClient.GetCloudServices(resourceGroupId, cancellationToken);
            if (cloudServices.IsNullOrEmpty())
                return cloudServices;

            foreach (CloudServiceModel cloudService in cloudServices)
            {
                // Slots are stored even when the fetch yields nothing, and such services skip the
                // role lookup.
                cloudService.Slots = await _azureClient.GetCloudServiceSlots(cloudService.Id, cancellationToken);

                if (cloudService.Slots.IsNullOrEmpty())
                    continue;

                foreach (SlotModel slot in cloudService.Slots)
                {
                    // One roles call per slot, keyed by the slot's id.
                    slot.Roles = await _azureClient.GetCloudServiceRoles(slot.Id, cancellationToken);
                }
            }

            return cloudServices;
        }
        /// <summary>
        /// Unlike the other Collect methods, the fetched app services are passed straight through
        /// with no follow-up calls.
        /// </summary>
        internal async Task<IList<AppServiceModel>> CollectAppServices(string resourceGroupId, CancellationToken cancellationToken)
        {
            IList<AppServiceModel> appServices = await _azureClient.GetAppService(resourceGroupId, cancellationToken);
            return appServices;
        }
    }
}
