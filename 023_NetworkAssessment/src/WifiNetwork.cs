namespace NetworkAssessment
{
    /// <summary>A wireless network seen by a computer's Wi-Fi interface.</summary>
    public class WifiNetwork
    {
        public string ssid = "";
        /// <summary>The authentication/encryption text of the network, e.g. "WPA2-Personal", "WEP" or "Open".</summary>
        public string encryptionType = "";
        public bool securityEnabled;

        /// <summary>Open and WEP networks count as insecure.</summary>
        public bool IsInsecure()
        {
            string type = (encryptionType ?? "").ToLower();
            return type.IndexOf("open") >= 0 || type.IndexOf("wep") >= 0;
        }
    }
}
