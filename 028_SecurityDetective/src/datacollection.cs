/*
 * Runs one pass of security data collection on the local machine. Arguments come from the command
 * line, an optional parameter file and an optional encrypted config file, and all of them end up
 * in static flags. Run starts one background thread for each enabled collector, polls until every
 * thread has ended, and then writes the SDF, WDF and LDF outputs, zips them and copies the result
 * to its destination. The collectors, the output writer and the GUI status messages all read the
 * same static fields. Run must set workdir, outfileBasename and log before any thread starts, and
 * StopEverything or WrapItUp may be called from another thread to cancel the run.
 */
using System;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Utility;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics;
using System.IO.Compression;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Microsoft.GroupPolicy;
using System.Globalization;
using System.Security.Policy;


namespace SecurityDetective
{
	public static class DataCollection
	{
		public static string version = NetworkDetective.Version.version;
		/// <summary>
		/// protocol is only ever assigned here; nothing in this class reads it.
		/// </summary>
		public static string protocol = "1.0";

		/// <summary>
		/// A fresh value is generated at the start of each Run, so every collection pass gets its
		/// own id.
		/// </summary>
		public static string guid = "";
		public static string fullIdentity = "";
		public static bool hasAdminRights = false;
		public static bool nolog = false;
		public static bool nozip = false;
		public static bool silent = false;

		/// <summary>
		/// Set by StopEverything before any thread is aborted; the collectors are expected to poll
		/// it so they can stop on their own.
		/// </summary>
		public static bool cancelCollection = false;
		/// <summary>
		/// Set by WrapItUp; once the wait loop ends, Run sees it and pauses 30 seconds before
		/// generating output.
		/// </summary>
		public static bool wrapItUp = false;
		/// <summary>
		/// Set only at the very end of Run, including after a swallowed exception. The early
		/// returns for -v, -chkpid and a missing workdir leave it false.
		/// </summary>
		public static bool allDone = false;
		public static Log log = null;
		public static string abdsSiteKey = "";
		public static string abdsScanId = "";
		public static string cwd = "";
		private static string pidFile = "sdc-pid.txt";

		public static int portThreads = 10;
		public static int urlThreads = 10;
		public static string externalServer = "";

		/// <summary>
		/// urlsTotal and portsTotal are fixed before the collector threads start; the matching
		/// Finished counters are raised only through UpdateUrls and UpdatePorts under guiLock.
		/// </summary>
		public static int urlsTotal = 0;
		public static int urlsFinished = 0;
		public static int portsTotal = 0;
		public static int portsFinished = 0;
		public static bool forNda = false;


		// SDC_PORT_SERVER points the port test at another server (a local echo server for a run here)
		public static string defaultExternalServer = Environment.GetEnvironmentVariable("SDC_PORT_SERVER") ?? "203.0.113.10";

		/// <summary>
		/// Space-separated port numbers, used when -tcpports or -udpports is absent or empty; the
		/// TCP string holds 21 numbers and the UDP string holds 8.
		/// </summary>
		public static string defaultTcp = "21 25 53 80 123 135 137 138 139 443 445 6660 6661 6662 6663 6664 6665 6666 6667 6668 6669";
		public static string defaultUdp = "69 135 137 138 139 161 162 514";
		/// <summary>
		/// Each space-separated entry is "url|category"; AddToUrlList splits on '|' and uses the
		/// category to honour the skip flags.
		/// </summary>
		public static string defaultUrls = "" +
			"https://www.facebook.com|SM" +
			" https://www.myspace.com|SM" +
			" https://www.youtube.com|SM" +
			" https://mail.yahoo.com|WM" +
			" https://gmail.google.com|WM" +
			" https://espn.com|EN" +
			" https://thepiratebay.org|WZ" +
			" https://yts.am|WZ" +
			" https://www.playboy.com|PN" +
			" https://www.youporn.com|PN" +
			" https://download.cnet.com|SW" +
			" https://www.tucows.com|SW";

        public static string dbpwd = "DB_PASSWORD_PLACEHOLDER";
        public static string extraDbParamsNoPwd = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;";
        /// <summary>
        /// A static field initializer runs in text order, so dbpwd must stay declared above this
        /// line; otherwise it is still null when the string is built and no password value gets
        /// appended.
        /// </summary>
        public static string extraDbParams = "FailIfMissing=True; Connection Timeout=120;Version=3;Pooling=True;Max Pool Size=200; Journal Mode=Off; Synchronous=Full;UTF16Encoding=True;Password=" + dbpwd;

        /// <summary>
        /// The base name for the .sdf, .wdf, .ldf, .zip and .log files; Run fills it before any
        /// collector thread starts.
        /// </summary>
        public static string outfileBasename = "";

		public static bool b64Only = false;



		//The work directory is where we put all of our intermediate files. It will be the destination for the
		//temp sdf file, the log file, and the xml output files.
		
		public static string workdir = "";

		/// <summary>
		/// The parameter-file path; a relative value is joined onto workdir before it is read.
		/// </summary>
		public static string pfile = "";

		public static string windir = "";

		/// <summary>
		/// Holds the current process; it is the target handed to every SendMessageToGUI call.
		/// </summary>
		public static Process _guiProcess = null;

		//working stuff
		public static bool localRun = false;
		public static bool savexml = false;

		//collection flags
		public static bool logins = false;
		public static bool testPorts = false;
		public static bool testUrls = false;
		public static bool wifi = false;
		public static bool abds = false;
		public static bool policies = false;
		public static bool screensaver = false;
		public static bool usb = false;
		public static bool internet = false;
		public static bool getGpos = false;

		//params
		public static string runDescription = "";
		public static int outboundPortTimeout = 30;
		public static int urlTimeout = 30;

		public static List<int> outboundTcpList = new List<int>();
		public static List<int> outboundUdpList = new List<int>();
		public static List<Url> urlList = new List<Url>();
		public static List<string> addedUrls = new List<string>();
		public static List<string> customUrlList = new List<string>();

		public static DateTime runDate = new DateTime();
		public static string runDateFormatted = "";
		public static string runDateFormattedUtc = "";
		public static bool skipentertainment = false;
		public static bool skipsocialmedia = false;
		public static bool skipporn = false;
		public static bool skipwarez = false;
		public static bool skipwebmail = false;
		public static bool skipshareware = false;
		public static bool fromPush = false;

		public static Thread loginsThread = null;
		public static Thread portsThread = null;
		public static Thread urlsThread = null;
		public static Thread wifiThread = null;
		public static Thread policiesThread = null;
		public static Thread screensaverThread = null;
		public static Thread usbThread = null;
		public static Thread internetThread = null;
		public static Thread abdsThread = null;

		/// <summary>
		/// Guards the progress counters, so that AllFinished reads them consistently while the
		/// collector threads are incrementing them.
		/// </summary>
		private static object guiLock = new object();

		public static string os = "";
		public static string ipaddresses = "";
		public static bool forTorlatix = false;
		
		public static string GetVersion()
		{
			return version;
		}

		/// <summary>
		/// Drives the whole collection, and the order of its steps matters. Arguments are resolved
		/// first, then the work directory, PID file and log are set up, because CheckAdminRights
		/// and ProcessSkipSdfFlag write to the log. Next the flags are adjusted, the collector
		/// threads are started, the method waits for them to finish, and finally it produces and
		/// copies the output. Any exception jumps straight to the completion message, so allDone
		/// still ends up true.
		/// </summary>
		public static void Run(List<string> args,string _cwd)
		{

			try
			{
				//since this is designed to always run as a service, we must 
				//move current directory to where the exe is located.

				cwd = _cwd;

				runDate = DateTime.Now;
				runDateFormatted = runDate.ToString("yyyy-MM-dd HH:mm:ss");
				runDateFormattedUtc = runDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");

				// The working directory is set first so that relative paths used later, such as a
				// -cfg file name, resolve against cwd.
				Directory.SetCurrentDirectory(cwd);

				// Replaces the process-wide HTTPS check so that a connection is accepted only when
				// there are no SSL policy errors.
				ServicePointManager.ServerCertificateValidationCallback =
					delegate (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; };

				wrapItUp = false;
				allDone = false;
				outfileBasename = "";
				string logfile = "";
				string logdir = "";
				string sdfbase = "";
				string sdfdir = "";

				//reset collection params
				silent = false;
				nozip = false;
				guid = Guid.NewGuid().ToString();

				// The raw arguments are decoded here and decoded again after the parameter-file
				// lines have been appended, so lines read from the file go through the same
				// decoding.
				List<string> argList = MyUtility.DecodeArgs(args);

				if (MyUtility.ArgHave(argList, "-v"))
				{
					Console.WriteLine(DataCollection.version);
					return;
				}

				workdir = MyUtility.ArgGetString(argList, "-workdir", DataCollection.cwd);
				pfile = MyUtility.ArgGetString(argList, "-file", "");
				if (pfile == "") pfile = MyUtility.ArgGetString(argList, "-f", "");
				// A path containing ':' is treated as absolute. For example, "-f params.txt" with
				// workdir C:\w becomes C:\w\params.txt.
				if (pfile != "")
				{
					if (DataCollection.workdir != "" && !pfile.Contains(":"))
					{
						//adjust path
						pfile = DataCollection.workdir + "\\" + pfile;
					}
					LoadParamFile(pfile, ref argList);
				}

				fromPush = MyUtility.ArgHave(argList, "-frompush");
				forTorlatix = MyUtility.ArgHave(argList, "-forrftdc");

				argList = MyUtility.DecodeArgs(argList);

				// -chkpid only reports status. It runs before the log exists and uses the workdir
				// already taken from -workdir.
				if (MyUtility.ArgHave(argList, "-chkpid"))
				{
					//check to see if our pid is running
					CheckPid();
					return;
				}

				//legacy stuff
				DateTime dt = DateTime.Now;
				string basefilesuffix = String.Format("{0:yyyyMMddHHmmss}", dt);
				
				
				logfile = MyUtility.ArgGetString(argList, "-logdir", "");
				sdfbase = MyUtility.ArgGetString(argList, "-sdfbase", "");
				sdfdir = MyUtility.ArgGetString(argList, "-sdfdir", "");

				// Without -sdfbase the name is MachineName plus "-" plus the MAC address. If the
				// MAC lookup throws, only the machine name is kept.
				if(sdfbase == "")
				{
					outfileBasename = System.Environment.MachineName;
					try
					{
						string station = MyUtility.GetMacAddress();
						outfileBasename += "-" + station;
					}
					catch { }
					
				}
				else
				{
					outfileBasename = sdfbase;
				}
				//Clean it

				outfileBasename = outfileBasename.Replace(".sdf", "");

				
				// The -logdir value itself is never used as a directory. A non-empty value only
				// switches the log name from the fixed default to outfileBasename plus ".log",
				// still written inside workdir.
				if (logfile == "")
				{
					logfile = "securityDetectiveMain.log";
				}
				else
				{
					logfile = outfileBasename + ".log";
				}

				windir = Environment.GetEnvironmentVariable("windir");

				_guiProcess = Process.GetProcessById(Process.GetCurrentProcess().Id);
				MyUtility.SendMessageToGUI(_guiProcess, "SDC:Starting security collection...");

				if (workdir == "")
				{
					workdir = DataCollection.cwd;
					
				}
				else
				{
					// Returning here skips the completion message and leaves allDone false.
					if(!Directory.Exists(workdir))
					{
						Console.WriteLine("Workdir '" + workdir + "' does not exist.");
						return;
					}
					if (sdfdir == "")
					{
						sdfdir = workdir;
					}
				}

				//delete the error log just in case the same location is used
				MyUtility.FileDelete(Path.Combine(workdir, "utf8-error.txt"));
				MyUtility.FileDelete(Path.Combine(workdir, "sdf-status.log"));
				string theScanDate = Path.Combine(workdir, "scan-date.txt");
				MyUtility.FileDelete(theScanDate);

				//if sdfdir was not specified, use the cwd location
				if (sdfdir=="")
				{
					sdfdir = cwd;
				}

                //write pid file for single instance
                try
                {
                	Process proc = Process.GetCurrentProcess();
                	// The PID file lets a later run with -chkpid find this process; a failure to
                	// write it is ignored.
                	File.WriteAllText(workdir + "\\" + DataCollection.pidFile, proc.Id.ToString());
                }
                catch { } //don't worry about a pid write failure

				log = new Utility.Log(workdir, logfile);
				
				log.Open();

				log.Write("Version: " + DataCollection.version);
				log.Write(".NET Version running this app: " + Environment.Version.ToString());
				string appname = AppDomain.CurrentDomain.FriendlyName.ToLower();
				log.Write("Running from App: " + appname);

                log.Write("Culture: " + CultureInfo.CurrentCulture.Name);
				log.Write("Windir: " + windir);

				//get the run description, but let -comment override it
				runDescription = MyUtility.ArgGetString(argList, "-description", "");
				// -comment wins over -description, and a "comment" key in a -cfg file loaded below
				// overrides both.
				runDescription = MyUtility.ArgGetString(argList, "-comment", runDescription);
				if(runDescription != "")log.Write("Run Description: " + runDescription);

				CheckAdminRights();

                string cfgFile = MyUtility.ArgGetString(argList, "-cfg", "");
				// The config load comes after the flag defaults but before the switches below. It
				// forces testPorts and testUrls on and can only set skip flags, never clear them.
				if (cfgFile != "") LoadConfigFile(cfgFile);

				if (MyUtility.ArgHave(argList, "-fornda")) forNda = true;

				if (MyUtility.ArgHave(argList, "-savexml")) savexml = true;
				if (MyUtility.ArgHave(argList, "-nolog")) nolog = true;
				if (MyUtility.ArgHave(argList, "-nozip")) nozip = true;

				if (MyUtility.ArgHave(argList, "-wifi")) wifi = true;
				if (MyUtility.ArgHave(argList, "-policies")) policies = true;
				if (MyUtility.ArgHave(argList, "-screensaver")) screensaver = true;
				if (MyUtility.ArgHave(argList, "-usb")) usb = true;
				if (MyUtility.ArgHave(argList, "-internet")) internet = true;

				if (MyUtility.ArgHave(argList, "-testports")) testPorts = true;
				if (MyUtility.ArgHave(argList, "-logins")) logins = true;
				if (MyUtility.ArgHave(argList, "-testurls")) testUrls = true;

				if (MyUtility.ArgHave(argList, "-skipentertainment")) skipentertainment = true;
				if (MyUtility.ArgHave(argList, "-skipsocialmedia")) skipsocialmedia = true;
				if (MyUtility.ArgHave(argList, "-skipporn")) skipporn = true;
				if (MyUtility.ArgHave(argList, "-skipwarez")) skipwarez = true;
				if (MyUtility.ArgHave(argList, "-skipwebmail")) skipwebmail = true;
				if (MyUtility.ArgHave(argList, "-skipshareware")) skipshareware = true;

				// -common enables every collector except logins; the skip flags below can still
				// turn individual ones off.
				if (MyUtility.ArgHave(argList, "-common"))
				{
					policies = true;
					usb = true;
					wifi = true;
					screensaver = true;
					testPorts = true;
					testUrls = true;
					internet = true;
				}


				// Policy collection needs administrator rights, which CheckAdminRights determined
				// just above.
				if (policies && !hasAdminRights)
				{
					log.Write("Skipping policy collection since we do not have admin permissions.");
					policies = false;
				}
				// Each exact -skipsdf... argument disables its collector after every enabling
				// switch has been applied, so a skip flag always wins.
				ProcessSkipSdfFlag(argList, ref internet, "-skipsdfinternet", "Internet");
				ProcessSkipSdfFlag(argList, ref testPorts, "-skipsdfports", "Ports");
				ProcessSkipSdfFlag(argList, ref policies, "-skipsdfrsop", "Policies");
				ProcessSkipSdfFlag(argList, ref screensaver, "-skipsdfscreensaver", "Screensaver");
				ProcessSkipSdfFlag(argList, ref testUrls, "-skipsdfurls", "URLs");
				ProcessSkipSdfFlag(argList, ref usb, "-skipsdfusb", "USB");
				ProcessSkipSdfFlag(argList, ref wifi, "-skipsdfwifi", "Wifi");
				ProcessSkipSdfFlag(argList, ref logins, "-skipsdfldf", "LDF");

				if(policies)
				{
					log.Write("Getting list of assembies on machine...");
					SortedDictionary<string, string> assemblies = null;
					GetAssemblies(ref assemblies);
					log.Write("Assemblies containing GP (for debug):");
					foreach(var kvp in assemblies)
					{
						if(kvp.Value.Contains("grouppolicy"))
						{
							log.Write(kvp.Key + ": " + kvp.Value);
						}
					}

					log.Write("Checking for Microsoft.GroupPolicy.Management...");
					// GPO collection is enabled only when both lower-cased DLL names were found in
					// a GAC folder scan.
					if (assemblies.ContainsKey("microsoft.grouppolicy.management.interop.dll")
						&& assemblies.ContainsKey("microsoft.grouppolicy.serveradmintools.gpmgmtlib.dll"))
					{
						log.Write("We have it. Enabling the collection of group policy objects.");
						getGpos = true;
					}
					else
					{
						log.Write("It is missing. Disabling the collection of group policy objects.");
						getGpos = false;
					}
				}

				if (wifi)
				{
					log.Write("Checking for wlanapi.dll...");
					if (File.Exists(windir + "\\system32\\wlanapi.dll"))
					{
						log.Write("We have it.");
					}
					else
					{
						log.Write("It is missing. Disabling wifi collection");
						wifi = false;
					}
				}

                abdsScanId = MyUtility.ArgGetString(argList, "-abdsscanid", "");
                abdsSiteKey = MyUtility.ArgGetString(argList, "-abdssitekey", "");

				if(testPorts)
				{
					// Timeouts and thread counts change only when the argument is a positive
					// number; 0, a missing value or a negative value keeps the defaults of 30 and
					// 10.
					externalServer = MyUtility.ArgGetString(argList,"-portserver",defaultExternalServer);
					int n = MyUtility.ArgGetInt(argList, "-portto", 0);
					if (n > 0) outboundPortTimeout = n;

					n = MyUtility.ArgGetInt(argList, "-portthreads", 0);
					if (n > 0) portThreads = n;

					List<string> templist = new List<string>();
					string ports = MyUtility.ArgGetString(argList,"-tcpports","");
					templist = MyUtility.StringToList(ports,true);
					if(templist.Count == 0) templist = MyUtility.StringToList(defaultTcp,true);
					outboundTcpList = MyUtility.StringListToIntList(templist);
					outboundTcpList.Sort();

					ports = MyUtility.ArgGetString(argList,"-udpports","");
					templist = MyUtility.StringToList(ports,true);
					if(templist.Count == 0) templist = MyUtility.StringToList(defaultUdp,true);
					outboundUdpList = MyUtility.StringListToIntList(templist);
					outboundUdpList.Sort();

					//work out totals
					portsTotal = outboundTcpList.Count + outboundUdpList.Count;
				}

				if(testUrls)
				{
					int n = MyUtility.ArgGetInt(argList, "-urlto", 0);
					if (n > 0) urlTimeout = n;

					n = MyUtility.ArgGetInt(argList, "-urlthreads", 0);
					if (n > 0) urlThreads = n;

					List<string> templist = new List<string>();
					string urlstring = MyUtility.ArgGetString(argList,"-urls","");
					List<string> temp = MyUtility.StringToList(urlstring,true);
					if(temp.Count == 0) temp = MyUtility.StringToList(defaultUrls,true);

					//see if we need to use the custom urls
					urlstring = MyUtility.ArgGetString(argList,"-customurls","");
					// A non-empty -customurls replaces any list set by a "urls" key in the config
					// file.
					if(urlstring != "")customUrlList = MyUtility.StringToList(urlstring,false);
					foreach(string url in customUrlList)
					{
						// Custom URLs are also merged into the built-in pass, where they are
						// subject to category skips. The second AddToUrlList call with forCustom
						// true re-adds any that were skipped, and addedUrls stops duplicates.
						if(!temp.Contains(url)) temp.Add(url);
					}


					AddToUrlList(temp, false);
					AddToUrlList(customUrlList,true);
					//work out totals
					urlsTotal = urlList.Count; 
				}

				//get some basic stuff needed for the ldf
				ipaddresses = MyUtility.GetIpAddresses();
				os = MyUtility.GetOperatingSystem();

				log.Write("IP Addresses: " + ipaddresses);
				log.Write("OS: " + os);

				if(logins) 
				{
                    // All collector threads are background threads, so they cannot keep the
                    // process alive once Run returns.
                    loginsThread = new Thread(LoginsWrapper);
                    loginsThread.IsBackground = true;
                    loginsThread.Start();
                }

				if(testPorts) 
				{
					portsThread = new Thread(PortsWrapper);
					portsThread.IsBackground = true;
					portsThread.Start();
				}

				if(testUrls) 
				{
					urlsThread = new Thread(UrlsWrapper);
					urlsThread.IsBackground = true;
					urlsThread.Start();
				}

				if(wifi)
				{
					wifiThread = new Thread(WifiWrapper);
					wifiThread.IsBackground = true;
					wifiThread.Start();

				}

				if(policies)
				{
					policiesThread = new Thread(PoliciesWrapper);
					policiesThread.IsBackground = true;
					policiesThread.Start();
				}

				if(screensaver)
				{
					screensaverThread = new Thread(ScreenSaverWrapper);
					screensaverThread.IsBackground = true;
					screensaverThread.Start();
				}

				if (usb)
				{
					usbThread = new Thread(UsbWrapper);
					usbThread.IsBackground = true;
					usbThread.Start();
				}

				if(internet)
				{
					internetThread = new Thread(InternetWrapper);
					internetThread.IsBackground = true;
					internetThread.Start();

				}

				// ABDS collection has no switch of its own; it runs only when both the site key
				// and the scan id were given.
				if (abdsSiteKey != "" && abdsScanId != "")
				{
					abds = true;
					abdsThread = new Thread(AbdsWrapper);
					abdsThread.IsBackground = true;
					abdsThread.Start();
				}

				// AllFinished sleeps 5 seconds whenever work remains, so each round of this loop
				// takes about 6 seconds until every enabled thread has ended.
				while (!AllFinished())
				{
					Thread.Sleep(1000);
				}

				if(wrapItUp)
				{
					log.Write("Wrap It Up was called. Pausing 30 seconds to allow threads to finish.");
					Thread.Sleep(30000); //pause to let db closes finish
				}

				if(wifi && WifiDetection.wifiList.Count < 1) log.Write("Either no Wifi adapters or no networks detected.");

				MyUtility.SendMessageToGUI(_guiProcess, "SDC:Creating SDF file...");

				log.Write("Start of SDF generation...");
            
				// The log is closed before output generation; OutputXml receives the log file
				// name, not the open log.
				log.Close();

				//files in the work direcotry
				string theSDFFile_inWorkDir = "";
				string theWDFFile_inWorkDir = "";
				string theLDFFile_inWorkDir = "";

				// The scan date is written in UTC and is always added to the zip.
				File.WriteAllText(theScanDate, DataCollection.runDateFormattedUtc);

				//create the SDF
				if (testPorts || testUrls || policies || screensaver || usb || internet || abds)
				{
					theSDFFile_inWorkDir = workdir + "\\" + outfileBasename + ".sdf";
					OutputXml.DoOutput(workdir, outfileBasename, logfile);
				}

				//create the WDF
				if (wifi && WifiDetection.wifiList.Count>0)
				{
					theWDFFile_inWorkDir = workdir + "\\" + outfileBasename + ".wdf";
					OutputXml.DoOutputForWifi(workdir, outfileBasename, logfile);
				}

				if (logins)
				{
					theLDFFile_inWorkDir = workdir + "\\" + outfileBasename + ".ldf";
				}

				//work out where to finally place our output files
				string zipFileSource = "";
				string zipDestFile = "";
                if (!DataCollection.nozip)
                {
						zipFileSource = workdir + "\\" + outfileBasename + ".zip";
                    zipDestFile = sdfdir + "\\" + outfileBasename + ".zip";

                    List<string> filesToZip = new List<string>();
                    if (theSDFFile_inWorkDir != "") filesToZip.Add(theSDFFile_inWorkDir);
                    if (theWDFFile_inWorkDir != "") filesToZip.Add(theWDFFile_inWorkDir);
                    if (theLDFFile_inWorkDir != "") filesToZip.Add(theLDFFile_inWorkDir);

                    filesToZip.Add(theScanDate);

					// workdir\ziptmp is handed to Zip.Compress as the scratch folder.
					Zip.Compress(zipFileSource,filesToZip, workdir + "\\ziptmp");
                }
                else
                {
						// With -nozip only the SDF is copied. If no SDF was produced this path is
						// empty and the copy below is attempted with an empty source.
						zipFileSource = theSDFFile_inWorkDir;
                    zipDestFile = sdfdir + "\\" + outfileBasename + ".sdf";
                }

                //copy the files over if needed
                if (zipFileSource != zipDestFile)
                {
						//don't copy the file when we run from debug / huge efficiency gain!
						if (!appname.StartsWith("run"))
						{
							MyUtility.CopyFileWithCreateDir(zipFileSource, zipDestFile);

							if (theWDFFile_inWorkDir != "")
							{
								string wdfDest = sdfdir + "\\" + outfileBasename + ".wdf";
								MyUtility.CopyFileWithCreateDir(theWDFFile_inWorkDir, wdfDest);
							}
						}
                }
					
			}
			catch { }

			MyUtility.SendMessageToGUI(_guiProcess, "SDC:Completed.");

			// Runs even after a swallowed exception, so the final status always reads Completed.
			ComputerSecurityScanStatus.UpdateStatus("Completed");

            allDone = true;
        }

		private static void PortsWrapper()
		{
			log.Write("Ports Wrapper: Start");
			TestOutboundPorts.GetData();
			log.Write("Ports Wrapper: Finished");
		}

		private static void UrlsWrapper()
		{
			log.Write("URLs Wrapper: Start");
			TestUrls.GetData();
			log.Write("URLs Wrapper: Finished");
		}

		/// <summary>
		/// WifiDetection has to fill wifiList before WifiEvents runs; Run reads wifiList after this
		/// thread has ended.
		/// </summary>
		private static void WifiWrapper()
		{
			log.Write("Wifi Wrapper: Start");
			WifiDetection.GetData();
			WifiEvents.GetData();
            log.Write("Wifi Wrapper: Finished");
		}

		private static void PoliciesWrapper()
		{
			log.Write("Policies Wrapper: Start");
			PoliciesDetection.GetData();
            log.Write("Policies Wrapper: Finished");
		}

		private static void ScreenSaverWrapper()
		{
			log.Write("Screen Saver Wrapper: Start");
			ScreenSaverDetection.GetData();
            log.Write("Screen Saver Wrapper: Finished");
		}

		private static void UsbWrapper()
		{
			log.Write("Usb Wrapper: Start");
			UsbDetection.GetData();
            log.Write("Usb Wrapper: Finished");
		}

		private static void AddToUrlList(List<string> list,bool forCustom)
		{

			if((skipentertainment || skipsocialmedia ||skipporn || skipwarez || skipwebmail || skipshareware) &&
				!forCustom)
			{
                log.Write("Built-In URL Categories to Skip:");
				if(skipentertainment) log.Write("Entertainment",3);
                if(skipsocialmedia) log.Write("Social Media",3);
                if(skipporn) log.Write("Porn",3);
                if(skipwarez) log.Write("Warez",3);
                if(skipwebmail) log.Write("Web Mail",3);
                if(skipshareware) log.Write("Shareware",3);

			}

            log.Write("Building Built-In URL List...");

			//also remove urls we do not want to check
			foreach (string url in list)
			{
				string[] temp = url.Split(new char[] { '|' });
				string theUrl = temp[0];
				string theCategory = "EN";
				if(temp.Length > 1) theCategory = temp[1].ToUpper();

				//see if we should skip it -- this is NOT for the custom list!
				if(!forCustom)
				{
					if( (skipentertainment && theCategory == "EN") ||
						(skipsocialmedia && theCategory == "SM") ||
						(skipporn && theCategory == "PN") ||
						(skipwarez && theCategory == "WZ") ||
						(skipwebmail && theCategory == "WM") ||
						(skipshareware && theCategory == "SW"))
					{
						log.Write("Skipping URL: " + theUrl,3);
						continue;
					}
				}

				
				if(!theUrl.StartsWith("http://") && !theUrl.StartsWith("https://")) theUrl = "https://" + theUrl;

				if(!addedUrls.Contains(theUrl))
				{
					addedUrls.Add(theUrl);

					Url u = new Url();
					u.location = theUrl;
					u.category = theCategory;
					urlList.Add(u);
				}
			}
		}

		/// <summary>
		/// Called by the URL collector after each URL; the increment is made under guiLock so that
		/// AllFinished reads a consistent count.
		/// </summary>
		public static void UpdateUrls()
		{
			lock (guiLock)
			{
				urlsFinished++;
			}
		}

		public static void UpdatePorts()
		{
			lock (guiLock)
			{
				portsFinished++;
			}
		}

        /// <summary>
        /// Sets cancelLiCollection first so that collectors checking the flag can stop on their
        /// own, then aborts every live thread it knows of. Any exception from Abort is swallowed.
        /// </summary>
        public static void StopEverything()
        {
        	cancelCollection = true;

			if(loginsThread != null && loginsThread.IsAlive)
			{
				try
				{
					loginsThread.Abort();
				}
				catch { }
			}

        	if(portsThread != null && portsThread.IsAlive)
			{
				try
				{
					// The ports and URL collectors are told to stop cooperatively before their
					// thread is aborted.
					TestOutboundPorts.StopEverything(); //abort shouldn't be needed because of this
					//also kill the thread, in case something gets stuck...
					portsThread.Abort();
				}
				catch {}
			}

			if(urlsThread != null && urlsThread.IsAlive)
			{
				try
				{
					TestUrls.StopEverything(); //abort shouldn't be needed because of this
					//also kill the thread, in case something gets stuck...
					urlsThread.Abort();
				}
				catch {}
			}

			if(wifiThread != null && wifiThread.IsAlive)
			{
				try
				{
                    wifiThread.Abort();
				}
				catch {}
			}	

			if(policiesThread != null && policiesThread.IsAlive)
			{
				try
				{
					policiesThread.Abort();
				}
				catch {}
			}

			if(screensaverThread != null && screensaverThread.IsAlive)
			{
				try
				{
					screensaverThread.Abort();
				}
				catch {}
			}

			if(usbThread != null && usbThread.IsAlive)
			{
				try
				{
					usbThread.Abort();
				}
				catch {}
			}

			if (abdsThread != null && abdsThread.IsAlive)
			{
				try
				{
					abdsThread.Abort();
				}
				catch { }
			}
		}

		/// <summary>
		/// Sets wrapItUp before stopping the threads, so that Run, once its wait loop exits, adds a
		/// 30 second pause before generating output.
		/// </summary>
		public static void WrapItUp()
		{
			log.Write("Wrap It Up was signaled.");
			wrapItUp = true;
			StopEverything();
		}

        public static Dictionary<string, string> GetSettingsFromSection(string data, string section)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            try
            {
                string[] lines = data.Split(new char[] { '\n' });

                foreach (string str in lines)
                {

                    string str2 = str.Trim();
                    string[] strarray = str2.Split(new char[] { ':' });

                    if (strarray.Length < 2)
                    {
                        continue;
                    }

                    if (!(dict.ContainsKey(strarray[0].ToLower())))
                    {
                        string x = strarray[1];
                        for (int i = 2; i < strarray.Length; i += 1) x += ":" + strarray[i];
                        dict.Add(strarray[0].ToLower(), x);
                    }
                }
            }
            catch { }
            return dict;
        }

        /// <summary>
        /// The file content is decrypted and then Base64-decoded before parsing, and the two steps
        /// have to happen in that order. A category is skipped only when its value is exactly
        /// "false", ignoring case. The "socialmedial" key is read exactly as written.
        /// </summary>
        private static void LoadConfigFile(string cfgFile)
        {
            string encStr = MyUtility.QuickRead2(cfgFile, "");
            string decStr = EncryptionUtil.Decrypt(encStr);
            string dec64 = MyUtility.DecodeFrom64(decStr);
            Dictionary<string, string> sectValues = GetSettingsFromSection(dec64, "");

            //set some things
            testPorts = true;
            testUrls = true;

            if (sectValues.ContainsKey("nolog"))
            {
                if (sectValues["nolog"].ToLower() == "true") nolog = true;
            }


            if (sectValues.ContainsKey("comment"))
            {
                runDescription = sectValues["comment"];
            }

            if (sectValues.ContainsKey("entertainment"))
            {
                //checked means we should not skip it
                if (sectValues["entertainment"].ToLower() == "false") skipentertainment = true;
            }

            if (sectValues.ContainsKey("socialmedial"))
            {
                if (sectValues["socialmedial"].ToLower() == "false") skipsocialmedia = true;
            }

            if (sectValues.ContainsKey("porn"))
            {
                if (sectValues["porn"].ToLower() == "false") skipporn = true;
            }

            if (sectValues.ContainsKey("warez"))
            {
                if (sectValues["warez"].ToLower() == "false") skipwarez = true;
            }

            if (sectValues.ContainsKey("shareware"))
            {
                if (sectValues["shareware"].ToLower() == "false") skipshareware = true;
            }

            if (sectValues.ContainsKey("webmail"))
            {
                if (sectValues["webmail"].ToLower() == "false") skipwebmail = true;
            }

            if (sectValues.ContainsKey("urls"))
            {
                customUrlList = MyUtility.StringToList(sectValues["urls"], false);
            }
        }

        /// <summary>
        /// Collects the DLLs from all three GAC roots into one dictionary, keyed by lower-cased
        /// file name, with the first path found kept for each name.
        /// </summary>
        private static void GetAssemblies(ref SortedDictionary<string, string> assemblies)
        {
        	GetAssemblies(ref assemblies, "GAC");
        	GetAssemblies(ref assemblies, "GAC_32");
        	GetAssemblies(ref assemblies, "GAC_64");
        }

		/// <summary>
		/// Walks windir\assembly\&lt;gac&gt;\&lt;folder&gt;\&lt;subfolder&gt;\*.dll. A missing root
		/// or an unreadable folder ends the walk for that root silently. The dictionary is created
		/// when the caller passes null. The duplicate check uses the original-case name but stores
		/// the lower-cased one, so a name differing only in case makes Add throw, and the inner
		/// catch skips that file.
		/// </summary>
		public static void GetAssemblies(ref SortedDictionary<string, string> assemblies, string gac)
		{
			if (assemblies == null) assemblies = new SortedDictionary<string, string>();

			try
			{
				string assembliesDir = windir + "\\assembly\\" + gac;

				string[] dirs = Directory.GetDirectories(assembliesDir);
				foreach (string d in dirs)
				{
					string[] dirs2 = Directory.GetDirectories(d);
					foreach (string d2 in dirs2)
					{
						string[] files = Directory.GetFiles(d2, "*.dll");
						foreach (string filepath in files)
						{
							try
							{
								string[] parts = filepath.Split(new char[] { '\\' });
								string filename = parts[parts.Length - 1];
								if (!assemblies.ContainsKey(filename)) assemblies.Add(filename.ToLower(), filepath.ToLower());
							}
							catch { }
						}
					}
				}
			}
			catch { }
		}

        /// <summary>
        /// Each line of the file becomes one extra argument appended to argList. A missing or
        /// unreadable file leaves argList unchanged.
        /// </summary>
        private static void LoadParamFile(string pfile, ref List<string> argList)
        {

            if (!File.Exists(pfile)) return;


            try
            {
                argList.AddRange(File.ReadAllLines(pfile));
            }
            catch { }

        }



        /// <summary>
        /// Returns true only when no enabled collector thread is still alive. Each flag is tested
        /// before its thread, so a disabled collector never touches a null thread. While work
        /// remains it publishes a progress line to the status file and the GUI; for example,
        /// portsTotal 29 with portsFinished 20 shows "9 Port(s) Remaining". It then sleeps 5
        /// seconds, which throttles these updates.
        /// </summary>
        private static bool AllFinished()
        {
        	bool result = true;

            List<string> finished = new List<string>();


			lock(guiLock)
			{
				if(logins && loginsThread.IsAlive)
				{
					finished.Add("Getting login events");
					result = false;
				}

        		if(testPorts && portsThread.IsAlive)
				{
					finished.Add((portsTotal - portsFinished).ToString() + " Port(s) Remaining");
					result = false;
				}

				if(testUrls && urlsThread.IsAlive)
				{
					finished.Add((urlsTotal - urlsFinished).ToString() + " URL(s) Remaining");
					result = false;
				}

				if(wifi && wifiThread.IsAlive)
				{
					finished.Add("Wifi Scanning");
					result = false;
				}

				if(policies && policiesThread.IsAlive)
				{
					finished.Add("Policies Scanning");
					result = false;
				}

				if(screensaver && screensaverThread.IsAlive)	
				{
					finished.Add("Screen Saver Scanning");
					result = false;
				}

				if(usb && usbThread.IsAlive)
				{
					finished.Add("USB Scanning");
					result = false;
				}

				if(internet && internetThread.IsAlive)
				{
					finished.Add("Testing Internet Connection");
					result = false;
				}

				if(abds && abdsThread.IsAlive)
				{
					finished.Add("Testing ABDS Connection");
					result = false;
				}

			}

			if(finished.Count > 0)
			{
				try
				{
					ComputerSecurityScanStatus.UpdateStatus(String.Join(Environment.NewLine,finished.ToArray()));
				}
				catch {}
				

				MyUtility.SendMessageToGUI(_guiProcess, "SDC:" + String.Join("; ",finished.ToArray()));

				Thread.Sleep(5000);
			}

			return result;
        }

		private static void InternetWrapper()
		{
			log.Write("Internet Wrapper: Start");
			InternetConnection.GetData();
            log.Write("Internet Wrapper: Finished");
		}

		private static void LoginsWrapper()
		{
			log.Write("Logins Wrapper: Start");
			// This path has to match the LDF path Run puts in the zip, and both are built from
			// workdir and outfileBasename.
			LoginEvents.GetData(workdir + "\\" + outfileBasename + ".ldf");
			log.Write("Logins Wrapper: Finished");
		}

        /// <summary>
        /// Reports on the console whether the PID in workdir's PID file belongs to a live "sddc"
        /// process. When no process has that id, GetProcessById throws, and the message is printed
        /// as "Not running." followed by the exception text.
        /// </summary>
        private static void CheckPid()
        {
            try
            {
                if (!File.Exists(workdir + "\\" + pidFile))
                {
                    Console.WriteLine("Not running. PID file not found.");
                    return;
                }

                string pid = File.ReadAllText(workdir + "\\" + pidFile).Trim();
                int pidInt = -1;

                if (!int.TryParse(pid, out pidInt))
                {
                    Console.WriteLine("Not running. PID file could not be parsed.");
                    return;
                }

                Process proc = Process.GetProcessById(pidInt);
                if (ProcessCheck.IsExe(proc, "sddc"))
                {
                    Console.WriteLine("Running.");
                    return;
                }

                Console.WriteLine("Not running. PID is a different exe.");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Not running. " + ex.Message);
            }
        }

        /// <summary>
        /// Signals the event and swallows any exception from Set, such as the one for an event that
        /// has already been disposed.
        /// </summary>
        public static void SafeSet(ManualResetEvent mre)
        {
            try
            {
                mre.Set();
            }
            catch { }
        }

        private static void AbdsWrapper()
		{
			log.Write("ABDS Wrapper: Start");
            AbdsUtil.GetData();
			log.Write("ABDS Wrapper: Finished");
		}

        /// <summary>
        /// Matches the flag only as an exact element of argList, and only ever turns the setting
        /// off. The log must already be open.
        /// </summary>
        private static void ProcessSkipSdfFlag(List<string> argList, ref bool setting, string flag, string tag)
        {
            try
            {
                if (argList.Contains(flag))
                {
                    string s = string.Format("Skip Flag {0} is enabled, turning off collection of {1}.", flag, tag);
                    log.Write(s);
                    setting = false;
                }

            }
            catch { }
        }

        /// <summary>
        /// Records whether the current Windows identity is in the built-in Administrators role,
        /// along with its name. Run relies on hasAdminRights to drop policy collection. If any step
        /// throws, hasAdminRights keeps its prior value.
        /// </summary>
        public static void CheckAdminRights()
        {
        	try
			{
				WindowsIdentity currentIdentity = WindowsIdentity.GetCurrent();
				WindowsPrincipal principal = new WindowsPrincipal(currentIdentity);

				log.Write("Checking admin rights... ");
				if (principal.IsInRole(WindowsBuiltInRole.Administrator))
				{
				  hasAdminRights = true;
				  log.Write("Yes",3);
				}
				else
				{
				  hasAdminRights = false;
				  log.Write("No",3);
				}


				fullIdentity = principal.Identity.Name;
			}
			catch { }
        }
	}
}
