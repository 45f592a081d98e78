using System;
using System.Data.SQLite;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace ReportGenerator.Tests
{
    // A site's scans as the collectors leave them (a zipped scan database, an encrypted security scan) and a report
    // task naming a network, a security, a HIPAA and a BDR report, one that needs an Exchange scan, and an unknown one.
    internal static class Site
    {
        public const string Task = "<ScheduledReport><AccountId>ACME</AccountId><UserName>u</UserName><Password>p</Password><SiteName>site1</SiteName>" +
            "<SelectedReports><string>NetworkClientRiskReport2</string><string>SecurityClientRiskReport2</string><string>HIPAARiskAnalysis2</string>" +
            "<string>BdrNeedsAnalysisReport2</string><string>ExchangeClientRiskReport2</string><string>NoSuchReport</string></SelectedReports>" +
            "<Customization><Locale>en-US</Locale></Customization><NotificationUsers><string>it@example.com</string></NotificationUsers>" +
            "<NotificationSubjects><string>Reports</string></NotificationSubjects><DeliveryOption>EmailAttachment</DeliveryOption>" +
            "<InDocWanted>false</InDocWanted></ScheduledReport>";

        public static void WriteScans(string dir)
        {
            Directory.CreateDirectory(dir);
            string db = Path.Combine(dir, "site1.s3db");
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                new SQLiteCommand(
                    "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
                    "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12'),('runDateFormatted','2024-03-02 10:30:00');" +
                    "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
                    "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
                    "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER, os TEXT, wmiWorks TEXT, access TEXT, ipAddresses TEXT, lastLogon TEXT);" +
                    "INSERT INTO computers VALUES (1,'SRV1',1,'Windows Server 2019 Standard','True','enabled','10.0.0.5','2024-03-01 08:00:00')," +
                    "(2,'PC7',1,'Windows 10 Pro','True','enabled','10.0.0.7','2024-03-01 08:00:00');" +
                    "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
                    "INSERT INTO users VALUES (1,'ann',1,'enabled');", conn).ExecuteNonQuery();
            }
            SQLiteConnection.ClearAllPools();
            using (var zip = new ZipFile())
            {
                zip.AddFile(db, "");
                zip.Save(Path.Combine(dir, "site1.ndf"));
            }
            File.Delete(db);
            string pc7 = "<Root><SecurityDetective><culture>en-US</culture><Run_date>3/1/2024 9:00:00 AM</Run_date><ran-as><machine>PC7</machine></ran-as>" +
                "<outboundPorts><tcpPortsConnected>445</tcpPortsConnected><tcpPortsNotConnected>25</tcpPortsNotConnected></outboundPorts></SecurityDetective></Root>";
            File.WriteAllText(Path.Combine(dir, "PC7-0A0000000007.sdf"), Utility.EncryptionUtil.EncryptFIPS(pc7));
        }

        // The texts of a written .docx, joined by "|".
        public static string Text(string docx)
        {
            using (var zip = ZipFile.Read(docx))
            using (var ms = new MemoryStream())
            {
                zip["word/document.xml"].Extract(ms);
                return System.Text.RegularExpressions.Regex.Replace(Encoding.UTF8.GetString(ms.ToArray()), "<[^>]+>", "|");
            }
        }
    }
}
