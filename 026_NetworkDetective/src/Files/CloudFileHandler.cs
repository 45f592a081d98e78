using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NetworkDetective.Files
{
    /// <summary>
    /// Finds the cloud services used from this computer in the browsers' history and cookies, as
    /// the HIPAA URL check does, and writes the matches to the cloudUrls table. The patterns are
    /// the service addresses the reports sort the matches by.
    /// </summary>
    public class CloudFileHandler : HipaaUrlHandler
    {
        public static readonly List<Regex> cloudUrlRegexs = new List<Regex>()
        {
            new Regex(@"login\.salesforce\.com", RegexOptions.IgnoreCase),
            new Regex(@"drive\.google\.com", RegexOptions.IgnoreCase),
            new Regex(@"mail\.google\.com", RegexOptions.IgnoreCase),
            new Regex(@"outlook\.office\.com", RegexOptions.IgnoreCase),
            new Regex(@"outlook\.office365\.com", RegexOptions.IgnoreCase),
            new Regex(@"dropbox\.com", RegexOptions.IgnoreCase),
            new Regex(@"onedrive\.live\.com", RegexOptions.IgnoreCase),
            new Regex(@"app\.box\.com", RegexOptions.IgnoreCase),
            new Regex(@"idrive\.com", RegexOptions.IgnoreCase),
        };

        protected override List<Regex> UrlRegexs { get { return cloudUrlRegexs; } }
        protected override string UrlTable { get { return "cloudUrls"; } }
    }
}
