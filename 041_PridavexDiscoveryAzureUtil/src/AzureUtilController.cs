/*
 * Walks each Azure configuration: it gets a token, then reads subscriptions, their resource groups
 * and, inside each group, virtual machines, load balancers, SQL instances with their databases,
 * cloud services with slots and roles, and app services. Each item is written to the database file
 * at s3dbFullPath. The database and schema are created once before the loop. For each
 * configuration, ClearData runs with a shortened client id before anything is inserted. Failures
 * are logged and caught where they happen, so a failing configuration, subscription, group or
 * resource type does not stop the rest.
 */
using System;
using System.Collections.Generic;
using Pridavex.DiscoveryAzureUtil.Repository;
using Pridavex.DiscoveryAzureUtil.Models;
using Pridavex.DiscoveryAzureUtil.RestClient;
using Pridavex.DiscoveryAzureUtil.Helpers;
using System.Threading.Tasks;
using System.Net;

namespace Pridavex.DiscoveryAzureUtil
{
    /// <summary>
    /// Runs the discovery for the collector. Every helper and client is tied to one log file per
    /// run.
    /// </summary>
    internal class AzureUtilController
    {
        /// <summary>
        /// The field is reassigned at the start of every RunAzureDiscovery call and is kept on the
        /// instance between calls.
        /// </summary>
        private IAzureUtilRepository _azureUtilRepository;

        /// <summary>
        /// Returns a one-entry dictionary: OK when the configuration loop completes, or
        /// InternalServerError with the exception message when an exception escapes the
        /// per-configuration handling, such as a failure while creating the database or schema.
        /// </summary>
        internal async Task<Dictionary<HttpStatusCode, string>> RunAzureDiscovery(List<AzureConfig> azureConfigs, string s3dbFullPath, string pathToLogDir, string logName)
        {
            // The repository, client and data helper all get this same LogHelper, so their
            // messages go to the same log as this method's.
            var logHelper = new LogHelper(pathToLogDir, logName);
            _azureUtilRepository = new AzureUtilRepository(logHelper);
            var azureClient = new AzureClient(logHelper);
            var collectorDataHelper = new CollectorDataHelper(logHelper);

            try
            {
                // The database is created before its schema, and both happen before any
                // configuration is processed. A failure here skips every configuration and returns
                // the InternalServerError result.
                _azureUtilRepository.CreateDatabase(s3dbFullPath);
                _azureUtilRepository.CreateDataBaseSchema(s3dbFullPath);

                foreach (var config in azureConfigs)
                {
                    // This try isolates each configuration, so an exception logs and moves on to
                    // the next one.
                    try
                    {
                        // Substring(0, 9) throws when TenantId has fewer than 9 characters. The
                        // catch below logs it and skips this configuration.
                        logHelper.Log(new List<string> { $"{DateTime.Now}: Azure Discovery started. For TenantId {config.TenantId.Substring(0, 9)}" });

                        var token = await azureClient.GetAzureToken(config);
                        // A null token skips all collection for this configuration and logs a
                        // failure message instead.
                        if (token != null)
                        {
                            logHelper.Log(new List<string> { $"{DateTime.Now}: Token received." });
                            // Keeps the first half of ClientId, rounded up. A 36-character id
                            // keeps 36 - 18 = 18 characters, and a 5-character id keeps 5 - 2 = 3.
                            var cutClientId = config.ClientId.Substring(0, config.ClientId.Length - config.ClientId.Length / 2);
                            // Runs after the token succeeds and before the first insert for this
                            // configuration, with the same shortened id that every inserted record
                            // gets.
                            collectorDataHelper.ClearData(s3dbFullPath, cutClientId);

                            List<Subscription> subscriptions = null;
                            // A failed subscription request is only logged. subscriptions stays
                            // null and reaches the check below.
                            try
                            {
                                subscriptions = await azureClient.GetSubscriptions(token.AccessToken);
                            }
                            catch (Exception e)
                            {
                                logHelper.Log(new List<string> { e.ToString() });
                            }

                            // Subscriptions are iterated only when this check returns true.
                            // Otherwise the not-found message is logged. The same pattern gates
                            // every nested collection below.
                            if (_azureUtilRepository.IsListNullOrEmpty(subscriptions))
                            {
                                foreach (var sub in subscriptions)
                                {
                                    // This try isolates each subscription. An exception skips the
                                    // rest of that subscription, including its "Finished" log
                                    // line.
                                    try
                                    {
                                        // Only the first 5 characters of the subscription id's
                                        // string form are logged.
                                        logHelper.Log(new List<string> { $"{DateTime.Now}: Started collect data for subscription: {sub.SubscriptionId.ToString().Substring(0, 5)}" });
                                        // The client id is set before the insert so the stored
                                        // subscription row carries it.
                                        sub.ClientId = cutClientId;
                                        _azureUtilRepository.InsertSub(s3dbFullPath, sub);

                                        // Resource groups are requested with the subscription id.
                                        // A failure here is caught by the subscription-level
                                        // catch.
                                        var resourceGroups = await azureClient.GetResourceGroups(token.AccessToken, sub.SubscriptionId);
                                        if (_azureUtilRepository.IsListNullOrEmpty(resourceGroups))
                                        {
                                            foreach (var res in resourceGroups)
                                            {
                                                // This try isolates each resource group, so a failed
                                                // group insert skips only that group's resources.
                                                try
                                                {
                                                    res.ClientId = cutClientId;
                                                    // The group is stored before any of its resources,
                                                    // and each resource insert receives both the group
                                                    // and the subscription.
                                                    _azureUtilRepository.InsertResourceGroup(s3dbFullPath, res, sub);

                                                    // Each resource type below has its own try, so a
                                                    // failure collecting one type still lets the
                                                    // following types run for the same group.
                                                    try
                                                    {
                                                        // Virtual machines are collected by resource group
                                                        // id, using the same access token for the whole
                                                        // configuration.
                                                        var virtualMachines = await collectorDataHelper.CollectVmData(token.AccessToken, res.Id);
                                                        if (_azureUtilRepository.IsListNullOrEmpty(virtualMachines))
                                                        {
                                                            foreach (var virtualMachine in virtualMachines)
                                                            {
                                                                virtualMachine.ClientId = cutClientId;
                                                                _azureUtilRepository.InsertVms(s3dbFullPath, sub, virtualMachine, res);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            logHelper.Log(new List<string> { $"{DateTime.Now}: VirtualMachines were not Found for ResourceGroup - {res.Name}." });
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        logHelper.Log(new List<string> { e.ToString() });
                                                    }

                                                    try
                                                    {
                                                        // Load balancers follow the same pattern: collect by
                                                        // group id, tag with the shortened client id, insert
                                                        // with group and subscription, or log not found.
                                                        var loadBalancers = await collectorDataHelper.CollectLoadBalancerData(token.AccessToken, res.Id);
                                                        if (_azureUtilRepository.IsListNullOrEmpty(loadBalancers))
                                                        {
                                                            foreach (var loadBalancer in loadBalancers)
                                                            {
                                                                loadBalancer.ClientId = cutClientId;
                                                                _azureUtilRepository.InsertLb(s3dbFullPath, loadBalancer, res, sub);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            logHelper.Log(new List<string> { $"{DateTime.Now}: LoadBalancers were not Found for ResourceGroup - {res.Name}." });
                                                        }

                                                    }
                                                    catch (Exception e)
                                                    {
                                                        logHelper.Log(new List<string> { e.ToString() });
                                                    }

                                                    try
                                                    {

                                                        // Each SQL instance is inserted before its
                                                        // databases, and each database insert gets the
                                                        // instance, group and subscription.
                                                        var sqInstances = await collectorDataHelper.CollectSqlInstanceData(token.AccessToken, res.Id);

                                                        if (_azureUtilRepository.IsListNullOrEmpty(sqInstances))
                                                        {
                                                            foreach (var sqInstance in sqInstances)
                                                            {
                                                                sqInstance.ClientId = cutClientId;
                                                                _azureUtilRepository.InsertSqlInstance(s3dbFullPath, sub, sqInstance, res);

                                                                // Databases come from the instance object returned
                                                                // by collection. No separate request is made here.
                                                                if (_azureUtilRepository.IsListNullOrEmpty(sqInstance.DataBases))
                                                                {
                                                                    foreach (var dataBase in sqInstance.DataBases)
                                                                    {
                                                                        dataBase.ClientId = cutClientId;
                                                                        _azureUtilRepository.InsertDataBase(s3dbFullPath, dataBase, sub, sqInstance, res);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // A missing database list is logged per instance and
                                                                    // does not stop the remaining instances.
                                                                    logHelper.Log(new List<string> { $"{DateTime.Now}: DataBases were not Found for sqInstance - {sqInstance.Name}." });
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            logHelper.Log(new List<string> { $"{DateTime.Now}: SqInstances were not Found for ResourceGroup - {res.Name}." });
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        logHelper.Log(new List<string> { e.ToString() });
                                                    }

                                                    try
                                                    {

                                                        // Cloud services nest three levels: service, then
                                                        // slots, then roles. Each level is inserted before
                                                        // the level below it, and empty slot or role lists
                                                        // are skipped without a log message.
                                                        var cloudServices = await collectorDataHelper.CollectCloudServiceData(token.AccessToken, res.Id);

                                                        if (_azureUtilRepository.IsListNullOrEmpty(cloudServices))
                                                        {
                                                            foreach (var cloudService in cloudServices)
                                                            {
                                                                cloudService.ClientId = cutClientId;
                                                                _azureUtilRepository.InsertCloudService(s3dbFullPath, cloudService, res, sub);

                                                                if (_azureUtilRepository.IsListNullOrEmpty(cloudService.Slots))
                                                                {
                                                                    foreach (var slot in cloudService.Slots)
                                                                    {
                                                                        slot.ClientId = cutClientId;
                                                                        // Each slot insert gets its cloud service, group and
                                                                        // subscription.
                                                                        _azureUtilRepository.InsertSlotCloudService(s3dbFullPath, slot, cloudService, res, sub);

                                                                        if (_azureUtilRepository.IsListNullOrEmpty(slot.Roles))
                                                                        {
                                                                            foreach (var role in slot.Roles)
                                                                            {
                                                                                // A new empty InputEndpoint is the default, so the
                                                                                // role insert always gets an endpoint object.
                                                                                var inputEndpoint = new InputEndpoint();
                                                                                // If RoleProperties is null, the null-conditional
                                                                                // comparison is false and the default stays.
                                                                                // Otherwise only the first of several endpoints is
                                                                                // stored.
                                                                                if (role.RoleProperties?.InputEndpoints.Count > 0)
                                                                                {
                                                                                    inputEndpoint = role.RoleProperties?.InputEndpoints[0];
                                                                                }

                                                                                role.ClientId = cutClientId;
                                                                                _azureUtilRepository.InsertRoleCloudService(s3dbFullPath, role, slot, cloudService, res, sub, inputEndpoint);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            logHelper.Log(new List<string> { $"{DateTime.Now}: CloudServices were not Found for ResourceGroup - {res.Name}." });
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        logHelper.Log(new List<string> { e.ToString() });
                                                    }

                                                    try
                                                    {
                                                        // App services are the last resource type collected
                                                        // for each group.
                                                        var appServices = await collectorDataHelper.CollectAppServiceData(token.AccessToken, res.Id);
                                                        if (_azureUtilRepository.IsListNullOrEmpty(appServices))
                                                        {
                                                            foreach (var appService in appServices)
                                                            {
                                                                appService.ClientId = cutClientId;
                                                                _azureUtilRepository.InsertAppService(s3dbFullPath, appService, res, sub);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            logHelper.Log(new List<string> { $"{DateTime.Now}: AppServices were not Found for ResourceGroup - {res.Name}." });
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        logHelper.Log(new List<string> { e.ToString() });
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    logHelper.Log(new List<string> { e.ToString() });
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // This message names the configuration's ClientId
                                            // (first 5 characters), not the subscription that had
                                            // no groups.
                                            logHelper.Log(new List<string> { $"{DateTime.Now}: ResourceGroups were not Found for ClientId - {config.ClientId.Substring(0, 5)}." });
                                        }
                                        // Logged only when the subscription's work finishes
                                        // without an exception reaching the subscription-level
                                        // catch.
                                        logHelper.Log(new List<string> { $"{DateTime.Now}: Finished collect data for subscription: {sub.SubscriptionId.ToString().Substring(0, 5)}" });
                                    }
                                    catch (Exception e)
                                    {
                                        logHelper.Log(new List<string> { e.ToString() });
                                    }
                                }
                            }
                            else
                            {
                                logHelper.Log(new List<string> { $"{DateTime.Now}: Subscriptions were not Found for tenantId - {config.TenantId.Substring(0, 5)}." });
                            }
                            subscriptions = null;
                        }
                        else
                        {
                            logHelper.Log(new List<string> { $"{DateTime.Now}: Failed to get token for ClientId - ..." });
                        }
                        // Logged for each configuration that reaches this point, whether or not a
                        // token was obtained.
                        logHelper.Log(new List<string> { $"{DateTime.Now}: Azure Discovery has finished. For TenantId ..." });
                    }
                    catch (Exception e)
                    {
                        logHelper.Log(new List<string> { e.ToString() });
                    }
                }

                // OK is returned even if individual configurations, subscriptions or resources
                // failed, because those exceptions were logged and absorbed inside the loop.
                return new Dictionary<HttpStatusCode, string> { { HttpStatusCode.OK, "Azure Discovery has finished successfully." } };
            }
            catch (Exception e)
            {
                logHelper.Log(new List<string> { e.ToString() });
                // Only the exception message goes into the result. The full exception text is in
                // the log.
                return new Dictionary<HttpStatusCode, string> { { HttpStatusCode.InternalServerError, e.Message } };
            }
        }
    }
}
