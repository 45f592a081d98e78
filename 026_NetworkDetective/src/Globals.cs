using System.Management;
using Ionic.Zip;
using Microsoft.Win32;
using System.Net.Sockets;
using Utility;

namespace NetworkDetective
{
    /// <summary>
    /// This class is used to encapsulate certain data we want all of our threads to have access to
    /// </summary>
    public static class Globals
    {
        static public string delim = "|";

        public struct pwOptions
        {
            public bool skipComputerDnsLookup;
        }
        static public pwOptions options;
    }
}
