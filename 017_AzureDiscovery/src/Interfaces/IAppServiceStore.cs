/*
 * Sink for arrays of app service models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface IAppServiceStore
    {
        void Store(AppServiceModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
