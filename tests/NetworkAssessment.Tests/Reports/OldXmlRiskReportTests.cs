using System.IO;
using System.Text;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.33: the XML-era risk report is written from a scan read into NetworkAssessmentModel, with the issues the
    // scan raises: a user whose password never expires, a computer that never checked in and a populated OU.
    public class OldXmlRiskReportTests
    {
        [Fact]
        public void XmlRiskReportIsWritten()
        {
            string xml = "<Root><guid>g-1</guid><protocol>7</protocol><culture>en-US</culture><Run_date>3/1/2024 10:00:00 AM</Run_date>" +
                "<domains><domain><name>corp.local</name><computers><computer><Computer_Name>PC1</Computer_Name><IP_Addresses>10.0.0.5</IP_Addresses>" +
                "<DNS_Entries/><System_Eventlog/><Application_Eventlog/><Scheduled_Tasks/></computer></computers>" +
                "<users><user><User_Name>ann</User_Name><Enabled>Enabled</Enabled><PwdExpires>False</PwdExpires></user></users>" +
                "<ous><ou><name>Sales</name><isou>true</isou><numUser>1</numUser></ou></ous></domain></domains></Root>";
            NetworkAssessmentModel model = NetworkAssessmentParser.ParseXml(Encoding.UTF8.GetBytes(xml));

            ReportLogger.ClearLogs();
            byte[] bytes = ReportSummary.GenerateAssessmentDocumentBytes(new DefaultIndependentSoftStyle(), model, false, (OpenVas5Scan[])null, null);

            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Risk Report", text);
            Assert.Contains("1 enabled domain user has a password that is set to never expire.", text);
            Assert.Contains("1 computer was found as having not checked in during the past 30 days.", text);
            Assert.Contains("We discovered 1 populated Organizational Unit.", text);
        }
    }
}
