using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using ExchangeDetective;
using Utility;
using Xunit;

namespace ExchangeDetective.Tests
{
    // eddc.exe (040) run as the appliance runs it, in its own process, against the PowerShell
    // stand-in answering from stubs/System.Management.Automation/sample-org.json.
    public class EddcTests
    {
        internal static string Eddc(string stdin, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "eddc.exe");
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["EXCHANGE_ORG_FILE"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-org.json");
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
        public void TestSwitchChecksTheCredentials()
        {
            string output = Eddc(null, "-test", "-server", "exch01", "-user", "\"CORP\\admin\"", "-epwd2", EncryptionUtil.EncryptFIPS("Exch p1"));
            Assert.Contains("Testing connection to Exchange...", output);
            Assert.Contains("Connection Successful.", output);

            output = Eddc(null, "-test", "-server", "exch01", "-user", "\"CORP\\admin\"", "-pwd", "wrong");
            Assert.Contains("CONNECTION FAILED!" + Environment.NewLine + "Connecting to remote server exch01 failed", output);
            Assert.Contains("Access is denied.", output);

            output = Eddc(null, "-test", "-server", "exch01", "-user", "\"CORP\\admin\"", "-epwd2", "notatoken");
            Assert.Contains("CONNECTION FAILED!" + Environment.NewLine + "Error decoding password: ", output);
        }

        [Fact] // J040.3: arguments on stdin, as the appliance sends them
        public void CollectionWritesTheOrganisationIntoTheEdf()
        {
            string dir = NewDir();
            string output = Eddc("-server exch01 -user CORP\\admin -epwd " + EncryptionUtil.Encrypt("wrong") + " -outbase exchangescan-7 -workdir \"" + dir + "\"");
            Assert.Contains("Failed to connect to Exchange: ", output);
            Assert.Contains("PerformConnection : Error: ", File.ReadAllText(Path.Combine(dir, "collection.log")));
            Assert.False(File.Exists(Path.Combine(dir, "exchangescan-7.edf")));

            output = Eddc("-server exch01 -user CORP\\admin -epwd " + EncryptionUtil.Encrypt("Exch p1") + " -outbase exchangescan-7 -workdir \"" + dir + "\"");
            Assert.Contains("  7 - Generating final output file", output);
            Assert.Contains("STEP 1 - Connecting to Exchange on exch01", output);
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, "exchangescan-7.edf")))
            {
                Assert.Equal("Ann Lee", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/users/00001.csv"), 1, "DisplayName"));
                Assert.Equal("Sales", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/users/00001.csv"), 1, "Department"));
                Assert.Equal("frontdesk@corp.example", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/mailboxes/00003.csv"), 1, "PrimarySmtpAddress"));
                Assert.Equal("iPhone", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/activesyncdevicestats/00001.csv"), 1, "DeviceType"));
                Assert.Null(zip.GetEntry("edf/mailboxstats/00003.csv"));
                string[][] breakdown = EdfLayoutTests.Csv(zip, "edf/MailboxDatabaseBreakdown.csv");
                Assert.Equal(new[] { "DB01", "EXCH01", "", "2", 2048.0.ToString("0.00"), 2.0.ToString("0.00") }, breakdown[1]);
                Assert.Equal(new[] { "DB02", "EXCH01", "", "1", 0.0.ToString("0.00"), 0.0.ToString("0.00") }, breakdown[2]);
                Assert.Equal(3, EdfLayoutTests.Csv(zip, "edf/DistributionGroups.csv").Length);
                Assert.Equal(new[] { "Sales Team", "Bob Ng", "bob@corp.example" }, EdfLayoutTests.Csv(zip, "edf/distributiongroupmembers/00002.csv")[1]);
                Assert.Equal("\\Projects", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/publicfolders/00002.csv"), 1, "Identity"));
                Assert.Equal("42", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/publicfolderstatistics/00002.csv"), 1, "ItemCount"));
            }
        }

        [Fact] // J040.3, Exchange Online: the certificate connection, and the licence taken from the Microsoft Online user
        public void OnlineCollectionConnectsByCertificate()
        {
            string dir = NewDir();
            string online = "-exchangeversion 365 -appid 5c1a8e0f-3b7d-4e2a-9f61-0d4c2b8a7e11 -organization corp.onmicrosoft.com -outbase exo -workdir \"" + dir + "\" -certthumbprint ";
            Assert.Contains("No certificate found", Eddc(online + "0000"));
            Assert.Contains("Collection completed: ", Eddc(online + "A1B2C3D4E5F60718293A4B5C6D7E8F9012345678"));
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, "exo.edf")))
            {
                Assert.Equal("corp:ENTERPRISEPACK", EdfLayoutTests.Field(EdfLayoutTests.Csv(zip, "edf/msolusers/00001.csv"), 1, "AssignedLicenses"));
                Assert.Null(zip.GetEntry("edf/ExchangeServer.csv"));
            }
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
