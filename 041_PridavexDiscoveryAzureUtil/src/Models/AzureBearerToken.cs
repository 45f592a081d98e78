using Newtonsoft.Json;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    /// <summary>
    /// //AzureBearerToken class is used to deserialize token received as response
    /// </summary>
    public class AzureBearerToken
    {
        #region public attributes

        /// <summary>
        /// Get and set Token Type
        /// </summary>
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Get and set  Expired in duration
        /// </summary>
        [JsonProperty("expires_in")]
        public string ExpiresIn { get; set; }

        /// <summary>
        /// Get and set Expires on date and time
        /// </summary>
        [JsonProperty("expires_on")]
        public string ExpiresOn { get; set; }

        /// <summary>
        /// Get and set Access Token
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Get and set Resource
        /// </summary>
        [JsonProperty("resource")]
        public string Resource { get; set; }
        #endregion
    }
}
