/*
 * Contract for models that expose a settable string UniqueKey used to identify them.
 */
namespace AzureDiscovery.Interfaces
{
    public interface IUniqueKeyModel
    {
        string UniqueKey { get; set; }
    }
}
