/*
 * Sink for arrays of subscription models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface ISubscriptionStore
    {
        void Store(SubscriptionModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
