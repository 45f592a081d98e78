using System;
using System.Collections.Generic;
using System.IO;
using Utility;
using Xunit;

namespace Utility.Tests
{
    public class FileFormatTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "utility-tests-" + Guid.NewGuid().ToString("N"));

        public FileFormatTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        string P(string name) { return Path.Combine(dir, name); }

        [Fact]
        public void ZipRoundTrip()
        {
            File.WriteAllText(P("a.sdf"), "security");
            File.WriteAllText(P("scan-date.txt"), "2026-01-01");
            string zip = P("out.zip");
            // the callers join paths with '\\' (MONO_IOMAP=all maps them)
            Zip.Compress(zip, new List<string> { dir + "\\a.sdf", P("scan-date.txt"), P("missing.wdf") }, dir + "\\ziptmp");
            Assert.False(Directory.Exists(P("ziptmp")));

            Zip.Extract(zip, P("x"));
            Assert.Equal(new[] { "a.sdf", "scan-date.txt" }, Array.ConvertAll(Directory.GetFiles(P("x")), f => Path.GetFileName(f)).OrderForTest());
            Assert.Equal("security", File.ReadAllText(P("x/a.sdf")));

            // a folder zipped with its path, the path then stripped, an entry read back
            Directory.CreateDirectory(P("tmp/scan/edf"));
            File.WriteAllText(P("tmp/scan/edf/edf.dat"), "exchange");
            string zip2 = P("scan.zip");
            Zip.CompressFolder(zip2, P("tmp/scan"), true);
            Zip.RemovePath(zip2, P("tmp/scan"));
            string contents = "";
            Zip.GetFileContentsFromZip(zip2, "edf/edf.dat", ref contents);
            Assert.Equal("exchange", contents);
            Zip.GetFileContentsFromZip(zip2, "edf/none.dat", ref contents);
            Assert.Equal("", contents);
        }

        [Fact]
        public void ZipFolderGivenRelativeWithBackslashes()
        {
            // as 005's getlogs and lastscan: CompressFolder(@"tmp\x.zip", @"tmp\x", true), then RemovePath
            string rel = "ziptest-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(rel + "/scan/log");
            try
            {
                File.WriteAllText(rel + "/scan/log/main.dbg", "debug");
                Zip.CompressFolder(rel + @"\scan.zip", rel + @"\scan", true);
                Zip.RemovePath(rel + @"\scan.zip", rel + "/scan");
                string contents = "";
                Zip.GetFileContentsFromZip(Path.GetFullPath(rel + "/scan.zip"), "log/main.dbg", ref contents);
                Assert.Equal("debug", contents);
            }
            finally { Directory.Delete(rel, true); }
        }

        [Fact]
        public void LogNamingAndRotation()
        {
            for (int i = 1; i <= 4; i++)
            {
                Log log = new Log(dir, "main.debug.log");
                log.LogsToKeep = 2;
                log.Open();
                log.Write("run " + i, 2);
                log.Close();
            }
            Assert.EndsWith(": " + "  run 4", File.ReadAllText(P("main.debug.log")).TrimEnd());
            Assert.Contains("run 3", File.ReadAllText(P("main.debug.1.log")));
            Assert.Contains("run 2", File.ReadAllText(P("main.debug.2.log")));
            Assert.False(File.Exists(P("main.debug.3.log")));

            // no rotation: the log is overwritten; rotated logs go to PreviousDirectory when set
            Log plain = new Log(dir, "plain", "txt");
            plain.Open(); plain.Write("one"); plain.Close();
            plain.Open(); plain.Write("two"); plain.Close();
            Assert.DoesNotContain("one", File.ReadAllText(P("plain.txt")));
            Log moved = new Log(dir, "plain", "txt");
            moved.PreviousDirectory = P("previous");
            moved.LogsToKeep = 1;
            moved.Open(); moved.Close();
            Assert.Contains("two", File.ReadAllText(P("previous/plain.1.txt")));
        }
    }

    static class TestExtensions
    {
        public static string[] OrderForTest(this string[] a) { Array.Sort(a, StringComparer.Ordinal); return a; }
    }
}
