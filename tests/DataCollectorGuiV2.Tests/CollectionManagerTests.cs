using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace DataCollectorGuiV2.Tests
{
    public class CollectionManagerTests
    {
        // The bundle's ending follows the product: HIPAA .hdf, PCI deep .pcd, PCI quick/net .pci,
        // CM GRC and the rest .zip; the network file is taken from beside the bundle and removed.
        [Theory]
        [InlineData(true, "", false, "b.hdf")]
        [InlineData(false, "deep", false, "b.pcd")]
        [InlineData(false, "net", false, "b.pci")]
        [InlineData(true, "deep", true, "b.zip")]
        [InlineData(false, "", false, "b.zip")]
        public void FinalZipAndCopy_names_the_bundle_for_the_product(bool hipaa, string pci, bool cmGrc, string bundle)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            NetworkDetective.DataCollection.workdir = dir;
            File.WriteAllText(Path.Combine(dir, "b.ndf"), "ndf");

            CollectionManager.FinalZipAndCopy(dir, "b", Path.Combine(dir, "pc"), true, false, false, hipaa, pci, "", "", "", cmGrc);

            using (ZipArchive z = ZipFile.OpenRead(Path.Combine(dir, bundle)))
                Assert.Equal(new[] { "b.ndf", "scan-date.txt" }, z.Entries.Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal));
            Assert.False(File.Exists(Path.Combine(dir, "b.ndf")));
        }

        [Fact]
        public void AddAdvancedSdfFlags_passes_on_security_skips_and_the_custom_url_file_only()
        {
            List<string> flags = new List<string>();
            CollectionManager.AddAdvancedSdfFlags(flags, new[] { "-skipsdfusb", "-skipad", "-skipporn", "-customurls", "urls.txt", "-skipzips" });
            Assert.Equal(new[] { "-skipsdfusb", "-skipporn", "-customurls", "urls.txt" }, flags);
        }
    }
}
