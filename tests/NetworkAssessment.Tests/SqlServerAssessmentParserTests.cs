using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using NetworkAssessment.MsSqlServer.Data;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.4: a .ddf (ddf/ddf.dat header, ddf/results.dat = the collector's SqlServer object, serialized and encrypted)
    // read into SqlServerAssessment; missing parts of the server come back empty, and results that don't decrypt
    // leave the header without data.
    public class SqlServerAssessmentParserTests
    {
        [Fact]
        public void DdfIsReadWithItsDecryptedResults()
        {
            var server = new SqlServer { Server = "SQL01", Instance = "MSSQLSERVER", Version = "15.0.2000.5",
                Databases = new List<Database> { new Database { Name = "Sales" } } };
            byte[] results;
            using (var ms = new MemoryStream())
            {
                new DataContractSerializer(typeof(SqlServer)).WriteObject(ms, server);
                results = ms.ToArray();
            }
            byte[] header = Encoding.UTF8.GetBytes("<Root><runDate>3/2/2024 10:30:00 AM</runDate><guid>g-9</guid>" +
                "<sqlVersion>2019</sqlVersion><culture>en-GB</culture></Root>");

            SqlServerAssessment ddf = SqlServerAssessmentParser.ParseDdf(
                ScanZip.Make(("ddf/ddf.dat", header), ("ddf/results.dat", EncryptionUtil.Encrypt(results))));

            Assert.Equal("g-9", ddf.guid);
            Assert.Equal("2019", ddf.sqlServerVersion);
            Assert.Equal("en-GB", ddf.culture);
            Assert.Equal("SQL01", ddf.Data.Server);
            Assert.Equal("Sales", Assert.Single(ddf.Data.Databases).Name);
            Assert.Equal("", ddf.Data.HostComputer.Domain.Name);
            Assert.Empty(ddf.Data.Jobs);

            SqlServerAssessment broken = SqlServerAssessmentParser.ParseDdf(
                ScanZip.Make(("ddf/ddf.dat", header), ("ddf/results.dat", new byte[] { 1, 2, 3, 4 })));
            Assert.Equal("g-9", broken.guid);
            Assert.Null(broken.Data);
        }
    }
}
