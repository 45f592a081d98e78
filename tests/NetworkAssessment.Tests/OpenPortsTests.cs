using System.Linq;
using NetworkAssessment.OpenPorts;
using NetworkAssessment.OpenPorts.Utils;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.7: the open ports of a scan zip (grepable nmap output, nmap's stdout for MAC addresses, the collection
    // details for the date, the results CSV for host names), read by the services as the DI configuration joins them.
    public class OpenPortsTests
    {
        [Fact]
        public void OpenPortsAreReadFromTheScanZip()
        {
            byte[] zip = ScanZip.Make(
                ("nmap.txt", "# Nmap 7.80 scan\nHost: 10.0.0.5 ()\tStatus: Up\nHost: 10.0.0.5 ()\tPorts: 22/open/tcp//ssh///, 80/closed/tcp//http///, 161/open/udp//snmp///\n"),
                ("nmap-stdout.txt", "Nmap scan report for 10.0.0.5\nMAC Address: AA:BB:CC:DD:EE:FF (Dell)\n"),
                ("collectionDetails.txt", "guid: x\nrunDateFormatted: 2024-03-01 10:00:00\n"),
                ("detailedresults.csv", "IP,Hostname\n10.0.0.5,srv1.corp.local\n"));
            var scanData = new ScanDataService();
            var service = new OpenPortsParserService(new ZipFileUtil(), scanData, new OpenPortsFinderService(),
                new MacAddressFinderService(), new HostNameFinderService(scanData), new CollectionDetailService());

            var host = Assert.Single(service.GetOpenPorts(zip, "appliance-1"));

            Assert.Equal("10.0.0.5", host.Ip);
            Assert.Equal("appliance-1", host.ApplianceId);
            Assert.Equal(new[] { 22 }, host.OpenPorts.TcpPortsWithServices.Select(p => p.Key));
            Assert.Equal("ssh", host.OpenPorts.TcpPortsWithServices[0].Value);
            Assert.Equal(new[] { 161 }, host.OpenPorts.UdpPortsWithServices.Select(p => p.Key));
            Assert.Equal("AA:BB:CC:DD:EE:FF", host.MacAddress);
            Assert.Equal("srv1.corp.local", host.Hostname);
            Assert.Equal("2024-03-01 10:00:00Z", host.DetectedDate);
        }
    }
}
