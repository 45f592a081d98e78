using System.IO;
using System.IO.Compression;
using System.Linq;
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
            return Make(files.Select(f => (f.name, new UTF8Encoding(false).GetBytes(f.text))).ToArray());
        }

        public static byte[] Make(params (string name, byte[] data)[] files)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    foreach (var (name, data) in files)
                    {
                        using (var s = zip.CreateEntry(name).Open())
                            s.Write(data, 0, data.Length);
                    }
                }
                return ms.ToArray();
            }
        }
    }
}
