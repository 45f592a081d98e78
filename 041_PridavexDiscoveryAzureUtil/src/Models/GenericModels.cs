/*
 * Wraps JSON responses whose payload sits under a "value" key, either as a list or as a single
 * item.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class ResponseList<T>
    {
        [JsonProperty("value")]
        internal List<T> List { get; set; }
    }

    class Response<T>
    {
        [JsonProperty("value")]
        internal T Item { get; set; }
    }
}
