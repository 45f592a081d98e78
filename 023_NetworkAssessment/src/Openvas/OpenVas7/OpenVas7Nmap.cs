/*
 * Holds TCP and UDP port numbers found for a host, plus port-to-service pairs.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Nmap
    {
        public List<int> tcpPorts = new List<int>();
        public List<KeyValuePair<int, string>> tcpPortsWithServices = new List<KeyValuePair<int, string>>();
        public List<int> udpPorts = new List<int>();
        public List<KeyValuePair<int, string>> udpPortsWithServices = new List<KeyValuePair<int, string>>();

        public Int32 TotalPortsCount()
        {
            // A list set to null counts as zero. For example, 3 TCP and 2 UDP ports give 5. The
            // service lists are not counted.
            Int32 count = (tcpPorts?.Count ?? 0) + (udpPorts?.Count ?? 0);

            return count;
        }
    }
}
