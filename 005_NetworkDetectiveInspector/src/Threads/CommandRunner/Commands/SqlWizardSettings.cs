/*
 * Tests SQL connection settings. Run takes server, port, user and encrypted password from the
 * flags and starts ssdc.exe in -test mode with a temporary test file. It waits for the process to
 * exit, returns the file's text as the result, and then deletes the file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class SqlWizardSettings
    {
        public static void Run(Cmd cmd)
        {
            try
            {
                string flags = "";
                if (cmd.parameters.ContainsKey("flags")) { flags = cmd.parameters["flags"]; }
                // Here the flags are separated by '|' rather than spaces, so values may contain
                // spaces; for example, "-server|db 1|-port|1433" yields server "db 1".
                string[] flagTokens = flags.Split('|');

                string server = MyUtility.ArgGetString(flagTokens, "-server", "");
                string port = MyUtility.ArgGetString(flagTokens, "-port", "");
                string username = MyUtility.ArgGetString(flagTokens, "-user", "");
                string epwdb64 = MyUtility.ArgGetString(flagTokens, "-epwd", "");

                // GetTempFileName creates an empty file, so if the tool writes nothing the result
                // is "".
                string testFile = Path.GetTempFileName();

                Process p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = false;
                p.StartInfo.RedirectStandardError = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "sqldc", "ssdc.exe");
                p.StartInfo.Arguments = "-test -testfile " + QuoteArgument(testFile) + " -user " + QuoteArgument(username) + " -epwd " + QuoteArgument(epwdb64) + " -server " + QuoteArgument(server) + " -port " + QuoteArgument(port);
                p.Start();
                // There is no timeout, so the command blocks for as long as the tool runs.
                p.WaitForExit();

                cmd.result = File.ReadAllText(testFile);

                MyUtility.FileDelete(testFile);
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }

        /// <summary>
        /// Quotes a value for the Windows command-line parser. Backslashes before a quote are
        /// doubled and one more is added to escape the quote; trailing backslashes are doubled so
        /// the closing quote stays a quote; other backslashes are copied as they are. For example,
        /// a"b\ becomes "a\"b\\", and null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (value == null) { value = ""; }
            StringBuilder quoted = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\') { backslashes++; continue; }
                if (c == '"') { quoted.Append('\\', backslashes * 2 + 1); }
                else { quoted.Append('\\', backslashes); }
                backslashes = 0;
                quoted.Append(c);
            }
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }
    }
}
