/*
 * Starts an appliance update by writing the updating.txt marker in Work.updaterBase. It does
 * nothing if a request with a package is already pending, or if freeze.txt exists. A static lock
 * makes concurrent calls run one at a time.
 */
using System;
using System.IO;

using Newtonsoft.Json.Linq;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class UpdateAppliance
    {
        static object olock = new object();

        public static string updateFileName = "InspectorUpdate.zip";
        public static string updateFileNameChksum = "InspectorUpdate.hmacsha512";

        /// <summary>
        /// These paths are joined onto Work.updaterBase once, when the class is first used, without
        /// adding a separator.
        /// </summary>
        public static string updateFilePath = Work.updaterBase + updateFileName;
        public static string updateRequestedFile = Work.updaterBase + "updating.txt";
        public static string updateSlowCheckingFile = Work.updaterBase + "slowchecking.txt";
        public static string freezeFile = Work.updaterBase + "freeze.txt";

        public static void Run(Cmd cmd)
        {
            lock (olock)
            {
                try
                {
                    // A request counts as pending only when both the marker and the zip exist; a
                    // marker alone is rewritten.
                    if (File.Exists(updateRequestedFile) && File.Exists(updateFilePath))
                    {
                        cmd.result = "Update already requested.";
                        return;
                    }

                    // A freeze blocks the request and is written to the main log with an
                    // "IMPORTANT" prefix.
                    if (File.Exists(freezeFile))
                    {
                        cmd.result = "Remote update requested, but skipping due to freeze file.";
                        Work.LogWrapper("IMPORTANT: " + cmd.result);
                        return;
                    }

                    File.WriteAllText(updateRequestedFile, "Update of Network Detective Appliance via the Web has been started.");

                    cmd.result = "Update requested to start now.";
                }
                catch (Exception ex)
                {
                    cmd.errorList.Add(ex.Message);
                }
            }
        }
    }
}
