/*
 * Supplies the id, name, type and location keys shared by the derived resource models, plus a
 * ClientId that has no explicit JSON key.
 */
using Newtonsoft.Json;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class BaseModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        public string ClientId { get; set; }
    }
}
