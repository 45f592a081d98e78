/*
 * Maps an SQL server administrator entry: the JSON "properties" object is read into
 * AdministratorProperties, which holds the type, login, SID and tenant id.
 */
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models
{
    public class AdministratorModel : BaseAzureModel
    {
        [JsonPropertyName("properties")]
        public AdministratorPropertiesModel AdministratorProperties { get; set; }
    }

    public class AdministratorPropertiesModel
    {
        public string AdministratorType { get; set; }
        public string Login { get; set; }
        public string Sid { get; set; }
        public string TenantId { get; set; }
    }
}
