/*
 * Maps MAC addresses to IPs and hostnames, either one pair per MAC or many IPs per MAC.
 * StringComparerByIp orders dotted IPv4 strings numerically, octet by octet.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class MacAddressMap
    {
        public string mac = "";
        public string ip = "";
        public string hostname = "";
    }

    public class MacAddressMap2 //mac paired with many ips and hostnames
    {
        public string mac = "";
        /// <summary>
        /// Keyed by IP, so each IP appears once per MAC with a single hostname.
        /// </summary>
        public Dictionary<string, string> ipToHostname = new Dictionary<string, string>();
    }
    
    class StringComparerByIp : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            try
            {
                string[] octets1 = x.Split('.');
                string[] octets2 = y.Split('.');

                for (int i = 0; i < 4; ++i)
                {
                    int val1 = 0;
                    int val2 = 0;

                    int.TryParse(octets1[i], out val1);
                    int.TryParse(octets2[i], out val2);

                    // The first differing octet decides, compared as a number: last octets 9 and
                    // 10 put 9 first, unlike text order. Non-numeric octets count as 0. Fewer than
                    // four parts or a null string throws, is caught, and compares as equal.
                    if (val1 != val2) return val1 - val2;
                }
            }
            catch { };

            return 0;
        }
    }

}
