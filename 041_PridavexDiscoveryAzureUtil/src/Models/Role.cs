/*
 * Maps a cloud service role. Its "properties" object yields the input endpoints and a hardware
 * profile that holds a deployment label. The internal members are still read because each one
 * carries a JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class Role : BaseModel
    {
        [JsonProperty("properties")]
        internal RoleProperties RoleProperties { get; set; }
    }

    class RoleProperties
    {
        /// <summary>
        /// The key is capitalized, unlike the others. Newtonsoft still matches it
        /// case-insensitively by default, and a missing key leaves the list empty.
        /// </summary>
        [JsonProperty("InputEndpoints")]
        internal List<InputEndpoint> InputEndpoints { get; set; } = new List<InputEndpoint>();

        [JsonProperty("hardwareProfile")]
        internal HardwareProfileRole HardwareProfileRole { get; set; } = new HardwareProfileRole();
    }

    class InputEndpoint
    {
        [JsonProperty("publicIpAddress")]
        internal string PublicIpAddress { get; set; }

        /// <summary>
        /// The port is held as a string, not a number.
        /// </summary>
        [JsonProperty("publicPort")]
        internal string PublicPort { get; set; }

        [JsonProperty("protocol")]
        internal string Protocol { get; set; }

        [JsonProperty("virtualIpName")]
        internal string VirtualIpName { get; set; }
    }

    class HardwareProfileRole
    {
        [JsonProperty("deploymentLabel")]
        internal string DeploymentLabel { get; set; }
    }
}
