/*
 * Maps a resource group's JSON, reading only its provisioning state from the nested "properties"
 * object besides BaseModel's shared fields.
 */
using Newtonsoft.Json;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class ResourceGroup : BaseModel
    {
        [JsonProperty("properties")]
        public ResourceGroupProperty ResourceGroupProperty { get; set; }
    }

    public class ResourceGroupProperty
    {
        [JsonProperty("provisioningState")]
        public string ProvisioningState { get; set; }
    }
}
