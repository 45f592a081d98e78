/*
 * Maps a database restore point, reading its type, earliest restore date and creation date from
 * "properties", which starts non-null.
 */
using Pridavex.DiscoveryAzureUtil;
using Newtonsoft.Json;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class RestorePoint : BaseModel
    {
        [JsonProperty("properties")]
        public RestorePointProperties RestorePointProperties { get; set; } = new RestorePointProperties();
    }

    class RestorePointProperties
    {
        [JsonProperty("restorePointType")]
        public string RestorePointType { get; set; }

        /// <summary>
        /// Dates are typed as strings rather than DateTime.
        /// </summary>
        [JsonProperty("earliestRestoreDate")]
        public string EarliestRestoreDate { get; set; }

        [JsonProperty("restorePointCreationDate")]
        public string RestorePointCreationDate { get; set; }
    }
}
