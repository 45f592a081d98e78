using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NetworkDetective.FileScanner.FileHandlers
{
    /// <summary>
    /// The cloud-service check of the file scanner engine: browser history and cookies matched
    /// against the cloud service addresses, written to the cloudUrls table.
    /// </summary>
    public class CloudHandler : HipaaUrlHandler
    {
        protected override List<Regex> UrlRegexs => NetworkDetective.Files.CloudFileHandler.cloudUrlRegexs;
        protected override string UrlTable => "cloudUrls";
    }
}
