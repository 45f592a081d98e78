/*
 * Discovers Azure resources for one tenant's credentials and passes them to a store for each kind
 * of entity. RunDiscovery lists the tenant's subscriptions. For each subscription it lists the
 * resource groups and starts five concurrent collection tasks, one each for VMs, load balancers,
 * SQL servers, cloud services and app services. Each task walks the groups, stamps every entity
 * with the tenant key, its subscription and resource-group context and a parent link, then pushes
 * it to the matching store. Stores get Store calls followed by OnStoreFinished. OnCancel notifies
 * each non-null store and cancels the one token that all REST calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AzureDiscovery.Interfaces;
using AzureDiscovery.Internals;
using AzureDiscovery.Models;

namespace AzureDiscovery
{
    /// <summary>
    /// Only the subscription and resource group stores are mandatory. The other five stores may be
    /// null, and a null one turns off collection for that resource kind.
    /// </summary>
    public class AzureDiscoveryService
    {
        private readonly ISubscriptionStore _subscriptionStore;
        private readonly IResourceGroupStore _resourceGroupStore;
        private readonly IVirtualMachineStore _virtualMachineStore;
        private readonly ILoadBalancerStore _loadBalancerStore;
        private readonly ISqlServerStore _sqlServerStore;
        private readonly ICloudServiceStore _cloudServiceStore;
        private readonly IAppServiceStore _appServiceStore;

        
        /// <summary>
        /// One token source serves the whole life of the instance. Nothing here resets it, so after
        /// OnCancel any later RunDiscovery on the same instance passes an already cancelled token
        /// to its REST calls.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource
           = new CancellationTokenSource();

        /// <summary>
        /// The logger is optional: every log call below uses ?., so a null logger just turns
        /// logging off. Null subscription or resource group stores throw here because RunDiscovery
        /// calls them without a null check.
        /// </summary>
        public AzureDiscoveryService(
            ILogger logger,
            ISubscriptionStore subscriptionStore,
            IResourceGroupStore resourceGroupStore,
            IVirtualMachineStore virtualMachineStore,
            ILoadBalancerStore loadBalancerStore,
            ISqlServerStore sqlServerStore,
            ICloudServiceStore cloudServiceStore,
            IAppServiceStore appServiceStore)
        {
            Logger = logger;
            _subscriptionStore = subscriptionStore ?? throw new ArgumentNullException(nameof(subscriptionStore));
            _resourceGroupStore = resourceGroupStore ?? throw new ArgumentNullException(nameof(resourceGroupStore));
            _virtualMachineStore = virtualMachineStore;
            _loadBalancerStore = loadBalancerStore;
            _sqlServerStore = sqlServerStore;
            _cloudServiceStore = cloudServiceStore;
            _appServiceStore = appServiceStore;
        }

        /// <summary>
        /// Overload without a logger; it delegates with a null logger, so all logging is skipped.
        /// </summary>
        public AzureDiscoveryService(
            ISubscriptionStore subscriptionStore,
            IResourceGroupStore resourceGroupStore,
            IVirtualMachineStore virtualMachineStore,
            ILoadBalancerStore loadBalancerStore,
            ISqlServerStore sqlServerStore,
            ICloudServiceStore cloudServiceStore,
            IAppServiceStore appServiceStore) : this(null,
            subscriptionStore,
            resourceGroupStore,
            virtualMachineStore,
            loadBalancerStore,
            sqlServerStore,
            cloudServiceStore,
            appServiceStore)
        {
        }

        private ILogger Logger { get; }

        /// <summary>
        /// Builds the tenant key stamped on every discovered entity: the tenant id with hyphens
        /// removed and lowercased, followed by the text of the client id's
        /// GetDeterministicHashCode. For example, TenantId "AB12-CD34" gives "ab12cd34" followed by
        /// that hash text. Blank or whitespace values are rejected with ArgumentNullException as
        /// well as null ones. ClientSecret is not checked, so the key depends only on tenant and
        /// client.
        /// </summary>
        public string GenerateUniqueKey(AzureConfigModel config)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (string.IsNullOrWhiteSpace(config.ClientId))
                throw new ArgumentNullException(nameof(config.ClientId));
            if (string.IsNullOrWhiteSpace(config.TenantId))
                throw new ArgumentNullException(nameof(config.TenantId));

            var key = config.TenantId.Replace("-", "").ToLowerInvariant();
            // The raw client id never appears in the key, only its hash text. Two clients of the
            // same tenant therefore get different keys whenever their hashes differ.
            key += $"{config.ClientId.GetDeterministicHashCode()}";
            return key;
        }

        /// <summary>
        /// Runs one full discovery synchronously, blocking on each async REST call with
        /// GetAwaiter().GetResult(). That call rethrows the original exception rather than an
        /// AggregateException. Unlike GenerateUniqueKey it also requires ClientSecret, which the
        /// REST client receives with the rest of the config.
        /// </summary>
        public void RunDiscovery(AzureConfigModel config)
        {
            if (config == null) throw new ArgumentNullException(nameof(config));
            if (string.IsNullOrWhiteSpace(config.ClientId))
                throw new ArgumentNullException(nameof(config.ClientId));
            if (string.IsNullOrWhiteSpace(config.ClientSecret))
                throw new ArgumentNullException(nameof(config.ClientSecret));
            if (string.IsNullOrWhiteSpace(config.TenantId))
                throw new ArgumentNullException(nameof(config.TenantId));

            // This single client instance is shared by every subscription and by every concurrent
            // collection task started below.
            var azureClient = new AzureRestClient(config, Logger);
            var uniqueKey = GenerateUniqueKey(config);

            try
            {
                Logger?.Info($"Azure Discovery has started for TenantId {config.TenantId.Cut(6)}");

                var subscriptions = azureClient.GetSubscriptions(_cancellationTokenSource.Token).GetAwaiter().GetResult();
                // With no subscriptions the subscription store still gets OnStoreFinished, while
                // the resource group store and the five resource stores get no calls at all.
                if (subscriptions.IsNullOrEmpty())
                {
                    Logger?.Debug($"Subscriptions were not found for TenantId {config.TenantId.Cut(6)}");
                    _subscriptionStore.OnStoreFinished();
                    return;
                }

                // Each subscription gets its Id copied from SubscriptionId and gets the tenant
                // key. The collection tasks later read sub.UniqueKey, and resource groups use
                // sub.Id as their parent id, so this stamping must run before either.
                subscriptions.ForEach(x =>
                {
                    x.UniqueKey = uniqueKey;
                    x.Id = x.SubscriptionId;
                    x.EntityType = AzureEntityType.Subscription;
                });

                // All subscriptions are stored in one batch, and that store is finished before any
                // resource group is fetched.
                _subscriptionStore.Store(subscriptions.ToArray());
                _subscriptionStore.OnStoreFinished();

                var tasks = new List<Task>();

                // Subscriptions are handled one at a time, and listing resource groups blocks. The
                // five tasks started for one subscription keep running while the next
                // subscription's groups are listed, so collection for several subscriptions can
                // overlap.
                foreach (var sub in subscriptions)
                {
                    Logger?.Debug("Azure Discovery started for SubscriptionId " + sub.SubscriptionId);

                    var resourceGroups = azureClient.GetResourceGroups(sub.SubscriptionId, _cancellationTokenSource.Token)
                        .GetAwaiter().GetResult();
                    // A subscription with no resource groups starts no tasks, so the resource
                    // stores get no OnStoreFinished call for it.
                    if (resourceGroups.IsNullOrEmpty())
                    {
                        Logger?.Debug("ResourceGroups were not found for SubscriptionId " + sub.SubscriptionId);
                        continue;
                    }

                    resourceGroups.ForEach(x =>
                    {
                        x.UniqueKey = uniqueKey;
                        x.SubscriptionId = sub.SubscriptionId;
                        x.EntityType = AzureEntityType.ResourceGroup;
                        x.ParentObjectInfo = new AzureEntityModel
                        {
                            EntityType = AzureEntityType.Subscription,
                            Id = sub.Id
                        };
                    });

                    // The resource group store gets a Store and OnStoreFinished pair for each
                    // subscription. With three subscriptions that have groups, it is finished
                    // three times.
                    _resourceGroupStore.Store(resourceGroups.ToArray());
                    _resourceGroupStore.OnStoreFinished();

                    // Each Process method runs synchronously up to its first await and then
                    // continues asynchronously; a null store makes it return an already completed
                    // task. Each non-null resource store therefore gets one OnStoreFinished per
                    // subscription that has resource groups, and these calls can come from tasks
                    // of different subscriptions at overlapping times.
                    tasks.Add(ProcessVMs(resourceGroups, azureClient, sub, _cancellationTokenSource.Token));
                    tasks.Add(ProcessLoadBalancers(resourceGroups, azureClient, sub, _cancellationTokenSource.Token));
                    tasks.Add(ProcessSqlServers(resourceGroups, azureClient, sub, _cancellationTokenSource.Token));
                    tasks.Add(ProcessCloudServices(resourceGroups, azureClient, sub, _cancellationTokenSource.Token));
                    tasks.Add(ProcessAppServices(resourceGroups, azureClient, sub, _cancellationTokenSource.Token));
                }

                // Waits for every task of every subscription. Failures inside a single resource
                // group are already caught within the tasks, so a fault here comes from code
                // outside those try blocks.
                Task.WhenAll(tasks).GetAwaiter().GetResult();

                Logger?.Info($"Azure Discovery has finished for TenantId {config.TenantId.Cut(6)}");
            }
            catch (Exception e)
            {
                // A failure in subscription or resource group listing, or one escaping a task, is
                // logged once and rethrown with throw, which keeps its original stack trace.
                Logger?.Error($"Azure Discovery has failed for TenantId {config.TenantId.Cut(6)}", e);
                throw;
            }
        }

        /// <summary>
        /// Notifies each non-null store first and only then cancels the shared token, so the stores
        /// hear of the cancellation before in-flight REST calls observe the token.
        /// </summary>
        public void OnCancel()
        {
            _subscriptionStore?.OnCancel();
            _resourceGroupStore?.OnCancel();
            _virtualMachineStore?.OnCancel();
            _loadBalancerStore?.OnCancel();
            _sqlServerStore?.OnCancel();
            _cloudServiceStore?.OnCancel();
            _appServiceStore?.OnCancel();

            _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Collects virtual machines one resource group at a time for a single subscription. A
        /// failure in one group is logged and the loop moves on to the next group. OnStoreFinished
        /// runs after the loop whether or not any group failed, but is skipped when the store is
        /// null. An OperationCanceledException from the cancelled token is caught and logged here
        /// like any other error.
        /// </summary>
        private async Task ProcessVMs(IList<ResourceGroupModel> resourceGroups, AzureRestClient azureClient,
            SubscriptionModel sub, CancellationToken cancellationToken)
        {
            if (_virtualMachineStore == null)
                return;

            Logger?.Debug("Process VMs for SubscriptionId " + sub.SubscriptionId);

            foreach (var resourceGroup in resourceGroups)
            {
                try
                {
                    // Unlike the other Process methods, this one creates a fresh collector for
                    // every resource group.
                    var complexObjectsCollector = new AzureComplexEntityCollectorService(azureClient);
                    var vms = await complexObjectsCollector.CollectVms(resourceGroup.Id, cancellationToken);
                    if (vms.IsNullOrEmpty()) continue;

                    // Each VM gets the subscription's tenant key, id and display name plus its
                    // resource group's id and name, with a parent link pointing at the resource
                    // group by id.
                    vms.ForEach(x =>
                    {
                        x.UniqueKey = sub.UniqueKey;
                        x.SubscriptionId = sub.SubscriptionId;
                        x.SubscriptionDisplayName = sub.DisplayName;
                        x.ResourceGroupId = resourceGroup.Id;
                        x.ResourceGroupName = resourceGroup.Name;
                        x.EntityType = AzureEntityType.VirtualMachine;
                        x.ParentObjectInfo = new AzureEntityModel
                        {
                            EntityType = AzureEntityType.ResourceGroup,
                            Id = resourceGroup.Id
                        };
                    });

                    // Stores are called once per resource group, so the store may get many Store
                    // calls before its single OnStoreFinished.
                    _virtualMachineStore.Store(vms.ToArray());
                }
                catch (Exception e)
                {
                    Logger?.Error($"Error processing vms for SubscriptionId {sub.SubscriptionId} resource group {resourceGroup.Id}", e);
                }
            }
            _virtualMachineStore.OnStoreFinished();
        }

        /// <summary>
        /// Uses the same loop, error handling and finishing order as ProcessVMs, but one collector
        /// serves the whole subscription.
        /// </summary>
        private async Task ProcessLoadBalancers(IList<ResourceGroupModel> resourceGroups,
            AzureRestClient azureClient, SubscriptionModel sub, CancellationToken cancellationToken)
        {
            if (_loadBalancerStore == null)
                return;

            Logger?.Debug("Process LoadBalancers for SubscriptionId " + sub.SubscriptionId);

            var complexObjectsCollector = new AzureComplexEntityCollectorService(azureClient);
            foreach (var resourceGroup in resourceGroups)
            {
                try
                {
                    var loadBalancers = await complexObjectsCollector.CollectLoadBalancers(resourceGroup.Id, cancellationToken);
                    if (loadBalancers.IsNullOrEmpty()) continue;

                    loadBalancers.ForEach(x =>
                    {
                        x.UniqueKey = sub.UniqueKey;
                        x.SubscriptionId = sub.SubscriptionId;
                        x.SubscriptionDisplayName = sub.DisplayName;
                        x.ResourceGroupId = resourceGroup.Id;
                        x.ResourceGroupName = resourceGroup.Name;
                        x.EntityType = AzureEntityType.LoadBalancer;
                        x.ParentObjectInfo = new AzureEntityModel
                        {
                            EntityType = AzureEntityType.ResourceGroup,
                            Id = resourceGroup.Id
                        };
                    });

                    _loadBalancerStore.Store(loadBalancers.ToArray());
                }
                catch (Exception e)
                {
                    Logger?.Error($"Error processing load balancers for SubscriptionId {sub.SubscriptionId} resource group {resourceGroup.Id}", e);
                }
            }
            _loadBalancerStore.OnStoreFinished();
        }

        /// <summary>
        /// Uses the same loop as ProcessVMs, but each server also carries its databases. These are
        /// stamped inside the server's lambda, so their parent id is the server's own Id.
        /// </summary>
        private async Task ProcessSqlServers(IList<ResourceGroupModel> resourceGroups, AzureRestClient azureClient,
            SubscriptionModel sub, CancellationToken cancellationToken)
        {
            if (_sqlServerStore == null)
                return;

            Logger?.Debug("Process SqlServers for SubscriptionId " + sub.SubscriptionId);

            var complexObjectsCollector = new AzureComplexEntityCollectorService(azureClient);
            foreach (var resourceGroup in resourceGroups)
            {
                try
                {
                    var sqlServers = await complexObjectsCollector.CollectSqlServers(resourceGroup.Id, cancellationToken);
                    if (sqlServers.IsNullOrEmpty()) continue;

                    sqlServers.ForEach(x =>
                    {
                        x.UniqueKey = sub.UniqueKey;
                        x.SubscriptionId = sub.SubscriptionId;
                        x.SubscriptionDisplayName = sub.DisplayName;
                        x.ResourceGroupId = resourceGroup.Id;
                        x.ResourceGroupName = resourceGroup.Name;
                        x.EntityType = AzureEntityType.SqlServer;
                        x.ParentObjectInfo = new AzureEntityModel
                        {
                            EntityType = AzureEntityType.ResourceGroup,
                            Id = resourceGroup.Id
                        };
                        // This return leaves only the lambda for the current server, so servers
                        // without databases are still stored. Databases get the tenant key but no
                        // subscription or resource group fields, because DatabaseModel has none.
                        if (x.Databases.IsNullOrEmpty()) return;
                        x.Databases.ForEach(db =>
                        {
                            db.UniqueKey = sub.UniqueKey;
                            db.EntityType = AzureEntityType.Database;
                            db.ParentObjectInfo = new AzureEntityModel
                            {
                                EntityType = AzureEntityType.SqlServer,
                                Id = x.Id
                            };
                        });
                    });

                    _sqlServerStore.Store(sqlServers.ToArray());
                }
                catch (Exception e)
                {
                    Logger?.Error($"Error processing sql servers for SubscriptionId {sub.SubscriptionId} resource group {resourceGroup.Id}", e);
                }
            }
            _sqlServerStore.OnStoreFinished();
        }

        /// <summary>
        /// Stamps a three-level tree: each cloud service is linked to its resource group, each slot
        /// to its cloud service, and each role to its slot.
        /// </summary>
        private async Task ProcessCloudServices(IList<ResourceGroupModel> resourceGroups, AzureRestClient azureClient,
            SubscriptionModel sub, CancellationToken cancellationToken)
        {
            if (_cloudServiceStore == null)
                return;

            Logger?.Debug("Process CloudServices for SubscriptionId " + sub.SubscriptionId);

            var complexObjectsCollector = new AzureComplexEntityCollectorService(azureClient);
            foreach (var resourceGroup in resourceGroups)
            {
                try
                {
                    var cloudServices = await complexObjectsCollector.CollectCloudServices(resourceGroup.Id, cancellationToken);
                    if (cloudServices.IsNullOrEmpty()) continue;

                    cloudServices.ForEach(x =>
                        {
                            x.UniqueKey = sub.UniqueKey;
                            x.SubscriptionId = sub.SubscriptionId;
                            x.SubscriptionDisplayName = sub.DisplayName;
                            x.ResourceGroupId = resourceGroup.Id;
                            x.ResourceGroupName = resourceGroup.Name;
                            x.EntityType = AzureEntityType.CloudService;
                            x.ParentObjectInfo = new AzureEntityModel
                            {
                                EntityType = AzureEntityType.ResourceGroup,
                                Id = resourceGroup.Id
                            };
                            // Each return exits only the lambda for the current item, so a service
                            // with no slots, or a slot with no roles, is still stored along with
                            // its parents.
                            if (x.Slots.IsNullOrEmpty()) return;
                            x.Slots.ForEach(s =>
                            {
                                s.UniqueKey = sub.UniqueKey;
                                s.EntityType = AzureEntityType.Slot;
                                s.ParentObjectInfo = new AzureEntityModel
                                {
                                    EntityType = AzureEntityType.CloudService,
                                    Id = x.Id
                                };
                                if (s.Roles.IsNullOrEmpty()) return;
                                s.Roles.ForEach(r =>
                                {
                                    r.UniqueKey = sub.UniqueKey;
                                    r.EntityType = AzureEntityType.Role;
                                    r.ParentObjectInfo = new AzureEntityModel
                                    {
                                        EntityType = AzureEntityType.Slot,
                                        Id = s.Id
                                    };
                                });
                            });
                        });

                    // Slots and roles are not stored on their own; they reach the store nested
                    // inside their cloud service.
                    _cloudServiceStore.Store(cloudServices.ToArray());
                }
                catch (Exception e)
                {
                    Logger?.Error($"Error processing CloudServices for SubscriptionId {sub.SubscriptionId} resource group {resourceGroup.Id}", e);
                }
            }
            _cloudServiceStore.OnStoreFinished();
        }

        /// <summary>
        /// Follows the same per-group pattern as ProcessLoadBalancers; app services have no nested
        /// entities to stamp.
        /// </summary>
        private async Task ProcessAppServices(IList<ResourceGroupModel> resourceGroups, AzureRestClient azureClient, SubscriptionModel sub, CancellationToken cancellationToken)
        {
            if (_appServiceStore == null)
                return;

            Logger?.Debug("Process AppServices for SubscriptionId " + sub.SubscriptionId);

            var complexObjectsCollector = new AzureComplexEntityCollectorService(azureClient);
            foreach (var resourceGroup in resourceGroups)
            {
                try
                {
                    var appServices = await complexObjectsCollector.CollectAppServices(resourceGroup.Id, cancellationToken);
                    if (appServices.IsNullOrEmpty()) continue;

                    appServices.ForEach(x =>
                    {
                        x.UniqueKey = sub.UniqueKey;
                        x.SubscriptionId = sub.SubscriptionId;
                        x.SubscriptionDisplayName = sub.DisplayName;
                        x.ResourceGroupId = resourceGroup.Id;
                        x.ResourceGroupName = resourceGroup.Name;
                        x.EntityType = AzureEntityType.AppService;
                        x.ParentObjectInfo = new AzureEntityModel
                        {
                            EntityType = AzureEntityType.ResourceGroup,
                            Id = resourceGroup.Id,
                        };
                    });

                    _appServiceStore.Store(appServices.ToArray());
                }
                catch (Exception e)
                {
                    Logger?.Error($"Error processing app services for SubscriptionId {sub.SubscriptionId} resource group {resourceGroup.Id}", e);
                }
            }
            _appServiceStore.OnStoreFinished();
        }
    }
}
