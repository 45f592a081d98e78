using System.IO;
using System.IO.Compression;
using System.Text;

// OpenVas7Parser keeps its KEV service in a static field: run one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace NetworkAssessment.Tests
{
    // Builds a scan zip in memory with the named text files, as the collector writes them.
    internal static class ScanZip
    {
        public static byte[] Make(params (string name, string text)[] files)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (var (name, text) in files)
                    {
                        using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false)))
                            w.Write(text);
                    }
                }
                return ms.ToArray();
            }
        }
    }
}
