using System.Collections.Generic;

namespace NetworkDetectiveHelper
{
    public static partial class NdHelper
    {
        /// <summary>
        /// Renames the portal's push-scan flags to the collector's own names in place: -skipscanhost
        /// becomes -ignorescanhost and -gdprquick becomes -gdpr; other flags stay.
        /// </summary>
        public static void TranslatePushScanFlags(List<string> flags)
        {
            for (int i = 0; i < flags.Count; i++)
            {
                switch (flags[i].ToLower())
                {
                    case "-skipscanhost": flags[i] = "-ignorescanhost"; break;
                    case "-gdprquick": flags[i] = "-gdpr"; break;
                }
            }
        }
    }
}
