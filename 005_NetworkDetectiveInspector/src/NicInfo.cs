/*
 * Data holder for one network adapter: every scalar is kept as a string defaulting to empty, and
 * the gateway, DNS and IP lists start empty rather than null.
 */
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Principal;

namespace NetworkDetectiveInspector
{
    public class NicInfo
    {
        public string mac = "";
        public string maxSpeed = "";
        public string type = "";
        public string status = "";
        public string description = "";
        public string isDhcpEnabled = "";
        public List<string> gatewayIps = new List<string>();
        public List<string> dnsIps = new List<string>();
        public List<string> ipList = new List<string>();
    }
}
