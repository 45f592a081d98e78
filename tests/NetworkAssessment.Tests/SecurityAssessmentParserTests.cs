using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.6: the per-computer XML files of an .sdf read into one SecurityAssessment: the newest run gives the date
    // and culture, outbound ports and URL tests per computer, the screen lock from the screen saver, the machine
    // inactivity limit or the security policy, and the protocol-leak summary.
    public class SecurityAssessmentParserTests
    {
        [Fact]
        public void SdfComputersAreReadIntoTheAssessment()
        {
            string pc1 = "<Root><SecurityDetective><culture>en-US</culture><Run_date>3/1/2024 9:00:00 AM</Run_date>" +
                "<ran-as><machine>PC1</machine></ran-as>" +
                "<outboundPorts><tcpPortsConnected>445, 80,80 x</tcpPortsConnected><tcpPortsNotConnected>25</tcpPortsNotConnected></outboundPorts>" +
                "<urls><url><location>Games.example.com</location><category>games</category><connected>true</connected>" +
                "<requestDomain>games.example.com</requestDomain><responseDomain>block.example.net</responseDomain></url></urls>" +
                "<run-options><screensaver>yes</screensaver></run-options><screensaver><screenSaverIsSecure>1</screenSaverIsSecure>" +
                "<screenSaveTimeOut>900</screenSaveTimeOut><localMachine><inactivityTimeoutSecs>600</inactivityTimeoutSecs></localMachine>" +
                "</screensaver></SecurityDetective></Root>";
            string pc2 = "<Root><SecurityDetective><culture>en-GB</culture><Run_date>05/03/2024 09:00:00</Run_date>" +
                "<ran-as><machine>PC2</machine></ran-as><policies><seceditOutput>[Registry Values]\r\n" +
                "MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System\\InactivityTimeoutSecs=4,300\r\n</seceditOutput></policies>" +
                "</SecurityDetective></Root>";

            SecurityAssessment sdf = SecurityAssessmentParser.ParseSdfContents(
                new List<byte[]> { Encoding.UTF8.GetBytes(pc1), Encoding.UTF8.GetBytes(pc2) });

            Assert.Equal(new DateTime(2024, 3, 5, 9, 0, 0), sdf.RunDate);
            Assert.Equal("en-GB", sdf.Culture);
            ComputerSecurityAssessment first = sdf.ComputerList.Single(c => c.computerName == "PC1");
            ComputerSecurityAssessment second = sdf.ComputerList.Single(c => c.computerName == "PC2");
            Assert.Equal(new[] { 80, 445 }, first.tcpPortConnected);
            Url url = Assert.Single(first.urlList);
            Assert.Equal("games.example.com", url.location);
            Assert.False(url.gotConnected);
            Assert.True(first.isScreenSaverSecure);
            Assert.Equal(600, first.screenSaverTimeout);
            Assert.True(second.isScreenSaverSecure);
            Assert.Equal(300, second.screenSaverTimeout);
            Assert.Equal(1, sdf.summaryEndPointsWithProtocolLeaks);
            Assert.Equal(new[] { 445 }, sdf.systemProtocolLeakagePortList);
        }
    }
}
