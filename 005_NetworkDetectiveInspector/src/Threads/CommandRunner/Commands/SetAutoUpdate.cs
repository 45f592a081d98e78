/*
 * Writes the enabled parameter ("False" if absent) to auto-update.txt in the current directory,
 * returns the info string as the result, and then sets AutoUpdaterThread.forceCheck.
 */
using System;
using System.IO;

using Utility;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    public static class SetAutoUpdate
    {
        public static void Run(Cmd cmd, Log log, int threadId)
        {
            try
            {
                string enabled = "False";
                if (cmd.parameters.ContainsKey("enabled")) { enabled = cmd.parameters["enabled"]; }

                log.Write("Auto-Update Enabled: " + enabled);

                // The value is written as given, without any check that it is a boolean.
                File.WriteAllText("auto-update.txt", enabled);

                cmd.result = Info.GetInfoString();

                AutoUpdater.AutoUpdaterThread.forceCheck = true;
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }
    }
}
