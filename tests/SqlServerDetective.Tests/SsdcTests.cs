using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Ionic.Zip;
using Utility;
using Xunit;

namespace SqlServerDetective.Tests
{
    /// <summary>ssdc.exe started as the agent starts it: arguments on stdin.</summary>
    public class SsdcTests
    {
        internal static string Run(string exe, string args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write(args);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>A local port with nothing listening on it: the "unreachable server".</summary>
        internal static int ClosedPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ssdc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void VersionAndEncryptTokens()
        {
            Assert.Equal("1.101", Run("ssdc.exe", "-v"));
            Assert.Equal("Secr3t pwd", EncryptionUtil.DecryptFIPS(Run("ssdc.exe", "-encrypt2 \"Secr3t pwd\"")));
            Assert.Equal("Secr3t", EncryptionUtil.Decrypt(Run("ssdc.exe", "-enc Secr3t")));
        }

        [Fact]
        public void ConnectionTestAgainstUnreachableServerFails()
        {
            string dir = NewDir();
            string epwd = EncryptionUtil.EncryptFIPS("Secr3t");
            string output = Run("ssdc.exe", "-workdir " + dir + " -server 127.0.0.1 -port " + ClosedPort() + " -user sa -epwd2 " + epwd + " -testfile test.txt -test");

            Assert.Contains("CONNECTION FAILED!", output);
            string test = File.ReadAllText(Path.Combine(dir, "test.txt"));
            Assert.StartsWith("CONNECTION FAILED!", test);
            Assert.Contains("User ID=sa;Password=xxxxxxxx;", test);
            Assert.DoesNotContain("Secr3t", test);
            Assert.True(File.Exists(Path.Combine(dir, "sqldc-pid.txt")));
            Assert.False(Directory.Exists(Path.Combine(dir, "ddf")));
        }

        [Fact]
        public void ParamFileRedirectChkpidAndZipWorkdir()
        {
            string dir = NewDir();
            File.WriteAllText(Path.Combine(dir, "params.txt"), "-consoleredirect\r\n-chkpid\r\n");
            Assert.Equal("", Run("ssdc.exe", "-workdir " + dir + " -file params.txt"));
            Assert.Equal("Not running. PID file not found.", File.ReadAllText(Path.Combine(dir, "sqldc-stdout.txt")).Trim());

            // a live process that is not ssdc
            File.WriteAllText(Path.Combine(dir, "sqldc-pid.txt"), Process.GetCurrentProcess().Id.ToString());
            Assert.Equal("Not running. PID is a different exe.", Run("ssdc.exe", "-workdir " + dir + " -chkpid"));

            string zip = Path.Combine(NewDir(), "work.zip");
            Assert.Equal("", Run("ssdc.exe", "-workdir " + dir + " -zipworkdir " + zip));
            using (ZipFile z = ZipFile.Read(zip))
            {
                Assert.Contains(z.Entries, e => e.FileName.EndsWith("/sqldc-pid.txt"));
                Assert.Contains(z.Entries, e => e.FileName.EndsWith("/params.txt"));
            }
        }
    }
}
