/*
 * Sink for arrays of cloud service models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface ICloudServiceStore
    {
        void Store(CloudServiceModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
