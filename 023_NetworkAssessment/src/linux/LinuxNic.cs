namespace NetworkAssessment.linux
{
    /// <summary>A network interface of a Linux computer.</summary>
    public class LinuxNic
    {
        public string name = "";
        public string ip = "";
        public string netmask = "";
        public string macAddress = "";
    }
}
