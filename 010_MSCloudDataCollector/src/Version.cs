/*
 * Holds the application's version string as one public mutable static field.
 */
using System;
namespace MSCloudDataCollector
{
    static class Version
    {
        public static string version = "2026.10.23.01";
    }
}
