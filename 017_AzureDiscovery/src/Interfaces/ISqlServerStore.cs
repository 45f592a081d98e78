/*
 * Sink for arrays of SQL server models, with separate cancel and finished callbacks.
 */
using AzureDiscovery.Models;

namespace AzureDiscovery.Interfaces
{
    public interface ISqlServerStore
    {
        void Store(SqlServerModel[] items);
        void OnCancel();
        void OnStoreFinished();
    }
}
