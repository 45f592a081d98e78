using System;
using System.Collections.Generic;
using System.IO;

namespace WmiDispatcher
{
    /// <summary>
    /// What to push and collect, from key=value lines of the -settings file and key=value arguments
    /// (the stdin form). Keys are matched without case; wmiCred may repeat ("user=pwd").
    /// </summary>
    public class DispatcherSettings
    {
        public string selfExtractingExe = "";
        public string exeToRun = "";
        public string exeArgs = "";
        public List<string> remoteExtToCollect = new List<string>();
        public string remoteDataFolder = "";
        public int computerTimeoutMins = 60;
        public int workerThreads = 50;
        public bool ignoreSelf = true;
        public string remoteFolderName = "";
        public List<WmiCred> wmiCreds = new List<WmiCred>();

        public static DispatcherSettings Load(string settingsFile, IEnumerable<string> args)
        {
            DispatcherSettings s = new DispatcherSettings();
            List<string> lines = new List<string>();
            if (settingsFile != "" && File.Exists(settingsFile))
                lines.AddRange(File.ReadAllLines(settingsFile));
            lines.AddRange(args);

            foreach (string line in lines)
            {
                int i = line.IndexOf('=');
                if (line.StartsWith("-") || i < 1)
                    continue;

                string value = line.Substring(i + 1).Trim();
                switch (line.Substring(0, i).Trim().ToLower())
                {
                    case "selfextractingexe": s.selfExtractingExe = value; break;
                    case "exetorun": s.exeToRun = value; break;
                    case "exeargs": s.exeArgs = value; break;
                    case "remoteexttocollect": s.remoteExtToCollect = Utility.MyUtility.StringToList(value); break;
                    case "remotedatafolder": s.remoteDataFolder = value; break;
                    case "computertimeoutmins": int.TryParse(value, out s.computerTimeoutMins); break;
                    case "workerthreads": int.TryParse(value, out s.workerThreads); break;
                    case "ignoreself": s.ignoreSelf = value.ToLower() == "true"; break;
                    case "remotefoldername": s.remoteFolderName = value; break;
                    case "wmicred":
                        WmiCred cred = new WmiCred();
                        cred.user = Utility.MyUtility.GetStringBefore(value + "=", "=");
                        cred.pwd = Utility.MyUtility.GetStringAfter(value, "=");
                        // As the inspector writes it: the -credsepwd value, FIPS-encrypted.
                        try { cred.pwd = Utility.EncryptionUtil.DecryptFIPS(cred.pwd); } catch { }
                        s.wmiCreds.Add(cred);
                        break;
                }
            }
            return s;
        }
    }
}
