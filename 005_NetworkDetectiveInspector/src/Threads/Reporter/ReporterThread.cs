/*
 * Runs a background loop that watches a queue folder for *.config job files and turns each one
 * into a finished report set. For each job it reads the XML config, gathers scan files into a
 * shared work folder, runs an external report generator process on them, and then delivers the
 * output by email, external share, client-view upload and portal upload. StartThreadAsync polls
 * every two seconds while running is true, and ProcessReportQueueAsync handles at most one job per
 * pass. A process-wide semaphore guards the static work folders while they are rebuilt. Helper
 * methods pick the newest collection file of each type by reading a run date from its embedded
 * SQLite database; they share the ndf/adf/azdf/aws lists, tmpBase and a tmp-folder counter as
 * instance state.
 */
using NetworkDetectiveHelper.Service.Classes;
using NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces;
using NetworkDetectiveInspector.com.evlatro.go;
using NetworkDetectiveInspector.InDocService;
using NetworkDetectiveInspector.ReporterTransferService;
using NetworkDetectiveInspector.Xml;
using ReportScansResolver;
using ReportScansResolver.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using static Utility.Network.RemoteIO;

namespace NetworkDetectiveInspector.Threads.Reporter
{
    public class ReporterThread
    {
        /// <summary>
        /// Set by the loader constructor and replaced in StartThreadAsync. The parameterless
        /// constructor leaves it null until StartThreadAsync runs, and Start's error handler writes
        /// through ?. so a null log is tolerated there.
        /// </summary>
        private Utility.Log log;
        /// <summary>
        /// These paths are static and are filled in by StartThreadAsync, so every instance shares
        /// them. workNdz and workNdzp sit under workBase, which is wiped at the start of each job's
        /// locked section.
        /// </summary>
        static string reporterExe = "";
        static string reportQueue = "";
        static string workBase = "";
        static string workNdz = "";
        static string workNdzp = "";
        /// <summary>
        /// Cleared by Stop. The loop checks it only at the top of each pass, so a job in progress
        /// runs to completion first, and the loop may then wait up to the 2 s delay before it
        /// exits.
        /// </summary>
        public bool running = true;
        /// <summary>
        /// Held while the queue folder is listed. Being public and static, any code that locks the
        /// same object is serialized with GetNextReportCfg.
        /// </summary>
        public static object reportLocker = new object();
        /// <summary>
        /// A count of 1 lets one job at a time rebuild the shared static work folders. It is
        /// static, so the limit holds across instances as well as within the loop.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Web service client obtained in StartThreadAsync and used for stats, backend audit
        /// messages and the scan-key listing in DownloadScansForSpecialCase.
        /// </summary>
        NetworkDetectiveInspector.com.evlatro.go.fmit_na_ws ws = null;
        private IXmlLoader _xmlLoader;
        /// <summary>
        /// Every retry loop below sleeps triesSleepMs before each try except the first. With the
        /// values 10 and 2000, the sleeps add up to at most 9 × 2 s = 18 s on top of the call
        /// times.
        /// </summary>
        private int maxTries = 10;
        private int triesSleepMs = 2000;
        /// <summary>
        /// Counter behind GetNextTmpFolder; it is reset to 0 at the start of each job. Successive
        /// calls yield tmp0, tmp1, tmp2 under tmpBase.
        /// </summary>
        private int tmpFolderId = 0;
        /// <summary>
        /// Assigned by ProcessDownloadedFilesWithoutLabels. Until then GetNextTmpFolder combines it
        /// as an empty base and returns a bare relative "tmpN".
        /// </summary>
        private string tmpBase = "";
        /// <summary>
        /// Extensions that GetInDocFiles picks for the client-view report set. File extensions are
        /// lowercased before they are compared with this list.
        /// </summary>
        List<string> reportExts = new List<string>() { ".docx", ".xlsx", ".png", ".vsd", ".pptx", ".tif", ".zip" };
        /// <summary>
        /// Same as reportExts plus .json and .bin, so the portal upload also carries data files
        /// such as Portal Data.bin.
        /// </summary>
        List<string> portalReportExts = new List<string>() { ".docx", ".xlsx", ".png", ".vsd", ".pptx", ".tif", ".zip", ".json", ".bin" };
        /// <summary>
        /// ProcessFile fills these candidate lists and does not copy those files itself.
        /// ProcessSingleFileExtension and ProcessAwsExtension later choose one file per type from
        /// them.
        /// </summary>
        List<string> ndfFiles = new List<string>();
        List<string> adfFiles = new List<string>();
        List<string> azdfFiles = new List<string>();
        List<string> awsFiles = new List<string>();
        /// <summary>
        /// Created from the "remotewcf" backend URL and handed to ScansResolver for connector scan
        /// lookups and downloads.
        /// </summary>
        NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces.IReporterTransfer _reporterTransfer;

        /// <summary>
        /// Builds the XML loader and the transfer client but no log. StartThreadAsync must run
        /// before any method that writes to log.
        /// </summary>
        public ReporterThread()
        {
            _xmlLoader = new XmlLibWrapper();
            var reporterTransferFactory = new NetworkDetectiveHelper.Service.ReporterTransfer.ReporterTransferFactory();
            _reporterTransfer = reporterTransferFactory.Create(Work.GetBackendUrl("remotewcf", Work.wcfHost));
        }

        /// <summary>
        /// Takes the XML loader from the caller so LoadConfigFileSafely reads through it. It also
        /// creates a log right away, unlike the other constructor.
        /// </summary>
        public ReporterThread(IXmlLoader loader)
        {
            _xmlLoader = loader;
            log = new Utility.Log("TestingLog.txt");
            var reporterTransferFactory = new NetworkDetectiveHelper.Service.ReporterTransfer.ReporterTransferFactory();
            _reporterTransfer = reporterTransferFactory.Create(Work.GetBackendUrl("remotewcf", Work.wcfHost));
        }

        /// <summary>
        /// Stops reporter thread.
        /// </summary>
        public void Stop()
        {
            try
            {
                log.Write("Asked to stop running.");
                running = false;
            }
            catch { }
        }

        /// <summary>
        /// Starts reporter thread. Launches StartThreadAsync() internally.
        /// </summary>
        /// <returns></returns>
        public Task Start()
        {
            // Task.Run moves the whole polling loop onto a pool thread. Exceptions that escape
            // StartThreadAsync are logged here, so the returned task completes normally instead of
            // faulting.
            Task task = Task.Run(async () =>
            {
                try
                {
                    await this.StartThreadAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    log?.Write(e.ToString());
                }
            });
            return task;
        }

        public async Task StartThreadAsync()
        {
            // Only the presence of this path is tested in the loop. The launch step builds its own
            // path and may switch it to the beta generator folder.
            reporterExe = Work.cwd + "\\reporter\\ReportGenerator.exe";
            reportQueue = Work.cwd + "\\tmp\\reporter\\queue";
            workBase = Work.cwd + "\\tmp\\reporter\\work";
            workNdz = workBase + "\\current";
            workNdzp = workBase + "\\previous";
            // Replaces any earlier log with reporter.dbg under the application log folder. Older
            // logs go to log\previous, and logsToKeep of them are kept.
            log = new Utility.Log(Program.applicationPath + "\\log", "reporter.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";
            log.LogsToKeep = Work.config.logsToKeep;
            log.Open();
            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");
            ws = Work.GetFmitNaWs();

            // The two flags make each support message appear once per change of state. For
            // example: exe present logs "supports" once; if it is then removed, "does not support"
            // is logged once; when it comes back, "supports" is logged again.
            bool missingExeFailed = false;
            bool haveExe = false;
            // The queue is created once here. ProcessReportQueueAsync simply returns if the folder
            // later disappears.
            Utility.MyUtility.CreateDir(reportQueue);
            while (running)
            {
                try
                {
                    if (File.Exists(reporterExe))
                    {
                        if (!haveExe)
                        {
                            log.Write("This NDA supports Report Generation.");
                            haveExe = true;
                        }
                        missingExeFailed = false;
                        // Handles at most one queued config per pass. Any exception that escapes
                        // is swallowed by the empty catch, so the loop keeps polling.
                        await ProcessReportQueueAsync();
                    }
                    else
                    {
                        if (!missingExeFailed)
                        {
                            log.Write("This NDA does not support Report Generation.");
                            missingExeFailed = true;
                        }
                        haveExe = false;
                    }
                }
                catch { }

                // The delay follows every pass, including passes that processed a job. A backlog
                // of N configs therefore adds at least N × 2 s of waiting.
                await Task.Delay(2000);
            }
        }

        /// <summary>
        /// Returns the first *.config path that Directory.GetFiles yields, or "" when the queue is
        /// empty. That order is not guaranteed to be sorted. The lock covers only the listing; the
        /// chosen file is read and deleted later, outside the lock.
        /// </summary>
        public string GetNextReportCfg()
        {
            lock (reportLocker)
            {
                string[] cfgs = Directory.GetFiles(reportQueue, "*.config");
                foreach (string cfg in cfgs)
                {
                    return cfg;
                }
            }
            return "";
        }

        /// <summary>
        /// Retries only IOExceptions whose message matches IsFileInUseException, waiting
        /// retryDelayMilliseconds between attempts. With the defaults that is 5 attempts one second
        /// apart, about 5 s in all. Any other exception is rethrown at once. When every attempt
        /// finds the file in use, a report server sends the failure email, and then the method
        /// throws.
        /// </summary>
        public XElement LoadConfigFileSafely(string filename, int maxRetries = 5, int retryDelayMilliseconds = 1000)
        {
            var retries = 0;
            while (retries < maxRetries)
            {
                try
                {
                    return _xmlLoader.LoadXml(filename);
                }
                catch (IOException ex) when (IsFileInUseException(ex))
                {
                    // Attempts are numbered from 1, so the first retry logs "1/ 5" with the
                    // defaults.
                    log.Write($"Error with opening {filename}, waiting {retryDelayMilliseconds} milliseconds then retrying {retries + 1}/ {maxRetries} attempts");
                    // Blocks the calling thread; here that is the pool thread running the reporter
                    // loop, which stays paused for the delay.
                    Thread.Sleep(retryDelayMilliseconds); // Wait before retrying
                    retries++;
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }
            // Only a report server mails the alert. Other hosts go straight to the throw, which
            // the caller's outer catch handles.
            if (Work.isReportServer)
            {
                SendNotifications(filename);
            }
            throw new Exception("Error in Loadconfig " + filename + " should of not reached this line");
        }

        private void SendNotifications(string filename)
        {
            SendFailedEmail(filename);
        }

        /// <summary>
        /// The sender is a fixed address and the recipients come from GetEmailsToAlertOnError, with
        /// no CC or BCC. The body names the config path that could not be opened.
        /// </summary>
        private void SendFailedEmail(string filename)
        {
            string from = "reporter@reports.example";
            List<string> toEmails = GetEmailsToAlertOnError();
            List<string> toCcEmails = new List<string>();
            List<string> toBccEmails = new List<string>();
            string sendReportStatus = SmtpHelper.SendEmailViaWs(from, "FARM", toEmails, toCcEmails, toBccEmails, "Reporter farm failed processing job", "The failed job is '" + filename + "'.", null, "");
        }

        /// <summary>
        /// Turns every value in the EmailSettings section into one recipient and ignores the key
        /// names. A missing section gives an empty list. Where a key repeats, the
        /// NameValueCollection indexer returns its values joined by commas, e.g. "a,b" as one
        /// entry.
        /// </summary>
        public List<string> GetEmailsToAlertOnError()
        {
            System.Collections.Specialized.NameValueCollection resultAppSettings = System.Configuration.ConfigurationManager.GetSection("EmailSettings") as System.Collections.Specialized.NameValueCollection;
            List<string> emails = new List<string>();
            if (resultAppSettings != null)
            {
                foreach (string key in resultAppSettings.AllKeys)
                {
                    emails.Add(resultAppSettings[key]);
                }
            }
            return emails;
        }

        /// <summary>
        /// Both phrases must appear in the exception message. An IOException with any other message
        /// is not treated as a lock and is rethrown by the caller.
        /// </summary>
        private static bool IsFileInUseException(IOException ex)
        {
            if (ex.Message.Contains("The process cannot access the file") && ex.Message.Contains("because it is being used by another process."))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs one queued job from start to finish. It parses the config into local settings,
        /// prepares the site repository folders, and resolves scans from either the portal web
        /// service or the connectors. Under the semaphore it builds the work folders, then launches
        /// the generator and waits for it to exit. After that it rotates the previous-scan folders,
        /// runs every delivery option, and finally deletes the config. Any exception in the main
        /// body copies the config to troubleshoot\reporter and records an audit issue, so a failing
        /// job is not picked up again.
        /// </summary>
        public async Task ProcessReportQueueAsync()
        {
            // The queue is created at startup. If it is missing here, the pass just returns and
            // the loop tries again after its delay.
            if (!Directory.Exists(reportQueue))
            {
                return;
            }
            string cfg = GetNextReportCfg();
            if (cfg != "")
            {
                string dbid = "";
                string fname = "";
                bool copySuccess = false;
                // Each job restarts tmp-folder numbering at tmp0.
                tmpFolderId = 0;
                try
                {
                    log.Write("## START OF REPORTING");
                    log.Write("Report Config: " + cfg);
                    FileInfo reportFi = new FileInfo(cfg);
                    fname = reportFi.Name;
                    // dbid comes from the config file name via GetStringBefore with ".". It
                    // becomes part of the output folder and zip names and keys the Audit and
                    // admin-message calls.
                    dbid = Utility.MyUtility.GetStringBefore(fname, ".");
                    // If loading throws, control goes to the outer catch, which moves the config
                    // aside and deletes it.
                    var root = LoadConfigFileSafely(cfg);
                    // The account ID is trimmed and uppercased before it is checked against
                    // Work.betaAccountIds and used in farm repository paths.
                    string accountId = Utility.MyUtility.GetXnodeValue(root.Element("AccountId")).Trim().ToUpper();
                    string reportUser = Utility.MyUtility.GetXnodeValue(root.Element("UserName")).Trim();
                    string reportPwd = Utility.MyUtility.GetXnodeValue(root.Element("Password")).Trim();
                    // A plain Password takes priority. Only when it is empty is EncPassword read
                    // and decrypted, and a decryption failure here has no inner try, so it ends
                    // the job in the outer catch.
                    if (reportPwd == "")
                    {
                        reportPwd = Utility.MyUtility.GetXnodeValue(root.Element("EncPassword")).Trim();
                        reportPwd = Utility.EncryptionUtil.DecryptFIPS(reportPwd);
                    }
                    LabelSetting labelSetting = new LabelSetting();
                    labelSetting.Parse(root);
                    // A label parse error is only logged. The job continues with whatever
                    // labelSetting holds after Parse.
                    if (labelSetting.parseError != "")
                    {
                        log.Write("Error parsing Label Setting: " + labelSetting.parseError);
                    }
                    bool forPortal = false;
                    string siteType = "";
                    // If TaskSiteParams is missing, Element returns null and calling Elements on
                    // it throws. The empty catch then leaves siteType as "" and forPortal as
                    // false.
                    try
                    {
                        var siteTypeXml = from el in root.Element("TaskSiteParams").Elements("sitetype") select el;
                        foreach (XElement el in siteTypeXml)
                        {
                            siteType = el.Value.ToLower().Trim();
                            // Any site type other than empty, "alridex" or "ndpro" marks the job for
                            // the portal. With several sitetype entries, siteType keeps the last
                            // one, but forPortal stays true once set.
                            if (siteType != "" && siteType != "alridex" && siteType != "ndpro")
                            {
                                forPortal = true;
                            }
                        }
                    }
                    catch { }
                    string taskLabel = "";
                    try
                    {
                        // With several tasklabel entries the last one wins. A missing
                        // TaskCmdParams leaves the label empty.
                        var taskLabelXml = from el in root.Element("TaskCmdParams").Elements("tasklabel") select el;
                        foreach (XElement el in taskLabelXml)
                        {
                            taskLabel = el.Value.Trim();
                        }
                    }
                    catch { }
                    List<string> toList = new List<string>();
                    List<string> subjectList = new List<string>();
                    // The Elements extension on a sequence yields nothing when NotificationUsers
                    // is absent, so no guard is needed. Addresses are lowercased and blank entries
                    // are skipped.
                    var users = from el in root.Elements("NotificationUsers").Elements("string") select el;
                    foreach (XElement el in users)
                    {
                        string email = el.Value.ToLower().Trim();
                        if (email != "")
                        {
                            toList.Add(email);
                        }
                    }
                    // Each toList entry may hold several addresses. The sending loop later splits
                    // each entry on ';' and sends it as one email.
                    Utility.MyUtility.CleanupEmailToList(toList, ';');
                    string locale = "en-US";
                    try
                    {
                        // Defaults to en-US; if several Locale entries exist, the last one wins.
                        // The value is passed to the portal upload.
                        var cusLocale = from el in root.Element("Customization").Elements("Locale") select el;
                        foreach (XElement el in cusLocale)
                        {
                            locale = el.Value.Trim();
                        }
                    }
                    catch { }
                    // Subjects are kept as written, untrimmed and unfiltered. The email loop pairs
                    // each one with the toList entry at the same index.
                    var subjects = from el in root.Elements("NotificationSubjects").Elements("string") select el;
                    foreach (XElement el in subjects)
                    {
                        string subject = el.Value;
                        subjectList.Add(subject);
                    }
                    List<string> reportList = new List<string>();
                    // Duplicate report names are dropped and the first occurrence keeps its place.
                    // The list is used only for logging and audit notes.
                    var reports = from el in root.Elements("SelectedReports").Elements("string") select el;
                    foreach (XElement el in reports)
                    {
                        string report = el.Value;
                        if (!reportList.Contains(report))
                        {
                            reportList.Add(report);
                        }
                    }
                    List<string> connectorIdList = new List<string>();
                    var connectorIds = from el in root.Elements("ConnectorIds").Elements("string") select el;
                    foreach (XElement el in connectorIds)
                    {
                        string cid = el.Value;
                        connectorIdList.Add(cid);
                    }
                    bool forRps = false;
                    List<string> applianceTypeList = new List<string>();
                    // Unlike the sitetype read, this lookup has no try around it. A config without
                    // TaskSiteParams throws here and ends the job in the outer catch.
                    var applianceTypes = from el in root.Element("TaskSiteParams").Elements("appliance_type") select el;
                    foreach (XElement el in applianceTypes)
                    {
                        string at = el.Value;
                        applianceTypeList.Add(at);
                    }
                    // The job counts as RPS only for exactly one appliance_type equal to "RPS",
                    // compared case-sensitively. For example ["RPS"] gives true, while ["RPS","X"]
                    // or ["rps"] gives false. The flag changes how SmtpSettings loads.
                    if (applianceTypeList.Count == 1 && applianceTypeList[0] == "RPS")
                    {
                        forRps = true;
                    }
                    string siteName = Utility.MyUtility.GetXnodeValue(root.Element("SiteName"));
                    string deliveryOption = Utility.MyUtility.GetXnodeValue(root.Element("DeliveryOption"));
                    string uncShare = Utility.MyUtility.GetXnodeValue(root.Element("UncShare"));
                    string uncUser = Utility.MyUtility.GetXnodeValue(root.Element("UncUsername"));
                    string uncPwd = Utility.MyUtility.GetXnodeValue(root.Element("UncPassword"));
                    string uncNewFolderName = Utility.MyUtility.GetXnodeValue(root.Element("UncNewFolderName"));
                    string uncZipReports = Utility.MyUtility.GetXnodeValue(root.Element("UncZipReports"));
                    string zipPwd = Utility.MyUtility.GetXnodeValue(root.Element("ZipPassword"));
                    string reportGuid = Utility.MyUtility.GetXnodeValue(root.Element("Guid"));
                    string maxScanAgeStr = Utility.MyUtility.GetXnodeValue(root.Element("MaxScanAge"));
                    string inDocWanted = Utility.MyUtility.GetXnodeValue(root.Element("InDocWanted")).ToLower();
                    string publishToClientPortal = Utility.MyUtility.GetXnodeValue(root.Element("PublishToClientPortal")).ToLower();
                    string reportSetName = Utility.MyUtility.GetXnodeValue(root.Element("ReportSetName"));
                    string appendReportSetName = Utility.MyUtility.GetXnodeValue(root.Element("AppendReportSetName")).ToLower();

                    // The upload of Portal Data.bin stays on unless InDocWanted is exactly "false"
                    // after lowercasing. A missing value or "no" leaves it on.
                    bool forInDoc = true;
                    if (inDocWanted == "false")
                    {
                        forInDoc = false;
                    }
                    // If decryption throws, uncPwd keeps the stored text unchanged and is passed
                    // as is to the share copy.
                    if (uncPwd != "")
                    {
                        try
                        {
                            uncPwd = Utility.EncryptionUtil.DecryptFIPS(uncPwd);
                        }
                        catch { }
                    }
                    var adminMessageSettings = new AdminMessageSettings();
                    adminMessageSettings.Load(root);
                    var smtpSettings = new SmtpSettings();
                    smtpSettings.Load(root, forRps);
                    // TryParse overwrites the 7 with 0 when parsing fails, and the check below
                    // then restores 7. For example, "abc" gives 0 and then 7, "-3" gives 7, and
                    // "30" gives 30. The value sets the connector look-back in days and the cache
                    // cleanup window.
                    int maxScanAge = 7;
                    int.TryParse(maxScanAgeStr, out maxScanAge);
                    if (maxScanAge < 1)
                    {
                        maxScanAge = 7;
                    }
                    List<string> deliveryOptionList = new List<string>();
                    if (deliveryOption != "")
                    {
                        // Splitting on single spaces means "A  B" produces an empty middle entry.
                        // Options are matched later by exact names such as "EmailAttachment" and
                        // "ExternalShare".
                        string[] ary = deliveryOption.Split(' ');
                        deliveryOptionList = new List<string>(ary);
                    }
                    log.Write("  Site Name: " + siteName);
                    log.Write("  Site Type: " + siteType);
                    log.Write("  For Portal: " + forPortal.ToString());
                    log.Write("  For RS: " + forRps.ToString());
                    log.Write("  InDoc Wanted: " + forInDoc.ToString());
                    log.Write("  Locale: " + locale);
                    // Only whether a zip password is set is logged, never its value.
                    if (zipPwd != "")
                    {
                        log.Write("  Zip Password (encrypted): ********");
                    }
                    else
                    {
                        log.Write("  Zip Password (encrypted): <not set>");
                    }
                    log.Write("  Delivery Options:");
                    if (deliveryOptionList.Count < 1)
                    {
                        log.Write("    <none>");
                    }
                    else
                    {
                        foreach (string s in deliveryOptionList)
                        {
                            log.Write("    " + s);
                        }
                    }
                    log.Write("  Email Notifications to:");
                    if (toList.Count < 1)
                    {
                        log.Write("    <none>");
                    }
                    else
                    {
                        foreach (string s in toList)
                        {
                            log.Write("    " + s);
                        }
                    }
                    log.Write("  Email Subjects:");
                    if (subjectList.Count < 1)
                    {
                        log.Write("    <none>");
                    }
                    else
                    {
                        foreach (string s in subjectList)
                        {
                            log.Write("    " + s);
                        }
                    }
                    log.Write("  Report List:");
                    if (reportList.Count < 1)
                    {
                        log.Write("    <none>");
                    }
                    else
                    {
                        foreach (string s in reportList)
                        {
                            log.Write("    " + s);
                        }
                    }
                    log.Write("  Use Labels: " + labelSetting.useLabels.ToString());
                    if (labelSetting.useLabels)
                    {
                        if (labelSetting.noLabels)
                        {
                            log.Write("  Label Setting: No Labels");
                        }
                        else if (labelSetting.allLabels)
                        {
                            log.Write("  Label Setting: All Labels");
                        }
                        else
                        {
                            log.Write("  Labels:");
                            foreach (string s in labelSetting.labels)
                            {
                                log.Write("    " + s);
                            }
                        }
                    }
                    log.Write("  SMTP Settings:");
                    log.Write("    Use Custom:  " + smtpSettings.useCustom.ToString());
                    log.Write("    Server:      " + smtpSettings.server);
                    log.Write("    Port:        " + smtpSettings.port.ToString());
                    log.Write("    Security:    " + smtpSettings.security);
                    log.Write("    Username:    " + smtpSettings.username);
                    log.Write("    Password:    xxxxxxxx");
                    log.Write("    Report From: " + smtpSettings.reportFrom);
                    log.Write("    Report From Displayname: " + smtpSettings.reportFromDisplayname);
                    // The date stamp uses local time in yyyyMMdd form. It appears in the output
                    // folder, zip names, share folder suffix and report set names.
                    string dtf = String.Format("{0:yyyyMMdd}", DateTime.Now);
                    string baseFolder = Work.repositoryBase + siteName;
                    // On a farm report server, repositories are split per account, giving
                    // repositoryBase + accountId\siteName. Elsewhere the path is repositoryBase +
                    // siteName.
                    if (Version.isFarmReportServer)
                    {
                        baseFolder = Work.repositoryBase + accountId + "\\" + siteName;
                    }
                    log.Write("    Repository Base Folder: " + baseFolder);
                    string siteCfg = baseFolder + "\\site.cfg";
                    string currDir = baseFolder + "\\scans\\current";
                    // These are the defaults for jobs without a GUID. A GUID job switches to
                    // per-GUID previous folders further down.
                    string prevDir = baseFolder + "\\scans\\previous-reporting";
                    string prevDir2 = baseFolder + "\\scans\\previous-reporting2";
                    // For example, dbid 42 gives reports\Assessment-<dtf>-42-Reports under the
                    // site folder. The generator log and the copied configs go into the same
                    // folder.
                    string outdir = baseFolder + "\\reports\\Assessment-" + dtf + "-" + dbid + "-Reports";
                    string logfile = outdir + "\\log.txt";
                    // The current folder must exist before ProcessSpecialCasesForReporterFiles
                    // prunes it. That call removes hdf/pci/pcd files and clears adf/azdf/aws files
                    // when any of those types appears more than once.
                    Utility.MyUtility.CreateDir(currDir, 2000);
                    ProcessSpecialCasesForReporterFiles(currDir);
                    // Marks the job as Running in the audit store; FinishReport later closes it
                    // with the notes.
                    Audit.StartReport(dbid, "Running", siteName, taskLabel);
                    Dictionary<string, List<ScanFileMetaData>> scanFiles = new Dictionary<string, List<ScanFileMetaData>>();
                    // The processor works with these folder names relative to the site folder.
                    // SetTmpFolder points its scratch space at the site's repository.
                    ScanFolderProcessor scanFolderProcessor = new ScanFolderProcessor("scans\\downloads", "scans\\current", "scans\\tmp", log);
                    scanFolderProcessor.SetTmpFolder(baseFolder);
                    // A GUID means scans are pulled from a remote source before reporting. Without
                    // a GUID the job reports on whatever the current folder already holds.
                    if (reportGuid != "")
                    {
                        log.Write("  Report GUID: " + reportGuid);
                        log.Write("  Max Scan Age: " + maxScanAge.ToString());
                        log.Write("  Connector IDs:");
                        if (connectorIdList.Count > 0)
                        {
                            foreach (string s in connectorIdList)
                            {
                                log.Write("    " + s);
                            }
                        }
                        else
                        {
                            log.Write("    <none>");
                        }
                        if (forPortal)
                        {
                            // Portal-type sites replace the current folder with files listed by
                            // the web service. Connector IDs are not used on this path.
                            DownloadScansForSpecialCase(reportGuid, baseFolder, accountId, siteName, reportUser, reportPwd);
                        }
                        else
                        {
                            // With a GUID but no connector IDs, nothing is downloaded. Only the
                            // previous-folder paths change.
                            if (connectorIdList.Count > 0)
                            {
                                log.Write("Waiting on repository lock...");
                                // Work.repositoryLock is held across cleanup, resolution, cache
                                // filtering, download and merge. Any other code taking the same
                                // lock therefore never sees the downloads half-applied. No await
                                // happens inside, so a blocking lock is usable in this async
                                // method.
                                lock (Work.repositoryLock)
                                {
                                    log.Write("Got repository lock.");
                                    CleanupOldConnectorTmpFolders(baseFolder);
                                    CleanupOldDownloads(baseFolder, maxScanAge);
                                    Audit.CleanupTable("file_cache", "utc", maxScanAge);
                                    ReportScansResolver.Model.LabelSetting tempLabelSetting = ReportScansResolver.Model.LabelSetting.CreateFromXMLNode(root);
                                    ReportScansResolver.ScansResolver scanResolver = new ReportScansResolver.ScansResolver(connectorIdList, baseFolder, reportUser, reportPwd, siteName, accountId, Work.wsCipher, Work.wsDomain, tempLabelSetting, _reporterTransfer);
                                    // The order matters. Connector metadata is fetched first, the
                                    // local cache is trimmed against it, and files already cached
                                    // are filtered out. Only the rest is downloaded and recorded
                                    // in file_cache, and then downloads are merged into current.
                                    // scanFiles is passed by ref to the filter, so the label step
                                    // later works from the filtered set.
                                    scanFiles = scanResolver.GetAvailableScanInfoFromConnectors(maxScanAge, log);
                                    Dictionary<string, List<CacheFile>> cacheFiles = Audit.ConvertScanFileMetaToCacheFile(scanFiles);
                                    Audit.CleanLocalCacheForConnectors(cacheFiles, scanResolver.GetDownloadFolder());
                                    Audit.PreFilterOutByCache(ref scanFiles, siteName, accountId, scanResolver.GetDownloadFolder(), log);
                                    Dictionary<string, List<ScanFileMetaData>> updatedFiles = scanResolver.DownloadScansFromConnectors(scanFiles, log);
                                    Audit.UpsertFileCacheFromMetaFiles(updatedFiles, siteName, accountId);
                                    scanFolderProcessor.ProcessDownloadedFilesWithoutLabels(baseFolder);
                                    log.Write("Released repository lock.");
                                }
                            }
                        }
                        // Each GUID keeps its own previous folders, so repeated runs of different
                        // report definitions on one site compare against separate baselines.
                        prevDir = baseFolder + "\\scans\\previous-reporting-" + reportGuid;
                        prevDir2 = baseFolder + "\\scans\\previous-reporting-" + reportGuid + "-2";
                    }
                    // On farm servers, cm2 sites get an admin message when generation starts. A
                    // matching one is sent after delivery.
                    if (Version.isFarmReportServer && siteType.ToLower() == "cm2")
                    {
                        string details = String.Format("A request was made to generate reports. (ref #{0})", dbid);
                        AdminMessages.AdminMessageWrapper(dbid ?? "", siteName, "Report Generation", "Report generation started", details, log, accountId);
                    }
                    log.Write("  Waiting on reporter lock...");
                    // The semaphore is awaited rather than locked, so the thread is not blocked
                    // while waiting. The finally below releases it even when a copy step throws.
                    await _semaphore.WaitAsync();
                    try
                    {
                        log.Write("  Got reporter lock.");
                        // Duplicate Exchange collections are removed from both folders before
                        // anything is copied into the work area.
                        CleanEdfs(currDir);
                        CleanEdfs(prevDir);
                        Utility.MyUtility.CreateDir(currDir, 2000);
                        Utility.MyUtility.CreateDir(prevDir, 2000);
                        log.Write("  Creating tmp work folder...");
                        // Wiping workBase removes the previous job's current and previous copies.
                        // Without it, stale scans would leak into this report.
                        Utility.MyUtility.RecreateDirClean(workBase, 2000);
                        log.Write("  Creating report folder...");
                        Utility.MyUtility.RecreateDirClean(outdir, 2000);
                        // There are three label modes. noLabels copies the whole current folder.
                        // allLabels copies it and then adds the labeled downloads. A specific
                        // label list starts from an empty folder and adds only the matching
                        // downloads.
                        if (labelSetting.noLabels)
                        {
                            log.Write("  Copying current scan folder...");
                            Utility.MyUtility.CopyDirectory(currDir, workNdz);
                        }
                        else if (labelSetting.allLabels)
                        {
                            log.Write("  Copying current scan folder...");
                            Utility.MyUtility.CopyDirectory(currDir, workNdz);
                            log.Write("  Processessing labeled files...");
                            scanFolderProcessor.ProcessLabeledFiles(baseFolder, workNdz, scanFiles);
                        }
                        else
                        {
                            log.Write("  Processessing labeled files...");
                            Utility.MyUtility.CreateDir(workNdz);
                            scanFolderProcessor.ProcessLabeledFiles(baseFolder, workNdz, scanFiles);
                        }
                        // Runs after all files are in place, so the newest-file selection sees
                        // every NDF/ADF/AZDF/AWS file. A blank NDF is added only if none remains.
                        await scanFolderProcessor.ProcessSpecialCollectionFilesAsync(workNdz, baseFolder, false);
                        scanFolderProcessor.CreateNdfIfNeeded(workNdz, Path.Combine(Work.cwd, "collectors", "ndc", "blank-database.s3db"));
                        log.Write("  Copying previous scan folder...");
                        // copySuccess becomes true only when every step above finished. Any throw
                        // leaves it false and sends the job down the failure branch.
                        Utility.MyUtility.CopyDirectory(prevDir, workNdzp);
                        copySuccess = true;
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.Message);
                    }
                    finally
                    {
                        log.Write("  Released reporter lock.");
                        _semaphore.Release();
                    }
                    if (copySuccess)
                    {
                        try
                        {
                            // The BETA list swaps in a second generator folder per account. The
                            // existence check in the loop only looks at the normal path.
                            string useReporterExe = Path.Combine(Work.cwd, "reporter", "ReportGenerator.exe");
                            if (Work.betaAccountIds.Contains(accountId))
                            {
                                log.Write("  Account ID " + accountId + " is in the BETA list. Using BETA reporter.");
                                useReporterExe = Path.Combine(Work.cwd, "reporter-beta", "ReportGenerator.exe");
                            }
                            log.Write("  Launching report generator...");
                            Process p = new Process();
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardOutput = false;
                            p.StartInfo.RedirectStandardError = false;
                            p.StartInfo.CreateNoWindow = true;
                            p.StartInfo.FileName = useReporterExe;
                            // Each path is wrapped in double quotes so paths with spaces reach the
                            // generator as single arguments. The flags are -xml, -ndz, -ndzp,
                            // -outdir, -log and -sitecfg.
                            p.StartInfo.Arguments = "-xml \"" + cfg + "\" ";
                            p.StartInfo.Arguments += "-ndz \"" + workNdz + "\" ";
                            p.StartInfo.Arguments += "-ndzp \"" + workNdzp + "\" ";
                            p.StartInfo.Arguments += "-outdir \"" + outdir + "\" ";
                            p.StartInfo.Arguments += "-log \"" + logfile + "\" ";
                            p.StartInfo.Arguments += "-sitecfg \"" + siteCfg + "\" ";
                            // The flag is added when proxy.settings exists in the process working
                            // directory. The path passed is Work.proxyFile.
                            if (File.Exists("proxy.settings"))
                            {
                                p.StartInfo.Arguments += "-proxy \"" + Work.proxyFile + "\" ";
                            }
                            if (Version.isBetaFarmReportServer || Version.isFarmReportServer)
                            {
                                p.StartInfo.Arguments += "-forfarm ";
                            }
                            p.StartInfo.WorkingDirectory = Path.Combine(Work.cwd, "reporter");
                            // The process is started with no time limit. The loop below waits
                            // until it exits, however long that takes.
                            p.Start();
                            Work.SendStats(ws, log);
                            // Stats go out once at launch and then every two minutes while the
                            // generator runs. For example, a five-minute run sends them at about
                            // 0, 2 and 4 minutes. WaitForExit(1000) returns true once the process
                            // has ended.
                            DateTime nextStatusSend = DateTime.UtcNow.AddMinutes(2);
                            bool processRunning = true;
                            while (processRunning)
                            {
                                processRunning = !p.WaitForExit(1000);
                                if (DateTime.UtcNow > nextStatusSend)
                                {
                                    Work.SendStats(ws, log);
                                    nextStatusSend = DateTime.UtcNow.AddMinutes(2);
                                }
                            }
                            log.Write("  Report generator finished.");
                            // The note reads like "Automated report generation: A, B. Emailed to:
                            // <nobody>" when no recipients were given.
                            string notes = "Automated report generation: ";
                            notes += string.Join(", ", reportList.ToArray());
                            notes += ". Emailed to: ";
                            if (toList.Count < 1)
                            {
                                notes += "<nobody>";
                            }
                            else
                            {
                                notes += string.Join("; ", toList.ToArray());
                            }
                            Audit.FinishReport(dbid, notes);
                            // The backend audit is skipped for an empty account ID and otherwise
                            // retried up to maxTries times.
                            AuditWrapperForBackEnd(accountId, notes);
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.Message);
                        }
                        // The baseline rotates in order: prevDir first moves to prevDir2, then
                        // this run's work copy becomes prevDir. Reversing the two calls would
                        // overwrite the older baseline before it was kept.
                        try
                        {
                            log.Write("  Updating previous2 folder files...");
                            Work.UpdatePreviousFolderFiles(prevDir, prevDir2);
                            log.Write("  Updating previous folder files...");
                            Work.UpdatePreviousFolderFiles(workNdz, prevDir);
                            log.Write("  Update complete.");
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.Message);
                        }
                        // The job config and site.cfg are stored with the reports, so the output
                        // folder records what produced it.
                        Utility.MyUtility.CopyFile(cfg, outdir + "\\" + fname);
                        Utility.MyUtility.CopyFile(siteCfg, outdir + "\\site.cfg");
                    }
                    else
                    {
                        // Even when preparation fails, delivery below still runs. The output
                        // folder then holds the config and error.txt instead of reports.
                        log.Write("  FAILED to copy current and previous scan folders.");
                        Utility.MyUtility.CopyFile(cfg, outdir + "\\" + fname);
                        File.WriteAllText(outdir + "\\error.txt", "FAILED to copy current and previous scan folders.");
                    }
                    // Delivery runs whether or not the generator ran. dbid and siteName are passed
                    // twice: once for naming and once as taskId and taskSiteName for the zero-byte
                    // admin message.
                    ProcessEmailsAndDeliveryOptions(dtf, log, deliveryOptionList, toList, subjectList, reportList, siteName, dbid, outdir, uncShare, uncUser, uncPwd, uncNewFolderName, uncZipReports, zipPwd, smtpSettings, adminMessageSettings, accountId, forPortal, taskLabel, forInDoc, dbid, siteName, locale, publishToClientPortal, reportSetName, appendReportSetName, reportUser, reportPwd);
                    if (Version.isFarmReportServer && siteType.ToLower() == "cm2")
                    {
                        string details = String.Format("Reports generated and available to be viewed. (ref #{0})", dbid);
                        AdminMessages.AdminMessageWrapper(dbid ?? "", siteName, "Report Generation", "Report generation complete", details, log, accountId);
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                    // The failing config is kept under troubleshoot\reporter before deletion. The
                    // audit issue records the exception message against dbid.
                    Utility.MyUtility.CopyFileWithCreateDir(cfg, Path.Combine(Work.cwd, "troubleshoot", "reporter", fname));
                    Utility.MyUtility.FileDelete(cfg);
                    Audit.AddIssue(dbid, "reporter", ex.Message);
                }
                // The config is deleted after both success and failure, so a job is never picked
                // up twice from the queue.
                Utility.MyUtility.FileDelete(cfg);
                log.Write("## END OF REPORTING");
                Work.SendStats(ws, log);
            }
        }

        /// <summary>
        /// Returns the SHA-1 of the text's bytes in the given encoding as 40 uppercase hex
        /// characters: 20 bytes, with BitConverter's dashes removed. The same text hashes
        /// differently under UTF-8 and UTF-16.
        /// </summary>
        public static string CalculateSHA1(string text, System.Text.Encoding enc)
        {
            byte[] buffer = enc.GetBytes(text);
            System.Security.Cryptography.SHA1CryptoServiceProvider cryptoTransformSHA1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
            string hash = BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "");
            return hash;
        }

        /// <summary>
        /// Builds the zip in tmp under the process working directory, reads it fully into memory,
        /// and deletes it. Only extensions in ListReports.reportExts are included. If the password
        /// fails to decrypt, reportZipPwd stays empty.
        /// </summary>
        private byte[] GetReportZipBytes(string zipName, string reportFolder, string zipPwd)
        {
            log.Write("    Zipping reports...");
            string zipFile = "tmp\\" + zipName;
            if (File.Exists(zipFile))
            {
                Utility.MyUtility.FileDelete(zipFile);
            }
            string reportZipPwd = "";
            if (zipPwd != "")
            {
                try
                {
                    reportZipPwd = Utility.EncryptionUtil.DecryptFIPS(zipPwd);
                }
                catch { }
            }
            Utility.Zip.CompressFolderWithExtensions(zipFile, reportFolder, true, false, CommandRunner.Commands.ListReports.reportExts, reportZipPwd);
            log.Write("    Zipping complete.");
            log.Write("    Getting zip bytes...");
            byte[] reportZipBytes = File.ReadAllBytes(zipFile);
            log.Write("    Zip bytes: " + reportZipBytes.Length.ToString());
            log.Write("    Got zip bytes.");
            Utility.MyUtility.FileDelete(zipFile);
            return reportZipBytes;
        }

        /// <summary>
        /// Same zip build as GetReportZipBytes, but the file is left on disk. The caller copies it
        /// and deletes it afterwards.
        /// </summary>
        private void CreateReportZip(string zipFile, string reportFolder, string zipPwd)
        {
            log.Write("    Zipping reports...");
            if (File.Exists(zipFile))
            {
                Utility.MyUtility.FileDelete(zipFile);
            }
            string reportZipPwd = "";
            if (zipPwd != "")
            {
                try
                {
                    reportZipPwd = Utility.EncryptionUtil.DecryptFIPS(zipPwd);
                }
                catch { }
            }
            Utility.Zip.CompressFolderWithExtensions(zipFile, reportFolder, true, false, CommandRunner.Commands.ListReports.reportExts, reportZipPwd);
            log.Write("    Zipping complete.");
        }

        /// <summary>
        /// Runs the delivery steps in order: email, client-view report set, upload of Portal
        /// Data.bin, external share, portal upload, and finally removal of Portal Data.bin. The
        /// share, portal and removal steps sit outside the first try, so they run even if the email
        /// part throws.
        /// </summary>
        private void ProcessEmailsAndDeliveryOptions(string dtf, Utility.Log log, List<string> deliveryOptions, List<string> toList, List<string> subjectList, List<string> reportList, string siteName, string dbid, string reportFolder, string uncShare, string uncUser, string uncPwd, string uncNewFolderName, string uncZipReports, string zipPwd, SmtpSettings smtpSettings, AdminMessageSettings adminMessageSettings, string accountId, bool forPortal, string taskLabel, bool forInDoc, string taskId, string taskSiteName, string locale, string publishToClientPortal, string reportSetName, string appendReportSetName, string reportUser, string reportPwd)
        {
            log.Write("  Start of report notifications and delivery options...");
            byte[] reportZipBytes = null;
            // For example, site SiteA, dtf D and dbid 42 give SiteA-Reports-D-42.zip. The share
            // copy uses this name; the email attachment uses its own.
            string zipName = siteName + "-Reports-" + dtf + "-" + dbid + ".zip";
            try
            {
                // When attachments are wanted and someone will receive them, the zip is built once
                // here and reused for every recipient group.
                if (deliveryOptions.Contains("EmailAttachment") && toList.Count > 0)
                {
                    log.Write("    Zip package required, creating...");
                    reportZipBytes = GetReportZipBytes(zipName, reportFolder, zipPwd);
                }
                if (toList.Count < 1)
                {
                    log.Write("    No notification emails were specified.");
                }
                else
                {
                    if (deliveryOptions.Contains("EmailAttachment") && toList.Count > 0)
                    {
                        if (reportZipBytes.Length > 0)
                        {
                            log.Write("    Reports as attachment has been requested. Zip package already created.");
                        }
                        else
                        {
                            log.Write("    Reports as attachment has been requested. Creating zip package...");
                            reportZipBytes = GetReportZipBytes(zipName, reportFolder, zipPwd);
                            log.Write("    Done. Zip bytes = " + reportZipBytes.Length.ToString());
                        }
                    }
                    int cnt = 1;
                    for (int i = 0; i < toList.Count; i++)
                    {
                        try
                        {
                            string to = toList[i];
                            // Subjects pair with recipient groups by index. If the subject list is
                            // shorter, the indexer throws, and the catch below logs it and moves
                            // on to the next group.
                            string subject = subjectList[i];
                            subject = subject.Trim();
                            log.Write("  Sending email to group " + (cnt++) + ":");
                            log.Write("    Subject: " + subject);
                            log.Write("    To: " + to);
                            if (subject == "")
                            {
                                subject = "Network Detective Appliance Reports Generated - " + siteName;
                                log.Write("    Subject was blank, changing to: " + subject);
                            }
                            string body = "Reports for the site '" + siteName + "' have been generated and are available for download.";
                            if (taskLabel != "")
                            {
                                body += "\n\nTask Label: " + taskLabel;
                            }
                            List<string> ccList = new List<string>();
                            List<string> bccList = new List<string>();
                            // One email is sent per toList entry, addressed to every ';'-separated
                            // address in that entry.
                            string[] tos = to.Split(';');
                            string status = "";
                            if (deliveryOptions.Contains("EmailAttachment"))
                            {
                                // The attachment is named Reports-<dtf>.zip regardless of the site
                                // name or dbid.
                                string attachment = "Reports-" + dtf + ".zip";
                                status = SmtpHelper.SendEmailWrapper(smtpSettings.reportFrom, new List<string>(tos), ccList, bccList, subject, body, reportZipBytes, attachment, "    ", smtpSettings, log, smtpSettings.reportFromDisplayname);
                            }
                            else
                            {
                                status = SmtpHelper.SendEmailWrapper(smtpSettings.reportFrom, new List<string>(tos), ccList, bccList, subject, body, null, null, "    ", smtpSettings, log, smtpSettings.reportFromDisplayname);
                            }
                            // When the mail helper reports a size limit, the same message is sent
                            // again without the attachment, with a sentence added to the body.
                            if (status.Contains("size exceeds"))
                            {
                                log.Write("    Retrying email without attachement do to size restrictions...");
                                body += " We were unable to include the reports due to email restrictions on the attachment size.";
                                status = SmtpHelper.SendEmailWrapper(smtpSettings.reportFrom, new List<string>(tos), ccList, bccList, subject, body, null, null, "    ", smtpSettings, log, smtpSettings.reportFromDisplayname);
                            }
                            // Any status without "sent" raises an admin notification that lists
                            // this group's address string and the status text.
                            if (!status.Contains("sent"))
                            {
                                Dictionary<string, string> problemEmailsWarnings = new Dictionary<string, string>();
                                problemEmailsWarnings.Add(to, status);
                                AdminMessages.NotificationError(siteName, dbid, smtpSettings, adminMessageSettings, log, problemEmailsWarnings, reportFolder);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.Message);
                        }
                    }
                }
                try
                {
                    // Matched after lowercasing, so "True" also enables publishing, but any other
                    // value does not.
                    if (publishToClientPortal == "true")
                    {
                        if (appendReportSetName == "true")
                        {
                            // For example, set "Q" with dtf D and dbid 42 becomes "Q-D-42".
                            reportSetName = reportSetName + "-" + dtf + "-" + dbid;
                        }
                        log.Write("  Publish to Client Portal option is enabled, uploading...");
                        // Every matching report file is read fully into memory before the upload
                        // starts.
                        var indocFiles = GetInDocFiles(reportFolder);
                        log.Write("  Uploading report set: " + reportSetName);
                        log.Write("    Account ID: " + accountId);
                        log.Write("    Site Name: " + siteName);
                        log.Write("    Number of Files: " + indocFiles.Count.ToString());
                        PutClientViewReportSetWrapper(accountId, siteName, reportSetName, indocFiles, log, reportUser, reportPwd);
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
                try
                {
                    // The file is read once, then each try builds a new service client. Transport
                    // security is used when the URL starts with https; otherwise no security mode
                    // is set. A successful call breaks out, and after maxTries failures the loop
                    // ends with only log entries.
                    if (forInDoc)
                    {
                        try
                        {
                            if (File.Exists(reportFolder + "\\Portal Data.bin"))
                            {
                                byte[] indocBytes = File.ReadAllBytes(reportFolder + "\\Portal Data.bin");
                                if (indocBytes.Length > 0)
                                {
                                    log.Write("  InDoc option is enabled, uploading...");
                                    log.Write("  Bytes to upload: " + indocBytes.Length.ToString());
                                    fmit_na_ws webService = Work.GetFmitNaWs();
                                    for (int i = 1; i <= maxTries; i++)
                                    {
                                        try
                                        {
                                            if (i != 1)
                                            {
                                                Thread.Sleep(triesSleepMs);
                                            }
                                            log.Write("    Try " + i.ToString() + " of " + maxTries.ToString() + "...");
                                            string NewWCFURL = Work.GetBackendUrl("remotewcf/IndocService.svc", Work.wcfHost);
                                            var indocServiceClient = new IndocServiceClient("BasicHttpBinding_IIndocService", NewWCFURL);
                                            ((System.ServiceModel.BasicHttpBinding)indocServiceClient.Endpoint.Binding).Security.Mode = NewWCFURL.StartsWith("https") ? System.ServiceModel.BasicHttpSecurityMode.Transport : System.ServiceModel.BasicHttpSecurityMode.None;
                                            string accountIdRef = accountId;
                                            string fileName = "Portal Data.bin";
                                            string siteNameGuid = siteName;
                                            byte[] fileBytes = indocBytes;
                                            // The service takes its arguments by ref, so local
                                            // copies are passed and the method's own values stay
                                            // unchanged.
                                            indocServiceClient.PutIndocData(ref accountIdRef, ref fileName, ref siteNameGuid, ref fileBytes);

                                            log.Write("    Success.");
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Write("    " + ex.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    // A zero-byte file is not uploaded and raises an admin message
                                    // tied to taskId and taskSiteName.
                                    log.Write("  InDoc option is enabled, but report was 0 bytes. Skipping upload.");
                                    AdminMessagesForSds.AdminMessageWrapper(taskId, taskSiteName, "Report", "Error Generating InDoc File", "0 byte file generated.", log);
                                }
                            }
                            else
                            {
                                log.Write("  InDoc option is enabled, but report was not generated.");
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            // handle UNC share
            try
            {
                // The share step needs both the ExternalShare option and a non-empty share path.
                if (deliveryOptions.Contains("ExternalShare") && uncShare != "")
                {
                    if (uncNewFolderName != "")
                    {
                        // A folder name gets the date appended, e.g. "Reports" becomes
                        // "Reports-<dtf>". An empty name stays empty.
                        uncNewFolderName = uncNewFolderName + "-" + dtf;
                    }
                    log.Write("  External share specified: " + uncShare);
                    log.Write("    User: " + uncUser);
                    log.Write("    Password: ********");
                    log.Write("    Zip Reports: " + uncZipReports);
                    log.Write("    New Folder: " + uncNewFolderName);
                    // Only "false", in any case, copies the files one by one. Any other value,
                    // including empty, sends a single zip.
                    if (uncZipReports.ToLower() == "false")
                    {
                        string[] files = Directory.GetFiles(reportFolder);
                        foreach (string file in files)
                        {
                            FileInfo fi = new FileInfo(file);
                            if (CommandRunner.Commands.ListReports.reportExts.Contains(fi.Extension))
                            {
                                log.Write("    Copying " + fi.Name + " to UNC folder...");
                                // CopyFile here is the RemoteIO method imported at the top. It
                                // takes the share, target folder, file name and credentials.
                                CopyFile(file, uncShare, uncNewFolderName, fi.Name, uncUser, uncPwd);
                                log.Write("    Copy complete.");
                            }
                        }
                    }
                    else
                    {
                        // The zip is written under tmp in the process working directory and
                        // removed once it has been copied.
                        string zipFile = "tmp\\" + zipName;
                        CreateReportZip(zipFile, reportFolder, zipPwd);
                        log.Write("    Copying zip file to UNC folder...");
                        CopyFile("tmp\\" + zipName, uncShare, uncNewFolderName, zipName, uncUser, uncPwd);
                        log.Write("    Copy complete.");
                        Utility.MyUtility.FileDelete(zipFile);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            try
            {
                if (forPortal)
                {
                    UploadReportsForPortal(accountId, siteName, reportFolder, locale, reportUser, reportPwd);
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            // Removal happens after every upload that needs the file has had its turn. A
            // save-indoc.txt file in the working directory keeps it.
            if (File.Exists(reportFolder + "\\Portal Data.bin"))
            {
                // BOOKMARK - SAVE INDOC REPORT OVERRIDE
                if (File.Exists("save-indoc.txt"))
                {
                    log.Write("    Save InDoc Report override enabled. Not deleting report for troubleshooting purposes.");
                }
                else
                {
                    log.Write("    Deleting InDoc report for security reasons.");
                    Utility.MyUtility.FileDelete(reportFolder + "\\Portal Data.bin");
                }
            }
            log.Write("  End of report notifications and delivery options.");
        }

        /// <summary>
        /// Works in two passes. First it records each connector's file list; the entry is added
        /// before the fetch, so a failed fetch leaves an empty list for that connector. The local
        /// cache is then cleaned against all lists, and the second pass downloads the wanted files
        /// for each connector. A connector ID listed twice makes the second Add throw, so only the
        /// first entry is kept and it is processed twice in the download pass.
        /// </summary>
        private Dictionary<string, List<CacheFile>> DownloadScansFromConnectors(string reportGuid, List<string> connectorIdList, string baseFolder, int daysBack, string reportUser, string reportPwd, LabelSetting labelSetting, string siteName, string accountId)
        {
            string downFolder = baseFolder + "\\scans\\downloads";
            Dictionary<string, List<CacheFile>> cidFiles = new Dictionary<string, List<CacheFile>>();
            try
            {
                Utility.MyUtility.CreateDir(downFolder, 2000);
                log.Write("  Checking for connector files...");
                foreach (string cid in connectorIdList)
                {
                    try
                    {
                        log.Write("  Checking Connector ID: " + cid);
                        cidFiles.Add(cid, new List<CacheFile>());
                        AwsHelper awsHelper = new AwsHelper(cid, log);
                        cidFiles[cid] = awsHelper.GetConnectorFilesCacheData(daysBack, log, reportUser, reportPwd, labelSetting);
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.Message);
                    }
                }
                log.Write("  Cleaning local cache for connectors...");
                Audit.CleanLocalCacheForConnectors(cidFiles, downFolder);
                log.Write("Downloading scans from the given Connector IDs...");
                foreach (string cid in connectorIdList)
                {
                    try
                    {
                        log.Write("  Processing Connector ID: " + cid);
                        AwsHelper awsHelper = new AwsHelper(cid, log);
                        awsHelper.DownloadWantedConnectorFiles(cidFiles[cid], downFolder, log, siteName, accountId, reportUser, reportPwd);
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            log.Write("Finished downloading everything available for all Connectors.");
            return cidFiles;
        }

        /// <summary>
        /// Deletes, at any depth under scans\downloads, each file whose last write time is earlier
        /// than the cutoff of daysBack days before now. Files that cannot be deleted are skipped
        /// silently.
        /// </summary>
        private void CleanupOldDownloads(string baseFolder, int daysBack)
        {
            string downFolder = baseFolder + "\\scans\\downloads";
            try
            {
                log.Write("Cleaning up old downloaded files (" + daysBack.ToString() + " days back)...");
                DateTime checkDate = DateTime.UtcNow.Subtract(new TimeSpan(daysBack, 0, 0, 0));
                if (Directory.Exists(downFolder))
                {
                    string[] files = Directory.GetFiles(downFolder, "*.*", SearchOption.AllDirectories);
                    foreach (string file in files)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(file);
                            if (fi.LastWriteTime < checkDate)
                            {
                                log.Write("  Removing: " + fi.Name);
                                Utility.MyUtility.FileDelete(file);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
            log.Write("Finished cleanup.");
        }

        /// <summary>
        /// Keeps one file of a type, the one with the latest run date. The run date of the first
        /// matching file already in the folder is the starting point. Each candidate with a later
        /// date replaces it, and if the winner is a candidate it is copied in over the existing
        /// file. Every candidate that did not win is deleted.
        /// </summary>
        private void ProcessSingleFileExtension(string folder, List<string> fileList, string getFilesSearchPattern, string table, string valColumn, string propColumn, bool removeOthers = false)
        {
            try
            {
                // The search pattern becomes the log label, e.g. "*.ndf" gives "NDF".
                string ext = getFilesSearchPattern.ToUpper().Replace("*.", "");
                log.Write("Getting latest UTC from current " + ext + "...");
                string tmp = GetNextTmpFolder();
                string currNdfFile = "";
                DateTime bestDt = new DateTime();
                DateTime currDt = GetUtcRunDataFromFolder(folder, tmp, ref currNdfFile, getFilesSearchPattern, table, valColumn, propColumn);
                if (currNdfFile == "")
                {
                    log.Write("No existing current " + ext + " file.");
                }
                else
                {
                    log.Write("Current " + ext + ": " + currNdfFile);
                    log.Write("Latest Current " + ext + " UTC: " + currDt.ToString());
                    bestDt = currDt;
                }
                string bestFile = currNdfFile;
                log.Write("Comparing " + ext + "s to get latest...");
                foreach (string ndf in fileList)
                {
                    try
                    {
                        log.Write("   " + ext + ": " + ndf);
                        tmp = GetNextTmpFolder();
                        DateTime dt = GetUtcRunDataFromS3DB(ndf, tmp, table, valColumn, propColumn);
                        log.Write("     UTC: " + dt.ToString());
                        if (dt > currDt)
                        {
                            log.Write("     Newer");
                            currDt = dt;
                            bestFile = ndf;
                        }
                        else
                        {
                            log.Write("     Older or the same");
                        }
                    }
                    catch { }
                }
                log.Write("  Using: " + bestFile);
                log.Write("  UTC: " + currDt.ToString());
                // bestDt holds the date of the existing file, or the default if there is none. For
                // example, existing T1 and candidates A at T0 and B at T2 end with currDt T2,
                // which differs from T1, so B is copied in and A is deleted. When no candidate is
                // newer, currDt still equals bestDt and nothing is copied.
                if (bestDt != currDt && bestFile != "")
                {
                    Utility.MyUtility.FileDelete(currNdfFile);
                    FileInfo newNdf = new FileInfo(bestFile);
                    currNdfFile = System.IO.Path.Combine(folder, newNdf.Name);
                    Utility.MyUtility.CopyFile(bestFile, currNdfFile);
                }
                // Candidates that could not be read are deleted here too, since they never became
                // bestFile.
                foreach (string ndf in fileList)
                {
                    if (ndf != bestFile)
                    {
                        Utility.MyUtility.FileDelete(ndf);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Rebuilds the current folder from raw downloads. It resets the shared lists and scratch
        /// folder, walks the downloads (opening archives along the way), and merges ordinary scan
        /// files directly. It then keeps the newest NDF, ADF, AZDF and AWS file, deletes the
        /// scratch folder, and returns how many ordinary files were added or updated.
        /// </summary>
        private int ProcessDownloadedFilesWithoutLabels(string baseFolder)
        {
            int newFileCount = 0;
            ndfFiles.Clear();
            adfFiles.Clear();
            azdfFiles.Clear();
            awsFiles.Clear();
            string downFolder = baseFolder + "\\scans\\downloads";
            string currDir = baseFolder + "\\scans\\current";
            tmpBase = baseFolder + "\\scans\\tmp";
            Utility.MyUtility.DeleteDir(tmpBase, 1000);
            Utility.MyUtility.CreateDir(tmpBase, 1000);
            log.Write("Processing folder: " + downFolder);
            ProcessFolder(downFolder, currDir, "", ref newFileCount);
            // NDF and AZDF store the run date in a value/property pair, while ADF uses data/name.
            // All three read it from collectionDetails.
            ProcessSingleFileExtension(currDir, ndfFiles, "*.ndf", "collectionDetails", "value", "property", false);
            ProcessSingleFileExtension(currDir, adfFiles, "*.adf", "collectionDetails", "data", "name", false);
            ProcessSingleFileExtension(currDir, azdfFiles, "*.azdf", "collectionDetails", "value", "property");
            ProcessAwsExtension(currDir, awsFiles);
            log.Write("Finished processing. New files: " + newFileCount.ToString());
            Utility.MyUtility.DeleteDir(tmpBase);
            return newFileCount;
        }

        /// <summary>
        /// Takes the run date of the first file matching the pattern and stops there. When none
        /// exists it returns the default DateTime and leaves currNdfFile as passed in.
        /// </summary>
        private DateTime GetUtcRunDataFromFolder(string folder, string tmp, ref string currNdfFile, string getFilesSearchPattern, string table, string valColumn, string propColumn)
        {
            DateTime retVal = new DateTime();
            try
            {
                string[] files = Directory.GetFiles(folder, getFilesSearchPattern);
                foreach (string file in files)
                {
                    try
                    {
                        retVal = GetUtcRunDataFromS3DB(file, tmp, table, valColumn, propColumn);
                        currNdfFile = file;
                        break;
                    }
                    catch { }
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Extracts the archive into a scratch folder and opens its SQLite database. It then reads
        /// the value stored against 'runDateFormattedUtc' and parses it as yyyy-MM-dd HH:mm:ss,
        /// with surrounding spaces allowed. Any failure returns the default DateTime, which loses
        /// every later-than comparison. The scratch folder is cleared before and after.
        /// </summary>
        private DateTime GetUtcRunDataFromS3DB(string dbFile, string tmp, string table, string valColumn, string propColumn)
        {
            DateTime result = new DateTime();
            SQLiteHelper.SQLiteDatabase database = null;
            try
            {
                Utility.MyUtility.DeleteDir(tmp);
                List<string> tableNames = new List<string>();
                string sqliteDb = "";
                tableNames = NetworkDetectiveHelper.SqliteHelper.ExtractS3DB(dbFile, tmp, ref sqliteDb);
                if (sqliteDb != "")
                {
                    // Pauses for one second after extraction before the database file is opened.
                    Thread.Sleep(1000);
                    sqliteDb = System.IO.Path.Combine(tmp, sqliteDb);
                    try
                    {
                        database = NetworkDetectiveHelper.SqliteHelper.OpenDatabase(sqliteDb, table);
                        database.Open();
                        string dtOut = "";
                        // The filter is built as text; for example propColumn "property" gives
                        // property = 'runDateFormattedUtc'.
                        database.GetStringFromDatabase(table, valColumn, propColumn + " = 'runDateFormattedUtc'", ref dtOut);
                        result = DateTime.ParseExact(dtOut, "yyyy-MM-dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                    }
                    catch { }
                }
            }
            catch { }
            finally
            {
                try
                {
                    if (database != null)
                    {
                        database.Close();
                        // Pauses for one second after closing, before the scratch folder is
                        // deleted.
                        Thread.Sleep(1000);
                    }
                }
                catch { }
            }
            Utility.MyUtility.DeleteDir(tmp);
            return result;
        }

        /// <summary>
        /// Looks only at files directly in the folder, not subfolders. Archive types are extracted
        /// to a fresh scratch folder and processed recursively, so nested archives are opened too.
        /// The extension test is case-sensitive, so ".ZIP" goes to ProcessFile instead of being
        /// extracted.
        /// </summary>
        private void ProcessFolder(string processFolder, string currFolder, string indent, ref int newFileCount)
        {
            try
            {
                if (Directory.Exists(processFolder))
                {
                    string[] files = Directory.GetFiles(processFolder);
                    foreach (string file in files)
                    {
                        try
                        {
                            FileInfo fi = new FileInfo(file);
                            log.Write(indent + "Processing: " + fi.Name);
                            if (fi.Extension == ".zip" || fi.Extension == ".hdf" || fi.Extension == ".pci" || fi.Extension == ".pcd")
                            {
                                ProcessZipFile(fi, currFolder, ref newFileCount);
                            }
                            else
                            {
                                ProcessFile(fi, currFolder, ref newFileCount);
                            }
                        }
                        catch (Exception ex)
                        {
                            log.Write(ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
        }

        /// <summary>
        /// Reads the text before the first "-" as a Unix timestamp. If that fails, it returns the
        /// current local time.
        /// </summary>
        private DateTime GetDateTimeFromDownloadFilename(string fname)
        {
            DateTime retVal = DateTime.Now;
            try
            {
                string unixTs = Utility.MyUtility.GetStringBefore(fname, "-");
                return Utility.MyUtility.ConvertFromUnixTimestamp(unixTs);
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Only extensions listed in Work.scanFileExts are considered. NDF, ADF, AZDF and AWS files
        /// are collected as candidates and are not copied. Other scan files are copied when absent
        /// or when their UTC write time is newer, and each copy adds one to newFileCount.
        /// </summary>
        private void ProcessFile(FileInfo fi, string dstDir, ref int newFileCount)
        {
            string msg = "Older or the same file";
            if (Work.scanFileExts.Contains(fi.Extension.ToLower()))
            {
                string checkFile = dstDir + "\\" + fi.Name;
                if (checkFile.ToLower().EndsWith(".ndf"))
                {
                    msg = "NDF file";
                    ndfFiles.Add(fi.FullName);
                }
                else if (checkFile.ToLower().EndsWith(".adf"))
                {
                    msg = "ADF file";
                    adfFiles.Add(fi.FullName);
                }
                else if (checkFile.ToLower().EndsWith(".azdf"))
                {
                    msg = "AZDF file";
                    azdfFiles.Add(fi.FullName);
                }
                else if (checkFile.ToLower().EndsWith(".aws"))
                {
                    msg = "AWS file";
                    awsFiles.Add(fi.FullName);
                }
                else
                {
                    if (File.Exists(checkFile))
                    {
                        FileInfo checkFi = new FileInfo(checkFile);
                        if (fi.LastWriteTimeUtc > checkFi.LastWriteTimeUtc)
                        {
                            Utility.MyUtility.CopyFileWithOverwrite(fi.FullName, dstDir + "\\" + fi.Name);
                            newFileCount++;
                            msg = "Newer file";
                        }
                    }
                    else
                    {
                        Utility.MyUtility.CopyFile(fi.FullName, checkFile);
                        newFileCount++;
                        msg = "New file";
                    }
                }
            }
            log.Write("    " + msg);
        }

        /// <summary>
        /// Uses the counter then increments it, so the first call after a reset gives tmp0.
        /// </summary>
        private string GetNextTmpFolder()
        {
            return System.IO.Path.Combine(tmpBase, "tmp" + (tmpFolderId++).ToString());
        }

        /// <summary>
        /// Each archive gets its own scratch folder, cleared first, and its contents are logged
        /// with extra indentation. The shared counter keeps nested archives from reusing a folder.
        /// </summary>
        private void ProcessZipFile(FileInfo fi, string currFolder, ref int newFileCount)
        {
            string folder = GetNextTmpFolder();
            try
            {
                Utility.MyUtility.DeleteDir(folder);
                Utility.Zip.Extract(fi.FullName, folder);
                this.ProcessFolder(folder, currFolder, "  ", ref newFileCount);
            }
            catch (Exception ex)
            {
                log.Write(ex.Message);
            }
        }

        /// <summary>
        /// Skips an empty account ID. Otherwise it tries the backend audit up to maxTries times and
        /// returns on the first success; after the last failure it just gives up.
        /// </summary>
        public void AuditWrapperForBackEnd(string accountId, string msg)
        {
            if (accountId == "")
            {
                return;
            }

            for (int i = 1; i <= maxTries; i++)
            {
                try
                {
                    if (i != 1)
                    {
                        Thread.Sleep(triesSleepMs);
                    }
                    log.Write("Sending audit message to backend (try " + i.ToString() + " out of " + maxTries.ToString() + ")");
                    ws.Audit2(accountId, Work.deviceId, "Reporter", msg, "");
                    log.Write("Success.");
                    return;
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
            }
        }

        /// <summary>
        /// First removes hdf/pci/pcd files from the folder. Then, if any one of the adf, azdf or
        /// aws types has more than one file, files of all three types are deleted. For example, two
        /// .adf files and one .aws file leave none of either.
        /// </summary>
        public void ProcessSpecialCasesForReporterFiles(string folder)
        {
            try
            {
                List<string> patterns = new List<string>();
                patterns.Add("*.hdf");
                patterns.Add("*.pci");
                patterns.Add("*.pcd");
                Utility.MyUtility.FileDeleteFromFolder(folder, patterns);
            }
            catch { }
            // Only 1 of these files allowed
            try
            {
                List<string> extensions = new List<string>();
                extensions.Add("*.adf");
                extensions.Add("*.azdf");
                extensions.Add("*.aws");
                foreach (string ext in extensions)
                {
                    try
                    {
                        string[] foundFiles = Directory.GetFiles(folder, ext);
                        if (foundFiles != null && foundFiles.Length > 1)
                        {
                            Utility.MyUtility.FileDeleteFromFolder(folder, extensions);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes every subfolder of scans whose name starts with "tmp", checked case-sensitively,
        /// so tmp and tmp3 go but Tmp stays. Errors are ignored for each folder and for the whole
        /// scan.
        /// </summary>
        public void CleanupOldConnectorTmpFolders(string baseFolder)
        {
            try
            {
                string scanDir = baseFolder + "\\scans";
                string[] dirs = Directory.GetDirectories(scanDir);
                foreach (string dir in dirs)
                {
                    try
                    {
                        DirectoryInfo ddi = new DirectoryInfo(dir);
                        if (ddi.Name.StartsWith("tmp"))
                        {
                            Utility.MyUtility.DeleteDir(dir);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Empties the current folder, lists scan-file keys from the web service with retries, and
        /// adds form-file keys in one call with no retry. It then downloads each key into the
        /// current folder with up to maxTries attempts. If the key listing never succeeds, nothing
        /// is downloaded and the current folder stays empty.
        /// </summary>
        private void DownloadScansForSpecialCase(string reportGuid, string baseFolder, string accountId, string siteName, string reportUser, string reportPwd)
        {
            string currFolder = baseFolder + "\\scans\\current";
            try
            {
                string retVal = "";
                int pos = 0;
                string filename = "";
                string filepath = "";
                log.Write("Account ID: " + accountId);
                log.Write("Site Name: " + siteName);
                Utility.MyUtility.DeleteDir(currFolder, 2000);
                Utility.MyUtility.CreateDir(currFolder, 2000);
                List<string> filesAvail = new List<string>();
                bool getSuccess = false;
                log.Write($"Calling WS to get file keys for download...");
                for (int i = 1; i <= maxTries; i++)
                {
                    if (i != 1)
                    {
                        Thread.Sleep(triesSleepMs);
                    }
                    try
                    {
                        log.Write($"Get attempt {i} of {maxTries}...");
                        filesAvail = ws.GetScanFileKeysForReporter(Work.wsCipher, Work.wsDomain, reportUser, reportPwd, siteName).ToList();
                        log.Write("Success");
                        getSuccess = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        log.Write(ex.ToString());
                    }
                }
                if (getSuccess)
                {
                    log.Write("Getting scan files for special case site (key count: " + filesAvail.Count.ToString() + ")...");
                    // A throw from this call skips every download and lands in the outer catch.
                    filesAvail.AddRange(ws.GetFormFileKeysForReporter(Work.wsCipher, Work.wsDomain, reportUser, reportPwd, siteName).ToList());
                    foreach (string wsFilepath in filesAvail)
                    {
                        for (int i = 1; i <= maxTries; i++)
                        {
                            try
                            {
                                if (i != 1)
                                {
                                    Thread.Sleep(triesSleepMs);
                                }
                                // The name is the text after the last '/'. For example
                                // "a/b/scan.ndf" gives "scan.ndf", and a key without '/' is used
                                // whole.
                                pos = wsFilepath.LastIndexOf("/");
                                filename = wsFilepath.Substring(pos + 1);
                                filepath = currFolder + "\\" + filename;
                                // A name that resolves outside the current folder is skipped at
                                // once; the break also skips that key's remaining tries.
                                if (!IsPathInFolder(filepath, currFolder))
                                {
                                    log.Write("  Skipping file outside of the current folder: " + filename);
                                    break;
                                }
                                log.Write("  Downloading file (try " + i.ToString() + " of " + maxTries.ToString() + "): " + filename);
                                byte[] messageBytes = null;
                                var reporterTransferClient = new ReporterTransferClient();
                                string cipher = Work.wsCipher;
                                string fileKey = wsFilepath;
                                string domain = Work.wsDomain;
                                string user = reportUser;
                                string pwd = reportPwd;
                                reporterTransferClient.GetFile(ref cipher, ref domain, ref fileKey, ref pwd, ref user, ref messageBytes);
                                // If GetFile left messageBytes null, WriteAllBytes throws, and the
                                // catch sends the loop to the next try.
                                File.WriteAllBytes(filepath, messageBytes);
                                log.Write("    Success");
                                break;
                            }
                            catch (Exception ex)
                            {
                                log.Write("    " + ex.Message);
                            }
                        }
                    }
                }
                else
                {
                    log.Write("FAILED. Too many failures.");
                }
            }
            catch (Exception ex)
            {
                log.Write(ex.ToString());
            }
            log.Write("Finished downloading everything available for special case site.");
        }

        /// <summary>
        /// Normalizes both paths, then requires the path to start with the folder plus one trailing
        /// separator and to be longer than it. For example, current\..\x.ndf resolves outside and
        /// gives false, and a sibling folder named current2 fails the prefix test.
        /// </summary>
        private static bool IsPathInFolder(string path, string folder)
        {
            string fullPath = Path.GetFullPath(path);
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase) && fullPath.Length > fullFolder.Length;
        }

        /// <summary>
        /// Reads every file in outdir whose lowercased extension is in portalReportExts, tags each
        /// with the locale, and uploads them all in one call retried up to maxTries times. A null
        /// or empty locale falls back to en-US.
        /// </summary>
        private void UploadReportsForPortal(string accountId, string siteName, string outdir, string locale, string reportUser, string reportPwd)
        {
            if (string.IsNullOrEmpty(locale))
            {
                locale = "en-US";
            }
            List<GeneratedReport> reportList = new List<GeneratedReport>();
            log.Write("Getting reports for upload...");
            string[] files = Directory.GetFiles(outdir);
            foreach (string file in files)
            {
                FileInfo fi = new FileInfo(file);
                if (portalReportExts.Contains(fi.Extension.ToLower()))
                {
                    try
                    {
                        log.Write("  Adding: " + fi.Name);
                        GeneratedReport rpt = new GeneratedReport();
                        rpt.Locale = locale;
                        rpt.ReportBytes = File.ReadAllBytes(file);
                        rpt.ReportFileName = fi.Name;
                        reportList.Add(rpt);
                    }
                    catch (Exception ex)
                    {
                        log.Write("    " + ex.Message);
                    }
                }
            }
            for (int i = 1; i <= maxTries; i++)
            {
                // Reset on each try, so a failure logs whatever the service returned in that
                // attempt.
                string s3Path = "";
                try
                {
                    if (i != 1)
                    {
                        Thread.Sleep(triesSleepMs);
                    }
                    log.Write("  Uploading reports try (" + i.ToString() + " of " + maxTries.ToString() + ")...");
                    byte[] messageBytes = null;
                    var reporterTransferClient = new ReporterTransferClient();
                    string cipher = Work.wsCipher;
                    string domain = Work.wsDomain;
                    GeneratedReport[] reports = reportList.ToArray();
                    reporterTransferClient.PutGeneratedReportsWithLocale(ref cipher, ref domain, ref reports, ref s3Path, ref reportPwd, ref siteName, ref reportUser, ref messageBytes);
                    log.Write("    Success");
                    break;
                }
                catch (Exception ex)
                {
                    log.Write("    " + ex.ToString());
                    log.Write("    S3 Path: " + s3Path);
                }
            }
        }

        /// <summary>
        /// Handles the case of two or more EDF files in a folder. It reads edf.dat from each
        /// archive and builds a key from the Exchange version plus the user (365), the server
        /// (2003), or the machine and domain (any other version). For each key only the file with
        /// the latest run date is kept. For example, two 365 files for the same user share the key
        /// "365-&lt;user&gt;", and the older one is deleted. On equal dates the file seen first
        /// stays. Files without a run date are left alone.
        /// </summary>
        private void CleanEdfs(string dir)
        {
            try
            {
                List<string> edfs = new List<string>();
                string[] files = Directory.GetFiles(dir, "*.edf");
                foreach (string file in files)
                {
                    edfs.Add(file);
                }
                if (edfs.Count > 1)
                {
                    Dictionary<string, DataFile> edfRunDates = new Dictionary<string, DataFile>();
                    log.Write("More than 1 EDF file is in the folder: + " + dir + ". Reading files to remove duplicate Exchange Server collections...");
                    foreach (string edf in edfs)
                    {
                        try
                        {
                            log.Write("  Processing: " + edf);
                            string edfContents = "";
                            Utility.Zip.GetFileContentsFromZip(edf, "edf/edf.dat", ref edfContents);
                            if (edfContents == "")
                            {
                                continue;
                            }
                            // Each value is read from after its opening tag up to the next '<',
                            // then trimmed.
                            string runDateUtc = Utility.MyUtility.GetStringBetween(edfContents, "<runDateFormattedUtc>", "<").Trim();
                            if (runDateUtc == "")
                            {
                                log.Write("    Data from older collection that does not support comparing for duplicates.");
                                continue;
                            }
                            string exchangeVersion = Utility.MyUtility.GetStringBetween(edfContents, "<exchangeVersion>", "<").Trim();
                            log.Write("    Exchange Version: " + exchangeVersion);
                            log.Write("    Date: " + runDateUtc);
                            string baseKey = "";
                            if (exchangeVersion == "365")
                            {
                                string user = Utility.MyUtility.GetStringBetween(edfContents, "<settingUser>", "<").Trim();
                                log.Write("    User: " + user);
                                baseKey = String.Format("{0}-{1}", exchangeVersion, user);
                            }
                            else if (exchangeVersion == "2003")
                            {
                                string server = Utility.MyUtility.GetStringBetween(edfContents, "<settingServer>", "<").Trim();
                                log.Write("    Server: " + server);
                                baseKey = String.Format("{0}-{1}", exchangeVersion, server);
                            }
                            else
                            {
                                string machineName = Utility.MyUtility.GetStringBetween(edfContents, "<machineName>", "<").Trim();
                                string userDomain = Utility.MyUtility.GetStringBetween(edfContents, "<userDomain>", "<").Trim();
                                log.Write("    Machine Name: " + machineName);
                                log.Write("    User Domain: " + userDomain);
                                baseKey = String.Format("{0}-{1}-{2}", exchangeVersion, machineName, userDomain);
                            }
                            log.Write("    Base Key: " + baseKey);
                            if (edfRunDates.ContainsKey(baseKey))
                            {
                                // Dup found
                                log.Write("    DUP found.");
                                DataFile thisone = new DataFile(edf, runDateUtc);
                                if (thisone.utcDateTime > edfRunDates[baseKey].utcDateTime)
                                {
                                    log.Write("    This file is newer than the previous. Removing previous: " + edfRunDates[baseKey].filePath);
                                    Utility.MyUtility.FileDelete(edfRunDates[baseKey].filePath);
                                    edfRunDates[baseKey] = thisone;
                                }
                                else
                                {
                                    log.Write("    This file is older than the previous. Removing this one: " + thisone.filePath);
                                    Utility.MyUtility.FileDelete(thisone.filePath);
                                }
                            }
                            else
                            {
                                edfRunDates.Add(baseKey, new DataFile(edf, runDateUtc));
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads every file whose lowercased extension is in reportExts fully into memory. A file
        /// that cannot be read is logged and left out.
        /// </summary>
        private List<IndocFile> GetInDocFiles(string reportFolder)
        {
            List<IndocFile> results = new List<IndocFile>();
            string[] files = Directory.GetFiles(reportFolder);
            foreach (string file in files)
            {
                try
                {
                    FileInfo fi = new FileInfo(file);
                    if (reportExts.Contains(fi.Extension.ToLower()))
                    {
                        var f = new IndocFile();
                        f.FileName = fi.Name;
                        f.FileBytes = File.ReadAllBytes(file);
                        results.Add(f);
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.ToString());
                }
            }
            return results;
        }

        /// <summary>
        /// Uploads one file per call under the same set name, reusing a one-item list. Each file
        /// gets up to maxTries attempts, and a file that fails all of them does not stop the rest.
        /// </summary>
        public void PutClientViewReportSetWrapper(string accountId, string siteName, string reportSetName, List<IndocFile> indocFiles, Utility.Log log, string reportUser, string reportPwd)
        {
            List<IndocFile> filesToUpload = new List<IndocFile>();
            foreach (IndocFile thisFile in indocFiles)
            {
                try
                {
                    filesToUpload.Clear();
                    filesToUpload.Add(thisFile);
                    log.Write("    Uploading file " + thisFile.FileName + ", bytes = " + thisFile.FileBytes.Length.ToString());
                    for (int i = 1; i <= maxTries; i++)
                    {
                        try
                        {
                            if (i != 1)
                            {
                                Thread.Sleep(triesSleepMs);
                            }
                            log.Write("      Try " + i.ToString() + " of " + maxTries.ToString() + "...");
                            byte[] messageBytes = null;
                            var reporterTransferClient = new ReporterTransferClient();
                            string retVal = "";
                            string cipher = Work.wsCipher;
                            string domain = Work.wsDomain;
                            string site = siteName;
                            string user = reportUser;
                            string pwd = reportPwd;
                            string setName = reportSetName;
                            IndocFile[] uploadFiles = filesToUpload.ToArray();
                            reporterTransferClient.PutClientViewReportSet(ref cipher, ref domain, ref uploadFiles, ref retVal, ref pwd, ref setName, ref site, ref user, ref messageBytes);
                            log.Write("      Success.");
                            break;
                        }
                        catch (Exception ex)
                        {
                            log.Write("      " + ex.ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Write(ex.Message);
                }
            }
        }
        #region new aws processing
        /// <summary>
        /// Picks the newest AWS file in the same way as ProcessSingleFileExtension, but reads
        /// RunDateUtc from CollectionDetails. The winner is copied in with overwrite. Losing
        /// candidates are not deleted here.
        /// </summary>
        private void ProcessAwsExtension(string folder, List<string> fileList)
        {
            try
            {
                string ext = "";
                string currNdfFile = "";
                string tmp = "";
                string getFilesSearchPattern = "*.aws";
                ext = getFilesSearchPattern.ToUpper().Replace("*.", "");
                log.Write("Getting latest UTC from current " + ext + "...");

                tmp = GetNextTmpFolder();

                DateTime currDt = GetUtcRunDataFromFolderForAWS(folder, tmp, ref currNdfFile);
                if (currNdfFile == "")
                {
                    log.Write("No existing current " + ext + " file.");
                }
                else
                {
                    log.Write("Current " + ext + ": " + currNdfFile);
                    log.Write("Latest Current " + ext + " UTC: " + currDt.ToString());
                }
                string bestFile = currNdfFile;
                log.Write("Comparing " + ext + "s to get latest...");
                foreach (string ndf in fileList)
                {
                    try
                    {
                        log.Write("   " + ext + ": " + ndf);
                        tmp = GetNextTmpFolder();
                        DateTime dt = GetUtcRunDataFromS3DBForAWS(ndf, tmp);
                        log.Write("     UTC: " + dt.ToString());
                        if (dt > currDt)
                        {
                            log.Write("     Newer");
                            currDt = dt;
                            bestFile = ndf;
                        }
                        else
                        {
                            log.Write("     Older or the same");
                        }
                    }
                    catch { }
                }
                // The choice is compared by path, not date. A candidate replaces the current file
                // only when it had a strictly later run date than every earlier contender.
                if (currNdfFile == bestFile)
                {
                    log.Write("No new " + ext + " found.");
                }
                else
                {
                    log.Write("Replacing current " + ext + " with: " + bestFile);
                    Utility.MyUtility.FileDelete(currNdfFile);
                    FileInfo newNdf = new FileInfo(bestFile);
                    currNdfFile = System.IO.Path.Combine(folder, newNdf.Name);
                    Utility.MyUtility.CopyFileWithOverwrite(bestFile, currNdfFile);
                }
            }
            catch { }
        }
        /// <summary>
        /// Same extract, open, read and clean-up sequence as GetUtcRunDataFromS3DB. Here the
        /// database opens with no table name, and RunDateUtc is read from CollectionDetails with no
        /// filter.
        /// </summary>
        private DateTime GetUtcRunDataFromS3DBForAWS(string dbFile, string tmp)
        {
            DateTime result = new DateTime();
            SQLiteHelper.SQLiteDatabase database = null;
            try
            {
                Utility.MyUtility.DeleteDir(tmp);
                List<string> tableNames = new List<string>();
                string sqliteDb = "";
                tableNames = NetworkDetectiveHelper.SqliteHelper.ExtractS3DB(dbFile, tmp, ref sqliteDb);
                if (sqliteDb != "")
                {
                    Thread.Sleep(1000);
                    sqliteDb = System.IO.Path.Combine(tmp, sqliteDb);
                    try
                    {
                        database = NetworkDetectiveHelper.SqliteHelper.OpenDatabase(sqliteDb, "");
                        database.Open();
                        string dtOut = "";
                        database.GetStringFromDatabase("CollectionDetails", "RunDateUtc", "", ref dtOut);
                        result = DateTime.ParseExact(dtOut, "yyyy-MM-dd HH:mm:ss", System.Threading.Thread.CurrentThread.CurrentCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
                    }
                    catch { }
                }
            }
            catch { }
            finally
            {
                try
                {
                    if (database != null)
                    {
                        database.Close();
                        Thread.Sleep(1000);
                    }
                }
                catch { }
            }
            Utility.MyUtility.DeleteDir(tmp);
            return result;
        }
        /// <summary>
        /// Takes the run date of the first *.aws file in the folder. With none, it returns the
        /// default DateTime and leaves currNdfFile unchanged.
        /// </summary>
        private DateTime GetUtcRunDataFromFolderForAWS(string folder, string tmp, ref string currNdfFile)
        {
            DateTime retVal = new DateTime();
            try
            {
                string[] files = Directory.GetFiles(folder, "*.aws");
                foreach (string file in files)
                {
                    try
                    {
                        retVal = GetUtcRunDataFromS3DBForAWS(file, tmp);
                        currNdfFile = file;
                        break;
                    }
                    catch { }
                }
            }
            catch { }
            return retVal;
        }
        #endregion 
        /// <summary>
        /// Copies only entries marked wanted. Zip downloads are extracted straight into the work
        /// folder, and other files are copied in under their FileNameOnly name. Errors are ignored
        /// per file, per connector and overall.
        /// </summary>
        private void ProcessLabeledFiles(string baseFolder, string workNdz, Dictionary<string, List<CacheFile>> cidFiles)
        {
            try
            {
                string downFolder = System.IO.Path.Combine(baseFolder, @"scans\downloads");
                foreach (KeyValuePair<string, List<CacheFile>> kvp in cidFiles)
                {
                    try
                    {
                        foreach (CacheFile filepath in kvp.Value)
                        {
                            try
                            {
                                if (!filepath.wanted)
                                {
                                    continue;
                                }
                                string fp = System.IO.Path.Combine(downFolder, filepath.DownloadName);
                                if (filepath.DownloadName.ToLower().EndsWith(".zip"))
                                {
                                    Utility.Zip.Extract(fp, workNdz);
                                }
                                else
                                {
                                    string dir = System.IO.Path.Combine(workNdz, filepath.FileNameOnly);
                                    Utility.MyUtility.CopyFile(fp, dir);
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// Rescans the work folder and enforces one file per special type. Several NDFs are reduced
        /// to the newest, and with none a blank one is built from the bundled blank database,
        /// followed by a 2 s pause. ADF and AZDF are reduced only when more than one exists. AWS
        /// always goes through ProcessAwsExtension. The scratch folder is removed at the end.
        /// </summary>
        private void ProcessSpecialCollectionFiles(string workNdz)
        {
            try
            {
                Utility.MyUtility.CreateDir(tmpBase, 2000);
                ndfFiles.Clear();
                adfFiles.Clear();
                azdfFiles.Clear();
                awsFiles.Clear();
                log.Write("Processing work folder for special collection file types...");
                // Special collection files
                ndfFiles = Directory.GetFiles(workNdz, "*.ndf").ToList();
                adfFiles = Directory.GetFiles(workNdz, "*.adf").ToList();
                azdfFiles = Directory.GetFiles(workNdz, "*.azdf").ToList();
                awsFiles = Directory.GetFiles(workNdz, "*.aws").ToList();
                // Only 1 file allowed in each area.
                if (ndfFiles.Count > 1)
                {
                    ProcessSingleFileExtension(workNdz, ndfFiles, "*.ndf", "collectionDetails", "value", "property", false);
                }
                else if (ndfFiles.Count < 1)
                {
                    // If no NDF is present, add a blank one for reporting.
                    log.Write("  No NDF file is detected. Copying in a blank one for reporting.");
                    string blankNdfPath = @"collectors\ndc\blank-database.s3db";
                    string ndfTo = System.IO.Path.Combine(workNdz, "blank-database.ndf");
                    // blankNdfPath is relative, so it resolves against the process working
                    // directory.
                    Utility.Zip.AddFileToZip(ndfTo, blankNdfPath, "");
                    Thread.Sleep(2000);
                }
                if (adfFiles.Count > 1)
                {
                    ProcessSingleFileExtension(workNdz, adfFiles, "*.adf", "collectionDetails", "data", "name", false);
                }
                if (azdfFiles.Count > 1)
                {
                    ProcessSingleFileExtension(workNdz, azdfFiles, "*.azdf", "collectionDetails", "value", "property", false);
                }
                ProcessAwsExtension(workNdz, awsFiles);
                Utility.MyUtility.DeleteDir(tmpBase);
            }
            catch { }
        }
    }
}
