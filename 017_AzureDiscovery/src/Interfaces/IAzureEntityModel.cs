/*
 * Contract for discovered models that carry a string id and an AzureEntityType kind.
 */
namespace AzureDiscovery.Interfaces
{
    public interface IAzureEntityModel
    {
        string Id { get; set; }
        AzureEntityType EntityType { get; set; }
    }
}
