/*
 * Holds a bearer token response and maps its snake_case JSON fields to properties. Both expiry
 * values are typed as strings, not numbers.
 */
using System.Text.Json.Serialization;

namespace AzureDiscovery.Models
{
    public class AzureBearerTokenModel
    {
        [JsonPropertyName("token_type")]
        public string TokenType { get; set; }

        [JsonPropertyName("expires_in")]
        public string ExpiresIn { get; set; }

        [JsonPropertyName("expires_on")]
        public string ExpiresOn { get; set; }

        [JsonPropertyName("access_token")]
        public string AccessToken { get; set; }
        public string Resource { get; set; }
    }
}
