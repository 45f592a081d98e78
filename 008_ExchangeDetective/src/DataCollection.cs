using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Utility;
using Row = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>;

namespace ExchangeDetective
{
    /// <summary>
    /// The collector that eddc.exe runs. Exchange 2007 and later and Exchange Online: the Exchange
    /// cmdlets run in a PowerShell session and what they return is written into &lt;workdir&gt;\edf
    /// as CSVs (one folder per kind of per-user or per-folder data, files named by the object's
    /// number); Exchange 2003 has no cmdlets, so Exchange2003 collects it over WMI and LDAP into the
    /// same folder. The folder and edf.dat are then zipped to &lt;workdir&gt;\&lt;outbase&gt;.edf.
    /// run.log holds the steps, collection.log each command and its errors as
    /// "&lt;command&gt; : Error: &lt;message&gt;".
    /// </summary>
    public static class DataCollection
    {
        static IExchangeShell shell;
        static Log runLog;
        static Log collectionLog;
        static BackgroundWorker worker;
        static Process guiProcess;
        static CollectionSettings settings;
        static string edfDir;

        // Organisation files: file name, command, and whether Exchange Online has the command.
        static readonly string[,] serverFiles =
        {
            { "ExchangeServer", "Get-ExchangeServer", "" },
            { "MailboxDatabase", "Get-MailboxDatabase -Status", "" },
            { "PublicFolderDatabases", "Get-PublicFolderDatabase", "" },
            { "MailboxServer", "Get-MailboxServer", "" },
            { "ClientAccessArray", "Get-ClientAccessArray", "" },
            { "ClientAccessServer", "Get-ClientAccessServer", "" },
            { "TransportServer", "Get-TransportServer", "" },
            { "TransportConfig", "Get-TransportConfig", "online" },
            { "SendConnector", "Get-SendConnector", "" },
            { "ReceiveConnector", "Get-ReceiveConnector", "" },
            { "ExchangeCertificate", "Get-ExchangeCertificate", "" },
            { "OWAVirtualDirectory", "Get-OwaVirtualDirectory", "" },
            { "OutlookAnywhere", "Get-OutlookAnywhere", "" },
            { "ActiveSyncVirtualDirectory", "Get-ActiveSyncVirtualDirectory", "" },
            { "ActiveSyncOrganizationSettings", "Get-ActiveSyncOrganizationSettings", "online" },
            { "ECPVirtualDirectory", "Get-EcpVirtualDirectory", "" },
            { "RPCClientAccess", "Get-RpcClientAccess", "" },
            { "DatabaseAvailabilityGroup", "Get-DatabaseAvailabilityGroup", "" },
            { "DatabaseAvailabilityGroupNetwork", "Get-DatabaseAvailabilityGroupNetwork", "" },
        };

        // Per mailbox database (name or identity): number of mailboxes and their bytes.
        static Dictionary<string, long> dbMailboxes = new Dictionary<string, long>();
        static Dictionary<string, long> dbBytes = new Dictionary<string, long>();

        public static void Run(List<string> argList, string exeDir, BackgroundWorker bw, ref List<string> warnings)
        {
            Run(argList, exeDir, bw, ref warnings, null);
        }

        /// <summary>As Run; the cmdlets run in exchangeShell, or in a new PowerShell session when null.</summary>
        public static void Run(List<string> argList, string exeDir, BackgroundWorker bw, ref List<string> warnings, IExchangeShell exchangeShell)
        {
            settings = CollectionSettings.Parse(argList);
            worker = bw;
            guiProcess = null;
            if (settings.guipid > 0)
            {
                try { guiProcess = Process.GetProcessById(settings.guipid); } catch { }
            }
            MyUtility.CreateDir(settings.workdir);
            runLog = OpenLog("run.log");
            collectionLog = OpenLog("collection.log");
            try
            {
                runLog.Write("eddc " + ExchangeDataCollector.Version.version + " (" + exeDir + "), Exchange version: " + settings.exchangeVersion);
                MyUtility.FileDelete(settings.EdfFile);
                edfDir = Path.Combine(settings.workdir, "edf");

                string error = settings.pwdError != "" ? settings.pwdError : settings.exchangeVersion == "2003" ? Collect2003() : Collect(exchangeShell);
                if (error != "")
                {
                    runLog.Write(error);
                    warnings.Add(error);
                    return;
                }

                Progress(7, "Collection finish. Generating final output file.", "Please wait while the final output file is generated.");
                WriteEdfDat();
                EdfWriter.Package(settings.workdir, edfDir, settings.EdfFile);
                runLog.Write("Wrote " + settings.EdfFile);
                Console.WriteLine("Collection completed: " + settings.EdfFile);
            }
            catch (Exception e)
            {
                runLog.Write(e.ToString());
                warnings.Add(e.Message);
            }
            finally
            {
                CloseShell();
                runLog.Close();
                collectionLog.Close();
            }
        }

        /// <summary>Prints "Connection Successful." or "CONNECTION FAILED!" and the reason.</summary>
        public static void RunTest(List<string> argList)
        {
            settings = CollectionSettings.Parse(argList);
            Console.WriteLine("Testing connection to Exchange...");
            string error;
            if (settings.pwdError != "")
                error = settings.pwdError;
            else if (settings.exchangeVersion == "2003")
                error = Exchange2003.TestConnection(settings.server, settings.user, settings.pwd, settings.domain, settings.wmiTimeoutSecs);
            else
            {
                try
                {
                    shell = NewPowerShellShell();
                    error = shell.Connect(settings);
                }
                catch (Exception e) { error = e.Message; }
                CloseShell();
            }
            Console.WriteLine(error == "" ? "Connection Successful." : "CONNECTION FAILED!" + Environment.NewLine + error);
        }

        public static void KillPowerShellProcess()
        {
            if (shell != null) shell.Kill();
        }

        // Kept apart so that a missing System.Management.Automation fails here, inside the caller's try.
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IExchangeShell NewPowerShellShell()
        {
            return new PowerShellExchangeShell();
        }

        static void CloseShell()
        {
            try { if (shell != null) shell.Close(); } catch { }
            shell = null;
        }

        static Log OpenLog(string name)
        {
            Log log = new Log(settings.workdir, name);
            log.Open();
            return log;
        }

        /// <summary>Exchange 2003: Exchange2003 writes edf\ into the current directory.</summary>
        static string Collect2003()
        {
            Environment.CurrentDirectory = settings.workdir;
            return Exchange2003.GetData(settings.server, settings.user, settings.pwd, settings.domain, collectionLog,
                Path.Combine(settings.workdir, "errLog.log"), settings.wmiTimeoutSecs, settings.guipid);
        }

        static string Collect(IExchangeShell exchangeShell)
        {
            Progress(1, "Connecting to Exchange " + (settings.IsOnline ? "Online" : "on " + settings.server), "Opening the PowerShell session...");
            MyUtility.DeleteDir(edfDir);
            MyUtility.CreateDir(edfDir);

            string error;
            try
            {
                shell = exchangeShell ?? NewPowerShellShell();
                error = shell.Connect(settings);
            }
            catch (Exception e) { error = e.Message; }
            if (error != "")
            {
                LogError(settings.IsOnline ? "PerformConnectionWithCertAuth" : "PerformConnection", error);
                return "Failed to connect to Exchange: " + error;
            }
            if (settings.exchangeVersion == "") settings.exchangeVersion = DetectVersion();
            if (settings.IsOnline)
                Get("Connect-MsolService", "Connect-MsolService -CertificateThumbprint " + Quote(settings.certThumbprint) +
                    " -ApplicationId " + Quote(settings.appId) + " -TenantId " + Quote(settings.organization));

            Progress(2, "Collecting Mailbox Users", "Getting All Users...");
            CollectUsers();

            Progress(3, "Collecting Distribution Groups", "Getting All Distribution Groups...");
            CollectDistributionGroups();

            Progress(4, "Collecting Retention Policy Information", "Getting All Retention Policies...");
            EdfWriter.WriteCsv(Path.Combine(edfDir, "RetentionPolicies.csv"), Get("Get-RetentionPolicy", "Get-RetentionPolicy"));
            EdfWriter.WriteCsv(Path.Combine(edfDir, "RetentionPolicyTags.csv"), Get("Get-RetentionPolicyTag", "Get-RetentionPolicyTag"));

            Progress(5, "Collect Exchange Server Information", "Getting All Exchange Server Information...");
            CollectServerInformation();

            Progress(6, "Collecting Public Folders", "Getting All Public Folders...");
            CollectPublicFolders();
            return "";
        }

        /// <summary>From the first server's AdminDisplayVersion, e.g. "Version 14.3 (Build 123.4)" is 2010.</summary>
        static string DetectVersion()
        {
            foreach (Row server in Get("Get-ExchangeServer", "Get-ExchangeServer"))
            {
                string v = Value(server, "AdminDisplayVersion").Replace("Version", "").Trim();
                if (v.StartsWith("8.")) return "2007";
                if (v.StartsWith("14.")) return "2010";
                if (v.StartsWith("15.0")) return "2013";
                if (v.StartsWith("15.1")) return "2016";
                if (v.StartsWith("15.2")) return "2019";
            }
            collectionLog.Write("Exchange version not found.");
            return "";
        }

        /// <summary>One number per mailbox: users\N.csv is its Get-User row, the other folders its details.</summary>
        static void CollectUsers()
        {
            dbMailboxes.Clear();
            dbBytes.Clear();
            List<Row> mailboxes = Get("Get-Mailbox", "Get-Mailbox -ResultSize Unlimited");
            int i = 0;
            foreach (Row mb in mailboxes)
            {
                i++;
                string id = i.ToString("D5");
                string identity = Quote(Value(mb, "DistinguishedName", Value(mb, "Identity")));
                Message("EDC2:Mailbox " + i + " of " + mailboxes.Count + ": " + Value(mb, "DisplayName"));

                List<Row> user = Get("Get-User", "Get-User -Identity " + identity);
                WriteFile("users", id, user);
                WriteFile("mailboxes", id, new List<Row> { mb });
                List<Row> cas = Get("Get-CASMailbox", "Get-CASMailbox -Identity " + identity);
                WriteFile("casmailboxes", id, cas);
                List<Row> stats = Get("Get-MailboxStatistics", "Get-MailboxStatistics -Identity " + identity);
                WriteFile("mailboxstats", id, stats);
                WriteFile("mailboxfolderstats", id, Get("Get-MailboxFolderStatistics", "Get-MailboxFolderStatistics -Identity " + identity));
                WriteFile("mailboxperms", id, Get("Get-MailboxPermission", "Get-MailboxPermission -Identity " + identity));
                if (settings.exchangeVersion == "2007" || settings.exchangeVersion == "2010")
                    WriteFile("logonstatistics", id, Get("Get-LogonStatistics", "Get-LogonStatistics -Identity " + identity));
                WriteFile("activesyncdevicestats", id, Get("Get-ActiveSyncDeviceStatistics", "Get-ActiveSyncDeviceStatistics -Mailbox " + identity));
                string policy = cas.Count > 0 ? Value(cas[0], "ActiveSyncMailboxPolicy") : "";
                if (policy != "")
                    WriteFile("activesyncmailboxpolicies", id, Get("Get-ActiveSyncMailboxPolicy", "Get-ActiveSyncMailboxPolicy -Identity " + Quote(policy)));
                if (settings.IsOnline && user.Count > 0)
                    WriteFile("msolusers", id, Get("Get-MsolUser", "Get-MsolUser -UserPrincipalName " + Quote(Value(user[0], "UserPrincipalName")) +
                        " | Select-Object *, @{Name='AssignedLicenses';Expression={($_.Licenses | Select-Object -First 1).AccountSkuId}}"));

                // For MailboxDatabaseBreakdown.
                string db = Value(mb, "Database");
                if (db == "") continue;
                long bytes = stats.Count > 0 ? Bytes(Value(stats[0], "TotalItemSize")) : 0;
                dbMailboxes[db] = (dbMailboxes.ContainsKey(db) ? dbMailboxes[db] : 0) + 1;
                dbBytes[db] = (dbBytes.ContainsKey(db) ? dbBytes[db] : 0) + bytes;
            }
        }

        /// <summary>DistributionGroups.csv, and one file per member naming its group's DisplayName.</summary>
        static void CollectDistributionGroups()
        {
            List<Row> groups = Get("Get-DistributionGroup", "Get-DistributionGroup -ResultSize Unlimited");
            EdfWriter.WriteCsv(Path.Combine(edfDir, "DistributionGroups.csv"), groups);
            int n = 0;
            foreach (Row group in groups)
            {
                string name = Value(group, "DisplayName");
                if (name == "") continue;
                string identity = Quote(Value(group, "DistinguishedName", Value(group, "Identity")));
                foreach (Row member in Get("Get-DistributionGroupMember", "Get-DistributionGroupMember -Identity " + identity + " -ResultSize Unlimited"))
                {
                    n++;
                    Row row = new Row();
                    row.Add(new KeyValuePair<string, string>("DistributionGroup", name));
                    row.Add(new KeyValuePair<string, string>("MemberDisplayName", Value(member, "DisplayName")));
                    row.Add(new KeyValuePair<string, string>("MemberPrimarySmtpAddress", Value(member, "PrimarySmtpAddress")));
                    WriteFile("distributiongroupmembers", n.ToString("D5"), new List<Row> { row });
                }
            }
        }

        static void CollectServerInformation()
        {
            List<Row> databases = new List<Row>();
            for (int i = 0; i < serverFiles.GetLength(0); i++)
            {
                if (settings.IsOnline && serverFiles[i, 2] != "online") continue;
                List<Row> rows = Get(serverFiles[i, 1], serverFiles[i, 1]);
                EdfWriter.WriteCsv(Path.Combine(edfDir, serverFiles[i, 0] + ".csv"), rows);
                if (serverFiles[i, 0] == "MailboxDatabase") databases = rows;
            }

            // Mailboxes name their database by name, or on 2007 by its Server\StorageGroup\Name identity.
            List<Row> breakdown = new List<Row>();
            foreach (Row db in databases)
            {
                long count = 0, bytes = 0;
                foreach (string key in new string[] { Value(db, "Name"), Value(db, "Identity") })
                {
                    if (key == "" || !dbMailboxes.ContainsKey(key)) continue;
                    count = dbMailboxes[key];
                    bytes = dbBytes[key];
                    break;
                }
                Row row = new Row();
                row.Add(new KeyValuePair<string, string>("Name", Value(db, "Name")));
                row.Add(new KeyValuePair<string, string>("Server", Value(db, "Server")));
                row.Add(new KeyValuePair<string, string>("StorageGroupName", Value(db, "StorageGroupName")));
                row.Add(new KeyValuePair<string, string>("No. Of Mbx", count.ToString()));
                row.Add(new KeyValuePair<string, string>("Size (MB)", (bytes / 1048576.0).ToString("0.00")));
                row.Add(new KeyValuePair<string, string>("Size (GB)", (bytes / 1073741824.0).ToString("0.00")));
                breakdown.Add(row);
            }
            EdfWriter.WriteCsv(Path.Combine(edfDir, "MailboxDatabaseBreakdown.csv"), breakdown);
        }

        /// <summary>One number per folder: publicfolders\N.csv is its row (with Identity), the other folders its details.</summary>
        static void CollectPublicFolders()
        {
            List<Row> folders = Get("Get-PublicFolder", "Get-PublicFolder -Identity '\\' -Recurse -ResultSize Unlimited");
            int i = 0;
            foreach (Row folder in folders)
            {
                i++;
                string id = i.ToString("D5");
                string identity = Quote(Value(folder, "Identity"));
                WriteFile("publicfolders", id, new List<Row> { folder });
                WriteFile("publicfolderstatistics", id, Get("Get-PublicFolderStatistics", "Get-PublicFolderStatistics -Identity " + identity));
                WriteFile("publicfolderitemstatistics", id, Get("Get-PublicFolderItemStatistics", "Get-PublicFolderItemStatistics -Identity " + identity));
                WriteFile("publicfolderclientpermissions", id, Get("Get-PublicFolderClientPermission", "Get-PublicFolderClientPermission -Identity " + identity));
                if (!settings.IsOnline)
                    WriteFile("publicfolderadministrativepermissions", id, Get("Get-PublicFolderAdministrativePermission", "Get-PublicFolderAdministrativePermission -Identity " + identity));
            }
        }

        static void WriteEdfDat()
        {
            DateTime dt = DateTime.Now;
            Row values = new Row();
            values.Add(new KeyValuePair<string, string>("runDate", dt.ToString()));
            values.Add(new KeyValuePair<string, string>("runDateFormatted", dt.ToString("yyyy-MM-dd HH:mm:ss")));
            values.Add(new KeyValuePair<string, string>("runDateFormattedUtc", dt.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss")));
            values.Add(new KeyValuePair<string, string>("timezone", TimeZoneInfo.Local.Id));
            values.Add(new KeyValuePair<string, string>("guid", Guid.NewGuid().ToString()));
            values.Add(new KeyValuePair<string, string>("programVersion", ExchangeDataCollector.Version.version));
            values.Add(new KeyValuePair<string, string>("exchangeVersion", settings.exchangeVersion));
            values.Add(new KeyValuePair<string, string>("culture", CultureInfo.CurrentCulture.Name));
            values.Add(new KeyValuePair<string, string>("comment", settings.comment));
            values.Add(new KeyValuePair<string, string>("settingServer", settings.server));
            // A certificate connection has no user: the tenant tells the collections apart.
            values.Add(new KeyValuePair<string, string>("settingUser", settings.user != "" ? settings.user : settings.organization));
            values.Add(new KeyValuePair<string, string>("machineName", Environment.MachineName));
            values.Add(new KeyValuePair<string, string>("userDomain", Environment.UserDomainName));
            EdfWriter.WriteEdfDat(Path.Combine(edfDir, "edf.dat"), values);
        }

        static List<Row> Get(string command, string script)
        {
            collectionLog.Write("Running: " + script);
            List<string> errors = new List<string>();
            List<Row> rows = shell.Invoke(script, errors);
            foreach (string e in errors) LogError(command, e);
            collectionLog.Write(command + ": " + rows.Count + " object(s).");
            return rows;
        }

        static void LogError(string command, string message)
        {
            collectionLog.Write(command + " : Error: " + message.Trim());
        }

        static void WriteFile(string folder, string id, List<Row> rows)
        {
            if (rows.Count == 0) return;
            string dir = Path.Combine(edfDir, folder);
            MyUtility.CreateDir(dir);
            EdfWriter.WriteCsv(Path.Combine(dir, id + ".csv"), rows);
        }

        static string Value(Row row, string name, string defaultVal = "")
        {
            foreach (var kvp in row)
                if (kvp.Key == name && kvp.Value != "") return kvp.Value;
            return defaultVal;
        }

        /// <summary>"1.2 GB (1,288,490,188 bytes)" gives 1288490188; anything else 0.</summary>
        static long Bytes(string size)
        {
            long bytes;
            long.TryParse(MyUtility.GetStringBetween(size, "(", " byte").Replace(",", "").Trim(), out bytes);
            return bytes;
        }

        static string Quote(string s)
        {
            return "'" + s.Replace("'", "''") + "'";
        }

        /// <summary>Progress of a step: stdout, stepN.txt, run.log, the GUI process and the worker.</summary>
        static void Progress(int step, string edc1, string edc2)
        {
            Console.WriteLine("STEP " + step + " - " + edc1);
            runLog.Write("Step " + step + ": " + edc1);
            try { File.WriteAllText(Path.Combine(settings.workdir, "step" + step + ".txt"), DateTime.Now.ToString() + " " + edc1); } catch { }
            Message("STEP:" + step);
            Message("EDC1:" + edc1);
            Message("EDC2:" + edc2);
        }

        static void Message(string msg)
        {
            MyUtility.SendMessageToGUI(guiProcess, msg);
            if (worker == null) return;
            try { worker.ReportProgress(0, msg); } catch { }
        }
    }
}
