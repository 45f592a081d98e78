using System.IO;
using NetworkAssessment.Reports.AWSAssessmentReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.22: the AWS assessment is written from an AWS scan database (tables as the AWS collector creates them) as a
    // Word document holding the account's contact and its EC2 instance.
    public class InsAwsReportTests
    {
        private const string Sql =
            "CREATE TABLE CollectionDetails (Guid TEXT, AWSLibCollectorVersion TEXT, RunDateLocalTime TEXT, RunDateUTC TEXT, " +
            "TimeZone TEXT, Culture TEXT, Duration TEXT, AuthenticationWorked INTEGER);" +
            "INSERT INTO CollectionDetails VALUES ('g-1','1','2024-03-02 10:30:00','2024-03-02 10:30:00','UTC','en-US','5',1);" +
            "CREATE TABLE AccountInfoPELMEVAN (FullName TEXT, Address TEXT, City TEXT, State TEXT, PostalCode TEXT, " +
            "CountryCode TEXT, PhoneNumber TEXT, CompanyName TEXT, WebsiteUrl TEXT, ContactType TEXT);" +
            "INSERT INTO AccountInfoPELMEVAN VALUES ('Ann Lee','1 Main St','Springfield','IL','62701','US','555-0100'," +
            "'Acme Corp','acme.example','Primary');" +
            "CREATE TABLE AccountsPELMEVAN (AccountID TEXT); INSERT INTO AccountsPELMEVAN VALUES ('123456789012');" +
            "CREATE TABLE EC2InstancesPELMEVAN (InstanceId TEXT, Architecture TEXT, ImageId TEXT, InstanceLifeCycle TEXT, " +
            "InstanceType TEXT, Ipv6Address TEXT, KeyName TEXT, LaunchTime TEXT, PrivateDnsName TEXT, PrivateIpAddress TEXT, " +
            "PublicDnsName TEXT, PublicIpAddress TEXT, State TEXT, SubnetId TEXT, VpcId TEXT, SecurityGroupNames TEXT, " +
            "SecurityGroupIDs TEXT, Monitoring TEXT);" +
            "INSERT INTO EC2InstancesPELMEVAN VALUES ('i-0abc','x86_64','ami-1','normal','t3.micro','','key1'," +
            "'2024-03-01 08:00:00','ip-10-0-0-5','10.0.0.5','','','running','subnet-1','vpc-1','web','sg-1','disabled');";

        [Fact]
        public void AwsAssessmentIsWritten()
        {
            string db = TestDb.Create("aws.s3db", Sql);
            byte[] bytes;
            using (var aws = new AwsData(db))
            {
                ReportLogger.ClearLogs();
                aws.reportStyle.TimeZone = "UTC"; // the report's zone as the host sets it; Mono here knows no Windows zone names
                bytes = new AWSAssessmentReport().GenerateDocumentBytes(DefaultTheme.Create(), aws.reportStyle, aws);
            }
            Assert.True(bytes.Length > 0, ReportLogger.GetLogs());
            string text = MspDocText.Docx(new MemoryStream(bytes));
            Assert.Contains("Primary Contact Information", text);
            Assert.Contains("Ann Lee", text);
            Assert.Contains("i-0abc", text);
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
