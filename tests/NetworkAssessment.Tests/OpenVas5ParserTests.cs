using System;
using System.Linq;
using System.Text;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.7: an OpenVAS 5 report (base64 XML, as the scan stores it) read into one OpenVas5Scan per host: findings
    // sorted by CVSS, severities counted, CVSS summed per host and per port, host name from the host details.
    public class OpenVas5ParserTests
    {
        [Fact]
        public void ReportIsGroupedPerHostWithTotals()
        {
            string Result(string host, string port, string threat, string name, string cvss) =>
                "<result><host>" + host + "</host><port>" + port + "</port><threat>" + threat + "</threat>" +
                "<nvt oid=\"1.3.6.1.4.1.25623.1.0.1\"><name>" + name + "</name><cvss_base>" + cvss + "</cvss_base></nvt></result>";
            string xml = "<report><report><results>" +
                Result("10.0.0.5", "https (443/tcp)", "Medium", "TLS renegotiation", "5.0") +
                Result("10.0.0.5", "https (443/tcp)", "High", "SSL weak ciphers", "7.5") +
                Result("10.0.0.6", "general/tcp", "Log", "OS detection", "0.0") +
                "</results><ports><port>https (443/tcp)<host>10.0.0.5</host><threat>High</threat></port></ports>" +
                "<host><ip>10.0.0.5</ip><detail><name>hostname</name><value>web1</value></detail></host></report></report>";

            var scans = OpenVas5Parser.ParseData(Convert.ToBase64String(Encoding.ASCII.GetBytes(xml)));

            Assert.Equal(new[] { "10.0.0.5", "10.0.0.6" }, scans.Select(s => s.ip).OrderBy(ip => ip));
            OpenVas5Scan web = scans.Single(s => s.ip == "10.0.0.5");
            Assert.Equal("web1", web.hostname);
            Assert.Equal(new[] { "SSL weak ciphers", "TLS renegotiation" }, web.resultList.Select(r => r.nvtName));
            Assert.Equal(1, web.resultHigh);
            Assert.Equal(1, web.resultMedium);
            Assert.Equal(12.5, web.cvssTotal);
            OpenVas5Port port = Assert.Single(web.portList);
            Assert.Equal(443, port.portNum);
            Assert.Equal(12.5, port.cvssTotal);
            Assert.Equal(2, port.issueCount);
            Assert.Equal(1, scans.Single(s => s.ip == "10.0.0.6").resultLog);
        }
    }
}
