/*
 * Keeps the latest scan status in memory and copies each update to sdf-status.log in the work
 * directory, with one lock serializing reads and writes.
 */
using System;
using System.IO;

namespace SecurityDetective
{
    public static class ComputerSecurityScanStatus
    {
        private static Object statusLock = new Object();
        private static string currentStatus = "";

        /// <summary>
        /// The field is set before the file write, so a failed write still leaves the new status
        /// readable.
        /// </summary>
        public static void UpdateStatus(string status) { try { lock (statusLock) { currentStatus = status; File.WriteAllText(Path.Combine(DataCollection.workdir, "sdf-status.log"), status); } } catch{ } }

        public static string GetStatus() { try { lock (statusLock) { return currentStatus; } } catch{ } return ""; }
    }
}
