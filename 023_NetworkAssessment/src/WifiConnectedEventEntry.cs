namespace NetworkAssessment
{
    /// <summary>A successful connection of a computer to an SSID, from its WLAN event log.</summary>
    public class WifiConnectedEventEntry
    {
        public string Ssid { get; set; }
        public string AuthenticationAlgorithm { get; set; } = "";
    }
}
