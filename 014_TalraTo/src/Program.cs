/*
 * Command-line entry point that reads -url, -outfile and an optional -timeout, downloads the URL
 * to the file through HttpHelper, and prints one line starting with SUCCESS or FAILED. The -v flag
 * prints the version and exits before any other argument is checked. Every failure path, missing
 * arguments included, ends with exit code 0, so callers must read the printed text rather than the
 * exit code.
 */
using System;
using System.Linq;
using System.Net;
using static TalraTo.Util;

namespace TalraTo
{
    // HOW TO USE: talrato.exe -url <url> -outfile <output file> -timeout <timeout in milliseconds - optional>

    internal class Program
    {
        static int defaultTimeout = 60000;

        static void Main(string[] args)
        {
            try
            {
                // Request runtime use recommended protocols.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;

                // Check for version arg
                if(ArgHave(args, "-v"))
                {
                    Console.WriteLine(Version.version);
                    Environment.Exit(0);
                }

                // Get parameters from command line.
                string url     = ArgGetString(args, "-url",     "");
                string outfile = ArgGetString(args, "-outfile", "");
                // A missing or non-numeric -timeout gives 60000 ms from ArgGetInt, and zero or
                // negative values are replaced below, so -timeout 0 becomes 60000.
                int timeout    = ArgGetInt(args,    "-timeout", defaultTimeout);

                if (string.IsNullOrEmpty(url))
                {
                    Console.WriteLine("FAILED: Missing -url parameter.");
                    Environment.Exit(0);
                }
                if (string.IsNullOrEmpty(outfile))
                {
                    Console.WriteLine("FAILED: Missing -outfile parameter.");
                    Environment.Exit(0);
                }
                if (timeout < 1)
                {
                    timeout = defaultTimeout;
                }

                HttpHelper helper = new HttpHelper();
                helper.DownloadFile(url, outfile, timeout);
                if (!helper.success)
                {
                    // timedOut is checked first because err carries no timeout message, so
                    // "FAILED: " plus err would print no reason.
                    if (helper.timedOut)
                    {
                        Console.WriteLine("FAILED: Download timed out.");
                    }
                    else
                    {
                        Console.WriteLine("FAILED: " + helper.err);
                    }
                }
                else
                {
                    Console.WriteLine("SUCCESS");
                }
            }
            catch(Exception txc)
            {
                Console.WriteLine("FAILED: " + txc.Message);
                return;
            }
        }
    }
}
