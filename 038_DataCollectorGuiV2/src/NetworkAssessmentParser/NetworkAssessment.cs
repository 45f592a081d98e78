using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace NetworkAssessmentParser
{
    /// <summary>The parsed network results: the domains, the scanned addresses and the SQL Servers.</summary>
    public class NetworkAssessment
    {
        public List<Domain> Domains = new List<Domain>();
        public List<ScanRecord> ScanRecords = new List<ScanRecord>();
        public List<XmlNode> SqlServers = new List<XmlNode>();

        /// <summary>Addresses outside the domains where a Windows computer answered.</summary>
        public int GetNonAdServerCountWithWindowsComputer()
        {
            return ScanRecords.Count(r => r.NonAd != "False" && r.WindowsComputer != null);
        }

        public int GetPrinterCount()
        {
            return Domains.Sum(d => d.Printers.Count) + ScanRecords.Count(r => r.IsPrinter);
        }

        public int GetWebPortsCount()
        {
            return ScanRecords.Count(r => r.Ports.Any(p => p == "80" || p == "8080" || p == "443"));
        }

        public int GetTimeServerCount()
        {
            return Domains.Sum(d => d.TimeServers.Count);
        }

        public int GetExchangeServerCount()
        {
            return Domains.Sum(d => d.ExchangeServers.Count);
        }
    }

    public class Domain
    {
        public string Name = "";
        public List<Computer> Computers = new List<Computer>();
        public List<XmlNode> Users = new List<XmlNode>();
        public List<XmlNode> Groups = new List<XmlNode>();
        public List<XmlNode> ServiceAccounts = new List<XmlNode>();
        public List<XmlNode> Ous = new List<XmlNode>();
        public List<XmlNode> DnsRecords = new List<XmlNode>();
        public List<XmlNode> Controllers = new List<XmlNode>();
        public List<XmlNode> Printers = new List<XmlNode>();
        public List<XmlNode> ExchangeServers = new List<XmlNode>();
        public List<XmlNode> TimeServers = new List<XmlNode>();
        public List<XmlNode> GroupPolicies = new List<XmlNode>();
        public List<XmlNode> Services = new List<XmlNode>();
    }

    public class Computer
    {
        public string Name = "";
        public string Description = "";
        public string Location = "";
        public string IpAddresses = "";
        public bool WmiWorked = false;
        public bool RemoteRegistryWorked = false;
        public bool WmiRegistryWorks = false;
    }

    public class ScanRecord
    {
        public string Hostname = "";
        public string Ip = "";
        public string NonAd = "";
        public List<string> Ports = new List<string>();
        public Computer WindowsComputer = null;
        public bool IsPrinter = false;
    }
}
