/*
 * Carries an entity's id and type, its parent's id and type, and a unique key.
 */
using AzureDiscovery;

namespace AzureDiscovery.SQLiteStore.Internals
{
    internal class AzureEntityRelationshipModel
    {
        public string Id { get; set; }
        public AzureEntityType EntityType { get; set; }
        public string ParentId { get; set; }
        public AzureEntityType ParentEntityType { get; set; }
        public string UniqueKey { get; set; }
    }
}
