using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace NetworkDetective.Tests
{
    public class TorlatixTests
    {
        [Fact]
        public void Network_run_with_its_flags_on_stdin_writes_the_ndf_and_with_security_the_sdf()
        {
            string dir = Path.Combine(Path.GetTempPath(), "torlatix-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "torlatix.exe") + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["SDC_PORT_SERVER"] = "127.0.0.1";
            using (Process p = Process.Start(psi))
            {
                var output = p.StandardOutput.ReadToEndAsync();
                // as the appliance starts it in place of nddc.exe: every flag on standard input
                p.StandardInput.WriteLine("\"-ipranges\" \"127.0.0.1\" \"-skipinternet\" \"-skipad\" \"-outbase\" \"ndscan-1\" \"-workdir\" \"" + dir + "\" \"-security\"");
                p.StandardInput.Close();
                Assert.True(p.WaitForExit(300000), output.IsCompleted ? output.Result : "");
            }

            Assert.True(File.Exists(Path.Combine(dir, "ndscan-1.ndf")));
            Assert.True(File.Exists(Path.Combine(dir, "ndscan-1.s3db")));
            Assert.True(File.Exists(Path.Combine(dir, "ndscan-1.sdf")));
            Directory.Delete(dir, true);
        }
    }
}
