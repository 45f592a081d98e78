/*
 * Stores the latest security scan status in a static field shared across threads, behind one lock.
 * Each update is also written to DataCollection.cdfStatusFile. If that write fails, the in-memory
 * value has already changed and the error is swallowed.
 */
using System;

namespace NetworkDetective
{
    public static class ComputerSecurityScanStatus
    {
        private static Object statusLock = new Object();
        private static String currentStatus = "";
        public static void UpdateStatus(String status) {
            try {
                lock (statusLock) {
                    currentStatus = status;
                    System.IO.File.WriteAllText(DataCollection.cdfStatusFile, status);
                }
            } catch {}
        }
        public static String GetStatus() {
            try {
                lock (statusLock) {
                    return currentStatus;
                }
            } catch {}
            return "";
        }
    }
}
