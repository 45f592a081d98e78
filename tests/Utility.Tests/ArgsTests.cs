using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;
using Utility.CmdlineArgs;
using Xunit;

namespace Utility.Tests
{
    public class ArgsTests
    {
        /// <summary>Started by StdinAppend: prints the arguments after StdinAppendToArgs, one per line.</summary>
        public static void Main(string[] args)
        {
            foreach (string a in CmdlineArgParser.StdinAppendToArgs(args)) Console.WriteLine("[" + a + "]");
        }

        [Fact]
        public void ArgReading()
        {
            List<string> args = new List<string> { "-WorkDir", "c:\\scan", "-portto", "x12", "-urlto", "30", "-comment" };
            Assert.True(MyUtility.ArgHave(args, "-workdir"));
            Assert.False(MyUtility.ArgHave(args, "-nozip"));
            Assert.Equal("c:\\scan", MyUtility.ArgGetString(args, "-workdir", "."));
            Assert.Equal(".", MyUtility.ArgGetString(args, "-outbase", "."));
            // a switch without a value (the last item) gives the default
            Assert.Equal("none", MyUtility.ArgGetString(args, "-comment", "none"));
            Assert.Equal(30, MyUtility.ArgGetInt(args, "-urlto", 5));
            Assert.Equal(5, MyUtility.ArgGetInt(args, "-portto", 5));
            Assert.Equal(5, MyUtility.ArgGetInt(args.ToArray(), "-threads", 5));
        }

        [Fact]
        public void DecodeArgsSplitsRunFileLines()
        {
            List<string> lines = new List<string> { "-scantype sdc,ldc", "  -comment \"site one\"  ", "", "-nozip", "-outbase", "a b" };
            List<string> args = MyUtility.DecodeArgs(lines);
            Assert.Equal(new List<string> { "-scantype", "sdc,ldc", "-comment", "site one", "-nozip", "-outbase", "a b" }, args);
            Assert.Equal(args, MyUtility.DecodeArgs(args));
        }

        [Fact]
        public void StdinAppend()
        {
            string exe = new Uri(typeof(ArgsTests).Assembly.CodeBase).LocalPath;
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" -file run.txt");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write("-outbase \"My Site\" -path c:\\a\\\\\" -x\"\"y\r\n");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal("", p.StandardError.ReadToEnd());
                Assert.Equal("[-file][run.txt][-outbase][My Site][-path][c:\\a\\ -x\"y]", output.Replace("\r", "").Replace("\n", ""));
            }

            psi.Arguments = "\"" + exe + "\" -silent";
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Write("-outbase x");
                p.StandardInput.Close();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal("[-silent]", output.Trim());
            }
        }

        // The agent's cancelscan kills its collectors by name (Work.CancelScans); under Mono their process is "mono".
        [Fact]
        public void KillProcessByNameFindsAProgramRunUnderMono()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "DomainController.exe") + "\" \"" + Path.Combine(dir, "sample-domain.ldif") + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardOutput.ReadLine();
                MyUtility.KillProcessByName("DomainController");
                Assert.True(p.WaitForExit(10000));
            }
        }
    }
}
