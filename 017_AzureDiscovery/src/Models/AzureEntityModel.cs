/*
 * Minimal id-plus-type reference, used as ParentObjectInfo to link an entity to its parent.
 */
using AzureDiscovery.Interfaces;

namespace AzureDiscovery.Models
{
    public class AzureEntityModel : IAzureEntityModel
    {
        public string Id { get; set; }
        public AzureEntityType EntityType { get; set; }
    }
}
