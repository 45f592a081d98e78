/*
 * Plain data classes that Newtonsoft.Json fills from a JSON reply: IdAgent holds the top-level
 * values and a list of IdAgentEntry records, one per listed email.
 */
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using NetworkDetective.Files;

namespace NetworkDetective
{
    /// <summary>
    /// Carries the same self and total values as IdAgent, but as plain fields with no attributes,
    /// so Json.NET maps them by their names.
    /// </summary>
    public class IdAgentTest
    {
        public string self = "";
        public int total = 0;
    }

    public class IdAgent
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Json.NET matches it by its own name.
        /// </summary>
        public string domain { get; set; }
        [JsonProperty("self")]
        public string self { get; set; }
        [JsonProperty("total")]
        public int total { get; set; }
        [JsonProperty("list")]
        public List<IdAgentEntry> list;
    }

    public class IdAgentEntry
    {
        [JsonProperty("id")]
        public string id { get; set; }
        [JsonProperty("email")]
        public string email { get; set; }
        [JsonProperty("emailDomain")]
        public string emailDomain { get; set; }
        [JsonProperty("password")]
        public string password { get; set; }
        [JsonProperty("sha1")]
        public string sha1 { get; set; }
        [JsonProperty("sourceDate")]
        public string sourceDate { get; set; }
        [JsonProperty("updateDate")]
        public string updateDate { get; set; }
        [JsonProperty("creationDate")]
        public string creationDate { get; set; }
        /// <summary>
        /// The int ids stay 0 when the JSON omits them, since these properties cannot be null.
        /// </summary>
        [JsonProperty("passwordstatus_id")]
        public int passwordStatusId { get; set; }
        [JsonProperty("severity_id")]
        public int severityId { get; set; }
        [JsonProperty("sourcecategory_id")]
        public int sourceCategoryId { get; set; }
        [JsonProperty("sourcecategory")]
        public string sourceCategory { get; set; }
        [JsonProperty("passwordstatusname")]
        public string passwordStatusName { get; set; }
    }
}
