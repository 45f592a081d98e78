using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.2 and J023.3: SQLite-era scans. A .ndf zip holding the scan database is extracted and opened as
    // AssessmentData (collection details, domains without repeats, the counts the reports read with system accounts
    // left out), also from the database's bytes; a phone database is opened as MobileAssessmentData; the .adf and .azdf
    // that msclouddc (010) writes from the Graph and Azure stand-ins are opened as CloudData and AzureData.
    public class AssessmentDataTests
    {
        private const string NdfSql =
            "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
            "INSERT INTO collectionDetails VALUES ('culture','en-GB'),('guid','g-7'),('protocol','12')," +
            "('runDate','01/02/2023 08:00:00'),('runDateFormatted','2024-03-02 10:30:00');" +
            "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
            "INSERT INTO domains VALUES (2,'corp.local','42.00:00:00','CORP','False'),(1,'branch.local','','BRANCH','False')," +
            "(2,'corp.local','42.00:00:00','CORP','False');" +
            "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER);" +
            "INSERT INTO computers VALUES (1,'PC1',2),(2,'PC2',1),(3,'LAPTOP',-1);" +
            "CREATE TABLE users (id INTEGER, name TEXT, domainId INTEGER, access TEXT);" +
            "INSERT INTO users VALUES (1,'ann',2,'enabled'),(2,'HEALTHMAILBOX01',2,'enabled'),(3,'old',1,'disabled');";

        [Fact]
        public void NdfDatabaseIsLoaded()
        {
            string db = TestDb.Create("ndf.s3db", NdfSql);
            string dir = Path.GetDirectoryName(db), ndf = Path.Combine(dir, "site1.ndf"), s3db = null;
            File.WriteAllBytes(ndf, ScanZip.Make(("ndf.s3db", File.ReadAllBytes(db))));
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            SqliteHelper.ExtractS3DB(ndf, outDir, ref s3db);

            using (var data = new AssessmentData(Path.Combine(outDir, s3db)))
            {
                Assert.Equal("en-GB", data.culture);
                Assert.Equal("g-7", data.guid);
                Assert.Equal(12, data.protocol);
                Assert.Equal(new DateTime(2024, 3, 2, 10, 30, 0), data.runDate);
                Assert.Equal(new[] { "branch.local", "corp.local" }, data.domains.Select(d => d.Name));
                Assert.Equal(TimeSpan.FromDays(42), data.domains[1].maxPwdAge);
                Assert.Equal(2, data.GetDomainComputersTotal());
                Assert.Equal(1, data.GetEnabledUsersCount());
                Assert.Equal(1, data.GetDisabledUsersCount());
            }
            using (var fromBytes = new AssessmentData(File.ReadAllBytes(db), dir))
                Assert.Equal("g-7", fromBytes.guid);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PhoneDatabaseIsLoaded()
        {
            string db = TestDb.Create("phone.s3db",
                "CREATE TABLE phone (id INTEGER); INSERT INTO phone VALUES (1);" +
                "CREATE TABLE phone_props (name TEXT, value TEXT);" +
                "INSERT INTO phone_props VALUES ('model','Pixel 7'),('model','other'),('imei','null');" +
                "CREATE TABLE android_metadata (locale TEXT); INSERT INTO android_metadata VALUES ('en_US');" +
                "CREATE TABLE apps (id INTEGER, isSystem TEXT); INSERT INTO apps VALUES (1,'false'),(2,'true'),(3,'false');" +
                "CREATE TABLE apps_props (id INTEGER, name TEXT, value TEXT);" +
                "INSERT INTO apps_props VALUES (1,'name','Maps'),(1,'ACCESS_FINE_LOCATION','1'),(2,'name','Settings')," +
                "(2,'ACCESS_FINE_LOCATION','1'),(3,'name','Notes'),(3,'ACCESS_FINE_LOCATION','0');");

            using (var phone = new MobileAssessmentData(db))
            {
                var props = phone.GetPhoneProperties();
                Assert.Equal("Pixel 7", props["model"]);
                Assert.Equal("n/a", props["imei"]);
                Assert.Equal("en_US", phone.GetPhoneLocale());
                Assert.Equal(new[] { "Maps" }, phone.GetAppsWithPermission("ACCESS_FINE_LOCATION"));
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }

        [Fact]
        public void CloudScansFromTheCollectorAreLoaded()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory, dir = Path.Combine(Path.GetTempPath(), "na-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            using (var graph = new GraphServer.GraphStandIn("app", "secret", File.ReadAllText(Path.Combine(bin, "sample-tenant.json"))))
            using (var azure = new AzureServer.AzureStandIn("app", "secret", File.ReadAllText(Path.Combine(bin, "resources.json"))))
            {
                string exe = Path.GetFullPath(Path.Combine(bin, "../../../../../010_MSCloudDataCollector/bin", new DirectoryInfo(bin).Parent.Name, "net48/msclouddc.exe"));
                var start = new ProcessStartInfo("mono", $"\"{exe}\" -workdir \"{dir}\" -usePlainCreds true -mscloudclientid app -mscloudclientsecret secret " +
                    $"-mscloudtenantid 4D2C8E1A-5B3F-4E6D-9A7C-1F0E2D3C4B5A -graphbaseurl {graph.BaseUrl} -azurebaseurl {azure.BaseUrl}")
                    { WorkingDirectory = Path.GetDirectoryName(exe), UseShellExecute = false, RedirectStandardInput = true };
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process run = Process.Start(start))
                {
                    run.StandardInput.Close();
                    Assert.True(run.WaitForExit(300000), "msclouddc did not finish");
                }
            }
            DateTime scanDate = DateTime.Parse(File.ReadAllText(Path.Combine(dir, "scan-date.txt")), System.Globalization.CultureInfo.InvariantCulture);
            string adf = null, azdf = null, outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            SqliteHelper.ExtractS3DB(Path.Combine(dir, "azure-collection.adf"), outDir, ref adf);
            SqliteHelper.ExtractS3DB(Path.Combine(dir, "azure-collection.azdf"), outDir, ref azdf);
            using (var cloud = new CloudData(Path.Combine(outDir, adf)))
            using (var azureData = new AzureData(Path.Combine(outDir, azdf)))
            {
                Assert.True(Guid.TryParse(cloud.guid, out _) && Guid.TryParse(azureData.guid, out _));
                Assert.Equal(scanDate, azureData.runDate);
                Assert.InRange(cloud.runDate, scanDate.AddMinutes(-1), scanDate.AddMinutes(5));
                Assert.Equal(new[] { "Ada Admin", "Ben Builder", "Cy Guest" }, cloud.GetUsers().Select(u => u.DisplayName).OrderBy(n => n));
                Assert.Equal(1, azureData.GetVirtualMachineCount());
            }
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            Directory.Delete(dir, true);
        }
    }
}
