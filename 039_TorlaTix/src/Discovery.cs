using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NetworkDetectiveHelper;
using NetworkDetectiveHelper.Merger;
using Utility;
using Utility.CmdlineArgs;

namespace TalroDex
{
    /// <summary>
    /// torlatix.exe's run, as the appliance (005) starts it in place of nddc.exe and WmiDispatcherCmdLine.exe, with
    /// flags on the command line and on standard input. A network run is nddc's (NetworkDetective.DataCollection),
    /// with the security collection (SecurityDetective.DataCollection) into the same work folder when -security is
    /// given; a detector run (-detector) then pushes the local collection to the computers of its ranges and merges
    /// their data, the steps the appliance leaves to torlatix. -pushonly is the appliance's push scan (WmiDispatcher).
    /// </summary>
    public static class Discovery
    {
        public static void DoDiscovery(List<string> args)
        {
            string cwd = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            List<string> list = new List<string>(CmdlineArgParser.StdinAppendToArgs(args.ToArray()));
            string workdir = MyUtility.ArgGetString(list, "-workdir", cwd);

            if (MyUtility.ArgHave(list, "-pushonly"))
            {
                // the task's flags, as the appliance hands them to WmiDispatcher's nacmdline.exe
                List<string> flags = new List<string>(args);
                flags.Remove("-pushonly");
                foreach (string opt in new[] { "-workdir", "-outbase" })
                {
                    int i = flags.IndexOf(opt);
                    if (i >= 0) flags.RemoveRange(i, System.Math.Min(2, flags.Count - i));
                }
                NdHelper.TranslatePushScanFlags(flags);
                flags.Add("-pushtool");
                Push(list, workdir, "-computers", "exeArgs=" + string.Join(" ", flags.ToArray()), "remoteExtToCollect=*.zip");
                return;
            }

            NetworkDetective.DataCollection.Run(list, cwd, false);

            if (MyUtility.ArgHave(list, "-security"))
            {
                List<string> sdcArgs = new List<string> { "-common", "-nozip", "-forrftdc", "-workdir", workdir, "-sdfbase", MyUtility.ArgGetString(list, "-outbase", "") };
                if (MyUtility.ArgGetString(list, "-abdssitekey", "") != "" && MyUtility.ArgGetString(list, "-abdsscanid", "") != "")
                    sdcArgs.AddRange(new[] { "-abdssitekey", MyUtility.ArgGetString(list, "-abdssitekey", ""), "-abdsscanid", MyUtility.ArgGetString(list, "-abdsscanid", "") });
                SecurityDetective.DataCollection.Run(sdcArgs, cwd);
            }

            if (MyUtility.ArgHave(list, "-detector"))
            {
                // the local collection that the appliance's detector run pushes, then the merge of what comes back
                List<string> local = new List<string>(list);
                local.Add("-computer");
                local.Add("-security");
                NdHelper.TranslatePushScanFlags(local);
                local.Add("-detector");
                Push(list, workdir, "-ipranges", "exeArgs=" + string.Join(" ", local.ToArray()) + " -nozip", "remoteExtToCollect=*.cdf,*.sdf,*.wdf,*.ldf");

                MergeEngine engine = new MergeEngine(workdir, MyUtility.ArgGetString(list, "-mergeoption", ""), MyUtility.ArgGetString(list, "-mergedomain", ""));
                engine.PasswordForStoredDatabase = SqliteHelper.dbpwd;
                engine.MergeNow();
            }
        }

        /// <summary>
        /// Pushes nacmdline.exe to the targets named by targetsOpt (less -excludeips) with the appliance's
        /// WmiDispatcher settings, the WMI credentials from fqn-creds.txt in workdir or -credsuser/-credsepwd and -wmicred.
        /// </summary>
        static void Push(List<string> list, string workdir, string targetsOpt, string exeArgs, string remoteExt)
        {
            List<string> settings = new List<string> { "selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe", "exeToRun=nacmdline.exe", exeArgs, remoteExt, "remotefoldername=NetworkDetective-" };
            string fqnCreds = Path.Combine(workdir, "fqn-creds.txt");
            List<string> creds = File.Exists(fqnCreds) ? MyUtility.FileToList(fqnCreds)
                : NdHelper.BuildWmiCredList(MyUtility.ArgGetString(list, "-credsuser", ""), MyUtility.ArgGetString(list, "-credsepwd", ""), list);
            foreach (string cred in creds)
                settings.Add("wmiCred=" + cred);

            new WmiDispatcher.Dispatcher(WmiDispatcher.DispatcherSettings.Load("", settings), workdir)
                .Run(MyUtility.StringToList(MyUtility.ArgGetString(list, targetsOpt, "")), MyUtility.StringToList(MyUtility.ArgGetString(list, "-excludeips", "")));
        }
    }
}
