/*
 * Command-line entry point: it merges stdin input into the arguments, hands them to
 * CollectionManager.SetCommonGlobals, then runs exactly one CollectionManager start routine,
 * chosen by the first matching mode flag.
 */
using Utility;
using Utility.CmdlineArgs;
using DataCollectorGuiV2;

namespace NetworkDetectiveCmdline
{
    class Program
    {
        static void Main(string[] args)
        {
            // The returned array replaces args, so anything read from stdin is seen by
            // SetCommonGlobals and by every flag check below.
            args = CmdlineArgParser.StdinAppendToArgs(args);
            // This runs before the -getupdates check, so even the update-only path gets these
            // globals.
            CollectionManager.SetCommonGlobals(args);

            // If -getupdates, only do this and exit
            if (MyUtility.ArgHave(args, "-getupdates")) {
                CollectionManager.StartGetWindowsUpdates();
                return;
            }

            // Best to check for detector option before other
            // things because other arguments might not be legal for
            // the detector, especially other modes (like -pushtool).
            if (MyUtility.ArgHave(args, "-detector")) {
                CollectionManager.StartCollectionsFromCmdLineForDetector(args);
            } else if (MyUtility.ArgHave(args, "-pushtool")) {
                // The checks are ordered, so if both -pushtool and -rdc are given, pushtool wins.
                CollectionManager.StartCollectionsFromCmdLineForSpecialCase(args,
                    "pushtool");
            } else if (MyUtility.ArgHave(args, "-rdc")) {
                CollectionManager.StartCollectionsFromCmdLineForSpecialCase(args,
                    "rdc");
            } else if (MyUtility.ArgHave(args, "-computerscanner")) {
                CollectionManager.StartCollectionsFromCmdLineForSpecialCase(args,
                    "computerscanner");
            } else if (MyUtility.ArgHave(args, "-s") || MyUtility.ArgHave(args,
                "-scripted")) {
                // -s and -scripted select the same mode.
                CollectionManager.StartCollectionsFromCmdLineForSpecialCase(args,
                    "scripted");
            } else {
                // With no mode flag, the general path runs, with both boolean options passed as
                // false.
                CollectionManager.StartCollectionsFromCmdLine(args, false, false);
            }
        }
    }
}
