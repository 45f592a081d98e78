namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class represents a gateway for a specific computer
    /// </summary>
    public class GatewayConnectionComputerNic
    {
        public string macAddress = "";
        public string gateway = "";
        public string ips = "";
        public string netmasks = "";
    }
}
