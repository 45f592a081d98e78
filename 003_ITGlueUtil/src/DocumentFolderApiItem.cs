/*
 * Folder item read from JSON, where the JsonProperty names bind id, name and the hyphenated
 * ancestor-ids key onto PascalCase properties, with name and ancestors nested under Attributes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ITGlueUtil
{
    public class DocumentFolderApiItem
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("attributes")]
        public DocumentFolderApiAttributes Attributes { get; set; }
    }

    public class DocumentFolderApiAttributes
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("ancestor-ids")]
        public List<long> AncestorIds { get; set; }
    }
}
