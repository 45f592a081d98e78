using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>Orders wireless networks with security enabled first, then by SSID.</summary>
    public class WifiNetworkComparer : IComparer<WifiNetwork>
    {
        public int Compare(WifiNetwork x, WifiNetwork y)
        {
            if (x.securityEnabled != y.securityEnabled)
                return x.securityEnabled ? -1 : 1;
            return String.Compare(x.ssid, y.ssid, StringComparison.OrdinalIgnoreCase);
        }
    }
}
