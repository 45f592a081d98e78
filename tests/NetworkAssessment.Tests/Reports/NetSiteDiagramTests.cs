using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.31: the SQLite-era site diagram is written as Visio pages: the domain overview, then one page per operating
    // system naming its computers.
    public class NetSiteDiagramTests
    {
        [Fact]
        public void PerOsDiagramsAreWritten()
        {
            string db = TestDb.Create("site.s3db", MspBdrTests.Sql);
            var output = new MemoryStream();
            using (var data = new AssessmentData(db))
            {
                ReportLogger.ClearLogs();
                SQLite.Reports.AssessmentVsd.GenerateAssessmentDiagramVsdzip(data.reportStyle, output, data, Path.GetDirectoryName(db), null, new string[0],
                    new Issue.ReportParameterCollection(new List<string>(), new List<string>()));
            }
            using (var zip = new ZipArchive(new MemoryStream(output.ToArray())))
            {
                List<string> pages = zip.Entries.OrderBy(e => e.Name).Select(e => new StreamReader(e.Open()).ReadToEnd()).ToList();
                Assert.Equal(3, pages.Count);
                Assert.Contains("PC7", pages[1]);
                Assert.DoesNotContain("SRV1", pages[1]);
                Assert.Contains("SRV1", pages[2]);
            }
            Directory.Delete(Path.GetDirectoryName(db), true);
        }
    }
}
