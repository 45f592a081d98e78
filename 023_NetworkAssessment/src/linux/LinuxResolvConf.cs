using System.Collections.Generic;

namespace NetworkAssessment.linux
{
    /// <summary>The resolver settings of a Linux computer (/etc/resolv.conf).</summary>
    public class LinuxResolvConf
    {
        public string domain = "";
        public List<string> dnsServers = new List<string>();
    }
}
