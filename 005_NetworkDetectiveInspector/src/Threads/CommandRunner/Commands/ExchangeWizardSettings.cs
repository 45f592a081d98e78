/*
 * Runs a bundled collector executable with the command's pipe-separated flags and returns its
 * trimmed standard output as the command result. Any failure to start it or to read its output is
 * added to the command's error list instead.
 */
using System;
using System.Linq;
using System.Diagnostics;
using NetworkDetectiveInspector.ScanTransferService;
using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class ExchangeWizardSettings
    {
        public static void Run(Cmd cmd)
        {
            try
            {
                string flags = "";
                if (cmd.parameters.ContainsKey("flags")) flags = cmd.parameters["flags"];
                // A missing flags parameter leaves an empty string, which splits into one empty
                // element, so the executable then receives only the leading switch followed by a
                // space.
                string[] aflags = flags.Split('|');

                Process process = new Process();
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.FileName = System.IO.Path.Combine(Work.cwd, "collectors", "edc", "eddc.exe");
                //add -test params for testing them.
                process.StartInfo.Arguments = "-test " + string.Join(" ", aflags);
                
                process.Start();

                string stdout = process.StandardOutput.ReadToEnd().Trim();
                string stderr = process.StandardError.ReadToEnd().Trim();

                cmd.result = stdout;
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);

            }


        }

    }
}
