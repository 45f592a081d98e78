/*
 * Deserialization wrapper that maps a JSON "value" property into a single typed Item.
 */
using System.Text.Json.Serialization;

namespace AzureDiscovery.Internals.Models
{
    public class ResponseModel<T>
    {
        [JsonPropertyName("value")] public T Item { get; set; }
    }
}
