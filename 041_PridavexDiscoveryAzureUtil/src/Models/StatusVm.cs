/*
 * Maps one status entry. The time is parsed into a DateTime, so a malformed value fails
 * deserialization and a missing one keeps the default.
 */
using Newtonsoft.Json;
using System;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class StatusVm
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("displayStatus")]
        public string DisplayStatus { get; set; }

        [JsonProperty("time")]
        public DateTime Time { get; set; }
    }
}
