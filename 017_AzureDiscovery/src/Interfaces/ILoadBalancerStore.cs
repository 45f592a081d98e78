/*
 * Sink for arrays of load balancer models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface ILoadBalancerStore
    {
        void Store(LoadBalancerModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
