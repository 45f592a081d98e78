using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>
    /// Records a domain outside the network: its name, whois text and MX records, with the record
    /// list starting empty. Instances are matched on Name.
    /// </summary>
    public class ExternalDomain : Diffable
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string whois;
        public string Whois
        {
            get { return whois; }
            set { whois = value; }
        }

        private List<DnsRecord> mxRecords = new List<DnsRecord>();
        public List<DnsRecord> MxRecords
        {
            get { return mxRecords; }
            set { mxRecords = value; }
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Name" };
        }

    }
}
