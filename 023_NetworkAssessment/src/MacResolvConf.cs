/*
 * Holds a Mac's DNS search domain and its list of DNS server addresses.
 */
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class MacResolvConf:Diffable
    {
        public string domain = "";
        public List<string> dnsServers = new List<string>();
    }
}
