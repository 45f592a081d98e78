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

        /// <summary>
        /// Builds "user=password" entries, with the password part empty when not given, for example
        /// "admin=". An empty user adds no primary entry.
        /// </summary>
        public static List<string> BuildWmiCredList(string wmiUser, string wmiPwd, List<string> flagList)
        {
            List<string> wmiCredList = new List<string>();

            if (wmiUser != "")
            {
                string wmiCred = wmiUser + "=";
                if (wmiPwd != "")
                {
                    wmiCred += wmiPwd;
                }

                wmiCredList.Add(wmiCred);
            }

            //
            // Get additional wmi creds
            //
            for (int i = 0; i < flagList.Count; i++)
            {
                try
                {
                    if (flagList[i] == "-wmicred")
                    {
                        // Duplicates, including one matching the primary entry, are dropped. A
                        // trailing -wmicred with no value throws out of range here and is ignored
                        // by the catch.
                        if (!wmiCredList.Contains(flagList[i + 1]))
                        {
                            wmiCredList.Add(flagList[i + 1]);
                        }
                        i++;
                    }
                }
                catch { }
            }

            return wmiCredList;
        }
    }
}
