/*
 * Holds whether the argument list contains the "-euiscan" switch, as set by Parse. If the ArgHave
 * check throws, the flag keeps its previous value, which is false on a new instance.
 */
using System.Collections.Generic;
using Utility;

namespace NetworkDetective
{
    public class EndUserInititatedScanSettings
    {
        public bool forEnduserInitiatedScan = false;
        public void Parse(List<string> argList)
        {
            try
            {
                forEnduserInitiatedScan = MyUtility.ArgHave(argList, "-euiscan");
            }
            catch
            {
            }
        }

        public void LogSettings(Log log)
        {
            if (forEnduserInitiatedScan)
            {
            }
        }

    }
}
