/*
 * Deserialization wrapper that maps a list response's JSON "value" array into List.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AzureDiscovery.Internals.Models
{
    public class ResponseListModel<T>
    {
        [JsonPropertyName("value")] public List<T> List { get; set; }
    }
}
