/*
 * Sink for arrays of virtual machine models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface IVirtualMachineStore
    {
        void Store(VirtualMachineModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
