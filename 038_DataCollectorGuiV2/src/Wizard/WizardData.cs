using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using NetworkDetective;
using Utility;

namespace DataCollectorGuiV2.Wizard
{
    /// <summary>
    /// What the wizard's screens chose, shared by all of them, and the command-line flags the
    /// collectors get from it. A settings file (.ndp) holds the same flags, one a line, with
    /// -scantype first, so it is also a run file for the command line (-file).
    /// </summary>
    public static partial class WizardData
    {
        public static string cwd = "";
        public static string workDir = "";
        public static string outdir = "";
        public static string outbase = "";
        public static string comment = "";
        public static string localName = "";

        // scan types
        public static bool ndfChecked = false;
        public static bool cdfChecked = false;
        public static bool sdfChecked = false;
        public static bool sdfNetChecked = false;

        public static bool runForHipaa = false;
        public static bool runForHipaaDeep = false;
        public static bool runForPci = false;
        public static bool runForBdr = false;
        public static bool runEncryptedScan = false;
        public static string runPciScanType = "";
        public static string runGdprScanType = "";
        public static string runBrivoLorHipaaScanType = "";
        public static string runBrivoLorScanType = "";
        public static bool isActiveDirectory = false;
        public static bool isCM_GRC = false;
        public static bool isDeepScan = false;

        // network data collector options
        public static bool skipAd = false;
        public static bool skipAdComputers = false;
        public static bool skipLogonEvents = false;
        public static bool skipNetwork = false;
        public static bool skipSqlServers = false;
        public static bool skipEventlogs = false;
        public static bool skipInternet = false;
        public static bool skipSpeedChecks = false;
        public static bool skipIdAgent = false;
        public static bool skipWhoIs = false;
        public static bool skipDhcp = false;
        public static bool skipVMware = false;
        public static bool skipLevel2 = false;
        public static bool ignoreScanHost = false;
        public static List<MyNdt> wantedNdtServers = new List<MyNdt>();

        // security data collector options
        public static bool skipSdfPorts = false;
        public static bool skipSdfUrls = false;
        public static bool skipSdfWifi = false;
        public static bool skipSdfRsop = false;
        public static bool skipSdfScreenSaver = false;
        public static bool skipSdfUsb = false;
        public static bool skipSdfInternet = false;
        public static bool skipSdfLdf = false;

        // credentials, domains and ranges
        public static string credsUser = "";
        public static string credsPwd = "";
        public static string credsDc = "";
        public static List<string> adDomains = new List<string>();
        public static List<string> detectedDomains = new List<string>();
        public static Dictionary<string, string> wmiCreds = new Dictionary<string, string>();
        public static bool idAgent = false;
        public static int netThreads = 0;
        public static bool settingLoaded = false;
        public static List<string> externalDomains = new List<string>();
        public static List<string> ipRanges = new List<string>();
        public static List<string> snmpList = new List<string>();
        public static bool snmpNonPingable = false;
        public static int snmpTimeoutSeconds = 10;
        public static List<string> vmwareServers = new List<string>();

        // web-filter tests
        public static bool userControlTestEntertainment = true;
        public static bool userControlTestPorn = true;
        public static bool userControlTestWarez = true;
        public static bool userControlTestSocailMedia = true;
        public static bool userControlTestWebmail = true;
        public static bool userControlTestShareware = true;
        public static List<string> userControlTestCustomUrls = new List<string>();

        // file scanner
        public static bool fileScannerPii = false;
        public static bool fileScannerZip = true;
        public static bool fileScannerPdf = true;
        public static int fileScannerPdfTimeout = 5;

        // run state
        public static bool wrapItUp = false;
        public static bool wrapUpFinished = false;
        public static bool cancelCollection = false;

        /// <summary>The flags the collectors run with, from what the screens chose.</summary>
        public static List<string> GetRuntimeFlags()
        {
            List<string> flags = new List<string>();
            AddValue(flags, "-outbase", outbase);
            AddValue(flags, "-outdir", outdir);
            AddValue(flags, "-comment", comment);

            if (credsUser != "")
            {
                flags.Add("-credsuser");
                flags.Add(credsUser);
                flags.Add("-credsepwd2");
                flags.Add(EncryptionUtil.EncryptFIPS(credsPwd));
                AddValue(flags, "-addc", credsDc);
                if (isActiveDirectory && !skipAd) flags.Add("-ad");
            }
            AddValue(flags, "-addomains", string.Join(",", adDomains));
            if (externalDomains.Count > 0)
            {
                if (!skipWhoIs) flags.Add("-whois");
                AddValue(flags, "-externaldomains", string.Join(",", externalDomains));
                if (idAgent && !skipIdAgent) flags.Add("-idagent");
            }
            AddValue(flags, "-ipranges", string.Join(",", ipRanges));
            if (netThreads > 0) AddValue(flags, "-threads", netThreads.ToString());
            AddValue(flags, "-wmicreds", string.Join(",", wmiCreds.Select(kv => kv.Key + "=" + kv.Value)));
            if (snmpList.Count > 0)
            {
                AddValue(flags, "-snmp", string.Join(",", snmpList));
                AddValue(flags, "-snmptimeout", snmpTimeoutSeconds.ToString());
                if (snmpNonPingable) flags.Add("-snmpnonpingable");
            }
            if (vmwareServers.Count > 0) AddValue(flags, "-vmware", string.Join(",", vmwareServers));

            AddFlag(flags, "-skipad", skipAd);
            AddFlag(flags, "-skipadcomputers", skipAdComputers);
            AddFlag(flags, "-skipdhcp", skipDhcp);
            AddFlag(flags, "-skipeventlogs", skipEventlogs);
            AddFlag(flags, "-skipinternet", skipInternet);
            AddFlag(flags, "-skiplogonevents", skipLogonEvents);
            AddFlag(flags, "-skipnetwork", skipNetwork);
            AddFlag(flags, "-skipidagent", skipIdAgent);
            AddFlag(flags, "-skipspeedchecks", skipSpeedChecks);
            AddFlag(flags, "-skipsqlservers", skipSqlServers);
            AddFlag(flags, "-skipwhois", skipWhoIs);
            AddFlag(flags, "-skipvmware", skipVMware);
            AddFlag(flags, "-skiplevel2", skipLevel2);
            AddFlag(flags, "-ignorescanhost", ignoreScanHost);
            if (!skipSpeedChecks && wantedNdtServers.Count > 0)
                AddValue(flags, "-ndtservers", string.Join(",", wantedNdtServers.Select(n => n.server != null && n.server != "" ? n.server : n.region)));

            // the security collector's own checks, its files left loose for the bundle
            if (sdfChecked)
            {
                flags.Add("-common");
                flags.Add("-logins");
                flags.Add("-nozip");
            }
            AddFlag(flags, "-skipsdfinternet", skipSdfInternet);
            AddFlag(flags, "-skipsdfports", skipSdfPorts);
            AddFlag(flags, "-skipsdfrsop", skipSdfRsop);
            AddFlag(flags, "-skipsdfscreensaver", skipSdfScreenSaver);
            AddFlag(flags, "-skipsdfurls", skipSdfUrls);
            AddFlag(flags, "-skipsdfusb", skipSdfUsb);
            AddFlag(flags, "-skipsdfwifi", skipSdfWifi);
            AddFlag(flags, "-skipsdfldf", skipSdfLdf);

            AddFlag(flags, "-skipentertainment", !userControlTestEntertainment);
            AddFlag(flags, "-skipporn", !userControlTestPorn);
            AddFlag(flags, "-skipwarez", !userControlTestWarez);
            AddFlag(flags, "-skipsocialmedia", !userControlTestSocailMedia);
            AddFlag(flags, "-skipwebmail", !userControlTestWebmail);
            AddFlag(flags, "-skipshareware", !userControlTestShareware);
            if (userControlTestCustomUrls.Count > 0)
            {
                string urlFile = Path.Combine(workDir != "" ? workDir : cwd, "customurls.txt");
                File.WriteAllLines(urlFile, userControlTestCustomUrls);
                AddValue(flags, "-customurls", urlFile);
            }

            AddFlag(flags, "-hipaa", runForHipaa);
            AddFlag(flags, "-hipaadeep", runForHipaaDeep);
            AddValue(flags, "-pci", runPciScanType);
            AddValue(flags, "-gdpr", runGdprScanType);
            AddFlag(flags, "-bdr", runForBdr);
            AddFlag(flags, "-pii", fileScannerPii);
            AddFlag(flags, "-skipzips", !fileScannerZip);
            AddFlag(flags, "-skippdfs", !fileScannerPdf);
            AddValue(flags, "-pdftimeout", fileScannerPdfTimeout.ToString());
            AddFlag(flags, "-driveencryption", runEncryptedScan);
            return flags;
        }

        /// <summary>The settings as saved: the scan types, then the runtime flags.</summary>
        public static List<string> SaveRuntimeSettingToList()
        {
            List<string> types = new List<string>();
            if (ndfChecked) types.Add("ndc");
            if (cdfChecked) types.Add("ldc");
            if (sdfChecked) types.Add("sdc");
            if (sdfNetChecked) types.Add("sdcnet");

            List<string> lines = new List<string>();
            lines.Add("-scantype " + string.Join(",", types));
            List<string> flags = GetRuntimeFlags();
            for (int i = 0; i < flags.Count; i++)
            {
                if (i + 1 < flags.Count && !flags[i + 1].StartsWith("-"))
                {
                    lines.Add(flags[i] + " " + flags[i + 1]);
                    i++;
                }
                else lines.Add(flags[i]);
            }
            return lines;
        }

        public static bool SaveRuntimeSettingToFile(string path)
        {
            try
            {
                File.WriteAllLines(path, SaveRuntimeSettingToList());
                return true;
            }
            catch { return false; }
        }

        /// <summary>Reads a settings file written by SaveRuntimeSettingToFile back into the fields.</summary>
        public static void LoadSettingFromFile(string path)
        {
            List<string> f = MyUtility.DecodeArgs(File.ReadAllLines(path));
            string scanType = MyUtility.ArgGetString(f, "-scantype", "").ToLower();
            List<string> types = scanType.Split(',').Select(t => t.Trim()).ToList();
            ndfChecked = types.Contains("ndc");
            cdfChecked = types.Contains("ldc");
            sdfChecked = types.Contains("sdc");
            sdfNetChecked = types.Contains("sdcnet");

            outbase = MyUtility.ArgGetString(f, "-outbase", outbase);
            outdir = MyUtility.ArgGetString(f, "-outdir", outdir);
            comment = MyUtility.ArgGetString(f, "-comment", "");
            credsUser = MyUtility.ArgGetString(f, "-credsuser", "");
            credsPwd = "";
            string epwd = MyUtility.ArgGetString(f, "-credsepwd2", "");
            if (epwd != "")
            {
                try { credsPwd = EncryptionUtil.DecryptFIPS(epwd); } catch { }
            }
            credsDc = MyUtility.ArgGetString(f, "-addc", "");
            isActiveDirectory = MyUtility.ArgHave(f, "-ad");
            adDomains = GetList(f, "-addomains");
            externalDomains = GetList(f, "-externaldomains");
            ipRanges = GetList(f, "-ipranges");
            netThreads = MyUtility.ArgGetInt(f, "-threads", 0);
            idAgent = MyUtility.ArgHave(f, "-idagent");
            wmiCreds = new Dictionary<string, string>();
            foreach (string c in GetList(f, "-wmicreds"))
                if (c.Contains("=")) wmiCreds[MyUtility.GetStringBefore(c, "=")] = MyUtility.GetStringAfter(c, "=");
            snmpList = GetList(f, "-snmp");
            snmpTimeoutSeconds = MyUtility.ArgGetInt(f, "-snmptimeout", snmpTimeoutSeconds);
            snmpNonPingable = MyUtility.ArgHave(f, "-snmpnonpingable");
            vmwareServers = GetList(f, "-vmware");

            skipAd = MyUtility.ArgHave(f, "-skipad");
            skipAdComputers = MyUtility.ArgHave(f, "-skipadcomputers");
            skipDhcp = MyUtility.ArgHave(f, "-skipdhcp");
            skipEventlogs = MyUtility.ArgHave(f, "-skipeventlogs");
            skipInternet = MyUtility.ArgHave(f, "-skipinternet");
            skipLogonEvents = MyUtility.ArgHave(f, "-skiplogonevents");
            skipNetwork = MyUtility.ArgHave(f, "-skipnetwork");
            skipIdAgent = MyUtility.ArgHave(f, "-skipidagent");
            skipSpeedChecks = MyUtility.ArgHave(f, "-skipspeedchecks");
            skipSqlServers = MyUtility.ArgHave(f, "-skipsqlservers");
            skipWhoIs = MyUtility.ArgHave(f, "-skipwhois");
            skipVMware = MyUtility.ArgHave(f, "-skipvmware");
            skipLevel2 = MyUtility.ArgHave(f, "-skiplevel2");
            ignoreScanHost = MyUtility.ArgHave(f, "-ignorescanhost");
            wantedNdtServers = new List<MyNdt>();
            foreach (string s in GetList(f, "-ndtservers"))
            {
                MyNdt ndt = new MyNdt();
                ndt.server = s;
                ndt.region = s;
                ndt.location = s;
                wantedNdtServers.Add(ndt);
            }

            skipSdfInternet = MyUtility.ArgHave(f, "-skipsdfinternet");
            skipSdfPorts = MyUtility.ArgHave(f, "-skipsdfports");
            skipSdfRsop = MyUtility.ArgHave(f, "-skipsdfrsop");
            skipSdfScreenSaver = MyUtility.ArgHave(f, "-skipsdfscreensaver");
            skipSdfUrls = MyUtility.ArgHave(f, "-skipsdfurls");
            skipSdfUsb = MyUtility.ArgHave(f, "-skipsdfusb");
            skipSdfWifi = MyUtility.ArgHave(f, "-skipsdfwifi");
            skipSdfLdf = MyUtility.ArgHave(f, "-skipsdfldf");

            userControlTestEntertainment = !MyUtility.ArgHave(f, "-skipentertainment");
            userControlTestPorn = !MyUtility.ArgHave(f, "-skipporn");
            userControlTestWarez = !MyUtility.ArgHave(f, "-skipwarez");
            userControlTestSocailMedia = !MyUtility.ArgHave(f, "-skipsocialmedia");
            userControlTestWebmail = !MyUtility.ArgHave(f, "-skipwebmail");
            userControlTestShareware = !MyUtility.ArgHave(f, "-skipshareware");
            userControlTestCustomUrls = new List<string>();
            string urlFile = MyUtility.ArgGetString(f, "-customurls", "");
            if (urlFile != "" && File.Exists(urlFile)) userControlTestCustomUrls.AddRange(File.ReadAllLines(urlFile).Where(l => l.Trim() != ""));

            runForHipaa = MyUtility.ArgHave(f, "-hipaa") || runForHipaa;
            runForHipaaDeep = MyUtility.ArgHave(f, "-hipaadeep");
            runPciScanType = MyUtility.ArgGetString(f, "-pci", runPciScanType);
            runGdprScanType = MyUtility.ArgGetString(f, "-gdpr", runGdprScanType);
            runForBdr = MyUtility.ArgHave(f, "-bdr") || runForBdr;
            fileScannerPii = MyUtility.ArgHave(f, "-pii");
            fileScannerZip = !MyUtility.ArgHave(f, "-skipzips");
            fileScannerPdf = !MyUtility.ArgHave(f, "-skippdfs");
            fileScannerPdfTimeout = Math.Min(60, Math.Max(1, MyUtility.ArgGetInt(f, "-pdftimeout", 5)));
            runEncryptedScan = MyUtility.ArgHave(f, "-driveencryption");
            settingLoaded = true;
        }

        static List<string> GetList(List<string> f, string opt)
        {
            return MyUtility.ArgGetString(f, opt, "").Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        static void AddFlag(List<string> flags, string flag, bool on)
        {
            if (on) flags.Add(flag);
        }

        static void AddValue(List<string> flags, string flag, string value)
        {
            if (value == null || value == "") return;
            flags.Add(flag);
            flags.Add(value);
        }
    }
}
