using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>A Wi-Fi interface of a computer and the networks it could see.</summary>
    public class WifiInterface
    {
        public string interfaceName = "";
        public List<WifiNetwork> networkList = new List<WifiNetwork>();

        public void SortSsids()
        {
            networkList.Sort(new WifiNetworkComparer());
        }
    }
}
