/*
 * Holds what a network scan learned about one device: its address and host name, SNMP system
 * fields, MIB lookup tables, web port flags, a list of probed ports, and links to printer, Windows
 * computer and diagram node data. Its methods turn the port data into comma-separated summaries,
 * and it gives Ip as its match key for Diffable. ScanRecordComparerByIp sorts records by IPv4
 * address octet by octet, falling back to host name.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>
    /// The collections start empty, but Ms, Port80up, Port8080up, Port443up, SysObjectId, SysDescr,
    /// WebServerType and NonAd start null until something assigns them.
    /// </summary>
    public class ScanRecord : Diffable
    {
        public int id = -1; // supports prior DB

        public string macAddress = "";
        public bool isRouter = false;   // supports LMS
        public bool isSwitch = false;   // supports LMS.  If not a router, and have more than one MAC, is considered a switch
        public bool haveLogonEvents = false;
        public bool haveLogonEventFailures = false;
        public string SysUpTime = "";
        public string SysContact = "";
        public string SysName = "";
        public string SysLocation = "";
        public string SysServices = "";
        public MindFusion.Diagramming.ShapeNode shapeNode = null;
        public bool skip = false;   // If true, this device should not be included in the diagram

        public Dictionary<string, List<string>> LagToPort = new Dictionary<string, List<string>>();

        // MIB Data
        private Dictionary<string, string> mibIndexToType = new Dictionary<string, string>();

        /// <summary>
        /// Each MIB getter returns the live dictionary, so callers that add to it change this
        /// record directly; the setter replaces the whole table and accepts null.
        /// </summary>
        public Dictionary<string, string> MibIndexToType
        {
            get { return mibIndexToType; }
            set { mibIndexToType = value; }
        }

        private Dictionary<string, string> mibPortToIndex = new Dictionary<string, string>();

        public Dictionary<string, string> MibPortToIndex
        {
            get { return mibPortToIndex; }
            set { mibPortToIndex = value; }
        }

        private Dictionary<string, string> mibMacToPort = new Dictionary<string, string>();

        public Dictionary<string, string> MibMacToPort
        {
            get { return mibMacToPort; }
            set { mibMacToPort = value; }
        }

        private Dictionary<string, string> mibIndexToName = new Dictionary<string, string>();

        public Dictionary<string, string> MibIndexToName
        {
            get { return mibIndexToName; }
            set { mibIndexToName = value; }
        }

        private Dictionary<string, string> mibIpToMac = new Dictionary<string, string>();

        public Dictionary<string, string> MibIpToMac
        {
            get { return mibIpToMac; }
            set { mibIpToMac = value; }
        }

        private Dictionary<string, string> mibIndexToPortMac = new Dictionary<string, string>();

        public Dictionary<string, string> MibIndexToPortMac
        {
            get { return mibIndexToPortMac; }
            set { mibIndexToPortMac = value; }
        }

        // End MIB data section

        // Connectivity
        private Printer printer;

        public Printer Printer
        {
            get { return printer; }
            set { printer = value; }
        }

        private string sysObjectId;

        public string SysObjectId
        {
            get { return sysObjectId; }
            set { sysObjectId = value; }
        }

        private string sysDescr;

        public string SysDescr
        {
            get { return sysDescr; }
            set { sysDescr = value; }
        }

        // Windows computer info, if not retrived from GPO
        private Computer windowsComputer;

        public Computer WindowsComputer
        {
            get { return windowsComputer; }
            set { windowsComputer = value; }
        }

        // these next 9 fields come from the scanrecord file
        private string hostname = "";

        public string Hostname
        {
            get { return hostname; }
            set { hostname = value; }
        }

        private string ip = "";

        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }

        private string ms;

        public string Ms
        {
            get { return ms; }
            set { ms = value; }
        }

        private string port80up;

        public string Port80up
        {
            get { return port80up; }
            set { port80up = value; }
        }

        private string port8080up;

        public string Port8080up
        {
            get { return port8080up; }
            set { port8080up = value; }
        }

        private string port443up;

        public string Port443up
        {
            get { return port443up; }
            set { port443up = value; }
        }

        private List<Port> ports = new List<Port>();

        public List<Port> Ports
        {
            get { return ports; }
            set { ports = value; }
        }

        private string webServerType;

        public string WebServerType
        {
            get { return webServerType; }
            set { webServerType = value; }
        }

        private string nonAd;

        public string NonAd
        {
            get { return nonAd; }
            set { nonAd = value; }
        }

        /// <summary>
        /// Builds the summary from the three string flags in the fixed order 80, 8080, 443, joined
        /// by a bare comma; for example, with 80 and 443 true the result is "80/TCP,443/TCP", and
        /// with none true it is empty.
        /// </summary>
        public string GetListeningStatus()
        {
            string listeningStatus = string.Empty;
            // ToUpper makes "true", "True" and "TRUE" all count. Port80up, Port8080up and
            // Port443up must all be non-null before this method is called.
            if (port80up.ToUpper() == "TRUE")
            {
                listeningStatus += "80/TCP";
            }

            if (port8080up.ToUpper() == "TRUE")
            {
                if (listeningStatus.Length > 0)
                {
                    listeningStatus += ",";
                }
                listeningStatus += "8080/TCP";
            }

            if (port443up.ToUpper() == "TRUE")
            {
                if (listeningStatus.Length > 0)
                {
                    listeningStatus += ",";
                }
                listeningStatus += "443/TCP";
            }

            return listeningStatus;
        }

        // Ignores WebServerType here.
        public string GetPortListeningStatus()
        {
            // Output follows the order of the Ports list, with entries joined by a comma and a
            // space. Each entry is the text that Port.GetDescription returns.
            string listeningStatus = string.Empty;
            foreach (Port port in Ports)
            {
                // The match is exact and case-sensitive, so any status other than "listening" is
                // skipped.
                if (port.Status != "listening")
                    continue;

                if (listeningStatus.Length > 0)
                {
                    listeningStatus += ", ";
                }
                listeningStatus += port.GetDescription();
            }

            return listeningStatus;
        }

        /// <summary>
        /// Works from the Ports list rather than the three string flags, so order follows that
        /// list. For example, listening ports 443 then 80 give "443/TCP, 80/TCP".
        /// </summary>
        public string GetWebPortListeningStatus()
        {
            string listeningStatus = string.Empty;
            foreach (Port port in Ports)
            {
                // Only ports whose Number is exactly "80", "8080" or "443" are reported.
                if (port.Number != "80" && port.Number != "8080" && port.Number != "443")
                    continue;

                if (port.Status != "listening")
                    continue;

                if (listeningStatus.Length > 0)
                {
                    listeningStatus += ", ";
                }
                listeningStatus += port.Number + "/TCP";
            }
            return listeningStatus;
        }

        /// <summary>
        /// Returns true as soon as any port in Ports has this number, whatever its Status. An empty
        /// Ports list gives false.
        /// </summary>
        public  bool IsPortUp(string portNumber)
        {
            bool portFound = false;
            foreach (Port port in Ports)
            {
                if (port.Number == portNumber)
                {
                    portFound = true;
                    break;
                }
            }

            return portFound;
        }

        /// <summary>
        /// Names Ip as this type's single match property for Diffable.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Ip" };
        }
    }

    internal class ScanRecordComparerByIp : IComparer<ScanRecord>
    {
        public int Compare(ScanRecord x, ScanRecord y)
        {
            try
            {
                // If either address has fewer than four dot-separated parts, indexing past the end
                // throws. The catch below then sends the comparison to host names.
                string[] octetsX = x.Ip.Split('.');
                string[] octetsY = y.Ip.Split('.');

                // Compare each octet numerically
                for (int i = 0; i < 4; i++)
                {
                    int octetX = 0;
                    int octetY = 0;
                    int.TryParse(octetsX[i], out octetX);
                    int.TryParse(octetsY[i], out octetY);

                    if (octetX != octetY)
                        return octetX - octetY;
                }
            }
            catch { }

            // Fallback to comparing hostnames
            return string.Compare(x.Hostname, y.Hostname);
        }
    }
}
