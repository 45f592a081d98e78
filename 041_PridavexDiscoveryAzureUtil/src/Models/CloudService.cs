/*
 * Maps a cloud service's provisioning state, status, label and host name, alongside BaseModel's
 * shared fields.
 */
using Pridavex.DiscoveryAzureUtil;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class CloudService : BaseModel
    {
        [JsonProperty("provisioningState")]
        public string ProvisioningState { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("hostName")]
        public string HostName { get; set; }

        /// <summary>
        /// Internal and unattributed, so Newtonsoft's default resolver skips it. It starts as an
        /// empty list rather than null.
        /// </summary>
        internal List<Slot> Slots { get; set; } = new List<Slot>();
    }
}
