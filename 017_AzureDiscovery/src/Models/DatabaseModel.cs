/*
 * Describes a database under an SQL server, with the JSON "properties" object read into status and
 * elastic pool fields. RestorePoint starts as an empty list. It has no subscription or resource
 * group fields, and its parent link points at the server.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using AzureDiscovery.Interfaces;

namespace AzureDiscovery.Models
{
    public class DatabaseModel : BaseAzureModel, IUniqueKeyAzureEntityModel
    {
        [JsonPropertyName("properties")]
        public DatabasePropertiesModel DatabaseProperties { get; set; }
        public IList<RestorePointModel> RestorePoint { get; set; } = new List<RestorePointModel>();
        public string UniqueKey { get; set; }
        public AzureEntityType EntityType { get; set; }
        public AzureEntityModel ParentObjectInfo { get; set; }
    }

    public class DatabasePropertiesModel
    {
        public string Status { get; set; }
        public string ElasticPoolId { get; set; }
        public string ElasticPoolName { get; set; }
    }
}
