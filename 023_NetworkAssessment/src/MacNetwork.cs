/*
 * Describes one Mac network interface: type, hardware, BSD device name, IPv4 addresses,
 * configuration method, router, subnet masks and Ethernet MAC address, all as strings.
 */
namespace NetworkAssessment
{
    public class MacNetwork:Diffable
    {
        public string type = "";
        public string hardware = "";
        public string bsdDeviceName = "";
        public string hasIpAssigned = "";
        public string ipV4Addresses = "";
        public string ipV4ConfigurationMethod = "";
        public string ipV4InterfaceName = "";
        public string ipV4Router = "";
        public string ipV4SubnetMasks = "";
        public string ethernetMacAddress = "";
    }
}
