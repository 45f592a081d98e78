/*
 * Holds one DNS record's alias, hostname, IP, CNAME, TTL and preference as strings. Records are
 * matched between runs by Ip, and a comparer orders them by address.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class DnsRecord : Diffable
    {
        private String alias;
        private String hostname;
        private String ip;
        private String cname;
        private String ttl;
        private String preference;

        public String Alias { get { return alias; } set { alias = value; } }

        public String Hostname { get { return hostname; } set { hostname = value; } }

        public String Ip { get { return ip; } set { ip = value; } }

        public String Cname { get { return cname; } set { cname = value; } }

        public String Ttl { get { return ttl; } set { ttl = value; } }

        public String Preference { get { return preference; } set { preference = value; } }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Ip" };
        }
    }

    // compare DNSRecords in tableDnsRecords by ip
    // We can split the IPs by '.' and compare the parts numerically to get a correct {1,2,10} sort
    class DnsRecordComparerByIp : IComparer<DnsRecord>
    {
        public int Compare(DnsRecord x, DnsRecord y)
        {
            try
            {
                string[] xarr = x.Ip.Split('.');
                string[] yarr = y.Ip.Split('.') ;
                for (var i = 0; i < 4; i++)
                {
                    int xi = 0;
                    int yi = 0;
                    Int32.TryParse(xarr[i], out xi);
                    Int32.TryParse(yarr[i], out yi);
                    if (xi != yi) return xi - yi;
                }
            }
            catch (Exception)
            {
                // swallow Exception, instead sort by hostname
            }
            return string.Compare(x.Hostname, y.Hostname);
        }
    }
}
