using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Utility;

namespace NetworkDetective
{
    public static partial class DataCollection
    {
        /// <summary>
        /// The network run (NDC). Switches: -workdir, -file|-f (more switches, one a line),
        /// -outbase (default NetworkDetective-yyyyMMdd), -comment, -credsuser (DOMAIN\user),
        /// -credsdomain, -credspwd | -credsepwd | -credsepwd2 (encrypted), -addc, -skipad,
        /// -addomains (a,b), -ipranges (a.b.c.d-e.f.g.h,a.b.c.d/nn,...), -netthreads|-threads,
        /// -computerthreads, -computertimeout (minutes), -skipadcomputers, -skipnetwork,
        /// -mbsathreads, -mbsauser, -mbsapwd, -skipinternet, -skipspeedchecks, -ndtservers,
        /// -ndttimeout, -ouresults, -silent, -prescan (pre-scan only, to prescan.s3db) and -local
        /// (a local run, as RunLocal, instead). Writes &lt;outbase&gt;.s3db in the work folder and
        /// &lt;outbase&gt;.ndf (the database and the log, zipped) in -outdir (default: the work folder).
        /// </summary>
        public static void Run(List<string> args, string _cwd, bool isService)
        {
            try
            {
                ResetRun(_cwd);
                List<string> list = MyUtility.DecodeArgs(args);
                if (MyUtility.ArgHave(list, "-v"))
                {
                    Console.WriteLine(version);
                    return;
                }
                if (MyUtility.ArgHave(list, "-buildipsfile"))
                {
                    BuildIpsFile(MyUtility.ArgGetString(list, "-buildipsfile", ""), MyUtility.ArgGetString(list, "-src", ""));
                    return;
                }

                workdir = MyUtility.ArgGetString(list, "-workdir", cwd);
                if (workdir == "") workdir = cwd;
                if (!Directory.Exists(workdir))
                {
                    Console.WriteLine("Workdir '" + workdir + "' does not exist.");
                    return;
                }
                string pfile = MyUtility.ArgGetString(list, "-file", MyUtility.ArgGetString(list, "-f", ""));
                if (pfile != "")
                {
                    if (!Path.IsPathRooted(pfile) && !pfile.Contains(":")) pfile = Path.Combine(workdir, pfile);
                    LoadParamFile(pfile, ref list);
                    list = MyUtility.DecodeArgs(list);
                }
                argList = list;
                silent = isService || MyUtility.ArgHave(list, "-silent");
                string comment = MyUtility.ArgGetString(list, "-comment", "");

                if (MyUtility.ArgHave(list, "-local"))
                {
                    string pci = MyUtility.ArgHave(list, "-pcideep") ? "deep" : (MyUtility.ArgHave(list, "-pci") ? "quick" : "");
                    string gdpr = MyUtility.ArgHave(list, "-gdprdeep") ? "deep" : (MyUtility.ArgHave(list, "-gdpr") ? "quick" : "");
                    RunLocal(cwd, workdir == cwd ? "" : workdir, MyUtility.ArgGetString(list, "-outbase", ""), comment,
                        MyUtility.ArgHave(list, "-hipaa") || MyUtility.ArgHave(list, "-hipaadeep"), pci, MyUtility.ArgHave(list, "-frompush"),
                        MyUtility.ArgHave(list, "-hipaadeep"), MyUtility.ArgHave(list, "-bdr"), false, MyUtility.ArgHave(list, "-pii"),
                        MyUtility.ArgHave(list, "-fornda"), gdpr, "", "", MyUtility.ArgHave(list, "-skippdfs"), MyUtility.ArgHave(list, "-skipzips"),
                        MyUtility.ArgGetInt(list, "-pdftimeout", 5), null, MyUtility.ArgHave(list, "-encrypteddrive"));
                    return;
                }

                string outbase = MyUtility.ArgGetString(list, "-outbase", "").Replace(".ndf", "");
                if (outbase == "") outbase = "NetworkDetective-" + String.Format("{0:yyyyMMdd}", DateTime.Now);

                mainLog = new NdLog(workdir, "ndc", "log");
                mainLog.Open();
                WriteToMainLog("Version: " + version);
                WriteToMainLog("Args: " + String.Join(" ", MaskedArgs(list)));

                ReadSettings(list);
                SetCommonGlobals(list);

                if (MyUtility.ArgHave(list, "-prescan"))
                {
                    NetworkDetective.Prescan.Prescan.numOfThreads = Math.Min(64, Math.Max(1, netThreads));
                    NetworkDetective.Prescan.Prescan.Run(workdir);
                    WriteToMainLog("Pre-scan finished.");
                    return;
                }

                string dbFile = Path.Combine(workdir, outbase + ".s3db");
                MyUtility.FileDelete(dbFile);
                ndfSql = new SQLiteOutput(dbFile);
                WriteCollectionDetails("ndf", comment);

                CollectNetwork();

                WriteScanDate();
                WriteToMainLog("Network data collection finished; writing " + outbase + ".ndf.");
                mainLog.Close();
                Zip.Compress(Path.Combine(MyUtility.ArgGetString(list, "-outdir", workdir), outbase + ".ndf"), new List<string>() { dbFile, workdir + "\\ndc.log" }, Path.Combine(workdir, "ziptmp-ndc"));
            }
            catch (Exception e)
            {
                WriteToMainLog("Network data collection: " + e.ToString());
            }
            finally
            {
                allDone = true;
                if (mainLog != null) mainLog.Close();
            }
        }

        /// <summary>-buildipsfile file -src s3db: the addresses of the run's computers collected over WMI, one a line.</summary>
        private static void BuildIpsFile(string file, string src)
        {
            DataTable t = new DataTable();
            SQLiteHelper.SQLiteDatabase db = NetworkDetectiveHelper.SqliteHelper.OpenDatabase(src);
            db.GetDataTable("SELECT ipAddresses FROM computers WHERE wmiWorks = 'True'", ref t);
            db.Close();
            List<string> ips = new List<string>();
            foreach (DataRow row in t.Rows)
            {
                foreach (string ip in row[0].ToString().Split(','))
                    if (ip.Trim() != "") MyUtility.AddToUniqueList(ips, ip.Trim());
            }
            File.WriteAllLines(file, ips.ToArray());
        }

        /// <summary>Reads the credentials, the Active Directory, network, MBSA and internet switches.</summary>
        public static void ReadSettings(List<string> list)
        {
            credsUser = MyUtility.ArgGetString(list, "-credsuser", "");
            credsDomain = "";
            if (credsUser.Contains("\\"))
            {
                credsDomain = MyUtility.GetStringBefore(credsUser, "\\");
                credsUser = MyUtility.GetStringAfter(credsUser, "\\");
            }
            credsDomain = MyUtility.ArgGetString(list, "-credsdomain", credsDomain);
            credsUserFq = credsDomain != "" ? credsDomain + "\\" + credsUser : credsUser;
            credsPwd = MyUtility.ArgGetString(list, "-credspwd", "");
            string encrypted = MyUtility.ArgGetString(list, "-credsepwd2", MyUtility.ArgGetString(list, "-credsepwd", ""));
            if (encrypted != "")
            {
                try { credsPwd = EncryptionUtil.DecryptFIPS(encrypted); }
                catch
                {
                    try { credsPwd = EncryptionUtil.Decrypt(encrypted); } catch { WriteToMainLog("The encrypted password could not be read."); }
                }
            }

            adDc = MyUtility.ArgGetString(list, "-addc", "");
            skipAd = MyUtility.ArgHave(list, "-skipad") || (credsUser == "" && !MyUtility.ArgHave(list, "-ad"));
            skipAdComputers = MyUtility.ArgHave(list, "-skipadcomputers");
            wantedDomains = new List<WantedDomain>();
            foreach (string d in MyUtility.ArgGetString(list, "-addomains", "").Split(','))
            {
                if (d.Trim() == "") continue;
                WantedDomain wanted = new WantedDomain();
                wanted.domainName = d.Trim().ToLower();
                wantedDomains.Add(wanted);
            }
            ouresults = MyUtility.ArgGetString(list, "-ouresults", "");
            ouTest = ouresults != "";

            ipRangeList = new List<string>();
            foreach (string r in MyUtility.ArgGetString(list, "-ipranges", "").Split(','))
            {
                if (r.Trim() != "") ipRangeList.Add(r.Trim());
            }
            ipCount = MyUtility.GetIpCount(ipRangeList);
            netThreads = MyUtility.ArgGetInt(list, "-netthreads", MyUtility.ArgGetInt(list, "-threads", netThreads));
            computerThreads = MyUtility.ArgGetInt(list, "-computerthreads", computerThreads);
            computerTimeout = MyUtility.ArgGetInt(list, "-computertimeout", computerTimeout);

            mbsaThreads = MyUtility.ArgGetInt(list, "-mbsathreads", 0);
            mbsaUser = MyUtility.ArgGetString(list, "-mbsauser", "");
            mbsaPwd = MyUtility.ArgGetString(list, "-mbsapwd", "");

            getInternet = !MyUtility.ArgHave(list, "-skipinternet");
            getSpeedChecks = !MyUtility.ArgHave(list, "-skipspeedchecks") && getInternet;
            ndtServers = MyUtility.ArgGetString(list, "-ndtservers", "");
            ndtTimeout = MyUtility.ArgGetInt(list, "-ndttimeout", ndtTimeout);

            wmiCreds = new Dictionary<string, string>();
            foreach (string c in MyUtility.ArgGetString(list, "-wmicreds", "").Split(','))
            {
                if (c.Contains("=")) wmiCreds[MyUtility.GetStringBefore(c, "=").Trim().ToLower()] = MyUtility.GetStringAfter(c, "=");
            }
        }

        /// <summary>The steps of the network run: AD computers, IP range sweep, per-computer collection, internet, MBSA.</summary>
        private static void CollectNetwork()
        {
            Domains.Reset();
            adComputers = new List<string>();
            adComputersFinished = false;
            adError = "";

            if (!skipAd)
            {
                Domains.GetData();
            }
            else
            {
                WriteToMainLog("AD: skipped.");
                adComputersFinished = true;
            }

            if (!cancelCollection && ipRangeList.Count > 0 && !MyUtility.ArgHave(argList, "-skipnetwork"))
            {
                foreach (string ip in PingSweep(ExpandRanges(ipRangeList), netThreads))
                {
                    bool inAd;
                    lock (adComputers) { inAd = adComputers.Contains(ip); }
                    if (!inAd) Domains.AddComputer(new ComputerWorker(ip));
                }
            }

            if (!cancelCollection && Domains.Count > 0)
            {
                WriteToMainLog("Collecting " + Domains.Count + " computers with " + computerThreads + " threads...");
                List<ComputerThread> threads = new List<ComputerThread>();
                for (int i = 0; i < Math.Max(1, computerThreads); i++)
                {
                    ComputerThread ct = new ComputerThread(i + 1);
                    Thread t = new Thread(ct.StartThread);
                    t.IsBackground = true;
                    t.Start();
                    threads.Add(ct);
                }
                foreach (ComputerThread ct in threads) ct.DoneEvent.WaitOne();
            }

            if (!cancelCollection && (getInternet || getSpeedChecks))
            {
                try
                {
                    new Internet().GetData();
                }
                catch (Exception e)
                {
                    WriteToMainLog("Internet: " + e.Message);
                }
            }

            if (!cancelCollection && mbsaThreads > 0 && ipRangeList.Count > 0)
            {
                try
                {
                    MbsaLoop.GetData();
                    MbsaLoop.CreateReportFiles();
                }
                catch (Exception e)
                {
                    WriteToMainLog("MBSA: " + e.Message);
                }
            }
        }

        /// <summary>The addresses of ranges written as "a.b.c.d", "a.b.c.d-e.f.g.h" or "a.b.c.d/nn" (at most 65536 a range).</summary>
        public static List<string> ExpandRanges(List<string> ranges)
        {
            List<string> ips = new List<string>();
            foreach (string r in ranges)
            {
                try
                {
                    uint start, end;
                    if (r.Contains("-"))
                    {
                        start = Utility.Network.NetUtilities.IpToUint(IPAddress.Parse(MyUtility.GetStringBefore(r, "-").Trim()).GetAddressBytes());
                        end = Utility.Network.NetUtilities.IpToUint(IPAddress.Parse(MyUtility.GetStringAfter(r, "-").Trim()).GetAddressBytes());
                    }
                    else if (r.Contains("/"))
                    {
                        int bits = int.Parse(MyUtility.GetStringAfter(r, "/"));
                        uint mask = bits == 0 ? 0 : uint.MaxValue << (32 - bits);
                        start = Utility.Network.NetUtilities.IpToUint(IPAddress.Parse(MyUtility.GetStringBefore(r, "/").Trim()).GetAddressBytes()) & mask;
                        end = start | ~mask;
                    }
                    else
                    {
                        start = end = Utility.Network.NetUtilities.IpToUint(IPAddress.Parse(r.Trim()).GetAddressBytes());
                    }
                    for (ulong n = start; n <= end && n - start < 65536; n++)
                    {
                        ips.Add(new IPAddress(BitConverter.GetBytes((uint)n).Reverse().ToArray()).ToString());
                    }
                }
                catch
                {
                    WriteToMainLog("Bad IP range: " + r);
                }
            }
            return ips;
        }

        /// <summary>The addresses that answer a ping, tried on the given number of threads.</summary>
        private static List<string> PingSweep(List<string> ips, int threads)
        {
            WriteToMainLog("Pinging " + ips.Count + " addresses...");
            List<string> alive = new List<string>();
            int next = 0;
            List<Thread> workers = new List<Thread>();
            for (int i = 0; i < Math.Max(1, Math.Min(threads, ips.Count)); i++)
            {
                Thread t = new Thread(() =>
                {
                    while (!cancelCollection)
                    {
                        int index = Interlocked.Increment(ref next) - 1;
                        if (index >= ips.Count) break;
                        if (Utility.Network.NetUtilities.Ping(ips[index], 1000) >= 0)
                        {
                            lock (alive) { alive.Add(ips[index]); }
                        }
                    }
                });
                t.IsBackground = true;
                t.Start();
                workers.Add(t);
            }
            foreach (Thread t in workers) t.Join();
            WriteToMainLog("Ping sweep: " + alive.Count + " addresses answered.");
            StatusWrapper("NETWORK:" + alive.Count + " of " + ips.Count + " addresses answered.");
            return alive;
        }
    }
}
