/*
 * Carries one connection test's outcome: a success flag, version text and any exception.
 */
using System;

namespace SqlServerDetective
{
    public class ConnectionTestResult
    {
        public Exception ConnectionException { get; set; }
        public string Version { get; set; }
        public bool Success { get; set; }

        public ConnectionTestResult()
        {
            // A new result reads as failed unless Success is later set true.
            Success = false;
        }
    }
}
