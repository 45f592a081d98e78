using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ExchangeDetective;
using Utility;
using Utility.CmdlineArgs;

// EDDC - Exchange Detective Data Collector

namespace ExchangeDetectiveDataCollector
{
    class Program
    {
        [DllImport("Kernel32")]

        // See https://docs.microsoft.com/en-us/windows/console/setconsolectrlhandler
        public static extern bool SetConsoleCtrlHandler(HandlerRoutine Handler, bool Add);

        public enum CtrlTypes
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT,
            CTRL_CLOSE_EVENT,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT
        }

        public delegate bool HandlerRoutine(CtrlTypes CtrlType);

        // This handler is declared static in order to work with SetConsoleCtrlHandler.
        private static bool ConsoleCtrlCheck(CtrlTypes ctrlType)
        {
            try
            {
                Console.WriteLine("Ctl-C caught. Stopping our powershell process and exiting.");
                DataCollection.KillPowerShellProcess();
            }
            catch (Exception e) { Console.WriteLine(e.ToString()); }
            return false;
        }

        static void Main(string[] args)
        {
            try
            {
                SetConsoleCtrlHandler(new HandlerRoutine(ConsoleCtrlCheck), true);

                // If called with the -stdin switch, more args are appended.
                List<string> argList = CmdlineArgParser.StdinAppendToArgs(args.ToArray()).ToList();

                // Path where the EXE is, so we can find our dependencies.
                string pathToWorkWith = Path.GetDirectoryName(Application.ExecutablePath);

                // Warnings to be displayed to the user when we are done.
                List<string> warningsToShow = new List<string>();

                // -v = report version and exit
                if (argList.ArgHave("-v"))
                {
                    System.Console.WriteLine(ExchangeDataCollector.Version.version);
                    return;
                }

                // -encrypt2|-enc2 = encrypt the parameter and print the result and exit
                string argValue = argList.ArgGetString("-encrypt2", "");
                if (argValue == "") argValue = argList.ArgGetString("-enc2", "");
                if (argValue != "")
                {
                    try
                    {
                        argValue = Utility.EncryptionUtil.EncryptFIPS(argValue);
                    }
                    catch { }
                    System.Console.WriteLine(argValue);
                    return;
                }

                // -encrypt|-enc = encrypt the parameter and print the result and exit
                argValue = argList.ArgGetString("-encrypt", "");
                if (argValue == "") argValue = argList.ArgGetString("-enc", "");
                if (argValue != "")
                {
                    try { argValue = Utility.EncryptionUtil.Encrypt(argValue); } catch { }
                    System.Console.WriteLine(argValue);
                    return;
                }

                // -test = run a test (following switches define the test specifics)
                if (argList.ArgHave("-test"))
                {
                    DataCollection.RunTest(argList);
                    Environment.Exit(0); // Just to make sure we're extra done
                }

                // OK - process data collection
                System.Console.WriteLine("Connecting to Exchange, you will see progress lines going to stdout.");
                System.Console.WriteLine("It may look like steps are being skipped, but they ARE NOT.");
                System.Console.WriteLine("Refer to run.log and collection.log for more detailed progress.");
                System.Console.WriteLine("Steps for collection are as follows:");
                System.Console.WriteLine("  1 - Connect");
                System.Console.WriteLine("  2 - Users");
                System.Console.WriteLine("  3 - Distribution Groups");
                System.Console.WriteLine("  4 - Retention Policy Information");
                System.Console.WriteLine("  5 - Exchange Server Information");
                System.Console.WriteLine("  6 - Public Folders");
                System.Console.WriteLine("  7 - Generating final output file");
                DataCollection.Run(argList, pathToWorkWith, (BackgroundWorker)null, ref warningsToShow);
                if (warningsToShow.Count > 0) foreach (string s in warningsToShow) System.Console.WriteLine(s);
            }
            catch (Exception e) { System.Console.WriteLine(e.ToString()); }
        }
    }
}
