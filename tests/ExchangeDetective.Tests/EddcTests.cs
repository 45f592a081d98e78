using System;
using System.Diagnostics;
using System.IO;
using ExchangeDetective;
using Utility;
using Xunit;

namespace ExchangeDetective.Tests
{
    // eddc.exe (040) run as the appliance runs it, in its own process. There is no PowerShell
    // under Mono, so a collection ends as the code handles a failed connection.
    public class EddcTests
    {
        static string Eddc(string stdin, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eddc.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                if (stdin != null) p.StandardInput.WriteLine(stdin);
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(120000));
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        internal static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eddc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact] // J040.1
        public void VersionAndEncryptSwitchesPrintAndExit()
        {
            Assert.Equal(ExchangeDataCollector.Version.version, Eddc(null, "-v").Trim());
            Assert.Equal("s3cret", EncryptionUtil.Decrypt(Eddc(null, "-encrypt", "s3cret").Trim()));
            Assert.Equal("s3cret", EncryptionUtil.DecryptFIPS(Eddc(null, "-enc2", "s3cret").Trim()));
        }

        [Fact] // J040.2: the wizard runs eddc.exe -test <flags> and shows stdout
        public void TestSwitchPrintsTheFailedConnection()
        {
            string output = Eddc(null, "-test", "-server", "localhost", "-user", "admin", "-pwd", "pw");
            Assert.Contains("Testing connection to Exchange...", output);
            Assert.Contains("CONNECTION FAILED!" + Environment.NewLine, output);
            Assert.DoesNotContain("Connection Successful.", output);
        }

        [Fact] // J040.3: arguments on stdin, as the appliance sends them
        public void CollectionEndsAtTheFailedConnectionWithoutAnEdf()
        {
            string dir = NewDir();
            string output = Eddc("-server localhost -user admin -epwd " + EncryptionUtil.Encrypt("pw") + " -outbase exchangescan-7 -workdir \"" + dir + "\"");
            Assert.Contains("  7 - Generating final output file", output);
            Assert.Contains("STEP 1 - Connecting to Exchange on localhost", output);
            Assert.Contains("Failed to connect to Exchange: ", output);
            Assert.Contains("PerformConnection : Error: ", File.ReadAllText(Path.Combine(dir, "collection.log")));
            Assert.Contains("Failed to connect to Exchange: ", File.ReadAllText(Path.Combine(dir, "run.log")));
            Assert.False(File.Exists(Path.Combine(dir, "exchangescan-7.edf")));
        }

        [Fact] // J008.1: -exchangeversion 2003 hands the collection to Exchange2003, which stops at its WMI test
        public void Exchange2003CollectionStopsAtTheWmiTest()
        {
            string dir = NewDir();
            string output = Eddc("-exchangeversion 2003 -server localhost -domain example.test -user admin -pwd pw -outbase exchangescan-8 -workdir \"" + dir + "\"");
            Assert.Contains("WMI Failed: ", output);
            Assert.StartsWith("WMI Failed: ", File.ReadAllText(Path.Combine(dir, "errLog.log")));
            Assert.False(File.Exists(Path.Combine(dir, "exchangescan-8.edf")));
        }

        [Fact] // J008.2
        public void Exchange2003TestConnectionReportsTheWmiFailure()
        {
            Assert.StartsWith("WMI Failed: ", Exchange2003.TestConnection("localhost", "admin", "pw", "example.test", 5));
        }
    }
}
