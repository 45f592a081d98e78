using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DataCollectorGuiV2;
using Xunit;

namespace DataCollectorGuiV2.Tests
{
    // Runs the command-line programs as a user does, each in its own process (their Main ends the
    // process), with the security half's port test pointed at this machine, and reads the bundles.
    public class CommandLineTests
    {
        static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string LocalName = Environment.MachineName + "-" + Utility.MyUtility.GetMacAddress();

        static string Run(string exe, string stdin, params string[] args)
        {
            // Under Mono a run's socket connects now and then stall with the runtime spinning; such a run is ended
            // and started once more.
            for (int attempt = 1; ; attempt++)
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeDir, exe) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
                psi.UseShellExecute = false;
                psi.WorkingDirectory = ExeDir;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardInput = true;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                psi.EnvironmentVariables["SDC_PORT_SERVER"] = "127.0.0.1";
                using (Process p = Process.Start(psi))
                {
                    var output = p.StandardOutput.ReadToEndAsync();
                    p.StandardInput.Write(stdin ?? "");
                    p.StandardInput.Close();
                    bool exited = p.WaitForExit(150000);
                    if (!exited) p.Kill();
                    if (!exited && attempt < 2) continue;
                    Assert.True(exited);
                    Assert.Equal(0, p.ExitCode);
                    return output.Result;
                }
            }
        }

        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dcg2-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string RunFile(string dir, params string[] lines)
        {
            string file = Path.Combine(dir, "run.ndp");
            File.WriteAllLines(file, lines);
            return file;
        }

        static List<string> Entries(string zip)
        {
            using (ZipArchive z = ZipFile.OpenRead(zip)) return z.Entries.Select(e => e.Name).OrderBy(n => n, StringComparer.Ordinal).ToList();
        }

        static object Query(string zip, string entry, string query)
        {
            string dir = NewDir();
            ZipFile.ExtractToDirectory(zip, dir);
            ZipFile.ExtractToDirectory(Path.Combine(dir, entry), Path.Combine(dir, "inner"));
            string db = Directory.GetFiles(Path.Combine(dir, "inner"), "*.s3db").Single();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + db + ";Pooling=False;"))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(query, conn)) return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void Version_and_encrypt_switches_print_and_run_nothing()
        {
            Assert.Equal(NetworkDetective.Version.version, Run("DataCollectorGuiV2.exe", null, "-v").Trim());
            Assert.Equal("secret", Utility.EncryptionUtil.DecryptFIPS(Run("HipaaCmdLine.exe", null, "-enc2", "secret").Trim()));
            Assert.Equal("secret", Utility.EncryptionUtil.Decrypt(Run("PciCmdLine.exe", null, "-encrypt", "secret").Trim()));
            Assert.Equal("Missing -file <runfile> parameter.", Run("DataCollectorGuiV2.exe", null, "-comment", "x").Trim());
        }

        [Fact]
        public void Hipaa_run_file_bundles_the_computer_and_security_files_into_an_hdf()
        {
            string dir = NewDir();
            string run = RunFile(dir, "-scantype ldc,sdc", "-outbase site1", "-outdir " + dir, "-comment first run",
                "-common", "-logins", "-nozip", "-skipsdfports", "-skipsdfurls");
            Run("HipaaCmdLine.exe", null, "-file", run);

            string hdf = Path.Combine(dir, "site1.hdf");
            Assert.Equal(new[] { LocalName + ".cdf", LocalName + ".ldf", LocalName + ".sdf", "scan-date.txt" }.OrderBy(n => n, StringComparer.Ordinal), Entries(hdf));
            Assert.Equal("first run", Query(hdf, LocalName + ".cdf", "SELECT value FROM collectionDetails WHERE property = 'comment'"));
        }

        // A PCI run (PciCmdLine, or a run file's -pci) gives .pci (.pcd when deep); the network result, written
        // to -outdir though the work folder is the program's, goes into the bundle and is then removed.
        [Theory]
        [InlineData("PciCmdLine.exe", "-comment pci", "net1.pci")]
        [InlineData("DataCollectorGuiV2.exe", "-pci deep", "net1.pcd")]
        public void Pci_run_file_network_scan_is_a_pci_bundle_with_the_ndf_which_is_then_removed(string exe, string pciLine, string bundle)
        {
            string dir = NewDir();
            string run = RunFile(dir, "-scantype ndc", "-outbase net1", "-outdir " + dir, pciLine,
                "-ipranges 127.0.0.1-127.0.0.2", "-skipinternet");
            Run(exe, null, "-f", run);

            string zip = Path.Combine(dir, bundle);
            Assert.Equal(new[] { "net1.ndf", "scan-date.txt" }, Entries(zip));
            Assert.Equal(new[] { bundle, "run.ndp" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.Equal("ndf", Query(zip, "net1.ndf", "SELECT value FROM collectionDetails WHERE property = 'scanType'"));
        }

        [Fact]
        public void Network_and_computer_run_file_keeps_each_collection_in_its_own_file()
        {
            string dir = NewDir();
            File.Delete(Path.Combine(ExeDir, LocalName + ".cdf"));
            string run = RunFile(dir, "-scantype ndc,ldc", "-outbase net3", "-outdir " + dir, "-workdir " + dir,
                "-ipranges 127.0.0.1-127.0.0.2", "-skipinternet");
            Run("DataCollectorGuiV2.exe", null, "-file", run);

            string zip = Path.Combine(dir, "net3.zip");
            Assert.Equal(new[] { LocalName + ".cdf", "net3.ndf", "scan-date.txt" }.OrderBy(n => n, StringComparer.Ordinal), Entries(zip));
            Assert.Equal("ndf", Query(zip, "net3.ndf", "SELECT group_concat(value) FROM collectionDetails WHERE property = 'scanType'"));
            Assert.Equal("cdf", Query(zip, LocalName + ".cdf", "SELECT group_concat(value) FROM collectionDetails WHERE property = 'scanType'"));
        }

        [Fact]
        public void Nacmdline_takes_its_arguments_from_stdin_and_runs_the_run_file()
        {
            string dir = NewDir();
            string run = RunFile(dir, "-scantype ndc", "-outbase net2", "-outdir " + dir, "-workdir " + dir, "-skipinternet");
            Run("nacmdline.exe", "-file \"" + run + "\"");

            Assert.Equal(new[] { "net2.ndf", "scan-date.txt" }, Entries(Path.Combine(dir, "net2.zip")));
        }

        [Fact]
        public void Pushtool_run_zips_the_work_folder_files_with_its_log_and_copies_the_zip_to_outdir()
        {
            string work = NewDir(), outdir = NewDir();
            Run("nacmdline.exe", null, "-silent", "-pushtool", "-workdir", work, "-outdir", outdir, "-outbase", "pc1", "-hipaa",
                "-skipsdfports", "-skipsdfurls");

            Assert.Equal(new[] { "pc1.cdf", "pc1.ldf", "pc1.sdf", "pushtool.log", "scan-date.txt" }, Entries(Path.Combine(work, "pc1.zip")));
            Assert.True(File.Exists(Path.Combine(outdir, "pc1.zip")));
            Assert.Contains("Zip copied to outdir.", File.ReadAllText(Path.Combine(work, "pushtool.log")));
        }

        [Fact]
        public void Scripted_run_with_nozip_and_skipsecurity_copies_only_the_cdf()
        {
            string work = Path.Combine(NewDir(), "new"), outdir = NewDir();
            Run("nacmdline.exe", null, "-silent", "-s", "-workdir", work, "-outdir", outdir, "-outbase", "pc2", "-skipsecurity", "-nozip");

            Assert.Equal(new[] { "pc2.cdf" }, Directory.GetFiles(outdir).Select(Path.GetFileName).ToArray());
            Assert.False(File.Exists(Path.Combine(work, "pc2.zip")));
            Assert.Contains("Security Scan: No", File.ReadAllText(Path.Combine(work, "scripted.log")));
        }

        [Fact]
        public void Detector_leaves_loose_computer_and_security_files_beside_the_program()
        {
            foreach (string ext in new[] { ".cdf", ".sdf", ".ldf" }) File.Delete(Path.Combine(ExeDir, LocalName + ext));
            Run("nacmdline.exe", null, "-silent", "-detector", "-hipaa", "-skipsdfports", "-skipsdfurls");

            Assert.True(File.Exists(Path.Combine(ExeDir, LocalName + ".cdf")));
            Assert.True(File.Exists(Path.Combine(ExeDir, LocalName + ".sdf")));
            Assert.False(File.Exists(Path.Combine(ExeDir, LocalName + ".zip")));
        }

        [Fact]
        public void Getupdates_only_reads_the_updates_and_starts_no_collection()
        {
            string output = Run("nacmdline.exe", null, "-getupdates");
            Assert.Contains("Windows updates", output);
            Assert.DoesNotContain("-file", output);
        }
    }
}
