/*
 * One host's open TCP and UDP ports, each paired with a service name that may be null.
 */
using System.Collections.Generic;

namespace NetworkAssessment.OpenPorts.Models
{
    public class OpenPort
    {
        public List<KeyValuePair<int, string>> TcpPortsWithServices { get; set; }
        public List<KeyValuePair<int, string>> UdpPortsWithServices { get; set; }
    }
}
