namespace NetworkAssessment.linux
{
    /// <summary>A firewall found on a Linux computer; enabled is "true" or "false".</summary>
    public class LinuxFirewall
    {
        public string name = "";
        public string version = "";
        public string enabled = "";
    }
}
