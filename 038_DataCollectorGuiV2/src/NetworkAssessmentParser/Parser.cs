using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace NetworkAssessmentParser
{
    /// <summary>
    /// Reads the network collector's results (the NDF XML: Root/domains, Root/network,
    /// Root/sqlservers) into the few counts and computers the results summary shows.
    /// </summary>
    public static class Parser
    {
        public static NetworkAssessment ParseDoc(XmlDocument xdoc)
        {
            NetworkAssessment na = new NetworkAssessment();
            XmlNode root = xdoc.SelectSingleNode("/Root");
            if (root == null) return na;
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.Name == "domains")
                {
                    foreach (XmlNode d in node.ChildNodes)
                        if (d.Name == "domain") na.Domains.Add(ParseDomain(d));
                }
                else if (node.Name == "network")
                {
                    foreach (XmlNode r in node.ChildNodes)
                        if (r.Name == "row") na.ScanRecords.Add(ParseScanRecord(r));
                }
                else if (node.Name == "sqlservers")
                {
                    na.SqlServers.AddRange(Elements(node));
                }
            }
            return na;
        }

        static List<XmlNode> Elements(XmlNode node)
        {
            return node.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element).ToList();
        }

        static Domain ParseDomain(XmlNode node)
        {
            Domain d = new Domain();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "name": d.Name = child.InnerText; break;
                    case "computers":
                        foreach (XmlNode c in child.ChildNodes)
                            if (c.NodeType == XmlNodeType.Element) d.Computers.Add(ParseComputer(c));
                        break;
                    case "users": d.Users.AddRange(Elements(child)); break;
                    case "groups": d.Groups.AddRange(Elements(child)); break;
                    case "serviceaccounts": d.ServiceAccounts.AddRange(Elements(child)); break;
                    case "ous": d.Ous.AddRange(Elements(child)); break;
                    case "dnsArecords":
                    case "dnsCrecords":
                    case "dnsNSrecords": d.DnsRecords.AddRange(Elements(child)); break;
                    case "dcs": d.Controllers.AddRange(Elements(child)); break;
                    case "printers": d.Printers.AddRange(Elements(child)); break;
                    case "exchangeservers": d.ExchangeServers.AddRange(Elements(child)); break;
                    case "timeservers": d.TimeServers.AddRange(Elements(child)); break;
                    case "grouppolicies": d.GroupPolicies.AddRange(Elements(child)); break;
                    case "services": d.Services.AddRange(Elements(child)); break;
                }
            }
            return d;
        }

        static Computer ParseComputer(XmlNode node)
        {
            Computer c = new Computer();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "name": c.Name = child.InnerText; break;
                    case "description": c.Description = child.InnerText; break;
                    case "location": c.Location = child.InnerText; break;
                    case "ipaddresses":
                    case "ipAddresses":
                    case "IpAddresses": c.IpAddresses = child.InnerText; break;
                    case "wmiWorks": c.WmiWorked = IsTrue(child.InnerText); break;
                    case "remoteRegistryWorks": c.RemoteRegistryWorked = IsTrue(child.InnerText); break;
                    case "wmiRegistryWorks": c.WmiRegistryWorks = IsTrue(child.InnerText); break;
                }
            }
            return c;
        }

        static ScanRecord ParseScanRecord(XmlNode node)
        {
            ScanRecord r = new ScanRecord();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "hostname": r.Hostname = child.InnerText; break;
                    case "ip": r.Ip = child.InnerText; break;
                    case "nonad": r.NonAd = child.InnerText; break;
                    case "port80up": if (IsTrue(child.InnerText)) r.Ports.Add("80"); break;
                    case "port8080up": if (IsTrue(child.InnerText)) r.Ports.Add("8080"); break;
                    case "port443up": if (IsTrue(child.InnerText)) r.Ports.Add("443"); break;
                    case "port":
                        XmlNode number = child.SelectSingleNode("number");
                        if (number != null) r.Ports.Add(number.InnerText);
                        break;
                    case "windowsComputer": r.WindowsComputer = ParseComputer(child); break;
                    case "printer": r.IsPrinter = true; break;
                }
            }
            return r;
        }

        static bool IsTrue(string s)
        {
            s = (s ?? "").Trim().ToLower();
            return s == "true" || s == "yes" || s == "1";
        }
    }
}
