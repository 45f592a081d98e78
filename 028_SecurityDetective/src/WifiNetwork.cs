namespace SecurityDetective
{
    public class WifiNetwork
    {
        public string ssid = "";
        public bool securityEnabled = false;
        public string encryptionType = "";
        public int signalQuality = 0;
        public string phyTypes = "";
        public bool connected = false;
        public bool hasProfile = false;
    }
}
