namespace NetworkAssessment
{
    /// <summary>A WLAN event of a computer's event log for one SSID (the fields the collector records).</summary>
    public class WifiEventEntry
    {
        public string interfaceGuid = "";
        public string interfaceDescription = "";
        public string connectionMode = "";
        public string profileName = "";
        public string bbsType = "";
        public string ssid = "";
        public string connectionId = "";
        public string utctime = "";
        public string eventId = "";
        public string phyType = "";
        public string authenticationAlgorithm = "";
        public string cipherAlgorithm = "";
        public string onexEnabled = "";
        public string nonBroadcast = "";
    }
}
