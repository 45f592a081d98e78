using System.Collections.Generic;
using System.IO;
using System.Linq;
using ITGlueServer;
using ITGlueUtil;
using NetworkAssessment.Itglue;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.34: a network scan is exported to IT Glue (the local stand-in): each scanned computer becomes a
    // configuration of the organization, and its domain an AD Domain flexible asset of a type the export adds.
    public class MspItglueExportTests
    {
        [Fact]
        public void ComputersAreExportedAsConfigurations()
        {
            string db = TestDb.Create("ndf.s3db",
                "CREATE TABLE collectionDetails (property TEXT, value TEXT);" +
                "INSERT INTO collectionDetails VALUES ('culture','en-US'),('guid','g-1'),('protocol','12')," +
                "('runDateFormatted','2024-03-02 10:30:00');" +
                "CREATE TABLE domains (id INTEGER, name TEXT, maxPwdAge TEXT, shortName TEXT, isWorkgroup TEXT);" +
                "INSERT INTO domains VALUES (1,'corp.local','42.00:00:00','CORP','False');" +
                "CREATE TABLE computers (id INTEGER, name TEXT, domainId INTEGER);" +
                "INSERT INTO computers VALUES (1,'PC1',1),(2,'LAPTOP',-1);");
            using (var server = new StandInServer("test-key").Start())
            using (var data = new AssessmentData(db))
            {
                server.Add("configuration_types", new { name = "Computer" }); // an account's default configuration type
                long orgId = server.Add("organizations", new { name = "Acme" });
                var glueHelper = new ITGlueHelper(server.Endpoint, "test-key");

                var exporter = new ItglueExporter();
                exporter.Export(glueHelper, data, orgId, new ExportOptions { ExportComputers = true, ExportFlexibleAssets = true }, null, null, null,
                    new string[0], false, new List<string>(), new List<FatMappingSelection>());

                var names = glueHelper.GetConfigurations(orgId, false).Select(c => c["attributes"]["name"].ToString()).OrderBy(n => n);
                Assert.Equal(new[] { "LAPTOP", "PC1" }, names);
                long domainType = exporter.GetInstalledFlexibleAssetTypes(glueHelper)["AD Domain"];
                var domain = glueHelper.GetFlexibleAssetByType(domainType, orgId).Single();
                Assert.Equal("CORP", domain["attributes"]["traits"]["netbios-name"].ToString());
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
