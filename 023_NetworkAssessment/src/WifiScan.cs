using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment
{
    /// <summary>The Wi-Fi scan of one computer: its interfaces and the networks they saw, and its WLAN events by SSID.</summary>
    public class WifiScan
    {
        public string computer = "";
        public List<WifiInterface> interfaceList = new List<WifiInterface>();
        public Dictionary<string, WifiEventEntry> ssidEventEntries = new Dictionary<string, WifiEventEntry>();
        public Dictionary<string, WifiConnectedEventEntry> ssidConnectedEventEntries = new Dictionary<string, WifiConnectedEventEntry>();

        /// <summary>The number of SSIDs broadcast with no or weak (WEP) security.</summary>
        public static int GetInsecurityWirelessNetworkCount(Dictionary<string, WifiNetwork> networksBySsid)
        {
            if (networksBySsid == null)
                return 0;
            return networksBySsid.Values.Count(n => n != null && n.IsInsecure());
        }

        /// <summary>The number of distinct SSIDs that any of the scans saw with no or weak (WEP) security.</summary>
        public static int GetInsecurityWirelessNetworkCount(List<WifiScan> scans)
        {
            if (scans == null)
                return 0;
            return scans.SelectMany(s => s.interfaceList).SelectMany(i => i.networkList)
                .Where(n => n.IsInsecure()).Select(n => n.ssid).Distinct().Count();
        }
    }
}
