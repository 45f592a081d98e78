/*
 * Maps an administrator record: BaseModel supplies the id, name, type and location, and the
 * administrator type, login, sid and tenant id are read from the nested "properties" object.
 */
using Newtonsoft.Json;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class Administrator : BaseModel
    {
        [JsonProperty("properties")]
        public AdministratorProperties AdministratorProperties { get; set; }
    }

    public class AdministratorProperties
    {
        [JsonProperty("administratorType")]
        public string AdministratorType { get; set; }

        [JsonProperty("login")]
        public string Login { get; set; }

        [JsonProperty("sid")]
        public string Sid { get; set; }

        [JsonProperty("tenantId")]
        public string TenantId { get; set; }
    }
}
