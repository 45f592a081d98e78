/*
 * Holds one host's OpenVAS scan summary, with its identity, run dates, port lists, NVT entries,
 * issue totals and nmap data, along with two comparers for ordering scans. GetUniqueNvtNames and
 * GetPortList build their results from nvtList and leave it unchanged. OpenVas7ScanComparerByIp
 * sorts by numeric IPv4 octets in ascending order, then by hostname. OpenVas7ScanComparerByCvss
 * puts the lower highest-CVSS score first, then the larger IP first, then sorts by hostname.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Scan
    {
        public string culture = "";
        public string runDateFormattedUtc = "";
        public string runDateFormatted = "";

        public string ndaId = "";
        public string ip = "";
        public string hostname = "";
        public string osCpe = "";

        public List<int> tcpPortList = new List<int>();
        public List<int> udpPortList = new List<int>();

        public List<OpenVas7Nvt> nvtList = new List<OpenVas7Nvt>();
        /// <summary>
        /// Defaults to local time at construction, not UTC.
        /// </summary>
        public DateTime runDate = DateTime.Now;
        
        public int totalIssuesCritical = 0;
        public int totalIssuesHigh = 0;
        public int totalIssuesMedium = 0;
        public int totalIssuesLow = 0;
        public int totalIssuesLog = 0;
        public int totalIssuesFalsePositive = 0;

        public int totalWantedIssues = 0; //total issues if log/False positives not included

        public double cvssHighest = 0.0;
        public int totalPorts = 0;

        public bool ipsDetected = false; //set to true if IPS artifacts detected in scan

        public bool hasQod = false; //set to true if QoD is used in scan

        public string macAddress = "";
        public string macAddressVendor = "";

        public OpenVas7Nmap nmapData = new OpenVas7Nmap();

        public bool isUnitrends = false;
        /// <summary>
        /// The credential slots start null, unlike the other reference fields, which are created
        /// with the instance.
        /// </summary>
        public OpenVas7Cred snmpCred = null;
        public OpenVas7Cred sshCred = null;
        public OpenVas7Cred smbCred = null;
        public OpenVas7Cred esxiCred = null;

        /// <summary>
        /// Collects distinct NVT names in first-seen order. It counts only NVTs with at least one
        /// high, medium, low or false-positive issue, so an NVT with nothing but log issues is left
        /// out.
        /// </summary>
        public List<string> GetUniqueNvtNames(bool filterLog)
        {
            List<string> uniqueNvtNames = new List<string>();

            foreach (OpenVas7Nvt nvt in nvtList)
            {
                if ((nvt.issuesFalsePositive > 0 || nvt.issuesLow > 0 || nvt.issuesMedium > 0 || nvt.issuesHigh > 0))
                {
                    if (uniqueNvtNames.Contains(nvt.nvtName) == false)
                    {
                        uniqueNvtNames.Add(nvt.nvtName);
                    }
                }
            }

            return uniqueNvtNames;
        }

        /// <summary>
        /// Groups NVTs by port and sums their high, medium, low and log counts into one
        /// OpenVas7Port per port. The SortedDictionary returns them in ascending port order.
        /// Negative ports are skipped, and Description keeps the last portDisplay seen for that
        /// port. Example: two NVTs on port 443 with 2 and 1 high issues give one entry with
        /// HighCount 3.
        /// </summary>
        public List<OpenVas7Port> GetPortList()
        {
            List<OpenVas7Port> pl = new List<OpenVas7Port>();

            SortedDictionary<int, OpenVas7Port> sd = new SortedDictionary<int, OpenVas7Port>();

            foreach (OpenVas7Nvt nvt in nvtList)
            {
                if (nvt.port < 0)
                    continue; //skip things on the no port found list

                if (sd.ContainsKey(nvt.port) == false)
                {
                    sd.Add(nvt.port, new OpenVas7Port());
                }

                OpenVas7Port p = sd[nvt.port];
                p.Port = nvt.port;
                p.Description = nvt.portDisplay;
                p.HighCount += nvt.issuesHigh;
                p.MediumCount += nvt.issuesMedium;
                p.LowCount += nvt.issuesLow;
                p.LogCount += nvt.issuesLog;
            }

            pl = sd.Values.ToList();

            return pl;
        }
    }

    //a sorting class that compares two scans and first sorts by IP
    //after that, it sorts by hostname
    internal class OpenVas7ScanComparerByIp : IComparer<OpenVas7Scan>
    {
        public int Compare(OpenVas7Scan x, OpenVas7Scan y)
        {
            //catch errors
            try
            {
                string[] xOctets = x.ip.Split('.');
                string[] yOctets = y.ip.Split('.');

                for (int i = 0; i < 4; i++)
                {
                    int xOctet = 0;
                    int yOctet = 0;
                    int.TryParse(xOctets[i], out xOctet);
                    int.TryParse(yOctets[i], out yOctet);
                    if (xOctet != yOctet)
                        return xOctet - yOctet;
                }
            }
            catch { }

            return string.Compare(x.hostname, y.hostname);
        }
    } //end of sorting class

    //a sorting class that compares two scans and first sorts by highest CVSS score
    //after that, it sorts by IP
    //after that, it sorts by hostname
    internal class OpenVas7ScanComparerByCvss : IComparer<OpenVas7Scan>
    {
        /// <summary>
        /// Sorts by cvssHighest in ascending order: for 7.5 against 9.8 it returns -1, so the lower
        /// score comes first.
        /// </summary>
        public int Compare(OpenVas7Scan x, OpenVas7Scan y)
        {
            //catch errors
            try
            {
                if (x.cvssHighest > y.cvssHighest)
                    return +1;
                else if (x.cvssHighest < y.cvssHighest)
                    return -1;
            }
            catch { }

            //catch errors
            try
            {
                string[] xOctets = x.ip.Split('.');
                string[] yOctets = y.ip.Split('.');

                for (int i = 0; i < 4; i++)
                {
                    int xOctet = 0;
                    int yOctet = 0;
                    int.TryParse(xOctets[i], out xOctet);
                    int.TryParse(yOctets[i], out yOctet);
                    if (xOctet != yOctet)
                        return yOctet - xOctet;
                }
            }
            catch { }

            return string.Compare(x.hostname, y.hostname);
        }
    } //end of sorting class
}
