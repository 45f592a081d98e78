using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ionic.Zip;
using Xunit;

namespace Utility.Tests
{
    public class UpdaterTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "updater-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose() { try { Directory.Delete(dir, true); } catch { } }

        /// <summary>
        /// An update dropped into manual-update beside the updater (033, 043) is taken up: unpacked through
        /// Zip.Extract into tmp\update, then its update script is started (Mono has no PowerShell to run it).
        /// </summary>
        [Theory]
        [InlineData("NetworkDetectiveServiceUpdater.exe", "AgentUpdate.zip", "agent-update.ps1")]
        [InlineData("NetworkGlueUpdater.exe", "NetworkGlueCollectorUpdate.zip", "ngc-update.ps1")]
        public void ManualUpdateIsUnpackedAndItsScriptStarted(string exe, string updateZip, string script)
        {
            Directory.CreateDirectory(Path.Combine(dir, "manual-update"));
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("version.txt", "2026.11.01.01");
                zip.AddEntry(script, "Write-Output update");
                zip.Save(Path.Combine(dir, "manual-update", updateZip));
            }

            ProcessStartInfo start = new ProcessStartInfo("mono-service", "--no-daemon -l:" + Path.Combine(dir, "updater.lock") + " " + exe) { UseShellExecute = false, WorkingDirectory = dir };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            string log = Path.Combine(dir, "update.log");
            using (Process updater = Process.Start(start))
            {
                for (DateTime until = DateTime.Now.AddSeconds(60); DateTime.Now < until && !(File.Exists(log) && File.ReadAllText(log).Contains("Done.")); ) Thread.Sleep(500);
                updater.Kill();
                updater.WaitForExit();
            }

            Assert.Equal("2026.11.01.01", File.ReadAllText(Path.Combine(dir, "tmp", "update", "version.txt")));
            Assert.Contains("Running update script...", File.ReadAllText(log));
            Assert.False(File.Exists(Path.Combine(dir, "manual-update", updateZip)));
        }
    }
}
