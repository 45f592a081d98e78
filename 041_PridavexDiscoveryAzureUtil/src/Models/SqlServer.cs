/*
 * Maps a SQL server's JSON. The kind sits at the top level, while the administrator login,
 * version, state and fully qualified domain name sit under "properties".
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Pridavex.DiscoveryAzureUtil.Models
{
    public class SqlServer : BaseModel
    {
        [JsonProperty("kind")]
        public string Kind { get; set; }

        [JsonProperty("properties")]
        public SqlServerProperty SqlServerProperty { get; set; }

        /// <summary>
        /// The default resolver skips it because it is internal and unattributed. It has no
        /// initializer, so it stays null until assigned, unlike Administrator below.
        /// </summary>
        internal List<DataBase> DataBases { get; set; }

        internal Administrator Administrator { get; set; } = new Administrator();
    }

    public class SqlServerProperty
    {
        [JsonProperty("administratorLogin")]
        public string AdministratorLogin { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("fullyQualifiedDomainName"
            )]
        public string FullyQualifiedDomainName { get; set; }

        /// <summary>
        /// Has no explicit key mapping.
        /// </summary>
        public string ActiveDirectoryAdmin { get; set; }
    }
}
