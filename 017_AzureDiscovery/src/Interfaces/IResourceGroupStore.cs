/*
 * Sink for arrays of resource group models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface IResourceGroupStore
    {
        void Store(ResourceGroupModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
