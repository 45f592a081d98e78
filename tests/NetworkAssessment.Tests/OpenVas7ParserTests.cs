using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas.OpenVas7;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.7: an OpenVAS 7 scan zip read into OpenVas7Scan cards, one per IP; excluded severities, OIDs and IPs
    // keep their ports but add no finding.
    public class OpenVas7ParserTests
    {
        private const string Header = "IP,Hostname,Port,Port Protocol,CVSS,Severity,NVT Name,Summary,Specific Result,NVT OID,CVEs,QOD\n";

        [Fact]
        public void FindingsAreGroupedPerHostAndExcludesAreApplied()
        {
            byte[] zip = ScanZip.Make(("detailedresults.csv", Header +
                "10.0.0.7,web1,443,tcp,7.5,High,SSL weak ciphers,Weak ciphers,,1.3.6.1.4.1.25623.1.0.1,CVE-2016-2183,80\n" +
                "10.0.0.7,web1,443,tcp,9.8,High,SSL weak ciphers,Weak ciphers,,1.3.6.1.4.1.25623.1.0.1,,80\n" +
                "10.0.0.7,web1,22,tcp,0,Log,SSH banner,Banner,,1.3.6.1.4.1.25623.1.0.2,,80\n" +
                "10.0.0.7,web1,161,udp,5.0,Medium,SNMP public,Community,,1.3.6.1.4.1.25623.1.0.3,,80\n" +
                "10.0.0.9,db1,1433,tcp,5.0,Medium,MSSQL,Found,,1.3.6.1.4.1.25623.1.0.4,,80\n"));
            var scans = new List<OpenVas7Scan>();

            OpenVas7Parser.Parse(scans, zip,
                new List<OpenVas7Exclude> { new OpenVas7Exclude("1.3.6.1.4.1.25623.1.0.3", "") },
                new List<string> { "10.0.0.9" },
                new List<string> { "Log" });

            var scan = Assert.Single(scans);
            Assert.Equal("10.0.0.7", scan.ip);
            Assert.Equal("web1", scan.hostname);
            Assert.Equal(new[] { 22, 443 }, scan.tcpPortList.OrderBy(p => p));
            Assert.Equal(new[] { 161 }, scan.udpPortList);
            var nvt = Assert.Single(scan.nvtList);
            Assert.Equal("SSL weak ciphers", nvt.nvtName);
            Assert.Equal(2, nvt.resultList.Count);
            Assert.Equal(9.8, nvt.highestCvss);
            Assert.Equal(9.8, scan.cvssHighest);
            Assert.True(scan.hasQod);
        }
    }
}
