/*
 * Maps a database's JSON, reading its status and elastic pool id from the nested "properties"
 * object.
 */
using Pridavex.DiscoveryAzureUtil;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class DataBase : BaseModel
    {
        [JsonProperty("properties")]
        public DataBaseProperties DataBaseProperties { get; set; }

        /// <summary>
        /// Skipped by Newtonsoft's default resolver because it is internal and unattributed. It
        /// starts empty rather than null.
        /// </summary>
        internal List<RestorePoint> RestorePoint { get; set; } = new List<RestorePoint>();
    }

    public class DataBaseProperties
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("elasticPoolId")]
        public string ElasticPoolId { get; set; }

        /// <summary>
        /// Has no explicit key mapping, unlike the pool id beside it.
        /// </summary>
        public string ElasticPoolName { get; set; }
    }
}
