/*
 * Reads the "statuses" array. A missing key leaves an empty list instead of null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class InstanceView
    {
        [JsonProperty("statuses")]
        internal List<StatusVm> StatusVm { get; set; } = new List<StatusVm>();
    }
}
