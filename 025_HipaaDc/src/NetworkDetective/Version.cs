/*
 * Holds the version string that Program prints for -v and -vf.
 */
using System;

namespace NetworkDetective
{
    public static class Version
    {
        public static string version = "2.0.1302";
    }
}
