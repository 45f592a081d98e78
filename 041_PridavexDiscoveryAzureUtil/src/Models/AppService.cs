/*
 * Maps an app service's JSON onto BaseModel's shared fields. The "properties" object supplies the
 * host names, FTP host names, FTP user name and state. Newtonsoft still fills the internal members
 * because each one carries a JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    class AppService : BaseModel
    {
        [JsonProperty("properties")]
        internal AppServiceProperties AppServiceProperties { get; set; }
    }
    class AppServiceProperties
    {
        [JsonProperty("hostNames")]
        internal List<string> HostName { get; set; }

        [JsonProperty("ftpHostName")]
        internal string FtpHostName { get; set; }

        [JsonProperty("ftpsHostName")]
        internal string FtpsHostName { get; set; }

        [JsonProperty("ftpUsername")]
        internal string FtpUsername { get; set; }

        /// <summary>
        /// Bound to the JSON "state" key even though the member is named Status.
        /// </summary>
        [JsonProperty("state")]
        internal string Status { get; set; }
    }
}
