/*
 * Answers a health-check command with the diagnostic string and the collection statistics joined
 * by a newline, and sets the auto-updater's forceCheck flag; any exception goes to errorList.
 */
using System;

namespace NetworkDetectiveInspector.Threads.CommandRunner.Commands
{
    static class HealthCheck
    {
        public static void Run(Cmd cmd)
        {
            try
            {
                var s = Work.GetDiagString();
                s += Environment.NewLine;
                s += CollectionRunner.StatsThread.GetStatsString();
                cmd.result = s;

                AutoUpdater.AutoUpdaterThread.forceCheck = true;
            }
            catch (Exception ex)
            {
                cmd.errorList.Add(ex.Message);
            }
        }
    }
}
