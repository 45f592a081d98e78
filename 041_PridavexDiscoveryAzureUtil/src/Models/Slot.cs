/*
 * Maps a deployment slot, reading its label, status, deployment id and uri from the nested
 * "properties" object.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class Slot : BaseModel
    {
        [JsonProperty("properties")]
        internal SlotProperties SlotProperties { get; set; }

        /// <summary>
        /// Internal and unattributed, so the default resolver skips it. It starts empty.
        /// </summary>
        internal List<Role> Roles { get; set; } = new List<Role>();
    }

    class SlotProperties
    {
        /// <summary>
        /// Named DeploymentName but bound to the "deploymentLabel" key.
        /// </summary>
        [JsonProperty("deploymentLabel")]
        internal string DeploymentName { get; set; }

        [JsonProperty("status")]
        internal string Status { get; set; }

        [JsonProperty("deploymentId")]
        internal string DeploymentId { get; set; }

        [JsonProperty("uri")]
        internal string Uri { get; set; }
    }
}
