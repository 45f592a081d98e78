using System;
using System.Linq;
using System.Text;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.1: an XML-era scan read into NetworkAssessmentModel: the header (run date read in the scan's culture),
    // domains with their computers and users (sorted, short name), and scan records marked in or out of AD and
    // linked to a computer through its DNS name.
    public class NetworkAssessmentParserTests
    {
        [Fact]
        public void XmlScanIsReadIntoTheModel()
        {
            string Pc(string name, string ip, string dns) => "<computer><Computer_Name>" + name + "</Computer_Name><IP_Addresses>" + ip +
                "</IP_Addresses><DNS_Entries>" + dns + "</DNS_Entries><System_Eventlog/><Application_Eventlog/><Scheduled_Tasks/></computer>";
            string xml = "<Root><guid>g-1</guid><protocol>7</protocol><culture>en-GB</culture><Run_date>01/03/2024 10:00:00</Run_date>" +
                "<domains><domain><name>corp.local</name><computers>" + Pc("PC2", "10.0.0.6", "") + Pc("PC1", "10.0.0.5", "pc1.corp.local") +
                "</computers><users><user><User_Name>bob</User_Name></user><user><User_Name>ann</User_Name></user></users></domain></domains>" +
                "<network><row><ip>10.0.0.5</ip><hostname>pc1.corp.local</hostname><macAddress>aa:bb:cc:dd:ee:ff</macAddress><non-ad>True</non-ad></row>" +
                "<row><ip>10.0.0.99</ip><hostname>printer1</hostname></row></network></Root>";

            NetworkAssessmentModel model = NetworkAssessmentParser.ParseXml(Encoding.UTF8.GetBytes(xml));

            Assert.Equal("g-1", model.Guid);
            Assert.Equal(7, model.Protocol);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), model.RunDate);
            Domain domain = Assert.Single(model.Domains);
            Assert.Equal("corp", domain.shortName);
            Assert.Equal(new[] { "PC1", "PC2" }, domain.Computers.Select(c => c.Name));
            Assert.Equal(new[] { "ann", "bob" }, domain.Users.Select(u => u.UserName));

            Assert.Equal(2, model.ScanRecords.Count);
            ScanRecord inAd = model.ScanRecords[0], outside = model.ScanRecords[1];
            Assert.Equal("False", inAd.NonAd);
            Assert.Same(domain.Computers[0], inAd.WindowsComputer);
            Assert.Equal("AA:BB:CC:DD:EE:FF", inAd.macAddress);
            Assert.Equal("True", outside.NonAd);
            Assert.Null(outside.WindowsComputer);
        }
    }
}
